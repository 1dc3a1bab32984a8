/*
 * Finds the neighbouring editable video file in a folder, relative to a current file. The
 * constructor fixes the folder from the starting path. Next and Prev each list that folder anew,
 * sort the paths, locate the current file and hand the index and a direction to _StrategySearch.
 * That search returns the first file in the chosen direction whose extension is a supported video
 * type and for which Document.IsEditable returns 0. The current file can be changed through
 * CurrentClipFile, but the folder stays the one taken at construction.
 */
using System;
using System.IO;
using RenvoLix.Model;

namespace RenvoLix.Utilities
{
    class NavigateVideoClip
    {
        /// <summary>
        /// Navigate video clip for constructor.
        /// </summary>
        public NavigateVideoClip(string CurrentClipFile)
        {
            // Any failure to build the FileInfo, such as a null or malformed path, leaves the
            // folder empty; Next and Prev then fail because Directory.GetFiles rejects an empty
            // path with ArgumentException.
            try
            {
                FileInfo fileinfo = new FileInfo(CurrentClipFile);
                _ClipWarehouse = fileinfo.DirectoryName;
                _CurrentClipFile = CurrentClipFile;
            }
            catch (System.Exception )
            {
                _ClipWarehouse = "";
                _CurrentClipFile = CurrentClipFile;
            }
        }

