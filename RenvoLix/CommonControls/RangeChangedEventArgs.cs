/*
 * Carries a single Delta value for a routed range-changed event, together with a matching handler
 * delegate. The value can be changed after construction.
 */
using System.Windows;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// RangeChangedEventArgs
    /// </summary>
    public class RangeChangedEventArgs : RoutedEventArgs
    {
        private double _Delta;

        public RangeChangedEventArgs(double Delta)
        {
            _Delta = Delta;
        }

        public double Delta
        {
            get
            {
                return _Delta;
            }
            set
            {
                _Delta = value;
            }
        }

    }//RangeChangedEventArgs

    /// <summary>
    /// Handler signature for events raised with these arguments.
    /// </summary>
    public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
}
