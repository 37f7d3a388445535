/*
 * Acts as an FDT channel of a HART gateway DTM that lets child DTMs connect to, and talk with, a
 * sub-device on one numbered gateway channel. A connect request is answered by first sending
 * command 75 for the channel; the reply is stored per child CommRef, and later child transactions
 * are wrapped into pass-through command 77 frames using the sub-device's long address, then
 * unwrapped again when the reply comes back. OnTransactionResponse routes each gateway reply by
 * state: first a pending connect, then a pending scan, and otherwise normal forwarding to the
 * child's callback. Channel scans reuse command 75 to build scan identification XML, and child
 * DTMs get their FDT parameters set to HART short addressing when added or connected. A separate
 * observer-driven state machine reads a sub-device list from device driver variables, and can then
 * write and read command 0 for each sub-device, sharing the pending connect list, the observer
 * table and the sub-device index across its steps.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;
using CWBaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWGenericBase;
using Jigfdt.Fdt100;
using Types;
using DeviceDriverAccess;
using SDKTYPELIBLib;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Exposed to COM so the FDT frame can call it. Besides the base channel behaviour, it receives
    /// transaction callbacks and implements the channel scan and sub-topology interfaces.
    /// </summary>
    [ComVisible(true)]
    public class CDDFDTFrameworkChannel : CWChannel, ITransactionCallback, IFdtChannelScan, IFdtChannelSubTopology2
    {
        /// <summary>
        /// Tracks the connect handshake: either idle, or waiting for the command 75 reply that
        /// identifies the sub-device for the first queued connect request.
        /// </summary>
        private enum ConnectState
        {
            enIdle = 0x0000,                // IDLE
            enSentCmd75 = 0x0001            // Reading ID numbers
        }

        /// <summary>
        /// States of the sub-device list reader driven by HandleSubDeviceListRead. Each observed
        /// value or method completion advances it by one step, and errors fall back to idle.
        /// </summary>
        private enum enumSubDeviceListState
        {
            enSDLSIdle = 0,             // nothing going on
            /// <summary>
            /// Reached only inside the inspector processes: one device-count update is awaited as
            /// the sign that the device is online, before the scan method runs.
            /// </summary>
            enGotOnline,
            enSDLSWaitScanMethod,       // Waiting for the scan method
            enSDLSWaitNumber,           // Waiting for the number of sub devices
            enSDLSWaitItems,            // Waiting for the sub device list items
            enSDLSdone,                 // All data read
            enSDLSReadCmd0              // Reading command 0 of the sub devices
        }

        #region -- Constants
        /// <summary>
        /// A command 75 request is three bytes: gateway short address, channel number and retry
        /// count.
        /// </summary>
        private const int _CMD75RequestLength = 3;
        private const int _DoEventsPauseWaitingForConnectionType = 2;   // Wait we get called again in Connect Request
        private const int _WaitingForConnectionTypeTimeout = 10000; // 10 Secs
        public const string _FdtHartDtmDevicePath = "//x:FDT/x:DtmDevice";
        public const string _SlaveAddressPath = "//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress";
        public const string _SlaveAddressAttribute = "slaveAddress";
        private const string _FdtValueVariantPath = "/fdt:Value/fdt:Variant";
        private const string _FdtNumberDataPath = "/fdt:Value/fdt:Variant/fdt:NumberData";
        /// <summary>
        /// Points at the NumberData element of the exported __DDC__BUS_ADDRESS variable;
        /// SetShortAddressInParameters writes the short address into its number attribute alongside
        /// slaveAddress.
        /// </summary>
        public const string _DdcBusAddressPath = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='__DDC__BUS_ADDRESS']/fdt:Value/fdt:Variant/fdt:NumberData";
        public const string _DdcBusAddressAttribute = "number";
        /// <summary>
        /// The fdt:busAddress attribute of each BusAddress element holds fields separated by '|',
        /// the first being the short address. The system tag sits on the Device element two levels
        /// up.
        /// </summary>
        private const string _DeviceListBusAddressPath = "//x:FDT/x:DeviceList/x:Device/x:BusAddressList/x:BusAddress";
        private const string _DeviceListBusAddressAttribute = "fdt:busAddress";
        private const string _DeviceListSystemTagAttribute = "fdt:systemTag";
        private const char _DeviceListBusAddressSeparator = '|';
        private const int _DeviceListBusAddressShortAddressIndex = 0;
        private const int _Hart5Command0MinimumLength = 13;   // Read Command 0 Resp data length
        private const int _Hart7Command0MinimumLength = 19;   // Read Command 0 Resp data length
        /// <summary>
        /// From this command 0 revision on, the manufacturer id is read as two bytes at offset 19
        /// instead of one byte at offset 3.
        /// </summary>
        private const byte _HartCommandRevisionExtendedIds = 7;
        private const byte _RspCodeDeviceStatusOffset = 2;
        private const int _UniversalCommandRevisionLevelOffset = 6;
        private const int _Hart7ManufacturerOffset = 19;
        private const int _Hart5ManufacturerOffset = 3;
        private const int _Hart7DeviceTypeOffset = 3;
        private const int _Hart5DeviceTypeOffset = 4;
        private const int _DeviceCommandRevisionLevelOffset = 7;
        private const int _SoftwareRevisionLevelOffset = 8;
        private const int _HardwareRevisionLevelOffset = 9;
        private const int _DeviceFlagOffset = 10;
        /// <summary>
        /// The hardware revision byte is shifted right by three bits, keeping its upper five bits.
        /// </summary>
        private const int _HardwareRevisionLevelDownShift = 3;
        /// <summary>
        /// Device driver variables written before a sub-device's command 0 response is read;
        /// StartSubDeviceCmd0Read queues each id together with its value.
        /// </summary>
        private const string _SubDeviceIoCardVarId = "var_sub_device_iocard";
        private const string _SubDeviceChannelVarId = "var_sub_device_channel";
        private const string _SubDevicePreambleCountVarId = "var_sub_device_preamble_count";
        private const string _SubDeviceDelimiterVarId = "var_sub_device_delimiter";
        private const string _SubDeviceExpandedDeviceTypeCodeVarId = "var_sub_device_expanded_device_type_code";
        private const string _csMethodStartScan = "method_start_scan_silent";
        private const string _SubDeviceIdVarId = "var_sub_device_id";
        private const string _SubDeviceCommandVarId = "var_sub_device_command";
        private const string _SubDeviceByteCountVarId = "var_sub_device_byte_count";
        /// <summary>
        /// Fixed values written for the command 0 request to a sub-device: 20 preambles, the
        /// long-frame delimiter, command 0 and no request data.
        /// </summary>
        private const byte _SubDeviceCmdPreambleCount = 0x14;
        private const byte _SubDeviceCmdDelimiter = 0x82;
        private const byte _SubDeviceCmdNumber = 0x00;
        private const byte _SubDeviceCmdParameterLength = 0x00;
        private const string _CommunicationTypeSubPathPrefix = "[@busCategory='";
        private const string _CommunicationTypeSubPathPostfix = "']/fdt:CommunicationTypeEntry[@communicationType='required']";
        /// <summary>
        /// Bus categories declared by the DTM device type; BusCategoryFits checks them for HART or
        /// HART wired.
        /// </summary>
        private const string _BuscategoryPath = "//x:FDT/fdt:DtmDeviceType/fdt:BusCategories/fdt:BusCategory";
        // Start scan
        private const string _csVarIdNumberDevices = "var_number_of_devices_detected";
        /// <summary>
        /// Per-sub-device variable ids are these prefixes plus a 1-based index, so the first device
        /// uses var_sub_device_short_addr_1.
        /// </summary>
        private const string _csVarIdShortAddrBase = "var_sub_device_short_addr_";
        private const string _csVarIdShortTagBase = "var_sub_device_short_tag_";
        private const string _csVarIdDeviceType = "expanded_device_type_code_";
        private const string _csVarIdIoCard = "io_card_";
        private const string _csVarIdChannel = "channel_";
        private const string _csVarIdLongTag = "long_tag_";
        private const string _csVarIdDeviceId = "device_id_";
        /// <summary>
        /// Added to the zero-based device index to form the variable name suffixes.
        /// </summary>
        private const int _ciSubDevIndexOffset = 1;
        /// <summary>
        /// Column indices into _aSubDevData. _ciNbrVarsPerDevice must equal the number of columns:
        /// 7, for indices 0 to 6.
        /// </summary>
        private const int _ciTypeIdxShortAddress = 0;
        private const int _ciTypeIdxShortTag = 1;
        private const int _ciTypeIdxDeviceType = 2;
        private const int _ciTypeIdxDeviceId = 3;
        private const int _ciTypeIdxIoCard = 4;
        private const int _ciTypeIdxChannel = 5;
        private const int _ciTypeIdxLongTag = 6;
        private const int _ciNbrVarsPerDevice = 7;
        private const byte _cbyHartDelimiter = 0x82;             // Master to device, long address
        private const byte _cbyHartPreambleCount = 5;            // Default preamble count
        private const byte _cbyCmd16Bit = 31;                    // HART extended command
        /// <summary>
        /// A command above 255 is sent as command 31, carrying the real 16-bit number as two extra
        /// data bytes.
        /// </summary>
        private const byte _ciCmd16BitOverhead = 2;              
        private const byte _cbyCmdSubDev = 0x4D;                 // 77
        private const byte _cbyLongAddressLen = 5;
        /// <summary>
        /// Bytes of a command 77 request besides the child's data: short address, channel, preamble
        /// count, delimiter, five long-address bytes, command and length (2 + 2 + 5 + 2).
        /// </summary>
        private const byte _ciCmd77Overhead = 11;     
        private const byte _cbyLWAIOCard = 0x00;
        private const byte _cbyVALVABEXChannel = 0x00;
        /// <summary>
        /// In a command 77 reply, the sub-device's command number sits at this index and its data
        /// length right after it.
        /// </summary>
        private const byte _ciOffsetSubDeviceResponseCmd = 8;
        private const int _ciMaxNumberSubDeviceDTMs = 48;
        #endregion

        #region -- Members
        /// <summary>
        /// Raw command 0 response per sub-device, filled in the enSDLSReadCmd0 state and sized to
        /// the sub-device count when that reading starts.
        /// </summary>
        private byte[][]    _cmd0Responses = null;

        /// <summary>
        /// Stays enSentCmd75 from the moment command 75 is sent until its reply is processed.
        /// </summary>
        private ConnectState _connectState = ConnectState.enIdle;

        /// <summary>
        /// Prefix of the variables holding each sub-device's command 0 response; the 1-based
        /// sub-device index is appended.
        /// </summary>
        private string      _Command0ResponseVariableId = "var_sub_device_cmd_0_hart_4_response_data_";

        /// <summary>
        /// SubDevice per connected child, keyed by the connect CommRef. TransactionConvertToGw
        /// needs an entry here before it wraps a child request.
        /// </summary>
        Hashtable       childDevices;

        /// <summary>
        /// Upper-case process names compared with the current process. Inside these processes, the
        /// list reader first waits for the device to be online and then runs the scan method.
        /// </summary>
        string _DtmInspectorProcessName = "DTMINSPECTOR";
        string _DtmInspectorExternalProcessName = "EXTDTM";

        /// <summary>
        /// Selects the HART FSK variant of the channel scan XML instead of plain HART.
        /// </summary>
        private bool        _IsScanProtocolHartFsk = false;

        /// <summary>
        /// Alternating variable id and value entries, consumed two at a time by DoCmd0ReadStep.
        /// </summary>
        Queue _writeCmd0Values = new Queue();
        #endregion
        
        #region Features
        // queued up calls
        private ArrayList   _alPendingConnectRequests = new ArrayList();
        

        // HART multiplexer sensor list scanning
        private enumSubDeviceListState _enSDLState		= enumSubDeviceListState.enSDLSIdle;                        
        /// <summary>
        /// Attribute id of the observed device-count variable. A value of 0 means not observed,
        /// which StopObserverOnlineValue relies on.
        /// </summary>
        private int			_idAttrNumberDevices		= 0;
        /// <summary>
        /// Attribute id of the observed command 0 response variable for the current sub-device.
        /// </summary>
        private int			_idAttrOfCmd0Response		= 0;
        private int			_nbrOfSubDevices			= 0;
        /// <summary>
        /// Zero-based index of the sub-device whose command 0 is being written or read.
        /// </summary>
        private int			_subDeviceIndex				= 0;
        /// <summary>
        /// Observer helpers keyed by attribute id, so an incoming update finds its helper. The
        /// table is accessed under lock.
        /// </summary>
        private Hashtable   _htSubDevListItems			= new Hashtable();          // Row, column
        /// <summary>
        /// A grid indexed by [sub-device, column] holding the same helpers; the columns are given
        /// by the _ciTypeIdx constants.
        /// </summary>
        private CParameterObserverHelper[,] _aSubDevData = null;
        /// <summary>
        /// Set by a channel scan request and cleared when its response is sent. _channelScanPending
        /// additionally marks that the scan came through IFdtChannelScan.
        /// </summary>
        private bool        _scanPending = false;
        private bool        _channelScanPending = false;
        /// <summary>
        /// Gateway channel number parsed from the channel name and sent in command 75 and command
        /// 77 frames.
        /// </summary>
        private int         _channelNumber = 0;

        /// <summary>
        /// True from sending command 75 for a connect until its reply is handled. While it is true,
        /// every transaction reply is treated as that reply.
        /// </summary>
        private bool        connectPending = false;
        #endregion



        #region Xml Constants

        #endregion

        #region CDDFDTFrameworkChannel methods
        public CDDFDTFrameworkChannel(string strChannelName, CWBaseDTM uDTMModule, CWBaseComm uCommunicationModule, CWBaseBusinessObject uBOModule, string[] astrSupportedProtocols) 
            : base(strChannelName, uDTMModule, uCommunicationModule, uBOModule, true, astrSupportedProtocols)
        {
            // The converter starts as HART and may be replaced by a later connect request with a
            // different protocol.
            SetXMLConverter = new CWHartGWChannelXmlConverter(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HART));
            // The channel name must be "Channel " followed by an integer: "Channel 3" gives
            // channel 3, and any other form makes int.Parse throw.
            _channelNumber = int.Parse(strChannelName.Substring("Channel ".Length));
            
            childDevices    = new Hashtable();
        }

        /// <summary>
        /// A child is added only when the parent chain allows sub-devices, the base accepts it and
        /// its FDT parameters can be set for HART. Only then is it registered with the main DTM.
        /// The &amp;&amp; operators short-circuit, so later steps are skipped after a failure.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            bool addSucceeded = 
                AllowSubdevices()
                && base.HandleIFdtChannelSubTopology_OnAddChild(childsystemTag)
                && SetChildParameters(childsystemTag, null);

            if (addSucceeded)
            {
                (DTMModule as DDFDTFrameWorkMain).AddChildDTMToList(childsystemTag);
            }
            return addSucceeded;
        }

        /// <summary>
        /// Unregisters the child from the main DTM before the base removes it.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_OnRemoveChild(string childsystemTag)
		{
			(DTMModule as DDFDTFrameWorkMain).RemoveChildDTMFromList(childsystemTag);
            return base.HandleIFdtChannelSubTopology_OnRemoveChild(childsystemTag);
		}

        /// <summary>
        /// Validation runs the same checks as adding, and also writes the child's parameters, so a
        /// validated child already has the HART protocol and short addressing set.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
        {
            bool ok = AllowSubdevices();
            if ( ok )
            {
                ok = SetChildParameters(childsystemTag, null);
            }
            return ok;
        }

       
        private bool AllowSubdevices()
        {
            // First accepted case: a parent supports the protocol with this fixed GUID.
            bool allowSubdevs = DTMModule.Topology.DTMParentSupportsProtocol("4818487A-0886-41DC-9055-3ADDA2773280", true);
            if ( ! allowSubdevs )
            {
                // Allow a sub device, when the required protocol is HART (generic) or there is a relative (transitive) who supports HART (generic)
                allowSubdevs = DTMModule.Topology.DTMParentSupportsProtocol(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HART), true)
                    && ! DTMModule.Topology.DTMParentSupportsProtocol(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.MODBUS), true)
                    && ! DTMModule.Topology.DTMParentSupportsProtocol(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.ISP), true)
                    && ! DTMModule.Topology.DTMParentSupportsProtocol(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.PROFIBUS), true)
                    && ! DTMModule.Topology.DTMParentSupportsProtocol(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HARTWIRED), true);
            }
            return allowSubdevs;
        }

		protected override bool HandleIFdtChannelSubTopology_ScanRequest(string invokeId)
		{
            bool ok = false;
            return ok;
		}

        /// <summary>
        /// Queues command 75 for this channel on the gateway and returns whether the transaction
        /// was accepted. The reply arrives in OnTransactionResponse, which passes it to
        /// RespondToScan while _scanPending is set.
        /// </summary>
        private bool HandleScan()
        {
            bool ok = false;
            byte[] reqData = new byte[_CMD75RequestLength];

            // This is the bus address of the gateway's own comm module. Convert.ToInt32 throws if
            // it is not numeric, and only the low byte is sent.
            int shortAddress = Convert.ToInt32(((CWBaseDeviceComm)CommModule).BusAddress);
            reqData[0] = (byte)shortAddress;
            // Ch nr 1..x or 0 = Discovery
            reqData[1] = (byte)_channelNumber;
            // Retries
            reqData[2] = 0;
            ok = ((DDFDTFrameWorkComm)CommModule).HARTAddTransaction(75, reqData, this);
            return ok;
        }

        /// <summary>
        /// When the base connect succeeded and no identification is running, the request is queued
        /// and command 75 is sent; the frame's connect response comes later from
        /// CollectChildInformation. Failed connects, and those arriving while one is pending, are
        /// passed straight to the base.
        /// </summary>
        protected override bool Handle_OnConnectResponse(bool bResult, BaseChannelConnectInfo CInfo)
        {
            bool ok = bResult;
            if (ok && !connectPending)
            {
                lock(_alPendingConnectRequests)
                {
                    _alPendingConnectRequests.Add(CInfo);
                }
                CollectChildInformation(CInfo, null);
            } 
            else
            {
                ok = base.Handle_OnConnectResponse(bResult, CInfo);
            }
            return ok;
        }

        /// <summary>
        /// A two-step handshake driven by _connectState. The first call, from
        /// Handle_OnConnectResponse, sends command 75; the second, from OnTransactionResponse with
        /// the reply, completes or fails the first queued request. cInfo is used only in the first
        /// step and tInfo only in the second.
        /// </summary>
        private void CollectChildInformation(BaseChannelConnectInfo cInfo, HARTTransactionInfo tInfo)
        {
            switch (_connectState)
            {
                case ConnectState.enIdle:
                    connectPending = true;
                    // Send cmd 75 to get active connections
                    byte[] reqData = new byte[_CMD75RequestLength];

                    int shortAddress = Convert.ToInt32(((CWBaseDeviceComm)CommModule).BusAddress);
                    reqData[0] = (byte)shortAddress;
                    // Ch nr 1..x or 0 = Discovery
                    reqData[1] = (byte)_channelNumber;
                    // Retries
                    reqData[2] = 0;
                    // An empty SubDevice is registered now so the reply can be attached to it
                    // later. Hashtable.Add throws if this CommRef is already present.
                    SubDevice device = new SubDevice();
                    childDevices.Add(cInfo.CommRef, device);
                    ((DDFDTFrameWorkComm)CommModule).HARTAddTransaction(75, reqData, this);
                    _connectState = ConnectState.enSentCmd75;
                    break;
                case ConnectState.enSentCmd75:
                    // Response of command 75 for the first pending connect request
                        BaseChannelConnectInfo connectInfo = _alPendingConnectRequests[0] as BaseChannelConnectInfo;
                        // HARTCmd75 is built from the reply. Only a valid reply is stored on the
                        // child and passed to the base as a successful connect.
                        HARTCmd75 cmd75 = new HARTCmd75(this.Tracer, tInfo);
                        if (cmd75.ValidResponse)
                        {
                            SubDevice childDevice = childDevices[connectInfo.CommRef] as SubDevice;
                            childDevice.InfoCmd = cmd75;
                            base.Handle_OnConnectResponse(true, connectInfo);
                        }
                        else
                        {
                            // Respond that Connect to sub device has failed
                            string outXml = this.XMLConverter.ConvertConnectResponse(connectInfo, false);
                            connectInfo.Callback.OnConnectResponse(connectInfo.InvokeId, outXml);
                        }
                        // The whole queue is cleared, not just the first entry, and the state is
                        // reset so the next connect starts a new command 75.
                        _alPendingConnectRequests.Clear();
                        _connectState = ConnectState.enIdle;
                        connectPending = false;
                    break;
                default:
                    break;
            }
        }

        public void OnDtmConnectResponse(bool bConnectSuccessful)
        {
            bConnectSuccessful = false;
        }

        protected override bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
		{
            bool ok = false;
            if ( AllowSubdevices() )
            {
				// The protocol id is upper-cased before it is compared with the converter's id and
				// the category GUIDs.
				protocolId = protocolId.ToUpper();
                // Rebuilds the XML converter when none exists or the protocol differs: HART wired
                // gets a wired converter, and anything else gets a HART one.
                if (XMLConverter == null || XMLConverter.ProtocolId.ToUpper() != protocolId)
				{
					if((protocolId == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HARTWIRED)))
					{
						SetXMLConverter = new CWHartGWChannelXmlConverter(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HARTWIRED));
					}
					else
					{
						SetXMLConverter = new CWHartGWChannelXmlConverter(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HART));
					}
				}
				// Child parameters are set for every protocol except the FFRACEBUS category. The
				// result is ignored, and the connect proceeds either way.
				if(protocolId != BaseFunctions.GetCategoryGUID(BUSCATEGORIES.FFRACEBUS) && callBack != null)
				{
					SetChildParameters(callBack as IDtmParameter , null);
				}
				ok = base.HandleIFdtCommunication_ConnectRequest(callBack, invokeId, protocolId, fieldbusFrame);
            }
            return ok;
		}

        /// <summary>
        /// SetChildParameters from SystemTag path
        /// </summary>
        /// <param name="childsystemTag">SystemTag</param>
        /// <param name="shortAddress">Physical Address or null, when the DTM uses  Value string from &lt;Value Meaning="DDC_BUS_ADDRESS"&gt; </param>
        /// <returns>success</returns>
        private bool SetChildParameters(string childsystemTag, string shortAddress)
        {
            bool bOk = false;
            // The DTM obtained for the system tag is released again after its parameters are set.
            IDtm childDTM = DTMModule.Topology.GetDtmForSystemTag(childsystemTag);
            if ( childDTM != null )
            {
                bOk = SetChildParameters(childDTM as IDtmParameter, shortAddress);
                DTMModule.Topology.ReleaseDtmForSystemTag(childsystemTag);
            }
            return bOk;
        }

        /// <summary>
        /// Reads the child's FDT parameter XML. If it declares HART or HART wired, it sets
        /// activeProtocolId to HART wired (index 1) and addressingMode to shortAddress (index 0)
        /// when that enumerator exists, writes the short address if one is given, then stores the
        /// document back. Any exception yields false.
        /// </summary>
        private bool SetChildParameters(IDtmParameter pParameter, string shortAddress)
        {
            bool bOk = false;

            if ( pParameter != null )
            {
                try
                {
                    XmlSeeker hDoc = new XmlSeeker(pParameter.GetParameters("FDT"));
				    bOk = BusCategoryFits(hDoc);
				    if ( bOk )
				    {
                        // Set the communication type to Hart if it exists
                        XmlElement element = hDoc.SelectSingleNode(_FdtHartDtmDevicePath+"/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']/fdt:DtmVariable[@name='activeProtocolId']/fdt:Value/fdt:Variant/fdt:EnumeratorVariable/fdt:Variable/fdt:EnumeratorEntry") as XmlElement;
                        if ( element != null )
                        {
                            SetEnumVariableValue(element, "1", BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HARTWIRED));

                            element = hDoc.SelectSingleNode(_FdtHartDtmDevicePath+"/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']/fdt:DtmVariables[@name='HartDeviceAddress']/fdt:DtmVariable[@name='addressingMode']/fdt:Value/fdt:Variant/fdt:EnumeratorVariable/fdt:Variable/fdt:EnumeratorEntry") as XmlElement; 
                            // Addressing mode for ShortAddress / longAddress
                            SetEnumVariableValue(element, "0", "shortAddress");
                        }
                        // With a null shortAddress, the address nodes keep their current values.
                        SetShortAddressInParameters(hDoc, shortAddress);

                        // The result of SetParameters becomes the method's result.
                        bOk = pParameter.SetParameters("FDT", hDoc.XmlDocument.OuterXml);
				    }

                }
                catch (System.Exception)
                {
                }

            }
            return bOk;
        }

        /// <summary>
        /// Writes the same short address into both the slave address and the DDC bus address. A
        /// null seeker or a null address changes nothing.
        /// </summary>
        public void SetShortAddressInParameters(XmlSeeker xmlSeeker, string shortAddress)
        {
            if ( xmlSeeker != null  && shortAddress != null )
            {
                SetXmlAttribute(xmlSeeker, _SlaveAddressPath, _SlaveAddressAttribute, shortAddress);
                SetXmlAttribute(xmlSeeker, _DdcBusAddressPath, _DdcBusAddressAttribute, shortAddress);
            }
        }

        /// <summary>
        /// Only overwrites an attribute that already exists; a missing node or attribute is left as
        /// it is.
        /// </summary>
        private void SetXmlAttribute(XmlSeeker xmlSeeker, string xmlPath, string xmlAttribute, string value)
        {
            XmlElement element = xmlSeeker.SelectSingleNode(xmlPath) as XmlElement;
            if ( element != null && element.HasAttribute(xmlAttribute) )
            {
                element.Attributes[xmlAttribute].Value = value;
            }

        }

		/// <summary>
		/// Check explicit if the required busCategory (Hart or wired) fits while buscategory attribute is not implemented in all devices
		/// </summary>
		/// <param name="xmlSeeker">FDT xml document</param>
		/// <returns>true if buscategory check success otherwise false</returns>
		private bool BusCategoryFits(XmlSeeker xmlSeeker)
		{
			// Collects the non-empty busCategory values into a table and accepts when the table
			// contains the HART or HART wired GUID; elements without the attribute are skipped. A
			// repeated busCategory value makes Hashtable.Add throw, which the caller's catch turns
			// into false.
			XmlNodeList devTypeNodeList = xmlSeeker.SelectNodes(_BuscategoryPath);
			bool exists = false;

			// With no node list, the result is false.
			if(devTypeNodeList != null)
			{
				Hashtable devicebuscategories = new Hashtable();
				foreach(XmlNode categoryNode in devTypeNodeList)
				{
					XmlElement categoryElement;
					// defensive coding, assume that API is well formatted but device description may not be up to specification
					categoryElement = categoryNode as XmlElement;
                    if ( categoryElement != null && categoryElement.HasAttribute("busCategory") )
                    {
                        string busCat = categoryElement.Attributes["busCategory"].Value;
                        if ( busCat != string.Empty )
                        {
                            devicebuscategories.Add(busCat, null);
                        }
                    }
				}
				if(devicebuscategories.ContainsKey(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HART)) || 
					devicebuscategories.ContainsKey(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HARTWIRED)))
				{
					exists = true;
				}
					else
				{
					exists = false;
				}
			}
			return exists;
		}

        /// <summary>
        /// Sets the index and name attributes of an enumerator entry. Other attributes are left
        /// untouched, and a null element is ignored.
        /// </summary>
        private void SetEnumVariableValue(XmlElement element, string index, string name)
        {
            if ( element != null )
            {
                foreach (XmlAttribute attibute in element.Attributes)
                {
                    if ( attibute.Name == "index" )
                    {
                        attibute.Value = index;
                    }
                    else if ( attibute.Name == "name" )
                    {
                        attibute.Value = name;
                    }
                }
            }
        }

        // HART multiplexer sensor list scanning
		private void StopAllObservers()
		{
			// Stop scanning for values
			StopObserverOnlineValue(ref _idAttrNumberDevices);
			StopObserverOnlineValue(ref _idAttrOfCmd0Response);

            // StopObserverOnlineValue takes the id by ref and zeroes it, so each helper's id is
            // copied out and written back.
            int AttrId;
            lock (_htSubDevListItems)
            {
                foreach (CParameterObserverHelper helper in _htSubDevListItems.Values)
                {
                    AttrId = helper.AttrId;
                    StopObserverOnlineValue(ref AttrId);
                    helper.AttrId = AttrId;
                }
            }
            // The table is emptied afterwards, so later updates for these ids no longer match in
            // enSDLSWaitItems.
            lock (_htSubDevListItems)
            {
                _htSubDevListItems.Clear();
            }
		}

		/// <summary>
		/// Resets the list reader to idle and fails every queued connect request with a negative
		/// connect response.
		/// </summary>
		private void SubDeviceListError()
		{
			StopAllObservers();
			_enSDLState = enumSubDeviceListState.enSDLSIdle;
			_nbrOfSubDevices = 0;

            lock (_alPendingConnectRequests)
            {
                // Respond pending connect requests
                foreach (BaseChannelConnectInfo connectInfo in _alPendingConnectRequests)
                {
                    string outXml = this.XMLConverter.ConvertConnectResponse(connectInfo, false);
                    connectInfo.Callback.OnConnectResponse(connectInfo.InvokeId, outXml);
                }
                _alPendingConnectRequests.Clear();
            }
        }

        /// <summary>The connection type the communication module found in its validation.</summary>
        private ushort ReadConnectionType()
        {
            // Only the values 0 (tested in ConnectionTypeKnown) and 2 (tested in
            // IsWirelessConnected) are checked in this class.
            return ((DDFDTFrameWorkComm)CommModule).ConnectionType;
        }

        /// <summary>
        /// True only when the communication module reports connection type 2.
        /// </summary>
        private bool IsWirelessConnected()
        {
            ushort connType = ReadConnectionType();

            return (connType == 2);
        }

        private bool ConnectionTypeKnown()
        {
            ushort connType = ReadConnectionType();

            return (connType != 0); // unknown
        }


        /// <summary>
        /// Answers a scan with the command 75 reply: a channel scan gets ScanIdentifications XML,
        /// and otherwise TopologyScan XML is built. The device entry is added only for a valid
        /// reply, so an invalid one yields an empty result.
        /// </summary>
        private void RespondToScan(HARTTransactionInfo info)
        {
            _enSDLState = enumSubDeviceListState.enSDLSIdle;
            // Response to scan request
            bool addSubdevices = true;

            HARTCmd75 cmd75 = new HARTCmd75(this.Tracer, info);
            if (_channelScanPending)
            {
                RespondToChannelScan(addSubdevices, cmd75);
            }
            else
            {
                RespondToTopologyScan(addSubdevices, cmd75);
            }
        }


        /// <summary>
        /// Builds a TopologyScan document with at most one HARTDevice entry, using short address 0
        /// and an empty tag, and hands it to OnScanResponse.
        /// </summary>
        private void RespondToTopologyScan(bool addSubdevices, HARTCmd75 cmd75)
        {
            _scanPending = false;

            StringBuilder sb = new StringBuilder(1000);

            sb.Append("<?xml version=\"1.0\"?>");
            sb.Append("\n");
            sb.Append("<TopologyScan xmlns=\"x-schema:DTMTopologyScanSchema.xml\"");
            sb.Append(" xmlns:fdthart=\"x-schema:FDTHARTCommunicationSchema.xml\"");
            sb.Append(" xmlns:dtminfo=\"x-schema:DTMInformationSchema.xml\"");
            sb.Append(" xmlns:fdthartdevice=\"x-schema:DTMHARTDeviceSchema.xml\"");
            sb.Append(" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n");

            if (addSubdevices && cmd75.ValidResponse)
            {
                sb.Append("<fdthartdevice:HARTDevice ");
                sb.Append(" fdthart:manufacturerId=\"");
                sb.Append(cmd75.ManufacturerId);
                sb.Append("\" fdthart:deviceTypeId=\"");
                sb.Append(cmd75.DeviceTypeId);
                sb.Append("\" fdt:tag=\"");
                sb.Append("");
                sb.Append("\" fdthart:shortAddress=\"");
                sb.Append(0);
                sb.Append("\" >");
                sb.Append("<fdthart:LongAddress");
                sb.Append(" manufacturerId=\"");
                // The manufacturerId and deviceTypeId of LongAddress are the high and low byte of
                // DeviceTypeId: 0x1A2B gives 26 and 43.
                sb.Append((cmd75.DeviceTypeId >> 8).ToString());
                sb.Append("\" deviceTypeId=\"");
                sb.Append((cmd75.DeviceTypeId & 0xff).ToString());
                sb.Append("\" address1=\"");
                // The three long-address bytes are written high byte first from DeviceId. Example:
                // 0x0A0B0C gives address1 10, address2 11, address3 12.
                sb.Append(((cmd75.DeviceId >> 16) & 0xff).ToString());
                sb.Append("\" address2=\"");
                sb.Append(((cmd75.DeviceId >> 8) & 0xff).ToString());
                sb.Append("\" address3=\"");
                sb.Append((cmd75.DeviceId & 0xff).ToString());
                sb.Append("\" />");
                sb.Append("</fdthartdevice:HARTDevice>\n");
            }
            sb.Append("</TopologyScan>");
            OnScanResponse(sb.ToString());
        }
        /// <summary>
        /// Clears both scan flags, then writes a final ScanIdentifications document. The HART FSK
        /// flag selects the extended schema with the HART wired category; otherwise the plain HART
        /// schema and category are used.
        /// </summary>
        private void RespondToChannelScan(bool addSubdevices, HARTCmd75 cmd75)
        {
            _scanPending = false;
            _channelScanPending = false;

            StringBuilder sb = new StringBuilder(1000);
            sb.Append("<?xml version=\"1.0\"?>\n");
            if (_IsScanProtocolHartFsk)
            {
                sb.Append("<FDT xmlns=\"x-schema:FDTHART_ExtendedScanIdentSchema.xml\" ");
                sb.Append("xmlns:ident=\"x-schema:FDTHART_ExtendedIdentSchema.xml\" ");
                sb.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n");
                sb.Append("<ScanIdentifications ");
                sb.Append("fdt:busCategory=\"");
                sb.Append(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HARTWIRED));
                sb.Append("\" resultState=\"final\">\n");
            }
            else
            {
                sb.Append("<FDT xmlns=\"x-schema:FDTHARTScanIdentSchema.xml\" ");
                sb.Append("xmlns:ident=\"x-schema:FDTHARTIdentSchema.xml\" ");
                sb.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n");
                sb.Append("<ScanIdentifications ");
                sb.Append("fdt:busCategory=\"");
                sb.Append(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.HART));
                sb.Append("\" resultState=\"final\">\n");
            }
            if (addSubdevices && cmd75.ValidResponse)
            {
                AddDevice(sb, cmd75);
            }
            sb.Append("</ScanIdentifications>\n");
            sb.Append("</FDT>\n");

            IFdtChannelScanOnScanResponse(sb.ToString());
        }

        /// <summary>
        /// Writes one ScanIdentification from the command 75 reply. Plain HART puts IdAddress with
        /// short address 0 first; HART FSK instead puts IdAddress (short address 0, empty long tag)
        /// after the serial number.
        /// </summary>
        private void AddDevice(StringBuilder scanResponse, HARTCmd75 cmd75)
        {
            scanResponse.Append("<ScanIdentification configuredState=\"configuredAndPhysicallyAvailable\">\n");

            if (_IsScanProtocolHartFsk)
            {
                scanResponse.Append("<IdBusProtocol ident:busProtocol=\"HART_FSK\"/>\n");
            }
            else
            {
                scanResponse.Append("<IdAddress ident:shortAddress=\"");
                scanResponse.Append(0);
                scanResponse.Append("\" />\n");
                scanResponse.Append("<IdBusProtocol ident:busProtocol=\"HART\"/>\n");
            }
            scanResponse.Append("<IdBusProtocolVersion ident:universalCommandRevisionLevel=\"");
            scanResponse.Append(cmd75.ProtocolVersion);
            scanResponse.Append("\" />\n");
            scanResponse.Append("<IdManufacturer ident:manufacturerIdentificationCode=\"");
            scanResponse.Append(cmd75.ManufacturerId);
            scanResponse.Append("\" />\n");
            scanResponse.Append("<IdTypeID ident:deviceTypeID=\"");
            scanResponse.Append(cmd75.DeviceTypeId);
            scanResponse.Append("\" />\n");
            scanResponse.Append("<IdSoftwareRevision ident:softwareRevision=\"");
            scanResponse.Append(cmd75.SoftwareRevision);
            scanResponse.Append("\" />\n");
            scanResponse.Append("<IdHardwareRevision ident:hardwareRevision=\"");
            scanResponse.Append(cmd75.HardwareRevision);
            scanResponse.Append("\" />\n");
            scanResponse.Append("<IdTag ident:tag=\"");
            scanResponse.Append("");
            scanResponse.Append("\" />\n");
            scanResponse.Append("<IdSerialNumber ident:deviceID=\"");
            scanResponse.Append(cmd75.DeviceId);
            scanResponse.Append("\" />\n");

            if (_IsScanProtocolHartFsk)
            {
                scanResponse.Append("<IdAddress ident:shortAddress=\"");
                scanResponse.Append(0);
                scanResponse.Append("\" ident:longTag=\"");
                scanResponse.Append("");
                scanResponse.Append("\" />\n");
            }
            scanResponse.Append("<DeviceCommandRevisionLevel ident:deviceCommandRevisionLevel=\"");
            scanResponse.Append(cmd75.DeviceRevison);
            scanResponse.Append("\" />\n");
            scanResponse.Append("<DeviceFlag ident:deviceFlag=\"");
            scanResponse.Append(cmd75.Flags);
            scanResponse.Append("\" />\n");
 
            scanResponse.Append("</ScanIdentification>\n");
        }

        /// <summary>
        /// These helpers read fields of a raw command 0 response at fixed offsets. Each throws
        /// IndexOutOfRangeException when the array is too short.
        /// </summary>
        private byte UniversalCommandRevisionLevel(byte[] cmd0Resp)
        {
            byte ContDev = cmd0Resp[_UniversalCommandRevisionLevelOffset];
            return ContDev;
        }
        /// <summary>
        /// Returns len bytes taken from ba[start] to ba[start + len - 1] in reverse order: ba = {1,
        /// 2, 3, 4} with start 1 and len 2 gives {3, 2}.
        /// </summary>
        public static byte[] RevertByteArray(byte[] ba, int start, int len)
        {
            byte[] ret = new byte[len];
            int idx = start + len - 1;
            for (int i = 0; i < len; i++)
            {
                ret[i] = ba[idx - i];
            }
            return ret;
        }

        /// <summary>
        /// From revision 7 on, the id is the two bytes at offsets 19 and 20, reversed and read by
        /// BitConverter; on a little-endian machine, bytes 0x60 then 0x12 give 0x6012. Earlier
        /// revisions use the single byte at offset 3.
        /// </summary>
        private ushort ManufacturerId(byte[] cmd0Resp, byte hartRevision)
        {
            ushort ContDev = 0;
            if (hartRevision >= _HartCommandRevisionExtendedIds)
            {
                ContDev = BitConverter.ToUInt16(RevertByteArray(cmd0Resp, _Hart7ManufacturerOffset, Marshal.SizeOf(typeof(UInt16))), 0);
            }
            else
            {
                ContDev = cmd0Resp[_Hart5ManufacturerOffset];
            }
            return ContDev;
        }

        /// <summary>
        /// Reads the single byte at offset 4.
        /// </summary>
        private ushort DeviceTypeId(byte[] cmd0Resp, byte hartRevision)
        {
            ushort ContDev = cmd0Resp[_Hart5DeviceTypeOffset];
            return ContDev;
        }
        private byte SoftwareRevisionLevel(byte[] cmd0Resp)
        {
            byte ContDev = cmd0Resp[_SoftwareRevisionLevelOffset];
            return ContDev;
        }
        private byte DeviceCommandRevisionLevel(byte[] cmd0Resp)
        {
            byte ContDev = cmd0Resp[_DeviceCommandRevisionLevelOffset];
            return ContDev;
        }
        /// <summary>
        /// Keeps the upper five bits of byte 9: 0x2C (44) shifted right by 3 gives 5.
        /// </summary>
        private byte HardwareRevisionLevel(byte[] cmd0Resp)
        {
            byte ContDev = Convert.ToByte(cmd0Resp[_HardwareRevisionLevelOffset] >> _HardwareRevisionLevelDownShift);
            return ContDev;
        }
        private byte DeviceFlag(byte[] cmd0Resp)
        {
            byte ContDev = cmd0Resp[_DeviceFlagOffset];
            return ContDev;
        }

        /// <summary>
        /// Answers every queued connect request from the sub-device list. A request matches when a
        /// device's short address, as text, equals the request's ShortAddress (3 matches "3"). A
        /// match registers a comm link carrying the device type and id, and the response is
        /// positive only for a match.
        /// </summary>
        private void RespondToConnect()
        {
            lock (_alPendingConnectRequests)
            {
                while (_alPendingConnectRequests.Count > 0)
                {
                    CWHartChannelConnectInfo connectRequest = _alPendingConnectRequests[0] as CWHartChannelConnectInfo;
                    _alPendingConnectRequests.RemoveAt(0);

                    bool foundDevice = false;
                    CWHartGWChannelConnectInfo replyConnectInfo = null;
                    
                    for (int i = 0; i < _nbrOfSubDevices; i++)
                    {
                        if ( _aSubDevData[i, 0].ShortAddress.ToString() == connectRequest.ShortAddress)
                        {
                            replyConnectInfo = new CWHartGWChannelConnectInfo(connectRequest.Callback, connectRequest.InvokeId, connectRequest.ProtocolId, connectRequest.FieldbusFrameRequest);

                            // Columns 2 and 3 are _ciTypeIdxDeviceType and _ciTypeIdxDeviceId.
                            replyConnectInfo.ExtendedDeviceTypeSet = _aSubDevData[i, 2].DeviceType;
                            replyConnectInfo.DeviceIdSet = _aSubDevData[i, 3].DeviceId;

                            replyConnectInfo.CommRef = connectRequest.CommRef;
                            foundDevice = true;
                            break;
                        }
                    }
                    if (foundDevice)
                    {
                        AddCommLink(replyConnectInfo.CommRef, replyConnectInfo);
                    }
                    string outXml = this.XMLConverter.ConvertConnectResponse(connectRequest, foundDevice);
                    connectRequest.Callback.OnConnectResponse(connectRequest.InvokeId, outXml);
                }
            }
        }

        /// <summary>
        /// The state is set before observing starts, so the first count update lands in
        /// enSDLSWaitNumber. Observing is attempted only on connection type 2; otherwise, or if
        /// observing fails, the reader is reset.
        /// </summary>
        private void StartScanListRead()
        {
            _enSDLState = enumSubDeviceListState.enSDLSWaitNumber;
            if (!IsWirelessConnected() || !StartObserverOnlineValue(_csVarIdNumberDevices, ref _idAttrNumberDevices))
            {
                SubDeviceListError();
            }
        }

        /// <summary>
        /// State machine for reading the sub-device list, fed by observer updates from
        /// OnDeviceDriverUpdate, by the scan method's completion and by StartSubDeviceCmd0Read.
        /// Each call acts on _enSDLState and usually moves it one step: idle, an optional online
        /// wait and scan method, the device count, the list items, then optional command 0 reads.
        /// </summary>
        private void HandleSubDeviceListRead(IAttributeValueBase newValue, int iAttributeId)
        {
			switch (_enSDLState)
			{
				// CIdle
				case enumSubDeviceListState.enSDLSIdle:
					// Outside the inspector processes, the count is read at once. Inside them, one
					// count update is first awaited as the online signal.
					string processName = Process.GetCurrentProcess().ProcessName.ToUpper();
					bool s_DTMInspector = (processName == _DtmInspectorProcessName) || (processName == _DtmInspectorExternalProcessName);
					if (!s_DTMInspector)
					{      
						StartScanListRead();
					}
					else
					{
						_enSDLState = enumSubDeviceListState.enGotOnline;
						if (!StartObserverOnlineValue(_csVarIdNumberDevices, ref _idAttrNumberDevices))
						{
							// uups, reset
							SubDeviceListError();
						}
					}
					break;
				// CGotOnline
				case enumSubDeviceListState.enGotOnline:
					// The count observer served only as the online signal and is stopped here. The
					// scan method's completion callback then re-enters in enSDLSWaitScanMethod.
					StopObserverOnlineValue(ref _idAttrNumberDevices);
					_enSDLState = enumSubDeviceListState.enSDLSWaitScanMethod;
					int iMethodId = 0;
                    DDFDTFrameWorkMain mainClass = DTMModule as DDFDTFrameWorkMain;
					if (mainClass != null)
					{
						IDeviceDriver idTable = mainClass.DeviceDriver;
						if (idTable != null)
						{
							// An id of 0 means the method or its execution attribute does not
							// exist, in which case no method runs.
							short mlsoId = idTable.GetTLOId(_csMethodStartScan);
							if (mlsoId != 0)
							{
								iMethodId = idTable.GetTLOAttributeId(mlsoId, (short)Functions.eAttrMethod.attrtype_method_execution);
							}
						}
					}

                    bool WroteTime = false;
					if (iMethodId != 0)
					{
                        // mainClass is non-null here, because iMethodId stays 0 otherwise.
                        mainClass.DeviceDriver.MethodMenuItemExecute(iMethodId, eOnOfflineIdx.online, OnMethodScanCompleted);
                        WroteTime = true;
                    }
                    if(!WroteTime)
                    {
						// try anyway, (starts scanning in RTU)
						StartScanListRead();
					}
					break;
				// CSDLSWaitScanMethod
				case enumSubDeviceListState.enSDLSWaitScanMethod:
					// Reached from OnMethodScanCompleted, whatever the method's status was.
					StartScanListRead();
					break;      
				// CSDLSWaitNumber
				case enumSubDeviceListState.enSDLSWaitNumber:
                    // A count of zero or less, or a value of another type, resets the reader and
                    // fails pending connects.
                    if (newValue is IAttrValueUnsignedInteger2)
                    {
                        _nbrOfSubDevices = ((IAttrValueUnsignedInteger2)newValue).GetValue();
                        StopObserverOnlineValue(ref _idAttrNumberDevices);
                        if (_nbrOfSubDevices <= 0)
                        {
                            SubDeviceListError();
                            break;
                        }
                        _enSDLState = enumSubDeviceListState.enSDLSWaitItems;
                        
                        // Creates seven helpers per sub-device, each bound to the attribute of its
                        // numbered variable; 2 devices give 14 helpers with suffixes _1 and _2.
                        // Hashtable.Add throws if two variables map to the same attribute id.
                        _aSubDevData = new CParameterObserverHelper[_nbrOfSubDevices, _ciNbrVarsPerDevice];
                        lock (_htSubDevListItems)
                        {
                            for (int i = 0; i < _nbrOfSubDevices; i++)
                            {
                                CParameterObserverHelper helper = new CParameterObserverHelper(GetValueAttrId(_csVarIdShortAddrBase + (i + _ciSubDevIndexOffset).ToString()));
                                _aSubDevData[i, _ciTypeIdxShortAddress] = helper;
                                _htSubDevListItems.Add(helper.AttrId, helper);

                                helper = new CParameterObserverHelper(GetValueAttrId(_csVarIdShortTagBase + (i + _ciSubDevIndexOffset).ToString()));
                                _aSubDevData[i, _ciTypeIdxShortTag] = helper;
                                _htSubDevListItems.Add(helper.AttrId, helper);

                                helper = new CParameterObserverHelper(GetValueAttrId(_csVarIdDeviceId + (i + _ciSubDevIndexOffset).ToString()));
                                _aSubDevData[i, _ciTypeIdxDeviceId] = helper;
                                _htSubDevListItems.Add(helper.AttrId, helper);

                                helper = new CParameterObserverHelper(GetValueAttrId(_csVarIdDeviceType + (i + _ciSubDevIndexOffset).ToString()));
                                _aSubDevData[i, _ciTypeIdxDeviceType] = helper;
                                _htSubDevListItems.Add(helper.AttrId, helper);

                                helper = new CParameterObserverHelper(GetValueAttrId(_csVarIdIoCard + (i + _ciSubDevIndexOffset).ToString()));
                                _aSubDevData[i, _ciTypeIdxIoCard] = helper;
                                _htSubDevListItems.Add(helper.AttrId, helper);

                                helper = new CParameterObserverHelper(GetValueAttrId(_csVarIdChannel + (i + _ciSubDevIndexOffset).ToString()));
                                _aSubDevData[i, _ciTypeIdxChannel] = helper;
                                _htSubDevListItems.Add(helper.AttrId, helper);

                                helper = new CParameterObserverHelper(GetValueAttrId(_csVarIdLongTag + (i + _ciSubDevIndexOffset).ToString()));
                                _aSubDevData[i, _ciTypeIdxLongTag] = helper;
                                _htSubDevListItems.Add(helper.AttrId, helper);
                            }
                        }

                        bool success = true;
                        // Observation is enabled column by column: all short addresses, then all
                        // short tags, and so on. The first failure resets the reader and ends both
                        // loops.
                        for (int iter = 0; iter < _ciNbrVarsPerDevice && success; iter++)
                        {
                            for (int i = 0; i < _nbrOfSubDevices; i++)
                            {
                                if (!EnableObserverOnlineValue(_aSubDevData[i, iter].AttrId))
                                {
                                    SubDeviceListError();
                                    success = false;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        SubDeviceListError();
                    }
                    break;
                // CSDLSWaitItems:
                case enumSubDeviceListState.enSDLSWaitItems:
                    // Updates whose attribute id is not in the table are ignored. SetValue reports
                    // whether this helper is complete, and the list counts as complete only when
                    // every helper is.
                    lock (_htSubDevListItems)
                    {
                        if ( _htSubDevListItems.ContainsKey(iAttributeId) )
                        {
                            CParameterObserverHelper helper = (CParameterObserverHelper)_htSubDevListItems[iAttributeId];
                            bool done = helper.SetValue(newValue);
                            if (done)
                            {
                                foreach (CParameterObserverHelper observerHelper in _htSubDevListItems.Values)
                                {
                                    if (!observerHelper.Done)
                                    {
                                        done = false;
                                        break;
                                    }
                                }
                            }
                            if (done)
                            {
                                // All observers are stopped before answering, so no further item
                                // updates arrive. Queued connects are then answered from the list.
                                StopAllObservers();
                                _enSDLState = enumSubDeviceListState.enSDLSdone;
                                bool listPending = false;
                                lock (_alPendingConnectRequests)
                                {
                                    listPending = (_alPendingConnectRequests.Count > 0);
                                }
                                if (listPending)
                                {
                                    RespondToConnect();
                                }
                                // Only a channel scan continues to the command 0 reads; otherwise
                                // the reader returns to idle.
                                if (_scanPending && _nbrOfSubDevices > 0)
                                {
                                    if (_channelScanPending)
                                    {
                                        _subDeviceIndex = 0;
                                        _enSDLState = enumSubDeviceListState.enSDLSReadCmd0;
                                        _cmd0Responses = new byte[_nbrOfSubDevices][];
                                        StartSubDeviceCmd0Read();
                                    }
                                    else
                                    {
                                        _enSDLState = enumSubDeviceListState.enSDLSIdle;
                                    }
                                }
                                else
                                {
                                    _enSDLState = enumSubDeviceListState.enSDLSIdle;
                                }
                            }
                        }
                    }
                    break;
                case enumSubDeviceListState.enSDLSReadCmd0:
                    // Read response and store it
                    StopObserverOnlineValue(ref _idAttrOfCmd0Response);
                    if (newValue is IParamValueStringOctet && _subDeviceIndex < _nbrOfSubDevices)
                    {
                        _cmd0Responses[_subDeviceIndex] = ((IParamValueStringOctet)newValue).GetValue();
                    }
                    // Read next subdevice
                    if (++_subDeviceIndex < _nbrOfSubDevices)
                    {
                        StartSubDeviceCmd0Read();
                    }
                    break;
                // for any other event errorHandling  
                default:
				    SubDeviceListError();
				    break;          
			}
        }

        /// <summary>
        /// Queues the variable writes that set up command 0 for the current sub-device (I/O card,
        /// channel, preambles, delimiter, device type, id, command number, byte count) and starts
        /// writing them. Past the last sub-device, it re-enters the state machine with no value.
        /// </summary>
        private void StartSubDeviceCmd0Read()
        {
            if (_subDeviceIndex < _nbrOfSubDevices)
            {
                _writeCmd0Values.Clear();

                _writeCmd0Values.Enqueue(_SubDeviceIoCardVarId);
                _writeCmd0Values.Enqueue(_aSubDevData[_subDeviceIndex, _ciTypeIdxIoCard].IoCard);

                _writeCmd0Values.Enqueue(_SubDeviceChannelVarId);
                _writeCmd0Values.Enqueue(_aSubDevData[_subDeviceIndex, _ciTypeIdxIoCard].Channel);

                _writeCmd0Values.Enqueue(_SubDevicePreambleCountVarId);
                _writeCmd0Values.Enqueue(_SubDeviceCmdPreambleCount);

                _writeCmd0Values.Enqueue(_SubDeviceDelimiterVarId);
                _writeCmd0Values.Enqueue(_SubDeviceCmdDelimiter);

                _writeCmd0Values.Enqueue(_SubDeviceExpandedDeviceTypeCodeVarId);
                // The expanded device type is queued as a 16-bit value.
                _writeCmd0Values.Enqueue((ushort)(_aSubDevData[_subDeviceIndex, _ciTypeIdxDeviceType].DeviceType));

                _writeCmd0Values.Enqueue(_SubDeviceIdVarId);
                _writeCmd0Values.Enqueue(_aSubDevData[_subDeviceIndex, _ciTypeIdxDeviceId].DeviceId);

                _writeCmd0Values.Enqueue(_SubDeviceCommandVarId);
                _writeCmd0Values.Enqueue(_SubDeviceCmdNumber);

                _writeCmd0Values.Enqueue(_SubDeviceByteCountVarId);
                _writeCmd0Values.Enqueue(_SubDeviceCmdParameterLength);

                DoCmd0ReadStep();
            }
            else
            {
                HandleSubDeviceListRead(null, 0);
            }
        }
        /// <summary>
        /// Performs one step. While pairs remain, it writes the next variable and waits for
        /// WriteValueCallBack; when the queue is empty, it observes this sub-device's response
        /// variable (index 0 uses suffix _1). If the write or the observation cannot start, the
        /// sub-device is skipped and the next one begun.
        /// </summary>
        private void DoCmd0ReadStep()
        {
            bool done = true;
            DDFDTFrameWorkMain mainClass = DTMModule as DDFDTFrameWorkMain;
            if (mainClass != null)
            {
                // A count above 1 means at least one id and value pair remains.
                if (_writeCmd0Values.Count > 1)
                {
                    string variableId = _writeCmd0Values.Dequeue().ToString();
                    if ( mainClass.WriteValueToVariable(variableId, eOnOfflineIdx.online, _writeCmd0Values.Dequeue(), WriteValueCallBack) )
                    {
                        done = false;
                    }
                }
                else
                {
                    if (StartObserverOnlineValue(_Command0ResponseVariableId + (_subDeviceIndex + 1).ToString(), ref _idAttrOfCmd0Response))
                    {
                        done = false;                        
                    }
                }
            }
            if (done)
            {
                ++_subDeviceIndex;
                StartSubDeviceCmd0Read();
            }
        }
        /// <summary>
        /// A limit error skips to the next sub-device. Action or communication errors, or a missing
        /// success flag, end the sequence with no further step; success continues with the next
        /// write.
        /// </summary>
        private void WriteValueCallBack(IAttributeValueBase value, tParamFlags flags, int iAttributeId, eOnOfflineIdx onOffline)
        {
            if ((flags & tParamFlags.FLAG_DEV_SPEC_LIMIT_ERR) != 0)
            {
                ++_subDeviceIndex;
                StartSubDeviceCmd0Read();
            }
            else if ((flags & (tParamFlags.FLAG_ACTION_ERR | tParamFlags.ComError)) != 0)
            {
                return ;
            }
            else if ((flags & tParamFlags.FLAG_SUCCESS) == 0)
            {
                // do not continue
                return;
            }
            DoCmd0ReadStep();
        }

        /// <summary>
        /// Maps a variable id to its value attribute id through the device driver's tables. Returns
        /// 0 when the driver or the variable is missing, which callers treat as failure.
        /// </summary>
        private int GetValueAttrId(string sId)
        {
            int id = 0;
            DDFDTFrameWorkMain mainClass = DTMModule as DDFDTFrameWorkMain;
            if (mainClass != null)
            {
                IDeviceDriver idTable = mainClass.DeviceDriver;
                if (idTable != null)
                {
                    short tloId = idTable.GetTLOId(sId);
                    if (tloId != 0)
                    {
                        id = idTable.GetTLOAttributeId(tloId, (short)Functions.eAttrVariable.Value);
                    }
                }
            }
            return id;
        }

        /// <summary>
        /// Starts observing online values for a nonzero attribute id, with OnDeviceDriverUpdate as
        /// the callback. The returned flags are not examined, so true only means StartObserve was
        /// called.
        /// </summary>
        private bool EnableObserverOnlineValue(int iAttributId)
        {
            bool ok = false;

            if (iAttributId != 0)
            {
                DDFDTFrameWorkMain mainClass = DTMModule as DDFDTFrameWorkMain;
                if (mainClass != null)
                { 
                    ISimpleObserve observe = mainClass.DeviceDriver;
                    if (observe != null)
                    {
                        tAttributeFlags flags;
                        tParamFlags paramflags;
                        observe.StartObserve(iAttributId, eOnOfflineIdx.online, OnDeviceDriverUpdate, out flags, out paramflags);
                        ok = true;
                    }
                }
            }
            return ok;
        }

        private bool StartObserverOnlineValue(string sId, ref int iAttributId)
        {
            // The looked-up id is stored in the caller's field even when it is 0, so a later stop
            // on that field does nothing.
            iAttributId = GetValueAttrId(sId);
            return EnableObserverOnlineValue(iAttributId);
        }

        /// <summary>
        /// Stops observing and zeroes the id, so repeated calls on the same field do nothing.
        /// </summary>
        private void StopObserverOnlineValue(ref int iAttributId)
        {
            if (iAttributId != 0)
            {
                DDFDTFrameWorkMain mainClass = DTMModule as DDFDTFrameWorkMain;
                if (mainClass != null && iAttributId != 0)
                {              
                    ISimpleObserve observe = mainClass.DeviceDriver;
                    if (observe != null)
                    {
                        observe.StopObserve(iAttributId, eOnOfflineIdx.online, OnDeviceDriverUpdate);
                        iAttributId = 0;
                    }
                }
			}
        }

        /// <summary>
        /// Filters driver updates before they reach the state machine. A limit error resets the
        /// reader; action or communication errors, a missing success flag, or a value that is
        /// unavailable or invalid, or whose attribute is unavailable, are ignored and the next
        /// update is awaited.
        /// </summary>
        private void OnDeviceDriverUpdate(IAttributeValueBase newValue, tAttributeFlags byFlags, tParamFlags enFlags, int iAttributeId, eOnOfflineIdx byOnline)
        {
            if ((enFlags & tParamFlags.FLAG_DEV_SPEC_LIMIT_ERR) != 0)
            {
                SubDeviceListError();
                return;
            }
            if ((enFlags & (tParamFlags.FLAG_ACTION_ERR | tParamFlags.ComError)) != 0)
            {
                return;
            }
            if ((enFlags & tParamFlags.FLAG_SUCCESS) == 0)
            {
                return;
            }
            if ((byFlags & tAttributeFlags.READ_VAL_AVAIL) == 0)
            {
                return;
            }
            if ((byFlags & tAttributeFlags.READ_VAL_VALID) == 0)
            {
                return;
            }
            if ((byFlags & tAttributeFlags.ATTR_AVAIL) == 0)
            {
                return;
            }
            HandleSubDeviceListRead(newValue, iAttributeId);
        }

        /// <summary>
        /// Ignores the execution status and advances the reader with no value.
        /// </summary>
        private void OnMethodScanCompleted(eMethodExecStatus es)
        {
            HandleSubDeviceListRead(null, 0);
        }

        /// <summary>
        /// Converts and wraps a child request like the override below, but only returns whether it
        /// was wrapped, without queuing it.
        /// </summary>
        protected bool HandleNewIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
            CWHartGWChannelXmlConverter xmlConverter = XMLConverter as CWHartGWChannelXmlConverter;
            HARTTransactionInfo commRequest = xmlConverter.ConvertTransactionRequest(fieldbusFrame) as HARTTransactionInfo;
            commRequest.ContextInfo = new BaseContextInfo(invokeId, commRequest.CommRef);
            return TransactionConvertToGw(ref commRequest);
        }

        /// <summary>
        /// Parses the child's request XML, keeps the invoke id and the child's CommRef in the
        /// context, wraps the request as command 77 and queues it with the gateway's transaction
        /// manager. Requests from children without a SubDevice entry are refused.
        /// </summary>
        protected override bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
            bool ok = false;
            CWHartGWChannelXmlConverter xmlConverter = XMLConverter as CWHartGWChannelXmlConverter;
            HARTTransactionInfo commRequest = xmlConverter.ConvertTransactionRequest(fieldbusFrame) as HARTTransactionInfo;
            commRequest.ContextInfo = new BaseContextInfo(invokeId, commRequest.CommRef);
            if ( TransactionConvertToGw(ref commRequest) )
            {
                ok = ((CWBaseDeviceComm)DTMModule.CommModule).TransactionManager.TransactionRequest(commRequest, this);
            }
            return ok;
        }

        /// <summary>
        /// Routes every reply by priority: while a connect identification is pending, it is taken
        /// as the command 75 reply; next comes a pending scan; otherwise the reply is unwrapped and
        /// forwarded to the child.
        /// </summary>
        public override void OnTransactionResponse(BaseTransactionInfo tInfo)
        {
            HARTTransactionInfo hi = tInfo as HARTTransactionInfo;
            if (connectPending)
            {
                CollectChildInformation(null, hi);
                return;
            } 
            else if (_scanPending)
            {
                RespondToScan(hi);
                return;
            }
            ReportTransactionResponse(hi);
        }

        public void ReportTransactionResponse(BaseTransactionInfo tInfo)
        {
            CWHartGWChannelXmlConverter xmlConverter = XMLConverter as CWHartGWChannelXmlConverter;
            // The command 77 reply is unwrapped first, so the child sees its own command, status
            // and data.
            ConvertFromGw(tInfo as HARTTransactionInfo);

            // The child's CommRef is the one kept in the context (sending put the parent's into the
            // transaction). The response is delivered only if a communication callback is still
            // registered for it; otherwise it is dropped.
            tInfo.CommRef = tInfo.ContextInfo.CommRef;
            IFdtCommunicationEvents callBack = GetCommCallback(tInfo.CommRef);
            if (callBack != null)
            {
                string fieldbusFrame = xmlConverter.ConvertTransactionResponse(tInfo);
                callBack.OnTransactionResponse(tInfo.ContextInfo.OriginInvokeId, fieldbusFrame);
            }

        }

        /// <summary>
        /// Unwraps a command 77 reply into the sub-device's own command, response code, device status
        /// and payload (CommError NO_ERROR), else marks it INVALID_FIELD_DATA.
        /// </summary>
        internal static void ConvertFromGw(HARTTransactionInfo hi)
        {
            // A reply that was received but carries a nonzero response code becomes
            // INVALID_FIELD_DATA. Any other communication error is kept unchanged.
            if (((hi.CommandResponse != 0) || (hi.CommError != COMMUNICATION_ERROR.TRANSACTION_RESPONSE)))
            {
                if ((hi.CommError == COMMUNICATION_ERROR.TRANSACTION_RESPONSE))
                {
                    hi.CommError = COMMUNICATION_ERROR.INVALID_FIELD_DATA;
                }
            }
            else if (hi.DataResponse == null
                || hi.DataResponse.Length < _ciOffsetSubDeviceResponseCmd + 2
                || hi.DataResponse[_ciOffsetSubDeviceResponseCmd + 1] < 2
                || hi.DataResponse.Length < _ciOffsetSubDeviceResponseCmd + 2 + hi.DataResponse[_ciOffsetSubDeviceResponseCmd + 1])
            {
                // The reply must hold the sub-device's command at index 8 and a length byte at
                // index 9 that is at least 2 (response code and status) and fits within the array.
                hi.CommError = COMMUNICATION_ERROR.INVALID_FIELD_DATA;
            }
            else
            {
                // Example: a 15-byte reply with byte 9 = 5 gives the command from byte 8, the
                // response code from byte 10, the device status from byte 11 and a 3-byte payload
                // from bytes 12 to 14.
                int i = 8;
                hi.Command = hi.DataResponse[i];
                ++i;
                int len = hi.DataResponse[i];
                ++i;
                hi.CommandResponse = hi.DataResponse[i];
                ++i;
                --len;
                hi.DeviceStatus = hi.DataResponse[i];
                ++i;
                --len;
                byte[] payload = new byte[len];
                for(int j = 0; j<len; j++)
                {
                    payload[j] = hi.DataResponse[i];
                    ++i;
                }
                hi.DataResponse = payload;
                // The child's answer is built from the unwrapped reply, without error.
                hi.CommError = COMMUNICATION_ERROR.NO_ERROR;
            }
        }

        /// <summary>
        /// Wraps the request only when its CommRef has a connect entry and that entry's CommRef has
        /// a SubDevice, meaning the child passed the command 75 step. Otherwise it returns false
        /// and leaves the request unchanged.
        /// </summary>
        private bool TransactionConvertToGw(ref HARTTransactionInfo hti)
        {
            CWHartChannelConnectInfo connectInfo = GetCommInfo(hti.CommRef) as CWHartChannelConnectInfo;
            SubDevice childDevice = connectInfo != null ? childDevices[connectInfo.CommRef] as SubDevice : null;
            
            bool isChildDevice = connectInfo != null && childDevice != null;
            if (isChildDevice)
            {
                ConvertToGw(hti, ((CWBaseDeviceComm)CommModule).BusAddress, _channelNumber, childDevice);
            }
            return isChildDevice;
        }

        /// <summary>
        /// Wraps a HART request to the sub-device on the I/O card's channel into the gateway pass-through
        /// command 77.
        /// </summary>
        internal static void ConvertToGw(HARTTransactionInfo hti, object busAddress, int channelNumber, SubDevice childDevice)
        {
            // copy data request
            int dataLen = 0;
            if(hti.DataRequest != null)
            {
                dataLen = hti.DataRequest.Length;
            }
            // Example: command 3 with no data needs 11 bytes, while command 1024 with 3 data bytes
            // needs 11 + 3 + 2 = 16.
            int childFrameLen = dataLen;
            childFrameLen += _ciCmd77Overhead;
            // extended commands need 2 more bytes
            if (hti.Command > Byte.MaxValue)
            {
                childFrameLen += _ciCmd16BitOverhead;
            }
            // Construct the HART multiplexer request
            byte[] childCommand = new byte[childFrameLen];
            int iChildCmd = 0;

            int shortAddress = Convert.ToInt32(busAddress);
            // Frame order: gateway short address, channel, preamble count, delimiter, five
            // long-address bytes, command, length, then data.
            childCommand[iChildCmd++] = (byte)shortAddress;
            // Ch nr 0..x
            childCommand[iChildCmd++] = (byte)channelNumber;

            childCommand[iChildCmd++] = _cbyHartPreambleCount;
            childCommand[iChildCmd++] = _cbyHartDelimiter;

            // Long address - downstream address
            childCommand[iChildCmd++] = childDevice.MLongAdress[0];
            childCommand[iChildCmd++] = childDevice.MLongAdress[1];
            childCommand[iChildCmd++] = childDevice.MLongAdress[2];
            childCommand[iChildCmd++] = childDevice.MLongAdress[3];
            childCommand[iChildCmd++] = childDevice.MLongAdress[4];

            if (hti.Command > Byte.MaxValue)
            {
                // For command 1024 with 3 data bytes: byte 9 = 31, byte 10 = 5, bytes 11 and 12 =
                // 4 and 0, and the data starts at byte 13.
                childCommand[iChildCmd++] = _cbyCmd16Bit;   // Expanded command number
                childCommand[iChildCmd++] = (byte)(dataLen + _ciCmd16BitOverhead);  // data length
                childCommand[iChildCmd++] = (byte)((hti.Command >> 8) & 0xff);
                childCommand[iChildCmd++] = (byte)((hti.Command) & 0xff);
            }
            else
            {
                childCommand[iChildCmd++] = (byte)(hti.Command & 0xff); // Classical command number
                childCommand[iChildCmd++] = (byte)dataLen;              // Data
            }
            if (dataLen > 0)
            {
                hti.DataRequest.CopyTo(childCommand, iChildCmd);
            }
            // The request is rewritten in place: after this the frame seen
            // downstream is command 77 to the gateway, not the child's own command.
            hti.DataRequest = childCommand;

            hti.Command = _cbyCmdSubDev;   // Pass through Request:  Command 77 (0x4d) Send Command to Sub-Device
        }

        /// <summary>
        /// Accepts one scan at a time. The gateway connection is requested, command 75 is queued,
        /// and both scan flags are set only if queuing succeeded. A second request while one is
        /// pending returns false.
        /// </summary>
        protected override bool HandleIFdtChannelScan_ScanRequest(string invokeId, string request)
        {
            bool ok =false;
            if(!_scanPending)
            {
                CommModule.ConnectRequest();
                ok = HandleScan();
                _scanPending = _channelScanPending = ok;
            }
            return ok;
        }

        #region IFdtChannelScan Members
        /// <summary>
        /// Explicit interface members forward to the base implementation.
        /// </summary>
        bool IFdtChannelScan.ScanRequest(string invokeId, string request)
        {
            return base.ScanRequest(invokeId, request);
        }

        bool IFdtChannelScan.CancelAction(string invokeId)
        {
            return base.CancelAction(invokeId);
        }
        #endregion

        /// <summary>
        /// Set the device DTM busAddresses in the FDT tree.
        /// This allows the Frame to connect to all devices which require enumeration.
        /// </summary>
        /// <param name="dtmDeviceList">Device list xml</param>
        /// <returns>Device list xml containing bus addresses</returns>
        public string SetChildrenAdresses(string dtmDeviceList)
        {
            // Applies each listed device's short address to its child DTM's parameters and returns
            // the input list unchanged. Returns null when parsing the list throws or yields no
            // node list.
            string newDeviceList = null;
            XmlNodeList nodeList = null;
            try
            {
                nodeList = new XmlSeeker(dtmDeviceList).SelectNodes(_DeviceListBusAddressPath);
            }
            catch
            { }
            if ( nodeList != null )
            {
                string[] shortAddressAr;
                foreach (XmlElement busAddress in nodeList)
                {
                    if ( busAddress != null )
                    {
                        // Get system tag (type and address) and short address
                        XmlNode busAddressFull = busAddress.Attributes.GetNamedItem(_DeviceListBusAddressAttribute);
                        // The system tag is read from the Device element two levels above the
                        // BusAddress element.
                        XmlNode systemTag = busAddress.ParentNode.ParentNode.Attributes.GetNamedItem(_DeviceListSystemTagAttribute);
                        if ( busAddressFull != null && systemTag != null )
                        {
                            // Example: "5|1" splits into "5" and "1", and "5" is used as the short
                            // address.
                            shortAddressAr = busAddressFull.Value.Split(_DeviceListBusAddressSeparator);
                            // the short address is at position _DeviceListBusAddressShortAddressIndex (Index 0)
                            if (shortAddressAr.Length > 0 )
                            {
                                // Failures of SetChildParameters are ignored, and the remaining
                                // devices are still processed.
                                SetChildParameters(systemTag.Value, shortAddressAr[_DeviceListBusAddressShortAddressIndex]);
                            }
                        }
                    }
                }
                newDeviceList = dtmDeviceList;
            }
            return newDeviceList;
        }
        #endregion
    }
}
