/*
 * Holds one keyframe: a position, size factors, rotation, a shape offset, tween flags and the
 * shapes it draws. GetDifferenceFrameStep splits the change from this frame to a later one into
 * equal per-step deltas and returns them as a PolyFrame. AddFrameData adds such a delta field by
 * field, so adding it fSteps times to a copy of the start values reaches the end values.
 */
using System;
using System.Drawing;

namespace ShapeMotion
{
	[ Serializable() ]
	public class PolyFrame
	{
        public PointF m_zPointF = new PointF();
        public PolyCollection m_zPolyCollection = new PolyCollection();
		public float m_fSizeX = 1.0f;
		public float m_fSizeY = 1.0f;
		public float m_fRotation = 0.0f;
		public bool m_bTweenRotate = false;
		public bool m_bTweenSize = false;
		public int m_nFrameCount = 12;
		public float m_fPolyOffsetX = 0.0f;
		public float m_fPolyOffsetY = 0.0f;

		public PolyFrame()
		{
		}

		/// <summary>
		/// Integer coordinates become the position; every other field keeps its default.
		/// </summary>
		public PolyFrame( int nX, int nY )
		{
			m_zPointF = new PointF( nX, nY );
		}

		/// <summary>
		/// With this X at 0, zEnd X at 120 and fSteps 12, the X step is 10. An fSteps of 0 gives
		/// infinite or NaN floats rather than an exception.
		/// </summary>
		public PolyFrame GetDifferenceFrameStep( PolyFrame zEnd, float fSteps )
		{
		PolyFrame zPolyFrame = new PolyFrame();
			zPolyFrame.m_zPointF.X = ( zEnd.m_zPointF.X - m_zPointF.X ) / fSteps;
			zPolyFrame.m_zPointF.Y = ( zEnd.m_zPointF.Y - m_zPointF.Y ) / fSteps;
			zPolyFrame.m_fPolyOffsetX = ( zEnd.m_fPolyOffsetX - m_fPolyOffsetX ) / fSteps;
			zPolyFrame.m_fPolyOffsetY = ( zEnd.m_fPolyOffsetY - m_fPolyOffsetY ) / fSteps;

			// The tween flags are read from the end frame; when unset, the size and rotation steps
			// are 0, so the start frame's values hold over the segment.
			zPolyFrame.m_fSizeX = 0.0f;
			zPolyFrame.m_fSizeY = 0.0f;
			if ( zEnd.m_bTweenSize )
			{
				zPolyFrame.m_fSizeX = ( zEnd.m_fSizeX - m_fSizeX ) / fSteps;
				zPolyFrame.m_fSizeY = ( zEnd.m_fSizeY - m_fSizeY ) / fSteps;
			}
			if ( zEnd.m_bTweenRotate )
			{
				zPolyFrame.m_fRotation = ( zEnd.m_fRotation - m_fRotation ) / fSteps;
			}
			return zPolyFrame;
		}

		/// <summary>
		/// Only the numeric transform fields are summed; the flags, m_nFrameCount and the shape
		/// collection stay unchanged.
		/// </summary>
		public void AddFrameData( PolyFrame zFrame )
		{
			m_zPointF.X += zFrame.m_zPointF.X;
			m_zPointF.Y += zFrame.m_zPointF.Y;
			m_fSizeX += zFrame.m_fSizeX;
			m_fSizeY += zFrame.m_fSizeY;
			m_fRotation += zFrame.m_fRotation;
			m_fPolyOffsetX += zFrame.m_fPolyOffsetX;
			m_fPolyOffsetY += zFrame.m_fPolyOffsetY;
		}

		public PolyFrame GetDuplicatePolyFrame()
		{
		// The shape collection is not copied; the copy gets an empty collection.
		PolyFrame zPolyFrame = new PolyFrame();
			zPolyFrame.m_bTweenRotate = m_bTweenRotate;
			zPolyFrame.m_bTweenSize = m_bTweenSize;
			zPolyFrame.m_zPointF.X = m_zPointF.X;
			zPolyFrame.m_zPointF.Y = m_zPointF.Y;
			zPolyFrame.m_fSizeX = m_fSizeX;
			zPolyFrame.m_fSizeY = m_fSizeY;
			zPolyFrame.m_fRotation = m_fRotation;
			zPolyFrame.m_nFrameCount = m_nFrameCount;
			zPolyFrame.m_fPolyOffsetX = m_fPolyOffsetX;
			zPolyFrame.m_fPolyOffsetY = m_fPolyOffsetY;
			return zPolyFrame;
		}

	}
}
