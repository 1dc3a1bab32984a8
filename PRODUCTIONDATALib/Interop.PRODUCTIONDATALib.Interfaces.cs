/*
 * Declares the managed side of a native production-editing component, as COM interfaces plus two
 * enums, so C# code can call native objects through runtime-callable wrappers. IEditData builds
 * content by adding, replacing and deleting sources, effects, audio and transitions, and hands
 * each new item back as a bare IUnknown; callers can then query that object for the other
 * interfaces here. No state lives on the managed side: every call goes straight to the native
 * object. Data crosses as BSTR strings, DOM nodes, times as doubles, and raw pointers the caller
 * must manage.
 */
namespace PRODUCTIONDATALib
{
    
    /// <summary>
    /// Values 1 through 12 follow the standard DOM nodeType numbering. NODE_INVALID is 0 and lies
    /// outside that range, so an uninitialized field of this enum reads as NODE_INVALID rather than
    /// as a real node kind.
    /// </summary>
    public enum DOMNodeType
    {
        
        NODE_INVALID = 0,
        
        NODE_ELEMENT = 1,
        
        NODE_ATTRIBUTE = 2,
        
        NODE_TEXT = 3,
        
        NODE_CDATA_SECTION = 4,
        
        NODE_ENTITY_REFERENCE = 5,
        
        NODE_ENTITY = 6,
        
        NODE_PROCESSING_INSTRUCTION = 7,
        
        NODE_COMMENT = 8,
        
        NODE_DOCUMENT = 9,
        
        NODE_DOCUMENT_TYPE = 10,
        
        NODE_DOCUMENT_FRAGMENT = 11,
        
        NODE_NOTATION = 12,
    }
    
    /// <summary>
    /// Numbering starts at 1, so default(ENM_BACKGROUND_TYPE), which is 0, matches no named member;
    /// check for it before treating a value as a fill kind.
    /// </summary>
    public enum ENM_BACKGROUND_TYPE
    {
        
        enFillColor = 1,
        
        enFillImage = 2,
        
        enFillGradient = 3,

        /// <summary>
        /// This is an alias with the same value as enFillColor, 1. A switch can list only one of
        /// the two names, because both labels would be the same constant. Enum.ToString on 1 may
        /// print either name.
        /// </summary>
        ENM_BACKGROUND_COLOR = enFillColor,
    }
    
    /// <summary>
    /// InterfaceType(1) is InterfaceIsIUnknown, so members map to vtable slots in declaration order
    /// after the three IUnknown slots. Reordering, inserting or removing a member here, including a
    /// property accessor, shifts every later slot and makes calls land on the wrong native method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComConversionLoss()]
    [System.Runtime.InteropServices.InterfaceType(1)]
    [System.Runtime.InteropServices.Guid("8D660197-7C71-49B2-B250-E968FC3F9027")]
    public interface IAudioInfo
    {
        
        /// <summary>
        /// The count goes by reference, so native code can both read it and write it back. pEvents
        /// is a raw pointer: the marshaler copies nothing, so the caller owns any buffer behind it
        /// and must read the results out of unmanaged memory itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMixLevels(ref uint pdwEvCount, System.IntPtr pEvents);
        
        /// <summary>
        /// Same shape as GetMixLevels, with the same rule that the caller supplies and reads the
        /// pEvents memory.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetRelativeMixLevels(ref uint pdwEvCount, System.IntPtr pEvents);
        
        /// <summary>
        /// RemoveMixLevel takes only a time and ReplaceMixLevel takes an old time plus a new time
        /// and level, so a mix point is addressed by its time. ReplaceMixLevel can therefore both
        /// move a point and change its level in one call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddMixLevel(double dTime, double dLevel);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveMixLevel(double dTime);
        
        /// <summary>
        /// Takes no arguments and clears every mix point at once, unlike RemoveMixLevel, which
        /// targets a single time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAllLevels();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReplaceMixLevel(double dTime, double dNewTime, double dNewLevel);
        
        /// <summary>
        /// plEQKey is ref rather than out, so C# requires the variable to be assigned before the
        /// call, and its value is also passed in.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCurrentEqualizerKey(ref int plEQKey);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetCurrentEqualizerKey(int lEQKey);
        
        /// <summary>
        /// Each ref float passes the address of one float, with no length attached. To hand over
        /// several values, pass the first element of a float array by reference, for example ref
        /// freqs[0]. Any element count must come from the integer arguments, because the pointer
        /// carries none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetEqualizerModel(int lKeyBandsNo, int lFFTLength, ref float pFreq, ref float pValues);

