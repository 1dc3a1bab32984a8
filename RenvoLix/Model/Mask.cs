using System;

using RenvoLix.Utilities;

namespace RenvoLix.Model
{
    public class Mask : IMask
    {
        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        /// <summary>
        /// True when time falls on a frame from StartTime to EndTime, both included.
        /// </summary>
        public bool IsInMask(Time time)
        {
            return StartTime <= time && time <= EndTime;
        }
    }
}
