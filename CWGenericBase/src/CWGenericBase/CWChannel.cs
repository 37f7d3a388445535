/*
 * Implements the FDT channel side of a DTM. Child DTMs connect, send transactions and disconnect
 * through the IFdtCommunication methods, and the frame adds, removes and scans children through
 * the sub-topology and scan methods. Each explicit interface member forwards to a protected Handle
 * method that derived channels can override; transaction and scan handling are abstract. Open
 * connections are kept by communication reference in two dictionaries under one lock, and the
 * XMLConverter turns children's requests into connect infos and results back into response
 * documents. A connect that arrives before the DTM is online is parked and answered when the DTM's
 * state change reports ONLINE or DISCONNECTED.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using CWBaseDefinitions;
using Jigfdt.Fdt100;
using ZenbeFen.Communication;

namespace CWGenericBase
{
    /// <summary>Receives the results of the transactions it handed to the communication module.</summary>
    public interface ITransactionCallback
    {
        /// <summary>
        /// Called with a finished transaction; CWChannel routes it to the child whose communication
        /// reference it carries.
        /// </summary>
        void OnTransactionResponse(BaseTransactionInfo transaction);

        /// <summary>
        /// Reports a block's progress; CWChannel only traces it.
        /// </summary>
        void OnTransactionBlockStateChange(TransactionBlock block, TBLOCK_STATE state);
    }

    /// <summary>A channel of a DTM: child DTMs are filed below it and talk to their devices through it
    /// (FDT IFdtCommunication); the frame adds children and asks for scans through it.</summary>
    public abstract class CWChannel : IFdtChannel, IFdtCommunication, IFdtChannelSubTopology, ITransactionCallback, IDisposable
    {
        /// <summary>
        /// Bus category ids offered to children, written verbatim into the GetSupportedProtocols
        /// document.
        /// </summary>
        private readonly string[] _protocols;
        /// <summary>
        /// Callback of each connected child by communication reference; its lock also guards
        /// _commInfos, so the two maps change together.
        /// </summary>
        private readonly Dictionary<string, IFdtCommunicationEvents> _commLinks = new Dictionary<string, IFdtCommunicationEvents>();
        /// <summary>
        /// Holds entries only from the connect-info overload of AddCommLink; links filed with a
        /// bare callback have none.
        /// </summary>
        private readonly Dictionary<string, BaseChannelConnectInfo> _commInfos = new Dictionary<string, BaseChannelConnectInfo>();
        /// <summary>
        /// Connect requests waiting for the DTM's own connection; guarded by its own lock, separate
        /// from _commLinks.
        /// </summary>
        private readonly List<BaseChannelConnectInfo> _pendingConnects = new List<BaseChannelConnectInfo>();
        /// <summary>
        /// System tags of the children the frame added, each at most once; not locked.
        /// </summary>
        private readonly List<string> _children = new List<string>();
        /// <summary>
        /// Invoke id of the latest FDT 1.2 sub-topology scan; unlike the 1.2.1 id it is never
        /// cleared and goes with every OnScanResponse.
        /// </summary>
        private string _scanInvokeId;

        /// <summary>
        /// Subscribes to the DTM's state changes so that parked connects get answered; Dispose
        /// removes the subscription.
        /// </summary>
        protected CWChannel(string name, CWBaseDTM dtm, CWBaseComm comm, CWBaseBusinessObject bo, string[] protocols)
        {
            ChannelPath = name;
            DTMModule = dtm;
            CommModule = comm;
            BOModule = bo;
            _protocols = protocols;
            dtm.Delegates.DelegateStateChanged += OnDtmStateChanged;
        }

        /// <summary>The form the gateway DTMs call (012 passes false, 014 true); the flag is not read by this
        /// base.</summary>
        protected CWChannel(string name, CWBaseDTM dtm, CWBaseComm comm, CWBaseBusinessObject bo, bool flag, string[] protocols)
            : this(name, dtm, comm, bo, protocols)
        {
        }

        /// <summary>Converts the children's FDT documents (SetXMLConverter sets it).</summary>
        public BaseCommXMLConverter XMLConverter { get; private set; }

        /// <summary>
        /// Write-only way to set XMLConverter, whose own setter is private.
        /// </summary>
        public BaseCommXMLConverter SetXMLConverter
        {
            set { XMLConverter = value; }
        }

        /// <summary>
        /// Name given to the constructor, returned as the FDT channel path.
        /// </summary>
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
                // A null reference never matches; the lookup shares the lock with AddCommLink and
                // RemoveCommLink.
                return commRef != null && _commLinks.TryGetValue(commRef, out callback) ? callback : null;
            }
        }

        /// <summary>Files an open connection of a child.</summary>
        public void AddCommLink(string commRef, IFdtCommunicationEvents callback)
        {
            lock (_commLinks)
            {
                // Replaces any callback under the same reference; an older entry in _commInfos
                // under that reference is kept.
                _commLinks[commRef] = callback;
            }
        }

        /// <summary>Files an open connection of a child with what its connect request said.</summary>
        public void AddCommLink(string commRef, BaseChannelConnectInfo connectInfo)
        {
            lock (_commLinks)
            {
                // Both maps get the entry under one lock so GetCommCallback and GetCommInfo agree.
                _commLinks[commRef] = connectInfo.Callback;
                _commInfos[commRef] = connectInfo;
            }
        }

        /// <summary>What the child connected under the communication reference asked for, or null.</summary>
        public BaseChannelConnectInfo GetCommInfo(string commRef)
        {
            BaseChannelConnectInfo info;
            lock (_commLinks)
            {
                return commRef != null && _commInfos.TryGetValue(commRef, out info) ? info : null;
            }
        }

        public void RemoveCommLink(string commRef)
        {
            lock (_commLinks)
            {
                // A null reference is ignored; removing an unknown one does nothing.
                if (commRef != null)
                {
                    _commLinks.Remove(commRef);
                    _commInfos.Remove(commRef);
                }
            }
        }

        /// <summary>Tells every connected child that its connection ended (OnAbort) and forgets the
        /// connections.</summary>
        public void AbortAllCommLinks()
        {
            KeyValuePair<string, IFdtCommunicationEvents>[] links;
            lock (_commLinks)
            {
                // The links are copied and both maps cleared under the lock, then OnAbort runs
                // outside it, so the lock is not held during children's callbacks and the iterated
                // array cannot change.
                links = new List<KeyValuePair<string, IFdtCommunicationEvents>>(_commLinks).ToArray();
                _commLinks.Clear();
                _commInfos.Clear();
            }
            foreach (KeyValuePair<string, IFdtCommunicationEvents> link in links)
            {
                link.Value.OnAbort(link.Key);
            }
        }

        /// <summary>Answers a child's connect request: accepted, the connection is filed under its
        /// communication reference.</summary>
        protected virtual bool Handle_OnConnectResponse(bool result, BaseChannelConnectInfo connectInfo)
        {
            // Only an accepted connect is filed; the child is answered either way, with the
            // converter building the response from the result.
            if (result)
            {
                AddCommLink(connectInfo.CommRef, connectInfo);
            }
            connectInfo.Callback.OnConnectResponse(connectInfo.InvokeId, XMLConverter.ConvertConnectResponse(connectInfo, result));
            return result;
        }

        /// <summary>Answers the child with the transaction's result, under the invoke id it asked with.</summary>
        public virtual void OnTransactionResponse(BaseTransactionInfo transaction)
        {
            BaseContextInfo context = transaction.ContextInfo;
            // The context's communication reference wins over the transaction's own; for example
            // context "A" and transaction "B" go to the child under "A". With no matching child
            // the response is dropped.
            IFdtCommunicationEvents callback = GetCommCallback(context != null && context.CommRef != null ? context.CommRef : transaction.CommRef);
            if (callback != null)
            {
                // The child gets back the invoke id it asked with, taken from the context when it
                // holds one, else the transaction's invoke id.
                callback.OnTransactionResponse(context != null && context.OriginInvokeId != null ? context.OriginInvokeId : transaction.InvokeID,
                    XMLConverter.ConvertTransactionResponse(transaction));
            }
        }

        public virtual void OnTransactionBlockStateChange(TransactionBlock block, TBLOCK_STATE state)
        {
            // Only traced at detail level; derived channels override to act on block states.
            Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.TRACE_LEVEL_DETAIL, ChannelPath + ": block " + block.Type + " " + state);
        }

        public void Dispose()
        {
            // Calls Dispose(true) only; the disposing flag is not read.
            Dispose(true);
        }

        /// <summary>Refuses the connects still waiting and forgets the children's connections.</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribing first stops a later state change from answering connects after
            // disposal; parked connects are then refused with false.
            DTMModule.Delegates.DelegateStateChanged -= OnDtmStateChanged;
            AnswerPendingConnects(false);
            lock (_commLinks)
            {
                _commLinks.Clear();
                _commInfos.Clear();
            }
        }

        /// <summary>Children's connects wait for the DTM to get online (or to fail to).</summary>
        private void OnDtmStateChanged(FDT_STATE oldState, FDT_STATE newState)
        {
            // ONLINE accepts all parked connects and DISCONNECTED refuses them; other states such
            // as CONNECTING leave them waiting.
            if (newState == FDT_STATE.ONLINE || newState == FDT_STATE.DISCONNECTED)
            {
                AnswerPendingConnects(newState == FDT_STATE.ONLINE);
            }
        }

        private void AnswerPendingConnects(bool result)
        {
            BaseChannelConnectInfo[] pending;
            lock (_pendingConnects)
            {
                // The list is copied and cleared under its lock and answered outside it, so a
                // connect arriving meanwhile starts a fresh list.
                pending = _pendingConnects.ToArray();
                _pendingConnects.Clear();
            }
            foreach (BaseChannelConnectInfo connectInfo in pending)
            {
                Handle_OnConnectResponse(result, connectInfo);
            }
        }

        private static string CommRefOf(string fieldbusFrame)
        {
            // Takes the first communicationReference attribute anywhere in the child's fieldbus
            // frame; null when there is none.
            XmlAttribute commRef = new XmlSeeker(fieldbusFrame).SelectSingleNode("//@communicationReference") as XmlAttribute;
            return commRef == null ? null : commRef.Value;
        }

        /// <summary>FDT 1.2.1 scan: answered through IFdtChannelScanOnScanResponse.</summary>
        public bool ScanRequest(string invokeId, string request)
        {
            // Stored before the derived handler runs so a response reported from within the
            // handler finds it; cleared again if the scan does not start.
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
            // Only the scan in progress can be cancelled; a null or different id returns false and
            // leaves it running.
            if (invokeId == null || invokeId != IFdtChannelScanInvokeId)
            {
                return false;
            }
            // With the id cleared, IFdtChannelScanOnScanResponse drops the late result.
            IFdtChannelScanInvokeId = null;
            return true;
        }

        /// <summary>Reports the result of the FDT 1.2 topology scan to the frame.</summary>
        public void OnScanResponse(string response)
        {
            // A frame without IDtmEvents gets no scan response.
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
            // The id is taken and cleared before reporting, so each scan's result reaches the
            // frame at most once; with no id (never started, cancelled or already answered)
            // nothing is sent.
            string invokeId = IFdtChannelScanInvokeId;
            IFdtChannelScanInvokeId = null;
            if (events != null && invokeId != null)
            {
                events.OnScanResponse(DTMModule.SystemTag, invokeId, response);
            }
        }

        #region handlers of the derived channel
        /// <summary>A child connects: answered at once while the DTM is online, else once the DTM's own
        /// connect (started here) succeeds or fails.</summary>
        protected virtual bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            // Without a converter, or for a protocol it does not support, the connect is refused
            // at once.
            if (XMLConverter == null || !XMLConverter.SupportsProtocolId(protocolId))
            {
                return false;
            }
            BaseChannelConnectInfo connectInfo = XMLConverter.ConvertConnectRequest(callBack, invokeId, protocolId, fieldbusFrame);
            if (connectInfo == null)
            {
                return false;
            }
            // Any state other than the four listed, such as ONLINE, counts as connected and the
            // child is answered at once with success.
            FDT_STATE state = DTMModule.CurrentState;
            if (state != FDT_STATE.DISCONNECTED && state != FDT_STATE.CONNECTING && state != FDT_STATE.CONNECT_SUCCESSFUL && state != FDT_STATE.VALIDATION)
            {
                return Handle_OnConnectResponse(true, connectInfo);
            }
            // Parked before the DTM's own connect starts, so a state change raised straight away
            // still finds the request.
            lock (_pendingConnects)
            {
                _pendingConnects.Add(connectInfo);
            }
            // Only from DISCONNECTED does the channel start the DTM's connect; in CONNECTING,
            // CONNECT_SUCCESSFUL or VALIDATION it waits for the one under way. If starting fails,
            // the request is taken back and false returned, and the child gets no callback.
            if (state == FDT_STATE.DISCONNECTED && !CommModule.ConnectRequest())
            {
                lock (_pendingConnects)
                {
                    _pendingConnects.Remove(connectInfo);
                }
                return false;
            }
            // True means accepted; the answer reaches the child later through OnConnectResponse.
            return true;
        }

        /// <summary>
        /// Derived channels send the child's transaction; its result comes back through
        /// OnTransactionResponse.
        /// </summary>
        protected abstract bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame);

        /// <summary>A child disconnects: its connection is forgotten and the disconnect answered.</summary>
        protected virtual bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            // A missing or unknown reference returns false; otherwise the link is removed before
            // the child is answered with a frame built from the reference.
            string commRef = CommRefOf(fieldbusFrame);
            IFdtCommunicationEvents callback = GetCommCallback(commRef);
            if (callback == null)
            {
                return false;
            }
            RemoveCommLink(commRef);
            callback.OnDisconnectResponse(invokeId, CWHARTXMLConverter.BuildHARTDisconnectResponseFrame(commRef));
            return true;
        }

        /// <summary>A child aborts its connection: it is forgotten.</summary>
        protected virtual void HandleIFdtCommunication_Abort(string fieldbusFrame)
        {
            // No answer is sent for an abort; an unknown reference changes nothing.
            RemoveCommLink(CommRefOf(fieldbusFrame));
        }

        /// <summary>The channel takes no parameters unless a derived channel does.</summary>
        protected virtual bool HandleIFdtChannel_SetChannelParameters(string parameterPath, string protocolId, string xmlDocument)
        {
            return false;
        }

        /// <summary>
        /// Runs the FDT 1.2 scan; its result goes through OnScanResponse under the id stored by
        /// IFdtChannelSubTopology.ScanRequest.
        /// </summary>
        protected abstract bool HandleIFdtChannelSubTopology_ScanRequest(string invokeId);

        /// <summary>
        /// Runs the FDT 1.2.1 scan; returning false clears the stored invoke id, and a result goes
        /// through IFdtChannelScanOnScanResponse.
        /// </summary>
        protected abstract bool HandleIFdtChannelScan_ScanRequest(string invokeId, string request);

        /// <summary>A child may be added when the frame knows it.</summary>
        protected virtual bool HandleIFdtChannelSubTopology_ValidateAddChild(string childSystemTag)
        {
            // The DTM is fetched only to check that the frame knows it and is handed back with
            // ReleaseDtmForSystemTag.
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
            // A tag already listed is refused with false, keeping each tag once.
            if (_children.Contains(childSystemTag))
            {
                return false;
            }
            _children.Add(childSystemTag);
            return true;
        }

        protected virtual bool HandleIFdtChannelSubTopology_OnRemoveChild(string childSystemTag)
        {
            // False when the tag was not listed.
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
            return HandleIFdtChannel_SetChannelParameters(parameterPath, protocolId, xmlDocument);
        }

        string IFdtCommunication.GetSupportedProtocols()
        {
            // Builds the communication schema document with one BusCategory per protocol; for
            // example two protocols give two BusCategory elements inside one BusCategories.
            StringBuilder xml = new StringBuilder("<FDT xmlns=\"x-schema:FDTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:BusCategories>");
            foreach (string protocol in _protocols)
            {
                xml.Append("<fdt:BusCategory busCategory=\"").Append(protocol).Append("\"/>");
            }
            return xml.Append("</fdt:BusCategories></FDT>").ToString();
        }

        bool IFdtCommunication.ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame)
        {
            // Connecting is refused without an online license, before any protocol or state check.
            if (!DTMModule.Licensed(CWBaseDefinitions.LICENSE_OPERATION.ONLINE))
            {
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
            // Stored before the handler runs so OnScanResponse can report under it; kept even if
            // the scan does not start.
            _scanInvokeId = invokeId;
            return HandleIFdtChannelSubTopology_ScanRequest(invokeId);
        }
        #endregion
    }
}
