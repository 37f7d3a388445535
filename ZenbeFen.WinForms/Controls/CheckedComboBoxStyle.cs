namespace ZenbeFen.WinForms.Controls
{
    /// <summary>
    /// Look of a CheckedComboBox.
    /// </summary>
    public enum CheckedComboBoxStyle
    {
        /// <summary>The text shows the checked items and cannot be typed in.</summary>
        DropDownList,
    }
}
