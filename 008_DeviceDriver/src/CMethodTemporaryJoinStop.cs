/*
 * Stops temporary join mode by writing all-zero join keys to the device while keeping the
 * activation period shown locally. After the user confirms, Start zeroes the four key words and
 * the period locally, saves the old period in _lastTemporaryJoinPeriod and queues the key write.
 * WaitCommandResponse puts the saved period back, queues a device specific status read, stops
 * progress and reports any failed write. Final then reports completion and returns to Idle.
 */
using System;

namespace DeviceDriver
{
    internal class CMethodTemporaryJoinStop : CMethodBase
    {
        private const ushort _CmdTemporaryJoinModeControl = 187;

        // Table of allowed Transition States
        private static readonly Enum[][] _AllowedStateChanges =  {
                new Enum[] { MethodState.Idle, 
                             MethodState.Start , MethodState.Final,},
                new Enum[] { MethodState.Start, 
                             MethodState.WaitCommandResponse,MethodState.Final,},
                new Enum[] { MethodState.WaitCommandResponse, 
                             MethodState.Final,},
                new Enum[] { MethodState.Final, MethodState.Idle,}
         };

        /// <summary>
        /// Each row of _AllowedStateChanges starts with one of these states, followed by its
        /// allowed targets. WaitCommandResponse may only move to Final.
        /// </summary>
        private enum MethodState
        {
            Idle = 0,
            Start,
            WaitCommandResponse,
            Final
        }

        public CMethodTemporaryJoinStop(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        /// <summary>
        /// Holds the activation period from Start until WaitCommandResponse restores it. For
        /// example, a stored period of 600 is zeroed before the write and set back to 600
        /// afterwards, whether or not the write succeeded.
        /// </summary>
        uint _lastTemporaryJoinPeriod = 0;

        protected override void Handle_Start()
        {
            RunNewState(MethodState.Start);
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

                case MethodState.Start:
                    // A declined query skips all local changes, so the stored keys and period stay
                    // as they were.
                    if (UserQuery("Perform stop of temporary Join Mode?|de|Temporären Join-Modus ausführen?|jp|一時的な接続モードの停止を実行しますか。") == false)
                    {
                        // do nothing - exit
                        RunNewState(MethodState.Final);
                    }
                    else
                    {
                        // clear all variables
                        for (enumTLO key = enumTLO.var_temporary_join_key_1; key <= enumTLO.var_temporary_join_key_4; key++)
                        {
                            // Clearing all 4 key words locally means the write below sends
                            // all-zero keys. The edit flags are reset so the cleared values are
                            // not treated as pending user edits.
                            SetValue(Types.eOnOfflineIdx.online, key, (uint)0);
                            CAttrVarValue attrVarVal = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(key)) as CAttrVarValue;
                            attrVarVal.ResetEditFlags();
                        }
                        // store lastTemporaryJoinPeriod for reset after method - this value will sent back to the gateway to keep temorary mode as is
                        _lastTemporaryJoinPeriod = Convert.ToUInt32(Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(enumTLO.var_temporary_join_activation_period)).GetValueAnyType());
                        SetValue(Types.eOnOfflineIdx.online, enumTLO.var_temporary_join_activation_period, (uint)0);
                        CAttrVarValue attrVarVal2 = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(enumTLO.var_temporary_join_activation_period)) as CAttrVarValue;
                        attrVarVal2.ResetEditFlags();

                        Progress.Start("Execute stop of temporary Join Mode.|de|Temporären Join-Modus anhalten.|jp|一時的な接続モードの停止の実行");
                        // The state changes before the write is queued, so the response is handled
                        // in WaitCommandResponse.
                        ChangeState(MethodState.WaitCommandResponse);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_temporary_join_key_1), null, true, true);
                    }
                    break;

                case MethodState.WaitCommandResponse:
                    // after execution is done
                    // ask device for device specific status because the method writes values that are not present in CDB before setting new values to CDB
                    SetValue(Types.eOnOfflineIdx.online, enumTLO.var_temporary_join_activation_period, _lastTemporaryJoinPeriod);
                    // The period is restored before ComSuccess is checked, so it is put back even
                    // when the write failed. Its edit flag is reset so the restored value is not
                    // marked as edited.
                    CAttrVarValue attrVarValPeriod = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(enumTLO.var_temporary_join_activation_period)) as CAttrVarValue;
                    attrVarValPeriod.ResetEditFlags();

                    // RunNewState below moves on to Final without waiting for this status read.
                    AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_1), null, false, false);
                    Progress.Stop();

                    // check error of sent command
                    if (!ComSuccess)
                        UserMessage("Aborting method due to last error|de|Methode wegen letztem Fehler abgebrochen|fr|Interrompre la méthode en raison de la dernière erreur :|es|Cancelando el método debido al último error:|it|Metodo annullato a causa dell'ultimo errore|jp|最後のエラーが原因で、メソッドを中断しました。");

                    RunNewState(MethodState.Final);
                    break;

                case MethodState.Final:
                    // Completion is reported before returning to Idle, the only target the table
                    // allows from Final.
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                default:
                    lRetVal = false;
                    break;
            }
            return lRetVal;
        }

        /// <summary>
        /// Runs the state machine once. If that returns false, the method is marked as Error and
        /// completion is reported.
        /// </summary>
        protected void OnResetWait(object sender)
        {
            if (ExecuteState() == false)
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;
                MethodExecutionFinished();
            }
        }
    }
}
