/*
 * Defines the delegate signatures and RoutedEventArgs types for two playhead notifications: a
 * change in whether the playhead is on a cut, and the playhead passing a cut edge, with a
 * corrected position. Both argument classes only hold values that their constructors set and that
 * stay writable.
 */
using System.Windows;

namespace RenvoLix.CommonControls
{
    public enum ExceedDirection { None, ExceedLeftEdge, ExceedRightEdge }

    public delegate void PlayheadOnCutChangedEventHandler(object sender, PlayheadOnCutChangedArgs e);

    public delegate void PlayheadExceedCutRangeEventHandler(object sender, PlayheadExceedCutRangeArgs e);

    /// <summary>
    /// Carries the playhead's on-cut state before and after the change.
    /// </summary>
    public class PlayheadOnCutChangedArgs : RoutedEventArgs
    {
        private bool _OldIsOnCut;
        private bool _NewIsOnCut;

        public PlayheadOnCutChangedArgs(bool oldIsOnCut, bool newIsOnCut)
        {
            this._OldIsOnCut = oldIsOnCut;
            this._NewIsOnCut = newIsOnCut;
        }

        /// <summary>
        /// The setter lets any handler overwrite the value on the shared args object, so handlers
        /// that run later see the changed value.
        /// </summary>
        public bool OldValue
        {
            set { _OldIsOnCut = value; }
            get { return _OldIsOnCut; }
        }

        public bool NewValue
        {
            set { _NewIsOnCut = value; }
            get { return _NewIsOnCut; }
        } 
    }

    /// <summary>
    /// Carries a direction and a corrected position for the playhead. The constructor sets both,
    /// and they stay settable afterwards.
    /// </summary>
    public class PlayheadExceedCutRangeArgs : RoutedEventArgs
    {
        private double _CorrectValue = 0;
        /// <summary>
        /// The initializer is replaced by the constructor's value, so None appears only when a
        /// caller passes it.
        /// </summary>
        private ExceedDirection _Direction = ExceedDirection.None;

        public PlayheadExceedCutRangeArgs(ExceedDirection Direction, double CorrectValue)
        {
            // The parameters share the property names, so "this." is needed to reach the
            // properties; without it each parameter would be assigned to itself.
            this.Direction = Direction;
            this.CorrectValue = CorrectValue;
        }


        public double CorrectValue
        {
            set { _CorrectValue = value; }
            get { return _CorrectValue; }
        }


        public ExceedDirection Direction
        {
            set { _Direction = value; }
            get { return _Direction; }
        }

    }

}
