/*
 * Defines, as one part of the partial CDataSet class, a fixed table of response-code objects. Each
 * pairs a numeric code with an action level (Success, Warning or Error) and a message. Each
 * message holds English text followed by segments marked "|de|" and "|jp|", so one string carries
 * every language. The fields are readonly instance fields created with each CDataSet, and nothing
 * in this part reads them; other code of the class picks the one that fits a command's outcome.
 * Several numbers recur with different texts or actions, so the chosen field, not the number,
 * fixes both.
 */
using System;
using System.Collections.Generic;

namespace DeviceDriver
{
    public partial class CDataSet : CDataSetBase
    {
        #region ResponseCodes
        /// <summary>
        /// Code 0 appears only here, with the Success action. Every other field in the table has a
        /// number above 0. The fields are grouped in ascending order of code, from 0 up to 66 at
        /// the end.
        /// </summary>
        readonly CResponseCode _crc0Succ =                     new CResponseCode(0,  CResponseCode.enResponseAction.Success, "No Command-Specicific Errors|de|Keine kommandspezifischen Fehler|jp|コマンド特有のエラーはありません。");

        /// <summary>
        /// Code 2 has five fields: three marked Error and two marked Success. Two of the Error
        /// fields describe the same outcome in different wording, so a caller can pick whichever
        /// text suits its command.
        /// </summary>
        readonly CResponseCode _crc2InvSel =                   new CResponseCode(2,  CResponseCode.enResponseAction.Error,   "wrong index position / no allowed choice in index position|de|Falsche Indexposition / keine zul\u00e4ssige Auswahl in Indexposition|jp|\u8aa4\u308a\u3067\u3042\u308b\u30a4\u30f3\u30c7\u30c3\u30af\u30b9\u4f4d\u7f6e /  \u30a4\u30f3\u30c7\u30c3\u30af\u30b9\u4f4d\u7f6e\u306e\u4e2d\u306e\u8a31\u53ef\u3055\u308c\u3066\u3044\u306a\u3044\u9078\u629e");
        /// <summary>
        /// Same number and text as the next field, but this one is Error. Code 2 with the "Invalid
        /// Selection" text can therefore be reported either as a failure or as a success, depending
        /// on which of these fields is used.
        /// </summary>
        readonly CResponseCode _crc2InvalidSelection =         new CResponseCode(2,  CResponseCode.enResponseAction.Error,   "Invalid Selection|de|Ung\u00e4ltige Auswahl|jp|\u7121\u52b9\u306a\u9078\u629e");
        readonly CResponseCode _crc2EndOfList =                new CResponseCode(2,  CResponseCode.enResponseAction.Success, "Invalid Selection|de|Ung\u00e4ltige Auswahl|jp|\u7121\u52b9\u306a\u9078\u629e");
        /// <summary>
        /// Another Success variant of code 2, built with the same code, action and text as the
        /// field above it.
        /// </summary>
        readonly CResponseCode _crc2Invsel843 =                new CResponseCode(2, CResponseCode.enResponseAction.Success,  "Invalid Selection|de|Ung\u00e4ltige Auswahl|jp|\u7121\u52b9\u306a\u9078\u629e");
        /// <summary>
        /// Also code 2, but its text names the poll address, so it is kept apart from the general
        /// selection cases.
        /// </summary>
        readonly CResponseCode _crc2InvalidPollAddressSelection = new CResponseCode(2, CResponseCode.enResponseAction.Error,  "Invalid Poll Address Selection|de|Ung\u00fcltige Pollingadressenauswahl|jp|\u7121\u52b9\u306a\u30dd\u30fc\u30eb\u30a2\u30c9\u30ec\u30b9\u306e\u9078\u629e");

