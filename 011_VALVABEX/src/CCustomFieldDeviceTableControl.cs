/*
 * Supplies the six columns of the field device table and fills each row from the cell values the
 * base class observes. A row shows data only when its index is below the detected device count,
 * the device is present, and both manufacturer and device type codes are nonzero. Manufacturer and
 * device type become names when the ini database knows them; otherwise they are shown as numbers.
 */
using System;
using System.Windows.Forms;
using System.Data;
using ZenbeFen.WinForms.Controls;
using SDKTYPELIBLib;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Observation;

namespace VALVABEX {
	public class CCustomFieldDeviceTableControl : CCustomFieldDeviceTableBase {
		#region Declarations
		/// <summary>
		/// A field initializer runs before the base constructor, which calls InitDataGrid, so the
		/// array is ready there. It needs one entry per data table column.
		/// </summary>
		private readonly int[]				_ciColumnWidths = new int[] {115, 148, 56, 53, 145, 84};
		
		private const int					_ciNumColumns = 6;
		private const int				    _ciColShortAddr	= 5;
		/// <summary>
		/// Wider than the 601 pixels the column widths add up to; SetWidth applies this value.
		/// </summary>
		private const int					_ciControlWidth = 650;
		
		private const string			    _cstrDataTableName = "FieldDeviceTable";
		private const string			    _cstrExpandedDeviceTypeCode	= "var_device_type_code_";
		private const string			    _cstrDeviceId			= "var_device_identification_number_";
		private const string			    _cstrUniversalCommandRevisionLevel		= "var_universal_command_rev_level_supported_";
		private const string			    _cstrLongTag			= "var_tag_";
		private const string			    _cstrShortAddr 			    = "var_adrc_short_address_";
		#endregion Declarations

		protected override void InitDataGrid() {
			_dataTable = new DataTable(_cstrDataTableName);
			// Column names double as observed identifier prefixes; the base class appends the
			// one-based row number to each.
			_dataTable.Columns.Add(new DataColumn(_cstrManufacturerId));
			_dataTable.Columns.Add(new DataColumn(_cstrExpandedDeviceTypeCode));
			_dataTable.Columns.Add(new DataColumn(_cstrDeviceId));
			_dataTable.Columns.Add(new DataColumn(_cstrUniversalCommandRevisionLevel));
			_dataTable.Columns.Add(new DataColumn(_cstrLongTag));
			_dataTable.Columns.Add(new DataColumn(_cstrShortAddr));

			for(int iRow = 0; iRow < _ciNumberOfRows; ++iRow) {
				// Fills only the first column, with placeholders "<Manufacturer0>" to
				// "<Manufacturer3>", until HandleDeviceData overwrites or blanks the row.
				_dataTable.Rows.Add(new object[] {_cstrRowName + iRow + ">"});
			}

			DataView objDataView = new DataView(_dataTable);
			// With adding and deleting turned off, the grid keeps exactly the rows created above,
			// which the row indices rely on.
			objDataView.AllowNew = false;
			objDataView.AllowDelete = false;
			_dataGrid.DataSource = objDataView;

			_dataGrid.CaptionVisible = false;

			System.Windows.Forms.DataGridTableStyle objStyleTable = new System.Windows.Forms.DataGridTableStyle();
			objStyleTable.MappingName = _dataTable.TableName;
			objStyleTable.AllowSorting = false;
			objStyleTable.RowHeadersVisible = false;
			int iColumn = 0;
            
			foreach (DataColumn objDataColumn in _dataTable.Columns) {
				DataGridTextBoxColumn objColumn = new DataGridTextBoxColumn();

				objColumn.MappingName	= objDataColumn.ColumnName;
				// The header starts as the identifier prefix and is replaced when the header text
				// observer delivers a label.
				objColumn.HeaderText	= objColumn.MappingName;
				objColumn.ReadOnly	= true;
				objColumn.Width = _ciColumnWidths[iColumn++];

				objStyleTable.GridColumnStyles.Add(objColumn);
			}
			_dataGrid.TableStyles.Add(objStyleTable);
		}
		protected override int NumColumns {
			get {
				return _ciNumColumns;
			}
		}
		
