/*
 * Runs a video export behind a modal progress dialog and closes it with an animation when the
 * export completes, fails or is cancelled. The constructor hands the path (plus the limit when
 * uploading) to the exporter, fits the project name into the title and subscribes to the
 * exporter's progress, completion and error events. The ExportVideo operation itself starts only
 * when the load storyboard's clock completes. Exporter callbacks are re-posted through the
 * Dispatcher before they touch the progress bar or texts. The unload clock's completion sets
 * DialogResult from _DialogResult and clears the current long operation.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using RenvoLix.CommonControls;
using RenvoLix.Model;
using RenvoLix.Model.VideoCoreAdapter;
using RenvoLix.Utilities;

using SystemWindowsInput = System.Windows.Input;

namespace RenvoLix.View_Controller
{
	/// <summary>
	/// Interaction logic for TrascodingDialog.xaml
	/// </summary>
	public partial class TranscodingDialog : Window
	{
		/// <summary>
		/// Delegate types used only to wrap handlers for Dispatcher.BeginInvoke.
		/// </summary>
		private delegate void CompleteVideoExport();
		private delegate void UpdateVideoPosition(Time Position);
		private delegate void _OnPlaybackError(int lErrorCode);

		private IDocument _Project = null;
		private string _ExportVideoPath = null;
		/// <summary>
		/// Applied as DialogResult when the unload animation finishes; true only after a completion
		/// that was not preceded by an abort.
		/// </summary>
		private bool _DialogResult = false;
		/// <summary>
		/// Non-null while the load or unload animation runs; OnCancel and OnPlaybackError do
		/// nothing while it is set.
		/// </summary>
		private ClockGroup _ClockGroup = null;
		private Storyboard _OnClosingStoryboard = null;
		/// <summary>
		/// Cleared by CompleteExport so that progress callbacks arriving afterwards no longer move
		/// the bar.
		/// </summary>
		private bool _UpdatePositon = true;
		
		private IExporter _Exporter= null;
		
		private ILongOperation _ExportOperation = null;

		private bool _Upload = false;


		/// <summary>
		/// Set by cancel or error so that a completion arriving afterwards does not report success.
		/// </summary>
		private bool _Aborting = false;

		public bool IsExportError
		{
			get { return _IsExportError; }
		}

		private bool _IsExportError = false;

		LimitedCondition _limit;

		/// <summary>
		/// Set on the first error so that later error callbacks show no further alert.
		/// </summary>
		private bool _bErrorOccured = false;

		public TranscodingDialog(IDocument project, IExporter exporter, string exportPath, bool bHighQuality, bool bUpload, LimitedCondition limit)
		{
			InitializeComponent();
			Closing +=  new System.ComponentModel.CancelEventHandler(TranscodingDialog_Closing);
			_Project = project;

			_Exporter = exporter;

			_ExportVideoPath = exportPath;

			_Upload = bUpload;
			_limit = limit;

			// Runs before the Loaded handler is attached, so the exporter is configured and
			// subscribed before the load animation can start the export.
			InitializeExport();
			if (UtilityFunctions.IsTUDBuild())
			{
				UtilityFunctions.SetVisualTreeFont(transcodingDialog);
			}
			Loaded += new RoutedEventHandler(TranscodingDialog_Loaded);
			Unloaded += new RoutedEventHandler(TranscodingDialog_Unloaded);
			PreviewKeyDown += new SystemWindowsInput.KeyEventHandler(TranscodingDialog_PreviewKeyDown);



		}

		void TranscodingDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		void TranscodingDialog_PreviewKeyDown(object sender, SystemWindowsInput.KeyEventArgs e)
		{
			if (e.Key == SystemWindowsInput.Key.Escape)
			{
				OnCancel();
			}
		}

		bool InitializeExport()
		{
			// With no path, the alert is shown and false is returned before the exporter is called
			// or subscribed; the caller ignores the return value.
			if (_ExportVideoPath == null)
			{
				UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
					Application.Current.Resources["ErrExportVideo"] as string, AlertDialog.AlertButtons.AB_OK);
				return false;
			}

			if (_Upload)
			{
				_Exporter.Export(_ExportVideoPath, _limit);
			}
			else
			{
				_Exporter.Export(_ExportVideoPath);
			}

			string title = System.IO.Path.GetFileNameWithoutExtension(_Project.FilePath);
			if (title == null)
			{
				title = string.Empty;
			}

			// Check text size
			FormattedText text = new FormattedText(title, CultureInfo.CurrentCulture, dialogTitle2.FlowDirection,
					new Typeface(dialogTitle2.FontFamily, dialogTitle2.FontStyle, dialogTitle2.FontWeight, dialogTitle2.FontStretch), dialogTitle2.FontSize, Brushes.White);

			if (text.Width <= dialogTitle2.Width)
			{
				dialogTitle2.Text = title;
			}
			else
			{
				// Drops one trailing character per pass and appends "..." until the measured width
				// fits dialogTitle2.Width; if no prefix fits, the title text is left unchanged.
				for (int index = title.Length - 1; index >= 0; index--)
				{
					string shrinkTitle = title.Substring(0, index) + "...";
					text = new FormattedText(shrinkTitle, CultureInfo.CurrentCulture, dialogTitle2.FlowDirection,
						new Typeface(dialogTitle2.FontFamily, dialogTitle2.FontStyle, dialogTitle2.FontWeight, dialogTitle2.FontStretch), dialogTitle2.FontSize, Brushes.White);
					if (text.Width <= dialogTitle2.Width)
					{
						dialogTitle2.Text = shrinkTitle;
						break;
					}
				}
			}
			progressText.Text = GetCompletedText(0);

			if (_Upload)
			{
				instructions.Text = string.Format(Application.Current.Resources["UploadInstructions"] as string, Application.Current.Resources["ApplicationName"] as string);
			}

			// Duration is passed as a frame count; GetTotalDurationText converts it back to
			// seconds with the project's time base.
			totalDurationText.Text = GetTotalDurationText(_Exporter.Duration.FrameNumber);

			_Exporter.NotifyExportProgress += new NotifyExportProgressHandler(NotifyExportProgress);
			_Exporter.NotifyExportComplete +=new NotifyExportCompleteHandler(NotifyExportComplete);

			// Handle error heandler
			_Exporter.NotifyExportError += new NotifyExportErrorHandler(NotifyExportError);

			return true;
		}

		// Export SDK exception.
		private void NotifyExportError(int lErrorCode)
		{

			// Send priority places the error handler ahead of other queued dispatcher work, and it
			// runs on the dialog's thread.
			Dispatcher.BeginInvoke(DispatcherPriority.Send, new _OnPlaybackError(OnPlaybackError), lErrorCode);
		}


		public void OnPlaybackError(int lErrorCode)
		{
			// To avoid more message box dialogs
			if (_bErrorOccured)
				return;

			_bErrorOccured = true;

			if (_ClockGroup == null)
			{
				AlertDialog.ReturnButton result;
				_IsExportError = true;
				result =
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
					Application.Current.Resources["ErrMsgOnTranscoding"] as string, AlertDialog.AlertButtons.AB_OK);

				_Aborting = true;
				// Clearing the current long operation before the unload animation detaches the
				// export operation from the application-wide slot.
				CurLongOperation.Current.LongOperation = null;

				_DialogResult = false;

				StartUnloadTimeline();
			}
		}
		

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			OnCancel();
		}

		protected virtual void OnCancel()
		{

			if (_ClockGroup == null)
			{
				AlertDialog.ReturnButton result;
				result =
					UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
					Application.Current.Resources["MsgConfirmCancel"] as string, AlertDialog.AlertButtons.AB_YESNO);
				if (result == AlertDialog.ReturnButton.RB_YES)
				{
					_Aborting = true;
					
					if (_ExportOperation != null)
					{
						// The operation exists only after the load animation finished; a null
						// check covers a failed start.
						_ExportOperation.Terminate();
					}
					CurLongOperation.Current.LongOperation = null;

					_DialogResult = false;
					StartUnloadTimeline();
				}
			}
		}


		private void TranscodingDialog_Loaded(object sender, RoutedEventArgs e)
		{
			StartLoadTimeline();
			
		}

		private void TranscodingDialog_Unloaded(object sender, RoutedEventArgs e)
		{
			_Exporter.NotifyExportProgress -= new NotifyExportProgressHandler(NotifyExportProgress);
			_Exporter.NotifyExportComplete -= new NotifyExportCompleteHandler(NotifyExportComplete);
		}

		private void NotifyExportComplete()
		{
			Dispatcher.BeginInvoke(DispatcherPriority.Send, new CompleteVideoExport( CompleteExport));
		}

		private void CompleteExport()
		{
			// Cleared first so that queued progress posts stop updating while the bar is forced to
			// its maximum below.
			_UpdatePositon = false;

			if (_Aborting == false)
			{
				_DialogResult = true;
			}
			
			progressText.Text = Application.Current.Resources["Completed"] as string;
			
			CancelButton.IsEnabled = false;

			progressBar.Value = progressBar.Maximum;

			StartUnloadTimeline();
		}

		private void NotifyExportProgress(Time current, Time total)
		{
			if (_UpdatePositon)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Send, new UpdateVideoPosition(PreviewUpdateSliderPosition), current);
			}
		}

		private void PreviewUpdateSliderPosition(Time current)
		{
			// Scales elapsed seconds to the bar range, e.g. 12.5 s of a 50 s export with Maximum
			// 100 gives 25.
			progressBar.Value = current.Seconds / _Exporter.Duration.Seconds * progressBar.Maximum;
			progressText.Text = GetCompletedText(current.FrameNumber);
		}

		/// <summary>
		/// Builds "label: H hours, M minutes, S seconds, N frames", omitting zero parts; e.g. 3725
		/// s gives 1 hour, 2 minutes, 5 seconds, and 0 s gives "0 seconds". Fractional seconds are
		/// truncated by the uint cast.
		/// </summary>
		private string GetTotalDurationText(uint totalDurationFrm)
		{
			Time totalDuration = _Project.CreateTime();
			totalDuration.FrameNumber = totalDurationFrm;
			uint totalSec = (uint)totalDuration.Seconds;

			uint hours = totalSec / 3600;
			totalSec %= 3600;
			uint minutes = totalSec / 60;
			totalSec %= 60;

			bool previousPart = false;

			System.Text.StringBuilder totalText = new System.Text.StringBuilder();

			totalText.Append(string.Format("{0}: ", Application.Current.Resources["TotalDuration"]));
			if (hours != 0)
			{
				totalText.Append(string.Format("{0} {1}", hours, Application.Current.Resources["Hours"] as string));
				previousPart = true;
			}
			if (minutes != 0)
			{
				// The separator is written only after an earlier part, so a lone minutes value has
				// no leading comma.
				if (previousPart) totalText.Append(", ");
				totalText.Append(string.Format("{0} {1}", minutes, Application.Current.Resources["Minutes"] as string));
				previousPart = true;
			}
			if (totalSec != 0)
			{
				if (previousPart) totalText.Append(", ");
				totalText.Append(string.Format("{0} {1}", totalSec, Application.Current.Resources["Seconds"] as string));
				previousPart = true;
			}
			// When every part was zero, an explicit "0" seconds part keeps the text from ending at
			// the label.
			if (!previousPart)
			{
				totalText.Append("0 ");
				totalText.Append( Application.Current.Resources["Seconds"] as string);
			}

			totalText.Append(", ");
			totalText.Append(string.Format("{0} {1}", totalDurationFrm, Application.Current.Resources["Frames"] as string));

			return totalText.ToString();
		}

		/// <summary>
		/// Same layout as GetTotalDurationText, labelled with the Completed resource instead of
		/// TotalDuration.
		/// </summary>
		private string GetCompletedText(uint completedFrm)
		{
			Time complete = _Project.CreateTime();
			complete.FrameNumber = completedFrm;
			uint completeSec = (uint)complete.Seconds;

			uint hours = completeSec / 3600;
			completeSec %= 3600;
			uint minutes = completeSec / 60;
			completeSec %= 60;

			bool previousPart = false;

			System.Text.StringBuilder completeText = new System.Text.StringBuilder();

			completeText.Append(string.Format("{0}: ", Application.Current.Resources["Completed"]));
			if (hours != 0)
			{
				completeText.Append(string.Format("{0} {1}", hours, Application.Current.Resources["Hours"] as string));
				previousPart = true;
			}
			if (minutes != 0)
			{
				if (previousPart) completeText.Append(", ");
				completeText.Append(string.Format("{0} {1}", minutes, Application.Current.Resources["Minutes"] as string));
				previousPart = true;
			}
			if (completeSec != 0)
			{
				if (previousPart) completeText.Append(", ");
				completeText.Append(string.Format("{0} {1}", completeSec, Application.Current.Resources["Seconds"] as string));
				previousPart = true;
			}
			if (!previousPart)
			{
				completeText.Append("0 ");
				completeText.Append( Application.Current.Resources["Seconds"] as string);
			}

			completeText.Append(", ");
			completeText.Append(string.Format("{0} {1}", completedFrm, Application.Current.Resources["Frames"] as string));

			return completeText.ToString();
		}

		private void StartLoadTimeline()
		{
			// Keeps _ClockGroup set for the whole load animation, which blocks cancel until the
			// export operation exists.
			_OnClosingStoryboard = this.Resources["LoadTimeline"] as Storyboard;
			if (_OnClosingStoryboard != null)
			{
				_OnClosingStoryboard.Begin(this, true);
				_ClockGroup = _OnClosingStoryboard.CreateClock();
				_ClockGroup.Completed += new EventHandler(LoadClockGroup_Completed);
			}
		}

		private void LoadClockGroup_Completed(object sender, EventArgs e)
		{
			try
			{
				// Load completed, then Export
				_ExportOperation = new ExportVideo(_ExportVideoPath, _Exporter);
				// Registered as the current long operation before Start, so cancel and error paths
				// can clear it.
				CurLongOperation.Current.LongOperation = _ExportOperation;
				_ExportOperation.Start();
		
			}
			catch (Exception ex)
			{
				UtilityFunctions.ShowAlertDialog(this, Application.Current.Resources["ApplicationName"] as string,
					ex.Message, AlertDialog.AlertButtons.AB_OK);
			}

			// Detaching and nulling the clock re-enables cancel and error handling once the export
			// is running.
			_ClockGroup.Completed -= new EventHandler(LoadClockGroup_Completed);
			_ClockGroup = null;
		}

		private void StartUnloadTimeline()
		{
			// Replaces _ClockGroup with the unload clock, which blocks further cancel and error
			// handling while the dialog closes.
			_OnClosingStoryboard = this.Resources["UnloadTimeline"] as Storyboard;
			if (_OnClosingStoryboard != null)
			{
				_OnClosingStoryboard.Begin(this, true);
				_ClockGroup = _OnClosingStoryboard.CreateClock();
				_ClockGroup.Completed += new EventHandler(UnloadClockGroup_Completed);
			}
		}

		private void UnloadClockGroup_Completed(object sender, EventArgs e)
		{
			// Owned windows are closed before DialogResult is set, since setting it ends the modal
			// dialog.
			foreach(Window window in OwnedWindows)
			{
				window.Close();
			}
			DialogResult = _DialogResult;
			_ClockGroup.Completed -= new EventHandler(UnloadClockGroup_Completed);
			_ClockGroup = null;
			CurLongOperation.Current.LongOperation = null;
		}

	}
}
