/*
 * Holds fixed settings for the device data set: default durations, size limits for arrays, the
 * command numbers for a read/write pair and a catalogue of localized response codes. Each response
 * code pairs a numeric code with an action (Success, Error or Warning) and a text. In that text
 * the first segment is the default wording, and later segments alternate a language tag and its
 * translation, all joined by vertical bars. The constructor gathers selected codes into one array
 * per command. Several numeric codes have more than one entry with different wording or action, so
 * the instance put in an array decides which text and action go with that number for that command.
 */
using System;
namespace DeviceDriver
{
    public partial class CDataSet : global::DeviceDriver.CDataSetBase
    {
        #region Definitions
        #region Value defaults
        #region Duration default definitions
        /// <summary>
        /// As a DateTime format, HH is the hour on the 24-hour clock, mm the minutes and ss the
        /// seconds, each padded to two digits, so 1:05:09 renders as "01:05:09".
        /// </summary>
        private const string _csDurationFormatString = "HH:mm:ss";
        /// <summary>
        /// Default burst period, exactly half of _cuiBurstMaxPeriodDefaultValue (57600000 × 2 =
        /// 115200000).
        /// </summary>
        private const uint _cuiBurstPeriodDefaultValue = 57600000;
        /// <summary>
        /// Default for the 9and10 case, half of the general burst default (28800000 × 2 =
        /// 57600000).
        /// </summary>
        private const uint _cuiBurst9and10PeriodDefaultValue = 28800000;
        /// <summary>
        /// Upper limit for the general burst period, and the general default sits at half of it.
        /// </summary>
        private const uint _cuiBurstMaxPeriodDefaultValue = 115200000;
        /// <summary>
        /// Equal to the 9and10 default, so in that case the default already sits at its upper limit
        /// and leaves no room above it.
        /// </summary>
        private const uint _cuiBurst9and10MaxPeriodDefaultValue = 28800000;
        /// <summary>
        /// Declared int, unlike the uint burst values. 57600000 is far below int.MaxValue
        /// (2147483647), so the signed type holds it. It has the same value as the burst default.
        /// </summary>
        private const int _ciEventNotificationRetryTimeDefaultValue = 57600000;
        /// <summary>
        /// Matches _cuiBurstMaxPeriodDefaultValue and is twice the retry time default.
        /// </summary>
        private const int _ciEventMaxUpdateDefaultValue = 115200000;
        /// <summary>
        /// Same value as the retry time default and the general burst default.
        /// </summary>
        private const int _ciEventDebounceIntervalDefaultValue = 57600000;
        #endregion
        #endregion
        #region Indexes to arrays
        #region Burst data processing array indices
        /// <summary>
        /// Number of rows in the LinTab table.
        /// </summary>
        internal const int _ciNumLinTabRows = 32;
        /// <summary>
        /// Together with _ciMaxNumberOfDevices, this sets the device count range of 1 to 5.
        /// </summary>
        internal const int _ciMinNumberOfDevices = 1;
        internal const int _ciMaxNumberOfDevices = 5;
        /// <summary>
        /// Cap on device variables per burst message, the same value (8) as
        /// _ciNumberOfCMD9DeviceVars.
        /// </summary>
        internal const int _ciBurstDeviceVarsMax = 8;
        /// <summary>
        /// Number of burst message slots, twice the event message count below.
        /// </summary>
        internal const int _ciNumBurstMessages = 10;
        internal const int _ciNumEventMessages = 5;
        /// <summary>
        /// Upper bound on neighbor entries.
        /// </summary>
        internal const int _ciNumMaxNeighbors = 32;
        internal const int _ciEventMessageOffset = 128;
        /// <summary>
        /// 17 device-specific status entries, kept as a separate count from the 4 standardized ones
        /// that follow.
        /// </summary>
        internal const int _ciNumDeviceSpecStatus = 17;
        internal const int _ciNumStandardizedStatus = 4;
        /// <summary>
        /// Equal to _ciBurstDeviceVarsMax (8).
        /// </summary>
        internal const int _ciNumberOfCMD9DeviceVars = 8;
        /// <summary>
        /// The only public constant in this group, so code outside the assembly can read it.
        /// Because it is a const, its value 13 is compiled into callers, so changing it means
        /// rebuilding those callers.
        /// </summary>
        public const int _ciNumberOfDeviceVars = 13;
        /// <summary>
        /// This constant, _ciNumVarsBegin and _ciNumVarsEnd are private, so unlike the internal
        /// counts above they cannot be seen by other classes in the assembly.
        /// </summary>
        private const int _ciNumVarsPerSlot = 5;
        private const int _ciNumVarsBegin = 1;
        private const int _ciNumVarsEnd = 1;
        /// <summary>
        /// Private count of 67, kept apart from the 8 held in _ciNumberOfCMD9DeviceVars.
        /// </summary>
        private const int _ciNumberOfCmd9ResponseVar = 67;
        #endregion
        #endregion
        #endregion
        #region update/download list storage
        /// <summary>
        /// Starts null. It is a non-generic ArrayList, so items come back as object and must be
        /// cast, and reading it before it is assigned gives null.
        /// </summary>
        System.Collections.ArrayList _alUpDownloadMenuTemp = null;
        #endregion
        #region Simple Properties
        #region Methods used for EventNotification calculations.
        /// <summary>
        /// Command numbers for the read/write pair, matching the 172 and 173 response arrays built
        /// in the constructor. They are plain fields, not const or readonly, so code in the class
        /// can change them at run time.
        /// </summary>
        private ushort _cusIdxCmdRead = 172;
        /// <summary>
        /// Has no access modifier, so it is private like its partner.
        /// </summary>
        ushort _cusIdxCmdWrite = 173;
        #endregion
        #endregion
        #region CResponseCodes

