/*
 * Writes the locally held channel blacklist to the device in one transaction and tells the user
 * the outcome. Handle_Start enters WriteBlackList, which queues the write. The next run, in
 * WaitBlackListWritten, shows either an error or a reminder that a device reset activates the
 * list; Final then reports completion and returns to Idle.
 */
using System;
using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
    internal class CMethodWriteChannelBlackList : CMethodBase
    {

        #region private Enums

        /// <summary>
        /// State machine states of this method
        /// </summary>
        private enum MethodState
        {
            Idle = 0,
            WriteBlackList,
            WaitBlackListWritten,
            Final
        }

        #endregion private Enums

        #region private fields

        /// <summary>
        /// allowed state transitions
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {	//Idle,                   Start,                                
			new Enum[] {MethodState.Idle, MethodState.WriteBlackList, MethodState.Final},
			new Enum[] {MethodState.WriteBlackList, MethodState.WaitBlackListWritten},
            new Enum[] {MethodState.WaitBlackListWritten, MethodState.Final},
            new Enum[] {MethodState.Final, MethodState.Idle}
        };

        #endregion private fields

        #region public methods

        /// <summary>
        /// creator
        /// </summary>
        /// <param name="db">database</param>
        /// <param name="progress">progress handler for message display and progress display</param>
        /// <param name="callBack">method exec callback, to inform the caller when done</param>
        public CMethodWriteChannelBlackList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
		{
        }

        protected override void Handle_Start()
        {

            RunNewState(MethodState.WriteBlackList);

        }

        /// <summary>
        /// Returns false in Idle and for unknown states, and true after any other state has run.
        /// </summary>
        protected override bool Handle_ExecuteState()
        {
            bool bRes = true;
            switch ((MethodState)State)
            {

                case MethodState.Idle:
                    {
                        bRes = false;
                        break;
                    }


                case MethodState.WriteBlackList:
                    {


                        // The state changes before the write is queued, so the next run handles
                        // its result in WaitBlackListWritten.
                        ChangeState(MethodState.WaitBlackListWritten);
                        // The value written to var_channel_blacklist_pending is read from the
                        // online var_channel_blacklist_pending_local variable at this moment; no
                        // range or emptiness check is made.
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_channel_blacklist_pending),
                                                    GetValueUInt(Types.eOnOfflineIdx.online, 
                                                                 enumTLO.var_channel_blacklist_pending_local), true);


                        break;
                    }

                case MethodState.WaitBlackListWritten:
                    {

                        // Both outcomes end in Final and only the message differs; a success does
                        // not activate the list by itself, since the message asks for a device
                        // reset.
                        if (!ComSuccess)
                            UserMessage("An error occured during Channel Black List write. The process will be aborted.|de|Während des schreibens der Kanal-back-list ist ein Fehler aufgetreten. Der Vorgang wir abgebrochen.|jp|チャネルブラックリスト書き込み中にエラーが発生しました。 プロセスは中断されるでしょう。");
                        else
                            UserMessage("Execute a Device Reset in order to activate the written channel black list.|de|Setzen sie das Gerät zurück um die black list der Kanäle zu aktivieren|jp|書き込まれたチェネルブラックリストをアクティブ化させるために、デバイスリセットを実行してください。");

                        RunNewState(MethodState.Final);

                        break;
                    }


                case MethodState.Final:
                    {

                        // Unlike the other state machines in these files, there is no Progress to
                        // stop, because this method never starts one.
                        MethodExecutionFinished();

                        ChangeState(MethodState.Idle);

                        break;
                    }

                default:
                    {
                        bRes = false;
                        break;
                    }

            }
            return bRes;
        }

        #endregion public methods
    }
}
