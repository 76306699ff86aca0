/*
 * Reaches private fields and instance methods of the forms by reflection for the tests, and turns
 * off parallel test runs for the whole assembly.
 */
using System;
using System.Reflection;
using Xunit;

// The windows are built on one thread at a time.
[ assembly: CollectionBehavior( DisableTestParallelization = true ) ]

namespace ShapeMotion.Tests
{
	/// <summary>
	/// Reaches the forms' private controls and handlers, as a user's click would.
	/// </summary>
	static class Reach
	{
		/// <summary>
		/// Instance members of any visibility; static members are not searched.
		/// </summary>
		const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Get<T>( object zObject, string sName )
		{
			// Walks from the runtime type up through its base types with DeclaredOnly, so members
			// declared on a base class are found and the most-derived declaration of a name wins.
			for ( Type zType = zObject.GetType(); null != zType; zType = zType.BaseType )
			{
				FieldInfo zField = zType.GetField( sName, ANY | BindingFlags.DeclaredOnly );
				if ( null != zField )
					return (T)zField.GetValue( zObject );
			}
			// A misspelled or renamed member throws instead of yielding a default value.
			throw new MissingFieldException( sName );
		}

		public static void Set( object zObject, string sName, object zValue )
		{
			for ( Type zType = zObject.GetType(); null != zType; zType = zType.BaseType )
			{
				FieldInfo zField = zType.GetField( sName, ANY | BindingFlags.DeclaredOnly );
				if ( null != zField )
				{
					zField.SetValue( zObject, zValue );
					return;
				}
			}
			throw new MissingFieldException( sName );
		}

		public static object Call( object zObject, string sName, params object[] arrayArgs )
		{
			for ( Type zType = zObject.GetType(); null != zType; zType = zType.BaseType )
			{
				// GetMethod by name alone throws AmbiguousMatchException if a type declares
				// overloads of that name.
				MethodInfo zMethod = zType.GetMethod( sName, ANY | BindingFlags.DeclaredOnly );
				if ( null != zMethod )
					return zMethod.Invoke( zObject, arrayArgs );
			}
			throw new MissingMethodException( sName );
		}
	}
}
