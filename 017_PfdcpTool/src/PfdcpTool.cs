/*
 * A command-line utility that finds PFDCP devices by UDP broadcast, prints their identity and IP
 * settings, and can reconfigure one device's IP address, subnet mask, gateway or DHCP flag. Main
 * picks a command from the first argument and hands the parsed option strings to a handler. Each
 * handler opens its own PfdcpClient, builds a request frame, waits on the handle Send returns,
 * reads the replies by request id, and closes the client. Most requests carry the static
 * DefaultGetConfigurationKeys list. Handlers return 0 on success, ExitCodeArgumentParseError for
 * bad input and ExitCodeExecutionFailed when the network step fails; Main returns that value as
 * the process exit code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrireLin.Tools.NetworkClasses;
using PfdcpLib;

/******************************************************************************/
namespace PfdcpTool
{
  internal class PfdcpTool
  {
    /// <summary>
    /// Exit codes returned from Main: -1 means the command line could not be used, -2 means the
    /// command was understood but a device or external step did not answer as needed.
    /// </summary>
    private static int ExitCodeArgumentParseError = -1;
    private static int ExitCodeExecutionFailed    = -2;

    /// <summary>
    /// Keys asked of every device on a scan or info request. The same instance is added to request
    /// frames in several places and is never modified: PerformScan copies its keys into a new
    /// object when extra keys are needed. PrintDeviceInfo and the summary table read these
    /// variables back by the same names.
    /// </summary>
    private static PfdcpVarGetConfigurationKeys DefaultGetConfigurationKeys
      = new PfdcpVarGetConfigurationKeys("Serial",
                                         "Tag",
                                         "ProductType",
                                         PfdcpKeys.Ethernet.MacAddress(),
                                         PfdcpKeys.IP.AddrActIpv4(),
                                         PfdcpKeys.IP.NetmaskActIpv4(),
                                         PfdcpKeys.IP.GatewayActIpv4(),
                                         PfdcpKeys.IP.DhcpAct());


    /****************************************************************************/
    static int Main(string[] args)
    {
      Console.WriteLine( "PFDCP Command Line Tool" );
      Console.WriteLine( " " );

      if (args.Length < 1)
      {
        PrintUsage();
        return ExitCodeArgumentParseError;
      }

      // Only the command and option names are lowercased, so they match in any case; option values
      // such as MAC or IP strings are passed on unchanged.
      string mainOpt = args[0].ToLowerInvariant();

      // scanning
      if (mainOpt == "-lstdev")
      {
        // With no second argument the summary table is printed; a single second argument must be
        // -detailed, and three or more arguments are rejected.
        bool detailed = false;

        // get all arguments
        if (args.Length == 2)
        {
          if (args[1].ToLowerInvariant() == "-detailed" )
          {
            detailed = true;
          }
          else
          {
            Console.WriteLine("Invalid option! '" + args[1] + "'");
            Console.WriteLine(" ");
            PrintUsage();
            return ExitCodeArgumentParseError;
          }
        }
        else
        {
          if (args.Length > 2)
          {
            Console.WriteLine("Invalid number of arguments!");
            Console.WriteLine(" ");
            PrintUsage();
            return ExitCodeArgumentParseError;
          }
        }

        return Scan(detailed);
      }

      // list interfaces
      if (mainOpt == "-lstif")
      {
        if (args.Length != 1)
        {
          Console.WriteLine("Invalid number of arguments!");
          Console.WriteLine(" ");
          PrintUsage();
          return ExitCodeArgumentParseError;
        }

        return ListInterfaces();
      }

      // get device info
      if (mainOpt == "-devinfo")
      {
        // Options are read as name/value pairs starting at index 1. The loop stops before the last
        // index, so a trailing option name with no value after it is not visited. A later -devmac
        // or -devip overwrites an earlier one.
        string devMac = null;
        string devIP  = null;

        // get all arguments
        for (int opt = 1; opt < args.Length -1; opt += 2)
        {
          switch (args[opt].ToLowerInvariant())
          {
            case "-devmac" : devMac = args[opt + 1]; break;
            case "-devip"  : devIP  = args[opt + 1]; break;

            default :
              Console.WriteLine("Invalid option! '" + args[opt] + "'");
              Console.WriteLine(" ");
              PrintUsage();
              return ExitCodeArgumentParseError;
          }
        }

        // DeviceInfo passes devSingle as false, so at least one of devMac or devIP must be given
        // or it returns a parse error.
        return DeviceInfo(devMac, devIP);
      }

      // configure device
      if (mainOpt == "-cfgdev")
      {
        string devMac     = null;
        string devIP      = null;
        bool   devSingle  = false;

        string ipAddress  = null;
        string subnetMask = null;
        string defaultGateway = null;
        string dhcpState  = null;

        // get all arguments
        for (int opt = 1; opt < args.Length -1 || (opt == args.Length -1 && args[opt].ToLowerInvariant() == "-devsingle"); opt += 2)
        {
          // The loop condition also admits the last argument when it is -devsingle, because that
          // flag has no value. For example, with args -cfgdev -dhcp 1 -devsingle (length 4), index
          // 1 reads -dhcp and 1, and index 3 is allowed only because it is -devsingle.
          switch (args[opt].ToLowerInvariant())
          {
            case "-devsingle" : devSingle = true; opt--; break;

            case "-devmac" : devMac = args[opt + 1]; break;
            case "-devip"  : devIP  = args[opt + 1]; break;

            case "-ip"     : ipAddress    = args[opt + 1]; break;
            case "-subnet" : subnetMask   = args[opt + 1]; break;
            case "-defgw"  : defaultGateway = args[opt + 1]; break;
            case "-dhcp"   : dhcpState     = args[opt + 1]; break;

            default :
              Console.WriteLine("Invalid option! '" + args[opt] + "'");
              Console.WriteLine(" ");
              PrintUsage();
              return ExitCodeArgumentParseError;
          }
        }

        return ConfigureDevice(devMac, devIP, devSingle, ipAddress, subnetMask, defaultGateway, dhcpState);
      }


      // Any arguments after this command are ignored.
      if (mainOpt == "-addfirewallexception")
      {
        return AddFirewallException();
      }


      // none of the known options were passed
      PrintUsage();
      // Reached for an unknown command. Exit code -1 tells a script the arguments were not usable.
      return ExitCodeArgumentParseError;
    }



