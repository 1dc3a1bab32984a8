using System;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Thrown when a track control switcher is asked for a switch it does not support.
    /// </summary>
    public class InvalidTrackControlSwitchException : Exception
    {
        public InvalidTrackControlSwitchException(string msg, Type from, Type to)
            : base(msg)
        {
            From = from;
            To = to;
        }

        public Type From { get; private set; }

        public Type To { get; private set; }
    }
}
