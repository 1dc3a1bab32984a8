/*
 * Wraps a native host object that holds a list of accounts and offers ways to sign in. Accounts
 * are handled by position: GetAccountCount reports how many there are, GetAccount and
 * RemoveAccount take an index, and AddAccount takes an existing account object. Two sign-in paths
 * return a new account through an out parameter. In the first, YouTubePreAuthenticate returns a
 * token and a URL, and YouTubeAuthenticate then takes a pre-authentication string and a display
 * name. In the second, a single GoFishAuthenticate call takes a user name, a password and a
 * display name.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("80F8C968-20B1-4A76-9FAB-B92080BC9D22")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IHost {
    /// <summary>
    /// Takes a property bag and returns an IProperties. A suitable bag can come from
    /// IMediaShareManager.CreatePropertyBag, which returns this same type.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProperties CreateAccount([In, MarshalAs(UnmanagedType.Interface)] IProperties pBag);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void GetDisplayName([MarshalAs(UnmanagedType.BStr), Out] out string outDisplayName);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(3)]
    void GetUniqueID([MarshalAs(UnmanagedType.BStr), Out] out string outUniqueID);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(4)]
    void GetAccountCount([Out] out int outCount);
    /// <summary>
    /// The declaration sets no bounds on inIndex, so read GetAccountCount first to know how many
    /// positions exist.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(5)]
    void GetAccount([In] int inIndex, [MarshalAs(UnmanagedType.Interface), Out] out AccountClass outAccount);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(6)]
    void AddAccount([MarshalAs(UnmanagedType.Interface), In] AccountClass inAccount);
    /// <summary>
    /// The answer comes back as an int out value rather than a bool, so test it against zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(7)]
    void IsYouTube([Out] out int outIsYouTube);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(8)]
    void YouTubePreAuthenticate([MarshalAs(UnmanagedType.BStr), Out] out string outPreToken, [MarshalAs(UnmanagedType.BStr), Out] out string outAuthenticationUrl);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(9)]
    void YouTubeAuthenticate([MarshalAs(UnmanagedType.BStr), In] string inPreAuthenticate, [MarshalAs(UnmanagedType.BStr), In] string inDispalyName, [Out, MarshalAs(UnmanagedType.Interface)] out AccountClass outAccount);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(10)]
    void IsGoFish([Out] out int outIsGoFish);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(11)]
    void GoFishAuthenticate([MarshalAs(UnmanagedType.BStr), In] string inUserName, [MarshalAs(UnmanagedType.BStr), In] string inPassword, [MarshalAs(UnmanagedType.BStr), In] string inDispalyName, [Out, MarshalAs(UnmanagedType.Interface)] out AccountClass outAccount);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(12)]
    void RemoveAccount([In] int inIndex);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(13)]
    void GetNewAccountUrl([MarshalAs(UnmanagedType.BStr), Out] out string outUrl);
    /// <summary>
    /// Returns a VARIANT as an untyped object. Its contents are not typed here, so callers must
    /// check the runtime type before casting.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(14)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object GetCategories();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(15)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProperties GetHostProperties();
  }
}
