// Stand-in for the media objects library of the video engine (RMFMediaObjectsLib): the file
// player that previews one clip and the media file property reader. The renderer is not rebuilt:
// the player keeps the range, position, state and volume it is given and answers from them; it
// opens no file, renders nothing and queues no graph event. The property reader reads a video's
// frame size, and the aspect ratio from it, with TagLib#; what it cannot read (such as the frame
// rate) it leaves as the caller gave it (frame size 0 means unknown).
using System;
using System.Runtime.InteropServices;
using QuartzTypeLib;
using RenvoLix.Model.VideoCoreAdapter;

namespace RMFMediaObjectsLib
{
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public struct _VWMediaFile_VideoInfo
    {
        public int lFrameWidth;
        public int lFrameHeight;
        public int lAspectRatioX;
        public int lAspectRatioY;
        public double dFrameRate;
    }

    public interface IMFGraphObjectBase
    {
        void SetDVDecodeSize(uint nSize);
    }

    public class VCGFilePlayerClass : IMFGraphObjectBase, IMediaControl, IMediaPosition, IBasicAudio, IMediaEvent
    {
        private double m_Start, m_End, m_Position;
        private PLAYER_STATE m_State = PLAYER_STATE.STATE_STOPPED;

        public int ParentWindowEx { set { } }
        public tagRECT DestinationRect { set { } }
        public int Volume { get; set; }

        public void SetFile(string bstrFile) { }
        public void SetDVDecodeSize(uint nSize) { }
        public void BuildSeekGraph(bool bAudioOnly) { m_State = PLAYER_STATE.STATE_STOPPED; }
        public void DestroyDetectionGraph() { m_State = PLAYER_STATE.STATE_STOPPED; }

        /// <summary>Playback is kept to start..end seconds of the file and starts at start.</summary>
        public void SetActiveStartEndPos(double dStart, double dEnd)
        {
            m_Start = dStart;
            m_End = dEnd;
            m_Position = dStart;
        }

        /// <summary>The stand-in reads no media: a rate of 0 means unknown.</summary>
        public void GetFrameRate(ref double pdFrameRate) { }

        public void Play() { m_State = PLAYER_STATE.STATE_RUNNING; }
        public void PlayCue() { m_State = PLAYER_STATE.STATE_RUNNING; }
        public void PlayReview() { m_State = PLAYER_STATE.STATE_RUNNING; }
        public void Pause() { m_State = PLAYER_STATE.STATE_PAUSED; }
        public void Stop() { m_State = PLAYER_STATE.STATE_STOPPED; }

        /// <summary>
        /// Seeks to the start of the active range (PALYER_SEEK_BEGIN) or else to pos seconds of the
        /// file, held within the active range.
        /// </summary>
        public void Seek(uint nSeekType, double pos)
        {
            if ((PLAYER_SEEK)nSeekType == PLAYER_SEEK.PALYER_SEEK_BEGIN)
                pos = m_Start;
            m_Position = m_End > m_Start ? Math.Min(Math.Max(pos, m_Start), m_End) : pos;
        }

        /// <summary>
        /// The graph's interfaces (IMediaPosition, IMediaControl, IBasicAudio, IMediaEvent) are
        /// this object's; the pointer is written into the caller's 32-bit slot.
        /// </summary>
        public void FindInterface(int lIndex, Guid riid, IntPtr ppv)
        {
            Marshal.WriteInt32(ppv, (int)Marshal.GetIUnknownForObject(this).ToInt64());
        }

        double IMediaPosition.CurrentPosition => m_Position;

        void IMediaControl.GetState(int msTimeout, out int pfs) { pfs = (int)m_State; }

        void IMediaEvent.GetEvent(out int lEventCode, out int lParam1, out int lParam2, int msTimeout)
        {
            // Nothing is rendered, so no event is ever queued: the call fails as on an empty queue.
            throw new COMException("No graph event queued", unchecked((int)0x80004004));
        }

        void IMediaEvent.FreeEventParams(int lEvCode, int lParam1, int lParam2) { }
    }

    public class VCGMediaFilePropClass
    {
        private int m_Width, m_Height;

        /// <summary>Reads the frame size; a file without a readable video leaves it unknown (0).</summary>
        public void SetFile(string bstrFile)
        {
            try
            {
                using (TagLib.File media = PRODUCTIONDATALib.MediaSource.Open(bstrFile))
                {
                    m_Width = media.Properties.VideoWidth;
                    m_Height = media.Properties.VideoHeight;
                }
            }
            catch (Exception)
            {
                m_Width = m_Height = 0;
            }
        }

        /// <summary>Sets the frame size when it is known; the rest of info stays as given.</summary>
        public void GetVideoInfo(int nStream, ref _VWMediaFile_VideoInfo info)
        {
            if (m_Height == 0)
                return;
            info.lFrameWidth = m_Width;
            info.lFrameHeight = m_Height;
        }

        /// <summary>The frame's width to height when it is known; else the ratio stays as given.</summary>
        public void GetVideoAspectRatio(ref double pdRatio)
        {
            if (m_Height != 0)
                pdRatio = (double)m_Width / m_Height;
        }
    }
}
