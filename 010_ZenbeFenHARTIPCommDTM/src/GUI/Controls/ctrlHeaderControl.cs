/*
 * Builds the device header strip: a device picture panel docked left, a static-information panel
 * with device name and project tag, and a vendor logo panel docked right. The constructor binds
 * each child to its variable after the designer code has left the names empty. When the control
 * narrows, OnResize hides the vendor logo first and then the device picture. When the vendor
 * picture's size changes, it is re-aligned to the right edge of its panel.
 */
namespace ZenbeFen.HARTIPCommDTM.GUI.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using SDKTYPELIBLib;

  using CWGuiControls;
  using CWGuiControls.GenericControl;
  using CWStdComDTM;

	/// <summary>
	/// Summary description for ctrlHeaderControl.
	/// </summary>
public class ctrlHeaderControl : BaseControl
{
	#region Designer Inits

	BasePictureBox picDevice;
	BasePictureBox picVendor;
	BaseParameterControl ctrlDeviceName;
	BaseParameterControl ctrlDeviceTag;
	Panel pnlVendorLogo;
	Panel pnlDtmLogo;
	Panel pnlDeviceStaticInfo;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;

	#endregion

	public ctrlHeaderControl()
	{
		components = null;
		pnlDeviceStaticInfo = null;

		InitializeComponent();

		// Clicks on the header do not move focus to it.
		SetStyle( ControlStyles.Selectable, false);

		// These bindings must follow InitializeComponent, which sets every VariableName to an
		// empty string.
		picDevice.VariableName = VAR.VarDevicePicture.ToString();
		picVendor.VariableName = VAR.VarManufacturerPicture.ToString();
		ctrlDeviceName.VariableName = VAR.DeviceName.ToString();
		ctrlDeviceTag.VariableName = VAR.VarProjectTag.ToString();
	}


