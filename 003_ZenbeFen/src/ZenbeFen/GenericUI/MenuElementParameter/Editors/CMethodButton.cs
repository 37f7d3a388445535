#region Imports

using System;
using System.Drawing;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Controls.Style;

using SDKTYPELIBLib;
using Infrastructure = BrinoLin.Infrastructure;

#endregion

namespace ZenbeFen.GenericUI.MenuElementParameter.Editors
{
	/// <summary>
    /// Represents cmd method editor.
	/// </summary>
	public class CMethodButton : CModuleControl, IDeviceParameterValueEditor
	{
        #region Variables
        /// <summary>Design-time composite container.</summary>
        private System.ComponentModel.IContainer components;
        private ZenbeFen.GenericUI.Framework.Controls.CXPButton _btnExecute;

        /// <summary>
        /// Padding added on top of the measured text size: 32 pixels of width and 11 pixels of
        /// height.
        /// </summary>
        private readonly System.Drawing.Size _csXPButtonTextPadding = new System.Drawing.Size(32, 11); // Pixel breite Reserve, die bei dem BESTÄTIGEN -Button neben dem BezText vorgehalten wird

        private CEditorControlStyle _pStyle;

        /// <summary>
        /// Starts as zero until ApplyStyle measures the text, so the control height is zero until a
        /// style has been applied.
        /// </summary>
        private bool _bReadOnly = false;
		private int  _iLineHeight = 0;
		private int  _iMinimumWidth = 0;
        #endregion Variables

        #region Constructor/Dispose
		/// <summary>
        /// Initializes a new instance of the <see cref="CMethodButton"/> class.
		/// </summary>
		public CMethodButton()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion Constructor/Dispose

        #region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._btnExecute = new ZenbeFen.GenericUI.Framework.Controls.CXPButton();
            this.SuspendLayout();
            // 
            // _btnExecute
            // 
            this._btnExecute.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this._btnExecute.BtnShape = ZenbeFen.GenericUI.Framework.Controls.emunType.BtnShape.Normal;
            this._btnExecute.BtnStyle = ZenbeFen.GenericUI.Framework.Controls.emunType.XPStyle.Important;
            this._btnExecute.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnExecute.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnExecute.Location = new System.Drawing.Point(0, 0);
            this._btnExecute.Name = "_btnExecute";
            this._btnExecute.Size = new System.Drawing.Size(64, 23);
            this._btnExecute.TabIndex = 0;
            this._btnExecute.Text = ">>";
            this._btnExecute.Click += new System.EventHandler(this.OnExecuteButton_Click);
            // 
            // CMethodButton
            // 
            this.Controls.Add(this._btnExecute);
            this.Name = "CMethodButton";
            this.Size = new System.Drawing.Size(64, 23);
            this.ResumeLayout(false);

		}
        #endregion Designer generated code

