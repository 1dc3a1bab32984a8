/*
 * Runs a WPF welcome screen that lists capture devices, recent videos and recent photos, and turns
 * the user's choices into bubbling routed events for the host. Two folder watchers report file
 * changes from background threads. Each report is marshalled to the dispatcher, filtered and
 * queued as an add, remove or rename work item. Two thread-pool timers drain those queues into
 * MediaLoader every five seconds and then reload the thumbnail lists. Layout passes work out how
 * many thumbnails fit and pass that count to the list collections. Selecting a device swaps in a
 * private name scope so a template storyboard can target named images, and DeviceSelected is
 * raised from the handler attached to the storyboard clock's Completed event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using RenvoLix.Model;
using RenvoLix.Utilities;
using RenvoLix.View_Controller;
using BuzzCaptureModuleLib;

using System.Windows.Controls.Primitives;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Interaction logic for WelcomeWindow.xaml
    /// </summary>
    public partial class WelcomeWindow : UserControl
    {
        #region Members

        /// <summary>
        /// Backing identifier for the PhotosCollection dependency property. It and the four
        /// routed-event fields below are static and are assigned only once per process, by the
        /// first call to Register.
        /// </summary>
        public static DependencyProperty PhotosCollectionProperty;
        /// <summary>
        /// Bubbling event raised as soon as a device selection is accepted, before the selection
        /// animation is set up.
        /// </summary>
        public static RoutedEvent DeviceSelectingAnimationEvent;
        /// <summary>
        /// Bubbling event raised from Animation_Completed. Its added items hold the one DeviceDesc
        /// that was chosen.
        /// </summary>
        public static RoutedEvent DeviceSelectedEvent;
        /// <summary>
        /// Bubbling event raised from VideoListBox_SelectionChanged, reusing the list box's own
        /// event arguments.
        /// </summary>
        public static RoutedEvent VideoSelectedEvent;
        /// <summary>
        /// Bubbling event raised by import_Click after PhotosCollection has been filled with the
        /// selected photo file names.
        /// </summary>
        public static RoutedEvent PhotosSelectedEvent;

        /// <summary>
        /// Watches the current video folder. Its three request events are re-subscribed each time
        /// the folder changes.
        /// </summary>
        private FilesWatcher _videoWatcher = new FilesWatcher();
        private FilesWatcher _photoWatcher = new FilesWatcher();
        private RecentVideoFiles _recentVideoFiles = null;
        private RecentPictureFiles _recentPictureFiles = null;
        private DeviceDescs _deviceDescs = null;
        private Storyboard _searchingStoryboard = null;
        /// <summary>
        /// Devices reported through AddDevice, kept unique by dev_mode. GetCurrentDeviceType looks
        /// up the selected model here to learn its device type.
        /// </summary>
        private List<BCaptureDevice> _capDevice = null;
        /// <summary>
        /// The DeviceDesc picked in DeviceDescList. It is kept across the selection animation so
        /// Animation_Completed can report it and pick which names to unregister.
        /// </summary>
        private DeviceDesc _currentDevice = null;
        private ClockGroup _ClockGroup = null;
        private Storyboard _OnMotionStoryboard = null;
        /// <summary>
        /// Private name scope installed on this control only while a device-selection storyboard
        /// runs. The control's previous scope is parked in _OldNameScope.
        /// </summary>
        private NameScope _NameScope = null;
        /// <summary>
        /// Taken from resources in WelcomeWindow_Loaded and null until then. IsControllerEnabled
        /// and both selection handlers dereference it, so they need Loaded to have run first.
        /// </summary>
        private EnableController _EnableController = null;
        private System.Windows.Markup.INameScope _OldNameScope = null;
        /// <summary>
        /// One-shot timeout for the device search. It is armed by RefreshButton_Click and disarmed
        /// by its own callback.
        /// </summary>
        private Timer _DeviceDetectingTimer = null;
        private Timer _VideosUpdateTimer = null;
        private Timer _PhotosUpdateTimer = null;
        /// <summary>
        /// Pending video file changes. In the code shown, items are pushed only from methods run
        /// through the Dispatcher and drained by VideoUpdater on the same thread, so the queue has
        /// no lock.
        /// </summary>
        private Queue<WorkItem> _VideoQueue = null;
        private Queue<WorkItem> _PhotoQueue = null;
        /// <summary>
        /// Set while VideoUpdater is inside its processing loop, so that another updater call
        /// arriving meanwhile returns at once instead of working the same queue.
        /// </summary>
        private bool _VideoQueueFreezing = false;
        private bool _PhotoQueueFreezing = false;
        /// <summary>
        /// Set from outside. Until it becomes true, LayoutUpdated passes do not recompute thumbnail
        /// counts.
        /// </summary>
        private bool _IsOwnerContentRendered = false;

        //
        //  Constructor and Destructor
        //
        public WelcomeWindow()
        {
            // Named elements from the XAML must exist before any of the steps below touch the list
            // boxes or the animation borders.
            InitializeComponent();
            // Register must come before the PhotosCollection assignment, because the property
            // setter needs PhotosCollectionProperty to be registered.
            Register();

            PhotosCollection = new List<string>();
            _capDevice = new List<BCaptureDevice>();
            _NameScope = new NameScope();

            //
            //  Initialize each timer's callback proc
            //
            _DeviceDetectingTimer = new Timer(new TimerCallback(DeviceDetectingTimerProc));
            // A Timer built with only a callback starts disarmed. The two media timers are then
            // armed to fire 5000 ms from now and every 5000 ms after, while the device timer waits
            // for RefreshButton_Click.
            _VideosUpdateTimer = new Timer(new TimerCallback(VideosUpdateTimerProc));
            _VideosUpdateTimer.Change(5000, 5000);
            _PhotosUpdateTimer = new Timer(new TimerCallback(PhotosUpdateTimerProc));
            _PhotosUpdateTimer.Change(5000, 5000);

            //
            //  Initialize each queue for Media watcher
            //
            _VideoQueue = new Queue<WorkItem>();
            _PhotoQueue = new Queue<WorkItem>();

            // The collections must be looked up first, because InitFilesWatcher reads their
            // CurrentPath values to know which folders to watch.
            AttachCollectionObj();
            InitFilesWatcher();
            Deselect();
            AttachEventHandler();
        }

        /// <summary>
        /// Releases both folder watchers when the control is finalized. This runs on the finalizer
        /// thread, not the dispatcher thread.
        /// </summary>
        ~WelcomeWindow()
        {
            _videoWatcher.CloseFilesWatcher();
            _photoWatcher.CloseFilesWatcher();
        }


        /// <summary>
        /// Called for each detected capture device. A device with a dev_mode already in _capDevice
        /// is not stored twice, but its picture and model name still go into the bound DeviceDescs
        /// collection. Arriving during a search ends the search animation early. Once
        /// DeviceDescList has items, the timeout in DispatchDeviceDetectingRequest no longer shows
        /// the no-device text.
        /// </summary>
        public void AddDevice(BCaptureDevice dev)
        {
            //
            // Judge if it is detecting animating
            // if the animation is playing, stop playing. [Important absolute]
            // and load new device normally.
            // [According to Detecting Requirement,(while running normally,device will come )]
            if (_searchingStoryboard != null && 
                _searchingStoryboard.GetCurrentState(this) == ClockState.Active)
            {
                // Stop with this control as the owner works only because the storyboard was begun
                // as controllable on this control in RefreshButton_Click.
                _searchingStoryboard.Stop(this);
                SearchAnimation.Visibility = Visibility.Hidden;
            }

            NoDeviceFoundTextBlock.Visibility = Visibility.Hidden;

            // Device identity is the dev_mode string. For example, two devices reporting the same
            // model string leave only the first in _capDevice.
            bool exist = _capDevice.Exists(
                delegate(BCaptureDevice capDevice)
                { 
                    if (capDevice.dev_mode.Equals(dev.dev_mode))
                        return true;
                    else
                        return false;
                }
            );
            if (!exist)
            {
                _capDevice.Add(dev);
            }

            // Writes the matching device picture into the temp folder and returns its path. It
            // returns null when dev_mode is null or empty.
            string imagepath = ExtractImage(dev.type, dev.dev_mode);

            DeviceDesc dev1 = new DeviceDesc(imagepath);
            dev1.ModelName = dev.dev_mode;
            _deviceDescs.Add(dev1);  
        }

        public void RemoveDevice(BCaptureDevice dev)
        {
            // stub for camera removed
        }

        /// <summary>
        /// Public entry point for a video folder chosen elsewhere in the program. It does nothing
        /// when the folder is unchanged or the video collection is missing.
        /// </summary>
        public void VideoFolderChanged(string videopath)
        {
            ChangeVideoFolder(videopath);
        }

        public void PhotoFolderChanged(string photopath)
        {
            ChangePhotoFolder(photopath);
        }

        #region Properties and Events

        /// <summary>
        /// Holds the list instance created in the constructor. CollectPhotos clears and refills
        /// that same list before PhotosSelected is raised, so listeners should read it when the
        /// event fires rather than keep their own copy.
        /// </summary>
        public List<string> PhotosCollection
        {
            get { return (List<string>)GetValue(PhotosCollectionProperty); }
            set { SetValue(PhotosCollectionProperty, value); }
        }

        /// <summary>
        /// Gate used by WelcomeWindow_LayoutUpdated. Layout passes before it is set do not trigger
        /// thumbnail-count recalculation or rendering.
        /// </summary>
        public bool IsOwnerContentRendered
        {
            get { return _IsOwnerContentRendered; }
            set { _IsOwnerContentRendered = value; }
        }

        /// <summary>
        /// Forwards to the EnableController resource. The getter or setter throws if called before
        /// the Loaded handler has fetched it.
        /// </summary>
        public bool IsControllerEnabled
        {
            get { return _EnableController.IsEnabled; }
            set { _EnableController.IsEnabled = value; }
        }

        public event RoutedEventHandler DeviceSelectingAnimation
        {
            add { AddHandler(DeviceSelectingAnimationEvent, value); }
            remove { RemoveHandler(DeviceSelectingAnimationEvent, value); }
        }

        public event SelectionChangedEventHandler DeviceSelected
        {
            add { AddHandler(DeviceSelectedEvent, value); }
            remove { RemoveHandler(DeviceSelectedEvent, value); }
        }

        public event SelectionChangedEventHandler VideoSelected
        {
            add { AddHandler(VideoSelectedEvent, value); }
            remove { RemoveHandler(VideoSelectedEvent, value); }
        }

        public event RoutedEventHandler PhotosSelected
        {
            add { AddHandler(PhotosSelectedEvent, value); }
            remove { RemoveHandler(PhotosSelectedEvent, value); }
        }

        #endregion


        #region Que for video media watcher work item

        //
        // Who can remove the media?
        private void VideoRemove(string filename)
        {
            // Changes that arrive when no video collection was found are dropped without being
            // queued.
            if (null == _recentVideoFiles)
                return;
            WorkItem item = new WorkItem(WorkItemAction.REMOVE, filename);
            PushVideoWorkItem(item);
        }

        //
        // Media Watcher to remove Video with Removed Event Driven
        private void _videoWatcher_OnRequestRemoveEvent(object sender, FileSystemEventArgs e)
        {
            // Watcher events come from a background thread. BeginInvoke moves the work to the UI
            // thread at ApplicationIdle priority and passes the full path as VideoRemove's single
            // argument.
            Dispatcher.BeginInvoke(
               System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                 new MediaUpdateDispatcher(VideoRemove),
                e.FullPath);
        }

        private void VideoAdd(string filename)
        {
            if (null == _recentVideoFiles)
                return;

            // The path is wrapped in a one-element array for the filter. An empty result means the
            // file is not a recognised video type, and it is ignored.
            if (UtilityFunctions.IsArrayNullOrEmpty(
                ClipFileTypes.FilterVideos(new string[] { filename })))
                return;
            WorkItem item = new WorkItem(WorkItemAction.ADD, filename);
            PushVideoWorkItem(item);
        }

        //
        // Media Watcher to add Video with ReQuire(Re-constructing)/Added Event Driven
        private void _videoWatcher_OnRequestReloadEvent(object sender, FileSystemEventArgs e)
        {
            // Watcher "reload" requests become ADD work items through VideoAdd, which checks the
            // file type before anything is queued.
            Dispatcher.BeginInvoke(
               System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                new MediaUpdateDispatcher(VideoAdd),
               e.FullPath);
        }

        private void VideoRename(string oldfilename, string newfilename)
        {
            if (null == _recentVideoFiles)
                return;
            WorkItem item = new WorkItem(WorkItemAction.RENAME, oldfilename, newfilename);
            PushVideoWorkItem(item);
        }

        //
        // Media Watcher to rename Video with Renamed Event Driven
        private void _videoWatcher_OnRequestRenameEvent(object sender, RenamedEventArgs e)
        {
            // This BeginInvoke overload passes the old path as the first argument and the entries
            // of the object array as the rest, so VideoRename receives the old path and then the
            // new path.
            Dispatcher.BeginInvoke(
               System.Windows.Threading.DispatcherPriority.Send,
                 new MediaRenameDispatcher(VideoRename),
                e.OldFullPath, new object[] { e.FullPath });    
        }

        #endregion

        #region Que for photo media watcher work item

        //
        // who can remove the media?
        private void PhotoRemove(string filename)
        {
            // Same null guard as the video side: nothing is queued until the picture collection
            // resource exists.
            if(null == _recentPictureFiles)
                return;
            WorkItem item = new WorkItem(WorkItemAction.REMOVE, filename);
            PushPhotoWorkItem(item);
        }

        //
        // Media Watcher to remove Picture with Removed Event Driven
        private void _photoWatcher_OnRequestRemoveEvent(object sender, FileSystemEventArgs e)
        {
            // The photo handlers dispatch at Send priority, so they run ahead of other queued
            // dispatcher work. The video remove and reload handlers use ApplicationIdle instead.
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send, 
                new MediaUpdateDispatcher(PhotoRemove),
                e.FullPath);
        }

        private void PhotoAdd(string filename)
        {
            if(null == _recentPictureFiles)
                return;
            
            // Only paths that ClipFileTypes.FilterPhotos keeps are queued. For example, a text
            // file dropped into the photo folder produces no work item.
            if (UtilityFunctions.IsArrayNullOrEmpty(
                ClipFileTypes.FilterPhotos(new string[] { filename })))
                return;
            WorkItem item = new WorkItem(WorkItemAction.ADD, filename);
            PushPhotoWorkItem(item);
        }

        //
        // Media Watcher to add Picture with ReQuire(Reconstructing)/Added Event Driven
        private void _photoWatcher_OnRequestReloadEvent(object sender, FileSystemEventArgs e)
        {
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new MediaUpdateDispatcher(PhotoAdd), 
                e.FullPath);
        }

        private void PhotoRename(string oldfilename, string newfilename)
        {
            if (null == _recentPictureFiles)
                return;
            WorkItem item = new WorkItem(WorkItemAction.RENAME, oldfilename, newfilename);
            PushPhotoWorkItem(item);
        }

        //
        // Media Watcher to rename Picture with Renamed Event Driven
        private void _photoWatcher_OnRequestRenameEvent(object sender, RenamedEventArgs e)
        {
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new MediaRenameDispatcher(PhotoRename),
                e.OldFullPath, new object[] { e.FullPath });   
        }

        #endregion

        /// <summary>
        /// Starts the search animation and arms a 10-second one-shot timeout. If no device has
        /// arrived by then, DispatchDeviceDetectingRequest shows the no-device message.
        /// </summary>
        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            SearchAnimation.Visibility = Visibility.Visible;
            // FindResource throws if "Timeline1" is not defined. The null check only covers a
            // resource that is not a Storyboard.
            _searchingStoryboard = FindResource("Timeline1") as Storyboard;
            if (_searchingStoryboard != null)
            {
                NoDeviceFoundTextBlock.Visibility = Visibility.Hidden;
                // The second argument makes the storyboard controllable, which GetCurrentState and
                // Stop need when AddDevice or the timeout handler later end it.
                _searchingStoryboard.Begin(this, true);

                // 10 seconds to watting for device
                _DeviceDetectingTimer.Change(10000, 0);
            }
        }

        /// <summary>
        /// Opens the address produced by ComposeRedirectURL through the shell. Any failure, whether
        /// in composing the address or starting the process, is reported through the shared alert
        /// dialog.
        /// </summary>
        private void UpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = UtilityFunctions.ComposeRedirectURL("0114");
                // UseShellExecute must be true for Process.Start to hand a URL to the default
                // handler instead of treating it as an executable path.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch
            {
                UtilityFunctions.ShowAlertDialog(
                    Application.Current.MainWindow,
                    Application.Current.Resources["ApplicationName"] as string,
                    Application.Current.Resources["ErrUpgrade"] as string,
                    AlertDialog.AlertButtons.AB_OK);
                return;
            }
        }

        /// <summary>
        /// Signature shared by both timer callbacks so their state object can be forwarded through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void MediaUpdateTimerProcDelegate(object state);
        private delegate void MediaUpdateDispatcher(string filename);
        private delegate void MediaRenameDispatcher(string oldfilename, string newfilename);

        // worker thread to change video/photo list correspond to filewatcher buffers.
        private void VideosUpdateTimerProc(object state)
        {
            // Timer callbacks run on thread-pool threads, so the work is sent to the dispatcher at
            // Send priority, where it can touch the queue and the UI-bound collections.
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new MediaUpdateTimerProcDelegate(VideoUpdater), state);
        }

        private void PhotosUpdateTimerProc(object state)
        {
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Send,
                new MediaUpdateTimerProcDelegate(PhotoUpdater), state);
        }

        // Worker for processeing the queue of work item.
        private void VideoUpdater(object state)
        {
            // Drains at most five video work items per tick and then rebuilds the video
            // thumbnails.
            Logger.Instance.AddLog("WelcomeWindow::VideoUpdater - start");

            // An empty queue returns before the freezing flag is touched, so quiet ticks cost
            // almost nothing.
            if (0 == _VideoQueue.Count)
                return;

            if (_VideoQueueFreezing)
                return;
            _VideoQueueFreezing = true;

            // Items are peeked and popped only after they are handled. For example, with the queue
            // [ADD a (still being copied), REMOVE b], the tick stops at a and leaves both queued,
            // and no thumbnails are rebuilt until a later tick finds a ready.
            for (int i = 0; i < 5; ++i)
            {
                WorkItem item = PeekVideoWorkItem();
                if (null == item)
                    break;   // end of work item

                if (item.action == WorkItemAction.ADD)
                {
                    // IsFileReady fails while another process still holds the file open. Returning
                    // here without popping keeps the item at the head of the queue for the next
                    // five-second tick.
                    if (!IsFileReady(item.filename))
                    {
                        Logger.Instance.AddLog("WelcomeWindow::VideoUpdater - end - Freezing - " + item.filename);
                        _VideoQueueFreezing = false;
                        return;             // wait for file ready
                    }
                    MediaLoader.AddVideo(item.filename);
                    // The video list is sorted again after every single add, not once per batch.
                    MediaLoader.SortVideos();
                }
                else if (item.action == WorkItemAction.REMOVE)
                {
                    MediaLoader.RemoveVideo(item.filename);
                }
                else if (item.action == WorkItemAction.RENAME)
                {
                    MediaLoader.RenameVideo(item.oldfilename, item.filename);
                }
                PopVideoWorkItem();
            }

            // Thumbnails are cleared and reloaded once per batch, after up to five items have been
            // applied.
            _recentVideoFiles.RemoveAllThumbnails();
            BeginVideoRender();

            _VideoQueueFreezing = false;

            Logger.Instance.AddLog("WelcomeWindow::VideoUpdater - end");
        }

        private void PhotoUpdater(object state)
        {
            // Drains at most ten photo work items per tick. Unlike the video side, each item is
            // dequeued before it is handled and adds are not checked with IsFileReady.
            Logger.Instance.AddLog("WelcomeWindow::PhotoUpdater - start");

            if (0 == _PhotoQueue.Count)
                return;

            if (_PhotoQueueFreezing)
                return;
            _PhotoQueueFreezing = true;

            for (int i = 0; i < 10; ++i)
            {

                // PopPhotoWorkItem returns null on an empty queue, which ends the batch early. For
                // example, three queued items give three passes and then a break.
                WorkItem item = PopPhotoWorkItem();
                if (null == item)
                    break;      // end of work item

                if (item.action == WorkItemAction.ADD)
                {
                    MediaLoader.AddPhoto(item.filename);
                    MediaLoader.SortPhotos();
                }
                else if (item.action == WorkItemAction.REMOVE)
                {
                    MediaLoader.RemovePhoto(item.filename);
                }
                else if (item.action == WorkItemAction.RENAME)
                {
                    MediaLoader.RenamePhoto(item.oldfilename, item.filename);
                }

            }

            // Thumbnails are rebuilt once after the batch, even when fewer than ten items were
            // processed.
            _recentPictureFiles.RemoveAllThumbnails();
            BeginPhotoRender();

            _PhotoQueueFreezing = false;

            Logger.Instance.AddLog("WelcomeWindow::PhotoUpdater - end");
        }

        // Change Video Folder.
        private void ChangeVideoFolder(string videopath)
        {
            // A video folder change needs the collection resource, and a path equal to the current
            // one is ignored so the watcher is not torn down for nothing.
            if (null == _recentVideoFiles)
                return;

            if (videopath.Equals(_recentVideoFiles.CurrentPath))
                return;

            // The watcher is closed and started again on the new folder, then the three handlers
            // are attached to it.
            _videoWatcher.CloseFilesWatcher();
            _videoWatcher.InitFilesWatcher(videopath);

            //  Register the three events
            _videoWatcher.OnRequestRemoveEvent += new FilesWatcher.RequestRemoveEvent(_videoWatcher_OnRequestRemoveEvent);
            _videoWatcher.OnRequestReloadEvent += new FilesWatcher.RequestReloadEvent(_videoWatcher_OnRequestReloadEvent);
            _videoWatcher.OnRequestRenameEvent += new FilesWatcher.RequestRenameEvent(_videoWatcher_OnRequestRenameEvent);

            // CurrentPath is updated before rendering so that the following Load reads the new
            // folder.
            _recentVideoFiles.CurrentPath = videopath;
            BeginVideoRender();
        }


        // Change Photo Folder.
        private void ChangePhotoFolder(string photopath)
        {
            // The path comparison and the CurrentPath update happen only when the picture
            // collection exists. The watcher is reset and rendering requested either way.
            if (null != _recentPictureFiles)
            {
                if (photopath.Equals(_recentPictureFiles.CurrentPath))
                    return;
                _recentPictureFiles.CurrentPath = photopath;
            }

            _photoWatcher.CloseFilesWatcher();
            _photoWatcher.InitFilesWatcher(photopath);

            //  Register the three events to file system watcher
            _photoWatcher.OnRequestRemoveEvent += new FilesWatcher.RequestRemoveEvent(_photoWatcher_OnRequestRemoveEvent);
            _photoWatcher.OnRequestReloadEvent += new FilesWatcher.RequestReloadEvent(_photoWatcher_OnRequestReloadEvent);
            _photoWatcher.OnRequestRenameEvent += new FilesWatcher.RequestRenameEvent(_photoWatcher_OnRequestRenameEvent);

            BeginPhotoRender();
        }



        //
        // Dispatch render video and photo
        private void DispatchRenderRequest()
        {
            // Dispatcher.Invoke blocks the caller until each render has run on the UI thread,
            // videos first and then photos.
            Dispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new NoParamDel(BeginVideoRender));

            Dispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new NoParamDel(BeginPhotoRender));
        }

        /// <summary>
        /// Worker of Video lists rendering.
        /// </summary>
        private void BeginVideoRender()
        {
            // Load is called again for as long as the collection reports Loading. Each repeat is
            // queued through Dispatcher.Invoke at Render priority, so loading continues step by
            // step through nested calls rather than in one loop.
            _recentVideoFiles.Load();
            if (_recentVideoFiles.Loading)
            {
                Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Render,
                    new NoParamDel(BeginVideoRender));
            }
        }


        /// <summary>
        /// Worker of Photo lists rendering.
        /// </summary>
        private void BeginPhotoRender()
        {
            // Same repeat-while-Loading pattern as BeginVideoRender, applied to the picture
            // collection.
            _recentPictureFiles.Load();
            if (_recentPictureFiles.Loading)
            {
                Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Render,
                    new NoParamDel(BeginPhotoRender));
            }
        }


        /// <summary>
        /// Calculate videos and photos count to be loaded.
        /// </summary>
        private void CalculateGatherCount()
        {
            // Usable width is the stack panel's width minus the photo border's left and right
            // margins and border thickness. For example, 500 − 10 − 10 − 1 − 1 = 478, and 478 / 90
            // truncates to 5 thumbnails per row, 90 being the tile width also used by the hover
            // animation.
            double actualWidth = RecentStackPanel.ActualWidth - PhotoListBorder.Margin.Left - PhotoListBorder.Margin.Right
                - PhotoListBorder.BorderThickness.Left - PhotoListBorder.BorderThickness.Right;
            int countperrow = (int)(actualWidth / 90);
            // Both collections must exist because the two count changers below dereference them
            // without checking.
            if (_recentVideoFiles!=null && null!= _recentPictureFiles)
            {
                VideoGatherCountChange(countperrow);
                PhotoGatherCountChange(countperrow);    
            }
        }


        /// <summary>
        /// Refreshes the folder-availability and no-media state, then sets the video gather count
        /// to the per-row count, so the video list shows a single row, and renders again.
        /// </summary>
        private void VideoGatherCountChange(object obj)
        {
            _recentVideoFiles.SetFolderAvialablity();
            _recentVideoFiles.SetNoMedia();
            // The count arrives boxed as object and is unboxed as int. Passing any other type
            // would throw.
            int gathercountperrow = (int)obj;
            _recentVideoFiles.GatherCount = gathercountperrow;
            BeginVideoRender();
        }


        private void PhotoGatherCountChange(object obj)
        {
            _recentPictureFiles.SetFolderAvialablity();
            _recentPictureFiles.SetNoMedia();
            int gathercountperrow = (int)obj;
            try
            {
                // Works out the visible height from the top of the photo grid to the bottom of the
                // window grid, in device-independent units, to get how many photo rows fit.
                PresentationSource presentationSource = PresentationSource.FromVisual(this);
                Point topLeft = new Point(0, 0);
                topLeft = PhotoListGrid.PointToScreen(topLeft);
                // PointToScreen gives device pixels. TransformFromDevice converts them back to
                // device-independent units so they can be compared with the margin and the 65-unit
                // row height.
                topLeft = presentationSource.CompositionTarget.TransformFromDevice.Transform(topLeft);

                Point bottomRight = new Point(0, WelcomeWindowGrid.ActualHeight);
                bottomRight = WelcomeWindowGrid.PointToScreen(bottomRight);
                bottomRight = presentationSource.CompositionTarget.TransformFromDevice.Transform(bottomRight);

                // Row count is the visible height less the panel's bottom margin, divided by 65
                // and truncated. For example, (420 − 140 − 10) / 65 = 4.15 gives 4 rows, and 5 per
                // row gives a GatherCount of 20.
                int rowcounts = (int)((bottomRight.Y - topLeft.Y - RecentStackPanel.Margin.Bottom) / 65);
                // Row counts of image you can see depend on bottomRight.Y-topleft.Y.

                _recentPictureFiles.GatherCount = gathercountperrow * rowcounts;
            }
            catch { }
            BeginPhotoRender();
        }
 
        private void WelcomeWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The EnableController is fetched here rather than in the constructor. Members that
            // use it therefore need Loaded to have run.
            _EnableController = FindResource("enableController") as EnableController;

            // In the build that IsNDEBuild detects, the capture hint and the refresh button are
            // hidden and the upgrade button is shown.
            if (UtilityFunctions.IsNDEBuild())
            {
                CaptureUsageTextBlock.Visibility = Visibility.Collapsed;
                RefreshButton.Visibility = Visibility.Collapsed;
                UpgradeButton.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// LayoutUpdated fires after every layout pass. Once IsOwnerContentRendered is set, each
        /// pass recomputes the gather counts and triggers both renders.
        /// </summary>
        private void WelcomeWindow_LayoutUpdated(object sender, EventArgs e)
        {
            if (!IsOwnerContentRendered)
                return;

            CalculateGatherCount();
        }


        /// <summary>
        /// The list box acts as a launcher. Clearing SelectedIndex raises SelectionChanged again
        /// with no added items, and that nested call stops at the first check. The original
        /// arguments, still holding the clicked item, are then re-raised as VideoSelected.
        /// </summary>
        private void VideoListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //  Get Selected Video Path and raise event.
            if (0 == e.AddedItems.Count)
                return;
            VideoListBox.SelectedIndex = -1;
            _recentVideoFiles.SetFolderAvialablity();
            // When the video folder is reported unavailable, the click is swallowed and no
            // VideoSelected event is raised.
            if (Visibility.Visible == _recentVideoFiles.isFolderNotAvialable)
                return;

            e.RoutedEvent = WelcomeWindow.VideoSelectedEvent;
            RaiseEvent(e);
        }

        /// <summary>
        /// Passes the current multi-selection count to the EnableController for the import button,
        /// then recolours the hover overlay border: the highlight brush when items were added,
        /// opaque black when items were only removed.
        /// </summary>
        private void PhotoListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _EnableController.ImportSelected = this.PhotoListBox.SelectedItems.Count;

            //  Get Selected Photo Path and raise event
            if (e.AddedItems.Count > 0)
            {
                PhotoAnimationBorder.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 246, 137, 30));
            }
            else if (e.RemovedItems.Count > 0)
            {
                PhotoAnimationBorder.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            }
        }

        #region DataTemplate Mouse Animation

        /// <summary>
        /// Builds the hover overlay for a thumbnail. The overlay is placed with a margin snapped to
        /// the tile grid, takes the tile's brush and image, and grows to 90 × 65.
        /// </summary>
        private void DataTemplate_MouseEnter(object sender, MouseEventArgs e)
        {
            Image image = sender as Image;
            TaskInfo info = new TaskInfo(image);
            info.margin = CalculateAnimationMargin(image, e);
            MouseEnterAnimation(info);
        }

        private void MouseEnterAnimation(Object state)
        {
            try
            {
                TaskInfo info = (TaskInfo)state;
                Image image = (Image)info.obj;

                // The tile's container is expected to be a Border. If it is not, the null
                // dereference is caught below and both overlays are collapsed.
                Border imageContainer = image.Parent as Border;

                //Animation
                DoubleAnimation animationX = new DoubleAnimation();
                // The animation starts from the container's current size and ends at 90 × 65 over
                // 0.1 s. HoldEnd keeps the overlay at the final size after the animation finishes.
                animationX.From = imageContainer.ActualWidth;
                animationX.To = 90;
                animationX.Duration = new Duration(TimeSpan.FromSeconds(0.1));
                animationX.FillBehavior = FillBehavior.HoldEnd;
                DoubleAnimation animationY = new DoubleAnimation();
                animationY.From = imageContainer.ActualHeight;
                animationY.To = 65;
                animationY.Duration = new Duration(TimeSpan.FromSeconds(0.1));
                animationY.FillBehavior = FillBehavior.HoldEnd;

                ContentPresenter parent = image.TemplatedParent as ContentPresenter;
                Border border = parent.Parent as Border;
                // The real tile is hidden while the enlarged overlay sits on top of it.
                // MouseLeaveAnimation sets the opacity back to 1.
                border.Opacity = 0;

                //Process Animation
                if (image.DataContext is RecentVideoFile)
                {
                    VideoAnimationBorder.Visibility = Visibility.Visible;
                    VideoAnimationBorder.BorderBrush = border.BorderBrush;
                    VideoAnimationBorder.Margin = info.margin;

                    this.image.Source = image.Source;

                    VideoAnimationBorder.BeginAnimation(FrameworkElement.WidthProperty, animationX);
                    VideoAnimationBorder.BeginAnimation(FrameworkElement.HeightProperty, animationY);
                }
                else if (image.DataContext is RecentPictureFile)
                {
                    PhotoAnimationBorder.Visibility = Visibility.Visible;
                    PhotoAnimationBorder.BorderBrush = border.BorderBrush;
                    PhotoAnimationBorder.Margin = info.margin;
                    photoImage.Source = image.Source;

                    PhotoAnimationBorder.BeginAnimation(FrameworkElement.WidthProperty, animationX);
                    PhotoAnimationBorder.BeginAnimation(FrameworkElement.HeightProperty, animationY);
                }
            }
            catch
            {
                VideoAnimationBorder.Visibility = Visibility.Collapsed;
                PhotoAnimationBorder.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Collapses the overlay for the thumbnail's list and makes the tile visible again. It does
        /// not depend on the margin computed on enter.
        /// </summary>
        private void DataTemplate_MouseLeave(object sender, MouseEventArgs e)
        {
            Image image = sender as Image;
            TaskInfo info = new TaskInfo(image);
            MouseLeaveAnimation(info);
        }

        private void MouseLeaveAnimation(Object state)
        {
            try
            {
                TaskInfo info = (TaskInfo)state;
                Image image = info.obj as Image;
                if (image.DataContext is RecentVideoFile)
                {
                    VideoAnimationBorder.Visibility = Visibility.Collapsed;
                }
                else if (image.DataContext is RecentPictureFile)
                {
                    PhotoAnimationBorder.Visibility = Visibility.Collapsed;
                }

                ContentPresenter parent = image.TemplatedParent as ContentPresenter;
                Border border = parent.Parent as Border;
                border.Opacity = 1;
            }
            catch
            {
                VideoAnimationBorder.Visibility = Visibility.Collapsed;
                PhotoAnimationBorder.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Forwards the opened tooltip to ToolTipAnimation, which shortens its text to fit and
        /// animates its height.
        /// </summary>
        private void ToolTip_Opened(object sender, RoutedEventArgs e)
        {
            ToolTip tooltip = sender as ToolTip;
            Image image = tooltip.PlacementTarget as Image;
            TaskInfo info = new TaskInfo(tooltip);
            {
                ToolTipAnimation(tooltip);
            }
        }

        private void ToolTipAnimation(Object state)
        {
            try
            {
                ToolTip tooltip = state as ToolTip;
                // The tooltip content must be a StackPanel whose first visual child is a
                // TextBlock. Any other shape throws, the empty catch ignores it, and the tooltip
                // is shown untouched.
                TextBlock tb = (TextBlock)VisualTreeHelper.GetChild(tooltip.Content as StackPanel, 0);
                FormattedText fttextblock = new FormattedText(tb.Text, System.Globalization.CultureInfo.CurrentCulture, tb.FlowDirection,
                            new Typeface(tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch), tb.FontSize, Brushes.White);
                //if text is too long to exceed tootip's max width, the modified text will be set.
                if (fttextblock.Width >= tb.MaxWidth)
                {
                    // Tries ever shorter prefixes plus "..." until one measures within MaxWidth.
                    // For example, "holiday_clip_final.mp4" may become "holiday_clip_fi...". If no
                    // prefix fits, the text is left as it was.
                    for (int i = tb.Text.Length - 1; i >= 0; --i)
                    {
                        string text = tb.Text.Substring(0, i) + "...";
                        fttextblock = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, tb.FlowDirection,
                            new Typeface(tb.FontFamily, tb.FontStyle, tb.FontWeight, tb.FontStretch), tb.FontSize, Brushes.White);
                        if (fttextblock.Width <= tb.MaxWidth)
                        {
                            tb.Text = text;
                            break;
                        }
                    }
                }
                // The tooltip's height grows from 0 to 30 over half a second and is held there.
                DoubleAnimation info1 = new DoubleAnimation();
                info1.From = 0;
                info1.To = 30;
                info1.Duration = new Duration(TimeSpan.FromSeconds(0.5));
                info1.FillBehavior = FillBehavior.HoldEnd;
                tooltip.BeginAnimation(FrameworkElement.HeightProperty, info1);
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Accepts one device selection at a time. It disables the controller, raises
        /// DeviceSelectingAnimation, and plays the device template's storyboard against names
        /// registered in a private scope.
        /// </summary>
        private void DeviceDescList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //
            //  do not change this logic
            //
            if (0 == e.AddedItems.Count)
                return;

            // A disabled controller means a previous selection is still in progress. Within this
            // class, only the IsControllerEnabled setter can enable it again.
            if (!_EnableController.IsEnabled)
            {
                DeviceDescList.SelectedIndex = -1;
                return; // ignore any selection during transition,
            }

            _EnableController.IsEnabled = false;

            RoutedEventArgs anievent = new RoutedEventArgs();
            anievent.RoutedEvent = WelcomeWindow.DeviceSelectingAnimationEvent;
            RaiseEvent(anievent);

            //
            //  Get Selected Device Index and raise event
            _currentDevice = e.AddedItems[0] as DeviceDesc;

            // The index is read before the selection is cleared, because ContainerFromIndex below
            // needs it. Clearing the selection re-enters this handler with no added items, which
            // returns at the first check.
            int index = DeviceDescList.SelectedIndex;
            DeviceDescList.SelectedIndex = -1;

            // Looks up the device type by matching the selected DeviceDesc's ModelName against the
            // dev_mode values in _capDevice.
            _eSimpleAVCapture_DeviceType type = GetCurrentDeviceType();

            var container =
                this.DeviceDescList.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;
            DataTemplate dataTemplate = container.ContentTemplate;
            // The ListBoxItem's first visual child is expected to be a Border wrapping the
            // ContentPresenter. The template's named elements are then found relative to that
            // presenter.
            Border border = (Border)VisualTreeHelper.GetChild(container, 0);
            ContentPresenter cp = (ContentPresenter)border.Child;

            // replace the namescope
            _OldNameScope = NameScope.GetNameScope(this);    // save it
            // Storyboard.Begin resolves target names through the containing object's name scope.
            // With _NameScope installed, RegisterName below adds the template's images where the
            // storyboard can find them. RegisterName throws on a name that is already present, so
            // Animation_Completed must remove these names before another selection adds them
            // again.
            NameScope.SetNameScope(this, _NameScope);

            if (type == _eSimpleAVCapture_DeviceType.E_DeviceType_DVCam)
            {
                // DV cameras use the "DVAnimation" storyboard and the names "image" plus "vImage1"
                // to "vImage18". Every other device type uses "WebcamAnimation" and "Image1" to
                // "Image18".
                _OnMotionStoryboard = dataTemplate.Resources["DVAnimation"] as Storyboard;

                var scopeImage = dataTemplate.FindName("image", cp);
                var scopeImage1 = dataTemplate.FindName("vImage1", cp);
                var scopeImage2 = dataTemplate.FindName("vImage2", cp);
                var scopeImage3 = dataTemplate.FindName("vImage3", cp);
                var scopeImage4 = dataTemplate.FindName("vImage4", cp);
                var scopeImage5 = dataTemplate.FindName("vImage5", cp);
                var scopeImage6 = dataTemplate.FindName("vImage6", cp);
                var scopeImage7 = dataTemplate.FindName("vImage7", cp);
                var scopeImage8 = dataTemplate.FindName("vImage8", cp);
                var scopeImage9 = dataTemplate.FindName("vImage9", cp);
                var scopeImage10 = dataTemplate.FindName("vImage10", cp);
                var scopeImage11 = dataTemplate.FindName("vImage11", cp);
                var scopeImage12 = dataTemplate.FindName("vImage12", cp);
                var scopeImage13 = dataTemplate.FindName("vImage13", cp);
                var scopeImage14 = dataTemplate.FindName("vImage14", cp);
                var scopeImage15 = dataTemplate.FindName("vImage15", cp);
                var scopeImage16 = dataTemplate.FindName("vImage16", cp);
                var scopeImage17 = dataTemplate.FindName("vImage17", cp);
                var scopeImage18 = dataTemplate.FindName("vImage18", cp);

                RegisterName("image", scopeImage);
                RegisterName("vImage1", scopeImage1);
                RegisterName("vImage2", scopeImage2);
                RegisterName("vImage3", scopeImage3);
                RegisterName("vImage4", scopeImage4);
                RegisterName("vImage5", scopeImage5);
                RegisterName("vImage6", scopeImage6);
                RegisterName("vImage7", scopeImage7);
                RegisterName("vImage8", scopeImage8);
                RegisterName("vImage9", scopeImage9);
                RegisterName("vImage10", scopeImage10);
                RegisterName("vImage11", scopeImage11);
                RegisterName("vImage12", scopeImage12);
                RegisterName("vImage13", scopeImage13);
                RegisterName("vImage14", scopeImage14);
                RegisterName("vImage15", scopeImage15);
                RegisterName("vImage16", scopeImage16);
                RegisterName("vImage17", scopeImage17);
                RegisterName("vImage18", scopeImage18);

                // The storyboard is begun controllable on this control. A separate clock is then
                // created from it, and Animation_Completed is attached to that clock's Completed
                // event.
                _OnMotionStoryboard.Begin(this, true);
                _ClockGroup = _OnMotionStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(Animation_Completed);
            }
            else
            {
                _OnMotionStoryboard = dataTemplate.Resources["WebcamAnimation"] as Storyboard;

                var scopeImage = dataTemplate.FindName("image", cp);
                var scopeImage1 = dataTemplate.FindName("Image1", cp);
                var scopeImage2 = dataTemplate.FindName("Image2", cp);
                var scopeImage3 = dataTemplate.FindName("Image3", cp);
                var scopeImage4 = dataTemplate.FindName("Image4", cp);
                var scopeImage5 = dataTemplate.FindName("Image5", cp);
                var scopeImage6 = dataTemplate.FindName("Image6", cp);
                var scopeImage7 = dataTemplate.FindName("Image7", cp);
                var scopeImage8 = dataTemplate.FindName("Image8", cp);
                var scopeImage9 = dataTemplate.FindName("Image9", cp);
                var scopeImage10 = dataTemplate.FindName("Image10", cp);
                var scopeImage11 = dataTemplate.FindName("Image11", cp);
                var scopeImage12 = dataTemplate.FindName("Image12", cp);
                var scopeImage13 = dataTemplate.FindName("Image13", cp);
                var scopeImage14 = dataTemplate.FindName("Image14", cp);
                var scopeImage15 = dataTemplate.FindName("Image15", cp);
                var scopeImage16 = dataTemplate.FindName("Image16", cp);
                var scopeImage17 = dataTemplate.FindName("Image17", cp);
                var scopeImage18 = dataTemplate.FindName("Image18", cp);

                RegisterName("image", scopeImage);
                RegisterName("Image1", scopeImage1);
                RegisterName("Image2", scopeImage2);
                RegisterName("Image3", scopeImage3);
                RegisterName("Image4", scopeImage4);
                RegisterName("Image5", scopeImage5);
                RegisterName("Image6", scopeImage6);
                RegisterName("Image7", scopeImage7);
                RegisterName("Image8", scopeImage8);
                RegisterName("Image9", scopeImage9);
                RegisterName("Image10", scopeImage10);
                RegisterName("Image11", scopeImage11);
                RegisterName("Image12", scopeImage12);
                RegisterName("Image13", scopeImage13);
                RegisterName("Image14", scopeImage14);
                RegisterName("Image15", scopeImage15);
                RegisterName("Image16", scopeImage16);
                RegisterName("Image17", scopeImage17);
                RegisterName("Image18", scopeImage18);

                _OnMotionStoryboard.Begin(this, true);
                _ClockGroup = _OnMotionStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(Animation_Completed);
            }
        }

        /// <summary>
        /// Removes the names registered for the selection, choosing the set by device type in the
        /// same way the selection handler did. It then restores the saved name scope and reports
        /// the chosen device through DeviceSelected.
        /// </summary>
        private void Animation_Completed(object sender, EventArgs e)
        {
            // clean namescope
            this.UnregisterName("image");
            // Uses the same device-type lookup as the selection handler, so the set of names
            // removed matches the set registered, as long as _currentDevice and _capDevice have
            // not changed since.
            if(GetCurrentDeviceType() == _eSimpleAVCapture_DeviceType.E_DeviceType_DVCam)
            {
                this.UnregisterName("vImage1");
                this.UnregisterName("vImage2");
                this.UnregisterName("vImage3");
                this.UnregisterName("vImage4");
                this.UnregisterName("vImage5");
                this.UnregisterName("vImage6");
                this.UnregisterName("vImage7");
                this.UnregisterName("vImage8");
                this.UnregisterName("vImage9");
                this.UnregisterName("vImage10");
                this.UnregisterName("vImage11");
                this.UnregisterName("vImage12");
                this.UnregisterName("vImage13");
                this.UnregisterName("vImage14");
                this.UnregisterName("vImage15");
                this.UnregisterName("vImage16");
                this.UnregisterName("vImage17");
                this.UnregisterName("vImage18");
            }
            else
            {
                this.UnregisterName("Image1");
                this.UnregisterName("Image2");
                this.UnregisterName("Image3");
                this.UnregisterName("Image4");
                this.UnregisterName("Image5");
                this.UnregisterName("Image6");
                this.UnregisterName("Image7");
                this.UnregisterName("Image8");
                this.UnregisterName("Image9");
                this.UnregisterName("Image10");
                this.UnregisterName("Image11");
                this.UnregisterName("Image12");
                this.UnregisterName("Image13");
                this.UnregisterName("Image14");
                this.UnregisterName("Image15");
                this.UnregisterName("Image16");
                this.UnregisterName("Image17");
                this.UnregisterName("Image18");
            }

            // saved it back
            NameScope.SetNameScope(this, _OldNameScope);

            // Blocks the calling thread for 100 ms before the event is raised.
            System.Threading.Thread.Sleep(100);

            //
            //  trigger event for welcomemanager
            List<DeviceDesc> selectedDescs = new List<DeviceDesc>();
            selectedDescs.Add(_currentDevice);

            // The removed items are an empty list and the added items are exactly the one
            // DeviceDesc that was selected.
            SelectionChangedEventArgs args = new SelectionChangedEventArgs(WelcomeWindow.DeviceSelectedEvent,
                new List<DeviceDesc>(), selectedDescs);
            RaiseEvent(args);                     
        }

        #region Media Import

        /// <summary>
        /// Copies the selected photo file names into PhotosCollection and raises PhotosSelected.
        /// Nothing is raised when no photo is selected or the photo folder is reported unavailable.
        /// </summary>
        private void import_Click(object sender, RoutedEventArgs e)
        {
            CollectPhotos();
            if (0 == PhotosCollection.Count)
                return;

            _recentPictureFiles.SetFolderAvialablity();
            if (Visibility.Visible == _recentPictureFiles.isFolderNotAvialable)
                return;

            //
            //  Raise event
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = WelcomeWindow.PhotosSelectedEvent;
            RaiseEvent(args);
        }
        #endregion

        #region Set Path Handle
        //
        //  handle videofolder and photofolder
        private void videoSetFolder_Click(object sender, MouseButtonEventArgs e)
        {
            // Only runs when the application object is MainApplication, because the chosen folder
            // is saved in its settings.
            MainApplication mainapp = Application.Current as MainApplication;
            if (null == mainapp)
                return;

            //
            // 设置当前视频文件所在路径。
            System.Windows.Forms.FolderBrowserDialog dialog=new System.Windows.Forms.FolderBrowserDialog();
            // The browser opens at the saved video path. Cancelling it moves focus back to the
            // main window.
            dialog.SelectedPath = mainapp.settings.videoPathForWelcomeScreen;
            dialog.Description = Application.Current.Resources["VideoDirectory"] as string;
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                try
                {
                    string path = dialog.SelectedPath;
                }
                catch
                {
                    UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, 
                        (Application.Current.Resources["ApplicationName"] as string),
                        (Application.Current.Resources["InvalidFolder"] as string),
                        AlertDialog.AlertButtons.AB_OK);
                    return;
                }

                // Only a folder that passes TestFolderReadable is saved and switched to. Otherwise
                // the ErrReadPath message is shown with the path filled into its format string.
                if (UtilityFunctions.TestFolderReadable(dialog.SelectedPath))
                {
                    mainapp.settings.videoPathForWelcomeScreen = dialog.SelectedPath;
                    mainapp.settings.SaveSettings();

                    // The saved setting is passed on, so the watcher and the list both move to the
                    // newly stored folder.
                    ChangeVideoFolder(mainapp.settings.videoPathForWelcomeScreen);
                }
                else
                {
                    string str = string.Format(Application.Current.Resources["ErrReadPath"] as string,
                        dialog.SelectedPath);
                    UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow,
                        (Application.Current.Resources["ApplicationName"] as string),
                       str,
                        AlertDialog.AlertButtons.AB_OK);
                }
            }
            else
            {
                Application.Current.MainWindow.Focus();
            }
        }

        private void photoSetFolder_Click(object sender, MouseButtonEventArgs e)
        {
            // Photo counterpart of videoSetFolder_Click. It saves picturePathForWelcomeScreen and
            // then switches the photo watcher and list.
            MainApplication mainapp = Application.Current as MainApplication;
            if (null == mainapp)
                return;

            // 设置当前照片文件所在路径。
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = mainapp.settings.picturePathForWelcomeScreen;
            dialog.Description = Application.Current.Resources["PhotoDirectory"] as string;
            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                try
                {
                    string path = dialog.SelectedPath;
                }
                catch
                {
                    UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, 
                        (Application.Current.Resources["ApplicationName"] as string),
                        (Application.Current.Resources["InvalidFolder"] as string),
                        AlertDialog.AlertButtons.AB_OK);
                    return;
                }

                // An unreadable folder is reported and nothing is saved, so the previous photo
                // folder stays in effect.
                if (UtilityFunctions.TestFolderReadable(dialog.SelectedPath))
                {
                    mainapp.settings.picturePathForWelcomeScreen = dialog.SelectedPath;
                    mainapp.settings.SaveSettings();

                    ChangePhotoFolder(mainapp.settings.picturePathForWelcomeScreen);
                }
                else
                {
                    string str = string.Format(Application.Current.Resources["ErrReadPath"] as string,
                        dialog.SelectedPath);

                    UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow,
                        (Application.Current.Resources["ApplicationName"] as string),
                        str,
                        AlertDialog.AlertButtons.AB_OK);
                }
            }
            else
            {
                Application.Current.MainWindow.Focus();
            }
        }
        #endregion


        #region Private internal 
        /// <summary>
        /// Returns, in order, the indices of items whose generated containers are marked selected,
        /// by asking each container through Selector.GetIsSelected.
        /// </summary>
        private List<int> ConstructSelection(ListBox listbox)
        {
            List<int> retselections = new List<int>();
            for (int i = 0; i < listbox.Items.Count; ++i)
            {
                if (Selector.GetIsSelected(listbox.ItemContainerGenerator.ContainerFromIndex(i)))
                    retselections.Add(i);
            }
            return retselections;
        }


        /// <summary>
        /// Finds the first stored device whose dev_mode equals the selected model name and returns
        /// its type. It needs _currentDevice to be set and a matching device to exist, or the
        /// lookup result is dereferenced as null.
        /// </summary>
        private _eSimpleAVCapture_DeviceType GetCurrentDeviceType()
        {
            return _capDevice.Find(
                delegate(BCaptureDevice dev)
                {
                    if (dev.dev_mode.Equals(_currentDevice.ModelName))
                        return true;
                    else
                        return false;
                }
            ).type;
        }

        /// <summary>
        /// Starts both media lists with nothing selected.
        /// </summary>
        private void Deselect()
        {
            VideoListBox.SelectedIndex = -1;
            PhotoListBox.SelectedIndex = -1;
        }

        private void AttachEventHandler()
        {
            // Handlers are wired in code after InitializeComponent, so the named list boxes
            // already exist.
            this.Loaded += new RoutedEventHandler(WelcomeWindow_Loaded);
            this.LayoutUpdated+=new EventHandler(WelcomeWindow_LayoutUpdated);
            VideoListBox.SelectionChanged += new SelectionChangedEventHandler(VideoListBox_SelectionChanged);
            PhotoListBox.SelectionChanged += new SelectionChangedEventHandler(PhotoListBox_SelectionChanged);
            DeviceDescList.SelectionChanged += new SelectionChangedEventHandler(DeviceDescList_SelectionChanged);
        }

        /// <summary>
        /// Routed events and dependency properties can be registered only once per owner type. The
        /// null check on the first event field turns calls from later instances into no-ops.
        /// </summary>
        private void Register()
        {
            if (null != DeviceSelectingAnimationEvent)
                return;
            DeviceSelectingAnimationEvent = EventManager.RegisterRoutedEvent("DeviceSelectingAnimation",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WelcomeWindow));

            DeviceSelectedEvent = EventManager.RegisterRoutedEvent("DeviceSelected",
                RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(WelcomeWindow));

            VideoSelectedEvent = EventManager.RegisterRoutedEvent("VideoSelected",
                RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(WelcomeWindow));

            PhotosSelectedEvent = EventManager.RegisterRoutedEvent("PhotosSelected",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WelcomeWindow));

            PhotosCollectionProperty = DependencyProperty.Register("PhotosCollection",
                typeof(List<string>),typeof(WelcomeWindow));
        }

        /// <summary>
        /// Clear and Add change the existing list in place rather than assigning a new one, so no
        /// dependency-property change notification fires.
        /// </summary>
        private void CollectPhotos()
        {
            PhotosCollection.Clear();

            // Each selected item is cast to RecentPictureFile, so the photo list must hold only
            // that type.
            foreach (RecentPictureFile photo in PhotoListBox.SelectedItems)
            {
                PhotosCollection.Add(photo.FileName);
            }
        }

        /// <summary>
        /// FindResource throws when a key is missing. A null here can only come from a resource of
        /// a different type, and the null checks elsewhere guard against that case.
        /// </summary>
        private void AttachCollectionObj()
        {
            _recentVideoFiles = FindResource("RecentVideoFiles") as RecentVideoFiles;
            _recentPictureFiles = FindResource("RecentPhotoFiles") as RecentPictureFiles;
            _deviceDescs = FindResource("DeviceDescs") as DeviceDescs;
        }

        /// <summary>
        /// Copies the built-in picture for the device type into the "TempPath" folder stored in the
        /// application properties and returns the written file's path. Each type always writes to
        /// the same file name, so the file is rewritten for each device of that type.
        /// </summary>
        private string ExtractImage(
            _eSimpleAVCapture_DeviceType type,
            string device)
        {
            if(string.IsNullOrEmpty(device))
                return null;

            string imagepath = Application.Current.Properties["TempPath"] as string;

            if(_eSimpleAVCapture_DeviceType.E_DeviceType_DVCam == type)
            {
                imagepath = Path.Combine(imagepath, "dvcam.png");
                UtilityFunctions.RestorePngFileFromRes(imagepath, "assets/images/dv.png");
            }

            else if(_eSimpleAVCapture_DeviceType.E_DeviceType_WDM
                == type)
            {
                imagepath = Path.Combine(imagepath, "wdm.png");
                UtilityFunctions.RestorePngFileFromRes(imagepath, "assets/images/webcam.png");
            }

            return imagepath;
        }

        /// <summary>
        /// Starts each watcher on its collection's current folder and attaches its remove, reload
        /// and rename handlers. A watcher is skipped when its collection resource is missing.
        /// </summary>
        private void InitFilesWatcher()
        {
            if (null != _recentVideoFiles)
            {
                _videoWatcher.InitFilesWatcher(_recentVideoFiles.CurrentPath);

                //  Register the three events
                _videoWatcher.OnRequestRemoveEvent += new FilesWatcher.RequestRemoveEvent(_videoWatcher_OnRequestRemoveEvent);
                _videoWatcher.OnRequestReloadEvent += new FilesWatcher.RequestReloadEvent(_videoWatcher_OnRequestReloadEvent);
                _videoWatcher.OnRequestRenameEvent += new FilesWatcher.RequestRenameEvent(_videoWatcher_OnRequestRenameEvent);
            }

            if (null != _recentPictureFiles)
            {
                _photoWatcher.InitFilesWatcher(_recentPictureFiles.CurrentPath);

                //  Register the three events to file system watcher
                _photoWatcher.OnRequestRemoveEvent += new FilesWatcher.RequestRemoveEvent(_photoWatcher_OnRequestRemoveEvent);
                _photoWatcher.OnRequestReloadEvent += new FilesWatcher.RequestReloadEvent(_photoWatcher_OnRequestReloadEvent);
                _photoWatcher.OnRequestRenameEvent += new FilesWatcher.RequestRenameEvent(_photoWatcher_OnRequestRenameEvent);    
            }
        }
        

        /// <summary>
        /// Runs when the search timeout expires. The no-device message appears only when the list
        /// is still empty and the search animation is still active. If AddDevice has already
        /// stopped it, nothing changes.
        /// </summary>
        private void DispatchDeviceDetectingRequest()
        {
            // search time out, no device detected. stop animation.
            if (0 == DeviceDescList.Items.Count)
            {
                if (_searchingStoryboard != null &&
                    _searchingStoryboard.GetCurrentState(this) == ClockState.Active)
                {
                    _searchingStoryboard.Stop(this);
                    SearchAnimation.Visibility = Visibility.Hidden;
                    NoDeviceFoundTextBlock.Visibility = Visibility.Visible;
                }
            }
        }

        // worker thread to detecting camera.
        private void DeviceDetectingTimerProc(object state)
        {
            // Due time Infinite disarms the timer, so the callback runs only once for each press
            // of Refresh. The check is then posted at SystemIdle priority, the lowest at which
            // dispatcher work still runs.
            _DeviceDetectingTimer.Change(Timeout.Infinite, 0);
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.SystemIdle, 
                new NoParamDel(DispatchDeviceDetectingRequest));
        }

        private void PushVideoWorkItem(WorkItem wi)
        {
            _VideoQueue.Enqueue(wi);
        }

        /// <summary>
        /// Removes the head item after VideoUpdater has handled it. Calling it on an empty queue is
        /// a no-op.
        /// </summary>
        private void PopVideoWorkItem()
        {
            if(_VideoQueue.Count>0)
                _VideoQueue.Dequeue();
        }
        /// <summary>
        /// Returns the head item without removing it, or null when the queue is empty. This is how
        /// VideoUpdater leaves a file that is not yet ready in place.
        /// </summary>
        private WorkItem PeekVideoWorkItem()
        {
            if(_VideoQueue.Count>0)
                return _VideoQueue.Peek();
            return null;
        }

        private void PushPhotoWorkItem(WorkItem wi)
        {
            _PhotoQueue.Enqueue(wi);
        }
        /// <summary>
        /// Dequeues and returns the head item, or null when the queue is empty, which ends a
        /// PhotoUpdater batch.
        /// </summary>
        private WorkItem PopPhotoWorkItem()
        {
            if(_PhotoQueue.Count>0)
              return  _PhotoQueue.Dequeue();
            return null;
        }

        /// <summary>
        /// Returns false while the file cannot be opened exclusively, which keeps its ADD item
        /// waiting. A file that no longer exists counts as ready, so its item is popped instead of
        /// blocking the video queue for good.
        /// </summary>
        private bool IsFileReady(string filename)
        {
            try
            {
                // Opening with exclusive access succeeds only when no other process holds the file
                // open, for example while it is still being copied into the folder.
                using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return fs.CanRead;
                }
            }
            catch (FileNotFoundException)
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Snaps the pointer to the 90 × 65 thumbnail grid of the list it is over and adds that
        /// list border's left margin and left and top border thickness. For example, a pointer at
        /// (200, 140) maps to Left = 180 + margin and thickness, and Top = 130 + thickness.
        /// </summary>
        private Thickness CalculateAnimationMargin(Image image, MouseEventArgs e)
        {
            Thickness margin = new Thickness();
            if (image.DataContext is RecentVideoFile)
            {
                Point locationpoint = e.GetPosition(VideoListBox);
                // Casting to int before dividing makes the division integer division, so 200 / 90
                // becomes 2 and then 2 × 90 gives the tile's left edge at 180.
                margin.Left = (int)(locationpoint.X) / 90 * 90 + VideoListBorder.Margin.Left
                    + VideoListBorder.BorderThickness.Left;
                margin.Top = (int)(locationpoint.Y) / 65 * 65 + VideoListBorder.BorderThickness.Top;

            }
            else if (image.DataContext is RecentPictureFile)
            {
                Point locationpoint = e.GetPosition(PhotoListBox);
                margin.Left = (int)(locationpoint.X) / 90 * 90 + PhotoListBorder.Margin.Left
                    + PhotoListBorder.BorderThickness.Left;
                margin.Top = (int)(locationpoint.Y) / 65 * 65 + PhotoListBorder.BorderThickness.Top;
            }
            return margin;
        }
        #endregion

        #endregion


        #region Nested Types

        /// <summary>
        /// Parameterless delegate used to send BeginVideoRender, BeginPhotoRender and
        /// DispatchDeviceDetectingRequest through the Dispatcher.
        /// </summary>
        private delegate void NoParamDel();

        #endregion

    }
}
