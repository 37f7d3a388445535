namespace ZenbeFen.GenericUI.Framework.Controls
{
    /// <summary>
    /// Appearance choices of <see cref="CXPButton"/>.
    /// </summary>
    public class emunType
    {
        /// <summary>Outline of the button.</summary>
        public enum BtnShape
        {
            Rectangle,
            Ellipse,
            /// <summary>The standard button outline, drawn by the system.</summary>
            Normal
        }

        /// <summary>Drawing style of the button.</summary>
        public enum XPStyle
        {
            Default,
            Flat,
            /// <summary>Flat, with a border only while the mouse is over the button.</summary>
            FlatOnOff,
            Silver,
            /// <summary>Bold text, for the main action.</summary>
            Important,
            /// <summary>Flat with a highlight colour while the mouse is over the button.</summary>
            OfficeXP
        }
    }
}
