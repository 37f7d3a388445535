using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;
using System.Configuration.Install;

namespace DDFDTFrameWork
{
    /// <summary>
    /// InstallHelper class for (un)registration of the DTM module
    /// </summary>
    [RunInstaller(true), ComVisibleAttribute(false)]
    public class InstallHelper : System.Configuration.Install.Installer
    {

        ///<summary>
        ///Constructor
        ///</summary>
        public InstallHelper()
        {
        }

        ///<summary>
        ///See <see cref="System.Configuration.Install.Installer.Install"/> in overridden method.
        ///</summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            RegistrationServices regsrv = new RegistrationServices();
            // The code base is recorded with the registration so COM can locate the assembly
            // outside the global assembly cache.
            if (!regsrv.RegisterAssembly(GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase))
            {
                throw (new InstallException("Failed To Register for COM"));
            }
        }

        ///<summary>
        ///See <see cref="System.Configuration.Install.Installer.Uninstall"/> in overridden method.
        ///</summary>
        public override void Uninstall(IDictionary savedState)
        {
            // The base uninstall runs first; if unregistering then fails, the exception signals an
            // incomplete uninstall.
            base.Uninstall(savedState);
            RegistrationServices regsrv = new RegistrationServices();
            if (!regsrv.UnregisterAssembly(GetType().Assembly))
            {
                throw (new InstallException("Failed To Unregister for COM"));
            }
        }
    }
}
