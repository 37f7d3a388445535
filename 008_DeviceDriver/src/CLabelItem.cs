namespace DeviceDriver
{
    /// <summary>
    /// One entry of the label table: the label and help of a TLO in all languages, or the label
    /// and value of an enum item.
    /// </summary>
    internal class CLabelItem
    {
        private readonly string _sLabel;
        private readonly string _sHelp = string.Empty;
        private readonly int _iValue;

        internal CLabelItem(enumTLO tlo, string sLabel, string sHelp)
        {
            _sLabel = sLabel;
            _sHelp = sHelp;
        }

        internal CLabelItem(enumTLO tlo, string sLabel, int iValue)
        {
            _sLabel = sLabel;
            _iValue = iValue;
        }

        internal string Label
        {
            get { return _sLabel; }
        }

        internal string Help
        {
            get { return _sHelp; }
        }

        internal int Value
        {
            get { return _iValue; }
        }
    }
}
