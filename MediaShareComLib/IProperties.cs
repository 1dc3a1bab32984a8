/*
 * Reads and writes named values on a native property bag. Values pass as VARIANTs and arrive as
 * untyped objects, and Write takes its value by ref as declared. GetCount and GetAt let a caller
 * walk the entries by integer index, with GetAt returning a string for each position.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("A55372A6-75F3-456F-A27A-BCC08EC92C6F")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IProperties {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object Read([MarshalAs(UnmanagedType.BStr), In] string pszPropName);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void Write([MarshalAs(UnmanagedType.BStr), In] string pszPropName, [MarshalAs(UnmanagedType.Struct), In] ref object pVar);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(3)]
    string GetAt([In] int iProp);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(4)]
    int GetCount();
  }
}
