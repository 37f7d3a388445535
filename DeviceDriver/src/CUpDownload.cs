/*
 * Runs two long operations against the device database, blocking the calling thread on two
 * AutoResetEvents that observer, set-value and method callbacks release. An upload reads the
 * upload menu's item list and observes each item's online validity. It then runs the valid methods
 * and observes the other attributes of the valid variables until every started observer has
 * reported once, and can finally copy online values into the offline data set. A download reads
 * the download menu, waits for offline validity and range calculations, checks the offline values
 * against their bounds, then writes them one at a time through their device write commands while
 * counting errors and warnings. CancelUpDownload, DeviceIsOnline and DeviceIsOffline change _bRun
 * or _bDeviceIsOnline and set both events, so a pending wait returns and the loops re-check _bRun.
 * _htVars, _UDlMenu and _iCntComplete are shared between the waiting thread and the callbacks.
 */
using System;
using System.Collections;
using System.Threading;
using DeviceDriver;
using Microsoft.Win32;
using System.Security.Cryptography;
using SDKTYPELIBLib;

namespace DeviceDriver
{
	/// <summary>
	/// Summary description for UpDownload.
	/// </summary>
	public class CUpDownload
	{
		/// <summary>
		/// The download looks up this TLO name with _db.GetTLOId and reads that TLO's menu-items
		/// attribute to get the list of parameters to write.
		/// </summary>
		public const string _csDownLoadMenuId = "__DDC__DOWNLOAD_MENU";	            // NON unigue ID for parameter "Download"
		/// <summary>
		/// The upload reads its parameter list from the menu-items attribute of the TLO with this
		/// name.
		/// </summary>
		public const string _csUpLoadMenuId   = "__DDC__UPLOAD_MENU";	// NON unigue ID for parameter "Upload"

		#region Private
		private CDataBase _db = null;
		/// <summary>
		/// Start and Stop bracket each operation; Set, RangeStart, RangeStep and RangePosition move
		/// the display, and the timer calls ProgressRecall.
		/// </summary>
		private CProgress _Progress = null;

		/// <summary>
		/// Maps a short TLO id to its CParam during an upload. StartAttrObs fills it in
		/// GetValidities, GetParameters and OnUploadUpdate read it, and StopAllObs empties it.
		/// Every access locks SyncRoot because the callbacks run alongside the waiting thread.
		/// </summary>
		private Hashtable _htVars = new Hashtable();
		/// <summary>
		/// Cleared by CancelUpDownload, or by DeviceIsOffline once the device has been online;
		/// set again at the start of every upload and download.
		/// </summary>
		private bool _bRun = true;

		/// <summary>
		/// Auto-reset, so each Set releases one WaitOne, and a Set with no waiter stays pending
		/// until the next WaitOne. The do-while loops Set it themselves before waiting so that
		/// their first WaitOne returns at once.
		/// </summary>
		private AutoResetEvent _WaitTrigger = new AutoResetEvent(false);
		/// <summary>
		/// Waited on only after MethodMenuItemExecute; released by OnMethodCompleted, by cancel or
		/// by a device state change.
		/// </summary>
		private AutoResetEvent _WaitMethodTrigger = new AutoResetEvent(false);

		/// <summary>
		/// Completions reported by callbacks in the current phase. It is reset to 0 at the start of
		/// each phase and compared with the number of observers or writes started to decide when
		/// the waiting ends.
		/// </summary>
		private int _iCntComplete = 0;

		//
		private int _iUDlMenuItemId = 0;
		/// <summary>
		/// _iUDlMenuItemId is the only attribute id OnDownloadUpdate accepts; _UDlMenu holds the
		/// menu-items list it captured, and both the upload and the download enumerate their TLO
		/// ids from it.
		/// </summary>
		private CAttrMenuItems _UDlMenu = null;

		/// <summary>
		/// State of one observed attribute. _bGotUpdate lets an attribute count toward
		/// _iCntComplete only once, _oValue keeps the latest value (a bool for Validity), _bHasAttr
		/// says whether the TLO has the attribute, and _bObsActive tells StopAttrObs there is an
		/// observer to stop.
		/// </summary>
		private class CAttrUpd
		{
			public bool _bGotUpdate = false;
			public object _oValue = null;
			public bool _bHasAttr = false;
			public bool _bObsActive = false;
		};

		/// <summary>
		/// One upload entry per menu item that is a variable or a method, with one slot per
		/// observed attribute type, chosen by AttrUpdFromIdx; Range_Max is the only range attribute
		/// with a slot.
		/// </summary>
		private class CParam
		{
			public CAttrUpd _AuValidity = new CAttrUpd();
			public CAttrUpd _AuValue = new CAttrUpd();
			public CAttrUpd _AuUnit = new CAttrUpd();
			public CAttrUpd _AuType = new CAttrUpd();
			public CAttrUpd _AuRange = new CAttrUpd();
			public CAttrUpd _AuLabel = new CAttrUpd();
			public CAttrUpd _AuHelp = new CAttrUpd();
			public CAttrUpd _AuHandling = new CAttrUpd();
			public CAttrUpd _AuEnums = new CAttrUpd();
			/// <summary>
			/// Method entries are executed by GetParameters instead of having their attributes
			/// observed.
			/// </summary>
			public bool _bIsMethod = false;
			public short _shTloId = 0;

			public CParam(short shTloId)
			{
				_shTloId = shTloId;
			}
		};

		//
		private bool _bDeviceIsOnline = false;

		//
		private const int _ciPercent = 100;
		/// <summary>
		/// Due time and period of the timer in milliseconds, so ProgressTimerTick runs every 2 s on
		/// a thread-pool thread.
		/// </summary>
		private const int _ciProgressRefreshTime = 2000;
		private Timer _ProgressTimer = null;

