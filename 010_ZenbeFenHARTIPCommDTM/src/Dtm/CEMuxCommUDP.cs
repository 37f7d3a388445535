/*
 * Opens a HART-IP connection to one host and port over UDP (mode 0) or TCP (any other mode), and
 * exchanges framed request/reply messages on it. Connect resolves the host, connects the first
 * usable address and starts a keep-alive timer. SocketSendAndReceiveMessage frames the payload
 * with an 8-byte header through GetSocketSendMessage, sends it under a lock, and polls
 * SocketReceive until a reply with the same sequence number arrives or the timeout passes. The
 * timer sends KeepAlive messages through that same method once no command has been sent for
 * CDEFKEEPALIVETIMEOUT ms. Close stops the timer and closes the socket, and Dispose calls Close.
 */
using Jigfdt.Fdt100;
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using ZenbeFen.HARTIPCommDTM.HART;
using CWGenericBase;


namespace ZenbeFen.HARTIPCommDTM.Dtm
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class CEMuxCommUDP :  DTMBaseClass
    {
        //constructor
        internal CEMuxCommUDP(CWBaseDTM dtm, CWTracer tracer, string address, int portnr, int mode)
            : base(tracer)
        {
            _address = address;
            _portnr = portnr;
            _dtm = dtm;
            _mode = mode;
            _lockObject = new object();
            // The timeout comes from the GUI dataset and is used in milliseconds, both as the
            // socket send/receive timeout and as the limit of the receive polling loops.
            _socketTimeout = (int)_dtm.BOModule.GetObject(CWBaseDefinitions.DATASET.GUI,
                                               (int)VAR.VarSocketTimeout).Int;
        }

        #region Dispose
        /// <summary>
        /// The Dispose method performs application-defined tasks associated with
        /// freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            bool result = false;

            //       
            // If disposing equals true, dispose all managed 
            // and unmanaged resources.
            //

            if (disposing)
            {
                // Only the disposing path closes the socket and the timer; the references below
                // are dropped in both cases.
                Close();
            }

            _socket = null;
            _keepAliveTimer = null;
            _dtm = null;
            _lockObject = null;
            result = true;

            return result;
        }
        #endregion

        //open the UDP communication
        internal enumErrorCodes Connect()
        {
            // Starts as a resolve failure and stays so if DNS throws or no address gives a
            // connected socket. It becomes EtherConnectFailed when a connect throws, and Ok once a
            // socket is kept.
            enumErrorCodes result = enumErrorCodes.EtherAddressResolveFailed;

            this.Tracer.TraceIn();

            IPHostEntry hostInfo = null;

            // A resolve failure is reported through the DTM error event and leaves hostInfo null,
            // which skips the connect loop.
            try
            {
                hostInfo = Dns.GetHostByName(_address);
            }
            catch (Exception e)
            {
                _dtm.Events.OnErrorMessage("Connect error: " + e.Message);
                hostInfo = null;
            }

            if (hostInfo != null)
            {
                _socket = null;

                Socket socketTmp;

                IPEndPoint remoteEndPoint;

                //loop for each ip address
                foreach (IPAddress ipAddress in hostInfo.AddressList)
                {
                    socketTmp = null;

                    remoteEndPoint = new IPEndPoint(ipAddress, _portnr);						

                    // Mode 0 makes a datagram (UDP) socket; any other value makes a stream (TCP)
                    // socket.
                    if (_mode == 0)
                    {
                        socketTmp = new Socket(remoteEndPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);

                    }
                    else
                    {
                        socketTmp = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    }

                    //timeout sending
                    socketTmp.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, _socketTimeout);

                    //timeout receiving
                    socketTmp.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, _socketTimeout);

                    // For a UDP socket, Connect only fixes the default remote end point, so no
                    // packet is sent here; for TCP it performs the handshake.
                    try
                    {
                        socketTmp.Connect(remoteEndPoint);								
                    }
                    catch (SocketException e)
                    {
                        // The first SocketException ends the loop, so the host's remaining
                        // addresses are not tried and the error code is EtherConnectFailed.
                        result = enumErrorCodes.EtherConnectFailed;

                        _dtm.Events.OnErrorMessage("Connect error: " + e.Message);

                        break;								
                    }

                    // The first connected socket is kept and the loop stops.
                    if (socketTmp.Connected)
                    {
                        _socket = socketTmp;

                        break;
                    }

                }

                if (_socket != null)
                {
                    result = enumErrorCodes.Ok;

                    // Due time and period are both CDEFKEEPALIVETIMEOUT (29999 ms); every
                    // non-KeepAlive send pushes the next tick back by that amount.
                    _keepAliveTimer = new Timer(new TimerCallback(this.KeepAliveTimer_Callback), null, CDEFKEEPALIVETIMEOUT, CDEFKEEPALIVETIMEOUT);
                }
            }

            this.Tracer.TraceOut();

            return result;
        }

        //close the UDP communication
        internal void Close()
        {
            this.Tracer.TraceIn();

            // Disposing the timer before closing the socket keeps new keep-alive ticks from
            // sending on a socket that is being closed.
            if (_keepAliveTimer != null)
            {
                _keepAliveTimer.Dispose();

                _keepAliveTimer = null;
            }

            if (_socket != null)
            {
                _socket.Close();

                _socket = null;
            }
            this.Tracer.TraceOut();
        }

        //socket receive routine
        private byte[] SocketReceive(out string errortxt)
        {
            // Returns null when nothing arrives within _socketTimeout; otherwise it returns the
            // bytes collected, which may be an incomplete message if time ran out.
            byte[] result = null;

            byte[] buffer = new byte[1024];

            int len;		
            int i = 0;

            bool complete = false;

            ushort cmdlen = 0;

            errortxt = "";

            CPerformanceTime perf = new CPerformanceTime();

            perf.SetStart();

            // Polls Available instead of blocking in Receive, so the elapsed-time check alone
            // decides how long it waits.
            do
            {
                len = _socket.Available;

                if (len > 0)
                {
                    // Each pass reads at most the 1024-byte buffer size.
                    if (len > 1024)
                    {
                        len = 1024;
                    }

                    try
                    {
                        len = _socket.Receive(buffer, 0, len, SocketFlags.None);
                    }
                    catch (Exception e)
                    {
                        // A receive error is kept as text and polling goes on until the timeout.
                        errortxt = "Receive error: " + e.Message;

                        len = 0;
                    }

                    if (len > 0)
                    {
                        i = len;

                        if (result != null)
                        {
                            i = result.Length;
                        }
                        else
                        {
                            i = 0;
                        }

                        // Grows the result by copying the earlier bytes and appending the new
                        // ones; for example, 8 bytes held plus 5 read gives a 13-byte array.
                        byte[] previous = result;

                        result = new byte[i + len];

                        if (previous != null)
                        {
                            Array.Copy(previous, 0, result, 0, i);
                        }

                        for (int j = 0; j < len; j++)
                        {
                            result[i + j] = buffer[j];
                        }

                        // Header bytes 6 and 7 hold the total message length, high byte first.
                        // They are swapped into curlen because BitConverter reads little-endian on
                        // a little-endian host. Example: result[6]=0x00 and result[7]=0x0D give
                        // 13, so the message is complete once 13 bytes are held.
                        if (result.Length >= 8)
                        {
                            byte[] curlen = new byte[2];

                            curlen[0] = result[7];
                            curlen[1] = result[6];

                            cmdlen = BitConverter.ToUInt16(curlen, 0);

                            if (result.Length >= cmdlen)
                            {
                                complete = true;								
                            }																
                        }
                    }
                }																
            }
            while ((complete == false) && (perf.TimeElapstMS < _socketTimeout));			

            return result;				
        }

        //socket send and receive routine
        internal CHARTUDPMessage SocketSendAndReceiveMessage(enumHARTUDPMessageId msgid, byte[] msgdata)
        {
            // Returns the reply whose sequence number matches the request just built, or null
            // after a send failure, no data or a timeout. A successful Connect is needed first,
            // because both the socket and the keep-alive timer are used here.
            CHARTUDPMessage result = null;

            // Marks a command in progress so the keep-alive callback skips its tick meanwhile.
            _cmdActive = true;

            this.Tracer.TraceIn();

            byte[] socketReceiveMsg = null;
            byte[] socketSendMsg = null;

            string errortxt = "";					

            // Building the frame increments _currentSequenceNumber, which the reply check below
            // compares against.
            socketSendMsg = GetSocketSendMessage(msgid, msgdata);

            // The lock keeps one caller's send and matching receive from interleaving with another
            // caller's, such as the keep-alive timer thread.
            lock (_lockObject)
            {
                // Only real commands restart the keep-alive countdown; a KeepAlive itself does
                // not.
                if (msgid != enumHARTUDPMessageId.KeepAlive)
                {
                    _keepAliveTimer.Change(CDEFKEEPALIVETIMEOUT, CDEFKEEPALIVETIMEOUT);
                }										
			
                //try to send data; a device that went away refuses it (ICMP), which ends like no reply
                int sent = 0;
                try
                {
                    sent = _socket.Send(socketSendMsg);
                }
                catch (SocketException e)
                {
                    errortxt = "Send error: " + e.Message;
                }

                // Receiving is tried only if the whole frame went out. After a send exception,
                // sent is still 0 and errortxt keeps the send error.
                if (sent == socketSendMsg.Length)
                {
                    CPerformanceTime receiveTimer = new CPerformanceTime();

                    receiveTimer.SetStart();

                    do
                    {
                        socketReceiveMsg = SocketReceive(out errortxt);

                        if (socketReceiveMsg != null)
                        {
                            //create a new message
                            result = new CHARTUDPMessage(this.Tracer, socketReceiveMsg);

                            // A reply with another sequence number, such as a late answer to an
                            // earlier request, is dropped and reading continues until the timeout.
                            if (result.SequenceNumber == _currentSequenceNumber)									
                            {
                                //message is valid!
                                break;
                            }									
                            else
                            {
                                socketReceiveMsg = null;

                                result = null;					
                            }
                        }
                        else
                        {
                            // SocketReceive has already waited the full timeout without data, so
                            // there is nothing more to wait for.
                            break;
                        }

                        if (receiveTimer.TimeElapstMS > _socketTimeout)
                        {
                            break;
                        }

                    } while (true);
                }
            }

            //for debugging
            this.Tracer.Trace (TRACE_MODULE.CONRES_WRITE, TRACE_LEVEL.NORMAL, "SOCKET WRITE <" + ConvertByteArrayToLogString(socketSendMsg) + ">");

            // Errors are traced and raised only when no reply was kept; a matching reply means any
            // receive error text is not reported.
            if (socketReceiveMsg != null)
            {
                this.Tracer.Trace (TRACE_MODULE.CONRES_WRITE, TRACE_LEVEL.NORMAL, "SOCKET READ  <" + ConvertByteArrayToLogString(socketReceiveMsg) + ">");
            }
            else if (errortxt != "")
            {
                this.Tracer.Trace (TRACE_MODULE.CONRES_WRITE, TRACE_LEVEL.NORMAL, errortxt);

                _dtm.Events.OnErrorMessage(errortxt);
            }

            this.Tracer.TraceOut();

            _cmdActive = false;

            return result;
        }

        //build a socket send message
        private byte[] GetSocketSendMessage(enumHARTUDPMessageId msgid, byte[] msgdata)
        {
            // Frame layout: version 1, message type 0 (request), message id, status 0, then a
            // 16-bit sequence number and a 16-bit total length, both high byte first, then the
            // payload. Example: 5 payload bytes give length 13, so bytes 6 and 7 are 0x00 and
            // 0x0D.
            byte[] result = null;

            byte[] buf = null;

            // header length
            ushort buflen = 8;

            byte[] tmp = null;

            //calc the packagesize
            if (msgdata != null)
            {
                // The length counts the 8-byte header plus the payload; a null payload gives a
                // header-only frame of 8 bytes.
                buflen += (ushort)msgdata.Length;
            }

            buf = new byte[buflen];

            // version
            buf[0] = 1;
            // message type request
            buf[1] = 0;
            buf[2] = (byte)msgid;
            // status
            buf[3] = 0;

            // Pre-increments the sequence number, so starting from 0xFFFF the first request wraps
            // to 0. Writing tmp[1] before tmp[0] puts it high byte first on a little-endian host.
            tmp = BitConverter.GetBytes(_currentSequenceNumber = (ushort)(_currentSequenceNumber + 1));

            buf[4] = tmp[1];
            buf[5] = tmp[0];

            tmp = BitConverter.GetBytes(buflen);

            buf[6] = tmp[1];
            buf[7] = tmp[0];

            if (msgdata != null)
            {
                for (int i = 0; i < msgdata.Length; i++)
                {
                    buf[i + 8] = msgdata[i];
                }
            }

            result = buf;

            return result;
        }        

        #region Properties
        //the long address
        internal byte[] LongAddress
        {
            get
            {
                // Long address of the device on this connection. The XML converter reads it when
                // it builds transaction jobs for this connection.
                return _longAddress;
            }
            set
            {
                _longAddress = value;
            }
        }        
        #endregion

        #region Private Functions

        /// <summary>
        /// Converts a byte array into a single character string containing the hex value of each byte in the byte array.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private String ConvertByteArrayToLogString(byte[] bytes)
        {
            string szResult = string.Empty;
            if (bytes != null)
            {
                szResult = CWBaseDefinitions.BaseFunctions.ConvertByteArrayToString(bytes);
            }
            return szResult;
        }
        
        /// <summary>
        /// Delegate to keep the connection alive
        /// </summary>
        /// <param name="state"></param>
        private void KeepAliveTimer_Callback(object state)
        {
            // Exceptions are swallowed so a failed keep-alive does not escape the timer thread.
            try
            {
                // Skips the keep-alive while a command is running, since that command has already
                // restarted the countdown.
                if (_cmdActive == false)
                {
                    SocketSendAndReceiveMessage(enumHARTUDPMessageId.KeepAlive, null);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Private Variables
        //public variables
        public const uint CDEFSOCKETREFRESHTIMEOUT = 120000;
        public const uint CDEFKEEPALIVETIMEOUT = 29999;

        //private variables
        private string _address = "";
        private int _portnr = 0;
        /// <summary>
        /// In Connect, 0 selects UDP and any other value selects TCP.
        /// </summary>
        private int _mode = 0;        
        private byte[] _longAddress = null;
        private Socket _socket;
        private Timer _keepAliveTimer = null;
        /// <summary>
        /// Set for the duration of SocketSendAndReceiveMessage and read without locking by the
        /// keep-alive callback.
        /// </summary>
        private bool _cmdActive = false;
        
        private CWBaseDTM _dtm = null;
        private int _socketTimeout = 0;
        /// <summary>
        /// Starts at 0xFFFF so the first increment in GetSocketSendMessage gives 0.
        /// </summary>
        private ushort _currentSequenceNumber = 0xFFFF;

        //lockObject
        private object _lockObject = null;
        #endregion
    }
}
