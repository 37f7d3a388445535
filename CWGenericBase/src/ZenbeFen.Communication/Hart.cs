using System;
using System.Security;
using System.Xml;
using CWBaseDefinitions;
using CWGenericBase;
using Jigfdt.Fdt100;

namespace ZenbeFen.Communication.Hart
{
    /// <summary>The connection to a HART parent: the long address of the device it answered for.</summary>
    public class CWHartCommConnectInfo : BaseCommConnectInfo
    {
        public byte[] LongAddress { get; set; }
    }

    /// <summary>The parent's side of the FDT HART communication (FDTHARTCommunicationSchema): connect and
    /// data-exchange requests out, their responses in.</summary>
    public class CWHartCommXmlConverter : BaseCommXMLConverter
    {
        /// <summary>Protocol id of basic HART.</summary>
        public const string HartProtocolId = "036D1498-387B-11D4-86E1-00E0987270B9";

        internal const string Root = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

        private static readonly string[] ErrorTexts =
        {
            "abort", "busy", "invalidCommunicationReference", "noConnection", "noParallelServices", "noPendingRequest",
            "timeout", "dtmSpecific",
        };

        private readonly string _protocolId;

        /// <summary>A converter for the parent's protocol (FDT bus category id; default basic HART).</summary>
        public CWHartCommXmlConverter(string protocolId = HartProtocolId)
        {
            _protocolId = protocolId;
        }

        public override string ProtocolId
        {
            get { return _protocolId; }
        }

        /// <summary>The device's tag the connect request names (fdt:tag; none while empty).</summary>
        public string HARTTag { get; set; }

        /// <summary>ConnectRequest to the device with the short address.</summary>
        public override string ConvertConnectRequest(object address)
        {
            return Root + "<ConnectRequest" + (string.IsNullOrEmpty(HARTTag) ? "" : " fdt:tag=\"" + SecurityElement.Escape(HARTTag) + "\"")
                + "><ShortAddress shortAddress=\"" + SecurityElement.Escape(Convert.ToString(address))
                + "\"/></ConnectRequest></FDT>";
        }

        /// <summary>The connection's reference and the device's long address; false when the parent refused.</summary>
        public override bool ConvertConnectResponse(string response, ref BaseCommConnectInfo connectInfo)
        {
            XmlSeeker seeker = new XmlSeeker(response);
            XmlElement element = seeker.SelectSingleNode("//x:ConnectResponse") as XmlElement;
            if (element == null)
            {
                return false;
            }
            CWHartCommConnectInfo info = new CWHartCommConnectInfo { CommRef = element.GetAttribute("communicationReference") };
            XmlElement address = seeker.SelectSingleNode("//x:ConnectResponse/x:LongAddress") as XmlElement;
            if (address != null)
            {
                info.LongAddress = address.HasAttribute("longAddress")
                    ? BaseFunctions.ConvertStringToByteArray(address.GetAttribute("longAddress"))
                    : new[] { Byte(address, "manufacturerId"), Byte(address, "deviceTypeId"), Byte(address, "address1"), Byte(address, "address2"), Byte(address, "address3") };
            }
            connectInfo = info;
            return true;
        }

        /// <summary>DataExchangeRequest of the command and its data.</summary>
        public override bool ConvertTransactionRequest(string commRef, HARTTransactionInfo transaction)
        {
            transaction.CommRef = commRef;
            transaction.FieldbusFrameRequest = Root + "<DataExchangeRequest commandNumber=\"" + transaction.Command
                + "\" communicationReference=\"" + SecurityElement.Escape(commRef) + "\"><fdt:CommunicationData byteArray=\""
                + BaseFunctions.ConvertByteArrayToString(transaction.DataRequest) + "\"/></DataExchangeRequest></FDT>";
            return true;
        }

