using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace VALVABEX 
{
	/// <summary>
	/// Grid built from Columns and Rows: each column becomes a panel docked left, holding a header
	/// label followed by one cell control per row, with a splitter paired to every panel. Fill
	/// Columns and Rows before calling Initialize.
	/// </summary>
	public class CCustomGrid : System.Windows.Forms.UserControl
	{
		#region Constants
		const int _ciWidthOffset = 100;
		const int _ciLabelFontHeightFactor = 2;
		const int _ciLabelFontHeightOffset = 4;
		const int _ciControlFontHeightOffset = 8;
		const int _ciColumnsCountFactor = 2;
		#endregion

		#region Read-only members
		private CColumnCollection _columns = new CColumnCollection();
		public CColumnCollection Columns
		{
			get { return _columns; }
		}
		private ArrayList _rows = new ArrayList();
		public ArrayList Rows
		{
			get { return _rows; }
		}
		private CCellCollection _cells;
		public CCellCollection Cells
		{
			get { return _cells; }
		}
		#endregion

		#region Nested types
		public enum ColumnType
		{
			String,
			UInt32,
			Float32,
			Enum,
			EnumTextBox,
			BitEnum
		}

		public class CColumn 
		{
			private string _strName;
			public string Name
			{
				get { return _strName; }
			}
			private ColumnType _eType;
			public ColumnType Type
			{
				get { return _eType; }
			}
			private bool _bReadOnly;
			public bool ReadOnly
			{
				get { return _bReadOnly; }
			}
			public CColumn(
				string strName,
				ColumnType eType)
			{
				_strName = strName;
				_eType = eType;
				_bReadOnly = false;
			}
			public CColumn(
				string strName,
				ColumnType eType,
				bool bReadOnly)
			{
				_strName = strName;
				_eType = eType;
				_bReadOnly = bReadOnly;
			}
		}
		public class CColumnCollection
		{
			ArrayList _columns = new ArrayList();
			public CColumn this[int index]
			{
				get { return (CColumn)_columns[index]; }
			}
			public int Count
			{
				get { return _columns.Count; }
			}
			public void Add(CColumn column)
			{
				_columns.Add(column);
			}
			public IEnumerator GetEnumerator()
			{
				return _columns.GetEnumerator();
			}
		}
 
		public class CCellCollection : IEnumerable 
		{
			Control.ControlCollection _controls;
			public CCellCollection(Control.ControlCollection controls)
			{
				_controls = controls;
			}
			public IEnumerator GetEnumerator()
			{
				return new CCellEnumerator(_controls);
			}
		}
		
		private class CCellEnumerator : IEnumerator
		{
			IEnumerator _cellEnumerator;
			IEnumerator _panelEnumerator;
			public CCellEnumerator(Control.ControlCollection controls)
			{
				_panelEnumerator = controls.GetEnumerator();
				// skip the first splitter
				_panelEnumerator.MoveNext();
				// the first valid control is always the control after the 
				// first splitter
				_panelEnumerator.MoveNext();
				// Controls holds splitter/panel pairs in the order added, so index 1 is the first
				// panel; a grid with no columns makes this cast fail.
				_cellEnumerator = ((Panel)_panelEnumerator.Current).Controls.GetEnumerator();
				// there is no move next for the first control, because it is 
				// always a label
				_cellEnumerator.MoveNext();
			}

			public object Current
			{
				get { return _cellEnumerator.Current; }
			}

			/// <summary>
			/// Cells yield only the cell controls of each panel, never the header label or the
			/// splitters; Current before the first MoveNext is already the first cell.
			/// </summary>
			public bool MoveNext()
			{
				bool bResult = true;
				if (!_cellEnumerator.MoveNext())
				{
					// if the panel is at the end, try to move to a new one
					_panelEnumerator.MoveNext();
					if (!_panelEnumerator.MoveNext())
					{
						// if the last panel was reached, return false because the 
						// iteration is over
						bResult = false;
					}
					else 
					{
						// set a new control enumerator for the new panel
						_cellEnumerator = ((Panel)_panelEnumerator.Current).Controls.GetEnumerator();
						// move the enumerator to the first valid control, because
						// a move next for the first control is not allowed.
						_cellEnumerator.MoveNext();
						// The first MoveNext lands on the header label, the second on the first
						// cell; a panel with no rows leaves Current past the end.
						_cellEnumerator.MoveNext();
					}
				}
				return bResult;
			}

			public void Reset()
			{
				// Cells can be enumerated only once per enumerator; take a new enumerator from
				// Cells to iterate again.
				throw new NotImplementedException("IEnumerator.Reset not implemented");
			}
		}

		public struct GridItem
		{
			int _iColumn;
			public int Column
			{
				get { return _iColumn; }
			}
			int _iRow;
			public int Row
			{
				get { return _iRow; }
			}
			public GridItem(int iColumn, int iRow)
			{
				_iColumn = iColumn;
				_iRow = iRow;
			}
		}
		#endregion

		#region public members
		public CCustomGrid()
		{
			_cells = new CCellCollection(Controls);
		}
		public void Initialize()
		{
			Initialize(_ciWidthOffset, true);
		}
		public void Initialize(int iWidthOffset, bool bDoubleColumnHeaderHeight)
		{
			int iPreferredWidth = 0;
			// Two controls per column (splitter, panel), so 3 columns give an array of 6.
			Control [] controls = new Control[Columns.Count * _ciColumnsCountFactor];
			// iterate through all columns and add splitter instances to the left
			// side of the panels to visually separate the columns from each other
			// every column is inside a panel.
			for (int i = 0 ; i < controls.Length ; i += _ciColumnsCountFactor)
			{
				int iHeight = 0; // track the maximum height of the panel
				// Columns are processed from last to first because AddRange with Dock Left stacks
				// later-added docked controls on the left; with 3 columns, i = 0, 2, 4 gives
				// iColumn = 2, 1, 0, so column 0 shows leftmost.
				int iColumn = (Columns.Count - 1) - i/2;
				int iRow = 0; // track the row for the grid items
				// create a new splitter
				controls[i] = new Splitter();
				// create the header label of the column
				Label lblColumnHeader = new Label();
				lblColumnHeader.Text = Columns[iColumn].Name;
				// the label has a double height if bDoubleColumnHeaderHeight 
				// is true. This is used for columns which contain controls, which
				// have two lines of label texts. For instance, power supply 
				// parameter tables use such controls.
				if (bDoubleColumnHeaderHeight)
				{
					lblColumnHeader.Height = lblColumnHeader.Font.Height * _ciLabelFontHeightFactor +
						_ciLabelFontHeightOffset;
				}
				// anchor the control to the top, left and right, because the panels in which it is 
				// contained will be resized
				lblColumnHeader.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
				// create the panel containing the column controls
				Panel panel = new Panel();
				// make the panel fill the parent's client area vertically
				panel.Dock = DockStyle.Left;
				// give the panel the width of the column based on the header label
				panel.Width = lblColumnHeader.Width; 
				// add the header to the panel
				panel.Controls.Add(lblColumnHeader);
				// increment the height of the panel (split into more than one line)
				iHeight += lblColumnHeader.Height;

				// add controls for all rows of the current column
				for (int iCellIndex = 0 ; iCellIndex < Rows.Count ; iCellIndex++)
				{
					// create the control by the type defined for the column
					Control control = CreateControl(Columns[iColumn].Type);
					// gray the control, if it is ReadOnly
					control.Enabled = !Columns[iColumn].ReadOnly;
					// place the contral next to the last control
					control.Location = new Point(0, iHeight);
					// width is equal to the panel's width
					control.Width = panel.Width; 
					// anchor to the top, left and right, because the control space will change
					control.Anchor = AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
					// set the height to the control font height, because the maximum
					// height must be known for the total panel space
					int iControlHeight = control.Font.Height + _ciControlFontHeightOffset;
					// Cell heights are fixed here so the panel height can be summed up front; each
					// cell is followed by a 1 pixel gap.
					control.Height = iControlHeight;
					// set the column and row information in the control tag
					control.Tag = new GridItem(iColumn, iRow++);
					// add the control
					panel.Controls.Add(control);
					// also increment the panel height because user space is needed for the control
					iHeight += iControlHeight + 1;// plus one is to add a separator between controls
				}
				// set the panel height to the amount needed for the control set
				panel.Height = iHeight;
				// add the panel to the controls array
				controls[i + 1] = panel;
			
				// accumulate the total width of panels and splitters
				iPreferredWidth += panel.Width + controls[i].Width;
			}
			// make the main control scrollable, if more space is needed

			AutoScroll = true;
			// the scroll area is equal to the height of the last column panel
			AutoScrollMinSize = new Size(0, controls[controls.Length - 1].Height);

			// add the newly created controls to the control
			Controls.AddRange(controls);
		}

		private Control GetControl(int iColumn, int iRow)
		{
			Control control = null;
			// compute the index of the panel of the column
			int iControlIndex = Controls.Count - (iColumn * _ciColumnsCountFactor) - 1;
			if (iControlIndex >= 0 && iControlIndex < Controls.Count)
			{
				// treat the control as a panel
				Panel panel = (Panel)Controls[iControlIndex];
				// get the related control index
				iControlIndex = iRow + 1;// +1 because the first one is the label
				// Out-of-range rows or columns give null rather than throwing, so the typed
				// getters and setters do nothing for them.
				if (iControlIndex >= 0 && iControlIndex < panel.Controls.Count)
				{
					// get the cell control and return
					control = panel.Controls[iControlIndex];
				}
			}
			return control;
		}
		public ComboBox GetComboBox(int iColumn, int iRow)
		{
			return GetControl(iColumn, iRow) as ComboBox;
		}
		public IKeyValueBox GetKeyValueBox(int iColumn, int iRow)
		{
			return GetControl(iColumn, iRow) as IKeyValueBox;
		}
		public void SetSelectedKey(int iColumn, int iRow, int iSelectedKey)
		{
			// get the control
			Control control = GetControl(iColumn, iRow);
			if (control != null && control is IKeyValueBox)
			{
				// set the selected key
				((IKeyValueBox)control).SelectedKey = iSelectedKey;
			}
		}
		public TextBox GetTextBox(int iColumn, int iRow)
		{
			return GetControl(iColumn, iRow) as TextBox;
		}
		public void SetText(int iColumn, int iRow, string text)
		{
			TextBox textBox = GetTextBox(iColumn, iRow);
			if (textBox != null)
			{
				textBox.Text = text;
			}
		}

		public Label GetColumnLabel(int iColumn)
		{
			Label label = null;
			// compute the index of the panel of the column
			int iControlIndex = Controls.Count - (iColumn * _ciColumnsCountFactor) - 1;
			if (iControlIndex >= 0 && iControlIndex < Controls.Count)
			{
				// treat the control as a panel
				Panel panel = (Panel)Controls[iControlIndex];
				// get the first item (label)
				label = (Label)panel.Controls[0];
			}
			return label;
		}
		public void SetColumnHeaderText(int iColumn, string text)
		{
			Label label = GetColumnLabel(iColumn);
			if (label != null)
			{
				label.Text = text;
			}
		}
		#endregion
		#region private members
		Control CreateControl(ColumnType eType)
		{
			Control control;

			switch (eType)
			{
				case ColumnType.Enum:
					CKeyValueComboBox comboBox = new CKeyValueComboBox();
					comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
					control = comboBox;
					break;
				case ColumnType.BitEnum:
                    CKeyValueCheckedComboBox checkedComboBox = new CKeyValueCheckedComboBox();
					checkedComboBox.DropDownStyle = ZenbeFen.WinForms.Controls.CheckedComboBoxStyle.DropDownList;
					control = checkedComboBox;
					break;
				case ColumnType.EnumTextBox:
				case ColumnType.String:
				default:
					// UInt32, Float32 and any unlisted type get a plain TextBox; only the two
					// numeric types are right-aligned.
					TextBox textBox = (eType == ColumnType.EnumTextBox)? new CEnumTextBox() : new TextBox();
					textBox.AutoSize = false;
					if (eType == ColumnType.UInt32 || eType == ColumnType.Float32)
						textBox.TextAlign = HorizontalAlignment.Right;
					control = textBox;
					break;
			}

			return control;
		}
		#endregion
	}
}
