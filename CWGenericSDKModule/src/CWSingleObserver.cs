using System.Collections.Generic;
using SDKTYPELIBLib;

namespace CWGenericSDKModule
{
    /// <summary>Receives the attribute values a CWSingleObserver watches.</summary>
    public interface IXPObserverCallback
    {
        void OnUpdate(int id, enumSDKStdAttributeObserver attribute, object value);
    }

    /// <summary>Watches attributes of one host variable: once attached to the host's SDK manager (by the
    /// component manager it is added to) it tells its callback each attribute's value at once and on every
    /// change, under the caller's id.</summary>
    public class CWSingleObserver : ISDKObserverCallback
    {
        private readonly enumSDKAccessType _access;
        private readonly string _variable;
        private readonly IXPObserverCallback _callback;
        private readonly int _id;
        private readonly enumSDKStdAttributeObserver[] _attributes;
        private readonly List<KeyValuePair<ISDKObserver, int>> _attached = new List<KeyValuePair<ISDKObserver, int>>();

        public CWSingleObserver(enumSDKAccessType access, string variable, IXPObserverCallback callback, int id,
            params enumSDKStdAttributeObserver[] attributes)
        {
            _access = access;
            _variable = variable;
            _callback = callback;
            _id = id;
            _attributes = attributes;
        }

        /// <summary>Starts watching through the manager; false when it knows no such variable.</summary>
        public bool Attach(ISDKManager manager)
        {
            ISDKDDObjectID objectId = manager.GetObjectID(_access, _variable);
            if (objectId == null)
            {
                return false;
            }
            ISDKObjectObserver observers = manager.GetObjectObserver(objectId);
            foreach (enumSDKStdAttributeObserver attribute in _attributes)
            {
                ISDKObserver observer = observers.GetStdAttributeObserver(attribute);
                int handle = observer.Attach((int)attribute, this);
                _attached.Add(new KeyValuePair<ISDKObserver, int>(observer, handle));
                observer.Enable(handle);
            }
            return true;
        }

        /// <summary>Stops watching.</summary>
        public void Detach()
        {
            foreach (KeyValuePair<ISDKObserver, int> attached in _attached)
            {
                attached.Key.Detach(attached.Value);
            }
            _attached.Clear();
        }

        void ISDKObserverCallback.Update(int attribute, object value)
        {
            _callback.OnUpdate(_id, (enumSDKStdAttributeObserver)attribute, value);
        }
    }
}
