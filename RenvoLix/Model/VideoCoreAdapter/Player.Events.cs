/*
 * Connects Player's handlers to five events of m_GraphManager (graph state, playback complete,
 * graph position, message and playback error), one Advise method per event, and UnAdviseEvent
 * disconnects all five together. UnAdviseEvent has to run against the same m_GraphManager instance
 * the Advise methods used, because removing handlers from a different object leaves the first one
 * still holding references to Player.
 */
using System;

using GraphBuilderLib;

namespace RenvoLix.Model.VideoCoreAdapter
{
    /// <summary>
    /// The event half of Player: subscribes its handlers to the graph manager's events, which
    /// raise the Notify* events of IPlayer.
    /// </summary>
    public partial class Player
    {
        /// <summary>
        /// Each call adds one more subscription, so calling an Advise method twice makes its
        /// handler run twice for every event.
        /// </summary>
        private void AdviseGraphStateEvent()
        {
            this.m_GraphManager.NotifyGraphState += new IVCEGraphManagerEvents_NotifyGraphStateEventHandler(VCEGraphMngrClass_NotifyGraphState);
        }

        private void AdvisePlaybackCompleteEvent()
        {
            this.m_GraphManager.NotifyPlaybackComplete += new IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler(VCEGraphMngrClass_NotifyPlaybackComplete);
        }

        private void AdviseGraphPositionEvent()
        {
            this.m_GraphManager.NotifyGraphPosition += new IVCEGraphManagerEvents_NotifyGraphPositionEventHandler(VCEGraphMngrClass_NotifyGraphPosition);
        }

        private void AdviseMsgEvent()
        {
            this.m_GraphManager.NotifyMsg += new IVCEGraphManagerEvents_NotifyMsgEventHandler(m_GraphManager_NotifyMsg);
        }

        private void AdvisePlaybackError()
        {
            this.m_GraphManager.NotifyPlaybackError += new IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler(m_GraphManager_NotifyPlaybackError);
        }

        /// <summary>
        /// Undoes AdviseEvent, so the released graph calls back no more.
        /// </summary>
        public void UnAdviseEvent()
        {
            // Each removal builds a fresh delegate, which still cancels the earlier subscription
            // because delegates compare equal when they share the same target object and method.
            this.m_GraphManager.NotifyGraphState -= new IVCEGraphManagerEvents_NotifyGraphStateEventHandler(VCEGraphMngrClass_NotifyGraphState);
            this.m_GraphManager.NotifyPlaybackComplete -= new IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler(VCEGraphMngrClass_NotifyPlaybackComplete);
            this.m_GraphManager.NotifyGraphPosition -= new IVCEGraphManagerEvents_NotifyGraphPositionEventHandler(VCEGraphMngrClass_NotifyGraphPosition);
            this.m_GraphManager.NotifyMsg -= new IVCEGraphManagerEvents_NotifyMsgEventHandler(m_GraphManager_NotifyMsg);
            this.m_GraphManager.NotifyPlaybackError -= new IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler(m_GraphManager_NotifyPlaybackError);
        }
    }
}
