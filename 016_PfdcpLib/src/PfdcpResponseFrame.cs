/*
 * Records one received frame with its local and remote endpoints and optional timing values. It
 * can rewrite a frame that carries a proxy header into a regular one by copying that header's
 * values over the main header and the remote endpoint.
 */
using System;
using System.Net;

namespace PfdcpLib
{
  public class PfdcpResponseFrame
  {
    public IPEndPoint RemoteEndPoint { get; private set; }
    public IPEndPoint LocalEndPoint { get; private set; }
    public PfdcpFrame PfdcpFrame { get; private set; }

    public DateTime RequestTimeStamp { get; set; }
    public TimeSpan ResponseDelay { get; set; }
    
    public PfdcpResponseFrame(IPEndPoint localEndPoint, IPEndPoint remoteEndPoint, PfdcpFrame pfdcpFrame)
    {
      LocalEndPoint = localEndPoint;
      RemoteEndPoint = remoteEndPoint;
      PfdcpFrame = pfdcpFrame;
    }

    public void ConvertToRegularResponse()
    {
      // Throws unless the packet type is 65537. The remote endpoint becomes the proxy header's IP
      // address on fixed port 25062. Status, protocol version and source address are copied before
      // the packet type is set to 1.
      if (this.PfdcpFrame.Header.PacketType != 65537)
      {
        throw new InvalidOperationException("Only proxy response can be converted to regular response!");
      }
      this.RemoteEndPoint = new IPEndPoint(this.PfdcpFrame.ProxyHeader.IPAddress.DotNetIpAddress, 25062);

      this.PfdcpFrame.Header.Status = this.PfdcpFrame.ProxyHeader.Status;
      this.PfdcpFrame.Header.ProtocolVersion = this.PfdcpFrame.ProxyHeader.ProtocolVersion;
      this.PfdcpFrame.Header.SourceAddress = this.PfdcpFrame.ProxyHeader.PfdcpAddress;
      this.PfdcpFrame.Header.PacketType = 1;
    }
  }
}
