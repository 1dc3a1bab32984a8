/*
 * Declares runtime-callable wrappers for three COM coclasses, so managed code can create each
 * native object with new and reach its members through the interfaces it lists. Every method and
 * property accessor is extern with InternalCall, so the runtime forwards each call across COM to
 * the native object and no managed logic runs here. The color and group classes share one block of
 * linked-object and effect-layer members, while the effect class carries effect data, alpha file
 * and timing members. Values cross as BSTR strings, interface pointers, VARIANTs and out
 * parameters, and a failing HRESULT comes back as an exception rather than a status code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PRODUCTIONDATALib
{

    /// <summary>
    /// GuidAttribute supplies the CLSID that new VCEColorObjectClass() uses to activate the native
    /// object, and ComImport tells the runtime the type is implemented in COM.
    /// ClassInterfaceType.None means no class interface is generated, so members are reached
    /// through the implemented interfaces. FCanCreate marks the coclass as creatable.
    /// </summary>
    [GuidAttribute("C27D4F5E-B61B-4EF0-BD15-055AC797FEF3")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class VCEColorObjectClass : IColorObject, VCEColorObject, IBaseObject, IMarkerList, IParentObject
    {

        /// <summary>
        /// pThumbnail is an IntPtr passed by value, so native code writes into memory the caller
        /// already owns. The caller must allocate that buffer before the call and free it
        /// afterwards, because the marshaler neither allocates nor copies it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetThumbnail(out int pSize, [OutAttribute()] System.IntPtr pThumbnail);

        /// <summary>
        /// The native result arrives as a plain double because the runtime maps the out-retval
        /// parameter to the return value and turns a failing HRESULT into an exception.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern double GetStartTime();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetGroupIndex(out int plIndex, out int plFirst);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern double ComputeDuration();

        /// <summary>
        /// bsTag crosses as a BSTR and piNode as a COM interface pointer, so the native object
        /// receives a reference to the node itself rather than its text. GetMetaData and
        /// RemoveMetaData take the same kind of tag string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetMetaData([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bsTag, [InAttribute()] [MarshalAs(UnmanagedType.Interface)] IXMLDOMNode piNode);

        /// <summary>
        /// ppiNode comes back wrapped in a runtime callable wrapper that holds a COM reference
        /// until it is collected or released with Marshal.ReleaseComObject.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetMetaData([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bsTag, [MarshalAs(UnmanagedType.Interface)] out IXMLDOMNode ppiNode);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveMetaData([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bsTag);

        /// <summary>
        /// With ref byte, only the address of that one byte is passed. To hand over a buffer of
        /// lSize bytes, pass its first element, for example ref data[0], so the bytes follow
        /// contiguously from that address.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PutThumbnail([InAttribute()] int lSize, [InAttribute()] ref byte pThumbnail);

        /// <summary>
        /// Only a getter is declared, so Duration is read-only from managed code, and every read is
        /// a fresh native call.
        /// </summary>
        public virtual extern double Duration { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        public virtual extern int ID { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        public virtual extern int Panel { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Speed is the only property in the file with a setter; assigning it calls the native put
        /// accessor at once.
        /// </summary>
        public virtual extern double Speed { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; [MethodImplAttribute(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// pID is written back by native code. The ID-keyed members below (RemoveMarker,
        /// GetMarkerByID, SetTime and SetLink) take an int ID, while GetMarker addresses markers by
        /// index plus type.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void AddMarker([InAttribute()] double fTime, [InAttribute()] eMarkerType lType, out int pID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveMarker([InAttribute()] int ID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();

        /// <summary>
        /// lType is a plain int here although AddMarker takes eMarkerType, so an enum value must be
        /// cast to int. GetMarker and FindMarker take it the same way.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int GetCount([InAttribute()] int lType);

        /// <summary>
        /// tagMarker is returned as an out struct that the marshaler copies into the caller's
        /// variable, so later changes to that copy do not reach the native marker.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetMarker([InAttribute()] int lIndex, [InAttribute()] int lType, out tagMarker pData);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetMarkerByID([InAttribute()] int lID, out tagMarker pData);

        /// <summary>
        /// These parameters carry no InAttribute, but as by-value value types they still flow only
        /// into native code. pID is the sole result.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void FindMarker(double fTime, double fDelta, int lType, out int pID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetTime([InAttribute()] int ID, double fTime);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetLink([InAttribute()] int ID, [InAttribute()] int lTargetID);

        /// <summary>
        /// The snap flag here is a bool, whereas AddTLMarker takes its snap and link flags as int,
        /// so callers building markers must convert between the two forms.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetTLMarkerSnapTo([InAttribute()] int lIndex, [InAttribute()] bool bSnapTo);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void ClearAllTLMarkerSnapTo();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SelectTLMarker([InAttribute()] int index, [InAttribute()] bool bSelect);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void LinkHeadTLMarker([InAttribute()] int index, [InAttribute()] bool bLink);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void LinkTailTLMarker([InAttribute()] int index, [InAttribute()] bool bLink);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetFocusTLMarker([InAttribute()] int index);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void DeselectAllTLMarker();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void ClearFocusAllTLMarker();

        /// <summary>
        /// AddTLMarker returns nothing. The timeline marker members around it address markers by
        /// int index, and GetTLMarkerCount gives the count natively.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void AddTLMarker([InAttribute()] double fTime, [InAttribute()] tagENM_MARKER_STATE enState, [InAttribute()] int bSnapTo, [InAttribute()] int bLinkHead, [InAttribute()] int bLinkTail);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetTimeTLMarker([InAttribute()] int index, [InAttribute()] double fTime);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetOffsetTLMarker([InAttribute()] int index, [InAttribute()] double fOffset);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int GetTLMarkerCount();

        /// <summary>
        /// The tagTLMarker struct is returned by value and copied into managed memory, so it is a
        /// snapshot of the native marker at the time of the call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern tagTLMarker GetTLMarkerInfo([InAttribute()] int lIndex);

        /// <summary>
        /// Unlike the other timeline marker members, this one takes no index; only bTrimMode is
        /// passed, and the native object decides what is removed.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveTLMarker(bool bTrimMode);

        /// <summary>
        /// lStart and lEnd are passed as two separate ints.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveTLSection([InAttribute()] int lStart, [InAttribute()] int lEnd);

        /// <summary>
        /// UnmanagedType.Struct on an out object marshals a VARIANT, so pLinkedAudio arrives as
        /// whatever the VARIANT holds. If it carried a SAFEARRAY it becomes a managed array, so
        /// callers must test or cast the runtime type.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLinkedAudio([MarshalAs(UnmanagedType.Struct)] out object pLinkedAudio);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLinkedEffects([MarshalAs(UnmanagedType.Struct)] out object pLinkedEffects);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerLinkedEffects([InAttribute()] int lLayer, [MarshalAs(UnmanagedType.Struct)] out object pLinkedEffects);

        /// <summary>
        /// The return value is marshaled as IUnknown, so the caller receives a bare COM object and
        /// must cast it to a specific interface. That cast performs a QueryInterface and throws if
        /// the interface is not supported.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern object FindAudio([InAttribute()] int lAudioId);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern object FindEffectById([InAttribute()] int lID);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern object FindEffect([InAttribute()] int lLayer, [InAttribute()] int lID);

        /// <summary>
        /// lObjectID goes as a ref int, so native code receives its address. If len describes more
        /// than one value, they must lie contiguously from that variable, as when passing ref
        /// ids[0] of an array. file comes back as a BSTR that is converted to a managed string.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void CopyLinkedObjects([InAttribute()] ref int lObjectID, [InAttribute()] int len, [MarshalAs(UnmanagedType.BStr)] out string file);

        /// <summary>
        /// The offset, audio type, layer and file name all go in by value, and the results come
        /// back in varArray as a VARIANT-held value that must be cast after the call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PasteLinkedObjects([InAttribute()] double dStartOffset, [InAttribute()] tagENM_AUDIO_TYPE enAudioType, [InAttribute()] int lLayer, [InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bsFileName, [MarshalAs(UnmanagedType.Struct)] out object varArray);

        /// <summary>
        /// The effect is returned through an out IUnknown. A null native pointer yields null, so
        /// check the result before casting.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetEffectAt([InAttribute()] int lLayer, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkEffect);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetAudioAt([InAttribute()] tagENM_AUDIO_TYPE eAudioType, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkAudio);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextEffect([InAttribute()] int lLayer, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkEffect);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextAudio([InAttribute()] tagENM_AUDIO_TYPE eAudioType, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkAudio);

        /// <summary>
        /// Layer position (lPos) and layer ID (plLayerID) are separate ints. GetLayerAtPosition and
        /// GetLayerPosition take one and return the other, and RemoveEffectLayer takes the ID.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void InsertEffectLayer([InAttribute()] int lPos, [InAttribute()] tagENM_LAYER_TYPE enType, out int plLayerID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void AppendEffectLayer([InAttribute()] tagENM_LAYER_TYPE enType, out int plLayerID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerType([InAttribute()] int lLayer, out tagENM_LAYER_TYPE pType);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerAtPosition([InAttribute()] int lPos, out int plLayerID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetNumberOfLayers(out int plLayers);

        /// <summary>
        /// Both neighbours come back from one native call as independent out IUnknown values, and
        /// either may be null.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetPrevNextEffect([InAttribute()] int lLayer, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetPrevNextAudio([InAttribute()] tagENM_AUDIO_TYPE eAudioType, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveEffectLayer([InAttribute()] int lLayerID);

        /// <summary>
        /// The layer IDs come back inside a VARIANT, so the caller casts varArrayIDs to the array
        /// type it actually holds.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayersByType([InAttribute()] tagENM_LAYER_TYPE enType, [MarshalAs(UnmanagedType.Struct)] out object varArrayIDs);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerPosition([InAttribute()] int lLayerID, out int plPos);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetPrevNextLinkedObject([InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetFirstEmptyLayer([InAttribute()] tagENM_LAYER_TYPE enType, out int plLayerID);
    }

    /// <summary>
    /// The same COM attributes as the color class apply here with a different CLSID. This class
    /// exposes no marker, layer or linked-object members.
    /// </summary>
    [GuidAttribute("EAB4AE39-FF10-4892-A937-9917F982CA4D")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class VCEEffectObjectClass : IEffectInfo, VCEEffectObject, ISubObject, IParentProduction
    {

        /// <summary>
        /// A single call returns four results: two ints, a Guid copied by value and an XML node
        /// interface pointer. PutData accepts the same kind of node going the other way.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetEffectInfo(out int pdwID, out int pdwLayer, out System.Guid pGUID, [MarshalAs(UnmanagedType.Interface)] out IXMLDOMNode piData);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetAlphaFileObject([MarshalAs(UnmanagedType.IUnknown)] out object ppiAlphaFile);

        /// <summary>
        /// The file name crosses as a BSTR and sType as a 16-bit short, so wider values must be
        /// narrowed before the call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PutAlphaFile([InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bsFileName, [InAttribute()] short sType);

        /// <summary>
        /// bUpdate is passed as an int rather than a bool.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PutData([InAttribute()] [MarshalAs(UnmanagedType.Interface)] IXMLDOMNode piData, [InAttribute()] int bUpdate);

        /// <summary>
        /// GetEffectThumbnail uses the same caller-owned IntPtr buffer contract as GetThumbnail.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetEffectThumbnail(out int pSize, [OutAttribute()] System.IntPtr pThumbnail);

        /// <summary>
        /// bGetText is a C# optional parameter defaulting to 1. The default is compiled into each
        /// call site, so callers that omit it always pass 1.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetEffectName([MarshalAs(UnmanagedType.BStr)] out string pVal, [InAttribute()] int bGetText = 1);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern double ComputeDuration();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern double GetStartTime();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern double GetSpeed();

        /// <summary>
        /// Val is an unsigned 32-bit value, so flag values above int.MaxValue fit without a cast.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetFlags([InAttribute()] uint Val);

        /// <summary>
        /// As on the color class, Duration and ID are getter-only and each read is a native call.
        /// </summary>
        public virtual extern double Duration { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }

        public virtual extern int ID { [MethodImplAttribute(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// This class is activated by its own CLSID under the same attributes as the other two.
    /// </summary>
    [GuidAttribute("D8BB96F1-ED84-402E-BEE5-27F2080CA3A9")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class VCEGroupObjectClass : IGroupInfo, VCEGroupObject, IParentObject
    {

        /// <summary>
        /// All five results are out parameters. The two strings arrive as BSTRs, which the
        /// marshaler converts to managed strings and frees.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetGroupInfo(out int plID, out int plStartPanel, out int plEndPanel, [MarshalAs(UnmanagedType.BStr)] out string bsLabel, [MarshalAs(UnmanagedType.BStr)] out string bsDesc);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern double ComputeDuration();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern double GetStartTime();

        /// <summary>
        /// From here to GetFirstEmptyLayer the signatures match those on VCEColorObjectClass one
        /// for one, so a change to a declaration in one class should be carried over to the same
        /// declaration in the other.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLinkedAudio([MarshalAs(UnmanagedType.Struct)] out object pLinkedAudio);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLinkedEffects([MarshalAs(UnmanagedType.Struct)] out object pLinkedEffects);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerLinkedEffects([InAttribute()] int lLayer, [MarshalAs(UnmanagedType.Struct)] out object pLinkedEffects);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern object FindAudio([InAttribute()] int lAudioId);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern object FindEffectById([InAttribute()] int lID);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern object FindEffect([InAttribute()] int lLayer, [InAttribute()] int lID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void CopyLinkedObjects([InAttribute()] ref int lObjectID, [InAttribute()] int len, [MarshalAs(UnmanagedType.BStr)] out string file);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PasteLinkedObjects([InAttribute()] double dStartOffset, [InAttribute()] tagENM_AUDIO_TYPE enAudioType, [InAttribute()] int lLayer, [InAttribute()] [MarshalAs(UnmanagedType.BStr)] string bsFileName, [MarshalAs(UnmanagedType.Struct)] out object varArray);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetEffectAt([InAttribute()] int lLayer, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkEffect);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetAudioAt([InAttribute()] tagENM_AUDIO_TYPE eAudioType, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkAudio);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextEffect([InAttribute()] int lLayer, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkEffect);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetNextAudio([InAttribute()] tagENM_AUDIO_TYPE eAudioType, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkAudio);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void InsertEffectLayer([InAttribute()] int lPos, [InAttribute()] tagENM_LAYER_TYPE enType, out int plLayerID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void AppendEffectLayer([InAttribute()] tagENM_LAYER_TYPE enType, out int plLayerID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerType([InAttribute()] int lLayer, out tagENM_LAYER_TYPE pType);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerAtPosition([InAttribute()] int lPos, out int plLayerID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetNumberOfLayers(out int plLayers);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetPrevNextEffect([InAttribute()] int lLayer, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetPrevNextAudio([InAttribute()] tagENM_AUDIO_TYPE eAudioType, [InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveEffectLayer([InAttribute()] int lLayerID);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayersByType([InAttribute()] tagENM_LAYER_TYPE enType, [MarshalAs(UnmanagedType.Struct)] out object varArrayIDs);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetLayerPosition([InAttribute()] int lLayerID, out int plPos);

        /// <summary>
        /// The previous and next objects come from one native call based on dOffset alone, without
        /// a layer or audio type.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetPrevNextLinkedObject([InAttribute()] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);

        /// <summary>
        /// plLayerID receives a layer ID, not a position, so it can be passed straight to the
        /// ID-keyed layer members.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetFirstEmptyLayer([InAttribute()] tagENM_LAYER_TYPE enType, out int plLayerID);
    }
}
#pragma warning restore 1591
