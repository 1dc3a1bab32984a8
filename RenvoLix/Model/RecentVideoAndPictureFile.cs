/*
 * Builds thumbnail images for recent video and picture entries. A video thumbnail comes from the
 * shared ThumbnailObj at time 0.0 at its frame size, with a resource image as the fallback. A
 * picture is read fully into memory and decoded at 80 pixels wide.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RenvoLix.Model
{
    public class RecentVideoFile : RecentFile
    {
        public RecentVideoFile(string fileName)
            : base(fileName)
        {
        }

        protected override ImageSource GetImageSource(String fileName)
        {
            ImageSource iSrc = null;
            try
            {
                // One ThumbnailObj instance is shared, so FileName must be set on it before
                // GetThumbnail is called.
                Model.VideoCoreAdapter.ThumbnailObj oThumbnail = Model.VideoCoreAdapter.ThumbnailObj.Instance;
                oThumbnail.FileName = fileName;
                iSrc = oThumbnail.GetThumbnail(0.0, (int)oThumbnail.FrameSize.Width, (int)oThumbnail.FrameSize.Height);
                oThumbnail.Close();
            }
            catch (Exception)
            {
                // never mind.
            }
            finally
            {
                // Runs after any exception is swallowed, so a failed or null thumbnail falls back
                // to the NoThumbImage resource.
                if (iSrc == null)
                {
                    iSrc = Application.Current.Resources["NoThumbImage"] as ImageSource;
                }
            }
            return iSrc;
        }
    }

    public class RecentPictureFile : RecentFile
    {
        public RecentPictureFile(string fileName)
            : base(fileName)
        {
        }

        /// <summary>
        /// Reads the whole file into memory. A missing or unreadable file throws out of this
        /// method.
        /// </summary>
        static byte[] LoadImageData(string filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);

            byte[] data = br.ReadBytes((int)fs.Length);

            br.Close();
            fs.Close();

            return data;
        }

        /// <summary>
        /// Returns null for null data. A width or height of zero or less leaves that decode size
        /// unset, and with only one size set, BitmapImage keeps the aspect ratio.
        /// </summary>
        static ImageSource CreateImage(byte[] imageData, int decodePixelWidth, int decodePixelHeight)
        {
            if (imageData == null)
                return null;

            BitmapImage img = new BitmapImage();

            img.BeginInit();
            if (decodePixelWidth > 0)
            {
                img.DecodePixelWidth = decodePixelWidth;
            }

            if (decodePixelHeight > 0)
            {
                img.DecodePixelHeight = decodePixelHeight;
            }
            img.StreamSource = new MemoryStream(imageData);
            img.CreateOptions = BitmapCreateOptions.None;
            img.CacheOption = BitmapCacheOption.Default;
            img.EndInit();

            return img;
        }

        protected override ImageSource GetImageSource(String fileName)
        {
            byte[] d = LoadImageData(fileName);
            // Width 80 and height 0 decode the picture 80 pixels wide, with the height scaled to
            // keep its proportions.
            ImageSource iSrc = CreateImage(d, 80, 0);
            return iSrc;
        }
    }
}
