/*
 * Moves a device network onto its whitelist through a chain of states, where each queued device
 * transaction is followed by a run of Handle_ExecuteState that checks ComSuccess. Handle_Start
 * enters Start, which reads the online network access mode. If that mode is not open, the user is
 * asked to switch it to open first, and _returnToWhiteListMode records that it must be switched
 * back afterwards. Command 185 is then sent; once it succeeds, the mode is restored if needed and
 * TriggerWhiteListRefresh bumps a refresh counter. Every path through the states, including a
 * refusal at either prompt or a communication error, ends in Final, which stops progress, reports
 * completion and returns to Idle.
 */
using ZenbeFen.Wgw.Pf.Serializable;
using DeviceDriver;
using System;

namespace DeviceDriver
{
    internal class CMethodTransferToWhitelist : CMethodBase
    {

        /// <summary>
        /// Set only when this run switched the access mode to open; WaitWhiteListWritten then
        /// writes the whitelist mode back before finishing. Start clears it, so a switch from an
        /// earlier run is never undone twice.
        /// </summary>
        private bool _returnToWhiteListMode = false;

        private enum MethodState
        {
            Idle = 0,
            Start,
            WaitReadNetworkAccessMode,
            WaitNetworkAccessIsOpen,
            WaitWhiteListWritten,
            WaitNetworkAccessIsWhitelist,
            Final
        }

        /// <summary>
        /// Passed to the base constructor; each row names a state first and then the states it may
        /// move to, e.g. WaitWhiteListWritten may go to WaitNetworkAccessIsWhitelist or Final, and
        /// Final only back to Idle.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            //Idle,                          Start,                                   
			new Enum[] {MethodState.Idle,    MethodState.Start,   MethodState.Final}, 
            new Enum[] {MethodState.Start, MethodState.WaitReadNetworkAccessMode, MethodState.Final},
            new Enum[] {MethodState.WaitReadNetworkAccessMode, MethodState.WaitNetworkAccessIsOpen, MethodState.Final},
            new Enum[] {MethodState.WaitNetworkAccessIsOpen, MethodState.WaitWhiteListWritten, MethodState.Final},
            new Enum[] {MethodState.WaitWhiteListWritten, MethodState.WaitNetworkAccessIsWhitelist, MethodState.Final},
            new Enum[] {MethodState.WaitNetworkAccessIsWhitelist, MethodState.Final},
            new Enum[] {MethodState.Final, MethodState.Idle}
        };

        /// <summary>
        /// Command number placed in the CCmd sent from WaitNetworkAccessIsOpen.
        /// </summary>
        private const ushort _CmdTransferToWhitelist = 185;

        public CMethodTransferToWhitelist(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }


        protected override void Handle_Start()
        {

            RunNewState(MethodState.Start);

        }

        /// <summary>
        /// Runs the work of the current State; returns false in Idle and for any value outside
        /// MethodState, true otherwise.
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


