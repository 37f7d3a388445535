/*
 * Runs one topology scan on a channel and turns the device's instrument list into an FDT scan
 * response. Start records the invoke id and asks the DTM module to run the read-instrument-list
 * method. That method's completion callback subscribes to the online instrument-list string. The
 * first value delivered, or a call to Stop, triggers DoScanResponse. DoScanResponse picks the FDT
 * 1.2.1 identification format when the stored id equals the channel's IFdtChannelScanInvokeId, and
 * the FDT 1.2 topology format otherwise, then tells the channel the scan is done. Both formatters
 * clear the invoke id and unsubscribe before building the XML, so later updates are ignored and a
 * new Start is accepted.
 */
using System;
using System.Configuration.Install;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using CWGenericBase;
using CWBaseDefinitions;
using DeviceDriverAccess;
using System.Runtime.CompilerServices;


namespace DDFDTFrameWork
{
	[System.Runtime.InteropServices.ComVisible(false)]		
    public class CChannelScanHelper : IDisposable
    {
 		#region Constants
 		const string _cstrATTR_MANUFACTURERID = "ManufacturerId";
		const string _cstrATTR_MANUFACTURER = "manufacturer";
		const string _cstrATTR_DEVICEID = "DeviceId";
		const string _cstrATTR_DEVICETYPE = "ExpandedDeviceTypeCode";
		const string _cstrATTR_DEVICE = "device";
		const string _cstrATTR_CHANNEL = "Channel";
		const string _cstrATTR_IOCARD = "IOCard";
		const string _cstrATTR_LONGADDRESS = "longaddress";
		const string _cstrATTR_ADDRESS = "address";
		const string _cstrATTR_TAG = "LongTag";
		/// <summary>
		/// Both CommunicationStatus and Channel must be the literal string "0" for an item to be
		/// listed in the FDT 1.2 response.
		/// </summary>
		const string _cstrATTR_STATE = "CommunicationStatus";
		const string _cstrATTR_NEWTAG = "newTag";
		const string _cstrATTR_NEWADDRESS = "newAddress";
        #endregion
		
        /// <summary>
        /// Set to 1 by the first Dispose call via Interlocked.Exchange, so the cleanup in
        /// Dispose(true) runs only once even if Dispose is called from two threads.
        /// </summary>
        int _disposed = 0;
        
        CWTracer _tracer = null; // created by channel !
        
        CDDFDTFrameworkChannel _channel = null;
        /// <summary>
        /// Null if the channel's CommModule is not a DDFDTFrameWorkComm; Start, StopObservers and
        /// the completion callback all reach the DTM module through it.
        /// </summary>
        DDFDTFrameWorkComm _comm = null;
        
        /// <summary>
        /// Empty means no scan is pending; otherwise it holds the id passed to Start, which gates
        /// every callback and selects the response format in DoScanResponse.
        /// </summary>
        string _scanInvokeId = "";
        /// <summary>
        /// True between subscribing in OnMethodScanCompleted and unsubscribing in StopObservers, so
        /// an unsubscribe is only sent for an active subscription.
        /// </summary>
        bool _sdkObserves = false;
		/// <summary>
		/// Scan request XML, read only by GetRequestBusCategory for the ScanMode bus category;
		/// empty when the one-argument constructor is used.
		/// </summary>
		string _request = "";

        internal CChannelScanHelper(CDDFDTFrameworkChannel channel)
        {
            _tracer = channel.DTMModule.Tracer;

            _channel = channel;
            _comm = channel.CommModule as DDFDTFrameWorkComm;
        }

        internal CChannelScanHelper(CDDFDTFrameworkChannel channel, string request) : this(channel)
        {
            _request = request;
        }

