/*
 * Imports a dual COM interface describing one source file: its name, duration, in and out points,
 * type, and pan-zoom, transparency and interlacing settings. Member order matches the native
 * vtable and must not change.
 */
namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("97F4E1BA-501B-49E1-BC1B-7AAFD3AFC51D")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISourceFile
    {
        void GetPanZoomEffect([MarshalAs(UnmanagedType.IUnknown)] out object ppiPanZoomEffect);
        void PutPanZoomEffect([In, MarshalAs(UnmanagedType.Interface)] IXMLDOMNode ipParams);
        /// <summary>
        /// A bool in a COM interface method marshals by default as a VARIANT_BOOL.
        /// </summary>
        void GetEditableState(out bool pVal);
        void PutEditableState([MarshalAs(UnmanagedType.IUnknown)] object pMFP);
        void GetInterlacedSettings(out uint pType, out uint pInfo);
        void PutInterlacedSettings([In] uint dwType, [In] uint dwInfo);
        void GetTransparencyData([MarshalAs(UnmanagedType.Interface)] out IXMLDOMNode ppiPanZoomEffect);
        /// <summary>
        /// bUpdate is a plain int rather than a bool, so pass zero or nonzero.
        /// </summary>
        void PutTransparencyData([In, MarshalAs(UnmanagedType.Interface)] IXMLDOMNode ipParams, [In] int bUpdate);
        string FileName { [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// In and out points are seconds into the file.
        /// </summary>
        double InPoint { get; set; }
        double OutPoint { get; set; }
        double FileDuration { get; }
        /// <summary>
        /// 0 audio, 1 still, 2 video.
        /// </summary>
        short SourceType { get; }
    }
}
