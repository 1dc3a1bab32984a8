/*
 * Handles the main window's user events and keeps the window's shared state in step with them: the
 * current `Mode`, the `_PlayState` flags, the `_DocumentManager` project and player, and the busy
 * indicator. Undo, redo and share commands either go to the edit track control or act on the
 * current project, then refresh the views that depend on it. Home-screen picks and capture-window
 * events switch the window between the welcome, capture and edit screens. The three drag handlers
 * share one `_MediaFilesAnalyser`: PreviewDragEnter builds it, and PreviewDragOver and PreviewDrop
 * read the mode it found. The remaining handlers cover title-bar chrome, frame-step key
 * highlights, playback-track callbacks and the project-switch menu.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using RenvoLix.CommonControls;
using RenvoLix.Model;
using RenvoLix.Utilities;


namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Event handlers
        #region redoCmdBinding
        //----------------key event---------------//

        private void redoCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::redoCmdBinding_Executed");
            // In video edit mode, redo is re-raised with the `EditTrackControl` as command target,
            // so that control's own binding does the work. In slideshow mode, the project's redo
            // runs here.
            if (Mode == UIMode.VideoEditMode)
            {
                EditTrackControl editTrackControl = this._TrackControlSwitchManager.TrackControlSwitcher.TrackControl as EditTrackControl;
                ApplicationCommands.Redo.Execute(null, editTrackControl);
            }
            else if (Mode == UIMode.SlideshowMode)
            {
                // Playback is paused and the video image hidden while the project changes. The
                // image is shown again only after its position has been recalculated for the new
                // project state.
                Pause();
                EditVideoImage.Visibility = System.Windows.Visibility.Hidden;

                _DocumentManager.CurProject.RedoLast();

                SetVideoWindowsPosition();

                EditVideoImage.Visibility = System.Windows.Visibility.Visible;

                // Track range, picture count, clip length, menu checks and audio are all derived
                // from the project, so each is refreshed after the redo changes it.
                UpdateTrackMaxMin();
                UpdatePicCount();
                UpdateClipLength();
                CheckArrangePhotosMenuItem();
                CheckTransitionsMenuItem();

                SetAudio();

                // The track control is enabled only while the project holds at least one photo.
                // For example, redoing the removal of the last photo leaves `Photos == 0` and
                // disables it. `IsEnabled` is written only when it differs from the wanted state.
                if (_DocumentManager.CurProject.Photos == 0 && _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled)
                    _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled = false;
                else if (_DocumentManager.CurProject.Photos > 0 && !_TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled)
                    _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled = true;
            }
        }

        #endregion

        #region undoCmdBinding

        /// <summary>
        /// Undo is disabled unless a mode-specific rule allows it. Video edit mode defers to the
        /// `EditTrackControl`'s `CanUndo`. Slideshow mode needs project undo history and no running
        /// slideshow thread. Every other mode leaves it false.
        /// </summary>
        private void undoCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            if (Mode == UIMode.VideoEditMode)
            {
                EditTrackControl EditTrackControl = this._TrackControlSwitchManager.TrackControlSwitcher.TrackControl as EditTrackControl;
                if (EditTrackControl != null)
                    e.CanExecute = EditTrackControl.CanUndo;
            }
            else if (Mode == UIMode.SlideshowMode)
            {
                e.CanExecute = _DocumentManager.CurProject.CanUndo && !(_SlideShowThread != null && _SlideShowThread.IsAlive);
            }
        }

        /// <summary>
        /// Mirrors the redo handler step for step, calling `UndoLast` instead of `RedoLast`. A
        /// refresh added to one handler belongs in the other too.
        /// </summary>
        private void undoCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::undoCmdBinding_Executed");
            if (Mode == UIMode.VideoEditMode)
            {
                EditTrackControl editTrackControl = this._TrackControlSwitchManager.TrackControlSwitcher.TrackControl as EditTrackControl;
                ApplicationCommands.Undo.Execute(null, editTrackControl);
            }
            else if (Mode == UIMode.SlideshowMode)
            {
                Pause();
                EditVideoImage.Visibility = System.Windows.Visibility.Hidden;

                _DocumentManager.CurProject.UndoLast();

                SetVideoWindowsPosition();

                EditVideoImage.Visibility = System.Windows.Visibility.Visible;

                UpdateTrackMaxMin();
                UpdatePicCount();
                UpdateClipLength();
                CheckArrangePhotosMenuItem();
                CheckTransitionsMenuItem();
                SetAudio();

                if (_DocumentManager.CurProject.Photos == 0 && _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled)
                    _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled = false;
                else if (_DocumentManager.CurProject.Photos > 0 && !_TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled)
                    _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled = true;
            }
        }

        #endregion

        #region DoShare

        /// <summary>
        /// Sharing needs usable video controls and a current project. Marking the event handled
        /// stops the query from routing further.
        /// </summary>
        private void DoShareBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.VideoCanControl && this._DocumentManager.CurProject != null);
            e.Handled = true;
        }

        private void DoShareBinding_Executed(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::DoShareBinding_Executed");
            // `BeginTempPause` is paired with `EndTempPause` on both exit paths below, the early
            // return and the normal end.
            BeginTempPause();

            // A project not yet backed by a file must first be created through `NewProject(true)`.
            // If that returns false, the pause is ended and sharing is abandoned.
            if (!this._DocumentManager.CurProject.IsBacked)
            {
                if (!NewProject(true))
                {
                    EndTempPause();
                    return;
                }
            }
            UpdateMenuHeader();
            SaveCurProject();

            // The busy indicator and the current long operation are set before `StartShare` and
            // cleared once it returns. This is also the busy flag that makes the drag handlers
            // refuse drops.
            this._busyIndicator.IsBusy = true;
            CurLongOperation.Current.LongOperation = new ShareVideo();
            StartShare();
            CurLongOperation.Current.LongOperation = null;
            this._busyIndicator.IsBusy = false;

            EndTempPause();
        }

        #endregion

        #region homeStateWindow

        /// <summary>
        /// When showing the home screen, all three list selections are reset to -1. Picking the
        /// same entry again then still raises `SelectionChanged`. Hiding it simply swaps visibility
        /// back to the video grid.
        /// </summary>
        private void ShowHomeStateWindow(bool show)
        {
            if (show)
            {
                this.homeStateWindow.VideoListBox.SelectedIndex = -1;
                this.homeStateWindow.PhotoListBox.SelectedIndex = -1;
                this.homeStateWindow.DeviceDescList.SelectedIndex = -1;
                this.Mode = UIMode.WelcomeMode;
                this.homeStateWindow.Visibility = System.Windows.Visibility.Visible;
                this.VideoGraphicGrid.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.homeStateWindow.Visibility = System.Windows.Visibility.Hidden;
                this.VideoGraphicGrid.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Only the first newly selected item is used. Recent videos open with `autoPlayVideo`
        /// cleared, whereas opening a fresh capture sets it.
        /// </summary>
        private void homeStateWindow_VideoSelected(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                RecentVideoFile recentVideo = e.AddedItems[0] as RecentVideoFile;
                if (recentVideo != null)
                {
                    this.autoPlayVideo = false;
                    OpenVideoWithAnimation(recentVideo.FileName);
                }
            }
        }

        /// <summary>
        /// The selected photos are copied into an array for a new slideshow. A null collection does
        /// nothing.
        /// </summary>
        private void homeStateWindow_PhotosSelected(object sender, RoutedEventArgs e)
        {
            if (this.homeStateWindow.PhotosCollection != null)
                NewSlideShow(this.homeStateWindow.PhotosCollection.ToArray(), null);
        }

        /// <summary>
        /// Finds the first capture device whose `dev_mode` equals the chosen model name. A DV
        /// camera selects DV capture mode and starts in the paused play state. Any other device
        /// type selects webcam mode. With no match, `Mode` is left unchanged.
        /// </summary>
        private void SetCaptureMode(DeviceDesc device)
        {
            foreach (BCaptureDevice availableDevice in this.captureVideoWindow.DeviceList)
            {
                if (availableDevice.dev_mode.Equals(device.ModelName))
                {
                    if (BuzzCaptureModuleLib._eSimpleAVCapture_DeviceType.E_DeviceType_DVCam == availableDevice.type)
                    {
                        Mode = UIMode.DVCaptureMode;
                        _PlayState = PlayState.Pause;
                    }
                    else
                        Mode = UIMode.WebCamCaptureMode;
                    break;
                }
            }
        }

        /// <summary>
        /// The project menu is disabled while the device-selection animation runs. This handler
        /// does not enable it again.
        /// </summary>
        private void homeStateWindow_DeviceSelectingAnimation(object sender, RoutedEventArgs e)
        {
            this.ProjectMenu.IsEnabled = false;
        }

        /// <summary>
        /// Setting `SelectedDevice` can throw. On failure, the home controller is re-enabled and
        /// the home screen stays visible. On success, the capture window replaces the home screen
        /// and the capture mode is chosen from the device type.
        /// </summary>
        private void homeStateWindow_DeviceSelected(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                DeviceDesc  deviceDesc= e.AddedItems[0] as DeviceDesc;
                if (deviceDesc != null)
                {
                    try
                    {
                        this.captureVideoWindow.SelectedDevice = deviceDesc.ModelName;
                    }
                    catch
                    {
                        homeStateWindow.IsControllerEnabled = true;
                        return;
                    }
                    this.homeStateWindow.Visibility = System.Windows.Visibility.Hidden;
                    this.captureVideoWindow.Visibility = System.Windows.Visibility.Visible;

                    SetCaptureMode(deviceDesc);
                    this.homeStateWindow.IsControllerEnabled = true;
                }
            }
        }

        #endregion

        #region captureVideoWindow

        /// <summary>
        /// Going back from capture clears the device selection so the same device can be picked
        /// again, and restores welcome mode.
        /// </summary>
        private void captureVideoWindow_Backed(object sender, RoutedEventArgs e)
        {
            this.captureVideoWindow.Visibility = System.Windows.Visibility.Hidden;
            this.homeStateWindow.DeviceDescList.SelectedIndex = -1;
            Mode = UIMode.WelcomeMode;
            this.homeStateWindow.Visibility = System.Windows.Visibility.Visible;
        }        

        /// <summary>
        /// Rebuilds the home screen's device list. The `DeviceDescs` resource is emptied, then one
        /// entry is added per device currently listed by the capture window.
        /// </summary>
        public void captureVideoWindow_DeviceChanged(object sender, RoutedEventArgs e)
        {
            currentApp.AddLog("MainWindow::captureVideoWindow_DeviceChanged - Device Changed!");
            DeviceDescs deviceDescs = this.homeStateWindow.FindResource("DeviceDescs") as DeviceDescs;
            deviceDescs.Clear();
            foreach (BCaptureDevice device in this.captureVideoWindow.DeviceList)
            {
                this.homeStateWindow.AddDevice(device);
            }
        }

        /// <summary>
        /// While a video or slideshow is open (edit, preview or slideshow mode), a removed device
        /// is ignored. In any other mode, the capture window closes and the home screen returns
        /// with its device selection cleared.
        /// </summary>
        public void captureVideoWindow_CurrentDeviceRemoved(object sender, RoutedEventArgs e)
        {
            currentApp.AddLog("MainWindow::captureVideoWindow_DeviceChanged - Device removed!");
            if (Mode == UIMode.VideoEditMode || Mode == UIMode.VideoPreviewMode || Mode == UIMode.SlideshowMode)
            {
            }
            else
            {
                this.captureVideoWindow.Visibility = System.Windows.Visibility.Hidden;
                Mode = UIMode.WelcomeMode;
                this.homeStateWindow.DeviceDescList.SelectedIndex = -1;
                this.homeStateWindow.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Holds the last machine-button state reported while in DV capture mode.
        /// </summary>
        public bool IsDVControlEnabled
        {
            get { return this._IsDVControlEnabled; }
        }

        /// <summary>
        /// Ignored outside DV capture mode. When the machine buttons are disabled, all three
        /// transport toggles are unchecked. `InvalidateRequerySuggested` makes WPF re-query every
        /// command's `CanExecute`, so command-bound controls pick up the new state.
        /// </summary>
        private void captureVideoWindow_MachineButtonStateChanged(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            if (UIMode.DVCaptureMode != Mode)
            {
                return;
            }

            this._IsDVControlEnabled = e.NewValue;
            if (!this._IsDVControlEnabled)
            {
                this.playButton.IsChecked = false;
                this.ffButton.IsChecked = false;
                this.rwButton.IsChecked = false;
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Ignored outside DV capture mode. Each recognised tape-machine mode leaves at most one of
        /// play, fast-forward and rewind checked, and sets the matching `_PlayState`.
        /// </summary>
        private void captureVideoWindow_MachineButtonPushedChanged(object sender, RoutedPropertyChangedEventArgs<string> e)
        {
            if (UIMode.DVCaptureMode != Mode)
            {
                return;
            }

            string botNum = e.NewValue;

            // The machine mode arrives as the name of the enum value. Stop and Pause both count
            // as paused, and an unrecognised mode leaves the buttons and PlayState unchanged.
            if (botNum.Equals(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode.E_AVC_PLAY.ToString()))
            {
                this.playButton.IsChecked = true;
                this.ffButton.IsChecked = false;
                this.rwButton.IsChecked = false;
                _PlayState = PlayState.Play;
            }
            else if (botNum.Equals(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode.E_AVC_STOP.ToString()) || botNum.Equals(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode.E_AVC_PAUSE.ToString()))
            {
                this.playButton.IsChecked = false;
                this.ffButton.IsChecked = false;
                this.rwButton.IsChecked = false;
                _PlayState = PlayState.Pause;
            }
            else if (botNum.Equals(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode.E_AVC_FFOR.ToString()))
            {
                this.ffButton.IsChecked = true;
                this.playButton.IsChecked = false;
                this.rwButton.IsChecked = false;
                _PlayState = PlayState.FastForward;
            }
            else if (botNum.Equals(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode.E_AVC_FREW.ToString()))
            {
                this.rwButton.IsChecked = true;
                this.playButton.IsChecked = false;
                this.ffButton.IsChecked = false;
                _PlayState = PlayState.Rewind;
            }
        }

        /// <summary>
        /// The tape time string from the capture window is shown exactly as received.
        /// </summary>
        private void captureVideoWindow_TapeTimeChanged(object sender, RoutedPropertyChangedEventArgs<string> e)
        {
            this.tapetimeTextBlock.Text = e.NewValue;
        }

        /// <summary>
        /// Opens the just-captured file with auto play on. The capture window is hidden only if
        /// opening succeeded; otherwise it stays on screen.
        /// </summary>
        private void captureVideoWindow_StartEdit(object sender, RoutedEventArgs e)
        {
            this.autoPlayVideo = true;
            bool isOpen = OpenVideoWithAnimation(this.captureVideoWindow.CapturedVideoFileName);

            if (isOpen)
            {
                this.captureVideoWindow.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        #endregion

        /// <summary>
        /// The type is matched case-insensitively against "music", "video" and "picture". Any other
        /// value returns false with `fileNames` null. Only pictures allow multiple selection. Each
        /// type starts in its own remembered folder.
        /// </summary>
        private bool GetFileNames(string type, out string[] fileNames)
        {
            fileNames = null;

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            if (String.Compare("music", type, true) == 0)
            {
                dlg.InitialDirectory = this.currentApp.settings.musicPath;
                dlg.Filter = ClipFileTypes.GetOpenAudioFileFilter();
            }
            else if (String.Compare("video", type, true) == 0)
            {
                dlg.InitialDirectory = this.currentApp.settings.videoPath;
                dlg.Filter = ClipFileTypes.GetOpenVideoFileFilter();
            }
            else if (String.Compare("picture", type, true) == 0)
            {
                dlg.InitialDirectory = this.currentApp.settings.picturePath;
                dlg.Filter = ClipFileTypes.GetOpenPhotoFileFilter();
                dlg.Multiselect = true;
            }
            else
            {
                return false;
            }

            dlg.Title = System.Windows.Application.Current.Resources["OpenFileTitle"] as string;

            this._busyIndicator.IsBusy = true;
            // The busy indicator stays on while the modal dialog is open and is cleared on both
            // the OK and cancel paths.
            if (dlg.ShowDialog(System.Windows.Application.Current.MainWindow).Value)
            {
                this._busyIndicator.IsBusy = false;
                fileNames = dlg.FileNames;
                // The folder of the first chosen file becomes the remembered path for that type,
                // and settings are saved at once. For example, picking `C:\Photos\a.jpg` and
                // `C:\Photos\b.jpg` stores `C:\Photos` as `picturePath`.
                if (String.Compare("music", type, true) == 0)
                {
                    this.currentApp.settings.musicPath = System.IO.Path.GetDirectoryName(fileNames[0]);
                }
                else if (String.Compare("video", type, true) == 0)
                {
                    this.currentApp.settings.videoPath = System.IO.Path.GetDirectoryName(fileNames[0]);
                }
                else if (String.Compare("picture", type, true) == 0)
                {
                    this.currentApp.settings.picturePath = System.IO.Path.GetDirectoryName(fileNames[0]);
                }
                this.currentApp.settings.SaveSettings();
                return true;
            }
            else
            {
                this._busyIndicator.IsBusy = false;
                return false;
            }
        }

        /// <summary>
        /// If the main window is activated while a dialog is still open (its `DialogResult` has no
        /// value yet), activation is passed to that dialog so it stays in front.
        /// </summary>
        private void MainWindow_Activated(object sender, EventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::MainWindow_Activated");
            if (this._CurDialog != null && !this._CurDialog.DialogResult.HasValue)
            {
                this._CurDialog.Activate();
            }
        }

        #region TitleBar

        #region Button
        #region maximize
        /// <summary>
        /// Toggles between Normal and Maximized. A minimized window takes the else branch and
        /// becomes Normal.
        /// </summary>
        private void maximize_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::maximize_Click");
            if (WindowState == WindowState.Normal)
                WindowState = WindowState.Maximized;
            else
                WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Hides the resize grip, paints a black background, and swaps the maximize icon and
        /// tooltip for restore. `NormalWindow` reverses each of these, so both methods must touch
        /// the same set of elements.
        /// </summary>
        private void MaximizeWindow()
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::MaximizeWindow");
            this.gripThumb.Visibility = Visibility.Hidden;
            this.DocumentRoot.Background = new SolidColorBrush(System.Windows.Media.Colors.Black);
            this.maximizeToolTipText.Text = System.Windows.Application.Current.Resources["normalToolTipText"] as string;
            this.system_max_png.Visibility = Visibility.Hidden;
            this.system_restore_png.Visibility = Visibility.Visible;
            this.WindowState = WindowState.Maximized;
        }

        private void NormalWindow()
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::NormalWindow");
            this.gripThumb.Visibility = Visibility.Visible;
            this.DocumentRoot.Background = null;
            this.maximizeToolTipText.Text = System.Windows.Application.Current.Resources["maximizeToolTipText"] as string;
            this.system_max_png.Visibility = Visibility.Visible;
            this.system_restore_png.Visibility = Visibility.Hidden;
            this.WindowState = WindowState.Normal;
        }
        #endregion

        #region minimize

        private void minimize_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::minimize_Click");
            this.WindowState = WindowState.Minimized;
        }
        #endregion

        #region close
        private void close_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::close_Click");
            this.Close();
        }
        #endregion
        #endregion
        /// <summary>
        /// Dragging starts only when the press lands inside the filled geometry of `TopPath` and
        /// the window is not maximized. `DragMove` throws if the left button is no longer down, so
        /// exceptions are swallowed here.
        /// </summary>
        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::MainWindow_MouseLeftButtonDown");
            if (this.TopPath.RenderedGeometry.FillContains(Mouse.GetPosition(this.TopPath))
                        && this.WindowState != WindowState.Maximized)
            {
                try
                {
                    DragMove();
                }
                catch (Exception ex)
                { }
            }
        }

        /// <summary>
        /// Double-clicking inside `TopPath` toggles maximize. Unlike dragging, this also works when
        /// the window is already maximized.
        /// </summary>
        private void MainWindow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::MainWindow_MouseDoubleClick");
            if (this.TopPath.RenderedGeometry.FillContains(Mouse.GetPosition(this.TopPath)))
            {
                if (this.WindowState == WindowState.Normal)
                    this.WindowState = WindowState.Maximized;
                else
                    this.WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Plain Left or Right (without Ctrl) highlights the previous- or next-frame button, but
        /// only when video can be controlled and no capture mode is active. `KeyUp` uses the same
        /// condition to restore the fill; if the two conditions differed, a highlight could be left
        /// behind.
        /// </summary>
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Right || e.Key == Key.Left) &&
                !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) &&
                this.VideoCanControl &&
                this.Mode != UIMode.DVCaptureMode &&
                this.Mode != UIMode.WebCamCaptureMode)
            {
                Path frameActionIcon;
                Rectangle frameActionRectangle;
                if (e.Key == Key.Right)
                {
                    frameActionIcon = this.nextFrameButton.Template.FindName("playIcon", this.nextFrameButton) as Path;
                    frameActionRectangle = this.nextFrameButton.Template.FindName("Rectangle", this.nextFrameButton) as Rectangle;
                }
                else
                {
                    frameActionIcon = this.prevFrameButton.Template.FindName("playIcon", this.prevFrameButton) as Path;
                    frameActionRectangle = this.prevFrameButton.Template.FindName("Rectangle", this.prevFrameButton) as Rectangle;
                }
                // The highlight is a light grey, with every scRGB channel at 0.8 and full alpha.
                // `KeyUp` restores black, with every channel at 0.
                SolidColorBrush brush = new SolidColorBrush(new Color() { ScA = 1.0f, ScB = 0.8f, ScG = 0.8f, ScR = 0.8f });
                frameActionIcon.Fill = brush;
                frameActionRectangle.Fill = brush;
            }
        }

        private void MainWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Right || e.Key == Key.Left) &&
                !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) &&
                this.VideoCanControl &&
                this.Mode != UIMode.DVCaptureMode &&
                this.Mode != UIMode.WebCamCaptureMode)
            {
                Path frameActionIcon;
                Rectangle frameActionRectangle;
                if (e.Key == Key.Right)
                {
                    frameActionIcon = this.nextFrameButton.Template.FindName("playIcon", this.nextFrameButton) as Path;
                    frameActionRectangle = this.nextFrameButton.Template.FindName("Rectangle", this.nextFrameButton) as Rectangle;
                }
                else
                {
                    frameActionIcon = this.prevFrameButton.Template.FindName("playIcon", this.prevFrameButton) as Path;
                    frameActionRectangle = this.prevFrameButton.Template.FindName("Rectangle", this.prevFrameButton) as Rectangle;
                }
                SolidColorBrush brush = new SolidColorBrush(new Color() { ScA = 1.0f, ScB = 0f, ScG = 0f, ScR = 0f });
                frameActionIcon.Fill = brush;
                frameActionRectangle.Fill = brush;
            }
        }
        #endregion

        #region drop

        /// <summary>
        /// The analyser is reset at the start of every drag. It stays null if the window is busy,
        /// capturing, or its home controller is disabled, and PreviewDragOver and PreviewDrop then
        /// refuse the drop. Otherwise, the dropped paths are classified for the current mode.
        /// </summary>
        public void MainWindow_PreviewDragEnter(object sender, DragEventArgs args)
        {
            args.Handled = true;

            this._MediaFilesAnalyser = null;

            if (this._busyIndicator.IsBusy)
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            if ((Mode== UIMode.DVCaptureMode) || (Mode== UIMode.WebCamCaptureMode))
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            if (!this.homeStateWindow.IsControllerEnabled)
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            try
            {
                this._MediaFilesAnalyser = new MediaFilesAnalyser();
                //get a sting that the user had dragged
                if (args.Data.GetDataPresent(DataFormats.FileDrop, true))
                {
                    string[] dropPathes = args.Data.GetData(DataFormats.FileDrop, true) as string[];
                    // With a null path list, the method returns, leaving an analyser that has
                    // analysed no files.
                    if (dropPathes == null)
                        return;
                    this._MediaFilesAnalyser.DifferMediaFiles(dropPathes, this.Mode);
                }
            }
            catch (Exception exc)
            {
                this._MediaFilesAnalyser = null;
            }
        }

        /// <summary>
        /// The refusal checks are repeated on every move because busy state or mode can change
        /// mid-drag. Copy is offered only when the analyser found a mode to switch to.
        /// </summary>
        public void MainWindow_PreviewDragOver(object sender, DragEventArgs args)
        {
            args.Handled = true;
            if (this._busyIndicator.IsBusy||this._MediaFilesAnalyser == null)
            {
                args.Effects = DragDropEffects.None;
                return;
            }
            if ((Mode== UIMode.DVCaptureMode)||(Mode== UIMode.WebCamCaptureMode))
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            if (!this.homeStateWindow.IsControllerEnabled)
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            if (this._MediaFilesAnalyser.ModeToSet != UIMode.UnknownMode)
            {
                args.Effects = DragDropEffects.Copy;
            }
            else
            {
                args.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Repeats the drag-over checks before accepting. The window is activated to bring it
        /// forward, busy state is checked once more, and the analysed files are handed to
        /// `ResolveMedia` with auto play off.
        /// </summary>
        public void MainWindow_PreviewDrop(object sender, DragEventArgs args)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::MainWindow_PreviewDrop");
            args.Handled = true;
            if ((Mode == UIMode.DVCaptureMode)||(Mode== UIMode.WebCamCaptureMode))
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            if (!this.homeStateWindow.IsControllerEnabled)
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            if (this._MediaFilesAnalyser == null || this._MediaFilesAnalyser.ModeToSet == UIMode.UnknownMode)
            {
                args.Effects = DragDropEffects.None;
                return;
            }
            
            this.Activate();
            if (this._busyIndicator.IsBusy)
            {
                args.Effects = DragDropEffects.None;
                return;
            }

            this.autoPlayVideo = false;
            this.ResolveMedia(this._MediaFilesAnalyser);
        }
   
        #endregion

        #region playback controlpanel callback functions

        /// <summary>
        /// Before seeking, every pending dispatcher operation in `_EditNotifyOpers` is aborted and
        /// the list cleared. Queued notifications then cannot run after the user has moved the
        /// playhead.
        /// </summary>
        internal void PlaybackTrackControl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_EditNotifyOpers.Count != 0)
            {
                foreach (DispatcherOperation oper in _EditNotifyOpers)
                {
                    oper.Abort();
                }
                _EditNotifyOpers.Clear();
            }
            SetPlaybackPositionByTrack(e.NewValue);
        }

        /// <summary>
        /// The track value is truncated to a whole frame number; for example, 120.7 seeks to frame
        /// 120. No seek happens if the player is already there.
        /// </summary>
        internal void SetPlaybackPositionByTrack(double newValue)
        {
            if (_DocumentManager.CurProject == null)
                return;
            Time curPosition = this._DocumentManager.CurProject.CreateTime();
            curPosition.FrameNumber = (uint)newValue;

            if (this._DocumentManager.CurPlayer.Position == curPosition)
            {
                return;
            }

            this._DocumentManager.CurPlayer.Seek(curPosition);
            
            
            // After the seek, the play state is restored by checking the flags in this order:
            // fast-forward, rewind, play, pause. The first set flag wins. Play and Pause are
            // reissued only when the player is not already in that state.
            if ((_PlayState & PlayState.FastForward) != 0)
            {
                System.Threading.Thread.Sleep(100);
                this._DocumentManager.CurPlayer.FastForward();
                return;
            }
            else if ((_PlayState & PlayState.Rewind) != 0)
            {
                this._DocumentManager.CurPlayer.Rewind();
                return;
            }
            else if ((_PlayState & PlayState.Play) != 0 && _DocumentManager.CurPlayer.PlayerState != RenvoLix.Model.VideoCoreAdapter.PLAYER_STATE.STATE_RUNNING)
            {
                this._DocumentManager.CurPlayer.Play();
                return;
            }
            else if ((_PlayState & PlayState.Pause) != 0 && _DocumentManager.CurPlayer.PlayerState != RenvoLix.Model.VideoCoreAdapter.PLAYER_STATE.STATE_PAUSED)
            {
                this._DocumentManager.CurPlayer.Pause();
                return;
            }
        }      

        /// <summary>
        /// Moves the player back to the corrected frame and pauses it unless already paused. Any
        /// failure is reported through the error message box instead of propagating.
        /// </summary>
        internal void PlaybackTrackControl_PlayheadExceedCutRange(object sender, PlayheadExceedCutRangeArgs e)
        {
            try
            {
                Time curPosition = this._DocumentManager.CurProject.CreateTime();
                curPosition.FrameNumber = (uint)e.CorrectValue;
                this._DocumentManager.CurPlayer.Seek(curPosition);

                if (this._PlayState != PlayState.Pause)
                    this.Pause();
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex, "Exceed cut range");
            }
        }

        /// <summary>
        /// The scissors toggle mirrors the cutting state: checked here, unchecked when cutting
        /// ends.
        /// </summary>
        internal void PlaybackTrackControl_CuttingStarted(object sender, RoutedEventArgs e)
        {
            scissorsButton.IsChecked = true;
            UpdateMenuHeader();

        }

        /// <summary>
        /// Cutting is cancelled, and the scissors toggle unchecked, when the switch to video edit
        /// mode fails.
        /// </summary>
        internal void PlaybackTrackControl_PreviewCuttingStarted(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.ToVideoEditMode())
            {
                e.Cancel = true;
                scissorsButton.IsChecked = false;
            }

        }

        /// <summary>
        /// `TrackAnimationCompleted` is false from when a track animation starts until it
        /// completes.
        /// </summary>
        internal void PlaybackTrackControl_AnimationCompleted(object sender, RoutedEventArgs args)
        {
            this.TrackAnimationCompleted = true;
        }

        internal void PlaybackTrackControl_AnimationStarted(object sender, RoutedEventArgs args)
        {
            this.TrackAnimationCompleted = false;
        }

        internal void PlaybackTrackControl_CuttingEnded(object sender, RoutedEventArgs e)
        {
            scissorsButton.IsChecked = false;
        }

        internal void PlaybackTrackControl_PlayheadOnCutChanged(object sender, PlayheadOnCutChangedArgs e)
        {
            this.ShowScissorsWindow(e.NewValue);
        }

        /// <summary>
        /// The scissors window is created once, owned by this window, and reused. It is shown
        /// before being positioned. Hiding keeps the instance for the next time the playhead is on
        /// a cut.
        /// </summary>
        private void ShowScissorsWindow(bool show)
        {
            if (show)
            {
                if (_ScissorsWindow == null)
                {
                    _ScissorsWindow = new ScissorsWindow();
                    _ScissorsWindow.Owner = this;
                }
                _ScissorsWindow.Show();
                SetScissorsWindowPosition();
            }
            else if (_ScissorsWindow != null)
                _ScissorsWindow.Hide();
        }

        #endregion
        #region switch Projects' callback functions

        /// <summary>
        /// Rebuilds the project-switch menu. Old project items are removed and the original-video
        /// item unchecked. One item is added per project, checking the one whose path equals the
        /// current project's file. If there are no projects or none matches, the original-video
        /// item is checked instead.
        /// </summary>
        private void FillMenuWithProjects()
        {
            ClearProjectsFromMenu();        
            CheckOriginalVideoMenuItem(false);  

            string[] projectPathes = this._DocumentManager.GetVideoProjects();
            int projectCount = 0;
            bool projectExitCurPro = false;
            if (projectPathes != null)
            {
                projectCount = projectPathes.Length;
                foreach (string projectPath in projectPathes)
                {
                    MenuItem menuItem = AddProjectToMenu(System.IO.Path.GetFileNameWithoutExtension(projectPath));
                    if (projectPath.Equals(this._DocumentManager.CurProject.FilePath))
                    {
                        menuItem.IsChecked = true;
                        projectExitCurPro = true;
                    }
                }
            }
            if (projectCount <= 0 || !projectExitCurPro)
            {
                CheckOriginalVideoMenuItem(true);
            }
        }

        /// <summary>
        /// The `Tag` keeps the full project name while the header may be shortened. Removal and
        /// renaming therefore match on `Tag`, never on the header.
        /// </summary>
        private MenuItem AddProjectToMenu(string projectName)
        {
            MenuItem menuItem = new MenuItem();

            menuItem.Header = GetHeaderFromName(projectName);
            menuItem.Tag = projectName;
            this.SwitchToMenuItem.Items.Add(menuItem);
            menuItem.Click += new RoutedEventHandler(OnProjectItem_Click);

            return menuItem;

        }

        /// <summary>
        /// Fits the name to the width of the main menu header's `TextBlock`, measured in that
        /// menu's font. If the full name is too wide, it tries shorter prefixes plus "...": for
        /// "Holiday", first "Holida...", then "Holid...", and so on. The longest one that fits is
        /// used. If even "..." alone is too wide, the header text stays empty.
        /// </summary>
        private TextBlock GetHeaderFromName(string projectName)
        {
            double w = (this.MainMenuItem.Header as TextBlock).ActualWidth;
            string txt = string.Empty;

            TextBlock txtbl = new TextBlock();
            FormattedText ft = new FormattedText(projectName, System.Globalization.CultureInfo.CurrentCulture, this.MainMenuItem.FlowDirection, new System.Windows.Media.Typeface(this.MainMenuItem.FontFamily, this.MainMenuItem.FontStyle, this.MainMenuItem.FontWeight, this.MainMenuItem.FontStretch), this.MainMenuItem.FontSize, Brushes.White);

            if (ft.Width <= w)
            {
                txtbl.Text = projectName;
                return txtbl;
            }
            else
            {
                for (int i = projectName.Length - 1; i >= 0; i--)
                {
                    string label2 = projectName.Substring(0, i) + "...";
                    ft = new FormattedText(label2, System.Globalization.CultureInfo.CurrentCulture, this.MainMenuItem.FlowDirection, new System.Windows.Media.Typeface(this.MainMenuItem.FontFamily, this.MainMenuItem.FontStyle, this.MainMenuItem.FontWeight, this.MainMenuItem.FontStretch), this.MainMenuItem.FontSize, Brushes.White);
                    if (ft.Width <= w)
                    {
                        txt = label2;
                        break;
                    }
                }
                txtbl.Text = txt;
                return txtbl;
            }

        }

        /// <summary>
        /// Removes only the first item whose `Tag` matches. The `break` is needed because
        /// continuing a `foreach` over `Items` after removing from it would throw.
        /// </summary>
        private void RemoveProjectFromMenu(string projectName)
        {
            foreach (MenuItem menuItem in this.SwitchToMenuItem.Items)
            {
                string pName = menuItem.Tag as string;
                if (!string.IsNullOrEmpty(pName) && pName.Equals(projectName))
                {
                    this.SwitchToMenuItem.Items.Remove(menuItem);
                    break;
                }
            }
        }


        /// <summary>
        /// Removes the menu items named by the current project list. A `ProjectInvalidException`
        /// while listing projects is ignored, leaving the menu untouched.
        /// </summary>
        private void ClearProjectsFromMenu()
        {
            try
            {
                string[] projectPathes = this._DocumentManager.GetVideoProjects();
                if (projectPathes != null)
                {
                    foreach (string projectPth in projectPathes)
                    {
                        this.RemoveProjectFromMenu(System.IO.Path.GetFileNameWithoutExtension(projectPth));
                    }
                }
            }
            catch (ProjectInvalidException ex)
            {
                //ignore
            }
        }

        /// <summary>
        /// Renames the first matching item, re-truncating its header for the new name and updating
        /// its `Tag` so later lookups find it.
        /// </summary>
        private void RenameProjectMenuItem(string oldName, string newName)
        {
            foreach (MenuItem menuItem in this.SwitchToMenuItem.Items)
            {
                string pName = menuItem.Tag as string;
                if (!string.IsNullOrEmpty(pName) && pName.Equals(oldName))
                {
                    menuItem.Header = GetHeaderFromName(newName);
                    menuItem.Tag = newName;
                    break;
                }
            }
        }
        #endregion
        #endregion
    }
}
