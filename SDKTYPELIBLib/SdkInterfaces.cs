// The device SDK's type library (SDKTYPELIBLib): the interfaces through which the host (the GUI container / DTM)
// and the SDK modules, device drivers and menu elements talk to each other. Only the members the code calls.
namespace SDKTYPELIBLib
{
    /// <summary>Opaque identifier of a DD object (menu, variable, method, edit display) handed out by the host.</summary>
    public interface ISDKDDObjectID
    {
    }

    /// <summary>Information about the device description and its installation.</summary>
    public interface ISDKDDInformation
    {
        /// <summary>Folder of the DD's data files (UIConfiguration.xml, ini files, help files).</summary>
        string DataPath { get; }

        /// <summary>Current language identifier ("en", "de", ...).</summary>
        string LanguageIdentifier { get; }

        /// <summary>Time the DD was compiled, as a date text.</summary>
        string CompilationTime { get; }
    }

    /// <summary>Third version of the DD information: adds the DTM version.</summary>
    public interface ISDKDDInformation3 : ISDKDDInformation
    {
        string DtmVersion { get; }
    }

    /// <summary>Progress and result of an asynchronous DD operation; the host writes it while the operation runs.</summary>
    public interface ISDKAsyncStatus
    {
        object OwnerData { get; set; }

        enumSDKAsyncStatus Status { get; set; }

        string ErrorInformation { get; set; }

        object WorkerData { get; set; }

        object Result { get; set; }
    }

    /// <summary>Runs DD menus, methods and edit displays asynchronously; progress is reported through the status.</summary>
    public interface ISDKDDProcessing
    {
        void StartMenu(ISDKDDObjectID pMenu, ISDKAsyncStatus pStatus);

        void ExitMenu(ISDKDDObjectID pMenu, ISDKAsyncStatus pStatus);

        void EnterMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus);

        void ExecuteMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, object varValue, ISDKAsyncStatus pStatus);

        void ExitMenuObject(ISDKDDObjectID pMenu, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus);

        void StartEditDisplay(ISDKDDObjectID pEditDisplay, ISDKAsyncStatus pStatus);

        void ExitEditDisplay(ISDKDDObjectID pEditDisplay, ISDKAsyncStatus pStatus);

        void EnterEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus);

        void ExecuteEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, object varValue, ISDKAsyncStatus pStatus);

        void ExitEditDisplayObject(ISDKDDObjectID pEditDisplay, ISDKDDObjectID pObject, ISDKAsyncStatus pStatus);
    }

    /// <summary>Receives the changes of an observed attribute (from any thread).</summary>
    public interface ISDKObserverCallback
    {
        void Update(int iAttribute, object oNewAttributeValue);
    }

    /// <summary>Observer of one attribute of a DD object.</summary>
    public interface ISDKObserver
    {
        /// <summary>Attaches a callback for the attribute (an <see cref="enumSDKStdAttributeObserver"/> as int); returns its handle.</summary>
        int Attach(int iAttribute, ISDKObserverCallback pCallback);

        /// <summary>Starts the updates of an attached callback; the current value follows once Enable returned.</summary>
        void Enable(int iHandle);

        void Disable(int iHandle);

        void Detach(int iHandle);
    }

    /// <summary>Gives the attribute observers of one DD object.</summary>
    public interface ISDKObjectObserver
    {
        ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver enAttribute);
    }

    /// <summary>The host's manager handed to a module in <see cref="ISDKModule.Initialize"/>.</summary>
    public interface ISDKManager
    {
        ISDKDDInformation DDInformation { get; }

        ISDKDDProcessing DDProcessing { get; }

        /// <summary>Identifier of the DD object of that name in the given data set; null when the name is unknown.</summary>
        ISDKDDObjectID GetObjectID(enumSDKAccessType enAccess, string strDDIdentifier);

        ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID);

        enumSDKQueryDisconnectResult DestroyModule(string moduleID);
    }

    /// <summary>Dialogs the host shows for a module (offered by the same object as <see cref="ISDKManager"/>).</summary>
    public interface ISDKUserInteraction
    {
        void ErrorMessage(string moduleID, string strMessage);

        enumSDKMessageBoxButton MessageBox(string moduleID, string strText, enumSDKMessageBoxTypes enType,
            enumSDKMessageBoxButtonGroup enButtons, enumSDKMessageBoxButton enDefaultButton);

        /// <summary>True when the module may open its own dialogs (file dialogs, help).</summary>
        bool PrivateDialogEnabled();

        void ProgressBar(string moduleID, string strText, short shPercent, bool bVisible);
    }

    /// <summary>Lets a module ask the host for an online connection (offered by the same object as <see cref="ISDKManager"/>).</summary>
    public interface ISDKOnlineRequest
    {
        void RequestOnlineConnection(string moduleID, bool bRequest, object varArgument);
    }

    /// <summary>An SDK module: the host drives its life cycle through these calls.</summary>
    public interface ISDKModule
    {
        void Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager);

        object GetModuleKey();

        void OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus);

        void OnLanguageIDChange(string bstrNewLanguageID);

        enumSDKQueryDisconnectResult QueryDisconnect();

        void Disconnect();

        enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID);

        object GetPersistentData();

        void SetPersistentData(object varData);

        bool OnIdle(int lCount);

        bool OnPrint(ref object PrintData, int lType);

        bool OnFdtPrint(ref string xmlDocument);

        void LockGUI();

        void UnlockGUI();
    }

    /// <summary>The components (observers, modules) of a user interface, added by name; the manager binds each
    /// to the host's variables.</summary>
    public interface IXPComponentManager
    {
        void AddComponent(string name, object component);
    }
}

namespace CWBASEINTERFACESLib
{
    /// <summary>Implemented by a module control that hands the host a separate <see cref="SDKTYPELIBLib.ISDKModule"/> object.</summary>
    public interface ISDKModuleProvider
    {
        object GetSDKModuleInterface();
    }
}
