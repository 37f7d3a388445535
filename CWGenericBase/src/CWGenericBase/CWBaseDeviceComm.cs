/*
 * Connects a DTM to its device through the parent channel and runs the device's transactions
 * there. ConnectRequest asks the parent to connect, and the parent answers in OnConnectResponse.
 * The answer's communication reference is kept, and the derived module's validation transactions
 * then go out one at a time through ValidationRun and the transaction manager. Validated ends the
 * connect in ONLINE, or disconnects. The manager and module share the module's XMLConverter and
 * CommunicationReference. The manager holds non-validation requests while the DTM connects, keeps
 * sent ones by invoke id until the parent answers, and passes each answer to the transaction's
 * callback.
 */
using System;
using System.Collections.Generic;
using CWBaseDefinitions;
using Jigfdt.Fdt100;
using ZenbeFen.Communication;

namespace CWGenericBase
{
    /// <summary>Communication module of a DTM whose device is reached through its parent's channel: connects
    /// with the parent's IFdtCommunication (its XMLConverter builds the documents), runs the validation
    /// transactions, then sends transactions through its transaction manager.</summary>
    public abstract class CWBaseDeviceComm : CWBaseComm, IFdtCommunicationEvents, ITransactionCallback
    {
        /// <summary>Settings of the communication module.</summary>
        public class CommConfiguration
        {
            /// <summary>Transactions one child may have pending at once.</summary>
            public int MaxPendingJobs { get; set; }
        }

        /// <summary>
        /// The invoke id of the latest disconnect request; OnDisconnectResponse compares the
        /// answer's id with it to report whether the answer is for this module's own request.
        /// </summary>
        private string _disconnectInvokeId;

        protected CWBaseDeviceComm()
        {
            // Created up front, so Configuration is never null for derived modules; MaxPendingJobs
            // stays 0 until set.
            Configuration = new CommConfiguration();
        }

        public CommConfiguration Configuration { get; private set; }

        /// <summary>The parent channel's communication (IDtm.SetCommunication).</summary>
        public IFdtCommunication FdtCommunication
        {
            // Null when no DTM module is attached, so the null check in ConnectRequest covers both
            // a missing module and a parent that has not handed over its communication.
            get { return DTMModule == null ? null : DTMModule.ParentCommunication; }
        }

        /// <summary>The reference of the connection to the parent (null while not connected).</summary>
        public string CommunicationReference { get; private set; }

        /// <summary>The device's address the connect request names.</summary>
        public object BusAddress { get; set; }

        /// <summary>
        /// Must be set before a connect reaches validation: ValidationRun sends through it without
        /// a null check, and parent answers are dropped while it is null.
        /// </summary>
        public CWTransactionManagerFDT TransactionManager { get; private set; }

        public void SetTransactionManager(CWTransactionManagerFDT transactionManager)
        {
            TransactionManager = transactionManager;
        }

        /// <summary>Connects to the device through the parent; CONNECTING is raised first, so the DTM can
        /// choose its converter.</summary>
        public override bool ConnectRequest()
        {
            // Only a DISCONNECTED DTM, licensed for online use and with a parent communication,
            // may connect; a call while connecting or online returns false and changes nothing.
            if (FdtCommunication == null || DTMModule.CurrentState != FDT_STATE.DISCONNECTED || !DTMModule.Licensed(LICENSE_OPERATION.ONLINE))
            {
                return false;
            }
            // From this state on, the transaction manager holds every non-validation request until
            // the DTM reaches ONLINE or DISCONNECTED.
            FDTStateChangeRequest(FDT_STATE.CONNECTING);
            // A fresh GUID is the invoke id, and a null BusAddress is sent as 0. The answer comes
            // later through IFdtCommunicationEvents.OnConnectResponse, so true only means the
            // parent accepted the request.
            bool sent = XMLConverter != null && FdtCommunication.ConnectRequest(this, Guid.NewGuid().ToString(), XMLConverter.ProtocolId,
                XMLConverter.ConvertConnectRequest(BusAddress ?? 0));
            if (!sent)
            {
                // Returns to DISCONNECTED when the converter is missing or the parent refuses,
                // which also fails any held transactions with DEVICE_NOT_CONNECTED.
                FDTStateChangeRequest(FDT_STATE.DISCONNECTED);
            }
            return sent;
        }

