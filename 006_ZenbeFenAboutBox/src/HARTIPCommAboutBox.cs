/*
 * Supplies an about box whose text comes from overriding the metadata getters of a generic base
 * class, and registers that control for COM. During assembly registration, ComRegister adds
 * control-related subkeys under the type's CLSID key, and ComUnregister removes that whole key.
 * CInstallHelper starts both through assembly registration at install and uninstall time. Three of
 * the getters return false with an empty string; the others fill their value and return true.
 */
namespace ZenbeFen.AboutBox
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Configuration.Install;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

    public class HARTIPCommAboutBox : ZenbeFen.GenericAboutBox.GenericAboutBox
    {
		public HARTIPCommAboutBox()
		{
		}

		#region Component Designer generated code

        /// <summary>
        /// Registration passes in the registered type. The CLSID key, named by the type's GUID in
        /// braced form, must already exist, because this method opens it instead of creating it.
        /// </summary>
        [ComRegisterFunction]
        static void ComRegister(Type t)
        {
            String strKeyName = @"CLSID\" + t.GUID.ToString("B");

            using (Microsoft.Win32.RegistryKey skRegKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strKeyName, true))
            {
                // The Control subkey is created empty, with no values set.
                using (Microsoft.Win32.RegistryKey skSubKey = skRegKey.CreateSubKey("Control")) { }
                using (Microsoft.Win32.RegistryKey skSubKey = skRegKey.CreateSubKey("MiscStatus")) { skSubKey.SetValue("", "131457"); }
                using (Microsoft.Win32.RegistryKey skSubKey = skRegKey.CreateSubKey("TypeLib"))
                {
                    Guid taguTypeLibGuid = Marshal.GetTypeLibGuidForAssembly(t.Assembly);
                    skSubKey.SetValue("", taguTypeLibGuid.ToString("B"));
                }

                using (Microsoft.Win32.RegistryKey skSubKey = skRegKey.CreateSubKey("Version"))
                {
                    Version taguAssemblyVersion = t.Assembly.GetName().Version;
                    String straggeDetectedTypeVersion = String.Format("{0}.{1}", taguAssemblyVersion.Major, taguAssemblyVersion.Minor);
                    if (straggeDetectedTypeVersion == "0.0")
                        straggeDetectedTypeVersion = "1.0";
                    skSubKey.SetValue("", straggeDetectedTypeVersion);
                }
            }
        }

        /// <summary>
        /// One call deletes the CLSID key together with every subkey that ComRegister wrote under
        /// it.
        /// </summary>
        [ComUnregisterFunction]
        static void ComUnregister(Type t)
        {
            String strKeyName = @"CLSID\" + t.GUID.ToString("B");
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(strKeyName);
        }

		private void InitializeComponent()
		{
			// 
			// HARTIPCommAboutBox
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Name = "HARTIPCommAboutBox";
		}
		#endregion

        #region Methods

        protected override bool GetMetaInfo(out String strMeta1, out String strMeta2, out String strMeta3)
        {
            String strCopyRightYear = "2015";
            try
            {
                strCopyRightYear = DateTime.Parse(this.SDKDDInformation.CompilationTime).Year.ToString();
            }
            catch { }

            strMeta1 = "HART IP Communication DTM";
            strMeta2 = "was developed by ZenbeFen GmbH";
            strMeta3 = "Copyright (c) " + strCopyRightYear + " ZenbeFen GmbH";

            return true;
        }
        protected override bool GetManufacturerName(out String strManufacturer)
        {
            strManufacturer = "ZenbeFen GmbH";
            return true;
        }
        protected override bool GetDeviceTypeVersion(out String strDeviceTypeVersion)
        {
            bool bResult = false;
            strDeviceTypeVersion = "";
            return bResult;
        }
        protected override bool GetCompilationTime(out String strCompilationTime)
        {
            bool bResult = false;
            strCompilationTime = "";
            return bResult;
        }
        protected override bool GetClassificationName(out String strClassification)
        {
            bool bResult = false;
            strClassification = "";
            return bResult;
        }
        /// <summary>
        /// Reads the version through the ISDKDDInformation3 interface, so the information object
        /// has to be castable to that interface.
        /// </summary>
        protected override bool GetDTMVersion(out String strDTMVersion)
        {
            strDTMVersion = ((this.SDKDDInformation as SDKTYPELIBLib.ISDKDDInformation3).DtmVersion);
            return true;
        }
        #endregion
    }

    // The InstallerClass allows you to install COM Dlls at installation time
    // This way the installer will register your COM dll

    /// <summary>
    /// This class is used to install the DTM with
    /// transactions. Do not remove it even when seems useless.
    /// </summary>
    [System.ComponentModel.RunInstallerAttribute(true)]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CInstallHelper : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CInstallHelper()
        {
        }

        /// <summary>
        /// Registers the DTM for COM.
        /// This also automatically registers the AboutBox.
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            // The base installation runs first. The assembly is then registered with SetCodeBase,
            // so the registry records the assembly's file location, and the type's
            // ComRegisterFunction runs. A false result is turned into an InstallException.
            base.Install(stateSaver);

            System.Runtime.InteropServices.RegistrationServices regService = new System.Runtime.InteropServices.RegistrationServices();
            bool regSuccess = regService.RegisterAssembly(this.GetType().Assembly, System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase);
            if (!regSuccess)
            {
                // It says "Install", but it's actually registering for COM
                throw new InstallException("Failed To Register for COM");
            }
        }

        /// <summary>
        /// Unregisters the DTM for COM.
        /// This also automatically unregisters the AboutBox.
        /// </summary>
        /// <param name="savedState"></param>
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            // Mirrors Install: the base uninstall runs first, and then unregistration, which runs
            // the type's ComUnregisterFunction. A false result is raised as an InstallException.
            base.Uninstall(savedState);

            System.Runtime.InteropServices.RegistrationServices regService = new System.Runtime.InteropServices.RegistrationServices();
            bool regSuccess = regService.UnregisterAssembly(this.GetType().Assembly);
            if (!regSuccess)
            {
                // It says "Uninstall", but it's actually unregistering for COM
                throw new InstallException("Failed To Unregister for COM");
            }
        }
    }
}
