/*
 * Splits a received HART-IP UDP datagram into its 8-byte header and the command payload that
 * follows it. The constructor does all the parsing once. Bytes 6 and 7 hold the big-endian total
 * length, and the message counts as valid only if the buffer holds at least that many bytes and
 * the length exceeds 8. Type and id are kept both raw and as enums, and stay Unknown when the raw
 * value is out of range. Read-only properties then expose the parsed fields.
 */
using System;
using CWGenericBase;
using ZenbeFen.HARTIPCommDTM.Dtm;

namespace ZenbeFen.HARTIPCommDTM.HART
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    internal class CHARTUDPMessage : DTMBaseClass
	{
        private bool m_Valid = false;                       // the whole message is valid (length etc.)
        private byte[] m_MessageData = null;                // the whole message data

        private byte m_ProtocolVersion = 0;                 // the protocol version
        private byte m_ByteMessageType = 0;                 // the message type as byte
        private enumHARTUDPMessageType m_MessageType = enumHARTUDPMessageType.Unknown;  // the message type as enum
        private byte m_ByteMessageId = 0;                   // the message id as byte
        private enumHARTUDPMessageId m_MessageId = enumHARTUDPMessageId.Unknown;        // the message id as enum
        private byte m_Status = 0;                          // the message status
        private UInt16 m_SequenceNumber = 0;                // the sequence number of this message
        private UInt16 m_ByteCount = 0;                     // the length of the message

        private byte[] m_CmdData = null;                    // the whole command part of the message

        #region Constructor, Destructor

        internal CHARTUDPMessage(CWTracer tracer, byte[] responsedata): base(tracer)
        {
            m_MessageData = responsedata;

            // check the response data
            if (responsedata != null &&
                responsedata.Length >= 8)
            {
               byte[] bytes = null;

                // get the message length
                bytes = new byte[2];
                // Swapping bytes 6 and 7 before BitConverter reads them decodes a big-endian
                // length on a little-endian host, so 0x00, 0x0D gives 13.
                bytes[0] = responsedata[7];
                bytes[1] = responsedata[6];
                m_ByteCount = BitConverter.ToUInt16(bytes, 0);

                // A buffer shorter than the declared length is rejected; a longer one is accepted,
                // and bytes past ByteCount are never copied.
                m_Valid = (responsedata.Length >= m_ByteCount) ? true : false;
            }

            // the message is valid, so get out the parts
            if (m_Valid)
            {
                byte[] bytes = null;

                // get the protocol version
                m_ProtocolVersion = responsedata[0];

                // get the message type
                m_ByteMessageType = responsedata[1];
                // Only the low nibble is compared, so a raw type of 0x11 maps to enum value 1; low
                // nibbles 3 to 15 leave MessageType at Unknown.
                if ((m_ByteMessageType & 0x0F) <= 2)
                {
                    m_MessageType = (enumHARTUDPMessageType)(m_ByteMessageType & 0x0F);
                }

                // get the message id
                m_ByteMessageId = responsedata[2];
                // Ids above 3 leave MessageId at Unknown, while ByteMessageId still holds the raw
                // value.
                if (m_ByteMessageId <= 3)
                {
                    m_MessageId = (enumHARTUDPMessageId) m_ByteMessageId;
                }

                // get the status
                m_Status = responsedata[3];

                // get the sequence number
                bytes = new byte[2];
                bytes[0] = responsedata[5];
                bytes[1] = responsedata[4];
                m_SequenceNumber = BitConverter.ToUInt16(bytes, 0);

                // get out the real message
                if (m_ByteCount > 8)
                {
                    // The payload is the ByteCount minus 8 bytes after the header; a count of 13
                    // copies indexes 8 to 12 into a 5-byte array.
                    m_CmdData = new byte[m_ByteCount - 8];
                    for (int i = 0; i < m_ByteCount - 8; i++)
                    {
                        m_CmdData[i] = responsedata[i + 8];
                    }
                }
                else
                {
                    // A header-only message (count of 8 or less) is marked invalid even though its
                    // header fields were filled in, and CmdData stays null.
                    m_Valid = false;
                }
            }
        }

        /// <summary>
        /// Only the buffer reference and the validity flag are cleared; the parsed header fields
        /// and CmdData keep their values, and the method returns true.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            bool bRetVal = false;

            // dispose
            m_MessageData = null;
            m_Valid = false;

            bRetVal = true;
            return bRetVal;
        }
       
        #endregion // Constructor, Destructor

	    #region Properties

        #region the UDP Header
        public bool Valid
        {
            get
            {
                return m_Valid;
            }
        }
        /// <summary>
        /// Returns the same array that was passed to the constructor, so changes made through it
        /// affect this message.
        /// </summary>
        public byte[] MessageData
        {
            get
            {
                return m_MessageData;
            }
        }
        public byte ProtocolVersion
        {
            get
            {
                return m_ProtocolVersion;
            }
        }
        public byte ByteMessageType
        {
            get
            {
                return m_ByteMessageType;
            }
        }
        public enumHARTUDPMessageType MessageType
        {
            get
            {
                return m_MessageType;
            }
        }
        public byte ByteMessageId
        {
            get
            {
                return m_ByteMessageId;
            }
        }
        public enumHARTUDPMessageId MessageId
        {
            get
            {
                return m_MessageId;
            }
        }
        public byte Status
        {
            get
            {
                return m_Status;
            }
        }
        public UInt16 SequenceNumber
        {
            get
            {
                return m_SequenceNumber;
            }
        }
        public UInt16 ByteCount
        {
            get
            {
                return m_ByteCount;
            }
        }
        #endregion // the UDP Header

        #region the UDP Data
        public byte[] CmdData
        {
            get
            {
                return m_CmdData;
            }
        }
        #endregion // the UDP Data

        #endregion // Properties

    }
}
