using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using CWGenericBase;
using Jigfdt.Fdt100;

namespace CWGuiControls
{
    /// <summary>The GUI container: the ActiveX control a frame opens for a function of a DTM (the ProgId the DTM
    /// reports, its Configuration.ContainerProgId). It shows the user interface that the DTM's function list names
    /// for the function, a control class found by its [ProgId] among the loaded assemblies (no COM), and hands it
    /// the DTM and the function call.</summary>
    public class GUIContainer : UserControl, IFdtActiveX
    {
        private IFdtActiveX _function;

        public bool Init(IDtm dtm, string functionCall)
        {
            CWBaseDTM baseDtm = dtm as CWBaseDTM;
            XmlAttribute id = new XmlSeeker(functionCall).SelectSingleNode("//@functionId") as XmlAttribute;
            FunctionInfo.Function function = baseDtm == null || id == null ? null : baseDtm.GetFunction(Convert.ToInt32(id.Value));
            Type type = function == null ? null : AppDomain.CurrentDomain.GetAssemblies().SelectMany(ExportedTypes)
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(a => a.Value == function.ProgId));
            if (type == null)
            {
                return false;
            }
            Control control = (Control)Activator.CreateInstance(type);
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            _function = control as IFdtActiveX;
            return _function == null || _function.Init(dtm, functionCall);
        }

        public bool Release()
        {
            return _function == null || _function.Release();
        }

        private static Type[] ExportedTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (Exception)
            {
                return new Type[0];
            }
        }
    }

    /// <summary>The GUI container of the HART-IP communication DTM (010).</summary>
    [ComVisible(true)]
    [ProgId("CWGUICONTAINER.HARTIPCommGUIContainer")]
    [Guid("8389F49F-1166-4B2C-81A8-93F6C338B2E1")]
    public class HARTIPCommGUIContainer : GUIContainer
    {
    }
}
