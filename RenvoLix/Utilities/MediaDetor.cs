using System;
using System.Windows.Media.Imaging;
using SimplePlayerCtrlLib;

namespace RenvoLix.Utilities
{
    // support thumbnail capture & rate
    public class MediaDetor
    {

        /// <summary>
        /// FileName must be set before either GetThumbnail call.
        /// </summary>
        protected MediaDetectorClass _MediaDet = new MediaDetectorClass();
        
        public string FileName
        {
            set
            {
                _MediaDet.FileName = value;
            }
            get
            {
                return _MediaDet.FileName;
            }
        }
        
        /// <param name="dTime"> Support Thumbnail of Video </param>
        /// <param name="cx"> Support Thumbnail of Video and Picture, packed BGR  </param>
        /// <param name="cy"> Support Thumbnail of Video and Picture, packed BGR </param>
        public unsafe BitmapSource GetThumbnail(double dTime, short cx, short cy) 
        {
            try
            {
                // The detector allocates the pixel buffer and writes its address into pBuffer.
                // BitmapSource.Create copies the pixels, so freeing the buffer afterwards is in
                // order.
                byte* pBuffer = null;
                IntPtr ptrBuffer = new System.IntPtr(&pBuffer);

                this._MediaDet.GetThumbnailScale(dTime, cx, cy, ptrBuffer);
                
                IntPtr IP = new System.IntPtr(pBuffer);

                // Rows are assumed to be unpadded 3-byte BGR. For example, 160 x 120 gives a
                // stride of 480 and a buffer of 57600 bytes.
                BitmapSource bitmapsource = BitmapSource.Create(cx, cy, 96, 96, System.Windows.Media.PixelFormats.Bgr24, null, IP, cx * cy * 3, cx * 3);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(IP);

                return bitmapsource;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Only COMException gives null, and any other exception propagates.
                return null;
            }
        }

        public BitmapSource GetThumbnail() 
        {
            int width, height;
            try
            {
                _MediaDet.GetSize(out width, out height);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return null;
            }
			// TUD don't return right value if the size is not changed!!
            return GetThumbnail(0, (short)width, (short)height);
        }
    }


}
