/*
 * Controls that only show or follow a variable: labels, a label-and-value pair, a picture, a
 * button and a changed-state marker. Each binds when the display calls its IBoundControl.Bind,
 * registering one observer for its VariableName through VariableObserverCallback, which delivers
 * the chosen attributes on the UI thread. Nothing is observed when VariableName is empty. Where
 * validity is observed, it disables a control only if its UseValidity is set. BaseStateInfo also
 * listens to the OnChanged events of edit controls added to it and counts their unsaved edits.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CWBaseDefinitions;
using SDKTYPELIBLib;

namespace CWGuiControls.GenericControl
{
    /// <summary>Shows the label (or, as DescriptionLabel, the unit) of its variable.</summary>
    public class BaseLabel : Label, IBoundControl
    {
        public string VariableName { get; set; }

        /// <summary>Text put after the label (e.g. ":").</summary>
        public string Supplement { get; set; }

        public EnumBaseLabelType LabelType { get; set; }

        public enumWriteValueMode WriteValueMode { get; set; }

        public bool UseValidity { get; set; }

        public enumSDKLabelUsage LabelUsage { get; set; }

        public enumSDKAccessType AccessType { get; set; }

        void IBoundControl.Bind(IXPComponentManager componentManager, IBaseVariableWriter writer)
        {
            // DescriptionLabel shows the unit; ParameterLabel shows the variable's text.
            enumSDKStdAttributeObserver text = LabelType == EnumBaseLabelType.DescriptionLabel
                ? enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_UNIT : enumSDKStdAttributeObserver.eSDK_TEXT;
            VariableObserverCallback.Observe(componentManager, this, AccessType, VariableName, (attribute, value) =>
            {
                if (attribute == enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY)
                {
                    // Enabled stays true whenever UseValidity is off; with it on, it follows the
                    // observed validity.
                    Enabled = !UseValidity || Convert.ToBoolean(value);
                }
                else
                {
                    // Supplement is appended on each update, so the text "Pressure" with ":" shows
                    // "Pressure:"; a null value with no supplement shows an empty label.
                    Text = Convert.ToString(value) + Supplement;
                }
            }, text, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY);
        }
    }

    /// <summary>Shows the label and the value of its variable.</summary>
    public class BaseParameterControl : UserControl, IBoundControl
    {
        private readonly Label _label = new Label { Dock = DockStyle.Left, AutoSize = true };
        private readonly Label _value = new Label { Dock = DockStyle.Fill };

        public BaseParameterControl()
        {
            // The Fill label goes in before the Left label, so the Left label takes its edge when
            // docking and the value fills the rest.
            Controls.Add(_value);
            Controls.Add(_label);
        }

        public string VariableName { get; set; }

        public bool UseValidity { get; set; }

        public EnumBaseLabelType LabelType { get; set; }

        public enumSDKLabelUsage LabelUsage { get; set; }

        public enumSDKAccessType AccessType { get; set; }

        void IBoundControl.Bind(IXPComponentManager componentManager, IBaseVariableWriter writer)
        {
            VariableObserverCallback.Observe(componentManager, this, AccessType, VariableName, (attribute, value) =>
            {
                if (attribute == enumSDKStdAttributeObserver.eSDK_TEXT)
                {
                    // The label text gets ": " so that it reads "Pressure: " before the value.
                    _label.Text = Convert.ToString(value) + ": ";
                }
                else if (attribute == enumSDKStdAttributeObserver.eSDK_VALUE)
                {
                    _value.Text = Convert.ToString(value);
                }
                else
                {
                    // The only other attribute observed is validity.
                    Enabled = !UseValidity || Convert.ToBoolean(value);
                }
            }, enumSDKStdAttributeObserver.eSDK_TEXT, enumSDKStdAttributeObserver.eSDK_VALUE, enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY);
        }
    }

    /// <summary>Shows the picture file its variable names (blank where the file is missing).</summary>
    public class BasePictureBox : PictureBox, IBoundControl
    {
        public string VariableName { get; set; }

        public bool UseValidity { get; set; }

        public enumSDKLabelUsage LabelUsage { get; set; }

        public enumSDKAccessType AccessType { get; set; }

        void IBoundControl.Bind(IXPComponentManager componentManager, IBaseVariableWriter writer)
        {
            VariableObserverCallback.Observe(componentManager, this, AccessType, VariableName, (attribute, value) =>
            {
                string path = Convert.ToString(value);
                // A null or empty value, or a path to no file, clears the picture.
                Image = File.Exists(path) ? Image.FromFile(path) : null;
            }, enumSDKStdAttributeObserver.eSDK_VALUE);
        }
    }

    /// <summary>A button that is usable while its Handling is ENABLED (with UseHandling, while its variable is
    /// writable).</summary>
    public class BaseButton : Button, IBoundControl
    {
        private enumHandling _handling;

        public string VariableName { get; set; }

        public bool UseValidity { get; set; }

        public bool UseHandling { get; set; }

        public enumHandling Handling
        {
            get { return _handling; }
            set
            {
                _handling = value;
                // Every value other than ENABLED disables the button, whether it is set by code or
                // by the handling observer.
                Enabled = value == enumHandling.ENABLED;
            }
        }

        public bool UseValueColor { get; set; }

        public Color ValueColor { get; set; }

        public enumSDKLabelUsage LabelUsage { get; set; }

        public enumSDKAccessType AccessType { get; set; }

        void IBoundControl.Bind(IXPComponentManager componentManager, IBaseVariableWriter writer)
        {
            if (UseValueColor)
            {
                // The color is applied once at binding and is not followed afterwards.
                BackColor = ValueColor;
            }
            // Without UseHandling no observer is added, and Handling keeps whatever was set.
            if (UseHandling)
            {
                // READ_ONLY locks the button; any other handling enables it.
                VariableObserverCallback.Observe(componentManager, this, AccessType, VariableName, (attribute, value) =>
                    Handling = (HANDLING)value == HANDLING.READ_ONLY ? enumHandling.LOCKED : enumHandling.ENABLED,
                    enumSDKStdAttributeObserver.eSDK_HANDLING);
            }
        }
    }

    /// <summary>Marks whether the controls added to it hold unsaved changes.</summary>
    public class BaseStateInfo : Label, IBoundControl
    {
        /// <summary>
        /// Number of watched fields currently holding unsaved edits.
        /// </summary>
        private int _changed;

        public string VariableName { get; set; }

        public bool UseValidity { get; set; }

        public enumSDKLabelUsage LabelUsage { get; set; }

        public enumSDKAccessType AccessType { get; set; }

        /// <summary>Watches the unsaved changes of a field.</summary>
        public void AddChangeBaseObject(object field)
        {
            BaseTextBox text = field as BaseTextBox;
            BaseComboBox combo = field as BaseComboBox;
            DelegateOnChanged onChanged = (source, changed) =>
            {
                // Each field reports true and false only on transitions, so the count stays
                // balanced: two edited fields give 2 and "*", writing one gives 1 and still "*",
                // and writing both gives 0 and an empty text.
                _changed += changed ? 1 : -1;
                Text = _changed > 0 ? "*" : "";
            };
            // Objects that are neither a BaseTextBox nor a BaseComboBox are ignored.
            if (text != null)
            {
                text.OnChanged += onChanged;
            }
            if (combo != null)
            {
                combo.OnChanged += onChanged;
            }
        }

        void IBoundControl.Bind(IXPComponentManager componentManager, IBaseVariableWriter writer)
        {
            // Only validity is observed; the marker text comes from the fields.
            VariableObserverCallback.Observe(componentManager, this, AccessType, VariableName, (attribute, value) =>
                Enabled = !UseValidity || Convert.ToBoolean(value), enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY);
        }
    }
}
