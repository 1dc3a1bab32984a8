#pragma warning disable 1591

namespace GraphBuilderLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The runtime binds this interface to the COM interface with this IID through an
    /// IUnknown-based vtable, so slots follow declaration order; reordering, inserting or removing
    /// methods would shift every later slot and call the wrong native entry.
    /// </summary>
    [ComImport, Guid("3E1A087C-CBF7-485F-8320-B4840E4DA674"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVCEGraphManagerEvents
    {

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyGraphState([In] uint dwGraphType, [In] uint dwGraphState);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyGraphPosition([In] uint dwGraphType, [In] double dblPos);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyMsg([In] uint dwGraphType, [In] int lMsg, [In] int lParam1, [In] int lParam2);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyGraphEvent([In] uint dwGraphType, [In] int lEvent, [In] int lParam1, [In] int lParam2);

        /// <summary>
        /// Unlike the other callbacks, this one and NotifyPlaybackError carry no graph type
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyPlaybackComplete();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyPlaybackError(int lErrorCode);
    }

    /// <summary>
    /// Kept out of COM type export; its parameter list matches NotifyGraphEvent, so a handler can
    /// receive exactly what that callback delivers.
    /// </summary>
    [ComVisible(false)]
    public delegate void IVCEGraphManagerEvents_NotifyGraphEventEventHandler([In] uint dwGraphType, [In] int lEvent, [In] int lParam1, [In] int lParam2);

    [ComVisible(false)]
    public delegate void IVCEGraphManagerEvents_NotifyGraphPositionEventHandler([In] uint dwGraphType, [In] double dblPos);

    [ComVisible(false)]
    public delegate void IVCEGraphManagerEvents_NotifyGraphStateEventHandler([In] uint dwGraphType, [In] uint dwGraphState);

    [ComVisible(false)]
    public delegate void IVCEGraphManagerEvents_NotifyMsgEventHandler([In] uint dwGraphType, [In] int lMsg, [In] int lParam1, [In] int lParam2);

    /// <summary>
    /// Parameterless, matching NotifyPlaybackComplete; the error delegate below likewise carries
    /// only the single error code.
    /// </summary>
    [ComVisible(false)]
    public delegate void IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler();

    [ComVisible(false)]
    public delegate void IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler(int lErrorCode);

    /// <summary>
    /// Fields are laid out in declared order with alignment capped at 4 bytes, which must match the
    /// native definition; changing a field's order or type moves every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct VCEGraphCreateContext
    {
        public uint nSize;
        public tagSIZE videoSize;
        public uint dwFrameRate;
        public int nAudioChannel;
        public uint dAudioSampleRate;
        public int nBitsPerSample;
        public int nAudioChunkSize;
        /// <summary>
        /// The string is marshaled as a BSTR, which makes the struct non-blittable, so the
        /// marshaler builds a native copy rather than pinning the managed value.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrAudioFile;
    }

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated; callers reach the object only
    /// through the interfaces listed here.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("BBEEC344-6D7E-4EA5-911D-714D1C262A48"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComConversionLoss]
    public class VCEGraphBuilderClass : IVCEGraphBuilder, VCEGraphBuilder
    {
        /// <summary>
        /// The context is passed by reference, so the native side reads the marshaled copy of the
        /// caller's struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetGraphContext([In, ComAliasName("GraphBuilderLib.VCEGraphCreateContext")] ref VCEGraphCreateContext pGraphParam, [In] int mode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PreviewPanels([In] int start, [In] int stop);

        /// <summary>
        /// The template is passed as a raw IUnknown and the output file name as a BSTR; start and
        /// stop are forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ProducePanels([In] int start, [In] int stop, [MarshalAs(UnmanagedType.IUnknown)] object piXMLTemplate, [In, MarshalAs(UnmanagedType.BStr)] string bsFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PlayGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void StopGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SeekGraph([In] double pos);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PauseGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void BuildAudioEditGraph([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkEffect);

        /// <summary>
        /// The scene-detect object comes back as an IUnknown wrapped in a runtime callable wrapper;
        /// callers query it for the interface they need.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void BuildSceneDetectGraph([In] double dSensitivity, [In] tagSIZE thumbSize, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkSceneDetect);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ClearGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGraphTime(out double dTime);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGraphDuration(out double dTime);

        /// <summary>
        /// The start time is output only, while the end time is ref, so the caller's current value
        /// is sent in and the returned value overwrites it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGraphStartEndPos(out double dStartTime, ref double dEndTime);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void TerminateGraph();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetGraphState(out uint pdwState);

        /// <summary>
        /// The int flags default to 1 and 0; because C# bakes defaults in at each call site,
        /// changing them here affects only callers compiled afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddVideoEffect([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkEffect, [In] int bSeek = 1, [In] int bUpdateOnly = 0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveVideoEffect([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkEffect);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddAudioEffect([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkEffect, [In] int bSeek = 1);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAudioEffect([In, MarshalAs(UnmanagedType.IUnknown)] object pUnkEffect);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateEffect([In, MarshalAs(UnmanagedType.IUnknown)] object piUnkEffect);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdatePanZoomEffect([In, MarshalAs(UnmanagedType.IUnknown)] object piUnkEffect);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void UpdateBackground();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PlayCue();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PlayReview();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProductionData([In, MarshalAs(UnmanagedType.IUnknown)] object pSbdDataUnk);

        /// <summary>
        /// The caller supplies the buffer pointer and owns its memory; the native side writes
        /// through it, and pSize receives an int on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetSmartMpegInfo([In] uint dwInterlaceFlags, [In] uint dwInterlaceInfo, [Out] IntPtr pMpegInfo, out int pSize);

        /// <summary>
        /// Under COM interop a bool parameter marshals as VARIANT_BOOL by default, and the estimate
        /// is returned through the out double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void EstimateProductionSize([In] bool bInterlaced, [In] uint dwFrameRate, [In] tagSIZE frameSize, [In] uint dwVideoBitRate, [In] uint dwAudioBitRate, [In] bool bVariableBitRate, out double pEstimatedSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ComputeSlideShowPercentage(out int pSlideShowPercent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetActiveStartEndPos(double dStartTime, double dEndTime);

        /// <summary>
        /// Takes the window handle as a remotable handle structure, whereas SetParentWindowEx below
        /// takes a plain int handle value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetParentWindow([In, ComAliasName("GraphBuilderLib.wireHWND")] ref _RemotableHandle hWnd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetParentWindow([Out, ComAliasName("GraphBuilderLib.wireHWND")] IntPtr hWnd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ResizePreviewWindow([In] ref tagRECT pRect);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetVideoMixer([MarshalAs(UnmanagedType.IUnknown)] out object ppiUnk);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAudioFilterOut([MarshalAs(UnmanagedType.IUnknown)] out object ppiUnk);

        /// <summary>
        /// The interface GUID is passed by value, and whatever object comes back is returned as an
        /// IUnknown wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindInterface([In] uint dwWhere, [In] Guid guidInterface, [MarshalAs(UnmanagedType.IUnknown)] out object ppiInterface);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void FindGraphItem([In] int lID, [MarshalAs(UnmanagedType.IUnknown)] out object ppiItem);

        /// <summary>
        /// Each ref argument is marshaled in both directions, so whatever the caller holds is sent
        /// and the native results replace it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAudioFilters([MarshalAs(UnmanagedType.IUnknown)] ref object pAudioConvert, [MarshalAs(UnmanagedType.IUnknown)] ref object pLooper, [MarshalAs(UnmanagedType.IUnknown)] ref object pMixer, ref int pPin);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetOutputPins([MarshalAs(UnmanagedType.IUnknown)] out object ppVPin, [MarshalAs(UnmanagedType.IUnknown)] out object ppAPin);

        /// <summary>
        /// Returns a stream interface the native side creates; the caller receives it as a runtime
        /// callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SaveToStream([MarshalAs(UnmanagedType.Interface)] out IStream ppiStream);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Terminate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAutoShowPreview([In] bool bAutoShow);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAutoShowPreview(out bool pbAutoShow);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSoftwareProcessing([In] bool bRenderSW);

        /// <summary>
        /// The handle travels as a 32-bit OLE_HANDLE int, so the value must fit in 32 bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetParentWindowEx([In, ComAliasName("stdole.OLE_HANDLE")] int hWnd);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetParentWindowEx([ComAliasName("stdole.OLE_HANDLE")] out int hWnd);
    }
}
