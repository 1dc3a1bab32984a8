/*
 * Exposes three creatable COM classes to managed code. The first is a manager object that takes a
 * document path, builds media and property bags, publishes media to accounts and keeps an indexed
 * list of jobs. The other two are the media and job objects it hands out. Every method is an
 * extern stub, so the runtime forwards each call to the COM object, marshals strings as BSTRs, and
 * returns results through out parameters. Media and jobs raise COM events, which managed code
 * subscribes to through the event interfaces each class implements.
 */
namespace MediaShareComLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid is the CLSID the runtime uses to create the COM object when this class is
    /// constructed. ClassInterfaceType.None adds no class interface, so members are reached only
    /// through the implemented interfaces. TypeLibType value 2 is TypeLibTypeFlags.FCanCreate,
    /// which marks the class creatable. The source-interface string is a null-separated list ended
    /// by a double null, and it names the interface whose events _IJobEvents_Event exposes as .NET
    /// events.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("55AB45D5-712A-4764-8FFF-89E9554336D3")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("MediaShareComLib._IJobEvents\0\0")]
    [TypeLibTypeAttribute(((short)(2)))]
    public class JobClassClass : IJob, JobClass, _IJobEvents_Event
    {
        
        /// <summary>
        /// DispIds let late-bound IDispatch callers reach these members by number; the four job
        /// members use ids 1 to 4 in declaration order.
        /// </summary>
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Run();
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        
        /// <summary>
        /// The owner comes back as an out BSTR, which the marshaler turns into a managed string and
        /// frees.
        /// </summary>
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetOwner([OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outOwner);
        
        /// <summary>
        /// Progress arrives as a plain int whose scale is set by the COM object, not by anything
        /// here.
        /// </summary>
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetProgress([OutAttribute()] out int outProgress);
    }
    
    /// <summary>
    /// One COM object backs all six listed interfaces, so casting an instance to IHostManager,
    /// IMediaManager or IJobManager queries that same object instead of creating another. Its
    /// events come from IJobsListener, and unlike the job and media classes none of its members
    /// carry a DispId.
    /// </summary>
    [ComImportAttribute()]
    [ComSourceInterfacesAttribute("MediaShareComLib.IJobsListener\0\0")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(((short)(2)))]
    [GuidAttribute("8AF2A48F-28E9-4DE1-9613-2F87AE103899")]
    public class ManagersClassClass : IMediaShareManager, ManagersClass, IJobsListener_Event, IHostManager, IMediaManager, IJobManager
    {
        
        /// <summary>
        /// The document path goes to the COM object as an in BSTR; nothing on the managed side
        /// checks or keeps it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string docPath);
        
        /// <summary>
        /// The property bag comes back as a COM interface pointer wrapped as IProperties.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        public virtual extern IProperties CreatePropertyBag();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetHostCount([OutAttribute()] out int outCount);
        
        /// <summary>
        /// The index goes to the COM object unchanged, with no range check on the managed side;
        /// GetHostCount gives the count to enumerate against.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetHost([InAttribute()] int inIndex, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] out HostClass outHost);
        
        /// <summary>
        /// The out media comes before inPath so the path can be optional and trail; omitting it
        /// sends the declared default.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void CreateMedia([OutAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] out MediaClass outMedia, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inPath = "");
        
        /// <summary>
        /// Publish takes media, account and owner in that order; PublishToYsi below takes the same
        /// three plus three more BSTR strings.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void Publish([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] MediaClass inMedia, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] AccountClass inAccount, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inOwner);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void PublishToYsi([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] MediaClass inMedia, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] AccountClass inAccount, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inOwner, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inYsiRecipients, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inYsiSubject, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inYsiMessage);
        
        /// <summary>
        /// GetJob hands back the job as JobClass, an interface JobClassClass implements, and like
        /// GetHost passes its index through unchecked.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetJob([InAttribute()] int inIndex, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] out JobClass outJob);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetJobCount([OutAttribute()] out int outCount);
        
        /// <summary>
        /// DeleteJob takes a position rather than a job object, so the caller must know the job's
        /// current index.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteJob([InAttribute()] int inIndex);
        
        /// <summary>
        /// RegistListener hands back an int through outCookie and UnRegistListener takes an int, so
        /// a caller keeps that value to undo the registration.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void RegistListener([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] IJobsListener inListener, [OutAttribute()] out int outCookie);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void UnRegistListener([InAttribute()] int inCookie);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void EnableLogging();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void DisableLogging();
        
        /// <summary>
        /// The logging state comes back as an int rather than a bool.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void IsLoggingEnabled([OutAttribute()] out int outIsEnabled);
    }
    
    /// <summary>
    /// Follows the same attribute pattern as JobClassClass with its own CLSID, wiring _IMediaEvents
    /// as the event source behind _IMediaEvents_Event.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("C4ECBAFF-F013-436A-A1AA-29235883310A")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("MediaShareComLib._IMediaEvents\0\0")]
    [TypeLibTypeAttribute(((short)(2)))]
    public class MediaClassClass : IMedia, MediaClass, _IMediaEvents_Event
    {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetFilePath([OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outFilePath);
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetTitle([OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outTitle);
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetTitle([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inTitle);
        
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetDescription([OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outDescription);
        
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetDescription([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inDescription);
        
        [DispIdAttribute(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetCategory([OutAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] out object outCategory);
        
        /// <summary>
        /// Unlike the BSTR setters, the category is passed by ref as a VARIANT. The COM side
        /// therefore receives a pointer, and any change it makes is copied back into the caller's
        /// object. GetCategory likewise returns a VARIANT as object.
        /// </summary>
        [DispIdAttribute(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetCategory([InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] ref object inCategory);
        
        [DispIdAttribute(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void GetTags([OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outTags);
        
        [DispIdAttribute(9)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetTags([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inTags);
        
        [DispIdAttribute(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void IsPrivate([OutAttribute()] out int outPrivate);
        
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetPrivate([InAttribute()] int inPrivate);
        
        /// <summary>
        /// FromXml and ToXml move the media's state as one XML string; which fields that string
        /// covers is decided by the COM object.
        /// </summary>
        [DispIdAttribute(12)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void FromXml([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inXml);
        
        [DispIdAttribute(13)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void ToXml([OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outXml);
        
        [DispIdAttribute(14)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void SetFilePath([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string inFilePath);
        
        /// <summary>
        /// Each validity check returns its outcome as data, an int flag plus an error string, both
        /// out parameters; only a failing call surfaces as an exception.
        /// </summary>
        [DispIdAttribute(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void IsValidYouTubeMedia([OutAttribute()] out int outIsValid, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outErrorString);
        
        [DispIdAttribute(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void IsValidGoFishMedia([OutAttribute()] out int outIsValid, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outErrorString);
        
        [DispIdAttribute(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void IsValidSilverlightMedia([OutAttribute()] out int outIsValid, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outErrorString);
        
        /// <summary>
        /// This is the only check that takes an input: a duration declared last and defaulting to
        /// 0, so callers may leave it out.
        /// </summary>
        [DispIdAttribute(18)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void CheckYouTubeFileLimitation([OutAttribute()] out int outIsValid, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outErrorString, [InAttribute()] int inVideoDuration = 0);
        
        [DispIdAttribute(19)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void CheckGoFishFileLimitation([OutAttribute()] out int outIsValid, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outErrorString);
        
        [DispIdAttribute(20)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void CheckSilverlightFileLimitation([OutAttribute()] out int outIsValid, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outErrorString);
        
        /// <summary>
        /// Same out-flag-and-error shape as ids 15 to 17, but it takes id 21, the last in the
        /// class, which late-bound callers must use to reach it.
        /// </summary>
        [DispIdAttribute(21)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void IsValidAllaNorMedia([OutAttribute()] out int outIsValid, [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] out string outErrorString);
    }
}
