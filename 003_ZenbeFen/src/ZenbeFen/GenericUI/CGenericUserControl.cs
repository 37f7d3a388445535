/*
 * Hosts an SDK module screen built from four child controls (header, toolbar menu, view, footer)
 * that CControlFactory creates, and carries a COM Guid and ProgId. When the SDK calls
 * OnInitialized, configuration is loaded from the SDK manager, and Configure creates and docks the
 * children. The init string is then read and each child implementing its interface is initialized
 * with this control as its IViewContainer. Children reach the host's SDK manager, language,
 * connection state and GUI lock through that interface. F1 opens a configured help file, and
 * Release forwards to container components that implement IReleasable.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;

using SDKTYPELIBLib;
using BrinoLin.Infrastructure.Logging;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Observation;

using CConfig = ZenbeFen.GenericUI.Framework.Configuration.CConfiguration;

namespace ZenbeFen.GenericUI
{
	[ Guid("45E4FDF1-5DF3-4879-9F10-15E8C9383CE2"),
	  ProgId("PFWHAADPSDKModule.PFWHAADPV02") ]
	public class CGenericUserControl: CSdkModuleBaseControl, IViewContainer, IReleasable
	{
		/// <summary>
		/// Used by GetHelpFilePath when the language ID is null or empty, and then substituted for
		/// the {lng} placeholder in the help file pattern.
		/// </summary>
		public static readonly String _strDefaultLanguageID = "en";

		#region Private fields

		#region Controls

		/// <summary>
		/// Each child stays null when the factory returns null, so every interface accessor below
		/// uses an as cast and yields null for a missing or non-implementing control.
		/// </summary>
		private System.Windows.Forms.Control _ctrlHeader      = null;
		private System.Windows.Forms.Control _ctrlMenu        = null;
		private System.Windows.Forms.Control _ctrlView        = null;
		private System.Windows.Forms.Control _ctrlFooter      = null;

		#endregion

		IContainer				components			= null;

		#region Logika

		/// <summary>
		/// Chooses which Top-docked control sits at the very top; Configure gets this by the order
		/// in which it adds header and menu.
		/// </summary>
		internal enum enumTopControl
		{
			Menu,
			Header
		}

		private enumTopControl  _enTopControl         = enumTopControl.Menu;

		/// <summary>
		/// Read access unless the OnlineDataSet init parameter parses as false, which switches it
		/// to offline in OnInitialized.
		/// </summary>
		private SDKTYPELIBLib.enumSDKAccessType	_enSdkAcessType		= enumSDKAccessType.enumSDKAccessRead;

		#endregion

		#endregion

		#region Construction
		public CGenericUserControl()
		{
			// Runs before InitializeComponent so that the logging calls in every later method have
			// an initialized log.
			BrinoLin.Infrastructure.Logging.Log.Initialize();

			InitializeComponent();

			SetStyle(ControlStyles.Selectable, false);
		}
		#endregion Construction

		#region Destruction
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Release all resources
		/// </summary>
		public override void Release()
		{
			Log.Debug(this, "+OnRelease");

			// The components are copied to an ArrayList, so the loop walks a snapshot. Each
			// Release failure is logged and the loop goes on, and base.Release runs in every case.
			if (!IsDisposed && components != null)
			{
				ArrayList alComponents = new ArrayList(components.Components);

				foreach (object component in alComponents)
					if (component is IReleasable)
						try
						{
							(component as IReleasable).Release();
						}
						catch (Exception ex)
						{
							Log.Error(this, "Release", ex);
						}
			}

			Log.Debug(this, "-OnRelease");

			base.Release();
		}
		#endregion Destruction

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "CGenericUserControl";
			this.Size = new System.Drawing.Size(1160, 720);
		}
		#endregion Component Designer generated code

		#region Configuration

		/// <summary>
		/// Does nothing when CConfig.Navigator is null, and then all four children stay null. A
		/// TopControl value that fails Enum.IsDefined is logged, and the default Menu is kept.
		/// </summary>
		private void Configure()
		{
			if (CConfig.Navigator != null)
			{
				// Get enTopControl
				if (CConfig.Navigator._Common.TopControl.IsDefined)
					if (Enum.IsDefined(typeof(CGenericUserControl.enumTopControl), CConfig.Navigator._Common.TopControl.Value.Value))
						_enTopControl = (CGenericUserControl.enumTopControl)Enum.Parse(typeof(CGenericUserControl.enumTopControl), CConfig.Navigator._Common.TopControl.Value.Value.ToString(), true);
					else
						Log.Error(this, String.Format("The '{0}' configuration item has invalid value: {1}","Common.TopControl",CConfig.Navigator._Common.TopControl.Value.Value));

				// Layout is suspended while the four children are added, so docking is worked out
				// once. ResumeLayout(false) does not force an immediate layout pass.
				SuspendLayout();

				try
				{
					InitializeCustomView();
					InitializeCustomFooter();

					// WinForms docks in reverse z-order, so the Top-docked control added last
					// lands at the very top. With Menu, the header is added first and the menu
					// then sits above it. The view is added first of all, which makes it dock last
					// and fill the space that is left.
					switch(_enTopControl)
					{
						case enumTopControl.Header :
							InitializeCustomMenu();
							InitializeCustomHeader();
						break ;
						case enumTopControl.Menu :
							InitializeCustomHeader();
							InitializeCustomMenu();
						break ;
					}
				}
				finally
				{
					ResumeLayout(false);
				}
			}
		}

		private void InitializeCustomHeader()
		{
			_ctrlHeader = CControlFactory.CreateHeader();
			if (_ctrlHeader != null)
			{
				// With Top docking only the height of the Size below counts (88 pixels). Location
				// and width are replaced by the layout.
				_ctrlHeader.Dock     = DockStyle.Top;
				_ctrlHeader.Location = new System.Drawing.Point(0, 0);
				_ctrlHeader.Name     = "_ctrlHeader";
				_ctrlHeader.Size     = new System.Drawing.Size(1160, 88);
				_ctrlHeader.TabIndex = 0;

				Controls.Add(_ctrlHeader);
			}
		}

		private void InitializeCustomMenu()
		{
			_ctrlMenu = CControlFactory.CreateToolbar();
			if (_ctrlMenu != null)
			{
				// Top docking keeps the 28-pixel height. Location and width are set by the layout.
				_ctrlMenu.Dock     = DockStyle.Top;
				_ctrlMenu.Location = new System.Drawing.Point(0, 88);
				_ctrlMenu.Name     = "_ctrlMenu";
				_ctrlMenu.Size     = new System.Drawing.Size(1160, 28);
				_ctrlMenu.TabIndex = 1;

				Controls.Add(_ctrlMenu);
			}
		}

		private void InitializeCustomView()
		{
			_ctrlView = CControlFactory.CreateView();
			if (_ctrlView != null)
			{
				// Fill docking replaces this Location and Size with whatever space the header,
				// menu and footer leave.
				_ctrlView.Dock     = DockStyle.Fill;
				_ctrlView.Location = new System.Drawing.Point(0, 144);
				_ctrlView.Name     = "_ctrlView";
				_ctrlView.Size     = new System.Drawing.Size(1160, 546);
				_ctrlView.TabIndex = 2;

				Controls.Add(_ctrlView);
			}
		}

		private void InitializeCustomFooter()
		{
			_ctrlFooter = CControlFactory.CreateFooter();
			if (_ctrlFooter != null)
			{
				// Bottom docking keeps the 30-pixel height at the lower edge.
				_ctrlFooter.Dock     = DockStyle.Bottom;
				_ctrlFooter.Location = new System.Drawing.Point(0, 690);
				_ctrlFooter.Name     = "_ctrlFooter";
				_ctrlFooter.Size     = new System.Drawing.Size(1160, 30);
				_ctrlFooter.TabIndex = 3;

				Controls.Add(_ctrlFooter);
			}
		}

		#endregion Configuration

		#region Methods
		#region IViewContainer Members

		void IViewContainer.ToggleMenuTreeViewVisibility()
		{
			// Does nothing when the view is missing or not an IView. Exceptions from the view are
			// logged, not passed back to the caller.
			if (_ctrlView as IView != null)
				try
				{
					(_ctrlView as IView).ToggleMenuTreeViewVisibility();
				}
				catch (Exception ex)
				{
					Log.Error(this, "ToggleMenuTreeViewVisibility", ex);
				}
		}

		void IViewContainer.ToggleHeaderVisibility()
		{
			if (_ctrlHeader as IHeader != null)
				try
				{
					(_ctrlHeader as IHeader).ToggleVisibility();
				}
				catch (Exception ex)
				{
					Log.Error(this, "ToggleHeaderVisibility", ex);
				}
		}

		IHeader IViewContainer.Header
		{
			get { return _ctrlHeader as IHeader; }
		}

		IMenu IViewContainer.Menu
		{
			get { return _ctrlMenu as IMenu; }
		}

		IView IViewContainer.View
		{
			get { return _ctrlView as IView; }
		}

		IFooter IViewContainer.Footer
		{
			get { return _ctrlFooter as IFooter; }
		}

		SDKTYPELIBLib.enumSDKAccessType IViewContainer.SdkAccessType
		{
			get { return _enSdkAcessType; }
		}

		SDKTYPELIBLib.ISDKManager IViewContainer.SDKManager
		{
			get
			{
				return SDKManager;
			}
		}

		String IViewContainer.HelpFile
		{
			get
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// After subscribing, the handler is called once at once with the current language. This
		/// way a child gets its starting state without a separate query.
		/// </summary>
		void IViewContainer.AddLanguageChangedEventHandler(SdkModuleLanguageChangedEventHandler LanguageChangedToAdd)
		{
			LanguageIdChanged += LanguageChangedToAdd;
			LanguageChangedToAdd(this, new CSdkModuleLanguageChangedEventArgs(CurrentLanguageID));
		}

		void IViewContainer.RemoveLanguageChangedEventHandler(SdkModuleLanguageChangedEventHandler LanguageChangedToRemove)
		{
			LanguageIdChanged -= LanguageChangedToRemove;
		}

		void IViewContainer.AddConnectionStatusChangedEventHandler(SdkModuleConnectionStatusChangedEventHandler ConnectionStatusChangedToAdd)
		{
			ConnectionStatusChanged += ConnectionStatusChangedToAdd;
			// The new handler is called at once with the current state as both the old and the new
			// connection state.
			ConnectionStatusChangedToAdd(this, new CSdkModuleConnectionStatusChangedEventArgs(CurrentConnectionState, CurrentConnectionState));
		}

		void IViewContainer.RemoveConnectionStatusChangedEventHandler(SdkModuleConnectionStatusChangedEventHandler ConnectionStatusChangedToRemove)
		{
			ConnectionStatusChanged -= ConnectionStatusChangedToRemove;
		}

		void IViewContainer.AddLockGuiChangedEventHandler(SdkModuleLockGuiChangedEventHandler LockGuiChangedToAdd)
		{
			GuiLockedChanged += LockGuiChangedToAdd;
			// The new handler is called at once with the current lock state.
			LockGuiChangedToAdd(this, new CSdkModuleLockGuiChangedEventArgs(GuiLocked));
		}

		void IViewContainer.RemoveLockGuiChangedEventHandler(SdkModuleLockGuiChangedEventHandler LockGuiChangedToRemove)
		{
			GuiLockedChanged -= LockGuiChangedToRemove;
		}

		String IViewContainer.GetInitParameter(String strParameter)
		{
			return GetInitParameter(strParameter);
		}

		IObserverManager IViewContainer.ObserverManager
		{
			get { return base.ObserverManager; }
		}

		String IViewContainer.SdkModuleID
		{
			get { return base.ModuleID; }
		}
		#endregion
		#endregion

		#region CSdkModuleBaseControl Members and overrides

		/// <exclude/>
		protected override void OnInitialized()
		{
			Log.Debug(this, "+OnInitialized");

			// The base class is initialized first; CConfig.Initialize then needs base.SDKManager.
			base.OnInitialized();

			// Configuration
			try
			{
				CConfig.Initialize(base.SDKManager);
				
				// Configure user control
				Configure();
			}
			catch (Exception ex)
			{
				// When the failure comes as a TypeInitializationException, the message of its
				// inner exception is shown instead of the wrapper's.
				string strErrorMsg = ex.Message;
				if (ex is TypeInitializationException && ex.InnerException != null)
					strErrorMsg = ex.InnerException.Message;

				// Show error
				CCommonUsed.ShowSdkErrorMessageBox(base.SDKManager, base.ModuleID, strErrorMsg);

				// After a configuration error the module asks the SDK to destroy it. Only
				// SDK_QUERYCANCDISCONNECT counts as success, and any other result is logged. The
				// return skips child initialization.
				SDKTYPELIBLib.enumSDKQueryDisconnectResult result = base.SDKManager.DestroyModule(base.ModuleID);
				if (result != SDKTYPELIBLib.enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT)
					Log.Error(this, String.Format("Failed to destroy module (Module ID: {0}) after configuration error. DestroyModule method exited with result: {1}", this.ModuleID, result), ex);

				// Nepokracuj v inicializaci
				return;
			}

			#region Read InitString

			string strRootMenu   = GetInitParameter("RootMenu");
			// A missing or empty RootMenu only shows an error. Initialization goes on, and the
			// view still receives the value as read.
			if (strRootMenu == null || strRootMenu == String.Empty)
			{
				Log.Error(this, "InitString doesn't define RootMenu");

				// Show error
				string strErrorMsg = String.Format("The initialization string doesn't define a name of root menu (key:{0}) or it is an empty string.", "RootMenu");
				CCommonUsed.ShowSdkErrorMessageBox(base.SDKManager, base.ModuleID, strErrorMsg);
			}

			String strStartupMenuPath = GetInitParameter("StartupMenuPath");

			String strOnlineDataSet = GetInitParameter("OnlineDataSet");
			// An absent or empty value, or one that is not "true" or "false", leaves the default
			// online access.
			bool bOnlineDataSet;
			// Boolean.TryParse ignores case, so "True" gives enumSDKAccessRead and "false" gives
			// enumSdkAccessOffline.
			if (strOnlineDataSet != null && strOnlineDataSet != String.Empty && Boolean.TryParse(strOnlineDataSet, out bOnlineDataSet))
				_enSdkAcessType = bOnlineDataSet ? enumSDKAccessType.enumSDKAccessRead : enumSDKAccessType.enumSdkAccessOffline;

			#endregion

			// The children are initialized in the order header, menu, view, footer, each in its
			// own try block. One failure is logged and does not stop the others.
			IHeader header = _ctrlHeader as IHeader;
			if (header != null)
				try
				{
					header.Initialize(this);
				}
				catch (Exception ex)
				{
					Log.Error(this, "OnInitialized", ex);
				}

			IMenu menu = _ctrlMenu as IMenu;
			if (menu != null)
				try
				{
					menu.Initialize(this);
				}
				catch (Exception ex)
				{
					Log.Error(this, "OnInitialized", ex);
				}

			IView view = _ctrlView as IView;
			if (view != null)
				try
				{
					view.Initialize(this, strRootMenu, strStartupMenuPath);
				}
				catch (Exception ex)
				{
					Log.Error(this, "OnInitialized", ex);
				}

			IFooter footer = _ctrlFooter as IFooter;
			if (footer != null)
				try
				{
					footer.Initialize(this);
				}
				catch (Exception ex)
				{
					Log.Error(this, "OnInitialized", ex);
				}
			
			Log.Debug(this, "-OnInitialized");
		}

		/// <exclude/>
		protected override void OnGuiLockedChanged(bool bGuiLocked)
		{
			// The new lock state is pushed to the view before the base class handles the change.
			IView view = _ctrlView as IView;
			if (view != null)
				view.LockGUI = bGuiLocked;

			base.OnGuiLockedChanged(bGuiLocked);
		}
		#endregion CSdkModuleBaseControl Members and overrides

		#region Internal _ctrlView implementation
		#region Help methods

		/// <summary>
		/// Help is shown when ShowHelpWhenPrivateDialogsDisallowed is true (the default when it is
		/// undefined or not a Boolean), or when the SDK manager allows private dialogs. The context
		/// keyword is passed only when MenuContextHelpEnabled is a Boolean true; otherwise null is
		/// passed and the file opens without a topic.
		/// </summary>
		public void ShowHelp(String context)
		{
			bool bHelpEnabled = true;
			if (CConfig.Navigator._Common.ShowHelpWhenPrivateDialogsDisallowed.IsDefined && CConfig.Navigator._Common.ShowHelpWhenPrivateDialogsDisallowed.Value.TypeCode == System.TypeCode.Boolean)
				bHelpEnabled = (bool)CConfig.Navigator._Common.ShowHelpWhenPrivateDialogsDisallowed.Value.Value;

			if ( !(bHelpEnabled || (SDKManager is ISDKUserInteraction && (SDKManager as ISDKUserInteraction).PrivateDialogEnabled())) )
				return;

			String strCHMFilePath = String.Empty;
			try
			{
				strCHMFilePath = GetHelpFilePath();

				bool bContexthelpEnabled = false;
				if (CConfig.Navigator._Common.MenuContextHelpEnabled.IsDefined && CConfig.Navigator._Common.MenuContextHelpEnabled.Value.TypeCode == System.TypeCode.Boolean)
					bContexthelpEnabled = (bool)CConfig.Navigator._Common.MenuContextHelpEnabled.Value.Value;

				Help.ShowHelp(this, strCHMFilePath, bContexthelpEnabled ? context :  null);
			}
			catch (Exception ex)
			{
				Log.Error(this, String.Format("Failed to show help file: {0} (context: {1})", strCHMFilePath, context), ex);
			}
		}
		
		private void ShowHelp()
		{
			// The selected menu name of the view serves as the help context, or null when there is
			// no view.
			String strMenuItem = (this as IViewContainer).View != null ? (this as IViewContainer).View.SelectedMenuName : null;
			ShowHelp(strMenuItem);
		}

		private String GetHelpFilePath()
		{
			// If the current language gives no file, the default language is tried. Example:
			// language "de" and pattern "help_{lng}.chm" try help_de.chm and then help_en.chm.
			String strFilePath = GetHelpFilePath(this.CurrentLanguageID);
		
			if (strFilePath == String.Empty)
				strFilePath = GetHelpFilePath(null);

			return strFilePath;
		}

		/// <summary>
		/// Returns an empty string when DtmHelpFile is undefined, not a string or empty; nothing is
		/// logged in that case.
		/// </summary>
		private String GetHelpFilePath(String langID)
		{
			if (langID == null || langID == String.Empty)
				langID = _strDefaultLanguageID;
			
			String strPathFilePath = String.Empty;
			if (CConfig.Navigator._Common.DtmHelpFile.IsDefined && CConfig.Navigator._Common.DtmHelpFile.Value.TypeCode == System.TypeCode.String)
			{			
				String strHelpFile = (String)CConfig.Navigator._Common.DtmHelpFile.Value.Value;
				if (strHelpFile != null && strHelpFile != String.Empty)
				{
					// The {lng} placeholder is matched in any case, so {LNG} is replaced as well.
					strHelpFile = Regex.Replace(strHelpFile, @"\{lng\}", langID, RegexOptions.IgnoreCase);

					// A relative path is combined with the SDK DataPath as it stands. A rooted
					// path that does not exist keeps only its file name, so C:\Docs\help_en.chm
					// turns into DataPath\help_en.chm. With no SDK manager the path stays empty.
					if (!System.IO.Path.IsPathRooted(strHelpFile) || !System.IO.File.Exists(strHelpFile))
					{
						if (base.SDKManager != null)
							strPathFilePath = Path.Combine(base.SDKManager.DDInformation.DataPath, Path.IsPathRooted(strHelpFile) ? Path.GetFileName(strHelpFile) : strHelpFile);
					}
					else
					{
						strPathFilePath = strHelpFile;
					}

					// Any path that does not exist, the empty one included, is logged and returned
					// as an empty string. The caller then falls back to the default language.
					if (!File.Exists(strPathFilePath))
					{
						strPathFilePath = String.Empty;
						Log.Error(this, String.Format("Unable locate help file: {0}", strHelpFile));
					}
				}
			}

			return strPathFilePath;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Returning true marks F1 as handled, so it is not processed any further.
			if (keyData == Keys.F1)
			{
				ShowHelp();

				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		#endregion
		#endregion Internal _ctrlView implementation
	}
}
