/*
 * Plays one media file between a clip's in and out points through a COM file-player graph, and
 * exposes it as an IPlayer. SetPreviewWindow must run first: it attaches the window, builds the
 * seek graph, reads the frame rate and looks up the position, control and audio interfaces that
 * later calls use. Play and Preview start a nested timer-driven poller that reports position
 * changes and end-of-stream, and ClipPlayer re-raises these as its own events. Stop and Terminate
 * tear that poller down before anything is released. Positions are clip-relative: the clip's in
 * point is added on seek and subtracted on read.
 */
using System;
using System.Runtime.InteropServices;
using RMFMediaObjectsLib;
using QuartzTypeLib;
using RenvoLix.Utilities;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Interop;

namespace RenvoLix.Model.VideoCoreAdapter
{
    public class ClipPlayer : IPlayer
    {
        #region data member

        /// <summary>
        /// Source clip: its file name, in point and out point drive graph setup, and its in point
        /// offsets every seek and position read.
        /// </summary>
        private IClip m_Clip;
        /// <summary>
        /// Owns the playback graph. The three interfaces below are obtained from it in
        /// SetPreviewWindow and are null until then.
        /// </summary>
        private VCGFilePlayerClass m_FilePlayer;
        private IMediaPosition m_MediaPosition;
        private IMediaControl m_MediaControl;
        private IBasicAudio m_BasicAudio;

        /// <summary>
        /// Non-null only while the event poller is running; EnableGraphEvents creates it and
        /// DisableGraphEvents clears it.
        /// </summary>
        private FilterGraphEvents m_FilterGraphEvents;

        /// <summary>
        /// Kept so Thumbnail can attach its temporary player to the same window.
        /// </summary>
        private IntPtr m_Hwnd;
        /// <summary>
        /// Filled by GetFrameRate in SetPreviewWindow; it sets the poller's timer period and the
        /// rate of every Time that Position returns.
        /// </summary>
        private double m_FrameRate;

        #endregion


        public ClipPlayer(IClip clip)
        {
            m_Clip = clip;
            m_FilePlayer = new VCGFilePlayerClass();
        }


        #region private interface
        /// <summary>
        /// Decode-size codes passed to SetDVDecodeSize; only Full is used here.
        /// </summary>
        private enum DVResolution
        {
            Full = 1000,
            Half = 1001,
            Quarter = 1002,
            DC = 1003
        }

        /// <summary>
        /// Polls the graph on a thread-pool timer, raising NotifyPosition when the clip-relative
        /// position changes and NotifyComplete when the graph posts a completion event. Because the
        /// callbacks come from a System.Threading.Timer, both events fire on a pool thread, not on
        /// the thread that started playback.
        /// </summary>
        internal class FilterGraphEvents
        {
            #region delegate

            public delegate void NotifyCompleteHandler();
            public delegate void NotifyPositionHandler(Time position);

            #endregion

            #region data member

            private ClipPlayer m_Player;
            private Timer m_Timer;
            private IMediaEvent m_MediaEvent;
            private Time m_LastPosition;

            #endregion

            //
            // Method code
            //
            public FilterGraphEvents(ClipPlayer player)
            {
                m_Player = player;

                // Needs the graph built by SetPreviewWindow, which is why EnableGraphEvents is
                // only reached after it.
                m_MediaEvent = (QuartzTypeLib.IMediaEvent)FindInterface(player.m_FilePlayer, typeof(QuartzTypeLib.IMediaEvent).GUID);
                // Starting value compared against the first read; any first position unequal to it
                // raises NotifyPosition.
                m_LastPosition = new Time(player.m_Clip.FrameRate);
                // Fires at once and then once per frame: at 25 fps the period is 1000 / 25 = 40
                // ms, and at 29.97 fps it truncates to 33 ms.
                m_Timer = new Timer(new TimerCallback(OnTimer), null, 0, (int)(1000 / player.m_FrameRate));
            }

