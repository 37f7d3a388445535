/*PRQA S 3203 5*/
/*PRQA S 0857 2*/
using System;
/*HD_DESCRIPTION: Bedienoberfläche HmFbb Device DTM                                                                */
namespace DeviceDriver
{
	/// <summary>zusammenfassende Beschreibung für CLabel.</summary>
	public class CLabel : ILabelTable
	{
		#region Reset / Method Label für CCollectionMethoden
		/// <summary>
		/// Each public constant holds one text in several languages: the English wording comes
		/// first, and each further language follows as a segment that opens with a tag such as |de|
		/// or |jp|. The + joins are constant expressions, so the whole text is built at compile
		/// time. Because the members are public const, C# copies the final string into every
		/// assembly that uses it. A changed wording therefore reaches other assemblies only when
		/// they are rebuilt. Keep each tag exactly as |xx| when editing, because the tags are the
		/// only thing that divides one language from the next.
		/// </summary>
		public const string _cstrResetFinished 		                    = @"Device reset finished. Eventually communication errors occur and the connection to the gateway must be reestablished." +
																				"|de|Geräte Reset abgeschlossen. Eventuell traten Kommunikationsfehler auf, die Verbindung zum Gateway ist wieder herzustellen.." +
																			    "|jp|デバイスのリセットは終了しました。 通信エラーが発生するかもしれません、そしてゲートウェイへの接続が再構築されなければなりません。";

		/// <summary>
		/// This confirmation and the texts after it cover the stages of one instrument-list
		/// rebuild: the question, the wait notice, the abort, the abort after the device reset, and
		/// the success notice. Each stage has its own constant, so a caller picks the text for the
		/// state it has reached. The order of declaration has no effect on any value.
		/// </summary>
		public const string _cstrConfirmResetInstrumentList               = @"Perform rebuild of instrument list? Modbus mapping might be impaired." +
																				"|de|Neuaufbau der Instrumentliste ausführen? Modbuszuordnung kann beeinträchtigt werden." +
																			    "|jp|デバイスリストの再構築を実行しますか？Modbusマッピングの動作が損なわれるかもしれません。";
		/// <summary>
		/// The trailing … is a single ellipsis character inside a verbatim string and is stored as
		/// that one character. It is not the same as the three ASCII dots that close
		/// _cstrResetInstrumentListSucceeded, so searching for one form will not find the other.
		/// </summary>
		public const string _cstrExecuteResetInstrumentList               = @"Execute Instrument List Reset. Please wait…" +
																				"|de|Führe Rücksetzen der Instrumentliste durch. Bitte warten …" +
																			    "|jp|デバイスリストのリセットを実行してください。お待ちください…。";
		/// <summary>
		/// Its wording only says that the process stops. The next constant covers the case where
		/// the list was already reset but not activated, so choose between the two by whether that
		/// step had been passed.
		/// </summary>
		public const string _cstrAbortResetInstrumentList                 = @"An error occured during Instrument List Reset. The process will be aborted" +
																				"|de|Fehler beim Rücksetzen der Instrumentliste aufgetreten. Der Vorgang wird abgebrochen." +
																			    "|jp|デバイスリスト リセット中ににエラーが発生しました。プロセスは中断されるでしょう。";

		/// <summary>
		/// The whole text is a single line. A verbatim string carries no line breaks unless they
		/// are typed into it, so any wrapping is left to the control that shows it.
		/// </summary>
		public const string _cstrAbortResetInstrumentListAfterDeviceReset = @"An Error occured during Instrument List Reset. The Instrument List was resettet, but could not be activated. Please restart the Gateway to activate the Instrument List." +
																			    "|de|Fehler, die zurückgesetzte Instrumentliste konnte nicht aktiviert werden. Bitte starten Sie das Gatway neu um die Instrumentliste zu aktivieren." +
																			    "|jp|デバイスリスト リセット中にエラーが発生しました。デバイスリストはリセットされましたが、アクティブ化させることができませんでした。 デバイスリストを活性化させるためにゲートウェイを再起動させてください。";
		/// <summary>
		/// The English and the Japanese parts end in a wait notice, so this text reports success
		/// while leaving the user to wait for a follow-up step.
		/// </summary>
		public const string _cstrResetInstrumentListSucceeded             = @"Reset instrument list succeeded. Please wait..." +
																				"|de|Rücksetzen der Instrumentliste erfolgreich durchgeführt. Bitte warten …" +
																			    "|jp|デバイスリストのリセットが成功しました。 お待ちください・・・。";

		/// <summary>
		/// The wording names no operation, so any method can report its completion with this text.
		/// </summary>
		public const string _cstrMethodSucceeded                          = @"Method finished with success." +
																				"|de|Methode erfolgreich beendet." +
																			    "|jp|メソッドが成功裏に終わりました。";

		/// <summary>
		/// This confirmation warns of a connection drop of a few seconds, while
		/// _cstrConfirmResetInstrumentList warns about the Modbus mapping. The two are separate
		/// constants, so changing one does not change the other.
		/// </summary>
		public const string _web_resetInstrumentList_EIBDevice            = @"Perform rebuild of instrument list?. During rebuild the connection to the device will be lost for a few seconds." +
																				"|de|Wiederaufbau der Instrumentenliste durchführen? Dabei geht die Verbindung zum Gerät für einige Sekunden verloren." +
																			    "|jp|デバイスリストの再構築を実行しますか。再構築中はデバイスへの接続が数秒間切れるでしょう。";

		/// <summary>
		/// This starts the backup-list activation texts. They have the same sequence of stages as
		/// the instrument-list reset texts above: confirm, execute, abort, abort after device
		/// reset, and success.
		/// </summary>
		public const string _cstrConfirmActivateShadowList                = @"Applying the instrument list will take some time. Do you want to apply the new list?" +
																				"|de|Das Anwenden der Instrumentenliste dauert einige Zeit. Möchten Sie die neue Liste anwenden?" +
																			    "|jp|デバイスリストの適用には少し時間がかかります。新しいリストを適用することを望みますか。";
		/// <summary>
		/// The execute text ends in a wait notice, so it suits a progress display that stays up
		/// while the activation runs.
		/// </summary>
		public const string _cstrExecuteActivateShadowList                = @"Execute Activation of Backup Instrument List. Please wait…" +
																				"|de|Aktivierung der Backup-Instrumentenliste wird ausgeführt. Bitte warten…" +
																			    "|jp|バックアップデバイスリストのアクティブ化を実行してください。 お待ちください…。";
		/// <summary>
		/// This is the plain abort for the activation. _cstrAbortActivateShadowListAfterDeviceReset
		/// below is for a list that has already been loaded into the device.
		/// </summary>
		public const string _cstrAbortActivateShadowList                  = @"An error occured during Activation of Backup List. The process will be aborted." +
																				"|de|Beim Aktivieren der Backup-Instrumentenliste ist ein Fehler aufgetreten. Der Vorgang wird abgebrochen." +
																			    "|jp|バックアップリストのアクティブ化中にエラーが発生しました。プロセスは中断されるでしょう。";
		/// <summary>
		/// _cstrAbortActivateShadowListAfterWrite in the Shadowlist region has the same English
		/// text. The German parts differ in wording and sentence order, so editing one constant
		/// leaves the other as it is.
		/// </summary>
		public const string _cstrAbortActivateShadowListAfterDeviceReset  = @"An Error occured during Activation of Backup Instrument List. The Backup Instrument List was load successfully into the Device, but could not be activated. Please restart the Gateway to activate the Backup instrument List. The process will be aborted." +
																				"|de|Beim Aktivieren der Backup-Instrumentenliste ist ein Fehler aufgetreten. Die Backup-Instrumentenliste wurde erfolgreich in das Gerät geladen, konnte aber nicht aktiviert werden. Der Vorgang wird abgebrochen. Bitte starten Sie das Gateway neu, um die Backup-Instrumentenliste zu aktivieren." +
																			    "|jp|バックアップデバイスリストのアクティブ化中にエラーが発生しました。バックアップデバイスリストからデバイスへのロードは成功裏に終わりましたが、活性化させることができませんでした。バックアップデバイスリストを活性化させるためにゲートウェイを再起動してください。 プロセスは中断されるでしょう。";
		/// <summary>
		/// The name says Reset, but the text reports a successful activation of the backup list.
		/// The code goes by the constant name, so check the text rather than the name when picking
		/// it.
		/// </summary>
		public const string _cstrResetActivateShadowSucceeded             = @"Activate Backup Instrument List succeeded. Please wait..." +
																				"|de|Aktivieren der Backup-Instrumentliste erfolgreich. Bitte warten…" +
																			    "|jp|バックアップ デバイスリストのアクティブ化が成功しました。 お待ちください…。";

		/// <summary>
		/// This is phrased as a yes/no question, so it belongs in a confirmation dialog before the
		/// diagnostic bits are reset.
		/// </summary>
		public const string _cstrPerformResetDiagnosticBitsQuery          = @"Perform Diagnostic Bits Reset?" +
																				"|de|Sollen Diagnosebits zurückgesetzt werden?" +
																			    "|jp|診断ビットのリセットを実行しますか。";

		/// <summary>
		/// This confirmation, the success text and the failure text cover one sub-device deletion.
		/// </summary>
		public const string _cstrConfirmDeleteSubDevice                   = @"Delete selected device?" +
																				"|de|Ausgewähltes Gerät löschen?" +
																			    "|jp|選択したデバイスを削除しますか。";
		public const string _cstrSubDeviceDeleted                         = @"Sub device deleted." +
																				"|de|Sub-Gerät wurde gelöscht." +
																			    "|jp|サブデバイスが削除されました。";
		/// <summary>
		/// The text ends in a colon in each language, which leaves room for the error detail to be
		/// appended after it.
		/// </summary>
		public const string _cstrSubDeviceDeleteFailure                   = @"Delete sub device was not possible. Error:" +
																				"|de|Löschen des Sub-Gerätes war nicht möglich. Fehler:" +
																			    "|jp|サブデバイスを削除することができませんでした。エラー：";
		/// <summary>
		/// The text warns about a possible duration of 60 minutes. The same number is written in
		/// each language part, with full-width digits in the Japanese part, so a change to the
		/// duration has to be made in all three parts.
		/// </summary>
		public const string _cstrConfirmReformNetwork                     = @"Reform network? Depending on the network size, this might take 60 minutes. Eventually communication errors occur and the connection to the gateway must be reestablished." +
																				"|de|Netzwerk neu erzeugen? Abhängig von der Netzwerkgröße kann dies 60 Minuten dauern. Eventuell treten Kommunikationsfehler auf und die Verbindung zum Gateway muss wieder hergestellt werden." +
																			    "|jp|ネットワークを再構築しますか。ネットワークのサイズによっては、６０分を要するかもしれません。 通信エラーが発生するかもしれません。そしてゲートウェイへの接続が再構築されなければなりません。";
		/// <summary>
		/// This is the wait text shown while the network reform runs. The finished text below
		/// repeats the warning about communication errors and reconnecting.
		/// </summary>
		public const string _cstrReformNetworkWaitCompletion              = @"Reform network active. Please wait." +
																				"|de|Netzwerk Erzeugen aktiv. Bitte warten." +
																			    "|jp|ネットワークの再構築はアクティブです。お待ちください…。";
		public const string _cstrReformNetworkFinished                    = @"Reform network finished. Eventually communication errors occur and the connection to the gateway must be reestablished." +
																				"|de|Netzwerk neu Erzeugen ist fertig. Eventuell treten Kommunikationsfehler auf und die Verbindung zum Gateway muss wieder hergestellt werden." +
																			    "|jp|ネットワークの再構築が終わりました。通信エラーが発生するかもしれません。そしてゲートウェイへの接続が再構築されなければなりません。";

		/// <summary>
		/// A progress text ending in a wait notice, used while the live list is read.
		/// </summary>
		public const string _cstrReadLiveList                             = @"Reading live list. Please wait..." +
																				"|de|Lese die Live List. Bitte warten …" +
																			    "|jp|ライブリストの読み込み中です。 お待ちください…。";

		/// <summary>
		/// A progress text for the time the DTM takes to connect to the device.
		/// </summary>
		public const string _cstrWaitForOnline                            = @"DTM connects to device. Please wait ..." +
																				"|de|DTM stellt eine Verbindung zum Gerät her. Bitte warten ..." +
																			    "|jp|DTMがデバイスに接続します。 お待ちください…。";

		/// <summary>
		/// The rule stated in the text is that the join key can only be written when security mode
		/// is active, which it ties to DIP switch 8 being ON.
		/// </summary>
		public const string _cstrWriteJoinKeyOnlyInSecurityMode					= @"Changing join key is only possible when security mode is active (DIP switch 8 ON)." +
																							"|de|Die Änderung des Netzwerkpassworts ist nur möglich, wenn der Sicherheitsmodus aktiv ist (DIP-Schalter 8 ON)." +
																						    "|jp|接続キーの変更は、セキュリティーモードがアクティブであるときのみ可能です （ディップスイッチ８ オン）。";
		/// <summary>
		/// This confirmation comes before a join key write. _cstrWriteJoinKeyRestart and
		/// _cstrWriteJoinKeyFailure below report the two possible outcomes.
		/// </summary>
		public const string _cstrConfirmWriteJoinKey								= @"Confirm to write the new join key" +
																							"|de|Schreiben des neuen Netzwerkpasswortes bestätigen" +
																						    "|jp|新しい接続キー書き込みの確認";
		/// <summary>
		/// This is a regular literal, not a verbatim one, so \r\n becomes a real line break and the
		/// first sentence stands apart from the explanation. In an @ string the same \r\n would
		/// appear as four visible characters.
		/// </summary>
		public const string _cstrWriteJoinKeyRestart								= "The new Join Key has been written successfully.\r\n\r\nThe new join key is now active. Devices which should (re)join the network e.g. after Gateway or Device power loss, communication loss, or Network reform action must carry the new Join Key from now on." +
																							"|de|Das neue Netzwerkpasswort wurde erfolgreich geschrieben.\r\n\r\nDas neue Netzwerkpasswort ist nun aktiv. Geräte welche dem Netzwerk (wieder) beitreten, z.B. nach Gateway oder Gerätestromausfall, Kommunikationsverlust oder Netzwerkreformierung, benötigen das neue Netzwerkpasswort ab sofort." +
																						    "|jp|新しい接続キーは成功裏に書き込まれました。\r\n\r\n新しい接続キーは現在アクティブです。下記の場合等では、デバイスがネットワークに(再)接続するときに、今後はその新しい接続キーが使われます。例：ゲートウェイもしくはデバイスの電気損失の後、また、通信損失の後、またネットワーク再構築動作をしなければならない場合";
		/// <summary>
		/// The text ends in a colon in each language so that an error detail can follow it.
		/// </summary>
		public const string _cstrWriteJoinKeyFailure						        = @"Writing join key was not possible. Error:" +
																							"|de|Das Schreiben des Netzwerkpassworts war nicht möglich. Fehler:" +
																						    "|jp|接続キーの書き込みは不可能でした。エラー：";
		/// <summary>
		/// This is an input-check text for a join key that is empty or shorter than needed.
		/// _web_MsgBoxCaption_InputIncomplete is a caption with matching wording.
		/// </summary>
		public const string _web_WirelessCommunication_Setup_JoinKeyMissing	    = @"Join Key is missing or incomplete." +
																							"|de|Netzwerkpasswort fehlt oder ist unvollständig." +
																						    "|jp|接続キーが無いか、もしくは不完全です。";
																													
		/// <summary>
		/// This is a regular literal so that \r\n breaks the warning into two lines: what changes,
		/// then that the current whitelist cannot be recovered.
		/// </summary>
		public const string _cstrConfirmTransferToWhitelist						= "WhiteList will be changed.\r\nCurrent WhiteList will be flushed and can not recover." +
																							"|de|WhiteList wird geändert.\r\nAktuelle WhiteList wird verworfen und kann nicht wiederhergestellt werden." +
																						    "|jp|ホワイトリストは変更されるでしょう。\r\n現在のホワイトリストはフラッシュされ、修復はできません。";
		/// <summary>
		/// The quotes around WhiteList and open are written as \" because this is a regular
		/// literal. _cstDeletingFromWhiteListIsNotAllowed gets the same characters through doubled
		/// quotes in a verbatim string.
		/// </summary>
		public const string _cstrConfirmTransferToWhitelistDuringWhiteList		= "Transfer Network to WhiteList is not allowed in access mode \"WhiteList\".\r\nWhen you proceed, system will change to access mode \"open\" until transfer is processed. Do you want to proceed?" +
																							"|de|Das Übertragen des Netzwerks zur WhiteList ist im Zugriffsmodus \"WhiteList\" nicht erlaubt.\r\nWenn Sie fortfahren, geht das System in den Zugriffsmodus \"Offen\", bis die Übertragung vollendet ist. Wollen Sie fortfahren?" +
																						    "|jp|ネットワークのホワイトリストへの転送はアクセスモードが \"ホワイトリスト\".\r\nの時には許されていません。実行する際には、転送が実行されるまでアクセスモードが \"オープン\" と変化します。実行をお望みですか。";
		/// <summary>
		/// This is the progress text that follows whichever of the two transfer confirmations above
		/// was accepted.
		/// </summary>
		public const string _cstrExecuteTransferToWhitelist						= @"Execute Transfer Network to WhiteList." +
																							"|de|Übertrage Netzwerk zur WhiteList." +
																						    "|jp|ネットワークのホワイトリストへの転送の実行";
																													
		/// <summary>
		/// This confirmation is for starting temporary join mode when whitelist mode is not active.
		/// The next constant covers the whitelist case, where the mode switches to open first.
		/// </summary>
		public const string _cstrConfirmStartTemporaryJoinMode					= @"Do you want to start Temporary mode?" +
																							"|de|Möchten Sie den temporären Modus starten?" +
																						    "|jp|一時的なモードの開始を行いたいですか。";
		/// <summary>
		/// The escaped quotes and \r\n only work because this is a regular string literal. Turning
		/// it into a verbatim string would show the backslashes as text.
		/// </summary>
		public const string _cstrConfirmStartTemporaryJoinModeDuringWhiteList		= "Temporary Join Mode is not allowed in access mode \"WhiteList\".\r\nWhen you proceed system will switch to access mode \"open\" and temporary mode will be started." +
																							"|de|Der temporäre Join-Modus ist im Zugriffsmodus \"WhiteList\" unzulässig.\r\nWenn Sie fortfahren wechselt das System zum Zugriffsmodus \"Offen\" und der temporäre Modus wird gestartet." +
																						    "|jp|一時的な接続モードはアクセスモードが\"ホワイトリスト\"となっているときには許されていません。\r\n実行する際にはアクセスモードが \"オープン\" と変化し、一時的なモードが始まるでしょう。";
		/// <summary>
		/// This is the progress text for starting temporary join mode.
		/// _cstrExecuteStopTemporaryJoinMode is the matching text for stopping it.
		/// </summary>
		public const string _cstrExecuteStartTemporaryJoinMode					= @"Execute start of temporary Join Mode." +
																							"|de|Temporären Join-Modus ausführen." +
																						    "|jp|一時的な接続モードの開始の実行";

		/// <summary>
		/// This confirmation asks before temporary join mode is stopped.
		/// _cstrExecuteStopTemporaryJoinMode is the progress text that follows it.
		/// </summary>
		public const string _cstrConfirmStopTemporaryJoinMode						= @"Perform stop of temporary Join Mode?" +
																							"|de|Temporären Join-Modus ausführen?" +
																						    "|jp|一時的な接続モードの停止を実行しますか。";
		public const string _cstrExecuteStopTemporaryJoinMode						= @"Execute stop of temporary Join Mode." +
																							"|de|Temporären Join-Modus anhalten." +
																						    "|jp|一時的な接続モードの停止の実行";
		
		/// <summary>
		/// This message rejects an empty temporary join key before anything is written to the
		/// device.
		/// </summary>
		public const string _cstrTemporaryJoinKeyIsNull							= @"It is not possible to write an empty Temporary Join Key into the device!" +
																							"|de|Es ist nicht möglich, ein leeres temporäres Netzwerkpasswort in das Gerät zu schreiben!" +
																			                "|jp|デバイスの中へ、空である一時的な接続キーを書き込むことは不可能です！";
		/// <summary>
		/// This message rejects a start with no activation period. The periods offered are the
		/// en_temporary_join_activation_period_* entries in the constructor.
		/// </summary>
		public const string _cstrTemporaryJoinPeriodNull							= @"Temporary join not started. Define a temporary activation period first!" +
																							"|de|Temporäre Verbindung wurde nicht gestartet. Definieren Sie zuerst die Dauer des temporären Join-Modus!" +
																						    "|jp|一時的な接続は始まっていません。一時的なアクティブ化の期間をまず定義してください！";

		/// <summary>
		/// This message is for input checks that find the temporary join time or the join key
		/// missing or incomplete.
		/// </summary>
		public const string _web_Security_MissingTempJoinModeTimeOrKey			= @"Temporary join mode time or join key missing or incomplete." +
																							"|de|Temporäre Join-Modus-Dauer oder Netzwerkpasswort fehlen oder sind unvollständig." +
																						    "|jp|一時的な接続モード時間、もしくは接続キーが足りないか、不完全です。";
		/// <summary>
		/// The English part repeats the body of _cstrWriteJoinKeyRestart after a different first
		/// sentence. The text uses a regular literal for the same reason, so that the \r\n\r\n
		/// gives a blank line between the two parts.
		/// </summary>
		public const string _web_Security_TempJoinModeWriteSucceeded				= "Temporary Join Key has been written successfully.\r\n\r\nThe new join key is now active. Devices which should (re)join the network e.g. after Gateway or Device power loss, communication loss, or Network reform action must carry the new Join Key from now on." +
																							"|de|Das neue temporäre Netzwerkpasswort wurde erfolgreich geschrieben.\r\n\r\nDas neue Netzwerkpasswort ist nun aktiv. Geräte welche dem Netzwerk (wieder) beitreten, z.B. nach Gateway oder Gerätestromausfall, Kommunikationsverlust oder Netzwerkreformierung, benötigen das neue Netzwerkpasswort ab sofort." +
																						    "|jp|一時的な接続キーは成功裏に書き込まれました。\r\n\r\n新しい接続キーは現在アクティブです。下記の場合等では、デバイスがネットワークに(再)接続するときに、その新しい接続キーが今から使われます。例：ゲートウェイもしくはデバイスの電力損失の後、また、通信損失の後、またネットワーク再構築動作後しなければならない場合";
		/// <summary>
		/// This pairs with _web_Security_TempJoinModeWriteSucceeded as the failure outcome of the
		/// same write.
		/// </summary>
		public const string _web_Security_TempJoinModeWriteFailure				= @"Writing of Temporary Join Key failed!" +
																							"|de|Das Schreiben des temporären Netzwerkpasswortes ist fehlgeschlagen!" +
																						    "|jp|一時的な接続キーの書き込みは失敗しました！";

		/// <summary>
		/// This is the failure outcome for stopping temporary join mode. No success text for the
		/// stop is declared in this class.
		/// </summary>
		public const string _web_Security_TempJoinModeStopFailure					= @"Temporary join mode could not be stopped!" +
																							"|de|Der temporäre Join-Modus konnte nicht angehalten werden!" +
																						    "|jp|一時的な接続モードは停止することができませんでした！";
		#endregion

		#region Radio Channel Black List
		/// <summary>
		/// The text tells the user that a written channel blacklist takes effect only after a
		/// device reset. var_channel_blacklist_pending in the constructor is labelled After
		/// restart, which matches this.
		/// </summary>
		public const string _cstrChannelBlackListWritten						= @"Execute a Device Reset in order to activate the written channel black list." +
																					"|de|Setzen sie das Gerät zurück um die black list der Kanäle zu aktivieren" +
																				    "|jp|書き込まれたチェネルブラックリストをアクティブ化させるために、デバイスリセットを実行してください。";
		/// <summary>
		/// This is the abort text for the channel blacklist write. The success path uses
		/// _cstrChannelBlackListWritten above.
		/// </summary>
		public const string _cstrAbortingMethodChannelBlackList				= @"An error occured during Channel Black List write. The process will be aborted." +
																					"|de|Während des schreibens der Kanal-back-list ist ein Fehler aufgetreten. Der Vorgang wir abgebrochen." +
																				    "|jp|チャネルブラックリスト書き込み中にエラーが発生しました。 プロセスは中断されるでしょう。";
		#endregion

		#region Global Advertising
		/// <summary>
		/// This failure text pairs with _cstrGlobalAdvertisingSucceeded. Both name the Global
		/// Advertising Timeout that var_global_advertising_timeout labels in the constructor.
		/// </summary>
		public const string _cstrGlobalAdvertisingFailed						= @"Writing of the Global Advertising Timeout failed!" +
																					"|de|Das Schreiben der Global Advertising Dauer ist fehlgeschlagen!" +
																				    "|jp|グローバル通知のタイムアウトの書き込みに失敗しました！";
		public const string _cstrGlobalAdvertisingSucceeded					= @"The Global Advertising Timeout has been written successfully." +
																					"|de|Das Schreiben der Global Advertising Dauer war erfolgreich!" +
																				    "|jp|グローバル通知のタイムアウトの書き込みは成功裏に終わりました。";
		#region Network Access Mode
		/// <summary>
		/// This is the first of three pieces that make up one confirmation. It ends with \r\n so
		/// the device list after it starts on a new line. The list itself is built from
		/// _cstrNetworkAccessModeEnableWhitelistItem entries, and
		/// _cstrNetworkAccessModeEnableWhitelistPost closes the message.
		/// </summary>
		public const string _cstrNetworkAccessModeEnableWhitelistPre			= "WhiteListMode will be enabled, only specified devices listed in WhiteList will be able to join or re-join.\r\nThe following devices are not part of the WhiteList:\r\n" +
																					"|de|WhiteList-Modus wird aktiviert, nur angegebene Geräte, die in der WhiteList gelistet sind, können sich verbinden oder neu verbinden.\r\nDie folgenden Geräte sind nicht Teil der WhiteList:\r\n" +
																				    "|jp|ホワイトリストモードはオンになり、ホワイトリストの中にリストされている特定のデバイスのみが接続もしくは再接続ができるでしょう。\r\n下記のデバイスはホワイトリストの一部ではありません。:\r\n";
		/// <summary>
		/// This piece has no language tags, so the same ") " text serves for every language. It has
		/// no line break, so any line break between devices has to come from the text around it.
		/// </summary>
		public const string _cstrNetworkAccessModeEnableWhitelistItem			= @") ";
		/// <summary>
		/// This piece opens with \r\n so the Ok prompt stands on its own line after the device
		/// list.
		/// </summary>
		public const string _cstrNetworkAccessModeEnableWhitelistPost			= "\r\nPress Ok to confirm." +
																					"|de|\r\nDrücken Sie zur Bestätigung Ok." +
																				    "|jp|\r\n確認するためにokを押してください。";
		#endregion
		#endregion