		/// <summary>
		/// Upload positions: 2 to 4 while validity observers are started, 4 to 6 while waiting for
		/// their reports.
		/// </summary>
		private const int _ciPGULGetValiditiesStart = 2;
		private const int _ciPGULGetValiditiesWait  = 4;
		private const int _ciPGULGetValiditiesFin   = 6;

		/// <summary>
		/// 6 to 12 while GetParameters starts observers, 12 to 98 while it waits for their first
		/// reports.
		/// </summary>
		private const int _ciPGULGetParametersStart = 6;
		private const int _ciPGULGetParametersWait  = 12;
		private const int _ciPGULGetParametersFin   = 98;

		/// <summary>
		/// The stop and copy steps both show 99.
		/// </summary>
		private const int _ciPGULStopAllObs = 99;
		private const int _ciPGULCopy       = 99;


		/// <summary>
		/// Download positions: 5 once the menu list has arrived, then 10 to 90, spread over the
		/// menu items while values are written.
		/// </summary>
		private const int _ciPGDLGotMenu = 5;

		private const int _ciPGDLSetValuesStart = 10;
		private const int _ciPGDLSetValuesWait  = 15;
		private const int _ciPGDLSetValuesFin   = 90;
		#endregion Private

		#region Public
		public CUpDownload(CDataBase dataBase)
		{
			_db = dataBase;
			_Progress = new CProgress(_db);
		}

		/// <summary>
		/// _bRun is cleared before the events are set, so a loop that wakes already sees the
		/// cancel.
		/// </summary>
		public void CancelUpDownload()
		{
			_bRun = false;
			if (_WaitTrigger != null)
			{
				_WaitTrigger.Set();
			}
			if (_WaitMethodTrigger != null)
			{
				_WaitMethodTrigger.Set();
			}
		}

		/// <summary>
		/// This also releases whatever wait is pending at that moment. A do-while count loop simply
		/// waits again, but a single WaitOne, such as the one after SetValue, returns early.
		/// </summary>
		public void DeviceIsOnline()
		{
			_bDeviceIsOnline = true;

			if (_WaitTrigger != null)
			{
				_WaitTrigger.Set();
			}
			if (_WaitMethodTrigger != null)
			{
				_WaitMethodTrigger.Set();
			}
		}

		public void DeviceIsOffline()
		{
			//we only treat device offline when it later was online
			//on first start the device is always offline and the following code would cancel the upload
			if (_bDeviceIsOnline)
			{
				_bDeviceIsOnline = false;
				_bRun = false;
			}

			// The first offline report also wakes both waits; with _bRun still true the online
			// wait loop re-checks and blocks again.
			if (_WaitTrigger != null)
			{
				_WaitTrigger.Set();
			}
			if (_WaitMethodTrigger != null)
			{
				_WaitMethodTrigger.Set();
			}
		}

		/// <summary>
		/// Returns true unless a cancel, or the device going offline after being online, cleared
		/// _bRun; on false it shows the localized failure message. CopyToOffline also copies
		/// uploadable online values into the offline set, and bOnline reports a device that is
		/// already online.
		/// </summary>
		public bool PerformUploadFromDevice(bool CopyToOffline, bool bOnline)
		{
			_bRun = true;
			_Progress.Start("Upload|de|Upload|fr|Téléchargement amont|es|Carga de datos en línea|it|Upload|jp|アップロード");
			_ProgressTimer = new Timer(new TimerCallback(this.ProgressTimerTick), null, _ciProgressRefreshTime, _ciProgressRefreshTime);

			// |= keeps an earlier DeviceIsOnline report; passing false never clears it.
			_bDeviceIsOnline |= bOnline;

			// Pre-setting lets the first WaitOne return at once, so an online device or a cancel
			// skips the wait; otherwise the loop blocks until a device state change or cancel sets
			// the event.
			_WaitTrigger.Set();
			while (_bRun && !_bDeviceIsOnline)
			{
				_WaitTrigger.WaitOne();
			}
			// Drops the pre-set signal left over when the loop body never ran, so it cannot end a
			// later wait early.
			_WaitTrigger.Reset();

			//
			if (_bRun)
			{
				// Fills _htVars and waits until each started validity observer has reported once.
				GetValidities();
			}

			//
			_WaitMethodTrigger.Reset();
			// _WaitMethodTrigger was reset just above, so a signal left from earlier device state
			// changes cannot end a method wait in GetParameters.
			if (_bRun)
			{
				GetParameters();
			}

			//
			_Progress.Set(_ciPGULStopAllObs);
			// Runs even after a cancel, so observers started so far are stopped and _htVars is
			// emptied.
			StopAllObs();

			//
			_Progress.Set(_ciPGULCopy);
			if (_bRun)
			{
				if (CopyToOffline)
				{
					//
					for (short TloId = 0; TloId < _db.Count; TloId++)
					{
						if (_db.GetTLOKind(TloId) == Types.eTLOKind.eTKVariable)
						{
							CAttrVarValue avOnline = _db.GetAttrVarValue(Types.eOnOfflineIdx.online, TloId);
							if (avOnline != null)
							{
								Types.tAttributeFlags enAobs;
								Types.tParamFlags     enPobs;
								avOnline.GetFlags(out enAobs, out enPobs);
								// Variables flagged eNoUpload keep their offline value.
								if ((enPobs & Types.tParamFlags.eNoUpload) == 0)
								{
									CAttrVarValue avOffline = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, TloId);
									if (avOffline != null)
									{
										int iIndex = 0;
										// The online value is moved as its byte form, written into
										// the offline attribute from offset 0.
										avOffline.SetValueBytes(avOnline.GetValueBytes(), ref iIndex);		// Cloning/copying data value
										avOffline.SetUploadFlags();
									}
								}
							}
						}
					}
					//
					RecalcDataSet(Types.eOnOfflineIdx.Offline); //not in udl thread
				}
			}