    /****************************************************************************/
    static void PrintUsage()
    {
      Console.WriteLine( "Usage:" );
      Console.WriteLine( "PfdcpTool.exe command [options]" );
      Console.WriteLine( "   -lstif   - lists all local interfaces used for scanning for devices" );
      Console.WriteLine( "   -lstdev  - scans (local) subnet for PFDCP devices and prints out all found devices" );
      Console.WriteLine( "      -detailed     - shows detailed infos for all devices instead of a summary table" );
      Console.WriteLine( "   -devinfo - shows detailed information about a single device" );
      Console.WriteLine( "      -devmac {mac} - identifies the target device using the passed MAC address" );
      Console.WriteLine( "      -devip {ip}   - identifies the target device using the passed IP address" );
      Console.WriteLine( "   -cfgdev  - sets a new configuration for the specified device" );
      Console.WriteLine( "      -devmac {mac} - identifies the target device using the passed MAC address" );
      Console.WriteLine( "      -devip {ip}   - identifies the target device using the passed IP address" );
      Console.WriteLine( "      -devsingle    - if only one PFDCP device is found it,is used as target device" );
      Console.WriteLine( "      -ip {ip}      - the new IP address for the device" );
      Console.WriteLine( "      -subnet {ip}  - the new subnet mask for the device" );
      Console.WriteLine( "      -defgw {ip}   - the new default gateway for the device" );
      Console.WriteLine( "      -dhcp {0|1}   - the new default gateway for the device" );

      Console.WriteLine( " " );
      Console.WriteLine( "Example:" );
      Console.WriteLine( "PfdcpTool.exe -lstdev" );
      Console.WriteLine( "PfdcpTool.exe -devinfo -devmac 12:34:56:78:9a:bc" );
      Console.WriteLine( "PfdcpTool.exe -cfgdev  -devmac 12:34:56:78:9a:bc -ip 10.30.7.77 -subnet 255.255.248.0 -defgw 10.30.7.254" );
      Console.WriteLine( "PfdcpTool.exe -cfgdev  -devip 10.30.6.66 -dhcp 1" );
      Console.WriteLine( "PfdcpTool.exe -tftp    -devip 10.30.6.66 -file firmware.pfimage" );
    }



    /****************************************************************************/
    static int ListInterfaces()
    {
      // The client supplies the local interfaces it would scan on. It is opened only to list them
      // and is closed again at the end.
      PfdcpClient pfdcpClient = new PfdcpClient(false);

      if (pfdcpClient.NetworkInterfaces == null
       ||pfdcpClient.NetworkInterfaces.Count == 0)
      {
        Console.WriteLine("No PFDCP suitable network interface found");
      }
      else
      {
        foreach (PfdcpNetworkInterface netIf in pfdcpClient.NetworkInterfaces)
        {
          Console.WriteLine(String.Format("Interface Name: {0}", netIf.Interface.Name));
          Console.WriteLine(String.Format("Description:    {0}", netIf.Interface.Description));
          // The raw physical-address bytes are wrapped in MacAddress so the address prints in the
          // same form as device MACs elsewhere in the output.
          Console.WriteLine(String.Format("MAC address:    {0}", new MacAddress(netIf.Interface.GetPhysicalAddress().GetAddressBytes()).ToString()));
          Console.WriteLine(String.Format("IP address:     {0}", netIf.IPAddress.ToString()));
          Console.WriteLine(             "-------------------------------------------------------------------------------");
        }
      }

      pfdcpClient.Close();

      // Returns success even when no interface was found; only the printed message differs.
      return 0;
    }

