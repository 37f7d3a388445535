namespace ZenbeFen.GenericUI.Framework.Controls
{
    using System.Windows.Forms;
    using System.Drawing;
    using ZenbeFen.GenericUI.Framework;

    /// <summary>
    /// Static helpers only; the private constructor prevents instances.
    /// </summary>
    public sealed class CDeviceParameterHelper
    {
        #region static definitions
        public const enumDeviceParameterStatusIconPosition DefaultStatusIconPosition       = enumDeviceParameterStatusIconPosition.AfterLabel;
        public const enumDeviceParameterStatusIconType     DefaultStatusIconType           = enumDeviceParameterStatusIconType.Insecure;
        public const enumDeviceParameterEditModeType       DefaultEditModeType             = enumDeviceParameterEditModeType.DirectModeB;
        /// <summary>
        /// Negative sentinels mark special maximum widths; real widths are zero or positive.
        /// </summary>
        public const int                                   AutoSizeMaximumWidth            = -1;
        public const int                                   InfiniteMaximumWidth            = -2;
        public const int                                   DefaultMaximumWidth             = InfiniteMaximumWidth;
        public const int                                   DefaultEditorMaxWidth           = 0;
        public const int                                   DefaultEditorMinWidth           = 0;
        /// <summary>
        /// Extra pixels added to measured text so the text control does not clip or wrap its own
        /// string.
        /// </summary>
        private const int                                  MagicTextControlWidthOffset     = 4;
        public const int                                   DefaultBorderSize               = 0;
        /// <summary>
        /// String form of DefaultElementsPadding; both must stay in step.
        /// </summary>
        internal const string                              DefaultElementsPaddingString    = "4;4";
        public static readonly Size                        DefaultElementsPadding          = new Size(4, 4);
        public const bool                                  DefaultFlatBitEnums             = false;
        #endregion

        /// <summary>
        /// Prevents a default instance of the CDeviceParameterHelper class from being created.
        /// </summary>
        private CDeviceParameterHelper()
        {
        }

        /// <summary>
        /// Gets the width of the text.
        /// </summary>
        /// <param name="pConrol">The control.</param>
        /// <returns>The width of control text</returns>
        public static int GetControlTextWidth(Control pConrol)
        {
            // A missing or disposed control measures as zero width instead of throwing from
            // CreateGraphics.
            if (pConrol == null || pConrol.IsDisposed)
            {
                return 0;
            }
            using (Graphics pGraphics = pConrol.CreateGraphics())
            {
                // Forces pixel units so the result can be compared directly with control widths.
                pGraphics.PageUnit = GraphicsUnit.Pixel;
                // Example: text measuring 37.2 px wide rounds up to 38, plus 4, giving 42.
                return Size.Ceiling(pGraphics.MeasureString(pConrol.Text, pConrol.Font)).Width + CDeviceParameterHelper.MagicTextControlWidthOffset;
            }
        }

        /// <summary>
        /// Gets the width of the text.
        /// </summary>
        /// <param name="pEditor">The device parameter value editor</param>
        /// <returns>The minimum width of the editor</returns>
        public static int GetControlTextWidth(IDeviceParameterValueEditor pEditor)
        {
            // An editor reports its own minimum width instead of being measured by its text.
            return pEditor.MinimumWidth;
        }

        /// <summary>
        /// Gets the height of the control text.
        /// </summary>
        /// <param name="pConrol">The control.</param>
        /// <returns>The height of control text</returns>
        public static int GetControlTextHeight(Control pConrol)
        {
            // A missing or disposed control measures as zero height.
            if (pConrol == null || pConrol.IsDisposed)
            {
                return 0;
            }
            using (Graphics pGraphics = pConrol.CreateGraphics())
            {
                // Measures one character only, so the height depends on the font and not on the
                // text content.
                return Size.Ceiling(pGraphics.MeasureString("A", pConrol.Font)).Height;
            }
        }

        /// <summary>
        /// Gets the height of the control text.
        /// </summary>
        /// <param name="pEditor">The device parameter value editor</param>
        /// <returns>The device parameter line height</returns>
        public static int GetControlTextHeight(IDeviceParameterValueEditor pEditor)
        {
            return pEditor.LineHeight;
        }
    }
}