		#region Topology
		/// <summary>
		/// This message refuses the topology write while the instrument list has errors. The checks
		/// that produce those errors are the label_shadowlist_warning_* and
		/// label_shadowlist_error_* texts in the constructor.
		/// </summary>
		public const string _cstrTopologyErrorList = @"Instrument List has errors. Can't write topology into the device. The process will be aborted" +
														"|de|Geräteliste hat Fehler. Topologie kann nicht in das Gerät geschrieben werden. Der Vorgang wird abgebrochen" +
														"|jp|デバイスリストにはエラーがあります。 トポロジーをデバイスに書き込むことができません。 プロセスは中断されるでしょう。";
		#endregion

		#region ModBusMapping
		/// <summary>
		/// This is a progress text for the Modbus list read. _cstProgressModBusListWrite is the
		/// matching text for the write.
		/// </summary>
		public const string _cstProgressModBusListRead			        = @"Reading modbus list. Please wait..." +
																			"|de|Modbus-Liste lesen. Bitte warten..." +
																		    "|jp|Modbus リストの読み込み中です。 お待ちください・・・。";
        public const string _cstProgressModBusListWrite                = @"Write modbus list to device. Please wait..." +
																		    "|de|Schreibe Modbus-Liste in das Gerät. Bitte warten..." +
																		    "|jp|Modbusリストをデバイスに書き込み中です。 お待ちください・・・。";

        /// <summary>
        /// Both the unmap and the map failure texts end in a colon so that the failing register or
        /// error can be appended.
        /// </summary>
        public const string _cstrUnMapModbusRegistersFailed		    = @"Unmap of ModBus Register failed:" +
																            "|de|Zuordnung entfernen des Modbus-Registers fehlgeschlagen:" +
															                "|jp|ModBus レジスタのマッピング解除 は失敗しました：";
        public const string _cstrMapModbusRegistersFailed			    = @"Map of ModBus Register failed:" +
																            "|de|Zuordnung des Modbus-Registers fehlgeschlagen:" +
															                "|jp|Modbus レジスタのマッピングは失敗しました：";
		#region ModBusMapping_Generate
        /// <summary>
        /// This success text and _cstrModbusRegisterGenerationMapEmpty report the two plain
        /// outcomes of register generation. The _web_ModbusRegisterGeneration_* texts below cover
        /// the other failed inputs.
        /// </summary>
        public const string _cstrModbusRegisterGenerationSucceeded	= @"The generation process succeeded." +
																			"|de|Die Generierung ist gelungen." +
																		    "|jp|生成プロセスは成功しました。";
        public const string _cstrModbusRegisterGenerationMapEmpty		= @"The value table should not be empty." +
																			"|de|Die Wertetabelle sollte nicht leer sein." +
																		    "|jp|値テーブルは空であるべきではありません。";
		#endregion
		#endregion

		#region Ethernet Write Variables
		/// <summary>
		/// The English part is made of two literals joined before the |de| tag. The language split
		/// therefore follows the tags, not the literal boundaries. Only the middle pieces are
		/// regular strings, because only they hold \r\n escapes. The English second half also has a
		/// \r\n inside a sentence, so it breaks at a fixed point, while the German second half has
		/// none.
		/// </summary>
		public const string _cstrWriteEthernetVariablesConfirm =    @"Do you want to write the Ethernet Parameters to the device?" +
																		"\r\n\r\nTake care that all Ethernet Parameters are set correctly, otherwise it may no\r\nlonger be possible to communicate with the device." +
																		"|de|Möchten Sie die Ethernet-Parameter auf das Gerät schreiben?" +
																		"\r\n\r\nAchten Sie darauf, dass alle Ethernet-Parameter korrekt eingestellt sind, sonst könnte es zukünftig nicht mehr möglich sein mit dem Gerät zu kommunizieren." +
																	    "|jp|イーサネットパラメータからデバイスに書き込むことを望まれますか。" +
																		"\r\n\r\nすべてのイーサネットパラメータが正しく設定されているかどうかに注意してください。\r\nそうでなければ、デバイスと通信することはもはやできなくなるかもしれません。";
		/// <summary>
		/// This success text and the failure text below report the two outcomes after
		/// _cstrWriteEthernetVariablesConfirm was accepted.
		/// </summary>
		public const string _cstrWriteEthernetVariablesSucceeded =  @"The Ethernet Parameters have been written successfully." +
																		"|de|Die Ethernet-Parameter wurden erfolgreich geschrieben." +
																	    "|jp|イーサネットパラメーターの書き込みは成功裏に終わりました。";
		public const string _cstrWriteEthernetVariablesFailed =     @"Writing of the Ethernet Parameters failed!" +
																		"|de|Schreiben der Ethernet-Parameter fehlgeschlagen!" +
																	    "|jp|イーサネットパラメーターの書き込みは失敗しました！";
		#endregion

		#region Method invalid Response
		/// <summary>
		/// This is a short label with no punctuation. It reads as a fragment to be combined with
		/// other text, not as a sentence shown on its own.
		/// </summary>
		public const string _cstrMethodCommunicationError = @"communication error" +
																"|de|Kommunikationsfehler" +
															    "|jp|通信エラー";

		/// <summary>
		/// The text ends in the words response code with no number after them. The numeric code is
		/// expected to be appended after it.
		/// </summary>
		public const string _cstrMethodCommandFailed      = @"command failed with response code" +
																"|de|Kommnado fehlgeschlagen mit Responsecode" +
															    "|jp|コマンドが失敗しました。レスポンスコードがあります。";
		#endregion

		#region whitelist
		/// <summary>
		/// This is a progress text with a wait notice, used while the white list is read.
		/// </summary>
		public const string _cstProgressWhiteListRead					= @"Reading white list. Please wait..." +
																				"|de|Lese Whitelist. Bitte warten…" +
																			    "|jp|ホワイトリストを読み込んでいます。お待ちください…。";

		/// <summary>
		/// In the verbatim English part, "" produces one quote character. The German and Japanese
		/// parts are regular literals and use \" for the same character, so all three parts show
		/// Open, Offen and the Japanese word in quotes in the same way.
		/// </summary>
		public const string _cstDeletingFromWhiteListIsNotAllowed		= @"Deleting device from white list is allowed only in Network Access Mode ""Open""" + 
																				"|de|Das Löschen von Geräten aus der Whitelist ist nur im Netzwerkzugriffsmodus \"Offen\" erlaubt" +
																			    "|jp|ホワイトリストからのデバイスの削除はネットワークアクセスモードが \"オープン\"のときにのみ許されています。";

		#endregion

		#region substitution values
		/// <summary>
		/// The text ends in a colon so that the individual value can follow it.
		/// enum_substitutionValueType_IndividualSubstitutionValue in the constructor is the
		/// matching choice in the selection list.
		/// </summary>
		public const string _SubstitutionValueType_IndividualValue				= @"Individual Value:" +
																							"|de|Individueller Wert:" +
																						    "|jp|個別の値:";
		/// <summary>
		/// These are the read and write progress texts for the substitution value list. Both end in
		/// a wait notice.
		/// </summary>
		public const string _cstProgressSubstitutionValueListRead					= @"Reading substitution value list. Please wait..." +
																							"|de|Lese Ersatzwerteliste. Bitte warten…" +
																						    "|jp|代替値リストの読み込み中です。お待ちください…。";
		public const string _cstProgressSubstitutionValueListWrite					= @"Write substitution value list to device. Please wait..." +
																							"|de|Schreibe Ersatzwerteliste. Bitte warten…" +
																						    "|jp|代替値リストのデバイスへの書き込み中です。お待ちください…。";
		#endregion

		#region downstream communication
		/// <summary>
		/// These three input-check texts get more specific in turn: first the hh:mm:ss shape with
		/// colons, then integer parts, then the range from 00:00:00 to 23:59:59. For example,
		/// 24:00:00 has the right shape and integer parts but falls under the third message.
		/// </summary>
		public const string _web_downstreamComm_inputField_TimeCheck          = @"Please enter a valid time 'hh:mm:ss' divided by ':' colons." +
																						"|de|Geben Sie eine gültige Zeit im Format 'hh:mm:ss' ein, getrennt durch ':' Doppelpunkte." +
																					    "|jp|':' コロンで分けた 有効な時間 'hh:mm:ss' を入力してください。";
		public const string _web_downstreamComm_inputField_IntegerValueCheck  = @"Please enter a valid time 'hh:mm:ss' with integer numbers." +
																						"|de|Geben Sie eine gültige Zeit im Format 'hh:mm:ss' ein, mit Ganzzahlen." +
																					    "|jp|整数の数字で、有効な時間 'hh:mm:ss' を入力してください。";
		public const string _web_downstreamComm_inputField_ValidTimeCheck     = @"Please enter a valid time 'hh:mm:ss' in range from '00:00:00' to '23:59:59'." +
																						"|de|Geben Sie eine gültige Zeit im Format 'hh:mm:ss' ein, im Bereich '00:00:00' bis '23:59:59'." +
																					    "|jp|00:00:00' から'23:59:59'までの範囲での有効な時間 'hh:mm:ss'を入力してください。";
		#endregion
		#region HART Commands 

		#region HART CMDs Label

		#region Command 9 Attributes

		/// <summary>
		/// The number after _Crc in the name groups the texts that share it. Command 9 and Command
		/// 10 each have their own #region here, apart from the general response-code list further
		/// down.
		/// </summary>
		public const   string _Crc9DeviceTypeNotCompatibleWithRequestLabel                 = "Device type not compatible with request" +
																								"|de|Gerätetyp nicht kompatibel mit Anfrage" +
																							    "|jp|デバイスタイプはリクエストと互換性がありません。";

		#endregion

		#region Command 10 Attributes
		/// <summary>
		/// This is the Command 10 counterpart of the Command 9 label above. It is a short phrase
		/// with no trailing punctuation.
		/// </summary>
		public const   string _Crc10VariableIndexTooLargeLabel                             = "Variable index too large" +
																								"|de|Variablenindex zu groß" +
																							    "|jp|変数インデックスが大きすぎます。";
		#endregion

		#endregion

		#endregion

		#region Discrete Device Service download messages
		/// <summary>
		/// These are the read and write progress texts for the discrete device downstream periods.
		/// _cstWriteDownstreamPeriodsFailed ends in a colon so that the error can follow it.
		/// </summary>
		public const string _cstProgressReadDownstreamPeriods		    = @"Read Discrete Device Downstream Periods from Device" +
																			"|de|Lese Discrete Device Downstream-Perioden aus dem Gerät" +
																		    "|jp|デバイスからの、半導体素子のダウンストリーム期間の読み込み";
		public const string _cstProgressWriteDownstreamPeriods		    = @"Write Discrete Device Downstream Periods into Device" +
																			"|de|Schreibe Discrete Device Downstream-Perioden in das Gerät" +
																		    "|jp|デバイスへの、半導体素子のダウンストリーム期間の書き込み";
		public const string _cstWriteDownstreamPeriodsFailed		    = @"Failed to write Discrete Device Downstream Periods:" +
																			"|de|Discrete Device Downstream-Perioden konnten nicht geschrieben werden:" +
																		    "|jp|半導体素子のダウンストリーム期間の書き込みの失敗:";
		#endregion

		#region Shadowlist
		/// <summary>
		/// This is an imperative instruction rather than a question or a status, so it reads as a
		/// label for the purge action.
		/// </summary>
		public const string _cstrPurgeObsoletesFromOperatingModes				= @"Remove outdated devices from gateway." +
																					"|de|Entfernen Sie veraltete Geräte vom Gateway." +
																				    "|jp|期限切れのデバイスをゲートウエイから削除";

		/// <summary>
		/// This starts the shadow list write texts: confirm, execute, refusal when the list has
		/// errors, two kinds of abort, abort after write, and success.
		/// </summary>
		public const string _cstrConfirmWriteShadowList						= @"Write new shadow list to device?" +
																					"|de|Neue Shadowlist in das Gerät schreiben?" +
																				    "|jp|新しいシャドーリストをデバイスへ書き込みますか。";
		/// <summary>
		/// The name has the transposed letters Shaodow. Code refers to the constant by that exact
		/// name, so a rename has to change every use of it.
		/// </summary>
		public const string _cstrExecuteWriteShaodowList						= @"Writing shadow list. Please wait…" +
																					"|de|Schreibe Shadowlist in das Gerät. Bitte warten…" +
																				    "|jp|シャドーリストの書き込み中です。お待ちください…。";
		/// <summary>
		/// This message refuses a write of a shadow list that has errors. _cstrModBusListErrorList
		/// is the matching refusal when the instrument or Modbus list has errors.
		/// </summary>
		public const string _cstrCantWriteShadowListWithErrors				= @"Can't write Shadow List with errors into the device. The process will be aborted" +
																					"|de|Fehlerhafte Shadowlist kann nicht in das Gerät geschrieben werden. Der Vorgang wird abgebrochen" +
																				    "|jp|エラーがあるシャドーリストを、デバイスへ書き込むことができません。プロセスは中断されるでしょう。";
		/// <summary>
		/// This abort is for the list write as a whole. _cstrAbortWriteShadowListEntry below names
		/// the write of individual entries.
		/// </summary>
		public const string _cstrAbortWriteShadowList							= @"An error occured during Write Shadow List. The process will be aborted" +
																					"|de|Beim Schreiben der Shadowlist ist ein Fehler aufgetreten. Der Vorgang wird abgebrochen" +
																				    "|jp|シャドーリスト書き込み中にエラーが発生しました。プロセスは中断されるでしょう。";
		public const string _cstrAbortWriteShadowListEntry					= @"An error occured during Write Shadow List entries. The process will be aborted" +
																					"|de|Beim Schreiben von Shadowlist-Einträgen ist ein Fehler aufgetreten. Der Vorgang wird abgebrochen" +
																				    "|jp|シャドーリスト エントリの書き込み中にエラーが発生しました。プロセスは中断されるでしょう。";

		/// <summary>
		/// The English text is the same as _cstrAbortActivateShadowListAfterDeviceReset. The two
		/// constants are kept apart, so the wording for an activation failure after a write can
		/// change on its own.
		/// </summary>
		public const string _cstrAbortActivateShadowListAfterWrite			= @"An Error occured during Activation of Backup Instrument List. The Backup Instrument List was load successfully into the Device, but could not be activated. Please restart the Gateway to activate the Backup instrument List. The process will be aborted." +
																					"|de|Beim Aktivieren der Backup-Instrumentliste ist ein Fehler aufgetreten. Die Liste wurde erfolgreich in das Gerät geladen, konnte aber nicht aktiviert werden. Bitte starten Sie das Gateway neu, um die Backup-Instrumentliste zu aktivieren. Der Vorgang wird abgebrochen." +
																				    "|jp|バックアップデバイスリストのアクティブ化中にエラーが発生しました。 バックアップデバイスリストはデバイスへと成功裏にロードされましたが、アクティブ化することができませんでした。バックアップデバイスリストをアクティブ化するために、ゲートウェイを再始動してください。プロセスは中断されるでしょう。";
		/// <summary>
		/// This is the success text of the shadow list write. It ends in a wait notice like the
		/// other success texts in this class.
		/// </summary>
		public const string _cstrWriteShadowListSucceeded						= @"Write shadow list succeeded. Please wait..." +
																					"|de|Schreiben der Shadowlist ware erfolgreich. Bitte warten…" +
																				    "|jp|シャドーリストの書き込みが成功しました。 お待ちください…。";
		#endregion

		#region Details
		/// <summary>
		/// The constant name says Kpi, while the text says Diagnosis Details. The menu entry
		/// menu_parameter_wireless_communication_kpilist in the constructor is labelled Details in
		/// the same way.
		/// </summary>
		public const string _cstProgressKpiListRead	= @"Read Diagnosis Details from device. Please wait…" +
															"|de|Lese Diagnosedetails vom Gerät. Bitte warten…" +
														    "|jp|デバイスからの診断の詳細の読み込み中です。お待ちください…。";
		#endregion

		#region ModBus List/Instrument List
		/// <summary>
		/// This message refuses the write when either list has errors. It is the combined
		/// counterpart of _cstrTopologyErrorList and _cstrCantWriteShadowListWithErrors.
		/// </summary>
		public const string _cstrModBusListErrorList		= @"Instrument or ModBus List has errors. Can't write list into the device. The process will be aborted" +
																"|de|Instrumentliste oder Modbus-Liste hat Fehler. Liste kann nicht in das Gerät geschrieben werden. Der Vorgang wird abgebrochen" +
															    "|jp|デバイスリストもしくはModbusリストにはエラーがあります。 リストをデバイスへと書き込むことができません。 プロセスは中断されるでしょう。";
		#endregion

		#region Local Displays Strings
		#region Command Kode Descriptions
		#region Error Codes
		/// <summary>
		/// This starts the _Crc texts for command response codes. The number after _Crc groups
		/// related entries, and several of them share wording, such as the three Invalid Selection
		/// texts. Each is a separate constant, so rewording one does not change the others.
		/// </summary>
		public const   string _Crc0SuccLabel                            = "No Command-Specicific Errors" +
																			"|de|Keine kommandspezifischen Fehler" +
																		    "|jp|コマンド特有のエラーはありません。";
		/// <summary>
		/// This text is longer and more explanatory than the short Invalid Selection variants below
		/// it. Pick the one that fits the space where it is shown.
		/// </summary>
		public const   string _Crc2InvSelLabel                          = "wrong index position / no allowed choice in index position" +
																			"|de|Falsche Indexposition / keine zulässige Auswahl in Indexposition" +
																			"|jp|誤りであるインデックス位置 /  インデックス位置の中の許可されていない選択";
		public const   string _Crc2InvalidSelectionLabel                = "Invalid Selection" +
																			"|de|Ungültige Auswahl" +
																			"|jp|無効な選択";
		public const   string _Crc2EndOfListLabel                       = "Invalid Selection" +
																			"|de|Ungültige Auswahl" +
																			"|jp|無効な選択";
		public const   string _Crc2Invsel843Label                       = "Invalid Selection" +
																			"|de|Ungültige Auswahl" +
																			"|jp|無効な選択";
		/// <summary>
		/// This is the variant of the invalid-selection group that names the poll address.
		/// </summary>
		public const   string _Crc2InvalidPollAddressSelectionLabel     = "Invalid Poll Address Selection" +
																			"|de|Ungültige Pollingadressenauswahl" +
																			"|jp|無効なポールアドレスの選択";
		/// <summary>
		/// The lowercase, sentence-style too-large and too-small texts are paired with the
		/// title-style Passed parameter texts. There are two wordings for each boundary, and the
		/// caller picks one.
		/// </summary>
		public const   string _Crc3TooLargeLabel                        = "sent value is higher than allowed maximum." +
																			"|de|Gesendeter Wert ist höher als zulässiger Höchstwert" +
																			"|jp|送信された値は、許容最大値より高いです。";
		public const   string _Crc3PassedParameterTooLargeLabel         = "Passed parameter too large" +
																			"|de|Übergebener Parameter zu groß" +
																			"|jp|パラメーターは大きすぎます。";
		/// <summary>
		/// This is the lower-bound counterpart of _Crc3TooLargeLabel.
		/// </summary>
		public const   string _Crc4TooSmallLabel                        = "sent value is lower than allowed minimum." +
																			"|de|Gesendeter Wert ist niedriger als zulässiger Mindestwert" +
																			"|jp|送信された値は、許容最小値より低いです。";
		public const   string _Crc4PassedParameterTooSmallLabel         = "Passed parameter too small" +
																			"|de|Übergebener Parameter zu niedrig" +
																			"|jp|パラメーターは小さすぎます。";
		/// <summary>
		/// This text says too few data bytes were received, which points to a reply that is shorter
		/// than expected.
		/// </summary>
		public const   string _Crc5TooFewDataLabel                      = "Too Few Data Bytes Received" +
																			"|de|Zu wenig Datenbytes empfangen" +
																			"|jp|少なすぎるデータ バイトが受け取られました。";
		public const   string _Crc6DevSpecLabel                         = "Device-Specific Command Error" +
																			"|de|Gerätespezifischer Kommandfehler" +
																			"|jp|デバイス特有のコマンドエラー";
		/// <summary>
		/// This text says the device is in write protect mode, so a write request to it was not
		/// carried out.
		/// </summary>
		public const   string _Crc7WriteProtLabel                       = "In Write Protect Mode" +
																			"|de|Schreibgeschützter Modus aktiv" +
																			"|jp|書き込み禁止モード";
		#endregion