        /// <summary>
        /// Codes 3 and 4 each have two Error fields that differ only in wording. The first field of
        /// each pair speaks of an allowed maximum or minimum; the second speaks of a passed
        /// parameter.
        /// </summary>
        readonly CResponseCode _crc3TooLarge =                 new CResponseCode(3,  CResponseCode.enResponseAction.Error,   "sent value is higher than allowed maximum.|de|Gesendeter Wert ist h\u00f6her als zul\u00e4ssiger H\u00f6chstwert|jp|\u9001\u4fe1\u3055\u308c\u305f\u5024\u306f\u3001\u8a31\u5bb9\u6700\u5927\u5024\u3088\u308a\u9ad8\u3044\u3067\u3059\u3002");
        readonly CResponseCode _crc3PassedParameterTooLarge =  new CResponseCode(3,  CResponseCode.enResponseAction.Error,   "Passed parameter too large|de|\u00dcbergebener Parameter zu gro\u00df|jp|\u30d1\u30e9\u30e1\u30fc\u30bf\u30fc\u306f\u5927\u304d\u3059\u304e\u307e\u3059\u3002");

        readonly CResponseCode _crc4TooSmall =                 new CResponseCode(4,  CResponseCode.enResponseAction.Error,   "sent value is lower than allowed minimum.|de|Gesendeter Wert ist niedriger als zul\u00e4ssiger Mindestwert|jp|\u9001\u4fe1\u3055\u308c\u305f\u5024\u306f\u3001\u8a31\u5bb9\u6700\u5c0f\u5024\u3088\u308a\u4f4e\u3044\u3067\u3059\u3002");
        readonly CResponseCode _crc4PassedParameterTooSmall =  new CResponseCode(4,  CResponseCode.enResponseAction.Error,   "Passed parameter too small|de|\u00dcbergebener Parameter zu niedrig|jp|\u30d1\u30e9\u30e1\u30fc\u30bf\u30fc\u306f\u5c0f\u3055\u3059\u304e\u307e\u3059\u3002");

        /// <summary>
        /// Codes 5, 6 and 7 each have a single field, all marked Error.
        /// </summary>
        readonly CResponseCode _crc5TooFewData =               new CResponseCode(5,  CResponseCode.enResponseAction.Error,   "Too Few Data Bytes Received|de|Zu wenig Datenbytes empfangen|jp|\u5c11\u306a\u3059\u304e\u308b\u30c7\u30fc\u30bf \u30d0\u30a4\u30c8\u304c\u53d7\u3051\u53d6\u3089\u308c\u307e\u3057\u305f\u3002");

        readonly CResponseCode _crc6DevSpec =                  new CResponseCode(6,  CResponseCode.enResponseAction.Error,   "Device-Specific Command Error|de|Ger\u00e4tespezifischer Kommandfehler|jp|\u30c7\u30d0\u30a4\u30b9\u7279\u6709\u306e\u30b3\u30de\u30f3\u30c9\u30a8\u30e9\u30fc");

        readonly CResponseCode _crc7WriteProt =                new CResponseCode(7,  CResponseCode.enResponseAction.Error,   "In Write Protect Mode|de|Schreibgesch\u00fctzter Modus aktiv|jp|\u66f8\u304d\u8fbc\u307f\u7981\u6b62\u30e2\u30fc\u30c9");

