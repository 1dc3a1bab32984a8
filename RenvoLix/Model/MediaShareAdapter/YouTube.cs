/*
 * Wraps a YouTube host object from the media-share COM library behind IHost. The constructor reads
 * the host's categories and its size and length limits once and caches them for GetCategories,
 * SizeLimit and LengthLimit. Most calls swallow any exception and return an empty default, but
 * PreAuthenticate and Authenticate rethrow. Logging in takes two steps: PreAuthenticate returns a
 * value and an auth URL, and that value is then passed as preAuth[0] to Authenticate.
 */
using System;

using MediaShareComLib;
using System.Diagnostics;
using RenvoLix.Utilities;

namespace RenvoLix.Model.MediaShareAdapter
{
    class YouTube : IHost
    {
        private HostClass _host = null;
        private Category[] _categories = null;
        private int _SizeLimit = -1;
        private int _LengthLimit = -1;
        private IMediaShareManager _MediaShareManager = null;

        public YouTube(HostClass host)
        {
            _host = host;
            // GetCategories returns an object, and the cast to object[] throws if the host returns
            // any other shape. Each element is wrapped in a Category, keeping the host's order.
            object CategoriesIn = _host.GetCategories();
            object[] cat = (object[])CategoriesIn;
            _categories = new Category[cat.Length];
            for (int i = 0; i < cat.Length; ++i)
            {
                _categories[i] = new Category((MediaShareComLib.ICategory)(cat[i]));
            }
            
            MediaShareComLib.IProperties props = _host.GetHostProperties();
            // Convert.ToInt32 turns a null string into 0, while a non-numeric value throws
            // FormatException out of the constructor. The -1 field defaults therefore never
            // survive a successful construction.
            _SizeLimit = Convert.ToInt32((string)( props.Read("SizeLimit")));
            _LengthLimit = Convert.ToInt32((string)(props.Read("LengthLimit")));
        }

        public HostClass Self()
        {
            return _host;
        }

        public IMediaShareManager Manager
        {
            set { _MediaShareManager = value; }
        }

        public int GetAccountCount()
        {
            int accountCount = 0;
            try
            {
                // Any failure leaves accountCount at 0, so callers cannot tell an error from an
                // empty host.
                _host.GetAccountCount(out accountCount);
            }
            catch (System.Exception)
            {
            }
            return accountCount;
        }

        public IAccount GetAccount(int index)
        {
            AccountClass account = null;
            try
            {
                // If the host call throws, account stays null and is still wrapped in a new
                // AccountImpl, so the result is never null.
                _host.GetAccount(index, out account);
            }
            catch (System.Exception)
            {
            }
            return new AccountImpl(account);
        }

        public void CreateNewAccount()
        {
            try
            {
                string url = "";
                // The host supplies the sign-up URL, and shell execution opens it with the
                // system's default handler. Errors, including an empty URL, are ignored.
                _host.GetNewAccountUrl(out url);
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (System.Exception)
            {
            }
        }

        public IProperties CreateNewAccount(YSIAccountInfo account)
        {
            // Account creation from account info always throws NotSupportedException for this
            // host.
            throw new NotSupportedException();
        }

        public void AddAccount(IAccount account)
        {
            try
            {
                _host.AddAccount(account.Self());
            }
            catch (System.Exception)
            {
            }
        }

        public void RemoveAccount(int index)
        {
            try
            {
                _host.RemoveAccount(index);
            }
            catch (System.Exception)
            {
            }
        }

        public string GetDisplayName()
        {
            string name = "";
            try
            {
                // An empty string is returned if the host call fails; GetUniqueID below behaves
                // the same way.
                _host.GetDisplayName(out name);
            }
            catch (System.Exception)
            {
            }
            return name;
        }

        public string GetUniqueID()
        {
            string id = "";
            try
            {
                _host.GetUniqueID(out id);
            }
            catch (System.Exception)
            {
            }
            return id;
        }

        public bool PreAuthenticate(out string preAuthenticate, out string authUrl)
        {
            preAuthenticate = "";
            authUrl = "";
            try
            {
                // The out values are set to empty first so that they are assigned before the call.
                // The method returns true only when the host call completes, and failures reach
                // the caller instead.
                _host.YouTubePreAuthenticate(out preAuthenticate, out authUrl);

                
            }
            catch (System.Exception e )	
            {
                throw e;
            }
            return true;
        }


        public IAccount Authenticate(object[] preAuth)
        {
            AccountClass Passport = null;
            // At least one element is required. preAuth[0] is passed through "as string", so a
            // non-string value reaches the host as null, and the second argument is always empty.
            if (1 > preAuth.Length)
            {
                throw new System.ArgumentException("Need pre-authticate");
            }
            try
            {
                _host.YouTubeAuthenticate(preAuth[0] as string, "", out Passport);

                
                
            }
            catch (System.Exception e)
            {
                throw e;
            }
            // A host call that succeeds but yields no account is still treated as a failed login.
            if (null == Passport)
            {
                throw new System.Exception("Failed to authenticate!");
            }
            return new AccountImpl(Passport);
        }

        public eHostIdentity GetIdentity()
        {
            return eHostIdentity.YOUTUBE;
        }


        public Category[] GetCategories()
        {
            // Returns the cached array itself, so callers share the same Category instances.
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
    }


    /// <summary>
    /// Holds either a COM category or a standalone ID set through the ID setter.
    /// </summary>
    public class Category
    {
        private MediaShareComLib.ICategory _Category;
        private int _id;

        public Category(MediaShareComLib.ICategory category)
        {
            _Category = category;
        }

        public Category()
        {
            _Category = null;
        }
        public string FriendName 
        { 
            get { return _Category.FriendName; } 
        }

        public int ID 
        { 
            get 
            { 
                // While a COM category is wrapped, the getter reads its ID and ignores any value
                // stored by the setter. For example, setting ID = 5 on a wrapped category still
                // returns the COM ID, and on an unwrapped one it returns 5, or 0 if the ID was
                // never set.
                if (null == _Category)
                {
                    return _id;
                }
                else
                    return _Category.ID; 
            }
            set
            {
                _id = value;
            }
        }
    
    }


}
