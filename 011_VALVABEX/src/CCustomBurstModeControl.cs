/*
 * Presents a device's burst-mode settings as two side-by-side edit panels with Cancel and Apply
 * buttons, all tied to one index read from the init string. The four-argument Initialize stores
 * the init string, then the three-argument overload builds every data item and menu name from the
 * Index value. It also registers observers for the button labels, for the handling of the burst
 * period, and for the value of the burst mode control code. It fills panel 0 with ten burst
 * parameters and panel 1 with two entries for each of eight device-variable slots. Apply copies
 * the edits into the panels' buffers. Offline it writes those buffers directly; otherwise it runs
 * a device method whose completion reloads the panels through the Cancel path. Three flags
 * (handling OK, enabled, GUI unlocked) are shared by the observer handlers, and ButtonHandling
 * alone turns them into the buttons' Enabled states.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using SDKTYPELIBLib;

namespace VALVABEX
{
	public class CCustomBurstModeControl : CModuleControl, IMenuElement, ICustomControlLayout
	{
		private const int _ciCtrlMaxWidth = 600;

		/// <summary>
		/// Fixed control height. The buttons sit at y=320, so LayoutControls gives both panels a
		/// height of 320 and leaves the bottom strip for the buttons.
		/// </summary>
		private const int _ciCtrlMaxHeigth = 352;

		private const int _ciApplyButtonFromRight = 80;

		private const int _ciCancelButtonFromRight = 176;

		/// <summary>
		/// Key looked up in the init string. Its value is appended to every data item, menu and
		/// method name, so one class can serve several burst slots.
		/// </summary>
		private const string _cstrParamIndex = "Index";

		/// <summary>
		/// Number of device-variable slots. Panel 1 gets two parameters per slot, which makes
		/// sixteen entries.
		/// </summary>
		private const int _ciBurstDeviceVarsMax = 8;

		/// <summary>
		/// Joins name parts. With Index=3 the item suffix is "_3", and slot 0 in panel 1 gets
		/// "_0_3". With no Index entry, GetInitParameter returns null and the suffix is only "_".
		/// </summary>
		private const string _cstrIndexSeparator = "_";

		/// <summary>
		/// Start value for _iEditsToUpdate. ResetWritten runs only after this many panels have
		/// reported an update.
		/// </summary>
		private const int _ciNumberOfPanels = 2;

		/// <summary>
		/// ValueChanged sets _bEnabled only when the observed control code equals this value
		/// exactly.
		/// </summary>
		private const int _ciEnableEventValue = 2; //LBFB_EVENT_ENABLE

		/// <summary>
		/// Bit mask tested against the observed handling value. It is not an equality test.
		/// </summary>
		private const int _ciHandlingOkValue = 2; //LBFB_HANDLING_OK

		private Button _buttonCancel;

		private Button _buttonApply;

		/// <summary>
		/// Default init string, used until the public four-argument Initialize replaces it. It is
		/// parsed lazily on the first GetInitParameter call.
		/// </summary>
		private string _strInitString = "Configuration="
			+ "diagnostic.xml|ConfigurationSchema=diagnostic_schema.xsd";

		private Hashtable _htInitStringItems = null;

		/// <summary>
		/// Set after the first parse. Any later change to _strInitString is not seen by
		/// GetInitParameter.
		/// </summary>
		private bool _bInitStringParsed = false;

		private string _strEditDisplayName = string.Empty;

		private int _iHandlingByEditDisplay = 0;

		private CEditPanel _ePanel0 = null;

		private CEditPanel _ePanel1 = null;

		private CObserverCollection _ObserversCache = null;

		private string _sMenuId = null;

		/// <summary>
		/// Countdown of panels that still have to report a parameter update. When it reaches zero,
		/// OnSubParameterUpdated calls ResetWritten.
		/// </summary>
		public int _iEditsToUpdate = 0;

		private CDeviceParameterLayoutInfo _LayoutInfo = null;
		
		/// <summary>
		/// Together with _bEnabled and _bGuiUnLocked, this flag is read only by ButtonHandling to
		/// decide which buttons are enabled.
		/// </summary>
		private bool _bHandlingOk = false;

		private bool _bEnabled = false;

		private bool _bGuiUnLocked = true;

		public CCustomBurstModeControl()
		{
			InitializeComponent();
			_LayoutInfo = new CDeviceParameterLayoutInfo(this);
			// The panels are still null at this point, so LayoutControls does nothing and the 800
			// x 352 size from InitializeComponent stays.
			LayoutControls(null, null);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this._buttonCancel = new System.Windows.Forms.Button();
			this._buttonApply = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _buttonCancel
			// 
			this._buttonCancel.Location = new System.Drawing.Point(8, 320);
			this._buttonCancel.Name = "_buttonCancel";
			this._buttonCancel.TabIndex = 0;
			this._buttonCancel.Text = "Cancel";
			this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
			// 
			// _buttonApply
			// 
			this._buttonApply.Location = new System.Drawing.Point(104, 320);
			this._buttonApply.Name = "_buttonApply";
			this._buttonApply.TabIndex = 1;
			this._buttonApply.Text = "Apply";
			this._buttonApply.Click += new System.EventHandler(this._buttonApply_Click);
			// 
			// CCustomBurstModeControl
			// 
			this.Controls.Add(this._buttonApply);
			this.Controls.Add(this._buttonCancel);
			this.Name = "CCustomBurstModeControl";
			this.Size = new System.Drawing.Size(800, _ciCtrlMaxHeigth);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A fresh delegate on the same method and instance compares equal to the one added
				// at the end of Initialize, so this call removes that subscription.
				IViewContainer pView = this.ViewContainer;
				if (pView != null)
				{
					pView.RemoveLockGuiChangedEventHandler(
						new ZenbeFen.GenericUI.Framework.SdkLayer.
						SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
				}
			}
			base.Dispose( disposing );
		}

		#region IMenuElement Implementation

		#region Properties

		int IMenuElement.HandlingByEditDisplay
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

		string IMenuElement.EditDisplayName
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

		#endregion Properties

		#region Methods

		#region Initialize

		public void Initialize(
			IViewContainer pViewContainer, 
			string strParameterName, 
			string strParentMenuName, 
			string strInitString)
		{
			// The init string must be stored before the three-argument call, because that call
			// immediately reads Index from it.
			_strInitString = strInitString;
			((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
		}

		void IMenuElement.Initialize(
			IViewContainer pViewContainer, 
			string strParameterName, 
			string strParentMenuName)
		{
			((IMenuElement)this).Initialize(pViewContainer, strParameterName);
			string strIndex = _cstrIndexSeparator + GetInitParameter(_cstrParamIndex);
			// Menu name passed with every parameter, write and method call, so they all act within
			// the same indexed menu.
			_sMenuId = "menu_process_monitoring_control_" + 
				GetInitParameter(_cstrParamIndex);

			SuspendLayout();
			_ObserversCache = new CObserverCollection();
			_ObserversCache.Add(pViewContainer.ObserverManager.GetObserver (
				pViewContainer.SdkAccessType,
				"label_button_cancel", 
				enumSDKStdAttributeObserver.eSDK_TEXT,
				new ObserverValueChangedEventHandler (this.LabelChanged)));
			_ObserversCache.Add(pViewContainer.ObserverManager.GetObserver (
				pViewContainer.SdkAccessType,
				"label_button_apply", 
				enumSDKStdAttributeObserver.eSDK_TEXT,
				new ObserverValueChangedEventHandler (this.LabelChanged)));
			// Handling of the burst period edit drives _bHandlingOk through HandlingChanged.
			_ObserversCache.Add (pViewContainer.ObserverManager.GetObserver (
				pViewContainer.SdkAccessType,
				"var_burst_period_edit" + strIndex,
				enumSDKStdAttributeObserver.eSDK_HANDLING,
				new ObserverValueChangedEventHandler (this.HandlingChanged)));
			// Value of the burst mode control code drives _bEnabled through ValueChanged.
			_ObserversCache.Add (pViewContainer.ObserverManager.GetObserver (
				pViewContainer.SdkAccessType,
				"var_burst_mode_control_code_edit" + strIndex,
				enumSDKStdAttributeObserver.eSDK_VALUE,
				new ObserverValueChangedEventHandler (this.ValueChanged)));

			_ePanel0 = new CEditPanel(ViewContainer);
			Controls.Add(_ePanel0);
			_ePanel1 = new CEditPanel(ViewContainer);
			Controls.Add(_ePanel1);

			_ePanel0.AddParameter(_sMenuId, "var_burst_mode_control_code", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_sub_device_index", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_trigger_mode_code", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_period", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_max_period", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_device_variable_class", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_units_code", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_trigger_level", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_extended_command_number", strIndex);
			_ePanel0.AddParameter(_sMenuId, "var_burst_extended_command_number_valvabex", strIndex);
			for (int i = 0; i < _ciBurstDeviceVarsMax; i++)
			{
				// The slot number comes before the control index. For example, i=2 with Index 1
				// gives "_2_1".
				_ePanel1.AddParameter(_sMenuId, "var_burst_device_variable_code",
					_cstrIndexSeparator + i + strIndex);
				_ePanel1.AddParameter(_sMenuId, "var_burst_device_variable_code_valvabex",
					_cstrIndexSeparator + i + strIndex);
			}

			// A panel that grows or shrinks triggers a relayout, which can widen the control and
			// notify the parent.
			_ePanel0.SizeChanged += new System.EventHandler(LayoutControls);
			_ePanel1.SizeChanged += new System.EventHandler(LayoutControls);
			ResumeLayout(false);

			LayoutControls(null, null);
			// Raised unconditionally here, unlike in LayoutControls, so the host always learns the
			// size once the panels exist.
			DeviceParameterLayoutChangedEventHandler pdlc = DeviceParameterLayoutChanged;
			if (pdlc != null)
			{
				pdlc(this, CDeviceParameterLayoutChangedEventArgs.Empty);
			}

			// establish buffer, read from device
			_ePanel0.EditAction(CEditParameter.enumEditAction.enEditActionStopObserver);
			_ePanel1.EditAction(CEditParameter.enumEditAction.enEditActionStopObserver);
			// The update handler is attached while both panels' observers are stopped, so no
			// update can arrive before the counter below is set.
			_ePanel0.OnParameterUpdated += 
			   new CEditPanel.delParameterUpdated(this.OnSubParameterUpdated);
			_ePanel1.OnParameterUpdated += 
			   new CEditPanel.delParameterUpdated(this.OnSubParameterUpdated);
			_ePanel0.EditAction (CEditParameter.enumEditAction.enEditActionUpdateFlagReset);
			_ePanel1.EditAction (CEditParameter.enumEditAction.enEditActionUpdateFlagReset);
			// Counter is set after the flags are reset and before observers restart. Each panel's
			// first update after the restart then decrements it, and the second one triggers
			// ResetWritten.
			_iEditsToUpdate = _ciNumberOfPanels;
			_ePanel0.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);
			_ePanel1.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);

			// Locking and unlocking the GUI re-evaluates both buttons. Dispose removes this
			// handler again.
			ViewContainer.AddLockGuiChangedEventHandler(
				new ZenbeFen.GenericUI.Framework.SdkLayer.
				SdkModuleLockGuiChangedEventHandler(OnLockGuiChanged));
		}

		void IMenuElement.Initialize(
			IViewContainer pViewContainer, 
			string strParameterName)
		{
			// Only the base initialization runs here. Observers and panels are set up by the
			// three-argument overload.
			base.Initialize(pViewContainer);
		}
		#endregion Initialize

		/// <summary>
		/// Disposes the observers that implement IDisposable, then drops the collection so a second
		/// Release skips this block.
		/// </summary>
		protected override void Release(bool disposing)
		{
			if (_ObserversCache != null)
			{
				foreach (IObserver observer in _ObserversCache)
				{
					if (observer is IDisposable)
					{
						((IDisposable)observer).Dispose();
					}
				}
				_ObserversCache.Clear();
				_ObserversCache = null;
			}

			base.Release (disposing);
		}

		#endregion Methods

		#endregion IMenuElement Implementation

		#region ICustomControlLayout Implementation

		#region Events

		public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;

		#endregion Events

		#region Properties

		public CDeviceParameterLayoutInfo LayoutInfo
		{
			get
			{
				return _LayoutInfo;
			}
		}

		#endregion Properties

		#region Methods

		public void PerformElementsLayout()
		{
		}

		#endregion Methods

		#endregion ICustomControlLayout Implementation

		#region Private Methods

		#region WriteValue

		/// <summary>
		/// Executes the menu object.
		/// </summary>
		/// <param name="sParamId">The <paramref name="sParamId"/> parameter that identifies 
		/// the data dictionary item which is to be read.</param>
		/// <param name="oValue">The value to put.</param>
		private void WriteValue(String sParamId, Object oValue)
		{
			// No completion callback is passed, so callers cannot react to the result of this
			// write.
			CSdkAsyncStatusHelper.ExecuteMenuObject(ViewContainer.SDKManager, 
				ViewContainer.SdkAccessType, sParamId, _sMenuId, oValue, null, this);
		}
		#endregion WriteValue

		/// <summary>
		/// Only offline access runs method_edit_written, with no value. Online it does nothing.
		/// </summary>
		private void ResetWritten()
		{
			if (this.ViewContainer.SdkAccessType == enumSDKAccessType.enumSdkAccessOffline)
			{
				WriteValue("method_edit_written", null);
			}
		}

		/// <summary>
		/// Both label observers share this handler, and the data item identifier selects which
		/// button text to change.
		/// </summary>
		private void LabelChanged(
			IObserver sender,
			CObserverValueChangedEventArgs e)
		{
			if (e.DDIdentifier == "label_button_apply")
			{
				this._buttonApply.Text = e.NewValue.ToString();
			}
			else if (e.DDIdentifier == "label_button_cancel")
			{
				this._buttonCancel.Text = e.NewValue.ToString();
			}
		}

		private void HandlingChanged(
			IObserver sender,
			CObserverValueChangedEventArgs e) 
		{
			// Reads the observer's current value rather than e.NewValue. For example, handling 3
			// gives 3 & 2 = 2, so OK is true, while handling 1 gives 0, so OK is false.
			int iHandling = System.Convert.ToInt32(sender.Value);
			_bHandlingOk = (iHandling & _ciHandlingOkValue) != 0;
			ButtonHandling();
		}

		private void ValueChanged(
			IObserver sender,
			CObserverValueChangedEventArgs e) 
		{
			// Only an exact match enables the flag. A value of 2 sets it, and 3 clears it.
			int iValue = System.Convert.ToInt32(sender.Value);
			_bEnabled = (iValue == _ciEnableEventValue);
			ButtonHandling();
		}

		/// <summary>
		/// Places panel 0 at the origin and panel 1 directly to its right, then sizes the control
		/// to their total width. For example, panels 250 and 300 wide put panel 1 at x=250 and make
		/// the control 550 wide.
		/// </summary>
		private void LayoutControls(object sender, EventArgs e)
		{
			CDeviceParametersLayoutPanel Group0 = _ePanel0;
			CDeviceParametersLayoutPanel Group1 = _ePanel1;
			if ((Group0 != null) && (Group1 != null))
			{
				int iWidthOld = Width;
				Group0.Location = new Point(0, 0);
				// Panels are placed left to right, the control width follows their total, and the
				// height is fixed. The panels end where Cancel and Apply begin; rows below that scroll.
				Group0.Height = Group1.Height = _buttonCancel.Top;
				Group1.Location = new Point(Group0.Right, 0);
				Width = Group1.Right;
				Height = _ciCtrlMaxHeigth;

				// Notifies only when hosted in a layout panel and the width actually changed. This
				// avoids events for layouts that made no difference.
				if ((Parent is CDeviceParametersLayoutPanel) &&
					(iWidthOld != Width))
				{
					DeviceParameterLayoutChangedEventHandler pdlc = DeviceParameterLayoutChanged;
					if (pdlc != null)
					{
						pdlc(this, CDeviceParameterLayoutChangedEventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Reloads each panel's edit boxes from its buffer. When offline, it then runs the written
		/// method.
		/// </summary>
		private void _buttonCancel_Click (object sender, System.EventArgs e)
		{
			CEditPanel Group0 = _ePanel0;
			if (Group0 != null)
			{
				// undo: transfer buffer to editbox
				Group0.EditAction(CEditParameter.enumEditAction.enEditActionUndo);
			}
			CEditPanel Group1 = _ePanel1;
			if (Group1 != null)
			{
				// undo: transfer buffer to editbox
				Group1.EditAction(CEditParameter.enumEditAction.enEditActionUndo);
			}

			ResetWritten();
		}

		/// <summary>
		/// Observers are stopped first so values arriving from the device cannot overwrite the
		/// edits while they are being saved to the buffers.
		/// </summary>
		private void _buttonApply_Click (object sender, System.EventArgs e)
		{
			CEditPanel Group0 = _ePanel0;
			CEditPanel Group1 = _ePanel1;
			if ((Group0 != null) && (Group1 != null))
			{
				Group0.EditAction(CEditParameter.enumEditAction.enEditActionStopObserver);
				Group1.EditAction(CEditParameter.enumEditAction.enEditActionStopObserver);
				Group0.EditAction(CEditParameter.enumEditAction.enEditActionSaveToBuffer);
				Group1.EditAction(CEditParameter.enumEditAction.enEditActionSaveToBuffer);
				// Offline, the buffers are written directly, then the panels are re-armed in the
				// same order as in Initialize so the next updates count down again.
				if (ViewContainer.SdkAccessType == enumSDKAccessType.enumSdkAccessOffline)
				{
					Group0.EditAction(CEditParameter.enumEditAction.enEditActionWriteBuffer);
					Group1.EditAction(CEditParameter.enumEditAction.enEditActionWriteBuffer);

					ResetWritten();

					// clear OnEditIdentifierChanged signals
					Group0.EditAction(CEditParameter.enumEditAction.enEditActionUpdateFlagReset);
					Group1.EditAction(CEditParameter.enumEditAction.enEditActionUpdateFlagReset);
					_iEditsToUpdate = _ciNumberOfPanels;
					Group0.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);
					Group1.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);
				}
				else
				{
					// transfer buffer to server
					CSdkAsyncStatusHelper.ExecuteMenuObject(ViewContainer.SDKManager, 
						ViewContainer.SdkAccessType, 
						"method_write_edit_burst_" + GetInitParameter(_cstrParamIndex),
						_sMenuId, null, this.MethodWriteEditDone, this);
				}
			}
		}

		/// <summary>
		/// For success and for each listed failure status, both panels are re-armed and Cancel
		/// copies their buffers back into the edit boxes. Any other status changes nothing.
		/// </summary>
		private void MethodWriteEditDone(object sender, EventArgs e) 
		{
			if (sender is CSdkAsyncStatus)
			{
				// this method is also named after success
				// that is why we call a named method now
				// write the buffer done
				CSdkAsyncStatus pStatus = (CSdkAsyncStatus)sender;
				switch (pStatus.Status)
				{
					case enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS:
					case enumSDKAsyncStatus.enASS_ConnectionLost:
					case enumSDKAsyncStatus.enASS_TimeOut:
					case enumSDKAsyncStatus.enASS_AccessDenied:	// after 5 times = Comm Error
					case enumSDKAsyncStatus.enASS_ConfiguredFail:
					case enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED: // = Comm Error
					case enumSDKAsyncStatus.enASS_OperationForbiddenOffline: // e. g. if call origin is SDK && for data fetching
						CEditPanel Group0 = _ePanel0;
						CEditPanel Group1 = _ePanel1;
						if ((Group0 != null) && (Group1 != null))
						{
							// clear OnEditIdentifierChanged signals
							Group0.EditAction(CEditParameter.enumEditAction.enEditActionUpdateFlagReset);
							Group1.EditAction(CEditParameter.enumEditAction.enEditActionUpdateFlagReset);
							_iEditsToUpdate = _ciNumberOfPanels;
							Group0.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);
							Group1.EditAction(CEditParameter.enumEditAction.enEditActionStartObserver);
							_buttonCancel_Click(null, null);
						}
						break;
				}
			}
		}

		private void OnSubParameterUpdated()
		{
			// Only the call that hits exactly zero triggers ResetWritten. Later calls push the
			// counter negative without triggering again until it is reset to the panel count.
			if (--_iEditsToUpdate == 0)
				ResetWritten();
		}

		private void OnLockGuiChanged(
			object oSender, 
			ZenbeFen.GenericUI.Framework.SdkLayer.CSdkModuleLockGuiChangedEventArgs eventArgs)
		{
			// The event reports whether the GUI is locked, so the flag stores the inverse.
			_bGuiUnLocked = !eventArgs.GuiLocked;
			ButtonHandling();
		}

		private void ButtonHandling()
		{
			Button ButtonApply = _buttonApply;
			if (ButtonApply != null)
			{
				// This is equivalent to unlocked and (not enabled or handling OK). For example,
				// enabled with handling not OK disables Apply, while disabled leaves Apply usable
				// whatever the handling is.
				ButtonApply.Enabled = _bGuiUnLocked &&
						((_bHandlingOk && _bEnabled) || !_bEnabled);
			}

			Button ButtonCancel = _buttonCancel;
			if (ButtonCancel != null)
			{
				// Cancel depends only on the GUI lock state.
				ButtonCancel.Enabled = _bGuiUnLocked;
			}
		}

		#region Utils

		/// <summary>
		/// gets a named initialisation parameter from the control's init string.
		/// </summary>
		public string GetInitParameter(string strParameter)
		{
			string strResult = null;

			// parse init string first
			if (!_bInitStringParsed)
			{
				ParseInitString(_strInitString, out _htInitStringItems);
				_bInitStringParsed = true;
			}

			// Keys are stored upper-cased by the parser, so lookups are case-insensitive. A
			// missing key yields null.
			strParameter = strParameter.ToUpper();
			if (_htInitStringItems.Contains(strParameter))
				strResult = (string)_htInitStringItems[strParameter];

			return strResult;
		}

		/// <summary>
		/// Parses the init string, retrieving configuration or view
		/// parameters of type &lt;Parameter&gt;=&lt;value&gt;|
		/// </summary>
		/// <param name="strParse">input parm. init string.</param>
		/// <param name="htInitStringItems">output parm. the hash tables of
		/// parameters and values.</param>
		public void ParseInitString(
			string strParse, 
			out Hashtable htInitStringItems)
		{
			ArrayList arItems = null;

			// Passing a null list makes the overload below skip collecting the parameter names.
			ParseInitString(strParse, out htInitStringItems, ref arItems);
		}

		/// <summary>
		/// Parses the init string, retrieving configuration or view
		/// parameters of type &lt;Parameter&gt;=&lt;value&gt;|.
		/// Also the parameters would be returned as a list.
		/// </summary>
		/// <param name="strParse">input parm. init string.</param>
		/// <param name="htInitStringItems">output parm. the hash table of
		/// parameters and values.</param>
		/// <param name="arItems">input/output parm. the list of
		/// parameters.</param>
		public void ParseInitString(
			string strParse, 
			out Hashtable htInitStringItems, 
			ref ArrayList arItems)
		{
			// Splits "name=value|name=value" pairs. The default init string yields CONFIGURATION
			// mapped to diagnostic.xml and CONFIGURATIONSCHEMA mapped to diagnostic_schema.xsd.
			char cSeparator = '=';
			char cDelimiter = '|';

			htInitStringItems = null;
			htInitStringItems = new Hashtable();

			do
			{
				int iSeparator = strParse.IndexOf(cSeparator);
				// When '=' is missing or is the first character, parsing ends and the rest of the
				// string is discarded.
				if (iSeparator > 0)
				{	// a delimiter and name exists
					string strParameter = strParse.Substring(0, iSeparator);
					string strValue;
					int iDelimiter;
					int iTestPos = iSeparator;
					bool bDone = false;

					do
					{
						iDelimiter = strParse.IndexOf(cDelimiter, iTestPos);
						// A doubled '|' is an escaped pipe. For "A=x||y|B=z", one pipe is removed,
						// the search resumes at the next '|', and A gets "x|y" while "B=z" is
						// parsed on the next pass.
						if ((strParse.Length >= iDelimiter+2)
							&& (strParse[iDelimiter+1] == cDelimiter))
						{
							// if we have a double '|', then remove one
							// so we get a single '|', that is part of the value
							// and look for the next '|'
							strParse = strParse.Remove(iDelimiter+1, 1);
							iTestPos = iDelimiter+1;
						}
						else
						{
							bDone = true;
						}
					} while (!bDone);

					// strValue is empty if there is no cDelimiter found
					if (iDelimiter > 0)
					{
						// Takes the text between '=' and the delimiter, then continues with the
						// remainder after the delimiter.
						strValue = strParse.Substring(
							iSeparator + 1, (iDelimiter - iSeparator) - 1 );
						strParse = strParse.Substring(iDelimiter + 1);
					}
					else // last string within strParser
					{
						// With no delimiter, IndexOf returns -1, and everything after '=' becomes
						// the final value.
						strValue = strParse.Substring(iSeparator + 1);
						strParse = string.Empty;
					}
					// force the parameter to be UPPER case
					strParameter = strParameter.ToUpper();
					// Hashtable.Add throws ArgumentException when a name repeats after
					// upper-casing, as in "a=1|A=2".
					htInitStringItems.Add( strParameter, strValue );
					if (arItems != null)
					{
						arItems.Add(strParameter);
					}
				}
				else // no further delimiter and name exists
				{
					strParse = string.Empty;
				}
			} while (strParse.Length > 0);
		}

		#endregion Utils

		#endregion Private Methods
	}
}