        /// <summary>
        /// Code 8 has the most fields in the table, eleven from here on: seven marked Warning and
        /// four marked Success, none marked Error. The text, not the number, tells which condition
        /// code 8 stands for.
        /// </summary>
        readonly CResponseCode _crc8Round =                    new CResponseCode(8,  CResponseCode.enResponseAction.Warning, "device has rounded the input data. Output data contains the rounded value.|de|Ger\u00e4t hat die Eingangsdaten gerundet. Ausgangsdaten enthalten den gerundeten Wert.|jp|\u30c7\u30d0\u30a4\u30b9\u304c\u30a4\u30f3\u30d7\u30c3\u30c8\u30c7\u30fc\u30bf\u3092\u56db\u6349\u4e94\u5165\u3057\u307e\u3057\u305f\u3002 \u30a2\u30a6\u30c8\u30d7\u30c3\u30c8 \u30c7\u30fc\u30bf\u306f\u56db\u6349\u4e94\u5165\u3055\u308c\u305f\u5024\u3092\u542b\u3093\u3067\u3044\u307e\u3059\u3002");
        /// <summary>
        /// This field and the next share code 8 and the same text but differ in action, Success
        /// here and Warning below. The same nearest-value outcome can thus be reported at either
        /// level.
        /// </summary>
        readonly CResponseCode _crc8SetNearSuccess =           new CResponseCode(8,  CResponseCode.enResponseAction.Success, "Set to Nearest Possible Value|de|Auf n\u00e4chstm\u00f6glichen Wert gesetzt|jp|\u6700\u3082\u8fd1\u304f\u306e\u53ef\u80fd\u5024\u3078\u306e\u30a2\u30b5\u30a4\u30f3");
        readonly CResponseCode _crc8SetNear =                  new CResponseCode(8,  CResponseCode.enResponseAction.Warning, "Set to Nearest Possible Value|de|Auf n\u00e4chstm\u00f6glichen Wert gesetzt|jp|\u6700\u3082\u8fd1\u304f\u306e\u53ef\u80fd\u5024\u3078\u306e\u30a2\u30b5\u30a4\u30f3");
        /// <summary>
        /// Warning, whose text says the new network ID only takes effect at the next join rather
        /// than at once.
        /// </summary>
        readonly CResponseCode _crc8NetworkIDChangePend =      new CResponseCode(8, CResponseCode.enResponseAction.Warning,  "Network ID change pending. New Network ID will be used next join|de|\u00c4nderung der Netzwerk-ID bevorstehend. Neue Netzwerk-ID wird beim n\u00e4chsten Verbindungsaufbau verwendet|jp|\u30cd\u30c3\u30c8\u30ef\u30fc\u30af\uff29\uff24\u5909\u66f4\u306e\u4fdd\u7559\u4e2d\u3067\u3059\u3002\u65b0\u3057\u3044\u30cd\u30c3\u30c8\u30ef\u30fc\u30af\uff29\uff24\u306f\u3001\u6b21\u306e\u63a5\u7d9a\u3067\u4f7f\u7528\u3055\u308c\u307e\u3059\u3002");
        /// <summary>
        /// The action is Warning even though the text reports a failure. Level and wording are set
        /// separately for each field and do not follow from each other.
        /// </summary>
        readonly CResponseCode _crc8UpdateFailure =            new CResponseCode(8, CResponseCode.enResponseAction.Warning,  "Update Failure|de|Aktualisierung fehlgeschlagen|jp|\u30a2\u30c3\u30d7\u30c7\u30fc\u30c8\u5931\u6557");
        /// <summary>
        /// Success, for an update whose text says it is still in progress.
        /// </summary>
        readonly CResponseCode _crc8UpdateInProgress =         new CResponseCode(8, CResponseCode.enResponseAction.Success,  "Update In Progress|de|Aktualisierung l\u00e4uft|jp|\u30a2\u30c3\u30d7\u30c7\u30fc\u30c8 \u9032\u884c\u4e2d");
        /// <summary>
        /// Warning, whose text says the device adjusted its property flags itself. It pairs with
        /// the code-9 Error field for an invalid property flag below.
        /// </summary>
        readonly CResponseCode _crc8UnsupportedPropertyFlag =  new CResponseCode(8, CResponseCode.enResponseAction.Warning,  "Unsupported Property Flag, Device Property Flags adjusted|de|Nicht unterst\u00fctztes Property-Flag, Ger\u00e4te Property-Flags wurden angepasst|jp|\u30d7\u30ed\u30d1\u30c6\u30a3\u30d5\u30e9\u30b0\u306f\u30b5\u30dd\u30fc\u30c8\u3055\u308c\u3066\u304a\u3089\u305a\u3001\u30c7\u30d0\u30a4\u30b9\u30d7\u30ed\u30d1\u30c6\u30a3\u30d5\u30e9\u30b0\u306f\u8abf\u6574\u3055\u308c\u3066\u3044\u307e\u3059\u3002");
        /// <summary>
        /// Success, whose text says nothing changed because the requested fast pipe setting was
        /// already in place.
        /// </summary>
        readonly CResponseCode _crc8FastPipe =                 new CResponseCode(8, CResponseCode.enResponseAction.Success,  "The Fast Pipe is already set as in the request, non change was performed|de|Fast Pipe ist bereits wie in Anfrage gesetzt, es wurde keine \u00c4nderung vorgenommen|jp|\u30ea\u30af\u30a8\u30b9\u30c8\u306b\u5fdc\u3058\u3066\u3001\u9ad8\u901f\u30d1\u30a4\u30d7\u306f\u3059\u3067\u306b\u8a2d\u5b9a\u3055\u308c\u3066\u3044\u308b\u305f\u3081\u3001\u5909\u66f4\u306f\u884c\u308f\u308c\u307e\u305b\u3093\u3067\u3057\u305f\u3002");
        /// <summary>
        /// Success, even though no mapping was found to cancel.
        /// </summary>
        readonly CResponseCode _crc8NoMappingToCancelWasFound = new CResponseCode(8, CResponseCode.enResponseAction.Success, "No mapping to cancel was found|de|Es wurde keine Zuordnung zum Abbrechen gefunden|jp|\u30de\u30c3\u30d4\u30f3\u30b0\u304c\u7121\u3044\u305f\u3081\u3001\u30ad\u30e3\u30f3\u30bb\u30eb\u3059\u308b\u30de\u30c3\u30d4\u30f3\u30b0\u3082\u3042\u308a\u307e\u305b\u3093\u3002");
        /// <summary>
        /// Warning whose text marks that the last index has been read.
        /// </summary>
        readonly CResponseCode _crc8LastIndexRead =            new CResponseCode(8, CResponseCode.enResponseAction.Warning,  "Last index read|de|Letzten Index gelesen|jp|\u6700\u5f8c\u306e\u30a4\u30f3\u30c7\u30c3\u30af\u30b9\u306e\u8aad\u307f\u8fbc\u307f");
        /// <summary>
        /// Warning, whose text reports that holding-register reroute mode is enabled. The code-14
        /// field for duplicated long tags refers to the same mode.
        /// </summary>
        readonly CResponseCode _crc8RerouteEnabled =           new CResponseCode(8, CResponseCode.enResponseAction.Warning,  "Holding Registers Reroute mode enabled|de|Holding Register Reroute-Modus aktiviert|jp|\u30db\u30fc\u30eb\u30c7\u30a3\u30f3\u30b0\u30ec\u30b8\u30b9\u30bf\u3000\u7d4c\u8def\u5909\u66f4\u30e2\u30fc\u30c9\u306f\u6709\u52b9\u3067\u3059\u3002");

