/*
 * Checks that the IP address, subnet mask and MAC address classes parse text to bytes, format it
 * back and throw ArgumentException on malformed input.
 */
using System;
using PrireLin.Tools.NetworkClasses;
using Xunit;

namespace Tests
{
    public class NetworkClassesTests
    {
        [Fact]
        public void IPAddressParsesAndFormatsAndRejectsBadText()
        {
            IPAddress ip = new IPAddress("192.168.10.3");
            Assert.Equal(new byte[] { 192, 168, 10, 3 }, ip.AddressBytes);
            Assert.Equal("192.168.10.3", ip.ToString());
            Assert.Throws<ArgumentException>(() => new IPAddress("192.168.10.300"));
        }

        [Fact]
        public void SubnetMaskParsesAndFormatsAndRejectsNonContiguousMask()
        {
            Assert.Equal("255.255.240.0", new SubnetMask("255.255.240.0").ToString());
            // A bare prefix length gives the long hexadecimal form: 24 one-bits followed by zeros,
            // so FFFF:FF00 and then six zero groups.
            Assert.Equal("FFFF:FF00:0000:0000:0000:0000:0000:0000", new SubnetMask("24").ToString());
            // A one-bit follows a zero-bit here, so the mask is not contiguous.
            Assert.Throws<ArgumentException>(() => new SubnetMask("255.0.255.0"));
        }

        [Fact]
        public void MacAddressParsesAndFormatsAndRejectsBadText()
        {
            // Mixed '-' and ':' separators and the single digit 3 are accepted; the 3 becomes
            // 0x03, and ToString writes lower case with colons.
            MacAddress mac = new MacAddress("00-1B-2C-3:44:05");
            Assert.Equal(new byte[] { 0x00, 0x1b, 0x2c, 0x03, 0x44, 0x05 }, mac.MACAddressBytes);
            Assert.Equal("00:1b:2c:03:44:05", mac.ToString());
            // Five groups instead of six.
            Assert.Throws<ArgumentException>(() => new MacAddress("00:1b:2c:03:44"));
        }
    }
}
