using System.Drawing;
using System.Windows.Forms;

namespace ZenbeFen.GenericUI.Framework.Controls.Style
{
    /// <summary>
    /// Look of a device parameter row in one <see cref="EnumDeviceParameterMode"/>: the row itself and each of its
    /// parts (label, icons, editor, unit, buttons).
    /// </summary>
    public class CDeviceParameterStyle
    {
        /// <summary>Look of the label of the row.</summary>
        public class CLabelStyle
        {
            public Color BackColor = Color.Transparent;
            public Color ForeColor = SystemColors.ControlText;
            public Font Font = Control.DefaultFont;
            public ContentAlignment TextAlign = ContentAlignment.MiddleLeft;
            public Color ActiveLinkColor = Color.Red;
            public Color DisabledLinkColor = SystemColors.GrayText;
            public Color VisitedLinkColor = Color.Purple;
            public Color LinkColor = Color.Blue;
            public bool Visible = true;

            internal CLabelStyle Copy()
            {
                return (CLabelStyle)MemberwiseClone();
            }
        }

        /// <summary>Look of the status and source icons.</summary>
        public class CIconStyle
        {
            public Color BackColor = Color.Transparent;
            public Color ForeColor = SystemColors.ControlText;
            public bool Visible;

            internal CIconStyle(bool bVisible)
            {
                Visible = bVisible;
            }

            internal CIconStyle Copy()
            {
                return (CIconStyle)MemberwiseClone();
            }
        }

        /// <summary>Look of the unit text.</summary>
        public class CUnitStyle
        {
            public Color BackColor = Color.Transparent;
            public Color ForeColor = SystemColors.ControlText;
            public Font Font = Control.DefaultFont;
            public ContentAlignment TextAlign = ContentAlignment.MiddleLeft;
            public bool Visible = true;

            internal CUnitStyle Copy()
            {
                return (CUnitStyle)MemberwiseClone();
            }
        }

        /// <summary>Look of the edit, cancel and help buttons; the image or text is shown where enabled.</summary>
        public class CButtonStyle
        {
            public Color BackColor = SystemColors.Control;
            public Color ForeColor = SystemColors.ControlText;
            public Font Font = Control.DefaultFont;
            public ContentAlignment TextAlign = ContentAlignment.MiddleCenter;
            public ContentAlignment ImageAlign = ContentAlignment.MiddleCenter;
            public emunType.BtnShape ButtonShape = emunType.BtnShape.Rectangle;
            public bool UseImage;
            public Image Image;
            public bool UseText = true;
            public string Text;
            public bool Visible = true;

            internal CButtonStyle(string strText)
            {
                Text = strText;
            }

            internal CButtonStyle Copy()
            {
                return (CButtonStyle)MemberwiseClone();
            }
        }

        public Color BackColor = SystemColors.Control;
        /// <summary>Colour of the focus border; empty or transparent draws none.</summary>
        public Color BorderColor = Color.Empty;
        /// <summary>Focus background gradient; empty draws none.</summary>
        public SGradientColor GradienBackColor = SGradientColor.Empty;

        public CLabelStyle Label;
        public CIconStyle StatusIcon;
        public CIconStyle SourceIcon;
        public CEditorControlStyle Editor;
        public CUnitStyle Unit;
        public CButtonStyle EditButton;
        public CButtonStyle CancelButton;
        public CButtonStyle HelpButton;

        /// <summary>
        /// Default look for a mode. All buttons are allowed (the row hides those its mode doesn't show); the edit
        /// button reads "OK" in <see cref="EnumDeviceParameterMode.Edit"/>, where it ends the edit.
        /// </summary>
        public CDeviceParameterStyle(EnumDeviceParameterMode enMode)
        {
            Label = new CLabelStyle();
            StatusIcon = new CIconStyle(true);
            SourceIcon = new CIconStyle(false);
            Editor = new CEditorControlStyle();
            Unit = new CUnitStyle();
            EditButton = new CButtonStyle(enMode == EnumDeviceParameterMode.Edit ? "OK" : "Edit");
            CancelButton = new CButtonStyle("Cancel");
            HelpButton = new CButtonStyle("?");
        }

        /// <summary>
        /// A copy of the source style whose parts can be changed without changing the source.
        /// </summary>
        public CDeviceParameterStyle(CDeviceParameterStyle pSource)
        {
            BackColor = pSource.BackColor;
            BorderColor = pSource.BorderColor;
            GradienBackColor = pSource.GradienBackColor;
            Label = pSource.Label.Copy();
            StatusIcon = pSource.StatusIcon.Copy();
            SourceIcon = pSource.SourceIcon.Copy();
            Editor = new CEditorControlStyle(pSource.Editor);
            Unit = pSource.Unit.Copy();
            EditButton = pSource.EditButton.Copy();
            CancelButton = pSource.CancelButton.Copy();
            HelpButton = pSource.HelpButton.Copy();
        }
    }
}
