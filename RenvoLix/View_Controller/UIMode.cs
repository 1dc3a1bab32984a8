/*
 * Lists interface modes, each nonzero value a distinct single bit, so modes can be OR-ed into a
 * mask.
 */
namespace RenvoLix.View_Controller
{
    public enum UIMode
    {
        /// <summary>
        /// Zero, so a default-initialized UIMode reads as UnknownMode.
        /// </summary>
        UnknownMode = 0x0,
        NoneMode = 0x1,
        VideoPreviewMode = 0x2,
        VideoEditMode = 0x4,
        SlideshowMode = 0x8,
        DVCaptureMode = 0x10,
        WebCamCaptureMode = 0x20,
        WelcomeMode = 0x40,
        OpenFileMode = 0x80
    }
}
