/*
 * Shows a resizable mask on a canvas whose left and right extents are grown or shrunk by
 * IncreaseLeftRange and InCreaseRightRange within min and max bounds. The extents are tracked in
 * the CurrentLeftRange and CurrentRightRange dependency properties, and each change resizes or
 * moves MaskBorder and raises bubbling routed events with the delta actually applied. Right-button
 * drags on the control and drags of the edge thumbs are passed on as their own routed events
 * without changing any range, so resizing is left to whoever handles them. The Type setter picks
 * the active background layer and thumb pair, and the thumb visibility and glow members act on
 * that choice, so Type should be set before they are used. Flash storyboards, glow storyboards and
 * a one-second width animation give visual feedback.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace RenvoLix.CommonControls
{
    public partial class SimpleScreenMaskControl : UserControl
    {
        /// <summary>
        /// Flash storyboards are looked up from the control's resources when a flash starts. A
        /// non-null value marks a flash that the matching End method can stop, and the field is
        /// cleared once it has been stopped.
        /// </summary>
        private Storyboard _LeftFlashStoryboard = null;
        private Storyboard _RightFlashStoryboard = null;
        /// <summary>
        /// AnimateWidth replaces the animation and the clock built from it on each call.
        /// _IsInAnimation is set to true when an animation begins and is reset by the Completed
        /// handler attached to that clock.
        /// </summary>
        private DoubleAnimation _Animation = null;
        private AnimationClock _AnimationClock = null;
        private bool _IsInAnimation = false;

        /// <summary>
        /// Backing value for Type. It starts as Deleted, but SetBackground runs only from the Type
        /// setter, so the visuals and the current thumbs are not set up until Type has been
        /// assigned once.
        /// </summary>
        private ScreenMaskType _ScreenMaskType = ScreenMaskType.Deleted;

        /// <summary>
        /// These are the thumbs whose visibility IsLeftThumbShown and IsRightThumbShown read and
        /// write. SetBackground points them at the orange thumbs for Kept and at the plain thumbs
        /// for Deleted and its default, and leaves them unchanged for the other types. They stay
        /// null until then.
        /// </summary>
        private Thumb _curLeftThumb = null;
        private Thumb _curRightThumb = null;

        /// <summary>
        /// These hold the cursors the plain thumbs had before PreviewMark disabled them and forced
        /// an arrow, so that Deleted can put the original cursors back.
        /// </summary>
        private Cursor _leftThumbCursor = null;
        private Cursor _rightThumbCursor = null;

        /// <summary>
        /// Holds the last value given to IsGlowing. It is kept even when the current Type has no
        /// glow storyboard.
        /// </summary>
        private bool _isGlowing = false;

        #region Constructors

        /// <summary>
        /// Registers the dependency properties and routed events once for the type, before any
        /// instance exists. Range maximums default to Double.MaxValue, so the max clamps in
        /// IncreaseLeftBorder and IncreaseRightBorder do not trigger for ordinary values. Minimums
        /// and current ranges default to 0, and StepFrequency defaults to 1. Every event bubbles,
        /// so a parent element can handle them for all masks inside it.
        /// </summary>
        static SimpleScreenMaskControl()
        {
            PropertyMetadata metadataMaxLeftRange = new PropertyMetadata(
                Double.MaxValue
                );

            MaxLeftRangeProperty = DependencyProperty.Register("MaxLeftRange",
                                                           typeof(double),
                                                           typeof(SimpleScreenMaskControl),
                                                           metadataMaxLeftRange);

            PropertyMetadata metadataMaxRightRange = new PropertyMetadata(
                Double.MaxValue
                );

            MaxRightRangeProperty = DependencyProperty.Register("MaxRightRange",
                                                           typeof(double),
                                                           typeof(SimpleScreenMaskControl),
                                                           metadataMaxRightRange);

            PropertyMetadata metadataMinLeftRange = new PropertyMetadata(
                0.0d
                );

            MinLeftRangeProperty = DependencyProperty.Register("MinLeftRange",
                                                           typeof(double),
                                                           typeof(SimpleScreenMaskControl),
                                                           metadataMinLeftRange);

            PropertyMetadata metadataMinRightRange = new PropertyMetadata(
                0.0d
                );

            MinRightRangeProperty = DependencyProperty.Register("MinRightRange",
                                                           typeof(double),
                                                           typeof(SimpleScreenMaskControl),
                                                           metadataMinRightRange);

            PropertyMetadata metadataCurrentLeftRange = new PropertyMetadata(
                0.0d
                );

            // The CLR wrapper for this property has no setter. Within this class the value is
            // changed only by IncreaseLeftBorder, which keeps it in step with MaskBorder's width
            // and Canvas.Left.
            CurrentLeftRangeProperty = DependencyProperty.Register(
                                                            "CurrentLeftRange",
                                                             typeof(double),
                                                             typeof(SimpleScreenMaskControl),
                                                             metadataCurrentLeftRange);

            PropertyMetadata metadataCurrentRightRange = new PropertyMetadata(
                0.0d
                );

            CurrentRightRangeProperty = DependencyProperty.Register(
                                                           "CurrentRightRange",
                                                           typeof(double),
                                                           typeof(SimpleScreenMaskControl),
                                                           metadataCurrentRightRange);


            PropertyMetadata metadataStepFrequency = new PropertyMetadata(
                1.0d
                );

            StepFrequencyProperty = DependencyProperty.Register("StepFrequency",
                                                           typeof(double),
                                                           typeof(SimpleScreenMaskControl),
                                                           metadataStepFrequency);

            // Create the DragStarted RoutedEvent token.
            DragStartedEvent = EventManager.RegisterRoutedEvent(
                                                "DragStarted",              // name
                                                RoutingStrategy.Bubble,     // routing strategy
                                                typeof(DragStartedEventHandler),  // event handler type
                                                typeof(SimpleScreenMaskControl));        // owner of event

            // Create the DragDelta RoutedEvent token.
            DragDeltaEvent = EventManager.RegisterRoutedEvent(
                                                "DragDelta",              // name
                                                RoutingStrategy.Bubble,     // routing strategy
                                                typeof(DragDeltaEventHandler),  // event handler type
                                                typeof(SimpleScreenMaskControl));        // owner of event

            // Create the DragCompleted RoutedEvent token.
            DragCompletedEvent = EventManager.RegisterRoutedEvent(
                                                "DragCompleted",              // name
                                                RoutingStrategy.Bubble,     // routing strategy
                                                typeof(DragCompletedEventHandler),  // event handler type
                                                typeof(SimpleScreenMaskControl));        // owner of event

            // The left and right edge thumbs each get their own set of events. These reuse the
            // Thumb drag handler types, so handlers receive the same argument shapes as for the
            // whole-mask drag events.
            LeftEdgeDragStartedEvent = EventManager.RegisterRoutedEvent(
                                        "LeftEdgeDragStarted",              // name
                                        RoutingStrategy.Bubble,     // routing strategy
                                        typeof(DragStartedEventHandler),  // event handler type
                                        typeof(SimpleScreenMaskControl));        // owner of event

            // Create the DragDelta RoutedEvent token.
            LeftEdgeDragDeltaEvent = EventManager.RegisterRoutedEvent(
                                                "LeftEdgeDragDelta",              // name
                                                RoutingStrategy.Bubble,     // routing strategy
                                                typeof(DragDeltaEventHandler),  // event handler type
                                                typeof(SimpleScreenMaskControl));        // owner of event

            // Create the DragCompleted RoutedEvent token.
            LeftEdgeDragCompletedEvent = EventManager.RegisterRoutedEvent(
                                                "LeftEdgeDragCompleted",              // name
                                                RoutingStrategy.Bubble,     // routing strategy
                                                typeof(DragCompletedEventHandler),  // event handler type
                                                typeof(SimpleScreenMaskControl));        // owner of event


            RightEdgeDragStartedEvent = EventManager.RegisterRoutedEvent(
                                        "RightEdgeDragStarted",              // name
                                        RoutingStrategy.Bubble,     // routing strategy
                                        typeof(DragStartedEventHandler),  // event handler type
                                        typeof(SimpleScreenMaskControl));        // owner of event

            // Create the DragDelta RoutedEvent token.
            RightEdgeDragDeltaEvent = EventManager.RegisterRoutedEvent(
                                                "RightEdgeDragDelta",              // name
                                                RoutingStrategy.Bubble,     // routing strategy
                                                typeof(DragDeltaEventHandler),  // event handler type
                                                typeof(SimpleScreenMaskControl));        // owner of event

            // Create the DragCompleted RoutedEvent token.
            RightEdgeDragCompletedEvent = EventManager.RegisterRoutedEvent(
                                                "RightEdgeDragCompleted",              // name
                                                 RoutingStrategy.Bubble,     // routing strategy
                                                 typeof(DragCompletedEventHandler),  // event handler type
                                                 typeof(SimpleScreenMaskControl));        // owner of event

  
            // IncreaseLeftBorder raises both CurrentLeftRangeChanged and LeftRangeChangeDelta with
            // the same delta. The Started and Completed range events carry plain RoutedEventArgs
            // with no data.
            CurrentLeftRangeChangedEvent = EventManager.RegisterRoutedEvent(
                            "CurrentLeftRangeChanged",              // name
                              RoutingStrategy.Bubble,     // routing strategy
                              typeof(RangeChangedEventHandler),  // event handler type
                              typeof(SimpleScreenMaskControl));        // owner of event

            CurrentRightRangeChangedEvent = EventManager.RegisterRoutedEvent(
                            "CurrentRightRangeChanged",              // name
                              RoutingStrategy.Bubble,     // routing strategy
                              typeof(RangeChangedEventHandler),  // event handler type
                              typeof(SimpleScreenMaskControl));        // owner of event

             LeftRangeChangeStartedEvent = EventManager.RegisterRoutedEvent(
                            "LeftRangeChangeStarted",              // name
                              RoutingStrategy.Bubble,     // routing strategy
                              typeof(RoutedEventHandler),  // event handler type
                              typeof(SimpleScreenMaskControl));        // owner of event

            LeftRangeChangeDeltaEvent = EventManager.RegisterRoutedEvent(
                "LeftRangeChangeDelta",              // name
                  RoutingStrategy.Bubble,     // routing strategy
                  typeof(RangeChangedEventHandler),  // event handler type
                  typeof(SimpleScreenMaskControl));        // owner of event

            LeftRangeChangeCompletedEvent = EventManager.RegisterRoutedEvent(
        "LeftRangeChangeCompleted",              // name
          RoutingStrategy.Bubble,     // routing strategy
          typeof(RoutedEventHandler),  // event handler type
          typeof(SimpleScreenMaskControl));        // owner of event

            RightRangeChangeStartedEvent = EventManager.RegisterRoutedEvent(
        "RighftRangeChangeStarted",              // name
          RoutingStrategy.Bubble,     // routing strategy
          typeof(RoutedEventHandler),  // event handler type
          typeof(SimpleScreenMaskControl));        // owner of event

            RightRangeChangeDeltaEvent = EventManager.RegisterRoutedEvent(
                "RightRangeChangeDelta",              // name
                  RoutingStrategy.Bubble,     // routing strategy
                  typeof(RangeChangedEventHandler),  // event handler type
                  typeof(SimpleScreenMaskControl));        // owner of event

            RightRangeChangeCompletedEvent = EventManager.RegisterRoutedEvent(
        "RightRangeChangeCompleted",              // name
          RoutingStrategy.Bubble,     // routing strategy
          typeof(RoutedEventHandler),  // event handler type
          typeof(SimpleScreenMaskControl));        // owner of event


           
        }

        #endregion

        /// <summary>
        /// InitializeComponent builds the elements declared in XAML, such as MaskBorder, the thumbs
        /// and the background layers, which the rest of the class uses by name. Nothing in this
        /// class may touch those elements before it runs.
        /// </summary>
        public SimpleScreenMaskControl()
        {
            InitializeComponent();

        }

        #region DependencyProperties
        /// <summary>
        /// These identifiers are assigned in the static constructor, which the runtime runs before
        /// the type is first used.
        /// </summary>
        public static DependencyProperty StepFrequencyProperty;
        public static DependencyProperty MaxLeftRangeProperty;
        public static DependencyProperty MinLeftRangeProperty;
        public static DependencyProperty CurrentLeftRangeProperty;
        public static DependencyProperty MaxRightRangeProperty;
        public static DependencyProperty MinRightRangeProperty;
        public static DependencyProperty CurrentRightRangeProperty;

        public double StepFrequency
        {
            get
            {
                return (double)this.GetValue(StepFrequencyProperty);
            }
            set
            {
                this.SetValue(StepFrequencyProperty, value);
            }
        }

        public double MaxLeftRange
        {
            get
            {
                return (double)this.GetValue(MaxLeftRangeProperty);
            }
            set
            {
                this.SetValue(MaxLeftRangeProperty, value);
            }
        }
        public double MinLeftRange
        {
            get
            {
                return (double)this.GetValue(MinLeftRangeProperty);
            }
            set
            {
                this.SetValue(MinLeftRangeProperty, value);
            }
        }
        /// <summary>
        /// Read-only wrapper. The value is written with SetValue by IncreaseLeftBorder, which also
        /// moves and widens MaskBorder, so the range and the mask on screen stay in step.
        /// </summary>
        public double CurrentLeftRange
        {
            get
            {
                return (double)this.GetValue(CurrentLeftRangeProperty);
            }
        }

        public double MaxRightRange
        {
            get
            {
                return (double)this.GetValue(MaxRightRangeProperty);
            }
            set
            {
                this.SetValue(MaxRightRangeProperty, value);
            }
        }
        public double MinRightRange
        {
            get
            {
                return (double)this.GetValue(MinRightRangeProperty);
            }
            set
            {
                this.SetValue(MinRightRangeProperty, value);
            }
        }
        /// <summary>
        /// Read-only wrapper. In this class the value is written by IncreaseRightBorder, which
        /// widens MaskBorder to the right without moving it.
        /// </summary>
        public double CurrentRightRange
        {
            get
            {
                return (double)this.GetValue(CurrentRightRangeProperty);
            }
        }
        #endregion

        #region Public Events
        // Provide CLR accessors for the event
        public event DragStartedEventHandler DragStarted
        {
            // Forwards to the routed event, so adding a handler with += on this event or with
            // AddHandler and DragStartedEvent puts it in the same handler list.
            add { AddHandler(DragStartedEvent, value); }
            remove { RemoveHandler(DragStartedEvent, value); }
        }

        // This method raises the DragStarted event
        protected virtual void OnDragStarted(double horizontalOffset, double verticalOffset)
        {
            // Each raiser builds fresh args and sets RoutedEvent before calling RaiseEvent,
            // because RaiseEvent routes by the event named in the args.
            DragStartedEventArgs args = new DragStartedEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = DragStartedEvent;
            RaiseEvent(args);
        }

        // Provide CLR accessors for the event
        public event DragDeltaEventHandler DragDelta
        {
            add { AddHandler(DragDeltaEvent, value); }
            remove { RemoveHandler(DragDeltaEvent, value); }
        }

        // This method raises the DragDelta event
        protected virtual void OnDragDelta(double horizontalOffset, double verticalOffset)
        {
            DragDeltaEventArgs args = new DragDeltaEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = DragDeltaEvent;
            RaiseEvent(args);
        }

        // Provide CLR accessors for the event
        public event DragCompletedEventHandler DragCompleted
        {
            add { AddHandler(DragCompletedEvent, value); }
            remove { RemoveHandler(DragCompletedEvent, value); }
        }

        // This method raises the DragCompleted event
        protected virtual void OnDragCompleted(double horizontalOffset, double verticalOffset)
        {
            // The third argument, canceled, is passed as false for every completed drag raised by
            // this method.
            DragCompletedEventArgs args = new DragCompletedEventArgs(horizontalOffset, verticalOffset, false);
            args.RoutedEvent = DragCompletedEvent;
            RaiseEvent(args);
        }


        public event RangeChangedEventHandler CurrentLeftRangeChanged
        {
            add { AddHandler(CurrentLeftRangeChangedEvent, value); }
            remove { RemoveHandler(CurrentLeftRangeChangedEvent, value); }
        }
        protected virtual void OnCurrentLeftRangeChanged(double Delta)
        {
            // Delta is the signed amount the left range actually moved after clamping, not the
            // step that was requested. For example, a request of +8 with only 5 left before
            // MaxLeftRange reports 5.
            RangeChangedEventArgs args = new RangeChangedEventArgs(Delta);
            args.RoutedEvent = CurrentLeftRangeChangedEvent;
            RaiseEvent(args);
        }

        public event RangeChangedEventHandler CurrentRightRangeChanged
        {
            add { AddHandler(CurrentRightRangeChangedEvent, value); }
            remove { RemoveHandler(CurrentRightRangeChangedEvent, value); }
        }
        protected virtual void OnCurrentRightRangeChanged(double Delta)
        {
            RangeChangedEventArgs args = new RangeChangedEventArgs(Delta);
            args.RoutedEvent = CurrentRightRangeChangedEvent;
            RaiseEvent(args);
        }

        public event RoutedEventHandler LeftRangeChangeStarted
        {
            add { AddHandler(LeftRangeChangeStartedEvent, value); }
            remove { RemoveHandler(LeftRangeChangeStartedEvent, value); }
        }
        protected virtual void OnLeftRangeChangeStarted()
        {
            // Carries no data, so handlers read CurrentLeftRange when they need the value.
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = LeftRangeChangeStartedEvent;
            RaiseEvent(args);
        }

        public event RangeChangedEventHandler LeftRangeChangeDelta
        {
            add { AddHandler(LeftRangeChangeDeltaEvent, value); }
            remove { RemoveHandler(LeftRangeChangeDeltaEvent, value); }
        }
        protected virtual void OnLeftRangeChangeDelta(double delta)
        {
            RangeChangedEventArgs args = new RangeChangedEventArgs(delta);
            args.RoutedEvent = LeftRangeChangeDeltaEvent;
            RaiseEvent(args);
        }

        public event RoutedEventHandler LeftRangeChangeCompleted
        {
            add { AddHandler(LeftRangeChangeCompletedEvent, value); }
            remove { RemoveHandler(LeftRangeChangeCompletedEvent, value); }
        }
        protected virtual void OnLeftRangeChangeCompleted()
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = LeftRangeChangeCompletedEvent;
            RaiseEvent(args);
        }


        public event RoutedEventHandler RightRangeChangeStarted
        {
            add { AddHandler(RightRangeChangeStartedEvent, value); }
            remove { RemoveHandler(RightRangeChangeStartedEvent, value); }
        }
        protected virtual void OnRightRangeChangeStarted()
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = RightRangeChangeStartedEvent;
            RaiseEvent(args);
        }

        public event RangeChangedEventHandler RightRangeChangeDelta
        {
            add { AddHandler(RightRangeChangeDeltaEvent, value); }
            remove { RemoveHandler(RightRangeChangeDeltaEvent, value); }
        }
        protected virtual void OnRightRangeChangeDelta(double delta)
        {
            // The delta is negative when the right range shrinks. DecreaseRightBorder passes its
            // clamped amount to IncreaseRightBorder as a negative step, and that amount arrives
            // here unchanged.
            RangeChangedEventArgs args = new RangeChangedEventArgs(delta);
            args.RoutedEvent = RightRangeChangeDeltaEvent;
            RaiseEvent(args);
        }

        public event RoutedEventHandler RightRangeChangeCompleted
        {
            add { AddHandler(RightRangeChangeCompletedEvent, value); }
            remove { RemoveHandler(RightRangeChangeCompletedEvent, value); }
        }
        protected virtual void OnRightRangeChangeCompleted()
        {
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = RightRangeChangeCompletedEvent;
            RaiseEvent(args);
        }

        public event DragStartedEventHandler LeftEdgeDragStarted
        {
            add { AddHandler(LeftEdgeDragStartedEvent, value); }
            remove { RemoveHandler(LeftEdgeDragStartedEvent, value); }
        }

        protected virtual void OnLeftEdgeDragStarted(double horizontalOffset, double verticalOffset)
        {
            DragStartedEventArgs args = new DragStartedEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = LeftEdgeDragStartedEvent;
            RaiseEvent(args);
        }

        public event DragDeltaEventHandler LeftEdgeDragDelta
        {
            add { AddHandler(LeftEdgeDragDeltaEvent, value); }
            remove { RemoveHandler(LeftEdgeDragDeltaEvent, value); }
        }

        protected virtual void OnLeftEdgeDragDelta(double horizontalOffset, double verticalOffset)
        {
            DragDeltaEventArgs args = new DragDeltaEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = LeftEdgeDragDeltaEvent;
            RaiseEvent(args);
        }

        public event DragCompletedEventHandler LeftEdgeDragCompleted
        {
            add { AddHandler(LeftEdgeDragCompletedEvent, value); }
            remove { RemoveHandler(LeftEdgeDragCompletedEvent, value); }
        }

        protected virtual void OnLeftEdgeDragCompleted(double horizontalOffset, double verticalOffset)
        {
            // The X and Y values are the thumb's total changes over the drag, as relayed by
            // LeftThumb_DragCompleted. They are placed in HorizontalChange and VerticalChange of
            // the new args.
            DragCompletedEventArgs args = new DragCompletedEventArgs(horizontalOffset, verticalOffset, false);
            args.RoutedEvent = LeftEdgeDragCompletedEvent;
            RaiseEvent(args);
        }

        public event DragStartedEventHandler RightEdgeDragStarted
        {
            add { AddHandler(RightEdgeDragStartedEvent, value); }
            remove { RemoveHandler(RightEdgeDragStartedEvent, value); }
        }

        protected virtual void OnRightEdgeDragStarted(double horizontalOffset, double verticalOffset)
        {
            DragStartedEventArgs args = new DragStartedEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = RightEdgeDragStartedEvent;
            RaiseEvent(args);
        }

        public event DragDeltaEventHandler RightEdgeDragDelta
        {
            add { AddHandler(RightEdgeDragDeltaEvent, value); }
            remove { RemoveHandler(RightEdgeDragDeltaEvent, value); }
        }

        protected virtual void OnRightEdgeDragDelta(double horizontalOffset, double verticalOffset)
        {
            DragDeltaEventArgs args = new DragDeltaEventArgs(horizontalOffset, verticalOffset);
            args.RoutedEvent = RightEdgeDragDeltaEvent;
            RaiseEvent(args);
        }

        public event DragCompletedEventHandler RightEdgeDragCompleted
        {
            add { AddHandler(RightEdgeDragCompletedEvent, value); }
            remove { RemoveHandler(RightEdgeDragCompletedEvent, value); }
        }

        protected virtual void OnRightEdgeDragCompleted(double horizontalOffset, double verticalOffset)
        {
            DragCompletedEventArgs args = new DragCompletedEventArgs(horizontalOffset, verticalOffset, false);
            args.RoutedEvent = RightEdgeDragCompletedEvent;
            RaiseEvent(args);
        }
        #endregion

        #region Public Attached Events

        /// <summary>
        /// These identifiers are assigned in the static constructor. The CLR event wrappers above
        /// add and remove handlers through them.
        /// </summary>
        public static RoutedEvent DragStartedEvent;

        public static RoutedEvent DragDeltaEvent;

        public static RoutedEvent DragCompletedEvent;

        public static RoutedEvent CurrentLeftRangeChangedEvent;
        public static RoutedEvent CurrentRightRangeChangedEvent;

        public static RoutedEvent LeftRangeChangeStartedEvent;
        public static RoutedEvent LeftRangeChangeDeltaEvent;
        public static RoutedEvent LeftRangeChangeCompletedEvent;

        public static RoutedEvent RightRangeChangeStartedEvent;
        public static RoutedEvent RightRangeChangeDeltaEvent;
        public static RoutedEvent RightRangeChangeCompletedEvent;

        public static RoutedEvent LeftEdgeDragStartedEvent;

        public static RoutedEvent LeftEdgeDragDeltaEvent;

        public static RoutedEvent LeftEdgeDragCompletedEvent;

        public static RoutedEvent RightEdgeDragStartedEvent;

        public static RoutedEvent RightEdgeDragDeltaEvent;

        public static RoutedEvent RightEdgeDragCompletedEvent;

        #endregion

        #region Private Event Handlers
        /// <summary>
        /// Starts a mask drag with the right mouse button. The press point is kept for the total
        /// reported in ThisMouseRightButtonUp and also seeds lastPos, so the first move delta is
        /// measured from the press point. Capturing the mouse on MaskBorder keeps move and up input
        /// coming to the mask when the pointer leaves it. DragStarted is raised with zero offsets,
        /// not with the press position.
        /// </summary>
        private void ThisMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            startPos = Mouse.GetPosition(this);
            lastPos = startPos;
            Mouse.Capture(MaskBorder);
            OnDragStarted(0, 0);
        }

        /// <summary>
        /// lastPos moves on with every move, which gives per-step deltas. startPos stays at the
        /// press point, which gives the drag's total. Both points are in this control's
        /// coordinates.
        /// </summary>
        Point lastPos;
        Point startPos;
        /// <summary>
        /// Raises DragDelta only while the right button is held, so plain mouse moves over the mask
        /// are ignored. For example, a press at (100,20) followed by moves to (104,20) and then
        /// (110,21) gives deltas of (4,0) and (6,1).
        /// </summary>
        private void ThisMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.RightButton == MouseButtonState.Pressed)
            {
                Point curPos = Mouse.GetPosition(this);
                double DeltaX = curPos.X - lastPos.X;
                double DeltaY = curPos.Y - lastPos.Y;
                    
                lastPos=curPos;
                OnDragDelta(DeltaX, DeltaY);

            }
        }

     
        /// <summary>
        /// Reports the whole drag measured from the press point. A press at (100,20) and a release
        /// at (110,21) give (10,1), which equals the sum of the move deltas. Capture is released
        /// before the event is raised, so handlers run with the mouse free.
        /// </summary>
        private void ThisMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point curPos = Mouse.GetPosition(this);
            double DeltaX = curPos.X - startPos.X;
            double DeltaY = curPos.Y - startPos.Y;
            Mouse.Capture(null);
            OnDragCompleted(DeltaX, DeltaY);
        }


        // Left thumb raises the left edge drag events
        void LeftThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The thumb's change values are passed on unchanged. Nothing here applies them to a
            // range or a width; resizing happens only when IncreaseLeftRange is called.
            OnLeftEdgeDragCompleted(e.HorizontalChange, e.VerticalChange);
        }
        void LeftThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            OnLeftEdgeDragDelta(e.HorizontalChange, e.VerticalChange);
        }
        void LeftThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Start events pass the thumb's press offsets, while the delta and completed events
            // pass changes.
            OnLeftEdgeDragStarted(e.HorizontalOffset, e.VerticalOffset);
        }

        // Right thumb raises the right edge drag events
        void RightThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Relays the right thumb in the same way as the left one. Nothing here alters
            // CurrentRightRange; only InCreaseRightRange does that.
            OnRightEdgeDragCompleted(e.HorizontalChange, e.VerticalChange);
        }
        void RightThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            OnRightEdgeDragDelta(e.HorizontalChange, e.VerticalChange);
        }
        void RightThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            OnRightEdgeDragStarted(e.HorizontalOffset, e.VerticalOffset);
        }

        #endregion

        #region Event Methods
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Focus is taken before the base handler runs, so a left click on the mask moves
            // keyboard focus to it. The event is not marked handled here.
            this.Focus();
            base.OnMouseLeftButtonDown(e);
        }
        #endregion
       
        #region Private Methods


        /// <summary>
        /// Routes by sign. Zero and positive amounts grow the range through IncreaseLeftBorder, and
        /// negative amounts shrink it by their magnitude through DecreaseLeftBorder. A delta of
        /// zero still goes through IncreaseLeftBorder and raises both change events with a zero
        /// delta. Math.Sign throws ArithmeticException for NaN.
        /// </summary>
        public void IncreaseLeftRange(double dbDelta)
        {
            if (!(Math.Sign(dbDelta) < 0))
            {
                IncreaseLeftBorder(dbDelta);
            }
            else
            {
                DecreaseLeftBorder(-dbDelta);
            }
 
        }
        /// <summary>
        /// Uses the same sign routing as IncreaseLeftRange, applied to the right range and its own
        /// min and max.
        /// </summary>
        public void InCreaseRightRange(double dbDelta)
        {
            if (!(Math.Sign(dbDelta) < 0))
            {
                IncreaseRightBorder(dbDelta);
            }
            else
            {
                DecreaseRightBorder(-dbDelta);
            }
        }

        /// <summary>
        /// The storyboard is looked up on each call, so a missing resource, or one that is not a
        /// Storyboard, does nothing. Begin is called with isControllable true, which the later
        /// Stop(this) needs in order to take effect. Calling this again while a flash runs restarts
        /// it.
        /// </summary>
        public void StartLeftFlashTimeline()
        {
            _LeftFlashStoryboard = this.Resources["LeftFlashTimeline"] as Storyboard;
            if (_LeftFlashStoryboard != null)
                _LeftFlashStoryboard.Begin(this, true);
        }

        /// <summary>
        /// Stops only a flash this instance started and then forgets it, so a second call does
        /// nothing.
        /// </summary>
        public void EndLeftFlashTimeline()
        {
            if (_LeftFlashStoryboard != null)
            {
                _LeftFlashStoryboard.Stop(this);
                _LeftFlashStoryboard = null;
            }

        }
        public void StartRightFlashTimeline()
        {
            _RightFlashStoryboard = this.Resources["RightFlashTimeline"] as Storyboard;
            if (_RightFlashStoryboard != null)
                _RightFlashStoryboard.Begin(this, true);
        }

        public void EndRightFlashTimeline()
        {
            if (_RightFlashStoryboard != null)
            {
                _RightFlashStoryboard.Stop(this);
                _RightFlashStoryboard = null;
            }
        }

        /// <summary>
        /// Shows the background layer for the type and chooses the current thumbs. Kept shows the
        /// orange layer, SpliceMask shows the splice layer, and SpliceMark hides every layer.
        /// PreviewMark shows the pinstripe layer with the plain thumbs disabled and given arrow
        /// cursors. Deleted and any other value show the pinstripe layer with the plain thumbs
        /// enabled.
        /// </summary>
        private void SetBackground(ScreenMaskType type)
        {
            switch (type)
            {
                case ScreenMaskType.Kept:
                    PinstripeBG.Visibility = Visibility.Hidden;
                    OrangeBG.Visibility = Visibility.Visible;
                    SpliceMaskBG.Visibility = Visibility.Hidden;
                    // Only Kept and Deleted (with the default case) assign the current thumbs.
                    // SpliceMask, SpliceMark and PreviewMark keep whichever pair an earlier call
                    // chose.
                    _curLeftThumb = OrangeLeftThumb;
                    _curRightThumb = OrangeRightThumb;
                    break;

                case ScreenMaskType.SpliceMask:
                    PinstripeBG.Visibility = Visibility.Hidden;
                    OrangeBG.Visibility = Visibility.Hidden;
                    SpliceMaskBG.Visibility = Visibility.Visible;
                    break;
                case ScreenMaskType.SpliceMark:
                    PinstripeBG.Visibility = Visibility.Hidden;
                    OrangeBG.Visibility = Visibility.Hidden;
                    SpliceMaskBG.Visibility = Visibility.Hidden;
                    break;
                case ScreenMaskType.PreviewMark:
                    PinstripeBG.Visibility = Visibility.Visible;
                    OrangeBG.Visibility = Visibility.Hidden;
                    SpliceMaskBG.Visibility = Visibility.Hidden;
                    // The cursors are saved only while the thumbs are still enabled. This stops a
                    // second PreviewMark in a row from overwriting the saved cursors with the
                    // arrow set below.
                    if (LeftThumb.IsEnabled)
                    {
                        _leftThumbCursor = LeftThumb.Cursor;
                        _rightThumbCursor = RightThumb.Cursor;
                    }
                    LeftThumb.IsEnabled = false;
                    RightThumb.IsEnabled = false;
                    LeftThumb.Cursor = Cursors.Arrow;
                    RightThumb.Cursor = Cursors.Arrow;
                    break;
                case ScreenMaskType.Deleted:
                default:
                    PinstripeBG.Visibility = Visibility.Visible;
                    OrangeBG.Visibility = Visibility.Hidden;
                    SpliceMaskBG.Visibility = Visibility.Hidden;
                    _curLeftThumb = LeftThumb;
                    _curRightThumb = RightThumb;
                    // Mirrors the save above by restoring the cursors only after a PreviewMark has
                    // disabled the thumbs. If Deleted is reached without an earlier PreviewMark,
                    // the current cursors stay.
                    if (!LeftThumb.IsEnabled)
                    {
                        LeftThumb.Cursor = _leftThumbCursor;
                        RightThumb.Cursor = _rightThumbCursor;
                    }
                    LeftThumb.IsEnabled = true;
                    RightThumb.IsEnabled = true;
                    break;
            }
            // The thumb fill depends on the type alone: SpliceMark uses the splice brush and every
            // other type uses the gray one. A missing resource yields null through the as cast,
            // and that null is what gets assigned.
            if (type == ScreenMaskType.SpliceMark)
            {
                LeftThumb.Background = Resources["SpliceBGBrush"] as System.Windows.Media.Brush;
                RightThumb.Background = Resources["SpliceBGBrush"] as System.Windows.Media.Brush;
            }
            else
            {
                LeftThumb.Background = Resources["GrayBGBrush"] as System.Windows.Media.Brush;
                RightThumb.Background = Resources["GrayBGBrush"] as System.Windows.Media.Brush;
            }
        }

        /// <summary>
        /// Grows the left range, or shrinks it when the step is negative. The mask's right edge
        /// stays fixed because MaskBorder is widened and its Canvas.Left moved back by the same
        /// amount. Only the top is clamped here; DecreaseLeftBorder applies the lower clamp before
        /// calling in with a negative step.
        /// </summary>
        private void IncreaseLeftBorder(double dbStep)
        {

            double dbCurLeftWidth = CurrentLeftRange + dbStep; //+ increase
            // Example with current 10 and max 15: a step of 3 gives 13, which is under the max, so
            // 3 is applied. A step of 8 gives 18, so only 15 - 10 = 5 is applied and the range
            // ends at exactly 15. With current 20 and max 15, the applied amount is -5 and the
            // range drops back to the max.
            if (dbCurLeftWidth >= MaxLeftRange)
            {//up to max
                dbCurLeftWidth = MaxLeftRange - CurrentLeftRange;
            }
            else
            {
                dbCurLeftWidth = dbStep;
            }
            // Width and Left change by the same amount in opposite directions. A +5 step on a mask
            // at Left 100 and Width 50 gives Left 95 and Width 55, so the right edge stays at 150.
            MaskBorder.Width += dbCurLeftWidth;
            Canvas.SetLeft(MaskBorder, (Canvas.GetLeft(MaskBorder) - dbCurLeftWidth));

            // The value is written with SetValue because the CLR property has no setter. It uses
            // the same applied amount as the width, so the range and the size on screen stay
            // matched. The events are raised after the value is stored, so handlers see the new
            // CurrentLeftRange.
            SetValue(CurrentLeftRangeProperty, (double)GetValue(CurrentLeftRangeProperty) + dbCurLeftWidth);
            OnCurrentLeftRangeChanged(dbCurLeftWidth);
            OnLeftRangeChangeDelta(dbCurLeftWidth);
        }


        /// <summary>
        /// Shrinks the left range by dbStep, which callers pass as a positive amount. The result
        /// may not fall below MinLeftRange, and the amount removed may not exceed CurrentLeftRange,
        /// so the range never goes negative even when the minimum is negative. With current 10, min
        /// 4 and step 8, the result 2 is under 4, so 6 is removed. With current 3, min -5 and step
        /// 6, 6 is kept and then capped to 3.
        /// </summary>
        private void DecreaseLeftBorder(double dbStep)
        {
            double dbCurLeftWidth = CurrentLeftRange - dbStep;
            if (dbCurLeftWidth < MinLeftRange)
            {
                dbCurLeftWidth = CurrentLeftRange - MinLeftRange;
            }
            else
            {
                dbCurLeftWidth = dbStep;
            }

            if (CurrentLeftRange < dbCurLeftWidth)
            {
                dbCurLeftWidth = CurrentLeftRange;
            }

            // Passing the negative amount reuses the width, position, value and event steps of
            // IncreaseLeftBorder. Its max check cannot fire for a negative amount while
            // CurrentLeftRange is under MaxLeftRange.
            IncreaseLeftBorder(-dbCurLeftWidth);
        }

        /// <summary>
        /// Counterpart for the right side. Only MaskBorder.Width changes and Canvas.Left stays put,
        /// so the left edge is fixed and the mask grows or shrinks on the right. The same top clamp
        /// applies: with current 2, max 6 and step 7, the amount applied is 4.
        /// </summary>
        private void IncreaseRightBorder(double dbStep)
        {
            double dbCurRightWidth = CurrentRightRange + dbStep;

            if (dbCurRightWidth >= MaxRightRange)
            {
                dbCurRightWidth = MaxRightRange - CurrentRightRange;
            }
            else
            {
                dbCurRightWidth = dbStep;
            }
            MaskBorder.Width += dbCurRightWidth;

            SetValue(CurrentRightRangeProperty, (double)GetValue(CurrentRightRangeProperty) + dbCurRightWidth);

            OnCurrentRightRangeChanged(dbCurRightWidth);
            OnRightRangeChangeDelta(dbCurRightWidth);
        }

        /// <summary>
        /// Animates MaskBorder's width from fromWidth to toWidth over one second. FillBehavior.Stop
        /// means the width returns to MaskBorder's non-animated value when the animation ends, so a
        /// caller that wants to keep the end width must set it. Starting a new animation on the
        /// same property replaces any animation already running.
        /// </summary>
        public AnimationClock AnimateWidth(double fromWidth, double toWidth)
        {
            _Animation = new DoubleAnimation();
            _Animation.From = fromWidth;
            _Animation.To = toWidth;
            _Animation.Duration = new Duration(TimeSpan.FromSeconds(1));
            _Animation.FillBehavior = FillBehavior.Stop;
            _AnimationClock = _Animation.CreateClock();
            // Attaches _WidthAnimationClock_Completed to the clock that is returned to the caller.
            // That handler is what sets IsInAnimation back to false.
            _AnimationClock.Completed += new EventHandler(_WidthAnimationClock_Completed);

            _IsInAnimation = true;
            MaskBorder.BeginAnimation(Canvas.WidthProperty, _Animation);

            return _AnimationClock;
        }

        /// <summary>
        /// Clears the flag that AnimateWidth set.
        /// </summary>
        private void _WidthAnimationClock_Completed(object sender, EventArgs e)
        {
            _IsInAnimation = false;
        }

        /// <summary>
        /// Right-side counterpart of DecreaseLeftBorder, using the same two clamps. With current 5,
        /// min 2 and step 4, the result 1 is under 2, so 3 is removed and the range ends at 2.
        /// </summary>
        private void DecreaseRightBorder(double dbStep)
        {
            double dbCurRightWidth = CurrentRightRange - dbStep;

            if (dbCurRightWidth < MinRightRange)
            {
                dbCurRightWidth = CurrentRightRange - MinRightRange;
            }
            else
            {
                dbCurRightWidth = dbStep;
            }

            if (CurrentRightRange < dbCurRightWidth)
            {
                dbCurRightWidth = CurrentRightRange;
            }

            IncreaseRightBorder(-dbCurRightWidth);
        }
        #endregion

        #region Public Properties

        private double _CenterPosition = 0;
        public double CenterPosition
        {
            get
            {
                return _CenterPosition;
            }
            set
            {
                _CenterPosition = value;
            }
        }
        /// <summary>
        /// Reads true from the moment AnimateWidth starts an animation until the Completed handler
        /// on its clock runs.
        /// </summary>
        public bool IsInAnimation
        {
            get
            {
                return _IsInAnimation;
            }
        }

        /// <summary>
        /// Setting Type always re-runs SetBackground, even for the same value, which reapplies
        /// layer visibility, the thumb choice and the thumb brushes. It does not stop or restart a
        /// glow that was started for the previous type.
        /// </summary>
        public ScreenMaskType Type
        {
            get
            {
                return _ScreenMaskType;
            }
            set
            {
                _ScreenMaskType = value;
                SetBackground(_ScreenMaskType);
            }
        }

        /// <summary>
        /// Reads and sets the visibility of the current left thumb chosen by SetBackground. Before
        /// any Type assignment there is no current thumb, so the getter returns false and the
        /// setter does nothing. Hiding uses Hidden, so the thumb keeps its layout space.
        /// </summary>
        public bool IsLeftThumbShown
        {
            get
            {
                if (_curLeftThumb == null)
                    return false;

                return (_curLeftThumb.Visibility == Visibility.Visible);
            }
            set
            {
                if (_curLeftThumb != null)
                {
                    _curLeftThumb.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Behaves like IsLeftThumbShown but uses the current right thumb, so it also reads false
        /// until Type has chosen a thumb.
        /// </summary>
        public bool IsRightThumbShown
        {
            get
            {
                if (_curRightThumb == null)
                    return false;

                return (_curRightThumb.Visibility == Visibility.Visible);
            }
            set
            {
                if (_curRightThumb != null)
                {
                    _curRightThumb.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Each set stores the flag and calls DoGlowing, so setting true again begins the glow
        /// storyboard again.
        /// </summary>
        public bool IsGlowing
        {
            get
            {
                return _isGlowing;
            }
            set
            {
                _isGlowing = value;
                DoGlowing(value);
            }
        }

        /// <summary>
        /// Picks the glow storyboard and rectangles for the current Type: the orange set for Kept
        /// and the pinstripe set for Deleted. Other types return without changing anything. The
        /// same rectangle is passed as the containing object to both Begin and Stop, so Stop
        /// reaches the storyboard started for it. Exceptions are caught and ignored, and the
        /// highlight visibility is set before the storyboard call, so it holds even if that call
        /// throws.
        /// </summary>
        private void DoGlowing(bool glowing)
        {
            try
            {
                Storyboard storyboard = null;
                Rectangle rectangle = null;
                Rectangle hightlightRectangle = null;
                switch (this.Type)
                {
                    case ScreenMaskType.Kept:
                        storyboard = this.BackgroundsGrid.Resources["OrangeBGGlowingTimeline"] as Storyboard;
                        rectangle = OrangeBackgroundRectangle;
                        hightlightRectangle = HighlightOrangeRectangle;
                        break;
                    case ScreenMaskType.Deleted:
                        storyboard = this.BackgroundsGrid.Resources["PrinstripeGlowingTimeline"] as Storyboard;
                        rectangle = PrinstripeBackgroundRectangle;
                        hightlightRectangle = HighlightPrinstripeRectangle;
                        break;

                    default:
                        return;
                }
                if (glowing)
                {
                    hightlightRectangle.Visibility = Visibility.Visible;
                    storyboard.Begin(rectangle, true);
                }
                else
                {
                    hightlightRectangle.Visibility = Visibility.Hidden;
                    storyboard.Stop(rectangle);
                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }

}
