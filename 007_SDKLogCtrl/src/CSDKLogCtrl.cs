/*
 * A Windows Forms user control, exposed to COM, that shows a running, color-coded log of text
 * messages that arrive as values of an observed SDK variable. It also has Clear, Stop/Start and
 * Save buttons and a settings tab of filter checkboxes. DoLogUpdate pushes each incoming value
 * onto a shared queue and signals an AutoResetEvent. A background thread started in
 * PerformInitModule drains that queue, picks a color and filter from each message's first
 * character, and appends the text on the UI thread through Invoke. Label-module observer callbacks
 * set the captions of buttons, tabs and checkboxes, switching to the UI thread when needed.
 */
namespace SDKLogCtrl
{
	using System;
	using System.Threading;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using Microsoft.Win32;

	/// <summary>
	/// The fixed GUID is what ComRegister and ComUnregister turn into the HKCR\CLSID key they edit.
	/// </summary>
	[ComVisible(true),GuidAttribute("269507DE-CFAE-4A4E-A179-0B29E2E49A41"),ProgIdAttribute("NorraNiaSDKModule.LogCtrl")]
    public class CSDKLogCtrl : CWGenericSDKModule.CWBaseSDKControl, CWGenericSDKModule.IXPObserverCallback, CWGenericSDKModule.IXPLabelModuleObserverCallback
	{
		#region Class Members
		private System.ComponentModel.Container components = null;

		#region Controls
		private System.Windows.Forms.Panel pnlHeader;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Panel pnlLog;
		private CWUITools.Controls.TabControl tabLogNew;
		private CWUITools.Controls.TabPage tbComLogNew;
		private System.Windows.Forms.Panel pnlTrLog;
		private System.Windows.Forms.RichTextBox rtfTrLog;
		private System.Windows.Forms.Panel pnlCommLog;
		private System.Windows.Forms.RichTextBox rtfLog;
		private System.Windows.Forms.Button btnStop;
		private CWUITools.Controls.TabPage tbSettings;
		private System.Windows.Forms.GroupBox grpFilter;
		protected System.Windows.Forms.CheckBox chkFilterInformation;
		protected System.Windows.Forms.CheckBox chkFilterWarning;
		protected System.Windows.Forms.CheckBox chkFilterError;
		protected System.Windows.Forms.CheckBox chkFilterComment;
		protected System.Windows.Forms.CheckBox chkFilterStatus;
		protected System.Windows.Forms.Button btnSave;
		#endregion

		#region Control variables
		/// <summary>
		/// Cleared by the Stop button. While it is false, DoLogUpdate drops incoming messages
		/// instead of queuing them, so messages that arrive while paused are lost rather than
		/// buffered.
		/// </summary>
		bool _bEnabled = true;
		/// <summary>
		/// Set first in ReleaseModule so DoLogUpdate stops queuing before the observer is removed
		/// and the thread is aborted.
		/// </summary>
		bool _bControlShutDown = false;
		/// <summary>
		/// A true flag means messages of that type are displayed. Information messages start hidden
		/// and the other four types start shown.
		/// </summary>
		bool _bFilterInfo = false;
		bool _bFilterWarning = true;
		bool _bFilterError = true;
		bool _bFilterComment = true;
		bool _bFilterStatus = true;
		#endregion

		#region Observer Variables
		/// <summary>
		/// Name of the SDK variable whose value changes are received as log messages through the
		/// single observer registered in AddObserver.
		/// </summary>
		const string _cstrVarCommLog = "CommunicationLog";
		/// <summary>
		/// Callback IDs are passed to each observer and come back as iVariable. DoLogUpdate acts
		/// only on 0, and DoOnUpdate handles 1 to 11, so the values must stay distinct.
		/// </summary>
		const int _ciObserverCallbackCommLog = 0;
		const int _ciObserverCallbackBtnClear = 1;
		const int _ciObserverCallbackBtnSave = 2;
		const int _ciObserverCallbackBtnStop = 3;
        const int _ciObserverCallbackTabLogLogging = 4;
        const int _ciObserverCallbackTabLogSettings = 5;
        const int _ciObserverCallbackChkInformation = 6;
		const int _ciObserverCallbackChkWarning = 7;
		const int _ciObserverCallbackChkError = 8;
		const int _ciObserverCallbackChkComment = 9;
		const int _ciObserverCallbackChkStatus = 10;
		const int _ciObserverCallbackFrameSettings = 11;
		#endregion

