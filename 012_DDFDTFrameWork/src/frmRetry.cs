/*
 * Shows a top-most dialog when a transaction is slow, letting the user pick Abort, Wait or Retry.
 * If nobody chooses, it closes itself with TimeOut after a per-second countdown. Each button and
 * the timer write the result into m_UserSelection and then close the form. Callers read that
 * result through UserSelection afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DDFDTFrameWork
{
	/// <summary>
	/// Summary description for frmRetry.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class frmRetry : System.Windows.Forms.Form
	{
		#region Private data members

		/// <summary>
		/// Countdown start in seconds; the timer ticks every 1000 ms, so the dialog closes after
		/// about a minute.
		/// </summary>
		private const int CAUTOCLOSETIMEOUT = 60;
		private System.Windows.Forms.Label lblMsgInfo;
		private System.Windows.Forms.Label lblMsgSelect;
		private System.Windows.Forms.Button btAbort;
		private System.Windows.Forms.Button btWait;
		private System.Windows.Forms.Button btRetry;
		private System.Windows.Forms.Label lblMsgCancel;
		private System.Windows.Forms.Timer timAutoClose;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox picHeaderLeftLogo;
		private System.Windows.Forms.PictureBox picHeaderLogo;

		private enumDRUserSelection m_UserSelection = enumDRUserSelection.NoSelection;
		private int m_AutoCloseTimeout = CAUTOCLOSETIMEOUT;
		private string m_TimeoutMsg = "";
		#endregion

		#region Constructors and destructors

		public frmRetry()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The template with %s is kept so every update replaces into the original text rather
			// than into an already substituted one.
			m_TimeoutMsg = lblMsgCancel.Text;
			lblMsgCancel.Text = m_TimeoutMsg.Replace("%s", m_AutoCloseTimeout.ToString());

			//Reset the picture box when running through VS
			try
			{	//Reset the picture box when running through VS
				// The images load from resources embedded beside this type; any failure is
				// swallowed and the pictures stay empty.
				this.picHeaderLeftLogo.Image = new Bitmap (this.GetType(), "Picture.HeaderLeftLogo.png");
				this.picHeaderLogo.Image = new Bitmap (this.GetType(), "Picture.HeaderLogo.png");
			}
			catch {}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblMsgInfo = new System.Windows.Forms.Label();
			this.lblMsgSelect = new System.Windows.Forms.Label();
			this.btAbort = new System.Windows.Forms.Button();
			this.btWait = new System.Windows.Forms.Button();
			this.btRetry = new System.Windows.Forms.Button();
			this.lblMsgCancel = new System.Windows.Forms.Label();
			this.timAutoClose = new System.Windows.Forms.Timer(this.components);
			this.picHeaderLeftLogo = new System.Windows.Forms.PictureBox();
			this.picHeaderLogo = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// lblMsgInfo
			// 
			this.lblMsgInfo.Location = new System.Drawing.Point(88, 8);
			this.lblMsgInfo.Name = "lblMsgInfo";
			this.lblMsgInfo.Size = new System.Drawing.Size(336, 32);
			this.lblMsgInfo.TabIndex = 0;
			this.lblMsgInfo.Text = "Execution of ongoing transaction takes an unexpected amount of time.";
			this.lblMsgInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblMsgSelect
			// 
			this.lblMsgSelect.Location = new System.Drawing.Point(88, 52);
			this.lblMsgSelect.Name = "lblMsgSelect";
			this.lblMsgSelect.Size = new System.Drawing.Size(336, 32);
			this.lblMsgSelect.TabIndex = 1;
			this.lblMsgSelect.Text = "Please select how to proceed:";
			this.lblMsgSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btAbort
			// 
			this.btAbort.Location = new System.Drawing.Point(84, 92);
			this.btAbort.Name = "btAbort";
			this.btAbort.Size = new System.Drawing.Size(88, 24);
			this.btAbort.TabIndex = 2;
			this.btAbort.Text = "&Abort";
			this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
			// 
			// btWait
			// 
			this.btWait.Location = new System.Drawing.Point(204, 92);
			this.btWait.Name = "btWait";
			this.btWait.Size = new System.Drawing.Size(88, 24);
			this.btWait.TabIndex = 3;
			this.btWait.Text = "&Wait";
			this.btWait.Click += new System.EventHandler(this.btWait_Click);
			// 
			// btRetry
			// 
			this.btRetry.Location = new System.Drawing.Point(336, 92);
			this.btRetry.Name = "btRetry";
			this.btRetry.Size = new System.Drawing.Size(88, 24);
			this.btRetry.TabIndex = 4;
			this.btRetry.Text = "&Retry";
			this.btRetry.Click += new System.EventHandler(this.btRetry_Click);
			// 
			// lblMsgCancel
			// 
			this.lblMsgCancel.Location = new System.Drawing.Point(84, 120);
			this.lblMsgCancel.Name = "lblMsgCancel";
			this.lblMsgCancel.Size = new System.Drawing.Size(336, 32);
			this.lblMsgCancel.TabIndex = 5;
			this.lblMsgCancel.Text = "Transaction will be automatically cancelled in %s seconds.";
			this.lblMsgCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// timAutoClose
			// 
			this.timAutoClose.Enabled = true;
			this.timAutoClose.Interval = 1000;
			this.timAutoClose.Tick += new System.EventHandler(this.timAutoClose_Tick);
			// 
			// picHeaderLeftLogo
			// 
			this.picHeaderLeftLogo.Location = new System.Drawing.Point(8, 8);
			this.picHeaderLeftLogo.Name = "picHeaderLeftLogo";
			this.picHeaderLeftLogo.Size = new System.Drawing.Size(73, 73);
			this.picHeaderLeftLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picHeaderLeftLogo.TabIndex = 36;
			this.picHeaderLeftLogo.TabStop = false;
			// 
			// picHeaderLogo
			// 
			this.picHeaderLogo.Location = new System.Drawing.Point(432, 8);
			this.picHeaderLogo.Name = "picHeaderLogo";
			this.picHeaderLogo.Size = new System.Drawing.Size(64, 31);
			this.picHeaderLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picHeaderLogo.TabIndex = 37;
			this.picHeaderLogo.TabStop = false;
			// 
			// frmRetry
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(508, 158);
			this.ControlBox = false;
			this.Controls.Add(this.picHeaderLogo);
			this.Controls.Add(this.picHeaderLeftLogo);
			this.Controls.Add(this.lblMsgCancel);
			this.Controls.Add(this.btRetry);
			this.Controls.Add(this.btWait);
			this.Controls.Add(this.btAbort);
			this.Controls.Add(this.lblMsgSelect);
			this.Controls.Add(this.lblMsgInfo);
			this.Name = "frmRetry";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Response Delayed";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Stays NoSelection until a button is pressed or the countdown ends.
		/// </summary>
		public enumDRUserSelection UserSelection 
		{
			get { return m_UserSelection; }
		}
		#endregion

		#region Private event processing

		private void btAbort_Click(object sender, System.EventArgs e)
		{
			// The timer is stopped before closing so a later tick cannot act on a closed form.
			timAutoClose.Enabled = false;
			m_UserSelection = enumDRUserSelection.Abort;
			Close();
		}

		private void btWait_Click(object sender, System.EventArgs e)
		{
			timAutoClose.Enabled = false;
			m_UserSelection = enumDRUserSelection.Wait;
			Close();
		}

		private void btRetry_Click(object sender, System.EventArgs e)
		{
			timAutoClose.Enabled = false;
			m_UserSelection = enumDRUserSelection.Retry;
			Close();
		}

		private void timAutoClose_Tick(object sender, System.EventArgs e)
		{
			// This guard keeps a tick that arrives after a button click from overwriting the
			// user's choice.
			if( m_UserSelection == enumDRUserSelection.NoSelection)
			{
				// Starting from 60, the first tick shows 59; the sixtieth tick reaches 0 and
				// records TimeOut.
				m_AutoCloseTimeout--;

				lblMsgCancel.Text = m_TimeoutMsg.Replace("%s", m_AutoCloseTimeout.ToString());
				
				if(m_AutoCloseTimeout == 0)
				{
					timAutoClose.Enabled = false;
					m_UserSelection = enumDRUserSelection.TimeOut;
					Close();
				}
			}
		}
		#endregion

	}
}
