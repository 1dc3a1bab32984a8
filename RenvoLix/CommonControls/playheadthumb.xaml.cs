/*
 * Turns drag notifications from an inner element into this control's own bubbling DragStarted,
 * DragDelta and DragCompleted routed events, and shows an optional tip text beside it. The private
 * playheadThumb_ handlers take the incoming drag arguments and pass their numbers to the protected
 * On methods, which build fresh event args and raise them from this control. The routed events and
 * the OwnToolTip property are registered once in the static constructor and shared by every
 * instance. OwnToolTip shows or hides tipTextBlock, and AjustToolTip moves it to the left or right
 * of the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Interaction logic for PlayheadThumb.xaml
    /// </summary>
    public partial class PlayheadThumb : UserControl
    {
        public event DragStartedEventHandler DragStarted
        {
            add { this.AddHandler(DragStartedEvent, value); }
            remove { this.RemoveHandler(DragStartedEvent, value); }
        }
        protected virtual void OnDragStarted(double horizontalOffset, double verticalOffset)
        {
            // We always want to raise the actual DragstartedEvent.
            //
            DragStartedEventArgs args = new DragStartedEventArgs(horizontalOffset, verticalOffset);
            // RaiseEvent needs the args to name the event they belong to, so this must be set
            // before the call.
            args.RoutedEvent = DragStartedEvent;
            RaiseEvent(args);
        }

        public event DragDeltaEventHandler DragDelta
        {
            add { this.AddHandler(DragDeltaEvent, value); }
            remove { this.RemoveHandler(DragDeltaEvent, value); }
        }

        protected virtual void OnDragDelta(double horizontalOffset, double verticalOffset)
        {
            // We always want to raise the actual DragdeltaEvent.
            //
            DragDeltaEventArgs args = new DragDeltaEventArgs(horizontalOffset, verticalOffset);
            // These numbers are the change since the previous delta, not a running offset, because
            // playheadThumb_DragDelta passes HorizontalChange and VerticalChange.
            args.RoutedEvent = DragDeltaEvent;
            RaiseEvent(args);
        }
        public event DragCompletedEventHandler DragCompleted
        {
            add { this.AddHandler(DragCompletedEvent, value); }
            remove { this.RemoveHandler(DragCompletedEvent, value); }
        }

        protected virtual void OnDragCompleted(double horizontalOffset, double verticalOffset)
        {
            // We always want to raise the actual DragcompletedEvent.
            //
            DragCompletedEventArgs args = new DragCompletedEventArgs(horizontalOffset, verticalOffset, false);
            // The cancelled flag is always passed as false, so listeners cannot tell a cancelled
            // drag from a finished one.
            args.RoutedEvent = DragCompletedEvent;
            RaiseEvent(args);
        }
        public static RoutedEvent DragStartedEvent;
        public static RoutedEvent DragDeltaEvent;
        public static RoutedEvent DragCompletedEvent;
        public static DependencyProperty OwnToolTipProperty;
        static PlayheadThumb()
        {
            // The default of an empty string is the same case the OwnToolTip setter treats as no
            // tip.
            PropertyMetadata pmOTTP = new PropertyMetadata("");
            OwnToolTipProperty = DependencyProperty.Register("OwnToolTip", typeof(string), typeof(PlayheadThumb), pmOTTP);

            // Bubble routing lets any ancestor handle these events by name, not only code that
            // holds a reference to this control.
            DragStartedEvent = EventManager.RegisterRoutedEvent(
                "DragStarted", RoutingStrategy.Bubble,
                typeof(DragStartedEventHandler), typeof(PlayheadThumb));
            DragDeltaEvent = EventManager.RegisterRoutedEvent(
                "DragDelta", RoutingStrategy.Bubble,
                typeof(DragDeltaEventHandler), typeof(PlayheadThumb));
            DragCompletedEvent = EventManager.RegisterRoutedEvent(
                "DragCompleted", RoutingStrategy.Bubble,
                typeof(DragCompletedEventHandler), typeof(PlayheadThumb));
        }
        public PlayheadThumb()
        {
            InitializeComponent();
        }
        #region Drag Event
        private void playheadThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // The start event reports the drag's starting offset, while delta and completed report
            // changes.
            OnDragStarted(e.HorizontalOffset, e.VerticalOffset);
        }

        private void playheadThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            OnDragDelta(e.HorizontalChange, e.VerticalChange);
        }

        private void playheadThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            OnDragCompleted(e.HorizontalChange, e.VerticalChange);
        }
        #endregion
        #region Glowing Method
        private bool _isGlowing = false;

        public bool IsGlowing
        {
            get
            {
                return this._isGlowing;
            }
            set
            {
                // The field is stored before DoGlowing runs, so the getter already returns the new
                // value during that call.
                this._isGlowing = value;
                this.DoGlowing(value);
            }
        }
        private void DoGlowing(bool glowing)
        {
           
        }
        #endregion
        #region Own tips
        public string OwnToolTip
        {
            get { return (string)this.GetValue(OwnToolTipProperty); }
            set {
                this.SetValue(OwnToolTipProperty, value);
                // Null and empty are both treated as no tip, and Collapsed means the text block
                // takes no layout space.
                if (value == null || value.Equals(String.Empty))
                {
                    tipTextBlock.Visibility = Visibility.Collapsed;
                    tipTextBlock.Text = String.Empty;
                }
                else
                {
                    tipTextBlock.Visibility = Visibility.Visible;
                    tipTextBlock.Text = value;
                }
            }
        }

        public void AjustToolTip(double rightRange)
        {
            // For example, a tip 80 wide with only 50 of room on the right gets Left = -(13+80) =
            // -93, so it ends 13 to the left of the origin; otherwise it starts 13 to the right.
            if (this.tipTextBlock.ActualWidth > rightRange)
            {
               Canvas.SetLeft(this.tipTextBlock, -(13+this.tipTextBlock.ActualWidth));
            }
            else
            {
                Canvas.SetLeft(this.tipTextBlock, 13);
            }
        }
        #endregion
        
    } 
}
