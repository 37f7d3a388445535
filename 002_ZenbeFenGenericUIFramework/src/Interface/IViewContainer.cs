/*
 * Defines the container that hosts the header, view, menu and footer, and gives them shared access
 * to the SDK manager, access type, module id, help file and observer manager. Language, connection
 * status and GUI lock changes are offered as add and remove method pairs rather than events, so a
 * subscriber must call the matching remove method to stop receiving them.
 */
namespace ZenbeFen.GenericUI.Framework.Interface
{
    #region interface IViewContainer
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IViewContainer : IReleasable
    {
        void ToggleMenuTreeViewVisibility();
        void ToggleHeaderVisibility();
        void ShowHelp(string context);

        IHeader Header { get; }
        IView View { get; }
        IMenu Menu { get; }
        IFooter Footer { get; }

        SDKTYPELIBLib.enumSDKAccessType SdkAccessType { get; }
        SDKTYPELIBLib.ISDKManager SDKManager { get; }
        ZenbeFen.GenericUI.Framework.Observation.IObserverManager ObserverManager { get; }
        string SdkModuleID { get; }
        string HelpFile { get; }

        void AddLanguageChangedEventHandler(
            ZenbeFen.GenericUI.Framework.SdkLayer.SdkModuleLanguageChangedEventHandler LanguageChangedToAdd
            );
        void RemoveLanguageChangedEventHandler(
            ZenbeFen.GenericUI.Framework.SdkLayer.SdkModuleLanguageChangedEventHandler LanguageChangedToRemove
            );
        void AddConnectionStatusChangedEventHandler(
            ZenbeFen.GenericUI.Framework.SdkLayer.SdkModuleConnectionStatusChangedEventHandler ConnectionStatusChangedToAdd
            );
        void RemoveConnectionStatusChangedEventHandler(
            ZenbeFen.GenericUI.Framework.SdkLayer.SdkModuleConnectionStatusChangedEventHandler ConnectionStatusChangedToRemove
            );
        void AddLockGuiChangedEventHandler(
            ZenbeFen.GenericUI.Framework.SdkLayer.SdkModuleLockGuiChangedEventHandler LockGuiChangedToAdd
            );
        void RemoveLockGuiChangedEventHandler(
            ZenbeFen.GenericUI.Framework.SdkLayer.SdkModuleLockGuiChangedEventHandler LockGuiChangedToRemove
            );

        /// <summary>
        /// Looks up an init parameter by its name and returns it as a string.
        /// </summary>
        string GetInitParameter(string strParameter);
    }
    #endregion interface IViewContainer
}
