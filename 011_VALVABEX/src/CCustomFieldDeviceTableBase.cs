/*
 * Shows field device data in a data grid inside a group box, with one table row per device slot,
 * and keeps it current through SDK observers. The constructor builds and sizes the grid and calls
 * the overridable InitDataGrid, so a derived class supplies the columns. The three-argument
 * IMenuElement.Initialize then loads the manufacturer ini file, registers the observers and sets
 * the width. Observer callbacks store incoming values and statuses in GridItem objects, which are
 * found by identifier in a hashtable and by position in a column-by-row matrix. The callbacks then
 * call the overridable HandleDeviceData to redraw a row. Release disposes the observers and drops
 * both lookups.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

using ZenbeFen.WinForms.Controls;
using SDKTYPELIBLib;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Observation;

namespace VALVABEX {

	public class CCustomFieldDeviceTableBase : CModuleControl, ZenbeFen.GenericUI.Framework.Interface.IMenuElement, ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout {
	#region Declarations
		/// <summary>
		/// Holds the latest observed value and status for one table cell at fixed column and row
		/// indices. The same instance is reached from the hashtable by identifier and from the
		/// matrix by position.
		/// </summary>
		protected class GridItem {
			private int _iColumn;
			private int _iRow;
			private object _oValue;

			public int Column {
				get {
					return _iColumn;
				}
			}
			
			public int Row {
				get {
					return _iRow;
				}
			}
			
			public object Value {
				get {
					return _oValue;
				}
				set {
					_oValue = value;
				}
			}
			
			public enumSDKObserverStatusType ObserverStatus {
				set {
					_enObserverStatus = value;
				}
			}

			private enumSDKObserverStatusType _enObserverStatus = enumSDKObserverStatusType.enumSDKObserverStatusType_NOT_READ;

			/// <summary>
			/// True for every status except NOT_AVAILABLE and
			/// DD_EXECUTION_STATE_MISSING_BLOCK_INFO. Because the status starts as NOT_READ, a cell
			/// counts as present until a status observer reports otherwise.
			/// </summary>
			public bool DevicePresent {
				get {
					return ((_enObserverStatus != enumSDKObserverStatusType.enumSDKObserverStatusType_NOT_AVAILABLE) && 
						(_enObserverStatus != enumSDKObserverStatusType.DD_EXECUTION_STATE_MISSING_BLOCK_INFO));
				}
			}

			public GridItem(int iColumn, int iRow) {
				_iColumn = iColumn;
				_iRow = iRow;
				_oValue = null;
			}
		}
		
		/// <summary>
		/// Maps each observed identifier, a column name plus a one-based row number, to its
		/// GridItem. CreateObservers fills it and release clears it.
		/// </summary>
		private Hashtable				    _htGridItem = null;
		/// <summary>
		/// Indexed as [column, row] and sized NumColumns by _ciNumberOfRows in CreateObservers, so
		/// it stays null until initialization.
		/// </summary>
		protected GridItem[,]               _aGridItemMatrix = null;

		private const int SM_CYHSCROLL = 3;

		private const string				_cstrNumberOfDevicesDetected = "var_number_of_devices_detected";

		/// <summary>
		/// Observed identifiers number the devices from one, which is why _ciFirstDeviceRowOffset
		/// is added to each zero-based row index.
		/// </summary>
		protected const int					_ciNumberOfRows = 4;
		private const int					_ciFirstDeviceRowOffset = 1;

		private const int					_ciBorder			= 4;
		private const int					_ciLocationX		= 8;
		private const int					_ciLocationY		= 16;
		private const int					_ciHeightOffset		= 2;
		private const int					_ciDataGridHeightOffset	= 7;
		private const int					_ciSizeOffset		= 8;

		private const string				_cstrGroupBoxText	= "Field Device Database";
		private const string				_cstrGroupBoxTextLabelId	= "label_field_device_database";
		private const string				_cstrUnitLabelId_s	= "en_unit_code_s";
		private const string				_cstrUnitLabelId_mA	= "en_unit_code_mA";
		private const string				_cstrUnitLabelId_V	= "en_unit_code_V";

		protected const string				_cstrManufacturerId						= "var_manufacturer_identification_";
		protected const string				_cstrRowName							= "<Manufacturer";
		protected const int					_ciColumnWidth                          = 100;
		private const int                   _ciStartupVoltageColumn                 = 5;

		protected const int				    _ciColManufacturer	                    = 0;
		protected const int				    _ciColDeviceTypeCode                    = 1;
		protected const int				    _ciColDeviceId			                = 2;
		protected const int				    _ciColHartRevLevel		                = 3;
		protected const int				    _ciColLongTag			                = 4;
		protected const string			    _csFormatExpandedDeviceTypeCode         = "0x{0:x4}";
		protected const string			    _csFormatDeviceId                       = "0x{0:x6}";

		protected DataTable					_dataTable;
		protected System.Windows.Forms.DataGrid _dataGrid;

		private GroupBox					_groupBox;

		protected IniFile.CIniFileDataBase	_IniFileData;
		private int							_iNumberOfSubDevices = 0;
		private	string						_strEditDisplayName = String.Empty;
		private	int							_iHandlingByEditDisplay = 0;
		private string						_strParentMenuName = String.Empty;
		
		private CObserverCollection			_ObserversCache = null;
		protected string					_strUnitLabel_mA = String.Empty;
		protected string					_strUnitLabelId_V = String.Empty;
		protected string					_strUnitLabelId_s = String.Empty;

		private CDeviceParameterLayoutInfo	_LayoutInfo = null;
	#endregion Declarations

	#region Constructor/Destructor
		public CCustomFieldDeviceTableBase() : base() {
			this._groupBox = new GroupBox();
			this._dataGrid = new DataGrid();

			this._groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
			this.SuspendLayout();

			// Runs from the base constructor, so the override executes before any derived
			// constructor body. It must create _dataTable and the table style, because
			// CreateObservers and the header handler read both later.
			InitDataGrid();

			_dataGrid.Location = new Point(_ciLocationX, _ciLocationY);
			// Leaves room for the four device rows plus the header row, which is the factor of
			// five. For example, a preferred row height of 16 gives 18 × 5 + 7 = 97 pixels plus
			// the scroll bar height.
			_dataGrid.Height = (_dataGrid.PreferredRowHeight + _ciHeightOffset) * (_ciNumberOfRows + _ciFirstDeviceRowOffset) + _ciDataGridHeightOffset + SystemInformation.HorizontalScrollBarHeight;
			_dataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			_groupBox.Text = _cstrGroupBoxText;
			// The group box wraps the grid with an 8-pixel margin past the grid's right and bottom
			// edges.
			_groupBox.Size = new Size(_dataGrid.Right + _ciLocationX, _dataGrid.Bottom + _ciLocationX);
			_groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			
			_groupBox.Controls.Add(_dataGrid);

			Left = _ciBorder;
			Size = new Size(_groupBox.Width, _groupBox.Height + _ciBorder);
			Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			Controls.Add(_groupBox);

			this._groupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
			this.ResumeLayout(false);

			// Applied after layout resumes, so the group box ends up 8 pixels narrower than the
			// control width set above.
			_groupBox.Width -= _ciSizeOffset;

			_LayoutInfo = new CDeviceParameterLayoutInfo(this);
		}
		
        protected override void Release(bool disposing) {
			// DestroyObservers reads both the hashtable and the cache, so it has to run before
			// those fields are set to null.
			DestroyObservers();
			_ObserversCache = null;

			_htGridItem = null;
			_aGridItemMatrix = null;

			base.Release(disposing);
		}
	#endregion Constructor/Destructor

	#region Properties/Methods
		protected int NumberOfSubDevices {
			get {
				return _iNumberOfSubDevices;
			}
		}

		protected virtual void InitDataGrid() {
		}
		
		protected virtual int NumColumns {
			get {
			    return 0;
			}
		}
		protected virtual int ControlWidth {
			get {
			    return 0;
			}
		}
		
		/// <summary>
		/// Redraws table data after an observed change; the base versions do nothing. The column
		/// overload is called for each changed cell value, and the row overload for status and
		/// device-count changes.
		/// </summary>
		protected virtual void HandleDeviceData(int row, int column) {
		}
		protected virtual void HandleDeviceData(int row) {
		}

	#region COM+ Registration
		[ComRegisterFunction()]
		private static void ComRegister(Type t) {
			// The key is the type's CLSID GUID in brace form under the classes root.
			string keyname = @"CLSID\" + t.GUID.ToString("B");
			RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyname, true);
			try {
				// This key is required for correct sizing and stretching in the design container
				key.CreateSubKey("Control").Close();

				using (RegistryKey miscKey = key.CreateSubKey("MiscStatus")) {
					miscKey.SetValue("", "131457");
				}

				// This tells COM which primary interop assembly is associated with this component.
				using (RegistryKey typeLibKey = key.CreateSubKey("TypeLib")) {
					Guid libGuid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
					typeLibKey.SetValue("", libGuid.ToString("B"));
				}

				// This tells COM the version number in the Interop Library
				using (RegistryKey versionKey = key.CreateSubKey("Version")) {
					Version version = t.Assembly.GetName().Version;
					string sVersion = string.Format("{0}.{1}", version.Major, version.Minor);
					// An assembly with no version set would register as 0.0, so 1.0 is written in
					// that case.
					if (sVersion == "0.0")
						sVersion = "1.0";
					versionKey.SetValue("", sVersion);
				}
			} finally {
				// Closing in finally releases the key even when one of the subkey writes throws.
				if (key != null)
					key.Close();
			}

		}

		[ComUnregisterFunction()]
		private static void ComUnregister(Type t) {
			string keyname = @"CLSID\" + t.GUID.ToString("B");
			Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(keyname);
		}
	#endregion

	#region ZenbeFen.GenericUI.Framework.Interface.IMenuElement

		string ZenbeFen.GenericUI.Framework.Interface.IMenuElement.EditDisplayName {
			get {
				return _strEditDisplayName;
			}
			set {
				_strEditDisplayName = value;
			}
		}
		
		int ZenbeFen.GenericUI.Framework.Interface.IMenuElement.HandlingByEditDisplay {
			get {
				return _iHandlingByEditDisplay;
			}
			set {
				_iHandlingByEditDisplay = value;
			}
		}
		
		/// <summary>
		/// The init string is ignored; this overload only forwards to the three-argument overload.
		/// </summary>
		void ZenbeFen.GenericUI.Framework.Interface.IMenuElement.Initialize(ZenbeFen.GenericUI.Framework.Interface.IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString) {
			((ZenbeFen.GenericUI.Framework.Interface.IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
		}
		/// <summary>
		/// Order matters here. The container is handed to the base first because CreateObservers
		/// reads ViewContainer. The ini data is loaded before the observers exist because their
		/// handlers reach HandleDeviceData, which uses _IniFileData in the derived class.
		/// </summary>
		void ZenbeFen.GenericUI.Framework.Interface.IMenuElement.Initialize(ZenbeFen.GenericUI.Framework.Interface.IViewContainer pViewContainer, string strParameterName, string strParentMenuName) {
			_strParentMenuName = strParentMenuName;
			((ZenbeFen.GenericUI.Framework.Interface.IMenuElement)this).Initialize(pViewContainer, strParameterName);
			InitManufacturerTable(pViewContainer.SDKManager.DDInformation.DataPath);
			CreateObservers();

			SetWidth();
		}
		
		void ZenbeFen.GenericUI.Framework.Interface.IMenuElement.Initialize(ZenbeFen.GenericUI.Framework.Interface.IViewContainer pViewContainer, string strParameterName) {
			base.Initialize(pViewContainer);
		}
	#endregion

	#region ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout

		/// <summary>
		/// Raised when SetWidth changes the width, so that the layout panel sizes itself to it again.
		/// </summary>
		public event DeviceParameterLayoutChangedEventHandler		DeviceParameterLayoutChanged;

		/// <summary>
		/// Raises the layout event only when the width actually changes. For example, a first call
		/// moving the width from 200 to 650 raises it, and later calls at 650 do not.
		/// </summary>
		private void SetWidth() {
			int iLastWidth = this.Width;
			this.Width = this.ControlWidth;
			if(iLastWidth != this.Width && DeviceParameterLayoutChanged != null) {
				DeviceParameterLayoutChanged(this, CDeviceParameterLayoutChangedEventArgs.Empty);
			}
		}

		public void PerformElementsLayout() {
		}

		public CDeviceParameterLayoutInfo LayoutInfo {
			get {
				return _LayoutInfo;
			}
		}

	#endregion

		private void InitManufacturerTable(string sDataPath) {
			_IniFileData = new IniFile.CIniFileDataBase(sDataPath + System.IO.Path.DirectorySeparatorChar + "LBFBIOModuleconfig.ini");
		}

		private void CreateObservers() {
			_htGridItem = new Hashtable();
			// Each data table column index must be below NumColumns, or the write into the matrix
			// throws.
			_aGridItemMatrix = new GridItem[NumColumns, _ciNumberOfRows];
			_ObserversCache = new CObserverCollection();
			int iColumn = -1;
			// Five observers do not belong to any cell: the detected device count, the group box
			// label and the three unit labels.
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, _cstrNumberOfDevicesDetected, enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(NumberSubDevciesChanged)));
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, _cstrGroupBoxTextLabelId, enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(LabelUpdate)));
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, _cstrUnitLabelId_s, enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(LabelUpdate)));
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, _cstrUnitLabelId_mA, enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(LabelUpdate)));
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, _cstrUnitLabelId_V, enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(LabelUpdate)));

			foreach(DataColumn objDataColumn in _dataTable.Columns) {
				++iColumn;
				// This header identifier is the same string as the first row's cell identifier,
				// for example "var_tag_1". That is why the header handler can find the column
				// through that row's GridItem.
				string strIds = objDataColumn.ColumnName + (_ciFirstDeviceRowOffset);
				_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, strIds, enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(ColumnHeaderTextObserver_ValueChanged)));
				for(int iRow = 0; iRow < _ciNumberOfRows; ++iRow) {
					strIds = objDataColumn.ColumnName + (iRow + _ciFirstDeviceRowOffset); 
					GridItem objGridItem = new GridItem(iColumn, iRow);
					
					_aGridItemMatrix[iColumn, iRow] = objGridItem;

					// Hashtable.Add throws on a duplicate key, so column names must be distinct.
					_htGridItem.Add(strIds, objGridItem);
					_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, strIds, enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(CellValueObserver_ValueChanged)));
				}
			}

			// One status observer per row watches the manufacturer identifier. Its identifier
			// equals that row's manufacturer-column cell key, so the status lands on that
			// GridItem.
			for(int iRow = 0; iRow < _ciNumberOfRows; ++iRow) {
				string strIds = _cstrManufacturerId + (iRow + _ciFirstDeviceRowOffset); 
                _ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, strIds, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_STATUS, new ObserverValueChangedEventHandler(RowStatusChanged)));
			}
		}

		private void DestroyObservers() {
			if(_htGridItem != null)
				_htGridItem.Clear();
			if(_ObserversCache != null) {
				// Only observers that implement IDisposable are disposed; the cache is then
				// emptied in every case.
				foreach(IObserver objObserver in _ObserversCache) {
					if(objObserver is IDisposable)
						((IDisposable)(objObserver)).Dispose();
				}
				_ObserversCache.Clear();
			}
		}

		private void RowStatusChanged(IObserver sender, CObserverValueChangedEventArgs e) {
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue)) {
				// This finds the manufacturer-column GridItem of the row. The derived class reads
				// DevicePresent from that same item.
				GridItem objGridItem = (GridItem)(_htGridItem[e.DDIdentifier]);
				
				objGridItem.ObserverStatus = (enumSDKObserverStatusType)((object)e.NewValue);
				HandleDeviceData(objGridItem.Row);
			}
		}

		private void ColumnHeaderTextObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e) {
			// The hashtable lookup returns the first-row item whose key matches this header
			// identifier, and only its Column is used.
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue) && (e.NewValue is string)) {
				GridItem objGridItem = (GridItem)(_htGridItem[e.DDIdentifier]);
				DataGridColumnStyle objColumn = _dataGrid.TableStyles[0].GridColumnStyles[objGridItem.Column];
				objColumn.HeaderText = (string)(e.NewValue);
			}

			// The width is re-applied even when the text did not change; SetWidth raises its event
			// only on an actual change.
			SetWidth();
		}

		private void NumberSubDevciesChanged(IObserver sender, CObserverValueChangedEventArgs e) {
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue)) {
				// Every row is redrawn because the derived class blanks any row whose index is at
				// or above this count. For example, a count of 2 clears rows 2 and 3.
				_iNumberOfSubDevices = Convert.ToInt32(e.NewValue);
				for(int iRow = 0; iRow < _ciNumberOfRows; ++iRow) {
					HandleDeviceData(iRow);
				}
			}
		}

		private void LabelUpdate(IObserver sender, CObserverValueChangedEventArgs e) {
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue)) {
				// Dispatches on the identifier; each label text is stored or shown as the string
				// form of the new value.
				if(e.DDIdentifier == _cstrGroupBoxTextLabelId) {
					_groupBox.Text = e.NewValue.ToString();
				} else if (e.DDIdentifier == _cstrUnitLabelId_mA) {
					_strUnitLabel_mA = e.NewValue.ToString();
				} else if (e.DDIdentifier == _cstrUnitLabelId_V) {
					_strUnitLabelId_V = e.NewValue.ToString();
				} else if (e.DDIdentifier == _cstrUnitLabelId_s) {
					_strUnitLabelId_s = e.NewValue.ToString();
				}

			}
		}

		private void CellValueObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e) {
			if(!CCommonUsed.VarEquals(e.OldValue, e.NewValue)) {
				GridItem objGridItem = (GridItem)(_htGridItem[e.DDIdentifier]);
				
				// The value is stored before the redraw because HandleDeviceData reads cell values
				// from the matrix, not from the event.
				objGridItem.Value = e.NewValue;
				HandleDeviceData(objGridItem.Row, objGridItem.Column);
			}

			// Runs after every notification, including ones where the value did not change.
			SetWidth();
		}
	#endregion Properties/Methods
	}
}
