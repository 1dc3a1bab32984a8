/*
 * Window that shows two instruction strings, lets the user copy each one to the clipboard, and
 * closes with a true result after an unload animation. OK and Escape both go through OnOK, which
 * starts the UnloadTimeline storyboard once; DialogResult is set only when that storyboard's clock
 * completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RenvoLix.CommonControls;
using RenvoLix.Utilities;

namespace RenvoLix.View_Controller
{
    public partial class SilverlightWindow : Window
    {
        private ClockGroup _ClockGroup = null;

        private Storyboard _UnloadStoryboard = null;

        private bool _DialogResult = false;

        private string[] _EmbedInstructions = null;

        /// <summary>
        /// embedInstructions must not be null. It is stored before InitializeComponent because
        /// OnInitialized, which reads it, runs while the XAML is loaded.
        /// </summary>
        public SilverlightWindow(string[] embedInstructions)
        {
            _EmbedInstructions = embedInstructions;

            InitializeComponent();
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(SilverlightWindow_PreviewKeyDown);
        }

        protected override void OnInitialized(EventArgs e)
        {
            // The hint boxes are filled only for exactly two strings; any other count leaves them
            // as defined in XAML.
            if (_EmbedInstructions.Length == 2)
            {
                hint1Textbox.Text = _EmbedInstructions[0];
                hint2TextBox.Text = _EmbedInstructions[1];
            }
            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(LayoutRoot);
            }
            base.OnInitialized(e);
        }

        /// <summary>
        /// Begin starts the storyboard on this window as controllable, and a clock made from the
        /// same storyboard carries the Completed handler that sets DialogResult. Without the
        /// UnloadTimeline resource no clock is made, so the window stays open and a later OK tries
        /// again.
        /// </summary>
        private void StartUnloadTimeline()
        {
            _UnloadStoryboard = this.Resources["UnloadTimeline"] as Storyboard;
            if (_UnloadStoryboard != null)
            {
                _UnloadStoryboard.Begin(this, true);
                _ClockGroup = _UnloadStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }

        private void ClockGroup_Completed(object sender, EventArgs e)
        {
            this.DialogResult = _DialogResult;
        }

        private void SilverlightWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OnOK();
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        private void headerButton_Click(object sender, RoutedEventArgs e)
        {
            if (!UtilityFunctions.Clipboard_SetText(this, hint1Textbox.Text))
            {
                UtilityFunctions.ShowAlertDialog(
                    this,
                    Application.Current.Resources["ApplicationName"] as string,
                    Application.Current.Resources["ErrClipboard"] as string,
                    AlertDialog.AlertButtons.AB_OK);
            }
        }

        private void bodyButton_Click(object sender, RoutedEventArgs e)
        {
            if (!UtilityFunctions.Clipboard_SetText(this, hint2TextBox.Text))
            {
                UtilityFunctions.ShowAlertDialog(
                    this,
                    Application.Current.Resources["ApplicationName"] as string,
                    Application.Current.Resources["ErrClipboard"] as string,
                    AlertDialog.AlertButtons.AB_OK);
            }
        }

        /// <summary>
        /// _ClockGroup works as a once-only guard: after the first OK or Escape the clock exists,
        /// so later presses are ignored while the animation runs. Escape therefore closes with a
        /// true result, the same as OK.
        /// </summary>
        protected virtual void OnOK()
        {
            if (_ClockGroup == null)
            {
                _DialogResult = true;
                StartUnloadTimeline();
            }
        }
    }
}
