/*
 * Wraps the media-sharing COM objects behind the IMedia, IHost, IJob and IAccount interfaces,
 * turning COM out-parameters into return values and, in most calls, swallowing exceptions in
 * favour of default results. Each wrapper keeps its COM object and hands it back through Self().
 * The host-specific media subclasses are built from another IMedia's COM object, so both wrappers
 * act on one underlying media object, and they add the validity and limit checks that the base
 * class throws on. The host wrapper reads its limits once at construction and hands out
 * AccountImpl wrappers from account lookup and authentication. An account's limit properties hold
 * nothing useful until GetUserInfo or GetTDUserInfo has run.
 */
using System;
using System.Windows;

namespace RenvoLix.Model.MediaShareAdapter
{
    /// <summary>
    /// Wraps a media COM object and swallows COM failures. Setters then do nothing, and getters
    /// return false with the out value left at "" (null for categories). ToXml returns "".
    /// </summary>
    public class MediaImpl : IMedia
    {
        /// <summary>
        /// With a null COM object every wrapped call throws NullReferenceException inside its try,
        /// so setters silently do nothing and getters return false.
        /// </summary>
        private MediaShareComLib.MediaClass _media = null;
        public MediaImpl(MediaShareComLib.MediaClass media)
        {
            _media = media;
        }

        /// <summary>
        /// The host-specific subclasses and their constructors reach the shared COM object through
        /// this, not through the field.
        /// </summary>
        public MediaShareComLib.MediaClass Self()
        {
            return _media;
        }

