/*
 * Video-sharing operation exposed through ILongOperation. Its description comes from the
 * application's resources, and it reports that it should not terminate and cannot resume.
 */
namespace RenvoLix.View_Controller
{
    using System.Windows;
    using RenvoLix.Model;
    using RenvoLix.Utilities;
    using RenvoLix.CommonControls;

    public sealed class ShareVideo : ILongOperation
    {
        #region Constructors
        public ShareVideo()
        {
        }
        #endregion Constructors

        #region Methods

        #region ILongOperation Members

        public string Description
        {
            // The resource is looked up on each read, and the as cast yields null if SharingVideo
            // is missing or is not a string.
            get { return Application.Current.Resources["SharingVideo"] as string; }
        }

        public bool ShouldTerminate
        {
            get { return false; }
        }

        public bool CanResume
        {
            get { return false; }
        }

        public void Terminate()
        {

        }

        public void Suspend()
        {

        }

        public void Resume()
        {

        }

        public void Start()
        {

        }

        #endregion ILongOperation Members

        #endregion Methods
    }
}
