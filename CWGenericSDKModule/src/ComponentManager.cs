using System.Collections.Generic;
using SDKTYPELIBLib;

namespace CWGenericSDKModule
{
    /// <summary>The components of a user interface: observers added by name are attached to the host's SDK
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
            RemoveComponent(name);
            _components[name] = component;
            IXPComponent observer = component as IXPComponent;
            if (observer != null && _sdkManager != null)
            {
                observer.Attach(_sdkManager);
            }
        }

        /// <summary>Detaches the component of that name and forgets it.</summary>
        public void RemoveComponent(string name)
        {
            object old;
            if (_components.TryGetValue(name, out old))
            {
                _components.Remove(name);
                if (old is CWSingleObserver)
                {
                    ((CWSingleObserver)old).Detach();
                }
            }
        }

        /// <summary>Detaches every observer.</summary>
        public void Clear()
        {
            foreach (string name in new List<string>(_components.Keys))
            {
                RemoveComponent(name);
            }
        }
    }

    /// <summary>A component that the component manager binds to the host's SDK manager.</summary>
    internal interface IXPComponent
    {
        bool Attach(ISDKManager manager);
    }
}
