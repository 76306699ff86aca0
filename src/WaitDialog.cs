using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ShapeMotion
{
	/// <summary>
	/// Modal dialog that runs a worker thread once it is shown and shows the thread's status
	/// text and progress bars. The worker finds the dialog through Instance() and closes it
	/// through Close() when it is done; all of its calls are marshalled onto the dialog's thread.
	/// </summary>
	public class WaitDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ProgressBar[] m_arrayProgressBars;

		private static WaitDialog s_zInstance = null;
		private ThreadStart m_zThreadStart = null;
		private bool m_bThreadSuccess = false;

		public WaitDialog( int nProgressBars, ThreadStart zThreadStart, string sTitle, string[] arrayDescriptions, int nWidth )
		{
			// The title goes in first: with no control box, a caption only appears with some text,
			// and the client size set in InitializeComponent must allow for it.
			Text = sTitle;
			InitializeComponent( nProgressBars, arrayDescriptions, nWidth );
			m_zThreadStart = zThreadStart;
		}

		/// <summary>
		/// The dialog shown last, which is the one running the calling worker thread.
		/// </summary>
		public static WaitDialog Instance()
		{
			return s_zInstance;
		}

		public string StatusText
		{
			set
			{
				if( InvokeRequired )
				{
					Invoke( new MethodInvoker( delegate { StatusText = value; } ) );
					return;
				}
				lblStatus.Text = value;
			}
		}

		/// <summary>
		/// A plain field touching no control; the worker sets it before its Close() call, whose
		/// Invoke hands it over to the dialog's thread.
		/// </summary>
		public bool ThreadSuccess
		{
			get
			{
				return m_bThreadSuccess;
			}
			set
			{
				m_bThreadSuccess = value;
			}
		}

		public void ProgressReset( int nBar, int nMin, int nMax, int nValue )
		{
			if( InvokeRequired )
			{
				Invoke( new MethodInvoker( delegate { ProgressReset( nBar, nMin, nMax, nValue ); } ) );
				return;
			}
			m_arrayProgressBars[nBar].Minimum = nMin;
			m_arrayProgressBars[nBar].Maximum = nMax;
			m_arrayProgressBars[nBar].Value = nValue;
		}

		public void ProgressStep( int nBar )
		{
			if( InvokeRequired )
			{
				Invoke( new MethodInvoker( delegate { ProgressStep( nBar ); } ) );
				return;
			}
			m_arrayProgressBars[nBar].PerformStep();
		}

		/// <summary>
		/// Hides Form.Close so the worker's call is marshalled; the result tells the caller of
		/// ShowDialog whether the thread succeeded.
		/// </summary>
		public new void Close()
		{
			if( InvokeRequired )
			{
				Invoke( new MethodInvoker( Close ) );
				return;
			}
			DialogResult = m_bThreadSuccess ? DialogResult.OK : DialogResult.Abort;
			base.Close();
		}

		/// <summary>
		/// The thread starts only once the dialog is up, so its Close() always finds a shown
		/// dialog to close.
		/// </summary>
		private void WaitDialog_Shown( object sender, System.EventArgs e )
		{
			s_zInstance = this;
			new Thread( m_zThreadStart ).Start();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the status label and one progress bar per nProgressBars, each below its
		/// description when arrayDescriptions is given.
		/// </summary>
		private void InitializeComponent( int nProgressBars, string[] arrayDescriptions, int nWidth )
		{
			int nY = 8;
			this.lblStatus = new System.Windows.Forms.Label();
			this.m_arrayProgressBars = new System.Windows.Forms.ProgressBar[nProgressBars];
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point( 8, nY );
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size( nWidth, 20 );
			this.lblStatus.Text = "";
			this.Controls.Add( this.lblStatus );
			nY += 24;
			// 
			// m_arrayProgressBars
			// 
			for( int i = 0; i < nProgressBars; i++ )
			{
				if( null != arrayDescriptions )
				{
					Label lblDescription = new System.Windows.Forms.Label();
					lblDescription.Location = new System.Drawing.Point( 8, nY );
					lblDescription.Size = new System.Drawing.Size( nWidth, 16 );
					lblDescription.Text = arrayDescriptions[i];
					this.Controls.Add( lblDescription );
					nY += 16;
				}
				this.m_arrayProgressBars[i] = new System.Windows.Forms.ProgressBar();
				this.m_arrayProgressBars[i].Location = new System.Drawing.Point( 8, nY );
				this.m_arrayProgressBars[i].Size = new System.Drawing.Size( nWidth, 20 );
				// ProgressStep moves a bar by one unit; the default step is 10.
				this.m_arrayProgressBars[i].Step = 1;
				this.Controls.Add( this.m_arrayProgressBars[i] );
				nY += 28;
			}
			// 
			// WaitDialog
			// 
			this.ClientSize = new System.Drawing.Size( nWidth + 16, nY );
			// No close box: the dialog stays up until the worker thread closes it.
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "WaitDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Shown += new System.EventHandler( this.WaitDialog_Shown );
			this.ResumeLayout( false );
		}
		#endregion
	}
}
