/*
 * Builds the framework's screen-area controls from the loaded UI configuration and records the
 * ones that pass an interface check. The navigation item subclasses give typed access to a
 * configuration node by casting GetValue with as. Each CControlFactory Create method does the same
 * steps: it checks that CConfiguration.Navigator exists and that the matching entry is defined,
 * calls CreateInstance with the UI configuration path as the only argument, tests the result
 * against an expected interface, and logs every failure instead of throwing. Header, Menu,
 * Toolbar, View, Display and Footer controls that pass their check go into one static
 * CAreaControlCache, which clears a slot when the control in it is disposed.
 * BuildInitStringForCustomControl turns a style's value items into one name=value string.
 */
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.WinForms.Configuration;

using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.GenericUI.Framework.Configuration
{
    /// <summary>
    /// Typed navigation node whose Value yields the node's color item, or null when GetValue
    /// returns anything else.
    /// </summary>
    public class CColorNavigationItem : CNavigationItem
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create these nodes.
        /// </summary>
        internal CColorNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent) { }

        /// <summary>
        /// The new modifier hides the base Value only when the object is reached through a
        /// CColorNavigationItem reference; through a CNavigationItem reference the base member is
        /// used.
        /// </summary>
        public new ZenbeFen.WinForms.Configuration.CColorItem Value
        {
            get { return GetValue() as ZenbeFen.WinForms.Configuration.CColorItem; }
        }
    }

    /// <summary>
    /// Typed navigation node whose Value yields a CControlItem. The Create methods below read
    /// CControlItem values and call CreateInstance on them.
    /// </summary>
    public class CControlNavigationItem : CNavigationItem
    {
        internal CControlNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent) { }

        /// <summary>
        /// Returns null instead of throwing when the stored value is not a CControlItem.
        /// </summary>
        public new CControlItem Value
        {
            get { return GetValue() as CControlItem; }
        }
    }

    /// <summary>
    /// Typed navigation node whose Value yields the node's font item, or null for any other value
    /// type.
    /// </summary>
    public class CFontNavigationItem : CNavigationItem
    {
        internal CFontNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent) { }

        public new ZenbeFen.WinForms.Configuration.CFontItem Value
        {
            get { return GetValue() as ZenbeFen.WinForms.Configuration.CFontItem; }
        }
    }

    /// <summary>
    /// Typed navigation node whose Value yields a CValueItem. Items of this type are the ones that
    /// BuildInitStringForCustomControl turns into name=value pairs.
    /// </summary>
    public class CValueNavigationItem : CNavigationItem
    {
        internal CValueNavigationItem(string strName, CNavigationItem pParent) : base(strName, pParent) { }

        public new ZenbeFen.WinForms.Configuration.CValueItem Value
        {
            get { return GetValue() as ZenbeFen.WinForms.Configuration.CValueItem; }
        }
    }

    /// <summary>
    /// Static-only factory. Every method reads the global CConfiguration, logs through Log.Error
    /// and returns null when it cannot build a usable control, so callers must check for null.
    /// </summary>
    public class CControlFactory
    {
        #region Attributes

        /// <summary>
        /// Shared by all callers for the life of the process. Each successful area creation
        /// overwrites the matching slot, so the cache holds the latest control for each area.
        /// </summary>
        private static CAreaControlCache _pAreaControlCache = new CAreaControlCache();

        #endregion

        #region Properties

        /// <summary>
        /// Read-only access to the shared cache. Callers can read the slots but cannot replace the
        /// cache.
        /// </summary>
        public static CAreaControlCache AreaControlCache
        {
            get { return _pAreaControlCache; }
        }

        #endregion

        #region Classes

        /// <summary>
        /// Holds one reference per screen area. Public getters allow reading, while the internal
        /// setters let only code in this assembly store controls.
        /// </summary>
        public class CAreaControlCache
        {
            #region Attributes

            /// <summary>
            /// Every slot starts as null and returns to null when its control is disposed. Readers
            /// must therefore expect null both before creation and after disposal.
            /// </summary>
            private Control _pHeader = null;
            private Control _pMenu = null;
            private Control _pToolbar = null;
            private Control _pView = null;
            private Control _pDisplay = null;
            private Control _pFooter = null;

            #endregion

            #region Construction and Destruction

            /// <summary>
            /// Internal so that the factory's static instance is the only cache created outside
            /// this assembly.
            /// </summary>
            internal CAreaControlCache() { }

            #endregion

            #region Properties

            /// <summary>
            /// Null until CreateHeader produces a control that implements IHeader, and null again
            /// after that control is disposed.
            /// </summary>
            public Control Header
            {
                get { return _pHeader; }
            }
            public Control Menu
            {
                get { return _pMenu; }
            }
            public Control Toolbar
            {
                get { return _pToolbar; }
            }
            public Control View
            {
                get { return _pView; }
            }
            public Control Display
            {
                get { return _pDisplay; }
            }
            public Control Footer
            {
                get { return _pFooter; }
            }

            #endregion

            #region Methiods

            /// <summary>
            /// Stores the header and subscribes to its Disposed event so that the slot does not
            /// keep a dead control. Passing null clears the slot without subscribing. A header
            /// replaced by a later call stays subscribed, but the sender check in OnHeader_Disposed
            /// stops that old control from clearing its successor.
            /// </summary>
            internal void SetHeader(Control pHeader)
            {
                _pHeader = pHeader;

                if (_pHeader != null)
                    _pHeader.Disposed += new System.EventHandler(OnHeader_Disposed);
            }
            /// <summary>
            /// Same replace-and-subscribe pattern as SetHeader, for the menu slot.
            /// </summary>
            internal void SetMenu(Control pMenu)
            {
                _pMenu = pMenu;

                if (_pMenu != null)
                    _pMenu.Disposed += new System.EventHandler(OnMenu_Disposed);
            }
            /// <summary>
            /// Same pattern for the toolbar slot. A null argument just empties the slot.
            /// </summary>
            internal void SetToolbar(Control pToolbar)
            {
                _pToolbar = pToolbar;

                if (_pToolbar != null)
                    _pToolbar.Disposed += new System.EventHandler(OnToolbar_Disposed);
            }
            /// <summary>
            /// Same pattern for the view slot. Setting the same control twice adds two handlers;
            /// the second one finds the slot already null and does nothing.
            /// </summary>
            internal void SetView(Control pView)
            {
                _pView = pView;

                if (_pView != null)
                    _pView.Disposed += new System.EventHandler(OnView_Disposed);
            }
            /// <summary>
            /// Same pattern for the display slot.
            /// </summary>
            internal void SetDisplay(Control pDisplay)
            {
                _pDisplay = pDisplay;

                if (_pDisplay != null)
                    _pDisplay.Disposed += new System.EventHandler(OnDisplay_Disposed);
            }
            /// <summary>
            /// Same pattern for the footer slot.
            /// </summary>
            internal void SetFooter(Control pFooter)
            {
                _pFooter = pFooter;

                if (_pFooter != null)
                    _pFooter.Disposed += new System.EventHandler(OnFooter_Disposed);
            }

            #endregion

            #region Events 

            /// <summary>
            /// Compares sender to the current slot by reference. For example, if header A is cached
            /// and header B then replaces it, disposing A leaves B in the slot, while disposing B
            /// clears it.
            /// </summary>
            private void OnHeader_Disposed(object sender, System.EventArgs e)
            {
                if (sender == _pHeader)
                    _pHeader = null;
            }
            /// <summary>
            /// Clears the menu slot only if the disposed control is still the cached one.
            /// </summary>
            private void OnMenu_Disposed(object sender, System.EventArgs e)
            {
                if (sender == _pMenu)
                    _pMenu = null;
            }
            /// <summary>
            /// Clears the toolbar slot only if the disposed control is still the cached one.
            /// </summary>
            private void OnToolbar_Disposed(object sender, System.EventArgs e)
            {
                if (sender == _pToolbar)
                    _pToolbar = null;
            }
            /// <summary>
            /// Clears the view slot only if the disposed control is still the cached one.
            /// </summary>
            private void OnView_Disposed(object sender, System.EventArgs e)
            {
                if (sender == _pView)
                    _pView = null;
            }
            /// <summary>
            /// Clears the display slot only if the disposed control is still the cached one.
            /// </summary>
            private void OnDisplay_Disposed(object sender, System.EventArgs e)
            {
                if (sender == _pDisplay)
                    _pDisplay = null;
            }
            /// <summary>
            /// Clears the footer slot only if the disposed control is still the cached one.
            /// </summary>
            private void OnFooter_Disposed(object sender, System.EventArgs e)
            {
                if (sender == _pFooter)
                    _pFooter = null;
            }

            #endregion
        }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// The private constructor prevents instances, so all members are used statically.
        /// </summary>
        private CControlFactory() { }

        #endregion

        #region Methods

        /// <summary>
        /// Returns null without logging when no navigator is loaded. It logs and returns null when
        /// the header entry is undefined or instantiation throws. A control that lacks IHeader is
        /// logged but still returned, and it is not cached. Only a control that implements IHeader
        /// reaches AreaControlCache.Header.
        /// </summary>
        public static Control CreateHeader()
        {
            Control pControl = null;

            // A missing navigator is the one failure that is not logged; the method simply returns
            // null.
            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._Header.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._Header.Control.Value;
                        // The configuration path is passed as a single-element argument array. If
                        // the created object is not a Control, the as cast yields null, the
                        // interface test below fails, and the method logs the cast error and
                        // returns null.
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        // The control is kept in pControl even when this test fails, so callers
                        // may receive a control that does not implement IHeader.
                        if (!(pControl is IHeader))
                        {
                            Log.Error(null, "ControlFactory: The 'Header' couldn't be casted to 'IHeader' interface.");
                        }
                        else
                        {
                            _pAreaControlCache.SetHeader(pControl);
                        }
                    }
                    catch(System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'Header' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'Header' control is not properly configured.");
                }
            }

            return pControl;
        }
        /// <summary>
        /// Builds the header's parameter menu element. Unlike the area controls, this result is
        /// never cached; the IMenuElement test only decides whether an error is logged.
        /// </summary>
        public static Control CreateHeaderMenuElementParameter()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._Header._MenuElementParameter.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._Header._MenuElementParameter.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IMenuElement))
                        {
                            Log.Error(null, "ControlFactory: The 'Header.MenuElementParameter' couldn't be casted to 'IMenuElement' interface.");
                        }
                    }
                    catch (System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'Header.MenuElementParameter' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'Header.MenuElementParameter' control is not properly configured.");
                }
            }

            return pControl;
        }

        /// <summary>
        /// Same flow as CreateHeader for the menu area, checked against IMenu and stored in the
        /// Menu slot only when the check passes.
        /// </summary>
        public static Control CreateMenu()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._Menu.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._Menu.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IMenu))
                        {
                            Log.Error(null, "ControlFactory: The 'Menu' couldn't be casted to 'IMenu' interface.");
                        }
                        else
                        {
                            _pAreaControlCache.SetMenu(pControl);
                        }
                    }
                    catch(System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'Menu' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'Menu' control is not properly configured.");
                }
            }

            return pControl;
        }

        /// <summary>
        /// The toolbar is checked against IMenu, the same interface as the menu, and goes into the
        /// Toolbar slot only when that check passes.
        /// </summary>
        public static Control CreateToolbar()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._Toolbar.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._Toolbar.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IMenu))
                        {
                            Log.Error(null, "ControlFactory: The 'Toolbar' couldn't be casted to 'IMenu' interface.");
                        }
                        else
                        {
                            _pAreaControlCache.SetToolbar(pControl);
                        }
                    }
                    catch(System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'Toolbar' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'Toolbar' control is not properly configured.");
                }
            }

            return pControl;
        }

        /// <summary>
        /// Same flow for the view area: the control must implement IView to be cached as View, but
        /// it is returned either way.
        /// </summary>
        public static Control CreateView()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._View.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._View.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IView))
                        {
                            Log.Error(null, "ControlFactory: The 'View' couldn't be casted to 'IView' interface.");
                        }
                        else
                        {
                            _pAreaControlCache.SetView(pControl);
                        }
                    }
                    catch(System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'View' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'View' control is not properly configured.");
                }
            }

            return pControl;
        }
        /// <summary>
        /// Builds the menu tree nested under the view entry. This method runs no interface test and
        /// caches nothing, so any Control is returned, and a non-Control result becomes null
        /// without a log entry.
        /// </summary>
        public static Control CreateViewMenuTree()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._View._MenuTree.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._View._MenuTree.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;
                    }
                    catch (System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'View.MenuTree' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'View.MenuTree' control is not properly configured.");
                }
            }

            return pControl;
        }
        /// <summary>
        /// The entry is read from the display node nested under the view, but the control is cached
        /// in the top-level Display slot when it implements IDisplay.
        /// </summary>
        public static Control CreateDisplay()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._View._Display.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._View._Display.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IDisplay))
                        {
                            Log.Error(null, "ControlFactory: The 'View.Display' couldn't be casted to 'IDisplay' interface.");
                        }
                        else
                        {
                            _pAreaControlCache.SetDisplay(pControl);
                        }
                    }
                    catch (System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'View.Display' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'View.Display' control is not properly configured.");
                }
            }

            return pControl;
        }

        /// <summary>
        /// Builds the parameter menu element from the display node. It is not cached, and a missing
        /// IMenuElement is only logged.
        /// </summary>
        public static Control CreateMenuElementParameter()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._View._Display._MenuElementParameter.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._View._Display._MenuElementParameter.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IMenuElement))
                        {
                            Log.Error(null, "ControlFactory: The 'View.Display.MenuElementParameter' couldn't be casted to 'IMenuElement' interface.");
                        }
                    }
                    catch (System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'View.Display.MenuElementParameter' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'View.Display.MenuElementParameter' control is not properly configured.");
                }
            }

            return pControl;
        }
        /// <summary>
        /// Builds the method menu element from the display node, with the same uncached, log-only
        /// IMenuElement check.
        /// </summary>
        public static Control CreateMenuElementMethod()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._View._Display._MenuElementMethod.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._View._Display._MenuElementMethod.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IMenuElement))
                        {
                            Log.Error(null, "ControlFactory: The 'View.Display.MenuElementMethod' couldn't be casted to 'IMenuElement' interface.");
                        }
                    }
                    catch (System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'View.Display.MenuElementMethod' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'View.Display.MenuElementMethod' control is not properly configured.");
                }
            }

            return pControl;
        }
        /// <summary>
        /// Builds the edit-display menu element from the display node, with the same uncached,
        /// log-only IMenuElement check.
        /// </summary>
        public static Control CreateMenuElementEditDisplay()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._View._Display._MenuElementEditDisplay.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._View._Display._MenuElementEditDisplay.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IMenuElement))
                        {
                            Log.Error(null, "ControlFactory: The 'View.Display.MenuElementEditDisplay' couldn't be casted to 'IMenuElement' interface.");
                        }
                    }
                    catch (System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'View.Display.MenuElementEditDisplay' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'View.Display.MenuElementEditDisplay' control is not properly configured.");
                }
            }

            return pControl;
        }

        /// <summary>
        /// Same flow for the footer area: the control is cached as Footer only when it implements
        /// IFooter.
        /// </summary>
        public static Control CreateFooter()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._Footer.Control.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._Footer.Control.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IFooter))
                        {
                            Log.Error(null, "ControlFactory: The 'Footer' couldn't be casted to 'IFooter' interface.");
                        }
                        else
                        {
                            _pAreaControlCache.SetFooter(pControl);
                        }
                    }
                    catch(System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'Footer' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'Footer' control is not properly configured.");
                }
            }

            return pControl;
        }
        
        /// <summary>
        /// Reads a control item from the custom control settings instead of a .Control child, so
        /// IsDefined and Value are taken directly on that item. The result is not cached.
        /// </summary>
        public static Control CreateHeaderMenuElementDiagnosticStatus()
        {
            Control pControl = null;

            if (CConfiguration.Navigator != null)
            {
                if (CConfiguration.Navigator._CustomControlSettings._HeadCustomControls.MenuElementDiagnosticStatus.IsDefined == true)
                {
                    try
                    {
                        CControlItem pControlItem = CConfiguration.Navigator._CustomControlSettings._HeadCustomControls.MenuElementDiagnosticStatus.Value;
                        pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                        if (!(pControl is IMenuElement))
                        {
                            Log.Error(null, "ControlFactory: The 'HeaderMenuElementDiagnosticStatus' couldn't be casted to 'IMenuElement' interface.");
                        }
                    }
                    catch (System.Exception pException)
                    {
                        Log.Error(null, "ControlFactory: Failed to create 'HeaderMenuElementDiagnosticStatus' control instance.", pException);
                    }
                }
                else
                {
                    Log.Error(null, "ControlFactory: The 'HeaderMenuElementDiagnosticStatus' control is not properly configured.");
                }
            }

            return pControl;
        }

        /// <summary>
        /// A null or empty style returns null with nothing logged. Otherwise the style must be
        /// defined in MenuStyles, stored as a CControlItem, and instantiate without throwing. A
        /// result that lacks IMenuElement is logged but still returned.
        /// </summary>
        public static Control CreateCustomControl(string strMenuStyle)
        {
            Control pControl = null;

            if (strMenuStyle != string.Empty && strMenuStyle != null)
            {
                if (CConfiguration.Navigator == null)
                {
                    Log.Error(null, "ControlFactory: The custom control with the style " + strMenuStyle + " is not properly configured.");
                }
                else
                {
                    // The navigator's MenuStyles node must be defined before the raw collection
                    // below is read by name.
                    if (!CConfiguration.Navigator._CustomControlSettings._MenuStyles.IsDefined)
                    {
                        Log.Error(null, "ControlFactory: The custom control with the style " + strMenuStyle + " is not properly configured.");
                    }
                    else
                    {
                        // The style is looked up by the runtime key strMenuStyle, so the
                        // collection is fetched by name from the raw UIConfiguration in two steps:
                        // CustomControlSettings, then MenuStyles inside it.
                        CConfigurationItemCollection pMenuStyles = CConfiguration.UIConfiguration["CustomControlSettings"] as CConfigurationItemCollection;
                        pMenuStyles = pMenuStyles["MenuStyles"] as CConfigurationItemCollection;
                        // An unknown style key is logged and leads to a null return.
                        if (!pMenuStyles.Contains(strMenuStyle))
                        {
                            Log.Error(null, "ControlFactory: The custom control with the style " + strMenuStyle + " is not properly configured.");
                        }
                        else
                        {
                            // A style entry that exists but is not a CControlItem cannot be
                            // instantiated, so it is logged separately from a missing key.
                            if (!(pMenuStyles[strMenuStyle] is CControlItem))
                            {
                                Log.Error(null, "ControlFactory: The custom control with the style " + strMenuStyle + " is not configured as a CControlItem.");
                            }
                            else
                            {
                                try
                                {
                                    // The direct cast cannot fail here because of the type test
                                    // above.
                                    CControlItem pControlItem = (CControlItem)pMenuStyles[strMenuStyle];
                                    pControl = pControlItem.CreateInstance(new string[] { CConfiguration.UIConfigurationPath }) as Control;

                                    if (!(pControl is IMenuElement))
                                    {
                                        Log.Error(null, "ControlFactory: The custom control with the style " + strMenuStyle + " couldn't be casted to 'IMenuElement' interface.");
                                    }
                                }
                                catch (System.Exception pException)
                                {
                                    Log.Error(null, "ControlFactory: Failed to create a custom control with the style " + strMenuStyle, pException);
                                }
                            }
                        }
                    }
                }
            }

            return pControl;
        }

        /// <summary>
        /// Returns an empty string when the style is null or empty, when no navigator is loaded,
        /// when the custom settings are undefined, when the style collection is missing, or when
        /// that collection holds no CValueItem. The style is looked up directly under
        /// CustomControlSettings, not under MenuStyles as CreateCustomControl does.
        /// </summary>
        public static string BuildInitStringForCustomControl(string strMenuStyle)
        {
            string strControlInit = string.Empty;

            if (strMenuStyle != string.Empty && strMenuStyle != null)
            {
                if (CConfiguration.Navigator == null)
                {
                    Log.Error(null, "ControlFactory: The custom control with the style " + strMenuStyle + " is not properly configured.");
                }
                else
                {
                    if (!CConfiguration.Navigator._CustomControlSettings.IsDefined)
                    {
                        Log.Error(null, "ControlFactory: The custom control with the style " + strMenuStyle + " is not properly configured.");
                    }
                    else
                    {
                        CConfigurationItemCollection pStyle = CConfiguration.UIConfiguration["CustomControlSettings"] as CConfigurationItemCollection;
                        // The as cast gives null both when the key is absent and when the entry is
                        // not a collection; the check below handles both cases the same way.
                        pStyle = pStyle[strMenuStyle] as CConfigurationItemCollection;
                        if (pStyle == null)
                        {
                            Log.Error(null, "ControlFactory: The parameter collection for the style " + strMenuStyle + " is not properly configured.");
                        }
                        else
                        {
                            // Entries are visited in the collection's enumeration order, and
                            // entries that are not CValueItem are skipped. The order of pairs in
                            // the result follows that enumeration.
                            foreach (object pObject in pStyle)
                            {
                                if (pObject is ZenbeFen.WinForms.Configuration.CValueItem)
                                {
                                    ZenbeFen.WinForms.Configuration.CValueItem pValueItem = (ZenbeFen.WinForms.Configuration.CValueItem)pObject;
                                    // Each pair is appended as Name=Value with a trailing '|'
                                    // separator. For example, items Width=120 and Mode=Auto
                                    // produce "Width=120|Mode=Auto|" before trimming.
                                    strControlInit += pValueItem.Name;
                                    strControlInit += "=";
                                    strControlInit += pValueItem.Value.ToString();
                                    strControlInit += "|";
                                }
                            }
                            // Removes the trailing separator. For example, "A=1|B=2|" has 8
                            // characters, so Substring(0, 7) gives "A=1|B=2". The empty check
                            // keeps Substring from being called with length -1 when no value item
                            // was found.
                            if (strControlInit != string.Empty)
                            {
                                strControlInit = strControlInit.Substring(0, strControlInit.Length - 1);
                            }
                        }
                    }
                }
            }

            return strControlInit;
        }

        #endregion
    }
}
