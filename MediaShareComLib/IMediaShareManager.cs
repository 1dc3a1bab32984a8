/*
 * Declares a COM interface with no DispIds. Initialize takes a docPath string, and
 * CreatePropertyBag returns an IProperties, the same type that IHost.CreateAccount accepts.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("ADA8590A-EEBA-4DED-BD23-FFA6A0884CC1")]
  [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IMediaShareManager {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void Initialize([MarshalAs(UnmanagedType.BStr), In] string docPath);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IProperties CreatePropertyBag();
  }
}
