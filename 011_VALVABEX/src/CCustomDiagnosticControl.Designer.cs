#pragma warning disable 1591

#pragma warning restore 1591

namespace VALVABEX
{

    partial class CCustomDiagnosticControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._CDiagDisplayControl = new CDiagDisplayControl();
            this.SuspendLayout();
            // 
            // _CDiagDisplayControl
            // 
            this._CDiagDisplayControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._CDiagDisplayControl.Location = new System.Drawing.Point(0, 0);
            this._CDiagDisplayControl.Name = "_CDiagDisplayControl";
            this._CDiagDisplayControl.Size = new System.Drawing.Size(592, 96);
            this._CDiagDisplayControl.TabIndex = 0;

            this.Controls.Add(this._CDiagDisplayControl);
            // 
            // CCustomDiagnosticControl
            //
            this.Name = "CCustomDiagnosticControl";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(584, 200);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