        /// <summary>
        /// Code 9 has eight fields: this one marked Warning, the next marked Success, and the
        /// remaining six marked Error.
        /// </summary>
        readonly CResponseCode _crc9InvalidBurstMessage =      new CResponseCode(9,  CResponseCode.enResponseAction.Warning, "Invalid Burst Message|de|Ung\u00fcltige Burst-Nachricht|jp|\u7121\u52b9\u306a\u30d0\u30fc\u30b9\u30c8\u30e1\u30c3\u30bb\u30fc\u30b8");
        /// <summary>
        /// Success, although the text says no statistics are available.
        /// </summary>
        readonly CResponseCode _crc9NoStatisticInfoAvailable = new CResponseCode(9,  CResponseCode.enResponseAction.Success, "No statistic info available|de|Keine statistischen Informationen verf\u00fcgbar|jp|\u7d71\u8a08\u306b\u95a2\u3059\u308b\u5165\u624b\u53ef\u80fd\u306a\u60c5\u5831\u306f\u3042\u308a\u307e\u305b\u3093\u3002");
        /// <summary>
        /// Error, whose text says the fast pipe is already assigned to another wireless device. It
        /// contrasts with the code-8 Success field above, where the pipe is already set as
        /// requested.
        /// </summary>
        readonly CResponseCode _crc9InvalidFastPipeMessage =   new CResponseCode(9,  CResponseCode.enResponseAction.Error,   "The Fast Pipe is already assigned to another wireless device|de|Fast Pipe ist bereits einem anderen Wireless-Ger\u00e4t zugewiesen|jp|\u9ad8\u901f\u30d1\u30a4\u30d7\u306f\u3059\u3067\u306b\u4ed6\u306e\u30ef\u30a4\u30e4\u30ec\u30b9\u30c7\u30d0\u30a4\u30b9\u306b\u30a2\u30b5\u30a4\u30f3\u3055\u308c\u3066\u3044\u307e\u3059\u3002");
        readonly CResponseCode _crc9InvalidPropertyFlag =      new CResponseCode(9,  CResponseCode.enResponseAction.Error,   "Invalid Property Flag|de|Ung\u00fcltiges Property-Flag|jp|\u7121\u52b9\u306a\u30d7\u30ed\u30d1\u30c6\u30a3\u30d5\u30e9\u30b0");
        /// <summary>
        /// Error, whose text refers to a lookup against the CMD 145 list.
        /// </summary>
        readonly CResponseCode _crc9NoMatchFoundWithinTheCmd145List = new CResponseCode(9, CResponseCode.enResponseAction.Error, "No match found within the CMD 145 list|de|Keine \u00dcbereinstimmung in der CMD 145-Liste gefunden|jp|CMD 145\u306e\u30ea\u30b9\u30c8\u5185\u306b\u306f\u30de\u30c3\u30c1\u30f3\u30b0\u306f\u898b\u5f53\u305f\u308a\u307e\u305b\u3093\u3002");
        /// <summary>
        /// Error, whose text reports a mismatch in the configuration change counter.
        /// </summary>
        readonly CResponseCode _crc9ConfigurationChangeCounterMismatch = new CResponseCode(9, CResponseCode.enResponseAction.Error, "Configuration change counter mismatch|de|Diskrepanz beim Configuration-Change-Z\u00e4hler|jp|\u8a2d\u5b9a\u5909\u66f4\u30ab\u30a6\u30f3\u30bf\u30fc\u304c\u4e0d\u4e00\u81f4\u3067\u3059\u3002");
        readonly CResponseCode _crc9CommonJoinKeyNotAllowed =  new CResponseCode(9,  CResponseCode.enResponseAction.Error,   "The common join key is not allowed|de|Das gemeinsame Netzwerkpasswort ist nicht zul\u00e4ssig|jp|\u5171\u901a\u306e\u63a5\u7d9a\u30ad\u30fc\u306f\u8a31\u3055\u308c\u3066\u3044\u307e\u305b\u3093\u3002");
        /// <summary>
        /// Error, whose text says the device type is not compatible with the request.
        /// </summary>
        readonly CResponseCode _crc9DeviceTypeNotCompatibleWithRequest = new CResponseCode(9, CResponseCode.enResponseAction.Error, "Device type not compatible with request|de|Ger\u00e4tetyp nicht kompatibel mit Anfrage|jp|\u30c7\u30d0\u30a4\u30b9\u30bf\u30a4\u30d7\u306f\u30ea\u30af\u30a8\u30b9\u30c8\u3068\u4e92\u63db\u6027\u304c\u3042\u308a\u307e\u305b\u3093\u3002");
        
