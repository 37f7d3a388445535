using System;
using System.IO;

namespace CommonDefinitions
{
    /// <summary>
    /// Identity texts of the gateway driver reported through IDeviceType.
    /// </summary>
    internal static class LocalDefinitions
    {
        internal const string CINFORMATION = "LBFB Gateway";

        /// <summary>
        /// The time the driver assembly was built (written).
        /// </summary>
        internal static readonly DateTime CCOMPILEDATE = File.GetLastWriteTime(typeof(LocalDefinitions).Assembly.Location);
    }
}
