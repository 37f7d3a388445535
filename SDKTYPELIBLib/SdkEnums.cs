// The enums of the device SDK's type library (SDKTYPELIBLib), one name per value.
namespace SDKTYPELIBLib
{
    /// <summary>Data set an object id or observer refers to.</summary>
    public enum enumSDKAccessType
    {
        /// <summary>No access type.</summary>
        enumSDKAccessType_Unknown,
        /// <summary>Device (online) data set; the default module access.</summary>
        enumSDKAccessRead,
        /// <summary>Offline data set (and the driver-local __DDC__ variables).</summary>
        enumSdkAccessOffline,
        /// <summary>Sentinel after the real values.</summary>
        SDKACCESS_MaxValue
    }

    /// <summary>State of an asynchronous DD operation (<see cref="ISDKAsyncStatus.Status"/>).</summary>
    public enum enumSDKAsyncStatus
    {
        /// <summary>Running, waiting for completion.</summary>
        enumSDKAsyncStatus_PENDING,
        /// <summary>Queued behind another operation.</summary>
        enumSDKAsyncStatus_IGNORED,
        enumSDKAsyncStatus_SUCCESS,
        /// <summary>Second success value (communication completed).</summary>
        enumSDKAsyncStatus_SUCCESS_COMM,
        enumSDKAsyncStatus_FAILED,
        /// <summary>Aborted by the user.</summary>
        enumSDKAsyncStatus_ABORTED,
        /// <summary>Cancelled by the SDK.</summary>
        enumSDKAsyncStatus_CANCELED,
        /// <summary>Status not supported.</summary>
        enSDKAsyncStatus_Invalid,
        enASS_TimeOut,
        enASS_ConnectionLost,
        enASS_AccessDenied,
        enASS_ConfiguredFail,
        enASS_OperationForbiddenOffline
    }

    /// <summary>Connection state passed to <see cref="ISDKModule.OnConnectionStatusChange"/>.</summary>
    public enum enumSDKConnectionState
    {
        SDK_CONNECTION_NOTINITIALIZED,
        enumSDKConnectionState_DISCONNECTED,
        enumSDKConnectionState_ONLINE
    }

    /// <summary>Answer of QueryDisconnect / QueryDestroyModule / DestroyModule.</summary>
    public enum enumSDKQueryDisconnectResult
    {
        /// <summary>Disconnect/destroy allowed.</summary>
        SDK_QUERYCANCDISCONNECT,
        /// <summary>Allowed, persistence not saved.</summary>
        SDK_QUERYDISCONNECTNOPERSISTENCE,
        DONT_ALLOW_DISCONNECT
    }

    /// <summary>Attribute an observer watches; passed to <see cref="ISDKObserver.Attach"/> as int.</summary>
    public enum enumSDKStdAttributeObserver
    {
        /// <summary>Label text of a variable, menu or label id.</summary>
        eSDK_TEXT,
        enumSDKStdAttributeObserver_HELP,
        eSDK_VALUE,
        enumSDKStdAttributeObserver_VALIDITY,
        /// <summary>Quality of the value (<see cref="enumSDKObserverStatusType"/>).</summary>
        enumSDKStdAttributeObserver_STATUS,
        enumSDKStdAttributeObserver_STATUS_EXT,
        /// <summary>Handling (read/write bits).</summary>
        eSDK_HANDLING,
        /// <summary>Variable type (<see cref="enumSDKVariableType"/>).</summary>
        enumSDKStdAttributeObserver_TYPE,
        enumSDKStdAttributeObserver_UNIT,
        /// <summary>Menu-item flags of the parent menu.</summary>
        enumSDKStdAttributeObserver_MENU_ITEMS_EXT,
        sdkAOEditDisplayItemsExt,
        /// <summary>STYLE attribute of a menu.</summary>
        enumSDKStdAttributeObserver_MenuStyle,
        /// <summary>Valid enum items, object[n,2] of id and label.</summary>
        eSDK_ITEM_LIST,
        /// <summary>Label of the current enum value.</summary>
        eSDKStdAttributeObserverCHOICE_ENUM,
        STD_ATTR_FORMATSTRING,
        STD_ATTR_EDITFORMATSTRING,
        /// <summary>Range pairs [min, max, min, max, ...].</summary>
        STD_ATTR_RANGES,
        SDK_STDATTR_OBSERVER_AVAILABLE,
        /// <summary>Observer of the address-data XML.</summary>
        enumSDK_UPDATEVIRT,
        /// <summary>Bit OR-ed with <see cref="eSDK_VALUE"/>: the value as localized text.</summary>
        enumObserverLocalizedValue = 0x100,
        /// <summary>Bit OR-ed with <see cref="eSDK_VALUE"/>: the index of the value.</summary>
        enumObserverIndex = 0x200
    }

