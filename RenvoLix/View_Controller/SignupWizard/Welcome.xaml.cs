/*
 * Shows a signup wizard's welcome page, filling its text from application resources and turning
 * its three buttons into wizard navigation through the shared controller. Yes and No each set the
 * controller's new-account flag, move the wizard forward or back, then start the host's move
 * timeline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller.SignupWizard
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : PropertyPageBase
    {
        public Welcome(Window parent, IHost HostTarget) 
            : base(parent, HostTarget)
        {
            InitializeComponent();
            // Handlers are attached after InitializeComponent, which creates the buttons.
            this.BtnYes.Click += new RoutedEventHandler(BtnYes_Click);
            this.BtnNo.Click += new RoutedEventHandler(BtnNo_Click);
            this.BtnCancel.Click += new RoutedEventHandler(BtnCancel_Click);

            
        }

        protected override void OnInitialized(EventArgs e)
        {
            // The resource strings act as format templates, and the header takes the application
            // name as its argument.
            this.TextBlockHeader.Text = string.Format(Application.Current.Resources["WizardHeader"] as string, Application.Current.Resources["ApplicationName"] as string);
            this.TextBlockWelcome.Text = string.Format(Application.Current.Resources["WelcomeSheetText"] as string, 
                WizardController.GetTargetName(WizardController.WizardCategory));
            base.OnInitialized(e);
        }

        void BtnYes_Click(object sender, EventArgs e)
        {

            this.controller.bCreateNewAccount = false;
            this.controller.GoNext();
            
            this.controller._Host.StartMoveTimeline(true);
        }

        void BtnNo_Click(object sender, EventArgs e)
        {
            this.controller.bCreateNewAccount = true;
            // No moves backward rather than forward, after marking that a new account is wanted.
            this.controller.GoPrev();
            this.controller._Host.StartMoveTimeline(true);
        }

        void BtnCancel_Click(object sender, EventArgs e)
        {
            this.controller.FinishWizard();
        }
    }
}
