/*
 * Drives uploading of one exported movie to the media-sharing hosts the manager reports, keeping
 * the chosen destinations in _UploadDest. Destinations are added, bound to typed media decoded
 * from metadata XML (VerifyCurrentMetadata), given the exported file path (ExportedFile and
 * SetMediaPath), and checked against duration and size limits (VerifyDuration, VerifySize), which
 * drop those that fail. InitializeUpload has to run before those checks, since they read the
 * stored movie and route handler. ResolveUpload then copies the destinations into _publishQueue,
 * and ResolveNext publishes the head entry through the manager, getting an account from a signup
 * wizard or from SmartAssign. The head stays queued until FinalizeStatistics or AbortCurrentUpload
 * pops it, and results collect in _statisticsQueue for AttachStatistics.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Animation;
using System.Xml;
using MediaShareComLib;
using RenvoLix.View_Controller;
using RenvoLix.CommonControls;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;

namespace RenvoLix.Model.MediaShareAdapter
{
    public class UploaderImpl : IUploader
    {
        /// <summary>
        /// Element and attribute names shared by EncodeMedia, DecodeMedia and ParseIdentity, so the
        /// XML written by one is read back by the other.
        /// </summary>
        private const String metadataTag = "Metadata";
        private const string identityTag = "Identity";
        private const String idAttrTag = "id";

        public eMediaShareStatus _MediaShareStatus = eMediaShareStatus.STATUS_NONE;
        /// <summary>
        /// Set to VALIDATION_PROCESSING by InitializeUpload and back to VALIDATION_NONE by
        /// TerminateValidation.
        /// </summary>
        public eValidationState _VerificationState = eValidationState.VALIDATION_NONE;
        public List<PluginInfo> _Plugins = null;
        public List<UploadInfo> _UploadDest = null;
        /// <summary>
        /// Filled by RegisterListener and passed back to UnRegisterListener, so only one listener
        /// registration is tracked at a time.
        /// </summary>
        protected int _cookie = 0;

        public UploaderImpl()
        {
            // The manager must exist before InitMediaShareManager and InitializePlugins run, as
            // both throw when it is null.
            _mediaShareManager = new MediaShareManagerImpl();
            InitMediaShareManager();
            _Plugins = new List<PluginInfo>();
            _UploadDest = new List<UploadInfo>();
            _targetDspName = new System.Collections.Specialized.StringCollection();
            _publishQueue = new Queue<UploadInfo>();
            _statisticsQueue = new Queue<UploadStatistics>();
            _eWireParam = new RoxioeWireParameter();
            
            InitializePlugins();
        }

        /// <summary>
        /// Builds one valid PluginInfo per host index the manager reports. A host whose lookup or
        /// manager assignment throws is logged and skipped, so _Plugins can hold fewer entries than
        /// GetHostCount. Returns true whenever it does not throw.
        /// </summary>
        private bool InitializePlugins()
        {
            if (_mediaShareManager == null)
            {
                throw new NullReferenceException();
            }

            int numHosts = _mediaShareManager.GetHostCount();
            for (int i = 0; i < numHosts; ++i)
            {
                IHost host;
                PluginInfo plugin = new PluginInfo();
                try
                {
                    host = _mediaShareManager.GetHost(i);
                    host.Manager = _mediaShareManager;
                }
                catch (Exception ex)
                {
                    Logger.Instance.AddLog(ex.Message);                    
                    continue;
                }
                plugin.host = host;
                plugin.isValid = true;

                _Plugins.Add(plugin);
            }

            return true;
        }                

        public int PluginsCount
        {
            get
            {
                return _Plugins.Count;
            }
        }

        /// <summary>
        /// True only when every plugin has at least two accounts. Example: account counts 3 and 1
        /// give false at the second plugin. An empty _Plugins gives true.
        /// </summary>
        private bool MultipleAccountsForEachPlugin
        {
            get
            {
                int count;
                foreach (PluginInfo pt in _Plugins)
                {
                    count = pt.host.GetAccountCount();
                    if (1 >= count)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// True as soon as any plugin has two or more accounts; an empty _Plugins gives false.
        /// </summary>
        private bool MultipleAccountsForEitherPlugin
        {
            get
            {
                int count;
                foreach (PluginInfo pt in _Plugins)
                {
                    count = pt.host.GetAccountCount();
                    if (1 < count)
                        return true;
                }

                return false;
            }
        }
        public List<UploadInfo> UploadDest
        {
            get
            {
                return _UploadDest;
            }
        }

        /// <summary>
        /// A null account leaves the destination without one, to be filled later by the signup
        /// wizard path or SmartAssign. No check is made for an existing entry, so the same plugin
        /// can be added twice.
        /// </summary>
        public void AddDest(PluginInfo plugin, IAccount account)
        {
            UploadInfo di = new UploadInfo();
            di.plugin = plugin;
            if (null != account)
            {
                di.account = account;
            }

            _UploadDest.Add(di);     
        }

        /// <summary>
        /// Matches by host reference and removes only the first matching entry; no match leaves the
        /// list unchanged.
        /// </summary>
        public void RemoveDest(PluginInfo plugin)
        {
            for (int i = 0; i < _UploadDest.Count; ++i)
            {
                UploadInfo ut = _UploadDest[i];
                if (ut.plugin.host == plugin.host)
                {
                    _UploadDest.RemoveAt(i);
                    return;
                }
            }
        }

        public void RemoveAllDest()
        {
            _UploadDest.Clear();
        }

        /// <summary>
        /// Matches by host identity rather than reference, updates only the first match and
        /// registers the account with its host; without a match nothing changes.
        /// </summary>
        public void UpgradeDest(UploadInfo info)
        {
            for (int i = 0; i < _UploadDest.Count; ++i)
            {
                UploadInfo ut = _UploadDest[i];
                if (ut.plugin.host.GetIdentity().Equals(info.plugin.host.GetIdentity()))
                {
                   ut.account = info.account;
                   ut.plugin.host.AddAccount(info.account);     // Make the host aware of the account!
                   _UploadDest[i] = ut;
                   return;
                }
            }
        }

        /// <summary>
        /// Looks only at the first YOUSENDIT destination and reports whether it has an account; an
        /// ApplicationException is thrown when no destination is YOUSENDIT.
        /// </summary>
        public bool IncRoxioeWireAccount()
        {
            for (int i = 0; i < _UploadDest.Count; ++i)
            {
                UploadInfo ut = _UploadDest[i];
                if (ut.plugin.host.GetIdentity() == eHostIdentity.YOUSENDIT)
                {
                    if (null == ut.account)
                        return false;

                    return true;
                }
            }

            throw new ApplicationException();
        }

        /// <summary>
        /// Always creates the media with an empty string and then loads metadata through FromXml.
        /// Any exception is swallowed: the result is null when creation threw, or a media without
        /// the metadata when FromXml threw.
        /// </summary>
        public IMedia CreateMedia(String metadata)
        {
            if (_mediaShareManager == null)
            {
                throw new NullReferenceException("mediashare manager is not initialized");
            }

            IMedia media = null;
            try
            {
                media = _mediaShareManager.CreateMedia("");
                if (!String.IsNullOrEmpty(metadata))
                {
                    media.FromXml(metadata);
                }
            }
            catch (Exception)
            {
            }

            return media;
        }

        /// <summary>
        /// Returns null for null or empty input and lets LoadXml throw on malformed XML. Parsing
        /// starts at the root's first Identity child and then takes every following sibling
        /// whatever its name; a root without Identity gives an empty list. ParseIdentity yields
        /// null for an unknown id, so the list can hold null entries, which the type tests in
        /// VerifyCurrentMetadata pass over.
        /// </summary>
        public List<IMedia> DecodeMedia(String media)
        {
            if (String.IsNullOrEmpty(media))
            {
                return null;
            }

            List<IMedia> list = new List<IMedia>();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(media);

            // check it's root
            XmlNode docElem = xmlDoc.DocumentElement;

            // Gets the first Identity element
            XmlNode metadataNode = docElem.SelectSingleNode(identityTag);
            if (null != metadataNode)
                list.Add(ParseIdentity(metadataNode));

            // Gets all remaining metadata elements
            while (null != metadataNode && null != (metadataNode = metadataNode.NextSibling))
            {
                list.Add(ParseIdentity(metadataNode));
            }

            return list;
        }

        /// <summary>
        /// Builds a Metadata root with one Identity element per media, in list order. Example: a
        /// YouTubeMedia whose ToXml is &lt;X&gt;&lt;a/&gt;&lt;/X&gt; becomes &lt;Identity
        /// id="youtube"&gt;&lt;a/&gt;&lt;/Identity&gt;. A media of any other type gets no id
        /// attribute, so ParseIdentity reads it back as null.
        /// </summary>
        public String EncodeMedia(List<IMedia> list)
        {
            if (null == list)
            {
                throw new ArgumentNullException();
            }

            XmlDocument mediaXmlDoc = new XmlDocument();

            // We need to preserve the whitespace for dataset operations
            mediaXmlDoc.PreserveWhitespace = true;

            XmlElement xmlElement = mediaXmlDoc.CreateElement(metadataTag);

            // Create the root element.  Use InsertBefore instead of AppendChild 
            // so that the XmlDeclaration node, if it already exists, remains before this new element.
            mediaXmlDoc.InsertBefore(xmlElement, null);  // null basically does an append
            XmlElement elem;

            foreach (IMedia media in list)
            {
                elem = mediaXmlDoc.CreateElement(identityTag);

                // These id strings must stay equal, ignoring case, to the ones ParseIdentity tests
                // for.
                if (media is YouTubeMedia)
                {
                    elem.SetAttribute(idAttrTag, "youtube");
                }
                else if (media is GoFishMedia)
                {
                    elem.SetAttribute(idAttrTag, "gofish");
                }
                else if (media is SilverlightMedia)
                {
                    elem.SetAttribute(idAttrTag, "bluelight");
                }
                else if (media is AllaNorMedia)
                {
                    elem.SetAttribute(idAttrTag, "allanor");
                }

                elem.InnerXml = GetMediaInternalData(media);

                mediaXmlDoc.DocumentElement.AppendChild(elem);
            }

            return mediaXmlDoc.OuterXml;
        }

        /// <summary>
        /// Binds each YOUTUBE, GOFISH, MICROSOFT and ALLANOR destination to the first media of its
        /// type in the decoded metadata. Returns false with the IsValidMedia error when that media
        /// is invalid. Also returns false when none is found and the plugin has no media yet; a
        /// media attached by an earlier call also passes. Other services are not checked, and
        /// malformed XML throws from LoadXml.
        /// </summary>
        public Boolean VerifyCurrentMetadata(String metadata, out String error)
        {
            error = "";
            if (String.IsNullOrEmpty(metadata))
            {
                if (1 == _UploadDest.Count && _UploadDest[0].plugin.host.GetIdentity() == eHostIdentity.YOUSENDIT)
                {
                    // for single YouSendIt case, the media is null but can be verified.
                    return true;
                }
                else // only there is only one YouSendIt, media can be null
                    throw new ArgumentNullException("metadata is null");
            }

            List<IMedia> list = DecodeMedia(metadata);
            for (int i = 0; i < _UploadDest.Count; ++i)
            {
                UploadInfo ut = _UploadDest[i];
                eHostIdentity identity = ut.plugin.host.GetIdentity();
                if (eHostIdentity.YOUTUBE == identity)
                {
                    foreach (IMedia element in list)
                    {
                        IMedia media = element;
                        if (media is YouTubeMedia)
                        {
                            if (!media.IsValidMedia(out error))
                            {
                                // invalid media
                                return false;
                            }
                            ut.plugin.media = media;
                            // Stored back at index i so the bound media stays in _UploadDest for
                            // SetMediaPath, VerifySize and PushQueue.
                            _UploadDest[i] = ut;
                            break;
                        }
                    }

                    if (null == ut.plugin.media)
                    {
                        // invalid media
                        return false;
                    }
                }
                else if (eHostIdentity.GOFISH == identity)
                {
                    foreach (IMedia element in list)
                    {
                        IMedia media = element;
                        if (media is GoFishMedia)
                        {
                            if (!media.IsValidMedia(out error))
                            {
                                // invalid media
                                return false;
                            }
                            ut.plugin.media = media;
                            _UploadDest[i] = ut;
                            break;
                        }
                    }

                    if (null == ut.plugin.media)
                    {
                        // invalid media
                        return false;
                    }
                }
                else if (eHostIdentity.MICROSOFT == identity)
                {
                    foreach (IMedia element in list)
                    {
                        IMedia media = element;
                        if (media is SilverlightMedia)
                        {
                            if (!media.IsValidMedia(out error))
                            {
                                // invalid media
                                return false;
                            }
                            ut.plugin.media = media;
                            _UploadDest[i] = ut;
                            break;
                        }
                    }

                    if (null == ut.plugin.media)
                    {
                        // invalid media
                        return false;
                    }
                }
                else if (eHostIdentity.ALLANOR == identity)
                {
                    foreach (IMedia element in list)
                    {
                        IMedia media = element;
                        if (media is AllaNorMedia)
                        {
                            if (!media.IsValidMedia(out error))
                            {
                                // invalid media
                                return false;
                            }
                            ut.plugin.media = media;
                            _UploadDest[i] = ut;
                            break;
                        }
                    }

                    if (null == ut.plugin.media)
                    {
                        // invalid media
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Only the state flag is reset; destinations, queues and bound media stay as they are.
        /// </summary>
        public void TerminateValidation()
        {
            _VerificationState = eValidationState.VALIDATION_NONE;
        }

        /// <summary>
        /// Gives the exported file to the first valid destination whose media reports an empty
        /// path, then returns, so one call fills at most one destination. Since the ExportedFile
        /// setter calls this, that destination is set when the path is assigned; later destinations
        /// can get the same file through the reuse step in VerifySize.
        /// </summary>
        public void SetMediaPath()
        {
            for (int i = 0; i < _UploadDest.Count;)
            {
                UploadInfo ut = _UploadDest[i];
                if (!ut.plugin.isValid)
                {
                    ++i;
                    continue;
                }

                IMedia media;
                if (ut.plugin.host.GetIdentity() == eHostIdentity.YOUSENDIT &&
                    null == ut.plugin.media)
                {
                    // A YOUSENDIT destination has no entry in the metadata, so it gets an empty
                    // media wrapper here; the wrapper is kept only if it is the one given the
                    // path.
                    media = new YouSendItMedia(CreateMedia(String.Empty));
                }
                else
                {
                    media = ut.plugin.media;
                }

                string path;
                // When GetFilePath returns false or a non-empty path, the destination is left
                // alone and the loop moves on.
                if (media.GetFilePath(out path))
                {
                    if (String.IsNullOrEmpty(path))
                    {
                        media.SetFilePath(this.ExportedFile);
                        ut.plugin.media = media;
                        _UploadDest[i] = ut;
                        return;             // missing exported file
                    }
                }

                ++i;
            }
        }

        /// <summary>
        /// Returns PASS when no destination's length limit is exceeded; otherwise it shows one
        /// dialog for the first over-limit destination found and returns SEL or EDIT from it.
        /// </summary>
        public eUploadLimitCheckResult VerifyDuration()
        {
            eUploadLimitCheckResult enRet = eUploadLimitCheckResult.PASS;

            String sMsg = String.Empty;

            // Splits the duration into hours, minutes and seconds. Example: 3725 seconds gives 1
            // hour, 125 left, 2 minutes, 5 seconds, formatted as "01:02:05".
            uint secinhour = (uint)(ExportMovie.Duration.Seconds / (60 * 60));
            uint realsec = (uint)(ExportMovie.Duration.Seconds % (60 * 60));
            uint seceinmin = (uint)(realsec / 60);
            realsec %= 60;     //realsec belongs to [0,59]

            String szDuration = String.Format("{0:00}:{1:00}:{2:00}", secinhour, seceinmin, realsec);

            // Walks from the last destination down, so the one latest in the list that exceeds its
            // limit is the one reported; the rest are not checked.
            for (int i = _UploadDest.Count - 1; i >= 0; --i)
            {
                UploadInfo ut = _UploadDest[i];

                int allowedlength;
                // A limit of -1 means no length limit and is skipped.
                DetermineLengthLimit(ut, out allowedlength);

                if (allowedlength != -1 && ExportMovie.Duration.Seconds > allowedlength)
                {
                    // The limit is shown in whole minutes, e.g. 900 seconds becomes 15.
                    sMsg = String.Format(Application.Current.Resources["DurationWaning"] as String,
                        GetTargetDisplayName(ut.plugin.host),
                        allowedlength / 60,
                        szDuration);

                    String[] btnTxts = new String[] { Application.Current.Resources["OKButton"] as String, 
                                                        Application.Current.Resources["EditNow"] as String };
                    // With a single destination only the edit button is offered and AB_OK is used,
                    // so the result is always EDIT.
                    if (1 == this.UploadDest.Count)
                    {
                        btnTxts = new String[] { Application.Current.Resources["EditNow"] as String };
                    }

                    AlertDialog.ReturnButton ret = UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow,
                        Application.Current.Resources["ApplicationName"] as String,
                        sMsg,
                        btnTxts.Length == 1 ? AlertDialog.AlertButtons.AB_OK : AlertDialog.AlertButtons.AB_OKCANCEL,
                        btnTxts);
                    // OK of the two-button dialog maps to SEL; every other result maps to EDIT.
                    if (btnTxts.Length == 2 && AlertDialog.ReturnButton.RB_OK == ret)
                    {
                        enRet = eUploadLimitCheckResult.SEL;
                        return enRet;
                    }
                    else
                    {
                        enRet = eUploadLimitCheckResult.EDIT;
                        return enRet;
                    }
                }
            }

            return enRet;
        }

        /// <summary>
        /// Sorts destinations so the largest size limit comes first, then checks each in that
        /// order. Sorting needs an account on every YOUSENDIT and ALLANOR destination, since
        /// DetermineSizeLimit throws without one. Returns false only when the route handler does;
        /// failing destinations are removed and reported by ResolveInvalidPlugin and the result is
        /// still true.
        /// </summary>
        public bool VerifySize(IMovie movie)
        {
            // Sorting puts the largest limit first, so a file made for an earlier destination can
            // be reused by a later one with a smaller limit.
            Sort();

            for (int i = 0; i < _UploadDest.Count; ++i)
            {
                long maxFileSize;
                UploadInfo ut = _UploadDest[i];
                DetermineSizeLimit(ut, out maxFileSize);

                // From the second destination on, the previous destination's file is tried first:
                // an empty path there marks this one invalid, and a file no larger than this limit
                // is shared and skips the movie check.
                if (i > 0)
                {
                    if (_UploadDest[i-1].plugin.media != null)
                    { // Reuse file downgrading wording
                        string path;
                        _UploadDest[i - 1].plugin.media.GetFilePath(out path);
                        if (String.IsNullOrEmpty(path))
                        {
                            ut.plugin.isValid = false;
                            _UploadDest[i] = ut;
                            continue;
                        }

                        FileInfo fi = new FileInfo(path);
                        if (fi.Length <= maxFileSize)
                        {
                            // An e-mail transfer destination has no media until SetMediaPath or
                            // this reuse gives it one.
                            if (null == ut.plugin.media)
                                ut.plugin.media = new YouSendItMedia(CreateMedia(String.Empty));
                            ut.plugin.media.SetFilePath(path);
                            _UploadDest[i] = ut;
                            continue;
                        }
                    }
                }

                int allowedlength;
                DetermineLengthLimit(ut, out allowedlength);
                // The size passed on is 90% of the limit, e.g. 104857600 bytes becomes 94371840.
                LimitedCondition limit = new LimitedCondition(maxFileSize * 9 / 10, allowedlength);

                UploadMovieCheck check = new UploadMovieCheck(movie, limit);

                if (check.CheckSize)
                {                    
                    // When CheckSize is true the route handler decides with this limit, and its
                    // false ends the whole check without removing anything.
                    if (!_shareRouteHandler(limit))
                        return false;
                }
                else
                {
                    // A failing YOUSENDIT destination with a Lite account opens the upgrade window
                    // and stores no error text, so ResolveInvalidPlugin lists nothing for it;
                    // other accounts get a size message. Non-YOUSENDIT hosts get their message
                    // later from ResolveInvalidPlugin.
                    bool islitemember = false;
                    if (ut.plugin.host.GetIdentity() == eHostIdentity.YOUSENDIT)
                    {
                        islitemember = isLiteAccount(ut.account);

                        if (islitemember)
                        {
                            YSIUpgradeWindow upgrade = new YSIUpgradeWindow();
                            upgrade.Owner = Application.Current.MainWindow;
                            upgrade.ShowDialog();
                        }
                        else
                        { 
                            String tmp = Application.Current.Resources["LimitPrefix"] as String + " ";
                            // Bytes become whole mebibytes for the message, e.g. 52428800 gives
                            // 50.
                            tmp += String.Format(Application.Current.Resources["SizeLimit"] as String, maxFileSize / 1048576);
                            ut.plugin.error = String.Format(Application.Current.Resources["UploadWarning"] as String,
                                GetTargetDisplayName(ut.plugin.host),
                                tmp);
                        }
                    }

                    ut.plugin.isValid = false;
                    _UploadDest[i] = ut;
                }
            }

            // Removes every destination marked invalid and shows their messages; its returned text
            // is not used here.
            ResolveInvalidPlugin();

            return true;
        }

        // will return reason if any plugin invalid
        public String ResolveInvalidPlugin()
        {
            String strError = String.Empty;

            int size = _UploadDest.Count;

            // Walks from the last index down because entries are removed inside the loop.
            for (int i = size - 1; i >= 0; --i)
            {
                UploadInfo ut = _UploadDest[i];
                if (!ut.plugin.isValid)
                {
                    // Non-YOUSENDIT messages are rebuilt from the size limit, which throws for an
                    // ALLANOR destination without an account; YOUSENDIT uses the text VerifySize
                    // stored, if any.
                    if (!(ut.plugin.host.GetIdentity() == eHostIdentity.YOUSENDIT))
                    {
                        long maxFileSize;
                        DetermineSizeLimit(ut, out maxFileSize);

                        String tmp = Application.Current.Resources["LimitPrefix"] as String;
                        tmp += " ";
                        tmp += String.Format(Application.Current.Resources["SizeLimit"] as String, maxFileSize / 1048576);

                        // Messages are joined with ", " in the order visited, that is from the end
                        // of the list.
                        if (!String.IsNullOrEmpty(strError))
                            strError += ", ";
                        strError += String.Format(Application.Current.Resources["UploadWarning"] as String,
                            GetTargetDisplayName(ut.plugin.host),
                            tmp);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(ut.plugin.error))
                        {
                            if (!String.IsNullOrEmpty(strError))
                                strError += ", ";
                            strError += ut.plugin.error;
                        }
                    }

                    RemoveDest(ut.plugin);
                }
            }

            // The dialog appears only when some message was collected.
            if (!String.IsNullOrEmpty(strError))
            {
                UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow,
                    Application.Current.Resources["ApplicationName"] as String,
                    strError,
                    AlertDialog.AlertButtons.AB_OK,
                    new String[0]);
            }

            return strError;
        }

        /// <summary>
        /// Judged from all discovered plugins, not from the chosen destinations. Example: one
        /// plugin with 2 accounts gives ONETARGET_MOREACCOUNT; two plugins where one has 3 accounts
        /// give MORETARGET_MOREACCOUNT.
        /// </summary>
        public eMediaShareStatus MediaShareStatus
        {
            get
            {
                if (0 == PluginsCount)
                    return eMediaShareStatus.STATUS_NOTARGET;

                if ((1 == PluginsCount) && (!MultipleAccountsForEitherPlugin))
                    return eMediaShareStatus.STATUS_ONETARGET_ACCOUNTRESOLVED;

                if ((1 < PluginsCount) && (!MultipleAccountsForEitherPlugin))
                    return eMediaShareStatus.STATUS_MORETARGET_ACCOUNTRESOLVED;

                if ((1 == PluginsCount) && (MultipleAccountsForEachPlugin))
                    return eMediaShareStatus.STATUS_ONETARGET_MOREACCOUNT;

                if ((1 < PluginsCount) && (MultipleAccountsForEitherPlugin))
                    return eMediaShareStatus.STATUS_MORETARGET_MOREACCOUNT;

                return eMediaShareStatus.STATUS_NONE;
            }
        }

        /// <summary>
        /// Must precede VerifyDuration and VerifySize, which read the stored movie and call the
        /// stored route handler.
        /// </summary>
        public void InitializeUpload(IMovie movie, ShareRouteHandler shareRouteHandler)
        {
            _exportMovie = movie;
            _VerificationState = eValidationState.VALIDATION_PROCESSING;
            _shareRouteHandler = shareRouteHandler;
        }

        /// <summary>
        /// The handlers are kept for the whole upload run and are called from ResolveNext.
        /// </summary>
        public void ResolveUpload(Window window, LaunchSignupWizardHandler launchSignupWizardHandler,
            ShowProgressIndicatorHandler indicatorHandler, ShowSuccessUploadHandler successHandler, InitializeControllerArgumentHandler intializeHandler)
        {
            _launchSignupWizardHandler      = launchSignupWizardHandler;
            _notifyProgressIndicatorHandler = indicatorHandler;
            _successUploadStatisticsHandler = successHandler;
            _initializeControllerArgumentHandler = intializeHandler;
            _parentWnd                      = window;

            // An empty queue starts a new run: names and statistics are cleared and the first
            // upload is fired. Otherwise the new destinations join the running queue and are
            // reached by later ResolveNext calls.
            if (0 == CurrentPublishQueueSize)
            {
                PushQueue();
                _targetDspName.Clear();
                _statisticsQueue.Clear();
                _initializeControllerArgumentHandler();
                ResolveNext();
            }
            else
            {
                PushQueue();
            }
        }

        /// <summary>
        /// Handles only the head entry and leaves it queued; FinalizeStatistics or
        /// AbortCurrentUpload removes it. An empty queue does nothing.
        /// </summary>
        public void ResolveNext()
        {
            int accountCount = 0;

            if (0 < _publishQueue.Count)
            {
                UploadInfo info = _publishQueue.Peek();
                IHost host = info.plugin.host;
                accountCount = host.GetAccountCount();
                if (0 == accountCount)
                {
                    // The wizard gets FireUpload to call once an account exists; a false return
                    // abandons this entry.
                    if (!_launchSignupWizardHandler(host.GetIdentity(), info, FireUpload))
                    {
                        // After abandoning, either the run ends with the progress indicator hidden
                        // and the results handler called, or the next entry is tried.
                        AbortCurrentUpload();
                        if (0 == CurrentPublishQueueSize)
                        {
                            _notifyProgressIndicatorHandler(false);
                            _successUploadStatisticsHandler();
                        }
                        else
                        {
                            ResolveNext();
                        }
                    }
                }
                else
                {
                    FireUpload(info);
                }
            }
        }

        /// <summary>
        /// Records the display name, picks the account through SmartAssign and hands the media to
        /// the manager's Publish.
        /// </summary>
        private void FireUpload(UploadInfo info)
        {
            if (_mediaShareManager == null)
            {
                throw new NullReferenceException();
            }

            // Names are added in firing order, which is the index GetCurrentTargetDspName reads.
            _targetDspName.Add(GetTargetDisplayName(info.plugin.host));

            // smart assign, only one account with YouSendIt, so mostly avoid consecutive YouTube account
            UploadInfo final = SmartAssign(info);

            // YOUSENDIT also takes the recipients, a subject and the comments from eWireParam.
            if (eHostIdentity.YOUSENDIT == final.plugin.host.GetIdentity())
            {
                StringBuilder email = new StringBuilder();
                int eMailCount = _eWireParam.emails.Count;
                // Joins the addresses with ";", e.g. a, b and c give "a;b;c"; an empty list gives
                // an empty string.
                for (int i = 0; i < eMailCount - 1; ++i)
                {
                    email.Append(_eWireParam.emails[i]);
                    email.Append(";");
                }
                if (eMailCount > 0)
                {
                    email.Append(_eWireParam.emails[eMailCount - 1]);
                }

                _mediaShareManager.Publish(final.plugin.media, final.account,
                    Application.Current.Resources["ApplicationName"] as String,
                    email.ToString(),
                    "Sent video via Valletra Buzz!",
                    _eWireParam.comments);
            }
            else
            {
                _mediaShareManager.Publish(final.plugin.media, final.account,
                    Application.Current.Resources["ApplicationName"] as String);
            }
        }

        /// <summary>
        /// Pops the head entry, so it must be called once per finished upload in queue order. Only
        /// a success value of exactly 1 counts; links are then asked of the entry's account using
        /// mediaCookie.
        /// </summary>
        public void FinalizeStatistics(int success, string mediaCookie)
        {
            UploadInfo info = PopQueue();
            UploadStatistics statistics = new UploadStatistics();
            statistics.info = info;
            statistics.isSuccess = 1 == success;
            if (1 == success)
            {
                string url, thumbnail;
                string[] instructions;
                info.account.GetMediaLinks(mediaCookie, out url, out thumbnail, out instructions);
                statistics.playURL = url;
                statistics.embedInstructions = instructions;
            }

            _statisticsQueue.Enqueue(statistics);
        }

        /// <summary>
        /// Pops the head and lowers the original size, so PublishQueueSize counts only uploads
        /// still attempted.
        /// </summary>
        public void AbortCurrentUpload()
        {
            UploadInfo info = PopQueue();
            DecOriginalQueueSize();
        }

        public void RegisterListener(IJobsListener JobListener)
        {
            _mediaShareManager.RegisterListener(JobListener, out _cookie);
        }

        public void UnRegisterListener()
        {
            _mediaShareManager.UnRegisterListener(_cookie);
        }

        public void EnableLogging(bool isEnabled)
        {
            if (isEnabled)
            {
                _mediaShareManager.EnableLogging();
            }
            else
            {
                _mediaShareManager.DisableLogging();
            }
        }

        public bool IsLoggingEnable()
        {
            return _mediaShareManager.IsLoggingEnable();
        }

        protected String _exportedFile = null;
        protected IMovie _exportMovie = null;
        /// <summary>
        /// Display names of fired uploads, cleared when a new run starts.
        /// </summary>
        protected System.Collections.Specialized.StringCollection _targetDspName = null;
        protected Window _parentWnd = null;
        protected IMediaShareManager _mediaShareManager = null;
        protected LaunchSignupWizardHandler _launchSignupWizardHandler;
        protected ShowProgressIndicatorHandler _notifyProgressIndicatorHandler;
        protected InitializeControllerArgumentHandler _initializeControllerArgumentHandler;
        protected ShowSuccessUploadHandler _successUploadStatisticsHandler;
        protected ShareRouteHandler _shareRouteHandler;
        /// <summary>
        /// Entries waiting to publish; the head is the upload in progress.
        /// </summary>
        protected Queue<UploadInfo> _publishQueue;
        protected Queue<UploadStatistics> _statisticsQueue;
        /// <summary>
        /// Total uploads of the run, read through PublishQueueSize; PushQueue adds to it and
        /// AbortCurrentUpload lowers it.
        /// </summary>
        protected int _originalQueueSize = 0;
        protected LimitedCondition _minCondition = null;
        protected RoxioeWireParameter _eWireParam = new RoxioeWireParameter();

        /// <summary>
        /// The setter copies emails and comments into the existing object instead of replacing it;
        /// a null value throws.
        /// </summary>
        public RoxioeWireParameter eWireParam
        {
            get
            {
                return _eWireParam;
            }
            set
            {
                _eWireParam.emails = value.emails;
                _eWireParam.comments = value.comments;
            }
        }

        public IMovie ExportMovie
        {
            get
            {
                return _exportMovie;
            }
            set
            {
                _exportMovie = value;
            }
        }

        /// <summary>
        /// Setting the path also runs SetMediaPath to give it to a destination.
        /// </summary>
        public String ExportedFile
        {
            get
            {
                return _exportedFile;
            }
            set
            {
                _exportedFile = value;
                SetMediaPath();
            }
        }

        public eValidationState VerificationState
        {
            get
            {
                return _VerificationState;
            }
            set
            {
                _VerificationState = value;
            }
        }

        public int PublishQueueSize
        {
            get
            {
                return _originalQueueSize;
            }
        }

        public int CurrentPublishQueueSize
        {
            get
            {
                return _publishQueue.Count;
            }
        }

        /// <summary>
        /// Returns a new list in completion order, so later changes to the statistics queue do not
        /// affect it.
        /// </summary>
        public void AttachStatistics(out List<UploadStatistics> statistics)
        {
            statistics = new List<UploadStatistics>();
            foreach (UploadStatistics st in _statisticsQueue)
            {
                statistics.Add(st);
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside the fired names.
        /// </summary>
        public String GetCurrentTargetDspName(int index)
        {
            if (index < 0 || index >= _targetDspName.Count) throw new ArgumentOutOfRangeException();

            return _targetDspName[index];
        }

        /// <summary>
        /// Looks up a resource string per host identity; an unknown identity gives an empty string.
        /// </summary>
        private String GetTargetDisplayName(IHost host)
        {
            String strname = "";
            eHostIdentity identity = host.GetIdentity();
            if (eHostIdentity.YOUTUBE == identity)
            {
                strname = Application.Current.Resources["YouTubeName"] as String;
            }
            else if (eHostIdentity.GOFISH == identity)
            {
                strname = Application.Current.Resources["GoFishName"] as String;
            }
            else if (eHostIdentity.MICROSOFT == identity)
            {
                strname = Application.Current.Resources["BluelightName"] as String;
            }
            else if (eHostIdentity.YOUSENDIT == identity)
            {
                strname = Application.Current.Resources["Valletra-eWire"] as String;
            }
            else if (eHostIdentity.ALLANOR == identity)
            {
                strname = Application.Current.Resources["AllanorName"] as String;
            }

            return strname;
        }

        /// <summary>
        /// Copies each destination into a new UploadInfo with a new PluginInfo and the next queue
        /// id, so ids run on in enqueue order.
        /// </summary>
        private void PushQueue()
        {
            foreach (UploadInfo ut in _UploadDest)
            {
                UploadInfo sut = ut;
                UploadInfo dut = new UploadInfo();
                dut.plugin = new PluginInfo();
                dut.plugin.host = sut.plugin.host;
                dut.plugin.isValid = sut.plugin.isValid;
                dut.plugin.media = sut.plugin.media;
                dut.plugin.error = sut.plugin.error;
                dut.account = sut.account;
                dut.id = GetNextQueueId();

                _publishQueue.Enqueue(dut);
            }

            // When the queue holds only this batch the size is reset; otherwise it grows. Example:
            // 2 still queued plus 3 destinations makes 5 queued and adds 3 to the original size.
            if (_UploadDest.Count == CurrentPublishQueueSize)
            {
                _originalQueueSize = CurrentPublishQueueSize;
            }
            else
            {
                _originalQueueSize += _UploadDest.Count;
            }
        }

        private UploadInfo PopQueue()
        {
            return _publishQueue.Dequeue();
        }

        /// <summary>
        /// Chooses the account for the head entry. The head's own account wins; next the account of
        /// the given info; next the account of an earlier upload in the statistics with the same
        /// host identity; last the host's first account. With none of these it throws.
        /// </summary>
        private UploadInfo SmartAssign(UploadInfo currentPublishInfo)
        {
            if (0 == CurrentPublishQueueSize)
            {
                throw new InvalidOperationException("MediaShareAdapter Internal Error!");
            }

            UploadInfo[] queue = _publishQueue.ToArray();
            if (null != queue[0].account)
            {
                return queue[0];
            }
            else
            {
                if (null != currentPublishInfo.account)
                {

                    // Queue has no indexed write, so the head is changed in the array from ToArray
                    // and the queue is rebuilt from it in the same order.
                    queue[0].account = currentPublishInfo.account;

                    _publishQueue.Clear();
                    _publishQueue = new Queue<UploadInfo>(queue);

                    return currentPublishInfo;
                }
                else
                {
                    // Searches down from index head id minus one, e.g. head id 3 checks statistics
                    // 2, 1 and 0 when they exist.
                    UploadStatistics[] statistics = _statisticsQueue.ToArray();

                    // Try to find its friends for YouSendIt
                    for (int i = queue[0].id - 1; i < statistics.Length && i >= 0; --i)
                    {
                        if (null != statistics[i].info.account
                            && statistics[i].info.plugin.host.GetIdentity() == queue[0].plugin.host.GetIdentity())
                        {
                            queue[0].account = statistics[i].info.account;

                            _publishQueue.Clear();
                            _publishQueue = new Queue<UploadInfo>(queue);

                            return queue[0];
                        }
                    }

                    if (0 < currentPublishInfo.plugin.host.GetAccountCount())
                    {
                        queue[0].account = currentPublishInfo.plugin.host.GetAccount(0);

                        _publishQueue.Clear();
                        _publishQueue = new Queue<UploadInfo>(queue);

                        return queue[0];
                    }
                    else
                        throw new InvalidOperationException("MediaShareAdapter Internal Error!");
                }
            }
        }

        private void DecOriginalQueueSize()
        {
            --_originalQueueSize;
        }

        /// <summary>
        /// Maps the id attribute, ignoring case, to a typed media built from the whole Identity
        /// element; a missing or unknown id gives null.
        /// </summary>
        private IMedia ParseIdentity(XmlNode identity)
        {
            if (null == identity)
                throw new ArgumentNullException();

            IMedia media = null;
            XmlAttribute idAttr = (XmlAttribute)identity.Attributes.GetNamedItem(idAttrTag);
            if (null != idAttr)
            {
                if (idAttr.Value.Equals("youtube",StringComparison.CurrentCultureIgnoreCase))
                {
                    media = new YouTubeMedia(CreateMedia(identity.OuterXml));
                }
                else if (idAttr.Value.Equals("gofish", StringComparison.CurrentCultureIgnoreCase))
                {
                    media = new GoFishMedia(CreateMedia(identity.OuterXml));
                }
                else if (idAttr.Value.Equals("bluelight", StringComparison.CurrentCultureIgnoreCase))
                {
                    media = new SilverlightMedia(CreateMedia(identity.OuterXml));
                }
                else if (idAttr.Value.Equals("allanor", StringComparison.CurrentCultureIgnoreCase))
                {
                    media = new AllaNorMedia(CreateMedia(identity.OuterXml));
                }
            }

            return media;
        }

        /// <summary>
        /// Returns the inner XML of the media's ToXml root, so EncodeMedia can put it under an
        /// Identity element in place of that root.
        /// </summary>
        private String GetMediaInternalData(IMedia media)
        {
            if (null == media)
            {
                throw new ArgumentNullException();
            }

            XmlDocument mediaXmlDoc = new XmlDocument();
            mediaXmlDoc.LoadXml(media.ToXml());

            // check it's root
            XmlNode docElem = mediaXmlDoc.DocumentElement;

            return docElem.InnerXml;
        }

        /// <summary>
        /// Id 0 when the queue is empty, otherwise one more than the last queued id.
        /// </summary>
        private int GetNextQueueId()
        {
            if (0 == CurrentPublishQueueSize)
            {
                return 0;
            }
            else
            {
                UploadInfo[] queue = _publishQueue.ToArray();
                int last = queue[queue.Length - 1].id;

                return ++last;
            }
        }

        /// <summary>
        /// Initializes the manager with a folder under the user's application data path: a fixed
        /// subfolder, then the ApplicationName resource.
        /// </summary>
        private void InitMediaShareManager()
        {
            if (null == _mediaShareManager)
            {
                throw new ArgumentNullException();
            }

            string mediashare = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valletra");
            mediashare = Path.Combine(mediashare, Application.Current.Resources["ApplicationName"] as String);
            _mediaShareManager.Initialize(mediashare);
        }

        /// <summary>
        /// Orders by size limit, largest first, with an account limit of -1 placed ahead of any
        /// positive limit. Example: 100 MB against 50 MB returns -1, keeping the 100 MB entry
        /// first.
        /// </summary>
        private static int Compare(UploadInfo x, UploadInfo y)
        {
            long maxFileSize1 = -1;
            long maxFileSize2 = -1;

            DetermineSizeLimit(x, out maxFileSize1);
            DetermineSizeLimit(y, out maxFileSize2);

            // the max is 1st item
            if (-1 == maxFileSize1 && 0 < maxFileSize2)
                return -1;
            else if (0 < maxFileSize1 && -1 == maxFileSize2)
                return 1;
            else if (maxFileSize1 > maxFileSize2)
                return -1;
            else if (maxFileSize1 == maxFileSize2)
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// List.Sort is not stable, so destinations with equal limits may change order.
        /// </summary>
        private void Sort()
        {
            _UploadDest.Sort(Compare);
        }

        /// <summary>
        /// The result goes to the out parameter; the return value is always 0. YOUSENDIT and ALLANOR
        /// take the account's limit and throw without an account. Other hosts give megabytes, e.g.
        /// a SizeLimit of 100 becomes 104857600 bytes.
        /// </summary>
        private static long DetermineSizeLimit(UploadInfo info, out long outMaxFileSize)
        {
            if (info.plugin.host.GetIdentity() == eHostIdentity.YOUSENDIT
                || info.plugin.host.GetIdentity() == eHostIdentity.ALLANOR)
            {
                if (null == info.account)
                    throw new ApplicationException("Account has not been initialized yet!");

                outMaxFileSize = info.account.MaxFileSize;
            }
            else
            {
                outMaxFileSize = ((long)info.plugin.host.SizeLimit) * 1024 * 1024;
            }

            return 0;
        }

        /// <summary>
        /// ALLANOR takes the limit from its account, others from the host; VerifyDuration treats -1
        /// as no limit.
        /// </summary>
        private void DetermineLengthLimit(UploadInfo info, out int outMaxDuration)
        {
            if (info.plugin.host.GetIdentity() == eHostIdentity.ALLANOR)
            {
                outMaxDuration = info.account.MaxDuration;
            }
            else
            {
                outMaxDuration = info.plugin.host.LengthLimit;
            }
        }

        /// <summary>
        /// Compares the label with "Lite" exactly, case included; a null account throws.
        /// </summary>
        private bool isLiteAccount(IAccount account)
        {
            if (null == account)
                throw new ArgumentNullException("Account has not been initialized yet!");

            return account.AccountTypeLabel.Equals("Lite");
        }
    }
}
