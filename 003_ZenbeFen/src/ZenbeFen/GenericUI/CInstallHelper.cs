using System.ComponentModel;
using System.Collections;
using System.Configuration.Install;

using System.Runtime.InteropServices;

namespace ZenbeFen.GenericUI
{
	/// <summary>
	/// Used only for regasm COM Registration/UnRegistration
	/// </summary>
	[ RunInstaller(true), ComVisible(false) ]
	public class CInstallHelper : Installer
	{
		public CInstallHelper()
			: base()
		{}

		/// <summary>
		/// Override method to provide custom regasm COM registration
		/// </summary>
		/// <param name="stateSaver"></param>
		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);

			RegistrationServices regSrv = new RegistrationServices();
			// SetCodeBase writes the assembly path to the registry, so COM clients can load it
			// from outside the global assembly cache.
			if (!regSrv.RegisterAssembly(GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase))
				throw new InstallException("Failed To Register for COM");
		}

		/// <summary>
		/// Override method to provide custom regasm COM UnRegistration
		/// </summary>
		/// <param name="savedState"></param>
		public override void Uninstall(IDictionary savedState)
		{
			// The base uninstall runs first; a failed unregistration then raises an
			// InstallException, which the installer reports as a failure.
			base.Uninstall(savedState);

			RegistrationServices regSrv = new RegistrationServices();
			if (!regSrv.UnregisterAssembly(GetType().Assembly))
				throw new InstallException("Failed To Unregister for COM");
		}
	}
}
