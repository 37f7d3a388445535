/*
 * Deletes a sub device after the user confirms, by writing the device's five-byte long address to
 * a delete variable and waiting for that write to complete. DeleteSubDevice asks the user,
 * converts the stored hex address, moves to WaitDeleteSubDevice and queues the write. The base
 * class OnTransaction then runs WaitDeleteSubDevice with ComSuccess set. A failed write passes
 * through Error, which shows the communication error to the user. Every path ends in Final, which
 * calls MethodExecutionFinished and sets the state to Idle.
 */
using System;
using System.Linq;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    internal class CMethodDeleteSubDevice : CMethodBase
    {
        #region Enum MethodState

        private enum MethodState
        {
            Idle,               // Nothing to do
            DeleteSubDevice,    // Start parameter of this device
            WaitDeleteSubDevice,// Waiting for response from slave device
            Error,              // Error occurred; show error message
            Final               // Finished
        }

        #endregion

        /// <summary>
        /// Each row lists a state followed by the states it may move to; RunNewState runs a move
        /// only if it is listed here, and an unlisted move ends the method with status Error
        /// instead.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges = new Enum[][] 
            { 
                new Enum[] { MethodState.Idle, MethodState.DeleteSubDevice, MethodState.Final },
                new Enum[] { MethodState.DeleteSubDevice, MethodState.WaitDeleteSubDevice, MethodState.Final },
                new Enum[] { MethodState.WaitDeleteSubDevice, MethodState.Error, MethodState.Final },
                new Enum[] { MethodState.Error, MethodState.Final },
                new Enum[] { MethodState.Final, MethodState.Idle },
            };

        public CMethodDeleteSubDevice(int attrid, CDataBase db, CProgress progress,
            Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        /// <summary>
        /// Implementation of CMethodBase.Handle_Start.
        /// Start given method.
        /// </summary>
        protected override void Handle_Start()
        {
            // Idle allows DeleteSubDevice, so the confirmation query runs at once inside Start.
            RunNewState(MethodState.DeleteSubDevice);
        }

        /// <summary>
        /// Implementation of CMethodBase.Handle_ExecuteState.
        /// </summary>
        protected override bool Handle_ExecuteState()
        {
            bool bCont = true;

            switch ((MethodState)State)
            {
                // -------------------------------------------------
                // Method does nothing
                case MethodState.Idle:
                    bCont = false;
                    break;

                // -------------------------------------------------
                // Start
                case MethodState.DeleteSubDevice:

                    //Ask user if deviceof the selected node should be deleted
                    if(UserQuery("Delete selected device?|de|Ausgewähltes Gerät löschen?|jp|選択したデバイスを削除しますか。") == false)
                    {
                        // A declined query goes straight to Final without changing the status that
                        // Start set to OK.
                        RunNewState(MethodState.Final);
                        break;
                    }

                    string sLongAddressAsHexString = "";

                    sLongAddressAsHexString = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_longaddress_hex, "");

                    // Ten hex digits make the five address bytes; a shorter string ends the method
                    // through Final without any transaction, and digits after the tenth are
                    // ignored.
                    if (sLongAddressAsHexString.Length < 10)
                    {
                        RunNewState(MethodState.Final);
                        break;
                    }

                    byte[] buffer = new byte[5];

                    for (int i = 0; i < (5); i++)
                    {
                        try
                        {
                            // Each pair of hex digits becomes one byte, e.g. "0A1B2C3D4E" gives
                            // 0x0A, 0x1B, 0x2C, 0x3D, 0x4E; a pair that fails to parse becomes
                            // 0x00 instead of stopping the method.
                            buffer[i] = Convert.ToByte(sLongAddressAsHexString.Substring(i * 2, 2), 16);
                        }
                        catch 
                        {
                            buffer[i] = 0x00;
                        }
                    }

                    SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_delete_longaddress, buffer);
                    // The state moves before the transaction is queued because the transaction
                    // callback executes whatever state is current when it fires.
                    ChangeState(MethodState.WaitDeleteSubDevice);

                    // bWrite is true, so the variable's write command is queued with OnTransaction
                    // as callback; no value is passed in this call.
                    AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_delete_longaddress), null, true);
                    break;

                case MethodState.WaitDeleteSubDevice:

                    // Only the communication-error flag decides here; the response code is used
                    // only in the Error message text.
                    if (!ComSuccess)
                    {
                        RunNewState(MethodState.Error);
                    }
                    else
                    {
                        UserMessage("Sub device deleted.|de|Sub-Gerät wurde gelöscht.|jp|サブデバイスが削除されました。");
                        RunNewState(MethodState.Final);
                    }
                    break;

                // -------------------------------------------------
                // Error happened
                case MethodState.Error:
                    // ComErrorText names the response code when it is non-zero and reports a
                    // general communication error otherwise; that text is placed in square
                    // brackets after the localized lead-in.
                    UserMessage(MergeLangs("Delete sub device was not possible. Error:|de|Löschen des Sub-Gerätes war nicht möglich. Fehler:|jp|サブデバイスを削除することができませんでした。エラー：", MergeLangs("[", ComErrorText())) + "]");
                    RunNewState(MethodState.Final);
                    break;

                // -------------------------------------------------
                // Execution complete
                case MethodState.Final:
                    // MethodExecutionFinished resets the state to Idle and calls the callback; the
                    // result of the following ChangeState is not used, and returning true keeps
                    // RunNewState from finishing again.
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                // -------------------------------------------------
                // Default - Error; invalid setp - may never called
                default:
                    bCont = false;
                    break;
            }

            return bCont;
        }

        /// <summary>
        /// Callback function for CAttrVarValueUInt1.SetValue method
        /// </summary>
        /// <param name="sender"></param>
        protected void OnResetWait(Object sender)
        {
            // Runs the current state again, as OnTransaction does after a transaction; a false
            // result ends the method with status Error.
            if (!ExecuteState())
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;

                MethodExecutionFinished();
            }
        }
    }
}
