using System.Drawing;
using System.Windows.Forms;

namespace ZenbeFen.GenericUI.Framework.Controls.Style
{
    /// <summary>
    /// Look of a value editor. A <see cref="BackColor"/> of <see cref="Color.Transparent"/> leaves the editor's own
    /// back colour; a width of 0 sets no limit.
    /// </summary>
    public class CEditorControlStyle
    {
        public Color BackColor = Color.Transparent;
        public Color ForeColor = SystemColors.WindowText;
        public Font Font = Control.DefaultFont;
        /// <summary>Alignment of string values.</summary>
        public HorizontalAlignment StringValueAlign = HorizontalAlignment.Left;
        /// <summary>Alignment of numeric values.</summary>
        public HorizontalAlignment NumericValueAlign = HorizontalAlignment.Right;
        public int EditorMaxWidth;
        public int EditorMinWidth;
        public bool Visible = true;

        public CEditorControlStyle()
        {
        }

        public CEditorControlStyle(CEditorControlStyle pSource)
        {
            BackColor = pSource.BackColor;
            ForeColor = pSource.ForeColor;
            Font = pSource.Font;
            StringValueAlign = pSource.StringValueAlign;
            NumericValueAlign = pSource.NumericValueAlign;
            EditorMaxWidth = pSource.EditorMaxWidth;
            EditorMinWidth = pSource.EditorMinWidth;
            Visible = pSource.Visible;
        }
    }
}
