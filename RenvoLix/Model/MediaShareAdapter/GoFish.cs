/*
 * Adapts a MediaShareComLib host object to the IHost interface. The constructor reads the host's
 * categories and its SizeLimit and LengthLimit properties once and caches them, so later calls
 * return those snapshots. Most other members forward to the COM host and swallow any exception,
 * returning a default such as 0 or an empty string instead. Authentication goes straight through
 * Authenticate with a user name and password, while PreAuthenticate and the info-based
 * CreateNewAccount throw NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.Model.MediaShareAdapter
{
    internal class GoFish : IHost
    {
        private MediaShareComLib.HostClass _host = null;

        private RenvoLix.Model.MediaShareAdapter.Category[] _categories = null;
        private int _SizeLimit = -1;
        private int _LengthLimit = -1;
        private IMediaShareManager _MediaShareManager = null;

        public GoFish(MediaShareComLib.HostClass host)
        {
            _host = host;

            object tmp = _host.GetCategories();
            // The host returns the categories as an untyped object; each element is wrapped in a
            // Category, and a result that is not an object array throws InvalidCastException.
            object[] list = (object[])tmp;

            _categories = new Category[list.Length];

            for (int i = 0; i < list.Length; i++)
            {
                _categories[i] = new Category((MediaShareComLib.ICategory)list[i]);
            }

            MediaShareComLib.IProperties t1 = _host.GetHostProperties();

            // Property values come back as strings: Convert.ToInt32 turns null into 0 and throws
            // FormatException on non-numeric text, which propagates out of the constructor.
            _SizeLimit = Convert.ToInt32((string)t1.Read("SizeLimit"));
            _LengthLimit = Convert.ToInt32((string)t1.Read("LengthLimit"));
        }

        #region IHost Members

        public MediaShareComLib.HostClass Self()
        {
            return _host;
        }

        public IMediaShareManager Manager
        {
            set { _MediaShareManager = value; }
        }

        /// <summary>
        /// On any failure the count stays 0, so callers see no accounts rather than an error.
        /// </summary>
        public int GetAccountCount()
        {
            int count = 0;

            try
            {
                _host.GetAccountCount(out count);
            }
            catch (Exception)
            {

            }
            return count;
        }

        public IAccount GetAccount(int index)
        {

            MediaShareComLib.AccountClass account = null;
            // If the host call fails, account stays null and the returned AccountImpl wraps null.
            try
            {
                _host.GetAccount(index, out account);
            }
            catch (Exception)
            {

            }
            return new AccountImpl(account);
        }

        /// <summary>
        /// Opens the page where the user can create a new account.
        /// </summary>
        public void CreateNewAccount()
        {
            try
            {
                string url = "";
                _host.GetNewAccountUrl(out url);

                // UseShellExecute lets the operating system open the URL in the default browser.
                // Any failure, including an empty URL, is swallowed.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
                
            }
            catch (Exception) { }
        }


        public IProperties CreateNewAccount(YSIAccountInfo account)
        {
            throw new NotSupportedException();
        }

        public void AddAccount(IAccount account)
        {
            try
            {
                _host.AddAccount(account.Self());
            }
            catch (Exception) { }
        }

        public void RemoveAccount(int index)
        {
            try
            {
                _host.RemoveAccount(index);
            }
            catch (Exception) { }
        }

        public string GetDisplayName()
        {
            string name = "";
            try
            {
                _host.GetDisplayName(out name);
            }
            catch (Exception) { }
            return name;
        }

        public string GetUniqueID()
        {
            string ID = "";
            try
            {
                _host.GetUniqueID(out ID);
            }
            catch (Exception) { }
            return ID;
        }


        public bool PreAuthenticate(out string preAuthenticate, out string authUrl)
        {
            throw new NotSupportedException("GoFish not need pre-authenticate");
        }

        /// <summary>
        /// preAuth[0] is the user name and preAuth[1] the password. A null array throws
        /// NullReferenceException, fewer than two entries throw ArgumentException, and entries that
        /// are not strings reach the host as null.
        /// </summary>
        public IAccount Authenticate(object[] preAuth)
        {
            MediaShareComLib.AccountClass account = null;
            if (preAuth.Length < 2)
            {
                throw new ArgumentException("Need user name & password");
            }

            try
            {
                _host.GoFishAuthenticate(preAuth[0] as string, preAuth[1] as string, "", out account);
            }
            catch (Exception e)
            {
                throw e;
            }

            // When the host returns no account without throwing, the call is reported as failed
            // credentials.
            if (account == null)
            {
                throw new InvalidOperationException("Username/Password couldn't be authenticated ");
            }
            return new AccountImpl(account);
        }


        public eHostIdentity GetIdentity()
        {
            return eHostIdentity.GOFISH;
        }

        /// <summary>
        /// Returns the cached array itself, so any change a caller makes to its elements is seen by
        /// later callers.
        /// </summary>
        public Category[] GetCategories()
        {
            return _categories;
        }

        public int SizeLimit
        {
            get { return _SizeLimit; }
        }

        public int LengthLimit
        {
            get { return _LengthLimit; }
        }

        #endregion
    }

}
