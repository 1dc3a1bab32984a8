/*
 * Observable lists of recent media that a view fills one item at a time. Each subclass gets its
 * full file list from MediaLoader for a folder path, and Load copies entries from that list into
 * the collection up to GatherCount. Raising GatherCount calls CheckCapacity, which asks
 * MediaLoader for more files when the list is too short. Changes to Loading and calls to
 * RemoveAllThumbnails refresh two Visibility flags, one for an unreadable folder and one for a
 * readable folder with nothing shown, and raise PropertyChanged for each by name. The constructor
 * calls the abstract GetLatestFiles, so the subclass override runs before the subclass constructor
 * body.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;
using RenvoLix.Utilities;
using RenvoLix.View_Controller;

namespace RenvoLix.Model
{
    public abstract class RecentFiles : ObservableCollection<RecentFile>
    {
        public RecentFiles()
        {
            GetLatestFiles();
        }

        #region Properties
        protected Visibility _isFolderNotAvialable = Visibility.Hidden;
        /// <summary>
        /// The setter raises no change notification; SetFolderAvialablity raises it after
        /// recomputing the value. isNoMedia follows the same pattern with SetNoMedia.
        /// </summary>
        public Visibility isFolderNotAvialable
        {
            get { return _isFolderNotAvialable; }
            set {
                _isFolderNotAvialable = value;
            }
        }

        protected Visibility _isNoMedia = Visibility.Hidden;
        public Visibility isNoMedia
        {
            get { return _isNoMedia; }
            set { 
                _isNoMedia = value;
               }
        }

        public abstract string CurrentPath
        {
            get;
            set;
        }

        protected string _currentPath = null;
        public List<RecentFile> _recentFiles = null;

        protected bool _Loading = false;
        /// <summary>
        /// Loading Flag
        /// </summary>
        public bool Loading
        {
            get { return _Loading; }
            // Does nothing when the value is unchanged. Otherwise both visibility flags are
            // recomputed for the new state.
            set
            {
                if (_Loading == value)
                    return;
                _Loading = value;
                SetFolderAvialablity();
                SetNoMedia();
            }
        }
        #endregion

        #region Method
        public void RemoveAllThumbnails()
        {
            this.ClearItems();
            SetFolderAvialablity();
            SetNoMedia();
        }

        public delegate void RemoveAllThumbnailsDelegate();

        protected abstract void GetLatestFiles();

        private int _gatherCount = 0;
        public int GatherCount
        {
            get { return _gatherCount; }
            set
            {
                if (_gatherCount == value)
                    return;
                _gatherCount = value;
                GatherCountChanged();
            }
        }

        /// <summary>
        /// Adds the next recent file while fewer than GatherCount are shown, or removes the items beyond GatherCount
        /// </summary>
        public virtual void Load()
        {
                // Each call adds at most one item, so the caller repeats it while Loading stays
                // true. For example, with 10 files, GatherCount 3 and Count 1, it adds file index
                // 1. With Count 5 and GatherCount 3, it removes indices 4 and then 3, and Loading
                // becomes false.
                int count = this.Count;
                if (count < _recentFiles.Count && count < GatherCount)
                {
                    this.Add(_recentFiles[count]);
                    Loading = true;
                }
                else if (count > GatherCount)
                {
                    for (int i=count-1; i >=GatherCount; i--)
                        this.RemoveItem(i);
                    Loading = false;
                }
                else
                    Loading = false;
        }

        protected virtual void GatherCountChanged()
        {
            CheckCapacity();
        }

        protected abstract void CheckCapacity();

        public void SetFolderAvialablity()
        {
            // The flag is reset first, so it becomes Visible only when the current folder fails
            // the readability test.
            isFolderNotAvialable = Visibility.Hidden;
            if (!UtilityFunctions.TestFolderReadable(CurrentPath))
            {
                isFolderNotAvialable = Visibility.Visible;
            }

            PropertyChangedEventArgs e = new PropertyChangedEventArgs("isFolderNotAvialable");
            OnPropertyChanged(e);  
        }
        public void SetNoMedia()
        {
            // No-media is shown only for a readable folder with no items. An unreadable folder is
            // covered by isFolderNotAvialable instead.
            isNoMedia = Visibility.Hidden;
            if (UtilityFunctions.TestFolderReadable(CurrentPath))
            {
                if(0==this.Count)
                isNoMedia = Visibility.Visible;
            }
            PropertyChangedEventArgs e = new PropertyChangedEventArgs("isNoMedia");
            OnPropertyChanged(e);
        }
        #endregion

    }

    public class RecentVideoFiles : RecentFiles
    {
        public RecentVideoFiles()
            : base()
        {
        }

        public override string CurrentPath
        {
            get
            {
                // The path is read lazily from the application settings. If Application.Current is
                // not a MainApplication, the path stays null and is looked up again on the next
                // get.
                if (_currentPath == null)
                {

                    MainApplication app = Application.Current as MainApplication;
                    if (app == null)
                        _currentPath = null;
                    else
                        _currentPath = app.settings.videoPathForWelcomeScreen;
                }
                return _currentPath;
            }
            set
            {
                // A new path reloads the file list, empties the shown items and refreshes the
                // no-media flag. The folder-availability flag is not refreshed here.
                _currentPath = value;
                GetLatestFiles();
                this.Clear();
                SetNoMedia();
            }
        }


        protected override void GetLatestFiles()
        {
            // MediaLoader's path is set before its list is read, so the list belongs to
            // CurrentPath.
            MediaLoader.VideoPath = CurrentPath;
            _recentFiles = MediaLoader.VideoFilesObj;
        }

        protected override void CheckCapacity()
        {
            // Asks MediaLoader for one more batch at most, so GatherCount may still exceed the
            // list afterwards.
            if (GatherCount > _recentFiles.Count)
            {
                if (MediaLoader.hasMoreVideo)
                {
                    MediaLoader.ReadMoreVideo();
                    _recentFiles = MediaLoader.VideoFilesObj;
                }
            }
        }
    }

    public class RecentPictureFiles : RecentFiles
    {
        public RecentPictureFiles()
            : base()
        { }

        public override string CurrentPath
        {
            get
            {
                if (_currentPath == null)
                {

                    MainApplication app = Application.Current as MainApplication;
                    if (app == null)
                        _currentPath = null;
                    else
                        _currentPath = app.settings.picturePathForWelcomeScreen;
                }
                return _currentPath;
            }
            set
            {
                _currentPath = value;
                GetLatestFiles();
                this.Clear();
                SetNoMedia();
            }
        }


        protected override void GetLatestFiles()
        {
            MediaLoader.PhotoPath = CurrentPath;
            _recentFiles = MediaLoader.PhotoFilesObj;
        }

        protected override void CheckCapacity()
        {
            // Unlike the video list, this keeps reading batches until the list covers GatherCount
            // or MediaLoader reports no more photos.
            while (GatherCount > _recentFiles.Count)
            {
                if (MediaLoader.hasMorePhoto)
                {
                    MediaLoader.ReadMorePhoto();
                    _recentFiles = MediaLoader.PhotoFilesObj;
                }
                else
                    return;
            }
        }

    }

}
