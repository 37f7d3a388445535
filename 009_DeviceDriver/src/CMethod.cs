/*
 * Runs device methods as a state machine. Initalize turns the enum descriptions of all supported
 * variables and methods into attribute ids. StartMethodExecution then matches an incoming method
 * attribute against those ids and moves to that method's start state through RunNewState. Only one
 * method runs at a time: a new one starts only while _enState is idle, and its attribute and
 * completion callback are kept in fields for the later states. While a method runs, only the
 * variable-blocker request gets through, and it re-enters ExecuteState. Most methods must first
 * pass a device-lock check and a user-level check.
 */
using System;
using System.Threading;

using SDKTYPELIBLib;

namespace DeviceDriver
{
    public partial class CMethod : ISDKAsyncStatus, IMethodExecution
    {
        #region Method - Member - Variables
        /// <summary>
        /// Buffer length for file input and output. It is an instance field, not a constant, so
        /// each instance holds its own copy of the value.
        /// </summary>
        private int _ciFileIoBufLen = 1024;

        /// <summary>
        /// Database set by Initalize. StartMethodExecution reads the lock status and user level
        /// through it and activates methods with it, so Initalize has to run before any method is
        /// started.
        /// </summary>
        private CDataBase _db = null;
        /// <summary>
        /// Progress reporter created in Initalize over the same database object.
        /// </summary>
        private CProgress _Progress = null;

        /// <summary>
        /// Current step of the method state machine. A new method is accepted only while this is
        /// enMsIdle, so each method sequence has to come back to idle before the next start request
        /// can succeed.
        /// </summary>
        private CMethod.enumMethodState _enState = enumMethodState.enMsIdle;

        /// <summary>
        /// Completion callback of the running method, stored as object. Each accepted start
        /// overwrites it, and a busy request never touches it.
        /// </summary>
        private object _CallBackOnFin = null;
        /// <summary>
        /// Callback that comes with the variable-blocker request while another method is running.
        /// It is kept apart from _CallBackOnFin so the running method's own callback stays in
        /// place.
        /// </summary>
        private Types.tMethodExecCallBack _callBackMethodBlocker = null;
        
        /// <summary>
        /// Attribute of the method now running. It is set at each accepted start so the later
        /// states know which method they serve.
        /// </summary>
        private CAttr _Attr = null;
        /// <summary>
        /// Result reported when the method ends. It starts as enResultCancel and is set to OK at
        /// each accepted start. The lock check, the user-level check or an unknown id then replace
        /// it before the final state is reached.
        /// </summary>
        private Types.eMethodExecStatus _eMethodExecStatus = Types.eMethodExecStatus.enResultCancel;

        /// <summary>
        /// 0xFFFF is 65535, the marker value for a device index that has not been set.
        /// </summary>
        private const uint _cuiDeviceIndexUndefined = 0xFFFF;
        private const float _cfTrimLoopZero = 4.0f;
        private const float _cfTrimLoopGain = 20.0f;

        private const byte _cbyLoopCurrentModeDisabled = 0;
        private const byte _cbyLoopCurrentModeEnabled = 1;

        private const Double _cdRetryFactor = 1.08;
        private const Double _cdDeviceScanTime = 0.37;
        private const Double _cdHartByteTime = 0.008333333;
        private const Double _cdScanBaseTime = 10.2;

        private const byte _cbyMinimumPreambleBytes = 5;

        private const byte _cbyStartScanStart = 1;
        private const byte _cbyRespCodeInvalidSelection = 2;
        private const byte _cbyLastPollingAddress = 63;

        private bool _bComSuccess = false;
        private byte _byResponseCode = 0;
        private Object _oDeviceValue = null;

        private int _iCounter = 0;
        private int _iCounter2 = 0;
        
        private bool _bAllDevicesKnown = false;

        private IniFile.CIniFileDeviceType _dtMaxValues = null;
        private IniFile.CIniFileDataBase _IniFileDataBase = null;

