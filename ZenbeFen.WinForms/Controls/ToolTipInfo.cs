using System;

namespace ZenbeFen.WinForms.Controls
{
    /// <summary>
    /// The text of a tip for ToolTipManager. Empty stands for "no tip": setting it clears the tip
    /// and GetStaticToolTip returns it when a control has none.
    /// </summary>
    public class ToolTipInfo
    {
        public static readonly ToolTipInfo Empty = new ToolTipInfo(String.Empty);

        private readonly string _strText;

        public ToolTipInfo(string strText)
        {
            _strText = strText;
        }

        internal string Text
        {
            get { return _strText; }
        }
    }
}