        /// <summary>
        /// Code 10 has two fields, both marked Error: one for an already-mapped second register and
        /// one for a variable index that is too large.
        /// </summary>
        readonly CResponseCode _crc10SecondDeviceVariableRegisterAlreadyMapped = new CResponseCode(10, CResponseCode.enResponseAction.Error, "Second device-variable register already mapped|de|Zweites Ger\u00e4tevariablenregister ist bereits zugeordnet|jp|\u30c7\u30d0\u30a4\u30b92\u6b21\u5909\u6570\u306e\u30ec\u30b8\u30b9\u30bf\u306f\u3059\u3067\u306b\u30de\u30c3\u30d4\u30f3\u30b0\u3055\u308c\u3066\u3044\u307e\u3059\u3002");
        readonly CResponseCode _crc10VariableIndexTooLarge =   new CResponseCode(10, CResponseCode.enResponseAction.Error,   "Variable index too large|de|Variablenindex zu gro\u00df|jp|\u5909\u6570\u30a4\u30f3\u30c7\u30c3\u30af\u30b9\u304c\u5927\u304d\u3059\u304e\u307e\u3059\u3002");
        
        /// <summary>
        /// Code 11 has a single Error field for a device that was not found.
        /// </summary>
        readonly CResponseCode _crc11DeviceNotFound =          new CResponseCode(11, CResponseCode.enResponseAction.Error,  "Device Not Found.|de|Ger\u00e4t nicht gefunden.|jp|\u30c7\u30d0\u30a4\u30b9\u306f\u898b\u3064\u304b\u308a\u307e\u305b\u3093\u3002");

