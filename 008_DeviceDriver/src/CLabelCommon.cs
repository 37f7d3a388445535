/*
 * Holds multilingual message texts as constants and fills a CLabel with display texts for menus,
 * variables, enumeration entries and functions. Each text is one string: the English text comes
 * first, then pairs of a language tag (de, fr, es, it, jp) and that language's text, all joined by
 * '|'. Other code reads the constants directly, while the label texts reach a CLabel only when
 * AddLabels is called with it. AddLabels makes one Label.Add call per key in a fixed sequence, and
 * adds an integer for keys that name an enumeration entry. The class keeps no state of its own;
 * everything it registers ends up in the CLabel passed in.
 */
using System;

namespace DeviceDriver
{
    // localization strings

    public class CLabelCommon
    {
#region Localization Strings

        /// <summary>
        /// Every text in this class uses this layout: the English text with no tag, then tag and
        /// text alternating. A well-formed text therefore has an odd number of segments, here 1 + 2
        /// × 5 = 11. German and Italian repeat the English word, which works because the tag in
        /// front marks the language, not the text. A '|' inside any text would be read as a
        /// separator and push every later tag one slot out of line.
        /// </summary>
        public const string _cstrProgressUpload = "Upload|de|Upload|fr|Téléchargement amont|es|Carga de datos en línea|it|Upload|jp|アップロード";
        public const string _cstrProgressDownload = "Download|de|Download\u00A0\u00A0\u00A0\u00A0|fr|Téléchargement aval|es|Descarga de datos en línea|it|Download|jp|ダウンロード";
        /// <summary>
        /// This is the failure counterpart of the upload progress text. It has no placeholder, so
        /// it reads the same whatever was being uploaded.
        /// </summary>
        public const string _cstrUploadFailed = "Upload failed!|de|Upload fehlgeschlagen!|fr|Echec du téléchargement amont|es|¡Carga fallida!|it|Upload non riuscito!|jp|アップロードが失敗しました！";
        /// <summary>
        /// This download failure text has no count. The three texts after it carry counts of failed
        /// commands, of commands with errors or of commands with warnings.
        /// </summary>
        public const string _cstrDownloadFailed = "Download failed!|de|Download fehlgeschlagen!|fr|Echec du téléchargement aval|es|¡Descarga fallida!|it|Download non riuscito!|jp|ダウンロードが失敗しました！";
        /// <summary>
        /// Every translation ends with a colon and has no {0} placeholder, unlike the two texts
        /// that follow. A count therefore has to go after the chosen text rather than be formatted
        /// into it. Passing this text to String.Format with a count would drop the count, because
        /// there is nothing for it to replace.
        /// </summary>
        public const string _cstrDownloadCommandsFailed = "Download failed! Number of failed commands:|de|Download fehlgeschlagen! Anzahl fehlgeschlagene Befehle:|fr|Echec du téléchargement aval ! Nombre de commandes échouées :|es|Ha fallado la descargaNúmero de comandos que han fallado:|it|Download non riuscito! Numero di comandi non riusciti:|jp|ダウンロードが失敗しました！ 失敗したコマンドの数：";
        /// <summary>
        /// This is a composite format text. In every language {0} is the number of commands with an
        /// error and {1} the number with a warning. Once the English segment is picked,
        /// String.Format with 3 and 1 gives "Download failed! Number of commands with error: 3.
        /// Number of commands with warning: 1.". With only one argument, String.Format throws
        /// FormatException because {1} has nothing to bind to.
        /// </summary>
        public const string _cstrDownloadCommandsWarningAndFailed = "Download failed! Number of commands with error: {0}. Number of commands with warning: {1}.|de|Download fehlgeschlagen! Anzahl Befehle mit Fehler: {0}. Anzahl Befehle mit Warnung: {1}.|fr|Echec du téléchargement aval ! Nombre de commandes avec erreur : {0}. Nombre de commandes avec avertissement : {1}.|es|Ha fallado la descargaNúmero de comandos con error: {0}. Número de comandos con aviso: {1}.|it|Download non riuscito! Numero di comandi con errore: {0}. Numero di comandi con avviso: {1}.|jp|ダウンロードが失敗しました！ エラーのあるコマンドの数： {0} 警告のあるコマンドの数： {1}";
        /// <summary>
        /// This success text has a single placeholder, {0}, for the warning count. Formatting the
        /// English segment with 2 gives "Download succeeded! Number of commands with warning 2.",
        /// and formatting it with no argument throws FormatException.
        /// </summary>
        public const string _cstrDownloadCommandsWarning = "Download succeeded! Number of commands with warning {0}.|de|Download erfolgreich! Anzahl Befehle mit Warnung: {0}.|fr|Téléchargement aval réussi ! Nombre de commandes avec avertissement : {0}.|es|Descarga satisfactoria Número de comandos aviso: {0}.|it|Download riuscito! Numero di comandi con avviso: {0}.|jp|ダウンロードが成功しました！ 警告のあるコマンドの数：{0}";
        /// <summary>
        /// There are six placeholders, {0} to {5}, with the same meaning in every language,
        /// although the Japanese text puts {5} before its final colon. String.Format needs at least
        /// six arguments or throws FormatException. With 48, 16, 0, "AB", "CD" and "text", the
        /// English segment becomes "Command 48, responds with code 16. Device status 0. Sent data
        /// AB. Received data CD. Description: text".
        /// </summary>
        public const string _cstrCommunicationFailMessage = "Command {0}, responds with code {1}. Device status {2}. Sent data {3}. Received data {4}. Description: {5}|de|Befehl {0}, antwortet mit Code {1}. Gerätestatus {2}. Gesendete Daten {3}. Empfangene Daten {4}. Beschreibung: {5}|fr|Commande {0}, rapport du code réponse {1}. Etat de l'appareil {2}. Données envoyées {3}. Données reçues {4}. Description: {5}|es|Comando {0}, informa del codigo de respuesta {1}. Estado del dispositivo {2}. Datos enviados {3}. Datos recibidos {4}. Descripción: {5}|it|Comando {0}. Codici di risposta {1}. Stato dell’apparecchio {2}. Dati inviati {3}, dati ricevuti {4}. Descrizione: {5}|jp|コマンド{0} 、コードのあるレスポンド {1}。デバイスステータス {2}。送信されたデータ{3}。受信されたデータ{4}。 記述{5}：";
        /// <summary>
        /// This text only reports that the self-test began and points the user to the status flags
        /// for the outcome. Nothing in it reports pass or fail.
        /// </summary>
        public const string _cstrSelfTestStarted = "Self-test started. See status flags for result.|de|Selbsttest gestartet. Siehe Status-Flags für Ergebnis.|fr|Auto-test démarré. Voir les drapeaux d'état pour le résultat.|es|Se ha iniciado una autocomprobación. Véase el resultado en los marcadores de estado.|it|L'autodiagnosi è stata avviata. Vedi risultato nell'indicazione di stato.|jp|セルフテストが始まりました。 結果を、ステータスフラグから見てください。";
        /// <summary>
        /// Every language ends this text with a colon and there is no placeholder, so any error
        /// detail has to be placed after the chosen text.
        /// </summary>
        public const string _cstrFailedWithError = "Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：";
        /// <summary>
        /// This text asks for confirmation before a reset and says up front that the connection
        /// will drop. The two reset texts below both go on to ask the user to wait.
        /// </summary>
        public const string _cstrConfirmReset = "Connection will be lost. Confirm device reset.|de|Verbindung wird unterbrochen. Zurücksetzen des Gerätes bestätigen.|fr|La connexion sera perdue. Confirmer la réinitialisation de l'appareil.|es|Se va a perder la conexión. Confirmar el reinicio del equipo.|it|La connessione si interromperà. Confermare il ripristino del dispositivo.|jp|接続は切れるでしょう。 デバイスのリセットを確認してください。";


        /// <summary>
        /// This reset-in-progress text ends with a request to wait in every language, as
        /// _cstrResetSucceeded does.
        /// </summary>
        public const string _cstrExecuteReset = "Execute reset. Please wait...|de|Neustart durchführen. Bitte warten …|fr|Exécuter la réinitialisation. Veuillez patienter...|es|Reiniciar. Por favor, espere...|it|Eseguire il ripristino. Attendere...|jp|リセットを実行しています。 お待ちください・・・。";
        /// <summary>
        /// There is no placeholder, so the last error this text refers to is not part of it and has
        /// to be shown by other means.
        /// </summary>
        public const string _cstrAbortingMethod = "Aborting method due to last error|de|Methode wegen letztem Fehler abgebrochen|fr|Interrompre la méthode en raison de la dernière erreur :|es|Cancelando el método debido al último error:|it|Metodo annullato a causa dell'ultimo errore|jp|最後のエラーが原因で、メソッドを中断しました。";
        /// <summary>
        /// This text reports that the reset succeeded but still asks the user to wait, in every
        /// language.
        /// </summary>
        public const string _cstrResetSucceeded = "Reset succeeded. Please wait...|de|Zurücksetzen erfolgreich. Bitte warten …|fr|Réinitialisation réussie. Veuillez patienter...|es|Reinicio completado satisfactoriamente. Por favor, espere...|it|Ripristino riuscito. Attendere...|jp|リセットが成功しました。 お待ちください・・・。";
        /// <summary>
        /// The text ends in a colon with no placeholder, so the name of the parameter that is out
        /// of range has to follow the chosen text. The wording says the download was not started,
        /// not that it failed partway.
        /// </summary>
        public const string _cstrDownloadFailRange = "Download not started because of an out of bounds value in parameter:|de|Download nicht gestartet, da ein Parameter außerhalb Vorgaben liegt:|fr|Téléchargement aval non démarré en raison d'une valeur hors limites du paramètre :|es|La descarga no ha empezado por un valor de parámetro fuera de rango:|it|Download non attivato a causa dei valori fuori campo dei seguenti parametri:|jp|パラメーターの値は限界外なので、ダウンロードを始められませんでした：";

        internal const string _csrc0Succ = "No command-specific errors|de|Keine befehlsspezifischen Fehler|fr|Pas d'erreurs spécifiques à la commande|es|No ha ocurrido ningún error específico de comando|it|Nessun errore specifico di comando|jp|コマンド特有のエラー\u3000無し";
        /// <summary>
        /// This text joins two conditions with " / ". _csrc2InvalidSelection and
        /// _csrc2InvalidPollAddressSelection, under the same number, give a shorter wording and a
        /// narrower one.
        /// </summary>
        internal const string _csrc2InvSel = "Wrong index position / Invalid choice in index position|de|Falsche Indexposition / Ungültige Auswahl in der Indexposition|fr|Mauvaise position d'index / Choix incorrect dans la position d'index|es|Posición del índice incorrecta / Opción de la posición del índice no válida|it|Posizione dell'indice errata / Selezione della posizione dell'indice non valida|jp|誤りであるインデックス 位置 / インデックス 位置の中の無効な選択";
        internal const string _csrc2InvalidSelection = "Invalid selection|de|Ungültige Auswahl|fr|Sélection incorrecte|es|Selección no válida|it|Selezione non valida|jp|無効な選択";
        /// <summary>
        /// This is the narrowest of the three number-2 texts and names the polling address, the
        /// same field that AddLabels labels "Polling Address" for __DDC__BUS_ADDRESS.
        /// </summary>
        internal const string _csrc2InvalidPollAddressSelection = "Selected polling address is invalid|de|Ausgewählte Polling-Addresse ist ungültig|fr|Sélection incorrecte de l'adresse de scrutation|es|Selección de la dirección del equipo no válida|it|L'indirizzo del dispositivo selezionato non è valido|jp|無効なポールリングアドレス選択";
        /// <summary>
        /// This text is for breaking the upper bound, and _csrc4TooSmall is its lower-bound
        /// partner. Each is followed by a shorter "Passed parameter" alternative under the same
        /// number.
        /// </summary>
        internal const string _csrc3TooLarge = "Sent value is higher than allowed maximum.|de|Gesendeter Wert ist höher als zulässiger Höchstwert|fr|La valeur émise est supérieure au maximum autorisé.|es|El valor enviado es mayor que el máximo permitido.|it|Il valore trasmesso supera il massimo consentito.|jp|送信された値は、許容最大値より高いです。";
        internal const string _csrc3PassedParameterTooLarge = "Passed parameter too large|de|Übergebener Parameter zu hoch|fr|Paramètre trop grand|es|El parámetro pasado es demasiado grande|it|Valore troppo alto|jp|パラメーターは大きすぎます。";
        internal const string _csrc4TooSmall = "Sent value is lower than allowed minimum.|de|Gesendeter Wert ist niedriger als zulässiger Mindestwert|fr|La valeur émise est inférieure au minimum autorisé.|es|El valor enviado es menor que el mínimo permitido.|it|Il valore trasmesso non raggiunge il minimo consentito.|jp|送信された値は、許容最小値より低いです。";
        internal const string _csrc4PassedParameterTooSmall = "Passed parameter too small|de|Übergebener Parameter zu niedrig|fr|Paramètre trop petit|es|El parámetro pasado es demasiado pequeño|it|Valore troppo basso|jp|パラメーターは小さすぎます。";
        /// <summary>
        /// This text reports a short receive, meaning fewer data bytes arrived than expected. It
        /// gives no count and no expected length.
        /// </summary>
        internal const string _csrc5TooFewData = "Too few data bytes received|de|Zu wenig Datenbytes empfangen|fr|Trop petit nombre d'octets de données reçus|es|Se han sido recibido demasiado pocos bytes de datos|it|Sono stati ricevuti troppo pochi byte di dati|jp|少なすぎるデータ バイトが受け取られました。";
        internal const string _csrc6DevSpec = "Device-specific command error|de|Gerätespezifischer Befehlsfehler|fr|Erreur de commande spécifique à l'appareil|es|Error de comando específico de equipo|it|Errore di comando specifico del dispositivo|jp|デバイス特有のコマンドエラー";
        /// <summary>
        /// Unlike the number-3 and number-4 texts, this one says nothing about the value that was
        /// sent; it only names the mode the device is in.
        /// </summary>
        internal const string _csrc7WriteProt = "In write protect mode|de|Schreibgeschützter Modus aktiv|fr|En mode de protection en écriture|es|En modo de protección contra escritura|it|In modalità di protezione da scrittura|jp|書き込み禁止モード";
        /// <summary>
        /// Number 8 has the most alternatives of any number here, five in all: rounding, setting to
        /// the nearest value, a pending network ID change and two update states. The rounding text
        /// says the output data already holds the rounded value, so it describes a write that was
        /// applied with a change rather than one that was refused.
        /// </summary>
        internal const string _csrc8Round = "Device has rounded the input data. Output data contains the rounded value.|de|Gerät hat die Eingangsdaten gerundet. Ausgangsdaten enthalten den gerundeten Wert.|fr|L'appareil a arrondi les données d'entrée. Les données de sortie contiennent la valeur arrondie.|es|El equipo ha redondeado los datos de entrada. Los datos de salida indican los valores redondeados.|it|Il dispositivo ha arrotondato i dati in ingresso. I dati in uscita comprendono il valore arrotondato.|jp|デバイスがインプットデータを四捨五入しました。 アウトプットデータは四捨五入された値を含んでいます。";
        internal const string _csrc8SetNear = "Set to nearest possible value|de|Auf nächstmöglichen Wert gesetzt|fr|Régler la valeur la plus proche possible|es|Establecer en el valor más próximo posible|it|Imposta sul valore più vicino consentito|jp|最も近くの可能値へのアサイン";
        /// <summary>
        /// Every language has two sentences here: the change is accepted, and the new ID is used
        /// only at the next join.
        /// </summary>
        internal const string _csrc8NetworkIDChangePend = "Network ID change pending. New network ID will be used for next join.|de|Änderung der Netzwerk-ID steht an. Neue Netzwerk-ID wird beim nächsten Verbindungsaufbau verwendet.|fr|Changement d'ID de réseau en cours. La nouvelle ID de réseau sera utilisée à la prochaine jonction|es|Cambio de ID de red pendiente. En la siguiente comunicación se va a utilizar el nuevo ID de red|it|Modifica ID di rete in sospeso. Il nuovo ID di rete sarà utilizzato alla prossima connessione|jp|ネットワークＩＤ変更の保留中です。新しいネットワークＩＤは、次の接続で使用されます。";
        /// <summary>
        /// This is the first of two update texts under number 8. _csrc8UpdateInProgress reports the
        /// same operation as still running rather than failed.
        /// </summary>
        internal const string _csrc8UpdateFailure = "Update failure|de|Aktualisierung fehlgeschlagen.|fr|Echec de la mise à jour|es|Fallo de actualización|it|Errore di aggiornamento|jp|アップデート失敗";
        internal const string _csrc8UpdateInProgress = "Update In Progress|de|Aktualisierung läuft|fr|Mise à jour en cours|es|Actualización en curso|it|Aggiornamento in corso|jp|アップデート 進行中";
        /// <summary>
        /// German, Spanish and Italian keep the English word "burst" and translate only the words
        /// around it.
        /// </summary>
        internal const string _csrc9InvalidBurstMessage = "Invalid burst message|de|Ungültige Burst-Nachricht|fr|Message salves non valables|es|Mensaje de Burst no válido|it|Messaggio burst non valido|jp|無効なバーストメッセージ";
        internal const string _csrc16AccRestr = "Access restricted|de|Zugang ist beschränkt|fr|Accès limité|es|Acceso restringido|it|Accesso con restrizioni|jp|アクセスは制限されています。";
        /// <summary>
        /// This is the plain busy text. _csrc32DrBusy, under the same number, adds the reason: a
        /// delayed response could not be started.
        /// </summary>
        internal const string _csrc32Busy = "Busy|de|Beschäftigt|fr|Occupé|es|Ocupado|it|Occupato|jp|ビジー状態";
        internal const string _csrc32DrBusy = "Busy (a Delayed Response could not be started)|de|Beschäftigt (Delayed Response konnte nicht ausgeführt werden)|fr|Appareil surchargé|es|Ocupado (no ha podido iniciarse una respuesta retardada (DR))|it|Occupato (impossibile attivare una richiamata automatica)|jp|ビジー状態\u3000（1つの遅延応答 は始めることができませんでした。）";
        /// <summary>
        /// Numbers 33 to 36 form the delayed-response group: initiated, running, dead and conflict.
        /// The French texts shorten Delayed Response to DR throughout, while the German texts keep
        /// the English term.
        /// </summary>
        internal const string _csrc33DrInit = "Delayed Response initiated|de|Delayed Response gestartet|fr|DR activé|es|Se ha iniciado una respuesta retardada (DR)|it|Delayed Response avviato|jp|遅延応答 開始";
        internal const string _csrc34DrRun = "Delayed Response running|de|Delayed Response läuft|fr|DR en cours d'exécution|es|Respuesta retardada en curso|it|Delayed Response in corso|jp|遅延応答 実行中";
        internal const string _csrc35DrDead = "Delayed Response dead|de|Delayed Response abgebrochen|fr|DR inactif|es|Respuesta retardada en punto muerto|it|Delayed Response dead|jp|遅延応答 デッド";
        internal const string _csrc36DrConflict = "Delayed Response conflict|de|Delayed Response Konflikt|fr|DR en conflit|es|Conflicto en la respuesta retardada|it|Conflitto Delayed Response|jp|遅延応答 矛盾";
        /// <summary>
        /// This is the last internal text, and 65 is the highest number here. It covers a failed
        /// change of the join key, which AddLabels labels in four hexadecimal parts as
        /// var_join_key_1 to var_join_key_4.
        /// </summary>
        internal const string _csrc65DrKeyChange = "Join Key change failed|de|Join Key konnte nicht geändert werden|fr|Echec du changement de clé|es|Fallo en el cambio de contraseña|it|Modifica della password non riuscita|jp|パスワード変更の失敗";

#endregion

