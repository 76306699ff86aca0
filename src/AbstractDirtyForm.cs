using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace ShapeMotion
{
	/// <summary>
	/// A window that edits one file: it keeps the file's name and whether it has unsaved changes,
	/// shows both in the title, and runs the open, save and save-on-close dialogs around the
	/// form's own SaveFormData and OpenFormData.
	/// </summary>
	public abstract class AbstractDirtyForm : System.Windows.Forms.Form
	{
		protected string m_sFilter = "All files (*.*)|*.*";
		protected string m_sBaseTitle = string.Empty;
		protected string m_sCurrentFile = string.Empty;
		protected bool m_bDirty = false;

		protected abstract bool SaveFormData( string sFileName );
		protected abstract bool OpenFormData( string sFileName );

		public void MarkDirty()
		{
			m_bDirty = true;
			UpdateTitle();
		}

		public void MarkClean()
		{
			m_bDirty = false;
			UpdateTitle();
		}

		void UpdateTitle()
		{
			Text = m_sBaseTitle;
			if ( 0 < m_sCurrentFile.Length )
				Text += " - " + Path.GetFileName( m_sCurrentFile );
			if ( m_bDirty )
				Text += " *";
		}

		/// <summary>
		/// Offers to save unsaved changes: Yes saves, No goes on, Cancel sets e.Cancel.
		/// </summary>
		protected void SaveOnClose( CancelEventArgs e )
		{
			if ( !m_bDirty )
				return;

			switch ( MessageBox.Show( this, "Do you want to save the changes?", m_sBaseTitle,
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question ) )
			{
				case DialogResult.Yes:
					e.Cancel = !InitSave( false );
					break;
				case DialogResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		protected void InitOpen()
		{
			CancelEventArgs zCancel = new CancelEventArgs( false );
			SaveOnClose( zCancel );
			if ( zCancel.Cancel )
				return;

			OpenFileDialog zDialog = new OpenFileDialog();
			zDialog.Filter = m_sFilter;
			if ( DialogResult.OK == zDialog.ShowDialog( this ) )
			{
				if ( OpenFormData( zDialog.FileName ) )
				{
					m_sCurrentFile = zDialog.FileName;
					MarkClean();
				}
				else
				{
					MessageBox.Show( this, "The file could not be opened:\n" + zDialog.FileName, "Open",
						MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}

		/// <summary>
		/// Saves to the current file, asking for a name when there is none or when bSaveAs is set.
		/// Returns true when the data was saved.
		/// </summary>
		protected bool InitSave( bool bSaveAs )
		{
			string sFileName = m_sCurrentFile;

			if ( bSaveAs || 0 == sFileName.Length )
			{
				SaveFileDialog zDialog = new SaveFileDialog();
				zDialog.Filter = m_sFilter;
				if ( DialogResult.OK != zDialog.ShowDialog( this ) )
					return false;
				sFileName = zDialog.FileName;
			}

			if ( !SaveFormData( sFileName ) )
			{
				MessageBox.Show( this, "The file could not be saved:\n" + sFileName, "Save",
					MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}
			m_sCurrentFile = sFileName;
			MarkClean();
			return true;
		}
	}
}
