using SDKTYPELIBLib;

namespace CWGuiControls
{
    /// <summary>Which label of a variable a control shows.</summary>
    public enum enumSDKLabelUsage
    {
        enumSDKLabel,
        ENGINEERING,
        UNKNOWN,
    }

    /// <summary>When a control writes an edited value.</summary>
    public enum enumWriteValueMode
    {
        /// <summary>At once (Enter).</summary>
        Immediate,
        /// <summary>With the display's WriteValues (e.g. an Apply button).</summary>
        WriteWithOutput,
        /// <summary>Only through the control's own WriteValue.</summary>
        WriteValue,
    }

    /// <summary>Whether a control can be used.</summary>
    public enum enumHandling
    {
        ENABLED,
        LOCKED,
    }

    /// <summary>A control's unsaved-changes state changed.</summary>
    public delegate void DelegateOnChanged(object source, bool changed);

    /// <summary>A control bound to a variable of the DTM.</summary>
    public interface IBaseVariable
    {
        bool ShowToBeWrittenState { get; set; }

        string VariableName { get; set; }

        enumHandling Handling { get; set; }

        enumWriteValueMode WriteValueMode { get; set; }

        bool GetValue(ref object value);

        bool SetValue(object value);

        enumSDKLabelUsage LabelUsage { get; set; }

        bool ValidateVariable();

        bool UseValidity { get; set; }

        bool DiscardUnsavedChanges();

        enumSDKAccessType AccessType { get; set; }

        bool UseHandling { get; set; }

        /// <summary>Writes the control's unsaved value; true when written.</summary>
        bool WriteValue();
    }

    /// <summary>A display that holds variable controls.</summary>
    public interface IBaseDisplayManager
    {
    }

    /// <summary>Writes variables for the controls of a display and learns of their unsaved changes.</summary>
    public interface IBaseVariableWriter
    {
        bool WriteVariable(enumSDKAccessType accessType, string menu, string variable, object value);

        void OnChanged(object source, bool changed);
    }

    /// <summary>A control that binds its variables itself when its display is initialised.</summary>
    public interface IBaseVariableManager
    {
        void InitializeControl(IXPComponentManager componentManager, IBaseDisplayManager displayManager, IBaseVariableWriter variableWriter);

        void Lock();

        void Unlock();
    }
}
