/*
 * Writes a new join key, kept as four parts, to the device and waits until the device reports the
 * key change as processed. After the user confirms, the DIP switch setting is read. The key is
 * written only when bit 0x80 is set and at least one of the four parts is non-zero. A successful
 * write resets the edit flags of all four parts and starts polling the key change progress
 * variable every 500 ms. Response codes 8 and 9 decide how long polling lasts, against the
 * deadlines in _progressStartTimeout and _pollDeadline. Failures pass through Error, which shows
 * ComErrorText, and every path ends in Final and then Idle.
 */
using System;
using System.Threading;

namespace DeviceDriver
{
    class CMethodWriteJoinKey : CMethodBase
    {
        private enum MethodState
        {
            Idle,
            ReadOperationMode,
            WaitReadOperationMode,
            WaitWriteJoinKey,
            WaitJoinDone,
            Error,
            Final
        }

        /// <summary>
        /// Seconds after the successful write during which response code 9 from the progress poll
        /// still means keep polling; also the overall polling limit when code 8 arrives.
        /// </summary>
        private const int _WriteJoinToStatusDelay = 30; /* 30 sec */
        /// <summary>
        /// Milliseconds the executing thread sleeps between two polls of the key change progress
        /// variable.
        /// </summary>
        private const int _PoolKeyChangeProgressDelay = 500; /* 500 ms */

        /// <summary>
        /// Each row lists the states allowed after the state in its comment, in enum order;
        /// WaitJoinDone may follow itself so that polling can repeat.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            /* MethodState.Idle                     */  new Enum[] { MethodState.Idle, MethodState.ReadOperationMode, MethodState.Final },
            /* MethodState.ReadOperationMode        */  new Enum[] { MethodState.ReadOperationMode, MethodState.WaitReadOperationMode, MethodState.Final },
            /* MethodState.WaitReadOperationMode    */  new Enum[] { MethodState.WaitReadOperationMode, MethodState.WaitWriteJoinKey, MethodState.Error, MethodState.Final },
            /* MethodState.WaitWriteJoinKey         */  new Enum[] { MethodState.WaitWriteJoinKey, MethodState.WaitJoinDone, MethodState.Error, MethodState.Final },
            /* MethodState.WaitJoinDone             */  new Enum[] { MethodState.WaitJoinDone, MethodState.WaitJoinDone, MethodState.Error, MethodState.Final },
            /* MethodState.Error                    */  new Enum[] { MethodState.Error, MethodState.Final },
            /* MethodState.Final                    */  new Enum[] { MethodState.Final, MethodState.Idle }
        };

        /// <summary>
        /// While DateTime.Now is before this time, code 9 keeps the poll going; a code 8 sets it to
        /// DateTime.MinValue, so any later code 9 ends the poll at once.
        /// </summary>
        private DateTime _progressStartTimeout = DateTime.Now;
        /// <summary>
        /// Absolute end of polling while the device answers with code 8; it is set together with
        /// _progressStartTimeout after the write and not changed afterwards.
        /// </summary>
        private DateTime _pollDeadline = DateTime.Now;
        /// <summary>
        /// True when at least one join key part is non-zero; it decides whether WaitWriteJoinKey
        /// and WaitJoinDone talk to the device or only pass through.
        /// </summary>
        private bool _writeJoinKey = false;

        public CMethodWriteJoinKey(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            // start
            RunNewState(MethodState.ReadOperationMode);
        }

