/*
 * Resets the device's diagnostic bits with a fixed chain of transactions, one per state, after the
 * user confirms. The chain reads var_cmd_814_reponse_data, then reads and writes
 * var_device_specific_status_0, then reads and writes var_configuration_change_counter. It then
 * requests var_response_cmd84 and finally reads var_device_specific_status_0 again. Each state
 * checks ComSuccess for the transaction that the previous state queued. Any failure shows the
 * error text and jumps to Final, and only a full run reports success.
 */
using System;

namespace DeviceDriver
{
    /// <summary>
    /// Method which resets the diagnostic bits of the device.
    /// </summary>
    internal class CMethodResetDiagnosticBits : CMethodBase
    {
        /// <summary>
        /// Enumeration of the method states
        /// </summary>
        private enum MethodState { Idle, Start, ReadDeviceList, ReadCmd48, WriteCmd48, ReadConfigurationChangeCounter, WriteConfigurationChangeCounter, ResetSubDeviceListChanged, RefreshStatusFlags, Final };

        // Allowed state changes Mealy Automat
        private static readonly Enum[][] _AllowedStateChanges =
        {
            new Enum[] { MethodState.Idle, MethodState.Start },
            new Enum[] { MethodState.Start, MethodState.ReadDeviceList, MethodState.Final },
            new Enum[] { MethodState.ReadDeviceList, MethodState.ReadCmd48, MethodState.Final },
            new Enum[] { MethodState.ReadCmd48, MethodState.WriteCmd48, MethodState.Final  },
            new Enum[] { MethodState.WriteCmd48, MethodState.ReadConfigurationChangeCounter, MethodState.Final  },
            new Enum[] { MethodState.ReadConfigurationChangeCounter, MethodState.WriteConfigurationChangeCounter, MethodState.Final },
            new Enum[] { MethodState.WriteConfigurationChangeCounter, MethodState.ResetSubDeviceListChanged, MethodState.Final },
            new Enum[] { MethodState.ResetSubDeviceListChanged, MethodState.RefreshStatusFlags, MethodState.Final },
            new Enum[] { MethodState.RefreshStatusFlags, MethodState.Final },
            new Enum[] { MethodState.Final, MethodState.Idle },
        };

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="db">Device database</param>
        public CMethodResetDiagnosticBits(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        /// <summary>
        /// Enters Start, where the user is asked to confirm.
        /// </summary>
        protected override void Handle_Start()
        {
            RunNewState(MethodState.Start);
        }

        /// <summary>
        /// Handles one transaction result per call and queues the next transaction; it returns
        /// false only in Idle or an unknown state.
        /// </summary>
        protected override bool Handle_ExecuteState()
        {
            bool bRunNext = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    {
                        bRunNext = false;
                        break;
                    }
                case MethodState.Start:
                    {
                        // Declining skips every transaction and goes straight to Final without a
                        // message.
                        if (UserQuery("Perform Diagnostic Bits Reset?|de|Sollen Diagnosebits zurückgesetzt werden?|jp|診断ビットのリセットを実行しますか。"))
                        {
                            ChangeState(MethodState.ReadDeviceList);
                            // The state is changed before this first read is queued, so its result
                            // is checked in ReadDeviceList.
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_cmd_814_reponse_data));
                        }
                        else
                        {
                            RunNewState(MethodState.Final);
                        }
                        break;
                    }
                case MethodState.ReadDeviceList:
                    {
                        // Each failure branch from here on shows the same message merged with
                        // ComErrorText and ends at Final, skipping all remaining transactions.
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            ChangeState(MethodState.ReadCmd48);
                            // Reads the status variable; the next state queues the same variable
                            // with true as the third argument, which is the step the states name
                            // as its write.
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_device_specific_status_0));
                        }
                        break;
                    }
                case MethodState.ReadCmd48:
                    {
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            ChangeState(MethodState.WriteCmd48);
                            // Queues the same variable as the read before it, with true as the
                            // third argument; its outcome is checked in WriteCmd48.
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_device_specific_status_0), null, true);
                        }
                        break;
                    }
                case MethodState.WriteCmd48:
                    {
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            ChangeState(MethodState.ReadConfigurationChangeCounter);
                            // Reads the configuration change counter, following the same
                            // read-then-write pattern as the status variable.
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_configuration_change_counter));
                        }
                        break;
                    }
                case MethodState.ReadConfigurationChangeCounter:
                    {
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            ChangeState(MethodState.WriteConfigurationChangeCounter);
                            // Queues the counter again with true as the third argument, as the
                            // write half of the pair; its outcome is checked in
                            // WriteConfigurationChangeCounter.
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_configuration_change_counter), null, true);
                        }
                        break;
                    }
                case MethodState.WriteConfigurationChangeCounter:
                    {
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            ChangeState(MethodState.ResetSubDeviceListChanged);
                            // Requests var_response_cmd84; the state name marks this as the step
                            // that resets the sub-device-list-changed indication.
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_response_cmd84));
                        }
                        break;
                    }
                case MethodState.ResetSubDeviceListChanged:
                    {
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            ChangeState(MethodState.RefreshStatusFlags);
                            // Reads the status variable again after the writes, in the state that
                            // the chain names as the flag refresh.
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_device_specific_status_0));
                        }
                        break;
                    }
                case MethodState.RefreshStatusFlags:
                    {
                        // Last step of the chain: it shows either the error or a success message,
                        // and goes to Final in both cases.
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                        }
                        else
                        {
                            UserMessage("Method finished with success.|de|Methode erfolgreich beendet.|jp|メソッドが成功裏に終わりました。");
                        }
                        RunNewState(MethodState.Final);
                        break;
                    }
                case MethodState.Final:
                    {
                        // Reports completion to the base class, then returns to Idle, whose step
                        // returns false and stops the chain.
                        MethodExecutionFinished();
                        ChangeState(MethodState.Idle);
                        break;
                    }
                default:
                    {
                        bRunNext = false;
                        break;
                    }
            }

            return bRunNext;
        }
    }
}
