/*
 * Finds HART-IP devices and reports them to the channel as FDT scan XML. Start runs an external
 * listing tool and a worker thread. The thread parses the tool's text output into one record per
 * device, probes each device over UDP for its identification data, and passes the list to
 * DoScanResponse. That method uses the older topology format, or the extended identification
 * format when a request was given to the constructor. _scanInvokeId marks a scan in progress:
 * Start sets it, sending a response clears it, and Stop ends a pending scan with an empty device
 * list.
 */
using System;
using System.Text;
using System.Collections;
using System.Xml;
using System.Text.RegularExpressions;

namespace ZenbeFen.HARTIPCommDTM.Dtm
{
	/// <summary>
	///		Summary description for HARTIPCommDTMChannelScan
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class HARTIPCommDTMChannelScan : IDisposable
	{
		#region ==================== FIELDS ====================

		private int							_disposed = 0;
		private int							_ScanProcessTimeOut = 120 * 1000;
		private CWGenericBase.CWTracer		_tracer = null;
		private CEMuxCommChannel			_channel = null;
		private CEMuxCommComm				_comm = null;
		private string						_scanInvokeId = "";
		private System.Diagnostics.Process	_scanProcess = null;
		private System.Threading.Thread		_ScanProcessThread = null;
		private string						_request = "";
		private bool						_isChannelScan = false;

		private static readonly string		_PfdcpToolSubPath = "PfdcpTool" + System.IO.Path.DirectorySeparatorChar + "PfdcpTool.exe";
		private const string				_PfdcpToolParameters = "-lstdev";

		private const string				_cstrATTR_MANUFACTURERID	= "ManufacturerId";
		private const string				_cstrATTR_MANUFACTURER		= "manufacturer";
		private const string				_cstrATTR_DEVICEID			= "DeviceId";
		private const string				_cstrATTR_DEVICETYPE		= "ExpandedDeviceTypeCode";
		private const string				_cstrATTR_DEVICE			= "device";
		private const string				_cstrATTR_CHANNEL			= "Channel";
		private const string				_cstrATTR_IOCARD			= "IOCard";
		private const string				_cstrATTR_LONGADDRESS		= "longaddress";
		private const string				_cstrATTR_ADDRESS			= "address";
		private const string				_cstrATTR_TAG				= "LongTag";
		private const string				_cstrATTR_STATE				= "CommunicationStatus";
		private const string				_cstrATTR_NEWTAG			= "newTag";			
		private const string				_cstrATTR_NEWADDRESS		= "newAddress";
		private const string				_cstr_LBFB_GATEWAY_DEVICENAME = "LBFB Gateway";
		private const UInt32				_cuint_LBFB_GATEWAY_MANUFACTURERID = 93;
		private const int					_cint_LBFB_GATEWAY_DEVICETYPEID = 212;

		#endregion

		#region ==================== PRIVATE CLASSES ====================

		/// <summary>
		/// Holds one scanned device: IP address, tag and type come from the tool's output line, the
		/// short address from the probe that answered, and the rest from the response data parsed
		/// by SetCmd0Information; until then the port is 5094, the short address 1 and the other
		/// fields zero.
		/// </summary>
		private class ScanDeviceInformation
		{
			public string IPAddress
			{
				get{return _ipAddress;}
			}

			public string Tag
			{
				get{return _tag;}
			}

			public string Type
			{
				get{return _type;}
			}

			public UInt16 Port
			{
				get{return _port;}
			}


			public byte ShortAddress
			{
				get{return _shortAddress;}
			}

			public byte[] LongAddress
			{
				get{return _longAddress;}
			}

			public byte UniversalCommandRevisionLevel
			{
				get{return _universalCommandRevisionLevel;}
			}

			public UInt16 ManufacturerId
			{
				get{return _manufacturerId;}
			}

			public UInt16 ExpandedDeviceTypeCode
			{
				get{return _expandedDeviceTypeCode;}
			}

			public byte SoftwareRevisionLevel
			{
				get{return _softwareRevisionLevel;}
			}

			public byte HardwareRevisionLevel
			{
				get{return _hardwareRevisionLevel;}
			}

			public UInt32 DeviceId
			{
				get{return _deviceId;}
			}

			public byte DeviceCommandRevisionLevel
			{
				get{return _deviceCommandRevisionLevel;}
			}

			public byte DeviceFlag
			{
				get{return _deviceFlag;}
			}

			private string _ipAddress = "";
			private string _tag = "";
			private string _type = "";
			private UInt16 _port = 5094;
			private byte _shortAddress = 1;
			private byte[] _longAddress = new byte[5];
			private byte _universalCommandRevisionLevel = 0;
			private UInt16 _manufacturerId = 0;
			private UInt16 _expandedDeviceTypeCode = 0;
			private byte _softwareRevisionLevel = 0;
			private byte _hardwareRevisionLevel = 0;
			private UInt32 _deviceId = 0;
			private byte _deviceCommandRevisionLevel = 0;
			private byte _deviceFlag = 0;

			public ScanDeviceInformation(string ipAddress, string tag, string type)
			{
				_ipAddress = ipAddress;
				_tag = tag;
				_type = type;
			}

			public void SetShortAddress(byte shortAddress)
			{
				_shortAddress = shortAddress;
			}

			/// <summary>
			/// Reads identification fields at fixed offsets, all big-endian; data shorter than 33
			/// bytes leaves every field unchanged. Bytes 15-16 give the expanded device type code
			/// and the first two long-address bytes, byte 17 is skipped, bytes 18-21 give the
			/// revision levels, bytes 23-25 the device ID and the last three long-address bytes,
			/// and bytes 31-32 the manufacturer ID.
			/// </summary>
			public void SetCmd0Information(byte[] data)
			{
				if((data != null) && (data.Length >= 33))
				{
					int offset = 15;

					_longAddress = new byte[5];
					_longAddress[0] = data[offset];
					_longAddress[1] = data[offset + 1];

					_expandedDeviceTypeCode = ReadShort(data, ref offset);
					offset++;
					_universalCommandRevisionLevel = ReadByte(data, ref offset);
					_deviceCommandRevisionLevel = ReadByte(data, ref offset);
					_softwareRevisionLevel = ReadByte(data, ref offset);
					// Only the upper five bits of byte 21 are kept: 0x4A (74) shifted right by 3
					// gives 9.
					_hardwareRevisionLevel = (byte)(ReadByte(data, ref offset) >> 3);
					offset++;

					_longAddress[2] = data[offset];
					_longAddress[3] = data[offset + 1];
					_longAddress[4] = data[offset + 2];
					_deviceId = ReadDeviceId(data, ref offset);

					offset = 31;

					_manufacturerId = ReadShort(data, ref offset);
				}
			}

			private byte ReadByte(byte[] data, ref int offset)
			{
				return data[offset++];
			}

			private UInt16 ReadShort(byte[] data, ref int offset)
			{
				// C# evaluates operands left to right, so the first byte read is the high byte:
				// 0x11 then 0x22 give 0x1122 (4386).
				return (UInt16)((ReadByte(data, ref offset) << 8) + ReadByte(data, ref offset));
			}

			private UInt32 ReadDeviceId(byte[] data, ref int offset)
			{
				// Three bytes, high first: 0x01 0x02 0x03 give 66051.
				return (UInt32)(ReadByte(data, ref offset) << 16) + (UInt32)(ReadByte(data, ref offset) << 8) + (UInt32)ReadByte(data, ref offset);
			}
		}

		#endregion			

		#region ==================== CONSTRUCTOR AND DESTRUCTOR ====================

		/// <summary>
		/// Takes the tracer from the channel's DTM module; _comm is cast with as, so it is null
		/// when the channel's comm module is some other type.
		/// </summary>
		internal HARTIPCommDTMChannelScan(CEMuxCommChannel channel)
		{
			_tracer = channel.DTMModule.Tracer;

			_channel = channel;
			_comm = channel.CommModule as CEMuxCommComm;
		}

		/// <summary>
		/// Giving a request selects the extended FDT 1.2.1 response format and supplies the bus
		/// category read by GetRequestBusCategory.
		/// </summary>
		internal HARTIPCommDTMChannelScan(CEMuxCommChannel channel, string request) : this(channel)
		{
			_request = request;
			_isChannelScan = true;
		}

		~HARTIPCommDTMChannelScan()
		{
			Dispose(false); 
		}

		public void Dispose()
		{
			// Interlocked.Exchange lets only the first call dispose; the finalizer is suppressed
			// only when Dispose(true) reports success.
			if (System.Threading.Interlocked.Exchange(ref _disposed, 1) == 0)
			{
				if (Dispose(true)) System.GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		///		Clean up any resources being used.
		/// </summary>
		protected virtual bool Dispose(bool disposing) 
		{
			bool ok = false;

			if(disposing) 
			{
				ok = true;

				StopObservers();
			}
			else
			{
				ok = true;
			}

			// Both branches set ok, so the references and the invoke ID are always cleared; with
			// the invoke ID empty, a later Stop call does nothing.
			if(ok)
			{
				_tracer = null;
				_channel = null;
				_comm = null;

				_scanInvokeId = "";
			}

			return ok;
		}

		#endregion

		#region ==================== PUBLIC METHODS ====================

		private CWGenericBase.CWTracer Tracer
		{
			get { return _tracer;}
		}

		/// <summary>
		/// Sends the response in the format chosen at construction, then tells the channel the scan
		/// is finished; ScanResponseDone is called even when the builder sent nothing because no
		/// scan was pending.
		/// </summary>
		private void DoScanResponse(ScanDeviceInformation[] devices)
		{
			if(_isChannelScan)
				DoScanResponseFDT_1_2_1(devices);
			else
				DoScanResponseFDT_1_2(devices);

			_channel.ScanResponseDone();
		}
		
		private void DoScanResponseFDT_1_2(ScanDeviceInformation[] devices)
		{
			if(_scanInvokeId != "")
			{
				StringBuilder strRet = new StringBuilder();

				// Clearing the invoke ID before sending means a second call, such as Stop arriving
				// after the worker thread, builds no further response.
				_scanInvokeId = "";

				StopObservers();

				strRet.Append("<?xml version=\"1.0\"?>\n");
				strRet.Append("<TopologyScan xmlns=\"x-schema:DTMTopologyScanSchema.xml\"");
				strRet.Append(" xmlns:fdthart=\"x-schema:FDTHARTCommunicationSchema.xml\"");
				strRet.Append(" xmlns:dtminfo=\"x-schema:DTMInformationSchema.xml\"");
				strRet.Append(" xmlns:fdthartdevice=\"x-schema:DTMHARTDeviceSchema.xml\"");
				strRet.Append(" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");

				if(devices != null)
				{
					string strTag;
					int deviceTypeId;
					string ipEndPart;

					foreach (ScanDeviceInformation device in devices)
					{
						strTag = device.Tag;

						// Add last part of device IP address to the tag to be able to distinguish them
						deviceTypeId = device.ExpandedDeviceTypeCode & 0xff;
						if ((device.ManufacturerId == _cuint_LBFB_GATEWAY_MANUFACTURERID) && (deviceTypeId == _cint_LBFB_GATEWAY_DEVICETYPEID))
						{
							ipEndPart = device.IPAddress.Substring(device.IPAddress.LastIndexOf(".") + 1);
							if (strTag.Trim() == "n.a.")
							{
								strTag = _cstr_LBFB_GATEWAY_DEVICENAME + " - " + ipEndPart;
							}
							else
							{
								strTag = strTag + " - " + ipEndPart;
							}
						}

						strRet.Append("<fdthartdevice:HARTDevice ");
						strRet.Append(" fdthart:manufacturerId=\"");
						strRet.Append(device.ManufacturerId);
						strRet.Append("\" fdthart:deviceTypeId=\"");
						strRet.Append(device.ExpandedDeviceTypeCode & 0xff);
						strRet.Append("\" fdt:tag=\"");
						strRet.Append(strTag);
						strRet.Append("\">");

						// Written only when both the type code and the device ID are non-zero,
						// which is not so for a device whose probes never answered. The
						// manufacturerId attribute here is the high byte of the expanded type
						// code, and the 24-bit ID is split so 0x010203 gives address1=1,
						// address2=2, address3=3.
						if ((device.ExpandedDeviceTypeCode != 0) && (device.DeviceId != 0))
						{
							strRet.Append("<fdthart:LongAddress");
							strRet.Append(" manufacturerId=\"");
							strRet.Append((device.ExpandedDeviceTypeCode >> 8).ToString());
							strRet.Append("\" deviceTypeId=\"");
							strRet.Append((device.ExpandedDeviceTypeCode & 0xff).ToString());
							strRet.Append("\" address1=\"");
							strRet.Append((device.DeviceId >> 16).ToString());
							strRet.Append("\" address2=\"");
							strRet.Append(((device.DeviceId >> 8) & 0xff).ToString());
							strRet.Append("\" address3=\"");
							strRet.Append((device.DeviceId & 0xff).ToString());
							strRet.Append("\" />");
						}

						strRet.Append("</fdthartdevice:HARTDevice>");
					}
				}

				strRet.Append("</TopologyScan>");

				_channel.OnScanResponse(strRet.ToString());
			}
		}
		
		private void DoScanResponseFDT_1_2_1(ScanDeviceInformation[] devices)
		{
			if(_scanInvokeId != "")
			{
				_scanInvokeId = "";

				StopObservers();

				StringBuilder response = new StringBuilder();

				response.Append("<?xml version=\"1.0\"?>\n");
				response.Append("<FDT xmlns=\"x-schema:FDTHART_ExtendedScanIdentSchema.xml\" ");
				response.Append("xmlns:ident=\"x-schema:FDTHART_ExtendedIdentSchema.xml\" ");
				response.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n");
				response.Append("<ScanIdentifications ");
				response.Append("fdt:busCategory=\"");
				response.Append(GetRequestBusCategory());
				response.Append("\" resultState=\"final\">\n");

				if(devices != null)
				{
					foreach (ScanDeviceInformation device in devices)
					{
						AddDeviceFDT_1_2_1(device, response);
					}
				}

				response.Append("</ScanIdentifications>\n");
				response.Append("</FDT>\n");

				// Delivered through a different channel callback than the older format's
				// OnScanResponse.
				_channel.IFdtChannelScanOnScanResponse(response.ToString());
			}
		}

		private string GetRequestBusCategory()
		{
			// The HART protocol id is the fallback when the request is empty or has no busCategory on
			// ScanMode.
			string busCategory = CEMuxCommMain._HartBasicProtocolId;

			if((_request != null) && (_request != ""))
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs or entities referenced by the request are not
				// fetched. A request that is not well-formed XML makes LoadXml throw out of this
				// method.
				doc.XmlResolver = null;
				doc.LoadXml(_request);

				XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
				// Maps the root's namespace declarations, with the default namespace under "x", so
				// the XPath below can match ScanMode in the request's default namespace; only the
				// first ScanMode found anywhere in the document is used.
				InitializeXMLNSManager(ref nsmgr, doc.DocumentElement, "x");

				XmlNode foundScanMode = doc.SelectSingleNode("//x:ScanMode", nsmgr);
				if(foundScanMode != null)
				{
					// The attribute is looked up by its qualified name, so it is found only when
					// the request uses the prefix fdt for it; an empty value keeps the fallback.
					string scanBusCategory = SaveAttribute(foundScanMode as XmlElement, "fdt:busCategory");
					if(scanBusCategory != "")
						busCategory = scanBusCategory;
				}
			}

			return busCategory;
		}

		/// <summary>
		/// Returns the named attribute's value, or an empty string when the element lacks it.
		/// </summary>
		private string SaveAttribute(XmlElement item, string attributeId)
		{
			string strRet = "";

			if(item.Attributes.GetNamedItem(attributeId) != null)
				strRet = item.Attributes.GetNamedItem(attributeId).Value;

			return strRet;
		}

		/// <summary>
		/// Appends one ScanIdentification element. Unlike the older format, IdTypeID carries the
		/// full expanded type code rather than its low byte, the same adjusted tag fills both IdTag
		/// and the address's longTag, the IP version is fixed to IPv4 and DeviceFlag is written
		/// empty.
		/// </summary>
		private void AddDeviceFDT_1_2_1(ScanDeviceInformation device, StringBuilder scanResponse)
		{
			string strTag = device.Tag;

			if(device != null)
			{
				scanResponse.Append("<ScanIdentification configuredState=\"configuredAndPhysicallyAvailable\">\n");

				scanResponse.Append("<IdBusProtocol ident:busProtocol=\"HART_IP\"/>\n");
				
				scanResponse.Append("<IdBusProtocolVersion ident:universalCommandRevisionLevel=\"");
				scanResponse.Append(device.UniversalCommandRevisionLevel);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<IdManufacturer ident:manufacturerIdentificationCode=\"");
				scanResponse.Append(device.ManufacturerId);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<IdTypeID ident:deviceTypeID=\"");
				scanResponse.Append(device.ExpandedDeviceTypeCode);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<IdSoftwareRevision ident:softwareRevision=\"");
				scanResponse.Append(device.SoftwareRevisionLevel);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<IdHardwareRevision ident:hardwareRevision=\"");
				scanResponse.Append(device.HardwareRevisionLevel);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<IdTag ident:tag=\"");
				int deviceTypeId = device.ExpandedDeviceTypeCode & 0xff;
				if ((device.ManufacturerId == _cuint_LBFB_GATEWAY_MANUFACTURERID) && (deviceTypeId == _cint_LBFB_GATEWAY_DEVICETYPEID))
				{
					string ipEndPart = device.IPAddress.Substring(device.IPAddress.LastIndexOf(".") + 1);
					if (strTag.Trim() == "n.a.")
					{
						strTag = _cstr_LBFB_GATEWAY_DEVICENAME + " - " + ipEndPart;
					}
					else
					{
						strTag = strTag + " - " + ipEndPart;
					}
				}
				scanResponse.Append(strTag);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<IdSerialNumber ident:deviceID=\"");
				scanResponse.Append(device.DeviceId);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<IdAddress ident:shortAddress=\"");
				scanResponse.Append(device.ShortAddress);

				scanResponse.Append("\" ident:longTag=\"");
				scanResponse.Append(strTag);
				scanResponse.Append("\" ident:ipAddress=\"");
				scanResponse.Append(device.IPAddress);
				scanResponse.Append("\" ident:ipVersion=\"");
				scanResponse.Append("IPv4");
				scanResponse.Append("\" ident:port=\"");
				scanResponse.Append(device.Port);

				scanResponse.Append("\" />\n");

				scanResponse.Append("<DeviceCommandRevisionLevel ident:deviceCommandRevisionLevel=\"");
				scanResponse.Append(device.DeviceCommandRevisionLevel);
				scanResponse.Append("\" />\n");

				scanResponse.Append("<DeviceFlag/>\n");

				scanResponse.Append("</ScanIdentification>\n");
			}
		}

		private void StopObservers()
		{
		}

		#endregion

		#region ==================== INTERNAL METHODS ====================

		/// <summary>
		/// Starts a scan only when none is pending, otherwise returns false at once. The listing
		/// tool runs from the DTM data path with its output redirected and no window; the worker
		/// thread that reads it starts only if the process launched, and a launch exception turns
		/// into a false result.
		/// </summary>
		public bool Start(string invokeid)
		{
			bool ok = false;

			Tracer.TraceIn();

			if(_scanInvokeId == "")
			{
				_scanInvokeId = invokeid;
									
				try
				{
					_scanProcess = new System.Diagnostics.Process();
					_scanProcess.StartInfo.UseShellExecute = false;
					_scanProcess.StartInfo.RedirectStandardOutput = true;
					_scanProcess.StartInfo.FileName = System.IO.Path.Combine(_channel.DTMModule.DtmDataPath, _PfdcpToolSubPath);
					_scanProcess.StartInfo.Arguments = _PfdcpToolParameters;
					_scanProcess.StartInfo.CreateNoWindow = true;
					_scanProcess.Start();
					
					ok = true;
				}
				catch
				{
				}

				if(ok)
				{
					_ScanProcessThread = new System.Threading.Thread(new System.Threading.ThreadStart(ScanProcessThread));
					_ScanProcessThread.Start();
				}

				return ok;
			}

			Tracer.TraceOut();

			return ok;
		}

		/// <summary>
		/// Ends a pending scan by sending a response with no devices; with no scan pending it does
		/// nothing.
		/// </summary>
		public void Stop()
		{
			if(_scanInvokeId != "")
			{
				DoScanResponse(null);
			}
		}

		/// <summary>
		/// Registers each xmlns:prefix declaration on the given node under its own prefix, and a
		/// default namespace under DefaultAlias, or "x" when that is empty. Only that node's
		/// attributes are read, not declarations on its descendants, and the result is always true.
		/// </summary>
		public static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, System.Xml.XmlNode node, string DefaultAlias)
		{
			if (DefaultAlias == System.String.Empty)
			{
				DefaultAlias = "x";
			}

			foreach (System.Xml.XmlAttribute attr in node.Attributes)
			{
				if(attr.Prefix == "xmlns")
				{
					nsMgr.AddNamespace(attr.LocalName, attr.Value);
				}
				else if(attr.LocalName == "xmlns")
				{
					nsMgr.AddNamespace(DefaultAlias, attr.Value);
				}
			}

			return true;
		}
		#endregion

		public bool IsIPScanRequestBusCategory()
		{
			// The match ignores case because the request's bus category is upper-cased before
			// comparing with the fixed identifier.
			return (GetRequestBusCategory().ToUpper() == "D122D172-F0C7-4B03-965B-512CD4C0871E");
		}

		#region ==================== PRIVATE METHODS ====================

		/// <summary>
		/// Runs on the worker thread started by Start. ReceiveDevices always returns an array,
		/// empty on failure, and devices are probed one after another before the single response is
		/// sent.
		/// </summary>
		private void ScanProcessThread()
		{
			ScanDeviceInformation[] devices;

			devices = ReceiveDevices();

			foreach (ScanDeviceInformation device in devices)
			{
				AddDeviceDetails(device);
			}

			DoScanResponse(devices);
		}

		private ScanDeviceInformation[] ReceiveDevices()
		{
			ArrayList result = new ArrayList();
			bool ok = true;
			string text = "";

			try
			{
				// Reading all output before WaitForExit keeps the tool from blocking on a full
				// output pipe; the wait is then capped at two minutes.
				text = _scanProcess.StandardOutput.ReadToEnd();
				_scanProcess.WaitForExit(_ScanProcessTimeOut);
				_scanProcess = null;
			}
			catch
			{
				ok = false;
			}

			if(ok)
			{
				ok = false;

				// Expected line format:

				// 10.0.0.11         | 00:1b:1b:00:00:01 |  n.a. | Pressure transmitter
				// 10.0.0.12         | 00:1b:1b:00:00:02 | PT_0000001 | Test_PT

				Regex regex = new Regex(@"^\s*?(\d+\.\d+\.\d+\.\d+)\s*?\|\s+(..:..:..:..:..:..) +\|\s+(.*) +\|\s?(.*?)\s+$", RegexOptions.Multiline);

				Match match = regex.Match(text);
				while (match.Success && (match.Groups.Count == 5))
				{
					// Group 3 is the tag column and group 4 the type column; the MAC column in
					// group 2 is not kept; the tag loses the column padding.
					result.Add(new ScanDeviceInformation(match.Groups[1].Value, match.Groups[3].Value.Trim(), match.Groups[4].Value));
					match = regex.Match(text, match.Index + match.Length);
				}
			}

			return (ScanDeviceInformation[])result.ToArray(typeof(ScanDeviceInformation));
		}

		/// <summary>
		/// Probes short addresses 0 to 63 in turn and stops at the first that answers, so one
		/// device may cost up to 64 connections; if none answers, the device keeps its defaults and
		/// is reported with zero identification fields.
		/// </summary>
		private void AddDeviceDetails(ScanDeviceInformation device)
		{
			// Try every possible short address
			for (byte shortAddress = 0; shortAddress < 64; shortAddress++)
			{
				if (ReadCmd0Data(device, shortAddress))
					break;
			}
		}

		/// <summary>
		/// Each attempt opens its own UDP channel to the device's IP and port, initiates a session,
		/// sends one HART command framed by the protocol generator for this short address, and
		/// closes the session and the channel whether or not the command answered. Returns true
		/// only when both the session reply and the command reply are valid.
		/// </summary>
		private bool ReadCmd0Data(ScanDeviceInformation device, byte shortAddress)
		{
			bool success = false;

			// Create channel
			CEMuxCommUDP channel = new CEMuxCommUDP(((CWGenericBase.CWBaseComm)_comm).DTMModule, _tracer, device.IPAddress, device.Port, 0);

			// Establish commmunication channel
			ZenbeFen.HARTIPCommDTM.HART.enumErrorCodes errEstablishComm = channel.Connect();

			if (errEstablishComm == ZenbeFen.HARTIPCommDTM.HART.enumErrorCodes.Ok)
			{
				// Start session
				byte[] sessionCreateData = new byte[5];
				byte[] timeoutbytes;

				sessionCreateData[0] = (Byte)enumHARTUDPMessageType.Request;

				// Bytes 1-4 hold 120000 most significant first: BitConverter gives machine order,
				// which is reversed here, so on a little-endian machine 0x0001D4C0 becomes 00 01
				// D4 C0.
				timeoutbytes = BitConverter.GetBytes((UInt32)120000);
				for (int i = 0; i < 4; i++)
					sessionCreateData[1 + i] = timeoutbytes[3 - i];

				ZenbeFen.HARTIPCommDTM.HART.CHARTUDPMessage response = channel.SocketSendAndReceiveMessage(enumHARTUDPMessageId.SessionInitiate, sessionCreateData);
				
				if (response != null && response.Valid)
				{
					CWStdComDTM.CStdDriverTransactionJob job = new CWStdComDTM.CStdDriverTransactionJob(_channel, (byte[])null, (CWGenericBase.BaseContextInfo)null);

					job.ProtocolGenerator = (CWStdComDTM.IProtocolGenerator)new ZenbeFen.HARTIPCommDTM.HART.CHARTUDPProtocolGenerator(device.IPAddress, device.Port, 0, shortAddress, null, 0, 2);
					job.ProtocolFilter = (CWStdComDTM.IProtocolFilter)new ZenbeFen.HARTIPCommDTM.HART.CHARTUDPProtocolFilter(_tracer);
					// BuildSendFrame replaces the session buffer through ref with the HART frame,
					// so the same variable then carries the command payload.
					job.ProtocolGenerator.BuildSendFrame(job, ref sessionCreateData);

					response = channel.SocketSendAndReceiveMessage(enumHARTUDPMessageId.HARTCmd, sessionCreateData);

					if (response != null && response.Valid)
					{
						device.SetShortAddress(shortAddress);
						device.SetCmd0Information(response.MessageData);
						success = true;
					}

					// Close session
					channel.SocketSendAndReceiveMessage(enumHARTUDPMessageId.SessionClose, null);
				}

				// Close communication
				channel.Close();
			}

			return success;
		}

		#endregion
	}
}
