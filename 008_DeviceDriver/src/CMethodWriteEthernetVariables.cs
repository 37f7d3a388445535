/*
 * Writes the seven Ethernet settings to the device through a small state machine: address mode, IP
 * address, netmask, gateway, DNS mode and both DNS servers. WriteValues asks the user to confirm,
 * queues the write and moves to WaitValuesWritten. WaitValuesWritten checks ComSuccess, marks the
 * variables done on success and goes through Final back to Idle. The quiet variant, chosen by
 * ThisMethodIs, skips the confirmation and every user message. It first calls CopyToOnline for
 * each of the seven variables and later marks them done in the offline set instead of the online
 * one.
 */
using System;

namespace DeviceDriver
{
    internal class CMethodWriteEthernetVariables : CMethodBase
    {
        private enum MethodState
        {
            Idle,
            WriteValues,
            WaitValuesWritten,
            Final
        }

        /// <summary>
        /// Each row lists the states allowed after the state named in its comment, in enum order,
        /// and each row repeats its own state; a new state needs a row at the matching position.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            /* MethodState.Idle           */ new Enum[] { MethodState.Idle, MethodState.WriteValues, MethodState.Final },
            /* MethodState.WriteValues    */ new Enum[] { MethodState.WriteValues, MethodState.WaitValuesWritten, MethodState.Final },
            /* MethodState.WaitValuesWritten */ new Enum[] { MethodState.WaitValuesWritten, MethodState.Final },
            /* MethodState.Final          */ new Enum[] { MethodState.Final, MethodState.Idle }
        };

        public CMethodWriteEthernetVariables(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        /// <summary>
        /// Starting goes straight to WriteValues, since this method has no separate Start state.
        /// </summary>
        protected override void Handle_Start()
        {
            RunNewState(MethodState.WriteValues);
        }

        protected override bool Handle_ExecuteState()
        {
            bool retVal = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    retVal = false;
                    break;

                case MethodState.WriteValues:
                    // Only the interactive variant asks the user; if the user declines, the method
                    // goes to Final with no transaction queued, so nothing is written.
                    if (!ThisMethodIs(enumTLO.method_write_ethernet_variables_quiet)
                        && !UserQuery("Do you want to write the Ethernet Parameters to the device?\r\n\r\nTake care that all Ethernet Parameters are set correctly, otherwise it may no\r\nlonger be possible to communicate with the device." +
                            "|de|Möchten Sie die Ethernet-Parameter auf das Gerät schreiben?\r\n\r\nAchten Sie darauf, dass alle Ethernet-Parameter korrekt eingestellt sind, sonst könnte es zukünftig nicht mehr möglich sein mit dem Gerät zu kommunizieren." +
                            "|jp|イーサネットパラメータからデバイスに書き込むことを望まれますか。\r\n\r\nすべてのイーサネットパラメータが正しく設定されているかどうかに注意してください。\r\nそうでなければ、デバイスと通信することはもはやできなくなるかもしれません。"))
                    {
                        RunNewState(MethodState.Final);
                    }
                    else
                    {
                        // The same seven variables are passed to EditDone after a successful
                        // write, so a variable added here should be added there as well.
                        if (ThisMethodIs(enumTLO.method_write_ethernet_variables_quiet))
                        {
                            CopyToOnline(enumTLO.var_ether_ip_address_mode);
                            CopyToOnline(enumTLO.var_ether_ip_address);
                            CopyToOnline(enumTLO.var_ether_netmask);
                            CopyToOnline(enumTLO.var_ether_gateway_address);
                            CopyToOnline(enumTLO.var_ether_dns_server_mode);
                            CopyToOnline(enumTLO.var_ether_dns1);
                            CopyToOnline(enumTLO.var_ether_dns2);
                        }

                        // The state is changed before the transaction is queued, so the outcome of
                        // that transaction is evaluated in WaitValuesWritten.
                        ChangeState(MethodState.WaitValuesWritten);
                        // The last entry is the one which triggers the device and does the write
                        AddMethodTransaction(enumTLO.var_ether_dns1.GetEnumDescription(), null, true);
                        
                    }
                    break;

                case MethodState.WaitValuesWritten:
                    // EditDone runs only when the write succeeded; after a failure the seven
                    // variables are left as they were.
                    if (ComSuccess)
                    {
                        // The online set is used for the interactive variant and the offline set
                        // for the quiet one, the same split that decides whether CopyToOnline ran
                        // above.
                        var chatteredValuesIdx = Types.eOnOfflineIdx.online;
                        if (ThisMethodIs(enumTLO.method_write_ethernet_variables_quiet))
                        {
                            chatteredValuesIdx = Types.eOnOfflineIdx.Offline;
                        }
                        EditDone(enumTLO.var_ether_ip_address_mode, chatteredValuesIdx);
                        EditDone(enumTLO.var_ether_ip_address, chatteredValuesIdx);
                        EditDone(enumTLO.var_ether_netmask, chatteredValuesIdx);
                        EditDone(enumTLO.var_ether_gateway_address, chatteredValuesIdx);
                        EditDone(enumTLO.var_ether_dns_server_mode, chatteredValuesIdx);
                        EditDone(enumTLO.var_ether_dns1, chatteredValuesIdx);
                        EditDone(enumTLO.var_ether_dns2, chatteredValuesIdx);
                    }

                    // The quiet variant reports nothing on success or failure; the interactive one
                    // appends ComErrorText to the failure text through MergeLangs.
                    if (!ThisMethodIs(enumTLO.method_write_ethernet_variables_quiet))
                    {
                        // Display the return messages and show them to the user
                        if (ComSuccess)
                        {
                            UserMessage("The Ethernet Parameters have been written successfully." +
                                "|de|Die Ethernet-Parameter wurden erfolgreich geschrieben." +
                                "|jp|イーサネットパラメーターの書き込みは成功裏に終わりました。");
                        }
                        else
                        {
                            UserMessage(MergeLangs("Writing of the Ethernet Parameters failed!" +
                                "|de|Schreiben der Ethernet-Parameter fehlgeschlagen!" +
                                "|jp|イーサネットパラメーターの書き込みは失敗しました！", ComErrorText()));
                        }
                    }
                    // Both outcomes end in Final, and a failed write does not set MethodExecStatus
                    // to Aborted in this method.
                    RunNewState(MethodState.Final);
                    break;

                // Final calls MethodExecutionFinished and then returns to Idle, which the table
                // allows from Final.
                case MethodState.Final:
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                default:
                    retVal = false;
                    break;
            }

            return retVal;
        }
    }
}
