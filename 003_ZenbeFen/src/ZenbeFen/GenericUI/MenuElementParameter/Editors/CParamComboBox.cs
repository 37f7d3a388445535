/*
 * Shows one enumerated or index device parameter, either as a read-only label or as a drop-down
 * list, and keeps it in step with observers from the base class's ObserverManager. Initialize with
 * a parameter name builds the inner editor and subscribes a value observer. Depending on ReadOnly,
 * it also subscribes an observer for either the single current item or the full item list. Those
 * observers fill _alEnumItems and feed Value, and RefreshDisplayValue turns both into the shown
 * text or selected index. A user pick enters edit mode, raises BeginEdit and converts the chosen
 * item ID into Value, while edit mode keeps the value observer disabled.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using SDKTYPELIBLib;

using BrinoLin.Infrastructure.Logging;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Controls.Style;
using ZenbeFen.GenericUI.Framework.Interface;
using System.Threading;

namespace ZenbeFen.GenericUI.MenuElementParameter.Editors
{
    public class CParamComboBox : CModuleControl, IDeviceParameterValueEditor , IModuleControl, IReleasable
    {
        /// <summary>
        /// Pairs an item ID read from an observer array with its label. The combo box shows the
        /// label through ToString, and a null label is stored as an empty string so measuring and
        /// ToString never see null.
        /// </summary>
        private class CComboBoxItem
        {
            private object _oID;
            private string _strValue;

            public CComboBoxItem(object oID , string strValue)
            {
                _oID = oID;
                _strValue = strValue != null ? strValue : string.Empty;
            }

            public object ID
            {
                get{return _oID;}
            }

            public string Value
            {
                get{return _strValue;}
            }

            public override string ToString()
            {
                return Value.ToString();
            }
        }

		#region Constructors and Destructors
		
		/// <summary>
		/// Only sets designer defaults; the inner editor is built later by one of the Initialize
		/// overloads.
		/// </summary>
		public CParamComboBox()
        {
            InitializeComponent();
        }
		#endregion

        #region Event declarations

        public event System.EventHandler MinimumWidthChanged;
        public event System.EventHandler LineHeightChanged;
        /// <summary>
        /// Raised on every accepted change of Value and also whenever edit mode is switched on, so
        /// a listener can't assume the value itself differs.
        /// </summary>
        public event System.EventHandler ValueChanged;
        /// <summary>
        /// Raised after every callback of the value observer, even when the reported value did not
        /// change.
        /// </summary>
        public event System.EventHandler ValueObserverTriggered;

        #endregion

        #region Members

        #region User-Design-Members

        /// <summary>
        /// Added to the measured text width of a combo box in SetMinimumWidth to leave room for its
        /// drop-down button.
        /// </summary>
        private const int _ciDropDownButtonWidth = 20;

        #endregion

        #region Other-Members

        private System.ComponentModel.IContainer components = null;

        private string _strParameterName = string.Empty;
        /// <summary>
        /// The live inner editor: a ComboBox when Editable is set and a Label otherwise.
        /// InitInternalEditor replaces it and disposes the old one.
        /// </summary>
        private System.Windows.Forms.Control _ctrlValue = null;
        private bool _bInitialized = false ;
        private CEditorControlStyle _pStyle = null;

        /// <summary>
        /// Only types accepted by IsSupportedValueSdkType are stored here. When _oValue is null,
        /// this type picks the numeric type that a selected item ID is converted to.
        /// </summary>
        private enumSDKVariableType _enValueSdkType = enumSDKVariableType.enumSDKVariableType_ENUMERATED8;
        private object _oValue = null;
        private bool _bEditable = false;
        /// <summary>
        /// Starts true, so until ReadOnly is cleared StartValueTypeRelatedObservers subscribes only
        /// the current-item observer and not the full item list.
        /// </summary>
        private bool _bReadOnly = true ;
        private int _iLineHeight = 21 ;
        private int _iMinimumWidth = 0 ;
        /// <summary>
        /// Height that SetBoundsCore forces onto this control; it is taken from the inner editor
        /// each time the editor is built.
        /// </summary>
        private int _iInternalHeight = 21;

        /// <summary>
        /// Holds the value observer, looked up by parameter name and eSDK_VALUE.
        /// ReleaseInternalObservers sets it to null, which the edit-mode and refresh paths check
        /// for.
        /// </summary>
        private CObserverCollection _pObserversCache = new CObserverCollection();
        /// <summary>
        /// Holds the current-item or item-list observer; StartValueTypeRelatedObservers empties and
        /// refills it on each run.
        /// </summary>
        private CObserverCollection _pVlueTypeRelatedObserversCache = new CObserverCollection();

        /// <summary>
        /// Items in observer order. Null means no usable list: a combo box is then left as it is,
        /// and labels fall back to the value's ToString.
        /// </summary>
        private ArrayList _alEnumItems = null;
        private bool _bEditModeEnabled = false;
        /// <summary>
        /// Non-zero while RefreshDisplayValue repopulates the combo box, so the
        /// SelectedIndexChanged events that causes are not taken as user choices.
        /// </summary>
        private int _iRefreshingDisplayValue = 0;

        /// <summary>
        /// Observer kinds requested, recorded whether or not the manager returned an observer. Only
        /// GetObserversInfo reads these lists, to mark missing observers with a minus.
        /// </summary>
        private ArrayList _alRequiredInternalObservers = new ArrayList();
        private ArrayList _alRequiredValueTypeRelatedObservers = new ArrayList();

        #endregion

        #endregion

		#region Disposing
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // CParamComboBox
            // 
            this.Name = "CParamComboBox";
            this.Size = new System.Drawing.Size(150, 21);
        }
        #endregion

        #region Initializing

		/// <summary>
		/// Builds the editor without a parameter name, so no observers start; IsInitialized then
		/// reports the base state captured afterwards.
		/// </summary>
		public override void Initialize(IViewContainer pViewContainer)
		{
			base.Initialize (pViewContainer);

			InitInternalEditor();

			_bInitialized = base.IsInitialized ;
		}

        #endregion

        #region IModuleControl

        /// <summary>
        /// Returns the flag copied at the end of Initialize. ReadOnly and Editable changes made
        /// before that only store their flag, and take effect when the editor is built.
        /// </summary>
        public override bool IsInitialized
        {
            get 
            {
                return _bInitialized; 
            }
        }

        #endregion

        #region Releasing

        /// <summary>
        /// Passing disposing through means observers are disposed only on an explicit dispose;
        /// otherwise the caches are just dropped.
        /// </summary>
        protected override void Release(bool disposing)
        {
            Log.Debug(this , "+OnRelease");

            ReleaseInternalObservers(disposing);
            base.ReleaseComponents(components);

            Log.Debug(this , "-OnRelease");
            base.Release(disposing);
        }

        #endregion

        #region Event handling and focus handling

        /// <summary>
        /// Ignores the requested height and uses _iInternalHeight instead, so layout can't stretch
        /// or squash the one-line editor; position and width pass through unchanged.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, _iInternalHeight, specified);
        }

        /// <summary>
        /// This is a workaround for propagating the focus firing of inner controls to the outside controls.
        /// </summary>
        private void InitCustomFocusHandling(Control pControl) 
        {
            pControl.Click += new EventHandler(OnInternalControl_Click);
            pControl.Enter += new EventHandler(OnInternalControl_Enter);
            pControl.Leave += new EventHandler(OnInternalControl_Leave);
            pControl.GotFocus += new EventHandler(OnInternalControl_GotFocus);
            pControl.LostFocus += new EventHandler(OnInternalControl_LostFocus);
        }

        private void InvalidateParentDeviceParameter()
        {
            if (Parent is CDeviceParameter)
                (Parent as CDeviceParameter).Invalidate();
        }

        /// <summary>
        /// Guards the inner-control handlers, which can still fire while this control is being
        /// disposed.
        /// </summary>
        private bool CanHandleEvents
        {
            get {return !this.IsDisposed && !this.Disposing;}
        }

        /// <summary>
        /// A click on a focusable inner control only repaints the parent CDeviceParameter. A click
        /// on one that can't be selected, such as the label, moves focus to that parent instead.
        /// </summary>
        private void OnInternalControl_Click(object sender , EventArgs e)
        {
            if (!CanHandleEvents)
                return;

            if ((sender as Control).CanSelect)
            {
                InvalidateParentDeviceParameter();
                return;
            }

            if (this.Parent is CDeviceParameter)
            {
                (this.Parent as CDeviceParameter).Focus();
            }
        }

        private void OnInternalControl_Enter(object sender, EventArgs e)
        {
            if (CanHandleEvents)
                InvalidateParentDeviceParameter();
        }

        private void OnInternalControl_Leave(object sender, EventArgs e)
        {
            if (CanHandleEvents)
                InvalidateParentDeviceParameter();
        }

        private void OnInternalControl_GotFocus(object sender, EventArgs e)
        {
            if (CanHandleEvents)
                InvalidateParentDeviceParameter();
        }

        private void OnInternalControl_LostFocus(object sender, EventArgs e)
        {
            if (CanHandleEvents)
                InvalidateParentDeviceParameter();
        }
        #endregion

        #region IDeviceParameterValueEditor

        /// <summary>
        /// Unlike the single-argument overload, this stores the parameter name and starts the
        /// observers. It builds the editor first, so any observer callback reaching
        /// RefreshDisplayValue has an editor to update.
        /// </summary>
        public void Initialize(IViewContainer pViewContainer, string strParameterName)
		{
            base.Initialize(pViewContainer);

            _strParameterName = strParameterName;

            InitInternalEditor();
            StartInternalObservers();

            _bInitialized = base.IsInitialized ;
		}

        /// <summary>
        /// Keeps the style for the width clamping in SetMinimumWidth, and also applies its colours
        /// now if an editor exists.
        /// </summary>
        public void ApplyStyle(CEditorControlStyle pStyle)
        {
            _pStyle = pStyle;

            ApplyStyle();
        }

        public int MinimumWidth
        {
            get {return _iMinimumWidth;}
        }

        public bool MultiLine
        {
            get {return false;}
        }

        public int LineHeight
        {
            get {return _iLineHeight;}
        }

        /// <summary>
        /// Focuses the inner editor when it can take focus, otherwise this control.
        /// </summary>
        void IDeviceParameterValueEditor.Focus()
        {
            if (_ctrlValue != null && _ctrlValue.CanFocus)
            {
                _ctrlValue.Focus();
                return;
            }

            this.Focus();
        }

        public bool ReadOnly
        {
            get 
            {
                return _bReadOnly; 
            }

            set
            {
                if (_bReadOnly != value)
                {
                    _bReadOnly = value;

					// Before initialization only the flag changes, and the editor and observers
					// pick it up when they are built. Afterwards the combo box is enabled or
					// disabled, and the observers switch between current-item (read-only) and
					// item-list (editable). The selection and drop-down handlers are hooked or
					// unhooked to match.
					if (IsInitialized && _ctrlValue is ComboBox)
					{
						(_ctrlValue as ComboBox).Enabled = !_bReadOnly;

						StartValueTypeRelatedObservers();

						if (!_bReadOnly)
						{
							(_ctrlValue as ComboBox).SelectedIndexChanged += new EventHandler(OnInternalComboBox_SelectedIndexChanged);
							(_ctrlValue as ComboBox).DropDown += new EventHandler(CParamComboBox_DropDown);
						}
						else
						{
							(_ctrlValue as ComboBox).SelectedIndexChanged -= new EventHandler(OnInternalComboBox_SelectedIndexChanged);
							(_ctrlValue as ComboBox).DropDown -= new EventHandler(CParamComboBox_DropDown);
						}
					}
                }
            }
        }

        public bool Editable
        {
            get 
            {
                return _bEditable;
            }
            set
            {
                if (_bEditable != value)
                {
                    _bEditable = value;
					// Lets this control itself take focus only when it is editable.
					SetStyle(ControlStyles.Selectable, _bEditable);

                    // Rebuilds the inner editor, swapping Label and ComboBox; before
                    // initialization the flag is only stored.
                    if (IsInitialized)
                        InitInternalEditor();
                }
            }
        }

        public object Value
        {
            get 
            {
                return _oValue; 
            }
            set
            {
                // Setting a value that VarEquals the current one raises nothing. In edit mode the
                // display is not refreshed, so the user's selection stays on screen, but
                // ValueChanged still fires.
                if (!CCommonUsed.VarEquals(_oValue , value))
                {
                    _oValue = value;
                    if (!_bEditModeEnabled)
                        RefreshDisplayValue();
                    OnValueChanged();
                }
            }
        }

        public enumSDKVariableType ValueSdkType
        {
            get 
            { 
                return _enValueSdkType; 
            }
            set
            {
                // An unsupported type is ignored silently and the old one kept. A supported change
                // re-subscribes the type-related observers and redraws.
                if (_enValueSdkType != value)
                {
                    if (!IsSupportedValueSdkType(value))
                        return;

                    _enValueSdkType = value;

                    StartValueTypeRelatedObservers();
                    RefreshDisplayValue();
                }
            }
        }

        /// <summary>
        /// Accepts the three sized enumerated types, the plain enumerated type and index, and
        /// refuses every other type.
        /// </summary>
        public bool IsSupportedValueSdkType(enumSDKVariableType enSdkValueType)
        {
            switch(enSdkValueType)
            {
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED8 :
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED16 :
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED32 :
                    return true ;

                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INDEX :
                    return true ;

                default :
                {
                    if (enSdkValueType == enumSDKVariableType.enumSDKVariableType_ENUMERATED)
                        return true;

                    return false;

                }
            }
        }

        /// <summary>
        /// Always true: neither a DropDownList combo box nor a label accepts free text that would
        /// need checking.
        /// </summary>
        public bool IsValidValueEntered
        {
            get 
            {
                return true ; 
            }
        }

        public event DeviceParameterBeginEditEventHandler BeginEdit;
        
        private void OnBeginEdit(object oValueBefireEdit)
        {
            DeviceParameterBeginEditEventHandler pBeginEdit = BeginEdit;
            if (pBeginEdit != null)
                pBeginEdit(this , new CDeviceParameterBeginEditEventArgs(oValueBefireEdit));
        }

        public bool EditModeEnabled
        {
            get 
            {
                return _bEditModeEnabled;
            }
            set
            {
                // While editing, the value observer is disabled, so device updates don't overwrite
                // the selection in progress.
                _bEditModeEnabled = value;

                if (_pObserversCache != null)
                {
                    IObserver pObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE];
                    if (pObserver != null)
                        pObserver.Enabled = !_bEditModeEnabled;
                }

                // There is no equality check, so each assignment of true raises ValueChanged
                // again. Turning edit mode off closes the drop-down and reloads the observer's
                // last value. If that value is null, the edited value stays.
                if (_bEditModeEnabled)
                    OnValueChanged();
                else
                {
                    if (_ctrlValue is ComboBox)
                        (_ctrlValue as ComboBox).DroppedDown = false;

                    object oNewValue = GetLastObserverValue();
                    if (oNewValue != null)
                    {
                        _oValue = oNewValue;
                        RefreshDisplayValue();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the value observer; any value it then delivers reaches this control through
        /// OnValueObserver_ValueCnanged.
        /// </summary>
        public void RefreshValue()
        {
            if (_pObserversCache != null)
            {
                IObserver pObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE];
                if (pObserver != null)
                    pObserver.Reset();
            }
		}

        #endregion

        #region Event triggering
        /// <summary>
        /// Each raiser copies the delegate to a local before the null check, so an unsubscribe
        /// between the check and the call can't cause a call on null.
        /// </summary>
        private void OnMinimumWidthChanged()
        {
            EventHandler pOnMinimumWidthChanged = MinimumWidthChanged;
            if (pOnMinimumWidthChanged != null)
                pOnMinimumWidthChanged(this , EventArgs.Empty);
        }

        private void OnLineHeightChanged()
        {
            EventHandler pOnLineHeightChanged = LineHeightChanged;
            if (pOnLineHeightChanged != null)
                pOnLineHeightChanged(this, EventArgs.Empty);
        }

        private void OnValueChanged()
        {
            EventHandler pOnValueChanged = ValueChanged;
            if (pOnValueChanged != null)
                pOnValueChanged(this , EventArgs.Empty);
        }

        private void OnValueObserverTriggered()
        {
            EventHandler pOnValueObserverTriggered = ValueObserverTriggered;
            if (pOnValueObserverTriggered != null)
                pOnValueObserverTriggered(this, EventArgs.Empty);
        }

        #endregion

        #region Value handling and focus handling

        /// <summary>
        /// Opening the list counts as the start of editing: it raises BeginEdit with the current
        /// value and enters edit mode once. It then handles focus the same way as a click on an
        /// inner control.
        /// </summary>
        private void CParamComboBox_DropDown(object sender, EventArgs e)
        {
            if (!EditModeEnabled)
            {
                OnBeginEdit(_oValue);
                EditModeEnabled = true;
            }

            if ((sender as Control).CanSelect)
            {
                InvalidateParentDeviceParameter();
                return;
            }

            if (this.Parent is CDeviceParameter)
            {
                (this.Parent as CDeviceParameter).Focus();
            }
        }

        private void OnInternalComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the selection changes that RefreshDisplayValue itself makes.
            if (_iRefreshingDisplayValue != 0)
                return;

            // Edit mode is entered before Value changes, so the value observer is already off.
            // ValueChanged then fires twice, once from entering edit mode and once from the new
            // value.
            if (!EditModeEnabled)
            {
                OnBeginEdit(_oValue);
                EditModeEnabled = true;
            }

            ComboBox pComboBox = sender as ComboBox;
            if (pComboBox != null)
            {
                if (pComboBox.SelectedIndex != -1)
                {
                    CComboBoxItem pComboBoxItem = pComboBox.Items[pComboBox.SelectedIndex] as CComboBoxItem;
                    if (pComboBoxItem != null)
                    {
                        // The value can convert to value sdk type here.
                        // So, it must be procted from alien objects.
                        Type pTargetType;
                        // The ID is converted to the current value's runtime type where there is
                        // one. With no value, the SDK type picks byte, ushort or uint, and any
                        // other type keeps the ID's own type. For example, with _oValue null,
                        // ENUMERATED16 and an ID of int 3, Value becomes ushort 3.
                        if (_oValue != null) 
                            pTargetType = _oValue.GetType();
                        else
                        {
                            switch (_enValueSdkType)
                            {
                                case enumSDKVariableType.enumSDKVariableType_ENUMERATED8 :
                                    // Only the literal's type matters here.
                                    pTargetType = ((byte)0xff).GetType();
                                    break;
                                case enumSDKVariableType.enumSDKVariableType_ENUMERATED16 :
                                    pTargetType = ((ushort)0xffffu).GetType();
                                    break;
                                case enumSDKVariableType.enumSDKVariableType_ENUMERATED32 :
                                case enumSDKVariableType.enumSDKVariableType_INDEX  :
                                    pTargetType = ((uint)0xffffffffu).GetType();
                                    break;
                                default :
                                    pTargetType = pComboBoxItem.ID.GetType();
                                    break;
                            }
                        }

                        // An ID that isn't IConvertible leaves Value unchanged. ChangeType throws
                        // if the number doesn't fit the target, for example an ID of 300 with a
                        // byte target.
                        if (pComboBoxItem.ID is System.IConvertible)
                            Value = Convert.ChangeType(pComboBoxItem.ID , pTargetType);
                    }
                }
            }

        }

        #endregion

        #region DisplayValue

        /// <summary>
        /// The label of the item whose ID matches the value, the value's own text when no item
        /// matches, or empty for null.
        /// </summary>
        public string DisplayValue
        {
            get {return GetDispalyValue(_oValue);}
        }

        #endregion

        #region Value editor handling

        private void InitInternalEditor()
        {
            Control ctrlEditor = null;
            // Editable yields a DropDownList combo box, enabled only when not read-only and wired
            // to the selection and drop-down handlers; otherwise a plain label.
            if (Editable)
            {
                ctrlEditor = new ComboBox();
                (ctrlEditor as ComboBox).Enabled = !ReadOnly;
                (ctrlEditor as ComboBox).DropDownStyle = ComboBoxStyle.DropDownList;
                (ctrlEditor as ComboBox).SelectedIndexChanged += new EventHandler(OnInternalComboBox_SelectedIndexChanged);
                (ctrlEditor as ComboBox).DropDown += new EventHandler(CParamComboBox_DropDown);
            }
            else
                ctrlEditor = new System.Windows.Forms.Label();

            ctrlEditor.Dock = DockStyle.Fill;
            ctrlEditor.Location = new System.Drawing.Point(0,0);
            ctrlEditor.Name = "ValueEditor";
            ctrlEditor.Width = this.Width;
            ctrlEditor.TabIndex = 0;
            ctrlEditor.Font = this.Font;

            Size pSize;
            using (Graphics g = ctrlEditor.CreateGraphics())
            {
                // Measures the current display text, or a single space when it is empty, so a
                // label still gets a non-zero text height.
                pSize = Size.Ceiling(g.MeasureString((DisplayValue == string.Empty) ? " " : DisplayValue , ctrlEditor.Font));
            }
            
            // A combo box keeps its own height and only the text width is used; a label is resized
            // to the text height.
            if (ctrlEditor is ComboBox)
                pSize = new Size(pSize.Width , ctrlEditor.Height);
            else
                ctrlEditor.Height = pSize.Height;

            // Set before this.Height so that SetBoundsCore, which ignores the requested height,
            // applies the new editor height.
            _iInternalHeight = ctrlEditor.Height;
            this.Height = ctrlEditor.Height;


            this.SuspendLayout();
            try
            {
                // The old editor is swapped out and disposed, and Controls is cleared, so only the
                // new editor remains as a child.
                Control ctrl = _ctrlValue;
                _ctrlValue = ctrlEditor;
                ctrlEditor = null;

                if (ctrl != null)
                {
                    ctrl.Dispose();
                    ctrl = null;
                    Controls.Clear();
                }
                
                Controls.Add(_ctrlValue);

                InitCustomFocusHandling(_ctrlValue);

                // Fills the new combo box or label from the current value and items, which also
                // recomputes the minimum width.
                RefreshDisplayValue();
            }
            catch(Exception)
            {
                throw ;
            }
            finally
            {
                this.ResumeLayout(false);
            }

            // These run after layout resumes and may raise LineHeightChanged and
            // MinimumWidthChanged. The final minimum width comes from the measured display text,
            // set after the one RefreshDisplayValue computed.
            SetLineHeight(_iInternalHeight);
            SetMinimumWidth(pSize.Width);
        }

        private void SetLineHeight(int iLineHeight)
        {
            if (_iLineHeight != iLineHeight)
            {
                _iLineHeight = iLineHeight;
                OnLineHeightChanged();
            }
        }

        /// <summary>
        /// Example: a combo box with text 80 wide gives 80 + 20 = 100. An EditorMinWidth of 120
        /// raises that to 120, and an EditorMaxWidth of 90 then caps it at 90, because the maximum
        /// is applied last. Style limits of zero or less are ignored.
        /// </summary>
        private void SetMinimumWidth(int iMinimumWidth)
        {
            if (_ctrlValue is ComboBox)
                iMinimumWidth += _ciDropDownButtonWidth;

            if (_pStyle != null)
            {
                if (_pStyle.EditorMinWidth > 0)
                    iMinimumWidth = Math.Max(iMinimumWidth , _pStyle.EditorMinWidth);
                if (_pStyle.EditorMaxWidth > 0)
                    iMinimumWidth = Math.Min(iMinimumWidth , _pStyle.EditorMaxWidth);
            }

            if (_iMinimumWidth != iMinimumWidth)
            {
                _iMinimumWidth = iMinimumWidth;
                OnMinimumWidthChanged();
            }
        }

        /// <summary>
        /// Takes the larger of the control's text width and the pixel width of the longest item
        /// label. The longest label is chosen by character count after trimming NUL and space
        /// characters, and only that one is measured.
        /// </summary>
        private int CalcMinimumWidth()
        {
            int iMinimumWidth = 0;
            if (_ctrlValue != null)
            {
                iMinimumWidth = CDeviceParameterHelper.GetControlTextWidth(_ctrlValue);

                if (_alEnumItems != null && _alEnumItems.Count > 0)
                {
                    // Nur die Werte, da die IDs auch der Wert selbst sein koennten.
                    // Max Width Value.
                    string strValue = string.Empty;
                    foreach (CComboBoxItem pComboBoxItem in _alEnumItems)
                        if (pComboBoxItem != null && pComboBoxItem.Value.Trim('\0', ' ').Length > strValue.Length)
                            strValue = pComboBoxItem.Value.Trim('\0', ' ');

                    if (strValue.Length > 0)
                    {
                        using (Graphics g = _ctrlValue.CreateGraphics())
                        {
                            iMinimumWidth = Math.Max(iMinimumWidth , Size.Ceiling(g.MeasureString(strValue , _ctrlValue.Font)).Width);
                        }
                    }
                }
            }

            return iMinimumWidth;
        }

        #endregion

        #region Value accessing

        /// <summary>
        /// Returns null when the cache was released, no value observer exists, or the observer
        /// holds no value; EditModeEnabled then keeps the current value.
        /// </summary>
        private object GetLastObserverValue()
        {
            if (_pObserversCache != null)
            {
                IObserver pObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE];
                if (pObserver != null)
                    return pObserver.Value ;
            }

            return null ;
        }

        /// <summary>
        /// Each item ID is compared with the value first as is, then, when the types differ, after
        /// converting the value to the ID's type. For example, a value of uint 2 matches an item
        /// with byte ID 2 through the second test.
        /// </summary>
        private string GetDispalyValue(object oValue)
        {
            if (_alEnumItems != null && _alEnumItems.Count > 0 && oValue != null)
            {
                foreach (CComboBoxItem pComboBoxItem in _alEnumItems)
                {
                    if (CCommonUsed.VarEquals(pComboBoxItem.ID , oValue))
                        return pComboBoxItem.Value;

                    if (pComboBoxItem.ID != null && oValue != null && 
                        pComboBoxItem.ID.GetType() != oValue.GetType() &&
                        CCommonUsed.VarEquals(pComboBoxItem.ID , Convert.ChangeType(oValue , pComboBoxItem.ID.GetType())))
                        return pComboBoxItem.Value;
                }
            }

            if (oValue == null)
                return string.Empty;

            return oValue.ToString();
        }

        private void RefreshDisplayValue()
        {
            if (_ctrlValue is ComboBox)
            {
                if (_alEnumItems != null)
                {
                    ComboBox pComboBox = _ctrlValue as ComboBox;

                    // The counter blocks OnInternalComboBox_SelectedIndexChanged while the items
                    // are replaced and the selection is reset.
                    Interlocked.Increment(ref _iRefreshingDisplayValue);
                    try
                    {
                        pComboBox.BeginUpdate();
                        try
                        {
                            pComboBox.Items.Clear();
                            pComboBox.Items.AddRange(_alEnumItems.ToArray());
                            // Starts unselected, so a value with no matching ID leaves the box
                            // empty.
                            pComboBox.SelectedIndex = -1;

                            if (_oValue != null && _alEnumItems.Count > 0)
                            {
                                // The value is converted once to the type of the first item's ID,
                                // that converted value is used for every comparison, and the first
                                // matching index is selected.
                                object oValueToCompare = Convert.ChangeType(_oValue , (_alEnumItems[0] as CComboBoxItem).ID.GetType());
                                for (int iIdx = 0 ; iIdx < pComboBox.Items.Count ; iIdx ++)
                                {
                                    CComboBoxItem psComboBoxItem = pComboBox.Items[iIdx] as CComboBoxItem;
                                    if (psComboBoxItem != null && 
                                        CCommonUsed.VarEquals(psComboBoxItem.ID , oValueToCompare))
                                    {
                                        pComboBox.SelectedIndex = iIdx;
                                        break;
                                    }
                                }
                            }
                        }
                        finally
                        {
                            pComboBox.EndUpdate();
                        }
                    }
                    finally
                    {
                        Interlocked.Decrement(ref _iRefreshingDisplayValue);
                    }
                }
            }
            else if (_ctrlValue != null)
            {
                // A label simply shows the display text.
                _ctrlValue.Text = DisplayValue;
            }

            // When _alEnumItems is null, a combo box keeps its old items and selection, but the
            // width is still recalculated.
            if (_ctrlValue != null)
                SetMinimumWidth(CalcMinimumWidth());
        }
        #endregion

        #region Style handling
        private void ApplyStyle()
        {
            if (_pStyle != null && _ctrlValue != null)
            {
                this.SuspendLayout();

                try
                {

                    // A transparent style colour is set only on a label, leaving this control and
                    // a combo box with their current background; any other colour goes on both.
                    // Errors are logged, not thrown.
                    if (_pStyle.BackColor == Color.Transparent)
                    {
                        if (_ctrlValue is Label)
                            _ctrlValue.BackColor = _pStyle.BackColor;
                    }
                    else
                    {
                        this.BackColor = _pStyle.BackColor;
                        _ctrlValue.BackColor = _pStyle.BackColor;
                    }

                    _ctrlValue.ForeColor = _pStyle.ForeColor;
                }
                catch (Exception ex)
                {
                    Log.Error(this, "Mode style applying to CParamComboBox failed.", ex);
                }
                finally
                {
                   this.ResumeLayout(false);
                }
            }
        }
        #endregion

        #region Observer handling

        /// <summary>
        /// With a non-empty name, this requests the value observer and caches it if one is
        /// returned, recording the request either way. It then starts the type-related observer.
        /// </summary>
        private void StartInternalObservers()
        {
            if (_strParameterName != null && _strParameterName != string.Empty)
            {
                IObserver pObserver = base.ObserverManager.GetObserver(SdkAccessType , _strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE);
                if (pObserver != null)
                {
                    pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnValueObserver_ValueCnanged);
                    _pObserversCache.Add(pObserver);
                }
                _alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.eSDK_VALUE);

                StartValueTypeRelatedObservers();
            }
        }

        /// <summary>
        /// Disposes the previous type-related observers first. It then subscribes to the
        /// current-item observer when read-only, or to the item-list observer otherwise.
        /// </summary>
        private void StartValueTypeRelatedObservers()
        {
            ClearValueTypeRelatedObservers();

            if (_strParameterName != null && _strParameterName != string.Empty)
            {
                IObserver pObserver = null;
                if (ReadOnly)
                {
                    pObserver = base.ObserverManager.GetObserver(SdkAccessType, _strParameterName, enumSDKStdAttributeObserver.eSDKStdAttributeObserverCHOICE_ENUM );
                    if (pObserver != null)
                    {
                        pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnCurrentEnumItemLabel_ValueCnanged);
                        _pVlueTypeRelatedObserversCache.Add(pObserver);
                    }
                    _alRequiredValueTypeRelatedObservers.Add(enumSDKStdAttributeObserver.eSDKStdAttributeObserverCHOICE_ENUM);

                    return;
                }

                pObserver = base.ObserverManager.GetObserver(SdkAccessType , _strParameterName, enumSDKStdAttributeObserver.eSDK_ITEM_LIST);
                if (pObserver != null)
                {
                    pObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnValidEnumLabelList_ValueCnanged);
                    _pVlueTypeRelatedObserversCache.Add(pObserver);
                }
                _alRequiredValueTypeRelatedObservers.Add(enumSDKStdAttributeObserver.eSDK_ITEM_LIST);
            }
        }

        /// <summary>
        /// Only an explicit dispose disposes observers and clears the request lists; both caches
        /// are set to null either way.
        /// </summary>
        private void ReleaseInternalObservers(bool bDisposing)
        {
            if (bDisposing)
            {
                if (_pObserversCache != null)
                {
                    foreach (IObserver pObserver in _pObserversCache)
                        if (pObserver is IDisposable)
                            (pObserver as IDisposable).Dispose();

                    _pObserversCache.Clear();
                }

                ClearValueTypeRelatedObservers();
                _alRequiredInternalObservers.Clear();
            }

            _pVlueTypeRelatedObserversCache = null;
            _pObserversCache = null;
        }

        /// <summary>
        /// The request list is cleared together with the cache, so GetObserversInfo lists only the
        /// observers requested since the last restart.
        /// </summary>
        private void ClearValueTypeRelatedObservers()
        {
            if (_pVlueTypeRelatedObserversCache != null)
            {
                foreach (IObserver pObserver in _pVlueTypeRelatedObserversCache)
                    if (pObserver is IDisposable)
                        (pObserver as IDisposable).Dispose();

                _pVlueTypeRelatedObserversCache.Clear();
                _alRequiredValueTypeRelatedObservers.Clear();
            }
        }

        /// <summary>
        /// Copies a changed observer value into Value, which refreshes the display unless editing
        /// is in progress.
        /// </summary>
        private void OnValueObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue , e.NewValue))
            {
                Value = e.NewValue;
            }

            OnValueObserverTriggered();
        }

        /// <summary>
        /// Expects a one-dimensional pair, with the ID at the lower bound and the label at the
        /// upper bound, and replaces the items with that single entry; any other shape clears the
        /// items. For example, the pair {4, "Auto"} yields one item with ID 4 and label Auto.
        /// </summary>
        private void OnCurrentEnumItemLabel_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue , e.NewValue))
            {
                if (e.NewValue != null && e.NewValue is Array && (e.NewValue as Array).Rank == 1 && (e.NewValue as Array).GetLength(0) == 2)
                {
                    // Die gelesenen Werte key = id , Value = ItemText bzw. description.
                    if (_alEnumItems != null)
                        _alEnumItems.Clear();

                    Array aValue = e.NewValue as Array;
                    _alEnumItems = new ArrayList();
                    _alEnumItems.Add(new CComboBoxItem(aValue.GetValue(aValue.GetLowerBound(0)) , aValue.GetValue(aValue.GetUpperBound(0)).ToString()));
                }
                else
                    _alEnumItems = null;

                RefreshDisplayValue();
            }
        }

        /// <summary>
        /// Expects an n-by-2 array with one row per item, the ID in the first column and the label
        /// in the second. For example, rows {0, "Off"} and {1, "On"} yield two items in row order.
        /// An empty array or any other shape leaves _alEnumItems null.
        /// </summary>
        private void OnValidEnumLabelList_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue , e.NewValue))
            {
                if (e.NewValue != null && e.NewValue is Array && (e.NewValue as Array).Rank == 2 && (e.NewValue as Array).GetLength(1) == 2)
                {
                    // Die gelesenen Werte key = id , Value = ItemText bzw. description.
                    if (_alEnumItems != null)
                    {
                        _alEnumItems.Clear();
                        _alEnumItems = null;
                    }

                    Array aValue = e.NewValue as Array;
                    if (aValue.Length > 0)
                    {
                        _alEnumItems = new ArrayList();

                        for (int iIdx = aValue.GetLowerBound(0); iIdx <= aValue.GetUpperBound(0); iIdx ++)
                        {
                            _alEnumItems.Add(new CComboBoxItem(aValue.GetValue(iIdx, aValue.GetLowerBound(1)), aValue.GetValue(iIdx, aValue.GetUpperBound(1)).ToString()));
                        }
                    }
                }
                else
                    _alEnumItems = null;

                RefreshDisplayValue();
            }
        }


        #endregion

        #region Debug info

        /// <summary>
        /// Builds a text dump of the parameter name, the value and its types, and each requested
        /// observer. Each observer line shows + or - for present or missing, its callback count,
        /// its kind and its value, with arrays formatted through CCommonUsed.ConvertArrayToString.
        /// </summary>
        public override string GetObserversInfo()
        {
            StringBuilder pDebugInfoBuffer = new StringBuilder();

            pDebugInfoBuffer.Append("-ParamComboBox-\n");
            pDebugInfoBuffer.AppendFormat("Parameter Name: {0}\n" , _strParameterName);
            pDebugInfoBuffer.AppendFormat("Value: {0}\n" , _oValue);
            pDebugInfoBuffer.AppendFormat("Value Type: {0}\n" , (_oValue == null) ? "" : _oValue.GetType().ToString());
            pDebugInfoBuffer.AppendFormat("Value SdkType: {0}\n" , _enValueSdkType);
            pDebugInfoBuffer.Append("Observers:\n");
            // The value observer comes from the internal cache.
            foreach (enumSDKStdAttributeObserver enObserverType in _alRequiredInternalObservers)
            {
                IObserver pObserver = _pObserversCache[_strParameterName, enObserverType];
                pDebugInfoBuffer.AppendFormat("\t{0}[{1}] {2} observer: {3}\n" , (pObserver != null)?"+":"-" , (pObserver != null)?pObserver.CallbackCont:0 , enObserverType , 
                    (pObserver != null && pObserver.Value != null) ? 
                    (((pObserver.Value.GetType() == typeof(Array)) || (pObserver.Value.GetType().BaseType == typeof(Array))) ? CCommonUsed.ConvertArrayToString(pObserver.Value as Array , 10) : pObserver.Value) : "");
            }

            // The current-item or item-list observer comes from the type-related cache.
            foreach (enumSDKStdAttributeObserver enObserverType in _alRequiredValueTypeRelatedObservers)
            {
                IObserver pObserver = _pVlueTypeRelatedObserversCache[_strParameterName , enObserverType];
                pDebugInfoBuffer.AppendFormat("\t{0}[{1}] {2} observer: {3}\n" , (pObserver != null)?"+":"-" , (pObserver != null)?pObserver.CallbackCont:0 , enObserverType , 
                    (pObserver != null && pObserver.Value != null) ? 
                    (((pObserver.Value.GetType() == typeof(Array)) || (pObserver.Value.GetType().BaseType == typeof(Array))) ? CCommonUsed.ConvertArrayToString(pObserver.Value as Array , 10) : pObserver.Value) : "");
            }

            return pDebugInfoBuffer.ToString();
        }
        #endregion
    }
}