            public void Terminate()
            {
                //
                // Stop the timer first to avoid invoking the timer
                // event while releasing interfaces.
                //
                if (m_Timer != null)
                {
                    m_Timer.Dispose();
                    m_Timer = null;
                }

                // Released only after the timer is gone, since OnTimer reads events through this
                // interface.
                if (m_MediaEvent != null)
                {
                    Marshal.ReleaseComObject(m_MediaEvent);
                    m_MediaEvent = null;
                }

                if (m_Player != null)
                {
                    // Clearing the back-reference makes any OnTimer call that still arrives skip
                    // all work.
                    m_Player = null;
                }
            }

            //
            // Event code
            //
            public event NotifyPositionHandler NotifyPosition;
            public event NotifyCompleteHandler NotifyComplete;

            //
            // Timer code
            //
            private void OnTimer(object obj)
            {
                // Null after Terminate, so a callback already queued when the timer was disposed
                // does nothing.
                if (m_Player != null)
                {
                    //
                    // Send position notification
                    //
                    Time position = m_Player.Position;
                    // Only a changed position is reported, so a paused graph produces no repeated
                    // notifications.
                    if (m_LastPosition != position)
                    {
                        m_LastPosition = position;
                        if (NotifyPosition != null)
                            NotifyPosition(m_LastPosition);
                    }

                    //
                    // Check for media events
                    //
                    const System.Int32 EC_COMPLETE = 0x01;
                    int evCode, eventParam1, eventParam2;
                    bool keepChecking = true;
                    // Drains every queued event in one tick. GetEvent with a zero timeout fails
                    // once the queue is empty, and that failure ends the loop.
                    while (keepChecking)
                    {
                        try
                        {
                            m_MediaEvent.GetEvent(out evCode, out eventParam1, out eventParam2, 0);
                            // Each retrieved event's parameters are freed right after reading, as
                            // the DirectShow media-event interface requires.
                            m_MediaEvent.FreeEventParams(evCode, eventParam1, eventParam2);
                            // Only completion is acted on; all other event codes are discarded.
                            if (evCode == EC_COMPLETE)
                                NotifyComplete();
                        }
                        catch //---if you debug see all DShow Exception, but these are not treated as exceptions---
                        {
                            keepChecking = false;
                        }
                    }
                }
            }
        }
        #endregion

