using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    /// <summary>
    /// Drawing helpers for the framework's controls.
    /// </summary>
    public static class CControlPaint
    {
        /// <summary>
        /// Draws the outline of a rectangle whose corners are rounded with arcs of the given size.
        /// </summary>
        public static void DrawRoundedRectangle(Graphics pGraphics, Pen pPen, Rectangle rcBounds, Size szCorner)
        {
            int iArcWidth = System.Math.Min(szCorner.Width * 2, rcBounds.Width);
            int iArcHeight = System.Math.Min(szCorner.Height * 2, rcBounds.Height);
            if (iArcWidth <= 0 || iArcHeight <= 0)
            {
                pGraphics.DrawRectangle(pPen, rcBounds);
                return;
            }
            using (GraphicsPath pPath = new GraphicsPath())
            {
                pPath.AddArc(rcBounds.Left, rcBounds.Top, iArcWidth, iArcHeight, 180, 90);
                pPath.AddArc(rcBounds.Right - iArcWidth, rcBounds.Top, iArcWidth, iArcHeight, 270, 90);
                pPath.AddArc(rcBounds.Right - iArcWidth, rcBounds.Bottom - iArcHeight, iArcWidth, iArcHeight, 0, 90);
                pPath.AddArc(rcBounds.Left, rcBounds.Bottom - iArcHeight, iArcWidth, iArcHeight, 90, 90);
                pPath.CloseFigure();
                pGraphics.DrawPath(pPen, pPath);
            }
        }
    }
}
