using System;
using System.Diagnostics;
using MediaShareComLib;

namespace RenvoLix.Model.MediaShareAdapter
{
    /// <summary>
    /// IHost adapter of the e-mail transfer host ("yousendit"). Its size limit is the account's
    /// (DetermineSizeLimit), it has no length limit and no categories, and a new account is made
    /// through the host's property bag.
    /// </summary>
    class YouSendIt : IHost
    {
        private HostClass _host = null;
        private IMediaShareManager _MediaShareManager = null;

        public YouSendIt(HostClass host)
        {
            _host = host;
        }

        public IMediaShareManager Manager
        {
            set { _MediaShareManager = value; }
        }

        public int GetAccountCount()
        {
            int count = 0;
            try
            {
                _host.GetAccountCount(out count);
            }
            catch (Exception) { }
            return count;
        }

        public IAccount GetAccount(int index)
        {
            AccountClass account = null;
            try
            {
                _host.GetAccount(index, out account);
            }
            catch (Exception) { }
            return new AccountImpl(account);
        }

        public void CreateNewAccount()
        {
            try
            {
                string url = "";
                _host.GetNewAccountUrl(out url);
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends the sign-up form to the host. The returned bag maps the host's error ids to their
        /// messages, and is empty when the account was made. Errors from the host reach the caller.
        /// </summary>
        public IProperties CreateNewAccount(YSIAccountInfo account)
        {
            Properties bag = _MediaShareManager.CreatePropertyBag();
            foreach (System.Reflection.FieldInfo field in typeof(YSIAccountInfo).GetFields())
            {
                object value = field.GetValue(account);
                bag.Write(field.Name, ref value);
            }

            return new Properties(_host.CreateAccount(bag.Self()));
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

        public bool PreAuthenticate(out string preAuthenticate, out string authUrl)
        {
            throw new NotSupportedException("YouSendIt not need pre-authenticate");
        }

        // preAuth[0] is the user name and preAuth[1] the password.
        public IAccount Authenticate(object[] preAuth)
        {
            if (2 > preAuth.Length)
            {
                throw new ArgumentException("Need user name & password");
            }

            AccountClass account = null;
            _host.GoFishAuthenticate(preAuth[0] as string, preAuth[1] as string, "", out account);
            if (null == account)
            {
                throw new InvalidOperationException("Username/Password couldn't be authenticated ");
            }

            return new AccountImpl(account);
        }

        public eHostIdentity GetIdentity()
        {
            return eHostIdentity.YOUSENDIT;
        }

        public Category[] GetCategories()
        {
            throw new NotSupportedException("YouSendIt has no categories");
        }

        public int SizeLimit
        {
            get { return -1; }
        }

        public int LengthLimit
        {
            get { return -1; }
        }
    }
}
