using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using WPFInput = System.Windows.Input;

using RenvoLix.CommonControls;
using RenvoLix.Utilities;
using RenvoLix.Model.VideoCoreAdapter;

namespace RenvoLix
{
	/// <summary>
	/// Slide Mode Dialog
	/// </summary>
	public partial class SlideModeDialog : Window
	{
		#region Field
		private ClockGroup _ClockGroup = null;
		private Storyboard _OnClosingStoryboard = null;

		private bool _DialogResult = false;

		/// <summary>
		/// Matches DateRadio being checked in XAML. That Checked event fires inside
		/// InitializeComponent, before Radio_Checked is attached.
		/// </summary>
		private SLIDESHOW_MODE _SlideMode = SLIDESHOW_MODE.SLIDE_DATE;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public SlideModeDialog()
		{
			InitializeComponent();

			// Initialize handler for Click event
			OKButton.Click += new RoutedEventHandler(OKButton_Click);
			CancelButton.Click += new RoutedEventHandler(CancelButton_Click);
			ShuffledRadio.Checked += new RoutedEventHandler(Radio_Checked);
			DateRadio.Checked += new RoutedEventHandler(Radio_Checked);
			AddedRadio.Checked += new RoutedEventHandler(Radio_Checked);

			// Close by pressing ESC key.
			PreviewKeyDown += new WPFInput.KeyEventHandler(SlideModeDialog_PreviewKeyDown);
			if (UtilityFunctions.IsTUDBuild())
			{
				UtilityFunctions.SetVisualTreeFont(LayoutRoot);
			}
		}

		void SlideModeDialog_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == WPFInput.Key.Escape)
			{
				OnCancel();
			}
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the Mode
		/// </summary>
		public SLIDESHOW_MODE SlideMode
		{
			get { return _SlideMode; }
		}
		#endregion

		#region Event handler
		/// <summary>
		/// Handle Radio button Checked event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Radio_Checked(object sender, RoutedEventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;

			// The sender is compared by reference against the named radio buttons.
			if (radioButton == ShuffledRadio)
			{
				_SlideMode = SLIDESHOW_MODE.SLIDE_SHUFFLE;
			}
			else if (radioButton == DateRadio)
			{
				_SlideMode = SLIDESHOW_MODE.SLIDE_DATE;
			}
			else if (radioButton == AddedRadio)
			{
				_SlideMode = SLIDESHOW_MODE.SLIDE_ADDED;
			}
		}

		/// <summary>
		/// Handle OK button Clck event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OKButton_Click(object sender, RoutedEventArgs e)
		{
			OnOK();
		}

		/// <summary>
		/// Handle Cancel button Clck event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			OnCancel();
		}

		/// <summary>
		/// Invoke when clicked OK button
		/// </summary>
		private void OnOK()
		{
			// Ignore event if playing timeline
			if (_ClockGroup == null)
			{
				// A non-null _ClockGroup means the fade-out is running. Repeated OK, Cancel or
				// Escape presses are ignored, so the first choice stands.
				_DialogResult = true;
				// Run unload timeline
				StartUnloadTimeline();
			}
		}

		/// <summary>
		/// Invoke when clicked Cancel button
		/// </summary>
		private void OnCancel()
		{
			// Ignore event if playing timeline
			if (_ClockGroup == null)
			{
				_DialogResult = false;
				// Run unload timeline
				StartUnloadTimeline();
			}
		}
		#endregion

		#region Private attributes

		/// <summary>
		/// Start unload Storyboard
		/// </summary>
		private void StartUnloadTimeline()
		{
			// Without this resource no clock is created and the dialog never closes.
			_OnClosingStoryboard = this.Resources["UnloadTimeline"] as Storyboard;
			if (_OnClosingStoryboard != null)
			{
				_OnClosingStoryboard.Begin(this, true);

				// The clock is never cleared, so after the first OK or Cancel all further input is
				// ignored.
				_ClockGroup = _OnClosingStoryboard.CreateClock();
				_ClockGroup.Completed += new System.EventHandler(ClockGroup_Completed);
			}
		}

		#endregion

		/// <summary>
		/// Handle event Completed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ClockGroup_Completed(object sender, System.EventArgs e)
		{
			// Closing dialog
			DialogResult = _DialogResult;
			Close();
		}

	}
}
