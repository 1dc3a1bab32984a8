/*
 * Wraps a GraphBuilderLib graph manager to preview and play a Movie. Each constructor creates the
 * manager, switches it to high decoding mode and runs AdviseEvent; the Movie constructor and
 * AddMovie then hand the movie's production data to it. Transport calls, seeking, volume,
 * thumbnails and state queries are forwarded to the manager, and several of them swallow engine
 * exceptions so that a failed call simply returns. Engine callbacks reach callers through the
 * public events, whose delegate fields are changed only under a lock. Position, position callbacks
 * and clip seeks read the movie, so one must be set first.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using RenvoLix.Utilities;
using GraphBuilderLib;
using System.Runtime.CompilerServices;

namespace RenvoLix.Model.VideoCoreAdapter
{
    public partial class Player : IPlayer, IDisposable
    {
        public const int VWMSG_GRAPH_REFRESHED = 2055;

        protected Movie m_Movie;
        protected VCEGraphManagerClass m_GraphManager;

        private NotifyPlaybackCompleteHandler _playbackCompleteHandler;
        private NotifyPositionHandler _positionHandler;
        private NotifyMsgHandler _msgHandler;
        private NotifyPlaybackErrorHandler _playbackErrorHandler;
        /// <summary>
        /// Makes Dispose run its teardown only once.
        /// </summary>
        private bool _AlreadyDisposed = false;

        /// <summary>
        /// Leaves m_Movie null, so AddMovie must come before Position, a clip seek or a position
        /// callback, which all read the movie.
        /// </summary>
        public Player()
        {
            this.m_Movie = null;
            this.m_GraphManager = new VCEGraphManagerClass();
            this.SetDecodingMode(true);
            this.AdviseEvent();

        }

        /// <summary>
        /// Reads the current context value, sets or clears only bit 0x80000 and writes the value
        /// back, so every other bit is kept; null is passed as the context object. A COMException
        /// from either call is swallowed, so the constructor carries on.
        /// </summary>
        private void SetDecodingMode(bool isHigh)
        {
            int itemCount = 0;
            object ppGraphContext = null;

            try
            {
                itemCount = 0;
                this.m_GraphManager.GetGraphContext(ref itemCount, ref ppGraphContext);

                if (true == isHigh)
                {
                    itemCount = (itemCount | 0x80000);
                }
                else
                {
                    itemCount = (itemCount & (~0x80000));
                }

                this.m_GraphManager.SetGraphContext(itemCount, null);

            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return;
            }

        }

        public Player(Movie movie)
        {
            this.m_Movie = movie;
            this.m_GraphManager = new VCEGraphManagerClass();
            this.SetDecodingMode(true);
            this.AdviseEvent();
            // Loads the movie's production data at once but, unlike AddMovie, does not call
            // Preview.
            this.m_GraphManager.SetProduction(this.m_Movie.VCEProdData, 0, 1);
        }

        //Add Movie API of Preview Player
        public void AddMovie(IMovie movie)
        {
            // movie must be a Movie: the as cast gives null for any other IMovie, and the next
            // line then fails. After loading the production, Preview(0) is called.
            this.m_Movie = movie as Movie;
            this.m_GraphManager.SetProduction(this.m_Movie.VCEProdData, 0, 1);
            this.m_GraphManager.Preview(0);
        }

        public IMovie Movie
        {
            get
            {
                return this.m_Movie;
            }
        }

        /// <summary>
        /// Advise Event when VidorPlayer object is created
        /// </summary>
        public void AdviseEvent()
        {
            this.AdviseGraphStateEvent();
            this.AdvisePlaybackCompleteEvent();
            this.AdviseGraphPositionEvent();
            this.AdviseMsgEvent();
            this.AdvisePlaybackError();
        }

        /// <summary>
        /// UnAdviseEvent runs before Terminate, then the COM reference is released and the field is
        /// set to null, so later calls on this player find m_GraphManager null. Repeated calls stop
        /// at the flag.
        /// </summary>
        public void Dispose()
        {
            if (_AlreadyDisposed) return;
            _AlreadyDisposed = true;
            UnAdviseEvent();
            this.m_GraphManager.Terminate();
            // Only a COM engine holds a reference to release; a managed graph manager has none.
            if (Marshal.IsComObject(m_GraphManager))
                Marshal.ReleaseComObject(m_GraphManager);
            m_GraphManager = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle is narrowed to int for SetParentWindowEx, its result is ignored, and
        /// Preview(0) follows.
        /// </summary>
        public void SetPreviewWindow(IntPtr hwnd)
        {
            //the return value is not used yet
            m_GraphManager.SetParentWindowEx((int)hwnd);
            m_GraphManager.Preview(0);
        }

        /// <summary>
        /// WPF Rect coordinates are doubles; the casts truncate them toward zero for the engine's
        /// tagRECT.
        /// </summary>
        public void ResizePreviewWindow(Rect rct)
        {
            tagRECT r = new tagRECT();
            r.left = (int)rct.Left;
            r.right = (int)rct.Right;
            r.top = (int)rct.Top;
            r.bottom = (int)rct.Bottom;
            this.m_GraphManager.ResizePreviewWindow(ref r);
        }

        public void Preview()
        {
            try
            {
                this.m_GraphManager.Preview(0);
            }
            catch (System.Exception)
            {
                return;
            }
        }

        public void Play()
        {
            try
            {
                this.m_GraphManager.PlayGraph();
            }
            catch (System.Exception)
            {
                return;
            }
        }

        public void Pause()
        {
            try
            {
                this.m_GraphManager.PauseGraph();
            }
            catch (System.Runtime.InteropServices.COMException)
            {

            }
            catch (System.Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Rewind and FastForward have no try block, so engine errors reach the caller, unlike Play
        /// and Pause.
        /// </summary>
        public void Rewind()
        {
            this.m_GraphManager.PlayReview();
        }

        public void FastForward()
        {
            this.m_GraphManager.PlayCue();
        }

        public void Stop()
        {
            try
            {
                this.m_GraphManager.StopGraph();
            }
            catch (System.Runtime.InteropServices.COMException)
            {

            }
        }

        public void Seek(PLAYER_SEEK seekType, Time pos)
        {
            try
            {
                int clipIdx;
                IClip clip;

                switch (seekType)
                {
                    case PLAYER_SEEK.PLAYER_SEEK_PREV_CLIP:
                        clipIdx = m_Movie.GetClipAt(this.Position).Index;
                        // Clip seeks step by parity: an odd index moves one step and an even index
                        // two, so both land on an even index. From index 4 or 3 the previous
                        // target is 2; the next target from 4 is 6 and from 3 is 4. The result is
                        // clamped to 0 or the last clip, and the seek goes to the middle of that
                        // clip, StartPoint + Duration / 2, through the POS branch.
                        clipIdx += (1 == (clipIdx & 1)) ? -1 : -2;
                        clipIdx = (clipIdx >= 0) ? clipIdx : 0;
                        clip = m_Movie.GetClip(clipIdx);

                        Seek(PLAYER_SEEK.PLAYER_SEEK_POS, clip.StartPoint + clip.Duration / 2);
                        break;
                    case PLAYER_SEEK.PLAYER_SEEK_NEXT_CLIP:
                        clipIdx = m_Movie.GetClipAt(this.Position).Index;
                        clipIdx += (1 == (clipIdx & 1)) ? 1 : 2;
                        clipIdx = (clipIdx < m_Movie.GetClipCount()) ? clipIdx : (m_Movie.GetClipCount() - 1);
                        clip = m_Movie.GetClip(clipIdx);

                        Seek(PLAYER_SEEK.PLAYER_SEEK_POS, clip.StartPoint + clip.Duration / 2);
                        break;
                    // Any other seek type is passed to the engine as its numeric enum value, with
                    // the position in seconds. Every exception in Seek is swallowed, so a failed
                    // lookup ends the call without seeking.
                    default:
                        m_GraphManager.Seek((uint)seekType, pos.Seconds);
                        break;
                }
            }
            catch (System.Exception)
            {
                return;
            }
        }

        public void Seek(Time position)
        {
            this.Seek(PLAYER_SEEK.PLAYER_SEEK_POS, position);
        }

        /// <summary>
        /// Returns a Time at the movie's frame rate; if GetGraphTime throws a COMException, it is
        /// logged and the position reads as 0 seconds.
        /// </summary>
        public Time Position
        {
            get
            {
                Time time = new Time(this.m_Movie.MovieProperty.FrameRate);
                double gt = 0;

                try
                {
                    this.m_GraphManager.GetGraphTime(ref gt);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    RenvoLix.Utilities.Logger.Instance.AddLog("Player::Position, GetGraphTime exception");
                }

                time.Seconds = gt;
                return time;
            }
        }

        /// <summary>
        /// The engine level is half the player's scale: setting -2000 stores -1000, and reading
        /// gives -2000 again. The value -10000 is special-cased to an engine level of -8000, which
        /// reads back as -16000. Each access builds a new GraphProcessClass bound to the graph
        /// manager, and only the setter swallows exceptions.
        /// </summary>
        public int Volume
        {
            get
            {
                VWGraphProLib.GraphProcessClass _debugger = new VWGraphProLib.GraphProcessClass();

                _debugger.SetGraphManager(m_GraphManager);
                return _debugger.Volume * 2;
            }
            set
            {
                try
                {
                    VWGraphProLib.GraphProcessClass _debugger = new VWGraphProLib.GraphProcessClass();

                    _debugger.SetGraphManager(m_GraphManager);

                    if (-10000 == value)
                    {
                        _debugger.Volume = -8000;
                    }
                    else
                    {
                        _debugger.Volume = value / 2;
                    }
                }
                catch (System.Exception)
                {
                    return;
                }
            }
        }

        public BitmapSource Thumbnail(RenvoLix.Utilities.Time time, int x, int y)
        {
            try
            {
                double gt = time.Seconds;

                GraphBuilderLib.tagSIZE size2 = new GraphBuilderLib.tagSIZE();
                size2.cx = x;
                size2.cy = y;

                //Get the thumbnail
                unsafe
                {
                    byte* p = null;

                    // The address of p is passed so that the engine can write a pointer to its
                    // pixel buffer into p. The buffer is read as premultiplied BGRA at 96 dpi, 4
                    // bytes per pixel: for 160 by 120 the stride is 640 and the size 76,800 bytes.
                    // It is freed with FreeCoTaskMem once the bitmap is built, so the engine must
                    // allocate it with the COM task allocator; any exception returns null.
                    IntPtr xp = new IntPtr(&p);

                    m_GraphManager.ExtractThumbnail(gt, size2, xp);
                    IntPtr bitmapBuff = new IntPtr(p);


                    BitmapSource bitmapSource = BitmapSource.Create(
                        size2.cx, size2.cy, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null, bitmapBuff, size2.cx * size2.cy * 4, size2.cx * 4);

                    Marshal.FreeCoTaskMem(bitmapBuff);

                    return bitmapSource;
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the engine's state code cast to PLAYER_STATE; a COMException leaves it 0, so 0
        /// also stands for a failed query.
        /// </summary>
        public PLAYER_STATE PlayerState
        {
            get
            {
                uint state = 0;
                try
                {
                    this.m_GraphManager.GetGraphState(ref state);
                }
                catch (System.Runtime.InteropServices.COMException)
                {

                }
                return (PLAYER_STATE)state;
            }
        }

        private void VCEGraphMngrClass_NotifyGraphState(uint dwGraphType, uint dwGraphState)
        {
        }

        /// <summary>
        /// Synchronized accessors lock on this instance, as for every event here, so handlers can
        /// be added or removed from any thread.
        /// </summary>
        public event NotifyPlaybackCompleteHandler NotifyPlaybackComplete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _playbackCompleteHandler = (NotifyPlaybackCompleteHandler)System.Delegate.Combine(_playbackCompleteHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _playbackCompleteHandler = (NotifyPlaybackCompleteHandler)System.Delegate.Remove(_playbackCompleteHandler, value);
            }
        }

        /// <summary>
        /// When the engine reports graph type 2, the code the position callback maps to
        /// PLAYER_TYPE_PRODUCE, the graph is stopped before subscribers hear of completion; other
        /// graph types are not stopped here.
        /// </summary>
        private void VCEGraphMngrClass_NotifyPlaybackComplete()
        {
            int itemCount;

            itemCount = m_GraphManager.GetGraphType();
            if (2 == itemCount)
            {
                m_GraphManager.StopGraph();
            }

            if (null != _playbackCompleteHandler)
            {
                _playbackCompleteHandler();
            }
        }

        public event NotifyPositionHandler NotifyPosition
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _positionHandler = (NotifyPositionHandler)System.Delegate.Combine(_positionHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _positionHandler = (NotifyPositionHandler)System.Delegate.Remove(_positionHandler, value);
            }
        }

        /// <summary>
        /// Maps engine graph type 1 to preview, 2 to produce and any other to PLAYER_TYPE_NONE, and
        /// wraps the position in a Time at the movie's frame rate.
        /// </summary>
        private void VCEGraphMngrClass_NotifyGraphPosition(uint dwGraphType, double dblPos)
        {
            PLAYER_TYPE playerType = PLAYER_TYPE.PLAYER_TYPE_NONE;


            if (dwGraphType == 0)
            {
                //Unknown
            }
            else if (dwGraphType == 1)
            {
                //Preview
                playerType = PLAYER_TYPE.PLAYER_TYPE_PREVIEW;
            }
            else if (dwGraphType == 2)
            {
                //Produce
                playerType = PLAYER_TYPE.PLAYER_TYPE_PRODUCE;
            }

            Time time = new Time(this.m_Movie.MovieProperty.FrameRate);
            time.Seconds = dblPos;
            if (null != _positionHandler)
            {
                _positionHandler(playerType, time);
            }
        }

        public event NotifyMsgHandler NotifyMsg
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _msgHandler = (NotifyMsgHandler)System.Delegate.Combine(_msgHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _msgHandler = (NotifyMsgHandler)System.Delegate.Remove(_msgHandler, value);
            }
        }

        private void m_GraphManager_NotifyMsg(uint dwGraphType, int lMsg, int lParam1, int lParam2)
        {
            if (null != _msgHandler)
            {
                _msgHandler(dwGraphType, lMsg, lParam1, lParam2);
            }
        }

        public event NotifyPlaybackErrorHandler NotifyPlaybackError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _playbackErrorHandler = (NotifyPlaybackErrorHandler)System.Delegate.Combine(_playbackErrorHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _playbackErrorHandler = (NotifyPlaybackErrorHandler)System.Delegate.Remove(_playbackErrorHandler, value);
            }
        }

        /// <summary>
        /// Every error code is logged, even when no handler is attached.
        /// </summary>
        private void m_GraphManager_NotifyPlaybackError(int lErrorCode)
        {
            Logger.Instance.AddLog(string.Format("NotifyPlaybackError = {0}", lErrorCode));
            if (null != _playbackErrorHandler)
            {
                _playbackErrorHandler(lErrorCode);
            }
        }
    }
}