        public override bool DisconnectRequest()
        {
            // Without a reference there is no connection to end, so release and failed connects
            // before any successful connect do nothing here.
            if (CommunicationReference == null)
            {
                return false;
            }
            _disconnectInvokeId = Guid.NewGuid().ToString();
            // The reference is escaped because it sits in an XML attribute; for example, a&b
            // becomes a&amp;b.
            return FdtCommunication.DisconnectRequest(_disconnectInvokeId, "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\"><DisconnectRequest communicationReference=\""
                + System.Security.SecurityElement.Escape(CommunicationReference) + "\"/></FDT>");
        }

        #region handlers of the derived module
        protected override void OnInitialized()
        {
            Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.NORMAL, GetType().Name + " initialized");
        }

        /// <summary>Called once the DTM is configured.</summary>
        protected virtual void OnConfigured()
        {
            Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.NORMAL, GetType().Name + " configured");
        }

        /// <summary>Ends the connection to the parent.</summary>
        protected override void OnRelease()
        {
            // The reference and state are cleared when the parent answers in OnDisconnectResponse,
            // not here.
            if (CommunicationReference != null)
            {
                DisconnectRequest();
            }
        }

        /// <summary>
        /// Derived modules fill the queue for the upload named by invokeId; because the callback is
        /// passed by reference, it can be replaced.
        /// </summary>
        public abstract void GetUploadTransactions(string invokeId, ref TransactionQueue upload, ref ITransactionCallback callback);

        /// <summary>
        /// Same contract as the upload, for a download.
        /// </summary>
        public abstract void GetDownloadTransactions(string invokeId, ref TransactionQueue download, ref ITransactionCallback callback);

        /// <summary>The transactions that check the device after a connect; false ends the connect.</summary>
        public abstract bool GetValidationTransactions(ref TransactionQueue validation, ref ITransactionCallback callback);

        /// <summary>A transaction of the module's own blocks (validation...) came back.</summary>
        public abstract void OnTransactionResponse(BaseTransactionInfo transaction);

        /// <summary>
        /// By default this only traces; ValidationRun forwards the block state changes of
        /// validation transactions here.
        /// </summary>
        public virtual void OnTransactionBlockStateChange(TransactionBlock block, TBLOCK_STATE state)
        {
            Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.TRACE_LEVEL_DETAIL, "block " + block.Type + " " + state);
        }

        /// <summary>Up- or download cancelled by the frame; true when the module stopped one.</summary>
        protected virtual bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
        {
            // By default nothing was cancelled.
            return false;
        }

        /// <summary>The parent ended the connection.</summary>
        protected virtual bool HandleIFdtCommunicationEvent_OnAbort(string communicationReference)
        {
            // The reference is cleared before the state changes, so a DisconnectRequest made from
            // a state handler returns false instead of addressing the ended connection.
            CommunicationReference = null;
            FDTStateChangeRequest(FDT_STATE.DISCONNECTED);
            return true;
        }

        protected virtual void HandleIFdtCommunicationEvent_OnConnectResponse(bool connectSuccessful, BaseCommConnectInfo connectInfo)
        {
            Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.NORMAL, "connect " + (connectSuccessful ? "succeeded" : "failed"));
        }

        protected virtual void HandleIFdtCommunicationEvent_OnDisconnectResponse(bool success, string response)
        {
            Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.NORMAL, "disconnected");
        }
        #endregion

        /// <summary>
        /// Lets code in this assembly reach the protected OnConfigured.
        /// </summary>
        internal void Configured()
        {
            OnConfigured();
        }

        /// <summary>
        /// Lets code in this assembly reach the protected cancel handler; its result is the
        /// handler's.
        /// </summary>
        internal bool CancelAction(string invokeId)
        {
            return HandleIDtmOnlineParameter_CancelAction(invokeId);
        }

        /// <summary>Runs the validation block one transaction after the other; the connect succeeds when
        /// every one came back and none set BR_COMMUNICATIONS_ERROR.</summary>
        private sealed class ValidationRun : ITransactionCallback
        {
            private readonly CWBaseDeviceComm _comm;
            private readonly TransactionQueue _queue;
            private readonly BaseCommConnectInfo _connectInfo;

            internal ValidationRun(CWBaseDeviceComm comm, TransactionQueue queue, BaseCommConnectInfo connectInfo)
            {
                _comm = comm;
                _queue = queue;
                _connectInfo = connectInfo;
            }

            /// <summary>
            /// An empty queue counts as success at once. This run is the callback, so each answer
            /// returns to OnTransactionResponse, which calls SendNext again; that keeps one
            /// validation transaction in flight at a time.
            /// </summary>
            internal void SendNext()
            {
                if (_queue.Count == 0)
                {
                    _comm.Validated(true, _connectInfo);
                    return;
                }
                BaseTransactionInfo transaction = _queue.Dequeue();
                // Marked VALIDATION, so the manager sends it while the state is VALIDATION instead
                // of holding it.
                transaction.TBlock.Type = TRANSACTION_TYPE.VALIDATION;
                // A refused request fails the connect, and the rest of the queue is never sent.
                if (!_comm.TransactionManager.TransactionRequest(transaction, this))
                {
                    _comm.Validated(false, _connectInfo);
                }
            }

            public void OnTransactionResponse(BaseTransactionInfo transaction)
            {
                // The derived module sees every answer first, even one that fails validation.
                _comm.OnTransactionResponse(transaction);
                // Any error other than NO_ERROR and TRANSACTION_RESPONSE fails the run, as does
                // BR_COMMUNICATIONS_ERROR; for example, DEVICE_NOT_CONNECTED stops it with
                // transactions left in the queue.
                if (transaction.TBlock.BlockResult == BLOCK_RESULT.BR_COMMUNICATIONS_ERROR
                    || (transaction.CommError != COMMUNICATION_ERROR.NO_ERROR && transaction.CommError != COMMUNICATION_ERROR.TRANSACTION_RESPONSE))
                {
                    _comm.Validated(false, _connectInfo);
                    return;
                }
                SendNext();
            }

            public void OnTransactionBlockStateChange(TransactionBlock block, TBLOCK_STATE state)
            {
                _comm.OnTransactionBlockStateChange(block, state);
            }
        }

        /// <summary>
        /// The single end of a connect attempt after the parent's answer. The derived handler is
        /// told last, so it already sees the final state.
        /// </summary>
        private void Validated(bool success, BaseCommConnectInfo connectInfo)
        {
            if (success)
            {
                FDTStateChangeRequest(FDT_STATE.ONLINE);
            }
            else
            {
                // Must come before the reference is cleared: DisconnectRequest returns false
                // without a reference, which would leave the parent's connection open.
                DisconnectRequest();
                CommunicationReference = null;
                FDTStateChangeRequest(FDT_STATE.DISCONNECTED);
            }
            HandleIFdtCommunicationEvent_OnConnectResponse(success, connectInfo);
        }

        #region IFdtCommunicationEvents (the parent's answers)
        void IFdtCommunicationEvents.OnConnectResponse(string invokeId, string response)
        {
            BaseCommConnectInfo connectInfo = null;
            // An unreadable answer or a missing converter keeps no reference and goes straight to
            // DISCONNECTED; the handler may then receive a null connectInfo.
            if (XMLConverter == null || !XMLConverter.ConvertConnectResponse(response, ref connectInfo))
            {
                FDTStateChangeRequest(FDT_STATE.DISCONNECTED);
                HandleIFdtCommunicationEvent_OnConnectResponse(false, connectInfo);
                return;
            }
            // Stored before validation because the converter builds each HART transaction request
            // with this reference.
            CommunicationReference = connectInfo.CommRef;
            FDTStateChangeRequest(FDT_STATE.CONNECT_SUCCESSFUL);
            TransactionQueue validation = new TransactionQueue();
            ITransactionCallback callback = this;
            // False from the derived module fails the connect the same way a failed validation
            // does.
            if (!GetValidationTransactions(ref validation, ref callback))
            {
                Validated(false, connectInfo);
                return;
            }
            FDTStateChangeRequest(FDT_STATE.VALIDATION);
            // Starts the run with its first transaction; the rest follow from each answer.
            new ValidationRun(this, validation, connectInfo).SendNext();
        }

        void IFdtCommunicationEvents.OnTransactionResponse(string invokeId, string response)
        {
            if (TransactionManager != null)
            {
                // The manager matches the answer to its transaction by invoke id; without a
                // manager the answer is dropped.
                TransactionManager.OnTransactionResponse(invokeId, response);
            }
        }

        void IFdtCommunicationEvents.OnDisconnectResponse(string invokeId, string response)
        {
            // Any disconnect answer ends the connection; success is true only if its invoke id is
            // that of this module's latest request.
            CommunicationReference = null;
            FDTStateChangeRequest(FDT_STATE.DISCONNECTED);
            HandleIFdtCommunicationEvent_OnDisconnectResponse(invokeId == _disconnectInvokeId, response);
        }

        void IFdtCommunicationEvents.OnAbort(string communicationReference)
        {
            HandleIFdtCommunicationEvent_OnAbort(communicationReference);
        }
        #endregion
    }

    /// <summary>Sends the DTM's transactions through the parent's IFdtCommunication: the communication
    /// module's converter builds each request and reads each answer, which goes to the transaction's
    /// callback.</summary>
    public class CWTransactionManagerFDT
    {
        /// <summary>
        /// May be null; FdtCommunication then falls back to the communication module's parent
        /// communication on each use.
        /// </summary>
        private readonly IFdtCommunication _fdtCommunication;
        /// <summary>
        /// Sent transactions awaiting an answer, keyed by invoke id and guarded by their own lock.
        /// </summary>
        private readonly Dictionary<string, BaseTransactionInfo> _pending = new Dictionary<string, BaseTransactionInfo>();
        /// <summary>
        /// Requests held while the DTM connects; the list is also the lock that makes the state
        /// check and the add one step.
        /// </summary>
        private readonly List<BaseTransactionInfo> _whileConnecting = new List<BaseTransactionInfo>();

        public CWTransactionManagerFDT(IFdtCommunication fdtCommunication, CWBaseDTM dtm)
        {
            _fdtCommunication = fdtCommunication;
            DTMModule = dtm;
            // The subscription stays for the manager's lifetime, so state changes release the held
            // requests.
            dtm.Delegates.DelegateStateChanged += OnStateChanged;
        }

        public CWBaseDTM DTMModule { get; private set; }

        /// <summary>The parent's communication: the one given, else the communication module's.</summary>
        public IFdtCommunication FdtCommunication
        {
            get { return _fdtCommunication ?? (CommModule == null ? null : CommModule.FdtCommunication); }
        }

        public CWBaseDeviceComm CommModule
        {
            get { return DTMModule.CommModule as CWBaseDeviceComm; }
        }

        public CWTracer Tracer
        {
            get { return DTMModule.Tracer; }
        }

        /// <summary>Sends the transaction; its answer goes to the callback.</summary>
        public bool TransactionRequest(BaseTransactionInfo transaction, ITransactionCallback callback)
        {
            // Stored before any branch, because a held transaction that later fails is answered
            // through this callback.
            transaction.TBlock.Callback = callback;
            lock (_whileConnecting)
            {
                FDT_STATE state = DTMModule.CurrentState;
                // For example, a read requested in CONNECT_SUCCESSFUL is held and returns true,
                // the same read in ONLINE is sent at once, and validation transactions are never
                // held.
                if (transaction.TBlock.Type != TRANSACTION_TYPE.VALIDATION
                    && (state == FDT_STATE.CONNECTING || state == FDT_STATE.CONNECT_SUCCESSFUL || state == FDT_STATE.VALIDATION))
                {
                    _whileConnecting.Add(transaction);
                    return true;
                }
            }
            return OnSendTransaction(transaction);
        }

        /// <summary>A request made while the DTM connects goes out once it is online; it fails with the
        /// connect.</summary>
        private void OnStateChanged(FDT_STATE oldState, FDT_STATE newState)
        {
            List<BaseTransactionInfo> held;
            lock (_whileConnecting)
            {
                // Only ONLINE or DISCONNECTED ends the holding; VALIDATION or CONNECTING keep the
                // list.
                if (newState != FDT_STATE.ONLINE && newState != FDT_STATE.DISCONNECTED)
                {
                    return;
                }
                // The list is copied and cleared under the lock, and sending and callbacks run
                // outside it.
                held = new List<BaseTransactionInfo>(_whileConnecting);
                _whileConnecting.Clear();
            }
            foreach (BaseTransactionInfo transaction in held)
            {
                if (newState == FDT_STATE.ONLINE)
                {
                    OnSendTransaction(transaction);
                    continue;
                }
                // Held requests fail with DEVICE_NOT_CONNECTED when the connect ends without going
                // online.
                transaction.CommError = COMMUNICATION_ERROR.DEVICE_NOT_CONNECTED;
                transaction.TBlock.Callback.OnTransactionResponse(transaction);
            }
        }

        /// <summary>Builds the request document and sends it; false when the parent refuses it.</summary>
        protected virtual bool OnSendTransaction(BaseTransactionInfo transaction)
        {
            HARTTransactionInfo hart = transaction as HARTTransactionInfo;
            // Only HART transactions are converted here, with the current reference; other
            // transactions go out with FieldbusFrameRequest as already set. A failed conversion
            // returns false and leaves nothing pending.
            if (hart != null && !CommModule.XMLConverter.ConvertTransactionRequest(CommModule.CommunicationReference, hart))
            {
                return false;
            }
            lock (_pending)
            {
                // Registered before sending, so an answer arriving during the parent's call still
                // finds it; a repeated invoke id replaces the earlier entry.
                _pending[transaction.InvokeID] = transaction;
            }
            IFdtCommunication parent = FdtCommunication;
            if (parent == null || !parent.TransactionRequest(transaction.InvokeID, transaction.FieldbusFrameRequest))
            {
                lock (_pending)
                {
                    // Removed on refusal, so a later answer with this id finds nothing.
                    _pending.Remove(transaction.InvokeID);
                }
                return false;
            }
            return true;
        }

        /// <summary>The parent's answer: read into the transaction, which goes to its callback.</summary>
        public virtual void OnTransactionResponse(string invokeId, string response)
        {
            BaseTransactionInfo transaction;
            lock (_pending)
            {
                // An unknown or already answered invoke id is traced and dropped; a second answer
                // for one id therefore goes nowhere.
                if (!_pending.TryGetValue(invokeId, out transaction))
                {
                    Tracer.Trace(TRACE_MODULE.TM_MODULE_DTM, TRACE_LEVEL.TRACE_ERROR, "no transaction " + invokeId);
                    return;
                }
                _pending.Remove(invokeId);
            }
            // The converter reads the answer outside the lock, after the entry has been removed.
            CommModule.XMLConverter.ConvertTransactionResponse(response, transaction);
            if (transaction.TBlock.Callback != null)
            {
                transaction.TBlock.Callback.OnTransactionResponse(transaction);
            }
        }
    }
}
