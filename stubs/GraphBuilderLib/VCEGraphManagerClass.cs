// Stand-in for the graph manager (GraphBuilderLib.VCEGraphManagerClass): it renders no picture and
// encodes no movie. It keeps the production, context and volume it is given, and runs a
// clock over the production's duration (play, cue, review, pause, stop, seek, produce) that raises
// the position, state and playback-complete events. A completed produce run writes the produced
// production, as XML, at the file name it was given. Thumbnails are frames of the background colour.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using PRODUCTIONDATALib;
using RenvoLix.Model.VideoCoreAdapter;

namespace GraphBuilderLib
{
    public class VCEGraphManagerClass : IVCEGraphManager, IVCEGraphManagerEvents_Event
    {
        const int TickMilliseconds = 100;
        const double CueRate = 4, ProduceRate = 8;

        readonly object m_Lock = new object();
        readonly Timer m_Clock;
        object m_Production, m_Template;
        string m_ProduceFile;
        int m_Context, m_GraphType;
        PLAYER_STATE m_State;
        double m_Time, m_Rate;
        DateTime m_LastTick;

        /// <summary>
        /// The volume that GraphProcessClass sets and reads for this graph (0 full, -10000 silent).
        /// </summary>
        internal int Volume { get; set; }

        public VCEGraphManagerClass()
        {
            // As an apartment-threaded engine does, the clock's events reach the thread that
            // created the graph (the window's), where its handlers expect them.
            SynchronizationContext owner = SynchronizationContext.Current;
            m_Clock = new Timer(_ => { if (owner != null) owner.Post(__ => Tick(), null); else Tick(); });
        }

        public event IVCEGraphManagerEvents_NotifyGraphStateEventHandler NotifyGraphState;
        public event IVCEGraphManagerEvents_NotifyGraphPositionEventHandler NotifyGraphPosition;
        public event IVCEGraphManagerEvents_NotifyMsgEventHandler NotifyMsg;
        public event IVCEGraphManagerEvents_NotifyPlaybackCompleteEventHandler NotifyPlaybackComplete;
        public event IVCEGraphManagerEvents_NotifyPlaybackErrorEventHandler NotifyPlaybackError;

        /// <summary>
        /// The clock of the production starts at start seconds.
        /// </summary>
        public void SetProduction(object pProductionData, int start, int bUpdate)
        {
            lock (m_Lock)
            {
                m_Production = pProductionData;
                m_Time = start;
                m_LastTick = DateTime.UtcNow;
            }
            NotifyGraphPosition?.Invoke((uint)m_GraphType, m_Time);
        }

        public void GetProductionData(out object ppProductionData)
        {
            ppProductionData = m_Production;
        }

        public void GetGraphContext(ref int pContext, ref object ppTemplate)
        {
            pContext = m_Context;
            ppTemplate = m_Template;
        }

        public void SetGraphContext(int context, object pTemplate)
        {
            m_Context = context;
            m_Template = pTemplate;
        }

        /// <summary>
        /// Builds the preview graph, paused at its current position.
        /// </summary>
        public void Preview(int start)
        {
            m_GraphType = 1;
            SetState(PLAYER_STATE.STATE_PAUSED, 0);
        }

        /// <summary>
        /// Runs the produce graph from the start, faster than real time, to the end, where the
        /// file is written.
        /// </summary>
        public void Produce(string bsFileName)
        {
            m_GraphType = 2;
            m_ProduceFile = bsFileName;
            m_Time = 0;
            SetState(PLAYER_STATE.STATE_RUNNING, ProduceRate);
        }

        /// <summary>
        /// Runs the graph: a produce graph (which the exporter resumes) at its produce rate.
        /// </summary>
        public void PlayGraph() => SetState(PLAYER_STATE.STATE_RUNNING, m_GraphType == 2 ? ProduceRate : 1);
        public void PlayCue() => SetState(PLAYER_STATE.STATE_RUNNING, CueRate);
        public void PlayReview() => SetState(PLAYER_STATE.STATE_RUNNING, -CueRate);
        public void PauseGraph() => SetState(PLAYER_STATE.STATE_PAUSED, 0);
        public void StopGraph() => SetState(PLAYER_STATE.STATE_STOPPED, 0);

