/*
 * A Windows Forms button that maps each XP style to standard button settings (flat style, border
 * size, hover colour, back colour and bold font) and clips itself to an ellipse for the ellipse
 * shape. The clip region is rebuilt whenever the shape or the size changes, and each old region is
 * disposed. For FlatOnOff, the mouse handlers switch the border on and off.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    /// <summary>
    /// Button with a selectable outline (<see cref="BtnShape"/>) and drawing style (<see cref="BtnStyle"/>).
    /// </summary>
    public class CXPButton : Button
    {
        private emunType.BtnShape _enShape = emunType.BtnShape.Normal;
        private emunType.XPStyle _enStyle = emunType.XPStyle.Default;
        private Point _ptAdjustImageLocation = Point.Empty;

        /// <summary>Offset by which the button content (image and text) is moved from its aligned position.</summary>
        public Point AdjustImageLocation
        {
            get { return _ptAdjustImageLocation; }
            set
            {
                _ptAdjustImageLocation = value;
                // Positive offsets pad the left and top, negative ones the right and bottom, so
                // the content moves by the offset; for example (3, -2) gives Padding(3, 0, 0, 2).
                Padding = new Padding(System.Math.Max(value.X, 0), System.Math.Max(value.Y, 0),
                    System.Math.Max(-value.X, 0), System.Math.Max(-value.Y, 0));
            }
        }

        public emunType.BtnShape BtnShape
        {
            get { return _enShape; }
            set
            {
                _enShape = value;
                UpdateRegion();
            }
        }

        public emunType.XPStyle BtnStyle
        {
            get { return _enStyle; }
            set
            {
                _enStyle = value;
                ApplyXPStyle();
            }
        }

        private void ApplyXPStyle()
        {
            // Default and Important keep the system look; every other style is flat, which is
            // where the border size and hover colour below take effect.
            FlatStyle = _enStyle == emunType.XPStyle.Default || _enStyle == emunType.XPStyle.Important
                ? FlatStyle.Standard : FlatStyle.Flat;
            // FlatOnOff starts without a border; OnMouseEnter sets it to 1 and OnMouseLeave back
            // to 0.
            FlatAppearance.BorderSize = _enStyle == emunType.XPStyle.FlatOnOff ? 0 : 1;
            FlatAppearance.MouseOverBackColor = _enStyle == emunType.XPStyle.OfficeXP ? SystemColors.Highlight : Color.Empty;
            if (_enStyle == emunType.XPStyle.Silver)
            {
                BackColor = Color.Silver;
            }
            // The new Font is built from the current one, so only bold or regular changes, not the
            // family or size.
            Font = new Font(Font, _enStyle == emunType.XPStyle.Important ? FontStyle.Bold : FontStyle.Regular);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            if (_enStyle == emunType.XPStyle.FlatOnOff)
            {
                FlatAppearance.BorderSize = 1;
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (_enStyle == emunType.XPStyle.FlatOnOff)
            {
                FlatAppearance.BorderSize = 0;
            }
            base.OnMouseLeave(e);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        /// <summary>Clips the button to its shape; the normal shape uses the full button.</summary>
        private void UpdateRegion()
        {
            // The old region is kept so it can be disposed once the new one has been assigned.
            Region pOldRegion = Region;
            // With zero width or height no ellipse is built; the region is cleared, as it is for
            // the Rectangle and Normal shapes.
            if (_enShape == emunType.BtnShape.Ellipse && Width > 0 && Height > 0)
            {
                using (GraphicsPath pPath = new GraphicsPath())
                {
                    pPath.AddEllipse(0, 0, Width, Height);
                    Region = new Region(pPath);
                }
            }
            else
            {
                Region = null;
            }
            if (pOldRegion != null)
            {
                pOldRegion.Dispose();
            }
        }
    }
}