			// MUST stop progress timer before progress stop (end)
			if (_ProgressTimer != null)
			{
				try
				{
					// Change to Infinite stops further ticks, and any exception from Change is
					// swallowed. When GetParameters ran it already stopped and nulled the timer,
					// so this only acts when the upload ended before that.
					_ProgressTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
				catch
				{
				}
			}
			_ProgressTimer = null;
			_Progress.Stop();

			//
			if (!_bRun)
			{
				((ISDKUserInteraction)_db.SDKManager).ErrorMessage(_db.ModuleID, CAttrVarLabel.LangText("Upload failed!|de|Upload fehlgeschlagen!|fr|Echec du téléchargement amont|es|¡Carga fallida!|it|Upload non riuscito!|jp|アップロードが失敗しました！", _db.LanguageId));
			}
			return _bRun;
		}

		/// <summary>
		/// Writes the downloadable offline values of the download menu's items to the device.
		/// Returns true unless a cancel, an offline transition or an out-of-bounds value cleared
		/// _bRun; command errors and warnings only produce messages and leave the result unchanged.
		/// </summary>
		public bool PerformDownloadToDevice(bool bOnline)
		{
			_bRun = true;
			_Progress.Start("Download|de|Download\u00A0\u00A0\u00A0\u00A0|fr|Téléchargement aval|es|Descarga de datos en línea|it|Download|jp|ダウンロード");

			_bDeviceIsOnline |= bOnline;

			// Same online wait as the upload; a pending pre-set signal is cleared by the Reset
			// inside the _bRun branch.
			_WaitTrigger.Set();
			while (_bRun && !_bDeviceIsOnline)
			{
				_WaitTrigger.WaitOne();
			}

			//
			if (_bRun)
			{
				_WaitTrigger.Reset();
				_WaitMethodTrigger.Reset();
				// Attribute id of the download menu's item list; OnDownloadUpdate stores the list
				// in _UDlMenu when a notification for this id arrives.
				_iUDlMenuItemId = CDataBase.TLOAttrTypeId2AttrId(_db.GetTLOId(_csDownLoadMenuId), (short)DeviceDriverAccess.Functions.eAttrMenu.attrMenuItems);

				#region Get Some Stuff
				//
				Types.tAttributeFlags enAobs;
				Types.tParamFlags     enPobs;
				_db.StartObserve(_iUDlMenuItemId, Types.eOnOfflineIdx.Offline, new Types.tObserverCallBack(this.OnDownloadUpdate), out enAobs, out enPobs);
				// Blocks until OnDownloadUpdate has captured the list, or until cancel or a device
				// state change sets the event.
				_WaitTrigger.WaitOne();
				_db.StopObserve(_iUDlMenuItemId, Types.eOnOfflineIdx.Offline, new Types.tObserverCallBack(this.OnDownloadUpdate));
				_Progress.Set(_ciPGDLGotMenu);
				#endregion

				#region Check Values
				if (_bRun)
				{
					//
					ushort size = _UDlMenu.GetItemCount();
					ushort i;
					// First pass: each item with an offline validity waits until that validity has
					// been calculated without error, and valid items also wait for Range_Min and
					// Range_Max, so the bounds check below sees finished values.
					for (i = 0; _bRun && i < size; i++)
					{
						//
						short TloIdx = _UDlMenu.GetItemAttribute_TLOId(i);

						// Validity
						CAttr attr = _db.GetAttrUnsafe(CDataBase.TLOAttrTypeId2AttrId(TloIdx, (short)DeviceDriverAccess.Functions.eAttrVariable.Validity), Types.eOnOfflineIdx.Offline);
						if (attr != null && attr is CAttrVarValidity)
						{
							attr.StartObserve(attr.AttrId, new Types.tObserverCallBack(this.OnOfflineValueCalculated));
							// OnOfflineValueCalculated sets the event only for an error-free
							// finished calculation; after a calculation error only cancel or a
							// device state change releases this wait.
							_WaitTrigger.WaitOne();
							attr.StopObserve(attr.AttrId, new Types.tObserverCallBack(this.OnOfflineValueCalculated));

							//
							if (((CAttrVarValidity)attr).GetValue())
							{
								// Min
								attr = _db.GetAttrUnsafe(CDataBase.TLOAttrTypeId2AttrId(TloIdx, (short)DeviceDriverAccess.Functions.eAttrVariable.Range_Min), Types.eOnOfflineIdx.Offline);
								if (attr != null)
								{
									attr.StartObserve(attr.AttrId, new Types.tObserverCallBack(this.OnOfflineValueCalculated));
									_WaitTrigger.WaitOne();
									attr.StopObserve(attr.AttrId, new Types.tObserverCallBack(this.OnOfflineValueCalculated));
								}

								// Max
								attr = _db.GetAttrUnsafe(CDataBase.TLOAttrTypeId2AttrId(TloIdx, (short)DeviceDriverAccess.Functions.eAttrVariable.Range_Max), Types.eOnOfflineIdx.Offline);
								if (attr != null)
								{
									attr.StartObserve(attr.AttrId, new Types.tObserverCallBack(this.OnOfflineValueCalculated));
									_WaitTrigger.WaitOne();
									attr.StopObserve(attr.AttrId, new Types.tObserverCallBack(this.OnOfflineValueCalculated));
								}
							}
						}
					}
				}
				#endregion


				#region Check Bounderies
				if (_bRun)
				{
					//
					ushort size = _UDlMenu.GetItemCount();
					ushort i;
					for (i = 0; _bRun && i < size; i++)
					{
						//
						short TloIdx = _UDlMenu.GetItemAttribute_TLOId(i);

						//
						CAttrVarValue avOffline = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, TloIdx);
						if (avOffline != null)
						{
							//
							avOffline.GetFlags(out enAobs, out enPobs);
							// This second pass checks bounds before anything is written, so one
							// out-of-bounds value stops the whole download.
							if ((enPobs & Types.tParamFlags.eNoDownload) == 0)
							{
								CAttrVarValue avOnline = _db.GetAttrVarValue(Types.eOnOfflineIdx.online, TloIdx);
								if (avOnline != null)
								{
									// Method output variables go straight from offline to online
									// without a bounds check; the write pass skips them.
									if ((enPobs & Types.tParamFlags.eMethOutputVar) != 0)
									{
										//
										object o;
										if (avOffline is CAttrVarValueAsciiString || avOffline is CAttrVarValuePackedAsciiString)
										{
											o = avOffline.GetValueString();
										}
										else
										{
											o = avOffline.GetValueAnyType();
										}
										avOnline.SetValueAndFlags(o);
									}
									else
									{
										//
										if (avOnline.GetWriteCmd() != null)
										{
											//
											object o;
											// ASCII and packed ASCII values are taken as strings
											// and all others through GetValueAnyType; the write
											// pass uses the same split.
											if (avOffline is CAttrVarValueAsciiString ||
												avOffline is CAttrVarValuePackedAsciiString)
											{
												o = avOffline.GetValueString();
											}
											else
											{
												o = avOffline.GetValueAnyType();
											}

											// VerifyValue judges the bounds; only a passing value
											// is placed in the online attribute.
											if (avOffline.VerifyValue())
											{
												avOnline.SetValueAndFlags(o);
											}
											else
											{
												// error here
												string sLabel = string.Empty;
												CAttrVarLabel cvavLabel = _db.GetAttr(CDataBase.TLOAttrTypeId2AttrId(TloIdx, (short)DeviceDriverAccess.Functions.eAttrVariable.Label), Types.eOnOfflineIdx.Offline) as CAttrVarLabel;
												if (cvavLabel != null)
													sLabel = cvavLabel.GetValue();

												try
												{
													((ISDKUserInteraction)_db.SDKManager).MessageBox(_db.ModuleID, CAttrVarLabel.LangText("Download not started because of an out of bounds value in parameter:|de|Download wurde nicht gestartet, da der Wert des folgenden Parameters außerhalb der zulässigen Grenzwerte liegt: " +
														"|fr|Téléchargement aval non démarré en raison d'une valeur hors limites du paramètre : |es|La descarga no ha empezado por un valor de parámetro fuera de rango: " +
														"|it|Download non attivato a causa dei valori fuori campo dei seguenti parametri: |jp|パラメーターの値は限界外なので、ダウンロードを始められませんでした：", _db.LanguageId)
														+ " " + sLabel, enumSDKMessageBoxTypes.enumSDKMsgBox_OK, enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_Ok, enumSDKMessageBoxButton.enumSDKMsgBtn_Ok);
												}
												catch (System.Exception)
												{

												}

												// The message box sits in a try block so that a
												// failed display still aborts. Clearing _bRun ends
												// this loop and skips the write pass.
												_bRun = false;
											}
										}
									}
								}
							}
						}
					}
				}
				#endregion
			}

