#pragma warning disable 1591

namespace GraphBuilderLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The graph manager: it builds the preview and produce graphs of the production given to
    /// SetProduction, plays them, and reports through IVCEGraphManagerEvents.
    /// </summary>
    [ComImport, Guid("6F2B1D84-0C3E-4A9B-8E57-1B4D7A9C2E30"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVCEGraphManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetProduction([In, MarshalAs(UnmanagedType.IUnknown)] object pProductionData, [In] int start, [In] int bUpdate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetProductionData([MarshalAs(UnmanagedType.IUnknown)] out object ppProductionData);

        /// <summary>
        /// The context is a set of flag bits (0x80000 is the high-quality decoding bit); the
        /// object is the produce template, or null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGraphContext(ref int pContext, [MarshalAs(UnmanagedType.IUnknown)] ref object ppTemplate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetGraphContext([In] int context, [In, MarshalAs(UnmanagedType.IUnknown)] object pTemplate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Preview([In] int start);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Produce([In, MarshalAs(UnmanagedType.BStr)] string bsFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void PlayGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void PauseGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void StopGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void PlayCue();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void PlayReview();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Seek([In] uint dwSeekType, [In] double dPos);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGraphTime(ref double pdTime);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGraphState(ref uint pdwState);

        /// <summary>
        /// 1 is the preview graph, 2 the produce graph, 0 none.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetGraphType();

        /// <summary>
        /// Writes into *ppBuffer a CoTaskMem buffer of size.cx * size.cy Pbgra32 pixels, which the
        /// caller frees with FreeCoTaskMem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExtractThumbnail([In] double dTime, [In] tagSIZE size, [In] IntPtr ppBuffer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResizePreviewWindow([In] ref tagRECT pRect);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetParentWindowEx([In, ComAliasName("stdole.OLE_HANDLE")] int hWnd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Terminate();
    }

    [ComVisible(false)]
    [TypeLibType(16)]
    [ComEventInterface(typeof(IVCEGraphManagerEvents), typeof(IVCEGraphManagerEvents_EventProvider))]
    public interface IVCEGraphManagerEvents_Event
    {
    }

    /// <summary>
    /// The clean-up that Dispose and the finalizer run.
    /// </summary>
    internal sealed partial class IVCEGraphManagerEvents_EventProvider
    {
        ~IVCEGraphManagerEvents_EventProvider()
        {
            UnadviseAll();
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        private void UnadviseAll()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    return;
                try
                {
                    foreach (IVCEGraphManagerEvents_SinkHelper sink in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
                catch (Exception)
                {
                }
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
