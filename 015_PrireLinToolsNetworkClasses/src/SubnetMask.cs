/*
 * Holds a subnet mask of 4 or 16 bytes in which the bytes before the first non-0xff byte are all
 * 0xff, that byte has only leading one bits, and every later byte is zero. Validate enforces this
 * on the byte-array, group and text paths. Text is either an address form, read by
 * IPAddress.Parse, or a bare prefix length that Parse expands into bits. IPAddress reads MaskBytes
 * to AND against its own bytes.
 */
using System;
using System.Text.RegularExpressions;
namespace PrireLin.Tools.NetworkClasses {
	public struct SubnetMask {
		public static readonly SubnetMask EmptyIPv4Mask;
		public static readonly SubnetMask EmptyIPv6Mask;
		static SubnetMask() {
			byte[] emptyMaskBytes = new byte[4];
			EmptyIPv4Mask = new SubnetMask(emptyMaskBytes);
			ushort[] emptyMaskParts = new ushort[8];
			EmptyIPv6Mask = new SubnetMask(emptyMaskParts);
		}
		private byte[] maskBytes;
		public SubnetMask(byte[] ipvXMaskBytes) {
			if ((ipvXMaskBytes.Length != 4) && (ipvXMaskBytes.Length != 16))
				throw new ArgumentException("Invalid number of mask bytes! Expected: 4 for IPv4 addresses or 16 for IPv6 addresses", "ipvXMaskBytes");
			if (!Validate(ipvXMaskBytes))
				throw new ArgumentException("Invalid format of Subnet Mask!", "ipvXMaskBytes");
			this.maskBytes = (byte[])ipvXMaskBytes.Clone();
		}
		/// <summary>
		/// Takes the lowest byte as the first octet and does not call Validate, so 0x00FFFFFF gives
		/// 255.255.255.0. Ipv4Mask packs the bytes the same way, so the two round-trip.
		/// </summary>
		public SubnetMask(uint ipv4Mask) {
			maskBytes = new byte[4];
			maskBytes[0] = (byte)((ipv4Mask & 0x000000ff));
			maskBytes[1] = (byte)((ipv4Mask & 0x0000ff00) >> 8);
			maskBytes[2] = (byte)((ipv4Mask & 0x00ff0000) >> 16);
			maskBytes[3] = (byte)((ipv4Mask & 0xff000000) >> 24);
		}
		public SubnetMask(ushort[] ipv6MaskParts) {
			if (ipv6MaskParts.Length != 8)
				throw new ArgumentException("Invalid number of mask parts! Expected: 8.", "ipv6MaskParts");
			this.maskBytes = new byte[ipv6MaskParts.Length * 2];
			for (int i = 0; i < ipv6MaskParts.Length; i++) {
				maskBytes[i * 2] = (byte)((ipv6MaskParts[i] & 0xff00) >> 8);
				maskBytes[i * 2 + 1] = (byte)((ipv6MaskParts[i] & 0x00ff));
			}
			if (!Validate(maskBytes))
				throw new ArgumentException("Invalid format of Subnet Mask!", "ipv6MaskParts");
		}
		public SubnetMask(string subnetMaskString) {
			if (subnetMaskString == null || subnetMaskString.Length == 0) {
				// Null or empty text gives the IPv4 all-zero mask, which
				// IPAddress.IsLocatedInSameSubnet treats as no match.
				this.maskBytes = EmptyIPv4Mask.maskBytes;
				return;
			}
			byte[] maskBytes = Parse(subnetMaskString);
			if (maskBytes == null)
				throw new ArgumentException("Parameter has an invalid format!", "subnetMaskString");
			if (!Validate(maskBytes))
				throw new ArgumentException("Parameter has an invalid format!", "subnetMaskString");
			this.maskBytes = maskBytes;
		}
		public bool IsIPv4 {
			get {
				return this.maskBytes.Length == 4;
			}
		}
		public bool IsIPv6 {
			get {
				return this.maskBytes.Length == 16;
			}
		}
		public bool IsEmpty {
			get {
				for (int i = 0; i < maskBytes.Length; i++) {
					if (maskBytes[i] != 0x00)
						return false;
				}
				return true;
			}
		}
		public byte[] MaskBytes {
			get {
				return (byte[])this.maskBytes.Clone();
			}
		}
		public ushort[] Ipv6MaskParts {
			get {
				if (!IsIPv6)
					throw new InvalidOperationException("Can not return an IPv6 mask because this mask is IPv4!");
				ushort[] result = new ushort[8];
				for (int i = 0; i < result.Length; i++) {
					result[i] = (ushort)((maskBytes[i * 2] << 8) | (maskBytes[i * 2 + 1]));
				}
				return result;
			}
		}
		public uint Ipv4Mask {
			get {
				if (!IsIPv4)
					throw new InvalidOperationException("Can not return an IPv4 mask because this mask is IPv6!");
				return (uint)((maskBytes[0]) | (maskBytes[1] << 8) | (maskBytes[2] << 16) | (maskBytes[3] << 24));
			}
		}
		public System.Net.IPAddress DotNetIpAddress {
			get {
				if (this.IsIPv6)
					return new System.Net.IPAddress(maskBytes);
				return new System.Net.IPAddress(this.Ipv4Mask);
			}
		}
		public static bool TryParse(string subnetMask) {
			return TryParse(subnetMask, true, true);
		}
		public static bool TryParse(string subnetMask, bool allowIPv4, bool allowIPv6) {
			byte[] bytes = Parse(subnetMask);
			if (bytes != null) {
				if ((bytes.Length == 4 && allowIPv4) || (bytes.Length == 16 && allowIPv6))
					return true;
			}
			return false;
		}
		public static byte[] Parse(string subnetMask) {
			// Text containing a dot or colon is read as an address and must also pass Validate.
			// Any other text must be all digits and is taken as a prefix length from 0 to 128.
			if (subnetMask.IndexOf('.') >= 0 || subnetMask.IndexOf(':') >= 0) {
				byte[] addressBytes = IPAddress.Parse(subnetMask);
				if (addressBytes != null && Validate(addressBytes))
					return addressBytes;
			} else {
				Regex maskBitCountRegex = new Regex(@"^\d+$");
				if (maskBitCountRegex.IsMatch(subnetMask)) {
					try {
						int bitCount = int.Parse(subnetMask, System.Globalization.NumberStyles.None);
						if (bitCount >= 0 && bitCount <= 128) {
							// A prefix length always yields a 16-byte array, so even 24 produces
							// an IPv6-length mask that IPAddress.IsCompatible pairs only with IPv6
							// addresses.
							byte[] result = IPAddress.EmptyIPv6Address.AddressBytes;
							int i = 0;
							// Whole bytes become 0xff, then the leftover bits are shifted in from
							// the top of the next byte. For example, 20 gives two 0xff bytes, then
							// 0x80, 0xC0, 0xE0 and finally 0xF0. For 128 the second loop does not
							// run, so index 16 is never touched.
							for (; i < bitCount / 8; i++) {
								result[i] = 0xff;
							}
							for (int j = 0; j < bitCount % 8; j++) {
								result[i] >>= 1;
								result[i] |= (1 << 7);
							}
							return result;
						}
					} catch { }
				}
			}
			return null;
		}
		private static bool Validate(byte[] maskBytes) {
			bool crossedZero = true;
			for (int i = 0; i < maskBytes.Length; i++) {
				double value = Math.Log(256 - maskBytes[i], 2);
				if (Math.Abs(Math.Round(value) - value) > 0.001)
					return false;
				if (crossedZero) {
					if (value != 0)
						crossedZero = false;
				} else {
					if (value != 8)
						return false;
				}
			}
			return true;
		}
		public override string ToString() {
			if (IsIPv4) {
				return string.Format("{0}.{1}.{2}.{3}", maskBytes[0], maskBytes[1], maskBytes[2], maskBytes[3]);
			} else {
				return string.Format("{0:X2}{1:X2}:{2:X2}{3:X2}:{4:X2}{5:X2}:{6:X2}{7:X2}:{8:X2}{9:X2}:{10:X2}{11:X2}:{12:X2}{13:X2}:{14:X2}{15:X2}", Array.ConvertAll<byte, object>(maskBytes, b => b));
			}
		}
		public override bool Equals(object obj) {
			return ((obj is SubnetMask) && (this == (SubnetMask)obj));
		}
		public override int GetHashCode() {
			int result = 0;
			for (int i = 0; i < maskBytes.Length; i += 4) {
				result ^= maskBytes[i] | (maskBytes[i + 1] << 8) | (maskBytes[i + 2] << 16) | (maskBytes[i + 3] << 24);
			}
			return result;
		}
		public static bool operator ==(SubnetMask left, SubnetMask right) {
			if (left.maskBytes.Length != right.maskBytes.Length)
				return false;
			for (int i = 0; i < left.maskBytes.Length; i++) {
				if (left.maskBytes[i] != right.maskBytes[i])
					return false;
			}
			return true;
		}
		public static bool operator !=(SubnetMask left, SubnetMask right) {
			return !(left == right);
		}
	}
}
