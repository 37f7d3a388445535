using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using DeviceDriverAccess;
using SDKTYPELIBLib;

namespace DeviceDriver
{
	/// <summary>
	/// The attribute database of a driver: the offline data set (built by the driver's data set)
	/// and its online copy, the driver's jobs (CMethod) and up/download, and the command engine
	/// that sends the HART commands of the online values, one after the other, through the
	/// transport of the host.
	/// An attribute id packs the TLO id and the attribute slot (see TLOAttrTypeId2AttrId).
	/// </summary>
	public class CDataBase
	{
		private const int _ciSlotBits = 4;
		private const int _ciSlotMask = (1 << _ciSlotBits) - 1;

		private readonly Assembly _driver;
		private CDataSetBase _offline = null;
		private CDataSetBase _online = null;
		private IMethodExecution _methods = null;
		private CUpDownload _upDownload = null;
		private ISDKManager _sdkManager = null;
		private string _sModuleId = null;
		private string _sLanguageId = "en";
		private enumSDKConnectionState _enConnectionStatus = enumSDKConnectionState.SDK_CONNECTION_NOTINITIALIZED;
		private string _sCurrentResponseCodeMessage = null;
		private int _iMethodActive = 0;

		private readonly Queue<CCmdQueueItem> _queue = new Queue<CCmdQueueItem>();
		private Thread _worker = null;
		private bool _bRunning = false;

		/// <summary>Serves the driver that creates it: its data set, label table and jobs are taken from its assembly.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CDataBase()
		{
			_driver = Assembly.GetCallingAssembly();
		}

		#region properties
		public ISDKManager SDKManager
		{
			get { return _sdkManager; }
		}

		public string ModuleID
		{
			get { return _sModuleId; }
		}

		public string LanguageId
		{
			get { return _sLanguageId; }
		}

		/// <summary>TLO ids run from 0 (invalid) to Count - 1.</summary>
		public int Count
		{
			get { return _offline.Count + 1; }
		}

		public enumSDKConnectionState ConnectionStatus
		{
			get { return _enConnectionStatus; }
		}

		/// <summary>The message of the response code of the last command (current language); null when there is none to show.</summary>
		public string CurrentResponseCodeMessage
		{
			get { return _sCurrentResponseCodeMessage; }
			set { _sCurrentResponseCodeMessage = value; }
		}

		#endregion

		#region ids
		public static int TLOAttrTypeId2AttrId(short shTloId, short shAttrTypeId)
		{
			return (shTloId << _ciSlotBits) | (shAttrTypeId & _ciSlotMask);
		}

		public static short AttrId2TloId(int iAttrId)
		{
			return (short)(iAttrId >> _ciSlotBits);
		}

		public static short AttrId2AttrTypeId(int iAttrId)
		{
			return (short)(iAttrId & _ciSlotMask);
		}

		/// <summary>"name_i_j" for the indexes i, j.</summary>
		public static string IndexedName(string sName, params int[] index)
		{
			if (index != null)
			{
				foreach (int i in index)
				{
					sName += "_" + i;
				}
			}
			return sName;
		}

		public short GetTLOId(string sName)
		{
			return _offline.GetTLOId(sName);
		}

		public short GetTLOId(Enum tlo, params int[] index)
		{
			return GetTLOId(IndexedName(CDataSetBase.TloName(tlo), index));
		}

		public string GetTLOName(short shTloId)
		{
			CTLO tlo = _offline.GetTlo(shTloId);
			return (tlo != null) ? tlo.Name : null;
		}

		public Types.eTLOKind GetTLOKind(short shTloId)
		{
			CTLO tlo = _offline.GetTlo(shTloId);
			return (tlo != null) ? tlo.Kind : Types.eTLOKind.eTKUnknown;
		}

		/// <summary>Attribute id of a slot of a TLO, or 0 when the TLO has no attribute there.</summary>
		public int GetTLOAttributeId(short shTloId, int iAttrType)
		{
			int iAttrId = TLOAttrTypeId2AttrId(shTloId, (short)iAttrType);
			return (GetAttrUnsafe(iAttrId, Types.eOnOfflineIdx.Offline) != null) ? iAttrId : 0;
		}
		#endregion

