/*
 * Shows communication counters for each detected device in a read-only DataGrid inside a GroupBox,
 * and registers itself as a COM control. The three- and four-argument IMenuElement.Initialize
 * calls CreateObservers. Those observers set the group box caption, the column headers and the
 * device count. Each count change runs UpdateGridRowsVisibility, which grows the table and gives
 * each row below the count a RowDataProvider. That provider's CellDataProvider objects push
 * observer values into the cells. Every observer the control creates goes into _ObserversCache,
 * which DestroyObservers disposes when Release runs.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using Microsoft.Win32;
using SDKTYPELIBLib;

namespace VALVABEX
{
	public class CCustomWiredCommunicationStatus : CModuleControl, IMenuElement, ICustomControlLayout
	{
		/// <summary>
		/// Suffix for the variables whose text becomes column headers: "var_stx_count_" + 1 gives
		/// "var_stx_count_1". ColumnHeaderTextObserver_ValueChanged strips exactly as many
		/// characters as this number has digits.
		/// </summary>
		private const int _ciFirstDeviceRowOffset = 1;
		/// <summary>
		/// Margin left and right of the group box and below it; also a multiplier of the 3D border
		/// height in the grid height.
		/// </summary>
		private const int _ciBorder = 4;
		private const int _ciGridRowHeightOffset = 2;
		private const string _cstrDataTableName = "GridDataTable";
		private const int _ciColumnWidth = 100;

		/// <summary>
		/// Grid position inside the group box; CalcPrefferedGroupBoxSize also uses X as side and
		/// bottom padding and Y as top padding.
		/// </summary>
		private static readonly Point _GridLocationOffset = new Point(8, 16);
		/// <summary>
		/// Grid height covers at least _GridMinSizeInRows and at most _GridMaxSizeInRows rows; more
		/// devices scroll.
		/// </summary>
		private static readonly int _GridMaxSizeInRows = 10;
		private static readonly int _GridMinSizeInRows = 5;
		/// <summary>
		/// Rows are hidden through a DataView filter on this column, never deleted, so a DataRow
		/// and its provider survive count changes.
		/// </summary>
		private static readonly string _GridRowVisibleColumnName = "Visible";
		private static readonly string _GridRowDataProviderColumnName = "RowDataProvider";
		private static readonly string _GridLabelVariable = "var_wired_communication_status";
		private static readonly string _GridRowsCountVariable = "var_number_of_devices_detected";
		// The communication statistics of command 95; each cell reads the driver's "name_device" (device from 1).
		private static readonly string[] _GridColumnVariables = { "var_stx_count_", "var_ack_count_", "var_back_count_" };

		/// <summary>
		/// Rows are only ever added, up to the highest device count seen; they are never removed.
		/// </summary>
		private DataTable _dataTable;
		private DataGrid _dataGrid;
		private GroupBox _groupBox;

		private string _strEditDisplayName = string.Empty;
		private int _iHandlingByEditDisplay = 0;

		private string _strParentMenuName = string.Empty;

		/// <summary>
		/// Null until CreateObservers runs. It holds the caption, count and header observers plus
		/// the cell observers of each row that has a provider.
		/// </summary>
		private CObserverCollection _ObserversCache = null;
		private CDeviceParameterLayoutInfo _LayoutInfo = null;
		
		/// <summary>
		/// Last device count reported by the count observer; 0 until the first change arrives.
		/// </summary>
		private int _iNumberOfRows = 0;

		public CCustomWiredCommunicationStatus()
		{
			_groupBox = new GroupBox();
			_dataGrid = new DataGrid();

			_groupBox.SuspendLayout();
			this.SuspendLayout();

			InitDataGrid();

			_dataGrid.Location = _GridLocationOffset;
			// Computed while _iNumberOfRows is 0, so the grid starts sized for _GridMinSizeInRows
			// rows.
			_dataGrid.Size = CalcPrefferedGridSize();
			_dataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			_groupBox.Location = new Point(_ciBorder, 0);
			_groupBox.Size = CalcPrefferedGroupBoxSize();
			_groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_groupBox.Controls.Add(_dataGrid);

			// Grid and group box are anchored on all sides, so resizing this control here and in
			// UpdateGridRowsVisibility stretches both.
			this.Size = CalcPrefferedControlSize();
			this.Controls.Add(_groupBox);


			_groupBox.ResumeLayout(false);
			this.ResumeLayout(false);

			_LayoutInfo = new CDeviceParameterLayoutInfo(this);

		}

		protected override void Release(bool disposing)
		{
			// Disposes observers before the base release so no observer callback reaches a
			// released control.
			DestroyObservers();
			_ObserversCache = null;

			base.Release (disposing);
		}

		/// <summary>
		/// Adds Control, MiscStatus, TypeLib and Version subkeys to the class's CLSID key so it can
		/// be hosted as an ActiveX control; the MiscStatus value is written as is.
		/// </summary>
		[ComRegisterFunction]
		private static void ComRegister(System.Type t)
		{
			string sKeyName = @"CLSID\" + t.GUID.ToString("B");
			using (RegistryKey rkCLSID = Registry.ClassesRoot.OpenSubKey(sKeyName, true))
			{
				// user control
				rkCLSID.CreateSubKey("Control").Close();

				using (RegistryKey rkProp = rkCLSID.CreateSubKey("MiscStatus"))
				{
					rkProp.SetValue("", "131457");
				}

				// type library
				using (RegistryKey rkTypeLib = rkCLSID.CreateSubKey("TypeLib"))
				{
					Guid gTypeLib = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
					rkTypeLib.SetValue("", gTypeLib.ToString("B"));
				}

				// version
				using (RegistryKey rkVersion = rkCLSID.CreateSubKey("Version"))
				{
					Version version = t.Assembly.GetName().Version;
					string sVersion = string.Format("{0}.{1}", version.Major, version.Minor);
					if (sVersion == @"0.0")
					{
						// app hasn't been properly configured
						sVersion = "1.0";
					}
					rkVersion.SetValue("", sVersion);
				}
			}
		}

		[ComUnregisterFunction]
		private static void ComUnregister(System.Type t)
		{
			string sKeyName = @"CLSID\" + t.GUID.ToString("B");
			// Removes the whole CLSID key, including every subkey ComRegister added.
			Registry.ClassesRoot.DeleteSubKeyTree(sKeyName);
		}

		string IMenuElement.EditDisplayName
		{
			get {return _strEditDisplayName;}
			set {_strEditDisplayName = value;}
		}

		int IMenuElement.HandlingByEditDisplay 
		{
			get {return _iHandlingByEditDisplay;}
			set {_iHandlingByEditDisplay = value;} 
		}

		/// <summary>
		/// The init string is ignored; this overload only forwards to the three-argument one.
		/// </summary>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
		{
			((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
		}

		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName) 
		{
			_strParentMenuName = strParentMenuName;
			((IMenuElement)this).Initialize(pViewContainer, strParameterName);
			// Comes after base.Initialize receives the view container, since CreateObservers
			// reaches the observer manager through ViewContainer. The two-argument overload alone
			// creates no observers.
			CreateObservers();
		}

		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			base.Initialize(pViewContainer);
		}

		/// <summary>
		/// Add and remove do nothing, so no handler is ever stored or called.
		/// </summary>
		public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged { add {} remove {} }

		public void PerformElementsLayout() { }

		public CDeviceParameterLayoutInfo LayoutInfo {get {return _LayoutInfo;} }

		#region Init methods

		private void InitDataGrid()
		{
			((System.ComponentModel.ISupportInitialize)_dataGrid).BeginInit();

			_dataTable = new DataTable(_cstrDataTableName);
			foreach(string strColumn in _GridColumnVariables)
			{
				_dataTable.Columns.Add(new DataColumn(strColumn));
			}

			DataColumn visibleColumn = new DataColumn(_GridRowVisibleColumnName);
			visibleColumn.DataType = typeof(bool);
			_dataTable.Columns.Add(visibleColumn);

			DataColumn providerColumn = new DataColumn(_GridRowDataProviderColumnName);
			providerColumn.DataType = typeof(RowDataProvider);
			_dataTable.Columns.Add(providerColumn);
			
			// Seeds one blank row; UpdateGridRowsVisibility only walks up to the larger of the
			// device count and the existing row count.
			_dataTable.Rows.Add(_dataTable.NewRow());
			UpdateGridRowsVisibility();

			// Filter "Visible = true" shows only rows marked visible. AllowNew and AllowDelete off
			// keep users from adding or removing rows.
			DataView dataView = new DataView(
				_dataTable, 
				String.Format("{0} = true", _GridRowVisibleColumnName),
				string.Empty,
				DataViewRowState.CurrentRows);
			dataView.AllowNew = false;
			dataView.AllowDelete = false;
			_dataGrid.DataSource = dataView;
			
			_dataGrid.CaptionVisible = false;

			DataGridTableStyle tableStyle = new DataGridTableStyle();
			// Mapping by table name makes the style apply to the DataView built on this table.
			tableStyle.MappingName = _dataTable.TableName;
			tableStyle.AllowSorting = false;
			tableStyle.RowHeadersVisible = false;
			
			DataGridTextBoxColumn textColumn;
			// Visible and provider columns get no style, so they never appear. The other headers
			// start as the variable names until header observers replace them.
			foreach(DataColumn dataColumn in _dataTable.Columns)
			{
				if (dataColumn.ColumnName == _GridRowVisibleColumnName ||
					dataColumn.ColumnName == _GridRowDataProviderColumnName) continue;

				textColumn = new DataGridTextBoxColumn();
				textColumn.MappingName = dataColumn.ColumnName;
				textColumn.HeaderText = textColumn.MappingName;
				textColumn.ReadOnly = true;
				textColumn.Width = _ciColumnWidth;
				tableStyle.GridColumnStyles.Add(textColumn);
			}

			_dataGrid.TableStyles.Add(tableStyle);

			((System.ComponentModel.ISupportInitialize)_dataGrid).EndInit();
		}

		/// <summary>
		/// For count 8 then 3: the first call adds rows up to 8 with providers on all. The second
		/// keeps providers on rows 0-2, disposes those of rows 3-7 and blanks their cells, leaves
		/// rows 3-4 visible and hides rows 5-7. It is first called with count 0, when no observer
		/// is needed because no row is below the count.
		/// </summary>
		private void UpdateGridRowsVisibility()
		{
			int nMaxDataRow = Math.Max(_iNumberOfRows, _dataTable.Rows.Count);
			int nMaxDataGridRow = Math.Max(_iNumberOfRows, _GridMinSizeInRows);
			for(int iRowIndex = 0; iRowIndex < nMaxDataRow; iRowIndex++)
			{
				// create new row if needed
				if (iRowIndex == _dataTable.Rows.Count)
				{
					_dataTable.Rows.Add(_dataTable.NewRow());
				}

				bool bRowVisible = iRowIndex < nMaxDataGridRow;
				DataRow row = _dataTable.Rows[iRowIndex];
				row[_GridRowVisibleColumnName] = bRowVisible;

				if (iRowIndex < _iNumberOfRows)
				{
					if (row.IsNull(_GridRowDataProviderColumnName))
					{
						ArrayList cellProviderList = new ArrayList();
						foreach(string strColumnVariable in _GridColumnVariables)
						{
							// Devices are numbered from 1, so row 0 reads "var_stx_count_1".
							string strDDID = strColumnVariable + (iRowIndex + 1).ToString();
							IObserver obs = ViewContainer.ObserverManager.GetObserver(ViewContainer.SdkAccessType, strDDID, 
								enumSDKStdAttributeObserver.eSDK_VALUE, true);
							// Cached so DestroyObservers disposes the observer even if the row is
							// never trimmed.
							_ObserversCache.Add(obs);
							cellProviderList.Add(new CellDataProvider(strColumnVariable, obs));
						}

						row[_GridRowDataProviderColumnName] = 
							new RowDataProvider(row, (CellDataProvider[])cellProviderList.ToArray(typeof(CellDataProvider)));
					}
				}
				else if (!row.IsNull(_GridRowDataProviderColumnName))
				{
					RowDataProvider rowProvider = row[_GridRowDataProviderColumnName] as RowDataProvider;
					if (rowProvider != null)
					{
						foreach(CellDataProvider cellProvider in rowProvider.CellDataProviders)
						{
							// Removed from the cache before disposal so DestroyObservers does not
							// dispose it a second time.
							_ObserversCache.Remove(cellProvider.Observer);
							if (cellProvider.Observer is IDisposable)
							{
								(cellProvider.Observer as IDisposable).Dispose();
							}
						}
					}
					row[_GridRowDataProviderColumnName] = DBNull.Value;
				}

				// Rows without a provider get empty cells so no stale counter stays visible.
				if (row.IsNull(_GridRowDataProviderColumnName))
				{
					foreach(string strColumnVariable in _GridColumnVariables)
					{
						row[strColumnVariable] = string.Empty;
					}
				}
			}
			// Commits the cell edits so the table keeps no pending row changes.
			_dataTable.AcceptChanges();
			this.Size = CalcPrefferedControlSize();
		}

		private Size CalcPrefferedGridSize() 
		{
			int nRowsCount = Math.Max(_iNumberOfRows, _GridMinSizeInRows);
			// The extra row's height covers the column header. Count 0 gives 5+1=6 rows; count 12
			// gives 10+1=11.
			int nNumberOfRowsToShow = Math.Min(nRowsCount, _GridMaxSizeInRows) + 1;

			// True only for more than _GridMaxSizeInRows devices: count 10 vs 11 shown is false,
			// count 12 vs 11 is true.
			bool bVerticalScroll = _iNumberOfRows >= nNumberOfRowsToShow;
			int nVertScrollWidth = bVerticalScroll ? SystemInformation.VerticalScrollBarWidth : 0

				;
			int nHeight = (_dataGrid.PreferredRowHeight + _ciGridRowHeightOffset) * nNumberOfRowsToShow
				+ SystemInformation.Border3DSize.Height * _ciBorder - 1
				;
			// Three columns of 100 give 300 pixels, plus the scroll bar when shown and a 3D border
			// on each side.
			int nWidth = _GridColumnVariables.Length * _ciColumnWidth + nVertScrollWidth
				+ SystemInformation.Border3DSize.Width * 2
				;
			return new Size(nWidth, nHeight);
		}

		private Size CalcPrefferedGroupBoxSize() 
		{
			Size gridSize = CalcPrefferedGridSize();
			// Adds 8 on each side and 16 above plus 8 below the grid, so a 300x200 grid needs a
			// 316x224 group box.
			return new Size(gridSize.Width + _GridLocationOffset.X * 2, gridSize.Height + _GridLocationOffset.Y + _GridLocationOffset.X);
		}

		private Size CalcPrefferedControlSize()
		{
			Size groupBoxSize = CalcPrefferedGroupBoxSize();
			// The group box sits at (4, 0), so 4 is added on both sides and below but not above.
			return new Size(groupBoxSize.Width + _ciBorder * 2, groupBoxSize.Height + _ciBorder);
		}

		private void CreateObservers()
		{
			// A fresh cache replaces any earlier one, so this must run once per initialization
			// after DestroyObservers.
			_ObserversCache = new CObserverCollection();

			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(
				ViewContainer.SdkAccessType, _GridLabelVariable, 
				enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(GridCaptionObserver_ValueChanged)));
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(
				ViewContainer.SdkAccessType, _GridRowsCountVariable, 
				enumSDKStdAttributeObserver.eSDK_VALUE, new ObserverValueChangedEventHandler(GridRowsCountObserver_ValueChanged)));

			foreach(string strColumnVariable in _GridColumnVariables)
			{
				string strDDID = strColumnVariable + _ciFirstDeviceRowOffset;
				// Text observers on the device-1 variables supply the column headers; their values
				// are read by other observers in UpdateGridRowsVisibility.
				_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(
					ViewContainer.SdkAccessType, strDDID, 
					enumSDKStdAttributeObserver.eSDK_TEXT, new ObserverValueChangedEventHandler(ColumnHeaderTextObserver_ValueChanged)));
			}
		}

		#endregion

		#region internal types

		/// <summary>
		/// Ties one DataRow to its cell providers. The constructor subscribes to each and writes
		/// its current value at once, so the row is filled before the first change arrives.
		/// </summary>
		private sealed class RowDataProvider
		{
			private readonly DataRow _Row;
			private readonly CellDataProvider[] _CellDataProviders;

			public RowDataProvider(DataRow row, CellDataProvider[] cellDataProviders)
			{
				_Row = row;
				_CellDataProviders = cellDataProviders;

				foreach(CellDataProvider cellProvider in cellDataProviders)
				{
					cellProvider.ValueChanged += new EventHandler(OnCellDataProviderValueChanged);
					UpdateRowByCellData(cellProvider);
				}
			}

			public DataRow Row { get { return _Row; } }

			public CellDataProvider[] CellDataProviders { get { return _CellDataProviders; } }

			private void UpdateRowByCellData(CellDataProvider cellDataProvider)
			{
				if (cellDataProvider != null && Row != null)
				{
					Row[cellDataProvider.ColumnName] = cellDataProvider.Value;
					// Each cell update is committed right away so the row holds no pending change.
					Row.AcceptChanges();
				}
			}

			private void OnCellDataProviderValueChanged(object sender, EventArgs e)
			{
				UpdateRowByCellData(sender as CellDataProvider);
			}
		}

		/// <summary>
		/// Wraps one value observer for one column. Value is the trimmed text of the observer's
		/// value, or empty when the observer or its value is null.
		/// </summary>
		private sealed class CellDataProvider
		{
			private readonly string _ColumnName;
			private readonly IObserver _Observer;

			public CellDataProvider(string columnName, IObserver valueObserver)
			{
				_ColumnName = columnName;
				_Observer = valueObserver;

				if (_Observer != null)
				{
					_Observer.ValueCnanged += new ObserverValueChangedEventHandler(OnObserverValueCnanged);
				}
			}

			public string ColumnName { get {return _ColumnName;} }

			internal IObserver Observer { get {return _Observer;} }

			public string Value 
			{ 
				get 
				{
					if (_Observer == null || _Observer.Value == null) return string.Empty;
					return _Observer.Value.ToString().Trim();;
				}
			}

			public event EventHandler ValueChanged;

			/// <summary>
			/// Re-raises the observer's change as a plain ValueChanged with this provider as
			/// sender, which RowDataProvider uses to find the column.
			/// </summary>
			private void OnObserverValueCnanged(IObserver sender, CObserverValueChangedEventArgs e)
			{
				EventHandler handler = ValueChanged;
				if (handler != null) handler(this, EventArgs.Empty);
			}
		}

		#endregion

		#region private methods & event handlers

		private void DestroyObservers()
		{
			// The null check covers a control released without ever being initialized.
			if (_ObserversCache != null)
			{
				foreach(IObserver obs in _ObserversCache)
				{
					if (obs is IDisposable)
					{
						(obs as IDisposable).Dispose();
					}
				}
				// The cache stays non-null here; Release sets it to null afterwards.
				_ObserversCache.Clear();
			}
		}

		private void GridRowsCountObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				// Rows are rebuilt only when the count actually changed.
				_iNumberOfRows = Convert.ToInt32(e.NewValue);
				UpdateGridRowsVisibility();
			}
		}

		private void GridCaptionObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) && e.NewValue is string)
			{
				_groupBox.Text = (string)e.NewValue;
			}
		}

		private void ColumnHeaderTextObserver_ValueChanged(IObserver sender, CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue) && e.NewValue is string)
			{
				// Strips the device suffix: "var_ack_count_1" loses one character and becomes
				// "var_ack_count_", the column's MappingName. The style is looked up by that name
				// in the only table style added.
				string strColumnName = e.DDIdentifier.Substring(0, e.DDIdentifier.Length - _ciFirstDeviceRowOffset.ToString().Length);
				_dataGrid.TableStyles[0].GridColumnStyles[strColumnName].HeaderText = (string)e.NewValue;
			}
		}

		#endregion
	}
}
