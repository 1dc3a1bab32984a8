/*
 * Shows a modal message box with one of four button sets and reports which button closed it. Show
 * builds the dialog, fills in the title and message, sets the label texts and removes the buttons
 * the chosen set does not use. It also presets the result that is returned if the window closes
 * without a button click. Each click handler stores its ReturnButton and closes the window, which
 * ends ShowDialog so Show can read the stored value. When the parent is the MainWindow, Show
 * raises its busy indicator and temporary pause around the dialog, and afterwards undoes only what
 * it started itself.
 */
namespace RenvoLix.CommonControls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using RenvoLix.Utilities;

    public partial class AlertDialog : System.Windows.Window
    {
        #region Enumerations

        /// <summary>
        /// Values run from 0 to 3 as offsets from AB_OK, and Show switches on them to decide which
        /// buttons stay in the panel.
        /// </summary>
        public enum AlertButtons
        {
            AB_OK = 0,
            AB_OKCANCEL = AB_OK + 1,
            AB_YESNO = AB_OK + 2,
            AB_YESNOCANCEL = AB_OK + 3
        }

        /// <summary>
        /// Show returns RB_NONE only if the alertButtons value matches no case, for example a cast
        /// integer such as 7, because every case presets another value.
        /// </summary>
        public enum ReturnButton
        {
            RB_NONE = 0,
            RB_OK = RB_NONE + 1,
            RB_CANCEL = RB_NONE + 2,
            RB_YES = RB_NONE + 3,
            RB_NO = RB_NONE + 4  
        }
        #endregion Enumerations
 
        #region Fields

        private AlertButtons alertButtons;

        /// <summary>
        /// Show presets this result, any button handler overwrites it, and Show reads it once
        /// ShowDialog returns.
        /// </summary>
        private ReturnButton returnButton;
    
        /// <summary>
        /// These four default label texts are used whenever an entry in a caller's buttonTexts is
        /// null or empty.
        /// </summary>
        private string yesText;

        private string noText;

        private string OKText;

        private string cancelText;

        #endregion Fields

        #region Constructor
        /// <summary>
        /// The constructor is protected, so outside code goes through Show. Each resource lookup
        /// yields null when the key is missing or holds something other than a string, because of
        /// the as cast.
        /// </summary>
        protected AlertDialog()
        {
            InitializeComponent();

            yesText = Application.Current.Resources["YesButton"] as string;
            noText = Application.Current.Resources["NoButton"] as string;
            OKText = Application.Current.Resources["OKButton"] as string;
            cancelText = Application.Current.Resources["CancelButton"] as string;

            this.alertButtons = AlertButtons.AB_OK;
            this.returnButton = ReturnButton.RB_NONE;

            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(this.alertDialog);
            }
           
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Every click handler records the choice before calling Close, because Close ends
        /// ShowDialog and Show returns the field immediately after.
        /// </summary>
        private void OnButtonYes_Click(object sender, RoutedEventArgs e)
        {
            this.returnButton = ReturnButton.RB_YES;
            this.Close();
        }

        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            this.returnButton = ReturnButton.RB_NO;
            this.Close();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            this.returnButton = ReturnButton.RB_OK;
            this.Close();
        }

        private void OnButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.returnButton = ReturnButton.RB_CANCEL;
            this.Close();
        }

        /// <summary>
        /// Treats a null array and a zero-length array alike, so Show skips all label overrides
        /// when no params were passed.
        /// </summary>
        public static bool IsArrayNullOrEmpty(Array arr)
        {
            return (arr == null || arr.Length == 0);
        }
        #endregion Methods

        #region Show

        /// <summary>
        /// buttonTexts is positional within each set: for AB_YESNOCANCEL, index 0 is Yes, 1 is No
        /// and 2 is Cancel. Extra entries are ignored, and null or empty entries keep the resource
        /// text. Example: AB_YESNO with ("Save", null) shows Save and the default No label.
        /// </summary>
        public static ReturnButton Show(Window parentWindow, string title, string message, AlertButtons alertButtons, params string[] buttonTexts)
        {
            // These snapshot the parent's busy and pause states before this call, so the cleanup
            // after ShowDialog leaves any state that was already active untouched.
            bool tempPause = false;
            bool isBusy=false;
            
            if (parentWindow is View_Controller.MainWindow)
            {
                isBusy = (parentWindow as View_Controller.MainWindow).BusyIndicator.IsBusy;
                if (!isBusy)
                {
                    (parentWindow as View_Controller.MainWindow).BusyIndicator.IsBusy = true;
                }

                tempPause = (parentWindow as View_Controller.MainWindow).TempPause;
                (parentWindow as View_Controller.MainWindow).BeginTempPause();
            }

            AlertDialog alertDialog = new AlertDialog();
            // With an owner, the dialog is tied to its parent window; without one, it is centred
            // on the screen instead.
            if (parentWindow != null)
            {
                alertDialog.Owner = parentWindow;
            }
            else
            {
                alertDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            alertDialog.Title = title;

            // Load the message into errorField.
            alertDialog.errorField.Text = message;

            alertDialog.alertButtons = alertButtons;

            switch (alertDialog.alertButtons)
            {
                case AlertButtons.AB_OK:
                    {
                        if (!IsArrayNullOrEmpty(buttonTexts))
                        {
                            if (buttonTexts.Length >= 1)
                                alertDialog.OKLabel.Content = string.IsNullOrEmpty(buttonTexts[0]) ? alertDialog.OKText : buttonTexts[0];
                        }
                        // OK is both the default and the cancel button, so Enter and Esc both
                        // click it, and closing the window any other way still returns RB_OK.
                        alertDialog.returnButton = ReturnButton.RB_OK;
                        alertDialog.ButtonOK.IsDefault = true;
                        alertDialog.ButtonOK.IsCancel = true;
                        // Removing the unused buttons from the panel hides them and takes them out
                        // of the layout.
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonYes);
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonNo);
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonCancel);
                        break;
                    }
                case AlertButtons.AB_OKCANCEL:
                    {
                        if (!IsArrayNullOrEmpty(buttonTexts))
                        {
                            if (buttonTexts.Length >= 1)
                                alertDialog.OKLabel.Content = string.IsNullOrEmpty(buttonTexts[0]) ? alertDialog.OKText : buttonTexts[0];
                            if (buttonTexts.Length >= 2)
                                alertDialog.CancelLabel.Content = string.IsNullOrEmpty(buttonTexts[1]) ? alertDialog.cancelText : buttonTexts[1];
                        }
                        // Closing the window without a click counts as Cancel here; Enter clicks
                        // OK and Esc clicks Cancel.
                        alertDialog.returnButton = ReturnButton.RB_CANCEL;
                        alertDialog.ButtonOK.IsDefault = true;
                        alertDialog.ButtonCancel.IsCancel = true;
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonYes);
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonNo);
                        break;
                    }
                case AlertButtons.AB_YESNO:
                    {
                        if (!IsArrayNullOrEmpty(buttonTexts))
                        {
                            if (buttonTexts.Length >= 1)
                                alertDialog.YesLabel.Content = string.IsNullOrEmpty(buttonTexts[0]) ? alertDialog.yesText : buttonTexts[0];
                            if (buttonTexts.Length >= 2)
                                alertDialog.NoLabel.Content = string.IsNullOrEmpty(buttonTexts[1]) ? alertDialog.noText : buttonTexts[1];

                        }
                        // Closing the window without a click counts as No; Enter clicks Yes and
                        // Esc clicks No.
                        alertDialog.returnButton = ReturnButton.RB_NO;
                        alertDialog.ButtonYes.IsDefault = true;
                        alertDialog.ButtonNo.IsCancel = true;
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonOK);
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonCancel);
                        break;
                    }
                case AlertButtons.AB_YESNOCANCEL:
                    {
                        if (!IsArrayNullOrEmpty(buttonTexts))
                        {
                            if (buttonTexts.Length >= 1)
                                alertDialog.YesLabel.Content = string.IsNullOrEmpty(buttonTexts[0]) ? alertDialog.yesText : buttonTexts[0];
                            if (buttonTexts.Length >= 2)
                                alertDialog.NoLabel.Content = string.IsNullOrEmpty(buttonTexts[1]) ? alertDialog.noText : buttonTexts[1];
                            if (buttonTexts.Length >= 3)
                                alertDialog.CancelLabel.Content = string.IsNullOrEmpty(buttonTexts[2]) ? alertDialog.cancelText : buttonTexts[2];
                        }
                        // Closing the window without a click counts as Cancel, and Esc clicks
                        // Cancel; Yes, No and Cancel all stay in the panel.
                        alertDialog.returnButton = ReturnButton.RB_CANCEL;
                        alertDialog.ButtonCancel.IsCancel = true;
                        alertDialog.ButtonsStackPanel.Children.Remove(alertDialog.ButtonOK);
                    }
                    break;
            }

            // Blocks until a button handler or the window frame closes the dialog.
            alertDialog.ShowDialog();

            // Undoes only what this call started: the busy flag is cleared only if it was off
            // before, and EndTempPause runs only if no pause was already active, so an outer
            // caller's pause survives.
            if (parentWindow is View_Controller.MainWindow)
            {
                if (!isBusy)
                {
                    (parentWindow as View_Controller.MainWindow).BusyIndicator.IsBusy = false;
                }
                if (!tempPause)
                {
                    (parentWindow as View_Controller.MainWindow).EndTempPause();
                }
            }
            return alertDialog.returnButton;
        }
        #endregion Show
    }
}
