/*
 * Base class for switchers that replace the playback track control in the main window's
 * playbackGrid. Subclasses implement HandleSwitch using the protected helpers. Each helper clears
 * the grid before adding the new control, so the grid holds only one control at a time.
 * InitTrackControl sets the range, focus and tip conversion, and routes the control's events to
 * MainWindow handlers; the cut-section variant adds masks and cut events on top of that.
 * SaveCutSections writes cut ranges back as project masks, and CreatePreviewFromEdit carries an
 * edit control's state into a new preview control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenvoLix.Model;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using RenvoLix.View_Controller;

namespace RenvoLix.CommonControls
{
    abstract class TrackControlSwitcher : ITrackControlSwitcher
    {
        /// <summary>
        /// This is read from Application.Current.MainWindow when the instance is created. If the
        /// main window is not a MainWindow, the field is null and the helpers below fail on first
        /// use.
        /// </summary>
        protected MainWindow _MainWindow = Application.Current.MainWindow as MainWindow;
        protected TrackControlSwitchManager _SwitchManager = null;
        protected TrackControl _DestTrackControl = null;

        public abstract  TrackControl TrackControl {get;}
        public abstract bool HandleSwitch(Type trackControlType);
 
        public TrackControlSwitcher(TrackControlSwitchManager manager)
        {
            _SwitchManager = manager;
        }


        /// <summary>
        /// Replaces all project masks with one mask per cut section, copying the start and end
        /// values into frame numbers; a null array leaves the mask list empty. Any exception is
        /// shown in an alert and reported as false. Masks cleared or added before the failure stay
        /// as they are.
        /// </summary>
        protected virtual bool SaveCutSections(CutSectionValue[] cutSections)
        {
            try
            {
                _MainWindow._DocumentManager.CurProject.MaskArrayObj.Clear();

                if (cutSections != null)
                {
                    foreach (CutSectionValue item in cutSections)
                    {
                        IMask mask = _MainWindow._DocumentManager.CurProject.CreateMask();

                        mask.StartTime.FrameNumber = (uint)item.StartValue;
                        mask.EndTime.FrameNumber = (uint)item.EndValue;

                        _MainWindow._DocumentManager.CurProject.MaskArrayObj.AddMask(mask);
                    }
                }
                return true;
            }
            catch(Exception e)
            {
                AlertDialog.Show(Application.Current.MainWindow,
                            Application.Current.Resources["ApplicationName"] as String,
                            e.Message,
                            AlertDialog.AlertButtons.AB_OK);
                return false;
            }
        }

        /// <summary>
        /// The grid is cleared first, so this control becomes its only child. UpdateLayout forces a
        /// layout pass before the control is focused and configured.
        /// </summary>
        protected virtual void InitTrackControl(TrackControl trackControl)
        {
            _MainWindow.playbackGrid.Children.Clear();
            _MainWindow.playbackGrid.Children.Add(trackControl);
            _MainWindow.playbackGrid.UpdateLayout();

            trackControl.Focusable = true;
            trackControl.Focus();

            trackControl.ShowTip = true;
            trackControl.TipConvert = new TimeTipConvert(_MainWindow._DocumentManager.CurProject);

            trackControl.Minimum = 0;
            // Maximum is the last frame index, so a 250-frame project gives a range of 0 to 249. A
            // project with fewer than one frame gets a range of 0 to 0 instead of subtracting one
            // from zero.
            if (_MainWindow._DocumentManager.CurProject.Duration.FrameNumber < 1)
            {
                trackControl.Maximum = 0;
            }
            else
            {
                trackControl.Maximum = _MainWindow._DocumentManager.CurProject.Duration.FrameNumber - 1;
            }

            trackControl.Value = 0;

            // Each playback event of the new control is routed to the matching MainWindow handler.
            trackControl.ValueChanged += new RoutedPropertyChangedEventHandler<double>(_MainWindow.PlaybackTrackControl_ValueChanged);
            trackControl.ClickToEnd += new RoutedEventHandler(_MainWindow.PlaybackTrackControl_ClickToEnd);
            trackControl.AnimationStarted += new RoutedEventHandler(_MainWindow.PlaybackTrackControl_AnimationStarted);
            trackControl.AnimationCompleted += new RoutedEventHandler(_MainWindow.PlaybackTrackControl_AnimationCompleted);
        }

        /// <summary>
        /// Runs the common setup first, then loads the project's masks as the control's cut
        /// sections and wires the cut-related events.
        /// </summary>
        protected virtual void InitTrackControlWithCutSection(TrackControlWithCutSection trackControl)
        {
            InitTrackControl(trackControl);

            trackControl.CutSections = _MainWindow.GetMasksFromProject();

            trackControl.PlayheadExceedCutRange += new PlayheadExceedCutRangeEventHandler(_MainWindow.PlaybackTrackControl_PlayheadExceedCutRange);
            trackControl.PreviewCuttingStarted += new System.ComponentModel.CancelEventHandler(_MainWindow.PlaybackTrackControl_PreviewCuttingStarted);
            trackControl.CuttingStarted += new RoutedEventHandler(_MainWindow.PlaybackTrackControl_CuttingStarted);
            trackControl.CuttingEnded += new RoutedEventHandler(_MainWindow.PlaybackTrackControl_CuttingEnded);
            trackControl.PlayheadOnCutChanged += new PlayheadOnCutChangedEventHandler(_MainWindow.PlaybackTrackControl_PlayheadOnCutChanged);
        }

        /// <summary>
        /// Unlike the other helpers, this does no range, focus or event setup; the placeholder
        /// control is only placed alone in the grid.
        /// </summary>
        protected NoneTrackControl CreateNoneTrackControl()
        {
            _MainWindow.playbackGrid.Children.Clear();

            NoneTrackControl noneTrackControl = new NoneTrackControl();

            _MainWindow.playbackGrid.Children.Add(noneTrackControl);
            _MainWindow.playbackGrid.UpdateLayout();

            return noneTrackControl;
        }

        /// <summary>
        /// Puts the project into preview mode, then builds a preview control whose position is
        /// mapped from the edit control through the project's cut sections. The edit control's cut
        /// sections, width per value and playhead position are handed to
        /// AnimateCutSectionsAndPlayhead.
        /// </summary>
        protected PreviewTrackControl CreatePreviewFromEdit(EditTrackControl editTrackControl)
        {
            _MainWindow._DocumentManager.CurProject.Mode = DOCUMENT_MODE.MOVIE_STATE_PREVIEW;

            PreviewTrackControl previewTrackControl = new PreviewTrackControl();
            this.InitTrackControl(previewTrackControl);

            CutSectionValue[] cutSections = _MainWindow.GetMasksFromProject();
            // InitTrackControl left Value at 0. This line overwrites it before playback is
            // positioned, so SetPlaybackPositionByTrack receives the mapped value.
            previewTrackControl.Value = editTrackControl.GetPreviewValue(cutSections);
            _MainWindow.SetPlaybackPositionByTrack(previewTrackControl.Value);

            previewTrackControl.DocumentCutSections = cutSections;
            previewTrackControl.AnimateCutSectionsAndPlayhead(editTrackControl.CutSections,
                editTrackControl.WidthPerValue,
                editTrackControl.PlayheadPos);

            return previewTrackControl;
        }

        protected SlideShowTrackControl CreateSlideShowTrackControl()
        {
            SlideShowTrackControl slidesShowTrackControl = new SlideShowTrackControl();
            this.InitTrackControl(slidesShowTrackControl);

            return slidesShowTrackControl;
        }
    }
}
