/*
 * Abstract base for a bindable recent-file entry that holds a file path and an icon image, which
 * each subclass derives from the path in GetImageSource. Setting FileName recomputes the image and
 * raises change events for both properties so bound views refresh together.
 */
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;

namespace RenvoLix.Model
{
    public abstract class RecentFile : INotifyPropertyChanged
    {
        protected string _fileName;
        public RecentFile(string fileName)
        {
            _fileName = fileName;
            // This calls the subclass's override before that subclass's own constructor body runs.
            _imageSource = GetImageSource(_fileName);
        }
        public string FileName
        {
            get
            {
                return _fileName;
            } 
            set
            {
                _fileName = value;
                _imageSource = GetImageSource(_fileName);
                OnPropertyChanged("FileName");
                OnPropertyChanged("ImageSource");
            }
        }
        protected ImageSource _imageSource;
        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                // A direct assignment here lasts only until the next FileName set, which
                // recomputes the image.
                _imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }
        public string Name
        {
            get
            {
                // This is derived on each read, so "C:\docs\a.txt" yields "a.txt".
                FileInfo fileInfo = new FileInfo(FileName);
                return fileInfo.Name;
            }
        }

        // Make the class provide property change events
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        protected abstract ImageSource GetImageSource(string fileName);
    }
}
