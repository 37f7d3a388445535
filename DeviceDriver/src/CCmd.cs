using System;
using System.Collections.Generic;

namespace DeviceDriver
{
	/// <summary>What the driver does with a response code: go on, go on and tell, or fail.</summary>
	public class CResponseCode
	{
		public enum enResponseAction
		{
			Success,
			Warning,
			Error
		}

		private readonly byte _byCode;
		private readonly enResponseAction _enAction;
		private readonly string _sMessage;

		public CResponseCode(byte byCode, enResponseAction enAction, string sMessage)
		{
			_byCode = byCode;
			_enAction = enAction;
			_sMessage = sMessage;
		}

		public byte ResponseCode
		{
			get { return _byCode; }
		}

		public enResponseAction ResponseAction
		{
			get { return _enAction; }
		}

		/// <summary>The message in all languages ("english|de|german|...").</summary>
		public string Message
		{
			get { return _sMessage; }
		}
	}

	/// <summary>
	/// A HART command: its number, the variables whose bytes make up the request and the
	/// variables the response bytes are parsed into, in order, and how its response codes are
	/// classed.
	/// </summary>
	public class CCmd
	{
		/// <summary>Sees a response code before the engine takes the response (bRun false: its values are not
		/// taken); it may turn the code into a success (bSucc) and drop the message.</summary>
		public delegate void ResponseCodeHandler(ref bool bRun, ref bool bSucc, ref byte byRspCode, ref string sResponseCodeMessage);

		private readonly ushort _usCmdNo;
		private readonly CTLOvariable[] _request;
		private readonly CTLOvariable[] _response;
		private readonly CResponseCode[] _responseCodes;
		private ResponseCodeHandler _responseCodeHook = null;

		public CCmd(ushort usCmdNo, CTLOvariable[] request, CTLOvariable[] response, params CResponseCode[] responseCodes)
		{
			_usCmdNo = usCmdNo;
			_request = request ?? new CTLOvariable[0];
			_response = response ?? new CTLOvariable[0];
			_responseCodes = responseCodes ?? new CResponseCode[0];
		}

		public ushort CmdNo
		{
			get { return _usCmdNo; }
		}

		public CTLOvariable[] Request
		{
			get { return _request; }
		}

		public CTLOvariable[] Response
		{
			get { return _response; }
		}

		public CResponseCode[] ResponseCodes
		{
			get { return _responseCodes; }
		}

		public ResponseCodeHandler ResponseCodeHook
		{
			get { return _responseCodeHook; }
			set { _responseCodeHook = value; }
		}

		/// <summary>TLO ids of the request variables.</summary>
		public short[] WriteVarIds
		{
			get { return Array.ConvertAll(_request, v => v.TloId); }
		}

		/// <summary>Bytes sent before the request variables and echoed before the response variables.</summary>
		public virtual byte[] Prefix
		{
			get { return new byte[0]; }
		}

		/// <summary>The class of a response code; an unlisted code is a success when 0 and an error otherwise.</summary>
		public CResponseCode FindResponseCode(byte byCode)
		{
			foreach (CResponseCode rc in _responseCodes)
			{
				if (rc != null && rc.ResponseCode == byCode)
				{
					return rc;
				}
			}
			return new CResponseCode(byCode, (byCode == 0) ? CResponseCode.enResponseAction.Success : CResponseCode.enResponseAction.Error,
				"response code " + byCode + "|de|Responsecode " + byCode);
		}
	}

	/// <summary>
	/// A command that reads or writes one variable of an indexed table: the two-byte index goes
	/// first in the request and comes back first in the response.
	/// </summary>
	public class CCmdIndexed : CCmd
	{
		private readonly ushort _usIndex;

		public CCmdIndexed(ushort usCmdNo, ushort usIndex, CTLOvariable[] request, CTLOvariable[] response, params CResponseCode[] responseCodes)
			: base(usCmdNo, request, response, responseCodes)
		{
			_usIndex = usIndex;
		}

		public override byte[] Prefix
		{
			get { return new byte[] { (byte)(_usIndex >> 8), (byte)_usIndex }; }
		}
	}

	/// <summary>One command to send (for the database given): the command, the value it is about, a value to write first, and who to tell.</summary>
	public class CCmdQueueItem
	{
		private readonly CCmd _cmd;
		private readonly CAttrVarValue _var;
		private readonly object _value;
		private readonly Types.tSetValueCallBack _callBack;

		public CCmdQueueItem(CDataBase db, CCmd cmd, CAttrVarValue var, object value, Types.tSetValueCallBack callBack)
		{
			_cmd = cmd;
			_var = var;
			_value = value;
			_callBack = callBack;
		}

		public CCmd Cmd
		{
			get { return _cmd; }
		}

		public CAttrVarValue Var
		{
			get { return _var; }
		}

		public object Value
		{
			get { return _value; }
		}

		public Types.tSetValueCallBack CallBack
		{
			get { return _callBack; }
		}
	}

	/// <summary>
	/// The way to the device, provided by the host of the driver (the object handed in as SDK
	/// manager): sends one HART command and returns the data of the response, response code and
	/// device status bytes first, or null when the communication failed.
	/// </summary>
	public interface IHartTransport
	{
		byte[] Transfer(ushort usCmdNo, byte[] request);
	}

	/// <summary>The label table of a driver (its CLabel).</summary>
	public interface ILabelTable
	{
		/// <summary>The label in all languages; "#name#" when there is none.</summary>
		string GetLabel(Enum tlo);
		string GetHelpLabel(Enum tlo);
		/// <summary>The value of an enum item; Int32.MinValue when there is none.</summary>
		int GetValue(Enum tlo);
	}

	/// <summary>The jobs of a driver (its CMethod): methods and the value writes it handles itself.</summary>
	public interface IMethodExecution
	{
		void Initalize(CDataBase db);
		void StartMethodExecution(CAttr attr, Types.tMethodExecCallBack callBack);
		bool StartValueExecution(CAttr attr, Types.tSetValueCallBack callBack, object oNewValue);
		void SetLanguageId(string sLangId);
		void DeviceIsOffline();
	}

	/// <summary>Finds the one class of a driver assembly that implements a framework type.</summary>
	internal static class CDriverTypes
	{
		public static T Create<T>(System.Reflection.Assembly driver) where T : class
		{
			foreach (Type type in driver.GetTypes())
			{
				if (typeof(T).IsAssignableFrom(type) && !type.IsAbstract && !type.IsNested)
				{
					return (T)Activator.CreateInstance(type, true);
				}
			}
			throw new InvalidOperationException(driver.GetName().Name + " holds no " + typeof(T).Name);
		}
	}
}
