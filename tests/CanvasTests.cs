using System.Drawing;
using Xunit;

namespace ShapeMotion.Tests
{
	/// <summary>
	/// Frames mode: the tween of every shown line into the generated frames.
	/// </summary>
	public class CanvasTests
	{
		static Canvas LineOfThree( int nFrameCount )
		{
			Canvas zCanvas = new Canvas();
			zCanvas.AddPoint( 0, 0 );
			zCanvas.AddPoint( 40, 80 );
			zCanvas.AddPoint( 100, 80 );
			for ( int i = 0; i < 3; i++ )
				zCanvas.GetPoint( i ).m_nFrameCount = nFrameCount;
			return zCanvas;
		}

		static PolyFrameCollection Frame( Canvas zCanvas, int nIdx )
		{
			return Reach.Get<AnimationSequence>( zCanvas, "m_zGlobalAnimation" )[nIdx];
		}

		[Fact]
		public void SegmentsRunOverEachKeyPointsFrameCount()
		{
			Canvas zCanvas = LineOfThree( 4 );
			zCanvas.GetPoint( 0 ).m_fSizeX = 2.0f;
			zCanvas.CreateAllAnimations( 3, 1, 0 );

			Assert.Equal( 9, zCanvas.GetFrameCount() );
			Assert.Equal( new PointF( 0, 0 ), Frame( zCanvas, 0 )[0].m_zPointF );
			Assert.Equal( new PointF( 10, 20 ), Frame( zCanvas, 1 )[0].m_zPointF );
			Assert.Equal( new PointF( 30, 60 ), Frame( zCanvas, 3 )[0].m_zPointF );
			Assert.Equal( new PointF( 40, 80 ), Frame( zCanvas, 4 )[0].m_zPointF );
			Assert.Equal( new PointF( 100, 80 ), Frame( zCanvas, 8 )[0].m_zPointF );
			// A size that is not tweened holds the start key point's value.
			Assert.Equal( 2.0f, Frame( zCanvas, 3 )[0].m_fSizeX );
			Assert.Equal( 1.0f, Frame( zCanvas, 3 )[0].m_fSizeY );
			Assert.Equal( 1.0f, Frame( zCanvas, 5 )[0].m_fSizeX );
		}

		[Fact]
		public void TweenFlagsOfTheEndKeyPointStepSizeAndRotation()
		{
			Canvas zCanvas = LineOfThree( 4 );
			PolyFrame zEnd = zCanvas.GetPoint( 1 );
			zEnd.m_fSizeX = 3.0f;
			zEnd.m_fRotation = 80.0f;
			zEnd.m_bTweenSize = true;
			zCanvas.GetPoint( 2 ).m_fRotation = 40.0f;
			zCanvas.GetPoint( 2 ).m_bTweenRotate = true;
			zCanvas.CreateAllAnimations( 3, 1, 0 );

			Assert.Equal( 1.5f, Frame( zCanvas, 1 )[0].m_fSizeX );
			Assert.Equal( 2.5f, Frame( zCanvas, 3 )[0].m_fSizeX );
			// Size is not tweened on the second segment, so it holds 3.0 there.
			Assert.Equal( 3.0f, Frame( zCanvas, 6 )[0].m_fSizeX );
			// Rotation is not tweened on the first segment, so it holds 0 until key point 2.
			Assert.Equal( 0.0f, Frame( zCanvas, 3 )[0].m_fRotation );
			Assert.Equal( 80.0f, Frame( zCanvas, 4 )[0].m_fRotation );
			Assert.Equal( 60.0f, Frame( zCanvas, 6 )[0].m_fRotation );
			Assert.Equal( 40.0f, Frame( zCanvas, 8 )[0].m_fRotation );
		}

		[Fact]
		public void CopiesStartPSpaceApartAndHiddenLinesAreLeftOut()
		{
			Canvas zCanvas = LineOfThree( 4 );
			zCanvas.SelectedLinePolyCount = 2;
			zCanvas.SelectedLinePolySpace = 3;
			zCanvas.AddLine( "Hidden" );
			zCanvas.AddPoint( 5, 5 );
			zCanvas.SelectedLineEnable = false;
			zCanvas.CreateAllAnimations( 7, 1, 0 );

			// The second copy ends at frame 11, past the 7 frames asked for.
			Assert.Equal( 12, zCanvas.GetFrameCount() );
			Assert.Single( Frame( zCanvas, 0 ) );
			Assert.Equal( 2, Frame( zCanvas, 3 ).Count );
			Assert.Equal( new PointF( 0, 0 ), Frame( zCanvas, 3 )[1].m_zPointF );
			Assert.Equal( new PointF( 100, 80 ), Frame( zCanvas, 11 )[0].m_zPointF );
		}

		[Fact]
		public void LinesAreRemovedReorderedAndDuplicated()
		{
			Canvas zCanvas = LineOfThree( 4 );
			zCanvas.AddLine( "Second" );
			Assert.False( zCanvas.ChangeLineOrder( 1 ) );
			Assert.True( zCanvas.ChangeLineOrder( -1 ) );
			Assert.Equal( 0, zCanvas.SelectedLineIndex );
			zCanvas.SelectedLineIndex = 1;
			Assert.Equal( 3, zCanvas.GetPointCount() );
			zCanvas.GetPoint( 1 ).m_bTweenSize = true;
			zCanvas.DuplicateCurrentPath();
			Assert.Equal( 2, zCanvas.SelectedLineIndex );
			Assert.Equal( 3, zCanvas.GetPointCount() );
			Assert.True( zCanvas.GetPoint( 1 ).m_bTweenSize );
			Assert.True( zCanvas.RemoveLine( 0 ) );
			Assert.False( zCanvas.RemoveLine( 2 ) );
			// Removing a line below the selected first line leaves it selected.
			zCanvas.SelectedLineIndex = 0;
			Assert.True( zCanvas.RemoveLine( 1 ) );
			Assert.Equal( 0, zCanvas.SelectedLineIndex );
		}
	}
}
