using System;
using System.Runtime.InteropServices;

using GraphBuilderLib;

namespace RenvoLix.Model.VideoCoreAdapter
{
    /// <summary>
    /// The event and disposal half of MovieExporter: the produce graph's completion, position and
    /// error events raise NotifyExportComplete, NotifyExportProgress and NotifyExportError.
    /// </summary>
    public partial class MovieExporter
    {
        private bool _AlreadyDisposed = false;

        private void AdviseExportCompleteEvent()
        {
            m_GraphManager.NotifyPlaybackComplete += new IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler(VCEGraphMngrClass_NotifyPlaybackComplete);
        }

        private void AdviseExportProgressEvent()
        {
            m_GraphManager.NotifyGraphPosition += new IVCEGraphManagerEvents_NotifyGraphPositionEventHandler(VCEGraphMngrClass_NotifyGraphPosition);
        }

        private void AdvisePlaybackError()
        {
            m_GraphManager.NotifyPlaybackError += new IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler(VCEGraphMngrClass_NotifyPlaybackError);
        }

        /// <summary>
        /// Repeat calls do nothing. The events are unadvised and the graph is terminated and
        /// released, so this exporter must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            if (_AlreadyDisposed) return;
            _AlreadyDisposed = true;
            m_GraphManager.NotifyPlaybackComplete -= new IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler(VCEGraphMngrClass_NotifyPlaybackComplete);
            m_GraphManager.NotifyGraphPosition -= new IVCEGraphManagerEvents_NotifyGraphPositionEventHandler(VCEGraphMngrClass_NotifyGraphPosition);
            m_GraphManager.NotifyPlaybackError -= new IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler(VCEGraphMngrClass_NotifyPlaybackError);
            m_GraphManager.Terminate();
            // Only a COM engine holds a reference to release; a managed graph manager has none.
            if (Marshal.IsComObject(m_GraphManager))
                Marshal.ReleaseComObject(m_GraphManager);
            m_GraphManager = null;
            GC.SuppressFinalize(this);
        }
    }
}
