/*
 * Runs a user-confirmed instrument list reset as a small state machine driven by CMethodBase.
 * Handle_Start enters InstrumentListResetStart, which either ends at Final when the user declines,
 * or starts progress, sets the reset action value and queues one transaction. The response is
 * handled in InstrumentListResetWaitResponse, which reports success or failure and then always
 * passes through DeviceResetFin to stop progress. Final then reports completion and returns to
 * Idle. Each move made in the switch appears in the transition table passed to the base.
 */
using System;
using System.Collections.Generic;

namespace DeviceDriver
{
    // This method is executed:
    // Ctl_FieldDevice(Master) 
    //      rcvCmdActive(MSG=invCMD)
    //        -> CmdActiveChanged(MSG=invCmd) -> protected override void CmdActiveChanged(enCmdActive msg)
    //        -> AddMethod(executeMethodResetInstrumentList)
    //          -> ExecuteMethodResetInstrumentList.Start() -> protected override void Handle_Start()
    //            -> RunNewState -> State = MethodState.InstrumentListResetStart
    //              -> ExecuteState->InstrumentListResetStart
    //
    // the RunNewState is used instead of ChangeState in order to execute method statemachine once and not wait for the next cycle
    // ChangeState is used when Transaction is started and allows the communication.

    internal class CMethodResetInstrumentList : CMethodBase
    {
        // Table of allowed Transition States
        private static readonly Enum[][] _AllowedStateChanges =  {
                new Enum[] { MethodState.Idle, 
                             MethodState.InstrumentListResetStart , MethodState.Final,},
                new Enum[] { MethodState.InstrumentListResetStart, 
                             MethodState.InstrumentListResetWaitResponse,MethodState.Final,},
                new Enum[] { MethodState.InstrumentListResetWaitResponse, 
                              MethodState.DeviceResetFin,},
                new Enum[] { MethodState.DeviceResetFin, MethodState.Final,},
                new Enum[] { MethodState.Final, MethodState.Idle,}
         };

        /// <summary>
        /// Each row of _AllowedStateChanges starts with one of these states and lists the states it
        /// may move to. InstrumentListResetWaitResponse has DeviceResetFin as its only target, so
        /// success and failure share the same clean-up path.
        /// </summary>
        private enum MethodState
        {
            Idle = 0,
            InstrumentListResetStart,
            InstrumentListResetWaitResponse,
            DeviceResetFin,
            Final
        }

        public CMethodResetInstrumentList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            RunNewState(MethodState.InstrumentListResetStart);
        }

        protected override bool Handle_ExecuteState()
        {
            Boolean lRetVal = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    // Not Allowed to Execute in this State
                    lRetVal = false;
                    break;

                case MethodState.InstrumentListResetStart:
                    // A declined query goes straight to Final. Progress was never started on that
                    // path, and Final does not stop it.
                    if (UserQuery("Perform rebuild of instrument list? Modbus mapping might be impaired.|de|Neuaufbau der Instrumentliste ausführen? Modbuszuordnung kann beeinträchtigt werden.|jp|デバイスリストの再構築を実行しますか？Modbusマッピングの動作が損なわれるかもしれません。") == false)
                    {
                        RunNewState(MethodState.Final);
                    }
                    else
                    {
                        Progress.Start("Execute Instrument List Reset. Please wait…|de|Führe Rücksetzen der Instrumentliste durch. Bitte warten …|jp|デバイスリストのリセットを実行してください。お待ちください…。");
                        // The state moves to the waiting state before the value is set and the
                        // transaction queued, so the response is handled in
                        // InstrumentListResetWaitResponse instead of this case.
                        ChangeState(MethodState.InstrumentListResetWaitResponse);
                        // The reset action is set to 1 in the online data set, and the transaction
                        // is queued by looking up that variable's enum description.
                        SetValue(Types.eOnOfflineIdx.online, enumTLO.var_reset_action, 1);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_reset_action), null, true, true);
                    }
                    break;

                case MethodState.InstrumentListResetWaitResponse:
                    // ComSuccess carries the outcome of the queued reset transaction. Either way
                    // only a message is shown, and the flow continues to DeviceResetFin.
                    if (ComSuccess)
                    {
                        UserMessage("Method finished with success.|de|Methode erfolgreich beendet.|jp|メソッドが成功裏に終わりました。");
                    }
                    else
                    {
                        UserMessage("An error occured during Instrument List Reset. The process will be aborted|de|Fehler beim Rücksetzen der Instrumentliste aufgetreten. Der Vorgang wird abgebrochen.|jp|デバイスリスト リセット中ににエラーが発生しました。プロセスは中断されるでしょう。");
                    }
                    RunNewState(MethodState.DeviceResetFin);
                    break;

                case MethodState.DeviceResetFin:
                    // This stops the progress started in InstrumentListResetStart, the one place
                    // that both success and failure pass through.
                    Progress.Stop();
                    RunNewState(MethodState.Final);
                    break;

                case MethodState.Final:
                    // Completion is reported to the base before returning to Idle, the only target
                    // the table allows from Final.
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                default:
                    lRetVal = false;
                    break;
            }
            return lRetVal;
        }

    }
}
