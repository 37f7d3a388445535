#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace VALVABEX
{
    public partial class CCustomEventControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._buttonCancel = new System.Windows.Forms.Button();
            this._buttonApply = new System.Windows.Forms.Button();
            this._cEditTabControl = new VALVABEX.CEditTabControl();
            this.SuspendLayout();
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Location = new System.Drawing.Point(8, 568);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(72, 24);
            this._buttonCancel.TabIndex = 0;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // _buttonApply
            // 
            this._buttonApply.Location = new System.Drawing.Point(104, 568);
            this._buttonApply.Name = "_buttonApply";
            this._buttonApply.Size = new System.Drawing.Size(72, 24);
            this._buttonApply.TabIndex = 1;
            this._buttonApply.Text = "Apply";
            this._buttonApply.Click += new System.EventHandler(this._buttonApply_Click);
            // 
            // _cEditTabControl
            // 
            this._cEditTabControl.Location = new System.Drawing.Point(8, 8);
            this._cEditTabControl.Name = "_cEditTabControl";
            this._cEditTabControl.Size = new System.Drawing.Size(784, 552);
            this._cEditTabControl.TabIndex = 2;

            this.Controls.Add(this._cEditTabControl);
            this.Controls.Add(this._buttonApply);
            this.Controls.Add(this._buttonCancel);
            // 
            // CCustomEventControl
            // 
            this.Name = "CCustomEventControl";
            this.Size = new System.Drawing.Size(800, 600);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Button _buttonCancel;
        private CEditTabControl _cEditTabControl;
        private System.Windows.Forms.Button _buttonApply;
    }
}
