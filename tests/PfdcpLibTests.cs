/*
 * Checks the PFDCP library by writing frames and addresses to binary and parsing them back, then
 * comparing with Equals and by key lookup. RoundTrip is the shared path: PfdcpWriter serializes
 * into a memory stream, PfdcpReader wraps the bytes, and PfdcpFrame.CreateFromBinary rebuilds the
 * frame. The frame tests cover a request, a reply holding many variable types, and a proxy
 * response that is converted to a regular one. The address tests go through
 * PfdcpAddress.CreateFromBinary directly.
 */
using System;
using System.IO;
using System.Net;
using PfdcpLib;
using PrireLin.Tools.NetworkClasses;
using Xunit;

namespace Tests
{
    public class PfdcpLibTests
    {
        /// <summary>
        /// Also asserts that the serialized length is one more than a multiple of 4, whatever the
        /// variables: a 41-byte stream passes, a 40-byte one fails.
        /// </summary>
        private static PfdcpFrame RoundTrip(PfdcpFrame frame)
        {
            var stream = new MemoryStream();
            frame.Serialize(new PfdcpWriter(stream));
            Assert.Equal(1, stream.Length % 4);
            return PfdcpFrame.CreateFromBinary(new PfdcpReader(stream.ToArray()));
        }

        [Fact]
        public void GetConfigurationKeysRequestRoundTripsEqual()
        {
            var request = new PfdcpFrame();
            request.Header.RequestId = 7;
            request.Header.DestinationAddress = new PfdcpAddressMac(new MacAddress("02:00:00:00:00:21"));
            request.Variables.Add(new PfdcpVarGetConfigurationKeys("Serial", PfdcpKeys.IP.AddrActIpv4()));

            PfdcpFrame parsed = RoundTrip(request);

            Assert.Equal(request, parsed);
            // The variable is read back under the GetConfigurationKeys key as one string, with its
            // keys joined by ';'.
            Assert.Equal("Serial;Ipv4addrAct0_0", parsed.GetVariable<PfdcpVarString>(PfdcpKeys.GetConfigurationKeys).Value);
        }

        [Fact]
        public void ReplyWithEveryVariableTypeAndPaddingParsesToSameValues()
        {
            var reply = new PfdcpFrame();
            reply.Header.PacketType = (uint)PfdcpPacketType.RegularResponse;
            reply.Header.Status = (uint)PfdcpStatus.StateConflict;
            reply.Variables.Add(new PfdcpVarString("Tag", "t"));
            reply.Variables.Add(new PfdcpVarUnsignedInteger("U", 0x01020304));
            reply.Variables.Add(new PfdcpVarSignedInteger("I", -5));
            reply.Variables.Add(new PfdcpVarByteArray("B", new byte[] { 1, 2, 3 }));
            reply.Variables.Add(new PfdcpVarBoolean(PfdcpKeys.IP.DhcpAct(), true));
            reply.Variables.Add(new PfdcpVarMacAddress(PfdcpKeys.Ethernet.MacAddress(), new MacAddress("02:00:00:00:00:21")));
            reply.Variables.Add(new PfdcpVarIPAddress(PfdcpKeys.IP.AddrActIpv4(), new PrireLin.Tools.NetworkClasses.IPAddress("127.0.0.21")));
            // A variable of a type without its own class keeps its raw bytes, which must survive
            // the round trip unchanged.
            reply.Variables.Add(new PfdcpVarUnknown((byte)PfdcpVariableType.Extended, "X", new byte[] { 9 }));

            PfdcpFrame parsed = RoundTrip(reply);

            Assert.Equal(reply.Variables, parsed.Variables);
            Assert.Equal(reply.Header, parsed.Header);
            Assert.Equal("127.0.0.21", parsed.GetVariable<PfdcpVarIPAddress>(PfdcpKeys.IP.AddrActIpv4()).Value.ToString());
            // The lookup uses a literal key, so it finds the variable only if DhcpAct() produces
            // this text.
            Assert.True(parsed.GetVariable<PfdcpVarBoolean>("dhcpact0_0").Value);
            // A missing key yields null, not an exception.
            Assert.Null(parsed.GetVariable<PfdcpVarString>("Missing"));
        }

        [Fact]
        public void ProxyResponseKeepsDeviceAddressAndUnwraps()
        {
            var reply = new PfdcpFrame();
            reply.Header.PacketType = (uint)PfdcpPacketType.ProxyResponse;
            reply.ProxyHeader.IPAddress = new PrireLin.Tools.NetworkClasses.IPAddress("127.0.0.22");
            reply.ProxyHeader.PfdcpAddress = new PfdcpAddressSerialNumber("SN1");
            reply.Variables.Add(new PfdcpVarString("Tag", "proxied"));

            var response = new PfdcpResponseFrame(null, null, RoundTrip(reply));
            // The asserts require that the conversion turns the proxy header's IP into the remote
            // end point on the default server port and its PFDCP address into the header's source
            // address.
            response.ConvertToRegularResponse();

            Assert.Equal(new IPEndPoint(System.Net.IPAddress.Parse("127.0.0.22"), PfdcpConsts.DefaultServerPort), response.RemoteEndPoint);
            Assert.Equal(new PfdcpAddressSerialNumber("SN1"), response.PfdcpFrame.Header.SourceAddress);
            Assert.Equal("proxied", response.PfdcpFrame.GetVariable<PfdcpVarString>("Tag").Value);
        }

        /// <summary>
        /// Guid.NewGuid gives a different UUID on each run; each case is compared only with its own
        /// parse.
        /// </summary>
        public static TheoryData<PfdcpAddress> Addresses => new TheoryData<PfdcpAddress>
        {
            new PfdcpAddressEmpty(),
            new PfdcpAddressMac(new MacAddress("02:00:00:00:00:21")),
            new PfdcpAddressSerialNumber("SN-42"),
            new PfdcpAddressUuid(Guid.NewGuid()),
            new PfdcpAddressProductGroup("a", "b"),
        };

        [Theory]
        [MemberData(nameof(Addresses))]
        public void AddressKindRoundTripsThroughCreateFromBinary(PfdcpAddress address)
        {
            // The address is rebuilt from its type and raw data alone, so the equality below shows
            // that these two carry everything the address holds.
            PfdcpAddress parsed = PfdcpAddress.CreateFromBinary(address.AddressType, address.AddressData);

            Assert.Equal(address.GetType(), parsed.GetType());
            Assert.Equal(address, parsed);
            // Rules out an Equals that returns true for an unrelated address.
            Assert.NotEqual(address, new PfdcpAddressSerialNumber("other"));
        }

        [Fact]
        public void UnknownAddressTypeIsRejected()
        {
            // Assert.Throws demands exactly Exception, so a derived type such as ArgumentException
            // fails this test.
            Assert.Throws<Exception>(() => PfdcpAddress.CreateFromBinary((ushort)PfdcpAddressType.Reserved3, new byte[] { }));
        }
    }
}
