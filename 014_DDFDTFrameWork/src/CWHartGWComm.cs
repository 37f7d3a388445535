using System;
using System.Xml;
using System.Text;
using System.Runtime.InteropServices;
using Jigfdt.Fdt100;
using CWGenericBase;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWBaseDefinitions;

namespace DDFDTFrameWork
{
	#region CWHartGWChannelConnectInfo
	[ComVisible(false)]
	internal class CWHartGWChannelConnectInfo : CWHartChannelConnectInfo    
	{
		#region constructors
		public CWHartGWChannelConnectInfo (IFdtCommunicationEvents callBack, string invokeId, string protocolId, string strConnectRequestDoc) : 
			base (callBack, invokeId, protocolId, strConnectRequestDoc)
		{}
		#endregion

		#region public
		/// <summary>Set the complete ExtendedDeviceType, 
		/// HART 7: only two byte normally, but aginst
		/// the HART 7 standard its possible that a device manufacer uses
		/// a larger number
		/// </summary>
		public int ExtendedDeviceTypeSet
		{
			set
			{
				// Example: 0x1234 gives DeviceTypeId 0x34 and ManufacturerId 0x12. Bits above 16
				// are dropped.
				DeviceTypeIdSet = (byte)(value&0xff);
				ManufacturerIdSet = (byte)((value>>8)&0xff);
			}
		}
		/// <summary>Set the complete HART device id</summary>
		///<remarks>
		/// normally there is only three byte
		/// this is checked to be not differnt from the manufacurer id or devicetype in HART 7
		/// but a device manufacer in theory could try to use a large number
		///</remarks>
		public uint DeviceIdSet
		{
			set
			{
				// Example: 0x0A0B0C gives LongAddress1 0x0A, LongAddress2 0x0B and LongAddress3
				// 0x0C. The top byte is dropped.
				LongAddress3Set = (byte)(value&0xff);
				LongAddress2Set = (byte)((value>>8)&0xff);
				LongAddress1Set = (byte)((value>>16)&0xff);
				LongAddressUsedSet = true;
			}
		}
		#endregion
	}
	#endregion

	#region CWHartGWChannelXmlConverter
	[ComVisible(false)]
	internal class CWHartGWChannelXmlConverter : CWHartChannelXmlConverter
	{
		/// <summary>the communication protocol class id we support here</summary>
		private string	_protocolId	= BaseFunctions.GetCategoryGUID(BUSCATEGORIES.BUS_HART);
		/// <summary>constructor to preset the auto protocol type</summary>
		/// <param name="protocolId">the protocol class id</param>
		internal CWHartGWChannelXmlConverter(string protocolId)
		{
			_protocolId = protocolId;
		}

		#region overrides
		/// <summary>Converter</summary>
		public override BaseTransactionInfo ConvertTransactionRequest(string strTransactionRequest)
		{
			// Any parse exception returns null. Missing attributes default to an empty reference,
			// no data and command 0.
			HARTTransactionInfo hret = null; 
			try
			{
				// <?xml version="1.0"?>
				//<FDT xmlns="x-schema:FDTHARTCommunicationSchema.xml">
				// <DataExchangeRequest communicationReference="cr5" commandNumber="0">
				//  <fdt:CommunicationData byteArray=""/>
				// </DataExchangeRequest>
				//</FDT>
				string		strCommunicationReference	= string.Empty;
				byte[]		bCommunicationData			= new byte[0];
				int			iCommandNumber				= 0;

				XmlSeeker seek = new XmlSeeker(strTransactionRequest);
				//Get communicationReference
				XmlNode	n = seek.SelectSingleNode ("//x:FDT/x:DataExchangeRequest/@communicationReference");
				if(null != n)
				{
					strCommunicationReference = n.Value;
				}

				//Get CommunicationData
				n = seek.SelectSingleNode ("//x:FDT/x:DataExchangeRequest/fdt:CommunicationData/@byteArray");
				if(null != n)
				{
					bCommunicationData = BaseFunctions.ConvertStringToByteArray (n.Value);
				}

				//Get CommandNumber
				n = seek.SelectSingleNode ("//x:FDT/x:DataExchangeRequest/@commandNumber");
				if(null != n)
				{
					iCommandNumber = Convert.ToInt32(n.Value);
				}
				
				// Each call gets a fresh lower-case GUID as its invoke id.
				hret = new HARTTransactionInfo(Guid.NewGuid().ToString().ToLower(), 
					strCommunicationReference, 
					iCommandNumber, 
					bCommunicationData);
			}
			catch(Exception)
			{
				//nothing here
				hret = null;
			}
			return hret;
		}

