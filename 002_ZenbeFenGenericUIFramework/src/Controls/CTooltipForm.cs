using System;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    /// <summary>
    /// Summary description for CTooltipForm.
    /// </summary>
    public class CTooltipForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Tooltip EOL (End Of Line) character string.
        /// </summary>
        public const string _cstrTooltipEOL = "\r\n";

        /// <summary>
        /// ", Observer attached: " string to separate a tooltip text and an information about value observer attached.
        /// </summary>
        public const string _cstrTooltipObserverAttached = ", Observer attached: ";

        /// <summary>
        /// ", Any Callback: " string to separate a tooltip text and an information about any user 
        /// defined callback executed with the value.
        /// </summary>
        public const string _cstrTooltipAnyCallback = ", Any Callback: ";

        /// <summary>
        /// Tooltip 'Ok' string (to write an information about value 'Ok').
        /// </summary>
        public const string _cstrTooltipOk = "Ok";

        /// <summary>
        /// Tooltip 'No' string (to write an information about value 'No').
        /// </summary>
        public const string _cstrTooltipNo = "No";

        /// <summary>
        /// The return value of IndexOf when nothing is found.
        /// </summary>
        private const int _ciInvalidIndex = -1;
        /// <summary>
        /// Pixels below the cursor, so the pointer does not cover the tooltip.
        /// </summary>
        private const int _ciTooltipVerticalOffset = 25;

        #region Components
        private System.Windows.Forms.Label _Label;
        private System.ComponentModel.Container components = null;
        #endregion

        /// <summary>
        /// Guarantee no more than one call of Dispose() function body.
        /// The variable cannot be binary value (False/True) because 
        /// we compare the current value with 0 and then we overwrite
        /// the variable with 1 in this case. For this reason zero 
        /// value means False(not initiated) and any value greater
        /// then zero is True.
        /// </summary>
        private int _iExecutedDispose = 0;

        public CTooltipForm()
        {
            // Required for Windows.Forms Class Composition Designer support.
            BrinoLin.Infrastructure.Logging.Log.Initialize();
            InitializeComponent();

            // Set the label font
            _Label.Font = this.Font;
        }

        #region Public methods and properties

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            Release(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the first call does anything, and Interlocked makes that one-time check
        /// thread-safe. It returns true unless an exception is thrown.
        /// </summary>
        private bool Release(bool bCalledFromDispose)
        {
            bool bResult = false;

            try
            {
                if (Interlocked.CompareExchange(ref _iExecutedDispose, 1, 0) == 0)
                {
                    // Check if for the first time is Release called with bCalledFromDispose=false
                    if (!bCalledFromDispose)
                    {
                        // Logged because the first release is expected to come from Dispose.
                        BrinoLin.Infrastructure.Logging.Log.Error(null, "CTooltipForm::Release for the first time called with bCalledFromDispose=false");
                    }
                }
                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._Label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _Label
            // 
            this._Label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Label.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._Label.Location = new System.Drawing.Point(0, 0);
            this._Label.Name = "_Label";
            this._Label.Size = new System.Drawing.Size(200, 104);
            this._Label.TabIndex = 0;
            this._Label.Text = "_Label";
            // 
            // CTooltipForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(200, 104);
            this.Controls.Add(this._Label);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CTooltipForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.CTooltipForm_Deactivate);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Counts '\n' characters plus one. Null or "" counts as 1 line, and "a\r\nb" as 2.
        /// </summary>
        private int GetLines(string strText)
        {
            const char ciNewLineChar = '\n';
            int iPos = 0;
            int iLines = 1;
            int iFoundPos = _ciInvalidIndex;

            if (strText != null)
            {
                do
                {
                    iFoundPos = strText.IndexOf(ciNewLineChar, iPos);
                    if (iFoundPos != _ciInvalidIndex)
                    {
                        iLines++;
                        iPos = iFoundPos + 1;
                    }
                }
                while (iFoundPos != _ciInvalidIndex);
            }

            return iLines;
        }

        /// <summary>
        /// Returns the longest line itself, not its length. Ties keep the first line. A '\r' before
        /// each '\n' stays at the end of its line and is measured with it.
        /// </summary>
        private string GetLengthOfMaxLine(string strText)
        {
            string[] strLines = strText.Split('\n');
            string strMaxLine = string.Empty;

            if ((strLines != null) && (strLines.Length > 0))
            {
                strMaxLine = strLines[0];
                foreach (string strLine in strLines)
                {
                    if (strLine.Length > strMaxLine.Length)
                    {
                        strMaxLine = strLine;
                    }
                }
            }

            return strMaxLine;
        }

        /// <summary>
        /// Gets or sets the text from tooltip.
        /// </summary>
        /// <value>
        /// Return the UI-text.
        /// </value> 
        public override string Text
        {
            get
            {
                if (_Label == null)
                {
                    return string.Empty;
                }
                return _Label.Text;
            }
            set
            {
                // Null is stored as "".
                string strValue = (value != null)? value : string.Empty;

                // Set the text
                _Label.Text = strValue;
  
                // Calculate tooltip's width and height
                Graphics g = CreateGraphics();
                    
                // Calculate tooltip size if there is non-zero value to tooltip text length
                if (strValue.Trim().Length > 0)
                {
                    // The width is the longest line measured in the form font plus 30 px of
                    // padding.
                    int iWidth =  (int)(                  // calculate text width
                                   g.MeasureString(       // calculate text length
                                         GetLengthOfMaxLine(strValue),  
                                         this.Font              // using current font
                                   ).Width + 30);

                    // Calculate the tooltip height (default line count = 1)
                    int iHeight = Convert.ToInt32(GetLines(strValue) * (this.Font.GetHeight())) + 4;

                    // Set the width
                    Width = iWidth;
                    // Set the height
                    Height = iHeight;
                }
                else
                {
                    // for zero text length
                    Width = 1;
                    // Whitespace-only text collapses the form to 1×1.
                    Height = 1;
                }
            }
        }

        /// <summary>
        /// Does nothing for null or empty text. Otherwise the form is placed with its left edge at
        /// the cursor and its top 25 px below it.
        /// </summary>
        public void ShowToolTipUnderMousePosition(string strText)
        {
            // Get position under the mouse
            Point pt = Control.MousePosition;

            // if the tooltip text length is greater then zero then show the tooltip
            if ((strText != null) && (strText.Length > 0))
            {
                // Set the tooltip text
                Text = strText;
                // Set the position
                try
                {
                    // Set the tooltip form left position on the mouse position
                    Left = pt.X;
                    // Set the tooltip form top position on 25 pixels offset from the mouse pointer vertical position (to prevent
                    // mouse pointer position crossing with the tooltip rectangle)
                    Top = pt.Y + _ciTooltipVerticalOffset;
                    // Show the tooltip
                    Visible = true;
                }
                catch (Exception ex)
                {
                    BrinoLin.Infrastructure.Logging.Log.Error(this, "ShowToolTipUnderMousePosition", ex);
                }
            }
        }

        /// <summary>
        /// Any dialog key hides the tooltip and is then processed as usual.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (Visible)
            {
                Hide();
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// The tooltip hides when it loses activation.
        /// </summary>
        private void CTooltipForm_Deactivate(object sender, EventArgs e)
        {
            if (Visible)
            {
                Hide();
            }
        }
    }
}
