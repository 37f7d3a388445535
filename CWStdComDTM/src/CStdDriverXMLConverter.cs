/*
 * Declares, per protocol, how FDT communication XML becomes driver jobs and how finished jobs
 * become FDT responses. CStdDriverChannel calls the request builders, and derived classes supply
 * the protocol-specific parsing and building. The one concrete member pulls the communication
 * reference out of an abort frame.
 */
using System.Xml;
using CWBaseDefinitions;
using CWGenericBase;
using Jigfdt.Fdt100;

namespace CWStdComDTM
{
    /// <summary>Turns the FDT communication XML of a protocol into driver jobs and finished jobs back into
    /// FDT XML.</summary>
    public abstract class CStdDriverXMLConverter
    {
        public abstract string ProtocolId();

        /// <summary>
        /// The channel checks this before building a connect job and refuses protocols that are not
        /// supported.
        /// </summary>
        public abstract bool SupportsProtocolId(string protocolId);

        /// <summary>
        /// Returning null makes the channel refuse the request; otherwise the channel gives the job
        /// a new communication reference.
        /// </summary>
        public abstract CStdDriverConnectJob BuildJobFromXMLConnectRequest(IFdtCommunicationEvents callback, CWChannel channel, string invokeId,
            string protocolId, string xmlConnectRequest);

        public abstract string BuildXMLConnectResponseFromJob(bool result, CStdDriverConnectJob job);

        public abstract string BuildXMLDisconnectResponseFromJob(bool result, CStdDriverDisconnectJob job);

        /// <summary>
        /// The channel passes a null callback and fills it in afterwards from the link of the job's
        /// CommRef.
        /// </summary>
        public abstract CStdDriverDisconnectJob BuildJobFromXMLDisconnectRequest(IFdtCommunicationEvents callback, CWChannel channel,
            string invokeId, string xmlDisconnectRequest);

        public abstract string GetCommRefInTransaction(string xmlTransactionRequest);

        public abstract bool ConvertFailedTransactionResponse(BaseTransactionInfo transaction, COMMUNICATION_ERROR error);

        public abstract string BuildXMLTransactionRequestFromJob(string commRef, CStdDriverTransactionJob job);

        public abstract CStdDriverTransactionJob BuildJobFromXMLTransactionRequest(CWChannel channel, string invokeId, string xmlTransactionRequest);

        public abstract string BuildXMLTransactionResponseFromJob(string commRef, CStdDriverTransactionJob job);

        public abstract string BuildXMLScanResponseFromJob(CStdDriverScanJob job);

        /// <summary>The communicationReference of an abort frame, or null.</summary>
        public string GetCommRefInAbort(string xmlAbort)
        {
            try
            {
                // The XPath takes the first communicationReference attribute anywhere in the
                // frame.
                XmlAttribute commRef = new XmlSeeker(xmlAbort).SelectSingleNode("//@communicationReference") as XmlAttribute;
                return commRef == null ? null : commRef.Value;
            }
            catch (XmlException)
            {
                // Malformed XML yields null, as a frame without the attribute does; the channel
                // then passes null to RemoveCommLink.
                return null;
            }
        }
    }
}
