/*
 * Shows a neighbor table as a read-only DataGrid inside a GroupBox, filled from observers that the
 * view container's ObserverManager supplies. The three-argument Initialize first runs
 * base.Initialize and then CreateObservers, which watches the caption, the neighbor count and each
 * column's header text. When the count changes, UpdateGridRowsVisibility grows the DataTable,
 * marks rows visible and gives each counted row a RowDataProvider; its CellDataProvider observers
 * then push trimmed values into the cells. Release disposes every cached observer. CEnumTextBox is
 * a separate TextBox that shows the string mapped to an integer key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
// SDKTYPELIBLib
using SDKTYPELIBLib;
// ZenbeFen classes
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Interface;
using GFControls = ZenbeFen.GenericUI.Framework.Controls;
using Obs = ZenbeFen.GenericUI.Framework.Observation;
using System.Data;
using System.Collections;

namespace VALVABEX
{
	public class CCustomWirelessHealthStatus : GFControls.CModuleControl, IMenuElement, GFControls.ICustomControlLayout
	{
		#region Layout constants
		/// <summary>
		/// Lower limit on the grid height computed in CalcPrefferedGridSize.
		/// </summary>
		const int _ciTableMinHeight = 190;
		const int _ciFirstDeviceRowOffset = 0;
		/// <summary>
		/// Used as the group box's left inset, as the control's side and bottom padding, and as the
		/// multiplier for the 3D border height in the grid height.
		/// </summary>
		const int _ciBorder = 4;
		const int _ciGridRowHeightOffset = 2;

		/// <summary>
		/// Places the grid inside the group box; the X value is reused as the group box's bottom
		/// margin.
		/// </summary>
		static readonly Point _GridLocationOffset = new Point(8, 16);
		const string _cstrDataTableName = "GridDataTable";
		const int _ciColumnWidth = 100; // pixels width
		/// <summary>
		/// Once more rows than this exist, the grid height stops growing and the grid scrolls.
		/// </summary>
		static readonly int _GridMaxSizeInRows = 10;
		/// <summary>
		/// Even with fewer neighbors, this many rows stay visible (blank when unused).
		/// </summary>
		static readonly int _GridMinSizeInRows = 5;

		#endregion

		/// <summary>
		/// Hidden bool column; the DataView filter shows only rows where it is true.
		/// </summary>
		static readonly string _GridRowVisibleColumnName = "Visible";
		/// <summary>
		/// Hidden column holding the row's RowDataProvider, or DBNull when the row has no
		/// observers.
		/// </summary>
		static readonly string _GridRowDataProviderColumnName = "RowDataProvider";
		static readonly string _GridLabelVariable = "var_wireless_health_status";
		static readonly string _GridRowsCountVariable = "var_total_number_of_neighbors";
		// The neighbor table of command 780; each cell reads the driver's "name_row" (row from 0).
		static readonly string[] _GridColumnVariables = { "var_nickname_of_neighbor_", "var_neighbor_flags_", "var_mean_rsl_",
			"var_number_of_packets_transmitted_to_this_neighbor_", "var_number_of_failed_transmits_", "var_number_of_packets_received_from_this_neighbor_" };

		private DataTable _dataTable = null;
		private DataGrid _dataGrid = null;
		private GroupBox _groupBox = null;

		/// <summary>
		/// Created in CreateObservers; UpdateGridRowsVisibility adds and removes per-cell observers
		/// here, so it must exist before the row count rises above zero.
		/// </summary>
		private Obs.CObserverCollection _ObserversCache = null;
		private GFControls.CDeviceParameterLayoutInfo _LayoutInfo = null;
		/// <summary>
		/// Neighbor count last received from the count observer; it starts at 0, which gives the
		/// minimum layout.
		/// </summary>
		private int _iNumberOfRows = 0;

		#region Constructor/Destructor
		/// <summary>
		/// Builds the grid, sizes it and wraps it in the group box; because _iNumberOfRows is still
		/// 0, the initial sizes are for five visible rows.
		/// </summary>
		public CCustomWirelessHealthStatus()
			: base()
		{
			_groupBox = new GroupBox();
			_dataGrid = new DataGrid();

			_groupBox.SuspendLayout();
			this.SuspendLayout();

			InitDataGrid();

			// Set locations/sizes
			_dataGrid.Location = _GridLocationOffset;
			// With 0 rows this is sized for six rows: five data rows plus the header.
			_dataGrid.Size = CalcPrefferedGridSize();
			_dataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			// The group box sits at the top edge and is inset from the left by _ciBorder.
			_groupBox.Location = new Point(CCustomWirelessHealthStatus._ciBorder, _ciFirstDeviceRowOffset);
			_groupBox.Size = CalcPrefferedGroupBoxSize();
			_groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			// Final building
			_groupBox.Controls.Add(_dataGrid);
			base.Size = CalcPrefferedControlSize();
			base.Controls.Add(_groupBox);

			_groupBox.ResumeLayout(false);
			base.ResumeLayout(false);

			// Layout
			_LayoutInfo = new GFControls.CDeviceParameterLayoutInfo(this);
		}

		/// <summary>
		/// Observers are disposed before the base release so that none outlive the control.
		/// </summary>
		protected override void Release(bool disposing)
		{
			DestroyObservers();

			_ObserversCache = null;

			base.Release (disposing);   // Releases the COM object.
		}
		#endregion Constructor/Destructor

		#region COM registration
		/// <summary>
		/// Adds the Control, MiscStatus, TypeLib and Version entries under the class's CLSID key,
		/// which is opened writable and is expected to exist already.
		/// </summary>
		[ComRegisterFunction()]
		private static void ComRegister( Type t )
		{
			string strKeyName = @"CLSID\" + t.GUID.ToString("B");
			RegistryKey rkCLSIDOfControl = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strKeyName, true);
			try
			{
				rkCLSIDOfControl.CreateSubKey("Control").Close();
				using(RegistryKey rkSubKey = rkCLSIDOfControl.CreateSubKey("MiscStatus"))
				{
					rkSubKey.SetValue("", "131457");
				}
				using(RegistryKey rkSubKey = rkCLSIDOfControl.CreateSubKey("TypeLib"))
				{
					// Points the control at the type library generated for its assembly.
					Guid guid = System.Runtime.InteropServices.Marshal.GetTypeLibGuidForAssembly(t.Assembly);
					rkSubKey.SetValue("", guid.ToString("B"));
				}
				using(Microsoft.Win32.RegistryKey rkSubKey = rkCLSIDOfControl.CreateSubKey("Version"))
				{
					Version version = t.Assembly.GetName().Version;
					string strVersion = string.Format("{0}.{1}", version.Major, version.Minor);
					// A zero version is written as 1.0.
					if (strVersion == "0.0")
						strVersion = "1.0";
					rkSubKey.SetValue("", strVersion);
				}
			}
			finally
			{
				if ( rkCLSIDOfControl != null )
					rkCLSIDOfControl.Dispose();
			}
		}

		/// <summary>
		/// Removes the whole CLSID key, including the subkeys added by ComRegister.
		/// </summary>
		[ComUnregisterFunction()]
		private static void ComUnregister( Type t )
		{
			string strKeyName = @"CLSID\" + t.GUID.ToString("B");
			Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(strKeyName);
		}
		#endregion COM registration

		#region IMenuElement Members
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
		/// The init string is ignored; the call forwards to the three-argument overload.
		/// </summary>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
		{
			((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
		}

		/// <summary>
		/// This is the only overload that creates observers; it runs the two-argument overload
		/// first so ViewContainer is set before CreateObservers uses it.
		/// </summary>
		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
		{
			_strParentMenuName = strParentMenuName;
			((IMenuElement)this).Initialize(pViewContainer, strParameterName);
			CreateObservers();
		}

		void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
		{
			base.Initialize(pViewContainer);
		}

		private string _strEditDisplayName = string.Empty;
		private int _iHandlingByEditDisplay = 0;
		private string _strParentMenuName = string.Empty;
		#endregion IMenuElement Members

		#region ICustomControlLayout Members

		/// <summary>
		/// Subscriptions are discarded and no layout change is ever raised; PerformElementsLayout
		/// likewise does nothing.
		/// </summary>
		public event GFControls.DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged { add {} remove {} }
		public void PerformElementsLayout() {}
		public GFControls.CDeviceParameterLayoutInfo LayoutInfo { get { return _LayoutInfo; } }

		#endregion ICustomControlLayout Members

		#region -=[ Local functions ]=-

		#region -=[ Grid ]=-

		/// <summary>
		/// Builds the DataTable with six text columns named after the variable prefixes, plus the
		/// Visible and RowDataProvider columns. It binds a filtered view and adds text styles for
		/// the six data columns only.
		/// </summary>
		private void InitDataGrid()
		{
			((System.ComponentModel.ISupportInitialize)(_dataGrid)).BeginInit();

			_dataTable = new DataTable(CCustomWirelessHealthStatus._cstrDataTableName);

			foreach(string strColumn in CCustomWirelessHealthStatus._GridColumnVariables)
			{
				_dataTable.Columns.Add(new DataColumn(strColumn));
			}

			// Add hidden columns
			DataColumn columnVisible = new DataColumn(CCustomWirelessHealthStatus._GridRowVisibleColumnName);
			columnVisible.DataType = typeof(bool);
			_dataTable.Columns.Add(columnVisible);

			DataColumn columnRowDataProvider = new DataColumn(CCustomWirelessHealthStatus._GridRowDataProviderColumnName);
			columnRowDataProvider.DataType = typeof(RowDataProvider);
			_dataTable.Columns.Add(columnRowDataProvider);

			// Add first row
			_dataTable.Rows.Add(_dataTable.NewRow());
			UpdateGridRowsVisibility();

			// Shows only rows with Visible = true; AcceptChanges leaves rows Unchanged, so they
			// fall under CurrentRows.
			DataView dataView = new DataView(_dataTable,
				string.Format( "{0} = true", CCustomWirelessHealthStatus._GridRowVisibleColumnName ), // rowFilter
				string.Empty, // sort
				DataViewRowState.Added |
				DataViewRowState.CurrentRows |
				DataViewRowState.ModifiedCurrent );
			// Users cannot add or delete rows; rows change only through UpdateGridRowsVisibility.
			dataView.AllowNew = false;
			dataView.AllowDelete = false;
			_dataGrid.DataSource = dataView;
			_dataGrid.CaptionVisible = false; // because we use groupbox

			DataGridTableStyle dataGridColumnStyle = new DataGridTableStyle();
			// The style applies through the table name; the grid later looks it up as
			// TableStyles[0].
			dataGridColumnStyle.MappingName = _dataTable.TableName;
			dataGridColumnStyle.AllowSorting = false;
			dataGridColumnStyle.RowHeadersVisible = false;

			foreach(DataColumn column in _dataTable.Columns)
			{
				// The two hidden columns get no column style, so they never appear in the grid.
				if ( column.ColumnName != CCustomWirelessHealthStatus._GridRowVisibleColumnName &&
					column.ColumnName != CCustomWirelessHealthStatus._GridRowDataProviderColumnName
					)
				{
					DataGridTextBoxColumn gridTextBoxColumn = new DataGridTextBoxColumn();
					gridTextBoxColumn.MappingName = column.ColumnName;
					// Headers start as the variable prefixes until
					// ColumnHeaderTextObserver_ValueChanged replaces them.
					gridTextBoxColumn.HeaderText = gridTextBoxColumn.MappingName;
					gridTextBoxColumn.ReadOnly = true;
					gridTextBoxColumn.Width = CCustomWirelessHealthStatus._ciColumnWidth;

					dataGridColumnStyle.GridColumnStyles.Add(gridTextBoxColumn);
				}
			}
			_dataGrid.TableStyles.Add(dataGridColumnStyle);

			((System.ComponentModel.ISupportInitialize)(_dataGrid)).EndInit();
		}

		/// <summary>
		/// Walks max(count, table rows) rows and never removes any, so the table only grows. Rows
		/// below the count get observers, rows beyond it lose them, and visibility is irow &lt;
		/// max(count, 5). Example: the count goes from 8 to 3, so rows 3–7 are released and blanked
		/// and rows 5–7 are hidden.
		/// </summary>
		private void UpdateGridRowsVisibility()
		{
			int iMaxRows = Math.Max(_iNumberOfRows, _dataTable.Rows.Count);
			int iVisibleRows = Math.Max(_iNumberOfRows, _GridMinSizeInRows);
			for(int irow = 0; irow < iMaxRows; irow++)
			{
				// Rows are appended in index order, so the index equals Rows.Count exactly when a
				// new row is needed.
				if (irow == _dataTable.Rows.Count) // because DataTable.Rows can be empty
				{
					_dataTable.Rows.Add(_dataTable.NewRow());
				}

				bool bVisible = irow < iVisibleRows;
				DataRow row = _dataTable.Rows[irow];
				row[CCustomWirelessHealthStatus._GridRowVisibleColumnName] = bVisible;
				if( irow < _iNumberOfRows )
				{
					if (row.IsNull(CCustomWirelessHealthStatus._GridRowDataProviderColumnName))
					{
						ArrayList columnsDataProviders = new ArrayList();
						foreach( string strColumnName in CCustomWirelessHealthStatus._GridColumnVariables )
						{
							// Cell identifier is prefix plus row index, e.g. "var_mean_rsl_2" for
							// the third row.
							string strDDIdentifier = strColumnName + irow.ToString();
							Obs.IObserver observer = ViewContainer.ObserverManager.GetObserver(
								ViewContainer.SdkAccessType,
								strDDIdentifier,
								enumSDKStdAttributeObserver.eSDK_VALUE,
								true);
							_ObserversCache.Add(observer);

							CCustomWirelessHealthStatus.CellDataProvider dataProvider = new CCustomWirelessHealthStatus.CellDataProvider(strColumnName, observer);
							columnsDataProviders.Add( dataProvider );
						}
						// The RowDataProvider constructor subscribes to each cell and writes its
						// current value into the row right away.
						row[CCustomWirelessHealthStatus._GridRowDataProviderColumnName] = new RowDataProvider(row,
							(CellDataProvider[])columnsDataProviders.ToArray(typeof(CellDataProvider)));
					}
				}
				else if (!row.IsNull(CCustomWirelessHealthStatus._GridRowDataProviderColumnName))
				{
					// Invisible row - destroy resources.
					RowDataProvider rowDataProvider = row[CCustomWirelessHealthStatus._GridRowDataProviderColumnName] as RowDataProvider;
					if (rowDataProvider != null)
					{
						foreach(CellDataProvider columnDataProvider in rowDataProvider.CellDataProviders)
						{
							// Removing the observer from the cache before disposing it keeps
							// DestroyObservers from disposing it a second time.
							_ObserversCache.Remove(columnDataProvider.Observer);
							if (columnDataProvider.Observer is IDisposable)
								((IDisposable)columnDataProvider.Observer).Dispose();
						}
					}

					row[CCustomWirelessHealthStatus._GridRowDataProviderColumnName] = DBNull.Value;
				}

				// Any row without a provider, whether fresh, hidden or spare, shows empty strings
				// instead of stale or null values.
				if (row.IsNull(CCustomWirelessHealthStatus._GridRowDataProviderColumnName))
				{
					foreach( string strColumnName in CCustomWirelessHealthStatus._GridColumnVariables )
					{
						row[strColumnName] = string.Empty;
					}
				}
			}

			// Commits the edits so every row stays Unchanged and matches the view's row-state
			// filter.
			_dataTable.AcceptChanges();

			// Control resize
			base.Size = CalcPrefferedControlSize();
		}

		/// <summary>
		/// Example: count 0 gives 5 visible rows, so 6 rows are shown and there is no scrollbar.
		/// Count 12 gives min(12,10)+1 = 11 shown rows and a scrollbar, since 12 ≥ 11. Count 10
		/// also shows 11 rows, but with no scrollbar.
		/// </summary>
		private Size CalcPrefferedGridSize()
		{
			int iVisibleRows = Math.Max(_iNumberOfRows, _GridMinSizeInRows);
			int iShowedRowsInGrid = Math.Min(iVisibleRows, CCustomWirelessHealthStatus._GridMaxSizeInRows) + 1; // +1 for header
			bool bShowVertScrollBar = _iNumberOfRows >= iShowedRowsInGrid;

			int cx = (bShowVertScrollBar ?  SystemInformation.VerticalScrollBarWidth : 0);
			// Height covers each shown row plus the row spacing offset and four 3D borders, then
			// is raised to at least _ciTableMinHeight.
			int cy = (_dataGrid.PreferredRowHeight + CCustomWirelessHealthStatus._ciGridRowHeightOffset) * iShowedRowsInGrid +
					SystemInformation.Border3DSize.Height * CCustomWirelessHealthStatus._ciBorder - 1;
			// Width fits six 100-pixel columns plus two 3D borders and any scrollbar.
			cx += CCustomWirelessHealthStatus._GridColumnVariables.Length * CCustomWirelessHealthStatus._ciColumnWidth + SystemInformation.Border3DSize.Width * 2;

			// Check minimal table height
			if (cy < CCustomWirelessHealthStatus._ciTableMinHeight)
				cy = CCustomWirelessHealthStatus._ciTableMinHeight;

			return new System.Drawing.Size(cx, cy);
		}

		/// <summary>
		/// Adds 8 pixels on each side horizontally, 16 above the grid and 8 below it.
		/// </summary>
		private Size CalcPrefferedGroupBoxSize()
		{
			System.Drawing.Size gridSize = CalcPrefferedGridSize ();
			return new System.Drawing.Size(gridSize.Width  + CCustomWirelessHealthStatus._GridLocationOffset.X * 2,
				gridSize.Height + CCustomWirelessHealthStatus._GridLocationOffset.Y + CCustomWirelessHealthStatus._GridLocationOffset.X);
		}

		/// <summary>
		/// Adds _ciBorder on both sides but only at the bottom, since the group box sits at y = 0.
		/// </summary>
		private Size CalcPrefferedControlSize()
		{
			System.Drawing.Size gbSize = CalcPrefferedGroupBoxSize ();
			return new System.Drawing.Size(gbSize.Width  + CCustomWirelessHealthStatus._ciBorder * 2,
				gbSize.Height + CCustomWirelessHealthStatus._ciBorder);
		}

		/// <summary>
		/// Starts a fresh cache holding the caption observer, the row-count observer and one
		/// header-text observer per column.
		/// </summary>
		private void CreateObservers()
		{
			_ObserversCache = new Obs.CObserverCollection();

			// Add table observers
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(
				ViewContainer.SdkAccessType,
				CCustomWirelessHealthStatus._GridLabelVariable,
				enumSDKStdAttributeObserver.eSDK_TEXT,
				new Obs.ObserverValueChangedEventHandler(GridCaptionObserver_ValueChanged)
				));
			_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(
				ViewContainer.SdkAccessType,
				CCustomWirelessHealthStatus._GridRowsCountVariable,
				enumSDKStdAttributeObserver.eSDK_VALUE,
				new Obs.ObserverValueChangedEventHandler(GridRowsCountObserver_ValueChanged)
				));

			// Add columns header's observers.
			foreach( string strDDIdentifierBody in CCustomWirelessHealthStatus._GridColumnVariables )
			{
				// Appending the int 0 gives the row-0 identifier, e.g. "var_mean_rsl_0", whose
				// text serves as the column header.
				string strColumnHeaderDDIdentifier = strDDIdentifierBody + 0;
				_ObserversCache.Add(ViewContainer.ObserverManager.GetObserver(
					ViewContainer.SdkAccessType,
					strColumnHeaderDDIdentifier,
					enumSDKStdAttributeObserver.eSDK_TEXT,
					new Obs.ObserverValueChangedEventHandler(ColumnHeaderTextObserver_ValueChanged)
					));
			}
		}

		/// <summary>
		/// Disposes and clears the cached observers; RowDataProvider objects remain in the table
		/// rows.
		/// </summary>
		private void DestroyObservers()
		{
			if (_ObserversCache != null)
			{
				foreach(Obs.IObserver observer in _ObserversCache)
				{
					// Disposing
					if (observer is IDisposable)
						((IDisposable)observer).Dispose();
				}

				_ObserversCache.Clear();
			}
		}
		#endregion -=[ Grid ]=-

		#region -=[ Observers handlers ]=-
		/// <summary>
		/// Acts only on a real change; Convert.ToInt32 turns a null value into 0, which blanks all
		/// rows.
		/// </summary>
		private void GridRowsCountObserver_ValueChanged(Obs.IObserver sender, Obs.CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				_iNumberOfRows = Convert.ToInt32(e.NewValue);
				UpdateGridRowsVisibility();
			}
		}

		/// <summary>
		/// Non-string values are ignored, so the caption keeps its last text.
		/// </summary>
		private void GridCaptionObserver_ValueChanged(Obs.IObserver sender, Obs.CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				if(e.NewValue is string)
				{
					_groupBox.Text = (string)e.NewValue;
				}
			}
		}

		private void ColumnHeaderTextObserver_ValueChanged(Obs.IObserver sender, Obs.CObserverValueChangedEventArgs e)
		{
			if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
			{
				if(e.NewValue is string)
				{
					// Strips the trailing "0" that CreateObservers appended, giving back the
					// prefix that names the column style.
					string strDDIdentifierBody = e.DDIdentifier.Substring(0, e.DDIdentifier.Length - 0.ToString().Length);
					_dataGrid.TableStyles[0].GridColumnStyles[strDDIdentifierBody].HeaderText = (string)e.NewValue;
				}
			}
		}

		#endregion -=[ Observers handlers ]=-

		#endregion

		/// <summary>
		/// Links one DataRow to its cell providers and rewrites the matching cell whenever any of
		/// them reports a change.
		/// </summary>
		private sealed class RowDataProvider
		{
			private readonly CellDataProvider[] _CellDataProviders = null;
			private readonly DataRow _Row;

			public RowDataProvider(DataRow row, CellDataProvider[] cellDataProviders)
			{
				_Row = row;
				_CellDataProviders = cellDataProviders;

				foreach(CellDataProvider dataProvider in cellDataProviders)
				{
					dataProvider.ValueChanged += new System.EventHandler(this.OnCellDataProviderValueChanged);

					UpdateRowByCellData(dataProvider);
				}
			}

			public DataRow Row { get { return _Row; } }
			public CellDataProvider[] CellDataProviders { get { return _CellDataProviders; } }

			private void UpdateRowByCellData(CellDataProvider cellDataProvider)
			{
				if (cellDataProvider != null && this.Row != null)
				{
					this.Row[cellDataProvider.ColumnName] = cellDataProvider.Value;
					// Each cell update is committed at once so the row never leaves the Unchanged
					// state.
					this.Row.AcceptChanges();
				}
			}

			private void OnCellDataProviderValueChanged(object sender, System.EventArgs e)
			{
				UpdateRowByCellData(sender as CellDataProvider);
			}
		}

		/// <summary>
		/// Wraps one observer and re-raises its value changes as a plain EventHandler event, with
		/// no payload; listeners read Value for the new data.
		/// </summary>
		private sealed class CellDataProvider
		{
			private readonly string _ColumnName;
			private readonly Obs.IObserver _Observer;

			public CellDataProvider(string columnName, Obs.IObserver valueObserver)
			{
				_ColumnName = columnName;
				_Observer = valueObserver;

				if (_Observer != null)
				{
					_Observer.ValueCnanged += new ZenbeFen.GenericUI.Framework.Observation.ObserverValueChangedEventHandler(OnObserverValueCnanged);
				}
			}

			public string ColumnName { get { return _ColumnName; } }
			internal Obs.IObserver Observer { get { return _Observer; } }

			public string Value
			{
				get
				{
					// A missing observer or a null value reads as an empty string; otherwise the
					// value's text is trimmed.
					if (_Observer == null || _Observer.Value == null)
						return string.Empty;
					else
						return _Observer.Value.ToString().Trim();
				}
			}

			private event EventHandler _ValueChanged;
			public event EventHandler ValueChanged
			{
				add { _ValueChanged += value; }
				remove { _ValueChanged -= value; }
			}

			private void OnObserverValueCnanged(Obs.IObserver sender, Obs.CObserverValueChangedEventArgs e)
			{
				// Copying the handler first keeps a concurrent unsubscribe from leaving a null
				// delegate between the check and the call.
				EventHandler handler = _ValueChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// TextBox that displays the string registered for an integer key.
	/// </summary>
	public class CEnumTextBox : System.Windows.Forms.TextBox, IKeyValueBox
	{
		private System.Collections.Hashtable _htItems = new System.Collections.Hashtable(10);
		private int _iSelectedKey;
		
		public CEnumTextBox()
		{
		}

		public int SelectedKey
		{
			set
			{
				// An unregistered key makes the Hashtable lookup return null, which is assigned to
				// Text; the key is still stored.
				Text = (string)_htItems[value];
				_iSelectedKey = value;
			}

			get
			{
				return _iSelectedKey;
			}
		}

		public void AddItem(int iKey, string strValue)
		{
			// Hashtable.Add throws on a duplicate key.
			_htItems.Add(iKey, strValue);
		}

		public void ClearItems()
		{
			// Clears the mapping only; Text and the selected key keep their current values.
			_htItems.Clear();
		}
	}
}
