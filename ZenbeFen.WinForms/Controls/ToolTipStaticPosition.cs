namespace ZenbeFen.WinForms.Controls
{
    /// <summary>
    /// Where ToolTipManager.SetStaticToolTip places the tip, relative to the control.
    /// </summary>
    public enum ToolTipStaticPosition
    {
        /// <summary>Below the control, at its left edge.</summary>
        BottomLeft,
        /// <summary>Below the control, at its right edge.</summary>
        RightBelow,
    }
}
