using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;
using SDKTYPELIBLib;

namespace VALVABEX
{
	/// <summary>
	/// Head line control that displays a label text, optionally bound to a variable.
	/// </summary>
	public class ctrlHeadLine : CModuleControl, IMenuElement, ICustomControlLayout
	{
        /// <summary>
        /// Init string key that names the watched variable; it is compared uppercased, so any
        /// casing in the init string matches.
        /// </summary>
        private const string _cstrInitVariableId = "variable_id";

        private string _strInitString = string.Empty;
        private Hashtable _htInitStringItems = null;
        /// <summary>
        /// Set once the init string has been parsed into the hashtable, so later lookups do not
        /// parse it again.
        /// </summary>
        private bool _bInitStringParsed = false;

        private string _strVariableId = string.Empty;

        private CObserverCollection _ObserversCache = null;
        private System.Windows.Forms.Label Label;

        private string _strParentMenuName = string.Empty;
        private int _iHandlingByEditDisplay = 0;
        private string _strEditDisplayName = string.Empty;

        // Member variables for layout process
        private DeviceParameterLayoutChangedEventHandler _DeviceParameterLayoutChanged = null;
        /// <summary>
        /// Guards against hooking the grandparent's SizeChanged more than once, since OnResize runs
        /// repeatedly.
        /// </summary>
        private bool _bHasParentParentSizeEvent = false;
        private int _iMinWidth = 0;
        private int _iMinHeight = 0;
        /// <summary>
        /// Extra pixels added to the measured text width, so the measured width does not leave the
        /// text clipped by a pixel or two.
        /// </summary>
        const int _ciMeasureStringSafetyWidth = 3;

        private CDeviceParameterLayoutInfo _LayoutInfo = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctrlHeadLine()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Created after InitializeComponent so the layout info is bound to a fully built
            // control.
            _LayoutInfo = new CDeviceParameterLayoutInfo(this);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

        #region Release

        protected override void Release(bool disposing)
        {
            if (disposing)
            {//dispose managed resources here
                // The component release happens inside this check, so it is skipped when no
                // observer cache was ever created.
                if (_ObserversCache != null)
                {
                    foreach (IObserver var in _ObserversCache)
                    {
                        // Only observers that implement IDisposable are disposed; the others are
                        // just dropped from the cache.
                        if (var is IDisposable)
                            ((IDisposable)var).Dispose();
                    }
                    _ObserversCache.Clear();
                    ReleaseComponents(components);
                }

            }
            _ObserversCache = null;

            base.Release(disposing);
        }