    static int Scan(bool detailed)
    {
      // The client is closed straight after the scan. All replies are already held in
      // scanResponse, so printing afterwards needs no open connection.
      PfdcpClient pfdcpClient = new PfdcpClient(false);
      PfdcpResponse scanResponse = PerformScan(pfdcpClient);

      pfdcpClient.Close();

      // A missing response is treated the same as a scan that found no devices.
      if (scanResponse == null
       || scanResponse.Responses.Count == 0)
      {
        Console.WriteLine("No PFDCP devices found");
      }
      else if( !detailed )
      {
        // The column widths in this header match the format widths below: 15, 17, 20 and 16
        // characters.
        Console.WriteLine( "IP address      | MAC address       | Tag                  | Device Type" );
        Console.WriteLine( "-------------------------------------------------------------------------------" );
        foreach (PfdcpResponseFrame resp in scanResponse.Responses)
        {
          PfdcpVarMacAddress macAdd = resp.PfdcpFrame.GetVariable<PfdcpVarMacAddress>(PfdcpKeys.Ethernet.MacAddress());
          PfdcpVarString tag        = resp.PfdcpFrame.GetVariable<PfdcpVarString>("Tag");
          PfdcpVarString productType = resp.PfdcpFrame.GetVariable<PfdcpVarString>("ProductType");

          // Tag and product type are cut so the columns stay aligned. For example, a 23-character
          // tag prints only its first 20 characters, and a 5-character tag prints whole because
          // Math.Min picks the string length. Missing variables print -unknown-.
          Console.WriteLine("{0,-15} | {1,-17} | {2,-20} | {3,-16}",
                            resp.RemoteEndPoint.Address.ToString(),
                            macAdd         != null ? macAdd.Value.ToString()                                            : "-unknown-",
                            tag            != null ? tag.Value.Substring(0, Math.Min(tag.Value.Length,20))              : "-unknown-",
                            productType    != null ? productType.Value.Substring(0, Math.Min(productType.Value.Length, 16)) : "-unknown-");
        }
      }
      else
      {
        Console.WriteLine("Device List:");
        foreach (PfdcpResponseFrame resp in scanResponse.Responses)
        {
          Console.WriteLine( "-------------------------------------------------------------------------------" );

          // Detailed mode prints every reply in full through PrintDeviceInfo, separated by a rule
          // line.
          PrintDeviceInfo(resp);
        }
      }

      return 0;
    }

    static int DeviceInfo(string devMac, string devIP)
    {
      // parse the passed arguments
      MacAddress? devMacAddress;
      IPAddress?  devIpAddress;

      // Parsing fails with -1 if the given MAC or IP cannot be parsed, or if neither was given.
      // When both are given, only the MAC is used.
      int exitCode = ParseDeviceIdentParams(devMac, devIP, false, out devMacAddress, out devIpAddress);
      if (exitCode != 0)
      {
        return exitCode;
      }


      PfdcpClient pfdcpClient = new PfdcpClient(false);
      PfdcpFrame getConfigFrame = new PfdcpFrame();
      // The request id ties the replies collected by the client to this frame; GetResponse looks
      // them up by the same id below.
      getConfigFrame.Header.RequestId = pfdcpClient.NextRequestId;
      getConfigFrame.Variables.Add(DefaultGetConfigurationKeys);

      PfdcpRequest request = null;
      // For a MAC, the frame header names the device by MAC while the datagram goes to the IPv4
      // broadcast address. For an IP, the frame is sent straight to that address with no MAC in
      // the header.
      if (devMacAddress.HasValue)
      {
        getConfigFrame.Header.DestinationAddress = new PfdcpAddressMac(devMacAddress.Value);
        request = new PfdcpRequest(IPAddress.BroadcastIPv4Address, getConfigFrame);
      }
      else if (devIpAddress.HasValue)
      {
        request = new PfdcpRequest(devIpAddress.Value, getConfigFrame);
      }
      else
      {
        // ParseDeviceIdentParams returning 0 with devSingle false guarantees one of the two values
        // is set, so this branch is not expected to run.
        System.Diagnostics.Trace.Assert(false);
      }
      // Send returns a wait handle. Blocking on it before calling GetResponse keeps the reply
      // lookup from running before the request has finished.
      System.Threading.WaitHandle reqWaitHandle = pfdcpClient.Send(request);
      reqWaitHandle.WaitOne();

      // check response(s)
      PfdcpResponse deviceInfoResponse = pfdcpClient.GetResponse(getConfigFrame.Header.RequestId);

      // The client is closed before the reply is checked; the reply object is already held
      // locally.
      pfdcpClient.Close();


      if (deviceInfoResponse == null
       || deviceInfoResponse.Responses.Count == 0)
      {
        Console.WriteLine("Did not get a response from device!");
        return ExitCodeExecutionFailed;
      }

      Console.WriteLine("Device Information:");
      // Only the first reply is shown, even if several devices answered a broadcast for the same
      // MAC.
      PrintDeviceInfo(deviceInfoResponse.Responses[0]);

      return 0;
    }