    /// <summary>Quality of an observed value (STATUS observer).</summary>
    public enum enumSDKObserverStatusType
    {
        enumSDKObserverStatusType_NOT_READ,
        enumSDKObserverStatusType_NOT_AVAILABLE,
        enumSDKObserverStatusType_MODIFIED,
        enumSDKObserverStatusType_BAD,
        enumSDKObserverStatusType_BAD_COMM,
        enumSDKObserverStatusType_INVALID,
        enumSDKObserverStatusType_UNCERTAIN,
        enumSDKObserverStatusType_INACTIVE,
        enumSDKObserverStatusType_GOOD,
        enumSDKObserverStatusType_CHECKED,
        enumSDKObserverStatusType_UPDATED,
        enumSDKObserverStatusType_LOCKED,
        enumSDKObserverStatusType_CALCULATED,
        enumSDKObserverStatusType_DEFAULT,
        enumSDKObserverStatusType_SUBSTITUTED,
        enumSDKObserverStatusType_WRONG,
        /// <summary>Sub-device block missing.</summary>
        DD_EXECUTION_STATE_MISSING_BLOCK_INFO
    }

    /// <summary>Type of a DD variable (TYPE observer).</summary>
    public enum enumSDKVariableType
    {
        /// <summary>Type not known yet / no type.</summary>
        enumSDKVariableType_UNDEFINED,
        enumSDKVariableType_INTEGER,
        enumSDKVariableType_UNSIGNED,
        enumSDKVariableType_FLOAT,
        enumSDKVariableType_DOUBLE,
        enumSDKVariableType_INTEGER8,
        enumSDKVariableType_INTEGER16,
        enumSDKVariableType_INTEGER32,
        enumSDKVariableType_INTEGER64,
        enumSDKVariableType_UNSIGNED8,
        enumSDKVariableType_UNSIGNED16,
        enumSDKVariableType_UNSIGNED32,
        enumSDKVariableType_UNSIGNED64,
        enumSDKVariableType_ASCII,
        enumSDKVariableType_PACKED_ASCII,
        enumSDKVariableType_PASSWORD,
        enumSDKVariableType_BITSTRING,
        enumSDKVariableType_OCTETSTRING,
        enumSDKVariableType_VISIBLESTRING,
        enumSDKVariableType_EUC,
        enumSDKVariableType_DATE,
        enumSDKVariableType_TIME,
        enumSDKVariableType_DATE_AND_TIME,
        enumSDKVariableType_DURATION,
        /// <summary>Time value in 1/32 ms ticks.</summary>
        enumSDKVariableType_TIME_VALUE,
        enumSDKVariableType_STRING,
        enumSDKVariableType_BYTE_ARRAY,
        enumSDKVariableType_TIMESTAMP,
        enumSDKVariableType_ENUMERATED,
        enumSDKVariableType_ENUMERATED8,
        enumSDKVariableType_ENUMERATED16,
        enumSDKVariableType_ENUMERATED32,
        enumSDKVariableType_INDEX,
        enumSDKVariableType_BIT_ENUMERATED,
        enumSDKVariableType_BIT_ENUMERATED8,
        enumSDKVariableType_BIT_ENUMERATED16,
        enumSDKVariableType_BIT_ENUMERATED32,
        /// <summary>Text-box type read as UInt64.</summary>
        VarMd5,
        /// <summary>Text-box date/time type.</summary>
        VarFileDateTime,
        /// <summary>Text-box enumerated, 8 bytes.</summary>
        VarEnumerated8
    }

    /// <summary>Icon/type of <see cref="ISDKUserInteraction.MessageBox"/>.</summary>
    public enum enumSDKMessageBoxTypes
    {
        /// <summary>Information.</summary>
        enumSDKMsgBox_OK,
        enumSDKMsgBox_Exclamation,
        enumSDKMsgBox_Question,
        /// <summary>User-defined box (confirmation).</summary>
        msgbox_User
    }

    /// <summary>Buttons of <see cref="ISDKUserInteraction.MessageBox"/>.</summary>
    public enum enumSDKMessageBoxButtonGroup
    {
        enumSDKMsgButtons_Ok,
        enumSDKMsgButtons_OkCancel,
        enumSDKMsgButtons_YesNo
    }

    /// <summary>Default button / answer of <see cref="ISDKUserInteraction.MessageBox"/>.</summary>
    public enum enumSDKMessageBoxButton
    {
        enumSDKMsgBtn_Ok = 0,
        enumSDKMsgBtn_Cancel = 1,
        enumSDKMsgBtn_Yes = 2
    }
}
