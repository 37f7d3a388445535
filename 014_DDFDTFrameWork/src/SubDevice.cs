/*
 * Holds a HARTCmd75 value and derives a five-byte long address from it; assigning InfoCmd is the
 * only way to set either, and until then the address stays all zero bytes.
 */
using DDFDTFrameWork;

namespace DDFDTFrameWork
{
    public class SubDevice
    {
        private byte[] m_longAdress;

        private HARTCmd75 m_InfoCmd;

        public SubDevice()
        {
            m_longAdress = new byte[5];
        }

        private void SetDeviceInformation(HARTCmd75 cmd75)
        {
            m_InfoCmd = cmd75;
            byte b1 = 0;
            // Only the low six bits of the manufacturer id are kept, then the top bit is set: 0x26
            // becomes 0xA6.
            b1 = (byte)(cmd75.ManufacturerId & 0x3F);
            b1 |= 0x80;
            m_longAdress[0] = b1;
            m_longAdress[1] = (byte)(cmd75.DeviceTypeId & 0xff);
            // Device id goes in most significant byte first: 0x123456 gives 12, 34, 56.
            m_longAdress[2] = (byte)((cmd75.DeviceId >> 16) & 0xff);
            m_longAdress[3] = (byte)((cmd75.DeviceId >> 8) & 0xff);
            m_longAdress[4] = (byte)(cmd75.DeviceId & 0xff);
        }

        public HARTCmd75 InfoCmd
        {
            get
            {
                return m_InfoCmd;
            }
            set
            {
                SetDeviceInformation(value);
            }
        }

        /// <summary>
        /// Returns the internal array itself, so a caller's writes change the stored address.
        /// </summary>
        public byte[] MLongAdress
        {
            get
            {
                return m_longAdress;
            }
        }
    }
}
