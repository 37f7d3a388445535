/*
 * Runs the step sequence of a device method and ends it. ChangeState checks each requested move
 * against a fixed table of allowed successors for _enState. Any move that is not in the table sets
 * enMsFinal instead. Attribute transactions (OnTransaction) and timer ticks (OnTimerExpired) both
 * lead into ExecuteState. OnTransaction first stores the communication result in _bComSuccess and
 * _byResponseCode so the next step can read it. FinalCallBack reports the result to a
 * caller-supplied delegate and then releases _callBackMethodBlocker once, and the user-dialog
 * helpers wrap MessageBox with fixed button groups.
 */
using System;
using Types;
using DeviceDriver;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    public partial class CMethod : SDKTYPELIBLib.ISDKAsyncStatus
    {
        // finalisiert den Differenzmodus und löschen ggf. den Call Back
        void FinalCallBack(object callBack, Types.eMethodExecStatus stat, CAttr attr)
        {
            // When callBack is null, the type-specific notification below is skipped, but the
            // blocker release further down still runs.
            if (callBack != null)
            {
                //Am Ende einer Wertänderung, finalisiert der Call Back die
                //Wertänderung.
                if (callBack is tMethodExecCallBack)
                {
                    // This delegate gets only the final status, and stat is passed through
                    // unchanged.
                    Types.tMethodExecCallBack cb = (Types.tMethodExecCallBack)callBack;
                    // Any exception from the callback is caught and discarded. This keeps the
                    // blocker release at the end of the method from being skipped by a failing
                    // receiver.
                    try
                    {
                       cb.Invoke(stat);
                    }
                    catch (System.Exception)
                    {

                    }
                }
                else if (callBack is Types.tSetValueCallBack)
                {
                    // This delegate gets the attribute itself and a parameter-flag set rebuilt
                    // from the attribute's current flags.
                    Types.tSetValueCallBack cb = (Types.tSetValueCallBack)callBack;
                    Types.tAttributeFlags flags; Types.tParamFlags paramFlags;
                    // Flags are read from attr only on this path, so attr must be non-null
                    // whenever callBack is a tSetValueCallBack. The tMethodExecCallBack path never
                    // touches attr.
                    attr.GetFlags(out flags, out paramFlags);
                    // Whatever the outcome, the value is marked Modified and OnlineEdit and loses
                    // LocallyValidated. A finished change therefore never reports itself as
                    // locally validated.
                    paramFlags |= Types.tParamFlags.Modified | Types.tParamFlags.OnlineEdit;
                    paramFlags &= ~Types.tParamFlags.LocallyValidated;

                    // Only Aborted counts as a communication failure, and every other status
                    // clears ComError. For example, incoming flags LocallyValidated|ComError with
                    // stat Aborted end as Modified|OnlineEdit|ComError. With any other stat they
                    // end as Modified|OnlineEdit.
                    if (stat != Types.eMethodExecStatus.Aborted)
                    {
                        paramFlags &= ~Types.tParamFlags.ComError;
                    }
                    else
                    {
                        paramFlags |= Types.tParamFlags.ComError;
                    }

                    try
                    {
                        // The arguments come in the same order and with the same types as the
                        // parameters of OnTransaction, so that method could serve as this kind of
                        // receiver.
                        cb.Invoke((Types.IAttributeValueBase)attr, paramFlags, attr.AttrId, attr.OnOffline);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            // The blocker does not depend on callBack. It is signalled with OK even when stat was
            // Aborted or no callBack was given.
            if (_callBackMethodBlocker != null)
            {
                try
                {
                    // Unlike the two callbacks above, an exception from the blocker is not caught
                    // here and propagates to the caller. The finally block still clears the field
                    // first.
                    _callBackMethodBlocker(Types.eMethodExecStatus.OK);
                }
                finally
                {
                    // Clearing in finally means each assigned blocker is invoked at most once,
                    // even if FinalCallBack runs again later for the same method.
                    _callBackMethodBlocker = null;
                }
            }
        }

        /// <summary>
        /// Takes an allowed move as asked and replaces any other with enMsFinal, so a bad request
        /// ends the method instead of leaving it in a middle step. A current state matched by no
        /// case label also leaves ok false and forces enMsFinal. Where a state's only exit is
        /// enMsFinal, a rejected request and an accepted one give the same result.
        /// </summary>
        void ChangeState(enumMethodState newState)
        {
            // Starts as false, so every pair of current and requested state not matched below
            // counts as rejected.
            Boolean ok = false;
            switch (_enState)
            {
                // From idle, only the Start state of a sequence, enMsDontWriteToDevice or
                // enMsFinal may be entered. For example, asking for enMsWriteBurstIndex while idle
                // is rejected and _enState becomes enMsFinal.
                case enumMethodState.enMsIdle:
                    switch (newState)
                    {
                        case enumMethodState.enMsSetBatteryTypeStart:
                        case enumMethodState.enMsBatteryChangedStart:
                        case enumMethodState.enMsPowerSupplyMatchStart:
                        case enumMethodState.enMsSetCountryCodeStart:
                        case enumMethodState.enMsDontWriteToDevice:
                        case enumMethodState.enMsWriteOfflineBurst0Start:
                        case enumMethodState.enMsWriteOfflineBurst1Start:
                        case enumMethodState.enMsWriteOfflineBurst2Start:
                        case enumMethodState.enMsWriteOfflineBurst3Start:
                        case enumMethodState.enMsWriteOfflineBurst4Start:
                        case enumMethodState.enMsWriteOfflineBurst5Start:
                        case enumMethodState.enMsWriteOfflineBurst6Start:
                        case enumMethodState.enMsWriteOfflineBurst7Start:
                        case enumMethodState.enMsWriteOfflineBurst8Start:
                        case enumMethodState.enMsWriteOfflineBurst9Start:
                        case enumMethodState.enMsWriteBurst0Start:
                        case enumMethodState.enMsWriteBurst1Start:
                        case enumMethodState.enMsWriteBurst2Start:
                        case enumMethodState.enMsWriteBurst3Start:
                        case enumMethodState.enMsWriteBurst4Start:
                        case enumMethodState.enMsWriteBurst5Start:
                        case enumMethodState.enMsWriteBurst6Start:
                        case enumMethodState.enMsWriteBurst7Start:
                        case enumMethodState.enMsWriteBurst8Start:
                        case enumMethodState.enMsWriteBurst9Start:
                        case enumMethodState.enMsWriteOfflineEvent0Start:
                        case enumMethodState.enMsWriteOfflineEvent1Start:
                        case enumMethodState.enMsWriteOfflineEvent2Start:
                        case enumMethodState.enMsWriteOfflineEvent3Start:
                        case enumMethodState.enMsWriteOfflineEvent4Start:
                        case enumMethodState.enMsWriteEvent0Start:
                        case enumMethodState.enMsWriteEvent1Start:
                        case enumMethodState.enMsWriteEvent2Start:
                        case enumMethodState.enMsWriteEvent3Start:
                        case enumMethodState.enMsWriteEvent4Start:
                        case enumMethodState.enMsTrimZeroStart:
                        case enumMethodState.enMsTrimGainStart:
                        case enumMethodState.enMsLinTabReadStart:
                        case enumMethodState.enMsLinTabReadStartUDL:
                        case enumMethodState.enMsLinTabWriteStart:
                        case enumMethodState.enMsLinTabWriteStartUDL:
                        case enumMethodState.enMsStartupVoltageStart:
                        case enumMethodState.enMsStartScanStart:
                        case enumMethodState.enMsStartScanStartSilent :
                        case enumMethodState.enMsExecuteSimulationStart:
                        case enumMethodState.enMsSimulDevVarCodeStart:
                        case enumMethodState.enMsSelfTestStart:
                        case enumMethodState.enMsDeviceResetStart:
                        case enumMethodState.enMsUpdateFirmwareStart:
                        case enumMethodState.enMsJoinNetworkStart:
                        case enumMethodState.enMsRequestActiveAdvertisingStart:
                        case enumMethodState.enMsResetTempMinMaxStart:
                        case enumMethodState.enMsBurstEditWrittenStart:
                        case enumMethodState.enMsRefreshLiveListStart:
                        case enumMethodState.enMsCopyBurstPeriodStart:
                        // Idle may also go straight to enMsFinal without running any sequence.
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                // Battery type and battery changed are single-step sequences, and their start
                // state may only move to enMsFinal.
                case enumMethodState.enMsSetBatteryTypeStart:
                case enumMethodState.enMsBatteryChangedStart:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // Power supply match must pass through enMsPowerSupplyRead. A direct request for
                // enMsFinal is rejected, but it still ends in enMsFinal.
                case enumMethodState.enMsPowerSupplyMatchStart:
                    ok = (newState == enumMethodState.enMsPowerSupplyRead);
                    break;

                // After the read, enMsFinal is the only successor.
                case enumMethodState.enMsPowerSupplyRead:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // Setting the country code is a single step with no intermediate state.
                case enumMethodState.enMsSetCountryCodeStart:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // This state has only one exit, to enMsFinal.
                case enumMethodState.enMsDontWriteToDevice:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // All ten online and ten offline burst start states lead to the same
                // enMsWriteBurstIndex. After this move, _enState no longer shows which slot or
                // mode was started.
                case enumMethodState.enMsWriteOfflineBurst0Start:
                case enumMethodState.enMsWriteOfflineBurst1Start:
                case enumMethodState.enMsWriteOfflineBurst2Start:
                case enumMethodState.enMsWriteOfflineBurst3Start:
                case enumMethodState.enMsWriteOfflineBurst4Start:
                case enumMethodState.enMsWriteOfflineBurst5Start:
                case enumMethodState.enMsWriteOfflineBurst6Start:
                case enumMethodState.enMsWriteOfflineBurst7Start:
                case enumMethodState.enMsWriteOfflineBurst8Start:
                case enumMethodState.enMsWriteOfflineBurst9Start:
                case enumMethodState.enMsWriteBurst0Start:
                case enumMethodState.enMsWriteBurst1Start:
                case enumMethodState.enMsWriteBurst2Start:
                case enumMethodState.enMsWriteBurst3Start:
                case enumMethodState.enMsWriteBurst4Start:
                case enumMethodState.enMsWriteBurst5Start:
                case enumMethodState.enMsWriteBurst6Start:
                case enumMethodState.enMsWriteBurst7Start:
                case enumMethodState.enMsWriteBurst8Start:
                case enumMethodState.enMsWriteBurst9Start:
                    // Every other request from a burst start state, including enMsFinal, is
                    // rejected and ends in enMsFinal.
                    ok = enumMethodState.enMsWriteBurstIndex == newState;
                    break;

                // The index step has WaitOff as its only successor.
                case enumMethodState.enMsWriteBurstIndex:
                    ok = (newState == enumMethodState.enMsWriteBurstsWaitOff);
                    break;

                // The burst write chain runs WaitOff, WaitCmd102, WaitCmd108, WaitCmd107,
                // WaitCmd103, WaitCmd104 and WaitCmd109 in this fixed order. Each link may end
                // early in enMsFinal, but no step can be skipped or reordered. For example, asking
                // for WaitCmd103 while in WaitCmd108 is rejected and gives enMsFinal.
                case enumMethodState.enMsWriteBurstsWaitOff:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsWriteBurstsWaitCmd102);
                    break;

                case enumMethodState.enMsWriteBurstsWaitCmd102:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsWriteBurstsWaitCmd108);
                    break;

                case enumMethodState.enMsWriteBurstsWaitCmd108:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsWriteBurstsWaitCmd107);
                    break;

                case enumMethodState.enMsWriteBurstsWaitCmd107:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsWriteBurstsWaitCmd103);
                    break;

                case enumMethodState.enMsWriteBurstsWaitCmd103:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsWriteBurstsWaitCmd104);
                    break;

                case enumMethodState.enMsWriteBurstsWaitCmd104:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsWriteBurstsWaitCmd109);
                    break;

                // WaitCmd109 is the last link of the burst chain and can only end the method.
                case enumMethodState.enMsWriteBurstsWaitCmd109:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // The five online and five offline event start states all lead to the shared
                // enMsWriteEventIndex, just like the burst slots.
                case enumMethodState.enMsWriteOfflineEvent0Start:
                case enumMethodState.enMsWriteOfflineEvent1Start:
                case enumMethodState.enMsWriteOfflineEvent2Start:
                case enumMethodState.enMsWriteOfflineEvent3Start:
                case enumMethodState.enMsWriteOfflineEvent4Start:
                case enumMethodState.enMsWriteEvent0Start:
                case enumMethodState.enMsWriteEvent1Start:
                case enumMethodState.enMsWriteEvent2Start:
                case enumMethodState.enMsWriteEvent3Start:
                case enumMethodState.enMsWriteEvent4Start:
                    // Any other target from an event start state is rejected and ends in
                    // enMsFinal.
                    ok = enumMethodState.enMsWriteEventIndex == newState;
                    break;

                case enumMethodState.enMsWriteEventIndex:
                     ok = (newState == enumMethodState.enMsWriteEventsWaitOff);
                     break;

                // The event write chain runs WaitOff, WaitCmd102, WaitCmd116, WaitCmd117 and
                // WaitCmd118 in this fixed order. Each link except the last may also end in
                // enMsFinal.
                case enumMethodState.enMsWriteEventsWaitOff:
                     ok = (   newState == enumMethodState.enMsFinal
                           || newState == enumMethodState.enMsWriteEventsWaitCmd102);
                     break;

                case enumMethodState.enMsWriteEventsWaitCmd102:
                     ok = (   newState == enumMethodState.enMsFinal
                           || newState == enumMethodState.enMsWriteEventsWaitCmd116);
                     break;

                case enumMethodState.enMsWriteEventsWaitCmd116:
                     ok = (   newState == enumMethodState.enMsFinal
                           || newState == enumMethodState.enMsWriteEventsWaitCmd117);
                     break;

                case enumMethodState.enMsWriteEventsWaitCmd117:
                     ok = (   newState == enumMethodState.enMsFinal
                           || newState == enumMethodState.enMsWriteEventsWaitCmd118);
                     break;

                // WaitCmd118 closes the event chain and may only move to enMsFinal.
                case enumMethodState.enMsWriteEventsWaitCmd118:
                     ok = (newState == enumMethodState.enMsFinal);
                     break;

                // The zero and gain trims each run Start, WaitRead, Enabled, WaitWrite and then
                // enMsTrimFin, and every step may jump to enMsTrimFin. Only enMsTrimFin leads on
                // to enMsFinal, so every accepted trim path passes through it. A rejected request
                // goes straight to enMsFinal instead.
                case enumMethodState.enMsTrimZeroStart:
                    switch (newState)
                    {
                        case enumMethodState.enMsTrimZeroWaitRead:
                        case enumMethodState.enMsTrimFin:
                            ok = true;
                            break;
                    }
                    break;

                // From the read wait, a zero trim continues to enMsTrimZeroEnabled or stops at
                // enMsTrimFin.
                case enumMethodState.enMsTrimZeroWaitRead:
                    switch (newState)
                    {
                        case enumMethodState.enMsTrimZeroEnabled:
                        case enumMethodState.enMsTrimFin:
                            ok = true;
                            break;
                    }
                    break;

                // Zero and gain share the Enabled rules, so from this point on _enState no longer
                // shows which trim is running.
                case enumMethodState.enMsTrimZeroEnabled:
                case enumMethodState.enMsTrimGainEnabled:
                    switch (newState)
                    {
                        case enumMethodState.enMsTrimWaitWrite:
                        case enumMethodState.enMsTrimFin:
                            ok = true;
                            break;
                    }
                    break;

                // The gain trim starts like the zero trim but uses its own read-wait and enabled
                // states.
                case enumMethodState.enMsTrimGainStart:
                    switch (newState)
                    {
                        case enumMethodState.enMsTrimGainWaitRead:
                        case enumMethodState.enMsTrimFin:
                            ok = true;
                            break;
                    }
                    break;

                case enumMethodState.enMsTrimGainWaitRead:
                    switch (newState)
                    {
                        case enumMethodState.enMsTrimGainEnabled:
                        case enumMethodState.enMsTrimFin:
                            ok = true;
                            break;
                    }
                    break;

                // After the write wait, only enMsTrimFin follows.
                case enumMethodState.enMsTrimWaitWrite:
                     ok = (newState == enumMethodState.enMsTrimFin);
                     break;

                // enMsTrimFin is the only trim state that may reach enMsFinal.
                case enumMethodState.enMsTrimFin:
                     ok = (newState == enumMethodState.enMsFinal);
                     break;

                // Linearisierungstabelle auslesen
                // -------------------------------
                case enumMethodState.enMsLinTabReadStart:
                    // The start state may go to the first row or straight to enMsFinal.
                    // enMsLinTabReadRow may re-enter itself any number of times, once per
                    // requested move, until enMsFinal.
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabReadRow:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                case enumMethodState.enMsLinTabReadRow:
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabReadRow:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                // The UDL variant's start state has only one successor, its row state. A request
                // for enMsFinal here is rejected but still ends in enMsFinal.
                case enumMethodState.enMsLinTabReadStartUDL:
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabReadRowUDL:
                            ok = true;
                            break;
                    }
                    break;

                // The UDL row state repeats like the plain row state and leaves only to enMsFinal.
                case enumMethodState.enMsLinTabReadRowUDL:
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabReadRowUDL:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                // Linearisierungstabelle schreiben
                // --------------------------------
                case enumMethodState.enMsLinTabWriteStart:
                    // Writing the table follows the same rules as reading it: start, a
                    // self-repeating row state, then enMsFinal.
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabWriteRow:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                case enumMethodState.enMsLinTabWriteRow:
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabWriteRow:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                // As with reading, the UDL write start must move to its row state first.
                case enumMethodState.enMsLinTabWriteStartUDL:
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabWriteRowUDL:
                            ok = true;
                            break;
                    }
                    break;

                // The UDL write row repeats itself until enMsFinal.
                case enumMethodState.enMsLinTabWriteRowUDL:
                    switch (newState)
                    {
                        case enumMethodState.enMsLinTabWriteRowUDL:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                // Startup voltage runs Start, then WaitReadNumDevs. After that it goes to
                // PollDevices (repeatable), WaitWriteValues or directly to enMsStartupVoltageFin.
                // Once past Start, accepted moves reach enMsFinal only through
                // enMsStartupVoltageFin.
                case enumMethodState.enMsStartupVoltageStart:
                    switch (newState)
                    {
                        case enumMethodState.enMsStartupVoltageWaitReadNumDevs:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                // After the device count is read, polling may be skipped in favour of writing the
                // values or finishing.
                case enumMethodState.enMsStartupVoltageWaitReadNumDevs:
                    switch (newState)
                    {
                        case enumMethodState.enMsStartupVoltagePollDevices:
                        case enumMethodState.enMsStartupVoltageWaitWriteValues:
                        case enumMethodState.enMsStartupVoltageFin:
                            ok = true;
                            break;
                    }
                    break;

                // PollDevices may re-enter itself for repeated polling, then write the values or
                // finish.
                case enumMethodState.enMsStartupVoltagePollDevices:
                    switch (newState)
                    {
                        case enumMethodState.enMsStartupVoltagePollDevices:
                        case enumMethodState.enMsStartupVoltageWaitWriteValues:
                        case enumMethodState.enMsStartupVoltageFin:
                            ok = true;
                            break;
                    }
                    break;

                // After the write wait, only the finishing state follows.
                case enumMethodState.enMsStartupVoltageWaitWriteValues:
                    ok = (newState == enumMethodState.enMsStartupVoltageFin);
                    break;

                // enMsStartupVoltageFin is the sole accepted route from this sequence to
                // enMsFinal.
                case enumMethodState.enMsStartupVoltageFin:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // The normal scan start may still end at once. The silent start has no accepted
                // exit to enMsFinal and must read the lower scan range first.
                case enumMethodState.enMsStartScanStart:
                    ok = (   newState == enumMethodState.enMsStartScanReadScanRangeLower
                          || newState == enumMethodState.enMsFinal);
                    break;
                case enumMethodState.enMsStartScanStartSilent:
                    ok = (newState == enumMethodState.enMsStartScanReadScanRangeLower);
                    break;
                

                // The lower range read has exactly one successor. From the upper range read
                // onward, each read step may also end in enMsFinal.
                case enumMethodState.enMsStartScanReadScanRangeLower:
                    ok = (   newState == enumMethodState.enMsStartScanReadScanRangeUpper);
                    break;

                // The read chain continues with Upper, Preambles, RetryCount, StartupTime and
                // OperatingTime, in that order.
                case enumMethodState.enMsStartScanReadScanRangeUpper:
                    ok = (   newState == enumMethodState.enMsStartScanReadPreambles
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsStartScanReadPreambles:
                    ok = (   newState == enumMethodState.enMsStartScanReadRetryCount
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsStartScanReadRetryCount:
                    ok = (   newState == enumMethodState.enMsStartScanReadStartupTime
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsStartScanReadStartupTime:
                    ok = (   newState == enumMethodState.enMsStartScanReadOperatingTime
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsStartScanReadOperatingTime:
                    ok = (   newState == enumMethodState.enMsStartScanExecuteScan
                          || newState == enumMethodState.enMsFinal);
                    break;

                // Executing the scan waits for its response before the start timer phase begins.
                case enumMethodState.enMsStartScanExecuteScan:
                    ok = (   newState == enumMethodState.enMsStartScanExecuteScanRsp
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsStartScanExecuteScanRsp:
                    ok = (   newState == enumMethodState.enMsStartScanWaitStartTimer
                          || newState == enumMethodState.enMsFinal);
                    break;

                // The start-timer wait may re-enter itself but has no exit to enMsFinal. It leaves
                // only to enMsStartScanCmd48Rsp.
                case enumMethodState.enMsStartScanWaitStartTimer:
                    ok = (   newState == enumMethodState.enMsStartScanWaitStartTimer
                          || newState == enumMethodState.enMsStartScanCmd48Rsp);
                    break;

                // Cmd48Rsp may repeat itself or hand over to WaitPollTimer, which may only return
                // to Cmd48Rsp, so the two can alternate without limit. Cmd48Rsp can also move on
                // to the sub-device count read or to enMsFinal.
                case enumMethodState.enMsStartScanCmd48Rsp:
                    ok = (   newState == enumMethodState.enMsStartScanCmd48Rsp
                          || newState == enumMethodState.enMsStartScanWaitPollTimer
                          || newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsStartScanNumberOfSubDevicesReadRsp);
                    break;
                case enumMethodState.enMsStartScanWaitPollTimer:
                    ok = (   newState == enumMethodState.enMsStartScanWaitPollTimer
                          || newState == enumMethodState.enMsStartScanCmd48Rsp);
                    break;

                // The sub-device count response state may repeat until enMsFinal.
                case enumMethodState.enMsStartScanNumberOfSubDevicesReadRsp:
                    ok = (   newState == enumMethodState.enMsStartScanNumberOfSubDevicesReadRsp
                          || newState == enumMethodState.enMsFinal);
                    break;

                // The simulation start has no exit to enMsFinal and must choose WaitUnitsRead or
                // Wait.
                case enumMethodState.enMsExecuteSimulationStart:
                    ok = (   newState == enumMethodState.enMsExecuteSimulationWait
                          || newState == enumMethodState.enMsExecuteSimulationWaitUnitsRead);
                    break;

                // WaitUnitsRead may repeat, move on to the plain wait, or end.
                case enumMethodState.enMsExecuteSimulationWaitUnitsRead:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsExecuteSimulationWaitUnitsRead
                          || newState == enumMethodState.enMsExecuteSimulationWait);
                    break;

                // The plain simulation wait repeats until enMsFinal.
                case enumMethodState.enMsExecuteSimulationWait:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsExecuteSimulationWait);
                    break;

                // This runs strictly as Start, then Read, then enMsFinal.
                case enumMethodState.enMsSimulDevVarCodeStart:
                    ok = (   newState == enumMethodState.enMsSimulDevVarCodeRead);
                    break;

                case enumMethodState.enMsSimulDevVarCodeRead:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // The self test waits for exactly one response state before it ends.
                case enumMethodState.enMsSelfTestStart:
                    ok = (newState == enumMethodState.enMsSelfTestWaitResponse);
                    break;

                case enumMethodState.enMsSelfTestWaitResponse:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // The reset start may end at once. After WaitJoinStatus, every accepted path
                // (WaitResponse, the repeatable WaitDuration) ends in enMsDeviceResetFin, the only
                // reset state that leads to enMsFinal.
                case enumMethodState.enMsDeviceResetStart:
                    switch (newState)
                    {
                        case enumMethodState.enMsDeviceResetWaitJoinStatus:
                        case enumMethodState.enMsFinal:
                            ok = true;
                            break;
                    }
                    break;

                // The join-status wait may skip the response and duration waits and go straight to
                // enMsDeviceResetFin.
                case enumMethodState.enMsDeviceResetWaitJoinStatus:
                    switch (newState)
                    {
                        case enumMethodState.enMsDeviceResetWaitResponse:
                        case enumMethodState.enMsDeviceResetFin:
                            ok = true;
                            break;
                    }
                    break;

                case enumMethodState.enMsDeviceResetWaitResponse:
                    switch (newState)
                    {
                        case enumMethodState.enMsDeviceResetWaitDuration:
                        case enumMethodState.enMsDeviceResetFin:
                            ok = true;
                            break;
                    }
                    break;

                // The duration wait may re-enter itself repeatedly before finishing.
                case enumMethodState.enMsDeviceResetWaitDuration:
                    switch (newState)
                    {
                        case enumMethodState.enMsDeviceResetWaitDuration:
                        case enumMethodState.enMsDeviceResetFin:
                            ok = true;
                            break;
                    }
                    break;

                // enMsDeviceResetFin is the only exit from the reset sequence to enMsFinal.
                case enumMethodState.enMsDeviceResetFin:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // A firmware update must first read the numeric current version. Any other request
                // from Start ends the method.
                case enumMethodState.enMsUpdateFirmwareStart:
                    ok = (newState == enumMethodState.enMsUpdateFirmwareWaitCurVersionNumeric);
                    break;

                // After the numeric version, the update may read the string version, load the data
                // directly, or end.
                case enumMethodState.enMsUpdateFirmwareWaitCurVersionNumeric:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareWaitCurVersionString
                          || newState == enumMethodState.enMsUpdateFirmwareLoadData);
                    break;

                case enumMethodState.enMsUpdateFirmwareWaitCurVersionString:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareLoadData);
                    break;

                // After loading the data, the update resets the port or ends.
                case enumMethodState.enMsUpdateFirmwareLoadData:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareResetPort);
                    break;

                // ResetPort repeats until ResetTimeOut, which must go on to OpenPort. None of
                // these three states has an accepted exit to enMsFinal.
                case enumMethodState.enMsUpdateFirmwareResetPort:
                    ok = (   newState == enumMethodState.enMsUpdateFirmwareResetPort
                          || newState == enumMethodState.enMsUpdateFirmwareResetTimeOut);
                    break;

                case enumMethodState.enMsUpdateFirmwareResetTimeOut:
                    ok = (   newState == enumMethodState.enMsUpdateFirmwareOpenPort);
                    break;

                case enumMethodState.enMsUpdateFirmwareOpenPort:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareTransfer);
                    break;
                    
                // Transfer may re-enter itself as often as needed, then close the port or end.
                case enumMethodState.enMsUpdateFirmwareTransfer:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareTransfer
                          || newState == enumMethodState.enMsUpdateFirmwareClosePort);
                    break;

                // ClosePort may go back to ResetTimeOut, which restarts the open, transfer and
                // close cycle. Otherwise it goes to CloseWaitFinal, which must continue to
                // TryUpdate.
                case enumMethodState.enMsUpdateFirmwareClosePort:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareCloseWaitFinal
                          || newState == enumMethodState.enMsUpdateFirmwareResetTimeOut);
                    break;

                case enumMethodState.enMsUpdateFirmwareCloseWaitFinal:
                    ok = (   newState == enumMethodState.enMsUpdateFirmwareTryUpdate);
                    break;

                case enumMethodState.enMsUpdateFirmwareTryUpdate:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareWaitReset);
                    break;

                // WaitReset repeats, then goes either through WaitingForOk and WaitUpdateOk or
                // straight to WaitVersionRead. WaitVersionRead can only end the method.
                case enumMethodState.enMsUpdateFirmwareWaitReset:
                    ok = (   newState == enumMethodState.enMsUpdateFirmwareWaitReset
                          || newState == enumMethodState.enMsUpdateFirmwareWaitingForOk
                          || newState == enumMethodState.enMsUpdateFirmwareWaitVersionRead);
                    break;

                case enumMethodState.enMsUpdateFirmwareWaitingForOk:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareWaitUpdateOk);
                    break;

                case enumMethodState.enMsUpdateFirmwareWaitUpdateOk:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsUpdateFirmwareWaitVersionRead);
                    break;

                case enumMethodState.enMsUpdateFirmwareWaitVersionRead:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // Join network may pass through the key-status wait or go directly to
                // WaitIdWritten. Both paths continue to WaitResponse and then enMsFinal, and each
                // earlier step may also end the method.
                case enumMethodState.enMsJoinNetworkStart:
                    ok = (   newState == enumMethodState.enMsJoinNetworkWaitIdWritten
                          || newState == enumMethodState.enMsJoinNetworkWaitKeyWrittenStatus
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsJoinNetworkWaitKeyWrittenStatus:
                    ok = (   newState == enumMethodState.enMsJoinNetworkWaitIdWritten
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsJoinNetworkWaitIdWritten:
                    ok = (   newState == enumMethodState.enMsJoinNetworkWaitResponse
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsJoinNetworkWaitResponse:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // This runs as Start, then WaitResponse, then enMsFinal, and Start may also end at
                // once.
                case enumMethodState.enMsRequestActiveAdvertisingStart:
                    ok = (   newState == enumMethodState.enMsRequestActiveAdvertisingWaitResponse
                          || newState == enumMethodState.enMsFinal);
                    break;

                case enumMethodState.enMsRequestActiveAdvertisingWaitResponse:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // Resetting temperature min/max may end immediately or wait for one response
                // first.
                case enumMethodState.enMsResetTempMinMaxStart:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsResetTempMinMaxWaitResponse);
                    break;

                case enumMethodState.enMsResetTempMinMaxWaitResponse:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // Burst edit written has no intermediate steps.
                case enumMethodState.enMsBurstEditWrittenStart:
                    ok = (newState == enumMethodState.enMsFinal);
                    break;

                // The live-list refresh must first read the number of sub-devices. The count state
                // and the per-sub-device read share their rules, so ReadSubDev may repeat any
                // number of times before enMsFinal.
                case enumMethodState.enMsRefreshLiveListStart:
                    ok = (newState == enumMethodState.enMsRefreshLiveListNbrSubDevs);
                    break;

                case enumMethodState.enMsRefreshLiveListNbrSubDevs:
                case enumMethodState.enMsRefreshLiveListReadSubDev:
                    ok = (   newState == enumMethodState.enMsFinal
                          || newState == enumMethodState.enMsRefreshLiveListReadSubDev);
                    break;

                // Copying the burst period has no intermediate steps either.
                case enumMethodState.enMsCopyBurstPeriodStart:
                    ok = (   newState == enumMethodState.enMsFinal);
                    break;

                // enMsFinal leads back only to enMsIdle. Any other request, including enMsFinal
                // again, is rejected and leaves _enState unchanged at enMsFinal.
                case enumMethodState.enMsFinal:
                    ok = (newState == enumMethodState.enMsIdle);
                    break;
            }

            // Nothing is thrown or returned on rejection. The only trace is that _enState reads
            // enMsFinal afterwards.
            if (ok)
                _enState = newState;
            else
                _enState = enumMethodState.enMsFinal;
        }
        
        /// <summary>
        /// Handles the completion of an attribute transaction. It takes the same four arguments as
        /// the tSetValueCallBack invocation in FinalCallBack.
        /// </summary>
        void OnTransaction(IAttributeValueBase value, tParamFlags enFlags, int iAttributeId, eOnOfflineIdx onOffline)
        {
            // Success depends only on the ComError bit. For example, Modified|ComError gives
            // false, and Modified alone gives true.
            _bComSuccess = ((enFlags & tParamFlags.ComError) == 0);

            CAttr attr = null;
            // The attribute is looked up only when AttrId2TloId returns non-zero. For any other
            // id, attr stays null and the response code becomes 0.
            if (CDataBase.AttrId2TloId(iAttributeId) != 0)
            {
                attr = _db.GetAttrUnsafe(iAttributeId, onOffline);
            }

            if (attr != null)
            {
                // Any attribute found here must be a CAttrVarValue, since by language rules
                // another CAttr type would make this cast throw InvalidCastException.
                _byResponseCode = ((CAttrVarValue)attr).LastResponseCode;
            }
            else
            {
                _byResponseCode = 0;
            }  
            
            // Both fields are set before ExecuteState runs, so the current step sees this
            // transaction's result.
            ExecuteState();
        }

        /// <summary>
        /// Timer ticks call the same ExecuteState as transactions do, so the current step runs from
        /// either source.
        /// </summary>
        void OnTimerExpired(object sender)
        {
            ExecuteState();
        }

        /// <summary>
        /// Does not call ExecuteState. Each tick advances the progress display one step and
        /// decrements both counters by one, so counters set to 10 reach 0 after ten ticks.
        /// </summary>
        void OnScanActiveTimerExpired(object sender)
        {
            _Progress.RangeStep();
            _iCounter--;
            _iCounter2--;
        }

        /// <summary>
        /// Returns true only after the method has been stopped. When the last transaction had no
        /// communication error, it returns false without showing any dialog.
        /// </summary>
        bool UserQueryScanAbort()
        {
            bool bRes = false;
            if (!_bComSuccess)
            {
                // Without user interaction, || short-circuits, so UserQuery is never called and
                // the method aborts. With interaction, it aborts only when UserQuery returns true.
                if (_bUserInteraction == false
                || UserQuery(MergeLangs("A communication error occured. Do you want to abort the method? Error:"
                                       + "|de|Es hat sich ein Kommunikationsfehler ereignet. Möchten Sie die Methode abbrechen? Fehler: "
                                       + "|fr|Une erreur de communication est survenue. Voulez-vous interrompre cette méthode ? Erreur : "
                                       + "|es|Ha ocurrido un error de comunicación. ¿Desea cancelar el método? Error: "
                                       + "|it|Si è verificato un errore di comunicazione. Annullare il metodo? Errore: "
                                       + "|jp|通信エラーが 起こりしました。 あなたはこのメソッドを中断することを望まれますか。 エラー："
                                       ,ComErrorText())))
                {
                    
                    // Progress is stopped before enMsFinal is requested through RunNewState, and
                    // only then is true reported.
                    _Progress.Stop();
                    RunNewState(enumMethodState.enMsFinal);
                    bRes = true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Shows an exclamation box with OK and Cancel, with Cancel as the default. Only an
        /// explicit OK returns true, and any other result counts as false.
        /// </summary>
        bool UserExclamation(string sMsg)
        {
            bool ok = MessageBox(sMsg, enumSDKMessageBoxTypes.enumSDKMsgBox_Exclamation
                                     , enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_OkCancel
                                     , enumSDKMessageBoxButton.enumSDKMsgBtn_Cancel)
                        == enumSDKMessageBoxButton.enumSDKMsgBtn_Ok;
            return ok;
        }

        /// <summary>
        /// Works like UserExclamation but with the plain OK box type. The default is again Cancel,
        /// and only OK returns true.
        /// </summary>
        bool UserMessage(string sMsg)
        {
            bool ok = MessageBox(sMsg, enumSDKMessageBoxTypes.enumSDKMsgBox_OK
                                                  , enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_OkCancel
                                                  , enumSDKMessageBoxButton.enumSDKMsgBtn_Cancel)
                        == enumSDKMessageBoxButton.enumSDKMsgBtn_Ok;

            return ok;
        }

        /// <summary>
        /// Adds the current communication error text to the caller's message and shows a
        /// single-button box. The button result is not used.
        /// </summary>
        void UserConfirmComError(string sMsg)
        {
            sMsg = MergeLangs(sMsg, ComErrorText());

            MessageBox(sMsg, enumSDKMessageBoxTypes.enumSDKMsgBox_OK
                           , enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_Ok
                           , enumSDKMessageBoxButton.enumSDKMsgBtn_Ok);
        }
    }
}
