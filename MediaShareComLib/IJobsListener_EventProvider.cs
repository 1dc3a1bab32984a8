/*
 * Connects .NET event handlers to a COM object's connection point for one outgoing event
 * interface. The constructor only keeps the object as an IConnectionPointContainer. The first add_
 * call runs Init, which looks up the connection point and creates the list of sink helpers. Each
 * add_ method advises a new sink helper that holds one delegate and records it with its cookie.
 * Each remove_ method unadvises the first helper holding an equal delegate for that event, and
 * after the last one it releases the connection point so the next add_ connects again. All add_
 * and remove_ methods lock on the instance, so they run one at a time.
 */
namespace MediaShareComLib
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;
    using System.Collections;
    
    internal sealed partial class IJobsListener_EventProvider : IJobsListener_Event, System.IDisposable
    {
        /// <summary>
        /// Set once by the constructor. Init queries it again each time the connection point has to
        /// be looked up.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one entry per live subscription across all six events. It is null before the first
        /// add_ and again after the last subscription is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null here acts as the "not connected" flag that every add_ method checks. It is released
        /// and nulled when the last subscription goes.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// The add_ methods call this under the instance lock when m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            // These 16 bytes form the interface ID of the outgoing event interface whose
            // connection point is requested.
            Guid tmp = new Guid(new byte[] {
                    (byte)82, 
                    (byte)223, 
                    (byte)145, 
                    (byte)214, 
                    (byte)6, 
                    (byte)243, 
                    (byte)2, 
                    (byte)79, 
                    (byte)164, 
                    (byte)10, 
                    (byte)24, 
                    (byte)33, 
                    (byte)95, 
                    (byte)145, 
                    (byte)30, 
                    (byte)163});
            // If the container has no such connection point, the call throws. Both fields then
            // stay null, and the next add_ tries Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out tempConnectionPoint);
            this.m_ConnectionPoint = ((IConnectionPoint)(tempConnectionPoint));
            // A new, empty list is created on each Init, so a reconnect never sees helpers from an
            // earlier connection.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call makes a separate subscription, even for a delegate that was already added.
        /// Adding the same handler twice creates two sinks, and it takes two removes to clear them.
        /// </summary>
        public void add_OnAddJob(IJobsListener_OnAddJobEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The connection is made lazily: on the first subscription, and again after the
                // last one has been removed.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJobsListener_SinkHelper tmp = new IJobsListener_SinkHelper();
                System.Int32 tmp_int = new System.Int32();
                // Advise gives the sink to the COM object, which then calls back into it. The
                // returned cookie is the handle that Unadvise needs later.
                this.m_ConnectionPoint.Advise(tmp, out tmp_int);
                // The cookie is stored on the helper so that remove_ can unadvise exactly this
                // sink.
                tmp.m_dwCookie = tmp_int;
                tmp.m_OnAddJobDelegate = a;
                // The helper joins the list only after Advise returns, so a failed Advise leaves
                // the list unchanged.
                this.m_aEventSinkHelpers.Add(tmp);
            }
            finally
            {
                // The lock is released even when Init or Advise throws.
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Does nothing when the list is null (no subscriptions) or when no helper holds an equal
        /// OnAddJob delegate.
        /// </summary>
        public void remove_OnAddJob(IJobsListener_OnAddJobEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count is read before any removal. The loop breaks right after RemoveAt,
                    // so the indexes never shift under it. For example, with one helper in the
                    // list tmp is 1, and removing it leads to the full teardown below.
                    System.Int32 tmp = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp); i = (i + 1))
                    {
                        IJobsListener_SinkHelper tmpEventSinkHelper = ((IJobsListener_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Delegate equality compares the target and the method, so a handler
                        // recreated from the same method on the same object still matches. Helpers
                        // created for other events have this field null and are skipped.
                        if (((tmpEventSinkHelper.m_OnAddJobDelegate != null) 
                                    && tmpEventSinkHelper.m_OnAddJobDelegate.Equals(a)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie saved by add_OnAddJob tells the COM object which sink to
                            // stop calling.
                            this.m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            // tmp is the count before removal, so tmp <= 1 means the list is now
                            // empty. With two helpers, tmp is 2 and the connection stays open.
                            if ((tmp <= 1))
                            {
                                // Releases the runtime wrapper for the connection point. Nulling
                                // both fields makes the next add_ call run Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Only the first match is removed, so each call ends exactly one
                            // subscription.
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnAddJob. Only m_OnDeleteJobDelegate is set, and that field is what
        /// remove_OnDeleteJob matches on.
        /// </summary>
        public void add_OnDeleteJob(IJobsListener_OnDeleteJobEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJobsListener_SinkHelper tmp = new IJobsListener_SinkHelper();
                System.Int32 tmp_int = new System.Int32();
                this.m_ConnectionPoint.Advise(tmp, out tmp_int);
                tmp.m_dwCookie = tmp_int;
                tmp.m_OnDeleteJobDelegate = a;
                // The helper is listed only after a successful Advise.
                this.m_aEventSinkHelpers.Add(tmp);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_OnDeleteJob(IJobsListener_OnDeleteJobEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count is taken before removal. The break below keeps the index valid.
                    System.Int32 tmp = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp); i = (i + 1))
                    {
                        IJobsListener_SinkHelper tmpEventSinkHelper = ((IJobsListener_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Only helpers created by add_OnDeleteJob have this field set, so sinks
                        // for other events are never removed here.
                        if (((tmpEventSinkHelper.m_OnDeleteJobDelegate != null) 
                                    && tmpEventSinkHelper.m_OnDeleteJobDelegate.Equals(a)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            // True when the removed helper was the last subscription of any event.
                            if ((tmp <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnAddJob, with the delegate stored in m_OnProgressDelegate.
        /// </summary>
        public void add_OnProgress(IJobsListener_OnProgressEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJobsListener_SinkHelper tmp = new IJobsListener_SinkHelper();
                System.Int32 tmp_int = new System.Int32();
                this.m_ConnectionPoint.Advise(tmp, out tmp_int);
                tmp.m_dwCookie = tmp_int;
                tmp.m_OnProgressDelegate = a;
                // The helper is listed only after a successful Advise.
                this.m_aEventSinkHelpers.Add(tmp);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_OnProgress(IJobsListener_OnProgressEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    System.Int32 tmp = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp); i = (i + 1))
                    {
                        IJobsListener_SinkHelper tmpEventSinkHelper = ((IJobsListener_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Matches only helpers whose OnProgress delegate equals the one given.
                        if (((tmpEventSinkHelper.m_OnProgressDelegate != null) 
                                    && tmpEventSinkHelper.m_OnProgressDelegate.Equals(a)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            // If this was the last subscription, the connection point is released
                            // and must be found again by the next add_.
                            if ((tmp <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnAddJob, with the delegate stored in m_OnJobStartDelegate.
        /// </summary>
        public void add_OnJobStart(IJobsListener_OnJobStartEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJobsListener_SinkHelper tmp = new IJobsListener_SinkHelper();
                System.Int32 tmp_int = new System.Int32();
                this.m_ConnectionPoint.Advise(tmp, out tmp_int);
                tmp.m_dwCookie = tmp_int;
                tmp.m_OnJobStartDelegate = a;
                // The helper is listed only after a successful Advise.
                this.m_aEventSinkHelpers.Add(tmp);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_OnJobStart(IJobsListener_OnJobStartEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    System.Int32 tmp = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp); i = (i + 1))
                    {
                        IJobsListener_SinkHelper tmpEventSinkHelper = ((IJobsListener_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Matches only helpers whose OnJobStart delegate equals the one given.
                        if (((tmpEventSinkHelper.m_OnJobStartDelegate != null) 
                                    && tmpEventSinkHelper.m_OnJobStartDelegate.Equals(a)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            // If this was the last subscription, the connection point is released.
                            if ((tmp <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnAddJob, with the delegate stored in m_OnJobCancelDelegate.
        /// </summary>
        public void add_OnJobCancel(IJobsListener_OnJobCancelEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJobsListener_SinkHelper tmp = new IJobsListener_SinkHelper();
                System.Int32 tmp_int = new System.Int32();
                this.m_ConnectionPoint.Advise(tmp, out tmp_int);
                tmp.m_dwCookie = tmp_int;
                tmp.m_OnJobCancelDelegate = a;
                // The helper is listed only after a successful Advise.
                this.m_aEventSinkHelpers.Add(tmp);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_OnJobCancel(IJobsListener_OnJobCancelEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    System.Int32 tmp = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp); i = (i + 1))
                    {
                        IJobsListener_SinkHelper tmpEventSinkHelper = ((IJobsListener_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Matches only helpers whose OnJobCancel delegate equals the one given.
                        if (((tmpEventSinkHelper.m_OnJobCancelDelegate != null) 
                                    && tmpEventSinkHelper.m_OnJobCancelDelegate.Equals(a)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            // If this was the last subscription, the connection point is released.
                            if ((tmp <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_OnAddJob, with the delegate stored in m_OnJobCompleteDelegate.
        /// </summary>
        public void add_OnJobComplete(IJobsListener_OnJobCompleteEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                IJobsListener_SinkHelper tmp = new IJobsListener_SinkHelper();
                System.Int32 tmp_int = new System.Int32();
                this.m_ConnectionPoint.Advise(tmp, out tmp_int);
                tmp.m_dwCookie = tmp_int;
                tmp.m_OnJobCompleteDelegate = a;
                // The helper is listed only after a successful Advise.
                this.m_aEventSinkHelpers.Add(tmp);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_OnJobComplete(IJobsListener_OnJobCompleteEventHandler a)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    System.Int32 tmp = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < tmp); i = (i + 1))
                    {
                        IJobsListener_SinkHelper tmpEventSinkHelper = ((IJobsListener_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Matches only helpers whose OnJobComplete delegate equals the one given.
                        if (((tmpEventSinkHelper.m_OnJobCompleteDelegate != null) 
                                    && tmpEventSinkHelper.m_OnJobCompleteDelegate.Equals(a)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(tmpEventSinkHelper.m_dwCookie);
                            // If this was the last subscription, the connection point is released.
                            if ((tmp <= 1))
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object is not an IConnectionPointContainer.
        /// No COM call is made here, because connecting waits for the first add_.
        /// </summary>
        public IJobsListener_EventProvider(object a)
        {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(a));
        }

        public void Dispose()
        {
            // Invokes the protected Finalize of Object on this instance through reflection.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // Stops the garbage collector from finalizing this instance later.
            System.GC.SuppressFinalize(this);
        }
    }
}
