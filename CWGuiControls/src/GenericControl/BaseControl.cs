using System.Windows.Forms;
using SDKTYPELIBLib;

namespace CWGuiControls.GenericControl
{
    /// <summary>Base of the DTM's user controls.</summary>
    public class BaseControl : UserControl
    {
        /// <summary>Writes the variable through the display (or container) that holds the control; false when it
        /// is not in one or the DTM refuses the value.</summary>
        protected bool WriteVariable(enumSDKAccessType accessType, string menu, string variable, object value)
        {
            IBaseVariableWriter writer = FindWriter(Parent);
            return writer != null && writer.WriteVariable(accessType, menu, variable, value);
        }

        internal static IBaseVariableWriter FindWriter(Control control)
        {
            while (control != null && !(control is IBaseVariableWriter))
            {
                control = control.Parent;
            }
            return control as IBaseVariableWriter;
        }
    }

    /// <summary>A display of a GUI container: the variable controls of one menu.</summary>
    public class BaseDisplayControl : BaseControl, IBaseDisplayManager, IBaseVariableWriter
    {
        public BaseDisplayControl(string menu)
            : this(menu, true)
        {
        }

        /// <summary>With deferWrites false the display's fields write their value at once (Enter); otherwise with
        /// WriteValues.</summary>
        public BaseDisplayControl(string menu, bool deferWrites)
        {
            DisplayName = menu;
            DeferWrites = deferWrites;
        }

        public string DisplayName { get; private set; }

        public bool DeferWrites { get; private set; }

        /// <summary>The container's components (observers of the DTM's variables).</summary>
        public IXPComponentManager ComponentManager { get; private set; }

        /// <summary>Called once the display is bound to the DTM: lets the controls that bind themselves
        /// (IBaseVariableManager) bind.</summary>
        protected virtual void OnInitialised()
        {
            foreach (IBaseVariableManager manager in BaseContainerControl.Descendants<IBaseVariableManager>(this))
            {
                manager.InitializeControl(ComponentManager, this, this);
            }
        }

        /// <summary>Writes the unsaved values of all variable controls of the display; true when all were
        /// written.</summary>
        public bool WriteValues()
        {
            bool ok = true;
            foreach (IBaseVariable variable in BaseContainerControl.Descendants<IBaseVariable>(this))
            {
                ok = variable.WriteValue() && ok;
            }
            return ok;
        }

        public bool WriteVariable(enumSDKAccessType accessType, string menu, string variable, object value)
        {
            IBaseVariableWriter container = FindWriter(Parent);
            return container != null && container.WriteVariable(accessType, menu, variable, value);
        }

        /// <summary>A control of the display has (or no longer has) unsaved changes.</summary>
        public void OnChanged(object source, bool changed)
        {
            IBaseVariableWriter container = FindWriter(Parent);
            if (container != null)
            {
                container.OnChanged(source, changed);
            }
        }

        internal void Initialise(IXPComponentManager componentManager)
        {
            ComponentManager = componentManager;
            OnInitialised();
        }
    }
}
