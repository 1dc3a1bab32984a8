/*
 * Declares the managed COM interop surface of an ActiveX capture control so .NET code can drive it
 * through dispatch IDs. BuzzCaptureAtxClass holds extern stubs that the runtime forwards to the
 * activated COM object. IBuzzCaptureAtx is the interface callers program against, and
 * BuzzCaptureAtx joins it to the event side so that `new BuzzCaptureAtx()` can create the class.
 * _IBuzzCaptureAtxEvents lists the callbacks the component raises, with one matching delegate per
 * callback. The enums carry the integer codes exchanged in both directions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BuzzCaptureModuleLib
{
    /// <summary>
    /// Runtime-callable wrapper for the capture control; the Guid is the class ID the runtime
    /// activates, so it must match the registered component or creation fails.
    /// </summary>
    [Guid("8E3767E2-2B87-400A-832B-2161E9DA6E5B")]
    [ComSourceInterfaces("BuzzCaptureModuleLib._IBuzzCaptureAtxEvents\0\0")]
    [ClassInterface (ClassInterfaceType.None)]
    [TypeLibType (2)]
    [ComImport()]
    public class BuzzCaptureAtxClass : IBuzzCaptureAtx, BuzzCaptureAtx, _IBuzzCaptureAtxEvents_Event
    {
        /// <summary>
        /// Each method is an InternalCall stub routed to the COM object, so the body must stay
        /// extern; the DispId must match the component's dispatch numbering.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (1)]
        public virtual extern _eSimpleAVCapture_State InitAVCapture ();
        /// <summary>
        /// The property has no MethodImpl of its own, so each accessor carries InternalCall and
        /// BStr marshaling separately; both accessors share DispId 2, and COM tells them apart by
        /// whether the call is a property get or a property put.
        /// </summary>
        [DispId (2)]
        public virtual extern string CaptureFileName { [MethodImpl (MethodImplOptions.InternalCall)] [return: MarshalAs (UnmanagedType.BStr)] get; [MethodImpl (MethodImplOptions.InternalCall)] [param: MarshalAs (UnmanagedType.BStr)] set; }
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (3)]
        public virtual extern void StartCapture ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (4)]
        public virtual extern void StopCapture ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (5)]
        public virtual extern void EnumDevice ();
        /// <summary>
        /// The TV format enum crosses as its integer value, so passing E_PAL_TVFORMAT sends 1.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (6)]
        public virtual extern int get_EnumVideoAudioDevNO ([In] _eSimpleAVCapture_TVFormat eTvFormat);
        /// <summary>
        /// UnmanagedType.Struct on an object return converts a VARIANT into a managed object, so
        /// callers get whatever type the VARIANT held and must test or cast it before use.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (7)]
        [return: MarshalAs (UnmanagedType.Struct)]
        public virtual extern object get_EnumVidAudDevName ();
        /// <summary>
        /// The device name goes out as a BStr, and the returned integer is cast to the enum without
        /// checking, so a code outside 0 to 3 still arrives as an enum value without an error.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (8)]
        public virtual extern _eSimpleAVCapture_DeviceType get_EnumVidDeviceType ([MarshalAs (UnmanagedType.BStr), In] string devName);
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (9)]
        public virtual extern void SelectVidAudDev ([In] _eSimpleAVCapture_TVFormat eTvFormat, [In, MarshalAs (UnmanagedType.BStr)] string devName);
        /// <summary>
        /// Returned as a VARIANT-backed object like the other enumeration getters; the shape of the
        /// result is set by the component, not by this declaration.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (10)]
        [return: MarshalAs (UnmanagedType.Struct)]
        public virtual extern object get_AvailableOutputMediaFormat ();
        /// <summary>
        /// Declared as a method, not as a property setter, so C# callers write
        /// put_EncQuality(value) rather than an assignment.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (11)]
        public virtual extern void put_EncQuality ([In] _eSimpleAVCapture_EncQuality eEncQuality);
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (12)]
        [return: MarshalAs (UnmanagedType.Struct)]
        public virtual extern object get_VideoInputName ();
        /// <summary>
        /// Sends the chosen input name as a BStr; the names offered by get_VideoInputName are the
        /// natural source for it.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (13)]
        public virtual extern void put_VideoCurInputName ([MarshalAs (UnmanagedType.BStr), In] string name);
        /// <summary>
        /// Dispatch IDs 14 and 15 are absent here; keep the existing numbers rather than
        /// renumbering to close the gap.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (16)]
        public virtual extern bool IsStatusActive ();
        /// <summary>
        /// Disk and space figures come back as 32-bit ints, so a value above int.MaxValue cannot be
        /// represented by this signature.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (17)]
        public virtual extern int get_StatusAvailableDiskSpace ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (18)]
        public virtual extern int get_StatusCurAvEncSpace ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (19)]
        public virtual extern double get_StatusCurAvEncTime ();
        /// <summary>
        /// Times come back as doubles, so fractional values pass through without rounding.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (20)]
        public virtual extern double get_StatusEncElapsedTime ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (21)]
        public virtual extern int get_StatusEncFileSize ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (22)]
        public virtual extern int get_StatusTempSpaceUsed ();
        /// <summary>
        /// Takes a time as a double and returns the predicted size as an int from the component.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (23)]
        public virtual extern int get_StatusPredictEncFileSize ([In] double time);
        /// <summary>
        /// Both counts are out parameters written by the component, so the caller passes two int
        /// variables, e.g. get_StatusPostEncodingProgress(out int inFrames, out int outFrames).
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (24)]
        public virtual extern void get_StatusPostEncodingProgress (out int pFrameIn, out int pFrameOut);
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (25)]
        public virtual extern bool IsMachineActive ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (26)]
        public virtual extern _eSimpleAVCapture_MachineMediaMode get_MachineMediaMode ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (27)]
        public virtual extern _eSimpleAVCapture_PowerSatus get_MachinePowerStatus ();
        /// <summary>
        /// Write-only: the property has just a setter, so reading MachineMode does not compile;
        /// each assignment sends the enum value through DispId 28.
        /// </summary>
        [DispId (28)]
        public virtual extern _eSimpleAVCapture_MachineMode MachineMode { [MethodImpl (MethodImplOptions.InternalCall)] set; }
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (29)]
        public virtual extern int get_MachineAVCTime ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (30)]
        public virtual extern _eSimpleAVCapture_TVFormat get_TVStandard ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (31)]
        public virtual extern void RunPrev ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (32)]
        public virtual extern void StopPrev ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (33)]
        public virtual extern void UnSelectDevices ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (34)]
        public virtual extern void PauseCapture ();
        /// <summary>
        /// Audio and video device lists are returned separately as VARIANT-backed objects,
        /// alongside the combined name list from DispId 7.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (35)]
        [return: MarshalAs (UnmanagedType.Struct)]
        public virtual extern object EnumAudDevice ();
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (36)]
        [return: MarshalAs (UnmanagedType.Struct)]
        public virtual extern object EnumVidDevice ();
        /// <summary>
        /// Takes the video and audio device names together as two BStr arguments in one call.
        /// </summary>
        [MethodImpl (MethodImplOptions.InternalCall)]
        [DispId (37)]
        public virtual extern void SelectDevice ([MarshalAs (UnmanagedType.BStr), In] string vidDev, [MarshalAs (UnmanagedType.BStr), In] string audDev);
    }

    /// <summary>
    /// Dual interface: member order and DispIds must mirror BuzzCaptureAtxClass exactly, since the
    /// class implements it through the same dispatch numbers.
    /// </summary>
    [TypeLibType (4288)]
    [Guid("0E0C2961-2FBE-4BD0-9604-4B37B05328F6")]
    [ComImport()]
    public interface IBuzzCaptureAtx
    {
        /// <summary>
        /// Calls made through this interface reach the same component members as the class stubs
        /// because each declaration keeps the same DispId.
        /// </summary>
        [DispId (1)]
        _eSimpleAVCapture_State InitAVCapture ();
        /// <summary>
        /// Same BStr marshaling on both accessors as the class property; a mismatch would change
        /// how the string crosses the boundary.
        /// </summary>
        [DispId (2)]
        string CaptureFileName { [return: MarshalAs (UnmanagedType.BStr)] get; [param: MarshalAs (UnmanagedType.BStr)] set; }
        [DispId (3)]
        void StartCapture ();
        [DispId (4)]
        void StopCapture ();
        [DispId (5)]
        void EnumDevice ();
        [DispId (6)]
        int get_EnumVideoAudioDevNO ([In] _eSimpleAVCapture_TVFormat eTvFormat);
        [DispId (7)]
        [return: MarshalAs (UnmanagedType.Struct)]
        object get_EnumVidAudDevName ();
        [DispId (8)]
        _eSimpleAVCapture_DeviceType get_EnumVidDeviceType ([MarshalAs (UnmanagedType.BStr), In] string devName);
        [DispId (9)]
        void SelectVidAudDev ([In] _eSimpleAVCapture_TVFormat eTvFormat, [In, MarshalAs (UnmanagedType.BStr)] string devName);
        [DispId (10)]
        [return: MarshalAs (UnmanagedType.Struct)]
        object get_AvailableOutputMediaFormat ();
        [DispId (11)]
        void put_EncQuality ([In] _eSimpleAVCapture_EncQuality eEncQuality);
        [DispId (12)]
        [return: MarshalAs (UnmanagedType.Struct)]
        object get_VideoInputName ();
        [DispId (13)]
        void put_VideoCurInputName ([MarshalAs (UnmanagedType.BStr), In] string name);
        [DispId (16)]
        bool IsStatusActive ();
        [DispId (17)]
        int get_StatusAvailableDiskSpace ();
        [DispId (18)]
        int get_StatusCurAvEncSpace ();
        [DispId (19)]
        double get_StatusCurAvEncTime ();
        [DispId (20)]
        double get_StatusEncElapsedTime ();
        [DispId (21)]
        int get_StatusEncFileSize ();
        [DispId (22)]
        int get_StatusTempSpaceUsed ();
        [DispId (23)]
        int get_StatusPredictEncFileSize ([In] double time);
        /// <summary>
        /// The out parameters must keep this order, because the first is frames in and the second
        /// is frames out on both declarations.
        /// </summary>
        [DispId (24)]
        void get_StatusPostEncodingProgress (out int pFrameIn, out int pFrameOut);
        [DispId (25)]
        bool IsMachineActive ();
        [DispId (26)]
        _eSimpleAVCapture_MachineMediaMode get_MachineMediaMode ();
        [DispId (27)]
        _eSimpleAVCapture_PowerSatus get_MachinePowerStatus ();
        /// <summary>
        /// Setter only, matching the class; the interface offers no way to read the current machine
        /// mode back.
        /// </summary>
        [DispId (28)]
        _eSimpleAVCapture_MachineMode MachineMode { set; }
        [DispId (29)]
        int get_MachineAVCTime ();
        [DispId (30)]
        _eSimpleAVCapture_TVFormat get_TVStandard ();
        [DispId (31)]
        void RunPrev ();
        [DispId (32)]
        void StopPrev ();
        [DispId (33)]
        void UnSelectDevices ();
        [DispId (34)]
        void PauseCapture ();
        [DispId (35)]
        [return: MarshalAs (UnmanagedType.Struct)]
        object EnumAudDevice ();
        [DispId (36)]
        [return: MarshalAs (UnmanagedType.Struct)]
        object EnumVidDevice ();
        [DispId (37)]
        void SelectDevice ([MarshalAs (UnmanagedType.BStr), In] string vidDev, [MarshalAs (UnmanagedType.BStr), In] string audDev);
    }

    /// <summary>
    /// CoClass lets C# code write `new BuzzCaptureAtx()` on this interface and get a
    /// BuzzCaptureAtxClass instance. It carries the Guid of IBuzzCaptureAtx because it stands for
    /// that default interface, and inheriting _IBuzzCaptureAtxEvents_Event ties in the event side.
    /// </summary>
    [CoClass (typeof (BuzzCaptureAtxClass))]
    [Guid("0E0C2961-2FBE-4BD0-9604-4B37B05328F6")]
    [ComImport()]
    public interface BuzzCaptureAtx : IBuzzCaptureAtx, _IBuzzCaptureAtxEvents_Event
    {
    }

    /// <summary>
    /// Outgoing event interface, dispatch-only; the component calls these by DispId, so the numbers
    /// 1 to 11 must stay fixed.
    /// </summary>
    [TypeLibType (4096)]
    [Guid("8AAF44BD-AF20-417D-B782-0CF17C818083")]
    [ComImport()]
    [InterfaceType (ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IBuzzCaptureAtxEvents
    {
        /// <summary>
        /// bTerminal and bAction are flags sent by the component alongside the message text.
        /// </summary>
        [DispId (1)]
        void CaptureMessage ([In] uint nMessage, [In, MarshalAs (UnmanagedType.BStr)] string strMsg, [In] bool bAction, [In] bool bTerminal);
        /// <summary>
        /// Carries a numeric event code, its text and one int of extra data whose meaning depends
        /// on the code.
        /// </summary>
        [DispId (2)]
        void OnEvent ([In] uint nEvent, [In, MarshalAs (UnmanagedType.BStr)] string strEvt, [In] int data);
        /// <summary>
        /// Error code is signed, unlike the unsigned message and event codes in DispIds 1 and 2.
        /// </summary>
        [DispId (3)]
        void OnError ([In] int nError, [In, MarshalAs (UnmanagedType.BStr)] string strErr);
        /// <summary>
        /// Elapsed and available times arrive as doubles, in the same form as
        /// get_StatusEncElapsedTime and get_StatusCurAvEncTime return them.
        /// </summary>
        [DispId (4)]
        void SetElapsedTime ([In] double timeElapsed);
        [DispId (5)]
        void SetCurAvEncTime ([In] double timeAvailable);
        /// <summary>
        /// Despite the i64 names these arrive as 32-bit ints, matching the status getters.
        /// </summary>
        [DispId (6)]
        void SetCurAvEncSpace ([In] int i64EncSpace);
        /// <summary>
        /// Temporary space and file size are pushed as 32-bit ints, mirroring
        /// get_StatusTempSpaceUsed and get_StatusEncFileSize.
        /// </summary>
        [DispId (7)]
        void SetTempSpaceUsed ([In] int i64TempSpace);
        [DispId (8)]
        void SetFileSizeCreated ([In] int i64FileSize);
        /// <summary>
        /// Timecode is delivered split into hours, minutes, seconds and frames; tcEnable flags
        /// whether the values should be shown.
        /// </summary>
        [DispId (9)]
        void SetTimecode ([In] int hours, [In] int mins, [In] int secs, [In] int frms, [In] bool tcEnable);
        /// <summary>
        /// Uses the same MachineMode enum that callers assign to the MachineMode property, together
        /// with one enable flag.
        /// </summary>
        [DispId (10)]
        void UpdateMachButtonStates ([In] _eSimpleAVCapture_MachineMode mode, [In] bool bEnable);
        /// <summary>
        /// Reports the capture mode status together with two source flags in one callback.
        /// </summary>
        [DispId (11)]
        void UpdateCapButtonStates ([In] _eSimpleAVCapture_ModeStatus mode, [In] bool isSourceLocked, [In] bool isMacrovision);
    }
    /// <summary>
    /// ComEventInterface pairs the outgoing interface with the provider type that does the
    /// connection-point work, and ComVisible(false) keeps this managed-only interface out of COM
    /// exports.
    /// </summary>
    [ComVisible (false)]
    [TypeLibType (16)]
    [ComEventInterface (typeof (_IBuzzCaptureAtxEvents), typeof (_IBuzzCaptureAtxEvents_EventProvider))]
    public interface _IBuzzCaptureAtxEvents_Event
    {
    }
    #region IEventSource
    /// <summary>
    /// Event delegates are hidden from COM; their signatures must match the event interface methods
    /// one for one, or the event sink cannot bind.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_CaptureMessageEventHandler ([In] uint nMessage, [In, MarshalAs (UnmanagedType.BStr)] string strMsg, [In] bool bAction, [In] bool bTerminal);
    /// <summary>
    /// Error handler matching OnError, DispId 3: the int code and the BStr text keep the same
    /// order.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_OnErrorEventHandler ([In] int nError, [In, MarshalAs (UnmanagedType.BStr)] string strErr);
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_OnEventEventHandler ([In] uint nEvent, [In, MarshalAs (UnmanagedType.BStr)] string strEvt, [In] int data);
    /// <summary>
    /// The space, time and size handlers each take the single value of their matching callback, in
    /// the same int or double type.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_SetCurAvEncSpaceEventHandler ([In] int i64EncSpace);
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_SetCurAvEncTimeEventHandler ([In] double timeAvailable);
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler ([In] double timeElapsed);
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_SetFileSizeCreatedEventHandler ([In] int i64FileSize);
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_SetTempSpaceUsedEventHandler ([In] int i64TempSpace);
    /// <summary>
    /// Timecode handler keeps all five arguments in callback order: hours, minutes, seconds,
    /// frames, then the enable flag.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_SetTimecodeEventHandler ([In] int hours, [In] int mins, [In] int secs, [In] int frms, [In] bool tcEnable);
    /// <summary>
    /// Button-state handlers keep the enum-first argument order of DispIds 10 and 11.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_UpdateCapButtonStatesEventHandler ([In] _eSimpleAVCapture_ModeStatus mode, [In] bool isSourceLocked, [In] bool isMacrovision);
    [ComVisible(false)]
    public delegate void _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler ([In] _eSimpleAVCapture_MachineMode mode, [In] bool bEnable);
    #endregion
    /// <summary>
    /// Enum values are passed to the component as raw ints, so the numbers must stay as they are.
    /// </summary>
    public enum _eSimpleAVCapture_TVFormat
    {
        /// <summary>
        /// Zero is the default of any enum field, so an unassigned format reads as
        /// E_UNKNOWN_TVFORMAT.
        /// </summary>
        E_UNKNOWN_TVFORMAT = 0,
        E_PAL_TVFORMAT = 1,
        E_NTSC_TVFORMAT = 2
    }

    public enum _eSimpleAVCapture_DeviceType
    {
        /// <summary>
        /// Zero maps to unknown here as well, so a default value is never mistaken for a real
        /// device type.
        /// </summary>
        E_DeviceType_Unknown = 0,
        E_DeviceType_WDM = 1,
        E_DeviceType_DVCam = 2,
        E_DeviceType_BDA = 3
    }

    /// <summary>
    /// Value 3 is skipped; casting 3 to this type yields an undefined member that the component may
    /// reject.
    /// </summary>
    public enum _eSimpleAVCapture_EncQuality
    {
        /// <summary>
        /// Unknown quality is 0, so a default-initialized quality field sends 0 to put_EncQuality.
        /// </summary>
        E_QUALITY_UNKNOWN = 0,
        E_QUALITY_BEST = 1,
        E_QUALITY_BETTER = 2,
        E_QUALITY_GOOD = 4,
        E_QUALITY_DV = 5
    }

    /// <summary>
    /// States run in order from uninitialized to capture completed; InitAVCapture reports one of
    /// these.
    /// </summary>
    public enum _eSimpleAVCapture_State
    {
        /// <summary>
        /// A default state value of 0 reads as uninitialized rather than as any working state.
        /// </summary>
        E_UNINITIALIZED_STATE = 0,
        E_ENUMERATING_STATE = 1,
        E_READY_STATE = 2,
        E_CAPTURING_STATE = 3,
        E_CAPTURE_COMPLETED = 4
    }

    public enum _eSimpleAVCapture_MachineMediaMode
    {
        /// <summary>
        /// The VCR values split into plain VCR, VCR without media, and VCR with media in record, so
        /// callers compare against the specific member they need.
        /// </summary>
        E_MEDIAMODE_UNKNOWN = 0,
        E_MEDIAMODE_VCR = 1,
        E_MEDIAMODE_CAMERA = 2,
        E_MEDIAMODE_VCR_NOMEDIA = 3,
        E_MEDIAMODE_VCR_MEDIAINRECORD = 4
    }

    /// <summary>
    /// The misspelled name is part of the imported type and is used as written by the wrapper
    /// members.
    /// </summary>
    public enum _eSimpleAVCapture_PowerSatus
    {
        /// <summary>
        /// Power status 0 is unknown; on, off and standby follow as 1 to 3.
        /// </summary>
        E_POWER_UNKNOWN = 0,
        E_POWER_ON = 1,
        E_POWER_OFF = 2,
        E_POWER_STANDBY = 3
    }

    public enum _eSimpleAVCapture_MachineMode
    {
        /// <summary>
        /// Commands run from 1 to 10 with 0 as unknown; the same values go out through the
        /// MachineMode setter and come back in UpdateMachButtonStates.
        /// </summary>
        E_AVC_UNKNOWN = 0,
        E_AVC_PLAY = 1,
        E_AVC_STOP = 2,
        E_AVC_PAUSE = 3,
        E_AVC_RESUME = 4,
        E_AVC_SFOR = 5,
        E_AVC_SREW = 6,
        E_AVC_FFOR = 7,
        E_AVC_FREW = 8,
        E_AVC_STEPFOR = 9,
        E_AVC_STEPREW = 10
    }

    /// <summary>
    /// INTER values are transitional states between the settled RUN, PAUSE and STOP modes.
    /// </summary>
    public enum _eSimpleAVCapture_ModeStatus
    {
        /// <summary>
        /// Odd values from 1 are the INTER members and even values from 2 are the settled ones, so
        /// RUN is 2, PAUSE is 4 and STOP is 6.
        /// </summary>
        E_MODE_UNKNOWN = 0,
        E_MODE_INTER_RUN = 1,
        E_MODE_RUN = 2,
        E_MODE_INTER_PAUSE = 3,
        E_MODE_PAUSE = 4,
        E_MODE_INTER_STOP = 5,
        E_MODE_STOP = 6
    }
}
