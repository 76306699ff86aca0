/*
 * Typed CollectionBase list of Poly shapes, the kind PolyFrame holds as its shape set. The indexer
 * and methods forward to the inner List, and OnValidate checks each add, insert, set and remove.
 */
using System;
using System.Collections;

namespace ShapeMotion
{
	[ Serializable() ]
	public class PolyCollection : System.Collections.CollectionBase
	{
		public Poly this[int index]
		{
			get { return (Poly)this.List[index]; }
			set { List[index] = value; }
		}

		public int Add( Poly value )
		{
			return( List.Add( value ) );
		}

		public int IndexOf( Poly value )
		{
			return( List.IndexOf( value ) );
		}

		public void Insert( int index, Poly value )
		{
			List.Insert( index, value );
		}

		public void Remove( Poly value )
		{
			List.Remove( value );
		}

		public bool Contains( Poly value )
		{
			return( List.Contains( value ) );
		}

		protected override void OnValidate( Object value )
		{
			// Only an exact Poly is accepted, so a subclass is refused; a null value fails at
			// GetType.
			if ( value.GetType() != Type.GetType("ShapeMotion.Poly") )
				throw new ArgumentException( "value must be of type PolyFrame.", "value");
		}
	}
}
