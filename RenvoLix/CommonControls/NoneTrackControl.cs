/*
 * A TrackControl variant that is disabled from construction and wires no event handlers, because
 * its override is empty. It shows only the NoneBG background and hides the orange and pinstripe
 * ones.
 */
namespace RenvoLix.CommonControls
{
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using System.Windows;
    
    internal class NoneTrackControl : TrackControl
    {
        #region Constructors/Destructor
        public NoneTrackControl()
        {
            this.IsEnabled = false;
        }

        #endregion Constructors/Destructor
        #region Methods
        protected override void InitEventHandlers()
        {
        }

        protected override void SetBackground()
        {
            this.NoneBG.Visibility = Visibility.Visible;
            this.OrangeBG.Visibility = Visibility.Hidden;
            this.PinstripeBG.Visibility = Visibility.Hidden;
        }
        #endregion Methods
    }
}
