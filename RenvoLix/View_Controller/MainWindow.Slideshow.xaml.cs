/*
 * Builds a new photo slideshow, or adds photos to the open one, with optional background music,
 * and pauses playback while dialogs are shown. Both the new and the add path cap the photo list at
 * MAX_PHOTOSINSLIDESHOW, then call the project's AddPhotos on a background thread. That thread
 * hands control back to the UI thread with Dispatcher.BeginInvoke, either to a completion handler
 * that refreshes the track, counters and audio or to an error handler that closes the video and
 * shows the drop target again. The fields _Photos, _Audio, _SlideMode and _OldCursor carry values
 * from the starting method to those later handlers, so they must stay unchanged until a handler
 * has run. BeginTempPause and EndTempPause are used in pairs around modal prompts and restore the
 * saved play state.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;

using RenvoLix.CommonControls;
using RenvoLix.Utilities;
using RenvoLix.Model;
using RenvoLix.Model.VideoCoreAdapter;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// With photos, pauses any player and starts the threaded add, returning true only if the
        /// worker thread was started. Without photos, only the audio is added, inside a temp pause.
        /// It returns false even when the music was added.
        /// </summary>
        private bool ModifySlideShow(string[] photos, string audio)
        {
            currentApp.AddLog("MainWindow::ModifySlideShow - Busy: " + this.BusyIndicator.IsBusy.ToString());

            // Stored in fields because ModifySlideShowProc and ModifySlideShowInvoke read them
            // later, on other threads or dispatcher turns.
            _Photos = photos;
            _Audio = audio;
            if (!UtilityFunctions.IsArrayNullOrEmpty(photos))
            {
                if (_DocumentManager.CurPlayer != null)
                {
                    Pause();
                }

                return ModifySlideShowWithMultiThread();
            }
            else
            {
                if (!string.IsNullOrEmpty(audio))
                {
                    BeginTempPause();
                    AddBGMusic(audio);
                    EndTempPause();
                }

                return false;
            }
        }

        /// <summary>
        /// Shows the wait cursor and busy indicator around AddBGMusicProc and restores both on
        /// either outcome. The result is passed through unchanged.
        /// </summary>
        private bool AddBGMusic(string audioFile)
        {
            Cursor oldCursor = Cursor;
            Cursor = Cursors.Wait;
            _busyIndicator.IsBusy = true;
            {
                if (!AddBGMusicProc(audioFile))
                {
                    _busyIndicator.IsBusy = false;
                    Cursor = oldCursor;
                    return false;
                }
            }
            _busyIndicator.IsBusy = false;
            Cursor = oldCursor;

            return true;
        }

        /// <summary>
        /// Adds the music, then asks the project how many photos suit it. -1 means it has no
        /// preference. If the current photo count differs, an informational alert shows the
        /// preferred count and the music stays added. Any exception is shown with the ErrAddBGMusic
        /// text and gives false, so callers never see it thrown.
        /// </summary>
        private bool AddBGMusicProc(string audioFile)
        {
            try
            {
                _DocumentManager.CurProject.AddBGMusic(audioFile);
                int minPhotos = _DocumentManager.CurProject.GetPreferredPhotosByBGMusic();
                if (minPhotos != -1 && _DocumentManager.CurProject.Photos != minPhotos)
                {
                    // The shown count is capped so the prompt never asks for more photos than a
                    // slideshow may hold.
                    minPhotos = Math.Min(minPhotos, MAX_PHOTOSINSLIDESHOW);
                    string format = Application.Current.Resources["PreferredPhotosForMusic"] as string;
                    string msg = string.Format(format, minPhotos);
                    UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                                                            msg,
                                                AlertDialog.AlertButtons.AB_OK);
                }

                SetAudio();
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrAddBGMusic"] as string);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the UI thread before the worker starts. A project already at the cap returns
        /// false and starts nothing. On true, the busy indicator and wait cursor stay set until
        /// ModifySlideShowInvoke or DispatchModifySlideShowError resets them.
        /// </summary>
        private bool ModifySlideShowWithMultiThread()
        {
            // Kept in a field because the cursor is restored by the later dispatcher callbacks,
            // not by this method.
            _OldCursor = Cursor;
            try
            {
                _busyIndicator.IsBusy = true;
                int photos = _DocumentManager.CurProject.Photos;
                if (photos >= MAX_PHOTOSINSLIDESHOW)
                {
                    ShowMaxPhotosInSlideshowPrompt();

                    _busyIndicator.IsBusy = false;

                    return false;
                }

                if (photos + _Photos.Length > MAX_PHOTOSINSLIDESHOW)
                {
                    ShowMaxPhotosInSlideshowPrompt();

                    // Array.Resize keeps the first entries and drops the rest. For example, with
                    // room for 2 more photos and 5 chosen, only the first 2 are added, after the
                    // prompt.
                    Array.Resize(ref _Photos, MAX_PHOTOSINSLIDESHOW - photos);
                }

                Cursor = Cursors.Wait;

                _SlideShowThread = new System.Threading.Thread(new ThreadStart(ModifySlideShowProc));

                _SlideShowThread.Start();
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrAddPhotos"] as string);

                _busyIndicator.IsBusy = false;
                Cursor = _OldCursor;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the worker thread. It touches only the project and posts every UI work to the
        /// dispatcher at Send, the highest priority.
        /// </summary>
        private void ModifySlideShowProc()
        {
            try
            {
                this._DocumentManager.CurProject.AddPhotos(this._Photos, 0);

                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new NoParamDel(ModifySlideShowInvoke));
            }
            catch (Exception e)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DispatchModifySlideShowErrorHandler(DispatchModifySlideShowError), e);
            }
        }

        /// <summary>
        /// A typed delegate is needed so BeginInvoke can pass the exception as its argument.
        /// </summary>
        private delegate void DispatchModifySlideShowErrorHandler(Exception e);
        private void DispatchModifySlideShowError(Exception e)
        {
            // When the application no longer has a main window, the error is dropped and no UI
            // state is changed.
            if (Application.Current.MainWindow == null)
            {
                return;
            }
            ShowErrorMessage(e, Application.Current.Resources["ErrAddPhotos"] as string);

            _busyIndicator.IsBusy = false;
            Cursor = _OldCursor;

            // A failed add closes the whole video, not just the new photos, and returns the window
            // to the no-document state.
            _DocumentManager.CloseVideo();
            Mode = UIMode.NoneMode;

            ShowDropVideo();
        }

        /// <summary>
        /// Refreshes the UI on the dispatcher after photos are added, then enables the volume and
        /// track controls. Music is added last when _Audio is set. AddBGMusicProc catches its own
        /// errors, so a music failure shows its message but never reaches this catch.
        /// </summary>
        private void ModifySlideShowInvoke()
        {
            try
            {
                UpdateTrackMaxMin();
                UpdatePicCount();
                UpdateClipLength();

                SetAudio();

                SetVideoWindowsPosition();

                // Makes WPF ask every command for CanExecute again, now that the project has
                // photos.
                CommandManager.InvalidateRequerySuggested();

                if (!volumeControl.IsEnabled)
                    volumeControl.IsEnabled = true;

                if (!this._TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled)
                {
                    this._TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled = true;
                }

                if (!string.IsNullOrEmpty(_Audio))
                {
                    AddBGMusicProc(this._Audio);
                }

            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrAddPhotos"] as string);

                _busyIndicator.IsBusy = false;
                Cursor = _OldCursor;

                _DocumentManager.CloseVideo();
                Mode = UIMode.NoneMode;

                ShowDropVideo();

                return;
            }

            _busyIndicator.IsBusy = false;
            Cursor = _OldCursor;

            // Reached only on success. The catch block returns before this cleanup.
            GCCollect();
        }

        /// <summary>
        /// Shows an optional confirm dialog, controlled by the isPromptDelPhoto setting. Cancel
        /// returns false with the busy state cleared. It then needs an open player, because its
        /// Position picks what to delete. On a transition the user is asked whether to remove the
        /// photos on both sides. Otherwise the photo at the current position is removed.
        /// </summary>
        private bool DeletePhoto()
        {
            if (currentApp.settings.isPromptDelPhoto)
            {
                BeginTempPause();

                _busyIndicator.IsBusy = true;

                PromptDelPhotoDialog dlg = new PromptDelPhotoDialog();
                dlg.Owner = this;

                // ShowDialog returns a nullable bool. Closing without a result counts as false and
                // is treated as cancel.
                if (!(bool)dlg.ShowDialog())
                {
                    _busyIndicator.IsBusy = false;
                    EndTempPause();

                    return false;
                }
                _busyIndicator.IsBusy = false;

                EndTempPause();
            }

            Cursor oldCursor = Cursor;
            Cursor = Cursors.Wait;
            _busyIndicator.IsBusy = true;

            IClip curTrans = _DocumentManager.CurProject.EditMovie.GetTransitionAt(_DocumentManager.CurPlayer.Position);
            if (null != curTrans)
            {
                BeginTempPause();
                AlertDialog.ReturnButton result =
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                                                        Application.Current.Resources["DeleteWhichPhotoAsk"] as string,
                                                AlertDialog.AlertButtons.AB_OKCANCEL);
            
                EndTempPause();

                Pause();

                if (AlertDialog.ReturnButton.RB_OK == result)
                {
                    EditVideoImage.Visibility = Visibility.Hidden;

                     // The higher index is removed first. If removal shifts later indices, Index -
                     // 1 still names the photo before the transition.
                     _DocumentManager.CurProject.DeletePhoto(curTrans.Index + 1);
                    _DocumentManager.CurProject.DeletePhoto(curTrans.Index - 1);

                    EditVideoImage.Visibility = Visibility.Visible;
                }
                else
                {
                    Cursor = oldCursor;
                    _busyIndicator.IsBusy = false;
                    return false;
                }
            }
            else
            {
                Pause();

                EditVideoImage.Visibility = Visibility.Hidden;

                 // This branch passes the player position directly, while the transition branch
                 // passes clip indices derived from the transition.
                 _DocumentManager.CurProject.DeletePhoto(_DocumentManager.CurPlayer.Position);

                EditVideoImage.Visibility = Visibility.Visible;
            }

                SetVideoWindowsPosition();

            UpdateTrackMaxMin();
            UpdatePicCount();
            UpdateClipLength();

            SetAudio();

            Cursor = oldCursor;
            _busyIndicator.IsBusy = false;

            return true;
        }

        /// <summary>
        /// With more than one photo, the user picks a slide mode. Cancel restores the drop target
        /// if no video can be controlled. A single photo keeps the previous _SlideMode. The current
        /// video is saved and closed, the photos are capped and the worker starts. True means the
        /// thread started, and AddPhotosInvoke or DispatchNewSildeShowError clears the busy and
        /// loading state later.
        /// </summary>
        private bool NewSlideShow(string[] photos, string audio)
        {
            currentApp.AddLog("MainWindow::NewSlideShow - Busy: " + this.BusyIndicator.IsBusy.ToString());

            _Photos = photos;
            _Audio = audio;

            try
            {
                InitPreviewWndWithForms();

                _busyIndicator.IsBusy = true;
                BeginTempPause();

                if (photos.Length > 1)
                {
                    SlideModeDialog dlg = new SlideModeDialog();
                    dlg.Owner = this;
                    SetDlgPosition(dlg);
                    _CurDialog = dlg;
                    if (dlg.ShowDialog().Value)
                    {
                        _SlideMode = dlg.SlideMode;
                    }
                    else
                    {
                        EndTempPause();
                        if (!VideoCanControl)
                            ShowDropVideo();
                        _busyIndicator.IsBusy = false;

                        return false;
                    }
                }

                HideDropVideo();

                // Saved and then closed before the worker creates a new project in its place.
                SaveVideo();
                CloseVideo();

                if (photos.Length > MAX_PHOTOSINSLIDESHOW)
                {
                    ShowMaxPhotosInSlideshowPrompt();

                    // Keeps only the first MAX_PHOTOSINSLIDESHOW paths.
                    Array.Resize(ref _Photos, MAX_PHOTOSINSLIDESHOW);
                }

                EditVideoImage.Visibility = Visibility.Hidden;
                PreviewVideoImage.Visibility = Visibility.Hidden;

                StartLoadingAVI();

                _SlideShowThread = new System.Threading.Thread(new ThreadStart(AddPhotosProc));

                _SlideShowThread.Start();

                return true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrNewSlideshow"] as string);

                _busyIndicator.IsBusy = false;
                StopLoadingAVI();

                _DocumentManager.CloseVideo();
                UpdateCaption();
                UpdateClipLength();
                UpdateMenuHeader();
                ShowDropVideo();

                return false;
            }
        }

        /// <summary>
        /// Runs on the worker thread. It creates the project from the default size, 4.5 and the
        /// chosen slide mode, and then adds the photos. Success is posted at Normal priority and
        /// errors at Send.
        /// </summary>
        private void AddPhotosProc()
        {
            try
            {
                // Set on the worker thread before the project exists.
                _isFitToScreen = true;

                _DocumentManager.NewSlideshowProject(c_DefaultSlideShowCX, c_DefaultSlideShowCY, 4.5, _SlideMode);
                _DocumentManager.CurProject.AddPhotos(this._Photos, 0);

                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new NoParamDel(AddPhotosInvoke));
            }
            catch (Exception e)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new DispatchNewSlideShowErrorHandler(DispatchNewSildeShowError), e);
            }
        }
        private delegate void DispatchNewSlideShowErrorHandler(Exception e);
        private void DispatchNewSildeShowError(Exception e)
        {
            if (Application.Current.MainWindow == null)
            {
                return;
            }
            ShowErrorMessage(e, Application.Current.Resources["ErrNewSlideshow"] as string);

            _busyIndicator.IsBusy = false;
            StopLoadingAVI();

            _DocumentManager.CloseVideo();
            UpdateCaption();
            UpdateClipLength();
            UpdateMenuHeader();
            ShowDropVideo();
        }

        /// <summary>
        /// The resource text is a format string, and the cap is substituted as its first argument.
        /// </summary>
        private void ShowMaxPhotosInSlideshowPrompt()
        {
            string msg = Application.Current.Resources["MaxPhotosInSlideshow"] as string;
            msg = string.Format(msg, MAX_PHOTOSINSLIDESHOW);
            UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                                                   msg,
                                        AlertDialog.AlertButtons.AB_OK);
        }

        /// <summary>
        /// Adds any music, then lays out the windows, initializes the project and switches to
        /// slideshow mode. Unlike DispatchNewSildeShowError, its catch also resets Mode to
        /// NoneMode.
        /// </summary>
        private void AddPhotosInvoke()
        {
            try
            {
                if (!string.IsNullOrEmpty(_Audio))
                {
                    AddBGMusicProc(this._Audio);
                }

                SetVideoWindowsPosition();

                InitProject();

                Mode = UIMode.SlideshowMode;

                UpdateCaption();
                UpdateClipLength();
                CheckArrangePhotosMenuItem();
                CheckTransitionsMenuItem();
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrNewSlideshow"] as string);

                _busyIndicator.IsBusy = false;
                StopLoadingAVI();

                _DocumentManager.CloseVideo();
                Mode = UIMode.NoneMode;
                UpdateCaption();
                UpdateClipLength();
                UpdateMenuHeader();
                ShowDropVideo();

                return;
            }

            _busyIndicator.IsBusy = false;
            StopLoadingAVI();

            GCCollect();
        }

        #region TempPause feature
        /// <summary>
        /// True only between a BeginTempPause that found a player and the matching EndTempPause.
        /// </summary>
        public bool TempPause
        {
            get { return _TempPause; }
        }

        /// <summary>
        /// Nested calls do nothing, so only the outermost pair pauses and resumes. With no player
        /// the flag stays false, and EndTempPause then does nothing.
        /// </summary>
        public void BeginTempPause()
        {
            if (_TempPause)
            {
                return;
            }
            if (_DocumentManager.CurPlayer != null)
            {
                _DocumentManager.CurPlayer.Pause();
                _TempPause = true;
            }
        }

        public void EndTempPause()
        {
            if (!_TempPause)
            {
                return;
            }

            // Resumes whatever state _PlayState records. This method does not update that field.
            RevertState(_PlayState);

            _TempPause = false;
        }
        #endregion
        /// <summary>
        /// For example, a path starting with a drive letter such as "C:\..." gets a root like "C:\"
        /// and is checked with DriveInfo. A relative path has an empty root and gives false. A path
        /// starting with two backslashes (a UNC share) gives false before any DriveInfo is built.
        /// </summary>
        public static bool IsFixedOrRemovableDrive(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            string root = System.IO.Path.GetPathRoot(path);
            if (String.IsNullOrEmpty(root))
            {
                return false;
            }

            // Compares only the first two characters of the root against the two-backslash prefix.
            if (String.Compare(root, 0, "\\\\", 0, 2) == 0)
            {
                return false;
            }

            System.IO.DriveInfo di = new System.IO.DriveInfo(root);
            if (di.DriveType == System.IO.DriveType.Fixed ||
                di.DriveType == System.IO.DriveType.Removable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Delegate types for marshaling calls onto the dispatcher. In this file, NoParamDel
        /// carries the completion handlers.
        /// </summary>
        private delegate void FileErrorDelegate(string fileName);
        private delegate void JumpToVideoBeginning();
        private delegate void NoParamDel();
        private delegate void OpenMediaDelegate(string filePath);
        private delegate void RebuildGraphDelegate();
        private delegate void SetTrackControlStatusDel(bool isEnalbe);
        private delegate void UpdateVideoPosition(RenvoLix.Utilities.Time Position);
    }
}