        private System.Threading.Timer _waitTimer = null;

        /// <summary>
        /// Command numbers for self test (41) and device reset (42); _cCmd41RspCodes below belongs
        /// to the first of these.
        /// </summary>
        private const ushort _cuiCmdSelfTest = 41;
        private const ushort _cuiCmdDeviceReset = 42;
        /// <summary>
        /// Reset waiting times: the wireless value (120) is larger than the wired one (50). A
        /// separate duration of 60 is used for the update attempt.
        /// </summary>
        private const int _ciResetDurationWireless = 120;
        private const int _ciResetDurationWired = 50;
        private const int _ciTryUpdateDuration = 60;

        /// <summary>
        /// One second expressed in milliseconds.
        /// </summary>
        private const int _ciOneSecond = 1000;

        /// <summary>
        /// Response codes the command numbered by _cuiCmdSelfTest may return. Only code 0 counts as
        /// success; 6, 16 and 32 are errors. Each text holds the default wording first, then pairs
        /// of a language tag and its translation, all separated by '|'. The same layout is used by
        /// the messages passed to UserConfirm below.
        /// </summary>
        public readonly CResponseCode[] _cCmd41RspCodes = new CResponseCode[] { new CResponseCode(0, CResponseCode.enResponseAction.Success, "No command-specific errors|de|Keine befehlsspezifischen Fehler|fr|Pas d'erreurs spécifiques à la commande|es|No ha ocurrido ningún error específico de comando|it|Nessun errore specifico di comando|jp|コマンド固有のエラー　無し"),
                                                                    new CResponseCode(6, CResponseCode.enResponseAction.Error, "Device-specific command error|de|Gerätespezifischer Befehlsfehler|fr|Erreur de commande spécifique à l'appareil|es|Error de comando específico de equipo|it|Errore di comando specifico del dispositivo|jp|デバイス固有のコマンドエラー"),
                                                                    new CResponseCode(16, CResponseCode.enResponseAction.Error, "Access restricted|de|Zugang ist beschränkt|fr|Accès limité|es|Acceso restringido|it|Accesso con restrizioni|jp|アクセスは制限されています。"),
                                                                    new CResponseCode(32, CResponseCode.enResponseAction.Error, "Busy (A DR could not be started)|de|Gerät ist ausgelastet|fr|Appareil surchargé|es|Ocupado (no ha podido iniciarse una respuesta retardada (DR))|it|Occupato (impossibile attivare una richiamata automatica)|jp|ビジー状態　（1つの遅延応答 は始めることができませんでした。）") };

        private bool _bUserInteraction = true;

        /// <summary>
        /// Language id, "en" by default. The translated texts in this class use two-letter tags of
        /// the same kind (de, fr, es, it, jp).
        /// </summary>
        private string _sLangId = "en";

        private const byte _cbyJoinModeDontAttempt = 0;
        private const byte _cbyJoinModeJoinNow = 1;
        /// <summary>
        /// Join mode starts as _cbyJoinModeDontAttempt (0); _cbyJoinModeJoinNow is 1.
        /// </summary>
        private byte _byJoinMode = _cbyJoinModeDontAttempt;
        private Boolean _bWriteJoinKey = false;

        /// <summary>
        /// Parsed update image in Intel HEX form; it stays null until one is loaded.
        /// </summary>
        private CIntelHex _UpdateData = null;

        /// <summary>
        /// Flash data is handled in blocks of 64 bytes. The constant is internal, so other classes
        /// in the same assembly can use it as well.
        /// </summary>
        internal const byte _cbyFlashBlockSize = 64;
        private int _iCurrentBlock = 0;
        private UInt32 _uiCurrentOffset = 0;
        private UInt32 _uiCurrentAddress = 0;
        /// <summary>
        /// The current flash port starts at _cbyFlashStartPort (128). A C# constant may be used
        /// before the line that declares it, so the order of these two lines does not matter.
        /// </summary>
        private byte _byCurrentFlashPort = _cbyFlashStartPort;
        private const byte _cbyFlashStartPort = 128;
        /// <summary>
        /// 8 * 1000 = 8000 milliseconds, that is, eight seconds.
        /// </summary>
        private const int _ciDelayCloseToOpenPortMS = 8 * 1000;

