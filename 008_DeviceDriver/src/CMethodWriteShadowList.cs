/*
 * Runs a step-by-step device method that loads a stored instrument list from XML, checks it, and
 * writes it to the gateway as its sub-device list. Handle_Start enters the first state. Each later
 * call to Handle_ExecuteState runs the case for the current state, which usually queues one device
 * transaction and sets the state whose case handles the reply. The run reads the live sub-device
 * list, deletes devices flagged by _cuiStateMoteOffline that are absent from the stored list,
 * writes each stored entry under an ascending sub-device index, then probes the result. A
 * successful probe leads to a reset whose status is polled with a one-second timer, while a failed
 * probe reads the entries back and saves them as XML in the shadow item list.
 */
using SDKTYPELIBLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
  /// <summary>
  /// CMethodWriteShadowList
  /// </summary>
  internal class CMethodWriteShadowList : CMethodBase
  {
    /// <summary>
    /// States of the method, run one at a time by Handle_ExecuteState; most of them handle the
    /// reply to a transaction queued by the state before.
    /// </summary>
    private enum MethodState
    {
      Idle,
      ActivateShadowListStart,
      WaitSubDeviceEntry,
      ActivateShadowPurgeObsoletes,
      ActivateShadowListWaitResponse,
      ActivateShadowListWrite,
      ProbeShadowListWaitResponse,
      DeviceResetWaitResponse,
      DeviceResetWaitDuration,
      ReadErrorShadowList,
      DeviceResetFin,
      Final,
    }
    #region private constants...
    /// <summary>
    /// Mask tested against a live device's CommunicationStatus; a device stays a delete candidate
    /// only if both bits are set, e.g. 0x06 or 0x07 pass, 0x04 does not.
    /// </summary>
    internal const uint _cuiStateMoteOffline = 0x06;
    private const string   _cstrELEMENT_DEVICES                     = "Devices";
	  private const string   _cstrELEMENT_DEVICE                      = "Device";
    /// <summary>
    /// Start value of the countdown in DeviceResetWaitDuration; polling stops once the decremented
    /// counter reaches 0, i.e. on the 300th pass at the latest.
    /// </summary>
    private const int _ciResetDuration = 300;
    /// <summary>
    /// Due time and period, in milliseconds, of the reset wait timer.
    /// </summary>
    const int _ciOneSecond = 1000;

    /// <summary>
    /// Each row begins with a state and then lists the states it may change to; the table goes to
    /// the base constructor, so any new transition in Handle_ExecuteState needs an entry here.
    /// ActivateShadowListWrite, ReadErrorShadowList and DeviceResetWaitDuration list themselves
    /// because they repeat once per entry or poll.
    /// </summary>
    private static readonly Enum[][] _AllowedStateChanges = new Enum[][]
    {
      new Enum[] { MethodState.Idle, MethodState.ActivateShadowListStart, MethodState.Final },
      new Enum[] { MethodState.ActivateShadowListStart, MethodState.WaitSubDeviceEntry, MethodState.Final },
      new Enum[] { MethodState.WaitSubDeviceEntry, MethodState.DeviceResetFin, MethodState.ActivateShadowPurgeObsoletes, MethodState.ActivateShadowListWaitResponse },
      new Enum[] { MethodState.ActivateShadowPurgeObsoletes, MethodState.DeviceResetFin, MethodState.ActivateShadowListWaitResponse },
      new Enum[] { MethodState.ActivateShadowListWaitResponse, MethodState.ActivateShadowListWrite, MethodState.DeviceResetFin },
      new Enum[] { MethodState.ActivateShadowListWrite, MethodState.ActivateShadowListWrite, MethodState.ProbeShadowListWaitResponse, MethodState.DeviceResetFin },
      new Enum[] { MethodState.ProbeShadowListWaitResponse, MethodState.DeviceResetWaitResponse, MethodState.ReadErrorShadowList, MethodState.DeviceResetFin },
      new Enum[] { MethodState.ReadErrorShadowList, MethodState.ReadErrorShadowList, MethodState.DeviceResetFin },
      new Enum[] { MethodState.DeviceResetWaitResponse, MethodState.DeviceResetWaitDuration, MethodState.DeviceResetFin },
      new Enum[] { MethodState.DeviceResetWaitDuration, MethodState.DeviceResetWaitDuration, MethodState.DeviceResetFin },
      new Enum[] { MethodState.DeviceResetFin, MethodState.Final },
      new Enum[] { MethodState.Final, MethodState.Idle },
    };
    #endregion
    #region private variables..

    /// <summary>
    /// Reused by several phases: sub-device index while reading the live list, position in
    /// _DeviceList while deleting, and remaining steps while waiting for the reset.
    /// </summary>
    private int _iCounter = 0;
    /// <summary>
    /// Created on the first repeated poll of DeviceResetWaitDuration and disposed when that state
    /// ends.
    /// </summary>
    private Timer _waitTimer = null;
    /// <summary>
    /// Stored list deserialized by GetBackupList; stays null when the stored XML string is empty.
    /// </summary>
    private InstrumentItemList _InstrumentList = null;
    /// <summary>
    /// First holds every sub device read from the live list, then FilterDeviceListObsoletes
    /// replaces it with only the devices to delete.
    /// </summary>
    private ArrayList _DeviceList = null;
    /// <summary>
    /// Entries read back after a failed probe; WriteShadowErrorList stores them as XML.
    /// </summary>
    private ShadowItemListExtend _ErrorList = null;
    /// <summary>
    /// Next position in _InstrumentList.InstrumentItems to handle; skipped entries advance it too.
    /// </summary>
    private int _CurrentIndex = 0;
    /// <summary>
    /// Sub-device index sent to the device; starts at 1 and advances only for entries actually
    /// written or read back, so skipped items leave no gaps in the index.
    /// </summary>
    private int _Command145Index = 0;
    /// <summary>
    /// Created when the reset is accepted; used only to look up the file update bit of status 1.
    /// </summary>
    private CLabel _Label;
    #endregion
    #region constructor...
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="attrid"></param>
    /// <param name="db"></param>
    /// <param name="progress"></param>
    /// <param name="callBack"></param>
    public CMethodWriteShadowList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
      : base(attrid, db, progress, callBack, _AllowedStateChanges)
    {
    }
    #endregion
    #region protected methods overrides...

    /// <summary>
    /// Start write new shadow list. 
    /// </summary>
    protected override void Handle_Start()
    {
      RunNewState(MethodState.ActivateShadowListStart);
    }

    /// <summary>
    /// Execute current state. 
    /// </summary>
    /// <returns></returns>
    protected override bool Handle_ExecuteState()
    {
      // Only Idle and unknown states report false, so the caller can tell the state was not
      // handled.
      bool bStateHandled = true; // state handled

      MethodState state = (MethodState)State;

      switch(state)
      {
        case MethodState.Idle: // state is idle
          bStateHandled = false;
          break;

        // Positions are reset and an empty error list is written, so an error list stored by an
        // earlier run is replaced before anything is sent.
        case MethodState.ActivateShadowListStart: // shadow list is written
          _CurrentIndex = 0;
          _Command145Index = 1;
          _ErrorList = new ShadowItemListExtend();
          WriteShadowErrorList();

          // The download variant asks no question and goes on only when engineering mode is not
          // the disabled value; every other variant needs the user to confirm.
          if (ThisMethodIs(enumTLO.method_write_shadow_list_download))
          { // start Upload Shadow List
            // The disabled value is also passed as the fallback, so a missing setting ends the
            // method as if engineering mode were disabled.
            uint engineerMode = GetValueUInt(
              Types.eOnOfflineIdx.Offline,
              enumTLO.var_engineering_mode,
              (uint)Db.GetValue(enumTLO.en_engineering_mode_disabled));

            if ((int)engineerMode == Db.GetValue(enumTLO.en_engineering_mode_disabled))
            {
              RunNewState(MethodState.Final);
              break;
            }
            // engineering mode active, no confirm necessary
          }
          else if (!UserQuery("Applying the instrument list will take some time. Do you want to apply the new list?|de|Das Anwenden der Instrumentenliste dauert einige Zeit. Möchten Sie die neue Liste anwenden?|jp|デバイスリストの適用には少し時間がかかります。新しいリストを適用することを望みますか。")) // question not confirmed 
          {
            RunNewState(MethodState.Final);
            break;
          }
          // If the stored XML string is empty, _InstrumentList is null after this call.
          GetBackupList();
          if (_InstrumentList == null)
          { // no list stored: nothing to write, the method ends with status error
            MethodExecStatus = Types.eMethodExecStatus.Error;
            RunNewState(MethodState.Final);
            break;
          }
          // A list that fails InstrumentListCheck is never sent; the method ends before any device
          // transaction.
          if (!InstrumentListCheck(_InstrumentList))
          {
            UserMessage("Can't write Shadow List with errors into the device. The process will be aborted|de|Fehlerhafte Shadowlist kann nicht in das Gerät geschrieben werden. Der Vorgang wird abgebrochen|jp|エラーがあるシャドーリストを、デバイスへ書き込むことができません。プロセスは中断されるでしょう。");
            RunNewState(MethodState.Final);
            break;
          }

          Progress.Start("Reading live list. Please wait...|de|Lese die Live List. Bitte warten …|jp|ライブリストの読み込み中です。 お待ちください…。");
          Progress.RangeStart(255);

          // Reading starts at sub-device index 0; the state is changed before the read is queued,
          // so its reply is handled by WaitSubDeviceEntry, which asks for the next index.
          _iCounter = 0;
          SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_index, _iCounter);
          _DeviceList = new ArrayList();
          ChangeState(MethodState.WaitSubDeviceEntry);
          AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_modbus_base_address), null, false);

          break; // shadow list is being written

        case MethodState.WaitSubDeviceEntry:
          // Reads the live list one sub device per reply. Response code 2 marks the end: e.g. with
          // devices at indices 0, 1 and 2, the read of index 3 returns 2 and _DeviceList holds
          // three items.
          if (!ComSuccess)
          {
            RunNewState(MethodState.DeviceResetFin);
          }
          else if(ResponseCode ==2)
          {
            Progress.Stop();

            // The live list is reduced to the devices to delete before any entry is written.
            FilterDeviceListObsoletes();

            if (_DeviceList.Count > 0)
            {
              Progress.Start("Remove outdated devices from gateway.|de|Entfernen Sie veraltete Geräte vom Gateway.|jp|期限切れのデバイスをゲートウエイから削除");
              Progress.RangeStart(0, _DeviceList.Count, 255);

              _iCounter = 0;
              ChangeState(MethodState.ActivateShadowPurgeObsoletes);
              DeleteSubDevice((InstrumentItemType)  _DeviceList[_iCounter]);
            }
            else
            {
              Progress.Start("Write new shadow list to device?|de|Neue Shadowlist in das Gerät schreiben?|jp|新しいシャドーリストをデバイスへ書き込みますか。");
              ChangeState(MethodState.ActivateShadowListWaitResponse);
              // With nothing to delete, the method goes straight to the reset action write that
              // ActivateShadowPurgeObsoletes also ends with.
              AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_reset_action), (byte)5, true);
            }
          }
          else
          {
            // CreateInstrumentItem reads the values of the reply just received and takes _iCounter
            // as the item index, so it has to run before the increment.
            _DeviceList.Add(CreateInstrumentItem());
            _iCounter++;
            Progress.RangeStep();

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_index, _iCounter);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_modbus_base_address), null, false);
          }
          break;

        case MethodState.ActivateShadowPurgeObsoletes:
          // Deletes go one per reply. Response codes 2 and 16 still count as done for that device
          // and move on; only other failures jump to DeviceResetFin.
          if(!ComSuccess && ResponseCode != 2 && ResponseCode != 16)
          {
            RunNewState(MethodState.DeviceResetFin);
          }
          else
          {
            Progress.RangeStep();
            // The stored message of an accepted response code is dropped before the next
            // transaction.
            Db.CurrentResponseCodeMessage = null; 
            if (++_iCounter < _DeviceList.Count)
            {
              DeleteSubDevice((InstrumentItemType)_DeviceList[_iCounter]);
            }
            else
            {
              Progress.Start("Write new shadow list to device?|de|Neue Shadowlist in das Gerät schreiben?|jp|新しいシャドーリストをデバイスへ書き込みますか。");
              ChangeState(MethodState.ActivateShadowListWaitResponse);
              AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_reset_action), (byte)5, true);
            }
          }
          break;

        case MethodState.ActivateShadowListWaitResponse:
          // Response code 30 is accepted the same as success.
          if (!ComSuccess && ResponseCode != 30)
          { 
            UserMessage("An error occured during Write Shadow List. The process will be aborted|de|Beim Schreiben der Shadowlist ist ein Fehler aufgetreten. Der Vorgang wird abgebrochen|jp|シャドーリスト書き込み中にエラーが発生しました。プロセスは中断されるでしょう。");
            RunNewState(MethodState.DeviceResetFin);
          }
          else
          {
            Db.CurrentResponseCodeMessage = null;
            RunNewState(MethodState.ActivateShadowListWrite);
          }
          break;

        case MethodState.ActivateShadowListWrite:
          // Runs once per reply: each pass writes at most one entry, and its reply brings the
          // method back here until the list is used up.
          if (!ComSuccess)
          {
            UserMessage("An error occured during Write Shadow List entries. The process will be aborted|de|Beim Schreiben von Shadowlist-Einträgen ist ein Fehler aufgetreten. Der Vorgang wird abgebrochen|jp|シャドーリスト エントリの書き込み中にエラーが発生しました。プロセスは中断されるでしょう。");

            RunNewState(MethodState.DeviceResetFin);
          }
          else
          {
            if (_InstrumentList == null || _CurrentIndex >= _InstrumentList.InstrumentItems.Length)
            { // all items are written
              // Once every entry is handled, reset action 8 is written and its reply is checked in
              // ProbeShadowListWaitResponse.
              ChangeState(MethodState.ProbeShadowListWaitResponse);
              AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_reset_action), (byte)8, true);
            }
            else
            {	// write next item
              InstrumentItemType item = _InstrumentList.InstrumentItems[_CurrentIndex];
              // Entries with IOCard 251 or 0 are not written. The break below only leaves this
              // loop; the check after it then sees the skipped entry and writes nothing. E.g.
              // cards [251, 5, 251, 7] give index 1 for card 5, index 2 for card 7, then the
              // probe.
              while (item.IOCard == 251 || item.IOCard == 0)
              {
                _CurrentIndex++;
                if (_CurrentIndex >= _InstrumentList.InstrumentItems.Length)
                { // all items are wrriten
                  ChangeState(MethodState.ProbeShadowListWaitResponse);
                  AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_reset_action), (byte)8, true);
                  break;
                }
                item = _InstrumentList.InstrumentItems[_CurrentIndex];
              }

              if (item.IOCard != 251 && item.IOCard != 0)
              {
                // The entry goes to index _Command145Index; manufacturer and command revision are
                // sent as 0 and the MAC address as eight zero bytes.
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_index, _Command145Index);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_iocard, item.IOCard);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_channel, item.Channel);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_manufacturer, 0);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_devicetype, item.ExpandedDeviceTypeCode);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_deviceid, item.DeviceId);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_commandrevision, 0);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_longtag, item.LongTag);
                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_mac_address, new byte[8]);
                // Both positions advance before the write is queued, so the reply continues with
                // the following entry.
                _CurrentIndex++;
                _Command145Index++;
                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_mac_address), null, true);
              }
            }
          }
          break;

        case MethodState.ProbeShadowListWaitResponse: // wait for response from write probe
          if (!ComSuccess)
          {// probe failed
            // On failure the entries are read back from index 1 into a fresh error list, one per
            // reply.
            ChangeState(MethodState.ReadErrorShadowList);
            _ErrorList = new ShadowItemListExtend();
            _Command145Index = 1;// first entry = local device = sub device index 0
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_index, _Command145Index);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_mac_address), null, false);
          }
          else
          {
            // On success, reset action 2 is written and its reply decides between the reset wait
            // and the abort message.
            ChangeState(MethodState.DeviceResetWaitResponse);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_reset_action, 2);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_reset_action), null, true); // activate new shadow list
          }
          break;

        case MethodState.DeviceResetWaitResponse: //wait for response from device reset
          if (!ComSuccess)
          { // method Activate failed
            UserMessage("An Error occured during Activation of Backup Instrument List. The Backup Instrument List was load successfully into the Device, but could not be activated. Please restart the Gateway to activate the Backup instrument List. The process will be aborted.|de|Beim Aktivieren der Backup-Instrumentliste ist ein Fehler aufgetreten. Die Liste wurde erfolgreich in das Gerät geladen, konnte aber nicht aktiviert werden. Bitte starten Sie das Gateway neu, um die Backup-Instrumentliste zu aktivieren. Der Vorgang wird abgebrochen.|jp|バックアップデバイスリストのアクティブ化中にエラーが発生しました。 バックアップデバイスリストはデバイスへと成功裏にロードされましたが、アクティブ化することができませんでした。バックアップデバイスリストをアクティブ化するために、ゲートウェイを再始動してください。プロセスは中断されるでしょう。");
            RunNewState(MethodState.DeviceResetFin);
          }
          else // response to device reset
          {
            Progress.Start("Reset instrument list succeeded. Please wait...|de|Rücksetzen der Instrumentliste erfolgreich durchgeführt. Bitte warten …|jp|デバイスリストのリセットが成功しました。 お待ちください・・・。");
            _Label = new CLabel();
            // _iCounter becomes the countdown for polling status 1 while the device resets.
            _iCounter = _ciResetDuration;
            Progress.RangeStart(0, 100, _iCounter);
            ChangeState(MethodState.DeviceResetWaitDuration);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_1), null, false);
          }
          break;

        case MethodState.DeviceResetWaitDuration:
          // Each pass decrements the countdown only while the device is online. Polling goes on
          // while the counter stays above 0 and the file update bit of status 1 is set; offline, a
          // clear bit or a counter of 0 ends the wait. E.g. starting from 300, the 300th pass
          // brings the counter to 0 and ends even if the bit is still set.
          Progress.RangeStep();
          if (  (Db.ConnectionStatus == enumSDKConnectionState.enumSDKConnectionState_ONLINE))
          {
            if (--_iCounter > 0 && ((long)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_device_specific_status_1, 0xff) & _Label.GetValue(enumTLO.en_device_specific_status_1_file_update)) != 0)
            {
              ChangeState(MethodState.DeviceResetWaitDuration);
              // The timer is created once and then calls OnResetWait every _ciOneSecond until it
              // is disposed below.
              if (_waitTimer == null)
              {
                _waitTimer = new Timer(OnResetWait, null, _ciOneSecond, _ciOneSecond);
              }
              AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_1), null, false, false);
              break;
            }
          }

          // The timer is stopped and disposed before moving on, so no later tick runs this state
          // again.
          if (_waitTimer != null)
          {
            _waitTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _waitTimer.Dispose();
            _waitTimer = null;
          }
          RunNewState(MethodState.DeviceResetFin);
          break;

        case MethodState.ReadErrorShadowList:
          // Reads entries from index 1 upward until response code 2 or a failure, then stores the
          // collected list and marks the method as failed.
          if (ResponseCode == 2 || !ComSuccess)
          {
            WriteShadowErrorList();
            MethodExecStatus = Types.eMethodExecStatus.Error;
            RunNewState(MethodState.DeviceResetFin);
          }
          else
          {
            Progress.RangeStep();

            // add current device to Shadow Device List
            _ErrorList.AddDevice(CreateShadowItem());

            // get next device
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_index, ++_Command145Index);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_mac_address), null, false);
          }
          break;

        case MethodState.DeviceResetFin:
          // Paths that reached the device, both aborts and the normal end, pass here so the
          // progress display is stopped before Final.
          Progress.Stop();
          RunNewState(MethodState.Final);
          break;

        case MethodState.Final:
          // Reports completion and returns to Idle, the only state the transition table allows
          // after Final.
          MethodExecutionFinished();
          ChangeState(MethodState.Idle);
          break;

        default:
          bStateHandled = false;
          break;      
      }
      return bStateHandled;
    }

    private void DeleteSubDevice(InstrumentItemType device)
    {
      // Deletes one sub device by its long address: a 5-byte value with the type code in the first
      // 2 bytes and the device id in the next 3. The reply is handled by
      // ActivateShadowPurgeObsoletes.
      byte[] value = new byte[5];
      CAttrVarValue.ConvertIntToByteArray((ulong)device.ExpandedDeviceTypeCode, 2).CopyTo(value, 0);
      CAttrVarValue.ConvertIntToByteArray((ulong)device.DeviceId, 3).CopyTo(value, 2);
      AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_delete_longaddress), value, true);
    }


    private void FilterDeviceListObsoletes()
    {
      // remove all inactive devices from DeviceList
      for (int i=0; i<_DeviceList.Count; ++i)
      {
        InstrumentItemType device = (InstrumentItemType)_DeviceList[i];
        if((device.CommunicationStatus & _cuiStateMoteOffline) != _cuiStateMoteOffline)
        {
          // RemoveAt shifts later items down, so i is decremented to test the item that moved into
          // slot i.
          _DeviceList.RemoveAt(i);
          --i;
        }
      }

      // put remaning devices into hashtable
      Hashtable existingDevices = new Hashtable();
      // Only the first device with a given key is kept.
      foreach (InstrumentItemType device in _DeviceList)
      {
        string key = DeviceKey(device);
        if(!existingDevices.ContainsKey(key))
        {
          existingDevices.Add(key, device);
        }
      }

      // remove all devices from hashtable that will be shadowed
      foreach (InstrumentItemType device in  _InstrumentList.InstrumentItems)
      {
        string key = DeviceKey(device);
        if(existingDevices.ContainsKey(key))
        {
          existingDevices.Remove(key);
        }
      }

      // create device list with all sub devices that are no longer active and will be shadowed
      _DeviceList = new ArrayList();
      // Hashtable.Values has no defined order, so devices may be deleted in a different order than
      // they were read.
      foreach (InstrumentItemType device in existingDevices.Values)
      {
        _DeviceList.Add(device);
      }
    }

    
    private string DeviceKey(InstrumentItemType device)
    {
      // Joins type code, device id and long tag as plain text, e.g. type 12, id 345 and tag "FT1"
      // give "12345FT1".
      return device.ExpandedDeviceTypeCode.ToString() + device.DeviceId.ToString() + device.LongTag;
    }


    private InstrumentItemType CreateInstrumentItem()
    {
      // Builds an item from the values of the sub device reply just received, indexed by
      // _iCounter. For IOCard values other than 251 the channel also carries status bits: a read
      // channel of 0x07 gives CommunicationStatus 0x06 and Channel 1.
      InstrumentItemType instrumentItem = new InstrumentItemType();

      instrumentItem.Index = _iCounter;
      instrumentItem.IOCard = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_iocard, 0x00000000);
      instrumentItem.Channel = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_channel, 0x00000000);
      instrumentItem.ManufacturerId = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_manufacturer, 0x00000000);
      instrumentItem.ExpandedDeviceTypeCode = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_devicetype, 0x00000000);
      instrumentItem.DeviceId = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_deviceid, 0x00000000);
      instrumentItem.UniversalCommandRevisionLevel = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_commandrevision, 0x00000000);
      instrumentItem.LongTag = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_longtag, string.Empty);
      instrumentItem.StartingModbusRegister = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_modbus_base_address, 0x00000000);

      // set CommunicationStatus from Channel for local devices
      if (instrumentItem.IOCard != 251)
      {
        instrumentItem.CommunicationStatus = (uint)instrumentItem.Channel & 0x7e; // Communication status from Channel
        instrumentItem.Channel &= 1; // Reset communication status from Channel
      }
      return instrumentItem;
    }

    internal static bool InstrumentListCheck(InstrumentItemList itemList)
    {
      // Returns false if an entry has IOCard 0, if a type code and device id both 0 come with an
      // empty or repeated trimmed tag, or if an entry on channel 1 has an IOCard with no channel 0
      // entry anywhere in the list. E.g. card 3 on channel 1 passes only if some entry has card 3
      // on channel 0. An empty list returns true.
      bool result = true;

      Hashtable listLongTag = new Hashtable();
      Hashtable listDeviceAddress = new Hashtable();
      Hashtable listAddress = new Hashtable();
      Hashtable listIOCard = new Hashtable();

      // collect list
      int line = 0;
      foreach (InstrumentItemType item in itemList.InstrumentItems)
      {
        line++;

        string tag = string.Empty;
        if (item.LongTag != null)
        {
          tag = item.LongTag.Trim();
        }

        // Ten hex digits, four for the type code and six for the id, e.g. 0x1A2B and 0xFF give
        // "1A2B0000FF".
        string fullAddress = item.ExpandedDeviceTypeCode.ToString("X4") + item.DeviceId.ToString("X6");

        if (item.IOCard == 0)
        {// no slot or gateway defined
          result = false;
          break;
        }

        // check IOCards...
        if (item.Channel == 0)
        {
          if (listIOCard.Contains(item.IOCard))
          {
            ArrayList lines = listIOCard[item.IOCard] as ArrayList;
            lines.Add(line);
          }
          else
          {
            ArrayList lines = new ArrayList();
            lines.Add(line);
            listIOCard.Add(item.IOCard, lines);
          }
        }

        if ((fullAddress) == "0000000000")
        {// short address
          if (tag == string.Empty)
          {// no tag
            result = false; // found an empty tag
            break;
          }
          if (listAddress.Contains(tag))
          {// tag already registered
            ArrayList lines = listAddress[tag] as ArrayList;
            if (lines.Count == 1)
            {// tag already registered
              result = false; // tag already registered
              break;
            }
            lines.Add(line);
            result = false; // tag already registered
            break;
          }
          else
          {// new short address - register
            ArrayList lines = new ArrayList();
            lines.Add(line);
            listAddress.Add(tag, lines);
          }
        }
        else
        {// long address - check if unique
          // address registered ?
          if (listDeviceAddress.Contains(fullAddress))
          {
            ArrayList lines = listDeviceAddress[fullAddress] as ArrayList;
            lines.Add(line);
          }
          else
          {
            ArrayList lines = new ArrayList();
            lines.Add(line);
            listDeviceAddress.Add(fullAddress, lines);
          }

          // tag registered ?
          if (listLongTag.Contains(tag))
          {
            ArrayList lines = listLongTag[tag] as ArrayList;
            lines.Add(line);
          }
          else
          {
            ArrayList lines = new ArrayList();
            lines.Add(line);
            listLongTag.Add(tag, lines);
          }
        }
      }

      // check dependencies on collected data
      line = 0;
      foreach (InstrumentItemType item in itemList.InstrumentItems)
      {
        line++;

        // Channel 0 entries were collected in the first pass, so this pass can check every channel
        // 1 entry against the whole list.
        if (item.Channel == 1 && item.IOCard != 0)
        {
          if (!listIOCard.Contains(item.IOCard))
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    private void GetBackupList()
    {
      // Reads the stored list from the online var_instrument_item_list string and deserializes it;
      // an empty string leaves _InstrumentList null. The download variant first calls CopyToOnline
      // for that variable.
      _CurrentIndex = 0;
      _InstrumentList = null;

      // get Online shadow list and read XML
      if (ThisMethodIs(enumTLO.method_write_shadow_list_download))
      {
        CopyToOnline(enumTLO.var_instrument_item_list);
      }
      string xmlList = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, "");
      if (xmlList != "")
      { // create serializer & memory stream - access xml. Read from backup instrument list file
        XmlSerializer serializer = new XmlSerializer(typeof(InstrumentItemList));
        XmlTextReader instrumentItemListXmlReader = new XmlTextReader(new StringReader(xmlList));
        // A null resolver keeps the reader from resolving external resources named in the XML.
        instrumentItemListXmlReader.XmlResolver = null;
        _InstrumentList = (InstrumentItemList)serializer.Deserialize(instrumentItemListXmlReader);
      }
    }

    private ShadowItemType CreateShadowItem()
    {
      // Builds an error list entry from the sub device reply just read; the MAC address bytes are
      // reversed before BitConverter turns them into a 64-bit value.
      ShadowItemType shadowItem = new ShadowItemType();

      shadowItem.Index = _CurrentIndex;
      shadowItem.IOCard = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_iocard, 0x00000000);
      shadowItem.Channel = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_channel, 0x00000000);
      shadowItem.ExpandedDeviceTypeCode = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_devicetype, 0x00000000);
      shadowItem.DeviceId = (int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_deviceid, 0x00000000);
      shadowItem.LongTag = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_longtag, string.Empty);
      shadowItem.MacAddress = System.BitConverter.ToUInt64(CAttrVarValue.RevertByteArray(GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_mac_address)),0);

      return shadowItem;
    }

    private void WriteShadowErrorList()
    {
      // Serializes _ErrorList after UpdateDeviceList into the offline var_shadow_item_list; with
      // no entries an empty string is stored, which clears an earlier result.
      string xmlString = string.Empty;
      _ErrorList.UpdateDeviceList();
      if (_ErrorList._List.ShadowItems.Length > 0)
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ShadowItemList));
        StringWriter write = new StringWriter();
        XmlWriter writer = new XmlTextWriter(write);
        serializer.Serialize(writer, _ErrorList._List);
        xmlString = write.ToString();
      }
      SetMenuItemValue(Types.eOnOfflineIdx.Offline, enumTLO.var_shadow_item_list, xmlString);
    }

    #endregion
    #region private methods...
    /// <summary>
    /// OnResetWait
    /// </summary>
    /// <param name="sender">Object</param>
    private void OnResetWait(object sender)
    {
      // Timer callback, run on a thread pool thread: it runs the current state only while still in
      // DeviceResetWaitDuration, and if that state reports not handled it marks the method as
      // failed and finishes it.
      if (   State.CompareTo(MethodState.DeviceResetWaitDuration) == 0 
          && !ExecuteState())
      {
        MethodExecStatus = Types.eMethodExecStatus.Error;
        MethodExecutionFinished();
      }
    }
    #endregion
  }
}
