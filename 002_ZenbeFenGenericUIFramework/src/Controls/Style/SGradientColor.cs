using System.Drawing;

namespace ZenbeFen.GenericUI.Framework.Controls.Style
{
    /// <summary>
    /// The two colours of a vertical background gradient; <see cref="Empty"/> means no gradient is drawn.
    /// </summary>
    public struct SGradientColor
    {
        private readonly Color _clrColor1;
        private readonly Color _clrColor2;

        public static readonly SGradientColor Empty = new SGradientColor(Color.Empty, Color.Empty);

        public SGradientColor(Color clrColor1, Color clrColor2)
        {
            _clrColor1 = clrColor1;
            _clrColor2 = clrColor2;
        }

        /// <summary>Colour at the top.</summary>
        public Color Color1
        {
            get { return _clrColor1; }
        }

        /// <summary>Colour at the bottom.</summary>
        public Color Color2
        {
            get { return _clrColor2; }
        }

        public bool IsEmpty
        {
            get { return _clrColor1.IsEmpty && _clrColor2.IsEmpty; }
        }
    }
}