        private const byte _cbyResponseCodeCommunication = 128;

        /// <summary>
        /// Element and attribute names for a list of devices: a Devices element that holds Device
        /// entries carrying the attributes below. The names are matched exactly as written, so
        /// newTag and newAddress keep their capital letters.
        /// </summary>
        private const string _cstrELEMENT_DEVICES = "Devices";
        private const string _cstrELEMENT_DEVICE = "Device";

        private const string _cstrATTR_ID = "id";
        private const string _cstrATTR_MANUFACTURERID = "manufacturerid";
        private const string _cstrATTR_MANUFACTURER = "manufacturer";
        private const string _cstrATTR_DEVICEID = "deviceid";
        private const string _cstrATTR_DEVICE = "device";
        private const string _cstrATTR_NAME = "name";
        private const string _cstrATTR_ADDRESS = "address";
        private const string _cstrATTR_TAG = "tag";
        private const string _cstrATTR_NEWTAG = "newTag";
        private const string _cstrATTR_NEWADDRESS = "newAddress";
        private const string _cstrATTR_CHANNEL = "channel";
        private const string _cstrATTR_IOCARD = "iocard";
        private const string _cstrATTR_LONGADDRESS = "longaddress";
        private const string _cstrATTR_PREAMBLE = "preamble";
        private const string _cstrATTR_COMMANDREVISION = "commandrevision";

        /// <summary>
        /// A long address is five bytes long.
        /// </summary>
        private const int _ciLongAddressLen = 5;

        /// <summary>
        /// Progress percentages for the update sequence, rising in the listed order from 0 to 99.
        /// Block transfer starts at 12 with a span of 40. Added together, 12 + 40 = 52, which stays
        /// below the 88 used for the update attempt.
        /// </summary>
        private const int _ciProgressPercentStart = 0;
        private const int _ciProgressPercentResetPort = 10;
        private const int _ciProgressPercentResetTimeOut = 11;
        private const int _ciProgressPercentTransferBlockStart = 12;
        private const int _ciProgressPercentTransferBlockSize = 40;
        private const int _ciProgressPercentTryUpdate = 88;
        private const int _ciProgressPercentWaitReset = 90;
        private const int _ciProgressPercentWaitingForOk = 98;
        private const int _ciProgressPercentWaitUpdateOk = 99;
        
        /// <summary>
        /// Scan settings: a timer-driven stretch of progress runs from 8 to 80 percent. Reading
        /// parameters reports 1, and reading the number of devices reports 95.
        /// </summary>
        private const int _ciScanStartTimeout = 10;
        private const int _ciScanTimePerPollAddressInSeconds = 2;
        private const int _ciMinTimeScanDuration = 20;
        private const int _ciProgrStartScanReadParameters = 1;
        private const int _ciProgrStartScanStartTimerFrom = 8;
        private const int _ciProgrStartScanStartTimerTo = 80;
        private const int _ciStartScanPollcmd48Time = 10;
        private const int _ciProgrStartReadNumberDevices = 95;

        /// <summary>
        /// Ids of the ten burst-period variables, one per slot 0 to 9. The array is null until
        /// Initalize creates and fills it.
        /// </summary>
        private int[] _iAttrId_burst_period_edit = null;

        /// <summary>
        /// Variable ids resolved by Initalize. Each stays 0 until then.
        /// </summary>
        private int _iAttrId_battery_type = 0;
        private int _iAttrId_country_code = 0;
        private int _iAttrId_join_mode = 0;
        private int _iAttrId_join_shed_time = 0;
        private int _iAttrId_network_id = 0;
        private int _iAttrId_simul_dev_var_code_local = 0;
        
