/*
 * Declares a COM-imported dual interface for a native account object; the runtime forwards every
 * call to that object. Each method returns its data through out parameters instead of return
 * values, and strings are marshaled as BSTR. The declared member order fixes the vtable slots and
 * the DispId values fix late-bound dispatch, so members must not be reordered or renumbered.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("F3E72536-F96F-4C63-9A54-BD88B2D75940")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IAccount {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    void GetDisplayName([MarshalAs(UnmanagedType.BStr), Out] out string outName);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void GetUserName([MarshalAs(UnmanagedType.BStr), Out] out string outUserName);
    /// <summary>
    /// Takes a media cookie string and returns two URL strings. embedInstructions comes back as a
    /// VARIANT, so it arrives as an untyped object whose runtime type the caller must check before
    /// using it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(3)]
    void GetMediaLinks([MarshalAs(UnmanagedType.BStr), In] string inMediaCookie, [MarshalAs(UnmanagedType.BStr), Out] out string outPlayUrl, [MarshalAs(UnmanagedType.BStr), Out] out string outThumbnailUrl, [MarshalAs(UnmanagedType.Struct), Out] out object embedInstructions);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(4)]
    void GetYsiInfo([MarshalAs(UnmanagedType.BStr), Out] out string outAccounType, [MarshalAs(UnmanagedType.BStr), Out] out string outAccountTypeLabel, [Out] out int outMaxFileSize, [Out] out int outBatchCapacity, [Out] out int outMaxRecipients, [Out] out int outTopUser);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(5)]
    void GetAllanorInfo([Out] out int outMaxFileSize, [Out] out int outLengthLimit);
  }
}
