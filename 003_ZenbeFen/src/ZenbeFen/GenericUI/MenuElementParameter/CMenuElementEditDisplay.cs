using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using SDKTYPELIBLib;
using BrinoLin.Infrastructure.Logging;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.SdkLayer;

namespace ZenbeFen.GenericUI.MenuElementParameter
{
	/// <summary>
	/// Summary description for CMenuElementEditDisplay.
	/// </summary>
	public class CMenuElementEditDisplay : CDeviceParameter, IMenuElement
	{
		private System.Windows.Forms.ImageList _imglStatusIcon;
		private System.ComponentModel.IContainer components = null;
		private enumSDKConnectionState _enCurrentConnectionState = enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED;
		private const int _ciLabelTooltipMaxWidthInChars = 100;
		private string _strLanguageId = "en";
		private bool _bGuiLocked = false;

		private string _strParentMenuName = string.Empty;
		private string _strParameterName = string.Empty;
		private object _oHelpSyncAccessObject = new object(); 
		private CMenuElementEditDisplayForm _frmEditDisplay = null;
		private CObserverCollection _pObserversCache = new CObserverCollection();
		/// <summary>
		/// Starts with the readonly bit set, so the control stays in Monitor mode until the parent
		/// menu reports its real flags; a bad report resets it to this value.
		/// </summary>
		private int _iMenuItemsExtFlags = 1;

		private Hashtable _htDisplayItems = null;
		private Hashtable _htEditItems = null;
		/// <summary>
		/// Starts locked, so the control opens in Monitor mode until the dataset lock observer
		/// reports an unlocked state.
		/// </summary>
		private bool _bIsDatasetLocked = true;
		private enumUserRoleKind _enUserRole = enumUserRoleKind.Undefined;

		/// <summary>
		/// Remembers whether an edit sequence was running when the GUI was locked, so focus can go
		/// back to the editor on unlock.
		/// </summary>
		private bool _bWasFocusedBeforeLockGUI = false;
		/// <summary>
		/// Set when the start sequence begins and cleared when starting fails or is cancelled, or
		/// when the exit sequence ends; it only feeds the focus restore after a GUI lock.
		/// </summary>
		private bool _bEditSequenceRunning = false;
		/// <summary>
		/// Set only after the start succeeds and cleared before the exit is sent; it blocks a
		/// second start while a display is open and makes the exit run at most once.
		/// </summary>
		private bool _bEditDisplayOpened = false;

        /// <summary>
        /// Required internal observers.
        /// </summary>
        private ArrayList _alRequiredInternalObservers = new ArrayList();

        /// <summary>
        /// Initializes a new instance of the <see cref="CMenuElementEditDisplay"/> class.
        /// </summary>
		public CMenuElementEditDisplay()
			: base()
		{
            BrinoLin.Infrastructure.Logging.Log.Initialize();
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            InitDefaultVisualStyle();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
				Detach_Language_LockGUI_ConnectionState_EventHandlers();
                
                if (_frmEditDisplay != null)
                {
                    _frmEditDisplay.Dispose();
                    _frmEditDisplay = null;
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMenuElementEditDisplay));
            this._imglStatusIcon = new System.Windows.Forms.ImageList(this.components);

            this._imglStatusIcon.ImageSize = new System.Drawing.Size(16, 16);
            this._imglStatusIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imglStatusIcon.ImageStream")));
            this._imglStatusIcon.TransparentColor = System.Drawing.Color.Transparent;
            
            this.Name = "CMenuElementEditDisplay"; 
		}

        /// <summary>
        /// The initialize
        /// </summary>
        /// <param name="pViewContainer">The p view container</param>
		public override void Initialize(IViewContainer pViewContainer)
		{
			// deffault initialization
			Initialize(pViewContainer, string.Empty);
		}

		/// <summary>
		/// The internal observers are released first so no observer callback reaches the control
		/// while the edit display and menu are exited.
		/// </summary>
		protected override void Release(bool disposing)
		{
			Log.Debug(this, "+OnRelease");

			ReleaseInternalObservers(disposing);
			
			//anyway:
			this.doExitEditDisplayFromRelease();

			this.ReleaseComponents(this.components);

            Log.Debug(this, "-OnRelease");

			base.Release(disposing);
		}

		#region Own abstract implementations

		protected override IDeviceParameterValueEditor GetEditorByValueSdkType(enumSDKVariableType enValueSdkType)
		{
			return new ZenbeFen.GenericUI.MenuElementParameter.Editors.CMethodButton(); 
		}