        /// <summary>
        /// Ids of the ten burst and five event write methods, in edit and offline forms. The start
        /// values 0 to 9 and 0 to 4 last only until Initalize, which overwrites every one of them.
        /// </summary>
        private int _iAttrId_write_edit_burst_0 = 0;
        private int _iAttrId_write_edit_burst_1 = 1;
        private int _iAttrId_write_edit_burst_2 = 2;
        private int _iAttrId_write_edit_burst_3 = 3;
        private int _iAttrId_write_edit_burst_4 = 4;
        private int _iAttrId_write_edit_burst_5 = 5;
        private int _iAttrId_write_edit_burst_6 = 6;
        private int _iAttrId_write_edit_burst_7 = 7;
        private int _iAttrId_write_edit_burst_8 = 8;
        private int _iAttrId_write_edit_burst_9 = 9;

        private int _iAttrId_write_offline_burst_0 = 0;
        private int _iAttrId_write_offline_burst_1 = 1;
        private int _iAttrId_write_offline_burst_2 = 2;
        private int _iAttrId_write_offline_burst_3 = 3;
        private int _iAttrId_write_offline_burst_4 = 4;
        private int _iAttrId_write_offline_burst_5 = 5;
        private int _iAttrId_write_offline_burst_6 = 6;
        private int _iAttrId_write_offline_burst_7 = 7;
        private int _iAttrId_write_offline_burst_8 = 8;
        private int _iAttrId_write_offline_burst_9 = 9;

        private int _iAttrId_write_edit_event_0 = 0;
        private int _iAttrId_write_edit_event_1 = 1;
        private int _iAttrId_write_edit_event_2 = 2;
        private int _iAttrId_write_edit_event_3 = 3;
        private int _iAttrId_write_edit_event_4 = 4;

        private int _iAttrId_write_offline_event_0 = 0;
        private int _iAttrId_write_offline_event_1 = 1;
        private int _iAttrId_write_offline_event_2 = 2;
        private int _iAttrId_write_offline_event_3 = 3;
        private int _iAttrId_write_offline_event_4 = 4;

        /// <summary>
        /// Method ids resolved by Initalize. Each stays 0 until then, so StartMethodExecution
        /// compares against real values only after Initalize has run.
        /// </summary>
        private int _iAttrId_battery_changed_met = 0;
        private int _iAttrId_power_supply_match = 0;
        private int _iAttrId_trim_loop_current_zero = 0;
        private int _iAttrId_trim_loop_current_gain = 0;
        private int _iAttrId_method_lintable_read = 0;
        private int _iAttrId_method_initial_lintable_read = 0;
        private int _iAttrId_method_lintable_read_udl = 0;
        private int _iAttrId_method_lintable_write = 0;
        private int _iAttrId_method_lintable_write_udl = 0;
        private int _iAttrId_method_startup_voltage = 0;
        private int _iAttrId_method_start_scan = 0;
        private int _iAttrId_method_start_scan_silent = 0;
        private int _iAttrId_method_execute_simulation = 0;
        private int _iAttrId_method_perform_self_test = 0;
        private int _iAttrId_method_device_reset = 0;
        private int _iAttrId_method_update_firmware = 0;
        private int _iAttrId_method_join_network = 0;
        private int _iAttrId_method_request_active_advertising = 0;
        private int _iAttrId_method_reset_temp_min_max = 0;
        private int _iAttrId_method_burst_edit_written = 0;
        private int _iAttrId_method_refresh_live_list = 0;
        private int _iAttrId_method_var_blocker = 0;
        private int _iAttrId_menu__DDC_ADDONS_0_DDC_MENU_TOP = 0;

        private byte _byControlCode = 0;
        private bool _bCopyOffline = false;
        private bool _bWriteFailed = false;
        #endregion // Method - Member - Variables

