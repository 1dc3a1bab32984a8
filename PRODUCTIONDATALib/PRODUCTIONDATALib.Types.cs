namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The production library's own copy of the XML DOM node, in which metadata and effect
    /// parameters travel.
    /// </summary>
    [Guid("2933BF80-7B36-11D2-B20E-00C04F983E60")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IXMLDOMNode
    {
        string xml { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    public enum tagENM_AUDIO_TYPE
    {
        ENM_AT_REGULAR = 0,
    }

    /// <summary>
    /// Layer kinds of the effect layers; the program names none of them.
    /// </summary>
    public enum tagENM_LAYER_TYPE
    {
    }

    /// <summary>
    /// States of a timeline marker; the program names none of them.
    /// </summary>
    public enum tagENM_MARKER_STATE
    {
    }

    public enum eMarkerType
    {
        MKR_TIME_BASED = 0,
    }

    /// <summary>
    /// Bits of IVCEProductionData.IsDirty.
    /// </summary>
    [Flags]
    public enum VCEPRODUCTIONSTATUSEnum
    {
        VCE_PRODSTAT_PRODDATA_CHANGED = 1,
    }

    public enum VCEPRODUCTIONLOADModeEnum
    {
        VCE_PRODLOAD_DATAONLY = 1,
    }

    /// <summary>
    /// A marker of IMarkerList; the program reads none of its fields.
    /// </summary>
    public struct tagMarker
    {
    }

    /// <summary>
    /// A timeline marker of IMarkerList; the program reads none of its fields.
    /// </summary>
    public struct tagTLMarker
    {
    }

    /// <summary>
    /// Remotable HWND: a context flag followed by the handle (in-process or remote).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _RemotableHandle
    {
        public int fContext;
        public int u;
    }

    /// <summary>
    /// Default interface of the colour clip; its members are those of IBaseObject.
    /// </summary>
    [Guid("3F0C8E21-6B5A-4C7D-9E14-A2B3C4D5E6F7")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IColorObject
    {
    }

    /// <summary>
    /// Link from an effect back to its production; the program calls none of its members.
    /// </summary>
    [Guid("7A1D2C3B-4E5F-4061-8273-94A5B6C7D8E9")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IParentProduction
    {
    }

    [Guid("3F0C8E21-6B5A-4C7D-9E14-A2B3C4D5E6F7")]
    [ComImport]
    [CoClass(typeof(VCEColorObjectClass))]
    public interface VCEColorObject : IColorObject
    {
    }

    [Guid("82E60C12-D158-4891-B964-9CA5FC002148")]
    [ComImport]
    [CoClass(typeof(VCEEffectObjectClass))]
    public interface VCEEffectObject : IEffectInfo
    {
    }

    [Guid("894DF297-2587-4508-B357-B11EB13C5427")]
    [ComImport]
    [CoClass(typeof(VCEGroupObjectClass))]
    public interface VCEGroupObject : IGroupInfo
    {
    }
}