    static int ConfigureDevice(string devMac, string devIP, bool devSingle,
                               string ipAddress, string subnetMask, string defaultGateway, string dhcpState)
    {
      // parse the passed device identification parameters
      MacAddress? devMacAddress;
      IPAddress?  devIpAddress;

      // With -devsingle and no MAC or IP, both out values stay null. Target selection then rests
      // entirely on ScanForTargetDevice finding exactly one device.
      int exitCode = ParseDeviceIdentParams(devMac, devIP, devSingle, out devMacAddress, out devIpAddress);
      if (exitCode != 0)
      {
        return exitCode;
      }


      // parse the new configuration values
      IPAddress?          newIpAddress  = null;
      IPAddress?          newSubnetMask = null;
      IPAddress?          newGateway    = null;
      bool?               newDhcpState  = null;
      // Each new value is parsed only if it was given, so an omitted option stays null and is left
      // out of the configuration frame. The catch turns any parse exception into exit code -1.
      try
      {
        if (!String.IsNullOrEmpty(ipAddress))
        {
          newIpAddress = new IPAddress(ipAddress);
        }
        if (!String.IsNullOrEmpty(subnetMask))
        {
          newSubnetMask = new IPAddress(subnetMask);
        }
        if (!String.IsNullOrEmpty(defaultGateway))
        {
          newGateway = new IPAddress(defaultGateway);
        }
        if (!String.IsNullOrEmpty(dhcpState))
        {
          // Only the exact string "1" enables DHCP. Any other non-empty value, such as "0" or
          // "yes", sends false.
          newDhcpState = (dhcpState == "1");
        }
      }
      catch
      {
        Console.WriteLine("New IP address, subnet mask, default gateway or HDCP state has invalid format!");
        return ExitCodeArgumentParseError;
      }

      // check if at least one new configuration value was passed
      if (!newIpAddress.HasValue
       && !newSubnetMask.HasValue
       && !newGateway.HasValue
       && !newDhcpState.HasValue)
      {
        // An identification with nothing to change is rejected before any network traffic.
        Console.WriteLine("Not a single new configuration value passed!");
        Console.WriteLine(" ");
        PrintUsage();
        return ExitCodeArgumentParseError;
      }



      PfdcpClient pfdcpClient = new PfdcpClient(false);
      // perform scan to find the device
      PfdcpResponseFrame deviceResponse = ScanForTargetDevice(pfdcpClient, devMacAddress, devIpAddress, devSingle);
      // ScanForTargetDevice has already printed why no single device was chosen, so only the
      // client is closed here.
      if (deviceResponse == null)
      {
        pfdcpClient.Close();
        return ExitCodeExecutionFailed;
      }

      Console.WriteLine("Found one device for configuration:");
      PrintDeviceInfo(deviceResponse);
      Console.WriteLine(" ");

      // The configuration frame is addressed by the MAC the device itself reported, whether the
      // device was picked by MAC, IP or -devsingle. A reply without a MAC therefore cannot be
      // configured.
      PfdcpVarMacAddress deviceMacAddress = deviceResponse.PfdcpFrame.GetVariable<PfdcpVarMacAddress>(PfdcpKeys.Ethernet.MacAddress());
      if (deviceMacAddress == null)
      {
        Console.WriteLine("Configuration not possible because device does not provide a MAC address!");
        pfdcpClient.Close();
        return ExitCodeExecutionFailed;
      }


      // send the configuration request
      PfdcpFrame deviceConfiguration = new PfdcpFrame();
      // A fresh request id lets the confirmation be told apart from the scan replies.
      deviceConfiguration.Header.RequestId           = pfdcpClient.NextRequestId;
      deviceConfiguration.Header.DestinationAddress  = new PfdcpAddressMac(deviceMacAddress.Value);

      // Settings are written under the plain keys, while the device's current values are read back
      // under the Act keys in the check loop below.
      if (newIpAddress.HasValue)
      {
        deviceConfiguration.Variables.Add(
          new PfdcpVarIPAddress(PfdcpKeys.IP.AddrIpv4(), newIpAddress.Value));
      }
      if (newSubnetMask.HasValue)
      {
        deviceConfiguration.Variables.Add(
          new PfdcpVarIPAddress(PfdcpKeys.IP.NetmaskIpv4(), newSubnetMask.Value));
      }
      if (newGateway.HasValue)
      {
        deviceConfiguration.Variables.Add(
          new PfdcpVarIPAddress(PfdcpKeys.IP.GatewayIpv4(), newGateway.Value));
      }
      if (newDhcpState.HasValue)
      {
        deviceConfiguration.Variables.Add(
          new PfdcpVarBoolean(PfdcpKeys.IP.Dhcp(), newDhcpState.Value));
      }


      // Broadcast plus a MAC destination in the header reaches the device without relying on its
      // current IP address.
      PfdcpRequest configRequest = new PfdcpRequest(IPAddress.BroadcastIPv4Address, deviceConfiguration);
      Console.WriteLine("Sending configuration request...");
      System.Threading.WaitHandle reqWaitHandle = pfdcpClient.Send(configRequest);
      reqWaitHandle.WaitOne();

      PfdcpResponse configResponse = pfdcpClient.GetResponse(deviceConfiguration.Header.RequestId);
      if (configResponse == null
       || configResponse.Responses.Count == 0)
      {
        Console.WriteLine("Did not receive a confirmation for configuration request!");
        pfdcpClient.Close();
        return ExitCodeExecutionFailed;
      }
      PfdcpFrame configRespFrame = configResponse.Responses[0].PfdcpFrame;
      // Any non-zero header status counts as a refusal; only 0 is accepted.
      if (configRespFrame.Header.Status != 0)
      {
        Console.WriteLine("Configuration request was refused with status " + configRespFrame.Header.Status.ToString() + "!");
        pfdcpClient.Close();
        return ExitCodeExecutionFailed;
      }
      Console.WriteLine("Configuration request sent successfully");
      Console.WriteLine(" ");

      Console.WriteLine("Waiting until new configuration was applied...");

      PfdcpResponseFrame newConfigDeviceResponse = null;

      // A separate request frame addressed to the same MAC asks for the default keys. It is sent
      // repeatedly until the device reports the new values.
      PfdcpFrame scanFrame = new PfdcpFrame();
      scanFrame.Header.DestinationAddress = new PfdcpAddressMac(deviceMacAddress.Value);
      scanFrame.Variables.Add(DefaultGetConfigurationKeys);
      PfdcpRequest scanAfterConfigReq = new PfdcpRequest(IPAddress.BroadcastIPv4Address, scanFrame);

      // This marks when polling started. The loop ends once a matching reply is stored or 10
      // seconds have passed since this time.
      DateTime scanTimeout = DateTime.Now;
      PfdcpResponse scanAfterConfigResponse = null;
      do
      {
        // Each round waits one second before asking, which gives the device time to apply the
        // change. The check runs after the body, so at least one poll is always sent.
        System.Threading.Thread.Sleep(1000);

        // The same frame is resent with a new request id each round, so GetResponse returns only
        // this round's replies and not an earlier round's.
        scanFrame.Header.RequestId = pfdcpClient.NextRequestId;
        reqWaitHandle = pfdcpClient.Send(scanAfterConfigReq);
        reqWaitHandle.WaitOne();
        scanAfterConfigResponse = pfdcpClient.GetResponse(scanFrame.Header.RequestId);

        // A round counts only if exactly one device answered the MAC-addressed request; no reply
        // or several replies means another round.
        if (scanAfterConfigResponse != null
         && scanAfterConfigResponse.Responses.Count == 1)
        {
          PfdcpVarIPAddress varIP      = scanAfterConfigResponse.Responses[0].PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.AddrActIpv4());
          PfdcpVarIPAddress varSubnet  = scanAfterConfigResponse.Responses[0].PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.NetmaskActIpv4());
          PfdcpVarIPAddress varGateway = scanAfterConfigResponse.Responses[0].PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.GatewayActIpv4());
          PfdcpVarBoolean   varDhcp    = scanAfterConfigResponse.Responses[0].PfdcpFrame.GetVariable<PfdcpVarBoolean>(PfdcpKeys.IP.DhcpAct());

