/*
 * Shows a diagnostic status for one device parameter and runs the SDK edit sequence for it. A
 * hidden diagnostic display control supplies the editor text and the status icon from its highest
 * active category. Editing is a chain of asynchronous SDK calls: doPreEdit enters the menu or
 * edit-display object, the enter callback switches to Write mode, doSave executes the value, the
 * execute callback calls doPostEdit, and the exit callback returns to Read mode and ends the
 * sequence. Initialize must run before any editing, because it sets the names, starts the
 * attribute observers and creates the diagnostic control. Release cancels a pending sequence
 * before it tears the control down.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrinoLin.Infrastructure.Logging;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.MenuElementParameter.Editors;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.WinForms.Controls;
using VALVABEX;
using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.MenuElementParameter
{
	/// <summary>
	/// Uses the base control's Label, Editor, Unit, StatusIcon and Edit, Cancel and Help buttons.
	/// The SDK object it enters and executes depends on BelongsToEditDisplay, which is true when
	/// EditDisplayName is set.
	/// </summary>
	public class CMenuElementDiagnosticStatus : CDeviceParameter, IMenuElement, IModuleControl, IReleasable
	{
		#region Members (UI Framework)

		/// <summary>
		/// Column width that SetTooltipToLabel passes to the word wrapper for the help text shown
		/// on the label.
		/// </summary>
		private const Int32 _ciLabelTooltipMaxWidthInChars = 100;

		#endregion

		#region Members (HelpFile)

		/// <summary>
		/// Init-parameter key that doCallHelp reads from the view container to get the command used
		/// to open help.
		/// </summary>
		private const string _cstrInitStringKeyHelpApplication = "HelpApplication";
		private const string _cstrInitStringKeyHelpParameter = "HelpParameter";
		/// <summary>
		/// Placeholder inside that init parameter; doCallHelp replaces it with the default help
		/// application.
		/// </summary>
		private const string _cstrInitStringPatternHelpApplication = "[HELPAPPLICATION]";
		private const string _cstrInitStringPatternHelpFilePathName = "[HELPFILEPATHNAME]";
		private const string _cstrInitStringPatternHelpMenuId = "[HELPMENUID]";
		private const string _cstrInitStringPatternHelpTopic = "[HELPTOPIC]";
		private const string _strDefaultHelpMenuId = "/Dummy";
		private const string _cstrDefaultHelpApplication = "IExplore.exe";
		/// <summary>
		/// Joins the device-description data path and the help file name when doCallHelp builds the
		/// file argument.
		/// </summary>
		private const string _cstrHelpParameterSeparator = "\\";
		private const string _cstrDefaultHelpTopicSeparator = "#";

		#endregion

		#region Members (RegExp)

		private const string _cstrRegExpression1 = @"^(.*)_\d+\s*$";
		private const string _cstrRegExpression2 = "$1";

		#endregion

		#region Components

		/// <summary>
		/// Status images. Their count also decides in SetStatus whether a status value gets a
		/// tooltip.
		/// </summary>
		private ImageList _imglStatusIcon;
		private ToolTipManager _ttmToolTip;
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Members

		/// <summary>
		/// Updated only by OnConnectionStatusChanged; it starts offline.
		/// </summary>
		private SDKTYPELIBLib.enumSDKConnectionState _enCurrentConnectionState = SDKTYPELIBLib.enumSDKConnectionState.csOffline;
		private string _strLanguageId = "en";
		/// <summary>
		/// Set by OnLockGuiChanged, and only for controls that are not part of an edit display.
		/// </summary>
		private bool _bGuiLocked = false;
		private string _strParentMenuName = string.Empty;
		private string _strParameterName = string.Empty;
		private string _strEditDisplayName = string.Empty;
		/// <summary>
		/// Bit flags. EvaluateControlMode tests bit 0x02 to choose between ReadOnly and the
		/// edit-display visibility rule.
		/// </summary>
		private Int32 _iHandlingByEditDisplay = 0x0;
		/// <summary>
		/// Editor value captured when an edit starts. doCancel restores it, and
		/// OnEditor_ValueChanged compares against it to pick the status.
		/// </summary>
		private Object _oValueBeforeEdit = null;
		/// <summary>
		/// When true, a failed execute shows an SDK error box and ends the edit. When false, the
		/// edit stays open in Write mode.
		/// </summary>
		private bool _bShowWriteErrorInFdtDialog = false;
		/// <summary>
		/// Serializes doCallHelp, so that concurrent help requests build and launch the command one
		/// at a time.
		/// </summary>
		private Object _oHelpSyncAccessObject = new Object();
		/// <summary>
		/// Observers started by StartInternalObservers, indexed by parameter name and attribute
		/// kind. ReleaseInternalObservers sets it to null, which is why SetStatus checks it for
		/// null before use.
		/// </summary>
		private CObserverCollection _pObserversCache = new CObserverCollection();
		private string _strHelp = string.Empty;
		/// <summary>
		/// Last status icon type applied. ParseObservedStatus falls back to it for statuses it
		/// cannot map.
		/// </summary>
		private enumDeviceParameterStatusIconType _enStatus = enumDeviceParameterStatusIconType.None;
		/// <summary>
		/// Result of the validity observer combined with the access type. It drives visibility in
		/// EvaluateControlMode.
		/// </summary>
		private bool _bValidity = true;
		private enumMenuElementParameterValueHandling _enHandling = enumMenuElementParameterValueHandling.ReadWrite;
		private SDKTYPELIBLib.enumSDKVariableType _enType = SDKTYPELIBLib.enumSDKVariableType.varUnknown;
		/// <summary>
		/// Menu item extension flags. Bit 0x01 makes menu children ReadOnly and is reported by
		/// IsSetMenuItemsExtReadonlyFlag. Bit 0x04 hides a valid control. The default value of 0x1
		/// sets only the first bit.
		/// </summary>
		private Int32 _iMenuItemsExtFlags = 0x1;
		/// <summary>
		/// Starts true. While it is true, EvaluateControlMode chooses ReadOnly instead of Read.
		/// </summary>
		private bool _bIsDatasetLocked = true;
		/// <summary>
		/// A role of None also makes EvaluateControlMode choose ReadOnly.
		/// </summary>
		private ZenbeFen.GenericUI.Framework.enumUserRoleKind _enUserRole = ZenbeFen.GenericUI.Framework.enumUserRoleKind.None;
		/// <summary>
		/// Attribute kinds requested by StartInternalObservers, recorded even when no observer was
		/// returned. GetObserversInfo lists them with a + or - marker.
		/// </summary>
		private ArrayList _alRequiredInternalObservers = new ArrayList();

		/// <summary>
		/// Created hidden in Initialize. Its size-change event feeds UpdateStatus.
		/// </summary>
		private VALVABEX.CDiagDisplayControl _CDiagDspCtrl = null;

		/// <summary>
		/// Set by doPreEdit. Cleared on a failed or cancelled enter and by the exit callback. It
		/// stops a second edit sequence from starting while one is pending.
		/// </summary>
		private bool _bEditSequenceRunning = false;
		/// <summary>
		/// Counts successful enters. doPostEdit and doCancelFromRelease exit only while it is
		/// positive, and they decrement it with Interlocked so that one enter is matched by one
		/// exit.
		/// </summary>
		private Int32 _iMenuObjectEntered = 0x0;

		/// <summary>
		/// Remembers whether an edit sequence was running when the GUI was locked, so that
		/// unlocking can give the editor focus back.
		/// </summary>
		private bool _bWasFocusedBeforeLockGUI = false;

		#endregion

		#region Construction and destruction

		/// <summary>
		/// Logging must be ready before the designer components and the default button styling are
		/// built.
		/// </summary>
		public CMenuElementDiagnosticStatus()
		{
			Log.Initialize();
			InitializeComponent();
			InitDefaultVisualStyle();
		}

		/// <summary>
		/// Builds a copy of a source control. It copies the state fields, applies the SDK type and
		/// the texts, forces Write mode and takes a preferred layout computed from the source's
		/// layout info. Note that it does not start observers or create the diagnostic control.
		/// </summary>
		[Obsolete()]
		private CMenuElementDiagnosticStatus(CMenuElementDiagnosticStatus pSource)
			: base(pSource)
		{
			Log.Initialize();
			InitializeComponent();
			InitDefaultVisualStyle();

			_enCurrentConnectionState = pSource._enCurrentConnectionState;
			_strLanguageId = pSource._strLanguageId;
			_bIsDatasetLocked = pSource._bIsDatasetLocked;
			_strHelp = pSource._strHelp;

			// The label tooltip is set from the copied help text before the view container is
			// initialized.
			SetTooltipToLabel(_strHelp);
			_enStatus = pSource._enStatus;
			_bValidity = pSource._bValidity;
			_enHandling = pSource._enHandling;
			_iMenuItemsExtFlags = pSource._iMenuItemsExtFlags;

			base.Initialize(pSource.ViewContainer);
			InitHelpOnLabel();

			_strParameterName = pSource._strParameterName;
			_enType = pSource._enType;

			SetEditorValueSdkType(_enType);
			// Pumps pending window messages after the editor type is set and before the label,
			// value and unit are copied.
			Application.DoEvents();

			Label.Text = pSource.Label.Text;
			Editor.Value = pSource.Editor.Value;
			Unit.Text = pSource.Unit.Text;

			Mode = EnumDeviceParameterMode.Write;
			LayoutInfo.SetPrefferedLayout(CDeviceParameterLayoutInfo.GetPrefferedLayoutInfo(this, new CDeviceParameterLayoutInfo[] { pSource.LayoutInfo }));

			Visible = true;
		}

		#endregion

		#region Other events

		/// <summary>
		/// On disposing, detaches the view container handlers, clears the tooltips and disposes the
		/// diagnostic control and the designer components before the base dispose runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Detach_Language_LockGUI_ConnectionState_EventHandlers();
				if (_ttmToolTip != null)
				{
					_ttmToolTip.RemoveAll();
				}

				if (_CDiagDspCtrl != null)
				{
					_CDiagDspCtrl.Dispose();
					// Nulling the field prevents a second dispose of the diagnostic control on a
					// repeated call.
					_CDiagDspCtrl = null;
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer setup: a 16x16 status image list loaded from the resource stream, and a balloon
		/// tooltip manager with no initial delay and a 400 pixel width.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new System.Resources.ResourceManager(typeof(CMenuElementDiagnosticStatus));
			this._imglStatusIcon = new System.Windows.Forms.ImageList(this.components);
			this._ttmToolTip = new ZenbeFen.WinForms.Controls.ToolTipManager(this.components);
			this.SuspendLayout();
			// 
			// imglStatusIcon
			// 
			this._imglStatusIcon.ImageSize = new System.Drawing.Size(16, 16);
			this._imglStatusIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imglStatusIcon.ImageStream")));
			this._imglStatusIcon.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ttmToolTip
			// 
			this._ttmToolTip.AutoPopDelay = 5000;
			this._ttmToolTip.InitialDelay = 0;
			this._ttmToolTip.IsBalloon = true;
			this._ttmToolTip.MaxWidth = 400;
			this._ttmToolTip.ReshowDelay = 0;
			// 
			// StatusIcon
			// 
			this.StatusIcon.Size = new System.Drawing.Size(16, 16);
			// 
			// CMenuElementDiagnosticStatus
			// 
			this.Name = "CMenuElementDiagnosticStatus";
			this.Size = new System.Drawing.Size(348, 40);
			this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#region Other functions

		/// <summary>
		/// Launches help with the help application and a file argument. For example, a data path P
		/// and a help file H give the argument P\H. An empty data path gives H alone. The whole
		/// method does nothing without a view container.
		/// </summary>
		private void doCallHelp()
		{
			if (ViewContainer != null)
			{
				lock (_oHelpSyncAccessObject)
				{
					// A null init parameter falls back to the default application. Otherwise only
					// the placeholder inside it is replaced.
					string strHelpApplicationPath = ViewContainer.GetInitParameter(_cstrInitStringKeyHelpApplication);
					if (strHelpApplicationPath != null)
					{
						strHelpApplicationPath = strHelpApplicationPath.Replace(_cstrInitStringPatternHelpApplication, _cstrDefaultHelpApplication);
					}
					else
					{
						strHelpApplicationPath = _cstrDefaultHelpApplication;
					}

					string strHelpParameterString = string.Empty;
					string strHelpPath = string.Empty;
					if (ViewContainer.SDKManager != null)
					{
						// The data path comes from the SDK device-description information when
						// both the manager and that interface are available; otherwise it stays
						// empty.
						SDKTYPELIBLib.ISDKDDInformation pSdkDDInformation = ViewContainer.SDKManager.DDInformation as SDKTYPELIBLib.ISDKDDInformation;
						if (pSdkDDInformation != null)
						{
							strHelpPath = pSdkDDInformation.DataPath;
						}
					}

					string strHelpFilePath = string.Empty;
					if (strHelpPath != string.Empty)
					{
						strHelpFilePath = strHelpPath + _cstrHelpParameterSeparator + ViewContainer.HelpFile;
					}
					else
					{
						strHelpFilePath = ViewContainer.HelpFile;
					}
					strHelpParameterString = strHelpFilePath;

					// An empty help argument means there is nothing to open, so no process is
					// started.
					if (strHelpParameterString != string.Empty)
					{
						try
						{
							// With an empty application the file is started directly, so the
							// shell's file association opens it.
							if (strHelpApplicationPath != string.Empty)
							{
								Process.Start(strHelpApplicationPath, strHelpParameterString);
							}
							else
							{
								Process.Start(strHelpParameterString);
							}
							// The label link is marked visited only after the process started
							// without an exception.
							Label.LinkVisited = true;
						}
						catch (Exception eExc)
						{
							// A launch failure is logged and, when the SDK manager supports user
							// interaction, shown to the user as well.
							Log.Error(this, "Unable call help.", eExc);

							SDKTYPELIBLib.ISDKUserInteraction pSdkUi = ViewContainer.SDKManager as SDKTYPELIBLib.ISDKUserInteraction;
							if (pSdkUi != null)
							{
								pSdkUi.ErrorMessage("CMenuElementDiagnosticStatus", eExc.ToString());
							}
						}
					}
				}
			}
		}

		#endregion

		#region Functions (Edit control behaviour)

		/// <summary>
		/// Begin-edit raised by the editor takes the same path as the Edit button, except that the
		/// old value comes from the event arguments.
		/// </summary>
		private void OnEditor_BeginEdit(object sender, CDeviceParameterBeginEditEventArgs e)
		{
			_oValueBeforeEdit = e.ValueBeforeChange;
			doPreEdit();
		}

		/// <summary>
		/// Starts the edit sequence. It is skipped when the control is released, has only a
		/// placeholder editor, has no view container, or already has a sequence running. Only the
		/// enter call gets a callback; the menu start is sent without one.
		/// </summary>
		protected override void doPreEdit()
		{
			if (!Released && !(Editor is CDeviceParameterValueEditorPlaceHolder) && ViewContainer != null && !_bEditSequenceRunning)
			{
				_bEditSequenceRunning = true;

				// Edit-display elements enter their object directly. Menu elements first start the
				// parent menu and then enter the parameter inside it.
				if (BelongsToEditDisplay)
				{
					CSdkAsyncStatusHelper.EnterEditDisplayObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strEditDisplayName
							, new EventHandler(OnEnterMenuObject_AsyncStatusChanged)
							, this);
				}
				else
				{
					// Start menu.
					CSdkAsyncStatusHelper.StartMenu(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParentMenuName
							, null
							, null
							, this);

					// The enter menu parameter.
					CSdkAsyncStatusHelper.EnterMenuObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strParentMenuName
							, new EventHandler(OnEnterMenuObject_AsyncStatusChanged)
							, this);
				}
			}
		}

		/// <summary>
		/// Sends the current editor value to the SDK. OnExecuteMenuObject_AsyncStatusChanged then
		/// decides whether to end the edit through doPostEdit.
		/// </summary>
		protected override void doSave()
		{
			if (!Released && !(Editor is CDeviceParameterValueEditorPlaceHolder) && ViewContainer != null)
			{
				if (BelongsToEditDisplay)
				{
					CSdkAsyncStatusHelper.ExecuteEditDisplayObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strEditDisplayName
							, Editor.Value
							, new EventHandler(OnExecuteMenuObject_AsyncStatusChanged)
							, this);
				}
				else
				{
					// Execute menu parameter.
					CSdkAsyncStatusHelper.ExecuteMenuObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strParentMenuName
							, Editor.Value
							, new EventHandler(OnExecuteMenuObject_AsyncStatusChanged)
							, this);
				}
			}
		}

		/// <summary>
		/// Exit used when the control is released mid-sequence. It sends the exits without
		/// callbacks and exits the parent menu itself, because no exit callback will run afterwards
		/// to do it.
		/// </summary>
		protected virtual void doCancelFromRelease()
		{
			if (!(Editor is CDeviceParameterValueEditorPlaceHolder) && ViewContainer != null && _iMenuObjectEntered > 0)
			{
				Interlocked.Decrement(ref _iMenuObjectEntered);

				if (BelongsToEditDisplay)
				{
					CSdkAsyncStatusHelper.ExitEditDisplayObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strEditDisplayName
							, null
							, this);
				}
				else
				{
					// Exit the menu parameter.
					CSdkAsyncStatusHelper.ExitMenuObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strParentMenuName
							, null
							, this);

					// Exit menu.
					CSdkAsyncStatusHelper.ExitMenu(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParentMenuName
							, null
							, null
							, this);
				}
			}
		}

		/// <summary>
		/// Restores the value from before the edit, then exits the object like a normal completion.
		/// </summary>
		protected override void doCancel()
		{
			if (!Released && !(Editor is CDeviceParameterValueEditorPlaceHolder))
			{
				Editor.Value = _oValueBeforeEdit;
				doPostEdit();
			}
		}

		/// <summary>
		/// Exits the entered object. For menu elements, OnExitMenuObject_AsyncStatusChanged exits
		/// the parent menu once the object exit has finished. Without a counted enter nothing is
		/// sent.
		/// </summary>
		protected override void doPostEdit()
		{
			if (!Released && !(Editor is CDeviceParameterValueEditorPlaceHolder) && ViewContainer != null && _iMenuObjectEntered > 0)
			{
				Interlocked.Decrement(ref _iMenuObjectEntered);

				if (BelongsToEditDisplay)
				{
					CSdkAsyncStatusHelper.ExitEditDisplayObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strEditDisplayName
							, new EventHandler(OnExitMenuObject_AsyncStatusChanged)
							, this);
				}
				else
				{
					// Exit the menu parameter.
					CSdkAsyncStatusHelper.ExitMenuObject(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParameterName
							, _strParentMenuName
							, new EventHandler(OnExitMenuObject_AsyncStatusChanged)
							, this);
				}
			}
		}
		#endregion

		#region Functions (Menu actions: enter, execute and exit)


		/// <summary>
		/// Handles enter progress. Success or StartExecution counts the entry and switches to Write
		/// mode, which attaches the value-change handler. Failure, cancellation or an unknown
		/// status clears the running flag so that a new edit can start. Waiting and executing are
		/// ignored until a final status arrives.
		/// </summary>
		private void OnEnterMenuObject_AsyncStatusChanged(object sender, EventArgs e)
		{
			// Getting command
			CSdkAsyncStatus pAsyncSdkStatus = sender as CSdkAsyncStatus;
			switch (pAsyncSdkStatus.Status)
			{
				case enumSDKAsyncStatus.AsyncStatusIsUnknown:
					{
						Log.Error(null, string.Format("Failed to enter object {0}.{1}.", this._strParentMenuName, this._strParameterName)
							  , new Exception(pAsyncSdkStatus.ErrorInformation));
						_bEditSequenceRunning = false;
					}
					break;
				case enumSDKAsyncStatus.WaitingForExecution:
				case enumSDKAsyncStatus.Executing:
					break;
				case enumSDKAsyncStatus.CancelExecution:
				case enumSDKAsyncStatus.ExecutionCancelled:
					{
						Log.Error(null, string.Format("Entering to object {0}.{1} is cancelled.", this._strParentMenuName, this._strParameterName));
						_bEditSequenceRunning = false;
					}
					break;
				case enumSDKAsyncStatus.ExecutedSuccessfully:
				case enumSDKAsyncStatus.StartExecution:
					{
						Trace.WriteLine(string.Format("Entered to object {0}.{1}.", this._strParentMenuName, this._strParameterName));
						Interlocked.Increment(ref _iMenuObjectEntered);
						Mode = EnumDeviceParameterMode.Write;
					}
					break;
				default:
					{
						Log.Error(null, string.Format("The '{0}' status value is not supported.", pAsyncSdkStatus.Status));
						_bEditSequenceRunning = false;
					}
					break;
			}
		}

		/// <summary>
		/// Ignored once the control is disposing, disposed or released, or when no sequence is
		/// running. Every case except pending and an unreported failure leads to doPostEdit.
		/// </summary>
		private void OnExecuteMenuObject_AsyncStatusChanged(object sender, EventArgs e)
		{
			if (!this.Disposing && !this.IsDisposed && !Released && _bEditSequenceRunning)
			{
				CSdkAsyncStatus pAsyncSdkStatus = sender as CSdkAsyncStatus;
				bool bExit = false;

				switch (pAsyncSdkStatus.Status)
				{
					case enumSDKAsyncStatus.AsyncStatusIsUnknown:
						{
							Log.Error(null, string.Format("Failed to execute object {0}.{1} value: {2}."
									, this._strParentMenuName, this._strParameterName, pAsyncSdkStatus.OwnerData)
									, new Exception(pAsyncSdkStatus.ErrorInformation));
							// Without this flag a failed execute only logs, and the control stays
							// in Write mode so the user can correct the value or cancel.
							if (_bShowWriteErrorInFdtDialog)
							{
								string strSdkErrorMessage = pAsyncSdkStatus.ErrorInformation;
								// An empty SDK error text is replaced with a generic message so
								// that the box is never blank.
								if (strSdkErrorMessage == null || strSdkErrorMessage == string.Empty)
								{
									strSdkErrorMessage = "User action failed.";
								}
								CCommonUsed.ShowSdkErrorMessageBox(ViewContainer.SDKManager, ViewContainer.SdkModuleID, strSdkErrorMessage);
								bExit = true;
							}
						}
						break;
					case enumSDKAsyncStatus.WaitingForExecution:
					case enumSDKAsyncStatus.Executing:
						break;
					case enumSDKAsyncStatus.CancelExecution:
					case enumSDKAsyncStatus.ExecutionCancelled:
						{
							Log.Error(null, string.Format("Executing of object {0}.{1} is cancelled.", this._strParentMenuName, this._strParameterName));
							bExit = true;
						}
						break;
					case enumSDKAsyncStatus.ExecutedSuccessfully:
					case enumSDKAsyncStatus.StartExecution:
						{
							Trace.WriteLine(string.Format("Executed object {0}.{1} value: {2}."
									, this._strParentMenuName, this._strParameterName, pAsyncSdkStatus.OwnerData));
							bExit = true;
						}
						break;
					default:
						{
							Log.Error(null, string.Format("The '{0}' status value is not supported.", pAsyncSdkStatus.Status));
							bExit = true;
						}
						break;
				}
				if (bExit)
				// Exit the menu parameter.
				{
					doPostEdit();
				}
			}
		}

		/// <summary>
		/// Handles exit progress. Any final status ends the sequence: the control returns to Read
		/// mode, the editor's static hint is cleared, the parent menu is exited for menu elements
		/// and the threshold observer is reset. A released control still exits the menu but touches
		/// no UI.
		/// </summary>
		private void OnExitMenuObject_AsyncStatusChanged(object sender, EventArgs e)
		{
			CSdkAsyncStatus pAsyncSdkStatus = sender as CSdkAsyncStatus;
			bool bAllowEdit = false;

			switch (pAsyncSdkStatus.Status)
			{
				case enumSDKAsyncStatus.AsyncStatusIsUnknown:
					{
						Log.Error(null, string.Format("Failed to exit from object {0}.{1}."
								, this._strParentMenuName, this._strParameterName)
								, new Exception(pAsyncSdkStatus.ErrorInformation));
						bAllowEdit = true;
					}
					break;
				case enumSDKAsyncStatus.WaitingForExecution:
				case enumSDKAsyncStatus.Executing:
					break;
				case enumSDKAsyncStatus.CancelExecution:
				case enumSDKAsyncStatus.ExecutionCancelled:
					{
						Log.Error(null, string.Format("Exiting from object {0}.{1} is cancelled.", this._strParentMenuName, this._strParameterName));
						bAllowEdit = true;
					}
					break;
				case enumSDKAsyncStatus.ExecutedSuccessfully:
				case enumSDKAsyncStatus.StartExecution:
					{
						Trace.WriteLine(string.Format("Exited from object {0}.{1}."
									, this._strParentMenuName, this._strParameterName));
						bAllowEdit = true;
					}
					break;
				default:
					{
						Log.Error(null, string.Format("The '{0}' status value is not supported.", pAsyncSdkStatus.Status));
						bAllowEdit = true;
					}
					break;
			}
			if (bAllowEdit)
			{
				if (!Released)
				{
					Mode = EnumDeviceParameterMode.Read;
					_ttmToolTip.SetStaticToolTip(
								 this.Editor as Control
							, ToolTipInfo.Empty
							, ToolTipStaticPosition.AlignBottomLeft
						);

					if (ViewContainer != null)
					{
						if (!BelongsToEditDisplay)
						{
							CSdkAsyncStatusHelper.ExitMenu(
										 ViewContainer.SDKManager
									, SdkAccessType
									, _strParentMenuName
									, null
									, null
									, this);
						}

						Editor.RefreshValue();

						if (_pObserversCache != null)
						{
							// When a threshold observer is cached for the parameter, it is reset
							// after the edit ends.
							IObserver pObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.SD_ATTR_OBSVR_OEVMOST_TRSHLD];
							if (pObserver != null)
							{
								pObserver.Reset();
							}
						}
					}
				}
				else if (ViewContainer != null && !BelongsToEditDisplay)
				{
					CSdkAsyncStatusHelper.ExitMenu(
								 ViewContainer.SDKManager
							, SdkAccessType
							, _strParentMenuName
							, null
							, null
							, this);
				}

				// Cleared only after a final status, so pending statuses keep further edits
				// blocked.
				_bEditSequenceRunning = false;
			}
		}

		#endregion

		#region Functions (Editor and button event handlers)

		/// <summary>
		/// Chooses the status and hint as the value changes. A value equal to the pre-edit value
		/// gives Default and no hint. An invalid value gives InvalidOrEmpty and an Escape hint. Any
		/// other value gives Error and an Enter hint.
		/// </summary>
		private void OnEditor_ValueChanged(object sender, EventArgs e)
		{
			ToolTipInfo strNewToolTip = new ToolTipInfo("Press [Enter] to accept the new value.");
			enumDeviceParameterStatusIconType enNewStatus = enumDeviceParameterStatusIconType.Error;

			if (CCommonUsed.VarEquals(_oValueBeforeEdit, Editor.Value))
			{
				strNewToolTip = ToolTipInfo.Empty;
				enNewStatus = enumDeviceParameterStatusIconType.Default;

			}
			else if (!Editor.IsValidValueEntered)
			{
				strNewToolTip = new ToolTipInfo("Press [Escape] to cancel changes.");
				enNewStatus = enumDeviceParameterStatusIconType.InvalidOrEmpty;
			}

			// The status is reapplied only on change, but the static tooltip is set on every call.
			if (enNewStatus != _enStatus)
			{
				SetStatus(enNewStatus);
			}

			_ttmToolTip.SetStaticToolTip(
								 this.Editor as Control
							, strNewToolTip
							, ToolTipStaticPosition.AlignBottomLeft
						);
		}
		#endregion

		#region Windows Control event handlers

		/// <summary>
		/// On focus gain or loss, a non-empty static hint on the editor is set again so that it is
		/// shown again beside the editor. 0x0007 and 0x0008 are the standard Win32 set-focus and
		/// kill-focus message ids.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (this.Editor is Control)
			{
				const Int32 ciWM_SETFOCUS = 0x0007;
				const Int32 ciWM_KILLFOCUS = 0x0008;
				switch (m.Msg)
				{
					case ciWM_SETFOCUS:
					case ciWM_KILLFOCUS:
						{
							ToolTipInfo pStaticToolTip = _ttmToolTip.GetStaticToolTip(this.Editor as Control);
							if (pStaticToolTip != ToolTipInfo.Empty)
							{
								_ttmToolTip.SetStaticToolTip(this.Editor as Control, pStaticToolTip, ToolTipStaticPosition.AlignBottomLeft);
							}
						}
						break;
				}
			}
			base.WndProc(ref m);
		}

		#endregion

		#region Observer event handlers

		/// <summary>
		/// An editor observer trigger recomputes the icon from the cached threshold observer, if
		/// there is one.
		/// </summary>
		private void OnValueObserverTriggeredNotify(object sender, EventArgs e)
		{
			SetStatus();
		}
		#endregion

		#region IMenuElement Members

		/// <summary>
		/// An empty parameter name means StartInternalObservers starts no observers.
		/// </summary>
		public override void Initialize(IViewContainer pViewContainer)
		{
			Initialize(pViewContainer, string.Empty);
		}

		#endregion

		#region Component Release & Disconnect

		/// <summary>
		/// Disposes the observers first, then cancels any unfinished sequence, then releases the
		/// diagnostic control and the components before the base release. doCancelFromRelease does
		/// not use the observer cache, so this order is allowed.
		/// </summary>
		protected override void Release(bool disposing)
		{
			Log.Debug(this, "+OnRelease");

			ReleaseInternalObservers(disposing);

			// The edit sequence pending on editor was not accomplished.
			if (_bEditSequenceRunning)
			{
				doCancelFromRelease();
			}

			if(_CDiagDspCtrl != null)
				_CDiagDspCtrl.Release();

			base.ReleaseComponents(components);

			Log.Debug(this, "-OnRelease");
			base.Release(disposing);
		}
		#endregion

		#region Editor related membmers (code protected)

		/// <summary>
		/// Every SDK variable type gets a text box, because the value shown is status text.
		/// </summary>
		protected override IDeviceParameterValueEditor GetEditorByValueSdkType(SDKTYPELIBLib.enumSDKVariableType enValueSdkType)
		{
			return new CParamTextBox();
		}

		/// <summary>
		/// Each new editor is initialized without a parameter name. Real editors are wired for
		/// begin-edit and observer triggers; placeholders are not.
		/// </summary>
		protected override void ReplaceEditorControl(IDeviceParameterValueEditor pEditor)
		{
			base.ReplaceEditorControl(pEditor);
			pEditor.Initialize(ViewContainer, string.Empty);

			if (!(pEditor is CDeviceParameterValueEditorPlaceHolder))
			{
				pEditor.BeginEdit += new DeviceParameterBeginEditEventHandler(OnEditor_BeginEdit);
				pEditor.ValueObserverTriggered += OnValueObserverTriggeredNotify;
			}
		}

		/// <summary>
		/// Read mode detaches the value-change handler and recomputes the status. Write mode
		/// attaches the handler. The edit button shows Save in Write mode and Edit in every other
		/// mode.
		/// </summary>
		protected override void OnModeChanged(EnumDeviceParameterMode enMode)
		{
			if (!(Editor is CDeviceParameterValueEditorPlaceHolder))
			{
				switch (enMode)
				{
					case EnumDeviceParameterMode.Read:
						{
							Editor.ValueChanged -= new EventHandler(OnEditor_ValueChanged);
							SetStatus();
						}
						break;
					case EnumDeviceParameterMode.Write:
						{
							Editor.ValueChanged += new EventHandler(OnEditor_ValueChanged);
						}
						break;
				}
			}
			base.OnModeChanged(enMode);

			EditButton.Image = (enMode == EnumDeviceParameterMode.Write
				? CButtonImageResources.ButtonImages.Images[((int)CButtonImageResources.iconType.SaveBtn)]
				: CButtonImageResources.ButtonImages.Images[((int)CButtonImageResources.iconType.EditBtn)]);

			if (enMode == EnumDeviceParameterMode.Read)
			{
				// When the control had focus on returning to Read mode, focus is placed on the
				// editor.
				if ((Focused || ContainsFocus) && !(Editor is CDeviceParameterValueEditorPlaceHolder))
				{
					Editor.Focus();
				}
			}
		}

		/// <summary>
		/// Edit records the current value and starts the sequence. Save, Cancel and Help map to
		/// their handlers. The base handler runs afterwards for every button.
		/// </summary>
		protected override void OnButtonClick(object oSender, enumDeviceParameterButtonType enButtonType)
		{
			switch (enButtonType)
			{
				case enumDeviceParameterButtonType.Edit:
					{
						_oValueBeforeEdit = Editor.Value;
						doPreEdit();
					}
					break;
				case enumDeviceParameterButtonType.Save:
					{
						doSave();
					}
					break;
				case enumDeviceParameterButtonType.Cancel:
					{
						doCancel();
					}
					break;
				case enumDeviceParameterButtonType.Help:
					{
						doCallHelp();
					}
					break;
			}

			base.OnButtonClick(oSender, enButtonType);
		}

		#region IMenuElement Members

		/// <summary>
		/// The init string is not used; the call goes to the three-argument overload.
		/// </summary>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
		{
			(this as IMenuElement).Initialize(pViewContainer, strParameterName, strParentMenuName);
		}

		/// <summary>
		/// The parent menu name must be stored before the next overload runs, because
		/// EvaluateControlMode and StartInternalObservers read it.
		/// </summary>
		public void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
		{
			_strParentMenuName = strParentMenuName;

			Initialize(pViewContainer, strParameterName);
		}

		#endregion

		/// <summary>
		/// Setup order matters: the base and the parameter name first, then the help link, the
		/// observer tooltip and the view container handlers, then the mode evaluation, the editor,
		/// the observers (which set a UTF-16 string editor type) and finally the diagnostic
		/// control.
		/// </summary>
		public void Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			base.Initialize(pViewContainer);
			_strParameterName = strParameterName;
			InitHelpOnLabel();
			ShowObserversInfoOn(StatusIcon);

			Attach_Language_LockGUI_ConnectionState_EventHandlers();
			EvaluateControlMode();

			Editor.Initialize(pViewContainer, strParameterName);
			StartInternalObservers(this.ObserverManager, _strParameterName, _strParentMenuName);



			// The diagnostic control stays hidden and only supplies data. It is initialized with
			// the device-description data path plus a directory separator, the diagnostic XML and
			// schema file names and the SDK language. The view container, its SDK manager and the
			// DD information must all be non-null here.
			_CDiagDspCtrl = new CDiagDisplayControl();
			_CDiagDspCtrl.Visible = false;
			_CDiagDspCtrl.OnInnerSizeChanged += this.UpdateStatus;
			_CDiagDspCtrl.Initialize(ViewContainer
				, ViewContainer.SDKManager.DDInformation.DataPath + System.IO.Path.DirectorySeparatorChar
				, "diagnostic.xml"
				, "diagnostic_schema.xsd"
				, ViewContainer.SDKManager.DDInformation.LanguageIdentifier);

		}

		/// <summary>
		/// The new size is not used. When there is an active category, its localized label becomes
		/// the editor text and its header icon file becomes the status icon. Without a category
		/// nothing changes.
		/// </summary>
		private void UpdateStatus(System.Drawing.Size newSize)
		{
			VALVABEX.CCategoryData category = this._CDiagDspCtrl.GetHighestActiveCategory();
			if (category != null)
			{
				EditorValue = VALVABEX.CDiagDisplayControl.LangText(category.Label, this._CDiagDspCtrl.LangId);
				System.Drawing.Image img = System.Drawing.Image.FromFile(category.HeaderIcon);
				// When the categories do not report a good run, the text becomes the localized
				// empty string and the icon is redrawn greyed on a new bitmap of the same size.
				if (!this._CDiagDspCtrl.CatGoodRuns)
				{
					EditorValue = VALVABEX.CDiagDisplayControl.LangText("", this._CDiagDspCtrl.LangId);

					Bitmap bmp = new Bitmap(img.Width, img.Height);
					using (Graphics g = Graphics.FromImage(bmp))
						ControlPaint.DrawImageDisabled(g, img, 0, 0, Color.Transparent);
					img = bmp;
				}
				this.StatusIcon.Image = img;
			}
		}
		#endregion

		#region Non interface methods

		/// <summary>
		/// A non-empty name makes the control an edit-display element, which switches every SDK
		/// call to the edit-display variants.
		/// </summary>
		public string EditDisplayName
		{
			get
			{
				return _strEditDisplayName;
			}
			set
			{
				_strEditDisplayName = value;
			}
		}

		/// <summary>
		/// EvaluateControlMode reads bit 0x02 of this value.
		/// </summary>
		public Int32 HandlingByEditDisplay
		{
			get
			{
				return _iHandlingByEditDisplay;
			}
			set
			{
				_iHandlingByEditDisplay = value;
			}
		}

		#endregion

		#region Non UI methods

		/// <summary>
		/// Applies the menu element configuration and sets the images, rectangle shape and style of
		/// the three buttons. The edit button image follows the current mode, as in OnModeChanged.
		/// </summary>
		private void InitDefaultVisualStyle()
		{
			ApplyConfiguration(CDeviceParameterConfiguration.GetMenuElementParameterConfiguration());

			EditButton.Image = (Mode == EnumDeviceParameterMode.Write
				? CButtonImageResources.ButtonImages.Images[((int)CButtonImageResources.iconType.SaveBtn)]
				: CButtonImageResources.ButtonImages.Images[((int)CButtonImageResources.iconType.EditBtn)]);
			EditButton.BtnShape = ZenbeFen.GenericUI.Framework.Controls.emunType.BtnShape.Rectangle;
			EditButton.BtnStyle = ZenbeFen.GenericUI.Framework.Controls.emunType.XPStyle.OfficeXP;

			CancelButton.Image = CButtonImageResources.ButtonImages.Images[((int)CButtonImageResources.iconType.CancelBtn)];
			CancelButton.BtnShape = ZenbeFen.GenericUI.Framework.Controls.emunType.BtnShape.Rectangle;
			CancelButton.BtnStyle = ZenbeFen.GenericUI.Framework.Controls.emunType.XPStyle.OfficeXP;

			HelpButton.Image = CButtonImageResources.ButtonImages.Images[((int)CButtonImageResources.iconType.HelpBtn)];
			HelpButton.BtnShape = ZenbeFen.GenericUI.Framework.Controls.emunType.BtnShape.Rectangle;
			HelpButton.BtnStyle = ZenbeFen.GenericUI.Framework.Controls.emunType.XPStyle.OfficeXP;
		}

		/// <summary>
		/// Without a help file the label loses its link, so clicking it does nothing.
		/// </summary>
		private void InitHelpOnLabel()
		{
			if (ViewContainer != null)
			{
				if (ViewContainer.HelpFile == null || ViewContainer.HelpFile == string.Empty)
				{
					CCommonUsed.RemoveLinkLabelLinks(Label);
				}
			}
		}
		#endregion

		#region Language , LockGUI and ConnectionStatus methods

		private void Attach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if (ViewContainer != null)
			{
				ViewContainer.AddConnectionStatusChangedEventHandler(new SdkModuleConnectionStatusChangedEventHandler(OnConnectionStatusChanged));
				ViewContainer.AddLanguageChangedEventHandler(new SdkModuleLanguageChangedEventHandler(OnLanguageChanged));
				ViewContainer.AddLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
			}
		}

		/// <summary>
		/// New delegates built from the same instance and method compare equal, so these remove the
		/// handlers added in the attach method.
		/// </summary>
		private void Detach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if (ViewContainer != null)
			{
				ViewContainer.RemoveConnectionStatusChangedEventHandler(new SdkModuleConnectionStatusChangedEventHandler(OnConnectionStatusChanged));
				ViewContainer.RemoveLanguageChangedEventHandler(new SdkModuleLanguageChangedEventHandler(OnLanguageChanged));
				ViewContainer.RemoveLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
			}
		}

		#endregion

		#region Control mode changing methods

		private void EvaluateControlMode()
		{
			EvaluateControlMode(true);
		}

		/// <summary>
		/// Runs only outside Write mode, so an edit in progress keeps its mode. Modes other than
		/// Irrelevant become ReadOnly when the dataset is locked, when there is no role or no
		/// handling, or when a rule below applies. Otherwise the mode becomes Read.
		/// </summary>
		private void EvaluateControlMode(bool bEvaluateVisibility)
		{
			if (Mode != EnumDeviceParameterMode.Write)
			{
				if (Mode != EnumDeviceParameterMode.Irrelevant)
				{
					// The rules are: an edit-display element without bit 0x02, or a child of a
					// parent menu outside an edit display with bit 0x01 set. With the default
					// flags of 0x1, any menu child is therefore ReadOnly.
					if (_bIsDatasetLocked
					|| _enUserRole == ZenbeFen.GenericUI.Framework.enumUserRoleKind.None
					|| _enHandling == enumMenuElementParameterValueHandling.None
					|| (BelongsToEditDisplay && (HandlingByEditDisplay & 0x02) == 0x00
					    || !string.IsNullOrEmpty(_strParentMenuName) && !BelongsToEditDisplay && (_iMenuItemsExtFlags & 0x01) > 0))
					{
						Mode = EnumDeviceParameterMode.ReadOnly;
					}
					else
					{
						Mode = EnumDeviceParameterMode.Read;
					}
				}

				if (bEvaluateVisibility)
				{
					// The control is visible when the parameter name is empty or there is no
					// validity observer. Otherwise it needs to be valid with bit 0x04 clear. For
					// example, flags 0x5 on a valid parameter hide the control.
					bool bNewVisibility = ((Mode == EnumDeviceParameterMode.Irrelevant && _strParameterName == null)
									|| _strParameterName == string.Empty || _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.SD_ATTR_OBSVR_VALIDITY] == null
									? true
									: _bValidity ? (_iMenuItemsExtFlags & 0x04) == 0 : false);

					bool bTestNewVisibility = bNewVisibility;
					// Edit-display elements with bit 0x02 use their own rule: handling bit 0x02
					// must be set, and the parameter must be valid or have no validity observer.
					if (BelongsToEditDisplay && (HandlingByEditDisplay & 0x02) > 0)
					{
						bTestNewVisibility = (((Int32)_enHandling & 0x02) > 0
						&& (_pObserversCache[_strParameterName, enumSDKStdAttributeObserver.SD_ATTR_OBSVR_VALIDITY] == null | _bValidity));
					}

					if (Visible != bTestNewVisibility)
					{
						Visible = bTestNewVisibility;
					}
				}
			}
		}

		/// <summary>
		/// True when bit 0x01 of the menu item flags is set, which is the default.
		/// </summary>
		internal bool IsSetMenuItemsExtReadonlyFlag
		{
			get
			{
				return (_iMenuItemsExtFlags & 0x1) > 0;
			}
		}

		#endregion

		#region LanguageId changing event handlers

		/// <summary>
		/// Only the state is stored; nothing else reacts to the change here.
		/// </summary>
		private void OnConnectionStatusChanged(object oSender, CSdkModuleConnectionStatusChangedEventArgs eventArgs)
		{
			_enCurrentConnectionState = eventArgs.NewConnectionStatus;
		}

		private void OnLanguageChanged(object oSender, CSdkModuleLanguageChangedEventArgs eventArgs)
		{
			_strLanguageId = eventArgs.LanguageID;
		}

		#endregion

		#region LockGUI changing event handlers

		/// <summary>
		/// Edit-display elements ignore GUI lock changes. Locking disables the control. Unlocking
		/// enables it again and gives the editor focus if an edit sequence was running at the time
		/// of the lock.
		/// </summary>
		private void OnLockGuiChanged(object oSender, CSdkModuleLockGuiChangedEventArgs eventArgs)
		{
			if (!BelongsToEditDisplay)
			{
				_bGuiLocked = eventArgs.GuiLocked;
				if (_bGuiLocked)
				{
					_bWasFocusedBeforeLockGUI = _bEditSequenceRunning;

					Enabled = false;
				}
				else
				{
					Enabled = true;

					if (_bWasFocusedBeforeLockGUI)
					{
						_bWasFocusedBeforeLockGUI = false;
						if (Editor != null)
						{
							Editor.Focus();
						}
					}
				}
			}
		}

		#endregion

		#region Attribute observers methods

		/// <summary>
		/// For each of the label, help and validity attributes, an observer the manager returns is
		/// subscribed and cached. The kind is recorded even when no observer comes back. Nothing
		/// starts for an empty or null parameter name.
		/// </summary>
		private void StartInternalObservers(
			IObserverManager pObserverManager
			, string strParameterName
			, string strParentMenuName)
		{
			if (strParameterName != null && strParameterName != string.Empty)
			{
				// Label control attributes
				IObserver pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, enumSDKStdAttributeObserver.SD_ATTR_OBSVR_LABEL);
				if (pObserver != null)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnLabelObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				_alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.SD_ATTR_OBSVR_LABEL);

				// Help control attributes
				pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, enumSDKStdAttributeObserver.SD_ATTR_OBSVR_HELP);
				if (pObserver != null)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnHelpObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				_alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.SD_ATTR_OBSVR_HELP);

				// Validity control attributes
				pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, enumSDKStdAttributeObserver.SD_ATTR_OBSVR_VALIDITY);
				if (pObserver != null)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnValidityObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				_alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.SD_ATTR_OBSVR_VALIDITY);

				// The editor type is switched to a UTF-16 string only when observers were
				// requested.
				SetEditorValueSdkType(SDKTYPELIBLib.enumSDKVariableType.varStringType_UTF16);
			}
		}

		/// <summary>
		/// Disposes the observers that are disposable, then clears the cache and sets it to null.
		/// The null check makes a second call do nothing.
		/// </summary>
		private void ReleaseInternalObservers(bool bDisposing)
		{
			if (_pObserversCache != null)
			{
				foreach (IObserver pObserver in _pObserversCache)
				{
					if (pObserver is IDisposable)
					{
						((IDisposable)pObserver).Dispose();
					}
				}
				_pObserversCache.Clear();
				_pObserversCache = null;
			}
		}
		#endregion

		#region Attribute event handlers

		#region ATTR_OBSVR_LABEL

		/// <summary>
		/// Trims the new label and adds a trailing colon. For example, "Status" becomes "Status:",
		/// "Status:" stays as it is, and null gives an empty label without a colon.
		/// </summary>
		private void OnLabelObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				string strLabelText = e.NewValue != null ? e.NewValue.ToString().Trim() : string.Empty;
				if (strLabelText != string.Empty && !strLabelText.EndsWith(":"))
				{
					strLabelText += ":";
				}

				Label.Text = strLabelText;
			}
		}

		#endregion

		#region ATTR_OBSVR_HELP

		/// <summary>
		/// Falls back from the new value to the old value and then to the current help. The tooltip
		/// is updated only when the new text differs from the old one. A conversion failure is
		/// logged, and the fallback is kept.
		/// </summary>
		private void OnHelpObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			string strNewHelp = _strHelp;
			try
			{
				if (e.OldValue != null)
				{
					strNewHelp = e.OldValue.ToString();
				}
			}
			catch (Exception)
			{
				Log.Error(this, string.Format("Unable parse observed menu item help (tooltip). OldValue = {0}", e.OldValue));
			}

			string strObservedHelp = strNewHelp;
			try
			{
				if (e.NewValue != null)
				{
					strObservedHelp = e.NewValue.ToString();
				}
			}
			catch (Exception)
			{
				Log.Error(this, string.Format("Unable parse observed menu item help (tooltip). NewValue = {0}", e.NewValue));
			}

			if (strObservedHelp != strNewHelp)
			{
				_strHelp = strObservedHelp;
				SetTooltipToLabel(_strHelp);
			}
		}

		#endregion

		#region ATTR_OBSVR_VALIDITY

		/// <summary>
		/// Any non-zero number counts as valid. A failed conversion keeps the previous validity.
		/// The stored result is true only for the AccessTypeActLocDevByDD access type, and
		/// visibility is evaluated again afterwards.
		/// </summary>
		private void OnValidityObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			bool bValidity = _bValidity;
			try
			{
				if (e.OldValue != null)
				{
					bValidity = Convert.ToInt32(e.OldValue) != 0;
				}
			}
			catch (Exception)
			{
				Log.Error(this, string.Format("Unable parse observed validity. OldValue = {0}", e.OldValue));
			}

			bool bObservedValidity = bValidity;
			try
			{
				if (e.NewValue != null)
				{
					bObservedValidity = Convert.ToInt32(e.NewValue) != 0;
				}
			}
			catch (Exception)
			{
				Log.Error(this, string.Format("Unable parse observed validity. NewValue = {0}", e.NewValue));
			}

			_bValidity = bObservedValidity && ViewContainer.SdkAccessType == SDKTYPELIBLib.enumSDKAccessType.AccessTypeActLocDevByDD;
			EvaluateControlMode();
		}
		#endregion

		#endregion

		#region Other methods

		/// <summary>
		/// The help text is wrapped at 100 characters per line.
		/// </summary>
		private void SetTooltipToLabel(string strTooltip)
		{
			TooltipManager.SetToolTip(Label, CCommonUsed.WrapWords(strTooltip, _ciLabelTooltipMaxWidthInChars));
		}

		private bool BelongsToEditDisplay
		{
			get
			{
				return EditDisplayName != null && EditDisplayName != string.Empty;
			}
		}

		#region Status icon methods

		/// <summary>
		/// Without an explicit status, the status comes from the cached threshold observer when
		/// there is one; otherwise the current status is kept.
		/// </summary>
		private void SetStatus()
		{
			SetStatus(string.Empty, true);
		}

		private void SetStatus(string strTooltip)
		{
			SetStatus(strTooltip, true);
		}

		private void SetStatus(string strTooltip, bool bConcatenateWithDefaultTooltip)
		{
			enumDeviceParameterStatusIconType enObservedStatus = _enStatus;
			if (_pObserversCache != null && _strParameterName != null && _strParameterName != string.Empty)
			{
				IObserver pObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.SD_ATTR_OBSVR_OEVMOST_TRSHLD];
				if (pObserver != null)
				{
					enObservedStatus = ParseObservedStatus(pObserver.Value);
				}
			}

			SetStatus(enObservedStatus, strTooltip, bConcatenateWithDefaultTooltip);
		}

		private void SetStatus(enumDeviceParameterStatusIconType enStatus)
		{
			SetStatus(enStatus, string.Empty, true);
		}

		/// <summary>
		/// Puts the enum member's description in front of the tooltip. For example, a description D
		/// with tooltip "x" gives "D x", and an empty tooltip gives "D". A status whose index is
		/// beyond the image list has its tooltip cleared instead.
		/// </summary>
		private void SetStatus(
			enumDeviceParameterStatusIconType enStatus
			, string strTooltip
			, bool bConcatenateWithDefaultTooltip)
		{
			if (bConcatenateWithDefaultTooltip)
			{
				var enumType = enStatus.GetType();
				var memInfo = enumType.GetMember(enStatus.ToString());
				if (memInfo != null)
				{
					var attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
					if (attributes.Length > 0)
					{
						strTooltip = string.Format("{0}{1}{2}"
							, ((attributes[0]) as DescriptionAttribute).Description
							, strTooltip != null && strTooltip.Length > 0 ? " " : ""
							, strTooltip);
					}
				}
			}

			_enStatus = enStatus;
			if ((int)enStatus < _imglStatusIcon.Images.Count)
			{
				_ttmToolTip.SetToolTip(this.StatusIcon, strTooltip);
			}
			else
			{
				TooltipManager.SetToolTip(this.StatusIcon, "");
			}
		}

		/// <summary>
		/// Parses the observed value by its string form into an SDK observer status and maps that
		/// to an icon type. Null input, unsupported or wrong statuses and parse failures all keep
		/// the current status.
		/// </summary>
		private enumDeviceParameterStatusIconType ParseObservedStatus(object oSdkStatus)
		{
			enumDeviceParameterStatusIconType enStatus = _enStatus;

			if (oSdkStatus != null)
			{
				try
				{
					enumSDKObserverStatusType enObservedStatus = (enumSDKObserverStatusType)Enum.Parse(typeof(enumSDKObserverStatusType), oSdkStatus.ToString());
					switch (enObservedStatus)
					{
						case enumSDKObserverStatusType.OSTATUS_NORM:
						case enumSDKObserverStatusType.OSTATUS_ALERT:
							{
								enStatus = enumDeviceParameterStatusIconType.Default;
							}
							break;
						case enumSDKObserverStatusType.OSTATUS_ERR:
							{
								enStatus = enumDeviceParameterStatusIconType.Error;
							}
							break;
						case enumSDKObserverStatusType.OSTATUS_LOW:
						case enumSDKObserverStatusType.OSTATUS_HIGH:
						case enumSDKObserverStatusType.OSTATUS_VERYHIGH:
							{
								enStatus = enumDeviceParameterStatusIconType.InvalidOrEmpty;
							}
							break;
						case enumSDKObserverStatusType.OSTATUS_VERYLOW:
							{
								enStatus = enumDeviceParameterStatusIconType.Warning;
							}
							break;
						case enumSDKObserverStatusType.OSTATUS_CRITICAL:
							{
								enStatus = enumDeviceParameterStatusIconType.WarningError;
							}
							break;

						case enumSDKObserverStatusType.OSTATUS_NONE:
						case enumSDKObserverStatusType.OSTATUS_SKIP:
						case enumSDKObserverStatusType.OSTATUS_LOGFUNC:
							{
								enStatus = enumDeviceParameterStatusIconType.None;
							}
							break;

						case enumSDKObserverStatusType.OSTATUS_USREXIT:
						case enumSDKObserverStatusType.OSTATUS_WRN:
						case enumSDKObserverStatusType.OSTATUS_LAST:
						case enumSDKObserverStatusType.OSTATUS_UNKNOWN:
							{
								Log.Error(this, string.Format("Unsupported status is received: {0}", enObservedStatus));
							}
							break;
						case enumSDKObserverStatusType.OSTATUS_STATUS:
							{
								Log.Error(this, string.Format("Wrong status is received: {0}", enObservedStatus));
							}
							break;
						// Values outside the listed cases, such as an undefined number, show as
						// InvalidOrEmpty.
						default:
							{
								enStatus = enumDeviceParameterStatusIconType.InvalidOrEmpty;
								Log.Error(this, string.Format("Unknown status is received: {0}", enObservedStatus));
							}
							break;
					}
				}
				catch (Exception eExc)
				{
					Log.Error(this, string.Format("Unable parse observed status. NewValue = {0}", oSdkStatus), eExc);
				}
			}

			return enStatus;
		}
		#endregion

		#region Observers info methods

		/// <summary>
		/// Adds the mouse-enter handler only when the configuration asks for data info in tooltips
		/// and the tooltip manager can extend the control.
		/// </summary>
		private void ShowObserversInfoOn(Control pControl)
		{
			if (_pDevParmConfig != null && _pDevParmConfig.ReportDataInfoToTooltip && TooltipManager.CanExtend(pControl))
			{
				pControl.MouseEnter += new EventHandler(ObserversInfoControl_MouseEnter);
			}
		}

		/// <summary>
		/// Tabs are replaced by four spaces in the tooltip text.
		/// </summary>
		private void ObserversInfoControl_MouseEnter(object sender, System.EventArgs e)
		{
			TooltipManager.SetToolTip(sender as Control, this.GetObserversInfo().Replace("\t", "    "));
		}

		#region IReleasable Members

		/// <summary>
		/// Builds a text report with the names, the lock state, the role, and one line per
		/// requested observer. Each line has a + or - marker, the callback count and the value,
		/// with string values wrapped at 100 characters. Status observers are looked up under the
		/// parent menu name. A module-control editor adds its own report at the end.
		/// </summary>
		public override String GetObserversInfo()
		{
			const Int32 ciMaxLength = 100;
			StringBuilder sb = new StringBuilder();
			sb.Append("---MenuElementParameter---\n");
			sb.AppendFormat("Parameter Name: {0}\n", this._strParameterName);
			sb.AppendFormat("Paren Menu Name: {0}\n", this._strParentMenuName);
			sb.AppendFormat("Dataset Lock: {0}\n", this._bIsDatasetLocked ? "Yes" : "No");
			sb.AppendFormat("User Role: {0}\n", this._enUserRole);
			sb.Append("Observers:\n");
			foreach (enumSDKStdAttributeObserver enType in _alRequiredInternalObservers)
			{
				IObserver pObserver = _pObserversCache[((enType != enumSDKStdAttributeObserver.SD_ATTR_OBSVR_STATUS)
								? this._strParameterName
								: this._strParentMenuName), enType];
				sb.AppendFormat("\t{0}[{1}] {2} observer: {3}\n", (pObserver != null ? "+" : "-"), (pObserver != null ? pObserver.CallbackCont : 0), enType, (pObserver != null && pObserver.Value != null ? (pObserver.Value.GetType() == typeof(String) ? CCommonUsed.WrapWords((String)pObserver.Value, ciMaxLength) : pObserver.Value) : ""));
			}

			if (Editor is CModuleControl)
			{
				sb.Append(((CModuleControl)Editor).GetObserversInfo());
			}

			return sb.ToString();
		}
		#endregion
		#endregion
		#endregion
	}
}
