using System.Threading;
using CWGenericBase;
using Jigfdt.Fdt100;

namespace CWStdComDTM
{
    public enum enumJobState
    {
        IN_PROGRESS,
        /// <summary>Finished successfully.</summary>
        FINISHED,
        /// <summary>Finished with an error (see ErrorCode).</summary>
        ERROR,
    }

    /// <summary>A job of the communication module.</summary>
    public interface ICommonJob
    {
        string ID { get; }

        int ErrorCode { get; set; }

        /// <summary>Setting a new state tells the owning comm module at once, on the setting thread
        /// (CStdDriverComm.OnJobStatusChange).</summary>
        enumJobState JobState { get; set; }

        /// <summary>The channel whose child asked for the job (null for the DTM's own jobs).</summary>
        CWChannel Channel { get; }
    }

    /// <summary>Builds the bytes a job sends.</summary>
    public interface IProtocolGenerator
    {
        /// <summary>Returns 0 and the frame, or an error code.</summary>
        int BuildSendFrame(ICommonJob job, ref byte[] frame);
    }

    public delegate void FilterEvent();

    /// <summary>Parses the bytes a job receives.</summary>
    public interface IProtocolFilter
    {
        void ResetStateMachine();

        void HandleReceivedData(byte[] data);

        bool FinishedSuccessfully();

        bool Failed();

        /// <summary>The whole received frame.</summary>
        byte[] ArrayData { get; }

        int ErrorCode { get; }
    }

    /// <summary>Runs the jobs of a comm module against the device.</summary>
    public interface IController
    {
        bool StartJob(ICommonJob job);

        bool CancelJob(ICommonJob job);

        bool OnAbort();
    }

    /// <summary>Base of the driver jobs: a transaction info with a job id, state and error code.</summary>
    public abstract class CStdDriverJob : BaseTransactionInfo, ICommonJob
    {
        public enum enumErrorCodes
        {
            DRIVER_ERROR_INVALID_JOB_PARAMETER = 101,
            DRIVER_ERROR_INVALID_PROTOCOL_GENERATOR,
            DRIVER_ERROR_POST_RECIV_ACTIONS,
            DRIVER_ERROR_DISCONNECT_COM_FAILED,
            DRIVER_ERROR_DEVICE_NOT_CONNECTED,
            DRIVER_ERROR_RECEIVE_TIMEOUT,
        }

        private static int _lastId;
        private enumJobState _state;

        protected CStdDriverJob(CWChannel channel, string invokeId)
        {
            ID = "Job" + Interlocked.Increment(ref _lastId);
            Channel = channel;
            InvokeID = invokeId;
        }

        public string ID { get; private set; }

        public int ErrorCode { get; set; }

        public CWChannel Channel { get; private set; }

        public enumJobState JobState
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    if (Owner != null)
                    {
                        Owner.OnJobStatusChange(this);
                    }
                }
            }
        }

        /// <summary>The comm module the job was added to.</summary>
        internal CStdDriverComm Owner { get; set; }
    }

    /// <summary>A child's connect request.</summary>
    public class CStdDriverConnectJob : CStdDriverJob
    {
        public CStdDriverConnectJob(CWChannel channel, IFdtCommunicationEvents callback, string invokeId, string protocolId, string xml)
            : base(channel, invokeId)
        {
            Callback = callback;
        }

        public IFdtCommunicationEvents Callback { get; private set; }

        public IProtocolGenerator ProtocolGenerator { get; set; }
    }

    /// <summary>A disconnect request (of a child, or of the DTM itself without channel).</summary>
    public class CStdDriverDisconnectJob : CStdDriverJob
    {
        public CStdDriverDisconnectJob(CWChannel channel, IFdtCommunicationEvents callback, string invokeId, string xml)
            : base(channel, invokeId)
        {
            Callback = callback;
        }

        public IFdtCommunicationEvents Callback { get; set; }
    }

    /// <summary>A transaction: request data out, the device's reply in.</summary>
    public class CStdDriverTransactionJob : CStdDriverJob
    {
        public enum enumJobSubState
        {
            SEND_REQUEST,
            RETRY,
            FINISH,
        }

        /// <summary>The transaction of the context (its invoke id and communication reference; null for the
        /// DTM's own transactions).</summary>
        public CStdDriverTransactionJob(CWChannel channel, byte[] data, BaseContextInfo contextInfo)
            : base(channel, contextInfo == null ? null : contextInfo.OriginInvokeId)
        {
            DataRequest = data;
            ContextInfo = contextInfo;
            CommRef = contextInfo == null ? null : contextInfo.CommRef;
        }

        public byte[] DataRequest { get; set; }

        public byte[] DataResponse { get; set; }

        public IProtocolGenerator ProtocolGenerator { get; set; }

        public IProtocolFilter ProtocolFilter { get; set; }

        public enumJobSubState JobSubState { get; set; }
    }

    /// <summary>A scan of the bus below a channel.</summary>
    public class CStdDriverScanJob : CStdDriverJob
    {
        public CStdDriverScanJob(CWChannel channel, string invokeId)
            : base(channel, invokeId)
        {
        }
    }
}
