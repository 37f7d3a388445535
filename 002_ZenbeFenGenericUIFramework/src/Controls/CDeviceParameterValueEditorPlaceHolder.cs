using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework.Controls.Style;
using ZenbeFen.GenericUI.Framework.Interface;

namespace ZenbeFen.GenericUI.Framework.Controls
{
	/// <summary>
	/// Summary description for placeholder editor dummy.
	/// </summary>
	public sealed class CDeviceParameterValueEditorPlaceHolder : CModuleControl, IDeviceParameterValueEditor
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Logging is initialized before InitializeComponent runs, and clearing
        /// ControlStyles.Selectable stops the placeholder from taking focus through normal
        /// selection.
        /// </summary>
        public CDeviceParameterValueEditorPlaceHolder()
        {
            // Required for Windows.Forms Class Composition Designer support.
            BrinoLin.Infrastructure.Logging.Log.Initialize();
            InitializeComponent();
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose call; the base class
            // is disposed on both paths.
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer initialization.
        /// </summary>
		private void InitializeComponent()
		{
			this.Name = "CDeviceParameterValueEditorPlaceHolder";
			this.Size = new System.Drawing.Size(150, 20);
		}
		
		#region Protected methods
        /// <summary>
        /// This size is the single source for MinimumWidth (150), LineHeight (20) and the height
        /// clamp in SetBoundsCore.
        /// </summary>
        protected override Size DefaultSize { get { return new Size(150, 20); } }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Every requested height is replaced with the default height, so SetBounds(0, 0, 300,
            // 50) produces a 300 by 20 control while the width passes through unchanged.
            base.SetBoundsCore(x, y, width, DefaultSize.Height, specified);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Both arguments are ignored, because the placeholder has no parameter to bind.
        /// </summary>
        public void Initialize(IViewContainer pViewContainer, string strParameterName)
        {
        }

        /// <summary>
        /// Color.Transparent in the style means the color is unspecified, so the current BackColor
        /// is kept. A failure such as a null style is logged and swallowed, and ResumeLayout(false)
        /// restores layout without forcing a pass.
        /// </summary>
        public void ApplyStyle(CEditorControlStyle pStyle)
        {
            SuspendLayout();
            try
            {
                // Set the new editor backcolor if it's specified
                if (pStyle.BackColor != Color.Transparent)
                {
                    this.BackColor = pStyle.BackColor;
                }
            }
            catch (Exception ex)
            {
                BrinoLin.Infrastructure.Logging.Log.Error(this, "Mode style applying to CDeviceParameterValueEditorPlaceHolder failed.", ex);
            }
            finally
            {
                ResumeLayout(false);
            }
        }

        #endregion

        #region ICustomControl layout members

        public int MinimumWidth
        {
            get { return DefaultSize.Width; }
        }

        /// <summary>
        /// Callers must not subscribe to this event, because both accessors throw.
        /// </summary>
        public event EventHandler MinimumWidthChanged
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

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
                return DefaultSize.Height;
            }
        }

        public event EventHandler LineHeightChanged
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The explicit implementation is reachable only through an IDeviceParameterValueEditor
        /// reference and forwards to Control.Focus.
        /// </summary>
        void IDeviceParameterValueEditor.Focus()
        {
            base.Focus();
        }

        #endregion

        #region IDeviceParameterValueEditor members

        /// <summary>
        /// The getter always returns true and assigned values are discarded, so the placeholder can
        /// never become writable.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return true;
            }
            set
            {
                // ignore value changea
            }
        }

        public bool Editable
        {
            get
            {
                return false;
            }
            set
            {
                // ignore value changea
            }
        }

        /// <summary>
        /// The getter always returns null and assignments are dropped.
        /// </summary>
        public object Value
        {
            get
            {
                return null;
            }
            set
            {
                // Ignore value changes
            }
        }

        public event EventHandler ValueChanged
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public event EventHandler ValueObserverTriggered
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Always reports enumSDKVariableType_UNDEFINED. Setting enumSDKVariableType_UNDEFINED is accepted and ignored, and any other type
        /// throws.
        /// </summary>
        public enumSDKVariableType ValueSdkType
        {
            get
            {
                return enumSDKVariableType.enumSDKVariableType_UNDEFINED;
            }
            // Setting UNDEFINED passes the check and stores nothing, while any other type throws
            // ArgumentException.
            set
            {
                // Check whether the SDK value type is supported
                if(!IsSupportedValueSdkType(value))
                {
                    throw new ArgumentException(
                        string.Format("The '{0}' SDK value type is not supported.", value),
                        "value"
                        );
                }
            }
        }

        /// <summary>
        /// Only UNDEFINED is accepted, and the ValueSdkType setter relies on this check.
        /// </summary>
        public bool IsSupportedValueSdkType(enumSDKVariableType enSdkValueType)
        {
            return enSdkValueType == enumSDKVariableType.enumSDKVariableType_UNDEFINED;
        }

        /// <summary>
        /// The result is always true, so any validation over a set of editors never fails on a
        /// placeholder.
        /// </summary>
        public bool IsValidValueEntered
        {
            get
            {
                return true;
            }
        }

        public event DeviceParameterBeginEditEventHandler BeginEdit
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public bool EditModeEnabled
        {
            get
            {
                return false;
            }
            set
            {
                // Ignore value changea
            }
        }

        /// <summary>
        /// Refreshing is unsupported and always throws, so callers must not invoke it on this
        /// editor.
        /// </summary>
        public void RefreshValue()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
