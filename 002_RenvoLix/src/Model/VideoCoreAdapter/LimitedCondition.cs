using System;

namespace RenvoLix.Model.VideoCoreAdapter
{
    /// <summary>
    /// The limits an exported movie must keep: its file size in bytes and its length in seconds.
    /// -1 means no limit.
    /// </summary>
    public class LimitedCondition
    {
        public LimitedCondition(long maxSize, int maxLength)
        {
            MaxSize = maxSize;
            MaxLength = maxLength;
        }

        public long MaxSize { get; private set; }

        public int MaxLength { get; private set; }
    }
}
