/*
 * Keeps two pools of media paths that all callers share, one for videos and one for photos, each
 * ordered newest first by file creation time. It turns a growing prefix of each pool into
 * RecentFile objects for display. Setting VideoPath or PhotoPath rescans the folder, filters by
 * clip type, rebuilds the path list and empties the object list. Reading VideoFilesObj or
 * PhotoFilesObj then builds objects up to the current page limit, and ReadMoreVideo or
 * ReadMorePhoto raises that limit for the next read. AddVideo and AddPhoto insert one path and
 * mark the pool dirty, so hasMoreVideo and hasMorePhoto report false until SortVideos or
 * SortPhotos realigns the object list with the path list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenvoLix.Utilities;


namespace RenvoLix.Model
{
    /// <summary>
    /// Holds no instance state: every member works on the static fields below, so all callers share
    /// one video pool and one photo pool.
    /// </summary>
    internal class MediaLoader
    {
        /// <summary>
        /// _videoFilesObj holds RecentVideoFile objects for the first entries of _videoFiles in the
        /// same order, so index i of one names the same file as index i of the other after a fresh
        /// load or a sort.
        /// </summary>
        private static List<RecentFile> _videoFilesObj = new List<RecentFile>();
        private static List<RecentFile> _photoFilesObj = new List<RecentFile>();
        private static List<int> _photoSelections = new List<int>();
        /// <summary>
        /// _videoFiles and _pictureFiles hold full paths ordered newest first by creation time, as
        /// Insert keeps them; they are emptied in place and refilled on each path change.
        /// </summary>
        private static List<string> _videoFiles = new List<string>();
        private static List<string> _pictureFiles = new List<string>();

        /// <summary>
        /// Video page size: VideoFilesObj builds at most c_depth times _video_inc objects, so 20 at
        /// first and 40 after one ReadMoreVideo call; photos use a fixed 40 per page instead.
        /// </summary>
        private const int c_depth = 20;
        /// <summary>
        /// Page counters start at 1 and go back to 1 whenever the matching folder path is set.
        /// </summary>
        private static int _video_inc = 1;
        private static int _photo_inc = 1;

        private static String _videoPath;
        public static String VideoPath
        {
            get { return _videoPath; }
            set
            {
                _videoPath = value;

                _video_inc = 1;

                // Unlike PhotoPath, assigning the current path again still rescans. The object
                // list is emptied after the scan, so the next VideoFilesObj read rebuilds from
                // index 0 against the new path list.
                FilterRawVideo();

                _videoFilesObj.Clear();

            }
        }

        private static String _photoPath;
        public static String PhotoPath
        {
            get { return _photoPath; }
            set
            {
                // Assigning the same non-empty path again does nothing, keeping the built objects
                // and the page count; when the current path is null or empty, any assignment
                // rescans.
                if (!string.IsNullOrEmpty(_photoPath) && _photoPath.Equals(value))
                    return;

                _photoPath = value;

                _photo_inc = 1;

                FilterRawPhoto();

                _photoFilesObj.Clear();
            }
        }

        public MediaLoader()
        {
        }

        /// <summary>
        /// True only while some paths still have no object; reports false while the pool is dirty
        /// from AddVideo, even if paths remain, until SortVideos clears the flag.
        /// </summary>
        public static bool hasMoreVideo
        {
            get
            {
                if (null == _videoFiles)
                {
                    return false;
                }
                else if (_videoFilePoolDirty)
                {
                    return false;
                }
                else
                    return (_videoFilesObj.Count < _videoFiles.Count);
            }
        }

        /// <summary>
        /// Delegate shapes for callbacks that report one changed path, or a path's old and new
        /// name.
        /// </summary>
        public delegate void UpdateSourceDelegate(String filename);

        public delegate void RenameSourceDelegate(String oldfilename, String newfilename);

        /// <summary>
        /// Each read first extends the object list to the current page limit, so a read after
        /// ReadMoreVideo returns a longer list; the same list instance comes back every time and
        /// keeps changing with later calls.
        /// </summary>
        public static List<RecentFile> VideoFilesObj
        {
            get
            {
                GetLatestVideoFiles();
                return _videoFilesObj;
            }
        }

        /// <summary>
        /// Rebuilds _videoFiles from VideoPath. The list is emptied first, so an exception of any
        /// type while listing files leaves an empty pool rather than the previous folder's paths.
        /// Each video path that passes the filter is then placed by Insert, so loading n files
        /// costs n ordered inserts, each reading creation times from disk.
        /// </summary>
        private static void FilterRawVideo()
        {
            string[] files = null;

            ReleaseObjs(_videoFiles);

            List<string> file_list = new List<string>();

            try
            {
                UtilityFunctions.GetFiles(VideoPath, file_list);
                files = file_list.ToArray();
            }
            catch (ArgumentNullException)
            {
                return;
            }
            catch (ArgumentException)
            {
                return;
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return;
            }
            catch (System.UnauthorizedAccessException)
            {
                return;
            }
            catch (System.IO.IOException)
            {
                return;
            }
            catch (System.Exception)
            {
                return;
            }

            file_list = new List<string>(ClipFileTypes.FilterVideos(files));

            foreach (String file in file_list)
            {
                Insert(file, _videoFiles);
            }
           
        }

        /// <summary>
        /// Only raises the page counter; no objects are built until VideoFilesObj is next read.
        /// </summary>
        public static void ReadMoreVideo()
        {
            _video_inc++;
        }

        /// <summary>
        /// Starts at the first path with no object and walks forward until the page limit or the
        /// end of the list. A path for which Document.IsEditable returns nonzero is deleted from
        /// _videoFiles and i is not advanced, so the next path slides into the same index and both
        /// lists stay aligned. Example: limit 20, 5 objects, 30 paths with the 7th flagged: it
        /// builds 15 objects from the 6th to 21st original paths, skipping the 7th, ending with 20
        /// objects and 29 paths.
        /// </summary>
        private static void GetLatestVideoFiles()
        {
            if (null == _videoFiles)
                return;
            
            if (_videoFiles.Count <= 0)
                return;

            int i = _videoFilesObj.Count;
            while (i < c_depth * _video_inc && i < _videoFiles.Count)
            {
                String file = _videoFiles[i];

                if (Document.IsEditable(file) != 0) //ad_editing_mode
                {
                    _videoFiles.RemoveAt(i);
                    continue;
                }

                _videoFilesObj.Add(new RecentVideoFile(file));

                i++;
            }
        }

        public static void ReadMorePhoto()
        {
            _photo_inc++;
        }
        public static bool hasMorePhoto
        {
            get
            {
                if (null == _pictureFiles)
                {
                    return false;
                }
                else if (_photoFilePoolDirty)
                {
                    return false;
                }
                else
                    return (_photoFilesObj.Count < _pictureFiles.Count);
            }
        }

        public static List<RecentFile> PhotoFilesObj
        {
            get
            {
                GetLatestPhotoFiles();

                return _photoFilesObj;
            }
        }

        /// <summary>
        /// Same rebuild as FilterRawVideo, for PhotoPath and _pictureFiles with the photo filter.
        /// </summary>
        private static void FilterRawPhoto()
        {
            string[] files = null;

            ReleaseObjs(_pictureFiles);

            List<string> file_list = new List<string>();

            try
            {
                UtilityFunctions.GetFiles(PhotoPath, file_list);
                files = file_list.ToArray();
            }
            catch (ArgumentNullException)
            {
                return;
            }
            catch (ArgumentException)
            {
                return;
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                return;
            }
            catch (System.UnauthorizedAccessException)
            {
                return;
            }
            catch (System.IO.IOException)
            {
                return;
            }
            catch (System.Exception)
            {
                return;
            }

            file_list = new List<string>(ClipFileTypes.FilterPhotos(files));

            foreach (String file in file_list)
            {
                Insert(file, _pictureFiles);
            }
           
        }



        /// <summary>
        /// Pages in steps of 40 rather than c_depth. A path whose RecentPictureFile constructor
        /// throws, for any reason, is dropped from _pictureFiles without advancing i, keeping index
        /// i of both lists on the same file.
        /// </summary>
        private static void GetLatestPhotoFiles()
        {
            if (null == _pictureFiles)
                return;

            if (_pictureFiles.Count <= 0)
                return;

           

            int i = _photoFilesObj.Count;
            while (i < 40 * _photo_inc && i < _pictureFiles.Count)
            {
                String file = _pictureFiles[i];
                
                try 
                {
                    _photoFilesObj.Add(new RecentPictureFile(file));
                }
                catch(Exception)
                {
                    _pictureFiles.RemoveAt(i);
                    continue;
                }
                
                i++;
            }
        }

        /// <summary>
        /// Empties the list in place instead of replacing it, so the static list instance stays the
        /// same.
        /// </summary>
        private static void ReleaseObjs(List<string> objs)
        {
            if (objs != null)
            {
                objs.Clear();
            }
        }

        // Add video function
        public static bool AddVideo(string filename)
        {
            // Returns false for a path already in the pool, matched by exact string equality, or
            // for a file in editing mode; the log entry is written before the editing check, so
            // rejected files are logged too.
            if (null == _videoFiles)
                return false;

            //Check existence
            if (-1 != _videoFiles.IndexOf(filename))
                return false;

            Logger.Instance.AddLog("MediaLoader::AddVideo - " + filename);

            if (Document.IsEditable(filename) != 0) //ad_editing_mode
            {
                return false;
            }

            Insert(filename, _videoFiles);
            // The new path lands at its creation-time position, possibly inside the built page, so
            // the object list is now out of step until SortVideos runs.
            _videoFilePoolDirty = true;
            return true;
        }

        /// <summary>
        /// Walks the first page of paths and compares each with the object at the same index: past
        /// the end of the object list it appends, and on a mismatch it inserts a new object at i,
        /// pushing the rest down. It only adds objects. Example: objects A, C and paths A, B, C: at
        /// i = 1 B differs from C, so B is inserted, giving A, B, C, and at i = 2 C matches.
        /// </summary>
        public static void SortVideos()
        {
            if (null == _videoFiles)
                return;

            Logger.Instance.AddLog("MediaLoader::SortVideos - ### begin - ");
            //update _fileObjs
            for (int i = 0; i < c_depth * _video_inc && i < _videoFiles.Count; i++)
            {
                String file = _videoFiles[i];

                if (i >= _videoFilesObj.Count)
                {
                    Logger.Instance.AddLog("MediaLoader::SortVideos - add - " + file);

                    _videoFilesObj.Add(new RecentVideoFile(file));
                }
                else if (!file.Equals(_videoFilesObj[i].FileName))
                {
                    Logger.Instance.AddLog("MediaLoader::SortVideos - insert - " + file);
                    _videoFilesObj.Insert(i, new RecentVideoFile(file));
                }
            }
            // The flag is cleared even when the page limit stopped the walk early, so hasMoreVideo
            // can again report paths that are still unbuilt.
            _videoFilePoolDirty = false;
            Logger.Instance.AddLog("MediaLoader::SortVideos - ### end - ");
        }

        // Remove Video function
        public static bool RemoveVideo(string filename)
        {
            if (null == _videoFiles)
                return false;

            //Check existence
            if (-1 == _videoFiles.IndexOf(filename))
                return false;

            // Removes the path, then the first object with the same FileName. The predicate given
            // to Find deletes the match and returns true, so Find stops right after the removal
            // and never steps past the shortened list.
            _videoFiles.Remove(filename);
            _videoFilesObj.Find(
                delegate(RecentFile recentFile)
                {
                    if (filename.Equals(recentFile.FileName))
                    {
                        _videoFilesObj.Remove(recentFile);
                        return true;
                    }
                    else
                        return false;
                });
            Logger.Instance.AddLog("MediaLoader::RemoveVideo - " + filename);
            return true;
        }

        // Rename Video function
        public static void RenameVideo(string oldfilename, string newfilename)
        {
            if (null == _videoFiles)
                return;

            //Check existence
            int idx;
            if (-1 == (idx = _videoFiles.IndexOf(oldfilename)))
                return;

            //Rename function
            _videoFiles[idx] = newfilename;

            // The new name keeps the old path's index, so the list is not re-sorted by creation
            // time; only the first object whose FileName equals the old path is renamed, and none
            // is touched if it has not been built yet.
            idx = _videoFilesObj.FindIndex(delegate(RecentFile recentFile)
            {
                if (oldfilename.Equals(recentFile.FileName))
                {
                    return true;
                }
                else
                    return false;
            });

            if (-1 != idx)
            {
                RecentFile recent = _videoFilesObj[idx];
                recent.FileName = newfilename;
                _videoFilesObj[idx] = recent;
            }
        }

        // Add Photo function
        public static bool AddPhoto(string filename)
        {
            if (null == _pictureFiles)
                return false;

            //Check existence
            if (-1 != _pictureFiles.IndexOf(filename))
                return false;

            // Same as AddVideo but with no editing-mode check, and the log is written only after a
            // successful insert.
            Insert(filename, _pictureFiles);
            _photoFilePoolDirty = true;
            Logger.Instance.AddLog("MediaLoader::AddPhoto - " + filename);
            return true;
        }

        /// <summary>
        /// Inserts filename into container while keeping it newest first by FileInfo.CreationTime,
        /// so the container must already be in that order. With one entry, an older file goes after
        /// it and an equal or newer one before it. Otherwise a first probe picks a half, then the
        /// loop narrows [fLeft, fRight]: a probe newer than the file moves fLeft onto it and any
        /// other probe moves fRight onto it, until the file is placed at the front, at the end, or
        /// between two neighbours that bracket its time.
        /// </summary>
        private static void Insert(String filename, List<string> container)
        {
            if (container.Count == 0)
            {
                container.Add(filename);
            }
            else
            {
                FileInfo file = new FileInfo(filename);

                if (container.Count == 1)
                {
                    FileInfo f1 = new FileInfo(container[0]);
                    if (file.CreationTime < f1.CreationTime)
                    {
                        container.Insert(1, filename);
                    }
                    else
                    {
                        container.Insert(0, filename);
                    }

                    return;
                }

                int fLeft, fRight;

                // mid is ceil(count / 2) - 1. Example with times 10, 8, 6, 4 and a new time 7: mid
                // 1 (8) is newer, so the range becomes [1, 3]; the next probe is 1 + (3 - 1 + 1) /
                // 2 = 2 (6), not newer, so fRight = 2; at width 1, 7 lies between 6 and 8 and goes
                // in at index 2, giving 10, 8, 7, 6, 4.
                int mid = ((container.Count / 2) + (container.Count % 2)) - 1;
                FileInfo f = new FileInfo(container[mid]);

                if (file.CreationTime < f.CreationTime)
                {
                    fLeft = mid;
                    fRight = container.Count - 1;
                }
                else
                {
                    fLeft = 0;
                    fRight = mid;
                }

                while (true)
                {
              
                    // Right after fLeft has been moved onto the previous probe, the new probe
                    // rounds up so that it differs from fLeft; otherwise it rounds down, which
                    // lets it reach index 0.
                    if (fLeft < mid)
                    {
                        mid = fLeft + (fRight - fLeft) / 2;
                    }
                    else
                    {
                        mid = fLeft + (fRight - fLeft + 1) / 2;
                    }

                    f = new FileInfo(container[mid]);

                    if (file.CreationTime < f.CreationTime)
                    {
                        fLeft = mid;
                    }
                    else
                    {
                        fRight = mid;
                    }

                    // A range of width zero ends at the list's edges: past the last entry when the
                    // file is older than all of them, or at index 0 when it is at least as new as
                    // the first.
                    if (fRight - fLeft == 0)
                    {
                        if (fRight == (container.Count - 1))
                        {
                            container.Insert(fRight + 1, filename);
                            return;
                        }
                        else if (fRight == 0)
                        {
                            container.Insert(0, filename);
                            return;
                        }
                    }
                    else if (fRight - fLeft == 1)
                    {
                        FileInfo f1, f2;

                        if (mid == fRight)
                        {
                            f1 = new FileInfo(container[fLeft]);
                            f2 = f;
                        }
                        else
                        {
                            f1 = f;
                            f2 = new FileInfo(container[fRight]);
                        }

                        // Two adjacent entries bracket the file when its time is no newer than the
                        // left one and no older than the right one; it then goes between them at
                        // index fRight, otherwise the loop probes again.
                        if (file.CreationTime >= f2.CreationTime && file.CreationTime <= f1.CreationTime)
                        {
                            container.Insert(fRight, filename);
                            return;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Photo counterpart of SortVideos with a fixed 40 per page. A path whose RecentPictureFile
        /// cannot be built is removed from _pictureFiles and the same index is checked again, so
        /// such files leave the pool instead of being retried.
        /// </summary>
        public static void SortPhotos()
        {
            if (null == _pictureFiles)
                return;

            //update _fileObjs
            int i = 0;
            while (i < 40 * _photo_inc && i < _pictureFiles.Count)
            {
                String file = _pictureFiles[i];

                if (i >= _photoFilesObj.Count)
                {
                    try
                    {
                        _photoFilesObj.Add(new RecentPictureFile(file));
                    }
                    catch(Exception)
                    {
                        _pictureFiles.RemoveAt(i);
                        continue;
                    }

                    Logger.Instance.AddLog("SortPhotos - add - " + file);
                }
                else if (!file.Equals(_photoFilesObj[i].FileName))
                {
                    try 
                    {
                        _photoFilesObj.Insert(i, new RecentPictureFile(file));
                    }
                    catch(Exception)
                    {
                        _pictureFiles.RemoveAt(i);
                        continue;
                    }

                    Logger.Instance.AddLog("SortPhotos - insert - " + file);
                }

                i++;
            }
            _photoFilePoolDirty = false;
        }

        // Remove Photo function
        public static bool RemovePhoto(string filename)
        {
            if (null == _pictureFiles)
                return false;

            //Check existence
            if (-1 == _pictureFiles.IndexOf(filename))
                return false;

            _pictureFiles.Remove(filename);
            _photoFilesObj.Find(
                delegate(RecentFile recentFile)
                {
                    if (filename.Equals(recentFile.FileName))
                    {
                        _photoFilesObj.Remove(recentFile);
                        return true;
                    }
                    else
                        return false;
                });
            Logger.Instance.AddLog("MediaLoader::RemovePhoto - " + filename);
            return true;
        }

        // Rename Photo function
        public static void RenamePhoto(string oldfilename, string newfilename)
        {
            if (null == _pictureFiles)
                return;

            //Check existence
            int idx;
            if (-1 == (idx = _pictureFiles.IndexOf(oldfilename)))
                return;

            //Rename function
            _pictureFiles[idx] = newfilename; 

            idx = _photoFilesObj.FindIndex(delegate(RecentFile recentFile)
            {
                if (oldfilename.Equals(recentFile.FileName))
                {
                    return true;
                }
                else
                    return false;
            });

            if (-1 != idx)
            {
                RecentFile recent = _photoFilesObj[idx];
                recent.FileName = newfilename;
                _photoFilesObj[idx] = recent; 
            }
        }

        /// <summary>
        /// Set by AddVideo or AddPhoto after an insert and cleared by SortVideos or SortPhotos;
        /// while true, the matching hasMore property reports false. Setting a new folder path
        /// leaves them unchanged.
        /// </summary>
        private static bool _videoFilePoolDirty = false;
        private static bool _photoFilePoolDirty = false;
    }
}
