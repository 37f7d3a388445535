using PrireLin.Tools.NetworkClasses;

namespace PfdcpLib
{
  public class PfdcpRequest
  {
    public IPAddress TargetAddress { get; set; }
    public PfdcpFrame PfdcpFrame { get; set; }
    public bool MultipleResponsesExpected { get; set; }
    /// <summary>
    /// Defaults set in the constructor are a 1000 ms timeout and 2 retries.
    /// </summary>
    public uint TimeoutMs { get; set; }
    public uint Retries { get; set; }
    public object Tag { get; set; }

    public PfdcpRequest(IPAddress targetAddress, PfdcpFrame request)
    {
      TargetAddress = targetAddress;
      PfdcpFrame = request;
      MultipleResponsesExpected = false;
      TimeoutMs = 1000;
      Retries = 2;
    }

    /// <summary>
    /// The proxy header carries the real target's address and IP, while the outer header and
    /// TargetAddress point to the proxy.
    /// </summary>
    public void ConvertToProxyRequest(IPAddress proxyIpAddress, PfdcpAddress proxyPfdcpAddress)
    /* Description of transformation:
     * current target address holds the final target ip address: set this as the proxy header target address
     * change the target address of this request to the proxy address to where the proxy request needs to be sent
     * change the destination pfdcp address to the proxy pfdcp address
     * change the packet type of the header to Proxy (65536)
     */
    {
      // Only packet type 0 can be converted, so converting twice throws instead of nesting proxy
      // headers.
      if (this.PfdcpFrame.Header.PacketType != 0)
      {
        throw new System.InvalidOperationException("Only regular request can be converted to proxy requests!");
      }
      this.PfdcpFrame.Header.PacketType = 65536;
      // Save the original destination before it is overwritten with the proxy address below.
      this.PfdcpFrame.ProxyHeader.PfdcpAddress = this.PfdcpFrame.Header.DestinationAddress;
      this.PfdcpFrame.ProxyHeader.IPAddress = this.TargetAddress;
      // Option 1 tells the proxy that several responses may come back for this request.
      this.PfdcpFrame.ProxyHeader.Options = (uint)(this.MultipleResponsesExpected ? 1 : 0);

      this.PfdcpFrame.Header.DestinationAddress = proxyPfdcpAddress;
      this.TargetAddress = proxyIpAddress;
    }
  }
}
