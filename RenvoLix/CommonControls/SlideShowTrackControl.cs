/*
 * A TrackControl subtype that adds no behaviour, so everything it does comes from the base class.
 */
namespace RenvoLix.CommonControls
{
    using System.Windows.Media.Animation;
    using System.Windows.Controls;

    internal class SlideShowTrackControl : TrackControl
    {

        #region Constructors/Destructor
        public SlideShowTrackControl()
        {

        }
        #endregion Constructors/Destructor
    }
}