	    #region Response Codes
	    /// <summary>
	    /// This starts the Crc8 group. Its texts describe requests that were still carried out,
	    /// with an adjustment or a note, such as the rounding reported here.
	    /// </summary>
	    public const   string _Crc8RoundLabel                                    = "device has rounded the input data. Output data contains the rounded value." +
																						"|de|Gerät hat die Eingangsdaten gerundet. Ausgangsdaten enthalten den gerundeten Wert." +
																						"|jp|デバイスがインプットデータを四捨五入しました。 アウトプット データは四捨五入された値を含んでいます。";
	    public const   string _Crc8SetNearLabel                                  = "Set to Nearest Possible Value" +
																						"|de|Auf nächstmöglichen Wert gesetzt" +
																						"|jp|最も近くの可能値へのアサイン";
	    /// <summary>
	    /// The text says the new Network ID is only used at the next join. A change therefore does
	    /// not show until the device joins again.
	    /// </summary>
	    public const   string _Crc8NetworkIDChangePendLabel                      = "Network ID change pending. New Network ID will be used next join" +
																						"|de|Änderung der Netzwerk-ID bevorstehend. Neue Netzwerk-ID wird beim nächsten Verbindungsaufbau verwendet" +
																						"|jp|ネットワークＩＤ変更の保留中です。新しいネットワークＩＤは、次の接続で使用されます。";
	    public const   string _Crc8UpdateFailureLabel                            = "Update Failure" +
																						"|de|Aktualisierung fehlgeschlagen" +
																						"|jp|アップデート失敗";
	    public const   string _Crc8UpdateInProgressLabel                         = "Update In Progress" +
																						"|de|Aktualisierung läuft" +
																						"|jp|アップデート 進行中";
	    /// <summary>
	    /// The text says the device adjusted its property flags itself.
	    /// _Crc9InvalidPropertyFlagLabel below is the case where the flag is rejected instead.
	    /// </summary>
	    public const   string _Crc8UnsupportedPropertyFlagLabel                  = "Unsupported Property Flag, Device Property Flags adjusted" +
																						"|de|Nicht unterstütztes Property-Flag, Geräte Property-Flags wurden angepasst" +
																						"|jp|プロパティフラグはサポートされておらず、デバイスプロパティフラグは調整されています。";
	    /// <summary>
	    /// The Fast Pipe was already set as requested, so nothing changed.
	    /// _Crc9InvalidFastPipeMessageLabel below covers a Fast Pipe that is held by another
	    /// device.
	    /// </summary>
	    public const   string _Crc8FastPipeLabel                                 = "The Fast Pipe is already set as in the request, non change was performed" +
																						"|de|Fast Pipe ist bereits wie in Anfrage gesetzt, es wurde keine Änderung vorgenommen" +
																						"|jp|リクエストに応じて、高速パイプはすでに設定されているため、変更は行われませんでした。";
	    /// <summary>
	    /// The Holding Registers reroute mode named here is the same mode that
	    /// _Crc14GotDuplicatedLongTagLabel refers to.
	    /// </summary>
	    public const   string _Crc8RerouteEnabled                                = "Holding Registers Reroute mode enabled" +
																						"|de|Holding Register Reroute-Modus aktiviert" +
																						"|jp|ホールディングレジスタ　経路変更モードは有効です。";
	    /// <summary>
	    /// This text reports a cancel request for a mapping that did not exist.
	    /// </summary>
	    public const   string _Crc8NoMappingToCancelWasFoundLabel                = "No mapping to cancel was found" +
																						"|de|Es wurde keine Zuordnung zum Abbrechen gefunden" +
																						"|jp|マッピングが無いため、キャンセルするマッピングもありません。";
	    /// <summary>
	    /// This text reports that the last index was read, so a reading loop that sees it has
	    /// reached the end of the list.
	    /// </summary>
	    public const   string _Crc8LastIndexReadLabel                            = "Last index read" +
																						"|de|Letzten Index gelesen" +
																						"|jp|最後のインデックスの読み込み";
	    /// <summary>
	    /// This starts the Crc9 group, which reports requests that were rejected for an invalid or
	    /// missing item.
	    /// </summary>
	    public const   string _Crc9InvalidBurstMessageLabel                     = "Invalid Burst Message" +
																						"|de|Ungültige Burst-Nachricht" +
																						"|jp|無効なバーストメッセージ";
	    public const   string _Crc9NoStatisticInfoAvailableLabel                = "No statistic info available" +
																						"|de|Keine statistischen Informationen verfügbar" +
																						"|jp|統計に関する入手可能な情報はありません。";
	    public const   string _Crc9InvalidFastPipeMessageLabel                  = "The Fast Pipe is already assigned to another wireless device" +
																						"|de|Fast Pipe ist bereits einem anderen Wireless-Gerät zugewiesen" +
																						"|jp|高速パイプはすでに他のワイヤレスデバイスにアサインされています。";
	    public const   string _Crc9InvalidPropertyFlagLabel                      = "Invalid Property Flag" +
																						"|de|Ungültiges Property-Flag" +
																						"|jp|無効なプロパティフラグ";
	    /// <summary>
	    /// The text names the CMD 145 list as the place where no match was found.
	    /// </summary>
	    public const   string _Crc9NoMatchFoundWithinTheCmd145ListLabel          = "No match found within the CMD 145 list" +
																						"|de|Keine Übereinstimmung in der CMD 145-Liste gefunden" +
																						"|jp|CMD 145のリスト内にはマッチングは見当たりません。";
	    /// <summary>
	    /// This text reports that the configuration change counter sent with a request did not
	    /// match.
	    /// </summary>
	    public const   string _Crc9ConfigurationChangeCounterMismatchLabel       = "Configuration change counter mismatch" +
																						"|de|Diskrepanz beim Configuration-Change-Zähler" +
																						"|jp|設定変更カウンターが不一致です。";
	    public const   string _Crc9CommonJoinKeyNotAllowedLabel                  = "The common join key is not allowed" +
																						"|de|Das gemeinsame Netzwerkpasswort ist nicht zulässig" +
																						"|jp|共通の接続キーは許されていません。";
	    /// <summary>
	    /// This is the only Crc10 entry in the response-code list. _Crc10VariableIndexTooLargeLabel
	    /// sits in its own Command 10 region above.
	    /// </summary>
	    public const   string _Crc10SecondDeviceVariableRegisterAlreadyMappedLabel = "Second device-variable register already mapped" +
																						"|de|Zweites Gerätevariablenregister ist bereits zugeordnet" +
																						"|jp|デバイス2次変数のレジスタはすでにマッピングされています。";
	    public const   string _Crc11DeviceNotFoundLabel                          = "Device Not Found." +
																						"|de|Gerät nicht gefunden." +
																						"|jp|デバイスは見つかりません。";
	    /// <summary>
	    /// The three Crc12 texts cover an invalid mode, a device without an IO card, and a match
	    /// whose card is not valid.
	    /// </summary>
	    public const   string _Crc12InvalidModeSelectionLabel                    = "Invalid Mode Selection" +
																						"|de|Ungültige Modusauswahl" +
																						"|jp|無効なモード選択";
	    public const   string _Crc12MissingIOCardLabel                           = "Device without IO-Card" +
																						"|de|Gerät ohne IO-Karte" +
																						"|jp|IOカードがないデバイスです。";
	    /// <summary>
	    /// The name has the spelling Macht. References use that exact spelling, so it has to be
	    /// kept unless every use is renamed.
	    /// </summary>
	    public const   string _Crc12MachtFoundButCardNotValidLabel               = "Match found but Card not valid" +
																						"|de|Zuordnung gefunden aber Karte nicht gültig" +
																						"|jp|マッチングは見つかりましたが、カードは有効ではありません。";
	    /// <summary>
	    /// This text reports that the output variable named in the request is already mapped.
	    /// </summary>
	    public const   string _Crc13SpecifiedVariableAlreadyMapped               = "Specified output variable already mapped" +
																						"|de|Angegebene Ausgabevariable bereits zugeordnet" +
																						"|jp|特定のアウトプット変数は、すでにマッピングされています。";
	    public const   string _Crc14IndexTooLargeLabel                           = "Index too large" +
																						"|de|Index zu groß" +
																						"|jp|インデックスが大きすぎます。";
	    /// <summary>
	    /// The text ties two conditions together: the device has a duplicated Long Tag and the
	    /// Holding Registers reroute mode is enabled.
	    /// </summary>
	    public const   string _Crc14GotDuplicatedLongTagLabel                    = "The requested device has got a duplicated Long Tag and the Holding Registers Reroute mode is enabled" +
																						"|de|Das angeforderte Gerät hat einen doppelten Long-Tag und der Holding Registers Reroute-Modus ist aktiviert" +
																						"|jp|要求されたデバイスは重複したロングタグを持っており、ホールディングレジスタの経路変更モードがオンです。";
	    /// <summary>
	    /// This text reports that temporary join mode ended. _Crc30JoinKeyChangeTerminatedLabel
	    /// below reports that a join key change ended.
	    /// </summary>
	    public const   string _Crc14TemporaryJoinModeTerminatedLabel             = "Temporary Join Mode Terminated" +
																						"|de|Temporärer Join-Modus beendet" +
																						"|jp|一時的な接続モードは終了しました。";
	    /// <summary>
	    /// This text reports that access to the requested function is restricted.
	    /// </summary>
	    public const   string _Crc16AccRestrLabel                                = "Access Restricted" +
																						"|de|Zugang ist beschränkt" +
																						"|jp|アクセスは制限されています。";
	    /// <summary>
	    /// Both _Crc20BusyLabel and _Crc32BusyLabel report a busy device. The Crc32 variants add
	    /// the DR case in parentheses.
	    /// </summary>
	    public const   string _Crc20BusyLabel                                    = "The device is busy" +
																						"|de|Das Gerät ist beschäftigt" +
																						"|jp|デバイスはビジー状態です。";
	    /// <summary>
	    /// The three Crc30 texts cover an empty list, a duplicated Long Tag, and a join key change
	    /// that ended.
	    /// </summary>
	    public const   string _Crc30ListEmptyLabel                               = "List empty" +
																						"|de|Liste leer" +
																						"|jp|リストが空です。";
	    public const   string _Crc30DuplicatedLongTagLabel                       = "Duplicated Long Tag" +
																						"|de|Dupliziertes Long-Tag" +
																						"|jp|重複 ロングタグ";
	    public const   string _Crc30JoinKeyChangeTerminatedLabel                 = "Join Key change terminated" +
																						"|de|Netzwerkpasswortänderung beendet" +
																						"|jp|接続キーの変更は終了しました。";
	    public const   string _Crc32BusyLabel                                    = "Busy" +
																						"|de|Beschäftigt" +
																						"|jp|ビジー状態";
	    /// <summary>
	    /// The DR texts from here on keep the abbreviation DR as it is in English and German.
	    /// </summary>
	    public const   string _Crc32DrBusyLabel                                  = "Busy (A DR Could Not Be Started)" +
																						"|de|Beschäftigt (Ein DR konnte nicht gestartet werden)" +
																						"|jp|ビジー状態　（1つの遅延応答 は始めることができませんでした。）";
	    public const   string _Crc33DrInitLabel                                  = "DR Initiated" +
																						"|de|DR eingeleitet" +
																						"|jp|遅延応答 開始";
	    public const   string _Crc34DrRunLabel                                   = "DR Running" +
																						"|de|DR läuft" +
																						"|jp|遅延応答 実行中";
	    public const   string _Crc35DrDeadLabel                                  = "DR Dead" +
																						"|de|DR Tot" +
																						"|jp|遅延応答 デッド";
	    public const   string _Crc36DrConflictLabel                              = "DR Conflict" +
																						"|de|DR Konflikt" +
																						"|jp|遅延応答 矛盾";
	    /// <summary>
	    /// This starts the Crc65 group: key change failed, invalid Network ID, and an unknown or
	    /// illegal Unique ID.
	    /// </summary>
	    public const   string _Crc65KeyChangeLabel                               = "Key change failed" +
																						"|de|Fehler beim setzten des temporären Netzwerkpasswortes" +
																						"|jp|キー変更の失敗";
	    public const   string _Crc65InvalNetworkIDLabel                          = "Invalid Network ID" +
																						"|de|Ungültige Netzwerk-ID" +
																						"|jp|無効なネットワークID";
	    public const   string _Crc65UnknownUniqueIDLabel                         = "Unknown or Illegal Unique ID" +
																						"|de|Unbekannte oder ungültige Unique-ID" +
																						"|jp|不明なもしくは不正な固有 ID";
	    /// <summary>
	    /// This text reports a conflict in the device list.
	    /// </summary>
	    public const   string _Crc66DeviceListConflict                           = "Device List conflict" +
																						"|de|Konflikt in Geräteliste" +
																						"|jp|デバイスリスト 矛盾";
	    #endregion
		#endregion
		#endregion
		#region Web Server Templates

		#region MessageBox Labels
		/// <summary>
		/// The captions from here on are short titles for the web message box. They are not full
		/// sentences.
		/// </summary>
		public const string _web_MsgBoxCaption_Success			= @"Success" +
																			"|de|Erfolg" +
																			"|jp|成功";
		public const string _web_MsgBoxCaption_Failure			= @"Failure" +
																			"|de|Fehler" +
																			"|jp|失敗";
		public const string _web_MsgBoxCaption_Confirm			= @"Please confirm" +
																			"|de|Bitte bestätigen" +
																			"|jp|確認してください。";
		/// <summary>
		/// This caption is used with input-check texts such as
		/// _web_WirelessCommunication_Setup_JoinKeyMissing and
		/// _web_Security_MissingTempJoinModeTimeOrKey.
		/// </summary>
		public const string _web_MsgBoxCaption_InputIncomplete	= @"Input incomplete" +
																			"|de|Eingabe unvollständig" +
																			"|jp|インプットが不完了です。";
		/// <summary>
		/// This caption fits refusals such as _cstDeletingFromWhiteListIsNotAllowed.
		/// </summary>
		public const string _web_MsgBoxCaption_ActionNotAllowed	= @"Action not allowed" +
																			"|de|Aktion nicht erlaubt" +
																			"|jp|アクションは許されていません。";

		/// <summary>
		/// The button texts from here on label the message box buttons. OK is written the same in
		/// English and Japanese and as Ok in German.
		/// </summary>
		public const string _web_MsgBoxButton_OK					= @"OK" +
																			"|de|Ok" +
																			"|jp|OK";
		public const string _web_MsgBoxButton_Yes					= @"Yes" +
																			"|de|Ja" +
																			"|jp|はい";
		public const string _web_MsgBoxButton_No					= @"No" +
																			"|de|Nein" +
																			"|jp|いいえ";
		public const string _web_MsgBoxButton_Cancel				= @"Cancel" +
																			"|de|Abbrechen" +
																			"|jp|キャンセル";
		public const string _web_MsgBoxButton_Finished			= @"Finished" +
																			"|de|Fertig" +
																			"|jp|終了しました。";
		/// <summary>
		/// The all-capital FILE and DATEI are the text shown on the file link button.
		/// </summary>
		public const string _web_MsgBoxButton_FileLink			= @"FILE" +
																			"|de|DATEI" +
																			"|jp|ファイル";
		/// <summary>
		/// This is the button text for uploading a file.
		/// </summary>
		public const string _web_MsgBoxButton_UploadFile			= @"Upload File" +
																			"|de|Datei hochladen" +
																			"|jp|ファイルのアップロード";
		#endregion

		#region ROOT Page

		#region Selftest
		/// <summary>
		/// The command number 41 is written into the text in every language, so the text is tied to
		/// that command.
		/// </summary>
		public const string _web_selftest_commandFailure			= @"Command 41 failed!" +
																			"|de|Kommando 41 fehlgeschlagen!" +
																			"|jp|コマンド41が失敗しました！";
		#endregion
		#region RootMenu Labels
		/// <summary>
		/// This label has only English and Japanese parts. Unlike most of its neighbours, it has no
		/// |de| segment.
		/// </summary>
		public const string _web_root_menu_parameter				= @"Parameter" +
																			"|jp|パラメーター";
		/// <summary>
		/// The remaining root menu labels have all three language parts.
		/// </summary>
		public const string _web_root_menu_additional_functions	= @"Additional Functions" +
																			"|de|Zusätzlich Funktionen" +
																			"|jp|追加機能";
		public const string _web_root_menu_firmware_upgrade		= @"Firmware Upgrade" +
																			"|de|Firmware aktualisierung" +
																			"|jp|ファームウェアのアップデート";
		public const string _web_root_menu_change_password		= @"Change Password" +
																			"|de|Passwort ändern" +
																			"|jp|パスワードの変更";
		public const string _web_root_menu_upload_certificate		= @"Upload Certificate" +
																			"|de|Zertifikat hochladen" +
																			"|jp|証明のアップロード";
		public const string _web_root_menu_languages				= @"Languages" +
																			"|de|Sprachen" +
																			"|jp|言語";
		/// <summary>
		/// _web_root_menu_autoRefresh is also passed to Add in the constructor for two keys.
		/// Changing this text therefore also changes those table entries.
		/// </summary>
		public const string _web_root_menu_autoRefresh			= @"Auto Refresh" +
																			"|de|Automatische Aktualisierung" +
																			"|jp|自動更新";
		public const string _web_root_menu_userLevel				= @"User Level" +
																			"|de|Benutzerebene" +
																			"|jp|ユーザーレベル";
		#endregion

		#region ModBus mapping
		/// <summary>
		/// This check rejects a generation where every slot is empty. At least one slot needs a
		/// value before generation can start.
		/// </summary>
		public const string _web_ModbusRegisterGeneration_SlotEmpty			= @"No slot contains a value. Please enter a value in, at least, one slot." +
																						"|de|Kein Steckplatz enthält einen Wert. Bitte geben Sie in mindestens einem Steckplatz einen Wert ein." +
																					    "|jp|値を持つスロットはありません。少なくとも一つのスロットに値を入力してください。";
		/// <summary>
		/// This check rejects a generation with no start register value.
		/// </summary>
		public const string _web_ModbusRegisterGeneration_StartEmpty			= @"The start register is empty. Please enter a value into the register offset." +
																						"|de|Das Startregister ist leer. Bitte geben Sie im Registerversatz einen Wert ein." +
																					    "|jp|スタートレジスタは空です。レジスタ オフセットの中へ値を入力してください。";
		/// <summary>
		/// This text rejects a generation order that is not supported.
		/// </summary>
		public const string _web_ModbusRegisterGeneration_UnsupportedOrder	= @"The generation order is currently not supported." +
																						"|de|Die Generierungsreihenfolge wird momentan nicht unterstützt." +
																					    "|jp|生成順序は,現在のところサポートされていません。";
		public const string _web_ModbusRegisterGeneration_CancelByUser		= @"Generation process cancelled." +
																						"|de|Der Generierungsvorgang wurde abgebrochen." +
																					    "|jp|生成プロセスはキャンセルされました。";
		/// <summary>
		/// The text ends in a colon so that the error text can be appended after it.
		/// </summary>
		public const string _web_ModbusRegisterGeneration_ErrorOccurred		= @"The following error occurred:" +
																						"|de|Der folgende Fehler ist aufgetreten:" +
																					    "|jp|下記のエラーが起こりました:";
		/// <summary>
		/// This text tells the user to save the export through the browser context menu on the file
		/// link. It names the menu entry as Save link as in the English part.
		/// </summary>
		public const string _web_export_save_file_message					= @"Please right click on the file link above and select in the drop down list 'Save link as'. Now the download of the export files will start." +
																						"|de|Bitte drücken Sie mit der rechten Maustaste auf den obigen Datei-Link und wählen Sie im Kontextmenü 'Link speichern unter' um mit dem Herunterladen der Export-Dateien zu beginnen." +
																					    "|jp|上にあるファイルリンクを右クリックし、コンテキスト･メニューから'名前を付けてリンクを保存'を選択してください。今、エクスポートファイルのダウンロードが開始するでしょう。";
		/// <summary>
		/// The *.csv in the text names the file type that is expected for the import.
		/// </summary>
		public const string _web_import_select_file_message					= @"Select the file to import (*.csv):" +
																						"|de|Wählen Sie die zu importierende Datei (*.csv):" +
																					    "|jp|インポートするファイルを選択してください。(*.csv):";
		#endregion Webpage mapping

		#region topology
		/// <summary>
		/// The English list writes .png without the leading *, while the German list has *.png.
		/// Only the text differs; nothing in this class checks the file type.
		/// </summary>
		public const string _web_label_topology_select_map_file				= @"Select the map to upload (*.jpg, *.gif, .png):" +
																						"|de|Wählen Sie die hochzuladende Karte (*.jpg, *.gif, *.png):" +
																					    "|jp|アップロードするマップを選択してください。(*.jpg, *.gif, .png):";
		#endregion

		#region FunctionList
		#region Common
		/// <summary>
		/// These labels name the fields of the about box: device, classification, website version,
		/// device type and build.
		/// </summary>
		public const string _web_label_aboutBox_device				= @"Device" +
																					"|de|Gerät" +
																					"|jp|デバイス";
		public const string _web_label_aboutBox_classification		= @"Classification" +
																					"|de|Klassifikation" +
																					"|jp|分類";
		public const string _web_label_aboutBox_website_version		= @"Website version" +
																					"|de|Website-Version" +
																					"|jp|ウェブサイトバージョン";
		public const string _web_label_aboutBox_device_type			= @"Device type" +
																					"|de|Gerätetyp" +
																					"|jp|デバイスタイプ";
		public const string _web_label_aboutBox_build					= @"Build" +
																					"|de|Baudatum" +
																					"|jp|ビルド";
		#endregion
		/// <summary>
		/// These labels cover the firmware upgrade steps of selecting, uploading and browsing for a
		/// package. _web_label_firmwareUpgrade_noFile names the package types *.ipk and *.tar.gz.
		/// </summary>
		public const string _web_label_firmwareUpgrade_selectPck				= @"Select the Package to install" +
																						"|de|Wählen Sie das Paket aus, das installiert werden soll" +
																					    "|jp|インストールするパケットの選択";
		public const string _web_label_firmwareUpgrade_uploadPck				= @"Upload the Package" +
																						"|de|Paket hochladen" +
																					    "|jp|パケットのアップロード";
		public const string _web_label_firmwareUpgrade_browse					= @"Browse" +
																						"|de|Durchsuchen" +
																					    "|jp|ブラウズ";
		/// <summary>
		/// The extensions in parentheses are the same in all three languages, so a change to the
		/// accepted types has to be made in each part.
		/// </summary>
		public const string _web_label_firmwareUpgrade_noFile					= @"No file selected. (*.ipk, *.tar.gz)" +
																						"|de|Keine Datei ausgewählt. (*.ipk, *.tar.gz)" +
																					    "|jp|ファイルが選択されていません。 (*.ipk, *.tar.gz)";

		/// <summary>
		/// These labels are for the change password form: new password, confirmation and the action
		/// buttons.
		/// </summary>
		public const string _web_label_changePass_newPass						= @"Type a new password" +
																						"|de|Geben Sie ein neues Kennwort ein" +
																					    "|jp|新しいパスワードの入力してください。";
		public const string _web_label_changePass_confirmPass					= @"Type the new password again to confirm" +
																						"|de|Geben Sie das neue Kennwort zur Bestätigung erneut ein" +
																					    "|jp|確認するために新しいパスワードを再び入力してください。";
		public const string _web_label_changePass_changePass					= @"Change Password" +
																						"|de|Passwort ändern" +
																					    "|jp|パスワードの変更";
		/// <summary>
		/// This button text is for leaving the password form without changing anything.
		/// </summary>
		public const string _web_label_changePass_discard						= @"Discard Operation" +
																						"|de|Bedienung verwerfen" +
																					    "|jp|操作の破棄";

		/// <summary>
		/// The certificate upload labels follow the same pattern as the firmware upgrade labels:
		/// select, upload, browse and no file.
		/// </summary>
		public const string _web_label_uploadCertificate_select				= @"Select the new Certificate" +
																						"|de|Wählen Sie das neue Zertifikat aus" +
																					    "|jp|新しい証明の選択";
		public const string _web_label_uploadCertificate_upload				= @"Upload the new Certificate" +
																						"|de|Laden Sie das neue Zertifikat hoch" +
																					    "|jp|新しい証明のアップロード";
		public const string _web_label_uploadCertificate_browse				= @"Browse" +
																						"|de|Durchsuchen" +
																					    "|jp|ブラウズ";
		/// <summary>
		/// Unlike _web_label_firmwareUpgrade_noFile, this text names no file extensions.
		/// </summary>
		public const string _web_label_uploadCertificate_noFile				= @"No file selected." +
																						"|de|Keine Datei ausgewählt." +
																					    "|jp|ファイルが選択されていません。";

		/// <summary>
		/// This is the label for setting the language.
		/// </summary>
		public const string _web_label_languages								= @"Set Language" +
																						"|de|Sprache einstellen" +
																					    "|jp|言語の設定";

		// changeUserLevel
		public const string _web_label_changeUserLevel						= @"Change User Level" +
																						"|de|Benutzerebene ändern" +
																					    "|jp|ユーザーレベルの変更";

		/// <summary>
		/// These labels are for the user level password change: old password, new password and
		/// confirmation.
		/// </summary>
		public const string _web_label_enterOldPassword						= @"Enter the old password" +
																						"|de|Geben Sie das alte Passwort ein" +
																					    "|jp|古いパスワードを入力してください。";
		public const string _web_label_enterNewPassword						= @"Enter a new password" +
																						"|de|Geben Sie ein neues Passwort ein" +
																					    "|jp|新しいパスワードを入力してください。";
		public const string _web_label_confirmNewPassword						= @"Confirm new password" +
																						"|de|Bestätigen Sie das neue Passwort" +
																					    "|jp|新しいパスワードを確認してください。";
		public const string _web_label_changePassword							= @"Change Password" +
																						"|de|Passwort ändern" +
																					    "|jp|パスワードの変更";
		#endregion

		#region Login
		/// <summary>
		/// The login caption and button have only English and Japanese parts. The word Login is the
		/// same in both parts that are given.
		/// </summary>
		public const string _web_loginPageCaption				= @"Login" +
																		"|jp|ログイン";
		public const string _web_loginPageAdministrator		= @"Administrator" +
																		"|jp|管理者";
		public const string _web_loginPageOperator			= @"Operator" +
																		"|jp|オペレーター";
		public const string _web_loginPagePassword			= @"Password" +
																		"|de|Passwort" +
																		"|jp|パスワード";
		public const string _web_loginPageButton				= @"Login" +
																		"|jp|ログイン";
		/// <summary>
		/// This is the error text for a wrong password at login.
		/// </summary>
		public const string _web_loginPageWrongPassword		= @"Wrong Password" +
																		"|de|Passwort falsch" +
																		"|jp|誤りのあるパスワード";
		public const string _web_loginPageSetPassword			= @"Set new password" +
																		"|de|Neues Passwort eingeben" +
																		"|jp|新しいパスワードを設定してください。";
		/// <summary>
		/// The rule behind this message is given in _web_loginPagePasswordCharacters: a new
		/// password needs at least 4 characters, so a 3-character entry gets this message.
		/// </summary>
		public const string _web_loginPagePasswordTooShort	= @"Password too short" +
																		"|de|Passwort zu kurz" +
																		"|jp|パスワードが短すぎます。";
		/// <summary>
		/// This check compares the password with its confirmation. Entries that do not match are
		/// rejected before any change is made.
		/// </summary>
		public const string _web_loginPagePasswordsNotIdentical	= @"The entered passwords are not identical!" +
																			"|de|Die eingegebenen Passwörter sind nicht identisch!" +
																		    "|jp|入力されたパスワードは一致していません！";
		public const string _web_loginPagePasswordChanged			= @"The password was successfully changed!" +
																			"|de|Das Passwort wurde erfolgreich geändert!" +
																		    "|jp|パスワードは成功裏に変更されました！";
		/// <summary>
		/// This check rejects a change when the old password that was entered does not match.
		/// </summary>
		public const string _web_loginPageOldPasswordWrong		= @"The entered old password is wrong!" +
																			"|de|Das eingegebene alte Passwort ist falsch!" +
																		    "|jp|入力された古いパスワードは間違っています！";
		/// <summary>
		/// The minimum length of 4 is written as a digit in each language part. A different limit
		/// in the code that checks passwords has to be written into all three parts as well.
		/// </summary>
		public const string _web_loginPagePasswordCharacters		= @"The new password needs at least 4 characters!" +
																			"|de|Das neue Passwort benötigt mindestens 4 Zeichen!" +
																		    "|jp|新しいパスワードには少なくとも４つの文字が必要です！";
		#endregion

		#endregion
		#endregion

		/// <summary>
		/// This table maps each enumTLO key to the CLabelItem built for it. The constructor fills
		/// it, and afterwards the Get methods only read from it. With that split, the one writer
		/// finishes before any reader starts, and Hashtable allows any number of concurrent
		/// readers.
		/// </summary>
		private System.Collections.Hashtable _hLabels = null;

