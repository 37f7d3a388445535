using System;
using System.Collections.Generic;
using CWBaseDefinitions;
using CWGenericBase;
using Jigfdt.Fdt100;

namespace ZenbeFen.Communication
{
    /// <summary>The block a transaction runs in: its kind, its result and who gets the answer.</summary>
    public class TransactionBlock
    {
        public TRANSACTION_TYPE Type { get; set; }

        public BLOCK_RESULT BlockResult { get; set; }

        public ITransactionCallback Callback { get; set; }
    }

    /// <summary>Transactions waiting to be sent, in order.</summary>
    public class TransactionQueue
    {
        private readonly Queue<BaseTransactionInfo> _queue = new Queue<BaseTransactionInfo>();

        public void Enqueue(BaseTransactionInfo transaction)
        {
            _queue.Enqueue(transaction);
        }

        public BaseTransactionInfo Dequeue()
        {
            return _queue.Dequeue();
        }

        public int Count
        {
            get { return _queue.Count; }
        }
    }

    /// <summary>A HART command: its number and request data, and the answer (response code, device status,
    /// data).</summary>
    public class HARTTransactionInfo : BaseTransactionInfo
    {
        public HARTTransactionInfo(string invokeId, string commRef, long command)
            : this(invokeId, commRef, command, null)
        {
        }

        public HARTTransactionInfo(string invokeId, string commRef, long command, byte[] data)
        {
            InvokeID = invokeId;
            CommRef = commRef;
            Command = command;
            DataRequest = data ?? new byte[0];
        }

        public long Command { get; set; }

        public int CommandResponse { get; set; }

        public int DeviceStatus { get; set; }

        public byte[] DataRequest { get; set; }

        public byte[] DataResponse { get; set; }
    }

    /// <summary>State of a transaction's context.</summary>
    public enum enumStatus
    {
        ecsPending,
        ecsTimeout,
    }

    /// <summary>A context that records whether its transaction timed out.</summary>
    public class BaseStatusContextInfo : BaseContextInfo
    {
        public enumStatus Status { get; private set; }

        public void ChangeStatus(enumStatus status)
        {
            Status = status;
        }
    }

    /// <summary>The connection to the parent as its connect response gave it.</summary>
    public class BaseCommConnectInfo
    {
        public string CommRef { get; set; }
    }

    /// <summary>A child's connection through a channel: who asked, under which invoke id, and the
    /// reference it gets (a new one for each connect request).</summary>
    public class BaseChannelConnectInfo
    {
        public BaseChannelConnectInfo(IFdtCommunicationEvents callback, string invokeId)
        {
            Callback = callback;
            InvokeId = invokeId;
            CommRef = Guid.NewGuid().ToString();
        }

        public IFdtCommunicationEvents Callback { get; private set; }

        public string InvokeId { get; private set; }

        public string CommRef { get; set; }
    }

    /// <summary>Converts between FDT communication XML and transactions. A DTM's communication module uses
    /// the parent's side (requests out, responses in), a channel the child's side (requests in, responses
    /// out); a converter refuses the side it is not made for with NotSupportedException.</summary>
    public abstract class BaseCommXMLConverter
    {
        /// <summary>The protocol id of the FDT documents the converter handles.</summary>
        public abstract string ProtocolId { get; }

        #region parent side (communication module)
        public virtual string ConvertConnectRequest(object address)
        {
            throw Refused();
        }

        public virtual string ConvertConnectRequest(object address, BaseCommConnectInfo connectInfo)
        {
            throw Refused();
        }

        public virtual bool ConvertConnectResponse(string response, ref BaseCommConnectInfo connectInfo)
        {
            throw Refused();
        }

        /// <summary>Puts the request document of the HART transaction into its FieldbusFrameRequest.</summary>
        public virtual bool ConvertTransactionRequest(string commRef, HARTTransactionInfo transaction)
        {
            throw Refused();
        }

        /// <summary>Takes the parent's answer into the transaction.</summary>
        public virtual bool ConvertTransactionResponse(string response, BaseTransactionInfo transaction)
        {
            throw Refused();
        }

        /// <summary>Ends the transaction with the error.</summary>
        public virtual void ConvertTransactionResponse(ref BaseTransactionInfo transaction, COMMUNICATION_ERROR error)
        {
            throw Refused();
        }
        #endregion

        #region child side (channel)
        public virtual BaseChannelConnectInfo ConvertConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string request)
        {
            throw Refused();
        }

        public virtual string ConvertConnectResponse(BaseChannelConnectInfo connectInfo, bool success)
        {
            throw Refused();
        }

        public virtual BaseTransactionInfo ConvertTransactionRequest(string request)
        {
            throw Refused();
        }

        public virtual string ConvertTransactionResponse(BaseTransactionInfo transaction)
        {
            throw Refused();
        }

        public virtual bool SupportsProtocolId(string protocolId)
        {
            return string.Equals(protocolId, ProtocolId, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        private NotSupportedException Refused()
        {
            return new NotSupportedException(GetType().Name + " does not convert this side of the communication");
        }
    }
}
