/*
 * Reads an image file's bytes when constructed and decodes them into a WPF bitmap scaled to 120
 * pixels wide, exposing it with the file name and a settable model name for data binding. The
 * constructor runs the whole load-and-decode path (GetImageSource, then LoadImageData, then
 * CreateImage), so the image is ready once the object exists.
 */
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace RenvoLix.CommonControls
{
    public class DeviceDesc : System.ComponentModel.INotifyPropertyChanged
    {
        #region Notifications
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks the instance, so subscribing and unsubscribing from different
            // threads don't race on the delegate field.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _propertyChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _propertyChanged -= value;
            }
        }
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion

        #region Fields
        protected string _fileName;
        protected string _modelName;
        protected ImageSource _imageSource;
        #endregion

        #region Constructor
        /// <summary>
        /// File errors from opening or reading the path propagate out of the constructor, so no
        /// object is created for an unreadable file.
        /// </summary>
        public DeviceDesc(string fileName)
        {
            _fileName = fileName;
            _imageSource = GetImageSource(_fileName);
        }
        #endregion

        public string FileName
        {
            get { return _fileName; }
        }

        public ImageSource ImageSource
        {
            get { return _imageSource; }
        }

        public string ModelName
        {
            get { return _modelName; }
            set { _modelName = value; }
        }

        private byte[] LoadImageData(string filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);
            // Reads the whole file in one call; the int cast limits this to files whose length
            // fits in an int.
            byte[] imgb = br.ReadBytes((int)fs.Length);
            br.Close();
            fs.Close();
            return imgb;
        }

        private ImageSource CreateImage(byte[] imageData, int decodePixelWidth, int decodePixelHeight)
        {
            // A null array yields a null image instead of an exception.
            if (null == imageData)
                return null;
            BitmapImage btmmp = new BitmapImage();
            btmmp.BeginInit();
            // A non-positive size leaves that dimension unset, so WPF scales it to keep the aspect
            // ratio.
            if (decodePixelWidth > 0)
            {
                btmmp.DecodePixelWidth = decodePixelWidth;
            }
            if (decodePixelHeight > 0)
            {
                btmmp.DecodePixelHeight = decodePixelHeight;
            }
            btmmp.StreamSource = new MemoryStream(imageData);
            btmmp.CreateOptions = BitmapCreateOptions.None;
            btmmp.CacheOption = BitmapCacheOption.Default;
            btmmp.EndInit();
            return btmmp;
        }

        protected ImageSource GetImageSource(string fileName)
        {
            byte[] imageData = LoadImageData(fileName);
            // Width 120 with height 0 keeps proportions: a 480x360 file decodes to 120x90.
            ImageSource imgSource = CreateImage(imageData, 120, 0);
            return imgSource;
        }
    }
}
