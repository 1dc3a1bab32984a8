/*
 * Runs a dialog that closes through an exit animation: OK, the cancel button or Escape records the
 * choice and starts the UnloadTimeline storyboard, and DialogResult is set once that animation's
 * clock completes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace RenvoLix.View_Controller
{
    public partial class LogDialog : Window
    {
        private bool _DialogResult = false;
        /// <summary>
        /// Non-null once an exit has started. OnOK and OnCancel return early while it is set, so
        /// later clicks or key presses cannot change the recorded choice.
        /// </summary>
        private ClockGroup _ClockGroup = null;
        private Storyboard _UnloadStoryboard = null;

        public LogDialog()
        {
            InitializeComponent();
            this.PreviewKeyDown += new KeyEventHandler(LogDialog_PreviewKeyDown);
        }

        private void LogDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OnCancel();
            }
        }

        private void StartUnloadTimeline()
        {
            _UnloadStoryboard = Resources["UnloadTimeline"] as Storyboard;
            // If the resource is missing, no clock is created and DialogResult is never set from
            // here.
            if (null != _UnloadStoryboard)
            {
                _UnloadStoryboard.Begin(this, true);
                _ClockGroup = _UnloadStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }

        private void ClockGroup_Completed(object sender, EventArgs e)
        {
            // Setting DialogResult closes a window that was shown with ShowDialog.
            DialogResult = _DialogResult;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        protected virtual void OnOK()
        {
            if (null != _ClockGroup) return;
            _DialogResult = true;
            StartUnloadTimeline();
        }

        protected virtual void OnCancel()
        {
            if (null != _ClockGroup) return;
            _DialogResult = false;
            StartUnloadTimeline();
        }
    }
}
