using System;

namespace CWGenericBase
{
    /// <summary>Client of the licence server. The licence server is a host this machine lacks: this client stands in
    /// for it and always refuses, so nothing is licensed and the DTMs' licence checks stay in force.</summary>
    public class License : IDisposable
    {
        public enum enumLicenseStatus
        {
            STATUS_NOT_LICENSED,
            STATUS_LICENSED,
        }

        private bool _attached;

        /// <summary>Raised when an attached client attaches again and finds no server.</summary>
        public event Action LicenseServerLost;

        /// <summary>Raised with the old and the new licence state when it changes (never, without a server).</summary>
        public event Action<bool, bool> LicenseStateChanged;

        public bool IsLicensed { get; private set; }

        public bool DefaultLicense { get; private set; }

        public enumLicenseStatus AttachClient(string attach, string counter, string licenseName)
        {
            IsLicensed = false;
            DefaultLicense = false;
            if (_attached && LicenseServerLost != null)
            {
                LicenseServerLost();
            }
            _attached = true;
            return enumLicenseStatus.STATUS_NOT_LICENSED;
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
