/*
 * Pairs an operating-system network interface with an IPv4 address, a subnet mask and an integer
 * fingerprint of its configuration, all fixed at construction.
 */
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using PrireLin.Tools.NetworkClasses;

namespace PfdcpLib
{
  public class PfdcpNetworkInterface
  {
    public System.Net.NetworkInformation.NetworkInterface Interface { get; private set; }
    public PrireLin.Tools.NetworkClasses.IPAddress IPAddress { get; private set; }
    public SubnetMask SubnetMask { get; private set; }
    public int ConfigHash { get; private set; }

    public PfdcpNetworkInterface(System.Net.NetworkInformation.NetworkInterface nif, PrireLin.Tools.NetworkClasses.IPAddress ipAddress, SubnetMask subnetMask, int configHash)
    {
      Interface = nif;
      IPAddress = ipAddress;
      SubnetMask = subnetMask;
      ConfigHash = configHash;
    }

    public static int CreateConfigHash(System.Net.NetworkInformation.NetworkInterface ni, UnicastIPAddressInformation ipAddrInfo)
    {
      // Bitwise-ORs the hash codes of every gateway address, the unicast address and its IPv4
      // mask. With no gateways, only the last two contribute. OR is order-independent, so the
      // order in which gateways are listed does not change the result.
      int configHash = 0;
      var nip = ni.GetIPProperties();
      if (nip.GatewayAddresses.Count > 0)
      {
        foreach (GatewayIPAddressInformation gateway in nip.GatewayAddresses)
        {
          configHash |= gateway.Address.GetHashCode();
        }
      }
      configHash |= ipAddrInfo.Address.GetHashCode();
      configHash |= ipAddrInfo.IPv4Mask.GetHashCode();
      return configHash;
    }
  }
}