        #region IPlayer Members
        /// <summary>
        /// The event accessors below are synchronized, so adding or removing a handler locks this
        /// ClipPlayer instance.
        /// </summary>
        private NotifyPlaybackCompleteHandler NotifyPlaybackCompleteEvent;
        public event NotifyPlaybackCompleteHandler NotifyPlaybackComplete
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                NotifyPlaybackCompleteEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                NotifyPlaybackCompleteEvent -= value;
            }
        }

        private NotifyPositionHandler NotifyPositionEvent;
        public event NotifyPositionHandler NotifyPosition
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                NotifyPositionEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                NotifyPositionEvent -= value;
            }
        }

        private NotifyPlaybackErrorHandler NotifyPlaybackErrorEvent;
        public event NotifyPlaybackErrorHandler NotifyPlaybackError
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                NotifyPlaybackErrorEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                NotifyPlaybackErrorEvent -= value;
            }
        }

        private NotifyMsgHandler NotifyMsgEvent;
        public event NotifyMsgHandler NotifyMsg
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                NotifyMsgEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                NotifyMsgEvent -= value;
            }
        }

        /// <summary>
        /// Always throws, because this player is bound to the one clip given at construction.
        /// </summary>
        public void AddMovie(IMovie movie)
        {
            throw new Exception("ClipPlayer does not support AddMovie");
        }
        // Initialize the VCGFilePlayerClass with the specified clip
        public void SetPreviewWindow(IntPtr hwnd)
        {
            m_Hwnd = hwnd;

            m_FilePlayer.ParentWindowEx = (int)hwnd;
            // Order matters here: the file must be set and the seek graph built before the range,
            // frame rate and interfaces can be taken from it.
            m_FilePlayer.SetFile(m_Clip.FileName);
            ((IMFGraphObjectBase)m_FilePlayer).SetDVDecodeSize((uint)DVResolution.Full);
            m_FilePlayer.BuildSeekGraph(false);
            // Passes the clip's in and out points, in seconds, as the graph's active start and
            // end.
            m_FilePlayer.SetActiveStartEndPos(m_Clip.In.Seconds, m_Clip.Out.Seconds);

            m_FilePlayer.GetFrameRate(ref m_FrameRate);
            m_MediaPosition = (IMediaPosition)FindInterface(m_FilePlayer, typeof(IMediaPosition).GUID);
            m_MediaControl = (IMediaControl)FindInterface(m_FilePlayer, typeof(IMediaControl).GUID);
            m_BasicAudio = (IBasicAudio)FindInterface(m_FilePlayer, typeof(IBasicAudio).GUID);

            // Starts the poller, which needs m_FrameRate and the graph's event interface, both set
            // just above.
            EnableGraphEvents();
        }

        public void ResizePreviewWindow(Rect rct)
        {
            // WPF Rect coordinates are doubles and the casts truncate them, so a Left of 10.7
            // becomes 10.
            tagRECT destRect = new tagRECT();

            destRect.left = (int)rct.Left;
            destRect.right = (int)rct.Right;
            destRect.top = (int)rct.Top;
            destRect.bottom = (int)rct.Bottom;

            m_FilePlayer.DestinationRect = destRect;
        }

        /// <summary>
        /// EnableGraphEvents does nothing when the poller already exists, so repeated Play or
        /// Preview calls do not start a second timer.
        /// </summary>
        public void Preview() { EnableGraphEvents(); m_FilePlayer.Play(); }
        public void Play() { EnableGraphEvents(); m_FilePlayer.Play(); }
        public void Pause() { m_FilePlayer.Pause(); }
        public void Rewind() { m_FilePlayer.PlayReview(); }
        public void FastForward() { m_FilePlayer.PlayCue(); }

        public void Stop()
        {
            // Removing the poller here means no completion or position events arrive until Play or
            // Preview runs again.
            DisableGraphEvents();
            m_FilePlayer.Stop();
        }

        public void Seek(PLAYER_SEEK seekType, Time pos)
        {
            // Converts clip time to file time: seeking to 2.5 s in a clip whose in point is 10 s
            // goes to 12.5 s in the file.
            m_FilePlayer.Seek((uint)seekType, (double)pos.Seconds + (double)m_Clip.In.Seconds);
        }
        public void Seek(Time position)
        {
            Seek(PLAYER_SEEK.PLAYER_SEEK_POS, position);
        }
        public Time Position
        {
            get
            {
                // Inverse of Seek: a file position of 12.5 s with an in point of 10 s reads as 2.5
                // s.
                return new Time(m_MediaPosition.CurrentPosition - (double)m_Clip.In.Seconds, m_FrameRate);
            }
        }
        public int Volume
        {
            get
            {
                return m_BasicAudio.Volume * 2;// volume 차등, form 차등
            }
            set
            {
                // The stored level is half the value given and the getter doubles it back, so 2000
                // is stored as 1000 and read as 2000. The value -10000 is passed through without
                // halving.
                if (value == -10000)
                    m_BasicAudio.Volume = value;
                else
                    m_BasicAudio.Volume = value / 2;
            }
        }
        public BitmapSource Thumbnail(Time time, int x, int y)
        {
            // The temporary project's height follows the clip's display aspect ratio: a width of
            // 720 with a ratio of 1.7778 gives a height of about 405.
            Size projectSize = new Size(m_Clip.FrameSize.Width, m_Clip.FrameSize.Width / m_Clip.DisplayAspectRatio);
            Project project = new Project();
            project.NewProject((int)projectSize.Width, (int)projectSize.Height);
            project.Movie.AddClip(m_Clip.FileName);

            // A separate player renders the thumbnail, so no seek is made on this player's graph.
            IPlayer player = project.Movie.CreatePlayer();

            player.SetPreviewWindow(m_Hwnd);

            // The requested time is clip-relative, so the in point is added to reach the same
            // frame in the file.
            BitmapSource thumbnail = player.Thumbnail(new Time((double)time.Seconds + (double)m_Clip.In.Seconds, m_FrameRate), x, y);
            // Detaches the temporary player from the window before it is disposed.
            player.SetPreviewWindow(new IntPtr(0));
            ((IDisposable)player).Dispose();

            return thumbnail;
        }


        public PLAYER_STATE PlayerState
        {
            get
            {
                int videoCoreState;
                // A zero timeout returns the current state without waiting for a transition to
                // finish.
                m_MediaControl.GetState(0, out videoCoreState);
                PLAYER_STATE playerState = PLAYER_STATE.STATE_INTERMEDIATE;
                // Graph states 0, 1 and 2 are stopped, paused and running; any other value maps to
                // intermediate.
                switch (videoCoreState)
                {
                    case 0: playerState = PLAYER_STATE.STATE_STOPPED; break;
                    case 1: playerState = PLAYER_STATE.STATE_PAUSED; break;
                    case 2: playerState = PLAYER_STATE.STATE_RUNNING; break;
                    default: playerState = PLAYER_STATE.STATE_INTERMEDIATE; break;
                }
                return playerState;
            }
        }
        public void Terminate()
        {
            // The poller goes first, so its timer cannot read the position or event interfaces
            // while they are being released.
            DisableGraphEvents();
            //
            // Release all COM objects
            //
            m_FilePlayer.ParentWindowEx = 0;
            // The window is detached and the graph torn down before the interfaces taken from it
            // are released.
            m_FilePlayer.DestroyDetectionGraph();
            if (null != m_MediaPosition)
            {
                Marshal.ReleaseComObject(m_MediaPosition);
                m_MediaPosition = null;
            }
            if (null != m_MediaControl)
            {
                Marshal.ReleaseComObject(m_MediaControl);
                m_MediaControl = null;
            }
            if (null != m_BasicAudio)
            {
                Marshal.ReleaseComObject(m_BasicAudio);
                m_BasicAudio = null;
            }
            if (null != m_FilePlayer)
            {
                // The file player is released last, after every interface obtained from it.
                Marshal.ReleaseComObject(m_FilePlayer);
                m_FilePlayer = null;
            }
        }

        public void Dispose()
        {
            // Disposal does the same work as Terminate.
            Terminate();
        }

        #endregion


        //
        // Utility methods
        //

        private static unsafe object FindInterface(VCGFilePlayerClass graphBase, Guid iid)
        {
            IntPtr ptr;
            int ptrTemp;
            // The graph writes the interface pointer into the int whose address is passed, and
            // that value is then wrapped as a managed COM object.
            IntPtr tmp = new IntPtr(&ptrTemp);

            graphBase.FindInterface(0, iid, tmp);
            
            ptr = new IntPtr(ptrTemp);

            // Returns an untyped object for the raw pointer; callers cast it to the interface they
            // asked for.
            return Marshal.GetObjectForIUnknown(ptr);

        }

        private void EnableGraphEvents()
        {
            // Creates the poller and wires its events to this player's forwarding handlers, but
            // only when no poller is running.
            if (m_FilterGraphEvents == null)
            {
                m_FilterGraphEvents = new FilterGraphEvents(this);
                m_FilterGraphEvents.NotifyPosition += new FilterGraphEvents.NotifyPositionHandler(OnFilterGraphPosition);
                m_FilterGraphEvents.NotifyComplete += new FilterGraphEvents.NotifyCompleteHandler(OnFilterGraphComplete);
            }
        }

        private void DisableGraphEvents()
        {
            if (m_FilterGraphEvents != null)
            {
                // Terminate stops the timer before the handlers are unhooked. The new delegates
                // match the ones added earlier because delegates compare by target and method.
                m_FilterGraphEvents.Terminate();
                m_FilterGraphEvents.NotifyComplete -= new FilterGraphEvents.NotifyCompleteHandler(OnFilterGraphComplete);
                m_FilterGraphEvents.NotifyPosition -= new FilterGraphEvents.NotifyPositionHandler(OnFilterGraphPosition);
                m_FilterGraphEvents = null;
            }
        }

        /// <summary>
        /// Re-raises poller positions as preview-player events, still on the timer's thread.
        /// </summary>
        private void OnFilterGraphPosition(Time position)
        {
            if (NotifyPositionEvent != null)
                NotifyPositionEvent(PLAYER_TYPE.PLAYER_TYPE_PREVIEW, position);
        }

        /// <summary>
        /// Forwards end-of-stream from the poller to this player's subscribers.
        /// </summary>
        private void OnFilterGraphComplete()
        {
            if (NotifyPlaybackCompleteEvent != null)
                NotifyPlaybackCompleteEvent();
        }
    }

}
