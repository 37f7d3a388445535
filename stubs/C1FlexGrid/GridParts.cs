// Stand-in for the commercial grid control C1.Win.C1FlexGrid (not available): rows, columns,
// cell styles and the edit event arguments of the grid, over the WinForms DataGridView.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    /// <summary>
    /// Maps the grid's row, column and cell-style objects onto a DataGridView. The indexers of
    /// RowCollection and ColumnCollection build a new Row or Column wrapper on each access, so
    /// anything a row keeps beyond its cells goes into a RowData object held in the
    /// DataGridViewRow's Tag. Setting a style hands its DataGridViewCellStyle to the row or column.
    /// A CellStyle's Font falls back to the grid's default cell style and then to the grid's own
    /// font. Setting Rows.Count removes rows from the end or adds them through Add, which shows the
    /// captions when it adds the first row.
    /// </summary>
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RowColEventArgs : EventArgs
    {
        private readonly int _iRow;
        private readonly int _iCol;

        public RowColEventArgs(int iRow, int iCol)
        {
            _iRow = iRow;
            _iCol = iCol;
        }

        public int Row
        {
            get { return _iRow; }
        }

        public int Col
        {
            get { return _iCol; }
        }
    }

    /// <summary>
    /// A named cell style; a style without its own font shows the grid's font.
    /// </summary>
    public class CellStyle
    {
        private readonly C1FlexGrid _grid;
        internal readonly DataGridViewCellStyle Inner;

        internal CellStyle(C1FlexGrid grid, DataGridViewCellStyle inner)
        {
            _grid = grid;
            Inner = inner;
        }

        public Font Font
        {
            get { return Inner.Font ?? _grid.DefaultCellStyle.Font ?? _grid.Font; }
        }
    }

    public class CellStyleCollection
    {
        private readonly Dictionary<string, CellStyle> _dictStyles = new Dictionary<string, CellStyle>();

        public CellStyle this[string strName]
        {
            get
            {
                CellStyle style;
                return _dictStyles.TryGetValue(strName, out style) ? style : null;
            }
        }

        internal void Set(string strName, CellStyle style)
        {
            _dictStyles[strName] = style;
        }
    }

    /// <summary>
    /// Where the tree lines of outline rows would go; the grids that use it have no outline rows.
    /// </summary>
    public class GridTree
    {
        private int _iColumn;
        private int _iIndent;

        public int Column
        {
            get { return _iColumn; }
            set { _iColumn = value; }
        }

        public int Indent
        {
            get { return _iIndent; }
            set { _iIndent = value; }
        }
    }

    /// <summary>
    /// What a grid row carries besides its cells (kept in the DataGridViewRow's Tag).
    /// </summary>
    internal class RowData
    {
        public object UserData;
        public Control Editor;
    }

    public class Row
    {
        private readonly C1FlexGrid _grid;
        private readonly DataGridViewRow _row;

        internal Row(C1FlexGrid grid, DataGridViewRow row)
        {
            _grid = grid;
            _row = row;
        }

        private RowData Data
        {
            get
            {
                if (_row.Tag == null)
                {
                    _row.Tag = new RowData();
                }
                return (RowData)_row.Tag;
            }
        }

        public CellStyle Style
        {
            get { return new CellStyle(_grid, _row.DefaultCellStyle); }
            set { _row.DefaultCellStyle = value.Inner; }
        }

        public int Height
        {
            get { return _row.Height; }
            set { _row.Height = value; }
        }

        public object UserData
        {
            get { return Data.UserData; }
            set { Data.UserData = value; }
        }

        /// <summary>
        /// The control that edits the cells of this row in place of the grid's own text box.
        /// </summary>
        public Control Editor
        {
            get { return Data.Editor; }
            set
            {
                Data.Editor = value;
                _grid.AttachEditor(value);
            }
        }
    }

    /// <summary>
    /// The grid's rows; row 0 shows the column captions.
    /// </summary>
    public class RowCollection
    {
        private readonly C1FlexGrid _grid;

        internal RowCollection(C1FlexGrid grid)
        {
            _grid = grid;
        }

        public int Count
        {
            get { return _grid.GridRows.Count; }
            set
            {
                while (_grid.GridRows.Count > value)
                {
                    Remove(_grid.GridRows.Count - 1);
                }
                while (_grid.GridRows.Count < value)
                {
                    Add();
                }
            }
        }

        /// <summary>
        /// Height of new rows.
        /// </summary>
        public int DefaultSize
        {
            get { return _grid.RowTemplate.Height; }
            set { _grid.RowTemplate.Height = value; }
        }

        public Row this[int index]
        {
            get { return new Row(_grid, _grid.GridRows[index]); }
        }

        public Row Add()
        {
            int index = _grid.GridRows.Add();
            if (index == 0)
            {
                _grid.ShowCaptions();
            }
            return this[index];
        }

        public void Remove(int index)
        {
            _grid.GridRows.RemoveAt(index);
        }
    }

    public class Column
    {
        private readonly C1FlexGrid _grid;
        private readonly DataGridViewColumn _column;

        internal Column(C1FlexGrid grid, DataGridViewColumn column)
        {
            _grid = grid;
            _column = column;
        }

        public string Name
        {
            get { return _column.Name; }
        }

        public CellStyle Style
        {
            get { return new CellStyle(_grid, _column.DefaultCellStyle); }
            set { _column.DefaultCellStyle = value.Inner; }
        }
    }

    public class ColumnCollection
    {
        private readonly C1FlexGrid _grid;

        internal ColumnCollection(C1FlexGrid grid)
        {
            _grid = grid;
        }

        public int Count
        {
            get { return _grid.Columns.Count; }
        }

        public Column this[int index]
        {
            get { return new Column(_grid, _grid.Columns[index]); }
        }
    }
}
