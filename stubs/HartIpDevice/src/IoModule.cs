// Stand-in for a HART-IP field device (see Program.cs): the I/O module behind the backplane gateway (Gateway.cs), as
// the module DTM (014) reaches it through the gateway's slot: command 75 polls the sub-device on an I/O card's HART
// channel (I/O card, channel, retries) and answers with the sub-device's identity, the data of its own answer to
// command 0; a card and channel without a sub-device answer response code 2 (invalid selection).
// A sub-device on channel 0 of its I/O card is the module itself (the gateway lists a card's channel 0 as the module);
// it answers the commands of its driver (009) that 014 wraps in command 77, and keeps what is written:
//   0, 1, 2, 3 identity and value of its --sub-devices entry; 12/17, 13/18, 16/19, 20/22, 773/774, 797/798 values
//   written and read back (message, tag/descriptor/date, final assembly number, long tag, network id, radio power);
//   41 self test, 42 reset (ends a temporary lock); 48 additional status (not joined, no join key set); 71/76 lock;
//   768 join key (refused with 16 once joined), 769 join status, 771 join mode (joins once a key is set), 799
//   advertising; 102-109 burst messages (105 reads back what 102-104 and 107-109 wrote); 102 and 115-118 event
//   notifications; 111/112 block transfer (the bytes sent through a port since it was opened are kept); 172/173 values by index
//   (written, then read back; zeros before); 75, 77 as the gateway answers them; 74 and 84 for the sub-devices on the
//   other channels of its own I/O card (84 index 0: the module); 780 the neighbor health list of --neighbors
//   NICK:RSL,... (nickname, mean RSL in dBm; no packets counted; none given: not joined, response code 2).
//   An expanded command comes in command 31 with its number first. The device status is the module's own (HartDevice.cs:
//   0x40 after a write).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace HartIpDevice
{
    internal sealed partial class Gateway
    {
        /// <summary>The modules' neighbors (--neighbors NICK:RSL,...; null: none, the modules have not joined).</summary>
        public string Neighbors;

        private byte[] PollSubDevice(byte[] request, ref byte code)
        {
            SubDevice sub = request.Length >= 2 ? _subDevices.FirstOrDefault(s => s.Card == request[0] && s.Channel == request[1]) : null;
            byte[] identity = sub == null ? null : sub.Device.Answer(HartFrame.ParseRequest(Command0Request(sub.Device)));
            if (identity == null)
            {
                code = InvalidSelection;
                return new byte[0];
            }
            // The answer frame: delimiter, 5 address bytes, command, byte count, response code, status, data, checksum.
            return identity.Skip(10).Take(identity.Length - 11).ToArray();
        }

        /// <summary>Command 0 to the device's long address (the frame without preambles, checksum included).</summary>
        private static byte[] Command0Request(HartDevice device)
        {
            var frame = new List<byte> { 0x82 };
            frame.AddRange(device.LongAddress);
            frame.Add(0);
            frame.Add(0);
            frame.Add((byte)frame.Aggregate(0, (x, b) => x ^ b));
            return frame.ToArray();
        }

        /// <summary>The answer of the sub-device to a frame passed to it: the module's where it is one.</summary>
        private byte[] SubDeviceAnswer(SubDevice sub, HartFrame inner)
        {
            if (sub.Channel == 0 && sub.Module == null)
            {
                sub.Module = new IoModule(this, sub.Device);
            }
            return sub.Module != null ? sub.Module.Answer(inner) : sub.Device.Answer(inner);
        }

        /// <summary>The I/O module's state and its answers.</summary>
        private sealed class IoModule
        {
            private const byte AccessRestricted = 16;
            private const byte NotJoined = 0x01;
            private const byte NoJoinKeySet = 0x08;
            private const ushort JoinedAndOperating = 0x0100 | 0x0400;
            private const byte PortOpen = 1;
            private const int IndexedValueLength = 32;
            private const int EventMaskCount = 26;

            private static readonly Dictionary<int, int> ReadOfWrite = new Dictionary<int, int>
            {
                { 17, 12 }, { 18, 13 }, { 19, 16 }, { 22, 20 }, { 773, 774 }, { 797, 798 },
            };

            private readonly Gateway _gateway;
            private readonly HartDevice _device;
            private readonly Dictionary<int, byte[]> _values = new Dictionary<int, byte[]>();
            private readonly Dictionary<int, byte[]> _indexed = new Dictionary<int, byte[]>();
            private readonly Dictionary<byte, byte[]> _reportedSubDevice = new Dictionary<byte, byte[]>();
            private readonly Dictionary<byte, Dictionary<int, byte[]>> _messages = new Dictionary<byte, Dictionary<int, byte[]>>();
            private readonly Dictionary<byte, List<byte>> _transferred = new Dictionary<byte, List<byte>>();
            private readonly Dictionary<byte, byte> _portFunction = new Dictionary<byte, byte>();
            private byte _lockCode;
            private bool _joinKeySet;
            private bool _joined;
            private byte _joinMode;

            public IoModule(Gateway gateway, HartDevice device)
            {
                _gateway = gateway;
                _device = device;
                _values[12] = HartDevice.PackedAscii(device.Message, 32);
                _values[13] = HartDevice.PackedAscii(device.Tag, 8).Concat(HartDevice.PackedAscii(device.Descriptor, 16))
                    .Concat(new[] { (byte)device.Date.Day, (byte)device.Date.Month, (byte)(device.Date.Year - 1900) }).ToArray();
                _values[16] = new byte[3];
                _values[20] = Latin1(device.LongTag, 32);
                _values[774] = new byte[2];
                _values[798] = new byte[1];
            }

            /// <summary>The answer to the frame, or null where it is addressed to another device.</summary>
            public byte[] Answer(HartFrame request)
            {
                if (!request.IsLong || !request.Address.SequenceEqual(_device.LongAddress))
                {
                    return _device.Answer(request);
                }
                byte[] data = request.Data;
                int command = request.Command;
                byte[] expansion = new byte[0];
                if (command == 31 && data.Length >= 2)
                {
                    expansion = data.Take(2).ToArray();
                    command = (data[0] << 8) | data[1];
                    data = data.Skip(2).ToArray();
                }
                byte code = 0;
                byte[] answer = Data(command, data, ref code);
                if (answer == null)
                {
                    return _device.Answer(request);
                }
                Console.WriteLine("module " + _device.Tag + " command " + command + " [" + BitConverter.ToString(data) + "] answered " + code);
                return request.BuildResponse(code, code == 0 ? _device.StatusAfter(command) : _device.Status, expansion.Concat(answer).ToArray());
            }

            private byte[] Data(int command, byte[] request, ref byte code)
            {
                int read;
                if (ReadOfWrite.TryGetValue(command, out read))
                {
                    _values[read] = request;
                    return request;
                }
                switch (command)
                {
                    case 12:
                    case 13:
                    case 16:
                    case 20:
                    case 774:
                    case 798:
                        return _values[command];
                    case 41:
                        return new byte[0];
                    case 42:
                        if (_lockCode == 1)
                        {
                            _lockCode = 0;                                // a temporary lock ends with the reset
                        }
                        return new byte[0];
                    case 48:
                        var status = new byte[25];
                        status[0] = (byte)((_joined ? 0 : NotJoined) | (_joinKeySet ? 0 : NoJoinKeySet));
                        return status;
                    case 71:
                        _lockCode = request.Length > 0 ? request[0] : (byte)0;
                        return new[] { _lockCode };
                    case 76:
                        // locked; permanently (2); all masters (3)
                        return new[] { (byte)(_lockCode == 0 ? 0 : 0x01 | (_lockCode == 2 ? 0x02 : 0) | (_lockCode == 3 ? 0x08 : 0)) };
                    case 74:
                        byte[] system = _gateway.Data((byte)command, request, ref code);
                        system[3] = 0;
                        system[4] = (byte)(OwnCard().Count - 1);            // devices detected: the module's own sub-devices
                        return system;
                    case 84:
                        List<SubDevice> own = OwnCard();
                        int index = Index(request);
                        if (index < 0 || index >= own.Count)
                        {
                            code = EndOfList;
                            return request.Take(2).ToArray();
                        }
                        return request.Take(2).Concat(_gateway.Data(84, UInt2(_gateway._subDevices.IndexOf(own[index]) + 1), ref code).Skip(2)).ToArray();
                    case 75:
                    case 77:
                        return _gateway.Data((byte)command, request, ref code);
                    case 780:
                        return NeighborHealthList(request, ref code);
                    case 102:
                        if (request.Length >= 3)
                        {
                            _reportedSubDevice[request[2]] = request.Take(2).ToArray();
                        }
                        return request;
                    case 103:
                    case 104:
                    case 116:
                    case 117:
                    case 118:
                        if (request.Length > 0)
                        {
                            Message(request[0])[command] = request.Skip(1).ToArray();
                        }
                        return request;
                    case 107:
                    case 108:
                    case 109:
                        if (request.Length > 0)
                        {
                            Message(request[request.Length - 1])[command] = request.Take(request.Length - 1).ToArray();
                        }
                        return request;
                    case 105:
                        return request.Length > 0 ? BurstMessage(request[0]) : request;
                    case 115:
                        return request.Length > 0 ? EventMessage(request[0]) : request;
                    case 111:
                        // port, function, maximum length of the master, master's start byte counter
                        if (request.Length < 5)
                        {
                            return request;
                        }
                        _portFunction[request[0]] = request[1];
                        if (request[1] == PortOpen)
                        {
                            _transferred[request[0]] = new List<byte>();
                        }
                        return new[] { request[0], request[1], request[2] }.Concat(UInt2(Transferred(request[0]).Count)).ToArray();
                    case 112:
                        // port, function, byte count, master byte count, slave byte count expected, data
                        byte function;
                        if (request.Length < 6 || !_portFunction.TryGetValue(request[0], out function) || function != PortOpen)
                        {
                            code = InvalidSelection;
                            return new byte[0];
                        }
                        Transferred(request[0]).AddRange(request.Skip(6));
                        return new[] { request[0], request[1], (byte)0 }.Concat(UInt2(Transferred(request[0]).Count)).Concat(new byte[] { 0 }).ToArray();
                    case 172:
                        byte[] value;
                        return request.Concat(_indexed.TryGetValue(Index(request), out value) ? value : new byte[IndexedValueLength]).ToArray();
                    case 173:
                        _indexed[Index(request)] = request.Skip(2).ToArray();
                        return request;
                    case 768:
                        if (_joined)
                        {
                            code = AccessRestricted;
                            return new byte[0];
                        }
                        _joinKeySet = request.Any(b => b != 0);
                        return request;
                    case 769:
                        var join = new List<byte> { (byte)(_joined ? 0 : 1) };    // wireless operation mode
                        join.AddRange(UInt2(_joined ? JoinedAndOperating : 0));
                        join.AddRange(new byte[1 + 2 + 1 + 4 + 4]);             // neighbours, packets, attempts, timers
                        return join.ToArray();
                    case 771:
                        _joinMode = request.Length > 0 ? request[0] : (byte)0;
                        _joined = _joinKeySet && _joinMode != 0;
                        return request;
                    case 799:
                        return request.Concat(new byte[] { 0 }).ToArray();       // neighbours advertising
                    default:
                        return null;
                }
            }

            /// <summary>The sub-devices on the module's I/O card by channel, the module (channel 0) first.</summary>
            private List<SubDevice> OwnCard()
            {
                byte card = _gateway._subDevices.First(s => s.Device == _device).Card;
                return _gateway._subDevices.Where(s => s.Card == card).OrderBy(s => s.Channel).ToList();
            }

            /// <summary>780: table index, entries read, total, then per neighbor nickname, flags, mean RSL, packets
            /// transmitted, failed and received.</summary>
            private byte[] NeighborHealthList(byte[] request, ref byte code)
            {
                string[] neighbors = (_gateway.Neighbors ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                int index = request.Length > 0 ? request[0] : 0;
                if (index >= neighbors.Length)
                {
                    code = InvalidSelection;
                    return new byte[0];
                }
                int count = Math.Min(request.Length > 1 ? request[1] : 0, neighbors.Length - index);
                var data = new List<byte> { (byte)index, (byte)count, (byte)neighbors.Length };
                foreach (string[] neighbor in neighbors.Skip(index).Take(count).Select(n => n.Split(':')))
                {
                    data.AddRange(UInt2((int)Program.Number(neighbor[0])));
                    data.Add(0);                                                  // flags
                    data.Add((byte)sbyte.Parse(neighbor[1], CultureInfo.InvariantCulture));
                    data.AddRange(new byte[6]);                                   // no radio packets here
                }
                return data.ToArray();
            }

            /// <summary>What 102-109 or 115-118 wrote for the message, by command.</summary>
            private Dictionary<int, byte[]> Message(byte message)
            {
                Dictionary<int, byte[]> written;
                if (!_messages.TryGetValue(message, out written))
                {
                    _messages[message] = written = new Dictionary<int, byte[]>();
                }
                return written;
            }

            private byte[] Written(byte message, int command, int length)
            {
                byte[] data;
                return Message(message).TryGetValue(command, out data) && data.Length >= length ? data.Take(length).ToArray() : new byte[length];
            }

            /// <summary>105: control, expansion flag, device variable codes, message, messages, command, periods,
            /// trigger mode, classification, units, trigger level.</summary>
            private byte[] BurstMessage(byte message)
            {
                var data = new List<byte>(Written(message, 109, 1)) { 31 };
                data.AddRange(Written(message, 107, 8));
                data.Add(message);
                data.Add(10);
                data.AddRange(Written(message, 108, 2));
                data.AddRange(Written(message, 103, 8));
                data.AddRange(Written(message, 104, 7));
                return data.ToArray();
            }

            /// <summary>The gateway's 835 for the module: the burst messages switched on (109), each with its command
            /// (108) and the packets published (none counted here).</summary>
            public byte[] BurstList()
            {
                byte[] on = _messages.Keys.Where(m => Written(m, 109, 1)[0] != 0).OrderBy(m => m).ToArray();
                var data = new List<byte> { (byte)on.Length };
                foreach (byte message in on)
                {
                    data.AddRange(Written(message, 108, 2));
                    data.AddRange(new byte[4]);
                }
                return data.ToArray();
            }

            /// <summary>115: message, events, status, control, first unacknowledged, retry, maximum update,
            /// debounce, masks.</summary>
            private byte[] EventMessage(byte message)
            {
                var data = new List<byte> { message, 5, 0 };
                data.AddRange(Written(message, 118, 1));
                data.AddRange(new byte[4]);
                data.AddRange(Written(message, 117, 12));
                data.AddRange(Written(message, 116, EventMaskCount));
                return data.ToArray();
            }

            /// <summary>The bytes sent through the port since it was opened.</summary>
            private List<byte> Transferred(byte port)
            {
                List<byte> bytes;
                if (!_transferred.TryGetValue(port, out bytes))
                {
                    _transferred[port] = bytes = new List<byte>();
                }
                return bytes;
            }

            private static int Index(byte[] request)
            {
                return request.Length >= 2 ? (request[0] << 8) | request[1] : -1;
            }
        }
    }
}