        /// <summary>
        /// NEXT and PREV move by the whole frames in dPos (the program passes frame middles) at the
        /// production's frame rate, to the middle of the frame reached.
        /// </summary>
        public void Seek(uint dwSeekType, double dPos)
        {
            lock (m_Lock)
            {
                PLAYER_SEEK type = (PLAYER_SEEK)dwSeekType;
                double rate = ((IProductionInfo)m_Production).EditingFrameRate, frames = Math.Floor(dPos * rate);
                double to = type == PLAYER_SEEK.PALYER_SEEK_BEGIN ? 0
                    : type == PLAYER_SEEK.PALYER_SEEK_NEXT ? (Math.Floor(m_Time * rate) + frames + 0.5) / rate
                    : type == PLAYER_SEEK.PLAYER_SEEK_PREV ? (Math.Floor(m_Time * rate) - frames + 0.5) / rate : dPos;
                m_Time = Math.Max(0, Math.Min(to, Duration()));
            }
            NotifyGraphPosition?.Invoke((uint)m_GraphType, m_Time);
        }

        public void GetGraphTime(ref double pdTime)
        {
            pdTime = m_Time;
        }

        public void GetGraphState(ref uint pdwState)
        {
            pdwState = (uint)m_State;
        }

        public int GetGraphType() => m_GraphType;

        /// <summary>
        /// Hands back a CoTaskMem frame of size.cx * size.cy Pbgra32 pixels in the production's
        /// background colour (a COLORREF, 0x00BBGGRR).
        /// </summary>
        public void ExtractThumbnail(double dTime, tagSIZE size, IntPtr ppBuffer)
        {
            uint color = 0;
            (m_Production as IProductionInfo)?.GetBackgroundColor(ref color);
            int pixel = unchecked((int)(0xFF000000 | (color & 0xFF) << 16 | (color & 0xFF00) | (color >> 16 & 0xFF)));
            IntPtr buffer = Marshal.AllocCoTaskMem(size.cx * size.cy * 4);
            for (int i = 0; i < size.cx * size.cy; i++)
                Marshal.WriteInt32(buffer, i * 4, pixel);
            Marshal.WriteIntPtr(ppBuffer, buffer);
        }

        /// <summary>
        /// Nothing is drawn, so the window and its size are not kept.
        /// </summary>
        public void ResizePreviewWindow(ref tagRECT pRect)
        {
        }

        public void SetParentWindowEx(int hWnd)
        {
        }

        public void Terminate()
        {
            SetState(PLAYER_STATE.STATE_STOPPED, 0);
            m_Production = null;
            m_GraphType = 0;
        }

        double Duration() => (m_Production as IProductionInfo)?.Duration ?? 0;

        void SetState(PLAYER_STATE state, double rate)
        {
            lock (m_Lock)
            {
                m_State = state;
                m_Rate = rate;
                m_LastTick = DateTime.UtcNow;
                m_Clock.Change(rate != 0 ? TickMilliseconds : Timeout.Infinite, TickMilliseconds);
            }
            NotifyGraphState?.Invoke((uint)m_GraphType, (uint)state);
        }

        /// <summary>
        /// Moves the clock on; at either end it pauses there and reports the playback complete.
        /// </summary>
        void Tick()
        {
            bool complete;
            lock (m_Lock)
            {
                if (m_Rate == 0)
                    return;
                double duration;
                try
                {
                    duration = Duration();
                }
                catch (InvalidOperationException)
                {
                    // The production is being edited on another thread; the next tick catches up.
                    return;
                }
                DateTime now = DateTime.UtcNow;
                m_Time = Math.Max(0, Math.Min(duration, m_Time + (now - m_LastTick).TotalSeconds * m_Rate));
                m_LastTick = now;
                complete = m_Rate > 0 ? m_Time >= duration : m_Time <= 0;
                if (complete)
                    m_Rate = 0;
            }
            NotifyGraphPosition?.Invoke((uint)m_GraphType, m_Time);
            if (!complete)
                return;
            SetState(PLAYER_STATE.STATE_PAUSED, 0);
            if (m_GraphType == 2)
            {
                try
                {
                    ((VCEProductionClass)m_Production).ToXml().Save(m_ProduceFile);
                }
                catch (Exception e)
                {
                    NotifyPlaybackError?.Invoke(e.HResult);
                    return;
                }
            }
            NotifyPlaybackComplete?.Invoke();
        }
    }
}