        // Destructor
        ~CChannelScanHelper()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            if (System.Threading.Interlocked.Exchange(ref _disposed, 1) == 0)
            {
                if (Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// Both branches report success; only an explicit Dispose unsubscribes from the device
        /// driver, since a finalizer should not call into other managed objects. Clearing the
        /// invoke id afterwards makes any late callback find no pending scan.
        /// </summary>
        protected virtual bool Dispose(bool disposing)
        {
            bool _retSucceeded = false;
            if (disposing)
            {
                _retSucceeded = true;
                StopObservers();
            }
            else
            {
                _retSucceeded = true;
            }

            if (_retSucceeded)
            {
                _tracer = null;
                _channel = null;
                _comm = null;
                _scanInvokeId = "";
                _sdkObserves = false;
            }
            return(_retSucceeded);
        }

		private CWTracer Tracer { get { return _tracer;} }

		private void DoScanResponse(string xmldata)
		{
			// Compared before the formatters clear _scanInvokeId; a scan started with the
			// channel's IFdtChannelScanInvokeId gets the 1.2.1 identification XML, any other id
			// the 1.2 topology XML.
			if (_scanInvokeId == _channel.IFdtChannelScanInvokeId)
			{
				// 1.2.1 invoke id -> sent FDT 1.2.1 scan complete respons
				DoScanResponseFDT_1_2_1(xmldata);
			}
			else
			{
				// 1.2 invoke id -> sent FDT 1.2  scan complete respons
				DoScanResponseFDT_1_2(xmldata);
			}

            // Called for every DoScanResponse, including the empty response produced by Stop or by
            // a non-string observer value.
            _channel.ScanResponseDone();
		}

		private void DoScanResponseFDT_1_2(string xmldata)
        {
			if (_scanInvokeId != "")
			{
				StringBuilder _scanResponse = new StringBuilder();
				XmlNodeList _items = null;
				XmlDocument _doc = new XmlDocument();
				byte[] _longAddress = null;
				string _tag = "";
				string _longAddressString = "";
				string _manufacturerId = "";
				int _deviceType = -1;
				int _serialNumber = -1;
				// Cleared before anything else so this scan cannot answer twice; a later observer
				// update or Stop sees no pending scan.
				_scanInvokeId = "";
				
				StopObservers();

				_scanResponse.Append("<?xml version=\"1.0\"?>");
				_scanResponse.Append("<TopologyScan xmlns=\"x-schema:DTMTopologyScanSchema.xml\"");
				_scanResponse.Append(" xmlns:fdthart=\"x-schema:FDTHARTCommunicationSchema.xml\"");
				_scanResponse.Append(" xmlns:dtminfo=\"x-schema:DTMInformationSchema.xml\"");
				_scanResponse.Append(" xmlns:fdthartdevice=\"x-schema:DTMHARTDeviceSchema.xml\"");
				_scanResponse.Append(" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");

				// Empty input (from Stop or a non-string value) still yields a well-formed
				// TopologyScan with no devices.
				if (xmldata != "")
				{
					_doc.LoadXml(xmldata);
					XmlNamespaceManager mgr = new XmlNamespaceManager(_doc.NameTable);
					// The instrument list uses a default namespace, so it is bound to the alias x
					// for the XPath query to match.
					InitializeXMLNSManager(ref mgr,_doc.DocumentElement,"x");
					_items = _doc.SelectNodes("//x:InstrumentItemList/x:InstrumentItems",mgr);
					if (_items != null)
					{
						foreach (XmlElement item in _items)
						{
							// only scan the connected devices
							if (
								item.HasAttribute(_cstrATTR_STATE) && (item.Attributes[_cstrATTR_STATE].Value == "0") &&
								item.HasAttribute(_cstrATTR_CHANNEL) && (item.Attributes[_cstrATTR_CHANNEL].Value == "0")
							   )
							{
								// get devicetype and serial number
								if (item.HasAttribute(_cstrATTR_MANUFACTURERID)) _manufacturerId = item.Attributes[_cstrATTR_MANUFACTURERID].Value;
								else _manufacturerId = "";
								if (item.HasAttribute(_cstrATTR_DEVICETYPE)) 
								{
									try	{ _deviceType = Convert.ToInt32(item.Attributes[_cstrATTR_DEVICETYPE].Value); }
									catch	{}
								}
								if (item.HasAttribute(_cstrATTR_DEVICEID)) 
								{ 
									try { _serialNumber = Convert.ToInt32(item.Attributes[_cstrATTR_DEVICEID].Value); }
									catch { }
								}
								if (item.HasAttribute(_cstrATTR_TAG)) 
								{
									// Escaped because the tag is written inside an XML attribute
									// value; for example & becomes &amp; and a double quote
									// becomes &quot;.
									_tag = System.Security.SecurityElement.Escape(item.Attributes[_cstrATTR_TAG].Value);
								}
								else _tag = "";
								if (item.HasAttribute(_cstrATTR_LONGADDRESS)) _longAddressString = item.Attributes[_cstrATTR_LONGADDRESS].Value;
								else _longAddressString = "";
								
								_longAddress = new byte[5];
								if (_longAddressString != "")
								{
									try
									{
										_longAddress = BaseFunctions.ConvertStringToByteArray(_longAddressString);
									}
									catch
									{
										_longAddress = null;
									}
									if ((_longAddress != null)  && (_longAddress.Length < 5))
									{
										_longAddress = null;
									}
								}

								_scanResponse.Append("<fdthartdevice:HARTDevice ");
								_scanResponse.Append(" fdthart:manufacturerId=\"");
								_scanResponse.Append(_manufacturerId);
								_scanResponse.Append("\" fdthart:deviceTypeId=\"");
								// Only the low byte of the expanded device type is the device type
								// id; for example 0x1A2B (6699) gives 43.
								_scanResponse.Append((_deviceType & 0xff).ToString());
								_scanResponse.Append("\" fdt:tag=\"");
								_scanResponse.Append(_tag);
								_scanResponse.Append("\">");

								// The long address is emitted only when both the expanded type and
								// the device id are non-zero.
								if ((_deviceType != 0) && (_serialNumber != 0))
								{
									_scanResponse.Append("<fdthart:LongAddress");
									_scanResponse.Append(" manufacturerId=\"");
									// The high byte of the expanded type becomes the manufacturer
									// id here; for 0x1A2B that is 26.
									_scanResponse.Append((_deviceType >> 8).ToString());
									_scanResponse.Append("\" deviceTypeId=\"");
									_scanResponse.Append((_deviceType & 0xff).ToString());
									_scanResponse.Append("\" address1=\"");
									// The device id is split into three bytes, most significant
									// first; for example 0x0A0B0C (658188) gives address1 10,
									// address2 11 and address3 12.
									_scanResponse.Append((_serialNumber >> 16).ToString());
									_scanResponse.Append("\" address2=\"");
									_scanResponse.Append(((_serialNumber >> 8) & 0xff).ToString());
									_scanResponse.Append("\" address3=\"");
									_scanResponse.Append((_serialNumber & 0xff).ToString());
									_scanResponse.Append("\" />");
								}
								
								_scanResponse.Append("</fdthartdevice:HARTDevice>");
							}
						}
					}
				}
				_scanResponse.Append("</TopologyScan>");
				// Hands the finished topology XML to the channel; the 1.2.1 path uses
				// IFdtChannelScanOnScanResponse instead.
				_channel.OnScanResponse(_scanResponse.ToString());
			}
		}

		private void DoScanResponseFDT_1_2_1(string xmldata)
		{
			XmlDocument xmlDoc = new XmlDocument();
			StringBuilder scanResponse = new StringBuilder();
			XmlNodeList items = null;
	
			if (_scanInvokeId != "")
			{
				// Cleared and unsubscribed before the header is built, so this scan cannot answer
				// twice.
				_scanInvokeId = "";
				StopObservers();

				// HEADER
				scanResponse.Append("<?xml version=\"1.0\"?>\n");
				scanResponse.Append("<FDT xmlns=\"x-schema:FDTHART_ExtendedScanIdentSchema.xml\" ");
				scanResponse.Append("xmlns:ident=\"x-schema:FDTHART_ExtendedIdentSchema.xml\" ");
				scanResponse.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n");
				scanResponse.Append("<ScanIdentifications ");
				scanResponse.Append("fdt:busCategory=\"");
				// Taken from the scan request's ScanMode element when it carries one, else a fixed
				// default.
				scanResponse.Append(GetRequestBusCategory());
				scanResponse.Append("\" resultState=\"final\">\n");

				if (xmldata != "")
				{
					xmlDoc.LoadXml(xmldata);
					XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
					InitializeXMLNSManager(ref mgr,xmlDoc.DocumentElement,"x");
					items = xmlDoc.SelectNodes("//x:InstrumentItemList/x:InstrumentItems",mgr);
					if (items != null)
					{
						foreach (XmlNode item in items)
						{
							// Nodes that are not elements arrive as null and are skipped inside
							// AddIfWirelessDevice, along with every non-wireless item.
							AddIfWirelessDevice(item as XmlElement, scanResponse);
						}
					}
				}
				// FOOTER
				scanResponse.Append("</ScanIdentifications>\n");
				scanResponse.Append("</FDT>\n");
				_channel.IFdtChannelScanOnScanResponse(scanResponse.ToString());
			}
		}

		private string GetRequestBusCategory()
		{
			// Fixed default bus category, returned when there is no request, no ScanMode element
			// or no non-empty bus category attribute.
			string busCategory = "036D1498-387B-11D4-86E1-00E0987270B9";
			if ((_request != null) && (_request != ""))
			{
				XmlDocument xmlDoc = new XmlDocument();
				// Malformed request text makes LoadXml throw an XmlException, which propagates out
				// of this method.
				xmlDoc.LoadXml(_request);
				XmlNamespaceManager mgr = new XmlNamespaceManager(xmlDoc.NameTable);
				InitializeXMLNSManager(ref mgr,xmlDoc.DocumentElement,"x");
				XmlNode node = xmlDoc.SelectSingleNode("//x:ScanMode",mgr);
				if (node != null)
				{
					// Looked up by qualified name, so the attribute must be written with the fdt
					// prefix exactly.
					string s = SaveAttribute(node as XmlElement, "fdt:busCategory");
					if (s != "")
					{
						busCategory = s;
					}
				}
			}
			return busCategory;
		}

		/// <summary>
		/// Returns the attribute's value looked up by its qualified name, or an empty string when
		/// the element lacks it.
		/// </summary>
		private string SaveAttribute(XmlElement item, string attributeId)
		{
			string s = "";
			if (item.Attributes.GetNamedItem(attributeId) != null)
			{
				s = item.Attributes.GetNamedItem(attributeId).Value;
			}
			return s;
		}

		/// <summary>
		/// Appends one ScanIdentification block only for items with PhysicalSignalingCode "4" and
		/// non-blank ManufacturerId and ExpandedDeviceTypeCode; other items add nothing.
		/// </summary>
		private void AddIfWirelessDevice(XmlElement item, StringBuilder scanResponse)
		{
			// only wireless devices are scanned in fdt 1.2.1 !!!
			if ((item != null) && 
					(item.Attributes.GetNamedItem("PhysicalSignalingCode") != null) && 
					(item.Attributes.GetNamedItem("PhysicalSignalingCode").Value.Trim() == "4") && 
					(item.Attributes.GetNamedItem(_cstrATTR_MANUFACTURERID) != null) && 
					(item.Attributes.GetNamedItem(_cstrATTR_MANUFACTURERID).Value.Trim() != "") && 
					(item.Attributes.GetNamedItem(_cstrATTR_DEVICETYPE) != null) && 
					(item.Attributes.GetNamedItem(_cstrATTR_DEVICETYPE).Value.Trim() != ""))
			{
				scanResponse.Append("<ScanIdentification configuredState=\"configuredAndPhysicallyAvailable\">\n");

				// BUS PROTOCOL
				scanResponse.Append("<IdBusProtocol ident:busProtocol=\"HART_Wireless\"/>\n");

				// BUS PROTOCOL VERSION
				scanResponse.Append("<IdBusProtocolVersion ident:universalCommandRevisionLevel=\"");
				// Empty when the item has no UniversalCommandRevisionLevel attribute, since
				// SaveAttribute then returns an empty string.
				scanResponse.Append(SaveAttribute(item as XmlElement, "UniversalCommandRevisionLevel"));
				scanResponse.Append("\" />\n");

				// TAG & ADDRESS
				scanResponse.Append("<IdAddress ident:shortAddress=\"");
				// The short address is always written as 0.
				scanResponse.Append("0");
				scanResponse.Append("\" ident:longTag=\"");
				scanResponse.Append(System.Security.SecurityElement.Escape(item.Attributes.GetNamedItem(_cstrATTR_TAG).Value));
				scanResponse.Append("\" />\n");
			
				// MANUFACTURER ID
				scanResponse.Append("<IdManufacturer ident:manufacturerIdentificationCode=\"");
				scanResponse.Append(item.Attributes.GetNamedItem(_cstrATTR_MANUFACTURERID).Value.Trim());
				scanResponse.Append("\" />\n");
				// DEVICE TYPE ID
				ushort devType = 0;
				// A value that is not a number or exceeds 65535 throws inside Convert and leaves
				// devType at 0; otherwise only its low byte is written, so 6699 gives 43.
				try { devType = Convert.ToUInt16(item.Attributes.GetNamedItem(_cstrATTR_DEVICETYPE).Value.Trim()); }
				catch {}
				scanResponse.Append("<IdTypeID ident:deviceTypeID=\"");
				scanResponse.Append(devType & 0xFF);
				scanResponse.Append("\" />\n");
			
				// SOFTWARE REVISION LEVEL
				scanResponse.Append("<IdSoftwareRevision ident:softwareRevision=\"");
				scanResponse.Append(item.Attributes.GetNamedItem("SoftwareRevisionLevel").Value.Trim());
				scanResponse.Append("\" />\n");
			
				// HARDWARE REVISION LEVEL
				scanResponse.Append("<IdHardwareRevision ident:hardwareRevision=\"");
				scanResponse.Append(item.Attributes.GetNamedItem("HardwareRevisionLevel").Value.Trim());
				scanResponse.Append("\" />\n");
			
				// TAG
				scanResponse.Append("<IdTag ident:tag=\"");
				scanResponse.Append(System.Security.SecurityElement.Escape(item.Attributes.GetNamedItem(_cstrATTR_TAG).Value));
				scanResponse.Append("\" />\n");
				
				// SERIAL NUMBER
				scanResponse.Append("<IdSerialNumber ident:deviceID=\"");
				scanResponse.Append(item.Attributes.GetNamedItem(_cstrATTR_DEVICEID).Value.Trim());
				scanResponse.Append("\" />\n");
				
				scanResponse.Append("</ScanIdentification>\n");
			}
		}

		/// <summary>
		/// Clears the flag before unregistering so a second call, such as from Dispose after a
		/// response, sends nothing; the callback passed targets the same instance method registered
		/// in OnMethodScanCompleted.
		/// </summary>
		private void StopObservers()
		{
			if (_sdkObserves == true)
			{
				_sdkObserves = false;
				((DDFDTFrameWorkMain)_comm.DTMModule).StopObservingStringValue((DeviceDriver.enumTLO.var_instrument_item_list).ToString(), 
					new Types.tObserverCallBack(OnScanDataUpdate), Types.eOnOfflineIdx.online);
			}
		}

		/// <summary>
		/// Returns false when a scan is already pending, when the method call fails or when an
		/// exception is caught and traced.
		/// </summary>
		public bool Start(string invokeid)
		{
            bool _retSucceeded = false;
            try
            {
                Tracer.TraceIn();

                if (_scanInvokeId == "")
                {
                    // Stored before ExecuteMethod because OnMethodScanCompleted does nothing while
                    // the id is empty.
                    _scanInvokeId = invokeid;
                    _retSucceeded = ((DDFDTFrameWorkMain)_comm.DTMModule).ExecuteMethod((DeviceDriver.enumTLO.method_read_instrument_list).ToString(), new Types.tMethodExecCallBack(OnMethodScanCompleted));
                }
                Tracer.TraceOut();                 
            }
            catch (Exception e)
            {
                Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, e);
            }
            return (_retSucceeded);
        }

		/// <summary>
		/// Cancels a pending scan by sending the empty response, so the caller still receives a
		/// complete reply with no devices; does nothing when no scan is pending.
		/// </summary>
		public void Stop()
		{
			if (_scanInvokeId != "")
			{
				DoScanResponse("");
			}
		}


        // helper to find the xml namespaces
        // usage: 
        //   XmlNamespaceManager mgr = new XmlNamespaceManager(doc.NameTable);
        //   InitializeXMLNSManager(ref mgr,doc.DocumentElement,"x");
        //   doc.SelectNodes("//x:InstrumentHardwareIdentificationObject/x:InstrumentItems",mgr);
        //
        public static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, XmlNode node, string DefaultAlias)
        {
            // Registers each prefixed namespace declaration on the given node under its own
            // prefix, and the default namespace under DefaultAlias, so XPath can address
            // default-namespace elements. Declarations on descendant nodes are not seen, and the
            // method always returns true.
            if (DefaultAlias == string.Empty)
            {
                DefaultAlias = "x";
            }

            // List through all attributes in a node.
            foreach (XmlAttribute attr in node.Attributes) 
            {
                // If attribute is a namespace attribute, then
                if (attr.Prefix == "xmlns") 
                {
                    // Add the namespace to an XMLNamespaceManager. 
                    nsMgr.AddNamespace(attr.LocalName, attr.Value);
                }
                // It might be the default namespace:
                else if (attr.LocalName == "xmlns") 
                {
                    // Add the namespace to an XMLNamespaceManager using the defaultalias. 
                    nsMgr.AddNamespace(DefaultAlias, attr.Value);
                }
            }
            return true;
        }


