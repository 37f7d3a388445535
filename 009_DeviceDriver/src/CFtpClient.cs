/*
 * Downloads one file from an FTP server over a control connection and a passive data connection.
 * Login opens the control socket and must come first. Download and CloseFtp then send commands
 * through Command, which writes one CRLF-terminated line and calls ReadReply for the answer.
 * ReadReply leaves the last reply line in _sErrorText, and Download parses the PASV address from
 * that field. Socket errors are caught and returned as enumFtpResult codes, with their message
 * kept in the same field.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace DeviceDriver
{
	/// <summary>
	/// A plain FTP client (RFC 959) for the firmware update: login, passive-mode download of one
	/// file and quit. Each step answers an enumFtpResult; the text of the last server reply or
	/// socket error is kept in AddErrorText.
	/// </summary>
	public class CFtpClient
	{
		private const int _ciPort = 21;
		/// <summary>
		/// Milliseconds, applied to the control socket's send and receive and to the data socket's
		/// receive.
		/// </summary>
		private const int _ciTimeoutMs = 30000;

		private readonly string _sServer;
		private readonly string _sUser;
		private readonly string _sPassword;
		private TcpClient _control = null;
		private StreamReader _reader = null;
		private NetworkStream _stream = null;
		/// <summary>
		/// Holds either the last reply line or the last exception message, so nothing may write it
		/// between the PASV reply and its parse in Download.
		/// </summary>
		private string _sErrorText = string.Empty;

		public CFtpClient(string sServer, string sUser, string sPassword)
		{
			_sServer = sServer;
			_sUser = sUser;
			_sPassword = sPassword;
		}

		/// <summary>The server's reply or the socket message of the last failure.</summary>
		public string AddErrorText
		{
			get { return _sErrorText; }
		}

		/// <summary>Connects the control socket and logs in.</summary>
		public enumFtpResult Login()
		{
			try
			{
				_control = new TcpClient();
				_control.ReceiveTimeout = _ciTimeoutMs;
				_control.SendTimeout = _ciTimeoutMs;
				_control.Connect(_sServer, _ciPort);
				_stream = _control.GetStream();
				_reader = new StreamReader(_stream, Encoding.ASCII);
			}
			catch (Exception ex)
			{
				_sErrorText = ex.Message;
				return enumFtpResult.enFtpServerSocketConnectFailure;
			}
			int iCode;
			enumFtpResult result = ReadReply(out iCode);
			if (result != enumFtpResult.enFtpOk)
			{
				return result;
			}
			// 220 is the server greeting, which is read before any command is sent.
			if (iCode != 220)
			{
				return enumFtpResult.enFtpServerFailure;
			}
			result = Command("USER " + _sUser, out iCode);
			// A 230 reply to USER means no password is needed, so PASS is sent only on 331. The
			// check below accepts 230 from either command.
			if (result == enumFtpResult.enFtpOk && iCode == 331)
			{
				result = Command("PASS " + _sPassword, out iCode);
			}
			if (result != enumFtpResult.enFtpOk)
			{
				return result;
			}
			return (iCode == 230) ? enumFtpResult.enFtpOk : enumFtpResult.enFtpServerLoginFailure;
		}

		/// <summary>Fetches a file in binary mode over a passive data connection; each byte becomes one character.</summary>
		public enumFtpResult Download(string sPath, out string sData)
		{
			sData = null;
			int iCode;
			enumFtpResult result = Command("TYPE I", out iCode);
			if (result != enumFtpResult.enFtpOk)
			{
				return result;
			}
			if (iCode != 200)
			{
				return enumFtpResult.enFtpServerFailure;
			}
			result = Command("PASV", out iCode);
			if (result != enumFtpResult.enFtpOk)
			{
				return result;
			}
			if (iCode != 227)
			{
				return enumFtpResult.enFtpServerFailure;
			}
			// The 227 reply text carries six comma-separated numbers: four host octets, then the
			// port's high and low bytes.
			Match match = Regex.Match(_sErrorText, @"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");
			if (!match.Success)
			{
				return enumFtpResult.enFtpResponseParseError;
			}
			string sHost = string.Join(".", match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value, match.Groups[4].Value);
			// For example, a last pair of 19,137 gives 19*256+137 = 5001.
			int iPort = int.Parse(match.Groups[5].Value) * 256 + int.Parse(match.Groups[6].Value);
			using (TcpClient data = new TcpClient())
			{
				try
				{
					data.ReceiveTimeout = _ciTimeoutMs;
					// The data socket is connected before RETR is sent, so the server has a peer
					// when it starts the transfer.
					data.Connect(sHost, iPort);
				}
				catch (Exception ex)
				{
					_sErrorText = ex.Message;
					return enumFtpResult.enFtpDataSocketFailure;
				}
				result = Command("RETR " + sPath, out iCode);
				if (result != enumFtpResult.enFtpOk)
				{
					return result;
				}
				if (iCode != 125 && iCode != 150)
				{
					return enumFtpResult.enFtpServerFailure;
				}
				StringBuilder sb = new StringBuilder();
				try
				{
					byte[] buffer = new byte[4096];
					NetworkStream stream = data.GetStream();
					int iRead;
					// The server closes the data connection at end of file, which makes Read
					// return 0 and ends the loop.
					while ((iRead = stream.Read(buffer, 0, buffer.Length)) > 0)
					{
						for (int i = 0; i < iRead; i++)
						{
							// Each byte 0..255 becomes the char with the same code, so no byte
							// value is changed by text decoding.
							sb.Append((char)buffer[i]);
						}
					}
				}
				catch (Exception ex)
				{
					_sErrorText = ex.Message;
					return enumFtpResult.enFtpDataSocketFailure;
				}
				sData = sb.ToString();
			}
			// The transfer-complete reply comes on the control socket and is read only after the
			// using block has disposed the data socket.
			result = ReadReply(out iCode);
			if (result != enumFtpResult.enFtpOk)
			{
				return result;
			}
			return (iCode == 226 || iCode == 250) ? enumFtpResult.enFtpOk : enumFtpResult.enFtpServerFailure;
		}

		/// <summary>Says goodbye and closes the control socket.</summary>
		public enumFtpResult CloseFtp()
		{
			if (_control == null)
			{
				return enumFtpResult.enFtpSocketClosed;
			}
			int iCode;
			// The QUIT result is returned unless closing the socket throws.
			enumFtpResult result = Command("QUIT", out iCode);
			try
			{
				_control.Close();
			}
			catch (Exception ex)
			{
				_sErrorText = ex.Message;
				result = enumFtpResult.enFtpServerSocketCloseFailure;
			}
			// With the field cleared, later Command calls return enFtpSocketClosed.
			_control = null;
			return result;
		}

		private enumFtpResult Command(string sCommand, out int iCode)
		{
			iCode = 0;
			// There is no control socket before Login has created one or after CloseFtp has
			// cleared it.
			if (_control == null)
			{
				return enumFtpResult.enFtpSocketClosed;
			}
			try
			{
				byte[] line = Encoding.ASCII.GetBytes(sCommand + "\r\n");
				_stream.Write(line, 0, line.Length);
			}
			catch (Exception ex)
			{
				_sErrorText = ex.Message;
				return enumFtpResult.enFtpServerSocketFailure;
			}
			return ReadReply(out iCode);
		}

		/// <summary>Reads one reply, multi-line ones ("123-" ... "123 ") included, into its code and text.</summary>
		private enumFtpResult ReadReply(out int iCode)
		{
			iCode = 0;
			string sLine;
			try
			{
				sLine = _reader.ReadLine();
				// A dash after the three-digit code marks a multi-line reply. Lines are skipped
				// until one starts with the same code followed by a space.
				if (sLine != null && sLine.Length > 3 && sLine[3] == '-')
				{
					string sEnd = sLine.Substring(0, 3) + " ";
					string sNext = sLine;
					while (sNext != null && !sNext.StartsWith(sEnd, StringComparison.Ordinal))
					{
						sNext = _reader.ReadLine();
					}
					sLine = sNext;
				}
			}
			catch (Exception ex)
			{
				_sErrorText = ex.Message;
				return enumFtpResult.enFtpServerSocketFailure;
			}
			// A null line means the server closed the connection, either at once or before the
			// multi-line reply ended.
			if (sLine == null)
			{
				return enumFtpResult.enFtpSocketClosed;
			}
			// Only the final line of a multi-line reply is kept.
			_sErrorText = sLine;
			// The reply counts as parsed when its first three characters form an integer, and the
			// caller judges the code's value.
			return (sLine.Length >= 3 && int.TryParse(sLine.Substring(0, 3), out iCode)) ? enumFtpResult.enFtpOk : enumFtpResult.enFtpResponseParseError;
		}
	}
}
