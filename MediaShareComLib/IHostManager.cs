/*
 * Lists the hosts held by a native COM object by position. GetHostCount gives the count, and
 * GetHost returns one host by index, typed as the HostClass wrapper rather than as IHost.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [Guid("3A0E1A0A-08E4-4168-A149-71F6B712329F")]
  [ComImport]
  public interface IHostManager {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    void GetHostCount([Out] out int outCount);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void GetHost([In] int inIndex, [MarshalAs(UnmanagedType.Interface), Out] out HostClass outHost);
  }
}
