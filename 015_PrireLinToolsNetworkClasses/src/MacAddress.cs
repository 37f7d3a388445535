/*
 * Holds a six-byte hardware address built from a copied byte array or from text matched by
 * MACRegex. ToString writes it back as lowercase hex pairs joined by the shared
 * MACSeparatorCharacter.
 */
using System;
using System.Text.RegularExpressions;
namespace PrireLin.Tools.NetworkClasses {
	public struct MacAddress {
		/// <summary>
		/// This field is static and writable, so changing it alters ToString for every MacAddress
		/// at once.
		/// </summary>
		public static char MACSeparatorCharacter = ':';
		/// <summary>
		/// Accepts six groups of one or two hex digits separated by colons or hyphens, mixed
		/// freely, so 0:1b-2C:3:44:5 matches. Each group is captured under MacParts in order.
		/// </summary>
		public static readonly Regex MACRegex = new Regex(@"^(?<MacParts>[0-9a-fA-F]{1,2})(?:[\:-](?<MacParts>[0-9a-fA-F]{1,2})){5}$");
		public static readonly MacAddress EmptyMACAddress;
		static MacAddress() {
			byte[] emptyAddressBytes = new byte[6];
			EmptyMACAddress = new MacAddress(emptyAddressBytes);
		}
		private byte[] macBytes;
		public MacAddress(byte[] macBytes) {
			if (macBytes.Length != 6)
				throw new ArgumentException("Invalid number of bytes for MAC address! Expected: 6.", "macBytes");
			this.macBytes = (byte[])macBytes.Clone();
		}
		public MacAddress(string macString) {
			byte[] macBytes = Parse(macString);
			if (macBytes == null)
				throw new ArgumentException("Parameter has an invalid format!", "macString");
			this.macBytes = macBytes;
		}
		public bool IsEmpty {
			get {
				return this == EmptyMACAddress;
			}
		}
		public byte[] MACAddressBytes {
			get {
				return (byte[])macBytes.Clone();
			}
		}
		/// <summary>
		/// For non-null text, a true result means the string constructor will not throw, since
		/// Parse turns every regex match into six bytes.
		/// </summary>
		public static bool TryParse(string macAddress) {
			return MACRegex.IsMatch(macAddress);
		}
		private static byte[] Parse(string macAddressString) {
			Group macPartGroup = null;
			byte[] addressBytes = null;
			Match match = MACRegex.Match(macAddressString);
			if (match.Success) {
				macPartGroup = match.Groups["MacParts"];
				if (macPartGroup.Captures.Count == 6) {
					addressBytes = new byte[6];
					for (int i = 0; i < macPartGroup.Captures.Count; i++) {
						addressBytes[i] = (byte)int.Parse(macPartGroup.Captures[i].Value, System.Globalization.NumberStyles.HexNumber);
					}
				}
			}
			return addressBytes;
		}
		public override string ToString() {
			return string.Format("{0:x2}{6}{1:x2}{6}{2:x2}{6}{3:x2}{6}{4:x2}{6}{5:x2}", macBytes[0], macBytes[1], macBytes[2], macBytes[3], macBytes[4], macBytes[5], MACSeparatorCharacter);
		}
		public override bool Equals(object obj) {
			return ((obj is MacAddress) && (this == (MacAddress)obj));
		}
		public override int GetHashCode() {
			// XORs bytes 0 to 3 taken as a 32-bit word with bytes 4 and 5 taken as a 16-bit word.
			return (macBytes[0] | (macBytes[1] << 8) | (macBytes[2] << 16) | (macBytes[3] << 24)) ^ (macBytes[4] | (macBytes[5] << 8));
		}
		public static bool operator ==(MacAddress left, MacAddress right) {
			if (left.macBytes.Length != right.macBytes.Length)
				return false;
			for (int i = 0; i < left.macBytes.Length; i++) {
				if (left.macBytes[i] != right.macBytes[i])
					return false;
			}
			return true;
		}
		public static bool operator !=(MacAddress left, MacAddress right) {
			return !(left == right);
		}
	}
}