	/// <summary>
  /// Dispose all resources (all used variables).
	/// </summary>
	/// <param name="disposing">true == dispose managed resources.</param>
	protected override void Dispose( bool disposing )
	{
		if( disposing ) {
			if( components != null ) {
				components.Dispose();
			}
		}
		
		base.Dispose(disposing);
	}


	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support.
	/// Do not modify the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
			this.pnlDeviceStaticInfo = new System.Windows.Forms.Panel();
			this.ctrlDeviceName = new CWGuiControls.GenericControl.BaseParameterControl();
			this.pnlVendorLogo = new System.Windows.Forms.Panel();
			this.picVendor = new CWGuiControls.GenericControl.BasePictureBox();
			this.pnlDtmLogo = new System.Windows.Forms.Panel();
			this.picDevice = new CWGuiControls.GenericControl.BasePictureBox();
			this.ctrlDeviceTag = new CWGuiControls.GenericControl.BaseParameterControl();
			this.pnlDeviceStaticInfo.SuspendLayout();
			this.pnlVendorLogo.SuspendLayout();
			this.pnlDtmLogo.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlDeviceStaticInfo
			// 
			this.pnlDeviceStaticInfo.Controls.Add(this.ctrlDeviceTag);
			this.pnlDeviceStaticInfo.Controls.Add(this.ctrlDeviceName);
			this.pnlDeviceStaticInfo.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlDeviceStaticInfo.Location = new System.Drawing.Point(320, 10);
			this.pnlDeviceStaticInfo.Name = "pnlDeviceStaticInfo";
			this.pnlDeviceStaticInfo.Size = new System.Drawing.Size(280, 102);
			this.pnlDeviceStaticInfo.TabIndex = 1;
			// 
			// ctrlDeviceName
			// 
			this.ctrlDeviceName.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
			this.ctrlDeviceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ctrlDeviceName.LabelType = CWGuiControls.GenericControl.EnumBaseLabelType.ParameterLabel;
			this.ctrlDeviceName.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
			this.ctrlDeviceName.Location = new System.Drawing.Point(0, 0);
			this.ctrlDeviceName.Name = "ctrlDeviceName";
			this.ctrlDeviceName.Size = new System.Drawing.Size(280, 24);
			this.ctrlDeviceName.TabIndex = 0;
			this.ctrlDeviceName.UseValidity = true;
			this.ctrlDeviceName.VariableName = "";
			// 
			// pnlVendorLogo
			// 
			this.pnlVendorLogo.Controls.Add(this.picVendor);
			this.pnlVendorLogo.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlVendorLogo.DockPadding.Bottom = 10;
			this.pnlVendorLogo.DockPadding.Left = 10;
			this.pnlVendorLogo.DockPadding.Right = 10;
			this.pnlVendorLogo.Location = new System.Drawing.Point(768, 10);
			this.pnlVendorLogo.Name = "pnlVendorLogo";
			this.pnlVendorLogo.Size = new System.Drawing.Size(128, 102);
			this.pnlVendorLogo.TabIndex = 2;
			// 
			// picVendor
			// 
			this.picVendor.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
			this.picVendor.BackColor = System.Drawing.Color.Transparent;
			this.picVendor.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
			this.picVendor.Location = new System.Drawing.Point(80, 0);
			this.picVendor.Name = "picVendor";
			this.picVendor.Size = new System.Drawing.Size(48, 84);
			this.picVendor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picVendor.TabIndex = 5;
			this.picVendor.TabStop = false;
			this.picVendor.UseValidity = true;
			this.picVendor.VariableName = "";
			this.picVendor.SizeChanged += new System.EventHandler(this.picVendor_SizeChanged);
			// 
			// pnlDtmLogo
			// 
			this.pnlDtmLogo.Controls.Add(this.picDevice);
			this.pnlDtmLogo.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlDtmLogo.DockPadding.Bottom = 10;
			this.pnlDtmLogo.DockPadding.Left = 10;
			this.pnlDtmLogo.DockPadding.Right = 32;
			this.pnlDtmLogo.Location = new System.Drawing.Point(0, 10);
			this.pnlDtmLogo.Name = "pnlDtmLogo";
			this.pnlDtmLogo.Size = new System.Drawing.Size(320, 102);
			this.pnlDtmLogo.TabIndex = 4;
			// 
			// picDevice
			// 
			this.picDevice.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
			this.picDevice.BackColor = System.Drawing.Color.Transparent;
			this.picDevice.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
			this.picDevice.Location = new System.Drawing.Point(8, 0);
			this.picDevice.Name = "picDevice";
			this.picDevice.Size = new System.Drawing.Size(301, 66);
			this.picDevice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picDevice.TabIndex = 4;
			this.picDevice.TabStop = false;
			this.picDevice.UseValidity = true;
			this.picDevice.VariableName = "";
			// 
			// ctrlDeviceTag
			// 
			this.ctrlDeviceTag.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
			this.ctrlDeviceTag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.ctrlDeviceTag.LabelType = CWGuiControls.GenericControl.EnumBaseLabelType.ParameterLabel;
			this.ctrlDeviceTag.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
			this.ctrlDeviceTag.Location = new System.Drawing.Point(0, 24);
			this.ctrlDeviceTag.Name = "ctrlDeviceTag";
			this.ctrlDeviceTag.Size = new System.Drawing.Size(280, 24);
			this.ctrlDeviceTag.TabIndex = 1;
			this.ctrlDeviceTag.UseValidity = true;
			this.ctrlDeviceTag.VariableName = "";
			// 
			// ctrlHeaderControl
			// 
			this.Controls.Add(this.pnlVendorLogo);
			this.Controls.Add(this.pnlDeviceStaticInfo);
			this.Controls.Add(this.pnlDtmLogo);
			this.DockPadding.Top = 10;
			this.Name = "ctrlHeaderControl";
			this.Size = new System.Drawing.Size(896, 112);
			this.pnlDeviceStaticInfo.ResumeLayout(false);
			this.pnlVendorLogo.ResumeLayout(false);
			this.pnlDtmLogo.ResumeLayout(false);
			this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// Places the vendor picture at the panel width minus the picture width minus the panel's Top.
	/// With a 128-wide panel, a 48-wide picture and a Top of 10, Left becomes 70. Any exception is
	/// swallowed, so a failed placement leaves the picture where it was.
	/// </summary>
	private void picVendor_SizeChanged(object sender, System.EventArgs e)
	{
		try
		{
			picVendor.Left = pnlVendorLogo.Width - picVendor.Width - pnlVendorLogo.Top;
		}
		catch (Exception)
		{
		}
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize (e);
		// A resize can arrive before InitializeComponent has created the panels, so it is skipped
		// while they are null.
		if (pnlDtmLogo != null)
		{
			bool left = true;
			bool right = true;
			// With the designer widths of 320, 280 and 128, a width below 728 hides the vendor
			// logo, and a width below 600 also hides the device picture. The information panel is
			// never hidden.
			if (this.Width < pnlDtmLogo.Width + pnlDeviceStaticInfo.Width + pnlVendorLogo.Width)
			{
				right = false;
				if (this.Width < pnlDtmLogo.Width + pnlDeviceStaticInfo.Width)
				{
					left = false;
				}
			}
			pnlDtmLogo.Visible = left;
			pnlVendorLogo.Visible = right;
		}
	}
}
}