        /// <summary>
        /// The frequency and value outputs arrive as IntPtr, so nothing is copied into managed
        /// arrays. The caller reads them with Marshal methods and owns whatever lifetime rules go
        /// with that memory.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetEqualizerModel(int lKeyBandsNo, ref int plFFTLength, System.IntPtr ppFreq, System.IntPtr ppValues);

        /// <summary>
        /// Fade lengths in seconds.
        /// </summary>
        double FadeIn { [param: System.Runtime.InteropServices.In()] set; }

        /// <summary>
        /// Setter only: there is no getter slot, so a fade length cannot be read back through this
        /// interface. Each setter still takes one vtable slot in this position.
        /// </summary>
        double FadeOut { [param: System.Runtime.InteropServices.In()] set; }
    }
    
    /// <summary>
    /// Read through this interface for any object that supports it, such as a piReturn from
    /// IEditData cast to IBaseObject. The cast runs QueryInterface and throws InvalidCastException
    /// if the object lacks the interface.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComConversionLoss()]
    [System.Runtime.InteropServices.InterfaceType(1)]
    [System.Runtime.InteropServices.Guid("7FDA9008-A5B3-460A-BE33-EBA74E4FD61F")]
    public interface IBaseObject
    {
        
        /// <summary>
        /// pThumbnail is a by-value IntPtr, so the pointer itself never comes back. Only the memory
        /// it points at can receive bytes, and the caller must supply that buffer. The size arrives
        /// through pSize.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetThumbnail(out int pSize, [System.Runtime.InteropServices.Out()] System.IntPtr pThumbnail);
        
        /// <summary>
        /// The double is the native out-value. A failing HRESULT surfaces as an exception rather
        /// than as a return code, and the same holds for every method in these interfaces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double GetStartTime();
        
        /// <summary>
        /// Returns two integers through separate out parameters in one call. Both are always
        /// assigned on success, so no initialization is needed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroupIndex(out int plIndex, out int plFirst);
        
        /// <summary>
        /// Is a method in its own slot, separate from the read-only Duration property further down.
        /// The two are distinct native entry points, and this declaration does not show that they
        /// return the same value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double ComputeDuration();
        
        /// <summary>
        /// Metadata is keyed by the BSTR tag. SetMetaData, GetMetaData and RemoveMetaData use the
        /// same key, so a node stored under one tag is read or removed only through that exact
        /// string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetMetaData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsTag, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode piNode);
        
        /// <summary>
        /// The node comes back as an interface reference wrapped by the runtime. Call
        /// Marshal.ReleaseComObject on it only once no other code still uses that wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMetaData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsTag, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IXMLDOMNode ppiNode);
        
        /// <summary>
        /// Takes only the tag, so all data stored under that tag is dropped in one call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveMetaData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsTag);
        
        /// <summary>
        /// Only the address of pThumbnail crosses, so pass the first byte of an array by reference;
        /// any length has to come from lSize alongside it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PutThumbnail([System.Runtime.InteropServices.In()] int lSize, [System.Runtime.InteropServices.In()] ref byte pThumbnail);

        /// <summary>
        /// Read-only property: a single getter slot.
        /// </summary>
        double Duration { get; }

        /// <summary>
        /// ID stays with the object while Panel, its index, changes as panels are added and
        /// deleted.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Panel is the object's position, which the existing ID comment below says shifts as
        /// panels change. Don't cache it across edits; keep ID instead.
        /// </summary>
        int Panel { get; }

        /// <summary>
        /// Has both accessors, so it takes two slots, getter first and then setter.
        /// </summary>
        double Speed { get; set; }
    }
    
    /// <summary>
    /// Edits go through panel-based methods, which take nPanel, and production-level methods, which
    /// drop nPanel. Add* forms take an extra dStartOffset that Append* forms lack. Replace and
    /// Delete forms locate their target by an integer ID. Most methods return the new item as an
    /// IUnknown in piReturn.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.InterfaceType(1)]
    [System.Runtime.InteropServices.Guid("CE519E50-1EDD-4654-B78B-C811CF39F486")]
    public interface IEditData
    {
        
