// Stand-in for the frame application's COM interface IAutoLicenseDTM (LANLAVAN.C4DC.Interop), which the frame's
// container offers to a DTM and which 014's IAutoLicenseDTM2 extends. Interface only, with the one member the DTMs of
// this repository call; the frame that implements it is not part of this repository.
using System.Runtime.InteropServices;

namespace LANLAVAN.C4DC.Interop
{
    /// <summary>The frame's identity, as it tells it to a DTM (dispatch ids 1 and 2 of the frame's interface).</summary>
    public interface IAutoLicenseDTM
    {
        /// <summary>The id of the frame application (a GUID string).</summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFrameId();
    }
}
