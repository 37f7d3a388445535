/*
 * Shows a list of device faults decoded from nine status bytes that the control watches through
 * the framework's observers. Initialization reads a Category value from the init string, then
 * registers one value observer per status variable. Each changed byte is stored in
 * _abyDeviceStatus at its position, and the whole list is rebuilt from the fault table. Folder
 * rows chosen by the category frame the list, and indented fault rows follow the first folder. The
 * class also writes its own COM control registry keys and tears down its observers on Release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using C1.Win.C1FlexGrid;

namespace VALVABEX
{
    public class CCustomErrorStatusControl : CModuleControl, IMenuElement, ICustomControlLayout
    {
        #region Wrapper of WINAPI


        #endregion
        
        #region Definitions

        /// <summary>
        /// Immutable table row. ByteIndex selects one of the nine status bytes, and BitMask is used
        /// as a bit number (a shift count), not as a mask, so BitMask 0x05 tests the value 0x20 in
        /// that byte.
        /// </summary>
        private struct structConfiguration
        {
            #region Member

            private int _iByteIndex;

            private byte _byBitMask;

            private string _strDescription;

            private string _strReason;

            #endregion

            #region C'tor

            public structConfiguration(int iByteIndex, byte byBitMask, string strDescription, string strReason)
            {
                _iByteIndex = iByteIndex;
                _byBitMask = byBitMask;
                _strDescription = strDescription;
                _strReason = strReason;
            }

            #endregion

            #region Properties

            public int ByteIndex
            {
                get { return _iByteIndex; }
            }

            public byte BitMask
            {
                get { return _byBitMask; }
            }

            public string Description
            {
                get { return _strDescription; }
            }
            
            public string Reason
            {
                get { return _strReason; }
            }
			
            #endregion
        }

        /// <summary>
        /// The list-view item record of LVM_SETITEM; SetItemIndent takes the item index and the
        /// indent from it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct LVITEM
        {
            public int mask;

            public int iItem;

            public int iSubItem;

            public int state;

            public int stateMask;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszText;

            public int cchTextMax;

            public int iImage;

            public IntPtr lParam;

            public int iIndent;

            public int iGroupId;

            public int cColumns;

            public IntPtr puColumns;
        }

        /// <summary>
        /// Column positions in _lvErrorStatus; Reason is column 1, the one the constructor
        /// autosizes.
        /// </summary>
        private enum enumColumns
        {
            DeviceStatus    = 0,
			Reason          = 1,
        }

        /// <summary>
        /// Image indexes into _ImageList passed to each ListViewItem: folder rows use 0 and fault
        /// rows use 1.
        /// </summary>
        private enum enumImages
        {
            Folder  = 0,
            Fail    = 1
        }

        /// <summary>
        /// Set from the init string's Category value. With Invalid, CreateListViewStructure adds no
        /// folder rows and shows only fault rows.
        /// </summary>
        private enum enumCategory
        {
            Invalid = -1,
            NAMUR   = 0,
            ASM     = 1
        }

        #endregion

        #region Constants

        private const int LVM_FIRST             = 0x1000;
        /// <summary>
        /// Evaluates to 0x1000 + 76 = 0x104C.
        /// </summary>
        private const int LVM_SETITEM           = LVM_FIRST + 76;
        /// <summary>
        /// Stored in LVITEM.mask by SetItemIndent to mark iIndent as the field the record carries.
        /// </summary>
        private const int LVIF_INDENT			= 0x0010;

        /// <summary>
        /// Length of _abyDeviceStatus and number of observers created. It must equal the length of
        /// _astrDeviceStatusVars, because CreateObservers indexes that array with the same counter.
        /// </summary>
        private const int _ciDeviceStatusByteCount = 9;
        /// <summary>The status bytes of command 48 in response order, as the driver names them.</summary>
        private static readonly string[] _astrDeviceStatusVars = { "var_device_specific_status_0", "var_device_specific_status_1",
            "var_device_specific_status_2", "var_device_specific_status_3", "var_device_specific_status_4", "var_device_specific_status_5",
            "var_extended_device_status", "var_device_operating_mode", "var_standardized_status_0" };

        /// <summary>
        /// Key looked up in the init string. GetInitParameter uppercases it, so the key matches in
        /// any case, but the values NAMUR and ASM below are compared case-sensitively.
        /// </summary>
        private const string _cstrInitStringParameterNameCategory	= "Category";

        private const string _cstrInitStringParameterValueNAMUR		= "NAMUR";
        
        private const string _cstrInitStringParameterValueASM		= "ASM";

        #endregion

        #region Member

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer     components                              = null;
 
        private ListView _lvErrorStatus;
        private System.Windows.Forms.ColumnHeader _clmnDeviceStatus;
        private ImageList _ImageList;
        private System.Windows.Forms.ColumnHeader _clmnReason;
        
        /// <summary>
        /// Each entry pairs a status byte index and a bit number with the text shown for the fault.
        /// In the Reason text, alternative causes are separated by '|'. The table order is the
        /// display order.
        /// </summary>
        private structConfiguration[] _astructConfigurations =
            new structConfiguration[]
            {
                new structConfiguration(8, 0x01, "CRC error of flash",                                          "Hardware defect"),
                new structConfiguration(8, 0x06, "No packet received from DUST module since boot up",           "Hardware defect"),
                new structConfiguration(1, 0x00, "No packet received from HART field device",                   "No device connected|Connected device is defect|Wrong scanning area"),
                new structConfiguration(8, 0x05, "VALVABEX temperture out of specified range",                       "Ambient air temperature too high|Hardware defect"),
                new structConfiguration(1, 0x01, "Short circuit on Field Device connector",                     "Device is connected the wrong way|Connected device is defect"),
                new structConfiguration(1, 0x02, "Field Device voltage V0 not reached",                         "Hardy"),
                new structConfiguration(1, 0x03, "Field Device voltage V1 not reached (auto-reset, see above)", "Hardy"),
                new structConfiguration(1, 0x04, "Field Device voltage V2 not reached (auto-reset, see above)", "Hardy"),
                new structConfiguration(6, 0x02, "Battery end of life",                                         "Battery empty"),
                new structConfiguration(8, 0x04, "VALVABEX supply voltage out of range",                             "Battery empty|Hardware defect"),
                new structConfiguration(2, 0x01, "MSP430 clock failure",                                        "Hardware defect"),
                new structConfiguration(0, 0x00, "Not Joined (was Joining)",                                    "Never activat joining (Idle)|Can not reach network (Joining Failed)"),
                new structConfiguration(0, 0x01, "Not Connected (was Joined)",                                  "Not operational"),
                new structConfiguration(0, 0x02, "No Alternative Path (Connected)",                             "Only one neighbor"),
				new structConfiguration(0, 0x05, "Handheld configuration",										"The handheld mode is activated"),
            };

        /// <summary>
        /// In WinForms, a ColumnHeader width of -2 sizes the column to its header text, and for the
        /// last column it fills the remaining width.
        /// </summary>
        private int _ciColumnWidthAutoSize = -2;
        
        private string _strEditDisplayName          = string.Empty;
        
        private int _iHandlingByEditDisplay         = 0;
        
        private string _strParentMenuName           = string.Empty;

        /// <summary>
        /// Keeps the observers created in CreateObservers so that DestroyObservers can dispose them
        /// later.
        /// </summary>
        private CObserverCollection _ObserversCache = null;
        
        private string _strInitString                               = string.Empty;
        
        /// <summary>
        /// Filled on the first GetInitParameter call. After that, _bInitStringParsed stays true and
        /// the string is never parsed again, so _strInitString must be set before the first lookup.
        /// </summary>
        private Hashtable _htInitStringItems                        = null;
        
        private bool _bInitStringParsed                             = false;
        
        private enumCategory _enCategory                            = enumCategory.Invalid;

        /// <summary>
        /// Maps each status variable name to its index in _abyDeviceStatus, so the one shared
        /// callback can tell which byte changed.
        /// </summary>
        private Hashtable _htObserverContext                        = null;
        
        /// <summary>
        /// Current value of each status byte. It is null until CreateObservers runs and is zeroed
        /// by DestroyObservers.
        /// </summary>
        private byte[] _abyDeviceStatus                             = null;
        
        private CDeviceParameterLayoutInfo _LayoutInfo = null;

        #endregion
        
        public CCustomErrorStatusControl()
        {
            InitializeComponent();
            // Column 1 is the Reason column, the last one, so -2 lets it take the width left
            // beside the 500-pixel Device Status column.
            _lvErrorStatus.Columns[1].Width = _ciColumnWidthAutoSize;
            _LayoutInfo = new CDeviceParameterLayoutInfo(this);
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }

            base.Dispose( disposing );
        }
        
        /// <summary>
        /// Disposes the observers before dropping the tables their callback reads. Nulling
        /// _astructConfigurations makes any later CreateListViewStructure skip the fault rows.
        /// </summary>
        protected override void Release(bool disposing)
        {
            DestroyObservers();
            _ObserversCache = null;

            _htObserverContext = null;
            _abyDeviceStatus = null;
            _astructConfigurations = null;

            ReleaseComponents(components);
            base.Release(disposing);
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CCustomErrorStatusControl));
            this._lvErrorStatus = new System.Windows.Forms.ListView();
            this._clmnDeviceStatus = new System.Windows.Forms.ColumnHeader();
            this._clmnReason = new System.Windows.Forms.ColumnHeader();
            this._ImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // _lvErrorStatus
            // 
            this._lvErrorStatus.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this._lvErrorStatus.BackColor = System.Drawing.SystemColors.Control;
            this._lvErrorStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._clmnDeviceStatus,
            this._clmnReason});
            this._lvErrorStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lvErrorStatus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lvErrorStatus.GridLines = true;
            this._lvErrorStatus.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._lvErrorStatus.Location = new System.Drawing.Point(0, 0);
            this._lvErrorStatus.MultiSelect = false;
            this._lvErrorStatus.Name = "_lvErrorStatus";
            this._lvErrorStatus.Size = new System.Drawing.Size(744, 1000);
            this._lvErrorStatus.SmallImageList = this._ImageList;
            this._lvErrorStatus.TabIndex = 0;
            this._lvErrorStatus.View = System.Windows.Forms.View.Details;
            // 
            // _clmnDeviceStatus
            // 
            this._clmnDeviceStatus.Text = "Device Status";
            this._clmnDeviceStatus.Width = 500;
            // 
            // _clmnReason
            // 
            this._clmnReason.Text = "Reason";
            this._clmnReason.Width = 240;
            // 
            // _ImageList
            // 
            this._ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ImageList.ImageStream")));
            this._ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CCustomErrorStatusControl
            // 
            this.Controls.Add(this._lvErrorStatus);
            this.Name = "CCustomErrorStatusControl";
            this.Size = new System.Drawing.Size(744, 1000);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CCustomErrorStatusControl_Paint);
            this.ResumeLayout(false);

        }
        
        #endregion

        #region COM-Registration

        /// <summary>
        /// Runs during COM registration of the assembly and adds Control, MiscStatus, TypeLib and
        /// Version subkeys under this class's CLSID key.
        /// </summary>
        [ComRegisterFunction()]
        private static void ComRegister(Type t)
        {
            // Format "B" writes the GUID in braces, the form used for key names under
            // HKEY_CLASSES_ROOT\CLSID.
            string strKey = @"CLSID\" + t.GUID.ToString("B");

            // The CLSID key must already exist; if OpenSubKey returns null, the next line throws
            // NullReferenceException.
            using (Microsoft.Win32.RegistryKey classKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strKey, true))
            {
                classKey.CreateSubKey("Control").Close();

                using (Microsoft.Win32.RegistryKey subKey = classKey.CreateSubKey("MiscStatus"))
                {
                    subKey.SetValue("", "131457");
                }

                using (Microsoft.Win32.RegistryKey subKey = classKey.CreateSubKey("TypeLib"))
                {
                    Guid typeLibId = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                    subKey.SetValue("", typeLibId.ToString("B"));
                }

                using (Microsoft.Win32.RegistryKey subKey = classKey.CreateSubKey("Version"))
                {
                    Version version = t.Assembly.GetName().Version;
                    string strVersion = String.Format("{0}.{1}", version.Major, version.Minor);
                    if (strVersion == "0.0") // this is a version 1.0 control
                        strVersion = "1.0";

                    subKey.SetValue("", strVersion);
                }
            }
        }

        [ComUnregisterFunction()]
        private static void ComUnregister(Type t)
        {
            string strKey = @"CLSID\" + t.GUID.ToString("B");

            // Removes the whole CLSID subtree, including the keys ComRegister added. The
            // single-argument DeleteSubKeyTree throws ArgumentException if the key does not exist.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(strKey);
        }

        #endregion

        #region IMenuElement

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

        /// <summary>
        /// Entry point with an init string. It stores the string for GetInitParameter, then runs
        /// the three-argument overload, which evaluates the category and creates the observers.
        /// </summary>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
        {
            _strInitString = strInitString;

            ((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
        }

        /// <summary>
        /// The order matters: the base receives the view container first, EvaluateCategory then
        /// reads _strInitString, and CreateObservers uses base.ViewContainer to get observers. When
        /// this overload is called directly, _strInitString stays empty and the category ends up
        /// Invalid.
        /// </summary>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
        {
            _strParentMenuName = strParentMenuName;

            ((IMenuElement)this).Initialize(pViewContainer, strParameterName);

            EvaluateCategory();

            CreateObservers();
        }

        /// <summary>
        /// Only hands the container to the base class; the parameter name is not kept.
        /// </summary>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
        {
            base.Initialize(pViewContainer);
        }

        #endregion

        #region ICustomControlLayout

        public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;

        private void OnDeviceParameterLayoutChanged()
        {
            OnDeviceParameterLayoutChanged(CDeviceParameterLayoutChangedEventArgs.Empty);
        }

        private void OnDeviceParameterLayoutChanged(CDeviceParameterLayoutChangedEventArgs e)
        {
            // Copies the delegate to a local so that a handler removed between the null check and
            // the call cannot cause a null invocation.
            DeviceParameterLayoutChangedEventHandler handler = DeviceParameterLayoutChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void PerformElementsLayout()
        {
        }

        /// <summary>
        /// Created once in the constructor with this control as its owner.
        /// </summary>
        public CDeviceParameterLayoutInfo LayoutInfo
        {
            get
            {
                return _LayoutInfo;
            }
        }
        
        #endregion
        
        /// <summary>
        /// Builds fresh tables and registers nine observers, one per name in _astrDeviceStatusVars.
        /// Each watches the value attribute, and all of them share OnDeviceStatusValueChanged. The
        /// index i is stored under the same name so the callback can place the incoming byte.
        /// </summary>
        private void CreateObservers()
        {
            _ObserversCache = new CObserverCollection();
            _htObserverContext = new Hashtable();

            // All bytes start at 0, so no fault row appears until a callback reports a set bit.
            _abyDeviceStatus = new byte[_ciDeviceStatusByteCount];
            
            for (int i = 0; i < _ciDeviceStatusByteCount; i++)
            {
                string strDDIdentifier = _astrDeviceStatusVars[i];
                _htObserverContext.Add(strDDIdentifier, i);

                this._ObserversCache.Add(base.ViewContainer.ObserverManager.GetObserver(base.ViewContainer.SdkAccessType,
                                                                                        strDDIdentifier,
                                                                                        enumSDKStdAttributeObserver.eSDK_VALUE,
                                                                                        OnDeviceStatusValueChanged));
            }
        }

        /// <summary>
        /// Clears the name map and zeroes the bytes, then disposes the cached observers. Only
        /// observers that implement IDisposable are disposed; the others are just removed from the
        /// cache.
        /// </summary>
        private void DestroyObservers()
        {
            if (_htObserverContext != null)
            {
                _htObserverContext.Clear();
            }

            if (_abyDeviceStatus != null)
            {
                for (int i = 0; i < _ciDeviceStatusByteCount; i++)
                {
                    _abyDeviceStatus[i] = 0x00;
                }
            }
            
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

        /// <summary>
        /// Accepts a change only when the value differs from the old one, is a byte and comes from
        /// a known status variable. Any other notification leaves the stored byte and the list
        /// untouched. Each accepted byte triggers a full rebuild of the list.
        /// </summary>
        private void OnDeviceStatusValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
            {
                if ((e.NewValue is byte) && _htObserverContext.Contains(e.DDIdentifier))
                {
                    int iIndex = (int)_htObserverContext[e.DDIdentifier];
                    // Guards the array write, since the map is expected to hold only 0 to 8.
                    if (iIndex >= 0 && iIndex < _ciDeviceStatusByteCount)
                    {
                        // If the conversion fails, the byte is stored as 0, which clears every
                        // fault that byte can show.
                        byte by = 0;
                        try
                        {
                            by = Convert.ToByte(e.NewValue);
                        }
                        catch
                        {
                            by = 0;
                        }

                        _abyDeviceStatus[iIndex] = by;

                        CreateListViewStructure();
                    }
                }
            }
        }

        #region Event-Handlers

        /// <summary>
        /// Forces the list to redraw immediately whenever the control itself paints.
        /// </summary>
        private void CCustomErrorStatusControl_Paint(object sender, PaintEventArgs e)
        {
            this._lvErrorStatus.Refresh();
        }

        #endregion

        #region InitString

        /// <summary>
        /// Returns the value for a key, matching the key in any case, or null if the key is absent;
        /// values keep their original case. The first call parses _strInitString and caches the
        /// table.
        /// </summary>
        public string GetInitParameter(string strParameter)
        {
            string strRet = null;
            if (!_bInitStringParsed)
            {
                this.ParseInitString(_strInitString, out this._htInitStringItems);
                _bInitStringParsed = true;
            }

            strParameter = strParameter.ToUpper();

            if (_htInitStringItems.Contains(strParameter))
            {
                strRet = (string)_htInitStringItems[strParameter];
            }

            return strRet;
        }

        public void ParseInitString(string strParse, out Hashtable htInitStringItems)
        {
            ArrayList arItems = null;

            ParseInitString(strParse, out htInitStringItems, ref arItems);
        }

        /// <summary>
        /// Parses key=value pairs separated by '|', where a doubled '||' inside a value stands for
        /// one literal '|'. Keys are uppercased, and a repeated key makes Hashtable.Add throw
        /// ArgumentException. Parsing stops when the remaining text has no '=' or starts with one.
        /// A null input throws on the first IndexOf.
        /// </summary>
        public void ParseInitString(string strParse, out Hashtable htInitStringItems, ref ArrayList arItems)
        {
            htInitStringItems = null;
            htInitStringItems = new Hashtable();

            int iStart = -1, iEnd = -1, iPos = -1;

            do
            {
                // first try to find key
                iStart = strParse.IndexOf('=');

                // does key exist ?
                if (iStart > 0)
                {
                    string strKey = strParse.Substring(0, iStart);
                    string strValue = null;
                    iPos = iStart;

                    bool bFinished = false;
                    do
                    {
                        // now try to find seperator
                        iPos = iEnd = strParse.IndexOf('|', iPos);
                        // A '|' followed by another '|' is an escape: the second one is removed
                        // and the search resumes after the kept one. For "A=x||y|B=z", index 4 is
                        // removed, giving "A=x|y|B=z"; the search resumes at 4 and finds the
                        // separator at 5, so the value is "x|y" and "B=z" remains.
                        if (((strParse.Length >= (iEnd + 2))) && strParse[iEnd + 1] == '|')
                        {
                            strParse = strParse.Remove(iEnd + 1, 1);
                            iPos = iEnd + 1;
                        }
                        else
                        {
                            bFinished = true;
                        }
                    }
                    while (!bFinished);

                    // last value ?
                    if (iEnd > 0)
                    {
                        // insert it
                        strValue = strParse.Substring(iStart + 1, iEnd - iStart - 1);
                        // optimize
                        strParse = strParse.Substring(iEnd + 1);
                    }
                    else
                    {
                        // insert last value
                        strValue = strParse.Substring(iStart + 1);
                        // No separator is left, so the rest is the last value and emptying the
                        // string ends the outer loop.
                        strParse = String.Empty;
                    }

                    // Stored uppercase to match the uppercased lookup in GetInitParameter.
                    strKey = strKey.ToUpper();

                    htInitStringItems.Add(strKey, strValue);

                    // A caller that passes a list gets the keys in input order, which the
                    // Hashtable does not keep.
                    if (arItems != null)
                    {
                        arItems.Add(strKey);
                    }
                }
                else
                {
                    // No usable '=' remains, so the rest is dropped and the loop ends.
                    strParse = String.Empty;
                }
            }
            while (strParse.Length > 0);
        }

        /// <summary>
        /// Resets to Invalid first, so a missing or unrecognised Category, including a lowercase
        /// "namur", leaves the category Invalid.
        /// </summary>
        private void EvaluateCategory()
        {
            this._enCategory = enumCategory.Invalid;

            string strCategory = GetInitParameter(_cstrInitStringParameterNameCategory);

            if (strCategory == _cstrInitStringParameterValueNAMUR)
            {
                this._enCategory = enumCategory.NAMUR;
            }
            else if (strCategory == _cstrInitStringParameterValueASM)
            {
                this._enCategory = enumCategory.ASM;
            }
        }
        
        #endregion

        #region ListView-Handling

        /// <summary>
        /// Rebuilds the list from scratch on each call: one leading folder row, then one fault row
        /// for each table entry whose bit is set, then the remaining folder rows. For example, byte
        /// 8 = 0x22 sets bits 1 and 5, which lists the first and fourth table entries in that
        /// order. This relies on _abyDeviceStatus, which CreateObservers allocates before
        /// registering any observer.
        /// </summary>
        private void CreateListViewStructure()
        {
            ClearListViewStructure();

            if (this._lvErrorStatus != null)
            {
                // Fault rows are placed directly after this first folder, so they read as its
                // children; the folders added after them stay empty.
                switch (this._enCategory)
                {
                    case enumCategory.NAMUR:
                        this.CreateFolderItem("Failure");
                        break;
   
                    case enumCategory.ASM:
                        this.CreateFolderItem("Faults in the sensor or actuator element");
                        break;
                }
                
                // Null after Release; in that case only the folder rows are built.
                if (this._astructConfigurations != null)
                {
                    for (int i = 0; i < this._astructConfigurations.Length; i++)
                    {
                        structConfiguration st = this._astructConfigurations[i];

                        // An entry is listed when its bit (BitMask holds the bit number) is set in its status byte.
                        // Each ByteIndex in the table must stay below 9.
                        if ((this._abyDeviceStatus[st.ByteIndex] & (1 << st.BitMask)) != 0x00)
                        {
                            ListViewItem itemDeviceStatus = new ListViewItem(new string[] { st.Description, st.Reason }, (int)enumImages.Fail);
                            this._lvErrorStatus.Items.Add(itemDeviceStatus);
                            // Indent 1 sets fault rows one level below the folder rows, which keep
                            // indent 0.
                            SetItemIndent(itemDeviceStatus.Index);
                        }
                    }
                }

                switch (this._enCategory)
                {
                    case enumCategory.NAMUR:
                        this.CreateFolderItem("Maintenance");
                        this.CreateFolderItem("Out Of Specification");
                        this.CreateFolderItem("Function Check");
                        break;
   
                    case enumCategory.ASM:
                        this.CreateFolderItem("Faults in the electronics");
                        this.CreateFolderItem("Installation faults, fault during start-up");
                        this.CreateFolderItem("Faults due to process influence, faults due to non-compliance with specified operating conditions");
                        break;
                }

                // Requests a repaint of the rebuilt list.
                this._lvErrorStatus.Invalidate();
            }
        }
        
        private void ClearListViewStructure()
        {
            if (this._lvErrorStatus != null)
            {
                _lvErrorStatus.Items.Clear();
            }
        }
        
        /// <summary>
        /// Folder rows use image 0, have no Reason text and keep indent 0.
        /// </summary>
        private void CreateFolderItem(string strItemLabel)
        {
            if (this._lvErrorStatus != null)
            {
                ListViewItem itemFolder = new ListViewItem(strItemLabel, (int)enumImages.Folder);
                this._lvErrorStatus.Items.Add(itemFolder);
            }
        }
        
        /// <summary>
        /// Sets the indent of one item (ListViewItem.IndentCount, as LVM_SETITEM with LVIF_INDENT did).
        /// </summary>
        private void SetItemIndent(int iItemIndex)
        {
            if (this._lvErrorStatus != null)
            {
                // The LVITEM record only carries the index and the indent here. The indent is
                // applied through ListViewItem.IndentCount, not sent to the list view as a
                // message.
                LVITEM lvi = new LVITEM();

                lvi.mask    = LVIF_INDENT;
                lvi.iIndent = 1;
                lvi.iItem   = iItemIndex;
                this._lvErrorStatus.Items[lvi.iItem].IndentCount = lvi.iIndent;
            }
        }
 
        #endregion
    }
}
