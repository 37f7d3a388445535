/*
 * Describes a view that is initialized with its container, a top-level menu name and a startup
 * menu path. It exposes its display control and a GUI lock, and reports menu selection changes to
 * handlers added and removed through explicit methods.
 */
using ZenbeFen.GenericUI.Framework.Controls;

namespace ZenbeFen.GenericUI.Framework.Interface
{
    #region defining event handlers
    public delegate void SelectedMenuItemChangedEventHandler(object oSender, CSelectedMenuItemChangedEventArgs eventArgs);
    #endregion defining event handlers

    #region interface IView
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IView : IReleasable
    {
        void Initialize( IViewContainer viewContainer, string nameOfTopLevelMenu, string startupMenuPath);
        void ToggleMenuTreeViewVisibility();

        IModuleControl Display { get; }
        bool LockGUI { get; set; }

        string SelectedMenuName { get; }
        void AddSelectedMenuItemChangedEventHandler(
            SelectedMenuItemChangedEventHandler SelectedMenuItemChangedToAdd
            );
        void RemoveSelectedMenuItemChangedEventHandler(
            SelectedMenuItemChangedEventHandler SelectedMenuItemChangedToRemove
            );
    }
    #endregion interface IView
}
