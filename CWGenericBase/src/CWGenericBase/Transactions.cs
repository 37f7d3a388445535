namespace CWGenericBase
{
    /// <summary>Where a transaction came from: the child's invoke id and its communication reference.</summary>
    public class BaseContextInfo
    {
        public BaseContextInfo(string invokeId, string commRef)
        {
            OriginInvokeId = invokeId;
            CommRef = commRef;
        }

        public string OriginInvokeId { get; private set; }

        public string CommRef { get; private set; }
    }

    /// <summary>A transaction of a child DTM: its invoke id, communication reference and the FDT XML answer.</summary>
    public class BaseTransactionInfo
    {
        public string InvokeID { get; set; }

        public string CommRef { get; set; }

        public BaseContextInfo ContextInfo { get; set; }

        /// <summary>The FDT XML that answers the transaction.</summary>
        public string FieldbusFrameResponse { get; set; }
    }
}