        #endregion


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Label
            // 
            this.Label.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Label.BackColor = System.Drawing.SystemColors.Control;
            this.Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Label.Location = new System.Drawing.Point(5, 3);
            this.Label.Name = "Label";
            this.Label.Size = new System.Drawing.Size(100, 29);
            this.Label.TabIndex = 0;
            this.Label.Text = "mylabel";
            this.Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctrlHeadLine
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.Label);
            this.Name = "ctrlHeadLine";
            this.Size = new System.Drawing.Size(110, 35);
            this.ResumeLayout(false);

        }
        #endregion

        public int HandlingByEditDisplay
        {
            get { return _iHandlingByEditDisplay; }
            set { _iHandlingByEditDisplay = value; }
        }
        public string EditDisplayName
        {
            get { return _strEditDisplayName; }
            set { _strEditDisplayName = value; }
        }

        ///<summary>
        /// Initializes this control.
        ///</summary>
        ///<param name="pViewContainer">View container that manages this menu element.</param>
        ///<param name="strParameterName">Name of the menu element.</param>
        ///<param name="strParentMenuName">Name of my parent menu.</param>
        ///<param name="strInitString">Initialization string of this control.</param>
        public void Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName, string strInitString)
        {
            // The init string must be stored before the interface Initialize runs, because that
            // call reads variable_id from it.
            _strInitString = strInitString;
            ((IMenuElement)this).Initialize(pViewContainer, strParameterName, strParentMenuName);
        }

        #region IMenuElement Members

        ///<summary>
        /// Initializes this control.
        ///</summary>
        ///<param name="pViewContainer">View container that manages this menu element.</param>
        ///<param name="strParameterName">Name of the menu element.</param>
        ///<param name="strParentMenuName">Name of my parent menu.</param>
        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName, string strParentMenuName)
        {
            _strParentMenuName = strParentMenuName;
            ((IMenuElement)this).Initialize(pViewContainer, strParameterName);
        }

        void IMenuElement.Initialize(IViewContainer pViewContainer, string strParameterName)
        {
            base.Initialize(pViewContainer);

            // A fresh cache per Initialize; observers registered before are not carried over.
            _ObserversCache = new CObserverCollection();

            _strVariableId = GetInitParameter(_cstrInitVariableId);
            // A missing variable_id key yields null, which is mapped to empty so the check below
            // treats it as unbound.
            if (_strVariableId == null) _strVariableId = string.Empty;

            // With a variable, sizing waits for the first value change; without one, the fixed
            // designer text is measured at once.
            if (_strVariableId != string.Empty)
            {
                IObserver pObserver = ViewContainer.ObserverManager.GetObserver(enumSDKAccessType.enumSDKAccessRead,
                                        _strVariableId, enumSDKStdAttributeObserver.eSDK_TEXT,
                                        new ObserverValueChangedEventHandler(OnLabelChanged));

                _ObserversCache.Add(pObserver);
            }
            else
                OnLayoutChanged();
        }

        #endregion

        #region ICustomControlLayout Members

        public event DeviceParameterLayoutChangedEventHandler DeviceParameterLayoutChanged
        {
            // Synchronized add and remove keep concurrent subscriptions from losing handlers
            // through the delegate combine.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _DeviceParameterLayoutChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _DeviceParameterLayoutChanged -= value;

            }
        }

        public void PerformElementsLayout()
        {
        }

        public CDeviceParameterLayoutInfo LayoutInfo
        {
            get
            {
                return _LayoutInfo;
            }
        }
        #endregion

        private void OnLabelChanged(IObserver sender, CObserverValueChangedEventArgs e)
        {
            // Unchanged values are ignored so the label is not reset and no extra layout event is
            // raised.
            if (!CCommonUsed.VarEquals(e.OldValue, e.NewValue))
            {
                Label.Text = e.NewValue.ToString();
                OnLayoutChanged();
            }
        }

        #region Layout Logic

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (base.DesignMode == false)
            {
                // Minimum sizes are only enforced once the control sits two levels deep, where the
                // real layout parent exists.
                if (Parent != null && Parent.Parent != null)
                {
                    // Check whether minimal sizes are needed and set width and height accordingly
                    int iWidth = Width;
                    int iHeight = Height;
                    // A minimum of 0 means none has been computed yet, so the current size is
                    // kept.
                    if (_iMinWidth > 0 && iWidth < _iMinWidth) iWidth = _iMinWidth;
                    if (_iMinHeight > 0 && iHeight < _iMinHeight) iHeight = _iMinHeight;

                    // Assigning Size raises another resize; the sizes are already clamped, so that
                    // pass leaves them unchanged.
                    Size = new Size(iWidth, iHeight);

                    if (_bHasParentParentSizeEvent == false)
                    {
                        // Because this control could be resized BEFORE it has a parent and this means that
                        // the replacement of the parent control myBase that is done in 
                        // CViewContainer is not done till this control is resized (it doesnt know about the
                        // layout request till it is resized - this first resizing is done by IViewHandling
                        // within GUI framework. An additional size event is needed when the real parent
                        // control is replaced when all the above mentioned initialization is done
                        _bHasParentParentSizeEvent = true;
                        // The grandparent is the container swapped in later, so its size changes
                        // must re-run the layout here.
                        Parent.Parent.SizeChanged += new EventHandler(ParentParentSizeChanged);
                    }
                }
                OnLayoutChanged();
            }
        }

        private void ParentParentSizeChanged(object sender, EventArgs e)
        {
            // Call this to perform the layout process with the new available space
            if (IsDisposed == false)
            {
                if (Disposing == false)
                {
                    if (Released == false)
                    {
                        // A null EventArgs is passed; the base OnResize must tolerate it, since
                        // this handler only forwards the size change.
                        OnResize(null);
                    }
                }
            }
        }

        private void OnLayoutChanged()
        {
            //normally minimal size is message width -------------------------------------
            if (IsDisposed == false)
            {
                if (Disposing == false)
                {
                    if (Label != null)
                    {
                        Size sizeMeasureMessage;
                        using (Graphics oGraphics = Label.CreateGraphics())
                        {
                            // An empty text is measured as one space so the minimum height never
                            // drops to zero.
                            SizeF sizefMeasureMessage = oGraphics.MeasureString(((Label.Text == string.Empty) ? " " : Label.Text), Label.Font);
                            sizeMeasureMessage = Size.Ceiling(sizefMeasureMessage);
                        }

                        // Calculate the needed minimal width
                        _iMinWidth = sizeMeasureMessage.Width + this.Width - Label.Width + _ciMeasureStringSafetyWidth;
                        // The same border rule applies to height: text of 18 px with control 35
                        // and label 29 gives 18 + 6 = 24.
                        _iMinHeight = sizeMeasureMessage.Height + this.Height - Label.Height;

                        // If the actual width is too small correct it to the needed minimal width
                        if (this.Width < _iMinWidth) this.Width = _iMinWidth;
                        if (this.Height< _iMinHeight) this.Height = _iMinHeight;
                    }
                }
            }


            //-----------
            if (_DeviceParameterLayoutChanged != null)
            {
                // Subscribers are notified even when the control is disposed and no measuring took
                // place.
                _DeviceParameterLayoutChanged(this, CDeviceParameterLayoutChangedEventArgs.Empty);
            }
        }

        #endregion //Layout Logic

        #region Parsing Init String Functions

        /// <summary>
        /// Returns the value of the desired init string parameter.
        /// </summary>
        /// <param name="strParameter">Initialization parameter name (case INsensitive)</param>
        /// <returns>Value of the init parameter or null if parameter was not found</returns>
        private string GetInitParameter(string strParameter)
        {
            string strReturnValue = null;

            if (_bInitStringParsed == false)
            {
                // Parse initialization string once
                ParseInitString(_strInitString, out _htInitStringItems);

                _bInitStringParsed = true;
            }

            // Keys are stored uppercased by the parser, so the lookup name is uppercased to match.
            strParameter = strParameter.ToUpper();
            // Both parse overloads always assign the hashtable, so it is never null at this point.
            if (_htInitStringItems.Contains(strParameter))
            {
                strReturnValue = (string)_htInitStringItems[strParameter];
            }

            return strReturnValue;
        }

        /// <summary>
        /// Parses an init string and separates the init parameter names and the
        /// assigned values.
        /// </summary>
        /// <param name="strParse">
        /// The init string to parse. The init string has always the following structure:
        /// param_name_1=param_value_1|param_name_2=param_value_2|...
        /// </param>
        /// <param name="htInitStringItems">
        /// Hashtable that receives the parsed init parameters and the assigned values.
        /// All parameter names are uppercase.
        /// </param>
        private void ParseInitString(string strParse, out Hashtable htInitStringItems)
        {
            ArrayList arItems = null;
            ParseInitString(strParse, out htInitStringItems, ref arItems);
        }

        /// <summary>
        /// Parses an init string and separates the init parameter names and the
        /// assigned values. Additionally returns an array list with all init parameter
        /// names that are part of the init string (the hashtable does not necessarily keep
        /// the init string order).
        /// </summary>
        /// <param name="strParse">
        /// The init string to parse. The init string has always the following structure:
        /// param_name_1=param_value_1|param_name_2=param_value_2|...
        /// </param>
        /// <param name="htInitStringItems">
        /// Hashtable that receives the parsed init parameters and the assigned values.
        /// All parameter names are uppercase.
        /// </param>
        /// <param name="arItems">
        /// ArrayList that receives all init parameter names (strings). All parameter names
        /// are uppercase.
        /// </param>
        private void ParseInitString(string strParse, out Hashtable htInitStringItems, ref ArrayList arItems)
        {
            htInitStringItems = null;
            htInitStringItems = new Hashtable();
            do
            {
                int iSeparatorPos;
                int iNextSeparatorPos;

                // Find name separator '='
                int iNameSeparatorPos = strParse.IndexOf('=');
                // A leading '=' (position 0) or no '=' at all ends parsing; the rest of the string
                // is dropped.
                if (iNameSeparatorPos > 0)
                {
                    // Found name separator - get init parameter name
                    string strName = strParse.Substring(0, iNameSeparatorPos);
                    string strValue;
                    bool bEndOfValueConditionReached = false;

                    iNextSeparatorPos = iNameSeparatorPos;
                    do
                    {
                        // Find value separator '|'
                        iSeparatorPos = strParse.IndexOf('|', iNextSeparatorPos);

                        // Check whether the value separator is an escaped '||' sequence
                        if ((strParse.Length >= iSeparatorPos + 2) &&
                            (strParse[iSeparatorPos + 1] == '|'))
                        {
                            // It is: remove the second '|' character
                            strParse = strParse.Remove(iSeparatorPos + 1, 1);

                            // Look for the next '|'  character
                            iNextSeparatorPos = iSeparatorPos + 1;
                        }
                        else
                        {//its end of value condition 
                            // This is also reached when no '|' is left (IndexOf returns -1), which
                            // the check below treats as the last value.
                            bEndOfValueConditionReached = true;
                        }
                        //do find the   end of value 
                    } while (!bEndOfValueConditionReached);

                    // Check whether a value separator has been found
                    if (iSeparatorPos > 0)
                    {
                        // Found value separator                
                        // Parse the value from the current position up to the value separator
                        strValue = strParse.Substring(iNameSeparatorPos + 1, iSeparatorPos - iNameSeparatorPos - 1);

                        // Remove parsed init string item from the init string
                        strParse = strParse.Substring(iSeparatorPos + 1);
                    }
                    else
                    {
                        // No value separator left
                        // Parse the value from the current position till the string end
                        strValue = strParse.Substring(iNameSeparatorPos + 1);

                        // Completely parsed
                        strParse = string.Empty;
                    }

                    // Insert parsed values into hashtable and list
                    strName = strName.ToUpper();
                    // Hashtable.Add throws on a duplicate name, so a parameter named twice, in any
                    // casing, fails initialization.
                    htInitStringItems.Add(strName, strValue);

                    // The order list is filled only when a caller passes a non-null list; the
                    // short overload passes null.
                    if (arItems != null)
                    {
                        arItems.Add(strName);
                    }
                }
                else
                {
                    // No name separator found - parsing is complete
                    strParse = string.Empty;
                }

            } while (strParse.Length > 0);
        }

        #endregion

    }

    /// <summary>
    /// COM interoperability utility which enables register-free COM
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.RunInstallerAttribute(true)]
    public class CInstallHelper : System.Configuration.Install.Installer
    {
        public CInstallHelper()
        {
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            // Always call this first or else the assembly will not be marked 
            // as installed.
            base.Install(stateSaver);

            System.Runtime.InteropServices.RegistrationServices regSrv = new System.Runtime.InteropServices.RegistrationServices();

            //- RegisterAssembly
            if (!regSrv.RegisterAssembly(
                GetType().Assembly,
                System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase))
            {
                throw new System.Configuration.Install.InstallException("Failed To Register for COM");
            }
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            // Always call this first or else the assembly will not be marked 
            // as uninstalled.
            base.Uninstall(savedState);

            System.Runtime.InteropServices.RegistrationServices regSrv = new System.Runtime.InteropServices.RegistrationServices();

            if (!regSrv.UnregisterAssembly(GetType().Assembly))
            {
                throw new System.Configuration.Install.InstallException("Failed To Unregister for COM");
            }
        }
    }
    
    
    internal class LocalDefinitions
    {
        internal const string _cstrIniFileName = "LBFBIOModuleconfig.ini";
    }

   
}
