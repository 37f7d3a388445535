/*
 * Implements a COM-visible FDT communication channel. It adds three things on top of the base
 * driver channel: a licence gate on connect requests, vendor and bus-category checks when children
 * are added, and the writing of HART-IP addressing into each child DTM's FDT parameter document.
 * Connect, abort and sub-topology events arrive through the overridden base handlers. Child
 * configuration goes through the SetChildParameters overloads. These read the child's FDT XML
 * through IDtmParameter, overwrite existing attributes via SetXmlAttribute and
 * SetEnumVariableValue, and write the whole document back. Scans are delegated to one
 * HARTIPCommDTMChannelScan held in a field, so only one scan runs until ScanResponseDone clears
 * it.
 */
using System;
using CWGenericBase;
using Jigfdt.Fdt100;
using CWStdComDTM;
using System.Reflection;
using CWBaseDefinitions;
using System.Xml;
using System.Collections;

namespace ZenbeFen.HARTIPCommDTM.Dtm
{
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class CEMuxCommChannel : CStdDriverChannel, ITransactionCallback, Jigfdt.Fdt100.IFdtChannelScan
        , Jigfdt.Fdt100.IFdtChannelSubTopology2
    {
        const string _BusAddressAttributeSlaveAddress = "slaveAddress";
        const string _BusAddressAttributeString = "string";
        const string _BusAddressAttributeNumber = "number";
        const string _BusAddressAttributeIndex = "index";
        const string _BusAddressAttributeName = "name";
        /// <summary>
        /// Positions inside a bus address split on '|'. Element 0 becomes the slave short address,
        /// 2 the IP address, 3 the port, and 4 selects the IP version; element 1 is not read by
        /// this class.
        /// </summary>
        const int _BusAddressIndexShortAddress = 0;
        const int _BusAddressIndexIPAddress = 2;
        const int _BusAddressIndexIPPort = 3;
        const int _BusAddressIndexIPVersion = 4;
        /// <summary>
        /// Enumerator indexes written beside the version name: "0" goes with the IPv4 name and "1"
        /// with the IPV6 name. The switch in SetChildParameters compares these names with the bus
        /// address text case-sensitively.
        /// </summary>
        const string _IPProtocolIndexIPv4 = "0";
        const string _IPProtocolIndexIPv6 = "1";
        const string _IPProtocolIPVersion4 = "IPv4";
        const string _IPProtocolIPVersion6 = "IPV6";
        const string _CommunicationTypeSubPathPostfix = "']/fdt:CommunicationTypeEntry";
        const string _CommunicationTypeSubPathPostfixRequired = "']/fdt:CommunicationTypeEntry[@communicationType='required']";
        const string _BusCategoryAttributePrefix = "[@busCategory='";
        const string _BuscategoryPath = "//x:FDT/fdt:DtmDeviceType/fdt:BusCategories/fdt:BusCategory";
        const string _ShortAddressPath = "//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress";
        public const string _BuscategoryAttribute = "busCategory";
        /// <summary>
        /// Path fragments appended to _FdtHartExtensionPath to reach variables inside the child's
        /// exported FdtHartExtension block.
        /// </summary>
        public const string _ActiveProtocolVariable = "/fdt:DtmVariable[@name='activeProtocolId']";
        public const string _HartDeviceAddressSubPath = "/fdt:DtmVariables[@name='HartDeviceAddress']";
        public const string _IpAddressValueSubPath = "/fdt:DtmVariables[@name='HartDeviceAddress']/fdt:DtmVariable[@name='ipAddress']/fdt:Value/fdt:Variant/fdt:StringData";
        public const string _PortAddressValueSubPath = "/fdt:DtmVariables[@name='HartDeviceAddress']/fdt:DtmVariable[@name='port']/fdt:Value/fdt:Variant/fdt:NumberData";
        public const string _FdtHartDtmDevicePath = "//x:FDT/x:DtmDevice";
        public const string _FdtHartExtensionPath = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']";
        public const string _EnumeratorEntrySubPath = "/fdt:Value/fdt:Variant/fdt:EnumeratorVariable/fdt:Variable/fdt:EnumeratorEntry";
        public const string _IpProtocolVersionVariable = "/fdt:DtmVariable[@name='ipProtocolVersion']";
        /// <summary>
        /// Enumerator index written together with CEMuxCommMain._HartIpProtocolId into the
        /// activeProtocolId entry, so the index and name attributes are always set as a pair.
        /// </summary>
        public const string _HartIpProtocolIdIndex = "5";
        const string _VersionInformationPath = "//x:FDT/fdt:DtmDeviceType//fdt:VersionInformation";
        const string _VendorAttribute = "vendor";
        const string _ActiveProtocolIdSubPath = _ActiveProtocolVariable + _EnumeratorEntrySubPath;

        /// <summary>
        /// The scan in progress, or null when none is running. While it is non-null, both scan
        /// handlers refuse to start another scan.
        /// </summary>
        HARTIPCommDTMChannelScan _channelScan = null;

		//***********************************************************************
		/// <summary> Constructor  </summary>
		/// 
		/// <param name="strChannelName"> system tag for this instance </param>
		/// <param name="uDTMModule"> DTM Module instance </param>
		/// <param name="uCommunicationModule"> Communication Module instance </param>
		/// <param name="uBOModule"> Business Object Module instance</param>
		/// <param name="astrSupportedProtocols"> supported Protocols</param>
		//***********************************************************************
        public CEMuxCommChannel(string strChannelName, CWBaseDTM uDTMModule, CWBaseComm uCommunicationModule,
            CWBaseBusinessObject uBOModule, string[] astrSupportedProtocols)
            : base(strChannelName, uDTMModule, uCommunicationModule, uBOModule, astrSupportedProtocols)
        {
			// replace the base XML converter with our version
			SetXMLConverter = new CEMuxCommXMLConverter(uDTMModule);
        }
	

		//***********************************************************************
		/// <summary>
		/// Intercept the conne4ctrequest for setting the connection parameters
		/// </summary>
		//***********************************************************************
		protected override bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, 
			string invokeId, string protocolId, string fieldbusFrame)
		{
			bool             connectionCanBeDone = false;

			//Part of CEX-65473
			int License = BOModule.GetObject(CWBaseDefinitions.DATASET.LICENCE_SETTINGS, 21).Int;

            // Any licence value other than 0 or 1 leaves this true and goes straight to the base
            // connect.
            connectionCanBeDone = true;
			if (License == 0)
			{
                DTMModule.Events.OnErrorMessage(string.Format(DTMModule.Resource.GetResourceLabel("ERRORS", "NoLicenseNoConnect"), DTMModule.DtmDeviceName));
                connectionCanBeDone = false;
			}
			else
				if (License == 1)
				{
                    // In licence mode 1 the frame itself must name short address 1. For example,
                    // shortAddress="1" allows the connect, while "2" or a missing attribute
                    // refuses it and reports an error.
                    connectionCanBeDone = false;
					XmlDocument  XMLDoc;

					// get the ConnectRequest element at top path
					XMLDoc = new XmlDocument();
					// LoadXml throws on a malformed frame, and nothing in this method catches it.
					XMLDoc.LoadXml(fieldbusFrame);

					// Parse XML (with namespace support)
					XmlNamespaceManager xmlNSP = new XmlNamespaceManager(XMLDoc.NameTable);
					// Binds the prefixes declared on the document element so the x: prefix in the
					// query below resolves.
					BaseFunctions.InitializeXMLNSManager(ref xmlNSP, XMLDoc.DocumentElement);

				    XmlNode shortAddress = XMLDoc.SelectSingleNode(@"//x:FDT/x:ConnectRequest/x:ShortAddress/@shortAddress",
						xmlNSP);

					// Convert.ToByte with base 10 throws on non-numeric text or on values above
					// 255; neither case is caught in this method.
					if (shortAddress != null)
					{
						// is address equal to connection to avoid multiple connection to same slave
						connectionCanBeDone = (Convert.ToByte(shortAddress.Value.Trim(), 10) == 1);
					}
					
					// In Multi-drop only 1 connection with address 1
					if (!connectionCanBeDone)
					{
                        DTMModule.Events.OnErrorMessage(string.Format(DTMModule.Resource.GetResourceLabel("ERRORS", "OnlyAddressOneSupported"), DTMModule.DtmDeviceName));
					}
				}

            // The base performs the actual connect only when the licence gate passed, and its
            // result becomes the return value.
            if (connectionCanBeDone)
            {
                connectionCanBeDone = base.HandleIFdtCommunication_ConnectRequest(callBack, invokeId, protocolId, fieldbusFrame);
            }

            // Runs even when the connect was refused. For any protocol other than HART-IP, the
            // callback, if it is also an IDtmParameter, goes through the vendor-checked overload
            // that switches its active protocol to HART-IP. A callback that is not an
            // IDtmParameter arrives as null, and that overload simply returns false.
            if (protocolId.ToUpper() != CEMuxCommMain._HartIpProtocolId && callBack != null)
            {
                SetChildParameters(callBack as IDtmParameter);
            }

			return (connectionCanBeDone);
		}


