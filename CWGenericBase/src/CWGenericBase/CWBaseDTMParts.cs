using System;
using System.Collections.Generic;
using CWBaseDefinitions;
using Jigfdt.Fdt100;

namespace CWGenericBase
{
    public delegate void DelegateStateChanged(FDT_STATE oldState, FDT_STATE newState);

    /// <summary>A user interface of the DTM was opened (or closed); nInstances is the number now open for the
    /// function.</summary>
    public delegate void DelegateActiveXChange(bool opened, int functionId, string instanceId, int nInstances);

    /// <summary>A component the DTM hands itself to when it is added (CWBaseDTM.Components).</summary>
    public interface IDTMComponent
    {
        void SetDTM(CWBaseDTM dtm);
    }

    /// <summary>The notifications of a DTM to its frame (IDtmEvents of the frame's container).</summary>
    public class CWDtmEvents
    {
        private readonly CWBaseDTM _dtm;

        internal CWDtmEvents(CWBaseDTM dtm)
        {
            _dtm = dtm;
        }

        private IDtmEvents Frame
        {
            get { return _dtm.FdtContainer as IDtmEvents; }
        }

        /// <summary>Shows the message in the frame (and traces it).</summary>
        public void OnErrorMessage(string message)
        {
            _dtm.Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.NORMAL, "error message: " + message);
            if (Frame != null)
            {
                Frame.OnErrorMessage(_dtm.SystemTag, message);
            }
        }

        public void OnInvokedFunctionFinished(string invokeId, bool success)
        {
            if (Frame != null)
            {
                Frame.OnInvokedFunctionFinished(_dtm.SystemTag, invokeId, success);
            }
        }

        public void OnUploadFinished(string invokeId, bool success)
        {
            if (Frame != null)
            {
                Frame.OnUploadFinished(_dtm.SystemTag, invokeId, success);
            }
        }

        public void OnDownloadFinished(string invokeId, bool success)
        {
            if (Frame != null)
            {
                Frame.OnDownloadFinished(_dtm.SystemTag, invokeId, success);
            }
        }

        public void OnProgress(string title, short percent, bool show)
        {
            if (Frame != null)
            {
                Frame.OnProgress(_dtm.SystemTag, title, percent, show);
            }
        }

        /// <summary>Asks the frame to print the documentation of the function (its id is the document
        /// reference).</summary>
        public void OnPrint(int functionId)
        {
            if (Frame != null)
            {
                Frame.OnPrint(_dtm.SystemTag, functionId.ToString());
            }
        }

        internal void OnFunctionChanged()
        {
            if (Frame != null)
            {
                Frame.OnFunctionChanged(_dtm.SystemTag);
            }
        }