		protected override void OnModeChanged(EnumDeviceParameterMode enMode)
		{
			this.ApplyModeStyle(enMode);

			switch (enMode)
			{
				case EnumDeviceParameterMode.BrowseOnly:
					this.HelpButton.Visible = false;
					break;
				case EnumDeviceParameterMode.ReadOnly:
					break;
				case EnumDeviceParameterMode.Editable:
					break;
				case EnumDeviceParameterMode.Edit:
					break;
			}
			this.SetEditorStateByControlMode(this.Editor, enMode);
			this.PerformElementsLayout();
		}

		protected override void SetEditorStateByControlMode(IDeviceParameterValueEditor pEditor, ZenbeFen.GenericUI.Framework.Controls.EnumDeviceParameterMode enMode)
		{
			if (pEditor != null)
			{
				// Editable stays true in every mode, so the button still responds in Monitor and
				// Help modes; ReadOnly is the only thing that changes with the mode.
				pEditor.Editable = true;	//any mode
				switch (enMode)
				{
					case EnumDeviceParameterMode.ReadOnly:
					case EnumDeviceParameterMode.BrowseOnly:
						pEditor.ReadOnly = true;
						break;
					case EnumDeviceParameterMode.Editable:
					case EnumDeviceParameterMode.Edit:
						pEditor.ReadOnly = false;
						break;
				}
			}
		}

