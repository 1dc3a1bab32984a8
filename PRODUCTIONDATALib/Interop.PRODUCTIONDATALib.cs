/*
 * Adapts a COM connection point to .NET-style event subscription. Each add_ method wraps one
 * handler in a new sink helper, advises that helper on the connection point, and keeps the
 * returned cookie; each remove_ method finds the helper holding an equal handler for the same
 * event, unadvises its cookie and drops it. Init fetches the connection point lazily on the first
 * add, from the container given to the constructor. It is released together with the helper list
 * when the last helper goes, so a later add fetches it again. The add and remove methods hold the
 * instance lock around this shared state, and Dispose calls UnadviseAll before suppressing
 * finalization.
 */
namespace PRODUCTIONDATALib {
    using System;
    using System.Runtime.InteropServices;

    internal sealed partial class IVCEProductionDataEvents_EventProvider : IVCEProductionDataEvents_Event, System.IDisposable {

        /// <summary>
        /// Assigned by the constructor and never cleared here. Init queries it whenever
        /// m_ConnectionPoint is null, so it is used again after every full release, not only on the
        /// first add.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// One sink helper per successful add, whatever the event, each carrying its own Advise
        /// cookie. It is null before the first add and again after the last helper is removed,
        /// which is why every remove method tests it for null before scanning.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means "not connected": add methods test this field, not the list, to decide whether
        /// Init must run. It is released with ReleaseComObject and set to null in the same step
        /// that nulls the helper list.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the event connection point and starts an empty helper list. It is called only
        /// from add methods while the instance lock is held and m_ConnectionPoint is null, so two
        /// threads cannot both run it for one provider.
        /// </summary>
        private void Init() {

            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The Guid(byte[]) constructor requires exactly 16 bytes. The resulting value is
            // passed as the interface identifier of the connection point requested from the
            // container.
            System.Guid g = new System.Guid(new byte[] {
                        109,
                        233,
                        4,
                        106,
                        180,
                        232,
                        43,
                        69,
                        149,
                        208,
                        42,
                        242,
                        15,
                        227,
                        209,
                        136});
            // With these interop interfaces, a failing result from FindConnectionPoint surfaces as
            // an exception. Neither field has been assigned yet, so m_ConnectionPoint stays null
            // and the next add retries Init from scratch.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            // From here on the add methods can call Advise; the list created next is what lets
            // them record the helper afterwards.
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // Both fields are set in this one step and nulled together in the remove methods, so
            // in these paths the list and the connection point are either both present or both
            // null.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes eh by giving it its own sink helper and its own cookie; handlers are never
        /// merged into a shared sink. Adding the same delegate twice therefore makes two helpers
        /// and two Advise registrations, and it takes two remove calls to take both out.
        /// </summary>
        public void add_OnProductionPanelAdded(IVCEProductionDataEvents_OnProductionPanelAddedEventHandler eh) {
            // All add and remove methods lock this same instance, because they share the
            // connection point and the one helper list.
            System.Threading.Monitor.Enter(this);
            try {
                // True on the very first add and again on any add that follows the removal of the
                // last helper.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                // Advise runs before the helper is put in the list, so if it throws, the list is
                // unchanged and no cookie is left that would need undoing.
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                // The cookie identifies this single registration; remove passes it back to
                // Unadvise to cancel exactly this subscription and no other.
                pSink.m_dwCookie = dwCookie;
                // Only the field for this event is set on the helper; the other delegate fields
                // stay null, which is what lets each remove method skip helpers that belong to
                // other events.
                pSink.m_OnProductionPanelAddedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                // Exit sits in finally so the lock is released even when Init or Advise throws.
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Scans the helper list in insertion order and removes only the first helper whose
        /// panel-added delegate equals eh. If no helper matches, or no handler was ever added, the
        /// call changes nothing and throws nothing.
        /// </summary>
        public void remove_OnProductionPanelAdded(IVCEProductionDataEvents_OnProductionPanelAddedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                // The list is null before any add and after the last remove, so a remove at those
                // times returns without touching the connection point.
                if ((this.m_aEventSinkHelpers != null)) {
                    // count is read before any removal. That is safe because the loop breaks
                    // immediately after RemoveAt and never indexes the list once it has shrunk.
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // Delegate.Equals compares target and method, and for multicast delegates
                        // the invocation list. A delegate created anew for the same method on the
                        // same object therefore still matches the stored one.
                        if (((helper.m_OnProductionPanelAddedDelegate != null) 
                                    && helper.m_OnProductionPanelAddedDelegate.Equals(eh))) {
                            // The helper leaves the list before Unadvise is called, so the list no
                            // longer refers to it even if Unadvise throws.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count is the size before RemoveAt, so a value of 1 means the list is
                            // now empty. Example: a panel-added and a mute-state handler give
                            // count 2, and removing either keeps the connection point for the
                            // other.
                            if ((count == 1)) {
                                // Releasing the runtime wrapper here, rather than waiting for
                                // garbage collection, ends this provider's hold on the connection
                                // point as soon as nothing listens.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // Nulling both fields restores the state before the first add, so
                                // the next add goes through Init again.
                                this.m_aEventSinkHelpers = null;
                            }
                            // Leaving here stops the scan after one match. Any later helper
                            // holding an equal delegate stays advised until a further remove call.
                            break;
                        }
                    }
                }
            }
            finally {
                // Runs on every path, including an exception from Unadvise or ReleaseComObject.
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same subscription steps as the other add methods, but the handler is stored in the
        /// panel-deleted field. Trace from an empty provider: Init runs, Advise returns a cookie,
        /// say 5, and the list becomes one helper holding cookie 5 and eh.
        /// </summary>
        public void add_OnProductionPanelDeleted(IVCEProductionDataEvents_OnProductionPanelDeletedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                // If Init has just run and Advise then throws, m_ConnectionPoint stays assigned
                // with an empty list, and later adds skip Init and reuse it.
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionPanelDeletedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the first helper whose panel-deleted delegate equals eh and cancels its
        /// registration. Worked case: two adds of handler A give helpers with cookies 5 and 6. The
        /// first remove sees count 2, drops cookie 5 and keeps the connection; the second sees
        /// count 1, drops cookie 6 and releases it.
        /// </summary>
        public void remove_OnProductionPanelDeleted(IVCEProductionDataEvents_OnProductionPanelDeletedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        // The null check comes first so helpers added for other events, whose
                        // panel-deleted field is null, are skipped without calling Equals on null.
                        if (((helper.m_OnProductionPanelDeletedDelegate != null) 
                                    && helper.m_OnProductionPanelDeletedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Releasing depends on the list size across all events, not on how
                            // many panel-deleted handlers remain.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores eh in the multi-panel-added field of a new helper. A null eh is accepted and
        /// advised like any other, but the helper it creates can never be matched by a remove,
        /// because the remove test requires a non-null stored delegate.
        /// </summary>
        public void add_OnProductionMultiPanelAdded(IVCEProductionDataEvents_OnProductionMultiPanelAddedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                // Each Advise gives the connection point its own reference to this helper, which
                // is then kept until the matching Unadvise.
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionMultiPanelAddedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes at most one helper per call, the earliest in the list whose multi-panel-added
        /// delegate equals eh. Passing null matches nothing, since the stored delegate must be
        /// non-null and Equals(null) is false for a delegate.
        /// </summary>
        public void remove_OnProductionMultiPanelAdded(IVCEProductionDataEvents_OnProductionMultiPanelAddedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionMultiPanelAddedDelegate != null) 
                                    && helper.m_OnProductionMultiPanelAddedDelegate.Equals(eh))) {
                            // Index i is valid here because the scan stops at the first match,
                            // before the list is touched again.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                // Reached only when the helper just removed was the last one of
                                // any event; a remaining helper for another event keeps the
                                // connection point alive.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes eh to multi-panel deletions through a fresh helper and cookie, under the same
        /// lock and lazy Init as every other add method.
        /// </summary>
        public void add_OnProductionMultiPanelDeleted(IVCEProductionDataEvents_OnProductionMultiPanelDeletedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionMultiPanelDeletedDelegate = eh;
                // The helper is appended, so earlier subscriptions are found first by the linear
                // search in the remove methods.
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Cancels one multi-panel-deleted subscription. Example list [helper for New, helper for
        /// this event with eh, helper for Opened]: count is 3, the match is at index 1, it is
        /// removed, its cookie is unadvised, and the connection point is kept.
        /// </summary>
        public void remove_OnProductionMultiPanelDeleted(IVCEProductionDataEvents_OnProductionMultiPanelDeletedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionMultiPanelDeletedDelegate != null) 
                                    && helper.m_OnProductionMultiPanelDeletedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie passed back must come from this same connection point.
                            // That holds because helpers never outlive the connection point: both
                            // are dropped together when the list empties.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds an effect-added handler. Nothing is checked against existing helpers, so no
        /// duplicate detection is done.
        /// </summary>
        public void add_OnProductionEffectAdded(IVCEProductionDataEvents_OnProductionEffectAddedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                // The cookie is kept on the helper itself rather than in a separate table, so
                // finding the helper during removal also yields the cookie to unadvise.
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionEffectAddedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Searches for the first helper whose effect-added delegate equals eh. The lock is held
        /// for the whole search-and-remove, so another thread cannot add or remove a helper between
        /// finding this match and removing it.
        /// </summary>
        public void remove_OnProductionEffectAdded(IVCEProductionDataEvents_OnProductionEffectAddedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionEffectAddedDelegate != null) 
                                    && helper.m_OnProductionEffectAddedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // For a list holding exactly this one helper, count is 1 and the
                            // connection point is released after Unadvise, so no registration
                            // remains on it.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes eh to effect deletions. The first add on a fresh provider pays the cost of
        /// Init; later ones just Advise.
        /// </summary>
        public void add_OnProductionEffectDeleted(IVCEProductionDataEvents_OnProductionEffectDeletedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionEffectDeletedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes the first equal effect-deleted handler. Helpers are compared only by their
        /// effect-deleted field, so a helper registered for another event is never removed here
        /// even if it holds the same target object.
        /// </summary>
        public void remove_OnProductionEffectDeleted(IVCEProductionDataEvents_OnProductionEffectDeletedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionEffectDeletedDelegate != null) 
                                    && helper.m_OnProductionEffectDeletedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // After this, m_aEventSinkHelpers is null and any remove method
                                // returns at its null check until an add creates a new list.
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a handler for the start-undo-block event through its own sink helper.
        /// </summary>
        public void add_OnProductionStartUndoBlock(IVCEProductionDataEvents_OnProductionStartUndoBlockEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                // The delegate is attached after Advise; the helper has no delegate of its own at
                // the moment Advise is called.
                pSink.m_OnProductionStartUndoBlockDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one start-undo-block subscription. Start and end undo-block handlers sit in
        /// separate fields, so removing one never affects the other, even for the same target.
        /// </summary>
        public void remove_OnProductionStartUndoBlock(IVCEProductionDataEvents_OnProductionStartUndoBlockEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionStartUndoBlockDelegate != null) 
                                    && helper.m_OnProductionStartUndoBlockDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise follows RemoveAt and receives the cookie saved when this
                            // helper was advised.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an end-undo-block handler. Its helper joins the same shared list as
        /// start-undo-block helpers, so both kinds keep the connection point alive.
        /// </summary>
        public void add_OnProductionEndUndoBlock(IVCEProductionDataEvents_OnProductionEndUndoBlockEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionEndUndoBlockDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first end-undo-block helper whose delegate equals eh. Because count is
        /// compared with 1, removing one of two end-undo-block handlers leaves the connection held.
        /// </summary>
        public void remove_OnProductionEndUndoBlock(IVCEProductionDataEvents_OnProductionEndUndoBlockEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionEndUndoBlockDelegate != null) 
                                    && helper.m_OnProductionEndUndoBlockDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: helpers for start and end undo block give count 2 when the
                            // end one is removed, so the release below is skipped; removing the
                            // start one afterwards sees count 1 and releases.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a handler for the new-production event; like every add method it creates the
        /// list through Init when none exists.
        /// </summary>
        public void add_OnProductionNew(IVCEProductionDataEvents_OnProductionNewEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionNewDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose new-production delegate equals eh, then cancels its
        /// registration.
        /// </summary>
        public void remove_OnProductionNew(IVCEProductionDataEvents_OnProductionNewEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionNewDelegate != null) 
                                    && helper.m_OnProductionNewDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Cleanup is tied to the last helper of any event rather than to a
                            // per-event counter, so no per-event counts need to be kept in step.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a production-opened handler with its own cookie.
        /// </summary>
        public void add_OnProductionOpened(IVCEProductionDataEvents_OnProductionOpenedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionOpenedDelegate = eh;
                // Adding after a full release works because Init has just supplied both a new
                // connection point and a new empty list.
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one production-opened subscription. If an earlier remove emptied the list,
        /// m_aEventSinkHelpers is null here and the method returns without action.
        /// </summary>
        public void remove_OnProductionOpened(IVCEProductionDataEvents_OnProductionOpenedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionOpenedDelegate != null) 
                                    && helper.m_OnProductionOpenedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise goes through the current connection point, which is still
                            // non-null here because release happens only afterwards, on the count
                            // check.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an undo/redo handler.
        /// </summary>
        public void add_OnProductionUndoRedo(IVCEProductionDataEvents_OnProductionUndoRedoEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                // Storing the delegate in its own field lets one helper type serve every event
                // while carrying exactly one handler.
                pSink.m_OnProductionUndoRedoDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first undo/redo helper whose delegate equals eh. Only the first match goes,
        /// so a second identical handler remains subscribed.
        /// </summary>
        public void remove_OnProductionUndoRedo(IVCEProductionDataEvents_OnProductionUndoRedoEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionUndoRedoDelegate != null) 
                                    && helper.m_OnProductionUndoRedoDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                // The runtime wrapper is released explicitly here, and the field
                                // is cleared right after so this object is not used again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a timing-changed handler through a new helper and cookie.
        /// </summary>
        public void add_OnProductionTimingChanged(IVCEProductionDataEvents_OnProductionTimingChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionTimingChangedDelegate = eh;
                // If the list grows with many adds, each remove scans it linearly from the start.
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one timing-changed subscription, matched by Delegate.Equals on the
        /// timing-changed field only.
        /// </summary>
        public void remove_OnProductionTimingChanged(IVCEProductionDataEvents_OnProductionTimingChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionTimingChangedDelegate != null) 
                                    && helper.m_OnProductionTimingChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: three helpers, for timing, color and rotation; removing the
                            // timing one sees count 3, so the connection point and list survive
                            // with two helpers.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a color-changed handler.
        /// </summary>
        public void add_OnProductionColorChanged(IVCEProductionDataEvents_OnProductionColorChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionColorChangedDelegate = eh;
                // A helper is added only after Advise has succeeded, so every helper in the list
                // holds a cookie that is live on the current connection point.
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first color-changed helper holding a delegate equal to eh. A handler never
        /// added for this event leaves the list unchanged.
        /// </summary>
        public void remove_OnProductionColorChanged(IVCEProductionDataEvents_OnProductionColorChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionColorChangedDelegate != null) 
                                    && helper.m_OnProductionColorChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Reached once per remove call at most, since the loop ends after the
                            // first match.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a file-name-changed handler with its own Advise registration.
        /// </summary>
        public void add_OnProductionFileNameChanged(IVCEProductionDataEvents_OnProductionFileNameChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                // Only this field is filled, so this helper is found by the file-name-changed
                // remove and by no other remove method.
                pSink.m_OnProductionFileNameChangedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes one file-name-changed handler. If Unadvise throws, the helper is already
        /// gone from the list and the lock is still released in finally.
        /// </summary>
        public void remove_OnProductionFileNameChanged(IVCEProductionDataEvents_OnProductionFileNameChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionFileNameChangedDelegate != null) 
                                    && helper.m_OnProductionFileNameChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // Nulled last, after ReleaseComObject has run; if the release
                                // throws, both fields keep their previous values.
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a rotation-changed handler; the lock covers Init, Advise and the list update
        /// as one step.
        /// </summary>
        public void add_OnProductionRotationChanged(IVCEProductionDataEvents_OnProductionRotationChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionRotationChangedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one rotation-changed subscription.
        /// </summary>
        public void remove_OnProductionRotationChanged(IVCEProductionDataEvents_OnProductionRotationChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionRotationChangedDelegate != null) 
                                    && helper.m_OnProductionRotationChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Worked case: only this rotation helper exists; count 1, it is
                            // removed, unadvised, and the connection point is released, so the
                            // next add of any event calls Init.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a thumbnail-changed handler.
        /// </summary>
        public void add_OnProductionThumbnailChanged(IVCEProductionDataEvents_OnProductionThumbnailChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionThumbnailChangedDelegate = eh;
                // After this, m_aEventSinkHelpers.Count grows by one per add, whatever the event;
                // only the remove methods shrink it.
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first thumbnail-changed helper whose delegate equals eh, and cancels its
        /// cookie.
        /// </summary>
        public void remove_OnProductionThumbnailChanged(IVCEProductionDataEvents_OnProductionThumbnailChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionThumbnailChangedDelegate != null) 
                                    && helper.m_OnProductionThumbnailChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // A count of 1 here means the helper being removed was the only one
                            // left, so once it is gone nothing is advised on the connection point.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an editable-state-changed handler with a fresh helper.
        /// </summary>
        public void add_OnEditableStateChanged(IVCEProductionDataEvents_OnEditableStateChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnEditableStateChangedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one editable-state-changed subscription. The method returns normally whether or
        /// not a match was found.
        /// </summary>
        public void remove_OnEditableStateChanged(IVCEProductionDataEvents_OnEditableStateChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnEditableStateChangedDelegate != null) 
                                    && helper.m_OnEditableStateChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // With the list null, a repeated remove for the same handler exits
                                // at the null check rather than scanning.
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a mute-state-changed handler through its own sink helper and cookie.
        /// </summary>
        public void add_OnMuteStateChanged(IVCEProductionDataEvents_OnMuteStateChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnMuteStateChangedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first mute-state-changed helper matching eh. Comparison is by value through
        /// Delegate.Equals, not by reference, so the caller need not keep the original delegate
        /// instance.
        /// </summary>
        public void remove_OnMuteStateChanged(IVCEProductionDataEvents_OnMuteStateChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnMuteStateChangedDelegate != null) 
                                    && helper.m_OnMuteStateChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Example: handlers for mute state and editable state exist; removing
                            // the mute one sees count 2, so only its own cookie is unadvised and
                            // the connection point stays.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an effect-data-changed handler.
        /// </summary>
        public void add_OnProductionEffectDataChanged(IVCEProductionDataEvents_OnProductionEffectDataChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionEffectDataChangedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one effect-data-changed subscription, found by scanning the shared list from its
        /// start.
        /// </summary>
        public void remove_OnProductionEffectDataChanged(IVCEProductionDataEvents_OnProductionEffectDataChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionEffectDataChangedDelegate != null) 
                                    && helper.m_OnProductionEffectDataChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Effect-data helpers count toward the shared total like any other
                            // event's, so they alone can keep the connection point alive.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a background-changed handler.
        /// </summary>
        public void add_OnProductionBkgndChanged(IVCEProductionDataEvents_OnProductionBkgndChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionBkgndChangedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first background-changed helper whose delegate equals eh, unadvising exactly
        /// the cookie stored on that helper.
        /// </summary>
        public void remove_OnProductionBkgndChanged(IVCEProductionDataEvents_OnProductionBkgndChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionBkgndChangedDelegate != null) 
                                    && helper.m_OnProductionBkgndChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Zero remaining helpers after this removal triggers the release; one
                            // or more skips it.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers an editing-frame-changed handler, running Init first if no connection point is
        /// held.
        /// </summary>
        public void add_OnProductionEditingFrameChanged(IVCEProductionDataEvents_OnProductionEditingFrameChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                System.Int32 dwCookie;
                IVCEProductionDataEvents_SinkHelper pSink = new IVCEProductionDataEvents_SinkHelper();
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnProductionEditingFrameChangedDelegate = eh;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one editing-frame-changed subscription under the instance lock.
        /// </summary>
        public void remove_OnProductionEditingFrameChanged(IVCEProductionDataEvents_OnProductionEditingFrameChangedEventHandler eh) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    System.Int32 count = m_aEventSinkHelpers.Count;
                    System.Int32 i;
                    for (i = 0; (i < count); i = (i + 1)) {
                        IVCEProductionDataEvents_SinkHelper helper = ((IVCEProductionDataEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((helper.m_OnProductionEditingFrameChangedDelegate != null) 
                                    && helper.m_OnProductionEditingFrameChangedDelegate.Equals(eh))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Like every remove method, this releases the connection point only
                            // when the list held exactly one helper before this removal.
                            if ((count == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stores the container but connects nothing; the connection point is looked up only when
        /// the first handler is added.
        /// </summary>
        public IVCEProductionDataEvents_EventProvider(object pObject) {
            // A COM object that does not support IConnectionPointContainer makes this cast throw
            // InvalidCastException. A null pObject passes the cast, and the first add then fails
            // inside Init.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(pObject));
        }

        /// <summary>
        /// Runs the finalizer's clean-up now, then suppresses finalization so the garbage
        /// collector does not run it a second time.
        /// </summary>
        public void Dispose() {
            // UnadviseAll runs before SuppressFinalize, so if it throws, finalization stays
            // registered for this object.
            this.UnadviseAll();
            System.GC.SuppressFinalize(this);
        }
    }
}
