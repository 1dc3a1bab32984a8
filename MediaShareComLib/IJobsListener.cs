/*
 * Defines the callback interface for job events, plus one delegate for each callback with matching
 * parameters. The interface derives from IUnknown and has no DispIds, so calls bind purely by
 * vtable slot and its six methods must keep their declared order. The delegates are marked
 * ComVisible(false), which hides them from COM; their signatures match the six callbacks one for
 * one.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComVisible(false)]
  public delegate void IJobsListener_OnAddJobEventHandler([In] int inIndex);

  [ComVisible(false)]
  public delegate void IJobsListener_OnDeleteJobEventHandler([In] int inIndex);

  [ComVisible(false)]
  public delegate void IJobsListener_OnJobCancelEventHandler();

  /// <summary>
  /// inErrorStr and inErrorCode are optional and default to an empty string and 0. A handler can
  /// therefore be invoked with only the first three arguments.
  /// </summary>
  [ComVisible(false)]
  public delegate void IJobsListener_OnJobCompleteEventHandler([In] int inSucceed, [MarshalAs(UnmanagedType.BStr), In] string inMediaCookie, [MarshalAs(UnmanagedType.BStr), In] string inDetails, [MarshalAs(UnmanagedType.BStr), In, Optional, DefaultParameterValue("")] string inErrorStr, [In, DefaultParameterValue(0), Optional] int inErrorCode);

  [ComVisible(false)]
  public delegate void IJobsListener_OnJobStartEventHandler();

  [ComVisible(false)]
  public delegate void IJobsListener_OnProgressEventHandler([In] int inProgress);

  [Guid("D691DF52-F306-4F02-A40A-18215F911EA3")]
  [TypeLibType(TypeLibTypeFlags.FOleAutomation)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport]
  public interface IJobsListener {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnAddJob([In] int inIndex);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnDeleteJob([In] int inIndex);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnProgress([In] int inProgress);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnJobStart();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnJobCancel();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    void OnJobComplete([In] int inSucceed, [MarshalAs(UnmanagedType.BStr), In] string inMediaCookie, [MarshalAs(UnmanagedType.BStr), In] string inDetails, [MarshalAs(UnmanagedType.BStr), In, Optional, DefaultParameterValue("")] string inErrorStr, [In, DefaultParameterValue(0), Optional] int inErrorCode);
  }
}
