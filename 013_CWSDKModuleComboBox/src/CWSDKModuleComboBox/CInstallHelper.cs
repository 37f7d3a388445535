using System.ComponentModel;
using System.Configuration.Install;
using System.Runtime.InteropServices;

namespace CWSDKModuleComboBox
{
	/// <summary>
	/// Installer that registers the assembly for COM.
	/// </summary>
		
		//##ModelId=3B72A8B40331
		[RunInstaller(true),
		ComVisible(false)]
	public class CInstallHelper : Installer
	{
		//##ModelId=3B72A8B40340
		public CInstallHelper()
		{
		}
		/// <summary>
		/// Called when the component is installed.
		/// Registers it and its library for COM.
		/// </summary>
		/// <param name="stateSaver"></param>
		//##ModelId=3B72A8B40351
		public override void Install(System.Collections.IDictionary stateSaver)
		{
			// The base call runs first so the installer's own state is saved before COM
			// registration; if registration then throws, the install is rolled back.
			base.Install(stateSaver);

			RegistrationServices regSrv = new RegistrationServices();

			// SetCodeBase writes the assembly path into the registry so COM clients can load it
			// without the assembly being in the GAC.
			if (! regSrv.RegisterAssembly(GetType().Assembly,
				AssemblyRegistrationFlags.SetCodeBase))
			{
				throw new InstallException("Failed To Register for COM");
			}
		}
		/// <summary>
		/// Called when uninstalling.
		/// Undoes any effects of Install
		/// </summary>
		/// <param name="savedState"></param>
		//##ModelId=3B72A8B40371
		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			// The base uninstall runs before unregistering, so a failed unregister still raises an
			// InstallException after the base work is done.
			base.Uninstall(savedState);

			RegistrationServices regSrv = new RegistrationServices();
			if (! regSrv.UnregisterAssembly(GetType().Assembly))
			{
				throw new InstallException("Failed To Unregister for COM");
			}
		}
	}
}
