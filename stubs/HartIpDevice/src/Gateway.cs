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
//   bits it names (the lists' changed bits are set at start), 38 resets the configuration changed flag, 817/818
//   channel blacklist (pending mask written), 187 temporary join keys and period. Expanded commands come in 31.
// The lists 008's methods write and read, kept per sub-device (the table under "Lists kept per sub-device"): active
//   device and white list 814/816/185, network access mode 821/822, shadow list 141/142/143 (activated, it is the list 145 reads), ModBus map
//   167/168/169, substitution values 188-191, device variables 144.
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
            gateway._network = new List<SubDevice>(gateway._subDevices);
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
                    return ListData(command, request, ref code);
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

        #region Lists kept per sub-device (white list, substitution values, ...)

        private const byte AccessRestricted = 16;
        private const int UniqueIdLength = 5;
        private const int LongTagLength = 32;
        private readonly List<byte[]> _whiteList = new List<byte[]>();
        private byte _accessMode;                                    // 0 open, 1 white list
        private readonly Dictionary<string, byte[]> _kept = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, List<byte[]>> _modbus = new Dictionary<string, List<byte[]>>();   // per unique id: register type, number, information, mapping, swap
        private List<SubDevice> _network;                            // the sub-devices of --sub-devices, where a rebuild (reset action 1) finds them
        private List<SubDevice> _shadow;                             // the shadow list being written (reset action 5 .. 2)

        /// <summary>The answer data of a list command (number, request data), or null where it is none of them.</summary>
        private byte[] ListData(int command, byte[] request, ref byte code)
        {
            var data = new List<byte>(request);                           // the writes echo their request
            byte[] id = request.Skip(command == 816 ? 1 : 0).Take(UniqueIdLength).ToArray();
            switch (command)
            {
                case 188:                                                 // write stale thresholds: id, tag, warning, error
                case 190:                                                 // write a substitution value: id, tag, which (0 loop current, 1..4 PV..QV), code, float
                    if (Named(id) == null || request.Length < (command == 188 ? 41 : 43))
                    {
                        code = command == 188 ? (byte)5 : InvalidSelection;
                        break;
                    }
                    _kept[command + Hex(id) + (command == 190 ? request[37] : 0)] = request.Skip(command == 188 ? 37 : 38).ToArray();
                    break;
                case 189:                                                 // read stale thresholds: id, tag -> id, tag, warning, error
                case 191:                                                 // read substitution values: id, tag -> id, tag, PV, SV, TV, QV, loop current
                    if (Named(id) == null)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    data = new List<byte>(request.Take(UniqueIdLength + LongTagLength));
                    foreach (int which in command == 189 ? new[] { 0 } : new[] { 1, 2, 3, 4, 0 })
                    {
                        byte[] value;
                        data.AddRange(_kept.TryGetValue(command - 1 + Hex(id) + which, out value) ? value
                            : command == 189 ? UInt2(150).Concat(UInt2(300)) : new byte[5]);
                    }
                    break;
                case 185:                                                 // transfer the network to the white list
                    _whiteList.Clear();
                    _whiteList.AddRange(_subDevices.Select(s => s.Device.LongAddress));
                    break;
                case 814:                                                 // list code (1 white list), count, start index -> list code, count, index, total, unique ids
                    int start = request.Length >= 4 ? (request[2] << 8) | request[3] : 0;
                    List<byte[]> list = request.Length >= 1 && request[0] == 1 ? _whiteList : _subDevices.Select(s => s.Device.LongAddress).ToList();
                    byte[][] entries = list.Skip(start).Take(request.Length >= 2 ? request[1] : 1).ToArray();
                    data = new List<byte> { request.Length >= 1 ? request[0] : (byte)0, (byte)entries.Length };
                    data.AddRange(UInt2(start));
                    data.AddRange(UInt2(list.Count));
                    foreach (byte[] entry in entries)
                    {
                        data.AddRange(entry);
                    }
                    break;
                case 816:                                                 // delete from a list: code (0 instrument list, 1 white list), unique id
                    if (request.Length < 6)
                    {
                        code = 5;
                        break;
                    }
                    if (request[0] == 1 && _accessMode != 0)
                    {
                        code = AccessRestricted;                          // the white list changes in access mode open only
                        break;
                    }
                    int removed = request[0] == 1 ? _whiteList.RemoveAll(u => u.SequenceEqual(id)) : _subDevices.RemoveAll(s => s.Device.LongAddress.SequenceEqual(id));
                    if (removed == 0)
                    {
                        code = InvalidSelection;
                    }
                    break;
                case 141:                                                 // reset action: 5 a new shadow list, 8 check it, 2 activate it, 1 rebuild
                    if (request.Length < 1)
                    {
                        code = 5;
                        break;
                    }
                    if (request[0] == 5)
                    {
                        _shadow = new List<SubDevice>();
                    }
                    else if (request[0] == 1)
                    {
                        _subDevices.Clear();                              // rebuilt from the devices on the network
                        _subDevices.AddRange(_network);
                    }
                    else if (request[0] == 2 && _shadow != null)
                    {
                        _subDevices.Clear();
                        _subDevices.AddRange(_shadow);
                        _shadow = null;
                    }
                    break;
                case 142:                                                 // read a shadow list entry: index -> the entry as 143 wrote it
                    int number = request.Length >= 2 ? (request[0] << 8) | request[1] : 0;
                    List<SubDevice> written = _shadow ?? _subDevices;
                    if (number < 1 || number > written.Count)
                    {
                        code = EndOfList;
                        break;
                    }
                    SubDevice kept = written[number - 1];
                    data = new List<byte>(UInt2(number)) { kept.Card, kept.Channel };
                    data.AddRange(UInt2(kept.Device.ManufacturerId));
                    data.AddRange(UInt2(kept.Device.ExpandedDeviceType));
                    data.AddRange(kept.Device.LongAddress.Skip(2));
                    data.Add(7);
                    data.AddRange(Latin1(kept.Device.LongTag, LongTagLength));
                    data.AddRange(new byte[8]);                           // MAC address
                    break;
                case 143:                                                 // write a shadow list entry: index, card, channel, manufacturer, type, id, revision, tag, MAC
                    if (_shadow == null || request.Length < 52)
                    {
                        code = _shadow == null ? AccessRestricted : (byte)5;
                        break;
                    }
                    string tag = Encoding.GetEncoding("ISO-8859-1").GetString(request, 12, LongTagLength).TrimEnd('\0', ' ');
                    _shadow.Add(new SubDevice
                    {
                        Card = request[2],
                        Channel = request[3],
                        Device = new HartDevice { ManufacturerId = (ushort)((request[4] << 8) | request[5]), ExpandedDeviceType = (ushort)((request[6] << 8) | request[7]), DeviceId = (uint)((request[8] << 16) | (request[9] << 8) | request[10]), Tag = tag, LongTag = tag },
                    });
                    break;
                case 167:                                                 // map a ModBus register: id, tag, register type, number (2), information code, mapping code, swap option
                case 168:                                                 // unmap: id, tag, register type, number, action; id 0 and number 0 unmap every register of the type
                    if (request.Length < (command == 167 ? 43 : 41))
                    {
                        code = 5;
                        break;
                    }
                    byte[] record = request.Skip(UniqueIdLength + LongTagLength).Take(6).ToArray();
                    bool all = command == 168 && id.All(b => b == 0) && record[1] == 0 && record[2] == 0;
                    foreach (KeyValuePair<string, List<byte[]>> map in _modbus.Where(m => all || m.Key == Hex(id)))
                    {
                        map.Value.RemoveAll(r => r[0] == record[0] && (all || (r[1] == record[1] && r[2] == record[2])));
                    }
                    if (command == 167)
                    {
                        if (!_modbus.ContainsKey(Hex(id)))
                        {
                            _modbus[Hex(id)] = new List<byte[]>();
                        }
                        _modbus[Hex(id)].Add(record);
                    }
                    data = new List<byte>(request.Take(UniqueIdLength + LongTagLength + (command == 167 ? 7 : 3)));
                    break;
                case 169:                                                 // read the ModBus map: id, tag, count, start index -> id, tag, count, start, total, record size, records
                    List<byte[]> records;
                    if (request.Length < 40 || !_modbus.TryGetValue(Hex(id), out records))
                    {
                        records = new List<byte[]>();
                    }
                    int first = (request[38] << 8) | request[39];
                    byte[][] part = records.Skip(first).Take(request[37]).ToArray();
                    data = new List<byte>(request.Take(UniqueIdLength + LongTagLength)) { (byte)part.Length, request[38], request[39] };
                    data.AddRange(UInt2(records.Count));
                    data.Add(6);
                    foreach (byte[] r in part)
                    {
                        data.AddRange(r);
                    }
                    break;
                case 144:                                                 // device variables of the sub-device at the index: index, status, loop current, unit and value of PV, SV, TV, QV
                    int at = request.Length >= 2 ? (request[0] << 8) | request[1] : 0;
                    if (at < 1 || at > _subDevices.Count)
                    {
                        code = InvalidSelection;
                        break;
                    }
                    HartDevice measured = _subDevices[at - 1].Device;
                    data = new List<byte>(UInt2(at)) { 0 };
                    data.AddRange(Float(measured.Current()));
                    data.Add(measured.PrimaryUnit);
                    data.AddRange(Float(measured.PrimaryValue));
                    for (int i = 0; i < 3; i++)
                    {
                        data.Add(250);                                    // SV, TV, QV: unit "not used", value NaN
                        data.AddRange(Float(float.NaN));
                    }
                    break;
                case 821:                                                 // write the network access mode
                    if (request.Length >= 1)
                    {
                        _accessMode = request[0];
                    }
                    break;
                case 822:
                    data.Add(_accessMode);
                    break;
                default:
                    return null;
            }
            return data.ToArray();
        }

        /// <summary>The sub-device with the unique id.</summary>
        private SubDevice Named(byte[] id)
        {
            return _subDevices.FirstOrDefault(s => s.Device.LongAddress.SequenceEqual(id));
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes);
        }

        #endregion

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