        /// <summary>
        /// Code 12 has three fields: two marked Error and one marked Success.
        /// </summary>
        readonly CResponseCode _crc12InvalidModeSelection =    new CResponseCode(12, CResponseCode.enResponseAction.Error,   "Invalid Mode Selection|de|Ung\u00fcltige Modusauswahl|jp|\u7121\u52b9\u306a\u30e2\u30fc\u30c9\u9078\u629e");
        /// <summary>
        /// Success, although the text says the device has no IO card.
        /// </summary>
        readonly CResponseCode _crc12MissingIOCard =           new CResponseCode(12,  CResponseCode.enResponseAction.Success, "Device without IO-Card|de|Ger\u00e4t ohne IO-Karte|jp|IO\u30ab\u30fc\u30c9\u304c\u306a\u3044\u30c7\u30d0\u30a4\u30b9\u3067\u3059\u3002");
        readonly CResponseCode _crc12MachtFoundButCardNotValid = new CResponseCode(12, CResponseCode.enResponseAction.Error,   "Match found but Card not valid|de|Zuordnung gefunden aber Karte nicht g\u00fcltig|jp|\u30de\u30c3\u30c1\u30f3\u30b0\u306f\u898b\u3064\u304b\u308a\u307e\u3057\u305f\u304c\u3001\u30ab\u30fc\u30c9\u306f\u6709\u52b9\u3067\u306f\u3042\u308a\u307e\u305b\u3093\u3002");

        /// <summary>
        /// Code 13 has two Error fields. The duplicated long tag text here also appears under code
        /// 30, where it is marked Warning.
        /// </summary>
        readonly CResponseCode _crc13DuplicatedLongTag =       new CResponseCode(13, CResponseCode.enResponseAction.Error, "Duplicated Long Tag|de|Dupliziertes Long-Tag|jp|\u91cd\u8907 \u30ed\u30f3\u30b0\u30bf\u30b0");
        readonly CResponseCode _crc13SpecifiedVariableAlreadyMapped = new CResponseCode(13, CResponseCode.enResponseAction.Error, "Specified output variable already mapped|de|Angegebene Ausgabevariable bereits zugeordnet|jp|\u7279\u5b9a\u306e\u30a2\u30a6\u30c8\u30d7\u30c3\u30c8\u5909\u6570\u306f\u3001\u3059\u3067\u306b\u30de\u30c3\u30d4\u30f3\u30b0\u3055\u308c\u3066\u3044\u307e\u3059\u3002");
        
