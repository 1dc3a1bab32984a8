/*
 * Imports a dual COM interface for looking up, copying, pasting and arranging linked audio and
 * effect objects by ID, offset and layer. Because it is a ComImport interface, declaration order
 * fixes the native vtable slots, so reordering members would call the wrong method. Objects come
 * back as IUnknown pointers or VARIANTs, and a failing HRESULT is raised as an exception because
 * no member preserves its signature.
 */
namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("F81CBD5B-1EF3-43E2-BBA5-D1A5FCFBF94E")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IParentObject
    {
        /// <summary>
        /// The result is marshaled as a VARIANT, so callers must check its runtime type before
        /// casting.
        /// </summary>
        void GetLinkedAudio([MarshalAs(UnmanagedType.Struct)] out object pLinkedAudio);
        void GetLinkedEffects([MarshalAs(UnmanagedType.Struct)] out object pLinkedEffects);
        void GetLayerLinkedEffects([In] int lLayer, [MarshalAs(UnmanagedType.Struct)] out object pLinkedEffects);
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object FindAudio([In] int lAudioId);
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object FindEffectById([In] int lID);
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object FindEffect([In] int lLayer, [In] int lID);
        /// <summary>
        /// lObjectID is passed by reference, which marshals as a pointer to an int, with len sent
        /// as a separate value; the file name returns as a BSTR.
        /// </summary>
        void CopyLinkedObjects([In] ref int lObjectID, [In] int len, [MarshalAs(UnmanagedType.BStr)] out string file);
        /// <summary>
        /// Offsets are doubles and layers are ints; all pasted results come back together in one
        /// VARIANT.
        /// </summary>
        void PasteLinkedObjects([In] double dStartOffset, [In] tagENM_AUDIO_TYPE enAudioType, [In] int lLayer, [In, MarshalAs(UnmanagedType.BStr)] string bsFileName, [MarshalAs(UnmanagedType.Struct)] out object varArray);
        void GetEffectAt([In] int lLayer, [In] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkEffect);
        void GetAudioAt([In] tagENM_AUDIO_TYPE eAudioType, [In] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkAudio);
        void GetNextEffect([In] int lLayer, [In] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkEffect);
        void GetNextAudio([In] tagENM_AUDIO_TYPE eAudioType, [In] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkAudio);
        /// <summary>
        /// Positions and layer IDs are separate values here; GetLayerAtPosition and
        /// GetLayerPosition convert between them.
        /// </summary>
        void InsertEffectLayer([In] int lPos, [In] tagENM_LAYER_TYPE enType, out int plLayerID);
        void AppendEffectLayer([In] tagENM_LAYER_TYPE enType, out int plLayerID);
        void GetLayerType([In] int lLayer, out tagENM_LAYER_TYPE pType);
        void GetLayerAtPosition([In] int lPos, out int plLayerID);
        void GetNumberOfLayers(out int plLayers);
        /// <summary>
        /// Both neighbours are returned by a single call as two IUnknown out parameters.
        /// </summary>
        void GetPrevNextEffect([In] int lLayer, [In] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);
        void GetPrevNextAudio([In] tagENM_AUDIO_TYPE eAudioType, [In] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);
        void RemoveEffectLayer([In] int lLayerID);
        void GetLayersByType([In] tagENM_LAYER_TYPE enType, [MarshalAs(UnmanagedType.Struct)] out object varArrayIDs);
        void GetLayerPosition([In] int lLayerID, out int plPos);
        void GetPrevNextLinkedObject([In] double dOffset, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkPrev, [MarshalAs(UnmanagedType.IUnknown)] out object ppiUnkNext);
        void GetFirstEmptyLayer([In] tagENM_LAYER_TYPE enType, out int plLayerID);
    }
}
