/*
 * Drives UploaderImpl with fakes and reflection. NewUploader builds an instance without running
 * its constructor, fills the private collections and a fake share manager, then runs
 * InitializePlugins so the plugins mirror the given hosts. Each test adds destinations, pushes
 * them onto the publish queue and finalizes or aborts jobs, then checks share status, ordering,
 * account assignment, limits and metadata. FakeManager hands out FakeHost objects holding
 * FakeAccount instances, and its media wrap a FakeMediaObject that is valid only with a non-empty
 * title. Set and Call reach private members by name, so a renamed member there breaks a test at
 * run time, not at compile time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using Xunit;

namespace RenvoLix.Tests
{
    /// <summary>
    /// The upload bookkeeping of UploaderImpl over hosts and accounts the test gives. The public
    /// steps that show a dialog or read a WPF resource (ResolveUpload, FireUpload, VerifySize,
    /// VerifyDuration) can't run here; the private steps they take are called by name.
    /// </summary>
    public class UploadTests
    {
        /// <summary>
        /// Only Duration carries data, a Time built from the given seconds with 25 as its second
        /// argument; every other member returns null or drops subscribers, so a size check can rely
        /// on the length alone.
        /// </summary>
        class FakeMovie : IMovie
        {
            private double _seconds;
            public FakeMovie(double seconds) { _seconds = seconds; }
            public IMovieProperty MovieProperty { get { return null; } }
            public Time Duration { get { return new Time(_seconds, 25); } }
            public IClip GetClip(int index) { return null; }
            public IPlayer CreatePlayer() { return null; }
            public event NotifyMovieModifiedHandler NotifyModified { add { } remove { } }
        }

        /// <summary>
        /// Public fields let a test set limits per account; FileSize and Duration stay -1 unless a
        /// test sets them, and MaxFileSize and MaxDuration report them unchanged.
        /// </summary>
        class FakeAccount : IAccount
        {
            public string Name;
            public long FileSize = -1;
            public int Duration = -1;
            public FakeAccount(string name) { Name = name; }
            public MediaShareComLib.AccountClass Self() { return null; }
            public string GetUserName() { return Name; }
            public void GetUserInfo() { }
            public string GetTDUserInfo() { return Name; }
            /// <summary>
            /// The play URL holds the account name and the job cookie, so a finalized statistic
            /// shows which account an upload used: account a with cookie c1 gives a URL ending in
            /// /a/c1.
            /// </summary>
            public void GetMediaLinks(string cookie, out string playUrl, out string thumbnailUrl, out string[] embed)
            {
                playUrl = "http://localhost/" + Name + "/" + cookie;
                thumbnailUrl = "";
                embed = null;
            }
            public string AccountTypeLabel { get { return "Pro"; } }
            public long MaxFileSize { get { return FileSize; } }
            public int MaxRecipients { get { return 5; } }
            public int MaxDuration { get { return Duration; } }
        }

        /// <summary>
        /// Accounts is a live list, so AddAccount changes what GetAccountCount and GetAccount
        /// report even after the uploader is built; the tests rely on this to change the share
        /// status and account choice.
        /// </summary>
        class FakeHost : IHost
        {
            public eHostIdentity Identity;
            public List<IAccount> Accounts = new List<IAccount>();
            public int Size = -1, Length = -1;
            public FakeHost(eHostIdentity identity, params IAccount[] accounts) { Identity = identity; Accounts.AddRange(accounts); }
            public IMediaShareManager Manager { set { } }
            public int GetAccountCount() { return Accounts.Count; }
            public IAccount GetAccount(int index) { return Accounts[index]; }
            public void CreateNewAccount() { }
            public IProperties CreateNewAccount(YSIAccountInfo account) { return null; }
            public void AddAccount(IAccount account) { Accounts.Add(account); }
            public void RemoveAccount(int index) { Accounts.RemoveAt(index); }
            /// <summary>
            /// Throwing here makes any path that reaches interactive sign-in fail the test rather
            /// than go on with a made-up login.
            /// </summary>
            public bool PreAuthenticate(out string preAuthenticate, out string authUrl) { throw new NotSupportedException(); }
            public IAccount Authenticate(object[] preAuth) { throw new NotSupportedException(); }
            public eHostIdentity GetIdentity() { return Identity; }
            public Category[] GetCategories() { return new Category[0]; }
            public int SizeLimit { get { return Size; } }
            public int LengthLimit { get { return Length; } }
        }

        /// <summary>
        /// A media object of the share engine holding a title, valid when the title isn't empty.
        /// </summary>
        class FakeMediaObject : MediaShareComLib.MediaClass
        {
            private string _title = "", _path = "";
            public void GetFilePath(out string s) { s = _path; }
            public void SetFilePath(string s) { _path = s; }
            public void GetTitle(out string s) { s = _title; }
            public void SetTitle(string s) { _title = s; }
            public void GetDescription(out string s) { s = ""; }
            public void SetDescription(string s) { }
            public void GetCategory(out object o) { o = new int[0]; }
            public void SetCategory(ref object o) { }
            public void GetTags(out string s) { s = ""; }
            public void SetTags(string s) { }
            public void IsPrivate(out int i) { i = 0; }
            public void SetPrivate(int i) { }
            /// <summary>
            /// Reads back only the Title element that ToXml writes, so a title survives a round
            /// trip through EncodeMedia and VerifyCurrentMetadata; XML without a Title element
            /// makes the indexer return null and this throws.
            /// </summary>
            public void FromXml(string xml)
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(xml);
                _title = doc.DocumentElement["Title"].InnerText;
            }
            public void ToXml(out string xml) { xml = "<Media><Title>" + _title + "</Title></Media>"; }
            public void IsValidYouTubeMedia(out int valid, out string error) { Check(out valid, out error); }
            public void IsValidGoFishMedia(out int valid, out string error) { Check(out valid, out error); }
            public void IsValidSilverlightMedia(out int valid, out string error) { Check(out valid, out error); }
            public void IsValidAllaNorMedia(out int valid, out string error) { Check(out valid, out error); }
            public void CheckYouTubeFileLimitation(out int valid, out string error, int duration) { Check(out valid, out error); }
            public void CheckGoFishFileLimitation(out int valid, out string error) { Check(out valid, out error); }
            public void CheckSilverlightFileLimitation(out int valid, out string error) { Check(out valid, out error); }
            /// <summary>
            /// Every host validity and limitation check above comes here, so validity depends only
            /// on the title: empty gives 0 with the error "no title", anything else gives 1 with an
            /// empty error. The YouTube duration argument is ignored.
            /// </summary>
            private void Check(out int valid, out string error)
            {
                valid = _title.Length > 0 ? 1 : 0;
                error = valid == 1 ? "" : "no title";
            }
        }

        class FakeManager : IMediaShareManager
        {
            private IHost[] _hosts;
            public FakeManager(IHost[] hosts) { _hosts = hosts; }
            public void Initialize(string docPath) { }
            public Properties CreatePropertyBag() { return null; }
            public int GetHostCount() { return _hosts.Length; }
            /// <summary>
            /// A null slot stands for a host the engine can't hand out; the status test passes one
            /// null host and expects only one plugin, so InitializePlugins has to skip hosts whose
            /// GetHost throws.
            /// </summary>
            public IHost GetHost(int index)
            {
                if (null == _hosts[index])
                    throw new NotSupportedException("not recognised plug-in");
                return _hosts[index];
            }
            /// <summary>
            /// Each call wraps a new FakeMediaObject, so media made for different hosts keep
            /// separate titles; the metadata argument is ignored.
            /// </summary>
            public IMedia CreateMedia(string metadata) { return new MediaImpl(new FakeMediaObject()); }
            public void Publish(IMedia media, IAccount account, string appID) { }
            public void Publish(IMedia media, IAccount account, string appID, string recipients, string subject, string message) { }
            public void RegisterListener(MediaShareComLib.IJobsListener listener, out int cookie) { cookie = 1; }
            public void UnRegisterListener(int cookie) { }
            public void EnableLogging() { }
            public void DisableLogging() { }
            public bool IsLoggingEnable() { return false; }
        }

        /// <summary>
        /// The constructor does this after it has started the COM share engine in the folder named
        /// by a WPF resource; here the engine is one over the given hosts.
        /// </summary>
        static UploaderImpl NewUploader(params IHost[] hosts)
        {
            // GetUninitializedObject runs no constructor and no field initializer, so every field
            // the tested steps touch must be set by hand below; any field left out stays null or
            // zero.
            UploaderImpl uploader = (UploaderImpl)RuntimeHelpers.GetUninitializedObject(typeof(UploaderImpl));
            Set(uploader, "_mediaShareManager", new FakeManager(hosts));
            uploader._Plugins = new List<PluginInfo>();
            uploader._UploadDest = new List<UploadInfo>();
            Set(uploader, "_targetDspName", new System.Collections.Specialized.StringCollection());
            Set(uploader, "_publishQueue", new Queue<UploadInfo>());
            Set(uploader, "_statisticsQueue", new Queue<UploadStatistics>());
            Set(uploader, "_eWireParam", new RoxioeWireParameter());
            // Must run after _mediaShareManager is set, because the plugins are built from the
            // hosts that the manager hands out.
            Call(uploader, "InitializePlugins");
            return uploader;
        }

        static void Set(UploaderImpl uploader, string field, object value)
        {
            // GetField returns null for an unknown name, so a misspelled field shows up here as a
            // NullReferenceException.
            typeof(UploaderImpl).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(uploader, value);
        }

        static object Call(object uploader, string method, params object[] args)
        {
            try
            {
                // Static is included so private static helpers resolve as well; lookup is by name
                // only, so an overloaded method would make GetMethod throw
                // AmbiguousMatchException.
                return typeof(UploaderImpl).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(uploader, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets Assert.Throws see the method's own exception
                // type, such as InvalidOperationException, instead of TargetInvocationException.
                throw e.InnerException;
            }
        }

        static List<UploadStatistics> Statistics(UploaderImpl uploader)
        {
            List<UploadStatistics> statistics;
            uploader.AttachStatistics(out statistics);
            return statistics;
        }

        [Fact]
        public void TheShareStatusFollowsThePluginsAndTheirAccounts()
        {
            FakeAccount a = new FakeAccount("a"), b = new FakeAccount("b");
            // No hosts means no plugins, which is the no-target status.
            Assert.Equal(eMediaShareStatus.STATUS_NOTARGET, NewUploader().MediaShareStatus);

            // A host the share engine can't hand out (GetHost throws) is left out of the plugins.
            UploaderImpl one = NewUploader(new FakeHost(eHostIdentity.YOUTUBE, a), null);
            Assert.Equal(1, one.PluginsCount);
            Assert.Equal(eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED, one.MediaShareStatus);
            // The plugin holds the same FakeHost, so adding b to it moves the status from one
            // resolved account to several without rebuilding the uploader.
            one._Plugins[0].host.AddAccount(b);
            Assert.Equal(eMediaShareStatus.STATUS_ONETARGET_MOREACCOUNT, one.MediaShareStatus);

            FakeHost gofish = new FakeHost(eHostIdentity.GOFISH, b);
            UploaderImpl two = NewUploader(new FakeHost(eHostIdentity.YOUTUBE), gofish);
            // The YouTube host has no account and GoFish has one, which counts as resolved; adding
            // a second GoFish account below makes it MOREACCOUNT.
            Assert.Equal(eMediaShareStatus.STATUS_MORETARGET_ACCOUNTRESOLVED, two.MediaShareStatus);
            gofish.AddAccount(a);
            Assert.Equal(eMediaShareStatus.STATUS_MORETARGET_MOREACCOUNT, two.MediaShareStatus);
        }

        [Fact]
        public void DestinationsAreAddedUpgradedAndRemovedByHost()
        {
            FakeAccount a = new FakeAccount("a"), e = new FakeAccount("e");
            FakeHost ewire = new FakeHost(eHostIdentity.YOUSENDIT);
            UploaderImpl uploader = NewUploader(new FakeHost(eHostIdentity.YOUTUBE, a), ewire);
            uploader.AddDest(uploader._Plugins[0], a);
            // The YOUSENDIT destination starts with no account, so IncRoxioeWireAccount reports
            // false before the sign-up.
            uploader.AddDest(uploader._Plugins[1], null);
            Assert.False(uploader.IncRoxioeWireAccount());

            // The sign-up wizard's account goes to the destination of its host, and to the host.
            UploadInfo signedUp = new UploadInfo();
            signedUp.plugin = uploader._Plugins[1];
            signedUp.account = e;
            uploader.UpgradeDest(signedUp);
            Assert.True(uploader.IncRoxioeWireAccount());
            Assert.Same(e, uploader.UploadDest[1].account);
            Assert.Same(e, ewire.GetAccount(0));

            uploader.RemoveDest(uploader._Plugins[1]);
            Assert.Single(uploader.UploadDest);
            // Once no YOUSENDIT destination is left, asking about its account throws instead of
            // returning false.
            Assert.Throws<ApplicationException>(() => uploader.IncRoxioeWireAccount());
        }

        [Fact]
        public void UploadsAreQueuedInDestinationOrderAndTheirResultsKept()
        {
            FakeAccount a = new FakeAccount("a"), b = new FakeAccount("b");
            UploaderImpl uploader = NewUploader(new FakeHost(eHostIdentity.YOUTUBE, a), new FakeHost(eHostIdentity.GOFISH, b));
            uploader.AddDest(uploader._Plugins[0], a);
            uploader.AddDest(uploader._Plugins[1], b);

            // ResolveUpload queues the destinations; each completed job then finalizes the head.
            Call(uploader, "PushQueue");
            Assert.Equal(2, uploader.PublishQueueSize);
            // Success 1 and cookie c1 finalize the head, upload 0 on account a.
            uploader.FinalizeStatistics(1, "c1");

            // Destinations queued while a batch runs join it, and a dropped upload leaves its count.
            uploader.RemoveDest(uploader._Plugins[1]);
            Call(uploader, "PushQueue");
            // Worked count: 2 queued, 1 finalized, 1 more pushed gives 3, so PublishQueueSize
            // counts the whole batch rather than the jobs still waiting.
            Assert.Equal(3, uploader.PublishQueueSize);
            uploader.AbortCurrentUpload();
            // The aborted head is upload 1, the GoFish one, and it leaves the batch count.
            Assert.Equal(2, uploader.PublishQueueSize);
            // Success 0 records upload 2 as failed.
            uploader.FinalizeStatistics(0, "");

            List<UploadStatistics> statistics = Statistics(uploader);
            Assert.Equal(2, statistics.Count);
            Assert.True(statistics[0].isSuccess);
            Assert.Equal("http://localhost/a/c1", statistics[0].playURL);
            // Ids keep counting across pushes: 0 and 1 from the first push, 2 from the second; 1
            // was aborted, so only 0 and 2 have statistics.
            Assert.Equal(new[] { 0, 2 }, new[] { statistics[0].info.id, statistics[1].info.id });
            Assert.False(statistics[1].isSuccess);
            // A failed upload gets no play URL.
            Assert.Null(statistics[1].playURL);
            // Nothing is left current once every queued job is finalized or aborted.
            Assert.Equal(0, uploader.CurrentPublishQueueSize);
        }

        [Fact]
        public void AnUploadWithoutAccountTakesOneOfAnEarlierUploadOrOfItsHost()
        {
            FakeAccount first = new FakeAccount("first"), e = new FakeAccount("e");
            FakeHost ewire = new FakeHost(eHostIdentity.YOUSENDIT);
            UploaderImpl uploader = NewUploader(ewire);
            uploader.AddDest(uploader._Plugins[0], e);
            uploader.AddDest(uploader._Plugins[0], null);
            uploader.AddDest(uploader._Plugins[0], null);
            // Three uploads on one host, only the first with an account; finalizing it below makes
            // e the account a later upload can take.
            Call(uploader, "PushQueue");
            uploader.FinalizeStatistics(1, "c1");

            // FireUpload is given the queue head; the account of upload 0 goes to upload 1.
            UploadInfo head = (UploadInfo)Call(uploader, "SmartAssign", uploader.UploadDest[1]);
            Assert.Same(e, head.account);
            uploader.AbortCurrentUpload();

            // Upload 2 finds no earlier upload that had one, so it takes the host's first account.
            UploadInfo next = new UploadInfo();
            next.plugin = uploader._Plugins[0];
            // A new UploadInfo on a host with no accounts has nothing to take, and SmartAssign
            // throws.
            Assert.Throws<InvalidOperationException>(() => Call(uploader, "SmartAssign", next));
            ewire.AddAccount(first);
            Call(uploader, "SmartAssign", next);
            uploader.FinalizeStatistics(1, "c2");
            // The URL ends in /first/c2, so upload 2 was sent with the host's first account.
            Assert.Equal("http://localhost/first/c2", Statistics(uploader)[1].playURL);
        }

        [Fact]
        public void DestinationsAreOrderedByTheirSizeLimitAndAccountLimitsComeFromTheAccount()
        {
            FakeAccount ewireAccount = new FakeAccount("e"), allanorAccount = new FakeAccount("t");
            // 2L << 30 is 2147483648 bytes, the 2 GB in the sort comment.
            ewireAccount.FileSize = 2L << 30;
            allanorAccount.Duration = 900;
            FakeHost youtube = new FakeHost(eHostIdentity.YOUTUBE);
            // Host limits are 100 for size and 600 for length; the size is scaled to 104857600
            // bytes below, so it is in megabytes.
            youtube.Size = 100;
            youtube.Length = 600;
            UploaderImpl uploader = NewUploader(youtube, new FakeHost(eHostIdentity.YOUSENDIT), new FakeHost(eHostIdentity.ALLANOR));
            uploader.AddDest(uploader._Plugins[0], null);
            uploader.AddDest(uploader._Plugins[1], ewireAccount);
            uploader.AddDest(uploader._Plugins[2], allanorAccount);

            // VerifySize sorts first: no limit (-1), then 2 GB, then 100 MB.
            Call(uploader, "Sort");
            // The order is from largest limit to smallest, with -1 counted as larger than any
            // limit, so ALLANOR comes first.
            Assert.Equal(new[] { eHostIdentity.ALLANOR, eHostIdentity.YOUSENDIT, eHostIdentity.YOUTUBE },
                uploader.UploadDest.ConvertAll(d => d.plugin.host.GetIdentity()));

            object[] args = { uploader.UploadDest[2], 0L };
            Call(uploader, "DetermineSizeLimit", args);
            // The YouTube destination has no account, so its limit comes from the host: 100 * 1024
            // * 1024 = 104857600.
            Assert.Equal(104857600L, args[1]);
            args = new object[] { uploader.UploadDest[0], 0 };
            Call(uploader, "DetermineLengthLimit", args);
            // UploadDest[0] is ALLANOR after the sort; its account's MaxDuration of 900 is
            // returned.
            Assert.Equal(900, args[1]);
            args = new object[] { uploader.UploadDest[2], 0 };
            Call(uploader, "DetermineLengthLimit", args);
            // With no account, YouTube's length limit is the host's LengthLimit of 600.
            Assert.Equal(600, args[1]);

            // An e-mail transfer destination has no size limit of its own before its account is known.
            uploader.UploadDest[1].account = null;
            // The arguments go through Call's params array, so the long needs the L suffix for
            // reflection to match the out parameter type.
            Assert.Throws<ApplicationException>(() => Call(uploader, "DetermineSizeLimit", uploader.UploadDest[1], 0L));
        }

        [Fact]
        public void AMovieFitsASizeLimitDownToTheLowestBitrate()
        {
            // VerifySize checks 90% of a 100 MB limit: 94371840 bytes hold 2949 s at 256 kbit/s.
            LimitedCondition limit = new LimitedCondition(100L * 1024 * 1024 * 9 / 10, -1);
            // 600 s is under the 2949 s that fit the limit, so the check passes; 3600 s is over it
            // and fails.
            Assert.True(new UploadMovieCheck(new FakeMovie(600), limit).CheckSize);
            Assert.False(new UploadMovieCheck(new FakeMovie(3600), limit).CheckSize);

            // A host without a size limit (SizeLimit -1 in MB).
            Assert.True(new UploadMovieCheck(new FakeMovie(3600), new LimitedCondition(-1L * 1024 * 1024 * 9 / 10, -1)).CheckSize);
        }

        [Fact]
        public void TheMetadataOfEachHostGoesToItsDestinationOnly()
        {
            UploaderImpl uploader = NewUploader(new FakeHost(eHostIdentity.YOUTUBE), new FakeHost(eHostIdentity.GOFISH));
            // Each host wrapper gets its own media from CreateMedia, so the two titles stay
            // separate.
            IMedia youtube = new YouTubeMedia(uploader.CreateMedia(""));
            IMedia gofish = new GoFishMedia(uploader.CreateMedia(""));
            youtube.SetTitle("Holiday");
            gofish.SetTitle("");
            // Both parts are encoded into one string, like the one the info dialog saves.
            string metadata = uploader.EncodeMedia(new List<IMedia> { youtube, gofish });
            uploader.AddDest(uploader._Plugins[0], null);

            // The info dialog saves this metadata; the share binds the YouTube part.
            string error;
            // Only the YouTube destination exists, so only its part is checked, and "Holiday" is
            // non-empty.
            Assert.True(uploader.VerifyCurrentMetadata(metadata, out error));
            string title;
            uploader.UploadDest[0].plugin.media.GetTitle(out title);
            Assert.Equal("Holiday", title);
            Assert.IsType<YouTubeMedia>(uploader.UploadDest[0].plugin.media);
            // The media was bound to the destination's plugin entry, not to the one in _Plugins,
            // so the destination holds its own copy of the plugin.
            Assert.Null(uploader._Plugins[0].media);

            // The GoFish part has no title, which its host refuses.
            uploader.AddDest(uploader._Plugins[1], null);
            // With a GoFish destination added, its part's empty title fails Check and the call
            // returns false.
            Assert.False(uploader.VerifyCurrentMetadata(metadata, out error));
            Assert.Equal("no title", error);
        }
    }
}
