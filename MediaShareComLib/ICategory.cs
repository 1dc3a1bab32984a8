/*
 * Exposes a read-only category record as two get-only properties, a BSTR name and an integer ID.
 * Each getter carries the same DispId as its property, so late-bound callers reach it by that
 * number.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("6E794504-12F4-4F08-BE5C-49A8AF1482F6")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface ICategory {
    [DispId(1)]
    string FriendName {
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
      [DispId(1)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(2)]
    int ID {
      [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
      [DispId(2)]
      get;
    }
  }
}
