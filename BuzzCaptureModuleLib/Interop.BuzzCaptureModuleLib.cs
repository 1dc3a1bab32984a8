/*
 * Lets .NET code subscribe delegates to the events of a COM object that exposes
 * IConnectionPointContainer. The constructor only stores the container, and the first add_ call
 * runs Init, which looks up one connection point by a fixed interface ID and creates the list of
 * sink helpers. Each add_ method creates a new sink helper, registers it with Advise, stores the
 * returned cookie and the one delegate it carries, and appends it to the shared list. Each remove_
 * method finds the first helper whose field for its own event equals the argument and unadvises it
 * by cookie. When that helper was the only one in the list, remove_ releases the connection point
 * and clears both fields, so the next add_ runs Init again.
 */
namespace BuzzCaptureModuleLib
{

    internal sealed partial class _IBuzzCaptureAtxEvents_EventProvider : _IBuzzCaptureAtxEvents_Event, global::System.IDisposable
    {

        /// <summary>
        /// The COM source cast in the constructor. Init asks it for the connection point, and it is
        /// kept for every later Init after a full disconnect has cleared the other two fields.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// Holds one sink helper per successful add_ call, each with its Advise cookie and the one
        /// delegate field that its add_ method set. It is null until Init runs and is set back to
        /// null when the last helper is removed, so remove_ treats null as not connected.
        /// </summary>
        private global::System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Set by Init. It is null before the first add_ and after the last helper is removed, and
        /// every add_ checks for that null to decide whether Init must run first.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Subscribes a delegate by registering a new sink helper with the connection point. Adding
        /// the same delegate twice creates two helpers with two cookies, and each needs its own
        /// remove_ call. A null argument still registers a helper, but its delegate field stays
        /// null, so no remove_ call can match it later.
        /// </summary>
        public void add_CaptureMessage(_IBuzzCaptureAtxEvents_CaptureMessageEventHandler a)
        {
            // Locks on this instance so that concurrent add_ and remove_ calls cannot interleave
            // Init, Advise and the list updates. The finally block releases the lock even when
            // Init or Advise throws.
            global::System.Threading.Monitor.Enter(this);
            try
            {
                // Lazy connection: on the first subscription, and on the first one after every
                // helper was removed, Init fetches the connection point and starts an empty helper
                // list.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                // Advise hands the helper to the COM source as its event sink and returns a cookie
                // for this registration. If Advise throws, the helper is never added to the list
                // and the list stays as it was.
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                // The cookie is kept on the helper because remove_ must pass it to Unadvise to end
                // this one registration.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // Only the CaptureMessage field is set. Each remove_ method matches helpers on its
                // own event's field, so this helper can only be found by remove_CaptureMessage.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_CaptureMessageDelegate = a;
                // List order is subscription order, and remove_ scans from index 0. When the same
                // delegate was added several times, the earliest matching helper is removed first.
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes by finding the first helper whose CaptureMessage delegate equals the
        /// argument, using delegate equality (same target and same method), and unadvising its
        /// cookie. If the list is null or nothing matches, the call changes nothing.
        /// </summary>
        public void remove_CaptureMessage(_IBuzzCaptureAtxEvents_CaptureMessageEventHandler a)
        {
            // Takes the same lock as the add_ methods, so a removal never sees a half-built helper
            // or a list that Init is still creating.
            global::System.Threading.Monitor.Enter(this);
            try
            {
                // A null list means Init has not run since construction or since the last full
                // disconnect, so there is no connection point to unadvise.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // count is read once, before any removal. It bounds the scan and also decides
                    // below whether this removal empties the list.
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    // The do-while body reads index 0 before its first test, so this guard keeps
                    // an empty list from being indexed.
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            // Helpers registered for other events have a null field here and are
                            // skipped, which lets one shared list hold helpers for all eleven
                            // events.
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_CaptureMessageDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_CaptureMessageDelegate.Equals(a)))
                            {
                                // The helper leaves the list before Unadvise runs. If Unadvise
                                // throws, the helper is already gone from the list, and the
                                // finally block still releases the lock.
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                // For example, with three helpers count is 3, so after one removal
                                // the loop stops and two helpers stay advised on the same
                                // connection point. With one helper count is 1, so the list is now
                                // empty and the connection point is torn down.
                                if ((count > 1))
                                {
                                    // Only one helper is removed per call, even when the same
                                    // delegate was added several times.
                                    break;
                                }
                                else
                                {
                                    // Releases the runtime callable wrapper's reference to the
                                    // connection point. Clearing both fields then makes the next
                                    // add_ run Init again and makes remove_ calls return early
                                    // until then.
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            // Only reached when the helper at num did not match. After a match the
                            // loop has already exited, so the shifted indices left by RemoveAt are
                            // never read.
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_CaptureMessage, but the delegate goes into the helper's OnEvent field,
        /// so only remove_OnEvent can find it later.
        /// </summary>
        public void add_OnEvent(_IBuzzCaptureAtxEvents_OnEventEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                // Any event's add_ method may be the one that runs Init, because all events share
                // the single connection point and the single helper list.
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                // Each subscription gets its own Advise call and cookie, even though every helper
                // goes to the same connection point.
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // The delegate is assigned after Advise returns, on the helper object that was
                // just registered.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_OnEventDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors remove_CaptureMessage but matches on the OnEvent field. Removing the last
        /// OnEvent handler does not disconnect while helpers for other events remain.
        /// </summary>
        public void remove_OnEvent(_IBuzzCaptureAtxEvents_OnEventEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            // The null check comes first, so Equals is never called on an unset
                            // field, and a helper of another kind cannot be removed by mistake.
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_OnEventDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_OnEventDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                // count covers helpers of every event. The teardown below happens
                                // only when the removed helper was the last one of any kind, not
                                // just the last OnEvent helper.
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    // Leaves m_ConnectionPointContainer untouched, so a later Init
                                    // can ask the same source for a new connection point.
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an OnError delegate in the same way as the other add_ methods, through a
        /// helper of its own on the shared connection point.
        /// </summary>
        public void add_OnError(_IBuzzCaptureAtxEvents_OnErrorEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    // If FindConnectionPoint fails, Init throws before it sets either field. The
                    // provider then stays unconnected, and the next add_ call tries Init again.
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                // Advise is made while the lock is held, so a remove_ on another thread cannot
                // release the connection point between the Init check and this call.
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                _IBuzzCaptureAtxEvents_SinkHelporper.m_OnErrorDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search as the other remove_ methods, keyed on the OnError field. An OnError
        /// delegate that was never added leaves every helper in place.
        /// </summary>
        public void remove_OnError(_IBuzzCaptureAtxEvents_OnErrorEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_OnErrorDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_OnErrorDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                // Unadvise uses the cookie returned by Advise, so the COM source
                                // stops calling only this helper, and the other helpers keep their
                                // own cookies.
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    // Runs only when this was the list's single helper, so no
                                    // other cookie is still registered on the connection point
                                    // being released.
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a SetElapsedTime delegate through a new helper. Like every add_, it never
        /// reuses an existing helper, even one that already holds the same delegate.
        /// </summary>
        public void add_SetElapsedTime(_IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // The delegate is stored on the helper's SetElapsedTime field, the only field
                // remove_SetElapsedTime inspects.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_SetElapsedTimeDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the first helper whose SetElapsedTime delegate equals the argument, unadvises it,
        /// and disconnects entirely if it was the only helper left.
        /// </summary>
        public void remove_SetElapsedTime(_IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    // Measured before RemoveAt, so count still includes the helper about to be
                    // removed. That is why the test below compares with 1 rather than 0.
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_SetElapsedTimeDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_SetElapsedTimeDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                // For example, one SetElapsedTime helper plus one OnError helper
                                // gives count 2, so only the SetElapsedTime registration ends and
                                // the connection stays open.
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a SetCurAvEncTime delegate on the shared connection point, calling Init first
        /// if no connection point is held.
        /// </summary>
        public void add_SetCurAvEncTime(_IBuzzCaptureAtxEvents_SetCurAvEncTimeEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // Only this event's field is set on the helper, and the cookie was stored just
                // before so that removal can unadvise it.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_SetCurAvEncTimeDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes at most one SetCurAvEncTime helper per call, the first one in subscription order
        /// whose delegate equals the argument.
        /// </summary>
        public void remove_SetCurAvEncTime(_IBuzzCaptureAtxEvents_SetCurAvEncTimeEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_SetCurAvEncTimeDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_SetCurAvEncTimeDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                // When the list held only this helper, the provider returns to its
                                // constructed state, with just the container kept.
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a SetCurAvEncSpace delegate, creating and advising a separate helper for it.
        /// </summary>
        public void add_SetCurAvEncSpace(_IBuzzCaptureAtxEvents_SetCurAvEncSpaceEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                // A failure here throws out of the method after the lock is released, and the
                // helper is not recorded, so there is nothing to remove for it later.
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                _IBuzzCaptureAtxEvents_SinkHelporper.m_SetCurAvEncSpaceDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes a SetCurAvEncSpace delegate by delegate equality. A different delegate
        /// instance that wraps the same method and target also matches.
        /// </summary>
        public void remove_SetCurAvEncSpace(_IBuzzCaptureAtxEvents_SetCurAvEncSpaceEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_SetCurAvEncSpaceDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_SetCurAvEncSpaceDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                // count is the size of the whole shared list, so other events'
                                // helpers keep the connection point alive.
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a SetTempSpaceUsed delegate through its own advised helper on the shared
        /// connection point.
        /// </summary>
        public void add_SetTempSpaceUsed(_IBuzzCaptureAtxEvents_SetTempSpaceUsedEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // Only the SetTempSpaceUsed field is assigned, which ties this helper to
                // remove_SetTempSpaceUsed alone.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_SetTempSpaceUsedDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the first helper with an equal SetTempSpaceUsed delegate, unadvises it by cookie,
        /// and tears down the connection when it was the only helper left.
        /// </summary>
        public void remove_SetTempSpaceUsed(_IBuzzCaptureAtxEvents_SetTempSpaceUsedEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_SetTempSpaceUsedDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_SetTempSpaceUsedDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a SetFileSizeCreated delegate. As with every add_, the connection point is
        /// fetched lazily and kept for later subscriptions.
        /// </summary>
        public void add_SetFileSizeCreated(_IBuzzCaptureAtxEvents_SetFileSizeCreatedEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // The helper keeps the delegate in its SetFileSizeCreated field; Advise has
                // already registered the helper with the source.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_SetFileSizeCreatedDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose SetFileSizeCreated delegate equals the argument. With a
        /// null list or no match it returns without changing anything.
        /// </summary>
        public void remove_SetFileSizeCreated(_IBuzzCaptureAtxEvents_SetFileSizeCreatedEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_SetFileSizeCreatedDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_SetFileSizeCreatedDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                // For example, count 4 leaves three helpers advised after this
                                // removal, while count 1 leaves none and releases the connection
                                // point.
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a SetTimecode delegate through a new helper with its own cookie.
        /// </summary>
        public void add_SetTimecode(_IBuzzCaptureAtxEvents_SetTimecodeEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // Stored on the SetTimecode field, the only field that remove_SetTimecode
                // compares.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_SetTimecodeDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes one SetTimecode delegate, matching by delegate equality in list order.
        /// </summary>
        public void remove_SetTimecode(_IBuzzCaptureAtxEvents_SetTimecodeEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_SetTimecodeDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_SetTimecodeDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    // Clearing the connection point field here is what sends the
                                    // next add_ of any event back through Init.
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an UpdateMachButtonStates delegate on the shared connection point through a
        /// dedicated helper.
        /// </summary>
        public void add_UpdateMachButtonStates(_IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // The helper's UpdateMachButtonStates field holds the delegate, and the cookie set
                // above lets remove_ end this registration later.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_UpdateMachButtonStatesDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose UpdateMachButtonStates delegate equals the argument, and
        /// disconnects when it was the last helper of any event.
        /// </summary>
        public void remove_UpdateMachButtonStates(_IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_UpdateMachButtonStatesDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_UpdateMachButtonStatesDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    // Setting both fields to null together keeps them consistent:
                                    // they are either both null or both set.
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an UpdateCapButtonStates delegate, running Init first when no connection point
        /// is held.
        /// </summary>
        public void add_UpdateCapButtonStates(_IBuzzCaptureAtxEvents_UpdateCapButtonStatesEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = new _IBuzzCaptureAtxEvents_SinkHelper();
                int r = 0;
                this.m_ConnectionPoint.Advise(_IBuzzCaptureAtxEvents_SinkHelporper, out r);
                _IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie = r;
                // Only the UpdateCapButtonStates field is set, so this helper is invisible to
                // every other remove_ method.
                _IBuzzCaptureAtxEvents_SinkHelporper.m_UpdateCapButtonStatesDelegate = a;
                this.m_aEventSinkHelpers.Add(_IBuzzCaptureAtxEvents_SinkHelporper);
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes the first matching UpdateCapButtonStates delegate, following the same
        /// remove-then-unadvise order as the other remove_ methods.
        /// </summary>
        public void remove_UpdateCapButtonStates(_IBuzzCaptureAtxEvents_UpdateCapButtonStatesEventHandler a)
        {
            global::System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    int num = 0;
                    if ((0 < count))
                    {
                        do
                        {
                            _IBuzzCaptureAtxEvents_SinkHelper _IBuzzCaptureAtxEvents_SinkHelporper = ((_IBuzzCaptureAtxEvents_SinkHelper)(this.m_aEventSinkHelpers[num]));
                            if (((_IBuzzCaptureAtxEvents_SinkHelporper.m_UpdateCapButtonStatesDelegate != null) 
                                        && _IBuzzCaptureAtxEvents_SinkHelporper.m_UpdateCapButtonStatesDelegate.Equals(a)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(num);
                                this.m_ConnectionPoint.Unadvise(_IBuzzCaptureAtxEvents_SinkHelporper.m_dwCookie);
                                // count includes the helper just removed, so count greater than 1
                                // means at least one other helper is still advised.
                                if ((count > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                    break;
                                }
                            }
                            num = (num + 1);
                        }
                        while ((num < count));
                    }
                }
            }
            finally
            {
                global::System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the source object as a connection point container. The cast throws
        /// InvalidCastException here if the object does not implement IConnectionPointContainer,
        /// and no connection is made until the first add_ call.
        /// </summary>
        public _IBuzzCaptureAtxEvents_EventProvider(object a)
        {
            this.m_ConnectionPointContainer = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(a));
        }

        /// <summary>
        /// Runs Finalize on this instance through reflection, then SuppressFinalize stops the
        /// garbage collector from calling it again later. The body of Dispose itself takes no lock
        /// and does not touch the connection point or the helper list.
        /// </summary>
        public void Dispose()
        {
            // GetMethod on typeof(object) finds the non-public instance Finalize, and Invoke on
            // that virtual method dispatches to this object's override if it has one.
            typeof(object).GetMethod("Finalize", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called only from the add_ methods, while the lock is held and m_ConnectionPoint is null.
        /// It asks the container for the connection point of the event interface named by the fixed
        /// ID and starts a new empty helper list.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint a = null;
            // The Guid(byte[]) constructor takes exactly 16 bytes and reads the first three groups
            // little-endian, so the byte order here differs from the usual text form. The value
            // must match the event interface the COM source exposes, or FindConnectionPoint fails.
            global::System.Guid b = new global::System.Guid(new byte[] {
                        189,
                        68,
                        175,
                        138,
                        32,
                        175,
                        125,
                        65,
                        183,
                        130,
                        12,
                        241,
                        124,
                        129,
                        128,
                        131});
            // FindConnectionPoint takes the interface ID by ref and returns the connection point
            // through out. A failure result surfaces as an exception and leaves both fields
            // unchanged.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref b, out a);
            // Both fields are set only after the lookup succeeds, so a failed Init leaves the
            // provider fully unconnected rather than half set up.
            this.m_ConnectionPoint = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPoint)(a));
            // A new list on each Init. Any earlier list was already cleared by the remove_ call
            // that released the previous connection point, so no helpers carry over.
            this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
        }
    }
}
