/*
 * Edits a bit-flag parameter as a stack of check boxes, one per item of an enumeration list, where
 * each item carries a mask (ID) and a label. After Initialize is given a parameter name, an
 * item-list observer supplies a two-column array that becomes _alEnumItems, and InitInternalEditor
 * rebuilds the boxes from it. A value observer pushes the current value into Value, and
 * RefreshDisplayValue maps it onto box states by testing each mask. Toggling a box enters edit
 * mode, raises BeginEdit, and ORs the mask into Value or clears it from Value, which raises
 * ValueChanged. Release disposes the observers before the components.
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

	using BrinoLin.Infrastructure.Logging;

	using SDKTYPELIBLib;

	using ZenbeFen.GenericUI.Framework;
	using ZenbeFen.GenericUI.Framework.Controls;
	using ZenbeFen.GenericUI.Framework.Controls.Style;
	using ZenbeFen.GenericUI.Framework.Interface;
	using ZenbeFen.GenericUI.Framework.Observation;

	public class CParamCheckListBox : CModuleControl, IDeviceParameterValueEditor
	{
		/// <summary>
		/// Immutable pair stored in each check box's Tag: ID is the mask tested against Value, and
		/// Value is the label shown as the box text.
		/// </summary>
		private class CCheckBoxItem
		{
			private object _oID;
			private string _strValue;

			public CCheckBoxItem( object oID, string strValue )
			{ _oID = oID; _strValue = strValue; }

			public object ID
			{ get { return _oID; } }
			public string Value
			{ get { return _strValue; } }
		}

		/// <summary>
		/// Floor for each row's height; SetMinimumWidth also adds it to the widest text width once
		/// any box exists.
		/// </summary>
		private const int _ciCheckBoxMinHeight = 16;

		private System.Windows.Forms.CheckBox _chkBox;
		private System.ComponentModel.IContainer components = null;

		string _strParameterName = string.Empty;
		bool _bInitialized = false;
		CEditorControlStyle _pStyle = null;
		/// <summary>
		/// ValueSdkType accepts only the four bit-enumerated types, and the type decides which
		/// numeric type a value created from null gets.
		/// </summary>
		enumSDKVariableType _enValueSdkType = enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8;
		/// <summary>
		/// Boxed integral value being edited; null means no value, and every box is shown
		/// unchecked.
		/// </summary>
		object _oValue = null;
		bool _bEditable = false;
		/// <summary>
		/// Starts true, so boxes built by InitInternalEditor are disabled until ReadOnly is set to
		/// false.
		/// </summary>
		bool _bReadOnly = true;

		/// <summary>
		/// _iLineHeight is the height of the last row built; _iInternalHeight is the sum of all row
		/// heights, which SetBoundsCore forces as the control's height.
		/// </summary>
		int _iLineHeight = _ciCheckBoxMinHeight;
		int _iMinimumWidth = 0;
		int _iInternalHeight = _ciCheckBoxMinHeight;

		/// <summary>
		/// The first cache holds the value observer, looked up by parameter name and attribute; the
		/// second holds the item-list observer, which is cleared and requested again when
		/// ValueSdkType changes.
		/// </summary>
		CObserverCollection _pObserversCache = new CObserverCollection();
		CObserverCollection _pVlueTypeRelatedObserversCache = new CObserverCollection();

		/// <summary>
		/// Items from the latest item-list array; null leaves the control with no boxes.
		/// </summary>
		ArrayList _alEnumItems = null;

		bool _bEditModeEnabled = false;
		/// <summary>
		/// Non-zero while RefreshDisplayValue sets Checked, so OnCheckBox_CheckedChanged ignores
		/// those programmatic changes instead of treating them as user edits.
		/// </summary>
		int _iRefreshingDisplayValue = 0;

		/// <summary>
		/// Attribute kinds requested, recorded even when no observer was returned; GetObserversInfo
		/// uses them only for reporting.
		/// </summary>
		ArrayList _alRequiredInternalObservers = new ArrayList();
		ArrayList _alRequiredValueTypeRelatedObservers = new ArrayList();

		public CParamCheckListBox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // SupportsTransparentBackColor must be set before BackColor is set to Transparent,
            // because WinForms rejects a transparent back colour otherwise.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            BackColor = Color.Transparent;
		}

		/// <summary>
		/// With no parameter name no observers start, so _alEnumItems stays as it is and no item
		/// list can arrive to build boxes.
		/// </summary>
		public override void Initialize( IViewContainer pViewContainer )
		{
			base.Initialize( pViewContainer );

			InitInternalEditor();

			// IsInitialized is overridden to return this field, so base.IsInitialized is read to
			// copy the base result only after the boxes exist; until then the ReadOnly setter
			// leaves the boxes alone.
			_bInitialized = base.IsInitialized;
		}

		//Implementation of IModuleControl
		public override bool IsInitialized
		{
			get { return _bInitialized; }
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._chkBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// _chkBox
			// 
			this._chkBox.Dock = System.Windows.Forms.DockStyle.Top;
			this._chkBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._chkBox.Location = new System.Drawing.Point( 0, 0 );
			this._chkBox.Name = "_chkBox";
			this._chkBox.Size = new System.Drawing.Size( 400, _ciCheckBoxMinHeight );
			this._chkBox.TabIndex = 0;
			// 
			// CParamCheckListBox
			// 
			this.Controls.Add( this._chkBox );
			this.Name = "CParamCheckListBox";
			this.Size = new System.Drawing.Size( 400, _ciCheckBoxMinHeight );
			this.ResumeLayout( false );
		}
		#endregion

		#region "Overrides from parent"
		/// <summary>
		/// Observers are released before the components, so no observer callback reaches boxes that
		/// are being torn down.
		/// </summary>
		protected override void Release( bool disposing )
		{
			Log.Debug( this, "+OnRelease" );

			ReleaseInternalObservers( disposing );

			//Release all components
			ReleaseComponents( components );

			Log.Debug( this, "-OnRelease" );

			base.Release( disposing );
		}

		/// <summary>
		/// The requested height is ignored, and the height is always the sum of the rows. For
		/// example, three rows of 16 give 48 whatever the layout asks for.
		/// </summary>
		protected override void SetBoundsCore( int x, int y, int width, int height, BoundsSpecified specified )
		{
			base.SetBoundsCore( x, y, width, _iInternalHeight, specified );
		}
		#endregion "Overrides from parent"

		/// <summary>
		/// Routes click and focus changes of a box to the parent CDeviceParameter, so the parent
		/// repaints as focus moves among the boxes.
		/// </summary>
		private void InitCustomFocusHandling( Control pControl )
		{
			pControl.Click += new EventHandler( OnInternalControl_Click );
			pControl.Enter += new EventHandler( OnInternalControl_Enter );
			pControl.Leave += new EventHandler( OnInternalControl_Leave );
			pControl.GotFocus += new EventHandler( OnInternalControl_GotFocus );
			pControl.LostFocus += new EventHandler( OnInternalControl_LostFocus );
		}

		private void InvalidateParentDeviceParameter()
		{
			if( this.Parent is CDeviceParameter )
			{
				(this.Parent as CDeviceParameter).Invalidate();
			}
		}

		#region "Internal event handlers handling"

		/// <summary>
		/// Events can still arrive while the control is being disposed, so every handler checks
		/// this guard first.
		/// </summary>
		private bool CanHandleEvents
		{
			get { return !IsDisposed && !Disposing; }
		}

		private void OnInternalControl_Click( object sender, EventArgs e )
		{
			if( CanHandleEvents )
			{
				// A box that cannot be selected passes focus to the parent parameter control
				// instead, so the click still focuses the parameter.
				if( ( sender as Control ).CanSelect )
				{
					InvalidateParentDeviceParameter();
				}
				else
				{
					if( this.Parent is CDeviceParameter )
					{
						(this.Parent as CDeviceParameter).Focus();
					}
				}
			}
		}

		private void OnInternalControl_Enter( object sender, EventArgs e )
		{
			if( CanHandleEvents )
			{
				InvalidateParentDeviceParameter();
			}
		}

		private void OnInternalControl_Leave( object sender, EventArgs e )
		{
			if( CanHandleEvents )
			{
				InvalidateParentDeviceParameter();
			}
		}

		private void OnInternalControl_GotFocus( object sender, EventArgs e )
		{
			if( CanHandleEvents )
			{
				InvalidateParentDeviceParameter();
			}
		}

		private void OnInternalControl_LostFocus( object sender, EventArgs e )
		{
			if( CanHandleEvents )
			{
				InvalidateParentDeviceParameter();
			}
		}
		#endregion "Internal event handlers handling"

		#region Implementation of IDeviceParameterValueEditor

		/// <summary>
		/// The name is stored first because both observer lookups use it. InitInternalEditor runs
		/// with whatever items exist, and the item-list observer then supplies the items that
		/// trigger a rebuild.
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
		/// The style is kept so that later rebuilds in InitInternalEditor also give new boxes its
		/// colours and font.
		/// </summary>
		public void ApplyStyle( CEditorControlStyle pStyle )
		{
			_pStyle = pStyle;

			ApplyStyle();
		}

		public int MinimumWidth
		{
			get { return _iMinimumWidth; }
		}
		public event EventHandler MinimumWidthChanged;

		/// <summary>
		/// True because each enumeration item takes its own line.
		/// </summary>
		public bool MultiLine
		{
			get { return true; }
		}

		public int LineHeight
		{
			get { return _iLineHeight; }
		}
		public event EventHandler LineHeightChanged;

		/// <summary>
		/// Controls[0] is the first box added; with no boxes, or none that can focus, the control
		/// itself is focused.
		/// </summary>
		void IDeviceParameterValueEditor.Focus()
		{
			if( Controls.Count > 0 && Controls[0].CanFocus )
			{
				Controls[0].Focus();
			}
			else
			{
				base.Focus();
			}
		}

		public bool ReadOnly
		{
			get { return _bReadOnly; }
			set
			{
				if( _bReadOnly != value )
				{
					_bReadOnly = value;

					// A read-only editor is made non-selectable.
					SetStyle( ControlStyles.Selectable, !_bReadOnly );

					// Before initialization there are no boxes to update; InitInternalEditor reads
					// _bReadOnly when it creates them.
					if( IsInitialized )
					{
						foreach( CheckBox pChkBox in Controls )
						{
							pChkBox.Enabled = !_bReadOnly;

							// The change handler is attached when leaving read-only mode and
							// detached when entering it, so toggles in read-only mode do not write
							// Value.
							if( !_bReadOnly )
							{ pChkBox.CheckedChanged += new EventHandler( this.OnCheckBox_CheckedChanged ); }
							else
							{ pChkBox.CheckedChanged -= new EventHandler( this.OnCheckBox_CheckedChanged ); }
						}
					}
				}
			}
		}

		public bool Editable
		{
			get { return _bEditable; }
			set
			{
				if( _bEditable != value )
				{
					_bEditable = value;
				}
			}
		}

		/// <summary>
		/// VarEquals stops repeated assignments from raising events. In edit mode the boxes are not
		/// refreshed, because they already show the user's change. ValueChanged is raised in both
		/// modes.
		/// </summary>
		public object Value
		{
			get { return _oValue; }
			set
			{
				if( CCommonUsed.VarEquals( _oValue, value ) == false )
				{
					_oValue = value;

					if( EditModeEnabled == false )
						RefreshDisplayValue();

                    OnValueChanged();
				}
			}
		}
		public event EventHandler ValueChanged;
		public event EventHandler ValueObserverTriggered;

		public enumSDKVariableType ValueSdkType
		{
			get { return _enValueSdkType; }
			// An unsupported type is silently ignored, and the previous type is kept. A change
			// rebuilds the boxes, requests the item-list observer again and redraws.
			set
			{
				if( _enValueSdkType != value )
				{
					if( !IsSupportedValueSdkType( value ) )
						return;

					_enValueSdkType = value;

					InitInternalEditor();

					StartValueTypeRelatedObservers();

					RefreshDisplayValue();
				}
			}
		}
		/// <summary>
		/// Only the four bit-enumerated types return true.
		/// </summary>
		public bool IsSupportedValueSdkType( enumSDKVariableType enSdkValueType )
		{
			bool bResult = false;

			switch( enSdkValueType )
			{
				case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
				case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED16:
				case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED32:
				case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
					bResult = true;
					break;
				default:
					bResult = false;
					break;
			}

			return bResult;
		}

		/// <summary>
		/// Any combination of boxes forms a value, so no entry is ever rejected.
		/// </summary>
		public bool IsValidValueEntered
		{
			get { return true; }
		}

		public event DeviceParameterBeginEditEventHandler BeginEdit;
		private void OnBeginEdit( object oValueBefireEdit )
		{
			if( BeginEdit != null )
			{
				BeginEdit( this, new CDeviceParameterBeginEditEventArgs( oValueBefireEdit ) );
			}
		}

		#region Implementation of IInPlaceActivationControl

		/// <summary>
		/// Entering edit mode raises ValueChanged. Leaving it copies the observer's current value
		/// straight into _oValue, bypassing the Value setter so no ValueChanged is raised, and
		/// redraws the boxes. Without an observer, for example after Release has nulled the cache,
		/// the edited value is kept.
		/// </summary>
		public bool EditModeEnabled
		{
			get { return _bEditModeEnabled; }
			set
			{
				_bEditModeEnabled = value;
				// The value observer, where there is one, is enabled only outside edit mode.
				IObserver pValueObserver = ( _pObserversCache != null ) ? _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE] : null;
				if( pValueObserver != null )
					pValueObserver.Enabled = !_bEditModeEnabled;
				if( _bEditModeEnabled )
				{
					OnValueChanged();
				}
				else
				{
					if( pValueObserver != null )
					{
						_oValue = pValueObserver.Value;
						RefreshDisplayValue();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when there is no value observer or after Release; otherwise Reset is left
		/// to the observer.
		/// </summary>
		public void RefreshValue()
		{
			if( _pObserversCache != null )
			{
				IObserver pValueObserver = _pObserversCache[_strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE];
				if( pValueObserver != null )
				{
					pValueObserver.Reset();
				}
			}
		}
		#endregion

		#endregion

		private void OnMinimumWidthChanged()
		{
			if( MinimumWidthChanged != null )
				MinimumWidthChanged( this, EventArgs.Empty );
		}

		private void OnLineHeightChanged()
		{
			if( LineHeightChanged != null )
				LineHeightChanged( this, EventArgs.Empty );
		}

		private void OnValueChanged()
		{
			if( ValueChanged != null )
				ValueChanged( this, EventArgs.Empty );
		}

		private void OnValueObserverTriggered()
		{
			if( ValueObserverTriggered != null )
				ValueObserverTriggered( this, EventArgs.Empty );
		}

		/// <summary>
		/// Turns a user toggle into a bit change. For example, a Byte Value of 5 with the box whose
		/// ID is 2 checked gives 5|2 = 7; unchecking the box whose ID is 4 then gives 7 &amp; ~4 =
		/// 3. Each assignment goes through the Value setter, which raises ValueChanged.
		/// </summary>
		private void OnCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			if( _iRefreshingDisplayValue == 0 )
			{
				if( EditModeEnabled == false )
				{
					OnBeginEdit( _oValue );
					EditModeEnabled = true;
				}

				CheckBox pChkBox = sender as CheckBox;
				CCheckBoxItem pCheckBoxItem = pChkBox.Tag as CCheckBoxItem;

				// Starting from no value, the result is just this box's ID converted to the type
				// chosen by ValueSdkType. For example, ID 8 under the 16-bit type becomes
				// (UInt16)8, and the box's Checked state is not consulted.
				if( this.Value == null )
				{
					// Determine ValueType according to ValueSdkType
					Type typeID;
					switch( _enValueSdkType )
					{
						case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED8:
							typeID = typeof( Byte );
							break;
						case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED16:
							typeID = typeof( UInt16 );
							break;
						case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED32:
						case enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED:
							typeID = typeof( UInt32 );
							break;
						default:
							// Set ValueType according to "ID" property of the selected item
							typeID = pCheckBoxItem.ID.GetType();
							break;
					}

					this.Value = Convert.ChangeType( pCheckBoxItem.ID, typeID );
				}
				else
				{
					// The arithmetic follows the runtime type of the existing value, not
					// ValueSdkType.
					switch( Type.GetTypeCode( this.Value.GetType() ) )
					{
						case TypeCode.Byte:
							this.Value = pChkBox.Checked ? Convert.ChangeType( ( (Byte)this.Value | (Byte)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Byte ) ), TypeCode.Byte )
														 : Convert.ChangeType( ( (Byte)this.Value & ~(Byte)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Byte ) ), TypeCode.Byte );
							break;
						case TypeCode.Int16:
							// Byte, Int16, SByte and UInt16 operators produce int, so the result is
							// converted back to the value's own type.
							this.Value = pChkBox.Checked ? Convert.ChangeType( ( (Int16)this.Value | (Int16)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Int16 ) ), TypeCode.Int16 )
														 : Convert.ChangeType( ( (Int16)this.Value & ~(Int16)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Int16 ) ), TypeCode.Int16 );
							break;
						// For Int32 and wider types the operators already return the operand type,
						// so no conversion back is needed.
						case TypeCode.Int32:
							     this.Value = pChkBox.Checked ? ( (Int32)this.Value | (Int32)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Int32 ) )
																: ( (Int32)this.Value & ~(Int32)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Int32 ) );
							break;
						case TypeCode.Int64:
							     this.Value = pChkBox.Checked ? ( (Int64)this.Value | (Int64)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Int64 ) )
																: ( (Int64)this.Value & ~(Int64)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.Int64 ) );
							break;
						case TypeCode.SByte:
							this.Value = pChkBox.Checked ? Convert.ChangeType( ( (SByte)this.Value | (SByte)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.SByte ) ), TypeCode.SByte )
														 : Convert.ChangeType( ( (SByte)this.Value & ~(SByte)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.SByte ) ), TypeCode.SByte );
							break;
						case TypeCode.UInt16:
							this.Value = pChkBox.Checked ? Convert.ChangeType( ( (UInt16)this.Value | (UInt16)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.UInt16 ) ), TypeCode.UInt16 )
														 : Convert.ChangeType( ( (UInt16)this.Value & ~(UInt16)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.UInt16 ) ), TypeCode.UInt16 );
							break;
						case TypeCode.UInt32:
							     this.Value = pChkBox.Checked ? ( (UInt32)this.Value | (UInt32)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.UInt32 ) )
																: ( (UInt32)this.Value & ~(UInt32)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.UInt32 ) );
							break;
						case TypeCode.UInt64:
							     this.Value = pChkBox.Checked ? ( (UInt64)this.Value | (UInt64)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.UInt64 ) )
																: ( (UInt64)this.Value & ~(UInt64)Convert.ChangeType( pCheckBoxItem.ID, TypeCode.UInt64 ) );
							break;
						// Non-integral is not supported
						default:
							// For a non-integral value Value is left unchanged, while the box
							// keeps its new checked state.
							BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "ParamCheckListBox: Unable change value. The '{0}' value type is not integral.", this.Value.GetType() ) );
							break;
					}
				}
			}
		}

		/// <summary>
		/// The numeric value's ToString, or empty for null; the item labels play no part.
		/// </summary>
		public string DisplayValue
		{ get { return GetDispalyValue( _oValue ); } }

		#region "InitInternalEditor & related"
		/// <summary>
		/// Disposes every existing box and builds one box per item with the current read-only state
		/// and style. It then recomputes the total height, line height and minimum width, and shows
		/// the current Value. Layout is suspended so the boxes are not laid out one by one.
		/// </summary>
		private void InitInternalEditor()
		{
			this.SuspendLayout();

			try
			{
				// first, clear all current controls from control list
				foreach (Control pControl in Controls)
					pControl.Dispose();
				Controls.Clear();

				_iInternalHeight = 0;

				int iMaxTextWidth = 0;

				int iLineHeight = 0;

				if( _alEnumItems != null )
				{
					for( int i = 0; i < _alEnumItems.Count; i++ )
					{
						CCheckBoxItem pItem = _alEnumItems[i] as CCheckBoxItem;
						
						CheckBox pChkBox = new CheckBox();

						pChkBox.Tag = pItem;

						pChkBox.Font = this.Font;
						// Rebuilt boxes follow the current ReadOnly mode.
						pChkBox.Enabled = !_bReadOnly;

                        // The style's font overrides the control font set just above.
                        if (_pStyle != null)
                        {
                            pChkBox.BackColor = _pStyle.BackColor;
                            pChkBox.ForeColor = _pStyle.ForeColor;
                            pChkBox.Font = _pStyle.Font;
                        }

						pChkBox.Text = pItem.Value;

						int iTextHeight = CDeviceParameterHelper.GetControlTextHeight( pChkBox );
						// Uses the measured text height with a floor of 16: a text height of 13
						// gives 16, and 20 gives 20.
						pChkBox.Height = ( iTextHeight > _ciCheckBoxMinHeight ? iTextHeight : _ciCheckBoxMinHeight );
						// After the loop this holds the last box's height, which becomes
						// LineHeight.
						iLineHeight = pChkBox.Height;

						pChkBox.FlatStyle = FlatStyle.Popup;
						pChkBox.Name = "chkBox" + i.ToString();
						pChkBox.Width = this.Width;
						pChkBox.TabIndex = i;
						
						// Attached for every box; disabled boxes cannot be toggled by the user.
						pChkBox.CheckedChanged += new System.EventHandler( this.OnCheckBox_CheckedChanged );

						InitCustomFocusHandling( pChkBox );
						
						Controls.Add( pChkBox );
						// Location is set before Dock, and the running total becomes the height
						// SetBoundsCore enforces.
						pChkBox.Location = new Point( 0, _iInternalHeight );
						_iInternalHeight += pChkBox.Height;
						pChkBox.Dock = DockStyle.Bottom;

						iMaxTextWidth = Math.Max( CDeviceParameterHelper.GetControlTextWidth( pChkBox ), iMaxTextWidth );
					}
				}

				// With no items this becomes 0, and LineHeight and the unclamped minimum width
				// also become 0.
				Height = _iInternalHeight;

				SetLineHeight( iLineHeight );
				SetMinimumWidth( iMaxTextWidth );

				// Redraws inside the layout suspension; the refresh counter keeps these Checked
				// changes from being taken as edits.
				RefreshDisplayValue();
			}
			finally
			{
				this.ResumeLayout( false );
			}

			// ResumeLayout(false) skips an immediate layout pass, so a repaint is requested
			// explicitly.
			this.Invalidate();
		}

		private void SetLineHeight( int iLineHeight )
		{
			if( _iLineHeight != iLineHeight )
			{
				_iLineHeight = iLineHeight;

				OnLineHeightChanged();
			}
		}
		
		/// <summary>
		/// Example: widest text 80 with boxes present gives 96; a style minimum of 120 raises it to
		/// 120, and a style maximum of 100 then lowers it to 100, so the maximum wins. The event is
		/// raised only when the result differs.
		/// </summary>
		private void SetMinimumWidth( int iMinimumWidth )
		{
			if( Controls.Count > 0 )
			{
				iMinimumWidth += _ciCheckBoxMinHeight;
			}

			if( _pStyle != null )
			{
				if( _pStyle.EditorMinWidth > 0 )
				{
					iMinimumWidth = Math.Max( iMinimumWidth, _pStyle.EditorMinWidth );
				}

				if( _pStyle.EditorMaxWidth > 0 )
				{
					iMinimumWidth = Math.Min( iMinimumWidth, _pStyle.EditorMaxWidth );
				}
			}

			if( _iMinimumWidth != iMinimumWidth )
			{
				_iMinimumWidth = iMinimumWidth;

				OnMinimumWidthChanged();
			}
		}
		#endregion "InitInternalEditor & related"

		private string GetDispalyValue( object oValue )
		{
			if( oValue == null )
				return string.Empty;

			return oValue.ToString();
		}

		/// <summary>
		/// A box is checked only when all bits of its ID are set in Value: with Value 6, ID 2 gives
		/// 6&amp;2 = 2, so it is checked; ID 3 gives 6&amp;3 = 2, not 3, so it is unchecked; ID 0
		/// is always checked. The counter is incremented and decremented in try/finally, so an
		/// exception cannot leave the guard stuck.
		/// </summary>
		private void RefreshDisplayValue()
		{
			Interlocked.Increment( ref _iRefreshingDisplayValue );

			try
			{
				foreach( CheckBox pChkBox in Controls )
				{
					CCheckBoxItem pItem = (pChkBox.Tag as CCheckBoxItem);

					if( Value != null )
					{
						switch( Type.GetTypeCode( Value.GetType() ) )
						{
							case TypeCode.Byte:
								pChkBox.Checked = ( (Byte)Value & (Byte)Convert.ChangeType( pItem.ID, TypeCode.Byte ) ) == (Byte)Convert.ChangeType( pItem.ID, TypeCode.Byte );
								break;
							case TypeCode.Int16:
								pChkBox.Checked = ( (Int16)Value & (Int16)Convert.ChangeType( pItem.ID, TypeCode.Int16 ) ) == (Int16)Convert.ChangeType( pItem.ID, TypeCode.Int16 );
								break;
							case TypeCode.Int32:
								pChkBox.Checked = ( (Int32)Value & (Int32)Convert.ChangeType( pItem.ID, TypeCode.Int32 ) ) == (Int32)Convert.ChangeType( pItem.ID, TypeCode.Int32 );
								break;
							case TypeCode.Int64:
								pChkBox.Checked = ( (Int64)Value & (Int64)Convert.ChangeType( pItem.ID, TypeCode.Int64 ) ) == (Int64)Convert.ChangeType( pItem.ID, TypeCode.Int64 );
								break;
							case TypeCode.SByte:
								pChkBox.Checked = ( (SByte)Value & (SByte)Convert.ChangeType( pItem.ID, TypeCode.SByte ) ) == (SByte)Convert.ChangeType( pItem.ID, TypeCode.SByte );
								break;
							case TypeCode.UInt16:
								pChkBox.Checked = ( (UInt16)Value & (UInt16)Convert.ChangeType( pItem.ID, TypeCode.UInt16 ) ) == (UInt16)Convert.ChangeType( pItem.ID, TypeCode.UInt16 );
								break;
							case TypeCode.UInt32:
								pChkBox.Checked = ( (UInt32)Value & (UInt32)Convert.ChangeType( pItem.ID, TypeCode.UInt32 ) ) == (UInt32)Convert.ChangeType( pItem.ID, TypeCode.UInt32 );
								break;
							case TypeCode.UInt64:
								pChkBox.Checked = ( (UInt64)Value & (UInt64)Convert.ChangeType( pItem.ID, TypeCode.UInt64 ) ) == (UInt64)Convert.ChangeType( pItem.ID, TypeCode.UInt64 );
								break;
							// Non-integral is not supported
							default:
								// A non-integral value is logged once per box, and that box's
								// state is left unchanged.
								BrinoLin.Infrastructure.Logging.Log.Error( this, string.Format( "ParamCheckListBox: Unable display value. The '{0}' value type is not integral.", Value.GetType() ) );
								break;
						}
					}
					else
					{
						// No value unchecks every box.
						pChkBox.Checked = false;
					}
				}
			}
			finally
			{
				Interlocked.Decrement( ref _iRefreshingDisplayValue );
			}
		}

		/// <summary>
		/// Restyles the existing boxes without rebuilding them, recomputing row heights, total
		/// height, line height and minimum width as InitInternalEditor does. It does nothing when
		/// no style is set, and exceptions are logged rather than rethrown.
		/// </summary>
		private void ApplyStyle()
		{
			if( _pStyle != null )
			{
				this.SuspendLayout();

				try
				{
					// A transparent style colour is not applied to the control itself, though the
					// boxes still get it.
					if( _pStyle.BackColor != Color.Transparent )
						this.BackColor = _pStyle.BackColor;

					_iInternalHeight = 0;

					int iMaxTextWidth = 0;
					int iLineHeight = 0;

					foreach( Control pControl in Controls )
					{
						pControl.BackColor = _pStyle.BackColor;
						pControl.ForeColor = _pStyle.ForeColor;
						pControl.Font = _pStyle.Font;

						int iTextHeight = CDeviceParameterHelper.GetControlTextHeight( pControl );
						pControl.Height = ( iTextHeight > _ciCheckBoxMinHeight ? iTextHeight : _ciCheckBoxMinHeight );
						iLineHeight = pControl.Height;

						pControl.Location = new Point( 0, _iInternalHeight );
						_iInternalHeight += pControl.Height;

						iMaxTextWidth = Math.Max( CDeviceParameterHelper.GetControlTextWidth( pControl ), iMaxTextWidth );
					}

					// The style also decides whether the editor is shown at all.
					Visible = _pStyle.Visible;
					Height = _iInternalHeight;

					SetLineHeight( iLineHeight );
					SetMinimumWidth( iMaxTextWidth );
				}
				catch( Exception ex )
				{
					BrinoLin.Infrastructure.Logging.Log.Error( this, "Mode style applying to CParamComboBox failed.", ex );
				}
				finally
				{
					this.ResumeLayout( false );
				}
			}
		}

		#region Observers
		/// <summary>
		/// Runs only with a non-empty parameter name. The attribute is recorded even when no
		/// observer is returned, so GetObserversInfo can report it as missing.
		/// </summary>
		private void StartInternalObservers()
		{
			if( _strParameterName != null && _strParameterName != string.Empty )
			{
				//***************
				// Value observer
				IObserver pValueObserver = ObserverManager.GetObserver( SdkAccessType, _strParameterName, enumSDKStdAttributeObserver.eSDK_VALUE );
				if( pValueObserver != null )
				{
					// Device-side value changes flow through OnValueObserver_ValueCnanged into the
					// Value setter.
					pValueObserver.ValueCnanged += new ObserverValueChangedEventHandler( this.OnValueObserver_ValueCnanged );
					_pObserversCache.Add( pValueObserver );
				}
				_alRequiredInternalObservers.Add( enumSDKStdAttributeObserver.eSDK_VALUE );

				StartValueTypeRelatedObservers();
			}
		}

		/// <summary>
		/// Clears the earlier item-list observer first, so changing ValueSdkType does not leave an
		/// old one attached. Before a name is set it only clears.
		/// </summary>
		private void StartValueTypeRelatedObservers()
		{
			ClearValueTypeRelatedObservers();

			if( _strParameterName != null && _strParameterName != string.Empty )
			{
				//************************
				// ValidEnumLabelList observer
				IObserver pValidEnumLabelListObserver = ObserverManager.GetObserver( SdkAccessType, _strParameterName, enumSDKStdAttributeObserver.eSDK_ITEM_LIST );
				if( pValidEnumLabelListObserver != null )
				{
					pValidEnumLabelListObserver.ValueCnanged += new ObserverValueChangedEventHandler( this.OnValidEnumLabelList_ValueCnanged );
					_pVlueTypeRelatedObserversCache.Add( pValidEnumLabelListObserver );
				}
				_alRequiredValueTypeRelatedObservers.Add( enumSDKStdAttributeObserver.eSDK_ITEM_LIST );
			}
		}

		/// <summary>
		/// Observers are disposed only when disposing, but both caches are nulled in either case.
		/// Afterwards EditModeEnabled, RefreshValue and ClearValueTypeRelatedObservers find no
		/// observer.
		/// </summary>
		private void ReleaseInternalObservers( bool bDisposing )
		{
			if( bDisposing )
			{
				if( _pObserversCache != null )
				{
					foreach( IObserver pObserver in _pObserversCache )
					{
						if( pObserver is IDisposable )
						{
							( (IDisposable)pObserver ).Dispose();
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

		/// <summary>
		/// The list of requested item-list attributes is cleared only while the cache still exists.
		/// </summary>
		private void ClearValueTypeRelatedObservers()
		{
			if( _pVlueTypeRelatedObserversCache != null )
			{
				foreach( IObserver pObserver in _pVlueTypeRelatedObserversCache )
				{
					if( pObserver is IDisposable )
					{
						( (IDisposable)pObserver ).Dispose();
					}
				}
				_pVlueTypeRelatedObserversCache.Clear();

				_alRequiredValueTypeRelatedObservers.Clear();
			}
		}
		#endregion "Observers"

		#region Observer's event handlers
		/// <summary>
		/// Value is updated only when the observer reports a real change, but
		/// ValueObserverTriggered is raised on every callback.
		/// </summary>
		private void OnValueObserver_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			if( CCommonUsed.VarEquals( e.OldValue, e.NewValue ) == false )
			{
				this.Value = e.NewValue;
			}

			OnValueObserverTriggered();
		}

		/// <summary>
		/// Expects a two-dimensional array with two columns: the first column is the ID and the
		/// second the label. For example, rows (1,"A"), (2,"B"), (4,"C") make three boxes. Any
		/// other shape sets _alEnumItems to null, and the rebuild then leaves no boxes.
		/// </summary>
		private void OnValidEnumLabelList_ValueCnanged( IObserver sender, CObserverValueChangedEventArgs e )
		{
			if( CCommonUsed.VarEquals( e.OldValue, e.NewValue ) == false )
			{
				if( ( e.NewValue != null ) && ( e.NewValue is Array ) && ( ( (Array)e.NewValue ).Rank == 2 ) && ( ( (Array)e.NewValue ).GetLength( 1 ) == 2 ) )
				{
					if( this._alEnumItems != null )
						this._alEnumItems.Clear();

					Array pEnum = (Array)e.NewValue;
					this._alEnumItems = new ArrayList( pEnum.GetUpperBound( 0 ) - pEnum.GetLowerBound( 0 ) );

					// copy it to internal storage
					for( int i = pEnum.GetLowerBound( 0 ); i <= pEnum.GetUpperBound( 0 ); i++ )
						this._alEnumItems.Add( new CCheckBoxItem( pEnum.GetValue( i, pEnum.GetLowerBound( 1 ) ), pEnum.GetValue( i, pEnum.GetUpperBound( 1 ) ).ToString() ) );
				}
				else
				{
					this._alEnumItems = null;
				}

				// Invokes; InitInternalEditor() and RefreshDisplayValue().
				InitInternalEditor();

				RefreshDisplayValue();
			}
		}
		#endregion

		/// <summary>
		/// Builds diagnostic text. Each requested attribute is listed with "+" and its callback
		/// count when its observer exists, or "-" and 0 otherwise. Array values, detected by type
		/// or base type, are passed to ConvertArrayToString with 10.
		/// </summary>
		public override string GetObserversInfo()
		{
			StringBuilder pResult = new StringBuilder();

			pResult.Append( "-ParamComboBox-\n" );
			pResult.AppendFormat( "Parameter Name: {0}\n", _strParameterName );
			pResult.AppendFormat( "Value: {0}\n", _oValue );
			pResult.AppendFormat( "Value Type: {0}\n", _oValue == null ? "" : _oValue.GetType().ToString() );
			pResult.AppendFormat( "Value SdkType: {0}\n", _enValueSdkType );
			pResult.Append( "Observers:\n" );

			foreach( enumSDKStdAttributeObserver enObserverType in _alRequiredInternalObservers )
			{
				IObserver pObserver = _pObserversCache[_strParameterName, enObserverType];
				pResult.AppendFormat( "\t{0}[{1}] {2} observer: {3}\n", pObserver != null ? "+" : "-", pObserver != null ? pObserver.CallbackCont : 0, enObserverType,
					pObserver != null && pObserver.Value != null ? ( ( ( pObserver.Value.GetType() == typeof( Array ) ) || ( pObserver.Value.GetType().BaseType == typeof( Array ) ) ) ? CCommonUsed.ConvertArrayToString( (Array)pObserver.Value, 10 ) : pObserver.Value )
					: "" );
			}

			foreach( enumSDKStdAttributeObserver enObserverType in _alRequiredValueTypeRelatedObservers )
			{
				IObserver pObserver = _pVlueTypeRelatedObserversCache[_strParameterName, enObserverType];
				pResult.AppendFormat( "\t{0}[{1}] {2} observer: {3}\n", pObserver != null ? "+" : "-", pObserver != null ? pObserver.CallbackCont : 0, enObserverType,
					pObserver != null && pObserver.Value != null ? ( ( ( pObserver.Value.GetType() == typeof( Array ) ) || ( pObserver.Value.GetType().BaseType == typeof( Array ) ) ) ? CCommonUsed.ConvertArrayToString( (Array)pObserver.Value, 10 ) : pObserver.Value )
					: "" );
			}

			return pResult.ToString();
		}
	}
}
