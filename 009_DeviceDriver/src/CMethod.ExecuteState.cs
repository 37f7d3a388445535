/*
 * Implements the device methods of CMethod as one state machine in which ExecuteState runs the
 * case for the current _enState. Most cases record the follow-up state with ChangeState and then
 * queue a device read or write, through AddMethodTransaction or directly on _db with OnTransaction
 * as the callback. The recorded state then examines the outcome through _bComSuccess and
 * _byResponseCode. Cases that need no device traffic move on with RunNewState, and waiting cases
 * count seconds with a System.Threading.Timer whose ticks come back to the same state. Steps of
 * one flow share fields such as _iCounter, _iCounter2, _bCopyOffline, _byControlCode,
 * _bWriteFailed and the firmware block cursor. Every flow ends in enMsFinal, which deactivates the
 * method, returns to enMsIdle and reports _eMethodExecStatus through FinalCallBack.
 */
using System;
using System.Text;
using SDKTYPELIBLib;
using Types;

namespace DeviceDriver
{
    /// <summary>
    /// Klasse für eine DDI-Methode.
    /// </summary>
    public partial class CMethod : ISDKAsyncStatus
    {
        /// <summary>
        /// Ausführung des Methoden-Status
        /// </summary>
        private void ExecuteState()
        {
            // Each case relies on fields set by an earlier step of the same flow, so a flow must
            // be entered through its start state. Entering a mid-flow state such as
            // enMsWriteBurstIndex directly would run with whatever _iCounter, _bCopyOffline or
            // _byControlCode the previous method left behind on this object.
            switch (_enState)
            {
                // Idle has no work, so a call that arrives while no method is running changes
                // nothing.
                case enumMethodState.enMsIdle:
                    break;

                #region State Machine: void OnSetBatteryTypeClick(object sender, EventArgs e)

                // Sets a new battery type. The selected code arrives in _oDeviceValue. On the
                // offline side it only goes into the cache; on the online side a write built from
                // the attribute itself is queued.
                case enumMethodState.enMsSetBatteryTypeStart:
                    {   
                        // The explicit cast unboxes _oDeviceValue, so it must hold a boxed byte; a
                        // boxed int or string would make the cast throw InvalidCastException
                        // before any other work is done.
                        byte byBatteryCode = (byte)_oDeviceValue;
                        object oBatteryType = _cBatteryTypes[byBatteryCode];

                        // On the offline side no device is involved, so storing the value
                        // completes the task and the flow ends at once without waiting for a
                        // transaction.
                        if (_Attr.OnOffline == eOnOfflineIdx.Offline)
                        {
                            ((CAttrVarValue)_Attr).ValueSetValue(_oDeviceValue);
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // The final state is recorded before the write is queued, so the
                            // write's completion through OnTransaction lands in enMsFinal and ends
                            // the method with no further checks.
                            ChangeState(enumMethodState.enMsFinal);
                            // GetWriteCmd supplies the command for this attribute. It is wrapped
                            // in a CCmdQueueItem together with the attribute, the new value and
                            // OnTransaction, and queued directly on _db instead of going through
                            // the AddMethodTransaction helper used by most other cases here.
                            CCmd cBlobCmd = ((CAttrVarValue)_Attr).GetWriteCmd();
                            _db.AddMethodTransaction(new CCmdQueueItem(_db, cBlobCmd, (CAttrVarValue)_Attr, _oDeviceValue, new Types.tSetValueCallBack(OnTransaction)));
                        }
                    }
                    break;

                #endregion

                #region State Machine: void OnBatteryChangedClick(object sender, EventArgs e)

                // Records a battery replacement. Both transactions are queued only after the user
                // confirms, and no device result is inspected afterwards.
                case enumMethodState.enMsBatteryChangedStart:
                    {
                        
                        // Prompt texts here and in the rest of the switch hold several languages
                        // in one string. The first segment is the default text, and each further
                        // language follows a marker such as |de|.
                        if (!UserQuery("Confirm battery was replaced"
                            + "|de|Bitte bestätigen Sie den Batteriewechsel."
                            + "|fr|Confirmer le remplacement de la pile"
                            + "|es|Confirmar la sustitución de la batería"
                            + "|it|Confermare che la batteria è stata sostituita"
                            + "|jp|バッテリーが交換されたことを確認してください。"
                            ))
                        {
                            // Declining ends the method without any device traffic; the return
                            // skips the transactions below.
                            RunNewState(enumMethodState.enMsFinal);
                            return;
                        }

                        // The next state is already final, so the results of the two queued
                        // transactions are not examined one by one; the method simply finishes
                        // after them.
                        ChangeState(enumMethodState.enMsFinal);

                        // Convert.ToByte(true) yields 1, so the battery-changed flag is written as
                        // byte 1. Throughout this switch a value together with true marks a write,
                        // while null together with false marks a read; this write passes one more
                        // false flag than the country code write further down.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_battery_changed),
                            (object)Convert.ToByte(true), true, false);
                        // Reading the last battery change time back after the flag write lets the
                        // cache show the value that the device now reports.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_last_time_battery_change),
                            null, false);
                    }
                    break;

                #endregion

                #region State Machine: void OnCheckPowerSupplyMatch(object sender, EventArgs e)

