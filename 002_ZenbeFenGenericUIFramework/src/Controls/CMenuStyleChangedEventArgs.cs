using System;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    /// <summary>
    /// Data of the menu-style change of a <see cref="CMenuItemContext"/>; valid only while the handlers run.
    /// </summary>
    public class CMenuStyleChangedEventArgs : EventArgs, IDisposable
    {
        private CMenuItemContext _pMenuItemContext;

        public CMenuStyleChangedEventArgs(CMenuItemContext pMenuItemContext)
        {
            _pMenuItemContext = pMenuItemContext;
        }

        /// <summary>The menu item whose style changed; null after <see cref="Dispose"/>.</summary>
        public CMenuItemContext SelectedMenuItemContext
        {
            get { return _pMenuItemContext; }
        }

        public void Dispose()
        {
            _pMenuItemContext = null;
        }
    }
}
