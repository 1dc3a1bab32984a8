/*
 * Hosts the signup wizard. When the window loads, it builds a WizardController from the category,
 * upload info and handler given at construction, then starts it. When the window closes, it raises
 * OnWizardFinishEvent with the controller's upload info, but only if the wizard result is true.
 * For a page transition, callers set _NewBrush and _RectNewBrush and then call StartMoveTimeline,
 * which slides the two image rectangles with a left or right storyboard. When that clock
 * completes, the rectangles are restored and hidden, and the controller shows the current dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller.SignupWizard
{
    /// <summary>
    /// Interaction logic for WizardWndHost.xaml
    /// </summary>
    public partial class WizardWndHost : System.Windows.Window
    {
        public delegate void WizardFinishEvent(object sender, WizardFinishedEventArg e);
        public event WizardFinishEvent OnWizardFinishEvent;

        public Brush _NewBrush = null;
        public Brush _RectNewBrush = null;
        Brush _RectOldBrush = null;
        ClockGroup _ClockGroup = null;

        Storyboard _Storyboard = null;
        private WizardController _Controller; //Controller
        /// <summary>
        /// Static, so every instance shares this value and each constructor call overwrites it.
        /// </summary>
        private static eHostIdentity _WizardCategory;
        private UploadInfo _Uploadinfo;
        private UploadHandler _Upload;



        public WizardWndHost(Window parent, eHostIdentity wizardCategory, UploadInfo uploadinfo, UploadHandler upload)
        {
            Owner = parent;
            _WizardCategory = wizardCategory;
            _Uploadinfo = uploadinfo;
            _Upload = upload;

            InitializeComponent();

            Loaded += new RoutedEventHandler(WizardWndHost_Loaded);
            Closed += new EventHandler(WizardWndHost_Closed);
        }

        void WizardWndHost_Closed(object sender, EventArgs e)
        {
            if (OnWizardFinishEvent != null)
            {
                // _Controller is created in the Loaded handler, so this reads the result of the
                // controller built there.
                if (_Controller._WizardResult == true)
                {
                    WizardFinishedEventArg arg = new WizardFinishedEventArg(_Controller._Uploadinfo);
                    OnWizardFinishEvent(this, arg);
                }            
            }
                
        }

        void WizardWndHost_Loaded(object sender, RoutedEventArgs e)
        {
            ImageRectangle_Down.Visibility = Visibility.Hidden;
            _Controller = new WizardController(this, _WizardCategory, _Uploadinfo, _Upload);
            BeginWizard();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        private void BeginWizard()
        {
            _Controller.BeginWizard();
        }

        public void StartMoveTimeline(bool moveLeft)
        {
            Owner.Activate();
            // The current fill is saved so MoveClockGroup_Completed can put it back on both
            // rectangles.
            _RectOldBrush = ImageRectangle.Fill;
            ImageRectangle_Down.Fill = _NewBrush;
            ImageRectangle.Fill = _RectNewBrush;
            ImageRectangle.Visibility = Visibility.Visible;
            ImageRectangle_Down.Visibility = Visibility.Visible;
            if (moveLeft)
            {
                _Storyboard = this.Resources["MoveToLeftTimeline"] as Storyboard;
            }
            else
            {
                _Storyboard = this.Resources["MoveToRightTimeline"] as Storyboard;
            }
            // If neither storyboard resource is found, no clock is made, the completion handler is
            // never attached, and the current dialog is not shown from here.
            if (_Storyboard != null)
            {
                _Storyboard.Begin(this, true);
                _ClockGroup = _Storyboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(MoveClockGroup_Completed);
            }
        }

        void MoveClockGroup_Completed(object sender, EventArgs e)
        {
            ImageRectangle.Fill = _RectOldBrush;
            ImageRectangle_Down.Fill = _RectOldBrush;
            ImageRectangle.Visibility = Visibility.Hidden;
            ImageRectangle_Down.Visibility = Visibility.Hidden;
            // Both brushes are cleared, so they must be set again before the next transition or
            // the rectangles get null fills.
            _NewBrush = null;
            _RectNewBrush = null;
            _Controller.ShowCurrentDialog();
        }
    }
}