        /// <summary>
        /// This is the only constructor and it is private, so code outside the class can neither
        /// create an instance nor derive from it. Everything in the class is reached through the
        /// constants and the static AddLabels.
        /// </summary>
        private CLabelCommon()
        {
        }

        /// <summary>
        /// Registers every label of this class with Label, one Add call per key, in the order
        /// written below. The method returns nothing and holds no reference to Label after it ends.
        /// Menus, variables, methods and buttons use the two-argument Add, while the three-argument
        /// Add pairs an enumeration-entry key with an integer. A null Label throws
        /// NullReferenceException at the first Add, before anything is registered. Calling the
        /// method twice on one Label repeats every Add with identical arguments.
        /// </summary>
        public static void AddLabels(CLabel Label)
        {

            // HART required labels
            Label.Add(
              enumTLO.__DDC__TAG,
              "Device Tag|de|Geräte-Tag|fr|Etiquette d'appareil|es|Etiqueta (TAG) del equipo|it|Tag del dispositivo|jp|デバイス タグ"
            );
            // "Polling Address" is the label for __DDC__BUS_ADDRESS. The same wording appears in
            // _csrc2InvalidPollAddressSelection, so the field and its error text use the same
            // term.
            Label.Add(
              enumTLO.__DDC__BUS_ADDRESS,
              "Polling Address|de|Polling-Adresse|fr|Adresse de scrutation|es|Dirección del equipo|it|Indirizzo di polling|jp|ポーリングアドレス"
            );

            // LBFB Atlas required labels
            Label.Add(
              enumTLO.root_menu_dtmaddress,
              "Set DTM Address|de|Setze DTM-Adresse|fr|Définir adresse DTM|es|Ajustando dirección DTM|it|Imposta indirizzo DTM|jp|DTMアドレスの設定"
            );
            // The device address and the DTM address have separate keys and separate texts. The
            // label_function_ entries near the end use the plural "Addresses" under keys of their
            // own.
            Label.Add(
              enumTLO.root_menu_deviceaddress,
              "Set Device Address|de|Setze Geräteadresse|fr|Définir adresse d'appareil|es|Ajustando dirección del equipo|it|Imposta indirizzo del dispositivo|jp|デバイス アドレスの設定"
            );
            // Offline and online parameterization have separate keys whose texts differ only in
            // the word for offline or online in each language.
            Label.Add(
              enumTLO.root_menu_offline_parameterization,
              "Offline parameterization|de|Offline-Parametrierung|fr|Paramétrisation hors ligne|es|Parametrización fuera de línea|it|Configurazione non in linea|jp|オフライン パラメーター設定"
            );
            Label.Add(
              enumTLO.root_menu_online_parameterization,
              "Online parameterization|de|Online-Parametrierung|fr|Paramétrisation en ligne|es|Parametrización en línea|it|Configurazione in linea|jp|オンライン パラメーター設定"
            );


            // The text of the online diagnosis entry is just "Diagnosis"; only the key says it is
            // online.
            Label.Add(
              enumTLO.root_menu_online_diagnosis,
              "Diagnosis|de|Diagnose|fr|Diagnostic|es|Diagnóstico|it|Diagnostica|jp|診断"
            );

            // label_function_reset at the end registers the same English, German and Japanese
            // "Reset" texts again and leaves out French, Spanish and Italian.
            Label.Add(
              enumTLO.root_menu_online_reset,
              "Reset|de|Zurücksetzen|fr|Réinitialisation|es|Reiniciar|it|Ripristina|jp|リセット"
            );
            // This is the root menu's Self-Test label. method_perform_self_test below uses the
            // longer "Perform Self-Test", and label_function_self_test repeats this English text
            // with German and Japanese only.
            Label.Add(
              enumTLO.root_menu_online_self_test,
              "Self-Test|de|Selbsttest|fr|Auto-test|es|Autotest|it|Autodiagnosi|jp|セルフテスト"
            );

            // Atlas button labels
            Label.Add(
              enumTLO.label_button_apply,
              "Apply|de|Übernehmen|fr|Appliquer|es|Aplicar|it|Applica|jp|適用"
            );

           


            // Backplane variables
            Label.Add(
              enumTLO.var_device_name,
              "Device Name|de|Gerätename|fr|Nom d'appareil|es|Nombre del equipo|it|Nome del dispositivo|jp|デバイス名"
            );
            // Long Tag and Device Tag are separate keys, and the German text keeps "Long Tag" in
            // English.
            Label.Add(
              enumTLO.var_long_tag,
              "Long Tag|de|Long Tag|fr|Etiquette longue|es|Etiqueta (TAG) larga|it|Tag lungo|jp|ロングタグ"
            );
            // var_short_tag gets word for word the texts given to __DDC__TAG at the top. Because
            // they are separate keys, each needs its own Add, and changing one text leaves the
            // other as it is.
            Label.Add(
              enumTLO.var_short_tag,
              "Device Tag|de|Geräte-Tag|fr|Etiquette d'appareil|es|Etiqueta (TAG) del equipo|it|Tag del dispositivo|jp|デバイス タグ"
            );
            Label.Add(
              enumTLO.var_descriptor,
              "Descriptor|de|Deskriptor|fr|Descripteur|es|Descriptor|it|Descrittore|jp|デスクリプタ"
            );
            Label.Add(
              enumTLO.var_message,
              "Message|de|Nachricht|fr|Message|es|Mensaje|it|Messaggio|jp|メッセージ"
            );
            Label.Add(
              enumTLO.var_date_code,
              "Date Code|de|Datumscode|fr|Code de données|es|Código de la fecha|it|Codice della data|jp|日付コード"
            );
            Label.Add(
              enumTLO.var_serial_number,
              "Serial Number|de|Seriennummer|fr|Numéro de série|es|Número de serie|it|Numero di serie|jp|シリアル番号"
            );
            // Order Code and Ext. Order Code are separate keys. For the extended one, the French
            // and Spanish texts use a wording about an identifier instead of repeating "order
            // code".
            Label.Add(
              enumTLO.var_order_code,
              "Order Code|de|Bestellnummer|fr|Code de commande|es|Código de pedido|it|Codice d'ordine|jp|オーダーコード"
            );
            Label.Add(
              enumTLO.var_ext_order_code,
              "Ext. Order Code|de|Erweiterte Bestellnummer|fr|Ident. de commande|es|Identificador de pedido|it|Codice d'ordine esteso|jp|拡張オーダーコード"
            );
            // The name of this variable matches the en_country_code_ entries registered further
            // down, each of which comes with its own integer.
            Label.Add(
              enumTLO.var_country_code,
              "Country Code|de|Ländercode|fr|Code pays|es|Código del país|it|Codice del paese|jp|国コード"
            );
            // The name of this variable matches the two en_si_units_only_ entries registered below
            // with 0 and 1.
            Label.Add(
              enumTLO.var_si_units_only,
              "SI Units Only|de|Nur SI-Einheiten|fr|Unités SI uniquement|es|Sólo unidades SI|it|Solo unità ingegneristiche SI|jp|SIユニットのみ"
            );
            Label.Add(
              enumTLO.var_network_id,
              "Network Identification|de|Netzwerkidentifizierung|fr|Identification de réseau|es|Identificación de red|it|Identificazione di rete|jp|ネットワーク識別"
            );
            Label.Add(
              enumTLO.var_radio_power,
              "Radio Power|de|Funkleistung|fr|Alimentation de la radio|es|Potencia de emisión|it|Potenza del segnale radio|jp|無線出力"
            );
            // This is the first of four join key parts. Each label gives its position out of four
            // and says the part is hexadecimal, and the German, French, Spanish and Italian texts
            // call it a network password.
            Label.Add(
              enumTLO.var_join_key_1,
              "Join Key Part 1 of 4 (hex)|de|Netzwerkpasswort Teil 1 von 4 (Hexadezimal)|fr|Mot de passe réseau partie 1 de 4 (hexadécimale)|es|Contraseña de red Parte 1 de 4 (hexadecimal)|it|Password di rete Parte 1 di 4 (hexadecimale)|jp|接続キー 4部のうちの第1部\u3000(16進)"
            );
            Label.Add(
              enumTLO.var_join_key_2,
              "Join Key Part 2 of 4 (hex)|de|Netzwerkpasswort Teil 2 von 4 (Hexadezimal)|fr|Mot de passe réseau partie 2 de 4 (hexadécimale)|es|Contraseña de red Parte 2 de 4 (hexadecimal)|it|Password di rete Parte 2 di 4 (hexadecimale)|jp|接続キー 4部のうちの第2部\u3000(16進)"
            );
            Label.Add(
              enumTLO.var_join_key_3,
              "Join Key Part 3 of 4 (hex)|de|Netzwerkpasswort Teil 3 von 4 (Hexadezimal)|fr|Mot de passe réseau partie 3 de 4 (hexadécimale)|es|Contraseña de red Parte 3 de 4 (hexadecimal)|it|Password di rete Parte 3 di 4 (hexadecimale)|jp|接続キー 4部のうちの第3部\u3000(16進)"
            );
            Label.Add(
              enumTLO.var_join_key_4,
              "Join Key Part 4 of 4 (hex)|de|Netzwerkpasswort Teil 4 von 4 (Hexadezimal)|fr|Mot de passe réseau partie 4 de 4 (hexadécimale)|es|Contraseña de red Parte 4 de 4 (hexadecimal)|it|Password di rete Parte 4 di 4 (hexadecimale)|jp|接続キー 4部のうちの第4部\u3000(16進)"
            );
            // Execute Join labels the joining method. _csrc8NetworkIDChangePend also refers to a
            // join, saying a new network ID is used at the next one.
            Label.Add(
              enumTLO.method_join_network,
              "Execute Join|de|Verbindung herstellen|fr|Exécution de la connexion|es|Establecimiento de comunicación|it|Esegui connessione|jp|接続の実行"
            );
            // This key and the entries after it carry only German and Japanese besides English, so
            // French, Spanish and Italian have no segment in these strings.
            Label.Add(
             enumTLO.var_addressing_mode,
             "Addressing Mode|de|Adressierungsmethode|jp|アドレス指定モード"
            );
            // There are four addressing-mode entries with the integers 0 to 3, one each. The
            // English texts are camelCase words such as shortAddress, while the German and
            // Japanese texts are translated.
            Label.Add(enumTLO.en_addressing_mode_short_address, "shortAddress|de|Polling-Adresse|jp|ショートアドレス", 0);
            Label.Add(enumTLO.en_addressing_mode_short_tag, "shortTag|de|Kurzbezeichnung|jp|ショートタグ", 1);
            Label.Add(enumTLO.en_addressing_mode_long_tag, "longTag|de|Bezeichnung|jp|ロングタグ", 2);
            Label.Add(enumTLO.en_addressing_mode_long_address, "longAddress|de|Addresse|jp|ロングアドレス", 3);

            // Active Protocol ID is followed by six entries numbered 0 to 5, again with German and
            // Japanese only.
            Label.Add(
             enumTLO.var_active_protocol_id,
             "Active Protocol ID|de|Aktive Protokoll ID|jp|アクティブ プロトコルＩＤ"
            );
            Label.Add(enumTLO.en_active_protocol_id_hart_basic,        "HART Basic|de|HART Basic|jp|HART Basic", 0);
            Label.Add(enumTLO.en_active_protocol_id_hart_fsk,         "HART FSK|de|HART FSK|jp|HART FSK", 1);
            // WirelessHART is the only one of the six whose English text is a single word. Its
            // Japanese text is translated rather than copied.
            Label.Add(enumTLO.en_active_protocol_id_hart_wireless,    "WirelessHART|de|WirelessHART|jp|HART ワイヤレス", 2);
            Label.Add(enumTLO.en_active_protocol_id_hart_rs485, "HART RS485|de|HART RS485|jp|HART RS485", 3);
            // Infrared is translated in German and Japanese, while Basic, FSK, RS485 and IP stay
            // the same in every language they have.
            Label.Add(enumTLO.en_active_protocol_id_hart_infrared, "HART Infrared|de|HART Infrarot|jp|HART赤外線", 4);
            Label.Add(enumTLO.en_active_protocol_id_hart_ip, "HART IP|de|HART IP|jp|HART IP", 5);
            // Retries has texts in all five languages again, unlike the addressing and protocol
            // entries above it.
            Label.Add(
             enumTLO.var_retry_count,
             "Retries|de|Wiederholungsversuche|fr|Relances|es|Número de intentos|it|Tentativi|jp|再試行"
            );
            // Device, software and hardware revision come in that order, followed by the universal
            // command revision, whose German and Italian texts keep "Universal Command Revision"
            // in English.
            Label.Add(
              enumTLO.var_device_revision_level,
              "Device Revision|de|Geräterevision|fr|Révision appareil|es|Revisión del equipo|it|Revisione del dispositivo|jp|デバイス リビジョン"
            );
            Label.Add(
              enumTLO.var_software_revision_level,
              "Software  Revision|de|Softwarerevision|fr|Révision logiciel|es|Revisión del software|it|Revisione software|jp|ソフトウェア リビジョン"
            );
            Label.Add(
              enumTLO.var_hardware_revision_level_and_physical_signaling_code,
              "Hardware Revision|de|Hardwarerevision|fr|Révision matériel|es|Revisión del hardware|it|Revisione hardware|jp|ハードウェア リビジョン"
            );
            Label.Add(
              enumTLO.var_hart_protocol_major_revision,
              "Universal Command Revision|de|Universal Command Revision|fr|Révision commande universelle|es|Revisión de los comandos universales (Universal Command Revision)|it|Universal Command Revision|jp|ユニバーサルコマンド リビジョン"
            );

            // Backplane menues
            Label.Add(
              enumTLO.menu_diag_identification,
              "Identification|de|Identifizierung|fr|Identification|es|Identificación|it|Identificazione|jp|識別"
            );
            // Wireless communication is registered under two keys, the second with a _print
            // suffix, with identical texts in every language. Both Adds are needed because the
            // keys differ.
            Label.Add(
              enumTLO.menu_diag_wireless_communication,
              "Wireless Communication|de|Drahtlose Kommunikation|fr|Communication sans fil|es|Comunicación inalámbrica|it|Comunicazione wireless|jp|ワイヤレス通信"
            );
            Label.Add(
              enumTLO.menu_diag_wireless_communication_print,
              "Wireless Communication|de|Drahtlose Kommunikation|fr|Communication sans fil|es|Comunicación inalámbrica|it|Comunicazione wireless|jp|ワイヤレス通信"
            );
            // Wired communication sits next to the two wireless keys and has texts of its own.
            Label.Add(
              enumTLO.menu_diag_wired_communication,
              "Wired Communication|de|Drahtgebundene Kommunikation|fr|Communication câblée|es|Comunicación por cable|it|Comunicazione cablata|jp|有線通信"
            );
            // Every language keeps "NE107" unchanged and translates only the word for status.
            Label.Add(
              enumTLO.var_diagnostic_status,
              "NE107 Status|de|Status NE107|fr|Etat NE107|es|Estado NE107|it|Stato NE107|jp|NE107 ステータス"
            );
            // There are six device-specific status labels, 0 to 5, one key each, and in every
            // language only the digit at the end differs.
            Label.Add(
              enumTLO.var_device_specific_status_0,
              "Device-Specific Status 0|de|Gerätespezifischer Status 0|fr|Etat spécifique à l'appareil 0|es|Estado específico de equipo 0|it|Stato specifico del dispositivo 0|jp|デバイス特有 ステータス0"
            );
            Label.Add(
              enumTLO.var_device_specific_status_1,
              "Device-Specific Status 1|de|Gerätespezifischer Status 1|fr|Etat spécifique à l'appareil 1|es|Estado específico de equipo 1|it|Stato specifico del dispositivo 1|jp|デバイス特有 ステータス1"
            );
            Label.Add(
              enumTLO.var_device_specific_status_2,
              "Device-Specific Status 2|de|Gerätespezifischer Status 2|fr|Etat spécifique à l'appareil 2|es|Estado específico de equipo 2|it|Stato specifico del dispositivo 2|jp|デバイス特有 ステータス2"
            );
            Label.Add(
              enumTLO.var_device_specific_status_3,
              "Device-Specific Status 3|de|Gerätespezifischer Status 3|fr|Etat spécifique à l'appareil 3|es|Estado específico de equipo 3|it|Stato specifico del dispositivo 3|jp|デバイス特有 ステータス3"
            );
            Label.Add(
              enumTLO.var_device_specific_status_4,
              "Device-Specific Status 4|de|Gerätespezifischer Status 4|fr|Etat spécifique à l'appareil 4|es|Estado específico de equipo 4|it|Stato specifico del dispositivo 4|jp|デバイス特有 ステータス4"
            );
            Label.Add(
              enumTLO.var_device_specific_status_5,
              "Device-Specific Status 5|de|Gerätespezifischer Status 5|fr|Etat spécifique à l'appareil 5|es|Estado específico de equipo 5|it|Stato specifico del dispositivo 5|jp|デバイス特有 ステータス5"
            );
            Label.Add(
              enumTLO.var_extended_device_status,
              "Extended Device Status|de|Allgemeiner Gerätestatus|fr|Etat d'appareil étendu|es|Estado ampliado del equipo|it|Stato esteso del dispositivo|jp|拡張デバイスステータス"
            );
            Label.Add(
              enumTLO.var_device_operating_mode,
              "Device Operating Mode|de|Betriebsmodus des Gerätes|fr|Mode de fonctionnement de l'appareil|es|Modo operativo del equipo|it|Modalità operativa del dispositivo|jp|デバイス動作モード"
            );
            // The standardized status labels registered here are 0, 2 and 3. Between 0 and 2 in
            // this sequence the code registers var_analog_channel_saturated.
            Label.Add(
              enumTLO.var_standardized_status_0,
              "Standardized Status 0|de|Standardisierter Status 0|fr|Etat standardisé 0|es|Estado de estandarización 0|it|Stato standardizzato 0|jp|標準化された ステータス0"
            );
            // This is the only label in the run that names a condition, a saturated analog
            // channel, rather than a status number.
            Label.Add(
              enumTLO.var_analog_channel_saturated,
              "Analog Channel Saturated|de|Analogkanal über Bereichsendwert|fr|Canal analogique saturé|es|Canal analógico saturado|it|Canale analogico saturato|jp|アナログチャネル 飽和"
            );
            Label.Add(
              enumTLO.var_standardized_status_2,
              "Standardized Status 2|de|Standardisierter Status 2|fr|Etat standardisé 2|es|Estado de estandarización 2|it|Stato standardizzato 2|jp|標準化された ステータス2"
            );
            Label.Add(
              enumTLO.var_standardized_status_3,
              "Standardized Status 3|de|Standardisierter Status 3|fr|Etat standardisé 3|es|Estado de estandarización 3|it|Stato standardizzato 3|jp|標準化された ステータス3"
            );
            // Perform Self-Test labels the method, and it shares the "Self-Test" wording with the
            // root menu entry above.
            Label.Add(
              enumTLO.method_perform_self_test,
              "Perform Self-Test|de|Selbsttest durchführen|fr|Exécuter l'auto-test|es|Ejecutar test de autocomprobación|it|Esegui autodiagnosi|jp|セルフテストの実行"
            );
            // Device Reset labels the reset method. The root menu entry uses the shorter "Reset",
            // and _cstrConfirmReset holds the text that warns the connection will be lost.
            Label.Add(
              enumTLO.method_reset,
              "Device Reset|de|Gerät zurücksetzen|fr|Réinitialisation appareil|es|Reiniciar equipo|it|Reimposta dispositivo|jp|デバイス リセット"
            );
            Label.Add(
              enumTLO.var_timestamp_of_status,
              "Timestamp of Status|de|Zeitstempel Status|fr|Horodatage de l'état|es|Marca temporal de estado|it|Marcatura oraria dello stato|jp|ステータスのタイムスタンプ"
            );

          // The unit entries start at integer 0, "Invalid Value", and run without a gap to 156,
          // dB, further down. Many unit texts are the same in every language, but all language
          // segments are still written out so that every string keeps the same layout.
          Label.Add(enumTLO.en_unit_code_Invalid_Value,"Invalid Value|de|Ungültiger Wert|fr|Valeur incorrecte|es|Valor no válido|it|Valore non valido|jp|無効な値",0 );
          // The Spanish text adds a description in words and puts the symbol in brackets, while
          // the other languages keep the bare symbol.
          Label.Add(enumTLO.en_unit_code_inH2O,"inH2O|de|inH2O|fr|inH2O|es|Columna de agua (inH2O)|it|inH2O|jp|inH2O",1 );
          Label.Add(enumTLO.en_unit_code_inHg,"inHg|de|inHg|fr|inHg|es|Columna de mercurio (inHg)|it|inHg|jp|inHg",2 );
          Label.Add(enumTLO.en_unit_code_ftH2O,"ftH2O|de|ftH2O|fr|ftH2O|es|Columna de agua (ftH2O)|it|ftH2O|jp|ftH2O",3 );
          Label.Add(enumTLO.en_unit_code_mmH2O,"mmH2O|de|mmH2O|fr|mmH2O|es|Columna de agua (mmH2O)|it|mmH2O|jp|mmH2O",4 );
          Label.Add(enumTLO.en_unit_code_mmHg,"mmHg|de|mmHg|fr|mmHg|es|Columna de mercurio (mmHg)|it|mmHg|jp|mmHg",5 );
          Label.Add(enumTLO.en_unit_code_psi,"psi|de|psi|fr|psi|es|psi|it|psi|jp|psi",6 );
          Label.Add(enumTLO.en_unit_code_bar,"bar|de|bar|fr|bar|es|bar|it|bar|jp|bar",7 );
          Label.Add(enumTLO.en_unit_code_mbar,"mbar|de|mbar|fr|mbar|es|mbar|it|mbar|jp|mbar",8 );
          Label.Add(enumTLO.en_unit_code_g_Sqcm,"g/Sqcm|de|g/Sqcm|fr|g/Sqcm|es|g/cm2|it|g/Sqcm|jp|g/Sqcm",9 );
          Label.Add(enumTLO.en_unit_code_kg_Sqcm,"kg/Sqcm|de|kg/Sqcm|fr|kg/Sqcm|es|kg/cm2|it|kg/Sqcm|jp|kg/Sqcm",10 );
          Label.Add(enumTLO.en_unit_code_Pa,"Pa|de|Pa|fr|Pa|es|Pa|it|Pa|jp|Pa",11 );
          Label.Add(enumTLO.en_unit_code_kPa,"kPa|de|kPa|fr|kPa|es|kPa|it|kPa|jp|kPa",12 );
          Label.Add(enumTLO.en_unit_code_torr,"torr|de|torr|fr|torr|es|torr|it|torr|jp|torr",13 );
          Label.Add(enumTLO.en_unit_code_atm,"atm|de|atm|fr|atm|es|atm|it|atm|jp|atm",14 );
          Label.Add(enumTLO.en_unit_code_Cuft_min,"Cuft/min|de|Cuft/min|fr|Cuft/min|es|ft3/min|it|Cuft/min|jp|Cuft/min",15 );
          Label.Add(enumTLO.en_unit_code_gal_min,"gal/min|de|gal/min|fr|gal/min|es|gal/min|it|gal/min|jp|gal/min",16 );
          // German and Spanish write a lowercase l (l/min) where English has L. The integer 17 is
          // the same whatever the text says.
          Label.Add(enumTLO.en_unit_code_L_min,"L/min|de|l/min|fr|L/min|es|l/min|it|l/min|jp|L/min",17 );
          Label.Add(enumTLO.en_unit_code_Impgal_min,"Impgal/min|de|Impgal/min|fr|Impgal/min|es|Impgal/min|it|Impgal/min|jp|Impgal/min",18 );
          // English keeps the ASCII form Cum/h, German, French, Italian and Japanese use the
          // superscript ³, and Spanish writes m3. The Cum entries below follow the same split,
          // while the Cuft entries mostly keep Cuft and become ft3 in Spanish.
          Label.Add(enumTLO.en_unit_code_Cum_h,"Cum/h|de|m³/h|fr|m³/h|es|m3/h|it|m³/h|jp|m³/h",19 );
          Label.Add(enumTLO.en_unit_code_ft_s,"ft/s|de|ft/s|fr|ft/s|es|pies/s|it|ft/s|jp|ft/s",20 );
          Label.Add(enumTLO.en_unit_code_m_s,"m/s|de|m/s|fr|m/s|es|m/s|it|m/s|jp|m/s",21 );
          Label.Add(enumTLO.en_unit_code_gal_s,"gal/s|de|gal/s|fr|gal/s|es|gal/s|it|gal/s|jp|gal/s",22 );
          Label.Add(enumTLO.en_unit_code_MMgal_d,"MMgal/d|de|MMgal/d|fr|MMgal/d|es|MMgal/d|it|MMgal/d|jp|MMgal/d",23 );
          Label.Add(enumTLO.en_unit_code_L_s,"L/s|de|l/s|fr|L/s|es|l/s|it|L/s|jp|L/s",24 );
          Label.Add(enumTLO.en_unit_code_ML_d,"ML/d|de|ML/d|fr|ML/d|es|Ml/d|it|ML/d|jp|ML/d",25 );
          Label.Add(enumTLO.en_unit_code_Cuft_s,"Cuft/s|de|Cuft/s|fr|Cuft/s|es|ft3/s|it|Cuft/s|jp|ft³/s",26 );
          Label.Add(enumTLO.en_unit_code_Cuft_d,"Cuft/d|de|Cuft/d|fr|Cuft/d|es|ft3/d|it|Cuft/d|jp|ft³/d",27 );
          Label.Add(enumTLO.en_unit_code_Cum_s,"Cum/s|de|m³/s|fr|m³/s|es|m3/s|it|m³/s|jp|m³/s",28 );
          Label.Add(enumTLO.en_unit_code_Cum_d,"Cum/d|de|m³/d|fr|m³/d|es|m3/d|it|m³/d|jp|m³/d",29 );
          Label.Add(enumTLO.en_unit_code_Impgal_h,"Impgal/h|de|Impgal/h|fr|Impgal/h|es|Impgal/h|it|Impgal/h|jp|Impgal/h",30 );
          Label.Add(enumTLO.en_unit_code_Impgal_d,"Impgal/d|de|Impgal/d|fr|Impgal/d|es|Impgal/d|it|Impgal/d|jp|Impgal/d",31 );
          // The degree sign ° is written into the source directly rather than as an escape, so the
          // file's encoding has to keep it intact for the label to show correctly.
          Label.Add(enumTLO.en_unit_code_degree_C,"°C|de|°C|fr|°C|es|°C|it|°C|jp|°C",32 );
          Label.Add(enumTLO.en_unit_code_degree_F,"°F|de|°F|fr|°F|es|°F|it|°F|jp|°F",33 );
          Label.Add(enumTLO.en_unit_code_degree_R,"°R|de|°R|fr|°R|es|°R|it|°R|jp|°R",34 );
          // Kelvin is spelled out, closing the temperature entries 32 to 35, which run °C, °F, °R
          // and then Kelvin.
          Label.Add(enumTLO.en_unit_code_Kelvin,"Kelvin|de|Kelvin|fr|Kelvin|es|Kelvin|it|Kelvin|jp|Kelvin",35 );
          Label.Add(enumTLO.en_unit_code_mV,"mV|de|mV|fr|mV|es|mV|it|mV|jp|mV",36 );
          // German capitalizes Ohm, and the other languages keep the lowercase ohm.
          Label.Add(enumTLO.en_unit_code_ohm,"ohm|de|Ohm|fr|ohm|es|ohm|it|ohm|jp|ohm",37 );
          Label.Add(enumTLO.en_unit_code_Hz,"Hz|de|Hz|fr|Hz|es|Hz|it|Hz|jp|Hz",38 );
          Label.Add(enumTLO.en_unit_code_mA,"mA|de|mA|fr|mA|es|mA|it|mA|jp|mA",39 );
          Label.Add(enumTLO.en_unit_code_gal,"gal|de|gal|fr|gal|es|gal|it|gal|jp|gal",40 );
          // This is the bare liter at 41. German and Spanish lowercase it, as they do in the
          // per-time liter entries.
          Label.Add(enumTLO.en_unit_code_L,"L|de|l|fr|L|es|l|it|L|jp|L",41 );
          Label.Add(enumTLO.en_unit_code_Impgal,"Impgal|de|Impgal|fr|Impgal|es|Impgal|it|Impgal|jp|Impgal",42 );
          Label.Add(enumTLO.en_unit_code_Cum,"Cum|de|m³|fr|m³|es|m3|it|m³|jp|m³",43 );
          Label.Add(enumTLO.en_unit_code_ft,"ft|de|ft|fr|ft|es|pies|it|ft|jp|ft",44 );
          Label.Add(enumTLO.en_unit_code_m,"m|de|m|fr|m|es|m|it|m|jp|m",45 );
          Label.Add(enumTLO.en_unit_code_bbl,"bbl|de|bbl|fr|bbl|es|bbl|it|bbl|jp|bbl",46 );
          Label.Add(enumTLO.en_unit_code_in,"in|de|in|fr|in|es|pulgadas|it|in|jp|in",47 );
          Label.Add(enumTLO.en_unit_code_cm,"cm|de|cm|fr|cm|es|cm|it|cm|jp|cm",48 );
          Label.Add(enumTLO.en_unit_code_mm,"mm|de|mm|fr|mm|es|mm|it|mm|jp|mm",49 );
          Label.Add(enumTLO.en_unit_code_min,"min|de|min|fr|min|es|min|it|min|jp|min",50 );
          Label.Add(enumTLO.en_unit_code_s,"s|de|s|fr|s|es|s|it|s|jp|s",51 );
          Label.Add(enumTLO.en_unit_code_h,"h|de|h|fr|h|es|h|it|h|jp|h",52 );
          Label.Add(enumTLO.en_unit_code_d,"d|de|d|fr|d|es|d|it|d|jp|d",53 );
          Label.Add(enumTLO.en_unit_code_cSt,"cSt|de|cSt|fr|cSt|es|cSt|it|cSt|jp|cSt",54 );
          Label.Add(enumTLO.en_unit_code_cP,"cP|de|cP|fr|cP|es|cP|it|cP|jp|cP",55 );
          Label.Add(enumTLO.en_unit_code_uMho,"uMho|de|uMho|fr|uMho|es|uMho|it|uMho|jp|uMho",56 );
          // Percent at 57 is the bare sign in every language. Later percent entries (105, 106, 148
          // to 150, 160 and 161) add a word before or after it.
          Label.Add(enumTLO.en_unit_code_percent,"%|de|%|fr|%|es|%|it|%|jp|%",57 );
          Label.Add(enumTLO.en_unit_code_V,"V|de|V|fr|V|es|V|it|V|jp|V",58 );
          Label.Add(enumTLO.en_unit_code_pH,"pH|de|pH|fr|pH|es|pH|it|pH|jp|pH",59 );
          Label.Add(enumTLO.en_unit_code_g,"g|de|g|fr|g|es|g|it|g|jp|g",60 );
          Label.Add(enumTLO.en_unit_code_kg,"kg|de|kg|fr|kg|es|kg|it|kg|jp|kg",61 );
          // MetTon, STon and LTon stay unchanged in nearly every language, and the per-time forms
          // at 77 to 79, 84 to 86, 87 and 88 build on them.
          Label.Add(enumTLO.en_unit_code_MetTon,"MetTon|de|MetTon|fr|MetTon|es|MetTon|it|MetTon|jp|MetTon",62 );
          Label.Add(enumTLO.en_unit_code_lb,"lb|de|lb|fr|lb|es|libras|it|lb|jp|lb",63 );
          Label.Add(enumTLO.en_unit_code_STon,"STon|de|STon|fr|STon|es|STon|it|STon|jp|STon",64 );
          Label.Add(enumTLO.en_unit_code_LTon,"LTon|de|LTon|fr|LTon|es|LTon|it|LTon|jp|LTon",65 );
          Label.Add(enumTLO.en_unit_code_mS_cm,"mS/cm|de|mS/cm|fr|mS/cm|es|mS/cm|it|mS/cm|jp|mS/cm",66 );
          Label.Add(enumTLO.en_unit_code_uS_cm,"uS/cm|de|uS/cm|fr|uS/cm|es|uS/cm|it|uS/cm|jp|uS/cm",67 );
          Label.Add(enumTLO.en_unit_code_newton,"newton|de|Newton|fr|newton|es|newton|it|newton|jp|newton",68 );
          // This is the first unit text of more than one word. Most languages translate it, but
          // Japanese keeps "newton meter" in Latin letters.
          Label.Add(enumTLO.en_unit_code_newton_meter,"newton meter|de|Newton-Meter|fr|newton-mètre|es|newton metro|it|metro newton|jp|newton meter",69 );
          Label.Add(enumTLO.en_unit_code_g_s,"g/s|de|g/s|fr|g/s|es|g/s|it|g/s|jp|g/s",70 );
          Label.Add(enumTLO.en_unit_code_g_min,"g/min|de|g/min|fr|g/min|es|g/min|it|g/min|jp|g/min",71 );
          Label.Add(enumTLO.en_unit_code_g_h,"g/h|de|g/h|fr|g/h|es|g/h|it|g/h|jp|g/h",72 );
          Label.Add(enumTLO.en_unit_code_kg_s,"kg/s|de|kg/s|fr|kg/s|es|kg/s|it|kg/s|jp|kg/s",73 );
          Label.Add(enumTLO.en_unit_code_kg_min,"kg/min|de|kg/min|fr|kg/min|es|kg/min|it|kg/min|jp|kg/min",74 );
          Label.Add(enumTLO.en_unit_code_kg_h,"kg/h|de|kg/h|fr|kg/h|es|kg/h|it|kg/h|jp|kg/h",75 );
          Label.Add(enumTLO.en_unit_code_kg_d,"kg/d|de|kg/d|fr|kg/d|es|kg/d|it|kg/d|jp|kg/d",76 );
          Label.Add(enumTLO.en_unit_code_MetTon_min,"MetTon/min|de|MetTon/min|fr|MetTon/min|es|MetTon/min|it|MetTon/min|jp|MetTon/min",77 );
          Label.Add(enumTLO.en_unit_code_MetTon_h,"MetTon/h|de|MetTon/h|fr|MetTon/h|es|MetTon/h|it|MetTon/h|jp|MetTon/h",78 );
          Label.Add(enumTLO.en_unit_code_MetTon_d,"MetTon/d|de|MetTon/d|fr|MetTon/d|es|MetTon/d|it|MetTon/d|jp|MetTon/d",79 );
          Label.Add(enumTLO.en_unit_code_lb_s,"lb/s|de|lb/s|fr|lb/s|es|lb/s|it|lb/s|jp|lb/s",80 );
          Label.Add(enumTLO.en_unit_code_lb_min,"lb/min|de|lb/min|fr|lb/min|es|lb/min|it|lb/min|jp|lb/min",81 );
          Label.Add(enumTLO.en_unit_code_lb_h,"lb/h|de|lb/h|fr|lb/h|es|lb/h|it|lb/h|jp|lb/h",82 );
          Label.Add(enumTLO.en_unit_code_lb_d,"lb/d|de|lb/d|fr|lb/d|es|lb/d|it|lb/d|jp|lb/d",83 );
          Label.Add(enumTLO.en_unit_code_STon_min,"STon/min|de|STon/min|fr|STon/min|es|STon/min|it|STon/min|jp|STon/min",84 );
          Label.Add(enumTLO.en_unit_code_STon_h,"STon/h|de|STon/h|fr|STon/h|es|STon/h|it|STon/h|jp|STon/h",85 );
          Label.Add(enumTLO.en_unit_code_STon_d,"STon/d|de|STon/d|fr|STon/d|es|St/d|it|STon/d|jp|STon/d",86 );
          Label.Add(enumTLO.en_unit_code_LTon_h,"LTon/h|de|LTon/h|fr|LTon/h|es|LTon/h|it|LTon/h|jp|LTon/h",87 );
          Label.Add(enumTLO.en_unit_code_LTon_d,"LTon/d|de|LTon/d|fr|LTon/d|es|LTon/d|it|LTon/d|jp|LTon/d",88 );
          Label.Add(enumTLO.en_unit_code_datherm,"datherm|de|datherm|fr|datherm|es|datherm|it|datherm|jp|datherm",89 );
          Label.Add(enumTLO.en_unit_code_SGU,"SGU|de|SGU|fr|SGU|es|SGU|it|SGU|jp|SGU",90 );
          // The density entries 91 to 98 mix ASCII and superscript forms in the same way as the
          // volume units. German, for example, writes g/cm³ where English has g/Cucm.
          Label.Add(enumTLO.en_unit_code_g_Cucm,"g/Cucm|de|g/cm³|fr|g/Cucm|es|g/cm3|it|g/cm³|jp|g/cm³",91 );
          Label.Add(enumTLO.en_unit_code_kg_Cum,"kg/Cum|de|kg/m³|fr|kg/m³|es|kg/m3|it|kg/m³|jp|kg/m³",92 );
          Label.Add(enumTLO.en_unit_code_lb_gal,"lb/gal|de|lb/gal|fr|lb/gal|es|lb/gal|it|lb/gal|jp|lb/gal",93 );
          Label.Add(enumTLO.en_unit_code_lb_Cuft,"lb/Cuft|de|lb/Cuft|fr|lb/Cuft|es|lb/ft3|it|lb/Cuft|jp|lb/Cuft",94 );
          Label.Add(enumTLO.en_unit_code_g_mL,"g/mL|de|g/ml|fr|g/mL|es|g/mL|it|g/ml|jp|g/mL",95 );
          Label.Add(enumTLO.en_unit_code_kg_L,"kg/L|de|kg/l|fr|kg/L|es|kg/L|it|kg/L|jp|kg/L",96 );
          Label.Add(enumTLO.en_unit_code_g_L,"g/L|de|g/l|fr|g/L|es|g/L|it|g/L|jp|g/L",97 );
          Label.Add(enumTLO.en_unit_code_lb_Cuin,"lb/Cuin|de|lb/Cuin|fr|lb/Cuin|es|lb/pulg.3|it|lb/Cuin|jp|lb/Cuin",98 );
          Label.Add(enumTLO.en_unit_code_STon_Cuyd,"STon/Cuyd|de|STon/Cuyd|fr|STon/Cuyd|es|STon/yd3|it|STon/Cuyd|jp|STon/Cuyd",99 );
          // Degree-scale entries such as °Twad, °Brix, °Baum and °API are identical in every
          // language.
          Label.Add(enumTLO.en_unit_code_degree_Twad,"°Twad|de|°Twad|fr|°Twad|es|°Twad|it|°Twad|jp|°Twad",100 );
          Label.Add(enumTLO.en_unit_code_degree_Brix,"°Brix|de|°Brix|fr|°Brix|es|°Brix|it|°Brix|jp|°Brix",101 );
          Label.Add(enumTLO.en_unit_code_degree_Baum_hv,"°Baum hv|de|°Baum hv|fr|°Baum hv|es|°Baum hv|it|°Baum hv|jp|°Baum hv",102 );
          Label.Add(enumTLO.en_unit_code_degree_Baum_lt,"°Baum lt|de|°Baum lt|fr|°Baum lt|es|°Baum lt|it|°Baum lt|jp|°Baum lt",103 );
          Label.Add(enumTLO.en_unit_code_degree_API,"°API|de|°API|fr|°API|es|°API|it|°API|jp|°API",104 );
          // For the two % sol- entries, 105 and 106, only the Italian text differs from the
          // English.
          Label.Add(enumTLO.en_unit_code_percent_sol_wt,"% sol-wt|de|% sol-wt|fr|% sol-wt|es|% sol-wt|it|% valore nominale|jp|% sol-wt",105 );
          Label.Add(enumTLO.en_unit_code_percent_sol_vol,"% sol-vol|de|% sol-vol|fr|% sol-vol|es|% sol-vol|it|% volume nominale|jp|% sol-vol",106 );
          Label.Add(enumTLO.en_unit_code_degree_Ball,"°Ball|de|°Ball|fr|°Ball|es|°Ball|it|°Ball|jp|°Ball",107 );
          // German, French and Japanese keep "proof" in English for these two entries, while
          // Spanish and Italian translate it.
          Label.Add(enumTLO.en_unit_code_proof_vol,"proof/vol|de|proof/vol|fr|proof/vol|es|muestra/vol|it|prova/vol|jp|proof/vol",108 );
          Label.Add(enumTLO.en_unit_code_proof_mass,"proof/mass|de|proof/mass|fr|proof/mass|es|muestra/mass|it|prova/massa|jp|proof/mass",109 );
          Label.Add(enumTLO.en_unit_code_bush,"bush|de|bush|fr|bush|es|bush|it|bush|jp|bush",110 );
          Label.Add(enumTLO.en_unit_code_Cuyd,"Cuyd|de|Cuyd|fr|Cuyd|es|yd3|it|Cuyd|jp|Cuyd",111 );
          Label.Add(enumTLO.en_unit_code_Cuft,"Cuft|de|Cuft|fr|Cuft|es|ft3|it|Cuft|jp|Cuft",112 );
          Label.Add(enumTLO.en_unit_code_Cuin,"Cuin|de|Cuin|fr|Cuin|es|pulgadas3|it|Cuin|jp|Cuin",113 );
          // From 114 the English texts spell the units out, as in "inch per second". The Japanese
          // texts for 114 to 116, 118 and 119 use abbreviations such as inch/sec and rps instead.
          Label.Add(enumTLO.en_unit_code_inches_per_second,"inch per second|de|Zoll pro Sekunde|fr|pouces par seconde|es|pulgadas por segundo|it|pollici/secondo|jp|inch/sec",114 );
          Label.Add(enumTLO.en_unit_code_inches_per_minute,"inch per minute|de|Zoll pro Minute|fr|pouces par minute|es|pulgadas por minuto|it|pollici/minuto|jp|inch/min",115 );
          Label.Add(enumTLO.en_unit_code_feet_per_minute,"feet per minute|de|Fuß pro Minute|fr|pieds par minute|es|pies por minuto|it|piedi/minuto|jp|ft/min",116 );
          Label.Add(enumTLO.en_unit_code_degree_per_s,"°/s|de|°/s|fr|°/s|es|°/s|it|°/s|jp|°/s",117 );
          Label.Add(enumTLO.en_unit_code_revolutions_per_second,"revolutions per second|de|Umdrehungen pro Sekunde|fr|tours par seconde|es|revoluciones por segundo|it|giri/secondo|jp|rps",118 );
          Label.Add(enumTLO.en_unit_code_revolutions_per_minute,"revolutions per minute|de|Umdrehungen pro Minute|fr|tours par minute|es|revoluciones por minuto|it|giri/minuto|jp|rpm",119 );
          Label.Add(enumTLO.en_unit_code_m_h,"m/h|de|m/h|fr|m/h|es|m/h|it|m/h|jp|m/h",120 );
          // For NmlCum/h at 121 the Japanese text keeps the English form, while the standalone
          // NmlCum at 166 uses Nmlm³ in Japanese.
          Label.Add(enumTLO.en_unit_code_NmlCum_h,"NmlCum/h|de|Nmlm³/h|fr|Nmlm³/h|es|Nmlm3/h|it|Nmlm³/h|jp|NmlCum/h",121 );
          Label.Add(enumTLO.en_unit_code_NmlL_h,"NmlL/h|de|NmlL/h|fr|NmlL/h|es|NmlL/h|it|NmlL/h|jp|NmlL/h",122 );
          Label.Add(enumTLO.en_unit_code_StdCuft_min,"StdCuft/min|de|StdCuft/min|fr|StdCuft/min|es|Stdft3/min|it|StdCuft/min|jp|StdCuft/min",123 );
          Label.Add(enumTLO.en_unit_code_bbl_liq_,"bbl(liq)|de|bbl(liq)|fr|bbl(liq)|es|bbl(liq)|it|bbl(liq)|jp|bbl(liq)",124 );
          Label.Add(enumTLO.en_unit_code_ounce,"ounce|de|Unze|fr|once|es|onzas|it|once|jp|ounce",125 );
          Label.Add(enumTLO.en_unit_code_ft_lbf,"ft lbf|de|ft lbf|fr|ft lbf|es|ft lbf|it|ft lbf|jp|ft lbf",126 );
          Label.Add(enumTLO.en_unit_code_kW,"kW|de|kW|fr|kW|es|kW|it|kW|jp|kW",127 );
          Label.Add(enumTLO.en_unit_code_kWh,"kWh|de|kWh|fr|kWh|es|kWh|it|kWh|jp|kWh",128 );
          Label.Add(enumTLO.en_unit_code_hp,"hp|de|hp|fr|hp|es|hp|it|hp|jp|hp",129 );
          Label.Add(enumTLO.en_unit_code_Cuft_h,"Cuft/h|de|Cuft/h|fr|Cuft/h|es|ft3/h|it|Cuft/h|jp|Cuft/h",130 );
          Label.Add(enumTLO.en_unit_code_Cum_min,"Cum/min|de|m³/min|fr|m³/min|es|m3/min|it|m³/min|jp|m³/min",131 );
          Label.Add(enumTLO.en_unit_code_bbl_s,"bbl/s|de|bbl/s|fr|bbl/s|es|bbl/s|it|bbl/s|jp|bbl/s",132 );
          Label.Add(enumTLO.en_unit_code_bbl_min,"bbl/min|de|bbl/min|fr|bbl/min|es|bbl/min|it|bbl/min|jp|bbl/min",133 );
          Label.Add(enumTLO.en_unit_code_bbl_h,"bbl/h|de|bbl/h|fr|bbl/h|es|bbl/h|it|bbl/h|jp|bbl/h",134 );
          Label.Add(enumTLO.en_unit_code_bbl_d,"bbl/d|de|bbl/d|fr|bbl/d|es|bbl/d|it|bbl/d|jp|bbl/d",135 );
          Label.Add(enumTLO.en_unit_code_gal_h,"gal/h|de|gal/h|fr|gal/h|es|gal/h|it|gal/h|jp|gal/h",136 );
          Label.Add(enumTLO.en_unit_code_Impgal_s,"Impgal/s|de|Impgal/s|fr|Impgal/s|es|Impgal/s|it|Impgal/s|jp|Impgal/s",137 );
          Label.Add(enumTLO.en_unit_code_L_h,"L/h|de|l/h|fr|L/h|es|L/h|it|l/h|jp|L/h",138 );
          Label.Add(enumTLO.en_unit_code_ppm,"ppm|de|ppm|fr|ppm|es|ppm|it|ppm|jp|ppm",139 );
          Label.Add(enumTLO.en_unit_code_Mcal_h,"Mcal/h|de|Mcal/h|fr|Mcal/h|es|Mcal/h|it|Mcal/h|jp|Mcal/h",140 );
          Label.Add(enumTLO.en_unit_code_MJ_h,"MJ/h|de|MJ/h|fr|MJ/h|es|MJ/h|it|MJ/h|jp|MJ/h",141 );
          Label.Add(enumTLO.en_unit_code_Btu_h,"Btu/h|de|Btu/h|fr|Btu/h|es|Btu/h|it|Btu/h|jp|Btu/h",142 );
          // "degrees" at 143 is spelled out and is separate from °/s at 117. The Japanese text
          // keeps the English word.
          Label.Add(enumTLO.en_unit_code_degrees,"degrees|de|Grad|fr|degrés|es|grados|it|gradi|jp|degrees",143 );
          // radian at 144 is the first unit whose Japanese text is in katakana, and several later
          // entries up to 155 are also written out in Japanese.
          Label.Add(enumTLO.en_unit_code_radian,"radian|de|Radiant|fr|radian|es|radianes|it|radiante|jp|ラジアン",144 );
          // Inch of water appears twice with different reference temperatures: 60 °F here at 145,
          // and 4 °C at 238 further down.
          Label.Add(enumTLO.en_unit_code_inches_of_water_at_60_degree_F,"inch of water at 60 °F|de|Zoll Wasser bei 60 °F|fr|pouce d'eau à 60 °F|es|pulgadas de agua a 60°F|it|pollici di acqua a 60 °F|jp|60 °Fにおける水のインチ数",145 );
          Label.Add(enumTLO.en_unit_code_micrograms_per_liter,"micrograms per liter|de|Mikrogramm/Liter|fr|microgrammes par litre|es|microgramos por litro|it|microgrammi/litro|jp|マイクログラム/1リットル",146 );
          Label.Add(enumTLO.en_unit_code_micrograms_per_cubic_meter,"micrograms per cubic meter|de|Mikrogramm/m³|fr|microgramme par mètre cube|es|microgramos por metro cúbico|it|microgrammi/metro cubo|jp|マイクログラム/１立方メートル",147 );
          Label.Add(enumTLO.en_unit_code_percent_consistency,"percent consistency|de|Prozent Stoffdichte|fr|pourcentage cohérence|es|porcentaje de consistencia|it|% densità|jp|百分率 粘稠度",148 );
          Label.Add(enumTLO.en_unit_code_volume_percent,"volume percent|de|Volumenprozent|fr|pourcentage de volume|es|percentaje en volumen|it|% volume|jp|体積百分率",149 );
          Label.Add(enumTLO.en_unit_code_percent_Stm_Qual,"% Stm Qual|de|% Stm Qual|fr|% Stm Qual|es|% Stm Qual|it|% Stm Qual|jp|% Stm Qual",150 );
          Label.Add(enumTLO.en_unit_code_ft_in16,"ft.in16|de|ft.in16|fr|ft.in16|es|pies16 pulgadas|it|ft.in16|jp|ft.in16",151 );
          // The Italian text Cuft/lb is the same as the English Cuft/lb.
          Label.Add(enumTLO.en_unit_code_Cuft_lb,"Cuft/lb|de|Cuft/lb|fr|Cuft/lb|es|ft3/lb|it|Cuft/lb|jp|Cuft/lb",152 );
          Label.Add(enumTLO.en_unit_code_pF,"pF|de|pF|fr|pF|es|pF|it|pF|jp|pF",153 );
          Label.Add(enumTLO.en_unit_code_mililiters_per_liter,"mililiters per liter|de|Milliliter/Liter|fr|mililitres par litre|es|mililitros por litro|it|millilitri/litro|jp|ミリリットル/1リットル",154 );
          // The Italian text microlitri/litro follows the pattern of the previous unit, and the key
          // is for microliters.
          Label.Add(enumTLO.en_unit_code_microliters_per_liter,"microliters per liter|de|Mikroliter/Liter|fr|microlitres par litre|es|microlitros por litro|it|microlitri/litro|jp|マイクロリットル/1リットル",155 );
          // dB at 156 ends the unbroken run that began at 0. The integers 157 to 159 are not
          // registered by this method.
          Label.Add(enumTLO.en_unit_code_dB,"dB|de|dB|fr|dB|es|dB|it|dB|jp|dB",156 );
          // now the limbo range
          Label.Add(enumTLO.en_unit_code_percent_plato,"% plato|de|% Plato|fr|% plato|es|% plato|it|% plato|jp|% plato",160 );
          // The entries 160 to 169 run without a gap, and after 169 the next integer registered is
          // 235.
          Label.Add(enumTLO.en_unit_code_percent_lel,"%LEL|de|%LEL|fr|%LEL|es|%LEL|it|%LEL|jp|%LEL",161 );
          Label.Add(enumTLO.en_unit_code_Mcal,"Mcal|de|Mcal|fr|Mcal|es|Mcal|it|Mcal|jp|Mcal",162 );
          Label.Add(enumTLO.en_unit_code_kO,"kO|de|kO|fr|kO|es|kO|it|kO|jp|kO",163 );
          Label.Add(enumTLO.en_unit_code_MJ,"MJ|de|MJ|fr|MJ|es|MJ|it|MJ|jp|MJ",164 );
          Label.Add(enumTLO.en_unit_code_Btu,"Btu|de|Btu|fr|Btu|es|Btu|it|Btu|jp|Btu",165 );
          Label.Add(enumTLO.en_unit_code_NmlCum,"NmlCum|de|Nmlm³|fr|Nmlm³|es|Nmlm3|it|Nmlm³|jp|Nmlm³",166 );
          Label.Add(enumTLO.en_unit_code_NmlL,"NmlL|de|NmlL|fr|NmlL|es|NmlL|it|NmlL|jp|NmlL",167 );
          Label.Add(enumTLO.en_unit_code_StdCuft,"StdCuft|de|StdCuft|fr|StdCuft|es|Stdft3|it|StdCuft|jp|StdCuft",168 );
          // This is the last entry of the 160–169 run. The Japanese text is a word rather than an
          // abbreviation such as ppb.
          Label.Add(enumTLO.en_unit_code_parts_per_billion,"parts per billion|de|Teile pro Milliarde|fr|parts par milliard|es|partes por mil millones|it|parti per miliardo|jp|十億分率",169 );
          // gallons per day jumps to 235, so the integers 170 to 234 are not registered here. The
          // entries from 235 to 239 run without a gap.
          Label.Add(enumTLO.en_unit_code_gallons_per_day,"gallons per day|de|Gallonen/Tag|fr|gallons par jour|es|galones por día|it|galloni/giorno|jp|ガロン/日", 235);
          Label.Add(enumTLO.en_unit_code_hectoliters,"hectoliters|de|Hektoliter|fr|hectolitres|es|hectolitros|it|ettolitri|jp|ヘクトリットル", 236);
          Label.Add(enumTLO.en_unit_code_megapascals,"megapascals|de|Megapascal|fr|mégapascals|es|megapascales|it|megapascal|jp|メガパスカル", 237);
          Label.Add(enumTLO.en_unit_code_inches_of_water_at_4_degree_C,"inch of water at 4 °C|de|Zoll Wasser bei 4 °C|fr|pouces d'eau à 4 °C|es|pulgadas de agua a 4°C|it|pollici di acqua a 4 °C|jp|4 °C における水のインチ数", 238);
          Label.Add(enumTLO.en_unit_code_millimeters_of_water_at_4_degree_C,"millimeters of water at 4 °C|de|mm Wasser bei 4 °C|fr|millimètres d'eau à 4 °C|es|milímetros de agua a 4°C|it|millimetri di acqua a 4 °C|jp|4 °Cにおける水のミリメートル数", 239);
          // The four closing unit entries, 250 to 253 (Not Used, None, Unknown and Special), are
          // words rather than units. The integers 240 to 249 between them and 239 are not
          // registered here.
          Label.Add(enumTLO.en_unit_code_Not_Used,"Not Used|de|Nicht verwendet|fr|Inutilisé|es|No se usa|it|Non utilizzato|jp|使用されていません",250 );
          Label.Add(enumTLO.en_unit_code_None,"None|de|Kein|fr|Néant|es|Ninguno|it|Nessuno|jp|無し",251 );
          Label.Add(enumTLO.en_unit_code_Unknown,"Unknown|de|Unbekannt|fr|Inconnu|es|Desconocido|it|Sconosciuto|jp|不明",252 );
          Label.Add(enumTLO.en_unit_code_Special,"Special|de|Spezial|fr|Spécial|es|Especial|it|Speciale|jp|スペシャル",253 );
          // Other related enums

          // SI units only
          Label.Add(enumTLO.en_si_units_only_no_restrictions,"No restrictions|de|Keine Einschränkungen|fr|Sans restrictions|es|Sin restricciones|it|Senza restrizioni|jp|制限なし", 0);
          // This is the second of two SI-units entries: 0 is the text for no restrictions and 1
          // the text for unit codes limited to SI units, matching the var_si_units_only label
          // above.
          Label.Add(enumTLO.en_si_units_only_unit_codes_limited_to_the_si_units_only,"Unit codes limited to the SI Units only|de|Einheiten auf SI-Einheiten beschränkt|fr|Codes d'unité limités aux unités SI uniquement|es|Códigos de unidad limitado solamente a las unidades del SI|it|Codici limitati alle unità ingegneristiche SI|jp|ユニットコードはSIユニットのみに制限されます。", 1);

          // Country code
          Label.Add(enumTLO.en_country_code_afghanistan,"Afghanistan|de|Afghanistan|fr|Afghanistan|es|Afganistán|it|Afghanistan|jp|アフガニスタン", 16710);
          // The country entries are listed alphabetically by English name, but their integers do
          // not follow that order. Algeria's 17498, for example, comes between Albania's 16716 and
          // American Samoa's 16723. Nothing here depends on list position, so a new entry can go
          // anywhere in the list as long as its key and integer are right.
          Label.Add(enumTLO.en_country_code_albania,"Albania|de|Albanien|fr|Albanie|es|Albania|it|Albania|jp|アルバニア", 16716);
          Label.Add(enumTLO.en_country_code_algeria,"Algeria|de|Algerien|fr|Algérie|es|Argelia|it|Algeria|jp|アルジェリア", 17498);
          // Territories such as American Samoa get their own entry and integer alongside the
          // countries.
          Label.Add(enumTLO.en_country_code_american_samoa,"American Samoa|de|Amerikanisch-Samoa|fr|Samoa américaines|es|Samoa Americana|it|Samoa (USA)|jp|米サモア", 16723);
          Label.Add(enumTLO.en_country_code_andorra,"Andorra|de|Andorra|fr|Andorre|es|Andorra|it|Andorra|jp|アンドラ", 16708);
          Label.Add(enumTLO.en_country_code_angola,"Angola|de|Angola|fr|Angola|es|Angola|it|Angola|jp|アンゴラ", 16719);
          Label.Add(enumTLO.en_country_code_anguilla,"Anguilla|de|Anguilla|fr|Anguilla|es|Anguila|it|Anguilla|jp|アングィラ", 16713);
          Label.Add(enumTLO.en_country_code_antarctica,"Antarctica|de|Antarktis|fr|Antarctique|es|Antártico|it|Antartico|jp|南極", 16721);
          Label.Add(enumTLO.en_country_code_antigua_and_barbuda,"Antigua And Barbuda|de|Antigua und Barbuda|fr|Antigua-et-Barbuda|es|Antigua y Barbuda|it|Antigua e Barbuda|jp|アンチグア バーブーダ", 16711);
          Label.Add(enumTLO.en_country_code_argentina,"Argentina|de|Argentinien|fr|Argentine|es|Argentina|it|Argentina|jp|アルゼンチン", 16722);
          Label.Add(enumTLO.en_country_code_armenia,"Armenia|de|Armenien|fr|Arménie|es|Armenia|it|Armenia|jp|アルメニア", 16717);
          Label.Add(enumTLO.en_country_code_aruba,"Aruba|de|Aruba|fr|Aruba|es|Aruba|it|Aruba|jp|アルバ", 16727);
          Label.Add(enumTLO.en_country_code_australia,"Australia|de|Australien|fr|Australie|es|Australia|it|Australia|jp|オーストラリア", 16725);
          Label.Add(enumTLO.en_country_code_austria,"Austria|de|Österreich|fr|Autriche|es|Austria|it|Austria|jp|オーストリア", 16724);
          Label.Add(enumTLO.en_country_code_azerbaijan,"Azerbaijan|de|Aserbaidschan|fr|Azerbaïdjan|es|Azerbaiyán|it|Azerbaijan|jp|アゼルバイジャン", 16730);
          Label.Add(enumTLO.en_country_code_bahamas,"Bahamas|de|Bahamas|fr|Bahamas|es|Bahamas|it|Bahamas|jp|バハマ", 16979);
          Label.Add(enumTLO.en_country_code_bahrain,"Bahrain|de|Bahrain|fr|Bahrain|es|Bahréin|it|Bahrein|jp|バーレーン", 16968);
          Label.Add(enumTLO.en_country_code_bangladesh,"Bangladesh|de|Bangladesh|fr|Bangladesh|es|Bangladesh|it|Bangladesh|jp|バングラデシュ", 16964);
          Label.Add(enumTLO.en_country_code_barbados,"Barbados|de|Barbados|fr|Barbades|es|Barbados|it|Barbados|jp|バルバドス", 16962);
          Label.Add(enumTLO.en_country_code_belarus,"Belarus|de|Belarus|fr|Belarus|es|Bielorrusia|it|Belarus|jp|ベラルーシ", 16985);
          Label.Add(enumTLO.en_country_code_belgium,"Belgium|de|Belgien|fr|Belgique|es|Bélgica|it|Belgio|jp|ベルギー", 16965);
          Label.Add(enumTLO.en_country_code_belize,"Belize|de|Belize|fr|Belize|es|Belice|it|Belize|jp|ベリーズ", 16986);
          Label.Add(enumTLO.en_country_code_benin,"Benin|de|Benin|fr|Bénin|es|Benín|it|Benin|jp|ベナン", 16970);
          Label.Add(enumTLO.en_country_code_bermuda,"Bermuda|de|Bermuda|fr|Bermudes|es|Bermuda|it|Bermuda|jp|バミューダ諸島", 16973);
          Label.Add(enumTLO.en_country_code_bhutan,"Bhutan|de|Bhutan|fr|Bhoutan|es|Bután|it|Bhutan|jp|ブータン王国", 16980);
          Label.Add(enumTLO.en_country_code_bolivia,"Bolivia|de|Bolivien|fr|Bolivie|es|Bolivia|it|Bolivia|jp|ボリビア多民族国", 16975);
          Label.Add(enumTLO.en_country_code_bosnia_and_herzegowina,"Bosnia And Herzegowina|de|Bosnien und Herzegowina|fr|Bosnie-Herzégovine|es|Bosnia y Herzegovina|it|Bosnia-Erzegovina|jp|ボスニア・ヘルツェゴビナ", 16961);
          Label.Add(enumTLO.en_country_code_botswana,"Botswana|de|Botswana|fr|Botswana|es|Botswana|it|Botswana|jp|ボツワナ", 16983);
          Label.Add(enumTLO.en_country_code_bouvet_island,"Bouvet Island|de|Bouvetinsel|fr|Île Bouvet|es|Isla Bouvet|it|Isola di Bouvet|jp|ブーヴェ島", 16982);
          Label.Add(enumTLO.en_country_code_brazil,"Brazil|de|Brasilien|fr|Brésil|es|Brasil|it|Brasile|jp|ブラジル", 16978);
          Label.Add(enumTLO.en_country_code_british_indian_ocean_territory,"British Indian Ocean Territory|de|Britisches Territorium im Indischen Ozean|fr|Territoire britannique de l'Océan Indien|es|Territorio británico del océano Índico|it|Territorio britannico dell'Oceano indiano|jp|英領インド洋地域", 18767);
          Label.Add(enumTLO.en_country_code_brunei_darussalam,"Brunei Darussalam|de|Brunei Darussalam|fr|Brunéi Darussalam|es|Sultanato de Brunéi|it|Brunei|jp|ブルネイ・ダルサラーム国", 16974);
          Label.Add(enumTLO.en_country_code_bulgaria,"Bulgaria|de|Bulgarien|fr|Bulgarie|es|Bulgaria|it|Bulgaria|jp|ブルガリア", 16967);
          Label.Add(enumTLO.en_country_code_burkina_faso,"Burkina Faso|de|Burkina Faso|fr|Burkina Faso|es|Burkina Faso|it|Burkina Faso|jp|ブルキナファソ", 16966);
          Label.Add(enumTLO.en_country_code_burundi,"Burundi|de|Burundi|fr|Burundi|es|Burundi|it|Burundi|jp|ブルンジ", 16969);
          Label.Add(enumTLO.en_country_code_cambodia,"Cambodia|de|Kambodscha|fr|Cambodge|es|Camboya|it|Cambogia|jp|カンボジア", 19272);
          Label.Add(enumTLO.en_country_code_cameroon,"Cameroon|de|Kamerun|fr|Cameroun|es|Camerún|it|Camerun|jp|カメルーン", 17229);
          Label.Add(enumTLO.en_country_code_canada,"Canada|de|Kanada|fr|Canada|es|Canadá|it|Canada|jp|カナダ", 17217);
          Label.Add(enumTLO.en_country_code_cape_verde,"Cape Verde|de|Kap Verde|fr|Cap-Vert|es|Cabo Verde|it|Capo Verde|jp|カーボベルデ", 17238);
          Label.Add(enumTLO.en_country_code_cayman_islands,"Cayman Islands|de|Kaimaninseln|fr|Îles Cayman|es|Islas Caimán|it|Isole Cayman|jp|ケイマン諸島", 19289);
          Label.Add(enumTLO.en_country_code_central_african_republic,"Central African Republic|de|Zentralafrikanische Republik|fr|République centrafricaine|es|República Centroafricana|it|Repubblica Centraficana|jp|中央アフリカ共和国", 17222);
          Label.Add(enumTLO.en_country_code_chad,"Chad|de|Tschad|fr|Tchad|es|Chad|it|Ciad|jp|チャド", 21572);
          Label.Add(enumTLO.en_country_code_chile,"Chile|de|Chile|fr|Chili|es|Chile|it|Cile|jp|チリ", 17228);
          Label.Add(enumTLO.en_country_code_china,"China|de|China|fr|Chine|es|China|it|Cina|jp|中華人民共和国", 17230);
          Label.Add(enumTLO.en_country_code_christmas_island,"Christmas Island|de|Weihnachtsinsel|fr|Île Christmas|es|Isla de Navidad|it|Isola di Natale|jp|クリスマス島", 17240);
          Label.Add(enumTLO.en_country_code_cocos__keeling__islands,"Cocos (Keeling) Islands|de|Kokosinseln (Keelinginseln)|fr|Îles Cocos (Keeling)|es|Islas Cocos (Keeling)|it|Isole Cocos (Keeling)|jp|ココス（キーリング）諸島", 17219);
          Label.Add(enumTLO.en_country_code_colombia,"Colombia|de|Kolumbien|fr|Colombie|es|Colombia|it|Colombia|jp|コロンビア", 17231);
          Label.Add(enumTLO.en_country_code_comoros,"Comoros|de|Comoros|fr|Comores|es|Comoros|it|Comore|jp|コモロ", 19277);
          Label.Add(enumTLO.en_country_code_congo,"Congo|de|Kongo|fr|Congo|es|Congo|it|Congo|jp|コンゴ共和国", 17223);
          Label.Add(enumTLO.en_country_code_cook_islands,"Cook Islands|de|Cookinseln|fr|Îles Cook|es|Islas Cook|it|Isole Cook|jp|クック諸島", 17227);
          Label.Add(enumTLO.en_country_code_costa_rica,"Costa Rica|de|Costa Rica|fr|Costa Rica|es|Costa Rica|it|Costa Rica|jp|コスタリカ", 17234);
          Label.Add(enumTLO.en_country_code_cote_d_ivoire,"Cote d'Ivoire|de|Elfenbeinküste|fr|Côte d'Ivoire|es|Costa de Marfil|it|Costa d'Avorio|jp|コートジボワール", 17225);
          // Every language keeps the local name in brackets after the translated name.
          Label.Add(enumTLO.en_country_code_croatia__local_name__hrvatska_,"Croatia (local name: Hrvatska)|de|Kroatien (lokaler Name: Hrvatska)|fr|Croatie (nom local : Hrvatska)|es|Croacia (nombre local: Hrvatska)|it|Croazia (nome locale Hrvatska)|jp|クロアチア（フルバツカ）", 18514);
          Label.Add(enumTLO.en_country_code_cuba,"Cuba|de|Kuba|fr|Cuba|es|Cuba|it|Cuba|jp|キューバ", 17237);
          Label.Add(enumTLO.en_country_code_cyprus,"Cyprus|de|Zypern|fr|Chypre|es|Chipre|it|Cipro|jp|キプロス", 17241);
          Label.Add(enumTLO.en_country_code_czech_republic,"Czech Republic|de|Tschechien|fr|République tchèque|es|República Checa|it|Repubblica Ceca|jp|チェコ共和国", 17242);
          Label.Add(enumTLO.en_country_code_denmark,"Denmark|de|Dänemark|fr|Danemark|es|Dinamarca|it|Danimarca|jp|デンマーク", 17483);
          Label.Add(enumTLO.en_country_code_djibouti,"Djibouti|de|Djibouti|fr|Djibouti|es|Djibuti|it|Gibuti|jp|ジブチ", 17482);
          Label.Add(enumTLO.en_country_code_dominica,"Dominica|de|Dominica|fr|Dominique|es|Dominica|it|Dominica|jp|ドミニカ国", 17485);
          Label.Add(enumTLO.en_country_code_dominican_republic,"Dominican Republic|de|Dominikanische Republik|fr|République dominicaine|es|República Dominicana|it|Repubblica Dominicana|jp|ドミニカ共和国", 17487);
          Label.Add(enumTLO.en_country_code_east_timor,"East Timor|de|Osttimor|fr|Timor oriental|es|Timor Oriental|it|Timor Est|jp|東チモール", 21584);
          Label.Add(enumTLO.en_country_code_ecuador,"Ecuador|de|Ekuador|fr|Equateur|es|Ecuador|it|Ecuador|jp|エクアドル", 17731);
          Label.Add(enumTLO.en_country_code_egypt,"Egypt|de|Ägypten|fr|Egypte|es|Egipto|it|Egitto|jp|エジプト", 17735);
          Label.Add(enumTLO.en_country_code_el_salvador,"El Salvador|de|El Salvador|fr|El Salvador|es|El Salvador|it|El Salvador|jp|エルサルバドル", 21334);
          Label.Add(enumTLO.en_country_code_equatorial_guinea,"Equatorial Guinea|de|Äquatorial-Guinea|fr|Guinée équatoriale|es|Guinea Ecuatorial|it|Guinea equatoriale|jp|赤道ギニア", 18257);
          Label.Add(enumTLO.en_country_code_eritrea,"Eritrea|de|Eritrea|fr|Erythrée|es|Eritrea|it|Eritrea|jp|エリトリア", 17746);
          Label.Add(enumTLO.en_country_code_estonia,"Estonia|de|Estland|fr|Estonie|es|Estonia|it|Estonia|jp|エストニア", 17733);
          Label.Add(enumTLO.en_country_code_ethiopia,"Ethiopia|de|Äthiopien|fr|Ethiopie|es|Etiopía|it|Etiopia|jp|エチオピア", 17748);
          // Europe (SSGFI only), like International (SSGFI only) further down, is a region rather
          // than a country. SSGFI is left unchanged in every language.
          Label.Add(enumTLO.en_country_code_europe__ssgfi_only_,"Europe (SSGFI only)|de|Europa (nur SSGFI)|fr|Europe (SSGFI uniquement)|es|Europa (sólo SSGFI)|it|Europa (solo SSGFI)|jp|ヨーロッパ（SSGFI のみ）", 17749);
          Label.Add(enumTLO.en_country_code_falkland_islands__malvinas_,"Falkland Islands (Malvinas)|de|Falklandinseln (Malwinen)|fr|Îles Falkland (Malouines)|es|Islas Falkland (Malvinas)|it|Isole Falkland (Malvine)|jp|フォークランド諸島（マルビナス諸島）", 17995);
          Label.Add(enumTLO.en_country_code_faroe_islands,"Faroe Islands|de|Färöer|fr|Îles Féroé|es|Islas Feroe|it|Isole Faroer|jp|フェロー諸島", 17999);
          Label.Add(enumTLO.en_country_code_fiji,"Fiji|de|Fidschi|fr|Fidji|es|Fiji|it|Fiji|jp|フィジー", 17994);
          Label.Add(enumTLO.en_country_code_finland,"Finland|de|Finnland|fr|Finlande|es|Finlandia|it|Finlandia|jp|フィンランド", 17993);
          Label.Add(enumTLO.en_country_code_france,"France|de|Frankreich|fr|France|es|Francia|it|Francia|jp|フランス", 18002);
          // France, Metropolitan is a separate entry from France with its own integer, 18008
          // against 18002, so selecting one gives only its own label.
          Label.Add(enumTLO.en_country_code_france__metropolitan,"France, Metropolitan|de|Frankreich, Metropolitan|fr|France, métropolitaine|es|Francia, zona metropolitana|it|Francia, metropolitana|jp|フランス・メトロポリテーヌ", 18008);
          Label.Add(enumTLO.en_country_code_french_guiana,"French Guiana|de|Französisch-Guyana|fr|Guyane française|es|Guayana Francesa|it|Guayana francese|jp|仏領ギアナ", 18246);
          Label.Add(enumTLO.en_country_code_french_polynesia,"French Polynesia|de|Französisch-Polynesien|fr|Polynésie française|es|Polinesia Francesa|it|Polinesia francese|jp|仏領ポリネシア", 20550);
          Label.Add(enumTLO.en_country_code_french_southern_territories,"French Southern Territories|de|Französische Süd- und Antarktisgebiete|fr|Terres australes et antarctiques françaises|es|Territorios del sur de Francia|it|Territori australi francesi|jp|仏領南方・南極地域", 21574);
          Label.Add(enumTLO.en_country_code_gabon,"Gabon|de|Gabun|fr|Gabon|es|Gabón|it|Gabon|jp|ガボン", 18241);
          Label.Add(enumTLO.en_country_code_gambia,"Gambia|de|Gambia|fr|Gambie|es|Gambia|it|Gambia|jp|ガンビア", 18253);
          Label.Add(enumTLO.en_country_code_georgia,"Georgia|de|Georgien|fr|Géorgie|es|Georgia|it|Georgia|jp|グルジア", 18245);
          // Germany is listed under G. The order follows the English names throughout, not the
          // German or any other text.
          Label.Add(enumTLO.en_country_code_germany,"Germany|de|Deutschland|fr|Allemagne|es|Alemania|it|Germania|jp|ドイツ", 17477);
          Label.Add(enumTLO.en_country_code_ghana,"Ghana|de|Ghana|fr|Ghana|es|Ghana|it|Ghana|jp|ガーナ", 18248);
          Label.Add(enumTLO.en_country_code_gibraltar,"Gibraltar|de|Gibraltar|fr|Gibraltar|es|Gibraltar|it|Gibilterra|jp|ジブラルタル", 18249);
          Label.Add(enumTLO.en_country_code_greece,"Greece|de|Griechenland|fr|Grèce|es|Grecia|it|Grecia|jp|ギリシャ", 18258);
          Label.Add(enumTLO.en_country_code_greenland,"Greenland|de|Grönland|fr|Groenland|es|Groenlandia|it|Groenlandia|jp|グリーンランド", 18252);
          Label.Add(enumTLO.en_country_code_grenada,"Grenada|de|Grenada|fr|Grenade|es|Granada|it|Grenada|jp|グラナダ", 18244);
          Label.Add(enumTLO.en_country_code_guadeloupe,"Guadeloupe|de|Guadeloupe|fr|Guadeloupe|es|Guadalupe|it|Guadalupa|jp|グアドループ島", 18256);
          Label.Add(enumTLO.en_country_code_guam,"Guam|de|Guam|fr|Guam|es|Guam|it|Guam|jp|グアム島", 18261);
          Label.Add(enumTLO.en_country_code_guatemala,"Guatemala|de|Guatemala|fr|Guatemala|es|Guatemala|it|Guatemala|jp|グアテマラ", 18260);
          Label.Add(enumTLO.en_country_code_guinea,"Guinea|de|Guinea|fr|Guinée|es|Guinea|it|Guinea|jp|ギニア", 18254);
          Label.Add(enumTLO.en_country_code_guinea_bissau,"Guinea-Bissau|de|Guinea-Bissau|fr|Guinée-Bissau|es|Guinea-Bissau|it|Guinea-Bissau|jp|ギニアビサウ", 18263);
          Label.Add(enumTLO.en_country_code_guyana,"Guyana|de|Guyana|fr|Guyane|es|Guyana|it|Guyana|jp|ガイアナ", 18265);
          Label.Add(enumTLO.en_country_code_haiti,"Haiti|de|Haiti|fr|Haïti|es|Haití|it|Haiti|jp|ハイチ", 18516);
          Label.Add(enumTLO.en_country_code_heard_and_mc_donald_islands,"Heard And Mc Donald Islands|de|Heard und McDonaldinseln|fr|Île Heard et Îles Mcdonald|es|Islas Heard y Mc Donald|it|Isole Heard e Mc Donald|jp|ハード島、マクドナルド諸島", 18509);
          Label.Add(enumTLO.en_country_code_honduras,"Honduras|de|Honduras|fr|Honduras|es|Honduras|it|Honduras|jp|ホンジュラス", 18510);
          Label.Add(enumTLO.en_country_code_hong_kong,"Hong Kong|de|Hongkong|fr|Hong Kong|es|Hong Kong|it|Hong Kong|jp|香港", 18507);
          Label.Add(enumTLO.en_country_code_hungary,"Hungary|de|Ungarn|fr|Hongrie|es|Hungría|it|Ungheria|jp|ハンガリー", 18517);
          Label.Add(enumTLO.en_country_code_iceland,"Iceland|de|Island|fr|Islande|es|Islandia|it|Islanda|jp|アイスランド", 18771);
          Label.Add(enumTLO.en_country_code_india,"India|de|Indien|fr|Inde|es|India|it|India|jp|インド", 18766);
          Label.Add(enumTLO.en_country_code_indonesia,"Indonesia|de|Indonesien|fr|Indonésie|es|Indonesia|it|Indonesia|jp|インドネシア", 18756);
          Label.Add(enumTLO.en_country_code_international__ssgfi_only_,"International (SSGFI only)|de|International (nur SSGFI)|fr|International (SSGFI uniquement)|es|Internacional (sólo SSGFI)|it|Internazionale (solo SSGFI)|jp|インターナショナル（SSGFI のみ）", 18761);
          Label.Add(enumTLO.en_country_code_iran__islamic_republic_of_,"Iran (Islamic Republic Of)|de|Iran (Islamische Republik)|fr|Iran (République islamique d')|es|Irán (República Islámica de)|it|Iran (Repubblica islamica)|jp|イラン", 18770);
          Label.Add(enumTLO.en_country_code_iraq,"Iraq|de|Irak|fr|Irak|es|Irak|it|Iraq|jp|イラク", 18769);
          Label.Add(enumTLO.en_country_code_ireland,"Ireland|de|Irland|fr|Irlande|es|Irlanda|it|Irlanda|jp|アイルランド共和国", 18757);
          Label.Add(enumTLO.en_country_code_israel,"Israel|de|Israel|fr|Israël|es|Israel|it|Israele|jp|イスラエル", 18764);
          Label.Add(enumTLO.en_country_code_italy,"Italy|de|Italien|fr|Italie|es|Italia|it|Italia|jp|イタリア", 18772);
          Label.Add(enumTLO.en_country_code_jamaica,"Jamaica|de|Jamaika|fr|Jamaïque|es|Jamaica|it|Giamaica|jp|ジャマイカ", 19021);
          Label.Add(enumTLO.en_country_code_japan,"Japan|de|Japan|fr|Japon|es|Japón|it|Giappone|jp|日本", 19024);
          Label.Add(enumTLO.en_country_code_jordan,"Jordan|de|Jordanien|fr|Jordanie|es|Jordania|it|Giordania|jp|ヨルダン", 19023);
          Label.Add(enumTLO.en_country_code_kazakhstan,"Kazakhstan|de|Kasachstan|fr|Kazakhstan|es|Kazajstán|it|Kazakhstan|jp|カザフスタン", 19290);
          Label.Add(enumTLO.en_country_code_kenya,"Kenya|de|Kenia|fr|Kenya|es|Kenya|it|Kenya|jp|ケニア", 19269);
          Label.Add(enumTLO.en_country_code_kiribati,"Kiribati|de|Kiribati|fr|Kiribati|es|Kiribati|it|Kiribati|jp|キリバス", 19273);
          // The two Korea entries differ only in the words after "Korea,", and the Japanese texts
          // use short names instead of the full forms.
          Label.Add(enumTLO.en_country_code_korea__democratic_people_s_republic_of,"Korea, Democratic People's Republic Of|de|Korea, Demokratische Volksrepublik|fr|Corée, République Populaire Démocratique de|es|Corea, República Popular Democrática de|it|Corea, Repubblica popolare democratica|jp|北朝鮮", 19280);
          Label.Add(enumTLO.en_country_code_korea__republic_of,"Korea, Republic Of|de|Korea, Republik Korea|fr|Corée, République de|es|Corea, República de|it|Corea, Repubblica|jp|韓国", 19282);
          Label.Add(enumTLO.en_country_code_kuwait,"Kuwait|de|Kuwait|fr|Koweit|es|Kuwait|it|Kuwait|jp|クウェート", 19287);
          Label.Add(enumTLO.en_country_code_kyrgyzstan,"Kyrgyzstan|de|Kirgisistan|fr|Kirghizistan|es|Kirguistán|it|Kirghizistan|jp|キルギスタン", 19271);
          Label.Add(enumTLO.en_country_code_lao_people_s_democratic_republic,"Lao People's Democratic Republic|de|Volksdemokratische Republik Laos|fr|République Démocratique Populaire du Laos|es|República Democrática Popular Lao|it|Repubblica democratica popolare del Laos|jp|ラオス人民民主共和国", 19521);
          Label.Add(enumTLO.en_country_code_latvia,"Latvia|de|Lettland|fr|Lettonie|es|Letonia|it|Lettonia|jp|ラトビア", 19542);
          Label.Add(enumTLO.en_country_code_lebanon,"Lebanon|de|Libanon|fr|Liban|es|Líbano|it|Libano|jp|レバノン", 19522);
          Label.Add(enumTLO.en_country_code_lesotho,"Lesotho|de|Lesotho|fr|Lesotho|es|Lesotho|it|Lesotho|jp|レソト", 19539);
          Label.Add(enumTLO.en_country_code_liberia,"Liberia|de|Liberia|fr|Libéria|es|Liberia|it|Liberia|jp|リベリア", 19538);
          Label.Add(enumTLO.en_country_code_libyan_arab_jamahiriya,"Libyan Arab Jamahiriya|de|Libysch-Arabische Dschamahirija|fr|Jamahiriya arabe libyenne|es|Gran República Árabe Libia Popular|it|Libia|jp|大リビア・アラブ ジャマーヒリーヤ国", 19545);
          Label.Add(enumTLO.en_country_code_liechtenstein,"Liechtenstein|de|Liechtenstein|fr|Liechtenstein|es|Liechtenstein|it|Liechtenstein|jp|リヒテンシュタイン", 19529);
          Label.Add(enumTLO.en_country_code_lithuania,"Lithuania|de|Litauen|fr|Lithuanie|es|Lituania|it|Lituania|jp|リトアニア", 19540);
          Label.Add(enumTLO.en_country_code_luxembourg,"Luxembourg|de|Luxemburg|fr|Luxembourg|es|Luxemburgo|it|Lussemburgo|jp|ルクセンブルク", 19541);
          Label.Add(enumTLO.en_country_code_macau,"Macau|de|Macao|fr|Macao|es|Macau|it|Macau|jp|マカオ", 19791);
          Label.Add(enumTLO.en_country_code_macedonia__the_former_yugoslav_republic_of,"Macedonia, The Former Yugoslav Republic Of|de|Mazedonien, Ehemalige jugoslawische Republik Mazedonien|fr|Macédoine, Ex-République yougoslave de|es|Macedonia, la antigua República de Yugoslavia|it|Macedonia, ex Repubblica jugoslava di|jp|マケドニア", 19787);
          Label.Add(enumTLO.en_country_code_madagascar,"Madagascar|de|Madagaskar|fr|Madagascar|es|Madagascar|it|Madagascar|jp|マダガスカル", 19783);
          Label.Add(enumTLO.en_country_code_malawi,"Malawi|de|Malawi|fr|Malawi|es|Malaui|it|Malawi|jp|マラウィ", 19799);
          Label.Add(enumTLO.en_country_code_malaysia,"Malaysia|de|Malaysia|fr|Malaisie|es|Malasia|it|Malesia|jp|マレーシア", 19801);
          Label.Add(enumTLO.en_country_code_maldives,"Maldives|de|Malediven|fr|Maldives|es|Maldivas|it|Maldive|jp|モルディブ", 19798);
          Label.Add(enumTLO.en_country_code_mali,"Mali|de|Mali|fr|Mali|es|Mali|it|Mali|jp|マリ", 19788);
          Label.Add(enumTLO.en_country_code_malta,"Malta|de|Malta|fr|Malte|es|Malta|it|Malta|jp|マルタ", 19796);
          Label.Add(enumTLO.en_country_code_marshall_islands,"Marshall Islands|de|Marshallinseln|fr|Îles Marshall|es|Islas Marshall|it|Isole Marshall|jp|マーシャル諸島", 19784);
          Label.Add(enumTLO.en_country_code_martinique,"Martinique|de|Martinique|fr|Martinique|es|Martinica|it|Martinica|jp|マルティニーク", 19793);
          Label.Add(enumTLO.en_country_code_mauritania,"Mauritania|de|Mauretanien|fr|Mauritanie|es|Mauritania|it|Mauritania|jp|モーリタニア", 19794);
          Label.Add(enumTLO.en_country_code_mauritius,"Mauritius|de|Mauritius|fr|Maurice|es|Mauricio|it|Mauritius|jp|モーリシャス", 19797);
          Label.Add(enumTLO.en_country_code_mayotte,"Mayotte|de|Mayotte|fr|Mayotte|es|Mayotte|it|Mayotte|jp|マヨット島", 22868);
          Label.Add(enumTLO.en_country_code_mexico,"Mexico|de|Mexiko|fr|Mexique|es|México|it|Messico|jp|メキシコ", 19800);
          Label.Add(enumTLO.en_country_code_micronesia__federated_states_of,"Micronesia, Federated States Of|de|Mikronesien, Föderierte Staaten von Mikronesien|fr|Micronésie, Etats fédérés de|es|Micronesia, Estados Federados de|it|Micronesia, Stati federati|jp|ミクロネシア連邦", 17997);
          Label.Add(enumTLO.en_country_code_moldova__republic_of,"Moldova, Republic Of|de|Moldau, Republik Moldau|fr|Moldavie, République de|es|Moldavia, República de|it|Moldova, Repubblica|jp|モルドバ共和国", 19780);
          Label.Add(enumTLO.en_country_code_monaco,"Monaco|de|Monaco|fr|Monaco|es|Mónaco|it|Monaco|jp|モナコ公国", 19779);
          Label.Add(enumTLO.en_country_code_mongolia,"Mongolia|de|Mongolei|fr|Mongolie|es|Mongolia|it|Mongolia|jp|モンゴル国", 19790);
          Label.Add(enumTLO.en_country_code_montserrat,"Montserrat|de|Montserrat|fr|Montserrat|es|Montserrat|it|Montserrat|jp|モンセラト", 19795);
          Label.Add(enumTLO.en_country_code_morocco,"Morocco|de|Marokko|fr|Maroc|es|Marruecos|it|Marocco|jp|モロッコ", 19777);
          Label.Add(enumTLO.en_country_code_mozambique,"Mozambique|de|Mosambik|fr|Mozambique|es|Mozambique|it|Mozambico|jp|モザンビーク", 19802);
          Label.Add(enumTLO.en_country_code_myanmar,"Myanmar|de|Myanmar|fr|Myanmar|es|Myanmar|it|Myanmar|jp|ミャンマー", 19789);
          Label.Add(enumTLO.en_country_code_namibia,"Namibia|de|Namibia|fr|Namibie|es|Namibia|it|Namibia|jp|ナミビア", 20033);
          Label.Add(enumTLO.en_country_code_nauru,"Nauru|de|Nauru|fr|Nauru|es|Nauru|it|Nauru|jp|ナウル", 20050);
          Label.Add(enumTLO.en_country_code_nepal,"Nepal|de|Nepal|fr|Népal|es|Nepal|it|Nepal|jp|ネパール", 20048);
          Label.Add(enumTLO.en_country_code_netherlands,"Netherlands|de|Niederlande|fr|Pays-Bas|es|Países Bajos|it|Paesi Bassi|jp|オランダ", 20044);
          Label.Add(enumTLO.en_country_code_netherlands_antilles,"Netherlands Antilles|de|Niederländische Antillen|fr|Antilles néerlandaises|es|Antillas Neerlandesas|it|Antille olandesi|jp|オランダ領アンティル諸島", 16718);
          Label.Add(enumTLO.en_country_code_new_caledonia,"New Caledonia|de|Neukaledonien|fr|Nouvelle Calédonie|es|Nueva Caledonia|it|Nuova Caledonia|jp|ニューカレドニア", 20035);
          Label.Add(enumTLO.en_country_code_new_zealand,"New Zealand|de|Neuseeland|fr|Nouvelle-Zélande|es|Nueva Zelanda|it|Nuova Zelanda|jp|ニュージーランド", 20058);
          Label.Add(enumTLO.en_country_code_nicaragua,"Nicaragua|de|Nicaragua|fr|Nicaragua|es|Nicaragua|it|Nicaragua|jp|ニカラグア", 20041);
          Label.Add(enumTLO.en_country_code_niger,"Niger|de|Niger|fr|Niger|es|Níger|it|Niger|jp|ニジェール", 20037);
          Label.Add(enumTLO.en_country_code_nigeria,"Nigeria|de|Nigeria|fr|Nigéria|es|Nigeria|it|Nigeria|jp|ナイジェリア", 20039);
          Label.Add(enumTLO.en_country_code_niue,"Niue|de|Niue|fr|Nioué|es|Niue|it|Niue|jp|ニウエ", 20053);
          Label.Add(enumTLO.en_country_code_norfolk_island,"Norfolk Island|de|Norfolkinsel|fr|Île Norfolk|es|Isla Norfolk|it|Isola Norfolk|jp|ノーフォク島", 20038);
          Label.Add(enumTLO.en_country_code_northern_mariana_islands,"Northern Mariana Islands|de|Nördliche Marianen|fr|Îles Mariannes du Nord|es|Islas Marianas del Norte|it|Marianne settentrionali|jp|北マリアナ諸島連邦", 19792);
          Label.Add(enumTLO.en_country_code_norway,"Norway|de|Norwegen|fr|Norvège|es|Noruega|it|Norvegia|jp|ノルウェー", 20047);
          Label.Add(enumTLO.en_country_code_oman,"Oman|de|Oman|fr|Oman|es|Omán|it|Oman|jp|オマーン", 20301);
          Label.Add(enumTLO.en_country_code_pakistan,"Pakistan|de|Pakistan|fr|Pakistan|es|Pakistán|it|Pakistan|jp|パキスタン", 20555);
          Label.Add(enumTLO.en_country_code_palau,"Palau|de|Palau|fr|Palaos|es|Palaos|it|Palau|jp|パラオ", 20567);
          Label.Add(enumTLO.en_country_code_panama,"Panama|de|Panama|fr|Panama|es|Panamá|it|Panama|jp|パナマ", 20545);
          Label.Add(enumTLO.en_country_code_papua_new_guinea,"Papua New Guinea|de|Papua-Neuguinea|fr|Papouasie-Nouvelle-Guinée|es|Papua-nueva Guinea|it|Papua-Nuova Guinea|jp|パプアニューギニア独立国", 20551);
          Label.Add(enumTLO.en_country_code_paraguay,"Paraguay|de|Paraguay|fr|Paraguay|es|Paraguay|it|Paraguay|jp|パラグアイ", 20569);
          Label.Add(enumTLO.en_country_code_peru,"Peru|de|Peru|fr|Pérou|es|Perú|it|Perù|jp|ペルー", 20549);
          Label.Add(enumTLO.en_country_code_philippines,"Philippines|de|Philippinen|fr|Philippines|es|Filipinas|it|Filippine|jp|フィリピン", 20552);
          Label.Add(enumTLO.en_country_code_pitcairn,"Pitcairn|de|Pitcairn|fr|Pitcairn|es|Pitcairn|it|Pitcairn|jp|ピトケアン島", 20558);
          Label.Add(enumTLO.en_country_code_poland,"Poland|de|Polen|fr|Pologne|es|Polonia|it|Polonia|jp|ポーランド", 20556);
          Label.Add(enumTLO.en_country_code_portugal,"Portugal|de|Portugal|fr|Portugal|es|Portugal|it|Portogallo|jp|ポルトガル", 20564);
          Label.Add(enumTLO.en_country_code_puerto_rico,"Puerto Rico|de|Puerto Rico|fr|Porto Rico|es|Puerto Rico|it|Portorico|jp|プエトリコ", 20562);
          Label.Add(enumTLO.en_country_code_qatar,"Qatar|de|Qatar|fr|Qatar|es|Qatar|it|Qatar|jp|カタール", 20801);
          Label.Add(enumTLO.en_country_code_reunion,"Reunion|de|Reunion|fr|Réunion|es|Reunión|it|Riunione|jp|レユニオン", 21061);
          Label.Add(enumTLO.en_country_code_romania,"Romania|de|Rumänien|fr|Roumanie|es|Rumania|it|Romania|jp|ルーマニア", 21071);
          Label.Add(enumTLO.en_country_code_russian_federation,"Russian Federation|de|Russische Föderation|fr|Fédération russe|es|Federación Rusa|it|Federazione russa|jp|ロシア連邦", 21077);
          Label.Add(enumTLO.en_country_code_rwanda,"Rwanda|de|Ruanda|fr|Rwanda|es|Rwanda|it|Ruanda|jp|ルワンダ", 21079);
          Label.Add(enumTLO.en_country_code_saint_kitts_and_nevis,"Saint Kitts And Nevis|de|St. Kitts und Nevis|fr|Saint-Kitts-et-Nevis|es|San Cristóbal y Nieves|it|Saint Kitts e Nevis|jp|セントキッツ・ネイビス", 19278);
          Label.Add(enumTLO.en_country_code_saint_lucia,"Saint Lucia|de|St. Lucia|fr|Sainte-Lucie|es|Santa Lucía|it|Santa Lucia|jp|セントルシア", 19523);
          Label.Add(enumTLO.en_country_code_saint_vincent_and_the_grenadines,"Saint Vincent And The Grenadines|de|St. Vincent und die Grenadinen|fr|Saint-Vincent-et-les-Grenadines|es|San Vicente y las Granadinas|it|Saint Vincent e Grenadine|jp|セントビンセントおよびグレナディーン諸島", 22083);
          Label.Add(enumTLO.en_country_code_samoa,"Samoa|de|Samoa|fr|Samoa|es|Samoa|it|Samoa|jp|サモア諸島", 22355);
          Label.Add(enumTLO.en_country_code_san_marino,"San Marino|de|San Marino|fr|Saint-Marin|es|San Marino|it|San Marino|jp|サン・マリノ", 21325);
          Label.Add(enumTLO.en_country_code_sao_tome_and_principe,"Sao Tome And Principe|de|Sao Tomé und Príncipe|fr|Sao Tomé-et-Principe|es|Santo Tomé y Príncipe|it|Sao Tomé e Principe|jp|サントメ・プリンシペ", 21332);
          Label.Add(enumTLO.en_country_code_saudi_arabia,"Saudi Arabia|de|Saudi-Arabien|fr|Arabie saoudite|es|Arabia Saudita|it|Arabia Saudita|jp|サウジアラビア", 21313);
          Label.Add(enumTLO.en_country_code_senegal,"Senegal|de|Senegal|fr|Sénégal|es|Senegal|it|Senegal|jp|セネガル", 21326);
          Label.Add(enumTLO.en_country_code_seychelles,"Seychelles|de|Seychellen|fr|Seychelles|es|Seychelles|it|Seychelles|jp|セイシェル", 21315);
          Label.Add(enumTLO.en_country_code_sierra_leone,"Sierra Leone|de|Sierra Leone|fr|Sierra Leone|es|Sierra Leona|it|Sierra Leone|jp|シエラ・レオネ", 21324);
          Label.Add(enumTLO.en_country_code_singapore,"Singapore|de|Singapur|fr|Singapour|es|Singapur|it|Singapore|jp|シンガポール", 21319);
          Label.Add(enumTLO.en_country_code_slovakia__slovak_republic_,"Slovakia (Slovak Republic)|de|Slowakei (Slowakische Republik)|fr|Slovaquie (République slovaque)|es|Eslovaquia (República Eslovaca)|it|Slovacchia (Repubblica slovacca)|jp|スロバキア", 21323);
          Label.Add(enumTLO.en_country_code_slovenia,"Slovenia|de|Slowenien|fr|Slovénie|es|Eslovenia|it|Slovenia|jp|スロべニア", 21321);
          Label.Add(enumTLO.en_country_code_solomon_islands,"Solomon Islands|de|Salomonen|fr|Îles Salomon|es|Islas Salomón|it|Isole Salomone|jp|ソロモン諸島", 21314);
          Label.Add(enumTLO.en_country_code_somalia,"Somalia|de|Somalia|fr|Somalie|es|Somalia|it|Somalia|jp|ソマリア", 21327);
          // South Africa is listed under S by its English name, even though its texts in other
          // languages begin with other letters.
          Label.Add(enumTLO.en_country_code_south_africa,"South Africa|de|Südafrika|fr|Afrique du Sud|es|Suráfrica|it|Sud Africa|jp|南アフリカ", 23105);
          Label.Add(enumTLO.en_country_code_south_georgia_and_the_south_sandwich_islands,"South Georgia And The South Sandwich Islands|de|Südgeorgien und die Südlichen Sandwichinseln|fr|Géorgie du Sud et les îles Sandwich du Sud|es|Islas Georgias del Sur y Sandwich del Sur|it|Georgia del sud e isole Sandwich meridionali|jp|サウスジョージア・サウスサンドウィッチ諸島", 18259);
          Label.Add(enumTLO.en_country_code_spain,"Spain|de|Spanien|fr|Espagne|es|España|it|Spagna|jp|スペイン", 17747);
          Label.Add(enumTLO.en_country_code_sri_lanka,"Sri Lanka|de|Sri Lanka|fr|Sri Lanka|es|Sri Lanka|it|Sri Lanka|jp|スリランカ", 19531);
          Label.Add(enumTLO.en_country_code_st__helena,"St. Helena|de|St. Helena|fr|Sainte-Hélène|es|Santa Helena|it|Sant'Elena|jp|セントヘレナ", 21320);
          Label.Add(enumTLO.en_country_code_st__pierre_and_miquelon,"St. Pierre And Miquelon|de|St. Pierre und Miquelon|fr|Saint-Pierre-et-Miquelon|es|San Pedro y Miguelón|it|Saint-Pierre e Miquelon|jp|サンピエール島・ミクロン島", 20557);
          Label.Add(enumTLO.en_country_code_sudan,"Sudan|de|Sudan|fr|Soudan|es|Sudán|it|Sudan|jp|スーダン", 21316);
          Label.Add(enumTLO.en_country_code_suriname,"Suriname|de|Suriname|fr|Suriname|es|Surinam|it|Suriname|jp|スリナム", 21330);
          Label.Add(enumTLO.en_country_code_svalbard_and_jan_mayen_islands,"Svalbard And Jan Mayen Islands|de|Svalbard und Jan Mayen Islands|fr|Îles Svalbard et Jan Mayen|es|Islas Svalbard y Jan Mayen|it|Isole Svalbard e Jan Mayen|jp|スバールバル諸島・ヤンマイエン島", 21322);
          Label.Add(enumTLO.en_country_code_swaziland,"Swaziland|de|Swasiland|fr|Swaziland|es|Suazilandia|it|Swaziland|jp|スワジランド", 21338);
          Label.Add(enumTLO.en_country_code_sweden,"Sweden|de|Schweden|fr|Suède|es|Suecia|it|Svezia|jp|スウェーデン", 21317);
          // Switzerland's 17224 is far below the 21317 of Sweden and the 21337 of Syria, the
          // entries on either side of it in the list.
          Label.Add(enumTLO.en_country_code_switzerland,"Switzerland|de|Schweiz|fr|Suisse|es|Suiza|it|Svizzera|jp|スイス", 17224);
          Label.Add(enumTLO.en_country_code_syrian_arab_republic,"Syrian Arab Republic|de|Syrien, Arabische Republik Syrien|fr|République arabe syrienne|es|República árabe de Siria|it|Repubblica araba siriana|jp|シリアアラブ共和国", 21337);
          Label.Add(enumTLO.en_country_code_taiwan__province_of_china,"Taiwan, Province Of China|de|Taiwan|fr|Taiwan, Province de Chine|es|Taiwán, Provincia de China|it|Taiwan, Repubblica di Cina|jp|台湾", 21591);
          Label.Add(enumTLO.en_country_code_tajikistan,"Tajikistan|de|Tadschikistan|fr|Tadjikistan|es|Tayikistán|it|Tagikistan|jp|タジキスタン", 21578);
          Label.Add(enumTLO.en_country_code_tanzania__united_republic_of,"Tanzania, United Republic Of|de|Tansania, Vereinigte Republik Tansania|fr|Tanzanie, République-Unie de|es|Tanzania, República Unida de|it|Tanzania, Repubblica unita|jp|タンザニア連合共和国", 21594);
          Label.Add(enumTLO.en_country_code_thailand,"Thailand|de|Thailand|fr|Thaïlande|es|Tailandia|it|Thailandia|jp|タイ", 21576);
          Label.Add(enumTLO.en_country_code_togo,"Togo|de|Togo|fr|Togo|es|Togo|it|Togo|jp|トーゴ", 21575);
          Label.Add(enumTLO.en_country_code_tokelau,"Tokelau|de|Tokelau|fr|Tokélaou|es|Tokelau|it|Tokelau|jp|トケラウ諸島", 21579);
          Label.Add(enumTLO.en_country_code_tonga,"Tonga|de|Tonga|fr|Tonga|es|Tonga|it|Tonga|jp|トンガ", 21583);
          Label.Add(enumTLO.en_country_code_trinidad_and_tobago,"Trinidad And Tobago|de|Trinidad und Tobago|fr|Trinité-et-Tobago|es|Trinidad y Tobago|it|Trinidad e Tobago|jp|トリニダード・トバゴ", 21588);
          Label.Add(enumTLO.en_country_code_tunisia,"Tunisia|de|Tunesien|fr|Tunisie|es|Túnez|it|Tunisia|jp|チュニジア", 21582);
          Label.Add(enumTLO.en_country_code_turkey,"Turkey|de|Türkei|fr|Turquie|es|Turquía|it|Turchia|jp|トルコ", 21586);
          Label.Add(enumTLO.en_country_code_turkmenistan,"Turkmenistan|de|Turkmenistan|fr|Turkménistan|es|Turkmenistán|it|Turkmenistan|jp|トルクメニスタン", 21581);
          Label.Add(enumTLO.en_country_code_turks_and_caicos_islands,"Turks And Caicos Islands|de|Turks- und Caicosinseln|fr|Îles Turks-et-Caicos|es|Islas Turcas y Caicos|it|Isole Turks e Caicos|jp|タークス・カイコス諸島", 21571);
          Label.Add(enumTLO.en_country_code_tuvalu,"Tuvalu|de|Tuvalu|fr|Tuvalu|es|Tuvalu|it|Tuvalu|jp|ツバル", 21590);
          Label.Add(enumTLO.en_country_code_uganda,"Uganda|de|Uganda|fr|Ouganda|es|Uganda|it|Uganda|jp|ウガンダ", 21831);
          Label.Add(enumTLO.en_country_code_ukraine,"Ukraine|de|Ukraine|fr|Ukraine|es|Ucrania|it|Ucraina|jp|ウクライナ", 21825);
          Label.Add(enumTLO.en_country_code_united_arab_emirates,"United Arab Emirates|de|Vereinigte Arabische Emirate|fr|Emirats arabes unis|es|Emiratos Árabes Unidos|it|Emirati arabi uniti|jp|アラブ首長国連邦", 16709);
          // The German text for the United Kingdom leaves out the "(UK)" suffix that the English,
          // French and Italian texts keep.
          Label.Add(enumTLO.en_country_code_united_kingdom__uk_,"United Kingdom (UK)|de|Großbritannien|fr|Royaume-Uni (R.-U.)|es|Reino Unido|it|Regno Unito (UK)|jp|英国", 18242);
          // The German text uses the short form "USA", while the other languages use the full
          // name.
          Label.Add(enumTLO.en_country_code_united_states,"United States|de|USA|fr|Etats-Unis|es|Estados Unidos|it|Stati Uniti|jp|アメリカ合衆国", 21843);
          Label.Add(enumTLO.en_country_code_united_states_minor_outlying_islands,"United States Minor Outlying Islands|de|US Minor Outlying Islands|fr|Îles mineures éloignées des Etats-Unis|es|Islas Ultramarinas de Estados Unidos|it|Isole minori periferiche degli Stati Uniti|jp|合衆国領有小離島", 21837);
          Label.Add(enumTLO.en_country_code_uruguay,"Uruguay|de|Uruguay|fr|Uruguay|es|Uruguay|it|Uruguay|jp|ウルグアイ", 21849);
          Label.Add(enumTLO.en_country_code_uzbekistan,"Uzbekistan|de|Usbekistan|fr|Ouzbékistan|es|Uzbekistán|it|Uzbekistan|jp|ウズベキスタン", 21850);
          Label.Add(enumTLO.en_country_code_vanuatu,"Vanuatu|de|Vanuatu|fr|Vanuatu|es|Vanuatu|it|Vanuatu|jp|バヌアツ", 22101);
          Label.Add(enumTLO.en_country_code_vatican_city_state__holy_see_,"Vatican City State (Holy See)|de|Staat Vatikanstadt (Heiliger Stuhl)|fr|Etat de la Cité du Vatican (Saint-Siège)|es|Ciudad-Estado del Vaticano (Estados Pontificios)|it|Città del Vaticano (Santa Sede)|jp|バチカン市国", 22081);
          Label.Add(enumTLO.en_country_code_venezuela,"Venezuela|de|Venezuela|fr|Venezuela|es|Venezuela|it|Venezuela|jp|ベネズエラ", 22085);
          Label.Add(enumTLO.en_country_code_viet_nam,"Viet Nam|de|Vietnam|fr|Viet Nam|es|Vietnam|it|Vietnam|jp|ベトナム社会主義共和国", 22094);
          Label.Add(enumTLO.en_country_code_virgin_islands__british_,"Virgin Islands (British)|de|Jungferninseln (Britische Jungferninseln)|fr|Îles Vierges (britanniques)|es|Islas Vírgenes (británicas|it|Isole Vergini britanniche|jp|英領ヴァージン諸島", 22087);
          Label.Add(enumTLO.en_country_code_virgin_islands__u_s__,"Virgin Islands (U.S.)|de|Jungferninseln (Amerikanische Jungferninseln.)|fr|Îles Vierges (des Etats-Unis)|es|Islas Vírgenes (americanas)|it|Isole Vergini americane|jp|合衆国領ヴァージン島", 22089);
          Label.Add(enumTLO.en_country_code_wallis_and_futuna_islands,"Wallis And Futuna Islands|de|Wallis und Futuna|fr|Îles Wallis-et-Futuna|es|Islas Wallis y Futuna|it|Isole Wallis e Futuna|jp|ウォリス・フトゥーナ諸島", 22342);
          Label.Add(enumTLO.en_country_code_western_sahara,"Western Sahara|de|Westsahara|fr|Sahara occidental|es|Sáhara Oriental|it|Sahara occidentale|jp|西サハラ", 17736);
          Label.Add(enumTLO.en_country_code_yemen,"Yemen|de|Jemen|fr|Yémen|es|Yemen|it|Yemen|jp|イエメン", 22853);
          Label.Add(enumTLO.en_country_code_yugoslavia,"Yugoslavia|de|Jugoslawien|fr|Yougoslavie|es|Yugoslavia|it|Iugoslavia|jp|ユーゴスラビア", 22869);
          Label.Add(enumTLO.en_country_code_zaire,"Zaire|de|Zaire|fr|Zaïre|es|Zaire|it|Zaire|jp|ザイール", 23122);
          Label.Add(enumTLO.en_country_code_zambia,"Zambia|de|Sambia|fr|Zambie|es|Zambia|it|Zambia|jp|ザンビア", 23117);
          // Zimbabwe ends the country list and the last of the enumeration entries. The function
          // labels that follow are registered without an integer.
          Label.Add(enumTLO.en_country_code_zimbabwe,"Zimbabwe|de|Simbabwe|fr|Zimbabwe|es|Zimbabue|it|Zimbabwe|jp|ジンバブエ", 23127);
          
          // LBFB EDDL labels
          
          Label.Add(enumTLO.label_function_reset,"Reset|de|Zurücksetzen|jp|リセット");
          // Like the addressing-mode entries, these function labels carry only German and Japanese
          // besides English. Their English texts use the plural "Addresses", unlike the root_menu_
          // entries at the top.
          Label.Add(enumTLO.label_function_set_dtm_addresses,"Set DTM Addresses|de|DTM-Adresse setzen|jp|DTMアドレスの設定");
          Label.Add(enumTLO.label_function_set_device_addresses,"Set Device Addresses|de|Geräteadresse setzen|jp|デバイス アドレスの設定");
          // label_function_self_test repeats the English, German and Japanese Self-Test texts of
          // root_menu_online_self_test under a key of its own.
          Label.Add(enumTLO.label_function_self_test,"Self-Test|de|Selbsttest|jp|セルフテスト");
          // About is the last label registered. After this call AddLabels returns, and no other
          // method in this class adds labels.
          Label.Add(enumTLO.label_function_about,"About|de|Über|jp|バージョン情報");

        }
    }
}
