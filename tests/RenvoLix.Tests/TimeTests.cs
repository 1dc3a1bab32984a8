/*
 * xUnit tests of the Time value type cover setting a frame number at a given rate, reading frame
 * boundaries, comparing and combining times across rates, and reducing out-of-range seconds to
 * zero.
 */
using RenvoLix.Utilities;
using Xunit;

namespace RenvoLix.Tests
{
    // Frame arithmetic behind the edit track's cut sections and the seek commands.
    public class TimeTests
    {
        [Fact]
        public void FrameNumberSetsTheMiddleOfTheFrameAndReadsBack()
        {
            Time t = new Time(25);
            // At 25 fps, frame 62 spans 2.48 to 2.52 s, so setting it stores the 2.50 s midpoint,
            // which reads back as 150000 ticks.
            t.FrameNumber = 62;
            Assert.Equal(150000UL, t.Ticks);
            Assert.Equal(62U, t.FrameNumber);
            Assert.Equal(2.48, t.FrameStart(2.5), 6);
            Assert.Equal(2.52, t.FrameEnd(2.5), 6);
            Assert.Equal(2.50, t.FrameMid(2.5), 6);
        }

        [Fact]
        public void OrderingComparesFramesWhileEqualityComparesTicks()
        {
            Time a = new Time(2.48, 25);
            Time b = new Time(2.50, 25);
            // Both times fall in frame 62, so <= and >= hold, while == sees different ticks.
            Assert.True(a <= b && a >= b);
            Assert.False(a == b);
            Assert.True(new Time(1, 25) <= new Time(3, 25));
            Assert.False(new Time(3, 25) <= new Time(1, 25));
        }

        [Fact]
        public void SumAndDifferenceKeepTheFirstFrameRate()
        {
            Time sum = new Time(1.5, 25) + new Time(2, 30);
            Assert.Equal(3.5, sum.Seconds, 6);
            // 3.5 s at the first operand's 25 fps is frame 87. The 30 fps rate would give frame
            // 105.
            Assert.Equal(87U, sum.FrameNumber);
            Assert.Equal(1.0, (new Time(3, 25) - new Time(2, 25)).Seconds, 6);
            Assert.Equal(1.5, (new Time(3, 25) / 2).Seconds, 6);
        }

        [Fact]
        public void NegativeOrOverflowingSecondsBecomeZero()
        {
            Assert.Equal(0, new Time(-4, 25).Seconds);
            Assert.Equal(0, new Time(5e9, 25).Seconds);
            // With a rate of 0, Frame2End(0) gives the length of one frame at 29.97 per second.
            Assert.Equal(1.0 / 29.97, new Time(0).Frame2End(0), 6);
        }
    }
}
