using System;

namespace RenvoLix.Model.MediaShareAdapter
{
    /// <summary>
    /// The program's view of a sharing host. The adapters YouTube, GoFish, Microsoft, AllaNor and
    /// YouSendIt implement it over a MediaShareComLib host.
    /// </summary>
    public interface IHost
    {
        IMediaShareManager Manager { set; }
        int GetAccountCount();
        IAccount GetAccount(int index);
        void CreateNewAccount();
        IProperties CreateNewAccount(YSIAccountInfo account);
        void AddAccount(IAccount account);
        void RemoveAccount(int index);
        bool PreAuthenticate(out string preAuthenticate, out string authUrl);
        IAccount Authenticate(object[] preAuth);
        eHostIdentity GetIdentity();
        Category[] GetCategories();
        int SizeLimit { get; }
        int LengthLimit { get; }
    }

    /// <summary>
    /// One account of a host. The limits are read by GetUserInfo (an e-mail transfer account) or
    /// GetTDUserInfo (an ALLANOR account).
    /// </summary>
    public interface IAccount
    {
        MediaShareComLib.AccountClass Self();
        string GetUserName();
        void GetUserInfo();
        string GetTDUserInfo();
        void GetMediaLinks(string mediaCookie, out string playUrl, out string thumbnailUrl, out string[] embedInstructions);
        string AccountTypeLabel { get; }
        long MaxFileSize { get; }
        int MaxRecipients { get; }
        int MaxDuration { get; }
    }

    /// <summary>
    /// A video and its metadata as a host receives it. Implemented by MediaImpl and its per-host
    /// subclasses.
    /// </summary>
    public interface IMedia
    {
        MediaShareComLib.MediaClass Self();
        void SetFilePath(string path);
        bool GetFilePath(out string path);
        void SetTitle(string title);
        bool GetTitle(out string title);
        void SetDescription(string description);
        bool GetDescription(out string description);
        void SetCategory(int[] category);
        bool GetCategory(out int[] category);
        void SetTags(string tags);
        bool GetTags(out string tags);
        void SetPrivate(bool isPrivate);
        bool IsPrivate(out bool isPrivate);
        void FromXml(string xml);
        string ToXml();
        bool IsValidMedia(out string error);
    }

    /// <summary>
    /// An upload job of the share engine, implemented by JobImpl.
    /// </summary>
    public interface IJob
    {
    }

    /// <summary>
    /// The share engine: hosts, media and the publishing of uploads. Implemented by
    /// MediaShareManagerImpl.
    /// </summary>
    public interface IMediaShareManager
    {
        void Initialize(string docPath);
        Properties CreatePropertyBag();
        int GetHostCount();
        IHost GetHost(int index);
        IMedia CreateMedia(string metadata);
        void Publish(IMedia media, IAccount account, string appID);
        void Publish(IMedia media, IAccount account, string appID, string inYsiRecipients, string inYsiSubject, string inYsiMessage);
        void RegisterListener(MediaShareComLib.IJobsListener listener, out int cookie);
        void UnRegisterListener(int cookie);
        void EnableLogging();
        void DisableLogging();
        bool IsLoggingEnable();
    }

    /// <summary>
    /// A bag of named values, implemented by Properties.
    /// </summary>
    public interface IProperties
    {
        int GetCount();
        String GetAt(int index);
        object Read(String propname);
    }

    /// <summary>
    /// The upload bookkeeping of one document manager, implemented by UploaderImpl.
    /// </summary>
    public interface IUploader
    {
    }
}
