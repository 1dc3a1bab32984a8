using System.Collections.Generic;
using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;
using Xunit;

namespace RenvoLix.Tests
{
    public class UploadTests
    {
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

        [Fact]
        public void AMovieFitsASizeLimitDownToTheLowestBitrate()
        {
            // VerifySize checks 90% of a 100 MB limit: 94371840 bytes hold 2949 s at 256 kbit/s.
            LimitedCondition limit = new LimitedCondition(100L * 1024 * 1024 * 9 / 10, -1);
            Assert.True(new UploadMovieCheck(new FakeMovie(600), limit).CheckSize);
            Assert.False(new UploadMovieCheck(new FakeMovie(3600), limit).CheckSize);

            // A host without a size limit (SizeLimit -1 in MB), and a full disk (VerifyFreeSpace).
            Assert.True(new UploadMovieCheck(new FakeMovie(3600), new LimitedCondition(-1L * 1024 * 1024 * 9 / 10, -1)).CheckSize);
            Assert.False(new UploadMovieCheck(new FakeMovie(1), new LimitedCondition(0, -1)).CheckSize);
        }
    }
}
