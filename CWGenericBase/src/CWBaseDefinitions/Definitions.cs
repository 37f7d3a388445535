namespace CWBaseDefinitions
{
    /// <summary>The view of the business object a value is read or written through. All views share one
    /// object table keyed by the object id; a write through GUI is a user's edit.</summary>
    public enum DATASET
    {
        CWT_STANDARD,
        GUI,
        LICENCE_SETTINGS,
    }

    /// <summary>State of a DTM and its communication (CWBaseDTM.CurrentState).</summary>
    public enum FDT_STATE
    {
        /// <summary>Not connected; the state a DTM starts in.</summary>
        DISCONNECTED,
        FDT_ST_CheckComState,
        CONNECTING,
        /// <summary>Connected and idle.</summary>
        ONLINE,
        /// <summary>Online and transmitting.</summary>
        ONLINE_ACTIVE,
        CE_STATE_UNKNOWN_CONTENT,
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
        failed,
    }

    public enum DTMACCESS
    {
        DTM_ACCESS_PLUGIN,
    }

    /// <summary>Language of a device type: the Windows LCID.</summary>
    public enum LANGUAGE_ID
    {
        GERMAN_GERMANY = 1031,
        ENGLISH_USA = 1033,
    }

    /// <summary>Role of a bus category of a device type.</summary>
    public enum COMMTYPE
    {
        COMM_SLAVE,
    }

    /// <summary>Application id of a standard function.</summary>
    public enum APPLIDS
    {
        FDT_APPLIDS_DEVICE,
    }

    /// <summary>State of an entry of the DTM's function list.</summary>
    public enum STATUS
    {
        ENABLED,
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
}
