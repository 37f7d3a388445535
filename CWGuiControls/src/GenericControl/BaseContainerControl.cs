using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CWGenericBase;
using CWGenericSDKModule;
using Jigfdt.Fdt100;
using Microsoft.Win32;
using SDKTYPELIBLib;

namespace CWGuiControls.GenericControl
{
    /// <summary>The user interface of a DTM function (FDT ActiveX): the frame creates it and hands it the DTM
    /// (Init); it binds its controls to the DTM's variables through the DTM's "SDKManager" component and
    /// writes the user's edits into the DTM's business object.</summary>
    public class BaseContainerControl : UserControl, IFdtActiveX, IBaseVariableWriter
    {
        private const string SdkManagerComponent = "SDKManager";

        private CWBaseDTM _dtm;
        private ComponentManager _components;
        private int _functionId = -1;
        private string _writeMenu = "";

        /// <summary>Write mode of the variable controls that do not set their own.</summary>
        public enumWriteValueMode DefaultWriteValueMode { get; set; }

        /// <summary>Whether a control of the container holds an unsaved change.</summary>
        public bool Changed { get; private set; }

        /// <summary>Registers a GUI container class for COM (regasm).</summary>
        public static void ComRegisterGui(Type t)
        {
            Registry.ClassesRoot.CreateSubKey(@"CLSID\" + t.GUID.ToString("B") + @"\Control").Close();
        }

        public static void ComUnregisterGui(Type t)
        {
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + t.GUID.ToString("B") + @"\Control", false);
        }

        /// <summary>The menu the container's writes belong to.</summary>
        protected void SetWriteMenu(string menu)
        {
            _writeMenu = menu;
        }

        /// <summary>Shows the display of that name and hides the others.</summary>
        protected void ShowDisplay(string displayName)
        {
            foreach (BaseDisplayControl display in Descendants<BaseDisplayControl>(this))
            {
                display.Visible = display.DisplayName == displayName;
            }
        }

        public bool Init(IDtm dtm, string functionCall)
        {
            _dtm = dtm as CWBaseDTM;
            if (_dtm == null)
            {
                return false;
            }
            _components = new ComponentManager(_dtm.Components.GetComponent(SdkManagerComponent) as ISDKManager);
            foreach (IBoundControl control in Descendants<IBoundControl>(this))
            {
                control.Bind(_components, BaseControl.FindWriter(((Control)control).Parent) ?? this);
            }
            foreach (BaseDisplayControl display in Descendants<BaseDisplayControl>(this))
            {
                display.Initialise(_components);
            }
            _functionId = CWBaseDTM.FunctionId(functionCall);
            _dtm.ActiveX.OnActiveXChanged(true, _functionId, GetHashCode().ToString());
            return true;
        }

        public bool Release()
        {
            if (_dtm == null)
            {
                return false;
            }
            _components.Clear();
            _dtm.ActiveX.OnActiveXChanged(false, _functionId, GetHashCode().ToString());
            _dtm = null;
            return true;
        }

        /// <summary>A user's edit, written into the DTM's business object.</summary>
        public bool WriteVariable(enumSDKAccessType accessType, string menu, string variable, object value)
        {
            if (_dtm == null)
            {
                return false;
            }
            _dtm.Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.NORMAL, "write " + (menu ?? _writeMenu) + "/" + variable);
            return _dtm.BOModule.WriteGUIValue(variable, value);
        }

        public void OnChanged(object source, bool changed)
        {
            Changed = changed;
        }

        /// <summary>All controls below the control that are of type T, depth first.</summary>
        internal static IEnumerable<T> Descendants<T>(Control control) where T : class
        {
            foreach (Control child in control.Controls)
            {
                T match = child as T;
                if (match != null)
                {
                    yield return match;
                }
                foreach (T inner in Descendants<T>(child))
                {
                    yield return inner;
                }
            }
        }
    }
}