		#region attributes
		private CDataSetBase Set(Types.eOnOfflineIdx idx)
		{
			return (idx == Types.eOnOfflineIdx.online) ? _online : _offline;
		}

		/// <summary>The attribute, or null when there is none.</summary>
		public CAttr GetAttrUnsafe(int iAttrId, Types.eOnOfflineIdx idx)
		{
			CTLO tlo = Set(idx).GetTlo(AttrId2TloId(iAttrId));
			short slot = AttrId2AttrTypeId(iAttrId);
			return (tlo != null && slot < CTLO._ciMaxAttributes) ? tlo.GetAttr(slot) : null;
		}

		/// <summary>The attribute brought up to date (calculated), or null when there is none.</summary>
		public CAttr GetAttr(int iAttrId, Types.eOnOfflineIdx idx)
		{
			CAttr attr = GetAttrUnsafe(iAttrId, idx);
			if (attr != null)
			{
				attr.AttributeCalculation();
			}
			return attr;
		}

		/// <summary>The attribute a host call names; an unknown id is an error of the host.</summary>
		private CAttr Require(int iAttrId, Types.eOnOfflineIdx idx)
		{
			CAttr attr = GetAttrUnsafe(iAttrId, idx);
			if (attr == null)
			{
				throw new ArgumentException("unknown attribute id " + iAttrId);
			}
			return attr;
		}

		public CAttrVarValue GetAttrVarValue(Types.eOnOfflineIdx idx, short shTloId)
		{
			return GetAttrUnsafe(TLOAttrTypeId2AttrId(shTloId, (short)Functions.eAttrVariable.Value), idx) as CAttrVarValue;
		}

		public int GetValue(Enum tlo)
		{
			return _offline.GetValue(tlo);
		}

		public string GetLabel(Enum tlo)
		{
			return _offline.GetLabel(tlo);
		}
		#endregion

		#region life cycle
		/// <summary>Builds the offline data set of the driver and its online copy, and starts the driver's jobs.</summary>
		public void CreateDefaultDataSets()
		{
			_offline = CDriverTypes.Create<CDataSetBase>(_driver);
			_offline.CreateDefaultOfflineDataSet();
			_online = _offline.CopyOnline();
			Bind(_offline);
			Bind(_online);
			_methods = CDriverTypes.Create<IMethodExecution>(_driver);
			_methods.Initalize(this);
			_upDownload = new CUpDownload(this);
		}

		private void Bind(CDataSetBase set)
		{
			foreach (CTLO tlo in set.Tlos)
			{
				for (short i = 0; i < CTLO._ciMaxAttributes; i++)
				{
					CAttr attr = tlo.GetAttr(i);
					if (attr != null)
					{
						attr.DataBase = this;
					}
				}
			}
		}

		public void OnLanguageIDChange(string sLangId)
		{
			_sLanguageId = sLangId;
			if (_methods != null)
			{
				_methods.SetLanguageId(sLangId);
			}
			foreach (CDataSetBase set in new CDataSetBase[] { _offline, _online })
			{
				foreach (CTLO tlo in set.Tlos)
				{
					for (short i = 0; i < CTLO._ciMaxAttributes; i++)
					{
						CAttrText text = tlo.GetAttr(i) as CAttrText;
						if (text != null)
						{
							text.FireUpdate();
						}
					}
				}
			}
		}

		/// <summary>Takes the host and starts the command engine.</summary>
		public void StartAttributeCalculation(ISDKManager sdkManager, string sModuleId)
		{
			_sdkManager = sdkManager;
			_sModuleId = sModuleId;
			lock (_queue)
			{
				if (_worker != null)
				{
					return;
				}
				_bRunning = true;
				_worker = new Thread(RunQueue);
				_worker.IsBackground = true;
				_worker.Name = "DD command engine";
				_worker.Start();
			}
		}

