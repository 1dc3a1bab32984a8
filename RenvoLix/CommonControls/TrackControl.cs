/*
 * A WPF playback track that maps a numeric range from Minimum to Maximum onto horizontal positions
 * of a playhead thumb on a canvas, where each value owns one slot of WidthPerValue pixels. Clicks
 * on the background, thumb drags, the end buttons and the Value setter all move the playhead
 * through PlayheadPosChanged, which writes Canvas.Left and then derives Value back from that
 * position. Resizing or changing the range recomputes the slot width and re-places the playhead.
 * Derived classes can attach animation clocks, which are tracked in a shared list so the started
 * and completed events fire only at the edges of a run of animations. The state is bubbling routed
 * events for drags, value changes, end clicks and animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Interaction logic for TrackControl.xaml
    /// </summary>
    public partial class TrackControl : UserControl
    {


        //window depency properties
        //value depdency can not be set in xaml, use property 
        public static DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum",
            typeof(double), typeof(TrackControl), new PropertyMetadata(10.0));

        /// <summary>
        /// UpdateMaxMin runs only when this CLR setter is used; a binding or SetValue on
        /// MaximumProperty changes the range without recomputing the slot width or moving the
        /// playhead.
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); UpdateMaxMin(); }
        }

        public static DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum",
            typeof(double), typeof(TrackControl), new PropertyMetadata(0.0));

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); UpdateMaxMin(); }
        }

        /// <summary>
        /// The default of -1 lies below the default Minimum of 0; the first UpdateMaxMin turns it
        /// into Minimum (see PlaybackPosToValue).
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(double), typeof(TrackControl), new PropertyMetadata(-1.0));

        //panel routed events
        public static RoutedEvent PlayheadDragStartedEvent = EventManager.RegisterRoutedEvent(
            "PlayheadDragStarted", RoutingStrategy.Bubble, typeof(DragStartedEventHandler), typeof(TrackControl));


        public static RoutedEvent PlayheadDragDeltaEvent = EventManager.RegisterRoutedEvent(
            "PlayheadDragDelta", RoutingStrategy.Bubble, typeof(DragDeltaEventHandler), typeof(TrackControl));


        public static RoutedEvent PlayheadDragCompletedEvent = EventManager.RegisterRoutedEvent(
            "PlayheadDragCompleted", RoutingStrategy.Bubble, typeof(DragCompletedEventHandler), typeof(TrackControl));

        /// <summary>
        /// Raised by the end buttons, background clicks and drags, but not by the Value setter or
        /// by UpdateMaxMin.
        /// </summary>
        public static RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(TrackControl));

        /// <summary>
        /// Raised by both the left and right buttons, before the playhead jumps.
        /// </summary>
        public static RoutedEvent ClickToEndEvent = EventManager.RegisterRoutedEvent(
            "ClickToEnd", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TrackControl));

        public static RoutedEvent AnimationStartedEvent = EventManager.RegisterRoutedEvent(
            "AnimationStarted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TrackControl));

        public static RoutedEvent AnimationCompletedEvent = EventManager.RegisterRoutedEvent(
            "AnimationCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TrackControl));

        //attached animation object list
        protected List<AnimationClock> _AnimationClockList = new List<AnimationClock>();

        //whether the value should be shown in the tootip when in playing mode
        private bool _ShowTip = false;

        //value to tip string convert interface
        private ITipConvert _TipConvert;

        //track width of every playback value
        protected double _WidthPerValue = 0;

        //constructor
        public TrackControl()
        {
            //load xaml component
            InitializeComponent();

            //Init Events Handler
            InitEventHandlers();

            SetBackground();
        }

        /// <summary>
        /// Called from the constructor, so an override runs before the derived class's constructor
        /// body and must not rely on fields that body sets.
        /// </summary>
        protected virtual void InitEventHandlers()
        {
            SizeChanged += TrackControl_SizeChanged;
            PlaybackBgBorder.MouseLeftButtonDown += PlaybackBgBorder_MouseLeftButtonDown;
            this.PlayheadThumb.DragStarted += PlayheadThumb_DragStarted;
            this.PlayheadThumb.DragDelta += PlayheadThumb_DragDelta;
            this.PlayheadThumb.DragCompleted += PlayheadThumb_DragCompleted;
            LeftButton.Click += LeftButton_Click;
            RightButton.Click += RightButton_Click;
        }

        #region properties
        /// <summary>
        /// Setting Value stores the value derived from the resulting position, not the value passed
        /// in, and raises no ValueChanged event.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set
            {
                if (Value == value)
                    return;

                // The current Canvas.Left is read so PlayheadPosChanged can skip the work when the
                // target position is the same.
                double playheadPos = Canvas.GetLeft(PlayheadThumb);
                double newPos = ValueToPlaybackPos(value);

                this.PlayheadPosChanged(playheadPos, newPos);
            }
        }

        //set value directly without round rectify
        protected void SetNewValueInternal(double newPos)
        {
            // Position comes first and Value is computed from it, so Value always matches a slot
            // index; for example, with a slot width of 10 a position of 37 gives Minimum + 3.
            Canvas.SetLeft(PlayheadThumb, newPos);
            this.PlaybackCanvas.UpdateLayout(); //refrash the playback bar

            //map position to value and update playhead position
            double newValue = PlaybackPosToValue(newPos);

            // SetValue is used instead of the Value setter to avoid recursing back into
            // PlayheadPosChanged.
            SetValue(ValueProperty, newValue);

            //adjust the tooltip
            if (_ShowTip)
            {
                // The tooltip receives the width left to the right of the playhead, then gets the
                // raw value text unless a TipConvert is set.
                PlayheadThumb.AjustToolTip(PlaybackBgBorder.ActualWidth - Canvas.GetLeft(this.PlayheadThumb));
                if (_TipConvert == null)
                    PlayheadThumb.OwnToolTip = newValue.ToString();
                else
                    PlayheadThumb.OwnToolTip = _TipConvert.TipFromValue(newValue);
            }
        }
        #endregion

        #region Event

        public event DragStartedEventHandler PlayheadDragStarted
        {
            add { AddHandler(PlayheadDragStartedEvent, value); }
            remove { RemoveHandler(PlayheadDragStartedEvent, value); }
        }

        protected virtual void OnPlayheadDragStarted(double horizontalOffset, double verticalOffset)
        {
            DragStartedEventArgs args = new DragStartedEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = PlayheadDragStartedEvent;
            RaiseEvent(args);
        }

        public event DragDeltaEventHandler PlayheadDragDelta
        {
            add { AddHandler(PlayheadDragDeltaEvent, value); }
            remove { RemoveHandler(PlayheadDragDeltaEvent, value); }
        }

        protected virtual void OnPlayheadDragDelta(double horizontalOffset, double verticalOffset)
        {
            DragDeltaEventArgs args = new DragDeltaEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = PlayheadDragDeltaEvent;
            RaiseEvent(args);
        }

        public event DragCompletedEventHandler PlayheadDragCompleted
        {
            add { AddHandler(PlayheadDragCompletedEvent, value); }
            remove { RemoveHandler(PlayheadDragCompletedEvent, value); }
        }

        protected virtual void OnPlayheadDragCompleted(double horizontalOffset, double verticalOffset)
        {
            // The drag is always reported as not canceled.
            DragCompletedEventArgs args = new DragCompletedEventArgs(horizontalOffset, verticalOffset, false);
            args.RoutedEvent = PlayheadDragCompletedEvent;
            RaiseEvent(args);
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value);}
            remove { RemoveHandler(ValueChangedEvent,value);}
        }

        protected virtual void OnValueChanged(double OldValue, double NewValue)
        {
            RoutedPropertyChangedEventArgs<double> args = new RoutedPropertyChangedEventArgs<double>(OldValue, NewValue);
            args.RoutedEvent = ValueChangedEvent;
            RaiseEvent(args);
        }

        public event RoutedEventHandler ClickToEnd
        {
            add { AddHandler(ClickToEndEvent, value);}
            remove{RemoveHandler(ClickToEndEvent,value);}
        }

        protected virtual void OnClickToEnd()
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = ClickToEndEvent;
            RaiseEvent(args);
        }

        public event RoutedEventHandler AnimationStarted
        {
            add { AddHandler(AnimationStartedEvent,value);}
            remove{RemoveHandler(AnimationStartedEvent,value);}
        }

        /// <summary>
        /// AttachAnimation calls this before adding the clock, so the event fires only when the
        /// first clock of a run starts.
        /// </summary>
        protected virtual void OnAnimationStarted()
        {
            //don't raise this event if there's running animation
            if (_AnimationClockList.Count >= 1)
                return;

            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = AnimationStartedEvent;
            RaiseEvent(args);
        }

        public event RoutedEventHandler AnimationCompleted
        {
            add { AddHandler(AnimationCompletedEvent, value);}
            remove{RemoveHandler(AnimationCompletedEvent,value);}
        }

        /// <summary>
        /// Fires only once the list is empty, so overlapping animations give one completed event
        /// when the last one ends or is stopped.
        /// </summary>
        protected virtual void OnAnimationCompleted()
        {
            //don't raise this event if there's running animation
            if (_AnimationClockList.Count > 0)
                return;

            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = AnimationCompletedEvent;
            RaiseEvent(args);
        }
        #endregion

        #region properies

        //whether to show tip for the value when playing
        public bool ShowTip
        {
            get { return _ShowTip; }
            set { _ShowTip = value; }
        }

        //tip convert interface,use this to modify the value string in tip
        public ITipConvert TipConvert
        {
            get { return _TipConvert; }
            set { _TipConvert = value; }
        }

        //max width of the playback bar 
        protected double MaxPlaybackTrackWidth
        {
            // This is the position of the last value's slot start, which PlaybackPosToValue maps
            // to Maximum; drags are clamped to it.
            get { return (Maximum - Minimum) * WidthPerValue; }
        }

        //how many widths per value
        public double WidthPerValue
        {
            get { return _WidthPerValue; }
            set
            {
                // A requested width is kept only if all Maximum - Minimum + 1 slots then fill the
                // border; otherwise the fill width is used. For example, with a border of 110 and
                // range 0 to 10 (11 slots), 5 gives 55 < 110 so 10 is stored, while 20 is kept.
                // UpdateMaxMin overwrites this on every resize or range change.
                if ((Maximum - Minimum + 1) * value >= PlaybackBgBorder.ActualWidth)
                    _WidthPerValue = value;
                else
                    _WidthPerValue = PlaybackBgBorder.ActualWidth / (Maximum - Minimum + 1);
            }
        }

        //current playhead postion
        public double PlayheadPos
        {
            // While an animation clock drives Canvas.Left this returns the animated value.
            get { return Canvas.GetLeft(PlayheadThumb); }
        }
        #endregion
       
        //jump to begin
        public void JumpToBegin()
        {
            // Moves to the centre of the Minimum slot and reports Minimum as the new value
            // directly rather than the one derived from the position.
            if (Value == Minimum)
                return;

            double oldValue = Value;
            double playheadPos = Canvas.GetLeft(this.PlayheadThumb);
            double newPos = ValueToPlaybackPos(Minimum);
            this.PlayheadPosChanged(playheadPos, newPos);
            OnValueChanged(oldValue, Minimum);
        }

        //jump to end
        public void JumpToEnd()
        {
            if (Value == Maximum)
                return;

            double oldValue = Value;
            double playheadPos = Canvas.GetLeft(this.PlayheadThumb);
            double newPos = ValueToPlaybackPos(Maximum);
            this.PlayheadPosChanged(playheadPos, newPos);
            OnValueChanged(oldValue, Maximum);
        }


        //stop the running animation
        public void StopAnimation()
        {
            //iterate from end
            for (int i = _AnimationClockList.Count - 1; i >= 0; i--)
            {
                // Iterating from the end keeps the remaining indices valid after each RemoveAt.
                AnimationClock clock = _AnimationClockList[i];
                clock.Controller.Stop();
                _AnimationClockList.RemoveAt(i);
                // Called after every removal, but only the last removal, leaving the list empty,
                // actually raises AnimationCompleted.
                OnAnimationCompleted();
            }
        }

        /// <summary>
        /// Only width changes matter because slot width depends only on the border's ActualWidth.
        /// </summary>
        protected virtual void TrackControl_SizeChanged(object sender,SizeChangedEventArgs e)
        {
            //adjust minimum value per width according to width change
            if (e.WidthChanged)
                UpdateMaxMin();
        }

        
      
        #region EventHandle
        //mouse down in track background
        protected virtual void PlaybackBgBorder_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            double newPos, oldPos;
            //get mouse position in playback bar
            newPos = System.Windows.Input.Mouse.GetPosition(this.PlaybackCanvas).X;
            oldPos = Canvas.GetLeft(PlayheadThumb);
            // The click position is not clamped, so a click anywhere on the canvas maps straight
            // to a slot.
            if (newPos == oldPos)
                return;

            newPos = PlayheadPosChanged(oldPos, newPos);
            if (oldPos != newPos)
            {
                // ValueChanged is raised whenever the position moves, even within one slot; with a
                // slot width of 10, moving from 35 to 38 reports 3 to 3.
                OnValueChanged(PlaybackPosToValue(oldPos), PlaybackPosToValue(newPos));
            }
            
            e.Handled = true;
        }

        //playhead drag start
        protected virtual void PlayheadThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            OnPlayheadDragStarted(e.HorizontalOffset, e.VerticalOffset);
        }

        //playhead drag move
        protected virtual void PlayheadThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double oldPos, newPos, deltaValue;
            oldPos = Canvas.GetLeft(PlayheadThumb);

            // The new position is clamped to the span from 0 to MaxPlaybackTrackWidth so the value
            // never leaves Minimum to Maximum.
            deltaValue = oldPos + e.HorizontalChange;
            if (deltaValue < 0)
                deltaValue = 0;
            else if (deltaValue > this.MaxPlaybackTrackWidth)
                deltaValue = MaxPlaybackTrackWidth;

            if (oldPos == deltaValue)
                return;

            newPos = PlayheadPosChanged(oldPos, deltaValue);

            // The slot-level values are recomputed from positions, so old and new can be equal
            // when the drag stays inside one slot.
            if (oldPos != newPos)
            {
                OnValueChanged(PlaybackPosToValue(oldPos), PlaybackPosToValue(newPos));
            }

            OnPlayheadDragDelta(e.HorizontalChange, e.VerticalChange);
            e.Handled = true;
        }

        //playheadn drag end
        protected virtual void PlayheadThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            OnPlayheadDragCompleted(e.HorizontalChange, e.VerticalChange);
        }

        protected virtual void RightButton_Click(object sender, RoutedEventArgs e)
        {
            // ClickToEnd goes out before the jump, so its handlers see the old Value.
            OnClickToEnd();
            JumpToEnd();
        }

        protected virtual void LeftButton_Click(object sender, RoutedEventArgs e)
        {
            OnClickToEnd();
            JumpToBegin();
        }
#endregion

        //adjust the minimum and maximum when maximun or minimum changed
        protected virtual void UpdateMaxMin()
        {
            //only depend on width temperarily
            _WidthPerValue = PlaybackBgBorder.ActualWidth / (Maximum - Minimum + 1);
            // Re-placing the playhead at the centre of its current value's slot snaps Value to the
            // new slot grid; with slot width 10 and the default Value -1, the position is -5,
            // (int)(-0.5) is 0, so Value becomes Minimum.
            SetNewValueInternal(ValueToPlaybackPos(Value));
            this.PlaybackCanvas.UpdateLayout(); //refrash the playback bar

        }

        protected virtual void SetBackground()
        {
            // Only the orange background is shown; derived classes can override to choose another.
            NoneBG.Visibility = System.Windows.Visibility.Collapsed;
            OrangeBG.Visibility = System.Windows.Visibility.Visible;
            PinstripeBG.Visibility = System.Windows.Visibility.Collapsed;
        }

        //animate playhead position
        protected AnimationClock AnimateElementPos(UIElement element,double fromPos,double toPos)
        {
            DoubleAnimation anim = new DoubleAnimation();
            anim.From = fromPos;
            anim.To = toPos;
            anim.Duration = new Duration(new TimeSpan(0, 0, 0, 1, 0));
            // With FillBehavior.Stop, Canvas.Left falls back to its non-animated value after the
            // one-second run, so the caller must also set the final position itself.
            anim.FillBehavior = FillBehavior.Stop;

            AnimationClock clock = anim.CreateClock();
            element.ApplyAnimationClock(Canvas.LeftProperty, clock);
            return clock;
        }

        protected double PlaybackPosToValue(double dbPos)
        {
            // The cast truncates toward zero, so each slot's pixels map to one value; with slot
            // width 10 and Minimum 0, positions 30 to 39.9 all give 3.
            return (int)(dbPos / WidthPerValue) + Minimum;
        }

        protected double ValueToPlaybackPos(double dbValue)
        {
            // Returns the centre of the value's slot; with slot width 10 and Minimum 0, value 3
            // gives 35, which maps back to 3.
            return (dbValue - Minimum) * WidthPerValue + WidthPerValue / 2;
        }

        //play pos chaged,no matter by playing animation or user dragging ,this method should be called
        protected virtual double PlayheadPosChanged(double oldPos,double newPos)
        {
            // All position changes funnel through here; the return value is the position actually
            // applied, which callers compare with the old one before raising ValueChanged.
            if (newPos == oldPos)
                return oldPos;

            if (oldPos != newPos)
            {
                SetNewValueInternal(newPos);
            }

            return newPos;
        }

        //compare two double value
        protected bool DoubleValueLessThan(double value1, double value2)
        {
            // A tolerance of 0.00001 treats nearly equal doubles as not less; for example,
            // 1.000001 is not less than 1.000002.
            return value1 - value2 < -0.00001;
        }

        protected bool DoubleValueMoreThan(double value1, double value2)
        {
            return value1 - value2 > 0.00001;
        }

        //attach animation to track object
        protected void AttachAnimation(AnimationClock animationClock)
        {
            // OnAnimationStarted runs before the clock is added so it sees the list as it was
            // before this animation.
            OnAnimationStarted();
            animationClock.Completed += new EventHandler(AnimationClock_Completed);
            _AnimationClockList.Add(animationClock);
        }

        protected void AnimationClock_Completed(object sender,EventArgs e)
        {
            // Removing the clock first lets OnAnimationCompleted find the list empty once the last
            // tracked clock finishes.
            _AnimationClockList.Remove(sender as AnimationClock);
            OnAnimationCompleted();
        }
    }
}
