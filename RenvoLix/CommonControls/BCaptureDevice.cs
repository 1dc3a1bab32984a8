using BuzzCaptureModuleLib;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// A capture device as the capture module lists it: its name, its kind and whether its audio
    /// comes with it.
    /// </summary>
    public class BCaptureDevice
    {
        public string dev_mode;
        public _eSimpleAVCapture_DeviceType type;
        public bool audio_device_attached;
    }
}
