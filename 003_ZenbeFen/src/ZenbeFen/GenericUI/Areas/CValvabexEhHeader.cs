/*
 * A Windows Forms header control that shows two columns of read-only device parameters between two
 * optional logo images. The constructor builds the child panels, applies the logos, background
 * colour and visibility from the navigator configuration, and then sizes itself. Initialize later
 * fills the two parameter panels with variables, chosen by SDK access type. The header's height
 * follows the taller of the visible parameter content and the padded logo heights. When widths
 * change, logos that no longer fit are hidden, and the DTM logo claims space before the vendor
 * logo.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

using SDKTYPELIBLib;
using BrinoLin.Infrastructure.Logging;

using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Configuration;
#endregion

namespace ZenbeFen.GenericUI.Areas
{
	/// <summary>
	/// Header area showing device information and logos.
	/// </summary>
	public class CValvabexEhHeader : CModuleControl, IHeader
	{
        private const string _cstrVarNameTag = "__DDC__TAG";
        private const int _ciDynamicVariablesMaxCount = 4;
        private const int _ciOfflineFunctionID = 4;

        /// <summary>
        /// Variable identifiers passed to each header parameter's Initialize. The diagnostic-status
        /// identifier also selects a dedicated control type in AddDynamicDeviceInfo.
        /// </summary>
        private const string _cstr_var_device_name = "var_device_name";
        private const string _cstr_long_tag = "var_long_tag";
        private const string _cstr_var_diagnostic_status = "var_diagnostic_status";
        private const string _cstr_device_revision_level = "var_device_revision_level";
        private const string _cstr_descriptor = "var_descriptor";
        private const string _cstr_timestamp_of_status = "var_timestamp_of_status";

        private Panel _pnlVendorLogo;
        private PictureBox _pbVendorLogo;
        private Panel _pnlFreeSpace;
        private Panel _pnlDtmLogo;
        private PictureBox _pbDtmLogo;

		/// <summary>
		/// Last height computed by CalculateHeaderHeight; it is also written to this.Height
		/// whenever the two differ.
		/// </summary>
		private int _iInternalHeaderHeight = 0;
        /// <summary>
        /// Set true only when ApplyConfigurationData actually loaded a bitmap. Both
        /// CalculateHeaderHeight and OnHeader_SizeChanged read these flags, so a logo that failed
        /// to load never takes height or width.
        /// </summary>
        private bool _bDtmLogoAvailable = false;
        private bool _bVendorLogoAvailable = false;

		///<summary>
		/// Required designer variable.
		///</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Left-docked parameter columns; Initialize fills them.
        /// </summary>
        private CDeviceParametersLayoutPanel _pnlDeviceStaticInfo = null;
        private CDeviceParametersLayoutPanel _pnlDeviceDynamicInfo = null;

        #region Windows Form Designer generated code

        public CValvabexEhHeader()
		{
            // Logging is set up before InitializeComponent and ApplyConfigurationData, both of
            // which can reach Log.Error.
            Log.Initialize();

            // This call is required by the Windows.Form Designer.
            InitializeComponent();

            // The header itself cannot receive focus.
            SetStyle(ControlStyles.Selectable, false);


            _pnlDeviceStaticInfo.MaximumWidth = -1;
            _pnlDeviceDynamicInfo.MaximumWidth = -1;

            // Only the dynamic panel's visible-height change is subscribed. The static panel's
            // height is picked up only when CalculateHeaderHeight runs for another reason.
            _pnlDeviceDynamicInfo.VisibleParametersHeightChanged += new EventHandler(OnDeviceDynamicInfoPanel_VisibleParametersHeightChanged);

            // Configuration must come first, because the height calculation depends on the
            // logo-availability flags it sets.
            ApplyConfigurationData();
            CalculateHeaderHeight();
		}

		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are disposed only on explicit disposal, not from the finalizer
			// path.
			if (disposing) 
			{
				if (null != components)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		///<summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
            this._pnlDeviceStaticInfo = new ZenbeFen.GenericUI.Framework.Controls.CDeviceParametersLayoutPanel();
            this._pnlDeviceDynamicInfo = new ZenbeFen.GenericUI.Framework.Controls.CDeviceParametersLayoutPanel();
            this._pnlVendorLogo = new System.Windows.Forms.Panel();
            this._pbVendorLogo = new System.Windows.Forms.PictureBox();
            this._pnlFreeSpace = new System.Windows.Forms.Panel();
            this._pnlDtmLogo = new System.Windows.Forms.Panel();
            this._pbDtmLogo = new System.Windows.Forms.PictureBox();
            this._pnlVendorLogo.SuspendLayout();
            this._pnlDtmLogo.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pnlDeviceStaticInfo
            // 
            this._pnlDeviceStaticInfo.AutoScroll = false;
            this._pnlDeviceStaticInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this._pnlDeviceStaticInfo.Location = new System.Drawing.Point(128, 10);
            this._pnlDeviceStaticInfo.Name = "_pnlDeviceStaticInfo";
            this._pnlDeviceStaticInfo.Size = new System.Drawing.Size(200, 110);
            this._pnlDeviceStaticInfo.TabIndex = 1;
            this._pnlDeviceStaticInfo.SizeChanged += new System.EventHandler(this.OnHeader_SizeChanged);
            // 
            // _pnlDeviceDynamicInfo
            // 
            this._pnlDeviceDynamicInfo.AutoScroll = false;
            this._pnlDeviceDynamicInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this._pnlDeviceDynamicInfo.Location = new System.Drawing.Point(360, 10);
            this._pnlDeviceDynamicInfo.Name = "_pnlDeviceDynamicInfo";
            this._pnlDeviceDynamicInfo.Size = new System.Drawing.Size(200, 110);
            this._pnlDeviceDynamicInfo.TabIndex = 0;
            this._pnlDeviceDynamicInfo.SizeChanged += new System.EventHandler(this.OnHeader_SizeChanged);
            // 
            // _pnlVendorLogo
            // 
            this._pnlVendorLogo.Controls.Add(this._pbVendorLogo);
            this._pnlVendorLogo.Dock = System.Windows.Forms.DockStyle.Right;
            this._pnlVendorLogo.DockPadding.Bottom = 10;
            this._pnlVendorLogo.DockPadding.Left = 10;
            this._pnlVendorLogo.DockPadding.Right = 10;
            this._pnlVendorLogo.Location = new System.Drawing.Point(768, 10);
            this._pnlVendorLogo.Name = "_pnlVendorLogo";
            this._pnlVendorLogo.Size = new System.Drawing.Size(128, 110);
            this._pnlVendorLogo.TabIndex = 2;
            this._pnlVendorLogo.SizeChanged += new System.EventHandler(this.OnHeader_SizeChanged);
            // 
            // _pbVendorLogo
            // 
            this._pbVendorLogo.Dock = System.Windows.Forms.DockStyle.Top;
            this._pbVendorLogo.Location = new System.Drawing.Point(10, 0);
            this._pbVendorLogo.Name = "_pbVendorLogo";
            this._pbVendorLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._pbVendorLogo.TabIndex = 0;
            this._pbVendorLogo.TabStop = false;
            this._pbVendorLogo.SizeChanged += new System.EventHandler(this.OnVendorLogo_SizeChanged);
            // 
            // _pnlFreeSpace
            // 
            this._pnlFreeSpace.Dock = System.Windows.Forms.DockStyle.Left;
            this._pnlFreeSpace.Location = new System.Drawing.Point(328, 10);
            this._pnlFreeSpace.Name = "_pnlFreeSpace";
            this._pnlFreeSpace.Size = new System.Drawing.Size(32, 110);
            this._pnlFreeSpace.TabIndex = 3;
            // 
            // _pnlDtmLogo
            // 
            this._pnlDtmLogo.Controls.Add(this._pbDtmLogo);
            this._pnlDtmLogo.Dock = System.Windows.Forms.DockStyle.Left;
            this._pnlDtmLogo.DockPadding.Bottom = 10;
            this._pnlDtmLogo.DockPadding.Left = 10;
            this._pnlDtmLogo.DockPadding.Right = 32;
            this._pnlDtmLogo.Location = new System.Drawing.Point(0, 10);
            this._pnlDtmLogo.Name = "_pnlDtmLogo";
            this._pnlDtmLogo.Size = new System.Drawing.Size(128, 110);
            this._pnlDtmLogo.TabIndex = 4;
            this._pnlDtmLogo.SizeChanged += new System.EventHandler(this.OnHeader_SizeChanged);
            // 
            // _pbDtmLogo
            // 
            this._pbDtmLogo.Dock = System.Windows.Forms.DockStyle.Top;
            this._pbDtmLogo.Location = new System.Drawing.Point(10, 0);
            this._pbDtmLogo.Name = "_pbDtmLogo";
            this._pbDtmLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._pbDtmLogo.TabIndex = 0;
            this._pbDtmLogo.TabStop = false;
            this._pbDtmLogo.SizeChanged += new System.EventHandler(this.OnDtmLogo_SizeChanged);
            // 
            // CHeader
            // 
            this.Controls.Add(this._pnlDeviceDynamicInfo);
            this.Controls.Add(this._pnlFreeSpace);
            this.Controls.Add(this._pnlVendorLogo);
            this.Controls.Add(this._pnlDeviceStaticInfo);
            this.Controls.Add(this._pnlDtmLogo);
            this.DockPadding.Top = 10;
            this.Name = "CHeader";
            this.Size = new System.Drawing.Size(896, 120);
            this.SizeChanged += new System.EventHandler(this.OnHeader_SizeChanged);
            this._pnlVendorLogo.ResumeLayout(false);
            this._pnlDtmLogo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		#endregion

        #region Configuration
        /// <summary>
        /// Does nothing when CConfiguration.Navigator is null, so both availability flags keep
        /// their false initial values.
        /// </summary>
        private void ApplyConfigurationData()
        {
            if (null != CConfiguration.Navigator)
            {
                // Layout is suspended while several visual properties change; the finally block
                // resumes it even if a configuration read throws.
                SuspendLayout();
                try
                {
                    // The flag is reset before the attempt. A missing file, a non-string setting
                    // or a failed load all leave the panel hidden.
                    _bDtmLogoAvailable = false;
                    if (CConfiguration.Navigator._Header.DTMLogo.IsDefined)
                    {
                        // Without a configured transparent colour, Color.Empty is passed and
                        // ShowLogo skips MakeTransparent.
                        bool bMakeTransparent = CConfiguration.Navigator._Header.DTMLogoTranstarentColor.IsDefined;
                        Color clrTransparentColor = Color.Empty;
                        if (bMakeTransparent)
                            clrTransparentColor = CConfiguration.Navigator._Header.DTMLogoTranstarentColor.Value.Value;

                        // The logo setting must hold a string path; any other type is logged and
                        // the logo stays unavailable.
                        if (CConfiguration.Navigator._Header.DTMLogo.Value.TypeCode == TypeCode.String)
                            _bDtmLogoAvailable = ShowLogo(_pbDtmLogo, (string)CConfiguration.Navigator._Header.DTMLogo.Value.Value, clrTransparentColor, bMakeTransparent);
                        else
                            Log.Error(this, "ApplyConfigurationData", new Exception("The 'Header.DTMLogo' configuration item must be of String type."));
                    }
                    _pnlDtmLogo.Visible = _bDtmLogoAvailable;

                    _bVendorLogoAvailable = false;
                    if (CConfiguration.Navigator._Header.ManufacturerLogo.IsDefined)
                    {
                        bool bMakeTransparent = CConfiguration.Navigator._Header.ManufacturerLogoTransparentColor.IsDefined;
                        Color clrTransparentColor = Color.Empty;
                        if (bMakeTransparent)
                            clrTransparentColor = CConfiguration.Navigator._Header.ManufacturerLogoTransparentColor.Value.Value;

                        if (CConfiguration.Navigator._Header.ManufacturerLogo.Value.TypeCode == TypeCode.String)
                            _bVendorLogoAvailable = ShowLogo(_pbVendorLogo, (string)CConfiguration.Navigator._Header.ManufacturerLogo.Value.Value, clrTransparentColor, bMakeTransparent);
                        else
                            Log.Error(this, "ApplyConfigurationData", new Exception("The 'Header.ManufacturerLogo' configuration item must be of String type."));
                    }
                    _pnlVendorLogo.Visible = _bVendorLogoAvailable;

                    // Background colour is applied without a type check, unlike the Visible
                    // setting below.
                    if (CConfiguration.Navigator._Header.BackColor.IsDefined)
                        this.BackColor = CConfiguration.Navigator._Header.BackColor.Value.Value;

                    if (CConfiguration.Navigator._Header.Visible.IsDefined)
                    {
                        if (CConfiguration.Navigator._Header.Visible.Value.TypeCode == TypeCode.Boolean)
                            this.Visible = (bool)CConfiguration.Navigator._Header.Visible.Value.Value;
                        else
                            Log.Error(this, "ApplyConfigurationData", new Exception("The 'Header.Visible' configuration item must be of Boolean type."));
                    }
                }
                catch (Exception e)
                {
                    // Settings applied before the exception stay in effect; the rest are skipped.
                    Log.Error(this, "ApplyConfigurationData", e);
                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Returns true only when a bitmap was loaded. Transparency is applied only when the flag
        /// is set and the colour is not Empty. Assigning the image to an AutoSize picture box
        /// resizes it, which fires the logo SizeChanged handlers and recalculates panel width and
        /// header height.
        /// </summary>
        private bool ShowLogo(PictureBox pbLogo, string strLogoFilePath, Color clrTranparentColor, bool bMakeTransparent)
        {
            bool res = false;
            Bitmap bitmap = GetBitmapFromFile(strLogoFilePath);
            if(null != bitmap)
            {
                // make the bitmap's color transparent
                if(bMakeTransparent && clrTranparentColor != Color.Empty)
                {
                    bitmap.MakeTransparent(clrTranparentColor);
                }

                // set the picture box to the above bitmap
                pbLogo.Image = bitmap;
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Resolves the path in two steps. First it is tried as given, so a relative path resolves
        /// against the current directory. Otherwise the UI configuration path is prepended. A
        /// rooted path keeps only its file name, e.g. C:\x\logo.bmp becomes
        /// &lt;UIConfigurationPath&gt;\logo.bmp, and a relative img\logo.bmp becomes
        /// &lt;UIConfigurationPath&gt;\img\logo.bmp. Returns null if the file is still missing or
        /// loading fails, and logs the failure.
        /// </summary>
        private Bitmap GetBitmapFromFile(string strFileName)
        {
            try
            {
                if (System.IO.File.Exists(strFileName) == false)
                {
                    // When only the file name is defined, then try to add the default path.
                    if (Path.IsPathRooted(strFileName))
                        strFileName = Path.Combine(CConfiguration.UIConfigurationPath, Path.GetFileName(strFileName));
                    else  // When a relative file name is specified, then add the default path before the path.
                        strFileName = Path.Combine(CConfiguration.UIConfigurationPath, strFileName);
                }

                // The second existence check covers the rewritten path; a missing file returns
                // null without logging.
                if (System.IO.File.Exists(strFileName) == true)
                    return new System.Drawing.Bitmap(strFileName);
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format("Unable to load image file ({0}). ",strFileName), ex);
            }
            return null;
        }

        #endregion

		#region Initialization
		/// <summary>
		/// With read access, each column gets three variables, adding diagnostic status and status
		/// timestamp; any other access type gets two per column. The height is recalculated
		/// afterwards because the panels' content has changed.
		/// </summary>
		public override void Initialize(IViewContainer pViewContainer)
		{
			base.Initialize(pViewContainer);
            string[] variables;
            if (this.SdkAccessType == enumSDKAccessType.enumSDKAccessRead)
            {
                variables = new string[]
					{
						_cstr_var_device_name,
                        _cstr_long_tag,
                        _cstr_var_diagnostic_status
					};
                AddDynamicDeviceInfo(variables, _pnlDeviceStaticInfo);

                variables = new string[]
					{
						_cstr_device_revision_level,
						_cstr_descriptor,
                        _cstr_timestamp_of_status
					};
                AddDynamicDeviceInfo(variables, _pnlDeviceDynamicInfo);
            }
            else // Intrusive
            {
                variables = new string[]
					{
						_cstr_var_device_name,
						_cstr_long_tag
					};
                AddDynamicDeviceInfo(variables, _pnlDeviceStaticInfo);

                variables = new string[]
					{
						_cstr_device_revision_level,
						_cstr_descriptor
					};
                AddDynamicDeviceInfo(variables, _pnlDeviceDynamicInfo);
            }
            CalculateHeaderHeight();
		}

        /// <summary>
        /// Releases the designer components before the base class release runs.
        /// </summary>
        protected override void Release(bool disposing)
        {
            Log.Debug(this, "+OnRelease");

            ReleaseComponents(components);
            
            Log.Debug(this, "-OnRelease");

            base.Release(disposing);
        }
		#endregion

        /// <summary>
        /// Appends one parameter control per identifier; the panel is never cleared, so a second
        /// call adds a further set. All controls share one configuration object. A factory result
        /// that is not a CDeviceParameter is skipped silently.
        /// </summary>
        private void AddDynamicDeviceInfo(string[] astrVariableId, CDeviceParametersLayoutPanel panel)
        {
            CDeviceParameterConfiguration configuration = new CDeviceParameterConfiguration(CDeviceParameterConfiguration.GetHeaderMenuElementParameterConfiguration());
            configuration.MaximumWidth = -1;
            // Both layout mechanisms stay suspended until every control is added, so the panel
            // lays out once.
            panel.SuspendLayout();
            panel.SuspendDeviceParametersLayout();
            CDeviceParameter dp;
            foreach (string strVariableId in astrVariableId)
            {
                dp = null;
                // Diagnostic status uses its own factory method; every other identifier gets a
                // generic header parameter.
                if (strVariableId == _cstr_var_diagnostic_status)
                {
                    dp = CControlFactory.CreateHeaderMenuElementDiagnosticStatus() as CDeviceParameter;
                }
                else
                {
                    dp = CControlFactory.CreateHeaderMenuElementParameter() as CDeviceParameter;
                }

                if (null != dp)
                {
                    dp.ApplyConfiguration(configuration);
                    ((IMenuElement)dp).Initialize(this.ViewContainer, strVariableId);
                    // Controls are browse-only and added hidden.
                    dp.Mode = EnumDeviceParameterMode.BrowseOnly;
                    dp.Visible = false;
                    panel.Controls.Add(dp);
                }
            }
            panel.ResumeDeviceParametersLayout();
            panel.ResumeLayout(false);
        }

        /// <summary>
        /// Height is the header's dock padding plus the tallest of the two columns' visible
        /// parameter heights and the padded logo heights. Example: header padding 10+0, static 60,
        /// dynamic 80, vendor logo 50 plus panel padding 0+10 = 60, DTM logo unavailable = 0,
        /// giving 10+max(80,60) = 90.
        /// </summary>
        private void CalculateHeaderHeight()
        {
            // The height of each logo image. Zero if the logo is not visible.
            int iVendorLogoHeight = _bVendorLogoAvailable == false ? 
                                    0 : _pbVendorLogo.Height + _pnlVendorLogo.DockPadding.Top + _pnlVendorLogo.DockPadding.Bottom;
            int iDtmLogoHeight = _bDtmLogoAvailable == false ?
                                    0 : _pbDtmLogo.Height + _pnlDtmLogo.DockPadding.Top + _pnlDtmLogo.DockPadding.Bottom;

            _iInternalHeaderHeight =
                this.DockPadding.Top + this.DockPadding.Bottom +
                Math.Max(Math.Max(_pnlDeviceStaticInfo.VisibleParametersHeight, _pnlDeviceDynamicInfo.VisibleParametersHeight),
                         Math.Max(iVendorLogoHeight, iDtmLogoHeight));

            // Height is assigned only when it changes, because setting it raises SizeChanged and
            // runs OnHeader_SizeChanged.
            if (this.Height != _iInternalHeaderHeight)
            {
                this.Height = _iInternalHeaderHeight;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Fits the panel to the image plus side padding, e.g. 10+100+10 = 120. The width change
        /// raises the panel's SizeChanged, which rechecks which logos fit.
        /// </summary>
        private void OnVendorLogo_SizeChanged(object sender, EventArgs e)
        {
            _pnlVendorLogo.Width = _pnlVendorLogo.DockPadding.Left +
                                    _pbVendorLogo.Width +
                                    _pnlVendorLogo.DockPadding.Right;
            CalculateHeaderHeight();
        }

        private void OnDtmLogo_SizeChanged(object sender, EventArgs e)
        {
            // The right padding here is 32, so a 100-pixel image gives 10+100+32 = 142.
            _pnlDtmLogo.Width = _pnlDtmLogo.DockPadding.Left +
                                _pbDtmLogo.Width +
                                _pnlDtmLogo.DockPadding.Right;
            CalculateHeaderHeight();
        }

        /// <summary>
        /// Attached to the header and to the static, dynamic and logo panels, so any of them
        /// resizing rechecks the fit. Example: client width 896 minus 200+200+32 leaves 464. The
        /// DTM panel of 128 leaves 336, so it is shown, and the vendor panel leaves 208, so it is
        /// shown too. At width 500, 68 remains and the DTM panel drives it to -60. Because the
        /// vendor width is then subtracted from the negative remainder, the vendor logo shows only
        /// if both logos fit.
        /// </summary>
        private void OnHeader_SizeChanged(object sender, EventArgs e)
        {
            // calculate how many free pixels (from the main panel) remain after the static and dynamic info
            int iRemainingSpace = ClientSize.Width - _pnlDeviceStaticInfo.Width - _pnlDeviceDynamicInfo.Width - _pnlFreeSpace.Width;

            bool bShowDtmLogo = false;
            if (_bDtmLogoAvailable)
            {
                iRemainingSpace -= _pnlDtmLogo.Width;
                bShowDtmLogo = iRemainingSpace >= 0;
            }

            bool bShowVendorLogo = false;
            if (_bVendorLogoAvailable)
            {
                iRemainingSpace -= _pnlVendorLogo.Width;
                bShowVendorLogo = iRemainingSpace >= 0;
            }

            // set the visibility of the logos based on the free space left for the main panel
            SuspendLayout();
            try
            {
                // Visibility is assigned only when it changes, avoiding extra layout passes; an
                // unavailable logo is always set hidden.
                if (_pnlVendorLogo.Visible != bShowVendorLogo)
                {
                    _pnlVendorLogo.Visible = bShowVendorLogo;
                }

                if (_pnlDtmLogo.Visible != bShowDtmLogo)
                {
                    _pnlDtmLogo.Visible = bShowDtmLogo;
                }

            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Keeps the header height in step as dynamic parameters become visible or hidden.
        /// </summary>
        private void OnDeviceDynamicInfoPanel_VisibleParametersHeightChanged(object sender, EventArgs e)
        {
            CalculateHeaderHeight();
        }

        #endregion
	}
}
