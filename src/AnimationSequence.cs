/*
 * Typed list of PolyFrameCollection objects built on CollectionBase. Each member casts to that
 * type or forwards to the inner List. CollectionBase runs OnValidate before an item is added,
 * inserted, set or removed.
 */
using System;
using System.Collections;

namespace ShapeMotion
{
	[ Serializable() ]
	public class AnimationSequence : System.Collections.CollectionBase
	{
		public PolyFrameCollection this[int index]
		{
			get { return (PolyFrameCollection)this.List[index]; }
			set { List[index] = value; }
		}

		public int Add( PolyFrameCollection value )
		{
			return( List.Add( value ) );
		}

		public int IndexOf( PolyFrameCollection value )
		{
			return( List.IndexOf( value ) );
		}

		public void Insert( int index, PolyFrameCollection value )
		{
			List.Insert( index, value );
		}

		public void Remove( PolyFrameCollection value )
		{
			List.Remove( value );
		}

		public bool Contains( PolyFrameCollection value )
		{
			return( List.Contains( value ) );
		}

		protected override void OnValidate( Object value )
		{
			// The check wants an exact type match, so a subclass is refused. A null value throws
			// NullReferenceException from GetType, not ArgumentException.
			if ( value.GetType() != Type.GetType("ShapeMotion.PolyFrameCollection") )
				throw new ArgumentException( "value must be of type PolyFrameCollection.", "value");
		}
	}
}
