using System;
using System.Windows;
using System.Windows.Media;

using RenvoLix.Utilities;

namespace RenvoLix.Model.VideoCoreAdapter
{
    /// <summary>
    /// The one shared thumbnail taker over a video file: the media detector of MediaDetor with
    /// the frame size of the file. Set FileName, take thumbnails, then Close, which releases the
    /// detector; the next Instance makes a new one.
    /// </summary>
    public class ThumbnailObj : MediaDetor
    {
        private static ThumbnailObj s_Instance;

        private ThumbnailObj()
        {
        }

        public static ThumbnailObj Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = new ThumbnailObj();
                return s_Instance;
            }
        }

        /// <summary>
        /// The video's width and height in pixels.
        /// </summary>
        public Size FrameSize
        {
            get
            {
                int width, height;
                _MediaDet.GetSize(out width, out height);
                return new Size(width, height);
            }
        }

        public ImageSource GetThumbnail(double dTime, int cx, int cy)
        {
            return base.GetThumbnail(dTime, (short)cx, (short)cy);
        }

        public void Close()
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(_MediaDet);
            if (s_Instance == this)
                s_Instance = null;
        }
    }
}
