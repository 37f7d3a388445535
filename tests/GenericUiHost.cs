/*
 * Acts as the device SDK host in memory: one object serves as the manager, the DD information and
 * the DD processing. Values are kept per DD identifier and attribute. An observer is reached
 * through GetObjectID, GetObjectObserver and GetStdAttributeObserver, then Attach and Enable.
 * Enable sends the current value at once, and Set stores a value, sends it to every enabled
 * callback and pumps the UI messages. Processing calls are only recorded as text and are marked
 * successful before they return.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SDKTYPELIBLib;

namespace Tests
{
    /// <summary>
    /// The device-SDK host a generic UI module is loaded by (the frame hands its ISDKManager to ISDKModule.Initialize):
    /// DD values per identifier and attribute, sent to every enabled observer now and on each change.
    /// </summary>
    internal class GenericUiHost : ISDKManager, ISDKDDInformation, ISDKDDProcessing
    {
        /// <summary>
        /// Holds only the DD identifier. GetObjectID ignores the access type, and Done and
        /// GetObjectObserver cast back to Id, so they accept only IDs made by this host.
        /// </summary>
        private class Id : ISDKDDObjectID
        {
            public string Name;
        }

        /// <summary>
        /// One entry per identifier and attribute. Handles are indexes into _attached, and nothing
        /// is removed from that list, so a handle stays valid after Detach, which only disables it.
        /// </summary>
        private class Attribute : ISDKObserver
        {
            public readonly List<ISDKObserverCallback> Enabled = new List<ISDKObserverCallback>();
            private readonly List<ISDKObserverCallback> _attached = new List<ISDKObserverCallback>();
            public object Value;
            /// <summary>
            /// The attribute's enum value, passed as the first argument of every Update.
            /// </summary>
            public int Code;

            public int Attach(int iAttribute, ISDKObserverCallback pCallback) { _attached.Add(pCallback); return _attached.Count - 1; }
            /// <summary>
            /// A late observer receives the stored value when it is enabled; while Value is null,
            /// nothing is sent until the first Set.
            /// </summary>
            public void Enable(int iHandle) { Enabled.Add(_attached[iHandle]); if (Value != null) _attached[iHandle].Update(Code, Value); }
            public void Disable(int iHandle) { Enabled.Remove(_attached[iHandle]); }
            public void Detach(int iHandle) { Disable(iHandle); }
        }

        private class Observer : ISDKObjectObserver
        {
            public GenericUiHost Host;
            public string Name;
            /// <summary>
            /// Each call looks up the host's shared entry, so an observer and a later Set meet at
            /// the same Attribute.
            /// </summary>
            public ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver enAttribute) { return Host.Get(Name, enAttribute); }
        }

        private readonly Dictionary<string, Attribute> _attributes = new Dictionary<string, Attribute>();

        /// <summary>The DD processing calls in order ("Call menu.object=value"); each completes at once.</summary>
        public readonly List<string> Calls = new List<string>();

        public GenericUiHost(string dataPath) { DataPath = dataPath; }

        private Attribute Get(string name, enumSDKStdAttributeObserver attribute)
        {
            // Example: identifier "var_message" gives "var_message/" followed by the attribute's
            // enum name; the first lookup creates the entry with a null value.
            string key = name + "/" + attribute;
            Attribute a;
            if (!_attributes.TryGetValue(key, out a))
            {
                _attributes[key] = a = new Attribute { Code = (int)attribute };
            }
            return a;
        }

        /// <summary>Sets a DD value and sends it to the enabled observers.</summary>
        public void Set(string name, enumSDKStdAttributeObserver attribute, object value)
        {
            Attribute a = Get(name, attribute);
            a.Value = value;
            // Iterates over a copy, so a callback that enables or disables an observer during
            // Update cannot break the loop.
            foreach (ISDKObserverCallback callback in a.Enabled.ToArray())
            {
                callback.Update(a.Code, value);
            }
            // Lets controls handle the messages the updates posted on the calling thread before
            // Set returns.
            Application.DoEvents();
        }

        public string DataPath { get; private set; }
        public string LanguageIdentifier { get { return "en"; } }
        public string CompilationTime { get { return string.Empty; } }
        public ISDKDDInformation DDInformation { get { return this; } }
        public ISDKDDProcessing DDProcessing { get { return this; } }
        public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccess, string strDDIdentifier) { return new Id { Name = strDDIdentifier }; }
        public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID) { return new Observer { Host = this, Name = ((Id)pObjectID).Name }; }
        /// <summary>
        /// Always answers that the module can disconnect.
        /// </summary>
        public enumSDKQueryDisconnectResult DestroyModule(string moduleID) { return enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT; }
    
        private void Done(string call, ISDKDDObjectID menu, ISDKDDObjectID item, object value, ISDKAsyncStatus status)
        {
            // Example: ExecuteMenuObject with menu "m", item "v" and value 5 is recorded as
            // "ExecuteMenuObject m.v=5"; a null item or value is left out.
            Calls.Add(call + " " + ((Id)menu).Name + (item == null ? string.Empty : "." + ((Id)item).Name) + (value == null ? string.Empty : "=" + value));
            if (status != null)
            {
                status.Status = enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS;
            }
        }

        public void StartMenu(ISDKDDObjectID pMenu, ISDKAsyncStatus pStatus) { Done("StartMenu", pMenu, null, null, pStatus); }
        public void ExitMenu(ISDKDDObjectID pMenu, ISDKAsyncStatus pStatus) { Done("ExitMenu", pMenu, null, null, pStatus); }
        public void EnterMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done("EnterMenuObject", pMenu, pObject, null, pStatus); }
        public void ExecuteMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, object varValue, ISDKAsyncStatus pStatus) { Done("ExecuteMenuObject", pMenu, pObject, varValue, pStatus); }
        public void ExitMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done("ExitMenuObject", pMenu, pObject, null, pStatus); }
        public void StartEditDisplay(ISDKDDObjectID pEditDisplay, ISDKAsyncStatus pStatus) { Done("StartEditDisplay", pEditDisplay, null, null, pStatus); }
        public void ExitEditDisplay(ISDKDDObjectID pEditDisplay, ISDKAsyncStatus pStatus) { Done("ExitEditDisplay", pEditDisplay, null, null, pStatus); }
        public void EnterEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done("EnterEditDisplayObject", pEditDisplay, pObject, null, pStatus); }
        public void ExecuteEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, object varValue, ISDKAsyncStatus pStatus) { Done("ExecuteEditDisplayObject", pEditDisplay, pObject, varValue, pStatus); }
        public void ExitEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus) { Done("ExitEditDisplayObject", pEditDisplay, pObject, null, pStatus); }
    }
}
