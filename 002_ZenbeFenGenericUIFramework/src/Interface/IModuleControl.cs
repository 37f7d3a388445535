/*
 * Defines lifecycle contracts for module controls. IReleasable offers a single Release call.
 * IModuleControl adds initialization against a view container, access to its observer manager and
 * SDK access type, and state flags. IMenuElement adds named initialization and edit display
 * settings.
 */
namespace ZenbeFen.GenericUI.Framework.Interface
{
    #region interface IReleasable
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IReleasable
    {
        void Release();
    }
    #endregion interface IReleasable

    #region interface IModuleControl
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IModuleControl : IReleasable
    {
        void Initialize(IViewContainer pViewContainer);

        bool Released { get; }
        IViewContainer ViewContainer { get; }
        ZenbeFen.GenericUI.Framework.Observation.IObserverManager ObserverManager { get; }
        SDKTYPELIBLib.enumSDKAccessType SdkAccessType { get; }
        bool IsInitialized { get; }

        void ToggleVisibility();
    }
    #endregion interface IModuleControl

    #region interface IMenuElement
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IMenuElement : IModuleControl, IReleasable
    {
        /// <summary>
        /// The three overloads add, in turn, the parameter name, the parent menu name and an init
        /// string on top of the view container.
        /// </summary>
        void Initialize(IViewContainer pViewContainer, string strParameterName);
        void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName);
        void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString);

        string EditDisplayName { get; set; }
        int HandlingByEditDisplay { get; set; }
    }
    #endregion interface IMenuElement
}
