using System;
using System.Drawing;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Configuration;

using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.GenericUI.Areas
{
    #region Summary ...
    /// <summary>
    /// This component creates the footer.
    /// </summary>
    #endregion
    public class CFooter : CModuleControl, IFooter
    {
        #region Private data members

        private System.Windows.Forms.Label label1;

        private System.ComponentModel.IContainer components = null;

        #endregion Private data members;


        #region Ctor's

        #region Summary ...
        /// <summary>
        /// Constructor.
        /// </summary>
        #endregion
        public CFooter()
        {
            Log.Initialize();

            InitializeComponent();

            // Make this control not selectable
            this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);

            // This must run after InitializeComponent, so configured values override the designer
            // defaults.
            ApplyConfigurationData();
        }

        #endregion Ctor's


        #region Dispose

        #region Summary ...
        /// <summary>
        /// Clean up resources used, such as the threads.
        /// </summary>
        #endregion
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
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
            label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 16);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "<FOOTER>";
            // 
            // CFooter
            // 
            this.Controls.Add(this.label1);
            this.Name = "CFooter";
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
            if (CConfiguration.Navigator != null)
            {
                // Layout is suspended around both settings, and the finally block always resumes
                // it, even when reading the configuration throws.
                this.SuspendLayout();
                try
                {
                    //
                    // Configuration item: Footer.BackColor
                    //
                    if(CConfiguration.Navigator._Footer.BackColor.IsDefined)
                    {
                        this.BackColor = CConfiguration.Navigator._Footer.BackColor.Value.Value;
                    }

                    //
                    // Configuration item: Footer.Visible
                    //
                    if(CConfiguration.Navigator._Footer.Visible.IsDefined)
                    {
                        // Visibility changes only for a Boolean value. Any other type leaves the
                        // footer at its current visibility and logs an error.
                        if (CConfiguration.Navigator._Footer.Visible.Value.TypeCode == TypeCode.Boolean)
                        {
                            this.Visible = (bool)CConfiguration.Navigator._Footer.Visible.Value.Value;
                        }
                        else
                        {
                            Log.Error(this, "ApplyConfigurationData", new Exception("The 'Footer.Visible' configuration item must be of Boolean type."));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(this, "ApplyConfigurationData", ex);
                }
                finally
                {
                    this.ResumeLayout(false);
                }
            }
        }
        #endregion ApplyConfigurationData


        #region IFooter overrides

        #region Release

        #region Summary ...
        /// <summary>
        /// Use this function as clean up method whenever possible. 
        /// </summary>
        #endregion
        protected override void Release(bool disposing)
        {
            Log.Debug(this, "+OnRelease");

            // Release resources
            this.ReleaseComponents(this.components);

            Log.Debug(this, "-OnRelease");

            base.Release(disposing);
        }
        #endregion Release

        #endregion IFooter overrides
    }
}