		protected override void OnButtonClick(object oSender, enumDeviceParameterButtonType enButtonType)
		{
			switch (enButtonType)
			{
				case enumDeviceParameterButtonType.Edit:
					break;
				case enumDeviceParameterButtonType.Help:
					break;
				case enumDeviceParameterButtonType.Confirm:
					break;
				case enumDeviceParameterButtonType.Cancel:
					break;

			}
			base.OnButtonClick(oSender, enButtonType);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// prevent issue that EnterKey will not work if the edit command is the enabled
			switch (keyData)
			{
				case Keys.Enter:
					// Enter opens the edit display directly instead of going to default dialog
					// handling; the handler refuses it while the editor is read-only.
					this.OnShowEditDisplay_ButtonClick(this.Editor, System.EventArgs.Empty);
					return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		#endregion

		#region Start/StopListening, Attach/Detach Handlers

		void ZenbeFen.GenericUI.Framework.Interface.IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
		{
			this.Initialize(pViewContainer, strParameterName, strParentMenuName);
		}

		public void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
		{
			_strParentMenuName = strParentMenuName;

			this.Initialize(pViewContainer, strParameterName);
		}
		
		public void Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			base.Initialize(pViewContainer);
			_strParameterName = strParameterName;

			this.InitHelpOnLabel();

			// set 'Edit Display' button
			this.ReplaceEditorControl(new ZenbeFen.GenericUI.MenuElementParameter.Editors.CMethodButton());
			// The editor raises ValueChanged when pressed, and that event is what opens the edit
			// display.
			this.Editor.Value = "Edit Display >>";

			
			// add tooltip to details in Label, editor
			this.ShowObserversInfoOn(this);

			// add handler to selection
			this.Editor.ValueChanged += new EventHandler(this.OnShowEditDisplay_ButtonClick);

			// Attach special events handlers to ViewContainer
			this.Attach_Language_LockGUI_ConnectionState_EventHandlers();

			// evaluate mode
			this.EvaluateControlMode();

			// start internal observers
			this.StartInternalObservers(this.ObserverManager, _strParameterName, _strParentMenuName);
		}

		#endregion

		#region IMenuElement Members

		public string EditDisplayName
		{
			get
			{
				return _strParameterName;
			}
			set
			{
			}
		}

		public int HandlingByEditDisplay
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		#endregion

		#region MenuElement (Menu item) specific additions

		private void InitDefaultVisualStyle()
		{
			this.ApplyConfiguration(CDeviceParameterConfiguration.GetMenuElementEditDisplayConfiguration());

			this.StatusIcon.Visible = false;		//turn OFF the status icon column
			this.SourceIcon.Visible = false;		//turn OFF the source icon column
			this.Unit.Visible = false;				//turn OFF the unit-label column
			this.EditButton.Visible = false;		//turn OFF the Edit-Button column = 2 lines
			this.CancelButton.Visible = false;		//turn OFF the Cancel-Button column= 2 lines
		
			this.HelpButton.Image = CButtonImageResources.ButtonImages.Images[1];
			this.HelpButton.BtnShape = ZenbeFen.GenericUI.Framework.Controls.emunType.BtnShape.Ellipse;
			this.HelpButton.BtnStyle = ZenbeFen.GenericUI.Framework.Controls.emunType.XPStyle.Default;
		}

		private void InitHelpOnLabel()
		{
			if ((ViewContainer != null) && (ViewContainer.HelpFile == string.Empty))
			{
				CCommonUsed.RemoveLinkLabelLinks(this.Label);
			}
		}
		#endregion

		private void Attach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if (this.ViewContainer != null)
			{
				ViewContainer.AddConnectionStatusChangedEventHandler(
					new SdkModuleConnectionStatusChangedEventHandler(OnConnectionStatusChanged));

				ViewContainer.AddLanguageChangedEventHandler(
					new SdkModuleLanguageChangedEventHandler(OnLanguageChanged));

				ViewContainer.AddLockGuiChangedEventHandler(
					new SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
			}
		}

		private void Detach_Language_LockGUI_ConnectionState_EventHandlers()
		{
			if (this.ViewContainer != null)
			{
				ViewContainer.RemoveConnectionStatusChangedEventHandler(
					new SdkModuleConnectionStatusChangedEventHandler(OnConnectionStatusChanged));

				ViewContainer.RemoveLanguageChangedEventHandler(
					new SdkModuleLanguageChangedEventHandler(OnLanguageChanged));

				ViewContainer.RemoveLockGuiChangedEventHandler(
					new SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
			}
		}

		/// <summary>
		/// Monitor mode is forced when the dataset is locked, the user is an operator, or a parent
		/// menu is set and its readonly bit is on. Without a parent menu name the readonly bit is
		/// ignored. Visibility depends only on bit 4 of the menu flags.
		/// </summary>
		private void EvaluateControlMode()
		{
			if (_bIsDatasetLocked ||
				(this._enUserRole == enumUserRoleKind.Observer) ||
				((this._strParentMenuName != null) && (this._strParentMenuName != string.Empty) && IsSetMenuItemsExtReadonlyFlag))
			{
				this.Mode = EnumDeviceParameterMode.ReadOnly;
			}
			else
			{
				this.Mode = EnumDeviceParameterMode.Editable;
			}

			// Bit 4 of the parent menu flags hides the control.
			this.Visible = (this._iMenuItemsExtFlags & 4) == 0;
		}
		
		internal bool IsSetMenuItemsExtReadonlyFlag
		{
			get
			{
				// Bit 1 of the parent menu flags marks the item as read-only.
				return (this._iMenuItemsExtFlags & 1) > 0;
			}
		}

		private void OnConnectionStatusChanged(object oSender, CSdkModuleConnectionStatusChangedEventArgs eventArgs)
		{
			this._enCurrentConnectionState = eventArgs.NewConnectionStatus;
		}

		private void OnLanguageChanged(object oSender, CSdkModuleLanguageChangedEventArgs eventArgs)
		{
			_strLanguageId = eventArgs.LanguageID;
		}

		private void OnLockGuiChanged(object oSender, CSdkModuleLockGuiChangedEventArgs eventArgs)
		{
			_bGuiLocked = eventArgs.GuiLocked;
			if (_bGuiLocked)
			{
				// GUI IS locked
				_bWasFocusedBeforeLockGUI = this._bEditSequenceRunning;

				this.Enabled = false;
			}
			else
			{
				// GUI IS NOT locked
				this.Enabled = true;
				// Focus goes back to the editor only if an edit sequence was running when the GUI
				// was locked, and only once.
				if (_bWasFocusedBeforeLockGUI)
				{
					_bWasFocusedBeforeLockGUI = false;
					if (this.Editor != null)
					{
						this.Editor.Focus();
					}
				}
			}
		}

		private void OnShowEditDisplay_ButtonClick(object sender, System.EventArgs e)
		{
			// The opened flag is set only when the start succeeds, so a second press while the
			// start is still pending is not blocked here. A read-only editor opens nothing, for a
			// click as well as for Enter.
			if ((ViewContainer != null) && (!_bEditDisplayOpened) && (null != this.Editor) && !this.Editor.ReadOnly)
			{
				this._bEditSequenceRunning = true;

				// REMARK: Menu manipulating form SDK specifies that before ED is handled by UI Menu should be inside Menu
				//         UI application is responsible for entering and exiting From all Menus onto which it gets control
				//         following code relies on the UI application behavior therefore please read documentation teh code jump in
				CSdkAsyncStatusHelper.StartMenu(this.ViewContainer.SDKManager, this.SdkAccessType, this._strParentMenuName, null, null, this);
				CSdkAsyncStatusHelper.StartEditDisplay(this.ViewContainer.SDKManager, this.SdkAccessType, _strParameterName, new EventHandler(OnStartEditDisplay_AsyncStatusChanged), this);
			}
		}

		private void OnStartEditDisplay_AsyncStatusChanged(object sender, EventArgs e)
		{
			CSdkAsyncStatus pAsyncStatus = sender as CSdkAsyncStatus;
			string strMessage = string.Empty;

			// The sender is cast with "as" and used without a null check, so this handler expects
			// to be called only with a CSdkAsyncStatus.
			switch (pAsyncStatus.Status)
			{
				case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
				{
					strMessage = string.Format("Failed to start {0}.{1} edit display.", this._strParentMenuName, this._strParameterName);
					string strErrorInfo = pAsyncStatus.ErrorInformation;
					// A null or empty error text is replaced with a generic message so the error
					// box is never blank.
					if ((strErrorInfo == null) || (strErrorInfo == string.Empty))
					{
						strErrorInfo = "User action failed.";
					}
					CCommonUsed.ShowSdkErrorMessageBox(this.ViewContainer.SDKManager, this.ViewContainer.SdkModuleID, strErrorInfo);
					Log.Error((object)null, strMessage, new Exception(pAsyncStatus.ErrorInformation));
					CSdkAsyncStatusHelper.ExitMenu(this.ViewContainer.SDKManager, this.SdkAccessType, _strParentMenuName, null, null, this);
					_bEditSequenceRunning = false;
				}
					break;
				case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
					break;
				case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
				{
					strMessage = string.Format("Starting of {0}.{1} edit display is cancelled.", this._strParentMenuName, this._strParameterName);
					Log.Error((object)null, strMessage);
					CSdkAsyncStatusHelper.ExitMenu(this.ViewContainer.SDKManager, this.SdkAccessType, _strParentMenuName, null, null, this);
					_bEditSequenceRunning = false;
				}
					break;
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
				{
					// Success can be reported with more than one status value, so the flag makes
					// sure only one form is created.
					if (_bEditDisplayOpened)
						break;
					
					_bEditDisplayOpened = true;
					this.doShowEditDisplay();
				}
					break;
				default:
				{
					strMessage = string.Format("The '{0}' status value is not supported.", pAsyncStatus.Status);
					Log.Error((object)null, strMessage);
					_bEditSequenceRunning = false;
				}
					break;
			}
		}

		private void doShowEditDisplay()
		{
			_frmEditDisplay = new CMenuElementEditDisplayForm();
			Control pControl = this.ViewContainer.View.Display as Control;

			// The form is hosted as a child control inside the display panel rather than as a
			// separate top-level window, because the display host does not support MDI.
			_frmEditDisplay.TopLevel = false;	//as FDTRuntime.Views.FDT.Display is not supported MDI (C++ cast result NULL)
			
			//anchor to LB ED_Form background
			_frmEditDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;

			//location relative to ED_Form background
			Rectangle pRect = pControl.DisplayRectangle;
			// Leaves a 10 pixel margin on every side; for example a 400x300 display rectangle
			// gives a form at (10,10) sized 380x280.
			pRect.Inflate(-10,-10);
			_frmEditDisplay.Location = pRect.Location;

			// try to add the window to LB ED_Form, but not control its instance
			pControl.Controls.Add(_frmEditDisplay);
			
			// listening (form's Closed event)
			_frmEditDisplay.Closed += new System.EventHandler(this.OnEditDisplayForm_Closed);

			// The form is shown before the items are pushed and sized afterwards, so the item list
			// is built on a visible form and the final size is at least the inset rectangle.
			_frmEditDisplay.Show();

			// push values
			RefreshItemsOnEditDisplayForm();

			// to pixel size or bigger
			_frmEditDisplay.Size = pRect.Size;

			// bring visible window to top
			_frmEditDisplay.BringToFront();
		}

		/// <summary>
		/// Pushes values to Edit Display Form
		/// </summary>
		private void RefreshItemsOnEditDisplayForm()
		{
			// Nothing is shown until the items observer has filled both tables; if it has not
			// reported yet, the form stays empty until its next change calls this again.
			if ((_frmEditDisplay != null) && (this._htDisplayItems != null) && (this._htEditItems != null))
			{
				// Display items

				ArrayList alDisplayControls = new ArrayList();

				foreach (DictionaryEntry entry in this._htDisplayItems)
				{
					string strName = entry.Key.ToString();
					enumMenuElementType iType = (enumMenuElementType)entry.Value;

					switch (iType)
					{
						case enumMenuElementType.Variable:
							// Handling value 1 marks display items and 3 marks edit items,
							// matching the handling bits documented on CreateMenuElementParameter.
							IMenuElement pMenuElement = this.CreateMenuElementParameter(strName, this._strParentMenuName, this._strParameterName, 1);
							if (pMenuElement is Control)
							{
								alDisplayControls.Add((Control)(pMenuElement as Control));
							}
							break;
						default:
							string strMessage = string.Format("The edit display item '{0}.{1}' has unsupported type: {2}.", this._strParameterName, strName, iType);
							Log.Error((object)null, strMessage);
							break;
					}	// switch - item type
				}	// foreach - itemm

				_frmEditDisplay.AddDisplayItemsRange((Control[])alDisplayControls.ToArray(typeof(Control)));

				
				// Edit items

				ArrayList alEditControls = new ArrayList();

				foreach (DictionaryEntry entry in this._htEditItems)
				{
					string strName = entry.Key.ToString();
					enumMenuElementType iType = (enumMenuElementType)entry.Value;

					switch (iType)
					{
						case enumMenuElementType.Variable:
							IMenuElement pMenuElement = this.CreateMenuElementParameter(strName, this._strParentMenuName, this._strParameterName, 3);
							if (pMenuElement is Control)
							{
								alEditControls.Add((Control)(pMenuElement as Control));
							}
							break;
						default:
							string strMessage = string.Format("The edit display item '{0}.{1}' has unsupported type: {2}.", this._strParameterName, strName, iType);
							Log.Error((object)null, strMessage);
							break;
					}	// switch - item type
				}	// foreach - entry

				_frmEditDisplay.AddEditItemsRange((Control[])alEditControls.ToArray(typeof(Control)));
			}
		}

		/// <summary>
		/// Create MenuElementParameter
		/// </summary>
		/// <param name="strParameterName"></param>
		/// <param name="strMenuName"></param>
		/// <param name="strEditDisplayName"></param>
		/// <param name="iHandling">Item handling mode: 0x0001 = items will be added to displayed_items; 0x0002 = items will be added to edited_items</param>
		/// <returns>Successfully initialized Menu element</returns>
		private IMenuElement CreateMenuElementParameter(string strParameterName, string strMenuName, string strEditDisplayName, int iHandling)
		{
			// A factory failure returns null; an Initialize failure is only logged, so the caller
			// may still get a partly initialized element.
			IMenuElement pMenuElement = CControlFactory.CreateMenuElementParameter() as IMenuElement;

			if (pMenuElement != null)
			{
				try
				{
					pMenuElement.EditDisplayName = strEditDisplayName;
					pMenuElement.HandlingByEditDisplay = iHandling;
					pMenuElement.Initialize(this.ViewContainer, strParameterName, strMenuName);
				}
				catch (Exception ex)		// unexpected error
				{
					Log.Error(this, "CreateMenuElementParameter: IMenuElement::Initialize failed.", ex);
				}		
			}

			return pMenuElement;
		}

		private void OnEditDisplayForm_Closed(object sender, EventArgs e)
		{
			// The form is disposed before the device exit is requested; doExitEditDisplay does not
			// use the form, so this order is safe for it.
			_frmEditDisplay.Dispose();
			_frmEditDisplay = null;

			// exit edit display
			this.doExitEditDisplay(); 
		}

		private void doExitEditDisplay()
		{
			// REMARK: Menu manipulating form SDK specifies that edit display should be exited before its (edit display) menu
			if (_bEditDisplayOpened)
			{
				_bEditDisplayOpened = false;
				CSdkAsyncStatusHelper.ExitEditDisplay(this.ViewContainer.SDKManager, this.SdkAccessType, _strParameterName, new EventHandler(OnExitEditDisplay_AsyncStatusChanged), this);
			}
		}

		/// <summary>
		/// Used when the control is released: it exits the edit display first and then the parent
		/// menu, with no status callback, because the control is going away.
		/// </summary>
		private void doExitEditDisplayFromRelease()
		{
			if ((this.ViewContainer != null) && (_bEditDisplayOpened))
			{

				CSdkAsyncStatusHelper.ExitEditDisplay(this.ViewContainer.SDKManager, this.SdkAccessType, _strParameterName, null, this);

				// REMARK: Menu manipulating form SDK specifies that edit display should be exited before its (edit display) menu
				//         UI AM would also call /ExitDeviceMenu command for element own Menu when element is released, ev. at dynamic changing menu content, but this code may be lost out Excel opening.
				CSdkAsyncStatusHelper.ExitMenu(this.ViewContainer.SDKManager, this.SdkAccessType, _strParentMenuName, null, null, this);

			}
		}

		private void OnExitEditDisplay_AsyncStatusChanged(object sender, EventArgs e)
		{
			CSdkAsyncStatus pAsyncStatus = sender as CSdkAsyncStatus;
			bool bEditSequenceFinished = false;
			string strMessage = string.Empty;

			switch (pAsyncStatus.Status)
			{
				case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
				{
					strMessage = string.Format("Failed to exit from edit display {0}.{1}.", this._strParentMenuName, this._strParameterName);
					Log.Error((object)null, strMessage, new Exception(pAsyncStatus.ErrorInformation));
					bEditSequenceFinished = true;
				}
				break;
				case enumSDKAsyncStatus.enumSDKAsyncStatus_PENDING:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_IGNORED:
					break;
				case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_ABORTED:
				{
					strMessage = string.Format("Exiting from edit display {0}.{1} is cancelled.", this._strParentMenuName, this._strParameterName);
					Log.Error((object)null, strMessage);
					bEditSequenceFinished = true;
				}
				break;
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
				case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS_COMM:
				{
					bEditSequenceFinished = true;
				}
				break;
				default:
				{
					strMessage = string.Format("The '{0}' status value is not supported.", pAsyncStatus.Status);
					Log.Error((object)null, strMessage);
					bEditSequenceFinished = true;
				}
				break;
			}

			// Every final outcome, including failure and cancel, leaves the parent menu entered by
			// the start sequence, so the device is not left inside that menu.
			if (bEditSequenceFinished)
			{
				// REMARK: original code was located to OnEditDisplayForm_Closed
				if (this.ViewContainer != null)
				{
					CSdkAsyncStatusHelper.ExitMenu(this.ViewContainer.SDKManager, this.SdkAccessType, _strParentMenuName, null, null, this);
				}

				this._bEditSequenceRunning = false;
			}
		}

		#region Internal observers

		/// <summary>
		/// Starts the label observer.
		/// </summary>
		/// <param name="strParameterName">The parameter name.</param>
		private void StartInternalObservers(IObserverManager pObserverManager, string strParameterName, string strParentMenuName)
		{
			if ((strParameterName != null) && (strParameterName != string.Empty))
			{
				IObserver pObserver;

				// label - observes NlsLabel
				pObserver = pObserverManager.GetObserver(this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.eSDK_TEXT);
				if (pObserver != null)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnLabelObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				this._alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.eSDK_TEXT);

				// status observer - no own code, implicit observance
				this._alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS);

				// edit display items observe sdkAOEditDisplayItemsExt
                pObserver = pObserverManager.GetObserver(this.SdkAccessType, strParameterName, enumSDKStdAttributeObserver.sdkAOEditDisplayItemsExt);
				if (pObserver != null)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnEditDisplayItemsObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				this._alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.sdkAOEditDisplayItemsExt);
				
				//evaluate ReadOnly|Hidden state from parent Menu
				if ((strParentMenuName != null) && (strParentMenuName != string.Empty))
				{
					pObserver = pObserverManager.GetObserver(this.SdkAccessType, strParentMenuName, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT);
					if (pObserver != null)
					{
						pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnParentMenuObserver_ValueCnanged);
						_pObserversCache.Add(pObserver);
					}
					this._alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT);
				}

				// dataset lock state
				pObserver = pObserverManager.GetObserver(enumSDKAccessType.enumSdkAccessOffline, "__DDC__DATASETLOCKSTATE", enumSDKStdAttributeObserver.eSDK_VALUE);
				if (pObserver != null)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnDatasetLockObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
				
				// user role level
				pObserver = pObserverManager.GetObserver(enumSDKAccessType.enumSdkAccessOffline, "__DDC__FDTUserLevel", enumSDKStdAttributeObserver.eSDK_VALUE);
				if (pObserver != null)
				{
					pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnUserRoleObserver_ValueCnanged);
					_pObserversCache.Add(pObserver);
				}
			}
		}

		/// <summary>
		/// Releases the internal observers
		/// </summary>
		/// <param name="bDisposing">Specifies whether components should be disposed</param>
		private void ReleaseInternalObservers(bool bDisposing)
		{
			// release all observers
			if (bDisposing && (_pObserversCache != null))
			{
				foreach (IObserver pObserver in _pObserversCache)
				{
					if (pObserver is IDisposable)
					{
						(pObserver as IDisposable).Dispose();
					}
				}
				_pObserversCache.Clear();
			}
			// The cache is set to null even when not disposing, so no later GetObserversInfo call
			// may happen after release.
			_pObserversCache = null;
		}

		/// <summary>
		/// Called when value changed in nls label observer
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arg</param>
		private void OnLabelObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			// An empty label stays empty; any other label gets exactly one trailing colon, for
			// example "Flow" becomes "Flow:" and "Flow:" is unchanged.
			if (!(CCommonUsed.VarEquals(e.OldValue, e.NewValue)))
			{
				string text = (e.NewValue != null) ? e.NewValue.ToString().Trim() : string.Empty;
				if ((text != string.Empty) && !(text.EndsWith(":")))
				{
					text += ":";
				}
				this.Label.Text = text;
			}
		}
		
		private void OnStatusObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
            //NOTE: DDC send Status changes for edit display items themselves
		}

		private void OnEditDisplayItemsObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if ((!(CCommonUsed.VarEquals(e.OldValue, e.NewValue))) && (e.NewValue is Array))
			{
				Array pItems = (Array)e.NewValue;

				// Each row must hold name, type and flags in columns 0 to 2 relative to the lower
				// bound of dimension 1; other array ranks are rejected and the cache is left as it
				// was.
				if (pItems.Rank != 2)
				{
					string strMessage = string.Format("Unable parse observed edit display items. Observer value is not 2-dimensional array:  NewValue = {0}", e.NewValue);
					Log.Error(this, strMessage);
					return;
				}

				//refresh CACHE arrays
				Hashtable htEditItems = new Hashtable();	// key=paramName, value=parameterType
				Hashtable htDisplayItems = new Hashtable();	// key=paramName, value=parameterType

				// Bounds are read from the array, so arrays that do not start at index zero are
				// handled.
				for (int i = pItems.GetLowerBound(0); i <= pItems.GetUpperBound(0); i++)
				{
					try
					{
						// [X,0] = Name (string) // [X,1] = Type (enumMenuElementType) // [X,2] = Flags (int):
						if (pItems.GetValue(i, pItems.GetLowerBound(1)) != null)
						{
							string strParamName = pItems.GetValue(i, pItems.GetLowerBound(1)).ToString();
							enumMenuElementType iType = (enumMenuElementType)Convert.ToInt32(pItems.GetValue(i, pItems.GetLowerBound(1) + 1));
							int iFlags = Convert.ToInt32(pItems.GetValue(i, pItems.GetLowerBound(1) + 2));

							//0x0002 = item belongs to 'Edit Area'
							if ((iFlags & 0x0002) != 0)
							{
								// Hashtable.Add throws on a duplicate name, so the later row is
								// logged and skipped while parsing goes on.
								htEditItems.Add(strParamName, iType);
							}
							else if ((iFlags & 0x0001) != 0)
							{
								//0x0001 = item belongs to 'Display Area'
								htDisplayItems.Add(strParamName, iType);
							}
						}
					}
					catch (Exception ex)
					{
						string strMessage = string.Format("Unable parse observed edit display items. Observed array item #{0} is invalid or array has incorrect format.", (int)i);
						Log.Error(this, strMessage, ex);
					}
				}

				// New tables replace the old ones only after the whole array is parsed, so a
				// refresh never sees a half-filled cache.
				this._htDisplayItems = htDisplayItems;
				this._htEditItems = htEditItems;

				// caching completed -> refresh edit display
				this.RefreshItemsOnEditDisplayForm();
			}
		}

		private void OnParentMenuObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			bool bValueSucceeded = false;

			if ((e.NewValue != null) && (e.NewValue is Array))
			{
				Array pItems = (Array)e.NewValue;

				// Here indexes start at zero and column 1 holds the flags, so rows need at least
				// three columns even though only two are read.
				if ((pItems != null) && (pItems.Rank > 1) && (pItems.GetLength(1) > 2) && (pItems.GetLength(0) > 0))
				{
					for (int i = 0; i < pItems.GetLength(0); i++)
					{
						object oItemName = pItems.GetValue(i, 0);
						if ((oItemName != null) && (oItemName.ToString() == this._strParameterName))
						{
							object oItemFlags = pItems.GetValue(i, 1);
							// A row with no flags ends the search without success, which resets
							// the flags to readonly.
							if (oItemFlags == null)
								break;
							
							try
							{
								this._iMenuItemsExtFlags = Convert.ToInt32(oItemFlags);
								bValueSucceeded = true;
							}
							catch (Exception ex)
							{
								Log.Error(this, string.Format("HandleObservedMenuItemsExt: sdkAOMenuItemsExt for {0} parameter failed (value:{1})", this._strParentMenuName, e.NewValue.ToString()), ex);
							}
							break;
						}
					}
				}
			}

			// Any missing row, wrong shape or bad value falls back to flags 1, which makes the
			// control read-only but visible.
			if (!bValueSucceeded)
			{
				this._iMenuItemsExtFlags = 1;
				Log.Error(this, string.Format("HandleObservedMenuItemsExt: invalid value received for parameter={0}", _strParameterName));
			}

			this.EvaluateControlMode();
		}

		private void OnDatasetLockObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			try
			{
				if (!(CCommonUsed.VarEquals(e.OldValue, e.NewValue)))
				{
					// Any nonzero value means locked; a value that cannot be converted is logged
					// and leaves the lock state as it was.
					bool bNewValue = (Convert.ToInt32(e.NewValue) != 0);

					if (this._bIsDatasetLocked != bNewValue)
					{
						this._bIsDatasetLocked = bNewValue;
						this.EvaluateControlMode();
					}
				}
			}
			catch (Exception)
			{
				Log.Error(this, string.Format("Unable parse observed dataset lock status. NewValue = {0}", e.NewValue));
			}
		}

		private void OnUserRoleObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			try
			{
				if (!(CCommonUsed.VarEquals(e.OldValue, e.NewValue)) && (e.NewValue!=null))
				{
					// The role is parsed by name or number; text that is not valid is logged and
					// the current role is kept.
					enumUserRoleKind enNewValue = (enumUserRoleKind)Enum.Parse(typeof(enumUserRoleKind), e.NewValue.ToString());

					if (this._enUserRole != enNewValue)
					{
						this._enUserRole = enNewValue;
						this.EvaluateControlMode();
					}
				}
			}
			catch (Exception)
			{
				Log.Error(this, string.Format("Unable parse observed user role. NewValue = {0}", e.NewValue));
			}
		}

		#endregion

		private void SetTooltipToLabel(string strTooltip)
		{
			this.TooltipManager.SetToolTip(this.Label, CCommonUsed.WrapWords(strTooltip, _ciLabelTooltipMaxWidthInChars));
		}

		#region Debug help for details

		/// <summary>
		/// Shows the observers info on control.
		/// </summary>
		/// <param name="pControl">The p control.</param>
		private void ShowObserversInfoOn(Control pControl)
		{
			// if extended debug info is requested
			if ((this._pDevParmConfig != null) && this._pDevParmConfig.ReportDataInfoToTooltip && this.TooltipManager.CanExtend(pControl))
			{
				pControl.MouseEnter += new EventHandler(ObserversInfoControl_MouseEnter);
			}
		}

		/// <summary>
		/// Observerses the info control_ mouse enter.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ObserversInfoControl_MouseEnter(object sender, EventArgs e)
		{
			// about state 
			this.TooltipManager.SetToolTip(sender as Control, GetObserversInfo().Replace("\t", "    "));
		}

		/// <summary>
		/// Gets the observers info.
		/// </summary>
		/// <returns>string</returns>
		public override string GetObserversInfo()
		{
			StringBuilder strInfo = new StringBuilder();

			strInfo.Append("---MenuElementEditDisplay---\n");
			strInfo.AppendFormat("Parameter Name: {0}\n", this._strParameterName);
			strInfo.AppendFormat("Paren Menu Name: {0}\n", this._strParentMenuName);
			
			strInfo.Append("Observers:\n");

			foreach (enumSDKStdAttributeObserver iObserver in this._alRequiredInternalObservers)
			{
				// The parent menu flags observer is keyed by the parent menu name, and all other
				// observers by the parameter name.
				IObserver pObserver = this._pObserversCache[ (iObserver == enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT) ? this._strParentMenuName : this._strParameterName, iObserver];
				strInfo.AppendFormat(
					"\t{0}[{1}] {2} observer: {3}\n",
					pObserver != null ? "+" : "-",
					pObserver != null ? pObserver.CallbackCont : 0,
					iObserver,
					(pObserver == null || pObserver.Value == null) ? "" :
						(pObserver.Value.GetType() == typeof(string)) ?
							CCommonUsed.WrapWords((string)pObserver.Value, _ciLabelTooltipMaxWidthInChars) :
							pObserver.Value
				);
			}

			return strInfo.ToString();
		}

		#endregion
	}
}