		//***********************************************************************
		/// <summary> Define the short address within the connect abort fieldbus frame  </summary>
		/// <param name="fieldbusFrame"> FDT xml fieldbus frame </param>
		//***********************************************************************
		protected override void HandleIFdtCommunication_Abort(string fieldbusFrame)
		{
			string    strRef;

			// recover the connection reference
			strRef = XMLConverter.GetCommRefInAbort(fieldbusFrame);
			// Only a non-null reference is passed to DisconnectRequest. The cast requires
			// CommModule to be a CEMuxCommComm.
			if (strRef != null)
			{
				// send the disconnection request
				((CEMuxCommComm)CommModule).DisconnectRequest(strRef);
			}
		}


		//***********************************************************************
		/// <summary>
		/// Validate the child and, when a vendor is required, set its protocol
		/// </summary>
		//***********************************************************************
		protected override bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
		{

			bool success = base.HandleIFdtChannelSubTopology_ValidateAddChild(childsystemTag);

			// The vendor gate applies only when the base accepted the child and the allowed-vendor
			// constant is set. In that case the result is replaced by whether the child could be
			// switched to HART-IP, so a child from another vendor is rejected.
			if (success && CLocalDefinitions.CLICENCEALLOWEDVENDOR != "")
			{
				IDtm	childDtm = DTMModule.Topology.GetDtmForSystemTag(childsystemTag);
				// A system tag that resolves to no DTM fails validation.
				success = false;
				if (childDtm != null)
				{
					success = SetChildParameters(childDtm as IDtmParameter);
					// Each GetDtmForSystemTag is paired with ReleaseDtmForSystemTag once the child
					// has been used.
					DTMModule.Topology.ReleaseDtmForSystemTag(childsystemTag);
				}
			}

			return (success);
		}


