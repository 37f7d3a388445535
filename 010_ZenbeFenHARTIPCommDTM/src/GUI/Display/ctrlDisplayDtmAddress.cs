/*
 * Shows an address grid above an update button, and keeps both in step with pending edits and the
 * device's online state. The constructor locks the button and hooks the grid's change event, so
 * edits switch the button between LOCKED and ENABLED handling. OnInitialised registers two
 * observers: one for the button's validity text and one for the online flag. Callbacks that arrive
 * off the UI thread are queued through BeginInvoke to DoOnUpdate, which disables the grid and the
 * button while the flag is nonzero.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SDKTYPELIBLib;
using CWGenericSDKModule;
using CWGuiControls;
using CWGuiControls.GenericControl;

namespace ZenbeFen.HARTIPCommDTM.GUI.Display
{
	public class ctrlDisplayDtmAddress : BaseDisplayControl, IXPObserverCallback
	{
        private System.Windows.Forms.ImageList imgLstState;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel panelButtons;
        private CWGuiControls.GenericControl.BaseButton btDownload;
        private System.Windows.Forms.Panel panelLeftSep;
        private System.Windows.Forms.Panel panelRightSep;
        private ctrlAddressGridControl ctrlAddressGridControl;
        private System.ComponentModel.IContainer components;

		public ctrlDisplayDtmAddress():base(VAR.MenuDtmAddress.ToString())
		{
			InitializeComponent();
            btDownload.UseHandling = false;
            btDownload.Handling = enumHandling.LOCKED;
            // Nothing has set m_IsOnline yet, so it is false here and the button and grid start
            // enabled until the first online value arrives.
            btDownload.Enabled = !m_IsOnline;
            ctrlAddressGridControl.OnChanged += new CWGuiControls.DelegateOnChanged(ctrlAddressGridControl_OnChanged);
            ctrlAddressGridControl.Enabled = !m_IsOnline;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Wizard generated code

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctrlDisplayDtmAddress));
            this.imgLstState = new System.Windows.Forms.ImageList(this.components);
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btDownload = new CWGuiControls.GenericControl.BaseButton();
            this.panelLeftSep = new System.Windows.Forms.Panel();
            this.panelRightSep = new System.Windows.Forms.Panel();
            this.ctrlAddressGridControl = new ZenbeFen.HARTIPCommDTM.GUI.Display.ctrlAddressGridControl();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgLstState
            // 
            this.imgLstState.ImageSize = new System.Drawing.Size(16, 16);
            this.imgLstState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstState.ImageStream")));
            this.imgLstState.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(8, 80);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(432, 8);
            this.pnlBottom.TabIndex = 6;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btDownload);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(8, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(432, 32);
            this.panelButtons.TabIndex = 4;
            // 
            // btDownload
            // 
            this.btDownload.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
            this.btDownload.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btDownload.LabelUsage = CWGuiControls.enumSDKLabelUsage.ENGINEERING;
            this.btDownload.Location = new System.Drawing.Point(228, 4);
            this.btDownload.Name = "btDownload";
            this.btDownload.Size = new System.Drawing.Size(196, 24);
            this.btDownload.TabIndex = 2;
            this.btDownload.Text = "#Update DTMs#";
            this.btDownload.UseValidity = true;
            this.btDownload.UseValueColor = false;
            this.btDownload.ValueColor = System.Drawing.Color.Empty;
            this.btDownload.VariableName = "";
            this.btDownload.Click += new System.EventHandler(this.btDownload_Click);
            // 
            // panelLeftSep
            // 
            this.panelLeftSep.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeftSep.Location = new System.Drawing.Point(0, 0);
            this.panelLeftSep.Name = "panelLeftSep";
            this.panelLeftSep.Size = new System.Drawing.Size(8, 88);
            this.panelLeftSep.TabIndex = 3;
            // 
            // panelRightSep
            // 
            this.panelRightSep.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRightSep.Location = new System.Drawing.Point(440, 0);
            this.panelRightSep.Name = "panelRightSep";
            this.panelRightSep.Size = new System.Drawing.Size(8, 88);
            this.panelRightSep.TabIndex = 5;
            // 
            // ctrlAddressGridControl
            // 
            this.ctrlAddressGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlAddressGridControl.Location = new System.Drawing.Point(8, 32);
            this.ctrlAddressGridControl.Name = "ctrlAddressGridControl";
            this.ctrlAddressGridControl.Size = new System.Drawing.Size(432, 48);
            this.ctrlAddressGridControl.TabIndex = 7;
            // 
            // ctrlDisplayDtmAddress
            // 
            this.Controls.Add(this.ctrlAddressGridControl);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelLeftSep);
            this.Controls.Add(this.panelRightSep);
            this.Name = "ctrlDisplayDtmAddress";
            this.Size = new System.Drawing.Size(448, 88);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if(panelButtons != null)
			{
                try
                {
                    btDownload.Left = panelButtons.Width - btDownload.Width;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Ids handed to each observer; DoOnUpdate compares iVariable with them to tell the two
        /// callbacks apart.
        /// </summary>
        private enum OBSERVER : int
        {
            BUTTON_DOWNLOAD = 5,         
            DTM_ONLINE = 7,
            _MAX_ = 8
        }
        protected override void OnInitialised()
        {
            ComponentManager.AddComponent(VAR.ButtonDtmAddressDownload.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead,
                VAR.ButtonDtmAddressDownload.ToString(), this, (int)OBSERVER.BUTTON_DOWNLOAD, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY));

            ComponentManager.AddComponent(VAR.VarDTMOnline.ToString(), new CWSingleObserver(enumSDKAccessType.enumSDKAccessRead,
                VAR.VarDTMOnline.ToString(), this, (int)OBSERVER.DTM_ONLINE, enumSDKStdAttributeObserver.eSDK_VALUE));

            base.OnInitialised();
        }

        private void btDownload_Click(object sender, EventArgs e)
        {
            WriteValues();
        }

        private delegate void DoOnUpdateDelegate(int iVariable, enumSDKStdAttributeObserver enObserver, object newValue);
        private void DoOnUpdate(int iVariable, enumSDKStdAttributeObserver enObserver, object newValue)
        {
            if (enObserver == enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY)
            {
                // A validity update for the download button replaces its caption with the new
                // value's text; validity updates for any other id are ignored.
                if ((OBSERVER)iVariable == OBSERVER.BUTTON_DOWNLOAD) btDownload.Text = newValue.ToString();
                else return;
            }
            else if (enObserver == enumSDKStdAttributeObserver.eSDK_VALUE)
            {
                bool bValue;

                if ((OBSERVER)iVariable == OBSERVER.DTM_ONLINE)
                {
                    // Any nonzero value means online, so 1 or 2 both disable editing and 0 enables
                    // it again.
                    bValue = Convert.ToInt32(newValue) == 0 ? false : true;
                    m_IsOnline = bValue;

                    ctrlAddressGridControl.Enabled = !m_IsOnline;
                    btDownload.Enabled = !m_IsOnline;
                }
            }
        }

		void IXPObserverCallback.OnUpdate(int iVariable, enumSDKStdAttributeObserver enObserver, object newValue)
		{
			if(IsDisposed == false)
			{
				// BeginInvoke returns at once, so the update is applied later on the UI thread;
				// once the control is disposed, callbacks are dropped.
				if(InvokeRequired == true)
				{
					object[] objects = new object[] {iVariable, enObserver, newValue};
					BeginInvoke(new DoOnUpdateDelegate(DoOnUpdate), objects);
				}
				else
				{
					DoOnUpdate(iVariable, enObserver, newValue);
				}
			}
		}

        private bool m_IsOnline;

        private void ctrlAddressGridControl_OnChanged(object source, bool changeflag)
        {
            // Changed grid content unlocks the button; a false flag locks it again.
            if (btDownload != null) btDownload.Handling = changeflag ? enumHandling.ENABLED : enumHandling.LOCKED;
        }
	}
}
