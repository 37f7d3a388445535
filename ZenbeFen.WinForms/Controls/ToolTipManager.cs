using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ZenbeFen.WinForms.Controls
{
    /// <summary>
    /// A ToolTip that also shows static tips: a tip that stands beside a control (for example
    /// "Press [Enter] to accept the new value." below an editor) until it is replaced or cleared
    /// with ToolTipInfo.Empty. Tip texts wrap at MaxWidth pixels.
    /// </summary>
    public class ToolTipManager : ToolTip
    {
        private readonly Dictionary<Control, ToolTipInfo> _dictStatic = new Dictionary<Control, ToolTipInfo>();
        private int _iMaxWidth;

        public ToolTipManager()
        {
        }

        public ToolTipManager(IContainer container) : base(container)
        {
        }

        /// <summary>
        /// Width in pixels at which tip texts wrap; 0 for no wrapping.
        /// </summary>
        public int MaxWidth
        {
            get { return _iMaxWidth; }
            set { _iMaxWidth = value; }
        }

        public new void SetToolTip(Control control, string caption)
        {
            base.SetToolTip(control, Wrap(caption));
        }

        public void SetToolTip(Control control, ToolTipInfo info)
        {
            SetToolTip(control, info.Text);
        }

        public void SetStaticToolTip(Control control, ToolTipInfo info, ToolTipStaticPosition position)
        {
            if (info == ToolTipInfo.Empty)
            {
                if (_dictStatic.Remove(control))
                {
                    Hide(control);
                }
                return;
            }
            _dictStatic[control] = info;
            int iX = (position == ToolTipStaticPosition.RightBelow) ? control.Width : 0;
            Show(Wrap(info.Text), control, new Point(iX, control.Height));
        }

        public ToolTipInfo GetStaticToolTip(Control control)
        {
            ToolTipInfo info;
            return _dictStatic.TryGetValue(control, out info) ? info : ToolTipInfo.Empty;
        }

        public new void RemoveAll()
        {
            foreach (Control control in _dictStatic.Keys)
            {
                Hide(control);
            }
            _dictStatic.Clear();
            base.RemoveAll();
        }

        private string Wrap(string strText)
        {
            if (_iMaxWidth <= 0 || String.IsNullOrEmpty(strText))
            {
                return strText;
            }
            StringBuilder sb = new StringBuilder();
            foreach (string strLine in strText.Split('\n'))
            {
                string strCurrent = null;
                foreach (string strWord in strLine.Split(' '))
                {
                    string strNext = (strCurrent == null) ? strWord : strCurrent + " " + strWord;
                    if (strCurrent != null && TextRenderer.MeasureText(strNext, SystemFonts.StatusFont).Width > _iMaxWidth)
                    {
                        sb.Append(strCurrent).Append('\n');
                        strNext = strWord;
                    }
                    strCurrent = strNext;
                }
                sb.Append(strCurrent).Append('\n');
            }
            return sb.ToString(0, sb.Length - 1);
        }
    }
}
