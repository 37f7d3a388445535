/*
 * Holds an IPv4 or IPv6 address as a private array of 4 or 16 bytes, and that length alone decides
 * the version for every property, formatter and comparison. Constructors fill the array from
 * bytes, a packed uint, eight 16-bit groups, a System.Net.IPAddress or text. Text goes through
 * Parse, which tries the dotted-quad regex first and the colon parser second. Byte-array input and
 * the AddressBytes output are copies. GetMaskedIPAddress and IsLocatedInSameSubnet AND this array
 * with a SubnetMask's bytes position by position.
 */
using System;
using System.Text.RegularExpressions;
namespace PrireLin.Tools.NetworkClasses {
	public struct IPAddress {
		/// <summary>
		/// Each octet alternative accepts only 0 to 255, including forms such as 7 or 099, and the
		/// named group ipParts captures all four octets in order for Parse to read back through
		/// Captures.
		/// </summary>
		public static readonly Regex IPv4Regex = new Regex(@"^(?<ipParts>2[0-4]\d|25[0-5]|[01]?\d\d?)(?:\.(?<ipParts>2[0-4]\d|25[0-5]|[01]?\d\d?)){3}$");
		public static readonly IPAddress BroadcastIPv4Address = new IPAddress(new byte[] { 255, 255, 255, 255 });
		public static readonly IPAddress EmptyIPv4Address;
		public static readonly IPAddress EmptyIPv6Address;
		/// <summary>
		/// Static field initializers run in text order before this body, and the string constructor
		/// later reuses the array of EmptyIPv4Address for null or empty input.
		/// </summary>
		static IPAddress() {
			byte[] emptyAddressBytes = new byte[4];
			EmptyIPv4Address = new IPAddress(emptyAddressBytes);
			ushort[] emptyAddressParts = new ushort[8];
			EmptyIPv6Address = new IPAddress(emptyAddressParts);
		}
		private byte[] addressBytes;
		/// <summary>
		/// Wraps the given array as is, with no length check and no copy, and the bool only selects
		/// this overload. Callers must therefore pass a fresh 4- or 16-byte array, as
		/// GetMaskedIPAddress does.
		/// </summary>
		private IPAddress(byte[] addressBytes, bool paramJustForDifferentiationFromPublicConstructorSoPassWhateverYouWant) {
			this.addressBytes = addressBytes;
		}
		public IPAddress(byte[] ipvXAddressBytes) {
			if ((ipvXAddressBytes.Length != 4) && (ipvXAddressBytes.Length != 16))
				throw new ArgumentException("Invalid number of address bytes! Expected: 4 for IPv4 addresses or 16 for IPv6 addresses", "ipvXAddressBytes");
			this.addressBytes = (byte[])ipvXAddressBytes.Clone();
		}
		public IPAddress(System.Net.IPAddress dotNetIpAddress)
			: this(dotNetIpAddress.GetAddressBytes()) {
		}
		public IPAddress(uint ipv4Address, bool isLittleEndian = false) {
			this.addressBytes = new byte[4];
			addressBytes[0] = (byte)((ipv4Address & 0xff000000) >> 24);
			addressBytes[1] = (byte)((ipv4Address & 0x00ff0000) >> 16);
			addressBytes[2] = (byte)((ipv4Address & 0x0000ff00) >> 8);
			addressBytes[3] = (byte)((ipv4Address & 0x000000ff));
			if (isLittleEndian)
				Array.Reverse(addressBytes);
		}
		public IPAddress(ushort[] ipv6AddressParts) {
			if (ipv6AddressParts.Length != 8)
				throw new ArgumentException("Invalid number of address parts! Expected: 8.", "ipv6AddressParts");
			this.addressBytes = new byte[ipv6AddressParts.Length * 2];
			for (int i = 0; i < ipv6AddressParts.Length; i++) {
				addressBytes[i * 2] = (byte)((ipv6AddressParts[i] & 0xff00) >> 8);
				addressBytes[i * 2 + 1] = (byte)((ipv6AddressParts[i] & 0x00ff));
			}
		}
		public IPAddress(string addressString) {
			if (addressString == null || addressString.Length == 0) {
				// Null or empty text yields the IPv4 all-zero address, sharing the array of
				// EmptyIPv4Address; no member writes to a stored array after construction.
				this.addressBytes = EmptyIPv4Address.addressBytes;
				return;
			}
			byte[] addressBytes = Parse(addressString);
			if (addressBytes == null)
				throw new ArgumentException("Parameter has an invalid format!", "ipAddress");
			this.addressBytes = addressBytes;
		}
		public bool IsIPv4 {
			get {
				return this.addressBytes.Length == 4;
			}
		}
		public bool IsIPv6 {
			get {
				return this.addressBytes.Length == 16;
			}
		}
		/// <summary>
		/// Checks every byte regardless of version, so both EmptyIPv4Address and EmptyIPv6Address
		/// report true.
		/// </summary>
		public bool IsEmpty {
			get {
				for (int i = 0; i < addressBytes.Length; i++) {
					if (addressBytes[i] != 0x00)
						return false;
				}
				return true;
			}
		}
		public bool IsBroadcast {
			get {
				for (int i = 0; i < addressBytes.Length; i++) {
					if (addressBytes[i] != 0xff)
						return false;
				}
				return true;
			}
		}
		public byte[] AddressBytes {
			get {
				return (byte[])this.addressBytes.Clone();
			}
		}
		public ushort[] Ipv6AddressParts {
			get {
				if (!IsIPv6)
					throw new InvalidOperationException("Can not return an IPv6 address because this address instance is IPv4!");
				ushort[] result = new ushort[8];
				for (int i = 0; i < result.Length; i++) {
					result[i] = (ushort)((addressBytes[i * 2] << 8) | (addressBytes[i * 2 + 1]));
				}
				return result;
			}
		}
		public uint Ipv4Address {
			get {
				if (!IsIPv4)
					throw new InvalidOperationException("Can not return an IPv4 address because this address instance is IPv6!");
				return (uint)((addressBytes[0]) | (addressBytes[1] << 8) | (addressBytes[2] << 16) | (addressBytes[3] << 24));
			}
		}
		public System.Net.IPAddress DotNetIpAddress {
			get {
				if (this.IsIPv6)
					return new System.Net.IPAddress(addressBytes);
				return new System.Net.IPAddress(this.Ipv4Address);
			}
		}
		public static bool TryParse(string ipAddress) {
			return TryParse(ipAddress, true, true);
		}
		/// <summary>
		/// Reports only whether the text parses to an allowed length and drops the parsed bytes, so
		/// call Parse or a constructor to get them.
		/// </summary>
		public static bool TryParse(string ipAddress, bool allowIPv4, bool allowIPv6) {
			byte[] bytes = Parse(ipAddress);
			if (bytes != null) {
				if (((bytes.Length == 4) && (allowIPv4)) || ((bytes.Length == 16) && (allowIPv6)))
					return true;
			}
			return false;
		}
		public static byte[] Parse(string ipAddress) {
			byte[] bytes = null;
			Match match = IPv4Regex.Match(ipAddress);
			if (match.Success) {
				Group ipPartGroup = match.Groups["ipParts"];
				if (ipPartGroup.Captures.Count == 4) {
					bytes = new byte[4];
					for (int i = 0; i < ipPartGroup.Captures.Count; i++) {
						bytes[i] = Convert.ToByte(ipPartGroup.Captures[i].Value);
					}
				}
			} else {
				bytes = ParseIPv6Address(ipAddress);
			}
			return bytes;
		}
		private static byte[] ParseIPv6Address(string ipAddress) {
			byte[] bytes = null;
			// Splitting turns :: into empty parts: ::1 gives "", "", "1"; 1::2 gives "1", "", "2";
			// 1:: gives "1", "", ""; and :: gives three empty parts.
			string[] addressParts = ipAddress.Split(':');
			if (addressParts.Length >= 3 && addressParts.Length <= 8) {
				// Every non-empty part must be one to four hex digits, or the whole text is
				// rejected.
				for (int i = 0; i < addressParts.Length; i++) {
					if (addressParts[i].Length > 0) {
						if (addressParts[i].Length > 4)
							return null;
						try {
							int.Parse(addressParts[i], System.Globalization.NumberStyles.AllowHexSpecifier);
						} catch {
							return null;
						}
					}
				}
				bool compressBeginning = false, compressMiddle = false, compressEnd = false;
				// Classifies the empty parts. A leading :: leaves empties at indexes 0 and 1, a
				// trailing :: leaves them at the last two, and a middle :: leaves one. Any other
				// empty part, or a second ::, returns null, so :1:2, 1:2: and 1::2::3 all fail.
				for (int i = 0; i < addressParts.Length; i++) {
					if (addressParts[i].Length == 0) {
						bool ignore = false;
						if (i == 0) {
							if (addressParts[1].Length > 0)
								return null;
							compressBeginning = true;
							ignore = true;
						} else if (i == 1) {
							if (compressBeginning)
								ignore = true;
						}
						if ((i == addressParts.Length - 2) && (addressParts[addressParts.Length - 1].Length == 0)) {
							// For :: alone, index 1 is both the second part of a leading :: and
							// the first part of a trailing one. Because ignore was already set
							// just above, that case passes, while ::1::: reaches here with ignore
							// false and is rejected.
							if ((compressBeginning && (!ignore)) || (compressMiddle))
								return null;
							compressEnd = true;
							ignore = true;
						} else if (i == addressParts.Length - 1) {
							if (!compressEnd)
								return null;
							ignore = true;
						}
						if (!ignore) {
							if (compressMiddle || compressBeginning)
								return null;
							compressMiddle = true;
						}
					}
				}
				// A value of -1 marks groups not taken from the text. Parts before the :: fill
				// from index 0 forward and parts after it fill from index 7 backward, so 1::2
				// yields 1,0,0,0,0,0,0,2 once the leftover -1 entries become zero.
				int[] bytePartValues = { -1, -1, -1, -1, -1, -1, -1, -1 };
				if (!compressBeginning) {
					for (int i = 0; i < addressParts.Length; i++) {
						if (addressParts[i].Length <= 0)
							break;
						bytePartValues[i] = int.Parse(addressParts[i], System.Globalization.NumberStyles.HexNumber);
					}
				}
				if (!compressEnd) {
					if (compressBeginning || compressMiddle) {
						int destinationIndex = bytePartValues.Length - 1;
						for (int i = addressParts.Length - 1; i >= 0; i--) {
							if (addressParts[i].Length <= 0)
								break;
							bytePartValues[destinationIndex] = int.Parse(addressParts[i], System.Globalization.NumberStyles.HexNumber);
							destinationIndex--;
						}
					}
				}
				for (int i = 0; i < bytePartValues.Length; i++) {
					if (bytePartValues[i] < 0)
						bytePartValues[i] = 0;
				}
				bytes = new byte[16];
				for (int i = 0; i < bytePartValues.Length; i++) {
					bytes[i * 2] = (byte)((bytePartValues[i] & 0xff00) >> 8);
					bytes[i * 2 + 1] = (byte)(bytePartValues[i] & 0x00ff);
				}
			}
			return bytes;
		}
		public string GetURL() {
			if (IsIPv4) {
				return "http://" + ToString() + "/";
			} else {
				return "http://[" + ToString() + "]/";
			}
		}
		public bool IsCompatible(IPAddress address) {
			return ((address.IsIPv4 == this.IsIPv4) || (address.IsIPv6 == this.IsIPv6));
		}
		public bool IsCompatible(SubnetMask subnetMask) {
			return ((subnetMask.IsIPv4 == this.IsIPv4) || (subnetMask.IsIPv6 == this.IsIPv6));
		}
		public bool IsLocatedInSameSubnet(IPAddress address, SubnetMask subnetMask) {
			if ((!IsCompatible(address)) || (subnetMask.IsEmpty) || !IsCompatible(subnetMask))
				return false;
			return GetMaskedIPAddress(subnetMask) == address.GetMaskedIPAddress(subnetMask);
		}
		public IPAddress GetMaskedIPAddress(SubnetMask subnetMask) {
			if (!IsCompatible(subnetMask))
				throw new ArgumentException("IP version of passed subnet mask does not match the IP version of this instance!", "subnetMask");
			byte[] resultBytes = new byte[addressBytes.Length];
			for (int i = 0; i < addressBytes.Length; i++) {
				resultBytes[i] = (byte)(addressBytes[i] & subnetMask.MaskBytes[i]);
			}
			return new IPAddress(resultBytes, false);
		}
		public override string ToString() {
			if (IsIPv4) {
				return string.Format("{0}.{1}.{2}.{3}", addressBytes[0], addressBytes[1], addressBytes[2], addressBytes[3]);
			} else {
				// IPv6 text is eight groups of four uppercase hex digits with no :: compression,
				// for example 0000:0000:0000:0000:0000:0000:0000:0001, which Parse reads back.
				return string.Format("{0:X2}{1:X2}:{2:X2}{3:X2}:{4:X2}{5:X2}:{6:X2}{7:X2}:{8:X2}{9:X2}:{10:X2}{11:X2}:{12:X2}{13:X2}:{14:X2}{15:X2}", Array.ConvertAll<byte, object>(addressBytes, b => b));
			}
		}
		public override bool Equals(object obj) {
			return ((obj is IPAddress) && (this == (IPAddress)obj));
		}
		public override int GetHashCode() {
			int result = 0;
			// XORs the bytes as 32-bit words with the lowest byte first: one word for IPv4 and
			// four for IPv6. Equal arrays always give equal hashes.
			for (int i = 0; i < addressBytes.Length; i += 4) {
				result ^= addressBytes[i] | (addressBytes[i + 1] << 8) | (addressBytes[i + 2] << 16) | (addressBytes[i + 3] << 24);
			}
			return result;
		}
		public static bool operator ==(IPAddress left, IPAddress right) {
			// Different lengths never compare equal, so EmptyIPv4Address != EmptyIPv6Address even
			// though both are all zeros.
			if (left.addressBytes.Length != right.addressBytes.Length)
				return false;
			for (int i = 0; i < left.addressBytes.Length; i++) {
				if (left.addressBytes[i] != right.addressBytes[i])
					return false;
			}
			return true;
		}
		public static bool operator !=(IPAddress left, IPAddress right) {
			return !(left == right);
		}
	}
}