                case MethodState.Start:
                    {

                        _returnToWhiteListMode = false;

                        // Texts here carry their language variants after the |de| and |jp|
                        // markers.
                        Progress.Start("Execute Transfer Network to WhiteList.|de|Übertrage Netzwerk zur WhiteList.|jp|ネットワークのホワイトリストへの転送の実行");
                        Progress.RangeStart(100, 6);

                        Progress.RangeStep();


                        // The state moves to WaitReadNetworkAccessMode before the read of the
                        // access mode is queued; the following run of this method, in that state,
                        // inspects ComSuccess and the value read.
                        ChangeState(MethodState.WaitReadNetworkAccessMode);
                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_network_access_mode), null, false);

                        break;
                    }

                case MethodState.WaitReadNetworkAccessMode:
                    {

                        if (ComSuccess)
                        {

                            Progress.RangeStep();

                            // Any mode other than the database's open value counts as needing a
                            // switch, so the user is warned that the mode becomes open for the
                            // transfer.
                            if (GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_network_access_mode) != Db.GetValue(enumTLO.en_network_access_mode_open))
                            {

                                if (!UserQuery("Transfer Network to WhiteList is not allowed in access mode \"WhiteList\".\r\n" +
                                                "When you proceed, system will change to access mode \"open\" until transfer is processed. Do you want to proceed?|de|Das Übertragen des Netzwerks zur WhiteList ist im Zugriffsmodus \"WhiteList\" nicht erlaubt.\r\n" +
												"Wenn Sie fortfahren, geht das System in den Zugriffsmodus \"Offen\", bis die Übertragung vollendet ist. Wollen Sie fortfahren?|jp|ネットワークのホワイトリストへの転送はアクセスモードが \"ホワイトリスト\".\r\nの時には許されていません。実行する際には、転送が実行されるまでアクセスモードが \"オープン\" と変化します。実行をお望みですか。"))
                                {

                                    // Declining leaves the device unchanged and goes straight to
                                    // Final.
                                    RunNewState(MethodState.Final);

                                }
                                else
                                {

                                    // Noted before the write, so that the later
                                    // WaitWhiteListWritten step knows to restore whitelist mode.
                                    _returnToWhiteListMode = true;

                                    ChangeState(MethodState.WaitNetworkAccessIsOpen);

                                    // Sets the online access mode to the open value, then queues a
                                    // transaction for it with true as the last argument, unlike
                                    // the false used for the plain read in Start.
                                    SetValue(Types.eOnOfflineIdx.online,
                                        enumTLO.var_network_access_mode,
                                        Db.GetValue(enumTLO.en_network_access_mode_open));


                                    AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_network_access_mode),
                                                         null,
                                                         true);
                                    
                                }

                            }
                            else
                            {

                                if (!UserQuery("WhiteList will be changed.\r\n" +
                                                "Current WhiteList will be flushed and can not recover.|de|WhiteList wird geändert.\r\n" +
												"Aktuelle WhiteList wird verworfen und kann nicht wiederhergestellt werden.|jp|ホワイトリストは変更されるでしょう。\r\n現在のホワイトリストはフラッシュされ、修復はできません。"))
                                {

                                    RunNewState(MethodState.Final);

                                }
                                else
                                {

                                    // The mode is already open, so no write is queued and
                                    // _returnToWhiteListMode stays false; RunNewState moves on to
                                    // WaitNetworkAccessIsOpen without a further transaction.
                                    RunNewState(MethodState.WaitNetworkAccessIsOpen);

                                }

                            }

                        }
                        else
                        {
                            // A failed read aborts without any prompt.
                            UserMessage("communication error|de|Kommunikationsfehler|jp|通信エラー");
                            RunNewState(MethodState.Final);
                        }


                        break;
                    }

                case MethodState.WaitNetworkAccessIsOpen:
                    {

                        if (ComSuccess)
                        {

                            Progress.RangeStep();

                            // WaitWhiteListWritten handles the outcome of command 185, which is
                            // queued below.
                            ChangeState(MethodState.WaitWhiteListWritten);

                            ushort Ucommand = _CmdTransferToWhitelist;

                            // Command 185 with two null arguments and a single response code, 0,
                            // mapped to Success.
                            CCmd cmd = new CCmd(Ucommand,
                                                        null,
                                                        null,
                                                        new CResponseCode[] { new CResponseCode(0, CResponseCode.enResponseAction.Success, "No Command-Specicific Errors") });


                            // Queued directly on Db with OnTransaction as the completion handler;
                            // the third argument is the online value of the const_uint1_0
                            // attribute.
                            Db.AddMethodTransaction(new CCmdQueueItem(Db,
                                               cmd,
                                               Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(enumTLO.const_uint1_0.ToString())),
                                               null,
                                               OnTransaction));
                        }
                        else
                        {
                            UserMessage("communication error|de|Kommunikationsfehler|jp|通信エラー");
                            RunNewState(MethodState.Final);
                        }

                        break;
                    }

                case MethodState.WaitWhiteListWritten:
                    {

                        if (ComSuccess)
                        {

                            Progress.RangeStep();

                            // Without a mode switch in this run, the transfer is complete once the
                            // whitelist refresh is triggered.
                            if (!_returnToWhiteListMode)
                            {

                                TriggerWhiteListRefresh();

                                RunNewState(MethodState.Final);


                            }
                            else
                            {


                                // Restores whitelist access mode after the transfer, again by
                                // setting the online value and queueing its write.
                                ChangeState(MethodState.WaitNetworkAccessIsWhitelist);

                                SetValue(Types.eOnOfflineIdx.online,
                                    enumTLO.var_network_access_mode,
                                    Db.GetValue(enumTLO.en_network_access_mode_whitelist));

                                AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_network_access_mode),
                                                     null,
                                                     true);


                            }
                        }
                        else
                        {
                            UserMessage("communication error|de|Kommunikationsfehler|jp|通信エラー");
                            RunNewState(MethodState.Final);
                        }

                        break;
                    }

                case MethodState.WaitNetworkAccessIsWhitelist:
                    {

                        // Runs whether or not the mode write succeeded: a failure is only
                        // reported, and the refresh and Final follow either way.
                        Progress.RangeStep();

                        if (!ComSuccess)
                            UserMessage("communication error|de|Kommunikationsfehler|jp|通信エラー");

                        TriggerWhiteListRefresh();

                        RunNewState(MethodState.Final);
                        break;
                    }

                case MethodState.Final:
                    {

                        // Stops progress and reports the end to the caller before returning to
                        // Idle, the only state that Final may move to.
                        Progress.Stop();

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

        /// <summary>
        /// Adds one to the online var_trigger_whitelist_refresh value and writes the result back
        /// with SetMenuItemValue; e.g. 7 becomes 8. It is called on both paths after command 185
        /// has succeeded.
        /// </summary>
        private void TriggerWhiteListRefresh()
        {

            uint newVal = (uint)(GetValueUInt(Types.eOnOfflineIdx.online, 
                                              enumTLO.var_trigger_whitelist_refresh) + 1);

            SetMenuItemValue(Types.eOnOfflineIdx.online,
                            enumTLO.var_trigger_whitelist_refresh,
                             newVal);

        }


        /// <summary>
        /// Runs the current state through ExecuteState; a false result sets MethodExecStatus to
        /// Error and ends the method through MethodExecutionFinished.
        /// </summary>
        protected void OnResetWait(object sender)
        {
            if (!ExecuteState())
            {
                // Error
                MethodExecStatus = Types.eMethodExecStatus.Error;
                MethodExecutionFinished();
            }

        }

    }
}
