/*
 * Declares a dual COM interface whose single Import call passes a file name as a BSTR and a target
 * object as IUnknown.
 */
namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("8030F576-AF40-499A-AB3D-9E9EEB392F27")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPSSDImporter
    {
        void Import([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename, [In, MarshalAs(UnmanagedType.IUnknown)] object piSbdData);
    }
}
