/*
 * Tracks one open source video and the project document edited for it, and keeps an XML list that
 * maps each video to its projects, its last-opened project and its metadata. OpenVideo records the
 * video path, loads its metadata, and then either reopens the last listed project or builds a new
 * document holding the video as a clip; after that it locks and watches the file. CloseVideo stops
 * both players, disposes the document and releases the lock. Edit and preview player bridges are
 * each wrapped by a PlayerOptimizer that attaches the document's matching movie, and CurPlayer
 * picks one of them from the document mode. Project operations change files on disk and record the
 * change in the list, which most of them then write to disk.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace RenvoLix.Model
{
    public class DocumentManager
    {
        /// <summary>
        /// Metadata text for the current video. It is read from the list when the video opens,
        /// replaced by the document's own metadata if the opened project has any, and set to null
        /// by CloseVideo.
        /// </summary>
        string _CurMetadata = string.Empty;
        Document _CurDocument = null;
        /// <summary>
        /// Key for every list lookup in this class. It is empty before the first OpenVideo and null
        /// after CloseVideo, so checks here test for both.
        /// </summary>
        string _CurVideoPath = string.Empty;
        /// <summary>
        /// Folder for project files; every project name is turned into a path as this folder plus
        /// the name plus the ProjectExtension resource.
        /// </summary>
        readonly string _ProjectsPath;
        /// <summary>
        /// In-memory form of the list XML; changes reach the disk only when Save is called on it.
        /// </summary>
        DocumentManagement _DocumentManagement = null;

        /// <summary>
        /// Path and Filter are set per video in StartFileWatcher; only its Error event is handled,
        /// and that raises FileError.
        /// </summary>
        FileSystemWatcher _FileWatcher = new FileSystemWatcher();
        /// <summary>
        /// Read stream held on the open video; FileShare.Read lets others only read, so writes and
        /// deletes by others are refused until StopFileWatcher closes it.
        /// </summary>
        FileStream m_LockFileStream = null;

        /// <summary>
        /// Callers keep these bridge objects, while the optimizers below may give a bridge a new
        /// player delegate.
        /// </summary>
        PlayerBridge _PreviewPlayer;
        PlayerBridge _EditPlayer;
        VideoCoreAdapter.IExporter _Exporter;

        /// <summary>
        /// Each optimizer adds the document's movie to its bridge's player and reacts when that
        /// movie reports a change.
        /// </summary>
        PlayerOptimizer _PreviewPlayerOptimizer;
        PlayerOptimizer _EditPlayerOptimizer;

        public MediaShareAdapter.UploaderImpl _UploaderImpl;
        
        /// <summary>
        /// Needs the ProjectsPath and ListXmlPath application properties to be set before
        /// construction.
        /// </summary>
        public DocumentManager()
        {
            _ProjectsPath = System.Windows.Application.Current.Properties["ProjectsPath"] as string;

            _DocumentManagement = new DocumentManagement();
            // If the list cannot be loaded, the file is deleted, recreated from the template and
            // loaded again, so the entries of an unreadable list are lost.
            if (!_DocumentManagement.Load(System.Windows.Application.Current.Properties["ListXmlPath"] as string))
            {
                System.IO.File.Delete(System.Windows.Application.Current.Properties["ListXmlPath"] as string);
                DocumentManagement.CreateTemplateXML(System.Windows.Application.Current.Properties["ListXmlPath"] as string);
                _DocumentManagement.Load(System.Windows.Application.Current.Properties["ListXmlPath"] as string);
            }

            _EditPlayer = new PlayerBridge();
            _PreviewPlayer = new PlayerBridge();
            _Exporter = new VideoCoreAdapter.MovieExporter();

            // Each bridge starts with a plain player; when a movie is assigned, the optimizer adds
            // it to this delegate.
            _EditPlayer.Delegate = new VideoCoreAdapter.Player();
            _PreviewPlayer.Delegate = new VideoCoreAdapter.Player();

            _EditPlayerOptimizer = new PlayerOptimizer(_EditPlayer);
            _PreviewPlayerOptimizer = new PlayerOptimizer(_PreviewPlayer);

            _UploaderImpl = new MediaShareAdapter.UploaderImpl();

            // Reports watcher failures through FileError for whichever video is open at the time.
            _FileWatcher.Error += _FileWatcher_Error;
        }

        /// <summary>
        /// Setting this also writes to the open document, so both stay equal; with no document only
        /// the cached copy changes. The list is untouched until SaveMetadata runs.
        /// </summary>
        public string CurMetadata
        {
            get
            {
                return _CurMetadata;
            }
            set
            {
                _CurMetadata = value;
                if (_CurDocument != null)
                {
                    _CurDocument.Metadata = value;
                }
            }
        }

        public void SaveMetadata()
        {
            //CurMetadata is sometimes null, so here it is set to empty before it is stored.
            if (_CurMetadata == null)
            {
                _CurMetadata = string.Empty;
            }
            // Stored under the current video path, then the whole list is written to disk.
            SaveListXMLMetadata(_CurVideoPath, _CurMetadata);
            _DocumentManagement.Save();
        }

        /// <summary>
        /// Deleting first leaves one metadata entry per video, so saving twice replaces the entry
        /// instead of adding a second one.
        /// </summary>
        private void SaveListXMLMetadata(string videoPath, string metadata)
        {
            _DocumentManagement.DeleteMetadata(videoPath);
            _DocumentManagement.AddMetadata(videoPath, metadata);
        }

        /// <summary>
        /// Returns null with no document or with a mode not listed. The slideshow case returns the
        /// edit player because NewSlideshowProject attaches its movie only to the edit optimizer.
        /// </summary>
        public VideoCoreAdapter.IPlayer CurPlayer
        {
            get
            {
                if (_CurDocument == null)
                    return null;
                switch (_CurDocument.Mode)
                {
                    case VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_EDIT:
                        return _EditPlayer;
                    case VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_PREVIEW:
                        return _PreviewPlayer;
                    case VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW: //Slideshow is based on edit player
                        return _EditPlayer;
                }
                return null;
            }
        }

        public VideoCoreAdapter.IPlayer EditPlayer
        {
            get
            {
                return _EditPlayer;
            }
        }

        public VideoCoreAdapter.IPlayer PreviewPlayer
        {
            get
            {
                return _PreviewPlayer;
            }
        }

        /// <summary>
        /// Defaults to a MovieExporter created in the constructor; the setter lets callers replace
        /// it.
        /// </summary>
        public VideoCoreAdapter.IExporter Exporter
        {
            get
            {
                return _Exporter;
            }
            set
            {
                _Exporter = value;
            }
        }

        public Document CurProject
        {
            get
            {
                return _CurDocument;
            }
        }

        public string CurVideoPath
        {
            get
            {
                return _CurVideoPath;
            }
        }

        public string ProjectsPath
        {
            get
            {
                return _ProjectsPath;
            }
        }

        public bool IsDocumentBacked
        {
            get
            {
                return (_CurDocument != null && _CurDocument.IsBacked);
            }
        }

        /// <summary>
        /// Writes only a backed document to its own file. With no document or an unbacked one it
        /// does nothing, and in no case does it touch the list.
        /// </summary>
        public void SaveDocument()
        {
            if (_CurDocument == null || (!_CurDocument.IsBacked))
            {
            }
            else
            _CurDocument.SaveDocument();
        }

        /// <summary>
        /// Only for an unbacked document; a backed one, or no document, throws
        /// ProjectInvalidException. The new file is recorded as another project of the current
        /// video, and the list is saved.
        /// </summary>
        public void SaveDocumentAs(string documentName)
        {
            if (_CurDocument == null || _CurDocument.IsBacked)
            {
                throw new ProjectInvalidException(System.Windows.Application.Current.Resources["ProjectInValidException"] as string, "SaveDocumentAs");
            }
            string projectExtention = System.Windows.Application.Current.Resources["ProjectExtension"] as string;
            // Example: with a ProjectExtension of ".prj", the name "Trip" becomes
            // ProjectsPath\Trip.prj.
            string fullName = System.IO.Path.Combine(_ProjectsPath, documentName + projectExtention);

            _CurDocument.SaveDocumentAs(fullName);
            _DocumentManagement.AddSourceAndAssociatedProject(_CurVideoPath, fullName);
            _DocumentManagement.Save();
        }

        /// <summary>
        /// Always opens in preview mode and gives both optimizers their movies. Cached metadata is
        /// replaced only if the document has some. The last-project entry changes in memory here,
        /// but the list is not saved.
        /// </summary>
        public void OpenDocument(string documentPath)
        {
            _CurDocument = new Document();
            _CurDocument.LoadDocument(documentPath);
            _CurDocument.Mode = VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_PREVIEW;
            _EditPlayerOptimizer.Movie = _CurDocument.EditMovie;
            _PreviewPlayerOptimizer.Movie = _CurDocument.PreviewMovie;
            if (_CurDocument.HasMetadata)
            {
                _CurMetadata = _CurDocument.Metadata;
            }
            _DocumentManagement.SetLastProject(_CurVideoPath, documentPath);
        }

        /// <summary>
        /// Adds the current video as a clip while in edit mode, then switches to preview, the same
        /// mode OpenDocument leaves. Both players seek to the beginning after their movies are
        /// attached.
        /// </summary>
        public void NewDocument(int aspectWidth, int aspectHeight)
        {
            _CurDocument = new Document(aspectWidth, aspectHeight);
            _CurDocument.Mode = VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_EDIT;
            _CurDocument.AddClip(_CurVideoPath);
            _CurDocument.Mode = VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_PREVIEW;
            _EditPlayerOptimizer.Movie = _CurDocument.EditMovie;
            _PreviewPlayerOptimizer.Movie = _CurDocument.PreviewMovie;

            EditPlayer.Seek(VideoCoreAdapter.PLAYER_SEEK.PALYER_SEEK_BEGIN, null);
            PreviewPlayer.Seek(VideoCoreAdapter.PLAYER_SEEK.PALYER_SEEK_BEGIN, null);
        }

        /// <summary>
        /// The lock is opened first; if File.Open or a later step throws, the exception is caught
        /// and the remaining watcher settings are skipped.
        /// </summary>
        void StartFileWatcher()
        {
            try
            {
                m_LockFileStream = System.IO.File.Open(_CurVideoPath, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);
                _FileWatcher.Path = Path.GetDirectoryName(_CurVideoPath);
                _FileWatcher.Filter = Path.GetFileName(_CurVideoPath);
                _FileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// DeleteVideo and then CloseVideo both call this. The stream field is not cleared, so the
        /// second call closes the same FileStream again, which FileStream allows.
        /// </summary>
        void StopFileWatcher()
        {
            _FileWatcher.EnableRaisingEvents = false;
            if(m_LockFileStream!=null)
            m_LockFileStream.Close();
        }

        /// <summary>
        /// Passes the path of the video open at the time of the error.
        /// </summary>
        void _FileWatcher_Error(object sender, ErrorEventArgs e)
        {
            if (FileError != null)
            {
                FileError(_CurVideoPath);
            }
        }

        public event NotifyFileError FileError;

        /// <summary>
        /// Replaces the document with a fresh unbacked one only when the current one is backed,
        /// then saves it under the given name. With no document open, SaveDocumentAs throws.
        /// </summary>
        public void NewDocument(int aspectWidth, int aspectHeight, string documentName)
        {
            if(_CurDocument!=null && _CurDocument.IsBacked) NewDocument(aspectWidth, aspectHeight);
            string projectExtention = System.Windows.Application.Current.Resources["ProjectExtension"] as string;
            string fullName = System.IO.Path.Combine(_ProjectsPath, documentName +projectExtention);
            SaveDocumentAs(documentName);
            
        }


        /// <summary>
        /// Any open document is closed first, and this also clears the video path and releases the
        /// file lock. Only the edit optimizer is given the new movie.
        /// </summary>
        public void NewSlideshowProject(int aspectWidth, int aspectHeight, double stillDuration,VideoCoreAdapter.SLIDESHOW_MODE slideMode)
        {
            if (_CurDocument != null) { 
               CloseVideo();
            }

            _CurDocument = new Document(aspectWidth, aspectHeight, stillDuration);
            _CurDocument.Mode = VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW;
            _CurDocument.SlideMode = slideMode;

            _EditPlayerOptimizer.Movie = _CurDocument.EditMovie;

        }

        /// <summary>
        /// Copies the file as it is on disk and overwrites any file with the new name, so in-memory
        /// changes not yet saved are not in the copy. The copy is listed as another project of the
        /// current video.
        /// </summary>
        public void CopyDocument(string newDocumentName)
        {
            if (_CurDocument == null)
            {
                throw new ProjectInvalidException(System.Windows.Application.Current.Resources["ProjectInValidException"] as string, "CopyDocument");
            }
            string projectExtention = System.Windows.Application.Current.Resources["ProjectExtension"] as string;
            string newFileName = System.IO.Path.Combine(_ProjectsPath, newDocumentName + projectExtention);
            System.IO.File.Copy(_CurDocument.FilePath, newFileName, true);
            _DocumentManagement.AddSourceAndAssociatedProject(_CurVideoPath, newFileName);
            _DocumentManagement.Save();
        }

        /// <summary>
        /// Order: the list entry is renamed and the list saved, then the document is written to the
        /// new path, and last the old file is deleted.
        /// </summary>
        public void RenameDocument(string newDocumentName)
        {
            if (_CurDocument == null || (!_CurDocument.IsBacked))
            {
                throw new ProjectInvalidException(System.Windows.Application.Current.Resources["ProjectInValidException"] as string, "CopyDocument");
            }
            string projectExtention = System.Windows.Application.Current.Resources["ProjectExtension"] as string;
            string newFileName = System.IO.Path.Combine(_ProjectsPath, newDocumentName + projectExtention);
            string currentFileName = _CurDocument.FilePath;

            _DocumentManagement.RenameAssociatedProject(_CurVideoPath, _CurDocument.FilePath, newFileName);
            // The last-project entry follows the rename only if it pointed at this document.
            if (currentFileName.Equals(_DocumentManagement.GetLastProject(_CurVideoPath)))
            {
                _DocumentManagement.SetLastProject(_CurVideoPath, newFileName);
            }
            _DocumentManagement.Save();
            _CurDocument.SaveDocumentAs(newFileName);
            // Paths are compared in full form without case. Renaming "trip" to "Trip" names the
            // same file on Windows, and deleting it would remove the file just written.
            if (!string.Equals(Path.GetFullPath(currentFileName), Path.GetFullPath(newFileName), StringComparison.OrdinalIgnoreCase))
                System.IO.File.Delete(currentFileName);

        }

        /// <summary>
        /// Does nothing with no document or an unbacked one. Otherwise it removes the list entry,
        /// clears the last project if it was this one, saves the list, deletes the file and drops
        /// the document reference.
        /// </summary>
        public void DeleteDocument()
        {
            if (_CurDocument == null || (!_CurDocument.IsBacked))
                return;
            _DocumentManagement.DeleteAssociatedProject(_CurVideoPath, _CurDocument.FilePath);
            if (_CurDocument.FilePath.Equals(_DocumentManagement.GetLastProject(_CurVideoPath)))
            {
                _DocumentManagement.SetLastProject(_CurVideoPath, string.Empty);
            }
            _DocumentManagement.Save();
            System.IO.File.Delete(_CurDocument.FilePath);
            _CurDocument = null;
        }

        /// <summary>
        /// Metadata is loaded before the document, so OpenDocument can replace it with the
        /// document's own. A null or empty last project means no project is known, so a new
        /// document is built.
        /// </summary>
        public void OpenVideo(int aspectWidth, int aspectHeight, string videoPath)
        {
            _CurVideoPath = videoPath;
            _CurMetadata = _DocumentManagement.GetMetadata(videoPath);
            string documentPath = GetValidDocumentToOpen(videoPath);

			if (documentPath == null || documentPath.Equals(string.Empty))
			{		
				NewDocument(aspectWidth, aspectHeight);
			}
			else
			{
				OpenDocument(documentPath);
			}
            // The open video is locked and watched until CloseVideo.
            StartFileWatcher();
        }

        /// <summary>
        /// Returns an empty string when the video has no entry in the list.
        /// </summary>
        string GetValidDocumentToOpen(string videoPath)
        {
            string lastProject = string.Empty;
            if (_DocumentManagement.IsSourceExisting(videoPath))
            {
                lastProject = _DocumentManagement.GetLastProject(videoPath);
            }
            return lastProject;
        }

        /// <summary>
        /// Hands the path to the shell with the operation code and flags set below. The return code
        /// is tested and the last error read, but the method goes on in either case, so project
        /// files and list entries are removed even when the video file is not.
        /// </summary>
        public void DeleteVideo(string videoPath)
        {
            RenvoLix.Utilities.SHFILEOPSTRUCT SHDelFileDir;
            SHDelFileDir = new RenvoLix.Utilities.SHFILEOPSTRUCT();

            SHDelFileDir.wFunc = 0x0003;
            SHDelFileDir.fFlags = (ushort)(0x0010 | 0x0040);
            // The shell reads a list of paths ended by two nulls; the marshaller adds only one.
            SHDelFileDir.pFrom = videoPath + "\0";

            int exeRet = RenvoLix.Utilities.Win32Functions.SHFileOperation(ref SHDelFileDir);
            if (exeRet != 0)
            {
                uint err = RenvoLix.Utilities.Win32Functions.GetLastError();
            }

            // Project paths are read before the video's entries are removed, since removal would
            // lose them.
            string[] associateProjs = _DocumentManagement.GetAssociatedProjects(videoPath);
            if (associateProjs != null)
            {
                foreach (string projPath in associateProjs)
                {
                    File.Delete(projPath);
                }
            }
            _DocumentManagement.DeleteSourceAndAssociatedProjects(videoPath);
            _DocumentManagement.Save();
        }

        /// <summary>
        /// Returns at once if no video is open. CloseVideo runs after the delete and disposes the
        /// document whose project file is now gone.
        /// </summary>
        public void DeleteVideo()
        {
            if (_CurVideoPath == null || _CurVideoPath.Equals(string.Empty))
            {
                return;
            }
            // The lock taken by OpenVideo would keep the shell from deleting the file.
            StopFileWatcher();
            DeleteVideo(_CurVideoPath);
            CloseVideo();
        }

        /// <summary>
        /// Players are stopped before the document they play is disposed. The path and metadata end
        /// up null, not empty.
        /// </summary>
        public void CloseVideo()
        {
            if(_EditPlayer != null) {
                _EditPlayer.Stop();
            }
            if (_PreviewPlayer != null) {
                _PreviewPlayer.Stop();
            }

            _CurVideoPath = null;
            if (_CurDocument != null)
            {
                _CurDocument.Dispose();
                _CurDocument = null;
            }

            _CurMetadata = null;

            StopFileWatcher();
        }

        /// <summary>
        /// Only for a backed document. The last-project change made here reaches the disk because
        /// SaveMetadata, which runs last, saves the list.
        /// </summary>
        public void SaveVideo()
        {
            if (_CurDocument == null || (!_CurDocument.IsBacked))
            {
                return;
            }
            SaveDocument();
            _DocumentManagement.SetLastProject(_CurVideoPath, _CurDocument.FilePath);
            SaveMetadata();
        }

        /// <summary>
        /// Throws ProjectInvalidException when no video is open, whether the path is null or empty.
        /// </summary>
        public string[] GetVideoProjects()
        {
            if (_CurVideoPath == null || _CurVideoPath.Equals(string.Empty))
            {
                throw new ProjectInvalidException(System.Windows.Application.Current.Resources["ProjectInValidException"] as string, "GetVideoProjects");
            }

            return _DocumentManagement.GetAssociatedProjects(_CurVideoPath);
        }


        /// <summary>
        /// Returns the lowest-numbered name of the form prefix plus number that no project file in
        /// the folder uses, ignoring case. Each match starts a fresh scan with the next number.
        /// Example with prefix "Project": if Project0.prj and project1.prj exist, 0 and then 1
        /// match, and the result is "Project2".
        /// </summary>
        public string NewProjectName()
        {
            string newPorject = System.Windows.Application.Current.Resources["DefaultNewFilePrefix"] as string;
            string projectExtention = System.Windows.Application.Current.Resources["ProjectExtension"] as string;

            int postfix = 0;
            string projectName;
            string filter = "*" + projectExtention;
            string[] projects = System.IO.Directory.GetFiles(_ProjectsPath, filter);
            
            if (projects != null)
            {
                bool find = true;
                while (find)
                {
                    find = false;
                    projectName = newPorject + postfix.ToString();
                    foreach (string project in projects)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(project);
                        if (string.Compare(projectName, fileName, true) == 0)
                        {
                            find = true;
                            postfix++;
                            break;
                        }
                    }
                }
            }

            return newPorject + postfix.ToString();
        }

        /// <summary>
        /// Looks through the current video's projects for names ending in _copy_ followed by
        /// digits. It returns the current document's file name, not projectName, plus _copy_ and
        /// one more than the highest number found, or 0 if none is found. It needs an open
        /// document.
        /// </summary>
        public string NewCopyProjectName(string projectName)
        {
                       
            int postfix = 0;
            string docName;
            if (projectName == null || projectName.Equals(string.Empty))
            {
                docName = "(?<name>.*)";
            }
            else
            {
                docName = System.Text.RegularExpressions.Regex.Escape(projectName);
            }


            // The name is escaped so it matches literally, and the pattern is not anchored at the
            // start, so "MyTrip_copy_2" also matches for "Trip". An empty name matches any prefix.
            System.Text.RegularExpressions.Regex exp = new System.Text.RegularExpressions.Regex(string.Format("{0}_copy_(?<num>\\d+)$", docName));
            System.Text.RegularExpressions.Match match;
            System.Text.RegularExpressions.GroupCollection matchResult = null;
            string[] projs = _DocumentManagement.GetAssociatedProjects(_CurVideoPath);
            if (projs != null)
            {
                foreach (string proj in projs)
                {
                    match = exp.Match(Path.GetFileNameWithoutExtension(proj).ToString());
                    if (match.Success)
                    {
                        matchResult = match.Groups;
                        int num = Int32.Parse(matchResult["num"].Value);
                        if (num >= postfix)
                        {
                            postfix = num + 1;
                        }
                    }
                }
            }
            // Example: projects Trip_copy_0 and Trip_copy_3 give a postfix of 4, so the result for
            // a document Trip.prj is "Trip_copy_4".
            return Path.GetFileNameWithoutExtension(_CurDocument.FilePath)+"_copy_"+postfix;
        }

        /// <summary>
        /// Checks the projects folder on disk, not the list.
        /// </summary>
        public bool IsNameExist(string projectName)
        {
            string projectExtention = System.Windows.Application.Current.Resources["ProjectExtension"] as string;
            string fullName = System.IO.Path.Combine(_ProjectsPath, projectName + projectExtention);

            return System.IO.File.Exists(fullName);
        }
        
        #region Nested type: PlayerOptimizer
        /// <summary>
        /// Holds the movie for one bridge. On each change the movie reports, it checks whether the
        /// bridge's player is the right kind (clip player or movie player) and rebuilds it if not.
        /// </summary>
        class PlayerOptimizer
        {
            VideoCoreAdapter.IMovie m_Movie;
            PlayerBridge m_PlayerBridge;
            bool m_IsClipPlayer = false;

            public PlayerOptimizer(PlayerBridge playerBridge)
            {
                m_PlayerBridge = playerBridge;
            }

            public VideoCoreAdapter.IMovie Movie
            {
                get
                {
                    return m_Movie;
                }
                // Each assignment subscribes to the new movie's change notice and adds the movie
                // to the bridge's current delegate; the value must not be null.
                set
                {
                    m_Movie = value;
                    m_Movie.NotifyModified += new VideoCoreAdapter.NotifyMovieModifiedHandler(Movie_NotifyModified);
                    m_PlayerBridge.Delegate.AddMovie(m_Movie);
                }
            }

            /// <summary>
            /// Calls Dispose on the bridge before giving it a new delegate: a player for clip 0
            /// alone, or one for the whole movie. It then records which kind it made.
            /// </summary>
            void CreateOptimalPlayer()
            {
                m_PlayerBridge.Dispose();
                if (CanUseClipPlayer)
                {
                    m_PlayerBridge.Delegate = m_Movie.GetClip(0).CreatePlayer();
                    m_IsClipPlayer = true;
                }
                else
                {
                    m_PlayerBridge.Delegate = m_Movie.CreatePlayer();
                    m_IsClipPlayer = false;
                }
            }

            /// <summary>
            /// True when the kind in use matches what CanUseClipPlayer asks for: a clip player when
            /// it is allowed, a movie player otherwise.
            /// </summary>
            bool PlayerIsOptimal
            {
                get
                {
                    bool b = CanUseClipPlayer;

                    return (b && m_IsClipPlayer) || (!b && !m_IsClipPlayer);
                }
            }

            bool CanUseClipPlayer
            {
                get
                {
                    return false;
                }
            }

            void Movie_NotifyModified()
            {
                if (!PlayerIsOptimal) CreateOptimalPlayer();
            }
        }
        #endregion
    }
}
