/*
 * Loads the stored application settings into the dialog's controls. The user can then edit
 * upload-service accounts, proxy, temporary folder, tooltips, file-type associations and edit
 * mode. On OK the values are written back and the OS is told associations changed. OnInitialized
 * fills the service menu and a working copy of all plugin accounts, then picks the current host.
 * Account edits touch only that copy until OK, when UpdateAccount pushes the differences to the
 * plugin hosts. File-type rows are compared with settings.fileTypes: CheckSettings sets the
 * initial selection and ValidateDefaultPlayerSettings applies changes on OK. From OS major version
 * 6, registry writes go through an elevation object created on demand. OK and Cancel close the
 * window only when an unload storyboard completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Win32;
using ElevationObjectLib;
using RenvoLix.Model;
using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.View_Controller.SignupWizard;
using RenvoLix.Utilities;
using RenvoLix;
using RenvoLix.CommonControls;

namespace RenvoLix.View_Controller
{
	public partial class OptionsDialog :
		Window
	{
		#region Constructor And Destructor

			#region Public Methods

				/// <summary>
				/// Ctor
				/// </summary>
				/// <param name="docManager">An instance of DocumentManager</param>
				public OptionsDialog(DocumentManager docManager)
				{
					// Both fields are assigned before InitializeComponent because loading the XAML
					// ends initialization and runs OnInitialized, which already reads currentApp
					// and _DocumentManager.
					_DocumentManager = docManager;
					currentApp = Application.Current as MainApplication;
					InitializeComponent();  // Initializes XAML components into this control

					// Handlers are attached only after InitializeComponent, and so after
					// OnInitialized. Setting the radios and checkboxes from settings therefore
					// does not run these handlers.
					this.newButton.Click += new RoutedEventHandler(this.newButton_Click);
					this.removeButton.Click += new RoutedEventHandler(this.removeButton_Click);
					this.categoryList.SelectionChanged += new SelectionChangedEventHandler(this.categoryList_SelectionChanged);
                    this.DeleteRadio.Checked += new RoutedEventHandler(OnEditModeSelectionChanged);
                    this.KeepRadio.Checked += new RoutedEventHandler(OnEditModeSelectionChanged);
                    this.proxyCheckbox.Click += new RoutedEventHandler(proxyCheckbox_Click);
					this.PreviewKeyDown += new KeyEventHandler(NewOptionWindow_PreviewKeyDown);
					this.Closed += new EventHandler(NewOptionWindow_Closed);

                    // Selecting the first category after its handler is attached runs
                    // categoryList_SelectionChanged, so the dialog opens with the matching grid
                    // visible.
                    this.categoryList.SelectedIndex = 0;
				}

				/// <summary>
				/// Loads the settings into the controls.
				/// </summary>
				/// <param name="e">Current state of an object</param>
				protected override void OnInitialized(EventArgs e)
				{
					// Every control below is filled from currentApp.settings, so the settings are
					// loaded first.
					currentApp.settings.LoadSettings();
                    // InitUploadService must run before the selection below because it fills
                    // MainMenuItem. InitAccounts fills _AccountsCollection, which RefreshUserUI
                    // reads when SetCurUploadService picks a host.
                    this.InitUploadService();
                    this.InitAccounts();
                    // With no saved target, the first menu item is used. With a saved target that
                    // no header matches, or an empty menu, GetLastSelectedMenuItem yields null and
                    // no host is selected, so the New button does nothing.
                    if (string.IsNullOrEmpty(currentApp.settings.lastSelectedTarget) && (0 < this.MainMenuItem.Items.Count))
                    {
                        this.SetCurUploadService(this.MainMenuItem.Items[0] as MenuItem);
                    }
                    else
                    {
                        SetCurUploadService(GetLastSelectedMenuItem(currentApp.settings.lastSelectedTarget));
                    }
                    // The proxy label and address box are disabled to match an unchecked box;
                    // after this, proxyCheckbox_Click keeps them in step.
                    this.proxyCheckbox.IsChecked = currentApp.settings.isProxyEnabled;
                    this.ipControl.address = currentApp.settings.proxyAddress;
                    if (false == currentApp.settings.isProxyEnabled)
                    {
                        this.proxyLabel.IsEnabled = false;
                        this.ipControl.IsEnabled = false;
                    }
                    // The optimize option is offered only when more than one plugin is loaded.
                    // OKButton_Click uses the same test, so a hidden box is never written back.
                    if (_DocumentManager._UploaderImpl._Plugins.Count > 1)
                    {
                        this.optimizeCheckbox.IsChecked = currentApp.settings.isOptimizeVideoQuality;
                    }
                    else
                    {
                        this.optimizeCheckbox.Visibility = Visibility.Hidden;
                    }
                    this.tooltipsCheckbox.IsChecked = currentApp.settings.isShowTooltips;
                    this.dataCheckbox.IsChecked = currentApp.settings.isTransferData;
                    // _TemporaryPath keeps the full path and is what OK saves; the text box only
                    // shows the form shortened by Uniform.
                    this._TemporaryPath = UtilityFunctions.ResolveTemporaryPath();
                    this.temporaryPath.Text = Uniform(_TemporaryPath);
                    this.deleteCheckbox.IsChecked = currentApp.settings.isDeleteUploadTempFile;
                    // In an NDE build the box stays hidden and unchecked, so OK stores false for
                    // isShowValletraAd.
                    if (UtilityFunctions.IsNDEBuild())
                    {
                        this.ValletraAdCheckbox.Visibility = Visibility.Hidden;
                    }
                    else
                    {
						this.ValletraAdCheckbox.IsChecked = currentApp.settings.isShowValletraAd;
                    }
                    // The list must be filled before the loop. Each row is selected only when
                    // CheckSettings finds all its extensions associated, and that check may also
                    // update settings.fileTypes and the registry.
                    this.InitFileSupported();
                    for (int i=0; i<this.fileTypes_Listbox.Items.Count; i++)
                    {
                        ListBoxItem item = (ListBoxItem)this.fileTypes_Listbox.Items[i];
                        string[] types = getTypeSupported(item.Content as string);
                        if (this.CheckSettings(types))
                        {
                            item.IsSelected = true;
                        }
                    }
                    // The radio handlers are not attached yet, so UpdateEditModeControls changes
                    // only the radios and never _editMode.
                    this._editMode = currentApp.settings.editMode;
                    UpdateEditModeControls();
                    this.transitionCheckbox.IsChecked = currentApp.settings.isTransitionEffect;

                    if (UtilityFunctions.IsTUDBuild())
                    {
                        UtilityFunctions.SetVisualTreeFont(this.LayoutRoot);
                    }
					base.OnInitialized(e);
				}

				private void NewOptionWindow_PreviewKeyDown(object sender, KeyEventArgs e)
				{
					// Escape takes the same path as the cancel button, so the unload animation
					// plays and the dialog ends with a false result.
					if (e.Key == Key.Escape)
					{
						this.OnCancel();
					}
				}

				/// <summary>
				/// Start "Unload" storyboard animation
				/// </summary>
				private void StartUnloadTimeline()
				{
					// If the resource is missing, no clock is created and ClockGroup_Completed
					// never runs. DialogResult is then not set here, and _ClockGroup stays null,
					// so OK or Cancel can be tried again.
					_UnloadStoryboard = this.Resources["UnloadTimeline"] as Storyboard;
					if (_UnloadStoryboard != null)
					{
						_UnloadStoryboard.Begin(this, true);

						// Get the clock of our timeline so that we can 
						// listen when i ends.
						_ClockGroup = _UnloadStoryboard.CreateClock();
						// ClockGroup_Completed sets DialogResult, which closes the window shown
						// through ShowDialog.
						_ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
					}
				}

				void ClockGroup_Completed(object sender, EventArgs e)
				{
					// _DialogResult was set by OnOK or OnCancel just before the storyboard
					// started.
					this.DialogResult = _DialogResult;
				}

				/// <summary>
				/// Handle the closed event.
				/// </summary>
				private void NewOptionWindow_Closed(object sender, EventArgs e)
				{
					// _ElevationObj exists only if CreateElevationObject succeeded during this
					// dialog. Closing releases its COM reference.
					if (null != _ElevationObj)
					{
						Marshal.ReleaseComObject(_ElevationObj);
					}
				}
                #region category

                private void proxyCheckbox_Click(object sender, RoutedEventArgs e)
                {
                    // IsChecked is a nullable bool; comparing with true makes an indeterminate
                    // state disable the proxy controls like unchecked.
                    if (true == this.proxyCheckbox.IsChecked)
                    {
                        this.proxyLabel.IsEnabled = true;
                        this.ipControl.IsEnabled = true;
                    }
                    else
                    {
                        this.proxyLabel.IsEnabled = false;
                        this.ipControl.IsEnabled = false;
                    }
                }

                /// <summary>
                /// Update main content
                /// </summary>
                private void categoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
                {
                    // Each category item shows its own grid and hides the other two. A selection
                    // matching none of the three leaves visibility unchanged.
                    if (this.userItem == this.categoryList.SelectedItem)
                    {
                        this.userGrid.Visibility = Visibility.Visible;
                        this.fileGrid.Visibility = Visibility.Hidden;
                        this.generalGird.Visibility = Visibility.Hidden;
                    }
                    else if (this.fileItem == this.categoryList.SelectedItem)
                    {
                        this.userGrid.Visibility = Visibility.Hidden;
                        this.fileGrid.Visibility = Visibility.Visible;
                        this.generalGird.Visibility = Visibility.Hidden;
                    }
                    else if (this.generalItem == this.categoryList.SelectedItem)
                    {
                        this.userGrid.Visibility = Visibility.Hidden;
                        this.fileGrid.Visibility = Visibility.Hidden;
                        this.generalGird.Visibility = Visibility.Visible;
                    }
                }
                #endregion category
			#endregion

			#region Private Methods
                #region EventHandlers

                private void MenuItem_Click(object sender, RoutedEventArgs e)
                {
                    // Only a menu click sets _CurMenuItem. OK therefore stores lastSelectedTarget
                    // only when the user picked a service while the dialog was open.
                    this._CurMenuItem = e.Source as MenuItem;
                    this.SetCurUploadService(this._CurMenuItem);
                }

                /// <summary>
                /// When the OK button clicked, save settings and close the current window.
                /// </summary>
                private void OKButton_Click(object sender, RoutedEventArgs e)
                {
                    // Same plugin-count test as in OnInitialized, so the optimize setting changes
                    // only when its box was shown.
                    if (_DocumentManager._UploaderImpl._Plugins.Count > 1)
                    {
                        currentApp.settings.isOptimizeVideoQuality = (bool)this.optimizeCheckbox.IsChecked;
                    }
                    if (null != this._CurMenuItem)
                    {
                        currentApp.settings.lastSelectedTarget = this._CurMenuItem.Header as string;
                    }

                    currentApp.settings.temporaryPath = this._TemporaryPath;

                    currentApp.settings.isShowTooltips = (bool)this.tooltipsCheckbox.IsChecked;
                    currentApp.settings.isTransferData = (bool)this.dataCheckbox.IsChecked;
                    currentApp.settings.editMode = this._editMode;
                    currentApp.settings.isDeleteUploadTempFile = (bool)this.deleteCheckbox.IsChecked;
                    currentApp.settings.isShowValletraAd = (bool)this.ValletraAdCheckbox.IsChecked;
                    currentApp.settings.isProxyEnabled = (bool)this.proxyCheckbox.IsChecked;
                    currentApp.settings.proxyAddress = this.ipControl.address;
                    currentApp.settings.isTransitionEffect = (bool)this.transitionCheckbox.IsChecked;

                    // File associations are applied before SaveSettings because
                    // ValidateDefaultPlayerSettings adds and removes settings.fileTypes entries,
                    // and those changes must be saved with the rest.
                    ValidateDefaultPlayerSettings();
                    currentApp.settings.SaveSettings();
                    // Uploader logging is switched to the transfer-data flag that was just saved.
                    _DocumentManager._UploaderImpl.EnableLogging(currentApp.settings.isTransferData);
                    MainWindow mainWin = Application.Current.MainWindow as MainWindow;
                    if (null != mainWin)
                    {
                        mainWin.ShowToolTip(currentApp.settings.isShowTooltips);
                    }
                    // UpdateAccount pushes account additions and removals to the plugin hosts;
                    // OnOK then starts the closing animation.
                    this.UpdateAccount();
                    this.OnOK();
                }

                /// <summary>
                /// Handle the click event of the cross in top right.
                /// </summary>
                private void cancelButton_Click(object sender, RoutedEventArgs e)
                {
                    this.OnCancel();
                }

                private void newButton_Click(object sender, RoutedEventArgs e)
                {
                    // _CurrentHost is set only by SetCurUploadService; until a service is
                    // selected, New does nothing.
                    if (null == this._CurrentHost)
                    {
                        return;
                    }
                    WizardWndHost wizardHost = null;
                    UploadInfo uploadInfo = new UploadInfo();

                    // Any exception raised while building or showing the wizard is caught here and
                    // ignored, and the dialog stays as it was.
                    try
                    {

                        // Finds the PluginInfo that belongs to the current host and passes it to
                        // the wizard through uploadInfo. The wizard reports its result through
                        // OnSignupWizardFinished.
                        foreach (PluginInfo plugin in _DocumentManager._UploaderImpl._Plugins)
                        {
                            if (plugin.host == this._CurrentHost)
                            {
                                uploadInfo.plugin = plugin;
                                wizardHost = new WizardWndHost(this, this._CurrentHost.GetIdentity(), uploadInfo, null);
                                wizardHost.OnWizardFinishEvent += new WizardWndHost.WizardFinishEvent(OnSignupWizardFinished);
                                break;
                            }
                        }
                        wizardHost.ShowDialog();
                    }
                    catch (Exception)
                    {
                    }
                }

                private void OnSignupWizardFinished(Object sender, WizardFinishedEventArg e)
                {
                    // A wizard that ended without an account adds nothing. If reading the user
                    // name throws, the account is dropped as well.
                    if (null == e.UploadInfo.account)
                    {
                        return;
                    }
                    string username;
                    try
                    {
                        username = e.UploadInfo.account.GetUserName();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // Duplicates are judged only among accounts of the current host, by exact user
                    // name.
                    if (true == this.IsUserExists(username))
                    {
                        return;
                    }
                    // The new account goes only into _AccountsCollection and the visible list. It
                    // reaches the plugin host when OK runs UpdateAccount, and is discarded on
                    // Cancel.
                    foreach (PluginInfo plugin in _DocumentManager._UploaderImpl._Plugins)
                    {
                        if (plugin.host == _CurrentHost)
                        {
                            AccountInfo info = new AccountInfo();
                            info.plugin = plugin;
                            info.account = e.UploadInfo.account;
                            _AccountsCollection.Add(info);
                            this.RefreshUserUI();
                            break;
                        }
                    }
                }

                /// <summary>
                /// Get UI selected user, and delete the related account.
                /// </summary>
                private void removeButton_Click(object sender, RoutedEventArgs e)
                {
                    // The rows are ListBoxItems built by RefreshUserUI, so the cast holds. The
                    // loop stops after the first successful removal, so one click removes at most
                    // one account.
                    for (int i = 0; i < this.usernames_ListBox.Items.Count; ++i)
                    {
                        if (true == System.Windows.Controls.Primitives.Selector.GetIsSelected((DependencyObject)this.usernames_ListBox.Items[i]))
                        {
                            if (this.removeAccount(i))
                            {
                                break;
                            }
                        }
                    }
                }

                /// <summary>
                /// Event handler: user clicks the browse part of the temporary path box.
                /// Lets the user pick a new temporary folder.
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                private void Path_MouseDown(object sender, MouseButtonEventArgs e)
                {
                    System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
                    // The handler comes from the text box template, so the TextBlock's
                    // TemplatedParent is the owning TextBox. Only for temporaryPath are the
                    // description and start folder set and the result used.
                    TextBox txtBox = (sender as TextBlock).TemplatedParent as TextBox;
                    if (txtBox == this.temporaryPath)
                    {
                        folderDialog.Description = Application.Current.Resources["TemporaryDirectory"] as string;
                        folderDialog.SelectedPath = this.temporaryPath.Text;
                    }
                    if (System.Windows.Forms.DialogResult.OK == folderDialog.ShowDialog())
                    {
                        try
                        {
                            string folder = folderDialog.SelectedPath; //Verify if user select a valid path
                        }
                        catch
                        {
                            UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow,
                                Application.Current.Resources["ApplicationName"] as string,
                                Application.Current.Resources["InvalidFolder"] as string,
                                AlertDialog.AlertButtons.AB_OK);
                            return;
                        }

                        if (txtBox == this.temporaryPath)
                        {
                            // A folder that fails the read/write test is reported with ErrRWPath
                            // formatted with that folder, and the previous path is kept.
                            if (false == UtilityFunctions.TestFolderRW(folderDialog.SelectedPath))
                            {
                                string err = string.Format(Application.Current.Resources["ErrRWPath"] as string,
                                                           folderDialog.SelectedPath);
                                UtilityFunctions.ShowAlertDialog(this,
                                    Application.Current.Resources["ApplicationName"] as string, err, AlertDialog.AlertButtons.AB_OK);
                                return;
                            }
                            // The full path goes to the field that OK saves; the box shows the
                            // shortened form.
                            this._TemporaryPath = folderDialog.SelectedPath;
                            this.temporaryPath.Text = Uniform(folderDialog.SelectedPath);
                        }
                    }
                }

                private void OnEditModeSelectionChanged(object sender, RoutedEventArgs e)
                {
                    // Only Checked events arrive here. _editMode therefore follows whichever radio
                    // was checked last in this dialog.
                    RadioButton btn = sender as RadioButton;
                    if (btn == this.DeleteRadio)
                    {
                        this._editMode = ApplicationSettings.EditMode.DeleteMode;
                    }
                    else if (btn == this.KeepRadio)
                    {
                        this._editMode = ApplicationSettings.EditMode.KeepMode;
                    }
                }
                #endregion

            #region Functions

                /// <summary>
                /// Perform the closing process for OK
                /// </summary>
                protected virtual void OnOK()
                {
					// A non-null _ClockGroup means the unload animation is already running. A
					// second OK or Cancel, such as Escape during the animation, is ignored and the
					// first result stands.
					if (_ClockGroup == null)
					{
						this._DialogResult = true;
						this.StartUnloadTimeline();
					}
                }

                /// <summary>
                /// Perform the closing process for Cancel
                /// </summary>
                protected virtual void OnCancel()
                {
					if (_ClockGroup == null)
					{
						this._DialogResult = false;
						this.StartUnloadTimeline();
					}
                }
                /// <summary>
                /// Select correspond UI control for current edit mode
                /// </summary>
                private void UpdateEditModeControls()
                {
                    // Any mode other than Keep, including the field's initial SpliceMode, checks
                    // the Delete radio. Because the Checked handlers are not attached yet,
                    // _editMode keeps the stored value unless the user clicks a radio.
                    switch (this._editMode)
                    {
                        case ApplicationSettings.EditMode.KeepMode:
                            this.KeepRadio.IsChecked = true;
                            break;
                        case ApplicationSettings.EditMode.DeleteMode:
                            this.DeleteRadio.IsChecked = true;
                            break;
                        default:
                            this.DeleteRadio.IsChecked = true;
                            break;
                    }
                    // Without a project, or while the project is in preview mode, both radios are
                    // disabled, so the stored edit mode is saved back unchanged.
                    if ((this._DocumentManager.CurProject == null) || (DOCUMENT_MODE.MOVIE_STATE_PREVIEW == this._DocumentManager.CurProject.Mode))
                    {
                        this.KeepRadio.IsEnabled = false;
                        this.DeleteRadio.IsEnabled = false;
                    }
                }
                #region update account

                //
                // Summary:
                //		Refresh UI for username list by current selected plug-in.
                //
                private void RefreshUserUI()
                {
                    // The list is rebuilt from scratch and holds only accounts of the current
                    // host. removeAccount depends on that when it matches a row by its displayed
                    // name.
                    this.usernames_ListBox.Items.Clear();
                    foreach (AccountInfo info in this._AccountsCollection)
                    {
                        if (info.plugin.host != _CurrentHost)
                        {
                            continue;
                        }
                        ListBoxItem item = new ListBoxItem();
                        item.Content = info.account.GetUserName();
                        this.usernames_ListBox.Items.Add(item);
                    }
                }

                /// <summary>
                /// Set UI controls for current selected upload service.
                /// </summary>
                ///
                /// <param name="item">Current selected upload service.</param>
                private void SetCurUploadService(MenuItem item)
                {
                    // null arrives when no menu header matched the saved target. The current host
                    // and the account list then stay as they were.
                    if (null == item)
                    {
                        return;
                    }
                    // Menu headers come from the same resource keys used in c_CustomSort. Looking
                    // them up again lets a header be mapped back to a plugin identity. Identities
                    // outside these five are skipped, and headers are compared case-insensitively
                    // in the current culture.
                    string youTubeText = Application.Current.Resources["YouTubeName"] as string;
                    string goFishText = Application.Current.Resources["GoFishName"] as string;
                    string bluelightText = Application.Current.Resources["BluelightName"] as string;
                    string valletraText = Application.Current.Resources["Valletra-eWire"] as string;
                    string allanorText = Application.Current.Resources["AllanorName"] as string;
                    string headerText = "";
					eHostIdentity identity;
                    foreach (PluginInfo plugin in _DocumentManager._UploaderImpl._Plugins)
                    {
                        identity = plugin.host.GetIdentity();
                        if (eHostIdentity.YOUTUBE == identity)
                        {
                            headerText = youTubeText;
                        }
                        else if (eHostIdentity.GOFISH == identity)
                        {
                            headerText = goFishText;
                        }
                        else if (eHostIdentity.MICROSOFT == identity)
                        {
                            headerText = bluelightText;
                        }
                        else if (eHostIdentity.YOUSENDIT == identity)
                        {
                            headerText = valletraText;
                        }
                        else if (eHostIdentity.ALLANOR == identity)
                        {
                            headerText = allanorText;
                        }
                        else
                        {
                            continue;
                        }
                        if (headerText.Equals(item.Header as string, StringComparison.CurrentCultureIgnoreCase))
                        {
                            this.MenuTilte.Text = item.Header as string;
                            this._CurrentHost = plugin.host;
                            this.RefreshUserUI();
                            break;
                        }
                    }
                }
                #endregion

				/// <summary>
				/// To check which UploadService PlugIn has be loaded
				/// </summary>
				/// <param name="identity"></param>
                private void CheckPlugin(eHostIdentity identity)
                {
                    // Marks the matching entry of the static table as loaded. Nothing in this
                    // class clears the flag, so it stays set for later dialogs in the same
                    // process.
                    for (int i = 0; i < OptionsDialog.c_CustomSort.Length; ++i)
                    {
                        if (OptionsDialog.c_CustomSort[i].identity == identity)
                        {
                            OptionsDialog.c_CustomSort[i].isLoaded = true;
                            break;
                        }
                    }
                }

				/// <summary>
                /// Fills the upload service menu with the loaded plug-ins.
				/// </summary>
                private void InitUploadService()
                {
                 	eHostIdentity identity;
                    // Each recognised identity is flagged in c_CustomSort. Menu items are then
                    // created in the table's order, not in plugin load order.
                    foreach (PluginInfo plugin in _DocumentManager._UploaderImpl._Plugins)
                    {
                        identity = plugin.host.GetIdentity();
                        if (eHostIdentity.YOUTUBE == identity)
                        {
                            this.CheckPlugin(eHostIdentity.YOUTUBE);
                        }
                        else if (eHostIdentity.GOFISH == identity)
                        {
                            this.CheckPlugin(eHostIdentity.GOFISH);
                        }
                        else if (eHostIdentity.MICROSOFT == identity)
                        {
                            this.CheckPlugin(eHostIdentity.MICROSOFT);
                        }
                        else if (eHostIdentity.YOUSENDIT == identity)
                        {
                            this.CheckPlugin(eHostIdentity.YOUSENDIT);
                        }
                        else if (eHostIdentity.ALLANOR == identity)
                        {
                            this.CheckPlugin(eHostIdentity.ALLANOR);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    for (int i = 0; i < OptionsDialog.c_CustomSort.Length; ++i)
                    {
                        if (false == OptionsDialog.c_CustomSort[i].isLoaded)
                        {
                            continue;
                        }
                        MenuItem item = new MenuItem();
                        // Each header is the resource text from c_CustomSort. SetCurUploadService
                        // and GetLastSelectedMenuItem match on this text, and OK saves it as
                        // lastSelectedTarget.
                        item.Style = this.Resources["SubMenuItemStyle"] as Style;
                        item.Width = 155.0d;
                        item.Height = 20.0d;
                        item.Header = c_CustomSort[i].text;
                        item.Focusable = false;
                        item.IsTabStop = false;
                        item.Click += new RoutedEventHandler(this.MenuItem_Click);
                        this.MainMenuItem.Items.Add(item);
                    }
				}

                /// <summary>
				/// Collects the accounts of all loaded plug-ins.
                /// </summary>
                private void InitAccounts()
                {
                    // Copies every account of every plugin into _AccountsCollection. Add and
                    // remove in this dialog edit only this copy until OK.
                    int accountCount;
                    IAccount account;
                    AccountInfo Info;
                    foreach (PluginInfo plugin in this._DocumentManager._UploaderImpl._Plugins)
                    {
                        accountCount = plugin.host.GetAccountCount();
                        for (int i = 0; i < accountCount; ++i)
                        {
                            account = plugin.host.GetAccount(i);
                            Info = new AccountInfo();
                            Info.plugin = plugin;
                            Info.account = account;
                            this._AccountsCollection.Add(Info);
                        }
                    }
                }

                /// <summary>
                /// Takes the text between the first '(' and the next ')' and splits it on commas.
                /// Example: " Video (avi,mpg)" gives segments " Video ", "avi,mpg" and "", so the
                /// result is {"avi","mpg"}. Spaces are not trimmed, and text without '(' has no
                /// segment 1, so the indexing throws.
                /// </summary>
                private string[] getTypeSupported(string content)
                {
                    string str = content;
                    string[] strArray = str.Split('(', ')');
                    string[] fileInfo = strArray[1].Split(',');
                    return fileInfo;
                }
                #region FileType

                /// <summary>
                /// Decides whether a file-type row starts selected. Example with {avi,mpg}: if both
                /// have the fixed ProgID as their per-user choice and a non-empty class-root
                /// default, both land in currentArea. Missing ones are added to settings.fileTypes
                /// and the row is selected. Otherwise the second pass below decides.
                /// </summary>
                private bool CheckSettings(string[] types)
                {
                    if (null == types)
                    {
                        return false;
                    }
                    // StringDictionary rejects duplicate keys, so an extension listed twice in one
                    // row makes Add throw.
                    StringDictionary currentArea = new StringDictionary();
                    foreach (string type in types)
                    {
                        string type1 = type;
                        string regEntry = UtilityFunctions.GetArbitraryFileAssociationRegEntry("." + type1);
                        string value1 = UtilityFunctions.GetRegKeyValue(Registry.CurrentUser, regEntry, "Progid");
                        if (string.IsNullOrEmpty(value1))
                        {
                            continue;
                        }
                        else if (value1.Equals("Buzzfile", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string value2 = UtilityFunctions.GetRegKeyValue(Registry.ClassesRoot, "." + type1, "");
                            if (false == string.IsNullOrEmpty(value2))
                            {
                                currentArea.Add(type1, value2);
                            }
                        }
                    }
                    // The fast path holds only when every extension of the row produced an entry.
                    if (currentArea.Count == types.Length)
                    {
                        foreach (string key in currentArea.Keys)
                        {
                            if (false == currentApp.settings.fileTypes.ContainsKey(key))
                            {
                                currentApp.settings.fileTypes.Add(key, currentArea[key]);
                            }
                        }
                        return true;
                    }

                    // Second pass: each extension already recorded in settings must have the fixed
                    // ProgID as its class-root default, and no other per-user Open-with choice.
                    int matchCount = 0;
                    foreach (string key in currentApp.settings.fileTypes.Keys)
                    {
                        string type1 = key;
                        if (-1 == Array.IndexOf(types, type1))
                        {
                            continue;
                        }
                        ++matchCount;
                        if ((false == this.CheckCurrentSettings(type1)) || (false == this.CheckOpenWith(type1)))
                        {
                            // One failing extension resets every recorded extension of the row and
                            // reports the row as not selected.
                            this.ResetSysDefaultPlayer(types);
                            return false;
                        }
                    }
                    // The row counts as associated only when every one of its extensions is a key
                    // in settings.fileTypes.
                    if (matchCount != types.Length)
                    {
                        return false;
                    }
                    return true;
                }

                /// <summary>
                /// Remove open with item related to the specified type.
                /// </summary>
                /// <param name="type"></param>
                private void RemoveOpenWith(string type)
                {
                    //
                    // For IElevationObject**Impl - With Vista UAC, we cannot use IElevationObject**Impl
                    // directly, even if we're in an standard user environment.  Instead, we need to hand
                    // off operations requiring elevation to the elevation wrapper object.
                    //
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                        Environment.OSVersion.Version.Major >= 6)
                    {
                        // From OS major version 6 the per-user entry is removed through the
                        // elevation object, and nothing is removed when elevation is unavailable.
                        // On version 5 it is removed directly when a Progid exists; older or
                        // non-NT systems are left untouched.
                        if (this.CreateElevationObject())
                        {
                            _ElevationObj.RemoveArbitraryFileAssoc("." + type);
                        }
                    }
                    //
                    // Original code...
                    //
                    else if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                       Environment.OSVersion.Version.Major >= 5)
                    {
                        string regEntry = UtilityFunctions.GetArbitraryFileAssociationRegEntry("." + type);
                        string progID = UtilityFunctions.GetRegKeyValue(Registry.CurrentUser, regEntry,
                                                                         "Progid");
                        if (null != progID)
                        {
                            UtilityFunctions.RemoveArbitraryFileAssoc(regEntry, "Progid");
                        }
                    }
                }

                private bool CheckOpenWith(string type)
                {
                    // Returns true when the per-user choice is absent or is the fixed ProgID
                    // (case-insensitive), and false for any other program's ProgID.
                    string regEntry = UtilityFunctions.GetArbitraryFileAssociationRegEntry("." + type);
                    string progID = UtilityFunctions.GetRegKeyValue(Registry.CurrentUser, regEntry,
                                                                    "Progid");
                    if (null == progID)
                    {
                        return true; // this type have not been associate
                    }
                    if (false == progID.Equals("Buzzfile", StringComparison.InvariantCultureIgnoreCase)) //others
                    {
                        return false;
                    }

                    return true;
                }

                private bool CheckCurrentSettings(string type)
                {
                    // A missing or empty class-root default also drops the extension from
                    // settings.fileTypes. This comparison is case-sensitive, unlike the one in
                    // CheckOpenWith.
                    string progID = UtilityFunctions.GetRegKeyValue(Registry.ClassesRoot, "." + type, "");
                    if (string.IsNullOrEmpty(progID))
                    {
                        if (currentApp.settings.fileTypes.ContainsKey(type))
                        {
                            currentApp.settings.fileTypes.Remove(type);
                        }
                        return false;
                    }
                    if (false == progID.Equals("Buzzfile")) //others
                    {
                        return false;
                    }

                    return true;
                }

                /// <summary>
                /// Records the current class-root default of each unsaved extension in settings.fileTypes
                /// so it can be restored later. A missing key is created with an empty default, and
                /// "" is recorded. Always returns true.
                /// </summary>
                private bool BackupDefaultPlayerInfo(string[] FileExt)
                {
                    RegistryKey subKey = null;
                    // Existing entries are never replaced. A value recorded earlier is kept even
                    // if the class-root default has since changed.
                    foreach (string ext in FileExt)
                    {
                        using (subKey = Registry.ClassesRoot.OpenSubKey("." + ext))
                        {
                            if (null == subKey)
                            {
                                string defaultKey = "";
                                //
                                // For IElevationObject**Impl - With Vista UAC, we cannot use IElevationObject**Impl
                                // directly, even if we're in an standard user environment.  Instead, we need to hand
                                // off operations requiring elevation to the elevation wrapper object.
                                //
                                if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                                    Environment.OSVersion.Version.Major >= 6)
                                {
                                    // From version 6 the key is created only through the elevation
                                    // object. If elevation is unavailable, nothing is recorded for
                                    // that extension.
                                    if (this.CreateElevationObject())
                                    {
                                        _ElevationObj.CreateRegValue(0, "." + ext, "", defaultKey);
                                        if (false == currentApp.settings.fileTypes.ContainsKey(ext))
                                        {
                                            currentApp.settings.fileTypes.Add(ext, defaultKey);
                                        }
                                    }
                                }
                                //
                                // Original code...
                                //
                                else if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                                         Environment.OSVersion.Version.Major >= 5)
                                {
                                    subKey = Registry.ClassesRoot.CreateSubKey("." + ext);
                                    subKey.SetValue("", defaultKey);
                                    if (false == currentApp.settings.fileTypes.ContainsKey(ext))
                                    {
                                        currentApp.settings.fileTypes.Add(ext, defaultKey);
                                    }
                                }
                            }
                            else
                            {
                                // An existing key records its current default value, which is what
                                // RestoreDefaultPlayerInfo and ResetSysDefaultPlayer later write
                                // back.
                                string value = (string)subKey.GetValue("");
                                if (false == currentApp.settings.fileTypes.ContainsKey(ext))
                                {
                                    currentApp.settings.fileTypes.Add(ext, value);
                                }
                            }
                        }
                    }
                    return true;
                }

                /// <summary>
                /// Writes the recorded defaults back. It is called only when every extension of the
                /// row is a key in settings.fileTypes, so each lookup finds a recorded value. From
                /// version 6 nothing is written if elevation is unavailable.
                /// </summary>
                private bool RestoreDefaultPlayerInfo(string[] FileExt)
                {
                    string item;
                    //
                    // For IElevationObject**Impl - With Vista UAC, we cannot use IElevationObject**Impl
                    // directly, even if we're in an standard user environment.  Instead, we need to hand
                    // off operations requiring elevation to the elevation wrapper object.
                    //
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                        Environment.OSVersion.Version.Major >= 6)
                    {
                        if (this.CreateElevationObject())
                        {
                            for (int i = 0; i < FileExt.Length; ++i)
                            {
                                item = FileExt[i];
                                _ElevationObj.SetRegValue(0, "." + item, "", currentApp.settings.fileTypes[item]);
                            }
                        }
                    }
                    //
                    // Original code...
                    //
                    else if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                       Environment.OSVersion.Version.Major >= 5)
                    {
                        RegistryKey subKey = null;

                        for (int i = 0; i < FileExt.Length; ++i)
                        {
                            item = FileExt[i];
                            using (subKey = Registry.ClassesRoot.OpenSubKey("." + item, true))
                            {
                                subKey.SetValue("", currentApp.settings.fileTypes[item]);
                            }
                        }
                    }
                    return true;
                }

                /// <summary>
                /// Points each extension's class-root default at the fixed ProgID and removes the
                /// per-user Open-with choice. ValidateDefaultPlayerSettings calls
                /// BackupDefaultPlayerInfo first, so the previous default is recorded before it is
                /// overwritten.
                /// </summary>
                private bool ActivateNewPlayer(string[] FileExt)
                {
                    string item;
                    //
                    // For IElevationObject**Impl - With Vista UAC, we cannot use IElevationObject**Impl
                    // directly, even if we're in an standard user environment.  Instead, we need to hand
                    // off operations requiring elevation to the elevation wrapper object.
                    //
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                        Environment.OSVersion.Version.Major >= 6)
                    {
                        if (this.CreateElevationObject())
                        {
                            for (int i = 0; i < FileExt.Length; ++i)
                            {
                                item = FileExt[i];
                                _ElevationObj.SetRegValue(0, "." + item, "", "Buzzfile");
                                //
                                // For Vista, we must remove all "Open with..." items associated with 
                                // this file type.  Otherwise, double clicking will go through the 
                                // "Open with..." registry entries, altering the intended test action.
                                //
                                this.RemoveOpenWith(item);
                            }
                        }
                    }
                    //
                    // Original code...
                    //
                    else if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                       Environment.OSVersion.Version.Major >= 5)
                    {
                        RegistryKey subKey = null;

                        for (int i = 0; i < FileExt.Length; ++i)
                        {
                            item = FileExt[i];
                            using (subKey = Registry.ClassesRoot.OpenSubKey("." + item, true))
                            {
                                subKey.SetValue("", "Buzzfile");
                                //
                                // For Vista, we must remove all "Open with..." items associated with 
                                // this file type.  Otherwise, double clicking will go through the 
                                // "Open with..." registry entries, altering the intended test action.
                                //
                                this.RemoveOpenWith(item);
                            }
                        }
                    }
                    return true;
                }

                /// <summary>
                /// Empty input throws. Rows from getTypeSupported always have at least one element,
                /// because Split never returns an empty array.
                /// </summary>
                private void ResetSysDefaultPlayer(string[] types)
                {
                    if ((null == types) || (0 == types.Length))
                    {
                        throw new ArgumentNullException();
                    }
                    foreach (string type1 in types)
                    {
                        string type = type1;
                        if (false == currentApp.settings.fileTypes.ContainsKey(type))
                        {
                            continue;
                        }
                        // Extensions with a missing or empty class-root default keep their entry
                        // in settings; only the non-empty case is handled.
                        string progID = UtilityFunctions.GetRegKeyValue(Registry.ClassesRoot, "." + type, "");
                        if (false == string.IsNullOrEmpty(progID))
                        {
                            if (progID.Equals("Buzzfile"))
                            {
                                //
                                // For IElevationObject**Impl - With Vista UAC, we cannot use IElevationObject**Impl
                                // directly, even if we're in an standard user environment.  Instead, we need to hand
                                // off operations requiring elevation to the elevation wrapper object.
                                //
                                if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                                    Environment.OSVersion.Version.Major >= 6)
                                {
                                    if (this.CreateElevationObject())
                                    {
                                        _ElevationObj.SetRegValue(0, "." + type, "", currentApp.settings.fileTypes[type]);
                                    }
                                }
                                //
                                // Original code...
                                //
                                else if (Environment.OSVersion.Platform == PlatformID.Win32NT &&
                                   Environment.OSVersion.Version.Major >= 5)
                                {
                                    RegistryKey subKey = null;
                                    using (subKey = Registry.ClassesRoot.OpenSubKey("." + type, true))
                                    {
                                        subKey.SetValue("", currentApp.settings.fileTypes[type]);
                                    }
                                }
                            }
                            // The entry is dropped whenever the default was non-empty. That
                            // includes a default belonging to another program, or a version 6
                            // write that was skipped because elevation was unavailable.
                            currentApp.settings.fileTypes.Remove(type);
                        }
                    }
                }

                /// <summary>
                /// Rows come from the SupportedInfo resource parsed by ClipFileTypes. The stretch
                /// style lets the checkbox template span the row. The leading space in the content
                /// does not affect getTypeSupported, which reads only the parenthesised part.
                /// </summary>
                private void InitFileSupported()
                {
                    string supported = Application.Current.Resources["SupportedInfo"] as string;
                    this._TypeSupportedInfo = ClipFileTypes.ParseTypesSupported(supported);
                    Style style = new Style(typeof(ListBoxItem));
                    style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
                    this.fileTypes_Listbox.ItemContainerStyle = style;
                    foreach (string item in this._TypeSupportedInfo)
                    {
                        ListBoxItem type = new ListBoxItem();
                        type.ContentTemplate = (DataTemplate)this.FindResource("CheckBoxContentTemplate");
                        type.Content = " " + item;
                        type.Margin = new System.Windows.Thickness(1.0, 1.0, 0.0, 1.0);
                        this.fileTypes_Listbox.Items.Add(type);
                    }
                }
                #endregion FileType

                /// <summary>
                /// Searches backwards among accounts of the current host for the row's displayed
                /// name. On a match, both the row and the collection entry are removed and true is
                /// returned. An index at or past the row count throws.
                /// </summary>
                private bool removeAccount(int index)
                {
                    if (index >= this.usernames_ListBox.Items.Count)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                    ListBoxItem item = (ListBoxItem)this.usernames_ListBox.Items[index];
                    for (int i = this._AccountsCollection.Count - 1; i >= 0; --i)
                    {
                        AccountInfo info = this._AccountsCollection[i];
                        if (info.plugin.host != this._CurrentHost)
                        {
                            continue;
                        }
                        else if (info.account.GetUserName().Equals(item.Content as string))
                        {
                            this.usernames_ListBox.Items.RemoveAt(index);
                            this._AccountsCollection.RemoveAt(i);
                            return true;
                        }
                    }
                    return false;
                }

                /// <summary>
                /// Compares exact, case-sensitive user names among accounts of the current host
                /// only. A null or empty name throws.
                /// </summary>
                private bool IsUserExists(string username)
                {
                    if (string.IsNullOrEmpty(username))
                    {
                        throw new ArgumentNullException("User name should not be null!");
                    }
                    int size = this._AccountsCollection.Count;
                    for (int i = 0; i < size; ++i)
                    {
                        AccountInfo info = this._AccountsCollection[i];
                        if (info.plugin.host != this._CurrentHost)
                        {
                            continue;
                        }
                        string name = info.account.GetUserName();
                        if (name.Equals(username))
                        {
                            return true;
                        }
                    }
                    return false;
                }

                /// <summary>
                /// Update _AccountsCollection according to the change of user.
                /// </summary>
                //
                // Summary:
                //		Update _AccountsCollection according to the change of user.This funciton
                //      will find out which accounts are removed and which accounts are added
                //  and update them respectively.
                //
                private void UpdateAccount()
                {
                    // First pass: each host account without a same-named entry in
                    // _AccountsCollection for that host is removed from the host. Example: host
                    // holds A and B, the collection holds A and C, so B is removed here and C is
                    // added in the second pass. Accounts are identified only by user name.
                    foreach (PluginInfo plugin in this._DocumentManager._UploaderImpl._Plugins)
                    {
                        int curAccountCount = plugin.host.GetAccountCount();
                        // Indices run downwards so RemoveAccount(i) shifts only accounts that were
                        // already visited.
                        for (int i = curAccountCount - 1; i >= 0; --i)
                        {
                            IAccount account = plugin.host.GetAccount(i);
                            string username = account.GetUserName();
                            bool isFound = false;
                            foreach (AccountInfo info in this._AccountsCollection)
                            {
                                if (info.plugin.host != plugin.host)
                                {
                                    continue;
                                }
                                else if (info.account.GetUserName().Equals(username))
                                {
                                    isFound = true;
                                    break;
                                }
                            }
                            if (false == isFound) //Delete account.
                            {
                                plugin.host.RemoveAccount(i);
                            }
                        }
                    }
                    //Update the rest of accounts.
                    foreach (AccountInfo info in this._AccountsCollection)
                    {
                        // Second pass: each collection entry whose host has no account of the same
                        // name is added to that host. The loop over plugins ends once the add is
                        // made.
                        bool isFound = false;
                        foreach (PluginInfo plugin in _DocumentManager._UploaderImpl._Plugins)
                        {
                            if (plugin.host != info.plugin.host)
                            {
                                continue;
                            }
                            string username = info.account.GetUserName();
                            int curAccountCount = plugin.host.GetAccountCount();
                            for (int i = curAccountCount - 1; i >= 0; --i)
                            {
                                IAccount account = plugin.host.GetAccount(i);
                                if (username.Equals(account.GetUserName()))
                                {
                                    isFound = true;
                                    break;
                                }
                            }
                            if (false == isFound)//Add account.
                            {
                                plugin.host.AddAccount(info.account);
                                break;
                            }
                        }
                    }
                }
                #endregion

                /// <summary>
                /// A row counts as associated when every extension is a key in settings.fileTypes.
                /// A row that is associated but deselected is restored. A row that is selected but
                /// not associated is backed up and activated. Rows whose selection already matches
                /// are skipped. The shell notification below is sent even when no row changed.
                /// </summary>
                private void ValidateDefaultPlayerSettings()
                {
                    for (int i = 0; i < fileTypes_Listbox.Items.Count; ++i)
                    {
                        int matchCount = 0;
                        bool bAllTypes = false;
                        ListBoxItem item = (ListBoxItem)fileTypes_Listbox.Items[i];
                        string[] types = getTypeSupported(item.Content as string);
                        foreach (string key in currentApp.settings.fileTypes.Keys)
                        {
                            string type1 = key;
                            if (-1 == Array.IndexOf(types, type1))
                            {
                                continue;
                            }
                            ++matchCount;
                        }
                        if (matchCount == types.Length)
                        {
                            bAllTypes = true;
                        }
                        if (bAllTypes && (false == item.IsSelected))
                        {
                            RestoreDefaultPlayerInfo(types);
                            foreach (string type1 in types)
                            {
                                string type = type1;
                                RemoveOpenWith(type);
                                // With elevation abandoned, the version 6 writes were skipped, so
                                // the entries stay and the row still reads as associated next
                                // time. The flag is set only by CreateElevationObject, so version
                                // 5 always removes the entries.
                                if (false == _IsRepealPrivilegeOperation)
                                {
                                    currentApp.settings.fileTypes.Remove(type);
                                }
                            }
                            // Set whenever a row changed, whether or not the registry writes
                            // succeeded; callers read it through UACRequired.
                            _UACReuqired = true;
                        }
                        else if ((false == bAllTypes) && (item.IsSelected))
                        {
                            BackupDefaultPlayerInfo(types);
                            ActivateNewPlayer(types);

                            // With elevation abandoned, nothing was written on the version 6+ path.
                            // Dropping the entries keeps the row from being read as associated the
                            // next time the dialog opens.
                            if (_IsRepealPrivilegeOperation)
                            {
                                foreach (string type1 in types)
                                {
                                    string type = type1;
                                    currentApp.settings.fileTypes.Remove(type);
                                }
                            }
                            _UACReuqired = true;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // SHCNE_ASSOCCHANGED, SHCNF_FLUSHNOWAIT
                    Win32Functions.SHChangeNotify(0x08000000, 0x2000u, IntPtr.Zero, IntPtr.Zero);
                }

                /// <summary>
                /// Get the last selected target from settings.cs file so that we
                /// can set the last selected target as the status when OptionsDialog window
                /// begin.
                /// </summary>
                /// <param name="identity">A host identity.</param>
                private MenuItem GetLastSelectedMenuItem(string identity)
                {
                    // The parameter holds menu header text saved by OK, not an eHostIdentity
                    // value. Headers are compared case-insensitively in the current culture, and
                    // null is returned when none matches.
                    string target;
                    foreach (MenuItem item in this.MainMenuItem.Items)
                    {
                        target = item.Header as string;
                        if (target.Equals(identity, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return item;
                        }
                    }
                    return null;
                }

                #region Vista
                
                /// <summary>
                /// Creates/initializes the IElevationObject**Impl object.  Operations that
                /// require elevation are handed over to the impl object for execution.
                /// The controller cannot perform them itself, since it will not be running
                /// elevated.
                /// </summary>
                private bool CreateElevationObject()
                {
                    // Once creation has failed, the flag stays set for the rest of the dialog.
                    // Later calls fail at once, and every version 6 write path is skipped.
                    if (this._IsRepealPrivilegeOperation)
                    {
                        return false;
                    }

                    //
                    // Don't bother recreating the object.  No change in status since the last
                    // call to CreateImpl().  The HWND will remain unchanged...
                    //
                    if (null == this._ElevationObj)
                    {
                        this._ElevationObj = UtilityFunctions.CreateElevationObject(this);
                        if (null == _ElevationObj)
                        {
                            _IsRepealPrivilegeOperation = true;
                            return false;
                        }
                    }
                    return true;
                }

                #endregion
				
				/// <summary>
				/// Uniform display path with a fixed length.
				/// </summary>
				/// <param name="path">Path to be displayed.</param>
				/// <returns>Path string satisfies the length requirement.</returns>

				private string Uniform(string path)
				{
					// Measures the path in the box's font. If it fits temporaryPath.Width it is
					// returned whole. Otherwise trailing characters are dropped one at a time with
					// "..." appended until the text fits. Width must be set explicitly; with the
					// default NaN every comparison fails and the result is empty.
					if (string.IsNullOrEmpty(path))
					{
						return string.Empty;
					}
					FormattedText formattedText = new FormattedText(
						path,
						System.Globalization.CultureInfo.CurrentCulture,
						this.temporaryPath.FlowDirection,
						new Typeface(this.temporaryPath.FontFamily, this.temporaryPath.FontStyle, this.temporaryPath.FontWeight, this.temporaryPath.FontStretch),
						this.temporaryPath.FontSize,
						Brushes.White);
					if (formattedText.Width <= this.temporaryPath.Width)
					{
						return path;
					}
					string uniformPath = string.Empty;
					// Example: "D:\Temp\Clips" that is too wide tries "D:\Temp\Clip...", then
					// "D:\Temp\Cli...", and so on. At i equal to 0 the candidate is just "...",
					// and if even that is too wide the result is empty.
					for (int i = path.Length - 1; i >= 0; --i)
					{
						string candidate = path.Substring(0, i) + "...";
						formattedText = new FormattedText(
							candidate,
							System.Globalization.CultureInfo.CurrentCulture,
							this.temporaryPath.FlowDirection,
							new Typeface(this.temporaryPath.FontFamily, this.temporaryPath.FontStyle, this.temporaryPath.FontWeight, this.temporaryPath.FontStretch),
							this.temporaryPath.FontSize,
							Brushes.White);
						if (formattedText.Width <= this.temporaryPath.Width)
						{
							uniformPath = candidate;
							break;
						}
					}
					return uniformPath;
				}
		#endregion
		#endregion

		#region Member Variables

			private DocumentManager _DocumentManager;
			private MainApplication currentApp;
			/// <summary>
			/// A static table built from application resources when the class is first used, so
			/// those resources must already be loaded then. Its order sets the menu order, and its
			/// isLoaded flags are shared by all dialog instances.
			/// </summary>
			private static CustomSort[] c_CustomSort = new CustomSort[]{
																		new CustomSort(eHostIdentity.YOUTUBE, Application.Current.Resources["YouTubeName"] as string, false),
																		new CustomSort(eHostIdentity.MICROSOFT, Application.Current.Resources["BluelightName"] as string, false),
																		new CustomSort(eHostIdentity.YOUSENDIT, Application.Current.Resources["Valletra-eWire"] as string, false),
																		new CustomSort(eHostIdentity.GOFISH, Application.Current.Resources["GoFishName"] as string, false),
                                                                        new CustomSort(eHostIdentity.ALLANOR, Application.Current.Resources["AllanorName"] as string, false)
                                                                       };
            /// <summary>
            /// Working copy of all plugin accounts; UpdateAccount reconciles it with the hosts on
            /// OK.
            /// </summary>
            private List<AccountInfo> _AccountsCollection = new List<AccountInfo>();
            /// <summary>
            /// Row descriptions parsed from the SupportedInfo resource; each one becomes a row in
            /// fileTypes_Listbox.
            /// </summary>
            private StringCollection _TypeSupportedInfo = new StringCollection();
			/// <summary>
			/// Read by the caller after the dialog closes to learn whether any file-type row
			/// changed.
			/// </summary>
			public bool UACRequired
			{
				get { return _UACReuqired; }
			}
			/// <summary>
			/// Handed to DialogResult by ClockGroup_Completed once the unload animation ends.
			/// </summary>
			private bool _DialogResult = false;
			/// <summary>
			/// Account listing, adding, duplicate checks and removal all apply only to accounts of
			/// this host.
			/// </summary>
			private IHost _CurrentHost = null;
			private MenuItem _CurMenuItem = null;
            /// <summary>
            /// Replaced by the stored mode in OnInitialized, so this initial value is never shown.
            /// </summary>
            private ApplicationSettings.EditMode _editMode = ApplicationSettings.EditMode.SpliceMode;

            private IElevationObjectImpl _ElevationObj = null;
            /// <summary>
            /// Set once CreateElevationObject fails; it then blocks further elevation attempts and
            /// changes how ValidateDefaultPlayerSettings treats settings.fileTypes.
            /// </summary>
            private bool _IsRepealPrivilegeOperation = false;

            private string _TemporaryPath = string.Empty;
            /// <summary>
            /// Set to true when we've changed a default filetype assoc, and will need
            /// elevation.
            /// </summary>
            private bool _UACReuqired = false;
		#endregion

		// For unload Storyboard
		private ClockGroup _ClockGroup = null;
		/// <summary>
		/// The storyboard is looked up when closing starts. _ClockGroup being non-null marks that
		/// closing is already in progress.
		/// </summary>
		private Storyboard _UnloadStoryboard = null;
	}
}
