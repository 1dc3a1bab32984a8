#pragma warning disable 1591

namespace VWGraphProLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Effect side of the graph-processing object: it works on the production handed to
    /// ProductionData.
    /// </summary>
    [ComImport]
    [Guid("5B1C6C0E-3F4A-4F7E-9D2B-6A1E0C7B8D21")]
    [TypeLibType(4288)]
    public interface IEffectImp
    {
        [DispId(1)]
        object ProductionData { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [param: In, MarshalAs(UnmanagedType.IUnknown)] set; }

        /// <summary>
        /// Puts a transition of the named style ("Dissolves" or "Random") between every two clips.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void AutoTransitionStyle([In][ComAliasName("stdole.OLE_HANDLE")] int hwnd, [In][MarshalAs(UnmanagedType.BStr)] string style);
    }

    /// <summary>
    /// Graphics-card checks; each Check method reports a failure by throwing.
    /// </summary>
    [ComImport]
    [Guid("9E0A4F35-6C1D-4B8A-A1E7-3D5F2B9C0E64")]
    [TypeLibType(4288)]
    public interface IGraphicsDiagnostic
    {
        [DispId(1)]
        string AdapterName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void CheckVideoCoreComponents();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void CheckVideoMixingRenderer9();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void CheckVCGVideoMixer();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void CheckVideoDriverDate([In][MarshalAs(UnmanagedType.BStr)] string cardInfoFile);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void CheckKnownVideoCard([In][MarshalAs(UnmanagedType.BStr)] string cardInfoFile);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool RunDiagnostic();
    }

    /// <summary>
    /// Launch permission, implemented by the diagnostic object beside IGraphicsDiagnostic.
    /// </summary>
    [ComImport]
    [Guid("2D7B9E41-8A3C-4E56-B0F1-7C4A6D2E9B13")]
    [TypeLibType(4288)]
    public interface ISonicPermits
    {
        /// <summary>
        /// The returned code is an eHomePermitsReturnCode value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        int PermissionToLaunch([In][MarshalAs(UnmanagedType.BStr)] string componentName);
    }

    /// <summary>
    /// Codes of ISonicPermits.PermissionToLaunch; the program names none of them.
    /// </summary>
    public enum eHomePermitsReturnCode
    {
    }

    [ComImport]
    [Guid("E286F8E2-DCF0-4A84-A4CB-0F813AF7C7FD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(4096)]
    public interface _IGraphProcessEvents
    {
    }

    [ComVisible(false)]
    [TypeLibType(16)]
    [ComEventInterface(typeof(_IGraphProcessEvents), typeof(_IGraphProcessEvents_EventProvider))]
    public interface _IGraphProcessEvents_Event
    {
    }
}