        /// <summary>
        /// pThumb is passed by reference as one byte, so pass the first element of a thumbnail
        /// array with its length in lSize. ipParams carries the effect settings as a DOM node.
        /// piReturn is an out IUnknown that the runtime wraps.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AppendEffect([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] tagENM_LAYER_TYPE enType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.In()] ref byte pThumb, [System.Runtime.InteropServices.In()] int lSize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Matches AppendEffect except for the extra dStartOffset before piReturn, which places the
        /// effect at an offset instead of appending it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddEffect([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] tagENM_LAYER_TYPE enType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.In()] ref byte pThumb, [System.Runtime.InteropServices.In()] int lSize, double dStartOffset, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Takes the ID of the effect being replaced in place of a layer type. The new effect comes
        /// back in piReturn the same way as when adding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReplaceEffect([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] int lOldEffectID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.In()] ref byte pThumb, [System.Runtime.InteropServices.In()] int lSize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Removes by panel, layer and effect ID. Nothing is returned, so a missing ID shows up
        /// only as an exception from a failing HRESULT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteEffect([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] int effectID);
        
        /// <summary>
        /// Production-level counterpart of AppendEffect: the same arguments minus nPanel, so the
        /// effect is not tied to one panel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AppendProductionEffect([System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] tagENM_LAYER_TYPE enType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.In()] ref byte pThumb, [System.Runtime.InteropServices.In()] int lSize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddProductionEffect([System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] tagENM_LAYER_TYPE enType, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.In()] ref byte pThumb, [System.Runtime.InteropServices.In()] int lSize, double dStartOffset, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReplaceProductionEffect([System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] int lOldEffectID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.In()] ref byte pThumb, [System.Runtime.InteropServices.In()] int lSize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Production counterpart of DeleteEffect, addressed by layer and effect ID only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteProductionEffect([System.Runtime.InteropServices.In()] int lLayer, [System.Runtime.InteropServices.In()] int effectID);
        
        /// <summary>
        /// The colour goes across as an unsigned 32-bit value; a value held in an int needs an
        /// explicit cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddSolidColor([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] uint nColorRef, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// The in and out points are doubles, and bUseNativeAudio is a C# bool, which COM interop
        /// marshals as a VARIANT_BOOL by default. That differs from the int-typed flags used
        /// elsewhere here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddSourceFile([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] double dInPoint, [System.Runtime.InteropServices.In()] double dOutPoint, [System.Runtime.InteropServices.In()] bool bUseNativeAudio, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// The trailing window handle is marked optional but is declared by reference as a
        /// _RemotableHandle struct rather than an IntPtr, and it follows piReturn in the argument
        /// list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddTransition([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.ComAliasName("PRODUCTIONDATALib.wireHWND")] ref _RemotableHandle hParentWnd);
        
        /// <summary>
        /// bCreateDefaultPanel is passed as a bool, like bUseNativeAudio; the audio kind is chosen
        /// by tagENM_AUDIO_TYPE.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AppendAudio([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] tagENM_AUDIO_TYPE eAudioType, [System.Runtime.InteropServices.In()] bool bCreateDefaultPanel, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Same as AppendAudio plus dStartOffset, which sits before bCreateDefaultPanel rather than
        /// at the end. Positional calls must keep that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddAudio([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] tagENM_AUDIO_TYPE eAudioType, double dStartOffset, [System.Runtime.InteropServices.In()] bool bCreateDefaultPanel, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// ReplaceAudio and DeleteAudio locate the existing clip by panel and audio ID, the same ID
        /// scheme the effect methods use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReplaceAudio([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] int lOldAudioID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] tagENM_AUDIO_TYPE eAudioType, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteAudio([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] int audioID);
        
        /// <summary>
        /// Production-level audio methods take no panel index. Replacing and deleting go by audio
        /// ID alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AppendProductionAudio([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] tagENM_AUDIO_TYPE eAudioType, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReplaceProductionAudio([System.Runtime.InteropServices.In()] int lOldAudioID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] tagENM_AUDIO_TYPE eAudioType, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Unlike every other Add method, piReturn here is ref, not out. C# requires the variable
        /// to be assigned before the call, and its value is marshaled in as an IUnknown as well as
        /// back out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddProductionAudio([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] tagENM_AUDIO_TYPE eAudioType, double dStartOffset, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] ref object piReturn);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteProductionAudio([System.Runtime.InteropServices.In()] int audioID);
        
        /// <summary>
        /// A single bool switch. This interface offers no getter, so callers that turn updates off
        /// must track that state themselves.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnableGraphUpdate([System.Runtime.InteropServices.In()] bool bUpdate);
        
