/*
 * Lets the user pick which sharing services an upload goes to and, for each service, which account
 * to use, then records that choice as upload destinations on the document manager's uploader. On
 * initialization the dialog hides every service panel and copies each plugin's account names into
 * per-service string lists. It then reveals and fills a drop-down menu for each plugin present.
 * The toggle buttons and menu items keep the chosen account as an index into those lists, with -1
 * meaning none chosen. OnOK clears the uploader's destinations and adds one for each checked
 * service, turning the stored index back into an account object by user name. Closing plays an
 * unload storyboard first and sets DialogResult only when its clock completes; a non-null clock
 * group blocks any further OK or cancel while that runs.
 */
using System;
using System.Collections.Specialized;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using RenvoLix.Model;
using RenvoLix.Model.MediaShareAdapter;
using System.Diagnostics;

using RenvoLix.Utilities;
using RenvoLix.CommonControls;
using Microsoft.Win32;


namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Interaction logic for TargetDialog.xaml
    /// </summary>
    public partial class TargetDialog : System.Windows.Window
    {

        /// <summary>
        /// Account user names per service, filled by InitAccount in plugin order. LoadServiceView
        /// appends one menu item per entry in the same order, which is what lets a menu position
        /// double as a list index.
        /// </summary>
        private StringCollection _MicrosoftAccountsCollection = new StringCollection();
        private StringCollection _YouTubeAccountsCollection = new StringCollection();
        private StringCollection _GoFishAccountsCollection = new StringCollection();
        private StringCollection _RoxioeWireAccountCollection = new StringCollection();
        private StringCollection _AllanorAccountCollection = new StringCollection();
        /// <summary>
        /// Chosen position in the matching account list; -1 means none chosen, and OnOK then falls
        /// back to AddUploadDest. The value survives unchecking the toggle, because OnOK reads it
        /// only when the toggle is checked.
        /// </summary>
        private int _YoutubeActiveAccountIndex = -1;
        private int _GoFishActiveAccountIndex = -1;
        private int _MicrosoftActiveAccountIndex = -1;
        private int _RoxioeWireActiveAccountIndex = -1;
        private int _AllanorActiveAccountIndex = -1;

        /// <summary>
        /// Holds the uploader whose _Plugins list drives every handler and whose destination list
        /// OnOK rewrites.
        /// </summary>
        private DocumentManager _DocumentManager = null;

        public TargetDialog(DocumentManager docManager)
        {

            // OnInitialized reads this field, and for a window loaded from XAML it runs during
            // InitializeComponent, so this assignment has to come before that call.
            _DocumentManager = docManager;
            this.InitializeComponent();

            // Only the toggle buttons are wired here; each account menu item gets its click
            // handler when LoadServiceView creates it.
            this.YouTubeButton.Click += new RoutedEventHandler(YouTubeButton_Click);
            this.goFishButton.Click += new RoutedEventHandler(goFishButton_Click);
            this.MicrosoftButton.Click += new RoutedEventHandler(MicrosoftButton_Click);
            this.RoxioeWireButton.Click += new RoutedEventHandler(RoxioeWireButton_Click);
            this.AllanorButton.Click += new RoutedEventHandler(AllanorButton_Click);
            
            // Preview events reach the window before its child controls, so wheel and Escape
            // handling applies wherever focus or the pointer is.
            this.PreviewMouseWheel += new MouseWheelEventHandler(TargetDialog_PreviewMouseWheel);
            this.PreviewKeyDown += new KeyEventHandler(TargetDialog_PreviewKeyDown);
		}

        /// <summary>
        /// While any service's account drop-down is open, the wheel event is marked handled, so it
        /// stops here instead of reaching elements under the pointer.
        /// </summary>
        void TargetDialog_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (MainMenuItem.IsSubmenuOpen || MenuItemMicrosoft.IsSubmenuOpen || MainMenuItemRoxioeWire.IsSubmenuOpen || MainMenuItem1.IsSubmenuOpen || MainMenuItemAllanor.IsSubmenuOpen)
            {
                e.Handled = true;
            }
        }
        
		protected override void OnInitialized(EventArgs e)
		{
            ValletraPolicyPrefixRun.Text = Application.Current.Resources["ValletraPolicyPrefix"] as string;
            ValletraPolicyRun.Text = Application.Current.Resources["ValletraPolicy"] as string;
            YouTubeCopyrightPrefixRun.Text = Application.Current.Resources["YouTubePolicyPrefix"] as string;
            ConnectRun.Text = Application.Current.Resources["And"] as string;
            YouTubeCopyrightSuffixRun.Text = Application.Current.Resources["YouTubePolicy"] as string;
            GoFishCopyrightPrefixRun.Text = Application.Current.Resources["GoFishPolicyPrefix"] as string;
            GoFishCopyrightSuffixRun.Text = Application.Current.Resources["GoFishPolicy"] as string;
            AllanorCopyrightPrefixRun.Text = Application.Current.Resources["AllanorPolicyPrefix"] as string;
            AllanorConnectRun.Text = Application.Current.Resources["And"] as string;
            AllanorCopyrightSuffixRun.Text = Application.Current.Resources["AllanorPolicy"] as string;
            // Order matters here. All panels are hidden first, and the account lists must be
            // filled before LoadServiceView builds menus from them. AdaptPlacement runs last so it
            // can hide menus that already exist.
            this.HideTargets();

            this.InitAccount();
            // One call per plugin, so only services with a loaded plugin become visible.
            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                this.LoadServiceView(info.host);
            }
            this.AdaptPlacement();

            //Set the default value
            if (UtilityFunctions.IsTUDBuild())
            {
                // In this build Allanor starts with its first account shown in the title and set as
                // the active index, while the Allanor button itself is left unchecked.
                if (0 < _AllanorAccountCollection.Count)
                {
                    // This runs after LoadServiceView and so replaces the title set there. With no
                    // Allanor accounts the title becomes the default text rather than "None".
                    MainMenuTiltleAllanor.Text = Uniform(_AllanorAccountCollection[0]);
                    _AllanorActiveAccountIndex = 0;
                }
                else
                {
                    MainMenuTiltleAllanor.Text = Application.Current.Resources["DefaultText"] as string;
                }
            }

			if (UtilityFunctions.IsTUDBuild())
			{
				// Placed after the account menus are built, so the items added in LoadServiceView
				// already exist when this runs.
				UtilityFunctions.SetVisualTreeFont(this.targetDialog);
			}
			
			// The base call raises the Initialized event, so its listeners see the dialog already
			// filled in.
			base.OnInitialized(e);
			
        }

        
        /// <summary>
        /// When the YouTube toggle is checked, this selects the first account and shows its
        /// shortened name. When unchecked, it restores the default title and leaves the index as
        /// is. Re-checking resets the choice: with accounts "a" and "b", picking "b" from the menu
        /// gives index 1, but unchecking and checking again gives index 0 and title "a". With no
        /// accounts or no YouTube plugin, nothing changes.
        /// </summary>
        void YouTubeButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.YOUTUBE == identity)
                {
                    if (0 < _YouTubeAccountsCollection.Count)
                    {
                        if ((bool)(YouTubeButton.IsChecked))
                        {
                            MainMenuTiltle.Text = Uniform(_YouTubeAccountsCollection[0]) ;
                            _YoutubeActiveAccountIndex = 0;
                        }
                        else
                        {
                            MainMenuTiltle.Text = Application.Current.Resources["DefaultText"] as string;
                        }
                    }
                    // Returns at the first matching plugin, so a second plugin with the same
                    // identity is not consulted.
                    return;
                }
            }

        }

        /// <summary>
        /// Same toggle logic as YouTubeButton_Click, using the GoFish plugin, account list and
        /// title.
        /// </summary>
        void goFishButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.GOFISH == identity)
                {
                    if (0 < _GoFishAccountsCollection.Count)
                    {
                        if ((bool)(goFishButton.IsChecked))
                        {
                            MainMenuTiltle1.Text = Uniform(_GoFishAccountsCollection[0]);
                            _GoFishActiveAccountIndex = 0;
                        }
                        else
                        {
                            MainMenuTiltle1.Text = Application.Current.Resources["DefaultText"] as string;
                        }
                    }
                    return;
                }
            }

        }



        /// <summary>
        /// Same toggle logic as YouTubeButton_Click, using the Microsoft plugin, account list and
        /// title.
        /// </summary>
        void MicrosoftButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.MICROSOFT == identity)
                {
                    if (0 < _MicrosoftAccountsCollection.Count)
                    {
                        if ((bool)(MicrosoftButton.IsChecked))
                        {
                            MainMenuTitleMicrosoft.Text = Uniform(_MicrosoftAccountsCollection[0]);
                            _MicrosoftActiveAccountIndex = 0;
                        }
                        else
                        {
                            MainMenuTitleMicrosoft.Text = Application.Current.Resources["DefaultText"] as string;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Same toggle logic as YouTubeButton_Click, matched on eHostIdentity.YOUSENDIT and using
        /// the RoxioeWire account list and title.
        /// </summary>
        void RoxioeWireButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.YOUSENDIT == identity)
                {
                    if (0 < _RoxioeWireAccountCollection.Count)
                    {
                        if ((bool)(RoxioeWireButton.IsChecked))
                        {
                            MainMenuTitleRoxioeWire.Text = Uniform(_RoxioeWireAccountCollection[0]) ;
                            _RoxioeWireActiveAccountIndex = 0;
                        }
                        else
                        {
                            MainMenuTitleRoxioeWire.Text = Application.Current.Resources["DefaultText"] as string;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Same toggle logic as YouTubeButton_Click, using the Allanor plugin, account list and
        /// title.
        /// </summary>
        void AllanorButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.ALLANOR == identity)
                {
                    if (0 < _AllanorAccountCollection.Count)
                    {
                        if ((bool)(AllanorButton.IsChecked))
                        {
                            MainMenuTiltleAllanor.Text = Uniform(_AllanorAccountCollection[0]);
                            _AllanorActiveAccountIndex = 0;
                        }
                        else
                        {
                            MainMenuTiltleAllanor.Text = Application.Current.Resources["DefaultText"] as string;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Records the picked account as its position among the menu's items, copies the item's
        /// header text into the title and checks the service toggle. Setting IsChecked in code
        /// raises no Click event, so MicrosoftButton_Click does not reset the index to 0
        /// afterwards.
        /// </summary>
        void MenuItemMicrosoft_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)e.Source;
            this._MicrosoftActiveAccountIndex = this.getMenuIndex(this.MenuItemMicrosoft,item);

            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.MICROSOFT == identity)
                {
                    // The header is the TextBlock built by CreateSubMenuItem, so the title shows
                    // the shortened name while the index still points at the full name in the
                    // account list.
                    MainMenuTitleMicrosoft.Text = (item.Header as TextBlock).Text;
                    MicrosoftButton.IsChecked = true;
                }
            }

        }

        /// <summary>
        /// Same as MenuItemMicrosoft_Click for YouTube; the index is taken from MainMenuItem's
        /// items.
        /// </summary>
        void MenuItemYouTube_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)e.Source;
            this._YoutubeActiveAccountIndex = this.getMenuIndex(MainMenuItem, item);

            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.YOUTUBE == identity)
                {
                    MainMenuTiltle.Text = (item.Header as TextBlock).Text;
                    YouTubeButton.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Same as MenuItemMicrosoft_Click for GoFish; the index is taken from MainMenuItem1's
        /// items.
        /// </summary>
        void MenuItemGoFish_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)e.Source;
            this._GoFishActiveAccountIndex = this.getMenuIndex(MainMenuItem1, item);

            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.GOFISH == identity)
                {
                    MainMenuTiltle1.Text = (item.Header as TextBlock).Text;
                    goFishButton.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Same as MenuItemMicrosoft_Click for the eHostIdentity.YOUSENDIT plugin; the index is
        /// taken from MainMenuItemRoxioeWire's items.
        /// </summary>
        void MenuItemRoxioeWire_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)e.Source;
            this._RoxioeWireActiveAccountIndex = this.getMenuIndex(MainMenuItemRoxioeWire, item);

            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.YOUSENDIT == identity)
                {
                    MainMenuTitleRoxioeWire.Text = (item.Header as TextBlock).Text;
                    RoxioeWireButton.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Same as MenuItemMicrosoft_Click for Allanor; the index is taken from
        /// MainMenuItemAllanor's items.
        /// </summary>
        void MenuItemAllanor_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = (MenuItem)e.Source;
            this._AllanorActiveAccountIndex = this.getMenuIndex(MainMenuItemAllanor, item);

            foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
            {
                eHostIdentity identity = info.host.GetIdentity();
                if (eHostIdentity.ALLANOR == identity)
                {
                    MainMenuTiltleAllanor.Text = (item.Header as TextBlock).Text;
                    AllanorButton.IsChecked = true;
                }
            }
        }

        private void TargetDialog_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the mouse and must be called while the left button is
            // down, which holds inside this handler.
            this.DragMove();
        }

        void TargetDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape goes through OnCancel, so it plays the unload animation and obeys the same
            // re-entry guard as the cancel button.
            if (e.Key == Key.Escape)
                this.OnCancel();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        private Storyboard _UnloadStoryboard = null;
        /// <summary>
        /// The result to apply once the unload animation finishes. It is held here because
        /// assigning DialogResult closes the dialog at once.
        /// </summary>
        private bool _DialogResult = false;
        /// <summary>
        /// Rebuilds the upload destinations from the toggles. For each checked service it uses the
        /// first plugin with that identity. With no chosen index, AddUploadDest picks the plugin's
        /// first account. Otherwise the stored name is looked up among the plugin's accounts, and
        /// AddUploadDest is used again if that name is gone. If nothing was added, an alert is
        /// shown and the dialog stays open; otherwise the unload animation starts.
        /// </summary>
        protected virtual void OnOK()
        {
            // A non-null clock group means the unload animation has already begun, so repeated OK
            // clicks do nothing.
            if (_ClockGroup != null)
                return;

            // Clears earlier destinations so the list reflects only the current selection,
            // including after an attempt that left the dialog open.
            _DocumentManager._UploaderImpl.RemoveAllDest();

            // Comparing the nullable IsChecked with true treats an indeterminate state as
            // unchecked.
            if (true == YouTubeButton.IsChecked)
            {
                foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
                {
                    eHostIdentity identity = info.host.GetIdentity();
                    if (eHostIdentity.YOUTUBE == identity)
                    {
                        if (-1 == _YoutubeActiveAccountIndex)
                        {
                            AddUploadDest(info);
                            break;
                        }

                        RenvoLix.Model.MediaShareAdapter.IAccount account = null;
                        // The lookup uses the full stored name, not the shortened title text, so
                        // names longer than 22 characters still match.
                        if (false == this.getAccountObj(_YouTubeAccountsCollection[_YoutubeActiveAccountIndex], info.host, out account))
                        {
                            AddUploadDest(info);
                            break;
                        }

                        _DocumentManager._UploaderImpl.AddDest(info, account);
                        // The break stops after the first plugin with this identity, so each
                        // service adds at most one destination.
                        break;
                    }
                }
            }

            if (true == goFishButton.IsChecked)
            {
                foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
                {
                    eHostIdentity identity = info.host.GetIdentity();
                    if (eHostIdentity.GOFISH == identity)
                    {
                        if (-1 == _GoFishActiveAccountIndex)
                        {
                            AddUploadDest(info);
                            break;
                        }

                        RenvoLix.Model.MediaShareAdapter.IAccount account = null;
                        if (false == this.getAccountObj(_GoFishAccountsCollection[_GoFishActiveAccountIndex], info.host, out account))
                        {
                            AddUploadDest(info);
                            break;
                        }

                        _DocumentManager._UploaderImpl.AddDest(info, account);
                        break;
                    }
                }
            }



            if (true == MicrosoftButton.IsChecked)
            {
                foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
                {
                    eHostIdentity identity = info.host.GetIdentity();
                    if (eHostIdentity.MICROSOFT == identity)
                    {
                        if (-1 == _MicrosoftActiveAccountIndex)
                        {
                            AddUploadDest(info);
                            break;
                        }

                        RenvoLix.Model.MediaShareAdapter.IAccount account = null;
                        if (false == this.getAccountObj(_MicrosoftAccountsCollection[_MicrosoftActiveAccountIndex] , info.host, out account))
                        {
                            AddUploadDest(info);
                            break;
                        }
                        _DocumentManager._UploaderImpl.AddDest(info, account);
                        break;
                    }
                }
            }

            if (true == RoxioeWireButton.IsChecked)
            {
                foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
                {
                    eHostIdentity identity = info.host.GetIdentity();
                    if (eHostIdentity.YOUSENDIT == identity)
                    {
                        if (-1 == _RoxioeWireActiveAccountIndex)
                        {
                            AddUploadDest(info);
                            break;
                        }

                        RenvoLix.Model.MediaShareAdapter.IAccount account = null;
                        if (false == this.getAccountObj(_RoxioeWireAccountCollection[_RoxioeWireActiveAccountIndex], info.host, out account))
                        {
                            AddUploadDest(info);
                            break;
                        }
                        _DocumentManager._UploaderImpl.AddDest(info, account);
                        break;
                    }
                }
            }

            if (true == AllanorButton.IsChecked)
            {
                foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
                {
                    eHostIdentity identity = info.host.GetIdentity();
                    if (eHostIdentity.ALLANOR == identity)
                    {
                        if (-1 == _AllanorActiveAccountIndex)
                        {
                            AddUploadDest(info);
                            break;
                        }

                        RenvoLix.Model.MediaShareAdapter.IAccount account = null;
                        if (false == this.getAccountObj(_AllanorAccountCollection[_AllanorActiveAccountIndex], info.host, out account))
                        {
                            AddUploadDest(info);
                            break;
                        }
                        _DocumentManager._UploaderImpl.AddDest(info, account);
                        break;
                    }
                }
            }

            // Zero destinations means either no toggle was checked or no checked service had a
            // matching plugin.
            if (0 == _DocumentManager._UploaderImpl.UploadDest.Count)
            {
                string warningMsg = Application.Current.Resources["NeedSelectVideoTarget"] as string;
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, warningMsg, AlertDialog.AlertButtons.AB_OK);
                // The dialog stays open with a false pending result, so the user can change the
                // selection and press OK again.
                this._DialogResult = false;
            }
            else
            {
                this._DialogResult = true;
                this.StartUnloadTimeline();             
            }
        }

        /// <summary>
        /// Cancel closes with false after the unload animation, whatever is selected; the guard
        /// stops a second start.
        /// </summary>
        protected virtual void OnCancel()
		{			
			if (_ClockGroup != null)
				return;

            this._DialogResult = false;
            this.StartUnloadTimeline(); 
		}

        /// <summary>
        /// Opens the terms-of-use address from resources through the shell, which hands a URL to
        /// its registered handler. Any exception from starting the process is shown in an alert
        /// with its message, and the dialog is left as it was.
        /// </summary>
        private void terms_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string uri = Application.Current.Resources["TermsOfUseURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception ex)
            {               
                
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }


        private void copyright_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string uri = Application.Current.Resources["CopyrightTipsURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }

        /// <summary>
        /// Same pattern as terms_Click, using the TermsOfUseGFTURL resource.
        /// </summary>
        private void terms_gofish_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string uri = Application.Current.Resources["TermsOfUseGFTURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }

        /// <summary>
        /// Same pattern as terms_Click, using the TermsOfUseYouSendItURL resource.
        /// </summary>
        private void terms_roxioewire_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string uri = Application.Current.Resources["TermsOfUseYouSendItURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }

        /// <summary>
        /// Same pattern as terms_Click, using the AllanorTermsOfUseURL resource.
        /// </summary>
        private void tudouterms_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string uri = Application.Current.Resources["AllanorTermsOfUseURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception ex)
            {

                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }

        /// <summary>
        /// Same pattern as terms_Click, using the AllanorCopyrightTipsURL resource.
        /// </summary>
        private void tudoucopyright_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string uri = Application.Current.Resources["AllanorCopyrightTipsURL"] as string;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(uri) { UseShellExecute = true });
            }
            catch (Exception ex)
            {

                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
            }
        }

        // start the Unload timeline
        private void StartUnloadTimeline()
        {
            // The storyboard comes from the window's own resources. If it is missing, no clock is
            // created, DialogResult is never set here, and the dialog stays open with both guards
            // still clear.
            _UnloadStoryboard = Resources["UnloadTimeline"] as Storyboard;
            if (_UnloadStoryboard != null)
            {
                // Passing true makes the storyboard controllable on this window.
                _UnloadStoryboard.Begin(this, true);
                // A separate clock is created from the same storyboard to get a Completed event
                // after the timeline's duration. Its non-null value also serves as the re-entry
                // guard in OnOK and OnCancel.
                _ClockGroup = _UnloadStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }
        /// <summary>
        /// Null until the unload animation starts and never reset, so once it is set, OK and cancel
        /// stay blocked for the life of the window.
        /// </summary>
        private ClockGroup _ClockGroup = null;

        // when timeline is complete, close the dialog
        private void ClockGroup_Completed(object sender, EventArgs e)
        {
            // Assigning DialogResult on a window shown with ShowDialog closes it and becomes
            // ShowDialog's return value. On a window shown without ShowDialog this throws
            // InvalidOperationException.
            this.DialogResult = this._DialogResult;
        }

        /// <summary>
        /// Returns the position of subitem among mainmenu's items, or -1 when it is absent. Items
        /// that are not MenuItems become null in the cast and never match. Example: the third
        /// account item gives 2, which selects the third name in the account list. A null argument
        /// throws ArgumentNullException.
        /// </summary>
        private int getMenuIndex(MenuItem mainmenu, MenuItem subitem)
        {
            if (null == mainmenu || null == subitem)
            {
                throw new ArgumentNullException();
            }

            for (int i = 0; i < mainmenu.Items.Count; i++)
            {
                MenuItem item = mainmenu.Items[i] as MenuItem;
                if (item == subitem)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Searches the host's accounts in order for one whose user name equals name exactly
        /// (ordinal, case-sensitive), returning true and that account. With no match it returns
        /// false, and the out value is the last account examined, or null if the host has none. A
        /// null host gives false and null. Example: accounts "ann" and "Bob" with name "bob" give
        /// false and "Bob".
        /// </summary>
        private bool getAccountObj(string name, IHost host, out IAccount account)
        {
            IAccount objRet = null;

            if (null == host)
            {
                account = null;
                return false;
            }

            int count1 = host.GetAccountCount();
            for (int j = 0; j < count1; j++)
            {
                objRet = host.GetAccount(j);
                string accoutName1 = objRet.GetUserName();
                if (true == accoutName1.Equals(name) )
                {
                    account = objRet;
                    return true;
                }
            }
            account = objRet;
            return false;
        }

        /// <summary>
        /// Fills the five account lists from each plugin's accounts, in plugin order and then
        /// account order. Plugins with an unrecognized identity are skipped, and two plugins with
        /// the same identity append to the same list. It only appends, so a second call would
        /// duplicate every name.
        /// </summary>
        private void InitAccount()
        {
            int count = 0;
            for (int i = 0; i < _DocumentManager._UploaderImpl._Plugins.Count; i++)
            {
                PluginInfo info = _DocumentManager._UploaderImpl._Plugins[i];

                count = info.host.GetAccountCount();

                // Identity is read once per plugin, since all of that plugin's accounts go to the
                // same list.
                eHostIdentity id = info.host.GetIdentity();            
                
                for (int j = 0; j < count; j++)
                {
                    string accoutName = null;
                    IAccount account = info.host.GetAccount(j);
                    accoutName = account.GetUserName();
                   
                    if (eHostIdentity.YOUTUBE == id)
                    {
                        this._YouTubeAccountsCollection.Add(accoutName);
                    }
                    else if (eHostIdentity.GOFISH == id)
                    {
                        this._GoFishAccountsCollection.Add(accoutName);
                    }
                    else if (eHostIdentity.MICROSOFT == id)
                    {
                        this._MicrosoftAccountsCollection.Add(accoutName);
                    }
                    else if (eHostIdentity.YOUSENDIT == id)
                    {
                        // The eHostIdentity.YOUSENDIT identity feeds the RoxioeWire list.
                        _RoxioeWireAccountCollection.Add(accoutName);
                    }
                    else if (eHostIdentity.ALLANOR == id)
                    {
                        _AllanorAccountCollection.Add(accoutName);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the panel for the host's service and appends one fixed-size menu item per stored
        /// account name, each wired to that service's menu click handler. With at least one
        /// account, the title gets the default text. With none, it reads "None" and the account
        /// menu is disabled, so no index can be chosen through it. A null host is ignored.
        /// InitAccount must have run first, since the menus come from its lists.
        /// </summary>
        private void LoadServiceView(IHost host)
        {
            if (null == host)
                return;

            eHostIdentity id = host.GetIdentity();

            if (eHostIdentity.YOUTUBE == id)
            {
                youtubegrid.Visibility = Visibility.Visible;
                foreach (string accoutName in _YouTubeAccountsCollection)
                {
                    MenuItem item = new MenuItem();
                    item.Style = Resources["SubMenuItemStyle"] as Style;
                    item.Width = 186;
                    item.Height = 20;
                    item.Header = CreateSubMenuItem(accoutName);
                    // Turning off Focusable and IsTabStop keeps keyboard focus and tab navigation
                    // off the generated items.
                    item.Focusable = false;
                    item.IsTabStop = false;
                    item.Click += MenuItemYouTube_Click;
                    MainMenuItem.Items.Add(item);

                    //Default Value
                    MainMenuTiltle.Text = Application.Current.Resources["DefaultText"] as string;
                }
                if (0 == _YouTubeAccountsCollection.Count)
                {
                    MainMenuTiltle.Text = "None";
                    // Disabling the menu leaves the index at -1, so a checked toggle makes OnOK
                    // fall back to AddUploadDest.
                    accountMenu0.IsEnabled = false;
                }
            }

            else if (eHostIdentity.GOFISH == id)
            {
                gofishgrid.Visibility = Visibility.Visible;
                foreach (string accoutName in _GoFishAccountsCollection)
                {
                    MenuItem item = new MenuItem();
                    item.Style = Resources["SubMenuItemStyle"] as Style;
                    item.Width = 186;
                    item.Height = 20;
                    item.Header = this.CreateSubMenuItem(accoutName);
                    item.Focusable = false;
                    item.IsTabStop = false;
                    item.Click += MenuItemGoFish_Click;
                    MainMenuItem1.Items.Add(item);

                    //Default Value
                    MainMenuTiltle1.Text = Application.Current.Resources["DefaultText"] as string;
                }
                if (0 == _GoFishAccountsCollection.Count)
                {
                    MainMenuTiltle1.Text = "None";
                    accountMenu1.IsEnabled = false;
                }
            }

            else if (eHostIdentity.MICROSOFT == id)
            {
                silverlightgrid.Visibility = Visibility.Visible;
                foreach (string accoutName in _MicrosoftAccountsCollection)
                {
                    MenuItem item = new MenuItem();
                    item.Style = Resources["SubMenuItemStyle"] as Style;
                    item.Width = 186;
                    item.Height = 20;
                    item.Header = this.CreateSubMenuItem(accoutName);
                    item.Focusable = false;
                    item.IsTabStop = false;
                    item.Click += MenuItemMicrosoft_Click;
                    MenuItemMicrosoft.Items.Add(item);
                    //Default Value
                    MainMenuTitleMicrosoft.Text = Application.Current.Resources["DefaultText"] as string;
                }
                if (0 == _MicrosoftAccountsCollection.Count)
                {
                    MainMenuTitleMicrosoft.Text = "None";
                    accountMenuMicrosoft.IsEnabled = false;
                }
            }


            else if (eHostIdentity.YOUSENDIT == id)
            {
                roxioewiregrid.Visibility = Visibility.Visible;

                foreach (string accoutName in _RoxioeWireAccountCollection)
                {
                    MenuItem item = new MenuItem();
                    item.Style = Resources["SubMenuItemStyle"] as Style;
                    item.Width = 186;
                    item.Height = 20;
                    item.Header = CreateSubMenuItem(accoutName);
                    item.Focusable = false;
                    item.IsTabStop = false;
                    item.Click += MenuItemRoxioeWire_Click;
                    MainMenuItemRoxioeWire.Items.Add(item);

                    //Default Value
                    MainMenuTitleRoxioeWire.Text = Application.Current.Resources["DefaultText"] as string;
                        
                }
                if (0 == _RoxioeWireAccountCollection.Count)
                {
                    MainMenuTitleRoxioeWire.Text = "None";
                    accountMenuRoxioeWire.IsEnabled = false;
                }
            }
            else if (eHostIdentity.ALLANOR == id)
            {
                tudougrid.Visibility = Visibility.Visible;

                foreach (string accoutName in _AllanorAccountCollection)
                {
                    MenuItem item = new MenuItem();
                    item.Style = Resources["SubMenuItemStyle"] as Style;
                    item.Width = 186;
                    item.Height = 20;
                    item.Header = CreateSubMenuItem(accoutName);
                    item.Focusable = false;
                    item.IsTabStop = false;
                    item.Click += MenuItemAllanor_Click;
                    MainMenuItemAllanor.Items.Add(item);

                    //Default Value
                    MainMenuTiltleAllanor.Text = Application.Current.Resources["DefaultText"] as string;

                }
                if (0 == _AllanorAccountCollection.Count)
                {
                    MainMenuTiltleAllanor.Text = "None";
                    accountMenuAllanor.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Caps display names at 22 characters plus "...": a 30-character name becomes its first 22
        /// characters followed by "...", 25 in all. Names of 22 characters or fewer pass through
        /// unchanged. A null content throws NullReferenceException at the Length check.
        /// </summary>
        private string Uniform(string content)
        {
            string retContent = null;

            if (content.Length > 22)
            {
                retContent = content.Substring(0, 22) + "...";
            }
            else
            {
                retContent = content;
            }

            return retContent;
        }

        /// <summary>
        /// Builds the menu header as a TextBlock, the type the menu click handlers cast Header to
        /// when copying its text into the title.
        /// </summary>
        private TextBlock CreateSubMenuItem(string content)
        {
            return new TextBlock() 
            { 
                Background = Brushes.Transparent,
                Text = this.Uniform(content) 
            };
        }

        /// <summary>
        /// Hides account drop-downs according to the uploader's share status. The one-target
        /// statuses act only when exactly one plugin is loaded, and hide its menu only for
        /// ONETARGET_ACCOUNTRESOLVED; ONETARGET_MOREACCOUNT leaves it visible.
        /// MORETARGET_ACCOUNTRESOLVED hides the menu of every loaded plugin. Any other status
        /// changes nothing. Hidden keeps the element's layout space, unlike Collapsed.
        /// </summary>
        private void AdaptPlacement()
        {
            switch (this._DocumentManager._UploaderImpl.MediaShareStatus)
            {
                case eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED:
                case eMediaShareStatus.STATUS_ONETARGET_MOREACCOUNT:
                    // With zero or several plugins, the one-target statuses change nothing.
                    if (1 == this._DocumentManager._UploaderImpl._Plugins.Count)
                    {
                        PluginInfo info = this._DocumentManager._UploaderImpl._Plugins[0];
                        eHostIdentity id = info.host.GetIdentity();
                        if (eHostIdentity.YOUTUBE == id)
                        {
                            // The status is checked again because both case labels share this
                            // block.
                            if (eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED == this._DocumentManager._UploaderImpl.MediaShareStatus)
                            {
                                this.accountMenu0.Visibility = Visibility.Hidden;
                            }
                        }

                        else if (eHostIdentity.GOFISH == id)
                        {
                            if (eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED == this._DocumentManager._UploaderImpl.MediaShareStatus)
                            {
                                this.accountMenu1.Visibility = Visibility.Hidden;
                            }
                        }



                        else if (eHostIdentity.MICROSOFT == id)
                        {
                            if (eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED == this._DocumentManager._UploaderImpl.MediaShareStatus)
                            {
                                this.accountMenuMicrosoft.Visibility = Visibility.Hidden;
                            }
                        }

                        else if (eHostIdentity.YOUSENDIT == id)
                        {
                            if (eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED == this._DocumentManager._UploaderImpl.MediaShareStatus)
                            {
                                this.accountMenuRoxioeWire.Visibility = Visibility.Hidden;
                            }
                        }
                        else if (eHostIdentity.ALLANOR == id)
                        {
                            if (eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED == this._DocumentManager._UploaderImpl.MediaShareStatus)
                            {
                                this.accountMenuAllanor.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                    break;

                case eMediaShareStatus.STATUS_MORETARGET_ACCOUNTRESOLVED:
                    foreach(PluginInfo info in this._DocumentManager._UploaderImpl._Plugins)
                    {
                        eHostIdentity id = info.host.GetIdentity();
                        if (eHostIdentity.YOUTUBE == id)
                        {
                            this.accountMenu0.Visibility = Visibility.Hidden;
                        }

                        else if (eHostIdentity.GOFISH == id)
                        {
                            this.accountMenu1.Visibility = Visibility.Hidden;
                        }

                        else if (eHostIdentity.MICROSOFT == id)
                        {
                            this.accountMenuMicrosoft.Visibility = Visibility.Hidden;
                        }

                        else if (eHostIdentity.YOUSENDIT == id)
                        {
                            this.accountMenuRoxioeWire.Visibility = Visibility.Hidden;
                        }
                        else if (eHostIdentity.ALLANOR == id)
                        {
                            this.accountMenuAllanor.Visibility = Visibility.Hidden;
                        }
                    }   
                    break;

                case eMediaShareStatus.STATUS_MORETARGET_MOREACCOUNT:
                default:
                    //do nothing
                    break;
            }
            
        }

        /// <summary>
        /// Adds a destination for the plugin with its first account, or with a null account when
        /// the host reports none. OnOK uses it when no account was chosen or the chosen name is no
        /// longer found.
        /// </summary>
        private void AddUploadDest(PluginInfo plugin)
        {

            IAccount account = null;

            int count = plugin.host.GetAccountCount();
            if (0 != count)
            {
                account = plugin.host.GetAccount(0);
            }

            _DocumentManager._UploaderImpl.AddDest(plugin, account);

        }

        /// <summary>
        /// Hides all five service panels so LoadServiceView can reveal only those with a plugin;
        /// OnInitialized calls this before LoadServiceView.
        /// </summary>
        private void HideTargets()
        {
            roxioewiregrid.Visibility = Visibility.Hidden;
            youtubegrid.Visibility = Visibility.Hidden;
            gofishgrid.Visibility = Visibility.Hidden;
            silverlightgrid.Visibility = Visibility.Hidden;
            tudougrid.Visibility = Visibility.Hidden;
            
        }
    }
}