                // Starts the power supply check by reading the device's power supply mode; the
                // comparison with the configured value happens in enMsPowerSupplyRead once this
                // read completes.
                case enumMethodState.enMsPowerSupplyMatchStart:
                    // The read's outcome, failed or not, is handled in enMsPowerSupplyRead, which
                    // also copes with a failed read.
                    ChangeState(enumMethodState.enMsPowerSupplyRead);
                    AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_power_supply_mode),
                        null, false);
                    break;

                // Compares the power supply mode reported by the device with the value held in the
                // offline configuration and warns the user on a mismatch; an undefined value on
                // either side never counts as a mismatch.
                case enumMethodState.enMsPowerSupplyRead:
                    {
                        // Both locals start as enumeration constants. modeBattery is then reused
                        // to hold the device reading, but only if the read succeeded; otherwise it
                        // keeps the battery constant as the assumed device mode.
                        int modeUndef = _db.GetValue(enumTLO.en_power_supply_mode_undefined);
                        int modeBattery = _db.GetValue(enumTLO.en_power_supply_mode_battery);

                        // A read counts only when it succeeded and returned response code 0. Any
                        // other outcome leaves modeBattery at the battery constant, so the offline
                        // value is then compared against battery mode.
                        if (_bComSuccess && _byResponseCode == 0)
                        {
                            // The online enumeration value is masked with the OR of the undefined,
                            // mains and battery constants, so bits outside these three modes drop
                            // out. If the device reports the mains bit plus an unrelated bit, only
                            // the mains bit survives and takes part in the comparison.
                            modeBattery = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                            _db.GetTLOId(enumTLO.var_power_supply_mode_enum)) as CAttrVarValueEnum2).GetValue()
                                            & (modeUndef | _db.GetValue(enumTLO.en_power_supply_mode_mains_powered) | modeBattery);
                        }

                        // The offline cache holds the configured mode, so it is read without
                        // device traffic; the as-cast expects a two-byte enumeration attribute.
                        int modeOffline = (_db.GetAttrVarValue(eOnOfflineIdx.Offline,
                                        _db.GetTLOId(enumTLO.var_power_supply_mode_enum)) as CAttrVarValueEnum2).GetValue();

                        // The response-code message is suppressed whether or not the read failed,
                        // because a failed read is already handled above by falling back to the
                        // battery constant.
                        SuppressResponseCodeMessage();

                        // A warning appears only when both values are defined and differ. For
                        // example an offline battery setting against a device reporting mains
                        // warns, while an undefined value on either side stays silent.
                        if (modeOffline != modeBattery && modeOffline != modeUndef && modeBattery != modeUndef)
                        {
                            UserConfirm("Downloaded Power Supply Mode match fails|de|Konfigurierter Energieversorgungsmodus stimmt nicht mit aktueller Gerätehardware überein|fr|Echec de correspondance mode d'alimentation téléchargé|es|No es correcta la coincidencia del modo de alimentación descargado|it|Corrispondenza della modalità di alimentazione scaricata non riuscita|jp|ダウンロードされた電力供給モードは、デバイスにマッチしません。");
                        }

                        // The mismatch is only reported to the user; nothing is written, and both
                        // outcomes end the method the same way.
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion

                #region State Machine: void OnSetCountryCodeClick(object sender, EventArgs e)

                // Stores a new country code. One specific code additionally sets the SI-units-only
                // variable and, if the radio power handling allows it, radio power; on the online
                // side the changes are then written to the device.
                case enumMethodState.enMsSetCountryCodeStart:
                    {
                        // Holds the radio power value chosen below; it is written to the device
                        // only when needToSetRadioPower becomes true.
                        byte byReturnCode = 0;
                        // Becomes true only when the special code matched and the handling check
                        // of the radio power variable allowed the change.
                        bool needToSetRadioPower = false;

                        // The value is trimmed of NUL and space padding and upper-cased before
                        // comparing, so a fixed-length value such as "19024" followed by NUL
                        // characters still matches.
                        if (_oDeviceValue.ToString().Trim('\0', ' ').ToUpper().CompareTo("19024") == 0)
                        {
                            // For that code the SI-units-only variable is set on the same side as
                            // the attribute to its enumeration value for units limited to SI only.
                            _db.GetAttrVarValue(_Attr.OnOffline, _db.GetTLOId(enumTLO.var_si_units_only)).SetValueAndFlags((byte)_db.GetValue(enumTLO.en_si_units_only_unit_codes_limited_to_the_si_units_only));

                            // The radio power value is the enumeration constant for radio power 0,
                            // cast to a byte.
                            byReturnCode = (byte)_db.GetValue(enumTLO.en_radio_power_0);

                            // Fetches the handling attribute (attribute type 2) of the radio power
                            // variable. Bit 0x2 of its value decides whether radio power is
                            // changed at all; when that attribute is absent the radio power change
                            // is skipped.
                            CAttrVarHandling attrCc = _db.GetAttr(CDataBase.TLOAttrTypeId2AttrId(_db.GetTLOId(enumTLO.var_radio_power), 2), _Attr.OnOffline) as CAttrVarHandling;
                            if (attrCc != null
                                && ((uint)attrCc.GetValue() & 0x00000002) != 0)
                            {
                                // The cache is updated first, so the cached value already matches
                                // the radio power transaction queued below on the online side.
                                _db.GetAttrVarValue(_Attr.OnOffline, _db.GetTLOId(enumTLO.var_radio_power)).SetValueAndFlags(byReturnCode);
                                needToSetRadioPower = true;
                            }
                        }

                        // The country code itself is stored in the cache in every case, after the
                        // optional SI-units and radio power changes.
                        _db.GetAttrVarValue(_Attr.OnOffline, _db.GetTLOId(enumTLO.var_country_code)).SetValueAndFlags(_oDeviceValue);

                        // On the offline side nothing is sent, so the cache updates above are the
                        // whole effect of the method.
                        if (_Attr.OnOffline == eOnOfflineIdx.Offline)
                        {
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // Both writes are queued with the final state recorded, so the method
                            // ends after them without checking their results.
                            ChangeState(enumMethodState.enMsFinal);

                            // When needed, radio power is queued before the country code, so the
                            // device receives the power value first.
                            if (needToSetRadioPower)
                            {
                                // The radio power write carries an extra false flag, like the
                                // battery flag write, unlike the country code write below.
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_radio_power),
                                    (object)byReturnCode, true, false);
                            }
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_country_code),
                                _oDeviceValue, true);
                        }
                    }
                    break;

                #endregion

                #region State Machine: void OnDontWriteToDeviceClick(object sender, EventArgs e)

                // Stores an edited value in the cache only, with no device transaction. A join
                // shed time typed in as text is converted to a time value first.
                case enumMethodState.enMsDontWriteToDevice:
                    {
                        // Starts as true, so every value other than join shed time text passes
                        // straight through to the cache.
                        bool bCheckSucceded = true;

                        // Only the join shed time attribute given as a string is converted; the
                        // same attribute given in any other form is stored unchanged.
                        if (_Attr.AttrId == _iAttrId_join_shed_time
                            && _oDeviceValue is string)
                        {
                            // TimeSpan.Parse throws FormatException or OverflowException on text
                            // it cannot read, which the catch below turns into a skipped update.
                            try
                            {
                                // For example "00:01:30" parses to 90 seconds, which is 900000000
                                // ticks; TicksToTimeValue turns those ticks into the attribute's
                                // time value form before it is stored.
                                _oDeviceValue = CAttrVarValueTimeValue4.TicksToTimeValue(
                                    TimeSpan.Parse(_oDeviceValue.ToString()).Ticks);
                            }
                            catch
                            {
                                // Unreadable text leaves the cache untouched, and no message is
                                // shown to the user.
                                bCheckSucceded = false;
                            }
                        }

                        // The attribute is looked up again in _db by id and side and cast to
                        // CAttrVarValue before its value and flags are set.
                        if (bCheckSucceded)
                        {
                            (_db.GetAttr(_Attr.AttrId, _Attr.OnOffline) as CAttrVarValue).SetValueAndFlags(_oDeviceValue);
                        }

                        // No transaction was queued, so the flow ends at once.
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion

                #region State Machine: void OnDTMBurstSaveToDeviceClick(object sender, EventArgs e) etc.

                // Burst 0 on device (0...9)
                case enumMethodState.enMsWriteBurst0Start:
                    // Each burst start state picks one of the ten burst slots through _iCounter
                    // and clears _bCopyOffline, so the edit variables on the attribute's side are
                    // the source. All ten start states then continue in enMsWriteBurstIndex.
                    _iCounter = 0;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                // Slots 1 to 9 repeat the same two assignments, each with its own index.
                case enumMethodState.enMsWriteBurst1Start:
                    _iCounter = 1;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst2Start:
                    _iCounter = 2;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst3Start:
                    _iCounter = 3;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst4Start:
                    _iCounter = 4;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst5Start:
                    _iCounter = 5;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst6Start:
                    _iCounter = 6;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst7Start:
                    _iCounter = 7;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst8Start:
                    _iCounter = 8;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteBurst9Start:
                    _iCounter = 9;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;

                // Burst 0 offline (0...9)
                case enumMethodState.enMsWriteOfflineBurst0Start:
                    // The offline variants set _bCopyOffline. enMsWriteBurstIndex then takes the
                    // control code from the offline configuration instead of the edit variable,
                    // and some user messages later in the flow are skipped for such copies.
                    _iCounter = 0;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst1Start:
                    _iCounter = 1;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst2Start:
                    _iCounter = 2;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst3Start:
                    _iCounter = 3;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst4Start:
                    _iCounter = 4;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst5Start:
                    _iCounter = 5;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst6Start:
                    _iCounter = 6;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst7Start:
                    _iCounter = 7;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst8Start:
                    _iCounter = 8;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;
                case enumMethodState.enMsWriteOfflineBurst9Start:
                    _iCounter = 9;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteBurstIndex);
                    break;

                // Burst <index> on device or offline (0...9)
                case enumMethodState.enMsWriteBurstIndex:
                    {
                        // Writing a burst slot always starts by switching that slot's burst mode
                        // off on the device. The wanted control code is kept in _byControlCode and
                        // written back only in WaitCmd104, after all other burst parameters were
                        // sent.
                        CAttrVarValue cAttrVarValueCC = null;
                        // For an offline copy the control code comes from the slot's offline burst
                        // control code variable.
                        if (_bCopyOffline)
                        {
                            cAttrVarValueCC = _db.GetAttrVarValue(eOnOfflineIdx.Offline,
                                _db.GetTLOId(enumTLO.var_burst_mode_control_code, _iCounter)) as CAttrVarValue;
                            // The as-cast expects a one-byte enumeration attribute; any other type
                            // would yield null and GetValue would throw.
                            _byControlCode = (cAttrVarValueCC as CAttrVarValueEnum1).GetValue();
                        }
                        else
                        {
                            // Otherwise the slot's edit variable on the attribute's side supplies
                            // the wanted control code.
                            cAttrVarValueCC = _db.GetAttrVarValue(_Attr.OnOffline,
                                _db.GetTLOId(enumTLO.var_burst_mode_control_code_edit, _iCounter)) as CAttrVarValue;
                            _byControlCode = (cAttrVarValueCC as CAttrVarValueEnum1).GetValue();
                            // Only an enabling code is announced to the user, because the full
                            // sequence ends with several more writes. A control code of off needs
                            // no prompt.
                            if (_byControlCode != (byte)_db.GetValue(enumTLO.en_burst_mode_control_code_off))
                            {
                                UserConfirm("Burst mode will be enabled, this process can take a minute."
                                    + "|de|Der Burst-Modus wird aktiviert; dieser Vorgang kann einige Minuten dauern."
                                    + "|fr|Le mode salves sera activé, ce processus peut durer une minute."
                                    + "|es|Se va a activar el Burst Mode, este proceso puede llevar unos minutos."
                                    + "|it|La modalità burst sarà attivata; questa procedura può richiedere qualche minuto."
                                    + "|jp|バーストモードは有効になるでしょう、このプロセスには１分を要することがあります。"
                                    );
                            }
                        }

                        // WaitOff handles the result of this off write.
                        ChangeState(enumMethodState.enMsWriteBurstsWaitOff);
                        // The slot index passed to GetEnumDescription selects that slot's indexed
                        // control code variable, which is written with the off constant.
                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_burst_mode_control_code, _iCounter),
                                                        (object)(byte)_db.GetValue(enumTLO.en_burst_mode_control_code_off), true);
                    }
                    break;

                // After the off write, copies the slot's burst settings into the device variables
                // and starts the chain of parameter writes. The chain runs sub-device index,
                // extended command number, variable code 0, maximum period, trigger level and
                // finally the control code, each handled by the next Wait state.
                case enumMethodState.enMsWriteBurstsWaitOff:
                    {
                        // Only a failure with a response code of 128 or more ends the flow here. A
                        // rejected off write with a lower code still goes on to the parameter
                        // writes.
                        if (!_bComSuccess && _byResponseCode >= 128)
                        {
                            // Execution aborted
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // _bWriteFailed collects failures of the following steps. In
                            // WaitCmd104 it decides whether the wanted control code is written or
                            // only read back.
                            _bWriteFailed = false;

                            // copy command number value
                            CopyOE(
                                enumTLO.var_burst_extended_command_number_edit, 
                                enumTLO.var_burst_extended_command_number, 
                                new int[] { _iCounter });

                            // copy variable codes values
                            for (int i = 0; i < 8; i++)
                            {
                                // Each slot has eight device variable codes. CopyOE receives the
                                // edit variable first, the device variable second, and the indices
                                // as variable index, then slot.
                                CopyOE(
                                    enumTLO.var_burst_device_variable_code_edit, 
                                    enumTLO.var_burst_device_variable_code, 
                                    new int[] { i, _iCounter });
                            }

                            // copy period times values
                            CopyOE(
                                enumTLO.var_burst_period_edit, 
                                enumTLO.var_burst_min_period,
                                new int[] { _iCounter });

                            // Minimum and maximum period have separate sources: burst_period_edit
                            // feeds the minimum period, and burst_max_period_edit feeds the
                            // maximum period.
                            CopyOE(
                                enumTLO.var_burst_max_period_edit,
                                enumTLO.var_burst_max_period,
                                new int[] { _iCounter });

                            // copy update mode value
                            CopyOE(
                                enumTLO.var_burst_trigger_mode_code_edit,
                                enumTLO.var_burst_update_mode,
                                new int[] { _iCounter });

                            // copy trigger values
                            CopyOE(
                                enumTLO.var_burst_device_variable_class_edit,
                                enumTLO.var_burst_trigger_classification,
                                new int[] { _iCounter });

                            // The trigger units code comes from the burst units code edit
                            // variable.
                            CopyOE(
                                enumTLO.var_burst_units_code_edit,
                                enumTLO.var_burst_trigger_units_code,
                                new int[] { _iCounter });

                            // The trigger level edit value feeds the trigger level that WaitCmd103
                            // later writes from the online cache.
                            CopyOE(
                                enumTLO.var_burst_trigger_level_edit,
                                enumTLO.var_burst_trigger_level,
                                new int[] { _iCounter });

                            // copy sub device index value
                            CopyOE(
                                enumTLO.var_burst_sub_device_index_edit,
                                enumTLO.var_burst_sub_device_index,
                                new int[] { _iCounter });

                            // WaitCmd102 handles the sub-device index write. When that write is
                            // skipped below, it is entered directly by the recursive call.
                            ChangeState(enumMethodState.enMsWriteBurstsWaitCmd102);

                            // The sub-device index source follows the same choice as the control
                            // code: offline variable for copies, edit variable otherwise.
                            CAttrVarValue cAttrVarValueSA = null;
                            if (_bCopyOffline)
                            {
                                cAttrVarValueSA = _db.GetAttrVarValue(eOnOfflineIdx.Offline,
                                    _db.GetTLOId(enumTLO.var_burst_sub_device_index, _iCounter)) as CAttrVarValue;
                            }
                            else
                            {
                                cAttrVarValueSA = _db.GetAttrVarValue(_Attr.OnOffline,
                                    _db.GetTLOId(enumTLO.var_burst_sub_device_index_edit, _iCounter)) as CAttrVarValue;
                            }
                            // The as-cast expects a two-byte enumeration attribute; its ushort
                            // value is compared against _cuiDeviceIndexUndefined.
                            ushort uiSubDevIndex = (cAttrVarValueSA as CAttrVarValueEnum2).GetValue();

                            // Only a defined index is written to the device; an undefined index
                            // skips the transaction entirely.
                            if (uiSubDevIndex != _cuiDeviceIndexUndefined)
                            {
                                AddMethodTransaction(CConsts.GetEnumDescription(
                                                                enumTLO.var_burst_sub_device_index, _iCounter),
                                                                (object)uiSubDevIndex, true);
                            }
                            else
                            {
                                // Nothing is queued in this branch, so _bComSuccess is set by hand
                                // and ExecuteState is called recursively. Because the state is
                                // already WaitCmd102, that step runs at once as if the index write
                                // had succeeded; _byResponseCode still holds the off write's code,
                                // but WaitCmd102 only reads it when _bComSuccess is false.
                                _bComSuccess = true;
                                // command 1 made no sense for burst on device with undefined sub device index, so jump to next state
                                ExecuteState();
                            }
                        }
                    }
                    break;

                // Handles the result of the sub-device index write, or the shortcut taken when the
                // index is undefined, and then writes the slot's extended command number.
                case enumMethodState.enMsWriteBurstsWaitCmd102:
                    {
                        // All following checks apply only to a failed write; a successful one goes
                        // straight on to the next parameter.
                        if (!_bComSuccess)
                        {
                            // A failure here makes WaitCmd104 read the control code back instead
                            // of writing the wanted one.
                            _bWriteFailed = true;

                            // An invalid index is explained to the user only when the edit values
                            // were the source; offline copies pass on without this message.
                            if (_byResponseCode == (byte)eResponseCodes03.INVALID_SELECTION
                                && !_bCopyOffline)
                            {
                                // Suppression keeps the generic response-code message away,
                                // because the explanation below replaces it.
                                SuppressResponseCodeMessage();

                                UserConfirm("The selected Device Index is not valid"
                                    + "|de|Ausgewälter Geräteindex ist ungültig"
                                    + "|fr|L´index de l´appareil sélectionné n´est pas valide"
                                    + "|es|El index del aparato selectionado no es valido"
                                    + "|it|L'indice del dispositivo selezionato non è valido"
                                    + "|jp|選択されたデバイス インデックスは有効ではありません。"
                                    );
                            }

                            // Codes of 128 or more end the method. Lower codes continue with the
                            // next parameter, so one rejected value does not stop the rest of the
                            // slot from being sent.
                            if (_byResponseCode >= 128)
                            {
                                RunNewState(enumMethodState.enMsFinal);
                                return;
                            }
                        }

                        // WaitCmd108 handles the command number write queued below.
                        ChangeState(enumMethodState.enMsWriteBurstsWaitCmd108);

                        // The command number is read from the online cache, which CopyOE filled in
                        // WaitOff.
                        CAttrVarValue cAttrVarValueSA = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_burst_extended_command_number, _iCounter)) as CAttrVarValue;

                        // Holds the extended command number taken from whichever attribute type
                        // the variable has.
                        ushort usECN = 0;
                        // The variable may be either an unsigned two-byte integer or a two-byte
                        // enumeration, so both types are handled; any other type reaches the else
                        // branch and makes its cast null.
                        if (cAttrVarValueSA is CAttrVarValueUInt2)
                        {
                            usECN = (cAttrVarValueSA as CAttrVarValueUInt2).GetValue();

                        }
                        else
                        {
                            usECN = (cAttrVarValueSA as CAttrVarValueEnum2).GetValue();
                        }
                        // The slot index selects the indexed command number variable for the
                        // transaction.
                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_burst_extended_command_number, _iCounter),
                                                        (object)usECN, true);
                    }
                    break;

                // Handles the command number write. NOT_IMPLEMENTED only produces a warning, and
                // the flow continues with the variable code write.
                case enumMethodState.enMsWriteBurstsWaitCmd108:
                    {
                        // All failures mark _bWriteFailed, even those that only produce a warning.
                        if (!_bComSuccess)
                        {
                            _bWriteFailed = true;
                            // Codes of 128 or more end the method, as in the other parameter
                            // steps.
                            if (_byResponseCode >= 128)
                            {
                                RunNewState(enumMethodState.enMsFinal);
                                return;
                            }

                            // This warning has no offline-copy condition, so it also appears when
                            // an offline configuration is being copied.
                            if (_byResponseCode == (byte)eResponseCodes03.NOT_IMPLEMENTED)
                            {
                                // assume DD doesn't support HART command (but write it anyway)
                                UserConfirm("Writing the burst command failed. " +
                                    "Be aware that connected HART field device supports this HART command." +
                                    "|de|Schreiben des Burst-Befehls fehlgeschlagen. " +
                                    "Achten Sie darauf, dass das angeschlossene HART-Feldgerät diesen HART-Befehl unterstützt." +
                                    "|fr|Echec d'écriture de la commande \"burst\". " +
                                    "Vérifier que l'appareil de terrain HART connecté supporte cette commande HART." +
                                    "|es|Ha fallado el comando burst. " +
                                    "Tenga en cuenta que el equipo de campo HART conectado debe ser compatible con este comando HART." +
                                    "|it|Scrittura del comando burst non riuscita. " +
                                    "Assicurarsi che il dispositivo da campo HART collegato supporti questo comando HART." +
                                    "|jp|バースト コマンドの書き込みに失敗しました。 " +
                                    "接続されたHARTフィールド デバイスがこのHARTコマンドをサポートすることを知っていてください。"
                                    );
                            }
                        }

                        // WaitCmd107 handles the variable code write queued below.
                        ChangeState(enumMethodState.enMsWriteBurstsWaitCmd107);

                        // The transaction addresses device variable code 0 of the slot, with its
                        // value taken from the online cache.
                        CAttrVarValue cAttrVarValueVC = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_burst_device_variable_code, 0, _iCounter)) as CAttrVarValue;
                        // The as-cast expects a one-byte enumeration attribute for the variable
                        // code.
                        byte byVarCode = (cAttrVarValueVC as CAttrVarValueEnum1).GetValue();

                        // Both indices, variable 0 and the slot, go into GetEnumDescription to
                        // name the variable.
                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_burst_device_variable_code, 0, _iCounter),
                                                        (object)byVarCode, true);
                    }
                    break;

                // Handles the variable code write and then writes the slot's maximum period.
                case enumMethodState.enMsWriteBurstsWaitCmd107:
                    {
                        if (!_bComSuccess)
                        {
                            _bWriteFailed = true;
                            if (_byResponseCode >= 128)
                            {
                                RunNewState(enumMethodState.enMsFinal);
                                return;
                            }
                        }

                        // WaitCmd103 handles the period write queued below.
                        ChangeState(enumMethodState.enMsWriteBurstsWaitCmd103);

                        // The maximum period is read from the online cache, filled by CopyOE in
                        // WaitOff.
                        CAttrVarValue cAttrVarValueTC = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_burst_max_period, _iCounter)) as CAttrVarValue;

                        // GetValueParts returns the period through an out parameter, named as
                        // milliseconds; it is passed boxed as a long.
                        long lPeriodInMS = 0;
                        (cAttrVarValueTC as CAttrVarValueTimeValue4).GetValueParts(out lPeriodInMS);

                        // The slot index names the indexed maximum period variable.
                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_burst_max_period, _iCounter),
                                                        (object)lPeriodInMS, true);
                    }
                    break;

                // Handles the maximum period write and then writes the trigger level.
                case enumMethodState.enMsWriteBurstsWaitCmd103:
                    {
                        if (!_bComSuccess)
                        {
                            _bWriteFailed = true;
                            if (_byResponseCode >= 128)
                            {
                                RunNewState(enumMethodState.enMsFinal);
                                return;
                            }
                        }

                        // This check lies outside the failure block, so the notice appears
                        // whenever MODIFIER_LIMITED comes back, successful or not, as long as the
                        // edit values were the source.
                        if (_byResponseCode == (byte)eResponseCodes03.MODIFIER_LIMITED
                            && !_bCopyOffline)
                        {
                            // The generic message is suppressed because the notice below explains
                            // the adjusted times.
                            SuppressResponseCodeMessage();

                            // The message only informs the user; the flow continues with the
                            // trigger level in either case.
                            UserConfirm("Update times out of limits: Update times are adjusted to the nearest values automatically"
                                    + "|de|Messzyklen liegen außerhalb der zulässigen Grenzwerte: Messzyklen werden automatisch an die nächsten Werte angepasst."
                                    + "|fr|Temps de mise à jour hors limites : les temps de mise à jour sont réglés automatiquement aux valeurs les plus proches"
                                    + "|es|Tiempos de actualización excedidos: Los tiempos de actualización se ajustan automáticamente a los valores más próximos"
                                    + "|it|Cicli di misura oltre le soglie consentite: cicli di misura regolati automaticamente sui valori successivi"
                                    + "|jp|アップデート時間が限界外です：アップデート時間は自動的に最も近い値に調整されます。"
                                    );
                        }

                        // WaitCmd104 handles the trigger level write queued below.
                        ChangeState(enumMethodState.enMsWriteBurstsWaitCmd104);

                        // The trigger level comes from the online cache, filled by CopyOE from the
                        // edit value.
                        CAttrVarValue cAttrVarValueTC = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_burst_trigger_level, _iCounter)) as CAttrVarValue;

                        // The as-cast expects a four-byte real attribute.
                        float fTriggerLevel = (cAttrVarValueTC as CAttrVarValueReal4).GetValue();

                        // The level is boxed as a float for the transaction.
                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_burst_trigger_level, _iCounter),
                                                        (object)fTriggerLevel, true);
                    }
                    break;

                // Handles the trigger level write and decides how the slot ends. Known rejection
                // codes are explained first; then the flow reads the control code back, ends, or
                // writes the wanted control code.
                case enumMethodState.enMsWriteBurstsWaitCmd104:
                    {
                        // Rejection explanations are shown only after a failed trigger level
                        // write.
                        if (!_bComSuccess)
                        {
                            // A failure here also leads to the control code read-back below.
                            _bWriteFailed = true;

                            // All explanations in this block apply only when edit values were the
                            // source; offline copies skip them.
                            if (!_bCopyOffline)
                            {
                                // The five checks are separate ifs on one response code, so at
                                // most one of them matches and shows its message.
                                if (_byResponseCode == (byte)eResponseCodes03.OUT_OF_LIMITS_HIGH)
                                {
                                    SuppressResponseCodeMessage();

                                    UserConfirm("The value for Trigger Level is too large: Insert valid Trigger Level value"
                                        + "|de|Der Wert für den Triggerpegel ist zu hoch: Bitte geben Sie einen gültigen Wert für den Triggerpegel ein."
                                        + "|fr|La valeur du niveau de déclenchement est trop grande : introduire une valeur du niveau de déclenchement valable"
                                        + "|es|El valor para la activación de nivel es demasiado grande: inserte un valor válido"
                                        + "|it|Il valore del livello di trigger è troppo alto: Inserire un valore del livello di trigger valido"
                                        + "|jp|トリガーレベル値は大きすぎです：有効なトリガーレベル価を入れてください。"
                                        );
                                }
                                // The low-limit counterpart of the check above; again the generic
                                // message is suppressed first.
                                if (_byResponseCode == (byte)eResponseCodes03.OUT_OF_LIMITS_LOW)
                                {
                                    SuppressResponseCodeMessage();

                                    UserConfirm("The value for Trigger Level is too small: Insert valid Trigger Level value"
                                        + "|de|Der Wert für den Triggerpegel ist zu niedrig: Bitte geben Sie einen gültigen Wert für den Triggerpegel ein."
                                        + "|fr|La valeur du niveau de déclenchement est trop petite : introduire une valeur du niveau de déclenchement valable"
                                        + "|es|El valor para la activación de nivel es demasiado pequeño: inserte un valor válido"
                                        + "|it|Il valore del livello di trigger è troppo piccolo: inserire un valore del livello di trigger valido"
                                        + "|jp|トリガーレベル値が小さすぎです：有効なトリガーレベル価を入れてください。"
                                        );
                                }
                                // This response code is reported to the user as device variable 0
                                // not being specified.
                                if (_byResponseCode == (byte)eResponseCodes03.ERR_BAD_BURST_Device_Variables)
                                {
                                    SuppressResponseCodeMessage();

                                    UserConfirm("Device Variable 0 not specified"
                                        + "|de|Gerätevariable 0 nicht spezifiziert"
                                        + "|fr|Variable d'appareil 0 non spécifiée"
                                        + "|es|Variable 0 del equipo no especificada"
                                        + "|it|Variabile 0 del dispositivo non specificata"
                                        + "|jp|デバイス変数 0 　特定されていません。"
                                        );
                                }
                                // BAD_MODE_SELECTED is reported as an invalid device variable
                                // class.
                                if (_byResponseCode == (byte)eResponseCodes03.BAD_MODE_SELECTED)
                                {
                                    SuppressResponseCodeMessage();

                                    UserConfirm("The value for Device Variable Class is not valid. Select valid Device Variable Class value"
                                        + "|de|Der Wert für die Klasse der Gerätevariablen ist ungültig. Bitte wählen Sie einen gültigen Wert für die Klasse der Gerätevariablen aus."
                                        + "|fr|La valeur pour la classe de variables d'appareil est incorrecte. Sélectionner une valeur correcte pour la classe de variables d'appareil"
                                        + "|es|El valor para la clase de variables de equipo no es válido. Seleccione un valor de clase de variables de equipo válido "
                                        + "|it|Il valore per la classe della variabile del dispositivo non è valido. Selezionare un valore valido per la classe della variabile del dispositivo"
                                        + "|jp|デバイス変数クラスの値は有効ではありません。 有効なデバイス変数クラス値を選択してください。"
                                        );
                                }
                                // This code is reported as an invalid unit code.
                                if (_byResponseCode == (byte)eResponseCodes03.ERR_BAD_BURST_Units)
                                {
                                    SuppressResponseCodeMessage();

                                    UserConfirm("The value for Unit Code is not valid. Select valid Unit Code value"
                                        + "|de|Der Wert für den Einheitencode ist ungültig. Bitte wählen Sie einen gültigen Wert für den Einheitencode aus."
                                        + "|fr|La valeur pour le code d'unité n'est pas correcte. Sélectionner une valeur correcte pour le code d'unité"
                                        + "|es|El valor del código de unidad no es válido. Seleccione un valor de código de unidad válido"
                                        + "|it|Il valore per il codice dell'unità non è valido. Selezionare un valore valido per il codice dell'unità"
                                        + "|jp|ユニットコードの値は有効ではありません。 有効なユニットコード値を選択してください。"
                                        );
                                }
                            }
                        }

                        // Three outcomes. A failure anywhere in the chain reads the control code
                        // back and ends. A wanted code of off ends without traffic, since the slot
                        // was already switched off in enMsWriteBurstIndex. Otherwise the wanted
                        // code is written and checked in WaitCmd109.
                        if (_bWriteFailed
                            || _byControlCode == (byte)_db.GetValue(enumTLO.en_burst_mode_control_code_off))
                        {
                            // write control code to cache even if transaction was rejected
                            if (_bWriteFailed)
                            {
                                // After a failure the method ends once the read below completes;
                                // no retry is made.
                                ChangeState(enumMethodState.enMsFinal);
                                // Reading the control code back refreshes the cache with what the
                                // device holds after the partial write.
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_burst_mode_control_code, _iCounter),
                                            null, false);
                            }
                            else
                            {
                                // A slot that should stay off needs no further write, because off
                                // was already written at the start.
                                RunNewState(enumMethodState.enMsFinal);
                            }
                        }
                        else
                        {
                            // WaitCmd109 handles the enabling write queued below.
                            ChangeState(enumMethodState.enMsWriteBurstsWaitCmd109);
                            // The control code kept since enMsWriteBurstIndex is written last,
                            // after all burst parameters.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_burst_mode_control_code, _iCounter),
                                                (object)_byControlCode, true);
                        }
                    }
                    break;

                // Handles the enabling write. It tests _byResponseCode against NO_RESPONSE_CODE
                // instead of _bComSuccess, so any other response code, warnings included, takes
                // the error path.
                case enumMethodState.enMsWriteBurstsWaitCmd109:
                    {
                        // Any response code other than NO_RESPONSE_CODE counts as an error here.
                        if (_byResponseCode != (byte)eResponseCodes03.NO_RESPONSE_CODE)
                        {
                            // Messages are shown only when edit values were the source; offline
                            // copies get the read-back without a prompt.
                            if (!_bCopyOffline)
                            {
                                // INVALID_SELECTION gets its own explanation; all other codes go
                                // through UserConfirmComError with an Enable Burst prefix.
                                if (_byResponseCode == (byte)eResponseCodes03.INVALID_SELECTION)
                                {
                                    SuppressResponseCodeMessage();
                                    UserConfirm(
                                            "Either the Adapter isn't joined to a network or the Burst period is too short!"
                                            + "|de|Entweder besteht keine Verbindung vom Adapter zum Netzwerk, oder der Burst-Intervall ist zu kurz!"
                                            + "|fr|L'adaptateur n'est pas joint à un réseau ou la période de salves est trop courte !"
                                            + "|es|El adaptador no está conectado a una red o el periodo Burst es demasiado corto."
                                            + "|it|L'adattatore non è collegato alla rete o l'intervallo burst è troppo breve!"
                                            + "|jp|アダプターがネットワークに接続されていないか、あるいはバースト期間が短かすぎるかのどちらかです！"

                                            );
                                }
                                else
                                {
                                    // The prefix is merged with the communication error text by
                                    // UserConfirmComError.
                                    UserConfirmComError("Enable Burst:"
                                        + "|de|Burst aktivieren: "
                                        + "|fr|Activer salves : "
                                        + "|es|Activar Burst: "
                                        + "|it|Attiva burst: "
                                        + "|jp|バーストを有効にする："
                                        );
                                }
                            }

                            // After an error the control code is read back before ending, so the
                            // cache reflects the device.
                            ChangeState(enumMethodState.enMsFinal);
                            // The read passes null with false, as the other reads in this switch
                            // do.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_burst_mode_control_code, _iCounter),
                                        null, false);
                        }
                        else
                        {
                            // A clean response ends the method; the slot is now enabled with the
                            // wanted control code.
                            RunNewState(enumMethodState.enMsFinal);
                        }
                    }
                    break;

                #endregion


                #region State Machine: void OnDTMEventSaveToDeviceClick(object sender, EventArgs e) etc.

                // Event 0 on device (0...4)
                case enumMethodState.enMsWriteEvent0Start:
                    // Event slots work like the burst slots but only five exist (0 to 4). Each
                    // start state sets the slot and source and continues in enMsWriteEventIndex.
                    _iCounter = 0;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteEvent1Start:
                    _iCounter = 1;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteEvent2Start:
                    _iCounter = 2;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteEvent3Start:
                    _iCounter = 3;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteEvent4Start:
                    _iCounter = 4;
                    _bCopyOffline = false;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;

                // Event 0 offline (0...4)
                case enumMethodState.enMsWriteOfflineEvent0Start:
                    // Offline variants set _bCopyOffline, so the control code and sub-device index
                    // come from the offline configuration.
                    _iCounter = 0;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteOfflineEvent1Start:
                    _iCounter = 1;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteOfflineEvent2Start:
                    _iCounter = 2;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteOfflineEvent3Start:
                    _iCounter = 3;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;
                case enumMethodState.enMsWriteOfflineEvent4Start:
                    _iCounter = 4;
                    _bCopyOffline = true;
                    RunNewState(enumMethodState.enMsWriteEventIndex);
                    break;

                // Event <index> on device or offline (0...4)
                case enumMethodState.enMsWriteEventIndex:
                    {
                        // Mirrors enMsWriteBurstIndex for event notification. The wanted control
                        // code is kept in _byControlCode, and the slot is first switched off on
                        // the device.
                        CAttrVarValue cAttrVarValueCC = null;

                        // For an offline copy the control code comes from the offline event
                        // notification control code variable.
                        if (_bCopyOffline)
                        {
                            cAttrVarValueCC = _db.GetAttrVarValue(eOnOfflineIdx.Offline,
                                _db.GetTLOId(enumTLO.var_event_notification_control_code, _iCounter)) as CAttrVarValue;
                            _byControlCode = (cAttrVarValueCC as CAttrVarValueEnum1).GetValue();
                        }
                        else
                        {
                            // Otherwise the slot's edit variable on the attribute's side supplies
                            // the control code.
                            cAttrVarValueCC = _db.GetAttrVarValue(_Attr.OnOffline,
                                _db.GetTLOId(enumTLO.var_event_notification_control_code_edit, _iCounter)) as CAttrVarValue;
                            _byControlCode = (cAttrVarValueCC as CAttrVarValueEnum1).GetValue();
                            // Only an enabling code is announced; off needs no prompt.
                            if (_byControlCode != (byte)_db.GetValue(enumTLO.en_event_notification_control_code_off))
                            {
                                UserConfirm("Event mode will be enabled, this process can take a minute."
                                    + "|de|Der Ereignismodus wird aktiviert; dieser Vorgang kann einige Minuten dauern."
                                    + "|fr|Le mode événement sera activé, ce processus peut durer une minute."
                                    + "|es|Se va a activar el modo de eventos, este proceso puede llevar unos minutos."
                                    + "|it|La modalità di evento sarà attivata; questa procedura può richiedere qualche minuto."
                                    + "|jp|イベントモードは有効になるでしょう、このプロセスには１分を要することがあります。"
                                    );
                            }
                        }

                        // WaitOff handles the result of the off write queued below.
                        ChangeState(enumMethodState.enMsWriteEventsWaitOff);
                        // The slot's event notification control code is written with the off
                        // constant.
                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_event_notification_control_code, _iCounter),
                                                        (object)(byte)_db.GetValue(enumTLO.en_event_notification_control_code_off), true);
                    }
                    break;

                // After the off write, copies the slot's event settings and writes them one by
                // one. Unlike the burst flow, it ends right after the copies when the attribute
                // belongs to the offline side.
                case enumMethodState.enMsWriteEventsWaitOff:
                    {
                        // Only a failure with code 128 or more ends the flow; lower codes
                        // continue.
                        if (!_bComSuccess && _byResponseCode >= 128)
                        {
                            // Execution aborted
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // Cleared here so only failures of the following steps decide how
                            // WaitCmd117 ends.
                            _bWriteFailed = false;

                            CopyOE(enumTLO.var_event_error_recovery_device_status_set, enumTLO.var_event_error_recovery_device_status, new int[] { _iCounter }); // copy device status recov values
                            // Device-specific status recovery masks cover 17 entries per slot, and
                            // additional device status 4; CopyOE takes the entry index first and
                            // the slot second.
                            for (int i = 0; i < 17; i++)
                            {
                                CopyOE(enumTLO.var_event_error_recovery_device_specific_status_set,
                                    enumTLO.var_event_error_recovery_device_specific_status,
                                    new int[] { i, _iCounter });
                            }
                            // Four additional device status entries per slot, indexed the same
                            // way.
                            for (int i = 0; i < 4; i++)
                            {
                                CopyOE(enumTLO.var_event_error_recovery_additional_device_status_set,
                                    enumTLO.var_event_error_recovery_additional_device_status,
                                    new int[] { i, _iCounter });
                            }
                            // Masks, notification masks, retry time, maximum update time, reset
                            // duration and sub-device index follow, each from its edit or set
                            // variable.
                            CopyOE(enumTLO.var_event_mask_device_status_edit, enumTLO.var_event_mask_device_status, new int[] { _iCounter }); // copy device status masks
                            CopyOE(enumTLO.var_event_mask_device_operating_mode_edit, enumTLO.var_event_mask_device_operating_mode, new int[] { _iCounter });
                            CopyOE(enumTLO.var_event_notification_bit_mask_device_status_set, enumTLO.var_event_notification_bit_mask_device_status, new int[] { _iCounter }); // copy device status notification masks
                            CopyOE(enumTLO.var_event_notification_bit_mask_device_operating_mode_set, enumTLO.var_event_notification_bit_mask_device_operating_mode, new int[] { _iCounter });
                            CopyOE(enumTLO.var_event_notification_retry_time_edit, enumTLO.var_event_notification_retry_time, new int[] { _iCounter });
                            CopyOE(enumTLO.var_event_maximum_update_time_edit, enumTLO.var_event_maximum_update_time, new int[] { _iCounter });
                            CopyOE(enumTLO.var_event_cleared_reset_duration_set, enumTLO.var_event_cleared_reset_duration, new int[] { _iCounter });
                            CopyOE(enumTLO.var_event_sub_device_index_edit, enumTLO.var_event_sub_device_index, new int[] { _iCounter });

                            // When the attribute belongs to the offline side the flow ends here,
                            // and none of the event parameter writes below is queued.
                            if (_Attr.OnOffline == eOnOfflineIdx.Offline)
                            {
                                RunNewState(enumMethodState.enMsFinal);
                            }
                            else
                            {
                                // WaitCmd102 handles the sub-device index write, or is entered
                                // directly by the recursive call below.
                                ChangeState(enumMethodState.enMsWriteEventsWaitCmd102);

                                // The sub-device index source follows the same choice as the
                                // control code.
                                CAttrVarValue cAttrVarValueSA = null;

                                if (_bCopyOffline)
                                {
                                    cAttrVarValueSA = _db.GetAttrVarValue(eOnOfflineIdx.Offline,
                                        _db.GetTLOId(enumTLO.var_event_sub_device_index, _iCounter)) as CAttrVarValue;
                                }
                                else
                                {
                                    cAttrVarValueSA = _db.GetAttrVarValue(_Attr.OnOffline,
                                        _db.GetTLOId(enumTLO.var_event_sub_device_index_edit, _iCounter)) as CAttrVarValue;
                                }

                                // The as-cast expects a two-byte enumeration attribute.
                                ushort uiSubDevIndex = (cAttrVarValueSA as CAttrVarValueEnum2).GetValue();

                                // Only a defined index is written to the device.
                                if (uiSubDevIndex != _cuiDeviceIndexUndefined)
                                {
                                    AddMethodTransaction(CConsts.GetEnumDescription(
                                                                    enumTLO.var_event_sub_device_index, _iCounter),
                                                                    (object)uiSubDevIndex, true);
                                }
                                else
                                {
                                    // Same shortcut as the burst flow: success is set by hand and
                                    // ExecuteState is re-entered, so WaitCmd102 runs at once
                                    // without an index transaction.
                                    _bComSuccess = true;
                                    // command 1 made no sense for event on device with undefined sub device index, so jump to next state
                                    ExecuteState();
                                }
                            }
                        }
                    }
                    break;

                // Handles the sub-device index write and then writes the operating mode mask.
                case enumMethodState.enMsWriteEventsWaitCmd102:
                    {
                        // The following checks apply only to a failed write.
                        if (!_bComSuccess)
                        {
                            _bWriteFailed = true;
                            // An invalid index is explained only when edit values were the source.
                            if (_byResponseCode == (byte)eResponseCodes03.INVALID_SELECTION
                                && !_bCopyOffline)
                            {
                                SuppressResponseCodeMessage();

                                UserConfirm("The selected Device Index is not valid"
                                    + "|de|Ausgewälter Geräteindex ist ungültig"
                                    + "|fr|L´index de l´appareil sélectionné n´est pas valide"
                                    + "|es|El index del aparato selectionado no es valido"
                                    + "|it|L'indice del dispositivo selezionato non è valido"
                                    + "|jp|選択されたデバイス インデックスは有効ではありません。"
                                    );
                            }

                            // Codes of 128 or more end the method; lower codes continue with the
                            // next parameter.
                            if (_byResponseCode >= 128)
                            {
                                RunNewState(enumMethodState.enMsFinal);
                                return;
                            }
                        }

                        // WaitCmd116 handles the mask write queued below.
                        ChangeState(enumMethodState.enMsWriteEventsWaitCmd116);

                        // The operating mode mask is read from the online cache filled by CopyOE.
                        CAttrVarValue cAttrVarValueSA = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_event_mask_device_operating_mode, _iCounter)) as CAttrVarValue;

                        // The value is read through the IAttrValueUnsignedInteger1 interface
                        // rather than a concrete attribute class.
                        byte byMask = (cAttrVarValueSA as IAttrValueUnsignedInteger1).GetValue();


                        // The mask is boxed as a byte.
                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_event_mask_device_operating_mode, _iCounter),
                                                        (object)byMask, true);
                    }
                    break;

                // Handles the mask write and then writes the notification retry time.
                case enumMethodState.enMsWriteEventsWaitCmd116:
                    {
                        if (!_bComSuccess)
                        {
                            _bWriteFailed = true;
                            if (_byResponseCode >= 128)
                            {
                                RunNewState(enumMethodState.enMsFinal);
                                return;
                            }
                        }

                        // WaitCmd117 handles the retry time write queued below.
                        ChangeState(enumMethodState.enMsWriteEventsWaitCmd117);

                        // The retry time comes from the online cache.
                        CAttrVarValue cAttrVarValueTC = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_event_notification_retry_time, _iCounter)) as CAttrVarValue;

                        // GetValueParts returns the time through an out parameter, named as
                        // milliseconds.
                        long lPeriodInMS = 0;
                        (cAttrVarValueTC as CAttrVarValueTimeValue4).GetValueParts(out lPeriodInMS);

                        AddMethodTransaction(CConsts.GetEnumDescription(
                                                        enumTLO.var_event_notification_retry_time, _iCounter),
                                                        (object)lPeriodInMS, true);
                    }
                    break;

                // Handles the retry time write. Only _bComSuccess is checked here; no response
                // code ends the method at this step, so the flow always reaches the decision
                // below.
                case enumMethodState.enMsWriteEventsWaitCmd117:
                    {
                        // A failure only marks _bWriteFailed; how the slot ends is decided in the
                        // branch that follows.
                        if (!_bComSuccess)
                        {
                            _bWriteFailed = true;
                        }

                        // Three outcomes. A failure anywhere reads the slot's maximum update time
                        // and ends. A wanted code of off ends without traffic. Otherwise the
                        // wanted control code is written and checked in WaitCmd118.
                        if (_bWriteFailed
                            || _byControlCode == (byte)_db.GetValue(enumTLO.en_event_notification_control_code_off))
                        {
                            // write control code to cache even if transaction was rejected
                            if (_bWriteFailed)
                            {
                                // After a failure the method ends once the read below completes.
                                ChangeState(enumMethodState.enMsFinal);
                                // The read names the slot's event maximum update time variable.
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_event_maximum_update_time, _iCounter),
                                            null, false);
                            }
                            else
                            {
                                // A slot that should stay off needs no further write.
                                RunNewState(enumMethodState.enMsFinal);
                            }
                        }
                        else
                        {
                            // This notice is only reached on the enabling path, which means the
                            // retry time write succeeded.
                            if (_byResponseCode == (byte)eResponseCodes03.MODIFIER_LIMITED
                                && !_bCopyOffline)
                            {
                                SuppressResponseCodeMessage();
                                UserConfirm("Update times out of limits: Update times are adjusted to the nearest values automatically"
                                    + "|de|Messzyklen liegen außerhalb der zulässigen Grenzwerte: Messzyklen werden automatisch an die nächsten Werte angepasst."
                                    + "|fr|Temps de mise à jour hors limites : les temps de mise à jour sont réglés automatiquement aux valeurs les plus proches"
                                    + "|es|Tiempos de actualización excedidos: Los tiempos de actualización se ajustan automáticamente a los valores más próximos"
                                    + "|it|Cicli di misura oltre le soglie consentite: cicli di misura regolati automaticamente sui valori successivi"
                                    + "|jp|アップデート時間が限界外です：アップデート時間は自動的に最も近い値に調整されます。"
                                    );
                            }

                            // WaitCmd118 handles the enabling write queued below.
                            ChangeState(enumMethodState.enMsWriteEventsWaitCmd118);
                            AddMethodTransaction(CConsts.GetEnumDescription(
                                                            enumTLO.var_event_notification_control_code, _iCounter),
                                                            (object)_byControlCode, true);
                        }
                    }
                    break;

                // Handles the enabling write. Any response code other than NO_RESPONSE_CODE is
                // reported, without the offline-copy exception used in the burst flow.
                case enumMethodState.enMsWriteEventsWaitCmd118:
                    {
                        // Warnings count as errors here, as in WaitCmd109.
                        if (_byResponseCode != (byte)eResponseCodes03.NO_RESPONSE_CODE)
                        {
                            UserConfirmComError("Enable Event:"
                                + "|de|Ereignis aktivieren: "
                                + "|fr|Activer événement : "
                                + "|es|Activar evento: "
                                + "|it|Attiva evento: "
                                + "|jp|イベントを有効にする："
                                );

                            // After an error the slot's maximum update time is read and the method
                            // ends.
                            ChangeState(enumMethodState.enMsFinal);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_event_maximum_update_time, _iCounter),
                                        null, false);
                        }
                        else
                        {
                            RunNewState(enumMethodState.enMsFinal);
                        }
                    }
                    break;

                #endregion


                #region State Machine: void OnTrimClick(object sender, EventArgs e)

                // Zero trim. All three dialogs must be accepted. The || chain stops at the first
                // refusal, so later dialogs are not shown once the user cancels.
                case enumMethodState.enMsTrimZeroStart:
                    {
                        if (!UserExclamation("Loop should be removed from automatic control." +
                                "|de|Der Messkreis sollte aus der automatischen Steuerung entfernt werden." +
                                "|fr|La boucle devrait être supprimée de la régulation automatique." +
                                "|es|El lazo se debe sacar del control automático." +
                                "|it|Il circuito di misura dovrebbe essere rimosso dal controllo automatico." +
                                "|jp|ループは自動制御から外されるべきです。"
                                ) ||
                            !UserMessage("Set field device output to 4 mA" +
                                "|de|Setzen Sie den Ausgang des Feldgerätes auf 4 mA." +
                                 "|fr|Régler la sortie de l'appareil de terrain à 4 mA" +
                                 "|es|Establecer la salida del equipo de campo a 4 mA" +
                                 "|it|Imposta l'uscita del dispositivo su 4 mA" +
                                 "|jp|フィールド デバイス出力を4mA に設定してください。　　"
                                ) ||
                            !UserQuery("Is field device set to simulate 4 mA?"+
                                "|de|Ist das Feldgerät dafür eingerichtet, 4 mA zu simulieren?"+
                                 "|fr|L'appareil de terrain est-il configuré pour simuler 4 mA ?"+
                                 "|es|¿El equipo de campo tiene configurada una corriente de simulación de 4 mA?"+
                                 "|it|L'uscita del dispositivo è impostata su 4 mA?"+
                                 "|jp|フィールド デバイスは4mA をシミュレートするよう設定されていますか。"
                                ))
                        {
                            // A refusal still passes through enMsTrimFin, so the user is told the
                            // loop may go back to automatic control.
                            RunNewState(enumMethodState.enMsTrimFin);
                            return;
                        }

                        // The loop current mode is read first to learn whether it must be switched
                        // on before trimming.
                        ChangeState(enumMethodState.enMsTrimZeroWaitRead);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_loop_current_mode), null, false);
                    }
                    break;

                // Checks the loop current mode read and switches the mode on if needed.
                case enumMethodState.enMsTrimZeroWaitRead:
                    {
                        // Any communication failure ends the trim through enMsTrimFin after
                        // reporting the error.
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Aborting trim method due to last error:"
                                + "|de|Abgleichmethode wurde aufgrund des letzten Fehlers abgebrochen:"
                                + "|fr|Interrompre la méthode de réglage en raison de la dernière erreur :"
                                + "|es|Cancelando el método de ajuste debido al último error:"
                                + "|it|Metodo di regolazione annullato a causa dell'ultimo errore:"
                                + "|jp|最後のエラーが原因でトリムメソッドを中断します。"
                                );
                            RunNewState(enumMethodState.enMsTrimFin);
                            return;
                        }

                        // The mode is read from the online cache that the read just refreshed.
                        CAttrVarValue cAttrVarValueET = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                        _db.GetTLOId(enumTLO.var_loop_current_mode));

                        // The as-cast expects a one-byte enumeration attribute.
                        byte byLoopCurrentMode = (cAttrVarValueET as CAttrVarValueEnum1).GetValue();

                        // A mode of 0 is written as 1 before the trim. Any other mode is left as
                        // it is, and the next step runs without a transaction.
                        if (byLoopCurrentMode == 0)
                        {
                            ChangeState(enumMethodState.enMsTrimZeroEnabled);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_loop_current_mode),
                                (object)(byte)1, true);
                        }
                        else
                        {
                            // RunNewState continues at once. _bComSuccess still holds the
                            // successful read, so the failure check in enMsTrimZeroEnabled passes.
                            RunNewState(enumMethodState.enMsTrimZeroEnabled);
                        }
                    }
                    break;

                // Runs after the mode write, or directly when the mode was already set, and then
                // writes the zero trim.
                case enumMethodState.enMsTrimZeroEnabled:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Aborting trim method due to last error:"
                                + "|de|Abgleichmethode wurde aufgrund des letzten Fehlers abgebrochen:"
                                + "|fr|Interrompre la méthode de réglage en raison de la dernière erreur :"
                                + "|es|Cancelando el método de ajuste debido al último error:"
                                + "|it|Metodo di regolazione annullato a causa dell'ultimo errore:"
                                + "|jp|最後のエラーが原因でトリムメソッドを中断します。"
                                );
                            RunNewState(enumMethodState.enMsTrimFin);
                            return;
                        }

                        CAttrVarValue cAttrVarValuet = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                        _db.GetTLOId(enumTLO.var_trim_loop_current_zero));

                        // enMsTrimWaitWrite is shared by zero and gain trim.
                        ChangeState(enumMethodState.enMsTrimWaitWrite);
                        // The zero trim is written as 4.0, the 4 mA the user was asked to
                        // simulate.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_trim_loop_current_zero),
                            (object)4f, true);
                    }
                    break;

                // Gain trim follows the same steps as zero trim but with the 20 mA prompts and its
                // own states.
                case enumMethodState.enMsTrimGainStart:
                    {
                        if (!UserExclamation("Loop should be removed from automatic control." +
                                "|de|Der Messkreis sollte aus der automatischen Steuerung entfernt werden." +
                                "|fr|La boucle devrait être supprimée de la régulation automatique." +
                                "|es|El lazo se debe sacar del control automático." +
                                "|it|Il circuito di misura dovrebbe essere rimosso dal controllo automatico." +
                                "|jp|ループは自動制御から外されるべきです。") ||
                            !UserMessage("Set field device output to 20 mA" +
                                "|de|Setzen Sie den Ausgang des Feldgerätes auf 20 mA." +
                                 "|fr|Régler la sortie de l'appareil de terrain à 20 mA" +
                                 "|es|Establecer la salida del equipo de campo a 20 mA" +
                                 "|it|Imposta l'uscita del dispositivo su 20 mA" +
                                 "|jp|フィールド デバイス出力を20 mAに設定してください。") ||
                            !UserQuery("Is field device set to simulate 20 mA?" +
                                "|de|Ist das Feldgerät dafür eingerichtet, 20 mA zu simulieren?" +
                                 "|fr|L'appareil de terrain est-il configuré pour simuler 20 mA ?" +
                                 "|es|¿El equipo de campo tiene configurada una corriente de simulación de 20 mA?" +
                                 "|it|L'uscita del dispositivo è impostata su 20 mA?" +
                                 "|jp|フィールド デバイスは20mAをシュミレートするよう設定されていますか。"))
                        {
                            RunNewState(enumMethodState.enMsTrimFin);
                            return;
                        }

                        // The loop current mode is read first, as in zero trim.
                        ChangeState(enumMethodState.enMsTrimGainWaitRead);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_loop_current_mode), null, false);
                    }
                    break;

                // Same mode check as enMsTrimZeroWaitRead, continuing in the gain states.
                case enumMethodState.enMsTrimGainWaitRead:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Aborting trim method due to last error:"
                                + "|de|Abgleichmethode wurde aufgrund des letzten Fehlers abgebrochen:"
                                + "|fr|Interrompre la méthode de réglage en raison de la dernière erreur :"
                                + "|es|Cancelando el método de ajuste debido al último error:"
                                + "|it|Metodo di regolazione annullato a causa dell'ultimo errore:"
                                + "|jp|最後のエラーが原因でトリムメソッドを中断します。"
                                );
                            RunNewState(enumMethodState.enMsTrimFin);
                            return;
                        }

                        CAttrVarValue cAttrVarValueET =
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_loop_current_mode));

                        byte byLoopCurrentMode = (cAttrVarValueET as CAttrVarValueEnum1).GetValue();

                        // A mode of 0 is written as 1; otherwise the next step runs at once with
                        // _bComSuccess still true.
                        if (byLoopCurrentMode == 0)
                        {
                            ChangeState(enumMethodState.enMsTrimGainEnabled);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_loop_current_mode),
                                (object)(byte)1, true);
                        }
                        else
                        {
                            RunNewState(enumMethodState.enMsTrimGainEnabled);
                        }
                    }
                    break;

                // Writes the gain trim once the loop current mode is set.
                case enumMethodState.enMsTrimGainEnabled:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Aborting trim method due to last error:"
                                + "|de|Abgleichmethode wurde aufgrund des letzten Fehlers abgebrochen:"
                                + "|fr|Interrompre la méthode de réglage en raison de la dernière erreur :"
                                + "|es|Cancelando el método de ajuste debido al último error:"
                                + "|it|Metodo di regolazione annullato a causa dell'ultimo errore:"
                                + "|jp|最後のエラーが原因でトリムメソッドを中断します。"
                                );
                            RunNewState(enumMethodState.enMsTrimFin);
                            return;
                        }

                        CAttrVarValue cAttrVarValuet =
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_trim_loop_current_gain));

                        // Shares enMsTrimWaitWrite with the zero trim.
                        ChangeState(enumMethodState.enMsTrimWaitWrite);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_trim_loop_current_gain),
                            (object)_cfTrimLoopGain, true);
                    }
                    break;

                // Common end step of both trims; the result of the last trim write decides which
                // message is shown.
                case enumMethodState.enMsTrimWaitWrite:
                    {
                        // A successful write confirms the trim; a failed one shows the error with
                        // the abort text.
                        if (_bComSuccess)
                        {
                            UserConfirm("Trim succeeded"
                                + "|de|Abgleich erfolgreich"
                                + "|fr|Réglage réussi"
                                + "|es|Se han efectuado algunos ajustes"
                                + "|it|Regolazione eseguita con successo"
                                + "|jp|トリムが成功しました。"
                                );
                        }
                        else
                        {
                            UserConfirmComError("Aborting trim method due to last error:"
                                + "|de|Abgleichmethode wurde aufgrund des letzten Fehlers abgebrochen:"
                                + "|fr|Interrompre la méthode de réglage en raison de la dernière erreur :"
                                + "|es|Cancelando el método de ajuste debido al último error:"
                                + "|it|Metodo di regolazione annullato a causa dell'ultimo errore:"
                                + "|jp|最後のエラーが原因でトリムメソッドを中断します。"
                            );
                        }
                        // Both outcomes continue to enMsTrimFin.
                        RunNewState(enumMethodState.enMsTrimFin);
                    }
                    break;

                // Every trim path, cancels and errors included, ends here, so the user always sees
                // the note about automatic control before the method finishes.
                case enumMethodState.enMsTrimFin:
                    {
                        UserConfirm("Loop may be returned to automatic control"
                                +"|de|Der Messkreis kann wieder in die automatische Steuerung aufgenommen werden."
                                +"|fr|La boucle peut être réintégrée dans la régulation automatique"
                                +"|es|El lazo debería volver al control automático"
                                +"|it|Il circuito di misura può tornare al controllo automatico"
                                +"|jp|ループは自動制御へと再び戻るかもしれません。"
                            );
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnDTMLinTabReadClick(object sender, EventArgs e)

                // Reads the 32-row linearization table one row per transaction with a progress
                // bar.
                case enumMethodState.enMsLinTabReadStart:
                    {
                        // The question is asked only when the method was started from the
                        // table-read attribute. For any other attribute && skips the query and the
                        // read starts at once.
                        if (_Attr.AttrId == _iAttrId_method_lintable_read
                            && !UserQuery("Read linearization table from device now?"+
                                "|de|Soll die Linearisierungstabelle jetzt aus dem Gerät ausgelesen werden?"+
                                "|fr|Lire la table de linéarisation depuis l'appareil maintenant ?"+
                                "|es|¿Leer la tabla de linearización del equipo en este momento?"+
                                "|it|Richiamare adesso la tabella di linearizzazione dal dispositivo?"+
                                "|jp|今、デバイスからリニアライゼーション テーブルを読み込みたいですか。"
                                ))
                        {
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // The progress bar starts only after the user agreed.
                            _Progress.Start("Read linearization table from device" +
                                "|de|Linearisierungstabelle aus dem Gerät auslesen"+
                                "|fr|Lire la table de linéarisation depuis l'appareil"+
                                "|es|Leer la tabla de linearización del equipo "+
                                "|it|Richiama tabella di linearizzazione dal dispositivo"+
                                "|jp|デバイスからのリニアライゼーション テーブルの読み込み"
                                );
                            // The range is split over 32 steps, one per row of the table.
                            _Progress.RangeStart(0, 100, 32);

                            // _iCounter is the row index, starting at 0.
                            _iCounter = 0;
                            ChangeState(enumMethodState.enMsLinTabReadRow);

                            // Row 0 is requested here, and enMsLinTabReadRow requests rows 1 to
                            // 31.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter), null, false);
                        }
                    }
                    break;

                // Handles one row read and requests the next.
                case enumMethodState.enMsLinTabReadRow:
                    // After a failed row the user may decide to go on. UserMessage returning false
                    // stops the read, while true moves on to the next row and leaves the failed
                    // one as it is.
                    if (!_bComSuccess
                        && !UserMessage(MergeLangs("Communication error:"
                            + "|de|Kommunikationsfehler:"
                            + "|fr|Erreur de communication :"
                            + "|es|Error en la comunicación:"
                            + "|it|Errore di comunicazione:"
                            + "|jp|通信エラー：", ComErrorText())
                        )
                        )
                    {
                        // Stopping the bar before ending keeps the progress display from remaining
                        // open.
                        _Progress.Stop();
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    else
                    {
                        // Pre-increment: after row 31 completes, _iCounter becomes 32 and the loop
                        // ends, so exactly rows 0 to 31 are requested.
                        if (++_iCounter < 32)
                        {
                            // One progress step per completed row.
                            _Progress.RangeStep();
                            ChangeState(enumMethodState.enMsLinTabReadRow);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter), null, false);
                        }
                        else
                        {
                            // All rows done; the bar stops and the method ends.
                            _Progress.Stop();
                            RunNewState(enumMethodState.enMsFinal);
                        }
                    }
                    break;

                // Silent variant without query or progress bar; it reads the same 32 rows.
                case enumMethodState.enMsLinTabReadStartUDL:
                    {
                        _iCounter = 0;
                        ChangeState(enumMethodState.enMsLinTabReadRowUDL);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter),
                            null, false);
                    }
                    break;

                // Handles one row in the silent read.
                case enumMethodState.enMsLinTabReadRowUDL:
                    {
                        // Here the first failed row ends the read, with no question to the user.
                        if (!_bComSuccess)
                        {
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // Same pre-increment bound: rows 0 to 31.
                            if (++_iCounter < 32)
                            {
                                ChangeState(enumMethodState.enMsLinTabReadRowUDL);
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter),
                                    null, false);
                            }
                            else
                            {
                                RunNewState(enumMethodState.enMsFinal);
                            }
                        }
                    }
                    break;

                #endregion


                #region State Machine: void OnDTMLinTabWriteClick(object sender, EventArgs e)

                // Writes the 32-row table with the same pattern. Each write passes a null value
                // with the write flag, so no row data is supplied here and the row is named only
                // by its description.
                case enumMethodState.enMsLinTabWriteStart:
                    {
                        if (!UserQuery("Write linearization table to device now?"+
                                "|de|Soll die Linearisierungstabelle jetzt zum Gerät geschrieben werden?"+
                                "|fr|Ecrire la table de linéarisation dans l'appareil maintenant ?"+
                                "|es|¿Escribir la tabla de linearización en el equipo en este momento?"+
                                "|it|Scrivere adesso la tabella di linearizzazione nel dispositivo?"+
                                "|jp|今、デバイスへリニアライゼーション テーブルを書き込みたいですか。"
                                ))
                        {
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            _Progress.Start("Write linearization table to device" +
                                "|de|Linearisierungstabelle zum Gerät schreiben"+
                                "|fr|Ecrire la table de linéarisation dans l'appareil"+
                                "|es|Escribir la tabla de linearización en el equipo "+
                                "|it|Scrivi tabella di linearizzazione nel dispositivo"+
                                "|jp|デバイスへのリニアライゼーション テーブルの書き込み"
                                );
                            // 32 progress steps, one per row.
                            _Progress.RangeStart(0, 100, 32);

                            _iCounter = 0;
                            ChangeState(enumMethodState.enMsLinTabWriteRow);

                            // Row 0 is written here, and the row state writes rows 1 to 31.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter), null, true);
                        }
                    }
                    break;

                // As for reading, the user may continue past a failed row; a refusal stops the
                // write.
                case enumMethodState.enMsLinTabWriteRow:
                    if (!_bComSuccess
                        && !UserMessage(MergeLangs("Communication error:"
                            + "|de|Kommunikationsfehler:"
                            + "|fr|Erreur de communication :"
                            + "|es|Error en la comunicación:"
                            + "|it|Errore di comunicazione:"
                            + "|jp|通信エラー：", ComErrorText())
                        )
                        )
                    {
                        _Progress.Stop();
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    else
                    {
                        // Pre-increment bound: rows 0 to 31 are written.
                        if (++_iCounter < 32)
                        {
                            _Progress.RangeStep();
                            ChangeState(enumMethodState.enMsLinTabWriteRow);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter), null, true);
                        }
                        else
                        {
                            _Progress.Stop();
                            RunNewState(enumMethodState.enMsFinal);
                        }
                    }
                    break;

                // Silent write variant without query or progress bar.
                case enumMethodState.enMsLinTabWriteStartUDL:
                    {
                        _iCounter = 0;
                        ChangeState(enumMethodState.enMsLinTabWriteRowUDL);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter), null, true);
                    }
                    break;

                // The first failure ends the silent write; otherwise rows continue up to 31.
                case enumMethodState.enMsLinTabWriteRowUDL:
                    {
                        if (!_bComSuccess)
                        {
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            if (++_iCounter < 32)
                            {
                                ChangeState(enumMethodState.enMsLinTabWriteRowUDL);
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.LinTabX, _iCounter), null, true);
                            }
                            else
                            {
                                RunNewState(enumMethodState.enMsFinal);
                            }
                        }
                    }
                    break;
                #endregion


                #region State Machine: void OnTrimClick(object sender, EventArgs e)

                // Collects the connected sub-devices, looks up each one's type and revision in an
                // INI database, merges the matching entries in _dtMaxValues and hands the result
                // to StartupVoltageWriteValuesIntoAdapter.
                case enumMethodState.enMsStartupVoltageStart:
                    {
                        // The bar stays up until enMsStartupVoltageFin stops it.
                        _Progress.Start("Wait until device list is read..." +
                            "|de|Bitte warten Sie, bis die Geräteliste gelesen wurde..." +
                            "|fr|Attendre que la liste d'appareils soit lue..." +
                            "|es|Espere hasta que se haya leído toda la lista de equipos..." +
                            "|it|Attendi la lettura dell'elenco dei dispositivi..." +
                            "|jp|デバイスリストが読みこまれるまでお待ちください…。"
                            );

                        // The INI database is kept in a field, so it is created on first use and
                        // reused by later runs of this method.
                        if (_IniFileDataBase == null)
                        {
                            // The INI file lies in the DD information data path.
                            _IniFileDataBase = new IniFile.CIniFileDataBase(
                                _db.SDKManager.DDInformation.DataPath
                                + System.IO.Path.DirectorySeparatorChar
                                + "LBFBIOModuleconfig.ini");
                        }

                        // _dtMaxValues starts empty for each run and is filled through
                        // CalcMaxValues for every known device.
                        _dtMaxValues = new IniFile.CIniFileDeviceType();

                        // The number of detected sub-devices is read first.
                        ChangeState(enumMethodState.enMsStartupVoltageWaitReadNumDevs);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_number_of_devices_detected), null, false);
                    }
                    break;

                // Uses the device count to choose between writing minimum values and polling each
                // sub-device.
                case enumMethodState.enMsStartupVoltageWaitReadNumDevs:
                    {
                        // A failed count read ends through enMsStartupVoltageFin, which stops the
                        // bar.
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Failed with error:"
                            + "|de|Ausfall mit Fehler:"
                            + "|fr|Echec avec erreur :"
                            + "|es|Fallo con error:"
                            + "|it|Non riuscito con errore:"
                            + "|jp|エラーにより失敗しました：");
                            RunNewState(enumMethodState.enMsStartupVoltageFin);
                            return;
                        }

                        CAttrVarValue cAttrVarValueNS = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_number_of_devices_detected));

                        // _iCounter now holds the sub-device count and serves as the index
                        // counting down during polling.
                        _iCounter = (cAttrVarValueNS as CAttrVarValueUInt2).GetValue();

                        // With no sub-devices the minimum device type from the INI database is
                        // written instead.
                        if (_iCounter <= 0)
                        {
                            IniFile.CIniFileDeviceType dataMin;
                            // The minimum values are wrapped in a new CIniFileDeviceType built
                            // from MinValueDeviceType.
                            dataMin = new IniFile.CIniFileDeviceType(_IniFileDataBase.MinValueDeviceType);
                            if (dataMin != null)
                            {
                                StartupVoltageWriteValuesIntoAdapter("No device detected. Write minimum values." +
                                    "|de|Es wurde kein Gerät erkannt. Schreiben Sie die Mindestwerte." +
                                    "|fr|Aucun appareil détecté. Ecrire les valeurs minimum." +
                                    "|es|No se detecta ningún equipo. Escribir los valores mínimos." +
                                    "|it|Non è stato rilevato alcun dispositivo. Scrivere i valori minimi." +
                                    "|jp|デバイスが検出されませんでした。 最小値を書いてください。"
                                    , dataMin);
                            }
                            else
                            {
                                UserConfirm("No device detected. Missing minimum values." +
                                    "|de|Es wurde kein Gerät erkannt. Die Mindestwerte fehlen." +
                                    "|fr|Aucun appareil détecté. Valeurs minimum manquantes." +
                                    "|es|No se detecta ningún equipo. Faltan los valores mínimos." +
                                    "|it|Non è stato rilevato alcun dispositivo. Mancano i valori minimi." +
                                    "|jp|デバイスが検出されませんでした。 最小値が欠落しています。");
                                RunNewState(enumMethodState.enMsStartupVoltageFin);
                            }
                            // The method returns after either branch, so the polling setup below
                            // is skipped.
                            return;
                        }

                        // Stays true until a polled device is found without a matching INI entry.
                        _bAllDevicesKnown = true;
                        // One progress step per sub-device.
                        _Progress.RangeStart(0, 100, _iCounter);

                        // Polling runs in the same state once per device.
                        ChangeState(enumMethodState.enMsStartupVoltagePollDevices);
                        // Polling starts at the highest index, the detected count, and counts down
                        // to 1.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_short_tag, _iCounter),
                            null, false);
                    }
                    break;

                // Per sub-device step: takes type and revision from the online cache, merges the
                // matching INI entry into _dtMaxValues and moves to the next lower index.
                case enumMethodState.enMsStartupVoltagePollDevices:
                    {
                        // Only failures are checked here; a success goes on to the lookup below.
                        if (!_bComSuccess)
                        {
                            // UPDATE_FAILURE does not end the method: the values gathered so far
                            // are written with the matching message and polling stops. Every other
                            // error ends through enMsStartupVoltageFin.
                            if (_byResponseCode != (byte)eResponseCodes03.UPDATE_FAILURE)
                            {
                                UserConfirmComError("Failed with error:"
                                    + "|de|Ausfall mit Fehler:"
                                    + "|fr|Echec avec erreur :"
                                    + "|es|Fallo con error:"
                                    + "|it|Non riuscito con errore:"
                                    + "|jp|エラーにより失敗しました：");
                                RunNewState(enumMethodState.enMsStartupVoltageFin);
                                return;
                            }

                            // The message depends on whether every device polled so far was found
                            // in the INI database.
                            StartupVoltageWriteValuesIntoAdapter(_bAllDevicesKnown
                                ? "Write best values for devices." +
                                    "|de|Schreiben Sie die besten Werte für die Geräte." +
                                    "|fr|Ecrire les meilleures valeurs pour les appareils." +
                                    "|es|Escribir los mejores valores para los equipos." +
                                    "|it|Scrivi i valori migliori per i dispositivi." +
                                    "|jp|デバイスへベスト値を書いてください。"
                                : "Write best values for known devices. Not all devices are known. Correct the values manually." +
                                    "|de|Schreiben Sie die besten Werte für alle bekannten Geräte. Nicht alle Geräte sind bekannt. Korrigieren Sie die Werte manuell." +
                                    "|fr|Ecrire les meilleures valeurs pour les appareils connus. Tous les appareils ne sont pas connus. Corriger les valeurs manuellement." +
                                    "|es|Escribir los mejores valores para los equipos conocidos. No todos los equipos son conocidos. Corregir los valores manualmente." +
                                    "|it|Scrivi i valori migliori per i dispositivi conosciuti. Non si conoscono tutti i dispositivi. Correggere i valori manualmente." +
                                    "|jp|周知のデバイスのベスト値を書いてください。 すべてのデバイスが周知ではありません。 手動で値を訂正してください。"
                                , _dtMaxValues);

                            // Polling stops after this write, whatever devices were left.
                            return;
                        }

                        // Type and revision are taken from the online cache for the index just
                        // polled.
                        CAttrVarValue cAttrVeluShDvCode = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_sub_device_dev_type, _iCounter));

                        // The as-cast expects an unsigned two-byte attribute for the device type.
                        ushort usShDeviceType = (cAttrVeluShDvCode as CAttrVarValueUInt2).GetValue();    // enumTLO.var_sub_device_dev_type

                        CAttrVarValue cAttrValuePrSWsupport = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_sub_device_rev_prsw_supp, _iCounter));

                        // The supported protocol and software revision is read the same way.
                        ushort usProtSWsupport = (cAttrValuePrSWsupport as CAttrVarValueUInt2).GetValue();  // enumTLO.var_sub_device_rev_prsw_supp

                        IniFile.CIniFileDeviceType dataDType = null;
                        // DeviceData selects the INI entry by device type and revision.
                        dataDType = new IniFile.CIniFileDeviceType(_IniFileDataBase.DeviceData(usShDeviceType, usProtSWsupport));

                        if (dataDType != null)
                        {
                            // CalcMaxValues merges this device's entry into the running result.
                            _dtMaxValues.CalcMaxValues(dataDType);
                        }
                        else
                        {
                            // A device without an entry changes the final message to ask for
                            // manual correction.
                            _bAllDevicesKnown = false;
                        }

                        // One step per polled device.
                        _Progress.RangeStep();

                        // Pre-decrement: with 3 devices, indices 3, 2 and 1 are polled, and
                        // reaching 0 ends the loop.
                        if (--_iCounter > 0)
                        {
                            ChangeState(enumMethodState.enMsStartupVoltagePollDevices);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_short_tag, _iCounter),
                                null, false);
                        }
                        else
                        {
                            // If either operating time or startup time is still 0 after all
                            // devices, the minimum device type is merged in before writing.
                            if (_dtMaxValues.OperatingTime == 0
                                    || _dtMaxValues.StartupTime == 0)
                            {
                                // The minimum entry is merged with CalcMaxValues like any device
                                // entry.
                                _dtMaxValues.CalcMaxValues(new IniFile.CIniFileDeviceType(_IniFileDataBase.MinValueDeviceType));
                            }

                            // All devices were polled; the merged values are written with the
                            // message for known or partly unknown devices.
                            StartupVoltageWriteValuesIntoAdapter(_bAllDevicesKnown
                                ? "Write best values for devices." +
                                    "|de|Schreiben Sie die besten Werte für die Geräte." +
                                    "|fr|Ecrire les meilleures valeurs pour les appareils." +
                                    "|es|Escribir los mejores valores para los equipos." +
                                    "|it|Scrivi i valori migliori per i dispositivi." +
                                    "|jp|デバイスへベスト値を書いてください。"
                                : "Write best values for known devices. Not all devices are known. Correct the values manually." +
                                    "|de|Schreiben Sie die besten Werte für alle bekannten Geräte. Nicht alle Geräte sind bekannt. Korrigieren Sie die Werte manuell." +
                                    "|fr|Ecrire les meilleures valeurs pour les appareils connus. Tous les appareils ne sont pas connus. Corriger les valeurs manuellement." +
                                    "|es|Escribir los mejores valores para los equipos conocidos. No todos los equipos son conocidos. Corregir los valores manualmente." +
                                    "|it|Scrivi i valori migliori per i dispositivi conosciuti. Non si conoscono tutti i dispositivi. Correggere i valori manualmente." +
                                    "|jp|周知のデバイスのベスト値を書いてください。 すべてのデバイスが周知ではありません。 手動で値を訂正してください。"
                                , _dtMaxValues);
                        }
                    }
                    break;

                // Handles the values write; both outcomes end through enMsStartupVoltageFin so the
                // progress bar stops.
                case enumMethodState.enMsStartupVoltageWaitWriteValues:
                    {
                        if (_bComSuccess)
                        {
                            UserConfirm("All values written." +
                                    "|de|Alle Werte wurden geschrieben." +
                                    "|fr|Toutes les valeurs ont été écrites." +
                                    "|es|Ya están escritos todos los valores." +
                                    "|it|Tutti i valori sono stati scritti." +
                                    "|jp|すべての値は書き込まれました。"
                                    );
                        }
                        else
                        {
                            UserConfirmComError("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：");
                        }

                        // Success and failure share the same end step.
                        RunNewState(enumMethodState.enMsStartupVoltageFin);
                    }
                    break;

                // Stops the progress bar for every end of the startup flow before the method
                // finishes.
                case enumMethodState.enMsStartupVoltageFin:
                    {
                        _Progress.Stop();
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnDTMStartScanClick(object sender, EventArgs e)

                // Interactive scan: the estimate is shown as a question and the end is confirmed
                // to the user.
                case enumMethodState.enMsStartScanStart:
                    _bUserInteraction = true;
                    RunNewState(enumMethodState.enMsStartScanReadScanRangeLower);
                    break;

                // Silent scan skips the estimate question and the final confirmation.
                case enumMethodState.enMsStartScanStartSilent:
                    _bUserInteraction = false;
                    RunNewState(enumMethodState.enMsStartScanReadScanRangeLower);
                    break;

                // Reads the values needed for the time estimate. Each is read only when its online
                // cache entry is marked dirty; clean values are reused without a transaction.
                case enumMethodState.enMsStartScanReadScanRangeLower:
                    // Set first so that the following step sees success even when no read was
                    // queued.
                    _bComSuccess = true;

                    // The bar stays up for the whole scan and is stopped at its end or on a
                    // refusal.
                    _Progress.Start("Wait until scan is completed."
                        + "|de|Bitte warten Sie, bis der Scan-Vorgang abgeschlossen ist."
                        + "|fr|Attendre la fin du balayage."
                        + "|es|Espere hasta que se haya completado el escaneado."
                        + "|it|Attendere la fine della scansione."
                        + "|jp|スキャンが完了されるまでお待ちください…。"
                        );
                    // The six steps up to the estimate each advance this range once.
                    _Progress.RangeStart(1, 100, 100);

                    // The lowest scan address is read only when its cached value is dirty.
                    if (_db.GetAttrVarValue(eOnOfflineIdx.online,
                        _db.GetTLOId(enumTLO.var_lowest_scan_address)).DirtyOnline)
                    {
                        ChangeState(enumMethodState.enMsStartScanReadScanRangeUpper);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_lowest_scan_address), null, false);
                    }
                    else
                    {
                        // Without a read the next step runs at once with success set.
                        _bComSuccess = true;
                        RunNewState(enumMethodState.enMsStartScanReadScanRangeUpper);
                    }
                    break;

                // Each following step advances the bar, offers an abort and reads the next value
                // when dirty: upper address, preambles, retry count, startup time, operating time.
                case enumMethodState.enMsStartScanReadScanRangeUpper:
                    {
                        // One progress step per scan parameter.
                        _Progress.RangeStep();
                        // When UserQueryScanAbort returns true this step returns without queuing
                        // anything or changing state.
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        // The highest scan address follows the same dirty-read pattern.
                        if (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_highest_scan_address)).DirtyOnline)
                        {
                            ChangeState(enumMethodState.enMsStartScanReadPreambles);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_highest_scan_address), null, false);
                        }
                        else
                        {
                            _bComSuccess = true;
                            RunNewState(enumMethodState.enMsStartScanReadPreambles);
                        }
                    }
                    break;

                // Same pattern for the number of preambles.
                case enumMethodState.enMsStartScanReadPreambles:
                    {
                        _Progress.RangeStep();
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        if (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_number_of_preambles)).DirtyOnline)
                        {
                            ChangeState(enumMethodState.enMsStartScanReadRetryCount);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_number_of_preambles), null, false);
                        }
                        else
                        {
                            _bComSuccess = true;
                            RunNewState(enumMethodState.enMsStartScanReadRetryCount);
                        }
                    }
                    break;

                // Same pattern for the retry count.
                case enumMethodState.enMsStartScanReadRetryCount:
                    {
                        _Progress.RangeStep();
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        if (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_retry_count)).DirtyOnline)
                        {
                            ChangeState(enumMethodState.enMsStartScanReadStartupTime);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_retry_count), null, false);
                        }
                        else
                        {
                            _bComSuccess = true;
                            RunNewState(enumMethodState.enMsStartScanReadStartupTime);
                        }
                    }
                    break;

                // Same pattern for the startup time.
                case enumMethodState.enMsStartScanReadStartupTime:
                    {
                        _Progress.RangeStep();
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        if (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_startup_time)).DirtyOnline)
                        {
                            ChangeState(enumMethodState.enMsStartScanReadOperatingTime);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_startup_time), null, false);
                        }
                        else
                        {
                            _bComSuccess = true;
                            RunNewState(enumMethodState.enMsStartScanReadOperatingTime);
                        }
                    }
                    break;

                // Same pattern for the operating time, the last value before the estimate.
                case enumMethodState.enMsStartScanReadOperatingTime:
                    {
                        _Progress.RangeStep();
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        if (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_operating_time)).DirtyOnline)
                        {
                            ChangeState(enumMethodState.enMsStartScanExecuteScan);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_operating_time), null, false);
                        }
                        else
                        {
                            _bComSuccess = true;
                            RunNewState(enumMethodState.enMsStartScanExecuteScan);
                        }
                    }
                    break;

                // Computes the estimated scan time from the values just read, asks the user in the
                // interactive case and starts the scan.
                case enumMethodState.enMsStartScanExecuteScan:
                    {
                        _Progress.RangeStep();
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        // The address count is highest minus lowest plus 1, in byte arithmetic.
                        byte byAdrCount;
                        byAdrCount = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_highest_scan_address)) as CAttrVarValueUInt1).GetValue();
                        byAdrCount -= (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_lowest_scan_address)) as CAttrVarValueUInt1).GetValue();
                        // For example lowest 1 and highest 15 give 15 addresses.
                        byAdrCount++;

                        // The operating and startup times come from the online cache as two-byte
                        // values.
                        ushort usOperatingTime;
                        usOperatingTime = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_operating_time)) as CAttrVarValueUInt2).GetValue();

                        ushort usStartupTime;
                        usStartupTime = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_startup_time)) as CAttrVarValueUInt2).GetValue();

                        byte byRetryCount;
                        byRetryCount = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_retry_count)) as CAttrVarValueUInt1).GetValue();

                        byte byNumberPreambles = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_number_of_preambles)) as CAttrVarValueUInt1).GetValue();

                        // Estimated seconds are addresses × (_cdRetryFactor × retries + 1) ×
                        // (_cdDeviceScanTime + _cdHartByteTime × (retries − 5)). With 5 retries
                        // the byte-time term is zero, so 15 addresses give 15 × (5 ×
                        // _cdRetryFactor + 1) × _cdDeviceScanTime.
                        double dtTime = byAdrCount * (_cdRetryFactor * byRetryCount + 1)
                                                * (_cdDeviceScanTime + _cdHartByteTime * (byRetryCount - 5));
                        // The fixed base time plus the startup and operating times are added to
                        // the per-address part.
                        dtTime += _cdScanBaseTime
                                        + usStartupTime
                                        + usOperatingTime;

                        // Convert.ToInt32 rounds to the nearest whole number, ties to even, so
                        // adding 1 first turns 41.3 into 42; _iCounter then counts these seconds
                        // down.
                        _iCounter = Convert.ToInt32(dtTime + 1);

                        // Only the interactive start asks the user.
                        if (_bUserInteraction)
                        {
                            // MergeLangs combines the multilingual text with the seconds value,
                            // and the second call adds the rest of the question.
                            string szQuery = MergeLangs("The estimated time for the sub device scan is"
                                + "|de|Die voraussichtlich Scanzeit der angeschlossenen Feldgeräte beträgt "
                                + "|fr|Le temps estimé pour le balayage des appareils secondaires est de  "
                                + "|es|El tiempo estimado para el escaneado de dispositivos de nivel inferior es  "
                                + "|it|Il tempo previsto per la scansione del dispositivo secondario è di  "
                                + "|jp|サブ デバイス スキャンにかかる推定時間は…"
                                , " " + _iCounter + " ");

                            // The merged text warns that a longer scan may disconnect the DTM and
                            // asks whether to start.
                            szQuery = MergeLangs(szQuery, "seconds. If the scan takes longer the DTM may get disconnected from the device. In this case reconnect manually. Do you want to start the scan now?"
                                + "|de|Sekunden. Wenn der Scan länger dauert kann die Verbindung zum Gerät unterbrochen werden. In diesem Fall ist ein manueller Verbindungsaufbau durchzuführen. Soll der Scan jetzt gestartet werden?"
                                + "|fr|secondes. Si le balayage dure plus longtemps, il se peut que le DTM soit déconnecté de l'appareil. Dans ce cas, reconnectez-le manuellement. Voulez-vous démarrer le balayage maintenant ?"
                                + "|es|segundos. Si el escaneado lleva más tiempo, podría desconectarse el DTM del dispositivo. En este caso, vuelva a conectar manualmente. ¿Desea iniciar el escaneado ahora?"
                                + "|it|secondi. Se il tempo di scansione è maggiore, il DTM si può scollegare dal dispositivo. In tal caso, ricollegare manualmente. Avviare la scansione adesso?"
                                + "|jp|数秒です。 もしスキャンがもっと長くかかるなら、DTMはデバイスから切断されるかもしれません。 この場合、手動で再接続してください。 あなたは今スキャンを始めることを望まれますか。"
                                );

                            // A refusal stops the bar and ends before anything is sent to the
                            // device.
                            if (!UserQuery(szQuery))
                            {
                                _Progress.Stop();
                                RunNewState(enumMethodState.enMsFinal);
                                return;
                            }
                        }

                        // The start-scan variable is written as byte 1, and
                        // enMsStartScanExecuteScanRsp follows.
                        ChangeState(enumMethodState.enMsStartScanExecuteScanRsp);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_start_scan),
                            (object)(byte)1, true);
                    }
                    break;

                // After the start write, counts the estimated seconds down with a one-second timer
                // before polling the scan status.
                case enumMethodState.enMsStartScanExecuteScanRsp:
                    {
                        // The progress range runs from 8 to _ciProgrStartScanStartTimerTo in
                        // _iCounter steps, one per estimated second.
                        _Progress.RangeStart(8, _ciProgrStartScanStartTimerTo, _iCounter);

                        // An abort here returns before the timer is created.
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        ChangeState(enumMethodState.enMsStartScanWaitStartTimer);
                        // _ciOneSecond is both due time and period, so OnTimerExpired fires once
                        // per second until StopTimer is called.
                        _waitTimer = new System.Threading.Timer(OnTimerExpired, null, _ciOneSecond, _ciOneSecond);
                    }
                    break;

                // One countdown tick per timer call; ChangeState to the same state keeps the
                // countdown waiting for the next tick.
                case enumMethodState.enMsStartScanWaitStartTimer:
                    _Progress.RangeStep();
                    // Pre-decrement: with an estimate of 3 seconds, ticks leave 2, then 1, and the
                    // third tick starts polling.
                    if (--_iCounter > 0)
                    {
                        ChangeState(enumMethodState.enMsStartScanWaitStartTimer);
                    }
                    else
                    {
                        // The countdown timer is stopped before a new timer is created below.
                        StopTimer();
                        byte byAdrCount;
                        byAdrCount = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_highest_scan_address)) as CAttrVarValueUInt1).GetValue();
                        byAdrCount -= (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_lowest_scan_address)) as CAttrVarValueUInt1).GetValue();
                        byAdrCount++;
                        // The poll budget is two per address, at least _ciMinTimeScanDuration; 15
                        // addresses give 30.
                        _iCounter = byAdrCount * 2;
                        // A short address range still gets the minimum budget.
                        if (_iCounter < _ciMinTimeScanDuration)
                        {
                            _iCounter = _ciMinTimeScanDuration;
                        }
                        // _iCounter2 is the wait interval until the next status read, starting at
                        // 10 ticks.
                        _iCounter2 = 10;
                        // Progress runs between the two scan range constants, one step per budget
                        // unit.
                        _Progress.RangeStart(_ciProgrStartScanStartTimerTo, _ciProgrStartReadNumberDevices, _iCounter);
                        ChangeState(enumMethodState.enMsStartScanCmd48Rsp);
                        // Reads the device-specific status that carries the scan-active bit.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_1), null, false);
                        // OnScanActiveTimerExpired runs once per second while this status read is
                        // pending.
                        _waitTimer = new System.Threading.Timer(OnScanActiveTimerExpired, null, _ciOneSecond, _ciOneSecond);
                    }
                    break;

                // Handles one status read during the scan. While the scan-active bit is set, or
                // the read failed, polling continues; once the bit clears, sub-device indexes are
                // marked dirty and the device list is read.
                case enumMethodState.enMsStartScanCmd48Rsp:
                    // The status read timer is stopped first, since its read has completed.
                    StopTimer();
                    // The abort question appears only after the budget _iCounter has dropped below
                    // zero, so a scan within its estimate runs without it.
                    if (_iCounter < 0 && UserQueryScanAbort())
                    {
                        return;
                    }

                    // A failed read counts like an active scan, so communication errors during the
                    // scan do not end it.
                    if (!_bComSuccess
                        || ((_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_device_specific_status_1)) as IAttrValueUnsignedInteger1).GetValue()
                            & _db.GetValue(enumTLO.en_device_specific_status_1_device_scan_active)) != 0)
                    {
                        // The response-code message is suppressed because failures are expected
                        // while the device is scanning.
                        SuppressResponseCodeMessage();

                        // With the interval used up the status is read again at once with a fresh
                        // interval of 10; otherwise the remaining ticks are waited out in
                        // enMsStartScanWaitPollTimer.
                        if (_iCounter2 <= 0)
                        {
                            _iCounter2 += 10;
                            ChangeState(enumMethodState.enMsStartScanCmd48Rsp);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_1), null, false);
                            _waitTimer = new System.Threading.Timer(OnScanActiveTimerExpired, null, _ciOneSecond, _ciOneSecond);
                        }
                        else
                        {
                            // Waiting uses OnTimerExpired, so each tick runs
                            // enMsStartScanWaitPollTimer.
                            ChangeState(enumMethodState.enMsStartScanWaitPollTimer);
                            _waitTimer = new System.Threading.Timer(OnTimerExpired, null, _ciOneSecond, _ciOneSecond);
                        }
                    }
                    else
                    {
                        // Five progress steps remain for reading the device list.
                        _Progress.RangeStart(_ciProgrStartReadNumberDevices, 100, 5);
                        _iCounter = 0;

                        // Marks the five event and ten burst sub-device index entries dirty, so
                        // later reads fetch them from the device instead of reusing values cached
                        // before the scan.
                        for (int i = 0; i < 5; i++)
                        {
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_event_sub_device_index, i)).MarkDirty();
                        }

                        // Ten burst slots, matching the burst start states.
                        for (int i = 0; i < 10; i++)
                        {
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_burst_sub_device_index, i)).MarkDirty();
                        }

                        // The detected device count is read next, then the short tags.
                        ChangeState(enumMethodState.enMsStartScanNumberOfSubDevicesReadRsp);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_number_of_devices_detected), null, false);
                    }
                    break;

                // Each tick lowers both the overall budget and the interval. The budget keeps
                // falling past zero when the scan runs long, which turns on the abort offer in
                // enMsStartScanCmd48Rsp.
                case enumMethodState.enMsStartScanWaitPollTimer:
                    _iCounter--;
                    _iCounter2--;
                    _Progress.RangeStep();
                    // While the interval lasts the machine waits for the next tick.
                    if (_iCounter2 > 0)
                    {
                        ChangeState(enumMethodState.enMsStartScanWaitPollTimer);
                    }
                    else
                    {
                        StopTimer();
                        // The interval is refilled by 10 before the next status read.
                        _iCounter2 += 10;
                        ChangeState(enumMethodState.enMsStartScanCmd48Rsp);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_1), null, false);
                        _waitTimer = new System.Threading.Timer(OnScanActiveTimerExpired, null, _ciOneSecond, _ciOneSecond);
                    }
                    break;

                // Reads the device count once, then the short tag of each device. With 3 devices,
                // passes request tags 1, 2 and 3, and the fourth pass ends the scan.
                case enumMethodState.enMsStartScanNumberOfSubDevicesReadRsp:
                    {
                        if (UserQueryScanAbort())
                        {
                            return;
                        }

                        _Progress.RangeStep();
                        // Post-increment: on the first pass _iCounter is 0, so the detected count
                        // is read into _iCounter2 and _iCounter becomes 1.
                        if (_iCounter++ == 0)
                        {
                            _iCounter2 = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_number_of_devices_detected)) as CAttrVarValueUInt2).GetValue();
                        }

                        // With 0 devices the first pass compares 1 with 0 and ends at once.
                        if (_iCounter <= _iCounter2)
                        {
                            ChangeState(enumMethodState.enMsStartScanNumberOfSubDevicesReadRsp);

                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_short_tag, _iCounter), null, false);
                        }
                        else
                        {
                            _Progress.Stop();

                            // Only the interactive scan confirms the end to the user.
                            if (_bUserInteraction)
                            {
                                UserConfirm("Sub device scan finished."
                                    + "|de|Scannen des untergeordneten Gerätes ist abgeschlossen."
                                    + "|fr|Balayage des appareils secondaires terminé."
                                    + "|es|Escaneado de equipo de nivel inferior terminado."
                                    + "|it|Scansione del dispositivo secondario terminata."
                                    + "|jp|サブ デバイス スキャンが終わりました。"
                                    );
                            }

                            RunNewState(enumMethodState.enMsFinal);
                        }
                    }
                    break;

                #endregion


                #region State Machine: void OnDTMSimulationClick(object sender, EventArgs e)

                // Copies the local simulation inputs into the simulation variables of the online
                // cache. For the normal command code it walks through unit code slots; for any
                // other code it writes the simulated value once.
                case enumMethodState.enMsExecuteSimulationStart:
                    {
                        // All copies and reads here use the online cache.
                        eOnOfflineIdx eCacheOnline = eOnOfflineIdx.online;

                        // Copy is called with the local variable first and the simulation variable
                        // second, both on the online side.
                        Copy(_db.GetTLOId(enumTLO.var_simul_units_code_local), eCacheOnline,
                            _db.GetTLOId(enumTLO.var_simul_units_code), eCacheOnline);

                        Copy(_db.GetTLOId(enumTLO.var_simul_command_code_local), eCacheOnline,
                            _db.GetTLOId(enumTLO.var_simul_command_code), eCacheOnline);

                        Copy(_db.GetTLOId(enumTLO.var_simul_dev_var_code_local), eCacheOnline,
                            _db.GetTLOId(enumTLO.var_simul_dev_var_code), eCacheOnline);

                        Copy(_db.GetTLOId(enumTLO.var_simul_dev_var_value_local), eCacheOnline,
                            _db.GetTLOId(enumTLO.var_simul_dev_var_value), eCacheOnline);

                        // The simulated value is read from the local variable.
                        CAttrVarValue cAttrVarValue = _db.GetAttrVarValue(eCacheOnline,
                            _db.GetTLOId(enumTLO.var_simul_dev_var_value_local));
                        float fDevVarValue = (cAttrVarValue as CAttrVarValueReal4).GetValue();

                        cAttrVarValue = _db.GetAttrVarValue(eCacheOnline,
                            _db.GetTLOId(enumTLO.var_simul_command_code_local));
                        // The as-cast expects a one-byte enumeration attribute for the command
                        // code.
                        byte byCommandCode = (cAttrVarValue as CAttrVarValueEnum1).GetValue();

                        // The normal command code takes the slot-by-slot path with a progress bar.
                        if (byCommandCode == _db.GetValue(enumTLO.en_simul_command_code_normal))
                        {
                            _Progress.Start("Simulation executes"
                                            + "|de|Simulation wird durchgeführt"
                                            + "|fr|Simulation en cours d'exécution"
                                            + "|es|Se está ejecutando una simulación"
                                            + "|it|La simulazione è eseguita"
                                            + "|jp|シミュレーションが実行中"
                                            );

                            // The progress maximum is 2 plus _ciProgressPercentTransferBlockStart.
                            int ciProgressPercentWaitUpdateOk = 2;
                            int iProgressMax = ciProgressPercentWaitUpdateOk + _ciProgressPercentTransferBlockStart;
                            _Progress.RangeStart(0, 100, iProgressMax);

                            ChangeState(enumMethodState.enMsExecuteSimulationWaitUnitsRead);
                            // _iCounter starts as a slot index; unit code slot 0 is read first.
                            _iCounter = 0;
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_unit_code_slot, _iCounter), null, false);
                        }
                        else
                        {
                            // _iCounter 0 tells enMsExecuteSimulationWait that only this single
                            // write was made.
                            _iCounter = 0;
                            ChangeState(enumMethodState.enMsExecuteSimulationWait);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_simul_dev_var_value),
                                (object)fDevVarValue, true);
                        }
                    }
                    break;

                // Reads unit code slots 0 and 8, stepping by 8 and stopping at 13, before the
                // per-slot writes begin.
                case enumMethodState.enMsExecuteSimulationWaitUnitsRead:
                    {
                        if (!_bComSuccess)
                        {
                            _Progress.Stop();
                            UserConfirmComError("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：");
                            RunNewState(enumMethodState.enMsFinal);
                            return;
                        }

                        _Progress.RangeStep();

                        // From 0 the first pass gives 8, which is read, and the second gives 16,
                        // which starts the writes.
                        _iCounter += 8;
                        if (_iCounter < 13)
                        {
                            ChangeState(enumMethodState.enMsExecuteSimulationWaitUnitsRead);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_unit_code_slot, _iCounter), null, false);
                        }
                        else
                        {
                            // From here _iCounter holds 1525 plus a slot number.
                            // (enumTLO)_iCounter selects the constant passed to _db.GetValue, and
                            // _iCounter − 1525 selects the unit code slot.
                            _iCounter = 1525;

                            ChangeState(enumMethodState.enMsExecuteSimulationWait);
                            // The simulation device variable code is set from that constant,
                            // starting with slot 0.
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_simul_dev_var_code)).SetValueAndFlags((byte)_db.GetValue((enumTLO)_iCounter));

                            // The unit of the same slot is taken from the online cache.
                            byte byUnit = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_unit_code_slot, _iCounter - 1525)) as CAttrVarValueEnum1).GetValue();

                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_simul_units_code)).SetValueAndFlags(byUnit);
                            // The unit is stored in the cache and also written, and
                            // enMsExecuteSimulationWait handles the result.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_simul_units_code), (object)byUnit, true);
                        }
                    }
                    break;

                // Writes the next slot after each successful write. It ends when _iCounter is 0
                // (single-write path) or has reached 1525 + 12.
                case enumMethodState.enMsExecuteSimulationWait:
                    {
                        if (!_bComSuccess)
                        {
                            _Progress.Stop();
                            UserConfirmComError("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：");
                            RunNewState(enumMethodState.enMsFinal);
                            return;
                        }

                        // For example after the write with _iCounter 1537 the next pass ends with
                        // the success message.
                        if (_iCounter == 0 || _iCounter >= 1525 + 12)
                        {
                            _Progress.Stop();
                            UserConfirm("Simulation command executed successfully."
                                + "|de|Der Simulationsbefehl wurde erfolgreich ausgeführt."
                                + "|fr|Commande de simulation exécutée avec succès."
                                + "|es|El comando de simulación se ha ejecutado con éxito."
                                + "|it|Comando di simulazione eseguito con successo."
                                + "|jp|シミュレーション コマンドが成功裏に実行されました。"
                                );
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            _Progress.RangeStep();

                            // When the increment lands on 1525 + 11 it moves on to 1525 + 12, so
                            // slot 11 is never written. Slots 0 to 10 and 12 are written in total.
                            if (++_iCounter == 1525 + 11)
                            {
                                _iCounter++;
                            }

                            ChangeState(enumMethodState.enMsExecuteSimulationWait);

                            // Each pass sets the device variable code from the constant selected
                            // by the current _iCounter.
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_simul_dev_var_code)).SetValueAndFlags((byte)_db.GetValue((enumTLO)_iCounter));

                            byte byUnit = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_unit_code_slot, _iCounter - 1525)) as CAttrVarValueEnum1).GetValue();

                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_simul_units_code)).SetValueAndFlags(byUnit);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_simul_units_code), (object)byUnit, true);
                        }
                    }
                    break;

                // Stores the chosen device variable code, finds which of the 13 constants at
                // enumTLO values 1525 to 1537 it equals, and reads that unit code slot.
                case enumMethodState.enMsSimulDevVarCodeStart:
                    (_db.GetAttr(_Attr.AttrId, _Attr.OnOffline) as CAttrVarValue).SetValueAndFlags(_oDeviceValue);
                    // The stored value is converted to an int for comparison with the constants.
                    int iNewUnitCode = Convert.ToInt32(_oDeviceValue);

                    int ii;
                    // The loop leaves ii at the first match, or at 13 when none matched.
                    for (ii = 0; ii < 13; ii++)
                    {
                        if (iNewUnitCode == Convert.ToInt32(_db.GetValue((enumTLO)(1525 + ii))))
                        {
                            break;
                        }
                    }
                    // Without a match slot 0 is used.
                    if (ii >= 13)
                    {
                        ii = 0;
                    }
                    // _iCounter keeps the slot for enMsSimulDevVarCodeRead.
                    _iCounter = ii;

                    ChangeState(enumMethodState.enMsSimulDevVarCodeRead);
                    AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_unit_code_slot, ii), null, false);
                    break;

                // Copies the read slot's unit into the local simulation unit code; a failed read
                // ends without changing it.
                case enumMethodState.enMsSimulDevVarCodeRead:
                    {
                        if (_bComSuccess)
                        {
                            // Copy takes the slot variable first and the local unit variable
                            // second.
                            Copy(_db.GetTLOId(enumTLO.var_unit_code_slot, _iCounter), eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_simul_units_code_local), eOnOfflineIdx.online);
                            // CallUpdate on the local unit code lets its listeners see the new
                            // value.
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_simul_units_code_local)).CallUpdate();
                        }
                        // Both outcomes end the method.
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnEngineeringSelfTest(object sender, EventArgs e)

                // Builds command 41 with CCmd and the _cCmd41RspCodes table and queues it on _db.
                // A newly created CAttrVarValueUInt2 of value 0 serves as the value object, so no
                // cache variable is involved.
                case enumMethodState.enMsSelfTestStart:
                    {
                        ChangeState(enumMethodState.enMsSelfTestWaitResponse);
                        // The two nulls are passed as the command's second and third arguments.
                        CCmd cCmd41 = new CCmd(41, null, null, _cCmd41RspCodes);
                        // OnTransaction is the completion callback, as for the other directly
                        // queued commands.
                        _db.AddMethodTransaction(new CCmdQueueItem(_db,
                            cCmd41, new CAttrVarValueUInt2(0x0000), null, new tSetValueCallBack(OnTransaction)));
                    }
                    break;

                // Reports only whether the command went through; the self-test result itself shows
                // up in the status flags.
                case enumMethodState.enMsSelfTestWaitResponse:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：");
                        }
                        else
                        {
                            UserConfirm("Self-test started. See status flags for result."
                                + "|de|Der Selbsttest wurde gestartet. Das Ergebnis können Sie sich in der Statusanzeige ansehen."
                                + "|fr|Auto-test démarré. Voir les drapeaux d'état pour le résultat."
                                + "|es|Se ha iniciado una autocomprobación. Véase el resultado en los marcadores de estado."
                                + "|it|L'autodiagnosi è stata avviata. Vedi risultato nell'indicazione di stato."
                                + "|jp|セルフテストが始まりました。 結果を、ステータスフラグから見てください。"
                                );
                        }

                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnResetClick(object sender, EventArgs e)

                // Asks for confirmation, reads the join status to pick a wait time, sends command
                // 42 and counts the wait down with a one-second timer before ending.
                case enumMethodState.enMsDeviceResetStart:
                    {
                        if (!UserQuery("Connection will be lost. Confirm device reset."+
                                "|de|Die Verbindung wird unterbrochen. Bitte bestätigen Sie das Zurücksetzen des Gerätes. "+
                                "|fr|La connexion sera perdue. Confirmer la réinitialisation de l'appareil. "+
                                "|es|Se va a perder la conexión. Confirmar el reinicio del equipo. "+
                                "|it|La connessione si interromperà. Confermare il ripristino del dispositivo. "+
                                "|jp|接続は切れるでしょう。 デバイスのリセットを確認してください。 "
                                ))
                        {
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // The bar is started only after the user agreed.
                            _Progress.Start("Execute reset. Please wait..."+
                                "|de|Führen Sie das Zurücksetzen durch. Bitte warten Sie einen Moment..."+
                                "|fr|Exécuter la réinitialisation. Veuillez patienter..."+
                                "|es|Reiniciar. Por favor, espere..."+
                                "|it|Eseguire il ripristino. Attendere..."+
                                "|jp|リセットを実行してください。 お待ちください・・・。"
                                );
                            _Progress.RangeStart(0, 100, 100);

                            // The join status decides the length of the wait after the reset.
                            ChangeState(enumMethodState.enMsDeviceResetWaitJoinStatus);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_join_status), null, false);
                        }
                    }
                    break;

                // Picks the wait time and sends the reset command.
                case enumMethodState.enMsDeviceResetWaitJoinStatus:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirm("Aborting method due to last error"
                            + "|de|Methode wurde aufgrund des letzten Fehlers abgebrochen:"
                            + "|fr|Interrompre la méthode en raison de la dernière erreur :"
                            + "|es|Cancelando el método debido al último error:"
                            + "|it|Metodo annullato a causa dell'ultimo errore"
                            + "|jp|最後のエラーが原因で、メソッドを中断しました。　　");
                            RunNewState(enumMethodState.enMsDeviceResetFin);
                            return;
                        }
                        _Progress.RangeStep();
                        CAttrVarValue cAttrVarValueJS = _db.GetAttrVarValue(eOnOfflineIdx.online,
                                        _db.GetTLOId(enumTLO.var_join_status));
                        // The join status is read as a bit enumeration through GetValueAnyType and
                        // cast to ushort.
                        ushort byJoinStatus = (ushort)(cAttrVarValueJS as CAttrVarValueBitEnum2).GetValueAnyType();

                        // With the joined bit set the wireless reset duration is used; otherwise
                        // the wired one.
                        if ((byJoinStatus & _db.GetValue(enumTLO.en_join_state_Network_Joined)) != 0)
                        {
                            _iCounter = _ciResetDurationWireless;
                        }
                        else
                        {
                            _iCounter = _ciResetDurationWired;
                        }
                        ChangeState(enumMethodState.enMsDeviceResetWaitResponse);
                        // Command 42 reuses the response code table built for command 41.
                        CCmd cCmd42 = new CCmd(42, null, null, _cCmd41RspCodes);
                        // The method dummy variable of the online cache is the value object for
                        // the command.
                        _db.AddMethodTransaction(new CCmdQueueItem(_db,
                            cCmd42, _db.GetAttrVarValue(eOnOfflineIdx.online, _db.GetTLOId(enumTLO.var_method_value_dummy)), null, new tSetValueCallBack(OnTransaction)));
                    }
                    break;

                // After the reset command, restarts the bar and starts the countdown timer.
                case enumMethodState.enMsDeviceResetWaitResponse:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirm("Aborting method due to last error"
                            + "|de|Methode wurde aufgrund des letzten Fehlers abgebrochen:"
                            + "|fr|Interrompre la méthode en raison de la dernière erreur :"
                            + "|es|Cancelando el método debido al último error:"
                            + "|it|Metodo annullato a causa dell'ultimo errore"
                            + "|jp|最後のエラーが原因で、メソッドを中断しました。　　");
                            RunNewState(enumMethodState.enMsDeviceResetFin);
                            return;
                        }

                        // The bar is restarted with the success text for the waiting phase.
                        _Progress.Start("Reset succeeded. Please wait..."+
                                "|de|Das Zurücksetzen wurde erfolgreich durchgeführt. Bitte warten Sie einen Moment..."+
                                "|fr|Réinitialisation réussie. Veuillez patienter..."+
                                "|es|Reinicio completado satisfactoriamente. Por favor, espere..."+
                                "|it|Ripristino riuscito. Attendere..."+
                                "|jp|リセットが成功しました。 お待ちください・・・。"
                                );
                        // The range is one step longer than the countdown and is stepped once at
                        // once.
                        _Progress.RangeStart(100, _iCounter+1);
                        _Progress.RangeStep();

                        ChangeState(enumMethodState.enMsDeviceResetWaitDuration);
                        // OnTimerExpired fires every second and runs enMsDeviceResetWaitDuration.
                        _waitTimer = new System.Threading.Timer(OnTimerExpired, null, _ciOneSecond, _ciOneSecond);
                    }
                    break;

                // One tick per second; at zero the timer stops and the flow ends through
                // enMsDeviceResetFin.
                case enumMethodState.enMsDeviceResetWaitDuration:
                    {
                        _Progress.RangeStep();
                        // Pre-decrement: a duration of 30 waits 30 ticks.
                        if (--_iCounter > 0)
                        {
                            ChangeState(enumMethodState.enMsDeviceResetWaitDuration);
                        }
                        else
                        {
                            StopTimer();
                            RunNewState(enumMethodState.enMsDeviceResetFin);
                        }
                        break;
                    }

                // Common end of the reset flow, stopping the bar for every path.
                case enumMethodState.enMsDeviceResetFin:
                    {
                        _Progress.Stop();
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnUpdateClick(object sender, EventArgs e)

                // Firmware update. Reads the current version, loads and parses the update file,
                // resets the block transfer ports, sends each block in 64-byte sections, triggers
                // the flash and waits for the device to come back.
                case enumMethodState.enMsUpdateFirmwareStart:
                    {
                        _Progress.Start("Load firmware update file."+
                                "|de|Laden Sie die Datei mit der Firmware-Aktualisierung."+
                                "|fr|Charger le fichier de mise à jour du firmware."+
                                "|es|Cargar el archivo de actualización del firmware."+
                                "|it|Caricare i dati dell'aggiornamento firmware."+
                                "|jp|ファームウェア アップデート ファイルをロードください。"
                                );
                        // The bar starts at 0 for loading.
                        _Progress.Set(0);

                        // The numeric version is tried first.
                        ChangeState(enumMethodState.enMsUpdateFirmwareWaitCurVersionNumeric);
                        // Two reads are queued one after the other; the first carries an extra
                        // false flag.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_revision_level), null, false, false);
                        // enMsUpdateFirmwareWaitCurVersionNumeric inspects this extension version
                        // number.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_firmware_extension_version_number), null, false);
                    }
                    break;

                // Falls back to the version string when the numeric read failed or returned
                // VALIDATION_FAILURE.
                case enumMethodState.enMsUpdateFirmwareWaitCurVersionNumeric:
                    {
                        // The message is suppressed in both cases, since a failure only leads to
                        // the fallback.
                        SuppressResponseCodeMessage();

                        // VALIDATION_FAILURE counts like a failure here, even if _bComSuccess is
                        // true.
                        if (!_bComSuccess
                            || _byResponseCode == (byte)eResponseCodes03.VALIDATION_FAILURE)
                        {
                            ChangeState(enumMethodState.enMsUpdateFirmwareWaitCurVersionString);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_firmware_version), null, false);
                        }
                        else
                        {
                            // The numeric version is passed to FlashVersionCheck, which decides
                            // how the flow continues.
                            int iVersion = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_firmware_extension_version_number)) as CAttrVarValueUInt2).GetValue();

                            // The string path below ends in the same check.
                            FlashVersionCheck(iVersion);
                        }
                    }
                    break;

                // Extracts the version number from the version string.
                case enumMethodState.enMsUpdateFirmwareWaitCurVersionString:
                    {
                        if (!_bComSuccess)
                        {
                            FlashFailed(MergeLangs("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：", ComErrorText()));
                        }
                        else
                        {
                            // The string is lower-cased so the optional trailing letter in the
                            // pattern matches either case.
                            string szVersion = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_firmware_version)) as CAttrVarValueAsciiString).GetValueString().ToLower();

                            // Becomes false only when the conversion below throws.
                            bool bRetVal = true;
                            int iVersion = 0;

                            try
                            {
                                // The pattern takes the digits after the dash in text such as
                                // "1.2.3-0456b"; here the number is 456. Without a match iVersion
                                // stays 0 and is still passed on.
                                System.Text.RegularExpressions.Match myMatch = System.Text.RegularExpressions.Regex.Match(szVersion, @"\d+\.\d+\.\d+-(\d\d\d\d+)[a-z]?");

                                // Group 0 is the whole match, so a match with its one capture
                                // group gives a count of 2.
                                if (myMatch.Success
                                    && myMatch.Groups.Count == 2)
                                {
                                    // A digit group too long for an int makes Convert.ToInt32
                                    // throw OverflowException, which the catch turns into the
                                    // failure message.
                                    iVersion = Convert.ToInt32(myMatch.Groups[1].Value);
                                }
                            }
                            catch
                            {
                                // Only conversion errors lead here.
                                bRetVal = false;
                            }

                            // Only a conversion failure ends the method here; a missing match
                            // still goes to FlashVersionCheck with 0.
                            if (!bRetVal)
                            {
                                UserConfirm("Failed to read firmware version from device."
                                    + "|de|Firmware-Version konnte nicht aus Gerät ausgelesen werden."
                                    + "|fr|Echec de lecture de la version du micrologiciel à partir de l'appareil."
                                    + "|es|Ha fallado la lectura de la versión del firmware del dispositivo."
                                    + "|it|Impossibile leggere la versione firmware dal dispositivo."
                                    + "|jp|デバイスからファームウェアバーションを読み込み損ねました。");
                                RunNewState(enumMethodState.enMsFinal);
                            }
                            else
                            {
                                FlashVersionCheck(iVersion);
                            }
                        }
                    }
                    break;

                // Loads the update file. An ftp URL is downloaded with user and password from the
                // cache; any other text is read from disk as a file URL or a plain path.
                case enumMethodState.enMsUpdateFirmwareLoadData:
                    {
                        CAttrVarValue cAttrVarValueFA =
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_firmware_update_file_ftp_url));
                        // The URL, user and password are all trimmed before use.
                        string szFileUrl = (cAttrVarValueFA as CAttrVarValueAsciiString).GetValueString().Trim();

                        cAttrVarValueFA = _db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_firmware_update_ftp_user));
                        string szFtpUser = (cAttrVarValueFA as CAttrVarValueAsciiString).GetValueString().Trim();
                        
                        cAttrVarValueFA = _db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_firmware_update_ftp_pwd));
                        // The password comes from a password attribute type.
                        string szFtpPwd = (cAttrVarValueFA as CAttrVarValuePassword).GetValueString().Trim();

                        // The pattern splits the text after the scheme at the first slash: the
                        // part before it is the server, the slash and the rest form the file path.
                        System.Text.RegularExpressions.Match myMatch = System.Text.RegularExpressions.Regex.Match(szFileUrl, @"^ftp://([^/]+)(/.+)$");

                        // A failed match selects the local file path below.
                        bool bRetVal = myMatch.Success
                                        && myMatch.Groups.Count == 3;
                        string szData = null;

                        // Local file path branch.
                        if (!bRetVal)
                        {
                            string szFilePath = null;
                            // A file URL is stripped of its prefix; otherwise the whole text is
                            // treated as a path.
                            myMatch = System.Text.RegularExpressions.Regex.Match(szFileUrl, @"^file://(.+)$");
                            bRetVal = myMatch.Success
                                        && myMatch.Groups.Count == 2;
                            if (bRetVal)
                            {
                                szFilePath = myMatch.Groups[1].Value;
                            }
                            else
                            {
                                // For example a plain Windows path is used unchanged.
                                szFilePath = szFileUrl;
                            }
                            try
                            {
                                // Any failure to confirm the file leads to the input parameter
                                // error below.
                                bRetVal = System.IO.File.Exists(szFilePath);
                            }
                            catch
                            {
                                bRetVal = false;
                            }
                            if (bRetVal)
                            {
                                // The file content is built up as text in this builder.
                                System.Text.StringBuilder oStringBuilder = new System.Text.StringBuilder();
                                System.IO.FileStream myFileStream = null;

                                try
                                {
                                    myFileStream = System.IO.File.OpenRead(szFilePath);
                                }
                                catch
                                {
                                    bRetVal = false;
                                }
                                
                                if (bRetVal)
                                {
                                    // Buffer of _ciFileIoBufLen bytes.
                                    byte[] abyBuffer = new byte[_ciFileIoBufLen];
                                    // iReadPosition stays 0, so each read refills the buffer from
                                    // its start.
                                    int iReadPosition = 0;
                                    int iCharsRead = 0;
                                    do
                                    {
                                        try
                                        {
                                            // A full buffer continues the loop; a short read,
                                            // including 0 at end of file, ends it.
                                            iCharsRead = myFileStream.Read(abyBuffer, iReadPosition, _ciFileIoBufLen);

                                        }
                                        catch
                                        {
                                            bRetVal = false;
                                            break;
                                        }

                                        // Only the bytes actually read are appended.
                                        for(int i = 0; i < iCharsRead; i++)
                                        {
                                            // Convert.ToChar of a byte keeps its value as the
                                            // character code, so each file byte becomes one
                                            // character.
                                            oStringBuilder.Append(Convert.ToChar(abyBuffer[i]));
                                        }

                                    } while(iCharsRead == _ciFileIoBufLen);
                                    // Closing the stream can also fail, which counts as a load
                                    // failure.
                                    try
                                    {
                                        myFileStream.Close();
                                        myFileStream = null;
                                    }
                                    catch
                                    {
                                        bRetVal = false;
                                    }

                                }
                                // The text is kept only when the whole open, read and close
                                // succeeded.
                                if (bRetVal)
                                {
                                    szData = oStringBuilder.ToString();
                                }
                            }
                            // Missing file, open, read or close failures share this message.
                            if (!bRetVal)
                            {
                                FlashFailed("Wrong input parameters. Failed to load update data."+
                                        "|de|Falsche Eingabeparameter. Daten der Aktualisierung konnten nicht geladen werden."+
                                        "|fr|Paramètres d'entrée incorrects. Echec de chargement des données de mise à jour."+
                                        "|es|Parámetros de entrada incorrectos. Ha ocurrido un fallo al cargar los datos de actualización en línea."+
                                        "|it|Parametri inseriti errati. Non è stato possibile caricare i dati dell'aggiornamento firmware."+
                                        "|jp|誤りのあるインプットパラメータです。 アップデート データをロードし損ねました。"
                                        );
                            }
                        }
                        else
                        {
                            // Group 1 is the server and group 2 the path beginning with a slash.
                            string szFtpServer = myMatch.Groups[1].Value;
                            string szFilePath = myMatch.Groups[2].Value;
                            //create the ftp-client
                            CFtpClient myFtpClient = new CFtpClient(szFtpServer, szFtpUser, szFtpPwd);

                            // login to the ftp-server
                            enumFtpResult iResult = myFtpClient.Login();

                            // Each FTP step runs only when the previous one returned enFtpOk.
                            if (iResult == enumFtpResult.enFtpOk)
                            {
                                // download the update file from the ftp-server
                                iResult = myFtpClient.Download(szFilePath, out szData);
                            }
                            // The connection is closed only after a successful download.
                            if (iResult == enumFtpResult.enFtpOk)
                            {
                                // close the connection
                                iResult = myFtpClient.CloseFtp();
                            }

                            // The first failing FTP step decides the message; its extra text is
                            // appended through MergeLangs.
                            if (iResult != enumFtpResult.enFtpOk)
                            {
                                string szErrorText = String.Empty;

                                switch(iResult)
                                {
                                    case enumFtpResult.enFtpDataSocketFailure:
                                        szErrorText = "Failure during data socket communication:" +
                                        "|de|Kommunikationsfehler: " +
                                        "|fr|Echec durant la communication du socket de données : " +
                                        "|es|Se ha producido un fallo durante la comunicación de datos de la conexión: " +
                                        "|it|Errore durante la comunicazione: " +
                                        "|jp|データ ソケット通信間の失敗：";
                                        break;
                                    case enumFtpResult.enFtpResponseParseError:
                                        szErrorText = "Failed to parse FTP server response:" +
                                        "|de|Antwort des FTP-Servers konnte nicht geparst werden: " +
                                        "|fr|Echec de l'analyse de la réponse du serveur FTP : " +
                                        "|es|El análisis de la respuesta del servidor FTP ha fallado: " +
                                        "|it|Impossibile analizzare la risposta del server FTP: " +
                                        "|jp|ＦＴＰサーバー レスポンスのパースに失敗しました：";
                                        break;
                                    case enumFtpResult.enFtpServerFailure:
                                        szErrorText = "Failure of FTP command:" +
                                        "|de|FTP-Befehl ist fehlgeschlagen: " +
                                        "|fr|Echec de la commande FTP : " +
                                        "|es|El comando FTP ha fallado: " +
                                        "|it|Errore di comando FTP: " +
                                        "|jp|FTP コマンドが失敗しました：";
                                        break;
                                    case enumFtpResult.enFtpServerLoginFailure:
                                        szErrorText = "Failed to login to FTP server:" +
                                        "|de|Login beim FTP-Server ist fehlgeschlagen: " +
                                        "|fr|Echec de connexion au serveur FTP : " +
                                        "|es|El acceso al servidor FTP ha fallado: " +
                                        "|it|Accesso al server FTP non riuscito: " +
                                        "|jp|ＦＴＰサーバーへのログインに失敗しました：";
                                        break;
                                    case enumFtpResult.enFtpServerSocketCloseFailure:
                                        szErrorText = "Failed to close socket:" +
                                        "|de|Anschluss konnte nicht geschlossen werden: " +
                                        "|fr|Echec de fermeture du socket : " +
                                        "|es|Ha fallado el cierre de la conexión:" +
                                        "|it|Impossibile chiudere l'ingresso: " +
                                        "|jp|ソケットを閉じ損ねました：";
                                            break;
                                    case enumFtpResult.enFtpServerSocketConnectFailure:
                                        szErrorText = "Failed to connect socket to server:" +
                                        "|de|Anschluss konnte nicht mit Server verbunden werden: " +
                                        "|fr|Echec de connexion du socket au serveur : " +
                                        "|es|La conexión de la conexión al servidor ha fallado: " +
                                        "|it|Non è stato possibile collegare l'ingresso al server: " +
                                        "|jp|ソケットをサーバーに接続し損ねました：";
                                        break;
                                    case enumFtpResult.enFtpServerSocketFailure:
                                        szErrorText = "Failure during communication:" +
                                        "|de|Ausfall während der Kommunikation: " +
                                        "|fr|Echec durant la communication : " +
                                        "|es|Se ha producido un fallo durante la comunicación: " +
                                        "|it|Errore durante la comunicazione: " +
                                        "|jp|通信間の失敗：";
                                        break;
                                    case enumFtpResult.enFtpSocketClosed:
                                        szErrorText = "Socket was already closed:" +
                                        "|de|Anschluss wurde bereits geschlossen: " +
                                        "|fr|Le socket a déjà été fermé : " +
                                        "|es|La conexión ya estaba cerrada: " +
                                        "|it|L'ingresso è già stato chiuso: " +
                                        "|jp|ソケットはすでに閉じられました：";
                                        break;
                                    default:
                                        szErrorText = "Unknown FTP error:" +
                                        "|de|Unbekannter FTP-Fehler: " +
                                        "|fr|Erreur FTP inconnue : " +
                                        "|es|Error FTP desconocido: " +
                                        "|it|Errore FTP sconosciuto: " +
                                        "|jp|不明の FTP エラー：";
                                        break;
                                }
                                // AddErrorText from the client adds its own details to the chosen
                                // message.
                                szErrorText = MergeLangs(szErrorText, myFtpClient.AddErrorText);
                                FlashFailed(szErrorText);
                                bRetVal = false;
                            }
                        }

                        // Parsing runs only when data was loaded.
                        if (bRetVal)
                        {
                            // CIntelHex parses the loaded text as Intel HEX records.
                            _UpdateData = new CIntelHex(szData);

                            // The update must be valid and contain exactly two blocks.
                            bRetVal = _UpdateData.Valid
                                        && _UpdateData.Count == 2;

                            if (!bRetVal)
                            {
                                // A parse error reports the failing line; a wrong block count
                                // reports the number found.
                                if (!_UpdateData.Valid)
                                {
                                    string szErrorText = "Intel hex data parse error in line:" +
                                    "|de|Fehler im Firmware-Update: " +
                                    "|fr|Erreur d'analyse des données hex. Intel dans la ligne : " +
                                    "|es|Fallo de parseado en la actualización del firmware, en la línea: " +
                                    "|it|Errore di aggiornamento firmware: " +
                                    "|jp|ファームウェア アップデートの失敗：";

                                    FlashFailed(MergeLangs(szErrorText, _UpdateData.Line.ToString()));
                                }
                                else
                                {
                                    // The count found is appended to the message.
                                    string szErrorText = "Number of blocks in update data wrong. Number of blocks found:" +
                                    "|de|Falsche Blockanzahl in den Aktualisierungsdaten. Anzahl der gefundenen Blöcke: " +
                                    "|fr|Nombre de blocs incorrect dans les données mises à jour. Nombre de blocs trouvés : " +
                                    "|es|Número de bloques de datos actualizados erróneos. Número de bloques encontrados: " +
                                    "|it|Numero di blocchi errato nei dati di aggiornamento. Numero di blocchi trovati: " +
                                    "|jp|アップデート データのブロック数が間違っています。 見つかったブロックの数：";
                                    FlashFailed(MergeLangs(szErrorText, _UpdateData.Count.ToString()));
                                }
                            }
                        }

                        // Starts the port reset for every block.
                        if (bRetVal)
                        {
                            // The block cursor starts at block 0.
                            _iCurrentBlock = 0;
                            // Ports start at 0x80 and each further block uses the next port
                            // number.
                            _byCurrentFlashPort = 0x80;

                            // Port, function code ready-to-close, maximum length 64 and starting
                            // byte counter 0 are set in the cache before the write naming the
                            // maximum length is queued.
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_port)).SetValueAndFlags(_byCurrentFlashPort);
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_function_code)).SetValueAndFlags(
                                (byte)_db.GetValue(enumTLO.en_data_transfer_function_code_ready_to_close));
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_maximum_length_supported_by_the_master)).SetValueAndFlags((byte)64);
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_the_starting_master_byte_counter)).SetValueAndFlags((ushort)0);

                            // enMsUpdateFirmwareResetPort handles this write.
                            ChangeState(enumMethodState.enMsUpdateFirmwareResetPort);

                            _Progress.Start("Reset block transfer ports."+
                                    "|de|Setzen Sie die Ports für die Blockübertragung zurück."+
                                    "|fr|Réinitialiser les ports de transfert de bloc."+
                                    "|es|Reiniciar los puertos de transferencia por bloques."+
                                    "|it|Ripristinare le porte per il trasferimento dei blocchi."+
                                    "|jp|ブロック転送ポートをリセットしてください。"
                                    );
                            // The bar is set to 10 for the reset phase.
                            _Progress.Set(10);

                            // The transaction names the maximum length variable with value 64.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_maximum_length_supported_by_the_master),
                                (object)(byte)64, true);
                        }
                    }
                    break;

                // Repeats the ready-to-close reset for each block's port. INVALID_SELECTION is
                // tolerated, and no other result is checked here.
                case enumMethodState.enMsUpdateFirmwareResetPort:
                    {
                        // The message for this code is suppressed.
                        if (_byResponseCode == (byte)eResponseCodes03.INVALID_SELECTION)
                        {
                            SuppressResponseCodeMessage();
                        }

                        // Pre-increment over the block count: with two blocks ports 0x80 and 0x81
                        // are reset, then the wait starts.
                        if (++_iCurrentBlock < _UpdateData.Count)
                        {
                            // The port number increases with the block index.
                            _byCurrentFlashPort++;
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_port)).SetValueAndFlags(_byCurrentFlashPort);
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_function_code)).SetValueAndFlags(
                                (byte)_db.GetValue(enumTLO.en_data_transfer_function_code_ready_to_close));
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_maximum_length_supported_by_the_master)).SetValueAndFlags((byte)64);
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_the_starting_master_byte_counter)).SetValueAndFlags((ushort)0);

                            ChangeState(enumMethodState.enMsUpdateFirmwareResetPort);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_maximum_length_supported_by_the_master),
                                (object)(byte)64, true);
                        }
                        else
                        {
                            // Block cursor and port return to the first block for the data
                            // transfer.
                            _iCurrentBlock = 0;
                            _byCurrentFlashPort = 0x80;

                            ChangeState(enumMethodState.enMsUpdateFirmwareResetTimeOut);

                            _Progress.Start("Wait until port reset completes in device."+
                                    "|de|Bitte warten Sie, bis das Zurücksetzen des Ports im Gerät vollständig durchgeführt wurde."+
                                    "|fr|Attendre la fin de la réinitialisation dans l'appareil."+
                                    "|es|Espere hasta que en el equipo se haya completado la reinicialización de los puertos."+
                                    "|it|Attendere che sia stato completato il ripristino della porta nel dispositivo."+
                                    "|jp|デバイスでポート リセットが完了するまでお待ちください。"
                                    );
                            // The bar shows the reset wait.
                            _Progress.Set(_ciProgressPercentResetTimeOut);
                            // After _ciDelayCloseToOpenPortMS the timer runs
                            // enMsUpdateFirmwareResetTimeOut, which stops it.
                            _waitTimer = new System.Threading.Timer(OnTimerExpired, null,
                                _ciDelayCloseToOpenPortMS, _ciDelayCloseToOpenPortMS);
                        }
                    }
                    break;

                // Opens the port for the current block. It is entered by the timer, first after
                // the port reset and later after each block's close.
                case enumMethodState.enMsUpdateFirmwareResetTimeOut:
                    {
                        // One firing is enough, so the timer stops at once.
                        StopTimer();

                        if (_byResponseCode == (byte)eResponseCodes03.INVALID_SELECTION)
                        {
                            SuppressResponseCodeMessage();
                        }

                        byte[] abyDataBlock = null;
                        // GetDataBlock returns the block's start address and its data.
                        _UpdateData.GetDataBlock(_iCurrentBlock, out _uiCurrentAddress, out abyDataBlock);
                        // The section offset restarts at 0 for every block.
                        _uiCurrentOffset = 0;

                        _db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_port)).SetValueAndFlags(_byCurrentFlashPort);
                        _db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_function_code)).SetValueAndFlags(
                            (byte)_db.GetValue(enumTLO.en_data_transfer_function_code_open_port));
                        _db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_maximum_length_supported_by_the_master)).SetValueAndFlags((byte)64);
                        // The block address is masked with _cuiDeviceIndexUndefined before the
                        // ushort cast to form the starting byte counter.
                        _db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_the_starting_master_byte_counter)).SetValueAndFlags(
                            (ushort)(_uiCurrentAddress & _cuiDeviceIndexUndefined));

                        ChangeState(enumMethodState.enMsUpdateFirmwareOpenPort);

                        _Progress.Start("Transfer firmware data into device."+
                                "|de|Übertragen Sie die Firmware-Daten in das Gerät."+
                                "|fr|Transfert des données du firmware dans l'appareil."+
                                "|es|Transferir datos de firmware al equipo."+
                                "|it|Trasferire i dati firmware nel dispositivo."+
                                "|jp|ファームウェアデータをデバイスへと転送してください。"
                                );
                        // Each block gets its own slice of the bar, from start + block × size to
                        // start + (block + 1) × size − 1, in data length / 64 + 3 steps.
                        _Progress.RangeStart(_ciProgressPercentTransferBlockStart + _iCurrentBlock * _ciProgressPercentTransferBlockSize,
                                _ciProgressPercentTransferBlockStart + (1 + _iCurrentBlock) * _ciProgressPercentTransferBlockSize - 1,
                                abyDataBlock.Length / 64 + 3);

                        // enMsUpdateFirmwareOpenPort handles this open.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_maximum_length_supported_by_the_master),
                            (object)(byte)64, true);
                    }
                    break;

                // Sends the first 64-byte section after opening. NOT_FINISHED and
                // ERR_BAD_DT_INIT_STATUS count as acceptable outcomes of the open; any other
                // failure aborts through FlashFailed.
                case enumMethodState.enMsUpdateFirmwareOpenPort:
                    {
                        // A failure with any other code ends the update.
                        if (!_bComSuccess
                            && _byResponseCode != (byte)eResponseCodes03.NOT_FINISHED
                            && _byResponseCode != (byte)eResponseCodes03.ERR_BAD_DT_INIT_STATUS
                            )
                        {
                            FlashFailed(MergeLangs("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：", ComErrorText()));
                        }
                        else
                        {
                            // The three tolerated codes have their messages suppressed.
                            if (_byResponseCode == (byte)eResponseCodes03.INVALID_SELECTION
                                || _byResponseCode == (byte)eResponseCodes03.NOT_FINISHED
                                || _byResponseCode == (byte)eResponseCodes03.ERR_BAD_DT_INIT_STATUS
                                )
                            {
                                SuppressResponseCodeMessage();
                            }

                            byte[] abyData = null;
                            // The first section starts at offset 0 of the block.
                            _UpdateData.GetDataSection(_iCurrentBlock, _uiCurrentOffset, 64, out abyData);

                            // enMsUpdateFirmwareTransfer handles each section write.
                            ChangeState(enumMethodState.enMsUpdateFirmwareTransfer);

                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_port)).SetValueAndFlags(_byCurrentFlashPort);
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_function_code)).SetValueAndFlags(
                                (byte)_db.GetValue(enumTLO.en_data_transfer_function_code_transfer_data));
                            // The section length goes into the byte count of this message.
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_number_of_bytes_transferred_in_this_message)).SetValueAndFlags((byte)abyData.Length);
                            // The master byte count is the current address, masked the same way as
                            // at the open.
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_the_master_byte_count)).SetValueAndFlags((ushort)(_uiCurrentAddress & _cuiDeviceIndexUndefined));
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_the_slave_byte_count_expected)).SetValueAndFlags((byte)0);
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_data_to_the_slave)).SetValueAndFlags(abyData);

                            // The write names the expected slave byte count with value 0.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_the_slave_byte_count_expected),
                                (object)0, true);

                            _Progress.RangeStep();
                        }
                    }
                    break;

                // After each accepted section advances offset and address by 64 and sends the next
                // section. When GetDataSection returns null the block is complete and the port is
                // set back to ready-to-close.
                case enumMethodState.enMsUpdateFirmwareTransfer:
                    {
                        if (!_bComSuccess)
                        {
                            // This response code during transfer is reported as firmware not
                            // compatible with the hardware.
                            if (_byResponseCode == (byte)eResponseCodes03.ERR_BAD_BURST_Device_Variables)
                            {
                                FlashFailed("Firmware not compatible to identified Hardware."
                                    + "|jp|識別されているハードウェアとファームウェアとには互換性がありません。");
                            }
                            else
                            {
                                FlashFailed(MergeLangs("Failed with error:"
                                    + "|de|Ausfall mit Fehler:"
                                    + "|fr|Echec avec erreur :"
                                    + "|es|Fallo con error:"
                                    + "|it|Non riuscito con errore:"
                                    + "|jp|エラーにより失敗しました：", ComErrorText()));
                            }
                        }
                        else
                        {
                            // Sections start at offsets 0, 64, 128 and so on until no data comes
                            // back.
                            _uiCurrentOffset += 64;
                            _uiCurrentAddress += 64;

                            byte[] abyData = null;
                            // A null section means the block has no data at this offset.
                            _UpdateData.GetDataSection(_iCurrentBlock, _uiCurrentOffset, 64, out abyData);
                    
                            _Progress.RangeStep();

                            // More data continues the transfer in the same state.
                            if (abyData != null)
                            {
                                ChangeState(enumMethodState.enMsUpdateFirmwareTransfer);

                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_port)).SetValueAndFlags(_byCurrentFlashPort);
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_function_code)).SetValueAndFlags(
                                    (byte)_db.GetValue(enumTLO.en_data_transfer_function_code_transfer_data));
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_number_of_bytes_transferred_in_this_message)).SetValueAndFlags((byte)abyData.Length);
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_the_master_byte_count)).SetValueAndFlags((ushort)(_uiCurrentAddress & _cuiDeviceIndexUndefined));
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_the_slave_byte_count_expected)).SetValueAndFlags((byte)0);
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_data_to_the_slave)).SetValueAndFlags(abyData);

                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_the_slave_byte_count_expected),
                                    (object)0, true);
                            }
                            else
                            {
                                // enMsUpdateFirmwareClosePort handles the close write.
                                ChangeState(enumMethodState.enMsUpdateFirmwareClosePort);

                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_port)).SetValueAndFlags(_byCurrentFlashPort);
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_function_code)).SetValueAndFlags(
                                    (byte)_db.GetValue(enumTLO.en_data_transfer_function_code_ready_to_close));
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_maximum_length_supported_by_the_master)).SetValueAndFlags((byte)64);

                                AddMethodTransaction(CConsts.GetEnumDescription(
                                    enumTLO.var_maximum_length_supported_by_the_master),
                                    (object)(byte)64, true);
                            }
                        }
                    }
                    break;

                // After the close, goes to the next block on the next port or, after the last
                // block, prepares the flash. Both paths continue after a _ciDelayCloseToOpenPortMS
                // timer.
                case enumMethodState.enMsUpdateFirmwareClosePort:
                    {
                        // INVALID_SELECTION is tolerated; other failures end the update.
                        if (!_bComSuccess
                            && _byResponseCode != (byte)eResponseCodes03.INVALID_SELECTION)
                        {
                            FlashFailed(MergeLangs("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：", ComErrorText()));
                        }
                        else
                        {
                            if (_byResponseCode == (byte)eResponseCodes03.INVALID_SELECTION)
                            {
                                SuppressResponseCodeMessage();
                            }

                            // With two blocks, block 1 is sent on port 0x81 and then the flash
                            // follows.
                            if (++_iCurrentBlock < _UpdateData.Count)
                            {
                                _byCurrentFlashPort++;
                                ChangeState(enumMethodState.enMsUpdateFirmwareResetTimeOut);
                                _Progress.RangeStep();
                            }
                            else
                            {
                                // enMsUpdateFirmwareCloseWaitFinal runs when the timer fires.
                                ChangeState(enumMethodState.enMsUpdateFirmwareCloseWaitFinal);

                                _Progress.Start("Start firmware flash in device"+
                                        "|de|Starten Sie den Firmware-Flash-Speicher im Gerät."+
                                        "|fr|Démarrer le flashage du firmware dans l'appareil"+
                                        "|es|Empezar el traspaso de memoria flash del firmware al equipo"+
                                        "|it|Avviare la memoria flash firmware nel dispositivo"+
                                        "|jp|デバイスでファームウェア フラッシュを始動させてください。"
                                        );
                                _Progress.Set(_ciProgressPercentTryUpdate);
                            }
                            // One timer serves both paths; the state chosen above decides what it
                            // runs.
                            _waitTimer = new System.Threading.Timer(OnTimerExpired, null,
                                _ciDelayCloseToOpenPortMS, _ciDelayCloseToOpenPortMS);
                        }
                    }
                    break;

                // Triggers the flash once the close delay has passed.
                case enumMethodState.enMsUpdateFirmwareCloseWaitFinal:
                    {
                        // One firing is enough.
                        StopTimer();

                        // The flash update variable is written with the try-update constant.
                        ChangeState(enumMethodState.enMsUpdateFirmwareTryUpdate);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_flash_update),
                            (object)(byte)_db.GetValue(enumTLO.en_flash_update_try_update), true);
                    }
                    break;

                // After the try-update write, waits _ciTryUpdateDuration seconds for the device to
                // restart.
                case enumMethodState.enMsUpdateFirmwareTryUpdate:
                    {
                        if (!_bComSuccess)
                        {
                            FlashFailed(MergeLangs("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：", ComErrorText()));
                        }
                        else
                        {
                            // _iCounter counts these seconds down.
                            _iCounter = _ciTryUpdateDuration;

                            ChangeState(enumMethodState.enMsUpdateFirmwareWaitReset);

                            _Progress.Start("Reset succeeded. Please wait..."+
                                "|de|Das Zurücksetzen wurde erfolgreich durchgeführt. Bitte warten Sie einen Moment..."+
                                "|fr|Réinitialisation réussie. Veuillez patienter..."+
                                "|es|Reinicio completado satisfactoriamente. Por favor, espere..."+
                                "|it|Ripristino riuscito. Attendere..."+
                                "|jp|リセットが成功しました。 お待ちください・・・。"
                                );
                            // The range runs between the reset and waiting-for-ok percentages.
                            _Progress.RangeStart(_ciProgressPercentWaitReset, _ciProgressPercentWaitingForOk, _ciTryUpdateDuration);
                            _waitTimer = new System.Threading.Timer(OnTimerExpired, null, _ciOneSecond, _ciOneSecond);
                        }
                    }
                    break;

                // Counts the restart wait down and then picks the path by connection type.
                case enumMethodState.enMsUpdateFirmwareWaitReset:
                    {
                        _Progress.RangeStep();

                        // Pre-decrement: the wait lasts _ciTryUpdateDuration ticks.
                        if (--_iCounter > 0)
                        {
                            ChangeState(enumMethodState.enMsUpdateFirmwareWaitReset);
                        }
                        else
                        {
                            StopTimer();

                            // The connection type comes from the offline cache.
                            CAttrVarValue cAttrVarValueDC =
                                _db.GetAttrVarValue(eOnOfflineIdx.Offline,
                                    _db.GetTLOId(enumTLO.__DDC__CONNECTION_TYPE));
                            ushort usDDConnectionType = (cAttrVarValueDC as CAttrVarValueEnum2).GetValue();
                            // A wireless connection needs the waiting-for-ok handshake; other
                            // connections go straight to the version read.
                            if (usDDConnectionType == _db.GetValue(enumTLO.en_ddc_connection_type_hart_wireless))
                            {
                                ChangeState(enumMethodState.enMsUpdateFirmwareWaitingForOk);

                                _Progress.Start("Activate firmware update."+
                                        "|de|Aktivieren Sie die Firmware-Aktualisierung."+
                                        "|fr|Activer la mise à jour du firmware."+
                                        "|es|Activar la actualización del firmware."+
                                        "|it|Attivare l'aggiornamento firmware."+
                                        "|jp|ファームウェア アップデートを起動してください。"
                                        );
                                _Progress.Set(_ciProgressPercentWaitingForOk);
                                // The flash update state is read next.
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_flash_update), null, false);
                            }
                            else
                            {
                                // Without the handshake the new version is read at once.
                                ChangeState(enumMethodState.enMsUpdateFirmwareWaitVersionRead);
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_firmware_version), null, false);
                            }
                        }
                    }
                    break;

                // The device must report waiting-for-ok, which is then answered with update-ok.
                case enumMethodState.enMsUpdateFirmwareWaitingForOk:
                    {
                        if (!_bComSuccess)
                        {
                            FlashFailed(MergeLangs("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：", ComErrorText()));
                        }
                        else
                        {
                            CAttrVarValue cAttrVarValueFU =
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_flash_update));
                            byte byFlashUpdate = (cAttrVarValueFU as CAttrVarValueEnum1).GetValue();

                            // Any other reported state ends the update with an error.
                            if (byFlashUpdate != (byte)_db.GetValue(enumTLO.en_flash_update_waiting_for_ok))
                            {
                                FlashFailed("Device failed to sent waiting for OK after flash update."+
                                        "|de|Während des Firmware-Update ist ein Fehler aufgetreten."+
                                        "|fr|Echec de l'appareil lors de l'émission, attente de l'indication OK après flashage de la mise à jour."+
                                        "|es|Ha ocurrido un error durante la actualización del firmware."+
                                        "|it|Errore durante l'aggiornamento firmware."+
                                        "|jp|ファームウェア アップデート間に エラーがありました。"
                                        );
                            }
                            else
                            {
                                ChangeState(enumMethodState.enMsUpdateFirmwareWaitUpdateOk);

                                _Progress.Start("Wait for activation to complete."+
                                        "|de|Bitte warten Sie, bis die Aktivierung abgeschlossen ist."+
                                        "|fr|Attendre la fin de l'activation."+
                                        "|es|Espere hasta que se haya completado la activación."+
                                        "|it|Attendere che l'attivazione sia stata completata."+
                                        "|jp|起動が完了するのをお待ちください。"
                                        );
                                _Progress.Set(_ciProgressPercentWaitUpdateOk);
                                // The update-ok constant is written, and the device is expected to
                                // report update running.
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_flash_update),
                                    (object)(byte)_db.GetValue(enumTLO.en_flash_update_update_ok), true);
                            }
                        }
                    }
                    break;

                // Checks that the device reports update running after the update-ok write.
                case enumMethodState.enMsUpdateFirmwareWaitUpdateOk:
                    {
                        if (!_bComSuccess)
                        {
                            FlashFailed(MergeLangs("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：", ComErrorText()));
                        }
                        else
                        {
                            CAttrVarValue cAttrVarValueFU =
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_flash_update));
                            byte byFlashUpdate = (cAttrVarValueFU as CAttrVarValueEnum1).GetValue();

                            // Any other state ends the update with an error.
                            if (byFlashUpdate != (byte)_db.GetValue(enumTLO.en_flash_update_update_running))
                            {
                                FlashFailed("Device responded not with update running."+
                                        "|de|Die neue Firmware konnte nicht gestartet werden."+
                                        "|fr|L'adapteur répond \"La mise à jour n'a pas pu être réalisée\"."+
                                        "|es|El adaptador responde que \"la actualización no se ha realizado\"."+
                                        "|it|L'adattatore avvisa che non è possibile eseguire l'aggiornamento."+
                                        "|jp|新しいファームウェアは開始することができませんでした。"
                                        );
                            }
                            else
                            {
                                // The version is read once more before the success message.
                                ChangeState(enumMethodState.enMsUpdateFirmwareWaitVersionRead);
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_firmware_version), null, false);
                            }
                        }
                    }
                    break;

                // The result of the final version read is not examined here; reaching this state
                // shows success and ends.
                case enumMethodState.enMsUpdateFirmwareWaitVersionRead:
                    {
                        _Progress.Stop();

                        // The success message is shown after the bar was stopped.
                        UserConfirm("Software update succeeded. Device runs now the new firmware."+
                                "|de|Software-Aktualisierung wurde erfolgreich durchgeführt. Auf dem Gerät wird nun die neue Firmware ausgeführt."+
                                "|fr|Mise à jour du logiciel réussie. L'appareil exécute à présent le nouveau firmware."+
                                "|es|La actualización de software se ha completado satisfactoriamente. El equipo ejecuta ahora el nuevo firmware."+
                                "|it|Aggiornamento del software eseguito con successo. Il dispositivo utilizza ora il nuovo firmware."+
                                "|jp|ソフトウェアのアップデートが成功しました。 今デバイスには新しいファームウェアが走ります。"
                                );
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnApplyJoining(object sender, EventArgs e)

                // Writes the join settings. The network id comes first, then the join key if one
                // is written, then the join mode.
                case enumMethodState.enMsJoinNetworkStart:
                    {
                        if (!UserQuery("Write join values to device?"+
                                "|de|Sollen die Verbindungswerte zum Gerät geschrieben werden?"+
                                "|fr|Ecrire les valeurs de jonction dans l'appareil ?"+
                                "|es|¿Escribir los valores de conexión en el equipo?"+
                                "|it|Scrivere i valori di connessione nel dispositivo?"+
                                "|jp|接続値をデバイスに書き込みますか。"
                                ))
                        {
                            // A refusal informs the user and ends without device traffic.
                            UserConfirm("No action taken"+
                                        "|de|Es wurde keine Maßnahme ergriffen."+
                                        "|fr|Aucune action prise"+
                                        "|es|No se ha llevado a cabo ninguna acción"+
                                        "|it|Non è stata eseguita alcuna operazione"+
                                        "|jp|処置が取られませんでした。"
                                        );
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // The join mode is read from the online cache.
                            _byJoinMode = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                                _db.GetTLOId(enumTLO.var_join_mode)) as CAttrVarValueEnum1).GetValue();
                            // A join mode of 2 is written as 1; other values are written
                            // unchanged.
                            if (_byJoinMode == 2)
                            {
                                _byJoinMode = 1;
                            }

                            // The join key has four parts; the first non-zero part among parts 1
                            // to 4 decides that a key is written.
                            uint iJnoinKey = (uint)_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_join_key_1)).GetValueAnyType();

                            // When all four parts are 0 no key is written, and the device is asked
                            // instead whether it already has one.
                            _bWriteJoinKey = iJnoinKey != 0;
                            if (!_bWriteJoinKey)
                            {
                                iJnoinKey = (uint)_db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_join_key_2)).GetValueAnyType();
                                _bWriteJoinKey = iJnoinKey != 0;
                                if (!_bWriteJoinKey)
                                {
                                    iJnoinKey = (uint)_db.GetAttrVarValue(eOnOfflineIdx.online,
                                        _db.GetTLOId(enumTLO.var_join_key_3)).GetValueAnyType();
                                    _bWriteJoinKey = iJnoinKey != 0;
                                    if (!_bWriteJoinKey)
                                    {
                                        iJnoinKey = (uint)_db.GetAttrVarValue(eOnOfflineIdx.online,
                                            _db.GetTLOId(enumTLO.var_join_key_4)).GetValueAnyType();
                                        _bWriteJoinKey = iJnoinKey != 0;
                                    }
                                }
                            }
                            // Even a non-zero key is withheld when the handling attribute of key
                            // part 1 has bit 0x2 clear.
                            if (_bWriteJoinKey)
                            {
                                // The handling attribute is attribute type 2 of join key part 1.
                                CAttrVarHandling cAttrJoinKey =
                                        _db.GetAttr(CDataBase.TLOAttrTypeId2AttrId(_db.GetTLOId(enumTLO.var_join_key_1), 2),
                                            eOnOfflineIdx.online) as CAttrVarHandling;
                                // A missing handling attribute leaves the decision unchanged.
                                if (cAttrJoinKey != null
                                    && (((int)cAttrJoinKey.GetValue() & 0x00000002) == 0))
                                {
                                    _bWriteJoinKey = false;
                                }
                            }
                            // With a key the network id is written at once; without one,
                            // device-specific status 0 is read first.
                            if (_bWriteJoinKey)
                            {
                                ChangeState(enumMethodState.enMsJoinNetworkWaitIdWritten);

                                // The network id is written from the online cache.
                                ushort byJoinId = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                        _db.GetTLOId(enumTLO.var_network_id)) as CAttrVarValueUInt2).GetValue();

                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_network_id),
                                    (object)byJoinId, true);
                            }
                            else
                            {
                                // enMsJoinNetworkWaitKeyWrittenStatus checks whether the device
                                // already holds a key.
                                ChangeState(enumMethodState.enMsJoinNetworkWaitKeyWrittenStatus);
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_0), null, false);
                            }
                        }
                    }
                    break;

                // Without a key to write, the join proceeds only if the device reports a key
                // already set.
                case enumMethodState.enMsJoinNetworkWaitKeyWrittenStatus:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Failed with error:"
                                + "|de|Ausfall mit Fehler:"
                                + "|fr|Echec avec erreur :"
                                + "|es|Fallo con error:"
                                + "|it|Non riuscito con errore:"
                                + "|jp|エラーにより失敗しました：");
                            RunNewState(enumMethodState.enMsFinal);
                            return;
                        }

                        // Status byte 0 is read through the one-byte interface.
                        byte byDevStatus0 = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_device_specific_status_0)) as IAttrValueUnsignedInteger1).GetValue();

                        // The no-join-key bit stops the join with two messages.
                        if ((byDevStatus0
                            & _db.GetValue(enumTLO.en_device_specific_status_0_no_join_key_set)) != 0)
                        {
                            UserConfirm("No Join Key Set!"+
                                        "|de|Es wurde kein Netzwerkpasswort festgelegt!"+
                                        "|fr|Aucune clé de jonction configurée !"+
                                        "|es|¡No se ha definido ninguna contraseña!"+
                                        "|it|Non è stata impostata una password di rete!"+
                                        "|jp|ネットワークパスワードが設定されませんでした。"
                                        );
                            // The second message states that nothing was changed.
                            UserConfirm("No action taken"+
                                        "|de|Es wurde keine Maßnahme ergriffen."+
                                        "|fr|Aucune action prise"+
                                        "|es|No se ha llevado a cabo ninguna acción"+
                                        "|it|Non è stata eseguita alcuna operazione"+
                                        "|jp|処置が取られませんでした。"
                                        );
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // The device holds a key, so the network id is written next.
                            ChangeState(enumMethodState.enMsJoinNetworkWaitIdWritten);

                            ushort byJoinId = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_network_id)) as CAttrVarValueUInt2).GetValue();

                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_network_id),
                                (object)byJoinId, true);
                        }
                    }
                    break;

                // Handles the network id write and then queues the key and join mode writes.
                case enumMethodState.enMsJoinNetworkWaitIdWritten:
                    {
                        // Any failure ends the join.
                        if (!_bComSuccess)
                        {
                            // ACCESS_RESTRICTED is explained as the adapter already being
                            // connected.
                            if (_byResponseCode == (byte)eResponseCodes03.ACCESS_RESTRICTED)
                            {
                                SuppressResponseCodeMessage();

                                UserConfirm("The access was restricted, because the adapter is connected with the network already."+
                                        "|de|Der Zugang wurde beschränkt, da der Adapter bereits mit dem Netzwerk verbunden ist."+
                                        "|fr|L'accès a été limité parce que l'adaptateur est déjà connecté au réseau."+
                                        "|es|El acceso ha sido restringido porque el adaptador ya está conectado a la red."+
                                        "|it|L'accesso è stato limitato, poiché l'adattatore è già connesso alla rete."+
                                        "|jp|アダプターがネットワークにすでに接続されているため、アクセスは制限されました。"
                                        );
                            }
                            else
                            {
                                UserConfirmComError("Failed with error:"
                                    + "|de|Ausfall mit Fehler:"
                                    + "|fr|Echec avec erreur :"
                                    + "|es|Fallo con error:"
                                    + "|it|Non riuscito con errore:"
                                    + "|jp|エラーにより失敗しました：");
                            }
                            // All failures end here.
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // PASSED_PARAMETER_TOO_LARGE comes with a successful write and only
                            // informs the user that the id change is pending.
                            if (_byResponseCode == (byte)eResponseCodes03.PASSED_PARAMETER_TOO_LARGE)
                            {
                                SuppressResponseCodeMessage();

                                UserConfirm("Network ID change pending. New Network ID will be used next join."+
                                        "|de|Änderung der Netzwerk-ID steht an. Neue Netzwerk-ID wird beim nächsten Verbindungsaufbau verwendet."+
                                        "|fr|Changement d'ID de réseau en cours. La nouvelle ID de réseau sera utilisée à la prochaine jonction."+
                                        "|es|Cambio de ID de red pendiente. En la siguiente comunicación se va a utilizar el nuevo ID de red."+
                                        "|it|Modifica ID di rete in sospeso. Il nuovo ID di rete sarà utilizzato alla prossima connessione."+
                                        "|jp|ネットワークＩＤ変更の保留中です。 新しいネットワークＩＤは次の接続で使用されるでしょう。"
                                        );
                            }

                            // enMsJoinNetworkWaitResponse handles the writes queued below.
                            ChangeState(enumMethodState.enMsJoinNetworkWaitResponse);

                            ushort uiJoinNetworkId = (_db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_network_id)) as CAttrVarValueUInt2).GetValue();

                            // Only when a key was chosen for writing is it sent.
                            if (_bWriteJoinKey)
                            {
                                uint ulNetworkPassKey = (uint)_db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_join_key_1)).GetValueAnyType();

                                // The transaction names key part 1 with that part's value and an
                                // extra false flag.
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_join_key_1),
                                        (object)ulNetworkPassKey, true, false);
                            }

                            // The join mode goes last, with both trailing flags true.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_join_mode), (object)_byJoinMode, true, true);
                        }
                    }
                    break;

                // Reports the join result. On success it clears the edit flags of the four key
                // parts, which relies on var_join_key_1 to var_join_key_4 being consecutive
                // enumTLO values.
                case enumMethodState.enMsJoinNetworkWaitResponse:
                    {
                        if (!_bComSuccess)
                        {
                            if (_byResponseCode == (byte)eResponseCodes03.ACCESS_RESTRICTED)
                            {
                                SuppressResponseCodeMessage();

                                UserConfirm("The access was restricted, because the adapter is connected with the network already."+
                                        "|de|Der Zugang wurde beschränkt, da der Adapter bereits mit dem Netzwerk verbunden ist."+
                                        "|fr|L'accès a été limité parce que l'adaptateur est déjà connecté au réseau."+
                                        "|es|El acceso ha sido restringido porque el adaptador ya está conectado a la red."+
                                        "|it|L'accesso è stato limitato, poiché l'adattatore è già connesso alla rete."+
                                        "|jp|アダプターがネットワークにすでに接続されているため、アクセスは制限されました。"
                                        );
                            }
                            else
                            {
                                UserConfirmComError("Failed with error:"
                                    + "|de|Ausfall mit Fehler:"
                                    + "|fr|Echec avec erreur :"
                                    + "|es|Fallo con error:"
                                    + "|it|Non riuscito con errore:"
                                    + "|jp|エラーにより失敗しました：");
                            }
                        }
                        else
                        {
                            // reset edit flags
                            for (enumTLO eTLOId = enumTLO.var_join_key_1;
                                (int)eTLOId <= (int)enumTLO.var_join_key_4;
                                eTLOId++)
                            {
                                // Each key part is cast to the password attribute type to reset
                                // its edit flags.
                                CAttrVarValueUInt4Password cAttr =
                                    _db.GetAttrVarValue(eOnOfflineIdx.online, _db.GetTLOId(eTLOId))
                                        as CAttrVarValueUInt4Password;

                                cAttr.ResetEditFlags();
                            }

                            // The success message follows the reset.
                            UserConfirm("Join values written to device."+
                                        "|de|Die Verbindungswerte wurden zum Gerät geschrieben."+
                                        "|fr|Valeurs de jonction écrites dans l'appareil."+
                                        "|es|Los valores de conexión se han escrito en el equipo."+
                                        "|it|I valori di connessione sono stati scritti nel dispositivo."+
                                        "|jp|接続値はデバイスに書き込まれました。"
                                        );
                        }

                        // All outcomes end the method.
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                // Requests active advertising, but only when the join status shows normal
                // operation commencing.
                case enumMethodState.enMsRequestActiveAdvertisingStart:
                    {
                        CAttrVarValue cAttrVarValueJS =
                            _db.GetAttrVarValue(eOnOfflineIdx.online,
                                _db.GetTLOId(enumTLO.var_join_status));
                        // The join status is read through the two-byte interface.
                        ushort byJoinStatus = (cAttrVarValueJS as Types.IAttrValueUnsignedInteger2).GetValue();

                        // Without that bit the method refuses and ends.
                        if ((byJoinStatus & _db.GetValue(enumTLO.en_join_state_Normal_Operation_Commencing)) == 0)
                        {
                            UserConfirm("Execution of this method at the moment not allowed. Join Device first."+
                                    "|de|Die Verwendung dieser Methode ist derzeit nicht zulässig. Verbinden Sie das Gerät zuerst mit dem Netzwerk."+
                                    "|fr|L'exécution de cette méthode n'est pas autorisée à ce stade. D'abord joindre l'appareil."+
                                    "|es|En estos momento no es posible ejecutar este método. Antes es necesario conectarse al equipo."+
                                    "|it|Al momento l'uso di questo metodo non è consentito. Il dispositivo deve essere prima collegato alla rete."+
                                    "|jp|目下のこのメソッドの実行は許されていません。 最初にデバイスに接続してください。"
                                    );
                            RunNewState(enumMethodState.enMsFinal);
                        }
                        else
                        {
                            // The wait state handles the shed time write.
                            ChangeState(enumMethodState.enMsRequestActiveAdvertisingWaitResponse);

                            cAttrVarValueJS =
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_advertising_shed_time_local));
                            // The local shed time is moved into the device shed time variable
                            // through GetValueParts and SetValueParts.
                            long lTimeToShed = 0;
                            (cAttrVarValueJS as CAttrVarValueTimeValue4).GetValueParts(out lTimeToShed);

                            cAttrVarValueJS =
                                _db.GetAttrVarValue(eOnOfflineIdx.online,
                                    _db.GetTLOId(enumTLO.var_advertising_shed_time));
                            (cAttrVarValueJS as CAttrVarValueTimeValue4).SetValueParts(lTimeToShed);

                            // The write passes null with the write flag, so the value set in the
                            // cache above is the one to send.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_advertising_shed_time), null, true);
                        }
                    }
                    break;

                // Reports the result of the shed time write and ends.
                case enumMethodState.enMsRequestActiveAdvertisingWaitResponse:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Failed with error:"
                                    + "|de|Ausfall mit Fehler:"
                                    + "|fr|Echec avec erreur :"
                                    + "|es|Fallo con error:"
                                    + "|it|Non riuscito con errore:"
                                    + "|jp|エラーにより失敗しました：");
                        }
                        else
                        {
                            UserConfirm("Active advertising request started."+
                                "|de|Anforderung einer aktiven Verbindungsaufforderung wurde gestartet."+
                                "|fr|Demande de publicité active démarrée."+
                                "|es|Se ha iniciado una búsqueda de avisos activa."+
                                "|it|Avviata richiesta per avviso di connessione attiva"+
                                "|jp|アクティブ通知要求が始まりました。"
                                );
                        }

                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnResetTempMinMaxClick(object sender, EventArgs e)

                // Resets the stored minimum and maximum temperatures after confirmation.
                case enumMethodState.enMsResetTempMinMaxStart:
                    {
                        // UserMessage returning true lets the reset go ahead.
                        if (UserMessage("Execute min/max temperature reset?"+
                                        "|de|Soll die Mindest-/Maximaltemperatur zurückgesetzt werden?"+
                                        "|fr|Exécuter l'initialisation de la température min/max ?"+
                                        "|es|¿Restablecer la temperatura máx./mín.?"+
                                        "|it|Ripristinare la temperatura min/max?"+
                                        "|jp|最小/ 最大温度リセットを実行しますか。"
                                        ))
                        {
                            ChangeState(enumMethodState.enMsResetTempMinMaxWaitResponse);
                            // The reset variable is written as byte 3.
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_reset_temp_min_max),
                                (object)(byte)3, true);
                        }
                        else
                        {
                            UserConfirm("No action taken"+
                                        "|de|Es wurde keine Maßnahme ergriffen."+
                                        "|fr|Aucune action prise"+
                                        "|es|No se ha llevado a cabo ninguna acción"+
                                        "|it|Non è stata eseguita alcuna operazione"+
                                        "|jp|処置が取られませんでした。"
                                        );
                            RunNewState(enumMethodState.enMsFinal);
                        }
                    }
                    break;

                // Reports the result of the reset write and ends.
                case enumMethodState.enMsResetTempMinMaxWaitResponse:
                    {
                        if (!_bComSuccess)
                        {
                            UserConfirmComError("Failed with error:"
                                    + "|de|Ausfall mit Fehler:"
                                    + "|fr|Echec avec erreur :"
                                    + "|es|Fallo con error:"
                                    + "|it|Non riuscito con errore:"
                                    + "|jp|エラーにより失敗しました：");
                        }
                        else
                        {
                            UserConfirm("Min/max temperature reset executed."+
                                        "|de|Mindest-/Maximaltemperatur wurde zurückgesetzt."+
                                        "|fr|Initialisation de la température min/max exécutée."+
                                        "|es|Temperatura máx./mín. restablecida."+
                                        "|it|È stata reimpostata la temperatura min/max."+
                                        "|jp|最小 / 最大温度リセットが実行されました。"
                                        );
                        }

                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;
              
                #endregion


                #region State Machine: void OnBurstEditWritten(object sender, PropertySheetApply.UpdateStatusEventArgs e)

                // Clears the edit flags of all burst and event edit variables without any device
                // traffic.
                case enumMethodState.enMsBurstEditWrittenStart:
                    {
                        // Ten burst slots, nine edit variables each.
                        for (int i = 0; i < 10; i++)
                        {
                            ResetEditFlags(enumTLO.var_burst_mode_control_code_edit, i);
                            ResetEditFlags(enumTLO.var_burst_sub_device_index_edit, i);
                            ResetEditFlags(enumTLO.var_burst_period_edit, i);
                            ResetEditFlags(enumTLO.var_burst_max_period_edit, i);
                            ResetEditFlags(enumTLO.var_burst_trigger_mode_code_edit, i);
                            ResetEditFlags(enumTLO.var_burst_device_variable_class_edit, i);
                            ResetEditFlags(enumTLO.var_burst_units_code_edit, i);
                            ResetEditFlags(enumTLO.var_burst_trigger_level_edit, i);
                            ResetEditFlags(enumTLO.var_burst_extended_command_number_edit, i);

                            // Each slot has eight device variable code and unit code entries,
                            // indexed entry first, slot second.
                            for (int j = 0; j < 8; j++)
                            {
                                ResetEditFlags(enumTLO.var_burst_device_variable_code_edit, j, i);
                                ResetEditFlags(enumTLO.var_burst_units_code_set, j, i);
                            }
                        }

                        // Five event slots, twelve variables each.
                        for (int i = 0; i < 5; i++)
                        {
                            ResetEditFlags(enumTLO.var_event_notification_control_code_edit, i);
                            ResetEditFlags(enumTLO.var_event_sub_device_index_edit, i);
                            ResetEditFlags(enumTLO.var_event_type_word_set, i);
                            ResetEditFlags(enumTLO.var_event_notification_retry_time_edit, i);
                            ResetEditFlags(enumTLO.var_event_maximum_update_time_edit, i);
                            ResetEditFlags(enumTLO.var_event_cleared_reset_duration_set, i);
                            ResetEditFlags(enumTLO.var_event_activated_delay_set, i);
                            ResetEditFlags(enumTLO.var_event_error_recovery_device_status_set, i);
                            ResetEditFlags(enumTLO.var_event_mask_device_status_edit, i);
                            ResetEditFlags(enumTLO.var_event_mask_device_operating_mode_edit, i);
                            ResetEditFlags(enumTLO.var_event_notification_bit_mask_device_status_set, i);
                            ResetEditFlags(enumTLO.var_event_notification_bit_mask_device_operating_mode_set, i);

                            // The four additional device status entries are listed one by one.
                            ResetEditFlags(enumTLO.var_event_error_recovery_additional_device_status_set, 0, i);
                            ResetEditFlags(enumTLO.var_event_error_recovery_additional_device_status_set, 1, i);
                            ResetEditFlags(enumTLO.var_event_error_recovery_additional_device_status_set, 2, i);
                            ResetEditFlags(enumTLO.var_event_error_recovery_additional_device_status_set, 3, i);

                            // 17 device-specific status entries per slot.
                            for (int j = 0; j < 17; j++)
                            {
                                ResetEditFlags(enumTLO.var_event_error_recovery_device_specific_status_set, j, i);
                            }
                        }

                        // The method ends at once.
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion


                #region State Machine: void OnRefreshClick(object sender, EventArgs e)

                // Reads the device count and then the tag of each device, reporting the last index
                // reached through ReportAddressControlLiveList.
                case enumMethodState.enMsRefreshLiveListStart:
                    {
                        _Progress.Start("Wait until device list is read..."+
                            "|de|Bitte warten Sie, bis die Geräteliste gelesen wurde..."+
                            "|fr|Attendre que la liste d'appareils soit lue..."+
                            "|es|Espere hasta que se haya leído toda la lista de equipos..."+
                            "|it|Attendi la lettura dell'elenco dei dispositivi..."+
                            "|jp|デバイスリストが読みこまれるまでお待ちください…。"
                            );

                        //first read the number of sub-devices
                        ChangeState(enumMethodState.enMsRefreshLiveListNbrSubDevs);
                        // The count is read first.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_number_of_devices_detected), null, false);
                    }
                    break;

                // Uses the count to start tag reads or to report an empty list.
                case enumMethodState.enMsRefreshLiveListNbrSubDevs:
                    {
                        // A failed count read reports 0.
                        if (!_bComSuccess)
                        {
                            ReportAddressControlLiveList(0);
                        }
                        else
                        {
                            CAttrVarValue cAttrVarValue;

                            cAttrVarValue =
                                _db.GetAttrVarValue(eOnOfflineIdx.online, _db.GetTLOId(enumTLO.var_number_of_devices_detected));
                            // The as-cast expects an unsigned two-byte attribute.
                            int iNbrOfDevices = (cAttrVarValue as CAttrVarValueUInt2).GetValue();

                            // No devices also report 0.
                            if (iNbrOfDevices == 0)
                            {
                                ReportAddressControlLiveList(0);
                            }
                            else
                            {
                                // n + 1 steps, one of which is taken at once.
                                _Progress.RangeStart(0, 100, iNbrOfDevices + 1);
                                _Progress.RangeStep();

                                // Tags are read from index 1.
                                _iCounter = 1;
                                ChangeState(enumMethodState.enMsRefreshLiveListReadSubDev);
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_tag, _iCounter), null, false);
                            }
                        }
                    }
                    break;

                // Handles one tag read and requests the next.
                case enumMethodState.enMsRefreshLiveListReadSubDev:
                    {
                        // One step per tag read, failed or not.
                        _Progress.RangeStep();

                        if (!_bComSuccess)
                        {
                            ReportAddressControlLiveList(_iCounter);
                        }
                        else
                        {
                            CAttrVarValue cAttrVarValueND =
                                _db.GetAttrVarValue(eOnOfflineIdx.online, _db.GetTLOId(enumTLO.var_number_of_devices_detected));

                            // The count is read again from the cache on every pass.
                            int iNbrOfDevices = (cAttrVarValueND as CAttrVarValueUInt2).GetValue();

                            // With 2 devices tags 1 and 2 are read and the report receives 3. A
                            // failure while reading tag 2 reports 2.
                            if (++_iCounter > iNbrOfDevices)
                            {
                                ReportAddressControlLiveList(_iCounter);
                            }
                            else
                            {
                                ChangeState(enumMethodState.enMsRefreshLiveListReadSubDev);
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_tag, _iCounter), null, false);
                            }
                        }
                    }
                    break;

                #endregion


                #region State Machine: void OnDTMBampCopyBurstPeriod(object sender, EventArgs e)

                // Applies a new burst period. _iCounter must already hold the burst slot, because
                // this state does not set it.
                case enumMethodState.enMsCopyBurstPeriodStart:
                    {
                        // The slot's trigger mode is read from the edit variable on the
                        // attribute's side.
                        byte btBurstMode = Convert.ToByte(_db.GetAttrVarValue(_Attr.OnOffline,
                            _db.GetTLOId(enumTLO.var_burst_trigger_mode_code_edit, _iCounter)).GetValueAnyType());

                        // In continuous trigger mode the maximum period edit variable is set to
                        // the same value.
                        if (btBurstMode == _db.GetValue(enumTLO.en_trigger_mode_continuous))
                        {
                            CAttrVarValue cAttrVarValuetp =
                                _db.GetAttrVarValue(_Attr.OnOffline,
                                    _db.GetTLOId(enumTLO.var_burst_max_period_edit, _iCounter));

                            // SetValue receives null as its callback here.
                            cAttrVarValuetp.SetValue(_oDeviceValue,null);
                        }

                        (_Attr as CAttrVarValue).SetValue(_oDeviceValue, (tSetValueCallBack)_CallBackOnFin);

                        // No transaction is queued, so the method ends at once.
                        RunNewState(enumMethodState.enMsFinal);
                    }
                    break;

                #endregion

                // Common end of every flow.
                case enumMethodState.enMsFinal:
                    // The method is deactivated in the database before the state goes back to
                    // idle.
                    _db.MethodActivate(false);

                    // Idle is set before the callback runs, so a callback that starts another
                    // method finds the machine idle.
                    ChangeState(enumMethodState.enMsIdle);

                    // FinalCallBack receives the stored callback, the execution status and the
                    // attribute.
                    FinalCallBack(_CallBackOnFin, _eMethodExecStatus, _Attr);
                    break;
            }
        }
    }
}
