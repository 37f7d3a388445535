using System;

//-------------------------------------------------------------------------
// Basic types of the device-driver runtime: the attribute value interfaces a
// driver hands to its host, the callbacks and the flag and status enums.
//-------------------------------------------------------------------------
namespace Types
{
	/// <summary>Any attribute a driver hands out (value, label, enum list, menu...).</summary>
	public interface IAttributeValueBase
	{
	}

	/// <summary>An attribute holding one value that can be shown as text.</summary>
	public interface IAttrValueSingleValueBase : IAttributeValueBase
	{
		string GetValueString();
	}

	public interface IParamValueString : IAttrValueSingleValueBase
	{
	}

	public interface IParamValueStringAscii : IParamValueString
	{
	}

	public interface IParamValueStringPackedAscii : IParamValueString
	{
	}

	/// <summary>A string of raw bytes.</summary>
	public interface IParamValueStringOctet : IParamValueString
	{
		byte[] GetValue();
	}

	/// <summary>A text attribute (label, help) already resolved to the current language.</summary>
	public interface IAttrValueStringId : IAttrValueSingleValueBase
	{
		string GetValue();
	}

	public interface IAttrValueUnsignedInteger1 : IAttrValueSingleValueBase
	{
		byte GetValue();
	}

	public interface IAttrValueUnsignedInteger2 : IAttrValueSingleValueBase
	{
		ushort GetValue();
	}

	/// <summary>A 24-bit unsigned value.</summary>
	public interface IAttrValueUnsignedInteger3 : IAttrValueSingleValueBase
	{
		uint GetValue();
	}

	public interface IAttrValueUnsignedInteger4 : IAttrValueSingleValueBase
	{
		uint GetValue();
	}

	public interface IAttrValueSignedInteger4 : IAttrValueSingleValueBase
	{
		int GetValue();
	}

	public interface IAttrValueReal4 : IAttrValueSingleValueBase
	{
		float GetValue();
	}

	/// <summary>A one-byte enumerated value; its byte is read as IAttrValueUnsignedInteger1.</summary>
	public interface IAttrValueEnum1 : IAttrValueUnsignedInteger1
	{
	}

	/// <summary>A two-byte enumerated value; its value is read as IAttrValueUnsignedInteger2.</summary>
	public interface IAttrValueEnum2 : IAttrValueUnsignedInteger2
	{
	}

	/// <summary>A one-byte bit field; its byte is read as IAttrValueUnsignedInteger1.</summary>
	public interface IAttrValueBitEnum1 : IAttrValueUnsignedInteger1
	{
	}

	/// <summary>The list of the enum items of a variable.</summary>
	public interface IAttrValueEnumList : IAttributeValueBase
	{
		ushort GetItemCount();
		uint GetItem_Value(ushort index);
		/// <summary>Attribute id of the label of the item.</summary>
		int GetItem_Label(ushort index);
	}

	/// <summary>The items of a menu.</summary>
	public interface IAttrValueMenuItems : IAttributeValueBase
	{
		ushort GetItemCount();
		tListItemFlags GetItem_Flags(ushort index, DeviceDriverAccess.IDeviceDriver driver, eOnOfflineIdx onOffline);
		eTLOKind GetItemAttribute_Kind(ushort index);
		string GetItemAttribute_Name(ushort index);
	}

	public delegate void tObserverCallBack(IAttributeValueBase value, tAttributeFlags attrFlags, tParamFlags paramFlags, int attrId, eOnOfflineIdx onOffline);
	public delegate void tSetValueCallBack(IAttributeValueBase value, tParamFlags paramFlags, int attrId, eOnOfflineIdx onOffline);
	public delegate void tMethodExecCallBack(eMethodExecStatus status);
	public delegate void tChangeScopeCallback(eChangeScopeStatus status);

	/// <summary>The data set an attribute lives in: the offline (local) one or the device (online) one.</summary>
	public enum eOnOfflineIdx
	{
		Offline = 0,
		online = 1,
		/// <summary>No index: the attribute has no on/offline storage of its own.</summary>
		Null = 2
	}

	[Flags]
	public enum tAttributeFlags
	{
		/// <summary>Attribute bound to data: observers do not start or stop its cycle.</summary>
		ATTRFLAG_PERSISTENT_OCC = 0x01,
		/// <summary>The update is caused by a change just made.</summary>
		ATTRFLAG_CHANGE_JUST_MADE = 0x02,
		/// <summary>The value has not been read yet.</summary>
		ATTRFLAG_VALUE_NOT_READ = 0x04,
		eValCalcInWork = 0x08,
		ATTR_AVAIL = 0x10,
		READ_VAL_AVAIL = 0x20,
		READ_VAL_VALID = 0x40
	}

	[Flags]
	public enum tParamFlags
	{
		NONE = 0,
		ComError = 0x00000001,
		Modified = 0x00000002,
		OnlineEdit = 0x00000004,
		LocallyValidated = 0x00000008,
		LocalUpdateOnly = 0x00000010,
		PARAMFLAG_PARTIAL = 0x00000020,
		PARAMFLAG_SENSOR = 0x00000040,
		PARAMFLAG_CALIBRATION = 0x00000080,
		ParamFlagManualUpdate = 0x00000100,
		ParamFlagHideNextSelect = 0x00000200,
		ParamFlagAggregationIncrement = 0x00000400,
		PF_PARAM_DEVCLEAR = 0x00000800,
		PF_PARAM_NOTLAST = 0x00001000,
		PF_PARAM_TRENDSUCCESS = 0x00002000,
		MAIN = 0x00004000,
		MENU = 0x00008000,
		eNoUpload = 0x00010000,
		eNoDownload = 0x00020000,
		eMethOutputVar = 0x00040000,
		eReadOnly = 0x00080000,
		eErrInVAcalc = 0x00100000,
		eObsActive = 0x00200000,
		eInObsCycle = 0x00400000,
		eValueCalcDone = 0x00800000,
		FLAG_SUCCESS = 0x01000000,
		FLAG_ACTION_ERR = 0x02000000,
		FLAG_DEV_SPEC_LIMIT_ERR = 0x04000000
	}

	public enum eMethodExecStatus
	{
		idle,
		OK,
		Error,
		Aborted,
		Err_Method_busy,
		enResultCancel,
		enResultMethodAlreadyExecuted
	}

	public enum eTLOKind
	{
		eTKUnknown,
		eTKVariable,
		eTKMenu,
		eTKMethod
	}

	[Flags]
	public enum tListItemFlags
	{
		it_flags_Enabled = 0x01,
		it_flags_Disabled = 0x02,
		it_flags_Hidden = 0x04
	}

	public enum eMenuItemQualifier
	{
		Auto,
		SkipBranch
	}

	public enum eChangeScopeStatus
	{
		eChangeScopeSucceeded
	}

	/// <summary>Attribute slot a method registers itself by: the execution slot of a method, the value slot of a variable.</summary>
	public enum IAttrTypeEnum
	{
		enMaskMethod = 2,
		enMaskVariable = 7
	}

	/// <summary>Storage handling of a variable: read from the device, written to it, or both.</summary>
	[Flags]
	public enum eHandling
	{
		Read = 1,
		Write = 2
	}
}
