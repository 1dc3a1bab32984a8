/*
 * Relays every IPlayer member to the current player and re-raises its three events through private
 * handlers that the Delegate setter moves from the old player to the new one, so the bridge's own
 * event lists never change on a swap.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;

namespace RenvoLix.Model
{
    /// <summary>
    /// The player DocumentManager hands out: it passes every call on to Delegate, a Player or
    /// ClipPlayer that may be replaced, and keeps its own subscribers, so handlers added once
    /// stay attached to whichever player is current.
    /// </summary>
    public class PlayerBridge : IPlayer
    {
        /// <summary>
        /// Null until Delegate is first set; every forwarded member dereferences it, so Delegate
        /// must be set before any other call.
        /// </summary>
        IPlayer _Delegate;

        public IPlayer Delegate
        {
            get { return _Delegate; }
            set
            {
                // Detaching from the old player first keeps it from still reaching the bridge's
                // subscribers after a swap; setting the same player again removes then adds,
                // leaving one subscription to each event.
                if (_Delegate != null)
                {
                    _Delegate.NotifyPlaybackComplete -= OnPlaybackComplete;
                    _Delegate.NotifyPosition -= OnPosition;
                    _Delegate.NotifyMsg -= OnMsg;
                }
                _Delegate = value;
                // Setting null leaves the bridge attached to no player, while its own subscribers
                // stay for the next one.
                if (_Delegate != null)
                {
                    _Delegate.NotifyPlaybackComplete += OnPlaybackComplete;
                    _Delegate.NotifyPosition += OnPosition;
                    _Delegate.NotifyMsg += OnMsg;
                }
            }
        }

        public event NotifyPlaybackCompleteHandler NotifyPlaybackComplete;
        public event NotifyPositionHandler NotifyPosition;
        public event NotifyMsgHandler NotifyMsg;

        void OnPlaybackComplete()
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot leave a null delegate to invoke.
            NotifyPlaybackCompleteHandler handler = NotifyPlaybackComplete;
            if (handler != null) handler();
        }

        void OnPosition(PLAYER_TYPE type, Time position)
        {
            NotifyPositionHandler handler = NotifyPosition;
            if (handler != null) handler(type, position);
        }

        void OnMsg(uint dwGraphType, int lMsg, int lParam1, int lParam2)
        {
            NotifyMsgHandler handler = NotifyMsg;
            if (handler != null) handler(dwGraphType, lMsg, lParam1, lParam2);
        }

        public void AddMovie(IMovie movie) { _Delegate.AddMovie(movie); }
        public void SetPreviewWindow(IntPtr hwnd) { _Delegate.SetPreviewWindow(hwnd); }
        public void ResizePreviewWindow(Rect rct) { _Delegate.ResizePreviewWindow(rct); }
        public void Preview() { _Delegate.Preview(); }
        public void Play() { _Delegate.Play(); }
        public void Pause() { _Delegate.Pause(); }
        public void Rewind() { _Delegate.Rewind(); }
        public void FastForward() { _Delegate.FastForward(); }
        public void Stop() { _Delegate.Stop(); }
        public void Seek(PLAYER_SEEK seekType, Time pos) { _Delegate.Seek(seekType, pos); }
        public void Seek(Time position) { _Delegate.Seek(position); }
        public Time Position { get { return _Delegate.Position; } }
        public int Volume { get { return _Delegate.Volume; } set { _Delegate.Volume = value; } }
        public BitmapSource Thumbnail(Time time, int x, int y) { return _Delegate.Thumbnail(time, x, y); }
        public PLAYER_STATE PlayerState { get { return _Delegate.PlayerState; } }
        /// <summary>
        /// Disposes only the current player; _Delegate and its three subscriptions are left in
        /// place.
        /// </summary>
        public void Dispose() { _Delegate.Dispose(); }
    }
}
