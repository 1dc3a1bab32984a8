/*
 * Asks whether to delete a photo and lets the user stop being asked. OK saves the checkbox choice
 * to the settings and returns true, while Cancel returns false without saving.
 */
using System.Windows;
using System.Windows.Controls;

using RenvoLix.Utilities;
using RenvoLix.CommonControls;

namespace RenvoLix.View_Controller
{
    public partial class PromptDelPhotoDialog : Window
    {
        public PromptDelPhotoDialog()
        {
            InitializeComponent();

            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(LayoutRoot);
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            MainApplication app = Application.Current as MainApplication;
            // Checking the box turns prompting off, because the stored flag is its negation.
            app.settings.isPromptDelPhoto = !PromptAgainCheckBox.IsChecked.Value;
            app.settings.SaveSettings();
            DialogResult = true;
            Close();
        }

    } //PromptDelPhotoDialog
}
