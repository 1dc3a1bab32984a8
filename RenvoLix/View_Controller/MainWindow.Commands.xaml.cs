/*
 * Handles the main window's routed commands: play, pause, stop, rewind, fast forward, frame
 * stepping, clip navigation, volume, fit-to-screen, snapshots, edit-mode switching and a few
 * launcher commands. Each command has a CanExecute handler that decides from the current UIMode
 * and a few state flags whether it is enabled, and an Executed handler that acts on the current
 * player or on the capture window. Most of those checks share VideoCanControl, whose inputs
 * include FadingInCompleted and TrackAnimationCompleted; their setters force WPF to query the
 * commands again. _PlayState is a set of bit flags that the transport handlers combine and clear,
 * and they keep the play, rewind and fast-forward toggle buttons in step with it. A snapshot runs
 * in stages: grab a frame, play a shutter animation and sound, then ask for a JPEG file name and
 * save the frame.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Xps.Packaging;
using System.IO;
using System.IO.Packaging;
using System.Media;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using System.Windows.Threading;
using RenvoLix.CommonControls;
using RenvoLix.Model;
using VideoCoreAdapter = RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using TorneRo.CommonControls;

namespace RenvoLix.View_Controller
{
    public partial class MainWindow : System.Windows.Window
    {
        #region MemberFunctions

        /// <summary>
        /// Sets the live player's volume and saves the setting on every change of the slider. The
        /// player gets a truncated int (37.8 becomes 37), while the setting keeps the unrounded
        /// double. When no player is open only the setting is updated.
        /// </summary>
        private void volumeControl_VolumeChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::volumeControl_VolumeChanged");
            }

            if (_DocumentManager.CurPlayer != null)
                _DocumentManager.CurPlayer.Volume = (int)e.NewValue;

            if (this.currentApp != null)
            {
                this.currentApp.settings.playerVolume = (double)e.NewValue;
                this.currentApp.settings.SaveSettings();
            }
        }

        #region BackBinding

        private void backBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Back is enabled whenever the video can be controlled. In slideshow mode it is also
            // enabled once the fade-in has finished and no slideshow worker thread is alive, even
            // when VideoCanControl is false (for example, a slideshow with zero photos).
            e.CanExecute = VideoCanControl || ((UIMode.SlideshowMode == Mode) && FadingInCompleted && (_SlideShowThread == null || !_SlideShowThread.IsAlive));
            e.Handled = true;
        }

        private void backBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::backBinding_Executed");
            }

            // Which way "back" goes depends on the mode: capture modes return to the home screen,
            // video edit or preview closes the video view, and slideshow cancels the slideshow.
            // Any other mode does nothing.
            if (UIMode.DVCaptureMode == Mode || UIMode.WebCamCaptureMode == Mode)
            {
                captureVideoWindow.BackHomeScreen();
            }
            else if (UIMode.VideoEditMode == Mode || UIMode.VideoPreviewMode == Mode)
            {
                this.CloseVideoView();
            }
            else if (UIMode.SlideshowMode == Mode)
            {
                this.CancelSlideshowView();
            }
        }
        #endregion

        #region ShowInfoBinding

        private void showInfoBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled on the welcome screen and in both capture modes, because those modes have
            // no video whose information could be shown.
            e.CanExecute = UIMode.WelcomeMode != Mode
                            && UIMode.WebCamCaptureMode != Mode
                            && UIMode.DVCaptureMode != Mode
                            && VideoCanControl;
            e.Handled = true;
        }

        private void showInfoBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::showInfoBinding_Executed");
            }

            // Playback is paused for the length of the modal info dialog, and the busy indicator
            // stays on until the dialog returns. EndTempPause must pair with BeginTempPause so
            // playback can resume afterwards.
            BeginTempPause();
            BusyIndicator.IsBusy = true;
            this.ShowInfoDialog();
            BusyIndicator.IsBusy = false;
            EndTempPause();
        }
        #endregion

        #region NavigateForwardBinding

        private void navigateForwardBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Any exception while reading the project, player or clip list (for example, no
            // project loaded) simply disables the command instead of breaking command requery.
            try
            {
                // Forward is only allowed in a slideshow with more than one photo, while no
                // slideshow thread is running, and when the clip under the playhead is not the
                // last one. With 3 clips, index 2 fails the check, because 2 < 3 - 1 is false.
                e.CanExecute = UIMode.SlideshowMode == Mode
                                && (_SlideShowThread == null || !_SlideShowThread.IsAlive)
                                && null != _DocumentManager.CurPlayer
                                && _DocumentManager.CurProject.Photos > 1
                                && _DocumentManager.CurProject.EditMovie.GetClipAt(_DocumentManager.CurPlayer.Position).Index < (_DocumentManager.CurProject.EditMovie.GetClipCount() - 1);
            }
            catch (Exception)
            {
                e.CanExecute = false;
            }
        }
        #endregion
        private void navigateForwardBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Pauses first, so the play buttons and _PlayState show paused before the player jumps
            // to the next clip.
            Pause();
            _DocumentManager.CurPlayer.Seek(VideoCoreAdapter.PLAYER_SEEK.PLAYER_SEEK_NEXT_CLIP, null);
        }

        private void navigateBackwardBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Mirrors the forward check, except that the clip under the playhead must not be
                // the first one (index 0).
                e.CanExecute = UIMode.SlideshowMode == Mode
                                && (_SlideShowThread == null || !_SlideShowThread.IsAlive)
                                && null != _DocumentManager.CurPlayer
                                && _DocumentManager.CurProject.Photos > 1
                                && _DocumentManager.CurProject.EditMovie.GetClipAt(_DocumentManager.CurPlayer.Position).Index > 0;
            }
            catch (Exception)
            {
                e.CanExecute = false;
            }
        }

        private void navigateBackwardBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Pauses and then seeks to the previous clip, keeping the buttons and _PlayState in
            // step with the player.
            Pause();
            _DocumentManager.CurPlayer.Seek(VideoCoreAdapter.PLAYER_SEEK.PLAYER_SEEK_PREV_CLIP, null);
        }

        #region FitToScreenBinding

        private void fitToScreenBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same enabling rule as show-info: no welcome or capture mode, and the video must be
            // controllable.
            e.CanExecute = UIMode.WelcomeMode != Mode
                            && UIMode.WebCamCaptureMode != Mode
                            && UIMode.DVCaptureMode != Mode
                            && VideoCanControl;
            e.Handled = true;
        }

        private void fitToScreenBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::fillScreenBinding_Executed");
            }
            // Flips the fit-to-screen flag and saves it straight away, so the next launch starts
            // in the same mode. The tooltip is then updated and the video windows are
            // repositioned, all inside a temporary pause.
            BeginTempPause();
            _isFitToScreen = !_isFitToScreen;
            this.currentApp.settings.isFitToScreen = _isFitToScreen;
            this.currentApp.settings.SaveSettings();

            UpdateFitToScreenTip();

            this.SetVideoWindowsPosition();
            EndTempPause();
        }

        private void UpdateFitToScreenTip()
        {
            // The tooltip describes what the next click will do: when the video is already fitted
            // it offers to unfit, and otherwise it offers to fit.
            if (this._isFitToScreen == true)
            {
                this.fitToScreenButtonTip.Content = App.Current.Resources["UnfitToScreenTip"] as string;
            }
            else
            {
                this.fitToScreenButtonTip.Content = App.Current.Resources["FitToScreenTip"] as string;
            }

        }
        #endregion

        #region CaptureBinding

        private void captureBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Snapshots need a controllable video outside the welcome and capture modes, since the
            // frame is taken from the current player.
            e.CanExecute = UIMode.WelcomeMode != Mode
                            && UIMode.WebCamCaptureMode != Mode
                            && UIMode.DVCaptureMode != Mode
                            && VideoCanControl;
            e.Handled = true;
        }

        private void captureBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::captureBinding_Executed");
            }

            // Pauses before grabbing the frame. The matching EndTempPause is in the
            // animation-completed handler, after the file has been saved. A null frame (an error
            // already reported by SnapShot) stops here without starting the animation.
            BeginTempPause();
            _BitmapSource = this.SnapShot();

            if (null != _BitmapSource)
            {
                _NewBrush = new System.Windows.Media.ImageBrush(_BitmapSource);
                this.StartSnapTimeline();
            }
        }

        private void StartSnapTimeline()
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::StartSnapTimeline");
            }
            // Keeps the current fill so the completed handler can put it back, then shows the
            // captured frame in ImageRectangle with the two shutter rectangles on top. The live
            // video images are hidden while this runs.
            _OldBrush = ImageRectangle.Fill;
            ImageRectangle.Fill = this._NewBrush;

            PreviewVideoImage.Visibility = Visibility.Hidden;
            EditVideoImage.Visibility = Visibility.Hidden;
            ImageRectangle_Up.Visibility = Visibility.Visible;
            ImageRectangle_Down.Visibility = Visibility.Visible;
            ImageRectangle.Visibility = Visibility.Visible;

            _Animation = new DoubleAnimation();
            // Each shutter bar grows from the gap between grid and image up to half the grid
            // height and shrinks back. With a 400 px grid and a 300 px image it goes from 50 to
            // 200, 150 ms each way. FillBehavior.Stop then drops the animated height back to the
            // base value.
            _Animation.From = (this.VideoGrid.ActualHeight - this.ImageRectangle.ActualHeight) / 2;
            _Animation.To = this.VideoGrid.ActualHeight / 2;
            _Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 150));
            _Animation.AutoReverse = true;
            _Animation.FillBehavior = FillBehavior.Stop;

            // The clock is built from the same animation, and its Completed event is wired to
            // SnapShot_AnimationClock_Completed, which does the cleanup and the save.
            _AnimationClock = _Animation.CreateClock();
            _AnimationClock.Completed += new EventHandler(SnapShot_AnimationClock_Completed);
            try
            {
                ImageRectangle_Up.BeginAnimation(System.Windows.Shapes.Rectangle.HeightProperty, _Animation);
                ImageRectangle_Down.BeginAnimation(System.Windows.Shapes.Rectangle.HeightProperty, _Animation);
                // The shutter sound is extracted to the temp folder when needed. Any failure in
                // the animation start or the sound is swallowed, so the snapshot still goes ahead
                // without it.
                SoundPlayer player = new System.Media.SoundPlayer(RestoreCameraFile());
                player.Play();
            }
            catch (Exception)
            {
                //ignore error,, just don't play
            }
        }

        private string RestoreCameraFile()
        {
            string fileName = null;
            try
            {
                // The sound file lives under the app's TempPath property. It is copied out of the
                // embedded resources only when it isn't already there, so later snapshots reuse
                // the file. Any exception makes the method return null.
                fileName = App.Current.Properties["TempPath"] as string;

                fileName = System.IO.Path.Combine(fileName, "camera.wav");

                if (!System.IO.File.Exists(fileName))
                {
                    RestoreFileFromRes(fileName, "assets/camera1.wav");
                }
            }
            catch (Exception)
            {
                fileName = null;
            }

            return fileName;
        }

        private void SnapShot_AnimationClock_Completed(object sender, EventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::SnapShot_AnimationClock_Completed");
            }

            // Hides the shutter overlay, puts back the brush saved in StartSnapTimeline and drops
            // the captured brush. Then the user is asked to save the frame, the video windows are
            // shown again, and the pause begun by the capture command ends.
            ImageRectangle_Up.Visibility = Visibility.Hidden;
            ImageRectangle_Down.Visibility = Visibility.Hidden;
            ImageRectangle.Visibility = Visibility.Hidden;
            ImageRectangle.Fill = _OldBrush;
            _NewBrush = null;

            this.SaveSnapShot(_BitmapSource);
            this.ShowVideoWindow();
            EndTempPause();
        }

        public System.Windows.Media.Imaging.BitmapSource SnapShot()
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::SnapShot");
            }

            System.Windows.Media.Imaging.BitmapSource screenShot = null;
            try
            {
                // The thumbnail is taken at the player's current position, at the size of the
                // video window on screen, so the saved image matches what the user sees rather
                // than the source resolution.
                System.Windows.Size size = new System.Windows.Size();
                size = GetVideoWindowSize();

                screenShot = _DocumentManager.CurPlayer.Thumbnail(_DocumentManager.CurPlayer.Position, (int)size.Width, (int)size.Height);
            }
            catch (Exception excObj)
            {
                // A missing player or a failed thumbnail is reported to the user. Returning null
                // tells the caller to skip the animation and the save.
                this.ShowErrorMessage(excObj, App.Current.Resources["ErrCreateJPEG"] as string);
                return null;
            }

            return screenShot;
        }

        private void SaveSnapShot(System.Windows.Media.Imaging.BitmapSource image)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::SaveSnapShot");
            }

            try
            {
                Microsoft.Win32.SaveFileDialog sDialog = new Microsoft.Win32.SaveFileDialog();

                // The dialog opens in the folder last used for pictures and offers only .JPG
                // files, with "jpg" as the default extension. The busy indicator covers the window
                // while the dialog is open.
                sDialog.InitialDirectory = currentApp.settings.picturePath;
                sDialog.Filter = string.Format("JPEG Files({0})|{0}", "*.JPG");
                sDialog.Title = App.Current.Resources["SaveFileTitle"] as string;
                sDialog.DefaultExt = "jpg";
                _busyIndicator.IsBusy = true;

                // A cancelled dialog returns without writing anything and leaves the saved picture
                // folder unchanged.
                if (!sDialog.ShowDialog(App.Current.MainWindow).Value)
                {
                    _busyIndicator.IsBusy = false;
                    return;
                }
                _busyIndicator.IsBusy = false;

                // Remembers the chosen folder for the next snapshot before the file is written, so
                // the folder is kept even if encoding fails.
                currentApp.settings.picturePath = System.IO.Path.GetDirectoryName(sDialog.FileName);
                currentApp.settings.SaveSettings();

                // FileMode.Create overwrites an existing file of that name. The image is written
                // as a single JPEG frame at quality 80, with no flip or rotation.
                using (FileStream outStream = new FileStream(sDialog.FileName, FileMode.Create))
                {
                    JpegBitmapEncoder jpegEncoder = new JpegBitmapEncoder();
                    jpegEncoder.FlipHorizontal = false;
                    jpegEncoder.FlipVertical = false;
                    jpegEncoder.QualityLevel = 80;
                    jpegEncoder.Rotation = Rotation.Rotate0;
                    jpegEncoder.Frames.Add(BitmapFrame.Create(image));
                    jpegEncoder.Save(outStream);
                    outStream.Flush();
                    outStream.Close();
                }
            }
            catch (System.Exception excObj)
            {
                // Errors from the dialog, file creation or encoding are shown to the user with the
                // same JPEG error text as a failed capture.
                this.ShowErrorMessage(excObj, App.Current.Resources["ErrCreateJPEG"] as string);
            }
        }
        #endregion

        #region GotoValletraBinding

        private void visitWebSiteBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void visitWebSiteBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // UseShellExecute hands the URL to the shell, so it opens in the user's default
            // browser rather than being started as an executable.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(this.valletraLogoURL) { UseShellExecute = true });
        }

        private void tudoulogo_Clicked(object sender, RoutedEventArgs e)
        {
            // The address comes from the application resources, so it can be changed there without
            // touching code.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(App.Current.Resources["AllanorLoginURL"] as string) { UseShellExecute = true });
        }
        #endregion

        #region playEditModeCmdBinding

        private void playEditModeCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // All three edit-mode commands share the VideoCanControl check, so they are disabled
            // during animations and while slideshow or file-open threads run.
            e.CanExecute = VideoCanControl;
        }

        private void playEditModeCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::playEditModeCmdBinding_Executed");
            }

            // Flips the play/edit switcher. The mode change itself follows from the switcher's own
            // checked-state handling.
            this.PESwitcher.IsChecked = !this.PESwitcher.IsChecked;
        }
        #endregion

        #region enterEditModeCmdBinding

        private void enterEditModeCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = VideoCanControl;
        }

        private void enterEditModeCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::enterEditModeCmdBinding_Executed");
            }

            // Entering edit mode means unchecking the switcher. It is left alone when it is
            // already unchecked.
            if (this.PESwitcher.IsChecked == true)
            {
                this.PESwitcher.IsChecked = false;
            }
        }
        #endregion

        #region exitEditModeCmdBinding

        private void exitEditModeCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = VideoCanControl;
        }

        private void exitEditModeCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::exitEditModeCmdBinding_Executed");
            }

            // Leaving edit mode means checking the switcher. It is left alone when it is already
            // checked.
            if (this.PESwitcher.IsChecked == false)
            {
                this.PESwitcher.IsChecked = true;
            }
        }
        #endregion

        #region newCmdBinding
        private void newCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute still reports true in slideshow mode, but the Executed handler returns
            // early there, so the command does nothing in a slideshow.
            e.CanExecute = VideoCanControl
                            && UIMode.DVCaptureMode != Mode
                            && UIMode.WebCamCaptureMode != Mode;
            e.Handled = true;
        }




        private void newCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::newCmdBinding_Executed");
            }

            // Slideshow mode ignores "new". In every other mode this runs the same handler as the
            // New menu item.
            if (UIMode.SlideshowMode == Mode)
            {
                return;
            }
            else
                OnNewMenuItem_Click(sender, e);
        }
        #endregion

        #region importMediaBinding

        private void importMediaBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Import is gated by the home-state window's controller flag rather than by
            // VideoCanControl, so it can also run from the welcome screen.
            e.CanExecute = (UIMode.DVCaptureMode != Mode) && (UIMode.WebCamCaptureMode != Mode) && homeStateWindow.IsControllerEnabled;
        }

        private void importMediaBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::importMediaBinding_Executed");
            }

            if (UIMode.SlideshowMode == Mode)
            {
                return;
            }
            else
            {
                // Clears autoPlayVideo before opening, so an imported video is opened without
                // starting playback.
                this.autoPlayVideo = false;
                this.OpenNewVideo();
            }
        }
        #endregion

        #region helpCmdBinding

        private void helpCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::helpCmdBinding_Executed");
            }

            // The help page address is built by the utility's redirect composer from the given
            // code and opened in the default browser.
            String helpURL = UtilityFunctions.ComposeRedirectURL("0118");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(helpURL) { UseShellExecute = true });
        }
        #endregion

        #region TrackControlAnimation

        private bool VideoCanControl
        {
            get
            {
                // The central gate for playback commands. It requires an active mode (not None,
                // OpenFile or Welcome), a finished fade-in and track animation, no live slideshow
                // or file-open thread, and at least one photo when in slideshow mode.
                return ((UIMode.NoneMode != Mode) && (UIMode.OpenFileMode != Mode) && (UIMode.WelcomeMode != Mode)
                        && FadingInCompleted && TrackAnimationCompleted
                        && (_SlideShowThread == null || !_SlideShowThread.IsAlive)
                        && (_OpenVideoThread == null || !_OpenVideoThread.IsAlive)
                        && (UIMode.SlideshowMode != Mode || _DocumentManager.CurProject.Photos > 0));
            }
        }

        private bool FadingInCompleted
        {
            get
            {
                return _FadingInCompleted;
            }
            set
            {
                // WPF only re-runs CanExecute after input or an explicit request. The requery call
                // makes buttons enable or disable as soon as the fade-in finishes, instead of at
                // the next mouse or key event.
                _FadingInCompleted = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private bool TrackAnimationCompleted
        {
            get
            {
                return _TrackAnimationCompleted;
            }
            set
            {
                // Same requery as FadingInCompleted, so controls come back as soon as the track
                // animation ends.
                _TrackAnimationCompleted = value;
                CommandManager.InvalidateRequerySuggested();
            }
        }
        #endregion TrackControlAnimation

        #region StepRewindCmdBinding

        private void stepRewindCmdBinding_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Frame stepping needs a controllable video and is unavailable in both capture modes,
            // because it seeks the document player.
            e.CanExecute = VideoCanControl
                                    && UIMode.DVCaptureMode != Mode
                                    && UIMode.WebCamCaptureMode != Mode;
            e.Handled = true;
        }

        private void stepRewindCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::stepRewindCmdBinding_Executed");
            }

            // Ends any play, fast-forward or rewind shown on the buttons and forces _PlayState to
            // Pause before stepping, so the player stays on the new frame.
            if (0 != (this._PlayState & PlayState.Play))
                this.playButton.IsChecked = false;
            if (0 != (this._PlayState & PlayState.FastForward))
                this.ffButton.IsChecked = false;
            else if (0 != (this._PlayState & PlayState.Rewind))
            {
                this.rwButton.IsChecked = false;
            }
            this._PlayState = PlayState.Pause;


            // A time of one frame, created from the current project, is the step size.
            // PLAYER_SEEK_PREV moves back by that amount from the current position.
            Time time = _DocumentManager.CurProject.CreateTime();
            time.FrameNumber = 1;
            _DocumentManager.CurPlayer.Seek(VideoCoreAdapter.PLAYER_SEEK.PLAYER_SEEK_PREV, time);
        }
        #endregion

        #region StepForwardCmdBinding

        private void stepForwardCmdBinding_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same enabling rule as stepping backward.
            e.CanExecute = VideoCanControl
                                    && UIMode.DVCaptureMode != Mode
                                    && UIMode.WebCamCaptureMode != Mode;
            e.Handled = true;
        }

        private void stepForwardCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::stepForwardCmdBinding_Executed");
            }

            // Unchecks whichever transport buttons match the current flags, then sets the state to
            // plain Pause.
            if (0 != (this._PlayState & PlayState.Play))
                this.playButton.IsChecked = false;
            if (0 != (this._PlayState & PlayState.FastForward))
                this.ffButton.IsChecked = false;
            else if (0 != (this._PlayState & PlayState.Rewind))
            {
                this.rwButton.IsChecked = false;
            }
            this._PlayState = PlayState.Pause;

            // Steps one frame forward relative to the current position, using a time object from
            // the project.
            RenvoLix.Utilities.Time time = _DocumentManager.CurProject.CreateTime();
            time.FrameNumber = 1;
            _DocumentManager.CurPlayer.Seek(VideoCoreAdapter.PLAYER_SEEK.PALYER_SEEK_NEXT, time);
        }
        #endregion


        #region RewindCmdBinding

        private void rewindCmdBinding_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Outside the capture modes it needs VideoCanControl. In DV capture it also needs
            // IsDVControlEnabled, so the deck can be driven only while DV control is on. Webcam
            // capture never allows it.
            e.CanExecute = (!((UIMode.DVCaptureMode == Mode)
                                    || (UIMode.WebCamCaptureMode == Mode)
                                    || !VideoCanControl))
                           || (UIMode.DVCaptureMode == Mode
                                    && VideoCanControl
                                    && IsDVControlEnabled);
            e.Handled = true;
        }

        private void rewindCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::rewindCmdBinding_Executed");
            }

            // In DV capture, rewind drives the deck through the capture window and replaces the
            // whole state with Rewind, and the buttons are set to match.
            if (UIMode.DVCaptureMode == Mode)
            {
                this.captureVideoWindow.FRewind();
                this.rwButton.IsChecked = new Nullable<bool>(true);
                this.ffButton.IsChecked = new Nullable<bool>(false);
                this.playButton.IsChecked = new Nullable<bool>(false);
                this._PlayState = PlayState.Rewind;
            }
            else
            {
                // Rewind and fast forward exclude each other, so an active fast forward is cleared
                // from the button and the flags first.
                if (0 != (this._PlayState & PlayState.FastForward))
                {
                    this.ffButton.IsChecked = new Nullable<bool>(false);
                    this._PlayState &= ~PlayState.FastForward;
                }

                // Pressing rewind while rewinding turns it off. The player goes back to play or
                // pause according to the flag still set alongside Rewind. From Play|Rewind this
                // calls Play() and leaves state Play.
                if (0 != (this._PlayState & PlayState.Rewind))
                {
                    if (0 != (this._PlayState & PlayState.Play))
                        _DocumentManager.CurPlayer.Play();
                    else if (0 != (this._PlayState & PlayState.Pause))
                        _DocumentManager.CurPlayer.Pause();
                    this.rwButton.IsChecked = new Nullable<bool>(false);
                    this._PlayState &= ~PlayState.Rewind;
                }
                else
                {
                    // Starting rewind adds the flag without clearing Play or Pause. The earlier
                    // state is kept underneath so the next press can restore it: Pause becomes
                    // Pause|Rewind.
                    _DocumentManager.CurPlayer.Rewind();
                    this.rwButton.IsChecked = new Nullable<bool>(true);
                    this._PlayState |= PlayState.Rewind;
                }
            }

            return;
        }
#endregion

        #region FastForwardCmdBinding

        private void fastForwardCmdBinding_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same enabling rule as rewind: VideoCanControl outside capture, or DV capture with DV
            // control enabled.
            e.CanExecute = (!((UIMode.DVCaptureMode == Mode)
                                    || (UIMode.WebCamCaptureMode == Mode)
                                    || !VideoCanControl))
                            || (UIMode.DVCaptureMode == Mode
                                    && VideoCanControl
                                    && IsDVControlEnabled);
            e.Handled = true;
        }

        private void fastForwardCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::fastForwardCmdBinding_Executed");
            }

            // In DV capture, fast forward is sent to the deck and the state becomes exactly
            // FastForward. The other transport buttons are unchecked.
            if (UIMode.DVCaptureMode == Mode)
            {
                this.captureVideoWindow.FForward();
                this.ffButton.IsChecked = new Nullable<bool>(true);
                this.playButton.IsChecked = new Nullable<bool>(false);
                this.rwButton.IsChecked = new Nullable<bool>(false);
                this._PlayState = PlayState.FastForward;
            }
            else
            {
                // Clears any active rewind first, since only one fast motion can be active at a
                // time.
                if (0 != (this._PlayState & PlayState.Rewind))
                {
                    this.rwButton.IsChecked = new Nullable<bool>(false);
                    this._PlayState &= ~PlayState.Rewind;
                }

                // A second press turns fast forward off and puts the player back into the play or
                // pause state kept beside the flag. With state Pause|FastForward it calls Pause()
                // and ends in Pause.
                if (0 != (this._PlayState & PlayState.FastForward))
                {
                    if (0 != (this._PlayState & PlayState.Play))
                        _DocumentManager.CurPlayer.Play();
                    else if (0 != (this._PlayState & PlayState.Pause))
                        _DocumentManager.CurPlayer.Pause();
                    this.ffButton.IsChecked = new Nullable<bool>(false);
                    this._PlayState &= ~PlayState.FastForward;
                }
                else
                {
                    // Starts fast forward on the player and ORs the flag into the existing state,
                    // so the underlying Play or Pause survives for the toggle-off case.
                    _DocumentManager.CurPlayer.FastForward();
                    this.ffButton.IsChecked = new Nullable<bool>(true);
                    this._PlayState |= PlayState.FastForward;
                }
            }

            return;
        }
#endregion

        private void SetAudio()
        {
            // When muted the player gets MINVOLUME. Otherwise it gets the slider value truncated
            // to an int.
            if (this.volumeControl.IsMute)
            {
                _DocumentManager.CurPlayer.Volume = MINVOLUME;
            }
            else
            {
                _DocumentManager.CurPlayer.Volume = (int)this.volumeControl.Volume;
            }
        }
        #region DecVolumeCmdBinding

        private void decVolumeCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Volume commands need a controllable video and are disabled in both capture modes,
            // where no document player is in use.
            e.CanExecute = VideoCanControl && UIMode.DVCaptureMode != Mode && UIMode.WebCamCaptureMode != Mode;
            e.Handled = true;
        }

        private void decVolumeCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::decVolumeCmdBinding_Executed");
            }

            // Only the volume control is changed here. Its VolumeChanged event then updates the
            // player and the saved setting.
            this.volumeControl.DecreaseVolume();
        }
#endregion

        #region IncVolumeCmdBinding

        private void incVolumeCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same enabling rule as decreasing the volume.
            e.CanExecute = VideoCanControl && UIMode.DVCaptureMode != Mode && UIMode.WebCamCaptureMode != Mode;
            e.Handled = true;
        }

        private void incVolumeCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::incVolumeCmdBinding_Executed");
            }

            // Goes through the volume control, like the decrease command, so the player and the
            // settings are updated through the VolumeChanged handler.
            this.volumeControl.IncreaseVolume();
        }
        #endregion

        #region StopCmdBinding

        private void stopCmdBinding_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike rewind and fast forward, the DV capture case here checks only
            // IsDVControlEnabled and not VideoCanControl.
            e.CanExecute = !((UIMode.DVCaptureMode == Mode)
                                    || (UIMode.WebCamCaptureMode == Mode)
                                    || !VideoCanControl)
                            || (UIMode.DVCaptureMode == Mode && IsDVControlEnabled);
            e.Handled = true;
        }

        private void stopCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::stopCmdBinding_Executed");
            }

            // DV capture stops the deck. Other modes call the player's Stop directly, so
            // _PlayState and the buttons are not reset by this handler.
            if (UIMode.DVCaptureMode == Mode)
            {
                this.captureVideoWindow.Stop();
            }
            else
                _DocumentManager.CurPlayer.Stop();

        }
        #endregion

        #region muteVolumeCmdBinding

        private void muteVolumeCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same enabling rule as the other volume commands.
            e.CanExecute = VideoCanControl && UIMode.DVCaptureMode != Mode && UIMode.WebCamCaptureMode != Mode;
            e.Handled = true;
        }

        private void muteVolumeCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::muteVolumeCmdBinding_Executed");
            }

            // Mute goes through the volume control, whose mute state SetAudio later reads.
            this.volumeControl.Mute();
        }
        #endregion
        #region PlayPauseCmdBinding

        private void playpauseCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same shape as the stop rule: VideoCanControl outside the capture modes, or DV
            // capture with DV control enabled.
            e.CanExecute = (!((UIMode.DVCaptureMode == Mode)
                                    || (UIMode.WebCamCaptureMode == Mode)
                                    || !VideoCanControl))
                            || (UIMode.DVCaptureMode == Mode && IsDVControlEnabled);
            e.Handled = true;
        }

        private void playpauseCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::playpauseCmdBinding_Executed");
            }

            // Any fast motion is cancelled on the buttons before deciding between play and pause.
            if (this.ffButton.IsChecked.Value)
            {
                this.ffButton.IsChecked = false;
            }
            if (this.rwButton.IsChecked.Value)
            {
                this.rwButton.IsChecked = false;
            }

            // A set Play flag means pause next, including Play|Rewind. DV capture pauses the deck
            // and resets the buttons by hand, while other modes use Pause().
            if (0 != (this._PlayState & PlayState.Play))
            {
                if (UIMode.DVCaptureMode == Mode)
                {
                    this.captureVideoWindow.Pause();
                    this.playButton.IsChecked = new Nullable<bool>(false);
                    this.ffButton.IsChecked = new Nullable<bool>(false);
                    this.rwButton.IsChecked = new Nullable<bool>(false);
                    this._PlayState = PlayState.Pause;
                }
                else
                    Pause();
            }
            else if (0 != (this._PlayState & PlayState.Pause))
            {
                if (UIMode.DVCaptureMode == Mode)
                {
                    this.captureVideoWindow.Play();
                    this.playButton.IsChecked = new Nullable<bool>(true);
                    this.ffButton.IsChecked = new Nullable<bool>(false);
                    this.rwButton.IsChecked = new Nullable<bool>(false);
                    this._PlayState = PlayState.Play;
                }
                else
                    Play();
            }
            else
            {
                // With neither flag set, such as state None after Stop(), only DV capture starts
                // playing. Other modes leave playback as it is.
                if (UIMode.DVCaptureMode == Mode)
                {
                    this.captureVideoWindow.Play();
                    this.playButton.IsChecked = new Nullable<bool>(true);
                    this.ffButton.IsChecked = new Nullable<bool>(false);
                    this.rwButton.IsChecked = new Nullable<bool>(false);
                    this._PlayState = PlayState.Play;
                }
            }
        }

        private void Play()
        {
            // Starts the player and replaces the whole state with Play, which drops any
            // fast-motion flags, then sets the buttons to match.
            _DocumentManager.CurPlayer.Play();
            this._PlayState = PlayState.Play;
            this.playButton.IsChecked = new Nullable<bool>(true);
            this.ffButton.IsChecked = new Nullable<bool>(false);
            this.rwButton.IsChecked = new Nullable<bool>(false);
        }

        private void Pause()
        {
            // Returns quietly when no player is open, because the navigation commands call this
            // before seeking.
            if (null == _DocumentManager.CurPlayer)
                return;
            // Pauses the player, sets the state to exactly Pause and unchecks all three transport
            // buttons.
            _DocumentManager.CurPlayer.Pause();
            this._PlayState = PlayState.Pause;
            this.playButton.IsChecked = new Nullable<bool>(false);
            this.ffButton.IsChecked = new Nullable<bool>(false);
            this.rwButton.IsChecked = new Nullable<bool>(false);
        }

        private void Stop()
        {
            if (_DocumentManager.CurPlayer == null)
                return;
            // Stops the player, clears the state to None, resets the buttons and moves the track
            // control back to its start.
            _DocumentManager.CurPlayer.Stop();
            this._PlayState = PlayState.None;
            this.playButton.IsChecked = new Nullable<bool>(false);
            this.ffButton.IsChecked = new Nullable<bool>(false);
            this.rwButton.IsChecked = new Nullable<bool>(false);

            _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.JumpToBegin();
        }
        #endregion

        #region DelScreenCmdBinding

        private void delCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled in video edit mode, or in a slideshow that has photos and no running
            // slideshow thread. The Executed handler only acts in slideshow mode.
            e.CanExecute = (UIMode.VideoEditMode == Mode)
                          || ((UIMode.SlideshowMode == Mode) && _DocumentManager.CurProject.Photos > 0 && (_SlideShowThread == null || !_SlideShowThread.IsAlive));
        }

        private void delCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::delScreenCmdBinding_Executed");
            }

            // Only slideshow mode deletes here, removing the current photo. In video edit mode the
            // command is enabled but does nothing in this handler.
            if (UIMode.SlideshowMode == Mode)
            {
                this.DeletePhoto();
            }

        }
        #endregion

        #region AddScreenCmdBinding

        private void addScreenCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Cutting is only offered in video edit mode and similar editable modes: slideshow,
            // preview and both capture modes are excluded.
            e.CanExecute = VideoCanControl
                            && UIMode.SlideshowMode != Mode
                            && UIMode.VideoPreviewMode != Mode
                            && UIMode.DVCaptureMode != Mode
                            && UIMode.WebCamCaptureMode != Mode;
        }

        private void addScreenCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.currentApp != null)
            {
                this.currentApp.AddLog("MainWindow::addScreenCmdBinding_Executed");
            }

            // The same command starts a cut and ends it. The track control's IsCutting flag
            // decides which, so two presses mark a cut's start and end.
            EditTrackControl trackControl = this._TrackControlSwitchManager.TrackControlSwitcher.TrackControl as EditTrackControl;
            if (trackControl.IsCutting)
            {
                trackControl.EndCutting();
            }
            else
            {
                trackControl.StartCutting();
            }
        }

        #endregion

        #region RedoCmdBinding

        private void redoCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts disabled, so every mode other than video edit and slideshow reports no redo.
            e.CanExecute = false;
            if (UIMode.VideoEditMode == Mode)
            {
                // In video edit mode redo comes from the edit track control, and the command stays
                // disabled when the current track control is not an EditTrackControl.
                EditTrackControl trackControl = this._TrackControlSwitchManager.TrackControlSwitcher.TrackControl as EditTrackControl;
                if (null != trackControl)
                {
                    e.CanExecute = trackControl.CanRedo;
                }
            }
            else if(UIMode.SlideshowMode == Mode)
            {
                // In a slideshow, redo follows the project's own history and is blocked while the
                // slideshow thread is running.
                e.CanExecute = _DocumentManager.CurProject.CanRedo && (_SlideShowThread == null || !_SlideShowThread.IsAlive);
            }
        }

        #endregion
        #endregion
    }
}
