/*
 * Registers the assembly's COM-visible types with COM when an installer run executes this
 * RunInstaller class, and unregisters them on uninstall.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.Reflection;

namespace DDFDTFrameWork
{
    [ComVisible(false)]
    [RunInstaller(true)]
    public class InstallHelper : Installer
    {
        public InstallHelper()
        {
        }
 
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
            // SetCodeBase records the assembly's file path in the registration, so COM can locate
            // it outside the global assembly cache.
            RegistrationServices rs = new RegistrationServices();
            if (!rs.RegisterAssembly(this.GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase))
            {
                // A failed registration is raised as InstallException, which fails the install
                // step.
                throw new InstallException("Failed To Register for COM");
            }
        }
 
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            // The base uninstall runs first, then the COM registration is removed; failure again
            // raises InstallException.
            base.Uninstall(savedState);
            RegistrationServices rs = new RegistrationServices();
            if (!rs.UnregisterAssembly(this.GetType().Assembly))
            {
                throw new InstallException("Failed To Unregister for COM");
            }
        }
    }
}