        /// <summary>A DataExchangeResponse sets the reply (CommError TRANSACTION_RESPONSE) and gives true; a
        /// CommunicationError sets the error and gives false.</summary>
        public override bool ConvertTransactionResponse(string response, BaseTransactionInfo transaction)
        {
            transaction.FieldbusFrameResponse = response;
            XmlSeeker seeker = new XmlSeeker(response);
            XmlElement reply = seeker.SelectSingleNode("//x:DataExchangeResponse") as XmlElement;
            if (reply == null)
            {
                XmlElement error = seeker.SelectSingleNode("//fdt:CommunicationError|//x:CommunicationError") as XmlElement;
                int index = error == null ? -1 : Array.IndexOf(ErrorTexts, error.GetAttribute("communicationError"));
                transaction.CommError = index < 0 ? COMMUNICATION_ERROR.DTM_SPECIFIC : (COMMUNICATION_ERROR)index;
                return false;
            }
            transaction.CommError = COMMUNICATION_ERROR.TRANSACTION_RESPONSE;
            HARTTransactionInfo hart = transaction as HARTTransactionInfo;
            if (hart != null)
            {
                XmlAttribute data = seeker.SelectSingleNode("//x:DataExchangeResponse/fdt:CommunicationData/@byteArray") as XmlAttribute;
                hart.DataResponse = BaseFunctions.ConvertStringToByteArray(data == null ? "" : data.Value);
                XmlElement status = seeker.SelectSingleNode("//x:DataExchangeResponse/x:Status") as XmlElement;
                XmlAttribute code = seeker.SelectSingleNode("//x:DataExchangeResponse/x:Status/*/@value") as XmlAttribute;
                hart.CommandResponse = code != null ? Convert.ToInt32(code.Value) : Int(status, "commandResponse");
                hart.DeviceStatus = Int(status, "deviceStatus");
            }
            return true;
        }

        /// <summary>Ends the transaction with the error: its CommunicationError document.</summary>
        public override void ConvertTransactionResponse(ref BaseTransactionInfo transaction, COMMUNICATION_ERROR error)
        {
            transaction.CommError = error;
            transaction.FieldbusFrameResponse = Root + "<fdt:CommunicationError communicationError=\""
                + (error >= 0 && (int)error < ErrorTexts.Length ? ErrorTexts[(int)error] : "dtmSpecific") + "\" tag=\"\"/></FDT>";
        }

        private static byte Byte(XmlElement element, string name)
        {
            return Convert.ToByte(element.GetAttribute(name));
        }

        private static int Int(XmlElement element, string name)
        {
            return element == null || !element.HasAttribute(name) ? 0 : Convert.ToInt32(element.GetAttribute(name));
        }
    }

    /// <summary>A child's HART connect request: its tag and short address.</summary>
    public class CWHartChannelConnectInfo : BaseChannelConnectInfo
    {
        public CWHartChannelConnectInfo(IFdtCommunicationEvents callback, string invokeId, string protocolId, string request)
            : base(callback, invokeId)
        {
            ProtocolId = protocolId;
            FieldbusFrameRequest = request;
            Tag = "";
            XmlElement connect = new XmlSeeker(request).SelectSingleNode("//*[local-name()='ConnectRequest']") as XmlElement;
            if (connect != null)
            {
                Tag = connect.HasAttribute("longTag") ? connect.GetAttribute("longTag")
                    : connect.GetAttribute("tag", BaseFunctions.FdtDataTypesNamespace) + connect.GetAttribute("shortTag");
                XmlElement shortAddress = connect.SelectSingleNode("*[local-name()='ShortAddress']") as XmlElement;
                ShortAddress = shortAddress != null ? shortAddress.GetAttribute("shortAddress") : connect.GetAttribute("shortAddress");
            }
        }

        public string Tag { get; private set; }

        public string ShortAddress { get; private set; }

        public string ProtocolId { get; private set; }

        public string FieldbusFrameRequest { get; private set; }