        public void SetFilePath(string path)
        {
            try
            {
                _media.SetFilePath(path);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// A successful call returns true even if the COM object hands back a null path, since the
        /// result is not checked.
        /// </summary>
        public bool GetFilePath(out string path)
        {
            path = "";
            try
            {
                _media.GetFilePath(out path);
            }
            catch (Exception) { return false; }

            return true;
        }

        public void SetTitle(string title)
        {
            try
            {
                _media.SetTitle(title);
            }
            catch (Exception) { }
        }

        public bool GetTitle(out string title)
        {
            title = "";
            try
            {
                _media.GetTitle(out title);
            }
            catch (Exception) { return false; }

            return true;
        }

        public void SetDescription(string description)
        {
            try
            {
                _media.SetDescription(description);
            }
            catch (Exception) { }
        }

        public bool GetDescription(out string description)
        {
            description = "";
            try
            {
                _media.GetDescription(out description);
            }
            catch (Exception) { return false; }

            return true;
        }

        public void SetCategory(int[] category)
        {
            try
            {
                // The array is boxed into an object so it marshals as a VARIANT passed by
                // reference.
                object varCategory = category;
                _media.SetCategory(ref varCategory);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// If the VARIANT holds some other array type, the cast throws InvalidCastException, which
        /// is caught and gives null and false. A null VARIANT casts to null and still returns true.
        /// </summary>
        public bool GetCategory(out int[] category)
        {
            try
            {
                object varCategory;
                _media.GetCategory(out varCategory);

                category = (int[])varCategory;
            }
            catch (Exception)
            {
                category = null;
                return false;
            }

            return true;
        }

        public void SetTags(string tags)
        {
            try
            {
                _media.SetTags(tags);
            }
            catch (Exception) { }
        }

        public bool GetTags(out string tags)
        {
            tags = "";
            try
            {
                _media.GetTags(out tags);
            }
            catch (Exception) { return false; }

            return true;
        }

        public void SetPrivate(bool isPrivate)
        {
            try
            {
                // The bool becomes the COM integer flag, with true as 1 and false as 0.
                _media.SetPrivate(isPrivate ? 1 : 0);
            }
            catch (Exception) { }
        }

        public bool IsPrivate(out bool isPrivate)
        {
            isPrivate = false;
            try
            {
                int result = 0;
                _media.IsPrivate(out result);

                // The COM flag is an int, and only exactly 1 counts as private.
                isPrivate = (1 == result);
            }
            catch (Exception) { return false; }

            return true;
        }

        /// <summary>
        /// Failures are silent, so a caller can't tell whether any of the fields changed.
        /// </summary>
        public void FromXml(string xml)
        {
            try
            {
                _media.FromXml(xml);
            }
            catch (Exception) { }
        }

        public string ToXml()
        {
            string strResult = "";
            try
            {
                // On failure the result stays "", which a caller can't tell apart from an empty
                // document.
                _media.ToXml(out strResult);
            }
            catch (Exception) { }

            return strResult;
        }

        /// <summary>
        /// Host-specific checks live in the subclasses; the base always throws.
        /// </summary>
        public virtual bool IsValidMedia(out string error)
        {
            throw new NotImplementedException("Not an instance media implementation");
        }

        /// <summary>
        /// YouTubeMedia and GoFishMedia don't override this, so calling it on them throws
        /// NotImplementedException.
        /// </summary>
        public virtual bool CheckFileLimitation(out string error, int duration)
        {
            throw new NotImplementedException("Not an instance media implementation");
        }
    }

    /// <summary>
    /// Built on the COM object returned by media.Self(), not on a new one.
    /// </summary>
    class AllaNorMedia : MediaImpl
    {
        /// <summary>
        /// A null media argument throws NullReferenceException here. Fields set through either
        /// wrapper are visible through the other, since both hold the same COM object.
        /// </summary>
        public AllaNorMedia(IMedia media)
            : base(media.Self())
        {
        }

        public override bool IsValidMedia(out string error)
        {
            int nResult = 0;
            error = "";
            try
            {
                this.Self().IsValidAllaNorMedia(out nResult, out error);
            }
            catch (Exception) { return false; }

            // A result of 1 from the COM call means valid. A thrown exception also yields false,
            // with error left as "".
            return (1 == nResult);
        }

        public override bool CheckFileLimitation(out string error, int duration)
        {
            int nResult = 0;
            error = "";
            try
            {
                // The duration is forwarded to the COM limit check, and the result is true only
                // when it reports 1.
                Self().CheckYouTubeFileLimitation(out nResult, out error, duration);
            }
            catch (Exception) { return false; }

            return (1 == nResult);
        }
    }

    class SilverlightMedia : MediaImpl
    {
        public SilverlightMedia(IMedia media)
            : base(media.Self())
        {
        }

        public override bool IsValidMedia(out string error)
        {
            int nResult = 0;
            error = "";
            try
            {
                // Only COMException is caught here, so any other exception, such as a
                // NullReferenceException from a null COM object, reaches the caller.
                this.Self().IsValidSilverlightMedia(out nResult, out error);
            }
            catch (System.Runtime.InteropServices.COMException) { return false; }

            return (1 == nResult);
        }

        public override bool CheckFileLimitation(out string error, int duration)
        {
            int nResult = 0;
            error = "";
            try
            {
                // The duration argument is not passed on, since this COM check takes only the
                // result and the error text.
                Self().CheckSilverlightFileLimitation(out nResult, out error);
            }
            catch (System.Runtime.InteropServices.COMException) { return false; }

            return (1 == nResult);
        }
    }

    class YouTubeMedia : MediaImpl
    {
        public YouTubeMedia(IMedia media)
            : base(media.Self())
        {
        }

        public override bool IsValidMedia(out string error)
        {
            int nResult = 0;
            error = "";
            try
            {
                this.Self().IsValidYouTubeMedia(out nResult, out error);
            }
            catch (Exception) { return false; }

            return (1 == nResult);
        }
    }

    class GoFishMedia : MediaImpl
    {
        public GoFishMedia(IMedia media)
            : base(media.Self())
        {
        }

        public override bool IsValidMedia(out string error)
        {
            int nResult = 0;
            error = "";
            try
            {
                this.Self().IsValidGoFishMedia(out nResult, out error);
            }
            catch (Exception) { return false; }

            return (1 == nResult);
        }
    }

    /// <summary>
    /// Host wrapper whose size and length limits are read once at construction and cached.
    /// </summary>
    class Microsoft : IHost
    {
        private MediaShareComLib.HostClass _host = null;
        /// <summary>
        /// The constructor either assigns both limits or throws, so a built host reports -1 only if
        /// the property itself is -1.
        /// </summary>
        private int _SizeLimit = -1;
        private int _LengthLimit = -1;
        private IMediaShareManager _MediaShareManager = null;
        public Microsoft(MediaShareComLib.HostClass host)
        {
            _host = host;
            // Reading the properties is not wrapped in a try, so a COM failure here fails the
            // constructor.
            MediaShareComLib.IProperties prop = _host.GetHostProperties();
            // Convert.ToInt32 turns a null property into 0. It throws on a non-numeric value,
            // which fails the constructor.
            _SizeLimit = Convert.ToInt32(prop.Read("SizeLimit"));
            _LengthLimit = Convert.ToInt32(prop.Read("LengthLimit"));
        }

        public MediaShareComLib.HostClass Self()
        {
            return _host;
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
                // A failed call leaves count at 0, the same as a host with no accounts.
                _host.GetAccountCount(out count);
            }
            catch (Exception) { }

            return count;
        }

        public IAccount GetAccount(int index)
        {
            MediaShareComLib.AccountClass account = null;
            try
            {
                // The index goes to COM unchecked, and an out-of-range index that makes the call
                // fail yields a wrapper around null.
                _host.GetAccount(index, out account);
            }
            catch (Exception) { }

            // On failure the returned wrapper holds a null account instead of throwing.
            return new AccountImpl(account);
        }

        public void CreateNewAccount()
        {
            // Opens the page named by the "SilverlightURL" application resource through the shell.
            string url      =   System.Windows.Application.Current.Resources["SilverlightURL"] as string;
            // Nothing here is caught, so an error from the shell start reaches the caller.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });

        }
           
        public IProperties CreateNewAccount(YSIAccountInfo account)
        {
            // Creating an account from account info is not offered by this host; the overload
            // always throws.
            throw new NotSupportedException();
        }

        public void AddAccount(IAccount account)
        {
            try
            {
                // A null account throws NullReferenceException inside the try, so it is ignored
                // like a COM failure.
                _host.AddAccount(account.Self());
            }
            catch (Exception) { }

        }

        public void RemoveAccount(int index)
        {
            try
            {
                // A failed removal is silent, so callers can't confirm it from the return.
                _host.RemoveAccount(index);
            }
            catch (Exception) { }
        }

        public string GetDisplayName()
        {
            string strResult = "";
            try
            {
                // The display name is "" when the call fails.
                _host.GetDisplayName(out strResult);
            }
            catch (Exception) { }

            return strResult;
        }

        public string GetUniqueID()
        {
            string strResult = "";
            try
            {
                // The unique ID is "" when the call fails.
                _host.GetUniqueID(out strResult);
            }
            catch (Exception) { }

            return strResult;
        }

        public bool PreAuthenticate(out string preAuthenticate, out string authUrl)
        {
            // This host has no pre-authentication step; the method always throws.
            throw new NotImplementedException("Not support!");
        }

        public IAccount Authenticate(object[] preAuth)
        {
            // preAuth[0] is the user name and preAuth[1] the password. Entries that aren't strings
            // become null through 'as'.
            if (2 > preAuth.Length)
            {
                // A null array throws NullReferenceException before this check. A one-element
                // array such as {"name"} has Length 1 and lands here.
                throw new ArgumentException("Need user name & password");
            }

            MediaShareComLib.AccountClass account = null;
            // Unlike the other methods, errors from this COM call are not caught and reach the
            // caller.
            this.Self().GoFishAuthenticate(preAuth[0] as string, preAuth[1] as string, "", out account);
            // Authentication that fails without an exception comes back as a null account and is
            // turned into an exception here.
            if (null == account)
            {
                throw new InvalidOperationException("Couldn't be authenticated ");
            }

            return new AccountImpl(account);
        }

        public eHostIdentity GetIdentity()
        {
            // Always the same identity value, whatever the underlying host object reports.
            return eHostIdentity.MICROSOFT;
        }

        public Category[] GetCategories()
        {
            // Category lookup always throws for this host.
            throw new NotImplementedException("Not support!");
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
    /// Job wrapper that swallows COM failures, so Cancel and Run fail silently and GetProgress
    /// reports 0.
    /// </summary>
    class JobImpl : IJob
    {
        /// <summary>
        /// A null job makes every call a silent no-op, with GetOwner giving "" and GetProgress
        /// giving 0.
        /// </summary>
        MediaShareComLib.JobClass _job;

        public JobImpl(MediaShareComLib.JobClass job)
        {
            _job = job;
        }

        public MediaShareComLib.JobClass Self()
        {
            return _job;
        }

        public void Cancel()
        {
            try
            {
                _job.Cancel();
            }
            catch (Exception) { }
        }

        public string GetOwner()
        {
            string strResult = "";
            try
            {
                _job.GetOwner(out strResult);
            }
            catch (Exception) { }

            return strResult;
        }

        public int GetProgress()
        {
            int nProgress = 0;
            try
            {
                // A progress of 0 can mean either a job that hasn't started or a failed read.
                _job.GetProgress(out nProgress);
            }
            catch (Exception) { }

            return nProgress;
        }

        public void Run()
        {
            try
            {
                _job.Run();
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Account wrapper. The user name and the media links swallow COM failures; the two info reads
    /// pass them on, since the upload checks report a failed read. The label and the limits are
    /// those of the last info read: GetUserInfo for an e-mail transfer account, GetTDUserInfo for an
    /// ALLANOR one.
    /// </summary>
    class AccountImpl : IAccount
    {
        /// <summary>
        /// A null account makes GetUserName and GetMediaLinks return their defaults, while the two
        /// info reads throw NullReferenceException.
        /// </summary>
        MediaShareComLib.AccountClass _account;
        private string _AccountTypeLabel;
        /// <summary>
        /// Stored as long but filled from an int out-parameter in both info reads.
        /// </summary>
        private long _MaxFileSize;
        private int _MaxRecipients;
        private int _MaxDuration;

        public AccountImpl(MediaShareComLib.AccountClass account)
        {
            _account = account;
        }

        public MediaShareComLib.AccountClass Self()
        {
            return _account;
        }

        public string GetUserName()
        {
            string strResult = "";
            try
            {
                _account.GetUserName(out strResult);
            }
            catch (Exception) { }

            return strResult;
        }

        public void GetUserInfo()
        {
            string accountType;
            int maxFileSize, batchCapacity, topUser;
            // accountType, batchCapacity and topUser are read and then dropped. _MaxDuration is
            // left untouched by this read.
            _account.GetYsiInfo(out accountType, out _AccountTypeLabel, out maxFileSize, out batchCapacity, out _MaxRecipients, out topUser);
            _MaxFileSize = maxFileSize;
        }

        public string GetTDUserInfo()
        {
            int maxFileSize;
            // Only the file size and duration are updated. The label and recipient count keep
            // whatever an earlier GetUserInfo set.
            _account.GetAllanorInfo(out maxFileSize, out _MaxDuration);
            _MaxFileSize = maxFileSize;

            // GetUserName swallows errors, so this can return "" even though the info read just
            // succeeded.
            return GetUserName();
        }

        public void GetMediaLinks(string mediaCookie, out string playUrl, out string thumbnailUrl, out string[] embedInstructions)
        {
            // Outputs are reset first, so a failure leaves "", "" and null.
            playUrl = "";
            thumbnailUrl = "";
            embedInstructions = null;
            try
            {
                // The instructions arrive as an array of strings in a VARIANT.
                object varInstructions;
                _account.GetMediaLinks(mediaCookie, out playUrl, out thumbnailUrl, out varInstructions);
                // A string[] also passes this 'as' through array covariance. Any other type, or
                // null, leaves embedInstructions null.
                object[] list = varInstructions as object[];
                if (null != list)
                {
                    // The output has the same length as the list, and entries that aren't strings
                    // become null.
                    embedInstructions = Array.ConvertAll(list, item => item as string);
                }
            }
            catch (Exception) { }
        }

        public string AccountTypeLabel
        {
            // Null until GetUserInfo has run.
            get { return _AccountTypeLabel; }
        }

        public long MaxFileSize
        {
            // 0 until one of the info reads has run, and afterwards the value from whichever ran
            // last.
            get { return _MaxFileSize; }
        }

        public int MaxRecipients
        {
            // 0 until GetUserInfo has run.
            get { return _MaxRecipients; }
        }

        public int MaxDuration
        {
            // 0 until GetTDUserInfo has run.
            get { return _MaxDuration; }
        }
    }
}