        #region Methods
        /// <summary>
        /// Behandlung der evtl. notwendigen Größenanpassung der Höhe an die Besonderheiten des integrierten Buttons
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            // This local height is never used below; the height passed on is always _iLineHeight.
            if (IsHandleCreated == true)
            {
                height = _btnExecute.Height;
            }
            // Any height requested from outside is ignored, so the only way to change the height
            // is SetLineHeight.
            base.SetBoundsCore(x, y, width, _iLineHeight, specified);
        }

		/// <summary>
		/// Storno der Events, die nicht abgearbeitet werden können, wenn Destroy durchlaufen wird (bei Programmende) 
		/// </summary>
        protected override void Release( bool disposing )
		{
            // Formal Release debug logging.
            Infrastructure.Logging.Log.Debug( this, "+OnRelease" );

            ReleaseComponents( components );

            // Formal Release debug logging.
            Infrastructure.Logging.Log.Debug( this, "-OnRelease" );

            base.Release( disposing );
		}

        private void InitCustomFocusHandling(Control pControl)
        {
            pControl.Click    += new EventHandler(OnInternalControl_Click);
            pControl.Enter    += new EventHandler(OnInternalControl_Enter);
            pControl.Leave    += new EventHandler(OnInternalControl_Leave);
            pControl.GotFocus += new EventHandler(OnInternalControl_GotFocus);
            pControl.LostFocus += new EventHandler(OnInternalControl_LostFocus);
        }
        private void InvalidateParentDeviceParameter()
        {
            if (Parent is CDeviceParameter)
            {
                ((Parent as CDeviceParameter)).Invalidate();
            }
        }

        // You can not set the environment objects to null, as the object is disposed but still triggers events.
        // It is possible that throws no exception but also not ended form properly.
        // we must be ensured that the form in this case remains in a valid state.
        private bool CanHandleEvents
        {
            get
            {
                // Events can still arrive while the control is being disposed or after it has been
                // disposed, so every handler checks this first.
                return (IsDisposed == false) && (Disposing == false);
            }
        }
        #endregion Methods

        #region Event handling
        private void OnInternalControl_Click(object sender, EventArgs e)
        {
            if (CanHandleEvents == true)
            {
                // A control that can be selected gets its own focus handling, so the parent only
                // needs to repaint. For any other control, focus is moved to the parent.
                if ((sender as Control).CanSelect)
                {
                    InvalidateParentDeviceParameter();
                }
                // Trigger focus handling if control does not support focus.
                else if (Parent is CDeviceParameter)
                {
                    (Parent as CDeviceParameter).Focus();
                }
            }
        }
        private void OnInternalControl_Enter(object sender, EventArgs e)
        {
            if (CanHandleEvents == true)
            {
                InvalidateParentDeviceParameter();
            }
        }
        private void OnInternalControl_Leave(object sender, EventArgs e)
        {
            if (CanHandleEvents == true)
            {
                InvalidateParentDeviceParameter();
            }
        }
        private void OnInternalControl_GotFocus(object sender, EventArgs e)
        {
            if (CanHandleEvents == true)
            {
                InvalidateParentDeviceParameter();
            }
        }
        private void OnInternalControl_LostFocus(object sender, EventArgs e)
        {
            if (CanHandleEvents == true)
            {
                InvalidateParentDeviceParameter();
            }
        }
        #endregion Event handling

        #region IDeviceParameterValueEditor
        /// <summary>
		/// Initializes the specified parent view container.
		/// </summary>
		/// <param name="pViewContainer">The parent view container.</param>
		/// <param name="strParameterName">Name of the current parameter.</param>
		public void Initialize(IViewContainer pViewContainer, string strParameterName)
		{
		}
		/// <summary>
		/// Applies the style.
		/// </summary>
		/// <param name="pStyle">Editor style.</param>
		public void ApplyStyle(CEditorControlStyle pStyle)
		{
            _pStyle = pStyle;
            ApplyStyle();
		}
		/// <summary>
        /// Gets the minimum width for internal value editor.
		/// </summary>
        public int MinimumWidth
		{
			get
			{
				return _iMinimumWidth;
			}
		}
        /// <summary>
        /// Minimum width changed event.
        /// </summary>
        public event System.EventHandler MinimumWidthChanged;

		/// <summary>
		/// Does the Editor implement a multiline capability?
		/// </summary>
		/// <value><c>true</c> if [multi line]; otherwise, <c>false</c>.</value>
		public bool MultiLine
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the minimum height of the value editor.
		/// </summary>
		public int LineHeight
		{
			get
			{
				return _iLineHeight;
			}
		}
		/// <summary>
        /// Minimum height changed event.
		/// </summary>
        public event System.EventHandler LineHeightChanged;
        /// <summary>
        /// Focuses the button itself when it can take focus, so that pressing Enter or Space starts
        /// the method.
        /// </summary>
        void IDeviceParameterValueEditor.Focus()
        {
            // Focus the integrated XPButton if possible
            if (_btnExecute.CanFocus)
            {
                _btnExecute.Focus();
            }
            // dann den Ctrl selbst 
            else
            {
                Focus();
            }
        }
		/// <summary>
        /// Gets or sets a boolean indicating whether text may be modified in the device parameter.
		/// </summary>
		public bool ReadOnly
		{
            get { return _bReadOnly; }
			set
			{
                if (_bReadOnly != value)
				{
                    _bReadOnly = value;
                    _btnExecute.Enabled = !_bReadOnly;
                    // While read-only, clicks on the control surface do not raise Click, in the
                    // same way as the button is disabled.
                    SetStyle(ControlStyles.StandardClick, !_bReadOnly);
				}
			}
		}

		/// <summary>
		/// Determine if the Editor shall implement an editable capability.
		/// </summary>
		/// <value><c>true</c> if [editable]; otherwise, <c>false</c>.</value>
		public bool Editable
		{
            get { return true; }
			set
			{}
		}

		/// <summary>
        /// Gets or sets the value attached to the editor.
		/// </summary>
        /// <value>A new value for the editor.</value>
		public object Value
		{
            // The value shown is only the button caption; setting it to null gives an empty
            // caption.
            get { return _btnExecute.Text; }
			set
			{
                _btnExecute.Text = (value != null) ? value.ToString() : "";
			}
		}
        /// <summary>
        /// Value changed event handler.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// Value changed by observer event handler.
        /// </summary>
        public event System.EventHandler ValueObserverTriggered
        {
          add
          {
          }
          remove
          {
          }
        }

        public enumSDKVariableType ValueSdkType
        {
          get
          { 
            return enumSDKVariableType.enumSDKVariableType_UNDEFINED; 
          }
          set
          {}
        }
        /// <summary>
        /// Returns false for every type, because this editor holds no typed device value.
        /// </summary>
        public bool IsSupportedValueSdkType(enumSDKVariableType enSdkValueType)
        {
            return false;
        }

        public bool IsValidValueEntered
        {
            get
            {
                return true;
            }
        }

        public event DeviceParameterBeginEditEventHandler BeginEdit;
        private void OnBeginEdit(object oValueBefireEdit)
        {
            if (BeginEdit != null)
            {
                BeginEdit(this, new CDeviceParameterBeginEditEventArgs(oValueBefireEdit));
            }
        }

        private bool _bEditModeEnabled = false;
        public bool EditModeEnabled
        {
            get { return _bEditModeEnabled; }
            set { _bEditModeEnabled = value; }
        }

        public void RefreshValue()
        {
        }

        #endregion IDeviceParameterValueEditor

        #region Controls events
        /// <summary>
        /// Processes minimum width changed event.
        /// </summary>
        private void OnMinimumWidthChanged()
        {
            if (MinimumWidthChanged != null)
            {
                MinimumWidthChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Processes minimum height changed event.
        /// </summary>
        private void OnLineHeightChanged()
        {
            if (LineHeightChanged != null)
            {
                LineHeightChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Processes value changed event.
        /// </summary>
        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles Execute button click event.
        /// </summary>
        private void OnExecuteButton_Click(object sender, System.EventArgs e)
        {
            // disable execute button in order to avoid multiple calls of execute method
            _btnExecute.Enabled = false;

            try
            {
                // BeginEdit is raised with a null previous value, and then ValueChanged, because
                // subscribers start the method when these events arrive.
                OnBeginEdit(null);
                OnValueChanged();
            }
            finally
            {
                // Re-enabled even when a handler throws, unless the editor has been made read-only
                // in the meantime.
                _btnExecute.Enabled = !_bReadOnly;
            }
        }
        #endregion Controls events

        #region Privates
        /// <summary>
        /// Sets the height of the control lines.
        /// </summary>
        /// <param name="iLineHeight">Height of the lines.</param>
        private void SetLineHeight(int iLineHeight)
        {
            // Die benötigte Höhe der Überschrift muss ZUSÄTZLICH hinzugezählt werden
            iLineHeight += _csXPButtonTextPadding.Height;

            // React only when line height value has been changed.
            if (_iLineHeight != iLineHeight)
            {
                _iLineHeight = iLineHeight;
                // Setting Height passes through SetBoundsCore, which uses _iLineHeight, so this
                // field must be assigned first.
                Height = _iLineHeight;
                OnLineHeightChanged();
            }
        }
        /// <summary>
        /// Sets the width of the minimum.
        /// </summary>
        /// <param name="iMinimumWidth">Width of the minimum.</param>
        private void SetMinimumWidth(int iMinimumWidth)
        {
            // Die benötigte Breite der Überschrift muss ZUSÄTZLICH hinzugezählt werden
            iMinimumWidth += _csXPButtonTextPadding.Width;

            if (_pStyle != null)
            {
                // A value of zero or less means that no limit is set.
                if (_pStyle.EditorMinWidth > 0)
                {
                    iMinimumWidth = Math.Max(iMinimumWidth, _pStyle.EditorMinWidth);
                }
                if (_pStyle.EditorMaxWidth > 0)
                {
                    iMinimumWidth = Math.Min(iMinimumWidth, _pStyle.EditorMaxWidth);
                }
            }

            // React only when minimum width value has been changed.
            if (_iMinimumWidth != iMinimumWidth)
            {
                _iMinimumWidth = iMinimumWidth;
                OnMinimumWidthChanged();
            }
        }

        /// <summary>
        /// Applies the style.
        /// </summary>
        private void ApplyStyle()
        {
            if (_pStyle != null)
            {
                SuspendLayout();
                try
                {
                    // A transparent style color is not applied to the control, but it is still
                    // passed to the button.
                    if (_pStyle.BackColor != Color.Transparent) 
                    {
                        this.BackColor = _pStyle.BackColor;
                    }
                    _btnExecute.BackColor = _pStyle.BackColor;
                    _btnExecute.ForeColor = _pStyle.ForeColor;
                    _btnExecute.Font      = _pStyle.Font;
                    Visible = _pStyle.Visible;

                    // Measured only after the font has been applied, because the text size depends
                    // on the font.
                    SetLineHeight(CDeviceParameterHelper.GetControlTextHeight(_btnExecute));
                    SetMinimumWidth(CDeviceParameterHelper.GetControlTextWidth(_btnExecute));
                }
                catch (Exception pCurrException)
                {
                    Infrastructure.Logging.Log.Error(this, "Mode style applying to CParamComboBox failed.", pCurrException);
                }
                finally
                {
                    ResumeLayout(false);
                }
            }
        }
        #endregion Privates
    }
}
