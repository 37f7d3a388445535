/*
 * A WinForms editor for a device parameter whose value is a set of bit flags. When Editable it
 * hosts a CheckedComboBox with one checkbox per flag, and otherwise a Label that joins the names
 * of the set flags. Two observers feed it: the value observer writes Value, and the item-list
 * observer rebuilds the flag list and refreshes the checks. Checking an item ORs or XORs that
 * item's bits into Value and raises ValueChanged. The first drop-down or check enters edit mode,
 * which pauses the value observer until edit mode ends, when the last observed value is reloaded.
 * Initialize(container, name) must run before observers start, and changing Editable recreates the
 * hosted control.
 */
namespace ZenbeFen.GenericUI.MenuElementParameter.Editors
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using ZenbeFen.WinForms.Controls;
    using ZenbeFen.GenericUI.Framework;
    using ZenbeFen.GenericUI.Framework.Controls;
    using ZenbeFen.GenericUI.Framework.Controls.Style;
    using ZenbeFen.GenericUI.Framework.Interface;
    using ZenbeFen.GenericUI.Framework.Observation;
    using BrinoLin.Infrastructure.Logging;
    using SDKTYPELIBLib;

    public class CParamCheckedComboBox : CModuleControl, IDeviceParameterValueEditor
    {
        /// <summary>
        /// Added by SetMinimumWidth to the measured text width when the hosted control is a
        /// CheckedComboBox, leaving room for its drop-down button.
        /// </summary>
        private const int _ciDropDownButtonWidth = 20;
        /// <summary>
        /// Placed between flag names in GetDispalyValue, so flags 1 "A" and 4 "C" set in value 5
        /// display as "A | C".
        /// </summary>
        private const string _cstrDefaultCeckedItemsSeparator = " | ";

        private System.ComponentModel.IContainer components = null;
        private ToolTipManager _ttmToolTip;

        /// <summary>
        /// Holds one flag of the list, pairing its bit mask (ID) with its display text (Value); the
        /// combo box binds to these through DisplayMember "Value" and ValueMember "ID".
        /// </summary>
        private class CCheckedComboBoxItem
        {
            private object _oID;
            private string _strValue;

            public CCheckedComboBoxItem(object oID, string strValue)
            {
                // A null ID is rejected because IsBitSet and the bit arithmetic in
                // OnInternalCheckedComboBox_ItemCheck convert the ID to an integral type.
                if (oID == null)
                {
                    throw new ArgumentNullException("oID");
                }
                // A null text becomes empty so GetHashCode and Equals never dereference null.
                if (strValue == null)
                {
                    strValue = String.Empty;
                }
                _oID = oID;
                _strValue = strValue;
            }

            public object ID
            {
                get { return _oID; }
            }

            public string Value
            {
                get { return _strValue; }
            }

            /// <summary>
            /// Serves as a hash function for a particular type.
            /// </summary>
            /// <returns>A hash code for the current Object.</returns>
            public override int GetHashCode()
            {
                // Hashes both fields, matching Equals, which requires both ID and text to match.
                return _oID.GetHashCode() ^ _strValue.GetHashCode();
            }

            /// <summary>
            /// Determines whether the specified Object is equal to the current Object.
            /// </summary>
            /// <param name="obj">The Object to compare with the current Object. </param>
            /// <returns>
            /// Returns true if the specified Object is equal to the current Object; 
            /// otherwise false.
            /// </returns>
            public override bool Equals(object obj)
            {
                // Items are equal when IDs match through CCommonUsed.VarEquals and texts match;
                // any other object falls back to object.Equals, which is reference equality.
                if (obj is CCheckedComboBoxItem)
                {
                    CCheckedComboBoxItem cItem = obj as CCheckedComboBoxItem;
                    return CCommonUsed.VarEquals(ID, cItem.ID) && Value == cItem.Value;
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Returns a String that represents the current Object.
            /// </summary>
            /// <returns>A String that represents the current Object.</returns>
            public override string ToString()
            {
                return String.Format("ID: {0}; Value: {1}", _oID, _strValue);
            }
        }

        public CParamCheckedComboBox()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._ttmToolTip = new ZenbeFen.WinForms.Controls.ToolTipManager(this.components);
            this._ttmToolTip.AutoPopDelay = 5000;
            this._ttmToolTip.InitialDelay = 0;
            this._ttmToolTip.IsBalloon = true;
            this._ttmToolTip.MaxWidth = 400;
            this._ttmToolTip.ReshowDelay = 0;
            this._ttmToolTip.ShowAlways = true;
            // 
            // CParamCheckedComboBox
            // 
            this.Name = "CParamCheckedComboBox";
            this.Size = new System.Drawing.Size(150, 21);
        }

        # region Overrides

        private string _strParameterName = String.Empty;
        /// <summary>
        /// Builds the hosted control without a parameter name and starts no observers, so Value
        /// only changes when set from outside; the IDeviceParameterValueEditor overload is the one
        /// that connects to observers.
        /// </summary>
        public override void Initialize(IViewContainer pViewContainer)
        {
            base.Initialize(pViewContainer);
            InitInternalEditor();
            // Copied only after the hosted control exists, so the ReadOnly and Editable setters,
            // which check IsInitialized, never touch a missing control.
            _bInitialized = base.IsInitialized;
        }

        public override bool IsInitialized
        {
            get { return _bInitialized; }
        }

        /// <summary>
        /// Observers are released before the designer components, and base.Release runs last.
        /// </summary>
        protected override void Release(bool disposing)
        {
            Log.Debug(this, "+OnRelease");
            ReleaseInternalObservers(disposing);
            this.ReleaseComponents(components);
            Log.Debug(this, "-OnRelease");
            base.Release(disposing);
        }

        /// <summary>
        /// Ignores the requested height and keeps the one measured by InitInternalEditor, so the
        /// control always stays one text line tall.
        /// </summary>
        protected override void SetBoundsCore(int x, int y,
                                              int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, _iInternalHeight, specified);
        }

        /// <summary>
        /// Every hosted control gets these handlers so that clicks and focus changes inside it
        /// reach the parent CDeviceParameter.
        /// </summary>
        private void InitCustomFocusHandling(Control pControl)
        {
            pControl.Click += new EventHandler(OnInternalControl_Click);
            pControl.Enter += new EventHandler(OnInternalControl_Enter);
            pControl.Leave += new EventHandler(OnInternalControl_Leave);
            pControl.GotFocus += new EventHandler(OnInternalControl_GotFocus);
            pControl.LostFocus += new EventHandler(OnInternalControl_LostFocus);
        }

        /// <summary>
        /// Only a CDeviceParameter parent is invalidated; any other parent is left alone.
        /// </summary>
        private void InvalidateParentDeviceParameter()
        {
            if (Parent is CDeviceParameter)
            {
                (Parent as CDeviceParameter).Invalidate();
            }
        }

        /// <summary>
        /// Handlers skip their work during or after disposal, when the parent may already be gone.
        /// </summary>
        private bool CanHandleEvents
        {
            get
            {
                return !IsDisposed && !Disposing;
            }
        }

        private void OnInternalControl_Click(object sender, EventArgs e)
        {
            if (CanHandleEvents)
            {
                // A Label, or a disabled combo box in read-only mode, cannot be selected, so the
                // click moves focus to the parent CDeviceParameter instead.
                if ((sender as Control).CanSelect)
                {
                    InvalidateParentDeviceParameter();
                }
                else if (Parent is CDeviceParameter)
                {
                    (Parent as CDeviceParameter).Focus();
                }
            }
        }

        private void OnInternalControl_Enter(object sender, EventArgs e)
        {
            if (CanHandleEvents)
            {
                InvalidateParentDeviceParameter();
            }
        }

        private void OnInternalControl_Leave(object sender, EventArgs e)
        {
            if (CanHandleEvents)
            {
                InvalidateParentDeviceParameter();
            }
        }

        private void OnInternalControl_GotFocus(object sender, EventArgs e)
        {
            if (CanHandleEvents)
            {
                InvalidateParentDeviceParameter();
            }
        }

        private void OnInternalControl_LostFocus(object sender, EventArgs e)
        {
            if (CanHandleEvents)
            {
                InvalidateParentDeviceParameter();
            }
        }

        #endregion Overrides

        #region IDeviceParameterValueEditor

        /// <summary>
        /// Sets the parameter name before building the editor and starting observers, because
        /// StartInternalObservers skips everything when the name is empty.
        /// </summary>
        public void Initialize(IViewContainer pViewContainer, string strParameterName)
        {
            base.Initialize(pViewContainer);
            _strParameterName = strParameterName;
            InitInternalEditor();
            StartInternalObservers();
            _bInitialized = base.IsInitialized;
        }

        private CEditorControlStyle _pStyle = null;

        /// <summary>
        /// Stores the style so SetMinimumWidth can apply its EditorMinWidth and EditorMaxWidth
        /// limits later, then applies its colors at once.
        /// </summary>
        public void ApplyStyle(CEditorControlStyle pStyle)
        {
            _pStyle = pStyle;
            ApplyStyle();
        }

        private int _iMinimumWidth = 0;
        public int MinimumWidth
        {
            get { return _iMinimumWidth; }
        }

        public event EventHandler MinimumWidthChanged;

        public bool MultiLine
        {
            get { return false; }
        }

        private int _iLineHeight = 21;
        public int LineHeight
        {
            get { return _iLineHeight; }
        }

        public event EventHandler LineHeightChanged;

        /// <summary>
        /// Focuses the hosted control when it can take focus, otherwise this control.
        /// </summary>
        void IDeviceParameterValueEditor.Focus()
        {
            if (_ctrlValue != null && _ctrlValue.CanFocus)
            {
                _ctrlValue.Focus();
            }
            else
            {
                base.Focus();
            }
        }

        #endregion IDeviceParameterValueEditor

        #region IValueEditor

        bool _bReadOnly = true;
        /// <summary>
        /// Defaults to true. Before initialization only the field changes; InitInternalEditor later
        /// reads it to enable or disable the combo box.
        /// </summary>
        public bool ReadOnly
        {
            get { return _bReadOnly; }
            set
            {
                if (_bReadOnly != value)
                {
                    _bReadOnly = value;
                    if (IsInitialized)
                    {
                        // Read-only disables the combo box and detaches the check and drop-down
                        // handlers, so the user can no longer start an edit.
                        if (_ctrlValue is CheckedComboBox)
                        {
                            (_ctrlValue as CheckedComboBox).Enabled = !_bReadOnly;

                            if (!_bReadOnly)
                            {
                                // InitInternalEditor attached them already; they are attached once.
                                (_ctrlValue as CheckedComboBox).ItemCheck -= new ItemCheckEventHandler(OnInternalCheckedComboBox_ItemCheck);
                                (_ctrlValue as CheckedComboBox).DropDown -= new EventHandler(CParamCheckedComboBox_DropDown);
                                (_ctrlValue as CheckedComboBox).ItemCheck += new ItemCheckEventHandler(OnInternalCheckedComboBox_ItemCheck);
                                (_ctrlValue as CheckedComboBox).DropDown +=new EventHandler(CParamCheckedComboBox_DropDown);
                            }
                            else
                            {
                                (_ctrlValue as CheckedComboBox).ItemCheck -= new ItemCheckEventHandler(OnInternalCheckedComboBox_ItemCheck);
                                (_ctrlValue as CheckedComboBox).DropDown -= new EventHandler(CParamCheckedComboBox_DropDown);
                            }
                        }
                        // The tooltip that lists every flag with its state is shown only in
                        // read-only mode, so it is rebuilt whenever ReadOnly changes.
                        UpdateItemsToolTip();
                    }
                }
            }
        }

        bool _bEditable = false;
        /// <summary>
        /// Chooses the hosted control: true gives a CheckedComboBox and false gives a Label.
        /// </summary>
        public bool Editable
        {
            get { return _bEditable; }
            set
            {
                if (_bEditable != value)
                {
                    _bEditable = value;
                    // The control can be selected only when editable.
                    SetStyle(ControlStyles.Selectable, _bEditable);
                    if (IsInitialized)
                    {
                        // Recreate the internal editor
                        InitInternalEditor();
                        UpdateItemsToolTip();
                    }
                }
            }
        }

        #endregion IValueEditor

        #region IValueProvider

        object _oValue = null;
        /// <summary>
        /// Setting a value equal to the current one, by CCommonUsed.VarEquals, does nothing.
        /// </summary>
        public object Value
        {
            get { return _oValue; }
            set
            {
                if (!CCommonUsed.VarEquals(_oValue, value))
                {
                    _oValue = value;
                    // In edit mode the display is not refreshed, so checks the user is toggling
                    // are not rewritten by the value they produce.
                    if (!_bEditModeEnabled)
                    {
                        RefreshDisplayValue();
                    }
                    OnValueChanged();
                }
            }
        }

        public event EventHandler ValueChanged;
        public event EventHandler ValueObserverTriggered;

        private SDKTYPELIBLib.enumSDKVariableType _enValueSdkType = SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8;
        /// <summary>
        /// A type outside IsSupportedValueSdkType is ignored silently. A supported new type
        /// restarts the item-list observer and refreshes the display.
        /// </summary>
        public SDKTYPELIBLib.enumSDKVariableType ValueSdkType
        {
            get { return _enValueSdkType; }
            set
            {
                if (_enValueSdkType != value)
                {
                    if (!IsSupportedValueSdkType(value))
                    {
                        return;
                    }
                    _enValueSdkType = value;
                    StartValueTypeRelatedObservers();
                    RefreshDisplayValue();
                }
            }
        }

        /// <summary>
        /// Accepts only the four bit-enumerated SDK types; OnInternalCheckedComboBox_ItemCheck uses
        /// the type to choose the integral type of a first value.
        /// </summary>
        public bool IsSupportedValueSdkType(SDKTYPELIBLib.enumSDKVariableType enSdkValueType)
        {
            bool bSupported = false;
            switch(enSdkValueType)
            {
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED16:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED32:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
                    bSupported = true;
                    break;
            }
            return bSupported;
        }

        /// <summary>
        /// No input is checked, so any entered value counts as valid.
        /// </summary>
        public bool IsValidValueEntered
        {
            get { return true; }
        }

        public event DeviceParameterBeginEditEventHandler BeginEdit;
        /// <summary>
        /// Raised before edit mode is switched on and carries the value the edit started from.
        /// </summary>
        private void OnBeginEdit(object oValueBefireEdit)
        {
            if (BeginEdit != null)
            {
                BeginEdit(this, new CDeviceParameterBeginEditEventArgs(oValueBefireEdit));
            }
        }

        #endregion IValueProvider

        #region IEditor

        private bool _bEditModeEnabled = false;
        /// <summary>
        /// Turning edit mode on disables the value observer and raises ValueChanged. Turning it off
        /// enables the observer again, closes the drop-down, and reloads the last observed value,
        /// which discards the user's edits unless that value is null.
        /// </summary>
        public bool EditModeEnabled
        {
            get
            {
                return _bEditModeEnabled;
            }
            set
            {
                _bEditModeEnabled = value;
                IObserver cObserver;
                if (_pObserversCache != null)
                {
                    cObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE];
                    if (cObserver != null)
                    {
                        cObserver.Enabled = !_bEditModeEnabled;
                    }
                }
                if (_bEditModeEnabled)
                {
                    // Raised even though Value did not change, so listeners see the start of an
                    // edit.
                    OnValueChanged();
                }
                else
                {
                    if (_ctrlValue is CheckedComboBox)
                    {
                        (_ctrlValue as CheckedComboBox).DroppedDown = false;
                    }
                    // A null observer value keeps the edited value in place.
                    object oValue = GetLastObserverValue();
                    if (oValue != null)
                    {
                        _oValue = oValue;
                        RefreshDisplayValue();
                    }
                }
            }
        }
        /// <summary>
        /// Calls Reset on the value observer, if there is one.
        /// </summary>
        public void RefreshValue()
        {
            if (_pObserversCache != null)
            {
                IObserver cObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE];
                if (cObserver != null)
                {
                    cObserver.Reset();
                }
            }
        }

        #endregion IEditor

        #region User provider

        private void OnMinimumWidthChanged()
        {
            if (MinimumWidthChanged != null)
            {
                MinimumWidthChanged(this, EventArgs.Empty);
            }
        }

        private void OnLineHeightChanged()
        {
            if (LineHeightChanged != null)
            {
                LineHeightChanged(this, EventArgs.Empty);
            }
        }

        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private void OnValueObserverTriggered()
        {
            if (ValueObserverTriggered != null)
            {
                ValueObserverTriggered(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Nonzero while the code itself changes checks or bindings. The ItemCheck handler does
        /// nothing then, so refreshing never counts as a user edit.
        /// </summary>
        private int _iRefreshingDisplayValue = 0;
        /// <summary>
        /// The first drop-down starts an edit session, raising BeginEdit and then switching edit
        /// mode on.
        /// </summary>
        private void CParamCheckedComboBox_DropDown(object sender, EventArgs e)
        {
            if (!EditModeEnabled)
            {
                OnBeginEdit(_oValue);
                EditModeEnabled = true;
            }

            if ((sender as Control).CanSelect)
            {
                InvalidateParentDeviceParameter();
            }
            else if (Parent is CDeviceParameter)
            {
                (Parent as CDeviceParameter).Focus();
            }
        }

        /// <summary>
        /// Turns a user check change into a new Value. With no value yet, the clicked item's ID
        /// becomes the value.
        /// </summary>
        private void OnInternalCheckedComboBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_iRefreshingDisplayValue == 0)
            {
                if (!EditModeEnabled)
                {
                    OnBeginEdit(_oValue);
                    EditModeEnabled = true;
                }
                // The item is looked up by the event index in the bound _alEnumItems.
                CheckedComboBox cCheckedComboBox = (sender as CheckedComboBox);
                CCheckedComboBoxItem cItem = cCheckedComboBox.Items[e.Index] as CCheckedComboBoxItem;
                // The type comes from ValueSdkType: ENUMERATED8 gives Byte, ENUMERATED16 gives
                // UInt16, and ENUMERATED32 and plain ENUMERATED give UInt32. With ENUMERATED16 and
                // item ID 4 as an Int32, Value becomes (UInt16)4.
                if (Value == null)
                {
                    Type tType;
                    switch (_enValueSdkType)
                    {
                        case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
                            tType = byte.MaxValue.GetType();
                            break;

                        case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED16:
                            tType = UInt16.MaxValue.GetType();
                            break;

                        case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED32:
                        case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
                            tType = UInt32.MaxValue.GetType();
                            break;

                        default:
                            tType = cItem.ID.GetType();
                            break;
                    }
                    Value = Convert.ChangeType(cItem.ID, tType);
                }
                else
                {
                    // Indeterminate counts as checked, as does Checked.
                    bool bSetBit = e.NewValue != CheckState.Unchecked;
                    switch (Type.GetTypeCode(Value.GetType()))
                    {
                        case TypeCode.SByte:
                            // Setting ORs the item's bits into the value, so other flags are kept.
                            // For example, 0x05 | 0x02 = 0x07. For an item that was checked, its
                            // bits are present, so XOR removes them: 0x07 ^ 0x02 = 0x05. The
                            // operators yield Int32, so the result is converted back to SByte.
                            Value = bSetBit ?
                                Convert.ChangeType((SByte)Value | (SByte)Convert.ChangeType(cItem.ID, TypeCode.SByte), TypeCode.SByte) :
                                Convert.ChangeType((SByte)Value ^ (SByte)Convert.ChangeType(cItem.ID, TypeCode.SByte), TypeCode.SByte);
                            break;

                        case TypeCode.Int16:
                            Value = bSetBit ?
                                Convert.ChangeType((Int16)Value | (Int16)Convert.ChangeType(cItem.ID, TypeCode.Int16), TypeCode.Int16) :
                                Convert.ChangeType((Int16)Value ^ (Int16)Convert.ChangeType(cItem.ID, TypeCode.Int16), TypeCode.Int16);
                            break;

                        // Int32, Int64, UInt32 and UInt64 need no conversion back, because the
                        // operators already yield the operand type.
                        case TypeCode.Int32:
                            Value = bSetBit ?
                                (Int32)Value | (Int32)Convert.ChangeType(cItem.ID, TypeCode.Int32) :
                                (Int32)Value ^ (Int32)Convert.ChangeType(cItem.ID, TypeCode.Int32);
                            break;

                        case TypeCode.Int64:
                            Value = bSetBit ?
                                (Int64)Value | (Int64)Convert.ChangeType(cItem.ID, TypeCode.Int64) :
                                (Int64)Value ^ (Int64)Convert.ChangeType(cItem.ID, TypeCode.Int64);
                            break;

                        case TypeCode.Byte:
                            Value = bSetBit ?
                                Convert.ChangeType((Byte)Value | (Byte)Convert.ChangeType(cItem.ID, TypeCode.Byte), TypeCode.Byte) :
                                Convert.ChangeType((Byte)Value ^ (Byte)Convert.ChangeType(cItem.ID, TypeCode.Byte), TypeCode.Byte);
                            break;

                        case TypeCode.UInt16:
                            Value = bSetBit ?
                                Convert.ChangeType((UInt16)Value | (UInt16)Convert.ChangeType(cItem.ID, TypeCode.UInt16), TypeCode.UInt16) :
                                Convert.ChangeType((UInt16)Value ^ (UInt16)Convert.ChangeType(cItem.ID, TypeCode.UInt16), TypeCode.UInt16);
                            break;

                        case TypeCode.UInt32:
                            Value = bSetBit ?
                                (UInt32)Value | (UInt32)Convert.ChangeType(cItem.ID, TypeCode.UInt32) :
                                (UInt32)Value ^ (UInt32)Convert.ChangeType(cItem.ID, TypeCode.UInt32);
                            break;

                        case TypeCode.UInt64:
                            Value = bSetBit ?
                                (UInt64)Value | (UInt64)Convert.ChangeType(cItem.ID, TypeCode.UInt64) :
                                (UInt64)Value ^ (UInt64)Convert.ChangeType(cItem.ID, TypeCode.UInt64);
                            break;

                        // A value that is not integral is left unchanged and only logged.
                        default:
                            Log.Error(this, String.Format(
                                    "ParamCheckListBox: Unable change value. The '{0}' value type is not integral.",
                                    Value.GetType())
                                );
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The text shown by a Label editor, built by GetDispalyValue from the current value.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                return GetDispalyValue(_oValue);
            }
        }

        /// <summary>
        /// Builds a fresh hosted control for the current Editable and ReadOnly settings and
        /// replaces the old one, which is disposed. Its height comes from measuring the display
        /// text, and that height becomes the fixed line height.
        /// </summary>
        private void InitInternalEditor()
        {
            Control ctrlValue = null;

            if (Editable)
            {
                ctrlValue = new CheckedComboBox();
                (ctrlValue as CheckedComboBox).Enabled = !ReadOnly;
                (ctrlValue as CheckedComboBox).DropDownStyle = CheckedComboBoxStyle.DropDownList;
                (ctrlValue as CheckedComboBox).ItemCheck += new ItemCheckEventHandler(OnInternalCheckedComboBox_ItemCheck);
                (ctrlValue as CheckedComboBox).DropDown += new EventHandler(CParamCheckedComboBox_DropDown);
            }
            else
            {
                ctrlValue = new Label();
            }
            ctrlValue.Dock = DockStyle.Fill;
            ctrlValue.Location = new Point(0, 0);
            ctrlValue.Name = "ValueEditor";
            ctrlValue.Width = Width;
            ctrlValue.TabIndex = 0;
            ctrlValue.Font = Font;

            Size cHeight;
            using (Graphics rFrameworkGraphics = ctrlValue.CreateGraphics())
            {
                // An empty display text is measured as a single space, so the height is never
                // zero. A text measuring 57.3 by 13.8 becomes 58 by 14 after Size.Ceiling.
                cHeight = Size.Ceiling(
                        rFrameworkGraphics.MeasureString(DisplayValue == String.Empty ? " " : DisplayValue, ctrlValue.Font)
                    );
            }
            ctrlValue.Height = cHeight.Height;
            _iInternalHeight = ctrlValue.Height;
            // _iInternalHeight is set before Height so that SetBoundsCore, which this assignment
            // triggers, keeps the new height.
            Height = ctrlValue.Height;

            SuspendLayout();
            try
            {
                // The field points to the new control before the old one is disposed and removed,
                // so no handler can reach a disposed control through _ctrlValue.
                Control ctrlOldValue = _ctrlValue;
                _ctrlValue = ctrlValue;
                ctrlValue = null;
                if (ctrlOldValue != null)
                {
                    ctrlOldValue.Dispose();
                    ctrlOldValue = null;
                    Controls.Clear();
                }
                Controls.Add(_ctrlValue);
                InitCustomFocusHandling(_ctrlValue);
                // Fills the new control with the current value and flag list.
                RefreshDisplayValue();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                ResumeLayout(false);
            }

            // Runs after RefreshDisplayValue, so this measured width replaces the width
            // RefreshDisplayValue set.
            SetLineHeight(_iInternalHeight);
            SetMinimumWidth(cHeight.Width);
        }

        /// <summary>
        /// LineHeightChanged is raised only when the height really changes.
        /// </summary>
        private void SetLineHeight(int iLineHeight)
        {
            if (_iLineHeight != iLineHeight)
            {
                _iLineHeight = iLineHeight;
                OnLineHeightChanged();
            }
        }

        /// <summary>
        /// Combo box width plus the button width, then clamped by the style limits when they are
        /// positive; the maximum is applied last, so it wins over the minimum. A text width of 80
        /// gives 100; with EditorMinWidth 120 it becomes 120; with EditorMaxWidth 90 it becomes 90.
        /// </summary>
        private void SetMinimumWidth(int iMinimumWidth)
        {
            if (_ctrlValue is CheckedComboBox)
            {
                iMinimumWidth += _ciDropDownButtonWidth;
            }
            if (_pStyle != null)
            {
                if (_pStyle.EditorMinWidth > 0)
                {
                    iMinimumWidth = Math.Max(iMinimumWidth, _pStyle.EditorMinWidth);
                }
                if (_pStyle.EditorMaxWidth > 0)
                {
                    iMinimumWidth = Math.Min(iMinimumWidth, _pStyle.EditorMaxWidth);
                }
            }
            if (_iMinimumWidth != iMinimumWidth)
            {
                _iMinimumWidth = iMinimumWidth;
                OnMinimumWidthChanged();
            }
        }

        /// <summary>
        /// Returns the value observer's current value, or null when observers are released or
        /// missing.
        /// </summary>
        private object GetLastObserverValue()
        {
            if (_pObserversCache != null)
            {
                IObserver cObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE];
                if (cObserver != null)
                {
                    return cObserver.Value;
                }
            }
            return null;
        }

        private bool IsBitSet(object oBitID)
        {
            return IsBitSet(_oValue, oBitID);
        }

        /// <summary>
        /// A flag counts as set only when every bit of its mask is set: for value 0x06, mask 0x02
        /// is set and mask 0x03 is not. Null arguments give false.
        /// </summary>
        private bool IsBitSet(object oValue, object oBitID)
        {
            bool bIsSet = false;
            if (oValue != null && oBitID != null)
            {
                switch (Type.GetTypeCode(oValue.GetType()))
                {
                    case TypeCode.SByte:
                        bIsSet = ((SByte)Value & (SByte)Convert.ChangeType(oBitID, TypeCode.SByte))
                            == (SByte)Convert.ChangeType(oBitID, TypeCode.SByte);
                        break;

                    case TypeCode.Int16:
                        bIsSet = ((Int16)Value & (Int16)Convert.ChangeType(oBitID, TypeCode.Int16))
                            == (Int16)Convert.ChangeType(oBitID, TypeCode.Int16);
                        break;

                    case TypeCode.Int32:
                        bIsSet = ((Int32)Value & (Int32)Convert.ChangeType(oBitID, TypeCode.Int32))
                            == (Int32)Convert.ChangeType(oBitID, TypeCode.Int32);
                        break;

                    case TypeCode.Int64:
                        bIsSet = ((Int64)Value & (Int64)Convert.ChangeType(oBitID, TypeCode.Int64))
                            == (Int64)Convert.ChangeType(oBitID, TypeCode.Int64);
                        break;

                    case TypeCode.Byte:
                        bIsSet = ((Byte)Value & (Byte)Convert.ChangeType(oBitID, TypeCode.Byte))
                            == (Byte)Convert.ChangeType(oBitID, TypeCode.Byte);
                        break;

                    case TypeCode.UInt16:
                        bIsSet = ((UInt16)Value & (UInt16)Convert.ChangeType(oBitID, TypeCode.UInt16))
                            == (UInt16)Convert.ChangeType(oBitID, TypeCode.UInt16);
                        break;

                    case TypeCode.UInt32:
                        bIsSet = ((UInt32)Value & (UInt32)Convert.ChangeType(oBitID, TypeCode.UInt32))
                            == (UInt32)Convert.ChangeType(oBitID, TypeCode.UInt32);
                        break;

                    case TypeCode.UInt64:
                        bIsSet = ((UInt64)Value & (UInt64)Convert.ChangeType(oBitID, TypeCode.UInt64))
                            == (UInt64)Convert.ChangeType(oBitID, TypeCode.UInt64);
                        break;

                    default:
                        Log.Error(this, String.Format(
                                "ParamCheckedComboBox: Unable display value. The '{0}' value type is not integral.",
                                Value.GetType())
                            );
                        break;
                }
            }
            return bIsSet;
        }

        /// <summary>
        /// Lists the names of the set flags in list order. With a list and a value but no flag set,
        /// the result is empty. Without a list the value's own ToString is used, and a null value
        /// gives an empty string.
        /// </summary>
        private string GetDispalyValue(object oValue)
        {
            if (_alEnumItems != null && _alEnumItems.Count > 0 && oValue != null)
            {
                StringBuilder cSb = new StringBuilder();
                foreach (CCheckedComboBoxItem cItem in _alEnumItems)
                {
                    if (IsBitSet(oValue, cItem.ID))
                    {
                        if (cSb.Length > 0)
                        {
                            cSb.Append(_cstrDefaultCeckedItemsSeparator);
                        }
                        cSb.Append(cItem.Value);
                    }
                }
                return cSb.ToString();
            }
            else if (oValue == null)
            {
                return String.Empty;
            }
            return oValue.ToString();
        }

        /// <summary>
        /// The current flags built from the item-list observer; null when the observer has supplied
        /// no usable two-column array.
        /// </summary>
        private ArrayList _alEnumItems = null;
        /// <summary>
        /// A combo box is rebound to the flag list and every check is set from the value, with
        /// _iRefreshingDisplayValue raised so the ItemCheck handler ignores these changes. A Label
        /// just gets the display text. The minimum width and tooltip follow in both cases.
        /// </summary>
        private void RefreshDisplayValue()
        {
            if (_ctrlValue is CheckedComboBox)
            {
                // Without a flag list the combo box keeps whatever it shows.
                if (_alEnumItems != null)
                {
                    Interlocked.Increment(ref _iRefreshingDisplayValue);
                    try
                    {
                        CheckedComboBox pCheckedComboBoxControl = (_ctrlValue as CheckedComboBox);
                        pCheckedComboBoxControl.BeginUpdate();
                        try
                        {
                            pCheckedComboBoxControl.DataBindings.Clear();
                            pCheckedComboBoxControl.DataSource = _alEnumItems;
                            pCheckedComboBoxControl.DisplayMember = "Value";
                            pCheckedComboBoxControl.ValueMember = "ID";
                            // With a null value the checks keep their current state.
                            if (_oValue != null)
                            {
                                for (int iItemCount = 0; iItemCount < pCheckedComboBoxControl.Items.Count; iItemCount++)
                                {
                                    object oID = (pCheckedComboBoxControl.Items[iItemCount] as CCheckedComboBoxItem).ID;
                                    pCheckedComboBoxControl.SetItemChecked(iItemCount, IsBitSet(oID));
                                }
                            }
                        }
                        finally
                        {
                            pCheckedComboBoxControl.EndUpdate();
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
                _ctrlValue.Text = DisplayValue;
            }
            if (_ctrlValue != null)
            {
                SetMinimumWidth(CDeviceParameterHelper.GetControlTextWidth(_ctrlValue));
            }
            UpdateItemsToolTip();
        }

        /// <summary>
        /// Clears the combo box bindings before the flag list is replaced, with the counter raised
        /// so check events caused by the unbinding are ignored.
        /// </summary>
        private void UnbindData()
        {
            Interlocked.Increment(ref _iRefreshingDisplayValue);
            try
            {
                if (_ctrlValue is CheckedComboBox)
                {
                    CheckedComboBox pCheckedComboBoxControl = (_ctrlValue as CheckedComboBox);
                    pCheckedComboBoxControl.BeginUpdate();
                    try
                    {
                        pCheckedComboBoxControl.DataBindings.Clear();
                    }
                    finally
                    {
                        pCheckedComboBoxControl.EndUpdate();
                    }
                }
            }
            finally
            {
                Interlocked.Decrement(ref _iRefreshingDisplayValue);
            }
        }

        /// <summary>
        /// Mirrors base.IsInitialized once a hosted control exists; see IsInitialized.
        /// </summary>
        private bool _bInitialized = false;
        private Control _ctrlValue = null;
        /// <summary>
        /// Measured height of the hosted control, which SetBoundsCore enforces; 21 until
        /// InitInternalEditor measures the text.
        /// </summary>
        private int _iInternalHeight = 21;

        /// <summary>
        /// With a transparent style color only a Label takes it; otherwise both this control and
        /// the hosted control take the background. The foreground always follows the style, and any
        /// failure is logged rather than thrown.
        /// </summary>
        private void ApplyStyle()
        {
            if (_pStyle != null && _ctrlValue != null)
            {
                SuspendLayout();
                try
                {
                    if (_pStyle.BackColor == Color.Transparent)
                    {
                        if (_ctrlValue is Label)
                        {
                            _ctrlValue.BackColor = _pStyle.BackColor;
                        }
                    }
                    else
                    {
                        BackColor = _pStyle.BackColor;
                        _ctrlValue.BackColor = _pStyle.BackColor;
                    }
                    _ctrlValue.ForeColor = _pStyle.ForeColor;
                }
                catch (Exception e)
                {
                    Log.Error(this, "Mode style applying to CParamCheckedComboBox failed.", e);
                }
                finally
                {
                    ResumeLayout(false);
                }
            }
        }

        /// <summary>
        /// In read-only mode with a flag list, the tooltip lists every flag on its own line, such
        /// as "[+] A" for a set flag and "[ ] B" for a clear one. In any other case an empty
        /// tooltip replaces it.
        /// </summary>
        private void UpdateItemsToolTip()
        {
            if (_ctrlValue != null)
            {
                ToolTipInfo cInfo = ToolTipInfo.Empty;
                if (ReadOnly &&
                    _alEnumItems != null && _alEnumItems.Count > 0)
                {
                    CCheckedComboBoxItem[] acItems = (CCheckedComboBoxItem[])_alEnumItems.ToArray(typeof(CCheckedComboBoxItem));
                    object oValue = _oValue;
                    StringBuilder cSb = new StringBuilder();
                    foreach (CCheckedComboBoxItem cItem in acItems)
                    {
                        if (cSb.Length > 0)
                        {
                            cSb.Append("\n");
                        }
                        cSb.AppendFormat("[{0}] {1}", IsBitSet(oValue, cItem.ID) ? "+" : " ", cItem.Value);
                    }
                    cInfo = new ToolTipInfo(cSb.ToString());
                }
                // Set on both the hosted control and this control, so the tooltip shows over
                // either of them.
                _ttmToolTip.SetToolTip(_ctrlValue, cInfo);
                _ttmToolTip.SetToolTip(this, cInfo);
            }
        }

        #endregion User provider

        #region Observers

        /// <summary>
        /// Holds the value observer, looked up by parameter name and attribute; the two ArrayLists
        /// record which attributes were requested, so GetObserversInfo can report a missing
        /// observer as "-".
        /// </summary>
        private CObserverCollection _pObserversCache = new CObserverCollection();
        private CObserverCollection _pVlueTypeRelatedObserversCache = new CObserverCollection();
        private ArrayList _alRequiredInternalObservers = new ArrayList();
        private ArrayList _alRequiredValueTypeRelatedObservers = new ArrayList();

        /// <summary>
        /// Subscribes to the value observer and then to the item-list observer; this does nothing
        /// when there is no parameter name.
        /// </summary>
        private void StartInternalObservers()
        {
            if (_strParameterName != null && _strParameterName != String.Empty)
            {
                IObserver cObserver = null;

                cObserver = ObserverManager.GetObserver(SdkAccessType, _strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE);
                if (cObserver != null)
                {
                    cObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnValueObserver_ValueCnanged);
                    _pObserversCache.Add(cObserver);
                }
                // Recorded even when no observer was returned, so the report shows it as missing.
                _alRequiredInternalObservers.Add(enumSDKStdAttributeObserver.eSDK_VALUE);

                StartValueTypeRelatedObservers();
            }
        }

        /// <summary>
        /// Disposes any earlier item-list observer before subscribing a new one, so calling this
        /// again after a ValueSdkType change leaves a single subscription.
        /// </summary>
        private void StartValueTypeRelatedObservers()
        {
            ClearValueTypeRelatedObservers();
            if (_strParameterName != null && _strParameterName != String.Empty)
            {
                IObserver cObserver = null;

                cObserver = ObserverManager.GetObserver(SdkAccessType, _strParameterName, enumSDKStdAttributeObserver.eSDK_ITEM_LIST);
                if (cObserver != null)
                {
                    cObserver.ValueCnanged += new ObserverValueChangedEventHandler(OnValidEnumLabelList_ValueCnanged);
                    _pVlueTypeRelatedObserversCache.Add(cObserver);
                }
                _alRequiredValueTypeRelatedObservers.Add(enumSDKStdAttributeObserver.eSDK_ITEM_LIST);
            }
        }

        /// <summary>
        /// When disposing, the observers that implement IDisposable are disposed and the lists are
        /// cleared. The caches are set to null in every case, which the null checks in
        /// EditModeEnabled, RefreshValue and GetLastObserverValue rely on.
        /// </summary>
        private void ReleaseInternalObservers(bool bDisposing)
        {
            if (bDisposing)
            {
                if (_pObserversCache != null)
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
                ClearValueTypeRelatedObservers();
                _alRequiredInternalObservers.Clear();
            }
            _pVlueTypeRelatedObserversCache = null;
            _pObserversCache = null;
        }

        private void ClearValueTypeRelatedObservers()
        {
            if (_pVlueTypeRelatedObserversCache != null)
            {
                foreach (IObserver pObserver in _pVlueTypeRelatedObserversCache)
                {
                    if (pObserver is IDisposable)
                    {
                        (pObserver as IDisposable).Dispose();
                    }
                }
                _pVlueTypeRelatedObserversCache.Clear();
                _alRequiredValueTypeRelatedObservers.Clear();
            }
        }

        #region Observer events

        /// <summary>
        /// Observer changes go through the Value setter; ValueObserverTriggered is raised on every
        /// callback, whether or not the value changed.
        /// </summary>
        private void OnValueObserver_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
            {
                Value = e.NewValue;
            }
            OnValueObserverTriggered();
        }

        /// <summary>
        /// Expects a two-dimensional array with two columns: the first holds the bit mask and the
        /// second holds the label. For example {{1, "A"}, {2, "B"}} yields two flags. Any other
        /// shape clears the list.
        /// </summary>
        private void OnValidEnumLabelList_ValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
            {
                // The bindings are dropped before _alEnumItems is replaced, while the combo box
                // may still hold the old list.
                UnbindData();
                if (e.NewValue != null && e.NewValue is Array &&
                    ((Array)e.NewValue).Rank == 2 && ((Array)e.NewValue).GetLength(1) == 2)
                {
                    if (_alEnumItems != null)
                    {
                        _alEnumItems.Clear();
                    }
                    Array oTwoDimArray = (Array)e.NewValue;
                    _alEnumItems = new ArrayList(oTwoDimArray.GetUpperBound(0) - oTwoDimArray.GetLowerBound(0));
                    for (int iArrayItems = oTwoDimArray.GetLowerBound(0); iArrayItems <= oTwoDimArray.GetUpperBound(0); iArrayItems++)
                    {
                        _alEnumItems.Add(
                                new CCheckedComboBoxItem(
                                        oTwoDimArray.GetValue(iArrayItems, oTwoDimArray.GetLowerBound(1)),
                                        oTwoDimArray.GetValue(iArrayItems, oTwoDimArray.GetUpperBound(1)).ToString()
                                    )
                            );
                    }
                }
                else
                {
                    _alEnumItems = null;
                }
                // Rebinds the combo box to the new list, or writes the Label text, and updates the
                // tooltip.
                RefreshDisplayValue();
            }
        }

        #endregion Observer events

        #region Observers information

        /// <summary>
        /// Builds a text report of the parameter name, the value with its type, the SDK type, and a
        /// line for each requested observer. A line such as "+[3] eSDK_VALUE observer: 5" gives
        /// presence, callback count, attribute and current value; array values are formatted
        /// through CCommonUsed.ConvertArrayToString.
        /// </summary>
        public override string GetObserversInfo()
        {
            StringBuilder cSb = new StringBuilder();
            cSb.Append("-ParamCheckedComboBox-\n");
            cSb.AppendFormat("Parameter Name: {0}\n", _strParameterName);
            cSb.AppendFormat("Value: {0}\n", _oValue);
            cSb.AppendFormat("Value Type: {0}\n", _oValue == null ? "" : _oValue.GetType().ToString());
            cSb.AppendFormat("Value SdkType: {0}\n", _enValueSdkType);
            cSb.Append("Observers:\n");
            foreach (enumSDKStdAttributeObserver enObserver in _alRequiredInternalObservers)
            {
                IObserver pObserver = _pObserversCache[_strParameterName, enObserver];
                cSb.AppendFormat(
                        "\t{0}[{1}] {2} observer: {3}\n", 
                        pObserver != null ? "+" : "-", 
                        pObserver != null ? pObserver.CallbackCont : 0, 
                        enObserver,
                        pObserver != null && pObserver.Value != null ?
                            (pObserver.Value.GetType() == typeof(Array) || pObserver.Value.GetType().BaseType == typeof(Array) ?
                                    CCommonUsed.ConvertArrayToString((Array)pObserver.Value, 10) : pObserver.Value
                                ) : ""
                    );
            }
            // Item-list observers are looked up in their own cache, separate from the value
            // observer.
            foreach (enumSDKStdAttributeObserver enObserver in _alRequiredValueTypeRelatedObservers)
            {
                IObserver pObserver = _pVlueTypeRelatedObserversCache[_strParameterName, enObserver];
                cSb.AppendFormat(
                        "\t{0}[{1}] {2} observer: {3}\n", 
                        pObserver != null ? "+" : "-",
                        pObserver != null ? pObserver.CallbackCont : 0,
                        enObserver,
                        pObserver != null && pObserver.Value != null ?
                            (pObserver.Value.GetType() == typeof(Array) || pObserver.Value.GetType().BaseType == typeof(Array) ?
                                    CCommonUsed.ConvertArrayToString((Array)pObserver.Value, 10) : pObserver.Value
                                ) : ""
                    );
            }
            return cSb.ToString();
        }

        #endregion Observers information

        #endregion Observers
    }
}