		public void StopAttributeCalculation()
		{
			Thread worker;
			lock (_queue)
			{
				_bRunning = false;
				worker = _worker;
				_worker = null;
				Monitor.PulseAll(_queue);
			}
			if (worker != null && worker != Thread.CurrentThread)
			{
				worker.Join();
			}
		}

		public void OnConnectionStatusChange(string sBusId, enumSDKConnectionState enState)
		{
			_enConnectionStatus = enState;
			if (enState == enumSDKConnectionState.enumSDKConnectionState_ONLINE)
			{
				_upDownload.DeviceIsOnline();
			}
			else
			{
				_upDownload.DeviceIsOffline();
				_methods.DeviceIsOffline();
				foreach (CTLO tlo in _online.Tlos)
				{
					CAttrVarValue value = tlo.GetAttr((short)Functions.eAttrVariable.Value) as CAttrVarValue;
					if (value != null)
					{
						value.MarkDirty();
					}
				}
			}
		}

		/// <summary>Calculates every attribute of a data set again and tells its observers.</summary>
		public void RecalcDataSet(Types.eOnOfflineIdx idx)
		{
			foreach (CTLO tlo in Set(idx).Tlos)
			{
				tlo.Recalc();
			}
		}
		#endregion

		#region observation and dispatch
		public Types.IAttributeValueBase StartObserve(int iAttrId, Types.eOnOfflineIdx idx, Types.tObserverCallBack observer, out Types.tAttributeFlags enAttrFlags, out Types.tParamFlags enParamFlags)
		{
			CAttr attr = Require(iAttrId, idx);
			attr.StartObserve(iAttrId, observer);
			attr.GetFlags(out enAttrFlags, out enParamFlags);
			return attr;
		}

		/// <summary>Reads or calculates the attribute again; the observers hear of the result.</summary>
		public Types.IAttributeValueBase TriggerObserve(int iAttrId, Types.eOnOfflineIdx idx, out Types.tAttributeFlags enAttrFlags, out Types.tParamFlags enParamFlags)
		{
			CAttr attr = Require(iAttrId, idx);
			attr.MarkDirty();
			attr.Recalc();
			attr.GetFlags(out enAttrFlags, out enParamFlags);
			return attr;
		}

		/// <summary>Reads or calculates the attribute again; the observer gets the next result, once.</summary>
		public Types.IAttributeValueBase TriggerObserve(int iAttrId, Types.eOnOfflineIdx idx, Types.tObserverCallBack observer, out Types.tAttributeFlags enAttrFlags, out Types.tParamFlags enParamFlags)
		{
			CAttr attr = Require(iAttrId, idx);
			Types.tObserverCallBack once = null;
			once = delegate(Types.IAttributeValueBase value, Types.tAttributeFlags attrFlags, Types.tParamFlags paramFlags, int iId, Types.eOnOfflineIdx onOffline)
			{
				attr.StopObserve(iAttrId, once);
				if (observer != null)
				{
					observer(value, attrFlags, paramFlags, iId, onOffline);
				}
			};
			attr.MarkDirty();
			attr.StartObserve(iAttrId, once);
			attr.GetFlags(out enAttrFlags, out enParamFlags);
			return attr;
		}

		public void StopObserve(int iAttrId, Types.eOnOfflineIdx idx, Types.tObserverCallBack observer)
		{
			CAttr attr = GetAttrUnsafe(iAttrId, idx);
			if (attr != null)
			{
				attr.StopObserve(iAttrId, observer);
			}
		}

		/// <summary>Writes a value: the driver's jobs get it first; otherwise it goes to the device (online) or into the data set.</summary>
		public void ValueMenuItemSetValue(int iAttrId, Types.eOnOfflineIdx idx, object value, Types.tSetValueCallBack callBack)
		{
			CAttr attr = Require(iAttrId, idx);
			if (_methods.StartValueExecution(attr, callBack, value))
			{
				return;
			}
			CAttrVarValue var = attr as CAttrVarValue;
			if (var == null)
			{
				throw new ArgumentException("attribute " + iAttrId + " holds no value");
			}
			var.SetValue(value, callBack);
		}

