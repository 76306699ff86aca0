using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShapeMotion
{
	/// <summary>
	/// Welcome to one of the jankier classes I've written.  We are basically combining all of
	/// the logic to support this paradigm into one place.  Also, the UI logic is tightly tied
	/// into it, since we have so limited a design.
	/// </summary>
	public class ShapeTool : AbstractDirtyForm
	{
		private System.Windows.Forms.CheckedListBox checkedListBoxPoly;

		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Button btnNewPoly;

		private PolyCanvas m_zPolyCanvas = null;
		private NumericUpDown numericPosX;
		private NumericUpDown numericPosY;

		private DrawMode m_eDrawMode = DrawMode.MovePoints;
		private System.Windows.Forms.Button btnInsertPoint;
		private System.Windows.Forms.Button btnDeletePoly;
		private System.Windows.Forms.Button btnDeletePoint;
		private System.Windows.Forms.GroupBox groupPointControl;
		private System.Windows.Forms.GroupBox groupPolyControl;
		private EventMode m_eEventMode = EventMode.Normal;
		private int m_nOrigPositionX = 0;
		private System.Windows.Forms.CheckBox checkDrawAllLayers;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuFileSaveAs;
		private System.Windows.Forms.MenuItem menuFileClose;
		private System.Windows.Forms.MenuItem menuFileOpen;
		private System.Windows.Forms.Button btnEditCurve;
		private System.Windows.Forms.MenuItem menuFileNew;
		private System.Windows.Forms.Button btnDuplicate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnRemoveCurve;
		private System.Windows.Forms.GroupBox groupGeneral;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.MenuItem menuFileSave;
		private System.Windows.Forms.NumericUpDown numericRed;
		private System.Windows.Forms.NumericUpDown numericGreen;
		private System.Windows.Forms.NumericUpDown numericBlue;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnBlack;
		private System.Windows.Forms.Button btnWhite;
		private System.Windows.Forms.CheckBox checkDrawEdges;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox comboSmoothing;
		private System.Windows.Forms.CheckBox checkDrawPoints;
		private System.Windows.Forms.ContextMenu contextMenuLayers;
		private System.Windows.Forms.CheckBox checkDrawPointNumbers;
		private System.Windows.Forms.CheckBox checkMoveAllPolys;
		private int m_nOrigPositionY = 0;
		private enum DrawMode
		{
			AddPoints = 0,
			MovePoints = 1,
			MoveBezier = 2,
			End = 3
		}
		public ShapeTool()
		{
			InitializeComponent();

			m_zPolyCanvas = new PolyCanvas();

			m_sFilter = "XML Shapes (*.xsh)|*.xsh|All files (*.*)|*.*";
			m_sBaseTitle = "Shape Tool";
			
			// The loop adds every SmoothingMode value from 0 up to AntiAlias, so a combo item's
			// index equals the enum value; comboSmoothing_SelectedIndexChanged passes
			// SelectedIndex straight to the canvas and relies on that match.
			for( int i = 0; ((int)System.Drawing.Drawing2D.SmoothingMode.AntiAlias) >= i; ++i )
			{
				comboSmoothing.Items.Add( ((System.Drawing.Drawing2D.SmoothingMode) i).ToString () );
			}
			comboSmoothing.SelectedIndex = 0;
		}

		public void Init()
		{
			AddPoly( "Layer1" );
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.checkedListBoxPoly = new System.Windows.Forms.CheckedListBox();
			this.contextMenuLayers = new System.Windows.Forms.ContextMenu();
			this.groupPointControl = new System.Windows.Forms.GroupBox();
			this.btnEditCurve = new System.Windows.Forms.Button();
			this.btnDeletePoint = new System.Windows.Forms.Button();
			this.numericPosX = new System.Windows.Forms.NumericUpDown();
			this.numericPosY = new System.Windows.Forms.NumericUpDown();
			this.btnInsertPoint = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnRemoveCurve = new System.Windows.Forms.Button();
			this.groupPolyControl = new System.Windows.Forms.GroupBox();
			this.btnWhite = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.btnDuplicate = new System.Windows.Forms.Button();
			this.btnDeletePoly = new System.Windows.Forms.Button();
			this.btnNewPoly = new System.Windows.Forms.Button();
			this.numericBlue = new System.Windows.Forms.NumericUpDown();
			this.numericGreen = new System.Windows.Forms.NumericUpDown();
			this.numericRed = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.btnBlack = new System.Windows.Forms.Button();
			this.checkDrawAllLayers = new System.Windows.Forms.CheckBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileNew = new System.Windows.Forms.MenuItem();
			this.menuFileOpen = new System.Windows.Forms.MenuItem();
			this.menuFileSave = new System.Windows.Forms.MenuItem();
			this.menuFileSaveAs = new System.Windows.Forms.MenuItem();
			this.menuFileClose = new System.Windows.Forms.MenuItem();
			this.groupGeneral = new System.Windows.Forms.GroupBox();
			this.checkDrawPointNumbers = new System.Windows.Forms.CheckBox();
			this.checkDrawPoints = new System.Windows.Forms.CheckBox();
			this.checkDrawEdges = new System.Windows.Forms.CheckBox();
			this.comboSmoothing = new System.Windows.Forms.ComboBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.checkMoveAllPolys = new System.Windows.Forms.CheckBox();
			this.groupPointControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericPosX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPosY)).BeginInit();
			this.groupPolyControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericBlue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericGreen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericRed)).BeginInit();
			this.groupGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkedListBoxPoly
			// 
			this.checkedListBoxPoly.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.checkedListBoxPoly.ContextMenu = this.contextMenuLayers;
			this.checkedListBoxPoly.Location = new System.Drawing.Point(736, 24);
			this.checkedListBoxPoly.Name = "checkedListBoxPoly";
			this.checkedListBoxPoly.Size = new System.Drawing.Size(184, 424);
			this.checkedListBoxPoly.TabIndex = 2;
			this.checkedListBoxPoly.KeyDown += new System.Windows.Forms.KeyEventHandler(this.checkedListBoxPoly_KeyDown);
			this.checkedListBoxPoly.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxPoly_SelectedIndexChanged);
			this.checkedListBoxPoly.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxPoly_ItemCheck);
			// 
			// contextMenuLayers
			// 
			this.contextMenuLayers.Popup += new System.EventHandler(this.contextMenuLayers_Popup);
			// 
			// groupPointControl
			// 
			this.groupPointControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupPointControl.Controls.Add(this.btnEditCurve);
			this.groupPointControl.Controls.Add(this.btnDeletePoint);
			this.groupPointControl.Controls.Add(this.numericPosX);
			this.groupPointControl.Controls.Add(this.numericPosY);
			this.groupPointControl.Controls.Add(this.btnInsertPoint);
			this.groupPointControl.Controls.Add(this.label1);
			this.groupPointControl.Controls.Add(this.label2);
			this.groupPointControl.Controls.Add(this.btnRemoveCurve);
			this.groupPointControl.Location = new System.Drawing.Point(0, 488);
			this.groupPointControl.Name = "groupPointControl";
			this.groupPointControl.Size = new System.Drawing.Size(256, 88);
			this.groupPointControl.TabIndex = 0;
			this.groupPointControl.TabStop = false;
			this.groupPointControl.Text = "Point Control";
			// 
			// btnEditCurve
			// 
			this.btnEditCurve.Enabled = false;
			this.btnEditCurve.Location = new System.Drawing.Point(72, 56);
			this.btnEditCurve.Name = "btnEditCurve";
			this.btnEditCurve.TabIndex = 4;
			this.btnEditCurve.Text = "Edit Curve";
			this.btnEditCurve.Click += new System.EventHandler(this.btnEditCurve_Click);
			// 
			// btnDeletePoint
			// 
			this.btnDeletePoint.Location = new System.Drawing.Point(8, 56);
			this.btnDeletePoint.Name = "btnDeletePoint";
			this.btnDeletePoint.Size = new System.Drawing.Size(56, 23);
			this.btnDeletePoint.TabIndex = 3;
			this.btnDeletePoint.Text = "Remove";
			this.btnDeletePoint.Click += new System.EventHandler(this.btnDeletePoint_Click);
			// 
			// numericPosX
			// 
			this.numericPosX.Location = new System.Drawing.Point(104, 24);
			this.numericPosX.Maximum = new System.Decimal(new int[] {
			5000,
			0,
			0,
			0});
			this.numericPosX.Minimum = new System.Decimal(new int[] {
			1000,
			0,
			0,
			-2147483648});
			this.numericPosX.Name = "numericPosX";
			this.numericPosX.Size = new System.Drawing.Size(56, 20);
			this.numericPosX.TabIndex = 0;
			this.numericPosX.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
			// 
			// numericPosY
			// 
			this.numericPosY.Location = new System.Drawing.Point(192, 24);
			this.numericPosY.Maximum = new System.Decimal(new int[] {
			5000,
			0,
			0,
			0});
			this.numericPosY.Minimum = new System.Decimal(new int[] {
			1000,
			0,
			0,
			-2147483648});
			this.numericPosY.Name = "numericPosY";
			this.numericPosY.Size = new System.Drawing.Size(56, 20);
			this.numericPosY.TabIndex = 1;
			this.numericPosY.ValueChanged += new System.EventHandler(this.Gen_ValueChanged);
			// 
			// btnInsertPoint
			// 
			this.btnInsertPoint.Location = new System.Drawing.Point(8, 24);
			this.btnInsertPoint.Name = "btnInsertPoint";
			this.btnInsertPoint.Size = new System.Drawing.Size(56, 23);
			this.btnInsertPoint.TabIndex = 2;
			this.btnInsertPoint.Text = "Insert";
			this.btnInsertPoint.Click += new System.EventHandler(this.btnInsertPoint_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(72, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "PosX";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(160, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 20);
			this.label2.TabIndex = 5;
			this.label2.Text = "PosY";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnRemoveCurve
			// 
			this.btnRemoveCurve.Enabled = false;
			this.btnRemoveCurve.Location = new System.Drawing.Point(160, 56);
			this.btnRemoveCurve.Name = "btnRemoveCurve";
			this.btnRemoveCurve.Size = new System.Drawing.Size(88, 23);
			this.btnRemoveCurve.TabIndex = 5;
			this.btnRemoveCurve.Text = "Remove Curve";
			this.btnRemoveCurve.Click += new System.EventHandler(this.btnRemoveCurve_Click);
			// 
			// groupPolyControl
			// 
			this.groupPolyControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.groupPolyControl.Controls.Add(this.btnWhite);
			this.groupPolyControl.Controls.Add(this.label6);
			this.groupPolyControl.Controls.Add(this.label5);
			this.groupPolyControl.Controls.Add(this.btnDuplicate);
			this.groupPolyControl.Controls.Add(this.btnDeletePoly);
			this.groupPolyControl.Controls.Add(this.btnNewPoly);
			this.groupPolyControl.Controls.Add(this.numericBlue);
			this.groupPolyControl.Controls.Add(this.numericGreen);
			this.groupPolyControl.Controls.Add(this.numericRed);
			this.groupPolyControl.Controls.Add(this.label4);
			this.groupPolyControl.Controls.Add(this.btnBlack);
			this.groupPolyControl.Location = new System.Drawing.Point(736, 456);
			this.groupPolyControl.Name = "groupPolyControl";
			this.groupPolyControl.Size = new System.Drawing.Size(184, 120);
			this.groupPolyControl.TabIndex = 3;
			this.groupPolyControl.TabStop = false;
			this.groupPolyControl.Text = "Poly Control";
			// 
			// btnWhite
			// 
			this.btnWhite.BackColor = System.Drawing.Color.White;
			this.btnWhite.Location = new System.Drawing.Point(24, 88);
			this.btnWhite.Name = "btnWhite";
			this.btnWhite.Size = new System.Drawing.Size(24, 23);
			this.btnWhite.TabIndex = 11;
			this.btnWhite.Click += new System.EventHandler(this.btnWhite_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 64);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(24, 20);
			this.label6.TabIndex = 10;
			this.label6.Text = "B";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 40);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(24, 20);
			this.label5.TabIndex = 9;
			this.label5.Text = "G";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnDuplicate
			// 
			this.btnDuplicate.Location = new System.Drawing.Point(88, 80);
			this.btnDuplicate.Name = "btnDuplicate";
			this.btnDuplicate.Size = new System.Drawing.Size(88, 23);
			this.btnDuplicate.TabIndex = 5;
			this.btnDuplicate.Text = "Duplicate";
			this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
			// 
			// btnDeletePoly
			// 
			this.btnDeletePoly.Location = new System.Drawing.Point(88, 48);
			this.btnDeletePoly.Name = "btnDeletePoly";
			this.btnDeletePoly.Size = new System.Drawing.Size(88, 23);
			this.btnDeletePoly.TabIndex = 4;
			this.btnDeletePoly.Text = "Remove";
			this.btnDeletePoly.Click += new System.EventHandler(this.btnDeletePoly_Click);
			// 
			// btnNewPoly
			// 
			this.btnNewPoly.Location = new System.Drawing.Point(88, 16);
			this.btnNewPoly.Name = "btnNewPoly";
			this.btnNewPoly.Size = new System.Drawing.Size(88, 23);
			this.btnNewPoly.TabIndex = 3;
			this.btnNewPoly.Text = "New";
			this.btnNewPoly.Click += new System.EventHandler(this.btnNewPoly_Click);
			// 
			// numericBlue
			// 
			this.numericBlue.Location = new System.Drawing.Point(32, 64);
			this.numericBlue.Maximum = new System.Decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericBlue.Name = "numericBlue";
			this.numericBlue.Size = new System.Drawing.Size(48, 20);
			this.numericBlue.TabIndex = 2;
			this.numericBlue.Value = new System.Decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericBlue.ValueChanged += new System.EventHandler(this.numericColor_ValueChanged);
			// 
			// numericGreen
			// 
			this.numericGreen.Location = new System.Drawing.Point(32, 40);
			this.numericGreen.Maximum = new System.Decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericGreen.Name = "numericGreen";
			this.numericGreen.Size = new System.Drawing.Size(48, 20);
			this.numericGreen.TabIndex = 1;
			this.numericGreen.Value = new System.Decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericGreen.ValueChanged += new System.EventHandler(this.numericColor_ValueChanged);
			// 
			// numericRed
			// 
			this.numericRed.Location = new System.Drawing.Point(32, 16);
			this.numericRed.Maximum = new System.Decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericRed.Name = "numericRed";
			this.numericRed.Size = new System.Drawing.Size(48, 20);
			this.numericRed.TabIndex = 0;
			this.numericRed.Value = new System.Decimal(new int[] {
			255,
			0,
			0,
			0});
			this.numericRed.ValueChanged += new System.EventHandler(this.numericColor_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(24, 20);
			this.label4.TabIndex = 6;
			this.label4.Text = "R";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnBlack
			// 
			this.btnBlack.BackColor = System.Drawing.Color.Black;
			this.btnBlack.Location = new System.Drawing.Point(56, 88);
			this.btnBlack.Name = "btnBlack";
			this.btnBlack.Size = new System.Drawing.Size(24, 23);
			this.btnBlack.TabIndex = 6;
			this.btnBlack.Click += new System.EventHandler(this.btnBlack_Click);
			// 
			// checkDrawAllLayers
			// 
			this.checkDrawAllLayers.Location = new System.Drawing.Point(8, 16);
			this.checkDrawAllLayers.Name = "checkDrawAllLayers";
			this.checkDrawAllLayers.Size = new System.Drawing.Size(104, 16);
			this.checkDrawAllLayers.TabIndex = 0;
			this.checkDrawAllLayers.Text = "Draw All Layers";
			this.checkDrawAllLayers.CheckedChanged += new System.EventHandler(this.checkDrawAllLayers_CheckedChanged);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuFile});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuFileNew,
			this.menuFileOpen,
			this.menuFileSave,
			this.menuFileSaveAs,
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
			// menuFileClose
			// 
			this.menuFileClose.Index = 4;
			this.menuFileClose.Text = "&Close";
			this.menuFileClose.Click += new System.EventHandler(this.menuFileClose_Click);
			// 
			// groupGeneral
			// 
			this.groupGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.groupGeneral.Controls.Add(this.checkMoveAllPolys);
			this.groupGeneral.Controls.Add(this.checkDrawPointNumbers);
			this.groupGeneral.Controls.Add(this.checkDrawPoints);
			this.groupGeneral.Controls.Add(this.checkDrawEdges);
			this.groupGeneral.Controls.Add(this.checkDrawAllLayers);
			this.groupGeneral.Controls.Add(this.comboSmoothing);
			this.groupGeneral.Controls.Add(this.label15);
			this.groupGeneral.Location = new System.Drawing.Point(264, 488);
			this.groupGeneral.Name = "groupGeneral";
			this.groupGeneral.Size = new System.Drawing.Size(288, 88);
			this.groupGeneral.TabIndex = 1;
			this.groupGeneral.TabStop = false;
			this.groupGeneral.Text = "General Options";
			// 
			// checkDrawPointNumbers
			// 
			this.checkDrawPointNumbers.Location = new System.Drawing.Point(8, 64);
			this.checkDrawPointNumbers.Name = "checkDrawPointNumbers";
			this.checkDrawPointNumbers.Size = new System.Drawing.Size(128, 16);
			this.checkDrawPointNumbers.TabIndex = 36;
			this.checkDrawPointNumbers.Text = "Draw Point Numbers";
			this.checkDrawPointNumbers.CheckedChanged += new System.EventHandler(this.checkDrawPointNumbers_CheckedChanged);
			// 
			// checkDrawPoints
			// 
			this.checkDrawPoints.Checked = true;
			this.checkDrawPoints.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkDrawPoints.Location = new System.Drawing.Point(8, 48);
			this.checkDrawPoints.Name = "checkDrawPoints";
			this.checkDrawPoints.Size = new System.Drawing.Size(96, 16);
			this.checkDrawPoints.TabIndex = 2;
			this.checkDrawPoints.Text = "DrawPoints";
			this.checkDrawPoints.CheckedChanged += new System.EventHandler(this.checkDrawPoints_CheckedChanged);
			// 
			// checkDrawEdges
			// 
			this.checkDrawEdges.Checked = true;
			this.checkDrawEdges.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkDrawEdges.Location = new System.Drawing.Point(8, 32);
			this.checkDrawEdges.Name = "checkDrawEdges";
			this.checkDrawEdges.Size = new System.Drawing.Size(96, 16);
			this.checkDrawEdges.TabIndex = 1;
			this.checkDrawEdges.Text = "Draw Edges";
			this.checkDrawEdges.CheckedChanged += new System.EventHandler(this.checkDrawEdges_CheckedChanged);
			// 
			// comboSmoothing
			// 
			this.comboSmoothing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboSmoothing.Location = new System.Drawing.Point(208, 16);
			this.comboSmoothing.Name = "comboSmoothing";
			this.comboSmoothing.Size = new System.Drawing.Size(72, 21);
			this.comboSmoothing.TabIndex = 3;
			this.comboSmoothing.SelectedIndexChanged += new System.EventHandler(this.comboSmoothing_SelectedIndexChanged);
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(112, 16);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(96, 21);
			this.label15.TabIndex = 35;
			this.label15.Text = "Smoothing Mode:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label3.Location = new System.Drawing.Point(736, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(176, 20);
			this.label3.TabIndex = 5;
			this.label3.Text = "Polygons/Layers";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkMoveAllPolys
			// 
			this.checkMoveAllPolys.Location = new System.Drawing.Point(176, 64);
			this.checkMoveAllPolys.Name = "checkMoveAllPolys";
			this.checkMoveAllPolys.Size = new System.Drawing.Size(104, 16);
			this.checkMoveAllPolys.TabIndex = 37;
			this.checkMoveAllPolys.Text = "Move All Polys";
			// 
			// ShapeTool
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(920, 577);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.groupGeneral);
			this.Controls.Add(this.groupPolyControl);
			this.Controls.Add(this.groupPointControl);
			this.Controls.Add(this.checkedListBoxPoly);
			this.Menu = this.mainMenu;
			this.Name = "ShapeTool";
			this.Text = "Shape Tool";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PolyGen_Closing);
			this.Load += new System.EventHandler(this.PolyGen_Load);
			this.groupPointControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericPosX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericPosY)).EndInit();
			this.groupPolyControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericBlue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericGreen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericRed)).EndInit();
			this.groupGeneral.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Drawing

		/// <summary>
		/// Initializes the poly canvas for drawing.
		/// </summary>
		private void PolyGen_Load( object sender, System.EventArgs e )
		{
			// The place where we paint our stuff.
			m_zPolyCanvas.Anchor = ( AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom );
			m_zPolyCanvas.Location = new System.Drawing.Point( 4, 4 );
			// The canvas is created in code, not in the designer, so its bounds are set here; the
			// anchors let it grow with the form.
			m_zPolyCanvas.Width = 720;
			m_zPolyCanvas.Height = 480;
			m_zPolyCanvas.MouseDown += new MouseEventHandler( m_zPolyCanvas_MouseDown );
			m_zPolyCanvas.MouseMove += new MouseEventHandler( m_zPolyCanvas_MouseMove );
			this.Controls.Add( m_zPolyCanvas );

			// The first layer is added only after the canvas is on the form, since AddPoly needs
			// it.
			Init();				
		}

		/// <summary>
		/// Ah, mouse clicks we care about.  Looking at the draw mode, we
		/// find out what to do with the mouse click.  If we are moving
		/// points, select the point that is nearby.
		/// </summary>
		private void m_zPolyCanvas_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			switch ( m_eDrawMode )
			{
				case DrawMode.AddPoints:
					// Add a new point here.
					if ( e.Button == System.Windows.Forms.MouseButtons.Left )
					{
						m_zPolyCanvas.AddPoint( e.X, e.Y );
						MarkDirty();
						m_zPolyCanvas.Invalidate();
					}
					break;
				case DrawMode.MovePoints:
					if ( e.Button == System.Windows.Forms.MouseButtons.Left )
					{
						m_zPolyCanvas.SelectNearPoint( e.X, e.Y );
						// A value of -1 means no point was near the click; the curve buttons are
						// only enabled while a point is selected.
						if ( -1 != m_zPolyCanvas.PointIndex )
						{
							btnEditCurve.Enabled = true;
							btnRemoveCurve.Enabled = true;
							PointF pt = m_zPolyCanvas.GetCurrentPoint();
							numericPosX.Value = (decimal) pt.X;
							numericPosY.Value = (decimal) pt.Y;
						}
						else
						{
							btnEditCurve.Enabled = false;
							btnRemoveCurve.Enabled = false;
						}
						m_zPolyCanvas.Invalidate();
					}
					else if ( e.Button == System.Windows.Forms.MouseButtons.Right )
					{
						// A right-click clears the point selection and records where the drag
						// starts, so MouseMove pans polygons by the change since the last event.
						m_zPolyCanvas.PointIndex = -1;
						m_nOrigPositionX = e.X;
						m_nOrigPositionY = e.Y;
						m_zPolyCanvas.Invalidate();
					}
					break;
				case DrawMode.MoveBezier:
					// Bezier handles can only be picked while a point is selected.
					if ( -1 != m_zPolyCanvas.PointIndex )
					{
						if ( -1 != m_zPolyCanvas.SelectNearBezier( e.X, e.Y ) )
						{
							m_zPolyCanvas.Invalidate();
						}
					}
					break;
			}

		}

		/// <summary>
		/// This is how we move the boxen, if we want.
		/// </summary>
		private void m_zPolyCanvas_MouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			switch ( m_eDrawMode )
			{
				// If we are moving points, let's move the selected point, if we have it selected.
				case DrawMode.MovePoints:
					if ( e.Button == System.Windows.Forms.MouseButtons.Left )
					{
						if ( -1 != m_zPolyCanvas.m_nSelectedPointIndex )
						{
							MarkDirty();
							// Point dragging goes through the numeric boxes; their ValueChanged
							// handler, Gen_ValueChanged, moves the selected point. Values outside
							// -1000 to 5000 make NumericUpDown throw.
							numericPosX.Value = e.X;
							numericPosY.Value = e.Y;
						}
					}
					else if ( ( e.Button == System.Windows.Forms.MouseButtons.Right )
						&& ( -1 == m_zPolyCanvas.m_nSelectedPointIndex ) )
					{
						MarkDirty();
						if ( checkMoveAllPolys.Checked == true )
							m_zPolyCanvas.TranslateAllPolys( e.X - m_nOrigPositionX, e.Y - m_nOrigPositionY );
						else
							m_zPolyCanvas.TranslateSelectedPoly( e.X - m_nOrigPositionX, e.Y - m_nOrigPositionY );

						// The origin is reset after each step so the next translation is a delta,
						// not a running total. For example, moves to x=105 and then x=110 from
						// x=100 give shifts of 5 and 5.
						m_nOrigPositionX = e.X;
						m_nOrigPositionY = e.Y;
						m_zPolyCanvas.Invalidate();
					}
					break;
				// If we are moving control points, let's move those.
				case DrawMode.MoveBezier:
					if ( e.Button == System.Windows.Forms.MouseButtons.Left )
					{
						MarkDirty();
						numericPosX.Value = e.X;
						numericPosY.Value = e.Y;
					}
					break;
				case DrawMode.AddPoints:
					break;
			}
		}

		#endregion

		#region File

		/// <summary>
		/// Starts a new polygon, given the name the user typed in.  
		/// </summary>
		private void btnNewPoly_Click( object sender, System.EventArgs e )
		{
			// Checked because ProcessDialogKey calls this handler directly, and disabled buttons
			// would not stop that.
			if ( false == btnNewPoly.Enabled )
				return;

			// One button does both jobs; its caption ("New" or "End") decides whether it starts a
			// layer or finishes the one being drawn.
			if ( true == btnNewPoly.Text.ToLower().Equals( "New".ToLower() ) )
			{
				InputDialog zDlg = InputDialog.InputDialogText( "Layer Name", 
					"Please enter the name of the layer to create:",
					"Layer",
					false, false );

				if ( DialogResult.OK == zDlg.ShowDialog( this ) )
				{
					AddPoly( zDlg.StringEntered );				
				}
			}
			else if ( true == btnNewPoly.Text.ToLower().Equals( "End".ToLower() ) )
			{
				// A layer can only be finished once it has at least one point.
				if ( 0 == m_zPolyCanvas.GetCurrentPolyPointCount() )
				{
					MessageBox.Show( this, "Please specify at least one point for this polygon.",
						"Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error );
					return;
				}
				m_eDrawMode = DrawMode.MovePoints;
				checkedListBoxPoly.Enabled = true;
				btnDeletePoly.Enabled = true;
				btnNewPoly.Enabled = true;
				btnDuplicate.Enabled = true;
				groupPointControl.Enabled = true;
				btnNewPoly.Text = "New";
			}
		}

		/// <summary>
		/// Call this when the user clicks on a polygon name in the list.  If the user has selected
		/// an index, we'll update the PolyCanvas' notion of draw to set its CurrentPoly.  Magically,
		/// this shows up as the selected polygon.
		/// </summary>
		private void checkedListBoxPoly_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			if ( -1 != checkedListBoxPoly.SelectedIndex )
			{
				m_zPolyCanvas.m_nCurrentPoly = checkedListBoxPoly.SelectedIndex;

				// The colour boxes are loaded from the selected poly with events off, so loading
				// them does not write the colour back to the poly or mark the file dirty.
				m_eEventMode = EventMode.NoEvents;
				numericRed.Value = m_zPolyCanvas.CurrentPoly.m_zColor.R;
				numericGreen.Value = m_zPolyCanvas.CurrentPoly.m_zColor.G;
				numericBlue.Value = m_zPolyCanvas.CurrentPoly.m_zColor.B;
				m_eEventMode = EventMode.Normal;
				m_zPolyCanvas.Invalidate();
			}
		}

		/// <summary>
		/// Call this to update or not the draw state of this polygon, since we'll update the PolyCollection
		/// about our decision.
		/// </summary>
		private void checkedListBoxPoly_ItemCheck( object sender, System.Windows.Forms.ItemCheckEventArgs e )
		{
			// e.NewValue is used because ItemCheck fires before the list box updates its own check
			// state.
			m_zPolyCanvas.UpdatePolyDrawState( e.Index, e.NewValue == CheckState.Checked );
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Call this when our our numeric up downs change values -- that means that we want
		/// to update the currently selected point.
		/// </summary>
		private void Gen_ValueChanged( object sender, System.EventArgs e )
		{
			switch ( m_eDrawMode )
			{
				case DrawMode.AddPoints:
				case DrawMode.MovePoints:
					m_zPolyCanvas.UpdateSelectedPoint( (int)(numericPosX.Value), (int)(numericPosY.Value) );
					MarkDirty();
					break;
				case DrawMode.MoveBezier:
					m_zPolyCanvas.UpdateSelectedBezier( (int) ( numericPosX.Value ), 
						(int) ( numericPosY.Value ) );
					MarkDirty();
					break;
			}
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Call this when we want to insert a point.  Find the nearest points, add a new one,
		/// mark our file as dirty.
		/// </summary>
		private void btnInsertPoint_Click( object sender, System.EventArgs e )
		{
			if ( false == btnInsertPoint.Enabled )
				return;
			m_zPolyCanvas.InsertPoint();
			MarkDirty();
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Call this when we want to delete a point.  Find the current point, remove it,
		/// mark our file as dirty.
		/// </summary>
		private void btnDeletePoint_Click( object sender, System.EventArgs e )
		{
			if ( false == btnDeletePoint.Enabled )
				return;

			m_zPolyCanvas.RemovePoint();
			MarkDirty();
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Call this when we want to delete the current poly -- i.e. the user clicked
		/// on a polygon name in the list box.  We check to see if they're serious, if so,
		/// we delete the polygon and update the list of names.
		/// </summary>
		private void btnDeletePoly_Click( object sender, System.EventArgs e )
		{
			if ( false == btnDeletePoly.Enabled )
				return;

			int nOldIndex = checkedListBoxPoly.SelectedIndex;

			if ( -1 == nOldIndex )
				return;

			if ( DialogResult.OK == MessageBox.Show( this, "Are you sure you want to remove the current polygon?",
				"Remove Polygon",
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) )
			{
				// Get rid of the stuff.
				m_zPolyCanvas.RemovePoly();
				checkedListBoxPoly.Items.RemoveAt( checkedListBoxPoly.SelectedIndex );
				// After removal the selection moves to the item above. Removing the first item
				// gives -1, so the next step falls back to item 0, or to no current poly when the
				// list is empty.
				checkedListBoxPoly.SelectedIndex = nOldIndex - 1;

				if ( -1 == checkedListBoxPoly.SelectedIndex )
				{
					if ( 0 < checkedListBoxPoly.Items.Count )
					{
						checkedListBoxPoly.SelectedIndex = 0;
						m_zPolyCanvas.m_nCurrentPoly = 0;
					}
					else
						m_zPolyCanvas.m_nCurrentPoly = -1;
				}

				MarkDirty();
				m_zPolyCanvas.Invalidate();								
			}
		}

		/// <summary>
		/// Keydowns in the listbox of the polygons have a special meaning -- call, this will change the
		/// order of the polygons.
		/// </summary>
		private void checkedListBoxPoly_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			// We have to pressing the control button, otherwise, we just change selection.
			switch ( e.Modifiers )
			{
				case Keys.Control:
					{
						// Down, move down.
						if ( Keys.Down == e.KeyCode )
						{
							// Call the canvas to update, go readd the item in the listbox.
							bool bStatus = m_zPolyCanvas.ChangePolyOrder( 1 );
							// The list box is reordered only when the canvas reports that the
							// polygon moved, which keeps list index and polygon index in step,
							// since selection sets m_nCurrentPoly straight from SelectedIndex.
							if ( true == bStatus )
							{
								MoveCheckListItem( 1 );
								MarkDirty();
								m_zPolyCanvas.Invalidate();
							}
						}
						// Up, move up.
						else if ( Keys.Up == e.KeyCode )
						{
							// Call the canvas to update, go readd the item in the listbox.
							bool bStatus = m_zPolyCanvas.ChangePolyOrder( -1 );
							if ( true == bStatus )
							{
								MoveCheckListItem( -1 );
								MarkDirty();
								m_zPolyCanvas.Invalidate();
							}
						}
						break;
					}
			}
		}
		/// <summary>
		/// Call this to update the draw state of all polygons.
		/// </summary>
		private void checkDrawAllLayers_CheckedChanged( object sender, System.EventArgs e )
		{
			m_zPolyCanvas.m_bDrawAllLayers = checkDrawAllLayers.Checked;
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// File -> Close.  Just shut down.  Applicationwise, use Application.Exit.
		/// </summary>
		private void menuFileClose_Click( object sender, System.EventArgs e )
		{
			// Ok, close this.
			this.Close();
		}

		/// <summary>
		/// File -> Save as.  Let them pick the filename, then actually save it.
		/// </summary>
		private void menuFileSaveAs_Click( object sender, System.EventArgs e )
		{
			InitSave( true );
		}

		/// <summary>
		/// File -> Open.  Let them choose a file, then open themselves.  
		/// </summary>
		private void menuFileOpen_Click( object sender, System.EventArgs e )
		{
			InitOpen();
		}

		#endregion

		#region MISC

		/// <summary>
		/// If they're closing the window, we call this.  Lets them save the file, otherwise
		/// it doesn't ask.
		/// </summary>
		private void PolyGen_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			SaveOnClose( e );
		}

		/// <summary>
		/// Call this to remove the bezier curve.
		/// </summary>
		private void btnRemoveCurve_Click( object sender, System.EventArgs e )
		{
			if ( false == btnRemoveCurve.Enabled )
				return;

			if ( DialogResult.OK == MessageBox.Show( this, "Are you sure you want to remove the curve?",
				"Remove Curve",
				MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) )
			{
				m_zPolyCanvas.RemoveCurrentPointCurve();
				MarkDirty();
				m_zPolyCanvas.Invalidate();
			}
		}

		/// <summary>
		/// Call this to update the bezier curve, or at least enable bezier curve editing.
		/// </summary>
		private void btnEditCurve_Click( object sender, System.EventArgs e )
		{
			if ( false == btnEditCurve.Enabled )
				return;

			// If we don't have a point selected, we can leave.
			if ( -1 == m_zPolyCanvas.m_nSelectedPointIndex )
				return;

			if ( DrawMode.MoveBezier == m_eDrawMode )
			{
				// Leaving curve mode clears the selected control point before going back to moving
				// points.
				m_zPolyCanvas.m_nSelectedBezierIndex = -1;
				btnEditCurve.Text = "Edit Curve";
				m_eDrawMode = DrawMode.MovePoints;
				btnDeletePoint.Enabled = true;
				btnDeletePoly.Enabled = true;
				btnInsertPoint.Enabled = true;
				btnNewPoly.Enabled = true;
				btnDuplicate.Enabled = true;
				btnRemoveCurve.Enabled = true;
				checkDrawAllLayers.Enabled = true;
				checkedListBoxPoly.Enabled = true;
			}
			else
			{
				// Curve editing locks out every control that could change the selected point or
				// layer until "Apply Curve" is clicked again.
				btnEditCurve.Text = "Apply Curve";
				btnDeletePoint.Enabled = false;
				btnDeletePoly.Enabled = false;
				btnInsertPoint.Enabled = false;
				btnNewPoly.Enabled = false;
				btnDuplicate.Enabled = false;
				btnRemoveCurve.Enabled = false;
				checkDrawAllLayers.Enabled = false;
				checkedListBoxPoly.Enabled = false;
				m_zPolyCanvas.EditCurrentPointCurve();
				MarkDirty();
				m_eDrawMode = DrawMode.MoveBezier;
			}
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// File -> New, make it so.
		/// </summary>
		private void menuFileNew_Click( object sender, System.EventArgs e )
		{
			// Cancel in the save prompt keeps the document.
			System.ComponentModel.CancelEventArgs zCancel = new System.ComponentModel.CancelEventArgs( false );
			SaveOnClose( zCancel );
			if ( zCancel.Cancel )
				return;
			// Marked clean before Init, because Init adds a default layer, and AddPoly then marks
			// the document dirty again.
			m_sCurrentFile = string.Empty;
			MarkClean();
			checkedListBoxPoly.Items.Clear();
			m_zPolyCanvas.ResetPolyCanvas();
			Init();

			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Duplicate a polygon.  Don't know why, but my guess is that it may be
		/// useful.
		/// </summary>
		private void btnDuplicate_Click(object sender, System.EventArgs e)
		{
			if (( false == btnDuplicate.Enabled )||
				(-1 == checkedListBoxPoly.SelectedIndex))
				return;

			m_zPolyCanvas.DuplicateCurrentPoly();
			// The duplicate gets the same name, is appended checked at the end, where the canvas
			// adds it, and is selected there.
			checkedListBoxPoly.Items.Add( checkedListBoxPoly.Items[checkedListBoxPoly.SelectedIndex].ToString(), true );
			checkedListBoxPoly.SelectedIndex = checkedListBoxPoly.Items.Count - 1;
			MarkDirty();
		}

		/// <summary>
		/// File -> Save makes it save the file, but doesn't let them change the file name.
		/// </summary>
		private void menuFileSave_Click( object sender, System.EventArgs e )
		{
			InitSave( false );
		}

		#endregion

		/// <summary>
		/// Change the color of the poly (our color) based on the numeric up down updating.
		/// </summary>
		private void numericColor_ValueChanged(object sender, System.EventArgs e)
		{
			if ( EventMode.NoEvents == m_eEventMode )
				return;

			Poly zPoly = m_zPolyCanvas.CurrentPoly;

			if ( null == zPoly )
				return;

			zPoly.SetColor( (int) numericRed.Value, (int) numericGreen.Value, (int) numericBlue.Value );
			MarkDirty();
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Button that sets the color to white, useful for other things.
		/// </summary>
		private void btnWhite_Click(object sender, System.EventArgs e)
		{
			UpdatePolyColor( 255, 255, 255 );
		}

		/// <summary>
		/// Button that sets the color to black, useful for other things.
		/// </summary>
		private void btnBlack_Click(object sender, System.EventArgs e)
		{
			UpdatePolyColor( 0, 0, 0 );
		}

		/// <summary>
		/// Update the canvas' notion of whether edges need to be drawn.
		/// </summary>
		private void checkDrawEdges_CheckedChanged(object sender, System.EventArgs e)
		{
			m_zPolyCanvas.m_bDrawEdges = checkDrawEdges.Checked;
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Change the smoothing mode of the draw algorithm
		/// </summary>
		private void comboSmoothing_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_zPolyCanvas.SmoothingMode = comboSmoothing.SelectedIndex;
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Update the canvas' notion of whether points need to be drawn.
		/// </summary>
		private void checkDrawPoints_CheckedChanged(object sender, System.EventArgs e)
		{
			m_zPolyCanvas.m_bDrawPoints = checkDrawPoints.Checked;
			m_zPolyCanvas.Invalidate();
		}

		/// <summary>
		/// Fills the layer context menu with a rename item when a layer is selected.
		/// </summary>
		private void contextMenuLayers_Popup(object sender, System.EventArgs e)
		{
			contextMenuLayers.MenuItems.Clear();
			if ( -1 != checkedListBoxPoly.SelectedIndex )
				contextMenuLayers.MenuItems.Add( new MenuItem( "Rename", new System.EventHandler( menuEditRename_Click ) ) );
		}

		/// <summary>
		/// Edit -> Rename layer.
		/// </summary>
		void menuEditRename_Click( object sender, System.EventArgs e )
		{
			InputDialog zInputDialog = 
				InputDialog.InputDialogText( "Enter Name", "Enter the name for this polygon:",
				checkedListBoxPoly.Items[checkedListBoxPoly.SelectedIndex].ToString(),
				false, false );

			int nCurrIndex = checkedListBoxPoly.SelectedIndex;

			if ( ( DialogResult.OK == zInputDialog.ShowDialog( this ) )
				&&( 0 < zInputDialog.StringEntered.Length ) )
			{

				// Suppressing events here only affects handlers that test m_eEventMode; ItemCheck
				// does not, so SetItemChecked still updates the canvas draw state for the new
				// index.
				m_eEventMode = EventMode.NoEvents;
				// Rename inserts the new text above the selected item, so the old item shifts down
				// to nCurrIndex+1. The check state is copied from the old item to the new one at
				// nCurrIndex, then the old item is removed, and the saved index reselects the
				// renamed entry. The layer itself takes the name too, so it is saved with it.
				m_zPolyCanvas.GetShape()[nCurrIndex].m_sName = zInputDialog.StringEntered;
				checkedListBoxPoly.Items.Insert( nCurrIndex, zInputDialog.StringEntered );
				checkedListBoxPoly.SetItemChecked( nCurrIndex, checkedListBoxPoly.GetItemChecked( nCurrIndex + 1 ) );
				checkedListBoxPoly.Items.RemoveAt( nCurrIndex + 1 );

				checkedListBoxPoly.SelectedIndex = nCurrIndex;
				m_eEventMode = EventMode.Normal;
				MarkDirty();
			}
		}

		/// <summary>
		/// Update the canvas' notion of whether point numbers need to be drawn.
		/// </summary>
		private void checkDrawPointNumbers_CheckedChanged(object sender, System.EventArgs e)
		{
			m_zPolyCanvas.m_bDrawPointNumbers = checkDrawPointNumbers.Checked;
			m_zPolyCanvas.Invalidate();
		}
		
		/// <summary>
		/// Based on the specified color, we update our tab page's family of colors to
		/// be the passed in family..
		/// </summary>
		private void UpdatePolyColor( int nRed, int nGreen, int nBlue )
		{
			// Events are suppressed while the three boxes are set; numericColor_ValueChanged then
			// applies all three channels at once, even when a box already held its value.
			m_eEventMode = EventMode.NoEvents;
			numericRed.Value = nRed;
			numericGreen.Value = nGreen;
			numericBlue.Value = nBlue;
			m_eEventMode = EventMode.Normal;
			numericColor_ValueChanged( numericBlue, EventArgs.Empty );
		}

		/// <summary>
		/// Takes the current check mark position, text, and visibility and pops it, then
		/// stuffs it in the new position.
		/// </summary>
		private void MoveCheckListItem( int nChange )
		{
			bool bChecked = checkedListBoxPoly.GetItemChecked( checkedListBoxPoly.SelectedIndex );
			Object zObj = checkedListBoxPoly.Items[checkedListBoxPoly.SelectedIndex];
			int nNewIndex = checkedListBoxPoly.SelectedIndex + nChange;

			// Don't know why, but if the index is out of bounds
			if ( ( 0 > nNewIndex ) || (nNewIndex > checkedListBoxPoly.Items.Count ) )
				return;

			checkedListBoxPoly.Items.RemoveAt( checkedListBoxPoly.SelectedIndex );
			checkedListBoxPoly.Items.Insert( nNewIndex, zObj );
			checkedListBoxPoly.SetItemChecked( nNewIndex, bChecked );
			checkedListBoxPoly.SelectedIndex = nNewIndex;
		}

		#region IO
		/// <summary>
		/// call this when we want to open a file, then populate our UI appropriately.
		/// </summary>
		protected override bool OpenFormData( string sFileName )
		{
			PolyCollection zPC = XMLShapeManager.GetPolyCollection( sFileName );
			if ( null != zPC )
			{
				m_zPolyCanvas.SetPolyCollection( zPC );

				checkedListBoxPoly.Items.Clear();
				for ( int i = 0; i < zPC.Count; i++ )
				{
					checkedListBoxPoly.Items.Add( zPC[i].m_sName, zPC[i].m_bDraw );
				}
				// The first layer is selected so the canvas and the colour boxes show a real poly.
				// This assumes the file holds at least one poly.
				checkedListBoxPoly.SelectedIndex = 0;
				m_zPolyCanvas.Invalidate();

				return true;
			}
			return false;
		}

		/// <summary>
		/// save the file out to the appropriate file name.  return success or failure.
		/// </summary>
		protected override bool SaveFormData( string sFileName )
		{
			if ( true == XMLShapeManager.WriteXML( sFileName, m_zPolyCanvas.GetShape() ) )
			{
				return true;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Adds a new poly to our shapetool.
		/// </summary>
		private void AddPoly( string sPolyName )
		{
			// An empty name falls back to "Layer" so the list box never shows a blank entry.
			if ( sPolyName.Length == 0 )
				sPolyName = "Layer";

			m_zPolyCanvas.AddPoly( sPolyName );

			checkedListBoxPoly.Items.Add( sPolyName, true );
			checkedListBoxPoly.SelectedIndex = checkedListBoxPoly.Items.Count - 1;

			m_eDrawMode = DrawMode.AddPoints;
			// While points are being added, layer selection, delete, duplicate and point editing
			// stay disabled until "End" is clicked, so the new poly stays current.
			checkedListBoxPoly.Enabled = false;
			btnDeletePoly.Enabled = false;
			btnDuplicate.Enabled = false;
			groupPointControl.Enabled = false;
			btnNewPoly.Text = "End";
			MarkDirty();
		}

		protected override bool ProcessDialogKey( Keys keyData )
		{
			// Mono hands Ctrl+Up and Ctrl+Down to the form, not to the focused list's KeyDown.
			if ( true == checkedListBoxPoly.Focused && ( (Keys.Control | Keys.Up) == keyData || (Keys.Control | Keys.Down) == keyData ) )
			{
				checkedListBoxPoly_KeyDown( checkedListBoxPoly, new KeyEventArgs( keyData ) );
				return true;
			}
			// Well, why not have shortcut keys for everything?
			const int I = (int) Keys.I;
			const int N = (int) Keys.N;
			const int INSERT = (int) Keys.Insert;
			const int D = (int) Keys.D;
			const int DELETE = (int) Keys.Delete;
			const int R = (int) Keys.R;
			const int C = (int) Keys.C;

			// keyData includes modifier bits, so only the plain unmodified keys match these cases;
			// Ctrl+N and the other menu shortcuts fall through.
			switch ( (int) keyData )
			{
				case N:	btnNewPoly_Click( null, new EventArgs() ); break;
				case I:
				case INSERT:	// The edit keyuhs.
				{
					// Insert
					if ( -1 == m_zPolyCanvas.m_nSelectedPointIndex )
						btnNewPoly_Click( null, new EventArgs() );
					else
						btnInsertPoint_Click( null, new EventArgs() );
				} break;
				case D:
				case DELETE:
				{
					// Delete
					if ( -1 == m_zPolyCanvas.m_nSelectedPointIndex )
						btnDeletePoly_Click( null, new EventArgs() );
					else
						btnDeletePoint_Click( null, new EventArgs() );
				} break;
				case R: btnRemoveCurve_Click( null, new EventArgs() ); break;
				case C: btnEditCurve_Click( null, new EventArgs() ); break;
			}
			// The base class still runs for every key, so handled keys also keep their normal
			// dialog processing.
			return base.ProcessDialogKey (keyData);
		}

	}
}
