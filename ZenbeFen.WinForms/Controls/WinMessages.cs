namespace ZenbeFen.WinForms.Controls
{
    /// <summary>
    /// Window message numbers that controls compare with Message.Msg in WndProc.
    /// </summary>
    public static class WinMessages
    {
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_KILLFOCUS = 0x0008;
        public const int WM_NCMOUSEMOVE = 0x00A0;
        public const int WM_MOUSEMOVE = 0x0200;
    }
}
