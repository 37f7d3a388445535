/*
 * Shows one device parameter value inside this control, either as a read-only Label or as an
 * editable TextBox, and turns text the user types back into a typed value. Observers looked up by
 * parameter name supply the value, its display and edit format strings and its valid ranges. The
 * SDK variable type set through ValueSdkType decides how the value is formatted for display and
 * which .NET type typed text is parsed into. The first keystroke enters edit mode, which mutes the
 * value observer and raises BeginEdit; every keystroke then re-parses the text, sets Value and
 * updates IsValidValueEntered. Initialize must run before ReadOnly and Editable changes reach the
 * inner control, and only the overload taking a parameter name starts the observers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Controls.Style;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using BrinoLin.Infrastructure.Logging;
using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.MenuElementParameter.Editors
{
    /// <summary>
    /// SetBoundsCore pins the control's own height to the inner editor's height and leaves width to
    /// the host. MinimumWidth and LineHeight report the measured text size so a hosting
    /// CDeviceParameter can lay the editor out; their change events fire only when a number
    /// actually changes.
    /// </summary>
    public class CParamTextBox : CModuleControl, IDeviceParameterValueEditor
    {
        #region Attributes

        /// <summary>
        /// Shown for negative infinity by GetDispalyValue and turned back into the culture's
        /// negative infinity symbol before parsing, so a displayed value survives an edit round
        /// trip. Both infinity markers and the NaN marker are replaced as plain substrings.
        /// </summary>
        private const string _cstrFdtNegativeInfinitySymbol = "<<<";
        private const string _cstrFdtPositiveInfinitySymbol = ">>>";
        /// <summary>
        /// Accepted only as NaN input. Display writes NaN with _cstrFdtNaNString instead, and that
        /// string is also matched case-insensitively on input, so 'nan' and 'NAN' parse as well.
        /// </summary>
        private const string _cstrFdtNaNSymbol = "-/-";
        private const string _cstrFdtNaNString = "NaN";

        private System.ComponentModel.IContainer components = null;
        private string _strParameterName = string.Empty;
        private Control _ctrlValue = null;
        private bool _bInitialized = false;
        private CEditorControlStyle _pStyle = null;
        /// <summary>
        /// Published through LineHeight and MinimumWidth. SetLineHeight and SetMinimumWidth raise
        /// the matching events only when the stored number differs.
        /// </summary>
        private int _iLineHeight = 20;
        private int _iMinimumWidth = 0;
        /// <summary>
        /// SetBoundsCore applies this height on every bounds change. It must therefore be updated
        /// before Height is assigned, or the new height is replaced by the old one.
        /// </summary>
        private int _iInternalHeight = 20;
        /// <summary>
        /// Set to false at the start of every parse of typed text and back to true only when the
        /// text parses and passes the range check. Values arriving from the observer leave it
        /// untouched.
        /// </summary>
        private bool _bIsValidValueEntered = true;
        /// <summary>
        /// Set once the parse type has been chosen for typed text. The ReadOnly setter clears it,
        /// so the next keystroke chooses the type again.
        /// </summary>
        private bool _bValueChangedByUser = false;
        /// <summary>
        /// The .NET type typed text is parsed into. At the first keystroke it is taken from the
        /// current value's runtime type or, when there is no value, from the SDK type.
        /// </summary>
        private TypeCode _tValueUnderlyingTypeCode = TypeCode.String;

        /// <summary>
        /// Holds the value observer. The second cache holds the format, edit format and ranges
        /// observers, which are rebuilt whenever ValueSdkType changes. Both are indexed by
        /// parameter name and attribute, and both become null in ReleaseInternalObservers.
        /// </summary>
        private CObserverCollection _pObserversCache = new CObserverCollection();
        private CObserverCollection _pVlueTypeRelatedObserversCache = new CObserverCollection();

        /// <summary>
        /// Both strings come from observers with a leading % added. The first is used while
        /// ReadOnly is true and the edit one while it is false, for display and for date parsing
        /// alike.
        /// </summary>
        private string _strFormatString = string.Empty;
        private string _strEditFormatString = string.Empty;

        /// <summary>
        /// Null means no range check, so every parse that succeeds counts as valid.
        /// </summary>
        private CVariableRanges _vrParamRanges = null;

        /// <summary>
        /// True while the user is editing. It stops Value from rewriting the displayed text and
        /// keeps the value observer disabled.
        /// </summary>
        private bool _bEditModeEnabled = false;
        private SDKTYPELIBLib.enumSDKVariableType _enValueSdkType = SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_STRING;
        private object _oValue = null;
        private bool _bEditable = false;
        private bool _bReadOnly = true;
        /// <summary>
        /// Nonzero while RefreshDisplayValue writes the inner control's text. OnTextBox_TextChanged
        /// ignores the TextChanged that write raises, so the control does not parse its own output
        /// back into Value.
        /// </summary>
        private int _iRefreshingDisplayValue = 0;

        /// <summary>
        /// Records every attribute requested from the observer manager, even when no observer came
        /// back, so GetObserversInfo can list missing ones with a '-' mark.
        /// </summary>
        private ArrayList _alRequiredInternalObservers = new ArrayList();
        private ArrayList _alRequiredValueTypeRelatedObservers = new ArrayList();

        #endregion

        #region Construction/Destruction

        public CParamTextBox()
        {
            InitializeComponent();
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "CParamTextBox";
            this.Size = new System.Drawing.Size( 150, 20 );
        }

        #endregion

        /// <summary>
        /// Builds the inner Label or TextBox but stores no parameter name and starts no observers.
        /// _bInitialized is copied only afterwards, so IsInitialized is still false while
        /// InitInternalEditor runs.
        /// </summary>
        public override void Initialize( IViewContainer pViewContainer )
        {
            base.Initialize( pViewContainer );

            InitInternalEditor();

            _bInitialized = base.IsInitialized;
        }

        /// <summary>
        /// Returns this control's own flag rather than the base flag. It becomes true only once the
        /// inner editor exists, and from then on the ReadOnly and Editable setters may touch that
        /// editor.
        /// </summary>
        public override bool IsInitialized
        {
            get
            {
                return _bInitialized;
            }
        }

        #endregion

        #region Interface

        #region CModuleControl
        /// <summary>
        /// Observers are released first, so no observer callback reaches the inner control while it
        /// and the components are being disposed.
        /// </summary>
        protected override void Release( bool disposing )
        {
            Log.Debug( this, "+OnRelease" );

            ReleaseInternalObservers( disposing );
            base.ReleaseComponents( components );

            Log.Debug( this, "-OnRelease" );

            // System disposing and System.Windows.Forms.Control dispose must be executed after all custom elements.
            base.Release( disposing );
        }

        /// <summary>
        /// Whatever height the designer or a caller asks for, the control keeps _iInternalHeight;
        /// x, y and width pass through unchanged. For example, with _iInternalHeight at 18, setting
        /// Height to 40 leaves the control 18 high.
        /// </summary>
        protected override void SetBoundsCore( int x, int y, int width, int height, BoundsSpecified specified )
        {
            // Prevent Designer modifications of low-level Bounds properties
            base.SetBoundsCore( x, y, width, _iInternalHeight, specified );
        }
        #endregion
        #region CCustomControlBase

        /// <summary>
        /// Routes the inner control's click and focus events to this class. The parent device
        /// parameter can then repaint its focus state, and a non-selectable Label can hand focus to
        /// that parent.
        /// </summary>
        private void InitCustomFocusHandling( Control pControl )
        {
            pControl.Click += new EventHandler( OnInternalControl_Click );
            pControl.Enter += new EventHandler( OnInternalControl_Enter );
            pControl.Leave += new EventHandler( OnInternalControl_Leave );
            pControl.GotFocus += new EventHandler( OnInternalControl_GotFocus );
            pControl.LostFocus += new EventHandler( OnInternalControl_LostFocus );
        }

        /// <summary>
        /// Repaints the hosting CDeviceParameter. Does nothing when the parent is another kind of
        /// control or there is none.
        /// </summary>
        private void InvalidateParentDeviceParameter()
        {
            if ( Parent is CDeviceParameter )
            {
                ( Parent as CDeviceParameter ).Invalidate();
            }
        }

        /// <summary>
        /// False once disposal has started, so click and focus events raised while controls are
        /// torn down do not reach the parent.
        /// </summary>
        private bool CanHandleEvents
        {
            get
            {
                return ( !base.IsDisposed ) && ( !base.Disposing );
            }
        }

        private void OnInternalControl_Click( object sender, EventArgs e )
        {
            if ( CanHandleEvents )
            {
                // If cantrol can be focused - start its "focusing" and handle this by events like Enter, Leave, LostFocus, GotFocus
                if ( ( sender as Control ).CanSelect )
                {
                    InvalidateParentDeviceParameter();
                }
                // else if cantrol cannot be focused - just pass the focus to the parent "DeviceParameter" control
                else if ( Parent is CDeviceParameter )
                {
                    ( Parent as CDeviceParameter ).Focus();
                }
            }
        }

        /// <summary>
        /// Enter, Leave, GotFocus and LostFocus each only repaint the parent, so its appearance
        /// follows the focus of the inner control.
        /// </summary>
        private void OnInternalControl_Enter( object sender, EventArgs e )
        {
            if ( CanHandleEvents )
            {
                InvalidateParentDeviceParameter();
            }
        }
        private void OnInternalControl_Leave( object sender, EventArgs e )
        {
            if ( CanHandleEvents )
            {
                InvalidateParentDeviceParameter();
            }
        }

        private void OnInternalControl_GotFocus( object sender, EventArgs e )
        {
            if ( CanHandleEvents )
            {
                InvalidateParentDeviceParameter();
            }
        }

        private void OnInternalControl_LostFocus( object sender, EventArgs e )
        {
            if ( CanHandleEvents )
            {
                InvalidateParentDeviceParameter();
            }
        }
        #endregion

        #region EditorControl

        /// <summary>
        /// The name is stored before InitInternalEditor and StartInternalObservers because the
        /// observers are looked up by it. An empty or null name still builds the editor but leaves
        /// it without any observers.
        /// </summary>
        public void Initialize( IViewContainer pViewContainer, string strParameterName )
        {
            base.Initialize( pViewContainer );
            _strParameterName = strParameterName;

            InitInternalEditor();
            StartInternalObservers();

            _bInitialized = base.IsInitialized;
        }

        /// <summary>
        /// The style is kept so that later calls to SetDisplayValueAlignment and SetMinimumWidth
        /// use it. Nothing is applied until the inner control exists.
        /// </summary>
        public void ApplyStyle( CEditorControlStyle pStyle )
        {
            _pStyle = pStyle;

            ApplyStyle();
        }

        public int MinimumWidth
        {
            get
            {
                return _iMinimumWidth;
            }
        }

        public event EventHandler MinimumWidthChanged;

        /// <summary>
        /// Always a single-line editor.
        /// </summary>
        public bool MultiLine
        {
            get
            {
                return false;
            }
        }
        public int LineHeight
        {
            get
            {
                return _iLineHeight;
            }
        }

        public event EventHandler LineHeightChanged;

        /// <summary>
        /// Focuses the inner TextBox or Label when it can take focus, otherwise this control.
        /// </summary>
        void IDeviceParameterValueEditor.Focus()
        {
            if ( _ctrlValue != null && _ctrlValue.CanFocus )
            {
                _ctrlValue.Focus();
            }
            else
            {
                base.Focus();
            }
        }

        /// <summary>
        /// ReadOnly selects which format string is used for display and for date parsing, so
        /// changing it redraws the value.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _bReadOnly;
            }
            set
            {
                if ( _bReadOnly != value )
                {
                    _bReadOnly = value;

                    // Before Initialize only the flag is stored, and InitInternalEditor copies it
                    // into the new TextBox. For a Label nothing changes except the refresh.
                    if ( IsInitialized )
                    {
                        if ( _ctrlValue is TextBox )
                        {
                            ( _ctrlValue as TextBox ).ReadOnly = _bReadOnly;

                            // Force value apply procedure at first editing
                            _bValueChangedByUser = false;

                            // Auto-apply all value modifications if it isn't in readonly mode
                            if ( !_bReadOnly )
                            {
                                ( _ctrlValue as TextBox ).TextChanged += new EventHandler( OnTextBox_TextChanged );
                            }
                            else
                            {
                                ( _ctrlValue as TextBox ).TextChanged -= new EventHandler( OnTextBox_TextChanged );
                            }
                        }

                        // Redraws the value because the format in use depends on ReadOnly.
                        RefreshDisplayValue();
                    }
                }
            }
        }

        /// <summary>
        /// Switching Editable replaces the inner control: a TextBox when true, a Label when false.
        /// The Selectable style follows the flag, so the control itself is selectable only while it
        /// is editable.
        /// </summary>
        public bool Editable
        {
            get
            {
                return _bEditable;
            }
            set
            {
                if ( _bEditable != value )
                {
                    _bEditable = value;
                    base.SetStyle( ControlStyles.Selectable, _bEditable );

                    if ( IsInitialized )
                    {
                        // Rebuilds the inner control; InitInternalEditor disposes the old one.
                        InitInternalEditor();
                    }
                }
            }
        }

        #region PrimaryParameterProperties

        /// <summary>
        /// Only a change detected by CCommonUsed.VarEquals takes effect, so assigning an equal
        /// value raises no ValueChanged. In edit mode the text box is not rewritten, so the user's
        /// text stays exactly as typed while Value follows each parse.
        /// </summary>
        public object Value
        {
            get
            {
                return _oValue;
            }
            set
            {
                if ( !CCommonUsed.VarEquals( _oValue, value ) )
                {
                    _oValue = value;

                    if ( !_bEditModeEnabled )
                    {
                        RefreshDisplayValue();
                    }

                    OnValueChanged();
                }
            }
        }
        public event EventHandler ValueChanged;

        public event EventHandler ValueObserverTriggered;

        public SDKTYPELIBLib.enumSDKVariableType ValueSdkType
        {
            get
            {
                return _enValueSdkType;
            }
            set
            {
                if ( _enValueSdkType != value )
                {
                    // Unsupported types are ignored without error and the old type stays. A change
                    // restarts the format and range observers, realigns and redraws, because each
                    // of these depends on the type.
                    if ( IsSupportedValueSdkType( value ) )
                    {
                        _enValueSdkType = value;
                        StartValueTypeRelatedObservers();
                        SetDisplayValueAlignment();
                        RefreshDisplayValue();
                    }
                }
            }
        }

        /// <summary>
        /// Lists the SDK types this editor accepts. Similar case lists appear in GetDispalyValue,
        /// OnTextBox_TextChanged and IsValueNumeric, so a new type must be added to each of them to
        /// be displayed, parsed and aligned.
        /// </summary>
        public bool IsSupportedValueSdkType( SDKTYPELIBLib.enumSDKVariableType enSdkValueType )
        {
            bool bIsSupported = false;

            switch ( enSdkValueType )
            {
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER8:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED8:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER16:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED16:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER32:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED32:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER64:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED64:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_FLOAT:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DOUBLE:
                case SDKTYPELIBLib.enumSDKVariableType.VarMd5:

                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIME:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIMESTAMP:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE_AND_TIME:
                case SDKTYPELIBLib.enumSDKVariableType.VarFileDateTime:

                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_STRING:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_PASSWORD:

                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_OCTETSTRING:

                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED8:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED16:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED32:
                case SDKTYPELIBLib.enumSDKVariableType.VarEnumerated8:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED:
                case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INDEX:
                    bIsSupported = true;
                    break;
            }
            return bIsSupported;
        }

        /// <summary>
        /// Reflects the last parse of typed text. It stays true when the value changed only through
        /// the observer.
        /// </summary>
        public bool IsValidValueEntered
        {
            get
            {
                return _bIsValidValueEntered;
            }
        }

        public event DeviceParameterBeginEditEventHandler BeginEdit;
        /// <summary>
        /// Passes the value held before the first keystroke of an edit, so a handler can compare
        /// against it or restore it.
        /// </summary>
        private void OnBeginEdit( object oValueBefireEdit )
        {
            if ( BeginEdit != null )
            {
                BeginEdit( this, new CDeviceParameterBeginEditEventArgs( oValueBefireEdit ) );
            }
        }

        /// <summary>
        /// Turning edit mode on disables the value observer, so device updates cannot overwrite
        /// typed text, and raises ValueChanged. Turning it off enables the observer again and
        /// copies its value straight into _oValue, bypassing the Value setter, so that reload
        /// raises no ValueChanged before the redraw.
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

                // Without a parameter name, or when no observer was returned, there is no value
                // observer to mute or to reload from.
                IObserver pValueObserver = ( _pObserversCache != null ) ? _pObserversCache[_strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE] : null;
                if ( pValueObserver != null )
                {
                    pValueObserver.Enabled = !_bEditModeEnabled;
                }
                if ( _bEditModeEnabled )
                {
                    // Raised even though _oValue did not change.
                    OnValueChanged();
                }
                else
                {
                    if ( pValueObserver != null )
                    {
                        _oValue = pValueObserver.Value;

                        RefreshDisplayValue();
                    }
                }
            }
        }

        /// <summary>
        /// Asks the cached value observer to reset. Does nothing once the observers have been
        /// released or when no value observer was obtained.
        /// </summary>
        public void RefreshValue()
        {
            if ( _pObserversCache != null )
            {
                IObserver pValueObserver2 = _pObserversCache[_strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE];
                if ( pValueObserver2 != null )
                {
                    pValueObserver2.Reset();
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region Protected

        #region EditorControl

        private void OnMinimumWidthChanged()
        {
            if ( MinimumWidthChanged != null )
            {
                MinimumWidthChanged( this, EventArgs.Empty );
            }
        }
        private void OnLineHeightChanged()
        {
            if ( LineHeightChanged != null )
            {
                LineHeightChanged( this, EventArgs.Empty );
            }
        }

        private void OnValueChanged()
        {
            if ( ValueChanged != null )
            {
                ValueChanged( this, EventArgs.Empty );
            }
        }
        private void OnValueObserverTriggered()
        {
            if ( ValueObserverTriggered != null )
            {
                ValueObserverTriggered( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Maps the display markers back to the current culture's symbols so that float.Parse and
        /// double.Parse accept them. For example, '&gt;&gt;&gt;' becomes the culture's
        /// PositiveInfinitySymbol, and '-/-', 'NaN' or 'nan' become its NaNSymbol. Replacements
        /// apply anywhere in the text, not only to the whole string.
        /// </summary>
        private string PreParseFloatingPointSymbols( string strNumber, NumberFormatInfo nfiNumberFormat )
        {
            strNumber = strNumber.Replace( _cstrFdtNegativeInfinitySymbol, nfiNumberFormat.NegativeInfinitySymbol );
            strNumber = strNumber.Replace( _cstrFdtPositiveInfinitySymbol, nfiNumberFormat.PositiveInfinitySymbol );
            strNumber = strNumber.Replace( _cstrFdtNaNSymbol, nfiNumberFormat.NaNSymbol );
            strNumber = Regex.Replace( strNumber, _cstrFdtNaNString, nfiNumberFormat.NaNSymbol, RegexOptions.IgnoreCase );

            return strNumber;
        }
        /// <summary>
        /// Runs on every change to the TextBox text. The first change starts edit mode and fixes
        /// the parse type. Each change then parses the whole text, sets Value to the typed result,
        /// or to the raw string when parsing fails, and records whether the entry is valid.
        /// </summary>
        private void OnTextBox_TextChanged( object sender, EventArgs e )
        {
            // Check if handling was forced outside.
            if ( _iRefreshingDisplayValue == 0 )
            {
                // Check whether edit mode was enabled
                if ( !EditModeEnabled )
                {
                    // Save value before modification
                    OnBeginEdit( _oValue );

                    // Entering edit mode mutes the value observer, so incoming device values
                    // cannot replace the text being typed.
                    EditModeEnabled = true;
                }

                // Define current value underlying type code if this wasn't done before
                if ( !_bValueChangedByUser )
                {
                    // An existing value decides the parse type. For example, an int value makes
                    // input parse with int.Parse whatever SDK integer type is set. Date SDK types
                    // are forced to DateTime regardless of how the value is stored.
                    if ( _oValue != null )
                    {
                        // Get most accurate underlying value type code
                        _tValueUnderlyingTypeCode = Type.GetTypeCode( _oValue.GetType() );

                        // Override type code to be more accurate with SDK Types
                        switch ( _enValueSdkType )
                        {
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIME:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIMESTAMP:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE_AND_TIME:
                            case SDKTYPELIBLib.enumSDKVariableType.VarFileDateTime:
                                _tValueUnderlyingTypeCode = TypeCode.DateTime;
                                break;
                        }
                    }
                    else
                    {
                        // Define value type code using SDK type
                        switch ( _enValueSdkType )
                        {
                            // With no current value the SDK type decides. For example, INTEGER16
                            // gives Int16, so '40000' fails short.Parse and is kept as text with
                            // IsValidValueEntered false. SDK types not listed here parse as
                            // String.
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_FLOAT:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED16:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED32:
                            case SDKTYPELIBLib.enumSDKVariableType.VarEnumerated8:
                                _tValueUnderlyingTypeCode = TypeCode.Single;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DOUBLE:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED8:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INDEX:
                                _tValueUnderlyingTypeCode = TypeCode.Double;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER8:
                                _tValueUnderlyingTypeCode = TypeCode.SByte;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED8:
                                _tValueUnderlyingTypeCode = TypeCode.Byte;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER16:
                                _tValueUnderlyingTypeCode = TypeCode.Int16;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED16:
                                _tValueUnderlyingTypeCode = TypeCode.UInt16;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER32:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER64:
                                _tValueUnderlyingTypeCode = TypeCode.Int32;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED32:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED64:
                                _tValueUnderlyingTypeCode = TypeCode.UInt32;
                                break;
                            case SDKTYPELIBLib.enumSDKVariableType.VarMd5:
                                _tValueUnderlyingTypeCode = TypeCode.UInt64;
                                break;

                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIME:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIMESTAMP:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE_AND_TIME:
                            case SDKTYPELIBLib.enumSDKVariableType.VarFileDateTime:
                                _tValueUnderlyingTypeCode = TypeCode.DateTime;
                                break;

                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_STRING:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_PASSWORD:
                            case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_OCTETSTRING:
                                _tValueUnderlyingTypeCode = TypeCode.String;
                                break;

                            default:
                                _tValueUnderlyingTypeCode = TypeCode.String;
                                break;
                        }
                    }
                    // Stays set until ReadOnly changes. Later keystrokes keep the same parse type,
                    // even after a failed parse has turned Value into a string.
                    _bValueChangedByUser = true;
                }

                // Take information about numeric format for floating point operations (like NaN, Infinity, etc.)
                NumberFormatInfo nfiNumberFormat = NumberFormatInfo.CurrentInfo;

                // By defalt all modificatzions should be incorrect while they are not parsed exactly
                _bIsValidValueEntered = false;

                //  Parse string value and assign to current value property
                string strNumericValue = ( sender as TextBox ).Text;

                // Blank or whitespace-only text is valid only for string parameters that pass the
                // range check. Numeric and date parameters receive the raw text as Value and are
                // flagged invalid.
                if ( strNumericValue.Trim() == string.Empty )
                {
                    // Refreshing display value is nor required
                    _bIsValidValueEntered = ( ( _tValueUnderlyingTypeCode == TypeCode.String ) && 
                        ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( strNumericValue ) ) ) );
                    Value = strNumericValue;
                }
                else
                {
                    // Each numeric case follows one pattern: parse with the current culture, check
                    // the ranges when there are any, and store the typed number. A parse exception
                    // is only traced; the raw text becomes Value and IsValidValueEntered stays
                    // false.
                    switch ( _tValueUnderlyingTypeCode )
                    {
                        #region Byte
                        case TypeCode.Byte:
                            try
                            {
                                // byte.Parse throws for text outside 0 to 255, such as '300', so
                                // that text ends up in the catch.
                                byte bNumber = byte.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( bNumber ) ) );
                                Value = bNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).", 
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;
                        #endregion
                        #region SByte
                        case TypeCode.SByte:
                            try
                            {
                                sbyte bNumber = sbyte.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( bNumber ) ) );
                                Value = bNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;
                        #endregion
                        #region Single, Double
                        case TypeCode.Single:
                            try
                            {
                                // Float text goes through PreParseFloatingPointSymbols first, so a
                                // displayed '<<<', '>>>' or 'NaN' can be typed back in.
                                float fNumber = float.Parse( PreParseFloatingPointSymbols( strNumericValue, nfiNumberFormat ) );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( fNumber ) ) );
                                Value = fNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;
                        case TypeCode.Double:
                            try
                            {
                                double dNumber = double.Parse( PreParseFloatingPointSymbols( strNumericValue, nfiNumberFormat ) );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( dNumber ) ) );
                                Value = dNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;
                        #endregion
                        #region Int16, UInt16
                        case TypeCode.Int16:
                            try
                            {
                                short fNumber = short.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( fNumber ) ) );
                                Value = fNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;
                        
                        case TypeCode.Int32:
                            try
                            {
                                int fNumber = int.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( fNumber ) ) );
                                Value = fNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;

                        // Int64 is reached when the current value is already a long. UInt64 is
                        // reached for a ulong value, or for VarMd5 when there is no value.
                        case TypeCode.Int64:
                            try
                            {
                                long fNumber = long.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( fNumber ) ) );
                                Value = fNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;

                        case TypeCode.UInt16:
                            try
                            {
                                ushort fNumber = ushort.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( fNumber ) ) );
                                Value = fNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;
                        case TypeCode.UInt32:
                            try
                            {
                                uint fNumber = uint.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( fNumber ) ) );
                                Value = fNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;

                        case TypeCode.UInt64:
                            try
                            {
                                ulong fNumber = ulong.Parse( strNumericValue );
                                _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( fNumber ) ) );
                                Value = fNumber;
                            }
                            catch ( Exception eParseTypeFailed )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Trace.WriteLine( eParseTypeFailed );
                                Value = strNumericValue;
                            }
                            break;
                        #endregion
                        #region TimeHelper

                        // Parsing follows the same format rule as display. The current mode's
                        // format, with any leading % removed, is used as both the date and the
                        // time pattern; with no format, the culture's short date and long time
                        // patterns are used.
                        case TypeCode.DateTime:
                            TimeHelper thNewTimeHelper = new TimeHelper();
                            bool bSuccess = false;
                            // Chosen by ReadOnly, just as in GetDispalyValue, so text shown under
                            // a format parses under that same format.
                            string strFormat = _bReadOnly ? _strFormatString : _strEditFormatString;

                            if ( ( strFormat == null ) || ( strFormat == string.Empty ) )
                            {
                                bSuccess = thNewTimeHelper.Parse( _enValueSdkType, strNumericValue,
                                    CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                                    CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern,
                                    CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator,
                                    CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                                    CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator );
                            }
                            else
                            {
                                // Delete % symbol from format
                                strFormat = ( ( strFormat.StartsWith( "%" ) ) ? strFormat.Remove( 0, 1 ) : strFormat );
                                bSuccess = thNewTimeHelper.Parse( _enValueSdkType, strNumericValue, 
                                    strFormat, strFormat, CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator,
                                    CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                                    CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator );
                            }

                            // For time helper range checking perfomed over the time helper object directly! Presision with dates shuold be considered!
                            _bIsValidValueEntered = ( bSuccess && ( ( _vrParamRanges == null ) 
                                || ( _vrParamRanges.CheckValue( _enValueSdkType, thNewTimeHelper ) ) ) );
                            // The helper's result is stored first and replaced by the raw text
                            // when parsing failed. The range check runs on the helper itself
                            // rather than on the stored value.
                            Value = thNewTimeHelper.Get( _enValueSdkType );
                            if ( !bSuccess )
                            {
                                Trace.WriteLine( string.Format( "Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                    strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ) );
                                Value = strNumericValue;
                            }

                            break;
                        #endregion
                        #region String
                        // Text is stored as typed; only the range check decides whether it is
                        // valid.
                        case TypeCode.String:
                            _bIsValidValueEntered = ( ( _vrParamRanges == null ) || ( _vrParamRanges.CheckValue( strNumericValue ) ) );
                            Value = strNumericValue;
                            break;

                        // Reached for type codes that have no parse branch, such as Boolean or
                        // Decimal taken from the current value's type. The text is stored and
                        // IsValidValueEntered stays false.
                        default:
                            Log.Error( this, string.Format( "ParamTextBox: Unable parse '{0}' string to '{1}' value type (SDK value type: {2}).",
                                strNumericValue, _tValueUnderlyingTypeCode, _enValueSdkType ), new Exception( "Not implemented." ) );
                            Value = strNumericValue;
                            break;
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Formats the current value with the format for the present ReadOnly mode; a null value
        /// gives an empty string.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                return GetDispalyValue( _oValue );
            }
        }

        /// <summary>
        /// Creates a fresh TextBox or Label, sizes it from its measured text, swaps it in for the
        /// old one and wires its events. Runs at initialization and whenever Editable changes after
        /// initialization.
        /// </summary>
        private void InitInternalEditor()
        {
            // Add internal editing control
            Control ctrlNewValue = null;

            // Control type is defined by edit mode
            if ( Editable )
            {
                ctrlNewValue = new TextBox();
                ( ctrlNewValue as TextBox ).ReadOnly = ReadOnly;
            }
            else
            {
                ctrlNewValue = new Label();
            }

            ctrlNewValue.Dock = DockStyle.Fill;
            ctrlNewValue.Location = new Point( 0, 0 );
            ctrlNewValue.Name = "ValueEditor";
            ctrlNewValue.Width = Width;
            ctrlNewValue.TabIndex = 0;
            ctrlNewValue.Font = Font;
            // The text is set before measuring because the size is taken from this text in the
            // control's font.
            ctrlNewValue.Text = DisplayValue;

            // Define preferable size for internal editing control _
            Size preferableSize;
            using ( var graphics = ctrlNewValue.CreateGraphics() )
            {
                // Empty text is measured as a single space, so the height still matches one line
                // of the font.
                preferableSize = Size.Ceiling( graphics.MeasureString( ( ctrlNewValue.Text == string.Empty ) ? " " : ctrlNewValue.Text, ctrlNewValue.Font ) );
            }

            // Define editor height by font size
            ctrlNewValue.Height = preferableSize.Height;

            // Update self internal height value _
            // with preferable height only because of it will be forced in next assignments.
            _iInternalHeight = ctrlNewValue.Height;

            // _iInternalHeight already holds this number, so SetBoundsCore keeps it instead of
            // restoring the previous height.
            Height = ctrlNewValue.Height;
            this.SuspendLayout();
            try
            {
                try
                {
                    // NOTE: Remov eat final initialization tp take relle size of internal editor!
                    Control ctrlTemp = _ctrlValue;
                    _ctrlValue = ctrlNewValue;
                    ctrlNewValue = null;
                    // The old control is disposed and all children are cleared before the new one
                    // is added, so only one inner editor is ever hosted.
                    if ( ctrlTemp != null )
                    {
                        ctrlTemp.Dispose();
                        ctrlTemp = null;

                        Controls.Clear();
                    }

                    Controls.Add( _ctrlValue );

                    // Assign some new custom events to handle. _
                    // Otherwise custom focus requesting and handling will not be possible and there will be no way to edit parameter value.
                    InitCustomFocusHandling( _ctrlValue );

                    // Set aligment
                    SetDisplayValueAlignment();

                    // Only a TextBox feeds typed text into the parser; a Label only shows values.
                    if ( _ctrlValue is TextBox )
                    {
                        (_ctrlValue as TextBox).TextChanged += new EventHandler(OnTextBox_TextChanged);
                    }
                }
                catch ( Exception )
                {
                    // The catch only rethrows; ResumeLayout still runs in the finally.
                    throw;
                }
            }
            finally
            {
                this.ResumeLayout( false ); // @@False is here to javid assugning outside events like _
                                            // assidning even tif previous handled finishing - if controls is disposing.
            }

            // Are there public (outside this class) observers attached?
            // NOTE: In such case the following event will actually doer.
            SetLineHeight( _iInternalHeight );
            // The measured text width becomes the minimum width, clamped by the style. The events
            // fire only if the numbers changed.
            SetMinimumWidth( preferableSize.Width );
        }

        private void SetLineHeight( int iLineHeight )
        {
            if ( _iLineHeight != iLineHeight )
            {
                _iLineHeight = iLineHeight;
                OnLineHeightChanged();
            }
        }
        /// <summary>
        /// Clamps to the style's EditorMinWidth and then EditorMaxWidth, ignoring either one when
        /// it is zero or negative. For example, a measured 30 with min 50 and max 200 gives 50, and
        /// a measured 300 gives 200. The maximum is applied last, so min 100 with max 80 gives 80.
        /// </summary>
        private void SetMinimumWidth( int iMinimumWidth )
        {
            // Check minimum and maximum restrictions
            if ( _pStyle != null )
            {
                if ( _pStyle.EditorMinWidth > 0 )
                {
                    iMinimumWidth = Math.Max( iMinimumWidth, _pStyle.EditorMinWidth );
                }
                if ( _pStyle.EditorMaxWidth > 0 )
                {
                    iMinimumWidth = Math.Min( iMinimumWidth, _pStyle.EditorMaxWidth );
                }
            }

            if ( _iMinimumWidth != iMinimumWidth )
            {
                _iMinimumWidth = iMinimumWidth;
                OnMinimumWidthChanged();
            }
        }

        /// <summary>
        /// Turns a value into text according to its SDK type, using the format for the current
        /// mode. A null value gives an empty string, and leading spaces are trimmed at the end, so
        /// a formatted ' 42' shows as '42'.
        /// </summary>
        private string GetDispalyValue( object oValue )
        {
            string strDisplayValue = string.Empty;

            if ( oValue != null )
            {
                string strFormat = _bReadOnly ? _strFormatString : _strEditFormatString;

                switch ( ValueSdkType )
                {
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_FLOAT:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DOUBLE:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED8:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED16:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED32:
                    case SDKTYPELIBLib.enumSDKVariableType.VarEnumerated8:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_ENUMERATED:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INDEX:
                        // For floating and enumerated SDK types, a Single or Double that is NaN or
                        // infinite shows as a marker string instead of going through the format.
                        // Values of other runtime types skip this check and are formatted.
                        string strParameterValueSpecialCase = string.Empty;
                        // If parameter value is floating point
                        // check parameter for not a number, positive and negative infinity representations.
                        switch ( Type.GetTypeCode( oValue.GetType() ) )
                        {
                            case TypeCode.Single:
                                Single fSingleValue = (Single)oValue;
                                if ( Single.IsNaN( fSingleValue ) )
                                {
                                    strParameterValueSpecialCase = _cstrFdtNaNString;
                                }
                                else if ( Single.IsPositiveInfinity( fSingleValue ) )
                                {
                                    strParameterValueSpecialCase = _cstrFdtPositiveInfinitySymbol;
                                }
                                else if ( Single.IsNegativeInfinity( fSingleValue ) )
                                {
                                    strParameterValueSpecialCase = _cstrFdtNegativeInfinitySymbol;
                                }
                                break;
                            case TypeCode.Double:
                                Double dblDoubleValue = (Double)oValue;
                                if ( Double.IsNaN( dblDoubleValue ) )
                                {
                                    strParameterValueSpecialCase = _cstrFdtNaNString;
                                }
                                else if ( Double.IsPositiveInfinity( dblDoubleValue ) )
                                {
                                    strParameterValueSpecialCase = _cstrFdtPositiveInfinitySymbol;
                                }
                                else if ( Double.IsNegativeInfinity( dblDoubleValue ) )
                                {
                                    strParameterValueSpecialCase = _cstrFdtNegativeInfinitySymbol;
                                }
                                break;
                        }
                        // Overrite value with special cas strings if it's required
                        if ( strParameterValueSpecialCase != string.Empty )
                        {
                            strDisplayValue = strParameterValueSpecialCase;
                        }
                        else
                        {
                            // Uses the current mode's format string, which carries the % prefix
                            // added by the format observers.
                            strDisplayValue = CCommonUsed.SinglePrintf( strFormat, oValue );
                        }
                        break;

                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER8:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER64:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER32:
                    case SDKTYPELIBLib.enumSDKVariableType.VarMd5:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_INTEGER16:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED8:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED64:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED32:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_UNSIGNED16:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_STRING:
                        strDisplayValue = CCommonUsed.SinglePrintf( strFormat, oValue );
                        break;

                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_PASSWORD:
                        if ( oValue != null )
                        {
                            // Each character becomes '*', so 'abc' shows as '***' and the length
                            // stays visible. Because '.' does not match a newline, line breaks are
                            // kept.
                            strDisplayValue = Regex.Replace( oValue.ToString(), ".", "*" );
                        }
                        break;

                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIMESTAMP:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_TIME:
                    case SDKTYPELIBLib.enumSDKVariableType.enumSDKVariableType_DATE_AND_TIME:
                    case SDKTYPELIBLib.enumSDKVariableType.VarFileDateTime:
                        // TimeHelper converts the SDK value. It is written with the mode's format
                        // minus its leading %, used as both the date and the time pattern, or with
                        // the culture's patterns when no format is set.
                        TimeHelper thTimeHelper = new TimeHelper();
                        thTimeHelper.Set( ValueSdkType, oValue );

                        if ( ( ( strFormat == null ) || ( strFormat == string.Empty ) ) )
                        {
                            strDisplayValue = thTimeHelper.ToString( ValueSdkType,
                                CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                                CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern,
                                CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                                CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator );
                        }
                        else
                        {
                            // Delete % symbol from format
                            strFormat = ( ( strFormat.StartsWith( "%" ) ) ? strFormat.Remove( 0, 1 ) : strFormat );
                            strDisplayValue = thTimeHelper.ToString( ValueSdkType, strFormat, strFormat,
                                CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                                CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator );
                        }
                        break;

                    default:
                        // Other types, including OCTETSTRING and any type IsSupportedValueSdkType
                        // rejects, show their ToString.
                        strDisplayValue = oValue.ToString();
                        break;
                }
            }

            return strDisplayValue.TrimStart( ' ' );
        }

        /// <summary>
        /// Writes DisplayValue into the inner control and updates MinimumWidth for the new text.
        /// The counter is raised around the write so the resulting TextChanged is not parsed, and
        /// the finally restores it even if a handler throws.
        /// </summary>
        private void RefreshDisplayValue()
        {
            if ( _ctrlValue != null )
            {
                System.Threading.Interlocked.Increment(ref _iRefreshingDisplayValue);
                try
                {
                    _ctrlValue.Text = DisplayValue;
                    SetMinimumWidth( CDeviceParameterHelper.GetControlTextWidth( _ctrlValue ) );
                }
                finally
                {
                    System.Threading.Interlocked.Decrement( ref _iRefreshingDisplayValue );
                }
            }
        }

        /// <summary>
        /// Used only to pick the alignment: numeric and enumerated types use NumericValueAlign, all
        /// others StringValueAlign.
        /// </summary>
        private bool IsValueNumeric()
        {
            switch ( ValueSdkType )
            {
                case enumSDKVariableType.enumSDKVariableType_INTEGER8:
                case enumSDKVariableType.enumSDKVariableType_UNSIGNED8:
                case enumSDKVariableType.enumSDKVariableType_INTEGER16:
                case enumSDKVariableType.enumSDKVariableType_UNSIGNED16:
                case enumSDKVariableType.enumSDKVariableType_INTEGER32:
                case enumSDKVariableType.enumSDKVariableType_UNSIGNED32:
                case enumSDKVariableType.enumSDKVariableType_INTEGER64:
                case enumSDKVariableType.enumSDKVariableType_UNSIGNED64:
                case enumSDKVariableType.enumSDKVariableType_FLOAT:
                case enumSDKVariableType.enumSDKVariableType_DOUBLE:
                case enumSDKVariableType.VarMd5:

                case enumSDKVariableType.enumSDKVariableType_ENUMERATED:
                case enumSDKVariableType.enumSDKVariableType_ENUMERATED8:
                case enumSDKVariableType.enumSDKVariableType_ENUMERATED16:
                case enumSDKVariableType.enumSDKVariableType_ENUMERATED32:
                case enumSDKVariableType.VarEnumerated8:
                case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
                case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
                case enumSDKVariableType.enumSDKVariableType_INDEX:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Needs both a style and the inner control; until both exist the public overload only
        /// stores the style. Errors while applying are logged, not thrown.
        /// </summary>
        private void ApplyStyle()
        {
            if ( _pStyle != null && _ctrlValue != null )
            {
                this.SuspendLayout();
                try
                {
                    try
                    {
                        // Support for automatic transparent background
                        if ( _pStyle.BackColor == Color.Transparent )
                        {
                            if ( _ctrlValue is Label )
                            {
                                _ctrlValue.BackColor = _pStyle.BackColor;
                            }
                        }
                        else
                        {
                            this.BackColor = _pStyle.BackColor;
                            _ctrlValue.BackColor = _pStyle.BackColor;
                        }

                        _ctrlValue.ForeColor = _pStyle.ForeColor;
                        _ctrlValue.Font = _pStyle.Font;

                        SetDisplayValueAlignment();

                        Visible = _pStyle.Visible;

                        // Height here follows the style font's height rather than measured text.
                        // _iInternalHeight is updated before Height so that SetBoundsCore accepts
                        // the new value.
                        _ctrlValue.Height = _ctrlValue.Font.Height;
                        _iInternalHeight = _ctrlValue.Height;
                        Height = _ctrlValue.Height;

                        // NOTE: SetMinimumWidth & SetLineHeight - Events internal _
                        // event handling now can be organized recursively.

                        SetLineHeight( _iInternalHeight );
                        SetMinimumWidth( CDeviceParameterHelper.GetControlTextWidth( _ctrlValue ) );
                    }
                    catch ( Exception e )
                    {
                        Log.Error( this, "Mode style applying to CParamTextBox failed.", e );
                    }
                }
                finally
                {
                    this.ResumeLayout( false ); // @@False is here to javid assugning outside events like
                    // assidning even tif previous handled finishing - if controls is disposing.
                }
            }
        }

        /// <summary>
        /// Without a style nothing changes. A Label needs the horizontal alignment converted to a
        /// ContentAlignment; any other inner control is treated as a TextBox.
        /// </summary>
        private void SetDisplayValueAlignment()
        {
            if ( _pStyle != null )
            {
                HorizontalAlignment enPreferableAlignment = ( IsValueNumeric() ) ? _pStyle.NumericValueAlign : _pStyle.StringValueAlign;

                if ( _ctrlValue is Label )
                {
                    ( _ctrlValue as Label ).TextAlign = CCommonUsed.ConvertAlignmentHorizontalToContent( enPreferableAlignment );
                }
                else
                {
                    ( _ctrlValue as TextBox ).TextAlign = enPreferableAlignment;
                }
            }
        }

        /// <summary>
        /// Requests the value observer by parameter name, subscribes to it before caching it, and
        /// then starts the type-dependent observers.
        /// </summary>
        private void StartInternalObservers()
        {
            if ( _strParameterName != null && _strParameterName != string.Empty )
            {
                IObserver pValueObserver = base.ObserverManager.GetObserver( base.SdkAccessType,
                    _strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE );
                if ( pValueObserver != null )
                {
                    pValueObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnValueObserver_ValueCnanged );
                    _pObserversCache.Add( pValueObserver );
                }
                _alRequiredInternalObservers.Add( SDKTYPELIBLib.enumSDKStdAttributeObserver.eSDK_VALUE );

                StartValueTypeRelatedObservers();
            }
        }

        /// <summary>
        /// Clears first, so a second call after a ValueSdkType change replaces the previous format
        /// and ranges observers instead of adding more.
        /// </summary>
        private void StartValueTypeRelatedObservers()
        {
            ClearValueTypeRelatedObservers();
            if ( _strParameterName != null && _strParameterName != string.Empty )
            {
                IObserver pFormatStringObserver = base.ObserverManager.GetObserver( base.SdkAccessType,
                    _strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.STD_ATTR_FORMATSTRING );
                if ( pFormatStringObserver != null )
                {
                    pFormatStringObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnFormatStringObserver_ValueCnanged );
                    _pVlueTypeRelatedObserversCache.Add( pFormatStringObserver );
                }
                _alRequiredValueTypeRelatedObservers.Add( SDKTYPELIBLib.enumSDKStdAttributeObserver.STD_ATTR_FORMATSTRING );

                pFormatStringObserver = base.ObserverManager.GetObserver( base.SdkAccessType, _strParameterName,
                SDKTYPELIBLib.enumSDKStdAttributeObserver.STD_ATTR_EDITFORMATSTRING );
                if ( pFormatStringObserver != null )
                {
                    pFormatStringObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnEditFormatStringObserver_ValueCnanged );
                    _pVlueTypeRelatedObserversCache.Add( pFormatStringObserver );
                }
                _alRequiredValueTypeRelatedObservers.Add( SDKTYPELIBLib.enumSDKStdAttributeObserver.STD_ATTR_EDITFORMATSTRING );

                IObserver pRangesObserver = base.ObserverManager.GetObserver( base.SdkAccessType,
                    _strParameterName, SDKTYPELIBLib.enumSDKStdAttributeObserver.STD_ATTR_RANGES );
                if ( pRangesObserver != null )
                {
                    pRangesObserver.ValueCnanged += new ObserverValueChangedEventHandler( OnRangesObserver_ValueCnanged );
                    _pVlueTypeRelatedObserversCache.Add( pRangesObserver );
                }
                _alRequiredValueTypeRelatedObservers.Add( SDKTYPELIBLib.enumSDKStdAttributeObserver.STD_ATTR_RANGES );
            }
        }

        /// <summary>
        /// Observers are disposed only when disposing is true, but both caches become null either
        /// way. EditModeEnabled and RefreshValue check for that null.
        /// </summary>
        private void ReleaseInternalObservers( bool bDisposing )
        {
            if ( bDisposing )
            {
                if ( _pObserversCache != null )
                {
                    foreach ( IObserver pObserver in _pObserversCache )
                    {
                        if ( pObserver is IDisposable )
                        {
                            ( ( IDisposable )pObserver ).Dispose();
                        }
                    }
                    _pObserversCache.Clear();
                }

                // Runs before the value-type cache is set to null, because it disposes the
                // observers through that reference.
                ClearValueTypeRelatedObservers();

                _alRequiredInternalObservers.Clear();
            }

            _pVlueTypeRelatedObserversCache = null;
            _pObserversCache = null;
        }

        /// <summary>
        /// Disposes each cached observer that implements IDisposable, then empties both the cache
        /// and the list of requested attributes. A null cache skips all of it, including the list.
        /// </summary>
        private void ClearValueTypeRelatedObservers()
        {
            if ( _pVlueTypeRelatedObserversCache != null )
            {
                foreach ( IObserver pObserver in _pVlueTypeRelatedObserversCache )
                {
                    if ( pObserver is IDisposable )
                    {
                        ( ( IDisposable )pObserver ).Dispose();
                    }
                }
                _pVlueTypeRelatedObserversCache.Clear();
                _alRequiredValueTypeRelatedObservers.Clear();
            }
        }

        // Handling direct observers _
        // (form and description observwes are handling by control which inherites EditorControl class in base implementation)
        private void OnValueObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
        {
            // Value is set only on a real change, but ValueObserverTriggered is raised on every
            // callback, so listeners can react even when the value stays the same.
            if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) )
            {
                Value = e.NewValue;
            }
            OnValueObserverTriggered();
        }

        /// <summary>
        /// Stores the display format with a % prefix, so '.2f' becomes '%.2f'; null becomes an
        /// empty format, which means the culture defaults for dates. The value is redrawn only when
        /// this format is the one in use: read-only and not editing.
        /// </summary>
        private void OnFormatStringObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
        {
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
            {
                _strFormatString = ((e.NewValue == null) ? string.Empty : e.NewValue.ToString());
                if ( ( _strFormatString.Length > 0 ) && ( !_strFormatString.StartsWith( "%" ) ) )
                {
                    _strFormatString = "%" + _strFormatString;
                }

                if ( !_bEditModeEnabled && ReadOnly )
                {
                    RefreshDisplayValue();
                }
            }
        }

        /// <summary>
        /// Works like the display format handler but for the edit format. The value is redrawn only
        /// while editable and not editing.
        /// </summary>
        private void OnEditFormatStringObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
        {
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
            {
                _strEditFormatString = ((e.NewValue == null) ? string.Empty : e.NewValue.ToString());
                if ( ( _strEditFormatString.Length > 0 ) && ( !_strEditFormatString.StartsWith( "%" ) ) )
                {
                    _strEditFormatString = "%" + _strEditFormatString;
                }

                if ( !_bEditModeEnabled && !ReadOnly )
                {
                    RefreshDisplayValue();
                }
            }
        }

        /// <summary>
        /// An array rebuilds the ranges; if CVariableRanges rejects it, the error is logged and the
        /// previous ranges stay. Anything else drops the ranges, so later input is checked by
        /// parsing alone.
        /// </summary>
        private void OnRangesObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
        {
            if ( !CCommonUsed.VarEquals( e.OldValue, e.NewValue ) )
            {
                if ( ( e.NewValue != null ) && ( e.NewValue is Array ) )
                {
                    try
                    {
                        _vrParamRanges = new CVariableRanges( (Array)e.NewValue );
                    }
                    catch ( Exception e2 )
                    {
                        Log.Error( this, "Unable parse value received by ranges observer.", e2 );
                    }
                }
                else
                {
                    _vrParamRanges = null;
                    Log.Error( this, string.Format( "HandleObservedRanges: null value received for parameter={0}", _strParameterName ) );
                }
            }
        }

        /// <summary>
        /// Builds a multi-line diagnostic text: parameter name, value and its runtime type, SDK
        /// type, then one line per requested attribute. A '+' with the callback count marks an
        /// obtained observer and a '-' with 0 a missing one. Array values are rendered through
        /// ConvertArrayToString with 10 as its second argument.
        /// </summary>
        public override string GetObserversInfo()
        {
            StringBuilder sbInfo = new StringBuilder();

            sbInfo.Append( "-ParamTextBox-\n" );
            sbInfo.AppendFormat( "Parameter Name: {0}\n", _strParameterName );
            sbInfo.AppendFormat( "Value: {0}\n", _oValue );
            sbInfo.AppendFormat( "Value Type: {0}\n", ( _oValue == null ) ? "" : _oValue.GetType().ToString() );
            sbInfo.AppendFormat( "Value SdkType: {0}\n", _enValueSdkType );
            sbInfo.Append( "Observers:\n" );

            foreach ( SDKTYPELIBLib.enumSDKStdAttributeObserver enObserverType in _alRequiredInternalObservers )
            {
                IObserver pObserver = _pObserversCache[_strParameterName, enObserverType];
                sbInfo.AppendFormat( "\t{0}[{1}] {2} observer: {3}\n", ( pObserver != null ) ? "+" : "-",
                    ( pObserver != null ) ? pObserver.CallbackCont : 0, enObserverType, ( ( pObserver == null ) || ( pObserver.Value == null ) ) ? "" : ( ( pObserver.Value.GetType() == typeof( Array ) || pObserver.Value.GetType().BaseType == typeof( Array ) ) ? CCommonUsed.ConvertArrayToString( ( pObserver.Value as Array ), 10 ) : pObserver.Value ) );
            }

            foreach ( SDKTYPELIBLib.enumSDKStdAttributeObserver enObserverType in _alRequiredValueTypeRelatedObservers )
            {
                IObserver pObserver = _pVlueTypeRelatedObserversCache[_strParameterName, enObserverType];
                sbInfo.AppendFormat( "\t{0}[{1}] {2} observer: {3}\n", ( pObserver != null ) ? "+" : "-",
                    (pObserver != null) ? pObserver.CallbackCont : 0, enObserverType, ( ( pObserver == null ) || ( pObserver.Value == null ) ) ? "" : ( ( pObserver.Value.GetType() == typeof( Array ) || pObserver.Value.GetType().BaseType == typeof( Array ) ) ? CCommonUsed.ConvertArrayToString( ( pObserver.Value as Array ), 10 ) : pObserver.Value ) );
            }

            return sbInfo.ToString();
        }

        #endregion


        #endregion
    }
}
