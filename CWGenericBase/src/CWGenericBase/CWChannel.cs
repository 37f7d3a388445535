using System.Collections.Generic;
using System.Text;
using Jigfdt.Fdt100;

namespace CWGenericBase
{
    /// <summary>Marks a class that receives transaction results of the communication module.</summary>
    public interface ITransactionCallback
    {
    }

    /// <summary>A channel of a DTM: child DTMs are filed below it and talk to their devices through it
    /// (FDT IFdtCommunication); the frame adds children and asks for scans through it.</summary>
    public abstract class CWChannel : IFdtChannel, IFdtCommunication, IFdtChannelSubTopology
    {
        private readonly string[] _protocols;
        private readonly Dictionary<string, IFdtCommunicationEvents> _commLinks = new Dictionary<string, IFdtCommunicationEvents>();
        private readonly List<string> _children = new List<string>();
        private string _scanInvokeId;

        protected CWChannel(string name, CWBaseDTM dtm, CWBaseComm comm, CWBaseBusinessObject bo, string[] protocols)
        {
            ChannelPath = name;
            DTMModule = dtm;
            CommModule = comm;
            BOModule = bo;
            _protocols = protocols;
        }

        public string ChannelPath { get; private set; }

        public CWBaseDTM DTMModule { get; private set; }

        public CWBaseComm CommModule { get; private set; }

        public CWBaseBusinessObject BOModule { get; private set; }

        public CWTracer Tracer
        {
            get { return DTMModule.Tracer; }
        }

        /// <summary>The invoke id of the FDT 1.2.1 scan in progress (null when none).</summary>
        public string IFdtChannelScanInvokeId { get; private set; }

        /// <summary>The callback of the child connected under the communication reference, or null.</summary>
        public IFdtCommunicationEvents GetCommCallback(string commRef)
        {
            IFdtCommunicationEvents callback;
            lock (_commLinks)
            {
                return commRef != null && _commLinks.TryGetValue(commRef, out callback) ? callback : null;
            }
        }

        /// <summary>Files an open connection of a child.</summary>
        public void AddCommLink(string commRef, IFdtCommunicationEvents callback)
        {
            lock (_commLinks)
            {
                _commLinks[commRef] = callback;
            }
        }

        public void RemoveCommLink(string commRef)
        {
            lock (_commLinks)
            {
                if (commRef != null)
                {
                    _commLinks.Remove(commRef);
                }
            }
        }

        /// <summary>FDT 1.2.1 scan: answered through IFdtChannelScanOnScanResponse.</summary>
        public bool ScanRequest(string invokeId, string request)
        {
            IFdtChannelScanInvokeId = invokeId;
            bool started = HandleIFdtChannelScan_ScanRequest(invokeId, request);
            if (!started)
            {
                IFdtChannelScanInvokeId = null;
            }
            return started;
        }

        /// <summary>Cancels the FDT 1.2.1 scan with the invoke id: its result is no longer reported.</summary>
        public bool CancelAction(string invokeId)
        {
            if (invokeId == null || invokeId != IFdtChannelScanInvokeId)
            {
                return false;
            }
            IFdtChannelScanInvokeId = null;
            return true;
        }

        /// <summary>Reports the result of the FDT 1.2 topology scan to the frame.</summary>
        public void OnScanResponse(string response)
        {
            IDtmEvents events = DTMModule.FdtContainer as IDtmEvents;
            if (events != null)
            {
                events.OnScanResponse(DTMModule.SystemTag, _scanInvokeId, response);
            }
        }

        /// <summary>Reports the result of the FDT 1.2.1 scan to the frame, unless it was cancelled.</summary>
        public void IFdtChannelScanOnScanResponse(string response)
        {
            IDtmScanEvents events = DTMModule.FdtContainer as IDtmScanEvents;
            string invokeId = IFdtChannelScanInvokeId;
            IFdtChannelScanInvokeId = null;
            if (events != null && invokeId != null)
            {
                events.OnScanResponse(DTMModule.SystemTag, invokeId, response);
            }
        }

        #region handlers of the derived channel
        protected abstract bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame);

        protected abstract bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame);

        protected abstract bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame);

        protected abstract void HandleIFdtCommunication_Abort(string fieldbusFrame);

        protected abstract bool HandleIFdtChannelSubTopology_ScanRequest(string invokeId);

        protected abstract bool HandleIFdtChannelScan_ScanRequest(string invokeId, string request);

        /// <summary>A child may be added when the frame knows it.</summary>
        protected virtual bool HandleIFdtChannelSubTopology_ValidateAddChild(string childSystemTag)
        {
            IFdtTopology topology = DTMModule.FdtContainer as IFdtTopology;
            if (topology == null || topology.GetDtmForSystemTag(childSystemTag) == null)
            {
                return false;
            }
            topology.ReleaseDtmForSystemTag(childSystemTag);
            return true;
        }

        protected virtual bool HandleIFdtChannelSubTopology_OnAddChild(string childSystemTag)
        {
            if (_children.Contains(childSystemTag))
            {
                return false;
            }
            _children.Add(childSystemTag);
            return true;
        }

        protected virtual bool HandleIFdtChannelSubTopology_OnRemoveChild(string childSystemTag)
        {
            return _children.Remove(childSystemTag);
        }
        #endregion

        #region FDT interfaces
        string IFdtChannel.GetChannelPath()
        {
            return ChannelPath;
        }

        bool IFdtChannel.SetChannelParameters(string parameterPath, string protocolId, string xmlDocument)
        {
            return false;
        }

        string IFdtCommunication.GetSupportedProtocols()
        {
            StringBuilder xml = new StringBuilder("<FDT xmlns=\"x-schema:FDTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:BusCategories>");
            foreach (string protocol in _protocols)
            {
                xml.Append("<fdt:BusCategory busCategory=\"").Append(protocol).Append("\"/>");
            }
            return xml.Append("</fdt:BusCategories></FDT>").ToString();
        }

        bool IFdtCommunication.ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame)
        {
            if (!DTMModule.IsLicensed)
            {
                DTMModule.RefuseUnlicensed(CWBaseDefinitions.LICENSE_OPERATION.ONLINE);
                return false;
            }
            return HandleIFdtCommunication_ConnectRequest(callback, invokeId, protocolId, fieldbusFrame);
        }

        bool IFdtCommunication.TransactionRequest(string invokeId, string fieldbusFrame)
        {
            return HandleIFdtCommunication_TransactionRequest(invokeId, fieldbusFrame);
        }

        bool IFdtCommunication.DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            return HandleIFdtCommunication_DisconnectRequest(invokeId, fieldbusFrame);
        }

        void IFdtCommunication.AbortRequest(string fieldbusFrame)
        {
            HandleIFdtCommunication_Abort(fieldbusFrame);
        }

        bool IFdtChannelSubTopology.ValidateAddChild(string childSystemTag)
        {
            return HandleIFdtChannelSubTopology_ValidateAddChild(childSystemTag);
        }

        bool IFdtChannelSubTopology.OnAddChild(string childSystemTag)
        {
            return HandleIFdtChannelSubTopology_OnAddChild(childSystemTag);
        }

        bool IFdtChannelSubTopology.OnRemoveChild(string childSystemTag)
        {
            return HandleIFdtChannelSubTopology_OnRemoveChild(childSystemTag);
        }

        bool IFdtChannelSubTopology.ScanRequest(string invokeId)
        {
            _scanInvokeId = invokeId;
            return HandleIFdtChannelSubTopology_ScanRequest(invokeId);
        }
        #endregion
    }
}
