using System;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    /// <summary>
    /// Data of the selection change of a view's menu tree.
    /// </summary>
    public class CSelectedMenuItemChangedEventArgs : EventArgs
    {
        private readonly CMenuItemContext _pMenuItemContext;

        public CSelectedMenuItemChangedEventArgs(CMenuItemContext pMenuItemContext)
        {
            _pMenuItemContext = pMenuItemContext;
        }

        /// <summary>The newly selected menu item; null when nothing is selected.</summary>
        public CMenuItemContext SelectedMenuItemContext
        {
            get { return _pMenuItemContext; }
        }
    }
}
