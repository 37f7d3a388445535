using CWBaseDefinitions;
using ZenbeFen.Communication;

namespace CWGenericBase
{
    /// <summary>Where a transaction came from: the child's invoke id and its communication reference.</summary>
    public class BaseContextInfo
    {
        public BaseContextInfo()
        {
        }

        public BaseContextInfo(string invokeId, string commRef)
        {
            OriginInvokeId = invokeId;
            CommRef = commRef;
        }

        public string OriginInvokeId { get; set; }

        public string CommRef { get; set; }
    }

    /// <summary>A transaction of a child DTM: its invoke id, communication reference and the FDT XML answer.</summary>
    public class BaseTransactionInfo
    {
        public BaseTransactionInfo()
        {
            CommError = COMMUNICATION_ERROR.NO_ERROR;
            TBlock = new TransactionBlock();
        }

        public string InvokeID { get; set; }

        public string CommRef { get; set; }

        public BaseContextInfo ContextInfo { get; set; }

        /// <summary>The FDT XML sent to the parent for the transaction.</summary>
        public string FieldbusFrameRequest { get; set; }

        /// <summary>The FDT XML that answers the transaction.</summary>
        public string FieldbusFrameResponse { get; set; }

        /// <summary>How the transaction ended: NO_ERROR while none came back, TRANSACTION_RESPONSE when the
        /// device answered, else the communication error.</summary>
        public COMMUNICATION_ERROR CommError { get; set; }

        /// <summary>The block the transaction runs in: its kind, result and the callback that gets the
        /// answer.</summary>
        public TransactionBlock TBlock { get; set; }
    }
}
