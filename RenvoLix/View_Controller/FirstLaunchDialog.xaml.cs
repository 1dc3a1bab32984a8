/*
 * First-run dialog: it fills localized texts and offers two links that open redirect URLs through
 * the shell. OK records that the first launch is done, stores the data-transfer checkbox in
 * settings and saves them; OK and Escape both play the UnloadTimeline storyboard. When that
 * finishes, DialogResult gets the stored choice, which closes the dialog. A non-null _ClockGroup
 * marks the close as started, so later OK or Escape presses are ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Media.Effects;
using RenvoLix.CommonControls;
using RenvoLix.Model;
using RenvoLix.Utilities;


namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Interaction logic for FirstLaunchDialog.xaml
    /// </summary>		
    public partial class FirstLaunchDialog : Window
    {
        #region Variables

        /// <summary>
        /// Holds the chosen result until the unload animation completes; setting DialogResult
        /// earlier would close the window before the animation plays.
        /// </summary>
        bool				_DialogResult = false;
		DocumentManager		_DocumentManager = null;
		ClockGroup			_ClockGroup = null;
		Storyboard			_UnloadStoryboard = null;

        #endregion

        #region Constructor/Initializer

        public FirstLaunchDialog(DocumentManager docManager)
        {
            this._DocumentManager = docManager;
            this.InitializeComponent();
            // Escape goes through OnCancel, so it gets the same animated close as the other
            // buttons.
            PreviewKeyDown += new KeyEventHandler(OptionsDialog_PreviewKeyDown);
        }

        protected override void OnInitialized(EventArgs e)
        {
            CodecSupportRun.Text = System.Windows.Application.Current.Resources["CodecSupport"] as string;
            FullVersionTextBox.Text = System.Windows.Application.Current.Resources["FullVersion"] as string;
            MoreCodecSupportRun.Text = System.Windows.Application.Current.Resources["MoreCodecSupport"] as string;

            // TUD builds replace the font on every descendant of optionsDialog.
            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(optionsDialog);
            }

            base.OnInitialized(e);
        }
        #endregion

        #region Support methods

        private void OptionsDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                OnCancel();
        }

        void StartUnloadTimeline()
        {
            _UnloadStoryboard = this.Resources["UnloadTimeline"] as Storyboard;

            // If the storyboard is absent, nothing starts, _ClockGroup stays null and the dialog
            // stays open.
            if (_UnloadStoryboard != null)
            {
                _UnloadStoryboard.Begin(this, true);
                // The second clock from the same storyboard supplies the Completed event, and
                // setting _ClockGroup blocks repeat OK/Cancel presses.
                _ClockGroup = _UnloadStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }

        void ClockGroup_Completed(object sender, EventArgs e)
        {
            // Setting DialogResult on a dialog opened with ShowDialog closes it with that value.
            DialogResult = _DialogResult;
        }
        #endregion

        private void usage_Click(object sender, RoutedEventArgs e)
        {
            string url = UtilityFunctions.ComposeRedirectURL("0118");

            try
            {
                // UseShellExecute hands the URL to the default handler; any failure is shown in an
                // alert instead of being thrown.
                Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                UtilityFunctions.ShowAlertDialog(this, System.Windows.Application.Current.Resources["ApplicationName"] as string, (ex.Message),
                                    AlertDialog.AlertButtons.AB_OK);
            }
        }

        private void codec_Click(object sender, RoutedEventArgs e)
        {
            string url = UtilityFunctions.ComposeRedirectURL("0119");

            try
            {
                Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                UtilityFunctions.ShowAlertDialog(this, System.Windows.Application.Current.Resources["ApplicationName"] as string, (ex.Message),
                                    AlertDialog.AlertButtons.AB_OK);
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        protected virtual void OnOK()
        {
            if (_ClockGroup == null)
            {
                MainApplication app = Application.Current as MainApplication;
                app.settings.isFirstLaunch = false;
                // IsChecked is bool?, so an indeterminate (null) state counts as unchecked.
                if(this.dataCheckbox.IsChecked == true)
                {
                    app.settings.isTransferData = true;
                }
                else
                {
                    app.settings.isTransferData = false;
                }
                // Settings are saved before the animation starts, so they persist even if the
                // close does not complete.
                app.settings.SaveSettings();
                _DialogResult = true;
                StartUnloadTimeline();
            }
        }

        protected virtual void OnCancel()
        {
            if (_ClockGroup == null)
            {
                _DialogResult = false;
                StartUnloadTimeline();
            }
        }
    }
}