		public void MethodMenuItemExecute(int iAttrId, Types.eOnOfflineIdx idx, Types.tMethodExecCallBack callBack)
		{
			_methods.StartMethodExecution(Require(iAttrId, idx), callBack);
		}

		/// <summary>Menu scopes carry no work in this driver model; the change is acknowledged.</summary>
		public void AnyMenuItemEnterScope(short shTloId, Types.eOnOfflineIdx idx, Types.tChangeScopeCallback callBack)
		{
			if (callBack != null)
			{
				callBack(Types.eChangeScopeStatus.eChangeScopeSucceeded);
			}
		}

		public void AnyMenuItemExitScope(short shTloId, Types.eOnOfflineIdx idx, Types.tChangeScopeCallback callBack)
		{
			AnyMenuItemEnterScope(shTloId, idx, callBack);
		}

		/// <summary>Counts the methods running (true at the start of one, false at its end).</summary>
		public void MethodActivate(bool bActive)
		{
			if (bActive)
			{
				Interlocked.Increment(ref _iMethodActive);
			}
			else if (_iMethodActive > 0)
			{
				Interlocked.Decrement(ref _iMethodActive);
			}
		}

		/// <summary>Queues a command of a method.</summary>
		public void AddMethodTransaction(CCmdQueueItem item)
		{
			AddTransaction(item);
		}
		#endregion

		#region command engine
		internal void AddTransaction(CCmdQueueItem item)
		{
			lock (_queue)
			{
				_queue.Enqueue(item);
				Monitor.PulseAll(_queue);
			}
		}

		private void RunQueue()
		{
			while (true)
			{
				CCmdQueueItem item;
				lock (_queue)
				{
					while (_bRunning && _queue.Count == 0)
					{
						Monitor.Wait(_queue);
					}
					if (!_bRunning)
					{
						return;
					}
					item = _queue.Dequeue();
				}
				try
				{
					Execute(item);
				}
				catch (Exception ex)
				{
					// A failing callback must not stop the engine for the commands after it.
					BrinoLin.Infrastructure.Logging.Log.Error(this, "command " + item.Cmd.CmdNo + ": " + ex);
				}
			}
		}

		/// <summary>The online copy of a variable of a command.</summary>
		private CAttrVarValue Online(CTLOvariable var)
		{
			return GetAttrVarValue(Types.eOnOfflineIdx.online, var.TloId);
		}

		/// <summary>
		/// Sends one command: the request is the command's prefix and the bytes of the request
		/// variables; the response bytes after the response code, device status and the echoed
		/// prefix go into the response variables. A
		/// response code the command classes as an error leaves the values as they were and
		/// marks the action error; a failed transfer marks the communication error.
		/// </summary>
		internal void Execute(CCmdQueueItem item)
		{
			CCmd cmd = item.Cmd;
			CAttrVarValue var = item.Var;
			if (item.Value != null && var != null)
			{
				var.ValueSetValue(item.Value);
			}
			bool bWrite = var != null && Array.Exists(cmd.Request, r => r.TloId == var.TloId);
			List<byte> request = new List<byte>(cmd.Prefix);
			foreach (CTLOvariable req in cmd.Request)
			{
				CAttrVarValue value = (req.TloId == (var != null ? var.TloId : (short)0)) ? var : Online(req);
				// A read whose request carries device values nothing has given yet (a sub-device's address) reads them first.
				if (!bWrite && item.Value == null && value != var && !value.ValueGiven && value.GetReadCmd() != null && value.GetReadCmd() != cmd && !value.IsLocal && !value.Constant)
				{
					Execute(new CCmdQueueItem(this, value.GetReadCmd(), value, null, null));
				}
				request.AddRange(value.GetValueBytes());
			}
			IHartTransport transport = _sdkManager as IHartTransport;
			byte[] response = null;
			try
			{
				response = (transport != null) ? transport.Transfer(cmd.CmdNo, request.ToArray()) : null;
			}
			catch (Exception ex)
			{
				BrinoLin.Infrastructure.Logging.Log.Warn(this, "command " + cmd.CmdNo + " failed: " + ex.Message);
			}
			if (response == null || response.Length < 2)
			{
				Finish(item, cmd, false, 0, bWrite);
				return;
			}
			byte rc = response[0];
			CResponseCode code = cmd.FindResponseCode(rc);
			bool bRun = true;
			bool bSucc = code.ResponseAction != CResponseCode.enResponseAction.Error;
			string sMessage = (code.ResponseAction == CResponseCode.enResponseAction.Success) ? null : CAttrText.LangText(code.Message, _sLanguageId);
			if (cmd.ResponseCodeHook != null)
			{
				cmd.ResponseCodeHook(ref bRun, ref bSucc, ref rc, ref sMessage);
			}
			_sCurrentResponseCodeMessage = sMessage;
			if (bRun && bSucc)
			{
				int idx = 2 + cmd.Prefix.Length;
				foreach (CTLOvariable rsp in cmd.Response)
				{
					CAttrVarValue value = Online(rsp);
					if (value == null || !value.SetValueBytes(response, ref idx))
					{
						break;
					}
				}
			}
			Finish(item, cmd, true, rc, bWrite, !bSucc);
		}

