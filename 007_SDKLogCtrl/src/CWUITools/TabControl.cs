using System.Drawing;
using System.Windows.Forms;

namespace CWUITools.Controls
{
    /// <summary>A tab control whose pages carry a title; it can show the selected title in bold, put the tabs at
    /// the top or the bottom, select a page while something is dragged over its tab and let a page be dragged
    /// away by its tab.</summary>
    public class TabControl : System.Windows.Forms.TabControl
    {
        private readonly TabPageCollection _pages;
        private bool _bBoldSelectedPage;
        private bool _bIDEPixelBorder;

        public TabControl()
        {
            _pages = new TabPageCollection(this);
        }

        public new TabPageCollection TabPages
        {
            get { return _pages; }
        }

        /// <summary>The selected page's title is drawn in bold.</summary>
        public bool BoldSelectedPage
        {
            get { return _bBoldSelectedPage; }
            set
            {
                _bBoldSelectedPage = value;
                DrawMode = value ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
            }
        }

        /// <summary>A page can be dragged away by its tab (the drag data is the page).</summary>
        public bool DragFromControl { get; set; }

        /// <summary>Dragging something over a tab selects its page.</summary>
        public bool DragOverSelect { get; set; }

        /// <summary>The pages are drawn as the IDE's: tabs in the normal look, else flat buttons.</summary>
        public bool IDEPixelArea
        {
            get { return Appearance == TabAppearance.Normal; }
            set { Appearance = value ? TabAppearance.Normal : TabAppearance.FlatButtons; }
        }

        /// <summary>Each page has a one-pixel border.</summary>
        public bool IDEPixelBorder
        {
            get { return _bIDEPixelBorder; }
            set
            {
                _bIDEPixelBorder = value;
                foreach (System.Windows.Forms.TabPage page in TabPages)
                {
                    page.BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None;
                }
            }
        }

        /// <summary>The tabs are at the top, else at the bottom.</summary>
        public bool PositionTop
        {
            get { return Alignment == TabAlignment.Top; }
            set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; }
        }

        /// <summary>The tabs share the control's width, else each is as wide as its title.</summary>
        public bool ShrinkPagesToFit
        {
            get { return SizeMode == TabSizeMode.FillToRight; }
            set { SizeMode = value ? TabSizeMode.FillToRight : TabSizeMode.Normal; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ((System.Windows.Forms.TabPage)e.Control).BorderStyle = _bIDEPixelBorder ? BorderStyle.FixedSingle : BorderStyle.None;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            bool bBold = _bBoldSelectedPage && e.Index == SelectedIndex;
            using (Font font = new Font(Font, bBold ? FontStyle.Bold : FontStyle.Regular))
            {
                TextRenderer.DrawText(e.Graphics, base.TabPages[e.Index].Text, font, e.Bounds, ForeColor);
            }
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            int iTab = DragOverSelect ? TabAt(PointToClient(new Point(drgevent.X, drgevent.Y))) : -1;
            if (iTab >= 0)
            {
                SelectedIndex = iTab;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int iTab = DragFromControl && e.Button == MouseButtons.Left ? TabAt(e.Location) : -1;
            if (iTab >= 0)
            {
                DoDragDrop(TabPages[iTab], DragDropEffects.Move);
            }
        }

        private int TabAt(Point pt)
        {
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i).Contains(pt))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The pages of the control, as <see cref="TabPage"/>.</summary>
        public new class TabPageCollection : System.Windows.Forms.TabControl.TabPageCollection
        {
            public TabPageCollection(TabControl owner) : base(owner)
            {
            }

            public new TabPage this[int index]
            {
                get { return (TabPage)base[index]; }
            }
        }
    }

    /// <summary>A page of a <see cref="TabControl"/>: its title is the text on its tab.</summary>
    public class TabPage : System.Windows.Forms.TabPage
    {
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>Whether the page is the one its tab control shows; setting it true selects the page.</summary>
        public bool Selected
        {
            get { return Parent is TabControl && ((TabControl)Parent).SelectedTab == this; }
            set
            {
                if (value && Parent is TabControl)
                {
                    ((TabControl)Parent).SelectedTab = this;
                }
            }
        }
    }
}
