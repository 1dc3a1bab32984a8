/*
 * Declares COM interop bindings for a native graph-building component, and a managed bridge for
 * its connection-point events. The noise-filter coclass and interface let managed code call
 * CreateNoiseFilter through the COM vtable. The event provider finds one connection point on the
 * container it wraps, but only when the first handler is added. Each add_ call creates its own
 * sink helper, advises it, and keeps it in a shared list; the matching remove_ call unadvises that
 * helper, and once the last one goes it releases the connection point so the next add starts over.
 * The IStream and ISequentialStream declarations give a local vtable layout for COM streams.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace GraphBuilderLib
{
    /// <summary>
    /// Because the interface derives only from IUnknown, each method maps to a vtable slot in the
    /// order it is declared, right after QueryInterface, AddRef and Release. Adding or reordering
    /// members shifts every later slot.
    /// </summary>
    [ComImport]
    [Guid("B96D2BDA-DA5B-4262-9A10-E840BE1CEE1A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGenerateNoiseFilter
    {
        /// <summary>
        /// Both strings are marshaled as BSTRs and the two doubles are passed by value. The runtime
        /// supplies the body, so the call goes straight through the COM object's vtable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void CreateNoiseFilter([In][MarshalAs(UnmanagedType.BStr)] string bsInFile, [In] double dStartSamplingTime, [In] double dSamplingDuration, [In][MarshalAs(UnmanagedType.BStr)] string bsOutFile);
    }

    /// <summary>
    /// TypeLibType 2 is FCanCreate and ClassInterface 0 is None, so no extra class interface is
    /// exposed. Because the class is ComImport, `new` creates the COM object from this class GUID.
    /// The extern method is dispatched to the object's IGenerateNoiseFilter implementation.
    /// </summary>
    [ComImport()]
    [TypeLibType((short)2)]
    [ClassInterface((short)0)]
    [Guid("2A5DD90F-5682-447B-B065-6B604281BD88")]
    public class GenerateNoiseFilterClass : IGenerateNoiseFilter, GenerateNoiseFilter
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void CreateNoiseFilter([In][MarshalAs(UnmanagedType.BStr)] string bsInFile, [In] double dStartSamplingTime, [In] double dSamplingDuration, [In][MarshalAs(UnmanagedType.BStr)] string bsOutFile);
    }

    internal sealed partial class IVCEGraphManagerEvents_EventProvider :
        IVCEGraphManagerEvents_Event,
        IDisposable
    {

        /// <summary>
        /// Set once by the constructor and used only by Init to look up the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per registered handler. It is non-null exactly while
        /// m_ConnectionPoint is non-null, since both are set together in Init and cleared together
        /// when the last handler is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add_ call, and again after the last handler is removed. Each add_
        /// method uses this as its cue to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Must run under the lock, and only when m_ConnectionPoint is null. Otherwise the existing
        /// list of sink helpers would be replaced and their cookies lost.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            // These 16 bytes form the IID that is passed to FindConnectionPoint; the sink helpers
            // must implement that interface for Advise to accept them.
            Guid tmpEventGuid = new
                Guid(new byte[]{0x7c, 0x08, 0x1a, 0x3e, 0xf7, 0xcb, 0x5f, 0x48, 0x83, 0x20, 0x0b4, 
                  0x84, 0x0e, 0x4d, 0xa6, 0x74
                });
			
			// If the container does not support this IID, the COM call fails and the resulting
			// exception leaves both fields unset.
			m_ConnectionPointContainer.FindConnectionPoint(
			                       ref tmpEventGuid, out tempConnectionPoint);
			m_ConnectionPoint = (IConnectionPoint) tempConnectionPoint;
			// A fresh empty list is created so that helpers from an earlier, released connection
			// are never reused.
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Each handler gets its own sink helper and cookie, even if the same delegate is added
		/// twice. Every advised helper receives every event, but it forwards only through the one
		/// delegate field that was set on it.
		/// </summary>
		public void add_NotifyGraphState(
		     IVCEGraphManagerEvents_NotifyGraphStateEventHandler handler)
		{
			// Locks the provider itself, so the add and remove paths for all six events are
			// serialized with each other.
			lock(this)
			{
				if (m_ConnectionPoint == null) 
					Init();
				IVCEGraphManagerEvents_SinkHelper eventSinkHelper = new
						IVCEGraphManagerEvents_SinkHelper();
				int cookie = 0;
				// If Advise throws, the helper is never added to the list, and the list is left as
				// it was.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NotifyGraphStateDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Only the first helper whose delegate equals the handler is removed. If the same handler
		/// was added twice, one registration remains; if it was never added, nothing happens.
		/// </summary>
		public void remove_NotifyGraphState(
		       IVCEGraphManagerEvents_NotifyGraphStateEventHandler handler)
		{
			lock(this)
			{
				// A null list means no connection is active, either because no handler was ever
				// added or because the last one was already removed.
				if (m_aEventSinkHelpers != null)
				{
					int helperCount = m_aEventSinkHelpers.Count;
					int n = 0;
					if (0 < helperCount)
					{
						do
						{
							IVCEGraphManagerEvents_SinkHelper eventSinkHelper = 
							      (IVCEGraphManagerEvents_SinkHelper) 
							      m_aEventSinkHelpers[n];
							// Helpers created for other event kinds have this field null, so the
							// null test skips them before Equals is called.
							if (eventSinkHelper.m_NotifyGraphStateDelegate != null && 
								eventSinkHelper.m_NotifyGraphStateDelegate.Equals(
								                                  handler))
							{
								// The helper is taken out of the list before Unadvise, and the
								// loop ends right after the match, so the changed indexes are
								// never read.
								m_aEventSinkHelpers.RemoveAt(n);
								m_ConnectionPoint.Unadvise(
								                   eventSinkHelper.m_dwCookie);
								// helperCount is the count before removal. For example, with two
								// helpers, removing one leaves one and keeps the connection; with
								// a single helper, the branch below runs and tears down the
								// connection.
								if (helperCount > 1)
									break;
								// The connection point and list are dropped together, so the next
								// add_ call sees null and runs Init again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							n++;
						}while(n < helperCount);
					}
				}
			}
		}

        /// <summary>
        /// Same registration path as add_NotifyGraphState, but only m_NotifyGraphPositionDelegate
        /// is set on the new helper.
        /// </summary>
        public void add_NotifyGraphPosition(
		     IVCEGraphManagerEvents_NotifyGraphPositionEventHandler handler)
        {
        	lock(this)
			{
				if (m_ConnectionPoint == null) 
					Init();
				IVCEGraphManagerEvents_SinkHelper eventSinkHelper = new
						IVCEGraphManagerEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NotifyGraphPositionDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
        }

        /// <summary>
        /// Follows the same first-match removal and last-helper teardown as
        /// remove_NotifyGraphState, matching on the position delegate.
        /// </summary>
        public void remove_NotifyGraphPosition(
		       IVCEGraphManagerEvents_NotifyGraphPositionEventHandler handler)
        {
        	lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int helperCount = m_aEventSinkHelpers.Count;
					int n = 0;
					if (0 < helperCount)
					{
						do
						{
							IVCEGraphManagerEvents_SinkHelper eventSinkHelper = 
							      (IVCEGraphManagerEvents_SinkHelper) 
							      m_aEventSinkHelpers[n];
							if (eventSinkHelper.m_NotifyGraphPositionDelegate != null && 
								eventSinkHelper.m_NotifyGraphPositionDelegate.Equals(
								                                  handler))
							{
								m_aEventSinkHelpers.RemoveAt(n);
								m_ConnectionPoint.Unadvise(
								                   eventSinkHelper.m_dwCookie);
								if (helperCount > 1)
									break;
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							n++;
						}while(n < helperCount);
					}
				}
			}
        }


        /// <summary>
        /// Same registration path, with only the message delegate set on the new helper.
        /// </summary>
        public void add_NotifyMsg(
		     IVCEGraphManagerEvents_NotifyMsgEventHandler handler)
        {
        	lock(this)
			{
				if (m_ConnectionPoint == null) 
					Init();
				IVCEGraphManagerEvents_SinkHelper eventSinkHelper = new
						IVCEGraphManagerEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NotifyMsgDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
        }

        /// <summary>
        /// Same removal and teardown rules, matching on m_NotifyMsgDelegate.
        /// </summary>
        public void remove_NotifyMsg(
		       IVCEGraphManagerEvents_NotifyMsgEventHandler handler)
        {
        	lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int helperCount = m_aEventSinkHelpers.Count;
					int n = 0;
					if (0 < helperCount)
					{
						do
						{
							IVCEGraphManagerEvents_SinkHelper eventSinkHelper = 
							      (IVCEGraphManagerEvents_SinkHelper) 
							      m_aEventSinkHelpers[n];
							if (eventSinkHelper.m_NotifyMsgDelegate != null && 
								eventSinkHelper.m_NotifyMsgDelegate.Equals(
								                                  handler))
							{
								m_aEventSinkHelpers.RemoveAt(n);
								m_ConnectionPoint.Unadvise(
								                   eventSinkHelper.m_dwCookie);
								if (helperCount > 1)
									break;
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							n++;
						}while(n < helperCount);
					}
				}
			}
        }


		/// <summary>
		/// Same registration path, with only the graph-event delegate set.
		/// </summary>
		public void add_NotifyGraphEvent(
		     IVCEGraphManagerEvents_NotifyGraphEventEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null) 
					Init();
				IVCEGraphManagerEvents_SinkHelper eventSinkHelper = new
						IVCEGraphManagerEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NotifyGraphEventDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Same removal and teardown rules, matching on m_NotifyGraphEventDelegate.
		/// </summary>
		public void remove_NotifyGraphEvent(
		       IVCEGraphManagerEvents_NotifyGraphEventEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int helperCount = m_aEventSinkHelpers.Count;
					int n = 0;
					if (0 < helperCount)
					{
						do
						{
							IVCEGraphManagerEvents_SinkHelper eventSinkHelper = 
							      (IVCEGraphManagerEvents_SinkHelper) 
							      m_aEventSinkHelpers[n];
							if (eventSinkHelper.m_NotifyGraphEventDelegate != null && 
								eventSinkHelper.m_NotifyGraphEventDelegate.Equals(
								                                  handler))
							{
								m_aEventSinkHelpers.RemoveAt(n);
								m_ConnectionPoint.Unadvise(
								                   eventSinkHelper.m_dwCookie);
								if (helperCount > 1)
									break;
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							n++;
						}while(n < helperCount);
					}
				}
			}
		}

		/// <summary>
		/// Same registration path, with only the playback-complete delegate set.
		/// </summary>
		public void add_NotifyPlaybackComplete(
		     IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null) 
					Init();
				IVCEGraphManagerEvents_SinkHelper eventSinkHelper = new
						IVCEGraphManagerEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NotifyPlaybackCompleteDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Same removal and teardown rules, matching on m_NotifyPlaybackCompleteDelegate.
		/// </summary>
		public void remove_NotifyPlaybackComplete(
		       IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int helperCount = m_aEventSinkHelpers.Count;
					int n = 0;
					if (0 < helperCount)
					{
						do
						{
							IVCEGraphManagerEvents_SinkHelper eventSinkHelper = 
							      (IVCEGraphManagerEvents_SinkHelper) 
							      m_aEventSinkHelpers[n];
							if (eventSinkHelper.m_NotifyPlaybackCompleteDelegate != 
							    null && 
							    eventSinkHelper.
							    m_NotifyPlaybackCompleteDelegate.Equals(
								                                  handler))
							{
								m_aEventSinkHelpers.RemoveAt(n);
								m_ConnectionPoint.Unadvise(
								                   eventSinkHelper.m_dwCookie);
								if (helperCount > 1)
									break;
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							n++;
						}while(n < helperCount);
					}
				}
			}
		}

		/// <summary>
		/// Same registration path, with only the playback-error delegate set.
		/// </summary>
		public void add_NotifyPlaybackError(
		     IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler handler)
		{
			lock(this)
			{
				if (m_ConnectionPoint == null) 
					Init();
				IVCEGraphManagerEvents_SinkHelper eventSinkHelper = new
						IVCEGraphManagerEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NotifyPlaybackErrorDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
		}

		/// <summary>
		/// Same removal and teardown rules, matching on m_NotifyPlaybackErrorDelegate.
		/// </summary>
		public void remove_NotifyPlaybackError(
		       IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler handler)
		{
			lock(this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int helperCount = m_aEventSinkHelpers.Count;
					int n = 0;
					if (0 < helperCount)
					{
						do
						{
							IVCEGraphManagerEvents_SinkHelper eventSinkHelper = 
							      (IVCEGraphManagerEvents_SinkHelper) 
							      m_aEventSinkHelpers[n];
							if (eventSinkHelper.m_NotifyPlaybackErrorDelegate != 
							    null && 
							    eventSinkHelper.m_NotifyPlaybackErrorDelegate.
							    Equals(handler))
							{
								m_aEventSinkHelpers.RemoveAt(n);
								m_ConnectionPoint.Unadvise(
								                   eventSinkHelper.m_dwCookie);
								if (helperCount > 1)
									break;
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
								break;
							}
							n++;
						}while(n < helperCount);
					}
				}
			}
		}

        /// <summary>
        /// Calls UnadviseAll first, then suppresses finalization, so no finalizer runs for this
        /// provider afterward.
        /// </summary>
        public void Dispose()
        {
            UnadviseAll();
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Casting here makes the constructor throw InvalidCastException when the container lacks
        /// IConnectionPointContainer. No COM call is made until the first handler is added.
        /// </summary>
        public IVCEGraphManagerEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = 
                               (IConnectionPointContainer) container;
        }
    }

    /// <summary>
    /// Hidden from type libraries, and with ClassInterface 0 (None), COM sees this sink only
    /// through the event interface it implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface((short) 0)]
    public sealed class IVCEGraphManagerEvents_SinkHelper :
        IVCEGraphManagerEvents
    {
        /// <summary>
        /// On any one helper, at most one of these six delegate fields is set, namely the one for
        /// the event kind it was advised for.
        /// </summary>
        public IVCEGraphManagerEvents_NotifyGraphStateEventHandler 
                                    m_NotifyGraphStateDelegate;
        public IVCEGraphManagerEvents_NotifyGraphPositionEventHandler 
                                    m_NotifyGraphPositionDelegate;
        public IVCEGraphManagerEvents_NotifyMsgEventHandler 
                                    m_NotifyMsgDelegate;
        public IVCEGraphManagerEvents_NotifyGraphEventEventHandler 
                                    m_NotifyGraphEventDelegate;
        public IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler 
                                    m_NotifyPlaybackCompleteDelegate;
        public IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler 
                                    m_NotifyPlaybackErrorDelegate;

        /// <summary>
        /// The Advise cookie for this helper. The provider passes it back to Unadvise when the
        /// matching handler is removed.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the COM source on every advised helper. The null check makes helpers
        /// registered for other events ignore it.
        /// </summary>
        public void NotifyGraphState(UInt32 eventCode, UInt32 dwParam1)
        {
            if (m_NotifyGraphStateDelegate != null)
                m_NotifyGraphStateDelegate(eventCode, dwParam1);
        }

        public void NotifyGraphPosition(UInt32 dwFlags, double position)
        {
            if (m_NotifyGraphPositionDelegate != null)
                m_NotifyGraphPositionDelegate(dwFlags, position);
        }

        public void NotifyMsg(UInt32 msgtype, Int32 wParam, Int32 lParam, 
                              Int32 dwReserved)
        {
            if (m_NotifyMsgDelegate != null)
                m_NotifyMsgDelegate(msgtype, wParam, lParam, dwReserved);
        }

        public void NotifyGraphEvent([In] UInt32 eventCode, [In] Int32 lParam1, 
                                     [In] Int32 lParam2, [In] Int32 dwReserved)
        {
            if (m_NotifyGraphEventDelegate != null)
                m_NotifyGraphEventDelegate(eventCode, lParam1, lParam2, 
                                           dwReserved);
        }

        public void NotifyPlaybackComplete()
        {
            if (m_NotifyPlaybackCompleteDelegate != null)
                m_NotifyPlaybackCompleteDelegate();
        }

        public void NotifyPlaybackError(int hr)
        {
            if(m_NotifyPlaybackErrorDelegate != null)
                m_NotifyPlaybackErrorDelegate(hr);
        }

        /// <summary>
        /// Every field starts at zero or null, so a helper forwards nothing until the provider
        /// assigns the one delegate it was created for.
        /// </summary>
        internal IVCEGraphManagerEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_NotifyGraphStateDelegate = null;
            m_NotifyGraphPositionDelegate = null;
            m_NotifyMsgDelegate = null;
            m_NotifyGraphEventDelegate = null;
            m_NotifyPlaybackCompleteDelegate = null;
            m_NotifyPlaybackErrorDelegate = null;
        }        
    }

    #region STREAM INTERFACES
    /// <summary>
    /// IID 0000000C is the standard COM IStream IID, and InterfaceType 1 is InterfaceIsIUnknown.
    /// ComImport interfaces do not inherit the base interface's vtable slots, so the two
    /// ISequentialStream methods are declared again first to keep the slot order.
    /// </summary>
    [ComImport()]
    [Guid("0000000C-0000-0000-C000-000000000046")]
    [InterfaceType((short) 1)]
    public interface IStream : ISequentialStream
    {
        /// <summary>
        /// pv is passed by reference, so the marshaler sends a pointer to that byte as the start of
        /// the buffer. cb is the number of bytes requested, and pcbRead receives the number
        /// actually read.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void RemoteRead(out byte pv, [In] UInt32 cb, out UInt32 pcbRead);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void RemoteWrite([In] ref byte pv, [In] UInt32 cb, 
                         out UInt32 pcbWritten);
        /// <summary>
        /// dwOrigin follows the COM STREAM_SEEK values, and the new absolute position comes back in
        /// plibNewPosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void RemoteSeek([In] _LARGE_INTEGER dlibMove, [In] UInt32 dwOrigin, 
                        out _ULARGE_INTEGER plibNewPosition);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void SetSize([In] _ULARGE_INTEGER libNewSize);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void RemoteCopyTo([In, MarshalAs(UnmanagedType.Interface)] 
                          IStream pstm, [In] _ULARGE_INTEGER cb, 
                          out _ULARGE_INTEGER pcbRead, 
                          out _ULARGE_INTEGER pcbWritten);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void Commit([In] UInt32 grfCommitFlags);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void Revert();
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void LockRegion([In] _ULARGE_INTEGER libOffset, 
                        [In] _ULARGE_INTEGER cb, [In] UInt32 dwLockType);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void UnlockRegion([In] _ULARGE_INTEGER libOffset, 
                          [In] _ULARGE_INTEGER cb, [In] UInt32 dwLockType);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void Stat(out tagSTATSTG pstatstg, [In] UInt32 grfStatFlag);
        /// <summary>
        /// The clone comes back as an interface pointer wrapped in a new runtime callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void Clone([MarshalAs(UnmanagedType.Interface)] 
                   out IStream ppstm);
    }

    /// <summary>
    /// Only these two methods are declared, in vtable order after the IUnknown slots.
    /// </summary>
    [ComImport()]
    [InterfaceType((short)1)]
    [Guid("0C733A30-2A1C-11CE-ADE5-00AA0044773D")]
    public interface ISequentialStream
    {
        /// <summary>
        /// Uses the same by-reference byte buffer convention as the copies redeclared in IStream,
        /// which must stay identical in signature and order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void RemoteRead(out byte pv, [In] UInt32 cb, out UInt32 pcbRead);
        [MethodImpl(MethodImplOptions.InternalCall, 
                    MethodCodeType = MethodCodeType.Runtime)]
        void RemoteWrite([In] ref byte pv, [In] UInt32 cb, out UInt32 pcbWritten);
    }
    #endregion
}
