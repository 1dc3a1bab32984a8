/*
 * Switches the track area between its display modes, with one state object per mode. Each switcher
 * holds the control now shown and, in HandleSwitch, decides how to reach the requested control
 * type. To move, it builds and sets up the destination control, wraps it in the matching switcher
 * and assigns that switcher to the shared TrackControlSwitchManager, which then sends later
 * requests to the new state. Asking for the current type keeps the current switcher, and a type a
 * state does not accept raises InvalidTrackControlSwitchException. The three edit states first
 * write their cut sections (and, for splice, marks) back, and if that save fails they return false
 * and stay active.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// State for the empty track control; it can move to each of the other five control types.
    /// </summary>
    internal class NoneTrackControlSwither : TrackControlSwitcher
    {
        /// <summary>
        /// The control this state shows; the TrackControl property hands it out.
        /// </summary>
        private NoneTrackControl _NoneTrackControl = null;

        public NoneTrackControlSwither(TrackControlSwitchManager manager, NoneTrackControl noneTrackControl)
            : base(manager)
        {
            _NoneTrackControl = noneTrackControl;
        }

        public override TrackControl TrackControl
        {
            get { return _NoneTrackControl; }
        }

        /// <summary>
        /// Returns true once the manager holds the switcher for the requested type, or at once when
        /// NoneTrackControl is asked for again; any other type throws.
        /// </summary>
        public override bool HandleSwitch(Type trackControlType)
        {
            if (trackControlType == typeof(NoneTrackControl))
            {
                return true;
            }
            else if (trackControlType == typeof(SlideShowTrackControl))
            {
                // The slide-show control is built by the base class helper, not created inline
                // like the other destinations.
                _SwitchManager.TrackControlSwitcher = new SlideShowTrackControlSwitcher(_SwitchManager, CreateSlideShowTrackControl());
                return true;
            }
            else if (trackControlType == typeof(PreviewTrackControl))
            {
                // Preview is created here, set up with InitTrackControl and then given the
                // project's masks as its DocumentCutSections before its switcher is installed.
                _DestTrackControl = new PreviewTrackControl();

                InitTrackControl(_DestTrackControl);

                (_DestTrackControl as PreviewTrackControl).DocumentCutSections = _MainWindow.GetMasksFromProject();

                _SwitchManager.TrackControlSwitcher = new PreviewTrackControlSwitcher(_SwitchManager, _DestTrackControl as PreviewTrackControl);
                return true;
            }
            else if (trackControlType == typeof(DeleteEditTrackControl))
            {
                _DestTrackControl = new DeleteEditTrackControl();

                // Coming from the empty state, edit controls get only the cut-section setup; no
                // Value or playhead is carried over, and the splice branch below sets no
                // MarkSections.
                InitTrackControlWithCutSection(_DestTrackControl as TrackControlWithCutSection);

                _SwitchManager.TrackControlSwitcher = new DeleteEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as DeleteEditTrackControl);
                return true;
            }
            else if (trackControlType == typeof(KeepEditTrackControl))
            {
                _DestTrackControl = new KeepEditTrackControl();

                InitTrackControlWithCutSection(_DestTrackControl as TrackControlWithCutSection);

                _SwitchManager.TrackControlSwitcher = new KeepEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as KeepEditTrackControl);
                return true;
            }
            else if (trackControlType == typeof(SpliceEditTrackControl))
            {
                _DestTrackControl = new SpliceEditTrackControl();

                InitTrackControlWithCutSection(_DestTrackControl as TrackControlWithCutSection);

                _SwitchManager.TrackControlSwitcher = new SpliceEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as SpliceEditTrackControl);
                return true;
            }
            else
            {
                // Reached only for types outside the five listed; the exception carries a message
                // from the application resources, the type being left and the type requested.
                throw new InvalidTrackControlSwitchException(Application.Current.Resources["InvalidTrackControlSwitchException"] as string, typeof(NoneTrackControl), trackControlType);
            }
        }
    }

    /// <summary>
    /// State for the slide-show control; it accepts only a move to the empty control or a repeat
    /// request for itself.
    /// </summary>
    internal class SlideShowTrackControlSwitcher : TrackControlSwitcher
    {
        /// <summary>
        /// Protected so subclasses can reach the control this state presents.
        /// </summary>
        protected SlideShowTrackControl _SlideShowTrackControl = null;

        public SlideShowTrackControlSwitcher(TrackControlSwitchManager manager, SlideShowTrackControl trackControl)
            : base(manager)
        {
            _SlideShowTrackControl = trackControl;
        }

        public override TrackControl TrackControl
        {
            get { return _SlideShowTrackControl; }
        }

        /// <summary>
        /// Edit and preview types are not accepted here and fall through to the exception, so
        /// reaching them from a slide show needs a stop at another state first.
        /// </summary>
        public override bool HandleSwitch(Type trackControlType)
        {
            if (trackControlType == typeof(NoneTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new NoneTrackControlSwither(_SwitchManager, CreateNoneTrackControl());
                return true;
            }
            else if (trackControlType == typeof(SlideShowTrackControl))
            {
                // Unlike the other states, a repeat request re-runs InitTrackControl on the
                // existing control instead of returning at once.
                InitTrackControl(_SlideShowTrackControl);
                return true;
            }
            else
            {
                throw new InvalidTrackControlSwitchException(Application.Current.Resources["InvalidTrackControlSwitchException"] as string, typeof(SlideShowTrackControl), trackControlType);
            }
        }
    }

    /// <summary>
    /// State for the preview control; it is the source from which edit controls get their starting
    /// value and playhead.
    /// </summary>
    internal class PreviewTrackControlSwitcher : TrackControlSwitcher
    {
        protected PreviewTrackControl _PreviewTrackControl = null;

        public PreviewTrackControlSwitcher(TrackControlSwitchManager manager, PreviewTrackControl trackControl)
            : base(manager)
        {
            _PreviewTrackControl = trackControl;
        }

        public override TrackControl TrackControl
        {
            get { return _PreviewTrackControl; }
        }

        /// <summary>
        /// Leaving preview needs no save, so every accepted branch returns true; only an unknown
        /// type throws.
        /// </summary>
        public override bool HandleSwitch(Type trackControlType)
        {
            if (trackControlType == typeof(NoneTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new NoneTrackControlSwither(_SwitchManager, CreateNoneTrackControl());
                return true;
            }
            else if (trackControlType == typeof(SlideShowTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new SlideShowTrackControlSwitcher(_SwitchManager, CreateSlideShowTrackControl());
                return true;
            }
            else if (trackControlType == typeof(PreviewTrackControl))
            {
                return true;
            }
            else if (trackControlType == typeof(DeleteEditTrackControl))
            {
                _DestTrackControl = new DeleteEditTrackControl();

                // The shared helper below seeds the new edit control from the preview before its
                // switcher is installed.
                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                _SwitchManager.TrackControlSwitcher = new DeleteEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as DeleteEditTrackControl);
                return true;
            }
            else if (trackControlType == typeof(KeepEditTrackControl))
            {
                _DestTrackControl = new KeepEditTrackControl();

                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                _SwitchManager.TrackControlSwitcher = new KeepEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as KeepEditTrackControl);
                return true;
            }
            else if (trackControlType == typeof(SpliceEditTrackControl))
            {
                _DestTrackControl = new SpliceEditTrackControl();

                // MarkSections is assigned after InitEditTrackControl, so the splice control gets
                // the project's marks as a separate step from the common setup.
                InitEditTrackControl(_DestTrackControl as SpliceEditTrackControl);

                (_DestTrackControl as SpliceEditTrackControl).MarkSections = _MainWindow._DocumentManager.CurProject.Marks;

                _SwitchManager.TrackControlSwitcher = new SpliceEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as SpliceEditTrackControl);
                return true;
            }
            else
            {
                throw new InvalidTrackControlSwitchException(Application.Current.Resources["InvalidTrackControlSwitchException"] as string, typeof(PreviewTrackControl), trackControlType);
            }
        }

        /// <summary>
        /// Sets up an edit control from the preview state: cut-section setup first, then the edit
        /// Value, the playback position and the animated cut sections and playhead.
        /// </summary>
        protected void InitEditTrackControl(EditTrackControl trackControl)
        {
            InitTrackControlWithCutSection(trackControl);

            // The preview works out the edit value from the project's masks instead of copying its
            // own Value.
            trackControl.Value = _PreviewTrackControl.GetEditValue(_MainWindow.GetMasksFromProject());

            // The main window's playback position is moved to match the new edit value; the
            // edit-to-edit helpers below skip this step.
            _MainWindow.SetPlaybackPositionByTrack(trackControl.Value);

            // Animates from the preview's cut sections, scale and playhead position, so the values
            // are read from the preview control, which is still the one shown at this point.
            trackControl.AnimateCutSectionsAndPlayhead(_PreviewTrackControl.CutSections, _PreviewTrackControl.WidthPerValue, _PreviewTrackControl.PlayheadPos);
        }
    }

    /// <summary>
    /// State for the delete-edit control; any switch request first saves its cut sections.
    /// </summary>
    internal class DeleteEditTrackControlSwitcher : TrackControlSwitcher
    {
        protected DeleteEditTrackControl _DeleteEditTrackControl = null;

        public DeleteEditTrackControlSwitcher(TrackControlSwitchManager manager, DeleteEditTrackControl trackControl)
            : base(manager)
        {
            _DeleteEditTrackControl = trackControl;
        }

        public override TrackControl TrackControl
        {
            get { return _DeleteEditTrackControl; }
        }

        /// <summary>
        /// EndCutting and the save run for every request, including a repeat request and an unknown
        /// type; a failed save returns false and leaves this switcher in place.
        /// </summary>
        public override bool HandleSwitch(Type trackControlType)
        {
            _DeleteEditTrackControl.EndCutting();

            // The exception for an unknown type is reached only after the save succeeded, so the
            // cut sections are already stored when it is thrown.
            if (!SaveCutSections(_DeleteEditTrackControl.CutSections))
            {
                return false;
            }
            else if (trackControlType == typeof(NoneTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new NoneTrackControlSwither(_SwitchManager, CreateNoneTrackControl());
                return true;
            }
            else if (trackControlType == typeof(PreviewTrackControl))
            {
                // The new preview control is built by the base class from this edit control.
                _SwitchManager.TrackControlSwitcher = new PreviewTrackControlSwitcher(_SwitchManager, CreatePreviewFromEdit(_DeleteEditTrackControl));
                return true;
            }
            else if (trackControlType == typeof(SlideShowTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new SlideShowTrackControlSwitcher(_SwitchManager, CreateSlideShowTrackControl());
                return true;
            }
            else if (trackControlType == typeof(DeleteEditTrackControl))
            {
                // The cut sections have still been saved by the steps above even though the state
                // does not change.
                return true;
            }
            else if (trackControlType == typeof(KeepEditTrackControl))
            {
                _DestTrackControl = new KeepEditTrackControl();

                // Moving between edit modes copies the edit state directly from this control
                // through the helper below.
                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                _SwitchManager.TrackControlSwitcher = new KeepEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as KeepEditTrackControl);
                return true;
            }
            else if (trackControlType == typeof(SpliceEditTrackControl))
            {
                _DestTrackControl = new SpliceEditTrackControl();

                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                (_DestTrackControl as SpliceEditTrackControl).MarkSections = _MainWindow._DocumentManager.CurProject.Marks;

                _SwitchManager.TrackControlSwitcher = new SpliceEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as SpliceEditTrackControl);
                return true;
            }
            else
            {
                throw new InvalidTrackControlSwitchException(Application.Current.Resources["InvalidTrackControlSwitchException"] as string, typeof(DeleteEditTrackControl), trackControlType);
            }
        }

        /// <summary>
        /// Edit-to-edit setup: cut-section setup, then this control's Value, then the animated cut
        /// sections and playhead from this control's scale and position.
        /// </summary>
        protected void InitEditTrackControl(EditTrackControl trackControl)
        {
            InitTrackControlWithCutSection(trackControl);

            // Value is copied as is, with no recomputation from masks and no change to the
            // playback position.
            trackControl.Value = _DeleteEditTrackControl.Value;

            trackControl.AnimateCutSectionsAndPlayhead(_DeleteEditTrackControl.CutSections, _DeleteEditTrackControl.WidthPerValue, _DeleteEditTrackControl.PlayheadPos);
        }
    }

    /// <summary>
    /// State for the keep-edit control; it follows the same save-then-switch order as the
    /// delete-edit state.
    /// </summary>
    internal class KeepEditTrackControlSwitcher : TrackControlSwitcher
    {
        protected KeepEditTrackControl _KeepEditTrackControl = null;

        public KeepEditTrackControlSwitcher(TrackControlSwitchManager manager, KeepEditTrackControl trackControl)
            : base(manager)
        {
            _KeepEditTrackControl = trackControl;
        }

        public override TrackControl TrackControl
        {
            get { return _KeepEditTrackControl; }
        }

        /// <summary>
        /// EndCutting runs before the save on every request; if SaveCutSections returns false, the
        /// method returns false and no new switcher is installed.
        /// </summary>
        public override bool HandleSwitch(Type trackControlType)
        {
            _KeepEditTrackControl.EndCutting();

            if (!SaveCutSections(_KeepEditTrackControl.CutSections))
            {
                return false;
            }
            else if (trackControlType == typeof(NoneTrackControl))
            {
                // The empty control is kept in _DestTrackControl before being wrapped, while the
                // delete-edit state passes it straight to the constructor.
                _DestTrackControl = CreateNoneTrackControl();

                _SwitchManager.TrackControlSwitcher = new NoneTrackControlSwither(_SwitchManager, _DestTrackControl as NoneTrackControl);
                return true;
            }
            else if (trackControlType == typeof(PreviewTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new PreviewTrackControlSwitcher(_SwitchManager, CreatePreviewFromEdit(_KeepEditTrackControl));
                return true;
            }
            else if (trackControlType == typeof(SlideShowTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new SlideShowTrackControlSwitcher(_SwitchManager, CreateSlideShowTrackControl());
                return true;
            }
            else if (trackControlType == typeof(KeepEditTrackControl))
            {
                return true;
            }
            else if (trackControlType == typeof(DeleteEditTrackControl))
            {
                _DestTrackControl = new DeleteEditTrackControl();

                // Uses this class's own helper, so the new delete-edit control starts from the
                // keep-edit control's value and cut sections.
                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                _SwitchManager.TrackControlSwitcher = new DeleteEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as DeleteEditTrackControl);
                return true;
            }
            else if (trackControlType == typeof(SpliceEditTrackControl))
            {
                _DestTrackControl = new SpliceEditTrackControl();

                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                (_DestTrackControl as SpliceEditTrackControl).MarkSections = _MainWindow._DocumentManager.CurProject.Marks;
                // The splice control gets the project's marks after the common setup, as in the
                // other states.
                _SwitchManager.TrackControlSwitcher = new SpliceEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as SpliceEditTrackControl);
                return true;
            }
            else
            {
                throw new InvalidTrackControlSwitchException(Application.Current.Resources["InvalidTrackControlSwitchException"] as string, typeof(DeleteEditTrackControl), trackControlType);
            }
        }

        /// <summary>
        /// Copies Value, cut sections, scale and playhead from the keep-edit control into the new
        /// edit control after the cut-section setup.
        /// </summary>
        protected void InitEditTrackControl(EditTrackControl trackControl)
        {
            InitTrackControlWithCutSection(trackControl);

            trackControl.Value = _KeepEditTrackControl.Value;

            trackControl.AnimateCutSectionsAndPlayhead(_KeepEditTrackControl.CutSections, _KeepEditTrackControl.WidthPerValue, _KeepEditTrackControl.PlayheadPos);
        }
    }

    /// <summary>
    /// State for the splice-edit control; on leaving, it saves both cut sections and marks.
    /// </summary>
    internal class SpliceEditTrackControlSwitcher : TrackControlSwitcher
    {
        protected SpliceEditTrackControl _SpliceEditTrackControl = null;

        public SpliceEditTrackControlSwitcher(TrackControlSwitchManager manager, SpliceEditTrackControl trackControl)
            : base(manager)
        {
            _SpliceEditTrackControl = trackControl;
        }

        public override TrackControl TrackControl
        {
            get { return _SpliceEditTrackControl; }
        }

        public override bool HandleSwitch(Type trackControlType)
        {
            // Cut sections are saved before marks, and EndCutting is not called here; if the mark
            // save fails after the cut save worked, the cut sections stay stored and the method
            // returns false without switching.
            if (!SaveCutSections(_SpliceEditTrackControl.CutSections))
            {
                return false;
            }
            else if (!SaveMarkSections(_SpliceEditTrackControl.MarkSections))
            {
                return false;
            }
            else if (trackControlType == typeof(NoneTrackControl))
            {
                _DestTrackControl = CreateNoneTrackControl();

                _SwitchManager.TrackControlSwitcher = new NoneTrackControlSwither(_SwitchManager, _DestTrackControl as NoneTrackControl);
                return true;
            }
            else if (trackControlType == typeof(PreviewTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new PreviewTrackControlSwitcher(_SwitchManager, CreatePreviewFromEdit(_SpliceEditTrackControl));
                return true;
            }
            else if (trackControlType == typeof(SlideShowTrackControl))
            {
                _SwitchManager.TrackControlSwitcher = new SlideShowTrackControlSwitcher(_SwitchManager, CreateSlideShowTrackControl());
                return true;
            }
            else if (trackControlType == typeof(SpliceEditTrackControl))
            {
                return true;
            }
            else if (trackControlType == typeof(DeleteEditTrackControl))
            {
                _DestTrackControl = new DeleteEditTrackControl();

                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                _SwitchManager.TrackControlSwitcher = new DeleteEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as DeleteEditTrackControl);
                return true;
            }
            else if (trackControlType == typeof(KeepEditTrackControl))
            {
                _DestTrackControl = new KeepEditTrackControl();

                InitEditTrackControl(_DestTrackControl as EditTrackControl);

                _SwitchManager.TrackControlSwitcher = new KeepEditTrackControlSwitcher(_SwitchManager, _DestTrackControl as KeepEditTrackControl);
                return true;
            }
            else
            {
                throw new InvalidTrackControlSwitchException(Application.Current.Resources["InvalidTrackControlSwitchException"] as string, typeof(DeleteEditTrackControl), trackControlType);
            }
        }

        /// <summary>
        /// Writes the marks to the current project and returns true, or shows any exception's
        /// message to the user and returns false.
        /// </summary>
        protected bool SaveMarkSections(double[] markSections)
        {
            try
            {
                // Any exception thrown by this assignment, such as a failing setter on the
                // project, is caught below, so callers only see the bool.
                _MainWindow._DocumentManager.CurProject.Marks = markSections;
                return true;
            }
            catch (Exception e)
            {
                // The alert uses the main window as owner, the application name from resources as
                // title and a single OK button, and passes an empty array as the last argument.
                AlertDialog.Show(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, e.Message, AlertDialog.AlertButtons.AB_OK, new string[0]);
                return false;
            }
        }
        /// <summary>
        /// Same edit-to-edit setup as the other edit states, taking Value, cut sections, scale and
        /// playhead from the splice control.
        /// </summary>
        protected void InitEditTrackControl(EditTrackControl trackControl)
        {
            InitTrackControlWithCutSection(trackControl);

            trackControl.Value = _SpliceEditTrackControl.Value;

            trackControl.AnimateCutSectionsAndPlayhead(_SpliceEditTrackControl.CutSections, _SpliceEditTrackControl.WidthPerValue, _SpliceEditTrackControl.PlayheadPos);
        }
    }
}
