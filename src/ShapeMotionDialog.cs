/*
 * Runs a Windows Forms editor in which lines of key points are drawn on a Canvas. Each point's
 * position, scale, rotation, offsets and frame count can be edited, and the lines are expanded
 * into frame animations that can be saved as XML or exported to AVI. Mouse events and the numeric
 * controls both write into the canvas's current point. UpdateValues copies that point back into
 * the controls while m_eEventMode is NoEvents, so their ValueChanged handlers do not write it
 * again. The selected mode decides whether the track bar walks points or frames. Files pass
 * through the SaveFormData and OpenFormData overrides together with the inherited dirty tracking.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Threading;

namespace ShapeMotion
{
    /// <summary>
    /// Derives from AbstractDirtyForm, whose MarkDirty, MarkClean, InitSave, InitOpen and
    /// SaveOnClose calls this form drives, and whose SaveFormData and OpenFormData it overrides.
    /// </summary>
    public class ShapeMotionDialog : AbstractDirtyForm
    {
        /// <summary>
        /// Windows Forms and its common dialogs need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Win32.ShowConsole( false );
            // The editor starts only when the warning box returns OK; Cancel ends Main without
            // creating the form.
            if( DialogResult.OK == MessageBox.Show(null,
                "Shape Motion is an UNSUPPORTED application. The author takes no responsibility for any harm that may be caused by the use of this application. Hit OK to continue or cancel to quit the application.\n\nNOTE: Exports are limited to 120 frames.",
                "WARNING",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning ) )
            {
                try
                {
                    // Any exception that escapes the message loop lands in the catch below, which
                    // reports it and records the stack trace instead of rethrowing.
                    Application.Run(new ShapeMotionDialog());
                }
                catch( Exception e )
                {
                    MessageBox.Show( "Crash Causing Error! What a surprise!" );
                    // WriteFileText puts Exception.txt in the executable's folder and replaces any
                    // earlier copy.
                    WriteFileText( "Exception.txt", e.StackTrace.ToString() );
                }
            }
        }

        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// The list box is filled in this enum order, so a selected index casts straight to a
        /// DrawMode. End only bounds the loop that fills the list and is never added.
        /// </summary>
        enum DrawMode
        {
            AddPoints = 0,
            MovePoints,
            Frames,
            End
        }

        /// <summary>
        /// While this is NoEvents, the point and line-setting handlers return early, so code can
        /// set control values without writing them back into the canvas.
        /// </summary>
        private EventMode m_eEventMode = EventMode.Normal;
        private System.Windows.Forms.TrackBar trackPoints;
        private System.Windows.Forms.ListBox listBoxMode;
        private System.Windows.Forms.NumericUpDown numericFrames;
        private System.Windows.Forms.Label lblTrackInfo;
        private System.Windows.Forms.NumericUpDown numericSizeX;
        private System.Windows.Forms.NumericUpDown numericSizeY;
        private System.Windows.Forms.NumericUpDown numericRotation;
        private System.Windows.Forms.NumericUpDown numericPositionX;
        private System.Windows.Forms.NumericUpDown numericPositionY;
        /// <summary>
        /// Drawing surface that holds the lines, points and generated frames; it is created in the
        /// constructor and added to Controls on Load.
        /// </summary>
        private Canvas m_zCanvas = null;
        private System.Windows.Forms.Button btnDeletePoint;
        private System.Windows.Forms.Button btnInsertPoint;
        private System.Windows.Forms.NumericUpDown numericNumPolys;
        private System.Windows.Forms.NumericUpDown numericSpacing;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupPointSettings;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuFile;
        private System.Windows.Forms.MenuItem menuFileClose;
        private System.Windows.Forms.MenuItem menuShapeLoadShape;
        private System.Windows.Forms.MenuItem menuShape;
        private System.Windows.Forms.MenuItem menuShapeShapeTool;
        private System.Windows.Forms.MenuItem menuFileSaveAs;
        private System.Windows.Forms.MenuItem menuFileOpen;
        /// <summary>
        /// Last mouse X during a right-drag in MovePoints mode; paired with m_nOrigPositionY.
        /// </summary>
        private int m_nOrigPositionX = 0;
        private System.Windows.Forms.NumericUpDown numericPointFrameCount;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numericPolyOffsetX;
        private System.Windows.Forms.NumericUpDown numericPolyOffsetY;
        private System.Windows.Forms.MenuItem menuFileNew;
        private System.Windows.Forms.MenuItem menuHelp;
        private System.Windows.Forms.MenuItem menuHelpAbout;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.MenuItem menuFileExportAvi;
        private System.Windows.Forms.CheckedListBox cListBoxLines;
        private System.Windows.Forms.Button btnRemoveLine;
        private System.Windows.Forms.Button btnDuplicatePath;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.MenuItem menuOptions;
        private System.Windows.Forms.MenuItem menuEnablCanvasPointSelection;
        private System.Windows.Forms.MenuItem menuFileSave;
        private ComboBox comboSmoothing;
        private Label label15;
        private GroupBox groupLineControl;
        /// <summary>
        /// Last mouse Y of a right-drag; each move translates the line by the distance from here
        /// and then overwrites this value.
        /// </summary>
        private int m_nOrigPositionY = 0;
        /// <summary>
        /// Export settings chosen in AVIExportUI; ExportAviThread reads them and clears the field
        /// when it finishes.
        /// </summary>
        private AVIExportUI m_zExport = null;

        public ShapeMotionDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The canvas must exist before Init runs below and before the smoothing combo raises
            // its change event, because both use it.
            m_zCanvas = new Canvas();
            // The loop stops at End, so the list receives AddPoints, MovePoints and Frames at
            // indexes 0, 1 and 2.
            for (int i = 0; i != (int)DrawMode.End; ++i)
            {
                listBoxMode.Items.Add(((DrawMode)i).ToString());
            }

            // Adds the SmoothingMode names from value 0 through AntiAlias, so index 0 is Default
            // and index 4 is AntiAlias. The combo index is later handed to the canvas as the mode
            // value.
            for (int i = 0; i <= (int)System.Drawing.Drawing2D.SmoothingMode.AntiAlias; ++i )
            {
                comboSmoothing.Items.Add(((System.Drawing.Drawing2D.SmoothingMode)i).ToString());
            }
            // Selecting index 0 raises comboSmoothing_SelectedIndexChanged, which passes mode 0 to
            // the canvas.
            comboSmoothing.SelectedIndex = 0;

            m_sFilter = "XML Poly Anim (*.xpa)|*.xpa|All files (*.*)|*.*";
            m_sBaseTitle = "Shape Motion";

            // Resets to an empty document with one line after the controls have their items.
            Init();
        }

        /// <summary>
        /// Returns the editor to an empty canvas with one checked line named Line1 and point 0
        /// selected. Control resets happen with events suppressed so they do not write into the
        /// canvas.
        /// </summary>
        private void Init()
        {
            m_eEventMode = EventMode.NoEvents;

            m_zCanvas.ResetCanvas();
            // The track range collapses to 0..0, giving the bar a single position.
            trackPoints.Value = 0;
            trackPoints.Minimum = 0;
            trackPoints.Maximum = 0;
            // The minimum is lowered before the value is set, because NumericUpDown rejects a
            // value below its Minimum. Adding points raises the minimum again.
            numericFrames.Minimum = 0;
            numericFrames.Value = 0;
            listBoxMode.SelectedIndex = 0;
            // List indexes are used directly as canvas line indexes, so this list has to mirror
            // the canvas's line order from here on.
            cListBoxLines.Items.Clear();
            cListBoxLines.Items.Add("Line1", CheckState.Checked);
            cListBoxLines.SelectedIndex = 0;
            m_eEventMode = EventMode.Normal;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; the base form then
            // disposes its controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.trackPoints = new System.Windows.Forms.TrackBar();
            this.listBoxMode = new System.Windows.Forms.ListBox();
            this.numericFrames = new System.Windows.Forms.NumericUpDown();
            this.lblTrackInfo = new System.Windows.Forms.Label();
            this.numericSizeX = new System.Windows.Forms.NumericUpDown();
            this.numericSizeY = new System.Windows.Forms.NumericUpDown();
            this.numericRotation = new System.Windows.Forms.NumericUpDown();
            this.numericPositionX = new System.Windows.Forms.NumericUpDown();
            this.numericPositionY = new System.Windows.Forms.NumericUpDown();
            this.btnDeletePoint = new System.Windows.Forms.Button();
            this.btnInsertPoint = new System.Windows.Forms.Button();
            this.numericNumPolys = new System.Windows.Forms.NumericUpDown();
            this.numericSpacing = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupPointSettings = new System.Windows.Forms.GroupBox();
            this.numericPolyOffsetY = new System.Windows.Forms.NumericUpDown();
            this.numericPolyOffsetX = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.numericPointFrameCount = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuFile = new System.Windows.Forms.MenuItem();
            this.menuFileNew = new System.Windows.Forms.MenuItem();
            this.menuFileOpen = new System.Windows.Forms.MenuItem();
            this.menuFileSave = new System.Windows.Forms.MenuItem();
            this.menuFileSaveAs = new System.Windows.Forms.MenuItem();
            this.menuFileExportAvi = new System.Windows.Forms.MenuItem();
            this.menuFileClose = new System.Windows.Forms.MenuItem();
            this.menuShape = new System.Windows.Forms.MenuItem();
            this.menuShapeLoadShape = new System.Windows.Forms.MenuItem();
            this.menuShapeShapeTool = new System.Windows.Forms.MenuItem();
            this.menuOptions = new System.Windows.Forms.MenuItem();
            this.menuEnablCanvasPointSelection = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.menuHelpAbout = new System.Windows.Forms.MenuItem();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.cListBoxLines = new System.Windows.Forms.CheckedListBox();
            this.btnRemoveLine = new System.Windows.Forms.Button();
            this.btnDuplicatePath = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.groupLineControl = new System.Windows.Forms.GroupBox();
            this.comboSmoothing = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSizeX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSizeY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericRotation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPositionX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPositionY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericNumPolys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSpacing)).BeginInit();
            this.groupPointSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericPolyOffsetY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPolyOffsetX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPointFrameCount)).BeginInit();
            this.groupLineControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // trackPoints
            // 
            this.trackPoints.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.trackPoints.Location = new System.Drawing.Point(8, 608);
            this.trackPoints.Maximum = 0;
            this.trackPoints.Name = "trackPoints";
            this.trackPoints.Size = new System.Drawing.Size(848, 42);
            this.trackPoints.TabIndex = 0;
            this.trackPoints.ValueChanged += new System.EventHandler(this.trackPoints_ValueChanged);
            // 
            // listBoxMode
            // 
            this.listBoxMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxMode.Location = new System.Drawing.Point(856, 16);
            this.listBoxMode.Name = "listBoxMode";
            this.listBoxMode.Size = new System.Drawing.Size(136, 43);
            this.listBoxMode.TabIndex = 2;
            this.listBoxMode.SelectedIndexChanged += new System.EventHandler(this.listBoxMode_SelectedIndexChanged);
            // 
            // numericFrames
            // 
            this.numericFrames.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.numericFrames.Location = new System.Drawing.Point(776, 688);
            this.numericFrames.Maximum = new decimal(new int[] {
            108000,
            0,
            0,
            0});
            this.numericFrames.Name = "numericFrames";
            this.numericFrames.Size = new System.Drawing.Size(72, 20);
            this.numericFrames.TabIndex = 3;
            // 
            // lblTrackInfo
            // 
            this.lblTrackInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTrackInfo.Location = new System.Drawing.Point(712, 656);
            this.lblTrackInfo.Name = "lblTrackInfo";
            this.lblTrackInfo.Size = new System.Drawing.Size(136, 16);
            this.lblTrackInfo.TabIndex = 5;
            this.lblTrackInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericSizeX
            // 
            this.numericSizeX.DecimalPlaces = 2;
            this.numericSizeX.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericSizeX.Location = new System.Drawing.Point(136, 24);
            this.numericSizeX.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericSizeX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericSizeX.Name = "numericSizeX";
            this.numericSizeX.Size = new System.Drawing.Size(56, 20);
            this.numericSizeX.TabIndex = 2;
            this.numericSizeX.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericSizeX.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // numericSizeY
            // 
            this.numericSizeY.DecimalPlaces = 2;
            this.numericSizeY.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericSizeY.Location = new System.Drawing.Point(136, 48);
            this.numericSizeY.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericSizeY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericSizeY.Name = "numericSizeY";
            this.numericSizeY.Size = new System.Drawing.Size(56, 20);
            this.numericSizeY.TabIndex = 4;
            this.numericSizeY.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericSizeY.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // numericRotation
            // 
            this.numericRotation.Location = new System.Drawing.Point(264, 24);
            this.numericRotation.Maximum = new decimal(new int[] {
            92160,
            0,
            0,
            0});
            this.numericRotation.Minimum = new decimal(new int[] {
            92160,
            0,
            0,
            -2147483648});
            this.numericRotation.Name = "numericRotation";
            this.numericRotation.Size = new System.Drawing.Size(64, 20);
            this.numericRotation.TabIndex = 5;
            this.numericRotation.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // numericPositionX
            // 
            this.numericPositionX.Location = new System.Drawing.Point(40, 24);
            this.numericPositionX.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.numericPositionX.Minimum = new decimal(new int[] {
            4096,
            0,
            0,
            -2147483648});
            this.numericPositionX.Name = "numericPositionX";
            this.numericPositionX.Size = new System.Drawing.Size(56, 20);
            this.numericPositionX.TabIndex = 0;
            this.numericPositionX.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // numericPositionY
            // 
            this.numericPositionY.Location = new System.Drawing.Point(40, 48);
            this.numericPositionY.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.numericPositionY.Minimum = new decimal(new int[] {
            4096,
            0,
            0,
            -2147483648});
            this.numericPositionY.Name = "numericPositionY";
            this.numericPositionY.Size = new System.Drawing.Size(56, 20);
            this.numericPositionY.TabIndex = 1;
            this.numericPositionY.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // btnDeletePoint
            // 
            this.btnDeletePoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeletePoint.Location = new System.Drawing.Point(456, 48);
            this.btnDeletePoint.Name = "btnDeletePoint";
            this.btnDeletePoint.Size = new System.Drawing.Size(56, 23);
            this.btnDeletePoint.TabIndex = 10;
            this.btnDeletePoint.Text = "Remove";
            this.btnDeletePoint.Click += new System.EventHandler(this.btnDeletePoint_Click);
            // 
            // btnInsertPoint
            // 
            this.btnInsertPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInsertPoint.Location = new System.Drawing.Point(456, 24);
            this.btnInsertPoint.Name = "btnInsertPoint";
            this.btnInsertPoint.Size = new System.Drawing.Size(56, 23);
            this.btnInsertPoint.TabIndex = 9;
            this.btnInsertPoint.Text = "Insert";
            this.btnInsertPoint.Click += new System.EventHandler(this.btnInsertPoint_Click);
            // 
            // numericNumPolys
            // 
            this.numericNumPolys.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericNumPolys.Location = new System.Drawing.Point(64, 96);
            this.numericNumPolys.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericNumPolys.Name = "numericNumPolys";
            this.numericNumPolys.Size = new System.Drawing.Size(64, 20);
            this.numericNumPolys.TabIndex = 4;
            this.numericNumPolys.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericNumPolys.ValueChanged += new System.EventHandler(this.numericAnimSetting_ValueChanged);
            // 
            // numericSpacing
            // 
            this.numericSpacing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericSpacing.Location = new System.Drawing.Point(64, 120);
            this.numericSpacing.Name = "numericSpacing";
            this.numericSpacing.Size = new System.Drawing.Size(64, 20);
            this.numericSpacing.TabIndex = 5;
            this.numericSpacing.ValueChanged += new System.EventHandler(this.numericAnimSetting_ValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 20);
            this.label1.TabIndex = 15;
            this.label1.Text = "PosX";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 20);
            this.label3.TabIndex = 17;
            this.label3.Text = "PosY";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(96, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 20);
            this.label2.TabIndex = 18;
            this.label2.Text = "ScaleX";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(96, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 20);
            this.label4.TabIndex = 19;
            this.label4.Text = "ScaleY";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(192, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(72, 20);
            this.label5.TabIndex = 20;
            this.label5.Text = "Rotation";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupPointSettings
            // 
            this.groupPointSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupPointSettings.Controls.Add(this.numericPolyOffsetY);
            this.groupPointSettings.Controls.Add(this.numericPolyOffsetX);
            this.groupPointSettings.Controls.Add(this.label10);
            this.groupPointSettings.Controls.Add(this.label11);
            this.groupPointSettings.Controls.Add(this.label9);
            this.groupPointSettings.Controls.Add(this.numericPointFrameCount);
            this.groupPointSettings.Controls.Add(this.numericPositionY);
            this.groupPointSettings.Controls.Add(this.label2);
            this.groupPointSettings.Controls.Add(this.label3);
            this.groupPointSettings.Controls.Add(this.label1);
            this.groupPointSettings.Controls.Add(this.numericPositionX);
            this.groupPointSettings.Controls.Add(this.numericRotation);
            this.groupPointSettings.Controls.Add(this.numericSizeY);
            this.groupPointSettings.Controls.Add(this.numericSizeX);
            this.groupPointSettings.Controls.Add(this.label5);
            this.groupPointSettings.Controls.Add(this.label4);
            this.groupPointSettings.Controls.Add(this.btnInsertPoint);
            this.groupPointSettings.Controls.Add(this.btnDeletePoint);
            this.groupPointSettings.Location = new System.Drawing.Point(8, 656);
            this.groupPointSettings.Name = "groupPointSettings";
            this.groupPointSettings.Size = new System.Drawing.Size(528, 80);
            this.groupPointSettings.TabIndex = 1;
            this.groupPointSettings.TabStop = false;
            this.groupPointSettings.Text = "Point Settings";
            // 
            // numericPolyOffsetY
            // 
            this.numericPolyOffsetY.Location = new System.Drawing.Point(392, 48);
            this.numericPolyOffsetY.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericPolyOffsetY.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.numericPolyOffsetY.Name = "numericPolyOffsetY";
            this.numericPolyOffsetY.Size = new System.Drawing.Size(56, 20);
            this.numericPolyOffsetY.TabIndex = 8;
            this.numericPolyOffsetY.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // numericPolyOffsetX
            // 
            this.numericPolyOffsetX.Location = new System.Drawing.Point(392, 24);
            this.numericPolyOffsetX.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericPolyOffsetX.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.numericPolyOffsetX.Name = "numericPolyOffsetX";
            this.numericPolyOffsetX.Size = new System.Drawing.Size(56, 20);
            this.numericPolyOffsetX.TabIndex = 7;
            this.numericPolyOffsetX.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(328, 24);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(64, 20);
            this.label10.TabIndex = 23;
            this.label10.Text = "PolyOffsetX";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(328, 48);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(64, 20);
            this.label11.TabIndex = 24;
            this.label11.Text = "PolyOffsetY";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(192, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 20);
            this.label9.TabIndex = 22;
            this.label9.Text = "FrameCount";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericPointFrameCount
            // 
            this.numericPointFrameCount.Location = new System.Drawing.Point(264, 48);
            this.numericPointFrameCount.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.numericPointFrameCount.Name = "numericPointFrameCount";
            this.numericPointFrameCount.Size = new System.Drawing.Size(64, 20);
            this.numericPointFrameCount.TabIndex = 6;
            this.numericPointFrameCount.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.Location = new System.Drawing.Point(720, 688);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 20);
            this.label6.TabIndex = 21;
            this.label6.Text = "Frames:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Location = new System.Drawing.Point(8, 96);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 20);
            this.label7.TabIndex = 22;
            this.label7.Text = "P-Count:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.Location = new System.Drawing.Point(8, 120);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 20);
            this.label8.TabIndex = 23;
            this.label8.Text = "P-Space:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuShape,
            this.menuOptions,
            this.menuHelp});
            // 
            // menuFile
            // 
            this.menuFile.Index = 0;
            this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.menuFileExportAvi,
            this.menuFileClose});
            this.menuFile.Text = "File";
            // 
            // menuFileNew
            // 
            this.menuFileNew.Index = 0;
            this.menuFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.menuFileNew.Text = "&New";
            this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
            // 
            // menuFileOpen
            // 
            this.menuFileOpen.Index = 1;
            this.menuFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuFileOpen.Text = "&Open...";
            this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
            // 
            // menuFileSave
            // 
            this.menuFileSave.Index = 2;
            this.menuFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.menuFileSave.Text = "&Save";
            this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
            // 
            // menuFileSaveAs
            // 
            this.menuFileSaveAs.Index = 3;
            this.menuFileSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.menuFileSaveAs.Text = "Save &As...";
            this.menuFileSaveAs.Click += new System.EventHandler(this.menuFileSaveAs_Click);
            // 
            // menuFileExportAvi
            // 
            this.menuFileExportAvi.Index = 4;
            this.menuFileExportAvi.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
            this.menuFileExportAvi.Text = "&Export Avi...";
            this.menuFileExportAvi.Click += new System.EventHandler(this.menuFileExportAvi_Click);
            // 
            // menuFileClose
            // 
            this.menuFileClose.Index = 5;
            this.menuFileClose.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.menuFileClose.Text = "Close";
            this.menuFileClose.Click += new System.EventHandler(this.menuFileClose_Click);
            // 
            // menuShape
            // 
            this.menuShape.Index = 1;
            this.menuShape.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuShapeLoadShape,
            this.menuShapeShapeTool});
            this.menuShape.Text = "Shape";
            // 
            // menuShapeLoadShape
            // 
            this.menuShapeLoadShape.Index = 0;
            this.menuShapeLoadShape.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
            this.menuShapeLoadShape.Text = "&Load Shape...";
            this.menuShapeLoadShape.Click += new System.EventHandler(this.menuFileLoadShape_Click);
            // 
            // menuShapeShapeTool
            // 
            this.menuShapeShapeTool.Index = 1;
            this.menuShapeShapeTool.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
            this.menuShapeShapeTool.Text = "Shape &Tool";
            this.menuShapeShapeTool.Click += new System.EventHandler(this.menuShapeShapeTool_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.Index = 2;
            this.menuOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEnablCanvasPointSelection});
            this.menuOptions.Text = "Options";
            // 
            // menuEnablCanvasPointSelection
            // 
            this.menuEnablCanvasPointSelection.Checked = true;
            this.menuEnablCanvasPointSelection.Index = 0;
            this.menuEnablCanvasPointSelection.Text = "&Enable Canvas Point Selection";
            this.menuEnablCanvasPointSelection.Click += new System.EventHandler(this.menuEnablCanvasPointSelection_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Index = 3;
            this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuHelpAbout});
            this.menuHelp.Text = "Help";
            // 
            // menuHelpAbout
            // 
            this.menuHelpAbout.Index = 0;
            this.menuHelpAbout.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.menuHelpAbout.Text = "&About";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddLine.Location = new System.Drawing.Point(64, 16);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(64, 23);
            this.btnAddLine.TabIndex = 0;
            this.btnAddLine.Text = "New";
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // cListBoxLines
            // 
            this.cListBoxLines.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cListBoxLines.Location = new System.Drawing.Point(856, 80);
            this.cListBoxLines.Name = "cListBoxLines";
            this.cListBoxLines.Size = new System.Drawing.Size(136, 514);
            this.cListBoxLines.TabIndex = 3;
            this.cListBoxLines.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cListBoxLines_KeyDown);
            this.cListBoxLines.SelectedIndexChanged += new System.EventHandler(this.cListBoxLines_SelectedIndexChanged);
            this.cListBoxLines.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.cListBoxLines_ItemCheck);
            // 
            // btnRemoveLine
            // 
            this.btnRemoveLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveLine.Location = new System.Drawing.Point(64, 40);
            this.btnRemoveLine.Name = "btnRemoveLine";
            this.btnRemoveLine.Size = new System.Drawing.Size(64, 23);
            this.btnRemoveLine.TabIndex = 1;
            this.btnRemoveLine.Text = "Remove";
            this.btnRemoveLine.Click += new System.EventHandler(this.btnRemoveLine_Click);
            // 
            // btnDuplicatePath
            // 
            this.btnDuplicatePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDuplicatePath.Location = new System.Drawing.Point(64, 64);
            this.btnDuplicatePath.Name = "btnDuplicatePath";
            this.btnDuplicatePath.Size = new System.Drawing.Size(64, 23);
            this.btnDuplicatePath.TabIndex = 2;
            this.btnDuplicatePath.Text = "Duplicate";
            this.btnDuplicatePath.Click += new System.EventHandler(this.btnDuplicatePath_Click);
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.Location = new System.Drawing.Point(856, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(136, 16);
            this.label12.TabIndex = 28;
            this.label12.Text = "Mode";
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.Location = new System.Drawing.Point(856, 64);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(136, 16);
            this.label13.TabIndex = 29;
            this.label13.Text = "Lines";
            // 
            // groupLineControl
            // 
            this.groupLineControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLineControl.Controls.Add(this.btnAddLine);
            this.groupLineControl.Controls.Add(this.btnRemoveLine);
            this.groupLineControl.Controls.Add(this.btnDuplicatePath);
            this.groupLineControl.Controls.Add(this.numericNumPolys);
            this.groupLineControl.Controls.Add(this.numericSpacing);
            this.groupLineControl.Controls.Add(this.label7);
            this.groupLineControl.Controls.Add(this.label8);
            this.groupLineControl.Location = new System.Drawing.Point(856, 600);
            this.groupLineControl.Name = "groupLineControl";
            this.groupLineControl.Size = new System.Drawing.Size(136, 144);
            this.groupLineControl.TabIndex = 4;
            this.groupLineControl.TabStop = false;
            this.groupLineControl.Text = "Line Control";
            // 
            // comboSmoothing
            // 
            this.comboSmoothing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.comboSmoothing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSmoothing.Location = new System.Drawing.Point(776, 712);
            this.comboSmoothing.Name = "comboSmoothing";
            this.comboSmoothing.Size = new System.Drawing.Size(72, 21);
            this.comboSmoothing.TabIndex = 31;
            this.comboSmoothing.SelectedIndexChanged += new System.EventHandler(this.comboSmoothing_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.Location = new System.Drawing.Point(680, 712);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(96, 21);
            this.label15.TabIndex = 33;
            this.label15.Text = "Smoothing Mode:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ShapeMotionDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(992, 745);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.comboSmoothing);
            this.Controls.Add(this.groupLineControl);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.cListBoxLines);
            this.Controls.Add(this.groupPointSettings);
            this.Controls.Add(this.lblTrackInfo);
            this.Controls.Add(this.listBoxMode);
            this.Controls.Add(this.trackPoints);
            this.Controls.Add(this.numericFrames);
            this.Controls.Add(this.label6);
            this.Menu = this.mainMenu;
            this.Name = "ShapeMotionDialog";
            this.Text = "Shape Motion";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LineAnimator_Closing);
            this.Load += new System.EventHandler(this.LineAnimator_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSizeX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSizeY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericRotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPositionX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPositionY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericNumPolys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSpacing)).EndInit();
            this.groupPointSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericPolyOffsetY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPolyOffsetX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPointFrameCount)).EndInit();
            this.groupLineControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Places the canvas in the top-left 840x600 area above the track bar, which sits at y 608.
        /// It is anchored on all sides so it grows with the window, and its mouse events are hooked
        /// before controls are enabled for the current mode.
        /// </summary>
        private void LineAnimator_Load(object sender, System.EventArgs e)
        {
            m_zCanvas.Location = new System.Drawing.Point(8, 0);
            m_zCanvas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            m_zCanvas.Size = new System.Drawing.Size( 840, 600 );
            m_zCanvas.MouseDown += new MouseEventHandler( m_zCanvas_MouseDown );
            m_zCanvas.MouseMove += new MouseEventHandler( m_zCanvas_MouseMove );
            Controls.Add(m_zCanvas);
            UpdateEnableStates();
        }

        /// <summary>
        /// Left click in AddPoints appends a point to the selected line. In MovePoints, a right
        /// click records the drag origin and a left click selects a point for editing. Frames mode
        /// ignores clicks.
        /// </summary>
        private void m_zCanvas_MouseDown( object sender, MouseEventArgs e )
        {
            switch (listBoxMode.SelectedIndex)
            {
                case (int)DrawMode.AddPoints: // add points
                    if (MouseButtons.Left == e.Button)
                    {
                        m_zCanvas.AddPoint(e.X, e.Y);
                        MarkDirty();
                        // The frame total may not drop below the count returned by
                        // GetPointCountMaximum. For example, with 7 frames and a new count of 8,
                        // the value becomes 8 and then the minimum becomes 8.
                        int nCountMaximum = m_zCanvas.GetPointCountMaximum();

                        if (nCountMaximum > numericFrames.Value)
                        {
                            numericFrames.Value = nCountMaximum;
                        }

                        numericFrames.Minimum = nCountMaximum;

                        // With two or more points the range reaches the new last point and the bar
                        // jumps to it, for example to 2 of 0..2 after the third point. That change
                        // refreshes the controls through trackPoints_ValueChanged.
                        if (1 < m_zCanvas.GetPointCount())
                        {
                            trackPoints.Maximum = m_zCanvas.GetPointCount() - 1;
                            trackPoints.Value = trackPoints.Maximum;
                        }
                        else
                        {
                            // With only one point the range stays 0..0 and no ValueChanged fires,
                            // so the position boxes are set directly. When they change,
                            // Gen_ValueChanged writes every control's current value into that
                            // point.
                            numericPositionX.Value = e.X;
                            numericPositionY.Value = e.Y;
                        }
                        UpdateTrackLabel();
                    }
                    break;
                // MovePoints mode: a right button starts a line drag, and a left button picks the
                // point to edit.
                case (int)DrawMode.MovePoints: // Move an existing point
                        if (MouseButtons.Right == e.Button)
                        {
                            m_nOrigPositionX = e.X;
                            m_nOrigPositionY = e.Y;
                        }
                        else
                        {
                            if (MouseButtons.Left == e.Button)
                            {
                                if (menuEnablCanvasPointSelection.Checked)
                                {
                                    // With canvas selection on, SelectNearKeyPoint receives the
                                    // click and 10, and its result becomes the track bar value.
                                    // This raises trackPoints_ValueChanged only when the value
                                    // differs.
                                    trackPoints.Value = m_zCanvas.SelectNearKeyPoint( e.X, e.Y, 10 );
                                }
                                m_zCanvas.GetPoint(trackPoints.Value);
                                m_zCanvas.Invalidate();
                                UpdateValues();
                            }
                        }
                    break;
                case (int)DrawMode.Frames:
                    break;
            }

        }

        /// <summary>
        /// Acts only in MovePoints. A left-drag moves the current point to the cursor, and a
        /// right-drag slides the whole selected line.
        /// </summary>
        private void m_zCanvas_MouseMove( object sender, MouseEventArgs e )
        {
            PolyFrame point;
            int nCase = listBoxMode.SelectedIndex;

            if ((int)DrawMode.MovePoints != nCase)
            {
                return;
            }

            if (MouseButtons.Left == e.Button)
            {
                // Cursor positions outside the position boxes' range are ignored. UpdateValues
                // would otherwise assign an out-of-range value, which NumericUpDown rejects with
                // an exception.
                if (((e.X <= numericPositionX.Maximum) && (e.X >= numericPositionX.Minimum))
                    && ((e.Y <= numericPositionY.Maximum) && (e.Y >= numericPositionY.Minimum)))
                {

                    point = m_zCanvas.GetPoint(trackPoints.Value);
                    point.m_zPointF.X = e.X;
                    point.m_zPointF.Y = e.Y;
                    m_zCanvas.Invalidate();
                    UpdateValues();
                }
            }
            else
            {
                // A right-drag needs a selected line; -1 means none is selected.
                if ((MouseButtons.Right == e.Button)
                    && (-1 != m_zCanvas.SelectedLineIndex))
                {
                    MarkDirty();
                    // Each move applies only the change since the last event and then moves the
                    // origin. A step from (100,50) to (130,40) translates the line by (30,-10).
                    m_zCanvas.TranslateSelectedLine( e.X - m_nOrigPositionX, e.Y - m_nOrigPositionY );
                    m_nOrigPositionX = e.X;
                    m_nOrigPositionY = e.Y;
                    m_zCanvas.Invalidate();
                }
            }
        }

        /// <summary>
        /// In every mode the canvas's selected index follows the track bar. In the point modes the
        /// point controls are reloaded as well; in Frames the index is a frame number and the
        /// controls are left alone.
        /// </summary>
        private void trackPoints_ValueChanged(object sender, System.EventArgs e)
        {
            UpdateTrackLabel();
            switch (listBoxMode.SelectedIndex)
            {
                case (int)DrawMode.MovePoints:
                    m_zCanvas.SelectedIndex = trackPoints.Value;
                    m_zCanvas.Invalidate();
                    UpdateValues();
                    break;
                case (int)DrawMode.AddPoints:
                    m_zCanvas.SelectedIndex = trackPoints.Value;
                    m_zCanvas.Invalidate();
                    UpdateValues();
                    break;
                case (int)DrawMode.Frames:
                    m_zCanvas.SelectedIndex = trackPoints.Value;
                    m_zCanvas.Invalidate();
                    break;
            }
        }

        private void listBoxMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            switch (listBoxMode.SelectedIndex)
            {
                case (int)DrawMode.Frames:
                    // Animations are built only when the selected line has points; otherwise the
                    // mode changes but the track bar and enable states stay as they were.
                    if (0 < m_zCanvas.GetPointCount())
                    {
                        m_zCanvas.SelectedIndex = 0;
                        // The frame total must exceed poly count times spacing. With 3 polys
                        // spaced 10, 31 frames are needed; at 30 the warning shows and nothing is
                        // built.
                        if (numericFrames.Value <= (numericNumPolys.Value * numericSpacing.Value))
                        {
                            MessageBox.Show( this, "The frame count is too low for the current Poly Count and Poly Spacing.\nPlease adjust the settings. (pSpace * pCount < frames)", "Invalid Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                            return;
                        }
                        m_zCanvas.CreateAllAnimations( (int)numericFrames.Value, (int)numericNumPolys.Value, (int)numericSpacing.Value );
                        // The value is reset before the maximum shrinks to the last frame index,
                        // GetFrameCount minus one.
                        trackPoints.Value = 0;
                        trackPoints.Maximum = m_zCanvas.GetFrameCount() - 1;
                        // Set when frames are built and cleared by both point modes below.
                        m_zCanvas.m_bDrawPoly = true;
                        UpdateTrackLabel();
                        UpdateEnableStates();
                        m_zCanvas.Invalidate();
                    }
                    break;

                case (int)DrawMode.AddPoints:
                case (int)DrawMode.MovePoints:
                    // With no points the maximum is 0, the same range as a single point.
                    if (0 < m_zCanvas.GetPointCount())
                    {
                        trackPoints.Maximum = m_zCanvas.GetPointCount() - 1;
                    }
                    else
                    {
                        trackPoints.Maximum = m_zCanvas.GetPointCount();
                    }
                    m_zCanvas.m_bDrawPoly = false;
                    UpdateValues( );
                    m_zCanvas.Invalidate();
                    UpdateTrackLabel();
                    UpdateEnableStates();
                    break;
            }
        }

        /// <summary>
        /// Shared handler for every point control. It copies all eight values into the current
        /// point, not just the one that changed, so each control must already hold that point's
        /// values, which UpdateValues ensures. Position and offset values are cast to int before
        /// storing; rotation and scale are stored as float.
        /// </summary>
        private void Gen_ValueChanged(object sender, System.EventArgs e)
        {
            PolyFrame point;
            int nCase = listBoxMode.SelectedIndex;

            // In Frames mode the track bar indexes frames rather than points, so control changes
            // must not reach a point.
            if ((int)DrawMode.Frames == nCase)
            {
                return;
            }

            // Suppressed while code is filling the controls, for example inside UpdateValues.
            if (EventMode.NoEvents == m_eEventMode)
            {
                return;
            }
            point = m_zCanvas.GetPoint(trackPoints.Value);
            point.m_fRotation = (float)numericRotation.Value;
            point.m_fSizeX = (float)numericSizeX.Value;
            point.m_fSizeY = (float)numericSizeY.Value;
            point.m_zPointF.X = (int)numericPositionX.Value;
            point.m_zPointF.Y = (int)numericPositionY.Value;
            point.m_nFrameCount = (int)numericPointFrameCount.Value;
            point.m_fPolyOffsetX = (int)numericPolyOffsetX.Value;
            point.m_fPolyOffsetY = (int)numericPolyOffsetY.Value;
            MarkDirty();

            m_zCanvas.Invalidate();
        }

        /// <summary>
        /// Loads the current point into the controls with events suppressed. It ends by setting
        /// m_eEventMode to Normal whatever it was before, so a caller that set NoEvents itself is
        /// back in Normal after this call. A stored value outside a control's range, such as a
        /// frame count above 65536, makes the assignment throw.
        /// </summary>
        private void UpdateValues()
        {
            m_eEventMode = EventMode.NoEvents;

            PolyFrame point;
            point = m_zCanvas.GetPoint(trackPoints.Value);
            numericRotation.Value = (decimal)point.m_fRotation;
            numericSizeX.Value = (decimal)point.m_fSizeX;
            numericSizeY.Value = (decimal)point.m_fSizeY;
            numericPositionX.Value = (decimal)point.m_zPointF.X;
            numericPositionY.Value = (decimal)point.m_zPointF.Y;
            numericPointFrameCount.Value = point.m_nFrameCount;
            numericPolyOffsetX.Value = (decimal)point.m_fPolyOffsetX;
            numericPolyOffsetY.Value = (decimal)point.m_fPolyOffsetY;

            m_eEventMode = EventMode.Normal;
        }

        private void btnInsertPoint_Click( object sender, System.EventArgs e )
        {
            // Checked because ProcessDialogKey calls this directly, and the button is disabled in
            // Frames mode.
            if( !btnInsertPoint.Enabled )
            {
                return;
            }
            // Needs at least one point. It inserts at the current track position and grows the
            // track range by one.
            if (0 < m_zCanvas.GetPointCount())
            {
                m_zCanvas.InsertPoint(trackPoints.Value);
                trackPoints.Maximum = m_zCanvas.GetPointCount() - 1;
                UpdateTrackLabel();
                MarkDirty();
            }
        }

        private void btnDeletePoint_Click( object sender, System.EventArgs e )
        {
            // Checked for the same reason as the insert button: keyboard shortcuts bypass the
            // disabled button.
            if( !btnDeletePoint.Enabled )
            {
                return;
            }

            // Deletion proceeds only with two or more points, so the last remaining point cannot
            // be removed this way.
            if (1 < m_zCanvas.GetPointCount())
            {
                m_zCanvas.RemovePoint(trackPoints.Value);
                trackPoints.Maximum = m_zCanvas.GetPointCount() - 1;
                UpdateTrackLabel();
                MarkDirty();
            }
        }

        private void menuFileLoadShape_Click( object sender, System.EventArgs e )
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "XML Shapes (*.xsh)|*.xsh|All files (*.*)|*.*";
            
            if( DialogResult.OK == dialog.ShowDialog( this ) )
            {
                // The collection read from the chosen .xsh file is handed to the canvas with
                // SetPolyShape; Cancel leaves the shape unchanged.
                m_zCanvas.SetPolyShape( XMLShapeManager.GetPolyCollection( dialog.FileName ) );
            }                
        }

        private void menuShapeShapeTool_Click( object sender, System.EventArgs e )
        {
            // Shown modeless, so this window stays usable while the tool is open.
            ShapeTool tool = new ShapeTool();
            tool.Show();
        }

        private void menuFileOpen_Click( object sender, System.EventArgs e )
        {
            InitOpen();
        }

        private void menuFileSaveAs_Click( object sender, System.EventArgs e )
        {
            InitSave(true);
        }

        private void menuFileClose_Click( object sender, System.EventArgs e )
        {
            Close();
        }

        private void LineAnimator_Closing( object sender, CancelEventArgs e )
        {
            // SaveOnClose can set e.Cancel, which keeps the window open.
            SaveOnClose(e);
        }

        private void menuFileNew_Click( object sender, System.EventArgs e )
        {
            // A fresh CancelEventArgs lets the same save prompt used on closing report
            // cancellation. Only when it is not cancelled is the editor reset, the file name
            // cleared and the document marked clean.
            CancelEventArgs _e = new CancelEventArgs(false);

            SaveOnClose(_e);
            if (!_e.Cancel)
            {
                Init();
                m_sCurrentFile = string.Empty;
                MarkClean();
                m_zCanvas.Invalidate();
            }
        }

        private void menuHelpAbout_Click( object sender, System.EventArgs e )
        {
            // The version shown comes from the running assembly's metadata.
            MessageBox.Show( this, "Shape Motion ALPHA\n\nVersion: "
                + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), "About", MessageBoxButtons.OK, MessageBoxIcon.Information );
        }

        private void menuEnablCanvasPointSelection_Click(object sender, System.EventArgs e)
        {
            // The check decides whether a left click in MovePoints picks the nearest point or
            // keeps the track bar's point.
            menuEnablCanvasPointSelection.Checked = !menuEnablCanvasPointSelection.Checked;
        }

        private void menuFileSave_Click(object sender, System.EventArgs e)
        {
            InitSave(false);
        }

        private void menuFileExportAvi_Click(object sender, System.EventArgs e)
        {
            // Force Update
            listBoxMode.SelectedIndex = -1;
            // Moving through -1 makes the change event fire even when Frames is already selected,
            // so the animations are rebuilt from the latest points before export.
            listBoxMode.SelectedIndex = (int)DrawMode.Frames;
            m_zExport = new AVIExportUI();
            WaitDialog wd = null;

            if (DialogResult.OK == m_zExport.ShowDialog(this))
            {
                // ExportAviThread is run through a WaitDialog that is shown modally; the thread
                // reads m_zExport and the canvas.
                wd = new WaitDialog( 1, new ThreadStart( ExportAviThread ), "Exporting...", null, 200);
                wd.ShowDialog( this );
            }
        }

        // Update the object from the data
        private void cListBoxLines_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Selecting a line makes it the canvas's selected line. Its poly count and spacing are
            // loaded without firing numericAnimSetting_ValueChanged, and in point modes the track
            // bar rewinds to the first point.
            if (0 <= cListBoxLines.SelectedIndex)
            {
                int nPointCount = 0;
                m_zCanvas.SelectedLineIndex = cListBoxLines.SelectedIndex;
                nPointCount = m_zCanvas.GetPointCount();

                m_eEventMode = EventMode.NoEvents;
                numericNumPolys.Value = m_zCanvas.SelectedLinePolyCount;
                numericSpacing.Value = m_zCanvas.SelectedLinePolySpace;
                m_eEventMode = EventMode.Normal;

                if ((int)DrawMode.Frames != listBoxMode.SelectedIndex)
                {
                    // The value goes to 0 before the maximum changes, so it is valid for a shorter
                    // line. Moving from point 5 of a 6-point line to a 3-point line gives value 0,
                    // then maximum 2.
                    trackPoints.Value = 0;
                    if (1 < nPointCount)
                    {
                        trackPoints.Maximum = nPointCount - 1;
                        UpdateTrackLabel();
                    }
                    else
                    {
                        lblTrackInfo.Text = String.Empty;
                    }
                }
                UpdateValues();
                m_zCanvas.Invalidate();
            }
        }

        private void cListBoxLines_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck is raised before the item's state changes, so the new state is read from
            // e.NewValue and applied to the canvas's selected line.
            m_zCanvas.SelectedLineEnable = (CheckState.Checked == e.NewValue);
            m_zCanvas.Invalidate();
        }

        private void btnAddLine_Click(object sender, System.EventArgs e)
        {
            // Enabled reads false while groupLineControl is disabled, so in Frames mode the N
            // shortcut does nothing.
            if( !btnAddLine.Enabled )
            {
                return;
            }

            InputDialog _frm = InputDialog.InputDialogText( "Line Name", "Please enter the name of the animation line to create:", "Line", false, false );
            string sLineName = "Line";

            if (DialogResult.OK == _frm.ShowDialog(this))
            {
                sLineName = _frm.StringEntered;
                // Empty input falls back to the name Line; Cancel leaves everything unchanged.
                if (0 == sLineName.Length)
                {
                    sLineName = "Line";
                }
                m_zCanvas.AddLine(sLineName);
                m_eEventMode = EventMode.NoEvents;
                // The entry is appended and selected by its last position, matching the
                // list-to-canvas index mapping. The track bar then collapses to 0..0 for a line
                // that has no points yet.
                cListBoxLines.Items.Add(sLineName, CheckState.Checked);
                cListBoxLines.SelectedIndex = cListBoxLines.Items.Count - 1;
                trackPoints.Value = 0;
                trackPoints.Minimum = 0;
                trackPoints.Maximum = 0;
                UpdateTrackLabel();
                m_eEventMode = EventMode.Normal;
                m_zCanvas.Invalidate();
            }
        }

        private void btnRemoveLine_Click(object sender, System.EventArgs e)
        {
            if( !btnRemoveLine.Enabled )
            {
                return;
            }

            // A line is removed only when more than one exists and the user confirms. The list
            // entry is dropped only if the canvas reports a successful removal.
            if ((1 < cListBoxLines.Items.Count)
                && (DialogResult.OK == MessageBox.Show(this, "Are you sure you want to remove the current line?",
                "Remove Line", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)))
            {
                trackPoints.Value = 0;
                if (m_zCanvas.RemoveLine(cListBoxLines.SelectedIndex))
                {
                    cListBoxLines.Items.RemoveAt(cListBoxLines.SelectedIndex);
                    // Removing the selected entry can leave the selection at -1; in that case, or
                    // at 0, the first line is selected.
                    if (0 >= cListBoxLines.SelectedIndex)
                    {
                        cListBoxLines.SelectedIndex = 0;
                    }
                    else
                    {
                        cListBoxLines.SelectedIndex--;
                    }
                }
            }
        }

        private void cListBoxLines_KeyDown(object sender, KeyEventArgs e)
        {
            // move line order
            if (Keys.Control == e.Modifiers)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up: //up arrow
                        // The list item is moved only when the canvas accepted the move, so both
                        // orders stay equal.
                        if (m_zCanvas.ChangeLineOrder(-1))
                        {
                            MoveCheckListItem(-1);
                            m_zCanvas.Invalidate();
                        }
                        break;
                    case Keys.Down:
                        if (m_zCanvas.ChangeLineOrder(1))
                        {
                            MoveCheckListItem(1);
                            m_zCanvas.Invalidate();
                        }
                        break;
                }
            }

        }

        private void numericAnimSetting_ValueChanged(object sender, System.EventArgs e)
        {
            // Whenever either control changes, both values are written to the selected line,
            // except while a line's values are being loaded.
            if (EventMode.NoEvents != m_eEventMode)
            {
                m_zCanvas.SelectedLinePolyCount = (int)numericNumPolys.Value;
                m_zCanvas.SelectedLinePolySpace = (int)numericSpacing.Value;
            }
        }

        private void btnDuplicatePath_Click(object sender, System.EventArgs e)
        {
            if( !btnDuplicatePath.Enabled )
            {
                return;
            }
            // Needs a selected list entry, since the copy's name is read from the entry at
            // SelectedIndex.
            m_zCanvas.DuplicateCurrentPath();
            // The copy takes the same name as its source and is selected at the end, where the
            // canvas adds it.
            cListBoxLines.Items.Add(cListBoxLines.Items[cListBoxLines.SelectedIndex].ToString(), CheckState.Checked);
            cListBoxLines.SelectedIndex = cListBoxLines.Items.Count - 1;
        }

        /// <summary>
        /// Started as a ThreadStart through the WaitDialog. It renders up to 120 frames into a
        /// 720x480 bitmap, appends each one to the AVI, and reports status, progress, success and
        /// closing through the WaitDialog instance.
        /// </summary>
        private void ExportAviThread()
        {
            Bitmap zBitmap = null;
            Graphics zGraphics = null;
            WaitDialog zWaitDialog = WaitDialog.Instance();
            AVIWrap zAviWrap = null;
            int nFrameCount = m_zCanvas.GetFrameCount();

            // Frames past the 120th are dropped; 300 generated frames export as frames 0 to 119.
            if( 120 < nFrameCount )
            {
                nFrameCount = 120;
            }
            zBitmap = new Bitmap( 720, 480 );
            zGraphics = Graphics.FromImage( zBitmap );


            zWaitDialog.StatusText = "Setting up AVI export...";
            if (null != m_zExport)
            {
                // The frame rate is passed in thousandths: 29.97 fps becomes 29970.
                zAviWrap = new AVIWrap( (int)( m_zExport.FrameRate * 1000M ), m_zExport.FileName, zBitmap.GetHbitmap() );
                if( zAviWrap.IsValidAvi() )
                {
                    zWaitDialog.ProgressReset( 0, 0, nFrameCount, 0 );
                    for (int nFrame = 0; nFrame < nFrameCount; nFrame++)
                    {
                        zWaitDialog.StatusText = "Writing Frame: " + (nFrame + 1) + " of " + nFrameCount;
                        // Each frame is drawn into the same bitmap through zGraphics and then
                        // handed to AddFrame as a new HBITMAP from GetHbitmap.
                        m_zCanvas.RenderFrame( nFrame, zGraphics );
                        zAviWrap.AddFrame( zBitmap.GetHbitmap() );
                        zWaitDialog.ProgressStep( 0 );
                    }
                    zAviWrap.CloseAvi();
                    zWaitDialog.ThreadSuccess = true;
                }
                else
                {
                    // An AVI that failed to open reports failure and writes no frames.
                    zWaitDialog.ThreadSuccess = false;
                }
            }

            // Cleared whether or not the AVI opened, so each export starts from a new AVIExportUI.
            m_zExport = null;
            zWaitDialog.Close();
        }

        private void UpdateTrackLabel()
        {
            lblTrackInfo.Text = String.Empty;

            // A 0..0 range shows no label, whether there is one point or none.
            if (0 == trackPoints.Maximum)
            {
                lblTrackInfo.Text = String.Empty;
                return;
            }

            int nCase = listBoxMode.SelectedIndex;

            switch (nCase)
            {
                case (int)DrawMode.Frames:
                    lblTrackInfo.Text = "Frame ";
                    break;
                case (int)DrawMode.AddPoints:
                case (int)DrawMode.MovePoints:
                    lblTrackInfo.Text = "Point ";
                    break;
            }
    
            // The label shows a 1-based position: value 4 with maximum 9 reads "Point 5 of 10".
            // With no mode selected the prefix is empty.
            lblTrackInfo.Text = lblTrackInfo.Text + (trackPoints.Value + 1) + " of " + (trackPoints.Maximum + 1);
        }

        override protected bool SaveFormData(string sFileName)
        {
            int nLines = 0;
            // make sure we write out the current line settings
            PathSet pathSet = m_zCanvas.GetPathSet();

            // The poly count and spacing shown in the controls belong to the selected line; every
            // other line keeps its own stored values.
            for (nLines = 0; nLines < pathSet.PolyAnim.Length; nLines++)
            {
                if (m_zCanvas.SelectedLineIndex == nLines)
                {
                    // Stored as decimal text; these controls have no decimal places, so the
                    // Int32.Parse in OpenFormData can read it back.
                    pathSet.PolyAnim[nLines].PolyCount = numericNumPolys.Value.ToString();
                    pathSet.PolyAnim[nLines].PolySpacing = numericSpacing.Value.ToString();
                }
            }

            // The result of WriteXML is returned unchanged as the save result.
            return( XMLPathSetManager.WriteXML( sFileName, pathSet ) );
        }

        override protected bool OpenFormData(string sFileName)
        {
            // A null result from ReadXML makes this return false and leaves the editor untouched.
            PathSet path = XMLPathSetManager.ReadXML( sFileName );

            if (null != path)
            {
                m_eEventMode = EventMode.NoEvents;
                m_zCanvas.SetAnimationSequence( path );
                m_zCanvas.Invalidate();
                // The range ends at the selected line's last point, assuming the new sequence has
                // points.
                trackPoints.Maximum = m_zCanvas.GetPointCount() - 1;

                cListBoxLines.Items.Clear();
                for (int i = 0; i < path.PolyAnim.Length; i++)
                {
                    // Every line is listed as checked, in file order, keeping list and canvas
                    // indexes aligned.
                    cListBoxLines.Items.Add(path.PolyAnim[i].Name, CheckState.Checked);
                }
                cListBoxLines.SelectedIndex = 0;

                // Needs at least one line whose count and spacing are numeric text; otherwise
                // indexing or Int32.Parse throws.
                numericNumPolys.Value = Int32.Parse(path.PolyAnim[0].PolyCount);
                numericSpacing.Value = Int32.Parse(path.PolyAnim[0].PolySpacing);

                UpdateTrackLabel();
                UpdateValues();
                m_eEventMode = EventMode.Normal;
                return( true );
            }
            return( false );
        }

        /// <summary>
        /// Moves the selected entry by nChange places while keeping its check state and selection.
        /// An entry at 2 with nChange -1 is removed, reinserted at 1 and reselected.
        /// </summary>
        private void MoveCheckListItem(int nChange)
        {
            bool bChecked = cListBoxLines.GetItemChecked(cListBoxLines.SelectedIndex);
            object zItemToMove = cListBoxLines.Items[cListBoxLines.SelectedIndex];

            int nNewIndex = cListBoxLines.SelectedIndex + nChange;

            if ((0 > nNewIndex) || ( nNewIndex > cListBoxLines.Items.Count))
            {
                return;
            }

            // The checked state is read before removal because removing the entry discards it.
            cListBoxLines.Items.RemoveAt( cListBoxLines.SelectedIndex );
            cListBoxLines.Items.Insert( nNewIndex, zItemToMove );
            cListBoxLines.SetItemChecked( nNewIndex, bChecked );
            cListBoxLines.SelectedIndex = nNewIndex;
        }

        protected override bool ProcessDialogKey( Keys keyData )
        {
            // Mono hands Ctrl+Up and Ctrl+Down to the form, not to the focused list's KeyDown.
            if( cListBoxLines.Focused && ( (Keys.Control | Keys.Up) == keyData || (Keys.Control | Keys.Down) == keyData ) )
            {
                cListBoxLines_KeyDown( cListBoxLines, new KeyEventArgs( keyData ) );
                return true;
            }
            // Mode shortcuts pass through -1 first, so the change event fires even when that mode
            // is already active and its setup runs again.
            switch( keyData )
            {
                case Keys.A: // Toggle to the Add Point Mode
                case Keys.F2:
                    listBoxMode.SelectedIndex = -1;
                    listBoxMode.SelectedIndex = (int)DrawMode.AddPoints;
                    break;
                case Keys.F: // Toggle to the Export Frames mode
                case Keys.F5:
                    listBoxMode.SelectedIndex = -1;
                    listBoxMode.SelectedIndex = (int)DrawMode.Frames;
                    break;
                case Keys.D: // Delete point in line
                case Keys.Delete:
                    // Calls the button handlers directly; those handlers check Enabled themselves,
                    // so the shortcuts respect the current mode.
                    btnDeletePoint_Click(null, new EventArgs());
                    break;
                case Keys.I: // Insert point in line
                case Keys.Insert:
                    btnInsertPoint_Click(null, new EventArgs());
                    break;
                case Keys.M: // Toggle to the Move Points mode
                case Keys.F3:
                    listBoxMode.SelectedIndex = -1;
                    listBoxMode.SelectedIndex = (int)DrawMode.MovePoints;
                    break;
                case Keys.N: // New line animation
                    btnAddLine_Click( null, new EventArgs());
                    break;
            }

            // Every key, handled here or not, still goes to the base handler.
            return base.ProcessDialogKey (keyData);
        }

        private void UpdateEnableStates()
        {
            // With no mode selected (-1), neither case matches and the enable states stay as they
            // were.
            int nCase = listBoxMode.SelectedIndex;
            switch (nCase)
            {
                case (int)DrawMode.Frames:
                    numericPositionX.Enabled = false;
                    numericPositionY.Enabled = false;
                    numericRotation.Enabled = false;
                    numericSizeX.Enabled = false;
                    numericSizeY.Enabled = false;
                    numericPolyOffsetX.Enabled = false;
                    numericPolyOffsetY.Enabled = false;
                    numericPointFrameCount.Enabled = false;
                    btnDeletePoint.Enabled = false;
                    btnInsertPoint.Enabled = false;
                    // Disabling the group also makes each button inside it report Enabled as
                    // false, which the line handlers check.
                    groupLineControl.Enabled = false;
                    break;
                case (int)DrawMode.AddPoints:
                case (int)DrawMode.MovePoints:
                    numericPositionX.Enabled = true;
                    numericPositionY.Enabled = true;
                    numericRotation.Enabled = true;
                    numericPolyOffsetX.Enabled = true;
                    numericPolyOffsetY.Enabled = true;
                    numericPointFrameCount.Enabled = true;
                    numericSizeX.Enabled = true;
                    numericSizeY.Enabled = true;
                    btnDeletePoint.Enabled = true;
                    btnInsertPoint.Enabled = true;
                    groupLineControl.Enabled = true;
                    break;
            }

        }

        /// <summary>
        /// Writes sInput and a line break into the folder holding the executable, deleting any
        /// existing file first; an empty name writes nothing.
        /// </summary>
        static public void WriteFileText( string sFileName, string sInput )
        {
            TextWriter writer = null;
            string sFileNameFull = String.Empty;

            if( 0 < sFileName.Length )
            {
                // The folder is everything up to and including the last backslash of
                // ExecutablePath.
                sFileNameFull = Application.ExecutablePath.Substring(0,Application.ExecutablePath.LastIndexOf("\\")+1) + sFileName;
                if( System.IO.File.Exists( sFileNameFull ) )
                {
                    System.IO.File.Delete( sFileNameFull );
                }

                writer = new StreamWriter( sFileNameFull );
                writer.WriteLine( sInput );
                writer.Close();
            }
        }

        
        private void comboSmoothing_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index n is SmoothingMode value n because the combo was filled upward from 0.
            m_zCanvas.SmoothingMode = comboSmoothing.SelectedIndex;
            m_zCanvas.Invalidate();
        }
        
    }
}