		private void Finish(CCmdQueueItem item, CCmd cmd, bool bSuccess, byte rc, bool bWrite, bool bActionError = false)
		{
			foreach (CTLOvariable rsp in cmd.Response)
			{
				CAttrVarValue value = Online(rsp);
				if (value != null && value != item.Var)
				{
					value.MarkActionError(bActionError);
					value.CommunicationDone(bSuccess, rc, true);
				}
			}
			CAttrVarValue var = item.Var;
			if (var != null)
			{
				var.MarkActionError(bActionError);
				var.CommunicationDone(bSuccess, rc, !bWrite);
				if (item.CallBack != null)
				{
					item.CallBack(var, var.ParamFlags, var.AttrId, var.OnOffline);
				}
			}
		}
		#endregion

		#region up/download and persistence
		/// <summary>Refused (false) while a method runs: their commands would mix.</summary>
		public bool PerformUploadFromDevice(bool bCopyToOffline)
		{
			if (_iMethodActive > 0)
			{
				return false;
			}
			return _upDownload.PerformUploadFromDevice(bCopyToOffline, _enConnectionStatus == enumSDKConnectionState.enumSDKConnectionState_ONLINE);
		}

		/// <summary>Refused (false) while a method runs.</summary>
		public bool PerformDownloadToDevice()
		{
			if (_iMethodActive > 0)
			{
				return false;
			}
			return _upDownload.PerformDownloadToDevice(_enConnectionStatus == enumSDKConnectionState.enumSDKConnectionState_ONLINE);
		}

		public void CancelUpDownload()
		{
			_upDownload.CancelUpDownload();
		}

		/// <summary>The offline values that persist, by TLO name, as their HART bytes.</summary>
		public object GetPersistentData()
		{
			Hashtable data = new Hashtable();
			foreach (CTLO tlo in _offline.Tlos)
			{
				CAttrVarValue value = tlo.GetAttr((short)Functions.eAttrVariable.Value) as CAttrVarValue;
				if (value != null && !value.IsNonPersistent && !value.Constant)
				{
					data[tlo.Name] = value.GetValueBytes();
				}
			}
			return data;
		}

		public void SetPersistentData(object data)
		{
			Hashtable values = data as Hashtable;
			if (values == null)
			{
				return;
			}
			foreach (DictionaryEntry entry in values)
			{
				CTLO tlo = _offline.GetTlo((string)entry.Key);
				CAttrVarValue value = (tlo != null) ? tlo.GetAttr((short)Functions.eAttrVariable.Value) as CAttrVarValue : null;
				if (value != null)
				{
					int idx = 0;
					value.SetValueBytes((byte[])entry.Value, ref idx);
					value.SetUploadFlags();
					value.FireUpdate();
				}
			}
		}
		#endregion
	}
}
