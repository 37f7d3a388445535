/*
 * Implements the navigator's toolbar strip. It has buttons that toggle menu-tree and header
 * visibility, open help, and switch a display-mode variable. The constructor lays out the designer
 * defaults and then lets the navigator configuration override them. Initialize adjusts the buttons
 * using the view container. If the display-mode button is still visible, it attaches an observer
 * to a variable and hides that button when no observer can be obtained. Clicks are dispatched in
 * OnToolBar_ButtonClick. The observer callback pushes the variable's value back into the button's
 * pressed state, and a counter shared with the click handler stops that synchronization from
 * issuing a write.
 */
#region Imports

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Configuration;
using SDKTYPELIBLib;
using Infrastructure = BrinoLin.Infrastructure;

#endregion

namespace ZenbeFen.GenericUI.Areas
{
    /// <summary>
    /// Represents the menu control, which is used to display the toolbar functions of the navigator.
    /// Example: menu tree and header visibility, help etc.
    /// </summary>
    public class CMenu : CModuleControl, IMenu
    {
        #region Variables
        private System.Windows.Forms.ImageList _ImageList;
        private System.Windows.Forms.ToolBarButton _tbTreeViewVisibility;
        private System.Windows.Forms.ToolBarButton _tbHeaderVisibility;
        private System.Windows.Forms.ToolBarButton _tbShowHelp;
        private System.Windows.Forms.ToolBarButton _tbHelpSeparator;
        private System.Windows.Forms.ToolBarButton _tbSwitchFFMnemonicSeparator;
        private System.Windows.Forms.ToolBarButton _tbSwitchFFMnemonic;
        private System.Windows.Forms.ToolBar _ToolBar;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Height in pixels that SetBoundsCore always imposes, matching the 28 pixel toolbar height
        /// set in InitializeComponent.
        /// </summary>
        private int _iInternalHeight = 28;

        /// <summary>
        /// Variable that is both observed in Initialize and written through the menu object in the
        /// click handler.
        /// </summary>
        private static readonly String _ShowDDMnemonicVariableName = "__DDC__SHOW_SYMBOLIC_NAMES";
        /// <summary>
        /// Menu object executed to write the value into the variable named above.
        /// </summary>
        private static readonly String _ShowDDMnemonicMenuName     = "__DDC_ADDONS.0.__DDC__METHODGUI_MENU";
        /// <summary>
        /// Variable value meaning the display-mode button should be pushed; any other value
        /// releases it.
        /// </summary>
        private static readonly int    _ShowDDMnemonicEnabled      = 1;
        private static readonly int    _ShowDDMnemonicDisabled     = 0;

        /// <summary>
        /// Created in Initialize only while the display-mode button is visible; disabled, disposed
        /// and cleared in Release.
        /// </summary>
        private ZenbeFen.GenericUI.Framework.Observation.IObserver _ShowDDMnemonicObserver = null;

        // Used for avoiding infinite loop in case the function bar toggle button state is synchronized to the DD variable.
        private int _ShowDDMnemonicInternalChange = 0;
        #endregion Variables

        #region Constructor/ Dispose
        /// <summary>
        /// Initializes a new instance of the <see cref="CMenu"/> class.
        /// </summary>
        public CMenu()
        {
            // Logging is initialized first so that the error logging in ApplyConfigurationData
            // runs after it.
            Infrastructure.Logging.Log.Initialize();
            // Designer defaults: tree and header buttons pushed, help shown, display-mode button
            // and its separator hidden.
            InitializeComponent();
            SetStyle(ControlStyles.StandardClick, false);

            // Must follow InitializeComponent because it overwrites the button states created
            // there.
            ApplyConfigurationData();
        }

        /// <summary>
        /// Dispose alle genutzten Ressourcen
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Constructor/ Dispose

