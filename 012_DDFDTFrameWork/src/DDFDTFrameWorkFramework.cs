/*
 * Parses HART gateway transaction payloads into typed objects and runs a per-slot channel connect
 * sequence. CHARTCmdBase and CHARTCmdBaseRequest hold the shared valid and error state. Each
 * derived command constructor first lets the base check the transaction's communication status,
 * then checks that a payload is present and long enough, then decodes fixed byte offsets into
 * read-only properties. CChannelConnectHelper queues incoming connect requests. When the first
 * request arrives while it is idle, it sends command 84 for its slot through the comm module and
 * registers itself as the callback. The reply is decoded with CHARTCmd84, matching pending
 * requests receive an address, and every pending request is then accepted or refused before the
 * helper returns to idle.
 */
using System;
using System.Text;
using System.Collections;
using System.Threading;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWBaseDefinitions;
using CWGenericBase;
using SDKTYPELIBLib;
using Jigfdt.Fdt100;
using DeviceDriver;

namespace DDFDTFrameWork
{
	/// <summary>
	/// Common base for decoded HART responses. The constructor turns a failed transaction into an
	/// error message, and derived constructors parse only while ValidResponse is still true,
	/// reporting their own failures through SetErrorMsg.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTCmdBase : IDisposable
	{
		#region Construction, Destruction
		internal CHARTCmdBase(CWTracer tracer, HARTTransactionInfo hinfo, LabelPool labelPool)
		{
			m_Tracer = null;
			m_ErrorMsg = "";
			m_ValidResponse = true;
			m_LabelPool = null;

			this.m_Tracer = tracer;
			this.m_LabelPool = labelPool;

			// Any CommError other than TRANSACTION_RESPONSE marks the response invalid. The
			// message is the label pool's pre text, then the enum name of the error, then the post
			// text. labelPool is dereferenced only on this path.
			if (hinfo.CommError != COMMUNICATION_ERROR.TRANSACTION_RESPONSE)
			{
				this.m_ErrorMsg = this.m_LabelPool.Text(enumTLO.label_fw_communication_error_pre) + hinfo.CommError.ToString() + this.m_LabelPool.Text(enumTLO.label_fw_communication_error_post);
				this.m_ValidResponse = false;
			}
		}

		/// <summary>
		/// Calls Dispose(false) without checking m_Disposed; that path only releases the tracer
		/// reference.
		/// </summary>
		~CHARTCmdBase()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			// Interlocked.Exchange sets the flag to 1 and returns the previous value, so only the
			// first call, even across threads, reaches Dispose(true).
			if (System.Threading.Interlocked.Exchange(ref this.m_Disposed, 1) == 0)
			{
				if(Dispose(true) == true)
				{
					GC.SuppressFinalize(this);
				}
			}
		}

		/// <summary>
		/// Both branches return true here, so the tracer reference is always dropped. An override
		/// that returns false leaves the object on the finalization queue, because Dispose() then
		/// skips SuppressFinalize.
		/// </summary>
		protected virtual bool Dispose(bool disposing)
		{
			bool returnvalue = false;
			if(disposing == true)
			{
				returnvalue = true;
			}
			else
			{
				returnvalue = true;
			}

			if(returnvalue == true)
			{
				m_Tracer = null;
			}
			return returnvalue;
		}
		#endregion

		#region member access
		protected CWTracer Tracer
		{
			get
			{
				return this.m_Tracer;
			}
		}

		/// <summary>
		/// An empty string marks the object valid again and any other text marks it invalid, so
		/// derived constructors call this only to report a failure.
		/// </summary>
		protected void SetErrorMsg(string errormsg)
		{
			this.m_ErrorMsg = errormsg;
			this.m_ValidResponse = (errormsg == "");
		}
		#endregion

		#region public member access
		public bool ValidResponse
		{
			get
			{
				return this.m_ValidResponse;
			}
		}
		public string ErrorMsg
		{
			get
			{
				return this.m_ErrorMsg;
			}
		}
		#endregion

		#region private members
		/// <summary>
		/// Stays 0 until Dispose() runs, then becomes 1; it is an int so Interlocked.Exchange can
		/// swap it atomically.
		/// </summary>
		private int m_Disposed = 0;
		private CWTracer m_Tracer = null;
		private string m_ErrorMsg = "";
		private bool m_ValidResponse = true;
		#endregion

