/*
 * Keeps the message texts of the partial class CLabel as compile-time string constants. Each one
 * packs an English text and its translations into one string split by '|'. After the untagged
 * English segment come tag and text pairs for de, fr, es, it and jp, so a full entry has eleven
 * segments. Some texts hold composite-format placeholders such as {0} for counts, codes or data.
 * Many others end in a colon so that a detail can follow. The constants cover transfers, trim and
 * linearization prompts, scans, resets, FTP, firmware update, and burst and event setup, with
 * internal response-code texts in the final region.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Reflection;
using DeviceDriverAccess;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    public partial class CLabel
    {
        /// <summary>
        /// Splitting this value on '|' yields eleven pieces. Index 0 is the English "Upload", then
        /// tag and text alternate: index 1 is "de" and index 2 its text, up to index 9 "jp" and
        /// index 10 its text. Every translated entry below keeps this alternation. Adding a
        /// language means adding both a tag segment and a text segment; otherwise every later tag
        /// and text swap places.
        /// </summary>
        public const string _cstrProgressUpload = "Upload|de|Upload|fr|Téléchargement amont|es|Carga de datos en línea|it|Upload|jp|アップロード";
        /// <summary>
        /// The de segment ends with four U+00A0 no-break spaces, so it is twelve characters long
        /// rather than eight. string.Trim removes them, since .NET counts U+00A0 as white space,
        /// but a plain comparison with "Download" does not match.
        /// </summary>
        public const string _cstrProgressDownload = "Download|de|Download\u00A0\u00A0\u00A0\u00A0|fr|Téléchargement aval|es|Descarga de datos en línea|it|Download|jp|ダウンロード";
        /// <summary>
        /// As a public const, this and every other public text here is copied into each assembly
        /// compiled against it. An edited wording therefore shows up in such an assembly only after
        /// that assembly is rebuilt. This entry is the failure counterpart of the upload progress
        /// title.
        /// </summary>
        public const string _cstrUploadFailed = "Upload failed!|de|Upload fehlgeschlagen!|fr|Echec du téléchargement amont|es|¡Carga fallida!|it|Upload non riuscito!|jp|アップロードが失敗しました！";
        /// <summary>
        /// Failure counterpart of the download progress title. Like the upload entry it has no
        /// placeholder, so it reads complete with no value added.
        /// </summary>
        public const string _cstrDownloadFailed = "Download failed!|de|Download fehlgeschlagen!|fr|Echec du téléchargement aval|es|¡Descarga fallida!|it|Download non riuscito!|jp|ダウンロードが失敗しました！";
        /// <summary>
        /// Every segment ends in a colon and there is no placeholder, so the count of failed
        /// commands can only come after the text. The next entry instead puts its counts inside the
        /// sentence through placeholders.
        /// </summary>
        public const string _cstrDownloadCommandsFailed = "Download failed! Number of failed commands:|de|Download fehlgeschlagen! Anzahl fehlgeschlagene Befehle:|fr|Echec du téléchargement aval ! Nombre de commandes échouées :|es|Ha fallado la descargaNúmero de comandos que han fallado:|it|Download non riuscito! Numero di comandi non riusciti:|jp|ダウンロードが失敗しました！ 失敗したコマンドの数：";
        /// <summary>
        /// All six segments hold {0} for commands with an error and {1} for commands with a
        /// warning. Passing 3 and 1 to string.Format turns the English part into "Download failed!
        /// Number of commands with error: 3. Number of commands with warning: 1." and fills every
        /// other segment the same way. With fewer than two arguments, string.Format throws a
        /// FormatException.
        /// </summary>
        public const string _cstrDownloadCommandsWarningAndFailed = "Download failed! Number of commands with error: {0}. Number of commands with warning: {1}.|de|Download fehlgeschlagen! Anzahl Befehle mit Fehler: {0}. Anzahl Befehle mit Warnung: {1}.|fr|Echec du téléchargement aval ! Nombre de commandes avec erreur : {0}. Nombre de commandes avec avertissement : {1}.|es|Ha fallado la descargaNúmero de comandos con error: {0}. Número de comandos con aviso: {1}.|it|Download non riuscito! Numero di comandi con errore: {0}. Numero di comandi con avviso: {1}.|jp|ダウンロードが失敗しました！ エラーのあるコマンドの数： {0} 警告のあるコマンドの数： {1}";
        /// <summary>
        /// Only {0} appears: the count of commands with a warning after a download that succeeded.
        /// Formatting with 2 gives "Download succeeded! Number of commands warning 2."
        /// string.Format ignores extra arguments, so a call that passes two counts still works
        /// here.
        /// </summary>
        public const string _cstrDownloadCommandsWarning = "Download succeeded! Number of commands warning {0}.|de|Download erfolgreich! Anzahl Befehle mit Warnung: {0}.|fr|Téléchargement aval réussi ! Nombre de commandes avec avertissement : {0}.|es|Descarga satisfactoria Número de comandos aviso: {0}.|it|Download riuscito! Numero di comandi con avviso: {0}.|jp|ダウンロードが成功しました！ 警告のあるコマンドの数：{0}";
        /// <summary>
        /// By the English wording there are six placeholders: {0} command, {1} response code, {2}
        /// device status, {3} sent data, {4} received data and {5} description. Each language
        /// segment contains all six indexes, so string.Format needs at least six arguments.
        /// Placeholders are picked by index, so a translation may place them in any order without
        /// changing the call. Literal braces would have to be doubled as {{ and }} to keep the
        /// format valid.
        /// </summary>
        public const string _cstrCommunicationFailMessage = "Command {0}, responds with code {1}. Device status {2}. Sent data {3}. Received data {4}. Description: {5}|de|Kommando {0}. Antwortcode {1}. Gerätestatus {2}. Gesendete Daten {3}. Empfangene Daten {4}. Beschreibung: {5}|fr|Commande {0}, rapport du code réponse {1}. Etat de l'appareil {2}. Données envoyées {3}. Données reçues {4}. Description: {5}|es|Comando {0}, informa del codigo de respuesta {1}. Estado del dispositivo {2}. Datos enviados {3}. Datos recibidos {4}. Descripción: {5}|it|Comando {0}. Codici di risposta {1}. Stato dell’apparecchio {2}. Dati inviati {3}, dati ricevuti {4}. Descrizione: {5}|jp|コマンド（{0}）が失敗しました。 レスポンド コード {1}、デバイスステータス {2}、リクエスト データ（{3}）、リプライ データ（{4}）、 記述（{5}）。";
        /// <summary>
        /// Refusal text for a method called before the device is joined. The de and it segments
        /// phrase the precondition as connecting the device to the network.
        /// </summary>
        public const string _cstrJoinFirst = "Execution of this method at the moment not allowed. Join Device first.|de|Die Verwendung dieser Methode ist derzeit nicht zulässig. Verbinden Sie das Gerät zuerst mit dem Netzwerk.|fr|L'exécution de cette méthode n'est pas autorisée à ce stade. D'abord joindre l'appareil.|es|En estos momento no es posible ejecutar este método. Antes es necesario conectarse al equipo.|it|Al momento l'uso di questo metodo non è consentito. Il dispositivo deve essere prima collegato alla rete.|jp|目下のこのメソッドの実行は許されていません。 最初にデバイスに接続してください。";

        /// <summary>
        /// Stand-alone prompt with no placeholder. The wording asks the user to confirm the battery
        /// replacement rather than to enter a value.
        /// </summary>
        public const string _cstrConfirmBatteryReplaced = "Confirm battery was replaced|de|Bitte bestätigen Sie den Batteriewechsel.|fr|Confirmer le remplacement de la pile|es|Confirmar la sustitución de la batería|it|Confermare che la batteria è stata sostituita|jp|バッテリーが交換されたことを確認してください。";

        /// <summary>
        /// Lead-in that ends in a colon in each segment except jp, which ends in a full stop. The
        /// wording refers to the last error, which is expected after it. _cstrAbortingMethod
        /// carries the same sentence for methods in general rather than trim methods.
        /// </summary>
        public const string _cstrAbortOnCommError = "Aborting trim method due to last error:|de|Abgleichmethode wurde aufgrund des letzten Fehlers abgebrochen:|fr|Interrompre la méthode de réglage en raison de la dernière erreur :|es|Cancelando el método de ajuste debido al último error:|it|Metodo di regolazione annullato a causa dell'ultimo errore:|jp|最後のエラーが原因でトリムメソッドを中断します。";
        /// <summary>
        /// Paired with _cstrLoopReturnAutomatic by wording: this one warns ahead of the procedure
        /// and the other closes it. Both should keep matching terms in each language.
        /// </summary>
        public const string _cstrLoopRemoveAutomatic = "Loop should be removed from automatic control.|de|Der Messkreis sollte aus der automatischen Steuerung entfernt werden.|fr|La boucle devrait être supprimée de la régulation automatique.|es|El lazo se debe sacar del control automático.|it|Il circuito di misura dovrebbe essere rimosso dal controllo automatico.|jp|ループは自動制御から外されるべきです。";
        /// <summary>
        /// Closing notice of the loop pair. Like its partner it holds no placeholder, so it names
        /// no loop or device.
        /// </summary>
        public const string _cstrLoopReturnAutomatic = "Loop may be returned to automatic control|de|Der Messkreis kann wieder in die automatische Steuerung aufgenommen werden.|fr|La boucle peut être réintégrée dans la régulation automatique|es|El lazo debería volver al control automático|it|Il circuito di misura può tornare al controllo automatico|jp|ループは自動制御へと再び戻るかもしれません。";
        /// <summary>
        /// Zero step of a trim, naming 4 mA. The jp segment ends with two U+3000 ideographic
        /// spaces, which are part of the value and which string.Trim removes.
        /// </summary>
        public const string _cstrTrimZeroSetDevice = "Set field device output to 4 mA|de|Setzen Sie den Ausgang des Feldgerätes auf 4 mA.|fr|Régler la sortie de l'appareil de terrain à 4 mA|es|Establecer la salida del equipo de campo a 4 mA|it|Imposta l'uscita del dispositivo su 4 mA|jp|フィールド デバイス出力を4mA に設定してください。\u3000\u3000";
        /// <summary>
        /// Question that follows the 4 mA instruction, asking whether the device now simulates that
        /// current. It has no placeholder, so the current value is fixed in the text of every
        /// language.
        /// </summary>
        public const string _cstrTrimZeroSetQuest = "Is field device set to simulate 4 mA?|de|Ist das Feldgerät dafür eingerichtet, 4 mA zu simulieren?|fr|L'appareil de terrain est-il configuré pour simuler 4 mA ?|es|¿El equipo de campo tiene configurada una corriente de simulación de 4 mA?|it|L'uscita del dispositivo è impostata su 4 mA?|jp|フィールド デバイスは4mA をシミュレートするよう設定されていますか。";
        /// <summary>
        /// Gain counterpart of the zero instruction, naming 20 mA. Both 4 mA and 20 mA are written
        /// into each segment, so changing a trim point means editing all six segments of both the
        /// instruction and its question.
        /// </summary>
        public const string _cstrTrimGainSetDevice = "Set field device output to 20 mA|de|Setzen Sie den Ausgang des Feldgerätes auf 20 mA.|fr|Régler la sortie de l'appareil de terrain à 20 mA|es|Establecer la salida del equipo de campo a 20 mA|it|Imposta l'uscita del dispositivo su 20 mA|jp|フィールド デバイス出力を20 mAに設定してください。";
        /// <summary>
        /// Gain question that matches the 20 mA instruction. It is kept separate from the zero
        /// question because the current is spelled out in the text rather than passed in.
        /// </summary>
        public const string _cstrTrimGainSetQuest = "Is field device set to simulate 20 mA?|de|Ist das Feldgerät dafür eingerichtet, 20 mA zu simulieren?|fr|L'appareil de terrain est-il configuré pour simuler 20 mA ?|es|¿El equipo de campo tiene configurada una corriente de simulación de 20 mA?|it|L'uscita del dispositivo è impostata su 20 mA?|jp|フィールド デバイスは20mAをシュミレートするよう設定されていますか。";
        /// <summary>
        /// Final success text of a trim. It has no placeholder, so no trim result value appears in
        /// it.
        /// </summary>
        public const string _cstrTrimSuccess = "Trim succeeded|de|Abgleich erfolgreich|fr|Réglage réussi|es|Se han efectuado algunos ajustes|it|Regolazione eseguita con successo|jp|トリムが成功しました。";

        /// <summary>
        /// Question asked before reading the linearization table. Its write counterpart is
        /// _cstrLinTabWriteStart, and each direction also has a progress title without a question
        /// mark.
        /// </summary>
        public const string _cstrLinTabReadStart = "Read linearization table from device now?|de|Soll die Linearisierungstabelle jetzt aus dem Gerät ausgelesen werden?|fr|Lire la table de linéarisation depuis l'appareil maintenant ?|es|¿Leer la tabla de linearización del equipo en este momento?|it|Richiamare adesso la tabella di linearizzazione dal dispositivo?|jp|今、デバイスからリニアライゼーション テーブルを読み込みたいですか。";
        /// <summary>
        /// Progress title for the read. The es segment ends with a trailing space, which is part of
        /// the value.
        /// </summary>
        public const string _cstrLinTabReadProgress = "Read linearization table from device|de|Linearisierungstabelle aus dem Gerät auslesen|fr|Lire la table de linéarisation depuis l'appareil|es|Leer la tabla de linearización del equipo |it|Richiama tabella di linearizzazione dal dispositivo|jp|デバイスからのリニアライゼーション テーブルの読み込み";
        /// <summary>
        /// Write counterpart of the read question, with the same yes or no form.
        /// </summary>
        public const string _cstrLinTabWriteStart = "Write linearization table to device now?|de|Soll die Linearisierungstabelle jetzt zum Gerät geschrieben werden?|fr|Ecrire la table de linéarisation dans l'appareil maintenant ?|es|¿Escribir la tabla de linearización en el equipo en este momento?|it|Scrivere adesso la tabella di linearizzazione nel dispositivo?|jp|今、デバイスへリニアライゼーション テーブルを書き込みたいですか。";
        /// <summary>
        /// Write progress title. As with the read title, the es segment ends with a space.
        /// </summary>
        public const string _cstrLinTabWriteProgress = "Write linearization table to device|de|Linearisierungstabelle zum Gerät schreiben|fr|Ecrire la table de linéarisation dans l'appareil|es|Escribir la tabla de linearización en el equipo |it|Scrivi tabella di linearizzazione nel dispositivo|jp|デバイスへのリニアライゼーション テーブルの書き込み";

        /// <summary>
        /// Short lead-in ending in a colon in every segment, for communication error text that
        /// comes after it. The lowercase _cstrAddCommError further down is a separate entry with
        /// leading spaces in several segments.
        /// </summary>
        public const string _cstrCommError = "Communication error:|de|Kommunikationsfehler:|fr|Erreur de communication :|es|Error en la comunicación:|it|Errore di comunicazione:|jp|通信エラー：";
        /// <summary>
        /// Success notice for a simulation command. It has no placeholder, so the text does not say
        /// which simulation ran.
        /// </summary>
        public const string _cstrExecuteSimulationcmd = "Simulation command executed successfully.|de|Der Simulationsbefehl wurde erfolgreich ausgeführt.|fr|Commande de simulation exécutée avec succès.|es|El comando de simulación se ha ejecutado con éxito.|it|Comando di simulazione eseguito con successo.|jp|シミュレーション コマンドが成功裏に実行されました。";
        /// <summary>
        /// Notice that the self-test has only been started. The wording sends the user to the
        /// status flags, so the test result itself is not part of this text.
        /// </summary>
        public const string _cstrSelfTestStarted = "Self-test started. See status flags for result.|de|Der Selbsttest wurde gestartet. Das Ergebnis können Sie sich in der Statusanzeige ansehen.|fr|Auto-test démarré. Voir les drapeaux d'état pour le résultat.|es|Se ha iniciado una autocomprobación. Véase el resultado en los marcadores de estado.|it|L'autodiagnosi è stata avviata. Vedi risultato nell'indicazione di stato.|jp|セルフテストが始まりました。 結果を、ステータスフラグから見てください。";
        /// <summary>
        /// Notice that an active advertising request has been started. Like the self-test notice,
        /// it reports only the start.
        /// </summary>
        public const string _cstrActiveAdvertisingRequestStarted = "Active advertising request started.|de|Anforderung einer aktiven Verbindungsaufforderung wurde gestartet.|fr|Demande de publicité active démarrée.|es|Se ha iniciado una búsqueda de avisos activa.|it|Avviata richiesta per avviso di connessione attiva|jp|アクティブ通知要求が始まりました。";
        /// <summary>
        /// Question asked before the min/max temperature reset. _cstrResetTempMinMaxDone is the
        /// matching notice once the reset has run.
        /// </summary>
        public const string _cstrResetTempMinMaxQuery = "Execute min/max temperature reset?|de|Soll die Mindest-/Maximaltemperatur zurückgesetzt werden?|fr|Exécuter l'initialisation de la température min/max ?|es|¿Restablecer la temperatura máx./mín.?|it|Ripristinare la temperatura min/max?|jp|最小/ 最大温度リセットを実行しますか。";
        /// <summary>
        /// Completion notice of the min/max temperature reset. It has no placeholder, so no
        /// temperature values appear.
        /// </summary>
        public const string _cstrResetTempMinMaxDone = "Min/max temperature reset executed.|de|Mindest-/Maximaltemperatur wurde zurückgesetzt.|fr|Initialisation de la température min/max exécutée.|es|Temperatura máx./mín. restablecida.|it|È stata reimpostata la temperatura min/max.|jp|最小 / 最大温度リセットが実行されました。";

        #region WirelessHART DTM - Field Communicator Method Messages

        /// <summary>
        /// Refusal text for a locked device. It states only that the method cannot run now and
        /// carries no error code.
        /// </summary>
        public const string _cstrDeviceIsLocked = "Device is locked. Method execution not possible at the moment.|de|Gerät ist gesperrt. Die Verwendung dieser Methode ist derzeit nicht möglich.|fr|L'appareil est verrouillé. Exécution de la méthode impossible en ce moment.|es|Equipo bloqueado. En este momento, no es posible ejecutar este método.|it|Il dispositivo è bloccato. Al momento, l'uso di questo metodo non è consentito.|jp|デバイスはロックされています。 目下、メソッドの実行は不可能です。";
        /// <summary>
        /// Wait notice while the device list is read. The English, de, fr, es and it segments end
        /// with three dots, and jp with a single ellipsis character.
        /// </summary>
        public const string _cstrWaitDeviceListRead = "Wait until device list is read...|de|Bitte warten Sie, bis die Geräteliste gelesen wurde...|fr|Attendre que la liste d'appareils soit lue...|es|Espere hasta que se haya leído toda la lista de equipos...|it|Attendi la lettura dell'elenco dei dispositivi...|jp|デバイスリストが読みこまれるまでお待ちください…。";
        /// <summary>
        /// Lead-in ending in a colon, with the error text expected after it. jp uses a full-width
        /// colon, so a search for ':' finds no match in that segment.
        /// </summary>
        public const string _cstrFailedWithError = "Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|エラーにより失敗しました：";
        /// <summary>
        /// Each segment holds three sentences: write best values, not all devices are known,
        /// correct the values manually. _cstrWriteBestValuesForDevices keeps only the first
        /// instruction, without the note about unknown devices.
        /// </summary>
        public const string _cstrWriteBestValuesForKnownDevices = "Write best values for known devices. Not all devices are known. Correct the values manually.|de|Schreiben Sie die besten Werte für alle bekannten Geräte. Nicht alle Geräte sind bekannt. Korrigieren Sie die Werte manuell.|fr|Ecrire les meilleures valeurs pour les appareils connus. Tous les appareils ne sont pas connus. Corriger les valeurs manuellement.|es|Escribir los mejores valores para los equipos conocidos. No todos los equipos son conocidos. Corregir los valores manualmente.|it|Scrivi i valori migliori per i dispositivi conosciuti. Non si conoscono tutti i dispositivi. Correggere i valori manualmente.|jp|周知のデバイスのベスト値を書いてください。 すべてのデバイスが周知ではありません。 手動で値を訂正してください。";
        /// <summary>
        /// Short form of the best-values text, without the note about unknown devices.
        /// </summary>
        public const string _cstrWriteBestValuesForDevices = "Write best values for devices.|de|Schreiben Sie die besten Werte für die Geräte.|fr|Ecrire les meilleures valeurs pour les appareils.|es|Escribir los mejores valores para los equipos.|it|Scrivi i valori migliori per i dispositivi.|jp|デバイスへベスト値を書いてください。";
        /// <summary>
        /// Closing notice that the values are written. It includes no count of values.
        /// </summary>
        public const string _cstrAllValuesWritten = "All values written.|de|Alle Werte wurden geschrieben.|fr|Toutes les valeurs ont été écrites.|es|Ya están escritos todos los valores.|it|Tutti i valori sono stati scritti.|jp|すべての値は書き込まれました。";
        /// <summary>
        /// Starts with the same first sentence as _cstrMissingMinimumValues. This one asks for
        /// minimum values to be written, while the other states that they are missing.
        /// </summary>
        public const string _cstrWriteMinimumValues = "No device detected. Write minimum values.|de|Es wurde kein Gerät erkannt. Schreiben Sie die Mindestwerte.|fr|Aucun appareil détecté. Ecrire les valeurs minimum.|es|No se detecta ningún equipo. Escribir los valores mínimos.|it|Non è stato rilevato alcun dispositivo. Scrivere i valori minimi.|jp|デバイスが検出されませんでした。 最小値を書いてください。";
        /// <summary>
        /// Second variant of the no-device text. It reports missing minimum values instead of
        /// asking for them.
        /// </summary>
        public const string _cstrMissingMinimumValues = "No device detected. Missing minimum values.|de|Es wurde kein Gerät erkannt. Die Mindestwerte fehlen.|fr|Aucun appareil détecté. Valeurs minimum manquantes.|es|No se detecta ningún equipo. Faltan los valores mínimos.|it|Non è stato rilevato alcun dispositivo. Mancano i valori minimi.|jp|デバイスが検出されませんでした。 最小値が欠落しています。";
        /// <summary>
        /// Wait notice for the scan. The jp segment ends with an ellipsis and a full stop.
        /// </summary>
        public const string _cstrWaitScanCompleted = "Wait until scan is completed.|de|Bitte warten Sie, bis der Scan-Vorgang abgeschlossen ist.|fr|Attendre la fin du balayage.|es|Espere hasta que se haya completado el escaneado.|it|Attendere la fine della scansione.|jp|スキャンが完了されるまでお待ちください…。";
        /// <summary>
        /// First half of a sentence whose second half is _cstrQueryStartScanEnd, which begins with
        /// "seconds". A seconds value is expected between them, as in "The estimated time for the
        /// sub device scan is 40 seconds." The English segment has no trailing space, while de ends
        /// with one space and fr, es and it with two. Spacing around the value therefore differs by
        /// language.
        /// </summary>
        public const string _cstrQueryStartScan = "The estimated time for the sub device scan is|de|Die voraussichtlich Scanzeit der angeschlossenen Feldgeräte beträgt |fr|Le temps estimé pour le balayage des appareils secondaires est de  |es|El tiempo estimado para el escaneado de dispositivos de nivel inferior es  |it|Il tempo previsto per la scansione del dispositivo secondario è di  |jp|サブ デバイス スキャンにかかる推定時間は…";
        /// <summary>
        /// Second half of the scan question: it opens with the unit and ends by asking whether to
        /// start the scan now. Its segments must stay aligned tag by tag with _cstrQueryStartScan
        /// so that both halves come from the same language.
        /// </summary>
        public const string _cstrQueryStartScanEnd = "seconds. If the scan takes longer the DTM may get disconnected from the device. In this case reconnect manually. Do you want to start the scan now?|de|Sekunden. Wenn der Scan länger dauert kann die Verbindung zum Gerät unterbrochen werden. In diesem Fall ist ein manueller Verbindungsaufbau durchzuführen. Soll der Scan jetzt gestartet werden?|fr|secondes. Si le balayage dure plus longtemps, il se peut que le DTM soit déconnecté de l'appareil. Dans ce cas, reconnectez-le manuellement. Voulez-vous démarrer le balayage maintenant ?|es|segundos. Si el escaneado lleva más tiempo, podría desconectarse el DTM del dispositivo. En este caso, vuelva a conectar manualmente. ¿Desea iniciar el escaneado ahora?|it|secondi. Se il tempo di scansione è maggiore, il DTM si può scollegare dal dispositivo. In tal caso, ricollegare manualmente. Avviare la scansione adesso?|jp|数秒です。 もしスキャンがもっと長くかかるなら、DTMはデバイスから切断されるかもしれません。 この場合、手動で再接続してください。 あなたは今スキャンを始めることを望まれますか。";
        /// <summary>
        /// Question that ends with the word for error and a colon, with the error text expected
        /// after it. The de, fr, es and it segments add a space after the colon, English does not,
        /// and jp uses a full-width colon.
        /// </summary>
        public const string _cstrQueryComErrorAbort = "A communication error occured. Do you want to abort the method? Error:|de|Es hat sich ein Kommunikationsfehler ereignet. Möchten Sie die Methode abbrechen? Fehler: |fr|Une erreur de communication est survenue. Voulez-vous interrompre cette méthode ? Erreur : |es|Ha ocurrido un error de comunicación. ¿Desea cancelar el método? Error: |it|Si è verificato un errore di comunicazione. Annullare il metodo? Errore: |jp|通信エラーが 起こりしました。 あなたはこのメソッドを中断することを望まれますか。 エラー：";
        /// <summary>
        /// Closing notice of the sub device scan. It has no placeholder, so it gives no count of
        /// devices found.
        /// </summary>
        public const string _cstrScanCompleted = "Sub device scan finished.|de|Scannen des untergeordneten Gerätes ist abgeschlossen.|fr|Balayage des appareils secondaires terminé.|es|Escaneado de equipo de nivel inferior terminado.|it|Scansione del dispositivo secondario terminata.|jp|サブ デバイス スキャンが終わりました。";
        /// <summary>
        /// Confirmation asked before a device reset, warning that the connection will be lost. The
        /// de, fr, es, it and jp segments end with a trailing space.
        /// </summary>
        public const string _cstrConfirmReset = "Connection will be lost. Confirm device reset.|de|Die Verbindung wird unterbrochen. Bitte bestätigen Sie das Zurücksetzen des Gerätes. |fr|La connexion sera perdue. Confirmer la réinitialisation de l'appareil. |es|Se va a perder la conexión. Confirmar el reinicio del equipo. |it|La connessione si interromperà. Confermare il ripristino del dispositivo. |jp|接続は切れるでしょう。 デバイスのリセットを確認してください。 ";
        /// <summary>
        /// Progress notice while the reset runs. _cstrResetSucceeded ends with the same request to
        /// wait.
        /// </summary>
        public const string _cstrExecuteReset = "Execute reset. Please wait...|de|Führen Sie das Zurücksetzen durch. Bitte warten Sie einen Moment...|fr|Exécuter la réinitialisation. Veuillez patienter...|es|Reiniciar. Por favor, espere...|it|Eseguire il ripristino. Attendere...|jp|リセットを実行してください。 お待ちください・・・。";
        /// <summary>
        /// General form of the trim abort text. Segment endings differ: de, fr and es close with a
        /// colon, English and it with none, and jp with a full stop followed by two U+3000
        /// ideographic spaces.
        /// </summary>
        public const string _cstrAbortingMethod = "Aborting method due to last error|de|Methode wurde aufgrund des letzten Fehlers abgebrochen:|fr|Interrompre la méthode en raison de la dernière erreur :|es|Cancelando el método debido al último error:|it|Metodo annullato a causa dell'ultimo errore|jp|最後のエラーが原因で、メソッドを中断しました。\u3000\u3000";
        /// <summary>
        /// Success notice of the reset. It still asks the user to wait.
        /// </summary>
        public const string _cstrResetSucceeded = "Reset succeeded. Please wait...|de|Das Zurücksetzen wurde erfolgreich durchgeführt. Bitte warten Sie einen Moment...|fr|Réinitialisation réussie. Veuillez patienter...|es|Reinicio completado satisfactoriamente. Por favor, espere...|it|Ripristino riuscito. Attendere...|jp|リセットが成功しました。 お待ちください・・・。";
        /// <summary>
        /// Question asked before join values are written. By wording, _cstrJoinExecuted and
        /// _cstrNoActionTaken are its two outcomes.
        /// </summary>
        public const string _cstrWriteJoin = "Write join values to device?|de|Sollen die Verbindungswerte zum Gerät geschrieben werden?|fr|Ecrire les valeurs de jonction dans l'appareil ?|es|¿Escribir los valores de conexión en el equipo?|it|Scrivere i valori di connessione nel dispositivo?|jp|接続値をデバイスに書き込みますか。";
        /// <summary>
        /// Names no specific action, so its wording fits any declined step and not only the join
        /// question.
        /// </summary>
        public const string _cstrNoActionTaken = "No action taken|de|Es wurde keine Maßnahme ergriffen.|fr|Aucune action prise|es|No se ha llevado a cabo ninguna acción|it|Non è stata eseguita alcuna operazione|jp|処置が取られませんでした。";
        /// <summary>
        /// Outcome text after the join values were written to the device.
        /// </summary>
        public const string _cstrJoinExecuted = "Join values written to device.|de|Die Verbindungswerte wurden zum Gerät geschrieben.|fr|Valeurs de jonction écrites dans l'appareil.|es|Los valores de conexión se han escrito en el equipo.|it|I valori di connessione sono stati scritti nel dispositivo.|jp|接続値はデバイスに書き込まれました。";

        //FTPClientSocket managed code
        public const string _cstrenFtpOk = "FTP ok.|de|FTP ist in Ordnung.|fr|FTP ok.|es|FTP ok.|it|FTP ok.|jp|FTPは問題ありません 。";
        /// <summary>
        /// Lead-in ending in a colon, followed by the socket detail. The de, fr, es and it segments
        /// end with a space after the colon, English does not, and jp uses a full-width colon.
        /// </summary>
        public const string _cstrenFtpServerSocketConnectFailure = "Failed to connect socket to server:|de|Anschluss konnte nicht mit Server verbunden werden: |fr|Echec de connexion du socket au serveur : |es|La conexión de la conexión al servidor ha fallado: |it|Non è stato possibile collegare l'ingresso al server: |jp|ソケットをサーバーに接続し損ねました：";
        /// <summary>
        /// Same colon lead-in pattern. Here the es segment ends without the space that the de, fr
        /// and it segments carry.
        /// </summary>
        public const string _cstrenFtpServerSocketCloseFailure = "Failed to close socket:|de|Anschluss konnte nicht geschlossen werden: |fr|Echec de fermeture du socket : |es|Ha fallado el cierre de la conexión:|it|Impossibile chiudere l'ingresso: |jp|ソケットを閉じ損ねました：";
        /// <summary>
        /// General communication failure lead-in. The de, fr, es and it segments end with a space
        /// after the colon.
        /// </summary>
        public const string _cstrenFtpServerSocketFailure = "Failure during communication:|de|Ausfall während der Kommunikation: |fr|Echec durant la communication : |es|Se ha producido un fallo durante la comunicación: |it|Errore durante la comunicazione: |jp|通信間の失敗：";
        /// <summary>
        /// The English, fr and es segments name the data socket, while de and it read as a general
        /// communication error.
        /// </summary>
        public const string _cstrenFtpDataSocketFailure = "Failure during data socket communication:|de|Kommunikationsfehler: |fr|Echec durant la communication du socket de données : |es|Se ha producido un fallo durante la comunicación de datos de la conexión: |it|Errore durante la comunicazione: |jp|データ ソケット通信間の失敗：";
        /// <summary>
        /// Login failure lead-in. The detail from the login attempt is expected after the colon.
        /// </summary>
        public const string _cstrenFtpServerLoginFailure = "Failed to login to FTP server:|de|Login beim FTP-Server ist fehlgeschlagen: |fr|Echec de connexion au serveur FTP : |es|El acceso al servidor FTP ha fallado: |it|Accesso al server FTP non riuscito: |jp|ＦＴＰサーバーへのログインに失敗しました：";
        /// <summary>
        /// Lead-in whose wording expects the FTP server response that could not be parsed after the
        /// colon.
        /// </summary>
        public const string _cstrenFtpResponseParseError = "Failed to parse FTP server response:|de|Antwort des FTP-Servers konnte nicht geparst werden: |fr|Echec de l'analyse de la réponse du serveur FTP : |es|El análisis de la respuesta del servidor FTP ha fallado: |it|Impossibile analizzare la risposta del server FTP: |jp|ＦＴＰサーバー レスポンスのパースに失敗しました：";
        /// <summary>
        /// Lead-in for a failed FTP command. The command or its reply is expected after the colon.
        /// </summary>
        public const string _cstrenFtpServerFailure = "Failure of FTP command:|de|FTP-Befehl ist fehlgeschlagen: |fr|Echec de la commande FTP : |es|El comando FTP ha fallado: |it|Errore di comando FTP: |jp|FTP コマンドが失敗しました：";
        /// <summary>
        /// Even this state text ends with a colon, so a detail can follow it like the other FTP
        /// texts.
        /// </summary>
        public const string _cstrenFtpSocketClosed = "Socket was already closed:|de|Anschluss wurde bereits geschlossen: |fr|Le socket a déjà été fermé : |es|La conexión ya estaba cerrada: |it|L'ingresso è già stato chiuso: |jp|ソケットはすでに閉じられました：";
        /// <summary>
        /// Catch-all FTP lead-in. It ends with a colon so the unclassified error detail can follow.
        /// </summary>
        public const string _cstrenFtpUnknownError = "Unknown FTP error:|de|Unbekannter FTP-Fehler: |fr|Erreur FTP inconnue : |es|Error FTP desconocido: |it|Errore FTP sconosciuto: |jp|不明の FTP エラー：";

        //Update managed code
        public const string _cstrIntelHexFileParseError = "Intel hex data parse error in line:|de|Fehler im Firmware-Update: |fr|Erreur d'analyse des données hex. Intel dans la ligne : |es|Fallo de parseado en la actualización del firmware, en la línea: |it|Errore di aggiornamento firmware: |jp|ファームウェア アップデートの失敗：";
        /// <summary>
        /// Block count text that ends with a colon before the number of blocks found. The expected
        /// count is not part of the text.
        /// </summary>
        public const string _cstrIntelHexBlocksMismatch = "Number of blocks in update data wrong. Number of blocks found:|de|Falsche Blockanzahl in den Aktualisierungsdaten. Anzahl der gefundenen Blöcke: |fr|Nombre de blocs incorrect dans les données mises à jour. Nombre de blocs trouvés : |es|Número de bloques de datos actualizados erróneos. Número de bloques encontrados: |it|Numero di blocchi errato nei dati di aggiornamento. Numero di blocchi trovati: |jp|アップデート データのブロック数が間違っています。 見つかったブロックの数：";
        /// <summary>
        /// The English names the device not sending waiting for OK after the flash update. The de,
        /// es, it and jp segments only report an error during the firmware update.
        /// </summary>
        public const string _cstrNoWaitingOkReceived = "Device failed to sent waiting for OK after flash update.|de|Während des Firmware-Update ist ein Fehler aufgetreten.|fr|Echec de l'appareil lors de l'émission, attente de l'indication OK après flashage de la mise à jour.|es|Ha ocurrido un error durante la actualización del firmware.|it|Errore durante l'aggiornamento firmware.|jp|ファームウェア アップデート間に エラーがありました。";
        /// <summary>
        /// The fr, es and it segments speak of the adapter. The fr and es segments contain double
        /// quotes written as \" inside the C# literal.
        /// </summary>
        public const string _cstrUpdateNotRunning = "Device responded not with update running.|de|Die neue Firmware konnte nicht gestartet werden.|fr|L'adapteur répond \"La mise à jour n'a pas pu être réalisée\".|es|El adaptador responde que \"la actualización no se ha realizado\".|it|L'adattatore avvisa che non è possibile eseguire l'aggiornamento.|jp|新しいファームウェアは開始することができませんでした。";
        /// <summary>
        /// Success text stating that the device now runs the new firmware. It holds no version
        /// number.
        /// </summary>
        public const string _cstrUpdateSuccess = "Software update succeeded. Device runs now the new firmware.|de|Software-Aktualisierung wurde erfolgreich durchgeführt. Auf dem Gerät wird nun die neue Firmware ausgeführt.|fr|Mise à jour du logiciel réussie. L'appareil exécute à présent le nouveau firmware.|es|La actualización de software se ha completado satisfactoriamente. El equipo ejecuta ahora el nuevo firmware.|it|Aggiornamento del software eseguito con successo. Il dispositivo utilizza ora il nuovo firmware.|jp|ソフトウェアのアップデートが成功しました。 今デバイスには新しいファームウェアが走ります。";
        /// <summary>
        /// One text reports two facts together: the update failed and the old firmware was
        /// recovered.
        /// </summary>
        public const string _cstrUpdateFailed = "Software update failed. Old firmware was recovered.|de|Software-Aktualisierung ist fehlgeschlagen. Die alte Firmware wurde wiederhergestellt.|fr|Echec de la mise à jour du logiciel. L'ancien firmware a été restauré.|es|La actualización de software ha fallado. Se ha restituido el firmware anterior.|it|Aggiornamento del software non riuscito. È stato ripristinato il vecchio firmware.|jp|ソフトウェアのアップデートが失敗しました。 古いファームウェアがリカバリーされました。";
        /// <summary>
        /// Two sentences per segment: the input parameters are wrong, and the update data could not
        /// be loaded.
        /// </summary>
        public const string _cstrUpdateWrongParameters = "Wrong input parameters. Failed to load update data.|de|Falsche Eingabeparameter. Daten der Aktualisierung konnten nicht geladen werden.|fr|Paramètres d'entrée incorrects. Echec de chargement des données de mise à jour.|es|Parámetros de entrada incorrectos. Ha ocurrido un fallo al cargar los datos de actualización en línea.|it|Parametri inseriti errati. Non è stato possibile caricare i dati dell'aggiornamento firmware.|jp|誤りのあるインプットパラメータです。 アップデート データをロードし損ねました。";
        //Step Descriptions for Firmware update
        public const string _cstrUpdateFirmwareLoadFile = "Load firmware update file.|de|Laden Sie die Datei mit der Firmware-Aktualisierung.|fr|Charger le fichier de mise à jour du firmware.|es|Cargar el archivo de actualización del firmware.|it|Caricare i dati dell'aggiornamento firmware.|jp|ファームウェア アップデート ファイルをロードください。";
        /// <summary>
        /// Step text of the firmware update. Read in order with the steps around it, the wording
        /// forms a sequence: load file, reset ports, wait for the reset, transfer data, start the
        /// flash, activate, wait for activation.
        /// </summary>
        public const string _cstrUpdateFirmwareResetPorts = "Reset block transfer ports.|de|Setzen Sie die Ports für die Blockübertragung zurück.|fr|Réinitialiser les ports de transfert de bloc.|es|Reiniciar los puertos de transferencia por bloques.|it|Ripristinare le porte per il trasferimento dei blocchi.|jp|ブロック転送ポートをリセットしてください。";
        /// <summary>
        /// Wait step after the port reset. The fr segment speaks only of the reset and does not
        /// name the port.
        /// </summary>
        public const string _cstrUpdateFirmwareResetWaitRecover = "Wait until port reset completes in device.|de|Bitte warten Sie, bis das Zurücksetzen des Ports im Gerät vollständig durchgeführt wurde.|fr|Attendre la fin de la réinitialisation dans l'appareil.|es|Espere hasta que en el equipo se haya completado la reinicialización de los puertos.|it|Attendere che sia stato completato il ripristino della porta nel dispositivo.|jp|デバイスでポート リセットが完了するまでお待ちください。";
        /// <summary>
        /// Transfer step that moves the firmware data into the device.
        /// </summary>
        public const string _cstrUpdateFirmwareTransferDataBlock = "Transfer firmware data into device.|de|Übertragen Sie die Firmware-Daten in das Gerät.|fr|Transfert des données du firmware dans l'appareil.|es|Transferir datos de firmware al equipo.|it|Trasferire i dati firmware nel dispositivo.|jp|ファームウェアデータをデバイスへと転送してください。";
        /// <summary>
        /// Step that starts the flash in the device. The de segment speaks of starting the flash
        /// memory.
        /// </summary>
        public const string _cstrUpdateFirmwareTryUpdate = "Start firmware flash in device|de|Starten Sie den Firmware-Flash-Speicher im Gerät.|fr|Démarrer le flashage du firmware dans l'appareil|es|Empezar el traspaso de memoria flash del firmware al equipo|it|Avviare la memoria flash firmware nel dispositivo|jp|デバイスでファームウェア フラッシュを始動させてください。";
        /// <summary>
        /// Activation step. Its name shares the waiting-for-OK wording of _cstrNoWaitingOkReceived.
        /// </summary>
        public const string _cstrUpdateFirmwareWaitingForOk = "Activate firmware update.|de|Aktivieren Sie die Firmware-Aktualisierung.|fr|Activer la mise à jour du firmware.|es|Activar la actualización del firmware.|it|Attivare l'aggiornamento firmware.|jp|ファームウェア アップデートを起動してください。";
        /// <summary>
        /// Last step, waiting until activation completes.
        /// </summary>
        public const string _cstrUpdateFirmwarePercentWaitUpdateOk = "Wait for activation to complete.|de|Bitte warten Sie, bis die Aktivierung abgeschlossen ist.|fr|Attendre la fin de l'activation.|es|Espere hasta que se haya completado la activación.|it|Attendere che l'attivazione sia stata completata.|jp|起動が完了するのをお待ちください。";

        //Flasher DTM specific strings (Flasher DTM managed code)
        public const string _cstrFlashFileVersionTooLow = "Flash update file version is lower than device's firmware version.|de|Dateiversion des Firmware-Updates ist niedriger als Firmware-Version des Gerätes.|fr|La version du fichier de mise à jour flash est inférieure à la version du micrologiciel de l'appareil.|es|La versión del fichero de la actualización flash es inferior a la versión de firmare del dispositivo.|it|La versione del file di aggiornamento flash è inferiore a quella del firmware del dispositivo.|jp|ファームウェア アップデートファイルバージョンはデバイスのファームウェアバーションより低いです。";
        /// <summary>
        /// The firmware version could not be read from the device. Its file counterpart is
        /// _cstrFlashFileVersionNotFound, and neither text carries a version value.
        /// </summary>
        public const string _cstrFlashDeviceVersionNotFound = "Failed to read firmware version from device.|de|Firmware-Version konnte nicht aus Gerät ausgelesen werden.|fr|Echec de lecture de la version du micrologiciel à partir de l'appareil.|es|Ha fallado la lectura de la versión del firmware del dispositivo.|it|Impossibile leggere la versione firmware dal dispositivo.|jp|デバイスからファームウェアバーションを読み込み損ねました。";
        /// <summary>
        /// The firmware version could not be read from the update file. Like the device text, it
        /// holds no placeholder.
        /// </summary>
        public const string _cstrFlashFileVersionNotFound = "Failed to read firmware version from firmware update file.|de|Firmware-Version konnte nicht aus Firmware-Update-Datei ausgelesen werden.|fr|Echec de lecture de la version du micrologiciel à partir du fichier de mise à jour du micrologiciel.|es|Ha fallado la lectura de la versión del firmware del fichero de la actualización firmware.|it|Impossibile leggere la versione firmware dal file di aggiornamento firmware.|jp|ファームウェア アップデートファイルからファームウェアバーションを読み込み損ねました。";
        /// <summary>
        /// The device revision in the update file differs from the device's. No revision numbers
        /// are part of the text.
        /// </summary>
        public const string _cstrFlashFileVersionDevRevMismatch = "Device Revision of flash update file and device does not match.|de|Geräterevision der Firmware-Update-Datei und Gerät stimmen nicht überein.|fr|L'indice de révision de l'appareil du fichier de mise à jour flash et l'appareil ne correspondent pas.|es|La versión de revisión del dispositivo del fichero de la actualización flash y el dispositivo no coinciden.|it|Revisione del dispositivo del file di aggiornamento flash e del dispositivo non corrispondono.|jp|フラッシュ アップデートファイルのデバイス リビジョンとデバイスがマッチしません。";
        #endregion WirelessHART DTM - Field Communicator Method Messages

        //WirelessHART DTM managed code messages
        public const string _cstrDownloadFailRange = "Download not started because of an out of bounds value in parameter:|de|Download wurde nicht gestartet, da der Wert des folgenden Parameters außerhalb der zulässigen Grenzwerte liegt: |fr|Téléchargement aval non démarré en raison d'une valeur hors limites du paramètre : |es|La descarga no ha empezado por un valor de parámetro fuera de rango: |it|Download non attivato a causa dei valori fuori campo dei seguenti parametri: |jp|パラメーターの値は限界外なので、ダウンロードを始められませんでした：";
        /// <summary>
        /// Starts lowercase, so it reads as a fragment joined to other text. The de, fr, it and jp
        /// segments begin with a space while English and es do not, and only the it segment ends
        /// with a colon.
        /// </summary>
        public const string _cstrAddCommError = "communication error|de| Kommunikationsfehler|fr| erreur de communication|es|error en la comunicación|it| errore di comunicazione:|jp| 通信エラー";
        /// <summary>
        /// Fragment ending with a colon before the response code. Every segment except English
        /// starts with a space, and de, fr, es and it also end with one.
        /// </summary>
        public const string _cstrAddCommErrorResponseCode = "command replied with response code:|de| Befehl hat mit folgendem Antwortcode geantwortet: |fr| commande répondue avec code de réponse : |es| El comando ha respondido con un código de respuesta: |it| il comando ha risposto con il seguente codice: |jp| コマンドがレスポンス コードで答えました：";
        /// <summary>
        /// Although the name speaks of a failure, the text reads "Enable Burst:", with the failing
        /// detail expected after the colon.
        /// </summary>
        public const string _cstrSetBurst109Failed = "Enable Burst:|de|Burst aktivieren: |fr|Activer salves : |es|Activar Burst: |it|Attiva burst: |jp|バーストを有効にする：";
        /// <summary>
        /// Event counterpart of the burst lead-in, with the same colon ending.
        /// </summary>
        public const string _cstrSetEvent118Failed = "Enable Event:|de|Ereignis aktivieren: |fr|Activer événement : |es|Activar evento: |it|Attiva evento: |jp|イベントを有効にする：";
        /// <summary>
        /// The English and fr segments speak of a join key, while de, es, it and jp speak of a
        /// network password.
        /// </summary>
        public const string _cstrNoJoinKeySet = "No Join Key Set!|de|Es wurde kein Netzwerkpasswort festgelegt!|fr|Aucune clé de jonction configurée !|es|¡No se ha definido ninguna contraseña!|it|Non è stata impostata una password di rete!|jp|ネットワークパスワードが設定されませんでした。";
        /// <summary>
        /// Refusal text for methods that need a wireless connection to the adapter.
        /// </summary>
        public const string _cstrWirelessMethodOnly = "This Method is available if a wireless connection to the adapter is established only.|de|Diese Methode steht nur dann zur Verfügung, wenn eine drahtlose Verbindung zum Adapter hergestellt wurde.|fr|La méthode est disponible uniquement si une connexion sans fil est établie avec l'adaptateur.|es|Este método sólo está disponible si hay establecida una conexión inalámbrica con el adaptador.|it|Questo metodo è disponibile solo se è stata realizzata una connessione wireless con l'adattatore.|jp|アダプターへのワイヤレス通信が行われたときにのみ、このメソッドは可能です。";
        /// <summary>
        /// Notice before burst mode is enabled, warning that it can take about a minute. The de, es
        /// and it segments say a few minutes instead.
        /// </summary>
        public const string _cstrBurstEnableTakesTime = "Burst mode will be enabled, this process can take a minute.|de|Der Burst-Modus wird aktiviert; dieser Vorgang kann einige Minuten dauern.|fr|Le mode salves sera activé, ce processus peut durer une minute.|es|Se va a activar el Burst Mode, este proceso puede llevar unos minutos.|it|La modalità burst sarà attivata; questa procedura può richiedere qualche minuto.|jp|バーストモードは有効になるでしょう、このプロセスには１分を要することがあります。";
        /// <summary>
        /// Event counterpart of the burst notice, with the same difference in the de, es and it
        /// time wording.
        /// </summary>
        public const string _cstrEventEnableTakesTime = "Event mode will be enabled, this process can take a minute.|de|Der Ereignismodus wird aktiviert; dieser Vorgang kann einige Minuten dauern.|fr|Le mode événement sera activé, ce processus peut durer une minute.|es|Se va a activar el modo de eventos, este proceso puede llevar unos minutos.|it|La modalità di evento sarà attivata; questa procedura può richiedere qualche minuto.|jp|イベントモードは有効になるでしょう、このプロセスには１分を要することがあります。";
        /// <summary>
        /// Same meaning as the internal _csrc8NetworkIDChangePend. The two differ in capitalization
        /// and final punctuation, so they cannot be swapped where texts are compared.
        /// </summary>
        public const string _cstrNetworkIdChangePending = "Network ID change pending. New Network ID will be used next join.|de|Änderung der Netzwerk-ID steht an. Neue Netzwerk-ID wird beim nächsten Verbindungsaufbau verwendet.|fr|Changement d'ID de réseau en cours. La nouvelle ID de réseau sera utilisée à la prochaine jonction.|es|Cambio de ID de red pendiente. En la siguiente comunicación se va a utilizar el nuevo ID de red.|it|Modifica ID di rete in sospeso. Il nuovo ID di rete sarà utilizzato alla prossima connessione.|jp|ネットワークＩＤ変更の保留中です。 新しいネットワークＩＤは次の接続で使用されるでしょう。";

        // Burst Method (via Field Communicator) Messages
        public const string _cstrBurstEnableFailedRc9 = "Either the Adapter isn't joined to a network or the Burst period is too short!|de|Entweder besteht keine Verbindung vom Adapter zum Netzwerk, oder der Burst-Intervall ist zu kurz!|fr|L'adaptateur n'est pas joint à un réseau ou la période de salves est trop courte !|es|El adaptador no está conectado a una red o el periodo Burst es demasiado corto.|it|L'adattatore non è collegato alla rete o l'intervallo burst è troppo breve!|jp|アダプターがネットワークに接続されていないか、あるいはバースト期間が短かすぎるかのどちらかです！";
        /// <summary>
        /// Progress title while a simulation runs. _cstrExecuteSimulationcmd is the matching
        /// success text.
        /// </summary>
        public const string _cstrSimulationProgress = "Simulation executes|de|Simulation wird durchgeführt|fr|Simulation en cours d'exécution|es|Se está ejecutando una simulación|it|La simulazione è eseguita|jp|シミュレーションが実行中";
        /// <summary>
        /// Text for an invalid device index. It has no placeholder, so the rejected index is not
        /// shown.
        /// </summary>
        public const string _cstrBurstEnableFailedCmd102Rc9 = "The selected Device Index is not valid|de|Ausgewälter Geräteindex ist ungültig|fr|L´index de l´appareil sélectionné n´est pas valide|es|El index del aparato selectionado no es valido|it|L'indice del dispositivo selezionato non è valido|jp|選択されたデバイス インデックスは有効ではありません。";
        /// <summary>
        /// Two sentences per segment: the burst command write failed, and the connected HART field
        /// device must support this command. The fr segment wraps "burst" in escaped double quotes.
        /// </summary>
        public const string _cstrBurstCommandFailedCmd108Rc2 = "Writing the burst command failed. Be aware that connected HART field device supports this HART command.|de|Schreiben des Burst-Befehls fehlgeschlagen. Achten Sie darauf, dass das angeschlossene HART-Feldgerät diesen HART-Befehl unterstützt.|fr|Echec d'écriture de la commande \"burst\". Vérifier que l'appareil de terrain HART connecté supporte cette commande HART.|es|Ha fallado el comando burst. Tenga en cuenta que el equipo de campo HART conectado debe ser compatible con este comando HART.|it|Scrittura del comando burst non riuscita. Assicurarsi che il dispositivo da campo HART collegato supporti questo comando HART.|jp|バースト コマンドの書き込みに失敗しました。 接続されたHARTフィールド デバイスがこのHARTコマンドをサポートすることを知っていてください。";
        
        //Common Commands
        public const string _cstrUpdateTimeOutOfLimits = "Update times out of limits: Update times are adjusted to the nearest values automatically|de|Messzyklen liegen außerhalb der zulässigen Grenzwerte: Messzyklen werden automatisch an die nächsten Werte angepasst.|fr|Temps de mise à jour hors limites : les temps de mise à jour sont réglés automatiquement aux valeurs les plus proches|es|Tiempos de actualización excedidos: Los tiempos de actualización se ajustan automáticamente a los valores más próximos|it|Cicli di misura oltre le soglie consentite: cicli di misura regolati automaticamente sui valori successivi|jp|アップデート時間が限界外です：アップデート時間は自動的に最も近い値に調整されます。";
       
        //Burst Commands
        public const string _cstrBurstEnableFailedCmd104Rc3 = "The value for Trigger Level is too large: Insert valid Trigger Level value|de|Der Wert für den Triggerpegel ist zu hoch: Bitte geben Sie einen gültigen Wert für den Triggerpegel ein.|fr|La valeur du niveau de déclenchement est trop grande : introduire une valeur du niveau de déclenchement valable|es|El valor para la activación de nivel es demasiado grande: inserte un valor válido|it|Il valore del livello di trigger è troppo alto: Inserire un valore del livello di trigger valido|jp|トリガーレベル値は大きすぎです：有効なトリガーレベル価を入れてください。";
        /// <summary>
        /// Counterpart of the Rc3 text for a trigger level that is too small. Both ask for a valid
        /// value but state no limit.
        /// </summary>
        public const string _cstrBurstEnableFailedCmd104Rc4 = "The value for Trigger Level is too small: Insert valid Trigger Level value|de|Der Wert für den Triggerpegel ist zu niedrig: Bitte geben Sie einen gültigen Wert für den Triggerpegel ein.|fr|La valeur du niveau de déclenchement est trop petite : introduire une valeur du niveau de déclenchement valable|es|El valor para la activación de nivel es demasiado pequeño: inserte un valor válido|it|Il valore del livello di trigger è troppo piccolo: inserire un valore del livello di trigger valido|jp|トリガーレベル値が小さすぎです：有効なトリガーレベル価を入れてください。";
        /// <summary>
        /// Names device variable 0 as not specified. The jp segment has a U+3000 ideographic space
        /// before its last word.
        /// </summary>
        public const string _cstrBurstEnableFailedCmd104Rc6 = "Device Variable 0 not specified|de|Gerätevariable 0 nicht spezifiziert|fr|Variable d'appareil 0 non spécifiée|es|Variable 0 del equipo no especificada|it|Variabile 0 del dispositivo non specificata|jp|デバイス変数 0 \u3000特定されていません。";
        /// <summary>
        /// Two sentences per segment: the device variable class value is invalid, and a valid one
        /// should be selected.
        /// </summary>
        public const string _cstrBurstEnableFailedCmd104Rc11 = "The value for Device Variable Class is not valid. Select valid Device Variable Class value|de|Der Wert für die Klasse der Gerätevariablen ist ungültig. Bitte wählen Sie einen gültigen Wert für die Klasse der Gerätevariablen aus.|fr|La valeur pour la classe de variables d'appareil est incorrecte. Sélectionner une valeur correcte pour la classe de variables d'appareil|es|El valor para la clase de variables de equipo no es válido. Seleccione un valor de clase de variables de equipo válido |it|Il valore per la classe della variabile del dispositivo non è valido. Selezionare un valore valido per la classe della variabile del dispositivo|jp|デバイス変数クラスの値は有効ではありません。 有効なデバイス変数クラス値を選択してください。";
        /// <summary>
        /// Shares its subject with _csrc12InvalidUnitsCode and _csrc18InvalidUnitsCode but is a
        /// longer text that also asks for a valid selection.
        /// </summary>
        public const string _cstrBurstEnableFailedCmd104Rc12 = "The value for Unit Code is not valid. Select valid Unit Code value|de|Der Wert für den Einheitencode ist ungültig. Bitte wählen Sie einen gültigen Wert für den Einheitencode aus.|fr|La valeur pour le code d'unité n'est pas correcte. Sélectionner une valeur correcte pour le code d'unité|es|El valor del código de unidad no es válido. Seleccione un valor de código de unidad válido|it|Il valore per il codice dell'unità non è valido. Selezionare un valore valido per il codice dell'unità|jp|ユニットコードの値は有効ではありません。 有効なユニットコード値を選択してください。";

        //Device Management Commands
        public const string _csrc11CannotLockDevice = "Cannot Lock Device|de|Gerät kann nicht gesperrt werden.|fr|Impossible de verrouiller l'appareil|es|No es posible bloquear el equipo|it|Il dispositivo non può essere bloccato|jp|デバイスをロックすることができません。";

        /// <summary>
        /// The de, it and jp segments describe the restriction as read-only or missing write access
        /// rather than an observer role. The fr segment quotes the role with escaped double quotes.
        /// </summary>
        public const string _cstrNoMethodsForUserRoleObserver = "Users with authorization observer are not allowed to execute methods.|de|Benutzer, die nur über eine Leseberechtigung verfügen, dürfen keine Methoden ausführen.|fr|Les utilisateurs disposant d'une autorisation d'\"observateur\" ne sont pas autorisés à exécuter les méthodes.|es|Los usuarios con perfil de observador no están habilitados para ejecutar ningún método.|it|Gli utenti con accesso di lettura non possono eseguire alcun metodo.|jp|書き込みアクセス許可を持たないユーザーがメソッドを実行することは許されていません。";

        /// <summary>
        /// The de segment says the configured power supply mode does not match the current device
        /// hardware, and jp that it does not match the device. Both give more detail than the
        /// English.
        /// </summary>
        public const string _cstrPowerSupplyDownloadMatchFailed = "Downloaded Power Supply Mode match fails|de|Konfigurierter Energieversorgungsmodus stimmt nicht mit aktueller Gerätehardware überein|fr|Echec de correspondance mode d'alimentation téléchargé|es|No es correcta la coincidencia del modo de alimentación descargado|it|Corrispondenza della modalità di alimentazione scaricata non riuscita|jp|ダウンロードされた電力供給モードは、デバイスにマッチしません。";

        //Command Response Codes messages
        #region Command Response Codes
        //DRC-88 Command response status codes
        internal const string _csrc0Succ = "No command-specific errors|de|Keine befehlsspezifischen Fehler|fr|Pas d'erreurs spécifiques à la commande|es|No ha ocurrido ningún error específico de comando|it|Nessun errore specifico di comando|jp|コマンド固有のエラー\u3000無し";
        /// <summary>
        /// Response-code texts. The number after _csrc in each name is shared by several entries
        /// with different wording, so a text must be chosen by name. These are internal, so only
        /// code in the same assembly can use them.
        /// </summary>
        internal const string _csrc2InvSel = "Wrong index position / Invalid choice in index position|de|Falsche Indexposition / Ungültige Auswahl in der Indexposition|fr|Mauvaise position d'index / Choix incorrect dans la position d'index|es|Posición del índice incorrecta / Opción de la posición del índice no válida|it|Posizione dell'indice errata / Selezione della posizione dell'indice non valida|jp|誤インデックス ポジション / インデックス ポジションの無効な選択";
        /// <summary>
        /// Shorter wording that shares prefix 2 with the invalid-selection texts around it.
        /// </summary>
        internal const string _csrc2InvalidSelection = "Invalid selection|de|Ungültige Auswahl|fr|Sélection incorrecte|es|Selección no válida|it|Selezione non valida|jp|無効な選択";
        /// <summary>
        /// The de, es and it segments speak of the selected device address rather than the poll
        /// address.
        /// </summary>
        internal const string _csrc2InvalidPollAddressSelection = "Invalid poll address selection|de|Die ausgewählte Geräteadresse ist ungültig.|fr|Sélection incorrecte de l'adresse de scrutation|es|Selección de la dirección del equipo no válida|it|L'indirizzo del dispositivo selezionato non è valido|jp|無効なポールリングアドレス選択\u3000\u3000";
        /// <summary>
        /// Full-sentence form of the too-large text. _csrc3PassedParameterTooLarge is the short
        /// form.
        /// </summary>
        internal const string _csrc3TooLarge = "Sent value is higher than allowed maximum.|de|Der gesendete Wert ist höher als der zulässige Höchstwert.|fr|La valeur émise est supérieure au maximum autorisé.|es|El valor enviado es mayor que el máximo permitido.|it|Il valore trasmesso supera il massimo consentito.|jp|送信された値は、許容最大値より高いです。";
        /// <summary>
        /// Short form of the too-large text. The de, it and jp segments reduce it to "value too
        /// high".
        /// </summary>
        internal const string _csrc3PassedParameterTooLarge = "Passed parameter too large|de|Wert zu hoch|fr|Paramètre trop grand|es|El parámetro pasado es demasiado grande|it|Valore troppo alto|jp|値は大きすぎます。";
        /// <summary>
        /// Full-sentence form of the too-small text. _csrc4PassedParameterTooSmall is the short
        /// form.
        /// </summary>
        internal const string _csrc4TooSmall = "Sent value is lower than allowed minimum.|de|Der gesendete Wert ist niedriger als der zulässige Mindestwert.|fr|La valeur émise est inférieure au minimum autorisé.|es|El valor enviado es menor que el mínimo permitido.|it|Il valore trasmesso non raggiunge il minimo consentito.|jp|送信された値は、許容最小値より低いです。";
        /// <summary>
        /// Short form of the too-small text. The de, it and jp segments reduce it to "value too
        /// small".
        /// </summary>
        internal const string _csrc4PassedParameterTooSmall = "Passed parameter too small|de|Wert zu klein|fr|Paramètre trop petit|es|El parámetro pasado es demasiado pequeño|it|Valore troppo basso|jp|値は小さすぎます。";
        /// <summary>
        /// Reports that too few data bytes were received. It has no placeholder, so no byte count
        /// is shown.
        /// </summary>
        internal const string _csrc5TooFewData = "Too few data bytes received|de|Es wurden zu wenig Datenbytes empfangen.|fr|Trop petit nombre d'octets de données reçus|es|Se han sido recibido demasiado pocos bytes de datos|it|Sono stati ricevuti troppo pochi byte di dati|jp|少なすぎるデータ バイトが受け取られました。";
        /// <summary>
        /// Generic device-specific command error. It gives no detail of the device's own meaning.
        /// </summary>
        internal const string _csrc6DevSpec = "Device-specific command error|de|Gerätespezifischer Befehlsfehler|fr|Erreur de commande spécifique à l'appareil|es|Error de comando específico de equipo|it|Errore di comando specifico del dispositivo|jp|デバイス固有のコマンドエラー";
        internal const string _csrc6FirmWareInCompatible = "Firmware not compatible to identified Hardware.|jp|識別されているハードウェアとファームウェアとには互換性がありません。";
        /// <summary>
        /// Write protect text. It has no placeholder and names no parameter.
        /// </summary>
        internal const string _csrc7WriteProt = "In write protect mode|de|Im schreibgeschützten Modus|fr|En mode de protection en écriture|es|En modo de protección contra escritura|it|In modalità di protezione da scrittura|jp|書き込み禁止モードで";
        //response codes bit 0-5 (from WirelessHART specification)
        internal const string _csrc8Round = "Device has rounded the input data. Output data contains the rounded value.|de|Gerät hat die Eingabedaten gerundet.. Die Ausgabedaten enthalten den gerundeten Wert.|fr|L'appareil a arrondi les données d'entrée. Les données de sortie contiennent la valeur arrondie.|es|El equipo ha redondeado los datos de entrada. Los datos de salida indican los valores redondeados.|it|Il dispositivo ha arrotondato i dati in ingresso. I dati in uscita comprendono il valore arrotondato.|jp|デバイスがインプットデータを四捨五入しました。 アウトプット データは四捨五入された値を含んでいます。";
        /// <summary>
        /// Short form of the nearest-value text. _csrc8NearestPossibleValue adds a note that the
        /// upper or lower range was pushed.
        /// </summary>
        internal const string _csrc8SetNear = "Set to nearest possible value|de|Auf nächstmögl. Wert gesetzt|fr|Régler la valeur la plus proche possible|es|Establecer en el valor más próximo posible|it|Imposta sul valore più vicino consentito|jp|最も近くの可能値へのアサイン";
        /// <summary>
        /// Internal twin of _cstrNetworkIdChangePending, without its final period and with
        /// lowercase "network" in the second sentence.
        /// </summary>
        internal const string _csrc8NetworkIDChangePend = "Network ID change pending. New network ID will be used next join|de|Änderung der Netzwerk-ID steht an. Neue Netzwerk-ID wird beim nächsten Verbindungsaufbau verwendet.|fr|Changement d'ID de réseau en cours. La nouvelle ID de réseau sera utilisée à la prochaine jonction|es|Cambio de ID de red pendiente. En la siguiente comunicación se va a utilizar el nuevo ID de red|it|Modifica ID di rete in sospeso. Il nuovo ID di rete sarà utilizzato alla prossima connessione|jp|ネットワークＩＤ変更の保留中です。新しいネットワークＩＤは、次の接続で使用されます。";
        /// <summary>
        /// Shortest of the update texts under prefix 8. It has no placeholder.
        /// </summary>
        internal const string _csrc8UpdateFailure = "Update failure|de|Aktualisierung fehlgeschlagen.|fr|Echec de la mise à jour|es|Fallo de actualización|it|Errore di aggiornamento|jp|アップデート失敗";
        /// <summary>
        /// States that the device family status bit was not set. It has no placeholder, so no bit
        /// value is shown.
        /// </summary>
        internal const string _csrc8DeviceFamilyStatusBitNotSet = "Device family status bit not set.|de|Statusbit der Gerätefamilie wurde nicht gesetzt.|fr|Bit d'état famille d'appareils non mis à un.|es|El bit de estado de la familia de equipos no está definido.|it|Il bit di stato della famiglia del dispositivo non è stato impostato.|jp|デバイスファミリ ステータス ビットは設定されませんでした。";
        /// <summary>
        /// The de and it segments leave out the note about the upper or lower range being pushed,
        /// so they read like _csrc8SetNear.
        /// </summary>
        internal const string _csrc8NearestPossibleValue = "Set to nearest possible value (upper or lower range pushed)|de|Auf nächstmögl. Wert gesetzt|fr|Régler la valeur la plus proche possible (plage supérieure ou inférieure décalée)|es|Establecer al valor más próximo posible (desplazamiento de los límites superior o inferior del rango)|it|Impostare sul valore più vicino consentito|jp|最も近くの可能値へのアサイン（上位もしくは下位範囲は調節されます）";
        /// <summary>
        /// The jp segment separates its two words with a U+3000 ideographic space.
        /// </summary>
        internal const string _csrc8UpdateInProgress = "Update In Progress|de|Aktualisierung läuft|fr|Mise à jour en cours|es|Actualización en curso|it|Aggiornamento in corso|jp|アップデート\u3000進行中";
        /// <summary>
        /// Sibling of _csrc8UpdatePeriodAdjusted. The de and it segments use the same word for
        /// update times as _cstrUpdateTimeOutOfLimits.
        /// </summary>
        internal const string _csrc8UpdateTimesAdjusted = "Update Times Adjusted|de|Messzyklen angepasst|fr|Temps de mise à jour ajustés|es|Ajuste de los tiempos de actualización|it|Cicli di misura regolati|jp|アップデート時の調整";
        /// <summary>
        /// The de and it segments keep the English term for the de-bounce interval.
        /// </summary>
        internal const string _csrc8UpdatePeriodAdjusted = "Update Period or De-bounce Interval Adjusted|de|Messperiode oder De-bounce Interval angepasst|fr|Période de mise à jour ou intervalle de rebondissement ajusté|es|Ajuste de los periodos o intervalos de reintento|it|Intervallo di misura o di debounce regolato|jp|アップデート期間もしくはデバウンス間隔 調整";
        /// <summary>
        /// Reports a conflict in the burst condition. It has no placeholder, so the conflicting
        /// setting is not named.
        /// </summary>
        internal const string _csrc8BurstConditionConflict = "Burst condition conflict|de|Konflikt in Burst-Bedingung|fr|Conflit condition de salves|es|Conflicto en el estado de Burst|it|Conflitto nella condizione burst|jp|バースト条件 矛盾";
        /// <summary>
        /// Reports that the update period was increased. The new period is not part of the text.
        /// </summary>
        internal const string _csrc8UpdatePeriodIncreased = "Update period increased|de|Das Aktualisierungsintervall wurde erhöht.|fr|Période de mise à jour augmentée|es|El periodo de actualización se ha incrementado|it|L'intervallo di aggiornamento è stato incrementato|jp|アップデート期間が拡大されました。";
        /// <summary>
        /// Reports a changed segment length. _csrc12SegementLengthTooSmall is the refusal text on
        /// the same subject.
        /// </summary>
        internal const string _csrc8SegmentLengthChanged = "Segment length changed|de|Die Segmentlänge wurde geändert.|fr|Longueur de segment changée|es|La longitud de segmento ha cambiado|it|La lunghezza del segmento è stata modificata|jp|セグメント長が変更されました。";
        //response codes bit 0-5 (from WirelessHART specification)
        internal const string _csrc9Insufficientbandwidth = "Insufficient bandwidth|de|Unzureichende Bandbreite|fr|Bande passante insuffisante|es|Ancho de banda insuficiente|it|Larghezza di banda insufficiente|jp|帯幅域は不十分です。";
        /// <summary>
        /// Reports that no sub-device was found. It shares prefix 9 with unrelated texts.
        /// </summary>
        internal const string _csrc9NoSubDeviceFound = "No sub-device found|de|Es wurde kein untergeordnetes Gerät erkannt|fr|Aucun appareil secondaire trouvé|es|No se ha encontrado ningún subequipo|it|Non è stato trovato un dispositivo secondario|jp|サブデバイスは見つかりませんでした。";
        /// <summary>
        /// One of the four range limit texts, with _csrc10LowerRangeValueTooLow,
        /// _csrc11UpperRangeValueTooHigh and _csrc12UpperRangeValueTooLow.
        /// _csrc13UpperandLowerRangeValuesOutOfLimits covers both limits at once.
        /// </summary>
        internal const string _csrc9LowerRangeValueTooHigh = "Lower range value too high|de|Unterer Bereichsendwert zu hoch|fr|Valeur de plage inférieure trop grande|es|Valor inferior del rango demasiado alto|it|Valore inferiore del campo troppo alto|jp|下部範囲値が高すぎます。";
        /// <summary>
        /// Reports an invalid burst message. It gives no message number.
        /// </summary>
        internal const string _csrc9InvalidBurstMessage = "Invalid burst message|de|Ungültige Burst-Nachricht|fr|Message salves non valables|es|Mensaje de Burst no válido|it|Messaggio burst non valido|jp|無効なバーストメッセージ";
        /// <summary>
        /// Reports that the configuration change counter does not match. No counter values are
        /// shown.
        /// </summary>
        internal const string _csrc9ConfigurationChangeCounterMismatch = "Configuration change counter mismatch|de|Fehler im Zähler für Konfigurationsänderungen|fr|Erreur de correspondance du compteur de changements de configuration|es|Funcionamiento incorrecto del contador de cambios de configuración|it|Errore nel contatore delle modifiche di configurazione|jp|設定変更カンウタ 不一致";
        /// <summary>
        /// Covers either a wrong loop current mode or a wrong value, without saying which.
        /// </summary>
        internal const string _csrc9IncorrectLoopCurrentMode = "Incorrect loop current mode or value|de|Falscher Strommesswert-Modus oder Wert|fr|Mode courant de boucle ou valeur incorrect(e)|es|Modo o valor de corriente de lazo incorrecto|it|Modalità del valore in corrente non corretta o valore non corretto|jp|誤りのあるループ電流モード もしくは値";
        /// <summary>
        /// First of the port texts. _csrc9PortNotOpen, _csrc10PortInUse and
        /// _csrc11MaximumPortsInUse cover the other port states.
        /// </summary>
        internal const string _csrc9PortNotFound = "Port not found|de|Port nicht gefunden.|fr|Port introuvable|es|El puerto no se ha encontrado|it|La porta non è stata trovata|jp|ポートは見つかりませんでした。";
        /// <summary>
        /// Reports that the port is not open. The jp segment says the port could not be opened.
        /// </summary>
        internal const string _csrc9PortNotOpen = "Port not open|de|Port nicht geöffnet.|fr|Port non ouvert|es|El puerto no está abierto|it|La porta non è stata aperta|jp|ポートは開けられませんでした。";
        /// <summary>
        /// Lower range value too low, the counterpart of _csrc9LowerRangeValueTooHigh.
        /// </summary>
        internal const string _csrc10LowerRangeValueTooLow = "Lower range value too low|de|Unterer Bereichsendwert zu niedrig|fr|Valeur de plage inférieure trop basse|es|Valor inferior del rango demasiado bajo|it|Valore inferiore del campo troppo basso|jp|下部範囲値が低すぎます。";
        /// <summary>
        /// Refers to writing a device variable code. _csrc11InvalidDeviceVariableCode is the
        /// general form.
        /// </summary>
        internal const string _csrc10InvalidWriteDeviceVariableCode = "Invalid write device variable code.|de|Ungültiger Code zum Schreiben von Gerätevariablen.|fr|Ecriture non valable du code variable d'appareil.|es|Código de escritura de variable de equipo no válido.|it|Codice non valido per la scrittura delle variabili del dispositivo.|jp|無効なデバイス変数書き込みコード";
        /// <summary>
        /// Reports that the port is already in use. No port number is shown.
        /// </summary>
        internal const string _csrc10PortInUse = "Port in use.|de|Port ist bereits in Verwendung.|fr|Port en cours d'utilisation.|es|El puerto está en uso.|it|La porta è in uso.|jp|使用中のポート";
        /// <summary>
        /// Reports that the maximum number of ports is in use. It states no limit.
        /// </summary>
        internal const string _csrc11MaximumPortsInUse = "Maximum ports in use.|de|Maximal zulässige Zahl von Ports ist in Verwendung.|fr|Ports maximum en cours d'utilisation.|es|Los puertos máximos están en uso.|it|Numero massimo di porte in uso.|jp|最大のポートの使用";
        /// <summary>
        /// Upper range value too high, paired with _csrc12UpperRangeValueTooLow.
        /// </summary>
        internal const string _csrc11UpperRangeValueTooHigh = "Upper range value too high|de|Oberer Bereichsendwert zu hoch|fr|Valeur de plage supérieure trop grande|es|Valor superior del rango demasiado alto|it|Valore superiore del campo troppo alto|jp|上部範囲値が高すぎます。";
        /// <summary>
        /// The de segment contains two U+00AD soft hyphens in "MultiDropBetrieb". They stay
        /// invisible unless the line breaks there, and they make the text differ from one typed
        /// with ordinary hyphens.
        /// </summary>
        internal const string _csrc11LoopCurrentNotActive = "Loop current not active (Device in multidrop mode)|de|Strommesswert nicht aktiv (Gerät befindet sich im Multi\u00ADDrop\u00ADBetrieb)|fr|Boucle de courant non active (appareil en mode multipoint)|es|Corriente de lazo no activa (equipo en modo multipunto)|it|Valore in corrente non attivo (il dispositivo è in modalità multidrop)|jp|ループ電流はアクティブではありません（デバイスはマルチドロップモードにあります）。";
        /// <summary>
        /// General invalid device variable code text. _csrc10InvalidWriteDeviceVariableCode is the
        /// write-specific form.
        /// </summary>
        internal const string _csrc11InvalidDeviceVariableCode = "Invalid device variable code|de|Ungültiger Code für Gerätevariable|fr|Code variable d'appareil non valable|es|Código de variable de equipo no válido|it|Codice della variabile del dispositivo non valido|jp|無効なデバイス変数コード";
        /// <summary>
        /// Reports an invalid device variable classification. Its es segment names the
        /// classification without the word for invalid.
        /// </summary>
        internal const string _csrc11InvalidDeviceVariableClassification = "Invalid device variable classification|de|Ungültige Klassifizierung für Gerätevariable|fr|Classification variable d'appareil non valable|es|Clasificación de las variables de equipo |it|Classificazione della variabile del dispositivo non valida|jp|無効なデバイス変数の分類";
        /// <summary>
        /// Upper range value too low, completing the four range limit texts.
        /// </summary>
        internal const string _csrc12UpperRangeValueTooLow = "Upper range value too low|de|Oberer Bereichsendwert zu niedrig|fr|Valeur de plage supérieure trop basse|es|Valor superior del rango demasiado bajo|it|Valore superiore del campo troppo basso|jp|上部範囲値が低すぎます。";
        /// <summary>
        /// Reports an invalid mode selection. It does not say which mode was selected.
        /// </summary>
        internal const string _csrc12InvalidModeSelection = "Invalid mode selection|de|Ungültige Modus-Auswahl|fr|Sélection incorrecte du mode|es|Selección de un modo no válido|it|Selezione della modalità non valida|jp|無効なモードの選択";
        /// <summary>
        /// Same text in every language as _csrc18InvalidUnitsCode. The two are separate constants,
        /// so changing one leaves the other unchanged.
        /// </summary>
        internal const string _csrc12InvalidUnitsCode = "Invalid unit code|de|Ungültiger Einheitencode|fr|Code d'unité non valable|es|Código de unidad no válido|it|Il codice dell'unità ingegneristica non è valido|jp|無効なユニットコード";
        /// <summary>
        /// Refusal for a segment length that is too short. _csrc8SegmentLengthChanged is the
        /// adjustment notice on the same subject.
        /// </summary>
        internal const string _csrc12SegementLengthTooSmall = "Segment length too short|de|Segmentlänge ist zu kurz|fr|Longueur de segment trop courte|es|Longitud de segmento demasiado corta|it|Segmento troppo breve|jp|セグメント長が短すぎます。";
        /// <summary>
        /// Reports an invalid burst trigger mode selection code. The code value is not shown.
        /// </summary>
        internal const string _csrc13InvalidBurstTriggerModeSelectionCode = "Invalid burst trigger mode selection code|de|Ungültiger Code zur Auswahl des Burst-Trigger-Modus|fr|Code de sélection incorrect du mode de déclenchement salves|es|Código de selección en modo de activación de Burst no válido|it|Codice non valido per la selezione della modalità burst-trigger|jp|無効なバースト トリガモード選択コード";
        /// <summary>
        /// Covers both range limits at once, unlike the four single limit texts.
        /// </summary>
        internal const string _csrc13UpperandLowerRangeValuesOutOfLimits = "Upper and lower range values out of limit|de|Oberer und unterer Bereichsendwert liegen außerhalb der zulässigen Grenzwerte|fr|Valeurs de plages supérieure et inférieure hors limite|es|Valores superior e inferior del rango fuera de límite|it|I valori inferiore e superiore del campo violano le soglie consentite|jp|上下範囲値が限界外にあります。";
        /// <summary>
        /// Every segment keeps the parenthesis saying that device accuracy may be impaired.
        /// </summary>
        internal const string _csrc14SpanTooSmall = "Span too mmall (Device accuracy may be impaired)|de|Messspanne ist zu klein (Gerätegenauigkeit kann beeinträchtigt sein)|fr|Etendue de mesure trop petite (la précision de l'appareil peut être mise en cause)|es|Rango de valores demasiado pequeño (la precisión del equipo puede verse perjudicada)|it|Campo di misura troppo ridotto (può influenzare l'accuratezza del dispositivo)|jp|範囲が小さすぎます（デバイス精密さは損なわれるかもしれません。）";
        /// <summary>
        /// States that dynamic variables were returned in place of device variables.
        /// </summary>
        internal const string _csrc14DynVarReturned = "Dynamic variables returned for device variables|de|Für die Gerätevariablen wurden dynamische Variablen zurückgesendet|fr|Variables dynamiques retournées pour les variables d'appareil|es|Las variables de equipo han devuelto variables dinámicas|it|In risposta, per le variabili del dispositivo sono state trasmesse delle variabili dinamiche|jp|デバイス変数のため 動的変数は戻りました。";
        /// <summary>
        /// The English says the action is only allowed when not connected to the network. The de,
        /// fr, es, it and jp segments instead give the missing network connection as the reason the
        /// rate is unconfirmed.
        /// </summary>
        internal const string _csrc14UpdateRateuncertain = "Update rate uncertain - only allowed when not connected to the network|de|Aktualisierungsrate nicht bestätigt, da keine Verbindung mit dem Netzwerk|fr|Taux de mise à jour non confirmé car pas de connexion au réseau|es|Velocidad de actualización no confirmada, dado que no existe conexión con la red|it|Frequenza di aggiornamento non confermata per mancanza di connessione alla rete|jp|ネットワークに接続されていないため、アップデート率が不確実です。";
        /// <summary>
        /// Bare access restriction text. _csrc16AccRestrJoin adds the reason.
        /// </summary>
        internal const string _csrc16AccRestr = "Access restricted|de|Zugang ist beschränkt|fr|Accès limité|es|Acceso restringido|it|Accesso con restrizioni|jp|アクセスは制限されています。";
        /// <summary>
        /// Same prefix as _csrc16AccRestr, adding the reason that the adapter is already connected
        /// to the network.
        /// </summary>
        internal const string _csrc16AccRestrJoin = "The access was restricted, because the adapter is connected with the network already.|de|Der Zugang wurde beschränkt, da der Adapter bereits mit dem Netzwerk verbunden ist.|fr|L'accès a été limité parce que l'adaptateur est déjà connecté au réseau.|es|El acceso ha sido restringido porque el adaptador ya está conectado a la red.|it|L'accesso è stato limitato, poiché l'adattatore è già connesso alla rete.|jp|アダプターがネットワークにすでに接続されているため、アクセスは制限されました。";
        /// <summary>
        /// Reports an invalid device variable index.
        /// _csrc19DeviceVariableIndexNotAllowedForThisCommand covers a valid index that this
        /// command does not accept.
        /// </summary>
        internal const string _csrc17InvalidDeviceVariableIndex = "Invalid device variable index.|de|Ungültiger Gerätevariablen-Index.|fr|Index variable d'appareil non valable|es|Índice de variables de equipo no válido.|it|L'indice della variabile del dispositivo non è valido.|jp|無効なデバイス変数インデックス。";
        /// <summary>
        /// Same wording as _csrc12InvalidUnitsCode in every segment, under prefix 18 instead of 12.
        /// </summary>
        internal const string _csrc18InvalidUnitsCode = "Invalid unit code|de|Ungültiger Einheitencode|fr|Code d'unité non valable|es|Código de unidad no válido|it|Il codice dell'unità ingegneristica non è valido|jp|無効なユニットコード";
        /// <summary>
        /// The index may be valid in general but is refused for this command.
        /// </summary>
        internal const string _csrc19DeviceVariableIndexNotAllowedForThisCommand = "Device variable index not allowed for this command.|de|Der Gerätevariablen-Index ist für diesen Befehl nicht zulässig.|fr|Index variable d'appareil non autorisé pour cette commande.|es|Índice de variables de equipo no disponible para este comando.|it|L'indice della variabile del dispositivo non è consentito con questo comando.|jp|デバイス変数インデックスはこのコマンドには許されていません。";
        /// <summary>
        /// Reports an invalid I/O card number. No card number is shown.
        /// </summary>
        internal const string _csrc21InvalidIOcardnumber = "Invalid I/O card number|de|Ungültige Nummer der E/A-Baugruppe|fr|Numéro de carte d'E/S non valable|es|Número de tarjeta E/S no válido|it|Il numero della scheda di I/O non è valido|jp|無効な I/O カード番号";
        /// <summary>
        /// Reports an invalid channel number. It is a sibling of the I/O card text.
        /// </summary>
        internal const string _csrc22InvalidChannelnumber = "Invalid channel number|de|Ungültige Kanalnummer|fr|Numéro de canal non valable|es|Número de canal no válido|it|Il numero del canale non è valido|jp|無効なチャネル番号";
        /// <summary>
        /// Short form about an invalid span, separate from _csrc14SpanTooSmall.
        /// </summary>
        internal const string _csrc29InvalidSpan = "Invalid span|de|Ungültige Messspanne|fr|Etendue de mesure non valable|es|Rango de valores no válido|it|Il campo di misura non è valido|jp|無効な範囲";
        /// <summary>
        /// States that the command response was truncated. No byte counts are shown.
        /// </summary>
        internal const string _csrc30CommandResponseTruncated = "Command response truncated|de|Befehlsantwort wurde abgeschnitten|fr|Réponse de la commande tronquée|es|Respuesta de comando truncada|it|La risposta al comando è stata troncata|jp|コマンド レスポンスが断ち切られました。";
        /// <summary>
        /// Bare busy text. _csrc32DrBusy is a longer text under the same prefix.
        /// </summary>
        internal const string _csrc32Busy = "Busy|de|Belegt|fr|Occupé|es|Ocupado|it|Occupato|jp|ビジー状態";
        /// <summary>
        /// The English adds that a DR could not be started, while the de and fr segments only say
        /// the device is overloaded.
        /// </summary>
        internal const string _csrc32DrBusy = "Busy (A DR could not be started)|de|Gerät ist ausgelastet|fr|Appareil surchargé|es|Ocupado (no ha podido iniciarse una respuesta retardada (DR))|it|Occupato (impossibile attivare una richiamata automatica)|jp|ビジー状態\u3000（1つの遅延応答 は始めることができませんでした。）";
        /// <summary>
        /// First of four DR state texts with consecutive prefixes 33 to 36. The de segments of the
        /// first three spell DR out as Delayed Response.
        /// </summary>
        internal const string _csrc33DrInit = "DR initiated|de|Delayed Response gestartet|fr|DR activé|es|Se ha iniciado una respuesta retardada (DR)|it|Delayed Response avviato|jp|遅延応答 開始";
        /// <summary>
        /// DR state text under prefix 34.
        /// </summary>
        internal const string _csrc34DrRun = "DR running|de|Delayed Response läuft|fr|DR en cours d'exécution|es|Respuesta retardada en curso|it|Delayed Response in corso|jp|遅延応答 実行中";
        /// <summary>
        /// DR state text under prefix 35. The de and it segments keep the English word for the
        /// state.
        /// </summary>
        internal const string _csrc35DrDead = "DR dead|de|Delayed Response dead|fr|DR inactif|es|Respuesta retardada en punto muerto|it|Delayed Response dead|jp|遅延応答 デッド";
        /// <summary>
        /// DR state text under prefix 36, for a conflict.
        /// </summary>
        internal const string _csrc36DrConflict = "DR conflict|de|Delayed-Response-Konflikt|fr|DR en conflit|es|Conflicto en la respuesta retardada|it|Conflitto Delayed Response|jp|遅延応答 矛盾";
        /// <summary>
        /// The English and fr segments speak of a key change, while de, es, it and jp speak of a
        /// password change.
        /// </summary>
        internal const string _csrc65DrKeyChange = "Key change failed|de|Änderung des Passwortes ist fehlgeschlagen.|fr|Echec du changement de clé|es|Fallo en el cambio de contraseña|it|Modifica della password non riuscita|jp|パスワード変更の失敗";
        /// <summary>
        /// Shares prefix 65 with the key change text but reports an invalid network ID.
        /// </summary>
        internal const string _csrc65InvalNetworkID = "Invalid network ID|de|Ungültige Netzwerk-ID|fr|ID de réseau non valable|es|ID de red no válido|it|ID di rete non valido|jp|無効なネットワークＩＤ";
        #endregion
    }
}