		#region Sdk Members
		#region Log Messages
		/// <summary>
		/// Prefix characters. The first character of a message selects its color and filter flag
		/// and is stripped before display. A message with any other first character is shown whole,
		/// in black, regardless of the filters.
		/// </summary>
		public const char _cchLogMessageTypeInfo = '+';
		public const char _cchLogMessageTypeWarning = '?';
		public const char _cchLogMessageTypeError = '!';
		public const char _cchLogMessageTypeComment = '#';
		public const char _cchLogMessageTypeStatus = '*';
		#endregion

		#region Dialog Variables
		const string _cstrDefaultFileExt = "rtf";
		const string _cstrFileDialogFilter = "RTF file |*.rtf|All files|*.*";
		#endregion

		#region Control assits
		/// <summary>
		/// Trimming bounds. Once the log exceeds 300000 characters, everything up to the first
		/// newline at or after position 150000 is cut, leaving roughly 150000 characters.
		/// </summary>
		const int _ciMaxCharsInLog = 300000;
		const int _ciReducedCharsInLog = 150000;
		/// <summary>
		/// Shared between the observer callback (producer, in DoLogUpdate) and LogThread (consumer,
		/// in AddLogMess). Enqueue and Dequeue are both done under a lock on SyncRoot.
		/// </summary>
		System.Collections.Queue	 _MsgQueue = null;
		System.Threading.Thread		 _LogThread = null;
		/// <summary>
		/// Created in PerformInitModule, set by DoLogUpdate after each enqueue, and waited on by
		/// LogThread when the queue is empty.
		/// </summary>
		System.Threading.AutoResetEvent _EventData	= null;
		System.Threading.Mutex       _MuxData = null;
		#endregion
        #endregion
		#endregion

        #region Nested Types
        /// <summary>
        /// Used with BeginInvoke to run DoOnUpdate on the UI thread.
        /// </summary>
        private delegate void DoOnUpdateLabelModuleDelegate(int iVariable, CWGenericSDKModule.enumLabelModuleObserverType enObserver, object newValue);
        /// <summary>
        /// Used with Invoke to append one message to rtfLog on the UI thread.
        /// </summary>
        private delegate void delAddLogMess(string strVal);
        #endregion

        #region Constructors
        public CSDKLogCtrl():base(true)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			
			// Initialize SDK Variables
            this.chkFilterInformation.Name = "Information";
            this.chkFilterWarning.Name = "Warning";
            this.chkFilterError.Name = "Error";
            this.chkFilterComment.Name = "Comment";
            this.chkFilterStatus.Name = "Status";

            this.chkFilterInformation.Visible = true;
            this.chkFilterWarning.Visible = true;
            this.chkFilterError.Visible = true;
            this.chkFilterComment.Visible = true;
            this.chkFilterStatus.Visible = true;

            this.chkFilterInformation.Enabled = true;
            this.chkFilterWarning.Enabled = true;
            this.chkFilterError.Enabled = true;
            this.chkFilterComment.Enabled = true;
            this.chkFilterStatus.Enabled = true;

            // Log-message queue and its protection
            _MsgQueue = new Queue();
            _MuxData = new Mutex();		
		
			tbComLogNew.Visible = true;
		}
		#endregion

		#region Hidden registration functions
		/// <summary>
		/// Adds to the existing HKCR\CLSID\{guid} key a Control subkey, a MiscStatus default value,
		/// the assembly's type library GUID and a Major.Minor version. Each opened key is disposed
		/// in its own finally block.
		/// </summary>
		[ComRegisterFunction]
		private static void ComRegister( Type t )
		{
			String strKeyName = @"CLSID\" + t.GUID.ToString( "B" );
			RegistryKey ctrlKey = Registry.ClassesRoot.OpenSubKey( strKeyName, true );

			try
			{
				// An empty Control subkey is the standard marker that lets ActiveX containers list
				// the class as a control.
				ctrlKey.CreateSubKey( "Control" ).Close( );

				RegistryKey miscStatusKey = ctrlKey.CreateSubKey( "MiscStatus" );
				try
				{
					miscStatusKey.SetValue ( null, "131457" );
				}
				finally
				{
					if (null != miscStatusKey)
						((IDisposable)miscStatusKey).Dispose();
				}
				RegistryKey typeLibKey = ctrlKey.CreateSubKey( "TypeLib" );
				try
				{
					Guid typelibGuid = Marshal.GetTypeLibGuidForAssembly( t.Assembly );
					typeLibKey.SetValue( null, typelibGuid.ToString( "B" ) );
				}
				finally
				{
					if (null != typeLibKey)
						((IDisposable)typeLibKey).Dispose();
				}
				RegistryKey versionKey = ctrlKey.CreateSubKey( "Version" );
				try
				{
					Version aVersion = t.Assembly.GetName().Version;
					String strVersion = string.Format( "{0}.{1}", aVersion.Major, aVersion.Minor );
					if ( strVersion == "0.0" )
						strVersion = "1.0";
					versionKey.SetValue( null, strVersion );
				}
				finally
				{
					if (null != versionKey)
						((IDisposable)versionKey).Dispose();
				}
			}
			finally
			{
				if (null != ctrlKey)
					((IDisposable)ctrlKey).Dispose();
			}
		}

