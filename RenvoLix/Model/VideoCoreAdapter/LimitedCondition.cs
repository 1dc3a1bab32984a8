using System;

namespace RenvoLix.Model.VideoCoreAdapter
{
    /// <summary>
    /// The limit an exported movie must keep: its file size in bytes, -1 for none. The length
    /// limit is checked before the export (VerifyDuration), so it is not kept here.
    /// </summary>
    public class LimitedCondition
    {
        public LimitedCondition(long maxSize, int maxLength)
        {
            MaxSize = maxSize;
        }

        public long MaxSize { get; private set; }
    }
}
