/*
 * Imports a dual COM interface returning three group indexes and a maximum duration, the latter
 * through a ref double.
 */
namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("3574D6E3-3CD4-4D13-9F34-DA5F8934894B")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITranzitionInfo
    {
        void GetGroupIndexes(out int plPrevIndex, out int plNextIndex, out int plFirst);
        void GetMaximumDuration(ref double pdMaximumDuration);
    }
}
