/*
 * Drives a metadata editor window owned by a MainWindow. On initialization it loads each uploader
 * plugin host's categories into list boxes, then either clears the form or fills title,
 * description, tags, privacy and category selections from the document manager's encoded metadata
 * string. On confirm, SetCurrentMetadata rebuilds one media object per host from the form, encodes
 * the collection back into CurMetadata and marks the project dirty when the content changed. If
 * the uploader's verification state is VALIDATION_PROCESSING, confirming also verifies through
 * GoNext and updates that state. The done, cancel and Escape paths close through
 * StartUnloadTimeline, which plays the UnloadTimeline storyboard before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using RenvoLix.Model;
using RenvoLix.CommonControls;
using RenvoLix.Utilities;
using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller
{
    public partial class BackWindow : Window
    {
        private DocumentManager _DocumentManager = null;
        /// <summary>
        /// Media decoded from _Metadata in OnInitialized. It stays null when the metadata was empty
        /// or decoding threw, and SetCurrentMetadata then has no earlier media to carry over for
        /// hosts without categories.
        /// </summary>
        private List<IMedia> _MediaCol = null;
        /// <summary>
        /// Encoded metadata as it stood when the window opened; SetCurrentMetadata compares the
        /// newly encoded string against it to decide whether the project's metadata is dirty.
        /// </summary>
        private string _Metadata = null;
        /// <summary>
        /// Category arrays fetched per host by InitCategory; each stays null when no plugin reports
        /// that host identity. For _ytCategories and _gfCategories, index i matches row i of the
        /// list box InitCategory fills, so a selected row maps straight to a category ID.
        /// </summary>
        Category[] _ytCategories = null;
        Category[] _gfCategories = null;
        Category[] _tdCategories = null;

        /// <summary>
        /// Set once the closing storyboard has started; StartUnloadTimeline treats a non-null value
        /// as a close already under way.
        /// </summary>
        ClockGroup _ClockGroup = null;

        Storyboard _OnClosingStoryboard = null;

        public BackWindow(RenvoLix.Model.DocumentManager docManager)
        {
            // Assigned before InitializeComponent because loading the XAML ends initialization and
            // calls OnInitialized, which already reads _DocumentManager.
            _DocumentManager = docManager;
            InitializeComponent();
            this.MouseRightButtonUp += BackWindow_MouseRightButtonUp;
            // PreviewKeyDown tunnels from the window down, so Escape reaches this handler before a
            // focused child such as a TextBox can handle it.
            this.PreviewKeyDown += BackWindow_PreviewKeyDown;
        }

        /// <summary>
        /// Shows the owner's snapshot in image once the loading timeline finishes; Owner is read as
        /// a MainWindow.
        /// </summary>
        private void LoadTimeline_Completed(object sender, EventArgs e)
        {
            MainWindow w = Owner as MainWindow;
            image.Source = (ImageSource)w.SnapShot();
        }

        protected override void OnInitialized(EventArgs e)
        {
            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(DocumentRoot);
            }
            // Grids start hidden and reappear below only for hosts found among the plugins.
            // InitCategory must run before metadata is applied, because its arrays and list box
            // rows are what the selection indices below refer to.
            HidenCategoryControl();
            InitCategory();

            // While verification is pending the confirm control is labeled with nextLabel instead
            // of doneLabel; doneButton_Click branches on the same state.
            if (eValidationState.VALIDATION_PROCESSING == _DocumentManager._UploaderImpl.VerificationState)
            {
                doneLabel.Visibility = System.Windows.Visibility.Hidden;
                nextLabel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                doneLabel.Visibility = System.Windows.Visibility.Visible;
                nextLabel.Visibility = System.Windows.Visibility.Hidden;
            }

            _Metadata = _DocumentManager.CurMetadata;
            // No saved metadata: the text fields are cleared, broadcastRadio0 (public) is chosen
            // and only the host grids are made visible.
            if (string.IsNullOrEmpty(_Metadata))
            {
                titleField.Text = "";
                descriptionField.Text = "";
                tagField.Text = "";
                broadcastRadio0.IsChecked = true;
                foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
                {
                    PluginInfo p = info;
                    eHostIdentity ID = p.host.GetIdentity();
                    if (eHostIdentity.YOUTUBE == ID)
                    {
                        ytGrid.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (eHostIdentity.GOFISH == ID)
                    {
                        gfGrid.Visibility = System.Windows.Visibility.Visible;
                    }
                    else if (eHostIdentity.ALLANOR == ID)
                    {
                        tdGrid.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            else
            {
                try
                {
                    // SetCurrentMetadata gives every media it encodes the same title, description
                    // and tags, so the first decoded entry is enough to fill the shared fields.
                    _MediaCol = _DocumentManager._UploaderImpl.DecodeMedia(_Metadata);
                    if (0 < _MediaCol.Count)
                    {
                        string text = "";
                        _MediaCol[0].GetTitle(out text); titleField.Text = text;
                        _MediaCol[0].GetDescription(out text); descriptionField.Text = text;
                        _MediaCol[0].GetTags(out text); tagField.Text = text;
                    }

                    // For each host, the first decoded media of the matching type sets that host's
                    // privacy and category controls; the break after it ignores later media of the
                    // same type.
                    foreach (PluginInfo info in _DocumentManager._UploaderImpl._Plugins)
                    {
                        PluginInfo p = info;
                        eHostIdentity ID = p.host.GetIdentity();

                        if (eHostIdentity.YOUTUBE == ID)
                        {
                            ytGrid.Visibility = System.Windows.Visibility.Visible;
                            foreach (IMedia item in _MediaCol)
                            {
                                IMedia media = item;
                                if (media is YouTubeMedia)
                                {
                                    bool private_;
                                    media.IsPrivate(out private_);
                                    // Not private selects broadcastRadio0 and private selects
                                    // broadcastRadio1; SetCurrentMetadata reads this back,
                                    // treating anything but broadcastRadio0 checked as private.
                                    if (!private_)
                                    {
                                        broadcastRadio0.IsChecked = true;
                                    }
                                    else
                                    {
                                        broadcastRadio1.IsChecked = true;
                                    }

                                    int[] ids; media.GetCategory(out ids);
                                    // Only the first stored ID is looked up. The loop stops at the
                                    // first category whose ID equals ids[0], and that index is
                                    // also the row index in youTube_Listbox.
                                    if (null == ids)
                                    {
                                        youTube_Listbox.SelectedIndex = -1;
                                    }
                                    else
                                    {
                                        int i = 0;
                                        for (; i < _ytCategories.Length; ++i)
                                        {
                                            if (_ytCategories[i].ID == ids[0])
                                            {
                                                break;
                                            }
                                        }
                                        youTube_Listbox.SelectedIndex = i;
                                    }

                                    break;
                                }
                            }
                        }
                        else if (eHostIdentity.GOFISH == ID)
                        {
                            gfGrid.Visibility = System.Windows.Visibility.Visible;
                            foreach (IMedia item in _MediaCol)
                            {
                                IMedia media = item;
                                if (media is GoFishMedia)
                                {
                                    // For this host the privacy flag is shown as adult_CheckBox,
                                    // with private mapped to checked.
                                    bool private_; media.IsPrivate(out private_);
                                    if (!private_)
                                    {
                                        adult_CheckBox.IsChecked = false;
                                    }
                                    else
                                    {
                                        adult_CheckBox.IsChecked = true;
                                    }

                                    int[] ids; media.GetCategory(out ids);
                                    ItemCollection items = goFish_ListBox.Items;
                                    int i = 0;
                                    // Several categories can be selected here: every row whose
                                    // category ID appears anywhere in ids is marked selected.
                                    // Example: categories with IDs 4, 7, 9 and ids {9, 4} select
                                    // rows 0 and 2.
                                    for(; i<_gfCategories.Length; ++i)
                                    {
                                        for(int j=0; j<ids.Length; ++j)
                                        {
                                            if (ids[j] == _gfCategories[i].ID)
                                            {
                                                ListBoxItem box = items[i] as ListBoxItem;
                                                box.IsSelected = true;
                                            }
                                        }
                                    }

                                    break;
                                }
                            }
                        }
                        else if (eHostIdentity.ALLANOR == ID)
                        {
                            tdGrid.Visibility = System.Windows.Visibility.Visible;
                            foreach (IMedia item in _MediaCol)
                            {
                                IMedia media = item;
                                if (media is AllaNorMedia)
                                {
                                    bool private_;
                                    media.IsPrivate(out private_);
                                    if (!private_)
                                    {
                                        // Same mapping as the first host, but on
                                        // td_broadcastRadio0 and td_broadcastRadio1.
                                        td_broadcastRadio0.IsChecked = true;
                                    }
                                    else
                                    {
                                        td_broadcastRadio1.IsChecked = true;
                                    }

                                    int[] ids; media.GetCategory(out ids);
                                    if (null == ids)
                                    {
                                        allanor_Listbox.SelectedIndex = -1;
                                    }
                                    else
                                    {
                                        // Same first-ID lookup as for youTube_Listbox, matched
                                        // against _tdCategories and applied to allanor_Listbox.
                                        int i = 0;
                                        for (; i < _tdCategories.Length; ++i)
                                        {
                                            if (_tdCategories[i].ID == ids[0])
                                            {
                                                break;
                                            }
                                        }
                                        allanor_Listbox.SelectedIndex = i;
                                    }
                                    break;
                                }
                            }
                        }
                    }     
                }
                catch (Exception )
                {
                    //unexpected exception
                }
            }
            // Runs after the controls are filled, so the Initialized event fires only once
            // metadata has been applied. A decoding failure above is swallowed and leaves the form
            // as far as it had got.
            base.OnInitialized(e);
        }

        private void BackWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape starts the same animated close as cancel but does not reset the verification
            // state.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.StartUnloadTimeline();
            }
        }

        void BackWindow_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a right-button release whose source is a TextBox is marked handled; releases on
            // any other element are left as they were.
            if (null != e.Source as TextBox)
            {
                e.Handled = true;
            }
        }

        void doneButton_Click(object sender, RoutedEventArgs e)
        {   
            // While verification is pending, GoNext both saves and verifies, and a false result
            // keeps the window open; otherwise the form is saved directly and the window closes.
            if (eValidationState.VALIDATION_PROCESSING == _DocumentManager._UploaderImpl.VerificationState)
            {
                if (!GoNext())
                {
                    return;
                }
            }
            else
            {
                SetCurrentMetadata();
            }
            StartUnloadTimeline();
        }

        void cancel_Click(object sender, RoutedEventArgs e)
        {
            if (eValidationState.VALIDATION_PROCESSING == _DocumentManager._UploaderImpl.VerificationState)
            {
                // Cancelling during verification drops the state back to VALIDATION_NONE; the form
                // is not saved on this path.
                _DocumentManager._UploaderImpl.VerificationState = eValidationState.VALIDATION_NONE;
            }
            StartUnloadTimeline();
        }

        private void StartUnloadTimeline()
        {
            if (null != _ClockGroup)
            {
                // Don't restart timelines that are already in progress.
                return;
            }

            // When the UnloadTimeline resource is missing nothing starts, the window stays open
            // and _ClockGroup stays null, so a later request looks the resource up again.
            _OnClosingStoryboard = this.Resources["UnloadTimeline"] as Storyboard;

            if (null != _OnClosingStoryboard)
            {
                // Begin is called with isControllable set to true; Completed is subscribed on a
                // separate clock created from the same storyboard, and that clock's completion is
                // what closes the window.
                _OnClosingStoryboard.Begin(this, true);
                _ClockGroup = _OnClosingStoryboard.CreateClock() as ClockGroup;
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }

        private void ClockGroup_Completed(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A host whose category array is filled gets a fresh media built from the form. A host
        /// without categories instead carries over its decoded media from the open-time metadata
        /// with only the text fields refreshed, and is left out when there is none.
        /// </summary>
        private void SetCurrentMetadata()
        {
            try
            {
                // One media is built per host, in the order YouTube, GoFish, AllaNor, followed by a
                // Silverlight media. The collection therefore always holds at least one entry.
                List<IMedia> col = new List<IMedia>();
                IMedia commMedia = CreateCommMedia();
                // broadcastRadio0 checked means public; unchecked or indeterminate means private.
                // With no row selected, no category is set on this media.
                if (!UtilityFunctions.IsArrayNullOrEmpty(_ytCategories))
                {
                    if (true == broadcastRadio0.IsChecked)
                    {
                        commMedia.SetPrivate(false);
                    }
                    else
                    {
                        commMedia.SetPrivate(true);
                    }
                    int sel = youTube_Listbox.SelectedIndex;
                    if (-1 != sel)
                    {
                        commMedia.SetCategory(new int[] { _ytCategories[sel].ID });
                    }
                    col.Add(new YouTubeMedia(commMedia));
                }
                else
                {
                    if(null != _MediaCol)
                    {
                        foreach (IMedia item in _MediaCol)
                        {
                            IMedia media = item;
                            if (media is YouTubeMedia)
                            {
                                media.SetDescription(descriptionField.Text);
                                media.SetTitle(titleField.Text);
                                media.SetTags(tagField.Text);
                                col.Add(media);
                                break;
                            }
                        }	 
                    }           
                }

                // selIDs is sized to the number of selected rows and filled in row order; with
                // nothing selected it holds the single value -1, which IsNullMetadata treats as no
                // category. Example: rows 1 and 3 selected give {_gfCategories[1].ID,
                // _gfCategories[3].ID}.
                if (!UtilityFunctions.IsArrayNullOrEmpty(_gfCategories))
                {
                    int idCount = 0;
                    commMedia = CreateCommMedia();
                    ItemCollection items = goFish_ListBox.Items;
                    int selCounts = goFish_ListBox.SelectedItems.Count;
                    int[] selIDs;
                    if(0 == selCounts)
                    {
                        selIDs = new int[1];
                        selIDs[0] = -1;
                    }
                    else
                    {
                        selIDs = new int[selCounts];
                    }

                    for (int i=0; i<items.Count; ++i)
                    {
                        ListBoxItem box = items[i] as ListBoxItem;
                        if (box.IsSelected)
                        {
                            selIDs[idCount++] = _gfCategories[i].ID;
                        }
                    }
                    commMedia.SetCategory(selIDs);

                    // Here a checked adult_CheckBox means private, matching how OnInitialized
                    // fills it.
                    if (true == adult_CheckBox.IsChecked)
                    {
                        commMedia.SetPrivate(true);
                    }
                    else
                    {
                        commMedia.SetPrivate(false);
                    }
                    col.Add(new GoFishMedia(commMedia));
                }
                else
                {
                    if(null != _MediaCol)
                    {
                        foreach (IMedia item in _MediaCol)
                        {
                            IMedia media = item;
                            if (media is GoFishMedia)
                            {
                                media.SetDescription(descriptionField.Text);
                                media.SetTitle(titleField.Text);
                                media.SetTags(tagField.Text);
                                col.Add(media);
                                break;
                            }
                        }
                    }
                }
                
                
                // Same rule as the first host, read from td_broadcastRadio0 and allanor_Listbox
                // against _tdCategories.
                if (!UtilityFunctions.IsArrayNullOrEmpty(_tdCategories))
                {
                    commMedia = CreateCommMedia();
                    if (true == td_broadcastRadio0.IsChecked)
                    {
                        commMedia.SetPrivate(false);
                    }
                    else
                    {
                        commMedia.SetPrivate(true);
                    }
                    int index = allanor_Listbox.SelectedIndex;
                    if (-1 != index)
                    {
                        commMedia.SetCategory(new int[] { _tdCategories[index].ID });
                    }
                    col.Add(new AllaNorMedia(commMedia));
                }
                else
                {
                    if(null != _MediaCol)
                    {
                        foreach (IMedia item in _MediaCol)
                        {
                            IMedia media = item;
                            if (media is AllaNorMedia)
                            {
                                media.SetDescription(descriptionField.Text);
                                media.SetTitle(titleField.Text);
                                media.SetTags(tagField.Text);
                                col.Add(media);
                                break;
                            }
                        }
                    }
                }

                // The trailing SilverlightMedia carries only the shared text fields, with no
                // privacy or category set.
                commMedia = CreateCommMedia();
                col.Add(new SilverlightMedia(commMedia));
                string metadata = _DocumentManager._UploaderImpl.EncodeMedia(col);
                // The project is marked dirty only when a project is open and either the window
                // opened with metadata and the new encoding differs, or it opened with none and
                // IsNullMetadata finds content. Opening an empty form and confirming without input
                // leaves the flag alone.
                if (((null != _Metadata) && (!metadata.Equals(_Metadata)) && (null != _DocumentManager.CurProject))
                    || ((null == _Metadata) && (!IsNullMetadata(col)) && (null != _DocumentManager.CurProject)))
                {
                    _DocumentManager.CurProject.IsMetadataDirty = true;
                }		
                // CurMetadata is replaced whenever encoding succeeds, even when the string is
                // unchanged.
                _DocumentManager.CurMetadata = metadata;
            }
            catch (Exception )
            {
                // An exception anywhere above the assignment shows the ErrSaveMetadata alert and
                // leaves CurMetadata as it was.
                UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                    Application.Current.Resources["ErrSaveMetadata"] as string, AlertDialog.AlertButtons.AB_OK);
            }
        }

        /// <summary>
        /// Creates a new media through the uploader and copies the three shared text fields into
        /// it, so each host entry starts from the same title, description and tags.
        /// </summary>
        private IMedia CreateCommMedia()
        {
            IMedia m = _DocumentManager._UploaderImpl.CreateMedia("");
            m.SetTitle(titleField.Text);
            m.SetDescription(descriptionField.Text);
            m.SetTags(tagField.Text);
            return m;
        }

        /// <summary>
        /// Returns true only when the first entry has no title, tags or description and no media
        /// holds a category ID other than -1. A null category array is skipped along with its
        /// privacy flag, while any other media that is private counts as content. Example: a {-1}
        /// category array with adult unchecked passes, but with adult checked returns false. An
        /// empty or null collection throws.
        /// </summary>
        private bool IsNullMetadata(List<IMedia> col)
        {
            if (null == col || 0 == col.Count)
            {
                throw new ArgumentNullException();
            }
            string title;
            col[0].GetTitle(out title);
            string description;
            col[0].GetDescription(out description);
            string tags;
            col[0].GetTags(out tags);
            if (!string.IsNullOrEmpty(title) || !string.IsNullOrEmpty(tags) || !string.IsNullOrEmpty(description))
            {
                return false;
            }
            int[] ids;
            bool private_;
            foreach (IMedia media in col)
            {
                media.GetCategory(out ids);
                if (null == ids)
                {
                    continue;
                }
                foreach (int id in ids)
                {
                    if (-1 != id)
                    {
                        return false;
                    }
                }
                media.IsPrivate(out private_);
                if (private_)
                {
                    return false;
                }
            }
            return true;
        }

        private void HidenCategoryControl()
        {
            // Grids are hidden here and OnInitialized shows them again only for hosts present
            // among the plugins.
            ytGrid.Visibility = System.Windows.Visibility.Hidden;
            gfGrid.Visibility = System.Windows.Visibility.Hidden;
            tdGrid.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Saves the form, then verifies the new CurMetadata through the uploader. On failure the
        /// alert names the offending item: Yes returns false and the window stays open, while No
        /// resets the state to VALIDATION_NONE and lets it close. On success the state becomes
        /// VALIDATION_SUCCESS.
        /// </summary>
        private bool GoNext()
        {
            SetCurrentMetadata();
            string name;
            if (!_DocumentManager._UploaderImpl.VerifyCurrentMetadata(_DocumentManager.CurMetadata, out name))
            {
                string msg = String.Format(Application.Current.Resources["ErrCurMetadataInvalid"] as String, name);
                AlertDialog.ReturnButton res = UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
                msg, AlertDialog.AlertButtons.AB_YESNO);
                if (AlertDialog.ReturnButton.RB_YES == res)
                {
                    return false;
                }
                _DocumentManager._UploaderImpl.VerificationState = eValidationState.VALIDATION_NONE;
            }
            else
            {   
                _DocumentManager._UploaderImpl.VerificationState = eValidationState.VALIDATION_SUCCESS;
            }
            return true;
        }

        /// <summary>
        /// Each category becomes a ListBoxItem showing its FriendName with a leading space through
        /// the CheckBoxContentTemplate resource, added in array order so row i corresponds to
        /// category i. FindResource throws if that template cannot be found.
        /// </summary>
        private void InitCategory()
        {
            foreach (PluginInfo item in _DocumentManager._UploaderImpl._Plugins)
            {
                if (eHostIdentity.YOUTUBE == item.host.GetIdentity())
                {
                    _ytCategories = item.host.GetCategories();
                    for (int i = 0; i < _ytCategories.Length; ++i)
                    {
                        ListBoxItem lbItem = new ListBoxItem();
                        lbItem.ContentTemplate = (DataTemplate)this.FindResource("CheckBoxContentTemplate");

                        // The container style is rebuilt and reassigned on every pass but is
                        // always the same: item content stretches horizontally.
                        Style style = new Style(typeof(ListBoxItem));
                        style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty,
                            HorizontalAlignment.Stretch));
                        youTube_Listbox.ItemContainerStyle = style;
                        lbItem.Content = " " + _ytCategories[i].FriendName;
                        lbItem.Margin = new Thickness(1, 1, 0, 1);
                        this.youTube_Listbox.Items.Add(lbItem);
                     
                    }
                }
                else  if (eHostIdentity.GOFISH == item.host.GetIdentity())
                {
                    // Rows follow the same layout as the first list; SetCurrentMetadata and
                    // OnInitialized both map rows to _gfCategories by index.
                    _gfCategories = item.host.GetCategories();
                    for (int i = 0; i < _gfCategories.Length; ++i)
                    {
                        ListBoxItem lbItem = new ListBoxItem();
                        lbItem.ContentTemplate = (DataTemplate)this.FindResource("CheckBoxContentTemplate");
                        Style style = new Style(typeof(ListBoxItem));
                        style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty,
                            HorizontalAlignment.Stretch));
                        goFish_ListBox.ItemContainerStyle = style;
                        lbItem.Content = " " + _gfCategories[i].FriendName;
                        lbItem.Margin = new Thickness(1, 1, 0, 1);
                        this.goFish_ListBox.Items.Add(lbItem);
                        
                    }
                }
                else if(eHostIdentity.ALLANOR == item.host.GetIdentity())
                {
                    // For AllaNor only the categories are kept here. No rows are added to
                    // allanor_Listbox.
                    _tdCategories = item.host.GetCategories();
                }
            }    
        }
    }
}
