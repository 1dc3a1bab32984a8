/*
 * Names two signup wizard targets: logging on or creating an account.
 */
namespace RenvoLix.View_Controller.SignupWizard
{
   public enum eDirect
   {
      DIRECT_LOGON,
      DIRECT_CREATEACCOUNT
   }
}