        /// <summary>
        /// Takes exactly the same offset and object as SplitObject, so a caller can test a split
        /// point before attempting it. The bool result is the native out-value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool CanSplitObject([System.Runtime.InteropServices.In()] double dOffset, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pUnkObject);
        
        /// <summary>
        /// Returns nothing. A split the native side rejects surfaces only as an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SplitObject([System.Runtime.InteropServices.In()] double dOffset, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pUnkObject);
        
        /// <summary>
        /// Both pCPSItemUnk and piCPSLibrary cross as plain IUnknown, so any COM object can be
        /// passed; the native side decides what it accepts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddTransitionEx([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pCPSItemUnk, [System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode ipParams, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object piCPSLibrary, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Like AddSourceFile but with an extra IUnknown, piProdObj, passed in alongside the file
        /// name and points.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddProductionMoniker([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object piProdObj, [System.Runtime.InteropServices.In()] double dInPoint, [System.Runtime.InteropServices.In()] double dOutPoint, [System.Runtime.InteropServices.In()] bool bUseNativeAudio, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Takes no in or out point, unlike AddSourceFile and AddProductionMoniker.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddVOBMoniker([System.Runtime.InteropServices.In()] int nPanel, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] bool bUseNativeAudio, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object piReturn);
        
        /// <summary>
        /// Creates and returns a DOM node for the given source without adding anything; the caller
        /// decides what to do with the node.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateDefaultCenterCropXML([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object piSource, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IXMLDOMNode ppiPanZoomNode);
        
        /// <summary>
        /// UnmanagedType.Struct marshals the object as a VARIANT. A managed object array becomes a
        /// SAFEARRAY of VARIANTs inside it, and a single object becomes a VARIANT holding one
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ApplyAutoMotion([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object varSelectObjectUnks);
    }
    
    /// <summary>
    /// Per-effect view: identity and settings come out together in GetEffectInfo, while PutData
    /// writes the settings back. Member order again fixes the vtable slots.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ComConversionLoss()]
    [System.Runtime.InteropServices.InterfaceType(1)]
    [System.Runtime.InteropServices.Guid("82E60C12-D158-4891-B964-9CA5FC002148")]
    public interface IEffectInfo
    {

        /// <summary>
        /// Returns four things at once: ID, layer, a GUID copied straight into a System.Guid, and
        /// the settings node.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetEffectInfo(out int pdwID, out int pdwLayer, out System.Guid pGUID, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IXMLDOMNode piData);
        
        /// <summary>
        /// The object comes back as a bare IUnknown; query it for whatever interface the caller
        /// needs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetAlphaFileObject([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object ppiAlphaFile);
        
        /// <summary>
        /// The file type is a 16-bit short, so an int value needs an explicit cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PutAlphaFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bsFileName, [System.Runtime.InteropServices.In()] short sType);
        
        /// <summary>
        /// bUpdate is an int rather than a bool, so C# will not convert true or false implicitly;
        /// pass an integer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PutData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IXMLDOMNode piData, [System.Runtime.InteropServices.In()] int bUpdate);
        
        /// <summary>
        /// Same buffer rules as IBaseObject.GetThumbnail: the caller supplies the memory, and only
        /// the size comes back through pSize.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetEffectThumbnail(out int pSize, [System.Runtime.InteropServices.Out()] System.IntPtr pThumbnail);
        
        /// <summary>
        /// DefaultParameterValue(1) means a C# caller that omits bGetText passes 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetEffectName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pVal, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.DefaultParameterValue(1)] int bGetText);
    }

    /// <summary>
    /// Read-only view of a group: one call for its ID, panel range and texts, plus its duration and
    /// start time.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.InterfaceType(1)]
    [System.Runtime.InteropServices.Guid("894DF297-2587-4508-B357-B11EB13C5427")]
    public interface IGroupInfo
    {
        
        /// <summary>
        /// Both strings come back as BSTRs converted to managed strings, and all five outputs
        /// arrive in one call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGroupInfo(out int plID, out int plStartPanel, out int plEndPanel, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bsLabel, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string bsDesc);
        
        /// <summary>
        /// Has the same signature as IBaseObject.ComputeDuration but lives in this interface's own
        /// vtable, so the two are separate calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double ComputeDuration();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double GetStartTime();
    }
    
    /// <summary>
    /// Two marker sets live here. The first is addressed by ID, as in AddMarker, RemoveMarker and
    /// GetMarkerByID. The second, the TL methods, is addressed by index, so an index can point to a
    /// different marker after markers are added or removed.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.InterfaceType(1)]
    [System.Runtime.InteropServices.Guid("5C406162-9F42-4FCE-B1A2-8460175432CF")]
    public interface IMarkerList
    {
        
