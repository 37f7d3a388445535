using System;
using CWBaseDefinitions;

namespace CWGenericBase
{
    /// <summary>Whether a business-object variable is saved with the DTM.</summary>
    public enum PERSISTENT
    {
        NOT,
        FULL,
    }

    /// <summary>Kind of the value of a variable, for the range check of a written value.</summary>
    public enum KIND
    {
        INT,
    }

    /// <summary>Save state of a variable. UNCHANGED (added: the state after a save) is the default.</summary>
    public enum OBJECT_STATUS
    {
        UNCHANGED,
        MODIFIED,
        FORCE_TO_BE_SAVED,
    }

    /// <summary>Called when the value of a variable changed.</summary>
    public delegate void ObjectChanged(CWGenericDataType dataType);

    /// <summary>A variable of the business object: name, value, unit and how it may be used.</summary>
    public class CWGenericDataType
    {
        private object _value;
        private bool _validity;
        private HANDLING _handling = HANDLING.READ_WRITE;

        public CWGenericDataType(string name, object defaultValue, string unit, PERSISTENT persistent)
        {
            Name = name;
            _value = defaultValue;
            Unit = unit;
            Persistent = persistent;
        }

        /// <summary>A variable with handling, validity and, for KIND.INT, the lowest and highest value a
        /// write may set (null = no limit).</summary>
        public CWGenericDataType(string name, object defaultValue, string unit, HANDLING handling, bool validity, KIND kind,
            object minimum, object maximum, PERSISTENT persistent)
            : this(name, defaultValue, unit, persistent)
        {
            _handling = handling;
            _validity = validity;
            Kind = kind;
            Minimum = minimum;
            Maximum = maximum;
        }

        /// <summary>Raised after Value, Validity or Handling changed; the flag tells whether the value
        /// changed (the business object then calls the variable's callback).</summary>
        public event Action<CWGenericDataType, bool> Changed;

        public string Name { get; private set; }

        public string Unit { get; private set; }

        public PERSISTENT Persistent { get; private set; }

        public KIND? Kind { get; private set; }

        public object Minimum { get; private set; }

        public object Maximum { get; private set; }

        public OBJECT_STATUS Status { get; set; }

        public object Value
        {
            get { return _value; }
            set
            {
                if (!Equals(_value, value))
                {
                    _value = value;
                    RaiseChanged(true);
                }
            }
        }

        public bool Validity
        {
            get { return _validity; }
            set
            {
                if (_validity != value)
                {
                    _validity = value;
                    RaiseChanged(false);
                }
            }
        }

        public HANDLING Handling
        {
            get { return _handling; }
            set
            {
                if (_handling != value)
                {
                    _handling = value;
                    RaiseChanged(false);
                }
            }
        }

        public string String
        {
            get { return _value == null ? string.Empty : System.Convert.ToString(_value); }
        }

        public int Int
        {
            get { return _value == null || _value as string == "" ? 0 : System.Convert.ToInt32(_value); }
        }

        public byte Byte
        {
            get { return _value == null || _value as string == "" ? (byte)0 : System.Convert.ToByte(_value); }
        }

        /// <summary>The value converted to the type of the current value; throws FormatException or
        /// OverflowException where it does not convert or lies outside Minimum..Maximum.</summary>
        public object ConvertValue(object value)
        {
            object converted = (_value == null || value == null) ? value : System.Convert.ChangeType(value, _value.GetType());
            if (Kind == KIND.INT)
            {
                long number = System.Convert.ToInt64(converted);
                if ((Minimum != null && number < System.Convert.ToInt64(Minimum)) ||
                    (Maximum != null && number > System.Convert.ToInt64(Maximum)))
                {
                    throw new OverflowException(Name + ": " + number + " is out of range");
                }
            }
            return converted;
        }

        private void RaiseChanged(bool valueChanged)
        {
            Action<CWGenericDataType, bool> changed = Changed;
            if (changed != null)
            {
                changed(this, valueChanged);
            }
        }
    }
}