			//
			int iEquipTrueSetErr = 0;
			int iEquipTrueSetWarn = 0;
			int iTotTrueSetToDo = 0;
			if (_bRun)
			{
				// Write pass: each item is sent through SetValue, and the loop waits for
				// OnSetValueUpdate before moving to the next.
				_iCntComplete = 0;

				// Holds the TLO ids already covered by a sent write command, so a command that
				// writes several variables is sent once; later menu items in the set are skipped
				// but still step the progress.
				Hashtable htWriteCmdIds = new Hashtable();

				ushort iItemCount = _UDlMenu.GetItemCount();
				_Progress.RangeStart(_ciPGDLSetValuesStart, _ciPGDLSetValuesFin, iItemCount);
				_ProgressTimer = new Timer(new TimerCallback(this.ProgressTimerTick), null, _ciProgressRefreshTime, _ciProgressRefreshTime);

				for (ushort i = 0; _bRun && i < iItemCount; i++)
				{
					//
					short TloIdx = _UDlMenu.GetItemAttribute_TLOId(i);
					if (!htWriteCmdIds.ContainsKey(TloIdx))
					{
						CAttrVarValue avOffline = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, TloIdx);
						if (avOffline != null)
						{
							Types.tAttributeFlags enAobs;
							Types.tParamFlags     enPobs;
							avOffline.GetFlags(out enAobs, out enPobs);
							if ((enPobs & Types.tParamFlags.eNoDownload) == 0 && (enPobs & Types.tParamFlags.eMethOutputVar) == 0)
							{
								//
								CAttrVarValue avOnline = _db.GetAttrVarValue(Types.eOnOfflineIdx.online, TloIdx);
								if (avOnline != null)
								{
									//
									CCmd cmdWrite = avOnline.GetWriteCmd();
									if (cmdWrite != null)
									{
										//
										object o;
										if (avOffline is CAttrVarValueAsciiString ||
											avOffline is CAttrVarValuePackedAsciiString)
										{
											o = avOffline.GetValueString();
										}
										else
										{
											o = avOffline.GetValueAnyType();
										}

										// Counts the writes started, which the wait loop after
										// this pass compares with _iCntComplete.
										iTotTrueSetToDo++;

										//
										avOnline.SetValue(o, new Types.tSetValueCallBack(this.OnSetValueUpdate));
										// Released by OnSetValueUpdate, or early by cancel or a
										// device state change.
										_WaitTrigger.WaitOne();

										// If the online attribute is flagged read-only after the
										// write, that counts as a command error, and its response
										// code is not examined.
										if ((avOnline.ParamFlags & Types.tParamFlags.eReadOnly) == 0)
										{
											//
											if (cmdWrite.ResponseCodes != null)
											{
												//
												if (avOnline.LastResponseCode != 0)
												{
													// A nonzero last response code counts as a warning
													// only when the command's table lists that code with
													// the Warning action. Example: LastResponseCode 3
													// with an entry (3, Warning) raises
													// iEquipTrueSetWarn by one; a code with another
													// action adds nothing.
													foreach (CResponseCode rc in cmdWrite.ResponseCodes)
													{
														if (rc.ResponseCode == avOnline.LastResponseCode &&
															rc.ResponseAction == CResponseCode.enResponseAction.Warning)
														{
															iEquipTrueSetWarn++;
															break;
														}
													}
												}
											}

											//
											for (int j = 0; j < cmdWrite.WriteVarIds.Length; j++)
											{
												short TloId = cmdWrite.WriteVarIds[j];
												// Each variable written by this command is marked as
												// covered and has its offline edit flags reset.
												if (!htWriteCmdIds.ContainsKey(TloId))
												{
													htWriteCmdIds.Add(TloId, null);

													CAttrVarValue avOfflineW = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, TloId);
													if (avOfflineW != null)
													{
														avOfflineW.ResetEditFlags();
													}
												}
											}
										}
										else
										{
											//inc trueset err cnt
											iEquipTrueSetErr++;
										}
									}
								}
							}
						}
						else
						{
							// Method ?
							int iAttrId = CDataBase.TLOAttrTypeId2AttrId(TloIdx, (short)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution);
							CAttrMethodExec ame = _db.GetAttr(iAttrId, Types.eOnOfflineIdx.online) as CAttrMethodExec;
							if (ame != null)
							{
								// Items without an offline value may be methods. The reset drops
								// stale signals; the method runs online, and the loop waits for
								// OnMethodCompleted only while the device is online, otherwise it
								// moves on at once.
								_WaitMethodTrigger.Reset();
								_db.MethodMenuItemExecute(iAttrId, Types.eOnOfflineIdx.online, new Types.tMethodExecCallBack(this.OnMethodCompleted));
								if (_bDeviceIsOnline)
								{
									_WaitMethodTrigger.WaitOne();
								}
								ame = null;
							}
						}
					}
					_Progress.RangeStep();
				}

