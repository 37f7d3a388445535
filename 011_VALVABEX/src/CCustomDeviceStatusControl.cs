/*
 * Shows a device status as a bold description label, a status text and a 16x16 icon. All three are
 * driven by observers on the standard_150_device_status data item. Initialize creates three
 * observers for the item's text, item list and value, and Release disposes them. The item list
 * fills a cached array of status texts. Each status byte is then mapped by its lowest set bit to
 * an index into that array and into the icon list, so the item list must arrive before a value can
 * be shown. Most layout interface members return fixed or derived values and ignore assignments.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using SDKTYPELIBLib;

namespace VALVABEX
{
    public class CCustomDeviceStatusControl :
        CModuleControl,
        IMenuElement,
        IDeviceParameterLayout,
        ICustomControlLayout
    {
        #region Constants

        /// <summary>
        /// A single data item is observed for three different attributes: text, item list and
        /// value.
        /// </summary>
        private const string _cstrStandard150DeviceStatus = "standard_150_device_status";

        #endregion Constants

        /// <summary>
        /// Shared by both text labels. Its size also sets the horizontal offsets between the
        /// labels.
        /// </summary>
        private Font _fntStatus = 
            new Font("Tahoma", 8.25f, FontStyle.Bold);
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _lblStatus;
        private System.Windows.Forms.Label _lblStatusText;
        private System.Windows.Forms.Label _lblStatusIcon;
        /// <summary>
        /// Second column of each item-list row. Index 0 belongs to the no-bit-set state, and index
        /// n to bit n-1.
        /// </summary>
        private string[] _astrStatusTexts;
        private System.Windows.Forms.ImageList _ilIcons;
        private string _strEditDisplayName = string.Empty;
        private int _iHandlingByEditDisplay = 0;
        private string _strParentMenuName = string.Empty;
        private CObserverCollection _ObserversCache = null;

        public CCustomDeviceStatusControl()
        {
            // Must run first, because _ilIcons is created there and used below to size the icon
            // label.
            InitializeComponent();
            _lblStatus = new System.Windows.Forms.Label();
            _lblStatusText = new System.Windows.Forms.Label();
            _lblStatusIcon = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lblStatus
            // 
            _lblStatus.Font = _fntStatus;
            _lblStatus.AutoSize = true;
            _lblStatus.Left = 46;
            _lblStatus.Top = 7;
            // 
            // _lblStatusText
            // 
            _lblStatusText.Font = _fntStatus;
            _lblStatusText.AutoSize = true;
            // The offset is 8.25 × 8.5 = 70.125, truncated to 70, so the status text starts at
            // x=116.
            _lblStatusText.Left = _lblStatus.Left +
                (int)(_fntStatus.Size * 8.5f);
            _lblStatusText.Top = _lblStatus.Top;
            // 
            // _lblStatusIcon
            // 
            _lblStatusIcon.ImageList = _ilIcons;
            _lblStatusIcon.Size = _lblStatusIcon.ImageList.ImageSize;
            // The offset is 8.25 × 7 = 57.75, truncated to 57, so the icon starts at x=173 and, at
            // 16 pixels wide, ends at 189, which becomes the control width.
            _lblStatusIcon.Left = _lblStatusText.Left +
                (int)(_fntStatus.Size * 7f);
            // 
            // CCustomDeviceStatusControl
            // 
            Size = new Size(
                _lblStatusIcon.Right,
                _lblStatusText.Bottom);

            this.Controls.Add(_lblStatus);
            this.Controls.Add(_lblStatusText);
            this.Controls.Add(_lblStatusIcon);
            this.ResumeLayout(false);
        }

        #region ModuleControl Overrides

        protected override void Release(bool disposing)
        {
            DestroyObservers();
            _ObserversCache = null;

            // Releases the image list container before the base release.
            base.ReleaseComponents(components);
            base.Release(disposing);
        }

        #endregion ModuleControl Overrides

        #region IMenuElement Implementation

        #region Properties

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
        #endregion Properties

        #region Methods

        /// <summary>
        /// The init string is ignored, and only the parent menu name is kept.
        /// </summary>
        void IMenuElement.Initialize(
            IViewContainer pViewContainer,
            string strParameterName,
            string strParentMenuName,
            string strInitString)
        {
            ((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
        }

        void IMenuElement.Initialize(
            IViewContainer pViewContainer,
            string strParameterName,
            string strParentMenuName)
        {
            _strParentMenuName = strParentMenuName;
            ((IMenuElement)this).Initialize(pViewContainer, strParameterName);
        }

        void IMenuElement.Initialize(
            IViewContainer pViewContainer,
            string strParameterName)
        {
            base.Initialize(pViewContainer);
            // Observers are created after base initialization because they are obtained through
            // ViewContainer.
            CreateObservers();
        }
        #endregion Methods

        #endregion IMenuelement Implementation

        #region IDeviceParameterLayout Implementation

        #region Events

        public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Always reports an empty padding, and the setter ignores assignments.
        /// </summary>
        public Size ElementsPadding
        {
            get
            {
                return default(Size);
            }
            set
            {
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This method forces a call to the OnDeviceParameterLayoutChanged
        /// method with empty data.
        /// </summary>
        private void OnDeviceParameterLayoutChanged()
        {
            this.OnDeviceParameterLayoutChanged(
                CDeviceParameterLayoutChangedEventArgs.Empty);
        }

        private void OnDeviceParameterLayoutChanged(
            CDeviceParameterLayoutChangedEventArgs e)
        {
            DeviceParameterLayoutChangedEventHandler pdlc = DeviceParameterLayoutChanged;
            if (pdlc != null)
            {
                pdlc(this, e);
            }
        }

        #endregion Methods

        #endregion IDeviceParameterLayout Implementation

        #region ICustomControlLayout Implementation

        #region Properties

        public int BorderSize
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int MaximumWidth
        {
            get
            {
                // Reports the control's right edge, and the setter ignores assignments.
                return Right;
            }
            set
            {
            }
        }

        public CDeviceParameterLayoutInfo LayoutInfo
        {
            get
            {
                // Computed from the child controls on every read instead of being cached.
                return CDeviceParameterLayoutInfo.GetPrefferedLayoutInfo(Controls);
            }
        }

        public enumDeviceParameterStatusIconPosition StatusIconPosition
        {
            get
            {
                return default(enumDeviceParameterStatusIconPosition);
            }
            set
            {
            }
        }

        #endregion Properties

        #region Methods

        public void PerformElementsLayout()
        {
        }

        #endregion Methods

        #endregion ICustomControlLayout Implementation

        private void InitializeComponent() 
        {
            components = new System.ComponentModel.Container();
            ResourceManager resources = 
                new ResourceManager(typeof(CCustomDeviceStatusControl));
            this._ilIcons = new System.Windows.Forms.ImageList(components);
            // 
            // _ilIcons
            // 
            this._ilIcons.ImageSize = new System.Drawing.Size(16, 16);
            this._ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ilIcons.ImageStream")));
            this._ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CCustomDeviceStatusControl
            // 
            this.Name = "CCustomDeviceStatusControl";
        }

        #region Observer Handling

        private void CreateObservers()
        {
            _ObserversCache = new CObserverCollection();
            // get status label (the device description) 
            _ObserversCache.Add(ViewContainer.ObserverManager.GetObserver (
                ViewContainer.SdkAccessType,
                _cstrStandard150DeviceStatus, 
                enumSDKStdAttributeObserver.eSDK_TEXT,
                new ObserverValueChangedEventHandler (this.StatusLabelObserver_ValueChanged)));
            _ObserversCache.Add(ViewContainer.ObserverManager.GetObserver (
                ViewContainer.SdkAccessType,
                _cstrStandard150DeviceStatus, 
                enumSDKStdAttributeObserver.eSDK_ITEM_LIST,
                new ObserverValueChangedEventHandler (this.StatusItemsObserver_ValueChanged)));
            // get status value, translate using "items" and update icon
            _ObserversCache.Add(ViewContainer.ObserverManager.GetObserver (
                ViewContainer.SdkAccessType,
                _cstrStandard150DeviceStatus, 
                enumSDKStdAttributeObserver.eSDK_VALUE,
                new ObserverValueChangedEventHandler (this.StatusValueObserver_ValueChanged)));
        }

        /// <summary>
        /// Disposes the observers that implement IDisposable and empties the collection. Release
        /// then drops the reference.
        /// </summary>
        private void DestroyObservers()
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
            }
        }

        private void StatusLabelObserver_ValueChanged(
            IObserver sender,
            CObserverValueChangedEventArgs e)
        {
            // Unchanged values and anything other than a string are ignored. The colon is appended
            // to the text.
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) &&
                e.NewValue is string)
            {
                _lblStatus.Text = (string)e.NewValue + ":";
            }
        }

        private void StatusItemsObserver_ValueChanged(
            IObserver sender,
            CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) &&
                e.NewValue is object[,])
            {
                // Rows run along the first dimension, and only column 1 (the text) is kept. A new
                // list replaces the whole cache.
                object[,] aaoItems = (object[,])e.NewValue;
                int iCountItems = aaoItems.GetLength(0);
                _astrStatusTexts = new string[iCountItems];
                for (int i = 0; i < iCountItems; i++)
                {
                    _astrStatusTexts[i] = (string)aaoItems[i, 1];
                }
            }
        }

        private void StatusValueObserver_ValueChanged(
            IObserver sender,
            CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) &&
                e.NewValue is Byte)
            {
                // Expects the status as a byte. Values of any other type are ignored.
                int iTextIndex = GetFirstStatusBit((byte)e.NewValue);
                // When an index has no matching text, the raw byte is shown in hex and the icon
                // keeps its previous image. For example, 0x40 gives index 7, so with seven texts
                // "0x40" is shown.
                if (iTextIndex < _astrStatusTexts.Length)
                {
                    _lblStatusText.Text = _astrStatusTexts[iTextIndex];
                    _lblStatusIcon.ImageIndex = iTextIndex;
                }
                else
                {
                    _lblStatusText.Text = string.Format("0x{0:x2}", e.NewValue);
                }
                // Green only when no status bit is set (index 0), and red for every set bit or
                // unknown index.
                _lblStatusText.ForeColor = (iTextIndex == 0) ? Color.DarkGreen : Color.Red;
            }
        }

        /// <summary>
        /// Returns the position of the lowest set bit plus one, or 0 when no bit is set. For
        /// example, 0x0C has bit 2 as its lowest set bit and gives 3, while 0x00 gives 0.
        /// </summary>
        private int GetFirstStatusBit(byte byStatus)
        {
            int iTextIndex;
            for (iTextIndex = 0; iTextIndex < 8; iTextIndex++)
            {
                if ((byStatus & (1 << iTextIndex)) != 0)
                {
                    break;
                }
            }
            if (iTextIndex >= 8)
            {
                return 0;
            }
            return iTextIndex + 1; // '+ 1' = index into need of "items"
        }
        #endregion Observer Handling
    }
}
