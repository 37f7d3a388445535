/*
 * Translates FDT XML requests into driver jobs for HART-IP and HART-UDP communication, and turns
 * finished jobs back into FDT XML responses. A connect request gives a connect job whose
 * CHARTUDPProtocolGenerator holds the address, port and short address. A data-exchange request is
 * matched by its communicationReference to an open CEMuxCommUDP connection; that connection's long
 * address and the configured retry count go into the job's generator, together with a
 * CHARTUDPProtocolFilter that supplies the reply values. Response builders read the job's
 * generator and filter and leave the XML framing to CWHARTXMLConverter. The id reported by
 * ProtocolId follows the attributes of the last parsed connect request. Most problems are logged
 * and returned as a null job or an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using CWGenericBase;
using CWStdComDTM;
using SDKTYPELIBLib;
using Jigfdt.Fdt100;
using ZenbeFen.HARTIPCommDTM.HART;

namespace ZenbeFen.HARTIPCommDTM.Dtm
{
	[ComVisible(false)]
	public class CEMuxCommXMLConverter : CStdDriverXMLConverter
	{
		/// <summary>
		/// DTM whose comm module, BO module and tracer are used for connection lookup, retry count
		/// and logging.
		/// </summary>
		private CWBaseDTM					_DTMModule						= null;
		/// <summary>
		/// Used for the failed connect and failed transaction conversions; success frames come from
		/// static CWHARTXMLConverter methods.
		/// </summary>
		private CWHARTXMLConverter          _HARTXMLConverter               = null;
		
		/// <summary>
		/// constructor, buildup the environment
		/// </summary>
		/// <param name="DTMModule">The DTMModule</param>
		public CEMuxCommXMLConverter ( CWBaseDTM DTMModule)
		{
			_DTMModule 	= DTMModule;
			_HARTXMLConverter = new CWHARTXMLConverter ();
		}

        /// <summary>
        /// Starts as the HART-IP id and is overwritten by each connect request: ipAddress selects
        /// HART-IP and address selects HART-UDP. A shortAddress read from the ShortAddress child
        /// element sets HART-IP again after that.
        /// </summary>
        private string _protocolId = CEMuxCommMain._HartIpProtocolId;

		override public string ProtocolId ( )
		{
            return _protocolId;
		}

		override public bool SupportsProtocolId (string protocolId )
		{
            // Only the argument is upper-cased, so a match needs the stored ids to contain no
            // lower-case letters.
            protocolId = protocolId.ToUpper();
            bool bResult = (protocolId == CEMuxCommMain._HartIpProtocolId) 
                        || (protocolId == CEMuxCommMain._HartUdpProtocolId);

			return bResult; 
		}

        /// <summary>
        /// Builds a connect job from the connect request
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="Channel"></param>
        /// <param name="strInvokeId"></param>
        /// <param name="strProtocolId"></param>
        /// <param name="strXMLConnectRequest"></param>
        /// <returns></returns>
		override public CStdDriverConnectJob BuildJobFromXMLConnectRequest (	IFdtCommunicationEvents callback,
																			CWChannel Channel, 
																			string strInvokeId,
			 																string strProtocolId,
																			string strXMLConnectRequest ) 
		{

			// Returns null unless the request has a ConnectRequest element, a parsable port, an
			// ipAddress or address attribute and a valid shortAddress. The job keeps the caller's
			// strProtocolId; _protocolId is only updated as a side effect.
			CStdDriverConnectJob	Job = null;
			XmlElement				eConnectRequest = null;			
			XmlSeeker				XmlSeeker = null;	

			XmlSeeker	= new XmlSeeker (strXMLConnectRequest);
			eConnectRequest = XmlSeeker.SelectSingleNode (_ConnectRequestPath) as XmlElement;

			// The fallback matches a ConnectRequest child of FDT by local name only, whatever its
			// namespace.
			if (eConnectRequest == null)
			{
				// Try again to support 'FDT' as documentElement name
				XmlElement eFDT = XmlSeeker.SelectSingleNode (_FdtPath) as XmlElement;
				if (eFDT != null)
				{
					foreach (XmlNode node in eFDT.ChildNodes)
					{
						if ( node.LocalName == _ConnectRequestElement )
						{
							eConnectRequest = node as XmlElement;
							break;
						}
					}
				}
			}

			if (eConnectRequest != null)
			{	
				int nPort = -1;
				string strIpAddress = string.Empty;

				byte nShortAddress = 0;
				bool bShortAddressValid = false;

                byte[] longAddress = null;
                int shortGateway = 0;
                
				// Get port number
				if (eConnectRequest.HasAttribute(_PortAttribute))
				{
                    // A non-numeric or out-of-range port leaves nPort at -1, which blocks the job
                    // below.
                    try
                    {
                        nPort = Convert.ToInt32(eConnectRequest.Attributes[_PortAttribute].Value);
                    }
                    catch
                    {
                    }
				}

                // ipAddress wins when both address attributes are present.
                if (eConnectRequest.HasAttribute(_IpAddressAttribute))
                {
                    strIpAddress = eConnectRequest.Attributes[_IpAddressAttribute].Value;

                    _protocolId = CEMuxCommMain._HartIpProtocolId;
                }
                else if (eConnectRequest.HasAttribute(_UdpIpAddressAttribute))
                {
                    strIpAddress = eConnectRequest.Attributes[_UdpIpAddressAttribute].Value;

                    _protocolId = CEMuxCommMain._HartUdpProtocolId;
                }
				
                // no gateway
                shortGateway = 0;

				// Get attribute ShortAddress from FDT/ConnectRequest
				if (eConnectRequest.HasAttribute(_ShortAddressAttribute))
				{
                    try
                    {
                        // Decimal parse into a byte: "5" gives 5, while "300" or "x" throws and
                        // marks the short address invalid.
                        nShortAddress = Convert.ToByte(eConnectRequest.Attributes[_ShortAddressAttribute].Value.Trim(), 10);
                        bShortAddressValid = true;
                    }
                    catch
                    {
                        nShortAddress = 0;
                        bShortAddressValid = false;
                    }
				} 
				else
				{
					// Get attribute ShortAddress from FDT/ConnectRequest/ShortAddress
					eConnectRequest = XmlSeeker.SelectSingleNode (_ShortAddressPath) as XmlElement;
					if (eConnectRequest != null && eConnectRequest.HasAttribute(_ShortAddressAttribute))
					{
                        try
                        {
                            nShortAddress = Convert.ToByte(eConnectRequest.Attributes[_ShortAddressAttribute].Value.Trim(), 10);
                            bShortAddressValid = true;
                            _protocolId = CEMuxCommMain._HartIpProtocolId;
                        }
                        catch
                        {
                            nShortAddress = 0;
                            bShortAddressValid = false;
                        }
					}
				}
				
				// All three checks must pass. Example: port="1000" with ipAddress and
				// shortAddress="0" gives a job, while a missing port gives null. The connect
				// generator gets no long address, gateway 0, command 0 and 0 retries.
				if (nPort >= 0 && strIpAddress != "")
				{
					if (bShortAddressValid)
					{
						Job = new CStdDriverConnectJob (Channel,  callback,  strInvokeId, strProtocolId, strXMLConnectRequest );
                        Job.ProtocolGenerator = new CHARTUDPProtocolGenerator(strIpAddress, nPort, shortGateway, nShortAddress, longAddress, 0, 0);
					}
				}
			}

			return Job;
		}

        #region XMLConnectResponse
        /// <summary>
        /// Builds the message (string) which must be returned as a response to the last connect. 
        /// The method needs the job object (is filled by job child themself).
        /// </summary>
        /// <param name="bResult"></param>
        /// <param name="Job"></param>
        /// <returns></returns>
        override public string BuildXMLConnectResponseFromJob(bool bResult, CStdDriverConnectJob Job)
        {
            // A null job is logged and gives an empty string.
            string strResult = "";

            if (Job == null)
            {
                LogFail("BuildXMLConnectResponseFromJob", "invalid job");
            }
            else
            {
                strResult = BuildHART_XMLConnectResponseFromJob(bResult, Job);
            }

            return strResult;
        }

        private string BuildHART_XMLConnectResponseFromJob(bool bResult, CStdDriverConnectJob Job)
        {
            string szXmlDocument = "";

            // A job whose generator is not a CHARTUDPProtocolGenerator gives an empty string.
            CHARTUDPProtocolGenerator hartPG = Job.ProtocolGenerator as CHARTUDPProtocolGenerator;
            if (hartPG != null)
            {
                // On success, the frame holds the generator's preamble count, the master type as
                // "1" for primary master or "0" otherwise, the job's communication reference and
                // both addresses. On failure, the instance converter builds the negative response.
                if (bResult)
                {
                    // If a connection request to a hart field device is successful, we must return
                    // short address and long address. If a connection request to a hart gateway
                    // device is successful, we must return short address
                    szXmlDocument = CWHARTXMLConverter.BuildHARTConnectResponseFrame(
                        "",     // ESPTag
                        hartPG.PreambleCount.ToString(),
                        hartPG.MasterType == enumMasterType.PrimaryMaster ? "1":"0",
                        Job.CommRef,
                        hartPG.LongAddress,
                        hartPG.ShortAddress.ToString()
                        );

                }
                else
                {
                    szXmlDocument = _HARTXMLConverter.ConvertConnectResponse(false, Job);
                }
            }

            return szXmlDocument;
        }
        #endregion

        /// <summary>
        /// Builds the message (string) which must be returned as a response to the last disconnect. 
        /// The method needs the commRef only
        /// </summary>
        /// <param name="bResult"></param>
        /// <param name="Job"></param>
        /// <returns></returns>
        override public string BuildXMLDisconnectResponseFromJob (bool bResult, CStdDriverDisconnectJob Job) 
		{
			// Only the job's communication reference goes into the response.
			return CWHARTXMLConverter.BuildHARTDisconnectResponseFrame (Job.CommRef);
		}


		#region XMLDisconnectRequest
		/// <summary>
		/// Builds a disconnect job from the disconnect request
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="Channel"></param>
		/// <param name="strInvokeId"></param>
		/// <param name="strXMLDisconnectRequest"></param>
		/// <returns></returns>
		override public CStdDriverDisconnectJob BuildJobFromXMLDisconnectRequest (	IFdtCommunicationEvents callback,
																					CWChannel Channel, 
																					string strInvokeId,
																					string strXMLDisconnectRequest) 
		{
			// Returns a disconnect job holding the communicationReference attribute, or null
			// (logged) when the attribute is missing.
			CStdDriverDisconnectJob  Job = null;
			XmlSeeker			XmlSeeker = new XmlSeeker (strXMLDisconnectRequest);
			XmlNode				Node = null;
			string				strCommRef = "";
			
			Node = XmlSeeker.SelectSingleNode ("//x:FDT/x:DisconnectRequest/@communicationReference");
			if (Node == null)
			{
				LogFail("BuildJobFromXMLDisconnectRequest", "'communicationReference' attribute not found in XML document");
			}
			else 
			{
				strCommRef = Node.Value;
				Job = new CStdDriverDisconnectJob (Channel, callback, strInvokeId, strXMLDisconnectRequest);
				Job.CommRef = strCommRef;
			}

			return Job;
		}
		#endregion // XMLDisconnectRequest


		#region XMLDataExchange

		/// <summary>
		/// Extracts the CommunicationReferenz from the given XML raw data stream
		/// </summary>
		/// <param name="strXMLTransactionDoc"></param>
		/// <returns></returns>
		override public string GetCommRefInTransaction (string strXMLTransactionDoc) 
		{	
			string		strCommRef = "";	
			XmlSeeker	XmlSeeker = new XmlSeeker (strXMLTransactionDoc);

			// Returns an empty string when the attribute is absent.
			XmlNode Node = XmlSeeker.SelectSingleNode("//x:FDT/x:DataExchangeRequest/@communicationReference");
			if (Node != null) 
			{
				strCommRef = Node.InnerXml;
			}

			return strCommRef; 
		}


		/// <summary>
		/// Convert a XML transaction response
		/// </summary>
		/// <param name="TInfo"></param>
		/// <param name="enError"></param>
		/// <returns></returns>
		override public bool ConvertFailedTransactionResponse (BaseTransactionInfo TInfo, CWBaseDefinitions.COMMUNICATION_ERROR enError) 
		{
			// Always returns true. A null job, a missing generator or a non-HART generator is only
			// logged; HART jobs are converted by the shared HART converter.
			CStdDriverTransactionJob Job = (CStdDriverTransactionJob)TInfo; 


			if (Job == null)
			{
				LogFail ("BuildXMLTransactionResponseFromJob", "invalid job");
			}
			else if (Job.ProtocolGenerator == null)
			{
				LogFail ("BuildXMLTransactionResponseFromJob", String.Format ("invalid protocol generator ({0})", Job.ID));
			}
			else if (Job.ProtocolGenerator as CHARTUDPProtocolGenerator != null)
			{
				_HARTXMLConverter.ConvertFailedTransactionResponse(TInfo, enError);
			}
			else 
			{
				LogFail ("BuildXMLTransactionResponseFromJob", String.Format ("unexpected transaction job type (JobID={0}, type={1})", Job.ID, Job.ProtocolGenerator.ToString()));
			}

			return true;
		}


		/// <summary>
		/// Builds the transaction request from the commRef and the transaction job.
		/// The method needs the job object.
		/// </summary>
		/// <param name="strCommRef"></param>
		/// <param name="Job"></param>
		/// <returns></returns>
		override public string BuildXMLTransactionRequestFromJob (string strCommRef, CStdDriverTransactionJob Job) 
		{
			// No request XML is produced here; the result is always empty.
			return "";
		}




		/// <summary>
		/// Builds a transaction job from the transaction request
		/// </summary>
		/// <param name="Channel"></param>
		/// <param name="strInvokeId"></param>
		/// <param name="strXMLTransactionRequest"></param>
		/// <returns></returns>
		override public CStdDriverTransactionJob BuildJobFromXMLTransactionRequest ( CWChannel Channel,
																					 string strInvokeId,
																					string strXMLTransactionRequest ) 
		{
			return BuildJobFromHART_XMLTransactionRequest (Channel, strInvokeId, strXMLTransactionRequest);
		}

		private CStdDriverTransactionJob BuildJobFromHART_XMLTransactionRequest (CWChannel Channel, string strInvokeId, string strXMLTransactionRequest) 
		{
            // Returns null when communicationReference or commandNumber is missing, when the
            // command number does not parse, or when no connection matches the reference. Every
            // case except the last is logged.
            CStdDriverTransactionJob TransactionJob = null;
			byte nCommandNumber = 0;
			byte[] dataBytes = null;

			string strCommRef = "";

			XmlSeeker	XmlSeeker = new XmlSeeker (strXMLTransactionRequest);
			XmlNode Node = null;

            CEMuxCommUDP dtmComm = null;

            byte numberRetries = 0;

			Node = XmlSeeker.SelectSingleNode ("//x:FDT/x:DataExchangeRequest/@communicationReference");
			if (Node == null)
			{
				LogFail ("BuildJobFromHART_XMLTransactionRequest", "'communicationReference' attribute not found in XML document");
				
				return null;
			}
			
			strCommRef = Node.Value;
			
			Node = XmlSeeker.SelectSingleNode ("//x:FDT/x:DataExchangeRequest/@commandNumber");
			if (Node == null)
			{
				LogFail("BuildJobFromXMLTransactionRequest", "'commandNumber' attribute not found in XML document");
				return null;
			}
			
			try
			{
				string strCommandNumber = Node.Value.Trim();
				// An empty commandNumber means command 0; non-numeric text or a value outside 0 to
				// 255 throws and is logged.
				nCommandNumber = (strCommandNumber != string.Empty) ? Convert.ToByte(strCommandNumber, 10) : (byte)0x00;
			}
			catch (Exception ex)
			{
				LogException(ex, "CommandNumber converting");
				return null;
			}
			
			// Request data is optional; without byteArray the job is created with null data.
			Node = XmlSeeker.SelectSingleNode ("//x:FDT/x:DataExchangeRequest/fdt:CommunicationData/@byteArray");
			if (Node != null)
			{
                dataBytes = CWBaseDefinitions.BaseFunctions.ConvertStringToByteArray(Node.Value);
			}

            // The communication reference selects the CEMuxCommUDP connection through the comm
            // module's controller; its LongAddress is passed to the generator.
            dtmComm = ((CEMuxCommComm)_DTMModule.CommModule).CommController.GetCommUDP(strCommRef);

            if (dtmComm != null)
            {
                // Retry count comes from the DTM's BO module.
                numberRetries = ((CEMuxCommBO)_DTMModule.BOModule).NumberRetries;

                TransactionJob = new CStdDriverTransactionJob(Channel, dataBytes, new BaseContextInfo(strInvokeId, strCommRef));

                // Address and port are left empty and 0 here. The filter later supplies the Data,
                // DeviceStatus and CommandResponse that BuildHART_XMLTransactionResponseFromJob
                // reads.
                TransactionJob.ProtocolGenerator = new CHARTUDPProtocolGenerator(string.Empty, 0, 0, 0, dtmComm.LongAddress, nCommandNumber, numberRetries);
                TransactionJob.ProtocolFilter = new CHARTUDPProtocolFilter(_DTMModule.Tracer);
            }

			return TransactionJob;
		}


		/// <summary>
		/// Builds the transaction response from the commRef and the transaction job.
		/// The method needs the job object.
		/// </summary>
		/// <param name="strCommRef"></param>
		/// <param name="Job"></param>
		/// <returns></returns>
		override public string BuildXMLTransactionResponseFromJob (string strCommRef, CStdDriverTransactionJob Job) 
		{
			// A null job, or a missing or non-HART generator, is logged and gives an empty string.
			string strResult = "";
		
			if (Job == null)
			{
				LogFail ("BuildXMLTransactionResponseFromJob", "invalid job");
			}
			else if (Job.ProtocolGenerator == null)
			{
				LogFail ("BuildXMLTransactionResponseFromJob", String.Format ("invalid protocol generator ({0})", Job.ID));
			}
			else if (Job.ProtocolGenerator as CHARTUDPProtocolGenerator != null)
			{
				strResult = BuildHART_XMLTransactionResponseFromJob(strCommRef, Job);
			}
			else 
			{
				LogFail ("BuildXMLTransactionResponseFromJob", String.Format ("unexpected transaction job type (JobID={0}, type={1})", Job.ID, Job.ProtocolGenerator.ToString()));
			}

			return strResult;
		}

		private string BuildHART_XMLTransactionResponseFromJob (string strCommRef, CStdDriverTransactionJob Job) 
		{
			string strResult = "";

			// Only a FINISHED job produces a data-exchange frame; any other state gives a
			// communication error frame with error "failed".
			if (Job.JobState == enumJobState.FINISHED)
			{
				CHARTUDPProtocolGenerator hartPG = (CHARTUDPProtocolGenerator)Job.ProtocolGenerator;
				CHARTUDPProtocolFilter hartPF = (CHARTUDPProtocolFilter)Job.ProtocolFilter;

				if (hartPF != null)
				{
					// The command number comes from the generator; the data (converted to a string
					// by the base helper), device status and command response come from the
					// filter.
					strResult = CWHARTXMLConverter.BuildHARTDataExchangeResponseFrame(hartPG.CommandNumber.ToString(), 
                                                strCommRef, CWBaseDefinitions.BaseFunctions.ConvertByteArrayToString(hartPF.Data), 
                                                hartPF.DeviceStatus.ToString(), hartPF.CommandResponse.ToString());
				}
				else 
				{
					LogFail ("BuildHART_XMLTransactionResponseFromJob", String.Format ("invalid protocol filter ({0})", Job.ID));
				}
			}
			else
			{
				strResult = CWHARTXMLConverter.BuildHARTCommunicationErrorElementFrame(CWBaseDefinitions.COMMUNICATION_ERROR.failed, "", null, null);
			}

			return strResult;
		}
		#endregion // XMLHARTDataExchange
 

		#region XMLScanResponse
		/// <summary>
		/// Builds the scan response from the job object.
		/// </summary>
		/// <param name="Job"></param>
		/// <returns></returns>
		override public string BuildXMLScanResponseFromJob (CStdDriverScanJob Job) 
		{
            // Returns null; no scan response is built.
            return null;
        }
		#endregion // XMLHARTScanResponse
		#region Log-Functions
		private void LogFail (string strFunctionName, string strMsg) 
		{
			// Logging happens only when the comm module and its tracer exist; the message goes
			// both to the trace and to the comm module's error log.
			if (_DTMModule.CommModule != null && _DTMModule.CommModule.Tracer != null)
			{			
				_DTMModule.CommModule.Tracer.Trace(TRACE_MODULE.XML_CONVERTER, TRACE_LEVEL.NORMAL, "Error: " + strMsg );
				((CEMuxCommComm)_DTMModule.CommModule).Log(String.Format ( "{0}: {1}", strFunctionName, strMsg), CStdDriverComm.enumLogMessageType.CE_LOG_ERROR);
			}
		}

		private void LogException(System.Exception e, string strMsg)
		{
            // Same guard as LogFail; the full exception text is written to both trace and log.
            if (_DTMModule.CommModule != null && _DTMModule.CommModule.Tracer != null)
            {
                _DTMModule.CommModule.Tracer.Trace(TRACE_MODULE.XML_CONVERTER, TRACE_LEVEL.NORMAL, string.Format("Exception ({0}): {1}", strMsg, e.ToString()));
                ((CEMuxCommComm)_DTMModule.CommModule).Log(string.Format("Exception ({0}): {1}", strMsg, e.ToString()), CStdDriverComm.enumLogMessageType.CE_LOG_ERROR);
            }
		}
		#endregion



		#region Private Members
		private const string _FdtPath = "//x:FDT";
		private const string _ConnectRequestElement = "ConnectRequest";
		private const string _ConnectRequestPath = "//x:FDT/x:ConnectRequest";
		private const string _ShortAddressPath = "//x:FDT/x:ConnectRequest/x:ShortAddress";
		private const string _ShortAddressAttribute = "shortAddress";
        /// <summary>
        /// In a connect request, "address" marks a HART-UDP target and "ipAddress" a HART-IP
        /// target.
        /// </summary>
        private const string _UdpIpAddressAttribute = "address";
		private const string _IpAddressAttribute = "ipAddress";
		private const string _PortAttribute = "port";
		
		#endregion

	}
}
