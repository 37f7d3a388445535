// Stand-in for a HART-IP field device (see Program.cs): one HART frame as a HART-IP PDU carries it (no preambles):
// delimiter, address (1 byte short frame, 5 bytes long frame), command, byte count, [response code, device status]
// (slave to master only), data, XOR checksum over every byte before it.
using System;

namespace HartIpDevice
{
    internal sealed class HartFrame
    {
        private const byte LongFrameFlag = 0x80;
        private const byte MasterToSlave = 0x02;
        private const byte SlaveToMaster = 0x06;
        private const byte AddressFlags = 0xC0;

        /// <summary>The address without the master and burst flags (1 byte or 5 bytes).</summary>
        public byte[] Address { get; private set; }

        /// <summary>The master flag of the first address byte, echoed in the answer.</summary>
        public byte MasterFlag { get; private set; }

        public byte Command { get; private set; }

        public byte[] Data { get; private set; }

        public bool IsLong
        {
            get { return Address.Length == 5; }
        }

        /// <summary>The master-to-slave frame in the bytes, or null where they hold none (wrong delimiter, short
        /// frame, wrong checksum).</summary>
        public static HartFrame ParseRequest(byte[] bytes)
        {
            if (bytes == null || bytes.Length < 5 || (bytes[0] & ~LongFrameFlag) != MasterToSlave)
            {
                return null;
            }
            int addressLength = (bytes[0] & LongFrameFlag) != 0 ? 5 : 1;
            int countIndex = 1 + addressLength + 1;
            if (bytes.Length <= countIndex || bytes.Length < countIndex + 1 + bytes[countIndex] + 1)
            {
                return null;
            }
            int count = bytes[countIndex];
            if (Checksum(bytes, countIndex + 1 + count) != bytes[countIndex + 1 + count])
            {
                return null;
            }
            var frame = new HartFrame();
            frame.Address = new byte[addressLength];
            Array.Copy(bytes, 1, frame.Address, 0, addressLength);
            frame.MasterFlag = (byte)(frame.Address[0] & LongFrameFlag);
            frame.Address[0] &= unchecked((byte)~AddressFlags);
            frame.Command = bytes[1 + addressLength];
            frame.Data = new byte[count];
            Array.Copy(bytes, countIndex + 1, frame.Data, 0, count);
            return frame;
        }

        /// <summary>The slave-to-master answer to this request: same address form and command, byte count = 2 + data,
        /// response code, device status, data, checksum.</summary>
        public byte[] BuildResponse(byte responseCode, byte deviceStatus, byte[] data)
        {
            int addressLength = Address.Length;
            var bytes = new byte[1 + addressLength + 2 + 2 + data.Length + 1];
            bytes[0] = (byte)(SlaveToMaster | (IsLong ? LongFrameFlag : 0));
            Array.Copy(Address, 0, bytes, 1, addressLength);
            bytes[1] |= MasterFlag;
            int index = 1 + addressLength;
            bytes[index++] = Command;
            bytes[index++] = (byte)(2 + data.Length);
            bytes[index++] = responseCode;
            bytes[index++] = deviceStatus;
            Array.Copy(data, 0, bytes, index, data.Length);
            bytes[bytes.Length - 1] = Checksum(bytes, bytes.Length - 1);
            return bytes;
        }

        private static byte Checksum(byte[] bytes, int length)
        {
            byte checksum = 0;
            for (int i = 0; i < length; i++)
            {
                checksum ^= bytes[i];
            }
            return checksum;
        }
    }
}
