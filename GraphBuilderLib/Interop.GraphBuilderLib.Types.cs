/*
 * Gives the graph builder library's interop shapes: coclass interfaces that `new` can instantiate,
 * and structs whose sequential layout and packing must match the native definitions field for
 * field, because the marshaler lays them out in exactly that order.
 */
#pragma warning disable 1591

namespace GraphBuilderLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Default interface of VCEGraphBuilderClass; the program calls none of its methods.
    /// </summary>
    [ComImport, Guid("8C5A0E17-4B2D-4F93-9A61-D0E3B7F52C48"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVCEGraphBuilder
    {
    }

    /// <summary>
    /// Carries IVCEGraphBuilder's GUID, so `new VCEGraphBuilder()` creates a VCEGraphBuilderClass
    /// seen through this interface.
    /// </summary>
    [ComImport, Guid("8C5A0E17-4B2D-4F93-9A61-D0E3B7F52C48"), CoClass(typeof(VCEGraphBuilderClass))]
    public interface VCEGraphBuilder : IVCEGraphBuilder
    {
    }

    [ComImport, Guid("B96D2BDA-DA5B-4262-9A10-E840BE1CEE1A"), CoClass(typeof(GenerateNoiseFilterClass))]
    public interface GenerateNoiseFilter : IGenerateNoiseFilter
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagSIZE
    {
        /// <summary>
        /// Width and height in pixels; for ExtractThumbnail a 160 by 120 size asks for 19,200
        /// Pbgra32 pixels, which is 76,800 bytes at four bytes each.
        /// </summary>
        public int cx;
        public int cy;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagRECT
    {
        /// <summary>
        /// Edges, not a size: the width is right minus left, so left 10 and right 330 give 320.
        /// </summary>
        public int left;
        public int top;
        public int right;
        public int bottom;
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
    /// Pack 8 keeps the 64-bit QuadPart at its native alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _LARGE_INTEGER
    {
        public long QuadPart;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ULARGE_INTEGER
    {
        public ulong QuadPart;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct tagSTATSTG
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwcsName;
        public uint type;
        public _ULARGE_INTEGER cbSize;
        public System.Runtime.InteropServices.ComTypes.FILETIME mtime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ctime;
        public System.Runtime.InteropServices.ComTypes.FILETIME atime;
        public uint grfMode;
        public uint grfLocksSupported;
        public Guid clsid;
        public uint grfStateBits;
        public uint reserved;
    }
}