        /// <summary>
        /// Get next video clip file path
        /// </summary>
        /// <returns>return next video clip file path, return "" if current clip file is the last one or there is no more 
        /// next video clip.</returns>
        public string Next()
        {
            string[] dirs = null;

            try
            {
                // The listing is read on every call, so files added or removed since the last call
                // are taken into account.
                dirs = System.IO.Directory.GetFiles(_ClipWarehouse);
            }
            catch(System.ArgumentNullException ex)
            {
                // Each listing failure is rethrown as a new exception of the same type that
                // carries only the message text.
                throw new System.ArgumentNullException(ex.Message);
            }
            catch(System.ArgumentException ex)
            {
                throw new System.ArgumentException(ex.Message);
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                throw new System.IO.DirectoryNotFoundException(ex.Message);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                throw new System.UnauthorizedAccessException(ex.Message);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            
            
            string ClipFile = ""; // the return

            if (dirs.Length == 0)
            {
                return ClipFile;
            }

            // The default string sort sets what next and previous mean, and it is
            // culture-sensitive rather than ordinal.
            System.Array.Sort(dirs);

            // With no current file the search starts before index 0, so the first candidate in the
            // folder is returned.
            if (null == CurrentClipFile || "" == CurrentClipFile)
            {
                try
                {
                    ClipFile = _StrategySearch(-1, dirs, eSEARCHDIRECTION.SEARCH_FORWORD);
                }
                catch (System.NullReferenceException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.IndexOutOfRangeException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                return ClipFile;
            }


            // try to find CurrentClipFile location 
            int index = 0;

            // Matching is exact and case-sensitive against the full paths from GetFiles, so a
            // current path spelled differently, or one in another folder, counts as not found.
            for (; index < dirs.Length; index++)
            {
                if (dirs[index] == CurrentClipFile)
                {
                    break;
                }
            }

            if (dirs.Length == index) // no found current clip file, function should search from index 0.
            {
                try
                {
                    ClipFile = _StrategySearch(-1, dirs, eSEARCHDIRECTION.SEARCH_FORWORD);
                }
                catch (System.NullReferenceException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.IndexOutOfRangeException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                return ClipFile;
            }

            try
            {
                // Example: with the sorted list a.avi, b.txt, c.mp4 and current file c.mp4 at
                // index 2, the forward scan starts at 3, finds nothing and returns an empty
                // string.
                ClipFile = _StrategySearch(index, dirs, eSEARCHDIRECTION.SEARCH_FORWORD);
            }
            catch (System.NullReferenceException ex)
            {
                throw new System.Exception(ex.Message);
            }
            catch (System.IndexOutOfRangeException ex)
            {
                throw new System.Exception(ex.Message);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            
            return ClipFile;
        }


        /// <summary>
        /// Get previous video clip file path
        /// </summary>
        /// <returns>return previous video clip file path, return "" if current clip file is the first one or there is no more 
        /// previous video clip.</returns>
        public string Prev()
        {
            string[] dirs = null;

            try
            {
                dirs = System.IO.Directory.GetFiles(_ClipWarehouse);
            }
            catch (System.ArgumentNullException ex)
            {
                throw new System.ArgumentNullException(ex.Message);
            }
            catch (System.ArgumentException ex)
            {
                throw new System.ArgumentException(ex.Message);
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                throw new System.IO.DirectoryNotFoundException(ex.Message);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                throw new System.UnauthorizedAccessException(ex.Message);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }


            string ClipFile = ""; // the return

            if (dirs.Length == 0)
            {
                return ClipFile;
            }

            System.Array.Sort(dirs);

            // As in Next, no current file means a forward search, so Prev returns the first
            // candidate, not the last.
            if (null == CurrentClipFile || "" == CurrentClipFile)
            {
                try
                {
                    ClipFile = _StrategySearch(-1, dirs, eSEARCHDIRECTION.SEARCH_FORWORD); // find forward
                }
                catch (System.NullReferenceException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.IndexOutOfRangeException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                return ClipFile;
            }

            // try to find CurrentClipFile location 
            int index = 0;

            for (; index < dirs.Length; index++)
            {
                if (dirs[index] == CurrentClipFile)
                {
                    break;
                }
            }

            // A current file that is not found also leads to the first candidate rather than the
            // last.
            if (dirs.Length == index) // no found current clip file, function should search from index 0.
            {
                try
                {
                    ClipFile = _StrategySearch(-1, dirs, eSEARCHDIRECTION.SEARCH_FORWORD);
                }
                catch (System.NullReferenceException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.IndexOutOfRangeException ex)
                {
                    throw new System.Exception(ex.Message);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
                return ClipFile;
            }

            try
            {
                // For the list a.avi, b.txt, c.mp4 with current file c.mp4, the scan checks b.txt,
                // whose extension is not listed, then a.avi, which is returned if
                // Document.IsEditable gives 0.
                ClipFile = _StrategySearch(index, dirs, eSEARCHDIRECTION.SEARCH_BACKWORD);
            }
            catch (System.NullReferenceException ex)
            {
                throw new System.Exception(ex.Message);
            }
            catch (System.IndexOutOfRangeException ex)
            {
                throw new System.Exception(ex.Message);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            
            return ClipFile;
   
        }

        /// <summary>
        /// Scans outward from nIndex, excluding nIndex itself, and returns the first match or "".
        /// Null dirs and an index outside -1 to dirs.Length - 1 throw; Next and Prev rethrow these as
        /// System.Exception.
        /// </summary>
        private string _StrategySearch(int nIndex, string[] dirs, eSEARCHDIRECTION direction)
        {

            string ClipFile = "";
            if (null == dirs) // dirs should not be null
            {
                throw new System.NullReferenceException();
            }

            // The empty check comes before the range check, so an empty array returns an empty
            // string for any index.
            if (dirs.Length == 0)
            {
                return ClipFile;
            }

            if (nIndex < -1 || nIndex >= dirs.Length)
            {
                throw new System.IndexOutOfRangeException();
            }

            if (eSEARCHDIRECTION.SEARCH_FORWORD == direction)
            {
                // An index of -1 starts the forward scan at element 0, which is how Next and Prev
                // search from the start.
                for (int idx = nIndex + 1; idx < dirs.Length; idx++)
                {
                    FileInfo fileinfo = new FileInfo(dirs[idx]);
                    // FileInfo.Extension keeps the leading dot and its case, and the lookup in the
                    // extension list is case-sensitive, so a.avi matches but A.AVI does not.
                    if (ClipFileTypes.IsSupportedVideoType(fileinfo.Extension) && 0 == Document.IsEditable(dirs[idx]))
                    {
                        ClipFile = dirs[idx];
                        break;
                    }
                }
            }

            else
            {
                // Starting at nIndex 0 the loop body never runs, so the first file in the folder
                // has no previous clip.
                for (int idx = nIndex - 1; idx >= 0; idx--)
                {
                    FileInfo fileinfo = new FileInfo(dirs[idx]);                    
                    if (ClipFileTypes.IsSupportedVideoType(fileinfo.Extension) && 0 == Document.IsEditable(dirs[idx]))
                    {
                        ClipFile = dirs[idx];
                        break                         ;
                    }
                }
            }


            // An empty string means there is no candidate in that direction, and Next and Prev
            // pass it straight back.
            return ClipFile;

        }

        /// <summary>
        /// Current clip file that navigate information base on.
        /// </summary>
        public string CurrentClipFile
        {
            get
            {
                return _CurrentClipFile;
            }
            // Setting a path does not change the folder being scanned.
            set
            {
                _CurrentClipFile = value;
            }
        }

        /// <summary>
        /// Set only by the constructor, and empty when the path could not be parsed.
        /// </summary>
        string _ClipWarehouse;
        string _CurrentClipFile;
    }
}
