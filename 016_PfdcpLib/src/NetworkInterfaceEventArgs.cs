/*
 * Event arguments carrying one PfdcpNetworkInterface, assigned in the constructor and exposed
 * through a privately set property.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;


namespace PfdcpLib
{
  public class NetworkInterfaceEventArgs : EventArgs
  {
    public PfdcpNetworkInterface Interface { get; private set; }

    public NetworkInterfaceEventArgs(PfdcpNetworkInterface nif)
    {
      Interface = nif;
    }
  }
}
