/*
 * Keeps the program's user settings in public fields and stores them in one XML file under the
 * user's application-data folder. Construction first assigns every public field a default in
 * InitSettings, then LoadSettings overlays whatever the file holds, so elements absent from the
 * file leave their defaults in place. When no file exists, CreateSettings writes the current field
 * values as a new document. When loading throws, the file is deleted and rebuilt the same way.
 * Callers change the public fields and then call SaveSettings, which reloads the file, updates or
 * appends one element per field and writes it back.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using RenvoLix.Utilities;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Fields are public and read or written directly by callers; nothing is persisted until
    /// SaveSettings runs, and a failed save is reported only through its false return value.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Persisted as the integer value, not the name, so the numbers here are the file format:
        /// changing a value makes existing files load as a different mode.
        /// </summary>
        public enum EditMode
        {
            Unknown = -1,
            SpliceMode = 0,
            KeepMode = 1,
            DeleteMode = 2,
            /// <summary>
            /// CutMode is an alias with the same value 2 as DeleteMode, so a file holding "2" loads
            /// as a value equal to both, and comparisons cannot tell the two apart.
            /// </summary>
            CutMode = DeleteMode,
        };

        /// <summary>
        /// Joined onto the per-application folder in the constructor to form filePath.
        /// </summary>
        private const string fileName = "Settings.xml";

        public const string regHKCRProgid = "Buzzfile";

        /// <summary>
        /// Each tag constant is the literal XML element name, matched case-sensitively by
        /// SelectSingleNode. Renaming one orphans the old element in existing files: LoadSettings
        /// no longer finds it and keeps the default, while SaveSettings appends a new element and
        /// leaves the old one in place.
        /// </summary>
        private const string settingsTag = "Settings";
        private const string versionTag = "Version";
        private const string defaultPlayerSettingsTag = "DefaultPlayerSettings";
        private const string isOptimizeVideoQualityTag = "IsOptimizeVideo";
        private const string isFirstLaunchTag = "IsFirstLaunch";
        private const string lastSelectedTargetTag = "LastSelectedTarget";
        private const string isPlayerMuteTag = "IsPlayerMute";
        private const string playerVolumeTag = "PlayerVolume";
        private const string isFitToScreenTag = "IsFitToScreen";
        private const string isLoggingEnabledTag = "IsLoggingEnabled";
        private const string isPromptDelPhotoTag = "IsPromptDelPhoto";
        private const string temporaryPathTag = "TemporaryPath";
        private const string isShowTooltipsTag = "IsShowTooltips";
        private const string editModeTag = "EditMode";
        private const string isTransferDataTag = "IsTransferData";
        private const string isLoopVideoTag = "IsLoopVideo";
        private const string isDeleteUploadTempFileTag = "IsDeleteUploadTempFile";
        /// <summary>
        /// These tags start lowercase and differ from the capitalised ones above; XML names are
        /// case-sensitive, so "musicPath" must stay exactly as written to match files already on
        /// disk.
        /// </summary>
        private const string musicPathTag = "musicPath";
        private const string videoPathTag = "videoPath";
        private const string picturePathTag = "picturePath";
        private const string videoPathForWelcomeScreenTag = "videoPathForWelcomeScreen";
        private const string picturePathForWelcomeScreenTag = "picturePathForWelcomeScreen";
        private const string isShowValletraAdTag = "IsShowValletraAd";
        private const string isProxyEnabledTag = "IsProxyEnabled";
        private const string proxyAddressTag = "ProxyAddress";
        private const string isTransitionEffectTag = "isTransitionEffect";
        private const string recipientsTag = "Recipients";
        private const string recipientTag = "Recipient";
        private const string capturePathTag = "CapturePath";
        /// <summary>
        /// The element in the file is literally named "voiceSourceTag", because the constant's
        /// value equals its own name.
        /// </summary>
        private const string voiceSourceTag = "voiceSourceTag";

        /// <summary>
        /// Stored as plain text and round-tripped unchanged; nothing in this class compares it or
        /// migrates on a mismatch.
        /// </summary>
        public string version;

        public bool isFirstLaunch;

        /// <summary>
        /// Maps an extension key to a player string. In the file each pair is a "type" child of
        /// DefaultPlayerSettings, with the key in the Ext attribute and the value as text.
        /// StringDictionary stores keys in lower case, so "MP4" and "mp4" are the same entry.
        /// </summary>
        public StringDictionary fileTypes;

        public bool isOptimizeVideoQuality;

        public bool isPlayerMute;

        /// <summary>
        /// Written with ToString and read with Double.Parse, both using the current culture: 0.5
        /// becomes "0,5" under a comma-decimal culture, and reading that text under a dot-decimal
        /// culture yields a different value or throws.
        /// </summary>
        public double playerVolume;

        public bool isFitToScreen;

        public string lastSelectedTarget;

        public bool isLoggingEnabled;

        public bool isPromptDelPhoto;

        public string temporaryPath;

        public bool isShowTooltips;

        /// <summary>
        /// Saved as its integer value, so DeleteMode and CutMode both appear as "2".
        /// </summary>
        public EditMode editMode;

        public bool isTransferData;

        public bool isLoopVideo;

        public bool isDeleteUploadTempFile;

        public bool isShowValletraAd;

        public string musicPath;

        public string videoPath;

        public string picturePath;

        /// <summary>
        /// Stored as the EnableProxy attribute of the IsProxyEnabled element rather than as that
        /// element's text.
        /// </summary>
        public bool isProxyEnabled;

        /// <summary>
        /// Stored as the text of the IsProxyEnabled element, so the flag and the address always
        /// load and save together.
        /// </summary>
        public string proxyAddress;

        public bool isTransitionEffect;

        /// <summary>
        /// Each entry becomes one Recipient child of the Recipients element, in list order;
        /// duplicates and empty strings are written as they are.
        /// </summary>
        public List<string> recipients;

        public string capturePath;

        public string videoPathForWelcomeScreen;

        public string picturePathForWelcomeScreen;

        public string voiceSource;

        /// <summary>
        /// Assigned only in the constructor, before InitSettings runs, so every later read and
        /// write targets the same file.
        /// </summary>
        private readonly string filePath; 

        /// <summary>
        /// Constructing the object can touch the disk: LoadSettings reads the file and, when it is
        /// missing or unreadable, writes a new one.
        /// </summary>
        public ApplicationSettings()
		{
            // The file lives at <ApplicationData>\Valletra\<ApplicationName>\Settings.xml. This
            // needs a running WPF Application with an "ApplicationName" string resource; if the
            // resource is missing, the cast yields null and Path.Combine throws from the
            // constructor.
            filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valletra");
            filePath = Path.Combine(filePath, System.Windows.Application.Current.Resources["ApplicationName"] as string);
            filePath = Path.Combine(filePath, fileName);

            // Defaults must come first: LoadSettings only assigns fields whose elements it finds,
            // and it calls Clear on fileTypes and recipients, which need the collections created
            // here.
            InitSettings();

            // The return value is discarded; LoadSettings returns true on every path anyway.
            LoadSettings();
		}

        /// <summary>
        /// Resets every public field to its default and replaces both collections with new empty
        /// ones. Also used as the source of values for a fresh file, because CreateSettings writes
        /// whatever the fields hold.
        /// </summary>
        private void InitSettings()
        {
            version = "1";
            
            isOptimizeVideoQuality = false;

            // A fresh empty dictionary: the defaults carry no extension-to-player pairs, so a new
            // file's DefaultPlayerSettings element has no children.
            fileTypes = new StringDictionary();

            isPlayerMute = false;

            playerVolume = 0.0;

            isFitToScreen = false;

            isFirstLaunch = true;

            lastSelectedTarget = "";

            isLoggingEnabled = false;

            isPromptDelPhoto = true;

            temporaryPath = "";

            isShowTooltips = true;

            // Written to a new file as "2".
            editMode = EditMode.DeleteMode;

            isTransferData = true;

            isLoopVideo = false;

            isDeleteUploadTempFile = true;

            isShowValletraAd = true;

            isProxyEnabled = false;

            proxyAddress = "127.0.0.1";

            isTransitionEffect = true;

            // Starts empty, so a new file's Recipients element has no children.
            recipients = new List<string>();

            // The folder defaults come from UtilityFunctions; LoadSettings replaces one only when
            // the stored path passes UtilityFunctions.TestFolderReadable, otherwise the value set
            // here stays.
            musicPath = UtilityFunctions.GetMyMusicPath();

            videoPath = UtilityFunctions.GetMyVideoPath();

            picturePath = UtilityFunctions.GetMyPicturesPath();

            capturePath = UtilityFunctions.GetMyVideoPath();

            videoPathForWelcomeScreen = UtilityFunctions.GetMyVideoPath();

            picturePathForWelcomeScreen = UtilityFunctions.GetMyPicturesPath();

            voiceSource = string.Empty;
        }

        /// <summary>
        /// Writes a complete settings file from the current field values, but only when none exists
        /// yet. Returns false if creating the folder, building the document or saving throws;
        /// LoadSettings and SaveSettings ignore that result.
        /// </summary>
        private bool CreateSettings()
        {
            // An existing file is never overwritten here, which is why the catch in LoadSettings
            // deletes the file before calling this.
            if (File.Exists(filePath))
            {
                return true;
            }

            try
            {
                // Creates the per-application folder when needed, so the first launch works before
                // that folder exists.
                string dir = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                XmlDocument doc = new XmlDocument();
                // With whitespace preserved and no whitespace nodes added, Save writes the
                // elements without indentation.
                doc.PreserveWhitespace = true;
                XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                // The document is still empty here, so root is null and InsertBefore with a null
                // reference node appends the declaration as the first child.
                XmlElement root = doc.DocumentElement;
                doc.InsertBefore(dec, root);  
                
                XmlElement element = doc.CreateElement(settingsTag);
                // The root must be named settingsTag, because LoadSettings and SaveSettings find
                // it by that name and fail when it differs.
                doc.AppendChild(element);

                element = doc.CreateElement(versionTag);
                element.InnerText = version;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isFirstLaunchTag);
                // Booleans are written as "1" or "0"; loading treats only the exact text "1" as
                // true.
                element.InnerText = isFirstLaunch ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isPlayerMuteTag);
                element.InnerText = isPlayerMute ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(playerVolumeTag);
                // Written in the current culture; Double.Parse in LoadSettings expects the same
                // culture to read it back.
                element.InnerText = playerVolume.ToString();
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isFitToScreenTag);
                element.InnerText = isFitToScreen ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(lastSelectedTargetTag);
                element.InnerText = lastSelectedTarget;
                doc.DocumentElement.AppendChild(element);


                element = doc.CreateElement(isOptimizeVideoQualityTag);
                element.InnerText = isOptimizeVideoQuality ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isLoggingEnabledTag);
                element.InnerText = isLoggingEnabled ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                // One "type" child per dictionary entry, enumerated in the dictionary's own order,
                // with the lower-cased key as the Ext attribute.
                element = doc.CreateElement(defaultPlayerSettingsTag);
                foreach (string key in fileTypes.Keys)
                {
                    XmlElement te = doc.CreateElement("type");
                    te.SetAttribute("Ext", key);
                    te.InnerText = fileTypes[key];

                    element.AppendChild(te);
                }
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isPromptDelPhotoTag);
                element.InnerText = isPromptDelPhoto ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(temporaryPathTag);
                element.InnerText = temporaryPath;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isShowTooltipsTag);
                element.InnerText = isShowTooltips ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(editModeTag);
                // The enum goes out as its integer, for example DeleteMode as "2".
                element.InnerText = ((int)editMode).ToString();
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isTransferDataTag);
                element.InnerText = isTransferData ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isLoopVideoTag);
                element.InnerText = isLoopVideo ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isDeleteUploadTempFileTag);
                element.InnerText = isDeleteUploadTempFile ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(musicPathTag);
                element.InnerText = musicPath;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(videoPathTag);
                element.InnerText = videoPath;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(picturePathTag);
                element.InnerText = picturePath;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(videoPathForWelcomeScreenTag);
                element.InnerText = videoPathForWelcomeScreen;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(picturePathForWelcomeScreenTag);
                element.InnerText = picturePathForWelcomeScreen;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isShowValletraAdTag);
                element.InnerText = isShowValletraAd ? "1" : "0";

                // One element carries two settings: the address as text and the on/off flag as the
                // EnableProxy attribute. LoadSettings needs that attribute whenever the element
                // exists.
                element = doc.CreateElement(isProxyEnabledTag);
                element.InnerText = proxyAddress;
                element.SetAttribute("EnableProxy", isProxyEnabled ? "1" : "0");
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(isTransitionEffectTag);
                element.InnerText = isTransitionEffect ? "1" : "0";
                doc.DocumentElement.AppendChild(element);

                
                // The container is written even when the list is empty, as an element with no
                // children.
                element = doc.CreateElement(recipientsTag);
                foreach (string recipient in recipients)
                {
                    XmlElement te = doc.CreateElement(recipientTag);
                    te.InnerText = recipient;
                    element.AppendChild(te);
                }
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(capturePathTag);
                element.InnerText = capturePath;
                doc.DocumentElement.AppendChild(element);

                element = doc.CreateElement(voiceSourceTag);
                element.InnerText = voiceSource;
                doc.DocumentElement.AppendChild(element);

                // Writes to filePath; a failure here, such as a locked file or denied access, is
                // caught and turned into a false result.
                doc.Save(filePath);
            }
            catch (Exception)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Overlays values from the file onto the current fields, leaving each field whose element
        /// is missing at its current value. Any exception while parsing rebuilds the file from the
        /// current field values. Returns true on every path, so callers cannot use the result to
        /// detect a reset.
        /// </summary>
        public bool LoadSettings()
        {
            // A missing file counts as first use: the current values, normally the defaults from
            // InitSettings, are written out and nothing is read.
            if (!File.Exists(filePath))
            {
                CreateSettings();
                return true;
            }

            try
            {
                // Load XML
                XmlDocument doc = new XmlDocument();
                // Malformed XML throws here and lands in the catch below, which replaces the file.
                doc.Load(filePath);
                // Get root node
                XmlNode settingsNode = doc.SelectSingleNode(settingsTag);

                // Get version
                XmlNode node = settingsNode.SelectSingleNode(versionTag);
                // Each element is optional; a missing one leaves the field as it was, so files
                // written with fewer elements still load.
                if (node != null)
                {
                    this.version = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(isFirstLaunchTag);
                if (node != null)
                {
                    // Any text other than "1", including "true" or " 1", gives false.
                    this.isFirstLaunch = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(isPlayerMuteTag);
                if (node != null)
                {
                    this.isPlayerMute = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(playerVolumeTag);
                if (node != null)
                {
                    string text = node.InnerText;
                    // Throws on empty or non-numeric text, which resets the whole file; "0.5" read
                    // under a comma-decimal culture does not give 0.5.
                    this.playerVolume = Double.Parse(text);
                }

                node = settingsNode.SelectSingleNode(isFitToScreenTag);
                if (node != null)
                {
                    this.isFitToScreen = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(lastSelectedTargetTag);
                if (node != null)
                {
                    this.lastSelectedTarget = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(isOptimizeVideoQualityTag);
                if (node != null)
                {
                    isOptimizeVideoQuality = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(isLoggingEnabledTag);
                if (node != null)
                {
                    isLoggingEnabled = (node.InnerText == "1") ? true : false;
                }

                // Cleared before reading, so calling LoadSettings again replaces the pairs instead
                // of adding to them; if the element is missing the dictionary stays empty rather
                // than keeping the old entries.
                fileTypes.Clear();
                node = settingsNode.SelectSingleNode(defaultPlayerSettingsTag);
                if (node != null)
                {
                    XmlNodeList nodes = node.ChildNodes;

                    for (int i = 0; i < nodes.Count; ++i)
                    {
                        XmlNode n = nodes.Item(i);

                        // A child without an Ext attribute leaves ext null, and ext.Value then
                        // throws, which sends control to the catch that rebuilds the file.
                        XmlAttribute ext = (XmlAttribute)n.Attributes.GetNamedItem("Ext");

                        string player = n.InnerText;
                        if (null == player)
                        {
                            player = "";
                        }

                        // Add throws on a key already present; because keys are compared without
                        // regard to case, children with Ext "AVI" and "avi" collide and the file
                        // is reset.
                        fileTypes.Add(ext.Value, player);
                    }
                }

                node = settingsNode.SelectSingleNode(isPromptDelPhotoTag);
                if (node != null)
                {
                    this.isPromptDelPhoto = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(temporaryPathTag);
                if (node != null)
                {
                    this.temporaryPath = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(isShowTooltipsTag);
                if (node != null)
                {
                    this.isShowTooltips = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(editModeTag);
                if (node != null)
                {
                    // int.Parse throws on non-numeric text. A number outside the defined values,
                    // such as "7", is still cast without error and gives an editMode matching none
                    // of the named members.
                    this.editMode = (EditMode)(int.Parse(node.InnerText));
                }

                node = settingsNode.SelectSingleNode(isTransferDataTag);
                if (node != null)
                {
                    this.isTransferData =  (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(isLoopVideoTag);
                if (node != null)
                {
                    this.isLoopVideo = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(isDeleteUploadTempFileTag);
                if (node != null)
                {
                    this.isDeleteUploadTempFile = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(musicPathTag);
                // A stored folder replaces the default only when
                // UtilityFunctions.TestFolderReadable accepts it; otherwise the folder from
                // InitSettings is kept, and the next save writes that folder back over the stored
                // one.
                if (node != null && UtilityFunctions.TestFolderReadable(node.InnerText))
                {
                    musicPath = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(videoPathTag);
                if (node != null && UtilityFunctions.TestFolderReadable(node.InnerText))
                {
                    videoPath = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(picturePathTag);
                if (node != null && UtilityFunctions.TestFolderReadable(node.InnerText))
                {
                    picturePath = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(videoPathForWelcomeScreenTag);
                if (node != null && UtilityFunctions.TestFolderReadable(node.InnerText))
                {
                    videoPathForWelcomeScreen = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(picturePathForWelcomeScreenTag);
                if (node != null && UtilityFunctions.TestFolderReadable(node.InnerText))
                {
                    picturePathForWelcomeScreen = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(isShowValletraAdTag);
                if (node != null)
                {
                    this.isShowValletraAd = (node.InnerText == "1") ? true : false;
                }

                node = settingsNode.SelectSingleNode(isProxyEnabledTag);
                if (node != null)
                {
                    // GetNamedItem returns null when EnableProxy is absent, and reading InnerText
                    // then throws, which resets the file.
                    XmlNode proxyAttr = node.Attributes.GetNamedItem("EnableProxy");
                    this.isProxyEnabled = (proxyAttr.InnerText == "1") ? true : false;
                    this.proxyAddress = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(isTransitionEffectTag);
                if (node != null)
                {
                    this.isTransitionEffect = (node.InnerText == "1") ? true : false;
                }

                // Cleared for the same reason as fileTypes: a reload replaces the list and a
                // missing element leaves it empty.
                recipients.Clear();
                node = settingsNode.SelectSingleNode(recipientsTag);
                if (node != null)
                {
                    XmlNodeList nodes = node.ChildNodes;

                    for (int i = 0; i < nodes.Count; ++i)
                    {
                        // Every child's text is taken whatever its element name, so the order in
                        // the file becomes the order of the list.
                        XmlNode n = nodes.Item(i);

                        string recipient = n.InnerText;
                        recipients.Add(recipient);
                    }
                }

                node = settingsNode.SelectSingleNode(capturePathTag);
                if (node != null && UtilityFunctions.TestFolderReadable(node.InnerText))
                {
                    capturePath = node.InnerText;
                }

                node = settingsNode.SelectSingleNode(voiceSourceTag);
                if (node != null)
                {
                    voiceSource = node.InnerText;
                }

            }
            catch (Exception)
            {
                // Fields read before the exception keep their loaded values and the rest keep
                // their defaults, so the rebuilt file holds that mix. The delete is needed because
                // CreateSettings returns at once when the file exists.
                File.Delete(filePath);
                CreateSettings();
            }

            // Reached after a normal load and after a reset alike.
            return true;
        }

        /// <summary>
        /// Writes the current field values into the existing file, creating it first when missing.
        /// Elements are updated in place where found and appended where not, and elements this
        /// class does not know about are kept. Returns false on any exception, in which case the
        /// file on disk is left as it was before the call.
        /// </summary>
        public bool SaveSettings()
        {
            // If the file is missing, a complete one is written from the current fields, and the
            // updates below then rewrite the same values.
            if (!File.Exists(filePath))
            {
                CreateSettings();
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // Reloading the file rather than building a new document keeps elements and their
                // order that LoadSettings ignored.
                doc.Load(filePath);
                XmlNode settingsNode = doc.SelectSingleNode(settingsTag);

                XmlNode node = settingsNode.SelectSingleNode(versionTag);
                // Unlike the other elements, the version element is assumed present; a missing one
                // makes node null, this line throws, and the save returns false without writing.
                node.InnerText = version;

                node = settingsNode.SelectSingleNode(isFirstLaunchTag);
                // Update-or-append: an element missing from an older file is added at the end of
                // the root, so files gain new settings as they are saved.
                if (node != null)
                {
                    node.InnerText = isFirstLaunch ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isFirstLaunchTag);
                    node.InnerText = isFirstLaunch ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isPlayerMuteTag);
                if (node != null)
                {
                    node.InnerText = isPlayerMute ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isPlayerMuteTag);
                    node.InnerText = isPlayerMute ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(playerVolumeTag);
                if (node != null)
                {
                    // Same culture dependence as in CreateSettings; Double.Parse must later run
                    // under the same culture.
                    node.InnerText = playerVolume.ToString();
                }
                else
                {
                    node = doc.CreateElement(playerVolumeTag);
                    node.InnerText = playerVolume.ToString();
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isFitToScreenTag);
                if (node != null)
                {
                    node.InnerText = isFitToScreen ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isFitToScreenTag);
                    node.InnerText = isFitToScreen ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(lastSelectedTargetTag);
                if (node != null)
                {
                    node.InnerText = lastSelectedTarget;
                }
                else
                {
                    node = doc.CreateElement(lastSelectedTargetTag);
                    node.InnerText = lastSelectedTarget;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isOptimizeVideoQualityTag);
                if (node != null)
                {
                    node.InnerText = isOptimizeVideoQuality ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isOptimizeVideoQualityTag);
                    node.InnerText = isOptimizeVideoQuality ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isLoggingEnabledTag);
                if (node != null)
                {
                    node.InnerText = isLoggingEnabled ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isLoggingEnabledTag);
                    node.InnerText = isLoggingEnabled ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(defaultPlayerSettingsTag);
                if (node != null)
                {
                    // RemoveAll drops the old "type" children and any attributes on this element,
                    // so the rewritten list matches fileTypes exactly, including removals.
                    node.RemoveAll();

                    foreach (string ext in fileTypes.Keys)
                    {
                        XmlElement element = doc.CreateElement("type");
                        element.SetAttribute("Ext", ext);
                        // A null value is written as an empty string; LoadSettings reads it back
                        // as an empty string, not null.
                        if (null == fileTypes[ext])
                        {
                            element.InnerText = "";
                            node.AppendChild(element);
                        }
                        else
                        {
                            element.InnerText = fileTypes[ext];
                            node.AppendChild(element);
                        }
                    }
                }
                else
                {
                    // Reached for files lacking the element; the element is built here and
                    // appended to the root.
                    node = doc.CreateElement(defaultPlayerSettingsTag);
                    foreach (string ext in fileTypes.Keys)
                    {
                        XmlElement element = doc.CreateElement("type");
                        element.SetAttribute("Ext", ext);
                        element.InnerText = fileTypes[ext];
                        node.AppendChild(element);
                    }
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isPromptDelPhotoTag);
                if (node != null)
                {
                    node.InnerText = isPromptDelPhoto ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isPromptDelPhotoTag);
                    node.InnerText = isPromptDelPhoto ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(temporaryPathTag);
                if (node != null)
                {
                    node.InnerText = temporaryPath;
                }
                else
                {
                    node = doc.CreateElement(temporaryPathTag);
                    node.InnerText = temporaryPath;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isShowTooltipsTag);
                if (node != null)
                {
                    node.InnerText = isShowTooltips ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isShowTooltipsTag);
                    node.InnerText = isShowTooltips ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(editModeTag);
                if (node != null)
                {
                    // Same integer form as CreateSettings, for example "2" for DeleteMode or
                    // CutMode.
                    node.InnerText = ((int)editMode).ToString();
                }
                else
                {
                    node = doc.CreateElement(editModeTag);
                    node.InnerText = ((int)editMode).ToString();
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isTransferDataTag);
                if (node != null)
                {
                    node.InnerText = isTransferData ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isTransferDataTag);
                    node.InnerText = isTransferData ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isLoopVideoTag);
                if (node != null)
                {
                    node.InnerText = isLoopVideo ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isLoopVideoTag);
                    node.InnerText = isLoopVideo ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isDeleteUploadTempFileTag);
                if (node != null)
                {
                    node.InnerText = isDeleteUploadTempFile ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isDeleteUploadTempFileTag);
                    node.InnerText = isDeleteUploadTempFile ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(musicPathTag);
                if (node != null)
                {
                    node.InnerText = musicPath;
                }
                else
                {
                    node = doc.CreateElement(musicPathTag);
                    node.InnerText = musicPath;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(videoPathTag);
                if (node != null)
                {
                    node.InnerText = videoPath;
                }
                else
                {
                    node = doc.CreateElement(videoPathTag);
                    node.InnerText = videoPath;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(picturePathTag);
                if (node != null)
                {
                    node.InnerText = picturePath;
                }
                else
                {
                    node = doc.CreateElement(picturePathTag);
                    node.InnerText = picturePath;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(videoPathForWelcomeScreenTag);
                if (node != null)
                {
                    node.InnerText = videoPathForWelcomeScreen;
                }
                else
                {
                    node = doc.CreateElement(videoPathForWelcomeScreenTag);
                    node.InnerText = videoPathForWelcomeScreen;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(picturePathForWelcomeScreenTag);
                if (node != null)
                {
                    node.InnerText = picturePathForWelcomeScreen;
                }
                else
                {
                    node = doc.CreateElement(picturePathForWelcomeScreenTag);
                    node.InnerText = picturePathForWelcomeScreen;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(isShowValletraAdTag);
                if (node != null)
                {
                    node.InnerText = isShowValletraAd ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isShowValletraAdTag);
                    node.InnerText = isShowValletraAd ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }

                // The proxy element holds two settings, so both are rewritten together.
                node = settingsNode.SelectSingleNode(isProxyEnabledTag);
                if (node != null)
                {
                    // RemoveAll clears the old text and the old EnableProxy attribute before both
                    // are set again, so no stale attribute remains.
                    node.RemoveAll();

                    node.InnerText = proxyAddress;

                    // SelectSingleNode by element name returns an element, and only XmlElement
                    // exposes SetAttribute.
                    XmlElement element = (XmlElement)node;
                    element.SetAttribute("EnableProxy", isProxyEnabled ? "1" : "0");
                }
                else
                {
                    XmlElement element = doc.CreateElement(isProxyEnabledTag);
                    element.InnerText = proxyAddress;
                    element.SetAttribute("EnableProxy", isProxyEnabled ? "1" : "0");
                    doc.DocumentElement.AppendChild(element);               
                }

                node = settingsNode.SelectSingleNode(isTransitionEffectTag);
                if (node != null)
                {
                    node.InnerText = isTransitionEffect ? "1" : "0";
                }
                else
                {
                    node = doc.CreateElement(isTransitionEffectTag);
                    node.InnerText = isTransitionEffect ? "1" : "0";
                    doc.DocumentElement.AppendChild(node);
                }


                // Like the player map, the recipient list is rebuilt from scratch on each save so
                // that entries removed from the list disappear from the file.
                node = settingsNode.SelectSingleNode(recipientsTag);
                if (node != null)
                {
                    node.RemoveAll();

                    foreach (string recipient in recipients)
                    {
                        string re = recipient;

                        XmlElement element = doc.CreateElement(recipientTag);
                        element.InnerText = re;
                        node.AppendChild(element);
                    }
                }
                else
                {
                    node = doc.CreateElement(recipientsTag);
                    foreach (string recipient in recipients)
                    {
                        string re = recipient;

                        XmlElement element = doc.CreateElement(recipientTag);
                        element.InnerText = re;
                        node.AppendChild(element);
                    }
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(capturePathTag);
                if (node != null)
                {
                    // A null capturePath is stored as an empty element; LoadSettings then keeps
                    // its default unless UtilityFunctions.TestFolderReadable accepts the empty
                    // text.
                    node.InnerText = capturePath == null ? "" : capturePath;
                }
                else
                {
                    node = doc.CreateElement(capturePathTag);
                    node.InnerText = capturePath == null ? "" : capturePath;
                    doc.DocumentElement.AppendChild(node);
                }

                node = settingsNode.SelectSingleNode(voiceSourceTag);
                if (node != null)
                {
                    node.InnerText = voiceSource;
                }
                else
                {
                    node = doc.CreateElement(voiceSourceTag);
                    node.InnerText = voiceSource;
                    doc.DocumentElement.AppendChild(node);
                }

                // Overwrites the whole file; if an exception occurs earlier, this line is not
                // reached and the file is left unchanged.
                doc.Save(filePath);
            }
            catch (Exception)
            {
                // Any exception in loading, updating or saving ends here; the fields keep their
                // values and the caller only gets false.
                return false;
            }

            return true;
        }
    }
}
