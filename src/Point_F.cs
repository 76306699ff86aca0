/*
 * Stores one polygon vertex as a PointF, plus two curve handle points and a point type.
 * SetPointType places or clears the handles. GetCurveArray joins this vertex with the next one to
 * make a four-point curve segment. GetDuplicate copies all of it into a new instance.
 */
using System;
using System.Drawing;

namespace ShapeMotion
{
	[ Serializable() ]
	public partial class Point_F
	{
		public float X { get { return	m_zPointF.X; } set { m_zPointF.X = value; } }
		public float Y { get { return	m_zPointF.Y; } set { m_zPointF.Y = value; } }
		public float CurveA_X { get { return	m_zCurvePointF_A.X; } set { m_zCurvePointF_A.X = value; } }
		public float CurveA_Y { get { return	m_zCurvePointF_A.Y; } set { m_zCurvePointF_A.Y = value; } }
		public float CurveB_X { get { return	m_zCurvePointF_B.X; } set { m_zCurvePointF_B.X = value; } }
		public float CurveB_Y { get { return	m_zCurvePointF_B.Y; } set { m_zCurvePointF_B.Y = value; } }
		public PointType Type { get { return m_ePointType; } }

		PointF	m_zPointF;
		PointF	m_zCurvePointF_A;
		PointF	m_zCurvePointF_B;
		PointType	m_ePointType = new PointType();

		public Point_F( float x, float y )
		{
			m_zPointF = new PointF( x, y );
		}

		public PointF GetPointF() {	return m_zPointF; }

		public void SetPointType( PointType eType )
		{
			// Setting the type already held does nothing, so handles the caller has moved survive
			// a repeat call. Values other than Straight and Curve are ignored.
			if ( m_ePointType != eType )
			{
				if ( ( eType == PointType.Straight ) )
				{
					m_ePointType = eType;
					m_zCurvePointF_A.X = 0;
					m_zCurvePointF_A.Y = 0;
					m_zCurvePointF_B.X = 0;
					m_zCurvePointF_B.Y = 0;
				}
				else if ( eType == PointType.Curve )
				{
					m_ePointType = eType;
					// The handles sit 10 units diagonally on either side of the vertex: a vertex
					// at (5, 5) gets A at (15, 15) and B at (-5, -5).
					m_zCurvePointF_A.X = m_zPointF.X + 10;
					m_zCurvePointF_A.Y = m_zPointF.Y + 10;
					m_zCurvePointF_B.X = m_zPointF.X - 10;
					m_zCurvePointF_B.Y = m_zPointF.Y - 10;
				}
			}
		}

		/// <summary>
		/// The order is this vertex, handle A, handle B, then zPoint's position; zPoint's own
		/// handles are not used.
		/// </summary>
		public PointF[] GetCurveArray( Point_F zPoint )
		{
			PointF[] zPointF = new PointF[4];
			zPointF[0] = m_zPointF;
			zPointF[1] = m_zCurvePointF_A;
			zPointF[2] = m_zCurvePointF_B;
			zPointF[3] = zPoint.GetPointF();
			return( zPointF );
		}

		public Point_F GetDuplicate()
		{
		// PointF is a struct, so the assignments below copy values and the duplicate shares no
		// state with this point.
		Point_F zPoint = new Point_F( this.X, this.Y );
			zPoint.m_zCurvePointF_A = m_zCurvePointF_A;
			zPoint.m_zCurvePointF_B = m_zCurvePointF_B;
			zPoint.m_ePointType = m_ePointType;
			return zPoint;
		}
	}
}
