#pragma warning disable 1591

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using ZenbeFen.GenericUI.Framework.SdkLayer;
using SDKTYPELIBLib;

# pragma warning restore 1591

namespace VALVABEX
{
    /// <summary>
    /// Custom Control for Diagnostic
    /// </summary>
    /// <remarks>
    /// Edit parameters -> Right click-Properties -> Control tab, Custom control -> 
    /// <br/>Assembly = "UserGuiManager"
    /// <br/>Type = "VALVABEX.CCustomDiagnosticControl"
    /// <br/>Parameters = "Configuration=diagnostic.xml|ConfigurationSchema=diagnostic_schema.xsd"
    /// </remarks>
    public partial class CCustomDiagnosticControl : CModuleControl, IMenuElement, ICustomControlLayout
    {
        /// <summary>
        /// Hashtable for init string items
        /// </summary>
        System.Collections.Hashtable _htInitStringItems = null;

        /// <summary>
        /// Init string parsed flag
        /// </summary>
        private bool _bInitStringParsed = false;

        /// <summary>
        /// EditDisplay name
        /// </summary>
        private string _strEditDisplayName = string.Empty;

        /// <summary>
        /// Handling by EditDisplay
        /// </summary>
        private int _iHandlingByEditDisplay = 0;

        /// <summary>
        /// initialize string
        /// </summary>
        private string _strInitString = "Configuration=diagnostic.xml|ConfigurationSchema=diagnostic_schema.xsd";

        /// <summary>
        /// Name of the parent menu
        /// </summary>
        private string _strParentMenuName = string.Empty;

        /// <summary>
        /// Language identifier
        /// </summary>
        private string _sLangId = "en";

        /// <summary>
        /// Maximum Width <seealso cref="LayoutInfo"/>
        /// </summary>
        private const int _ciCtrlMaxWidth = 600;

        /// <summary>
        /// Holds the <see cref="CDeviceParameterLayoutInfo">LayoutInfo</see> for the control
        /// </summary>
        private CDeviceParameterLayoutInfo _LayoutInfo = null;

        /// <summary>
        /// Child that renders the diagnostics; this control only sizes itself around it and passes
        /// on the language.
        /// </summary>
        private CDiagDisplayControl _CDiagDisplayControl;


        /// <summary>
        /// Constructor
        /// </summary>
        public CCustomDiagnosticControl()
        {
            InitializeComponent();

            _LayoutInfo = new CDeviceParameterLayoutInfo(this);

            // The child reports its content height through this event, and the host panel is told
            // of each change in InnerSizeChanged.
            _CDiagDisplayControl.OnInnerSizeChanged += new CDiagDisplayControl.InnerSizeChanged(InnerSizeChanged);
        }


        /// <summary>
        /// Inner size changed
        /// </summary>
        /// <param name="newSize"></param>
        private void InnerSizeChanged(System.Drawing.Size newSize)
        {
            //workaround to get size and position right
            if (Parent is CDeviceParametersLayoutPanel)
            {
                (Parent as CDeviceParametersLayoutPanel).AutoScrollPosition = new Point(0);
            }

            // Height follows the content, but width is always pinned to _ciCtrlMaxWidth (600), so
            // a wider child still reports 600.
            this.Height = newSize.Height;
            this.Width = _ciCtrlMaxWidth;

            // Keeps the child as wide as this control, so its Right anchor never stretches it past
            // 600.
            _CDiagDisplayControl.Width = this.Width;

            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null call.
            DeviceParameterLayoutChangedEventHandler handler = DeviceParameterLayoutChanged;
            if (handler != null)
            {
                handler(this, CDeviceParameterLayoutChangedEventArgs.Empty);
            }
            // Forces the host panel to repaint after the resize, so no stale area is left behind.
            if (this.Parent != null)
            {
                this.Parent.Invalidate();
            }
        }


        /// <summary>
        /// Event to indicate that size has changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base handler runs first so the window handle exists before the host panel is
            // asked to re-layout.
            base.OnHandleCreated(e);
            //workaround to get size and position right
            if (Parent is CDeviceParametersLayoutPanel)
            {
                (Parent as CDeviceParametersLayoutPanel).AutoScrollPosition = new Point(0);
            }
            DeviceParameterLayoutChangedEventHandler handler = DeviceParameterLayoutChanged;
            if (handler != null)
            {
                handler(this, CDeviceParameterLayoutChangedEventArgs.Empty);
            }
            // Parent is used here without a null check, so this control is expected to already sit
            // inside a parent when its handle is created.
            Parent.Invalidate();
        }


