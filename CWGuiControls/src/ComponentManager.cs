using System.Collections.Generic;
using CWGenericSDKModule;
using SDKTYPELIBLib;

namespace CWGuiControls
{
    /// <summary>The components of a GUI container: observers added by name are attached to the DTM's SDK
    /// manager (a component of the same name replaces the older one).</summary>
    public class ComponentManager : IXPComponentManager
    {
        private readonly ISDKManager _sdkManager;
        private readonly Dictionary<string, object> _components = new Dictionary<string, object>();

        public ComponentManager(ISDKManager sdkManager)
        {
            _sdkManager = sdkManager;
        }

        public void AddComponent(string name, object component)
        {
            object old;
            if (_components.TryGetValue(name, out old) && old is CWSingleObserver)
            {
                ((CWSingleObserver)old).Detach();
            }
            _components[name] = component;
            CWSingleObserver observer = component as CWSingleObserver;
            if (observer != null && _sdkManager != null)
            {
                observer.Attach(_sdkManager);
            }
        }

        /// <summary>Detaches every observer.</summary>
        public void Clear()
        {
            foreach (object component in _components.Values)
            {
                if (component is CWSingleObserver)
                {
                    ((CWSingleObserver)component).Detach();
                }
            }
            _components.Clear();
        }
    }
}
