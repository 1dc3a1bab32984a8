/*
 * Creates a media object and returns it as the MediaClass wrapper through an out parameter. inPath
 * is optional and defaults to an empty string when omitted.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [Guid("A7E4AB66-FFD1-4BF6-8D5D-0B2A641FFFB5")]
  [ComImport]
  public interface IMediaManager {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    void CreateMedia([MarshalAs(UnmanagedType.Interface), Out] out MediaClass outMedia, [MarshalAs(UnmanagedType.BStr), In, Optional, DefaultParameterValue("")] string inPath);
  }
}
