/*
 * Shows one SDK menu method as a button in a Windows Forms parameter row and runs it through an
 * asynchronous enter, execute and exit sequence. Initialize stores the parameter and parent menu
 * names, swaps in a method button editor, and hooks the view container's connection, language and
 * GUI-lock events. It then evaluates the mode and starts observers, whose values update the label,
 * the tooltip and the fields that EvaluateControlMode combines into Mode and Visible. A click or
 * Enter calls EnterMenuObject, and each async callback starts the next step until the exit
 * callback clears _bEditSequenceRunning. Release disposes the cached observers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;

using BrinoLin.Infrastructure.Logging;
using SDKTYPELIBLib;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.MenuElementParameter.Editors;

namespace ZenbeFen.GenericUI.MenuElementParameter
{
	/// <summary>
	/// Parameter row whose editor is a CMethodButton; it has no value editing and only triggers the
	/// method.
	/// </summary>
	public class CMenuElementMethod : CDeviceParameter, IMenuElement
	{
		/// <summary>
		/// Column width used by WrapWords for the help tooltip and for string values in the
		/// observer info text.
		/// </summary>
		private const int					_ciLabelTooltipMaxWidthInChars = 100;

		#region M E M B E R S

		private System.ComponentModel.IContainer	components				= null;

		/// <summary>
		/// Set only by OnConnectionStatusChanged.
		/// </summary>
		private enumSDKConnectionState				_enCurrentConnectionState	= enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED;
		/// <summary>
		/// Set only by OnLanguageChanged.
		/// </summary>
		private string								_strLanguageId				= "en";
		/// <summary>
		/// Mirrors the last GUI-lock event; OnLockGuiChanged uses it to enable or disable the whole
		/// control.
		/// </summary>
		private bool								_bGuiLocked					= false;

		private string								_strParentMenuName			= string.Empty;
		private string								_strParameterName			= string.Empty;
		private string								_strEditDisplayName			= string.Empty;

		private object								_oHelpSyncAccessObject		= new object();
		/// <summary>
		/// Observers started by StartInternalObservers, looked up by name and attribute type.
		/// ReleaseInternalObservers sets this field to null.
		/// </summary>
		private CObserverCollection					_pObserversCache			= new CObserverCollection();

		private string								_strHelp					= string.Empty;
		private bool								_bValidity					= true;
		/// <summary>
		/// Starts with the ReadOnly bit set, so IsSetMenuItemsExtReadonlyFlag is true until the
		/// parent menu observer reports real flags.
		/// </summary>
		private int									_iMenuItemsExtFlags			= (int)CCommonUsed.enumMenuItemsExtFlagsMask.ReadOnly;
		/// <summary>
		/// Starts locked, so the first EvaluateControlMode gives ReadOnly until the dataset lock
		/// observer reports a zero value.
		/// </summary>
		private bool								_bIsDatasetLocked			= true;
		private enumUserRoleKind					_enUserRole					= enumUserRoleKind.Undefined;
		/// <summary>
		/// Records at GUI-lock time whether a method sequence was running, so focus can go back to
		/// the button on unlock.
		/// </summary>
		private bool								_bWasFocusedBeforeLockGUI	= false;
		/// <summary>
		/// True from the start of EnterMenuObject until the sequence ends; while it is set, further
		/// clicks are ignored.
		/// </summary>
		private bool								_bEditSequenceRunning		= false;

		/// <summary>
		/// Attribute types that were requested, whether or not an observer was found;
		/// GetObserversInfo reports on each of them.
		/// </summary>
		private ArrayList							_alRequiredInternalObservers = new ArrayList();

		#endregion

		#region C O N S T R U C T O R S

		public CMenuElementMethod()
		{
			// Logging is initialized before designer setup and styling, which may already log.
			BrinoLin.Infrastructure.Logging.Log.Initialize();
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			// Applies the method-element configuration and hides the controls a method row does
			// not use.
			InitDefaultVisualStyle();
			
		}

		//Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			// Handlers are only detached on an explicit dispose, not from a finalizer.
			if (disposing)
			{
				// Removes the three view container handlers attached in Initialize.
				this.Detach_Language_LockGUI_ConnectionState_EventHandlers();

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		
		#region D E S I G N E R   S U P P O R T

		//This method is required for Windows.Forms Designer support.
		private void InitializeComponent()
		{
			this.Name = "CMenuElementMethod";
		}

		//This is default initialization methord which can`t be used outside code
		//and that's why it forwards work to its analog which can be used outside.
		public override void Initialize(IViewContainer pViewContainer)
		{
			// With an empty parameter name, StartInternalObservers does nothing, so no observers
			// are attached on this path.
			Initialize(pViewContainer, string.Empty);
		}

		#endregion

		#region R E L E A S E

		protected override void Release(bool disposing)
		{
			BrinoLin.Infrastructure.Logging.Log.Debug(this, "+OnRelease");

			// Observers are disposed before components, and base.Release runs last.
			ReleaseInternalObservers(disposing);
			ReleaseComponents(this.components);

			BrinoLin.Infrastructure.Logging.Log.Debug(this, "-OnRelease");
			base.Release(disposing);
		}

		#endregion

		#region VPC V I R T U A L   A P I

		/// <summary>
		/// The SDK variable type is ignored; a method row always uses a method button.
		/// </summary>
		protected override IDeviceParameterValueEditor GetEditorByValueSdkType(enumSDKVariableType enValueSdkType)
		{
			return new CMethodButton();
		}


		protected override void OnModeChanged(EnumDeviceParameterMode enMode)
		{
			// Applies the base style first; the help button and editor are then adjusted for the
			// mode.
			base.ApplyModeStyle(enMode);

			switch (enMode)
			{
				case EnumDeviceParameterMode.BrowseOnly:
					// Only BrowseOnly hides the help button; the other modes leave its visibility
					// as it is.
					this.HelpButton.Visible = false;
					break;
				case EnumDeviceParameterMode.ReadOnly:
					break;
				case EnumDeviceParameterMode.Editable:
					break;
				case EnumDeviceParameterMode.Edit:
					break;
			}

			SetEditorStateByControlMode(this.Editor, enMode);
			// Positions of controls that depend on other controls must be recalculated after
			// visibility changes.
			PerformElementsLayout();//ensures that subrelative controls will be placed corectly
		}


		protected override void SetEditorStateByControlMode(IDeviceParameterValueEditor pEditor, EnumDeviceParameterMode enMode)
		{
			if (null != pEditor)
			{
				// Editable is always set; ReadOnly alone decides whether
				// OnExecuteMethod_ButtonClick will start the method.
				pEditor.Editable = true;
				switch (enMode)
				{
					case EnumDeviceParameterMode.BrowseOnly:
					case EnumDeviceParameterMode.ReadOnly:
						pEditor.ReadOnly = true;
						break;
					case EnumDeviceParameterMode.Editable:
						pEditor.ReadOnly = false;
						break;
					case EnumDeviceParameterMode.Edit:
						pEditor.ReadOnly = false;
						break;
					default:
						break;
				}
			}
		}


		protected override void OnButtonClick(object oSender, enumDeviceParameterButtonType enButtonType)
		{
			// Every button type falls through to the base handling; nothing is specific to methods
			// here.
			switch (enButtonType)
			{
				case enumDeviceParameterButtonType.Edit:
					break;
				case enumDeviceParameterButtonType.Cancel:
					break;
				case enumDeviceParameterButtonType.Confirm:
					break;
				case enumDeviceParameterButtonType.Help:
					break;
				default:
					break;
			}
			base.OnButtonClick(oSender, enButtonType);
		}


		protected override bool ProcessDialogKey(Keys keyData)
		{
			bool				bResult;
			switch (keyData)
			{
				// Enter runs the method directly and returns true, so the base never sees the key.
				// The same read-only and running checks apply as for a click.
				case Keys.Enter:
					bResult = true;
					OnExecuteMethod_ButtonClick(Editor, EventArgs.Empty);
					break;
				default:
					bResult = base.ProcessDialogKey(keyData);
					break;
			}
			return bResult;
		}

		#endregion

		#region S D K   I N T E R F A C E
		/// <summary>
		/// Explicit interface form; strInitString is ignored.
		/// </summary>
		void IMenuElement.Initialize ( IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString )
		{
			((IMenuElement)this).Initialize ( pViewContainer, strParameterName, strParentMenuName );
		}

		public void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
		{
			// Stored before the two-argument overload runs, because EvaluateControlMode and
			// StartInternalObservers read it there.
			_strParentMenuName		= strParentMenuName;
			Initialize(pViewContainer, strParameterName);
		}

		public void Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			// Base initialization runs first; the steps below read ViewContainer, Editor and
			// ObserverManager.
			base.Initialize(pViewContainer);

			_strParameterName		= strParameterName;

			InitHelpOnLabel();
			// The editor is replaced before the ValueChanged subscription below, so the handler
			// goes onto the new button.
			this.ReplaceEditorControl(new CMethodButton());

			#region DEBUGGING
			// Adds the observer-info tooltip on hover when the configuration asks for it.
			ShowObserversInfoOn(this);
			#endregion

			// The editor's ValueChanged event is the trigger that starts the method sequence.
			base.Editor.ValueChanged += new EventHandler(OnExecuteMethod_ButtonClick);

			Attach_Language_LockGUI_ConnectionState_EventHandlers();
			// Runs with the default field values, which give ReadOnly because _bIsDatasetLocked
			// starts true.
			EvaluateControlMode();


			// Observers start last; their callbacks call EvaluateControlMode, which needs the
			// names and handlers set above.
			StartInternalObservers(ObserverManager,
									_strParameterName,
									_strParentMenuName);
		}


		/// <summary>
		/// A non-empty value makes BelongsToEditDisplay true, which exempts the row from the parent
		/// menu's ReadOnly flag.
		/// </summary>
		public string EditDisplayName
		{
			get
			{
				return ( _strEditDisplayName );
			}
			set
			{
				_strEditDisplayName = value;
			}
		}


		/// <summary>
		/// Always reads 0; the setter discards its value.
		/// </summary>
		public int HandlingByEditDisplay
		{
			set
			{	// EditDisplay specific attribute
				// not used for GenericUI
			}
			get
			{	// EditDisplay specific attribute
				// not used for GenericUI
				return ( 0 );
			}
		}

		#endregion

		#region GUI INITIALIZATION
		private void InitDefaultVisualStyle()
		{
			// Configuration is applied first, so the visibility and button settings below override
			// it.
			ApplyConfiguration(CDeviceParameterConfiguration.GetMenuElementMethodConfiguration());
			this.StatusIcon.Visible = false;
			this.SourceIcon.Visible = false;
			this.Unit.Visible		= false;
			this.EditButton.Visible = false;
			this.CancelButton.Visible = false;
			this.HelpButton.Image	= CButtonImageResources.ButtonImages.Images[1];
			this.HelpButton.BtnShape= ZenbeFen.GenericUI.Framework.Controls.emunType.BtnShape.Rectangle;
			this.HelpButton.BtnStyle= ZenbeFen.GenericUI.Framework.Controls.emunType.XPStyle.FlatOnOff;
		}


		private void InitHelpOnLabel()
		{
			// beware - ViewContainer.HelpFile may possibly be empty here
			if ( ( null != ViewContainer ) && ( ViewContainer.HelpFile == string.Empty ) )
			{
				// With no help file, the label's links are removed, so it no longer acts as a help
				// link.
				CCommonUsed.RemoveLinkLabelLinks(Label);
			}
		}

		#endregion

		#region A U X I L I A R Y   M E T H O D S

		#region ConnectionSetting

		private void Attach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if (null != ViewContainer)
			{
				// Each handler only stores the new state in a field; OnLockGuiChanged also enables
				// or disables the control.
				ViewContainer.AddConnectionStatusChangedEventHandler(new SdkModuleConnectionStatusChangedEventHandler(this.OnConnectionStatusChanged));
				ViewContainer.AddLanguageChangedEventHandler(new SdkModuleLanguageChangedEventHandler(this.OnLanguageChanged));
				ViewContainer.AddLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(this.OnLockGuiChanged));
			}
		}

		private void Detach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if (null != ViewContainer)
			{
				ViewContainer.RemoveConnectionStatusChangedEventHandler(new SdkModuleConnectionStatusChangedEventHandler(this.OnConnectionStatusChanged));
				ViewContainer.RemoveLanguageChangedEventHandler(new SdkModuleLanguageChangedEventHandler(this.OnLanguageChanged));
				ViewContainer.RemoveLockGuiChangedEventHandler(new SdkModuleLockGuiChangedEventHandler(this.OnLockGuiChanged));
				}
		}

		private void EvaluateControlMode()
		{
			// ReadOnly if the dataset is locked, or the user role is Observer, or a parent menu is
			// set and the row is not in an edit display and the ReadOnly flag is set. Example:
			// parent "M", empty EditDisplayName and flags with the ReadOnly bit give ReadOnly even
			// with the dataset unlocked.
			if (_bIsDatasetLocked || _enUserRole == enumUserRoleKind.Observer ||
				(((null != _strParentMenuName) && (string.Empty != _strParentMenuName)) &&
				 !BelongsToEditDisplay &&
				 IsSetMenuItemsExtReadonlyFlag))
			{
				Mode = EnumDeviceParameterMode.ReadOnly;
			}
			else
			{
				Mode = EnumDeviceParameterMode.Editable;
			}

			// Visible when the parameter is valid and the Hidden bit is clear, or when no validity
			// observer is cached for this parameter. Example: flags with Hidden set but no
			// validity observer still leave the row visible.
			base.Visible = (_bValidity && ((_iMenuItemsExtFlags & (int)CCommonUsed.enumMenuItemsExtFlagsMask.Hidden) == 0x0)
							|| (_pObserversCache[_strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY] == null)
							);
		}

		internal bool IsSetMenuItemsExtReadonlyFlag
		{
			get
			{
				// True when any bit of the ReadOnly mask is set in the current flags.
				return ((this._iMenuItemsExtFlags & (int)CCommonUsed.enumMenuItemsExtFlagsMask.ReadOnly) > 0x0);
			}
		}

		private void OnConnectionStatusChanged(object oSender, CSdkModuleConnectionStatusChangedEventArgs eventArgs)
		{
			_enCurrentConnectionState = eventArgs.NewConnectionStatus;
		}


		private void OnLanguageChanged(object oSender, CSdkModuleLanguageChangedEventArgs eventArgs)
		{
			_strLanguageId = eventArgs.LanguageID;
		}


		private void OnLockGuiChanged(object oSender, CSdkModuleLockGuiChangedEventArgs eventArgs)
		{
			_bGuiLocked = eventArgs.GuiLocked;
			// On lock, the control remembers whether a sequence was running at that moment and
			// then disables itself.
			if (_bGuiLocked)
			{
				_bWasFocusedBeforeLockGUI = _bEditSequenceRunning;
				Enabled = false;
			}
			else
			{
				Enabled = true;
				// On unlock, focus returns to the button only if a sequence was running when the
				// lock began, and the flag is reset.
				if (_bWasFocusedBeforeLockGUI)
				{
					_bWasFocusedBeforeLockGUI = false;
					if (null != Editor)
					{
						Editor.Focus();
					}
				}
			}
		}

		#endregion //ConnectionSetting

		#region SDK Method handling

		// sent by method button -> initiate method execution sequence
		private void OnExecuteMethod_ButtonClick(object sender, EventArgs e)
		{
			// A read-only editor means the method must not run, for a click as well as for Enter.
			if ((null != ViewContainer) && (null != Editor) && !Editor.ReadOnly)
			{
				// Prevents a second click or Enter from starting an overlapping sequence while one
				// is in progress.
				if (!_bEditSequenceRunning)
				{
					_bEditSequenceRunning = true;
					// Asynchronous enter step; OnEnterMenuObject_AsyncStatusChanged receives each
					// status change for it.
					CSdkAsyncStatusHelper.EnterMenuObject(ViewContainer.SDKManager,
															SdkAccessType,
															_strParameterName,
															_strParentMenuName,
															new EventHandler(this.OnEnterMenuObject_AsyncStatusChanged),
															this);
				}
			}
		}

		// SDK: async status changed callback for EnterMenuObject
		private void OnEnterMenuObject_AsyncStatusChanged(object sender, System.EventArgs e)
		{
			CSdkAsyncStatus pStatus = sender as CSdkAsyncStatus;

			// Abort, cancel, failure and unknown statuses end the sequence here without an exit
			// call; success moves on to execution.
			switch (pStatus.Status)
			{
				case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
					Log.Error (null, String.Format ("Entering to object {0}.{1} is cancelled.", _strParentMenuName, _strParameterName));
					_bEditSequenceRunning = false;
					break;

				// The running flag stays set; OnExecuteMenuObject_AsyncStatusChanged takes over
				// from here.
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
					// Execute:
					CSdkAsyncStatusHelper.ExecuteMenuObject(ViewContainer.SDKManager,
															SdkAccessType,
															_strParameterName,
															_strParentMenuName,
															null,	// null indicates: execute without parameters
															new EventHandler(this.OnExecuteMenuObject_AsyncStatusChanged),
															this);
					break;


				case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
					Log.Error(null, String.Format("Failed to enter object {0}.{1}.", _strParentMenuName, _strParameterName), new Exception(pStatus.ErrorInformation));
					_bEditSequenceRunning = false;
					break;

				// Intermediate statuses change nothing; the sequence stays running until a later
				// status arrives.
				case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
					break;

				case enumSDKAsyncStatus.enSDKAsyncStatus_Invalid:
				default:
					Log.Error(null, String.Format("The '{0}' status value is not supported.", pStatus.Status));
					_bEditSequenceRunning = false;
					break;
			}
		}


		// SDK: async status changed callback (for executing a menu parameter)
		private void OnExecuteMenuObject_AsyncStatusChanged(object sender, EventArgs e)
		{
			// Callbacks that arrive after disposal or release, or when no sequence is running, are
			// ignored.
			if (!Disposing && !IsDisposed && !Released && _bEditSequenceRunning)
			{
				CSdkAsyncStatus pStatus = sender as CSdkAsyncStatus;
				// Every status except pending or ignored, successful or not, leads to
				// ExitMenuObject below.
				bool bFinalize = true;

				switch (pStatus.Status)
				{
					case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
					case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
						bFinalize = false;
						break;

					case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
					case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
						Log.Error(null, String.Format("Executing of object {0}.{1} is cancelled.", _strParentMenuName, _strParameterName));
						break;

					case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
						string errorInformation = pStatus.ErrorInformation;
						// A null or empty error text is replaced by a generic message for the
						// message box; the log keeps the original text.
						if ((errorInformation == null) || (errorInformation == String.Empty))
						{
							errorInformation = "User action failed.";
						}

						CCommonUsed.ShowSdkErrorMessageBox(ViewContainer.SDKManager, ViewContainer.SdkModuleID, errorInformation);
						Log.Error(null, String.Format("Failed to execute method {0}.{1}", _strParentMenuName, _strParameterName), new Exception(pStatus.ErrorInformation));

						break;

					case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
					case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
						break;

					default:
						Log.Error(null, String.Format("The '{0}' status value is not supported.", pStatus.Status));
						break;
				}

				// ViewContainer is checked again because ExitMenuObject needs its SDK manager.
				if (bFinalize && (null != ViewContainer))
				{
					CSdkAsyncStatusHelper.ExitMenuObject(ViewContainer.SDKManager,
														 SdkAccessType,
														 _strParameterName,
														 _strParentMenuName,
														 new EventHandler(this.OnExitMenuObject_AsyncStatusChanged),
														 this);
				}
			}
		}


		// SDK: async status changed callback for ExitMenuObject
		private void OnExitMenuObject_AsyncStatusChanged(object sender, System.EventArgs e)
		{
			CSdkAsyncStatus pStatus = sender as CSdkAsyncStatus;
			// Only final statuses clear the running flag; pending and ignored wait for a later
			// callback.
			bool bFinalize = false;

			switch (pStatus.Status)
			{
				case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
					Log.Error(null, String.Format("Failed to exit from object {0}.{1}.", _strParentMenuName, _strParameterName), new Exception(pStatus.ErrorInformation));
					bFinalize = true;
					break;

				case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
					break;

				case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
					Log.Error(null, String.Format("Exiting from object {0}.{1} is cancelled.", _strParentMenuName, _strParameterName));
					bFinalize = true;
					break;

				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
					bFinalize = true;
					break;

				case enumSDKAsyncStatus.enSDKAsyncStatus_Invalid:
				default:
					Log.Error(null, String.Format("The '{0}' status value is not supported.", pStatus.Status));
					bFinalize = true;
					break;
			}

			if (bFinalize)
			{
				// The sequence is finished, so a new click or Enter is accepted again.
				_bEditSequenceRunning = false;
			}
		}

		#endregion


		#region Observers Evaluation
		private void StartInternalObservers(IObserverManager pObserverManager, string strParameterName, string strParentMenuName)
		{
			// With no parameter name, no observers are created, so the label, help and validity
			// stay at their defaults.
			if ((null != strParameterName) && (string.Empty != strParameterName))
			{
				IObserver					pObserver;

				// For each attribute the observer is subscribed and cached only if the manager
				// returns one. The attribute type is recorded either way for GetObserversInfo.
				pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, enumSDKStdAttributeObserver.eSDK_TEXT);
				if (null != pObserver)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(this.OnLabelObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				_alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.eSDK_TEXT);

				pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP);
				if (null != pObserver)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(this.OnHelpObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				_alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_HELP);


				pObserver = pObserverManager.GetObserver(SdkAccessType, strParameterName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY);
				if (null != pObserver)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler (this.OnValidityObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				_alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY);


				// The menu items observer is keyed on the parent menu name, which is why
				// GetObserversInfo looks it up by that name.
				if ((null != strParentMenuName) && (string.Empty != strParentMenuName))
				{
					pObserver = pObserverManager.GetObserver(SdkAccessType, strParentMenuName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT);
					if (null != pObserver)
					{
						pObserver.ValueCnanged += new ObserverValueChangedEventHandler(this.OnParentMenuObserver_ValueCnanged);
						_pObserversCache.Add(pObserver);
					}
					_alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT);
				}

				// The dataset lock and user level observers use offline access and are not added
				// to _alRequiredInternalObservers, so the observer info does not list them.
				pObserver = pObserverManager.GetObserver(enumSDKAccessType.enumSdkAccessOffline,											
					"__DDC__DATASETLOCKSTATE",
					enumSDKStdAttributeObserver.eSDK_VALUE);
				if (null != pObserver)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(this.OnDatasetLockObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}

				pObserver = pObserverManager.GetObserver(enumSDKAccessType.enumSdkAccessOffline,
					"__DDC__FDTUserLevel",
					enumSDKStdAttributeObserver.eSDK_VALUE);
				if (null != pObserver)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(this.OnUserRoleObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
			}
		}

		private void ReleaseInternalObservers(bool bDisposeing)
		{
			// Observers are disposed only on an explicit dispose; in every case the cache
			// reference is set to null.
			if (bDisposeing && (null != _pObserversCache))
			{
				foreach (IObserver pObserver in _pObserversCache)
				{
					if (pObserver is IDisposable)
					{
						((IDisposable)pObserver).Dispose();
					}
				}
				_pObserversCache.Clear();
			}
			_pObserversCache = null;
		}

		private void OnLabelObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{                
                // Trims the text and adds a colon when missing. Example: "Reset " gives "Reset:",
                // "Reset:" stays as it is, and null gives an empty label with no colon.
                string label = ( e.NewValue != null )    ? e.NewValue.ToString().Trim() : string.Empty;
                if ( label != string.Empty && !label.EndsWith(":") )
                {
                    label += ":";
                }
                Label.Text = label;
			}
		}

		private void OnHelpObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				// A null value clears the help text; the text is shown as a wrapped tooltip on the
				// label.
				_strHelp = (null == e.NewValue) ? string.Empty : e.NewValue.ToString();
				SetTooltipToLabel(_strHelp);
			}
		}

		private void OnValidityObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// Null values are ignored. Any non-zero number means valid, and a value that cannot be
			// parsed keeps the previous validity but still re-evaluates the mode.
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) && (null != e.NewValue))
			{
				try
				{
					_bValidity = !(Convert.ToInt32(e.NewValue) == 0x0);
				}
				catch (Exception)
				{
					Log.Error(this, String.Format("Unable parse observed validity. NewValue = {0}", e.NewValue));
				}
				EvaluateControlMode();
			}
		}

		// SDK observed value :
		private void OnParentMenuObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// Expects a two-dimensional table with at least one row and three columns: column 0
			// holds item names and column 1 their flags. Example: a row {"Param", 5, ...} sets the
			// flags to 5 for parameter "Param".
			bool found = false;

			if ((e.NewValue != null) && e.NewValue is Array)
			{
				Array tabledefinition = (Array)e.NewValue;
				if ((tabledefinition != null) && tabledefinition.Rank > 1 && tabledefinition.GetLength(1) > 2 && tabledefinition.GetLength(0) > 0)
				{
					for (int i = 0; i < tabledefinition.GetLength(0); i++)
					{
						object name = tabledefinition.GetValue(i, 0);
						if ((name != null) && (name.ToString() == _strParameterName))
						{
							object ext = tabledefinition.GetValue(i, 1);
							// A null flag cell stops the search with found still false, so the
							// flags are reset below.
							if (ext == null)
								break;
							try
							{
								_iMenuItemsExtFlags = Convert.ToInt32(ext);
								found = true;
							}
							catch (System.Exception ex)
							{
								Log.Error(this,
										  String.Format("HandleObservedMenuItemsExt: sdkAOMenuItemsExt for {0} parameter failed (value:{1})",
														_strParentMenuName, e.NewValue.ToString()),
										  ex);
							}
							// Only the first row whose name matches is used.
							break;
						}
					}
				}
			}
			// A missing row, a null cell or a conversion error resets the flags to ReadOnly. A
			// conversion error is therefore logged twice.
			if (!found)
			{
				_iMenuItemsExtFlags = (int)CCommonUsed.enumMenuItemsExtFlagsMask.ReadOnly;
				Log.Error(this, String.Format("HandleObservedMenuItemsExt: invalid value received for parameter={0}", _strParameterName));
			}

			EvaluateControlMode();
		}

		private void OnDatasetLockObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			try
			{
				if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
				{
					// Convert.ToInt32 turns null into 0, so a null value unlocks the dataset; any
					// non-zero number locks it.
					bool bNewLockState = (Convert.ToInt32(e.NewValue) != 0x0);
					// The mode is re-evaluated only on a real change; a parse error is logged and
					// keeps the old state.
					if (_bIsDatasetLocked != bNewLockState)
					{
						_bIsDatasetLocked = bNewLockState;
						EvaluateControlMode();
					}
				}
			}
			catch (Exception)
			{
				Log.Error(this, String.Format("Unable parse observed dataset lock status. NewValue = {0}", e.NewValue));
			}
		}

		private void OnUserRoleObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			try
			{
				if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) && (null != e.NewValue))
				{
					// Enum.Parse accepts either a member name or a numeric string. A value it
					// cannot parse is logged and the role stays unchanged.
					enumUserRoleKind enNewUserRole = (enumUserRoleKind)Enum.Parse(typeof(enumUserRoleKind), e.NewValue.ToString());
					if (_enUserRole != enNewUserRole)
					{
						_enUserRole = enNewUserRole;
						EvaluateControlMode();
					}
				}
			}
			catch (Exception)
			{
				Log.Error(this, String.Format("Unable parse observed user role. NewValue = {0}", e.NewValue));
			}
		}

		#endregion

		#region TOOLTIP (HELP BUTTON) EVALUATING
		private void SetTooltipToLabel(string strTooltip)
		{
			// Wraps the help text at _ciLabelTooltipMaxWidthInChars columns before setting it as
			// the label tooltip.
			TooltipManager.SetToolTip(Label, CCommonUsed.WrapWords(strTooltip, _ciLabelTooltipMaxWidthInChars));
		}
		#endregion


		#region DEBUG
		private bool BelongsToEditDisplay
		{
			get
			{
				// True for any non-empty edit display name; EvaluateControlMode uses it to ignore
				// the parent menu's ReadOnly flag.
				return ((null != _strEditDisplayName) && (string.Empty != _strEditDisplayName));
			}
		}

		private void ShowObserversInfoOn(Control pControl)
		{
			// The hover tooltip is added only when the configuration turns on data info reporting
			// and the tooltip manager can extend this control.
			if (_pDevParmConfig != null && _pDevParmConfig.ReportDataInfoToTooltip && TooltipManager.CanExtend(pControl))
			{
				pControl.MouseEnter += new EventHandler(this.ObserversInfoControl_MouseEnter);
			}
		}


		private void ObserversInfoControl_MouseEnter(object sender, EventArgs e)
		{
			// The info text is built again on each hover, so it shows current values; tabs become
			// four spaces for the tooltip.
			TooltipManager.SetToolTip(sender as Control, GetObserversInfo().Replace("\t", "    "));
		}

		public override string GetObserversInfo()
		{

			StringBuilder		obsInfo = new StringBuilder();

			obsInfo.Append("---MenuElementMethod---\n");
			obsInfo.AppendFormat("Parameter Name: {0}\n", _strParameterName);
			obsInfo.AppendFormat("Paren Menu Name: {0}\n", _strParentMenuName);
			obsInfo.Append("Observers:\n");
			IObserver					pObserver;

			foreach (enumSDKStdAttributeObserver			enObserverType in _alRequiredInternalObservers)
			{
				// The menu items observer was created on the parent menu, so it is looked up by
				// the parent name rather than the parameter name.
				pObserver = _pObserversCache[enObserverType == enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT ? _strParentMenuName : _strParameterName, enObserverType];
				// Writes one line per requested attribute: "+" or "-" for whether an observer was
				// found, its CallbackCont value in brackets, the attribute type, then its value,
				// with strings wrapped. Example: "\t+[n] eSDK_TEXT observer: Reset".
				obsInfo.AppendFormat("\t{0}[{1}] {2} observer: {3}\n",
										pObserver != null ? "+" : "-",
										pObserver != null ? pObserver.CallbackCont : 0,
										enObserverType,
										pObserver != null && pObserver.Value != null ? ((pObserver.Value.GetType() == typeof(string)) ? CCommonUsed.WrapWords((string)pObserver.Value, _ciLabelTooltipMaxWidthInChars) : pObserver.Value) : ""
									);
			}


			return obsInfo.ToString();
		}
		#endregion

		#endregion
	}
}
