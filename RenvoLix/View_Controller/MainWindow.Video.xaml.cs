/*
 * Handles the main window's clip workflow: opening a video, moving the position slider from player
 * reports, exporting, and some upload, info and options dialogs. Opening runs
 * OpenVideoWithAnimation, then OpenVideo, CheckVideoSupported and OpenVideoWithoutCheck; that
 * saves and closes the current clip, starts the looping loader clip and queues OpenVideoProc on
 * the dispatcher. FadingInClockGroup_Completed then finishes the open by entering preview mode and
 * clearing the busy flag. Player position and end-of-playback reports are passed through
 * Dispatcher.BeginInvoke before they touch the track control. Most dialogs and alerts raise
 * _busyIndicator.IsBusy while they are shown, and shared state lives in _DocumentManager,
 * currentApp.settings and Mode.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;
using RMFMediaObjectsLib;                          // RMF
using RenvoLix.CommonControls;
using RenvoLix.Model;
using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using RenvoLix.View_Controller.SignupWizard;
using QuartzTypeLib;

namespace RenvoLix.View_Controller
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns false only when CheckAllanorRecipient fails or when dropping the matching
        /// destination leaves the upload list empty. Every other normal return is true, so a failed
        /// check still lets the upload go on to the remaining destinations.
        /// </summary>
        private bool VerifyRecipient()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::VerifyRecipient");

            if (!CheckAllanorRecipient())
                return false;

            bool found;
            // Scans the upload destinations for one whose plugin host has the identity tested
            // below. A matching destination with no account opens the signup wizard modally before
            // the scan reports the match.
            found = _DocumentManager._UploaderImpl._UploadDest.Exists(delegate(UploadInfo info)
                {
                    if (eHostIdentity.YOUSENDIT == info.plugin.host.GetIdentity())
                    {
                        if (null == info.account)
                        {
                            WizardWndHost wizardWnd = null;
                            wizardWnd = new WizardWndHost(this, info.plugin.host.GetIdentity(), info, null);
                            wizardWnd.OnWizardFinishEvent += new WizardWndHost.WizardFinishEvent(OnSignupWizardFinished);
                            wizardWnd.ShowDialog();
                        }
                        return true;
                    }
                    else
                        return false;
                });
            // With no matching destination there is nothing more to verify.
            if (!found)
                return true;

            UploadInfo ysiUploadInfo;
            ysiUploadInfo = SearchYsiUploadInfo();

            // If IncRoxioeWireAccount fails, only this destination is removed. False comes back
            // only when no destinations remain, and the same rule repeats in the catch and after
            // the dialog below.
            if (!_DocumentManager._UploaderImpl.IncRoxioeWireAccount())
            {
                _DocumentManager._UploaderImpl.RemoveDest(ysiUploadInfo.plugin);
                if (0 == _DocumentManager._UploaderImpl._UploadDest.Count)
                    return false;

                return true;
            }

            // COMException.ErrorCode holds the HRESULT as a signed int, so the named code is
            // written as a negative number.
            const int RPC_S_CALL_FAILED = -2147221140;
            try
            {
                // Serves as a probe. Any COMException removes the destination, but only the
                // RPC_S_CALL_FAILED code also shows the network alert. Other exception types are
                // not caught here.
                ysiUploadInfo.account.GetUserInfo();
            }
            catch (COMException ex)
            {
                if (RPC_S_CALL_FAILED == ex.ErrorCode)
                {
                    UtilityFunctions.ShowAlertDialog(this,
                                                     Application.Current.Resources["ApplicationName"] as String,
                                                     Application.Current.Resources["ErrNetwork"] as String,
                                                     AlertDialog.AlertButtons.AB_OK);
                }

                _DocumentManager._UploaderImpl.RemoveDest(ysiUploadInfo.plugin);
                if (0 == _DocumentManager._UploaderImpl._UploadDest.Count)
                    return false;

                return true;
            }

            // Modal dialog owned by the application main window. A false result removes the
            // destination; a true one copies the entered emails and comments into the uploader's
            // eWireParam.
            RoxioeWireWindow rxwWnd = null;
            rxwWnd = new RoxioeWireWindow(ysiUploadInfo.account);
            rxwWnd.Owner = Application.Current.MainWindow;
            SetDlgPosition(rxwWnd);
            _CurDialog = rxwWnd;
            bool? dialogResult = rxwWnd.ShowDialog();
            if (!(bool)dialogResult)
            {
                _DocumentManager._UploaderImpl.RemoveDest(ysiUploadInfo.plugin);
                if (0 == _DocumentManager._UploaderImpl._UploadDest.Count)
                    return false;

            }
            else
            {
                RoxioeWireParameter eWireParam = new RoxioeWireParameter();
                eWireParam.emails = rxwWnd.emails;
                eWireParam.comments = rxwWnd.comments;
                _DocumentManager._UploaderImpl.eWireParam = eWireParam;
            }

            return true;
        }
        /// <summary>
        /// Seeks the current player to its own position, waits 500 ms, then shows BackWindow
        /// modally; its Closed handler continues the upload check. Any exception in these steps
        /// ends in the ErrLoadMetadataWnd alert.
        /// </summary>
        private void ShowInfoDialog()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::ShowInfoDialog");

            UpdateMenuHeader();

            try
            {
                 _DocumentManager.CurPlayer.Seek(Model.VideoCoreAdapter.PLAYER_SEEK.PLAYER_SEEK_POS,
                                                 _DocumentManager.CurPlayer.Position);

                 Thread.Sleep(500);

                 BackWindow infoWindow = new BackWindow(_DocumentManager);
                 infoWindow.Owner = (Window)this;
                 infoWindow.Closed += new EventHandler(infoWindow_Closed);

                 SetDlgPosition(infoWindow);
                 _CurDialog = infoWindow;
                 infoWindow.ShowDialog();
            }

            catch
            {
                UtilityFunctions.ShowAlertDialog(this,
                                                 Application.Current.Resources["ApplicationName"] as string,
                                                 Application.Current.Resources["ErrLoadMetadataWnd"] as string,
                                                 AlertDialog.AlertButtons.AB_OK);

                return;
            }
        }

        /// <summary>
        /// Does nothing unless validation succeeded. In that case ResolveUpload runs only if
        /// VerifySize accepts the export movie, and TerminateValidation runs either way.
        /// </summary>
        void infoWindow_Closed(object sender, EventArgs e)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::infoWindow_Closed");

            if (eValidationState.VALIDATION_SUCCESS != _DocumentManager._UploaderImpl.VerificationState)
                return;

            if (true == _DocumentManager._UploaderImpl.VerifySize(_DocumentManager._UploaderImpl.ExportMovie))
            {
                ResolveUpload(this);
            }

            _DocumentManager._UploaderImpl.TerminateValidation();
        }

        /// <summary>
        /// Looks up the program in the machine-wide App Paths registry key named from component and
        /// version. For example, "Foo" and "2" give ...\App Paths\Foo2.exe. It then starts the path
        /// held in that key's default value, with startOpt as the arguments.
        /// </summary>
        private bool LaunchEMCComponent(string EMCComponent, string version, string startOpt)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::LaunchEMCComponent");

            // An empty version is allowed and adds nothing to the key name; only a null version is
            // refused.
            if ((null == EMCComponent) || ("" == EMCComponent) || (null == version))
                return false;

            string path;
            RegistryKey x64key = Registry.LocalMachine;
            RegistryKey key;
            try
            {
                // A missing key makes OpenSubKey return null, so GetValue throws and the catch
                // returns false.
                key = x64key.OpenSubKey(String.Format(@"Software\Microsoft\Windows\CurrentVersion\App Paths\{0}{1}.exe",
                                                      EMCComponent, version));
                path = (string)key.GetValue("");
            }
            catch (Exception e)
            {
                return false;
            }

            try
            {
                Process.Start(path, startOpt);
            }

            catch
            {
                _busyIndicator.IsBusy = true;
                UtilityFunctions.ShowAlertDialog(this,
                                                 Application.Current.Resources["ApplicationName"] as string,
                                                 String.Format(Application.Current.Resources["ErrLaunchEMC"] as string,
                                                                 EMCComponent, version),
                                                 AlertDialog.AlertButtons.AB_OK);

                _busyIndicator.IsBusy = false;
                return true;
            }

            return true;
        }

        /// <summary>
        /// Queues only preview-player reports onto the window's dispatcher thread, and keeps each
        /// queued operation in _EditNotifyOpers.
        /// </summary>
        private void EditNotifyGraphPosition(Model.VideoCoreAdapter.PLAYER_TYPE type, Time Position)
        {
            if (type == Model.VideoCoreAdapter.PLAYER_TYPE.PLAYER_TYPE_PREVIEW)
            {
                DispatcherOperation oper = Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                                  new UpdateVideoPosition(this.EditUpdateSliderPosition),
                                                                  Position);

                _EditNotifyOpers.Add(oper);
            }
        }

        /// <summary>
        /// _EditNodifyPositon switches these updates off. NoneMode means no clip is loaded, so both
        /// cases return early. Otherwise the slider takes the position's frame number.
        /// </summary>
        private void EditUpdateSliderPosition(Time Position)
        {
            if (!_EditNodifyPositon)
                return;

            if (Mode == UIMode.NoneMode)
                return;

            try
            {
                _TrackControlSwitchManager.
                TrackControlSwitcher.TrackControl.Value = Position.FrameNumber;

                // In slideshow mode the move also makes WPF re-query the CanExecute state of
                // commands.
                if (Mode == UIMode.SlideshowMode)
                {
                    CommandManager.InvalidateRequerySuggested();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the edit variant, this accepts both preview and produce player reports and does
        /// not keep the queued operation.
        /// </summary>
        private void PreviewNotifyGraphPosition(Model.VideoCoreAdapter.PLAYER_TYPE type, Time Position)
        {
            if (type == Model.VideoCoreAdapter.PLAYER_TYPE.PLAYER_TYPE_PREVIEW ||
                type == Model.VideoCoreAdapter.PLAYER_TYPE.PLAYER_TYPE_PRODUCE)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                            new UpdateVideoPosition(this.PreviewUpdateSliderPosition),
                                            Position);
            }
        }

        /// <summary>
        /// Same gates as EditUpdateSliderPosition, but keyed on _PreviewNodifyPositon, with no
        /// slideshow requery and no exception handling.
        /// </summary>
        private void PreviewUpdateSliderPosition(Time Position)
        {
            if (!_PreviewNodifyPositon)
                return;

            if (Mode == UIMode.NoneMode)
                return;

            _TrackControlSwitchManager.
            TrackControlSwitcher.TrackControl.Value = Position.FrameNumber;
        }

        /// <summary>
        /// Queued at DispatcherPriority.Send, the highest priority, so the rewind runs ahead of
        /// other pending dispatcher work.
        /// </summary>
        private void PreviewNotifyPlaybackComplete()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new JumpToVideoBeginning(this.PreviewComplete));
        }

        /// <summary>
        /// Rewinds the track control. If LoopVideoCheckBox is checked it plays again; otherwise it
        /// pauses at the start.
        /// </summary>
        private void PreviewComplete()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::PreviewComplete");

            _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.JumpToBegin();

            if (LoopVideoCheckBox.IsChecked.Value)
                Play();
            else
                Pause();
        }

        private void EditNotifyPlaybackComplete()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new JumpToVideoBeginning(this.EditComplete));
        }

        /// <summary>
        /// Two cases leave the position at the end. In VideoEditMode with a cut in progress the
        /// player is paused, and while _TempPause is set nothing happens. Otherwise it behaves like
        /// PreviewComplete.
        /// </summary>
        private void EditComplete()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::EditComplete");

            TrackControl trackControl = _TrackControlSwitchManager.TrackControlSwitcher.TrackControl;

            if (UIMode.VideoEditMode == Mode)
            {
                // In this mode the track control is expected to be an EditTrackControl; the
                // as-cast yields null for any other type.
                if ((trackControl as EditTrackControl).IsCutting)
                {
                    Pause();
                    return;
                }
            }

            if (_TempPause)
            {
                return;
            }

            trackControl.JumpToBegin();

            if (LoopVideoCheckBox.IsChecked.Value)
                Play();
            else
                Pause();
        }

        internal void PlaybackTrackControl_ClickToEnd(object sender, RoutedEventArgs e)
        {

            if (null != currentApp)
                currentApp.AddLog("MainWindow::PlaybackTrackControl_ClickToEnd");
            Pause();
        }

        /// <summary>
        /// Document.IsEditable returning 0 means the clip can be opened. Each known nonzero code
        /// shows its own alert, and any other code opens a PromptWindow with a link. Every nonzero
        /// code returns false.
        /// </summary>
        private bool CheckVideoSupported(string videoPath)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::CheckVideoSupported");

            // The engine's codes are unsigned: 0xC2000003 arrives as a negative int.
            long ret = (uint)Document.IsEditable(videoPath);
            if (ret != 0)
            {
                string name = new FileInfo(videoPath).Name;
                string registerURL;
                PromptWindow PromptWindow;
                // The switch works on the widened long, so the unsigned case literals match the
                // codes directly.
                switch (ret)
                {
                    case 0xC2000003:
                        _busyIndicator.IsBusy = true;
                        UtilityFunctions.ShowAlertDialog(
                            this,
                            Application.Current.Resources["ApplicationName"] as string,
                            Application.Current.Resources["FileNotExist"] as string,
                            AlertDialog.AlertButtons.AB_OK);
                        _busyIndicator.IsBusy = false;
                        break;
                    case 0x0200000A:
                        _busyIndicator.IsBusy = true;
                        UtilityFunctions.ShowAlertDialog(
                            this,
                            Application.Current.Resources["ApplicationName"] as string,
                            Application.Current.Resources["QuickTimeInstall"] as string,
                            AlertDialog.AlertButtons.AB_OK);
                        _busyIndicator.IsBusy = false;
                        break;
                    case 0x7F00FF01:
                        _busyIndicator.IsBusy = true;
                        UtilityFunctions.ShowAlertDialog(
                            this,
                            Application.Current.Resources["ApplicationName"] as string,
                            Application.Current.Resources["TivoDesktopInstall"] as string,
                            AlertDialog.AlertButtons.AB_OK);
                        _busyIndicator.IsBusy = false;
                        break;
                    case 0x7F00FF02:
                        _busyIndicator.IsBusy = true;
                        UtilityFunctions.ShowAlertDialog(
                            this,
                            Application.Current.Resources["ApplicationName"] as string,
                            Application.Current.Resources["TivoKeyInvalid"] as string,
                            AlertDialog.AlertButtons.AB_OK);
                        _busyIndicator.IsBusy = false;
                        break;
                    default:
                        // Files that ClipFileTypes.IsTSFile accepts by extension get the
                        // CodecNeeded text. All other files get ErrorTips filled in with the file
                        // name.
                        if (ClipFileTypes.IsTSFile(ClipFileTypes.GetExtension(videoPath)))
                        {
                            registerURL = UtilityFunctions.ComposeRedirectURL("0114");
                            PromptWindow = new PromptWindow(
                                Application.Current.Resources["CodecNeeded"] as string,
                                registerURL
                                );
                        }
                        else
                        {
                            registerURL = UtilityFunctions.ComposeRedirectURL("0114");
                            PromptWindow = new PromptWindow(
                                String.Format(
                                    Application.Current.Resources["ErrorTips"] as string,
                                    name
                                    ),
                                registerURL
                                );
                        }

                        PromptWindow.Owner = this;
                        _busyIndicator.IsBusy = true;
                        PromptWindow.ShowDialog();
                        _busyIndicator.IsBusy = false;
                        break;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// _LoadingAVIRunning makes a second call do nothing while the loader runs; StopLoadingAVI
        /// clears it.
        /// </summary>
        private void StartLoadingAVI()
        {
            if (_LoadingAVIRunning)
                return;

            if (null != currentApp)
                currentApp.AddLog("MainWindow::StartLoadingAVI");

            ShowHomeStateWindow(false);

            Cursor = Cursors.Wait;

            // The player draws into PlayVideoImage's window handle and repeats the clip until
            // cleared.
            m_SimplePlayer.Initialize((int)PlayVideoImage.Handle);
            m_SimplePlayer.Repeat = true;
            m_SimplePlayer.AspectRatioMode = SimplePlayerCtrlLib.ASPECT_RATIO_MODE.ASPECT_RATIO_MODE_OUTER;
            // The loader clip is read from Assets under the application base directory, not the
            // current directory.
            string path = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, @"Assets\mtloader.wmv");
            m_SimplePlayer.OpenFile(path);
            m_SimplePlayer.Run();
            PlayVideoImage.Visibility = System.Windows.Visibility.Visible;
            PlayVideoImage.UpdateLayout();
            m_SimplePlayer.Invalidate();

            _LoadingAVIRunning = true;
        }

        /// <summary>
        /// Returns at once when the loader isn't running, so the success and error paths can all
        /// call it freely. It restores the cursor saved in _OldCursor.
        /// </summary>
        private void StopLoadingAVI()
        {
            if (!_LoadingAVIRunning)
                return;


            if (null != currentApp)
                currentApp.AddLog("MainWindow::StopLoadingAVI");

            PlayVideoImage.Visibility = System.Windows.Visibility.Hidden;
            m_SimplePlayer.Clear();
            Cursor = _OldCursor;

            _LoadingAVIRunning = false;
        }

        /// <summary>
        /// The drop prompt appears only when no clip is loaded.
        /// </summary>
        private void ShowDropVideo()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::ShowDropVideo");

            if (Mode != UIMode.NoneMode)
                return;
            ShowHomeStateWindow(true);
        }

        private void HideDropVideo()
        {
        }

        /// <summary>
        /// .NET cannot abort a thread (Thread.Abort throws), so a live worker is waited for.
        /// </summary>
        private void AbortCurrentAliveThreads()
        {
            // Join blocks the calling thread until each live worker ends, the slideshow thread
            // first.
            if (null != _SlideShowThread && _SlideShowThread.IsAlive)
                _SlideShowThread.Join();
            if (null != _OpenVideoThread && _OpenVideoThread.IsAlive)
                _OpenVideoThread.Join();
        }

        /// <summary>
        /// Runs from the dispatcher after OpenVideoWithoutCheck has closed the previous clip. It
        /// reads the video size, opens the clip at that size, rebuilds the project and menus, stops
        /// the loader, collects garbage and starts the fade-in. The fade-in's completion handler
        /// ends the open.
        /// </summary>
        void OpenVideoProc(object videoPath)
        {
            try
            {
                _isFitToScreen = currentApp.settings.isFitToScreen;
                Size videoSize = Document.GetVideoSize((string)videoPath);
                _DocumentManager.OpenVideo((int)videoSize.Width, (int)videoSize.Height, (string)videoPath);
                SetVideoWindowsPosition();

                InitProject();
                FillMenuWithProjects();
                UpdateMenuHeader();
                UpdateClipLength();
                StopLoadingAVI();
                GCCollect();
                StartFadingInTimeline();
                UpdateCaption();
                UpdateFitToScreenTip();
            }
            catch (Exception e)
            {
                currentApp.AddLog(e.StackTrace);
                ShowErrorMessage(e, Application.Current.Resources["ErrOpenVideo"] as String);

                _busyIndicator.IsBusy = false;
                FadingInCompleted = true;
                StopLoadingAVI();
                _DocumentManager.CloseVideo();
                Mode = UIMode.NoneMode;
                UpdateCaption();
                UpdateClipLength();
                UpdateMenuHeader();
                ShowDropVideo();
            }
        }

        /// <summary>
        /// Order matters: the current clip is saved before it is closed, and the loader starts
        /// before OpenVideoProc is queued. A true result means only that the open was queued;
        /// failures inside OpenVideoProc are reported there.
        /// </summary>
        private bool OpenVideoWithoutCheck(string videoPath)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::OpenVideoWithoutCheck");

            try
            {
                InitPreviewWndWithForms();
                HideDropVideo();

                SaveVideo();

                CloseVideo();

                StartLoadingAVI();

                Dispatcher.BeginInvoke(DispatcherPriority.Send, new DragDropClipHandler(OpenVideoProc), videoPath);
            }
            catch (Exception e)
            {
                currentApp.AddLog(e.StackTrace);
                ShowErrorMessage(e, Application.Current.Resources["ErrOpenVideo"] as String);
                StopLoadingAVI();
                ShowDropVideo();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The support check comes first, so an unsupported file leaves the current clip untouched
        /// because nothing has been saved or closed yet.
        /// </summary>
        public bool OpenVideo(string videoPath)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::OpenVideo");

            try
            {
                if (!CheckVideoSupported(videoPath))
                {
                    return false;
                }

                if (!OpenVideoWithoutCheck(videoPath))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrOpenVideo"] as String);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The busy flag doubles as a re-entrancy guard, so calls during a dialog or another open
        /// return false. Reopening the clip already loaded is refused; the paths are compared
        /// ignoring case.
        /// </summary>
        public bool OpenVideoWithAnimation(string videoPath)
        {
            if (_busyIndicator.IsBusy)
                return false;

            if (null != currentApp)
                currentApp.AddLog("MainWindow::OpenVideoWithAnimation");

            _busyIndicator.IsBusy = true;
            String curVideoPath = _DocumentManager.CurVideoPath;

            if (!string.IsNullOrEmpty(curVideoPath) && (string.Compare(curVideoPath, videoPath, true) == 0))
            {
                _busyIndicator.IsBusy = false;
                return false;
            }

            // FadingInCompleted stays false until FadingInClockGroup_Completed or a failure path
            // sets it. On success the busy flag likewise stays raised until that handler runs.
            FadingInCompleted = false;

            if (!OpenVideo(videoPath))
            {
                FadingInCompleted = true;
                _busyIndicator.IsBusy = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Covers the view with a snapshot in ImageRectangle and keeps the old fill in
        /// _RectOldBrush for the completion handler to restore. It then starts the FadingInTimeline
        /// storyboard from the window resources. Without that resource no completion handler is
        /// attached.
        /// </summary>
        private void StartFadingInTimeline()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::StartFadingInTimeline");

            BitmapSource bmp = SnapShot();
            _RectNewBrush = new ImageBrush(bmp);
            _RectOldBrush = ImageRectangle.Fill;
            ImageRectangle.Fill = _RectNewBrush;

            ImageRectangle.Visibility = Visibility.Visible;

            _Storyboard = this.Resources["FadingInTimeline"] as Storyboard;
            if (null != _Storyboard)
            {
                // Begins the storyboard as controllable.
                _Storyboard.Begin(this, true);
                _ClockGroup = _Storyboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(FadingInClockGroup_Completed);
            }
        }

        /// <summary>
        /// Enters VideoPreviewMode and removes the snapshot overlay. It then plays or pauses
        /// according to autoPlayVideo, and only after that sets FadingInCompleted and clears the
        /// busy flag.
        /// </summary>
        private void FadingInClockGroup_Completed(object sender, EventArgs e)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::FadingInClockGroup_Completed");

            Mode = UIMode.VideoPreviewMode;

            ImageRectangle.Visibility = Visibility.Hidden;
            ImageRectangle.Fill = _RectOldBrush;

            _NewBrush = null;
            _RectNewBrush = null;

            if (autoPlayVideo)
            {
                Play();
            }
            else
            {
                Pause();
            }

            FadingInCompleted = true;

            _busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Clears the project menu, deletes the clip through the document manager and resets the
        /// window to its empty state. Any exception shows the ErrDelVideo alert instead.
        /// </summary>
        private void DeleteVideo()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::DeleteVideo");

            try
            {
                ClearProjectsFromMenu();

                _DocumentManager.DeleteVideo();

                Mode = UIMode.NoneMode;

                ShowDropVideo();

                UpdateMenuHeader();

                UpdateClipLength();
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrDelVideo"] as String);
            }
        }

        private void ShowErrorMessage(string message)
        {
            ShowErrorMessage(null, message);
        }

        /// <summary>
        /// Raises the busy flag for the alert and clears it afterwards, so the flag is false on
        /// return whatever it was before.
        /// </summary>
        private void ShowErrorMessage(Exception e, string message)
        {
            StringBuilder strInfo = new StringBuilder();
            strInfo.Append(message);

            _busyIndicator.IsBusy = true;

            UtilityFunctions.ShowAlertDialog(this,
                                             Application.Current.Resources["ApplicationName"] as string,
                                             strInfo.ToString(),
                                             AlertDialog.AlertButtons.AB_OK);
            _busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Mode becomes NoneMode before the document manager closes the clip, so slider updates
        /// that arrive afterwards return early.
        /// </summary>
        private void CloseVideo()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::CloseVideo");

            Mode = UIMode.NoneMode;

            ClearProjectsFromMenu();
            _DocumentManager.CloseVideo();
        }

        /// <summary>
        /// Collects generation 0, waits for pending finalizers, then runs a full collection through
        /// MaxGeneration so objects released by finalizers can be reclaimed. Exceptions are
        /// ignored.
        /// </summary>
        private void GCCollect()
        {
            try
            {
                System.GC.Collect(0);
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect((int)System.GC.MaxGeneration);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Metadata is saved only outside slideshow mode, for an existing project that is not
        /// backed and has dirty metadata. Masks are pushed into the project and the video is saved
        /// every time.
        /// </summary>
        private void SaveVideo()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::SaveVideo");

            if (UIMode.SlideshowMode != Mode &&
                null != _DocumentManager.CurProject &&
                !_DocumentManager.CurProject.IsBacked &&
                _DocumentManager.CurProject.IsMetadataDirty)
            {
                _DocumentManager.SaveMetadata();
            }

            SetMasksToProject();
            _DocumentManager.SaveVideo();
        }

        /// <summary>
        /// Asks for a .wmv target and rejects drives that are neither fixed nor removable. It saves
        /// the project and builds the movie, then rejects an empty movie or too little free space
        /// before running the transcoding dialog. Each early return calls EndTempPause to undo
        /// BeginTempPause.
        /// </summary>
        private void ExportVideo()
        {

            if (null != currentApp)
                currentApp.AddLog("MainWindow::ExportVideo");

            BeginTempPause();
            SaveFileDialog selectExportVideoDialog = new SaveFileDialog();
            try
            {
                if (null != currentApp)
                    selectExportVideoDialog.InitialDirectory = currentApp.settings.videoPath;
                selectExportVideoDialog.Filter = String.Format("Video Files(*.wmv)|*.wmv");
                selectExportVideoDialog.DefaultExt = "wmv";
                selectExportVideoDialog.Title = Application.Current.Resources["ExportVideoTitle"] as String;
                // The FileOk handler refuses the open clip's own path before the dialog can close.
                selectExportVideoDialog.FileOk += new System.ComponentModel.CancelEventHandler(SelectExportVideoDialog_FileOk);

                _busyIndicator.IsBusy = true;
                // ShowDialog returns a nullable bool; a cancelled dialog gives false.
                if (!(bool)selectExportVideoDialog.ShowDialog(Application.Current.MainWindow))
                {
                    EndTempPause();
                    _busyIndicator.IsBusy = false;
                    return;
                }
                _busyIndicator.IsBusy = false;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrSelectFile"] as String);
                EndTempPause();
                return;
            }


            if (!IsFixedOrRemovableDrive(selectExportVideoDialog.FileName))
            {
                _busyIndicator.IsBusy = true;
                UtilityFunctions.ShowAlertDialog(this,
                                                 Application.Current.Resources["ApplicationName"] as string,
                                                 Application.Current.Resources["ErrSelectDrive"] as String,
                                                 AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
                EndTempPause();
                return;
            }

            SaveCurProject();

            Movie movie;
            // The ad file from RestoreAdFile goes into the export only when the setting is on and
            // IsTUDBuild is false.
            if (currentApp.settings.isShowValletraAd && !UtilityFunctions.IsTUDBuild())
            {
                movie = _DocumentManager.CurProject.Export(RestoreAdFile());
            }
            else
            {
                movie = _DocumentManager.CurProject.Export(null);
            }

            // A movie with zero frames is refused with the ErrAllFrameDeleted alert.
            if (0 == movie.Duration.FrameNumber)
            {
                _busyIndicator.IsBusy = true;
                UtilityFunctions.ShowAlertDialog(
                    this,
                    Application.Current.Resources["ApplicationName"] as string,
                    Application.Current.Resources["ErrAllFrameDeleted"] as String,
                    AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
                EndTempPause();
                return;
            }

            if (!VerifyFreeSpace(movie, selectExportVideoDialog.FileName))
            {
                // The alert names the root of the target, e.g. "D:\" for D:\Videos\a.wmv.
                String ExportDrive = Path.GetPathRoot(selectExportVideoDialog.FileName);

                _busyIndicator.IsBusy = true;
                UtilityFunctions.ShowAlertDialog(this,
                                                 Application.Current.Resources["ApplicationName"] as string,
                                                 string.Format(Application.Current.Resources["NoEnoughSpace"] as String, ExportDrive),
                                                 AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
                EndTempPause();
                return;
            }

            // The chosen folder becomes the initial directory for the next export.
            if (null != currentApp)
                currentApp.settings.videoPath = Path.GetDirectoryName(selectExportVideoDialog.FileName);

            _DocumentManager.Exporter.AddMovie(movie);
            // Calls the five-argument overload with high quality on, upload off and no
            // LimitedCondition.
            ExportVideo(_DocumentManager.Exporter, selectExportVideoDialog.FileName, true, false, null);
            EndTempPause();
        }

        public void OpenNewVideo()
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::OpenNewVideo");

            string[] fileNames;

            if (GetFileNames("video", out fileNames))
            {
                // Only the first chosen file is opened.
                OpenVideoWithAnimation(fileNames[0]);
            }
        }

        public void ShowOptionsDialog()
        {
            try
            {
                // The edit mode is captured before the dialog so a change it saves can be
                // detected. If ConfirmSwitch declines the switch, the old mode is written back and
                // saved.
                ApplicationSettings.EditMode lastEditMode = _editMode;

                OptionsDialog optionsDlg = new OptionsDialog(_DocumentManager);
                optionsDlg.Owner = this;

                SetDlgPosition(optionsDlg);
                _CurDialog = optionsDlg;

                _busyIndicator.IsBusy = true;

                bool result = optionsDlg.ShowDialog().Value;

                _busyIndicator.IsBusy = false;

                ApplicationSettings.EditMode curEditMode = currentApp.settings.editMode;
                if (result && curEditMode != lastEditMode)
                {
                    if (ConfirmSwitch(lastEditMode, curEditMode))
                        SetEditMode(curEditMode);
                    else
                    {
                        currentApp.settings.editMode = lastEditMode;
                        currentApp.settings.SaveSettings();
                    }
                }

                // When the dialog reports UACRequired and a project is open, each player is seeked
                // to its own position, then the UI thread sleeps 1.2 s. The preview player is
                // seeked only outside slideshow mode.
                if (true == optionsDlg.UACRequired)
                {
                    if (_DocumentManager.CurProject != null)
                    {
                        _DocumentManager.EditPlayer.Seek(_DocumentManager.EditPlayer.Position);
                        if (_DocumentManager.CurProject.Mode != DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW)
                        {
                            _DocumentManager.PreviewPlayer.Seek(_DocumentManager.PreviewPlayer.Position);
                        }
                        System.Threading.Thread.Sleep(1200);
                    }
                }
            }

            catch (Exception ex)
            {
                // Any exception here shows its Message as an alert.
                _busyIndicator.IsBusy = true;
                UtilityFunctions.ShowAlertDialog(this,
                                                 Application.Current.Resources["ApplicationName"] as string,
                                                 ex.Message,
                                                 AlertDialog.AlertButtons.AB_OK);

                _busyIndicator.IsBusy = false;
            }
        }

        /// <summary>
        /// Same as the five-argument overload with high quality off.
        /// </summary>
        private bool ExportVideo(IExporter exporter, string exportPath, bool bUpload, LimitedCondition lc)
        {
            return ExportVideo(exporter, exportPath, false, bUpload, lc);
        }

        /// <summary>
        /// Runs TranscodingDialog modally, with _TranscodingDlg pointing to it while it is open,
        /// and returns its dialog result. After an export error the exporter is replaced with a new
        /// MovieExporter. An exception returns false after the ErrTranscoding alert.
        /// </summary>
        private bool ExportVideo(IExporter exporter, string exportPath, bool bHighQuality, bool bUpload, LimitedCondition lc)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::ExportVideo");
            bool res = false;
            try
            {
                TranscodingDialog transcodingDlg = new TranscodingDialog(_DocumentManager.CurProject, exporter, exportPath, bHighQuality, bUpload, lc);
                transcodingDlg.Owner = this;

                SetDlgPosition(transcodingDlg);
                _CurDialog = transcodingDlg;

                _TranscodingDlg = transcodingDlg;
                _busyIndicator.IsBusy = true;
                res = (bool)transcodingDlg.ShowDialog();

                if (transcodingDlg.IsExportError)
                {
                    _DocumentManager.Exporter = null;
                    _DocumentManager.Exporter = new MovieExporter();
                }

                _TranscodingDlg = null;
                _busyIndicator.IsBusy = false;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, Application.Current.Resources["ErrTranscoding"] as String);
                return false;
            }

            return res;
        }

        private void SelectExportVideoDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a SaveFileDialog sender is handled.
            SaveFileDialog curDialog = sender as SaveFileDialog;

            if (null == curDialog)
                return;

            // The comparison ignores case. A match with the open clip's path is refused, and
            // e.Cancel keeps the dialog open for another name.
            if (string.Compare(curDialog.FileName, _DocumentManager.CurVideoPath, true) == 0)
            {
                _busyIndicator.IsBusy = true;
                UtilityFunctions.ShowAlertDialog(this,
                                                 Application.Current.Resources["ApplicationName"] as string,
                                                 Application.Current.Resources["ErrSameAsCurVideo"] as String,
                                                 AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns the free bytes on the drive holding path, e.g. root "C:\" for C:\out\a.wmv. It
        /// returns 0 for a null or empty path, or for a path with no root such as a bare
        /// "clip.wmv". TotalFreeSpace counts all free space on the volume, ignoring the per-user
        /// quota that AvailableFreeSpace would respect.
        /// </summary>
        public static long GetDriveFreeSpace(string path)
        {
            if (string.IsNullOrEmpty(path))
                return 0;

            string rootDir = Path.GetPathRoot(path);
            if (string.IsNullOrEmpty(rootDir))
                return 0;

            DriveInfo di = new DriveInfo(rootDir);
            return di.TotalFreeSpace;
        }

        private bool PromptProjectName(String initName, bool isRename, string hintText, out String newName)
        {
            if (null != currentApp)
                currentApp.AddLog("MainWindow::PromptProjectName");

            // newName starts as initName, so a cancelled dialog returns false with the original
            // name.
            newName = initName;

            NameDialog nameDialog = new NameDialog(_DocumentManager, isRename, hintText);
            nameDialog.ProjectName = initName;
            nameDialog.Owner = Application.Current.MainWindow;

            SetDlgPosition(nameDialog);
            _CurDialog = nameDialog;

            _busyIndicator.IsBusy = true;
            if (nameDialog.ShowDialog().Value == true)
            {
                newName = nameDialog.ProjectName;
                _busyIndicator.IsBusy = false;
                return true;
            }
            else
            {
                _busyIndicator.IsBusy = false;
                return false;
            }
        }
    }
}