        internal void OnParameterChanged()
        {
            if (Frame != null)
            {
                Frame.OnParameterChanged(_dtm.SystemTag);
            }
        }
    }

    /// <summary>The frame's project tree as the DTM sees it (IFdtTopology of the frame's container).</summary>
    public class CWTopology
    {
        private readonly CWBaseDTM _dtm;

        internal CWTopology(CWBaseDTM dtm)
        {
            _dtm = dtm;
        }

        private IFdtTopology Frame
        {
            get { return _dtm.FdtContainer as IFdtTopology; }
        }

        /// <summary>The system tags of the children below the channel path of the DTM; false (and no children)
        /// where the frame knows none.</summary>
        public bool GetChildNodes(string systemTag, string channelPath, ref string[] children)
        {
            children = Frame == null ? null : Frame.GetChildNodes(systemTag, channelPath);
            bool found = children != null;
            if (!found)
            {
                children = new string[0];
            }
            return found;
        }

        /// <summary>The DTM with the system tag (hand it back with ReleaseDtmForSystemTag), or null.</summary>
        public IDtm GetDtmForSystemTag(string systemTag)
        {
            return Frame == null ? null : Frame.GetDtmForSystemTag(systemTag);
        }

        public bool ReleaseDtmForSystemTag(string systemTag)
        {
            return Frame != null && Frame.ReleaseDtmForSystemTag(systemTag);
        }

        /// <summary>Whether the channel the DTM hangs on offers the protocol; with transitive, also any channel
        /// above it (the frame's parent DTMs, up to the top).</summary>
        public bool DTMParentSupportsProtocol(string protocolId, bool transitive)
        {
            CWBaseDTM dtm = _dtm;
            while (dtm != null)
            {
                if (dtm.ParentCommunication != null
                    && new XmlSeeker(dtm.ParentCommunication.GetSupportedProtocols()).SelectSingleNode("//fdt:BusCategory[translate(@busCategory,'abcdef','ABCDEF')='"
                        + protocolId.ToUpperInvariant() + "']") != null)
                {
                    return true;
                }
                if (!transitive || Frame == null)
                {
                    return false;
                }
                string[] parents = Frame.GetParentNodes(dtm.SystemTag);
                dtm = parents == null || parents.Length == 0 ? null : Frame.GetDtmForSystemTag(parents[0]) as CWBaseDTM;
                if (dtm != null)
                {
                    Frame.ReleaseDtmForSystemTag(dtm.SystemTag);
                }
            }
            return false;
        }
    }

    /// <summary>Named components of the DTM (e.g. the "SDKManager" its user interfaces bind to).</summary>
    public class CWComponents
    {
        private readonly CWBaseDTM _dtm;
        private readonly Dictionary<string, object> _components = new Dictionary<string, object>();

        internal CWComponents(CWBaseDTM dtm)
        {
            _dtm = dtm;
        }

        public void AddComponent(string name, object component)
        {
            _components[name] = component;
            IDTMComponent dtmComponent = component as IDTMComponent;
            if (dtmComponent != null)
            {
                dtmComponent.SetDTM(_dtm);
            }
        }

        /// <summary>The bytes of an FDT byteArray text (two hex digits per byte).</summary>
        public byte[] ConvertStringToByteArray(string text)
        {
            return BaseFunctions.ConvertStringToByteArray(text);
        }

        /// <summary>The component of that name, or null.</summary>
        public object GetComponent(string name)
        {
            object component;
            return _components.TryGetValue(name, out component) ? component : null;
        }
    }

    /// <summary>The user interfaces of the DTM's functions that are open.</summary>
    public class CWActiveX
    {
        private readonly Dictionary<int, int> _open = new Dictionary<int, int>();
        private DelegateActiveXChange _delegates;

        public void AddDelegate(DelegateActiveXChange handler)
        {
            _delegates += handler;
        }

        /// <summary>Called by a user interface when it opens or closes for the function.</summary>
        public void OnActiveXChanged(bool opened, int functionId, string instanceId)
        {
            int count;
            _open.TryGetValue(functionId, out count);
            count = Math.Max(0, count + (opened ? 1 : -1));
            _open[functionId] = count;
            if (_delegates != null)
            {
                _delegates(opened, functionId, instanceId, count);
            }
        }
    }

    /// <summary>Event hub of the DTM.</summary>
    public class CWDelegates
    {
        public event DelegateStateChanged DelegateStateChanged;

        internal void RaiseStateChanged(FDT_STATE oldState, FDT_STATE newState)
        {
            DelegateStateChanged handler = DelegateStateChanged;
            if (handler != null)
            {
                handler(oldState, newState);
            }
        }
    }

    /// <summary>Settings of the DTM: the GUI container the frame opens the function user interfaces in.</summary>
    public class CWDtmConfiguration
    {
        /// <summary>With true, the DTM's release ends with a garbage collection.</summary>
        public bool TriggerGCOnShutDown { get; set; }

        /// <summary>What the FDT parameter document exports of the business object's variables.</summary>
        public EXPORT ExportMode { get; set; }

        public string ContainerProgId { get; set; }

        public string ContainerGuid { get; set; }
    }

    /// <summary>The DTM's texts by scope and label id.</summary>
    public class CWResource
    {
        private ICompResource _resourceManager;

        /// <summary>The source of the texts (the DTM's device driver, through the DTM).</summary>
        public void SetResourceManager(ICompResource resourceManager)
        {
            _resourceManager = resourceManager;
        }

        /// <summary>The text of the label from the resource manager; without one (or a text) the label id.</summary>
        public string GetResourceLabel(string scope, string labelId)
        {
            string text = _resourceManager == null ? null : _resourceManager.GetResourceLabel(scope, labelId);
            return string.IsNullOrEmpty(text) ? labelId : text;
        }
    }

    /// <summary>The texts of a DTM's user interface, by scope and name.</summary>
    public interface ICompResource
    {
        string GetResourceLabel(string scope, string labelId);
    }
}
