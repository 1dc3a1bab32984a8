/*
 * Shows a warning whose prefix and suffix text come from application resources, with the
 * application name as the title. It offers one button that closes the window with a true result
 * and another that opens an upgrade page through the shell.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using RenvoLix.CommonControls;
using RenvoLix.Utilities;
using System.Resources;

namespace RenvoLix.View_Controller
{
    public partial class YSIUpgradeWindow : Window
    {
        public YSIUpgradeWindow()
        {
            InitializeComponent();
            warningPrefix.Text = Application.Current.Resources[@"LiteWarningPrefix"] as string;
            warningSuffix.Text = Application.Current.Resources[@"LiteWarningSuffix"] as string;
            Title = Application.Current.Resources[@"ApplicationName"] as string;
            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(this.LayoutRoot);
            }
        }
        
        private void OKButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = true;
        }

        private void LiteUpgrade_Click(object sender, EventArgs e)
        {
            // ComposeRedirectURL builds the redirect URL from the fixed code string, and the shell
            // opens it.
            string targetUrl = UtilityFunctions.ComposeRedirectURL(@"0309");
            Process.Start(new System.Diagnostics.ProcessStartInfo(targetUrl) { UseShellExecute = true });
        }
    }
}
