/*
 * Runs a sign-up wizard inside a host window. It holds a log-on page at index 0 and a
 * create-account page at index 1, and draws the current one through visual brushes that the host
 * animates. Each move stores the outgoing page as _RectNewBrush, hides it, changes the index and
 * stores the incoming page as _NewBrush. FireUpload swaps in an account already registered with
 * the host when the user names match, or adds the new one, and then calls the upload handler.
 * FinishWizard closes every page and the host window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Windows.Forms;

using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller.SignupWizard
{
    public class WizardController
    {
        public UploadInfo _Uploadinfo = null;

        /// <summary>
        /// Static, so the category from the most recent controller is what all readers see.
        /// </summary>
        public static eHostIdentity WizardCategory = eHostIdentity.UNKNOWN;

        public WizardWndHost _Host = null;

        /// <summary>
        /// Pages in index order; Direct relies on log-on at 0 and create-account at 1.
        /// </summary>
        ArrayList _WizardForms = new ArrayList();
        int _CurIndex = 0;

        // identity
        public string _PreAuth = null;
        public string _AuthUrl = null;

        public string _UserName = null;
        public string _Password = null;

        bool _bCreateNewAccount = true;

        protected UploadHandler upload = null;

        public bool _WizardResult = false;

        /// <summary>
        /// uploadinfo must be non-null with plugin.host set, since both pages are built from it.
        /// Each page gets a reference back to this controller once both exist.
        /// </summary>
        public WizardController(WizardWndHost parent, eHostIdentity wizardCategory, UploadInfo uploadinfo, UploadHandler upload)
        {
            WizardCategory = wizardCategory;
            _Uploadinfo = uploadinfo;
            _Host = parent;

            // wizard forms
            _WizardForms.Add(new Log_on(parent, _Uploadinfo.plugin.host));
            _WizardForms.Add(new CreateAccount(parent, _Uploadinfo.plugin.host));

            foreach (PropertyPageBase page in _WizardForms)
            {
                page.controller = this;
            }

            this.upload = upload;
        }

        /// <summary>
        /// Display the window.
        /// </summary>
        public void BeginWizard()
        {
            // The host draws the current page's grid through this brush.
            _Host._NewBrush = new System.Windows.Media.VisualBrush(this.Instance());

            _Host.StartMoveTimeline(true); // show wizard
        }


        /// <summary>
        /// Finish wizard and close the wizard window.
        /// </summary>
        public void FinishWizard()
        {
            // Pages are closed first. The owner window is activated before the host closes, and
            // the host reference is cleared, so a second call skips this block.
            Dispose();

            if (null != _Host)
            {
                _Host.Owner.Activate();
                _Host.DialogResult = _WizardResult;
                _Host.Close();
                _Host = null;
            }            
        }

        /// <summary>
        /// Return the current Page.
        /// </summary>
        /// <returns></returns>
        private System.Windows.Media.Visual Instance()
        {
            // Tests the current page against each known page type and returns its grid; a page of
            // any other type gives null.
            if (null != (_WizardForms[_CurIndex] as CreateAccount))
            {
                CreateAccount page0 = (_WizardForms[_CurIndex] as CreateAccount);
                return page0.grid;
            }
            else if (null != (_WizardForms[_CurIndex] as Welcome))
            {
                Welcome page1 = (_WizardForms[_CurIndex] as Welcome);
                return page1.grid;
            }
            else if (null != (_WizardForms[_CurIndex] as Log_on))
            {
                Log_on page2 = (_WizardForms[_CurIndex] as Log_on);
                return page2.grid;
            }
            else if (null != (_WizardForms[_CurIndex] as Finish))
            {
                Finish page3 = (_WizardForms[_CurIndex] as Finish);
                return page3.grid;
            }

            return null;
        }

        /// <summary>
        /// Go to the next Page.
        /// </summary>
        public void GoNext()
        {
            // At the last page nothing happens. The outgoing brush must be taken before the index
            // moves, because Instance reads the current index.
            if ((_CurIndex + 1) < _WizardForms.Count)
            {
                _Host._RectNewBrush = new System.Windows.Media.VisualBrush(this.Instance());

                ((PropertyPageBase)_WizardForms[_CurIndex]).Visibility = Visibility.Hidden;
                _CurIndex++;

                _Host._NewBrush = new System.Windows.Media.VisualBrush(this.Instance());
            }
            else
            {
            }
        }

        /// <summary>
        /// Go to the previous Page.
        /// </summary>
        public void GoPrev()
        {
            // At index 0 nothing happens; otherwise it mirrors GoNext.
            if ((_CurIndex - 1) >= 0)
            {
                _Host._RectNewBrush = new System.Windows.Media.VisualBrush(this.Instance());

                ((PropertyPageBase)_WizardForms[_CurIndex]).Visibility = Visibility.Hidden;
                _CurIndex--;

                _Host._NewBrush = new System.Windows.Media.VisualBrush(this.Instance());
            }
            else
            {
            }
        }

        /// <summary>
        /// Direct goto next Page.
        /// </summary>
        public void Direct(eDirect Direct)
        {
            // Jumps to a fixed index whatever the current page is, so going to the page already
            // shown still replaces both brushes. Other eDirect values do nothing.
            if (eDirect.DIRECT_CREATEACCOUNT == Direct)
            {
                _Host._RectNewBrush = new System.Windows.Media.VisualBrush(this.Instance());

                ((PropertyPageBase)_WizardForms[_CurIndex]).Visibility = Visibility.Hidden;
                _CurIndex = 1;

                _Host._NewBrush = new System.Windows.Media.VisualBrush(this.Instance());
            }
            else if (eDirect.DIRECT_LOGON == Direct)
            {
                _Host._RectNewBrush = new System.Windows.Media.VisualBrush(this.Instance());

                ((PropertyPageBase)_WizardForms[_CurIndex]).Visibility = Visibility.Hidden;
                _CurIndex = 0;

                _Host._NewBrush = new System.Windows.Media.VisualBrush(this.Instance());
            }
            else
            {
            }
        }

        /// <summary>
        /// Show current dialog.
        /// </summary>
        /// 
        public void ShowCurrentDialog()
        {
            ((PropertyPageBase)_WizardForms[_CurIndex]).MyShowDialog();
        }

        /// <summary>
        /// Closes every page; it is private, and the class does not implement IDisposable.
        /// </summary>
        void Dispose()
        {
            foreach (PropertyPageBase page in _WizardForms)
            {
                page.Close();
            }
        }

        /// <summary>
        /// Returns the host's stored account whose user name equals the given one, with a
        /// case-sensitive comparison, or else the given account; null in gives null out. Example:
        /// if the host holds "ann" and "bob", a new "bob" from the wizard yields the host's "bob"
        /// object.
        /// </summary>
        private IAccount RetrieveRegisteredUser(IAccount account)
        {
			if( account == null) return null;
			
			string userName = account.GetUserName();

			int count = _Uploadinfo.plugin.host.GetAccountCount();
			for (int i = 0; i < count; i++)
			{
				IAccount  existingAccount = _Uploadinfo.plugin.host.GetAccount(i);
				string existingUserName = existingAccount.GetUserName();
				if (existingUserName.Equals(userName))
					return existingAccount;
			}

			return account;
		}

 		// replace the temp instance of account returned from the wizard with an existing user if one can be retrieved
		public void FireUpload()
		{
			// With no upload handler nothing happens, and no account is added.
			if (upload != null)
			{
				IAccount returnedAccount = RetrieveRegisteredUser(_Uploadinfo.account);
				
				//Did we get an existing account back from host?
				if ( returnedAccount == _Uploadinfo.account) 
				{
					// Reached only when no stored account matched, because the test compares
					// references, so an existing user is not added twice.
					_Uploadinfo.plugin.host.AddAccount(_Uploadinfo.account);
				}
				
				upload(_Uploadinfo);
 			}
		}

		/// <summary>
		/// An identity not listed yields an empty string; a listed one whose resource key is
		/// missing yields null.
		/// </summary>
		public static string GetTargetName(eHostIdentity identity)
		{
			string targetName = "";
			if (eHostIdentity.YOUTUBE == identity) targetName = System.Windows.Application.Current.Resources["YouTubeName"] as string;
			else if (eHostIdentity.GOFISH == identity) targetName = System.Windows.Application.Current.Resources["GoFishName"] as string;
            else if (eHostIdentity.MICROSOFT == identity) targetName = System.Windows.Application.Current.Resources["Silverlight"] as string;
            else if (eHostIdentity.YOUSENDIT == identity) targetName = System.Windows.Application.Current.Resources["Valletra-eWire"] as string;
            else if (eHostIdentity.ALLANOR == identity) targetName = System.Windows.Application.Current.Resources["AllanorName"] as string;

			return targetName;
		}

        // used to decide what tutorials we should display....
        public bool bCreateNewAccount
        {
            set
            {
                _bCreateNewAccount = value;
            }
            get
            {
                return _bCreateNewAccount;
            }
        }
    }
}
