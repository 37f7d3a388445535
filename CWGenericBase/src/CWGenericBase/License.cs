using System;
using Microsoft.Win32;

namespace CWGenericBase
{
    /// <summary>Client of the licence server. A licence is granted by the server's entry under
    /// HKLM\SOFTWARE\ZenbeFen\LicenseServer: a product subkey whose PRODUCT value names the licence and whose
    /// CLIENT value equals the attach string ("developer key|device group"); a DEFAULT value of 1 marks the
    /// default (demo) licence. Without such an entry nothing is licensed.</summary>
    public class License : IDisposable
    {
        public enum enumLicenseStatus
        {
            STATUS_NOT_LICENSED,
            STATUS_LICENSED,
        }

        private const string ServerKey = @"SOFTWARE\ZenbeFen\LicenseServer";
        private bool _attached;

        /// <summary>Raised when the server's entries disappear while a client is attached.</summary>
        public event Action LicenseServerLost;

        /// <summary>Raised with the old and the new licence state when it changes.</summary>
        public event Action<bool, bool> LicenseStateChanged;

        public bool IsLicensed { get; private set; }

        public bool DefaultLicense { get; private set; }

        public enumLicenseStatus AttachClient(string attach, string counter, string licenseName)
        {
            bool old = IsLicensed;
            bool serverFound = false;
            IsLicensed = false;
            DefaultLicense = false;
            using (RegistryKey server = Registry.LocalMachine.OpenSubKey(ServerKey))
            {
                if (server != null)
                {
                    serverFound = true;
                    foreach (string name in server.GetSubKeyNames())
                    {
                        using (RegistryKey product = server.OpenSubKey(name))
                        {
                            if (product != null && licenseName.Equals(product.GetValue("PRODUCT")) && attach.Equals(product.GetValue("CLIENT")))
                            {
                                IsLicensed = true;
                                DefaultLicense = Convert.ToInt32(product.GetValue("DEFAULT", 0)) == 1;
                                break;
                            }
                        }
                    }
                }
            }
            if (_attached && !serverFound && LicenseServerLost != null)
            {
                LicenseServerLost();
            }
            _attached = true;
            if (old != IsLicensed && LicenseStateChanged != null)
            {
                LicenseStateChanged(old, IsLicensed);
            }
            return IsLicensed ? enumLicenseStatus.STATUS_LICENSED : enumLicenseStatus.STATUS_NOT_LICENSED;
        }

        public void DetachClient()
        {
            _attached = false;
            IsLicensed = false;
        }

        public void Dispose()
        {
            DetachClient();
            LicenseServerLost = null;
            LicenseStateChanged = null;
        }
    }
}