		/// <summary>
		/// The constructor builds the complete table in one pass. Every Add call boxes an enumTLO
		/// key into _hLabels, and CLabelCommon.AddLabels receives this instance at the end.
		/// Hashtable.Add throws ArgumentException for a key that is already present, so registering
		/// any enumTLO twice, here or next to a shared label, makes construction fail. Being
		/// internal, the constructor can only be called from inside this assembly.
		/// </summary>
		internal CLabel()
		{
			// The table has to exist before the first Add call. The field starts out null, so
			// without this line the first Add would throw NullReferenceException.
			_hLabels = new System.Collections.Hashtable();

			// button download and value upload (device address)
			Add(enumTLO.button_dtmaddress_download,	@"Update Changed Tags" +
													@"|de|Aktualisiere geänderte Tags" +
													@"|fr|Actualiser TAG modifiés" +
													@"|jp|変更タグのアップデート");

			// The DTM-address and device-address download buttons get the same text under two
			// different keys. Each key needs its own entry because lookups go by key, not by text.
			// These two entries also carry a |fr| segment, which is used in this constructor only
			// here and in the entry above.
			Add(enumTLO.button_deviceaddress_download,	@"Update Changed Tags" +
														@"|de|Aktualisiere geänderte Tags" +
														@"|fr|Actualiser TAG modifiés" +
														@"|jp|変更タグのアップデート");

			// This entry uses the two-argument Add, which stores string.Empty as the help text.
			// GetHelpLabel returns that empty string for it rather than the #key# placeholder.
			Add(enumTLO.method_reset_diagnostic_bits, @"Reset Diagnostic Bits" +
													  @"|de|Diagnosebits zurücksetzen" +
													  @"|jp|診断ビットのリセット");

			// security
			Add(enumTLO.menu_parameter_security,			@"Security" +
															@"|de|Sicherheit" +
															@"|jp|セキュリティ");
			// The offline security menu gets its own key with the same text as the online one, so
			// the two menus can be looked up separately.
			Add(enumTLO.menu_parameter_security_offline,	@"Security" +
															@"|de|Sicherheit" +
															@"|jp|セキュリティ");
			// security - tranfer to whitelist
			Add(enumTLO.method_transfer_to_whitelist, @"Transfer Network to Whitelist" +
													  @"|de|Übertragen des Netzwerks in die Whitelist" +
													  @"|jp|ネットワークのホワイトリストへの転送");


			// start temporary join mode
			//// join key
			Add(enumTLO.var_temporary_join_key_1,	@"Temporary Join Key Part 1 of 4 (HEX)" +
													@"|de|Temporäres Netzwerkpasswort Teil 1 von 4 (Hexadezimal)" +
													@"|jp|一時的な接続キー　 4部のうちの第1部　(16進)");
			// The temporary join key is entered in four hex parts, and each part has its own label
			// key. The label text numbers them 1 to 4 of 4, matching the _1 to _4 suffix.
			Add(enumTLO.var_temporary_join_key_2,	@"Temporary Join Key Part 2 of 4 (HEX)" +
													@"|de|Temporäres Netzwerkpasswort Teil 2 von 4 (Hexadezimal)" +
													@"|jp|一時的な接続キー　 4部のうちの第2部　(16進)");
			Add(enumTLO.var_temporary_join_key_3,	@"Temporary Join Key Part 3 of 4 (HEX)" +
													@"|de|Temporäres Netzwerkpasswort Teil 3 von 4 (Hexadezimal)" +
													@"|jp|一時的な接続キー　 4部のうちの第3部　(16進)");
			Add(enumTLO.var_temporary_join_key_4,	@"Temporary Join Key Part 4 of 4 (HEX)" +
													@"|de|Temporäres Netzwerkpasswort Teil 4 von 4 (Hexadezimal)" +
													@"|jp|一時的な接続キー　 4部のうちの第4部　(16進)");

			//// time period
			Add(enumTLO.var_temporary_join_activation_period,	@"Temporary Join Mode Time" +
																@"|de|Dauer des temporäreren Join-Modus" +
																@"|jp|一時的な接続モード時間");

			// The third argument is handed to CLabelItem as the value of the entry, and GetValue
			// returns it through CLabelItem.Value. These values grow in step with the time in the
			// label: 1min is 1920000, 2min doubles it to 3840000, and 10hrs, which is 600 minutes,
			// gives 600 × 1920000 = 1152000000. That is still below Int32.MaxValue (2147483647),
			// so the value fits in the int parameter.
			Add(enumTLO.en_temporary_join_activation_period_1m,@"1min" +
																@"|jp|1分",
																1920000);
			Add(enumTLO.en_temporary_join_activation_period_2m,@"2min" +
																@"|jp|2分",
																3840000);
			Add(enumTLO.en_temporary_join_activation_period_5m,@"5min" +
																@"|jp|5分",
																9600000);
			Add(enumTLO.en_temporary_join_activation_period_10m,@"10min" +
																@"|jp|10分",
																19200000);
			Add(enumTLO.en_temporary_join_activation_period_30m,@"30min" +
																@"|jp|30分",
																57600000);
			Add(enumTLO.en_temporary_join_activation_period_1h,	@"60min" +
																@"|jp|60分",
																115200000);
			// From 2hrs on, a |de| segment appears. The shorter entries above it have only English
			// and Japanese.
			Add(enumTLO.en_temporary_join_activation_period_2h,	@"2hrs" +
																@"|de|2h" +
																@"|jp|2時間",
																230400000);
			Add(enumTLO.en_temporary_join_activation_period_5h,	@"5hrs" +
																@"|de|5h" +
																@"|jp|5時間",
																576000000);
			// This is the largest period in the list. A longer one at the same rate would overflow
			// int: 24 hours would be 1440 × 1920000 = 2764800000, which is more than 2147483647.
			Add(enumTLO.en_temporary_join_activation_period_10h,@"10hrs" +
																@"|de|10h" +
																@"|jp|10時間",
																1152000000);

			// method
			////// temporary join start method
			Add(enumTLO.method_temporary_join_start, @"Start Temporary Join Mode" +
													 @"|de|Starte temporären Join-Modus" +
													 @"|jp|一時的な接続モードの開始");

			////// temporary join stop method
			Add(enumTLO.method_temporary_join_stop, @"Stop Temporary Join Mode" +
													@"|de|Beende temporären Join-Modus" +
													@"|jp|一時的な接続モードの停止");

			// diagnosis status / overall diagnosis status
			////// action status
			Add(enumTLO.en_diagnostic_status_ok,@"OK" + 
												@"|de|Ok" +
												@"|jp|OK",
												0);
			// The status values 0 for OK and 1 for Failure are stored as entry values. GetValue
			// returns Int32.MinValue for a key that is not in the table, which is different from
			// both.
			Add(enumTLO.en_diagnostic_status_failure,@"Failure" +
													 @"|de|Fehler" +
													 @"|jp|不良",
													 1);
			////// start up
			Add(enumTLO.var_diagnostic_status_StartUp, @"");

			////// status good
			Add(enumTLO.var_diagnostic_status_Good, @"Good" +
													@"|de|Gut" +
													@"|jp|良好");
			////// status 
			Add(enumTLO.var_diagnostic_status_OutOfSpecification, @"Out of Specification"+
																  @"|de|Außerhalb der Spezifikation" +
																  @"|jp|規格外");
			////// status maintenance
			Add(enumTLO.var_diagnostic_status_Maintenance, @"Maintenance Required" +
														   @"|de|Wartung erforderlich" +
														   @"|jp|保全必要");
			////// status service
			Add(enumTLO.var_diagnostic_status_Service, @"Function Check" +
													   @"|de|Funktionsprüfung" +
													   @"|jp|機能チェック");
			////// status failure
			Add(enumTLO.var_diagnostic_status_Failure, @"Failure" +
													   @"|de|Fehler" +
													   @"|jp|不良");
			////// print parameterization menu
			Add(enumTLO.root_menu_offline_parameterization_print, 	@"Offline Parameterization" +
																		@"|de|Offline-Parametrierung" +
																		@"|jp|オフライン パラメーター設定");

			// This entry has the same text as label_online further down. The two keys are
			// separate, so each can be reworded on its own.
			Add(enumTLO.root_menu_online_parameterization_print, 	@"Online parameterization" +
																@"|de|Online-Parametrierung" +
																@"|jp|オンライン パラメーター設定");

			//Identification **************************************************************************
			Add(enumTLO.menu_parameter_identification,			@"Identification" +
																@"|de|Identifizierung" +
																@"|jp|識別");
			// The identification menu is registered once for the offline key and once for the
			// online key, with identical text.
			Add(enumTLO.menu_parameter_identification_online,	@"Identification" +
																@"|de|Identifizierung" +
																@"|jp|識別");

			Add(enumTLO.var_assembly_number, @"Assembly Number" +
											 @"|de|Baugruppennummer" +
											 @"|jp|アッセンブリーナンバー");
			// This entry has no |de| segment, so only English and Japanese are given.
			Add(enumTLO.var_software_version, @"Gateway Software Version" +
											  @"|jp|ゲートウェイ ソフトウェアバージョン");
			Add(enumTLO.var_device_description, @"Device Description" +
												@"|de|Gerätebeschreibung" +
												@"|jp|デバイス 記述");
			Add(enumTLO.var_device_status, @"Status" +
										   @"|jp|ステータス");
			Add(enumTLO.var_device_status_timestamp, @"Time Stamp" +
													 @"|de|Zeitstempel" +
													 @"|jp|タイムスタンプ");
			// This is the only entry for the active protocol id in this constructor, and its value
			// is 242.
			Add(enumTLO.en_active_protocol_id_hart_udp_classic, @"HART UDP" +
																@"|jp|HART UDP",
																242);

			// wireless communication
			////// wireless communication
			Add(enumTLO.menu_parameter_wireless_communication,			@"Wireless Communication" +
																		@"|de|Drahtlose Kommunikation" +
																		@"|jp|ワイヤレス通信");
			// This text is registered under three keys for the online, offline and print variants.
			// Each lookup needs its own key.
			Add(enumTLO.menu_parameter_wireless_communication_online,	@"Wireless Communication" +
																		@"|de|Drahtlose Kommunikation" +
																		@"|jp|ワイヤレス通信");
			Add(enumTLO.menu_parameter_wireless_communication_online_print,	@"Wireless Communication" +
																			@"|de|Drahtlose Kommunikation" +
																			@"|jp|ワイヤレス通信");
			////// setup
			Add(enumTLO.menu_parameter_wireless_communication_setup,		@"Setup" +
																			@"|jp|セットアップ");
			// The setup menu entries have only English and Japanese parts, like most of the other
			// single-word menu entries.
			Add(enumTLO.menu_parameter_wireless_communication_setup_online,	@"Setup" +
																			@"|jp|セットアップ");
			Add(enumTLO.menu_parameter_wireless_communication_setup_online_print,	@"Setup" +
																					@"|jp|セットアップ");

			Add(enumTLO.var_network_tag,								@"Network Tag" +
																		@"|de|Netzwerk-Tag" +
																		@"|jp|ネットワーク タグ");

			//////key change progress
			Add(enumTLO.var_key_change_progress_percentage,				@"Join Key change progress" +
																		@"|de|Fortschritt Netzwerkpasswortwechsel" +
																		@"|jp|接続キー変更の実行中");
			// This pairs with var_key_change_progress_percentage. Its value is built from the four
			// label_join_key_change_result_* pieces that follow.
			Add(enumTLO.var_key_change_progress_statistic,				@"Join Key change result" +
																		@"|de|Ergebnis Netzwerkpasswortwechsel" +
																		@"|jp|接続キー変更の結果");

			//change join key result statistic
			Add(enumTLO.label_join_key_change_result_1,					@"success: " +
																		@"|de|Erfolgreich: " +
																		@"|jp|成功: ");
			// The pieces are joined with the counts between them, for example "success: " 5 " /
			// fail: " 1 " / total: " 6. Only the first piece has no leading separator.
			// label_join_key_change_result_4 is an empty string that closes the sequence without
			// adding text.
			Add(enumTLO.label_join_key_change_result_2,					@" / fail: " +
																		@"|de| / Fehlerhaft: " +
																		@"|jp| / 失敗: ");
			Add(enumTLO.label_join_key_change_result_3,					@" / total: " +
																		@"|de| / Gesamt: " +
																		@"|jp| / 合計: ");
			// This entry is registered with an empty label so that a lookup of the fourth piece
			// finds an entry and returns an empty string instead of the
			// "#label_join_key_change_result_4#" placeholder.
			Add(enumTLO.label_join_key_change_result_4,					@"");
			// rtc variables
			Add(enumTLO.var_current_date, @"Real Time Clock Date" +
										  @"|de|Echtzeituhr Datum" +
										  @"|jp|リアルタイム クロック （日付）");
			// These are the date and time labels of the real time clock. The values the device
			// exchanges for them are separate from these texts.
			Add(enumTLO.var_current_time_of_day, @"Real Time Clock Time" +
												 @"|de|Echtzeituhr Zeit" +
												 @"|jp|リアルタイム クロック （時間）");
			// global advertising
			Add(enumTLO.var_global_advertising_timeout,	@"Global Advertising Timeout" +
														@"|de|Dauer Global Advertising" +
														@"|jp|グローバル通知のタイムアウト");
			// This method label belongs to var_global_advertising_timeout above. The messages for
			// its outcome are the _cstrGlobalAdvertising* constants.
			Add(enumTLO.method_activate_global_advertising, @"Activate Global Advertising" +
															@"|de|Aktiviere Global Advertising" +
															@"|jp|グローバル通知のアクティブ化");
			// http id
			Add(enumTLO.en_time_set_code_read_receive_time, @"Read Receive Time" +
															@"|de|Lese Empfangszeit" +
															@"|jp|受信時間の読み込み",
															0);
			// The two time set codes carry the values 0 and 1, so GetValue tells a receive-time
			// read from a date-and-time write.
			Add(enumTLO.en_time_set_code_write_date_and_time, @"Write Date and Time" +
															  @"|de|Schreibe Datum und Uhrzeit" +
															  @"|jp|日付時間の書き込み",
															  1);
			// rtc_flags
			////// non volatile clock
			Add(enumTLO.en_rtc_flags_non_volatile_clock,		@"Non-Volatile Clock" +
																@"|de|Nicht-flüchtige Uhr" +
																@"|jp|不揮発性クロック",
																0);
			// The two RTC flags carry the values 0 and 1.
			Add(enumTLO.en_rtc_flags_clock_uninitialized,		@"Clock Unitialized" +
																@"|de|Uhr nicht initialisiert" +
																@"|jp|初期化されていないクロック",
																1);
			// utc date time
			Add(enumTLO.var_utc_date,						@"Network start date" +
															@"|de|Netzwerkstart Datum" +
															@"|jp|ネットワーク開始日");
			Add(enumTLO.var_utc_time,						@"Network start time" +
															@"|de|Netzwerkstart Zeit" +
															@"|jp|ネットワーク起動時間");
			// NetworkAccessMode
			Add(enumTLO.var_network_access_mode,			@"Network Access Mode" +
															@"|de|Netzwerkszugriffsmodus" +
															@"|jp|ネットワークアクセスモード");
			// Open carries the value 0 and Whitelist carries 1. The temporary access mode below is
			// kept under a different key, so its value 0 does not collide with Open.
			Add(enumTLO.en_network_access_mode_open,		@"Open" +
															@"|de|Offen" +
															@"|jp|オープン",
															0);
			Add(enumTLO.en_network_access_mode_whitelist,	@"Whitelist" +
															@"|jp|ホワイトリスト",
															1);
			// Temporary NetworkAccessMode
			Add(enumTLO.var_network_access_mode_temporary,	@"Network Access Mode" +
															@"|de|Netzwerkszugriffsmodus" +
															@"|jp|ネットワークアクセスモード");
			// The temporary access mode has only this one choice, with the value 0.
			Add(enumTLO.en_network_access_mode_temporary,	@"Temporary" +
															@"|de|Temporär" +
															@"|jp|一時的",
															0);
			// radio power
			Add(enumTLO.en_radio_power_0db,	@"0 dBm" +
											@"|jp|0 dBm",
											0);
			// Here the value equals the dBm figure in the label: 0 dBm stores 0 and 10 dBm stores
			// 10. They are not positions in a list.
			Add(enumTLO.en_radio_power_10db,@"10 dBm" +
											@"|jp|10 dBm",
											10);
			// bandwidth profile
			Add(enumTLO.var_bandwidth_profile_stored,	@"Bandwidth Profile after Reform Network" +
														@"|de|Bandbreitenprofil nach dem Erzeugen des Netzwerks" +
														@"|jp|ネットワーク再構築後の帯幅域プロファイル");
			// The stored and active bandwidth profile variables share the profile choices below,
			// with the values 0 to 3 in the order listed.
			Add(enumTLO.var_bandwidth_profile_active,	@"Active Bandwidth Profile" +
														@"|de|Aktives Bandbreitenprofil" +
														@"|jp|アクティブ帯幅域プロファイル");
			Add(enumTLO.en_bandwidth_profile_low_power,	@"Low-Power Bandwidth Profile" +
														@"|de|Niedreigenergie Bandbreitenprofil" +
														@"|jp|低電力 帯域域プロファイル",
														0);
			Add(enumTLO.en_bandwidth_profile_normal,	@"Normal Bandwidth Profile" +
														@"|de|Normales Bandbreitenprofil" +
														@"|jp|ノーマル 帯幅域プロファイル",
														1);
			Add(enumTLO.en_bandwidth_profile_medium_performance,	@"Medium-performance Profile" +
																	@"|de|Mittleres Leistungsprofil" +
																	@"|jp|中パフォーマンス 帯幅域プロファイル",
																	2);
			// This is the highest profile value in the list, 3.
			Add(enumTLO.en_bandwidth_profile_high_performance,		@"High-performance Profile" +
																	@"|de|Hochleistungsprofil" +
																	@"|jp|高パフォーマンス 帯幅域プロファイル",
																	3);
			// channel blacklist
			Add(enumTLO.var_channel_blacklist_current, @"Active" +
													   @"|de|Aktuell" +
													   @"|jp|アクティブ");
			// The two blacklist columns show the active list and the list that takes effect after
			// a restart. This matches _cstrChannelBlackListWritten, which asks for a device reset.
			Add(enumTLO.var_channel_blacklist_pending, @"After restart" +
													   @"|de|Neustart" +
													   @"|jp|再起動後");
			// This button text triggers the blacklist write. Its outcome messages are
			// _cstrChannelBlackListWritten and _cstrAbortingMethodChannelBlackList.
			Add(enumTLO.method_write_channel_blacklist, @"Send to Device" +
														@"|de|Senden zum Gerät" +
														@"|jp|デバイスへの送信");
			// The three status texts state the channel selection rules: at least 5 channels, and
			// an odd number of them. A selection of 6 therefore gets the even-number text, and a
			// selection of 3 gets the too-few text.
			Add(enumTLO.label_channel_selection_status_okay,	@"Selection okay" +
																@"|de|Auswahl ok" +
																@"|jp|選択OK");
			Add(enumTLO.label_channel_selection_status_too_few,	@"Select 5 channels at least!" +
																@"|de|Wähle mindestens 5 Kanäle aus!" +
																@"|jp|少なくとも5つのチャネルを選択してください！");
			Add(enumTLO.label_channel_selection_status_even,	@"Number of selected channels must be odd!" +
																@"|de|Die Anzahl der ausgewählten Kanäle muss ungerade sein." +
																@"|jp|選択されるチャネルの数は奇妙でなければなりません！");
			// The key suffixes start at 0, while the labels start at CH1. So
			// label_channel_selection_channel_4 shows CH5, and the German text uses K for Kanal.
			Add(enumTLO.label_channel_selection_channel_0,	@"CH1" +
															@"|de|K1" +
															@"|jp|CH1");
			Add(enumTLO.label_channel_selection_channel_1,	@"CH2" +
															@"|de|K2" +
															@"|jp|CH2");
			Add(enumTLO.label_channel_selection_channel_2,	@"CH3" +
															@"|de|K3" +
															@"|jp|CH3");
			Add(enumTLO.label_channel_selection_channel_3,	@"CH4" +
															@"|de|K4" +
															@"|jp|CH4");
			Add(enumTLO.label_channel_selection_channel_4,	@"CH5" +
															@"|de|K5" +
															@"|jp|CH5");
			Add(enumTLO.label_channel_selection_channel_5,	@"CH6" +
															@"|de|K6" +
															@"|jp|CH6");
			Add(enumTLO.label_channel_selection_channel_6,	@"CH7" +
															@"|de|K7" +
															@"|jp|CH7");
			Add(enumTLO.label_channel_selection_channel_7,	@"CH8" +
															@"|de|K8" +
															@"|jp|CH8");
			Add(enumTLO.label_channel_selection_channel_8,	@"CH9" +
															@"|de|K9" +
															@"|jp|CH9");
			Add(enumTLO.label_channel_selection_channel_9,	@"CH10" +
															@"|de|K10" +
															@"|jp|CH10");
			Add(enumTLO.label_channel_selection_channel_10,	@"CH11" +
															@"|de|K11" +
															@"|jp|CH11");
			Add(enumTLO.label_channel_selection_channel_11,	@"CH12" +
															@"|de|K12" +
															@"|jp|CH12");
			Add(enumTLO.label_channel_selection_channel_12,	@"CH13" +
															@"|de|K13" +
															@"|jp|CH13");
			Add(enumTLO.label_channel_selection_channel_13,	@"CH14" +
															@"|de|K14" +
															@"|jp|CH14");
			// channel_14 is the last numbered channel and shows CH15. The next key, channel_15,
			// shows UNUSED instead of a channel name.
			Add(enumTLO.label_channel_selection_channel_14,	@"CH15" +
															@"|de|K15" +
															@"|jp|CH15");
			// The sixteenth position is labelled UNUSED rather than CH16.
			Add(enumTLO.label_channel_selection_channel_15,	@"UNUSED" +
															@"|de|Nicht verwendet" +
															@"|jp|未使用");

			Add(enumTLO.menu_field_control_channelblacklist, @"Channel Blacklist" +
															 @"|de|Kanal Blacklist" +
															 @"|jp|チャネル ブラックリスト");

			// The operating modes text is registered for the menu, its print variant and
			// var_special_operation_mode_0, so it appears under three keys.
			Add(enumTLO.menu_operating_modes,					@"Operating Modes" +
																@"|de|Betriebsarten" +
																@"|jp|動作モード");
			Add(enumTLO.menu_parameter_wireless_communication_measurentlist,	@"Measurement List" +
																				@"|de|Messliste" +
																				@"|jp|測定リスト");
			Add(enumTLO.menu_operating_modes_print,				@"Operating Modes" +
																@"|de|Betriebsarten" +
																@"|jp|動作モード");

			// These are the labels for the I/O system capability figures: maximum card, channel
			// and sub-device numbers, and the number of devices.
			Add(enumTLO.var_max_io_cards,					@"Max. Card Number" +
															@"|de|Maximale Kartennummer" +
															@"|jp|最大カード数");
			Add(enumTLO.var_max_channels_per_io_card,		@"Max. Channel Number" +
															@"|de|Maximale Kanalnummer" +
															@"|jp|最大チャネル数");
			Add(enumTLO.var_max_channels_per_channel,		@"Max. Sub. Dev. Number" +
															@"|de|Maximale Sub-Gerätenummer" +
															@"|jp|最大サブデバイス数");
			Add(enumTLO.var_number_devices_detected,		@"Number of Devices" +
															@"|de|Anzahl Geräte" +
															@"|jp|デバイス数");
			// The key names start with a capital V (Var_) while most keys use var_. Each key is
			// looked up by its exact name.
			Add(enumTLO.Var_reliability,					@"Reliability" +
															@"|de|Zuverlässigkeit" +
															@"|jp|信頼性");
			Add(enumTLO.Var_stability,						@"Stability" +
															@"|de|Stabilität" +
															@"|jp|安定性");
			Add(enumTLO.Var_latency,						@"Latency" +
															@"|de|Latenz" +
															@"|jp|レイテンシ");
			Add(enumTLO.Var_lost_upstream_packets,			@"Lost upstream packages" +
															@"|de|Verlorene Upstream-Pakete" +
															@"|jp|失われたアップストリームのパケット");
			// retry count
			Add(enumTLO.en_retry_count_2,	@"2",2);
			// For the retry counts the label and the value are the same number, 2 to 5. Neither
			// the label nor the value is a position in the list.
			Add(enumTLO.en_retry_count_3,	@"3",3);
			Add(enumTLO.en_retry_count_4,	@"4",4);
			Add(enumTLO.en_retry_count_5,	@"5",5);

			// method
			Add(enumTLO.menu_reset_operating_modes,	@"Reset Operating Modes" +
													@"|de|Betriebsarten zurücksetzen" +
													@"|jp|動作モードのリセット");
			// special operating mode
			Add(enumTLO.var_special_operation_mode_0,	@"Operating Modes" +
														@"|de|Betriebsarten" +
														@"|jp|動作モード");
			// This label names the second special operation mode variable. The first,
			// var_special_operation_mode_0, is labelled Operating Modes.
			Add(enumTLO.var_special_operation_mode_1,	@"Special Operation Mode 1" +
														@"|de|Spezielle Betriebsart 1" +
														@"|jp|スペシャル動作モード1");
			// The values 1, 2, 4 and 8 are distinct powers of two. Any sum of them names exactly
			// one set of these modes, for example 5 = 1 + 4 is Command 77 Caching together with
			// SDLC Reset.
			Add(enumTLO.en_special_operation_mode_cmd77_caching,	@"Command 77 Caching" +
																	@"|de|Kommando 77 Zwischenspeichern" +
																	@"|jp|コマンド77のキャッシュ",
																	1);
			Add(enumTLO.en_special_operation_mode_cc_flag_reset,	@"CCF Reset" +
																	@"|de|CCF zurücksetzen" +
																	@"|jp|CCF リセット",
																	2);
			Add(enumTLO.en_special_operation_mode_sub_device_list_changed,	@"SDLC Reset" +
																			@"|de|SDLC zurücksetzen" +
																			@"|jp|SDLC リセット",
																			4);
			Add(enumTLO.en_special_operation_mode_burst_configuration_caching,	@"Burst Configuration Caching" +
																				@"|de|Burstkonfiguration Zwischenspeichern" +
																				@"|jp|バースト設定キャッシュ",
																				8);
			//
			Add(enumTLO.en_special_operation_mode_1_0,	@"1",
														1);
			// Each of these entries has the single bit value it shows as its label, from 1 for
			// _1_0 up to 128 for _1_7. These labels have no language segments, so the same digits
			// are shown in every language.
			Add(enumTLO.en_special_operation_mode_1_1,	@"2",
														2);
			Add(enumTLO.en_special_operation_mode_1_2,	@"4",
														4);
			Add(enumTLO.en_special_operation_mode_1_3,	@"8",
														8);
			Add(enumTLO.en_special_operation_mode_1_4,	@"16",
														16);
			Add(enumTLO.en_special_operation_mode_1_5,	@"32",
														32);
			Add(enumTLO.en_special_operation_mode_1_6,	@"64",
														64);
			// The highest value is 128, so the eight entries together cover the values 0 to 255 of
			// one byte.
			Add(enumTLO.en_special_operation_mode_1_7,	@"128",
														128);

			// wireless communication
			Add(enumTLO.menu_parameter_wireless_communication_burstlist,	@"Burst Lists" +
																			@"|de|Burst-Liste" +
																			@"|jp|バースト リスト");
			// The Details menu has only English and Japanese parts. Its German text would be the
			// same word as the English.
			Add(enumTLO.menu_parameter_wireless_communication_kpilist,	@"Details" +
																		@"|jp|詳細");
			Add(enumTLO.menu_parameter_wireless_communication_overview,	@"Overview" +
																		@"|de|Überblick" +
																		@"|jp|概観");
			// The overview text is registered for the menu and for its print variant.
			Add(enumTLO.menu_parameter_wireless_communication_overview_print,	@"Overview" +
																				@"|de|Überblick" +
																				@"|jp|概観");

			// header for csv file
			Add(enumTLO.label_csv_header,	@"Long Tag,IO-Card,Channel,Device Type,Status,Manufacturer,Unique-ID,Number of Joins,Recent Join Date,Reliability,Latency,Neighbour,RSSI,Availability");

			// details
			Add(enumTLO.label_kpi_headline_time_of_joins,	@"Time of join" +
															@"|de|Zeit des Netzwerkbeitritts" +
															@"|jp|接続時");
			// These are the column headlines of the details view: time of join, neighbours and
			// RSSI.
			Add(enumTLO.label_kpi_headline_neighbors,	@"Neighbors" +
														@"|de|Nachbarn" +
														@"|jp|近傍");
			// RSSI is registered with no language segments, so the same text appears in every
			// language.
			Add(enumTLO.label_kpi_headline_rssi,	@"RSSI");

			//topologie
			Add(enumTLO.menu_parameter_wireless_communication_topologie_refresh,	@"Topology View" +
																					@"|de|Topologieansicht" +
																					@"|jp|トポロジー 表示");
			// Topology View is registered under three keys: the refresh menu, online engineering
			// and offline engineering.
			Add(enumTLO.menu_parameter_engineering_Topology_online,					@"Topology View" +
																					@"|de|Topologieansicht" +
																					@"|jp|トポロジー 表示");
			Add(enumTLO.menu_parameter_engineering_Topology_offline,				@"Topology View" +
																					@"|de|Topologieansicht" +
																					@"|jp|トポロジー 表示");

			//Engineering
			Add(enumTLO.menu_parameter_engineering_offline,					@"Engineering" +
																			@"|jp|エンジニアリング");
			// The online and offline engineering menus share the same text.
			Add(enumTLO.menu_parameter_engineering_online,					@"Engineering" +
																			@"|jp|エンジニアリング");
				//topologie - button labels label
			Add(enumTLO.label_button_topology_select_map,					@"Select Map" +
																			@"|de|Wähle Karte" +
																			@"|jp|マップの選択");
			// The topology buttons from here on give the text for each action: select map, reset
			// zoom, apply, refresh, generate from the backup list, and CSV import and export.
			Add(enumTLO.label_button_topology_recalc_view,					@"Reset Zoom" +
																			@"|de|Orginalgröße" +
																			@"|jp|ズームのリセット");
			Add(enumTLO.label_button_topology_store_to_device,				@"Apply" +
																			@"|de|Übernehmen" +
																			@"|jp|適用");
			Add(enumTLO.label_button_topology_load_from_device,				@"Refresh" +
																			@"|de|Aktualisieren" +
																			@"|jp|更新");
			Add(enumTLO.label_button_topology_generate_from_backup_list,	@"Generate from Backup List" +
																			@"|de|Aus Backup-Liste generieren" +
																		    @"|jp|バックアップ リストからの生成");
			Add(enumTLO.label_button_topology_csv_import,					@"Import CSV" +
																			@"|de|CSV importieren" +
																			@"|jp|CSVのインポート");
			Add(enumTLO.label_button_topology_csv_export,					@"Export CSV" +
																			@"|de|CSV exportieren" +
																			@"|jp|CSVのエクスポート");
			// The ten column names are English only and have no language tags. The text of
			// X-Coordinate, Units Code and Range matches the English of the label_fw_topology_*
			// labels further down. The first five columns are the same as the first five in
			// label_csv_header_modbus_map.
			Add(enumTLO.label_csv_header_topology,							@"Expanded Device Type Code,Device ID,IO-Card,Channel,Long Tag,Units Code,Range,X-Coordinate,Y-Coordinate,Z-Coordinate");
			// The text ends in a colon so that the reason for the read error can follow it.
			Add(enumTLO.label_file_read_error,								@"File read error:" +
																			@"|de|Dateilesefehler:" +
																			@"|jp|ファイル読み込みのエラー：");
			Add(enumTLO.label_topology_zoom_control,						@"Zoom view:" +
																			@"|de|Ansicht vergrößern:" +
																			@"|jp|ズーム表示：");
			// The size limit 1048576 bytes, which is 1024 × 1024, is written into the text in
			// every language. A different limit in the code that checks images has to be written
			// into all three parts.
			Add(enumTLO.label_topology_image_too_large,						@"Image size too large. Please select a picture with less than 1048576 bytes." +
																			@"|de|Bild zu groß. Wählen Sie ein Bild mit weniger als 1048576 Bytes aus." +
																			@"|jp|画像サイズが大きすぎます。 1048576バイト未満の画像を選択してください。");
			// These are the labels for placing the map image: horizontal and vertical origin and
			// resolution. Their units are label_topology_origin_unit and
			// label_topology_pixel_scale_unit.
			Add(enumTLO.var_topology_image_origin_horicontal,				@"Horizontal image origin" +
																			@"|de|Horizontaler Bildursprung" +
																			@"|jp|水平画像 原点");
			Add(enumTLO.var_topology_image_origin_vertical,					@"Vertical image origin" +
																			@"|de|Vertikaler Bildursprung" +
																			@"|jp|垂直画像 原点");
			Add(enumTLO.var_topology_image_resolution,						@"Resolution" +
																			@"|de|Auflösung" +
																			@"|jp|解像度");
			Add(enumTLO.var_topology_path_types_shown,						@"Paths shown" +
																			@"|de|Angezeigte Pfade" +
																			@"|jp|パスの表示");
			// The path display choices run from All = 0 through In use = 1 and Selected = 2 to
			// None = 3.
			Add(enumTLO.en_topology_path_types_shown_all,					@"All" +
																			@"|de|Alle" +
																			@"|jp|全て",
																			0);
			Add(enumTLO.en_topology_path_types_shown_used,					@"In use" +
																			@"|de|in Benutzung" +
																			@"|jp|使用中",
																			1);
			Add(enumTLO.en_topology_path_types_shown_mouse_over,			@"Selected" +
																			@"|de|Ausgewählte" +
																			@"|jp|選択済み",
																			2);
			Add(enumTLO.en_topology_path_types_shown_none,					@"None" +
																			@"|de|Keine" +
																			@"|jp|無し",
																			3);
			// The unit labels are m, m/pixel, mm, m and km. They only have English and Japanese
			// parts, and both parts are identical.
			Add(enumTLO.label_topology_origin_unit,							@"m" +
																			@"|jp|m");
			Add(enumTLO.label_topology_pixel_scale_unit,					@"m/pixel" +
																			@"|jp|m/pixel");
			Add(enumTLO.label_topology_scale_unit_tiny,						@"mm" +
																			@"|jp|mm");
			Add(enumTLO.label_topology_scale_unit_middle,					@"m" +
																			@"|jp|m");
			Add(enumTLO.label_topology_scale_unit_large,					@"km" +
																			@"|jp|km");
			// These are the labels for per-device statistics in the topology view: neighbours,
			// latency, joins and recent join date.
			Add(enumTLO.var_device_number_of_neighbours_ascii,				@"Number of neighbours" +
																			@"|de|Anzahl der Nachbarn" +
																			@"|jp|近傍の数");
			Add(enumTLO.var_device_communication_latency_ascii,				@"Average com. latency" +
																			@"|de|Durchschnittliche Kommunikationslatenz" +
																			@"|jp|平均の通信レイテンシ");
			Add(enumTLO.var_device_number_of_joins_ascii,					@"Number of joins" +
																			@"|de|Anzahl der Joins" +
																			@"|jp|接続数");
			Add(enumTLO.var_device_recent_join_date_ascii,					@"Recent join date" +
																			@"|de|Letztes Join Datum" +
																			@"|jp|最近の接続日");
			Add(enumTLO.label_device_status,								@"Device Status" +
																			@"|de|Gerätestatus" +
																			@"|jp|デバイスステータス");

			// Modbus ModbusMapping                    -------------------------------------------------
			Add(enumTLO.menu_parameter_modbuslist,				@"Modbus Mapping" +
																@"|de|Modbus-Zuordnung" +
																@"|jp|Modbus マッピング");
			// The Modbus mapping menu is registered for the online and offline keys with the same
			// text.
			Add(enumTLO.menu_parameter_modbuslist_offline,		@"Modbus Mapping" +
																@"|de|Modbus-Zuordnung" +
																@"|jp|Modbus マッピング");
			Add(enumTLO.menu_parameter_modbus_settings,			@"Modbus Settings" +
																@"|de|Modbus-Einstellungen" +
																@"|jp|Modbus 設定");
			// The four register kinds are input status, input register, coil and holding register.
			// Their labels have only English and Japanese parts.
			Add(enumTLO.menu_parameter_input_status,			@"Input Status" +
																@"|jp|インプット ステータス");
			Add(enumTLO.menu_parameter_input_register,			@"Input Register" +
																@"|jp|インプット レジスタ");
			Add(enumTLO.menu_parameter_coils,					@"Coil" +
																@"|jp|コイル");
			Add(enumTLO.menu_parameter_holding_register,		@"Holding Register" +
																@"|jp|ホールディングレジスタ");

			Add(enumTLO.var_addressing_method,		@"Addressing Method:" +
													@"|de|Adressierungsmethode:" +
													@"|jp|アドレッシング メソッド：");
			// Manual is registered before Auto but carries the value 1, while Auto carries 0. The
			// order of the Add calls has no effect on the values.
			Add(enumTLO.en_addressing_method_manual,@"Manual" +
													@"|de|Manuell" +
													@"|jp|手動",
													1);
			Add(enumTLO.en_addressing_method_auto,	@"Auto" +
													@"|de|Automatisch" +
													@"|jp|自動",
													0);

			Add(enumTLO.var_reroute_mode,								@"Read Modbus Registers Mode:" +
																		@"|de|Modbus-Register Lesenmodus:" +
																		@"|jp|Modbus レジスタ モードの読み込み：");
			// The reroute mode values are 0 for Input and Holding and 1 for Input Register only.
			Add(enumTLO.en_reroute_mode_inactive,						@"Input and Holding" +
																		@"|de|Input und Holding" +
																		@"|jp|インプットとホールディング",
																		0);
			Add(enumTLO.en_reroute_mode_active,							@"Input Register only" +
																		@"|de|Nur Input Register" +
																		@"|jp|インプット レジスタ のみ",
																		1);

			// This text mixes literal kinds. The verbatim pieces hold the words, and the plain
			// "\r\n\r\n" pieces supply real blank lines. In the English part the separator is its
			// own literal, while in the German and Japanese parts it begins the regular literal
			// that holds the rest of the sentence. The |de| and |jp| tags stay at the front of
			// verbatim pieces, so the language split is unchanged.
			Add(enumTLO.label_lock_message,	@"The Modbus mapping is in automatic mode. " +
											"\r\n\r\n" +
											@" To enable it, select option Manual for parameter Addressing Mode." +
											@"|de|Die Modbus-Zuordnung befindet sich im automatischen Modus." +
											"\r\n\r\nUm sie zu aktivieren, wählen Sie die Option Manuell für den Parameter Addressierungsmethode." +
											@"|jp|Modbus マッピングは自動モードにあります。" +
											"\r\n\r\nそれを可能にするには、パラメーターアドレス指定モードのため オプション“手動”を選択してください。");

			// These are the tab labels of the Modbus view, Table and Generate.
			Add(enumTLO.label_modbus_tab_table,		@"Table" +
													@"|de|Tabelle" +
													@"|jp|テーブル");
			Add(enumTLO.label_modbus_tab_generate,	@"Generate" +
													@"|de|Generieren" +
													@"|jp|生成");

			// wired communication ------------------------------------
			Add(enumTLO.menu_parameter_wired_communication,			@"Wired Communication" +
																	@"|de|Drahtgebundene Kommunikation" +
																	@"|jp|有線通信");
			// The wired communication text is registered for three keys: the menu, the print
			// variant and online.
			Add(enumTLO.menu_parameter_wired_communication_print,		@"Wired Communication" +
																		@"|de|Drahtgebundene Kommunikation" +
																		@"|jp|有線通信");
			Add(enumTLO.menu_parameter_wired_communication_online,	@"Wired Communication" +
																	@"|de|Drahtgebundene Kommunikation" +
																	@"|jp|有線通信");

			Add(enumTLO.menu_parameter_wired_interfaces,			@"Interfaces" +
																	@"|de|Schnittstellen" +
																	@"|jp|インタフェース");
			Add(enumTLO.menu_parameter_wired_interfaces_online,	@"Interfaces" +
																	@"|de|Schnittstellen" +
																	@"|jp|インタフェース");
			Add(enumTLO.menu_parameter_wired_interfaces_serial,	@"Serial" +
																	@"|de|Seriell" +
																	@"|jp|シリアル");
			// The termination, protocol and DIP switch labels that follow belong to the serial
			// interface.
			Add(enumTLO.var_hart_rs485_termination_setting,		@"Termination Resistor Selection" +
																@"|de|Abschlusswiderstandauswahl" +
																@"|jp|終端抵抗 選択");
			// The termination setting source is 0 for DIP Switches and 1 for Software. The same 0
			// and 1 pattern is used for the Modbus termination, polling address and baud rate
			// settings below.
			Add(enumTLO.en_hart_rs485_termination_setting_dipswitch,@"DIP Switches" +
																	@"|de|DIP-Schalter" +
																	@"|jp|ディップスイッチ",
																	0);
			Add(enumTLO.en_hart_rs485_termination_setting_software,	@"Software" +
																	@"|jp|ソフトウェア",
																	1);
			Add(enumTLO.var_rs485_termination_dip,		@"Termination Resistor" +
														@"|de|Abschlusswiderstand" +
														@"|jp|終端抵抗");
			Add(enumTLO.var_hart_rs485_termination,		@"Termination Resistor" +
														@"|de|Abschlusswiderstand" +
														@"|jp|終端抵抗");
			// Disconnected carries 0 and Connected carries 1, for HART here and for Modbus further
			// down.
			Add(enumTLO.en_hart_rs485_termination_disconnected,@"Disconnected" +
															   @"|de|Getrennt" +
															   @"|jp|切断されています。",
															   0);
			Add(enumTLO.en_hart_rs485_termination_connected,	@"Connected" +
																@"|de|Verbunden" +
																@"|jp|接続されています。",
																1);
			Add(enumTLO.var_active_serial_protocol,				@"Protocol Selection" +
																@"|de|Protokollauswahl" +
																@"|jp|プロトコル 選択");
			// The serial protocol values are HART = 0 and Modbus RTU = 1.
			Add(enumTLO.en_active_serial_protocol_hart,			@"HART" +
																@"|jp|HART",
																0);
			Add(enumTLO.en_active_serial_protocol_modbus,		@"Modbus RTU" +
																@"|jp|Modbus RTU",
																1);
			// This labels the current DIP switch setting. The software choice elsewhere is a
			// separate variable.
			Add(enumTLO.var_hart_dipswitch_setting,				@"Current dip-switch setting" +
																@"|de|Aktuelle DIP-Schalter-Einstellung" +
																@"|jp|現在のディップスイッチ設定");
			Add(enumTLO.var_modbus_rs485_termination_setting,@"Termination Resistor Selection" +
															 @"|de|Abschlusswiderstand" +
															 @"|jp|終端抵抗 選択");
			Add(enumTLO.en_modbus_rs485_termination_setting_dipswitch,	@"DIP Switches" +
																		@"|de|DIP-Schalter" +
																		@"|jp|ディップスイッチ",
																		0);
			Add(enumTLO.en_modbus_rs485_termination_setting_software,	@"Software" +
																		@"|jp|ソフトウェア",
																		1);
			// This is the Modbus counterpart of var_hart_rs485_termination. It is a separate key
			// so that each protocol can have its own wording.
			Add(enumTLO.var_modbus_rs485_termination,	@"Termination Resistor" +
														@"|de|Abschlusswiderstandauswahl" +
														@"|jp|終端抵抗");
			Add(enumTLO.en_modbus_rs485_termination_disconnected,	@"Disconnected" +
																	@"|de|Getrennt" +
																	@"|jp|切断されています。",
																	0);
			Add(enumTLO.en_modbus_rs485_termination_connected,		@"Connected" +
																	@"|de|Verbunden" +
																	@"|jp|接続されています。",
																	1);
			Add(enumTLO.var_modbus_dipswitch_setting,	@"Current dip-switch setting" +
														@"|de|Aktuelle DIP-Schalter-Einstellung" +
														@"|jp|現在のディップスイッチ設定");
			Add(enumTLO.var_modbus_swap,	@"Swap Option" +
											@"|jp|スワップ オプション");
			// The swap option values are 0 and 2. No entry here uses the value 1. en_big_endian
			// and en_little_endian further down use 0 and 1 under different keys, so the two sets
			// are looked up separately.
			Add(enumTLO.en_modbus_swap_0,	@"Big Endian" +
											@"|jp|ビッグ・エンディアン",
											0);
			Add(enumTLO.en_modbus_swap_2,	@"Little Endian" +
											@"|jp|リトル・エンディアン",
											2);
			Add(enumTLO.var_engineering_mode,	@"Engineering mode" +
												@"|de|Engineeringmodus" +
												@"|jp|エンジニアリング モード");
			// Enabled carries 1 and Disabled carries 0, even though Enabled is registered first.
			Add(enumTLO.en_engineering_mode_enabled,@"Enabled" +
													@"|de|Ein" +
													@"|jp|有効になっています。",
													1);
			Add(enumTLO.en_engineering_mode_disabled,@"Disabled" +
													 @"|de|Aus" +
													 @"|jp|無効になっています。",
													 0);

			// Ethernet ***
			Add(enumTLO.menu_parameter_wired_interfaces_ethernet,		@"Ethernet" +
																		@"|jp|イーサネット");
			// The Ethernet interface menu has only English and Japanese parts.
			Add(enumTLO.menu_parameter_wired_interfaces_ethernet_online,@"Ethernet" +
																		@"|jp|イーサネット");
			Add(enumTLO.var_ether_ip_address_mode,					@"IP configuration mode (DHCP, DNS)" +
																	@"|de|IP Konfigurationsmodus (DHCP, DNS)" +
																	@"|jp|IP 設定モード (DHCP, DNS)");
			// The address mode values are 0 for Automatically and 1 for Manually. The DNS mode
			// below uses the same pair of values.
			Add(enumTLO.en_ether_ip_address_mode_automatic,			@"Automatically" +
																		@"|de|Automatisch" +
																		@"|jp|自動",
																		0);
			Add(enumTLO.en_ether_ip_address_mode_manual,				@"Manually" +
																		@"|de|Manuell" +
																		@"|jp|手動",
																		1);
			// These are the labels of the IPv4 setting fields: address, netmask, gateway and two
			// DNS servers.
			Add(enumTLO.var_ether_ip_address,	@"IP Address" +
												@"|de|IP-Adresse" +
												@"|jp|IP アドレス");
			Add(enumTLO.var_ether_netmask,		@"Netmask" +
												@"|de|Netzmaske" +
												@"|jp|ネットマスク");
			Add(enumTLO.var_ether_gateway_address,	@"Gateway address" +
													@"|de|Gateway-Adresse" +
													@"|jp|ゲートウエイ アドレス");
			Add(enumTLO.var_ether_dns_server_mode,	@"DNS automatically" +
													@"|de|DNS-Modus" +
													@"|jp|自動DNS");
			Add(enumTLO.en_ether_dns_server_mode_automatic,	@"Automatically" +
															@"|de|Automatisch" +
															@"|jp|自動",
															0);
			Add(enumTLO.en_ether_dns_server_mode_manual,	@"Manually" +
															@"|de|Manuell" +
															@"|jp|手動",
															1);
			Add(enumTLO.var_ether_dns1,	@"DNS 1" +
										@"|jp|DNS 1");
			Add(enumTLO.var_ether_dns2,	@"DNS 2" +
										@"|jp|DNS 2");
			// This method label writes the Ethernet settings. Its outcome messages are the
			// _cstrWriteEthernetVariables* constants.
			Add(enumTLO.method_write_ethernet_variables,@"Write Ethernet Information" +
														@"|de|Schreibe Ethernet Information" +
														@"|jp|イーサネットインフォメーションの書き込み");

			// protocols          *************************************************
			Add(enumTLO.menu_parameter_wired_protocols,			@"Protocols" +
																@"|de|Protokolle" +
																@"|jp|プロトコル");
			// The protocols text is registered for three keys: the menu, the print variant and
			// online.
			Add(enumTLO.menu_parameter_wired_protocols_print,		@"Protocols" +
																	@"|de|Protokolle" +
																	@"|jp|プロトコル");
			Add(enumTLO.menu_parameter_wired_protocols_online,	@"Protocols" +
																@"|de|Protokolle" +
																@"|jp|プロトコル");

			// hart
			Add(enumTLO.menu_parameter_wired_protocols_hart,	@"HART" +
																@"|jp|HART");
			// The HART protocol menu and its print variant share the text HART.
			Add(enumTLO.menu_parameter_wired_protocols_hart_print,	@"HART" +
																	@"|jp|HART");
			// This labels the source of the HART bus address, either DIP switches or software. The
			// dip and software address variables follow.
			Add(enumTLO.var_hart_polling_address_setting,	@"Bus Address Selection" +
															@"|de|Busadressenauswahl" +
															@"|jp|バス アドレス選択");
			Add(enumTLO.en_hart_polling_address_setting_dipswitch,@"DIP Switches" +
																  @"|de|DIP-Schalter" +
																  @"|jp|ディップスイッチ",
																  0);
			Add(enumTLO.en_hart_polling_address_setting_software,	@"Software" +
																	@"|jp|ソフトウェア",
																	1);
			Add(enumTLO.var_hart_polling_address_dip,	@"Bus Address" +
														@"|de|Busadresse" +
														@"|jp|バス アドレス");
			// For the DIP polling addresses the value equals the address in the label: _0 stores 0
			// and _15 stores 15. There are sixteen entries, covering 0 to 15.
			Add(enumTLO.en_hart_polling_address_dip_0,	@"0" +
														@"|jp|0",
														0);
			Add(enumTLO.en_hart_polling_address_dip_1,	@"1" +
														@"|jp|1",
														1);
			Add(enumTLO.en_hart_polling_address_dip_2,	@"2" +
														@"|jp|2",
														2);
			Add(enumTLO.en_hart_polling_address_dip_3,	@"3" +
														@"|jp|3",
														3);
			Add(enumTLO.en_hart_polling_address_dip_4,	@"4" +
														@"|jp|4",
														4);
			Add(enumTLO.en_hart_polling_address_dip_5,	@"5" +
														@"|jp|5",
														5);
			Add(enumTLO.en_hart_polling_address_dip_6,	@"6" +
														@"|jp|6",
														6);
			Add(enumTLO.en_hart_polling_address_dip_7,	@"7" +
														@"|jp|7",
														7);
			Add(enumTLO.en_hart_polling_address_dip_8,	@"8" +
														@"|jp|8",
														8);
			Add(enumTLO.en_hart_polling_address_dip_9,	@"9" +
														@"|jp|9",
														9);
			Add(enumTLO.en_hart_polling_address_dip_10,	@"10" +
														@"|jp|10",
														10);
			Add(enumTLO.en_hart_polling_address_dip_11,	@"11" +
														@"|jp|11",
														11);
			Add(enumTLO.en_hart_polling_address_dip_12,	@"12" +
														@"|jp|12",
														12);
			Add(enumTLO.en_hart_polling_address_dip_13,	@"13" +
														@"|jp|13",
														13);
			Add(enumTLO.en_hart_polling_address_dip_14,	@"14" +
														@"|jp|14",
														14);
			Add(enumTLO.en_hart_polling_address_dip_15,	@"15" +
														@"|jp|15",
														15);
			// This labels the HART bus address that is set by software. The DIP address above uses
			// its own key.
			Add(enumTLO.var_hart_polling_address,	@"Bus Address" +
													@"|de|Busadresse" +
													@"|jp|バス アドレス");
			Add(enumTLO.var_hart_baudrate_setting,	@"Baud Rate Selection" +
													@"|de|Baudratenauswahl" +
													@"|jp|ボーレート 選択");
			Add(enumTLO.en_hart_baudrate_setting_dipswitch,	@"DIP Switches" +
															@"|de|DIP-Schalter" +
															@"|jp|ディップスイッチ",
															0);
			Add(enumTLO.en_hart_baudrate_setting_software,	@"Software" +
															@"|jp|ソフトウェア",
															1);
			Add(enumTLO.var_hart_baudrate_dip,	@"Baud Rate" +
												@"|de|Baudrate" +
												@"|jp|ボーレート");
			// The values here are positions, not rates: 9600 is 0 and 57600 is 3. In the software
			// baud rate list below, the same 9600 is value 3, so a value only means something
			// together with the variable it belongs to.
			Add(enumTLO.en_hart_baudrate_dip_9600,	@"9600" +
													@"|jp|9600",
													0);
			Add(enumTLO.en_hart_baudrate_dip_19200,	@"19200" +
													@"|jp|19200",
													1);
			Add(enumTLO.en_hart_baudrate_dip_38400,	@"38400" +
													@"|jp|38400",
													2);
			Add(enumTLO.en_hart_baudrate_dip_57600,	@"57600" +
													@"|jp|57600",
													3);
			Add(enumTLO.var_hart_baudrate,	@"Baud Rate" +
											@"|de|Baudrate" +
											@"|jp|ボーレート");
			// The software baud rates run from 1200 = 0 to 115200 = 7. Each value is one step
			// higher than the last, and the Modbus baud rate list repeats the same mapping.
			Add(enumTLO.en_hart_baudrate_1200,	@"1200" +
												@"|jp|1200",
												0);
			Add(enumTLO.en_hart_baudrate_2400,	@"2400" +
												@"|jp|2400",
												1);
			Add(enumTLO.en_hart_baudrate_4800,	@"4800" +
												@"|jp|4800",
												2);
			Add(enumTLO.en_hart_baudrate_9600,	@"9600" +
												@"|jp|9600",
												3);
			Add(enumTLO.en_hart_baudrate_19200,	@"19200" +
												@"|jp|19200",
												4);
			Add(enumTLO.en_hart_baudrate_38400,	@"38400" +
												@"|jp|38400",
												5);
			Add(enumTLO.en_hart_baudrate_57600,	@"57600" +
												@"|jp|57600",
												6);
			Add(enumTLO.en_hart_baudrate_115200,	@"115200" +
													@"|jp|115200",
													7);
			// The HART UDP port label has the same text as var_modbus_udp_port and
			// var_ams_tcp_port. All three are separate keys.
			Add(enumTLO.var_hart_udp_port,	@"Port Number" +
											@"|de|Portnummer" +
											@"|jp|ポート番号");

			Add(enumTLO.label_hart_serial,		@"Serial" +
												@"|de|Seriell" +
												@"|jp|シリアル");
			Add(enumTLO.label_hart_ethernet,	@"Ethernet" +
												@"|jp|イーサネット");

			// The key name has the spelling overvirew. Lookups go by the exact enum member name.
			Add(enumTLO.label_overvirew_system_capabilities,@"I/O System Capabilities" +
															@"|de|I/O-Systemfähigkeiten" +
															@"|jp|I/O システムの性能");

			Add(enumTLO.label_overvirew_lifetime_network_statistics, @"Lifetime Network Statistics" +
																	 @"|de|Netzwerkstatistiken über die Lebendsdauer" +
																	 @"|jp|ネットワーク寿命 統計");


			// This labels the register order.
			Add(enumTLO.label_hart_register_order,	@"Register Order" +
													@"|de|Registerreihenfolge" +
													@"|jp|レジスタ　オーダー");
			Add(enumTLO.label_refresh,				@"Refresh" +
													@"|de|Aktualisieren" +
													@"|jp|更新");
			
			// This entry has the same text as root_menu_offline_parameterization_print, under a
			// different key.
			Add(enumTLO.label_offline,				@"Offline Parameterization" +
													@"|de|Offline-Parametrierung" +
													@"|jp|オフライン パラメーター設定");
			
			Add(enumTLO.label_online,				@"Online parameterization" +
													@"|de|Online-Parametrierung" +
													@"|jp|オンライン パラメーター設定");

			// modbus
			Add(enumTLO.menu_parameter_wired_protocols_modbus,	@"Modbus" +
																@"|jp|Modbus");
			Add(enumTLO.menu_parameter_wired_protocols_modbus_print,	@"Modbus" +
																		@"|jp|Modbus");
			Add(enumTLO.menu_parameter_wired_protocols_modbus_online,@"Modbus" +
																	 @"|jp|Modbus");
			// This labels the Modbus address setting menu. The Modbus bus address and baud rate
			// entries below follow the same layout as the HART ones.
			Add(enumTLO.menu_field_control_modbusaddress,	@"Modbus Address Setting" +
															@"|de|Modbus-Adresseinstellung" +
															@"|jp|Modbusアドレス設定");
			Add(enumTLO.var_modbus_polling_address_setting,	@"Bus Address Selection" +
															@"|de|Busadressenauswahl" +
															@"|jp|バス アドレス選択");
			Add(enumTLO.en_modbus_polling_address_setting_dipswitch,	@"DIP Switches" +
																		@"|de|DIP-Schalter" +
																		@"|jp|ディップスイッチ",
																		0);
			Add(enumTLO.en_modbus_polling_address_setting_software,	@"Software" +
																	@"|jp|ソフトウェア",
																	1);
			Add(enumTLO.var_modbus_polling_address_dip,		@"Bus Address" +
															@"|de|Busadresse" +
															@"|jp|バス アドレス");
			// This labels the Modbus bus address set by software.
			Add(enumTLO.var_modbus_polling_address,			@"Bus Address" +
															@"|de|Busadresse" +
															@"|jp|バス アドレス");
			Add(enumTLO.var_modbus_baudrate_setting,		@"Baud Rate Selection" +
															@"|de|Baudratenauswahl" +
															@"|jp|ボーレート選択");
			Add(enumTLO.en_modbus_baudrate_setting_dipswitch,	@"DIP Switches" +
																@"|de|DIP-Schalter" +
																@"|jp|ディップスイッチ",
																0);
			Add(enumTLO.en_modbus_baudrate_setting_software,	@"Software" +
																@"|jp|ソフトウェア",
																1);
			Add(enumTLO.var_modbus_baudrate_dip,	@"Baud Rate" +
													@"|de|Baudrate" +
													@"|jp|ボーレート");
			Add(enumTLO.var_modbus_baudrate,		@"Baud Rate" +
													@"|de|Baudrate" +
													@"|jp|ボーレート");
			// The values map to the same positions as the HART software baud rates: 1200 = 0 up to
			// 115200 = 7.
			Add(enumTLO.en_modbus_baudrate_1200,	@"1200" +
													@"|jp|1200",
													0);
			Add(enumTLO.en_modbus_baudrate_2400,	@"2400" +
													@"|jp|2400",
													1);
			Add(enumTLO.en_modbus_baudrate_4800,	@"4800" +
													@"|jp|4800",
													2);
			Add(enumTLO.en_modbus_baudrate_9600,	@"9600" +
													@"|jp|9600",
													3);
			Add(enumTLO.en_modbus_baudrate_19200,	@"19200" +
													@"|jp|19200",
													4);
			Add(enumTLO.en_modbus_baudrate_38400,	@"38400" +
													@"|jp|38400",
													5);
			Add(enumTLO.en_modbus_baudrate_57600,	@"57600" +
													@"|jp|57600",
													6);
			Add(enumTLO.en_modbus_baudrate_115200,	@"115200" +
													@"|jp|115200",
													7);
			Add(enumTLO.var_modbus_parity,	@"Parity Bit" +
											@"|de|Parität" +
											@"|jp|パリティビット");
			// The parity values are None = 0, Odd = 1 and Even = 2.
			Add(enumTLO.en_modbus_parity_none,	@"None" +
												@"|de|Keine" +
												@"|jp|無し",
												0);
			Add(enumTLO.en_modbus_parity_odd,	@"Odd" +
												@"|de|Ungerade" +
												@"|jp|奇数",
												1);
			Add(enumTLO.en_modbus_parity_even,	@"Even" +
												@"|de|Gerade" +
												@"|jp|偶数",
												2);
			Add(enumTLO.var_modbus_stopbits,	@"Stop Bit" +
												@"|de|Stop-Bits" +
												@"|jp|ストップビット");
			// The stop-bit values are positions: 1 stop bit = 0, 1.5 = 1 and 2 = 2. The value for
			// 2 stop bits happens to be 2.
			Add(enumTLO.en_modbus_stopbits_1,	@"1" +
												@"|jp|1",
												0);
			Add(enumTLO.en_modbus_stopbits_1_5,	@"1.5" +
												@"|jp|1,5",
												1);
			Add(enumTLO.en_modbus_stopbits_2,	@"2" +
												@"|jp|2",
												2);
			Add(enumTLO.var_modbus_udp_port,	@"Port Number" +
												@"|de|Portnummer" +
												@"|jp|ポート番号");

			// ams
			Add(enumTLO.menu_parameter_wired_protocols_ams,	@"AMS" +
															@"|jp|AMS");
			// The AMS protocol menu and its print variant share the text AMS.
			Add(enumTLO.menu_parameter_wired_protocols_ams_print,	@"AMS" +
																	@"|jp|AMS");
			Add(enumTLO.var_ams_tcp_port,	@"Port Number" +
											@"|de|Portnummer" +
											@"|jp|ポート番号");
			// This labels the MAC address.
			Add(enumTLO.var_mac_address,	@"MAC Address" +
											@"|de|MAC Adresse" +
											@"|jp|MAC アドレス");

			// The mapping register types are 0 to 3. Their order differs from the menu order
			// above, with holding status first.
			Add(enumTLO.en_modbus_map_register_type_holding_status,					@"Holding Status" +
																					@"|jp|ホールディング ステータス",
																					0);
			Add(enumTLO.en_modbus_map_register_type_input_status,					@"Input Status" +
																					@"|jp|インプット ステータス",
																					1);
			Add(enumTLO.en_modbus_map_register_type_holding_register,				@"Holding Register" +
																					@"|jp|ホールディング レジスタ",
																					2);
			Add(enumTLO.en_modbus_map_register_type_input_register,					@"Input Register" +
																					@"|jp|インプット レジスタ",
																					3);
			// The information codes of the Modbus map run from HART Status = 0 to Discrete
			// Variables = 4. The longer en_info_mapping_code_* list below is a separate set of
			// keys and values.
			Add(enumTLO.en_modbus_map_information_code_hart_status,				@"HART Status" +
																					@"|jp|HART ステータス",
																					0);
			Add(enumTLO.en_modbus_map_information_code_cmd48_status,				@"Cmd 48 Status" +
																					@"|jp|Cmd 48 ステータス",
																					1);
			Add(enumTLO.en_modbus_map_information_code_device_variables,			@"Device Variables" +
																					@"|de|Gerätevariablen" +
																					@"|jp|デバイス変数",
																					2);
			Add(enumTLO.en_modbus_map_information_code_modbus_status,				@"ModBus Status" +
																					@"|de|Modbus-Status" +
																					@"|jp|ModBus ステータス",
																					3);
			Add(enumTLO.en_modbus_map_information_code_discrete_variables,			@"Discrete Variables" +
																					@"|de|Diskrete Variablen" +
																					@"|jp|離散変数",
																					4);
			// The label number is one higher than the value: Swap Option 1 stores 0 and Swap
			// Option 4 stores 3.
			Add(enumTLO.en_modbus_map_swap_option_1,								@"Swap Option 1" +
																					@"|jp|スワップ オプション 1",
																					0);
			Add(enumTLO.en_modbus_map_swap_option_2,								@"Swap Option 2" +
																					@"|jp|スワップ オプション 2",
																					1);
			Add(enumTLO.en_modbus_map_swap_option_3,								@"Swap Option 3" +
																					@"|jp|スワップ オプション 3",
																					2);
			Add(enumTLO.en_modbus_map_swap_option_4,								@"Swap Option 4" +
																					@"|jp|スワップ オプション 4",
																					3);
			Add(enumTLO.en_modbus_map_unmapping_action_cancel_single_register,		@"UDP" +
																					@"|jp|UDP",
																					0);
			Add(enumTLO.en_modbus_map_unmapping_action_cancel_all_register_of_specified_type,@"UDP" +
																						 @"|jp|UDP",
																						 1);
			Add(enumTLO.en_modbus_map_unmapping_action_cancel_all_register_of_specified_device,	@"UDP" +
																								@"|jp|UDP",
																								2);
			Add(enumTLO.en_modbus_map_unmapping_action_cancel_all_existing_registers_mapping,	@"UDP" +
																								@"|jp|UDP",
																								3);

			// tcpudp
			Add(enumTLO.var_tcpudp_address,	@"TCP/UDP address" +
											@"|de|TCP/UDP-Adresse" +
											@"|jp|TCP/UDP アドレス");
			// These are the labels of the TCP/UDP address, port and mode fields.
			Add(enumTLO.var_tcpudp_port,	@"TCP/UDP port" +
											@"|de|TCP/UDP Port" +
											@"|jp|TCP/UDP ポート");
			Add(enumTLO.var_tcpudp_mode,	@"TCP/UDP mode" +
											@"|de|TCP/UDP Modus" +
											@"|jp|TCP/UDP モード");
			// The mode values are UDP = 0 and TCP = 1.
			Add(enumTLO.en_tcpudp_mode_udp,	@"UDP" +
											@"|jp|UDP",
											0);
			Add(enumTLO.en_tcpudp_mode_tcp,	@"TCP" +
											@"|jp|TCP",
											1);

			//WhiteList
			Add(enumTLO.label_white_list_column_unique_id,		@"Extended Unique Identifier" +
																@"|jp|拡張 一意的識別子");
			// These are the column labels of the white list: unique identifier, manufacturer,
			// delete and whitelisted.
			Add(enumTLO.label_white_list_column_manufacturer,	@"Manufacturer" +
																@"|de|Hersteller" +
																@"|jp|製造者");
			Add(enumTLO.label_white_list_column_delete,			@"Delete" +
																@"|de|Löschen" +
																@"|jp|削除");
			Add(enumTLO.label_white_list_column_whitelisted,	@"Whitelisted" +
																@"|de|In Whitelist" +
																@"|jp|ホワイトリストにあります。");
			// substitution values
			Add(enumTLO.root_menu_substitution_value,			@"Substitution Value" +
																@"|de|Ersatzwert" +
																@"|jp|代替値");
			// The substitution value menu is registered for the online and offline keys.
			Add(enumTLO.root_menu_substitution_value_offline,	@"Substitution Value" +
																@"|de|Ersatzwert" +
																@"|jp|代替値");

			// The substitution value types run from 0 to 5. The last one, Individual Substitution
			// Value = 5, is the choice that goes with _SubstitutionValueType_IndividualValue.
			Add(enumTLO.enum_substitutionValueType_KeepLastValue,		@"Keep Last Value" +
																		@"|de|Behalte letzten Wert" +
																		@"|jp|最後の値の続行",
																		0);
			Add(enumTLO.enum_substitutionValueType_NaN1,				@"NaN1" +
																		@"|jp|NaN1",
																		1);
			Add(enumTLO.enum_substitutionValueType_NaN2,				@"NaN2" +
																		@"|jp|NaN2",
																		2);
			Add(enumTLO.enum_substitutionValueType_Upscale,				@"Upscale" +
																		@"|de|Maximalwert" +
																		@"|jp|アップスケール",
																		3);
			Add(enumTLO.enum_substitutionValueType_Downscale,			@"Downscale" +
																		@"|de|Minimalwert" +
																		@"|jp|ダウンスケール",
																		4);
			Add(enumTLO.enum_substitutionValueType_IndividualSubstitutionValue,	@"Individual Substitution Value" +
																				@"|de|Individueller Ersatzwert" +
																				@"|jp|個別の代替値",
																				5);

			// substitution values
			Add(enumTLO.var_substitution_values_global_substitution_value,  @"Global Selection" +
																			@"|de|Globale Auswahl" +
																			@"|jp|グローバル選択");
			// These labels name the global substitution settings. The per-row thresholds use
			// label_age_warning_threshold and label_age_error_threshold below.
			Add(enumTLO.var_substitution_values_global_user_defined_value,	@"Global Individual Substitution Value" +
																			@"|de|Globaler individueller Ersatzwert" +
																			@"|jp|グローバル 個別の代替値");
			Add(enumTLO.var_substitution_values_global_warning_threshold,	@"Global Age Threshold Warning" +
																			@"|de|Globale Warnschwelle" +
																			@"|jp|警告へのグローバルエイジしきい値");
			Add(enumTLO.var_substitution_values_global_error_threshold,		@"Global Age Threshold Error" +
																			@"|de|Globale Fehlerschwelle" +
																			@"|jp|エラーへのグローバルエイジしきい値");
			Add(enumTLO.label_age_warning_threshold,						@"Age Threshold Warning" +
																			@"|de|Alter Warnschwelle" +
																			@"|jp|警告へのエイジしきい値");
			Add(enumTLO.label_age_error_threshold,							@"Age Threshold Error" +
																			@"|de|Alter Fehlerschwelle" +
																			@"|jp|エラーへのエイジしきい値");


			// Downstream communication
			Add(enumTLO.root_menu_downstream_communication,			@"Downstream Communication" +
																	@"|jp|ダウンストリーム通信");
			// The downstream communication menu is registered for the online and offline keys.
			// Both have only English and Japanese parts.
			Add(enumTLO.root_menu_downstream_communication_offline,	@"Downstream Communication" +
																	@"|jp|ダウンストリーム通信");

			// These are the column labels of the downstream table: disable, upload period, HART
			// index and number of variables.
			Add(enumTLO.label_downstream_communication_column_disable,					@"Disable" +
																						@"|de|Deaktivieren" +
																						@"|jp|無効");
			Add(enumTLO.label_downstream_communication_column_upload_period,			@"Upload Period" +
																						@"|de|Upload-Zeit" +
																						@"|jp|アップロード期間");
			Add(enumTLO.label_downstream_communication_column_hart_index,				@"HART Index" +
																						@"|de|HART Index" +
																						@"|jp|HART インデックス");
			Add(enumTLO.label_downstream_communication_column_number_of_variables,		@"Number of Variables" +
																						@"|de|Anzahl der Variablen" +
																						@"|jp|変数の数");



			//------------------------ShadowList-------------------------
			Add(enumTLO.root_menu_shadowlist,								@"Instrument List" +
																			@"|de|Instrumentliste" +
																			@"|jp|デバイスリスト");
			// Here the shadow list is labelled Instrument List for both the online and offline
			// keys. The same wording appears in the messages that talk about the instrument list.
			Add(enumTLO.root_menu_shadowlist_offline,						@"Instrument List" +
																			@"|de|Instrumentliste" +
																			@"|jp|デバイスリスト");
			// The shadow list buttons are delete, export, import, refresh (upload), apply
			// (download), import project tree and add device. The key names say upload and
			// download where the texts say Refresh and Apply.
			Add(enumTLO.button_shadowlist_deletedevice,						@"Delete Selected Device" +
																			@"|de|Lösche ausgewähltes Gerät" +
																			@"|jp|選択デバイスの削除");
			Add(enumTLO.button_shadowlist_export,							@"Export CSV" +
																			@"|de|Exportiere CSV" +
																			@"|jp|CSVのエクスポート");
			Add(enumTLO.button_shadowlist_import,							@"Import CSV" +
																			@"|de|Importiere CSV" +
																			@"|jp|CSVのインポート");
			Add(enumTLO.button_shadowlist_upload,							@"Refresh" +
																			@"|de|Aktualisieren" +
																			@"|jp|更新");
			Add(enumTLO.button_shadowlist_download,							@"Apply" +
																			@"|de|Übernehmen" +
																			@"|jp|適用");
			Add(enumTLO.button_shadowlist_generate,							@"Import Project Tree" +
																			@"|de|Importiere Projektbaum" +
																			@"|jp|プロジェクトツリーのインポート");
			Add(enumTLO.button_shadowlist_add,								@"Add device" +
																			@"|de|Gerät hinzufügen" +
																			@"|jp|デバイスの追加");
			// The confirmation names the shadowlist. msg_deleteentry_modbus and
			// msg_deleteentry_generate_map further down ask the same question for the other lists.
			Add(enumTLO.msg_deleteentry,									@"Delete selected entry from shadowlist?" +
																			@"|de|Ausgewählten Eintrag aus Shadowlist löschen?" +
																			@"|jp|シャドーリスト からの選択されたエントリを削除しますか。");
			Add(enumTLO.label_message_export_failed,						@"Export failed" +
																			@"|de|Export fehlgeschlagen" +
																			@"|jp|エクスポートの失敗");
			Add(enumTLO.label_message_write_failed,							@"Write failed" +
																			@"|de|Schreiben fehlgeschlagen" +
																			@"|jp|書き込みの失敗");
			// This text uses only placeholder {1}. With string.Format, a {1} needs at least two
			// arguments, so a caller must still pass something at index 0 even though it is not
			// shown.
			Add(enumTLO.label_shadowlist_warning_extendend_device_type_code_wrong, @"Extended Device Type Code wrong on index ({1})" +
																					@"|de|Erweiterter Gerätetype Kode falsch auf Index ({1})" +
																					@"|jp|インデックス({1})の拡張デバイスタイプコードに誤りがあります。");
			// {0} is the long tag and {1} the index. The Japanese part names them in the opposite
			// order but keeps the indexes, so the same argument list works for all languages.
			Add(enumTLO.label_shadowlist_warning_duplicate_longtag,			@"Long tag '{0}' on index ({1}) is used more than once" +
																			@"|de|Long-Tag '{0}' auf Index ({1}) wird mehr als einmal verwendet" +
																			@"|jp|インデックス({1})のロングタグ'{0}'は、一度以上使用されます。");
			// These two warnings only use {1}, so the index has to be passed at position 1 as in
			// the texts around them.
			Add(enumTLO.label_shadowlist_warning_duplicate_io_channel,		@"IO-Card/Channel combination on index ({1}) is used more than once" +
																			@"|de|IO-Karte / Kanal Kombination auf Index ({1}) wird mehrfach verwendet" +
																			@"|jp|インデックス({1})のＩＯカード／チャネルの組み合わせは、一度以上使用されます。");
			Add(enumTLO.label_shadowlist_warning_duplicate_unique_id,		@"Device ID/Ext. Device Code combination  on index ({1}) is used more than once" +
																			@"|de|Device ID/Extended Device Code Kombination auf Index ({1}) wird mehrfach verwendet" +
																			@"|jp|インデックス({1})のデバイスＩＤ／拡張デバイスコードの組み合わせは、一度以上使用されます。");
			// The shadow list errors from here on all take the index as {1}. Only the duplicate
			// long tag error also uses {0} for the tag.
			Add(enumTLO.label_shadowlist_error_empty_field,					@"Device on index ({1}) has at least one empty field" +
																			@"|de|Gerät auf Index ({1}) hat mindestens ein leeres Feld" +
																			@"|jp|インデックス({1})のデバイスは少なくとも1つの空のフィールドを持っています。");
			Add(enumTLO.label_shadowlist_error_empty_longtag_unique_id,		@"Long tag shouldn't be empty if Device ID/Ext. Device Code is empty on index ({1})" +
																			@"|de|Long-Tag sollte nicht leer sein, wenn Device ID / Ext. Device Code leer ist. Index ({1})" +
																			@"|jp|もしインデックス({1})のデバイスＩＤ／拡張デバイスコードが空ならば、ロングタグは空であってはなりません。");
			Add(enumTLO.label_shadowlist_error_duplicate_longtag,			@"Long tag '{0}' on index ({1}) is used more than once and Device ID/Ext. Device Code is empty" +
																			@"|de|Das Long-Tag '{0}' auf Index ({1}) wird mehrmals verwendet und Device ID / Ext. Device Code ist leer" +
																			@"|jp|インデックス({1})の、ロングタグ'{0}' は一度以上使用され、デバイスＩＤ／拡張デバイスコードは空です。");
			Add(enumTLO.label_shadowlist_error_no_parent,					@"Device on index ({1}) has no parent device" +
																			@"|de|Gerät auf Index ({1}) hat keine übergeordnete Einheit" +
																			@"|jp|インデックス({1})のデバイスは親デバイスを持っていません。");
			// The text states the allowed IO card range of 1 to 250, so an entry with card 0 or
			// 251 gets this error.
			Add(enumTLO.label_shadowlist_error_iocard_zero,					@"Device on index ({1}) has not IO-Card between 1..250" +
																			@"|de|Gerät auf Index ({1}) hat keine IO-Karte zwischen 1..250" +
																			@"|jp|インデックス({1})のデバイスは 1..250間のIOカードを持っていません。");


			// online diagnosis
			Add(enumTLO.root_menu_online_diagnosis_print,	@"Diagnostics" +
															@"|de|Diagnose" +
															@"|jp|診断");

			// overview
			////// word 0 / general gateway message
			Add(enumTLO.menu_diag_wireless_overview,	@"Overview" +
														@"|de|Überblick" +
														@"|jp|概観");
			// These are the labels of the wireless overview figures: uptime, live and unreachable
			// motes, alarms and network statistics.
			Add(enumTLO.var_uptime,						@"Uptime" +
														@"|de|Betriebszeit" +
														@"|jp|アップタイム");
			Add(enumTLO.var_num_live_motes,				@"Number of Live Motes" +
														@"|de|Anzahl der Live-Motes" +
														@"|jp|Live Motes の数");
			Add(enumTLO.var_num_unreachable_motes,		@"Number of unreachable Motes" +
														@"|de|Anzahl der unerreichbaren Motes" +
														@"|jp|到達不可能なMotes の数");
			Add(enumTLO.var_num_allarms,				@"Number of Alarms" +
														@"|de|Anzahl der Alarme" +
														@"|jp|アラーム数");
			Add(enumTLO.var_network_statistic,			@"Network Statistics" +
														@"|de|Netzwerkstatistik" +
														@"|jp|ネットワーク統計");

			// details
			Add(enumTLO.menu_diag_wireless_detail,@"Details" +
												  @"|jp|詳細");
			// The Unique ID label has only English and Japanese parts.
			Add(enumTLO.var_device_longaddress_hex,@"Unique ID" +
												   @"|jp|固有ID");

			//HART
			////// overview
			Add(enumTLO.menu_diag_wired_communication_overview,@"Overview" +
																@"|de|Überblick" +
																@"|jp|概観");
			// This labels the HART part of the wired diagnosis. The four counters below count
			// messages between the host and the I/O system.
			Add(enumTLO.menu_diag_wired_communication_hart,	@"HART" +
																@"|jp|HART");
			Add(enumTLO.var_messages_received_through_host,	@"Messages received through HOST" +
																@"|de|Nachrichten vom HOST empfangen" +
																@"|jp|ホストを通して受信したメッセージ");
			Add(enumTLO.var_messages_returned_to_host,		@"Messages returned to HOST" +
																@"|de|Nachrichten an HOST zurückgeschickt" +
																@"|jp|ホストへと戻ったメッセージ");
			Add(enumTLO.var_number_of_requests_forwarded_to_io_system,	@"Number of Requests forwarded to IO System" +
																		@"|de|Anzahl der an das IO-System weitergeleiteten Anforderungen" +
																		@"|jp|IOシステムへと送られたリクエストの数");
			Add(enumTLO.var_number_of_responses_returned_from_io_system,	@"Number of responses returned from IO system" +
																			@"|de|Anzahl der vom IO-System zurückgegebenen Antworten" +
																			@"|jp|IOシステムから戻ってきたレスポンスの数");

			//method
			Add(enumTLO.en_device_specific_status_0_manager_fault,	@"Manager fault" +
																	@"|de|Managerfehler" +
																	@"|jp|マネージャー 不良",
																	1);
			// The values of device status byte 0 are single bits: 1, 2, 4, 8, 64 and 128. This
			// group has no entry for 16 or 32, so those bits have no label here.
			Add(enumTLO.en_device_specific_status_0_non_volatile_memory_defect,	@"Non-Volatile Memory Defect" +
																				@"|de|Nichtflüchtiger Speicher defekt" +
																				@"|jp|不揮発性メモリ 欠陥",
																				2);
			Add(enumTLO.en_device_specific_status_0_volatile_memory_defect,@"Volatile Memory Defect" +
																		   @"|de|Flüchtiger Speicher defekt" +
																		   @"|jp|揮発性メモリ 欠陥",
																		   4);
			Add(enumTLO.en_device_specific_status_0_ethernet_communication_fault,	@"Ethernet communication fault" +
																					@"|de|Ethernet-Kommunikationsfehler" +
																					@"|jp|イーサネット通信 不良",
																					8);
			Add(enumTLO.en_device_specific_status_0_electronic_defect,@"Electronic defect" +
																	  @"|de|Elektronik defekt" +
																	  @"|jp|電子欠陥",
																	  64);
			Add(enumTLO.en_device_specific_status_0_rs_485_communication_fault,	@"RS-485 communication fault" +
																				@"|de|RS-485 Kommunicationsfehler" +
																				@"|jp|RS-485通信不良",
																				128);
			// The device status byte 1 entries take the bits from 2 to 128. No entry in this group
			// has the value 1.
			Add(enumTLO.en_device_specific_status_1_block_transfer,				@"Block transfer" +
																					@"|de|Blocktransfer" +
																					@"|jp|ブロック転送",
																					2);
			Add(enumTLO.en_device_specific_status_1_delayed_answer,				@"Delayed answer" +
																					@"|de|Verzögerte Antwort" +
																					@"|jp|遅延応答",
																					4);
			Add(enumTLO.en_device_specific_status_1_self_test,					@"Self-test" +
																					@"|de|Selbsttest" +
																					@"|jp|セルフテスト",
																					8);
			Add(enumTLO.en_device_specific_status_1_temporary_join_mode,			@"Temporary Join Mode" +
																					@"|de|Temporärer Join-Modus" +
																					@"|jp|一時的な接続モード",
																					16);
			Add(enumTLO.en_device_specific_status_1_file_update,					@"List rebuild" +
																					@"|de|Liste neu aufbauen" +
																					@"|jp|リストの再構築",
																					32);
			Add(enumTLO.en_device_specific_status_1_network_manager_reset_ongoing,	@"Network Manager Reset ongoing" +
																					@"|de|Zurücksetzen des Netzwerkmanagers in Arbeit" +
																					@"|jp|ネットワークマネージャー  リセット 進行中",
																					64);
			Add(enumTLO.en_device_specific_status_1_start_up_phase,				@"Start-up phase" +
																					@"|de|Start-up-Phase" +
																					@"|jp|始動段階",
																					128);
			// Byte 2 has labels only for bits 1 and 4.
			Add(enumTLO.en_device_specific_status_2_instrument_list_changed,		@"Instrument List Changed" +
																					@"|de|Instrumentliste geändert" +
																					@"|jp|デバイスリストの変更",
																					1);
			Add(enumTLO.en_device_specific_status_2_active_device_list_changed,		@"Active Device List changed" +
																					@"|de|Liste der aktiven Geräte geändert" +
																					@"|jp|アクティブ デバイス リストの変更",
																					4);
			// Byte 3 has a label for every bit from 1 to 128. It is the only group in this
			// constructor that covers a whole byte.
			Add(enumTLO.en_device_specific_status_3_primary_variable_out_of_limits,	@"Primary Variable Out of Limits" +
																					@"|de|Primäre Variable außerhalb der Grenzwerte" +
																					@"|jp|限界外の主要変数",
																					1);
			Add(enumTLO.en_device_specific_status_3_non_primary_variable_out_of_limits,	@"Non-Primary Variable Out of Limits" +
																						@"|de|Ncht-primäre Variable außerhalb der Grenzwerte" +
																						@"|jp|限界外の非主要変数",
																						2);
			Add(enumTLO.en_device_specific_status_3_loop_current_saturated,			@"Loop Current Saturated" +
																					@"|de|Schleifenstrom gesättigt" +
																					@"|jp|ループ電流　飽和",
																					4);
			Add(enumTLO.en_device_specific_status_3_loop_current_fixed,				@"Loop Current Fixed" +
																					@"|de|Schleifenstrom fixiert" +
																					@"|jp|ループ電流　固定",
																					8);
			Add(enumTLO.en_device_specific_status_3_more_status_available,			@"More Status Available" +
																					@"|de|Weitere Statusinformationen verfügbar" +
																					@"|jp|より多くのステータスが利用可能です。",
																					16);
			Add(enumTLO.en_device_specific_status_3_cold_start,						@"Cold Start" +
																					@"|de|Kaltstart" +
																					@"|jp|コールドスタート",
																					32);
			Add(enumTLO.en_device_specific_status_3_configuration_changed,			@"Configuration Changed" +
																					@"|de|Konfiguration geändert" +
																					@"|jp|設定変更されています。",
																					64);
			Add(enumTLO.en_device_specific_status_3_device_malfunction,				@"Device malfunction" +
																					@"|de|Fehlfunktion des Gerätes" +
																					@"|jp|デバイス 機能不良",
																					128);
			// Byte 4 covers bits 1, 2 and 4.
			Add(enumTLO.en_device_specific_status_4_maintenance_required,			@"Maintenance Required" +
																					@"|de|Wartung erforderlich" +
																					@"|jp|保全必要",
																					1);
			Add(enumTLO.en_device_specific_status_4_device_variable_alert,			@"Device Variable Alert" +
																					@"|de|Eine der Gerätevariablen ist ungültig" +
																					@"|jp|デバイス変数 警告",
																					2);
			Add(enumTLO.en_device_specific_status_4_critical_power_failure,			@"Critical Power Failure" +
																					@"|de|Kritischer Stromausfall" +
																					@"|jp|深刻な電源による不良",
																					4);
			// In verbatim strings "" produces one quote, so the procedure names appear in double
			// quotes. Each group reuses bit values already used by other groups, which is allowed
			// because each entry has its own key.
			Add(enumTLO.en_device_specific_status_5_device_update_procedure,		@"""Configuration Changed bit reset"" procedure" +
																					@"|de|""Configuration Changed Bit Rücksetzen"" Prozedur" +
																					@"|jp|""設定変更のビット リセット"" プロシージャ",
																					2);
			Add(enumTLO.en_device_specific_status_5_sub_device_update_procedure,	@"""Sub-Device update"" procedure" +
																					@"|de|""Sub-Gerät aktualisieren"" Prozedur" +
																					@"|jp|""サブデバイス アップデート"" プロシージャ",
																					4);
			Add(enumTLO.en_device_specific_status_5_configuration_changed_bit_reset_procedure,	@"""Device update"" procedure" +
																								@"|de|""Gerät aktualisieren"" Prozedur" +
																								@"|jp|""デバイス アップデート"" プロシージャ",
																								8);

			// reset instrument list
			Add(enumTLO.method_reset_instrumentlist,@"Rebuild Instrument List" +
													@"|de|Instrumentliste neu erstellen" +
													@"|jp|デバイスリストの再構築");
			// The reform network method label belongs with the _cstrConfirmReformNetwork,
			// _cstrReformNetworkWaitCompletion and _cstrReformNetworkFinished texts.
			Add(enumTLO.method_reform_network,		@"Reform Network" +
													@"|de|Netzwerk neu erzeugen" +
													@"|jp|ネットワークの再構築");

			// These labels name the columns of the DTM-address and device-address tables that the
			// download buttons at the top of the constructor act on.
			Add(enumTLO.label_dtmaddress_dtmname, @"Device Type (DTM)" +
												  @"|de|Gerätetyp (DTM)" +
												  @"|jp|デバイス タイプ　(DTM）");
			Add(enumTLO.label_dtmaddress_longtag, @"Long Tag" +
												  @"|de|Long-Tag" +
												  @"|jp|ロングタグ");
			Add(enumTLO.label_deviceaddress_devicename, @"Device Type" +
														@"|de|Gerätetyp" +
														@"|jp|デバイス タイプ");
			Add(enumTLO.label_deviceaddress_longtag, @"Long Tag" +
													 @"|de|Long-Tag" +
													 @"|jp|ロングタグ");
			Add(enumTLO.label_deviceaddress_manufacturer, @"Manufacturer" +
														  @"|de|Hersteller" +
														  @"|jp|製造者");

			// csv labels
			Add(enumTLO.label_index, @"Index" +
									 @"|jp|インデックス");
			// These are general column labels. Their texts also appear under other keys, for
			// example Long Tag in label_dtmaddress_longtag.
			Add(enumTLO.label_iocard, @"IO-Card" +
									  @"|de|IO-Karte" +
									  @"|jp|ＩＯカード");
			Add(enumTLO.label_channel, @"Channel" +
									   @"|de|Kanal" +
									   @"|jp|チャネル");
			Add(enumTLO.label_device, @"Device Type" +
									  @"|de|Gerätetyp" +
									  @"|jp|デバイス タイプ");
			Add(enumTLO.label_longtag, @"Long Tag" +
									   @"|de|Long-Tag" +
									   @"|jp|ロングタグ");
			Add(enumTLO.label_manufacturer, @"Manufacturer" +
											@"|de|Hersteller" +
											@"|jp|製造者");
			// Com. Status and Dev. Status are short forms to keep the columns narrow. The German
			// parts spell the words out in full.
			Add(enumTLO.label_status, @"Com. Status" +
									  @"|de|Kommunikationsstatus" +
									  @"|jp|通信ステータス");
			Add(enumTLO.label_devicestatus, @"Dev. Status" +
											@"|de|Gerätestatus" +
											@"|jp|デバイスステータス");
			Add(enumTLO.label_modbus, @"Modbus Register" +
									  @"|jp|Modbus レジスタ");
			Add(enumTLO.label_deviceid, @"Device ID" +
										@"|jp|デバイスＩＤ");
			Add(enumTLO.label_devicetypeid, @"Extended Device Type Code" +
											@"|de|Erweiterter Gerätetype Kode" +
											@"|jp|拡張 デバイス タイプ コード");
			Add(enumTLO.label_uniqueid, @"Extended Unique Identifier" +
										@"|jp|拡張 一意的識別子");
			Add(enumTLO.label_subdeviceindex, @"Sub Device Index" +
											  @"|de|Sub-Geräte Index" +
											  @"|jp|サブデバイス インデックス");
			Add(enumTLO.label_cmdrevision, @"Universal Command Revision Level" +
										   @"|jp|ユニバーサルコマンド   リビジョン レベル");
			Add(enumTLO.label_delete, @"Delete" +
									  @"|de|Löschen" +
									  @"|jp|削除");
			Add(enumTLO.label_headline_description, @"Description" +
													@"|de|Beschreibung" +
													@"|jp|記述");
			// These are the column labels of the operating modes table. The key flash_device is
			// shown as Flush Cache.
			Add(enumTLO.label_operating_modes_column_routing_device, @"Routing Device" +
																	 @"|de|Routing-Gerät" +
																	 @"|jp|ルーティング デバイス");
			Add(enumTLO.label_operating_modes_column_fast_pipe, @"Fast Pipe" +
																@"|jp|高速パイプ");
			Add(enumTLO.label_operating_modes_column_flash_device, @"Flush Cache" +
																   @"|de|Zwischenspeicher leeren" +
																   @"|jp|キャッシュのフラッシュ");
			Add(enumTLO.label_operating_modes_column_enforce_identification, @"Force Identification" +
																			 @"|de|Erzwinge Identitfizierung" +
																			 @"|jp|強制識別");
			Add(enumTLO.label_subdevicecommunicationstate, @"Communication Status" +
														   @"|de|Kommunikationsstatus" +
														   @"|jp|通信ステータス");

			// common labels
			Add(enumTLO.label_button_refresh,	@"Refresh" +
												@"|de|Aktualisiere" +
												@"|jp|更新");
			// These are common button labels. The same texts also appear under more specific keys
			// such as button_shadowlist_export.
			Add(enumTLO.label_button_export,	@"Export CSV" +
												@"|de|Exportiere CSV" +
												@"|jp|CSVのエクスポート");
			Add(enumTLO.label_button_import,	@"Import CSV" +
												@"|de|Importiere CSV" +
												@"|jp|CSVのインポート");
			Add(enumTLO.label_button_delete,	@"Delete" +
												@"|de|Löschen" +
												@"|jp|削除");
			Add(enumTLO.label_checkbox_treemode,@"Tree-View" +
												@"|de|Baumansicht" +
												@"|jp|ツリービュー");

			// The ten column names are in the same order in the English and the Japanese parts.
			// The first five are the same as in label_csv_header_topology.
			Add(enumTLO.label_csv_header_modbus_map,	@"Expanded Device Type Code,Device ID,IO-Card,Channel,Long Tag,ModBus Register,Register Type,Swap Option,Information Code,Mapping Code" +
														@"|jp|拡張デバイスタイプコード、デバイスID、IOカード、チャネル、ロングタグ、Modbus レジスタ、レジスタ タイプ、スワップオプション、インフォメーションコード、マッピングコード");
	
			// communication_status
			Add(enumTLO.label_communication_status_communication_failure,@"HART Communication Failure" +
																		 @"|de|HART Kommunikationsfehler" +
																		 @"|jp|HART 通信 不良",
																		 2);
			// These communication status values are single bits from 2 to 64, so one status value
			// can hold several of them. No entry here has the value 1.
			Add(enumTLO.label_communication_status_mote_operational,	@"Wireless Communication Failure" +
																		@"|de|Wireless Kommunikationsfehler" +
																		@"|jp|ワイヤレス通信 不良",
																		4);
			Add(enumTLO.label_communication_status_duplicated_wired_device,@"Duplicated Wired Device" +
																			@"|de|Dupliziertes drahtgebundenes Gerät" +
																			@"|jp|重複 有線デバイス",
																			8);
			Add(enumTLO.label_communication_status_duplicated_longtag,		@"Duplicated Long Tag" +
																			@"|de|Dupliziertes Long-Tag" +
																			@"|jp|重複 ロングタグ",
																			16);
			Add(enumTLO.label_communication_status_indetification_ongoing,	@"Identification Ongoing" +
																			@"|de|Identifikation laufend" +
																			@"|jp|識別 進行中",
																			32);
			Add(enumTLO.label_communication_status_join_key_change_pending,	@"Join Key Change Pending" +
																			@"|de|Netzwerkpasswortwechsel bevorstehend" +
																			@"|jp|接続キー変更の保留中です。",
																			64);

			// no communication refresh state
			Add(enumTLO.label_no_communication_tooltip,	@"There is no device communication at the moment. The displayed data is outdated." +
														@"|de|Momentan keine Gerätekommunikation. Die angezeigten Daten sind veraltet." +
														@"|jp|目下、デバイス通信はありません。 表示データは期限切れです。");

			// modbus mappings
			Add(enumTLO.label_register,					@"Register" +
														@"|jp|レジスタ");
			// These are the column labels of the Modbus mapping table. Some have only English and
			// Japanese parts.
			Add(enumTLO.label_endregister,				@"EndRegister" +
														@"|de|Endregister" +
														@"|jp|エンド レジスタ");
			Add(enumTLO.label_info_code,				@"Info Code" +
														@"|jp|インフォメーション コード");
			Add(enumTLO.label_mapping_code,				@"Mapping Code" +
														@"|de|Zuordnungskode" +
														@"|jp|マッピング コード");
			Add(enumTLO.label_value,					@"Value" +
														@"|de|Wert" +
														@"|jp|値");
			Add(enumTLO.label_swapoption,				@"Swap Option" +
														@"|jp|スワップ オプション");
			Add(enumTLO.label_info_error,				@"Info" +
														@"|jp|インフォメーション");
			Add(enumTLO.label_register_error,			@"Register" +
														@"|jp|レジスタ");

			// These are the labels of the generation form: register offset, start register and
			// generation order. They go with the _web_ModbusRegisterGeneration_* checks for empty
			// input.
			Add(enumTLO.label_offset,					@"Register offset:" +
														@"|de|Registerversatz:" +
														@"|jp|レジスタ オフセット：");
			Add(enumTLO.label_start,					@"Start register:" +
														@"|de|Startregister:" +
														@"|jp|開始レジスタ：");
			Add(enumTLO.label_order,					@"Generation order:" +
														@"|de|Generierungsreihenfolge:" +
														@"|jp|生成順序：");
			Add(enumTLO.label_flag,						@"Delete all Mapping." +
														@"|de|Lösche alle Zuordnungen." +
														@"|jp|全てのマッピングの削除");
			// This is the confirmation before all list entries are deleted.
			Add(enumTLO.label_delete_complete_list,		@"Delete all entries from the list?" +
														@"|de|Alle Listeneinträge löschen?" +
														@"|jp|リストから全てのエントリを削除しますか。");
			Add(enumTLO.label_btn_generate,				@"Generate" +
														@"|de|Generiere" +
														@"|jp|生成");
			Add(enumTLO.label_btn_generate_default,		@"Default settings" +
														@"|de|Standardeinstellungen" +
														@"|jp|デフォルト設定");
			Add(enumTLO.label_modbus_addresses,			@"Modbus Addresses" +
														@"|de|Modbus-Adressen" +
														@"|jp|Modbusアドレス");

			// subdevices 
			Add(enumTLO.var_device_analoguevalue_ascii,	@"Loop Current" +
														@"|de|Schleifenstrom" +
														@"|jp|ループ電流");
			// The short forms PV, SV, TV and QV are kept as they are in the English part.
			Add(enumTLO.var_device_pv_ascii,			@"PV" +
														@"|jp|主要変数");
			Add(enumTLO.var_device_sv_ascii,			@"SV" +
														@"|jp|2次変数");
			Add(enumTLO.var_device_tv_ascii,			@"TV" +
														@"|jp|3次変数");
			Add(enumTLO.var_device_qv_ascii,			@"QV" +
														@"|jp|4次変数");
			// The Age label goes with the PV value it is shown next to.
			Add(enumTLO.label_pv_age,					@"Age" +
														@"|de|Alter" +
														@"|jp|エイジ");

			// burstlist
			Add(enumTLO.label_burstcmd,		@"Burst Command" +
											@"|de|Burst-Kommando" +
											@"|jp|バーストコマンド");
			// This labels the number of packets in the burst list.
			Add(enumTLO.label_burstpackets,	@"Num. Packets" +
											@"|de|Anzahl Pakete" +
											@"|jp|パケット数");
			// The label_cmd_* suffix is the command number, and each text is that command's read
			// function, for example label_cmd_48 is Read Additional Device Status.
			Add(enumTLO.label_cmd_0,		@"Read Unique Identifier" +
											@"|de|Lese Unique Identifier" +
											@"|jp|一意的識別子の読み込み");
			Add(enumTLO.label_cmd_1,		@"Read Primary Variable" +
											@"|de|Lese Primärvariable" +
											@"|jp|主要変数の読み込み");
			Add(enumTLO.label_cmd_2,		@"Read Loop current and percentage of range" +
											@"|de|Lese Schleifenstrom und Prozentbereich" +
											@"|jp|ループ電流と％範囲の読み込み");
			Add(enumTLO.label_cmd_3,		@"Read Dynamic Variables and Loop Current" +
											@"|de|Lese dynamische Variablen und Schleifenstrom" +
											@"|jp|動的変数とループ電流の読み込み");
			Add(enumTLO.label_cmd_7,		@"Read Loop Configuration" +
											@"|de|Lese Schleifenkonfiguration" +
											@"|jp|ループ設定の読み込み");
			Add(enumTLO.label_cmd_8,		@"Read Dynamic Variable Classifications" +
											@"|de|Lese klassifizierungen der dynamische Variablen" +
											@"|jp|動的変数分類の読み込み");
			Add(enumTLO.label_cmd_9,		@"Read Device Variables with Status" +
											@"|de|Lese Gerätevariablen mit Status" +
											@"|jp|ステータスのあるデバイス変数の読み込み");
			Add(enumTLO.label_cmd_33,		@"Read Device Variables" +
											@"|de|Lese Gerätevariablen" +
											@"|jp|デバイス変数の読み込み");
			Add(enumTLO.label_cmd_48,		@"Read Additional Device Status" +
											@"|de|Lese zusätzlichen Gerätestatus" +
											@"|jp|追加デバイスステータスの読み込み");
			// Here the value equals the number in the label: Dev. Spec.(170) stores 170, and the
			// range runs without a gap up to 219. The labels have no language segments.
			Add(enumTLO.en_unit_code_device_specific_170, @"Dev. Spec.(170)", 170);
			Add(enumTLO.en_unit_code_device_specific_171, @"Dev. Spec.(171)", 171);
			Add(enumTLO.en_unit_code_device_specific_172, @"Dev. Spec.(172)", 172);
			Add(enumTLO.en_unit_code_device_specific_173, @"Dev. Spec.(173)", 173);
			Add(enumTLO.en_unit_code_device_specific_174, @"Dev. Spec.(174)", 174);
			Add(enumTLO.en_unit_code_device_specific_175, @"Dev. Spec.(175)", 175);
			Add(enumTLO.en_unit_code_device_specific_176, @"Dev. Spec.(176)", 176);
			Add(enumTLO.en_unit_code_device_specific_177, @"Dev. Spec.(177)", 177);
			Add(enumTLO.en_unit_code_device_specific_178, @"Dev. Spec.(178)", 178);
			Add(enumTLO.en_unit_code_device_specific_179, @"Dev. Spec.(179)", 179);
			Add(enumTLO.en_unit_code_device_specific_180, @"Dev. Spec.(180)", 180);
			Add(enumTLO.en_unit_code_device_specific_181, @"Dev. Spec.(181)", 181);
			Add(enumTLO.en_unit_code_device_specific_182, @"Dev. Spec.(182)", 182);
			Add(enumTLO.en_unit_code_device_specific_183, @"Dev. Spec.(183)", 183);
			Add(enumTLO.en_unit_code_device_specific_184, @"Dev. Spec.(184)", 184);
			Add(enumTLO.en_unit_code_device_specific_185, @"Dev. Spec.(185)", 185);
			Add(enumTLO.en_unit_code_device_specific_186, @"Dev. Spec.(186)", 186);
			Add(enumTLO.en_unit_code_device_specific_187, @"Dev. Spec.(187)", 187);
			Add(enumTLO.en_unit_code_device_specific_188, @"Dev. Spec.(188)", 188);
			Add(enumTLO.en_unit_code_device_specific_189, @"Dev. Spec.(189)", 189);
			Add(enumTLO.en_unit_code_device_specific_190, @"Dev. Spec.(190)", 190);
			Add(enumTLO.en_unit_code_device_specific_191, @"Dev. Spec.(191)", 191);
			Add(enumTLO.en_unit_code_device_specific_192, @"Dev. Spec.(192)", 192);
			Add(enumTLO.en_unit_code_device_specific_193, @"Dev. Spec.(193)", 193);
			Add(enumTLO.en_unit_code_device_specific_194, @"Dev. Spec.(194)", 194);
			Add(enumTLO.en_unit_code_device_specific_195, @"Dev. Spec.(195)", 195);
			Add(enumTLO.en_unit_code_device_specific_196, @"Dev. Spec.(196)", 196);
			Add(enumTLO.en_unit_code_device_specific_197, @"Dev. Spec.(197)", 197);
			Add(enumTLO.en_unit_code_device_specific_198, @"Dev. Spec.(198)", 198);
			Add(enumTLO.en_unit_code_device_specific_199, @"Dev. Spec.(199)", 199);
			Add(enumTLO.en_unit_code_device_specific_200, @"Dev. Spec.(200)", 200);
			Add(enumTLO.en_unit_code_device_specific_201, @"Dev. Spec.(201)", 201);
			Add(enumTLO.en_unit_code_device_specific_202, @"Dev. Spec.(202)", 202);
			Add(enumTLO.en_unit_code_device_specific_203, @"Dev. Spec.(203)", 203);
			Add(enumTLO.en_unit_code_device_specific_204, @"Dev. Spec.(204)", 204);
			Add(enumTLO.en_unit_code_device_specific_205, @"Dev. Spec.(205)", 205);
			Add(enumTLO.en_unit_code_device_specific_206, @"Dev. Spec.(206)", 206);
			Add(enumTLO.en_unit_code_device_specific_207, @"Dev. Spec.(207)", 207);
			Add(enumTLO.en_unit_code_device_specific_208, @"Dev. Spec.(208)", 208);
			Add(enumTLO.en_unit_code_device_specific_209, @"Dev. Spec.(209)", 209);
			Add(enumTLO.en_unit_code_device_specific_210, @"Dev. Spec.(210)", 210);
			Add(enumTLO.en_unit_code_device_specific_211, @"Dev. Spec.(211)", 211);
			Add(enumTLO.en_unit_code_device_specific_212, @"Dev. Spec.(212)", 212);
			Add(enumTLO.en_unit_code_device_specific_213, @"Dev. Spec.(213)", 213);
			Add(enumTLO.en_unit_code_device_specific_214, @"Dev. Spec.(214)", 214);
			Add(enumTLO.en_unit_code_device_specific_215, @"Dev. Spec.(215)", 215);
			Add(enumTLO.en_unit_code_device_specific_216, @"Dev. Spec.(216)", 216);
			Add(enumTLO.en_unit_code_device_specific_217, @"Dev. Spec.(217)", 217);
			Add(enumTLO.en_unit_code_device_specific_218, @"Dev. Spec.(218)", 218);
			Add(enumTLO.en_unit_code_device_specific_219, @"Dev. Spec.(219)", 219);

			// The manufacturer-specific codes 240 to 249 follow the same rule: the value equals
			// the number in the label.
			Add(enumTLO.en_unit_code_manufacturer_specific_240, @"Man. Spec.(240)", 240);
			Add(enumTLO.en_unit_code_manufacturer_specific_241, @"Man. Spec.(241)", 241);
			Add(enumTLO.en_unit_code_manufacturer_specific_242, @"Man. Spec.(242)", 242);
			Add(enumTLO.en_unit_code_manufacturer_specific_243, @"Man. Spec.(243)", 243);
			Add(enumTLO.en_unit_code_manufacturer_specific_244, @"Man. Spec.(244)", 244);
			Add(enumTLO.en_unit_code_manufacturer_specific_245, @"Man. Spec.(245)", 245);
			Add(enumTLO.en_unit_code_manufacturer_specific_246, @"Man. Spec.(246)", 246);
			Add(enumTLO.en_unit_code_manufacturer_specific_247, @"Man. Spec.(247)", 247);
			Add(enumTLO.en_unit_code_manufacturer_specific_248, @"Man. Spec.(248)", 248);
			Add(enumTLO.en_unit_code_manufacturer_specific_249, @"Man. Spec.(249)", 249);

			// The unit labels have no language segments. dBm is registered under two keys, once
			// for the general unit code and once for the valvabex unit code.
			Add(enumTLO.label_unit_code_ms,		@"ms");
			Add(enumTLO.label_unit_code_db,		@"dBm");
			Add(enumTLO.label_unit_code_valvabex_ah,	@"Ah");
			Add(enumTLO.label_unit_code_valvabex_db,	@"dBm");

			//function names
			Add(enumTLO.label_function_shadow_list,   @"Instrument List" +
																@"|de|Instrumentliste" +
																@"|jp|デバイス リスト");
			// ENP is registered with no language segments.
			Add(enumTLO.label_function_enp,@"ENP");
			//Observer Status
			Add(enumTLO.en_Observer_Status_IL_ready,@"",1); // do not translate
			// Both observer status entries have an empty label and differ only by their value, 1
			// and 0. The comment on the first of them marks the text as not to be translated.
			Add(enumTLO.en_Observer_Status_IL_datareceive,@"",0);

			// warnings and errors
			Add(enumTLO.label_warnings_same_value,@"Value is used more than once for this device." +
												  @"|de|Der Wert wird mehr als einmal für dieses Gerät verwendet." +
												  @"|jp|値は一回以上このデバイスに使われます。");
			// The text ends in a colon so that the repeated registers can be listed after it.
			Add(enumTLO.label_error_double_entries,@"Register is used more than once:" +
												   @"|de|Das Register wird mehrfach verwendet:" +
												   @"|jp|レジスタは一回以上使われます：");
			Add(enumTLO.label_error_incomplete_mapping,@"Map entry incomplete." +
													   @"|de|Zuordnungseintrag unvollständig." +
													   @"|jp|マップエントリーは不完全です。");
			Add(enumTLO.label_error_register_range,@"Registers out of range." +
												   @"|de|Register außerhalb des Bereichs." +
												   @"|jp|レジスタは範囲外にあります。");
			Add(enumTLO.msg_deleteentry_modbus,@"Delete selected entry from Modbus List?" +
											   @"|de|Ausgewählten Eintrag aus der Modbus-Liste löschen?" +
											   @"|jp|Modbus リストからの選択されたエントリを削除しますか。");
			Add(enumTLO.msg_deleteentry_generate_map,@"Delete selected entry from generate map?" +
													 @"|de|Ausgewählten Eintrag aus Generierliste löschen?" +
													 @"|jp|生成マップからの選択されたエントリを削除しますか。");
			// {0} is the number of dropped records and is the only placeholder, so the caller
			// passes that count as the first argument.
			Add(enumTLO.msg_number_dropped_records_in_import,@"The import contained {0} wrong records which were not imported!" +
															 @"|de|Der Import enthielt {0} falsche Datensätze, die nicht importiert wurden!" +
															 @"|jp|インポートは、 インポートされていない誤りのあるレコード{0}を含んでいました！");


			// enums
			////// information code
			Add(enumTLO.en_info_mapping_code_device_status,			@"Device Status" +
																	@"|de|Gerätestatus" +
																	@"|jp|デバイスステータス",
																	0);
			// The mapping information codes run without gaps from 0 to 35, in the order they are
			// added.
			Add(enumTLO.en_info_mapping_code_extended_device_status,@"Extended Device Status" +
																	@"|de|Erweiterter Gerätestatus" +
																	@"|jp|拡張 デバイスステータス",
																	1);
			Add(enumTLO.en_info_mapping_code_device_status_extended_device_status,@"Device Status & Extended Device Status" +
																				  @"|de|Gerätestatus & erweiterter Gerätestatus" +
																				  @"|jp|デバイスステータス＆拡張 デバイスステータス",
																				  2);
			Add(enumTLO.en_info_mapping_code_cmd48_all,	@"All CMD48 Device States" +
														@"|de|Alle CMD48-Gerätestati" +
														@"|jp|全てのCMD48  デバイスステータス",
														3);
			// Texts that end in a colon, such as CMD48 Device Status: and Device Variable:, leave
			// room for a selection number or name after them.
			Add(enumTLO.en_info_mapping_code_cmd48,		@"CMD48 Device Status:" +
														@"|de|CMD48-Gerätestatus" +
														@"|jp|CMD48 デバイス ステータス：",
														4);
			Add(enumTLO.en_info_mapping_code_Device_variables,	@"Device Variable:" +
																@"|de|Gerätevariable:" +
																@"|jp|デバイス変数：",
																5);
			Add(enumTLO.en_info_mapping_code_battery_life,	@"Battery life" +
															@"|de|Batterielebensdauer" +
															@"|jp|バッテリー寿命",
															6);
			Add(enumTLO.en_info_mapping_code_percent_range,	@"Percent Range" +
															@"|de|Prozentbereich" +
															@"|jp|％範囲",
															7);
			Add(enumTLO.en_info_mapping_code_loop_current,	@"Loop Current" +
															@"|de|Schleifenstrom" +
															@"|jp|ループ電流",
															8);
			// PV, SV, TV and QV take the values 9 to 12 in that order.
			Add(enumTLO.en_info_mapping_code_primary_variable,	@"PV" +
																@"|jp|主要変数",
																9);
			Add(enumTLO.en_info_mapping_code_secondary_variable,@"SV" +
																@"|jp|2次変数",
																10);
			Add(enumTLO.en_info_mapping_code_tertiary_variable,	@"TV" +
																@"|jp|3次変数",
																11);
			Add(enumTLO.en_info_mapping_code_quaternary_variable,@"QV" +
																 @"|jp|4次変数",
																 12);
			Add(enumTLO.en_info_mapping_code_slot_0,	@"Slot 0 Data Time Stamp" +
														@"|de|Steckplatz 0 Datenzeitstempel" +
														@"|jp|スロット0のデータ　タイムスタンプ",
														13);
			Add(enumTLO.en_info_mapping_code_modbus_status,		@"Modbus Status" +
																@"|de|Modbus-Status" +
																@"|jp|Modbus ステータス",
																14);
			// Discrete variables (15, 16) and coils (21, 22) both have least and most significant
			// byte entries with the same English text. They differ only in their values and in the
			// German wording.
			Add(enumTLO.en_info_mapping_code_discrete_variable_lsb,@"Least Significant Byte:" +
																   @"|de|Wenig signifikantes Byte:" +
																   @"|jp|下位バイト：",
																   15);
			Add(enumTLO.en_info_mapping_code_discrete_variable_msb,@"Most Significant Byte:" +
																   @"|de|Meist signifikantes Byte:" +
																   @"|jp|上位バイト：",
																   16);
			Add(enumTLO.en_info_mapping_code_reliability,@"Reliability" +
														 @"|de|Zuverlässigkeit" +
														 @"|jp|信頼性",
														 17);
			Add(enumTLO.en_info_mapping_code_stability,	@"Stability" +
														@"|de|Stabilität" +
														@"|jp|安定性",
														18);
			Add(enumTLO.en_info_mapping_code_latency,	@"Latency" +
														@"|de|Latenz" +
														@"|jp|レイテンシ",
														19);
			Add(enumTLO.en_info_mapping_code_lost_upstream_packets,	@"Lost Upstream Packets" +
																	@"|de|Verlorene Upstream-Pakete" +
																	@"|jp|失われたアップストリームのパケット",
																    20);
			// These are the same byte labels as the discrete variable pair above, but with the
			// values 21 and 22.
			Add(enumTLO.en_info_mapping_code_coils_lsb,	@"Least Significant Byte:" +
														@"|de|Niederweriges Byte:" +
														@"|jp|下位バイト：",
														21);
			Add(enumTLO.en_info_mapping_code_coils_msb,	@"Most Significant Byte:" +
														@"|de|Höherwertiges Byte:" +
														@"|jp|上位バイト：",
														22);
			Add(enumTLO.en_info_mapping_code_state_variable_input_register,@"State Variables:" +
																		   @"|de|Zustandsvariablen:" +
																		   @"|jp|状態変数:",
																		   23);
			Add(enumTLO.en_info_mapping_code_state_variable_holding_register,@"Output State Variable:" +
																			 @"|de|Ausgangszustandsvariable:" +
																			 @"|jp|アウトプット状態変数:",
																			 24);
			// The stale status entries (25 to 28) and the percentage age entries (29 to 32) each
			// cover PV, SV, TV and QV in that order. The CMD48 versions follow as 33 and 34.
			Add(enumTLO.en_info_mapping_code_pv_stale_status,	@"PV Stale Status" +
																@"|de|PV Alterungsstatus" +
																@"|jp|主要変数の古くなったステータス",
																25);
			Add(enumTLO.en_info_mapping_code_sv_stale_status,	@"SV Stale Status" +
																@"|de|SV Alterungsstatus" +
																@"|jp|2次変数の古くなったステータス",
																26);
			Add(enumTLO.en_info_mapping_code_tv_stale_status,	@"TV Stale Status" +
																@"|de|TV Alterungsstatus" +
																@"|jp|3次変数の古くなったステータス",
																27);
			Add(enumTLO.en_info_mapping_code_qv_stale_status,	@"QV Stale Status" +
																@"|de|QV Alterungsstatus" +
																@"|jp|4次変数の古くなったステータス",
																28);
			Add(enumTLO.en_info_mapping_code_pv_percentage_age,	@"PV Percentage Age" +
																@"|de|Prozentuales Alter PV" +
																@"|jp|主要変数のパーセント エイジ",
																29);
			Add(enumTLO.en_info_mapping_code_sv_percentage_age,	@"SV Percentage Age" +
																@"|de|Prozentuales Alter SV" +
																@"|jp|2次変数のパーセント エイジ",
																30);
			Add(enumTLO.en_info_mapping_code_tv_percentage_age,	@"TV Percentage Age" +
																@"|de|Prozentuales Alter TV" +
																@"|jp|3次変数のパーセント エイジ",
																31);
			Add(enumTLO.en_info_mapping_code_qv_percentage_age,	@"QV Percentage Age" +
																@"|de|Prozentuales Alter QV" +
																@"|jp|4次変数のパーセント エイジ",
																32);
			Add(enumTLO.en_info_mapping_code_cmd48_stale_status,@"CMD48 Stale Status" +
																@"|de|CMD48 Alterungsstatus" +
																@"|jp|CMD48 の古くなったステータス",
																33);
			Add(enumTLO.en_info_mapping_code_cmd48_percentage_age,@"CMD48 Percentage Age" +
																  @"|de|Prozentuales Alter CMD48" +
																  @"|jp|CMD48 のパーセント エイジ",
																  34);
			// This is the last mapping information code, with the value 35.
			Add(enumTLO.en_info_mapping_code_device_variable_status,@"Device Variable Status" +
																	@"|de|Gerätevariablenstatus" +
																	@"|jp|デバイス変数のステータス",
																	35);

			// sort order fieldbus mapping
			Add(enumTLO.en_index,@"Index" +
								 @"|jp|インデックス",
								 0);
			// The sort orders run from Index = 0 to IO card & channel (sub-device) = 4.
			Add(enumTLO.en_alphabetical,@"Alphabetical" +
										@"|de|Alphabetisch" +
										@"|jp|アルファベット順",
										1);
			Add(enumTLO.en_alphabetical_sub_device,	@"Alphabetical (sub-device)" +
													@"|de|Alphabetisch (Sub-Gerät)" +
													@"|jp|アルファベット順（サブデバイス）",
													2);
			Add(enumTLO.en_iocard_channel_index,	@"IO card & channel (index)" +
														@"|de|IO-Karte & Kanal (Index)" +
														@"|jp|IOカード＆チャネル（インデックス）",
														3);
			Add(enumTLO.en_iocard_channel_sub_device,	@"IO card & channel (sub-device)" +
														@"|de|IO-Karte & Kanal (Sub-Gerät)" +
														@"|jp|IOカード＆チャネル（サブデバイス）",
														4);

			//modbus - swap options
			Add(enumTLO.en_big_endian,		@"Big-endian" +
											@"|jp|ビッグ・エンディアン",
											0);
			// These endianness choices use 0 and 1. This differs from en_modbus_swap_0 and
			// en_modbus_swap_2, which use 0 and 2 for the same two names.
			Add(enumTLO.en_little_endian,	@"Little-endian" +
											@"|jp|リトル・エンディアン",
											1);


			// function labels
			#region messages fieldbus frame works
			Add(enumTLO.label_fw_connect_to_device_failed,	@"Connection to device couldn't be established" +
															@"|de|Verbindung zum Gerät konnte nicht hergestellt werden" +
															@"|jp|デバイスへの接続を確立することができませんでした。");
			// These messages are for errors in connection and transactions.
			Add(enumTLO.label_fw_invalid_transaction,			@"Invalid transaction" +
																@"|de|Ungültige Transaktion" +
																@"|jp|無効なトランザクション");
			// {0} is the expected id and {1} the id that was read. The Japanese part names the
			// read value first but keeps the indexes, so the same two arguments fill all three
			// languages.
			Add(enumTLO.label_fw_invalid_manufacturer,			@"Invalid Manufacturer Id: DTM expects={0}, read={1}" +
																@"|de|Ungültige Hersteller-ID: DTM erwartet = {0}, gelesen = {1}" +
																@"|jp|無効な製造者ID: 読み込まれたものは={1}ですが、DTM が予期するものは={0}です。");
			Add(enumTLO.label_fw_invalid_device_type_id,		@"Invalid DeviceType Id: DTM expects={0}, read={1}" +
																@"|de|Ungültige DeviceType-ID: DTM erwartet = {0}, gelesen = {1}" +
																@"|jp|無効なデバイスタイプID: 読み込まれたものは={1}ですが、DTM が予期するものは={0}です。");
			Add(enumTLO.label_fw_invalid_device_revision_id,	@"Invalid DeviceRevision Id: DTM expects={0}, read={1}" +
																@"|de|Ungültige DeviceRevision-ID: DTM erwartet = {0}, gelesen = {1}" +
																@"|jp|無効なデバイスリヴィジョンID: 読み込まれたものは={1}ですが、DTM が予期するものは={0}です。");
			// This is the opening half of a bracketed message.
			// label_fw_invalid_command_response_post supplies the closing parenthesis, so the
			// detail is placed between the two lookups.
			Add(enumTLO.label_fw_invalid_command_response_pre,	@"Invalid command response (" +
																@"|de|Ungültige Kommandoantwort (" +
																@"|jp|無効なコマンドレスポンス (");
			// The closing parenthesis has no language segments, so one text serves every language.
			Add(enumTLO.label_fw_invalid_command_response_post,	@")");
			// This is a regular literal so that \n\n gives a blank line before the word Reason.
			// The entry itself holds only the word Reason and a colon, so the actual reason has to
			// come after it.
			Add(enumTLO.label_fw_connect_to_device_failed_reason,"Connection to device couldn't be established\n\nReason:" +
																 "|de|Verbindung zum Gerät konnte nicht hergestellt werden\n\nGrund:" +
																 "|jp|デバイスへの接続を確立することができませんでした。\n\n理由:");
			// This pairs with label_fw_communication_error_post in the same way as the invalid
			// command response pair.
			Add(enumTLO.label_fw_communication_error_pre,		@"Communication error (" +
																@"|de|Kommunikationsfehler (" +
																@"|jp|通信エラー (");
			// The closing part has an English and a German segment but no Japanese one.
			Add(enumTLO.label_fw_communication_error_post,		@")" +
																@"|de|)");
			// These messages report a missing request or response and a wrong request or response
			// length.
			Add(enumTLO.label_fw_no_data_request,				@"No data request" +
																@"|de|Keine Datenanforderung" +
																@"|jp|データが無いリクエスト");
			Add(enumTLO.label_fw_no_data_response,				@"No data response" +
																@"|de|Keine Datenantwort" +
																@"|jp|データが無いレスポンス");
			Add(enumTLO.label_fw_invalid_request_length,		@"Invalid request length" +
																@"|de|Ungültige Anforderungslänge" +
																@"|jp|無効なリクエストの長さ");
			Add(enumTLO.label_fw_invalid_response_length,		@"Invalid response length" +
																@"|de|Ungültige Antwortlänge" +
																@"|jp|無効なレスポンスの長さ");
			#endregion messages fieldbus frame works

			// This labels a single item in a printed list.
			Add(enumTLO.label_fw_print_list_item_menu,@"Item" +
													  @"|jp|アイテム");

			// topology x/y/z coordinates, units code and range on csv file import
			Add(enumTLO.label_fw_topology_coordinate_x,@"X-Coordinate" +
														@"|de|X-Koordinate" +
														@"|jp|ｘ座標");
			// The English coordinate texts match the X-, Y- and Z-Coordinate columns of
			// label_csv_header_topology. Units Code and Range below match their columns the same
			// way.
			Add(enumTLO.label_fw_topology_coordinate_y,@"Y-Coordinate" +
														@"|de|Y-Koordinate" +
														@"|jp|ｙ座標");
			Add(enumTLO.label_fw_topology_coordinate_z,@"Z-Coordinate" +
														@"|de|Z-Koordinate" +
														@"|jp|ｚ座標");
			Add(enumTLO.label_fw_topology_units_code,@"Units Code" +
													 @"|de|Einheitenkode" +
													 @"|jp|ユニットコード");
			Add(enumTLO.label_fw_topology_range,@"Range" +
												@"|de|Bereich" +
												@"|jp|範囲");

			// auto refresh
			Add(enumTLO.var_auto_refresh_flags,@"Auto Refresh" +
											   @"|de|Automatische Aktualisierung" +
											   @"|jp|自動更新");
			// Active is the single value 1 for the auto-refresh flags.
			Add(enumTLO.en_auto_refresh_enable,@"Active" +
											   @"|de|Aktiv" +
											   @"|jp|アクティブ",
											   1);
			Add(enumTLO.var_auto_refresh_cycle_time,@"Auto Refresh cycle time" +
													@"|de|Zykluszeit automatische Aktualisierung" +
													@"|jp|自動更新サイクルタイム");
			// The cycle values are positions, not times: 30 sec is 0 and 10 min is 4. This differs
			// from the temporary join periods, whose values grow with the duration.
			Add(enumTLO.en_auto_refresh_30sec,@"30 sec" +
											  @"|jp|30秒",
											  0);
			Add(enumTLO.en_auto_refresh_1min,@"1 min" +
											 @"|jp|1分",
											 1);
			Add(enumTLO.en_auto_refresh_2min,@"2 min" +
											 @"|jp|2分",
											 2);
			Add(enumTLO.en_auto_refresh_5min,@"5 min" +
											 @"|jp|5分",
											 3);
			Add(enumTLO.en_auto_refresh_10min,@"10 min" +
											  @"|jp|10分",
									 		  4);
			// Both keys take their text from the constant _web_root_menu_autoRefresh, so a change
			// to that constant changes both entries as well as the web menu.
			Add(enumTLO.label_function_auto_refresh, _web_root_menu_autoRefresh);
			Add(enumTLO.root_menu_auto_refresh, _web_root_menu_autoRefresh);

			// The labels shared with the I/O module driver (identification, root menus, units...).
			CLabelCommon.AddLabels(this);
		}

		/// <summary>
		/// This overload stores a help text next to the label, and GetHelpLabel returns it. The Add
		/// calls shown here use only the other two overloads.
		/// </summary>
		internal void Add(enumTLO etlo, string slabel, string shelp)
		{
			// Hashtable.Add throws ArgumentException when the key already exists. An enumTLO can
			// therefore only be registered once, and adding it again stops the constructor.
			_hLabels.Add(etlo,new CLabelItem(etlo,slabel,shelp));
		}

		/// <summary>
		/// This overload stores string.Empty as the help text. For these entries GetHelpLabel
		/// returns an empty string, not the #key# placeholder, which is only used for keys that are
		/// missing from the table.
		/// </summary>
		internal void Add(enumTLO etlo, string slabel)
		{
			_hLabels.Add(etlo,new CLabelItem(etlo,slabel,string.Empty));
		}

		/// <summary>
		/// This overload keeps the int with the entry for GetValue. It passes no help text, so what
		/// GetHelpLabel returns for such entries depends on the CLabelItem constructor that takes
		/// an int.
		/// </summary>
		internal void Add(enumTLO etlo, string slabel, int iEnumValue)
		{
			_hLabels.Add(etlo,new CLabelItem(etlo,slabel,iEnumValue));
		}

		/// <summary>
		/// This lookup returns the multilingual label as CLabelItem.Label gives it. For a key that
		/// is not in the table it returns a placeholder instead of throwing an exception.
		/// </summary>
		internal string GetLabel(enumTLO tlo)
		{
			string sRet = "";

			// The enum key is boxed for Hashtable. Boxed enums compare by type and value, so the
			// same member that was used in Add finds its entry again.
			if(_hLabels.ContainsKey(tlo))
			{
				// Eintrag holen
				CLabelItem clb = _hLabels[tlo] as CLabelItem;
				// return label
				sRet = clb.Label;				
			}
			else
			{
				// Joining strings calls ToString on the enum, so a missing enumTLO.label_refresh
				// becomes "#label_refresh#". A value with no named member appears as its number,
				// for example "#9999#". The hash marks make a missing label easy to see on screen.
				sRet = "#" + tlo + "#";
			}
			return sRet;
		}

		/// <summary>
		/// This lookup has the same structure as GetLabel but returns the help text of the entry. A
		/// missing key also gives the "#name#" placeholder, so callers cannot tell a missing help
		/// text from a missing key by checking for empty.
		/// </summary>
		internal string GetHelpLabel(enumTLO tlo)
		{
			string sRet = "";

			// The Add overloads here store only CLabelItem objects, so the as-cast gives the
			// stored item.
			if(_hLabels.ContainsKey(tlo))
			{
				// Eintrag holen
				CLabelItem clb = _hLabels[tlo] as CLabelItem;
				// return label
				sRet = clb.Help;				
			}
			else
			{
				sRet = "#" + tlo + "#";
			}
			return sRet;
		}

		/// <summary>
		/// This lookup returns the numeric value of the entry. A key that is not in the table gives
		/// Int32.MinValue, which is -2147483648.
		/// </summary>
		internal int GetValue(enumTLO tlo)
		{
			int iRet = 0;

			// Entries added without an int value still pass this check. Their result is whatever
			// CLabelItem.Value holds for them, not Int32.MinValue.
			if(_hLabels.ContainsKey(tlo))
			{
				// Eintrag holen
				CLabelItem clb = _hLabels[tlo] as CLabelItem;
				// return value
				iRet = clb.Value;				
			}
			else
			{
				// None of the values passed to Add in this constructor are negative, so
				// Int32.MinValue can only mean that the key was not in the table, at least for the
				// entries added here.
				iRet = Int32.MinValue;
			}
			return iRet;
		}


		/// <summary>
		/// These explicit ILabelTable members can only be reached through an ILabelTable reference.
		/// Code that holds a CLabel calls the enumTLO overloads directly. Each one unboxes the Enum
		/// to enumTLO and passes it to the matching internal method.
		/// </summary>
		string ILabelTable.GetLabel(Enum tlo)
		{
			// A null argument fails the unboxing cast with NullReferenceException before any
			// lookup is made.
			return GetLabel((enumTLO)tlo);
		}

		string ILabelTable.GetHelpLabel(Enum tlo)
		{
			// The cast and forwarding work the same way as in ILabelTable.GetLabel, so the help
			// lookup and its "#name#" placeholder behave as in GetHelpLabel.
			return GetHelpLabel((enumTLO)tlo);
		}

		int ILabelTable.GetValue(Enum tlo)
		{
			// The value is forwarded unchanged, including Int32.MinValue for a key that is not in
			// the table, so callers through the interface test for the same marker.
			return GetValue((enumTLO)tlo);
		}
	}
}
