/*
 * Describes one media item held by a native COM object. It covers the file path, title,
 * description, category, tags and private flag, each read and written through paired getter and
 * setter methods. FromXml and ToXml move the whole item to and from a single XML string. The
 * remaining methods check the item against named targets, and each returns an int result plus an
 * error string through out parameters. Declaration order fixes the vtable layout and the DispIds
 * fix late binding, so members must not be reordered or renumbered.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("C17CFF53-250E-4743-A2C1-E983905CF839")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IMedia {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    void GetFilePath([MarshalAs(UnmanagedType.BStr), Out] out string outFilePath);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void GetTitle([MarshalAs(UnmanagedType.BStr), Out] out string outTitle);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(3)]
    void SetTitle([MarshalAs(UnmanagedType.BStr), In] string inTitle);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(4)]
    void GetDescription([MarshalAs(UnmanagedType.BStr), Out] out string outDescription);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(5)]
    void SetDescription([MarshalAs(UnmanagedType.BStr), In] string inDescription);
    /// <summary>
    /// The category is exchanged as a VARIANT. GetCategory therefore yields an untyped object whose
    /// runtime type the caller must check, and SetCategory takes an object by ref as declared.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(6)]
    void GetCategory([MarshalAs(UnmanagedType.Struct), Out] out object outCategory);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(7)]
    void SetCategory([MarshalAs(UnmanagedType.Struct), In] ref object inCategory);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(8)]
    void GetTags([MarshalAs(UnmanagedType.BStr), Out] out string outTags);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(9)]
    void SetTags([MarshalAs(UnmanagedType.BStr), In] string inTags);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(10)]
    void IsPrivate([Out] out int outPrivate);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(11)]
    void SetPrivate([In] int inPrivate);
    /// <summary>
    /// FromXml takes the whole item as one XML string, and its counterpart ToXml, two methods
    /// later, returns it as one string.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(12)]
    void FromXml([MarshalAs(UnmanagedType.BStr), In] string inXml);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(13)]
    void ToXml([MarshalAs(UnmanagedType.BStr), Out] out string outXml);
    /// <summary>
    /// SetFilePath comes after the XML methods rather than next to GetFilePath because its vtable
    /// slot follows theirs. Moving it would shift the slot of every later method.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(14)]
    void SetFilePath([MarshalAs(UnmanagedType.BStr), In] string inFilePath);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(15)]
    void IsValidYouTubeMedia([Out] out int outIsValid, [MarshalAs(UnmanagedType.BStr), Out] out string outErrorString);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(16)]
    void IsValidGoFishMedia([Out] out int outIsValid, [MarshalAs(UnmanagedType.BStr), Out] out string outErrorString);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(17)]
    void IsValidSilverlightMedia([Out] out int outIsValid, [MarshalAs(UnmanagedType.BStr), Out] out string outErrorString);
    /// <summary>
    /// inVideoDuration is optional and defaults to 0 when omitted; its unit is not declared here.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(18)]
    void CheckYouTubeFileLimitation([Out] out int outIsValid, [MarshalAs(UnmanagedType.BStr), Out] out string outErrorString, [Optional, In, DefaultParameterValue(0)] int inVideoDuration);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(19)]
    void CheckGoFishFileLimitation([Out] out int outIsValid, [MarshalAs(UnmanagedType.BStr), Out] out string outErrorString);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(20)]
    void CheckSilverlightFileLimitation([Out] out int outIsValid, [MarshalAs(UnmanagedType.BStr), Out] out string outErrorString);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(21)]
    void IsValidAllaNorMedia([Out] out int outIsValid, [MarshalAs(UnmanagedType.BStr), Out] out string outErrorString);
  }
}
