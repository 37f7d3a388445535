using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using PrireLin.Tools.NetworkClasses;

namespace PfdcpLib
{
  /// <summary>
  /// Sends PFDCP requests over UDP and collects the replies, matched by request id.
  /// The interfaces used are named, comma separated, by the environment variable PFDCP_INTERFACES or
  /// else by the appSetting "PfdcpInterfaces" of the program's config file; with neither, every
  /// interface that is up and has a MAC address. Each IPv4 address of those interfaces gets one
  /// socket. A broadcast request goes to each interface's broadcast address (address | ~mask), a
  /// unicast request through the interfaces whose subnet holds the target, both to
  /// PfdcpConsts.DefaultServerPort. A request is sent again after TimeoutMs until Retries are used
  /// up; it is finished by the first reply, or when MultipleResponsesExpected only by the last
  /// timeout.
  /// </summary>
  public class PfdcpClient
  {
    public const string InterfacesVariable = "PFDCP_INTERFACES";
    public const string InterfacesSetting = "PfdcpInterfaces";

    public IList<PfdcpNetworkInterface> NetworkInterfaces { get; private set; }

    public uint NextRequestId
    {
      get { return (uint)Interlocked.Increment(ref this.lastRequestId); }
    }

    private class PendingRequest
    {
      public PfdcpResponse Response;
      public byte[] Data;
      public DateTime SentAt;
      public ManualResetEvent Done = new ManualResetEvent(false);
      public Timer Timer;
    }

    private int lastRequestId;
    private volatile bool closed;
    private readonly List<UdpClient> sockets = new List<UdpClient>();
    private readonly Dictionary<uint, PendingRequest> requests = new Dictionary<uint, PendingRequest>();


    /// <param name="useServerPort">true binds the local sockets to PfdcpConsts.DefaultServerPort,
    /// false to a free port.</param>
    public PfdcpClient(bool useServerPort)
    {
      this.NetworkInterfaces = ChooseInterfaces();
      foreach (var nif in this.NetworkInterfaces)
      {
        var socket = new UdpClient(new IPEndPoint(nif.IPAddress.DotNetIpAddress, useServerPort ? PfdcpConsts.DefaultServerPort : 0));
        socket.EnableBroadcast = true;
        this.sockets.Add(socket);
        new Thread(() => Receive(socket)) { IsBackground = true }.Start();
      }
    }

    private static List<PfdcpNetworkInterface> ChooseInterfaces()
    {
      string setting = Environment.GetEnvironmentVariable(InterfacesVariable) ?? ConfigurationManager.AppSettings[InterfacesSetting];
      var names = string.IsNullOrEmpty(setting) ? null : setting.Split(',').Select(name => name.Trim()).ToList();

      var chosen = new List<PfdcpNetworkInterface>();
      foreach (var nif in NetworkInterface.GetAllNetworkInterfaces())
      {
        bool hasMac = nif.GetPhysicalAddress().GetAddressBytes().Length == 6;
        if (names == null ? nif.OperationalStatus != OperationalStatus.Up || !hasMac : !names.Contains(nif.Name))
          continue;

        foreach (var ipInfo in nif.GetIPProperties().UnicastAddresses)
        {
          if (ipInfo.Address.AddressFamily != AddressFamily.InterNetwork)
            continue;
          chosen.Add(new PfdcpNetworkInterface(hasMac ? nif : new InterfaceWithoutMac(nif),
                                               new PrireLin.Tools.NetworkClasses.IPAddress(ipInfo.Address),
                                               new SubnetMask(ipInfo.IPv4Mask.GetAddressBytes()),
                                               PfdcpNetworkInterface.CreateConfigHash(nif, ipInfo)));
        }
      }
      return chosen;
    }

    /// <summary>
    /// The request's frame is written now; a later change to the frame needs another Send. The
    /// handle is set when the request is finished, or by Close.
    /// </summary>
    public WaitHandle Send(PfdcpRequest request)
    {
      var stream = new MemoryStream();
      request.PfdcpFrame.Serialize(new PfdcpWriter(stream));
      var pending = new PendingRequest { Response = new PfdcpResponse(request), Data = stream.ToArray(), SentAt = DateTime.Now };

      lock (this.requests)
      {
        this.requests[request.PfdcpFrame.Header.RequestId] = pending;
        if (this.closed)
        {
          pending.Done.Set();
          return pending.Done;
        }
        Transmit(pending);
        pending.Timer = new Timer(state => OnTimeout(pending), null, request.TimeoutMs, System.Threading.Timeout.Infinite);
      }
      return pending.Done;
    }

