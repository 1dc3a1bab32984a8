using RenvoLix.Model.MediaShareAdapter;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// An account of a plugin as the options dialog lists it: the plugin and account pair of an
    /// upload destination (the queue id is unused here).
    /// </summary>
    public class AccountInfo : UploadInfo
    {
    }
}
