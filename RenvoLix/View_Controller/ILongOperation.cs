namespace RenvoLix.View_Controller
{
    /// <summary>
    /// A long operation the program runs one at a time (CurLongOperation): exporting or sharing
    /// a video.
    /// </summary>
    public interface ILongOperation
    {
        void Start();

        void Terminate();
    }
}
