/*
 * Code-behind of the wizard's finish page, which passes the parent window and host to
 * PropertyPageBase and then loads its XAML.
 */
using System.Windows;

using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller.SignupWizard
{
    /// <summary>
    /// Interaction logic for Finish.xaml
    /// </summary>
    public partial class Finish : PropertyPageBase
    {
        public Finish(Window parent, IHost HostTarget)
            : base(parent, HostTarget)
        {
            InitializeComponent();
        }
    }
}
