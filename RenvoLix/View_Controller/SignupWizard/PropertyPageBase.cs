/*
 * Base window for signup wizard pages that keeps its owner and host, and tells the wizard
 * controller to finish whenever the page closes.
 */
using System.Windows;

using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller.SignupWizard
{
    public class PropertyPageBase:Window
    {
        public IHost Host = null;
        public WizardController controller = null;

        public PropertyPageBase(Window parent, IHost HostTarget)
        {
            Owner = parent;
            Host = HostTarget;
        }
        public void MyShowDialog()
        {
            try
            {                
                // Show returns at once, and any exception it raises is discarded.
                Show();
            }
            catch (System.Exception)
            {
            	
            }
        }

        protected override void OnClosed(System.EventArgs e)
        {
            // controller starts null and must be assigned before the page closes.
            controller.FinishWizard();
            base.OnClosed(e);
        }
    }
}
