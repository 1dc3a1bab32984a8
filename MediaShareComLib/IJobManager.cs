/*
 * Queues media for publishing on a native object and lets callers subscribe to job events. Publish
 * takes a media object, an account and an owner string. PublishToYsi takes the same three plus
 * recipient, subject and message strings. Jobs are then reached by position through GetJobCount,
 * GetJob and DeleteJob. RegistListener hands back an int cookie that UnRegistListener takes later,
 * so keep the cookie for as long as the listener stays registered.
 */
namespace MediaShareComLib {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("B1931149-6594-44A4-93AF-E1CF809D6BC5")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IJobManager {
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(1)]
    void Publish([MarshalAs(UnmanagedType.Interface), In] MediaClass inMedia, [MarshalAs(UnmanagedType.Interface), In] AccountClass inAccount, [MarshalAs(UnmanagedType.BStr), In] string inOwner);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(2)]
    void PublishToYsi([MarshalAs(UnmanagedType.Interface), In] MediaClass inMedia, [MarshalAs(UnmanagedType.Interface), In] AccountClass inAccount, [MarshalAs(UnmanagedType.BStr), In] string inOwner, [MarshalAs(UnmanagedType.BStr), In] string inYsiRecipients, [MarshalAs(UnmanagedType.BStr), In] string inYsiSubject, [MarshalAs(UnmanagedType.BStr), In] string inYsiMessage);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(3)]
    void GetJob([In] int inIndex, [MarshalAs(UnmanagedType.Interface), Out] out JobClass outJob);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(4)]
    void GetJobCount([Out] out int outCount);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(5)]
    void DeleteJob([In] int inIndex);
    /// <summary>
    /// Keep the returned cookie and pass it to UnRegistListener. Without it, this interface offers
    /// no other way to remove the listener.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(6)]
    void RegistListener([MarshalAs(UnmanagedType.Interface), In] IJobsListener inListener, [Out] out int outCookie);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(7)]
    void UnRegistListener([In] int inCookie);
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(8)]
    void EnableLogging();
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(9)]
    void DisableLogging();
    /// <summary>
    /// Reports the logging state as an int out value rather than as a return value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
    [DispId(10)]
    void IsLoggingEnabled([Out] out int outIsEnabled);
  }
}
