using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ShapeMotion
{
	/// <summary>
	/// The Shape Tool's drawing surface.  It holds every layer of the shape, paints them through a
	/// back buffer, and edits the points and curve handles of the current layer.
	/// </summary>
	public class PolyCanvas : Control
	{
		#region Member Variables

		// How far, in pixels, a click may land from a point or a curve handle and still pick it.
		const float NEAR_DISTANCE = 6.0f;

		// -1 means no layer, no point or no curve handle.
		public int m_nCurrentPoly = -1;
		public int m_nSelectedPointIndex = -1;
		public int m_nSelectedBezierIndex = -1;

		// These start as the Shape Tool's check boxes start.
		public bool m_bDrawAllLayers = false;
		public bool m_bDrawEdges = true;
		public bool m_bDrawPoints = true;
		public bool m_bDrawPointNumbers = false;

		PolyCollection m_zPolys = new PolyCollection();
		SmoothingMode m_eSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

		Brush m_zBlackBrush = new SolidBrush( Color.Black );
		Brush m_zBlueBrush = new SolidBrush( Color.Blue );
		Brush m_zRedBrush = new SolidBrush( Color.Red );
		Brush m_zLightGreenBrush = new SolidBrush( Color.LightGreen );
		Brush m_zOrangeBrush = new SolidBrush( Color.Orange );
		Pen m_zPenGray = new Pen( Color.Gray, 2f );
		Pen m_zPenRed = new Pen( Color.Red, 2f );
		Pen m_zPenLightGreen = new Pen( Color.LightGreen, 1f );
		Font m_zFont = new Font( "Verdana", 8 );

		// Back buffer graphics image.
		Bitmap m_zBackBuffer = null;

		#endregion

		#region Properties

		public int PointIndex
		{
			get { return m_nSelectedPointIndex; }
			set { m_nSelectedPointIndex = value; }
		}

		public Poly CurrentPoly
		{
			get
			{
				if ( -1 == m_nCurrentPoly )
					return null;
				return m_zPolys[m_nCurrentPoly];
			}
		}

		/// <summary>
		/// The int is cast straight to the enum, so the Shape Tool's combo index must match it.
		/// </summary>
		public int SmoothingMode
		{
			set { m_eSmoothingMode = (SmoothingMode)value; }
		}

		#endregion

		#region Layers

		/// <summary>
		/// Appends an empty layer and makes it current, with no point selected.
		/// </summary>
		public void AddPoly( string sName )
		{
			m_zPolys.Add( new Poly( sName ) );
			m_nCurrentPoly = m_zPolys.Count - 1;
			m_nSelectedPointIndex = -1;
			m_nSelectedBezierIndex = -1;
		}

		/// <summary>
		/// Removes the current layer.  Like the list box, the layer above becomes current; removing
		/// the first layer leaves none current.
		/// </summary>
		public void RemovePoly()
		{
			if ( -1 == m_nCurrentPoly )
				return;

			m_zPolys.RemoveAt( m_nCurrentPoly );
			m_nCurrentPoly--;
			m_nSelectedPointIndex = -1;
			m_nSelectedBezierIndex = -1;
		}

		/// <summary>
		/// Appends a copy of the current layer; the current layer stays current.
		/// </summary>
		public void DuplicateCurrentPoly()
		{
			Poly zPoly = CurrentPoly;
			if ( null != zPoly )
				m_zPolys.Add( zPoly.GetDuplicate() );
		}

		/// <summary>
		/// Moves the current layer nAmount places in the list, so it is drawn earlier or later.
		/// A move past either end is refused and returns false.  The moved layer stays current.
		/// </summary>
		public bool ChangePolyOrder( int nAmount )
		{
			int nTargetIdx = m_nCurrentPoly + nAmount;
			if ( ( -1 == m_nCurrentPoly ) || ( 0 > nTargetIdx ) || ( m_zPolys.Count <= nTargetIdx ) )
				return false;

			Poly zPoly = CurrentPoly;
			m_zPolys.RemoveAt( m_nCurrentPoly );
			m_zPolys.Insert( nTargetIdx, zPoly );
			m_nCurrentPoly = nTargetIdx;
			return true;
		}

		public void UpdatePolyDrawState( int nIdx, bool bDraw )
		{
			m_zPolys[nIdx].m_bDraw = bDraw;
		}

		public void ResetPolyCanvas()
		{
			m_zPolys = new PolyCollection();
			m_nCurrentPoly = -1;
			m_nSelectedPointIndex = -1;
			m_nSelectedBezierIndex = -1;
		}

		/// <summary>
		/// Replaces every layer with the opened ones; the first becomes current.
		/// </summary>
		public void SetPolyCollection( PolyCollection zCollection )
		{
			m_zPolys = zCollection;
			m_nCurrentPoly = ( 0 < m_zPolys.Count ) ? 0 : -1;
			m_nSelectedPointIndex = -1;
			m_nSelectedBezierIndex = -1;
		}

		public PolyCollection GetShape()
		{
			return m_zPolys;
		}

		#endregion

		#region Points

		public void AddPoint( int nX, int nY )
		{
			Poly zPoly = CurrentPoly;
			if ( null != zPoly )
				zPoly.Add( new Point_F( nX, nY ) );
		}

		public int GetCurrentPolyPointCount()
		{
			Poly zPoly = CurrentPoly;
			if ( null == zPoly )
				return 0;
			return zPoly.Count;
		}

		/// <summary>
		/// Selects the current layer's point nearest the click, if it lies within NEAR_DISTANCE;
		/// otherwise no point is selected.
		/// </summary>
		public void SelectNearPoint( int nX, int nY )
		{
			Poly zPoly = CurrentPoly;
			float fNearest = NEAR_DISTANCE;

			m_nSelectedPointIndex = -1;
			m_nSelectedBezierIndex = -1;
			if ( null == zPoly )
				return;

			for ( int i = 0; i < zPoly.Count; i++ )
			{
				float fDistance = GetDistance( zPoly[i].GetPointF(), nX, nY );
				if ( fDistance <= fNearest )
				{
					fNearest = fDistance;
					m_nSelectedPointIndex = i;
				}
			}
		}

		public PointF GetCurrentPoint()
		{
			return GetSelectedPoint_F().GetPointF();
		}

		/// <summary>
		/// Moves the selected point to nX, nY; a curve point takes its handles along.
		/// </summary>
		public void UpdateSelectedPoint( int nX, int nY )
		{
			Point_F zPoint = GetSelectedPoint_F();
			if ( null != zPoint )
				TranslatePoint( zPoint, nX - zPoint.X, nY - zPoint.Y );
		}

		/// <summary>
		/// Inserts a point halfway between the selected point and the next one (the first, after
		/// the last).  The selection stays on the original point, which the position boxes show.
		/// </summary>
		public void InsertPoint()
		{
			Point_F zPoint = GetSelectedPoint_F();
			if ( null == zPoint )
				return;

			Poly zPoly = CurrentPoly;
			Point_F zNext = zPoly[( m_nSelectedPointIndex + 1 ) % zPoly.Count];
			zPoly.Insert( m_nSelectedPointIndex + 1, new Point_F( ( zPoint.X + zNext.X ) / 2, ( zPoint.Y + zNext.Y ) / 2 ) );
		}

		public void RemovePoint()
		{
			if ( null == GetSelectedPoint_F() )
				return;

			CurrentPoly.RemoveAt( m_nSelectedPointIndex );
			m_nSelectedPointIndex = -1;
			m_nSelectedBezierIndex = -1;
		}

		public void TranslateSelectedPoly( int nX, int nY )
		{
			Poly zPoly = CurrentPoly;
			if ( null != zPoly )
				TranslatePoly( zPoly, nX, nY );
		}

		public void TranslateAllPolys( int nX, int nY )
		{
			foreach ( Poly zPoly in m_zPolys )
				TranslatePoly( zPoly, nX, nY );
		}

		void TranslatePoly( Poly zPoly, float fX, float fY )
		{
			foreach ( Point_F zPoint in zPoly )
				TranslatePoint( zPoint, fX, fY );
		}

		void TranslatePoint( Point_F zPoint, float fX, float fY )
		{
			zPoint.X += fX;
			zPoint.Y += fY;
			// Straight points keep their zeroed handles.
			if ( PointType.Curve == zPoint.Type )
			{
				zPoint.CurveA_X += fX;
				zPoint.CurveA_Y += fY;
				zPoint.CurveB_X += fX;
				zPoint.CurveB_Y += fY;
			}
		}

		/// <summary>
		/// The selected point of the current layer, or null.  The index is checked against the
		/// layer, because picking another layer in the list keeps the old point index.
		/// </summary>
		Point_F GetSelectedPoint_F()
		{
			Poly zPoly = CurrentPoly;
			if ( ( null == zPoly ) || ( -1 == m_nSelectedPointIndex ) || ( zPoly.Count <= m_nSelectedPointIndex ) )
				return null;
			return zPoly[m_nSelectedPointIndex];
		}

		float GetDistance( PointF zPointF, int nX, int nY )
		{
			return (float)Math.Sqrt( Math.Pow( zPointF.X - nX, 2 ) + Math.Pow( zPointF.Y - nY, 2 ) );
		}

		#endregion

		#region Curves

		/// <summary>
		/// Makes the selected point a curve point; a point that already is one keeps its handles.
		/// </summary>
		public void EditCurrentPointCurve()
		{
			Point_F zPoint = GetSelectedPoint_F();
			m_nSelectedBezierIndex = -1;
			if ( null != zPoint )
				zPoint.SetPointType( PointType.Curve );
		}

		public void RemoveCurrentPointCurve()
		{
			Point_F zPoint = GetSelectedPoint_F();
			m_nSelectedBezierIndex = -1;
			if ( null != zPoint )
				zPoint.SetPointType( PointType.Straight );
		}

		/// <summary>
		/// Selects the selected point's handle near the click: 0 for A, 1 for B, -1 for neither.
		/// </summary>
		public int SelectNearBezier( int nX, int nY )
		{
			Point_F zPoint = GetSelectedPoint_F();
			m_nSelectedBezierIndex = -1;
			if ( null == zPoint )
				return -1;

			float fDistanceA = GetDistance( new PointF( zPoint.CurveA_X, zPoint.CurveA_Y ), nX, nY );
			float fDistanceB = GetDistance( new PointF( zPoint.CurveB_X, zPoint.CurveB_Y ), nX, nY );
			if ( ( NEAR_DISTANCE >= fDistanceA ) && ( fDistanceB >= fDistanceA ) )
				m_nSelectedBezierIndex = 0;
			else if ( NEAR_DISTANCE >= fDistanceB )
				m_nSelectedBezierIndex = 1;
			return m_nSelectedBezierIndex;
		}

		public void UpdateSelectedBezier( int nX, int nY )
		{
			Point_F zPoint = GetSelectedPoint_F();
			if ( null == zPoint )
				return;

			if ( 0 == m_nSelectedBezierIndex )
			{
				zPoint.CurveA_X = nX;
				zPoint.CurveA_Y = nY;
			}
			else if ( 1 == m_nSelectedBezierIndex )
			{
				zPoint.CurveB_X = nX;
				zPoint.CurveB_Y = nY;
			}
		}

		#endregion

		#region Drawing

		void DrawUpdate( Graphics zGraphics )
		{
			zGraphics.SmoothingMode = m_eSmoothingMode;
			zGraphics.FillRectangle( m_zBlackBrush, 0, 0, this.ClientSize.Width, this.ClientSize.Height );

			// Layers are drawn in list order, so later layers paint over earlier ones.  Without
			// "Draw All Layers" only the current layer is drawn.
			for ( int i = 0; i < m_zPolys.Count; i++ )
			{
				if ( m_zPolys[i].m_bDraw && ( m_bDrawAllLayers || ( i == m_nCurrentPoly ) ) )
					DrawPoly( zGraphics, m_zPolys[i] );
			}

			// Points, numbers and the selection belong to the current layer only, the one being
			// edited.
			if ( null != CurrentPoly )
			{
				DrawPoints( zGraphics, CurrentPoly );
				DrawSelection( zGraphics );
			}
		}

		/// <summary>
		/// Fills the layer the way Canvas does: the polygon covers the straight chords, and every
		/// curved edge fills its bulge beyond the chord as a region.  The edges go on top.
		/// </summary>
		void DrawPoly( Graphics zGraphics, Poly zPoly )
		{
			PointF[] arrayPoints = zPoly.GetPointFArray();
			Brush zBrush = new SolidBrush( zPoly.m_zColor );

			// One region holds the polygon and every curve, so no seam shows along the chords.
			Region zRegion = new Region();
			zRegion.MakeEmpty();
			if ( 2 < arrayPoints.Length )
			{
				GraphicsPath zPolygonPath = new GraphicsPath();
				zPolygonPath.AddPolygon( arrayPoints );
				zRegion.Union( zPolygonPath );
				zPolygonPath.Dispose();
			}
			for ( int i = 0; i < arrayPoints.Length; i++ )
			{
				if ( PointType.Curve == zPoly[i].Type )
				{
					GraphicsPath zPath = new GraphicsPath( GetEdgeCurve( zPoly, i ), new byte[] {
						(byte)PathPointType.Start,
						(byte)PathPointType.Bezier3,
						(byte)PathPointType.Bezier3,
						(byte)PathPointType.Bezier3 } );
					zRegion.Union( zPath );
					zPath.Dispose();
				}
			}
			zGraphics.FillRegion( zBrush, zRegion );
			zRegion.Dispose();
			zBrush.Dispose();

			if ( m_bDrawEdges )
			{
				for ( int i = 0; i < arrayPoints.Length; i++ )
				{
					if ( PointType.Curve == zPoly[i].Type )
						zGraphics.DrawBeziers( m_zPenGray, GetEdgeCurve( zPoly, i ) );
					else
						zGraphics.DrawLine( m_zPenGray, arrayPoints[i], arrayPoints[( i + 1 ) % arrayPoints.Length] );
				}
			}
		}

		/// <summary>
		/// The Bezier from point nIdx through its handles A and B to the next point; the last
		/// point's edge closes back to the first.
		/// </summary>
		PointF[] GetEdgeCurve( Poly zPoly, int nIdx )
		{
			return zPoly[nIdx].GetCurveArray( zPoly[( nIdx + 1 ) % zPoly.Count] );
		}

		void DrawPoints( Graphics zGraphics, Poly zPoly )
		{
			for ( int i = 0; i < zPoly.Count; i++ )
			{
				PointF zPointF = zPoly[i].GetPointF();
				if ( m_bDrawPoints )
					zGraphics.FillRectangle( m_zBlueBrush, zPointF.X - 2, zPointF.Y - 2, 5, 5 );
				// Point numbers shown to the user start at 1, as in Canvas; orange reads on dark and light fills.
				if ( m_bDrawPointNumbers )
					zGraphics.DrawString( ( i + 1 ).ToString(), m_zFont, m_zOrangeBrush, zPointF.X, zPointF.Y + 10 );
			}
		}

		/// <summary>
		/// Boxes the selected point.  When it is a curve point, its two handles are shown too,
		/// each joined to the point by a line, with the selected handle in red.
		/// </summary>
		void DrawSelection( Graphics zGraphics )
		{
			Point_F zPoint = GetSelectedPoint_F();
			if ( null == zPoint )
				return;

			PointF zPointF = zPoint.GetPointF();
			zGraphics.DrawRectangle( m_zPenRed, zPointF.X - 4, zPointF.Y - 4, 9, 9 );

			if ( PointType.Curve == zPoint.Type )
			{
				DrawHandle( zGraphics, zPointF, new PointF( zPoint.CurveA_X, zPoint.CurveA_Y ), 0 == m_nSelectedBezierIndex );
				DrawHandle( zGraphics, zPointF, new PointF( zPoint.CurveB_X, zPoint.CurveB_Y ), 1 == m_nSelectedBezierIndex );
			}
		}

		void DrawHandle( Graphics zGraphics, PointF zPointF, PointF zHandle, bool bSelected )
		{
			zGraphics.DrawLine( m_zPenLightGreen, zPointF, zHandle );
			zGraphics.FillRectangle( bSelected ? m_zRedBrush : m_zLightGreenBrush, zHandle.X - 3, zHandle.Y - 3, 7, 7 );
		}

		#endregion

		#region Events

		protected override void OnPaint( PaintEventArgs e )
		{
			if ( null == m_zBackBuffer )
				m_zBackBuffer = new Bitmap( this.ClientSize.Width, this.ClientSize.Height );

			// Everything is drawn into the bitmap first and then copied to the screen in one call,
			// so the control never flickers.
			Graphics zGraphics = Graphics.FromImage( m_zBackBuffer );
			DrawUpdate( zGraphics );
			zGraphics.Dispose();

			e.Graphics.DrawImageUnscaled( m_zBackBuffer, 0, 0 );
		}

		protected override void OnPaintBackground( PaintEventArgs pevent )
		{
			// Nothing to do here, since DrawUpdate paints the whole control.
		}

		protected override void OnSizeChanged( EventArgs e )
		{
			// The back buffer was made at the old size; OnPaint makes one that matches the new size.
			if ( null != m_zBackBuffer )
			{
				m_zBackBuffer.Dispose();
				m_zBackBuffer = null;
			}

			Invalidate();
			base.OnSizeChanged( e );
		}

		#endregion
	}
}