		/// <summary>
		/// Deletes the whole CLSID key tree, including every subkey ComRegister added.
		/// </summary>
		[ComUnregisterFunction]
		private static void ComUnregister( Type t )
		{
			String strKeyName = @"CLSID\" + t.GUID.ToString( "B" );
			Registry.ClassesRoot.DeleteSubKeyTree( strKeyName );
		}
		#endregion

		#region Disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{

				components.Dispose();
				_MsgQueue.Clear();
				_MsgQueue = null;
				_MuxData.Close();
				_MuxData = null;
				
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Designer Methods
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.pnlLog = new System.Windows.Forms.Panel();
            this.tabLogNew = new CWUITools.Controls.TabControl();
            this.tbComLogNew = new CWUITools.Controls.TabPage();
            this.pnlCommLog = new System.Windows.Forms.Panel();
            this.rtfLog = new System.Windows.Forms.RichTextBox();
            this.tbSettings = new CWUITools.Controls.TabPage();
            this.grpFilter = new System.Windows.Forms.GroupBox();
            this.chkFilterStatus = new System.Windows.Forms.CheckBox();
            this.chkFilterComment = new System.Windows.Forms.CheckBox();
            this.chkFilterError = new System.Windows.Forms.CheckBox();
            this.chkFilterWarning = new System.Windows.Forms.CheckBox();
            this.chkFilterInformation = new System.Windows.Forms.CheckBox();
            this.pnlTrLog = new System.Windows.Forms.Panel();
            this.rtfTrLog = new System.Windows.Forms.RichTextBox();
            this.pnlHeader.SuspendLayout();
            this.pnlLog.SuspendLayout();
            this.tabLogNew.SuspendLayout();
            this.tbComLogNew.SuspendLayout();
            this.pnlCommLog.SuspendLayout();
            this.tbSettings.SuspendLayout();
            this.grpFilter.SuspendLayout();
            this.pnlTrLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.btnSave);
            this.pnlHeader.Controls.Add(this.btnStop);
            this.pnlHeader.Controls.Add(this.btnClear);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(5, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(798, 56);
            this.pnlHeader.TabIndex = 3;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(704, 16);
            this.btnSave.Name = "btnSave";
            this.btnSave.TabIndex = 22;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Location = new System.Drawing.Point(528, 16);
            this.btnStop.Name = "btnStop";
            this.btnStop.TabIndex = 20;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(616, 16);
            this.btnClear.Name = "btnClear";
            this.btnClear.TabIndex = 21;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // pnlLog
            // 
            this.pnlLog.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlLog.Controls.Add(this.tabLogNew);
            this.pnlLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLog.DockPadding.Bottom = 1;
            this.pnlLog.DockPadding.Left = 1;
            this.pnlLog.DockPadding.Right = 1;
            this.pnlLog.Location = new System.Drawing.Point(5, 61);
            this.pnlLog.Name = "pnlLog";
            this.pnlLog.Size = new System.Drawing.Size(798, 366);
            this.pnlLog.TabIndex = 4;
            // 
            // tabLogNew
            // 
            this.tabLogNew.AllowDrop = false;
            this.tabLogNew.BoldSelectedPage = true;
            this.tabLogNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabLogNew.DragFromControl = false;
            this.tabLogNew.DragOverSelect = false;
            this.tabLogNew.IDEPixelArea = true;
            this.tabLogNew.IDEPixelBorder = true;
            this.tabLogNew.Location = new System.Drawing.Point(1, 0);
            this.tabLogNew.Name = "tabLogNew";
            this.tabLogNew.PositionTop = true;
            this.tabLogNew.SelectedIndex = 0;
            this.tabLogNew.SelectedTab = this.tbComLogNew;
            this.tabLogNew.ShrinkPagesToFit = false;
            this.tabLogNew.Size = new System.Drawing.Size(796, 365);
            this.tabLogNew.TabIndex = 2;
            this.tabLogNew.TabPages.AddRange(new CWUITools.Controls.TabPage[] {
            this.tbComLogNew,
            this.tbSettings});
            this.tabLogNew.TabStop = true;
            // 
            // tbComLogNew
            // 
            this.tbComLogNew.Controls.Add(this.pnlCommLog);
            this.tbComLogNew.Location = new System.Drawing.Point(2, 25);
            this.tbComLogNew.Name = "tbComLogNew";
            this.tbComLogNew.Size = new System.Drawing.Size(792, 338);
            this.tbComLogNew.TabIndex = 1;
            this.tbComLogNew.TabStop = true;
            this.tbComLogNew.Title = " Logging ";
            // 
            // pnlCommLog
            // 
            this.pnlCommLog.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlCommLog.Controls.Add(this.rtfLog);
            this.pnlCommLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCommLog.DockPadding.All = 1;
            this.pnlCommLog.Location = new System.Drawing.Point(0, 0);
            this.pnlCommLog.Name = "pnlCommLog";
            this.pnlCommLog.Size = new System.Drawing.Size(792, 338);
            this.pnlCommLog.TabIndex = 7;
            // 
            // rtfLog
            // 
            this.rtfLog.AcceptsTab = true;
            this.rtfLog.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(244)), ((System.Byte)(255)), ((System.Byte)(247)));
            this.rtfLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtfLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfLog.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.rtfLog.Location = new System.Drawing.Point(1, 1);
            this.rtfLog.Name = "rtfLog";
            this.rtfLog.ReadOnly = true;
            this.rtfLog.Size = new System.Drawing.Size(790, 336);
            this.rtfLog.TabIndex = 8;
            this.rtfLog.Text = "";
            this.rtfLog.WordWrap = false;
            this.rtfLog.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtfLog_KeyDown);
            // 
            // tbSettings
            // 
            this.tbSettings.Controls.Add(this.grpFilter);
            this.tbSettings.DockPadding.Left = 7;
            this.tbSettings.DockPadding.Right = 7;
            this.tbSettings.DockPadding.Top = 7;
            this.tbSettings.Location = new System.Drawing.Point(2, 25);
            this.tbSettings.Name = "tbSettings";
            this.tbSettings.Selected = false;
            this.tbSettings.Size = new System.Drawing.Size(792, 338);
            this.tbSettings.TabIndex = 2;
            this.tbSettings.TabStop = true;
            this.tbSettings.Title = " Settings ";
            // 
            // grpFilter
            // 
            this.grpFilter.Controls.Add(this.chkFilterStatus);
            this.grpFilter.Controls.Add(this.chkFilterComment);
            this.grpFilter.Controls.Add(this.chkFilterError);
            this.grpFilter.Controls.Add(this.chkFilterWarning);
            this.grpFilter.Controls.Add(this.chkFilterInformation);
            this.grpFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpFilter.Location = new System.Drawing.Point(7, 7);
            this.grpFilter.Name = "grpFilter";
            this.grpFilter.Size = new System.Drawing.Size(778, 193);
            this.grpFilter.TabIndex = 9;
            this.grpFilter.TabStop = false;
            this.grpFilter.Text = "Filter settings ";
            // 
            // chkFilterStatus
            // 
            this.chkFilterStatus.Checked = true;
            this.chkFilterStatus.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFilterStatus.Location = new System.Drawing.Point(24, 152);
            this.chkFilterStatus.Name = "chkFilterStatus";
            this.chkFilterStatus.Size = new System.Drawing.Size(408, 32);
            this.chkFilterStatus.TabIndex = 14;
            this.chkFilterStatus.Text = "Status";
            this.chkFilterStatus.CheckedChanged += new System.EventHandler(this.chkFilterStatus_CheckedChanged);
            // 
            // chkFilterComment
            // 
            this.chkFilterComment.Checked = true;
            this.chkFilterComment.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFilterComment.Location = new System.Drawing.Point(24, 120);
            this.chkFilterComment.Name = "chkFilterComment";
            this.chkFilterComment.Size = new System.Drawing.Size(408, 32);
            this.chkFilterComment.TabIndex = 13;
            this.chkFilterComment.Text = "Comment";
            this.chkFilterComment.CheckedChanged += new System.EventHandler(this.chkFilterComment_CheckedChanged);
            // 
            // chkFilterError
            // 
            this.chkFilterError.Checked = true;
            this.chkFilterError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFilterError.Location = new System.Drawing.Point(24, 88);
            this.chkFilterError.Name = "chkFilterError";
            this.chkFilterError.Size = new System.Drawing.Size(408, 32);
            this.chkFilterError.TabIndex = 12;
            this.chkFilterError.Text = "Error";
            this.chkFilterError.CheckedChanged += new System.EventHandler(this.chkFilterError_CheckedChanged);
            // 
            // chkFilterWarning
            // 
            this.chkFilterWarning.Checked = true;
            this.chkFilterWarning.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFilterWarning.Location = new System.Drawing.Point(24, 56);
            this.chkFilterWarning.Name = "chkFilterWarning";
            this.chkFilterWarning.Size = new System.Drawing.Size(408, 32);
            this.chkFilterWarning.TabIndex = 10;
            this.chkFilterWarning.Text = "Warning";
            this.chkFilterWarning.CheckedChanged += new System.EventHandler(this.chkFilterWarning_CheckedChanged);
            // 
            // chkFilterInformation
            // 
            this.chkFilterInformation.Checked = true;
            this.chkFilterInformation.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.chkFilterInformation.Location = new System.Drawing.Point(24, 24);
            this.chkFilterInformation.Name = "chkFilterInformation";
            this.chkFilterInformation.Size = new System.Drawing.Size(408, 32);
            this.chkFilterInformation.TabIndex = 11;
            this.chkFilterInformation.Text = "Information";
            this.chkFilterInformation.CheckedChanged += new System.EventHandler(this.chkFilterInformation_CheckedChanged);
            // 
            // pnlTrLog
            // 
            this.pnlTrLog.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlTrLog.Controls.Add(this.rtfTrLog);
            this.pnlTrLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTrLog.DockPadding.All = 1;
            this.pnlTrLog.Location = new System.Drawing.Point(0, 0);
            this.pnlTrLog.Name = "pnlTrLog";
            this.pnlTrLog.Size = new System.Drawing.Size(792, 338);
            this.pnlTrLog.TabIndex = 5;
            // 
            // rtfTrLog
            // 
            this.rtfTrLog.AcceptsTab = true;
            this.rtfTrLog.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(245)), ((System.Byte)(252)), ((System.Byte)(254)));
            this.rtfTrLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtfTrLog.DetectUrls = false;
            this.rtfTrLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfTrLog.Font = new System.Drawing.Font("Courier New", 10F);
            this.rtfTrLog.ForeColor = System.Drawing.SystemColors.WindowText;
            this.rtfTrLog.Location = new System.Drawing.Point(1, 1);
            this.rtfTrLog.Name = "rtfTrLog";
            this.rtfTrLog.ReadOnly = true;
            this.rtfTrLog.Size = new System.Drawing.Size(790, 336);
            this.rtfTrLog.TabIndex = 6;
            this.rtfTrLog.Text = "";
            this.rtfTrLog.WordWrap = false;
            // 
            // CSDKLogCtrl
            // 
            this.Controls.Add(this.pnlLog);
            this.Controls.Add(this.pnlHeader);
            this.DockPadding.All = 5;
            this.Name = "CSDKLogCtrl";
            this.Size = new System.Drawing.Size(808, 432);
            this.pnlHeader.ResumeLayout(false);
            this.pnlLog.ResumeLayout(false);
            this.tabLogNew.ResumeLayout(false);
            this.tbComLogNew.ResumeLayout(false);
            this.pnlCommLog.ResumeLayout(false);
            this.tbSettings.ResumeLayout(false);
            this.grpFilter.ResumeLayout(false);
            this.pnlTrLog.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        #region BaseControl realization interface
        /// <summary>
        /// The module is released before the base release runs, so the observer is removed and the
        /// thread stopped while the base state is still available.
        /// </summary>
        protected override void OnRelease()
        {
            ReleaseModule();
            base.OnRelease();
        }

        /// <summary>
        /// The base initialization runs first, because InitModule then reads SDKManager and
        /// ComponentManager.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            InitModule();
        }
        #endregion

        #region Module related functionallity
        private void InitModule()
        {
            PerformInitModule();
        }
        /// <summary>
        /// Order matters here. The event must exist before AddObserver, whose first step calls
        /// DoLogUpdate, which enqueues a message and sets the event. The thread is started before
        /// that step so the message is drained.
        /// </summary>
        private void PerformInitModule()
        {
            SDKTYPELIBLib.ISDKUserInteraction aSDKUI = this.SDKManager as SDKTYPELIBLib.ISDKUserInteraction;

            // Initialize Synchronization Event Register
            _EventData  = new System.Threading.AutoResetEvent(false);

            // Start log thread
            _LogThread = new System.Threading.Thread(new ThreadStart(AddLogMess));
            _LogThread.Name = "LogThread";
            _LogThread.Start();

            AddObserver();
			
            // Disable save button if necessary
            if (aSDKUI != null)
            {
                // When SDKManager does not implement ISDKUserInteraction, the Save button keeps
                // its designer state, which is enabled.
                btnSave.Enabled=aSDKUI.PrivateDialogEnabled();
            }



        }
        /// <summary>
        /// Shutdown order is: block new messages, remove the value observer, abort the log thread,
        /// then close the event the thread was waiting on. Only the "MyObserver" component is
        /// removed; the label-module observers stay registered.
        /// </summary>
        private void ReleaseModule()
        {
            _bControlShutDown = true;
            ClearObserver();
            _LogThread.Abort();
            _LogThread = null;
            _EventData.Close();
            _EventData = null;
        }
        #endregion

        #region Observer related functionallity
        /// <summary>
        /// First queues a localized startup line through the same path as SDK messages. It then
        /// registers one value observer for the log variable and one label-module observer per
        /// captioned control under module "SDKLogCtrl". Each observer carries the callback ID that
        /// selects its case in DoOnUpdate.
        /// </summary>
        private void AddObserver()
        {
            DoLogUpdate(0, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE, Localization.CLocHelper.GetString("Label.LogSucceed"));

            this.ComponentManager.AddComponent("MyObserver", new CWGenericSDKModule.CWSingleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, _cstrVarCommLog, this, _ciObserverCallbackCommLog, new SDKTYPELIBLib.enumSDKStdAttributeObserver[] { SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE }));

            // The observer-type argument is a one-element array holding the enum's default value.
            this.ComponentManager.AddComponent(this.btnClear.Name, new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", this.btnClear.Name, this, _ciObserverCallbackBtnClear, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent(this.btnStop.Name, new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", this.btnStop.Name, this, _ciObserverCallbackBtnStop, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent(this.btnSave.Name, new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", this.btnSave.Name, this, _ciObserverCallbackBtnSave, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent("tabLogLogging", new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", "tabLogLogging", this, _ciObserverCallbackTabLogLogging, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent("tabLogSettings", new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", "tabLogSettings", this, _ciObserverCallbackTabLogSettings, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent("chkFilterInformation", new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", "chkFilterInformation", this, _ciObserverCallbackChkInformation, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent("chkFilterWarning", new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", "chkFilterWarning", this, _ciObserverCallbackChkWarning, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent("chkFilterError", new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", "chkFilterError", this, _ciObserverCallbackChkError, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent("chkFilterComment", new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", "chkFilterComment", this, _ciObserverCallbackChkComment, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent("chkFilterStatus", new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", "chkFilterStatus", this, _ciObserverCallbackChkStatus, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            this.ComponentManager.AddComponent(this.grpFilter.Name, new CWGenericSDKModule.CWLabelModuleObserver(SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead, "SDKLogCtrl", this.grpFilter.Name, this, _ciObserverCallbackFrameSettings, new CWGenericSDKModule.enumLabelModuleObserverType[1]));
            

            return;
        }
        public void ClearObserver()
        {
            this.ComponentManager.RemoveComponent("MyObserver");
        }
        /// <summary>
        /// Only flips the flag that DoLogUpdate checks; no observer is unregistered.
        /// </summary>
        void DisableObservers()
        {
            _bEnabled = false;
        }
        void EnableObservers()
        {
             _bEnabled = true;
        }
        #endregion

        #region Processing units of the module
        /// <summary>
        /// Runs forever on LogThread until ReleaseModule aborts it. It waits only when the queue is
        /// empty. Because the event auto-resets, several Set calls during one drain pass cause at
        /// most one extra wake, which then finds the queue empty and waits again.
        /// </summary>
        private void AddLogMess()
        {
            string strNewText = "";
            while (true)
            {
                if (_MsgQueue.Count == 0) _EventData.WaitOne(); // wait for an update
                while (_MsgQueue.Count > 0)
                {
                    // The message stays queued and the check repeats every 200 ms until rtfLog's
                    // window exists, since Invoke needs a handle.
                    if (!rtfLog.Created)
                    {
                        // delay for first incoming data if control not yet created
                        Thread.Sleep(200);
                        continue;
                    }
                    // Get text from queue
                    lock (_MsgQueue.SyncRoot)
                    {
                        strNewText = _MsgQueue.Dequeue().ToString();
                    }
                    
					Color aColor = Color.Black;
					bool  bPrintMsg = true;
					// Indexing the first character is valid because DoLogUpdate never enqueues
					// empty strings. For example, "!Timeout" becomes red "Timeout", shown only
					// while _bFilterError is true.
					switch (strNewText[0])
					{
						case _cchLogMessageTypeInfo:
							aColor = Color.Black;
							bPrintMsg = _bFilterInfo;
							strNewText = strNewText.Remove(0,1);
							break;
						case _cchLogMessageTypeWarning:
							aColor = Color.DarkBlue;
							bPrintMsg = _bFilterWarning;
							strNewText = strNewText.Remove(0,1);
							break;
						case _cchLogMessageTypeError:
							aColor = Color.Red;
							bPrintMsg = _bFilterError;
							strNewText = strNewText.Remove(0,1);
							break;
						case _cchLogMessageTypeComment:
							aColor = Color.Gray;
							bPrintMsg = _bFilterComment;
							strNewText = strNewText.Remove(0,1);
							break;
						case _cchLogMessageTypeStatus:
							aColor = Color.DarkGreen;
							bPrintMsg = _bFilterStatus;
							strNewText = strNewText.Remove(0,1);
							break;
						// No recognized prefix: the full text is kept, the color stays black and
						// bPrintMsg stays true.
						default:
							break;
					}

					if (bPrintMsg)
					{
						// The rich text box belongs to the UI thread: the message is drawn there.
						this.Invoke(new delAddLogMess(delegate(string strText)
						{
						// Auto-scroll only when the caret is at the end of the text, so a user
						// reading earlier lines is not moved.
						bool bAutoScroll = (rtfLog.TextLength == rtfLog.SelectionStart);
						int  iStartSelection = rtfLog.SelectionStart;

						rtfLog.SelectionColor = aColor;
						rtfLog.AppendText (strText + "\n");

						// Keep log size control
						if (rtfLog.TextLength > _ciMaxCharsInLog)
						{
							string strAllText = rtfLog.Text;
							// Example: at 300010 characters with the first newline at or after
							// 150000 found at 150020, text from 150021 onward is kept, about
							// 149989 characters. If there is no such newline, IndexOf returns -1
							// and the whole log is cleared.
							int iCut = strAllText.IndexOf("\n", _ciReducedCharsInLog);
							if (iCut > 0)
								rtfLog.Text = strAllText.Substring(iCut+1);
							else
								rtfLog.Text = "";							
						}

						// Restore log scrolling
						if (bAutoScroll)
						{
							if ((rtfLog.IsHandleCreated) && ( !rtfLog.IsDisposed))
								{ rtfLog.SelectionStart = rtfLog.TextLength; rtfLog.ScrollToCaret(); }
						}
						else
						{
							rtfLog.SelectionStart = iStartSelection;
						}
						}), strNewText);
					}
                }
            }

        }
        #endregion

        #region User actions observer functionallity
        /// <summary>
        /// Clears only while tbComLogNew reports Visible.
        /// </summary>
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            if (tbComLogNew.Visible)
				rtfLog.Clear();
        }

        /// <summary>
        /// Toggles between pausing and resuming message intake. The literal captions replace any
        /// localized caption set through DoOnUpdate.
        /// </summary>
        private void btnStop_Click(object sender, System.EventArgs e)
        {
            if (_bEnabled)
            {
                DisableObservers();
                btnStop.Text = "Start";
            }
            else
            {
                EnableObservers();
                btnStop.Text = "Stop";
            }
        }

        /// <summary>
        /// Saves rtfLog as RTF, keeping its colors, into a file chosen under the SDK data path. Any
        /// exception from the dialog or from SaveFile is swallowed, so a failed save shows nothing.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog aSaveFileDialog = new SaveFileDialog();

            aSaveFileDialog.CheckPathExists		= true;
            aSaveFileDialog.DefaultExt			= _cstrDefaultFileExt;
            aSaveFileDialog.Filter				= _cstrFileDialogFilter;
            aSaveFileDialog.InitialDirectory	= SDKManager.DDInformation.DataPath;
			aSaveFileDialog.OverwritePrompt		= true;
            aSaveFileDialog.ValidateNames		= true;

			try
			{
				if (aSaveFileDialog.ShowDialog() == DialogResult.OK)
				{
			        
					if (tbComLogNew.Visible)
						rtfLog.SaveFile(aSaveFileDialog.FileName, RichTextBoxStreamType.RichText);
                
				}
			}
			catch
			{
			}


        }

        #region Filter
        /// <summary>
        /// Each handler flips its flag rather than reading Checked. The flag matches the box only
        /// as long as the field's initial value matches the box's initial state.
        /// </summary>
        private void chkFilterInformation_CheckedChanged(object sender, System.EventArgs e)
        {
            _bFilterInfo = !_bFilterInfo;
        }

        private void chkFilterWarning_CheckedChanged(object sender, System.EventArgs e)
        {
            _bFilterWarning = !_bFilterWarning;
        }

        private void chkFilterError_CheckedChanged(object sender, System.EventArgs e)
        {
            _bFilterError = !_bFilterError;
        }

        private void chkFilterComment_CheckedChanged(object sender, System.EventArgs e)
        {
            _bFilterComment = !_bFilterComment;
        }

        private void chkFilterStatus_CheckedChanged(object sender, System.EventArgs e)
        {
            _bFilterStatus = !_bFilterStatus;
        }

        /// <summary>
        /// Escape is marked handled in the read-only log box so the key is not processed further
        /// there.
        /// </summary>
        private void rtfLog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                e.Handled = true;
            }
        }
        #endregion
        #endregion Methods

        #region Event Sinks
        /// <summary>
        /// Runs on the observer's calling thread. Only callback 0 is handled. Null or empty values
        /// are ignored, and nothing is queued after shutdown or while paused. The event is set
        /// inside the lock, right after the enqueue.
        /// </summary>
        private void DoLogUpdate(int iVariable, SDKTYPELIBLib.enumSDKStdAttributeObserver enObserver, object newValue)
        {
            if ((!_bControlShutDown) && (_bEnabled))
            {
                string strNewText = "";
                switch (iVariable)
                {
                    case _ciObserverCallbackCommLog:
                        if (newValue != null)
                            strNewText = newValue.ToString();
                        if (strNewText != null && !strNewText.Equals(""))
                        { 
                            lock (_MsgQueue.SyncRoot)
                            {
                                _MsgQueue.Enqueue(strNewText);
                                _EventData.Set();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        void CWGenericSDKModule.IXPObserverCallback.OnUpdate(int iVariable, SDKTYPELIBLib.enumSDKStdAttributeObserver enObserver, object newValue)
        {
            // Debug.Assert is compiled only into debug builds; release builds pass any observer
            // type through.
            System.Diagnostics.Debug.Assert(enObserver == SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE);

            DoLogUpdate(iVariable, enObserver, newValue);
        }
        #endregion

        #region Label module observer click callback interface implementation
        /// <summary>
        /// Sets captions on UI controls, so it must run on the UI thread. Tab pages 0 and 1 follow
        /// the AddRange order in InitializeComponent: the logging page, then the settings page. IDs
        /// without a case are ignored.
        /// </summary>
        private void DoOnUpdate(int iVariable, CWGenericSDKModule.enumLabelModuleObserverType enObserver, object newValue)
        {

            switch (iVariable)
            {
                case _ciObserverCallbackBtnClear: //btnClear initial label taken from localization
                    {
                        btnClear.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackBtnSave:  //btnSave  initial label taken from localization
                    {
                        btnSave.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackBtnStop:  //btnStop  initial label taken from localization
                    {
                        btnStop.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackTabLogLogging: //tabLogLogging  initial label taken from localization
                    {
                        this.tabLogNew.TabPages[0].Title = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackTabLogSettings:  //tabLogSettings  initial label taken from localization
                    {
                        this.tabLogNew.TabPages[1].Title = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackChkInformation:  //chkFilterInformation  initial label taken from localization
                    {
                        this.chkFilterInformation.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackChkWarning:  //chkFilterWarning  initial label taken from localization
                    {
                        this.chkFilterWarning.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackChkError:  //chkFilterError  initial label taken from localization
                    {
                        this.chkFilterError.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackChkComment:  //chkFilterComment  initial label taken from localization
                    {
                        this.chkFilterComment.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackChkStatus:  //chkFilterStatus  initial label taken from localization
                    {
                        this.chkFilterStatus.Text = newValue.ToString();
                        break;
                    }
                case _ciObserverCallbackFrameSettings:  //grpFilter  initial label taken from localization
                    {
                        this.grpFilter.Text = newValue.ToString();
                        break;
                    }
                
            }
        }
        /// <summary>
        /// Unlike the log path, which uses Invoke, BeginInvoke queues the caption update without
        /// waiting. The caller returns before the caption changes.
        /// </summary>
        void CWGenericSDKModule.IXPLabelModuleObserverCallback.OnUpdate(int iVariable, CWGenericSDKModule.enumLabelModuleObserverType enObserver, object newValue)
        {
            if (InvokeRequired)
            {
                DoOnUpdateLabelModuleDelegate aDelegateReloadValues = new DoOnUpdateLabelModuleDelegate(this.DoOnUpdate);
                BeginInvoke(aDelegateReloadValues, new object[] { iVariable, enObserver, newValue });
                return;
            }
            DoOnUpdate(iVariable, enObserver, newValue);
        }
        #endregion
	}
}
