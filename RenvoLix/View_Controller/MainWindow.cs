/*
 * Project lifecycle and window-state handling for the main window: creating, copying, loading,
 * deleting and renaming projects through _DocumentManager, then switching the UI between its
 * modes. Most project operations follow the same order: log, prompt, save the current project
 * (which first copies cut sections from the edit track control into masks), close it, build or
 * open a document, position the video windows, then set Mode. Assigning Mode runs one SwitchTo
 * method, which rebuilds the toolbar, track control, menus and video surface for that mode. A
 * native message hook handles incoming file paths, session reconnects and display or colour
 * changes, and queues the real work on the dispatcher.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.IO.Compression;
using RenvoLix.Model;
using RenvoLix.CommonControls;
using RenvoLix.Utilities;
using VideoCoreAdapter = RenvoLix.Model.VideoCoreAdapter;
using System.Windows.Interop;
using System.Xml.Serialization;

namespace RenvoLix.View_Controller
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Win32 system-colour-change message; WndProc handles it the same way as WM_DISPLAYCHANGE.
        /// </summary>
        private const uint WM_SYSCOLORCHANGE = 0x15;

        #region New Project

        /// <summary>
        /// Creates a named project for the current video and adds it to the project menu. When
        /// temporary is true, the current project is neither saved nor closed, and InitProject and
        /// the mode switch are skipped. Only the new document and its menu entry are created.
        /// Returns false if the user cancels the name prompt or if any step throws. In that case
        /// the error has already been shown.
        /// </summary>
        private bool NewProject(bool temporary)
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::NewProject");
            }

            // In slideshow mode nothing is created, and the call still reports success.
            if (UIMode.SlideshowMode == Mode)
            {
                return true;
            }

            try
            {
                string projectName;

                string defaultName = (string)System.Windows.Application.Current.Resources["NameNewProject"];
                string newProjectName = _DocumentManager.NewProjectName();
                // The prompt comes before any save or close, so cancelling leaves the open project
                // untouched.
                if (!PromptProjectName(newProjectName, false, defaultName, out projectName))
                    return false;

                if (!temporary)
                {
                    // Saving must come before closing. Saving reads cut sections from the current
                    // track control, and closing switches to NoneMode, which replaces that control
                    // with a NoneTrackControl.
                    SaveCurProject();
                    CloseCurProject();
                }

                _isFitToScreen = currentApp.settings.isFitToScreen;
                UpdateFitToScreenTip();

                // The new document takes the pixel size of the current video, truncated to int.
                Size videoSize = RenvoLix.Model.Document.GetVideoSize(_DocumentManager.CurVideoPath);
                _DocumentManager.NewDocument((int)(videoSize.Width), (int)(videoSize.Height), projectName);

                SetVideoWindowsPosition();

                if (!temporary)
                {
                    InitProject();
                    Mode = UIMode.VideoPreviewMode;
                }

                System.Windows.Controls.MenuItem proMenuItem = AddProjectToMenu(projectName);
                CheckProjectMenuItem(proMenuItem);
            }
            catch (Exception exp)
            {
                ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrNewProject"]);
                return false;
            }
            return true;
        }

        #endregion

        #region Copy Project

        /// <summary>
        /// Saves the current project, then copies it under a name the user confirms, starting from
        /// a suggested copy name. The copy is added to the menu but not opened or checked, so the
        /// current project stays active. Returns false on cancel or on any exception.
        /// </summary>
        private bool CopyProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::CopyProject");
            }

            try
            {
                string projectName;

                string defaultName = (string)System.Windows.Application.Current.Resources["NameNewProject"];
                string sourceName = System.IO.Path.GetFileNameWithoutExtension(_DocumentManager.CurProject.FilePath);
                string newProjectName = _DocumentManager.NewCopyProjectName(sourceName);
                if (!PromptProjectName(newProjectName, false, defaultName, out projectName))
                    return false;

                // The save comes first so the copy includes unsaved cut sections.
                SaveCurProject();
                _DocumentManager.CopyDocument(projectName);

                AddProjectToMenu(projectName);
            }
            catch (Exception exp)
            {
                ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrCopyProject"]);
                return false;
            }
            return true;
        }

        #endregion

        #region Load Project

        /// <summary>
        /// Switches to the named project. If projectName is null, it instead starts an unnamed
        /// document sized to the current video. Reselecting the project that is already open
        /// returns true without saving or reloading. On failure the loading indicator is stopped,
        /// and the error text depends on whether a name was given.
        /// </summary>
        private bool LoadProject(string projectName)
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::LoadProject");
            }

            try
            {
                if (projectName != null &&
                    projectName.Equals(System.IO.Path.GetFileNameWithoutExtension(_DocumentManager.CurProject.FilePath)))
                {
                    return true;
                }

                SaveCurProject();
                CloseCurProject();

                StartLoadingAVI();

                _isFitToScreen = currentApp.settings.isFitToScreen;
                UpdateFitToScreenTip();

                if (projectName != null)
                {
                    string projectExtension = (string)System.Windows.Application.Current.Resources["ProjectExtension"];
                    // The file path is ProjectsPath combined with the name plus the
                    // ProjectExtension resource. For example, "Trip" becomes ProjectsPath\Trip
                    // followed by that extension.
                    _DocumentManager.OpenDocument(System.IO.Path.Combine(_DocumentManager.ProjectsPath, projectName + projectExtension));
                }
                else
                {
                    Size videoSize = RenvoLix.Model.Document.GetVideoSize(_DocumentManager.CurVideoPath);
                    _DocumentManager.NewDocument((int)(videoSize.Width), (int)(videoSize.Height));
                }

                SetVideoWindowsPosition();

                InitProject();

                Mode = UIMode.VideoPreviewMode;

                // StopLoadingAVI is also called in the catch, so the indicator is cleared on both
                // the success and failure paths.
                StopLoadingAVI();
            }
            catch (Exception exp)
            {
                if (projectName != null)
                {
                    ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrLoadProject"]);
                }
                else
                {
                    ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrToOriginalFile"]);
                }
                StopLoadingAVI();
                return false;
            }
            return true;
        }

        #endregion

        #region Delete Project

        /// <summary>
        /// After the user confirms, deletes the current project and replaces it with a fresh
        /// unnamed document for the same video, so the window always ends with a project open. The
        /// two phases have separate error messages. The busy indicator is cleared on every exit
        /// after it has been set. Declining the prompt returns before it is set.
        /// </summary>
        private bool DeleteCurProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::DeleteCurProject");
            }
            try
            {
                string strConfirm = (string)System.Windows.Application.Current.Resources["DeleteProjectConfirm"];

                if (!PrompToConfirm(strConfirm))
                    return false;

                _busyIndicator.IsBusy = true;

                CloseCurProject();

                // The menu entry is removed while CurProject still points at the project, because
                // DeleteDocument runs only afterwards.
                RemoveProjectFromMenu(System.IO.Path.GetFileNameWithoutExtension(_DocumentManager.CurProject.FilePath));

                _DocumentManager.DeleteDocument();
            }
            catch (Exception exp)
            {
                _busyIndicator.IsBusy = false;
                ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrDelProject"]);
                return false;
            }

            try
            {
                _isFitToScreen = currentApp.settings.isFitToScreen;

                Size videoSize = RenvoLix.Model.Document.GetVideoSize(_DocumentManager.CurVideoPath);
                _DocumentManager.NewDocument((int)(videoSize.Width), (int)(videoSize.Height));

                SetVideoWindowsPosition();

                InitProject();

                Mode = UIMode.VideoPreviewMode;
            }
            catch (Exception exp)
            {
                _busyIndicator.IsBusy = false;
                ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrCreateTempProject"]);
                return false;
            }
            _busyIndicator.IsBusy = false;
            return true;
        }

        #endregion

        #region Rename Project

        /// <summary>
        /// Prompts for a new name, starting from the current one. The file and menu item are
        /// renamed only if the name actually changed. An unchanged name still returns true.
        /// </summary>
        private bool RenameCurProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::RenameCurProject");
            }

            try
            {
                string oldProjectName = System.IO.Path.GetFileNameWithoutExtension(_DocumentManager.CurProject.FilePath);

                string defaultName = (string)System.Windows.Application.Current.Resources["RenameProject"];
                string newProjectName;
                if (!PromptProjectName(oldProjectName, true, defaultName, out newProjectName))
                    return false;

                if (!newProjectName.Equals(oldProjectName))
                {
                    _DocumentManager.RenameDocument(newProjectName);
                    RenameProjectMenuItem(oldProjectName, newProjectName);
                }
            }
            catch (Exception exp)
            {
                ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrRenameProject"]);
                return false;
            }
            return true;
        }
        #endregion

        #region PrompToConfirm
        /// <summary>
        /// Prompt to confirm a operation.
        /// Returns true if the user agrees.
        /// </summary>
        private bool PrompToConfirm(string confirmText)
        {
            // The busy indicator is set around the modal dialog. Any button other than Yes,
            // including closing the dialog, counts as refusal.
            _busyIndicator.IsBusy = true;
            AlertDialog.ReturnButton result = Utilities.UtilityFunctions.ShowAlertDialog(
                 this,
                      System.Windows.Application.Current.Resources["ApplicationName"] as string,
                      confirmText,
                      AlertDialog.AlertButtons.AB_YESNO);
            _busyIndicator.IsBusy = false;

            if (result == AlertDialog.ReturnButton.RB_YES)
                return true;

            return false;
        }
        #endregion

        /// <summary>
        /// Sends dropped or opened photos and audio either to the open slideshow or to a new one,
        /// depending on the current mode. On any exception it shows the error, stops the loading
        /// indicator and shows the drop-video view, then returns false.
        /// </summary>
        private bool OpenPhotos(string[] photos, string audio)
        {
            try
            {
                if (Mode == UIMode.SlideshowMode)
                {
                    return ModifySlideShow(photos, audio);
                }

                return NewSlideShow(photos, audio);
            }
            catch (Exception exp)
            {
                ShowErrorMessage(exp, (string)System.Windows.Application.Current.Resources["ErrOpenVideo"]);
                StopLoadingAVI();
                ShowDropVideo();
                return false;
            }
        }

        /// <summary>
        /// Restores per-session UI settings for a freshly opened project: window focus, the player
        /// volume and loop checkbox from saved settings, and a recorded play state of Pause. The
        /// player itself is not told to pause here.
        /// </summary>
        private void InitProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::InitProject");
            }

            System.Windows.Application.Current.MainWindow.Activate();

            volumeControl.Volume = currentApp.settings.playerVolume;
            LoopVideoCheckBox.IsChecked = currentApp.settings.isLoopVideo;

            _PlayState = PlayState.Pause;
        }

        /// <summary>
        /// Only sets Mode. The setter then runs SwitchToNoneMode, unless the mode is already
        /// NoneMode.
        /// </summary>
        private void CloseCurProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::CloseCurProject");
            }

            Mode = UIMode.NoneMode;
        }

        /// <summary>
        /// Copies the edited cut sections into project masks first, so the document write includes
        /// them.
        /// </summary>
        private void SaveCurProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::SaveCurProject");
            }

            SetMasksToProject();

            _DocumentManager.SaveDocument();
        }

        /// <summary>
        /// Copies cut sections from the active edit track control into the project's mask list. It
        /// does this only when an edit track control is active and reports changes.
        /// EndCutting(true) runs first, so a cut still in progress is finished and included.
        /// </summary>
        private void SetMasksToProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::SetMasksToProject");
            }

            if (_TrackControlSwitchManager != null &&
                _TrackControlSwitchManager.TrackControlSwitcher != null &&
                _TrackControlSwitchManager.TrackControlSwitcher.TrackControl != null)
            {
                EditTrackControl etc = _TrackControlSwitchManager.TrackControlSwitcher.TrackControl as EditTrackControl;

                if (etc != null)
                {
                    etc.EndCutting(true);
                    if (etc.IsDirty)
                    {
                        CutSectionValue[] curSections = etc.CutSections;

                        // The mask list is replaced, not merged. If CutSections is null, the
                        // project is left with no masks.
                        _DocumentManager.CurProject.MaskArrayObj.Clear();

                        if (curSections != null)
                        {
                            foreach (CutSectionValue curSection in curSections)
                            {
                                IMask curMask = _DocumentManager.CurProject.CreateMask();

                                // Section bounds are frame numbers, cast to uint to match the mask
                                // time fields.
                                curMask.StartTime.FrameNumber = (uint)curSection.StartValue;
                                curMask.EndTime.FrameNumber = (uint)curSection.EndValue;

                                _DocumentManager.CurProject.MaskArrayObj.AddMask(curMask);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the reverse of SetMasksToProject: one section per stored mask, in stored order,
        /// carrying the start and end frame numbers. A project without masks yields an empty array.
        /// </summary>
        internal CutSectionValue[] GetMasksFromProject()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::GetMasksFromProject");
            }

            CutSectionValue[] curSections = new CutSectionValue[_DocumentManager.CurProject.MaskArrayObj.Count];

            for (int i = 0; i < curSections.Length; ++i)
            {
                curSections[i].StartValue = _DocumentManager.CurProject.MaskArrayObj[i].StartTime.FrameNumber;
                curSections[i].EndValue = _DocumentManager.CurProject.MaskArrayObj[i].EndTime.FrameNumber;
            }
            return curSections;
        }

        /// <summary>
        /// Returns the project file name without folder or extension. For example, a project file
        /// Trip.ext in any folder gives "Trip".
        /// </summary>
        private String GetCurrentProjectName()
        {
            string curProjectPath = _DocumentManager.CurProject.FilePath;
            string projectName = System.IO.Path.GetFileNameWithoutExtension(curProjectPath);

            return projectName;
        }

        private String GetCurrentVideoName()
        {
            string curPath = _DocumentManager.CurVideoPath;
            string videoName =System.IO.Path.GetFileName(curPath);

            return videoName;
        }

        /// <summary>
        /// Returns the index of the last frame, not the frame count. A 100-frame project gives 99.
        /// A missing project or a zero duration gives 0 rather than underflowing the uint.
        /// </summary>
        private uint GetCurrentClipLength()
        {
            if (_DocumentManager.CurProject == null)
                return 0;
            if (_DocumentManager.CurProject.Duration.FrameNumber == 0)
                return 0;

            return _DocumentManager.CurProject.Duration.FrameNumber - 1;
        }

        /// <summary>
        /// Shows the current project name in the main menu header. If the name cannot be read, the
        /// fallback is the "Projects" resource when no project exists. If a project exists but
        /// GetFileNameWithoutExtension returned null for a null FilePath, the fallback is
        /// "OriginalVideo".
        /// </summary>
        public void UpdateMenuHeader()
        {
            string projectName = null;
            try
            {
                projectName = GetCurrentProjectName();
            }
            catch (Exception exp)
            {
                string strMessageForDebug = exp.Message;
                projectName = null;
            }

            if (projectName == null)
            {
                if (_DocumentManager.CurProject == null)
                {
                    projectName = (string)System.Windows.Application.Current.Resources["Projects"];
                }
                else
                {
                    projectName = (string)System.Windows.Application.Current.Resources["OriginalVideo"];
                }
            }

            TextBlock headerText = (TextBlock)MainMenuItem.Header;
            headerText.Text = GetHeaderFromName(projectName).Text;
        }

        /// <summary>
        /// Displays the last frame index from GetCurrentClipLength as text, using a TimeTipConvert
        /// tied to the current project.
        /// </summary>
        public void UpdateClipLength()
        {
            uint len = GetCurrentClipLength();

            TimeTipConvert convert = new TimeTipConvert(_DocumentManager.CurProject);
            string contentString = convert.TipFromValue(len);
            videoLength.Text = contentString;
        }

        /// <summary>
        /// Only has an effect in slideshow mode. It fills the PhotoCountInSlideShow format string
        /// with the project's Photos value.
        /// </summary>
        public void UpdatePicCount()
        {
            if (Mode != UIMode.SlideshowMode)
                return;
            photoCount.Text = string.Format((string)System.Windows.Application.Current.Resources["PhotoCountInSlideShow"], 
               _DocumentManager.CurProject.Photos);
        }

        /// <summary>
        /// Sets the caption to the application name, then " - ", then the video file name. In a TUD
        /// build the application name is left out. Without a video name, only the application name
        /// remains.
        /// </summary>
        public void UpdateCaption()
        {
            string curVideoName = null;
            try
            {
                curVideoName = GetCurrentVideoName();
            }
            catch (Exception exp)
            {
                string str = exp.Message;
                curVideoName = null;
            }

            String curVideoWindowTitle = string.Empty;

            if (!UtilityFunctions.IsTUDBuild())
            {
                string appName = (string)System.Windows.Application.Current.Resources["ApplicationName"];
                curVideoWindowTitle += appName;
            }
            if (!string.IsNullOrEmpty(curVideoName))
            {
                // Names of 20 characters or more are cut to their first 20 and followed by "...".
                // A 21-character name shows 20 characters plus the ellipsis.
                if(curVideoName.Length >= 20)
                {
                    curVideoName = string.Format("{0}...", curVideoName.Substring(0,20));
                }
                curVideoWindowTitle += " - ";
                curVideoWindowTitle += curVideoName;
            }

            CaptionText.Text = curVideoWindowTitle;
        }

        /// <summary>
        /// Setting Mode runs exactly one SwitchTo method, then hides the scissors window. _Mode is
        /// stored before the switch, so each SwitchTo method already sees the new value. Assigning
        /// the current mode does nothing. A value with no case, such as UnknownMode, is stored
        /// without any layout change.
        /// </summary>
        public UIMode Mode
        {
            get
            {
                return _Mode;
            }
            set
            {
                if (_Mode == value)
                    return;

                _Mode = value;

                switch (_Mode)
                {
                    case UIMode.NoneMode:
                    case UIMode.DVCaptureMode:
                    case UIMode.WebCamCaptureMode:
                    case UIMode.WelcomeMode:
                        SwitchToNoneMode();
                        break;
                    case UIMode.VideoPreviewMode:
                        SwitchToVideoPreviewMode();
                        break;
                    case UIMode.VideoEditMode:
                        SwitchToVideoEditMode();
                        break;
                    case UIMode.SlideshowMode:
                        SwitchToSlideshowMode();
                        break;
                }

                ShowScissorsWindow(false);
            }
        }

        /// <summary>
        /// Shared layout for the capture, welcome and plain none modes. It reads Mode to decide
        /// which playback, project-menu and share controls remain. After that, every variant stops
        /// playback, disables the PE switcher and volume, installs a NoneTrackControl and returns
        /// keyboard focus to the window.
        /// </summary>
        private void SwitchToNoneMode()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::SwitchToNoneMode - " + Mode);
            }

            if (UIMode.DVCaptureMode == Mode)
            {
                DVPlaybackControl.Visibility = Visibility.Visible;
                playback_Control_Grid.Visibility = Visibility.Visible;
                ProjectMenu.IsEnabled = false;
                PESwitcher.Visibility = Visibility.Collapsed;
                shareButton.Visibility = Visibility.Collapsed;
                VideoLengthStackPanel.Visibility = Visibility.Collapsed;
            }
            else if (UIMode.WebCamCaptureMode == Mode)
            {
                DVPlaybackControl.Visibility = Visibility.Collapsed;
                playback_Control_Grid.Visibility = Visibility.Collapsed;
                ProjectMenu.IsEnabled = false;
                PESwitcher.Visibility = Visibility.Collapsed;
                shareButton.Visibility = Visibility.Collapsed;
                VideoLengthStackPanel.Visibility = Visibility.Collapsed;
            }
            else if (UIMode.WelcomeMode == Mode)
            {
                DVPlaybackControl.Visibility = Visibility.Collapsed;
                playback_Control_Grid.Visibility = Visibility.Collapsed;
                ProjectMenu.IsEnabled = true;
                PESwitcher.Visibility = Visibility.Collapsed;
                shareButton.Visibility = Visibility.Collapsed;
                VideoLengthStackPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                DVPlaybackControl.Visibility = Visibility.Collapsed;
                playback_Control_Grid.Visibility = Visibility.Visible;
                ProjectMenu.IsEnabled = true;
                PESwitcher.Visibility = Visibility.Visible;
                shareButton.Visibility = Visibility.Visible;
                VideoLengthStackPanel.Visibility = Visibility.Visible;
            }

            scissorsButton.IsChecked = false;
            scissorsButton.Visibility = Visibility.Collapsed;

            Stop();

            PESwitcher.IsChecked = true;
            PESwitcher.IsEnabled = false;

            SwitchToEditTrackControl(typeof(NoneTrackControl));

            volumeControl.IsEnabled = false;

            Keyboard.Focus(this);

            ShowVideoWindow();
            ShowVideoLengthStackPanel();
            UpdateClipLength();
            ShowToolbarButtons();
            UpdateMenuHeader();
            ShowMenu();

            // This makes WPF re-query CanExecute on commands, so toolbar and menu commands reflect
            // the new mode at once.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Pauses the current player, lays out the preview controls and installs a
        /// PreviewTrackControl. _EditNodifyPositon is cleared first and _PreviewNodifyPositon is
        /// set only as the last step, so neither flag is on while the track control and video
        /// windows are rebuilt. BeginTempPause and EndTempPause bracket the audio and layout
        /// changes.
        /// </summary>
        private void SwitchToVideoPreviewMode()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::SwitchToVideoPreviewMode");
            }

            _EditNodifyPositon = false;

            _DocumentManager.CurPlayer.Pause();

            DVPlaybackControl.Visibility = Visibility.Collapsed;
            playback_Control_Grid.Visibility = Visibility.Visible;
            ProjectMenu.IsEnabled = true;
            PESwitcher.Visibility = Visibility.Visible;
            shareButton.Visibility = Visibility.Visible;
            VideoLengthStackPanel.Visibility = Visibility.Visible;
            scissorsButton.IsChecked = false;
            scissorsButton.Visibility = Visibility.Collapsed;
            PESwitcher.IsEnabled = true;
            PESwitcher.Visibility = Visibility.Visible;

            SwitchToEditTrackControl(typeof(PreviewTrackControl));

            BeginTempPause();

            volumeControl.IsEnabled = true;

            SetAudio();

            ShowVideoLengthStackPanel();
            UpdateClipLength();
            ShowToolbarButtons();
            ShowMenu();
            SetVideoWindowsPosition();
            ShowVideoWindow();

            EndTempPause();

            CommandManager.InvalidateRequerySuggested();

            _PreviewNodifyPositon = true;
        }

        /// <summary>
        /// Puts the document into edit state and applies the saved edit mode from settings. The
        /// playback grid, project menu and share button are not touched here, so they keep the
        /// state left by the previous mode.
        /// </summary>
        private void SwitchToVideoEditMode()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::SwitchToVideoEditMode");
            }

            _PreviewNodifyPositon = false;

            _DocumentManager.CurPlayer.Pause();

            _DocumentManager.CurProject.Mode = VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_EDIT;

            DVPlaybackControl.Visibility = Visibility.Collapsed;
            scissorsButton.Visibility = Visibility.Visible;
            PESwitcher.IsEnabled = true;
            PESwitcher.IsChecked = false;
            PESwitcher.Visibility = Visibility.Visible;

            SetEditMode(currentApp.settings.editMode);

            BeginTempPause();

            volumeControl.IsEnabled = true;

            SetAudio();

            ShowVideoLengthStackPanel();
            UpdateClipLength();
            ShowToolbarButtons();
            ShowMenu();
            SetVideoWindowsPosition();
            ShowVideoWindow();

            EndTempPause();

            CommandManager.InvalidateRequerySuggested();

            _EditNodifyPositon = true;
        }

        /// <summary>
        /// Puts the document into slideshow state and installs a SlideShowTrackControl with the PE
        /// switcher hidden. Unlike the other switches, this one ends by setting _EditNodifyPositon,
        /// not the preview flag, and EndTempPause runs after it.
        /// </summary>
        private void SwitchToSlideshowMode()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::SwitchToSlideshowMode");
            }

            _PreviewNodifyPositon = false;
            BeginTempPause();
            _DocumentManager.CurProject.Mode = VideoCoreAdapter.DOCUMENT_MODE.MOVIE_STATE_SLIDESHOW;
            volumeControl.IsEnabled = true;
            SetAudio();

            DVPlaybackControl.Visibility = Visibility.Collapsed;
            playback_Control_Grid.Visibility = Visibility.Visible;
            ProjectMenu.IsEnabled = true;
            shareButton.Visibility = Visibility.Visible;
            VideoLengthStackPanel.Visibility = Visibility.Visible;
            PESwitcher.IsEnabled = false;
            PESwitcher.IsChecked = false;
            PESwitcher.Visibility = Visibility.Collapsed;

            SwitchToEditTrackControl(typeof(SlideShowTrackControl));

            SetVideoWindowsPosition();

            scissorsButton.Visibility = Visibility.Collapsed;

            ShowVideoWindow();
            ShowVideoLengthStackPanel();
            UpdateClipLength();
            UpdatePicCount();
            ShowToolbarButtons();
            ShowMenu();

            CommandManager.InvalidateRequerySuggested();
            _EditNodifyPositon = true;
            EndTempPause();
        }

        /// <summary>
        /// Rebuilds the toolbar from the same button instances for each mode. Clear must run first,
        /// because WPF throws if an element that is already a panel child is added again. Slideshow
        /// mode swaps capture and fit-to-screen for previous, next and delete.
        /// </summary>
        private void ShowToolbarButtons()
        {
            Toolbar_WrapPanel.Children.Clear();

            if (Mode == UIMode.SlideshowMode)
            {
                Toolbar_WrapPanel.Children.Add(backButton);
                Toolbar_WrapPanel.Children.Add(infoButton);
                Toolbar_WrapPanel.Children.Add(previousButton);
                Toolbar_WrapPanel.Children.Add(nextButton);
                Toolbar_WrapPanel.Children.Add(deleteButton);
                Toolbar_WrapPanel.Children.Add(undoButton);
                Toolbar_WrapPanel.Children.Add(redoButton);
                Toolbar_WrapPanel.Children.Add(helpMenu);
            }
            else
            {
                Toolbar_WrapPanel.Children.Add(backButton);
                Toolbar_WrapPanel.Children.Add(infoButton);
                Toolbar_WrapPanel.Children.Add(captureButton);
                Toolbar_WrapPanel.Children.Add(fitToScreenButton);
                Toolbar_WrapPanel.Children.Add(undoButton);
                Toolbar_WrapPanel.Children.Add(redoButton);
                Toolbar_WrapPanel.Children.Add(helpMenu);
            }
        }

        /// <summary>
        /// The photo count is added and shown only in slideshow mode. In the other modes it is
        /// removed from the panel and collapsed.
        /// </summary>
        private void ShowVideoLengthStackPanel()
        {
            VideoLengthStackPanel.Children.Clear();

            if (Mode == UIMode.SlideshowMode)
            {
                VideoLengthStackPanel.Children.Add(videoLength);
                VideoLengthStackPanel.Children.Add(photoCount);

                photoCount.Visibility = Visibility.Visible;
                videoLength.Visibility = Visibility.Visible;
            }
            else
            {
                VideoLengthStackPanel.Children.Add(videoLength);

                photoCount.Visibility = Visibility.Collapsed;
                videoLength.Visibility = Visibility.Visible;
            }
        }

        private void ShowMenu()
        {
            if (Mode == UIMode.SlideshowMode)
            {
                SlideshowMenu.Visibility = Visibility.Visible;
                ProjectMenu.Visibility = Visibility.Collapsed;
            }
            else
            {
                SlideshowMenu.Visibility = Visibility.Collapsed;
                ProjectMenu.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Sets the track range to 0 through the last frame index, so a 100-frame project gives a
        /// maximum of 99 and an empty one gives 0. Any exception, for example one caused by a
        /// missing track control or project, is swallowed, and the track keeps its previous range.
        /// </summary>
        private void UpdateTrackMaxMin()
        {
            try
            {
                TrackControl track = _TrackControlSwitchManager.TrackControlSwitcher.TrackControl;
                
                track.Minimum = 0;
                if (_DocumentManager.CurProject.Duration.FrameNumber < 1)
                {
                    track.Maximum = 0;
                }
                else
                {
                    track.Maximum = _DocumentManager.CurProject.Duration.FrameNumber - 1;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Edit and slideshow modes use the edit video surface. Preview mode uses the preview
        /// surface. Every other mode hides both.
        /// </summary>
        private void ShowVideoWindow()
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::ShowVideoWindow");
            }
            if (Mode == UIMode.VideoEditMode ||
                Mode == UIMode.SlideshowMode)
            {
                PreviewVideoImage.Visibility = Visibility.Collapsed;
                EditVideoImage.Visibility = Visibility.Visible;
            }
            else if (Mode == UIMode.VideoPreviewMode)
            {
                EditVideoImage.Visibility = Visibility.Collapsed;
                PreviewVideoImage.Visibility = Visibility.Visible;
            }
            else
            {
                PreviewVideoImage.Visibility = Visibility.Collapsed;
                EditVideoImage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns the current player to a recorded play state and stores that state. The paused
        /// fast-forward and rewind states call FastForward and Rewind, the same as their running
        /// forms, and only _PlayState records the difference.
        /// </summary>
        private void RevertState(PlayState state)
        {
            switch (state)
            {
                case PlayState.Pause:
                    _DocumentManager.CurPlayer.Pause();
                    break;
                case PlayState.Play:
                    _DocumentManager.CurPlayer.Play();
                    break;
                case PlayState.Forwarding:
                    _DocumentManager.CurPlayer.FastForward();
                    break;
                case PlayState.Rewinding:
                    _DocumentManager.CurPlayer.Rewind();
                    break;
                case PlayState.ForwardingPause:
                    _DocumentManager.CurPlayer.FastForward();
                    break;
                case PlayState.RewindingPause:
                    _DocumentManager.CurPlayer.Rewind();
                    break;
            }

            _PlayState = state;
        }

        /// <summary>
        /// One-time wiring of both players to their video surfaces and of the player and document
        /// event handlers. The _InitPreviewWnd guard stops repeat calls from attaching duplicate
        /// handlers. Both images are shown while their handles are passed to the players, then
        /// hidden again, and ShowVideoWindow later picks the visible one.
        /// </summary>
        private void InitPreviewWndWithForms()
        {
            if (!_InitPreviewWnd)
            {
                PreviewVideoImage.Visibility = Visibility.Visible;
                EditVideoImage.Visibility = Visibility.Visible;

                _DocumentManager.EditPlayer.SetPreviewWindow(EditVideoImage.Handle);
                _DocumentManager.PreviewPlayer.SetPreviewWindow(PreviewVideoImage.Handle);

                _DocumentManager.EditPlayer.NotifyPosition += new VideoCoreAdapter.NotifyPositionHandler(EditNotifyGraphPosition);
                _DocumentManager.EditPlayer.NotifyPlaybackComplete += new VideoCoreAdapter.NotifyPlaybackCompleteHandler(EditNotifyPlaybackComplete);

                _DocumentManager.PreviewPlayer.NotifyPosition += new VideoCoreAdapter.NotifyPositionHandler(PreviewNotifyGraphPosition);
                _DocumentManager.PreviewPlayer.NotifyPlaybackComplete += new VideoCoreAdapter.NotifyPlaybackCompleteHandler(PreviewNotifyPlaybackComplete);

                _DocumentManager.FileError += new NotifyFileError(_DocumentManager_FileError);
                _DocumentManager.EditPlayer.NotifyMsg += new VideoCoreAdapter.NotifyMsgHandler(_EditPlayer_NotifyMsg);
                _DocumentManager.PreviewPlayer.NotifyMsg += new VideoCoreAdapter.NotifyMsgHandler(_PreviewPlayer_NotifyMsg);
                PreviewVideoImage.Visibility = Visibility.Collapsed;
                EditVideoImage.Visibility = Visibility.Collapsed;
            }

            _InitPreviewWnd = true;
        }

        /// <summary>
        /// On message 0x807 from the preview player, clears the logged-off flag, which WndProc
        /// checks before rebuilding the graphs. The edit player handler below does the same.
        /// </summary>
        void _PreviewPlayer_NotifyMsg(uint dwGraphType, int lMsg, int lParam1, int lParam2)
        {
            if (lMsg == 0x807)
            {
                if (_IsUserLoggedOff)
                {
                    _IsUserLoggedOff = false;
                }
            }
        }

        void _EditPlayer_NotifyMsg(uint dwGraphType, int lMsg, int lParam1, int lParam2)
        {
            if (lMsg == 0x807)
            {
                if (_IsUserLoggedOff)
                {
                    _IsUserLoggedOff = false;
                }
            }
        }

        /// <summary>
        /// May be raised off the UI thread. The error handling is queued on the dispatcher at Send
        /// priority, and this method returns without waiting.
        /// </summary>
        void _DocumentManager_FileError(string fileName)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                   new FileErrorDelegate(FileErrorInvoke),
                                   fileName);
        }

        /// <summary>
        /// Pauses playback, brings the window forward, reports the unreachable file, then closes
        /// the video through the same handler the menu item uses, passing null sender and
        /// arguments.
        /// </summary>
        private void FileErrorInvoke(string fileName)
        {
            Pause();
            this.Activate();

            string message = (string)System.Windows.Application.Current.Resources["FileUnreachable"];
            ShowErrorMessage(message);
            OnCloseVideoMenuItem_Click(null, null);
        }

        /// <summary>
        /// Installs WndProc as a hook on this window's native handle, so the raw Win32 messages
        /// below reach managed code.
        /// </summary>
        public override void OnApplyTemplate()
        {
            IntPtr wHandle = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(wHandle).AddHook(WndProc);
        }

        /// <summary>
        /// Rebuilds playback after the console session reconnects: both players re-enter preview,
        /// the video windows are repositioned and playback is paused.
        /// </summary>
        private void RebuildGraph()
        {
            _DocumentManager.EditPlayer.Preview();
            _DocumentManager.PreviewPlayer.Preview();
            SetVideoWindowsPosition();
            Pause();
        }

        /// <summary>
        /// Routes native messages. Only OnCopyData sets the handled flag. Every path returns
        /// IntPtr.Zero. Session, display and colour changes are queued on the dispatcher so the
        /// hook returns quickly.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, Int32 wMsg, IntPtr wParam,
                           IntPtr lParam, ref bool zero)
        {
            IntPtr wptr = IntPtr.Zero;

            switch ((uint)wMsg)
            {
                case RenvoLix.Utilities.MessageConstants.WM_COPYDATA:
                    wptr = OnCopyData(hwnd, lParam, ref zero);
                    break;
                case RenvoLix.Utilities.MessageConstants.WM_WTSSESSION_CHANGE:
                    RenvoLix.Utilities.Logger.Instance.AddLog(string.Format("WM_WTSSESSION_CHANGE message arrive {0}", (uint)(int)wParam));
                    // A reconnect triggers a graph rebuild only if a disconnect was seen first,
                    // which set _IsUserLoggedOff.
                    if ((int)wParam == 1) // console connect
                    {
                        if (_IsUserLoggedOff)
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.Send, new RebuildGraphDelegate(RebuildGraph));
                        }
                    }
                    else if ((int)wParam == 2) // console disconnect
                    {
                        _IsUserLoggedOff = true;
                    }
                    break;
                case RenvoLix.Utilities.MessageConstants.WM_DISPLAYCHANGE:
                    Dispatcher.BeginInvoke(DispatcherPriority.Send, new NoParamDel(DisplayChanging));
                    break;
                case WM_SYSCOLORCHANGE:
                    Dispatcher.BeginInvoke(DispatcherPriority.Send, new NoParamDel(DisplayChanging));
                    break;
                default:
                    break;

            }
            return wptr;
        }

        /// <summary>
        /// Display and system colour changes only matter while the transcoding dialog is open. It
        /// is told of a playback error with code -1.
        /// </summary>
        private void DisplayChanging()
        {
            if (_TranscodingDlg != null)
                _TranscodingDlg.OnPlaybackError(-1);
        }
        /// <summary>
        /// Handles a file path sent by another process with WM_COPYDATA. The request is marked
        /// handled but ignored while the window is busy, while capturing, or while the home-state
        /// controller is disabled.
        /// </summary>
        private IntPtr OnCopyData(IntPtr hwnd, IntPtr lParam, ref bool zero)
        {
            if (currentApp != null)
            {
                currentApp.AddLog("MainWindow::OnCopyData");
            }


            IntPtr wptr = System.IntPtr.Zero;
            if (_busyIndicator.IsBusy)
            {
                zero = true;
                return wptr;
            }
            if (Mode == UIMode.DVCaptureMode || Mode == UIMode.WebCamCaptureMode)
            {
                zero = true;
                return wptr;
            }

            if (!homeStateWindow.IsControllerEnabled)
            {
                zero = true;
                return wptr;
            }

            try
            {
                // The structure is read inside the message handler because WM_COPYDATA data is
                // valid only until the handler returns. Only the extracted lpData string is passed
                // to the queued open.
                RenvoLix.Utilities.COPYDATASTRUCT cds = (RenvoLix.Utilities.COPYDATASTRUCT)Marshal.PtrToStructure(lParam,
                    typeof(RenvoLix.Utilities.COPYDATASTRUCT));
                autoPlayVideo = true;
                Dispatcher.BeginInvoke(DispatcherPriority.Send, new OpenMediaDelegate(OpenMediaDelegateInst), cds.lpData);
            }
            catch (Exception exp)
            {
                _busyIndicator.IsBusy = true;
                RenvoLix.Utilities.UtilityFunctions.ShowAlertDialog(
                    this,
                    System.Windows.Application.Current.Resources["ApplicationName"] as string,
                    exp.Message,
                    AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
            }
            zero = true;
            return wptr;
        }

        /// <summary>
        /// Classifies the single file against the current mode. An unsupported file shows a
        /// warning. Anything else is passed to ResolveMedia, which acts on the mode the analyser
        /// chose.
        /// </summary>
        private void OpenMediaDelegateInst(string filePath)
        {
            MediaFilesAnalyser mediaAnalyser = new MediaFilesAnalyser();
            mediaAnalyser.DifferMediaFiles(new string[] { filePath }, Mode);
            if (mediaAnalyser.ModeToSet == UIMode.UnknownMode)
            {
                _busyIndicator.IsBusy = true;
                RenvoLix.Utilities.UtilityFunctions.ShowAlertDialog(
                    this,
                    System.Windows.Application.Current.Resources["ApplicationName"] as string,
                    System.Windows.Application.Current.Resources["FileNotSupportedWarning"] as string,
                    AlertDialog.AlertButtons.AB_OK);
                _busyIndicator.IsBusy = false;
            }

            else
                ResolveMedia(mediaAnalyser);
        }

    }
}
