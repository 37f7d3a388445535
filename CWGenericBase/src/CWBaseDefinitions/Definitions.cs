namespace CWBaseDefinitions
{
    /// <summary>The view of the business object a value is read or written through. All views share one
    /// object table keyed by the object id; a write through GUI is a user's edit.</summary>
    public enum DATASET
    {
        OFFLINE,
        ONLINE,
        CWT_STANDARD,
        GUI,
        LICENCE_SETTINGS,
        /// <summary>The application and diagnosis view (014's FDT parameter import writes through it).</summary>
        dataApplDiag,
    }

    /// <summary>State of a DTM and its communication (CWBaseDTM.CurrentState).</summary>
    public enum FDT_STATE
    {
        /// <summary>Not connected; the state a DTM starts in.</summary>
        DISCONNECTED,
        FDT_ST_CheckComState,
        CONNECTING,
        /// <summary>The parent answered the connect; validation follows.</summary>
        CONNECT_SUCCESSFUL,
        /// <summary>The validation transactions run.</summary>
        VALIDATION,
        /// <summary>Connected and idle.</summary>
        ONLINE,
        /// <summary>Online and transmitting.</summary>
        ONLINE_ACTIVE,
        UPLOADING,
        DOWNLOADING,
        CE_STATE_UNKNOWN_CONTENT,
        /// <summary>The DTM is released.</summary>
        STATE_DEINITIALIZED,
    }

    /// <summary>Who may change a business-object variable.</summary>
    public enum HANDLING
    {
        READ_ONLY,
        READ_WRITE,
        /// <summary>Read/write, also through communication.</summary>
        READ_WRITE_COMM,
    }

    /// <summary>Error reported to a child DTM in the FDT CommunicationError element.</summary>
    public enum COMMUNICATION_ERROR
    {
        NO_ERROR = -1,
        ABORTED,
        BUSY,
        COMMUNICATION_REFERENCE_INVALID,
        DEVICE_NOT_CONNECTED,
        NO_PARALLEL_SERVICES,
        NO_PENDING_REQUEST,
        TIMEOUT,
        DTM_SPECIFIC,
        /// <summary>The reply cannot be unwrapped into the child's frame.</summary>
        INVALID_FIELD_DATA,
        /// <summary>The parent's answer (a DataExchangeResponse) arrived: the transaction holds the device's
        /// reply.</summary>
        TRANSACTION_RESPONSE,
        failed,
    }

    public enum DTMACCESS
    {
        DTM_ACCESS_PLUGIN,
        READWRITE,
        BLACKBOX,
    }

    /// <summary>Language of a device type: the Windows LCID.</summary>
    public enum LANGUAGE_ID
    {
        GERMAN_GERMANY = 1031,
        ENGLISH_USA = 1033,
        FRENCH_FRANCE = 1036,
        ITALIAN_ITALY = 1040,
        SPANISH_SPAIN = 3082,
    }

    /// <summary>Role of a bus category of a device type.</summary>
    public enum COMMTYPE
    {
        COMM_SLAVE,
        /// <summary>A protocol the DTM offers its children.</summary>
        MasterDevice,
        /// <summary>A protocol the DTM can be connected to its parent with.</summary>
        SelectToHost,
        /// <summary>A protocol whose frames are FDT XML documents.</summary>
        W3C_XML,
        /// <summary>A protocol whose frames are binary (HART).</summary>
        BINARY,
    }

    /// <summary>Application id of a standard function.</summary>
    public enum APPLIDS
    {
        FDT_APPLIDS_DEVICE,
        FDT_APPLIDS_ONLINE_PARAMETERIZE,
        FDT_APPLIDS_OFFLINE_PARAMETERIZE,
        FDT_APPLIDS_OBSERVE,
        /// <summary>Simulation (forcing values).</summary>
        FDT_APPLIDS_FORCE,
        FDT_APPLIDS_DIAGNOSIS,
    }

    /// <summary>State of an entry of the DTM's function list.</summary>
    public enum STATUS
    {
        ENABLED,
        /// <summary>Running (its user interface is open), not executable.</summary>
        RUNNING,
        FDT_STATUS_DISABLED,
    }

    /// <summary>Feature of an entry of the DTM's function list.</summary>
    public enum FEATURE
    {
        FDT_FEATURE_BASIC,
        FDT_FEATURE_ABOUT,
    }

    /// <summary>Operation refused when the licence check fails (CWBaseDTM.OperationNotLicensed).</summary>
    public enum LICENSE_OPERATION
    {
        INSTANTIATION,
        SAVE,
        PRINT,
        ONLINE,
        MODULE,
    }

    /// <summary>What the DTM's FDT parameter document exports of its variables (CWBaseBusinessObject.ExportVariables).</summary>
    public enum EXPORT
    {
        /// <summary>The persistent variables.</summary>
        STANDARD,
        /// <summary>Every variable of the business object.</summary>
        GENERIC,
    }

    /// <summary>Bus categories of the FDT (BaseFunctions.GetCategoryGUID gives their protocol ids).</summary>
    public enum BUSCATEGORIES
    {
        Host,
        OPCDA30,
        WirelessHART,
        /// <summary>HART (the FDT 1.2 basic HART protocol; also HART and BUS_HART).</summary>
        CW_HART_SMALL,
        /// <summary>HART long frames: the FDT 1.2.1 HART FSK protocol (also CW_HART_FSK and HARTWIRED).</summary>
        CW_HART_LONG,
        CW_HART_FSK,
        CW_HART_WIRELESS,
        CW_HART_IP,
        CW_INTELLIGENT,
        HART,
        HARTWIRED,
        BUS_HART,
        BUS_CP,
        DD_HART,
        FFRACEBUS,
        MODBUS,
        ISP,
        PROFIBUS,
    }

    /// <summary>Kind of a transaction block of the communication module.</summary>
    public enum TRANSACTION_TYPE
    {
        /// <summary>A single transaction of the DTM or a child.</summary>
        SINGLE,
        /// <summary>The validation transactions that follow a connect.</summary>
        VALIDATION,
    }

    /// <summary>Result of a transaction block.</summary>
    public enum BLOCK_RESULT
    {
        BR_OK,
        /// <summary>The block failed; a validation block that fails ends the connection.</summary>
        BR_COMMUNICATIONS_ERROR,
    }

    /// <summary>State of a transaction block.</summary>
    public enum TBLOCK_STATE
    {
        RUNNING,
        FINISHED,
    }

    /// <summary>HART commands of the gateway's backplane.</summary>
    public enum COMMAND_CODE
    {
        HART_SCAN_CMD = 74,
        HART_PROFILE_CMD = 84,
        /// <summary>Poll a sub-device (HART 75), sent by the module DTMs below a slot.</summary>
        HART_READ_FROM_RAM_CMD = 75,
        /// <summary>Pass a command to a sub-device (HART 77), sent by the module DTMs below a slot.</summary>
        HART_WRITE_TO_RAM_CMD = 77,
    }

    /// <summary>Response codes of the gateway's backplane commands.</summary>
    public enum COMM_RESPONSE_CODE
    {
        RESPONSE_DEVICE_NOT_CONNECTED = 2,
    }
}
