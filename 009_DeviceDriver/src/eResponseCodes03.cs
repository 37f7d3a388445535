namespace DeviceDriver
{
	/// <summary>
	/// HART response codes the methods test for (the byte in front of the device status). Several
	/// names share a number because the meaning of a code depends on the command; the numbers
	/// follow the response codes of this driver's data set (CDataSet.cs) where it lists them.
	/// </summary>
	public enum eResponseCodes03 : byte
	{
		NO_RESPONSE_CODE = 0,
		INVALID_SELECTION = 2,
		PASSED_PARAMETER_TOO_LARGE = 3,
		OUT_OF_LIMITS_HIGH = 3,
		OUT_OF_LIMITS_LOW = 4,
		/// <summary>Device-specific error; the firmware transfer reports the firmware not fitting the hardware with it.</summary>
		ERR_BAD_BURST_Device_Variables = 6,
		/// <summary>Warning: update times set to the nearest possible values.</summary>
		MODIFIER_LIMITED = 8,
		/// <summary>Warning of a command that could not update (a device that does not answer a poll).</summary>
		UPDATE_FAILURE = 8,
		ERR_BAD_DT_INIT_STATUS = 9,
		BAD_MODE_SELECTED = 12,
		VALIDATION_FAILURE = 13,
		ACCESS_RESTRICTED = 16,
		ERR_BAD_BURST_Units = 18,
		NOT_FINISHED = 33,
		NOT_IMPLEMENTED = 64
	}
}
