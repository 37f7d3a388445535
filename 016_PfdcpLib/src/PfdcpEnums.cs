/*
 * Holds the protocol's fixed numbers: the default port, retry counts and timeouts, plus the enums
 * whose numeric values go on the wire for packet kinds, status codes, variable and address types
 * and device state. The [Flags] enums are bit masks to combine with OR and test with AND. The
 * others are plain code lists, several with gaps or reserved slots whose numbers must stay as they
 * are.
 */
using System;

namespace PfdcpLib
{
	public static class PfdcpConsts
	{
		public const int DefaultServerPort = 25062;

		public const uint DefaultRetries = 2;
		public const uint DefaultScanRetries = 2;

		/// <summary>
		/// Timeouts are in milliseconds; the scan and unicast discover values are longer than the
		/// per-request default of 300.
		/// </summary>
		public const uint DefaultTimeoutMs = 300;
		public const uint DefaultScanTimeoutMs = 1000;

		public const uint DiscoverUnicastTimeoutMs = 3000;

		public const uint MinimumRemoteTimeoutMs = 300;
		public const uint DefaultRemoteTimeoutMs = 1000;
	}

	/// <summary>
	/// Bit 0 separates request (0) from response (1), and 0x00010000 marks the proxy variants, so
	/// ProxyResponse is 0x00010000 | 1.
	/// </summary>
	public enum PfdcpPacketType : uint
	{
		RegularRequest = 0x00000000,
		RegularResponse = 0x00000001,
		ProxyRequest = 0x00010000,
		ProxyResponse = 0x00010001
	}

	/// <summary>
	/// Codes 10 and 11 have no names, so casting them gives an unnamed enum value rather than an
	/// error.
	/// </summary>
	public enum PfdcpStatus : uint
	{
		Success = 0,
		ProtocolVersionNotSupported = 1,
		VariablesInconsistent = 2,
		ResponseOverflow = 3,
		UnknownVariableType = 4,
		UnknownVariableKey = 5,
		ProxyInvalidHeader = 6,
		ProxyProtocolVersionNotSupported = 7,
		ProxyNoResponse = 8,
		InternalError = 9,
		// reserved 10
		// reserved 11
		InvalidVariableValue = 12,
		StateConflict = 13,
		Reserved14 = 14,
	}

	public enum PfdcpVariableType : byte
	{
		/// <summary>
		/// Padding and EndDelimiter are read as a lone type byte with no key or value; types 1 to 7
		/// have their own classes, and any other number is kept as a raw unknown variable.
		/// </summary>
		Padding = 0,
		String = 1,
		UnsignedInteger = 2,
		SignedInteger = 3,
		ByteArray = 4,
		Boolean = 5,
		MacAddress = 6,
		IPv4Address = 7,
		// reserved 8-253
		Extended = 254,
		EndDelimiter = 255
	}

	public enum PfdcpAddressType : ushort
	{
		Empty = 0,
		MacAddress = 1,
		SerialNumber = 2,
		/// <summary>
		/// Reserved3 has a name, but PfdcpAddress.CreateFromBinary throws for it.
		/// </summary>
		Reserved3 = 3,
		Uuid = 4,
		ProductGroup = 5
	}

	[Flags]
	public enum PfdcpProxyOptions : uint
	{
		None = 0x00000000,
		MultipleResponsesExpected = 0x00000001
	}

	public enum PfdcpProxyIpAddressType : ushort
	{
		IPv4Broadcast = 1,
		IPv4Unicast = 2
	}

	[Flags]
	public enum PfdcpFirmwareUpdateCapabilities : int
	{
		None = 0,
		Tftp = 0x00000001,
		WebInterface = 0x00000002,
		PfImageFormatSupported = 0x00000004,
	}

	[Flags]
	public enum PfdcpGenericCapabilities : int
	{
		None = 0,
		TagWritable = 0x00000001,
		LocateSupported = 0x00000002,
		RebootSupported = 0x00000004,
		ResetSupported = 0x00000008,
		WebIFSupported = 0x00000010,
		ProxyCapable = 0x00000020,
	}

	[Flags]
	public enum PfdcpIpCapabilities : int
	{
		None = 0,
		DnsSupported = 0x00000001,
		DnsWritable = 0x00000002,
		DnsRequiresRestartWhenChanged = 0x00000004,
		HostnameSupported = 0x00000008,
		HostnameWritable = 0x00000010,
		HostnameRequiresRestartWhenChanged = 0x00000020,
	}

	[Flags]
	public enum PfdcpIpConfigCapabilities : int
	{
		None = 0,
		ManualIpConfigSupported = 0x00000001,
		ManualIpConfigWritableInAuto = 0x00000002,
		ManualIpConfigRequiresRestartWhenChanged = 0x00000004,
		DhcpSupported = 0x00000008,
		DhcpWritable = 0x00000010,
		DhcpRequiresRestartWhenChanged = 0x00000020,
		AcdSupported = 0x00000040,
		AcdWritable = 0x00000080,
		AcdRequiresRestartWhenChanged = 0x00000100,
	}

	[Flags]
	public enum PfdcpLogCapabilities : int
	{
		None = 0,
		DumpToIp = 0x00000001,
		/// <summary>
		/// Bits 0x2 to 0x80 are unused here; ClearLog sits at 0x100.
		/// </summary>
		ClearLog = 0x00000100,
	}

	public enum PfdcpIpAddressSource : uint
	{
		NoIP = 0,
		ManualStable = 1,
		DhcpPending = 2,
		DhcpStable = 3,
		AutoIpPending = 4,
		AutoIpStable = 5,
		ManualPending = 6,
		/// <summary>
		/// uint.MaxValue is the Unknown value here and in the ACD and auto-negotiation state enums,
		/// well above the real codes.
		/// </summary>
		Unknown = uint.MaxValue
	}

	[Flags]
	public enum PfdcpEthernetCapabilities : int
	{
		None = 0,
		InterfaceCanBeTurnedOff = 0x00000001,
		EthernetParamsSupported = 0x00000002,
		EthernetParamsWriteable = 0x00000004,
		EthernetParamsWriteableWhileAutoNeg = 0x00000008,
		EthernetParamsRequireRestartWhenChanged = 0x00000010,
		AutoNegotiationSupported = 0x00000020,
		AutoNegotiationWritable = 0x00000040,
		AutoNegotiationRequiresRestartWhenChanged = 0x00000080,
	}

	public enum PfdcpAcdState : uint
	{
		Disabled = 0,
		EnabledUnknown = 1,
		WaitAddress = 2,
		Probing = 3,
		Announcing = 4,
		Ongoing = 5,
		Defending = 6,
		Conflicted = 7,
		Unknown = uint.MaxValue
	}

	public enum PfdcpAutoNegState : uint
	{
		Disabled = 0,
		EnabledUnknown = 1,
		WaitLink = 2,
		InProgress = 3,
		Success = 4,
		FailedButSpeed = 5,
		Failed = 6,
		Unknown = uint.MaxValue
	}
}
