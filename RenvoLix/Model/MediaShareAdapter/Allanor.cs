/*
 * Wraps a COM HostClass as an IHost, turning its out-parameter calls into return values. The
 * host's categories are fetched once in the constructor and cached. Most methods swallow any
 * exception and return a default: 0, an empty string, or an account wrapper around null.
 * Authenticate instead throws on short input, on a failed call, or when no account comes back.
 * Pre-authentication and creating an account from account info are not supported and throw.
 */
using System;
using System.Diagnostics;
using MediaShareComLib;

namespace RenvoLix.Model.MediaShareAdapter
{
	class AllaNor:IHost
	{
		private HostClass							_host = null;
		
		//The manager who orgnize this host
		private IMediaShareManager					_MediaShareManager = null;
		
		//the host has the following categories
		private Category[]							_categories = null;

		/// <summary>
		/// GetCategories must return an object array whose items are ICategory; any other shape
		/// makes the constructor throw.
		/// </summary>
		public AllaNor(HostClass host)
		{
			_host = host;
			object cs = _host.GetCategories();

			object[] csa = (object[])cs;
			_categories = new Category[csa.Length];

			for (int i = 0 ; i < csa.Length ; i++)
			{
				_categories[i] = new Category((ICategory)(csa[i]));
			}
		}

		public HostClass Self()
		{
			return _host;
		}
		
		
		public IMediaShareManager Manager
		{
			set { _MediaShareManager = value; }
		}

		//////////////////   IHost type interface ///////////////////
		#region IHost Inteface Implemntation
		public int GetAccountCount()
		{
			// When the host call throws, the count stays 0.
			int cnt = 0;
			try
			{
				_host.GetAccountCount(out cnt);
			}
			catch(Exception) { }
			return cnt;
		}
		
		/// <summary>
		/// An exception from the host leaves a null here, so the caller receives an AccountImpl
		/// around null rather than an error.
		/// </summary>
		public IAccount GetAccount(int index)
		{
			AccountClass a = null;
			try
			{
				_host.GetAccount(index, out a);
			}
			catch(Exception) { }
			return new AccountImpl(a);
		}
		
		/// <summary>
		/// Asks the host for a sign-up URL and opens it through the shell; any failure along the
		/// way is silently ignored.
		/// </summary>
		public void CreateNewAccount()
		{
			try
			{
				string url = "";
				_host.GetNewAccountUrl(out url);
				Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
			}
			catch(Exception) { }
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
			catch(Exception) { }
		}
		
		public void RemoveAccount(int index)
		{
			try
			{
				_host.RemoveAccount(index);
			}
			catch(Exception) { }
		}
		
		public string GetDisplayName()
		{
			string str = "";
			try
			{
				_host.GetDisplayName(out str);
			}
			catch(Exception) { }
			return str;
		}
		
		public string GetUniqueID()
		{
			string str = "";
			try
			{
				_host.GetUniqueID(out str);
			}
			catch(Exception) { }
			return str;
		}
		
		//Some username password check needed before actually build an account interface
		public bool PreAuthenticate(out String preAuthenticate, out String authUrl)
		{
			throw new NotSupportedException("AllaNor not need pre-authenticate");
		}

		// the preAuthenticate object[] has two String item
		//  1. username
		//  2. password
		public IAccount Authenticate(object[] preAuth)
		{
			AccountClass a = null;

			// Only the first two items are read, each cast with as, so a non-string item reaches
			// the host as null.
			if (2 > preAuth.Length)
			{
				throw new ArgumentException("Need user name & password");
			}

			try
			{
				_host.GoFishAuthenticate(preAuth[0] as string, preAuth[1] as string, "", out a);
			}
			catch(Exception e)
			{
				throw e;
			}

			// A call that succeeds but returns no account is turned into an
			// InvalidOperationException.
			if (null == a)
			{
				throw new InvalidOperationException("Username/Password couldn't be authenticated ");
			}

			return new AccountImpl(a);
		}
		
		public eHostIdentity GetIdentity()
		{
			return eHostIdentity.ALLANOR;
		}

		public Category[] GetCategories()
		{
			return _categories;
		}

		/// <summary>
		/// Both limits are the constant -1.
		/// </summary>
		public int SizeLimit
		{
			get { return -1; }
		}

		public int LengthLimit
		{
			get { return -1; }
		}
		#endregion

	}
}
