/*
 * Shows the configuration display as a COM-registered control inside the base container's main
 * panel. Construction first runs the base layout, then docks the display into pnlMain, then sets
 * the write menu and the background color. The display is selected only in OnLoad, after the base
 * class has handled loading.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CWGuiControls.GenericControl;
using CWGuiControls;
using ZenbeFen.HARTIPCommDTM.GUI.Display;
using Microsoft.Win32;

namespace ZenbeFen.HARTIPCommDTM.GUI.Container
{
    [ProgId("PFFDTCOMM.HARTIPCommDTM.ConfigurationControl")]
    [Guid("D47F5676-A6D6-4C96-A99B-04451804BABB")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ctrlConfiguration : ctrlBaseContainer
    {
        #region Component Designer generated code

        [System.Runtime.InteropServices.ComRegisterFunction()]
        private static void ComRegister(Type t)
        {
            // Registration is passed to the inherited ComRegisterGui helper with this type, which
            // carries the ProgId and Guid declared above.
            ComRegisterGui(t);
        }
        [System.Runtime.InteropServices.ComUnregisterFunction()]
        private static void ComUnregister(Type t)
        {
            ComUnregisterGui(t);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctrlDisplayConfiguration = new ZenbeFen.HARTIPCommDTM.GUI.Display.ctrlDisplayConfiguration();
            this.pnlMain.SuspendLayout();
            this.pnlMain.Controls.Add(this.ctrlDisplayConfiguration);
            // 
            // pnlMain
            // 
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(444, 300);
            // 
            // ctrlDisplayConfiguration
            // 
            this.ctrlDisplayConfiguration.AutoScroll = true;
            this.ctrlDisplayConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlDisplayConfiguration.Location = new System.Drawing.Point(0, 0);
            this.ctrlDisplayConfiguration.Name = "ctrlDisplayConfiguration";
            this.ctrlDisplayConfiguration.Size = new System.Drawing.Size(442, 298);
            this.ctrlDisplayConfiguration.TabIndex = 2;
            // 
            // ctrlConfiguration
            // 
            this.Name = "ctrlConfiguration";
            this.Size = new System.Drawing.Size(592, 448);
            this.pnlMain.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // This components field belongs to this class because the base field is private. It is
            // disposed before the base class disposes its own part.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.Container components = null;
        private ctrlDisplayConfiguration ctrlDisplayConfiguration;

        #endregion

        public ctrlConfiguration()
        {
            // This call is required by the Windows.Forms Designer.
            components = null;
            InitializeComponent();

            // // write menu
            SetWriteMenu(VAR.MenuConfiguration.ToString());

            // // background color
            BackColor = CLocalDefinitions.CCOLOR_DEFBACKCOLOR;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first, and only then is the display selected by its name.
            base.OnLoad(e);

            // // select ConfigurationDisplay
            ShowDisplay(ctrlDisplayConfiguration.DisplayName);
        }

    } // class
} // namespace
