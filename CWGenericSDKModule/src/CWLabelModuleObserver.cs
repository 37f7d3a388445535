using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using SDKTYPELIBLib;

namespace CWGenericSDKModule
{
    /// <summary>What a label-module observer reports of its label.</summary>
    public enum enumLabelModuleObserverType
    {
        /// <summary>The label's text in the host's language.</summary>
        Label,
    }

    /// <summary>Receives the texts a CWLabelModuleObserver looks up.</summary>
    public interface IXPLabelModuleObserverCallback
    {
        void OnUpdate(int id, enumLabelModuleObserverType type, object value);
    }

    /// <summary>Looks up one label of a module's label table (the resources "&lt;module&gt;.Labels" of the loaded
    /// assembly named after the module) in the host's language, once attached to the host's SDK manager by the
    /// component manager it is added to, and tells its callback the text under the caller's id. A label the
    /// table lacks is not reported (the control keeps its own text).</summary>
    public class CWLabelModuleObserver : IXPComponent
    {
        private readonly string _moduleScope;
        private readonly string _labelName;
        private readonly IXPLabelModuleObserverCallback _callback;
        private readonly int _id;
        private readonly enumLabelModuleObserverType[] _types;

        public CWLabelModuleObserver(enumSDKAccessType access, string moduleScope, string labelName,
            IXPLabelModuleObserverCallback callback, int id, params enumLabelModuleObserverType[] types)
        {
            _moduleScope = moduleScope;
            _labelName = labelName;
            _callback = callback;
            _id = id;
            _types = types;
        }

        /// <summary>Reports the label's text; false when the module has no label table or no such label.</summary>
        public bool Attach(ISDKManager manager)
        {
            Assembly module = Array.Find(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == _moduleScope);
            if (module == null || module.GetManifestResourceInfo(_moduleScope + ".Labels.resources") == null)
            {
                return false;
            }
            CultureInfo culture = CultureInfo.InvariantCulture;
            try
            {
                culture = CultureInfo.GetCultureInfo(manager.DDInformation.LanguageIdentifier ?? "");
            }
            catch (ArgumentException)
            {
                // An unknown language identifier reads the neutral texts.
            }
            string text = new ResourceManager(_moduleScope + ".Labels", module).GetString(_labelName, culture);
            if (text == null)
            {
                return false;
            }
            foreach (enumLabelModuleObserverType type in _types)
            {
                _callback.OnUpdate(_id, type, text);
            }
            return true;
        }
    }
}
