using CWGenericBase;

namespace CWStdComDTM
{
    /// <summary>DTM of a communication driver.</summary>
    public abstract class CStdDriverMain : CWBaseDTM
    {
        protected CStdDriverMain()
        {
            AutoConnectDisconnect = true;
        }

        /// <summary>Whether the DTM connects and disconnects around its children's requests on its own; a
        /// driver that connects directly switches it off.</summary>
        public bool AutoConnectDisconnect { get; set; }
    }

    /// <summary>Business object of a driver DTM.</summary>
    public abstract class CStdDriverBO : CWBaseBusinessObject
    {
    }
}