        /// <summary>
        /// Code 14 has three fields: two marked Warning and one marked Success.
        /// </summary>
        readonly CResponseCode _crc14IndexTooLarge =           new CResponseCode(14, CResponseCode.enResponseAction.Warning, "Index too large|de|Index zu gro\u00df|jp|\u30a4\u30f3\u30c7\u30c3\u30af\u30b9\u304c\u5927\u304d\u3059\u304e\u307e\u3059\u3002");
        /// <summary>
        /// Warning whose text combines two conditions: a duplicated long tag and enabled
        /// holding-register reroute mode.
        /// </summary>
        readonly CResponseCode _crc14GotDuplicatedTag =        new CResponseCode(14, CResponseCode.enResponseAction.Warning, "The requested device has got a duplicated Long Tag and the Holding Registers Reroute mode is enabled|de|Das angeforderte Ger\u00e4t hat einen doppelten Long-Tag und der Holding Registers Reroute-Modus ist aktiviert|jp|\u8981\u6c42\u3055\u308c\u305f\u30c7\u30d0\u30a4\u30b9\u306f\u91cd\u8907\u3057\u305f\u30ed\u30f3\u30b0\u30bf\u30b0\u3092\u6301\u3063\u3066\u304a\u308a\u3001\u30db\u30fc\u30eb\u30c7\u30a3\u30f3\u30b0\u30ec\u30b8\u30b9\u30bf\u306e\u7d4c\u8def\u5909\u66f4\u30e2\u30fc\u30c9\u304c\u30aa\u30f3\u3067\u3059\u3002");
        /// <summary>
        /// Success, whose text says the temporary join mode has ended.
        /// </summary>
        readonly CResponseCode _crc14TemporaryJoinModeTerminated = new CResponseCode(14, CResponseCode.enResponseAction.Success, "Temporary Join Mode Terminated|de|Tempor\u00e4rer Join-Modus beendet|jp|\u4e00\u6642\u7684\u306a\u63a5\u7d9a\u30e2\u30fc\u30c9\u306f\u7d42\u4e86\u3057\u307e\u3057\u305f\u3002");
        /// <summary>
        /// Codes 16 and 20 each have one Error field.
        /// </summary>
        readonly CResponseCode _crc16AccRestr =                new CResponseCode(16, CResponseCode.enResponseAction.Error,   "Access Restricted|de|Zugang ist beschr\u00e4nkt|jp|\u30a2\u30af\u30bb\u30b9\u306f\u5236\u9650\u3055\u308c\u3066\u3044\u307e\u3059\u3002");
        /// <summary>
        /// Same wording idea as the code-32 Busy fields below, but under code 20 and with its own
        /// text.
        /// </summary>
        readonly CResponseCode _crc20Busy =                    new CResponseCode(20, CResponseCode.enResponseAction.Error,   "The device is busy|de|Das Ger\u00e4t ist besch\u00e4ftigt|jp|\u30c7\u30d0\u30a4\u30b9\u306f\u30d3\u30b8\u30fc\u72b6\u614b\u3067\u3059\u3002");

        /// <summary>
        /// Code 30 has three fields, all marked Warning.
        /// </summary>
        readonly CResponseCode _crc30ListEmpty =               new CResponseCode(30, CResponseCode.enResponseAction.Warning, "List empty|de|Liste leer|jp|\u30ea\u30b9\u30c8\u304c\u7a7a\u3067\u3059\u3002");
        /// <summary>
        /// Same text as the code-13 Error field, but under code 30 and marked Warning. Code 13 and
        /// code 30 report the same duplicated-tag condition at different levels.
        /// </summary>
        readonly CResponseCode _crc30DuplicatedLongTag =       new CResponseCode(30, CResponseCode.enResponseAction.Warning, "Duplicated Long Tag|de|Dupliziertes Long-Tag|jp|\u91cd\u8907 \u30ed\u30f3\u30b0\u30bf\u30b0");
        /// <summary>
        /// Warning, whose text says a join key change has ended.
        /// </summary>
        readonly CResponseCode _crc30JoinKeyChangeTerminated = new CResponseCode(30, CResponseCode.enResponseAction.Warning, "Join Key change terminated|de|Netzwerkpasswort\u00e4nderung beendet|jp|\u63a5\u7d9a\u30ad\u30fc\u306e\u5909\u66f4\u306f\u7d42\u4e86\u3057\u307e\u3057\u305f\u3002");

