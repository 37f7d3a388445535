/*
 * Starts a device's temporary join mode after checking local settings and, if needed, opening
 * network access. Start checks the activation period and the four join key words in the online
 * data set before any communication; a zero period or all-zero keys ends at Final with a message.
 * Otherwise it reads the network access mode and asks the user. It writes the open mode when the
 * current mode differs, then writes the join keys and resets their edit flags. Each branch leads
 * to Final, which stops progress and returns to Idle.
 */
using System;

namespace DeviceDriver
{
    internal class CMethodTemporaryJoinStart : CMethodBase
    {
        private const ushort _CmdTemporaryJoinModeControl = 187;

        // Table of allowed Transition States
        private static readonly Enum[][] _AllowedStateChanges =  {
                new Enum[] { MethodState.Idle, 
                             MethodState.Start , MethodState.Final,},
                new Enum[] { MethodState.Start, 
                             MethodState.WaitReadNetworkAccessMode,MethodState.Final,},
                new Enum[] { MethodState.WaitReadNetworkAccessMode, 
                            MethodState.WaitNetworkAccessIsOpen,MethodState.Final,},
                new Enum[] { MethodState.WaitNetworkAccessIsOpen, 
                            MethodState.WaitJoinKeyWritten,MethodState.Final,},
                new Enum[] { MethodState.WaitJoinKeyWritten, 
                            MethodState.Final,},
                new Enum[] { MethodState.Final, MethodState.Idle,}
         };

        /// <summary>
        /// The states follow the order of the join sequence. The table lets every state after Idle
        /// fall back to Final, and WaitJoinKeyWritten may only go to Final.
        /// </summary>
        private enum MethodState
        {
            Idle = 0,
            Start,
            WaitReadNetworkAccessMode,
            WaitNetworkAccessIsOpen,
            WaitJoinKeyWritten,
            Final
        }

