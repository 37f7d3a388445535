/*
 * Lays out a COM-visible WinForms container with a header at the top, a menu bar beneath it, a
 * thin bottom strip and a main panel that fills the rest. Derived containers run this constructor
 * first and then add their own display into pnlMain. The static register and unregister methods
 * run during COM registration and write or delete the control's CLSID entries. The menu bar's
 * header-visibility event is the only runtime link between these child controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CWGuiControls.GenericControl;
using CWGuiControls;
using ZenbeFen.HARTIPCommDTM.GUI.Controls;
using ZenbeFen.HARTIPCommDTM.GUI.Display;
using Microsoft.Win32;

namespace ZenbeFen.HARTIPCommDTM.GUI.Container
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ctrlBaseContainer : BaseContainerControl
    {
        #region Generated Code
        private ctrlHeaderControl ctrlHeaderControl;
        /// <summary>
        /// Protected so derived containers can add their displays. It is added to Controls first,
        /// so WinForms docks it last and it fills what the top and bottom controls leave: 524 - 100
        /// - 28 - 3 = 393 pixels high.
        /// </summary>
        protected System.Windows.Forms.Panel pnlMain;
        private ctrlMenuBar ctrlMenuBar;
        private System.Windows.Forms.Panel panelBottom;

        [System.Runtime.InteropServices.ComRegisterFunction()]
        private static void ComRegister(Type t)
        {
            string sClass = @"CLSID\" + t.GUID.ToString("B");
            using (RegistryKey rkClass = Registry.ClassesRoot.OpenSubKey(sClass, true))
            {
                // The empty Control subkey marks the class as an ActiveX control for hosts that
                // look for it.
                rkClass.CreateSubKey("Control").Close();

                using (RegistryKey rkMicStat = rkClass.CreateSubKey("MiscStatus"))
                {
                    rkMicStat.SetValue("", "131457");
                }

                using (RegistryKey rkTLib = rkClass.CreateSubKey("TypeLib"))
                {
                    Guid libId = System.Runtime.InteropServices.Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                    rkTLib.SetValue("", libId.ToString("B"));
                }

                using (RegistryKey rkClsName = rkClass.CreateSubKey("Version"))
                {
                    Version ver = t.Assembly.GetName().Version;
                    string sVer = string.Format("{0}.{1}", ver.Major, ver.Minor);
                    // An assembly without a version number yields "0.0", which is written as "1.0"
                    // instead.
                    if (sVer == "0.0")
                        sVer = "1.0";
                    rkClsName.SetValue("", sVer);
                }
            }
        }
        [System.Runtime.InteropServices.ComUnregisterFunction()]
        private static void ComUnregister(Type t)
        {
            // Delete the key instead of trying to change it
            string sClass = @"CLSID\" + t.GUID.ToString("B");
            // Removes the whole CLSID key, together with every subkey that ComRegister created.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(sClass);
        }
        #endregion


        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        // Designer support
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Derived constructors run this first, so the layout and the default write mode are in
        /// place before they add their display.
        /// </summary>
        public ctrlBaseContainer()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // // DefaultWriteValueMode
            DefaultWriteValueMode = enumWriteValueMode.WriteWithOutput;
        }


        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generierter Code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctrlHeaderControl = new ZenbeFen.HARTIPCommDTM.GUI.Controls.ctrlHeaderControl();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.ctrlMenuBar = new ZenbeFen.HARTIPCommDTM.GUI.Controls.ctrlMenuBar();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // ctrlHeaderControl
            // 
            this.ctrlHeaderControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctrlHeaderControl.DockPadding.Top = 10;
            this.ctrlHeaderControl.Location = new System.Drawing.Point(0, 0);
            this.ctrlHeaderControl.Name = "ctrlHeaderControl";
            this.ctrlHeaderControl.Size = new System.Drawing.Size(976, 100);
            this.ctrlHeaderControl.TabIndex = 0;
            this.ctrlHeaderControl.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 128);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(976, 393);
            this.pnlMain.TabIndex = 8;
            // 
            // ctrlMenuBar
            // 
            this.ctrlMenuBar.BackColor = System.Drawing.SystemColors.Control;
            this.ctrlMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctrlMenuBar.Location = new System.Drawing.Point(0, 100);
            this.ctrlMenuBar.Name = "ctrlMenuBar";
            this.ctrlMenuBar.Size = new System.Drawing.Size(976, 28);
            this.ctrlMenuBar.TabIndex = 9;
            this.ctrlMenuBar.OnHeaderVisible += new ZenbeFen.HARTIPCommDTM.GUI.Controls.ctrlMenuBar.DelegateOnControlVisible(this.ctrlMenuBar_OnHeaderVisible);
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 521);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(976, 3);
            this.panelBottom.TabIndex = 33;
            // 
            // ctrlBaseContainer
            // 
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.ctrlMenuBar);
            this.Controls.Add(this.ctrlHeaderControl);
            this.Name = "ctrlBaseContainer";
            this.Size = new System.Drawing.Size(976, 524);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// When the menu bar hides the header, the docked header gives up its 100 pixels, so
        /// pnlMain grows to fill that space.
        /// </summary>
        private void ctrlMenuBar_OnHeaderVisible(object sender, bool visible)
        {
            ctrlHeaderControl.Visible = visible;
        } // ctrlMenuBar_OnHeaderVisible

    } // class
} // namespace
