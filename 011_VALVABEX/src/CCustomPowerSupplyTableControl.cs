/*
 * Shows a fixed four-row, ten-column read-only table of field devices and their power-supply
 * figures, built on the base table control. InitDataGrid must run first: it creates _dataTable,
 * which both HandleDeviceData overloads write into. The column-aware overload passes only edits to
 * the five identity columns on to the row overload. That overload reads the raw values from
 * _aGridItemMatrix, looks up names and power-supply data in _IniFileData, and writes text cells,
 * clearing whatever it cannot fill.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;


namespace VALVABEX
{
	public class CCustomPowerSupplyTableControl : CCustomFieldDeviceTableBase
	{
		#region Constants and members
		private const int _ciNumColumns = 10;     
		/// <summary>
		/// One width per DataColumn, in the order the columns are added; InitDataGrid indexes this
		/// array by column position, so it must keep exactly ten entries. The widths sum to 759.
		/// </summary>
		private readonly int [] _ciColumnWidths = new int []
		{ 92,  92,  61,  52,  114,  56,  75,  89,  67,  61};

		/// <summary>
		/// Positions 5 to 9 match the five power-supply DataColumns added after the five identity
		/// columns, so _ciColLeadTime addresses the operating_time_ column.
		/// </summary>
		private const int _ciColStartUpVoltage = 5;
		private const int _ciColStartUpTime = 6;
		private const int _ciColStartUpCurrent = 7;
		private const int _ciColOperatingVoltage = 8;
		private const int _ciColLeadTime = 9;
		private const int _ciControlWidth = 800;

		private const string _cstrDataTableName = "FieldDeviceTable";
		private const string _cstrExpandedDeviceTypeCode = "var_device_type_code_";
		private const string _cstrDeviceId	= "var_device_identification_number_";
		private const string _cstrUniversalCommandRevisionLevel = "var_universal_command_rev_level_supported_";
		private const string _cstrLongTag = "var_tag_";
		private const string _cstrStartupVoltage = "startup_voltage_";
		private const string _cstrStartupTime = "startup_time_";
		private const string _cstrStartupCurrent = "startup_current_";
		private const string _cstrOperatingVoltage = "operating_voltage_";
		private const string _cstrOperatingTime = "operating_time_";
		#endregion
		#region public members
		#endregion

		#region protected members
		/// <summary>
		/// Initializes the data grid by creating the table and adding the table style.
		/// </summary>
		protected override void InitDataGrid()
		{
			_dataTable = new DataTable(_cstrDataTableName);
			_dataTable.Columns.Add(new DataColumn(_cstrManufacturerId));
			_dataTable.Columns.Add(new DataColumn(_cstrExpandedDeviceTypeCode));
			_dataTable.Columns.Add(new DataColumn(_cstrDeviceId));
			_dataTable.Columns.Add(new DataColumn(_cstrUniversalCommandRevisionLevel));
			_dataTable.Columns.Add(new DataColumn(_cstrLongTag));
			_dataTable.Columns.Add(new DataColumn(_cstrStartupVoltage));
			_dataTable.Columns.Add(new DataColumn(_cstrStartupTime));
			_dataTable.Columns.Add(new DataColumn(_cstrStartupCurrent));
			_dataTable.Columns.Add(new DataColumn(_cstrOperatingVoltage));
			_dataTable.Columns.Add(new DataColumn(_cstrOperatingTime));

			
			
			// Only four rows exist, so every row index later passed to HandleDeviceData must be
			// below 4, because each of its paths writes _dataTable.Rows[row].
			for (int iIndex = 0 ; iIndex < 4 ; iIndex++)
			{
				// A one-element array fills only the first column, so for iIndex 2 that cell reads
				// _cstrRowName + "2>" and the other nine stay DBNull until filled.
				_dataTable.Rows.Add(new object [] {_cstrRowName + iIndex + ">"}); 
			}

			DataView dataView = new DataView(_dataTable);
			dataView.AllowNew = false;
			dataView.AllowDelete = false;
			_dataGrid.DataSource = dataView;
			_dataGrid.CaptionVisible = false;
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = _dataTable.TableName;
			style.AllowSorting = false;
			style.RowHeadersVisible = false;
			
			int colIndex = 0;
			foreach (DataColumn dataColumn in _dataTable.Columns)
			{
				DataGridTextBoxColumn dataGridstyle = new DataGridTextBoxColumn();
				dataGridstyle.MappingName = dataColumn.ColumnName;
				// The header shows the raw column name, such as startup_voltage_.
				dataGridstyle.HeaderText = dataGridstyle.MappingName;
				dataGridstyle.ReadOnly = true;
				dataGridstyle.Width = _ciColumnWidths[colIndex++];
				style.GridColumnStyles.Add(dataGridstyle);
			}
			_dataGrid.TableStyles.Add(style);
		}
		protected override int NumColumns
		{
			get { return _ciNumColumns; }
		}
		protected override int ControlWidth
		{
			get { return _ciControlWidth; }
		}
		protected override void HandleDeviceData(int row, int column)
		{
			switch(column)
			{
				case _ciColManufacturer:
				case _ciColDeviceTypeCode:
				case _ciColDeviceId:
				case _ciColHartRevLevel:
				case _ciColLongTag:
                    HandleDeviceData(row);
					break;          
			}
		}
		protected override void HandleDeviceData(int row)
		{
			// A null raw value counts as 0 and sends the row down the clearing path below.
			object manufacturerId = _aGridItemMatrix[_ciColManufacturer, row].Value;
			object expandedDeviceTypeCode = _aGridItemMatrix[_ciColDeviceTypeCode, row].Value;
			UInt32 uiManufacturerId = 0;
			UInt32 uiExpandedDeviceTypeCode = 0;
			if (manufacturerId != null)
			{
				uiManufacturerId = Convert.ToUInt32(manufacturerId);
			}
			if (expandedDeviceTypeCode != null)
			{
				uiExpandedDeviceTypeCode = Convert.ToUInt32(expandedDeviceTypeCode);
			}
			if (uiManufacturerId == 0
				|| uiExpandedDeviceTypeCode == 0
				|| row >= NumberOfSubDevices
				|| ! _aGridItemMatrix[_ciColManufacturer, row].DevicePresent
				)
			{
				// Clears all ten cells of the row, including the first column, which held the row
				// label written by InitDataGrid.
				for (int i = 0 ; i < NumColumns ; i ++)
				{
					_dataTable.Rows[row][i] = string.Empty;
				}
				return;
			}
			_dataTable.Rows[row][_ciColDeviceId] = string.Format(_csFormatDeviceId, 
				Convert.ToUInt32(_aGridItemMatrix[_ciColDeviceId, row].Value));
			_dataTable.Rows[row][_ciColHartRevLevel] = _aGridItemMatrix[_ciColHartRevLevel, row].Value;
			_dataTable.Rows[row][_ciColLongTag] = _aGridItemMatrix[_ciColLongTag, row].Value;

			// Stays true unless a full device record is found, so the five power-supply cells are
			// emptied whenever only partial data is known.
			bool bClearDataTable = true;
			// check, whether uiExpandedDeviceTypeCode points to a valid entry
			string manufacturer  = _IniFileData.Name(uiManufacturerId);
			// An empty name means the manufacturer is not in the INI data, so the raw id and the
			// formatted type code are shown instead.
			if (manufacturer == string.Empty)
			{
				_dataTable.Rows[row][_ciColManufacturer] = _aGridItemMatrix[_ciColManufacturer, row].Value;
				_dataTable.Rows[row][_ciColDeviceTypeCode] = string.Format(
				    _csFormatExpandedDeviceTypeCode, 
					Convert.ToUInt32(_aGridItemMatrix[_ciColDeviceTypeCode, row].Value));
			}
			else
			{
				_dataTable.Rows[row][_ciColManufacturer] = manufacturer;
				IniFile.CIniFileDeviceType deviceData = _IniFileData.DeviceData(uiManufacturerId, uiExpandedDeviceTypeCode);
				if (deviceData == null)
				{
					_dataTable.Rows[row][_ciColDeviceTypeCode] =
						string.Format(_csFormatExpandedDeviceTypeCode, 
						Convert.ToUInt32(_aGridItemMatrix[_ciColDeviceTypeCode, row].Value));
				}
				else
				{
					_dataTable.Rows[row][_ciColDeviceTypeCode] = deviceData.Description;
					// Each value is concatenated with a unit label, so the cell holds text and not
					// a number.
					_dataTable.Rows[row][_ciColStartUpVoltage] = deviceData.StartupVoltage + _strUnitLabelId_V;
					_dataTable.Rows[row][_ciColStartUpTime] = deviceData.StartupTime + _strUnitLabelId_s;
					_dataTable.Rows[row][_ciColStartUpCurrent] = deviceData.StartupCurrent + _strUnitLabel_mA;
					_dataTable.Rows[row][_ciColOperatingVoltage] = deviceData.OperatingVoltage + _strUnitLabelId_V;
					_dataTable.Rows[row][_ciColLeadTime] = deviceData.OperatingTime + _strUnitLabelId_s;

					bClearDataTable = false;
				}
			}
			if (bClearDataTable)
			{
				_dataTable.Rows[row][_ciColStartUpVoltage] = string.Empty;
				_dataTable.Rows[row][_ciColStartUpTime] = string.Empty;
				_dataTable.Rows[row][_ciColStartUpCurrent] = string.Empty;
				_dataTable.Rows[row][_ciColOperatingVoltage] = string.Empty;
				_dataTable.Rows[row][_ciColLeadTime] = string.Empty;
			}			
		}
		#endregion

		#region constructor
		public CCustomPowerSupplyTableControl()
		{
		}
		#endregion
	}
}
