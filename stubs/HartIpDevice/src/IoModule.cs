// Stand-in for a HART-IP field device (see Program.cs): the I/O module behind the backplane gateway (Gateway.cs), as
// the module DTM (014) reaches it through the gateway's slot: command 75 polls the sub-device on an I/O card's HART
// channel (I/O card, channel, retries) and answers with the sub-device's identity, the data of its own answer to
// command 0; a card and channel without a sub-device answer response code 2 (invalid selection).
using System.Collections.Generic;
using System.Linq;

namespace HartIpDevice
{
    internal sealed partial class Gateway
    {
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
    }
}