        protected override bool Handle_ExecuteState()
        {
            bool retVal = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    retVal = false;
                    break;

                // This state first asks the user to confirm; if the user declines, the method goes
                // to Final with nothing read or written.
                case MethodState.ReadOperationMode:
                    if (!UserQuery("Confirm to write the new join key" +
                            "|de|Schreiben des neuen Netzwerkpasswortes bestätigen" +
                            "|jp|新しい接続キー書き込みの確認"))
                    {
                        RunNewState(MethodState.Final);
                    }
                    else
                    {
                        // The DIP switch setting is queued as a read, and its result is handled in
                        // WaitReadOperationMode.
                        ChangeState(MethodState.WaitReadOperationMode);
                        // need to check the operation mode
                        AddMethodTransaction(enumTLO.var_hart_dipswitch_setting.GetEnumDescription(), null, false, true);
                    }
                    break;

                case MethodState.WaitReadOperationMode:
                    if (!ComSuccess)
                    {
                        RunNewState(MethodState.Error);
                    }
                    else
                    {
                        uint OperationMode = GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_hart_dipswitch_setting, 0u);


                        // Only bit 0x80 matters, which the message ties to DIP switch 8; for
                        // example, 0x85 continues to the key check, while 0x05 shows the message
                        // and ends the method.
                        if ((OperationMode & 0x80) == 0)
                        {
                            UserMessage("Changing join key is only possible when security mode is active (DIP switch 8 ON)." +
                                "|de|Die Änderung des Netzwerkpassworts ist nur möglich, wenn der Sicherheitsmodus aktiv ist (DIP-Schalter 8 ON)." +
                                "|jp|接続キーの変更は、セキュリティーモードがアクティブであるときのみ可能です （ディップスイッチ８ オン）。");
                            RunNewState(MethodState.Final);
                        }
                        else
                        { // Security Mode
                            // The parts are checked in order, and the check stops at the first
                            // non-zero part, since one non-zero part is enough to require a write.
                            uint JoinKey1 = (uint)(Db.GetAttrVarValue(Types.eOnOfflineIdx.online, 
                                Db.GetTLOId(enumTLO.var_join_key_1)).GetValueAnyType());

                            _writeJoinKey = (JoinKey1 != 0);

                            if (!_writeJoinKey)
                            {
                                uint JoinKey2 = (uint)(Db.GetAttrVarValue(Types.eOnOfflineIdx.online, 
                                    Db.GetTLOId(enumTLO.var_join_key_2)).GetValueAnyType());
                                _writeJoinKey = (JoinKey2 != 0);
                                if (!_writeJoinKey)
                                {
                                    uint JoinKey3 = (uint)(Db.GetAttrVarValue(Types.eOnOfflineIdx.online, 
                                        Db.GetTLOId(enumTLO.var_join_key_3)).GetValueAnyType());
                                    _writeJoinKey = (JoinKey3 != 0);
                                    if (!_writeJoinKey)
                                    {
                                        uint JoinKey4 = (uint)(Db.GetAttrVarValue(Types.eOnOfflineIdx.online, 
                                            Db.GetTLOId(enumTLO.var_join_key_4)).GetValueAnyType());
                                        _writeJoinKey = (JoinKey4 != 0);
                                    }
                                }
                            }

                            if (_writeJoinKey)
                            {
                                ChangeState(MethodState.WaitWriteJoinKey);
                                // A single transaction named after var_join_key_1 is queued for
                                // the key write, and its result is handled in WaitWriteJoinKey.
                                AddMethodTransaction(enumTLO.var_join_key_1.GetEnumDescription(), null, true, true);
                            }
                            else
                            {
                                // With an all-zero key no transaction is queued; WaitWriteJoinKey
                                // then runs without a write and leads on to the zero-key message
                                // in WaitJoinDone.
                                RunNewState(MethodState.WaitWriteJoinKey);
                            }
                        }
                    }
                    break;

                case MethodState.WaitWriteJoinKey:
                    enumTLO i;
                    CAttrVarValue AV;

                    if (!ComSuccess)
                    {
                        RunNewState(MethodState.Error);
                    }
                    else
                    {
                        Db.CurrentResponseCodeMessage = null;

                        // The loop steps through enumTLO values, so it depends on var_join_key_1
                        // to var_join_key_4 being consecutive in that enum.
                        for (i = enumTLO.var_join_key_1; i <= enumTLO.var_join_key_4; ++i) 
                        {
                            AV = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(i));
                            AV.ResetEditFlags();
                        }
                        