        /// <summary>
        /// Takes the type as eMarkerType, while GetCount, GetMarker and FindMarker take it as a
        /// plain int, so an enum value must be cast to int there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddMarker([System.Runtime.InteropServices.In()] double fTime, [System.Runtime.InteropServices.In()] eMarkerType lType, out int pID);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveMarker([System.Runtime.InteropServices.In()] int ID);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Clear();
        
        /// <summary>
        /// Counts only the markers of the given type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetCount([System.Runtime.InteropServices.In()] int lType);
        
        /// <summary>
        /// Takes an index together with the same int type as GetCount, and fills a tagMarker
        /// struct.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMarker([System.Runtime.InteropServices.In()] int lIndex, [System.Runtime.InteropServices.In()] int lType, out tagMarker pData);
        
        /// <summary>
        /// Looks up by the ID that AddMarker returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMarkerByID([System.Runtime.InteropServices.In()] int lID, out tagMarker pData);
        
        /// <summary>
        /// Takes a time, a delta and a type, and returns an ID through pID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FindMarker(double fTime, double fDelta, int lType, out int pID);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTime([System.Runtime.InteropServices.In()] int ID, double fTime);
        
        /// <summary>
        /// Links one marker ID to another; both arguments are IDs, not indexes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetLink([System.Runtime.InteropServices.In()] int ID, [System.Runtime.InteropServices.In()] int lTargetID);
        
        /// <summary>
        /// TL-marker methods from here on take an index. Snap, select, link-head, link-tail and
        /// focus each change one flag per call, and the ClearAll and DeselectAll methods reset a
        /// flag across all TL markers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTLMarkerSnapTo([System.Runtime.InteropServices.In()] int lIndex, [System.Runtime.InteropServices.In()] bool bSnapTo);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearAllTLMarkerSnapTo();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SelectTLMarker([System.Runtime.InteropServices.In()] int index, [System.Runtime.InteropServices.In()] bool bSelect);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LinkHeadTLMarker([System.Runtime.InteropServices.In()] int index, [System.Runtime.InteropServices.In()] bool bLink);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LinkTailTLMarker([System.Runtime.InteropServices.In()] int index, [System.Runtime.InteropServices.In()] bool bLink);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetFocusTLMarker([System.Runtime.InteropServices.In()] int index);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeselectAllTLMarker();
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ClearFocusAllTLMarker();
        
        /// <summary>
        /// Returns neither index nor ID, so a caller must use GetTLMarkerCount and GetTLMarkerInfo
        /// to find the new marker. The snap and link flags are ints, not bools.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddTLMarker([System.Runtime.InteropServices.In()] double fTime, [System.Runtime.InteropServices.In()] tagENM_MARKER_STATE enState, [System.Runtime.InteropServices.In()] int bSnapTo, [System.Runtime.InteropServices.In()] int bLinkHead, [System.Runtime.InteropServices.In()] int bLinkTail);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTimeTLMarker([System.Runtime.InteropServices.In()] int index, [System.Runtime.InteropServices.In()] double fTime);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOffsetTLMarker([System.Runtime.InteropServices.In()] int index, [System.Runtime.InteropServices.In()] double fOffset);
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetTLMarkerCount();
        
        /// <summary>
        /// Returns the tagTLMarker struct directly as the native out-value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        tagTLMarker GetTLMarkerInfo([System.Runtime.InteropServices.In()] int lIndex);
        
        /// <summary>
        /// Takes no index or ID, only bTrimMode, so the native side chooses which marker is
        /// removed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveTLMarker(bool bTrimMode);
        
        /// <summary>
        /// The section bounds are ints, matching the index-based TL methods.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveTLSection([System.Runtime.InteropServices.In()] int lStart, [System.Runtime.InteropServices.In()] int lEnd);
    }
    
    /// <summary>
    /// Has one member, so its vtable is IUnknown plus a single slot.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.InterfaceType(1)]
    [System.Runtime.InteropServices.Guid("D0CBE20B-D5D1-486B-99BD-D2F994AE80EE")]
    public interface INativeInfo
    {
        
        /// <summary>
        /// bIgnoreFlag defaults to 0 when omitted. The audio object comes back as a bare IUnknown
        /// for the caller to query.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetNativeAudio([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object pNativeAudio, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.DefaultParameterValue(0)] int bIgnoreFlag);
    }
}
