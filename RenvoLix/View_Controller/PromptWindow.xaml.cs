/*
 * Small dialog with a clickable link: the parameterless constructor points it at redirect ID
 * "0118" through ComposeRedirectURL, and the other constructor takes a message and a URL. Clicking
 * the link opens _LinkURL through the shell and sets DialogResult to true, closing the window.
 * Mouse enter and leave handlers switch the link between a brighter hover colour and its resting
 * colour. TUD builds override the font on every element under LayoutRoot.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Diagnostics;
using RenvoLix.Model;
using RenvoLix.Utilities;
using System.Windows.Interop;
using RenvoLix.CommonControls;

namespace RenvoLix.View_Controller
{		
	public partial class PromptWindow : Window
	{   
        /// <summary>
        /// Set by either constructor and read only when the link is clicked.
        /// </summary>
        string _LinkURL;
        public PromptWindow()
        {
            this.InitializeComponent();

            this.Title = System.Windows.Application.Current.Resources["ApplicationName"] as string;

            //eg:"click here"
            Decoderlink.Text = System.Windows.Application.Current.Resources["ClickHere"] as string;

            //setup redirect link, default id is 0118
            _LinkURL = UtilityFunctions.ComposeRedirectURL("0118");

            //setup link color
            Decoderlink.LinkColor = System.Drawing.Color.FromArgb(0xCC, 246, 137, 30);
            // Here the active colour matches the resting colour; the second constructor makes it
            // fully opaque.
            Decoderlink.ActiveLinkColor = System.Drawing.Color.FromArgb(0xCC, 246, 137, 30);

            //register events
            Decoderlink.Click += new EventHandler(Decoderlink_Click);
            Decoderlink.MouseEnter += new EventHandler(Decoderlink_MouseEnter);
            Decoderlink.MouseLeave += new EventHandler(Decoderlink_MouseLeave);

            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(LayoutRoot);
            }
        }

        public PromptWindow(string message, string linkurl)
        {
            this.InitializeComponent();

            //eg:"click here"
            Decoderlink.Text = System.Windows.Application.Current.Resources["ClickHere"] as string;

            this.Title = System.Windows.Application.Current.Resources["ApplicationName"] as string;

            MessageBlock.Text = message;
            _LinkURL = linkurl;

            //setup link color
            Decoderlink.LinkColor = System.Drawing.Color.FromArgb(0xCC, 246, 137, 30);
            // Full alpha, unlike the 0xCC alpha the parameterless constructor uses for the same
            // colour.
            Decoderlink.ActiveLinkColor = System.Drawing.Color.FromArgb(0xff, 246, 137, 30);

            //register events
            Decoderlink.Click += new EventHandler(Decoderlink_Click);
            Decoderlink.MouseEnter += new EventHandler(Decoderlink_MouseEnter);
            Decoderlink.MouseLeave += new EventHandler(Decoderlink_MouseLeave);

            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(LayoutRoot);
            }
        }

        void Decoderlink_MouseEnter(object sender, EventArgs e)
        {
            // Hover colour; MouseLeave restores the resting colour set by both constructors.
            Decoderlink.LinkColor = System.Drawing.Color.FromArgb(0xFF, 255, 145, 40);
        }

        void Decoderlink_MouseLeave(object sender, EventArgs e)
        {
            Decoderlink.LinkColor = System.Drawing.Color.FromArgb(0xCC, 246, 137, 30);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Decoderlink_Click(object sender, EventArgs e)
        {
            // An exception from Process.Start propagates and DialogResult is left unset.
            Process.Start(new System.Diagnostics.ProcessStartInfo(_LinkURL) { UseShellExecute = true });
            // Valid only when the window was shown with ShowDialog; it closes the window with a
            // true result.
            this.DialogResult = true;
        }
	}
}
