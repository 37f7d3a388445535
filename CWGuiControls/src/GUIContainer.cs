using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CWBaseDefinitions;
using CWBASEINTERFACESLib;
using CWGenericBase;
using Jigfdt.Fdt100;
using SDKTYPELIBLib;

namespace CWGuiControls
{
    /// <summary>The GUI container a DTM names for its functions (FDT ActiveX): the frame creates it and hands it
    /// the DTM (Init); it creates the user interface the function names by ProgId and shows it. A user interface
    /// that is itself an FDT ActiveX gets the DTM; an SDK module is initialised with the DTM's "SDKManager"
    /// component and the function's init string, then told the connection state, the language and the lock, and
    /// follows the DTM's state changes.</summary>
    public class GUIContainer : UserControl, IFdtActiveX
    {
        private const string SdkManagerComponent = "SDKManager";

        private CWBaseDTM _dtm;
        private int _functionId = -1;
        private Control _module;
        private ISDKModule _sdkModule;
        private IFdtActiveX _activeX;

        public bool Init(IDtm dtm, string functionCall)
        {
            _dtm = dtm as CWBaseDTM;
            _functionId = CWBaseDTM.FunctionId(functionCall);
            FunctionInfo.Function function = _dtm == null ? null : _dtm.GetFunction(_functionId);
            Type type = function == null ? null : FindClass(function.ProgId, _dtm.GetType().Assembly);
            if (type == null)
            {
                _dtm = null;
                return false;
            }
            object module = Activator.CreateInstance(type);
            _module = module as Control;
            if (_module != null)
            {
                _module.Dock = DockStyle.Fill;
                Controls.Add(_module);
            }
            _activeX = module as IFdtActiveX;
            if (_activeX != null)
            {
                _activeX.Init(dtm, functionCall);
            }
            else
            {
                ISDKModuleProvider provider = module as ISDKModuleProvider;
                _sdkModule = provider != null ? provider.GetSDKModuleInterface() as ISDKModule : module as ISDKModule;
                ISDKManager manager = _dtm.Components.GetComponent(SdkManagerComponent) as ISDKManager;
                _sdkModule.Initialize(GetHashCode().ToString(), _functionId, function.Init ?? "", manager);
                OnDtmStateChanged(FDT_STATE.DISCONNECTED, _dtm.CurrentState);
                _sdkModule.OnLanguageIDChange(manager.DDInformation.LanguageIdentifier);
                _dtm.Delegates.DelegateStateChanged += OnDtmStateChanged;
            }
            _dtm.ActiveX.OnActiveXChanged(true, _functionId, GetHashCode().ToString());
            return true;
        }

        public bool Release()
        {
            if (_dtm == null)
            {
                return false;
            }
            if (_activeX != null)
            {
                _activeX.Release();
            }
            if (_sdkModule != null)
            {
                _dtm.Delegates.DelegateStateChanged -= OnDtmStateChanged;
                _sdkModule.Disconnect();
            }
            if (_module != null)
            {
                Controls.Remove(_module);
                _module.Dispose();
            }
            _dtm.ActiveX.OnActiveXChanged(false, _functionId, GetHashCode().ToString());
            _dtm = null;
            return true;
        }

        /// <summary>Online while the DTM is connected; the module's GUI is locked while an up- or download
        /// rewrites the data.</summary>
        private void OnDtmStateChanged(FDT_STATE oldState, FDT_STATE newState)
        {
            bool online = newState == FDT_STATE.ONLINE || newState == FDT_STATE.ONLINE_ACTIVE
                          || newState == FDT_STATE.UPLOADING || newState == FDT_STATE.DOWNLOADING;
            _sdkModule.OnConnectionStatusChange(_dtm.SystemTag, online ? enumSDKConnectionState.enumSDKConnectionState_ONLINE
                : enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED);
            if (newState == FDT_STATE.UPLOADING || newState == FDT_STATE.DOWNLOADING)
            {
                _sdkModule.LockGUI();
            }
            else
            {
                _sdkModule.UnlockGUI();
            }
        }

        /// <summary>The class registered under the ProgId (its [ProgId] attribute, else its full type name): among
        /// the loaded assemblies, then among those installed beside the DTM; null when none is.</summary>
        public static Type FindClass(string progId, Assembly dtmAssembly)
        {
            Type type = FindClass(progId, AppDomain.CurrentDomain.GetAssemblies());
            if (type == null && !string.IsNullOrEmpty(progId))
            {
                string folder = Path.GetDirectoryName(new Uri(dtmAssembly.CodeBase).LocalPath);
                HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .Select(a => a.GetName().Name), StringComparer.OrdinalIgnoreCase);
                List<Assembly> installed = new List<Assembly>();
                foreach (string file in Directory.GetFiles(folder, "*.dll").Where(f => !loaded.Contains(Path.GetFileNameWithoutExtension(f))))
                {
                    try
                    {
                        installed.Add(Assembly.LoadFrom(file));
                    }
                    catch (BadImageFormatException)
                    {
                    }
                }
                type = FindClass(progId, installed);
            }
            return type;
        }

        private static Type FindClass(string progId, IEnumerable<Assembly> assemblies)
        {
            foreach (Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute), false);
                    if (attribute != null ? attribute.Value == progId : type.FullName == progId)
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>The simple container the DTMs open their about boxes in.</summary>
    [ProgId("CWGC7SIMPLE.CWGC7SimpleCtrl.1")]
    [Guid("B932E95E-6DD2-40E5-954B-52334E79E75F")]
    public class CWGC7SimpleCtrl : GUIContainer
    {
    }

    /// <summary>The GUI container of the HART-IP communication DTM (010).</summary>
    [ProgId("CWGUICONTAINER.HARTIPCommGUIContainer")]
    [Guid("8389F49F-1166-4B2C-81A8-93F6C338B2E1")]
    public class HARTIPCommGUIContainer : GUIContainer
    {
    }

    /// <summary>The GUI container of the backplane gateway DTM (012).</summary>
    [ProgId("CWGUICONTAINER.PFLBFBBackplaneGUIContainer")]
    [Guid("327C4DCF-4B55-4723-B524-0234B1B342A1")]
    public class PFLBFBBackplaneGUIContainer : GUIContainer
    {
    }

    /// <summary>The GUI container of the I/O module DTM (014).</summary>
    [ProgId("CWGUICONTAINER.PFLBFBModuleGUIContainer")]
    [Guid("ABB8DE4B-8874-48D2-8CD4-BD7A50823766")]
    public class PFLBFBModuleGUIContainer : GUIContainer
    {
    }
}
