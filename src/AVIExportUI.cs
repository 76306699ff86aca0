/*
 * Modal dialog that collects an AVI frame rate, from 1 to 120 with two decimals and 29.97 to
 * start, and an output path. Browse fills the path from a save dialog, and once ShowDialog returns
 * OK the caller reads FrameRate and FileName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShapeMotion
{
	/// <summary>
	/// Asks for the frame rate and the file that File > Export Avi writes.
	/// </summary>
	public class AVIExportUI : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblFrameRate;
		private System.Windows.Forms.NumericUpDown numericFrameRate;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public AVIExportUI()
		{
			InitializeComponent();
		}

		public decimal FrameRate
		{
			get { return numericFrameRate.Value; }
		}

		public string FileName
		{
			get { return txtFileName.Text; }
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlgSave = new SaveFileDialog();
			dlgSave.Filter = "AVI files (*.avi)|*.avi|All files (*.*)|*.*";
			// A cancelled save dialog leaves the path box as it was.
			if(DialogResult.OK == dlgSave.ShowDialog(this))
			{
				txtFileName.Text = dlgSave.FileName;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Pressing Enter also reaches here, because btnOK is the AcceptButton.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			lblFrameRate = new System.Windows.Forms.Label();
			numericFrameRate = new System.Windows.Forms.NumericUpDown();
			lblFileName = new System.Windows.Forms.Label();
			txtFileName = new System.Windows.Forms.TextBox();
			btnBrowse = new System.Windows.Forms.Button();
			btnOK = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(numericFrameRate)).BeginInit();
			SuspendLayout();
			// 
			// lblFrameRate
			// 
			lblFrameRate.Location = new System.Drawing.Point(8, 8);
			lblFrameRate.Size = new System.Drawing.Size(72, 20);
			lblFrameRate.Text = "Frame Rate:";
			// 
			// numericFrameRate
			// 
			numericFrameRate.DecimalPlaces = 2;
			numericFrameRate.Minimum = 1M;
			numericFrameRate.Maximum = 120M;
			numericFrameRate.Value = 29.97M;
			numericFrameRate.Location = new System.Drawing.Point(80, 8);
			numericFrameRate.Size = new System.Drawing.Size(72, 20);
			numericFrameRate.TabIndex = 0;
			// 
			// lblFileName
			// 
			lblFileName.Location = new System.Drawing.Point(8, 40);
			lblFileName.Size = new System.Drawing.Size(72, 20);
			lblFileName.Text = "File Name:";
			// 
			// txtFileName
			// 
			txtFileName.Location = new System.Drawing.Point(80, 40);
			txtFileName.Size = new System.Drawing.Size(232, 20);
			txtFileName.TabIndex = 1;
			// 
			// btnBrowse
			// 
			btnBrowse.Location = new System.Drawing.Point(320, 40);
			btnBrowse.Size = new System.Drawing.Size(24, 23);
			btnBrowse.TabIndex = 2;
			btnBrowse.Text = "...";
			btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
			// 
			// btnOK
			// 
			btnOK.Location = new System.Drawing.Point(192, 72);
			btnOK.TabIndex = 3;
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(btnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(272, 72);
			btnCancel.TabIndex = 4;
			btnCancel.Text = "Cancel";
			// 
			// AVIExportUI
			// 
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(360, 104);
			Controls.Add(lblFrameRate);
			Controls.Add(numericFrameRate);
			Controls.Add(lblFileName);
			Controls.Add(txtFileName);
			Controls.Add(btnBrowse);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Export Avi";
			((System.ComponentModel.ISupportInitialize)(numericFrameRate)).EndInit();
			ResumeLayout(false);
		}
	}
}