		/// <summary>Convert transaction response into xml format</summary>
		/// <param name="transactionInfo">the transactio info to convert</param>
		/// <returns>xml format of transaction response</returns>
		public override string ConvertTransactionResponse(BaseTransactionInfo transactionInfo)
		{
			StringBuilder  oBuilder = new StringBuilder();
			oBuilder.Append ("<?xml version=\"1.0\"?>");
			oBuilder.Append ("<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
			// A CommError of -1 means no error, so a DataExchangeResponse is built.
			if(((int)transactionInfo.CommError) == -1)
			{
				//if no error, its possible to code it here direct single doc like wanted
				HARTTransactionInfo hinfo = transactionInfo as HARTTransactionInfo;
				// A response that is not a HART transaction cannot be encoded here and is reported
				// as noConnection.
				if(null != hinfo)
				{
					oBuilder.Append ("<DataExchangeResponse ");
						oBuilder.Append (BuildHARTCommandNumberAttributeFrame (hinfo.Command.ToString()));
						oBuilder.Append (BuildHARTCommunicationReferenceAttributeFrame (transactionInfo.CommRef));
					oBuilder.Append (">\r\n" +
						"<fdt:CommunicationData byteArray=\"");
						//fill here the array
						if(null != hinfo.DataResponse)
						{
							oBuilder.Append (BaseFunctions.ConvertByteArrayToString(hinfo.DataResponse));			
						}
						oBuilder.Append ("\"/>\r\n");
						oBuilder.Append (BuildStatusElementFrame (hinfo.DeviceStatus.ToString (),
							              hinfo.CommandResponse.ToString ()));
					oBuilder.Append ("</DataExchangeResponse>");
				}
				else
				{
					//the host cant replay to the callback anymore 
					//so converting of this does not work
					oBuilder.Append ("<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\" />");
				}
			}
			else
			{
				oBuilder.Append ("<fdt:CommunicationError communicationError=\"");
				switch(transactionInfo.CommError)
				{
					case COMMUNICATION_ERROR.ABORTED:
						oBuilder.Append ("abort");
						break;
					case COMMUNICATION_ERROR.BUSY:
						oBuilder.Append ("busy");
						break;
					case COMMUNICATION_ERROR.COMMUNICATION_REFERENCE_INVALID:
						oBuilder.Append ("invalidCommunicationReference");
						break;
					case COMMUNICATION_ERROR.DEVICE_NOT_CONNECTED:
						oBuilder.Append ("noConnection");
						break;
					case COMMUNICATION_ERROR.NO_PARALLEL_SERVICES:
						oBuilder.Append ("noParallelServices");
						break;
					case COMMUNICATION_ERROR.NO_PENDING_REQUEST:
						oBuilder.Append ("noPendingRequest");
						break;
					case COMMUNICATION_ERROR.TIMEOUT:
						oBuilder.Append ("timeout");
						break;
					case COMMUNICATION_ERROR.DTM_SPECIFIC:
						oBuilder.Append ("dtmSpecific");
						break;
					// Any error value not listed above maps to dtmSpecific.
					default:
						oBuilder.Append ("dtmSpecific");
						break;
				}
				oBuilder.Append ("\" tag=\"\" />");
			}
			oBuilder.Append ("</FDT>");
			return oBuilder.ToString();
		}

		/// <summary>Reads the ProtocolId</summary>
		public override string ProtocolId
		{
			get
			{
				return _protocolId;
			}
		}

		/// <summary>Check supported protocol types</summary>
		public override Boolean SupportsProtocolId (string protocolId)
		{
			// The id is upper-cased before comparing. Both the CP and the HART category are
			// accepted, while ProtocolId reports only the id given to the constructor.
			protocolId = protocolId.ToUpper();
			bool bRet = (
				(protocolId == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.BUS_CP))||
				(protocolId == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.BUS_HART))
				);
			return bRet;
		}
		#endregion
	}
	#endregion
}