				//
				try
				{
					_ProgressTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
				catch
				{
				}
				_ProgressTimer = null;

				htWriteCmdIds.Clear();
				htWriteCmdIds = null;
			}

			//
			_WaitTrigger.Set();
			// Pre-set, so at least one pass updates the position. It then waits for completions
			// still outstanding when a write wait was released early. Example: 4 writes started
			// and 3 counted when a device signal freed the last wait, so the loop blocks for the
			// fourth.
			do
			{
				_WaitTrigger.WaitOne();
				_Progress.RangePosition(_iCntComplete);
			}
			while (_bRun && iTotTrueSetToDo != _iCntComplete);

			//
			RecalcDataSet(Types.eOnOfflineIdx.online); //not in udl thread

			//
			_Progress.Stop();

			//
			if (_bRun)
			{
				// Errors give a failure message with error and warning counts, warnings alone give
				// a success message through ErrorMessage, and neither gives no message.
				if (iEquipTrueSetErr > 0)
				{
					// failed
					if (iEquipTrueSetWarn > 0)
					{
						((ISDKUserInteraction)_db.SDKManager).ErrorMessage(_db.ModuleID, string.Format(CAttrVarLabel.LangText("Download failed! Number of commands with error: {0}. Number of commands with warning: {1}." +
							"|de|Download fehlgeschlagen! Anzahl Befehle mit Fehler: {0}. Anzahl Befehle mit Warnung: {1}." +
							"|fr|Echec du téléchargement aval ! Nombre de commandes avec erreur : {0}. Nombre de commandes avec avertissement : {1}." +
							"|es|Ha fallado la descargaNúmero de comandos con error: {0}. Número de comandos con aviso: {1}." +
							"|it|Download non riuscito! Numero di comandi con errore: {0}. Numero di comandi con avviso: {1}." +
							"|jp|ダウンロードが失敗しました！ エラーのあるコマンドの数： {0} 警告のあるコマンドの数： {1}", _db.LanguageId), iEquipTrueSetErr, iEquipTrueSetWarn));
					}
					else
					{
						((ISDKUserInteraction)_db.SDKManager).ErrorMessage(_db.ModuleID, CAttrVarLabel.LangText("Download failed! Number of failed commands:" +
							"|de|Download fehlgeschlagen! Anzahl fehlgeschlagene Befehle:|fr|Echec du téléchargement aval ! Nombre de commandes échouées :" +
							"|es|Ha fallado la descargaNúmero de comandos que han fallado:|it|Download non riuscito! Numero di comandi non riusciti:" +
							"|jp|ダウンロードが失敗しました！ 失敗したコマンドの数：", _db.LanguageId) + iEquipTrueSetErr);
					}
				}
				else if (iEquipTrueSetWarn > 0)
				{
					// succeeded
					((ISDKUserInteraction)_db.SDKManager).ErrorMessage(_db.ModuleID, string.Format(CAttrVarLabel.LangText("Download succeeded! Number of commands warning {0}." +
						"|de|Download erfolgreich! Anzahl Befehle mit Warnung: {0}." +
						"|fr|Téléchargement aval réussi ! Nombre de commandes avec avertissement : {0}." +
						"|es|Descarga satisfactoria Número de comandos aviso: {0}." +
						"|it|Download riuscito! Numero di comandi con avviso: {0}." +
						"|jp|ダウンロードが成功しました！ 警告のあるコマンドの数：{0}", _db.LanguageId), iEquipTrueSetWarn));
				}
			}
			else
			{
				((ISDKUserInteraction)_db.SDKManager).ErrorMessage(_db.ModuleID, CAttrVarLabel.LangText("Download failed!|de|Download fehlgeschlagen!|fr|Echec du téléchargement aval|es|¡Descarga fallida!|it|Download non riuscito!|jp|ダウンロードが失敗しました！", _db.LanguageId));
			}

