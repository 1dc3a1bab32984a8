/*
 * Shows the list of play URLs after an upload and lets the user open one, copy all of them to the
 * clipboard, or mail them, then closes through an unload animation. The constructor fills URLList
 * from the list it is given and keeps that list for the copy and mail actions. The OK button, the
 * allanor button and Escape go through OnOK or OnCancel, which record the dialog result and start
 * the UnloadTimeline storyboard. That result is applied only when the storyboard's clock
 * completes. When IsTUDBuild is true, allanorGrid replaces normalGrid and the font of the visual
 * tree is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RenvoLix.CommonControls;
using RenvoLix.Utilities;

namespace RenvoLix.View_Controller
{
    public partial class UploadCompletedWindow : Window
    {
        /// <summary>
        /// Result held until the unload animation finishes; OnOK or OnCancel writes it and
        /// ClockGroup_Completed reads it.
        /// </summary>
        private bool _DialogResult = false;
        /// <summary>
        /// Stays null until the unload animation starts; OnOK and OnCancel use it as a flag so that
        /// only the first close request counts.
        /// </summary>
        private ClockGroup _ClockGroup = null;
        private Storyboard _UnloadStoryboard = null;

        /// <summary>
        /// Same list reference that was passed to the constructor, reused by the copy and mail
        /// actions.
        /// </summary>
        private List<string> _playURLsArray = null;
        
        public UploadCompletedWindow(List<string> playURLsArray)
        {
            InitializeComponent();
            // Clears any items already in URLList before adding one ListBoxItem per URL, in list
            // order.
            this.URLList.Items.Clear();
            _playURLsArray = playURLsArray;
            
            foreach(string playURL in playURLsArray)
            {
                ListBoxItem tempItem = new ListBoxItem();
                tempItem.Content = playURL;
                this.URLList.Items.Add(tempItem);
            }

            this.PreviewKeyDown += new KeyEventHandler(UploadCompletedWindow_PreviewKeyDown);
            
            if (UtilityFunctions.IsTUDBuild())
            {
                this.normalGrid.Visibility = Visibility.Collapsed;
                this.allanorGrid.Visibility = Visibility.Visible;
            }
            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(this.Grid);
            }
        }

        /// <summary>
        /// Escape is handled as cancel, so the window closes with a false result.
        /// </summary>
        void UploadCompletedWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OnCancel();
            }
        }

        void StartUnloadTimeline()
        {
            // Looks the storyboard up in the window's resources; if it is absent, nothing starts
            // and _ClockGroup stays null.
            _UnloadStoryboard = this.Resources["UnloadTimeline"] as Storyboard;
            if (_UnloadStoryboard != null)
            {
                _UnloadStoryboard.Begin(this, true);
                _ClockGroup = _UnloadStoryboard.CreateClock();
                // DialogResult is set only when this clock completes, which ends the dialog with
                // the stored result.
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }
        
        private void ClockGroup_Completed(object sender, EventArgs e)
        {
            this.DialogResult = _DialogResult;
        }

        private void OKButton_Click(object sender,RoutedEventArgs e)
        {
            OnOK();
        }

        private void EmailButton_Click(object sender, RoutedEventArgs e)
        {
            string mailSubject = Application.Current.Resources["MailSubject"] as string; ;
            string mailBody = _CreateMailTemplate();

            MapiMailMessage message = new MapiMailMessage(mailSubject, mailBody);
            message.SendAsync();
        }

        private void CopyURLButton_Click(object sender, RoutedEventArgs e)
        {
            // Each URL is followed by a line break, so URLs "a" and "b" give "a", newline, "b",
            // newline.
            StringBuilder result = new StringBuilder();
            foreach (string playURL in _playURLsArray)
            {
                result.Append(playURL);
                result.Append(Environment.NewLine);
            }

            // If Clipboard_SetText returns false, the user sees the ErrClipboard alert.
            if (!UtilityFunctions.Clipboard_SetText(this, result.ToString()))
            {
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["ErrClipboard"] as string, AlertDialog.AlertButtons.AB_OK);
            }
        }

        protected virtual void OnOK()
        {
            // Ignored once the unload animation has begun, so a second click or Escape cannot
            // change the result.
            if (_ClockGroup == null)
            {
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

        private void accessAllanorURL_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string accessURL = Application.Current.Resources["AllanorLoginURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(accessURL) { UseShellExecute = true });
            }
            catch (Exception exc)
            {
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, exc.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }

        private void AllanorButton_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        private void playURLs_Click(object sender, MouseButtonEventArgs e)
        {
            TextBlock currentTextBlock = sender as TextBlock;
            if (null != sender)
            {
                try
                {
                    
                    string textBlockText = currentTextBlock.Text;
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(textBlockText) { UseShellExecute = true });
            }
                catch (Exception exc)
                {
                    UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, exc.Message, AlertDialog.AlertButtons.AB_OK);
                }
        }
        }

        private string _CreateMailTemplate()
        {
            // Builds the body as MailFirstLine, a blank line, one URL per line, a blank line,
            // MailSecondLine, MailThirdLine, a blank line, then MailFourthLine.
            StringBuilder result = new StringBuilder();
            
            result.Append(Application.Current.Resources["MailFirstLine"] as string);
            result.Append(Environment.NewLine);
            result.Append(Environment.NewLine);

            foreach (string playURL in _playURLsArray)
            {
                result.Append(playURL);
                result.Append(Environment.NewLine);
            }

            result.Append(Environment.NewLine);
            result.Append(Application.Current.Resources["MailSecondLine"] as string);
            result.Append(Environment.NewLine);
            result.Append(Application.Current.Resources["MailThirdLine"] as string);
            result.Append(Environment.NewLine);
            result.Append(Environment.NewLine);
            result.Append(Application.Current.Resources["MailFourthLine"] as string);
            result.Append(Environment.NewLine);

            return result.ToString();
        }
    }
}
