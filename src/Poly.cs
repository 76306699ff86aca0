/*
 * Ordered list of Point_F vertices that forms one named, colored shape with a draw flag. Items are
 * checked by exact type through OnValidate. The array getters return either bare positions or deep
 * copies. GetDuplicate and CreateDefault each fill a point set.
 */
using System;
using System.Collections;
using System.Drawing;

namespace ShapeMotion
{
	[ Serializable() ]
	public class Poly : System.Collections.CollectionBase
	{
		public Point_F this[int index]
		{
			get { return (Point_F)this.List[index]; }
			set { List[index] = value; }
		}

		public int Add( Point_F value )
		{
			return( List.Add( value ) );
		}

		public int IndexOf( Point_F value )
		{
			return( List.IndexOf( value ) );
		}

		public void Insert( int index, Point_F value )
		{
			List.Insert( index, value );
		}

		public void Remove( Point_F value )
		{
			List.Remove( value );
		}

		public bool Contains( Point_F value )
		{
			return( List.Contains( value ) );
		}

		protected override void OnValidate( Object value )
		{
			if ( value.GetType() != Type.GetType("ShapeMotion.Point_F") )
				throw new ArgumentException( "value must be of type Point_F.", "value");
		}

		public bool m_bDraw = true;
		public string m_sName = string.Empty;
		public Color m_zColor = Color.White;

		public Poly( string sName )
		{
			m_sName = sName;
		}

		/// <summary>
		/// Only vertex positions are returned; curve handles and point types are dropped.
		/// </summary>
		public PointF[] GetPointFArray()
		{
		PointF[] zPointF = new PointF[this.Count];
			for ( int i = 0; i < this.Count; i++ )
			{
				zPointF[i] = this[i].GetPointF();
			}
			return( zPointF );
		}

		/// <summary>
		/// Each element is a fresh copy, so editing the array leaves this shape unchanged.
		/// </summary>
		public Point_F[] GetPoint_FArray()
		{
		Point_F[] zPointF = new Point_F[this.Count];
			for ( int i = 0; i < this.Count; i++ )
			{
				zPointF[i] = this[i].GetDuplicate();
			}
			return( zPointF );
		}

		public Poly GetDuplicate()
		{
		// Name, color and points are copied. m_bDraw is not, so the copy starts at its default of
		// true.
		Poly zPoly = new Poly( m_sName );
			zPoly.m_zColor = m_zColor;
            foreach ( Point_F zPoint in this )
			{
				zPoly.Add( zPoint.GetDuplicate() );
			}
			return( zPoly );
		}

		public void SetColor( int nRed, int nGreen, int nBlue )
		{
			// Alpha is fixed at 255, and a component outside 0 to 255 makes FromArgb throw
			// ArgumentException.
			m_zColor =  System.Drawing.Color.FromArgb( nRed, nGreen, nBlue );
		}

		public void CreateDefault()
		{
			// Only an empty shape gets the default 24 by 24 square, so a second call adds no
			// duplicate points.
			if ( 0 == this.Count )
			{
				this.Add( new Point_F( 0.0f, 0.0f ) );
				this.Add( new Point_F( 24.0f, 0.0f ) );
				this.Add( new Point_F( 24.0f, 24.0f ) );
				this.Add( new Point_F( 0.0f, 24.0f ) );
			}
		}
	}
}
