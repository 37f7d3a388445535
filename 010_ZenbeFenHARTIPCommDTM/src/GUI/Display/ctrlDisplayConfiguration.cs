/*
 * Shows a configuration page for three variables: project tag, socket timeout and retries. Each
 * variable has a label, an editor and a state indicator. The designer code gives every control a
 * placeholder variable name. The constructor then rebinds each control to its real variable and
 * links each state indicator to its editor with AddChangeBaseObject. The retries list uses a
 * nested combo box that commits the value on Enter and reverts it on Escape.
 */
namespace ZenbeFen.HARTIPCommDTM.GUI.Display
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	using SDKTYPELIBLib;

	using CWGuiControls;
	using CWGuiControls.GenericControl;


	/// <summary>
	/// Summary description for ctrlDisplayConfiguration.
	/// </summary>
	[ComVisible(false)]
	public class ctrlDisplayConfiguration : BaseDisplayControl
	{
		#region Designer Inits

		private BaseLabel lblSocketTimeoutUnit;
    private BaseTextBox txtSocketTimeout;
    private BaseLabel lblSocketTimeout;
    private BaseTextBox txtProjectTag;
    private BaseStateInfo stateProjectTag;
    private BaseStateInfo stateSocketTimeout;
		private BaseStateInfo stateRetries;
		private ConfigurationComboBox cmbRetries;
		private BaseLabel lblRetries;
		private BaseLabel lblProjectTag;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion


		/// <summary>
		/// The base receives the configuration menu name and false.
		/// </summary>
		public ctrlDisplayConfiguration() : base(VAR.MenuConfiguration.ToString(), false)
    {
			InitializeComponent();

			// Init GUI-Controls
			lblProjectTag.VariableName             = VAR.VarProjectTag.ToString();
			lblProjectTag.Supplement               = ":";

			txtProjectTag.VariableName             = VAR.VarProjectTag.ToString();
			// The editor hides its own to-be-written state; the state indicator linked to it below
			// covers this editor.
			txtProjectTag.ShowToBeWrittenState     = false;

			stateProjectTag.VariableName           = VAR.VarProjectTag.ToString();
			stateProjectTag.AddChangeBaseObject(txtProjectTag);


			lblSocketTimeout.VariableName        = VAR.VarSocketTimeout.ToString();
			lblSocketTimeout.Supplement          = ":";  

			txtSocketTimeout.VariableName        = VAR.VarSocketTimeout.ToString();
			// Together with the designer MaxLength of 6, the timeout accepts at most six digits,
			// so signs, separators and values above 999999 cannot be typed.
			txtSocketTimeout.ValidCharacters     = "0123456789";
			txtSocketTimeout.ShowToBeWrittenState= false;

			lblSocketTimeoutUnit.VariableName    = VAR.VarSocketTimeout.ToString();
			// The unit label is bound to the timeout variable like its neighbour, but it uses the
			// description label type instead of the parameter label type.
			lblSocketTimeoutUnit.LabelType          = EnumBaseLabelType.DescriptionLabel;


			stateSocketTimeout.VariableName      = VAR.VarSocketTimeout.ToString();
			stateSocketTimeout.AddChangeBaseObject(txtSocketTimeout);

			lblRetries.VariableName              = VAR.VarRetries.ToString();
			lblRetries.Supplement                = ":";

			cmbRetries.VariableName              = VAR.VarRetries.ToString();
			cmbRetries.ShowToBeWrittenState      = false;

			stateRetries.VariableName            = VAR.VarRetries.ToString();
			stateRetries.AddChangeBaseObject(cmbRetries);

		}

		/// <summary>
		/// Dispose all resources (all used variables).
		/// </summary>
		/// <param name="disposing">true == dispose managed resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// Do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.lblSocketTimeoutUnit = new CWGuiControls.GenericControl.BaseLabel();
      this.txtSocketTimeout = new CWGuiControls.GenericControl.BaseTextBox();
      this.lblSocketTimeout = new CWGuiControls.GenericControl.BaseLabel();
      this.txtProjectTag = new CWGuiControls.GenericControl.BaseTextBox();
      this.lblProjectTag = new CWGuiControls.GenericControl.BaseLabel();
      this.stateProjectTag = new CWGuiControls.GenericControl.BaseStateInfo();
      this.stateSocketTimeout = new CWGuiControls.GenericControl.BaseStateInfo();
      this.stateRetries = new CWGuiControls.GenericControl.BaseStateInfo();
      this.cmbRetries = new ZenbeFen.HARTIPCommDTM.GUI.Display.ctrlDisplayConfiguration.ConfigurationComboBox();
      this.lblRetries = new CWGuiControls.GenericControl.BaseLabel();
      this.SuspendLayout();
      // 
      // lblSocketTimeoutUnit
      // 
      this.lblSocketTimeoutUnit.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.lblSocketTimeoutUnit.LabelType = CWGuiControls.GenericControl.EnumBaseLabelType.ParameterLabel;
      this.lblSocketTimeoutUnit.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.lblSocketTimeoutUnit.Location = new System.Drawing.Point(336, 36);
      this.lblSocketTimeoutUnit.Name = "lblSocketTimeoutUnit";
      this.lblSocketTimeoutUnit.Size = new System.Drawing.Size(40, 16);
      this.lblSocketTimeoutUnit.Supplement = "";
      this.lblSocketTimeoutUnit.TabIndex = 94;
      this.lblSocketTimeoutUnit.Text = "#Unit#";
      this.lblSocketTimeoutUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblSocketTimeoutUnit.UseValidity = true;
      this.lblSocketTimeoutUnit.VariableName = "ProjectTag";
      this.lblSocketTimeoutUnit.WriteValueMode = CWGuiControls.enumWriteValueMode.Immediate;
      // 
      // txtSocketTimeout
      // 
      this.txtSocketTimeout.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.txtSocketTimeout.BackColor = System.Drawing.SystemColors.Window;
      this.txtSocketTimeout.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.txtSocketTimeout.Location = new System.Drawing.Point(200, 32);
      this.txtSocketTimeout.MaxLength = 6;
      this.txtSocketTimeout.Name = "txtSocketTimeout";
      this.txtSocketTimeout.ReadOnlyBackColor = System.Drawing.SystemColors.Control;
      this.txtSocketTimeout.Size = new System.Drawing.Size(136, 20);
      this.txtSocketTimeout.TabIndex = 93;
      this.txtSocketTimeout.Text = "";
      this.txtSocketTimeout.UseValidity = true;
      this.txtSocketTimeout.ValidationVariableName = "";
      this.txtSocketTimeout.ValidCharacters = "";
      this.txtSocketTimeout.VariableName = "ProjectTag";
      // 
      // lblSocketTimeout
      // 
      this.lblSocketTimeout.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.lblSocketTimeout.LabelType = CWGuiControls.GenericControl.EnumBaseLabelType.ParameterLabel;
      this.lblSocketTimeout.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.lblSocketTimeout.Location = new System.Drawing.Point(8, 36);
      this.lblSocketTimeout.Name = "lblSocketTimeout";
      this.lblSocketTimeout.Size = new System.Drawing.Size(164, 16);
      this.lblSocketTimeout.Supplement = "";
      this.lblSocketTimeout.TabIndex = 92;
      this.lblSocketTimeout.Text = "#SocketTiemout#";
      this.lblSocketTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblSocketTimeout.UseValidity = true;
      this.lblSocketTimeout.VariableName = "ProjectTag";
      this.lblSocketTimeout.WriteValueMode = CWGuiControls.enumWriteValueMode.Immediate;
      // 
      // txtProjectTag
      // 
      this.txtProjectTag.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.txtProjectTag.BackColor = System.Drawing.SystemColors.Window;
      this.txtProjectTag.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.txtProjectTag.Location = new System.Drawing.Point(200, 8);
      this.txtProjectTag.MaxLength = 200;
      this.txtProjectTag.Name = "txtProjectTag";
      this.txtProjectTag.ReadOnlyBackColor = System.Drawing.SystemColors.Control;
      this.txtProjectTag.Size = new System.Drawing.Size(184, 20);
      this.txtProjectTag.TabIndex = 91;
      this.txtProjectTag.Text = "";
      this.txtProjectTag.UseValidity = true;
      this.txtProjectTag.ValidationVariableName = "";
      this.txtProjectTag.ValidCharacters = "";
      this.txtProjectTag.VariableName = "ProjectTag";
      // 
      // lblProjectTag
      // 
      this.lblProjectTag.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.lblProjectTag.LabelType = CWGuiControls.GenericControl.EnumBaseLabelType.ParameterLabel;
      this.lblProjectTag.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.lblProjectTag.Location = new System.Drawing.Point(8, 12);
      this.lblProjectTag.Name = "lblProjectTag";
      this.lblProjectTag.Size = new System.Drawing.Size(164, 16);
      this.lblProjectTag.Supplement = "";
      this.lblProjectTag.TabIndex = 90;
      this.lblProjectTag.Text = "#projectTag";
      this.lblProjectTag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblProjectTag.UseValidity = true;
      this.lblProjectTag.VariableName = "ProjectTag";
      this.lblProjectTag.WriteValueMode = CWGuiControls.enumWriteValueMode.Immediate;
      // 
      // stateProjectTag
      // 
      this.stateProjectTag.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.stateProjectTag.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.stateProjectTag.Location = new System.Drawing.Point(176, 8);
      this.stateProjectTag.Name = "stateProjectTag";
      this.stateProjectTag.Size = new System.Drawing.Size(20, 20);
      this.stateProjectTag.TabIndex = 95;
      this.stateProjectTag.UseValidity = true;
      this.stateProjectTag.VariableName = "";
      // 
      // stateSocketTimeout
      // 
      this.stateSocketTimeout.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.stateSocketTimeout.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.stateSocketTimeout.Location = new System.Drawing.Point(176, 32);
      this.stateSocketTimeout.Name = "stateSocketTimeout";
      this.stateSocketTimeout.Size = new System.Drawing.Size(20, 20);
      this.stateSocketTimeout.TabIndex = 96;
      this.stateSocketTimeout.UseValidity = true;
      this.stateSocketTimeout.VariableName = "";
      // 
      // stateRetries
      // 
      this.stateRetries.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.stateRetries.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.stateRetries.Location = new System.Drawing.Point(176, 56);
      this.stateRetries.Name = "stateRetries";
      this.stateRetries.Size = new System.Drawing.Size(20, 20);
      this.stateRetries.TabIndex = 99;
      this.stateRetries.UseValidity = true;
      this.stateRetries.VariableName = "";
      // 
      // cmbRetries
      // 
      this.cmbRetries.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.cmbRetries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbRetries.ItemVariable = "";
      this.cmbRetries.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.cmbRetries.Location = new System.Drawing.Point(200, 56);
      this.cmbRetries.Name = "cmbRetries";
      this.cmbRetries.ReadOnlyBackColor = System.Drawing.Color.Empty;
      this.cmbRetries.Scope = "GLOBAL";
      this.cmbRetries.ShowEnumItems = CWGuiControls.GenericControl.enumSDKShowEnumItems.enumSDKShowEnumValuesAndLabels;
      this.cmbRetries.Size = new System.Drawing.Size(44, 21);
      this.cmbRetries.TabIndex = 100;
      this.cmbRetries.UseValidity = true;
      this.cmbRetries.VariableName = "";
      // 
      // lblRetries
      // 
      this.lblRetries.AccessType = SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessRead;
      this.lblRetries.LabelType = CWGuiControls.GenericControl.EnumBaseLabelType.ParameterLabel;
      this.lblRetries.LabelUsage = CWGuiControls.enumSDKLabelUsage.enumSDKLabel;
      this.lblRetries.Location = new System.Drawing.Point(8, 60);
      this.lblRetries.Name = "lblRetries";
      this.lblRetries.Size = new System.Drawing.Size(164, 16);
      this.lblRetries.Supplement = "";
      this.lblRetries.TabIndex = 97;
      this.lblRetries.Text = "#Retries#";
      this.lblRetries.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lblRetries.UseValidity = true;
      this.lblRetries.VariableName = "ProjectTag";
      this.lblRetries.WriteValueMode = CWGuiControls.enumWriteValueMode.Immediate;
      // 
      // ctrlDisplayConfiguration
      // 
      this.AutoScroll = true;
      this.Controls.Add(this.stateRetries);
      this.Controls.Add(this.cmbRetries);
      this.Controls.Add(this.lblRetries);
      this.Controls.Add(this.stateSocketTimeout);
      this.Controls.Add(this.stateProjectTag);
      this.Controls.Add(this.lblSocketTimeoutUnit);
      this.Controls.Add(this.txtSocketTimeout);
      this.Controls.Add(this.lblSocketTimeout);
      this.Controls.Add(this.txtProjectTag);
      this.Controls.Add(this.lblProjectTag);
      this.Name = "ctrlDisplayConfiguration";
      this.Size = new System.Drawing.Size(424, 84);
      this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A combo box whose Enter key writes the selection and whose Escape key discards unsaved
		/// changes.
		/// </summary>
		class ConfigurationComboBox : BaseComboBox
		{
			protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
			{
				switch(e.KeyCode)
				{
					case Keys.Enter:
						// WriteValue runs before e.Handled is set, and base.OnKeyDown is still
						// called afterwards for every key, including Enter and Escape.
						this.WriteValue();
						e.Handled = true;
						break;
					case Keys.Escape:
						this.DiscardUnsavedChanges();
						e.Handled = true;
						break;
					default:
						break;
				}
				base.OnKeyDown (e);
			}
		}

	}
}
