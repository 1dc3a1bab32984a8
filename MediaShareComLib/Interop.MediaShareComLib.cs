/*
 * Declares the managed side of a COM type library, so .NET code can create two COM objects and
 * receive their callbacks. The sink helper classes each implement one event interface and hold a
 * public int cookie that starts at zero. IJobsListener_SinkHelper also forwards each callback to a
 * matching public delegate field. The two coclass wrappers, HostClassClass and AccountClassClass,
 * have no managed code. Their extern methods are bound by the runtime to the COM object registered
 * under each class's Guid, and the warning for public members without XML documentation is
 * switched off for the whole file.
 */
#pragma warning disable 1591

namespace MediaShareComLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IJobEvents_SinkHelper : _IJobEvents
    {
        /// <summary>
        /// Public so the code that attaches this sink can store a connection cookie here. The
        /// constructor only sets it to zero.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly can create a sink helper. The other helpers
        /// follow the same pattern.
        /// </summary>
        internal _IJobEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented interface to COM, and FHidden keeps the
    /// type out of type library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IAccountEvents_SinkHelper : _IAccountEvents
    {
        public int m_dwCookie;

        internal _IAccountEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IMediaEvents_SinkHelper : _IMediaEvents
    {
        public int m_dwCookie;

        internal _IMediaEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IHostEvents_SinkHelper : _IHostEvents
    {
        public int m_dwCookie;

        internal _IHostEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Unlike the four sinks above, every callback here has a public delegate field declared next
    /// to it, which callers assign directly.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IJobsListener_SinkHelper : IJobsListener
    {
        public int m_dwCookie;
        public IJobsListener_OnAddJobEventHandler m_OnAddJobDelegate;

        public void OnAddJob(int a)
        {
            // The null check means a callback for an event nobody assigned is dropped instead of
            // throwing. Every method in this class follows the same shape.
            if (m_OnAddJobDelegate != null) m_OnAddJobDelegate(a);
        }
        public IJobsListener_OnDeleteJobEventHandler m_OnDeleteJobDelegate;

        public void OnDeleteJob(int a)
        {
            if (m_OnDeleteJobDelegate != null) m_OnDeleteJobDelegate(a);
        }
        public IJobsListener_OnProgressEventHandler m_OnProgressDelegate;

        public void OnProgress(int a)
        {
            if (m_OnProgressDelegate != null) m_OnProgressDelegate(a);
        }
        public IJobsListener_OnJobStartEventHandler m_OnJobStartDelegate;

        public void OnJobStart()
        {
            if (m_OnJobStartDelegate != null) m_OnJobStartDelegate();
        }
        public IJobsListener_OnJobCancelEventHandler m_OnJobCancelDelegate;

        public void OnJobCancel()
        {
            if (m_OnJobCancelDelegate != null) m_OnJobCancelDelegate();
        }
        public IJobsListener_OnJobCompleteEventHandler m_OnJobCompleteDelegate;

        /// <summary>
        /// The five arguments pass through unchanged and in order. What they mean is set by the
        /// delegate type, not by this class.
        /// </summary>
        public void OnJobComplete(int a, string b, string c, string d, int e)
        {
            if (m_OnJobCompleteDelegate != null) m_OnJobCompleteDelegate(a, b, c, d, e);
        }

        /// <summary>
        /// Every delegate starts null, so nothing is forwarded until a caller assigns the matching
        /// field.
        /// </summary>
        internal IJobsListener_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnAddJobDelegate = null;
            m_OnDeleteJobDelegate = null;
            m_OnProgressDelegate = null;
            m_OnJobStartDelegate = null;
            m_OnJobCancelDelegate = null;
            m_OnJobCompleteDelegate = null;
        }
    }

    /// <summary>
    /// ComImport with this Guid makes new HostClassClass() ask the runtime to create the COM object
    /// registered under that class id. Each extern InternalCall method then runs inside that
    /// object.
    /// </summary>
    [ComImport]
    [Guid("4CE2D5AA-F47D-4055-9934-8B41BA437343")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("MediaShareComLib._IHostEvents\0\0")]
    public class HostClassClass : IHost,
                                   HostClass,
                                   _IHostEvents_Event
    {
        /// <summary>
        /// Each DispId must match the dispatch id the COM object assigns. Changing one sends
        /// late-bound calls to a different method.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IProperties CreateAccount([MarshalAs(UnmanagedType.Interface)] [In] IProperties pBag);

        /// <summary>
        /// Results come back through out parameters marshaled from BSTR to string, not as return
        /// values.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDisplayName([MarshalAs(UnmanagedType.BStr)] out String outDisplayName);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetUniqueID([MarshalAs(UnmanagedType.BStr)] out String outUniqueID);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAccountCount(out int outCount);

        /// <summary>
        /// Accounts cross the boundary as COM interface pointers typed as AccountClass.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAccount([In] int inIndex, [MarshalAs(UnmanagedType.Interface)] out AccountClass outAccount);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddAccount([MarshalAs(UnmanagedType.Interface)] [In] AccountClass inAccount);

        /// <summary>
        /// The flag comes back as an int, not a bool, so read it by comparing with zero.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void IsYouTube(out int outIsYouTube);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void YouTubePreAuthenticate([MarshalAs(UnmanagedType.BStr)] out String outPreToken, [MarshalAs(UnmanagedType.BStr)] out String outAuthenticationUrl);

        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void YouTubeAuthenticate([MarshalAs(UnmanagedType.BStr)] [In] String inPreAuthenticate, [MarshalAs(UnmanagedType.BStr)] [In] String inDispalyName, [MarshalAs(UnmanagedType.Interface)] out AccountClass outAccount);

        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void IsGoFish(out int outIsGoFish);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GoFishAuthenticate([MarshalAs(UnmanagedType.BStr)] [In] String inUserName, [MarshalAs(UnmanagedType.BStr)] [In] String inPassword, [MarshalAs(UnmanagedType.BStr)] [In] String inDispalyName, [MarshalAs(UnmanagedType.Interface)] out AccountClass outAccount);

        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void RemoveAccount([In] int inIndex);

        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetNewAccountUrl([MarshalAs(UnmanagedType.BStr)] out String outUrl);

        /// <summary>
        /// UnmanagedType.Struct on an object return marshals a VARIANT. The managed type of the
        /// result depends on what the COM object stores in it.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetCategories();

        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IProperties GetHostProperties();
    }

    /// <summary>
    /// The second creatable coclass, built the same way as HostClassClass but tied to
    /// _IAccountEvents.
    /// </summary>
    [ComImport]
    [Guid("D9786FC6-D33C-40F7-9A53-F327AE6D7B51")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("MediaShareComLib._IAccountEvents\0\0")]
    public class AccountClassClass : IAccount,
                                     AccountClass,
                                     _IAccountEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetDisplayName([MarshalAs(UnmanagedType.BStr)] out String outName);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetUserName([MarshalAs(UnmanagedType.BStr)] out String outUserName);

        /// <summary>
        /// Takes one cookie string and fills two strings plus a VARIANT-marshaled object through
        /// out parameters.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetMediaLinks([MarshalAs(UnmanagedType.BStr)] [In] String inMediaCookie, [MarshalAs(UnmanagedType.BStr)] out String outPlayUrl, [MarshalAs(UnmanagedType.BStr)] out String outThumbnailUrl, [MarshalAs(UnmanagedType.Struct)] out Object embedInstructions);

        /// <summary>
        /// Returns two strings and four ints in one call. The parameter order here must match the
        /// COM signature, or values land in the wrong outputs.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetYsiInfo([MarshalAs(UnmanagedType.BStr)] out String outAccounType, [MarshalAs(UnmanagedType.BStr)] out String outAccountTypeLabel, out int outMaxFileSize, out int outBatchCapacity, out int outMaxRecipients, out int outTopUser);

        /// <summary>
        /// Both outputs are plain ints filled by the COM object.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAllanorInfo(out int outMaxFileSize, out int outLengthLimit);
    }
}

#pragma warning restore 1591
