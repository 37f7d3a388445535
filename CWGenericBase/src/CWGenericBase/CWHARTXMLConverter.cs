using System.Text;
using CWBaseDefinitions;

namespace CWGenericBase
{
    /// <summary>The FDT HART communication documents (FDTHARTCommunicationSchema) a HART communication
    /// channel answers its children with.</summary>
    public class CWHARTXMLConverter
    {
        private const string Root = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\"" + FdtXml.Header + ">";

        /// <summary>ConnectResponse: the connection's reference and the device's addresses (longAddress may be
        /// null).</summary>
        public static string BuildHARTConnectResponseFrame(string espTag, string preambles, string primaryMaster, string commRef,
            byte[] longAddress, string shortAddress)
        {
            StringBuilder xml = new StringBuilder(Root).Append("<ConnectResponse");
            xml.Append(FdtXml.Attr("fdt:tag", espTag)).Append(FdtXml.Attr("preambleCount", preambles));
            xml.Append(FdtXml.Attr("primaryMaster", primaryMaster)).Append(FdtXml.Attr("communicationReference", commRef)).Append(">");
            if (longAddress != null)
            {
                xml.Append("<LongAddress").Append(FdtXml.Attr("longAddress", BaseFunctions.ConvertByteArrayToString(longAddress))).Append("/>");
            }
            xml.Append("<ShortAddress").Append(FdtXml.Attr("shortAddress", shortAddress)).Append("/>");
            return xml.Append("</ConnectResponse></FDT>").ToString();
        }

        public static string BuildHARTDisconnectResponseFrame(string commRef)
        {
            return Root + "<DisconnectResponse" + FdtXml.Attr("communicationReference", commRef) + "/></FDT>";
        }

        /// <summary>DataExchangeResponse of a HART command: the reply data (FDT byteArray text), the device status
        /// and the command response code (a CommandResponse element in the Status, where a gateway DTM reads
        /// it).</summary>
        public static string BuildHARTDataExchangeResponseFrame(string commandNumber, string commRef, string data, string deviceStatus,
            string commandResponse)
        {
            return Root + "<DataExchangeResponse" + FdtXml.Attr("commandNumber", commandNumber) + FdtXml.Attr("communicationReference", commRef)
                + "><fdt:CommunicationData" + FdtXml.Attr("byteArray", data) + "/><Status" + FdtXml.Attr("deviceStatus", deviceStatus)
                + "><CommandResponse" + FdtXml.Attr("value", commandResponse) + "/></Status></DataExchangeResponse></FDT>";
        }

        /// <summary>CommunicationError with the error and, where given, the device status and command
        /// response.</summary>
        public static string BuildHARTCommunicationErrorElementFrame(COMMUNICATION_ERROR error, string description, object deviceStatus,
            object commandResponse)
        {
            StringBuilder xml = new StringBuilder(Root).Append("<CommunicationError");
            xml.Append(FdtXml.Attr("communicationError", error)).Append(FdtXml.Attr("description", description));
            if (deviceStatus != null)
            {
                xml.Append(FdtXml.Attr("deviceStatus", deviceStatus));
            }
            if (commandResponse != null)
            {
                xml.Append(FdtXml.Attr("commandResponse", commandResponse));
            }
            return xml.Append("/></FDT>").ToString();
        }

        /// <summary>The answer to a connect: a ConnectResponse without addresses, or the failure.</summary>
        public string ConvertConnectResponse(bool result, BaseTransactionInfo job)
        {
            return result
                ? BuildHARTConnectResponseFrame("", "", "", job.CommRef, null, "")
                : BuildHARTCommunicationErrorElementFrame(COMMUNICATION_ERROR.failed, "connect failed", null, null);
        }

        /// <summary>Puts the CommunicationError for the error into the transaction's answer.</summary>
        public bool ConvertFailedTransactionResponse(BaseTransactionInfo transaction, COMMUNICATION_ERROR error)
        {
            transaction.FieldbusFrameResponse = BuildHARTCommunicationErrorElementFrame(error, "", null, null);
            return true;
        }
    }
}