			return _bRun;
		}
		#endregion

		#region Private
		private void RecalcDataSet(Types.eOnOfflineIdx onOffline)
		{
			_db.RecalcDataSet(onOffline);
		}

		/// <summary>
		/// Each completion counts once and wakes the writer, read-only or not; the writer then
		/// judges read-only from the attribute's flags.
		/// </summary>
		private void OnSetValueUpdate(Types.IAttributeValueBase value, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx onOffline)
		{
			if ((enFlags & Types.tParamFlags.eReadOnly) != 0)
			{
				_db.GetTLOName(CDataBase.AttrId2TloId(iAttributeId));
			}

			_iCntComplete++;
			_WaitTrigger.Set();
		}

		/// <summary>
		/// Releases the download's validity and range waits only once eValCalcInWork and
		/// eErrInVAcalc are both clear; other notifications are ignored.
		/// </summary>
		private void OnOfflineValueCalculated(Types.IAttributeValueBase val, Types.tAttributeFlags af, Types.tParamFlags pf, int i, Types.eOnOfflineIdx oi)
		{
			if ((pf & Types.tParamFlags.eErrInVAcalc) == 0 && (af & Types.tAttributeFlags.eValCalcInWork) == 0)
			{
				_WaitTrigger.Set();
			}
		}

		private void OnMethodCompleted(Types.eMethodExecStatus status)
		{
			_WaitMethodTrigger.Set();
		}

		/// <summary>
		/// Used by both upload and download: it acts only on a notification for _iUDlMenuItemId
		/// with neither eObsActive nor eInObsCycle set, then stores the list and wakes the waiting
		/// thread.
		/// </summary>
		private void OnDownloadUpdate(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			if ((enFlags & (Types.tParamFlags.eObsActive | Types.tParamFlags.eInObsCycle)) == 0 &&
				iAttributeId == _iUDlMenuItemId)
			{
				_UDlMenu = (CAttrMenuItems)newValue;
				_WaitTrigger.Set();
			}
		}

		/// <summary>
		/// A notification is taken when neither eObsActive nor eInObsCycle is set, or when
		/// eValueCalcDone is set. The attribute id is split into TLO id and attribute type to find
		/// the CParam slot.
		/// </summary>
		private void OnUploadUpdate(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			if ((enFlags & (Types.tParamFlags.eObsActive | Types.tParamFlags.eInObsCycle)) == 0 ||
				(enFlags & Types.tParamFlags.eValueCalcDone) != 0)
			{
				short TloIdx = CDataBase.AttrId2TloId(iAttributeId);
				//
				short AttrTypeIdx = CDataBase.AttrId2AttrTypeId(iAttributeId);
				//
				CParam p = null;
				CAttrUpd au = null;
				bool bIncComplete = false;

				lock (_htVars.SyncRoot)
				{
					//
					if (_htVars.Contains(TloIdx))
					{
						p = (CParam)_htVars[TloIdx];
						au = AttrUpdFromIdx(p, AttrTypeIdx);

						if ((enFlags & Types.tParamFlags.eValueCalcDone) != 0)
						{
							_db.GetTLOName(TloIdx);
						}
					}

					 // Only the first notification per slot counts; later ones just replace
					 // _oValue. Example: a Value attribute reported three times adds 1 to
					 // _iCntComplete.
					 bIncComplete = !au._bGotUpdate;
					au._bGotUpdate = true;
					// Validity is stored as a bool, from either a variable or a method validity,
					// and GetParameters casts it back.
					if (AttrTypeIdx == (short)DeviceDriverAccess.Functions.eAttrVariable.Validity)
					{
						CAttrVarValidity avVal = newValue as CAttrVarValidity;
						if (avVal != null)
						{
							au._oValue = avVal.GetValue();
						}
						else
						{
							CAttrMethodValidity amVal = newValue as CAttrMethodValidity;
							au._oValue = amVal.GetValue();
						}
					}
					else
					{
						au._oValue = newValue;
					}
				}

				if (bIncComplete)
				{
					_iCntComplete++;
					_WaitTrigger.Set();
				}
			}
		}

		/// <summary>
		/// First upload phase: gets the upload menu's list, starts an online Validity observer for
		/// each item that has an offline value or a method execution attribute, and waits until
		/// each has reported once.
		/// </summary>
		private void GetValidities()
		{
			//
			_WaitTrigger.Reset();
			_iUDlMenuItemId = CDataBase.TLOAttrTypeId2AttrId(_db.GetTLOId(_csUpLoadMenuId), (short)DeviceDriverAccess.Functions.eAttrMenu.attrMenuItems);

			//
			Types.tAttributeFlags enAobs;
			Types.tParamFlags     enPobs;
			_db.StartObserve(_iUDlMenuItemId, Types.eOnOfflineIdx.Offline, new Types.tObserverCallBack(this.OnDownloadUpdate), out enAobs, out enPobs);
			// The event was reset above, so only OnDownloadUpdate, cancel or a device state change
			// ends this wait.
			_WaitTrigger.WaitOne();
			_db.StopObserve(_iUDlMenuItemId, Types.eOnOfflineIdx.Offline, new Types.tObserverCallBack(this.OnDownloadUpdate));

			//
			int iNumObsRunning = 0;
			_iCntComplete = 0;
			if (_bRun)
			{
				//
				ushort iItemCount = _UDlMenu.GetItemCount();
				_Progress.RangeStart(_ciPGULGetValiditiesStart, _ciPGULGetValiditiesWait, iItemCount);
				// Items that are neither a variable nor a method are skipped but still step the
				// progress.
				for (short wItemIdx = 0; _bRun && wItemIdx < iItemCount; wItemIdx++)
				{
					short TloIdx = _UDlMenu.GetItemAttribute_TLOId((ushort)wItemIdx);
					CAttrVarValue avOffline = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, TloIdx);
					if (avOffline != null)
					{
						//
						CParam p = new CParam(TloIdx);
						// bAdd true registers the CParam; a TLO without a Validity attribute is
						// still registered, with validity true, and adds no observer.
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Validity, ref iNumObsRunning, true);
					}
					else
					{
						CAttrMethodExec ame = _db.GetAttr(_db.GetTLOAttributeId(TloIdx, (short)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution), Types.eOnOfflineIdx.Offline) as CAttrMethodExec;
						if (ame != null)
						{
							//
							CParam p = new CParam(TloIdx);
							p._bIsMethod = true;
							StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Validity, ref iNumObsRunning, true);
						}
					}
					_Progress.RangeStep();
				}
			}
			//
			_Progress.RangeStart(_ciPGULGetValiditiesWait, _ciPGULGetValiditiesFin, iNumObsRunning);
			//
			_WaitTrigger.Set();
			// Pre-set, so the loop ends after one pass when no observer was started. Otherwise
			// each callback wakes it until the counts match; for example 10 items with 8 validity
			// attributes wait for 8 first reports.
			do
			{
				_WaitTrigger.WaitOne();
				_Progress.RangePosition(_iCntComplete);
			}
			while (_bRun && iNumObsRunning != _iCntComplete);
		}

		/// <summary>
		/// Second upload phase: walks the menu in order over the entries in _htVars, runs valid
		/// methods and observes eight attributes of valid variables, then waits until each observer
		/// has reported once.
		/// </summary>
		private void GetParameters()
		{
			//
			int iNumObsRunning = 0;
			_iCntComplete = 0;

			#region Cherchez
			CParam oneInArray = null;
			lock (_htVars.SyncRoot)
			{
				_Progress.RangeStart(_ciPGULGetParametersStart, _ciPGULGetParametersWait, _htVars.Count);
			}

			// bring first valid item into focus
			oneInArray = null;
			// Finds the first menu item registered in _htVars; wItemIdx then serves as the cursor
			// for the walk below.
			ushort iItemCount = _UDlMenu.GetItemCount();
			ushort wItemIdx = 0;
			lock (_htVars.SyncRoot)
			{
				while (wItemIdx < iItemCount)
				{
					short TloIdx = _UDlMenu.GetItemAttribute_TLOId(wItemIdx);
					if (_htVars.ContainsKey(TloIdx))
					{
						oneInArray = _htVars[TloIdx] as CParam;
						if (oneInArray != null)
						{
							break;
						}
					}
					wItemIdx++;
				}
			}
			while (_bRun && oneInArray != null)
			{
				// Each entry's validity slot holds a bool by now, because GetValidities waited for
				// every validity observer and entries without one were set to true.
				CParam p = oneInArray;

				//
				if ((bool)p._AuValidity._oValue)
				{
					// A valid method runs online and this thread waits for OnMethodCompleted,
					// cancel or a device state change; methods add nothing to iNumObsRunning.
					if (p._bIsMethod)
					{
						int iAttrId = CDataBase.TLOAttrTypeId2AttrId(p._shTloId, (short)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution);
						CAttrMethodExec ame = _db.GetAttr(iAttrId, Types.eOnOfflineIdx.online) as CAttrMethodExec;
						if (ame != null)
						{
							_db.MethodMenuItemExecute(iAttrId, Types.eOnOfflineIdx.online, new Types.tMethodExecCallBack(this.OnMethodCompleted));
							_WaitMethodTrigger.WaitOne();
							ame = null;
						}
					}
					else
					{
						//
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Value, ref iNumObsRunning, false);
						// bAdd is false because the entry is already registered. Each attribute
						// the TLO has adds one to iNumObsRunning; Range_Min is not observed.
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Represent_Unit, ref iNumObsRunning, false);
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Represent_ValueClass, ref iNumObsRunning, false);
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Range_Max, ref iNumObsRunning, false);
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Label, ref iNumObsRunning, false);
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Help, ref iNumObsRunning, false);
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Handling, ref iNumObsRunning, false);
						StartAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Enums, ref iNumObsRunning, false);
					}
				}

				//
				lock (_htVars.SyncRoot)
				{
					oneInArray = null;
					// Moves the cursor to the next registered menu item, stepping the progress
					// once per item passed; the walk ends when the menu is exhausted.
					while (++wItemIdx < iItemCount)
					{
						_Progress.RangeStep();
						short TloIdx = _UDlMenu.GetItemAttribute_TLOId(wItemIdx);
						if (_htVars.ContainsKey(TloIdx))
						{
							oneInArray = _htVars[TloIdx] as CParam;
							if (oneInArray != null)
							{
								break;
							}
						}
					}
				}
			}
			#endregion

			//
			if (_ProgressTimer != null)
			{
				_ProgressTimer.Dispose();
			}
			// The timer from PerformUploadFromDevice is disposed and replaced, so only one timer
			// ticks during the wait.
			_ProgressTimer = new Timer(new TimerCallback(this.ProgressTimerTick), null, _ciProgressRefreshTime, _ciProgressRefreshTime);

			//
			_WaitTrigger.Set();

			// The first five wake-ups only count iCntToGo down. At the sixth, the completions so
			// far become the baseline and the 12 to 98 range covers the rest. Example: 40
			// observers with 12 done give a range of 28, and positions show completions minus 12.
			// If the counts match earlier, the loop just ends.
			int iCntToTriggerCycle = 0;
			int iCntToGo = 5;

			do
			{
				_WaitTrigger.WaitOne();

				if (iCntToGo > 0)
				{
					iCntToGo--;
				}
				else
				{
					if (iCntToGo == 0)
					{
						iCntToTriggerCycle = _iCntComplete;
						_Progress.RangeStart(_ciPGULGetParametersWait, _ciPGULGetParametersFin, (iNumObsRunning - iCntToTriggerCycle));
						iCntToGo--;
					}
					else
					{
						_Progress.RangePosition(_iCntComplete - iCntToTriggerCycle);
					}
				}
			}
			while (_bRun && iNumObsRunning != _iCntComplete);

			//
			try
			{
				_ProgressTimer.Change(Timeout.Infinite, Timeout.Infinite);
			}
			catch
			{
			}
			_ProgressTimer = null;
		}

		/// <summary>
		/// Called by the timer every 2 s while a timer exists.
		/// </summary>
		private void ProgressTimerTick(object sender)
		{
			_Progress.ProgressRecall();
		}

		/// <summary>
		/// Stops only observers whose _bObsActive flag is set, so it is safe to call for attributes
		/// that were never observed; the next upload starts with no items.
		/// </summary>
		private void StopAllObs()
		{
			lock (_htVars.SyncRoot)
			{
				foreach (CParam p in _htVars.Values)
				{
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Value);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Validity);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Represent_Unit);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Represent_ValueClass);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Range_Max);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Label);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Help);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Handling);
					StopAttrObs(p, (short)DeviceDriverAccess.Functions.eAttrVariable.Enums);
				}
				_htVars.Clear();
			}
		}

		/// <summary>
		/// Maps an attribute type to its CParam slot; types without a slot, such as Range_Min, give
		/// null. Method entries use the Validity slot too.
		/// </summary>
		private CAttrUpd AttrUpdFromIdx(CParam p, short attridx)
		{
			CAttrUpd au = null;
			switch ((DeviceDriverAccess.Functions.eAttrVariable)attridx)
			{
				case DeviceDriverAccess.Functions.eAttrVariable.Validity:
					au = p._AuValidity;
					break;
				case DeviceDriverAccess.Functions.eAttrVariable.Label:
					au = p._AuLabel;
					break;
				case DeviceDriverAccess.Functions.eAttrVariable.Help:
					au = p._AuHelp;
					break;
				case DeviceDriverAccess.Functions.eAttrVariable.Handling:
					au = p._AuHandling;
					break;
				case DeviceDriverAccess.Functions.eAttrVariable.Enums:
					au = p._AuEnums;
					break;
			}

			if (au == null)
			{
				switch ((DeviceDriverAccess.Functions.eAttrVariable)attridx)
				{
					case DeviceDriverAccess.Functions.eAttrVariable.Value:
						au = p._AuValue;
						break;
					case DeviceDriverAccess.Functions.eAttrVariable.Represent_Unit:
						au = p._AuUnit;
						break;
					case DeviceDriverAccess.Functions.eAttrVariable.Represent_ValueClass:
						au = p._AuType;
						break;
					case DeviceDriverAccess.Functions.eAttrVariable.Range_Max:
						au = p._AuRange;
						break;
				}
			}

			return au;
		}

		private void StartAttrObs(CParam p, short attridx, ref int iNumObsRunning, bool bAdd)
		{
			CAttrUpd au = AttrUpdFromIdx(p, attridx);

			//
			int iAttrId = _db.GetTLOAttributeId(p._shTloId, attridx);
			// An id of 0 means the TLO lacks this attribute. The slot is marked as already updated
			// with value true, so a missing Validity reads as valid and nothing is observed or
			// counted.
			if (iAttrId == 0)
			{
				au._bHasAttr = false;
				au._bGotUpdate = true;
				au._oValue = true;
			}
			else
			{
				iAttrId = CDataBase.TLOAttrTypeId2AttrId(p._shTloId, attridx);
				au._bHasAttr = true;
			}

			//
			Types.tAttributeFlags enAobs;
			Types.tParamFlags     enPobs;

			// Registering before StartObserve lets an early notification find the entry in
			// _htVars. Hashtable.Add throws if the same TLO id is added twice.
			if (bAdd)
			{
				lock (_htVars.SyncRoot)
				{
					_htVars.Add(p._shTloId, p);
				}
			}

			// iNumObsRunning and _bObsActive change only together with an observer start, so the
			// wait loops expect one first report per observer and StopAttrObs knows what to stop.
			if (au._bHasAttr)
			{
				iNumObsRunning++;
				au._bObsActive = true;
				_db.StartObserve(iAttrId, Types.eOnOfflineIdx.online, new Types.tObserverCallBack(this.OnUploadUpdate), out enAobs, out enPobs);
			}
		}

		/// <summary>
		/// Stops the online observer only if StartAttrObs started one for this slot, and clears the
		/// flag so that a second call does nothing.
		/// </summary>
		private void StopAttrObs(CParam p, short attridx)
		{
			CAttrUpd au = AttrUpdFromIdx(p, attridx);
			if (au._bObsActive)
			{
				_db.StopObserve(CDataBase.TLOAttrTypeId2AttrId(p._shTloId, attridx), Types.eOnOfflineIdx.online, new Types.tObserverCallBack(this.OnUploadUpdate));
				au._bObsActive = false;
			}
		}
		#endregion
	}
}
