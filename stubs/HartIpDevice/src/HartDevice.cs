// Stand-in for a HART-IP field device (see Program.cs): the HART slave behind the HART-IP interface, answering the
// universal commands a communication DTM sends (0, 1, 2, 3, 12, 13, 20) from the identity and process value it was
// given, and the address writes a module DTM sends its channel devices: 6 (write polling address and loop current
// mode; with the address alone, as from a HART 5 master, the mode follows it: enabled at 0, disabled otherwise), 7 (read
// them), 22 (write long tag); what they write is what later reads return. Another command is answered with response code
// 64 (command not implemented). As HART devices do, a write command (6, 17, 18, 19, 22) sets "configuration changed"
// (0x40) in the device status of every answer until command 38 resets it. 95: the counts of the requests it received
// and answered.
using System;
using System.Collections.Generic;
using System.Text;

namespace HartIpDevice
{
    internal sealed class HartDevice
    {
        private const byte NotImplemented = 64;
        private const byte UniversalRevision = 7;
        private const byte ConfigurationChanged = 0x40;
        private static readonly int[] WriteCommands = { 6, 17, 18, 19, 22 };

        public ushort ManufacturerId;
        public ushort ExpandedDeviceType;
        public uint DeviceId;
        public byte PollAddress;
        public byte LoopCurrentMode = 1;
        public byte DeviceRevision = 1;
        public byte SoftwareRevision = 1;
        public byte HardwareRevision = 1;
        public string Tag = "";
        public string LongTag = "";
        public string Descriptor = "";
        public string Message = "";
        public DateTime Date = new DateTime(2000, 1, 1);
        public float PrimaryValue;
        public byte PrimaryUnit = 32;
        public float LowerRange;
        public float UpperRange = 100;

        /// <summary>The device status byte of the answers.</summary>
        public byte Status;
        /// <summary>Requests addressed to this device (STX) and answers it sent (ACK), as command 95 reports them.</summary>
        private ushort _stxCount;
        private ushort _ackCount;

        /// <summary>The backplane gateway this device is (null: a plain HART device).</summary>
        public Gateway Gateway;

        /// <summary>The 5-byte long address: the expanded device type (top two bits clear) and the device id.</summary>
        public byte[] LongAddress
        {
            get
            {
                return new[] { (byte)((ExpandedDeviceType >> 8) & 0x3F), (byte)ExpandedDeviceType, (byte)(DeviceId >> 16), (byte)(DeviceId >> 8), (byte)DeviceId };
            }
        }

        /// <summary>The answer to the frame, or null where it is addressed to another device.</summary>
        public byte[] Answer(HartFrame request)
        {
            bool mine = request.IsLong ? Equal(request.Address, LongAddress) : request.Address[0] == PollAddress;
            if (!mine)
            {
                return null;
            }
            _stxCount++;
            byte[] answer = Gateway == null ? null : Gateway.Answer(request);
            if (answer == null)
            {
                byte[] data = Data(request.Command, request.Data);
                answer = data == null ? request.BuildResponse(NotImplemented, Status, new byte[0]) : request.BuildResponse(0, StatusAfter(request.Command), data);
            }
            _ackCount++;
            return answer;
        }

        /// <summary>The device status after the command was taken: "configuration changed" set by a write, reset by 38.</summary>
        public byte StatusAfter(int command)
        {
            if (Array.IndexOf(WriteCommands, command) >= 0)
            {
                Status |= ConfigurationChanged;
            }
            else if (command == 38)
            {
                Status &= unchecked((byte)~ConfigurationChanged);
            }
            return Status;
        }