        #region Member methods
        /// <summary>
        /// Binds the class to a database and resolves every attribute id that StartMethodExecution
        /// later compares against. Each id comes from GetAttrId, given the enum's description text
        /// and a type mask: enMaskVariable for variables and enMaskMethod for methods and the menu
        /// entry. Calling it again replaces the database, the progress object and every id.
        /// </summary>
        public void Initalize(CDataBase db)
        {
            _db = db;
            _Progress = new CProgress(_db);

            // Ten burst slots, indexes 0 to 9. The index is passed to GetEnumDescription so each
            // slot gets the description for its own number.
            _iAttrId_burst_period_edit = new int[10];
            for (int iIndex = 0; iIndex < 10; iIndex++)
            {
                _iAttrId_burst_period_edit[iIndex] = GetAttrId(CConsts.GetEnumDescription(enumTLO.var_burst_period_edit, iIndex), (int)Types.IAttrTypeEnum.enMaskVariable);
            }
            // Single variables are resolved with the variable mask. An id fetched with the wrong
            // mask would never match the method attribute ids checked at start.
            _iAttrId_battery_type = GetAttrId(CConsts.GetEnumDescription(enumTLO.var_battery_type), (int)Types.IAttrTypeEnum.enMaskVariable);
            _iAttrId_country_code = GetAttrId(CConsts.GetEnumDescription(enumTLO.var_country_code), (int)Types.IAttrTypeEnum.enMaskVariable);
            _iAttrId_join_mode = GetAttrId(CConsts.GetEnumDescription(enumTLO.var_join_mode), (int)Types.IAttrTypeEnum.enMaskVariable);
            _iAttrId_join_shed_time = GetAttrId(CConsts.GetEnumDescription(enumTLO.var_join_shed_time), (int)Types.IAttrTypeEnum.enMaskVariable);
            _iAttrId_network_id = GetAttrId(CConsts.GetEnumDescription(enumTLO.var_network_id), (int)Types.IAttrTypeEnum.enMaskVariable);
            _iAttrId_simul_dev_var_code_local = GetAttrId(CConsts.GetEnumDescription(enumTLO.var_simul_dev_var_code_local), (int)Types.IAttrTypeEnum.enMaskVariable);

            // Method attributes use the method mask. The field for the reset method takes
            // enumTLO.method_reset, and the burst-edit-written field takes method_edit_written, so
            // field name and enum name differ for those two.
            _iAttrId_battery_changed_met = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_battery_changed), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_power_supply_match = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_power_supply_match), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_trim_loop_current_zero = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_trim_loop_current_zero), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_trim_loop_current_gain = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_trim_loop_current_gain), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_lintable_read = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_lintable_read), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_lintable_read_udl = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_lintable_read_udl), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_initial_lintable_read = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_initial_lintable_read), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_lintable_write = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_lintable_write), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_lintable_write_udl = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_lintable_write_udl), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_startup_voltage = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_startup_voltage), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_start_scan = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_start_scan), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_start_scan_silent = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_start_scan_silent), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_execute_simulation = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_execute_simulation), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_perform_self_test = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_perform_self_test), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_device_reset = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_reset), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_update_firmware = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_update_firmware), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_join_network = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_join_network), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_request_active_advertising = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_request_active_advertising), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_reset_temp_min_max = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_reset_temp_min_max), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_burst_edit_written = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_edit_written), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_refresh_live_list = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_refresh_live_list), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_method_var_blocker = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_var_blocker), (int)Types.IAttrTypeEnum.enMaskMethod);
            // The top menu entry is also resolved with the method mask, like the methods around
            // it.
            _iAttrId_menu__DDC_ADDONS_0_DDC_MENU_TOP = GetAttrId(CConsts.GetEnumDescription(enumTLO.__DDC_ADDONS_0_DDC_MENU_TOP), (int)Types.IAttrTypeEnum.enMaskMethod);
            
            // Each write method for a burst or event slot is resolved on its own line, edit forms
            // first and offline forms after, matching the fields declared above.
            _iAttrId_write_edit_burst_0 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_0), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_1 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_1), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_2 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_2), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_3 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_3), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_4 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_4), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_5 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_5), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_6 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_6), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_7 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_7), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_8 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_8), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_burst_9 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_burst_9), (int)Types.IAttrTypeEnum.enMaskMethod);

            _iAttrId_write_offline_burst_0 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_0), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_1 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_1), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_2 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_2), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_3 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_3), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_4 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_4), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_5 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_5), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_6 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_6), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_7 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_7), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_8 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_8), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_burst_9 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_burst_9), (int)Types.IAttrTypeEnum.enMaskMethod);

            _iAttrId_write_edit_event_0 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_event_0), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_event_1 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_event_1), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_event_2 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_event_2), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_event_3 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_event_3), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_edit_event_4 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_edit_event_4), (int)Types.IAttrTypeEnum.enMaskMethod);

            _iAttrId_write_offline_event_0 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_event_0), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_event_1 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_event_1), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_event_2 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_event_2), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_event_3 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_event_3), (int)Types.IAttrTypeEnum.enMaskMethod);
            _iAttrId_write_offline_event_4 = GetAttrId(CConsts.GetEnumDescription(enumTLO.method_write_offline_event_4), (int)Types.IAttrTypeEnum.enMaskMethod);
        }

        /// <summary>
        /// Starts the method named by attr, or handles a follow-up request if one is already
        /// running. On an idle machine it activates the method in the database, sets the result to
        /// OK, and keeps attr and callBack. It then moves to the method's start state. A start
        /// rejected by a check or an unknown id also goes to enMsFinal after its status is set,
        /// rather than calling back directly.
        /// </summary>
        public void StartMethodExecution(CAttr attr, Types.tMethodExecCallBack callBack)
        {
            if (_enState == enumMethodState.enMsIdle)
            {
                // Activation comes before all of the checks below. A method that the lock or
                // user-level check turns down has therefore still passed through this call before
                // it reaches enMsFinal.
                _db.MethodActivate(true);

                _eMethodExecStatus = Types.eMethodExecStatus.OK;
                _Attr = attr;
                _CallBackOnFin = callBack;

                // These six ids reach five start states without the lock and user-level checks;
                // the two lintable read ids share one start state. Moving a method into this group
                // removes both checks for it.
                if ((attr.AttrId == _iAttrId_method_lintable_read) || (attr.AttrId == _iAttrId_method_initial_lintable_read))
                {
                    RunNewState(enumMethodState.enMsLinTabReadStart);
                }
                else if (attr.AttrId == _iAttrId_method_lintable_read_udl)
                {
                    RunNewState(enumMethodState.enMsLinTabReadStartUDL);
                }
                else if (attr.AttrId == _iAttrId_method_lintable_write_udl)
                {
                    RunNewState(enumMethodState.enMsLinTabWriteStartUDL);
                }
                else if (attr.AttrId == _iAttrId_method_burst_edit_written)
                {
                    RunNewState(enumMethodState.enMsBurstEditWrittenStart);
                }
                else if (attr.AttrId == _iAttrId_method_refresh_live_list)
                {
                    RunNewState(enumMethodState.enMsRefreshLiveListStart);
                }
                else
                {
                    // The lock status is read from the online value, and only bit 0 is tested. For
                    // example, 1 or 3 (binary 11) counts as locked, while 2 (binary 10) does not.
                    CAttrVarValue varValueDevLocked = _db.GetAttrVarValue(Types.eOnOfflineIdx.online, _db.GetTLOId(enumTLO.var_lock_status));
                    Types.IAttrValueBitEnum1 bitEnumValue = (Types.IAttrValueBitEnum1)varValueDevLocked;
                    byte byLocked = bitEnumValue.GetValue();

                    if ((byLocked & 1) != 0)
                    {
                        // The user is shown the message and must confirm it before the start is
                        // cancelled. The result becomes enResultCancel and the machine goes
                        // straight to its final state.
                        UserConfirm("Device is locked. Method execution not possible at the moment.|de|Gerät ist gesperrt. Die Verwendung dieser Methode ist derzeit nicht möglich.|fr|L'appareil est verrouillé. Exécution de la méthode impossible en ce moment.|es|Equipo bloqueado. En este momento, no es posible ejecutar este método.|it|Il dispositivo è bloccato. Al momento, l'uso di questo metodo non è consentito.|jp|デバイスはロックされています。 目下、メソッドの実行は不可能です。");
                        _eMethodExecStatus = Types.eMethodExecStatus.enResultCancel;
                        RunNewState(enumMethodState.enMsFinal);
                        return;
                    }
                    // The user level is read from the offline value. Only 0 blocks methods; any
                    // other value, negatives included, passes on to the dispatch below.
                    CAttrVarValue varValue = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, _db.GetTLOId(enumTLO.__DDC__FDTUserLevel));
                    Types.IAttrValueSignedInteger4 intValue = (Types.IAttrValueSignedInteger4)varValue;
                    int iValue = intValue.GetValue();

                    if (iValue == 0)
                    {
                        // Same cancel path as for a locked device, with its own message text.
                        UserConfirm("Users with authorization observer are not allowed to execute methods.|de|Benutzer, die nur über eine Leseberechtigung verfügen, dürfen keine Methoden ausführen.|fr|Les utilisateurs disposant d'une autorisation d'\"observateur\" ne sont pas autorisés à exécuter les méthodes.|es|Los usuarios con perfil de observador no están habilitados para ejecutar ningún método.|it|Gli utenti con accesso di lettura non possono eseguire alcun metodo.|jp|書き込みアクセス許可を持たないユーザーがメソッドを実行することは許されていません。");
                        _eMethodExecStatus = Types.eMethodExecStatus.enResultCancel;
                        RunNewState(enumMethodState.enMsFinal);
                        return;
                    }
                    // The remaining ids are compared in this order, and the first match wins. If
                    // two fields ever resolved to the same id, the later branch could not be
                    // reached.
                    if (attr.AttrId == _iAttrId_method_lintable_write)
                    {
                        RunNewState(enumMethodState.enMsLinTabWriteStart);
                    }
                    else if (attr.AttrId == _iAttrId_battery_changed_met)
                    {
                        RunNewState(enumMethodState.enMsBatteryChangedStart);
                    }
                    else if (attr.AttrId == _iAttrId_power_supply_match)
                    {
                        RunNewState(enumMethodState.enMsPowerSupplyMatchStart);
                    }
                    else if (attr.AttrId == _iAttrId_trim_loop_current_zero)
                    {
                        RunNewState(enumMethodState.enMsTrimZeroStart);
                    }
                    else if (attr.AttrId == _iAttrId_trim_loop_current_gain)
                    {
                        RunNewState(enumMethodState.enMsTrimGainStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_startup_voltage)
                    {
                        RunNewState(enumMethodState.enMsStartupVoltageStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_start_scan)
                    {
                        RunNewState(enumMethodState.enMsStartScanStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_start_scan_silent)
                    {
                        RunNewState(enumMethodState.enMsStartScanStartSilent);
                    }
                    else if (attr.AttrId == _iAttrId_method_execute_simulation)
                    {
                        RunNewState(enumMethodState.enMsExecuteSimulationStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_perform_self_test)
                    {
                        RunNewState(enumMethodState.enMsSelfTestStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_device_reset)
                    {
                        RunNewState(enumMethodState.enMsDeviceResetStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_update_firmware)
                    {
                        RunNewState(enumMethodState.enMsUpdateFirmwareStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_join_network)
                    {
                        RunNewState(enumMethodState.enMsJoinNetworkStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_request_active_advertising)
                    {
                        RunNewState(enumMethodState.enMsRequestActiveAdvertisingStart);
                    }
                    else if (attr.AttrId == _iAttrId_method_reset_temp_min_max)
                    {
                        RunNewState(enumMethodState.enMsResetTempMinMaxStart);
                    }
                    else if (_iAttrId_write_edit_burst_0 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst0Start);
                    }
                    else if (_iAttrId_write_edit_burst_1 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst1Start);
                    }
                    else if (_iAttrId_write_edit_burst_2 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst2Start);
                    }
                    else if (_iAttrId_write_edit_burst_3 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst3Start);
                    }
                    else if (_iAttrId_write_edit_burst_4 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst4Start);
                    }
                    else if (_iAttrId_write_edit_burst_5 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst5Start);
                    }
                    else if (_iAttrId_write_edit_burst_6 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst6Start);
                    }
                    else if (_iAttrId_write_edit_burst_7 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst7Start);
                    }
                    else if (_iAttrId_write_edit_burst_8 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst8Start);
                    }
                    else if (_iAttrId_write_edit_burst_9 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteBurst9Start);
                    }
                    else if (_iAttrId_write_offline_burst_0 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst0Start);
                    }
                    else if (_iAttrId_write_offline_burst_1 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst1Start);
                    }
                    else if (_iAttrId_write_offline_burst_2 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst2Start);
                    }
                    else if (_iAttrId_write_offline_burst_3 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst3Start);
                    }
                    else if (_iAttrId_write_offline_burst_4 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst4Start);
                    }
                    else if (_iAttrId_write_offline_burst_5 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst5Start);
                    }
                    else if (_iAttrId_write_offline_burst_6 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst6Start);
                    }
                    else if (_iAttrId_write_offline_burst_7 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst7Start);
                    }
                    else if (_iAttrId_write_offline_burst_8 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst8Start);
                    }
                    else if (_iAttrId_write_offline_burst_9 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineBurst9Start);
                    }
                    else if (_iAttrId_write_edit_event_0 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteEvent0Start);
                    }
                    else if (_iAttrId_write_edit_event_1 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteEvent1Start);
                    }
                    else if (_iAttrId_write_edit_event_2 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteEvent2Start);
                    }
                    else if (_iAttrId_write_edit_event_3 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteEvent3Start);
                    }
                    else if (_iAttrId_write_edit_event_4 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteEvent4Start);
                    }
                    else if (_iAttrId_write_offline_event_0 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineEvent0Start);
                    }
                    else if (_iAttrId_write_offline_event_1 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineEvent1Start);
                    }
                    else if (_iAttrId_write_offline_event_2 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineEvent2Start);
                    }
                    else if (_iAttrId_write_offline_event_3 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineEvent3Start);
                    }
                    else if (_iAttrId_write_offline_event_4 == attr.AttrId)
                    {
                        RunNewState(enumMethodState.enMsWriteOfflineEvent4Start);
                    }
                    else
                    {
                        // An id that matches none of the fields is not started and ends in the
                        // final state. The busy branch below reports the same status value.
                        _eMethodExecStatus = Types.eMethodExecStatus.enResultMethodAlreadyExecuted; // Method not available.
                        RunNewState(enumMethodState.enMsFinal);
                    }
                }
            }
            else
            {
                // While a method runs, only the variable-blocker request gets through. Its
                // callback is kept in _callBackMethodBlocker, and ExecuteState is called on the
                // running state machine; _enState, _Attr and _CallBackOnFin are left unchanged.
                if (attr.AttrId == _iAttrId_method_var_blocker)
                {
                    _callBackMethodBlocker = callBack;
                    ExecuteState();
                }
                else
                {
                    // Any other request made while busy is answered at once through FinalCallBack,
                    // using the caller's own callback and a null third argument. The running
                    // method and its stored fields stay as they are.
                    FinalCallBack(callBack, Types.eMethodExecStatus.enResultMethodAlreadyExecuted, null);
                }
            }
        }
        #endregion
    }
}
