// Stand-in for a PFDCP field device on the network, built from 015 and 016's own frame code. It
// listens on UDP port 25062 of one loopback address (127.0.0.x, never 0.0.0.0) and on the loopback
// broadcast address 127.255.255.255 (shared by every stand-in), answers GetConfigurationKeys
// requests with its state, takes the IP/mask/gateway/DHCP writes of "PfdcpTool -cfgdev" and applies
// them after --apply-delay ms, or refuses them with --refuse <status>. A request whose destination
// is a MAC address other than its own is ignored. Its state comes from the command line:
//   PfdcpDevice.exe --mac M --serial S --tag T --type P [--ip 127.0.0.x] [--addr A] [--mask M]
//                   [--gw G] [--dhcp 0|1] [--apply-delay ms] [--refuse status]
// It runs until it is killed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using PfdcpLib;
using PrireLin.Tools.NetworkClasses;

namespace PfdcpDevice
{
  internal static class PfdcpDevice
  {
    /// <summary>
    /// The writable keys and the reported keys they change.
    /// </summary>
    private static readonly Dictionary<string, string> Writable = new Dictionary<string, string>
    {
      { PfdcpKeys.IP.AddrIpv4(), PfdcpKeys.IP.AddrActIpv4() },
      { PfdcpKeys.IP.NetmaskIpv4(), PfdcpKeys.IP.NetmaskActIpv4() },
      { PfdcpKeys.IP.GatewayIpv4(), PfdcpKeys.IP.GatewayActIpv4() },
      { PfdcpKeys.IP.Dhcp(), PfdcpKeys.IP.DhcpAct() },
    };

    private static readonly PfdcpVariableList State = new PfdcpVariableList();
    private static PfdcpAddressMac ownAddress;
    private static int applyDelayMs;
    private static uint refuseStatus;
    private static UdpClient unicast;

    private static int Main(string[] args)
    {
      var options = new Dictionary<string, string>();
      for (int i = 0; i + 1 < args.Length; i += 2)
        options[args[i].ToLowerInvariant()] = args[i + 1];
      string ip = Option(options, "--ip", "127.0.0.1");
      if (!ip.StartsWith("127.") || !PrireLin.Tools.NetworkClasses.IPAddress.TryParse(ip, true, false) || args.Length % 2 != 0
       || !options.ContainsKey("--mac") || !options.ContainsKey("--serial") || !options.ContainsKey("--tag") || !options.ContainsKey("--type"))
      {
        Console.WriteLine("Usage: PfdcpDevice.exe --mac M --serial S --tag T --type P [--ip 127.0.0.x] [--addr A] [--mask M] [--gw G] [--dhcp 0|1] [--apply-delay ms] [--refuse status]");
        return 1;
      }

      var mac = new MacAddress(options["--mac"]);
      ownAddress = new PfdcpAddressMac(mac);
      applyDelayMs = int.Parse(Option(options, "--apply-delay", "0"));
      refuseStatus = uint.Parse(Option(options, "--refuse", "0"));
      State.Add(new PfdcpVarString(PfdcpKeys.Generic.Serial, options["--serial"]));
      State.Add(new PfdcpVarString(PfdcpKeys.Generic.Tag, options["--tag"]));
      State.Add(new PfdcpVarString(PfdcpKeys.Generic.ProductType, options["--type"]));
      State.Add(new PfdcpVarMacAddress(PfdcpKeys.Ethernet.MacAddress(), mac));
      State.Add(new PfdcpVarIPAddress(PfdcpKeys.IP.AddrActIpv4(), new PrireLin.Tools.NetworkClasses.IPAddress(Option(options, "--addr", ip))));
      State.Add(new PfdcpVarIPAddress(PfdcpKeys.IP.NetmaskActIpv4(), new PrireLin.Tools.NetworkClasses.IPAddress(Option(options, "--mask", "255.0.0.0"))));
      State.Add(new PfdcpVarIPAddress(PfdcpKeys.IP.GatewayActIpv4(), new PrireLin.Tools.NetworkClasses.IPAddress(Option(options, "--gw", "0.0.0.0"))));
      State.Add(new PfdcpVarBoolean(PfdcpKeys.IP.DhcpAct(), Option(options, "--dhcp", "0") == "1"));

      unicast = new UdpClient(new IPEndPoint(System.Net.IPAddress.Parse(ip), PfdcpConsts.DefaultServerPort));
      var broadcast = new UdpClient();
      broadcast.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
      broadcast.Client.Bind(new IPEndPoint(System.Net.IPAddress.Parse("127.255.255.255"), PfdcpConsts.DefaultServerPort));

      Console.WriteLine("PFDCP device stand-in " + mac.ToString() + " listening on " + ip + ":" + PfdcpConsts.DefaultServerPort.ToString()
                        + " and 127.255.255.255:" + PfdcpConsts.DefaultServerPort.ToString());
      new Thread(() => Serve(broadcast)) { IsBackground = true }.Start();
      Serve(unicast);
      return 0;
    }