        public CMethodTemporaryJoinStart(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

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
                    // check validitiy of settings
                    object duration = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(enumTLO.var_temporary_join_activation_period)).GetValueAnyType();
                    // Convert.ToInt64 accepts whatever numeric type the period is stored as. A
                    // period of 0 stops the method before anything is sent.
                    if (Convert.ToInt64(duration) == 0)
                    {
                        // duration is zero -> the device will not evaluate any join key
                        UserMessage("Temporary join not started. Define a temporary activation period first!|de|Temporäre Verbindung wurde nicht gestartet. Definieren Sie zuerst die Dauer des temporären Join-Modus!|jp|一時的な接続は始まっていません。一時的なアクティブ化の期間をまず定義してください！");
                        RunNewState(MethodState.Final);
                    }
                    else
                    {
                        // activation period found -> check if join keys are provided (all zero not allowed)
                        // search if join key is set
                        bool foundJoinKey = false;
                        // Join keys 1 to 4 are consecutive enum values. At least
                        // one nonzero word is needed, and the first nonzero one ends the search.
                        for (enumTLO iJoinKey = enumTLO.var_temporary_join_key_1; iJoinKey <= enumTLO.var_temporary_join_key_4; iJoinKey++)
                        {
                            // The stored object is unboxed directly as uint. For example, with
                            // stored words 0, 0, 5, 0 the third read ends the search and key 4 is
                            // never read.
                            uint storedValue = (uint)Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(iJoinKey)).GetValueAnyType();

                            if (storedValue != 0)
                            {
                                foundJoinKey = true;
                                break;
                            }
                        }
                        if (foundJoinKey == false)
                        {
                            UserMessage("It is not possible to write an empty Temporary Join Key into the device!|de|Es ist nicht möglich, ein leeres temporäres Netzwerkpasswort in das Gerät zu schreiben!|jp|デバイスの中へ、空である一時的な接続キーを書き込むことは不可能です！");
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            // execute start of temporary join
                            Progress.Start("Execute start of temporary Join Mode.|de|Temporären Join-Modus ausführen.|jp|一時的な接続モードの開始の実行");
                            // RangeStart sets up a stepped range. RangeStep advances it once in
                            // each of the three wait states.
                            Progress.RangeStart(100, 5);
                            // The state changes before the read of network access mode is queued,
                            // so its response is handled in WaitReadNetworkAccessMode.
                            ChangeState(MethodState.WaitReadNetworkAccessMode);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_network_access_mode), null, false);
                        }
                    }
                    break;

                case MethodState.WaitReadNetworkAccessMode:
                    if (ComSuccess)
                    {
                        Progress.RangeStep();

                        // check state - when Network in Whitelist Mode -> ask the user if Whitelist must be changed to Mode Open
                        if (GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_network_access_mode, 0u) != Db.GetValue(enumTLO.en_network_access_mode_open))
                        {
                            if (UserQuery("Temporary Join Mode is not allowed in access mode \"WhiteList\".\r\nWhen you proceed system will switch to access mode \"open\" and temporary mode will be started.|de|Der temporäre Join-Modus ist im Zugriffsmodus \"WhiteList\" unzulässig.\r\nWenn Sie fortfahren wechselt das System zum Zugriffsmodus \"Offen\" und der temporäre Modus wird gestartet.|jp|一時的な接続モードはアクセスモードが\"ホワイトリスト\"となっているときには許されていません。\r\n実行する際にはアクセスモードが \"オープン\" と変化し、一時的なモードが始まるでしょう。") == false)
                            {
                                RunNewState(MethodState.Final);
                            }
                            else
                            {
                                // ChangeState comes first so the write's response is handled in
                                // WaitNetworkAccessIsOpen. The open value is set locally and then
                                // written.
                                ChangeState(MethodState.WaitNetworkAccessIsOpen);
                                SetValue(Types.eOnOfflineIdx.online, enumTLO.var_network_access_mode, Db.GetValue(enumTLO.en_network_access_mode_open));
                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_network_access_mode), null, true);
                            }
                        }
                        else
                        {
                            // ask the user  if temporary mode shall started
                            if (UserQuery("Do you want to start Temporary mode?|de|Möchten Sie den temporären Modus starten?|jp|一時的なモードの開始を行いたいですか。") == false)
                            {
                                RunNewState(MethodState.Final);
                            }
                            else
                            {
                                // mode was open -> change to next level
                                RunNewState(MethodState.WaitNetworkAccessIsOpen);
                            }
                        }
                    }
                    else
                    {
                        UserMessage("communication error|de|Kommunikationsfehler|jp|通信エラー");
                        RunNewState(MethodState.Final);
                    }
                    break;

                case MethodState.WaitNetworkAccessIsOpen:
                    if (ComSuccess)
                    {
                        // Reached either after the open-mode write or directly from an already
                        // open mode. The join key write is queued under the description of key 1.
                        Progress.RangeStep();
                        ChangeState(MethodState.WaitJoinKeyWritten);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_temporary_join_key_1), null, true);
                    }
                    else
                    {
                        UserMessage("communication error|de|Kommunikationsfehler|jp|通信エラー");
                        RunNewState(MethodState.Final);
                    }
                    break;

                case MethodState.WaitJoinKeyWritten:
                    // The progress step is taken before the result check, so it also advances on
                    // failure.
                    Progress.RangeStep();
                    if (ComSuccess)
                    {
                        // no error
                        for (enumTLO key = enumTLO.var_temporary_join_key_1; key <= enumTLO.var_temporary_join_key_4; key++)
                        {
                            // After a successful write, the edit flags of the four key words and
                            // of the activation period are reset, so the values just sent are no
                            // longer marked as edited.
                            CAttrVarValue attrVarVal = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(key)) as CAttrVarValue;
                            attrVarVal.ResetEditFlags();
                        }

                        CAttrVarValue attrVarVal2 = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(enumTLO.var_temporary_join_activation_period)) as CAttrVarValue;
                        attrVarVal2.ResetEditFlags();

                        // RunNewState below moves to Final right away and does not wait for this
                        // status read.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_specific_status_1), null, false, false);
                    }
                    else
                    {
                        // communication error
                        UserMessage("communication error|de|Kommunikationsfehler|jp|通信エラー");
                    }
                    RunNewState(MethodState.Final);
                    break;

                case MethodState.Final:
                    // Progress.Stop runs on every exit, including the early exits where
                    // Progress.Start was never called.
                    Progress.Stop();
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
