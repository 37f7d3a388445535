/*
 * Shows a tabbed editor for the notification settings of one event, chosen by the "Index" init
 * parameter, with Apply and Cancel buttons. Initialize stores the init string, reads Index from
 * it, registers observers for the button labels, the retry-time handling and the control-code
 * value, then fills three tabs with parameters whose names end in "_<Index>". The observer
 * callbacks and GUI-lock events set three flags that ButtonHandling combines into the buttons'
 * enabled state. Apply either writes the edit buffer directly when offline or runs a device method
 * and waits for its completion callback; Release disposes the cached observers and Dispose drops
 * the lock-event subscription.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;
using System.Collections;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using ZenbeFen.GenericUI.Framework.Interface;

using SDKTYPELIBLib;

#pragma warning restore 1591

namespace VALVABEX
{
    /// <summary>
    /// Custom Control for EventControl
    /// </summary>
    /// <remarks>
    /// Edit parameters -> Right click-Properties -> Control tab, Custom control -> 
    /// <br/>Assembly = "UserGuiManager"
    /// <br/>Type = "VALVABEX.CCustomEventControl"
    /// <br/>Parameters = "TABCOUNT=3|Index=0"
    /// </remarks>
    public partial class CCustomEventControl : CModuleControl, IMenuElement, ICustomControlLayout
    {
        /// <summary>
        /// Hashtable for init string items
        /// </summary>
        System.Collections.Hashtable _htInitStringItems = null;
        /// <summary>
        /// Init string parsed flag
        /// </summary>
        private bool _bInitStringParsed = false;
        /// <summary>
        /// EditDisplay name
        /// </summary>
        private string _strEditDisplayName = string.Empty;
        /// <summary>
        /// Handling by EditDisplay
        /// </summary>
        private int _iHandlingByEditDisplay = 0;
        /// <summary>
        /// initialize string
        /// </summary>
        private string _strInitString = "Configuration=diagnostic.xml|ConfigurationSchema=diagnostic_schema.xsd";
        /// <summary>
        /// Name of the parent menu
        /// </summary>
        private string _strParentMenuName = string.Empty;

        /// <summary>
        /// Menu id built from Index in Initialize; it is the context for every AddParameter call
        /// and every ExecuteMenuObject call.
        /// </summary>
        private string _sMenuId = null;

        /// <summary>
        /// Maximum Width <seealso cref="LayoutInfo"/>
        /// </summary>
        private const int _ciCtrlMaxWidth = 800;
        /// <summary>
        /// Maximum Heigth <seealso cref="LayoutInfo"/>
        /// </summary>
        private const int _ciCtrlMaxHeigth = 600;

        private const int _ciApplyButtonFromRight = 80;
        private const int _ciCancelButtonFromRight = 176;

        /// <summary>
        /// Looked up case-insensitively, because GetInitParameter and ParseInitString both
        /// uppercase keys.
        /// </summary>
        private const string _cstrParamIndex = "Index";


        private const int _ciBurstDeviceVarsMax = 8;


        /// <summary>
        /// Joins a sub-index to the Index suffix; sub-index 3 with Index=1 gives "_3_1".
        /// </summary>
        private const string _cstrIndexSeparator = "_";

        /// <summary>
        /// ValueChanged treats the event as enabled only when the control code equals exactly this
        /// value.
        /// </summary>
        private const int _ciEnableEventValue = 2;
        /// <summary>
        /// Bit mask tested against the handling attribute in HandlingChanged.
        /// </summary>
        private const int _ciHandlingOkValue = 2;


        /// <summary>
        /// Filled in Initialize; Release disposes its entries and sets it to null.
        /// </summary>
        private CObserverCollection _ObserversCache = null;

        /// <summary>
        /// Holds the <see cref="CDeviceParameterLayoutInfo">LayoutInfo</see> for the control
        /// </summary>
        private CDeviceParameterLayoutInfo _LayoutInfo = null;


        /// <summary>
        /// DD identifiers of the button captions; LabelChanged compares e.DDIdentifier with these
        /// to choose the button.
        /// </summary>
        internal const string _csId_label_button_cancel = "label_button_cancel";
        internal const string _csId_label_button_apply = "label_button_apply";


        /// <summary>
        /// Combined in ButtonHandling; with these starting values both buttons would be enabled
        /// until an observer or the lock event reports otherwise.
        /// </summary>
        private bool _bHandlingOk = false;
        private bool _bEnabled = false;
        private bool _bGuiUnLocked = true;


        private const int _ciNumberParamsObserved = 25;


        /// <summary>
        /// The control has no Parent yet, so LayoutControls only forces the 800 x 600 size and
        /// raises no event here.
        /// </summary>
        public CCustomEventControl()
        {
            InitializeComponent();

            _LayoutInfo = new CDeviceParameterLayoutInfo(this);

            LayoutControls(null, null);
        }


        #region IDisposable Members

        /// <summary>
        /// Releases all resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup only: removes the lock handler added at the end of Initialize, and
            // is skipped when no ViewContainer is set.
            if (disposing)
            {
                if (ViewContainer != null)
                {
                    ViewContainer.RemoveLockGuiChangedEventHandler(OnLockGuiChanged);
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region ---IMenuElement interface implementations---


        #region Public Properties

        /// <summary>
        /// Handling by <see cref="VALVABEX.CEditDisplay"/>
        /// </summary>
        int IMenuElement.HandlingByEditDisplay
        {
            get { return _iHandlingByEditDisplay; }
            set { _iHandlingByEditDisplay = value; }
        }

        /// <summary>
        /// Name of the <see cref="VALVABEX.CEditDisplay"/>
        /// </summary>
        string IMenuElement.EditDisplayName
        {
            get { return _strEditDisplayName; }
            set { _strEditDisplayName = value; }
        }

        #endregion

        /// <summary>
        /// Initialize <seealso cref="CCustomEventControl"/> with <see langword="initString"/>
        /// </summary>
        /// <param name="pViewContainer">Type is IViewContainer</param>
        /// <param name="strParameterName">First element of <see langword="strInitString"/></param>
        /// <param name="strParentMenuName">Name of the parent menu</param>
        /// <param name="strInitString"><see langword="configuration"/> filename, <see langword="ConfigurationSchema"/> filename</param>
        public void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
        {
            // Must be stored before the inner Initialize, which calls GetInitParameter; that
            // method parses the string only once, so later changes to this field are ignored.
            _strInitString = strInitString;
            ((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
        }

        /// <summary>
        /// Implementation, normally only called from inherited <see cref="CModuleControl"/>
        /// </summary>
        /// <param name="pViewContainer">Type is IViewContainer</param>
        /// <param name="strParameterName">First element of <see langword="strInitString"/></param>
        /// <param name="strParentMenuName">Name of the parent menu</param>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
        {
            _strParentMenuName = strParentMenuName;

            ((IMenuElement)this).Initialize(pViewContainer, strParameterName);

            // Suffix for every parameter name; Index=0 gives "_0", and a missing Index gives just
            // "_" because concatenating null adds nothing.
            string strIndexInit = "_" + GetInitParameter(_cstrParamIndex);

            // Index=0 gives "menu_event_notification_control_0".
            _sMenuId = "menu_event_notification_control_" + GetInitParameter(_cstrParamIndex);

            // Layout is held while tabs and panels are added and resumed below once all parameters
            // exist.
            this.SuspendLayout();

            _ObserversCache = new CObserverCollection();

            // The two label observers feed LabelChanged, which copies the texts onto the buttons.
            _ObserversCache.Add(pViewContainer.ObserverManager.GetObserver(pViewContainer.SdkAccessType
                                    , _csId_label_button_cancel, enumSDKStdAttributeObserver.eSDK_TEXT
                                    , LabelChanged));

            _ObserversCache.Add(pViewContainer.ObserverManager.GetObserver(pViewContainer.SdkAccessType
                                , _csId_label_button_apply, enumSDKStdAttributeObserver.eSDK_TEXT
                                , LabelChanged));

            // The handling of the retry-time edit variable decides, through HandlingChanged,
            // whether Apply may be used while the event is enabled.
            _ObserversCache.Add(pViewContainer.ObserverManager.GetObserver(pViewContainer.SdkAccessType
                            , "var_event_notification_retry_time_edit" + strIndexInit, enumSDKStdAttributeObserver.eSDK_HANDLING
                            , HandlingChanged));

            // The control-code edit value sets _bEnabled through ValueChanged.
            _ObserversCache.Add(pViewContainer.ObserverManager.GetObserver(pViewContainer.SdkAccessType
                            , "var_event_notification_control_code_edit" + strIndexInit, enumSDKStdAttributeObserver.eSDK_VALUE
                            , ValueChanged));

            // The tab control gets the view container before any tab or parameter is added to it.
            _cEditTabControl.Initialize(pViewContainer);

            CEditTabPage myTab0 = _cEditTabControl.AddTab("label_event");
            CEditTabPage myTab1 = _cEditTabControl.AddTab("label_event_mask_standard");
            CEditTabPage myTab2 = _cEditTabControl.AddTab("label_event_mask_device_specific");

            // One panel on the first tab, two on the second and six on the third.
            CEditPanel myPanelEvent1 = myTab0.AddPanel();

            CEditPanel myPanelStandard1 = myTab1.AddPanel();
            CEditPanel myPanelStandard2 = myTab1.AddPanel();

            CEditPanel myPanelDeviceSpecific1 = myTab2.AddPanel();
            CEditPanel myPanelDeviceSpecific2 = myTab2.AddPanel();
            CEditPanel myPanelDeviceSpecific3 = myTab2.AddPanel();
            CEditPanel myPanelDeviceSpecific4 = myTab2.AddPanel();
            CEditPanel myPanelDeviceSpecific5 = myTab2.AddPanel();
            CEditPanel myPanelDeviceSpecific6 = myTab2.AddPanel();

            // Seven event parameters, each named from the base variable and the Index suffix.
            myPanelEvent1.AddParameter(_sMenuId, "var_event_notification_control_code", strIndexInit);
            myPanelEvent1.AddParameter(_sMenuId, "var_event_sub_device_index", strIndexInit);
            myPanelEvent1.AddParameter(_sMenuId, "var_event_notification_retry_time", strIndexInit);
            myPanelEvent1.AddParameter(_sMenuId, "var_event_maximum_update_time", strIndexInit);
            myPanelEvent1.AddParameter(_sMenuId, "var_event_debounce_interval", strIndexInit);
            myPanelEvent1.AddParameter(_sMenuId, "var_event_status", strIndexInit);
            myPanelEvent1.AddParameter(_sMenuId, "var_event_first_unack_time", strIndexInit);


            myPanelStandard1.AddParameter(_sMenuId, "var_event_mask_device_status", strIndexInit);
            myPanelStandard1.AddParameter(_sMenuId, "var_event_mask_extended_device_status", strIndexInit);
            myPanelStandard1.AddParameter(_sMenuId, "var_event_mask_analog_channel_saturated", strIndexInit);
            myPanelStandard1.AddParameter(_sMenuId, "var_event_mask_analog_channel_fixed", strIndexInit);

            // Standardized-status masks are added for sub-indices 0, 2 and 3 only.
            myPanelStandard2.AddParameter(_sMenuId, "var_event_mask_standardized_status", _cstrIndexSeparator + Convert.ToString(0) + strIndexInit);
            myPanelStandard2.AddParameter(_sMenuId, "var_event_mask_standardized_status", _cstrIndexSeparator + Convert.ToString(2) + strIndexInit);
            myPanelStandard2.AddParameter(_sMenuId, "var_event_mask_standardized_status", _cstrIndexSeparator + Convert.ToString(3) + strIndexInit);


            // Device-specific masks 0 to 16 run three per panel, with two on the last; sub-index 5
            // with Index=0 gives "var_event_mask_device_specific_status_5_0".
            myPanelDeviceSpecific1.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(0) + strIndexInit);
            myPanelDeviceSpecific1.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(1) + strIndexInit);
            myPanelDeviceSpecific1.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(2) + strIndexInit);

            myPanelDeviceSpecific2.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(3) + strIndexInit);
            myPanelDeviceSpecific2.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(4) + strIndexInit);
            myPanelDeviceSpecific2.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(5) + strIndexInit);

            myPanelDeviceSpecific3.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(6) + strIndexInit);
            myPanelDeviceSpecific3.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(7) + strIndexInit);
            myPanelDeviceSpecific3.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(8) + strIndexInit);

            myPanelDeviceSpecific4.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(9) + strIndexInit);
            myPanelDeviceSpecific4.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(10) + strIndexInit);
            myPanelDeviceSpecific4.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(11) + strIndexInit);

            myPanelDeviceSpecific5.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(12) + strIndexInit);
            myPanelDeviceSpecific5.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(13) + strIndexInit);
            myPanelDeviceSpecific5.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(14) + strIndexInit);

            myPanelDeviceSpecific6.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(15) + strIndexInit);
            myPanelDeviceSpecific6.AddParameter(_sMenuId, "var_event_mask_device_specific_status", _cstrIndexSeparator + Convert.ToString(16) + strIndexInit);

            this.ResumeLayout(false);

            // Reapplies the fixed size after the tabs have been added; its own layout event fires
            // only under a layout panel whose width changed.
            LayoutControls(null, null);

            // Listeners are told of the new layout in any case, whatever the parent.
            if (DeviceParameterLayoutChanged != null)
            {
                DeviceParameterLayoutChanged(this, CDeviceParameterLayoutChangedEventArgs.Empty);
            }

            // The update callback is attached and the update flags cleared while observers are
            // stopped; observers restart last so the updates they bring arrive after the reset and
            // reach AllElemsUpdated.
            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionStopObserver);

            _cEditTabControl.OnParameterUpdated += new CEditTabControl.delParameterUpdated(AllElemsUpdated);

            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionUpdateFlagReset);

            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);

            // Removed again in Dispose.
            ViewContainer.AddLockGuiChangedEventHandler(OnLockGuiChanged);
        }


        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="pViewContainer"></param>
        /// <param name="strParameterName"></param>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
        {
            // Runs the base initialization with the container before the rest of the
            // three-argument Initialize continues.
            base.Initialize(pViewContainer);
        }


        /// <summary>
        /// Releases all resources
        /// </summary>
        protected override void Release(bool disposing)
        {
            // Disposes each observer that implements IDisposable and skips null entries; setting
            // the cache to null means a second call finds nothing to release.
            if (_ObserversCache != null)
            {
                foreach (IObserver pItem in _ObserversCache)
                {
                    if (pItem != null)
                    {
                        if (pItem is IDisposable)
                        {
                            (pItem as IDisposable).Dispose();
                        }
                    }
                }
                _ObserversCache.Clear();
                _ObserversCache = null;
            }
            _cEditTabControl = null;
            base.Release(disposing);
        }
        #endregion ---IMenuElement interface implementations---


        #region Implementation of ICustomControlLayout

        /// <seealso cref="ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout.DeviceParameterLayoutChanged"/>
        public event ZenbeFen.GenericUI.Framework.Controls.DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;

        /// <seealso cref="ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout.PerformElementsLayout"/>
        public void PerformElementsLayout()
        {
        }


        /// <seealso cref="ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout.LayoutInfo"/>
        public ZenbeFen.GenericUI.Framework.Controls.CDeviceParameterLayoutInfo LayoutInfo
        {
            get
            {
                return _LayoutInfo;
            }
        }
        #endregion

        /// <summary>
        /// Runs sParamId as a menu object in the context of _sMenuId with the given value and no
        /// completion callback.
        /// </summary>
        private void WriteValue(string sParamId, object oValue)
        {
            CSdkAsyncStatusHelper.ExecuteMenuObject(ViewContainer.SDKManager,
                ViewContainer.SdkAccessType, sParamId, _sMenuId, oValue, null, this);
        }


        /// <summary>
        /// Offline only: runs "method_edit_written" with no value; online access does nothing here.
        /// </summary>
        private void ResetWritten()
        {
            if (this.ViewContainer.SdkAccessType == enumSDKAccessType.enumSdkAccessOffline)
            {
                WriteValue("method_edit_written", null);
            }
        }


        /// <summary>
        /// Called by the tab control when its parameters report an update.
        /// </summary>
        private void AllElemsUpdated()
        {
            ResetWritten();
        }


        /// <summary>
        /// Any identifier other than the two button labels is ignored.
        /// </summary>
        private void LabelChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            if (e.DDIdentifier == _csId_label_button_apply)
            {
                _buttonApply.Text = e.NewValue.ToString();
            }
            else if (e.DDIdentifier == _csId_label_button_cancel)
            {
                _buttonCancel.Text = e.NewValue.ToString();
            }
        }


        private void HandlingChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            // Reads the observer's current value; handling 3 gives 3 & 2 = 2, so ok, while
            // handling 1 gives 0, so not ok.
            int iHandlingNew = System.Convert.ToInt32(sender.Value);
            _bHandlingOk = ((iHandlingNew & _ciHandlingOkValue) != 0);
            ButtonHandling();
        }


        private void ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            // A value of 2 enables; 0, 1 or any other value disables.
            int iValue = System.Convert.ToInt32(sender.Value);
            _bEnabled = (iValue == _ciEnableEventValue);
            ButtonHandling();
        }


        /// <summary>
        /// Pins the size to 800 x 600; the layout event fires only under a
        /// CDeviceParametersLayoutPanel when the width was not already 800.
        /// </summary>
        public void LayoutControls(object sender, EventArgs e)
        {
            int lastTotalWidth = this.Width;
            this.Width = _ciCtrlMaxWidth;
            this.Height = _ciCtrlMaxHeigth;

            if (Parent is CDeviceParametersLayoutPanel)
            {
                if (lastTotalWidth != this.Width)
                {
                    if (DeviceParameterLayoutChanged != null)
                    {
                        DeviceParameterLayoutChanged(this, CDeviceParameterLayoutChangedEventArgs.Empty);
                    }
                }
            }
        }


        /// <summary>
        /// Undoes pending edits; ResetWritten then acts only when offline.
        /// </summary>
        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionUndo);
            ResetWritten();
        }


        /// <summary>
        /// Observers stop first so the edited values are saved to the buffer without being replaced
        /// by incoming updates.
        /// </summary>
        private void _buttonApply_Click(object sender, EventArgs e)
        {
            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionStopObserver);

            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionSaveToBuffer);

            // Offline, the buffer is written at once and the observers restart in the same call.
            if (ViewContainer.SdkAccessType == enumSDKAccessType.enumSdkAccessOffline)
            {
                _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionWriteBuffer);

                ResetWritten();

                _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionUpdateFlagReset);

                _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);
            }
            else
            {
                // Online, the write runs as the device method "method_write_edit_event_<Index>";
                // observers stay stopped until MethodWriteEditDone sees a final status.
                CSdkAsyncStatusHelper.ExecuteMenuObject(ViewContainer.SDKManager,
                    ViewContainer.SdkAccessType, "method_write_edit_event_" + GetInitParameter(_cstrParamIndex), _sMenuId, null, new EventHandler(MethodWriteEditDone), this);
            }
        }


        /// <summary>
        /// Handles the completion of the online Apply.
        /// </summary>
        private void MethodWriteEditDone(object sender, EventArgs e)
        {
            if (sender is CSdkAsyncStatus)
            {
                CSdkAsyncStatus pSdkAsyncStatus = (CSdkAsyncStatus)sender;
                enumSDKAsyncStatus eStatus = pSdkAsyncStatus.Status;
                switch (eStatus)
                {
                    // Success, failure, cancel and timeout all end the same way: flags cleared,
                    // observers restarted, then the Cancel logic undoes remaining edits. Any other
                    // status is ignored, so observers stay stopped until a final one arrives.
                    case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
                    case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED:
                    case enumSDKAsyncStatus.enumSDKAsyncStatus_CANCELED:
                    case enumSDKAsyncStatus.enASS_TimeOut:
                        {
                            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionUpdateFlagReset);

                            _cEditTabControl.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);
                            _buttonCancel_Click(null, null);
                            break;
                        }
                    default:
                        break;
                }
            }
        }


        private void OnLockGuiChanged(object oSender, CSdkModuleLockGuiChangedEventArgs eventArgs)
        {
            // The event reports a locked state, so it is inverted to keep this flag true while
            // editing is allowed.
            _bGuiUnLocked = !eventArgs.GuiLocked;
            ButtonHandling();
        }


        private void ButtonHandling()
        {
            if (_buttonApply != null)
            {
                // Equivalent to unlocked and (handling ok or event disabled); with the GUI
                // unlocked, the event enabled and handling 1, Apply is disabled.
                _buttonApply.Enabled = (_bGuiUnLocked) && ((_bHandlingOk && _bEnabled) || !_bEnabled);
            }
            if (_buttonCancel != null)
            {
                // Cancel depends only on the lock state.
                _buttonCancel.Enabled = (_bGuiUnLocked);
            }
        }


        /// <summary>
        /// Return the wanted value of parameter
        /// </summary>
        /// <param name="strParameter">wanted parameter ,like "Configuration"</param>
        public string GetInitParameter(string strParameter)
        {
            // Parses the stored init string on the first call only; returns null when the key is
            // absent, e.g. "index" finds "INDEX" in "TABCOUNT=3|Index=0" and returns "0".
            string strValue = null;
            if (!_bInitStringParsed)
            {
                ParseInitString(_strInitString, out _htInitStringItems);
                _bInitStringParsed = true;
            }
            strParameter = strParameter.ToUpper();
            if (_htInitStringItems.Contains(strParameter))
            {
                strValue = (string)_htInitStringItems[strParameter];
            }
            return strValue;
        }

        /// <summary>
        /// Parses the initialisation string. 
        /// </summary>
        /// <param name="strParse">Init string</param> 
        /// <param name="htInitStringItems">Out HashTable of the tags.</param>
        public void ParseInitString(string strParse, out System.Collections.Hashtable htInitStringItems)
        {
            // Passes a null list, so no ordered key list is collected.
            ArrayList arItems = null;
            ParseInitString(strParse, out htInitStringItems, ref arItems);
        }

        /// <summary>
        /// Parses the initialisation string. 
        /// </summary>
        /// <param name="strParse">Init string</param> 
        /// <param name="htInitStringItems">HashTable of the tags.</param>
        /// <param name="arItems">ArrayList of tags valid for GetInitParameter</param>
        public void ParseInitString(string strParse, out System.Collections.Hashtable htInitStringItems, ref ArrayList arItems)
        {
            // Each round takes the key before the first '=' and the value up to the next single
            // '|'; "||" becomes a literal '|'. "A=x||y|B=2" gives A = "x|y" and B = "2".
            int iChrIndex;
            int iChrIndexStart = 0;

            htInitStringItems = null;
            htInitStringItems = new Hashtable();

            do
            {
                // No '=' or '=' at the very start ends the parse and drops the rest; an empty
                // string yields an empty table.
                int iSep = strParse.IndexOf('=');
                if (iSep > 0)
                {
                    string strParam = strParse.Substring(0, iSep);
                    string strValue;
                    bool bRepeatCont = false;
                    iChrIndexStart = iSep;

                    do
                    {
                        iChrIndex = strParse.IndexOf('|', iChrIndexStart);

                        // On a doubled pipe one '|' is removed and the search restarts just past
                        // the kept one.
                        if ((strParse.Length >= iChrIndex + 2) && (strParse[iChrIndex + 1] == '|'))
                        {
                            strParse = strParse.Remove(iChrIndex + 1, 1);
                            iChrIndexStart = iChrIndex + 1;
                        }
                        else
                        {
                            bRepeatCont = true;
                        }
                    } while (!bRepeatCont);


                    // A separator was found, so the value ends before it and parsing continues
                    // after it; otherwise the value takes the rest of the string.
                    if (iChrIndex > 0)
                    {
                        strValue = strParse.Substring(iSep + 1, iChrIndex - iSep - 1);
                        strParse = strParse.Substring(iChrIndex + 1);
                    }
                    else
                    {
                        strValue = strParse.Substring(iSep + 1);
                        strParse = string.Empty;
                    }

                    // Keys are uppercased for case-insensitive lookup; values keep their case.
                    strParam = strParam.ToUpper();
                    // Hashtable.Add throws on a key that repeats, ignoring case.
                    htInitStringItems.Add(strParam, strValue);

                    // Records keys in the order they appear, only when the caller supplied a list.
                    if (arItems != null)
                    {
                        arItems.Add(strParam);
                    }

                }
                else
                {
                    strParse = string.Empty;
                }
            } while (strParse.Length > 0);
        }
    }
}