        /// <summary>
        /// Code 32 has two Error fields: a plain busy text and one that adds that a DR could not be
        /// started.
        /// </summary>
        readonly CResponseCode _crc32Busy =                    new CResponseCode(32, CResponseCode.enResponseAction.Error,   "Busy|de|Besch\u00e4ftigt|jp|\u30d3\u30b8\u30fc\u72b6\u614b");
        readonly CResponseCode _crc32DrBusy =                  new CResponseCode(32, CResponseCode.enResponseAction.Error,   "Busy (A DR Could Not Be Started)|de|Besch\u00e4ftigt (Ein DR konnte nicht gestartet werden)|jp|\u30d3\u30b8\u30fc\u72b6\u614b\u3000\uff081\u3064\u306e\u9045\u5ef6\u5fdc\u7b54 \u306f\u59cb\u3081\u308b\u3053\u3068\u304c\u3067\u304d\u307e\u305b\u3093\u3067\u3057\u305f\u3002\uff09");
        /// <summary>
        /// Codes 33 to 36 each have a single field, all marked Error. This includes the texts for a
        /// DR that was initiated or is running.
        /// </summary>
        readonly CResponseCode _crc33DrInit =                  new CResponseCode(33, CResponseCode.enResponseAction.Error,   "DR Initiated|de|DR eingeleitet|jp|\u9045\u5ef6\u5fdc\u7b54 \u958b\u59cb");
        readonly CResponseCode _crc34DrRun =                   new CResponseCode(34, CResponseCode.enResponseAction.Error,   "DR Running|de|DR l\u00e4uft|jp|\u9045\u5ef6\u5fdc\u7b54 \u5b9f\u884c\u4e2d");
        readonly CResponseCode _crc35DrDead =                  new CResponseCode(35, CResponseCode.enResponseAction.Error,   "DR Dead|de|DR Tot|jp|\u9045\u5ef6\u5fdc\u7b54 \u30c7\u30c3\u30c9");
        readonly CResponseCode _crc36DrConflict =              new CResponseCode(36, CResponseCode.enResponseAction.Error,   "DR Conflict|de|DR Konflikt|jp|\u9045\u5ef6\u5fdc\u7b54 \u77db\u76fe");

        /// <summary>
        /// Code 65 has three Error fields, covering a failed key change, an invalid network ID, and
        /// an unknown or illegal unique ID.
        /// </summary>
        readonly CResponseCode _crc65KeyChange =               new CResponseCode(65,  CResponseCode.enResponseAction.Error, "Key change failed|de|Fehler beim setzten des tempor\u00e4ren Netzwerkpasswortes|jp|\u30ad\u30fc\u5909\u66f4\u306e\u5931\u6557");
        readonly CResponseCode _crc65InvalNetworkID =          new CResponseCode(65,  CResponseCode.enResponseAction.Error, "Invalid Network ID|de|Ung\u00fcltige Netzwerk-ID|jp|\u7121\u52b9\u306a\u30cd\u30c3\u30c8\u30ef\u30fc\u30afID");
        readonly CResponseCode _crc65UnknownUniqueID =         new CResponseCode(65,  CResponseCode.enResponseAction.Error, "Unknown or Illegal Unique ID|de|Unbekannte oder ung\u00fcltige Unique-ID|jp|\u4e0d\u660e\u306a\u3082\u3057\u304f\u306f\u4e0d\u6b63\u306a\u56fa\u6709 ID");
        /// <summary>
        /// Code 66 has a single Error field for a device list conflict; it is the last and
        /// highest-numbered entry in the table.
        /// </summary>
        readonly CResponseCode _crc66DeviceListConflict =      new CResponseCode(66,  CResponseCode.enResponseAction.Error, "Device List conflict|de|Konflikt in Ger\u00e4teliste|jp|\u30c7\u30d0\u30a4\u30b9\u30ea\u30b9\u30c8 \u77db\u76fe");
        #endregion
    }
}
