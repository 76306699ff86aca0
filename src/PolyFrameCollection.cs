/*
 * Typed CollectionBase list of PolyFrame keyframes that also carries a name, an enabled flag,
 * m_nPolyCount and m_nPolySpace. OnValidate admits only exact PolyFrame instances. GetDuplicate
 * builds a new list from each frame's GetDuplicatePolyFrame copy.
 */
using System;
using System.Collections;

namespace ShapeMotion
{
	[ Serializable() ]
	public class PolyFrameCollection : System.Collections.CollectionBase
	{
		public PolyFrame this[int index]
		{
			get { return (PolyFrame)this.List[index]; }
			set { List[index] = value; }
		}

		public int Add( PolyFrame value )
		{
			return( List.Add( value ) );
		}

		public int IndexOf( PolyFrame value )
		{
			return( List.IndexOf( value ) );
		}

		public void Insert( int index, PolyFrame value )
		{
			List.Insert( index, value );
		}

		public void Remove( PolyFrame value )
		{
			List.Remove( value );
		}

		public bool Contains( PolyFrame value )
		{
			return( List.Contains( value ) );
		}

		protected override void OnValidate( Object value )
		{
			if ( value.GetType() != Type.GetType("ShapeMotion.PolyFrame") )
				throw new ArgumentException( "value must be of type PolyFrame.", "value");
		}

		public bool Enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}

		/// <summary>
		/// The parameterless constructor is private, so code outside this class must supply a name.
		/// </summary>
		private PolyFrameCollection()
		{
		}

		public PolyFrameCollection( string sName )
		{
			m_sName = sName;
		}

		public bool m_bEnabled = true;
        public string m_sName = "Line";
        public int m_nPolyCount = 1;
        public int m_nPolySpace = 0;

		public PolyFrameCollection GetDuplicate()
		{
		// m_bEnabled is not copied, so the copy starts enabled. Each copied frame gets an empty
		// shape collection from GetDuplicatePolyFrame.
		PolyFrameCollection zFrames = new PolyFrameCollection( m_sName );
			zFrames.m_nPolyCount = m_nPolyCount;
			zFrames.m_nPolySpace = m_nPolySpace;
            foreach ( PolyFrame zFrame in this )
			{
				zFrames.Add( zFrame.GetDuplicatePolyFrame() );
			}
			return zFrames;
		}
	}
}