        #region ---IMenuElement interface implementations---


        #region Public Properties

        /// <summary>
        /// Handling by <see cref="VALVABEX.CEditDisplay"/>
        /// </summary>
        int IMenuElement.HandlingByEditDisplay
        {
            get { return _iHandlingByEditDisplay; }
            set { _iHandlingByEditDisplay = value; }
        }

        /// <summary>
        /// Name of the <see cref="VALVABEX.CEditDisplay"/>
        /// </summary>
        string IMenuElement.EditDisplayName
        {
            get { return _strEditDisplayName; }
            set { _strEditDisplayName = value; }
        }

        #endregion

        /// <summary>
        /// Initialize <seealso cref="CCustomDiagnosticControl"/> with <see langword="initString"/>
        /// </summary>
        /// <param name="pViewContainer">Type is IViewContainer</param>
        /// <param name="strParameterName">First element of <see langword="strInitString"/></param>
        /// <param name="strParentMenuName">Name of the parent menu</param>
        /// <param name="strInitString"><see langword="configuration"/> filename, <see langword="ConfigurationSchema"/> filename</param>
        public void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
        {
            _strInitString = strInitString;
            ((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
        }

        /// <summary>
        /// Implementation, normally only called from inherited <seealso cref="CModuleControl"/>
        /// </summary>
        /// <param name="pViewContainer">Type is IViewContainer</param>
        /// <param name="strParameterName">First element of <see langword="strInitString"/></param>
        /// <param name="strParentMenuName">Name of the parent menu</param>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
        {
            // Language must be read before the display is initialized, because _sLangId is passed
            // into the child below.
            _strParentMenuName = strParentMenuName;
            _sLangId = pViewContainer.SDKManager.DDInformation.LanguageIdentifier;

            ((IMenuElement)this).Initialize(pViewContainer, strParameterName);

            // Missing keys give null, so the defaults here match the default init string; a key
            // present with an empty value is kept as empty.
            string sConfiguration = GetInitParameter("Configuration");
            if (sConfiguration == null)
                sConfiguration = "diagnostic.xml";

            string sConfigurationSchema = GetInitParameter("ConfigurationSchema");
            if (sConfigurationSchema == null)
                sConfigurationSchema = "diagnostic_schema.xsd";

            // DataPath gets a separator appended, so the file names are resolved relative to the
            // device data folder.
            _CDiagDisplayControl.Initialize(this.ViewContainer, this.ViewContainer.SDKManager.DDInformation.DataPath + Path.DirectorySeparatorChar,
                sConfiguration, sConfigurationSchema, _sLangId);

            ((CSdkModuleBaseControl)pViewContainer).LanguageIdChanged += new SdkModuleLanguageChangedEventHandler(OnLanguageIdChanged);

        }

        #endregion ---IMenuElement interface implementations---

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="pViewContainer"></param>
        /// <param name="strParameterName"></param>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
        {
            base.Initialize(pViewContainer);
        }


        #region Implementation of ICustomControlLayout

        /// <seealso cref="ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout.DeviceParameterLayoutChanged"/>
        public event ZenbeFen.GenericUI.Framework.Controls.DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged;

        /// <seealso cref="ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout.PerformElementsLayout"/>
        public void PerformElementsLayout()
        {
        }


        /// <seealso cref="ZenbeFen.GenericUI.Framework.Controls.ICustomControlLayout.LayoutInfo"/>
        public ZenbeFen.GenericUI.Framework.Controls.CDeviceParameterLayoutInfo LayoutInfo
        {
            get
            {
                return _LayoutInfo;
            }
        }
        #endregion

        /// <summary>
        /// Return the wanted value of parameter
        /// </summary>
        /// <param name="strParameter">wanted parameter, like "Configuration"</param>
        public string GetInitParameter(string strParameter)
        {
            string strValue = null;

            // Parsing happens once, on first lookup. A new _strInitString set after that is never
            // parsed again, so Initialize must set it before any lookup.
            if (!_bInitStringParsed)
            {
                ParseInitString(_strInitString, out _htInitStringItems);
                _bInitStringParsed = true;
            }
            // Keys are stored upper-cased by ParseInitString, so lookups ignore case. For example,
            // "configuration" finds the CONFIGURATION key.
            strParameter = strParameter.ToUpper();
            // Returns null when the key is absent. Callers treat null as "use the default".
            if (_htInitStringItems.Contains(strParameter))
            {
                strValue = (string)_htInitStringItems[strParameter];
            }
            return strValue;
        }

        /// <summary>
        /// Parses the initialisation string. 
        /// </summary>
        /// <param name="strParse">Init string</param> 
        /// <param name="htInitStringItems">Out HashTable of the tags.</param>
        public void ParseInitString(string strParse, out System.Collections.Hashtable htInitStringItems)
        {
            ArrayList arItems = null;
            ParseInitString(strParse, out htInitStringItems, ref arItems);
        }

        /// <summary>
        /// Parses the initialisation string. 
        /// </summary>
        /// <param name="strParse">Init string</param> 
        /// <param name="htInitStringItems">HashTable of the tags.</param>
        /// <param name="arItems">ArrayList of tags valid for GetInitParameter</param>
        public void ParseInitString(string strParse, out System.Collections.Hashtable htInitStringItems, ref ArrayList arItems)
        {
            // Format is KEY=VALUE pairs separated by '|'; a doubled "||" inside a value becomes
            // one literal '|'. For example,
            // "Configuration=diagnostic.xml|ConfigurationSchema=diagnostic_schema.xsd" gives
            // CONFIGURATION=diagnostic.xml and CONFIGURATIONSCHEMA=diagnostic_schema.xsd.
            int iChrIndex;
            int iChrIndexStart = 0;

            htInitStringItems = null;
            htInitStringItems = new Hashtable();

            do
            {
                // The key is everything before the first '=' in the remaining text. Text without
                // '=', or starting with '=', ends parsing and the rest is ignored. An empty string
                // gives an empty table.
                int iSep = strParse.IndexOf('=');
                if (iSep > 0)
                {
                    string strParam = strParse.Substring(0, iSep);
                    string strValue;
                    bool bRepeatCont = false;
                    iChrIndexStart = iSep;

                    do
                    {
                        // The search starts at the '=' so a '|' inside the key is not taken as the
                        // end of this pair.
                        iChrIndex = strParse.IndexOf('|', iChrIndexStart);

                        // When the '|' is the last character, the Length test short-circuits
                        // before indexing, so no out-of-range read happens.
                        if ((strParse.Length >= iChrIndex + 2) && (strParse[iChrIndex + 1] == '|'))
                        {
                            // Drops the second '|' of a pair and searches on from after the kept
                            // one. For example, "A=x||y|B=1" gives A=x|y.
                            strParse = strParse.Remove(iChrIndex + 1, 1);
                            iChrIndexStart = iChrIndex + 1;
                        }
                        else
                        {
                            bRepeatCont = true;
                        }
                    } while (!bRepeatCont);

                    // No further '|' means the value runs to the end of the string and parsing
                    // ends.
                    if (iChrIndex > 0)
                    {
                        strValue = strParse.Substring(iSep + 1, iChrIndex - iSep - 1);
                        strParse = strParse.Substring(iChrIndex + 1);
                    }
                    else
                    {
                        strValue = strParse.Substring(iSep + 1);
                        strParse = string.Empty;
                    }

                    strParam = strParam.ToUpper();
                    // Hashtable.Add throws on a repeated key, so "A=1|a=2" fails because both
                    // become "A".
                    htInitStringItems.Add(strParam, strValue);

                    if (arItems != null)
                    {
                        arItems.Add(strParam);
                    }
                }
                else
                {
                    strParse = string.Empty;
                }
            } while (strParse.Length > 0);
        }

        /// <summary>
        /// Event handler to get language id changes
        /// All controls and dynamic controls has to be updated
        /// </summary>
        /// <param name="sender">acting object</param>
        /// <param name="e">Language identifier as eventargument</param>
        private void OnLanguageIdChanged(object sender, CSdkModuleLanguageChangedEventArgs e)
        {
            // Stored as well as forwarded, so the current language is kept here for later use.
            _sLangId = e.LanguageID;
            _CDiagDisplayControl.OnLanguageIdChanged(_sLangId);
        }

    }
}
