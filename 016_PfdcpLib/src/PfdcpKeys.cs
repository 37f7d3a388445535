/*
 * Builds the string keys that name configuration and status items, grouped into Ethernet hardware,
 * IP settings, logging, firmware update and generic items. Fixed items are constants.
 * Per-interface, per-configuration and per-log items come from methods that append decimal indexes
 * to a fixed prefix, so every caller gets identical spellings.
 */
namespace PfdcpLib
{
  public static class PfdcpKeys
  {
    /// <summary>
    /// Constant key with no area prefix, kept outside the nested groups.
    /// </summary>
    public const string GetConfigurationKeys = "GetConfigurationKeys";
    
    /// <summary>
    /// Per-interface keys append the index with no separator, e.g. Capabilities(2) gives
    /// "HwCapabilities2" and InterfaceUp(10) gives "HwIfUp10".
    /// </summary>
    public static class Ethernet
    {
      /// <summary>
      /// A single fixed key with no index, unlike the per-interface keys below.
      /// </summary>
      public const string InterfaceCount = "HwIfCount";
      public static string Capabilities(uint ifIndex) { return "HwCapabilities" + ifIndex.ToString(); }
      public static string InterfaceUp(uint ifIndex) { return "HwIfUp" + ifIndex.ToString(); }
      /// <summary>
      /// This is the only Ethernet method that defaults its index, so MacAddress() yields
      /// "HwIfAddr0".
      /// </summary>
      public static string MacAddress(uint ifIndex = 0) { return "HwIfAddr" + ifIndex.ToString(); }
      public static string SpeedActual(uint ifIndex) { return "HwSpeedAct" + ifIndex.ToString(); }
      public static string DuplexActual(uint ifIndex) { return "HwDuplexAct" + ifIndex.ToString(); }
      public static string Speed(uint ifIndex) { return "HwSpeed" + ifIndex.ToString(); }
      public static string SpeedsSupported(uint ifIndex) { return "HwSpeedsSupported" + ifIndex.ToString(); }
      public static string Duplex(uint ifIndex) { return "HwDuplex" + ifIndex.ToString(); }
      public static string AutoNegEnabled(uint ifIndex) { return "HwAutoNegEnabled" + ifIndex.ToString(); }
      public static string AutoNegStatus(uint ifIndex) { return "HwAutoNegStatus" + ifIndex.ToString(); }
    }

    /// <summary>
    /// Global IP keys are constants, while per-configuration keys join the interface and
    /// configuration indexes with an underscore.
    /// </summary>
    public static class IP
    {
      public const string Capabilities = "IpCapabilities";
      public const string NameServer1ActIpv4 = "Ipv4NameServer1Act";
      public const string NameServer1Ipv4 = "Ipv4NameServer1";
      public const string NameServer2ActIpv4 = "Ipv4NameServer2Act";
      public const string NameServer2Ipv4 = "Ipv4NameServer2";
      public const string DefDomainNameAct = "IpDefDomainNameAct";
      public const string DefDomainName = "IpDefDomainName";
      public const string DefDomainNameRegex = "IpDefDomainNameRegex";
      public const string HostnameAct = "IpHostnameAct";
      public const string Hostname = "IpHostname";
      public const string HostnameRegex = "IpHostnameRegex";
      public const string AddrChangeTime = "AddrChangeTime";
      public const string AddrChangeOK = "AddrChangeOK";
      
