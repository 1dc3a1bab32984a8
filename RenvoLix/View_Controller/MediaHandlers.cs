namespace RenvoLix.View_Controller
{
    /// <summary>
    /// Queue MainWindow's opening of dropped or forwarded media on its dispatcher.
    /// </summary>
    public delegate bool OpenVideoWithAnimationHandler(string video);

    public delegate bool OpenPhotosHandler(string[] photos, string audio);

    public delegate void DragDropClipHandler(object videoPath);
}