          // When DHCP is being switched on, the device's IP, mask and gateway will come from DHCP.
          // Only the reported DHCP flag is compared, and any values passed with -ip, -subnet or
          // -defgw are not checked.
          if (newDhcpState.HasValue
           && newDhcpState.Value == true)
          {
            // special case DHCP activated, we do not know the new IP
            if (varDhcp == null || varDhcp.Value != newDhcpState.Value)
            {
              // In a do-while loop, continue jumps to the loop condition. The loop therefore
              // repeats only while no match is stored and time remains.
              continue;
            }

            newConfigDeviceResponse = scanAfterConfigResponse.Responses[0];
            continue;
          }

          bool allValuesMatched = true;
          allValuesMatched &= (!newIpAddress.HasValue)  ||(varIP != null && varIP.Value == newIpAddress.Value);
          allValuesMatched &= (!newSubnetMask.HasValue) || (varSubnet != null && varSubnet.Value == newSubnetMask.Value);
          allValuesMatched &= (!newGateway.HasValue)    || (varGateway != null && varGateway.Value == newGateway.Value);
          allValuesMatched &= (!newDhcpState.HasValue)  || (varDhcp != null && varDhcp.Value == newDhcpState.Value);

          if (allValuesMatched)
          {
            newConfigDeviceResponse = scanAfterConfigResponse.Responses[0];
          }
        }

      } while (newConfigDeviceResponse == null
            && DateTime.Now-scanTimeout < TimeSpan.FromSeconds(10) );

      // The client stays open through the polling loop because every round sends a new request on
      // it.
      pfdcpClient.Close();

      if (newConfigDeviceResponse != null)
      {
        Console.WriteLine("New configuration was applied successfully");
        Console.WriteLine(" ");
        Console.WriteLine("New configuration:");
        PrintDeviceInfo(newConfigDeviceResponse);
        return 0;
      }
      else
      {
        // The loop can run slightly past 10 seconds, because the time check happens only after
        // each one-second sleep and request.
        Console.WriteLine("New configuration was NOT applied within timeout of 10 seconds!");
        return ExitCodeExecutionFailed;
      }
    }


    /// <summary>
    /// Adds the inbound rule that lets the devices' replies from the PFDCP port reach this program,
    /// through the firewall's command-line interface: the environment variable PFDCP_FIREWALL_COMMAND,
    /// else the appSetting "FirewallCommand" (relative to this program's folder), else netsh.
    /// </summary>
    static int AddFirewallException()
    {
      // The rule is tied to this program's own executable path, and a relative FirewallCommand
      // setting is resolved against the same folder.
      string program = typeof(PfdcpTool).Assembly.Location;
      // The environment variable takes precedence over the appSetting; netsh is used only when
      // neither is set.
      string setting = Environment.GetEnvironmentVariable("PFDCP_FIREWALL_COMMAND")
                    ?? System.Configuration.ConfigurationManager.AppSettings["FirewallCommand"];
      // Path.Combine returns the setting unchanged when it is already a rooted path, so an
      // absolute command path also works.
      string command = setting == null ? "netsh" : System.IO.Path.Combine(System.IO.Path.GetDirectoryName(program), setting);
      // The rule allows inbound UDP whose remote port is the PFDCP server port, which is the
      // source port of device replies.
      string rule = "advfirewall firewall add rule name=\"PFDCP Tool\" dir=in action=allow protocol=UDP remoteport="
                  + PfdcpConsts.DefaultServerPort.ToString() + " program=\"" + program + "\"";
      try
      {
        // With UseShellExecute false the command runs directly, so its exit code can be read after
        // WaitForExit.
        using (var firewall = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(command, rule) { UseShellExecute = false }))
        {
          firewall.WaitForExit();
          // Only exit code 0 counts as success. Any other code is printed and falls through to
          // exit code -2.
          if (firewall.ExitCode == 0)
          {
            return 0;
          }
          Console.WriteLine("Adding the firewall exception failed with exit code " + firewall.ExitCode.ToString() + "!");
        }
      }
      catch (System.ComponentModel.Win32Exception e)
      {
        // A Win32Exception here means the command could not be started at all, for example when
        // the program file is not found.
        Console.WriteLine("Firewall command '" + command + "' could not be started: " + e.Message);
      }
      return ExitCodeExecutionFailed;
    }







    /****************************************************************************/
    private static PfdcpResponse PerformScan(PfdcpClient pfdcpClient, params string[] additionalScanKeys)
    {
      // Without extra keys the shared default key list is sent as is. With extra keys, a new key
      // object is filled with the default keys followed by the extra ones, so the shared list is
      // never changed.
      PfdcpVarGetConfigurationKeys getConfigVar;

      if (additionalScanKeys != null && additionalScanKeys.Length > 0)
      {
        getConfigVar = new PfdcpVarGetConfigurationKeys();
        getConfigVar.Keys.AddRange(DefaultGetConfigurationKeys.Keys);
        getConfigVar.Keys.AddRange(additionalScanKeys);
      }
      else
      {
        getConfigVar = DefaultGetConfigurationKeys;
      }


      PfdcpFrame getConfigFrame = new PfdcpFrame();
      getConfigFrame.Header.RequestId = pfdcpClient.NextRequestId;
      getConfigFrame.Variables.Add(getConfigVar);
      PfdcpRequest getConfigRequest = new PfdcpRequest(IPAddress.BroadcastIPv4Address, getConfigFrame);
      // A broadcast scan expects answers from many devices. Multiple responses, one retry and a
      // 500 ms timeout are set here for the client to apply.
      getConfigRequest.MultipleResponsesExpected = true;
      getConfigRequest.Retries = 1;
      getConfigRequest.TimeoutMs = 500;

      Console.WriteLine("Scanning...");
      System.Threading.WaitHandle reqWaitHandle = pfdcpClient.Send(getConfigRequest);
      reqWaitHandle.WaitOne();
      Console.WriteLine("Scan completed");
      Console.WriteLine(" ");

      // The caller receives every reply collected under this request id, or whatever GetResponse
      // returns when none arrived; all callers check for null and for an empty list.
      return pfdcpClient.GetResponse(getConfigFrame.Header.RequestId);
    }

    private static void PrintDeviceInfo(PfdcpResponseFrame scanResponse)
    {
      // Each variable is looked up by key and may be missing from a reply; a missing one prints
      // -unknown- instead of failing.
      PfdcpVarMacAddress       macAddress    = scanResponse.PfdcpFrame.GetVariable<PfdcpVarMacAddress>(PfdcpKeys.Ethernet.MacAddress());
      PfdcpVarIPAddress        ip            = scanResponse.PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.AddrActIpv4());
      PfdcpVarIPAddress        subnetMask    = scanResponse.PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.NetmaskActIpv4());
      PfdcpVarIPAddress        gateway       = scanResponse.PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.GatewayActIpv4());
      PfdcpVarBoolean          dhcp          = scanResponse.PfdcpFrame.GetVariable<PfdcpVarBoolean>(PfdcpKeys.IP.DhcpAct());
      PfdcpVarString           tag           = scanResponse.PfdcpFrame.GetVariable<PfdcpVarString>("Tag");
      PfdcpVarString           productType   = scanResponse.PfdcpFrame.GetVariable<PfdcpVarString>("ProductType");
      PfdcpVarString           serialNumber  = scanResponse.PfdcpFrame.GetVariable<PfdcpVarString>("Serial");

      Console.WriteLine(String.Format("   MAC Address:      {0}", macAddress    != null ? macAddress.Value.ToString() : "-unknown-"));
      Console.WriteLine(String.Format("   Device Type:      {0}", productType   != null ? productType.Value           : "-unknown-"));
      Console.WriteLine(String.Format("   Serial Number:    {0}", serialNumber  != null ? serialNumber.Value          : "-unknown-"));
      Console.WriteLine(String.Format("   Tag:              {0}", tag           != null ? tag.Value                   : "-unknown-"));
      // "IP Address used" is the source address the reply came from. It can differ from the
      // configured address printed on the next line.
      Console.WriteLine(String.Format("   IP Address used:  {0}", scanResponse.RemoteEndPoint.Address.ToString()));
      Console.WriteLine(String.Format("   IP Address conf.: {0}", ip            != null ? ip.Value.ToString()         : "-unknown-"));
      Console.WriteLine(String.Format("   Subnet Mask:      {0}", subnetMask    != null ? subnetMask.Value.ToString() : "-unknown-"));
      Console.WriteLine(String.Format("   Default Gateway:  {0}", gateway       != null ? gateway.Value.ToString()    : "-unknown-"));
      Console.WriteLine(String.Format("   DHCP enabled:     {0}", dhcp          != null ? dhcp.Value.ToString()       : "-unknown-"));
    }

    private static int ParseDeviceIdentParams(string          devMac,
                                              string          devIP,
                                              bool            devSingle,
                                              out MacAddress? devMacAddress,
                                              out IPAddress?  devIpAddress)
    {
      devMacAddress = null;
      devIpAddress  = null;

      // A MAC takes precedence over an IP: when both are given, devIP is neither parsed nor
      // checked. A parse failure returns -1 with both out values still null.
      if (!String.IsNullOrEmpty(devMac))
      {
        try
        {
          devMacAddress = new MacAddress(devMac);
        }
        catch
        {
          Console.WriteLine("MAC address has invalid format!");
          return ExitCodeArgumentParseError;
        }
      }
      else if (!String.IsNullOrEmpty(devIP))
      {
        try
        {
          devIpAddress = new IPAddress(devIP);
        }
        catch
        {
          Console.WriteLine("IP address has invalid format!");
          return ExitCodeArgumentParseError;
        }
      }
      else
      {
        // With neither identifier, success is returned only when -devsingle was given; the target
        // is then chosen later by the scan.
        if (!devSingle)
        {
          Console.WriteLine("Device identification parameter is missing!");
          Console.WriteLine(" ");
          PrintUsage();
          return ExitCodeArgumentParseError;
        }
      }

      return 0;
    }

    private static PfdcpResponseFrame ScanForTargetDevice(PfdcpClient pfdcpClient,
                                                          MacAddress? devMacAddress,
                                                          IPAddress?  devIpAddress,
                                                          bool doSingleDeviceCheck,
                                                          params string[] additionalScanKeys)
    {
      // Collects every reply that matches the criteria; the counts below decide between none, many
      // and exactly one.
      List<PfdcpResponseFrame> deviceResponses = new List<PfdcpResponseFrame>();

      // Extra keys are passed through so a caller can read more variables from the chosen reply.
      PfdcpResponse scanResponse = PerformScan(pfdcpClient, additionalScanKeys);

      // check if a device is found
      if (scanResponse != null && scanResponse.Responses.Count > 0)
      {
        // Exactly one reply with -devsingle selects that device without comparing the MAC or IP.
        // With several replies, -devsingle has no effect here and only the MAC or IP filter can
        // pick a device.
        if (doSingleDeviceCheck && scanResponse.Responses.Count == 1)
        {
          deviceResponses.Add(scanResponse.Responses[0]);
        }
        else if (devMacAddress.HasValue || devIpAddress.HasValue)
        {
          // check mac or IP addresses
          foreach (PfdcpResponseFrame resp in scanResponse.Responses)
          {
            // Every device that matches is collected, so the "multiple devices" branch below
            // reports a MAC or IP that is shared by more than one device.
            if (devMacAddress.HasValue)
            {
              PfdcpVarMacAddress pfdcpMacAddress = resp.PfdcpFrame.GetVariable<PfdcpVarMacAddress>(PfdcpKeys.Ethernet.MacAddress());
              if (pfdcpMacAddress != null && pfdcpMacAddress.Value == devMacAddress.Value)
              {
                deviceResponses.Add(resp);
                continue;
              }
            }
            // An IP matches either the active IPv4 address the device reports or the source
            // address of its reply. The device is therefore found even if its reported address
            // differs from the one it answered from.
            if (devIpAddress.HasValue)
            {
              PfdcpVarIPAddress pfdcpipAddress = resp.PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.AddrActIpv4());
              if (pfdcpipAddress != null && pfdcpipAddress.Value == devIpAddress.Value)
              {
                deviceResponses.Add(resp);
                continue;
              }
              else if (new PrireLin.Tools.NetworkClasses.IPAddress(resp.RemoteEndPoint.Address) == devIpAddress.Value)
              {
                // The reply's source address is converted to the same IPAddress type as
                // devIpAddress, so the two can be compared with ==.
                deviceResponses.Add(resp);
                continue;
              }
            }
          }
        }
      }

      if (deviceResponses.Count == 0)
      {
        // An empty list also covers -devsingle when several devices answered and no MAC or IP was
        // given, because no branch above adds anything then.
        Console.WriteLine("No device found which matches the passed critera (MAC/IP or -devSingle option was passed and multiple devices were found)!");

        return null;
      }

      // Several matches are listed with MAC, both IPs and tag so the user can pick a criterion
      // that identifies one device, and no device is returned.
      if (deviceResponses.Count > 1)
      {
        Console.WriteLine("Found multiple devices which match the passed critera (MAC or IP):");

        foreach (PfdcpResponseFrame resp in deviceResponses)
        {
          PfdcpVarMacAddress       macAddress   = resp.PfdcpFrame.GetVariable<PfdcpVarMacAddress>(PfdcpKeys.Ethernet.MacAddress());
          PfdcpVarString           tag          = resp.PfdcpFrame.GetVariable<PfdcpVarString>   ("Tag");
          PfdcpVarIPAddress        ip           = resp.PfdcpFrame.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.AddrActIpv4());

          Console.WriteLine(String.Format(" MAC {0} | IP conf. {1} | IP used {2} | Tag '{3}'",
                                            macAddress != null ? macAddress.Value.ToString() : "-unknown-",
                                            ip != null         ? ip.Value.ToString()         : "-unknown-",
                                            resp.RemoteEndPoint.Address.ToString(),
                                            tag != null        ? tag.Value                   : "-unknown-"));
        }

        Console.WriteLine("Please pass a criterion which uniquely identifies a single device!");
        return null;
      }

      // Exactly one match remains; callers take a non-null result to mean a single device was
      // chosen.
      return deviceResponses[0];
    }
  }
}
