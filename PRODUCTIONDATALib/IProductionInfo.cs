/*
 * Imports a dual COM interface for a production's duration, editing frame rate, aspect ratio,
 * background settings and XML metadata nodes keyed by BSTR tags. Declaration order sets the vtable
 * layout, so members must stay in place.
 */
namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("CCA73A1F-BF75-4D3D-9FDB-9ACBFA565AE0")]
    [ComImport]
    [ComConversionLoss]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProductionInfo
    {
        double ComputeDuration();
        void GetSpecialEffectObject([MarshalAs(UnmanagedType.IUnknown)] out object ppiSpecialEffect);
        void PutSpecialEffectObject([In, MarshalAs(UnmanagedType.Interface)] IXMLDOMNode ipParams);
        void SetMetaData([In, MarshalAs(UnmanagedType.BStr)] string bsTag, [In, MarshalAs(UnmanagedType.Interface)] IXMLDOMNode piNode);
        void GetMetaData([In, MarshalAs(UnmanagedType.BStr)] string bsTag, [MarshalAs(UnmanagedType.Interface)] out IXMLDOMNode ppiNode);
        void RemoveMetaData([In, MarshalAs(UnmanagedType.BStr)] string bsTag);
        void SetBackgroundColor(uint Color);
        void GetBackgroundColor(ref uint pColor);
        void SetBackgroundImage([MarshalAs(UnmanagedType.BStr)] string bsImageFile, bool bTile);
        void GetBackgroundImage([MarshalAs(UnmanagedType.BStr)] ref string bsImageFile, ref bool pbTile);
        void SetBackgroundGradient(uint nRows, uint nCols, ref uint pColors);
        /// <summary>
        /// ppColors is an untyped IntPtr, so the marshaler passes the address unchanged and the
        /// caller must provide and read that memory itself.
        /// </summary>
        void GetBackgroundGradient(ref uint pnRows, ref uint pnCols, IntPtr ppColors);
        double Duration { get; }
        double EditingFrameRate { get; set; }
        /// <summary>
        /// These two properties have setters only, so their values cannot be read back through this
        /// interface.
        /// </summary>
        ENM_BACKGROUND_TYPE BackgroundType { [param: In] set; }
        double AspectRatio { [param: In] set; }
    }
}
