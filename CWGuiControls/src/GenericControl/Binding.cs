using System;
using System.Windows.Forms;
using CWGenericSDKModule;
using SDKTYPELIBLib;

namespace CWGuiControls.GenericControl
{
    /// <summary>Kind of label a label control shows.</summary>
    public enum EnumBaseLabelType
    {
        /// <summary>The variable's label.</summary>
        ParameterLabel,
        /// <summary>The variable's unit.</summary>
        DescriptionLabel,
    }

    /// <summary>Which enum items a combo box lists.</summary>
    public enum enumSDKShowEnumItems
    {
        enumSDKShowEnumValuesAndLabels,
    }

    /// <summary>A control the GUI container binds to its variable when the DTM opens the container.</summary>
    internal interface IBoundControl
    {
        void Bind(IXPComponentManager componentManager, IBaseVariableWriter writer);
    }

    /// <summary>Forwards the observed attributes of a control's variable to the control's UI thread.</summary>
    internal class VariableObserverCallback : IXPObserverCallback
    {
        private readonly Control _control;
        private readonly Action<enumSDKStdAttributeObserver, object> _apply;

        private VariableObserverCallback(Control control, Action<enumSDKStdAttributeObserver, object> apply)
        {
            _control = control;
            _apply = apply;
        }

        /// <summary>Observes the attributes of the control's variable (nothing when it names none).</summary>
        internal static void Observe(IXPComponentManager componentManager, Control control, enumSDKAccessType access, string variable,
            Action<enumSDKStdAttributeObserver, object> apply, params enumSDKStdAttributeObserver[] attributes)
        {
            if (!string.IsNullOrEmpty(variable))
            {
                componentManager.AddComponent(control.GetHashCode() + "." + variable,
                    new CWSingleObserver(access, variable, new VariableObserverCallback(control, apply), 0, attributes));
            }
        }

        public void OnUpdate(int id, enumSDKStdAttributeObserver attribute, object value)
        {
            if (_control.IsDisposed)
            {
                return;
            }
            if (_control.InvokeRequired)
            {
                _control.BeginInvoke(_apply, attribute, value);
            }
            else
            {
                _apply(attribute, value);
            }
        }
    }
}