    /// <summary>
    /// The replies to a sent request (none when nobody answered), or null for an id never sent.
    /// </summary>
    public PfdcpResponse GetResponse(uint requestId)
    {
      lock (this.requests)
      {
        PendingRequest pending;
        return this.requests.TryGetValue(requestId, out pending) ? pending.Response : null;
      }
    }

    public void Close()
    {
      lock (this.requests)
      {
        this.closed = true;
        foreach (var pending in this.requests.Values)
          Finish(pending);
      }
      foreach (var socket in this.sockets)
        socket.Close();
    }

    private void Transmit(PendingRequest pending)
    {
      var target = pending.Response.Request.TargetAddress;
      for (int i = 0; i < this.NetworkInterfaces.Count; i++)
      {
        var nif = this.NetworkInterfaces[i];
        byte[] destination = target.AddressBytes;
        if (target.IsBroadcast)
        {
          destination = nif.IPAddress.AddressBytes;
          byte[] mask = nif.SubnetMask.MaskBytes;
          for (int b = 0; b < destination.Length; b++)
            destination[b] |= (byte)~mask[b];
        }
        else if (!nif.IPAddress.IsLocatedInSameSubnet(target, nif.SubnetMask))
        {
          continue;
        }
        try
        {
          this.sockets[i].Send(pending.Data, pending.Data.Length, new IPEndPoint(new System.Net.IPAddress(destination), PfdcpConsts.DefaultServerPort));
        }
        catch (SocketException)
        {
          // an interface that cannot send now gets no copy; the others still do
        }
      }
    }

    private void OnTimeout(PendingRequest pending)
    {
      lock (this.requests)
      {
        if (pending.Done.WaitOne(0))
          return;
        if (pending.Response.RetriesSent < pending.Response.Request.Retries)
        {
          pending.Response.RetriesSent++;
          Transmit(pending);
          pending.Timer.Change(pending.Response.Request.TimeoutMs, System.Threading.Timeout.Infinite);
        }
        else
        {
          Finish(pending);
        }
      }
    }

    private static void Finish(PendingRequest pending)
    {
      if (pending.Timer != null)
        pending.Timer.Dispose();
      pending.Done.Set();
    }

    private void Receive(UdpClient socket)
    {
      var localEndPoint = (IPEndPoint)socket.Client.LocalEndPoint;
      while (!this.closed)
      {
        IPEndPoint remoteEndPoint = null;
        PfdcpFrame frame;
        try
        {
          byte[] data = socket.Receive(ref remoteEndPoint);
          frame = PfdcpFrame.CreateFromBinary(new PfdcpReader(data));
        }
        catch (ObjectDisposedException)
        {
          return;
        }
        catch (Exception)
        {
          // a socket error or a datagram that is no PFDCP frame
          continue;
        }
        AddResponse(localEndPoint, remoteEndPoint, frame);
      }
    }

    private void AddResponse(IPEndPoint localEndPoint, IPEndPoint remoteEndPoint, PfdcpFrame frame)
    {
      lock (this.requests)
      {
        PendingRequest pending;
        if (!this.requests.TryGetValue(frame.Header.RequestId, out pending) || pending.Done.WaitOne(0))
          return;

        var response = new PfdcpResponseFrame(localEndPoint, remoteEndPoint, frame);
        response.RequestTimeStamp = pending.SentAt;
        response.ResponseDelay = DateTime.Now - pending.SentAt;
        if (frame.Header.PacketType == (uint)PfdcpPacketType.ProxyResponse)
          response.ConvertToRegularResponse();
        else if (frame.Header.PacketType != (uint)PfdcpPacketType.RegularResponse)
          return;

        pending.Response.AddResponse(response);
        if (!pending.Response.Request.MultipleResponsesExpected)
          Finish(pending);
      }
    }

    /// <summary>
    /// An interface that reports no physical address (Mono reports none for the loopback
    /// interface, whose Linux address is 00:00:00:00:00:00) is listed with six zero bytes.
    /// </summary>
    private class InterfaceWithoutMac : NetworkInterface
    {
      private readonly NetworkInterface nif;

      public InterfaceWithoutMac(NetworkInterface nif)
      {
        this.nif = nif;
      }

      public override string Name { get { return this.nif.Name; } }

      public override string Description { get { return this.nif.Description; } }

      public override IPInterfaceProperties GetIPProperties()
      {
        return this.nif.GetIPProperties();
      }

      public override PhysicalAddress GetPhysicalAddress()
      {
        return new PhysicalAddress(new byte[6]);
      }
    }
  }
}
