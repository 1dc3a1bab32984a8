// Stand-in for the DirectShow type library (quartz.dll, QuartzTypeLib): the filter-graph
// interfaces that the clip player queries from the file player. RMFMediaObjectsLib's stand-in
// file player answers them.
namespace QuartzTypeLib
{
    public interface IMediaControl
    {
        /// <summary>0 stopped, 1 paused, 2 running.</summary>
        void GetState(int msTimeout, out int pfs);
    }

    public interface IMediaPosition
    {
        /// <summary>Seconds.</summary>
        double CurrentPosition { get; }
    }

    public interface IBasicAudio
    {
        /// <summary>Hundredths of a decibel, -10000 (silence) to 0.</summary>
        int Volume { get; set; }
    }

    public interface IMediaEvent
    {
        /// <summary>Fails (throws) when no event is queued.</summary>
        void GetEvent(out int lEventCode, out int lParam1, out int lParam2, int msTimeout);
        void FreeEventParams(int lEvCode, int lParam1, int lParam2);
    }
}