      /// <summary>
      /// ConfigCount takes only the interface index, e.g. ConfigCount(1) gives "IpConfigCount1".
      /// </summary>
      public static string ConfigCount(uint ifIndex) { return "IpConfigCount" + ifIndex.ToString(); }
      /// <summary>
      /// The underscore keeps index pairs apart: (1, 12) gives "IpConfigCapabilities1_12" while
      /// (11, 2) gives "IpConfigCapabilities11_2", which plain concatenation would merge into one
      /// string.
      /// </summary>
      public static string ConfigCapabilities(uint ifIndex, uint confIndex) { return $"IpConfigCapabilities{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string AddrSource(uint ifIndex, uint confIndex) { return $"Ipv4addrSource{ifIndex.ToString()}_{confIndex.ToString()}"; }
      /// <summary>
      /// Methods with defaulted indexes address interface 0, configuration 0 when called bare, e.g.
      /// AddrActIpv4() gives "Ipv4addrAct0_0". ConfigCapabilities, AddrSource and the Acd methods
      /// require both indexes.
      /// </summary>
      public static string AddrActIpv4(uint ifIndex = 0, uint confIndex = 0) { return $"Ipv4addrAct{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string AddrIpv4(uint ifIndex = 0, uint confIndex = 0) { return $"Ipv4addr{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string NetmaskActIpv4(uint ifIndex = 0, uint confIndex = 0) { return $"Ipv4netmaskAct{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string NetmaskIpv4(uint ifIndex = 0, uint confIndex = 0) { return $"Ipv4netmask{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string GatewayActIpv4(uint ifIndex = 0, uint confIndex = 0) { return $"Ipv4gatewayAct{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string GatewayIpv4(uint ifIndex = 0, uint confIndex = 0) { return $"Ipv4gateway{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string DhcpAct(uint ifIndex = 0, uint confIndex = 0) { return $"DhcpAct{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string Dhcp(uint ifIndex = 0, uint confIndex = 0) { return $"Dhcp{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string AcdState(uint ifIndex, uint confIndex) { return $"IpAcdState{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string AcdLastConflictIpv4(uint ifIndex, uint confIndex) { return $"Ipv4AcdLastConflict{ifIndex.ToString()}_{confIndex.ToString()}"; }
      public static string AcdEnabled(uint ifIndex, uint confIndex) { return $"IpAcdEnabled{ifIndex.ToString()}_{confIndex.ToString()}"; }
    }
    
    /// <summary>
    /// LogName and LogToIpv4 append a log index, e.g. LogToIpv4(3) gives "LogToIpv43".
    /// </summary>
    public static class Log
    {
      public const string Capabilities = "LogCapabilities";
      public const string Count = "LogCount";
      public const string LogToIpv4Port = "LogToIpv4Port";
      public const string LogClear = "LogClear";
      
      public static string LogName(uint logIndex) { return "LogName" + logIndex.ToString(); }
      /// <summary>
      /// The prefix matches the start of the LogToIpv4Port constant, but an index is digits only,
      /// so a generated key never equals that constant.
      /// </summary>
      public static string LogToIpv4(uint logIndex) { return "LogToIpv4" + logIndex.ToString(); }
    }
    
    /// <summary>
    /// Firmware update keys are fixed, with no index.
    /// </summary>
    public static class FirmwareUpdate
    {
      public const string Capabilities = "FwCapabilities";
      public const string TftpFilename = "FwTftpFilename";
      public const string TftpTimeout = "FwTftpTimeout";
      public const string WebInterfaceUrl = "FwWebInterfaceUrl";
      public const string PfImageTargetId = "FwPfImageTargetId";
      public const string CancelFirmwareUpdate = "CancelFirmwareUpdate";
    }

    /// <summary>
    /// Generic keys are fixed constants, and several, such as Manufacturer and Serial, carry no
    /// area prefix.
    /// </summary>
    public static class Generic
    {
      public const string Capabilities = "GenCapabilities";
      public const string ConfigChangePending = "GenConfigChangePending";
      public const string Manufacturer = "Manufacturer";
      public const string ProductGroup = "ProductGroup";
      public const string ProductType = "ProductType";
      public const string ProductSoftwareNr = "ProductSoftwareNr";
      public const string SoftwareRevision = "SoftwareRevision";
      public const string Serial = "Serial";
      public const string Tag = "Tag";
      public const string TagRegex = "TagRegex";
      public const string Locate = "Locate";
      public const string Reboot = "Reboot";
      public const string ResetToDefaults = "ResetToDefaults";
    }
  }
}