        private byte[] Data(byte command, byte[] request)
        {
            var data = new List<byte>();
            switch (command)
            {
                case 0:
                    data.Add(254);
                    data.Add((byte)(ExpandedDeviceType >> 8));
                    data.Add((byte)ExpandedDeviceType);
                    data.Add(5);                                  // preambles master to slave
                    data.Add(UniversalRevision);
                    data.Add(DeviceRevision);
                    data.Add(SoftwareRevision);
                    data.Add((byte)(HardwareRevision << 3));      // hardware revision, physical signalling 0
                    data.Add(0);                                  // flags
                    data.AddRange(new[] { (byte)(DeviceId >> 16), (byte)(DeviceId >> 8), (byte)DeviceId });
                    data.Add(5);                                  // preambles slave to master
                    data.Add(1);                                  // device variables
                    data.Add(0);                                  // configuration change counter
                    data.Add(0);
                    data.Add(0);                                  // extended device status
                    data.Add((byte)(ManufacturerId >> 8));
                    data.Add((byte)ManufacturerId);
                    data.Add((byte)(ManufacturerId >> 8));        // private label distributor
                    data.Add((byte)ManufacturerId);
                    data.Add(1);                                  // device profile: process automation
                    break;
                case 1:
                    data.Add(PrimaryUnit);
                    data.AddRange(Float(PrimaryValue));
                    break;
                case 2:
                    data.AddRange(Float(Current()));
                    data.AddRange(Float(Percent()));
                    break;
                case 3:
                    data.AddRange(Float(Current()));
                    data.Add(PrimaryUnit);
                    data.AddRange(Float(PrimaryValue));
                    break;
                case 6:
                    PollAddress = request.Length > 0 ? request[0] : PollAddress;
                    LoopCurrentMode = request.Length > 1 ? request[1] : (byte)(PollAddress == 0 ? 1 : 0);
                    data.Add(PollAddress);
                    data.Add(LoopCurrentMode);
                    break;
                case 7:
                    data.Add(PollAddress);
                    data.Add(LoopCurrentMode);
                    break;
                case 38:
                    data.AddRange(new byte[2]);                   // configuration change counter, as in command 0
                    break;
                case 22:
                    LongTag = request.Length >= 32 ? Encoding.GetEncoding("ISO-8859-1").GetString(request, 0, 32).TrimEnd('\0') : LongTag;
                    data.AddRange(Encoding.GetEncoding("ISO-8859-1").GetBytes(LongTag.PadRight(32, '\0')));
                    break;
                case 12:
                    data.AddRange(PackedAscii(Message, 32));
                    break;
                case 13:
                    data.AddRange(PackedAscii(Tag, 8));
                    data.AddRange(PackedAscii(Descriptor, 16));
                    data.Add((byte)Date.Day);
                    data.Add((byte)Date.Month);
                    data.Add((byte)(Date.Year - 1900));
                    break;
                case 95:
                    data.AddRange(new[] { (byte)(_stxCount >> 8), (byte)_stxCount, (byte)(_ackCount >> 8), (byte)_ackCount, (byte)0, (byte)0 }); // no burst (BACK)
                    break;
                case 20:
                    var latin1 = Encoding.GetEncoding("ISO-8859-1").GetBytes(LongTag.PadRight(32, '\0').Substring(0, 32));
                    data.AddRange(latin1);
                    break;
                default:
                    return null;
            }
            return data.ToArray();
        }

        private float Percent()
        {
            return (PrimaryValue - LowerRange) / (UpperRange - LowerRange) * 100;
        }

        /// <summary>The loop current of a 4-20 mA output for the process value, in mA.</summary>
        internal float Current()
        {
            return 4 + 16 * Percent() / 100;
        }

        /// <summary>IEEE 754 single, most significant byte first.</summary>
        private static byte[] Float(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        /// <summary>HART packed ASCII: the text upper-cased and padded with spaces to length characters, 6 bits each,
        /// four characters in three bytes.</summary>
        internal static byte[] PackedAscii(string text, int length)
        {
            string padded = text.ToUpperInvariant().PadRight(length).Substring(0, length);
            var bytes = new byte[length * 3 / 4];
            for (int i = 0; i < length; i += 4)
            {
                int packed = 0;
                for (int j = 0; j < 4; j++)
                {
                    packed = (packed << 6) | (padded[i + j] & 0x3F);
                }
                bytes[i / 4 * 3] = (byte)(packed >> 16);
                bytes[i / 4 * 3 + 1] = (byte)(packed >> 8);
                bytes[i / 4 * 3 + 2] = (byte)packed;
            }
            return bytes;
        }

        private static bool Equal(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
