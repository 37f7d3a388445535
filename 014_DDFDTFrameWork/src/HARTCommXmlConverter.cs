using System;
using ZenbeFen.Communication.Hart;
using System.Runtime.InteropServices;
using ZenbeFen.Communication;
using CWBaseDefinitions;
using CWGenericBase;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Provide FDT HART communication convertion from/to FDT internal connect request String/Tfdt_HART_Address_List
    /// </summary>
    [ComVisible(false)]
    public class HARTCommXmlConverter : CWHartCommXmlConverter
    {
        //#####################
        //##                 ##
        //##     Constants   ##
        //##                 ##
        //#####################
        /// <summary>
        /// Const for a short address search
        /// </summary>
        private const string _AddressingModeShortAddress = "shortAddress";
        /// <summary>
        /// Const for a long tag address search
        /// </summary>
        private const string _AddressingModeLongTag = "longTag";

        //#################################
        //##                             ##
        //##     MEMBER VARIABLES        ##
        //##                             ##
        //#################################
        /// <summary>
        /// Variable for long tag
        /// </summary>
        private readonly String _longTag = String.Empty;
        /// <summary>
        /// Variable for short tag
        /// </summary>
        private readonly String _shortTag = String.Empty;

        /// <summary>
        /// Variable for protocol ID
        /// </summary>
        private readonly String _ProtocolId = String.Empty;

        //#################################
        //##                             ##
        //##     CLASS CONSTRUCTION      ##
        //##                             ##
        //#################################
        /// <summary>
        /// Constructor for HARTCommXmlConverter. Initializes the object with tags and protocol id.
        /// </summary>
        /// <param name="tracer" type="CWTracer">
        ///     <para>
        ///     Trace tool reference.
        ///     </para>
        /// </param>
        /// <param name="longTag">long tag</param>
        /// <param name="shortTag">short tag</param>
        /// <param name="protocolid">protocol id</param>
        public HARTCommXmlConverter(CWTracer tracer, string longTag, string shortTag, string protocolid)
        {
            _longTag = longTag;
            _shortTag = shortTag;
            _ProtocolId = protocolid;
        }
        //#####################################
        //##                                 ##
        //##          PRIVATE METHODS        ##
        //##                                 ##
        //#####################################
        /// <summary>
        /// Build part of FDT HART connect request from long address
        /// </summary>
        /// <param name="byLongAddress">long address</param>
        /// <returns>long address part of FDT HART connect request or empty string</returns>
        private static string BuildHARTLongAddressElementFrame(byte[] byLongAddress)
        {
            //Start with out string
            string strFrame = "";

            //Is there a frame?
            if (byLongAddress != null)
            {
                //Yes, Create real frame string.
                //<LongAddress manufacturerId="0" deviceTypeId="0" address1="0" address2="0" address3="0"/>
                strFrame = "<LongAddress manufacturerId=\"" + byLongAddress[0].ToString() + "\""
                    + " deviceTypeId=\"" + byLongAddress[1].ToString() + "\""
                    + " address1=\"" + byLongAddress[2].ToString() + "\""
                    + " address2=\"" + byLongAddress[3].ToString() + "\""
                    + " address3=\"" + byLongAddress[4].ToString() + "\"/>";
            }
            return strFrame;
        }
        /// <summary>
        /// Build part of FDT HART connect request from short address
        /// </summary>
        /// <param name="strShortAddress">short address</param>
        /// <returns>short address part of FDT HART connect request or empty string</returns>
        private static string BuildHARTShortAddressElementFrame(string strShortAddress)
        {
            //Start with out string
            string strFrame = "";

            //Is there a frame?
            if (strShortAddress != null)
            {
                //Yes, Create real frame string.
                //<ShortAddress shortAddress="0"/>
                strFrame = "<ShortAddress shortAddress=\"" + strShortAddress + "\"/>";
            }
            return strFrame;
        }

        ///<summary>
        ///Build FDT HART connect request for given Long and short address 
        ///</summary>
        ///<param name="byLongAddress">Long address, LongAddress </param>
        ///<param name="shortAddress">Short address, ShortAddress</param>
        private string BuildConnectRequest(byte[] byLongAddress, string shortAddress)
        {
            string strRequestFrame = string.Empty;

            // Only the DD HART category protocol gets the extended FDT 1.2.1 request, always in
            // long tag addressing mode; any other protocol id gets the basic request.
            if (_ProtocolId == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.DD_HART)) //FDT1.2.1 DDXML  compliant
            {
                strRequestFrame = BuildConnectRequestFDT121(byLongAddress, shortAddress, _AddressingModeLongTag);
            }
            else //standard
            {
                strRequestFrame = BuildConnectRequestBasic(byLongAddress, shortAddress);
            }

            return strRequestFrame;
        }

        /// <summary>
        /// The basic request omits the long address element when no long address is given.
        /// </summary>
        private string BuildConnectRequestBasic(byte[] byLongAddress, string strShortAddress)
        {
            //Request for FDT HART communication
            string strRequestFrame = ""
               + "<?xml version=\"1.0\"?>"
               + "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">"
               + "<ConnectRequest>"
               + BuildHARTLongAddressElementFrame(byLongAddress)
               + BuildHARTShortAddressElementFrame(strShortAddress)
               + "</ConnectRequest>"
               + "</FDT>";
            return strRequestFrame;
        }

        private string BuildConnectRequestFDT121(byte[] byLongAddress, string shortAddress, string addressingMode)
        {
            string xmlconnect = string.Empty;
            // The long and short tags are swapped here and then swapped again when they are
            // written into the request, so longTag ends up carrying _longTag. Both swaps must be
            // changed together.
            string longtag = _shortTag;
            string shorttag = _longTag;
            string byte0 = "0";
            string byte1 = "0";
            string byte2 = "0";
            string byte3 = "0";
            string byte4 = "0";
            // A long address of any length other than five bytes is ignored, and all five address
            // bytes fall back to "0".
            if (byLongAddress != null && byLongAddress.Length == 5)
            {
                byte0 = byLongAddress[0].ToString();
                byte1 = byLongAddress[1].ToString();
                byte2 = byLongAddress[2].ToString();
                byte3 = byLongAddress[3].ToString();
                byte4 = byLongAddress[4].ToString();
            }
            // The inline schema is part of the request, and the ConnectRequest element below has
            // to satisfy the attributes it marks as required. Values are concatenated without XML
            // escaping.
            xmlconnect =
              "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
            + "<FDT xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n"
            + "<Schema name=\"FDTHART_ExtendedCommunicationSchema\" xmlns=\"urn:schemas-microsoft-com:xml-data\" xmlns:dt=\"urn:schemas-microsoft-com:datatypes\">\n"
            + "<AttributeType name=\"schemaVersion\" dt:type=\"number\" default=\"1.22\"/>\n"
            + "<AttributeType name=\"preambleCount\" dt:type=\"ui1\"/>\n"
            + "<AttributeType name=\"primaryMaster\" dt:type=\"boolean\"/>\n"
            + "<AttributeType name=\"shortAddress\" dt:type=\"ui1\"/>"
            + "<AttributeType name=\"shortTag\" dt:type=\"string\"/>\n"
            + "<AttributeType name=\"systemTag\" dt:type=\"string\"/>"
            + "<AttributeType name=\"longTag\" dt:type=\"string\"/>"
            + "<AttributeType name=\"ipAddress\" dt:type=\"string\"/>\n"
            + "<AttributeType name=\"ipVersion\" dt:type=\"enumeration\" dt:values=\"IPv4 IPv6\"/>\n"
            + "<AttributeType name=\"port\" dt:type=\"ui4\"/>\n"
            + "<AttributeType name=\"networkID\" dt:type=\"ui2\"/>\n"
            + "<AttributeType name=\"longAddressByte1\" dt:type=\"ui1\"/>\n"
            + "<AttributeType name=\"longAddressByte2\" dt:type=\"ui1\"/>\n"
            + "<AttributeType name=\"longAddressByte3\" dt:type=\"ui1\"/>\n"
            + "<AttributeType name=\"longAddressByte4\" dt:type=\"ui1\"/>\n"
            + "<AttributeType name=\"longAddressByte5\" dt:type=\"ui1\"/>\n"
            + "<AttributeType name=\"addressingMode\" dt:type=\"enumeration\" dt:values=\""
            + _AddressingModeShortAddress + " shortTag " + _AddressingModeLongTag + "\"/>\n"
            + "<ElementType name=\"ConnectRequest\" content=\"empty\" model=\"closed\">\n"
            + "<attribute type=\"fdt:nodeId\" required=\"no\"/>\n"
            + "<attribute type=\"preambleCount\" required=\"no\"/>\n"
            + "<attribute type=\"primaryMaster\" required=\"no\"/>\n"
            + "<attribute type=\"systemTag\" required=\"no\"/>\n"
            + "<attribute type=\"shortAddress\" required=\"yes\"/>\n"
            + "<attribute type=\"longTag\" required=\"yes\"/>\n"
            + "<attribute type=\"shortTag\" required=\"yes\"/>\n"
            + "<attribute type=\"ipAddress\" required=\"no\"/>\n"
            + "<attribute type=\"ipVersion\" required=\"no\"/>\n"
            + "<attribute type=\"port\" required=\"no\"/>\n"
            + "<attribute type=\"networkID\" required=\"no\"/>\n"
            + "<attribute type=\"longAddressByte1\" required=\"yes\"/>\n"
            + "<attribute type=\"longAddressByte2\" required=\"yes\"/>\n"
            + "<attribute type=\"longAddressByte3\" required=\"yes\"/>\n"
            + "<attribute type=\"longAddressByte4\" required=\"yes\"/>\n"
            + "<attribute type=\"longAddressByte5\" required=\"yes\"/>\n"
            + "<attribute type=\"addressingMode\" required=\"yes\"/>\n"
            + "</ElementType>\n"
            + "</Schema>\n"
            + "<ConnectRequest xmlns=\"x-schema:#FDTHART_ExtendedCommunicationSchema\" shortAddress=\""
            + shortAddress + "\" longTag=\"" + shorttag + "\" shortTag=\"" + longtag + "\" longAddressByte1=\"" + byte0 + "\" longAddressByte2=\""
            + byte1 + "\" longAddressByte3=\"" + byte2 + "\" longAddressByte4=\"" + byte3 + "\""
            + " longAddressByte5=\"" + byte4 + "\""
            + " addressingMode=\"" + addressingMode + "\"/>\n"
            + "</FDT>\n";
            return xmlconnect;
        }

        #region CCPCommXmlConverter Members
        ///<summary>
        ///See <see cref="CWHartCommXmlConverter.ConvertConnectRequest"/> in overridden method.
        ///</summary>
        ///<param name="objAddress"/>
        public override string ConvertConnectRequest(object objAddress)
        {
            //convert to string
            return BuildConnectRequest(null, Convert.ToString(objAddress));
        }
        #endregion

        ///<summary>
        ///See <see cref="CWHartCommXmlConverter.ConvertConnectRequest"/> in overridden method.
        ///</summary>
        ///<param name="connectInfo"></param>
        ///<param name="objAddress"></param>
        public override string ConvertConnectRequest(object objAddress, BaseCommConnectInfo connectInfo)
        {
            // The direct cast throws if the connect info is not HART connect info.
            CWHartCommConnectInfo hartConnectInfo = (CWHartCommConnectInfo)connectInfo;
            //convert to string
            return BuildConnectRequest(hartConnectInfo.LongAddress, Convert.ToString(objAddress));
        }
        ///<summary>
        ///See <see cref="CWHartCommXmlConverter.ProtocolId"/> in overridden property.
        ///</summary>		
        public override string ProtocolId
        {
            get { return _ProtocolId; }
        }
    }
}