        #region Components Designer generated code
        /// <summary>
        /// The InitializeComponent method is required by the Windows Forms Designer
        /// support functionality.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CMenu));
            this._ToolBar = new System.Windows.Forms.ToolBar();
            this._tbTreeViewVisibility = new System.Windows.Forms.ToolBarButton();
            this._tbHeaderVisibility = new System.Windows.Forms.ToolBarButton();
            this._tbSwitchFFMnemonicSeparator = new System.Windows.Forms.ToolBarButton();
            this._tbSwitchFFMnemonic = new System.Windows.Forms.ToolBarButton();
            this._tbHelpSeparator = new System.Windows.Forms.ToolBarButton();
            this._tbShowHelp = new System.Windows.Forms.ToolBarButton();
            this._ImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // _ToolBar
            // 
            this._ToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this._ToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this._tbTreeViewVisibility,
            this._tbHeaderVisibility,
            this._tbSwitchFFMnemonicSeparator,
            this._tbSwitchFFMnemonic,
            this._tbHelpSeparator,
            this._tbShowHelp});
            this._ToolBar.ButtonSize = new System.Drawing.Size(24, 24);
            this._ToolBar.DropDownArrows = true;
            this._ToolBar.ImageList = this._ImageList;
            this._ToolBar.Location = new System.Drawing.Point(0, 0);
            this._ToolBar.Name = "_ToolBar";
            this._ToolBar.ShowToolTips = true;
            this._ToolBar.Size = new System.Drawing.Size(400, 28);
            this._ToolBar.TabIndex = 0;
            this._ToolBar.Wrappable = false;
            this._ToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnToolBar_ButtonClick);
            // 
            // _tbTreeViewVisibility
            // 
            this._tbTreeViewVisibility.ImageIndex = 0;
            this._tbTreeViewVisibility.Pushed = true;
            this._tbTreeViewVisibility.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this._tbTreeViewVisibility.ToolTipText = "Toggle Menu Tree visibility";
            // 
            // _tbHeaderVisibility
            // 
            this._tbHeaderVisibility.ImageIndex = 1;
            this._tbHeaderVisibility.Pushed = true;
            this._tbHeaderVisibility.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this._tbHeaderVisibility.ToolTipText = "Toggle Header visibility";
            // 
            // _tbSwitchFFMnemonicSeparator
            // 
            this._tbSwitchFFMnemonicSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this._tbSwitchFFMnemonicSeparator.Visible = false;
            // 
            // _tbSwitchFFMnemonic
            // 
            this._tbSwitchFFMnemonic.ImageIndex = 3;
            this._tbSwitchFFMnemonic.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this._tbSwitchFFMnemonic.ToolTipText = "Use label description on parameters";
            this._tbSwitchFFMnemonic.Visible = false;
            // 
            // _tbHelpSeparator
            // 
            this._tbHelpSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // _tbShowHelp
            // 
            this._tbShowHelp.ImageIndex = 2;
            this._tbShowHelp.ToolTipText = "Help";
            // 
            // _ImageList
            // 
            this._ImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_ImageList.ImageStream")));
            this._ImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // CMenu
            // 
            this.Controls.Add(this._ToolBar);
            this.Name = "CMenu";
            this.Size = new System.Drawing.Size(400, 28);
            this.ResumeLayout(false);

        }
        #endregion Components Designer generated code

        #region Methods
        /// <summary>
        /// Does nothing when no navigator configuration exists, leaving the designer defaults in
        /// place. Each item is applied only if it is defined and of the expected type. A wrong type
        /// is logged for Toolbar.Visible and DtmHelpFile and ignored silently for the others.
        /// </summary>
        private void ApplyConfigurationData()
        {
            if (CConfiguration.Navigator != null)
            {
                this.SuspendLayout();
                try
                {
                    // BackColor is cast without a type check; any exception here or below jumps to
                    // the catch, so the remaining items are not applied.
                    if (CConfiguration.Navigator._Toolbar.BackColor.IsDefined == true)
                    {
                        this.BackColor = (Color)CConfiguration.Navigator._Toolbar.BackColor.Value.Value;
                    }
                    if (CConfiguration.Navigator._Toolbar.Visible.IsDefined == true)
                    {
                        if (CConfiguration.Navigator._Toolbar.Visible.Value.TypeCode == TypeCode.Boolean)
                        {
                            this.Visible = (bool)CConfiguration.Navigator._Toolbar.Visible.Value.Value;
                        }
                        else
                        {
                            Infrastructure.Logging.Log.Error(this, "ApplyConfigurationData", new Exception(@"The 'Toolbar.Visible' configuration item must be of Boolean type."));
                        }
                    }
                    // Header and tree states only set the pushed look of the buttons here; they do
                    // not call the view container.
                    if (CConfiguration.Navigator._Header.Visible.IsDefined == true)
                    {
                        if (CConfiguration.Navigator._Header.Visible.Value.TypeCode == TypeCode.Boolean)
                        {
                            this._tbHeaderVisibility.Pushed = (bool)CConfiguration.Navigator._Header.Visible.Value.Value;
                        }
                    }
                    if (CConfiguration.Navigator._View._MenuTree.Visible.IsDefined == true)
                    {
                        if (CConfiguration.Navigator._View._MenuTree.Visible.Value.TypeCode == TypeCode.Boolean)
                        {
                            this._tbTreeViewVisibility.Pushed = (bool)CConfiguration.Navigator._View._MenuTree.Visible.Value.Value;
                        }
                    }

                    // If no local help specified then hide the help buttons
                    _tbShowHelp.Visible = false;
                    // Help starts hidden and becomes visible only for a non-null, non-empty
                    // string, so an undefined item or one of the wrong type keeps it hidden.
                    if (CConfiguration.Navigator._Common.DtmHelpFile.IsDefined == true)
                    {
                        if (CConfiguration.Navigator._Common.DtmHelpFile.Value.TypeCode == TypeCode.String)
                        {
                            string sHelpFile = (string)CConfiguration.Navigator._Common.DtmHelpFile.Value.Value;

                            _tbShowHelp.Visible = ((sHelpFile != null) && (sHelpFile != String.Empty));
                        }
                        else
                        {
                            Infrastructure.Logging.Log.Error(this, "ApplyConfigurationData", new Exception(@"The 'Common.DtmHelpFile' configuration item must be of String type."));
                        }
                    }
                    // The separator mirrors the help button so no orphan separator is drawn when
                    // help is hidden.
                    _tbHelpSeparator.Visible = _tbShowHelp.Visible;

                    // Button and separator are shown or hidden together; Initialize may hide both
                    // again if no observer is available.
                    if (CConfiguration.Navigator._Toolbar.ShowDDMnemonicButtonVisible.IsDefined == true)
                    {
                        if (CConfiguration.Navigator._Toolbar.ShowDDMnemonicButtonVisible.Value.TypeCode == TypeCode.Boolean)
                        {
                            bool bVisible = (bool)CConfiguration.Navigator._Toolbar.ShowDDMnemonicButtonVisible.Value.Value;

                            _tbSwitchFFMnemonic.Visible          = bVisible;
                            _tbSwitchFFMnemonicSeparator.Visible = bVisible;
                        }
                    }
                }
                catch (Exception pCurrException)
                {
                    Infrastructure.Logging.Log.Error(this, "ApplyConfigurationData", pCurrException);
                }
                finally
                {
                    // Runs on every path so the SuspendLayout above is always balanced.
                    this.ResumeLayout(false);
                }
            }
        }
        #endregion Methods

        #region CModuleControl
        /// <summary>
        /// Keeps the control at its internal height.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Position and width pass through unchanged, but height is replaced; a request of
            // 400x50 results in 400x28.
            base.SetBoundsCore(x, y, width, _iInternalHeight, specified);
        }
        #endregion CModuleControl

        #region IModuleControl
        /// <summary>
        /// Initializes this instance with the specified parent view container.
        /// </summary>
        /// <param name="pViewContainer">Parent view container.</param>
        public override void Initialize(IViewContainer pViewContainer)
        {
            base.Initialize(pViewContainer);

            // Runs after the constructor, so a "Disabled" init parameter overrides the tree state
            // taken from configuration.
            if (pViewContainer.GetInitParameter("InitialShowTreeview") == "Disabled")
            {
                _tbTreeViewVisibility.Pushed = false;
            }

            // Defaults to true, so an undefined or non-Boolean configuration item leaves help
            // enabled.
            bool bEnableHelpButton = true;

            if (CConfiguration.Navigator._Common.ShowHelpWhenPrivateDialogsDisallowed.IsDefined == true)
            {
                if (CConfiguration.Navigator._Common.ShowHelpWhenPrivateDialogsDisallowed.Value.TypeCode == TypeCode.Boolean)
                {
                    bEnableHelpButton = (bool)CConfiguration.Navigator._Common.ShowHelpWhenPrivateDialogsDisallowed.Value.Value;
                }
            }
            // Enabled when the flag is true, or when the SDK manager implements
            // ISDKUserInteraction and reports private dialogs enabled; with the flag false and no
            // such manager, help is disabled.
            _tbShowHelp.Enabled = (bEnableHelpButton == true ||
                                    ((base.ViewContainer != null) &&
                                    (base.ViewContainer.SDKManager is ISDKUserInteraction) &&
                                    (((ISDKUserInteraction)base.ViewContainer.SDKManager).PrivateDialogEnabled() == true)));

            // The observer is only attempted when configuration made the display-mode button
            // visible.
            if (_tbSwitchFFMnemonic.Visible == true)
            {
                // Create observer for synchronization of the function bar button to the response variable if possible.
                if (ViewContainer != null)
                {
                    // Watches the value attribute of the variable with offline access and reports
                    // changes to OnShowDDMnemonicObserver_ValueCnanged.
                    _ShowDDMnemonicObserver = ViewContainer.ObserverManager.GetObserver(SDKTYPELIBLib.enumSDKAccessType.enumSdkAccessOffline,
                                                                                        _ShowDDMnemonicVariableName,
                                                                                        enumSDKStdAttributeObserver.eSDK_VALUE,
                                                                                        new ZenbeFen.GenericUI.Framework.Observation.ObserverValueChangedEventHandler(this.OnShowDDMnemonicObserver_ValueCnanged));
                    // Without an observer the button could not track the variable, so it and its
                    // separator are hidden.
                    if (_ShowDDMnemonicObserver == null)
                    {
                        _tbSwitchFFMnemonic.Visible           = false;
                        _tbSwitchFFMnemonicSeparator.Visible  = false;
                    }
                }
                else
                {
                    _tbSwitchFFMnemonic.Visible          = false;
                    _tbSwitchFFMnemonicSeparator.Visible = false;
                }
            }
        }
        /// <summary>
		/// Called when view is about to be closed.
		/// </summary>
		protected override void Release( bool disposing )
		{
          // Formal Release debug logging.
          Infrastructure.Logging.Log.Debug( this, "+OnRelease" );
		
          // The observer is disabled before disposal, and the field is cleared so a repeated
          // Release skips this block.
          if (_ShowDDMnemonicObserver != null)
          {
            _ShowDDMnemonicObserver.Enabled = false;
            if (_ShowDDMnemonicObserver is IDisposable)
            {
              ((IDisposable)_ShowDDMnemonicObserver).Dispose();
            }
            _ShowDDMnemonicObserver = null;
          }
		  
          // Designer components are released before the base Release runs last.
          ReleaseComponents( components );

          // Formal Release debug logging.
          Infrastructure.Logging.Log.Debug( this, "-OnRelease" );

          base.Release( disposing );
		}
        #endregion IModuleControl

        /// <summary>
        /// Dispatches by comparing the clicked button with each field. Every action needs a
        /// ViewContainer and otherwise does nothing. Errors from the two visibility toggles are
        /// logged, while the help call is not wrapped.
        /// </summary>
        private void OnToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs eventArgs)
        {
            if (eventArgs.Button == _tbTreeViewVisibility)
            {
                if (ViewContainer != null)
                {
                    try
                    {
                        ViewContainer.ToggleMenuTreeViewVisibility();
                    }
                    catch (Exception ee)
                    {
                        Infrastructure.Logging.Log.Error(this, "ToolBar_ButtonClick: Unable toogle menu treeview visibility.", ee);
                    }
                }
            }
            else if (eventArgs.Button == _tbHeaderVisibility)
            {
                if (ViewContainer != null)
                {
                    try
                    {
                        ViewContainer.ToggleHeaderVisibility();
                    }
                    catch (Exception ee)
                    {
                        Infrastructure.Logging.Log.Error(this, "ToolBar_ButtonClick: Unable toogle header visibility.", ee);
                    }
                }
            }
            else if (eventArgs.Button == _tbShowHelp)
            {
                if (ViewContainer != null)
                {
                    ViewContainer.ShowHelp(null);
                }
            }
            else if ((eventArgs.Button == _tbSwitchFFMnemonic) &&
                     (_ShowDDMnemonicInternalChange == 0))
            {
                // The button's current Pushed state is mapped to the value written: pushed writes
                // 1, released writes 0.
                if (ViewContainer != null)
                {
                    // Invertieren des Anzeigestatus fuer friendly names und variablennamen
                    uint iShowFriendlyNames = (uint)(_tbSwitchFFMnemonic.Pushed ? _ShowDDMnemonicEnabled
                                                                                : _ShowDDMnemonicDisabled);
                    
                    // Neue Anzeigart setzen
                    ISDKManager pSDKManager = ViewContainer.SDKManager;
                    if (pSDKManager != null)
                    {
                        // Both the menu object and the variable are looked up with offline access.
                        // If the manager or either ID is missing, nothing is written and the
                        // button keeps its clicked state.
                        ISDKDDObjectID pMenuID = pSDKManager.GetObjectID(SDKTYPELIBLib.enumSDKAccessType.enumSdkAccessOffline, _ShowDDMnemonicMenuName);
                        if (pMenuID != null)
                        {
                            // Id of the response variable
                            ISDKDDObjectID pShowDDMnemonicID = pSDKManager.GetObjectID(SDKTYPELIBLib.enumSDKAccessType.enumSdkAccessOffline, _ShowDDMnemonicVariableName);
                            if (pShowDDMnemonicID != null)
                            {
                                // Runs the menu object with the variable and the chosen value; the
                                // observer then reports the change back through the callback
                                // below.
                                pSDKManager.DDProcessing.ExecuteMenuObject(pMenuID, pShowDDMnemonicID, iShowFriendlyNames, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores notifications where old and new values are equal. A null new value counts as 0,
        /// and any value other than 1 after Convert.ToInt32 releases the button.
        /// </summary>
        private void OnShowDDMnemonicObserver_ValueCnanged(ZenbeFen.GenericUI.Framework.Observation.IObserver sender, ZenbeFen.GenericUI.Framework.Observation.CObserverValueChangedEventArgs e)
        {
            // Do nothing if the value has not changed
            if (CCommonUsed.VarEquals(e.OldValue, e.NewValue) == false)
            {
                int currStatus = _ShowDDMnemonicDisabled;
                if (e.NewValue != null)
                {
                    currStatus = Convert.ToInt32(e.NewValue);
                }

                // Prevent infinite loop
                System.Threading.Interlocked.Increment(ref _ShowDDMnemonicInternalChange);

                _tbSwitchFFMnemonic.Pushed = (currStatus == _ShowDDMnemonicEnabled);

                // Decremented right after the single assignment, so the guard is lifted once the
                // button state is synchronized.
                System.Threading.Interlocked.Decrement(ref _ShowDDMnemonicInternalChange);
            }
        }
    }
}
