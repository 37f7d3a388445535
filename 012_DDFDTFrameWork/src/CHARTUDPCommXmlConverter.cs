/*
 * Builds the XML ConnectRequest string sent to a HART communication channel, choosing one of three
 * layouts by the protocol identifier fixed at construction. The two ConvertConnectRequest
 * overrides take a short address and, optionally, a long address from the connection info, and
 * pass them to BuildConnectRequest. BuildConnectRequest dispatches to the UDP, basic or FDT121
 * builder. The UDP and basic builders share the short- and long-address element helpers. The
 * FDT121 builder writes its own attributes together with an inline schema. Tags, IP address, port
 * and mode come from readonly fields set once by the constructor, so every request from one
 * instance uses the same connection settings.
 */
using System;
using CWGenericBase;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;

namespace DDFDTFrameWork
{
	/// <summary>
	/// Summary description for CHARTUDPCommXmlConverter.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTUDPCommXmlConverter : CWHARTGWXmlConverter
	{
		/// <summary>
		/// Set only in the constructor and read when a frame is built; the tags feed only the
		/// FDT121 layout.
		/// </summary>
		private readonly string _longTag = string.Empty;
		private readonly string _shortTag = string.Empty;
		private readonly string _ipAddress = string.Empty;
		/// <summary>
		/// Port and IP address appear in the UDP and FDT121 layouts but not in the basic one.
		/// </summary>
		private readonly ushort _ipPort	= 0;
		private readonly int _UdpTcpMode = 0;
		private readonly string _Protocolid = string.Empty;

		/// <summary>
		/// An ipMode of 1 selects TCP in the UDP layout and any other value selects UDP; protocolid
		/// selects the layout in BuildConnectRequest.
		/// </summary>
		public CHARTUDPCommXmlConverter(CWTracer tracer, string longTag, string shortTag, string ipAddress, ushort ipPort, int ipMode,string protocolid):base(tracer)
		{
			_longTag=longTag;
			_shortTag=shortTag;
			_ipAddress=ipAddress;
			_ipPort=ipPort;
			_UdpTcpMode=ipMode;
			_Protocolid=protocolid;
		}

		/// <summary>
		/// Helper function to generate the Long Address Element
		/// </summary>
		/// <param name="byLongAddress"></param>
		private static string BuildHARTLongAddressElementFrame(byte[] byLongAddress)
		{
			// An empty string is returned for null, so the caller's concatenation simply leaves
			// the element out.
			string strAddress="";
			if (null!=byLongAddress)
			{
				// Reads indexes 0 to 4, so the array needs at least five bytes and extra bytes are
				// ignored; for example {1,2,3,4,5} gives manufacturerId="1" through address3="5".
				strAddress="<LongAddress " + "manufacturerId=\"" + byLongAddress[0] +
					"\" deviceTypeId=\"" + byLongAddress[1] +
					"\" address1=\"" + byLongAddress[2] +
					"\" address2=\"" + byLongAddress[3] +
					"\" address3=\"" + byLongAddress[4] +
					"\"/>";
			}
			return strAddress;
		}

		/// <summary>
		/// Helper function to generate the Short Address Element
		/// </summary>
		/// <param name="strShortAddress"></param>
		private static string BuildHARTShortAddressElementFrame(string strShortAddress)
		{
			string strAddress="";
			
			// Null leaves the element out, while an empty string still produces shortAddress="".
			if(null!=strShortAddress)
				strAddress="<ShortAddress " + "shortAddress=\"" + strShortAddress + "\"/>";
				
			return strAddress;
		}

		/// <summary>
		/// Helper function to generate the Connect Request packet for the configured protocol.
		/// </summary>
		/// <param name="byLongAddress"></param>
		/// <param name="shortAddress"></param>
		private string BuildConnectRequest(byte[] byLongAddress, string shortAddress)
		{
			const string _AddressingModeShortAddress = "shortAddress";
			const string _AddressingModeLongTag		 = "longTag";

			string strFrame = string.Empty;
			// Two of the three fixed identifiers share the FDT121 builder and differ only in the
			// addressingMode value passed. Any other identifier, including the empty default, gets
			// the basic frame with no connection attributes.
			switch(_Protocolid)
			{
				case "E21FF11F-B68C-4C91-9E77-E5EED29735C6":
					strFrame=BuildConnectRequestUdp(byLongAddress, shortAddress);
					break;
				case "D122D172-F0C7-4B03-965B-512CD4C0871E":
					strFrame=BuildConnectRequestFDT121(byLongAddress, shortAddress, _AddressingModeLongTag);
					break;
				case "58001A08-C178-4A59-A76B-9EF9111CB83D":
					strFrame=BuildConnectRequestFDT121(byLongAddress, shortAddress, _AddressingModeShortAddress);
					break;
				default:
					strFrame = BuildConnectRequestBasic(byLongAddress, shortAddress);
					break;
			}
			return strFrame;
		}

		private string BuildConnectRequestUdp(byte[] byLongAddress, string strShortAddress) 
		{
			// Same frame as the basic layout, plus address, port and mode attributes on
			// ConnectRequest.
			string strFrame ="<?xml version=\"1.0\"?><FDT " +
				"xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" " +
				"xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><ConnectRequest " +
				"address=\"" + _ipAddress + 
				"\" port=\"" + _ipPort.ToString() + 
				"\" mode=\"" + (_UdpTcpMode == 1 ? "TCP" : "UDP")  + "\">" +
				BuildHARTLongAddressElementFrame(byLongAddress) +
				BuildHARTShortAddressElementFrame(strShortAddress) +
				"</ConnectRequest></FDT>";
			return strFrame;
		}

		private string BuildConnectRequestBasic(byte[] byLongAddress, string strShortAddress) 
		{
			string strFrame ="<?xml version=\"1.0\"?><FDT " +
				"xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" " +
				"xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><ConnectRequest>" +
				BuildHARTLongAddressElementFrame(byLongAddress) +
				BuildHARTShortAddressElementFrame(strShortAddress) +
				"</ConnectRequest></FDT>";

			return strFrame;
		}

		private string BuildConnectRequestFDT121(byte[] byLongAddress, string shortAddress, string addressingMode)
		{
			string strFrame=string.Empty;
			string shortTag=this._shortTag;
			string longTag=this._longTag;
			string ipAdrs=this._ipAddress.ToString();
			string ipPort=this._ipPort.ToString();
			
			// These "0" defaults stay unless the array has exactly five bytes. A null, short or
			// longer array yields all zeros here, whereas the element helper used by the other
			// layouts accepts any array of at least five bytes.
			string longAddrByte0="0";
			string longAddrByte1="0";
			string longAddrByte2="0";
			string longAddrByte3="0";
			string longAddrByte4="0";
			if(byLongAddress!=null && byLongAddress.Length==5)
			{
				// Array index 0 goes into longAddressByte1 and so on, because the schema numbers
				// these attributes from 1.
				longAddrByte0=byLongAddress[0].ToString();
				longAddrByte1=byLongAddress[1].ToString();
				longAddrByte2=byLongAddress[2].ToString();
				longAddrByte3=byLongAddress[3].ToString();
				longAddrByte4=byLongAddress[4].ToString();
			}
			// An empty address drops the attribute entirely; the trailing space separates it from
			// the next attribute.
			if(ipAdrs!=string.Empty)
				ipAdrs="ipAddress=\""+ipAdrs+"\" ";
			// A ushort always formats to digits, so the port attribute is always written; for
			// example 0 gives port="0".
			if(ipPort!=string.Empty)
				ipPort="port=\""+ipPort+"\" ";

			// The frame embeds its own schema, and ConnectRequest refers to it through the
			// x-schema:# namespace. Every attribute the schema marks as required (shortAddress,
			// longTag, shortTag, the five address bytes, addressingMode) is always written below.
			strFrame = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"+
						"<FDT xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n"+
						"<Schema name=\"FDTHART_ExtendedCommunicationSchema\" xmlns=\"urn:schemas-microsoft-com:xml-data\" xmlns:dt=\"urn:schemas-microsoft-com:datatypes\">\n"+
						"<AttributeType name=\"schemaVersion\" dt:type=\"number\" default=\"1.22\"/>\n"+
						"<AttributeType name=\"preambleCount\" dt:type=\"ui1\"/>\n"+
						"<AttributeType name=\"primaryMaster\" dt:type=\"boolean\"/>\n"+
						"<AttributeType name=\"shortAddress\" dt:type=\"ui1\"/>"+
						"<AttributeType name=\"shortTag\" dt:type=\"string\"/>\n"+
						"<AttributeType name=\"systemTag\" dt:type=\"string\"/>"+
						"<AttributeType name=\"longTag\" dt:type=\"string\"/>"+
						"<AttributeType name=\"ipAddress\" dt:type=\"string\"/>\n"+
						"<AttributeType name=\"ipVersion\" dt:type=\"enumeration\" dt:values=\"IPv4 IPv6\"/>\n"+
						"<AttributeType name=\"port\" dt:type=\"ui4\"/>\n"+
						"<AttributeType name=\"networkID\" dt:type=\"ui2\"/>\n"+
						"<AttributeType name=\"longAddressByte1\" dt:type=\"ui1\"/>\n"+
						"<AttributeType name=\"longAddressByte2\" dt:type=\"ui1\"/>\n"+
						"<AttributeType name=\"longAddressByte3\" dt:type=\"ui1\"/>\n"+
						"<AttributeType name=\"longAddressByte4\" dt:type=\"ui1\"/>\n"+
						"<AttributeType name=\"longAddressByte5\" dt:type=\"ui1\"/>\n" +
						"<AttributeType name=\"addressingMode\" dt:type=\"enumeration\" dt:values=\"shortAddress shortTag longTag\"/>\n" +
						"<ElementType name=\"ConnectRequest\" content=\"empty\" model=\"closed\">\n"+
						"<attribute type=\"fdt:nodeId\" required=\"no\"/>\n"+
						"<attribute type=\"preambleCount\" required=\"no\"/>\n"+
						"<attribute type=\"primaryMaster\" required=\"no\"/>\n"+
						"<attribute type=\"systemTag\" required=\"no\"/>\n"+
						"<attribute type=\"shortAddress\" required=\"yes\"/>\n"+
						"<attribute type=\"longTag\" required=\"yes\"/>\n"+
						"<attribute type=\"shortTag\" required=\"yes\"/>\n"+
						"<attribute type=\"ipAddress\" required=\"no\"/>\n"+
						"<attribute type=\"ipVersion\" required=\"no\"/>\n"+
						"<attribute type=\"port\" required=\"no\"/>\n"+
						"<attribute type=\"networkID\" required=\"no\"/>\n"+
						"<attribute type=\"longAddressByte1\" required=\"yes\"/>\n"+
						"<attribute type=\"longAddressByte2\" required=\"yes\"/>\n"+
						"<attribute type=\"longAddressByte3\" required=\"yes\"/>\n"+
						"<attribute type=\"longAddressByte4\" required=\"yes\"/>\n"+
						"<attribute type=\"longAddressByte5\" required=\"yes\"/>\n"+
						"<attribute type=\"addressingMode\" required=\"yes\"/>\n"+
						"</ElementType>\n"+
						"</Schema>\n"+
						"<ConnectRequest xmlns=\"x-schema:#FDTHART_ExtendedCommunicationSchema\" "+
						"shortAddress=\"" + shortAddress + "\" "+
						"longTag=\"" + longTag + "\" "+
						"shortTag=\"" + shortTag + "\" "+
						"longAddressByte1=\"" + longAddrByte0 + "\" "+
						"longAddressByte2=\"" + longAddrByte1 + "\" "+
						"longAddressByte3=\"" + longAddrByte2 + "\" "+
						"longAddressByte4=\"" + longAddrByte3 + "\" "+
						"longAddressByte5=\"" + longAddrByte4 + "\" "+
						ipAdrs +
						ipPort +
						"addressingMode=\"" + addressingMode + "\"/>\n"+
						"</FDT>\n";
			return strFrame;
		}
		#region Virtual and overidden methods
		public override string ConvertConnectRequest(object objAddress)
		{
			// With no long address, the UDP and basic layouts omit LongAddress and FDT121 writes
			// zeros; Convert.ToString turns a null object into an empty string.
			return BuildConnectRequest(null, Convert.ToString(objAddress));
		}

		public override string ConvertConnectRequest(object objAddress, BaseCommConnectInfo connectInfo)
		{	
			// The cast throws InvalidCastException if connectInfo is any other BaseCommConnectInfo
			// type.
			CWHartCommConnectInfo hartCommConnectInfo=(CWHartCommConnectInfo)connectInfo;
			return BuildConnectRequest(hartCommConnectInfo.LongAddress,Convert.ToString(objAddress));
		}

		public override string ProtocolId
		{
			get
			{
				// Returns the same identifier that chose the frame layout in BuildConnectRequest.
				return _Protocolid;
			}
		}

		#endregion
	}
}
