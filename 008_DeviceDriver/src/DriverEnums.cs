namespace DeviceDriver
{
    /// <summary>
    /// Which substitution value of an instrument command 190 writes (the write specifier byte).
    /// </summary>
    public enum WriteSpecifier : byte
    {
        LoopCurrent = 0,
        PV = 1,
        SV = 2,
        TV = 3,
        QV = 4
    }

    /// <summary>
    /// Response codes of the gateway's list commands (171, 174): success, or the index past
    /// the end of the list (response code 2, which the data set classes as success).
    /// </summary>
    public enum eOpcResultCode
    {
        AIP_OPC_RC_SUCCESS = 0,
        AIP_OPC_RC_NOT_FOUND = 2
    }

    /// <summary>
    /// Bits of a device's communication status (taken from its channel byte, mask 0x7E) that
    /// keep it from being polled.
    /// </summary>
    [System.Flags]
    public enum ePDD_ParamStatusCodes : uint
    {
        PD_NetworkOpen = 0x08,
        PD_FastPipeBuildInProcess = 0x10
    }
}