        /// <summary>
        /// Records the child in the main module's list before the base processes the addition.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            ((CEMuxCommMain)DTMModule).AddChildDTMToList(childsystemTag);

            return base.HandleIFdtChannelSubTopology_OnAddChild(childsystemTag);
        }


        /// <summary>
        /// Removes the child from the main module's list before the base processes the removal.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
        {
            ((CEMuxCommMain)DTMModule).RemoveChildDTMFromList(childsystemTag);

            return base.HandleIFdtChannelSubTopology_OnRemoveChild(childsystemTag);
        }



		//***********************************************************************
		/// <summary>
		/// Sets the child protocol and address of the device given the child system tag.
		/// </summary>
		/// 
		/// <param name="childSystemTag">system tag of the child</param>
		/// <returns>true if it has been correctly set</returns>
		//***********************************************************************
		private bool SetChildParameters(string childSystemTag, string childAddress)
		{
			bool success = false;
			
			// Resolves the DTM for the tag, applies the bus address through the IDtmParameter
			// overload, and then releases it. An unknown tag returns false.
			IDtm	childDtm = DTMModule.Topology.GetDtmForSystemTag(childSystemTag);
			if (childDtm != null)
			{
				success = SetChildParameters(childDtm as IDtmParameter, childAddress);
				DTMModule.Topology.ReleaseDtmForSystemTag(childSystemTag);
			}

			return (success);
		}

		
		
		//***********************************************************************
		/// <summary>
		/// Sets the child protocol and address of the device given the child parameter.
		/// </summary>
		/// 
		/// <param name="childSystemTag">parameter of the child</param>
		/// <returns>true if it has been correctly set</returns>
		//***********************************************************************
		private bool SetChildParameters(IDtmParameter pParameter, string busAddress)
		{
			bool    success = false;
			string[] busAddressSplit;
			XmlSeeker			xmlSeeker;
			XmlElement			element;


			// A null parameter returns false without touching anything.
			if (pParameter != null)
			{
				// Split bus address with separator
				busAddressSplit = busAddress.Split(_DeviceListBusAddressSeparator);

				// Any exception here, including IndexOutOfRangeException from a bus address with
				// fewer than five parts or a duplicate-key exception from BusCategoryFits, is
				// swallowed. The method then returns whatever success held at the throw.
				try
				{
					xmlSeeker = new XmlSeeker(pParameter.GetParameters("FDT"));

					// Nothing is written unless the child's bus categories fit the rules in
					// BusCategoryFits.
					success = BusCategoryFits(xmlSeeker);

					if (success)
					{
						// Should Retrieve valid element
						element = xmlSeeker.SelectSingleNode(_FdtHartExtensionPath + _ActiveProtocolVariable
							+ _EnumeratorEntrySubPath) as XmlElement;
						
						// This assignment restarts the result. Each later step places its call
						// before "&& success", so every field is still written even after an
						// earlier failure, but any single failure makes the final result false.
						success = SetEnumVariableValue(element, _HartIpProtocolIdIndex, CEMuxCommMain._HartIpProtocolId);

						// Should Retrieve valid element
                        //Master has only short tag.
						element = xmlSeeker.SelectSingleNode(_ShortAddressPath) as XmlElement;
						// The short address comes from element 0 of the split bus address.
						success = SetXmlAttribute(element, _BusAddressAttributeSlaveAddress,
							busAddressSplit[_BusAddressIndexShortAddress]) && success;

						// Should Retrieve valid element
						element = xmlSeeker.SelectSingleNode(_FdtHartExtensionPath
								+ _IpAddressValueSubPath) as XmlElement;
						success = SetXmlAttribute(element, _BusAddressAttributeString,
							busAddressSplit[_BusAddressIndexIPAddress]) && success;

						// Should Retrieve valid element
						element = xmlSeeker.SelectSingleNode(_FdtHartExtensionPath +
								_PortAddressValueSubPath) as XmlElement;
						success = SetXmlAttribute(element, _BusAddressAttributeNumber,
							busAddressSplit[_BusAddressIndexIPPort]) && success;

						// Should Retrieve valid element
						element = xmlSeeker.SelectSingleNode(_FdtHartExtensionPath +
								_HartDeviceAddressSubPath + _IpProtocolVersionVariable + _EnumeratorEntrySubPath)
								as XmlElement;

						// Only the exact texts "IPv4" and "IPV6" set the version enumerator. Any
						// other text leaves it as it was, and this step never affects success.
						switch (busAddressSplit[_BusAddressIndexIPVersion])
						{
							case _IPProtocolIPVersion4:
								SetEnumVariableValue(element, _IPProtocolIndexIPv4, _IPProtocolIPVersion4);
								break;

							case _IPProtocolIPVersion6:
								SetEnumVariableValue(element, _IPProtocolIndexIPv6, _IPProtocolIPVersion6);
								break;
						}

						// The whole edited document is written back. SetParameters runs even when
						// earlier steps failed, because it stands left of the &&.
						success = pParameter.SetParameters("FDT", xmlSeeker.XmlDocument.OuterXml) && success;
					}
				}
				catch(Exception)
				{
				}
			}

			return (success);
		}

		/// <summary>
		/// Both attributes must already exist. Because of the short-circuit &amp;&amp;, the name is
		/// not touched when the index attribute is missing.
		/// </summary>
		bool SetEnumVariableValue(XmlElement element, string index, string name)
		{
			bool success = (SetXmlAttribute(element, _BusAddressAttributeIndex,
				index) && SetXmlAttribute(element, _BusAddressAttributeName, name));

			return success;
		}

		/// <summary>
		/// Only overwrites attributes the element already has and never adds one. A null element or
		/// a missing attribute returns false and leaves the element unchanged.
		/// </summary>
		bool SetXmlAttribute(XmlElement element, string attributeId, string attributeValue)
		{
			bool        success = false;


			if (element != null)
			{
				foreach (XmlAttribute attribute in element.Attributes)
				{
					if (attribute.Name == attributeId)
					{
						success = true;
						attribute.Value = attributeValue;
					}
				}

			}

			return (success);
		}

		/// <summary>
		/// Determines if connection is allowed
		/// </summary>
		/// <returns>True if connection is allowed</returns>
		bool BusCategoryFits(XmlSeeker xmlSeeker)
		{
			// Collects the bus categories the child declares and decides whether this channel may
			// serve it.
			XmlNodeList nodes = xmlSeeker.SelectNodes(_BuscategoryPath);

			bool success = false;

			if (nodes != null)
			{
				// Keys are stored upper-cased. Hashtable.Add throws if two BusCategory elements
				// carry the same busCategory value, and the caller's catch absorbs that.
				Hashtable supportedProtocols = new Hashtable();

				foreach (XmlNode	node in nodes)
				{
					XmlElement	busCategoryElement = node as XmlElement;

					if (busCategoryElement != null && busCategoryElement.HasAttribute(_BuscategoryAttribute))
					{
						string busCategoryValue = busCategoryElement.Attributes[_BuscategoryAttribute].Value;

						XmlNodeList communicationTypeEntries = xmlSeeker.SelectNodes(_BuscategoryPath + _BusCategoryAttributePrefix
							+ busCategoryValue + _CommunicationTypeSubPathPostfix);

						// A category with no CommunicationTypeEntry at all counts as supported.
						if (communicationTypeEntries == null || communicationTypeEntries.Count == 0)
						{
							supportedProtocols.Add(busCategoryValue.ToUpper(), null);
							continue;
						}

						XmlNodeList communicationTypeEntriesRequired = xmlSeeker.SelectNodes(_BuscategoryPath + _BusCategoryAttributePrefix
							+ busCategoryValue + _CommunicationTypeSubPathPostfixRequired);

						// A category that has entries counts only if at least one of them is
						// marked required.
						if (communicationTypeEntriesRequired.Count > 0)
						{
							supportedProtocols.Add(busCategoryElement.Attributes[_BuscategoryAttribute].Value.ToUpper(), null);
						}
					}
				}

                // Declaring the HART-IP protocol id is enough for a fit.
                if (supportedProtocols.ContainsKey(CEMuxCommMain._HartIpProtocolId))
				{
					success = true;
				}
                else if (supportedProtocols.ContainsKey("036D1498-387B-11D4-86E1-00E0987270B9")
						 && !supportedProtocols.ContainsKey(CEMuxCommMain._HartIpProtocolId)
                         && !supportedProtocols.ContainsKey("58001A08-C178-4A59-A76B-9EF9111CB83D")
                         && !supportedProtocols.ContainsKey("EF708CB7-A2A1-42AF-890C-15CEB680CC12")
                         && !supportedProtocols.ContainsKey("98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D"))
				{
					// Otherwise the child fits only if it lists the first fixed protocol id and
					// none of the three others. For example, a child listing only that first id
					// fits, while one that also lists any of the other three does not.
					success = true;
				}

			}

			return success;
		}

		/// <summary>
		/// Vendor-checked variant that switches the child's active protocol to HART-IP without
		/// touching any address fields.
		/// </summary>
		bool SetChildParameters(IDtmParameter pParameter)
		{
			bool success = false;

			if (pParameter != null)
			{
				try
				{
					string			frame = pParameter.GetParameters("FDT");
					XmlDocument		xmlDocument = new XmlDocument();
					XmlElement		element = null;

					xmlDocument.LoadXml(frame);

					// Parse XML (with namespace support)
					XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmlDocument.NameTable);
					CWBaseDefinitions.BaseFunctions.InitializeXMLNSManager(ref xmlnsManager,
						xmlDocument.DocumentElement);

					element = xmlDocument.SelectSingleNode(_VersionInformationPath,
						xmlnsManager) as XmlElement;

					// The vendor attribute is compared case-insensitively with the allowed-vendor
					// constant. A missing VersionInformation element or vendor attribute leaves
					// the result false.
					if (element != null && element.HasAttribute(_VendorAttribute))
					{
						// Check the key to access this content
						success = (String.Compare(element.Attributes[_VendorAttribute].Value,
							CLocalDefinitions.CLICENCEALLOWEDVENDOR, true) == 0);
					}

					if (success)
					{

						element = xmlDocument.SelectSingleNode(_FdtHartExtensionPath +
							_ActiveProtocolVariable + _EnumeratorEntrySubPath, xmlnsManager) as XmlElement;
						// If the activeProtocolId entry is missing, nothing is written back and
						// the method returns true from the vendor check alone.
						if (element != null)
						{
							// Overwrites only existing index and name attributes, with the same
							// pair SetEnumVariableValue writes.
							foreach (XmlAttribute attribute in element.Attributes)
							{
								if (attribute.Name == _BusAddressAttributeIndex)
								{
									attribute.Value = _HartIpProtocolIdIndex;
								}
								else if (attribute.Name == _BusAddressAttributeName)
								{
                                    attribute.Value = CEMuxCommMain._HartIpProtocolId;
								}

							}

							string xmlString = xmlDocument.OuterXml;
							success = pParameter.SetParameters("FDT", xmlString);
						}
					}
				}
				catch (Exception)
				{
				}
			}

			return (success);
		}

        /// <summary>
        /// Scan request carrying request text, which decides whether this is an IP scan.
        /// </summary>
        protected override bool HandleIFdtChannelScan_ScanRequest(string invokeId, string request)
        {
            bool success = false;

            try
            {
                Tracer.TraceIn();

                // Only one scan runs at a time; a new request while a scan runs returns false.
                // The field is cleared through ScanResponseDone or when the scan does not start.
                if (_channelScan == null)
                {
					_channelScan = new HARTIPCommDTMChannelScan(this, request);
                    // The scan starts only when the request targets the IP scan bus category;
                    // otherwise success stays false.
                    if (_channelScan.IsIPScanRequestBusCategory())
                    {
                        success = _channelScan.Start(invokeId);
                    }
                    // A scan that did not start (not HART-IP, tool not started) never answers,
                    // so it does not hold off the next request.
                    if (!success)
                    {
                        _channelScan = null;
                    }
                }

                Tracer.TraceOut();
            }
            catch (Exception exc)
            {
                Tracer.Exception(CWGenericBase.TRACE_MODULE.MODULE_DRIVER, exc);
            }

            return success;
        }


        /// <summary>
        /// Sub-topology scan without request text. It follows the same one-at-a-time rule as the
        /// request-based scan.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_ScanRequest(string invokeId)
        {
            bool success = false;
            try
            {
                Tracer.TraceIn();
                if (_channelScan == null)
                {
					_channelScan = new HARTIPCommDTMChannelScan(this);
                    success = _channelScan.Start(invokeId);
                    if (!success)
                    {
                        // Cleared so a scan that failed to start does not block the next request.
                        _channelScan = null;
                    }
                }
                Tracer.TraceOut();
            }
            catch (Exception exc)
            {
                Tracer.Exception(CWGenericBase.TRACE_MODULE.MODULE_DRIVER, exc);
            }
            return success;
        }

        // Return from start operations
        public void ScanResponseDone()
        {
            // Reinitialise
			_channelScan = null;
        }



		/// <summary>
		/// bus address attribute in DeviceList
		/// </summary>
		const string _DeviceListBusAddressAttribute ="fdt:busAddress";
		/// <summary>
		/// system tag attribute in DeviceList
		/// </summary>
		const string _DeviceListSystemTagAttribute ="fdt:systemTag";
		/// <summary>
		/// Long tag separator
		/// </summary>
        const char _DeviceListBusAddressSeparator ='|';
		/// <summary>
		/// Long tag index
		/// </summary>
        const int _DeviceListBusAddressLongTagIndex = 12;
		/// <summary>
		/// Bus address path within DeviceList
		/// </summary>
		const string _DeviceListBusAddressPath = @"//x:FDT/x:DeviceList/x:Device/x:BusAddressList/x:BusAddress";

		/// <summary>
		/// Set children addresses
		/// </summary>
		/// <param name="dtmDeviceList">Well formated XML frame.</param>
		/// <returns>The device list, or null if it could not be parsed.</returns>
        public string SetChildrenAdresses(string dtmDeviceList)
        {
            string newDtmDeviceList = null;
            XmlNodeList nodes = null;
            
            try
            {
                // A device list that cannot be parsed leaves nodes null, and the method returns
                // null.
                nodes = new XmlSeeker(dtmDeviceList).SelectNodes(_DeviceListBusAddressPath);
            }
            catch { }

            if (nodes != null)
            {
                foreach (XmlElement element in nodes)
                {
                    if (element != null)
                    {
                        XmlNode attributeBusAddress = element.Attributes.GetNamedItem(_DeviceListBusAddressAttribute);
                        // The system tag is read from the Device element two levels up, going from
                        // BusAddress to BusAddressList to Device.
                        XmlNode attributeSystemTag = element.ParentNode.ParentNode.Attributes.GetNamedItem(_DeviceListSystemTagAttribute);

                        if (attributeBusAddress != null && attributeSystemTag != null)
                        {
                            // Only addresses with more than twelve '|' segments are applied. For
                            // example, 13 segments gives Length 13 > 12 and the child is
                            // configured, while 12 segments is skipped.
                            bool extraIPAddr = attributeBusAddress.Value.Split(_DeviceListBusAddressSeparator).Length > _DeviceListBusAddressLongTagIndex;
                            if (extraIPAddr)
                            {
                                SetChildParameters(attributeSystemTag.Value, attributeBusAddress.Value);
                            }
                        }
                    }
                }
                // The returned list is the input string unchanged; the edits go into the child
                // DTMs, not into the list.
                newDtmDeviceList = dtmDeviceList;
            }
            return newDtmDeviceList;
        }

        /// <summary>
        /// Explicit interface implementations that forward straight to the base class's ScanRequest
        /// and CancelAction.
        /// </summary>
        bool Jigfdt.Fdt100.IFdtChannelScan.ScanRequest(string invokeId, string request)
        {
            return base.ScanRequest(invokeId, request);
        }

        bool Jigfdt.Fdt100.IFdtChannelScan.CancelAction(string invokeId)
        {
            return base.CancelAction(invokeId);
        }
    }

}
