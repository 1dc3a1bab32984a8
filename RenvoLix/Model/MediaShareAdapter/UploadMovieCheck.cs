using System;
using RenvoLix.Model.VideoCoreAdapter;

namespace RenvoLix.Model.MediaShareAdapter
{
    /// <summary>
    /// Tells whether a movie can be exported within the size of a limit: at the lowest bitrate an
    /// export to a limit goes down to, the movie's duration must fit that size. A negative size is
    /// no limit (a host whose SizeLimit is -1).
    /// </summary>
    public class UploadMovieCheck
    {
        /// <summary>
        /// The lowest total bitrate, video and audio, in bits per second.
        /// </summary>
        public const long MinBitRate = 256000;

        private IMovie _movie;
        private LimitedCondition _limit;

        public UploadMovieCheck(IMovie movie, LimitedCondition limit)
        {
            _movie = movie;
            _limit = limit;
        }

        public bool CheckSize
        {
            get
            {
                if (_limit.MaxSize < 0)
                {
                    return true;
                }

                return (long)(_movie.Duration.Seconds * MinBitRate / 8) <= _limit.MaxSize;
            }
        }
    }
}
