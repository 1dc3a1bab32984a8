/*
 * Handles several jobs for the main window: the upgrade and register menu links, switching between
 * preview and edit mode, keeping the native video, scissors and dialog windows aligned with the
 * layout, shutdown, opening dropped media and the upload (share) flow. Sharing starts in
 * StartShare, which loops over VerifyUploadTarget, InitUpload and the uploader's duration check.
 * It then runs VerifyCurrentMetadata and VerifySize, and ResolveUpload hands this window's UI
 * callbacks to _DocumentManager._UploaderImpl. Modal alerts are wrapped in setting
 * _busyIndicator.IsBusy true and back to false. _CurDialog is remembered so that window moves can
 * re-centre it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Forms.Integration;

using RenvoLix.CommonControls;
using RenvoLix.Model;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.View_Controller.SignupWizard;
using RenvoLix.Utilities;
// Buzz Core Libraries
using SimplePlayerCtrlLib;
using BuzzCaptureModuleLib;
using MediaShareComLib;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Opens the upgrade page in the user's default handler. If composing or launching the URL
        /// throws, it shows the localized ErrUpgrade text instead of the exception message.
        /// </summary>
        private void OnUpgradeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::OnUpgradeMenuItem_Click");

            string url;

            try
            {
                // The code string picks which redirect ComposeRedirectURL builds. The register
                // handler passes a different code for its own page.
                url = UtilityFunctions.ComposeRedirectURL("0114");
                // UseShellExecute = true lets the shell open a URL rather than treat it as an
                // executable path.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (System.Exception)
            {
                // The busy indicator stays on only while the modal alert is open and is cleared as
                // soon as ShowAlertDialog returns.
                _busyIndicator.IsBusy = true;
                string title = Application.Current.Resources["ApplicationName"] as string;
                UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, title, Application.Current.Resources["ErrUpgrade"] as string, AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
            }
        }

        // register
        private void OnRegisterMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::OnRegisterMenuItem_Click");

            string url;

            try
            {
                // Uses the same launch pattern as the upgrade handler.
                url = UtilityFunctions.ComposeRedirectURL("0216");
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (System.Exception err)
            {
                _busyIndicator.IsBusy = true;
                // Unlike the upgrade handler, this shows the raw exception message, owned by this
                // window rather than Application.Current.MainWindow.
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, err.Message, AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
            }
        }

        #region view mode switch

        /// <summary>
        /// Checking the preview/edit toggle only acts when leaving edit mode. In any other mode the
        /// check is ignored.
        /// </summary>
        private void PESwitcher_Checked(object sender, RoutedEventArgs e)
        {
            if (Mode == UIMode.VideoEditMode)
            {
                Mode = UIMode.VideoPreviewMode;
            }
        }

        /// <summary>
        /// Unchecking asks for edit mode. ToVideoEditMode may refuse, for example when the user
        /// declines creating a new project.
        /// </summary>
        private void PESwitcher_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Mode == UIMode.VideoPreviewMode)
            {
                if (!ToVideoEditMode())
                {
                    // Re-checking the toggle raises Checked again, but Mode is still
                    // VideoPreviewMode, so PESwitcher_Checked does nothing and no loop occurs.
                    PESwitcher.IsChecked = true;
                }
                // Runs whether or not the switch succeeded, so the menu text matches the final
                // mode.
                UpdateMenuHeader();
            }
        }
        /// <summary>
        /// Returns true only after Mode has become VideoEditMode. Playback is temp-paused while the
        /// user may be prompted, and the pause is ended on both exits.
        /// </summary>
        private bool ToVideoEditMode()
        {
            BeginTempPause();

            // Dump video if there is no movie.
            if (!_DocumentManager.CurProject.IsBacked)
            {
                // When the current project is not backed, edit mode needs a new project. If
                // NewProject returns false, the mode is left unchanged.
                if (!NewProject(true)) // tell user doc will be saved and create a Edit doc.
                {
                    EndTempPause();
                    return false;
                }
            }
            EndTempPause();
            Mode = UIMode.VideoEditMode;
            return true;
        }
        #endregion

        #region task routine

        /// <summary>
        /// A resize only moves the scissors window. The video window is repositioned elsewhere (see
        /// LocationChanged).
        /// </summary>
        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::MainWindow_SizeChanged");

            SetScissorsWindowPosition();
        }

        private void MainWindow_LocationChanged(object sender, EventArgs e)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::MainWindow_LocationChanged");

            // The top-left point is stored only in the Normal state, so maximized or minimized
            // coordinates never overwrite the last normal position.
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                _LeftTopPoint.X = this.Left;
                _LeftTopPoint.Y = this.Top;
            }
            // Every window that floats over the main window is moved along with it: the current
            // dialog, the scissors window and the native video window.
            SetDlgPosition(_CurDialog);
            SetScissorsWindowPosition();
            SetVideoWindowsPosition();
            // After a move, the still image shown in place of the player is re-laid out and the
            // player is invalidated so it repaints at the new spot.
            if (PlayVideoImage.Visibility == Visibility.Visible)
            {
                PlayVideoImage.UpdateLayout();
                m_SimplePlayer.Invalidate();
            }
        }

        /// <summary>
        /// Places the scissors window so that its bottom-left corner sits just inside the
        /// bottom-left corner of VideoBorder. It does nothing until the scissors window exists.
        /// </summary>
        private void SetScissorsWindowPosition()
        {
            if (_ScissorsWindow == null)
                return;

            // Starts from VideoBorder's local bottom-left corner (x = 0, y = its height) before
            // converting it to screen coordinates.
            Point newpoint = new Point(0, VideoBorder.ActualHeight);
            newpoint = VideoBorder.PointToScreen(newpoint);

            _ScissorsWindow.Left = newpoint.X + VideoBorder.BorderThickness.Left;
            // Subtracts the window's own height so the window sits above that bottom edge, and
            // subtracts the bottom border so it stays inside the frame.
            _ScissorsWindow.Top = newpoint.Y - _ScissorsWindow.ActualHeight - VideoBorder.BorderThickness.Bottom;
        }

        /// <summary>
        /// Centres a dialog horizontally over the main window and puts its top just below TopPath.
        /// A null dialog is ignored, which lets callers pass _CurDialog unchecked.
        /// </summary>
        private void SetDlgPosition(Window dialog)
        {
            if (dialog == null)
                return;

            Point point1 = new Point(0, 0);
            point1 = TopPath.PointToScreen(point1);

            Point point2 = new Point(0, 0);
            point2 = VideoGraphicBorder.PointToScreen(point2);

            // Example: with a main window 1000 wide at Left 200 and a dialog 400 wide, Left
            // becomes (1000 - 400) / 2 + 200 = 500.
            dialog.Left = (this.ActualWidth - dialog.Width) / 2 + Left;
            // The top uses TopPath's screen Y plus its height and top margin, so the dialog starts
            // right under that element.
            dialog.Top = point1.Y + TopPath.ActualHeight + TopPath.Margin.Top;
        }

        /// <summary>
        /// Resizes and centres the native preview window inside VideoBorder and sizes
        /// ImageRectangle to cover the same area. It returns early until the border is loaded and a
        /// current player exists.
        /// </summary>
        private void SetVideoWindowsPosition()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::SetVideoWindowsPosition");

            // The still-image refresh runs before the early-return check, so it happens even when
            // no player is ready.
            if (PlayVideoImage.Visibility == Visibility.Visible)
            {
                PlayVideoImage.UpdateLayout();
                m_SimplePlayer.Invalidate();
            }

            // Leaves the method before any layout math when there is nothing to position.
            if (!VideoBorder.IsLoaded || _DocumentManager == null || _DocumentManager.CurPlayer == null)
                return;

            double innerWidth = VideoBorder.ActualWidth - VideoBorder.BorderThickness.Left - VideoBorder.BorderThickness.Right;
            double innerHeight = VideoBorder.ActualHeight - VideoBorder.BorderThickness.Top - VideoBorder.BorderThickness.Bottom;
            Size newSize = new Size();
            newSize = GetVideoWindowSize();

            // tracking Dpi to convert needed pixels to layout units
            System.Windows.Media.Matrix m = System.Windows.PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformToDevice;
            // TransformToDevice gives device pixels per layout unit: M11 for width and M22 for
            // height. At 144 DPI both are 1.5, and at 96 DPI both are 1.
            double dpiWidthFactor = m.M11;
            double dpiHeightFactor = m.M22;

            // The inner size is scaled to pixels and newSize is subtracted from it directly, so
            // newSize is used as a pixel size here. Example at factor 1.5: inner width 400 becomes
            // 600; with newSize width 500, left = (600 - 500) / 2 = 50.
            double left = (innerWidth * dpiWidthFactor - newSize.Width) / 2;
            double top = (innerHeight * dpiHeightFactor - newSize.Height) / 2;
            // The player window is placed in device pixels, relative to the player's host area.
            _DocumentManager.CurPlayer.ResizePreviewWindow(new Rect(left, top, newSize.Width, newSize.Height));
            // ImageRectangle lives in layout units, so the same offsets and sizes are divided back
            // by the DPI factors. For example, 50 / 1.5 ≈ 33.3.
            ImageRectangle.Margin = new Thickness(left / dpiWidthFactor, top / dpiHeightFactor, 0, 0);
            ImageRectangle.Width = newSize.Width / dpiWidthFactor;
            ImageRectangle.Height = newSize.Height / dpiHeightFactor;
        }

        /// <summary>
        /// Works out the video area size inside VideoBorder, with a 2-unit inset from the inner
        /// size. Small videos keep their native size unless fit-to-screen is on. Otherwise the
        /// video is scaled to fit while keeping its aspect ratio.
        /// </summary>
        private Size GetVideoWindowSize()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::GetVideoWindowSize");

            double innerWidth = VideoBorder.ActualWidth - VideoBorder.BorderThickness.Left - VideoBorder.BorderThickness.Right - 2;
            double innerHeight = VideoBorder.ActualHeight - VideoBorder.BorderThickness.Top - VideoBorder.BorderThickness.Bottom - 2;

            // Without a project there is no video size to respect, so the whole inner area is
            // returned.
            if (_DocumentManager == null || _DocumentManager.CurProject == null)
                return new Size(innerWidth, innerHeight);

            Size newSize = new Size();
            Size oldSize = new Size(_DocumentManager.CurProject.EditMovie.MovieProperty.VideoSize.Width,
                _DocumentManager.CurProject.EditMovie.MovieProperty.VideoSize.Height);
            // Example: a 1280x720 movie gives a ratio of about 1.778.
            double videoRatio = oldSize.Width / oldSize.Height;
            // Calculate videoWindowSize.
            if (oldSize.Width < innerWidth && oldSize.Height < innerHeight && _isFitToScreen == false)
                newSize = oldSize;
            else
            {
                // If the area is relatively wider than the video, height is the limit; otherwise
                // width is. Example: area 638x358 has a ratio of about 1.782, which is more than
                // 1.778, so height = 358 and width ≈ 636.4. With area 500x400, width = 500 and
                // height = 281.25.
                if (innerWidth / innerHeight > videoRatio)
                {
                    newSize.Height = innerHeight;
                    newSize.Width = newSize.Height * videoRatio;
                }
                else
                {
                    newSize.Width = innerWidth;
                    newSize.Height = newSize.Width / videoRatio;
                }
            }
            return newSize;
        }

        /// <summary>
        /// Opening the loop popup starts a 1.5-second timer whose tick closes it. Hovering stops
        /// the timer and leaving restarts it, so the popup stays open while the mouse is over it.
        /// </summary>
        private void LoopVideoPopup_Opened(object sender, EventArgs e)
        {
            _HideLoopVideoTimer.Interval = TimeSpan.FromSeconds(1.5);
            _HideLoopVideoTimer.Tick += new EventHandler(_HideLoopVideoTimer_Tick);
            _HideLoopVideoTimer.Start();
        }

        private void LoopVideoPopup_Closed(object sender, EventArgs e)
        {
            _HideLoopVideoTimer.Stop();
        }

        private void playButton_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoopVideoPopup.IsOpen = true;
        }

        /// <summary>
        /// Closes the popup only if it is still open. Closing it raises Closed, which stops the
        /// timer.
        /// </summary>
        private void _HideLoopVideoTimer_Tick(object sender, EventArgs e)
        {
            if (LoopVideoPopup.IsOpen)
            {
                LoopVideoPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Each time the mouse leaves the popup, a fresh 1.5-second countdown to auto-close starts.
        /// </summary>
        private void LoopVideoPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            _HideLoopVideoTimer.Start();
        }

        private void LoopVideoPopup_MouseEnter(object sender, MouseEventArgs e)
        {
            _HideLoopVideoTimer.Stop();
        }

        /// <summary>
        /// Both checkbox handlers close the popup and save the loop choice at once, but only when
        /// currentApp exists.
        /// </summary>
        private void LoopVideoCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            LoopVideoPopup.IsOpen = false;
            if (null != currentApp)
            {
                currentApp.settings.isLoopVideo = false;
                currentApp.settings.SaveSettings();
            }
        }

        private void LoopVideoCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            LoopVideoPopup.IsOpen = false;
            if (null != currentApp)
            {
                currentApp.settings.isLoopVideo = true;
                currentApp.settings.SaveSettings();
            }
        }

        #endregion

        #region Prepare to Exit Prejects

        // currently the system supports Export during unexpected exit, meanwhile, it also supports the disaster recovery.
        // Export is env setting dependent, so it is not 100% reliable. 

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If the capture module refuses to shut down, the close is cancelled and nothing else
            // is torn down.
            if (!captureVideoWindow.ShutDownCapture())
            {
                e.Cancel = true;
                return;
            }

            // unregister event for session, only after the mainwindow is loaded and source is intialized, then set the trigger as true
            if (m_bSessionRegistered)
            {
                // Session notifications are unregistered only when the m_bSessionRegistered flag
                // was set, so an unregistration is never attempted without a registration.
                IntPtr handle = new WindowInteropHelper(this).Handle;
                Win32Functions.WTSUnRegisterSessionNotification(handle);
                Logger.Instance.AddLog("WTSUnRegisterSessionNotification called");
            }

            // Worker threads are waited for before the video is saved and closed, so none of them
            // touches the document during teardown.
            AbortCurrentAliveThreads();

            // Saving comes before closing, and both come after the threads are stopped.
            SaveVideo();
            CloseVideo();

            // clean up the upload threads woth event registration
            _DocumentManager._UploaderImpl.UnRegisterListener();

            // Player and Exporter depend co VideoCapure.xaml file and they use CLSID. If CLSID not found, exception will be throwed. So delete them here.
            _DocumentManager.PreviewPlayer.Dispose();
            // The players and the exporter are disposed here, while their components are still
            // reachable, rather than being left for later teardown.
            _DocumentManager.EditPlayer.Dispose();
            _DocumentManager.Exporter.Dispose();

            // The fade-in handler is detached before Shutdown so the storyboard cannot call back
            // into a closing window.
            _ClockGroup.Completed -= new EventHandler(FadingInClockGroup_Completed);
            Application.Current.Shutdown();
        }

        #endregion Prepare to Exit Prejects

        #region deal with resolving outside file

        /// <summary>
        /// Decides from the analyser's mode flags whether dropped or opened files become a video
        /// edit or a slideshow, asking the user when needed. The open itself is queued on the
        /// dispatcher. Returns false when the user cancels and true otherwise.
        /// </summary>
        public bool ResolveMedia(MediaFilesAnalyser mediaFilesAnslyser)
        {
            UIMode modeForSet = mediaFilesAnslyser.ModeToSet;
            AlertDialog.ReturnButton returnbuton;
            // When both flags are set, the user chooses: Yes means edit video, No means slideshow,
            // and any other answer cancels.
            if ((modeForSet & UIMode.VideoPreviewMode) != 0 && (modeForSet & UIMode.SlideshowMode) != 0)
            {
                _busyIndicator.IsBusy = true;
                returnbuton = UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                        mediaFilesAnslyser.DragFileMsg, AlertDialog.AlertButtons.AB_YESNOCANCEL, Application.Current.Resources["LabelEditVideo"] as string,
                        Application.Current.Resources["LabelSlideshow"] as string);
                _busyIndicator.IsBusy = false;
                if (returnbuton == AlertDialog.ReturnButton.RB_YES)
                {
                    modeForSet = UIMode.VideoPreviewMode;
                }
                else if (returnbuton == AlertDialog.ReturnButton.RB_NO)
                {
                    modeForSet = UIMode.SlideshowMode;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // With a single mode, a non-empty message still needs OK. Cancel stops the open.
                if (!string.IsNullOrEmpty(mediaFilesAnslyser.DragFileMsg))
                {
                    _busyIndicator.IsBusy = true;
                    returnbuton = UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                        mediaFilesAnslyser.DragFileMsg, AlertDialog.AlertButtons.AB_OKCANCEL);
                    _busyIndicator.IsBusy = false;
                    if (returnbuton == AlertDialog.ReturnButton.RB_CANCEL)
                    {
                        return false;
                    }
                }
            }

            // Exact equality is used, so if the mode holds other flag combinations neither open
            // branch runs, yet the method still returns true.
            if (modeForSet == UIMode.VideoPreviewMode)
            {
                if (mediaFilesAnslyser.VideoFiles.Length > 1)
                {
                    _busyIndicator.IsBusy = true;
                    UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                        Application.Current.Resources["WarningMultiVideos"] as string, AlertDialog.AlertButtons.AB_OK);
                    _busyIndicator.IsBusy = false;
                }
                // Running worker threads are stopped before the new media is opened.
                AbortCurrentAliveThreads();
                // Only the first video file is opened; the warning above tells the user about the
                // rest. Send priority puts this call ahead of normal dispatcher work.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new OpenVideoWithAnimationHandler(OpenVideoWithAnimation),
                    mediaFilesAnslyser.VideoFiles[0]);
            }

            if (modeForSet == UIMode.SlideshowMode)
            {
                if (mediaFilesAnslyser.AudioFiles.Length > 1)
                {
                    _busyIndicator.IsBusy = true;
                    UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                        Application.Current.Resources["WarningMultiAudio"] as string, AlertDialog.AlertButtons.AB_OK);
                    _busyIndicator.IsBusy = false;
                }
                AbortCurrentAliveThreads();
                // All photos are passed, plus the first audio file, or null when there is no
                // audio. This call is queued at Normal priority.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new OpenPhotosHandler(OpenPhotos), mediaFilesAnslyser.PhotosFiles,
                    UtilityFunctions.IsArrayNullOrEmpty(mediaFilesAnslyser.AudioFiles) ? null : mediaFilesAnslyser.AudioFiles[0]);
            }
            return true;
        }
        #endregion

        #region share

        // Main routine of upload

        private void ShowUploadProgressIndicator(bool bShow)
        {
            // Both the bar and its text are hidden with Hidden rather than Collapsed, so the
            // layout keeps their space.
            if (bShow)
            {
                UploadProgressBar.Visibility = Visibility.Visible;
                uploadtext.Visibility = Visibility.Visible;
            }
            else
            {
                UploadProgressBar.Visibility = Visibility.Hidden;
                uploadtext.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Lets uploader code running off the UI thread show or hide the indicator by marshalling
        /// the call to the dispatcher.
        /// </summary>
        private void NotifyUploadProgressIndicator(bool bShow)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ShowProgressIndicatorHandler(ShowUploadProgressIndicator), bShow);
        }

        // initialize
        private string GetClipFileNameForUpload()
        {
            // Builds the path of the .wmv file the upload export writes into the temporary folder.
            // It returns an empty string if the folder cannot be created or the path would exceed
            // 255 characters, and callers treat empty as failure.
            string clipFilePath = UtilityFunctions.ResolveTemporaryPath();
            if (!Directory.Exists(clipFilePath))
            {
                try
                {
                    Directory.CreateDirectory(clipFilePath);
                }
                catch (UnauthorizedAccessException)
                {
                    // Only these two exceptions are turned into an empty result. Any other error
                    // from CreateDirectory propagates to the caller.
                    return string.Empty; ;
                }
                catch (DirectoryNotFoundException)
                {
                    return string.Empty; ;
                }
            }
            // In slideshow mode the base name comes from GetTempFileName, which also creates an
            // empty temp file. Otherwise the current project's file name is used. Example: project
            // C:\Docs\Trip.abc gives Trip.wmv in the temporary folder.
            string tmpDriectory = System.IO.Path.GetFileNameWithoutExtension(Mode == UIMode.SlideshowMode ? System.IO.Path.GetTempFileName() : _DocumentManager.CurProject.FilePath);
            tmpDriectory += ".wmv";
            tmpDriectory = System.IO.Path.Combine(clipFilePath, tmpDriectory);
            // Paths longer than 255 characters are rejected instead of being shortened.
            if (tmpDriectory.Length > 255)
            {
                return string.Empty;
            }
            else
            {
                // An existing file of the same name is never reused; CreateUniqueFileName picks a
                // new name beside it.
                if (File.Exists(tmpDriectory))
                {
                    tmpDriectory = UtilityFunctions.CreateUniqueFileName(tmpDriectory);
                }
                return tmpDriectory;
            }
        }

        /// <summary>
        /// Copies a named resource from the executing assembly's Buzz.g resource set to destPath,
        /// replacing any file already there. Any failure, such as a missing resource, throws to the
        /// caller.
        /// </summary>
        private void RestoreFileFromRes(string destPath, string resName)
        {
            ResourceManager resurceManager = new ResourceManager("Buzz.g", Assembly.GetExecutingAssembly());
            UnmanagedMemoryStream streamRes = resurceManager.GetStream(resName);
            byte[] bytes = new byte[streamRes.Length];
            // The whole stream is read with a single Read call into a buffer sized to the stream
            // length.
            streamRes.Read(bytes, 0, (int)streamRes.Length);
            FileStream file = new FileStream(destPath, FileMode.Create);
            BinaryWriter writer = new BinaryWriter(file);
            writer.Write(bytes);
            writer.Close();
            file.Close();
        }

        /// <summary>
        /// Writes the ad clip into the app's TempPath folder and returns its path. Any failure
        /// yields null.
        /// </summary>
        private string RestoreAdFile()
        {
            string filename = null;
            try
            {
                filename = Application.Current.Properties["TempPath"] as string;
                filename = System.IO.Path.Combine(filename, "Valletra_Bounce.wmv");
                RestoreFileFromRes(filename, "assets/valletra_bounce.wmv");
            }
            catch (Exception)
            {
                // On failure callers get null, the same value the non-ad branch passes to Export.
                filename = null;
            }
            return filename;
        }

        // 1. validate recipient
        // 2. compose movie, enable adding new album to MGI resource.
        // 3. prepare export space
        private bool InitUpload()
        {
            // Recipients are checked before the movie is exported, so a failed check skips the
            // export work.
            if (!VerifyRecipient())
            {
                return false;
            }

            // The wait cursor covers only the export. The previous override is saved so it can be
            // restored exactly afterwards.
            _OldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            Movie movtoshare;
            // The ad clip is included only when the setting is on and IsTUDBuild returns false.
            // ShareRoute repeats the same test.
            if (currentApp.settings.isShowValletraAd && !UtilityFunctions.IsTUDBuild())
            {
                movtoshare = _DocumentManager.CurProject.Export(RestoreAdFile());
            }
            else
            {
                movtoshare = _DocumentManager.CurProject.Export(null);
            }

            Mouse.OverrideCursor = _OldCursor;

            // A zero-frame result means the user deleted every frame, so there is nothing to
            // upload.
            if (0 == movtoshare.Duration.FrameNumber)
            {
                string title = Application.Current.Resources["ApplicationName"] as string;
                UtilityFunctions.ShowAlertDialog(this, title, Application.Current.Resources["ErrAllFrameDeleted"] as string, AlertDialog.AlertButtons.AB_OK);
                return false;
            }
            // ShareRoute is passed as the callback the uploader uses later to do the actual
            // export.
            _DocumentManager._UploaderImpl.InitializeUpload(movtoshare, ShareRoute);

            // prepare to export - space check.
            string tmpDriectory = GetClipFileNameForUpload();

            if (string.IsNullOrEmpty(tmpDriectory))
            {
                string title = Application.Current.Resources["ApplicationName"] as string;
                string inunauthoccessmsg = string.Format(Application.Current.Resources["ErrAccessUploadFolder"] as string, UtilityFunctions.ResolveTemporaryPath());
                UtilityFunctions.ShowAlertDialog(this, title, inunauthoccessmsg, AlertDialog.AlertButtons.AB_OK);
                return false;
            }
            // The free-space check runs against the drive of the chosen temp file. The message
            // names that drive's root, for example C:\.
            if (!VerifyFreeSpace(movtoshare, tmpDriectory))
            {
                string pathroot = System.IO.Path.GetPathRoot(tmpDriectory);
                string title = Application.Current.Resources["ApplicationName"] as string;
                string spaceerrmsg = string.Format(Application.Current.Resources["NoEnoughSpace"] as string, pathroot);
                UtilityFunctions.ShowAlertDialog(this, title, spaceerrmsg, AlertDialog.AlertButtons.AB_OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the whole share flow. The loop repeats target selection whenever the duration check
        /// returns SEL. Each failed step in the loop ends the validation and returns. After the
        /// loop, metadata is validated and the upload is resolved only when both validation and
        /// size succeed.
        /// </summary>
        private void StartShare()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::StartShare");

            // InitUpload exports again on every pass, so a changed target choice gets a fresh
            // export.
            while (true)
            {
                // route of identity
                if (!VerifyUploadTarget())
                {
                    _DocumentManager._UploaderImpl.TerminateValidation();
                    return;
                }

                if (!InitUpload())
                {
                    _DocumentManager._UploaderImpl.TerminateValidation();
                    return;
                }

                // EDIT stops the flow, SEL loops back to choosing a target, and any other result
                // leaves the loop and moves on.
                eUploadLimitCheckResult result = _DocumentManager._UploaderImpl.VerifyDuration();
                if (eUploadLimitCheckResult.EDIT == result)
                {
                    _DocumentManager._UploaderImpl.TerminateValidation();
                    return;
                }
                if (eUploadLimitCheckResult.SEL == result)
                {
                    continue;
                }
                else
                {
                    break;
                }   // go through
            }

            // route of metadata
            VerifyCurrentMetadata();
            // VerifyCurrentMetadata sets VerificationState, and this check reads the state it
            // left.
            if (eValidationState.VALIDATION_SUCCESS == _DocumentManager._UploaderImpl.VerificationState)
            {
                // verify export space
                if (_DocumentManager._UploaderImpl.VerifySize(_DocumentManager._UploaderImpl.ExportMovie))
                {
                    ResolveUpload(this);
                }
                // clear out validation state.
                _DocumentManager._UploaderImpl.TerminateValidation();
            }
        }

        /// <summary>
        /// Returns false for an empty path. Otherwise it compares the movie's size with the free
        /// bytes on the path's drive through UploadMovieCheck.CheckSize.
        /// </summary>
        private bool VerifyFreeSpace(IMovie mov, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            long freespace = GetDriveFreeSpace(path);
            // The free space is wrapped in the same LimitedCondition type the uploader passes to
            // ShareRoute.
            LimitedCondition dropoff = new LimitedCondition(freespace, -1);
            UploadMovieCheck ck = new UploadMovieCheck(mov, dropoff);
            return ck.CheckSize;
        }

        /// <summary>
        /// Export callback given to InitializeUpload. It picks a fresh temp file, exports the
        /// project again with the same ad rule as InitUpload, and runs ExportVideo limited by lc.
        /// </summary>
        private bool ShareRoute(LimitedCondition lc)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::ShareRoute");

            // ExportedFile is replaced on every call, so each export goes to its own file. It may
            // be empty if GetClipFileNameForUpload failed.
            _DocumentManager._UploaderImpl.ExportedFile = GetClipFileNameForUpload();
            _DocumentManager.Exporter.AddMovie(currentApp.settings.isShowValletraAd && !UtilityFunctions.IsTUDBuild() ? _DocumentManager.CurProject.Export(RestoreAdFile()) : _DocumentManager.CurProject.Export(null));

            if (!ExportVideo(_DocumentManager.Exporter, _DocumentManager._UploaderImpl.ExportedFile, true, lc))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: job 2 of a 5-item queue at 40 percent shows "2 of 5" on one line and "40%" on
        /// the next.
        /// </summary>
        private void FormatProgressBarInfo(int progress)
        {
            string bartext = string.Format("{0} of {1}\n{2}%", _CurrentJobIndex, _DocumentManager._UploaderImpl.PublishQueueSize, progress.ToString());
            uploadtext.Text = bartext;
            UploadProgressBar.Value = progress;
        }

        /// <summary>
        /// Resets the job counter and gives the bar a fixed 0–100 range before an upload run. It is
        /// passed to the uploader as a callback.
        /// </summary>
        private void InitializeControllerArgument()
        {
            _CurrentJobIndex = 0;
            UploadProgressBar.Minimum = 0;
            UploadProgressBar.Maximum = 100;
            UploadProgressBar.Value = 0;
            FormatProgressBarInfo(0);
        }
        #endregion

        /// <summary>
        /// With play true, it ends a temp pause when the video can be controlled, and the return
        /// value is always false. With play false, it pauses only if not already temp-paused and
        /// returns the earlier pause state so the caller can restore it.
        /// </summary>
        private bool ControlPlaybackState(bool play)
        {
            bool oldPauseState = false;
            if (play)
            {
                if (VideoCanControl)
                {
                    EndTempPause();
                }
            }
            else
            {
                oldPauseState = _TempPause;

                if (VideoCanControl
                    && (!oldPauseState))
                {
                    BeginTempPause();
                }
            }
            return oldPauseState;
        }

        /// <summary>
        /// Hands the uploader the window callbacks it needs: the signup wizard, the progress
        /// indicator toggle, the success statistics display and the progress reset.
        /// </summary>
        private void ResolveUpload(System.Windows.Window parent)
        {
            _DocumentManager._UploaderImpl.ResolveUpload(parent, LaunchSignupWizard, NotifyUploadProgressIndicator, ShowSuccessUploadStatistics, InitializeControllerArgument);
        }

        #region route

        // verify upload target by identity
        private bool VerifyUploadTarget()
        {
            // detect upload identity
            switch (_DocumentManager._UploaderImpl.MediaShareStatus)
            {
                // All four statuses that have at least one target let the user pick the target and
                // account in the dialog. Closing the dialog without confirming stops the share.
                case eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED:
                case eMediaShareStatus.STATUS_MORETARGET_ACCOUNTRESOLVED:
                case eMediaShareStatus.STATUS_ONETARGET_MOREACCOUNT:
                case eMediaShareStatus.STATUS_MORETARGET_MOREACCOUNT:
                    {
                        if (!ShowTargetDialog())
                        {
                            return false;
                        }
                    }
                    break;
                // With no target, sharing cannot start; the user is told no plugin is installed.
                case eMediaShareStatus.STATUS_NOTARGET:
                    string title = Application.Current.Resources["ApplicationName"] as string;
                    UtilityFunctions.ShowAlertDialog(this, title, Application.Current.Resources["NoPluginInstalled"] as string, 
                        AlertDialog.AlertButtons.AB_OK);
                    return false;
            }

            // Any status not listed above passes through as success without a dialog.
            return true;
        }

        // select video source, query selected publishindex and accounts, move content to account->Content or DataBag->Source.
        private bool ShowTargetDialog()
        {
            // Shows the modal target dialog and returns true only when it is confirmed. Any
            // exception while creating or showing it is reported as ErrLoadMetadataWnd and returns
            // false.
            if (null != currentApp)
                currentApp.AddLog("MainWindow::ShowTargetDialog");

            TargetDialog targetwindow = null;
            try
            {
                targetwindow = new TargetDialog(_DocumentManager);
                targetwindow.Owner = Application.Current.MainWindow;
                SetDlgPosition(targetwindow);
                // Storing the dialog in _CurDialog lets MainWindow_LocationChanged keep it centred
                // while the main window moves.
                _CurDialog = targetwindow;
                if (!targetwindow.ShowDialog().Value)
                {
                    return false;
                }
            }
            catch
            {
                string title = Application.Current.Resources["ApplicationName"] as string;
                UtilityFunctions.ShowAlertDialog(this, title, Application.Current.Resources["ErrLoadMetadataWnd"] as string, AlertDialog.AlertButtons.AB_OK);
                return false;
            }

            return true;
        }

        private void VerifyCurrentMetadata()
        {
            try
            {
                string verrmsg;
                // An invalid result leads to a Yes/No prompt. VerificationState is not set to
                // success on that path.
                if (!_DocumentManager._UploaderImpl.VerifyCurrentMetadata(_DocumentManager.CurMetadata, out verrmsg))
                {
                    ValidationErrorRoute(verrmsg);
                    return;
                }
            }
            catch (ArgumentNullException)
            {
                // An ArgumentNullException from the check routes to the info dialog instead of the
                // error prompt.
                ShowInfoDialog();
                return;
            }
            catch (System.Exception)
            {
                // Any other exception resets the state to NONE, so StartShare will not upload.
                _DocumentManager._UploaderImpl.VerificationState = eValidationState.VALIDATION_NONE;
                return;
            }
            _DocumentManager._UploaderImpl.VerificationState = eValidationState.VALIDATION_SUCCESS;
        }

        /// <summary>
        /// Shows the validation error inside the localized template. Yes opens the info dialog, and
        /// No resets VerificationState to NONE.
        /// </summary>
        private void ValidationErrorRoute(string errmsg)
        {
            string metadataerrmsg = string.Format(Application.Current.Resources["ErrCurMetadataInvalid"] as string, errmsg);
            AlertDialog.ReturnButton returnbuton = UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, 
                metadataerrmsg, AlertDialog.AlertButtons.AB_YESNO);
            if (returnbuton == AlertDialog.ReturnButton.RB_YES)
            {
                ShowInfoDialog();
            }
            else
                _DocumentManager._UploaderImpl.VerificationState = eValidationState.VALIDATION_NONE;
        }

        // received registration reminder. Launch Signup Wizard directly with upload option, this handler need process UI directly.
        private bool LaunchSignupWizard(eHostIdentity identity, UploadInfo uploadinfo, UploadHandler upload)
        {
            // Uploader callback for a registration reminder. Playback is temp-paused and the busy
            // indicator is shown while the modal wizard runs, and the wizard's result is returned.
            BeginTempPause();
            WizardWndHost wndHost = new WizardWndHost(this, identity, uploadinfo, upload);
            // BusyIndicator is used here, while the other handlers in this file use
            // _busyIndicator.
            BusyIndicator.IsBusy = true;
            bool retval = wndHost.ShowDialog().Value;
            BusyIndicator.IsBusy = false;
            EndTempPause();
            return retval;
        }

        // Wizard window received event, then update target	account in UploadInfo			
        private void OnSignupWizardFinished(object sender, WizardFinishedEventArg e)
        {
            // Runs when a wizard started from CheckAllanorRecipient finishes, and passes the
            // wizard's UploadInfo to UpgradeDest.
            _DocumentManager._UploaderImpl.UpgradeDest(e.UploadInfo);
        }

        #region verifyrecipient
        // implement of verify recipient, currently only support allanor.
        // 1. search allanor upload dest
        // 2. if not find, bypass the testcase
        // 3. if there is an entry available for allanor found, verify the account.
        // 3.1 if account never entered, launch wizard, add user
        // 3.2 add recipient - remove from recipient list
        // 3.3 add user info, verify login correctness
        // 3.3.1 for success case, direct bypass the verification.
        // 3.3.2 for network failure, report
        #region tedious method bodies
        private UploadInfo SearchAllanorUploadInfo()
        {
            // Returns the first destination whose plugin host reports eHostIdentity.ALLANOR. If
            // none matches, it throws InvalidOperationException.
            for (int i = 0; i < _DocumentManager._UploaderImpl.UploadDest.Count; i++)
            {
                if (eHostIdentity.ALLANOR == _DocumentManager._UploaderImpl.UploadDest[i].plugin.host.GetIdentity())
                {
                    return _DocumentManager._UploaderImpl.UploadDest[i];
                }
            }
            // Throwing instead of returning null assumes callers have already checked that such an
            // entry exists.
            throw new InvalidOperationException();
        }
        private UploadInfo SearchYsiUploadInfo()
        {
            for (int i = 0; i < _DocumentManager._UploaderImpl.UploadDest.Count; i++)
            {
                if (eHostIdentity.YOUSENDIT == _DocumentManager._UploaderImpl.UploadDest[i].plugin.host.GetIdentity())
                {
                    return _DocumentManager._UploaderImpl.UploadDest[i];
                }
            }
            throw new InvalidOperationException();
        }

        #endregion tedious method bodies
        /// <summary>
        /// Returns true when no eHostIdentity.ALLANOR destination exists. Otherwise it makes sure
        /// that destination has a usable account. If it cannot, it removes the destination and
        /// returns whether any destinations remain.
        /// </summary>
        private bool CheckAllanorRecipient()
        {
            // quick check. 
            if (!_DocumentManager._UploaderImpl._UploadDest.Exists(info =>
                 {
                     // Exists stops at the first match, so the wizard is shown for that first
                     // matching entry only.
                     if (eHostIdentity.ALLANOR == info.plugin.host.GetIdentity())
                     {
                         // An entry without an account opens the signup wizard.
                         // OnSignupWizardFinished passes the result to UpgradeDest.
                         if (null == info.account)
                         {
                             WizardWndHost wndHost = null;
                             wndHost = new WizardWndHost(this, info.plugin.host.GetIdentity(), info, null);
                             wndHost.OnWizardFinishEvent += OnSignupWizardFinished;
                             wndHost.ShowDialog();
                         }
                         // Returning true for any matching entry, whether or not the wizard set an
                         // account, makes the negated check false, so execution continues below.
                         return true;
                     }
                     return false;
                 }
                 )
            )
            {
                return true;
            }

            // Looks up the same first matching entry again after the wizard may have changed it.
            // It cannot throw here because a match was just found.
            UploadInfo tuduuinfo = SearchAllanorUploadInfo();
            // If the account is still missing, the destination is dropped. The share can continue
            // only if other destinations remain.
            if (null == tuduuinfo.account)
            {
                _DocumentManager._UploaderImpl.RemoveDest(tuduuinfo.plugin);
                return 0 != _DocumentManager._UploaderImpl._UploadDest.Count;
            }

            try
            {
                // The result is discarded; the call only proves that the stored account can be
                // queried.
                string temp = tuduuinfo.account.GetTDUserInfo();
            }
            catch (System.Runtime.InteropServices.COMException err)
            {
                // Only this one COM error code shows the network alert. Every COMException removes
                // the destination either way.
                if (-2147221140 == err.ErrorCode)
                {
                    string title = Application.Current.Resources["ApplicationName"] as string;
                    UtilityFunctions.ShowAlertDialog(this, title, Application.Current.Resources["ErrNetwork"] as string, AlertDialog.AlertButtons.AB_OK);
                }
                _DocumentManager._UploaderImpl.RemoveDest(tuduuinfo.plugin);
                return 0 != _DocumentManager._UploaderImpl._UploadDest.Count;
            }
            return true;
        }
        #endregion verifyrecipient

        #endregion route

    }
}
