/*
 * Fills a scrolling panel with one control for each sub-item of the menu item selected in the
 * view, and shows a picture box instead when nothing was created. The constructor builds the
 * designer layout and then reads configuration: background color, the fallback image and whether
 * Menu-type sub-items are handled at all. Initialize subscribes to the view's selection-changed
 * event. The handler clears the panel, walks the selected item's sub-nodes and passes each by type
 * to a creation method. That method asks CControlFactory for an IMenuElement, initializes it and
 * adds it to the panel under an instance id. Menu sub-items whose style is not known yet are
 * hooked to their style-changed event and created later by OnMenuStyleChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Configuration;

using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.GenericUI.Areas
{
    #region Summary ...
    /// <summary>
    /// This is a sample class that creates a scrollable panel containing a control
    /// for each parameter/method of the view menu elements. 
    /// </summary>
    #endregion
    public class CDisplay : CModuleControl, IDisplay
    {	
        #region Private data members

        /// <summary>
        /// Starts as true and is changed only by a defined Boolean configuration value; when false,
        /// Menu-type sub-items are skipped during a rebuild and never get a control.
        /// </summary>
        private bool _EddMenuStyleAttributeSupported = true;

  		private System.ComponentModel.IContainer components = null;
		
        /// <summary>
        /// The Controls collection of this panel is the only record of which menu elements exist,
        /// since ContainsMenuElement searches it by control Name.
        /// </summary>
        private CDeviceParametersLayoutPanel _pnlParametersLayoutPanel = null;
	    /// <summary>
	    /// Fills the whole control and is brought to the front only when the parameter panel ends
	    /// up with no child controls.
	    /// </summary>
	    private PictureBox _pcbNoParameters = null;
        private Panel _pnlScrollContainer = null;
        /// <summary>
        /// The selected context and its MenuVersion are kept together; an event carrying the same
        /// reference at the same version is ignored by OnSelectedMenuItemChanged.
        /// </summary>
        private CMenuItemContext _SelectedMenuItemContext = null;
        private long _SelectedMenuItemContextVersion = 0;
        #endregion Private data members


        #region Ctor's
    
        #region Summary ...
        /// <summary>
        /// Constructor.
        /// </summary>
        #endregion
	    public CDisplay()
        {
            // Logging is set up first because ApplyConfigurationData, called below, logs its
            // failures.
            Log.Initialize();

		    // Must run before ApplyConfigurationData, which assigns an image to the picture box
		    // created here.
		    InitializeComponent();

            // Make this control not selectable
            this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);

            // Configuration is read only here, once per instance, after the child controls exist.
            ApplyConfigurationData();
        }

        #endregion Ctor's
		

        #region Dispose

        #region Summary ...
		/// <summary>
		/// Clean up resources used, such as the threads.
		/// </summary>
        #endregion
		protected override void Dispose( bool disposing )
		{
			// Managed cleanup runs only on an explicit dispose; the context reference is cleared
			// on both paths.
			if( disposing )
			{
                // Unsubscribe from view events
                if (base.ViewContainer != null)
                {
                    IView view = base.ViewContainer.View;
                    if (view != null)
                    {
                        // A new delegate over the same handler and instance is passed, matching
                        // the one built in Initialize.
                        view.RemoveSelectedMenuItemChangedEventHandler(new SelectedMenuItemChangedEventHandler(OnSelectedMenuItemChanged));
                    }
                }

                // The designer container may stay null because InitializeComponent never assigns
                // it.
                if (components != null)
				{
					components.Dispose();
				}
			}
            
            this._SelectedMenuItemContext = null;

			// The base class is disposed last, after this class has let go of its own state.
			base.Dispose( disposing );
		}

        #endregion Dispose

        #region InitializeComponent

        #region Summary ...
		/// <summary>
		/// Designer generated code.
		/// Modifying the contents of this method with the code editor may result in
		/// errors or incorrect behavior of the designer.
		/// </summary>
        #endregion
		private void InitializeComponent()
		{
            // IMPORTANT!!! Do not modify the contents of this method with the code editor!
            // Please use the Application Studio to update user interface elements
            // for this component. 
            // This method was generated with the Application Studio version: 1.0.8
            _pnlParametersLayoutPanel = new CDeviceParametersLayoutPanel();
            _pnlScrollContainer = new Panel();
            _pcbNoParameters = new PictureBox();
            _pnlScrollContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pnlParametersLayoutPanel
            // 
            this._pnlParametersLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._pnlParametersLayoutPanel.Name = "_pnlParametersLayoutPanel";
            this._pnlParametersLayoutPanel.Size = new System.Drawing.Size(600, 500);
            this._pnlParametersLayoutPanel.MaximumWidth = -1;
            this._pnlParametersLayoutPanel.TabIndex = 0;
            // 
            // _pnlScrollContainer
            // 
            this._pnlScrollContainer.AutoScroll = true;
            this._pnlScrollContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._pnlScrollContainer.Controls.Add(this._pnlParametersLayoutPanel);
            this._pnlScrollContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlScrollContainer.Location = new System.Drawing.Point(0, 0);
            this._pnlScrollContainer.Name = "_pnlScrollContainer";
            this._pnlScrollContainer.Size = new System.Drawing.Size(600, 500);
            this._pnlScrollContainer.TabIndex = 1;
            // 
            // _pcbNoParameters
            // 
            this._pcbNoParameters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._pcbNoParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pcbNoParameters.Location = new System.Drawing.Point(0, 0);
            this._pcbNoParameters.Name = "_pcbNoParameters";
            this._pcbNoParameters.Size = new System.Drawing.Size(600, 500);
            this._pcbNoParameters.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._pcbNoParameters.TabIndex = 100;
            this._pcbNoParameters.TabStop = false;
            // 
            // CDisplay
            // 
            this.Controls.Add(this._pnlScrollContainer);
            this.Controls.Add(this._pcbNoParameters);
            this.Name = "CDisplay";
            this.Size = new System.Drawing.Size(600, 500);
            _pnlScrollContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion InitializeComponent

        #region ApplyConfigurationData

        #region Summary ...
        /// <summary>
        /// The configuration data is applied to the control. 
        /// </summary>
        #endregion
        private void ApplyConfigurationData()
        {
            // With no configuration loaded, every default stays: Menu-type items are handled, the
            // background color is unchanged and the picture box has no image.
            if(CConfiguration.Navigator != null)
            {
                // Only a defined value of Boolean type overrides the default; a value of any other
                // type is ignored without logging.
                if (CConfiguration.Navigator._Common.EddMenuStyleAttributeSupported.IsDefined &&
                    CConfiguration.Navigator._Common.EddMenuStyleAttributeSupported.Value.TypeCode == TypeCode.Boolean)
                {
                    _EddMenuStyleAttributeSupported = (bool)CConfiguration.Navigator._Common.EddMenuStyleAttributeSupported.Value.Value;
                }	
                //
                // Configuration item: Display.BackColor
	            //
                if(CConfiguration.Navigator._View._Display.BackColor.IsDefined)
                {
                    // BackColor is set inside a suspended layout, and ResumeLayout(false) in the
                    // finally block resumes layout even if the assignment throws, without forcing
                    // a layout pass.
                    this.SuspendLayout();
                    try
                    {
                        this.BackColor = CConfiguration.Navigator._View._Display.BackColor.Value.Value;
                    }
                    catch(Exception ex)
                    {
                        Log.Error(this, "ApplyConfigurationData", ex);
                    }
                    finally
                    {
                        this.ResumeLayout(false);
                    }
                }

                //
                // Configuration item: Display.NoParameterInfoImage
	            //
                if(CConfiguration.Navigator._View._Display.NoParameterInfoImage.IsDefined)
                {
                    try
                    {
                        // The configured name is combined with UIConfigurationPath, so a relative
                        // name resolves under the configuration folder, while Path.Combine returns
                        // a rooted name unchanged; a missing or unreadable file is logged and the
                        // picture box stays without an image.
                        this._pcbNoParameters.Image = System.Drawing.Image.FromFile(System.IO.Path.Combine(CConfiguration.UIConfigurationPath, 
                            CConfiguration.Navigator._View._Display.NoParameterInfoImage.Value.Value.ToString()));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this,"Faled to load the NoParameterInfoImage for Display", ex);
                    }
                }
            }
        }
        #endregion ApplyConfigurationData

        #region IDisplay overrides

        #region Initialize

        #region Summary ...
        /// <summary>
        /// Initialization data from framework.
        /// This function initializes the IDevice view object and subscribes to IDevice
        /// events
        /// </summary>
        #endregion
        public override void Initialize(IViewContainer pViewContainer)
	    {
		    // Runs first because the next line reads base.ViewContainer; that read is outside the
		    // try, so only failures of the subscription call are caught and logged.
		    base.Initialize(pViewContainer);

            IView clsView = base.ViewContainer.View;
            try
            {
                // Subscribe to view events
                if (clsView != null)
                {
                    // This is the only subscription to selection changes; Dispose removes it with
                    // a matching delegate.
                    clsView.AddSelectedMenuItemChangedEventHandler(new SelectedMenuItemChangedEventHandler(this.OnSelectedMenuItemChanged));
                }
                else
                {
                    Log.Error(this, "IDisplay.Initialize: IViewContainer returns invalid IView interface");
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "IDisplay.Initialize: IView::AddSelectedMenuItemChangedEventHandler called", ex);
            }
        }
        #endregion Initialize

        #region Release()

        #region Summary ...
        /// <summary>
		/// Use this function as clean up method whenever possible. 
		/// </summary>
        #endregion
        protected override void Release(bool disposing)
		{
            Log.Debug(this, "+OnRelease");

            // The layout panel is released only while the base control has not been disposed.
            if (!base.IsDisposed && _pnlParametersLayoutPanel != null)
            {
                _pnlParametersLayoutPanel.Release();
            }

            // Hands the designer container to the base helper before the base class runs its own
            // release.
            ReleaseComponents(this.components);

            Log.Debug(this, "-OnRelease");

            base.Release(disposing);
        }
        #endregion Release()

        #endregion IDisplay overrides

        #region Event handlers

        #region OnSelectedMenuItemChanged

        #region Summary ...
        /// <summary>
        /// <see cref="IView"/>::SelectedMenuItemChanged event of this Area is fired when SelectedMenu menu item has changed
        /// </summary>
        /// <param name="oSender"></param>
        /// <param name="eventArgs"><see cref="CSelectedMenuItemChangedEventArgs"/></param>
        #endregion
        private void OnSelectedMenuItemChanged(object oSender, CSelectedMenuItemChangedEventArgs eventArgs)
        {
            // A rebuild happens when the context reference changes, or when it is the same
            // non-null context with a new MenuVersion. For example, stored version 3 and an
            // incoming version 4 of the same context trigger a rebuild, while null followed by
            // null does nothing.
            if(    !Object.ReferenceEquals(_SelectedMenuItemContext, eventArgs.SelectedMenuItemContext)
                || (eventArgs.SelectedMenuItemContext != null && eventArgs.SelectedMenuItemContext.MenuVersion != this._SelectedMenuItemContextVersion))
            {
                this._SelectedMenuItemContext = eventArgs.SelectedMenuItemContext;
                // A null selection stores version 0, which lets the next non-null context pass the
                // reference check in any case.
                this._SelectedMenuItemContextVersion = (_SelectedMenuItemContext == null ? 0 : _SelectedMenuItemContext.MenuVersion);
                // Both children are hidden during the rebuild, and the picture box goes behind the
                // scroll container so it only reappears if the rebuild leaves the panel empty.
                _pnlParametersLayoutPanel.Visible = false;
                _pcbNoParameters.Visible = false;
                _pcbNoParameters.SendToBack();
                // Two suspensions are nested, each with its own finally, so they are resumed in
                // reverse order even if a creation method throws.
                _pnlParametersLayoutPanel.SuspendLayout();
                try
                {
                    _pnlParametersLayoutPanel.SuspendDeviceParametersLayout();
                    try
                    {
                        // After clearing, the duplicate checks in the creation methods only see
                        // controls added during this rebuild.
                        _pnlParametersLayoutPanel.ClearControls();
            
                        if (_SelectedMenuItemContext != null)
                        {
                            foreach (CMenuItemContext subMenuItemContext in _SelectedMenuItemContext.SubNodes)
                            {
                                // Variable, Method and EditDisplay items get a control at once,
                                // Menu items only when the style attribute is supported, and any
                                // other type gets no control.
                                switch ((enumMenuElementType)subMenuItemContext.Type)
                                {
                                    case enumMenuElementType.Variable:
                                    {
                                        // The parent name passed on is the selected item's name,
                                        // not the sub-item's.
                                        this.CreateMenuElementParameter(_SelectedMenuItemContext.Name, subMenuItemContext);
                                    } 
                                    break;
                                    case enumMenuElementType.Method:
                                    {
                                        this.CreateMenuElementMethod(_SelectedMenuItemContext.Name, subMenuItemContext);
                                    } 
                                    break;
                                    case enumMenuElementType.EditDisplay:
                                    {
                                        this.CreateMenuElementEditDisplay(_SelectedMenuItemContext.Name, subMenuItemContext);
                                    } 
                                    break;
                                    case enumMenuElementType.Menu:
                                    {
                                        if(_EddMenuStyleAttributeSupported)
                                        {
                                            this.PrepareForPossibleCustomControl(_SelectedMenuItemContext.Name, subMenuItemContext);
                                        }
                                    } 
                                    break;
                                    default:
                                    {
                                    } 
                                    break;
                                }
                            }
                        }
                    }
                    finally
                    {
                        _pnlParametersLayoutPanel.ResumeDeviceParametersLayout();
                    }
                }
                finally
                {
                    _pnlParametersLayoutPanel.ResumeLayout(false);
                    // DoEvents handles pending window messages before the panel is shown, so other
                    // handlers, including this one, can run before this method returns.
                    System.Windows.Forms.Application.DoEvents();
                    _pnlParametersLayoutPanel.Visible = true;
                    // The picture box comes to the front when nothing was created, for example
                    // when the selection is null or every sub-item is a Menu whose style is still
                    // unknown.
                    if (_pnlParametersLayoutPanel.Controls.Count == 0)
                    {
                        _pcbNoParameters.Visible = true;
                        _pcbNoParameters.BringToFront();
                    }
                }
            }
        }
        #endregion OnSelectedMenuItemChanged

        #region OnMenuStyleChanged

        #region Summary ...
        /// <summary>
        /// <see cref="CMenuItemContext::MenuStyleChanged"/> event of this Area is fired when SelectedMenu menu style is changed
        /// </summary>
        /// <param name="oSender"></param>
        /// <param name="eventArgs"><see cref="CMenuStyleChangedEventArgs"/></param>
        #endregion
        private void OnMenuStyleChanged(object oSender, CMenuStyleChangedEventArgs eventArgs)
        {
            // Reacts only when the context's ParentMenuName, stored by
            // PrepareForPossibleCustomControl, equals the name of the currently selected item;
            // style changes under any other selected name are ignored.
            if (eventArgs.SelectedMenuItemContext != null && _SelectedMenuItemContext != null &&
                eventArgs.SelectedMenuItemContext.ParentMenuName == _SelectedMenuItemContext.Name)
            {
                // A second style change for the same context creates nothing new, because the
                // creation method skips an instance id that already exists.
                CreateMenuElementCustomControl(eventArgs.SelectedMenuItemContext);

                // The panel is already visible after the last rebuild, so only the picture box has
                // to be moved out of the way.
                if (_pnlParametersLayoutPanel.Controls.Count > 0)
                {
                    _pcbNoParameters.Visible = false;
                    _pcbNoParameters.SendToBack();
                }
            }
        }
        #endregion OnMenuStyleChanged

        #endregion Event handlers

        #region Private methods

        #region Controls creation

        #region CreateMenuElementParameter

        #region Summary ...
        /// <summary>
        /// Creates a control for displaying a parameter
        /// </summary>
        /// <param name="strParentMenuName"></param>
        /// <param name="MenuItemContext"></param>
        /// <returns>True for success, False for failure</returns>
        #endregion
        private bool CreateMenuElementParameter(string strParentMenuName, CMenuItemContext MenuItemContext)
        {
            // Stays false when the control already exists, when the factory result is null or not
            // an IMenuElement, or when Initialize throws.
            bool bSuccess = false;

            // Control is created if it does not exist yet
            string instanceId = this.CreateControlInstanceId(MenuItemContext);
            
            // Prevents a second control for the same context within the current panel contents.
            if(this.ContainsMenuElement(instanceId)==false)
            {
                // The "as" cast yields null for a factory result that is not an IMenuElement, and
                // then nothing is added.
                IMenuElement iMenuElement = CControlFactory.CreateMenuElementParameter() as IMenuElement;
                if(iMenuElement != null)
                {
                    try
                    {
                        // The element receives only the names, not the context; if Initialize
                        // throws, the control is neither named nor added to the panel.
                        iMenuElement.Initialize(base.ViewContainer, MenuItemContext.Name, strParentMenuName);
                        ((Control)iMenuElement).Name = instanceId;
                        this._pnlParametersLayoutPanel.Controls.Add(iMenuElement as Control);
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, "CreateMenuElementParameter: IMenuElement::Initialize called.", ex);
                    }
                }
            }

            return bSuccess;
        }
        #endregion CreateMenuElementParameter

        #region CreateMenuElementMethod

        #region Summary ...
        /// <summary>
        /// Creates a control for executing a device method
        /// </summary>
        /// <param name="strParentMenuName"></param>
        /// <param name="subMenuItemContext"></param>
        /// <returns>True for success, False for failure</returns>
        #endregion
        private bool CreateMenuElementMethod(string strParentMenuName, CMenuItemContext MenuItemContext)
        {
            bool bSuccess = false;

			// Control is created if it does not exist yet
            string instanceId = this.CreateControlInstanceId(MenuItemContext);

            if(this.ContainsMenuElement(instanceId)==false)
            {
                // Follows the same create, initialize, name and add sequence as
                // CreateMenuElementParameter, using the method factory.
                IMenuElement iMenuElement = CControlFactory.CreateMenuElementMethod() as IMenuElement;
                if(iMenuElement != null)
                {
                    try
                    {
                        iMenuElement.Initialize(base.ViewContainer, MenuItemContext.Name, strParentMenuName);
                        ((Control)iMenuElement).Name = instanceId;
                        this._pnlParametersLayoutPanel.Controls.Add(iMenuElement as Control);
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, "CreateMenuElementMethod: IMenuElement::Initialize called.", ex);
                    }
                }
            }
		
            return bSuccess;
        }
        #endregion CreateMenuElementMethod

        #region CreateMenuElementEditDisplay

        #region Summary ...
        /// <summary>
        /// Creates a control for creating a view from EDD definition
        /// </summary>
        /// <param name="strParentMenuName"></param>
        /// <param name="subMenuItemContext"></param>
        /// <returns>True for success, False for failure</returns>
        #endregion
        private bool CreateMenuElementEditDisplay(string strParentMenuName, CMenuItemContext MenuItemContext)
        {
            bool bSuccess = false;
			
			// Control is created if it does not exist yet
            string instanceId = this.CreateControlInstanceId(MenuItemContext);

            if(this.ContainsMenuElement(instanceId)==false)
            {
                // Same sequence again, using the edit-display factory.
                IMenuElement iMenuElement = CControlFactory.CreateMenuElementEditDisplay() as IMenuElement;
                if(iMenuElement != null)
                {
                    try
                    {
                        iMenuElement.Initialize(base.ViewContainer, MenuItemContext.Name, strParentMenuName);
                        ((Control)iMenuElement).Name = instanceId;
                        this._pnlParametersLayoutPanel.Controls.Add(iMenuElement as Control);
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, "CreateMenuElementEditDisplay: IMenuElement::Initialize called.", ex);
                    }
                }
            }

            return bSuccess;
        }
        #endregion CreateMenuElementEditDisplay

        #region PrepareForPossibleCustomControl

        #region Summary ...
        /// <summary>
        /// Registers a control for displaying a client-specific menu element. This method does not create the required menu element yet. 
        /// The menu element will be created only if its style is defined. Its style can be defined with a delay, so this 
        /// method registers the menu element to be created when the style is available. 
        /// </summary>
        /// <param name="strParentMenuName"></param>
        /// <param name="subMenuItemContext"></param>
        #endregion
        private void PrepareForPossibleCustomControl(string strParentMenuName, CMenuItemContext MenuItemContext)
        {
            // Stored on the context because OnMenuStyleChanged receives only the context and must
            // compare this name, and the custom-control creation passes it to Initialize.
            MenuItemContext.ParentMenuName = strParentMenuName;

            // Create the menu element immediately if its style is defined
            if (MenuItemContext.Style != String.Empty && MenuItemContext.Style != null)
            {
                this.CreateMenuElementCustomControl(MenuItemContext);
                return;
            }
            // Without a style, creation waits for the context's style-changed event, which is
            // handled by OnMenuStyleChanged.
            MenuItemContext.AddMenuStyleChangedEventHandler(new CMenuItemContext.MenuStyleChangedEventHandler(OnMenuStyleChanged));
        }
        #endregion PrepareForPossibleCustomControl

        #region CreateMenuElementCustomControl

        #region Summary ...
        /// <summary>
        /// Creates a control for displaying a client-specific menu element
        /// </summary>
        /// <param name="strParentMenuName"></param>
        /// <param name="subMenuItemContext"></param>
        /// <returns>True for success, False for failure</returns>
        #endregion
        private bool CreateMenuElementCustomControl(CMenuItemContext MenuItemContext)
        {
            bool bSuccess = false;
			
			// Control is created if it does not exist yet
            string instanceId = this.CreateControlInstanceId(MenuItemContext);

            if(this.ContainsMenuElement(instanceId)==false)
            {
                // The Style string selects the control type, and the init string built from the
                // same style is passed as the fourth Initialize argument.
                IMenuElement iMenuElement = CControlFactory.CreateCustomControl(MenuItemContext.Style) as IMenuElement;
                if(iMenuElement != null)
                {
                    string sInitString = CControlFactory.BuildInitStringForCustomControl(MenuItemContext.Style);
                    try
                    {
                        // The parent name comes from the context, because this path can run from a
                        // style-change event long after the rebuild.
                        iMenuElement.Initialize(base.ViewContainer, MenuItemContext.Name, MenuItemContext.ParentMenuName, sInitString);
                        ((Control)iMenuElement).Name = instanceId;
                        this._pnlParametersLayoutPanel.Controls.Add(iMenuElement as Control);
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, "CreateMenuElementEditDisplay: IMenuElement::Initialize called.", ex);
                    }
                }
            }

            return bSuccess;
        }
        #endregion CreateMenuElementCustomControl

        #region CreateControlInstanceId

        #region Summary ...
        /// <summary>
        /// CreateControlInstanceId
        /// </summary>
        /// <param name="MenuItemContext"></param>
        /// <returns>The string using to identify the control for this menu item</returns>
        #endregion
        private string CreateControlInstanceId(CMenuItemContext MenuItemContext)
        {
            // The id joins the item name with the context's hash code. For example, name "Setup"
            // with hash 1234 gives "Setup1234", so two contexts with the same name differ unless
            // their hash codes match, and the result depends on how CMenuItemContext implements
            // GetHashCode.
            return (MenuItemContext.Name + MenuItemContext.GetHashCode().ToString());
        }
        #endregion CreateControlInstanceId

        #region ContainsMenuElement

        #region Summary ...
        /// <summary>
        /// Whether a menu element uniquely identified by the instance id has already been created
        /// </summary>
        /// <param name="strInstanceId"></param>
        /// <returns>True or False</returns>
        #endregion
        private bool ContainsMenuElement(string strInstanceId)
        {
            bool bExists = false;

            // A linear scan over the panel's direct children that skips null entries and stops at
            // the first Name match.
            foreach (System.Windows.Forms.Control control in _pnlParametersLayoutPanel.Controls)
            {
                if (control != null && control.Name == strInstanceId)
                {
                    bExists = true;
                    break;
                }
            }
            return bExists;
        }
        #endregion ContainsMenuElement

        #endregion Controls creation

        #endregion Private methods
    }
}
