// Stand-in for a HART-IP field device (see Program.cs): the HART-IP interface on UDP. Every message has the 8-byte
// header (version 1, message type, message id, status, sequence number, total length incl. header; big-endian).
// Answers: session initiate (body echoed: master type, inactivity timer), keep-alive and session close (header
// only), and a HART PDU of an open session with the answer of the device it is addressed to (none where no device
// has the address). Each answer carries the request's message id and sequence number, message type 1 (response).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace HartIpDevice
{
    internal sealed class HartIpServer
    {
        private const byte Version = 1;
        private const byte Response = 1;
        private const byte SessionInitiate = 0;
        private const byte SessionClose = 1;
        private const byte KeepAlive = 2;
        private const byte HartPdu = 3;
        private const int HeaderLength = 8;

        private readonly UdpClient _socket;
        private readonly List<HartDevice> _devices = new List<HartDevice>();
        private readonly HashSet<IPEndPoint> _sessions = new HashSet<IPEndPoint>();

        /// <summary>Binds the address (127.0.0.0/8 only) and port.</summary>
        public HartIpServer(IPAddress address, int port)
        {
            if (!IPAddress.IsLoopback(address))
            {
                throw new ArgumentException("only a loopback address (127.0.0.x) may be bound", "address");
            }
            _socket = new UdpClient(new IPEndPoint(address, port));
        }

        /// <summary>The bound end point (the port the system chose where 0 was given).</summary>
        public IPEndPoint EndPoint
        {
            get { return (IPEndPoint)_socket.Client.LocalEndPoint; }
        }

        /// <summary>Adds a HART device reached through this interface.</summary>
        public void Add(HartDevice device)
        {
            _devices.Add(device);
        }

        /// <summary>Answers requests until the socket is closed.</summary>
        public void Serve(Action<string> log)
        {
            while (true)
            {
                IPEndPoint sender = null;
                byte[] request;
                try
                {
                    request = _socket.Receive(ref sender);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    return;
                }
                byte[] reply = Answer(request, sender, log);
                if (reply != null)
                {
                    _socket.Send(reply, reply.Length, sender);
                }
            }
        }

        public void Close()
        {
            _socket.Close();
        }

        private byte[] Answer(byte[] request, IPEndPoint sender, Action<string> log)
        {
            if (request.Length < HeaderLength || request[0] != Version || ((request[6] << 8) | request[7]) != request.Length)
            {
                return null;
            }
            byte[] body = new byte[request.Length - HeaderLength];
            Array.Copy(request, HeaderLength, body, 0, body.Length);
            switch (request[2])
            {
                case SessionInitiate:
                    _sessions.Add(sender);
                    log("session initiate from " + sender);
                    return Message(request, body);
                case SessionClose:
                    _sessions.Remove(sender);
                    log("session close from " + sender);
                    return Message(request, new byte[0]);
                case KeepAlive:
                    return _sessions.Contains(sender) ? Message(request, new byte[0]) : null;
                case HartPdu:
                    HartFrame frame = HartFrame.ParseRequest(body);
                    if (!_sessions.Contains(sender) || frame == null)
                    {
                        return null;
                    }
                    foreach (HartDevice device in _devices)
                    {
                        byte[] answer = device.Answer(frame);
                        if (answer != null)
                        {
                            log("command " + (frame.Command == 31 && frame.Data.Length >= 2 ? (frame.Data[0] << 8) | frame.Data[1] : frame.Command) + " from " + sender + " answered by " + device.Tag);
                            return Message(request, answer);
                        }
                    }
                    log("command " + frame.Command + " from " + sender + " to an address no device has");
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>The response to the request's header with the body.</summary>
        private static byte[] Message(byte[] request, byte[] body)
        {
            int length = HeaderLength + body.Length;
            var message = new byte[length];
            message[0] = Version;
            message[1] = Response;
            message[2] = request[2];
            message[3] = 0;
            message[4] = request[4];
            message[5] = request[5];
            message[6] = (byte)(length >> 8);
            message[7] = (byte)length;
            Array.Copy(body, 0, message, HeaderLength, body.Length);
            return message;
        }
    }
}
