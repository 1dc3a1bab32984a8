/*
 * Asks the user for a project name and closes with a result only after an unload animation
 * finishes. The text box is bound to ProjectName through FileNameRule, which rejects empty, too
 * long, invalid, existing or reserved names. OK shows the first validation error and keeps the
 * dialog open. Cancel and Escape start the same closing storyboard that OK does. A close already
 * in progress stops further OK or Cancel handling.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;

using RenvoLix.Utilities;
using RenvoLix.Model;
using RenvoLix.CommonControls;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// NameDialog
    /// </summary>
    public partial class NameDialog : Window
    {
        /// <summary>
        /// Creates the dialog for a new name, so every existing name, the current project's
        /// included, is rejected.
        /// </summary>
        public NameDialog(DocumentManager documentManager, string hintText)
            : this(documentManager, false, hintText)
        {
        }

        #region Private Properties

        private DocumentManager _DocumentManager = null;
        private bool _IsRename = false;
        /// <summary>
        /// Held until the closing animation ends, because DialogResult is set only then.
        /// </summary>
        private bool _DialogResult = false;
        /// <summary>
        /// Non-null once the closing animation has started. OnOK and OnCancel do nothing further
        /// while it is set.
        /// </summary>
        private ClockGroup _ClockGroup = null;
        private Storyboard _OnClosingStoryboard = null;

        #endregion

        /// <summary>
        /// isRename lets the current project's own name pass the existence check. A null or empty
        /// hintText shows the default caption.
        /// </summary>
        public NameDialog(DocumentManager documentManager, bool isRename, string hintText)
        {
            _DocumentManager = documentManager;
            _IsRename = isRename;

            InitializeComponent();

            if (String.IsNullOrEmpty(hintText))
            {
                nameLabel.Content = Application.Current.Resources["NameNewProject"] as string;
            }
            else
                nameLabel.Content = hintText;
            nameField.Focus();

            // Escape is caught in the preview phase so it cancels through the same animated close.
            this.PreviewKeyDown += new KeyEventHandler(NameDialog_PreviewKeyDown);
            OKButton.Click += new RoutedEventHandler(OKButton_Click);
            cancelButton.Click += new RoutedEventHandler(cancelButton_Click);
            this.Loaded += new RoutedEventHandler(NameDialog_Loaded);

            // Applies the build-specific font to the whole dialog when IsTUDBuild returns true.
            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(newDialog);
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            OnCancel();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        /// <summary>
        /// The binding is attached on load with a PropertyChanged trigger, so the rule checks the
        /// name on every keystroke. SelectAll then highlights the starting text.
        /// </summary>
        private void NameDialog_Loaded(object sender, RoutedEventArgs e)
        {
            Binding binding = new Binding("ProjectName");
            binding.Source = this;
            binding.ValidationRules.Add(new FileNameRule(_DocumentManager, _IsRename));
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            nameField.SetBinding(TextBox.TextProperty, binding);
            nameField.SelectAll();
        }

        private void NameDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OnCancel();
            }
        }

        private void StartUnloadTimeline()
        {
            _OnClosingStoryboard = this.Resources["UnloadTimeline"] as Storyboard;
            if (_OnClosingStoryboard != null)
            {
                // Begins the storyboard on this window as controllable.
                _OnClosingStoryboard.Begin(this, true);
                // Completion of the clock made from the storyboard is what closes the window.
                _ClockGroup = _OnClosingStoryboard.CreateClock();
                _ClockGroup.Completed += new EventHandler(ClockGroup_Completed);
            }
        }

        private void ClockGroup_Completed(object sender, EventArgs e)
        {
            // On a modally shown window, setting DialogResult ends ShowDialog with the value kept
            // from OK or Cancel.
            DialogResult = _DialogResult;
            Close();
        }

        #region Private Function

        /// <summary>
        /// Data Binding to this field,string of project name
        /// </summary>
        private string _ProjectName = "";
        public string ProjectName
        {
            get { return _ProjectName; }
            set 
            {
                // Stored trimmed, so " Trip " becomes "Trip".
                _ProjectName = value.Trim();
            }
        }

        /// <summary>
        /// Forces the text into ProjectName so validation runs even if the text was never edited,
        /// then reports the first error. It returns true when there are no errors.
        /// </summary>
        private bool CheckProjectName()
        {
            BindingExpression bindingExpression = nameField.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateSource();
            ReadOnlyObservableCollection<ValidationError> validationErrorCollection =
                         Validation.GetErrors(nameField);
            if (validationErrorCollection == null || validationErrorCollection.Count == 0)
            {
                return true;
            }

            UtilityFunctions.ShowAlertDialog(this,Application.Current.Resources["ApplicationName"] as string, validationErrorCollection[0].ErrorContent.ToString(), AlertDialog.AlertButtons.AB_OK);

            nameField.Focus();
            nameField.SelectAll();
            return false;
        }

        /// <summary>
        /// Hides the error adorners so a validation outline does not show while the dialog closes.
        /// </summary>
        private void HideErrorLayer()
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(nameField);
            if (layer != null)
                layer.Visibility = Visibility.Hidden;
        }

        #endregion

        #region Protected Function

        /// <summary>
        /// Check the entered name and close the dialog with a positive result.
        /// </summary>
        protected virtual bool OnOK()
        {
            // Once closing has started the name check is skipped and true is returned.
            if (_ClockGroup == null)
            {
                
                if(!CheckProjectName())
                {
                    return false;
                }

                _DialogResult = true;

                // Add animation to unload name dialog
                StartUnloadTimeline();

            }

            return true;
        }

        /// <summary>
        /// Notify the form that it should not change.
        /// Do not notify the model.
        /// </summary>
        protected virtual void OnCancel()
        {
            // Does nothing if a close is already in progress.
            if (_ClockGroup == null)
            {
                HideErrorLayer();
                _DialogResult = false;

                // Add animation to unload name dialog
                StartUnloadTimeline();
            }
        }

        #endregion

    } //NameDialog

    /// <summary>
    /// FileNameRule
    /// </summary>
    public class FileNameRule : ValidationRule
    {

        private DocumentManager _DocumentManager = null;
        private bool _IsRename = false;
        public FileNameRule(DocumentManager documentManager, bool isRename)
        {
            _DocumentManager = documentManager;
            _IsRename = isRename;
        }

        /// <summary>
        /// Checks run in order and the first failure wins: empty after trimming, a path that is too
        /// long or otherwise refused, invalid file name characters, a name already in use, then the
        /// reserved name.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string projectName = value as string;

            // Trimming first makes a name of only spaces count as empty.
            projectName = projectName.Trim();

            if (projectName == null 
                || projectName.Equals(string.Empty))
            {
                return new ValidationResult(false,Application.Current.Resources["ErrEmptyName"] as string);
            }

            string appendedPath = null;
            try
            {
                // The full project path is built and passed to FileInfo only to see whether it is
                // accepted. PathTooLongException gives the too-long message, and any other
                // exception gives the invalid-character one.
                string extName = Application.Current.Resources["ProjectExtension"] as string;
                // combine project path
                appendedPath = Path.Combine(_DocumentManager.ProjectsPath, projectName + extName);

                // verify this path, avoid 'too long path' exception
                FileInfo fileInfo = new FileInfo(appendedPath);
            }
            catch(PathTooLongException)
            {
                return new ValidationResult(false, Application.Current.Resources["ErrTooLong"] as string);
            }
            catch(Exception)
            {
                return new ValidationResult(false, Application.Current.Resources["InvalidChar"] as string);
            }
            // Characters invalid in a file name that got past the path check are caught here.
            if (projectName.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                return new ValidationResult(false, Application.Current.Resources["InvalidChar"] as string);
            }

            // judge if name exists
            if (_DocumentManager != null)
            {
                string curProjectName = Path.GetFileNameWithoutExtension(_DocumentManager.CurProject.FilePath);
                // A rename to the project's current name is allowed. Otherwise any name that
                // IsNameExist reports is rejected.
                if (!_IsRename || !projectName.Equals(curProjectName)) // allow rename to itself
                {
                    if (_DocumentManager.IsNameExist(projectName))
                    {
                        return new ValidationResult(false, Application.Current.Resources["ErrNameExist"] as string);
                    }
                }
            }

            // judge if reserved name
            System.Text.StringBuilder errStr = new System.Text.StringBuilder();
            string originalProjectName = Application.Current.Resources["OriginalVideo"] as string;
            // The comparison ignores case, so any casing of the reserved name is refused.
            if (String.Compare(originalProjectName, projectName, true) == 0)
            {
                String errMsg = Application.Current.Resources["ErrReservedFileName"] as string;
                String errMsgFinal = String.Format(errMsg, projectName);
                return new ValidationResult(false, errMsgFinal);
            }

            return new ValidationResult(true, null);
        }

    }//FileNameRule

}
