/*
 * Gathers fixed identity and configuration values for the device type as internal constants on a
 * class that cannot be instantiated, so code elsewhere in the assembly reads them statically.
 */
using System;

namespace DeviceDriver
{
    internal class LocalDefinitions
    {
        private LocalDefinitions()
        {
            // Just to make sure, this class isn't instanciated.
        }

        internal const uint CMANUFACTURERID = 0x0000005d;

        /// <summary>
        /// A null string constant, so readers of it must handle null rather than expect a name.
        /// </summary>
        internal const string       CCLASSIFICATIONNAME         = null;
        internal const string       CSUBDEVICETYPE              = "DT_LBFBModulePF";
        internal const string       CVENDORNAME                 = "DORDEVEL+QUADALIO GmbH";
        internal const string       CINFORMATION                = "LBFB IO-Module";
        internal const string       CDEVICENAME                 = "LBFB IO-Module";
        internal const int          CCLASSIFICATIONID           = 0;
        internal const uint         CUIDEVICETYPEID             = 0;
        internal const uint         CUIDEVICEREVISIONID         = 0;
        internal const uint         CUIDDREVISIONID             = 0;
		internal const string       _cstrIniFileName            = "LBFBIOModuleconfig.ini";
        internal const string       CSDEVICETYPEVERSION         = "1.0.0.27";
        /// <summary>
        /// DateTime cannot be a const, so this is a static readonly field built once from a raw
        /// tick count.
        /// </summary>
        internal static readonly DateTime CCOMPILEDATE               = new System.DateTime(636458332634840210L);
    }
}
