/*
 * Declares the production data's outgoing notifications and the managed machinery that receives
 * them: a dispatch source interface, one parameterless delegate per notification, a sink that
 * forwards each call to its delegate, and the event provider's clean-up. A subscription stores its
 * handler in a sink that goes to the connection point's Advise, and the cookie Advise returns is
 * kept on the sink. On finalization or Dispose, UnadviseAll walks the sinks, unadvises each by its
 * cookie, releases the connection point and clears both fields under a lock, so a repeated call
 * finds nothing left to do.
 */
#pragma warning disable 1591

namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Source interface of the production data. The program subscribes to none of these
    /// notifications, so each is declared without arguments.
    /// </summary>
    [ComImport]
    [Guid("6A04E96D-E8B4-452B-95D0-2AF20FE3D188")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(4096)]
    public interface IVCEProductionDataEvents
    {
        /// <summary>
        /// Calls arrive through IDispatch::Invoke, which picks the method by this DispId and not by
        /// name or position. Each number must therefore stay equal to the one the source fires; a
        /// changed number sends the notification to another method or leaves it with none.
        /// </summary>
        [DispId(1)]
        void OnProductionPanelAdded();
        [DispId(2)]
        void OnProductionPanelDeleted();
        [DispId(3)]
        void OnProductionMultiPanelAdded();
        [DispId(4)]
        void OnProductionMultiPanelDeleted();
        [DispId(5)]
        void OnProductionEffectAdded();
        [DispId(6)]
        void OnProductionEffectDeleted();
        [DispId(7)]
        void OnProductionStartUndoBlock();
        [DispId(8)]
        void OnProductionEndUndoBlock();
        [DispId(9)]
        void OnProductionNew();
        [DispId(10)]
        void OnProductionOpened();
        [DispId(11)]
        void OnProductionUndoRedo();
        [DispId(12)]
        void OnProductionTimingChanged();
        [DispId(13)]
        void OnProductionColorChanged();
        [DispId(14)]
        void OnProductionFileNameChanged();
        [DispId(15)]
        void OnProductionRotationChanged();
        [DispId(16)]
        void OnProductionThumbnailChanged();
        [DispId(17)]
        void OnEditableStateChanged();
        [DispId(18)]
        void OnMuteStateChanged();
        [DispId(19)]
        void OnProductionEffectDataChanged();
        [DispId(20)]
        void OnProductionBkgndChanged();
        [DispId(21)]
        void OnProductionEditingFrameChanged();
    }

    /// <summary>
    /// There is one delegate type per notification, each taking no arguments to match the sink
    /// method it is stored for. ComVisible(false) keeps them out of what COM sees of the assembly.
    /// </summary>
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionPanelAddedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionPanelDeletedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionMultiPanelAddedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionMultiPanelDeletedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionEffectAddedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionEffectDeletedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionStartUndoBlockEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionEndUndoBlockEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionNewEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionOpenedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionUndoRedoEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionTimingChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionColorChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionFileNameChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionRotationChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionThumbnailChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnEditableStateChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnMuteStateChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionEffectDataChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionBkgndChangedEventHandler();
    [ComVisible(false)]
    public delegate void IVCEProductionDataEvents_OnProductionEditingFrameChangedEventHandler();

    /// <summary>
    /// Listing this interface lets the runtime route an event add or remove to
    /// IVCEProductionDataEvents_EventProvider, the second type in ComEventInterface. The first type
    /// names the source whose calls the sinks implement, and TypeLibType(16) is the FHidden flag.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(16)]
    [ComEventInterface(typeof(IVCEProductionDataEvents), typeof(IVCEProductionDataEvents_EventProvider))]
    public interface IVCEProductionDataEvents_Event
    {
    }

    /// <summary>
    /// The object handed to Advise: each add fills one delegate, and each callback forwards only
    /// when its delegate is set.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IVCEProductionDataEvents_SinkHelper : IVCEProductionDataEvents
    {
        /// <summary>
        /// The cookie Advise returned for this sink. UnadviseAll passes it back to Unadvise to
        /// disconnect this sink and no other, so it must not change while the sink is connected.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The handler stored by a subscription; it stays null on a sink that was created for
        /// another notification, since each add fills one delegate.
        /// </summary>
        public IVCEProductionDataEvents_OnProductionPanelAddedEventHandler m_OnProductionPanelAddedDelegate;
        /// <summary>
        /// Forwards only when a handler is set: a sink whose delegate is null returns at once,
        /// which is what the other twenty callbacks of a single-subscription sink do.
        /// </summary>
        public void OnProductionPanelAdded() { if (m_OnProductionPanelAddedDelegate != null) m_OnProductionPanelAddedDelegate(); }
        public IVCEProductionDataEvents_OnProductionPanelDeletedEventHandler m_OnProductionPanelDeletedDelegate;
        public void OnProductionPanelDeleted() { if (m_OnProductionPanelDeletedDelegate != null) m_OnProductionPanelDeletedDelegate(); }
        public IVCEProductionDataEvents_OnProductionMultiPanelAddedEventHandler m_OnProductionMultiPanelAddedDelegate;
        public void OnProductionMultiPanelAdded() { if (m_OnProductionMultiPanelAddedDelegate != null) m_OnProductionMultiPanelAddedDelegate(); }
        public IVCEProductionDataEvents_OnProductionMultiPanelDeletedEventHandler m_OnProductionMultiPanelDeletedDelegate;
        public void OnProductionMultiPanelDeleted() { if (m_OnProductionMultiPanelDeletedDelegate != null) m_OnProductionMultiPanelDeletedDelegate(); }
        public IVCEProductionDataEvents_OnProductionEffectAddedEventHandler m_OnProductionEffectAddedDelegate;
        public void OnProductionEffectAdded() { if (m_OnProductionEffectAddedDelegate != null) m_OnProductionEffectAddedDelegate(); }
        public IVCEProductionDataEvents_OnProductionEffectDeletedEventHandler m_OnProductionEffectDeletedDelegate;
        public void OnProductionEffectDeleted() { if (m_OnProductionEffectDeletedDelegate != null) m_OnProductionEffectDeletedDelegate(); }
        public IVCEProductionDataEvents_OnProductionStartUndoBlockEventHandler m_OnProductionStartUndoBlockDelegate;
        public void OnProductionStartUndoBlock() { if (m_OnProductionStartUndoBlockDelegate != null) m_OnProductionStartUndoBlockDelegate(); }
        public IVCEProductionDataEvents_OnProductionEndUndoBlockEventHandler m_OnProductionEndUndoBlockDelegate;
        public void OnProductionEndUndoBlock() { if (m_OnProductionEndUndoBlockDelegate != null) m_OnProductionEndUndoBlockDelegate(); }
        public IVCEProductionDataEvents_OnProductionNewEventHandler m_OnProductionNewDelegate;
        public void OnProductionNew() { if (m_OnProductionNewDelegate != null) m_OnProductionNewDelegate(); }
        public IVCEProductionDataEvents_OnProductionOpenedEventHandler m_OnProductionOpenedDelegate;
        public void OnProductionOpened() { if (m_OnProductionOpenedDelegate != null) m_OnProductionOpenedDelegate(); }
        public IVCEProductionDataEvents_OnProductionUndoRedoEventHandler m_OnProductionUndoRedoDelegate;
        public void OnProductionUndoRedo() { if (m_OnProductionUndoRedoDelegate != null) m_OnProductionUndoRedoDelegate(); }
        public IVCEProductionDataEvents_OnProductionTimingChangedEventHandler m_OnProductionTimingChangedDelegate;
        public void OnProductionTimingChanged() { if (m_OnProductionTimingChangedDelegate != null) m_OnProductionTimingChangedDelegate(); }
        public IVCEProductionDataEvents_OnProductionColorChangedEventHandler m_OnProductionColorChangedDelegate;
        public void OnProductionColorChanged() { if (m_OnProductionColorChangedDelegate != null) m_OnProductionColorChangedDelegate(); }
        public IVCEProductionDataEvents_OnProductionFileNameChangedEventHandler m_OnProductionFileNameChangedDelegate;
        public void OnProductionFileNameChanged() { if (m_OnProductionFileNameChangedDelegate != null) m_OnProductionFileNameChangedDelegate(); }
        public IVCEProductionDataEvents_OnProductionRotationChangedEventHandler m_OnProductionRotationChangedDelegate;
        public void OnProductionRotationChanged() { if (m_OnProductionRotationChangedDelegate != null) m_OnProductionRotationChangedDelegate(); }
        public IVCEProductionDataEvents_OnProductionThumbnailChangedEventHandler m_OnProductionThumbnailChangedDelegate;
        public void OnProductionThumbnailChanged() { if (m_OnProductionThumbnailChangedDelegate != null) m_OnProductionThumbnailChangedDelegate(); }
        public IVCEProductionDataEvents_OnEditableStateChangedEventHandler m_OnEditableStateChangedDelegate;
        public void OnEditableStateChanged() { if (m_OnEditableStateChangedDelegate != null) m_OnEditableStateChangedDelegate(); }
        public IVCEProductionDataEvents_OnMuteStateChangedEventHandler m_OnMuteStateChangedDelegate;
        public void OnMuteStateChanged() { if (m_OnMuteStateChangedDelegate != null) m_OnMuteStateChangedDelegate(); }
        public IVCEProductionDataEvents_OnProductionEffectDataChangedEventHandler m_OnProductionEffectDataChangedDelegate;
        public void OnProductionEffectDataChanged() { if (m_OnProductionEffectDataChangedDelegate != null) m_OnProductionEffectDataChangedDelegate(); }
        public IVCEProductionDataEvents_OnProductionBkgndChangedEventHandler m_OnProductionBkgndChangedDelegate;
        public void OnProductionBkgndChanged() { if (m_OnProductionBkgndChangedDelegate != null) m_OnProductionBkgndChangedDelegate(); }
        public IVCEProductionDataEvents_OnProductionEditingFrameChangedEventHandler m_OnProductionEditingFrameChangedDelegate;
        /// <summary>
        /// This is the last of the 21 delegate-and-callback pairs, and each pair keeps the same
        /// null check. A new notification needs both a field and a forwarding method here, besides
        /// its member in the source interface.
        /// </summary>
        public void OnProductionEditingFrameChanged() { if (m_OnProductionEditingFrameChangedDelegate != null) m_OnProductionEditingFrameChangedDelegate(); }

        /// <summary>
        /// Internal, so only code of this assembly creates sinks; the cookie is 0 until Advise
        /// fills it in.
        /// </summary>
        internal IVCEProductionDataEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// The clean-up that Dispose and the finalizer run.
    /// </summary>
    internal sealed partial class IVCEProductionDataEvents_EventProvider
    {
        /// <summary>
        /// Lets the garbage collector run the same clean-up when it finalizes the provider. The
        /// null check inside UnadviseAll makes this harmless after Dispose has already run it.
        /// </summary>
        ~IVCEProductionDataEvents_EventProvider()
        {
            UnadviseAll();
        }

        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        private void UnadviseAll()
        {
            // The provider's own lock makes a clean-up wait for any other holder of that lock, so
            // two clean-ups never unadvise the same sinks at once.
            lock (this)
            {
                // Null means the provider was never connected or is already cleaned up; returning
                // here is what makes a second call do nothing.
                if (m_ConnectionPoint == null)
                    return;
                // Failures while disconnecting are swallowed. The fields are cleared after the
                // catch in every case, so the provider always ends with both of them null.
                try
                {
                    // Each sink holds its own cookie, so there is one Unadvise per sink: two
                    // subscriptions holding cookies 1 and 2 make two calls, one with each cookie.
                    foreach (IVCEProductionDataEvents_SinkHelper sink in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    // Releases the runtime callable wrapper's reference to the connection point
                    // now, rather than when the garbage collector gets to it. After this the
                    // wrapper may no longer be usable, and the null assignment below keeps it from
                    // being touched again.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
                catch (Exception)
                {
                }
                // Cleared outside the try, so that even after a failure the next call returns at
                // the null check.
                m_ConnectionPoint = null;
                // Dropping the list lets the sinks, and the handlers they hold, be collected.
                m_aEventSinkHelpers = null;
            }
        }
    }
}
