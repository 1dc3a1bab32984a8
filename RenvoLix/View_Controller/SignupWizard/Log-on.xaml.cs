/*
 * Drives the logon page of the sign-up wizard, adapting one form to whichever host category
 * WizardController.WizardCategory names. OnInitialized sets the title, labels and visible parts
 * for that category. BtnOK_Click reads the entered credentials and authenticates through Host; on
 * success it stores the account in controller._Uploadinfo, ends the wizard and starts the upload.
 * For the YOUTUBE category no typed credentials are used: ytLink_Click pre-authenticates and keeps
 * the token in controller._PreAuth, so it has to run before OK. Failures become alert dialogs, and
 * signup_Click opens a sign-up page for the category or advances the wizard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Markup;
using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.Utilities;
using RenvoLix.CommonControls;
namespace RenvoLix.View_Controller.SignupWizard
{
	/// <summary>
	/// Log-on.xaml 的交互逻辑
	/// </summary>
	public partial class Log_on : PropertyPageBase
	{
		/// <summary>
		/// The page's shared state (controller, Host) comes from PropertyPageBase, built from the
		/// parent window and the host target passed here.
		/// </summary>
		public Log_on(Window parent, IHost HostTarget)
			: base(parent, HostTarget)
		{
			InitializeComponent();
			// Only OK and Cancel are subscribed in code; the other click handlers in this class
			// are attached elsewhere.
			BtnOK.Click +=new RoutedEventHandler(BtnOK_Click);
			BtnCancel.Click +=new RoutedEventHandler(BtnCancel_Click);
			TextBoxUserName.Focus();
		}

		protected override void OnInitialized(EventArgs e)
		{
			// Each branch customises the page for one category; a category matching none keeps the
			// markup defaults.
			if (eHostIdentity.YOUTUBE == WizardController.WizardCategory)
			{
				// The YOUTUBE format gets the application name as {0} and the target name as {1};
				// the other branches pass them the other way round, so each resource string must
				// match its branch.
				title.Text = string.Format(Application.Current.Resources["Log-onYouTubeSheetText"] as string, Application.Current.Resources["ApplicationName"] as string, WizardController.GetTargetName(WizardController.WizardCategory));
				// Hidden keeps the layout space of the account fields, whereas Collapsed on the
				// link in later branches removes it from layout.
				GroupBox.Visibility = Visibility.Hidden;
				AccountInfoTitle.Visibility = Visibility.Hidden;
			}
			else if (eHostIdentity.GOFISH == WizardController.WizardCategory)
			{
				link.Visibility = Visibility.Collapsed;
				title.Text = string.Format(Application.Current.Resources["Log-onGoFishSheetText"] as string, WizardController.GetTargetName(WizardController.WizardCategory), Application.Current.Resources["ApplicationName"] as string);
				// Clearing both fields makes the OK handler's empty-field check reject the page
				// until the user types both values.
				TextBoxUserName.Text = "";
				PasswordBox.Password = "";
			}
			else if (eHostIdentity.MICROSOFT == WizardController.WizardCategory)
			{
				link.Visibility = Visibility.Collapsed;
				title.Text = string.Format(Application.Current.Resources["Log-onSilverlightSheetText"] as string, WizardController.GetTargetName(eHostIdentity.MICROSOFT), Application.Current.Resources["ApplicationName"] as string);
				// The same two label resources are reused in the MICROSOFT error message of
				// BtnOK_Click, so the labels and the error text stay consistent.
				LabelUserName.Content = Application.Current.Resources["SilverlightAccountLabel"] as string;
				LabelPassword.Content = Application.Current.Resources["SilverlightAccountKeyLabel"] as string;
				TextBoxUserName.Text = "";
				PasswordBox.Password = "";
			}
			else if (eHostIdentity.YOUSENDIT == WizardController.WizardCategory)
			{
				link.Visibility = Visibility.Collapsed;
				title.Text = string.Format(Application.Current.Resources["Log-onRoxioeWireSheetText"] as string, WizardController.GetTargetName(WizardController.WizardCategory), Application.Current.Resources["ApplicationName"] as string);
				TextBoxUserName.Text = "";
				PasswordBox.Password = "";
			}
			//增加土豆的登录界面
			else if (eHostIdentity.ALLANOR == WizardController.WizardCategory)
			{
				Image.Visibility = Visibility.Hidden;
				link.Visibility = Visibility.Collapsed;
				title.Text = string.Format(Application.Current.Resources["Log-onAllanorSheetText"] as string, WizardController.GetTargetName(WizardController.WizardCategory), Application.Current.Resources["ApplicationName"] as string);
				TextBoxUserName.Text = "";
				PasswordBox.Password = "";
			}
			// The base call comes last, so the Initialized event is raised only after the category
			// changes are in place.
			base.OnInitialized(e);
		}

		private void BtnOK_Click(object sender, EventArgs e)
		{
			// The cursor in effect before is saved so every exit path below can put it back after
			// showing the wait cursor.
			Cursor origCursor = Mouse.OverrideCursor;
			Mouse.OverrideCursor = Cursors.Wait;
			IAccount account = null;
			try
			{
				if (eHostIdentity.YOUTUBE == WizardController.WizardCategory)
				{
					// The only argument is the token stored by ytLink_Click; if that link was
					// never used, whatever controller._PreAuth holds is passed on.
					account = Host.Authenticate(
						new object[]{
							controller._PreAuth
						});
				
					Mouse.OverrideCursor = origCursor;
					controller._Uploadinfo.account = account;

				}
				else if (eHostIdentity.GOFISH == WizardController.WizardCategory)
				{
					// An empty field is reported through InvalidOperationException so it reaches
					// the same authentication-error dialog as a failed login.
					if (string.IsNullOrEmpty(TextBoxUserName.Text) ||
						string.IsNullOrEmpty(PasswordBox.Password))
					{
						throw new System.InvalidOperationException();
					}
					controller._UserName = TextBoxUserName.Text;
					controller._Password = PasswordBox.Password;
					account = Host.Authenticate(
						new object[]{
							controller._UserName,
							controller._Password
						});
					
					Mouse.OverrideCursor = origCursor;
					controller._Uploadinfo.account = account;
				}
				else if (eHostIdentity.MICROSOFT == WizardController.WizardCategory)
				{
					
					// Unlike the other credential branches, empty fields are not rejected here and
					// are passed to Authenticate as they are.
					controller._UserName = TextBoxUserName.Text;
					controller._Password = PasswordBox.Password;
					account = Host.Authenticate(
						new object[]{
							controller._UserName,
							controller._Password
						});
					
					Mouse.OverrideCursor = origCursor;
					controller._Uploadinfo.account = account;
				}
				else if (eHostIdentity.YOUSENDIT == WizardController.WizardCategory)
				{
					if (string.IsNullOrEmpty(TextBoxUserName.Text) ||
						string.IsNullOrEmpty(PasswordBox.Password))
					{
						throw new System.InvalidOperationException();
					}
					controller._UserName = TextBoxUserName.Text;
					controller._Password = PasswordBox.Password;
					account = Host.Authenticate(
						new object[]{
							controller._UserName,
							controller._Password
						});
					
					Mouse.OverrideCursor = origCursor;
					controller._Uploadinfo.account = account;
				}
				else if (eHostIdentity.ALLANOR == WizardController.WizardCategory)
				{
					if (string.IsNullOrEmpty(TextBoxUserName.Text) ||
						string.IsNullOrEmpty(PasswordBox.Password))
					{
						throw new System.InvalidOperationException();
					}
					controller._UserName = TextBoxUserName.Text;
					controller._Password = PasswordBox.Password;
					account = Host.Authenticate(
						new object[]{
							controller._UserName,
							controller._Password
						});

					Mouse.OverrideCursor = origCursor;
					controller._Uploadinfo.account = account;
				}
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				Mouse.OverrideCursor = origCursor;
				// This one COM error code gets the network-error text; any other COM error shows
				// its own message.
				if (-2147221140 == ex.ErrorCode)
				{
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["ErrNetwork"] as string, AlertDialog.AlertButtons.AB_OK);
				}
				else
				{
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
				}
				return;
			}
			catch (System.InvalidOperationException)
			{
				Mouse.OverrideCursor = origCursor;
				// The MICROSOFT category gets a message built from its two field labels; the
				// others get the generic authentication error.
				if (eHostIdentity.MICROSOFT != WizardController.WizardCategory)
				{
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["ErrAuthentication"] as string, AlertDialog.AlertButtons.AB_OK);
				}
				else
				{
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, string.Format(Application.Current.Resources["ErrSilverlightAuthentication"] as string,
						Application.Current.Resources["SilverlightAccountLabel"] as string, Application.Current.Resources["SilverlightAccountKeyLabel"] as string), AlertDialog.AlertButtons.AB_OK);
				}
				return;
			}
			catch (System.Exception)
			{
				// This catch comes after the two specific ones, so it only handles failures of
				// other types, and it shows a fixed resource text rather than the exception
				// message.
				Mouse.OverrideCursor = origCursor;
				UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["InfoAllow"] as string, AlertDialog.AlertButtons.AB_OK);
				return;

			}
			// Reached only when no catch returned; the result flag is set before FinishWizard so
			// the wizard ends as successful, and the upload is started afterwards.
			controller._WizardResult = true;
			controller.FinishWizard();
			controller.FireUpload();
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			// Finishes without setting _WizardResult, so the wizard ends without the success flag
			// that BtnOK_Click sets.
			controller.FinishWizard();
		}

		private void ytLink_Click(object sender, EventArgs e)
		{
			Cursor origCursor = Mouse.OverrideCursor;
			Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				// Only the YOUTUBE category pre-authenticates; for any other category the wait
				// cursor set above is left in place.
				if (eHostIdentity.YOUTUBE == WizardController.WizardCategory)
				{
					string auth = null;
					string url = null;
					// Both out values are kept on the controller: auth is later sent by
					// BtnOK_Click and url is opened for the user to grant access.
					Host.PreAuthenticate(out auth, out url);
					Mouse.OverrideCursor = origCursor;
					controller._PreAuth = auth;
					controller._AuthUrl = url;
					// UseShellExecute lets the operating system open the URL with its default
					// handler instead of treating it as an executable.
					System.Diagnostics.Process proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
				}
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				Mouse.OverrideCursor = origCursor;
				if (-2147221140 == ex.ErrorCode)
				{
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["ErrNetwork"] as string, AlertDialog.AlertButtons.AB_OK);
				}
				else
				{
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["ErrPreAuthentication"] as string, AlertDialog.AlertButtons.AB_OK);
				}

			}
			catch (System.Exception ex)
			{ 
				Mouse.OverrideCursor = origCursor;
				UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string, ex.Message, AlertDialog.AlertButtons.AB_OK);
			}
		}

		private void signup_Click(object sender, EventArgs e)
		{
			try
			{
				if (eHostIdentity.YOUTUBE == WizardController.WizardCategory)
				{
					string url = Application.Current.Resources["YouTubeURL"] as string;
					System.Diagnostics.Process proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
				}
				else if (eHostIdentity.GOFISH == WizardController.WizardCategory)
				{
					string url = Application.Current.Resources["GoFishURL"] as string;
					System.Diagnostics.Process proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
				}
				else if (eHostIdentity.MICROSOFT == WizardController.WizardCategory)
				{
					string url = Application.Current.Resources["SilverlightURL"] as string;
					System.Diagnostics.Process proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
				}
				else if (eHostIdentity.YOUSENDIT == WizardController.WizardCategory)
				{
					// The YOUSENDIT category has no external sign-up page here; it moves the
					// wizard to its next page and calls StartMoveTimeline(true) on the
					// controller's host.
					controller.GoNext();
					controller._Host.StartMoveTimeline(true);
				}
				else if (eHostIdentity.ALLANOR == WizardController.WizardCategory)
				{
					string url = Application.Current.Resources["AllanorURL"] as string;
					System.Diagnostics.Process proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
				}


			}
			catch (System.Exception ex)
			{
				// Failures here, such as a missing URL resource or a launch error, are only logged
				// and never shown to the user.
				Logger.Instance.AddLog(ex.Message);
			}
		}

	}
}
