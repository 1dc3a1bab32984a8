using System;
using System.Linq;
using RenvoLix.Utilities;


/////////////////////////////////////////////////////////////////////////////////////////////
/// 
/// Explanation:
/// 
/// Because of the workflow in dealing with time, the implementation is a little different from
/// a normal time. A framerate is involved in the time calculation, and a frame number
/// can be used to locate a time.
/// 
/// A new start time is set to start, that makes the start of the frameNumber is the left
/// mostly close boundary of region[t; t + frameSpan) with the t equals to the passed time.
/// 
////////////////////////////////////////////////////////////////////////////////////////////
namespace RenvoLix.Utilities
{
    public struct CutSectionValue
    {
        public double StartValue;
        public double EndValue;
        public CutSectionValue(double startValue, double endValue)
        {
            this.StartValue = startValue;
            this.EndValue = endValue;
        }
    }

    /// <summary>
    /// Time is kept as decimal ticks of 1/60000 second, so 2.5 s is 150000 ticks.
    /// </summary>
    public class Time
    {
        private const UInt64 c_Reference = 60000;

        protected Double m_FrameRate;
        protected Decimal m_ulTicks = 0; 

        /// <summary>
        /// A zero frame rate becomes 29.97, so the frame conversions never divide by zero.
        /// </summary>
        public Time(double frameRate)
        {
            m_FrameRate = frameRate != 0 ? frameRate : 29.97;
        }

        public Time(double seconds, double frameRate)
        {
            m_FrameRate = frameRate != 0 ? frameRate : 29.97;
            Seconds = seconds;
        }

        private Time()
        {

        }
        

        public double Seconds
        {
            get { 
                return Decimal.ToDouble(m_ulTicks / 60000);
            }

            set {
                // Negative input is clamped to 0. Input above the limit is reset to 0 rather than
                // clamped.
                if (Math.Sign(value) < 0)
                    value = 0;

                if (value > 4294967295) //the value overflows when exceed this limit (Windows sets that limitation). 
                    value = 0;					

                m_ulTicks = (decimal)value * 60000;
            }
        }


        public UInt64 Ticks
        {
            get {
                UInt64 value = 0;
                try
                {
                    // Fractional ticks are truncated. A value outside the UInt32 range makes the
                    // conversion throw, and the getter then yields 0.
                    value = Decimal.ToUInt32(m_ulTicks);
                }
                catch { }
                return value;
            }
            set { m_ulTicks = (decimal)value; }
        }

        public UInt32 FrameNumber
        {
            get { 
                // Example: 150000 ticks at 25 fps gives 150000 * 25 / 60000 = 62.5, floored to
                // frame 62.
                return (UInt32)Math.Floor(m_ulTicks * (decimal)m_FrameRate / c_Reference); 
            }

            set { 
                // Sets the time to the middle of the frame rather than its start, so reading
                // FrameNumber back survives rounding. Frame 62 at 25 fps gives 148800 + 1200 =
                // 150000 ticks, which reads back as 62.
                m_ulTicks = (decimal)(Math.Floor((double)((decimal)c_Reference * (decimal)value) / m_FrameRate) + (double)c_Reference / (2 * m_FrameRate));
            }
        }

        public Time Clone()
        {
            Time time = new Time(this.m_FrameRate);
            time.m_ulTicks = this.m_ulTicks;

            return time;
        }

        public static int CompareFrameTime(Time t1, Time t2)
        {
            // The unsigned difference is cast to int: 3 - 5 wraps to 4294967294, which casts to
            // -2. The sign therefore holds while frames differ by less than 2^31.
            return (int)(t1.FrameNumber - t2.FrameNumber);
        }

        /// <summary>
        /// Equality compares ticks only and ignores frame rates. The ordering operators compare
        /// frame numbers, so two times within one frame satisfy both &lt;= and &gt;= without being
        /// ==.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            Time t = obj as Time;
            return Equals(t);
        }

        public bool Equals(Time p)
        {
            // If parameter is null return false:
            if ((Object)p == null)
                return false;

            // Return true if the fields match:
            return (this.Ticks == p.Ticks);
        }

        public override int GetHashCode()
        {
            return (int)this.Ticks;
        }

        public static bool operator == (Time t1, Time t2)
        {
            // t1 must not be null, since Equals is called on it.
            return t1.Equals(t2);
        }

        public static bool operator != (Time t1, Time t2)
        {
            return !t1.Equals(t2);
        }

        public static bool operator <= (Time t1, Time t2)
        {
            return CompareFrameTime(t1, t2) > 0 ? false : true;
        }

        public static bool operator >= (Time t1, Time t2)
        {
            return CompareFrameTime(t1, t2) < 0 ? false : true;
        }

        public static Time operator + (Time t1, Time t2)
        {
            // The result takes t1's frame rate; t2's is ignored.
            Time tAdd = new Time(t1.m_FrameRate);            
            tAdd.m_ulTicks = t1.m_ulTicks + t2.m_ulTicks;

            return tAdd;
        }

        public static Time operator - (Time t1, Time t2)
        {
            Time tSub = new Time(t1.m_FrameRate);
            // Ticks are not clamped here, unlike in the Seconds setter, so the result can be
            // negative.
            tSub.m_ulTicks = t1.m_ulTicks - t2.m_ulTicks;

            return tSub;
        }

        public static Time operator /(Time t1, UInt64 i)
        {
            Time tres = new Time(t1.m_FrameRate);
            // Division truncates to whole ticks. A divisor of 0 throws DivideByZeroException.
            tres.m_ulTicks = (UInt64)(t1.m_ulTicks / i);
            return tres;
        }

        /// <summary>
        /// Return the start value of [t, t + frameSpan)
        /// </summary>
        /// <param name="t">time in second</param>
        /// <returns>frame strart in second</returns>
        public double FrameStart(double t)
        {
           // Rounding to 4 places before Floor keeps a floating-point product just under a whole
           // frame on that frame. Example: 2.5 s at 25 fps is 62.5, so the frame starts at 62 / 25
           // = 2.48 s; FrameEnd gives 2.52 and FrameMid gives 2.50.
           return (Math.Floor(Math.Round(t * m_FrameRate, 4)) / m_FrameRate);
        }

        /// <summary>
        /// Return the end value of [t, t + frameSpan)
        /// </summary>
        /// <param name="t">time in second</param>
        /// <returns>frame end in second</returns>
        public double FrameEnd(double t)
        {
            return (this.FrameStart(t) + 1 / m_FrameRate);
        }

        /// <summary>
        /// Return the middle value of [t, t + frameSpan)
        /// </summary>
        /// <param name="t">time in second</param>
        /// <returns>frame middle in second</returns>
        public double FrameMid(double t)
        {
            return (this.FrameStart(t) + (1 / (m_FrameRate * 2)));
        }

        /// <summary>
        /// Convert frame number to its start time in second
        /// </summary>
        /// <param name="frame"></param>
        /// <returns>frame start in seconds</returns>
        public double Frame2Start(long frame)
        {
            return frame / m_FrameRate;
        }

        /// <summary>
        /// Convert frame number to its end time in second
        /// </summary>
        /// <param name="frame"></param>
        /// <returns>frame end in second</returns>
        public double Frame2End(long frame)
        {
            return this.Frame2Start(frame) + 1 / m_FrameRate;
        }
    }
}
