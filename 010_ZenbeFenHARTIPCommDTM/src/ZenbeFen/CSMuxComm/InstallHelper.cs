/*
 * Installer run by installation tools that registers the containing assembly for COM on install
 * and unregisters it on uninstall, throwing InstallException when either call fails.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;

namespace ZenbeFen.CSMuxComm
{
	/// <summary>
	///		registers the assembly for COM during installation
	/// </summary>
	[RunInstaller(true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class InstallHelper : Installer
	{
		public InstallHelper()
		{
		}

		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);

			RegistrationServices regSrv = new RegistrationServices();
			// SetCodeBase records the assembly's file path in the registration so COM can load it
			// from its install folder; GetType gives the runtime type, so this assembly is the one
			// registered.
			if (!regSrv.RegisterAssembly(base.GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase))
			{
				throw new InstallException("Failed To Register for COM");
			}
		}

		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall(savedState);

			RegistrationServices regSrv = new RegistrationServices();
			if (!regSrv.UnregisterAssembly(base.GetType().Assembly))
			{
				throw new InstallException("Failed To Unregister for COM");
			}
		}
	}
}
