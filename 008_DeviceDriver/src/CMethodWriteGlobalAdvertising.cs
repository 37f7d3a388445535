/*
 * Writes the Global Advertising Timeout to the device in one transaction and tells the user
 * whether it worked. Handle_Start enters Start, which queues the write and moves to
 * WaitWriteGlobalAdvertising. That state picks a success or failure message from ComSuccess and
 * goes to Final. Final stops the progress display, finishes the method and returns to Idle.
 */
using System;

namespace DeviceDriver
{
    class CMethodWriteGlobalAdvertising : CMethodBase
    {
        private enum MethodState
        {
            Idle,
            Start,
            WaitWriteGlobalAdvertising,
            Final
        }

        /// <summary>
        /// Rows follow the enum order; Start is the only state here that may also go directly back
        /// to Idle.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            /* MethodState.Idle                         */  new Enum[] { MethodState.Idle, MethodState.Start, MethodState.Final },
            /* MethodState.Start                        */  new Enum[] { MethodState.Start, MethodState.WaitWriteGlobalAdvertising, MethodState.Idle, MethodState.Final },
            /* MethodState.WaitWriteGlobalAdvertising   */  new Enum[] { MethodState.WaitWriteGlobalAdvertising, MethodState.Final },
            /* MethodState.Final                        */  new Enum[] { MethodState.Final, MethodState.Idle }
        };

        /*
         *  Construction
         */
        public CMethodWriteGlobalAdvertising(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            // start
            RunNewState(MethodState.Start);
        }

        protected override bool Handle_ExecuteState()
        {
            bool retVal = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    retVal = false;
                    break;

                case MethodState.Start:
                    // The wait state is set before queuing, so the outcome of the transaction is
                    // handled in WaitWriteGlobalAdvertising.
                    ChangeState(MethodState.WaitWriteGlobalAdvertising);
                    AddMethodTransaction(enumTLO.var_global_advertising_timeout.GetEnumDescription(), null, true, true);
                    break;

                case MethodState.WaitWriteGlobalAdvertising:
                    if (!ComSuccess)
                    {
                        // The text holds English, German and Japanese parts split by the |de| and
                        // |jp| markers; MergeLangs joins it with ComErrorText.
                        UserMessage(MergeLangs("Writing of the Global Advertising Timeout failed!" +
                            "|de|Das Schreiben der Global Advertising Dauer ist fehlgeschlagen!" +
                            "|jp|グローバル通知のタイムアウトの書き込みに失敗しました！", ComErrorText()));
                    }
                    else
                    {
                        UserMessage("The Global Advertising Timeout has been written successfully." +
                            "|de|Das Schreiben der Global Advertising Dauer war erfolgreich!" +
                            "|jp|グローバル通知のタイムアウトの書き込みは成功裏に終わりました。");
                    }

                    // A failed write still ends in Final without marking the method Aborted; the
                    // user only sees the message.
                    RunNewState(MethodState.Final);
                    break;

                case MethodState.Final:
                    Progress.Stop();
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
