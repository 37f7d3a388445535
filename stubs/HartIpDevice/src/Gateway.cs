// Stand-in for a HART-IP field device (see Program.cs): the backplane gateway. The device becomes a gateway with a
// small in-memory network of sub-devices (I/O card, channel, identity, long tag, coordinates) given on the command
// line, and answers the gateway commands the backplane DTM and its driver send from that network:
//   12 and 20 message and long tag in the gateway's own forms (32 ASCII characters, 32 packed characters), 74 I/O system capabilities, 84 sub-device identity summary, 106 flush delayed responses, 77 a command passed to
//   a sub-device (the sub-device answers it as a HART device; the module on a card's channel 0 as IoModule.cs says), 145 sub-device identity (index 0 the gateway itself),
//   42 reset, 48 additional status, 135 HART interface settings (the DIP switches), 164 join key (written and read),
//   192 key change progress, 171 device statistics, 174 path statistics (none kept), 175 cached device parameters,
//   176 coordinates of the device with a long tag, 156/157 AMS TCP port (written and read).
//   For 008's wireless network methods, per device where the command names one (by long address or long tag):
//   177 coordinates (written, 176 reads them), 183/184 downstream period (written and read), 840 device statistics;
//   835 burst list (the module's burst messages switched on); and of the gateway: 48 written back clears the status
//   bits it names (the lists' changed bits are set at start), 38 resets the configuration changed flag, 814 active
//   device list, 817/818 channel blacklist (pending mask written), 821/822 network access mode, 187 temporary join
//   keys and period. Expanded commands come in 31.
// Busy replies: the first COUNT requests of a command get the response code CODE (--busy CMD:COUNT:CODE).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace HartIpDevice
{
    internal sealed partial class Gateway
    {
        private const byte EndOfList = 2;
        private const byte InvalidSelection = 2;
        private const byte GatewayCard = 251;
        private const int MaxCards = 48;

        private sealed class SubDevice
        {
            public byte Card;
            public byte Channel;
            public HartDevice Device;
            public IoModule Module;
            public float X, Y, Z;
            public byte[] Downstream = new byte[7];                      // 184: publishing period, first discrete variable, count
        }

        private readonly HartDevice _gateway;
        private readonly List<SubDevice> _subDevices = new List<SubDevice>();
        private readonly Dictionary<byte, int> _busyLeft = new Dictionary<byte, int>();
        private readonly Dictionary<byte, byte> _busyCode = new Dictionary<byte, byte>();
        private byte[] _joinKey = new byte[16];
        private byte[] _amsPort = UInt2(33333);
        private byte _dipSwitches = 0x80;
        private readonly byte[] _status = { 0, 0, 0x03, 0, 0, 0, 0, 0, 0 }; // 48: instrument and active device lists changed
        private byte[] _blacklist = { 16, 0, 0, 0, 0 };                   // 817/818: channels, current mask, pending mask
        private byte _accessMode;                                           // 821/822
        private byte[] _temporaryJoin = new byte[20];                      // 187: four keys, activation period

        private Gateway(HartDevice gateway)
        {
            _gateway = gateway;
        }

        /// <summary>The gateway of the options --sub-devices "CARD:CHANNEL:MANUFACTURER:TYPE:ID:LONGTAG[:X:Y:Z],..."
        /// and --busy CMD:COUNT:CODE[,...]; null where neither is given.</summary>
        public static Gateway FromOptions(HartDevice device, Dictionary<string, string> options)
        {
            string subDevices, busy;
            options.TryGetValue("--sub-devices", out subDevices);
            options.TryGetValue("--busy", out busy);
            if (subDevices == null && busy == null)
            {
                return null;
            }
            var gateway = new Gateway(device);
            foreach (string spec in (subDevices ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = spec.Split(':');
                var sub = new SubDevice
                {
                    Card = (byte)Program.Number(f[0]),
                    Channel = (byte)Program.Number(f[1]),
                    Device = new HartDevice { ManufacturerId = (ushort)Program.Number(f[2]), ExpandedDeviceType = (ushort)Program.Number(f[3]), DeviceId = Program.Number(f[4]) & 0xFFFFFF, Tag = f[5], LongTag = f[5] },
                };
                if (f.Length >= 9)
                {
                    sub.X = float.Parse(f[6], CultureInfo.InvariantCulture);
                    sub.Y = float.Parse(f[7], CultureInfo.InvariantCulture);
                    sub.Z = float.Parse(f[8], CultureInfo.InvariantCulture);
                }
                gateway._subDevices.Add(sub);
            }
            foreach (string spec in (busy ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] f = spec.Split(':');
                gateway._busyLeft[(byte)Program.Number(f[0])] = (int)Program.Number(f[1]);
                gateway._busyCode[(byte)Program.Number(f[0])] = (byte)Program.Number(f[2]);
            }
            return gateway;
        }

        public int Count
        {
            get { return _subDevices.Count; }
        }

        /// <summary>The gateway's answer to the request, or null where the command is not a gateway command.</summary>
        public byte[] Answer(HartFrame request)
        {
            int left;
            if (_busyLeft.TryGetValue(request.Command, out left) && left > 0)
            {
                _busyLeft[request.Command] = left - 1;
                return request.BuildResponse(_busyCode[request.Command], 0, new byte[0]);
            }
            byte code = 0;
            int command = request.Command;
            byte[] requestData = request.Data, expansion = new byte[0];
            if (command == 31 && requestData.Length >= 2)
            {
                expansion = requestData.Take(2).ToArray();                // an expanded command: its number comes first
                command = (requestData[0] << 8) | requestData[1];
                requestData = requestData.Skip(2).ToArray();
            }
            byte[] data = Data(command, requestData, ref code);
            return data == null ? null : request.BuildResponse(code, 0, expansion.Concat(data).ToArray());
        }

        private byte[] Data(int command, byte[] request, ref byte code)
        {
            var data = new List<byte>();
            switch (command)
            {
                case 42:
                case 106:
                    break;
                case 12:
                    data.AddRange(Latin1(_gateway.Message, 32));          // the gateway's message: 32 ASCII characters
                    break;
                case 20:
                    data.AddRange(HartDevice.PackedAscii(_gateway.LongTag, 32)); // the gateway's long tag: packed ASCII
                    break;
                case 48:
                    for (int i = 0; i < request.Length && i < _status.Length; i++)
                    {
                        _status[i] &= (byte)~request[i];                 // status bits written back are acknowledged
                    }
                    data.AddRange(_status);
                    break;
                case 74:
                    data.Add(MaxCards);
                    data.Add(2);                                          // channels per I/O card
                    data.Add(1);                                          // sub-devices per channel
                    data.AddRange(UInt2(_subDevices.Count + 1));         // devices detected, the gateway included
                    data.Add(1);                                          // delayed response queues
                    data.Add(0);                                          // master mode
                    data.Add(3);                                          // retry count
                    break;
                case 84:
                case 145:
                    int index = request.Length >= 2 ? (request[0] << 8) | request[1] : -1;
                    if (index < 0 || index > _subDevices.Count)
                    {
                        code = EndOfList;
                        data.AddRange(request.Take(2));
                        break;
                    }
                    SubDevice sub = index == 0 ? new SubDevice { Card = GatewayCard, Device = _gateway } : _subDevices[index - 1];
                    data.AddRange(UInt2(index));
                    data.Add(sub.Card);
                    data.Add(sub.Channel);
                    data.AddRange(UInt2(sub.Device.ManufacturerId));
                    data.AddRange(UInt2(sub.Device.ExpandedDeviceType));
                    data.AddRange(sub.Device.LongAddress.Skip(2));
                    data.Add(7);                                          // universal command revision
                    data.AddRange(Latin1(sub.Device.LongTag, 32));
                    if (command == 145)
                    {
                        data.AddRange(UInt2(index * 10));                // ModBus base register
                        data.Add(0);                                      // device status
                        data.Add(0);                                      // extended device status
                    }
                    break;
                case 75:
                    return PollSubDevice(request, ref code);
                case 77:
                    return PassThrough(request, ref code);
                case 135:
                    data.Add(1);                                          // HART active
                    data.Add(_gateway.PollAddress);
                    data.Add(0);                                          // baud rate
                    data.Add(0);                                          // RS485 termination
                    data.Add(_dipSwitches);
                    data.AddRange(UInt2(5094));
                    break;
                case 164:
                    if (request.Length >= 16)
                    {
                        _joinKey = request.Take(16).ToArray();
                    }
                    data.AddRange(_joinKey);
                    break;
                case 156:
                    if (request.Length >= 2)
                    {
                        _amsPort = request.Take(2).ToArray();
                    }
                    data.AddRange(_amsPort);                              // the AMS TCP port
                    break;
                case 157:
                    data.AddRange(_amsPort);
                    break;
                case 192:
                    data.Add(0);                                          // key change done
                    data.Add((byte)_subDevices.Count);                    // total
                    data.Add((byte)_subDevices.Count);                    // processed
                    data.Add((byte)_subDevices.Count);                    // changed
                    data.Add(0);                                          // failed
                    break;
                case 171:
                    SubDevice statistic = Find(request);
                    if (statistic == null)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    data.AddRange(request.Take(7));
                    data.AddRange(Float(100));                            // reliability, %
                    data.AddRange(UInt4(0));                              // average latency, ms
                    break;
                case 174:
                    data.AddRange(request.Take(8));
                    data.AddRange(UInt2(0));                              // path records kept
                    data.Add(0);                                          // records in this answer
                    break;
                case 175:
                    SubDevice cached = Find(request);
                    if (cached == null)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    data.AddRange(new byte[45]);
                    data[28] = 0;
                    data[29] = 1;                                         // joins
                    data[44] = (byte)(_subDevices.Count - 1);             // neighbours
                    break;
                case 176:
                    string longTag = Encoding.GetEncoding("ISO-8859-1").GetString(request.Skip(5).ToArray()).TrimEnd('\0', ' ');
                    SubDevice located = _subDevices.FirstOrDefault(s => s.Device.LongTag == longTag);
                    if (located == null)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    data.AddRange(request.Take(37));
                    data.Add(45);                                         // unit: metres
                    data.AddRange(Float(1));
                    data.AddRange(Float(located.X));
                    data.AddRange(Float(located.Y));
                    data.AddRange(Float(located.Z));
                    break;
                case 38:
                    data.AddRange(request.Take(2));                       // configuration change counter: changed flag reset
                    break;
                case 177:
                    SubDevice placed = _subDevices.FirstOrDefault(s => request.Length >= 54 && Latin1(s.Device.LongTag, 32).SequenceEqual(request.Skip(5).Take(32)));
                    if (placed == null)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    placed.X = ToFloat(request, 42);
                    placed.Y = ToFloat(request, 46);
                    placed.Z = ToFloat(request, 50);
                    data.AddRange(placed.Device.LongAddress);
                    data.AddRange(request.Skip(5));                       // long tag, unit, range, coordinates
                    break;
                case 183:
                case 184:
                    SubDevice downstream = Find(request);
                    if (downstream == null || request.Length < 38)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    if (command == 184)
                    {
                        downstream.Downstream = request.Skip(38).Concat(new byte[7]).Take(7).ToArray();
                    }
                    data.AddRange(request.Take(38));                      // long address, long tag, message number
                    data.Add(request[37]);
                    data.AddRange(downstream.Downstream);
                    break;
                case 814:
                    int first = request.Length >= 4 ? (request[2] << 8) | request[3] : 0;
                    byte[][] listed = _subDevices.Skip(first).Take(request.Length >= 2 ? request[1] : 0).Select(d => d.Device.LongAddress).ToArray();
                    data.Add(request.Length >= 1 ? request[0] : (byte)0);  // device list code (the active devices)
                    data.Add((byte)listed.Length);
                    data.AddRange(UInt2(first));
                    data.AddRange(UInt2(_subDevices.Count));
                    foreach (byte[] address in listed)
                    {
                        data.AddRange(address);
                    }
                    break;
                case 818:
                    if (request.Length >= 3)
                    {
                        _blacklist[3] = request[1];                       // the pending mask; the channel count stays
                        _blacklist[4] = request[2];
                    }
                    data.Add(_blacklist[0]);
                    data.AddRange(_blacklist.Skip(3));
                    break;
                case 817:
                    data.AddRange(_blacklist);
                    break;
                case 821:
                    _accessMode = request.Length >= 1 ? request[0] : _accessMode;
                    data.Add(_accessMode);
                    break;
                case 822:
                    data.Add(_accessMode);
                    break;
                case 187:
                    _temporaryJoin = request.Length >= 20 ? request.Take(20).ToArray() : _temporaryJoin;
                    data.AddRange(_temporaryJoin);
                    break;
                case 835:
                    SubDevice bursting = Find(request);
                    if (bursting == null)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    data.AddRange(request.Take(5));                       // the burst messages the sub-device publishes
                    data.AddRange(bursting.Module != null ? bursting.Module.BurstList() : new byte[1]);
                    break;
                case 840:
                    SubDevice counted = Find(request);
                    if (counted == null)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    int position = _subDevices.IndexOf(counted) + 1;
                    data.AddRange(request.Take(5));
                    data.AddRange(UInt2(1));                              // graphs
                    data.AddRange(UInt2(position));                       // frames
                    data.AddRange(UInt2(2 * position));                   // links
                    data.Add((byte)(_subDevices.Count - 1));              // neighbours
                    data.AddRange(UInt4((uint)(position * 32 * 250)));    // latency: 250 ms per hop (1/32 ms)
                    data.AddRange(UInt2(1));                              // joins
                    data.AddRange(new byte[] { 1, 1, 126 });              // most recent join: 1 Jan 2026
                    data.AddRange(UInt4(8 * 3600 * 32000u));              // at 08:00
                    break;
                default:
                    return null;
            }
            return data.ToArray();
        }

        private static float ToFloat(byte[] bytes, int offset)
        {
            byte[] value = bytes.Skip(offset).Take(4).Reverse().ToArray();
            return BitConverter.ToSingle(value, 0);
        }

        /// <summary>Command 77: I/O card, channel, preambles, then the sub-device's frame without checksum; the
        /// answer is I/O card, channel and the sub-device's answer frame without checksum.</summary>
        private byte[] PassThrough(byte[] request, ref byte code)
        {
            SubDevice sub = request.Length >= 3 ? _subDevices.FirstOrDefault(s => s.Card == request[0] && s.Channel == request[1]) : null;
            if (sub == null)
            {
                code = InvalidSelection;
                return new byte[0];
            }
            byte[] frame = request.Skip(3).Concat(new byte[1]).ToArray();
            // The gateway takes the delimiter's long-frame bit alone (012 sends 0x80, 014 0x82), as 012's own reading does.
            frame[0] = (byte)((frame[0] & 0x80) | 0x02);
            frame[frame.Length - 1] = (byte)frame.Take(frame.Length - 1).Aggregate(0, (x, b) => x ^ b);
            HartFrame inner = HartFrame.ParseRequest(frame);
            byte[] answer = inner == null ? null : SubDeviceAnswer(sub, inner);
            if (answer == null)
            {
                code = InvalidSelection;
                return new byte[0];
            }
            return new[] { request[0], request[1] }.Concat(answer.Take(answer.Length - 1)).ToArray();
        }

        /// <summary>The sub-device with the 5-byte long address at the start of the request.</summary>
        private SubDevice Find(byte[] request)
        {
            return request.Length < 5 ? null : _subDevices.FirstOrDefault(s => s.Device.LongAddress.SequenceEqual(request.Take(5)));
        }

        private static byte[] UInt2(int value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        private static byte[] UInt4(uint value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        private static byte[] Float(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return bytes;
        }

        private static byte[] Latin1(string text, int length)
        {
            return Encoding.GetEncoding("ISO-8859-1").GetBytes(text.PadRight(length, '\0').Substring(0, length));
        }
    }
}