                        if (_writeJoinKey)
                        {
                            ChangeState(MethodState.WaitJoinDone);
                            // Both deadlines start at now plus 30 seconds, and the first poll of
                            // the progress variable is queued right away as a read.
                            _progressStartTimeout = DateTime.Now.AddSeconds(_WriteJoinToStatusDelay);
                            _pollDeadline = _progressStartTimeout;
                            AddMethodTransaction(enumTLO.var_key_change_progress_processed.GetEnumDescription(), null, false);
                        }
                        else
                        {
                            RunNewState(MethodState.WaitJoinDone);
                        }
                    }
                    break;

                case MethodState.WaitJoinDone:
                    bool joinDone;

                    if (_writeJoinKey)
                    {
                        // Any code other than 8 or 9, including 0, ends polling at once, and the
                        // result is then judged below.
                        joinDone = true;
                        if (ResponseCode == 8)
                        { // Something went wrong with the command
                            // Code 8 drops the 30 second start delay and keeps polling only until
                            // _pollDeadline; for example, a code 8 ten seconds after the write
                            // keeps polling for about twenty more seconds.
                            _progressStartTimeout = DateTime.MinValue;
                            joinDone = DateTime.Now.CompareTo(_pollDeadline) > 0;
                        }

                        if (ResponseCode == 9)
                        {
                            // Code 9 keeps polling until _progressStartTimeout; for example, a
                            // poll at 5 seconds continues and one at 31 seconds ends it, while
                            // after an earlier code 8 it ends at once.
                            joinDone = DateTime.Now.CompareTo(_progressStartTimeout) > 0;
                        }

                        if (!joinDone)
                        {
                            // The message for the interim code is cleared before the next poll is
                            // queued.
                            Db.CurrentResponseCodeMessage = null;

                            ChangeState(MethodState.WaitJoinDone);
                            // Thread.Sleep blocks the executing thread for 500 ms before the next
                            // poll.
                            Thread.Sleep(_PoolKeyChangeProgressDelay);
                            AddMethodTransaction(enumTLO.var_key_change_progress_processed.GetEnumDescription(), null, false);
                        }
                        else
                        {
                            // Code 0 and a code 9 whose wait has run out both count as success; a
                            // code 8 past _pollDeadline, or any other code, goes to Error.
                            if ((ResponseCode == 0) ||
                                (ResponseCode == 9))
                            {
                                Db.CurrentResponseCodeMessage = null;
                                UserMessage("The new Join Key has been written successfully." +
                                    "\r\n\r\n" +
                                    "The new join key is now active. Devices which should (re)join the network " +
                                    "e.g. after Gateway or Device power loss, communication loss, or Network reform action " +
                                    "must carry the new Join Key from now on." +
                                    "|de|Das neue Netzwerkpasswort wurde erfolgreich geschrieben." +
                                    "\r\n\r\n" +
                                    "Das neue Netzwerkpasswort ist nun aktiv. Geräte welche dem Netzwerk (wieder) beitreten, " +
                                    "z.B. nach Gateway oder Gerätestromausfall, Kommunikationsverlust oder Netzwerkreformierung, " +
                                    "benötigen das neue Netzwerkpasswort ab sofort." +
                                    "|jp|新しい接続キーは成功裏に書き込まれました。" +
                                    "\r\n\r\n" +
                                    "新しい接続キーは現在アクティブです。下記の場合等では、デバイスがネットワークに(再)接続するときに、今後はその新しい接続キーが使われます。例：ゲートウェイもしくはデバイスの電気損失の後、また、通信損失の後、またネットワーク再構築動作をしなければならない場合");

                                RunNewState(MethodState.Final);
                            }
                            else
                            {
                                RunNewState(MethodState.Error);
                            }
                        }
                    }
                    else
                    {
                        // All four parts were zero, so no join key was sent.
                        Db.CurrentResponseCodeMessage = null;
                        UserMessage("The join key is zero. Nothing has been written." +
                            "|de|Das Netzwerkpasswort ist null. Es wurde nichts geschrieben." +
                            "|jp|接続キーはゼロです。何も書き込まれていません。");

                        RunNewState(MethodState.Final);
                    }

                    
                    break;

                case MethodState.Error:
                    // The Error text puts ComErrorText in square brackets after the
                    // language-specific prefix, and then the method always moves to Final.
                    UserMessage(MergeLangs("Writing join key was not possible. Error:" +
                            "|de|Das Schreiben des Netzwerkpassworts war nicht möglich. Fehler:" +
                            "|jp|接続キーの書き込みは不可能でした。エラー：", MergeLangs("[", ComErrorText())) + "]");
                    RunNewState(MethodState.Final);
                    break;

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

        /// <summary>
        /// Runs the next state step through ExecuteState; when that reports false, the method is
        /// marked Aborted and finished directly, without passing through Final.
        /// </summary>
        protected void OnResetWait(object sender)
        {
            if (!ExecuteState())
            { // something went wrong.
                MethodExecStatus = Types.eMethodExecStatus.Aborted;
                MethodExecutionFinished();
            }
        }
    }
}