        /// <summary>
        /// Code 0 with the Success action, shared by both command arrays. It is internal rather
        /// than private, so other classes in the assembly can reuse the same instance.
        /// </summary>
        internal readonly global::DeviceDriver.CResponseCode _crc0Succ = new global::DeviceDriver.CResponseCode(0, global::DeviceDriver.CResponseCode.enResponseAction.Success, "No command-specific errors|de|Keine befehlsspezifischen Fehler|fr|Pas d\'erreurs spécifiques à la commande|es|No ha ocurrido ningún error específico de comando|it|Nessun errore specifico di comando|jp|コマンド固有のエラー　無し");
        /// <summary>
        /// The code 2 entry that both command arrays use, with the Error action and the
        /// index-position wording.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc2InvSel = new global::DeviceDriver.CResponseCode(2, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Wrong index position / Invalid choice in index position|de|Falsche Indexposition / Ungültige Auswahl in der Indexposition|fr|Mauvaise position d\'index / Choix incorrect dans la position d\'index|es|Posición del índice incorrecta / Opción de la posición del índice no válida|it|Posizione dell\'indice errata / Selezione della posizione dell\'indice non valida|jp|誤インデックス ポジション / インデックス ポジションの無効な選択");
        /// <summary>
        /// Code 2 has two entries. This one marks the code as Success and reuses the no-error text,
        /// but no command list uses it. _crc2InvSel
        /// keeps the Error meaning for the read and write commands.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc2InvSelAccepted = new global::DeviceDriver.CResponseCode(2, global::DeviceDriver.CResponseCode.enResponseAction.Success, "No command-specific errors|de|Keine befehlsspezifischen Fehler|fr|Pas d\'erreurs spécifiques à la commande|es|No ha ocurrido ningún error específico de comando|it|Nessun errore specifico di comando|jp|コマンド固有のエラー　無し");
        /// <summary>
        /// Another code 2 Error entry with different text, like the poll-address entry that
        /// follows. The number alone does not select a text; the chosen instance does.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc2InvalidSelection = new global::DeviceDriver.CResponseCode(2, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid selection|de|Ungültige Auswahl|fr|Sélection incorrecte|es|Selección no válida|it|Selezione non valida|jp|無効な選択");
        private readonly global::DeviceDriver.CResponseCode _crc2InvalidPollAddressSelection = new global::DeviceDriver.CResponseCode(2, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid poll address selection|de|Die ausgewählte Geräteadresse ist ungültig.|fr|Sélection incorrecte de l\'adresse de scrutation|es|Selección de la dirección del equipo no válida|it|L\'indirizzo del dispositivo selezionato non è valido|jp|無効なポールリングアドレス選択　　");
        /// <summary>
        /// Code 3 has two Error entries; the write array uses this one, not the parameter wording
        /// below.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc3TooLarge = new global::DeviceDriver.CResponseCode(3, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Sent value is higher than allowed maximum.|de|Der gesendete Wert ist höher als der zulässige Höchstwert.|fr|La valeur émise est supérieure au maximum autorisé.|es|El valor enviado es mayor que el máximo permitido.|it|Il valore trasmesso supera il massimo consentito.|jp|送信された値は、許容最大値より高いです。");
        private readonly global::DeviceDriver.CResponseCode _crc3PassedParameterTooLarge = new global::DeviceDriver.CResponseCode(3, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Passed parameter too large|de|Wert zu hoch|fr|Paramètre trop grand|es|El parámetro pasado es demasiado grande|it|Valore troppo alto|jp|値は大きすぎます。");
        /// <summary>
        /// Code 4 counterpart to _crc3TooLarge, also in the write array.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc4TooSmall = new global::DeviceDriver.CResponseCode(4, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Sent value is lower than allowed minimum.|de|Der gesendete Wert ist niedriger als der zulässige Mindestwert.|fr|La valeur émise est inférieure au minimum autorisé.|es|El valor enviado es menor que el mínimo permitido.|it|Il valore trasmesso non raggiunge il minimo consentito.|jp|送信された値は、許容最小値より低いです。");
        private readonly global::DeviceDriver.CResponseCode _crc4PassedParameterTooSmall = new global::DeviceDriver.CResponseCode(4, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Passed parameter too small|de|Wert zu klein|fr|Paramètre trop petit|es|El parámetro pasado es demasiado pequeño|it|Valore troppo basso|jp|値は小さすぎます。");
        /// <summary>
        /// Code 5 is in both arrays, and together with code 2 it is one of only two errors in the
        /// read array.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc5TooFewData = new global::DeviceDriver.CResponseCode(5, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Too few data bytes received|de|Es wurden zu wenig Datenbytes empfangen.|fr|Trop petit nombre d\'octets de données reçus|es|Se han sido recibido demasiado pocos bytes de datos|it|Sono stati ricevuti troppo pochi byte di dati|jp|少なすぎるデータ バイトが受け取られました。");
        private readonly global::DeviceDriver.CResponseCode _crc6DevSpec = new global::DeviceDriver.CResponseCode(6, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Device-specific command error|de|Gerätespezifischer Befehlsfehler|fr|Erreur de commande spécifique à l\'appareil|es|Error de comando específico de equipo|it|Errore di comando specifico del dispositivo|jp|デバイス固有のコマンドエラー");
        /// <summary>
        /// After the default text this string has only the jp segment, so it has no text under the
        /// other language tags used in this class.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc6FirmWareInCompatible = new global::DeviceDriver.CResponseCode(6, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Firmware not compatible to identified Hardware.|jp|識別されているハードウェアとファームウェアとには互換性がありません。");
        /// <summary>
        /// Code 7 Error, present only in the write array.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc7WriteProt = new global::DeviceDriver.CResponseCode(7, global::DeviceDriver.CResponseCode.enResponseAction.Error, "In write protect mode|de|Im schreibgeschützten Modus|fr|En mode de protection en écriture|es|En modo de protección contra escritura|it|In modalità di protezione da scrittura|jp|書き込み禁止モードで");
        /// <summary>
        /// Code 8 has several entries. The write array takes this rounding entry, whose action is
        /// Warning, so a rounded value is reported without being classed as an Error.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc8Round = new global::DeviceDriver.CResponseCode(8, global::DeviceDriver.CResponseCode.enResponseAction.Warning, "Device has rounded the input data. Output data contains the rounded value.|de|Gerät hat die Eingabedaten gerundet.. Die Ausgabedaten enthalten den gerundeten Wert.|fr|L\'appareil a arrondi les données d\'entrée. Les données de sortie contiennent la valeur arrondie.|es|El equipo ha redondeado los datos de entrada. Los datos de salida indican los valores redondeados.|it|Il dispositivo ha arrotondato i dati in ingresso. I dati in uscita comprendono il valore arrotondato.|jp|デバイスがインプットデータを四捨五入しました。 アウトプット データは四捨五入された値を含んでいます。");
        private readonly global::DeviceDriver.CResponseCode _crc8SetNear = new global::DeviceDriver.CResponseCode(8, global::DeviceDriver.CResponseCode.enResponseAction.Warning, "Set to nearest possible value|de|Auf nächstmögl. Wert gesetzt|fr|Régler la valeur la plus proche possible|es|Establecer en el valor más próximo posible|it|Imposta sul valore più vicino consentito|jp|最も近くの可能値へのアサイン");
        private readonly global::DeviceDriver.CResponseCode _crc8NetworkIDChangePend = new global::DeviceDriver.CResponseCode(8, global::DeviceDriver.CResponseCode.enResponseAction.Warning, "Network ID change pending. New network ID will be used next join|de|Änderung der Netzwerk-ID steht an. Neue Netzwerk-ID wird beim nächsten Verbindungsaufbau verwendet.|fr|Changement d\'ID de réseau en cours. La nouvelle ID de réseau sera utilisée à la prochaine jonction|es|Cambio de ID de red pendiente. En la siguiente comunicación se va a utilizar el nuevo ID de red|it|Modifica ID di rete in sospeso. Il nuovo ID di rete sarà utilizzato alla prossima connessione|jp|ネットワークＩＤ変更の保留中です。新しいネットワークＩＤは、次の接続で使用されます。");
        private readonly global::DeviceDriver.CResponseCode _crc8UpdateFailure = new global::DeviceDriver.CResponseCode(8, global::DeviceDriver.CResponseCode.enResponseAction.Success, "Update failure|de|Aktualisierung fehlgeschlagen.|fr|Echec de la mise à jour|es|Fallo de actualización|it|Errore di aggiornamento|jp|アップデート失敗");
        private readonly global::DeviceDriver.CResponseCode _crc8DeviceFamilyStatusBitNotSet = new global::DeviceDriver.CResponseCode(8, global::DeviceDriver.CResponseCode.enResponseAction.Warning, "Device family status bit not set.|de|Statusbit der Gerätefamilie wurde nicht gesetzt.|fr|Bit d\'état famille d\'appareils non mis à un.|es|El bit de estado de la familia de equipos no está definido.|it|Il bit di stato della famiglia del dispositivo non è stato impostato.|jp|デバイスファミリ ステータス ビットは設定されませんでした。");
        private readonly global::DeviceDriver.CResponseCode _crc9InvalidBurstMessage = new global::DeviceDriver.CResponseCode(9, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid burst message|de|Ungültige Burst-Nachricht|fr|Message salves non valables|es|Mensaje de Burst no válido|it|Messaggio burst non valido|jp|無効なバーストメッセージ");
        private readonly global::DeviceDriver.CResponseCode _crc10InvalidWriteDeviceVariableCode = new global::DeviceDriver.CResponseCode(10, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid write device variable code.|de|Ungültiger Code zum Schreiben von Gerätevariablen.|fr|Ecriture non valable du code variable d\'appareil.|es|Código de escritura de variable de equipo no válido.|it|Codice non valido per la scrittura delle variabili del dispositivo.|jp|無効なデバイス変数書き込みコード");
        private readonly global::DeviceDriver.CResponseCode _crc11CannotLockDevice = new global::DeviceDriver.CResponseCode(11, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Cannot Lock Device|de|Gerät kann nicht gesperrt werden.|fr|Impossible de verrouiller l\'appareil|es|No es posible bloquear el equipo|it|Il dispositivo non può essere bloccato|jp|デバイスをロックすることができません。");
        private readonly global::DeviceDriver.CResponseCode _crc12InvalidModeSelection = new global::DeviceDriver.CResponseCode(12, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid mode selection|de|Ungültige Modus-Auswahl|fr|Sélection incorrecte du mode|es|Selección de un modo no válido|it|Selezione della modalità non valida|jp|無効なモードの選択");
        /// <summary>
        /// Code 16 Error, the last and highest code in the write array.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc16AccRestr = new global::DeviceDriver.CResponseCode(16, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Access restricted|de|Zugang ist beschränkt|fr|Accès limité|es|Acceso restringido|it|Accesso con restrizioni|jp|アクセスは制限されています。");
        private readonly global::DeviceDriver.CResponseCode _crc17InvalidDeviceVariableIndex = new global::DeviceDriver.CResponseCode(17, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid device variable index.|de|Ungültiger Gerätevariablen-Index.|fr|Index variable d\'appareil non valable|es|Índice de variables de equipo no válido.|it|L\'indice della variabile del dispositivo non è valido.|jp|無効なデバイス変数インデックス。");
        private readonly global::DeviceDriver.CResponseCode _crc18InvalidUnitsCode = new global::DeviceDriver.CResponseCode(18, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid unit code|de|Ungültiger Einheitencode|fr|Code d\'unité non valable|es|Código de unidad no válido|it|Il codice dell\'unità ingegneristica non è valido|jp|無効なユニットコード");
        private readonly global::DeviceDriver.CResponseCode _crc19DeviceVariableIndexNotAllowedForThisCommand = new global::DeviceDriver.CResponseCode(19, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Device variable index not allowed for this command.|de|Der Gerätevariablen-Index ist für diesen Befehl nicht zulässig.|fr|Index variable d\'appareil non autorisé pour cette commande.|es|Índice de variables de equipo no disponible para este comando.|it|L\'indice della variabile del dispositivo non è consentito con questo comando.|jp|デバイス変数インデックスはこのコマンドには許されていません。");
        /// <summary>
        /// Codes 32 to 36 cover busy and DR states. None of them is in the 172 or 173 arrays.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc32Busy = new global::DeviceDriver.CResponseCode(32, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Busy|de|Belegt|fr|Occupé|es|Ocupado|it|Occupato|jp|ビジー状態");
        private readonly global::DeviceDriver.CResponseCode _crc32DrBusy = new global::DeviceDriver.CResponseCode(32, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Busy (A DR could not be started)|de|Gerät ist ausgelastet|fr|Appareil surchargé|es|Ocupado (no ha podido iniciarse una respuesta retardada (DR))|it|Occupato (impossibile attivare una richiamata automatica)|jp|ビジー状態　（1つの遅延応答 は始めることができませんでした。）");
        private readonly global::DeviceDriver.CResponseCode _crc33DrInit = new global::DeviceDriver.CResponseCode(33, global::DeviceDriver.CResponseCode.enResponseAction.Error, "DR initiated|de|Delayed Response gestartet|fr|DR activé|es|Se ha iniciado una respuesta retardada (DR)|it|Delayed Response avviato|jp|遅延応答 開始");
        private readonly global::DeviceDriver.CResponseCode _crc34DrRun = new global::DeviceDriver.CResponseCode(34, global::DeviceDriver.CResponseCode.enResponseAction.Error, "DR running|de|Delayed Response läuft|fr|DR en cours d\'exécution|es|Respuesta retardada en curso|it|Delayed Response in corso|jp|遅延応答 実行中");
        private readonly global::DeviceDriver.CResponseCode _crc35DrDead = new global::DeviceDriver.CResponseCode(35, global::DeviceDriver.CResponseCode.enResponseAction.Error, "DR dead|de|Delayed Response dead|fr|DR inactif|es|Respuesta retardada en punto muerto|it|Delayed Response dead|jp|遅延応答 デッド");
        private readonly global::DeviceDriver.CResponseCode _crc36DrConflict = new global::DeviceDriver.CResponseCode(36, global::DeviceDriver.CResponseCode.enResponseAction.Error, "DR conflict|de|Delayed-Response-Konflikt|fr|DR en conflit|es|Conflicto en la respuesta retardada|it|Conflitto Delayed Response|jp|遅延応答 矛盾");
        /// <summary>
        /// Code 65 has two Error entries, this key-change text and the network ID text below.
        /// </summary>
        private readonly global::DeviceDriver.CResponseCode _crc65DrKeyChange = new global::DeviceDriver.CResponseCode(65, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Key change failed|de|Änderung des Passwortes ist fehlgeschlagen.|fr|Echec du changement de clé|es|Fallo en el cambio de contraseña|it|Modifica della password non riuscita|jp|パスワード変更の失敗");
        private readonly global::DeviceDriver.CResponseCode _crc65InvalNetworkID = new global::DeviceDriver.CResponseCode(65, global::DeviceDriver.CResponseCode.enResponseAction.Error, "Invalid network ID|de|Ungültige Netzwerk-ID|fr|ID de réseau non valable|es|ID de red no válido|it|ID di rete non valido|jp|無効なネットワークＩＤ");

        // Command 172
        private readonly global::DeviceDriver.CResponseCode[] _cCmd172RspCodes = null;

        // Command 173
        private readonly global::DeviceDriver.CResponseCode[] _cCmd173RspCodes = null;

        /// <summary>
        /// Builds the per-command arrays here because C# field initializers cannot refer to other
        /// instance fields. The body runs after all initializers, so every _crc entry already
        /// exists, and the arrays are readonly, so they can be set only in their declaration or
        /// here.
        /// </summary>
        public CDataSet()
        {
            // Read array: success, invalid selection and too few data bytes, listed in ascending
            // code order.
            _cCmd172RspCodes = new global::DeviceDriver.CResponseCode[]{
                _crc0Succ,
                _crc2InvSel,
                _crc5TooFewData
            };

            // The write array adds range limits (3, 4), write protection (7), the rounding warning
            // (8) and access restriction (16). Entries ascend by code and each code appears once.
            _cCmd173RspCodes = new global::DeviceDriver.CResponseCode[]{
                _crc0Succ,
                _crc2InvSel,
                _crc3TooLarge,
                _crc4TooSmall,
                _crc5TooFewData,
                _crc7WriteProt,
                _crc8Round,
                _crc16AccRestr
            };
        }
        #endregion
    }
}
