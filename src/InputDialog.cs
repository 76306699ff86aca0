/*
 * Prompts the user for one string in one of three modes picked by a static factory: a text box
 * (optionally multiline, optionally with a "..." button that fills it from a file-open dialog), a
 * fixed drop-down list, or an editable combo box. The private constructor builds the designer
 * layout first, then hides or configures controls for the chosen mode. After the caller shows the
 * form, StringEntered and SelectedIndex read the answer back from whichever control that mode
 * uses.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ShapeMotion
{
	public class InputDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtInput;
		private System.Windows.Forms.Label lblRequest;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.ComboBox comboSelect;
		private System.ComponentModel.Container components = null;
		private InputType m_eInputType = InputType.EditBox;
		/// <summary>
		/// PullDownBox keeps the designer's DropDownList style, so only listed items can be picked;
		/// ComboBox switches to DropDown, so free text can also be typed.
		/// </summary>
		private enum InputType { EditBox,PullDownBox,ComboBox};

        private InputDialog(InputType eInputType, string sTitle, string sRequest,
                    string sDefault, string[] arrayItems, bool bBrowse, bool bMultiLine)
		{
			// Must run first, since every control field used below is null until it creates them.
			InitializeComponent();
			Text = sTitle;
			lblRequest.Text = sRequest;
			this.m_eInputType  = eInputType;

			switch(m_eInputType)
			{
				case InputType.EditBox:	 
					 txtInput.Text = sDefault;
					 btnBrowse.Enabled = bBrowse;
					 btnBrowse.Visible = bBrowse;
					 comboSelect.Visible = false;
					 if(bMultiLine)
					 {
						 txtInput.Multiline = true;
						 // Doubles the whole form; txtInput is anchored on all four sides, so the
						 // text area grows with it.
						 Size = new Size(Size.Width * 2, Size.Height * 2); 
						 SizeGripStyle = SizeGripStyle.Auto;
						 txtInput.AcceptsReturn = true;

						 // Enable the TextBox control's vertical scroll bars.
						 txtInput.ScrollBars = ScrollBars.Vertical;
					 }
					 break;
				case InputType.PullDownBox:	 
				case InputType.ComboBox:
					btnBrowse.Visible = false;
					txtInput.Visible = false;		
					// With a null or empty array the list stays empty and no item is selected, so
					// SelectedIndex reports -1.
					if((arrayItems!=null) && (0 < arrayItems.Length))
					{
						for(int i = 0; i < arrayItems.Length; i++)
						{
							comboSelect.Items.Add(arrayItems[i]);
						}
						// Preselects the first item so pressing OK without choosing returns
						// arrayItems[0] and index 0.
						comboSelect.SelectedIndex = 0;
					}
					break;			
			}
			
			if(InputType.ComboBox == m_eInputType)
			{
				comboSelect.DropDownStyle = ComboBoxStyle.DropDown;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();
			// Whatever the box currently holds is used as the dialog's starting folder.
			dlgOpen.InitialDirectory = txtInput.Text ;
			dlgOpen.Filter =  "All files (*.*)|*.*";
			if(DialogResult.OK == dlgOpen.ShowDialog(this))
			{
			   txtInput.Text = dlgOpen.FileName;
			}
			dlgOpen.Dispose();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Unlike OK there is no Close call; when the form is shown with ShowDialog, setting
			// DialogResult is enough to end it.
			DialogResult = DialogResult.Cancel;
		}

		public static InputDialog InputDialogText(string sTitle, string sRequest, 
			          string sDefault, bool bBrowse , bool bMultiLine)
		{
			return new InputDialog(InputType.EditBox, sTitle, sRequest, sDefault, 
											                    null, bBrowse, bMultiLine);
		}

		public static InputDialog InputDialogPullDown(string sTitle, string sRequest, string [] arrayItems)
		{
			return new InputDialog(InputType.PullDownBox, sTitle, sRequest, string.Empty, 
											                      arrayItems, false, false);
		}

		public static InputDialog InputDialogCombo(string sTitle, string sRequest, string [] arrayItems)
		{
			return new InputDialog(InputType.ComboBox, sTitle, sRequest, string.Empty, 
											                      arrayItems, false, false);
		}

		// Properties
		public string StringEntered
		{
			get
			{
				switch(m_eInputType)
				{
					case InputType.EditBox:	 
			            return txtInput.Text;
					case InputType.PullDownBox:	 
					case InputType.ComboBox:
						return comboSelect.Text;
					default:
						return string.Empty;
				}
			}
		}
         
		public int SelectedIndex
		{
			get
			{
				switch(m_eInputType)
				{
					case InputType.PullDownBox:	 
					case InputType.ComboBox:
						// In ComboBox mode, typed text that matches no list item leaves this at -1
						// while StringEntered still returns the typed text.
						return comboSelect.SelectedIndex;
					default:
						return -1;
				}
			}
		}		
		
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InputDialog));
			btnOK = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			txtInput = new System.Windows.Forms.TextBox();
			lblRequest = new System.Windows.Forms.Label();
			btnBrowse = new System.Windows.Forms.Button();
			comboSelect = new System.Windows.Forms.ComboBox();
			SuspendLayout();
			// 
			// btnOK
			// 
			btnOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			btnOK.Location = new System.Drawing.Point(192, 64);
			btnOK.Name = "btnOK";
			btnOK.TabIndex = 8;
			btnOK.Text = "OK";
			btnOK.Click += new System.EventHandler(btnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(272, 64);
			btnCancel.Name = "btnCancel";
			btnCancel.TabIndex = 9;
			btnCancel.Text = "Cancel";
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// txtInput
			// 
			txtInput.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			txtInput.Location = new System.Drawing.Point(8, 32);
			txtInput.Name = "txtInput";
			txtInput.Size = new System.Drawing.Size(304, 20);
			txtInput.TabIndex = 0;
			txtInput.Text = "";
			// 
			// lblRequest
			// 
			lblRequest.Location = new System.Drawing.Point(8, 8);
			lblRequest.Name = "lblRequest";
			lblRequest.Size = new System.Drawing.Size(336, 23);
			lblRequest.TabIndex = 3;
			lblRequest.Text = "lblRequest";
			// 
			// btnBrowse
			// 
			btnBrowse.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			btnBrowse.Location = new System.Drawing.Point(320, 32);
			btnBrowse.Name = "btnBrowse";
			btnBrowse.Size = new System.Drawing.Size(24, 23);
			btnBrowse.TabIndex = 1;
			btnBrowse.Text = "...";
			btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
			// 
			// comboSelect
			// 
			comboSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboSelect.Location = new System.Drawing.Point(8, 32);
			comboSelect.MaxDropDownItems = 16;
			comboSelect.Name = "comboSelect";
			comboSelect.Size = new System.Drawing.Size(336, 21);
			comboSelect.TabIndex = 4;
			// 
			// InputDialog
			// 
			AcceptButton = btnOK;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(360, 93);
			Controls.Add(comboSelect);
			Controls.Add(btnBrowse);
			Controls.Add(lblRequest);
			Controls.Add(txtInput);
			Controls.Add(btnCancel);
			Controls.Add(btnOK);
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			Name = "InputDialog";
			ShowInTaskbar = false;
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			Text = "InputDialog";
			ResumeLayout(false);
		}

		#endregion
	}
}
