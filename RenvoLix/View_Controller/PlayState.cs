using System;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Play state of the main window's transport. Each state owns a single bit: fast-forward and
    /// rewind are OR-ed onto Play or Pause and cleared again, so the state they leave is kept.
    /// </summary>
    [Flags]
    public enum PlayState
    {
        None = 0x0,
        Play = 0x1,
        Pause = 0x2,
        FastForward = 0x4,
        Rewind = 0x8,
        Forwarding = 0x10,
        ForwardingPause = 0x20,
        Rewinding = 0x40,
        RewindingPause = 0x80
    }
}
