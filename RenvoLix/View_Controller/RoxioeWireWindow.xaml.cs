/*
 * Dialog where the user enters recipient e-mail addresses and a message before publishing. The
 * address being typed is matched by prefix against recipients remembered in the application
 * settings, and matches appear in a list box placed at the caret. That list can be driven with
 * arrow keys, Return or a mouse click. On OK the text is split and validated, the account's
 * recipient limit is enforced, new addresses go to the front of the remembered list and the
 * settings are saved. Closing first plays the UnloadTimeline storyboard and sets DialogResult only
 * when its clock completes; callers then read emails and comments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.Windows.Threading;

using RenvoLix;
using RenvoLix.Utilities;
using RenvoLix.Model;
using RenvoLix.CommonControls;
using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// This class is the window on which users can input recipients' email addresses, comments.
    /// </summary>
    public partial class RoxioeWireWindow : Window
    {
        /// <summary>
        /// Regex patterns, one for each metacharacter. Filter replaces every match with the pattern
        /// text itself, which is the escaped form, e.g. a.b becomes a\.b. The backslash entry comes
        /// first so that backslashes added by later entries are not escaped a second time.
        /// </summary>
        static string[] c_escape = new string[]
        { @"\\", @"\[", @"\]", @"\^", @"\$", @"\*", @"\+", @"\?", @"\{", @"\}", @"\|", @"\(", @"\)", @"\." };
        
        /// <summary>
        /// Result to apply once the unload animation completes; set by OnOK or OnCancel.
        /// </summary>
        private bool _DialogResult = false;
        /// <summary>
        /// Non-null once the unload animation has started, which turns any further OK or Cancel
        /// into a no-op.
        /// </summary>
        private ClockGroup _ClockGroup = null;
        private Storyboard _UnloadStoryboard = null;

        private List<string> _emails;
        private string _comments;

        /// <summary>
        /// Working copy of the remembered recipients, newest additions first. Suggestions come from
        /// it, and OK writes it back to settings.
        /// </summary>
        private List<string> _cachedRecipients;

        private MainApplication _currentApp;

        private IAccount _account;

        public RoxioeWireWindow(IAccount account)
        {
            InitializeComponent();

            recipientTextbox.TextChanged += new TextChangedEventHandler(recipientTextbox_TextChanged);
            this.PreviewKeyDown += new KeyEventHandler(RoxioeWireWindow_PreviewKeyDown);
            
            _account = account;
        }

        protected override void OnInitialized(EventArgs e)
        {
            cachedRecipientList.Visibility = Visibility.Collapsed;

            // Both lists must exist, and _currentApp must be set, before LoadCachedRecipients
            // runs, because it reads the settings through _currentApp.
            _emails = new List<string>();
            _cachedRecipients = new List<string>();

            _currentApp = Application.Current as MainApplication;
            LoadCachedRecipients();

            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(LayoutRoot);
            }

            base.OnInitialized(e);
        }

        #region Interfaces

        public List<string> emails
        {
            get { return _emails; }
        }

        public string comments
        {
            get
            {
                // An empty or missing message is reported as a single space, so callers never
                // receive an empty string.
                if (String.IsNullOrEmpty(_comments))
                {
                    _comments = " ";
                }
                return _comments;
            }
        }
        #endregion


        #region Method for RoxioeWireWindow
        /// <summary>
        /// Proecess some keys
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void RoxioeWireWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OnCancel();
                e.Handled = true;
            }

            // Arrow keys and Return are taken over only while suggestions are visible. At either
            // end of the list the arrow key stays unhandled and reaches the text box as usual.
            if (Visibility.Visible == cachedRecipientList.Visibility)
            {
                int currentSel = cachedRecipientList.SelectedIndex;

                if (e.Key == Key.Down)
                {
                    if (currentSel < cachedRecipientList.Items.Count - 1)
                    {
                        cachedRecipientList.SelectedIndex = ++currentSel;
                        e.Handled = true;
                    }
                }
                else if (e.Key == Key.Up)
                {
                    if (0 < currentSel)
                    {
                        cachedRecipientList.SelectedIndex = --currentSel;
                        e.Handled = true;
                    }
                }
                else if (e.Key == Key.Return)
                {
                    // Return inserts the selected suggestion. With nothing selected, setEmail does
                    // nothing, but the key is still marked handled.
                    setEmail(currentSel);
                    e.Handled = true;
                }
            }
        }

        private void StartUnloadTimeline()
        {
            _UnloadStoryboard = this.Resources["UnloadTimeline"] as Storyboard;
            if (null != _UnloadStoryboard)
            {
                // If the UnloadTimeline resource is missing, no clock is created and the window
                // stays open.
                _UnloadStoryboard.Begin(this, true);
                // This clock's Completed event is what applies the stored result and closes the
                // window.
                _ClockGroup = _UnloadStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }

        private void ClockGroup_Completed(object sender, EventArgs e)
        {
            DialogResult = _DialogResult;
            Close();
        }

        protected virtual void OnOK()
        {
            if (null == _ClockGroup)
            {
                _DialogResult = true;
                StartUnloadTimeline();
            }
        }

        protected virtual void OnCancel()
        {
            if (null == _ClockGroup)
            {
                _DialogResult = false;
                StartUnloadTimeline();
            }
        }

        private void getEmails()
        {
            _emails.Clear();
            CommExpressionChecker checker = new CommExpressionChecker();

            Regex r = new Regex("\\s+\\r\\n");
            // Removes runs of whitespace that end in a CRLF line break, joining lines that had
            // trailing spaces.
            string fixedText = r.Replace(recipientTextbox.Text, "");

            r = new Regex(@"(;|,)");
            Array.ForEach(r.Split(fixedText),
                delegate (string text)
                {
                text = text.Trim();
                if (checker.isEmailFormat(text) == true)
                {
                    _emails.Add(text);
                }
                }
            );
        }

        private void getComments()
        {
            _comments = messageTextbox.Text;
        }

        private Point getMousePosition(TextBox input)
        {
            POINT point;
		    // GetCaretPos gives the caret in client coordinates. The size of the character before
		    // the caret, measured in an 11-point font, is added so the list appears below and
		    // after it.
		    Win32Functions.GetCaretPos(out point);

            // Not first character
            string text = input.Text;
            if (text.Length > 0)
            {
                string previous = text.Substring(input.SelectionStart - 1, 1);
                string fontFamily = input.FontFamily.ToString();
                System.Drawing.Size size = System.Windows.Forms.TextRenderer.MeasureText(previous, new System.Drawing.Font(fontFamily, 11));
                point.X += size.Width;
                point.Y += size.Height;
            }

            // The list is pulled left when it would run past the window's right edge.
            if (point.X + cachedRecipientList.ActualWidth > this.ActualWidth)
            {
                point.X = (int)(this.ActualWidth - cachedRecipientList.ActualWidth);
            }

            return new Point(point.X, point.Y);
        }

        private string getTypedText(int from)
        {
            string text = recipientTextbox.Text;

            if (!(from < text.Length))
            {
                throw new ArgumentOutOfRangeException();
            }

            for (int i = from; 0 <= i; --i)
            {
                if (text[i] == ';' || text[i] == ',')
                {
                    return text.Substring(i + 1, from - i).Trim();
                }
            }

            return text.Substring(0, from + 1).Trim();
        }

        private string Filter(string text)
        {
            string fixedText = text;

            Array.ForEach(c_escape,
                delegate(string s)
                {
                    Regex r = new Regex(s);
                    fixedText = r.Replace(fixedText, s);
                }
                );

            return fixedText;
        }

        private List<string> FilterAddress(string text)
        {
            List<string> candidate = new List<string>();

            if (String.IsNullOrEmpty(text))
            {
                return candidate;
            }

            string patten = Filter(text);
            string pattern = String.Format(@"^{0}", patten);
            Regex r = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

            _cachedRecipients.ForEach(
                delegate(string mailaddress)
                {
                    if (r.IsMatch(mailaddress))
                    {
                        candidate.Add(mailaddress);
                    }
                }
                );

            return candidate;
        }

        private void LoadCachedRecipients()
        {
            // Copies the settings entries into the working list, so changes stay local until OK
            // writes the list back.
            _currentApp.settings.recipients.ForEach(
                delegate(string recipient)
                {
                    _cachedRecipients.Add(recipient);
                }
                );
        }

        private void CacheRecipient(string recipient)
        {
            // Duplicates are found ignoring case. A new address goes to the front so recent ones
            // are suggested first, while a known one keeps its place.
            int index = _cachedRecipients.FindIndex(
                delegate(string cached)
                {
                    if (cached.Equals(recipient, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }

                    return false;
                }
                );

            if (-1 == index)
            {
                _cachedRecipients.Insert(0, recipient);
            }
        }

        private void setEmail(int currentSel)
        {
            if (0 > currentSel)
            {
                return;
            }

            ListBoxItem item = cachedRecipientList.Items[currentSel] as ListBoxItem;
            // The trailing comma separates the chosen address from whatever is typed next.
            String itemStr = (item.Content as String) + ",";

            // Find out index
            int index = recipientTextbox.SelectionStart;

            int i = index - 1;
            while (!(0 > i))
            {
                if (recipientTextbox.Text[i] != ';' && recipientTextbox.Text[i] != ',')
                {
                    recipientTextbox.Text = recipientTextbox.Text.Remove(i, 1);
                    --index;
                }
                else
                {
                    break;
                }

                --i;
            }

            string fixedText = recipientTextbox.Text;
            recipientTextbox.Text = fixedText.Insert(index, itemStr);
            if (!recipientTextbox.IsFocused)
            {
                recipientTextbox.Focus();
            }
            recipientTextbox.SelectionStart = index + itemStr.Length;
            // Hidden last, because each Text assignment above raises TextChanged, which may show
            // the list again.
            cachedRecipientList.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Event Handler for RoxioeWireWindow
        /// <summary>
        /// Response OK button on this window.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            getEmails();

            // Nothing is cached or saved unless at least one valid address is present and the
            // count is within the account's MaxRecipients.
            if (0 == _emails.Count)
            {
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                    Application.Current.Resources["ErrInvalidEmailAddr"] as string, AlertDialog.AlertButtons.AB_OK);
                return;
            }

            if (_account.MaxRecipients < _emails.Count)
            {
                string prompt = string.Format(Application.Current.Resources["TooManyEmailAddr"] as string, _account.MaxRecipients);
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                    prompt, AlertDialog.AlertButtons.AB_OK);
                return;
            }

            _emails.ForEach(
                delegate(string recipient)
                {
                    CacheRecipient(recipient);
                });
            // The updated list is stored and saved at once, before the closing animation runs.
            _currentApp.settings.recipients = _cachedRecipients;
            _currentApp.settings.SaveSettings();

            getComments();

            OnOK();
        }

        /// <summary>
        /// Response Cancel button on this window.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// Response text changed in TextBox
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void recipientTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox input = sender as TextBox;
            // Uses the text that ends just before the caret and goes back to the previous
            // separator.
            string inputText = getTypedText(input.SelectionStart - 1);
            List<string> candidates = FilterAddress(inputText);
            if (0 < candidates.Count)
            {
                // The list is rebuilt on every change, and each item gets the shared style and a
                // click handler that inserts it.
                cachedRecipientList.Items.Clear();
                candidates.ForEach(
                    delegate(string mailaddress)
                    {
                        ListBoxItem item = new ListBoxItem();
                        item.Style = Resources["ListBoxItemStyle1"] as Style;
                        item.Content = mailaddress;
                        item.MouseLeftButtonUp += new MouseButtonEventHandler(item_MouseLeftButtonUp);
                        cachedRecipientList.Items.Add(item);
                    }
                    );

                Point PopupPosition = getMousePosition(input);
                cachedRecipientList.Margin = new Thickness(PopupPosition.X, PopupPosition.Y, 0.0, 0.0);
                
                if (0 < cachedRecipientList.Items.Count)
                {
                    // Preselecting the first match lets Return accept it straight away.
                    cachedRecipientList.SelectedIndex = 0;
                }

                cachedRecipientList.Visibility = Visibility.Visible;
            }
            else
                cachedRecipientList.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Response item selecteded in list box
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // By mouse-up the clicked item is already selected, so SelectedIndex points at it.
            if (-1 != cachedRecipientList.SelectedIndex)
            {
                setEmail(cachedRecipientList.SelectedIndex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Response mouse left button down in recipientTextbox
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void recipientTextbox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking in the recipient box, like focusing the message box, hides the suggestions.
            if (Visibility.Visible == cachedRecipientList.Visibility)
            {
                cachedRecipientList.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Response the message TextBox got focus.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void messageTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (Visibility.Visible == cachedRecipientList.Visibility)
            {
                cachedRecipientList.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Respone "YouSendIt" for set up an account.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event parameters</param>
        private void yousendit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string website = Application.Current.Resources["YouSendItURL"] as string;
                // Opens the sign-up address from the resources through the shell; any failure is
                // shown as an alert carrying the exception message.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(website) { UseShellExecute = true });
            }
            catch (Exception error)
            {
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                    error.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }
        #endregion
    }
}
