using System;
using ZenbeFen.Communication.Hart;
using CWGenericBase;
using ZenbeFen.Communication;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Implmentation of the command 75 on Application level
    /// </summary>
    public class HARTCmd75
    {
        /// <summary>
        /// member variable for the response property ManufacturerId
        /// </summary>
        private int m_ManufacturerId;
        /// <summary>
        /// member variable for the response property DeviceTypeId
        /// </summary>
        private int m_DeviceTypeId;
        /// <summary>
        /// member variable for the response property DeviceRevison
        /// </summary>
        private int m_DeviceRevison;
        /// <summary>
        /// member variable indicating that command was successfully send and has been responded
        /// </summary>
        private bool m_ValidResponse;
        /// <summary>
        /// member text explains why sending of command was not successful
        /// </summary>
        private string m_ErrorMsg;
        /// <summary>
        /// member variable for the response property ProtocolVersion
        /// </summary>
        private int m_ProtocolVersion;
        /// <summary>
        /// member variable for the response property SoftwareRevision
        /// </summary>
        private int m_SoftwareRevision;
        /// <summary>
        /// member variable for the response property HardwareRevision
        /// </summary>
        private int m_HardwareRevision;
        /// <summary>
        /// member variable for the response property DeviceId
        /// </summary>
        private int m_DeviceId;
        /// <summary>
        /// member variable for the response property Flags
        /// </summary>
        private int m_Flags;
        /// <summary>
        /// Constructor of the HARTCmd75 interpretation object
        /// </summary>
        /// <param name="tracer">Tracer needed for formatted debug message</param>
        /// <param name="hinfo">HART transaction interface to the driver layer</param>
        internal HARTCmd75(CWTracer tracer, HARTTransactionInfo hinfo)
        {
            // Minus one marks the identity values as unset when the reply is missing or too short.
            m_ManufacturerId = -1;
            m_DeviceTypeId = -1;
            m_DeviceRevison = -1;
            // The flag starts true so the parsing block runs; SetErrorMsg clears it on failure.
            m_ValidResponse = true;
            m_ErrorMsg = "";

            if (ValidResponse)
            {
                if (hinfo.DataResponse == null)
                {
                    SetErrorMsg(hinfo.CommError.ToString());
                    return;
                }
                // The reply must reach index 11 for the three device id bytes, so at least 12
                // bytes are needed.
                if (hinfo.DataResponse.Length <= 11)
                {

                    SetErrorMsg(hinfo.CommError.ToString());
                    return;
                }

                m_ManufacturerId = hinfo.DataResponse[1];
                m_DeviceTypeId = hinfo.DataResponse[2];
                m_ProtocolVersion = hinfo.DataResponse[4];
                m_DeviceRevison = hinfo.DataResponse[5];
                m_SoftwareRevision = hinfo.DataResponse[6];
                // Only the upper five bits of byte 7 are kept as the hardware revision; for
                // example, 0x4A >> 3 gives 9.
                m_HardwareRevision = hinfo.DataResponse[7] >> 3;
                m_Flags = hinfo.DataResponse[8];
                // The three id bytes are combined into an integer with a zero high byte.
                // Byte 9 is the most significant, whatever the machine byte order; for example,
                // bytes 01 02 03 give 0x010203.
                m_DeviceId = (hinfo.DataResponse[9] << 16) | (hinfo.DataResponse[10] << 8) | hinfo.DataResponse[11];
            }
        }

        /// <summary>
        /// Command was not successfully executed
        /// </summary>
        /// <param name="errormsg">Description containing the explanation</param>
        protected void SetErrorMsg(string errormsg)
        {
            m_ErrorMsg = errormsg;
            // An empty message marks the response as valid, so passing "" resets the error state.
            if (errormsg == "")
                m_ValidResponse = true;
            else
                m_ValidResponse = false;
        }

        /// <summary>
        /// Indicates if command was successfully executed
        /// </summary>
        public bool ValidResponse
        {
            get { return m_ValidResponse; }
        }

        /// <summary>
        /// The explanation for command was not successfully executed
        /// </summary>
        public string ErrorMsg
        {
            get { return m_ErrorMsg; }
        }

        /// <summary>
        /// Manufacturer of device answering to this command
        /// </summary>
        public int ManufacturerId
        {
            get { return m_ManufacturerId; }
        }

        /// <summary>
        /// DeviceTypeId of device answering to this command
        /// </summary>
        public int DeviceTypeId
        {
            get { return m_DeviceTypeId; }
        }

        /// <summary>
        /// Device revison of device answering to this command
        /// </summary>
        public int DeviceRevison
        {
            get { return m_DeviceRevison; }
        }

        /// <summary>
        /// HART protocol version of device answering to this command
        /// </summary>
        public int ProtocolVersion
        {
            get { return m_ProtocolVersion; }
        }

        /// <summary>
        /// Software revison of device answering to this command
        /// </summary>
        public int SoftwareRevision
        {
            get { return m_SoftwareRevision; }
        }

        /// <summary>
        /// Hardware version of device answering to this command
        /// </summary>
        public int HardwareRevision
        {
            get { return m_HardwareRevision; }
        }

        /// <summary>
        /// DeviceId (Serial number) of device answering to this command
        /// </summary>
        public int DeviceId
        {
            get { return m_DeviceId; }
        }

        /// <summary>
        /// Flags of device answering to this command
        /// </summary>
        public int Flags
        {
            get { return m_Flags; }
        }
    }
}
