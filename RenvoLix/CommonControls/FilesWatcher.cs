/*
 * Turns file system changes under a folder into three events that a consumer can subscribe to.
 * InitFilesWatcher starts a FileSystemWatcher on the folder and its subfolders, watching only file
 * names. Created files raise OnRequestReloadEvent, deleted ones raise OnRequestRemoveEvent and
 * renamed ones raise OnRequestRenameEvent, each passing on the original sender and arguments.
 * CloseFilesWatcher detaches the handlers and disposes the watcher. WorkItem pairs an action with
 * a file name and, for renames, the previous name.
 */
namespace RenvoLix.CommonControls
{
    using System.Windows;
    using System.Windows.Shapes;
    using System.IO;
    
    public enum WorkItemAction { ADD, REMOVE, RENAME }

    public class WorkItem
    {
        private WorkItemAction _action;
        private string _filename;
        private string _oldfilename;

        /// <summary>
        /// This form leaves oldfilename null; the three-argument form is for renames.
        /// </summary>
        public WorkItem(WorkItemAction action, string filename)
        {
            _action = action;
            _filename = filename;
        }
        public WorkItem(WorkItemAction action, string oldfilename, string filename)
        {
            _action = action;
            _oldfilename = oldfilename;
            _filename = filename;
        }
        public WorkItemAction action
        {
            get { return _action; }
        }
        public string filename
        {
            get { return _filename; }
        }
        public string oldfilename
        {
            get { return _oldfilename; }
        }
    }
    public class FilesWatcher
    {
        /// <summary>
        /// Stays null when InitFilesWatcher is never called or is given a missing folder, in which
        /// case CloseFilesWatcher does nothing.
        /// </summary>
        private FileSystemWatcher _FileWatcher = null;

        public delegate void RequestRemoveEvent(object sender, FileSystemEventArgs e);
        public delegate void RequestRenameEvent(object sender, RenamedEventArgs e);
        public delegate void RequestReloadEvent(object sender, FileSystemEventArgs e);

        public event RequestRemoveEvent OnRequestRemoveEvent;
        public event RequestReloadEvent OnRequestReloadEvent;
        public event RequestRenameEvent OnRequestRenameEvent;
        public FilesWatcher()
        {

        }

        public void InitFilesWatcher(string path)
        {
            // A missing folder is ignored silently, and no event will ever fire.
            if (!Directory.Exists(path))
            {
                return;
            }
            _FileWatcher = new FileSystemWatcher();
            _FileWatcher.Path = path;

            _FileWatcher.EnableRaisingEvents = true;
            _FileWatcher.IncludeSubdirectories = true;
            // Only name changes are watched, so edits to file contents raise nothing.
            _FileWatcher.NotifyFilter = NotifyFilters.FileName;
            _FileWatcher.Deleted += new FileSystemEventHandler(_FileWatcher_Deleted);
            _FileWatcher.Renamed += new RenamedEventHandler(_FileWatcher_Renamed);
            _FileWatcher.Created += new FileSystemEventHandler(_FileWatcher_Created);
            _FileWatcher.Error += new ErrorEventHandler(_FileWatcher_Error);
        }

        public void CloseFilesWatcher()
        {
            if(_FileWatcher != null)
            {
                // Removing a new delegate instance works because delegates compare equal by their
                // target and method.
                _FileWatcher.Deleted -= new FileSystemEventHandler(_FileWatcher_Deleted);
                _FileWatcher.Renamed -= new RenamedEventHandler(_FileWatcher_Renamed);
                _FileWatcher.Created -= new FileSystemEventHandler(_FileWatcher_Created);
                _FileWatcher.Error -= new ErrorEventHandler(_FileWatcher_Error);
                _FileWatcher.EnableRaisingEvents = false;
                _FileWatcher.Dispose();
            }
        }

        private void _FileWatcher_Error(object sender, ErrorEventArgs e)
        {

        }

        /// <summary>
        /// FileSystemWatcher raises this on a thread pool thread, so subscribers that touch WPF
        /// elements must marshal the work to the dispatcher. The null check avoids invoking an
        /// event that has no subscribers.
        /// </summary>
        private void _FileWatcher_Created(object sender, FileSystemEventArgs e)
        {
           if (OnRequestReloadEvent != null)
           {
               OnRequestReloadEvent(sender, e);
           }
        }

        private void _FileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            if (OnRequestRenameEvent != null)
            {
                OnRequestRenameEvent(sender,e );
            }
        }

        private void _FileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            if (OnRequestRemoveEvent != null)
            {
                OnRequestRemoveEvent(sender, e);
            }
        }
    } //End of FilesWatcher
} // End of namespace RenvoLix.CommonControls
