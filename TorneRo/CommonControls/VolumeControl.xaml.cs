using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace TorneRo.CommonControls
{
    /// <summary>
    /// An <see cref="UserControl"/> used to provide users
    /// with the methods for changing 
    /// and muting and unmuting volumes.
    /// </summary>
    public partial class VolumeControl : UserControl
    {
        #region Fields
        /// <summary>
        /// An identifier for the <see cref="MaxVolume"/> 
        /// dependency property.
        /// </summary>
        public static DependencyProperty MaxVolumeProperty;
        /// <summary>
        /// An identifier for the <see cref="MinVolume"/>dependency property.
        /// </summary>
        public static DependencyProperty MinVolumeProperty;
        /// <summary>
        /// An identifier for the <see cref="Volume"/> dependency property.
        /// </summary>
        public static DependencyProperty VolumeProperty;
        /// <summary>
        /// An identifier for the <see cref="TotalLevels"/> dependency property.
        /// </summary>
        public static DependencyProperty TotalLevelsProperty;
        /// <summary>
        /// An identifier for the <see cref="IsMute"/> dependency property.
        /// </summary>
        public static DependencyProperty IsMuteProperty;
        /// <summary>
        /// An identifier for the <see cref="VolumeChanged"/> routed event.
        /// </summary>
        public static RoutedEvent VolumeChangedEvent;
        /// <summary>
        /// An identifier for the <see cref="MuteChanged"/> routed event.
        /// </summary>
        public static RoutedEvent MuteChangedEvent;
        
        private Double _VolumeStep = 0.0;
        private CustomPlacement _CustomPlacement = null;
        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate an instance of <see cref="VolumeControl"/>.
        /// </summary>
        /// <remarks>
        /// Initialize <see cref="VolumeControl"/> instance.
        /// </remarks>
        public VolumeControl()
        {
            // The named elements exist only after InitializeComponent, so the handlers are
            // attached here. The slider's XAML Value of 5 is applied before this point, so
            // construction raises no VolumeChanged.
            this.InitializeComponent();
            this.CalculateStep();

            this.VolumeSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(VolumeSlider_ValueChanged);
            this.VolumeToggleButton.Checked += new RoutedEventHandler(VolumeToggleButton_Checked);
            this.VolumeToggleButton.Unchecked += new RoutedEventHandler(VolumeToggleButton_Unchecked);

            // The tooltip's Visibility binds to this same provider instance. If the resource or
            // its Data is missing, _CustomPlacement stays null and ShowToolTip does nothing.
            ObjectDataProvider obj = this.Resources["CustomPlacement"] as ObjectDataProvider;
            if (obj != null)
            {
                _CustomPlacement = obj.Data as CustomPlacement;
            }
        }

        /// <summary>
        /// The defaults match the slider's XAML range of 0 to 10 with value 5. Ten levels over that
        /// range give a step of 1.
        /// </summary>
        static VolumeControl()
        {
            PropertyMetadata p = new PropertyMetadata(10.0);
            VolumeControl.MaxVolumeProperty = DependencyProperty.Register("MaxVolume", typeof(Double), typeof(VolumeControl), p);

            PropertyMetadata p1 = new PropertyMetadata(0.0);
            VolumeControl.MinVolumeProperty = DependencyProperty.Register("MinVolume", typeof(Double), typeof(VolumeControl), p1);

            PropertyMetadata p2 = new PropertyMetadata(5.0);
            VolumeControl.VolumeProperty = DependencyProperty.Register("Volume", typeof(Double), typeof(VolumeControl), p2);

            PropertyMetadata p3 = new PropertyMetadata(10.0);
            VolumeControl.TotalLevelsProperty = DependencyProperty.Register("TotalLevals", typeof(Double), typeof(VolumeControl), p3);

            PropertyMetadata p4 = new PropertyMetadata(false);
            VolumeControl.IsMuteProperty = DependencyProperty.Register("IsMute", typeof(Boolean), typeof(VolumeControl), p4);
            // Both events bubble, so ancestors of the control can handle them.
            VolumeControl.VolumeChangedEvent = EventManager.RegisterRoutedEvent("VolumeChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<double>), typeof(VolumeControl));
            VolumeControl.MuteChangedEvent = EventManager.RegisterRoutedEvent("MuteChanged", RoutingStrategy.Bubble,
                typeof(RoutedPropertyChangedEventHandler<bool>), typeof(VolumeControl));
        }

        #endregion


        #region Methods

        /// <summary>
        /// Increases the volume with the step based on the 
        /// <see cref="TotalLevels"/>, <see cref="MinVolume"/> and 
        /// <see cref="MaxVolume"/> properties.
        /// </summary>
        public void IncreaseVolume()
        {
            // _VolumeStep is first calculated in the constructor and again by each CLR setter.
            // The Volume setter clamps the result to the range.
            this.Volume += _VolumeStep;
        }

        /// <summary>
        /// Decreases the volume with the step based on the 
        /// <see cref="TotalLevels"/>, <see cref="MinVolume"/> and 
        /// <see cref="MaxVolume"/> properties.
        /// </summary>
        public void DecreaseVolume()
        {
            this.Volume -= _VolumeStep;
        }

        /// <summary>
        /// Mutes the volume if it is not muted and unmutes the volume if it is muted.
        /// </summary>
        public void Mute()
        {
            this.IsMute = !this.IsMute;
        }

        /// <summary>
        /// Calculate how much to increase or decrease for each
        /// level of volume.
        /// </summary>
        private void CalculateStep()
        {
            try
            {
                // For example, max 10, min 0 and 10 levels give a step of 1. A range where min is
                // above max gives a negative step, which is clamped to 0.
                _VolumeStep = (this.MaxVolume - this.MinVolume) / this.TotalLevels;
                if (_VolumeStep < 0.0)
                    _VolumeStep = 0.0;

                // Writing the slider's Value can raise VolumeSlider_ValueChanged. Through that
                // handler, any setter that moves the value also unmutes and raises VolumeChanged.
                this.VolumeSlider.Maximum = this.MaxVolume;
                this.VolumeSlider.Minimum = this.MinVolume;
                this.VolumeSlider.Value = this.Volume;
                // With snap-to-tick enabled, this step is also the grid that slider values snap
                // to.
                this.VolumeSlider.TickFrequency = _VolumeStep;
            }
            catch
            {
                // If any step above throws, the step becomes 0, so IncreaseVolume and
                // DecreaseVolume become no-ops.
                _VolumeStep = 0.0;
            }
        }

        #endregion


        #region Event-handling methods

        private void VolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Moving the slider always unmutes. If the toggle was checked, this unchecks it, and
            // the Unchecked handler raises MuteChanged.
            this.IsMute = false;
            // This uses SetValue rather than the Volume setter, so CalculateStep does not write
            // back into the slider from inside its own ValueChanged. The slider's own range bounds
            // the value.
            this.SetValue(VolumeProperty, e.NewValue);
            this.OnVolumeChanged(e.OldValue, e.NewValue);
        }

        private void VolumeToggleButton_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unchecked fires only on a change from checked, so the old value is always true.
            this.SetValue(IsMuteProperty, false);
            this.OnMuteChanged(true, false);
        }

        private void VolumeToggleButton_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Checked fires only on a change from unchecked, so the old value is always false.
            this.SetValue(IsMuteProperty, true);
            this.OnMuteChanged(false, true);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the maximum value of <see cref="Volume"/>.
        /// </summary>
        /// <value>Value of the maximum <see cref="Volume"/>.</value>
        public double MaxVolume
        {
            get
            {
                return (double)this.GetValue(VolumeControl.MaxVolumeProperty);
            }
            set
            {
                this.SetValue(VolumeControl.MaxVolumeProperty, value);
                this.CalculateStep();
            }
        }

        /// <summary>
        /// Gets or sets the minimum value of <see cref="Volume"/>.
        /// </summary>
        /// <value>Value of the minimum <see cref="Volume"/>.</value>
        public double MinVolume
        {
            get
            {
                return (double)this.GetValue(VolumeControl.MinVolumeProperty);
            }
            set
            {
                this.SetValue(VolumeControl.MinVolumeProperty, value);
                this.CalculateStep();
            }
        }

        /// <summary>
        /// Gets or sets the current volume.
        /// </summary>
        /// <value>Value of the current volume.</value>
        public double Volume
        {
            get
            {
                return (double)this.GetValue(VolumeControl.VolumeProperty);
            }
            set
            {
                // Out-of-range values are clamped rather than rejected. For example, 12 with a
                // maximum of 10 stores 10.
                double newvalue = value;
                if (value > this.MaxVolume)
                    newvalue = this.MaxVolume;
                else if (value < this.MinVolume)
                    newvalue = this.MinVolume;

                this.SetValue(VolumeControl.VolumeProperty, newvalue);
                this.CalculateStep();
            }
        }

        /// <summary>
        /// Gets or sets the number of levels between <see cref="MaxVolume"/> 
        /// and <see cref="MinVolume"/>.
        /// </summary>
        /// <value>Value of the number of levels between minimum and maximum volume.</value>
        public double TotalLevels
        {
            get
            {
                return (double)this.GetValue(VolumeControl.TotalLevelsProperty);
            }
            set
            {
                this.SetValue(VolumeControl.TotalLevelsProperty, value);
                this.CalculateStep();
            }
        }

        /// <summary>
        /// Gets or sets whether the volume is mute or not.
        /// </summary>
        public bool IsMute
        {
            get
            {
                return (bool)this.GetValue(VolumeControl.IsMuteProperty);
            }
            set
            {
                this.SetValue(VolumeControl.IsMuteProperty, value);
                // Checked and Unchecked fire only when the state changes. Setting the same mute
                // state twice therefore raises MuteChanged only once.
                this.VolumeToggleButton.IsChecked = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when <see cref="Volume"/> is changed.
        /// </summary>
        /// <value>The event handler that executed when <see cref="Volume"/> is changed.</value>
        public event RoutedPropertyChangedEventHandler<double> VolumeChanged
        {
            add
            {
                this.AddHandler(VolumeControl.VolumeChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(VolumeControl.VolumeChangedEvent, value);
            }
        }

        /// <summary>
        /// Occurs when <see cref="Volume"/> is changed. 
        /// Provides a way for derived classes to handle the event without 
        /// attaching a delegate.
        /// </summary>
        /// <param name="oldValue">The old value of <see cref="Volume"/>.</param>
        /// <param name="newValue">The new value of <see cref="Volume"/>.</param>
        protected virtual void OnVolumeChanged(double oldValue, double newValue)
        {
            RoutedPropertyChangedEventArgs<double> args = new RoutedPropertyChangedEventArgs<double>(oldValue, newValue);
            args.RoutedEvent = VolumeControl.VolumeChangedEvent;
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Occurs when <see cref="IsMute"/> is changed.
        /// </summary>
        /// <value>The event handler that executed when <see cref="IsMute"/> is changed.</value>
        public event RoutedPropertyChangedEventHandler<bool> MuteChanged
        {
            add
            {
                this.AddHandler(VolumeControl.MuteChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(VolumeControl.MuteChangedEvent, value);
            }
        }

        /// <summary>
        /// Occurs when <see cref="IsMute"/> is changed. 
        /// Provides a way for derived classes to handle the event without 
        /// attaching a delegate.
        /// </summary>
        /// <param name="oldValue">The old value of <see cref="IsMute"/>.</param>
        /// <param name="newValue">The new value of <see cref="IsMute"/>.</param>
        protected virtual void OnMuteChanged(bool oldValue, bool newValue)
        {
            RoutedPropertyChangedEventArgs<bool> args = new RoutedPropertyChangedEventArgs<bool>(oldValue, newValue);
            args.RoutedEvent = VolumeControl.MuteChangedEvent;
            this.RaiseEvent(args);
        }
        #endregion

        /// <summary>
        /// Displays or hides the tooltip. Set this to false
        /// to hide the tooltip.
        /// </summary>
        /// <param name="show">Indicates whether to show the tooltip or not.</param>
        public void ShowToolTip(bool show)
        {
            if (_CustomPlacement != null)
            {
                _CustomPlacement.ShowToolTip(show);
            }
        }
    }
}
