/*
 * Unit-level tests of the HART-IP DTM's parts without a frame: the frame generator, the reply
 * filter, the UDP transport, the XML converter, the documentation and the channel's FDT
 * communication interface. FakeHartIpDevice stands in for a device on a loopback UDP port; it
 * answers each request with the datagrams the test's function builds and queues every request.
 * ChildCallback stands in for the child DTM and queues every answer the channel gives. Channel
 * tests connect, then transact or disconnect using the communicationReference from the connect
 * response, and read answers in arrival order through ChildCallback.Next.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using CWGenericBase;
using CWStdComDTM;
using Jigfdt.Fdt100;
using Xunit;
using ZenbeFen.HARTIPCommDTM.Dtm;
using ZenbeFen.HARTIPCommDTM.HART;

namespace Tests
{
    /// <summary>A HART-IP device on a loopback port: answers each request with the reply the test gives for it
    /// (echoing the request's sequence number) and keeps what it received.</summary>
    internal sealed class FakeHartIpDevice : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, which Port reads back for the DTM to
        /// connect to.
        /// </summary>
        private readonly UdpClient _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly Thread _thread;

        public FakeHartIpDevice(Func<byte[], byte[][]> reply)
        {
            _thread = new Thread(() =>
            {
                // Closing the socket in Dispose makes the blocked Receive throw; the empty catch
                // lets the thread end quietly.
                try
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        byte[] request = _udp.Receive(ref from);
                        // Each request is stored before its answers go out, so a test that takes
                        // from Received after an answer has arrived finds that request.
                        Received.Add(request);
                        // Every datagram the reply function returns goes back to the sender in
                        // order; an empty array means the device stays silent.
                        foreach (byte[] answer in reply(request))
                        {
                            _udp.Send(answer, answer.Length, from);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true };
            // The thread runs in the background, so one still blocked in Receive does not keep the
            // test process alive.
            _thread.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_udp.Client.LocalEndPoint).Port; }
        }

        /// <summary>
        /// Take blocks until the device thread has added the next request.
        /// </summary>
        public BlockingCollection<byte[]> Received { get; } = new BlockingCollection<byte[]>();

        /// <summary>A HART-IP response: header (version 1, type response, the request's id, status 0, the given
        /// sequence number, length) and body.</summary>
        public static byte[] Response(byte[] request, ushort sequence, params byte[] body)
        {
            // The length counts the 8 header bytes plus the body. For example, Response(request,
            // 7, 0) gives 1, 1, request[2], 0, 0, 7, 0, 9 and then 0.
            int length = 8 + body.Length;
            return new byte[] { 1, 1, request[2], 0, (byte)(sequence >> 8), (byte)sequence, (byte)(length >> 8), (byte)length }.Concat(body).ToArray();
        }

        public static ushort Sequence(byte[] request)
        {
            // Reads the big-endian sequence number from bytes 4 and 5; for example, 0 and 2 give
            // 2.
            return (ushort)((request[4] << 8) | request[5]);
        }

        /// <summary>A HART reply frame with its XOR checksum.</summary>
        public static byte[] HartFrame(params byte[] frame)
        {
            // Appends the XOR of all bytes. For example, 0x02, 0x80, 0x00, 0x00 gets 0x82, the
            // command 0 frame the wire test expects.
            return frame.Concat(new[] { frame.Aggregate((byte)0, (c, b) => (byte)(c ^ b)) }).ToArray();
        }

        public void Dispose()
        {
            _udp.Close();
        }
    }

    /// <summary>The child DTM's end of a connection: keeps the answers of the parent channel.</summary>
    internal sealed class ChildCallback : IFdtCommunicationEvents
    {
        /// <summary>
        /// Connect, transaction and disconnect answers and aborts all share one queue, in arrival
        /// order.
        /// </summary>
        public BlockingCollection<string> Responses { get; } = new BlockingCollection<string>();

        public void OnConnectResponse(string invokeId, string response)
        {
            Responses.Add(response);
        }

        public void OnTransactionResponse(string invokeId, string response)
        {
            Responses.Add(response);
        }

        public void OnDisconnectResponse(string invokeId, string response)
        {
            Responses.Add(response);
        }

        public void OnAbort(string communicationReference)
        {
            // An abort is queued as plain text rather than XML, so Next fails if it takes one.
            Responses.Add("abort " + communicationReference);
        }

        /// <summary>
        /// Waits up to 10 seconds for the next answer, checks the local name of the root's first
        /// child and returns that child.
        /// </summary>
        public XmlElement Next(string element)
        {
            string response;
            Assert.True(Responses.TryTake(out response, 10000), "no answer from the channel");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(response);
            Assert.Equal(element, doc.DocumentElement.FirstChild.LocalName);
            return (XmlElement)doc.DocumentElement.FirstChild;
        }
    }

    public class HartIpTests
    {
        private const string HartCommNs = "xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"";

        /// <summary>
        /// Bytes 1-2 and 9-11 of this data (0x26 0x11 and 0xAA 0xBB 0xCC) make up the long address
        /// that the filter test and the connect test expect.
        /// </summary>
        private static readonly byte[] Cmd0Data = { 0xFE, 0x26, 0x11, 5, 5, 1, 1, 0, 0, 0xAA, 0xBB, 0xCC };

        private static CEMuxCommMain StartDtm()
        {
            CEMuxCommMain dtm = new CEMuxCommMain();
            Assert.True(dtm.Environment2("HARTIP1", null, "HART-IP"));
            return dtm;
        }

        /// <summary>
        /// Wraps the data in a transaction job with no channel or context and returns the frame the
        /// generator produces; BuildSendFrame must return 0.
        /// </summary>
        private static byte[] Frame(CHARTUDPProtocolGenerator generator, params byte[] data)
        {
            byte[] frame = null;
            Assert.Equal(0, generator.BuildSendFrame(new CStdDriverTransactionJob(null, data, null), ref frame));
            return frame;
        }

        [Fact]
        public void GeneratorBuildsShortAndLongHartFrames()
        {
            // With the fourth argument 1 and no long address, the result is a short frame with
            // address byte 0x81 and checksum 0x02^0x81 = 0x83. With a long address, its first byte
            // 0xE6 appears as 0xA6, followed by 0x01 from the sixth argument, byte count 2, the
            // data and the checksum.
            Assert.Equal(new byte[] { 0x02, 0x81, 0x00, 0x00, 0x83 },
                Frame(new CHARTUDPProtocolGenerator("", 0, 0, 1, null, 0, 0)));
            byte[] longAddress = { 0xE6, 0x11, 0xAA, 0xBB, 0xCC };
            Assert.Equal(FakeHartIpDevice.HartFrame(0x82, 0xA6, 0x11, 0xAA, 0xBB, 0xCC, 0x01, 0x02, 0x0A, 0x0B),
                Frame(new CHARTUDPProtocolGenerator("", 0, 0, 0, longAddress, 1, 0), 0x0A, 0x0B));
        }

        [Fact]
        public void HartIpMessagesOnTheWireAndReplyFilter()
        {
            // Message id 0 gets two answers: first one with sequence 7, then one echoing the
            // request's sequence. The test expects sequence 0, so the mismatched answer is passed
            // over. Every other message gets a single echoing answer with an empty body.
            using (FakeHartIpDevice device = new FakeHartIpDevice(request =>
                request[2] == 0
                    ? new[] { FakeHartIpDevice.Response(request, 7, 0), FakeHartIpDevice.Response(request, FakeHartIpDevice.Sequence(request), 0) }
                    : new[] { FakeHartIpDevice.Response(request, FakeHartIpDevice.Sequence(request)) }))
            {
                CEMuxCommMain dtm = StartDtm();
                CEMuxCommUDP udp = new CEMuxCommUDP(dtm, dtm.Tracer, "127.0.0.1", device.Port, 0);
                Assert.Equal(enumErrorCodes.Ok, udp.Connect());

                CHARTUDPMessage reply = udp.SocketSendAndReceiveMessage(enumHARTUDPMessageId.SessionInitiate, new byte[] { 0, 0, 1, 0xD4, 0xC0 });
                // The header reads: version 1, type 0, message id 0, status 0, sequence 0, and
                // length 13 (8 header bytes plus a 5-byte body). The next two messages carry
                // sequence 1 and 2, so each send increments it.
                Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 13, 0, 0, 1, 0xD4, 0xC0 }, device.Received.Take());
                Assert.True(reply.Valid);
                Assert.Equal(0, reply.SequenceNumber);

                reply = udp.SocketSendAndReceiveMessage(enumHARTUDPMessageId.KeepAlive, null);
                Assert.Equal(new byte[] { 1, 0, 2, 0, 0, 1, 0, 8 }, device.Received.Take());
                // The keep-alive answer has an empty body and is reported as not valid.
                Assert.False(reply.Valid);

                byte[] cmd0 = Frame(new CHARTUDPProtocolGenerator("", 0, 0, 0, null, 0, 0));
                udp.SocketSendAndReceiveMessage(enumHARTUDPMessageId.HARTCmd, cmd0);
                // The command 0 frame from an all-zero generator goes out as message id 3 with
                // length 8 + 5 = 13.
                Assert.Equal(new byte[] { 1, 0, 3, 0, 0, 2, 0, 13, 0x02, 0x80, 0x00, 0x00, 0x82 }, device.Received.Take());
                udp.Close();
                ((IDtm)dtm).ReleaseDtm();
            }
        }

        [Fact]
        public void FilterAcceptsHartReplyAndRefusesBadChecksum()
        {
            CHARTUDPProtocolFilter filter = new CHARTUDPProtocolFilter(null);
            filter.ResetStateMachine();
            // A lone 0xFF fed first does not prevent the following frame from being accepted.
            filter.HandleReceivedData(new byte[] { 0xFF });
            // Byte count 14 covers the two status bytes plus the 12 bytes of Cmd0Data;
            // DeviceStatus is the second status byte, 0x40.
            filter.HandleReceivedData(FakeHartIpDevice.HartFrame(new byte[] { 0x06, 0x80, 0x00, 14, 0x00, 0x40 }.Concat(Cmd0Data).ToArray()));
            Assert.True(filter.FinishedSuccessfully());
            Assert.Equal(0x40, filter.DeviceStatus);
            Assert.Equal(Cmd0Data, filter.Data);
            Assert.Equal(new byte[] { 0x26, 0x11, 0xAA, 0xBB, 0xCC }, filter.CompleteLongAddress());

            // Resetting lets the second frame start from the initial state. Its last byte 0x55 is
            // not the XOR of the bytes after 0xFF, which is 0x06^0x80^0x01^0x02 = 0x85, so the
            // filter fails.
            filter.ResetStateMachine();
            filter.HandleReceivedData(new byte[] { 0xFF, 0x06, 0x80, 0x01, 0x02, 0x00, 0x00, 0x55 });
            Assert.True(filter.Failed());
        }

        [Fact]
        public void TheConfigurationPrintListsTheVariables()
        {
            CEMuxCommMain dtm = StartDtm();
            // For function 31, the output nests the module's variables under the project tag and
            // shows the socket timeout with its unit.
            string documentation = ((IDtmDocumentation)dtm).GetDocumentation("<FDT xmlns=\"x-schema:FDTFunctionCallSchema.xml\"><FunctionCall functionId=\"31\"/></FDT>");
            Assert.Contains("<DocumentVariables fdt:name=\"HART IP Communication V2\"><DocumentVariables fdt:name=\"modStandardmodule_Configuration\">", documentation);
            Assert.Contains("<DocumentVariable fdt:name=\"VarSocketTimeout\" fdt:display=\"1000 [ms]\"/>", documentation);
            ((IDtm)dtm).ReleaseDtm();
        }

        [Fact]
        public void ConverterBuildsConnectJobFromRequest()
        {
            CEMuxCommMain dtm = new CEMuxCommMain();
            CEMuxCommXMLConverter converter = new CEMuxCommXMLConverter(dtm);
            // A HART UDP connect request with address and port attributes and a ShortAddress
            // element yields a generator carrying those values. For the HART-IP id with ipAddress
            // and shortAddress attributes, the same converter returns null.
            CStdDriverConnectJob job = converter.BuildJobFromXMLConnectRequest(null, null, "1", CEMuxCommMain._HartUdpProtocolId,
                "<FDT " + HartCommNs + "><ConnectRequest address=\"127.0.0.1\" port=\"5094\"><ShortAddress shortAddress=\"3\"/></ConnectRequest></FDT>");
            CHARTUDPProtocolGenerator generator = (CHARTUDPProtocolGenerator)job.ProtocolGenerator;
            Assert.Equal("127.0.0.1", generator.Address);
            Assert.Equal(5094, generator.Portnr);
            Assert.Equal(3, generator.ShortAddress);
            Assert.Equal(CEMuxCommMain._HartIpProtocolId, converter.ProtocolId());
            Assert.Null(converter.BuildJobFromXMLConnectRequest(null, null, "1", CEMuxCommMain._HartIpProtocolId,
                "<FDT " + HartCommNs + "><ConnectRequest ipAddress=\"127.0.0.1\" shortAddress=\"3\"/></FDT>"));
            ((IDtm)dtm).ReleaseDtm();
        }

        /// <summary>A device that answers the session messages, command 0 (short frame) with Cmd0Data and any
        /// other command (long frame, PDU without delimiter) with what <paramref name="reply"/> makes of its PDU.</summary>
        private static FakeHartIpDevice DeviceAnswering(Func<byte[], byte[]> reply)
        {
            // Header byte 2 is the message id. Anything other than 3, the id command frames are
            // sent with, gets a one-byte zero body. A PDU starting with 0x02 is the short command
            // 0 frame, so the reply echoes its address and command bytes with byte count 14,
            // status 0 and 0, and Cmd0Data.
            return new FakeHartIpDevice(request =>
            {
                byte[] pdu = request.Skip(8).ToArray();
                if (request[2] != 3)
                {
                    return new[] { FakeHartIpDevice.Response(request, FakeHartIpDevice.Sequence(request), 0) };
                }
                byte[] frame = pdu[0] == 0x02
                    ? FakeHartIpDevice.HartFrame(new byte[] { 0x06, pdu[1], pdu[2], 14, 0, 0 }.Concat(Cmd0Data).ToArray())
                    : reply(pdu);
                return new[] { FakeHartIpDevice.Response(request, FakeHartIpDevice.Sequence(request), frame) };
            });
        }

        [Fact]
        public void ChildConnectsTransactsAndDisconnectsThroughTheChannel()
        {
            // The reply keeps the request's first 7 bytes and sets the first one to 0x86. It then
            // appends byte count 4, status 0 and 0x10, data 0x12 0x34, and a checksum. The channel
            // reports data 1234 and deviceStatus 16, which is 0x10.
            using (FakeHartIpDevice device = DeviceAnswering(pdu =>
                FakeHartIpDevice.HartFrame(pdu.Take(7).Concat(new byte[] { 4, 0, 0x10, 0x12, 0x34 }).ToArray().Select((b, i) => i == 0 ? (byte)0x86 : b).ToArray())))
            {
                CEMuxCommMain dtm = StartDtm();
                IFdtCommunication channel = (IFdtCommunication)((IDtmChannel)dtm).GetChannels()[0];
                ChildCallback child = new ChildCallback();

                Assert.True(channel.ConnectRequest(child, "1", CEMuxCommMain._HartIpProtocolId,
                    "<FDT " + HartCommNs + "><ConnectRequest ipAddress=\"127.0.0.1\" port=\"" + device.Port + "\" shortAddress=\"0\"/></FDT>"));
                XmlElement connect = child.Next("ConnectResponse");
                string commRef = connect.GetAttribute("communicationReference");
                // The long address is taken from the command 0 reply during connect.
                Assert.Equal("2611AABBCC", ((XmlElement)connect.FirstChild).GetAttribute("longAddress"));

                Assert.True(channel.TransactionRequest("2", "<FDT " + HartCommNs + "><DataExchangeRequest communicationReference=\"" + commRef
                    + "\" commandNumber=\"1\"><fdt:CommunicationData byteArray=\"0A0B\"/></DataExchangeRequest></FDT>"));
                XmlElement data = child.Next("DataExchangeResponse");
                Assert.Equal("1", data.GetAttribute("commandNumber"));
                Assert.Equal("1234", ((XmlElement)data.FirstChild).GetAttribute("byteArray"));
                Assert.Equal("16", ((XmlElement)data.LastChild).GetAttribute("deviceStatus"));
                // Skip(2) passes over the two datagrams received before the transaction. The
                // transaction's PDU must equal the long frame the generator test expects for data
                // 0A 0B.
                byte[] sent = device.Received.Skip(2).First().Skip(8).ToArray();
                Assert.Equal(FakeHartIpDevice.HartFrame(0x82, 0xA6, 0x11, 0xAA, 0xBB, 0xCC, 0x01, 0x02, 0x0A, 0x0B), sent);

                Assert.True(channel.DisconnectRequest("3", "<FDT " + HartCommNs + "><DisconnectRequest communicationReference=\"" + commRef + "\"/></FDT>"));
                // Disconnect must answer with the same communicationReference that connect gave.
                Assert.Equal(commRef, child.Next("DisconnectResponse").GetAttribute("communicationReference"));
                ((IDtm)dtm).ReleaseDtm();
            }
        }

        [Fact]
        public void TransactionWithATruncatedReplyIsAnsweredWithACommunicationError()
        {
            // The reply announces 4 bytes but carries only 3 after the count and no checksum, so
            // the transaction gets a CommunicationError.
            using (FakeHartIpDevice device = DeviceAnswering(pdu =>
                pdu.Take(7).Concat(new byte[] { 4, 0, 0x10, 0x12 }).Select((b, i) => i == 0 ? (byte)0x86 : b).ToArray()))
            {
                CEMuxCommMain dtm = StartDtm();
                IFdtCommunication channel = (IFdtCommunication)((IDtmChannel)dtm).GetChannels()[0];
                ChildCallback child = new ChildCallback();
                Assert.True(channel.ConnectRequest(child, "1", CEMuxCommMain._HartIpProtocolId,
                    "<FDT " + HartCommNs + "><ConnectRequest ipAddress=\"127.0.0.1\" port=\"" + device.Port + "\" shortAddress=\"0\"/></FDT>"));
                string commRef = child.Next("ConnectResponse").GetAttribute("communicationReference");

                Assert.True(channel.TransactionRequest("2", "<FDT " + HartCommNs + "><DataExchangeRequest communicationReference=\"" + commRef
                    + "\" commandNumber=\"1\"><fdt:CommunicationData byteArray=\"0A0B\"/></DataExchangeRequest></FDT>"));
                child.Next("CommunicationError");
                ((IDtm)dtm).ReleaseDtm();
            }
        }

        [Fact]
        public void ConnectToASilentDeviceIsAnsweredWithACommunicationError()
        {
            // The device receives but never answers, so connect ends in a CommunicationError
            // "failed". The empty queue right after shows no other answer has come by then.
            using (FakeHartIpDevice device = new FakeHartIpDevice(request => new byte[0][]))
            {
                CEMuxCommMain dtm = StartDtm();
                IFdtCommunication channel = (IFdtCommunication)((IDtmChannel)dtm).GetChannels()[0];
                ChildCallback child = new ChildCallback();
                Assert.True(channel.ConnectRequest(child, "1", CEMuxCommMain._HartIpProtocolId,
                    "<FDT " + HartCommNs + "><ConnectRequest ipAddress=\"127.0.0.1\" port=\"" + device.Port + "\" shortAddress=\"0\"/></FDT>"));
                Assert.Equal("failed", child.Next("CommunicationError").GetAttribute("communicationError"));
                Assert.Empty(child.Responses);
                ((IDtm)dtm).ReleaseDtm();
            }
        }
    }
}
