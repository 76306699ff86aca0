/*
 * A Windows Forms control for editing point paths ("lines") and previewing a polygon shape
 * animated along them. Each line is a list of key points in m_zLineAnimations. CreateAllAnimations
 * tweens consecutive key points of every enabled line into per-frame lists in m_zGlobalAnimation.
 * DrawUpdate paints either the editing view or, when m_bDrawPoly is set, the shape at every entry
 * of one frame, with m_nSelectedIndex then read as that frame's index. Key points are stored in
 * control coordinates that include the centring margins: OnSizeChanged shifts them when the
 * margins change, and RenderFrame subtracts the margins.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;

namespace ShapeMotion
{
    public partial class Canvas : Control
    {
        /************************************************************************/
        /* Field members                                                        */
        /************************************************************************/
        #region Member Variables

        public const int START_X_BUFFER = 60;
        public const int START_Y_BUFFER = 60;

        //Brushes
        Brush m_zBlackBrush = new SolidBrush(Color.Black);
        Brush m_zRedBrush = new SolidBrush(Color.Red);
        Brush m_zBlueBrush = new SolidBrush(Color.Blue);
        Brush m_zWhiteBrush = new SolidBrush(Color.White);
        Brush m_zPurpleBrush = new SolidBrush(Color.Purple);
        Brush m_zLightGreenBrush = new SolidBrush(Color.LightGreen);
        /// <summary>
        /// Font for the 1-based index labels drawn under the selected line's key points.
        /// </summary>
        Font m_zIndexFont = new Font("Verdana", 8);

        //Pens
        Pen m_zPenDarkGray = new Pen(Color.DarkSlateGray, 1f);
        Pen m_zPenGray = new Pen(Color.Gray, 2f);
        Pen m_zPenGreen = new Pen(Color.Green, 1f);
        Pen m_zPenDarkGreen = new Pen(Color.DarkGreen);
        Pen m_zPenLightGreen = new Pen(Color.LightGreen, 1f);
        Pen m_zPenRed = new Pen(Color.Red, 2f);

        //Animation sequences: the editable lines and the generated frames
        AnimationSequence m_zLineAnimations = null;
        /// <summary>
        /// One PolyFrameCollection per generated frame, each holding every PolyFrame to draw at
        /// that frame.
        /// </summary>
        AnimationSequence m_zGlobalAnimation = null;

        /// <summary>
        /// Switches DrawUpdate between the editing view (false) and the frame preview (true).
        /// </summary>
        public bool m_bDrawPoly = false;

        //buffers indicating offsets away from canvas origin
        int m_nXBuffer = START_X_BUFFER;
        int m_nYBuffer = START_Y_BUFFER;

        //Original x and y size of the canvas
        int MINSIZE_X = 720;
        int MINSIZE_Y = 480;

        //polygon shape drawn at each frame
        PolyCollection m_zPolyShape = null;

        /// <summary>
        /// Selected key point of the selected line, or -1 for none; also serves as the preview
        /// frame index.
        /// </summary>
        int m_nSelectedIndex = 0;
        int m_nSelectedLineAnimationIndex = 0;

        /************************************************************************/
        /* Changes in 0.5.1                                                     */
        /************************************************************************/
        SmoothingMode m_eSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

        #endregion Member Variables

        /************************************************************************/
        /* Constructors - Destructors                                           */
        /************************************************************************/
        #region Constructors
        public Canvas()
        {
            // Starts with one empty line and no key point selected, so the line properties have
            // something to index.
            m_nSelectedIndex = -1;
            m_nSelectedLineAnimationIndex = 0;
            m_zLineAnimations = new AnimationSequence();
            m_zLineAnimations.Add(new PolyFrameCollection("Line1"));
            m_zGlobalAnimation = new AnimationSequence();
        }
        #endregion Constructors

        /// <summary>
        /// Returns to the constructor's state but clears the existing collections in place instead
        /// of replacing them.
        /// </summary>
        public void ResetCanvas()
        {
            m_nSelectedIndex = -1;
            m_nSelectedLineAnimationIndex = 0;
            m_zGlobalAnimation.Clear();
            m_zLineAnimations.Clear();
            m_zLineAnimations.Add(new PolyFrameCollection("Line1"));
        }

        /************************************************************************/
        /* Getter/Setter                                                        */
        /************************************************************************/
        #region Get_Set Methods
        //nIdx = -1 to indicate none
        public int SelectedIndex
        {
            // The setter stores any value; DrawSelection and DrawFrame interpret it later.
            get { return m_nSelectedIndex; }
            set { m_nSelectedIndex = value; }
        }

        public int SmoothingMode
        {
            // The integer is cast straight to the GDI+ SmoothingMode enum; it only takes effect in
            // DrawFrame.
            set { m_eSmoothingMode = (SmoothingMode)value; }
        }

        public int SelectedLineIndex
        {
            get { return m_nSelectedLineAnimationIndex; }
            set
            {
                // Values not below the line count are ignored, leaving the current selection in
                // place.
                if (m_zLineAnimations.Count > value)
                    m_nSelectedLineAnimationIndex = value;
            }
        }

        public bool SelectedLineEnable
        {
            // These three properties read or write the currently selected line.
            get { return m_zLineAnimations[m_nSelectedLineAnimationIndex].Enabled; }
            set { m_zLineAnimations[m_nSelectedLineAnimationIndex].Enabled = value; }
        }
        public int SelectedLinePolyCount
        {
            get { return m_zLineAnimations[m_nSelectedLineAnimationIndex].m_nPolyCount; }
            set { m_zLineAnimations[m_nSelectedLineAnimationIndex].m_nPolyCount = value; }
        }
        public int SelectedLinePolySpace
        {
            get { return m_zLineAnimations[m_nSelectedLineAnimationIndex].m_nPolySpace; }
            set { m_zLineAnimations[m_nSelectedLineAnimationIndex].m_nPolySpace = value; }
        }
        #endregion Get_Set Methods

        /************************************************************************/
        /* Draw Methods                                                         */
        /************************************************************************/
        #region Draw Methods/Events
        public void DrawUpdate(Graphics zGraphics)
        {
            // Draw order matters: the stage first, then the frame preview, then paths and points,
            // and the red selection marker last so it stays on top.
            DrawCanvas(zGraphics);

            if (m_bDrawPoly)
                DrawFrame(zGraphics);

            for (int i = 0; i < m_zLineAnimations.Count; i++)
            {
                // Disabled or empty lines are skipped; in the editing view the shape is drawn at
                // each key point of the selected line only.
                if (m_zLineAnimations[i].Enabled && 0 < m_zLineAnimations[i].Count)
                {
                    if (!m_bDrawPoly)
                    {
                        if (i == m_nSelectedLineAnimationIndex)
                            DrawPoly(zGraphics, m_zLineAnimations[i]);
                    }

                    // Paths of all enabled lines are drawn in both modes; the selected line gets
                    // green segments and index labels.
                    DrawLines(zGraphics, m_zLineAnimations[i], (i == m_nSelectedLineAnimationIndex));
                    DrawElements(zGraphics, m_zLineAnimations[i], (i == m_nSelectedLineAnimationIndex));
                }
            }
            DrawSelection(zGraphics);
        }

        //Draw Stage - Mostly temporary
        void DrawCanvas(Graphics zGraphics)
        {
            // White covers the stage plus both margins, then black fills the stage; with a 720x480
            // stage and 60-pixel margins that is 840x600 white and a black area starting at
            // (60,60).
            zGraphics.FillRectangle(m_zWhiteBrush, 0, 0, MINSIZE_X + m_nXBuffer * 2, MINSIZE_Y + m_nYBuffer * 2);
            zGraphics.FillRectangle(m_zBlackBrush, m_nXBuffer, m_nYBuffer, MINSIZE_X, MINSIZE_Y);
        }

        /// <summary>
        /// Shows the shape at every key point of one line, with no extra offset and no outline.
        /// </summary>
        void DrawPoly(Graphics zGraphics, PolyFrameCollection zCollection)
        {
            foreach (PolyFrame zFrame in zCollection)
                DrawPolyEx(zGraphics, zFrame, 0, 0, false);
        }

        /// <summary>
        /// A line with n points gives n-1 segments, so one or zero points draw nothing.
        /// </summary>
        void DrawLines(Graphics zGraphics, PolyFrameCollection zCollection, bool bCurrentLine)
        {
            //draw lines between points
            for (int i = 0; i < zCollection.Count - 1; ++i)
            {
                PointF zStart = zCollection[i].m_zPointF;
                PointF zEnd = zCollection[i + 1].m_zPointF;

                if (bCurrentLine)
                    zGraphics.DrawLine(m_zPenGreen, zStart, zEnd);
                else
                    zGraphics.DrawLine(m_zPenDarkGray, zStart, zEnd);
            }
        }

        void DrawElements(Graphics zGraphics, PolyFrameCollection zCollection, bool bShowIndex)
        {
            int nTmpIdx = 1;
            Point zFillPoint = new Point(0,0); //Offset Point
            foreach (PolyFrame zFrame in zCollection)
            {
                //points
                PointF zPointF = zFrame.m_zPointF;
                // A 5x5 square whose centre is the key point (2 pixels on each side).
                zGraphics.FillRectangle(m_zBlueBrush, zPointF.X - 2, zPointF.Y - 2, 5, 5);

                //idx
                zFillPoint.X = (int)zPointF.X;
                // Labels sit 10 pixels below the point and count from 1, so list index 0 shows as
                // "1".
                zFillPoint.Y = (int)zPointF.Y + 10;
                if ( bShowIndex )
                    zGraphics.DrawString(nTmpIdx.ToString( ), m_zIndexFont, m_zLightGreenBrush, zFillPoint);
                nTmpIdx++;
            }
        }

        /// <summary>
        /// Marks the selected key point with a red 9x9 square, only in the editing view.
        /// </summary>
        void DrawSelection(Graphics zGraphics)
        {
            PolyFrame zFrame = null;
            
            if (!m_bDrawPoly)
            {
                if (-1 != m_nSelectedLineAnimationIndex)
                {
                    if (-1 != m_nSelectedIndex)
                    {
                        // Guards against a selected index left over after points were removed or
                        // the line changed.
                        if (m_zLineAnimations[m_nSelectedLineAnimationIndex].Count > m_nSelectedIndex)
                        {
                            zFrame = m_zLineAnimations[m_nSelectedLineAnimationIndex][m_nSelectedIndex];
                            zGraphics.DrawRectangle(m_zPenRed, zFrame.m_zPointF.X - 4, zFrame.m_zPointF.Y - 4, 9, 9);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the shape at one frame: the Graphics transform is moved to the frame's point plus
        /// the offset and rotated by m_fRotation (degrees, as RotateTransform uses). Each polygon
        /// is then scaled, centred on the whole shape's mean point, shifted by the frame's poly
        /// offset and filled, with curved edges added as Bezier regions. The saved transform is
        /// restored at the end.
        /// </summary>
        void DrawPolyEx(Graphics zGraphics, PolyFrame zFrame, int nXOffset, int nYOffset, bool bBorder)
        {
            // Saved so each frame's translate and rotate do not pile onto the next frame drawn on
            // the same Graphics.
            Matrix zPreMatrix = zGraphics.Transform;
            PointF zPointF = zFrame.m_zPointF;
            zGraphics.TranslateTransform(zPointF.X + nXOffset, zPointF.Y + nYOffset);
            zGraphics.RotateTransform(zFrame.m_fRotation);

            #region Default Polygon
            //temporary
            if (null == m_zPolyShape)
            {
                m_zPolyShape = new PolyCollection();
                m_zPolyShape.Add(new Poly(string.Empty));
                m_zPolyShape[0].CreateDefault();
            }
            #endregion Default Polygon

            //center polygon
            PointF zCenterPointF = GetCenterPointF(m_zPolyShape, zFrame.m_fSizeX, zFrame.m_fSizeY);
            foreach (Poly zPoly in m_zPolyShape)
            {
                #region Math Method
                Point_F[] arrayPoint_F = zPoly.GetPoint_FArray();
                #region Modify Scale
                for (int i = 0; i < arrayPoint_F.Length; i++)
                {
                    // Curve control points are scaled with the vertices so each curve keeps its
                    // shape relative to its edge.
                    arrayPoint_F[i].X *= zFrame.m_fSizeX;
                    arrayPoint_F[i].Y *= zFrame.m_fSizeY;
                    arrayPoint_F[i].CurveA_X *= zFrame.m_fSizeX;
                    arrayPoint_F[i].CurveA_Y *= zFrame.m_fSizeY;
                    arrayPoint_F[i].CurveB_X *= zFrame.m_fSizeX;
                    arrayPoint_F[i].CurveB_Y *= zFrame.m_fSizeY;
                }
                #endregion Modify Scale
                #region Modify Center
                for (int i = 0; i < arrayPoint_F.Length; i++)
                {
                    // Subtracting the centre puts the shape's mean point at the translated origin,
                    // the rotation pivot.
                    arrayPoint_F[i].X -= zCenterPointF.X;
                    arrayPoint_F[i].Y -= zCenterPointF.Y;
                    arrayPoint_F[i].CurveA_X -= zCenterPointF.X;
                    arrayPoint_F[i].CurveA_Y -= zCenterPointF.Y;
                    arrayPoint_F[i].CurveB_X -= zCenterPointF.X;
                    arrayPoint_F[i].CurveB_Y -= zCenterPointF.Y;
                }
                #endregion Modify Center
                #region Modify Offset
                for (int i = 0; i < arrayPoint_F.Length; i++)
                {                   
                    // The per-frame poly offset is applied after centring, so it moves the shape
                    // away from the pivot in rotated coordinates.
                    arrayPoint_F[i].X += zFrame.m_fPolyOffsetX;
                    arrayPoint_F[i].Y += zFrame.m_fPolyOffsetY;
                    arrayPoint_F[i].CurveA_X += zFrame.m_fPolyOffsetX;
                    arrayPoint_F[i].CurveA_Y += zFrame.m_fPolyOffsetY;
                    arrayPoint_F[i].CurveB_X += zFrame.m_fPolyOffsetX;
                    arrayPoint_F[i].CurveB_Y += zFrame.m_fPolyOffsetY;
                }
                #endregion Modify Offset
                PointF[] arrayPointF = new PointF[arrayPoint_F.Length];
                for (int i = 0; i < arrayPoint_F.Length; i++)
                    arrayPointF[i] = arrayPoint_F[i].GetPointF();

                #region Render Shape
                Brush zBrush = new SolidBrush(zPoly.m_zColor);
                // The fill uses straight edges between vertices; each curved edge is then filled
                // separately on top.
                zGraphics.FillPolygon(zBrush, arrayPointF);
                #region Render Curves
                for (int i = 0; i < arrayPointF.Length; i++)
                {
                    // A Curve vertex owns the edge from itself to the next vertex, using its two
                    // control points.
                    if (PointType.Curve == zPoly[i].Type)
                    {
                        Region zRegion = new Region();
                        #region AdvancedBezier Method
                        zRegion.MakeEmpty();

                        PointF[] arrayPointFCurve = null;


                        // The last vertex's edge wraps to vertex 0, closing the outline.
                        if (arrayPointF.Length - 1 == i)
                        {
                            arrayPointFCurve = new PointF[] 
                            {
                                arrayPointF[i],
                                new PointF(arrayPoint_F[i].CurveA_X, arrayPoint_F[i].CurveA_Y),
                                new PointF(arrayPoint_F[i].CurveB_X, arrayPoint_F[i].CurveB_Y),
                                arrayPointF[0]
                            };

                        }
                        else
                        {
                            arrayPointFCurve = new PointF[] 
                            {
                                arrayPointF[i],
                                new PointF(arrayPoint_F[i].CurveA_X, arrayPoint_F[i].CurveA_Y),
                                new PointF(arrayPoint_F[i].CurveB_X, arrayPoint_F[i].CurveB_Y),
                                arrayPointF[i + 1]
                            };
                        }

                        // One Start point followed by three Bezier3 points describes a single
                        // cubic Bezier from this vertex, through both control points, to the next
                        // vertex.
                        GraphicsPath zPath = new GraphicsPath(arrayPointFCurve, new byte[] { 
                            (byte)PathPointType.Start, 
                            (byte)PathPointType.Bezier3, 
                            (byte)PathPointType.Bezier3, 
                            (byte)PathPointType.Bezier3});

                        zRegion.Union(zPath);

                        // Filling the closed path paints the area between the curve and its
                        // straight chord in the polygon's colour.
                        zGraphics.FillRegion(zBrush, zRegion);
                        zPath.Dispose();
                        zRegion.Dispose();
                        #endregion AdvancedBezier Method

                        //Render Edge Bounds
                        if ( bBorder )
                            zGraphics.DrawBeziers(m_zPenGray, arrayPointFCurve);
                        
                    }
                    else if (PointType.Position == zPoly[i].Type)
                    {
                        // Straight edges need no extra fill; they are only stroked when an outline
                        // is requested.
                        if (bBorder)
                        {
                            if (arrayPointF.Length - 1 == i)
                                zGraphics.DrawLine(m_zPenGray, arrayPointF[i], arrayPointF[0]);
                            else
                                zGraphics.DrawLine(m_zPenGray, arrayPointF[i], arrayPointF[i + 1]);
                        }
                    }
                }
                #endregion Render Curves
                zBrush.Dispose();
                #endregion Render Shape
                #endregion Math Method
            }

            // Restores the transform saved on entry.
            zGraphics.Transform = zPreMatrix;
        }
        #endregion Draw Methods/Events

        //Renderframe without outlines
        void DrawFrame(Graphics zGraphics)
        {
            // In preview mode the selected point index is reused as the frame index, with no
            // offset.
            DrawFrame(zGraphics, m_nSelectedIndex, 0, 0);
        }
        void DrawFrame(Graphics zGraphics, int nFrameIdx, int nXOffset, int nYOffset)
        {
            // Smoothing is applied here only, so the editing view draws with the Graphics object's
            // own setting.
            zGraphics.SmoothingMode = m_eSmoothingMode;

            // nFrameIdx must be a valid index into the generated frames; this method does no range
            // check.
            PolyFrameCollection zFrameCollection = m_zGlobalAnimation[nFrameIdx];
            foreach (PolyFrame zFrame in zFrameCollection)
                DrawPolyEx(zGraphics, zFrame, nXOffset, nYOffset, false);
        }


        //Gets the average of the points
        PointF GetCenterPointF(PointF[] arrayPoints)
        {
            // Mean of the points; an empty array gives 0/0, which is NaN for floats.
            float fSumX = 0f;
            float fSumY = 0f;
            for (int i = 0; i < arrayPoints.Length; i++)
            {
                fSumX += arrayPoints[i].X;
                fSumY += arrayPoints[i].Y;
            }

            return new PointF(fSumX / arrayPoints.Length, fSumY / arrayPoints.Length);
        }
        PointF GetCenterPointF(PolyCollection zCollection, float fSizeX, float fSizeY)
        {
            // Mean of every vertex of every polygon after scaling; with no vertices nCount stays 0
            // and both coordinates become NaN.
            float fSumX = 0f;
            float fSumY = 0f;

            int nCount = 0;

            for (int i = 0; i < zCollection.Count; i++)
            {
                for (int j = 0; j < zCollection[i].Count; j++)
                {
                    fSumX += (zCollection[i][j].X * fSizeX);
                    fSumY += (zCollection[i][j].Y * fSizeY);
                    nCount++;
                }
            }

            return new PointF(fSumX / nCount, fSumY / nCount);
        }

        /************************************************************************/
        /* Point Methods                                                        */
        /************************************************************************/
        #region Point Methods
        public int GetPointCount()
        {
            // Key point count of the selected line.
            return this.m_zLineAnimations[m_nSelectedLineAnimationIndex].Count;
        }

        public int GetPointCountMaximum()
        {
            // Length of the longest line, or 0 when there are no lines or all are empty.
            int nMax = 0;
            foreach (PolyFrameCollection zFrame in m_zLineAnimations)
            {
                if (zFrame.Count > nMax)
                    nMax = zFrame.Count;

            }
            return nMax;
        }

        public int GetFrameCount()
        {
            return m_zGlobalAnimation.Count;
        }

        public PolyFrame GetPoint(int nIdx)
        {
            // An index not below the count gets a fresh PolyFrame that belongs to no line, so
            // changes to it are not kept.
            if (nIdx < m_zLineAnimations[m_nSelectedLineAnimationIndex].Count)
                return m_zLineAnimations[m_nSelectedLineAnimationIndex][nIdx];
            return new PolyFrame();
        }
        #endregion Point Methods

        /************************************************************************/
        /* Events                                                               */
        /************************************************************************/
        #region Events

        //Back buffer graphics image.
        private Bitmap m_zBackBuffer = null;
        /// <summary>
        /// All drawing goes into an off-screen bitmap copied to the screen in one call; it is
        /// created at client size on the first paint after construction or a resize.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Default backbuffer
            if (m_zBackBuffer == null)
                m_zBackBuffer = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);

            Graphics g = Graphics.FromImage(m_zBackBuffer);

            DrawUpdate(g);

            g.Dispose();

            // This draws the back buffer image on the form.
            e.Graphics.DrawImageUnscaled(m_zBackBuffer, 0, 0);

        }

        /// <summary>
        /// Left empty so the background is not erased before the back buffer is copied; DrawCanvas
        /// already paints every pixel of the stage area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //Nothing to do here since the DrawUpdate takes care of that.
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The old margins are kept to compute how far the stage moves.
            int nNewXBuffer = this.m_nXBuffer;
            int nNewYBuffer = this.m_nYBuffer;

            // Integer division truncates, so a width of 841 still gives a margin of 60; a control
            // narrower than the stage gives a negative margin.
            this.m_nXBuffer = (this.Width - this.MINSIZE_X) / 2;
            this.m_nYBuffer = (this.Height - this.MINSIZE_Y) / 2;

            nNewXBuffer = m_nXBuffer - nNewXBuffer;
            nNewYBuffer = m_nYBuffer - nNewYBuffer;

            // Key points shift with the stage to keep their place on it: a width change from 840
            // to 940 moves the margin from 60 to 110 and every key point 50 pixels right.
            UpdatePointLocations(nNewXBuffer, nNewYBuffer);

            if (null != m_zBackBuffer)
            {
                // Dropping the bitmap makes the next OnPaint build one that matches the new client
                // size.
                m_zBackBuffer.Dispose();
                m_zBackBuffer = null;
            }

            Invalidate();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Only line key points move; frames already generated keep their positions until
        /// CreateAllAnimations runs again.
        /// </summary>
        void UpdatePointLocations(int nXChange, int nYChange)
        {
            //All points must be updated with offsets
            foreach (PolyFrameCollection zFrameCollect in m_zLineAnimations)
            {
                foreach (PolyFrame zFrame in zFrameCollect)
                {
                    zFrame.m_zPointF.X += nXChange;
                    zFrame.m_zPointF.Y += nYChange;
                }
            }
        }

        #endregion Events

        /************************************************************************/
        /* Curve Methods                                                        */
        /************************************************************************/
        #region Curve Methods

        /// <summary>
        /// Adds a point to current point animation being manipulated
        /// </summary>
        /// <param name="nX"></param>
        /// <param name="nY"></param>
        public void AddPoint(int nX, int nY)
        {
            // Coordinates are stored as given, in control space, and only an 8x8 area around the
            // new point is repainted.
            m_zLineAnimations[m_nSelectedLineAnimationIndex].Add(new PolyFrame(nX, nY));
            Invalidate(new Rectangle(nX - 4, nY - 4, 8, 8));
        }

        public void InsertPoint(int nPrevIdx)
        {
            if (m_zLineAnimations[m_nSelectedLineAnimationIndex].Count > nPrevIdx)
            {
                // The copy goes in at nPrevIdx, so it comes before the original, which moves to
                // nPrevIdx + 1; both start at the same position.
                m_zLineAnimations[m_nSelectedLineAnimationIndex].Insert(nPrevIdx, m_zLineAnimations[m_nSelectedLineAnimationIndex][nPrevIdx].GetDuplicatePolyFrame());
                Invalidate();
            }
        }

        public void RemovePoint(int nIdx)
        {
            // Out-of-range indices are ignored; the selected point index is not adjusted after
            // removal.
            if (m_zLineAnimations[m_nSelectedLineAnimationIndex].Count > nIdx)
            {
                m_zLineAnimations[m_nSelectedLineAnimationIndex].RemoveAt(nIdx);
                Invalidate();
            }
        }


        /// <summary>
        /// Rebuilds the global frame animation from every enabled line.
        /// </summary>
        /// <param name="nTotalFrames"></param>
        /// <param name="nPolys"></param>
        /// <param name="nSpacing"></param>
        public void CreateAllAnimations(int nTotalFrames, int nPolys, int nSpacing)
        {
            // Starts from nTotalFrames empty frames; lines that run longer add frames through
            // AddToFrameCollection. Each line's own m_nPolyCount and m_nPolySpace are passed
            // rather than nPolys and nSpacing.
            m_zGlobalAnimation = new AnimationSequence();
            for (int i = 0; i < nTotalFrames; i++)
                m_zGlobalAnimation.Add(new PolyFrameCollection("Frame" + i));

            for (int i = 0; i < m_zLineAnimations.Count; i++)
            {
                if (m_zLineAnimations[i].m_bEnabled)
                    CreateAnimation(nTotalFrames, m_zLineAnimations[i].m_nPolyCount, m_zLineAnimations[i].m_nPolySpace, m_zLineAnimations[i]);
            }
        }

        //Adds a frame to the frame collection at an index, adding frames as needed.
        void AddToFrameCollection(int nIdx, PolyFrame zFrame)
        {
            // Appends "ExtraFrame" lists until nIdx exists; with 10 frames and nIdx 12, three
            // frames (10 to 12) are added and "3" is printed.
            if (nIdx > m_zGlobalAnimation.Count - 1)
            {
                System.Console.WriteLine("Adding Frames: " + (nIdx - (m_zGlobalAnimation.Count - 1)));
                while (nIdx > m_zGlobalAnimation.Count - 1)
                    m_zGlobalAnimation.Add(new PolyFrameCollection("ExtraFrame"));
            }

            m_zGlobalAnimation[nIdx].Add(zFrame);
        }

        /// <summary>
        /// Adds nFrames entries starting at nStartFrame: a copy of zStart, then each later one is
        /// the previous plus a step from GetDifferenceFrameStep. zEnd itself is not added; the next
        /// segment or CreateAnimation adds it. With nFrames 0 or 1 only the start copy is added.
        /// </summary>
        void TweenPolyFrame(PolyFrame zStart, PolyFrame zEnd, int nFrames, int nStartFrame)
        {
            PolyFrame zFrameData = null;
            PolyFrame zCurrentFrameData = null;

            PolyFrame zPreFrame = zStart.GetDuplicatePolyFrame();
            AddToFrameCollection(nStartFrame, zPreFrame);

            PolyFrame zPostFrame = zEnd.GetDuplicatePolyFrame();
            zPostFrame.m_zPointF.X = zEnd.m_zPointF.X;
            zPostFrame.m_zPointF.Y = zEnd.m_zPointF.Y;

            zFrameData = zPreFrame.GetDifferenceFrameStep(zPostFrame, nFrames);

            zCurrentFrameData = zPreFrame;
            for (int i = 1; i < nFrames; i++)
            {
                // Each frame gets its own copy, so stepping one entry does not change entries
                // already stored.
                zCurrentFrameData = zCurrentFrameData.GetDuplicatePolyFrame();
                zCurrentFrameData.AddFrameData(zFrameData);
                AddToFrameCollection(nStartFrame + i, zCurrentFrameData);
            }
        }

        /// <summary>
        /// Lays one line into the generated frames nPolys times, copy k starting k x nSpacing
        /// frames later. Each segment runs over its start key point's frame count, and the last
        /// key point lands on the frame after the last segment.
        /// </summary>
        void CreateAnimation(int nTotalFrames, int nPolys, int nSpacing, PolyFrameCollection zLine)
        {
            // An empty line adds nothing to the frames.
            if (0 == zLine.Count)
                return;

            for (int k = 0; k < nPolys; k++)
            {
                // Example: points A, B, C with frame counts 4 and 3, spacing 5, two copies. Copy 0
                // uses frames 0-3 for A to B, 4-6 for B to C, and C at 7. Copy 1 starts at 5: 5-8,
                // 9-11, and C at 12.
                int nFrame = k * nSpacing;
                for (int i = 0; i < zLine.Count - 1; i++)
                {
                    TweenPolyFrame(zLine[i], zLine[i + 1], zLine[i].m_nFrameCount, nFrame);
                    nFrame += zLine[i].m_nFrameCount;
                }
                // The last key point's own frame count is never used; it fills just one frame.
                AddToFrameCollection(nFrame, zLine[zLine.Count - 1].GetDuplicatePolyFrame());
            }
        }

        #endregion Curve Methods

        public void SetPolyShape(PolyCollection zCollection)
        {
            // The new shape is used from the next paint on, which Invalidate requests.
            m_zPolyShape = zCollection;
            Invalidate();
        }

        #region Animation
        public void SetAnimationSequence(PathSet zPath)
        {
            // Replaces all lines and selects the first; the selected point index and the generated
            // frames are left as they were.
            m_zLineAnimations = XMLPathSetManager.GetAnimationSequence(zPath);
            m_nSelectedLineAnimationIndex = 0;
        }
        #endregion Animation

        #region Helper Methods
        double GetDistanceBetweenPoints(PointF zStart, PointF zEnd)
        {
            // Euclidean distance between the two points.
            double sqX = Math.Pow(zEnd.X - zStart.X, 2);
            double sqY = Math.Pow(zEnd.Y - zStart.Y, 2);
            return Math.Sqrt(sqX + sqY);
        }
        #endregion Helper Methods

        #region XML Methods
        public PathSet GetPathSet()
        {
            // Converts the current lines into a PathSet for XML output.
            return XMLPathSetManager.GetPathSet(m_zLineAnimations);
        }
        #endregion XML Methods

        //Renders the frame without the borders or the cursors.
        public void RenderFrame(int nIdx, Graphics zGraphics)
        {
            // Clears a stage-sized area at the origin, then draws the frame shifted back by the
            // margins; a key point at (60,60) with margins of 60 lands at (0,0).
            zGraphics.FillRectangle(m_zBlackBrush, 0, 0, MINSIZE_X, MINSIZE_Y);
            DrawFrame(zGraphics, nIdx, -1 * this.m_nXBuffer, -1 * this.m_nYBuffer);
        }

        /************************************************************************/
        /* New Line Methods                                                     */
        /************************************************************************/
        #region New Line Methods


        public void AddLine(string sName)
        {
            // The new line becomes selected; point index 0 is set even though the line is empty,
            // and DrawSelection's count check keeps the marker hidden.
            m_zLineAnimations.Add(new PolyFrameCollection(sName));
            m_nSelectedLineAnimationIndex = m_zLineAnimations.Count - 1;
            m_nSelectedIndex = 0;
        }

        public bool RemoveLine(int nIdx)
        {
            if (0 <= nIdx)
            {
                if (m_zLineAnimations.Count > nIdx)
                {
                    // The selection follows its line; when it is the one removed, the line above
                    // it, or the first line, becomes selected.
                    if (nIdx <= m_nSelectedLineAnimationIndex && 0 < m_nSelectedLineAnimationIndex)
                        m_nSelectedLineAnimationIndex--;
                    m_zLineAnimations.RemoveAt(nIdx);
                    return true;
                }
            }
            return false;
        }

        public bool ChangeLineOrder(int nAmount)
        {
            // Moves the selected line by nAmount positions and keeps it selected; from index 2
            // with nAmount -1 it is removed at 2 and inserted at 1.
            int nTargetIdx = m_nSelectedLineAnimationIndex + nAmount;
            PolyFrameCollection zTargetLine = null;
            if (0 > nTargetIdx || nTargetIdx > m_zLineAnimations.Count - 1 || -1 == m_nSelectedLineAnimationIndex)
                return false;

            zTargetLine = m_zLineAnimations[m_nSelectedLineAnimationIndex];
            m_zLineAnimations.RemoveAt(m_nSelectedLineAnimationIndex);
            m_zLineAnimations.Insert(nTargetIdx, zTargetLine);
            m_nSelectedLineAnimationIndex = nTargetIdx;

            return true;
        }

        public void DuplicateCurrentPath()
        {
            if (-1 < m_nSelectedLineAnimationIndex)
            {
                // The copy is appended after the last line, not next to its source.
                m_zLineAnimations.Add(m_zLineAnimations[m_nSelectedLineAnimationIndex].GetDuplicate());
                // The copy becomes the selected line, as a new line does, so the check its list
                // item gets applies to the copy and not to its source.
                m_nSelectedLineAnimationIndex = m_zLineAnimations.Count - 1;
            }
        }


        /// <summary>
        /// Picks a key point of the selected line lying within nBound on both axes and closer on
        /// both axes than the best so far. With bound 5 and the cursor at (100,100), a point at
        /// (103,101) is chosen; a later one at (101,104) is not, because 4 is not below 1. If none
        /// qualifies, the previous selection is returned unchanged.
        /// </summary>
        public int SelectNearKeyPoint(int nX, int nY, int nBound)
        {
            PolyFrameCollection zFrameCollection = null;
            int nBoundX = int.MaxValue;
            int nBoundY = int.MaxValue;

            int nTmpX = 0;
            int nTmpY = 0;

            if (-1 < m_nSelectedLineAnimationIndex)
            {
                zFrameCollection = m_zLineAnimations[m_nSelectedLineAnimationIndex];
                for (int j = 0; j < zFrameCollection.Count; j++)
                {
                    //check if the cursor is somewhat close:
                    nTmpX = (int)Math.Abs(zFrameCollection[j].m_zPointF.X - nX);
                    // The cast truncates fractional distances, so 5.9 counts as 5 against the
                    // bound.
                    nTmpY = (int)Math.Abs(zFrameCollection[j].m_zPointF.Y - nY);
                    if (nTmpX <= nBound && nTmpY <= nBound && nTmpX < nBoundX && nTmpY < nBoundY)
                    {
                        nBoundX = nTmpX;
                        nBoundY = nTmpY;
                        m_nSelectedIndex = j;
                    }
                }
            }
            return m_nSelectedIndex;
        }

        /// <summary>
        /// Moves every key point of the selected line by the same amount; no repaint is requested
        /// here.
        /// </summary>
        public void TranslateSelectedLine(int nX, int nY)
        {
            if (-1 != m_nSelectedLineAnimationIndex)
            {
                foreach (PolyFrame zFrame in m_zLineAnimations[m_nSelectedLineAnimationIndex])
                {
                    zFrame.m_zPointF.X += nX;
                    zFrame.m_zPointF.Y += nY;
                }
            }
        }

        #endregion New Line Methods
    }
}
