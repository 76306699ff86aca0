// SKELETON: to be replaced by the real class.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShapeMotion
{
	public class PolyCanvas : Control
	{
		public int m_nCurrentPoly = -1;
		public int m_nSelectedPointIndex = -1;
		public int m_nSelectedBezierIndex = -1;
		public bool m_bDrawAllLayers = false;
		public bool m_bDrawEdges = true;
		public bool m_bDrawPoints = true;
		public bool m_bDrawPointNumbers = false;
		public int PointIndex { get { return m_nSelectedPointIndex; } set { m_nSelectedPointIndex = value; } }
		public Poly CurrentPoly { get { return null; } }
		public int SmoothingMode { set { } }
		public void AddPoly( string s ) { }
		public void RemovePoly() { }
		public void DuplicateCurrentPoly() { }
		public bool ChangePolyOrder( int n ) { return false; }
		public void UpdatePolyDrawState( int n, bool b ) { }
		public void ResetPolyCanvas() { }
		public void SetPolyCollection( PolyCollection z ) { }
		public PolyCollection GetShape() { return null; }
		public void AddPoint( int x, int y ) { }
		public int GetCurrentPolyPointCount() { return 0; }
		public void SelectNearPoint( int x, int y ) { }
		public PointF GetCurrentPoint() { return PointF.Empty; }
		public void UpdateSelectedPoint( int x, int y ) { }
		public void InsertPoint() { }
		public void RemovePoint() { }
		public void TranslateSelectedPoly( int x, int y ) { }
		public void TranslateAllPolys( int x, int y ) { }
		public void EditCurrentPointCurve() { }
		public void RemoveCurrentPointCurve() { }
		public int SelectNearBezier( int x, int y ) { return -1; }
		public void UpdateSelectedBezier( int x, int y ) { }
	}
}
