// Stand-in for a HART-IP field device (host hardware this machine lacks). It binds UDP port 5094 (the HART-IP port
// the communication DTM 010 scans) on one loopback address (127.0.0.x, never 0.0.0.0) and answers session initiate,
// keep-alive, session close and the HART commands 010 sends (0, 1, 2, 3, 12, 13, 20) as one HART device with the
// identity given on the command line:
//   HartIpDevice.exe --manufacturer M --device-type T --device-id D --tag TAG [--ip 127.0.0.x] [--port 5094]
//                    [--poll 0..63] [--long-tag T] [--descriptor T] [--message T] [--pv value] [--unit code]
//                    [--range lower:upper] [--sub-devices CARD:CHANNEL:M:T:D:LONGTAG[:X:Y:Z],...] [--busy CMD:COUNT:CODE,...]
// Numbers are decimal or 0x hex. It prints one line per request and runs until it is killed. With --sub-devices or
// --busy the device is a backplane gateway (Gateway.cs) with the sub-devices behind it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

namespace HartIpDevice
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].ToLowerInvariant()] = args[i + 1];
            }
            IPAddress ip;
            if (args.Length % 2 != 0 || !IPAddress.TryParse(Option(options, "--ip", "127.0.0.1"), out ip) || !IPAddress.IsLoopback(ip)
                || !options.ContainsKey("--manufacturer") || !options.ContainsKey("--device-type") || !options.ContainsKey("--device-id") || !options.ContainsKey("--tag"))
            {
                Console.WriteLine("Usage: HartIpDevice.exe --manufacturer M --device-type T --device-id D --tag TAG [--ip 127.0.0.x] [--port 5094] [--poll 0..63]"
                                  + " [--long-tag T] [--descriptor T] [--message T] [--pv value] [--unit code] [--range lower:upper]"
                                  + " [--sub-devices CARD:CHANNEL:M:T:D:LONGTAG[:X:Y:Z],...] [--busy CMD:COUNT:CODE,...]");
                return 1;
            }
            string[] range = Option(options, "--range", "0:100").Split(':');
            var device = new HartDevice
            {
                ManufacturerId = (ushort)Number(options["--manufacturer"]),
                ExpandedDeviceType = (ushort)Number(options["--device-type"]),
                DeviceId = Number(options["--device-id"]) & 0xFFFFFF,
                PollAddress = (byte)(Number(Option(options, "--poll", "0")) & 0x3F),
                Tag = options["--tag"],
                LongTag = Option(options, "--long-tag", options["--tag"]),
                Descriptor = Option(options, "--descriptor", ""),
                Message = Option(options, "--message", ""),
                PrimaryValue = float.Parse(Option(options, "--pv", "0"), CultureInfo.InvariantCulture),
                PrimaryUnit = (byte)Number(Option(options, "--unit", "32")),
                LowerRange = float.Parse(range[0], CultureInfo.InvariantCulture),
                UpperRange = float.Parse(range[1], CultureInfo.InvariantCulture),
            };
            device.Gateway = Gateway.FromOptions(device, options);
            if (device.Gateway != null)
            {
                device.Gateway.Neighbors = Option(options, "--neighbors", null);
            }
            var server = new HartIpServer(ip, (int)Number(Option(options, "--port", "5094")));
            server.Add(device);
            Console.WriteLine("HART-IP device stand-in " + device.Tag + " listening on " + server.EndPoint + ", poll address " + device.PollAddress
                              + ", long address " + BitConverter.ToString(device.LongAddress));
            server.Serve(Console.WriteLine);
            return 0;
        }

        private static string Option(Dictionary<string, string> options, string name, string defaultValue)
        {
            string value;
            return options.TryGetValue(name, out value) ? value : defaultValue;
        }

        internal static uint Number(string text)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToUInt32(text.Substring(2), 16) : uint.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