		#region observer handling

		/// <summary>
		/// Ignores the execution status; while a scan is pending it subscribes to the online
		/// instrument list, whose updates arrive in OnScanDataUpdate.
		/// </summary>
		private void OnMethodScanCompleted(Types.eMethodExecStatus es)
		{
			if (_scanInvokeId != "")
			{
				_sdkObserves = true;
				((DDFDTFrameWorkMain)_comm.DTMModule).StartObservingStringValue((DeviceDriver.enumTLO.var_instrument_item_list).ToString(), 
					new Types.tObserverCallBack(OnScanDataUpdate), Types.eOnOfflineIdx.online);
			}
		}

		private void OnScanDataUpdate(
					Types.IAttributeValueBase pValue, 
					Types.tAttributeFlags enAttrflags, 
					Types.tParamFlags enParamflags, 
					int Attr, 
					Types.eOnOfflineIdx enStatus)
		{
			if (_scanInvokeId != "")
			{
				// A value that is not a string parameter still ends the scan, with an empty
				// response.
				if ((pValue != null) && (pValue is Types.IParamValueString))
				{
					string xmldata = ((Types.IParamValueString)pValue).GetValueString();
					// fire scanReady event and send response
					DoScanResponse(xmldata);
				}
				else
				{
					DoScanResponse("");
				}
			}
		}
		
		#endregion observer handling

	}
}