		protected override int ControlWidth {
			get {
				return _ciControlWidth;
			}
		}
		
		protected override void HandleDeviceData(int row, int column) {
			// Any of the six columns recomputes the whole row, because the manufacturer and type
			// codes decide what every cell shows.
			switch(column) {
			default:
				break;
			case _ciColManufacturer:
			case _ciColDeviceTypeCode:
			case _ciColDeviceId:
			case _ciColHartRevLevel:
			case _ciColLongTag:
			case _ciColShortAddr:
				HandleDeviceData(row);
				break;
			}
		}

		protected override void HandleDeviceData(int row) {
			object oManufacturerId = _aGridItemMatrix[_ciColManufacturer, row].Value;
			object oDeviceTypeCode = _aGridItemMatrix[_ciColDeviceTypeCode, row].Value;
		    uint iManufacturerId = 0;
            uint iDeviceTypeCode = 0;

			// A missing value stays 0, which blanks the row below.
			if(oManufacturerId != null)
				iManufacturerId = Convert.ToUInt32(oManufacturerId);
			if(oDeviceTypeCode != null)
				iDeviceTypeCode = Convert.ToUInt32(oDeviceTypeCode);

			// Blanks all six cells when any condition holds. For example, with two devices
			// detected, row 2 is cleared even if it holds codes.
			if(iManufacturerId == 0 || iDeviceTypeCode == 0 || row >= NumberOfSubDevices || !_aGridItemMatrix[_ciColManufacturer, row].DevicePresent) {
				for(int iDataTableColumn = 0; iDataTableColumn < NumColumns; ++iDataTableColumn) {
					_dataTable.Rows[row][iDataTableColumn] = String.Empty;
				}
				return;
			}
			
			// Device ID, revision level and Long Tag
			_dataTable.Rows[row][_ciColDeviceId] = string.Format(_csFormatDeviceId, Convert.ToUInt32(_aGridItemMatrix[_ciColDeviceId, row].Value));
			_dataTable.Rows[row][_ciColHartRevLevel] = _aGridItemMatrix[_ciColHartRevLevel, row].Value;
			_dataTable.Rows[row][_ciColLongTag] = _aGridItemMatrix[_ciColLongTag, row].Value;
			// Short Address
			_dataTable.Rows[row][_ciColShortAddr] = _aGridItemMatrix[_ciColShortAddr, row].Value;

			// An empty name means the manufacturer is unknown to the ini database, so the raw id
			// and the type code are shown instead.
			string strManufacturerName = _IniFileData.Name(iManufacturerId);
			// Manufacturer and Expanded Device Type Code
			if(strManufacturerName == string.Empty) {
				_dataTable.Rows[row][_ciColManufacturer] = _aGridItemMatrix[_ciColManufacturer, row].Value;
				// Four hex digits, so a type code of 26 shows as "0x001a".
				_dataTable.Rows[row][_ciColDeviceTypeCode] = string.Format(_csFormatExpandedDeviceTypeCode, Convert.ToUInt32(_aGridItemMatrix[_ciColDeviceTypeCode, row].Value));
			} else {
				_dataTable.Rows[row][_ciColManufacturer] = strManufacturerName;
				IniFile.CIniFileDeviceType objIniFileDeviceType = _IniFileData.DeviceData(iManufacturerId, iDeviceTypeCode);
				// A known manufacturer with an unknown device type still shows the name, with the
				// type code in hex.
				if(objIniFileDeviceType == null) {
					_dataTable.Rows[row][_ciColDeviceTypeCode] = string.Format(_csFormatExpandedDeviceTypeCode, Convert.ToUInt32(_aGridItemMatrix[_ciColDeviceTypeCode, row].Value));
				} else {
					_dataTable.Rows[row][_ciColDeviceTypeCode] = objIniFileDeviceType.Description;
				}
			}
		}
	}
}
