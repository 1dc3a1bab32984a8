using System;
using RenvoLix.Model.VideoCoreAdapter;

namespace RenvoLix.Model.MediaShareAdapter
{
    /// <summary>
    /// A loaded host. A value type: each upload destination holds its own copy, so the media,
    /// validity and error set on a destination stay off the plugin list.
    /// </summary>
    public struct PluginInfo
    {
        public IHost host;
        public bool isValid;
        public IMedia media;
        public string error;
    }

    /// <summary>
    /// An upload destination: a plugin, the account to publish with (null until one is chosen)
    /// and its id in the publish queue.
    /// </summary>
    public class UploadInfo
    {
        public PluginInfo plugin;
        public IAccount account;
        public int id;
    }

    /// <summary>
    /// The result of one fired upload, with the links the host returned on success.
    /// </summary>
    public class UploadStatistics
    {
        public UploadInfo info;
        public bool isSuccess;
        public string playURL;
        public string[] embedInstructions;
    }

    public delegate void UploadHandler(UploadInfo info);
    public delegate bool ShareRouteHandler(LimitedCondition lc);
    public delegate bool LaunchSignupWizardHandler(eHostIdentity identity, UploadInfo uploadinfo, UploadHandler upload);
}