    private static string Option(Dictionary<string, string> options, string name, string defaultValue)
    {
      string value;
      return options.TryGetValue(name, out value) ? value : defaultValue;
    }

    private static void Serve(UdpClient socket)
    {
      while (true)
      {
        IPEndPoint sender = null;
        byte[] data = socket.Receive(ref sender);
        PfdcpFrame request;
        try
        {
          request = PfdcpFrame.CreateFromBinary(new PfdcpReader(data));
        }
        catch (Exception)
        {
          continue;
        }
        PfdcpFrame reply = Answer(request);
        if (reply == null)
          continue;
        var stream = new MemoryStream();
        reply.Serialize(new PfdcpWriter(stream));
        unicast.Send(stream.ToArray(), (int)stream.Length, sender);
      }
    }

    /// <summary>
    /// The reply to a request, or null when the request is not for this device.
    /// </summary>
    private static PfdcpFrame Answer(PfdcpFrame request)
    {
      var destination = request.Header.DestinationAddress;
      if (request.Header.PacketType != (uint)PfdcpPacketType.RegularRequest
       || !(destination is PfdcpAddressEmpty || destination.Equals(ownAddress)))
        return null;

      var reply = new PfdcpFrame();
      reply.Header.PacketType = (uint)PfdcpPacketType.RegularResponse;
      reply.Header.RequestId = request.Header.RequestId;
      reply.Header.SourceAddress = ownAddress;
      reply.Header.DestinationAddress = request.Header.SourceAddress;

      var keys = request.GetVariable<PfdcpVarString>(PfdcpKeys.GetConfigurationKeys);
      lock (State)
      {
        if (keys != null)
        {
          foreach (string key in keys.Value.Split(';'))
          {
            if (State[key] != null)
              reply.Variables.Add(State[key]);
          }
          return reply;
        }

        reply.Header.Status = refuseStatus;
        foreach (var variable in request.Variables)
        {
          if (!Writable.ContainsKey(variable.Key))
            reply.Header.Status = (uint)PfdcpStatus.UnknownVariableKey;
          else if (State[Writable[variable.Key]].Type != variable.Type)
            reply.Header.Status = (uint)PfdcpStatus.InvalidVariableValue;
        }
      }
      if (reply.Header.Status == (uint)PfdcpStatus.Success)
        Task.Delay(applyDelayMs).ContinueWith(task => Apply(request.Variables));
      return reply;
    }

    private static void Apply(PfdcpVariableList written)
    {
      lock (State)
      {
        foreach (var variable in written)
        {
          string reportedKey = Writable[variable.Key];
          State.Remove(State[reportedKey]);
          variable.Key = reportedKey;
          State.Add(variable);
          Console.WriteLine("applied " + reportedKey);
        }
      }
    }
  }
}
