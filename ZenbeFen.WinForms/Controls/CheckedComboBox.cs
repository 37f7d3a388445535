using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ZenbeFen.WinForms.Controls
{
    /// <summary>
    /// A combo box whose drop-down list has a check box per item; the box shows the checked items.
    /// Items come from Items or from DataSource with DisplayMember/ValueMember. ItemCheck is
    /// raised before an item's state changes, both for a click in the list and for
    /// SetItemChecked; its NewValue is the state after the change.
    /// </summary>
    public class CheckedComboBox : UserControl
    {
        private const string _cstrCheckedItemsSeparator = ", ";
        private const int _ciMaxDropDownItems = 8;

        private readonly CheckedListBox _lstItems;
        private readonly ToolStripControlHost _host;
        private readonly ToolStripDropDown _dropDown;
        private CheckedComboBoxStyle _eDropDownStyle = CheckedComboBoxStyle.DropDownList;

        public event EventHandler DropDown;
        public event ItemCheckEventHandler ItemCheck;

        public CheckedComboBox()
        {
            _lstItems = new CheckedListBox();
            _lstItems.CheckOnClick = true;
            _lstItems.BorderStyle = BorderStyle.None;
            _lstItems.IntegralHeight = false;
            // The list lives in the drop-down, outside this control's parent chain, so it gets a
            // binding context of its own for DataSource.
            _lstItems.BindingContext = new BindingContext();
            _lstItems.ItemCheck += new ItemCheckEventHandler(OnListItemCheck);
            _host = new ToolStripControlHost(_lstItems);
            _host.AutoSize = false;
            _host.Margin = Padding.Empty;
            _host.Padding = Padding.Empty;
            _dropDown = new ToolStripDropDown();
            _dropDown.Padding = Padding.Empty;
            _dropDown.Items.Add(_host);
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(121, Font.Height + 8);
        }

        public CheckedComboBoxStyle DropDownStyle
        {
            get { return _eDropDownStyle; }
            set { _eDropDownStyle = value; }
        }

        public CheckedListBox.ObjectCollection Items
        {
            get { return _lstItems.Items; }
        }

        public object DataSource
        {
            get { return _lstItems.DataSource; }
            set
            {
                _lstItems.DataSource = value;
                UpdateText(-1, CheckState.Unchecked);
            }
        }

        public string DisplayMember
        {
            get { return _lstItems.DisplayMember; }
            set { _lstItems.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return _lstItems.ValueMember; }
            set { _lstItems.ValueMember = value; }
        }

        public bool DroppedDown
        {
            get { return _dropDown.Visible; }
            set
            {
                if (!value)
                {
                    _dropDown.Close();
                }
                else if (!_dropDown.Visible)
                {
                    if (DropDown != null)
                    {
                        DropDown(this, EventArgs.Empty);
                    }
                    int iRows = Math.Max(1, Math.Min(_lstItems.Items.Count, _ciMaxDropDownItems));
                    _host.Size = new Size(Width, iRows * _lstItems.ItemHeight + 4);
                    _dropDown.Show(this, new Point(0, Height));
                }
            }
        }

        public void SetItemChecked(int index, bool value)
        {
            _lstItems.SetItemChecked(index, value);
        }

        public void BeginUpdate()
        {
            _lstItems.BeginUpdate();
        }

        public void EndUpdate()
        {
            _lstItems.EndUpdate();
            UpdateText(-1, CheckState.Unchecked);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                DroppedDown = !DroppedDown;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int iButtonWidth = SystemInformation.VerticalScrollBarWidth;
            ControlPaint.DrawComboButton(e.Graphics, new Rectangle(ClientSize.Width - iButtonWidth, 0, iButtonWidth, ClientSize.Height),
                Enabled ? ButtonState.Normal : ButtonState.Inactive);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(2, 0, ClientSize.Width - iButtonWidth - 2, ClientSize.Height),
                Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _dropDown.Dispose();
            }
            base.Dispose(disposing);
        }

        private void OnListItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (ItemCheck != null)
            {
                ItemCheck(this, e);
            }
            UpdateText(e.Index, e.NewValue);
        }

        /// <summary>
        /// Shows the checked items, taking the item at iChanging as eNewValue: ItemCheck comes
        /// before the list has stored the new state.
        /// </summary>
        private void UpdateText(int iChanging, CheckState eNewValue)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _lstItems.Items.Count; i++)
            {
                bool bChecked = (i == iChanging) ? eNewValue != CheckState.Unchecked : _lstItems.GetItemChecked(i);
                if (bChecked)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(_cstrCheckedItemsSeparator);
                    }
                    sb.Append(_lstItems.GetItemText(_lstItems.Items[i]));
                }
            }
            Text = sb.ToString();
            Invalidate();
        }
    }
}
