using System.ComponentModel;
using System.Windows;

namespace TorneRo.CommonControls
{
    /// <summary>
    /// Source object for the slider tooltip's Visibility binding. Change notification lets the
    /// binding update after ShowToolTip.
    /// </summary>
    public class CustomPlacement : INotifyPropertyChanged
    {
        // _ShowToolTip holds the current visibility of the tooltip
        private Visibility _ShowToolTip = Visibility.Visible;

        /// <summary>
        /// Gets or sets the visibility of the tooltip.
        /// </summary>
        public Visibility ToolTipVisibility
        {
            get { return _ShowToolTip; }
            set
            {
                // The event is raised even when the value is unchanged.
                _ShowToolTip = value;
                /* Let's raise an event, so others know about our change. */
                NotifyPropertyChanged("ToolTipVisibility");
            }
        }

        /// <summary>
        /// Displays or hides the tooltip. Set this to false
        /// to hide the tooltip.
        /// </summary>
        /// <param name="show">Indicates whether to show the tooltip or not.</param>
        public void ShowToolTip(bool show)
        {
            // Hidden still reserves the tooltip's layout space, where Collapsed would not.
            if (show)
                ToolTipVisibility = Visibility.Visible;
            else
                ToolTipVisibility = Visibility.Hidden;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private void NotifyPropertyChanged(string info)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
