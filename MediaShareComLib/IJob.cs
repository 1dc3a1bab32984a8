/*
 * Controls one job object over COM. Run and Cancel take no arguments and return nothing, so their
 * effect can only be seen through GetProgress, GetOwner or a failing HRESULT, which surfaces as a
 * COM exception. Progress is an int whose scale is not declared here.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [Guid("C641B45B-C867-47AD-9E73-FC064ED0FE24")]
  [ComImport]
  public interface IJob {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    void Run();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void Cancel();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(3)]
    void GetOwner([MarshalAs(UnmanagedType.BStr), Out] out string outOwner);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(4)]
    void GetProgress([Out] out int outProgress);
  }
}