        /// <summary>Whether the connect response names the device's long address (LongAddressUsedSet).</summary>
        public bool LongAddressUsed { get; private set; }

        /// <summary>The device's long address: manufacturer, device type, device id (3 bytes).</summary>
        public byte[] LongAddress
        {
            get { return new[] { _manufacturerId, _deviceTypeId, _address1, _address2, _address3 }; }
        }

        private byte _manufacturerId, _deviceTypeId, _address1, _address2, _address3;

        protected byte ManufacturerIdSet { set { _manufacturerId = value; } }

        protected byte DeviceTypeIdSet { set { _deviceTypeId = value; } }

        protected byte LongAddress1Set { set { _address1 = value; } }

        protected byte LongAddress2Set { set { _address2 = value; } }

        protected byte LongAddress3Set { set { _address3 = value; } }

        protected bool LongAddressUsedSet { set { LongAddressUsed = value; } }
    }

    /// <summary>The child's side of the FDT HART communication: connect requests in, connect responses
    /// out.</summary>
    public abstract class CWHartChannelXmlConverter : BaseCommXMLConverter
    {
        public override BaseChannelConnectInfo ConvertConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string request)
        {
            return new CWHartChannelConnectInfo(callback, invokeId, protocolId, request);
        }

        /// <summary>ConnectResponse with the connection's reference, or the refusal.</summary>
        public override string ConvertConnectResponse(BaseChannelConnectInfo connectInfo, bool success)
        {
            if (!success)
            {
                return CWHartCommXmlConverter.Root + "<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\"/></FDT>";
            }
            CWHartChannelConnectInfo hart = connectInfo as CWHartChannelConnectInfo;
            string longAddress = "";
            if (hart != null && hart.LongAddress != null && hart.LongAddressUsed)
            {
                byte[] a = hart.LongAddress;
                longAddress = "<LongAddress manufacturerId=\"" + a[0] + "\" deviceTypeId=\"" + a[1] + "\" address1=\"" + a[2]
                    + "\" address2=\"" + a[3] + "\" address3=\"" + a[4] + "\"/>";
            }
            return CWHartCommXmlConverter.Root + "<ConnectResponse fdt:tag=\"" + SecurityElement.Escape(hart == null ? "" : hart.Tag)
                + "\" communicationReference=\"" + SecurityElement.Escape(connectInfo.CommRef) + "\">" + longAddress + "</ConnectResponse></FDT>";
        }

        /// <summary>The commandNumber attribute of a HART response (with a trailing blank).</summary>
        protected static string BuildHARTCommandNumberAttributeFrame(string commandNumber)
        {
            return "commandNumber=\"" + SecurityElement.Escape(commandNumber) + "\" ";
        }

        /// <summary>The communicationReference attribute of a HART response (with a trailing blank).</summary>
        protected static string BuildHARTCommunicationReferenceAttributeFrame(string commRef)
        {
            return "communicationReference=\"" + SecurityElement.Escape(commRef ?? "") + "\" ";
        }

        /// <summary>The Status element of a HART response: the device status and the command's response code,
        /// as CWHartCommXmlConverter reads them.</summary>
        protected static string BuildStatusElementFrame(string deviceStatus, string commandResponse)
        {
            return "<Status deviceStatus=\"" + SecurityElement.Escape(deviceStatus) + "\"><CommandResponse value=\""
                + SecurityElement.Escape(commandResponse) + "\"/></Status>";
        }
    }

    /// <summary>The HART bus information of a DTM's parameter document: the device's slave address, which a parent
    /// channel rewrites (BusInformation/SlaveAddress, where the parents and the base read it).</summary>
    public class CWHartBusInformation
    {
        public string SlaveAddress { get; set; } = "0";

        internal string ToXml()
        {
            return "<BusInformation><SlaveAddress slaveAddress=\"" + SecurityElement.Escape(SlaveAddress) + "\"/></BusInformation>";
        }
    }
}
