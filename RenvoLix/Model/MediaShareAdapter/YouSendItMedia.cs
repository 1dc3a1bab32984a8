/*
 * Media adapter that accepts every file: both checks clear the error text and return true, and
 * construction passes media.Self() to MediaImpl.
 */
namespace RenvoLix.Model.MediaShareAdapter
{
    public class YouSendItMedia : MediaImpl
    {
        public YouSendItMedia(IMedia media)
            : base(media.Self())
        {
        }

        public override bool IsValidMedia(out string error)
        {
            error = "";
            return true;
        }

        public override bool CheckFileLimitation(out string error, int duration)
        {
            error = "";
            return true;
        }
    }
}
