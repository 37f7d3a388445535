/*
 * Declares a COM interface that extends IAutoLicenseDTM with four parameterless getters, dispatch
 * ids 3 to 6, each returning a string marshalled from a BSTR; the runtime forwards every call to
 * the underlying COM object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LANLAVAN.C4DC.Interop
{
    [ComImport, TypeLibType((short)0x1040), Guid("CFB7EEE5-1BE6-47B5-A28D-28FFD231A442")]
    public interface IAutoLicenseDTM2 : LANLAVAN.C4DC.Interop.IAutoLicenseDTM
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        string GetFrameName();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLicenseType();
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        string GetUser();
    }
}
