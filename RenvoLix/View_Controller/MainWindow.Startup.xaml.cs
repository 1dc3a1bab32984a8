/*
 * Handles the main window's startup and several of its runtime hooks. WPF raises Loaded before
 * ContentRendered. On Loaded the window registers for session notifications, closes the splash
 * window, hooks an upload job listener, and sets up the track control, tooltip placement, volume
 * and window styles. On ContentRendered it starts the "OnLoaded" storyboard and checks the screen
 * resolution. It may show a first-launch dialog, then either opens the file path stored in the
 * application properties or shows the home screen. The rest wires playback tooltips,
 * routed-command bindings and mute handling, and drives a chain of upload callbacks that starts
 * each queued upload in turn and shows the results once the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;

using RenvoLix;
using RenvoLix.Model;
using RenvoLix.Utilities;
using RenvoLix.CommonControls;
using RenvoLix.Model.MediaShareAdapter;
using MediaShareAdapter = RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller
{
    #region MainWindowView

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Event Handling
        /// <summary>
        /// initialize the MainWindow relative controls, something like animation etc. when this WINDOW is rendered
        /// </summary>
        void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            // add log ....
            if (null != currentApp)
            {
                currentApp.AddLog("MainWindow::MainWindow_ContentRendered");
            } // end of if

            // try opening something like animation inside of xaml file when the main window would be displayed in this event handling
            _Storyboard = DocumentRoot.Resources["OnLoaded"] as Storyboard;
            if (null != _Storyboard)
            {
                // The clock is created separately from Begin and kept in _ClockGroup, so other
                // members of the class can reach the running timeline through that field.
                _ClockGroup = _Storyboard.CreateClock();
                _Storyboard.Begin(this);
            }
            
            // check the current screen resolution
            if (!UtilityFunctions.CheckScreenResolution())
            {
                // The alert is modal, so shutdown is requested only after the user dismisses it.
                UtilityFunctions.ShowAlertDialog(this, 
                    (Application.Current.Resources["ApplicationName"] as string),
                    (Application.Current.Resources["ErrScreenResolution"] as string),
                    AlertDialog.AlertButtons.AB_OK);

                // Shutdown does not end this method on its own; the return below stops the
                // file-opening and home-screen steps from running once shutdown has been
                // requested.
                Application.Current.Shutdown();

                return;
            }

            #region Launching the first time dialog window only at the NDE build
            // The dialog appears only when all three conditions hold: the application exists, its
            // settings still flag a first launch, and the build check passes.
            if (null != currentApp && currentApp.settings.isFirstLaunch && UtilityFunctions.IsNDEBuild())
            {
                // The dialog gets the same document manager the window uses, so changes it makes
                // there are visible to the window afterwards.
                FirstLaunchDialog firstLaunchDialog = new FirstLaunchDialog(_DocumentManager);
                firstLaunchDialog.Owner = this;

                // The dialog is positioned and recorded as the current dialog before ShowDialog,
                // because ShowDialog blocks until the dialog closes.
                SetDlgPosition(firstLaunchDialog);
                _CurDialog = firstLaunchDialog;
                // The busy indicator covers the main window for as long as the modal dialog is
                // open and is cleared once ShowDialog returns.
                _busyIndicator.IsBusy = true;
                firstLaunchDialog.ShowDialog();
                _busyIndicator.IsBusy = false;
            }
            #endregion

            /*
             * Launch the main window ...
             */
            object obj = Application.Current.Properties["OpenFilePath"];
            // A null property means no file was passed at startup, and the else branch at the end
            // shows the home screen instead.
            if (null != obj)
            {
                // The "as" cast turns a non-string value into null, so that case falls into the
                // empty-path branch and shows the home screen too.
                string filePath = obj as string;
                if (!string.IsNullOrEmpty(filePath))
                {
                    // The analyser classifies the single path against the current Mode and reports
                    // the mode to switch to in ModeToSet.
                    MediaFilesAnalyser anaylser = new MediaFilesAnalyser();
                    
                    // The path is wrapped in a one-element array because DifferMediaFiles takes a
                    // list of files.
                    anaylser.DifferMediaFiles(new string[] { filePath }, Mode);

                    // auto play the windows explorer opened file
                    if (UIMode.UnknownMode == anaylser.ModeToSet)
                    {
                        // to show home state window of main window
                        ShowHomeStateWindow(true);

                        // The home screen is shown before the alert, so the user is left on the
                        // home screen after dismissing the "not supported" message.
                        _busyIndicator.IsBusy = true;
                        UtilityFunctions.ShowAlertDialog(this,
                        (Application.Current.Resources["ApplicationName"] as string),
                        (Application.Current.Resources["FileNotSupportedWarning"]) as string,
                        AlertDialog.AlertButtons.AB_OK);
                        // Each exit path sets IsOwnerContentRendered on homeStateWindow. The
                        // screen-resolution failure is the only path that returns without setting
                        // it.
                        _busyIndicator.IsBusy = false;

                        // set the flag
                        homeStateWindow.IsOwnerContentRendered = true;

                        // Returning here skips autoPlayVideo and ResolveMedia, so an unsupported
                        // file is never opened.
                        return;
                    } // end of if else

                    // The flag is set before ResolveMedia so that the media it resolves can begin
                    // playing automatically.
                    autoPlayVideo = true;
                    ResolveMedia(anaylser);

                    // set the flag
                    homeStateWindow.IsOwnerContentRendered = true;
                }
                else // automatically goes into the home screen state
                {
                    // A non-null property that is empty or not a string lands here and behaves the
                    // same as having no file at all.
                    ShowHomeStateWindow(true);

                    // set the flag
                    homeStateWindow.IsOwnerContentRendered = true;

                } // end of if/else .
            }
            else
            {
                ShowHomeStateWindow(true);

                // set the flag
                homeStateWindow.IsOwnerContentRendered = true;
            }

          
        }

        /// <summary>
        /// Actually, this action means closing the loading window after main WINDOW has been displayed
        /// </summary>
        void CloseSplashClockGroup_Completed(object sender, EventArgs e)
        {
            // add log .....
            if (null != currentApp)
            {
                // Closing the splash through CloseSplash keeps this handler harmless even if
                // Loaded has already closed the splash.
                currentApp.AddLog("MainWindow::CloseSplashClockGroup_Completed");
            }

            // CloseSplash is also called from MainWindow_Loaded; whichever call comes second finds
            // the splash reference already cleared and does nothing.
            CloseSplash();
        }//end

        /// <summary>
        /// close the loading WINDOW
        /// </summary>
        private void CloseSplash() 
        { 
            // The splash window is owned by the application object, not by this window, so its
            // reference is read from MainApplication.
            SplashWindow process = ((MainApplication)Application.Current).SplashWnd; 
            // A null reference means the splash was never shown or has already been closed.
            if (null != process) 
            { 
                ((MainApplication)Application.Current).SplashWnd = null;
                // The application's reference is cleared before Close, so a second CloseSplash
                // call sees null and does not try to close the window again.
                process.Close();
            } 
        }

        /// <summary>
        /// initialize the main window ...
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // add log ....
            if (null != currentApp)
            {
                currentApp.AddLog("MainWindow::MainWindow_Loaded");
            }

            // The test passes for Win32NT platforms with version 5.1 or later. For example, 5.0
            // fails the minor check, 5.1 passes it, and 6.0 passes on the major check alone.
            bool isWin2KManOrHigher = (Environment.OSVersion.Platform == 
                                       PlatformID.Win32NT)
                                       &&
                                       ((Environment.OSVersion.Version.Major > 5)
                                       ||
                                        ((Environment.OSVersion.Version.Major == 5)
                                          && (Environment.OSVersion.Version.Minor >= 1)));

            if (isWin2KManOrHigher) 
            {
                // The native handle exists by the time Loaded fires, so WindowInteropHelper
                // returns a usable HWND here.
                IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                Win32Functions.WTSRegisterSessionNotification(hWnd, 0);
                // m_bSessionRegistered records that the registration succeeded, so other code in
                // the class can tell whether session notifications were requested for this window.
                m_bSessionRegistered = true;
                Logger.Instance.AddLog("WTSRegisterSessionNotification called");
            }

            // track it ...
            _LeftTopPoint.X = this.Left;
            _LeftTopPoint.Y = this.Top;
            
            CloseSplash();
            // The listener receives this window, which is how the uploader's callbacks reach
            // OnJobStartHandler, OnProgressHandler and the complete and cancel handlers below.
            _jobListener = new MediaShareAdapter.JobListener(this);
            _DocumentManager._UploaderImpl.RegisterListener(_jobListener);
            // Uploader logging follows the isTransferData setting read once here at load time.
            _DocumentManager._UploaderImpl.EnableLogging(currentApp.settings.isTransferData);

            _TrackControlSwitchManager = new TrackControlSwitchManager();
            // The manager starts with a switcher built around NoneTrackControl, which matches the
            // NoneMode set just below.
            _TrackControlSwitchManager.TrackControlSwitcher = new NoneTrackControlSwither(_TrackControlSwitchManager, NoneTrackControl);

            // Setting Mode here gives the later ContentRendered handler a defined mode to pass to
            // the media analyser.
            Mode = UIMode.NoneMode; 
            
            // initialize tooltip configure
            ObjectDataProvider tempObj = Application.Current.Resources["CustomPlacement"] as ObjectDataProvider;
            // CustomPlacement is taken from the ObjectDataProvider's Data. It must be resolved
            // before ShowToolTip is called below, or that call finds _CustomPlacement null and
            // skips it.
            if (null != tempObj)
            {
                _CustomPlacement = tempObj.Data as CustomPlacement;
            }

            // InitVolumeControl applies the saved volume and mute settings to the control.
            InitVolumeControl();

            // build for TUD .............
            if (!UtilityFunctions.IsTUDBuild())
            {
                // In non-TUD builds the logo is collapsed and the caption falls back to the
                // ApplicationName resource string.
                allanor_logo.Visibility = Visibility.Collapsed;
                CaptionText.Text = Application.Current.Resources["ApplicationName"] as string;
            }

            // The saved tooltip preference is applied to the window, the custom placement and the
            // volume control in one call.
            ShowToolTip(currentApp.settings.isShowTooltips);

            // Window styles are changed last, once the native handle exists.
            SetWindowStyles();

            return;
        }

        private void SetWindowStyles()
        {
            #region Method1
            // Both style changes below read the current value from this handle, clear some bits
            // and write the result back.
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            // remove the caption, sizing border and maximize box of this main window ...
            int style1 = Win32Functions.GetWindowLong(hwnd, -16);
            // AND-ing with the complement of the constant clears only the bits set in that
            // constant and leaves every other style bit as it was.
            int mask1 = ~0x00C50000;

            style1 &= mask1;
            // The modified style is written back through the same index that was read, so bits
            // outside the mask are preserved.
            Win32Functions.SetWindowLong(hwnd, -16, style1);

            // remove the raised window edge ...
            int style2 = Win32Functions.GetWindowLong(hwnd, -20);
            // The same read, mask and write pattern runs here on the second style index.
            int mask2 = ~0x00000100;
            style2 &= mask2;

            Win32Functions.SetWindowLong(hwnd, -20, style2);

            #endregion
        }

        /// <summary>
        /// Walks the visual tree below myVisual depth-first and sets Focusable on every UIElement
        /// it finds. myVisual itself is not changed; only its descendants are.
        /// </summary>
        private void SetFocusable(Visual myVisual, bool bFocusable)
        {
            // The child count is read again on every pass; a visual with no children ends the
            // recursion.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++ )
            {
                Visual curVisual = (Visual)VisualTreeHelper.GetChild(myVisual, i);
                
                // Visuals that are not UIElements have no Focusable property and are skipped, but
                // their own children are still visited by the recursive call below.
                UIElement tmpElement = curVisual as UIElement;
                if (null != tmpElement)
                {
                    tmpElement.Focusable = bFocusable;
                }

                SetFocusable(curVisual, bFocusable);
            }
        }

        /// <summary>
        /// Stores the preference in _ShowToolTip, which playButtons_MouseEnter reads, and passes it
        /// to the custom placement and the volume control.
        /// </summary>
        public void ShowToolTip(bool show)
        {
            _ShowToolTip = show;
            // The placement can be null if the CustomPlacement resource was missing when Loaded
            // ran.
            if (null != _CustomPlacement)
            {
                _CustomPlacement.ShowToolTip(show);
            }
            volumeControl.ShowToolTip(show);
        }

        private void playButtons_MouseEnter(object sender, MouseEventArgs e)
        { 
            // add log ....
            if (null != currentApp)
            {
                currentApp.AddLog("MainWindow::playButtons_MouseEnter");
            }

            // When tooltips are off the handler returns before opening ToolTipPopup, so no tooltip
            // is shown.
            if (!_ShowToolTip)
            { 
                 //do nothing ...
                return;
            }
            // The text is chosen by comparing sender against each playback button; the frame-step
            // buttons get two resource strings joined by a CRLF line break.
            if (sender == playButton)
            {
                ToolTipTextBlock.Text = Application.Current.Resources["playButtonToolTip"] as string;
            }
            else if (sender == prevFrameButton)
            {
                ToolTipTextBlock.Text = Application.Current.Resources["prevFrameButtonToolTip"] as string;
                ToolTipTextBlock.Text += "\r\n";
                ToolTipTextBlock.Text += Application.Current.Resources["prevFrameButtonToolTip1"] as string;
            }
            else if (sender == nextFrameButton)
            {
                ToolTipTextBlock.Text = Application.Current.Resources["nextFrameButtonToolTip"] as string;
                ToolTipTextBlock.Text += "\r\n";
                ToolTipTextBlock.Text += Application.Current.Resources["nextFrameButtonToolTip1"] as string;
            }
            else if (sender == rwButton)
            {
                ToolTipTextBlock.Text = Application.Current.Resources["rwButtonToolTip"] as string;
            }
            else if (sender == ffButton)
            {
                ToolTipTextBlock.Text = Application.Current.Resources["ffButtonToolTip"] as string;
            }
            else if (sender == scissorsButton)
            {
                ToolTipTextBlock.Text = Application.Current.Resources["scissorsButtonToolTip"] as string;
                ToolTipTextBlock.Text += "\r\n";
                // The second line depends on the current edit mode. Keep mode uses one string, and
                // both Cut and Delete modes share the cut string. Any other mode leaves only the
                // first line followed by the line break.
                if (_editMode == ApplicationSettings.EditMode.KeepMode)
                {
                    ToolTipTextBlock.Text += Application.Current.Resources["scissorsButtonKeepToolTip"] as string;
                }
                else if (_editMode == ApplicationSettings.EditMode.CutMode || 
                         _editMode == ApplicationSettings.EditMode.DeleteMode)
                {
                    ToolTipTextBlock.Text += Application.Current.Resources["scissorsButtonCutToolTip"] as string;
                }

                
            }
            else
            {
                // A sender that matches none of the buttons still opens the popup, but with empty
                // text.
                ToolTipTextBlock.Text = string.Empty;
            }

            ToolTipPopup.IsOpen = true;
        }

        private void playButtons_MouseLeave(object sender, MouseEventArgs e)
        {
            // add log ....
            if (null != currentApp)
            {
                currentApp.AddLog("MainWindow::playButtons_MouseLeave");
            }

            // The popup is closed on every leave, even when tooltips were off and it was never
            // opened.
            ToolTipPopup.IsOpen = false;
        }

        private bool Incude_allanor(List<UploadStatistics> statistics)
        {
            foreach (UploadStatistics st in statistics)
            {
                // This returns true only for a successful ALLANOR-host upload; an empty list gives
                // false.
                if (eHostIdentity.ALLANOR == st.info.plugin.host.GetIdentity() && st.isSuccess)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the embed instructions of the first successful upload whose host is MICROSOFT.
        /// When no entry matches, it returns false and embedInstructions stays null.
        /// </summary>
        private bool GetSilverlightEmbedInstructions(List<UploadStatistics> statistics, out string[] embedInstructions)
        {
            embedInstructions = null;
            foreach (UploadStatistics st in statistics)
            {
                if (eHostIdentity.MICROSOFT == st.info.plugin.host.GetIdentity() && st.isSuccess)
                {
                    embedInstructions = st.embedInstructions;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the local media file behind each upload entry, whether or not that upload
        /// succeeded, when the isDeleteUploadTempFile setting is on.
        /// </summary>
        private void DeleteUploadTemporaryFile(List<UploadStatistics> statistics)
        {
            if (null == statistics) {
                // A null list throws, while an empty list deletes nothing.
                throw new ArgumentNullException("No statistics data about upload!");
            }
            if (false == currentApp.settings.isDeleteUploadTempFile)
            {
                return;
            }
            foreach (UploadStatistics st in statistics)
            {
                string filePath;
                // The path is read from each entry's plugin media object before it is checked for
                // existence.
                st.info.plugin.media.GetFilePath(out filePath);
                FileInfo fileInfo = new FileInfo(filePath);
                // A file that no longer exists is skipped without any message.
                if (fileInfo.Exists)
                {
                    try
                    {
                        fileInfo.Delete();
                    }
                    catch(Exception ex)
                    {
                        // Only I/O and access errors are reported to the user; any other exception
                        // is rethrown with "throw;", which keeps its original stack trace.
                        if (!(ex is IOException || ex is UnauthorizedAccessException))
                        {
                            throw;
                        }
                        // The window is restored from minimized so the alert is visible. One alert
                        // appears for each file that fails to delete.
                        if (WindowState.Minimized == WindowState)
                        {
                            WindowState = WindowState.Normal;
                        }

                        // error in deleting the file
                        UtilityFunctions.ShowAlertDialog(this, 
                                                  Application.Current.Resources["MainApplication"] as string,
                                                  Application.Current.Resources["ErrDelUploadTempFile"] as string, 
                                                  AlertDialog.AlertButtons.AB_OK);
                    }
                }
            }
        }
        /// <summary>
        /// Shows the results once all queued uploads have finished. Playback is paused and the busy
        /// indicator is shown while up to two modal windows are open, then temporary files are
        /// removed and the earlier state is restored.
        /// </summary>
        private void ShowSuccessUploadStatistics()
        {
            if (null != currentApp)
            {
                currentApp.AddLog("MainWindow::ShowSuceessUploadStatistics");
            }

            #region retrieve the statistics data and dispose the successfully uploaded file ....
            List<UploadStatistics> statistics;
            // iterate over all successfully uploaded items
            List<string> playURLs = new List<string>();

            // The uploader fills the statistics list with one entry per upload; the list is read
            // here and passed to the helpers below.
            _DocumentManager._UploaderImpl.AttachStatistics(out statistics);
            foreach (UploadStatistics st in statistics)
            {
                // Only successful uploads that returned a non-empty play URL are listed in the URL
                // window.
                if (st.isSuccess && !string.IsNullOrEmpty(st.playURL))
                {
                    playURLs.Add(st.playURL);
                }
            }
            #endregion
            // The pause state is saved first so that only a pause started by this method is ended
            // at the end. If playback was already temporarily paused, it stays paused.
            bool wasTempPaused = _TempPause;
            if (VideoCanControl && !wasTempPaused)
            {
                BeginTempPause();
            }
            // The busy state is saved and restored rather than cleared, because this method can
            // run while something else already shows the indicator.
            bool wasBusy = _busyIndicator.IsBusy;
            _busyIndicator.IsBusy = true;
            #region Pop-up silverlight embed etc.
            string[] embedInstructions;

            // The embed window is shown first and is modal, so the URL window below opens only
            // after it closes.
            if (GetSilverlightEmbedInstructions(statistics, out embedInstructions))
            {
                // restore the main window from minimized state
                if (WindowState.Minimized == WindowState)
                {
                    WindowState = WindowState.Normal;
                }

                // The instructions come from the first successful MICROSOFT-host entry found by
                // GetSilverlightEmbedInstructions.
                SilverlightWindow slw = new SilverlightWindow(embedInstructions);
                SetDlgPosition(slw);
                _CurDialog = slw;
                // Both dialogs are owned by the application's main window, so they stay in front
                // of it.
                slw.Owner = Application.Current.MainWindow;
                slw.ShowDialog();
            }
            #endregion
            
            #region pop up URL window
            // A successful upload to the ALLANOR host opens this window even when playURLs is empty.
            if (playURLs.Count != 0 || Incude_allanor(statistics))
            {
                // restore the main window from minimized state
                if (WindowState.Minimized == WindowState)
                {
                    WindowState = WindowState.Normal;
                }

                // The window receives only the collected play URLs, which can be an empty list
                // when the ALLANOR condition alone opened it.
                UploadCompletedWindow urlW = new UploadCompletedWindow(playURLs);
                SetDlgPosition(urlW);
                _CurDialog = urlW;
                urlW.Owner = Application.Current.MainWindow;
                urlW.ShowDialog();
            }
            #endregion

            #region check whether the temporary uploaded file should be removed
            // Deletion runs after both dialogs have closed, so the files are still on disk while
            // the results are shown.
            DeleteUploadTemporaryFile(statistics);
            #endregion
            // The busy state and the pause are restored in reverse order of how they were set at
            // the start.
            _busyIndicator.IsBusy = wasBusy;
            // VideoCanControl is read again here. The pause is ended only if it was not already in
            // place before this method began.
            if (VideoCanControl && !wasTempPaused)
            {
                EndTempPause();
            }
        }
        #region upload event handling
        /// <summary>
        /// A MediaShare::OnProgress abstraction method that is used to change the upload indicator percentage
        /// </summary>
        /// <param name="progress">specifies the current uploading percentage</param>
        public void OnProgressHandler(int progress)
        {
            // The percentage goes straight to FormatProgressBarInfo; this handler does no checking
            // of its own.
            FormatProgressBarInfo(progress);
        }

        /// <summary>
        /// MediaShare::OnDeleteJob abstraciton method
        /// </summary>
        /// <param name="index">specifies which job to be deleted</param>
        public void OnJobDeleteHandler(int index)
        {
        }

        /// <summary>
        /// MediaShare::OnStart abstraction method
        /// </summary>
        public void OnJobStartHandler()
        {
            // The job counter is advanced and the bar reset to zero before the indicator is shown,
            // so a new job never shows the previous job's percentage.
            _CurrentJobIndex++;
            FormatProgressBarInfo(0);

            ShowUploadProgressIndicator(true);
        }

        /// <summary>
        /// MediaShare::OnJobComplete abstraction method: records the result of the current upload
        /// </summary>
        public void OnJobCompleteHandler(int succeeded, string mediaCookie, string details, string error, int errorCode)
        {
            // The result of the finished job is recorded before moving on, so it is included in
            // the list that AttachStatistics later returns.
            _DocumentManager._UploaderImpl.FinalizeStatistics(succeeded, mediaCookie);
            ResolveNextUpload();
        }

        /// <summary>
        /// MediaShare::OnJobCancel abstraction method: drops the current upload
        /// </summary>
        public void OnJobCancelHandler()
        {
            // The current upload is dropped, and the queue then moves on exactly as it does after
            // a completed job.
            _DocumentManager._UploaderImpl.AbortCurrentUpload();
            ResolveNextUpload();
        }

        /// <summary>
        /// Starts the next queued upload; once none is left, hides the indicator and shows the
        /// results.
        /// </summary>
        private void ResolveNextUpload()
        {
            // While jobs remain, ResolveNext starts the next one and the indicator stays visible.
            // Each job's complete or cancel callback returns here, so the results are shown only
            // once, after the last job.
            if (0 != _DocumentManager._UploaderImpl.CurrentPublishQueueSize)
            {
                _DocumentManager._UploaderImpl.ResolveNext();
                return;
            }
            // The indicator is hidden before the results, so it is no longer visible behind the
            // modal result windows.
            ShowUploadProgressIndicator(false);
            ShowSuccessUploadStatistics();
        }

        #endregion
        #endregion

        #region application interaction
        #region command binding
        public void CommandHandling()
        {
            // Existing bindings are cleared first, so calling this method again replaces the
            // window's bindings instead of adding a second set.
            this.CommandBindings.Clear();

            //
            // Corporate home page
            //
            CommandBinding visitWebSiteBinding = new CommandBinding(RenvoLixCommands.VisitWebSite);
            // CanExecute decides whether the command is enabled, and WPF uses that result to
            // enable or disable the logo bound to it below.
            visitWebSiteBinding.CanExecute += visitWebSiteBinding_CanExecute;
            visitWebSiteBinding.Executed += visitWebSiteBinding_Executed;
            this.CommandBindings.Add(visitWebSiteBinding);

            // Assigning the command to the control routes its click up to this window's binding.
            valletraLogo.Command = RenvoLixCommands.VisitWebSite;

            //
            // Help command
            //
            CommandBinding helpCmdBinding = new CommandBinding(ApplicationCommands.Help);
            // Help has no CanExecute handler, so WPF treats it as always executable for this
            // window.
            helpCmdBinding.Executed += helpCmdBinding_Executed;
            this.CommandBindings.Add(helpCmdBinding);
 
            //
            // play/pause command
            //
            MediaCommands.TogglePlayPause.InputGestures.Add(
                new KeyGesture(Key.Space));
            // The Space gesture above is added to the static MediaCommands.TogglePlayPause, so it
            // applies wherever that command is bound in the application.
            CommandBinding playpauseCmdBinding = new CommandBinding(MediaCommands.TogglePlayPause);
            playpauseCmdBinding.Executed += playpauseCmdBinding_Executed;
            playpauseCmdBinding.CanExecute += playpauseCmdBinding_CanExecute;
            this.CommandBindings.Add(playpauseCmdBinding);

            // playButton raises the command, and its enabled state follows
            // playpauseCmdBinding_CanExecute.
            playButton.Command = MediaCommands.TogglePlayPause;

            //
            // stop command
            //
            MediaCommands.Stop.InputGestures.Add(
                    new KeyGesture(Key.Space, ModifierKeys.Control));

            // Ctrl+Space is added for Stop. No button is given this command in this method.
            CommandBinding stopCmdBinding = new CommandBinding(MediaCommands.Stop);
            stopCmdBinding.Executed += stopCmdBinding_Executed;
            // Stop, fast forward, rewind and both frame steps use PreviewCanExecute. That event
            // tunnels and runs before CanExecute, and if a handler marks it handled, CanExecute is
            // not raised.
            stopCmdBinding.PreviewCanExecute += stopCmdBinding_PreviewCanExecute;
            this.CommandBindings.Add(stopCmdBinding);

            //
            // forward command
            //
            MediaCommands.FastForward.InputGestures.Add(
                          new KeyGesture(Key.Right, ModifierKeys.Control));
            // Ctrl+Right is added as the shortcut for fast forward.
            CommandBinding fastForwardCmdBinding = new CommandBinding(MediaCommands.FastForward);
            fastForwardCmdBinding.Executed += fastForwardCmdBinding_Executed;
            fastForwardCmdBinding.PreviewCanExecute += fastForwardCmdBinding_PreviewCanExecute;
            this.CommandBindings.Add(fastForwardCmdBinding);

            ffButton.Command = MediaCommands.FastForward;

            // 
            // backward command
            //
            MediaCommands.Rewind.InputGestures.Add(
                                      new KeyGesture(Key.Left, ModifierKeys.Control));
            // Ctrl+Left is added as the shortcut for rewind.
            CommandBinding rewindCmdBinding = new CommandBinding(MediaCommands.Rewind);
            rewindCmdBinding.Executed += rewindCmdBinding_Executed;
            rewindCmdBinding.PreviewCanExecute += rewindCmdBinding_PreviewCanExecute;
            this.CommandBindings.Add(rewindCmdBinding);

            rwButton.Command = MediaCommands.Rewind;

            //
            // step forward (stepFowrardBinding) command
            //
            CommandBinding stepForwardCmdBinding = new CommandBinding(RenvoLixCommands.StepForward);
            stepForwardCmdBinding.Executed += stepForwardCmdBinding_Executed;
            stepForwardCmdBinding.PreviewCanExecute += stepForwardCmdBinding_PreviewCanExecute;
            this.CommandBindings.Add(stepForwardCmdBinding);

            nextFrameButton.Command = RenvoLixCommands.StepForward;

            //
            // key step rewind (stepRewindBinding) command
            //
            CommandBinding stepRewindCmdBinding = new CommandBinding(RenvoLixCommands.StepRewind);
            stepRewindCmdBinding.Executed += stepRewindCmdBinding_Executed;
            stepRewindCmdBinding.PreviewCanExecute += stepRewindCmdBinding_PreviewCanExecute;
            this.CommandBindings.Add(stepRewindCmdBinding);

            prevFrameButton.Command = RenvoLixCommands.StepRewind;

            //
            // IncreaseVolume command
            //
            MediaCommands.IncreaseVolume.InputGestures.Add(
                                    new KeyGesture(Key.Add));
            // The keypad Add and Subtract keys are added as shortcuts for volume up and down; no
            // button is given these commands in this method.
            CommandBinding incVolumeCmdBinding = new CommandBinding(MediaCommands.IncreaseVolume);
            incVolumeCmdBinding.Executed += incVolumeCmdBinding_Executed;
            incVolumeCmdBinding.CanExecute += incVolumeCmdBinding_CanExecute;
            this.CommandBindings.Add(incVolumeCmdBinding);

            //
            // DecreaseVolume command
            //
            MediaCommands.DecreaseVolume.InputGestures.Add(
                                    new KeyGesture(Key.Subtract));
            CommandBinding decVolumeCmdBinding = new CommandBinding(MediaCommands.DecreaseVolume);
            decVolumeCmdBinding.Executed += decVolumeCmdBinding_Executed;
            decVolumeCmdBinding.CanExecute += decVolumeCmdBinding_CanExecute;
            this.CommandBindings.Add(decVolumeCmdBinding);

            //
            // MuteVolume command
            //
            MediaCommands.MuteVolume.InputGestures.Add(
                                   new KeyGesture(Key.M, ModifierKeys.Control));
            // Ctrl+M is added as the shortcut for mute.
            CommandBinding muteVolumeCmdBinding = new CommandBinding(MediaCommands.MuteVolume);
            muteVolumeCmdBinding.Executed += muteVolumeCmdBinding_Executed;
            muteVolumeCmdBinding.CanExecute += muteVolumeCmdBinding_CanExecute;
            this.CommandBindings.Add(muteVolumeCmdBinding);

            //
            // Cut End button command
            //
            CommandBinding addScreenCmdBinding = new CommandBinding(RenvoLixCommands.AddNewScreen);
            // The scissors button raises AddNewScreen; its tooltip text in playButtons_MouseEnter
            // depends on the edit mode.
            addScreenCmdBinding.Executed += addScreenCmdBinding_Executed;
            addScreenCmdBinding.CanExecute += addScreenCmdBinding_CanExecute;
            this.CommandBindings.Add(addScreenCmdBinding);

            scissorsButton.Command = RenvoLixCommands.AddNewScreen;

            //
            // Delete video key command
            //
            CommandBinding delCmdBinding = new CommandBinding(ApplicationCommands.Delete);
            // ApplicationCommands.Delete keeps WPF's built-in Delete key gesture, so the key and
            // deleteButton share these handlers.
            delCmdBinding.Executed += delCmdBinding_Executed;
            delCmdBinding.CanExecute += delCmdBinding_CanExecute;
            this.CommandBindings.Add(delCmdBinding);

            deleteButton.Command = ApplicationCommands.Delete;

            //
            // play/edit mode toggle command
            //
            CommandBinding playEditModeCmdBinding = new CommandBinding(RenvoLixCommands.TogglePlayEditMode);
            // The three edit-mode commands get no button or gesture in this method.
            playEditModeCmdBinding.Executed += playEditModeCmdBinding_Executed;
            playEditModeCmdBinding.CanExecute += playEditModeCmdBinding_CanExecute;
            this.CommandBindings.Add(playEditModeCmdBinding);

            //
            // EnterEditMode command
            //
            CommandBinding enterEditModeCmdBinding = new CommandBinding(RenvoLixCommands.EnterEditMode);
            enterEditModeCmdBinding.Executed += enterEditModeCmdBinding_Executed;
            enterEditModeCmdBinding.CanExecute += enterEditModeCmdBinding_CanExecute;
            this.CommandBindings.Add(enterEditModeCmdBinding);

            //
            // ExitEditMode command (after enterEditMode)
            //
            CommandBinding exitEditModeCmdBinding = new CommandBinding(RenvoLixCommands.ExitEditMode);
            exitEditModeCmdBinding.Executed += exitEditModeCmdBinding_Executed;
            exitEditModeCmdBinding.CanExecute += exitEditModeCmdBinding_CanExecute;
            this.CommandBindings.Add(exitEditModeCmdBinding);

            //
            // undo Command
            //
            CommandBinding undoCmdBinding = new CommandBinding(ApplicationCommands.Undo);
            // Undo and Redo keep WPF's built-in Ctrl+Z and Ctrl+Y gestures alongside their
            // buttons.
            undoCmdBinding.Executed += undoCmdBinding_Executed;
            undoCmdBinding.CanExecute += undoCmdBinding_CanExecute;
            this.CommandBindings.Add(undoCmdBinding);

            undoButton.Command = ApplicationCommands.Undo;

            //
            // redo Command
            //
            CommandBinding redoCmdBinding = new CommandBinding(ApplicationCommands.Redo);
            redoCmdBinding.Executed += redoCmdBinding_Executed;
            redoCmdBinding.CanExecute += redoCmdBinding_CanExecute;
            this.CommandBindings.Add(redoCmdBinding);

            redoButton.Command = ApplicationCommands.Redo;

            //
            // Open Media Command
            //
            CommandBinding importMediaCmdBinding = new CommandBinding(ApplicationCommands.Open);
            // Open and New keep WPF's built-in Ctrl+O and Ctrl+N gestures; no button is given
            // these commands in this method.
            importMediaCmdBinding.CanExecute += importMediaBinding_CanExecute;
            importMediaCmdBinding.Executed += importMediaBinding_Executed;
            this.CommandBindings.Add(importMediaCmdBinding);

            //
            // New Project Command
            //
            CommandBinding newCmdBinding = new CommandBinding(ApplicationCommands.New);
            newCmdBinding.CanExecute += newCmdBinding_CanExecute;
            newCmdBinding.Executed += newCmdBinding_Executed;
            this.CommandBindings.Add(newCmdBinding);

            //
            // Back to the home screen command
            //
            CommandBinding backCmdBinding = new CommandBinding(RenvoLixCommands.BackHomeScreen);
            // The remaining navigation, view, capture and share commands each get a CanExecute and
            // Executed handler plus one button, with no key gesture added.
            backCmdBinding.CanExecute += backBinding_CanExecute;
            backCmdBinding.Executed += backBinding_Executed;
            this.CommandBindings.Add(backCmdBinding);

            backButton.Command = RenvoLixCommands.BackHomeScreen;

            //
            // Show the info command
            //
            CommandBinding showInfoCmdBinding = new CommandBinding(RenvoLixCommands.ShowInfo);
            showInfoCmdBinding.CanExecute += showInfoBinding_CanExecute;
            showInfoCmdBinding.Executed += showInfoBinding_Executed;
            this.CommandBindings.Add(showInfoCmdBinding);

            infoButton.Command = RenvoLixCommands.ShowInfo;

            //
            // Go to the next command
            //
            CommandBinding navigateForwardCmdBinding = new CommandBinding(RenvoLixCommands.NavigateForward);
            navigateForwardCmdBinding.CanExecute += navigateForwardBinding_CanExecute;
            navigateForwardCmdBinding.Executed += navigateForwardBinding_Executed;
            this.CommandBindings.Add(navigateForwardCmdBinding);

            nextButton.Command = RenvoLixCommands.NavigateForward;

            //
            // Go to the previous command
            //
            CommandBinding navigateBackwardCmdBinding = new CommandBinding(RenvoLixCommands.NavigateBackward);
            navigateBackwardCmdBinding.CanExecute += navigateBackwardBinding_CanExecute;
            navigateBackwardCmdBinding.Executed += navigateBackwardBinding_Executed;
            this.CommandBindings.Add(navigateBackwardCmdBinding);

            previousButton.Command = RenvoLixCommands.NavigateBackward;

            //
            // fitToScreen command
            //
            CommandBinding fitToScreenCmdBinding = new CommandBinding(RenvoLixCommands.FitToScreen);
            fitToScreenCmdBinding.CanExecute += fitToScreenBinding_CanExecute;
            fitToScreenCmdBinding.Executed += fitToScreenBinding_Executed;
            this.CommandBindings.Add(fitToScreenCmdBinding);

            fitToScreenButton.Command = RenvoLixCommands.FitToScreen;

            //
            // Capture Command
            //
            CommandBinding captureCmdBinding = new CommandBinding(RenvoLixCommands.Capture);
            captureCmdBinding.CanExecute += captureBinding_CanExecute;
            captureCmdBinding.Executed += captureBinding_Executed;
            this.CommandBindings.Add(captureCmdBinding);

            captureButton.Command = RenvoLixCommands.Capture;

            //
            // Share Command
            //
            CommandBinding shareCmdBinding = new CommandBinding(RenvoLixCommands.DoShare);
            shareCmdBinding.CanExecute += DoShareBinding_CanExecute;
            shareCmdBinding.Executed += DoShareBinding_Executed;
            this.CommandBindings.Add(shareCmdBinding);

            shareButton.Command = RenvoLixCommands.DoShare;

            return;
        }
        #endregion
        #endregion

        #region Volume Control
        private void InitVolumeControl() 
        {
            // add log ....
            if (null != currentApp)
            {
                currentApp.AddLog("MainWindow::InitVolumeControl");
            }

            // The volume scale runs from -10000 at its minimum to 0 at its maximum, in 10 levels.
            volumeControl.MaxVolume = 0.0;
            volumeControl.MinVolume = -10000.0;
            volumeControl.TotalLevels = 10.0;
            // The saved volume is applied before the mute flag, so unmuting later restores this
            // level.
            volumeControl.Volume = currentApp.settings.playerVolume;

            // Setting IsMute here may raise MuteChanged, which writes the player volume and saves
            // the settings again.
            volumeControl.IsMute = currentApp.settings.isPlayerMute;
        }

        private void volumeControl_MuteChanged(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            // add log ....
            if (null != currentApp)
            {
                currentApp.AddLog("MainWindow::volumeControl_MuteChanged");
            }

            // NewValue is the mute state after the change: true mutes and false restores.
            if (e.NewValue)
            {
                // Mute ...
                if (null != _DocumentManager.CurPlayer)
                {
                    // Muting sets the player to the scale minimum, cast to int: -10000.0 becomes
                    // -10000. Without a current player only the setting changes.
                    _DocumentManager.CurPlayer.Volume = (int)volumeControl.MinVolume;
                }

                if (null != currentApp)
                {
                    currentApp.settings.isPlayerMute = true;
                }
            }
            else
            {
                // Resume volumn
                if (null != _DocumentManager.CurPlayer)
                {
                    // Unmuting restores the control's level. The int cast truncates toward zero,
                    // so -2500.7 becomes -2500.
                    _DocumentManager.CurPlayer.Volume = (int)volumeControl.Volume;
                }

                if (null != currentApp)
                {
                    currentApp.settings.isPlayerMute = false;
                }

            }

            if (null != currentApp)
            {
                // Settings are saved on every mute change, so the mute state is kept for the next
                // launch.
                currentApp.settings.SaveSettings();
            }
        }
        #endregion
    } // end of MainWindow class ....
    #endregion
}
