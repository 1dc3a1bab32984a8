using System;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// One state of the TrackControlSwitchManager: the track control shown now, and the switch to
    /// the control of another type.
    /// </summary>
    interface ITrackControlSwitcher
    {
        TrackControl TrackControl { get; }
        bool HandleSwitch(Type trackControlType);
    }
}
