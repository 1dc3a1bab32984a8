/*
 * Contracts of the video core adapter: a movie made of clips, players created from a whole movie
 * or from one clip, and an exporter that takes a movie and writes it to a file, optionally under a
 * LimitedCondition. Players and exporters report through the delegates declared here, carrying
 * Time positions and raw graph numbers, and both are IDisposable.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

using RenvoLix.Utilities;

namespace RenvoLix.Model.VideoCoreAdapter
{
    #region enums

    public enum DOCUMENT_MODE
    {
        MOVIE_STATE_EDIT,
        MOVIE_STATE_PREVIEW,
        MOVIE_STATE_SLIDESHOW
    }

    public enum SLIDESHOW_MODE
    {
        SLIDE_DATE,
        SLIDE_SHUFFLE,
        SLIDE_ADDED
    }

    public enum TRANSITION_MODE
    {
        TRANSITION_DISSOLVES,
        TRANSITION_RANDOM
    }

    /// <summary>
    /// The graph type of a position notification: 1 preview, 2 produce, anything else none.
    /// </summary>
    public enum PLAYER_TYPE
    {
        PLAYER_TYPE_NONE = 0,
        PLAYER_TYPE_PREVIEW = 1,
        PLAYER_TYPE_PRODUCE = 2
    }

    /// <summary>
    /// Seek types handed to the graph as numbers. PREV and NEXT step back or forward by the given
    /// time, BEGIN goes to the start, POS to the given time; the clip seeks are worked out by
    /// Player itself.
    /// </summary>
    public enum PLAYER_SEEK
    {
        PALYER_SEEK_BEGIN = 0,
        PLAYER_SEEK_POS = 1,
        PLAYER_SEEK_PREV = 2,
        PALYER_SEEK_NEXT = 3,
        PLAYER_SEEK_PREV_CLIP = 4,
        PLAYER_SEEK_NEXT_CLIP = 5
    }

    /// <summary>
    /// The graph states 0, 1 and 2 as DirectShow numbers them.
    /// </summary>
    public enum PLAYER_STATE
    {
        STATE_STOPPED = 0,
        STATE_PAUSED = 1,
        STATE_RUNNING = 2,
        STATE_INTERMEDIATE = 3
    }

    #endregion

    #region delegates

    /// <summary>
    /// PlayerBridge passes type and position on unchanged, so a subscriber learns here whether the
    /// preview or the produce graph moved.
    /// </summary>
    public delegate void NotifyPositionHandler(PLAYER_TYPE type, Time position);
    /// <summary>
    /// The graph's message number and its two parameters arrive as raw integers, and PlayerBridge
    /// forwards them as they are.
    /// </summary>
    public delegate void NotifyMsgHandler(uint dwGraphType, int lMsg, int lParam1, int lParam2);
    public delegate void NotifyPlaybackCompleteHandler();
    public delegate void NotifyPlaybackErrorHandler(int lErrorCode);
    public delegate void NotifyMovieModifiedHandler();
    public delegate void NotifyExportCompleteHandler();
    /// <summary>
    /// Both values are Time, so a caller can show current over total: 30 seconds into a 120-second
    /// export is a quarter done.
    /// </summary>
    public delegate void NotifyExportProgressHandler(Time current, Time total);
    public delegate void NotifyExportErrorHandler(int lErrorCode);

    #endregion

    #region interfaces

    public interface IMovie
    {
        IMovieProperty MovieProperty { get; }
        /// <summary>
        /// UploadMovieCheck reads this: at its floor of 256000 bits per second, a 60-second movie
        /// needs 60 * 256000 / 8 = 1,920,000 bytes, which must not exceed the limit's MaxSize.
        /// </summary>
        Time Duration { get; }
        IClip GetClip(int index);
        IPlayer CreatePlayer();
        event NotifyMovieModifiedHandler NotifyModified;
    }

    public interface IMovieProperty
    {
        double FrameRate { get; set; }
        double DefaultStillDuration { get; set; }
        System.Drawing.Size VideoSize { get; set; }
    }

    public interface IClip
    {
        int Index { get; }
        string FileName { get; }
        Time Duration { get; }
        Time ComputeDuration { get; }
        Time StartPoint { get; }
        Time In { get; }
        Time Out { get; }
        double FrameRate { get; }
        Size FrameSize { get; }
        double DisplayAspectRatio { get; }
        void AutoMotion();
        IPlayer CreatePlayer();
    }

    public interface IPlayer : IDisposable
    {
        void AddMovie(IMovie movie);
        void SetPreviewWindow(IntPtr hwnd);
        void ResizePreviewWindow(Rect rct);
        void Preview();
        void Play();
        void Pause();
        void Rewind();
        void FastForward();
        void Stop();
        void Seek(PLAYER_SEEK seekType, Time pos);
        void Seek(Time position);
        Time Position { get; }
        int Volume { get; set; }
        BitmapSource Thumbnail(Time time, int x, int y);
        PLAYER_STATE PlayerState { get; }
        event NotifyPlaybackCompleteHandler NotifyPlaybackComplete;
        event NotifyPositionHandler NotifyPosition;
        event NotifyMsgHandler NotifyMsg;
    }

    public interface IExporter : IDisposable
    {
        void AddMovie(IMovie movie);
        bool Export(string filePath);
        /// <summary>
        /// The LimitedCondition carries only a size in bytes, with -1 meaning none;
        /// UploadMovieCheck tests whether a movie's duration can fit that size.
        /// </summary>
        bool Export(string filePath, LimitedCondition lm);
        void Stop();
        void Pause();
        void Resume();
        Time Duration { get; }
        event NotifyExportCompleteHandler NotifyExportComplete;
        event NotifyExportProgressHandler NotifyExportProgress;
        event NotifyExportErrorHandler NotifyExportError;
    }

    public interface IProject
    {
    }

    public interface IErrorHandle
    {
    }

    #endregion
}
