/*
 * Shows the DTM address display as a COM-registered control inside the base container's main
 * panel. The base constructor builds the header, menu and panel layout. This class then docks its
 * display into pnlMain with scrolling enabled and sets the write menu and the background color.
 * The display is selected only once the control loads.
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
    [ProgId("PFFDTCOMM.HARTIPCommDTM.DtmAddressControl")]
    [Guid("E541BB02-0F26-412A-97C8-BF15C3B60FBE")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ctrlDTMAddress : ctrlBaseContainer
    {
        #region Component Designer generated code

        [System.Runtime.InteropServices.ComRegisterFunction()]
        private static void ComRegister(Type t)
        {
            // Passes this type, with its own ProgId and Guid, to the inherited ComRegisterGui
            // helper instead of the base class's registration method.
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
            this.ctrlDisplayDtmAddress = new ZenbeFen.HARTIPCommDTM.GUI.Display.ctrlDisplayDtmAddress();
            this.pnlMain.SuspendLayout();
            this.pnlMain.Controls.Add(this.ctrlDisplayDtmAddress);
            // 
            // pnlMain
            // 
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(256, 288);
            // 
            // ctrlDisplayDtmAddress
            // 
            this.ctrlDisplayDtmAddress.AutoScroll = true;
            this.ctrlDisplayDtmAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlDisplayDtmAddress.Location = new System.Drawing.Point(0, 0);
            this.ctrlDisplayDtmAddress.Name = "ctrlDisplayDtmAddress";
            this.ctrlDisplayDtmAddress.Size = new System.Drawing.Size(256, 288);
            this.ctrlDisplayDtmAddress.TabIndex = 2;
            // 
            // ctrlConfiguration
            // 
            this.Name = "ctrlConfiguration";
            this.Size = new System.Drawing.Size(424, 448);
            this.pnlMain.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Only this class's own components field is disposed here. The base class's
                    // resources go through base.Dispose afterwards.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.Container components = null;

        private ctrlDisplayDtmAddress ctrlDisplayDtmAddress;
        #endregion

        public ctrlDTMAddress()
        {
            // This call is required by the Windows.Forms Designer.
            components = null;
            InitializeComponent();

            // // write menu
            SetWriteMenu(VAR.MenuDtmAddress.ToString());

            // // background color
            BackColor = CLocalDefinitions.CCOLOR_DEFBACKCOLOR;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Runs the base load first so that ShowDisplay acts on a fully loaded container.
            base.OnLoad(e);

            // // select DtmAddressDisplay
            ShowDisplay(ctrlDisplayDtmAddress.DisplayName);
        }

    } // class
} // namespace
