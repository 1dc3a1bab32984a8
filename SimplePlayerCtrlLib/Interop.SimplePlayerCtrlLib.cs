#pragma warning disable CS0108, CS1591

namespace SimplePlayerCtrlLib
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  /// <summary>Enumerates the aspect ratio modes.</summary>
  public enum __MIDL___MIDL_itf_SimplePlayerCtrl_0000_0001
  {
    /// <summary>
    /// Members take default ordinals, ARMODE_NONE as 0 through ASPECT_RATIO_MODE_OUTER as 3,
    /// matching ASPECT_RATIO_MODE member for member, so casting between the two enums keeps the
    /// mode.
    /// </summary>
    ARMODE_NONE,
    ARMODE_LETTER_BOX,
    ARMODE_ORIGINAL_SIZE,
    ASPECT_RATIO_MODE_OUTER,
  }

  /// <summary>
  /// This is the type the player's AspectRatioMode property reads and writes.
  /// </summary>
  public enum ASPECT_RATIO_MODE
  {
    ARMODE_NONE,
    ARMODE_LETTER_BOX,
    ARMODE_ORIGINAL_SIZE,
    ASPECT_RATIO_MODE_OUTER,
  }

  /// <summary>
  /// DispId 1 and 2 bind each method to a fixed dispatch slot in the component, so renumbering them
  /// would send calls to the wrong member.
  /// </summary>
  [ComImport]
  [Guid("DD861F96-977E-4E5B-8DE2-EA2CB30174A4")]
  [TypeLibType(4288)]
  public interface IMediaSupportObj
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    bool IsTivoInstalled();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    bool IsTivoKeyValid([In][MarshalAs(UnmanagedType.BStr)] string file);
  }

  /// <summary>
  /// ClassInterfaceType.None generates no class interface, so the object is reached only through
  /// IMediaSupportObj and its DispIds.
  /// </summary>
  [ComImport]
  [Guid("1FCDC2B2-208E-4F81-8DAE-D424E4E406E7")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(2)]
  public class MediaSupportObjClass :
    IMediaSupportObj,
    MediaSupportObj
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern bool IsTivoInstalled();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    public virtual extern bool IsTivoKeyValid([In] [MarshalAs(UnmanagedType.BStr)]
      string file);
  }

  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class _ISimplePlayerModEvents_SinkHelper : _ISimplePlayerModEvents
  {
    /// <summary>
    /// Public and set to 0 by the internal constructor, so only this assembly creates the helper
    /// but any code may read or change the cookie.
    /// </summary>
    public int m_dwCookie;

    internal _ISimplePlayerModEvents_SinkHelper() => m_dwCookie = 0;
  }

  [ComImport]
  [Guid("4E8D000D-90AF-443F-92D7-8562233DA39B")]
  [TypeLibType(4288)]
  public interface ISimplePlayerMod
  {
    /// <summary>
    /// The handle travels as a 32-bit int, aliased to stdole.OLE_HANDLE in the type library.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    void Initialize([In][ComAliasName("stdole.OLE_HANDLE")] int handle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void OpenFile([In] [MarshalAs(UnmanagedType.BStr)] string file);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    void Run();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void Invalidate();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    void Clear();

    /// <summary>
    /// The getter and setter share DispId 6; COM tells them apart as property get and put on the
    /// same ID.
    /// </summary>
    [DispId(6)]
    bool Repeat { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] set; }

    [DispId(7)]
    ASPECT_RATIO_MODE AspectRatioMode { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] set; }
  }

  /// <summary>
  /// The ComSourceInterfaces string lists source interface names separated by NUL and ends with a
  /// double NUL.
  /// </summary>
  [ComImport]
  [Guid("4E741813-7753-49F0-8975-CAFC0FC73B9B")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(2)]
  [ComSourceInterfaces("SimplePlayerCtrlLib._ISimplePlayerModEvents\0\0")]
  public class SimplePlayerModClass :
    ISimplePlayerMod,
    SimplePlayerMod,
    _ISimplePlayerModEvents_Event
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    public virtual extern void Initialize([In][ComAliasName("stdole.OLE_HANDLE")] int handle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    public virtual extern void OpenFile([In] [MarshalAs(UnmanagedType.BStr)] string file);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    public virtual extern void Run();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    public virtual extern void Invalidate();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    public virtual extern void Clear();

    [DispId(6)]
    public virtual extern bool Repeat { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(6)] set; }

    [DispId(7)]
    public virtual extern ASPECT_RATIO_MODE AspectRatioMode { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(7)] set; }
  }

  /// <summary>
  /// ComConversionLoss marks that some type information could not be fully expressed in these
  /// managed signatures.
  /// </summary>
  [ComImport]
  [Guid("24D4CC38-8F6F-46FB-AD39-187EB508A4F5")]
  [ComConversionLoss]
  [TypeLibType(4288)]
  public interface IMediaDetector
  {
    [DispId(1)]
    string FileName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    /// <summary>
    /// The image comes back as a VARIANT, marshalled by UnmanagedType.Struct into object; cx and cy
    /// are 16-bit, so sizes above 32767 cannot be requested.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void GetBitmapBits([In] double time, [In] short cx, [In] short cy, [MarshalAs(UnmanagedType.Struct), Out] out object data);

    /// <summary>
    /// ppBuffer is a raw pointer passed by value, so the caller must supply and own any memory it
    /// points to.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    void GetThumbnailScale([In] double time, [In] short cx, [In] short cy, [Out] IntPtr ppBuffer);

    /// <summary>
    /// Width and height come back through the two out ints rather than a return value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void GetSize(out int cx, out int cy);
  }

  [ComImport]
  [ComConversionLoss]
  [Guid("A957DC2E-07E2-406A-B066-8CB4BB5259ED")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(2)]
  public class MediaDetectorClass :
    IMediaDetector,
    MediaDetector
  {
    [DispId(1)]
    public virtual extern string FileName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    public virtual extern void GetBitmapBits([In] double time, [In] short cx, [In] short cy,
      [MarshalAs(UnmanagedType.Struct), Out]
      out object data);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    public virtual extern void GetThumbnailScale([In] double time, [In] short cx, [In] short cy,
      [Out] IntPtr ppBuffer);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    public virtual extern void GetSize(out int cx, out int cy);
  }

  /// <summary>
  /// Writing new SimplePlayerMod() creates SimplePlayerModClass through CoClass; the interface
  /// shares ISimplePlayerMod's GUID and adds the event interface.
  /// </summary>
  [ComImport]
  [Guid("4E8D000D-90AF-443F-92D7-8562233DA39B")]
  [CoClass(typeof(SimplePlayerModClass))]
  public interface SimplePlayerMod : ISimplePlayerMod, _ISimplePlayerModEvents_Event
  {
  }

  [ComImport]
  [Guid("DD861F96-977E-4E5B-8DE2-EA2CB30174A4")]
  [CoClass(typeof(MediaSupportObjClass))]
  public interface MediaSupportObj : IMediaSupportObj
  {
  }

  [ComImport]
  [Guid("24D4CC38-8F6F-46FB-AD39-187EB508A4F5")]
  [CoClass(typeof(MediaDetectorClass))]
  public interface MediaDetector : IMediaDetector
  {
  }

  /// <summary>
  /// Source interface of the player; the program subscribes to none of its events.
  /// </summary>
  [ComImport]
  [Guid("ED416504-7CFA-4592-A67C-C7CEE05B074A")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [TypeLibType(4096)]
  public interface _ISimplePlayerModEvents
  {
  }

  /// <summary>
  /// ComVisible(false) keeps this managed-side event interface out of COM, while ComEventInterface
  /// pairs it with the _ISimplePlayerModEvents source interface.
  /// </summary>
  [ComVisible(false)]
  [TypeLibType(16)]
  [ComEventInterface(typeof(_ISimplePlayerModEvents), typeof(_ISimplePlayerModEvents_EventProvider))]
  public interface _ISimplePlayerModEvents_Event
  {
  }
}
#pragma warning restore CS0108, CS1591