		#region protected fields
		/// <summary>
		/// Protected so derived constructors can fetch localized error texts for their own
		/// validation failures.
		/// </summary>
		protected LabelPool m_LabelPool = null;
		#endregion
	}

	/// <summary>
	/// Decodes identity bytes of a command 0 response. The three ids stay -1 when the transaction
	/// failed or the payload is missing or too short, so -1 tells callers that nothing was read.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTCmd0 : CHARTCmdBase
	{
		#region Construction, Destruction
		internal CHARTCmd0(CWTracer tracer, HARTTransactionInfo hinfo, LabelPool labelPool) : base(tracer, hinfo, labelPool)
		{
			this.m_ManufacturerId = -1;
			this.m_DeviceTypeId = -1;
			this.m_DeviceRevison = -1;

			if(this.ValidResponse == true)
			{
				#region data response exists ?
				if(hinfo.DataResponse == null)
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_no_data_response));
					return;
				}
				#endregion

				#region length OK ?
				// A payload must have at least 9 bytes to pass this check.
				if(hinfo.DataResponse.Length <= 8)
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_invalid_response_length));
					return;
				}
				#endregion

				// Bytes 1, 2 and 5 are copied unchanged. Each lies in 0..255, so the -1 default
				// cannot collide with a decoded value.
				this.m_ManufacturerId = hinfo.DataResponse[1];
				this.m_DeviceTypeId = hinfo.DataResponse[2];
				this.m_DeviceRevison = hinfo.DataResponse[5];
			}
		}
		#endregion

		#region public member access
		public int ManufacturerId
		{
			get
			{
				return this.m_ManufacturerId;
			}
		}
		public int DeviceTypeId
		{
			get
			{
				return this.m_DeviceTypeId;
			}
		}
		public int DeviceRevison
		{
			get
			{
				return this.m_DeviceRevison;
			}
		}
		#endregion

		#region private members
		private int m_ManufacturerId = -1;
		private int m_DeviceTypeId = -1;
		private int m_DeviceRevison = -1;
		#endregion
	}


	#region class CHARTCmd74 : CHARTCmdBase
	/// <summary>
	/// Decodes gateway I/O capacity from a command 74 response. All fields stay 0 when validation
	/// fails, so 0 can also mean not decoded.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTCmd74 : CHARTCmdBase
	{
		#region Construction, Destruction
		internal CHARTCmd74(CWTracer tracer, HARTTransactionInfo hinfo, LabelPool labelPool) : base(tracer, hinfo, labelPool)
		{
			this.m_MaxIOCards = 0;
			this.m_MaxChannelsPerIOCard = 0;
			this.m_MaxDevicesPerChannel = 0;
			this.m_NumberDevicesDetected = 0;
			this.m_MaxDelayedResponsQueues = 0;
			this.m_MasterMode = 0;
			this.m_RetryCount = 0;

			if(this.ValidResponse == true)
			{

				// Scratch buffer used to reorder the two bytes of a big-endian field before
				// BitConverter reads it.
				byte[] conv = new byte[2];

				#region data response exists ?
				if(hinfo.DataResponse == null)
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_no_data_response));
					return;
				}
				#endregion

				#region length OK ?
				// At least 8 bytes are required; the highest index read below is 6.
				if(hinfo.DataResponse.Length < 8)
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_invalid_response_length));
					return;
				}
				#endregion

				this.m_MaxIOCards = hinfo.DataResponse[0]; 
				this.m_MaxChannelsPerIOCard = hinfo.DataResponse[1]; 
				this.m_MaxDevicesPerChannel = hinfo.DataResponse[2]; 

				// BitConverter uses host byte order, so on a little-endian host this swap decodes
				// bytes 3 and 4 as big-endian; for example 0x01, 0x02 gives 258.
				conv[0] = hinfo.DataResponse[4];
				conv[1] = hinfo.DataResponse[3];
				this.m_NumberDevicesDetected = BitConverter.ToUInt16(conv, 0);

				this.m_MaxDelayedResponsQueues = hinfo.DataResponse[6]; 
				this.m_MasterMode = hinfo.DataResponse[6]; 
				this.m_RetryCount = hinfo.DataResponse[6]; 
			}
		}
		#endregion

		#region public member access
		public int MaxIOCards
		{
			get
			{
				return this.m_MaxIOCards;
			}
		}
		public int MaxChannelsPerIOCard
		{
			get
			{
				return this.m_MaxChannelsPerIOCard;
			}
		}
		public int MaxDevicesPerChannel
		{
			get
			{
				return this.m_MaxDevicesPerChannel;
			}
		}
		public int NumberDevicesDetected
		{
			get
			{
				return this.m_NumberDevicesDetected;
			}
		}
	
		public int MaxDelayedResponsQueues
		{
			get
			{
				return this.m_MaxDelayedResponsQueues;
			}
		}
		public int MasterMode
		{
			get
			{
				return this.m_MasterMode;
			}
		}
		public int RetryCount
		{
			get
			{
				return this.m_RetryCount;
			}
		}
		#endregion

		#region private members
		private int m_MaxIOCards = 0;
		private int m_MaxChannelsPerIOCard = 0;
		private int m_MaxDevicesPerChannel = 0;
		private int m_NumberDevicesDetected = 0;
		private int m_MaxDelayedResponsQueues = 0;
		private int m_MasterMode = 0;
		private int m_RetryCount = 0;
		#endregion
	}
	#endregion

	#region class CHARTCmd77 : CHARTCmdBase
	/// <summary>
	/// Decodes a command 77 response that wraps a device reply. It yields the gateway I/O card and
	/// channel, a 5-byte embedded address, and the embedded command's response code, device status
	/// and data bytes.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTCmd77 : CHARTCmdBase
	{
		#region Construction, Destruction
		internal CHARTCmd77(CWTracer tracer, HARTTransactionInfo hinfo, LabelPool labelPool) : base(tracer, hinfo, labelPool)
		{
			this.m_IOCard = 0;
			this.m_Channel = 0;
			this.m_EmbeddedAddress = null;
			this.m_EmbeddedCommand = 0;
			this.m_EmbeddedResponseData = null;
			this.m_EmbeddedDeviceStatus = 0;
			this.m_EmbeddedCommandResponse = 0;

			if(this.ValidResponse == true)
			{
				#region data response exists ?
				if(hinfo.DataResponse == null)
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_no_data_response));
					return;
				}
				#endregion

				#region length OK ?
				if(hinfo.DataResponse.Length < 6)
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_invalid_response_length));
					return;
				}	
				#endregion

				#region length OK ?
				// Ten bytes cover every fixed field up to the embedded byte count at index 9.
				if(hinfo.DataResponse.Length < 10)
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_invalid_response_length));
					return;
				}	
				#endregion

				#region length of embedded response data OK ?
				// Byte 9 counts the response code, device status and data that follow it. It must
				// therefore be at least 2, and the payload must hold all of those bytes; a count
				// of 4, for example, needs 14 bytes.
				if(hinfo.DataResponse[9] < 2 || hinfo.DataResponse.Length < 10 + hinfo.DataResponse[9])
				{
					this.SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_invalid_response_length));
					return;
				}	
				#endregion


				// The address comes from indices 3 to 7; index 2 is not decoded.
				this.m_EmbeddedAddress = new byte[5] ;
				this.m_EmbeddedAddress[0] = hinfo.DataResponse[3] ; 
				this.m_EmbeddedAddress[1] = hinfo.DataResponse[4] ; 
				this.m_EmbeddedAddress[2] = hinfo.DataResponse[5] ; 
				this.m_EmbeddedAddress[3] = hinfo.DataResponse[6] ; 
				this.m_EmbeddedAddress[4] = hinfo.DataResponse[7] ; 

				this.m_IOCard = hinfo.DataResponse[0];
				this.m_Channel = hinfo.DataResponse[1];
				// With the 5-byte address this is index 8. The reads that follow use index 9
				// (count), 10 (response code), 11 (status) and data from 12 onward.
				this.m_EmbeddedCommand = hinfo.DataResponse[3+this.m_EmbeddedAddress.Length] ; 

				// Data length is the count minus the two status bytes. A count of 4 gives 2 data
				// bytes copied from indices 12 and 13, and a count of 2 gives an empty array.
				this.m_EmbeddedResponseData = new byte[hinfo.DataResponse[4+this.m_EmbeddedAddress.Length] - 2] ;
				this.m_EmbeddedCommandResponse = hinfo.DataResponse[5+this.m_EmbeddedAddress.Length] ; 
				this.m_EmbeddedDeviceStatus = hinfo.DataResponse[6+this.m_EmbeddedAddress.Length] ; 

				for(int i=0; i<this.m_EmbeddedResponseData.Length; i++)
				{
					this.m_EmbeddedResponseData[i] = hinfo.DataResponse[7+this.m_EmbeddedAddress.Length+i] ; 
				}
			}
		}
		#endregion

		#region public member access
		public byte IOCard
		{
			get
			{
				return this.m_IOCard;
			}
		}
		public byte Channel
		{
			get
			{
				return this.m_Channel;
			}
		}
		public byte[] EmbeddedAddress
		{
			get
			{
				return this.m_EmbeddedAddress;
			}
		}
		public byte EmbeddedCommand
		{
			get
			{
				return this.m_EmbeddedCommand;
			}
		}
		public byte[] EmbeddedResponseData
		{
			get
			{
				return this.m_EmbeddedResponseData;
			}
		}
		public byte EmbeddedDeviceStatus
		{
			get
			{
				return this.m_EmbeddedDeviceStatus;
			}
		}
		public byte EmbeddedCommandResponse
		{
			get
			{
				return this.m_EmbeddedCommandResponse;
			}
		}
		#endregion

		#region private members
		private byte m_IOCard = 0;
		private byte m_Channel = 0;
		private byte[] m_EmbeddedAddress = null;
		private byte m_EmbeddedCommand = 0;
		private byte[] m_EmbeddedResponseData = null;
		private byte m_EmbeddedDeviceStatus = 0;
		private byte m_EmbeddedCommandResponse = 0;
		#endregion
	}
	#endregion
	#region class CHARTCmdBaseRequest

	#region class CHARTCmdBaseRequest : IDisposable
	/// <summary>
	/// Request-side counterpart of CHARTCmdBase with the same dispose and error rules, reporting
	/// ValidRequest instead. It does no payload checks of its own, so derived constructors perform
	/// all validation.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTCmdBaseRequest : IDisposable
	{
		#region Construction, Destruction
		internal CHARTCmdBaseRequest(CWTracer tracer, HARTTransactionInfo hinfo)
		{
			m_Disposed = 0;
			m_Tracer = null;
			m_ErrorMsg = "";
			m_ValidRequest = true;

			m_Tracer = tracer;

		}

		~CHARTCmdBaseRequest()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				if(Dispose(true) == true)
				{
					GC.SuppressFinalize(this);
				}
			}
		}

		protected virtual bool Dispose(bool disposing)
		{
			bool returnvalue = false;
			if(disposing == true)
			{
				returnvalue = true;
			}
			else
			{
				returnvalue = true;
			}

			if(returnvalue == true)
			{
				m_Tracer = null;
			}
			return returnvalue;
		}
		#endregion

		#region member access
		protected CWTracer Tracer
		{
			get
			{
				return this.m_Tracer;
			}
		}

		/// <summary>
		/// An empty string keeps or restores ValidRequest as true; any other text makes it false.
		/// </summary>
		protected void SetErrorMsg(string errormsg)
		{
			this.m_ErrorMsg = errormsg;
			this.m_ValidRequest = (errormsg == "");
		}
		#endregion

		#region public member access
		public bool ValidRequest
		{
			get
			{
				return this.m_ValidRequest;
			}
		}
		public string ErrorMsg
		{
			get
			{
				return this.m_ErrorMsg;
			}
		}
		#endregion

		#region private members
		private int m_Disposed = 0;
		private CWTracer m_Tracer = null;
		private string m_ErrorMsg = "";
		private bool m_ValidRequest = true;
		#endregion
	}
	#endregion

	/// <summary>
	/// Decodes an outgoing command 77 payload into I/O card, channel, preamble count, embedded
	/// address, embedded command and its request data.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTCmd77Request : CHARTCmdBaseRequest
	{
		#region Construction, Destruction
		internal CHARTCmd77Request(CWTracer tracer, HARTTransactionInfo hinfo, LabelPool labelPool) : base(tracer, hinfo)
		{
			m_IOCard = 0;
			m_Channel = 0;
			m_EmbeddedAddress = null;
			m_EmbeddedCommand = 0;
			m_EmbeddedRequestData = null;
			m_PreambleCount = 0;

			if (ValidRequest == true)
			{

				#region data request exists ?
				if (hinfo.DataRequest == null)
				{
					SetErrorMsg(labelPool.Text(enumTLO.label_fw_no_data_request));
					return;
				}
				#endregion

				#region length OK ?
				if (hinfo.DataRequest.Length < 6)
				{
					SetErrorMsg(labelPool.Text(enumTLO.label_fw_invalid_request_length));
					return;
				}
				#endregion

				// Bit 0x80 of byte 3 selects a 5-byte address in bytes 4 to 8. Otherwise a 1-byte
				// address is taken from byte 4, and every later offset shifts with the address
				// length.
				if ((hinfo.DataRequest[3] & 0x80) == 0x80)
				{

					#region length OK ?
					if (hinfo.DataRequest.Length < 11)
					{
						SetErrorMsg(labelPool.Text(enumTLO.label_fw_invalid_request_length));
						return;
					}
					#endregion

					#region length of embedded request data OK ?
					// In the long-address layout, byte 10 is the embedded data count; a count of
					// 3, for example, needs 14 bytes and copies bytes 11 to 13.
					if (hinfo.DataRequest.Length < 11 + hinfo.DataRequest[10])
					{
						SetErrorMsg(labelPool.Text(enumTLO.label_fw_invalid_request_length));
						return;
					}
					#endregion


					m_EmbeddedAddress = new byte[5];
					m_EmbeddedAddress[0] = hinfo.DataRequest[4];
					m_EmbeddedAddress[1] = hinfo.DataRequest[5];
					m_EmbeddedAddress[2] = hinfo.DataRequest[6];
					m_EmbeddedAddress[3] = hinfo.DataRequest[7];
					m_EmbeddedAddress[4] = hinfo.DataRequest[8];
				}
				else
				{
					m_EmbeddedAddress = new byte[1];
					m_EmbeddedAddress[0] = hinfo.DataRequest[4];
				}

				m_IOCard = hinfo.DataRequest[0];
				m_Channel = hinfo.DataRequest[1];
				m_PreambleCount = hinfo.DataRequest[2];
				// The command sits right after the address, at index 9 in the long form and index
				// 5 in the short form. The count follows it, and the data follows the count.
				m_EmbeddedCommand = hinfo.DataRequest[4 + m_EmbeddedAddress.Length];

				// The array length comes straight from the count byte, so a count of 0 yields an
				// empty array rather than null.
				m_EmbeddedRequestData = new byte[hinfo.DataRequest[5 + m_EmbeddedAddress.Length]];
				for (int i = 0; i < m_EmbeddedRequestData.Length; i++)
				{
					m_EmbeddedRequestData[i] = hinfo.DataRequest[6 + m_EmbeddedAddress.Length + i];
				}
			}
		}
		#endregion

		#region public member access
		public byte IOCard
		{
			get
			{
				return m_IOCard;
			}
		}
		public byte Channel
		{
			get
			{
				return m_Channel;
			}
		}
		public byte[] EmbeddedAddress
		{
			get
			{
				return m_EmbeddedAddress;
			}
		}
		public byte EmbeddedCommand
		{
			get
			{
				return m_EmbeddedCommand;
			}
		}
		public byte[] EmbeddedRequestData
		{
			get
			{
				return this.m_EmbeddedRequestData;
			}
		}
		public byte PreambleCount
		{
			get
			{
				return this.m_PreambleCount;
			}
		}
		#endregion

		#region private members
		private byte m_IOCard = 0;
		private byte m_Channel = 0;
		private byte[] m_EmbeddedAddress = null;
		private byte m_EmbeddedCommand = 0;
		private byte[] m_EmbeddedRequestData = null;
		private byte m_PreambleCount = 0;
		#endregion
	}
	#endregion


	#region class CHARTCmd84 : CHARTCmdBase
	/// <summary>
	/// Decodes one sub-device entry of a command 84 response. Multi-byte fields arrive big-endian
	/// and are reordered into a buffer before BitConverter reads them.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CHARTCmd84 : CHARTCmdBase
	{
		#region Construction, Destruction
		internal CHARTCmd84(CWTracer tracer, HARTTransactionInfo hinfo, LabelPool labelPool) : base(tracer, hinfo, labelPool)
		{
			this.m_SubDeviceIndex = 0;
			this.m_IOCard = 0;
			this.m_Channel = 0;
			this.m_ManufacturerId = 0;
			this.m_ExpandedDeviceTypeCode = 0;
			this.m_DeviceID = 0;
			this.m_UniversalCommandRevision = 0;
			this.m_LongTag = "";
			this.m_LongAddress = null;

			if(this.ValidResponse == true)
			{
				byte[] conv = new byte[2];
				int offset = 0;
				#region data response exists ?
				if(hinfo.DataResponse == null)
				{
					SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_no_data_response));
					return;
				}
				#endregion

				#region length OK ?
				// Thirteen bytes cover the fixed fields at indices 0 to 11 plus at least one tag
				// byte at index 12.
				if(hinfo.DataResponse.Length < 13)
				{
					SetErrorMsg(this.m_LabelPool.Text(enumTLO.label_fw_invalid_response_length));
					return;
				}
				#endregion

				// Index 0 is the high byte, so 0x00, 0x05 gives 5 on a little-endian host.
				conv[0] = hinfo.DataResponse[1];
				conv[1] = hinfo.DataResponse[0];
				this.m_SubDeviceIndex = BitConverter.ToUInt16(conv, 0);

				this.m_IOCard = hinfo.DataResponse[2];
				this.m_Channel = hinfo.DataResponse[3];

				conv[0] = hinfo.DataResponse[5];
				conv[1] = hinfo.DataResponse[4];
				this.m_ManufacturerId = BitConverter.ToUInt16(conv, 0);

				conv[0] = hinfo.DataResponse[7];
				conv[1] = hinfo.DataResponse[6];
				this.m_ExpandedDeviceTypeCode = BitConverter.ToUInt16(conv, 0);

				conv = new byte[4];
				conv[0] = 0;
				conv[1] = hinfo.DataResponse[10];
				conv[2] = hinfo.DataResponse[9];
				conv[3] = hinfo.DataResponse[8];
				this.m_DeviceID = BitConverter.ToUInt32(conv, 0);

				this.m_UniversalCommandRevision = hinfo.DataResponse[11];
				// Every byte from index 12 to the end is decoded with code page 1252 to form the
				// tag.
				this.m_LongTag = System.Text.Encoding.GetEncoding("windows-1252").GetString(hinfo.DataResponse, 12, hinfo.DataResponse.Length - 12);

				// Cuts the tag at the first NUL. A NUL in the first position gives an empty tag,
				// and no NUL keeps the whole decoded text.
				offset = this.m_LongTag.IndexOf("\0");
				if (offset > 0)
				{
					this.m_LongTag = this.m_LongTag.Substring(0, offset);
				}
				else
				{
					if (offset == 0)
					{
						this.m_LongTag = "";
					}
				}
				// TrimEnd with an empty character array removes trailing white space.
				this.m_LongTag = this.m_LongTag.TrimEnd(new char[] { });

				// The long address is the five raw bytes at indices 6 to 10, the same bytes that
				// ExpandedDeviceTypeCode and DeviceID are decoded from.
				this.m_LongAddress = new byte[5];
				for (int i = 0; i < 5; i++)
				{
					this.m_LongAddress[i] = hinfo.DataResponse[6 + i];
				}
			}
		}
		#endregion

		#region public member access
		public ushort SubDeviceIndex
		{
			get
			{
				return this.m_SubDeviceIndex;
			}
		}
		public byte IOCard
		{
			get
			{
				return this.m_IOCard;
			}
		}
		public byte Channel
		{
			get
			{
				return this.m_Channel;
			}
		}
		public ushort ManufacturerId
		{
			get
			{
				return this.m_ManufacturerId;
			}
		}
		public ushort ExpandedDeviceTypeCode
		{
			get
			{
				return this.m_ExpandedDeviceTypeCode;
			}
		}
		public uint DeviceID
		{
			get
			{
				return this.m_DeviceID;
			}
		}
		public byte UniversalCommandRevision
		{
			get
			{
				return this.m_UniversalCommandRevision;
			}
		}
		public string LongTag
		{
			get
			{
				return this.m_LongTag;
			}
		}
		public byte[] LongAddress
		{
			get
			{
				return this.m_LongAddress;
			}
		}
		#endregion

		#region private members
		private ushort m_SubDeviceIndex = 0; 
		private byte m_IOCard = 0; 
		private byte m_Channel = 0; 
		private ushort m_ManufacturerId = 0; 
		private ushort m_ExpandedDeviceTypeCode = 0; 
		private uint m_DeviceID = 0; 
		private byte m_UniversalCommandRevision = 0;
		private string m_LongTag = "";
		private byte[] m_LongAddress = null;
		#endregion
	}
	#endregion


	#region class CChannelConnectHelper : IDisposable
	/// <summary>
	/// Handles connect requests for one slot one search at a time. While the helper is idle, the
	/// first queued request starts a command 84 search, and that search's reply settles every
	/// request queued in the meantime. The pending list is locked whenever it is copied or changed;
	/// m_State is not locked.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CChannelConnectHelper : IDisposable, ITransactionCallback
	{
		#region nested type definitions
		/// <summary>
		/// Idle means no search transaction is outstanding. DeviceSearch means a command 84
		/// transaction was queued and its reply is awaited.
		/// </summary>
		private enum enumConnectHelperState
		{
			Idle,
			DeviceSearch
		};
		#endregion

		#region Construction, Destruction
		internal CChannelConnectHelper(CDDFDTFrameworkChannel channel, int slotId)
		{
			// Tracer and comm module are taken from the channel. m_Comm is null if the channel's
			// comm module is not a DDFDTFrameWorkComm.
			this.m_Tracer = channel.DTMModule.Tracer;
			this.m_Channel = channel;
			this.m_Comm = channel.CommModule as DDFDTFrameWorkComm;
			this.m_PendingConnectRequests = new ArrayList();
			this.m_SubDeviceList = new ArrayList();
			this.m_slotId = slotId;
		}
		~CChannelConnectHelper()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			if (System.Threading.Interlocked.Exchange(ref this.m_Disposed, 1) == 0)
			{
				if(Dispose(true) == true)
				{
					GC.SuppressFinalize(this);
				}
			}
		}
		/// <summary>
		/// The disposing path also empties both lists and drops the label pool. Both paths then
		/// release all references and reset the slot id.
		/// </summary>
		protected virtual bool Dispose(bool disposing)
		{
			bool returnvalue = false;
			if(disposing == true)
			{
				returnvalue = true;

				if(this.m_PendingConnectRequests != null)
				{
					this.m_PendingConnectRequests.Clear();
				}
				if(this.m_SubDeviceList != null)
				{
					this.m_SubDeviceList.Clear();
				}
				this.m_LabelPool = null;
			}
			else
			{
				returnvalue = true;
			}

			if(returnvalue == true)
			{
				this.m_Tracer = null;
				this.m_Channel = null;
				this.m_Comm = null;
				this.m_PendingConnectRequests = null;
				this.m_SubDeviceList = null;
				this.m_slotId = 0;
			}
			return returnvalue;
		}

		/// <summary>
		/// The label pool is needed when a command 84 reply has to be reported as invalid, so it
		/// should be set before any search starts.
		/// </summary>
		public void SetLabelPool(LabelPool labelPool)
		{
			this.m_LabelPool = labelPool;
		}

		/// <summary>
		/// Starts a search only when exactly one request is pending and the helper is idle. Any
		/// other case, such as several pending requests or a call during a running search, sets the
		/// state to Idle directly, skipping the reset that SetState performs, and refuses
		/// everything pending.
		/// </summary>
		private void ReadEntry()
		{
			try
			{
				this.Tracer.TraceIn();

				if( (this.m_PendingConnectRequests.Count == 1) && (this.m_State == enumConnectHelperState.Idle) )
				{
					byte[] request = new byte[2];
					byte[] slotBytes = null;

					SetState(enumConnectHelperState.DeviceSearch);
					this.m_ListNumberDevices = 32767;

					// The slot id is written big-endian into the 2-byte request, so on a
					// little-endian host slot 3 becomes 0x00, 0x03. The ushort cast keeps only the
					// low 16 bits.
					slotBytes = BitConverter.GetBytes((ushort)this.m_slotId);
					request[0] = slotBytes[1];
					request[1] = slotBytes[0];

					// Passing this registers the helper as the callback, so the reply arrives in
					// OnTransactionResponse. If the comm module rejects the transaction, the
					// helper returns to idle and refuses the queued request.
					if (m_Comm.HARTAddTransaction(84, request, this) == false)
					{
						SetState(enumConnectHelperState.Idle);
						RefuseAllPendingConnectRequests();
					}
				}
				else
				{
					this.m_State = enumConnectHelperState.Idle;
					RefuseAllPendingConnectRequests();
				}
				this.Tracer.TraceOut();
			}
			catch(System.Exception excp)
			{
				this.Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, excp);
			}
		}

		/// <summary>
		/// Copies the pending items and clears the list under the lock, then refuses them after
		/// releasing it, so channel calls never run while the lock is held.
		/// </summary>
		private void RefuseAllPendingConnectRequests()
		{
			try
			{
				this.Tracer.TraceIn();

				ArrayList refuselist = null;

				lock(m_PendingConnectRequests.SyncRoot)
				{
					refuselist = new ArrayList();
					for(int i=0; i<this.m_PendingConnectRequests.Count; i++)
					{
						CChannelConnectHelperDataItem dataitem     = this.m_PendingConnectRequests[i] as CChannelConnectHelperDataItem;
						refuselist.Add(dataitem);
					}
					this.m_PendingConnectRequests.Clear();
				}
				for(int i=0; i<refuselist.Count; i++)
				{
					CChannelConnectHelperDataItem dataitem = refuselist[i] as CChannelConnectHelperDataItem;
					this.m_Channel.RefuseConnectRequest(dataitem.ConnectInfo);
				}

				this.Tracer.TraceOut();
			}
			catch(System.Exception excp)
			{
				this.Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, excp);
			}
		}
		/// <summary>
		/// Entering Idle resets the list index and replaces the sub-device list with a new empty
		/// one; entering DeviceSearch changes only the state.
		/// </summary>
		private void SetState(enumConnectHelperState state)
		{
			this.m_State = state;
			switch(this.m_State)
			{
				case enumConnectHelperState.Idle:
					m_CurrentListIndex = -1;
					m_SubDeviceList = new ArrayList();
					break;
			}
		}

		#endregion

		#region member access
		private CWTracer Tracer
		{
			get
			{
				return this.m_Tracer;
			}
		}
		#endregion

		#region public member access
		/// <summary>
		/// Stores m_CurrentListIndex in the new item before queueing it. If the helper is idle,
		/// ReadEntry runs on the caller's thread; otherwise the request waits for the running
		/// search's reply.
		/// </summary>
		public void AddConnectRequest(CWHARTGWChannelConnectInfo cinfo)
		{
			try
			{
				this.Tracer.TraceIn();

				CChannelConnectHelperDataItem dataitem = null;
				dataitem                               = new CChannelConnectHelperDataItem(cinfo, m_CurrentListIndex);

				lock(this.m_PendingConnectRequests.SyncRoot)
				{
					this.m_PendingConnectRequests.Add(dataitem);
				}
				
				if(this.m_State == enumConnectHelperState.Idle)
				{
					this.ReadEntry();
				}

				this.Tracer.TraceOut();
			}
			catch(System.Exception excp)
			{
				this.Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, excp);
			}
		}
		#endregion

		#region ITransactionCallback Members
		void ITransactionCallback.OnTransactionBlockStateChange(TransactionBlock TBlock, TBLOCK_STATE blockState)
		{

		}

		/// <summary>
		/// Handles command 84 replies only. A failed transaction, another command number, a reply
		/// arriving while not searching, or an invalid payload all end with a return to idle and
		/// refusal of every pending request.
		/// </summary>
		void ITransactionCallback.OnTransactionResponse(BaseTransactionInfo TInfo)
		{
			try
			{
				this.Tracer.TraceIn();

				bool gotoerror = false;
				HARTTransactionInfo hinfo = TInfo as HARTTransactionInfo;
                
				#region transaction status OK ?
				if(hinfo.CommError != COMMUNICATION_ERROR.TRANSACTION_RESPONSE)
				{
					gotoerror = true;
				}
				#endregion 
				else
				{
					CHARTCmd84 cmd84 = null;
					switch(hinfo.Command)
					{

						#region -case 84:-------------------------------------------------------
						case 84:
							#region DeviceSearch State
							gotoerror = (this.m_State != enumConnectHelperState.DeviceSearch);
							if(gotoerror == false)
							{
								cmd84 = new CHARTCmd84(this.Tracer, hinfo, this.m_LabelPool);

								gotoerror = (cmd84.ValidResponse == false);
								if(gotoerror == false)
								{
									// Each valid reply adds one sub-device built from the decoded
									// card, channel, long address and tag.
									CChannelSubDevice newsubdevice = new CChannelSubDevice(cmd84.Channel, cmd84.IOCard, cmd84.LongAddress, cmd84.LongTag);
									this.m_SubDeviceList.Add(newsubdevice);

									#region set the device address to connect requests with same long tag
									// Pending requests that have no long address but name the same
									// tag receive this sub-device's card, channel and address.
									// Matches are collected under the lock and updated after it is
									// released.
									if (cmd84.LongTag != "")
									{
										ArrayList longTagConnects = null;
										CChannelConnectHelperDataItem dataItem = null;

										lock (m_PendingConnectRequests.SyncRoot)
										{
											longTagConnects = new ArrayList();
											for (int i = 0; i < this.m_PendingConnectRequests.Count; i++)
											{
												dataItem = this.m_PendingConnectRequests[i] as CChannelConnectHelperDataItem;
												if (dataItem.ConnectInfo.DeviceLongAddress == null && dataItem.ConnectInfo.LongTag == cmd84.LongTag)
												{
													longTagConnects.Add(dataItem);
												}
											}
										}

										for (int i = 0; i < longTagConnects.Count; i++)
										{
											dataItem = longTagConnects[i] as CChannelConnectHelperDataItem;
											dataItem.ConnectInfo.SetIOCardAndChannel(cmd84.IOCard, cmd84.Channel, cmd84.LongAddress);
										}
									}
									#endregion
								}

								// On an invalid payload, ReadEntry runs while the state is still
								// DeviceSearch, so it refuses all pending requests; the block
								// after the switch then sets Idle through SetState.
								if(gotoerror == true)
								{
									this.ReadEntry();
								}
								else
								{
									// Snapshots and empties the queue in one locked step, so
									// requests added after this point are not settled by this
									// reply.
									CChannelConnectHelperDataItem[] items = null;
									lock(this.m_PendingConnectRequests.SyncRoot)
									{
										items = this.m_PendingConnectRequests.ToArray(typeof(CChannelConnectHelperDataItem)) as CChannelConnectHelperDataItem[];
										this.m_PendingConnectRequests.Clear();
									}
									foreach(CChannelConnectHelperDataItem item in items)
									{
                                        // Requests that still lack a long address after tag
                                        // matching are refused. The rest receive the current
                                        // sub-device list and are accepted.
                                        if (item.ConnectInfo.DeviceLongAddress == null)
                                        {
                                            this.m_Channel.RefuseConnectRequest(item.ConnectInfo);                                            
                                        }
                                        else
                                        {
                                            item.ConnectInfo.SetSubDeviceList(this.m_SubDeviceList);
                                            this.m_Channel.AcceptConnectRequest(item.ConnectInfo);
                                        }
									}
									// SetState replaces m_SubDeviceList, so after this call the
									// helper no longer references the list handed to the accepted
									// requests.
									this.SetState(enumConnectHelperState.Idle);
								}
							}
							#endregion
							break;
							#endregion


						default:
							gotoerror = true;
							break;
					}

				}
				if(gotoerror == true)
				{
					this.SetState(enumConnectHelperState.Idle);
					this.RefuseAllPendingConnectRequests();
				}

				this.Tracer.TraceOut();
			}
			catch(System.Exception excp)
			{
				this.Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, excp);
			}
		}
		#endregion

		#region private members
		private int m_slotId = 0;
		private int m_Disposed = 0;
		private CWTracer m_Tracer = null;
		private CDDFDTFrameworkChannel m_Channel = null;
		private DDFDTFrameWorkComm m_Comm = null;
		private CChannelConnectHelper.enumConnectHelperState m_State = enumConnectHelperState.Idle;
		private ArrayList m_PendingConnectRequests = null;
		/// <summary>
		/// Set to -1 whenever the helper enters Idle; each new data item stores this value as its
		/// start index.
		/// </summary>
		private int m_CurrentListIndex = -1;
		private int m_ListNumberDevices = 0;
		private ArrayList m_SubDeviceList = null;
		private LabelPool m_LabelPool = null;
		#endregion
	}
	#endregion


	#region class CChannelConnectHelperDataItem : IDisposable
	/// <summary>
	/// Pairs a queued connect request with the list index that was current when it was added.
	/// Dispose only drops the connect info reference and never disposes the connect info itself.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CChannelConnectHelperDataItem : IDisposable
	{
		#region Construction, Destruction
		internal CChannelConnectHelperDataItem(CWHARTGWChannelConnectInfo connectinfo, int startlistindex)
		{
			this.m_ConnectInfo = connectinfo;
			this.m_StartListIndex = startlistindex;

		}
		~CChannelConnectHelperDataItem()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			if (System.Threading.Interlocked.Exchange(ref this.m_Disposed, 1) == 0)
			{
				if(Dispose(true) == true)
				{
					GC.SuppressFinalize(this);
				}
			}
		}
		protected virtual bool Dispose(bool disposing)
		{
			bool returnvalue = false;
			if(disposing == true)
			{
				returnvalue = true;
			}
			else
			{
				returnvalue = true;
			}

			if(returnvalue == true)
			{
				this.m_ConnectInfo = null;
			}

			return returnvalue;
		}
		#endregion

		#region  member access
		public CWHARTGWChannelConnectInfo ConnectInfo
		{
			get
			{
				return this.m_ConnectInfo;
			}
		}
		public int StartListIndex
		{
			get
			{
				return this.m_StartListIndex;
			}
		}
		#endregion

		#region private members
		private int m_Disposed = 0;
		private CWHARTGWChannelConnectInfo m_ConnectInfo = null;
		private int m_StartListIndex = -1;
		#endregion
	}
	#endregion
}
