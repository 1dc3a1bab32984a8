/*
 * Drives the main window's menus and resize grip. Each submenu-opened handler recomputes the
 * enabled and checked state of its items when it opens, from VideoCanControl, Mode, the current
 * project held by _DocumentManager, and whether _SlideShowThread or _OpenVideoThread is still
 * alive. Most click handlers log through currentApp, return early when Mode is wrong, wrap the
 * work in BeginTempPause/EndTempPause, and then refresh the menu header and clip length. Edit-mode
 * choices flow through ConfirmSwitch, SetEditMode, SwitchToEditTrackControl and
 * CheckEditModeMenuItem and are persisted in the application settings. Photo reordering runs
 * SortPhotos on a worker thread stored in _SlideShowThread, which queues its UI updates back
 * through the Dispatcher.
 */
#define SHOW_BIG_VIDEO_WINDOW

using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;

using System.IO;
using System.Web;
using System.Diagnostics;



using RenvoLix.Utilities;
using RenvoLix.Model;
using VideoCoreAdapter = RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.CommonControls;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region MainMenuItem event handlers

        /// <summary>
        /// States are recomputed each time the top-level menu opens, so they reflect the current
        /// Mode and project. A null thread field counts as idle, the same as a finished thread.
        /// </summary>
        private void OnMainMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            //File
            NewMenuItem.IsEnabled = VideoCanControl;
            // Copy, Delete, Rename and Export share one condition: a controllable video plus a
            // current project whose IsBacked is true. Without a project, all four are disabled.
            CopyMenuItem.IsEnabled =
                VideoCanControl
                && _DocumentManager.CurProject != null
                && _DocumentManager.CurProject.IsBacked;
            DeleteMenuItem.IsEnabled =
                VideoCanControl
                && _DocumentManager.CurProject != null
                && _DocumentManager.CurProject.IsBacked;
            RenameMenuItem.IsEnabled =
                VideoCanControl
                && _DocumentManager.CurProject != null
                && _DocumentManager.CurProject.IsBacked;
            ExportMenuItem.IsEnabled =
                VideoCanControl
                && _DocumentManager.CurProject != null
                && _DocumentManager.CurProject.IsBacked;

            CloseVideoMenuItem.IsEnabled = VideoCanControl;
            // Opening another video and showing options are blocked only while a slideshow rebuild
            // or video-open thread is running. This does not depend on VideoCanControl.
            OpenNewVideoMenuItem.IsEnabled =
                (_SlideShowThread == null || !_SlideShowThread.IsAlive)
                && (_OpenVideoThread == null || !_OpenVideoThread.IsAlive);
            OptionsMenuItem.IsEnabled =
                (_SlideShowThread == null || !_SlideShowThread.IsAlive)
                && (_OpenVideoThread == null || !_OpenVideoThread.IsAlive);

            //EditMode
            EditModeMenuItem.IsEnabled = (Mode == UIMode.VideoEditMode);

            //SwitchTo
            SwitchToMenuItem.IsEnabled = VideoCanControl;
        }

        /// <summary>
        /// Every entry in EditModeMenuItem.Items is cast to MenuItem and enabled or disabled
        /// together, based only on whether Mode is VideoEditMode.
        /// </summary>
        private void OnEditModeMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            foreach (object item in EditModeMenuItem.Items)
            {
                MenuItem menuItem = item as MenuItem;
                menuItem.IsEnabled = (Mode == UIMode.VideoEditMode);
            }
        }

        private void OnSwitchToItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // The original-video entry under Switch To follows VideoCanControl, the same test that
            // enables the Switch To submenu itself.
            OriginalMenuItem.IsEnabled = VideoCanControl;
        }

        /// <summary>
        /// Creates a new project from the current video. The request is ignored in slideshow mode.
        /// A successful creation from preview mode moves the window into edit mode.
        /// </summary>
        private void OnNewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if(currentApp!=null)
                currentApp.AddLog("MainWindow::OnNewMenuItem_Click");

            if (Mode == UIMode.SlideshowMode)
            {
                return;
            }

            // The UI thread sleeps 100 ms before pausing. The Copy, Delete, Rename and About
            // handlers do the same.
            System.Threading.Thread.Sleep(100);

            BeginTempPause();

            bool isNewProjSuccess = NewProject(false);

            // The menu header is refreshed whether or not NewProject succeeded, and before
            // EndTempPause restores playback.
            UpdateMenuHeader();

            EndTempPause();

            // The mode switch happens only from VideoPreviewMode. If the window is already in edit
            // mode, only the new project is loaded.
            if (isNewProjSuccess && Mode == UIMode.VideoPreviewMode)
            {
                ToVideoEditMode();
                // Sets the edit mode to preview when a new project is opened.  
                if (PESwitcher.IsChecked)
                {
                    // PESwitcher is forced unchecked after entering edit mode. An unchecked
                    // switcher leaves the view untouched.
                    PESwitcher.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Copies the current project inside a temporary pause. Unlike New, the header is refreshed
        /// only when CopyProject reports success.
        /// </summary>
        private void OnCopyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnCopyMenuItem_Click");

            if (Mode == UIMode.SlideshowMode)
            {
                return;
            }

            System.Threading.Thread.Sleep(100);

            BeginTempPause();

            if (CopyProject())
            {
                UpdateMenuHeader();
            }

            EndTempPause();
        }

        /// <summary>
        /// Deletes the current project. On success, every Switch To entry is unchecked and the
        /// original-video entry is checked, because no project is selected any more.
        /// </summary>
        private void OnDeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnDeleteMenuItem_Click");

            if (Mode == UIMode.SlideshowMode)
            {
                return;
            }

            System.Threading.Thread.Sleep(100);

            BeginTempPause();

            if (DeleteCurProject())
            {
                UpdateMenuHeader();
                // Checks the original video menu item.
                CheckOriginalVideoMenuItem(true);
            }

            EndTempPause();
        }

        /// <summary>
        /// Renames the current project inside a temporary pause, refreshing the header only when
        /// RenameCurProject returns true.
        /// </summary>
        private void OnRenameMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnRenameMenuItem_Click");

            if (Mode == UIMode.SlideshowMode)
            {
                return;
            }

            System.Threading.Thread.Sleep(100);

            BeginTempPause();

            if (RenameCurProject())
            {
                UpdateMenuHeader();
            }

            EndTempPause();
        }

        private void OnExportMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnExportMenuItem_Click");

            // No mode guard or temporary pause is applied here. ExportVideo is called directly,
            // and the submenu's enabled state is the only gate in this file.
            ExportVideo();
        }

        /// <summary>
        /// Returns to the original video. Clicking the entry that is already checked does nothing,
        /// and a failed load leaves all check marks as they were.
        /// </summary>
        private void OnOriginalMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnOriginalMenuItem_Click");

            // Ignores this action when UI mode is slide show mode.
            if (Mode == UIMode.SlideshowMode)
            {
                return;
            }

            MenuItem mItem = sender as MenuItem;
            if (mItem == null)
            {
                return;
            }
            if (mItem.IsChecked)
            {
                return;
            }

            // Loads file when project is valid (i.e. unbacked).
            if (LoadProject(null))
            {
                // Updates the header of main menu and clip length.
                CheckProjectMenuItem(mItem);
                UpdateMenuHeader();
                UpdateClipLength();
            }
        }

        private void OnCloseVideoMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnCloseVideoMenuItem_Click");

            // Clears the video window and drops video.
            CloseVideoView();
        }

        /// <summary>
        /// Shared by the Close Video menu item. Mode becomes NoneMode first, then the project is
        /// saved and the video closed. Finally the drop-video view, menu header, clip length and
        /// caption are refreshed, in that order.
        /// </summary>
        private void CloseVideoView()
        {
            // Sets UI mode to none mode.
            Mode = UIMode.NoneMode;
            // Saves current project.
            SaveVideo();
            // Closes video.
            CloseVideo();

            ShowDropVideo();
            UpdateMenuHeader();
            UpdateClipLength();
            UpdateCaption();

        }

        /// <summary>
        /// Opens a new video through OpenNewVideo, except in slideshow mode where the request is
        /// ignored.
        /// </summary>
        private void OnOpenNewVideoMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnOpenNewVideoMenuItem_Click");

            // Ignores this action when UI mode is slide show mode.
            if (Mode == UIMode.SlideshowMode)
            {
                return;
            }
            OpenNewVideo();
        }

        /// <summary>
        /// Uses Pause rather than BeginTempPause, so playback is not resumed automatically after
        /// the options dialog. There is no slideshow guard here; the submenu disables this item
        /// while either worker thread runs.
        /// </summary>
        private void OnOptionsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnOptionsMenuItem_Click");

            System.Threading.Thread.Sleep(100);

            Pause();
            ShowOptionsDialog();
            // Sleeps for 1 seconds to let video update.
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Switches to a saved project. The project key comes from the item's Tag as a string. A
        /// Tag that is not a string becomes null, which asks LoadProject for the same thing the
        /// original-video item does.
        /// </summary>
        private void OnProjectItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnProjectItem_Click");

            // Ignores this action when UI mode is slide show mode.
            if (Mode == UIMode.SlideshowMode)
            {
                return;
            }

            MenuItem mItem = sender as MenuItem;
            if (mItem == null)
            {
                return;
            }
            // A checked item is already the loaded project, so reloading it is skipped.
            if (mItem.IsChecked)
            {
                return;
            }

            // Sets current project as current project chosen.
            if (LoadProject(mItem.Tag as String))
            {
                // Updates the header of main menu and clip length.
                CheckProjectMenuItem(mItem);
                UpdateMenuHeader();
                UpdateClipLength();
            }

        }

        #region EditModeMenuItem event handlers

        /// <summary>
        /// The three edit-mode handlers share one pattern. ConfirmSwitch may veto the change, and
        /// CheckEditModeMenuItem then runs in every case so the check marks are re-synced with
        /// _editMode even when the switch was declined or refused.
        /// </summary>
        private void OnDeleteEditMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmSwitch(_editMode, ApplicationSettings.EditMode.DeleteMode))
                SetEditMode(ApplicationSettings.EditMode.DeleteMode);

            CheckEditModeMenuItem();
        }

        private void OnKeepEditMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmSwitch(_editMode, ApplicationSettings.EditMode.KeepMode))
                SetEditMode(ApplicationSettings.EditMode.KeepMode);

            CheckEditModeMenuItem();
        }

        private void OnSpliceEditMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmSwitch(_editMode, ApplicationSettings.EditMode.SpliceMode))
                SetEditMode(ApplicationSettings.EditMode.SpliceMode);

            CheckEditModeMenuItem();
        }

        /// <summary>
        /// Switches to specified edit track control. Updates edit mode and
        /// enable of relative edit buttons.
        /// </summary>
        /// <param name="trackControlType">The track control type to be switched to.</param>
        private bool SwitchToEditTrackControl(Type trackControlType)
        {
            // Without a switch manager no track control can be shown, so the caller gets false and
            // _CurEditTrackControlType keeps its old value.
            if (_TrackControlSwitchManager == null)
                return false;

            // An exception from SwitchTo is logged with its stack trace and shown to the user. The
            // method then returns false before _CurEditTrackControlType or the button images are
            // touched.
            try
            {
                if (!_TrackControlSwitchManager.SwitchTo(trackControlType))
                    return false;
            }
            catch (Exception ex)
            {
                currentApp.AddLog(ex.StackTrace);

                AlertDialog.Show(this,
                    Application.Current.Resources["ApplicationName"] as String,
                    ex.Message,
                    AlertDialog.AlertButtons.AB_OK);

                return false;
            }

            // Only the three known edit track control types are recorded. Any other type leaves
            // _CurEditTrackControlType unchanged while the images below are still updated.
            if (trackControlType == typeof(DeleteEditTrackControl))
            {
                _CurEditTrackControlType = typeof(DeleteEditTrackControl);
            }
            else if (trackControlType == typeof(KeepEditTrackControl))
            {
                _CurEditTrackControlType = typeof(KeepEditTrackControl);
            }
            else if (trackControlType == typeof(SpliceEditTrackControl))
            {
                _CurEditTrackControlType = typeof(SpliceEditTrackControl);
            }

            // Both images are looked up by name in the scissors button's applied template, so the
            // template must already be applied and contain both names.
            Image blackImage = scissorsButton.Template.FindName("blackScissors_png", scissorsButton) as Image;
            Image whiteImage = scissorsButton.Template.FindName("whiteScissors_png", scissorsButton) as Image;
            // Keep mode shows the star images. Delete and splice modes both fall back to the
            // scissors images.
            if (_CurEditTrackControlType == typeof(KeepEditTrackControl))
            {
                blackImage.Source = DocumentRoot.Resources["blackStarImageSource"] as ImageSource;
                whiteImage.Source = DocumentRoot.Resources["whiteStarImageSource"] as ImageSource;
            }
            else if (_CurEditTrackControlType == typeof(DeleteEditTrackControl))
            {
                blackImage.Source = DocumentRoot.Resources["blackScissorsImageSource"] as ImageSource;
                whiteImage.Source = DocumentRoot.Resources["whiteScissorsImageSource"] as ImageSource;
            }
            else
            {
                blackImage.Source = DocumentRoot.Resources["blackScissorsImageSource"] as ImageSource;
                whiteImage.Source = DocumentRoot.Resources["whiteScissorsImageSource"] as ImageSource;
            }
            return true;
        }

        /// <summary>
        /// Sets edit mode to splice mode, delete mode or keep mode.
        /// </summary>
        /// <param name="editMode">The new edit mode.</param>
        private bool SetEditMode(ApplicationSettings.EditMode editMode)
        {
            // Edit modes can only be changed while the window is in VideoEditMode. In any other
            // mode the request returns false and nothing, including settings, is modified.
            if (Mode != UIMode.VideoEditMode)
                return false;

            // The chosen mode selects the track control type. For a value outside the three
            // handled ones, the previously stored type is switched to again.
            if (editMode == ApplicationSettings.EditMode.SpliceMode)
            {
                _CurEditTrackControlType = typeof(SpliceEditTrackControl);
            }
            else if (editMode == ApplicationSettings.EditMode.DeleteMode)
            {
                _CurEditTrackControlType = typeof(DeleteEditTrackControl);
            }
            else if (editMode == ApplicationSettings.EditMode.KeepMode)
            {
                _CurEditTrackControlType = typeof(KeepEditTrackControl);
            }

            // Switches to specified edit track control. Updates edit mode and
            // enable of buttons.
            SwitchToEditTrackControl(_CurEditTrackControlType);

            // Sets current edit mode to the new one.
            _editMode = editMode;

            // Sets edit mode in application settings.
            if (currentApp != null)
            {
                // The new mode is saved to settings immediately on every successful call, not only
                // when the application closes.
                currentApp.settings.editMode = editMode;
                currentApp.settings.SaveSettings();
            }

            // Checks menu items under edit mode menu item.
            CheckEditModeMenuItem();

            return true;
        }

        #region Edit mode confirmation

        /// <summary>
        /// Confirms from switching one edit mode to another.
        /// </summary>
        /// <param name="fromMode">The edit mode to switch from.</param>
        /// <param name="toMode">The edit mode to switch to.</param>
        /// <returns></returns>
        private bool ConfirmSwitch(ApplicationSettings.EditMode fromMode, ApplicationSettings.EditMode toMode)
        {
            // Confirms only switching from delete- or keep-edit mode to splice-edit mode.
            if (fromMode == toMode)
                return true;

            // If custom edit track control is NOT a delete-edit track control nor keep edit track control
            // then dose not require confirm.
            TrackControlWithCutSection trackControl = _TrackControlSwitchManager.TrackControlSwitcher.TrackControl as TrackControlWithCutSection;
            // Only track controls with cut sections hold user work that a switch could discard.
            // For any other control, or when none is current, the switch proceeds without asking.
            if (trackControl == null)
                return true;

            // If switches from delete-edit mode or keep-edit mode to splice-edit mode and removal is not empty,
            // prompt the user to confirm and clear the removal list when the user pressed OK button.
            if ((fromMode == ApplicationSettings.EditMode.KeepMode || fromMode == ApplicationSettings.EditMode.DeleteMode)
                && toMode == ApplicationSettings.EditMode.SpliceMode
                && trackControl.IsDirty)
            {
                // Sets app status as busy.
                _busyIndicator.IsBusy = true;

                // The prompt joins two localized resource strings with a CRLF so they appear on
                // two lines.
                string confirmSwitch = Application.Current.Resources["ConfirmModeSwitch1"] as String + "\r\n" +
                    Application.Current.Resources["ConfirmModeSwitch2"] as String;
                // The busy indicator is raised while the modal Yes/No dialog is open and lowered
                // when it returns, whatever the answer.
                AlertDialog.ReturnButton ret = UtilityFunctions.ShowAlertDialog(this,
                    Application.Current.Resources["ApplicationName"] as String,
                    confirmSwitch,
                    AlertDialog.AlertButtons.AB_YESNO);

                _busyIndicator.IsBusy = false;

                // Example: current mode Keep with a dirty track, target Splice, and the user
                // answers No. False is returned, SetEditMode is skipped, and the caller's
                // CheckEditModeMenuItem restores the Keep check mark.
                if (ret == AlertDialog.ReturnButton.RB_NO)
                    return false;

                // On Yes, the cut sections and the project's marks are both cleared before the
                // switch is allowed, so splice mode starts with neither.
                trackControl.CutSections = null;
                _DocumentManager.CurProject.Marks = null;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Checks menu items under edit mode menu item according to current edit mode.
        /// </summary>
        private void CheckEditModeMenuItem()
        {
            // Only the Keep and Delete items carry a check mark. Splice mode is shown by both
            // being unchecked, and an unlisted value leaves both untouched.
            switch (_editMode)
            {
                case ApplicationSettings.EditMode.KeepMode:
                    KeepEditMenuItem.IsChecked = true;
                    DeleteEditMenuItem.IsChecked = false;
                    break;
                case ApplicationSettings.EditMode.DeleteMode:
                    KeepEditMenuItem.IsChecked = false;
                    DeleteEditMenuItem.IsChecked = true;
                    break;
                case ApplicationSettings.EditMode.SpliceMode:
                    KeepEditMenuItem.IsChecked = false;
                    DeleteEditMenuItem.IsChecked = false;
                    break;
            }
        }

        #endregion

        #endregion

        #region resize event
        /// <summary>
        /// The grip's drag deltas are applied to width first and height second. Each axis is
        /// clamped independently.
        /// </summary>
        private void gripThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Resizes width using change of horizontal.
            ResizeWidth(e.HorizontalChange);
            // Resizes height using change of vertical.
            ResizeHeight(e.VerticalChange);
        }

        /// <summary>
        /// The new width is raised to MinWidth first, then cut so the right edge stays within the
        /// primary screen's working area. The screen limit is applied last, so it wins over
        /// MinWidth. Example: Left 100, working width 1920, Width 1800, change 50 gives 1850, then
        /// 100 + 1850 &gt; 1920, so the result is 1820.
        /// </summary>
        private void ResizeWidth(double change)
        {
            double newWidth = this.Width + change;
            if (newWidth < this.MinWidth)
            {
                newWidth = this.MinWidth;
            }
            System.Drawing.Rectangle workingRectangle = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            if (this.Left + newWidth > workingRectangle.Size.Width)
            {
                newWidth = workingRectangle.Size.Width - this.Left;
            }
            this.Width = newWidth;
        }

        /// <summary>
        /// Same clamping as ResizeWidth, vertically: raise to MinHeight, then limit Top plus height
        /// to the working area's height. Example: Top 50, working height 1040, new height 1000 is
        /// cut to 990.
        /// </summary>
        private void ResizeHeight(double change)
        {
            double newHeight = this.Height + change;
            if (newHeight < this.MinHeight)
            {
                newHeight = this.MinHeight;
            }
            System.Drawing.Rectangle workingRectangle = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            if (this.Top + newHeight > workingRectangle.Size.Height)
            {
                newHeight = workingRectangle.Size.Height - this.Top;
            }
            this.Height = newHeight;
        }
        #endregion

        #region Slideshow menu item
        /// <summary>
        /// Adding photos is the strictest item. It needs slideshow mode, finished fade-in and track
        /// animations, and no running slideshow thread, but not VideoCanControl. Clearing audio
        /// additionally requires a project that reports background music.
        /// </summary>
        private void OnSlideshow_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            AddPhotoToSlideshowMenuItem.IsEnabled =
                Mode == UIMode.SlideshowMode
                && FadingInCompleted
                && TrackAnimationCompleted
                && (_SlideShowThread == null || !_SlideShowThread.IsAlive);
            AddAudioToSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
            ClearAudioFromSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode
                && _DocumentManager.CurProject != null
                && _DocumentManager.CurProject.HasBackgroundMusic;
            // Cancelling is allowed in slideshow mode only while no rebuild thread is running, so
            // a sort cannot be interrupted by closing the project under it.
            CancelSlideshowMenuItem.IsEnabled =
                Mode == UIMode.SlideshowMode
                && (_SlideShowThread == null || !_SlideShowThread.IsAlive);
            ExportSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
            OptionsSlideshowMenuItem.IsEnabled =
                (_SlideShowThread == null || !_SlideShowThread.IsAlive)
                && (_OpenVideoThread == null || !_OpenVideoThread.IsAlive);
            ArrangePhotosSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
            TransitionsSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
        }

        private void OnTransitions_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // Both transition choices need a controllable video in slideshow mode.
            DissolveTransitionsSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
            RandomTransitionsSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
        }

        private void OnArrangePhotos_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // All three arrangement orders share the same condition: a controllable video in
            // slideshow mode.
            InOrderByDateSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
            ShufflePhotosSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
            InOrderByAddedSlideshowMenuItem.IsEnabled =
                VideoCanControl
                && Mode == UIMode.SlideshowMode;
        }

        /// <summary>
        /// Exports the slideshow through the same ExportVideo path as the File menu, but only in
        /// slideshow mode with a current project.
        /// </summary>
        private void OnExportSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnExportSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            this.ExportVideo();
        }

        /// <summary>
        /// Asks for pictures and hands only files recognised as photos to ModifySlideShow. There is
        /// no temporary pause around this, unlike adding audio.
        /// </summary>
        private void OnAddPhotoToSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnAddPhotoToSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            string[] fileNames;
            // Opens a file dialog to ask for picture file names.
            if (GetFileNames("picture", out fileNames))
            {
                // The pause comes after the file dialog closes and before filtering and modifying
                // the slideshow.
                System.Threading.Thread.Sleep(100);

                // Filters out non-picture files.
                string[] picFiles = ClipFileTypes.FilterPhotos(fileNames);

                ModifySlideShow(picFiles, null);
            }
        }

        /// <summary>
        /// Adds background music inside a temporary pause. Only the first selected file is used,
        /// even if the dialog returns several.
        /// </summary>
        private void OnAddAudioToSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnAddAudioToSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            BeginTempPause();

            string[] fileNames;
            // Opens a file dialog to ask for music file names.
            if (GetFileNames("music", out fileNames))
            {
                AddBGMusic(fileNames[0]);
            }

            EndTempPause();
        }

        /// <summary>
        /// Removes every photo from the project, then SwitchToSlideshowMode reapplies the now-empty
        /// project to the player.
        /// </summary>
        private void OnClearPhotosFromSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnClearPhotosFromSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            _DocumentManager.CurProject.DeleteAllPhotos();
            SwitchToSlideshowMode();
        }

        /// <summary>
        /// Removes the background music, then rebuilds the slideshow view so the player reflects
        /// the change.
        /// </summary>
        private void OnClearAudioFromSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnClearAudioFromSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            _DocumentManager.CurProject.DeleteBGMusic();
            SwitchToSlideshowMode();
        }

        /// <summary>
        /// Reorders photos randomly. The video images are hidden and the loading animation started
        /// on the UI thread, then the reorder runs on a new _SlideShowThread. While it is alive,
        /// the submenu keeps Add Photo, Cancel and Options disabled.
        /// </summary>
        private void OnShufflePhotosSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnShufflePhotosSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            try
            {
                // Hides the edit video and preview video windows.
                EditVideoImage.Visibility = Visibility.Hidden;
                PreviewVideoImage.Visibility = Visibility.Hidden;
                StartLoadingAVI();

                // Creates a thread to sort photos and reapply project to video.
                _SlideShowThread = new Thread(new ParameterizedThreadStart(SortPhotos));
                _SlideShowThread.Start(VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_SHUFFLE);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex, Application.Current.Resources["ErrSwitchSliderShowOrder"] as String);
                ShowVideoWindow();
            }
        }

        /// <summary>
        /// Toggles the current track control's IsEnabled. SortPhotos queues it through the
        /// Dispatcher so the change happens on the UI thread.
        /// </summary>
        private void SetTrackControlStatus(bool isEnalbe)
        {
            _TrackControlSwitchManager.TrackControlSwitcher.TrackControl.IsEnabled = isEnalbe;
        }

        /// <summary>
        /// Runs on _SlideShowThread. The boxed argument must be a VideoCoreAdapter.SLIDESHOW_MODE,
        /// or the unboxing cast throws. ChangeSlideMode runs on this worker thread. Every UI step
        /// is queued with BeginInvoke at Normal priority, so they run in the listed order: disable
        /// track, then rebuild, stop loading, update check marks, re-enable track.
        /// </summary>
        private void SortPhotos(object mode)
        {
            _busyIndicator.IsBusy = true;
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new SetTrackControlStatusDel(SetTrackControlStatus), false);

            VideoCoreAdapter.SLIDESHOW_MODE slideMode = (VideoCoreAdapter.SLIDESHOW_MODE)mode;

            // Sorts photos.
            _DocumentManager.CurProject.ChangeSlideMode(slideMode);

            // Queued only after ChangeSlideMode returns, so the rebuilt view uses the new photo
            // order.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new NoParamDel(SwitchToSlideshowMode));

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new NoParamDel(StopLoadingAVI));
            // Checks menu items under arrange photo menu item according to current slide mode.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new NoParamDel(CheckArrangePhotosMenuItem));
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new NoParamDel(CheckTransitionsMenuItem));

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new SetTrackControlStatusDel(SetTrackControlStatus), true);

            _busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Orders photos by date using the same worker-thread path as shuffle, with SLIDE_DATE
        /// passed to SortPhotos.
        /// </summary>
        private void OnInOrderByDateSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnInOrderByDateSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            try
            {
                // Hides the edit video and preview video windows.
                EditVideoImage.Visibility = Visibility.Hidden;
                PreviewVideoImage.Visibility = Visibility.Hidden;
                StartLoadingAVI();

                // Creates a thread to sort photos and reapply project to video.
                _SlideShowThread = new Thread(new ParameterizedThreadStart(SortPhotos));
                _SlideShowThread.Start(VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_DATE);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex, Application.Current.Resources["ErrSwitchSliderShowOrder"] as String);
            }
        }

        /// <summary>
        /// Orders photos by the order they were added, running SortPhotos on the worker thread with
        /// SLIDE_ADDED.
        /// </summary>
        private void OnInOrderByAddedSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnInOrderByAddedSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            try
            {
                // Hides the edit video and preview video windows.
                EditVideoImage.Visibility = Visibility.Hidden;
                PreviewVideoImage.Visibility = Visibility.Hidden;
                StartLoadingAVI();

                // Creates a thread to sort photos and reapply project to video.
                _SlideShowThread = new Thread(new ParameterizedThreadStart(SortPhotos));
                _SlideShowThread.Start(VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_ADDED);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex, Application.Current.Resources["ErrSwitchSliderShowOrder"] as String);
            }
        }

        /// <summary>
        /// Discards the slideshow view through CancelSlideshowView.
        /// </summary>
        private void OnCancelSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnCancelSlideshowMenuItem_Click");

            CancelSlideshowView();
        }

        /// <summary>
        /// Leaves slideshow mode: stop playback, close the video through the document manager, set
        /// NoneMode, then refresh the UI. Unlike CloseVideoView there is no SaveVideo step, and
        /// nothing happens outside slideshow mode or without a project.
        /// </summary>
        private void CancelSlideshowView()
        {
            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            // Stops playing current video.
            Stop();
            // Closes currrent project and video.
            _DocumentManager.CloseVideo();
            // Switches to none mode.
            Mode = UIMode.NoneMode;

            ShowDropVideo();
            UpdateMenuHeader();
            UpdateClipLength();
            UpdateCaption();
        }

        /// <summary>
        /// Applies dissolve transitions synchronously on the UI thread. The edit image is hidden
        /// and the busy indicator raised until the rebuild and menu check update finish.
        /// </summary>
        private void OnDissolveTransitionsSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnDissolveTransitionsSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }

            _busyIndicator.IsBusy = true;
            EditVideoImage.Visibility = Visibility.Hidden;

            // Sets transition to dissolves.
            _DocumentManager.CurProject.SetTransitionStyle(VideoCoreAdapter.TRANSITION_MODE.TRANSITION_DISSOLVES);

            // Applies the modification to current player and redraws.
            SwitchToSlideshowMode();

            // Checks DissolvesMenuItem.
            CheckTransitionsMenuItem();

            EditVideoImage.Visibility = Visibility.Visible;
            _busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Same sequence as the dissolve handler, but with TRANSITION_RANDOM.
        /// </summary>
        private void OnRandomTransitionsSlideshowMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnRandomTransitionsSlideshowMenuItem_Click");

            if (Mode != UIMode.SlideshowMode)
            {
                return;
            }
            if (_DocumentManager.CurProject == null)
            {
                return;
            }
            _busyIndicator.IsBusy = true;
            EditVideoImage.Visibility = Visibility.Hidden;

            // Sets transition to random.
            _DocumentManager.CurProject.SetTransitionStyle(VideoCoreAdapter.TRANSITION_MODE.TRANSITION_RANDOM);

            // Applies the modification to current player and redraws.
            SwitchToSlideshowMode();

            // Checks RandomMenuItem.
            CheckTransitionsMenuItem();

            EditVideoImage.Visibility = Visibility.Visible;
            _busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Mirrors the project's SlideMode in the three arrangement items so exactly one is
        /// checked. Outside slideshow mode or without a project all are cleared, and an unlisted
        /// mode leaves them as they were.
        /// </summary>
        private void CheckArrangePhotosMenuItem()
        {
            if (Mode != UIMode.SlideshowMode || _DocumentManager.CurProject == null)
            {
                this.InOrderByDateSlideshowMenuItem.IsChecked = false;
                this.ShufflePhotosSlideshowMenuItem.IsChecked = false;
                this.InOrderByAddedSlideshowMenuItem.IsChecked = false;
            }
            else
            {
                switch (_DocumentManager.CurProject.SlideMode)
                {
                    case VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_DATE:
                        this.InOrderByDateSlideshowMenuItem.IsChecked = true;
                        this.ShufflePhotosSlideshowMenuItem.IsChecked = false;
                        this.InOrderByAddedSlideshowMenuItem.IsChecked = false;
                        break;
                    case VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_SHUFFLE:
                        this.InOrderByDateSlideshowMenuItem.IsChecked = false;
                        this.ShufflePhotosSlideshowMenuItem.IsChecked = true;
                        this.InOrderByAddedSlideshowMenuItem.IsChecked = false;
                        break;
                    case VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_ADDED:
                        this.InOrderByDateSlideshowMenuItem.IsChecked = false;
                        this.ShufflePhotosSlideshowMenuItem.IsChecked = false;
                        this.InOrderByAddedSlideshowMenuItem.IsChecked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Mirrors the project's TransitionMode in the two transition items. All are unchecked when
        /// not in slideshow mode or when there is no project.
        /// </summary>
        private void CheckTransitionsMenuItem()
        {
            if (Mode != UIMode.SlideshowMode || _DocumentManager.CurProject == null)
            {
                this.DissolveTransitionsSlideshowMenuItem.IsChecked = false;
                this.RandomTransitionsSlideshowMenuItem.IsChecked = false;
            }
            else
            {
                switch (_DocumentManager.CurProject.TransitionMode)
                {
                    case VideoCoreAdapter.TRANSITION_MODE.TRANSITION_DISSOLVES:
                        this.DissolveTransitionsSlideshowMenuItem.IsChecked = true;
                        this.RandomTransitionsSlideshowMenuItem.IsChecked = false;
                        break;
                    case VideoCoreAdapter.TRANSITION_MODE.TRANSITION_RANDOM:
                        this.DissolveTransitionsSlideshowMenuItem.IsChecked = false;
                        this.RandomTransitionsSlideshowMenuItem.IsChecked = true;
                        break;
                }
            }
        }

        #endregion  // Slideshow menu item

        /// <summary>
        /// Enforces a single checked entry under Switch To. Every child is cast to MenuItem and
        /// unchecked before the chosen item is checked.
        /// </summary>
        private void CheckProjectMenuItem(MenuItem projectMenuItem)
        {
            // Unchecks all its brothers.
            foreach (MenuItem brother in SwitchToMenuItem.Items)
            {
                if (brother.IsChecked)
                {
                    brother.IsChecked = false;
                }
            }
            // Checks itself.
            projectMenuItem.IsChecked = true;
        }

        /// <summary>
        /// Unchecks every Switch To child and then sets the original-video entry to the given
        /// value. Passing false leaves nothing checked.
        /// </summary>
        private void CheckOriginalVideoMenuItem(bool check)
        {
            // Unchecks all project menu items.
            foreach (MenuItem brother in SwitchToMenuItem.Items)
            {
                if (brother.IsChecked)
                {
                    brother.IsChecked = false;
                }
            }
            // Checks the original video item.
            this.OriginalMenuItem.IsChecked = check;
        }

        #region Help menu item
        /// <summary>
        /// Help submenu opening needs no state changes.
        /// </summary>
        private void OnHelpMainMenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the about window modally, centred over VideoGraphicBorder. Playback is temporarily
        /// paused only when VideoCanControl is true, and it is tested again afterwards before
        /// resuming.
        /// </summary>
        private void OnAboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnAboutMenuItem_Click");

            System.Threading.Thread.Sleep(100);

            if (VideoCanControl)
            {
                BeginTempPause();
            }

            SplashWindow aboutWindow = new SplashWindow(-1);
            aboutWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            Point pt = new Point(0, 0);
            // Converts the border's top-left corner to screen coordinates so the window can be
            // placed manually. Example: corner at (200, 100), border 800 wide, window 400 wide
            // gives Left = 200 + (800 - 400) / 2 = 400.
            pt = VideoGraphicBorder.PointToScreen(pt);
            aboutWindow.Left = pt.X +
                (this.VideoGraphicBorder.ActualWidth - aboutWindow.Width) / 2;
            aboutWindow.Top = pt.Y +
                (this.VideoGraphicBorder.ActualHeight - aboutWindow.Height) / 2;
            aboutWindow.Owner = this;

            // The busy indicator stays raised for as long as ShowDialog blocks.
            _busyIndicator.IsBusy = true;
            aboutWindow.ShowDialog();
            _busyIndicator.IsBusy = false;

            if (VideoCanControl)
            {
                EndTempPause();
            }
        }

        /// <summary>
        /// Opens an online help link built by UtilityFunctions.ComposeRedirectURL through the
        /// shell's default handler. Any failure is reported in an alert instead of propagating.
        /// </summary>
        private void OnHelpOnlineMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (currentApp != null)
                currentApp.AddLog("MainWindow::OnHelpOnlineMenuItem_Click");

            try
            {
                String redirectString = UtilityFunctions.ComposeRedirectURL("0118");
                // UseShellExecute makes the operating system choose the program that opens the
                // link.
                Process.Start(new ProcessStartInfo(redirectString) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // The busy indicator surrounds the modal error dialog, matching the other alerts
                // in this file.
                _busyIndicator.IsBusy = true;

                UtilityFunctions.ShowAlertDialog(this,
                    Application.Current.Resources["ApplicationName"] as String,
                    ex.Message,
                    AlertDialog.AlertButtons.AB_OK);

                _busyIndicator.IsBusy = false;
            }

        }
        #endregion  // end of Help menu item
    }
}
