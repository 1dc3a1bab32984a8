/*
 * The WPF user control hosts a video capture ActiveX control inside a WindowsFormsHost and takes
 * it from device selection through preview and recording to a delete, keep or edit choice. The
 * constructor registers the routed events once and shows the capture folder. Loaded creates the
 * capture control, wires its callbacks, and a one-shot timer initialises it about a second later
 * on the UI thread. Device callbacks rebuild the device and audio lists and bubble routed events
 * to the host window, and setting SelectedDevice starts preview and shapes the options panel.
 * StartCapture and StopCapture flip the shared _IsInCapture flag, which gates text entry, folder
 * changes and confirmation prompts.
 */
namespace RenvoLix.CommonControls
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms.Integration;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using RenvoLix.Utilities;
    using AxBuzzCaptureModuleLib;
    using System.Collections.Generic;
    using RenvoLix.View_Controller;
    using System.Windows.Media;
    using System.Globalization;
    using BuzzCaptureModuleLib;
    using RenvoLix.Model;
    using System.Threading;

    /// <summary>
    /// Interaction logic for CapturingVideo.xaml
    /// </summary>
    public partial class CapturingVideo : UserControl
    {
        #region RequestHandling
        /// <summary>
        /// Static routed-event identifiers shared by all instances; they stay null until Register
        /// runs in the first constructor, and the CLR event wrappers below pass them to AddHandler
        /// and RemoveHandler.
        /// </summary>
        public static RoutedEvent                              StartEditEvent;
        public static RoutedEvent                              TapeTimeChangedEvent;
        public static RoutedEvent                              MachineButtonStateChangedEvent;
        public static RoutedEvent                              MachineButtonPushedChangedEvent;
        public static RoutedEvent                              CurrentDeviceRemovedEvent;
        public static RoutedEvent                              DeviceChangedEvent;
        public static RoutedEvent                              BackedEvent;

        /// <summary>
        /// Codes compared with the nEvent value of the capture control's OnEvent callback.
        /// </summary>
        private const int                                      OnDevicesAdded = 101;
        private const int                                      OnDevicesLost = 102;
        /// <summary>
        /// Codes compared with nMessage in _AxBCapture_CaptureMessage; ResolutionDoesNotFit is
        /// matched but does nothing, and any other code falls through the switch untouched.
        /// </summary>
        private const int                                      CaptureTimeLimitReached = 3;
        private const int                                      FileSizeLimitReached = 4;
        private const int                                      ResolutionDoesNotFit = 5;
        private const int                                      DiskFull = 6;
        private const int                                      TapeInputInterrupted = 12;

        private RenvoLix.View_Controller.MainApplication    _currentApp = null;
        /// <summary>
        /// Created in CapturingVideo_Loaded and hosted in VideoHost; it is null before Loaded and
        /// for the whole life of an NDE build, which is why the Record CanExecute, ShutDownCapture,
        /// StartCaptureButton_Click and getCapturedFileNameExt check it.
        /// </summary>
        private AxBuzzCaptureModuleLib.AxBuzzCaptureAtx        _AxBCapture = null;
        /// <summary>
        /// Rebuilt from scratch by RetrieveDevice on every capture-control event, with one entry
        /// per enumerated name, so the same device can appear twice with different
        /// audio_device_attached flags.
        /// </summary>
        private List <BCaptureDevice>                          _deviceList = null;
        private string                                         _selectedDevice = null;
        /// <summary>
        /// Taken from the "enableController" resource in Loaded; StartCapture turns it off and
        /// StopCapture turns it back on, so anything bound to it follows whether a capture is
        /// running.
        /// </summary>
        private EnableController                               _EnableController = null;
        /// <summary>
        /// True only between a started capture and the next StopCapture; it blocks file-name typing
        /// and folder changes, and makes BackHomeScreen and ShutDownCapture ask before stopping.
        /// </summary>
        private bool                                           _IsInCapture = false;
        /// <summary>
        /// Audio source names from the last EnumAudDevice call; ShowAudioDevice copies them into
        /// AudioSourceComboBox.
        /// </summary>
        private List<string>                                   _audios = null;

        /// <summary>
        /// Delegate shapes for Dispatcher.BeginInvoke, which needs a concrete delegate type to
        /// queue work onto the UI thread.
        /// </summary>
        private delegate void                                  NoParamDel ();
        private delegate void                                  StopCaptureDelegate (bool silent);

        public CapturingVideo()
        {
            // MyVideos must exist before Uniform measures it, so InitializeComponent comes first.
            InitializeComponent();
            //
            _currentApp = System.Windows.Application.Current as RenvoLix.View_Controller.MainApplication;
            // Shows the stored capture folder, shortened with a trailing "..." when it is wider
            // than the MyVideos box.
            MyVideos.Text = Uniform (_currentApp.settings.capturePath);
            _deviceList = new List<BCaptureDevice>();
            _audios     = new List<string>();

            Loaded += new RoutedEventHandler(CapturingVideo_Loaded);
            AudioSourceComboBox.SelectionChanged += new SelectionChangedEventHandler(AudioSourceComboBox_SelectionChanged);
            // Registers the static routed events; later instances return at once because the
            // identifiers are already set.
            Register();
        }


        /// <summary>
        /// Switches the machine mode to play and restarts preview so the incoming picture is shown;
        /// the other transport methods below only change the mode.
        /// </summary>
        public void Play()
        {
            _AxBCapture.MachineMode = _eSimpleAVCapture_MachineMode.E_AVC_PLAY;
            _AxBCapture.RunPrev ();
        }

        public void Pause()
        {
            _AxBCapture.MachineMode = _eSimpleAVCapture_MachineMode.E_AVC_PAUSE;
        }

        public void Stop()
        {
            _AxBCapture.MachineMode = _eSimpleAVCapture_MachineMode.E_AVC_STOP;
        }

        public void FForward()
        {
            _AxBCapture.MachineMode = _eSimpleAVCapture_MachineMode.E_AVC_FFOR;
        }

        public void FRewind()
        {
            _AxBCapture.MachineMode = _eSimpleAVCapture_MachineMode.E_AVC_FREW;
        }

        /// <summary>
        /// Leaves the capture screen: asks for confirmation if recording, restores the live-preview
        /// layout, stops any capture without building a thumbnail, releases the device, and bubbles
        /// Backed to the host window.
        /// </summary>
        public void BackHomeScreen()
        {
            AlertDialog.ReturnButton result;
            //
            if (_IsInCapture == true)
            {
                result = UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow, 
                                                          System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                                          System.Windows.Application.Current.Resources["StopCaptureWarning"] as string,
                                                          AlertDialog.AlertButtons.AB_YESNO );
                // Any answer other than Yes, including closing the dialog, keeps the current
                // capture running and the screen unchanged.
                if (result != AlertDialog.ReturnButton.RB_YES)
                { 
                    return;
                }
            }
            // The live preview host is shown again and the post-capture thumbnail and info are
            // hidden before the stop.
            VideoHost.Visibility = Visibility.Visible;
            CapturedVideoThumbnail.Visibility = Visibility.Hidden;
            VideoInfoBorder.Visibility = Visibility.Hidden;
            // Runs even when nothing is recording; silent mode skips the thumbnail step, so only
            // the label, enable state, flag and engine stop are affected.
            StopCapture (true);
            // An empty name only clears the stored value; the setter's select-and-preview branch
            // runs only for non-empty names.
            SelectedDevice = "";
            _AxBCapture.UnSelectDevices ();
            // notify main window
            RoutedEventArgs routedEventArgs = new RoutedEventArgs();
            routedEventArgs.RoutedEvent = BackedEvent;
            RaiseEvent(routedEventArgs);
        }

        /// <summary>
        /// Returns false only when the user declines to stop an ongoing capture, which lets the
        /// caller cancel its shutdown; with no capture control, or after stopping, it returns true.
        /// </summary>
        public bool ShutDownCapture ()
        {
            AlertDialog.ReturnButton result;
            if (_AxBCapture == null)
            {
                return true;
            }

            if (_IsInCapture == true)
            { 
                result = UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,  
                                                          System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                                          System.Windows.Application.Current.Resources["StopCaptureWarning"] as string,
                                                          AlertDialog.AlertButtons.AB_YESNO );
                if (result != AlertDialog.ReturnButton.RB_YES)
                { 
                    return false;
                }
            }
            //
            StopCapture (true);
            return true;
        }

        /// <summary>
        /// CLR wrappers over the static routed events so handlers can be attached in XAML or code;
        /// each event bubbles from this control.
        /// </summary>
        public event RoutedEventHandler StartEdit
        {
            add { AddHandler(StartEditEvent, value); }
            remove { RemoveHandler(StartEditEvent, value); }
        }
        
        /// <summary>
        /// Handlers receive the formatted tape timecode as NewValue; OldValue is always the empty
        /// string.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> TapeTimeChanged
        {
            add { AddHandler(TapeTimeChangedEvent, value); }
            remove { RemoveHandler(TapeTimeChangedEvent, value); }
        }

        /// <summary>
        /// OldValue and NewValue both carry the same bEnable flag from the capture control.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<bool> MachineButtonStateChanged
        {
            add { AddHandler(MachineButtonStateChangedEvent, value); }
            remove { RemoveHandler(MachineButtonStateChangedEvent, value); }
        }

        /// <summary>
        /// Both values carry the capture control's machine mode converted to its enum name text.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<string> MachineButtonPushedChanged
        {
            add { AddHandler(MachineButtonPushedChangedEvent, value); }
            remove { RemoveHandler(MachineButtonPushedChangedEvent, value); }
        }

        public event RoutedEventHandler CurrentDeviceRemoved
        {
            add { AddHandler(CurrentDeviceRemovedEvent, value); }
            remove { RemoveHandler(CurrentDeviceRemovedEvent, value); }
        }

        public event RoutedEventHandler DeviceChanged
        {
            add { AddHandler(DeviceChangedEvent, value);  }
            remove { RemoveHandler(DeviceChangedEvent, value); }
        }

        public event RoutedEventHandler Backed
        {
            add { AddHandler(BackedEvent, value);  }
            remove { RemoveHandler(BackedEvent, value); }
        }
        #endregion
        #region Property
        /// <summary>
        /// Setting a non-empty device name selects it with no audio source, starts preview, draws
        /// the device icon and resets the panels to the start-capture step; null or empty is stored
        /// without touching the capture control.
        /// </summary>
        public string SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            set
            {
                _selectedDevice = value;
                if ( string.IsNullOrEmpty(_selectedDevice) == false)
                {
                    // Reads back through the property, which returns the value just stored in
                    // _selectedDevice.
                    _AxBCapture.SelectDevice(SelectedDevice, null);
                    _AxBCapture.RunPrev();
                    // DrawDeviceImage asks the capture control for the device type again to choose
                    // the icon.
                    DrawDeviceImage();
                    
                    // Show optional Capture parameters if it's a DV device
                    if (_eSimpleAVCapture_DeviceType.E_DeviceType_DVCam == _AxBCapture.get_EnumVidDeviceType(_selectedDevice))
                    {
                        // DV camcorders get the AVI/MPEG choice panel, since
                        // getCapturedFileNameExt reads DVAVIRadioButton only for that device type.
                        CaptureVideoStackPanel_.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        CaptureVideoStackPanel_.Visibility = Visibility.Hidden;
                    }

                    // note: has to be true that "_selectedDevice.audio_device_attached" implies "mpeg radio", one and only one can be true;
                    ShowAudioDevice(IsAudioDeviceAttached(SelectedDevice));

                    // Puts the screen at the pre-capture step that StartCaptureButton_Click
                    // requires before it will record.
                    StartCaptureWindwoGrid.Visibility = Visibility.Visible;
                    OptionGrid.Visibility             = Visibility.Hidden;
                    VideoHost.Visibility              = Visibility.Visible;
                    CapturedVideoThumbnail.Visibility = Visibility.Hidden;
                    VideoInfoBorder.Visibility        = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Null until a device is selected; getCapturedFileNameExt decides between .avi and .mpg
        /// from the device type.
        /// </summary>
        public string CapturedFileNameExt
        {
            get
            {
                return (getCapturedFileNameExt());
            }
        }

        public List<BCaptureDevice> DeviceList
        {
            get
            {
                return (_deviceList);
            }
        }

        /// <summary>
        /// Full path that StartCapture handed to the capture control, read back from it; the option
        /// handlers and StopCapture rely on it.
        /// </summary>
        public string CapturedVideoFileName
        {
           get 
           {
               return _AxBCapture.CaptureFileName;
           }
        }

        #endregion

        #region Event
        /// <summary>
        /// In an NDE build the method returns first, so no capture control is ever created and
        /// _AxBCapture stays null.
        /// </summary>
        private void CapturingVideo_Loaded(object sender, RoutedEventArgs e)
        {
            if (UtilityFunctions.IsNDEBuild() == true)
            {
                return;
            }

            // These commands are not supported by TextBox, therefore to
            // disable command bindings a new command (XXX_Cmd) is bound + event processed
            CommandBinding copyBinding = new CommandBinding(ApplicationCommands.Copy);
            // Copy and paste on the file-name box are forced unavailable, so text can only arrive
            // by typing, where BuzzCapture_PreviewTextInput filters it.
            copyBinding.CanExecute += CopyCmdBinding_CanExecute;
            BuzzCapture.CommandBindings.Add(copyBinding);
            CommandBinding pasteBinding = new CommandBinding(ApplicationCommands.Paste);
            pasteBinding.CanExecute += PasteCmdBinding_CanExecute;
            BuzzCapture.CommandBindings.Add(pasteBinding);

            _EnableController = FindResource("enableController") as EnableController;

            // Add a shortcut to start capture
            StartCaptureButton.Command = MediaCommands.Record;
            // prevent user from pressing "R" key to start capture
            CommandBinding binding  = new CommandBinding();
            // The binding on this control supplies CanExecute only and has no Executed handler, so
            // the button's Click handler still does the work while the command only drives its
            // enabled state.
            binding.Command         = MediaCommands.Record;
            binding.CanExecute      += CaptureBinding_CanExecute;
            CommandBindings.Add(binding);
            //
            _AxBCapture = new AxBuzzCaptureAtx();
            // The capture control is created here rather than in XAML, and it is placed in the
            // WindowsFormsHost before its events are attached.
            VideoHost.Child = _AxBCapture;

            _AxBCapture.OnEvent += new AxBuzzCaptureModuleLib._IBuzzCaptureAtxEvents_OnEventEventHandler(_AxBCapture_OnEvent);
            _AxBCapture.SetElapsedTime += new AxBuzzCaptureModuleLib._IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler(_AxBCapture_SetElapsedTime);
            _AxBCapture.UpdateMachButtonStates += new AxBuzzCaptureModuleLib._IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler(_AxBCapture_UpdateMachButtonStates);
            _AxBCapture.SetTimecode += new AxBuzzCaptureModuleLib._IBuzzCaptureAtxEvents_SetTimecodeEventHandler(_AxBCapture_SetTimecode);
            _AxBCapture.CaptureMessage += new AxBuzzCaptureModuleLib._IBuzzCaptureAtxEvents_CaptureMessageEventHandler(_AxBCapture_CaptureMessage);
            _AxBCapture.OnError += new AxBuzzCaptureModuleLib._IBuzzCaptureAtxEvents_OnErrorEventHandler(_AxBCapture_OnError);

            // The single-argument Timer constructor passes the timer itself as state; a due time
            // of 1000 ms with period 0 fires RenderTimerProc once, so InitAVCapture runs about a
            // second after Loaded.
            Timer timer = new Timer(RenderTimerProc);
            timer.Change(1000, 0);
        }

        /// <summary>
        /// Before the control exists the Record command stays available. Afterwards it is
        /// unavailable while the device holds no tape, which disables StartCaptureButton because
        /// it is bound to that command.
        /// </summary>
        private void CaptureBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Before Loaded has created the control, or in an NDE build, the command stays
            // enabled.
            if (_AxBCapture == null)
            {
                e.CanExecute = true;
                return;
            }
            
            // Turn off the capture shortcut if the current device holds no tape
            e.CanExecute = (_AxBCapture.MachineMediaMode != _eSimpleAVCapture_MachineMediaMode.E_MEDIAMODE_VCR_NOMEDIA);
        }

        private void CopyCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Setting Handled stops the query here, so Copy reports unavailable for the file-name
            // box; the paste handler below works the same way.
            e.CanExecute = false;
            e.Handled = true;
        }

        private void PasteCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }


        private void PreviewSartCaptureDoubleClick(object sender, RoutedEventArgs e)
        {
            // Marks the routed event as handled, so routing stops at this handler.
            e.Handled = true;
        }

        /// <summary>
        /// Toggles recording: the first click starts a capture, the next one moves the screen to
        /// the delete, keep and playback options and stops with a thumbnail.
        /// </summary>
        private void StartCaptureButton_Click(object sender, RoutedEventArgs e)
        {
            // To make sure...
            if (_AxBCapture == null)
            {
                return;
            }

            // Verify if the early-stage of capture process is done
            if (StartCaptureWindwoGrid.Visibility != Visibility.Visible)
			{
				return;
			}

			if (_IsInCapture == false) // if no capturing is under proges
			{
				StartCapture();
			}
			else // if capturing is under progres
			{
                // bring the capture process to the option stage
                StartCaptureWindwoGrid.Visibility = Visibility.Collapsed;
                OptionGrid.Visibility = Visibility.Visible;
                // stop capturing for real
				StopCapture (false);
			}
        }

		/// <summary>
		/// Saves the chosen audio source as the default that GetLastVoiceSelection restores;
		/// SelectedIndex is -1 while ShowAudioDevice clears the list, so the clearing never
		/// overwrites the stored choice.
		/// </summary>
		private void AudioSourceComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (AudioSourceComboBox.SelectedIndex != -1)
            {
                _currentApp.settings.voiceSource = AudioSourceComboBox.SelectedItem as string;
                _currentApp.settings.SaveSettings();
            }
        }
        
        #region Events - Input Parameters
        private void BuzzCapture_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the first character of the composition is checked against the invalid set.
            if (string.IsNullOrEmpty (e.Text))
            {
                return;
            }

            // For example, typing ':' or '?' is swallowed because Path.GetInvalidFileNameChars
            // contains them.
            if (Array.IndexOf<char> (Path.GetInvalidFileNameChars(), e.Text[0]) != -1)
            {
                e.Handled = true;
                return;
            }

            // Change happens when capture is on
            if (_IsInCapture == true)
            {
                e.Handled = true;
                return;
            }

            // The length is measured on the text before the new character; e.g. a 200-character
            // folder not ending in a separator plus a 48-character name already reaches 249, so
            // further typing is refused.
            string path = Path.Combine (_currentApp.settings.capturePath, BuzzCapture.Text);
            if (path.Length >= 249)
            {
                e.Handled = true;
            }
        }
        
        /// <summary>
        /// Clicking the folder text opens a folder browser; the new folder is kept only if it is
        /// not a CD-ROM or network path and passes the read/write test, and it is then shown and
        /// saved in settings.
        /// </summary>
        private void MyVideo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_IsInCapture == true)
            { 
                return; 
            }

            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            //
            dlg.SelectedPath = _currentApp.settings.capturePath;
            dlg.Description  = System.Windows.Application.Current.Resources["CaptureDirectory"] as string;
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
            {
                try
                {
                    string folder = dlg.SelectedPath;
                }
                catch (Exception)
                {
                    UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
                                                     System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                                     System.Windows.Application.Current.Resources["InvalidFolder"] as string);
        
                    return;
                }

                // CD-ROM and network folders are refused before any write test runs.
                if (UtilityFunctions.IsCDROM(dlg.SelectedPath) == true ||
                    UtilityFunctions.IsNetworkPath(dlg.SelectedPath) == true)
                {
                    UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
                                                 System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                                 System.Windows.Application.Current.Resources["ErrCapturePath"] as string);
                }
                else 
                {
                    bool accessable = UtilityFunctions.TestFolderRW (dlg.SelectedPath);
                    if (accessable == false)
                    {
                        string message = string.Format(
                                                      System.Windows.Application.Current.Resources["ErrRWPath"] as string,
                                                      dlg.SelectedPath);
                        UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
                                                             System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                                             message );
                    }
                    else
                    {
                        // The settings keep the full path while the box shows the shortened form.
                        MyVideos.Text = Uniform(dlg.SelectedPath );
                        _currentApp.settings.capturePath = dlg.SelectedPath;
                        _currentApp.settings.SaveSettings();
                    }
                }
            }
        }
        #endregion

        #region Events - RadioButton
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Events - Option processing
        /// <summary>
        /// Discards the recording: removes the file if present, ignoring missing-folder and I/O
        /// failures, then restarts preview and returns to the start-capture step.
        /// </summary>
        private void DeleteOption_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(_AxBCapture.CaptureFileName))
            {
                try
                {
                    File.Delete(_AxBCapture.CaptureFileName);                    
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (IOException)
                {
                }

            }
            // StopCapture stopped the engine, so preview is restarted before the live view is
            // shown again.
            _AxBCapture.RunPrev();
            //
            OptionGrid.Visibility = Visibility.Hidden;
            StartCaptureWindwoGrid.Visibility = Visibility.Visible;
            VideoHost.Visibility = Visibility.Visible;
            CapturedVideoThumbnail.Visibility = Visibility.Hidden;
            VideoInfoBorder.Visibility = Visibility.Hidden;        
        }

        /// <summary>
        /// Same return to live preview as DeleteOption_Click, leaving the captured file on disk.
        /// </summary>
        private void KeepOption_Click(object sender, RoutedEventArgs e)
        {
            _AxBCapture.RunPrev();
            //
            OptionGrid.Visibility = Visibility.Hidden;
            StartCaptureWindwoGrid.Visibility = Visibility.Visible;
            VideoHost.Visibility = Visibility.Visible;
            CapturedVideoThumbnail.Visibility = Visibility.Hidden;
            VideoInfoBorder.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hands the capture to editing: if the file exists, the device is released and StartEdit
        /// bubbles to the host; if not, an error naming the expected path is shown and the screen
        /// goes back to live preview.
        /// </summary>
        private void PlaybackOption_Click(object sender, RoutedEventArgs e)
        {
            // quit api display mode
            VideoHost.Visibility = Visibility.Visible;
            CapturedVideoThumbnail.Visibility = Visibility.Hidden;
            VideoInfoBorder.Visibility = Visibility.Hidden;

            if (File.Exists (_AxBCapture.CaptureFileName) == false)
            { 
                 string message = string.Format (
                                      System.Windows.Application.Current.Resources["ErrCapturedFile"] as string,
                                      _AxBCapture.CaptureFileName);

                UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
                                                 System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                                 message);
                //
                OptionGrid.Visibility = Visibility.Hidden;
                StartCaptureWindwoGrid.Visibility = Visibility.Visible;
                // start preview again
                _AxBCapture.RunPrev();
            }
            else
            {
                _AxBCapture.UnSelectDevices ();
                // notify main window
                RoutedEventArgs routedEventArgs = new RoutedEventArgs();
                routedEventArgs.RoutedEvent = StartEditEvent;
                RaiseEvent(routedEventArgs);
            }
        }
        
        #endregion
        
        /// <summary>
        /// Every capture-control event, whatever its code, rebuilds the device and audio lists and
        /// raises DeviceChanged; only the lost-device code goes on to check the selected device.
        /// </summary>
        private void _AxBCapture_OnEvent(object sender, _IBuzzCaptureAtxEvents_OnEventEvent e)
        {
            RetrieveDevice();
            if (e.nEvent == OnDevicesAdded)
            {
            }
            else if (e.nEvent == OnDevicesLost)
            {
                CheckCurrentDevice();
                Logger.Instance.AddLog("CaptureVideo::_AxBCapture_OnEvent - Device Removed!, device count: " + _deviceList.Count.ToString());
            }
        }

        private void _AxBCapture_SetElapsedTime(object sender, _IBuzzCaptureAtxEvents_SetElapsedTimeEvent e)
        {
            string hourString;
            string minString;
            string secondString;

            // Formats elapsed seconds as hh:mm:ss with at least two digits per part; e.g. 3725
            // gives hour 1, minute (3725 % 3600) / 60 = 2 and second 125 % 60 = 5, shown as
            // "01:02:05". Hours of 100 or more print three digits.
            int hour = (int)e.timeElapsed / 3600;
            if (hour < 10)
            {
                hourString = "0" + hour.ToString(); ;
            }
            else
            {
                hourString = hour.ToString();
            }

            // The remainder by 3600 removes whole hours first, leaving 0 to 3599 seconds for the
            // minute and second parts.
            int min = ((int)e.timeElapsed % 3600) / 60;
            if (min < 10)
            {
                minString = "0" + min.ToString();
            }
            else
            {
                minString = min.ToString();
            }

            int second = ((int)e.timeElapsed % 3600) % 60;
            if (second < 10)
            {
                secondString = "0" + second.ToString();
            }
            else
            {
                secondString = second.ToString();
            }

            // The text is written straight from the callback; StopCapture later reads it as the
            // capture's duration.
            elapedTimeTextBox.Text =  string.Format("{0}:{1}:{2}", hourString,  minString, secondString);
        }

        private void _AxBCapture_UpdateMachButtonStates(object sender, _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent e)
        {
            // Forwards the capture control's button state as two bubbling events: first the enable
            // flag, then the machine mode name.
            RoutedPropertyChangedEventArgs<bool> routedPropertyChangedEventArgs 
                                                      = new RoutedPropertyChangedEventArgs<bool>(e.bEnable, e.bEnable);
            routedPropertyChangedEventArgs.RoutedEvent = MachineButtonStateChangedEvent;
            RaiseEvent(routedPropertyChangedEventArgs);

            string s = e.mode.ToString();
            // also notify current machine push
            RoutedPropertyChangedEventArgs<string> machineButtonState                  
                                                      = new RoutedPropertyChangedEventArgs<string>(s, s);
            machineButtonState.RoutedEvent = MachineButtonPushedChangedEvent;
            RaiseEvent(machineButtonState);
        }

        private void _AxBCapture_SetTimecode(object sender, _IBuzzCaptureAtxEvents_SetTimecodeEvent e)
        {
            // Builds the tape timecode, padding values 0 to 9 to two digits and showing "--" for
            // any negative part; e.g. hours 0, mins 5, secs -1 give "00:05:--".
            string hourString = e.hours.ToString ();
            string minString  = e.mins.ToString ();
            string secondSting= e.secs.ToString ();

            if (e.hours < 0)
            {
                hourString = "--";
            }
            else if (e.hours <= 9)
            {
                hourString = "0" + hourString;
            }

            if (e.mins < 0)
            {
                minString = "--";
            }
            else if (e.mins <= 9)
            {
                minString = "0" + minString;
            }


            if (e.secs < 0)
            {
                secondSting = "--";
            }
            else if ( e.secs <= 9 )
            {
                secondSting = "0" + secondSting ;
            }

            string timeString = string.Format("{0}:{1}:{2}", hourString, minString,  secondSting );  
            RoutedPropertyChangedEventArgs<string> routedPropertyChangedEventArgs 
                                                      = new RoutedPropertyChangedEventArgs<string>("", timeString);
            routedPropertyChangedEventArgs.RoutedEvent = TapeTimeChangedEvent;
            RaiseEvent(routedPropertyChangedEventArgs);
        }

        private void _AxBCapture_CaptureMessage(object sender, _IBuzzCaptureAtxEvents_CaptureMessageEvent e)
        {
            // Limit and tape-interruption messages stop a running capture in silent mode, so no
            // thumbnail or option panel is built; the stop is queued at Send priority instead of
            // running inside the callback.
            switch(e.nMessage)
            {
                case CaptureTimeLimitReached:
                case FileSizeLimitReached:
                case TapeInputInterrupted:
                    if (_IsInCapture == true)
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Send, 
                                               new StopCaptureDelegate(StopCapture), true);
                    }
                    break;
                case DiskFull:
                    // Disk full goes to DispatchDiskFullRequest whether or not a capture is
                    // flagged as running; it shows an alert and restarts preview.
                    Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                               new NoParamDel (DispatchDiskFullRequest));
                    break;
                case ResolutionDoesNotFit:
                    break;
            }
        }

        private void _AxBCapture_OnError(object sender, _IBuzzCaptureAtxEvents_OnErrorEvent e)
        {
            // Any error from the capture control is handled as a failed device selection; the
            // alert, the clearing of SelectedDevice and the Backed event run later on the
            // dispatcher.
            Dispatcher.BeginInvoke(DispatcherPriority.Send,
                                           new NoParamDel(DispatchCannotSelectDeviceRequest));
        }
        #endregion
        #region C# level wrapper
        // This function is supporting the fact that the newly added/old existing audio device can differentiate
        // from other video device, so that based on this fact the user can choose an audio source to attach 
        private bool IsAudioDeviceAttached(string device)
        {
            // Returns true when any entry with exactly this name has audio_device_attached;
            // RetrieveDevice sets that only for DV camcorders from the combined audio/video
            // enumeration.
            foreach (BCaptureDevice it in DeviceList)
            {
                if (it.dev_mode.Equals(device))
                {
                    if (it.audio_device_attached)
                    { 
                        return true;
                    }
                }
            }
            return false;
        }

        private int GetLastVoiceSelection()
        {
            // Returns the index of the item whose text equals the saved voiceSource, or 0 when
            // none matches or nothing was saved.
            for (int i = 0; i < AudioSourceComboBox.Items.Count; i++)
            {
                string item = AudioSourceComboBox.Items[i] as string;
                if (item.Equals(_currentApp.settings.voiceSource) == true)
                {
                    return i;
                }
            }
            return 0; // Item0 is always the lastest added
        }

        // Visible should to TRUE if one and only one of the avi device and the wdm device has focus
        // which results in the current functional change in machine-hierarchy and display of the devices.
        // If the "usbaudio+mpeg" scenario happens, set it visible to FALSE to present a consistent GUI.
        private void ShowAudioDevice(bool isAudDevAttached)
        {
            // Refills the combo from _audios, then shows it only when the device has no attached
            // audio and at least one audio source exists; otherwise the label and combo are both
            // hidden.
            AudioSourceComboBox.Items.Clear();
            foreach (string value in _audios)
            {
                AudioSourceComboBox.Items.Add(value);
            }
           
            if (isAudDevAttached == false)
            {
                if (AudioSourceComboBox.Items.Count > 0) // audio device existed!
                {
                    // Setting SelectedIndex raises SelectionChanged, which writes the selection
                    // back to settings and saves them.
                    AudioSourceComboBox.SelectedIndex = GetLastVoiceSelection();
                    AudioSourceTextBlock.Visibility = Visibility.Visible;
                    AudioSourceComboBox.Visibility = Visibility.Visible;
                }
                else // no audio device existed!
                {
                    AudioSourceTextBlock.Visibility = Visibility.Hidden;
                    AudioSourceComboBox.Visibility = Visibility.Hidden;
                }
            }
            else // "usbaudio+mpeg" , to present a consistent GUI.
            {
                AudioSourceTextBlock.Visibility = Visibility.Hidden;
                AudioSourceComboBox.Visibility = Visibility.Hidden;
            }
        }

        private string Uniform (string path)
        {
            // Shortens a path for MyVideos: it is returned unchanged if it fits, otherwise as the
            // longest prefix plus "..." that fits at the box's font and width; null or empty gives
            // an empty string.
            if (string.IsNullOrEmpty (path) == true)
            {
                return string.Empty;
            }

            FormattedText formattedText;
            formattedText = new FormattedText( path,
                                CultureInfo.CurrentCulture,
                                MyVideos.FlowDirection,
                                new Typeface( MyVideos.FontFamily , 
                                              MyVideos.FontStyle, 
                                              MyVideos.FontWeight, 
                                              MyVideos.FontStretch),
                                MyVideos.FontSize,
                                Brushes.White);      
            if (formattedText.Width <= MyVideos.Width)
            {
                return path;
            }      
            
            string result = string.Empty;
            // Prefixes are tried from longest to shortest, one character fewer per pass; e.g.
            // "C:\Videos\Trips" is first tried as "C:\Videos\Trip...". If even "..." alone (i = 0)
            // is too wide, the result stays empty.
            for (int i = path.Length-1; i >= 0; i--)
            {
                string orginalPath = path.Substring(0, i) + "...";
                formattedText = new FormattedText( orginalPath,
                                CultureInfo.CurrentCulture,
                                MyVideos.FlowDirection,
                                new Typeface( MyVideos.FontFamily , 
                                              MyVideos.FontStyle, 
                                              MyVideos.FontWeight, 
                                              MyVideos.FontStretch),
                                MyVideos.FontSize,
                                Brushes.White);   
                
                if (formattedText.Width <= MyVideos.Width)
                { 
                    result = orginalPath;
                    break;
                }
            }

            return result;
        }

        private void InitBCapture()
        {
            // Reached once, on the UI thread at idle priority, through RenderTimerProc and
            // InitBuzzCaptureObj.
            _AxBCapture.InitAVCapture();
        }

        private void DispatchDiskFullRequest()
        {
            // Queued from the DiskFull capture message; after the alert, preview is restarted.
            UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
                                             System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                             System.Windows.Application.Current.Resources["ErrDiskFull"] as string);
            _AxBCapture.RunPrev ();
        }

        private void DispatchCannotSelectDeviceRequest ()
        {
            // Queued from OnError; clearing SelectedDevice only resets the stored name, and Backed
            // then tells the host to leave the capture screen.
            UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
                                             System.Windows.Application.Current.Resources["ApplicationName"] as string,
                                             System.Windows.Application.Current.Resources["CannotSelectDevice"] as string);
            SelectedDevice = "";
            RoutedEventArgs routedEventArgs = new RoutedEventArgs();
            routedEventArgs.RoutedEvent = BackedEvent;
            RaiseEvent(routedEventArgs);
        }

        private void RetrieveDevice()
        {
            // Rebuilds _deviceList from two enumerations and _audios from a third, then raises
            // DeviceChanged; each result is cast to object[] and each element read with 'as
            // string'.
            _deviceList.Clear();
            _audios.Clear();

            object vidAudDevices = _AxBCapture.EnumVidAudDevName;
            Logger.Instance.AddLog(string.Format("CaptureVideo::RetrieveDevice - get_EnumVidAudDevName - (audio device attached) OK"));
           
            object[] objs = (object[]) vidAudDevices;
            foreach (object o in objs) 
            {
                BCaptureDevice device = new BCaptureDevice();
                device.dev_mode = o as string;
                // Only DV camcorders from the combined audio/video list are marked as carrying
                // their own audio; other types from this list get false.
                device.type     = _AxBCapture.get_EnumVidDeviceType(device.dev_mode);
                // DV/MPEG device combination is taken care of
                if (device.type == _eSimpleAVCapture_DeviceType.E_DeviceType_DVCam)           
                    device.audio_device_attached = true;
                else
                    device.audio_device_attached = false;
                Logger.Instance.AddLog(string.Format("CaptureVideo::RetrieveDevice - get_EnumVidDeviceType - (audio device attached) - {0}", device.dev_mode));
                // add to List
                _deviceList.Add(device);
            }
            
            //
            vidAudDevices = _AxBCapture.EnumVidDevice ();
            Logger.Instance.AddLog(string.Format("CaptureVideo::RetrieveDevice - get_EnumVidAudDevName - (no audio device attached) OK"));
           
            objs = (object[])vidAudDevices;
            // Devices from the video-only list are always marked without attached audio, even when
            // the same name also came from the first list.
            foreach (object o in objs)
            {
                BCaptureDevice device = new BCaptureDevice();
                device.dev_mode = o as string;
                device.type = _AxBCapture.get_EnumVidDeviceType(device.dev_mode);
                device.audio_device_attached = false;
                Logger.Instance.AddLog(string.Format("CaptureVideo::RetrieveDevice - get_EnumVidDeviceType - (no audio device attached) - {0}", device.dev_mode));
                _deviceList.Add(device);
            }
            //
            object audDevices = _AxBCapture.EnumAudDevice ();
            Logger.Instance.AddLog(string.Format("CaptureVideo::RetrieveDevice - get_EnumVidAudDevName - (audio device) OK"));
            objs = (object[])audDevices;
            foreach (object o in objs)
            {               
                Logger.Instance.AddLog(string.Format("CaptureVideo::RetrieveDevice - get_EnumVidAudDevName - (audio device) - {0}", o));
                _audios.Add(o as string);
            }
             
            // notify main window
            RoutedEventArgs routedEventArgs = new RoutedEventArgs();
            // Raised after all three lists are rebuilt, so handlers see a complete DeviceList.
            routedEventArgs.RoutedEvent = DeviceChangedEvent;
            RaiseEvent (routedEventArgs);
        }

        private string getCapturedFileNameExt()
        {
            // DV camcorders give ".avi" when DVAVIRadioButton is checked and ".mpg" otherwise, WDM
            // devices give ".mpg", and any other type, a missing control or no selected device
            // gives null.
            string result = null;

            if (_AxBCapture == null)
            {
                return result;
            }

            if (string.IsNullOrEmpty (SelectedDevice))
            {
                return result;
            }
            //
            _eSimpleAVCapture_DeviceType vidDevType = _AxBCapture.get_EnumVidDeviceType (SelectedDevice);
            if (_eSimpleAVCapture_DeviceType.E_DeviceType_DVCam == vidDevType)
            {
                // IsChecked is a nullable bool, so an indeterminate state counts as unchecked and
                // yields ".mpg".
                if (DVAVIRadioButton.IsChecked == true)
                {
                    result = ".avi";
                }
                else
                {
                    result = ".mpg";
                }
            }
            else if (_eSimpleAVCapture_DeviceType.E_DeviceType_WDM == vidDevType)
            {
                result = ".mpg";
            }
            
            return result;
        }

        private eIOErrorCode getUniqueCapturedFileName()
        {
            // Settles the file name in BuzzCapture.Text and reports problems as an eIOErrorCode;
            // when the folder is missing it is only created, and the name is then used as typed
            // with no default or uniqueness pass.
            if (Directory.Exists (_currentApp.settings.capturePath))
            {
                // Test RW opt for the existed folder
                if (UtilityFunctions.TestFolderRW(_currentApp.settings.capturePath) == false)
                {
                    return (eIOErrorCode.FolderAccessDenied);
                }
                
                int index = 0;
                string fileDirect = _currentApp.settings.capturePath;
                if (string.IsNullOrEmpty (BuzzCapture.Text))
                {
                    // An empty box falls back to the default base name before any other check.
                    BuzzCapture.Text = "Buzz_Capture";
                }

                // A name of only spaces is rejected rather than replaced by the default.
                if (string.IsNullOrEmpty (BuzzCapture.Text.Trim()))
                {
                    return (eIOErrorCode.FileNameInvalid);
                }

                string fileName = BuzzCapture.Text;
                string fileNameExt = getCapturedFileNameExt();
                string pathName = string.Empty;
                // Failures of Path.Combine map to FileNameInvalid.
                try
                {                    
                    pathName = Path.Combine(fileDirect, fileName + fileNameExt);
                }
                catch (ArgumentNullException)
                {
                    // One of the parameters is null.
                    return (eIOErrorCode.FileNameInvalid);
                }
                catch (ArgumentException)
                {
                    // One of the parameters contains invalid characters.
                    return (eIOErrorCode.FileNameInvalid);
                }

                // "_" is kinda last string that indicates incremental file names.
                // Logic: if an ended "_" exists in the file name, then it is an incremental file name
                // --> go to find a unique name;
                // else
                // --> catch the exception thrown by the root UI.
                CommExpressionChecker checker = new CommExpressionChecker();
                // oldFileName is the base for numbered names; it is the whole name unless the
                // checker reports a numbered one.
                string oldFileName = fileName;
                if (checker.isIncrementFileName(fileName) == true) // saveAs or auto mode of save
                {
                    // For a numbered name the number after the last "_" becomes the starting
                    // index; e.g. "Trip_2" gives base "Trip" and index 2, so if Trip_2.mpg exists
                    // the next try is Trip_3.
                    int lastPos = getIndex(fileName);
                    string tail = fileName.Substring(lastPos + 1);
                    index = Convert.ToInt32(tail);
                    oldFileName = fileName.Substring(0, lastPos);
                }

                // Loops until a free path is found and writes the winning name back to
                // BuzzCapture.Text; e.g. "Trip" with Trip.mpg and Trip_1.mpg present ends as
                // "Trip_2", the first number without an existing file.
                while (true)
                {
                    if (File.Exists(pathName) == false)
                    {
                        BuzzCapture.Text = fileName;
                        break;
                    }
                    
                    // Other wise the constructed file already existing
                    // user needs to change another file name.
                    index++;
                    fileName = oldFileName + "_" + index.ToString();
                    pathName = Path.Combine(fileDirect, fileName + fileNameExt);                
                 }            
            }
            //
            else
            {
                // A permission failure maps to FolderAccessDenied and a missing parent or drive to
                // NetworkUnmapped; other exceptions reach StartCapture.
                try
                {
                    System.IO.Directory.CreateDirectory(_currentApp.settings.capturePath);
                }
                catch (UnauthorizedAccessException)
                {
                    return (eIOErrorCode.FolderAccessDenied);
                }
                catch (DirectoryNotFoundException)
                {
                    return (eIOErrorCode.NetworkUnmapped);
                }
            }

            return (eIOErrorCode.Success);
        }

        /// <summary>
        /// Returns the position of the last "_", e.g. 3 for "a_b_7"; throws ArgumentNullException
        /// for null or empty and ArgumentException when there is no underscore.
        /// </summary>
        private int getIndex (string fileName)
        {
            if (string.IsNullOrEmpty (fileName))
            {
                throw new ArgumentNullException ();
            }

            int lastPos = fileName.LastIndexOf("_");
            if (lastPos != -1)
            {
                return (lastPos);
            }
            
            throw new ArgumentException ();
        }

        private void DrawDeviceImage()
        {
            // Extracts the device-type icon from embedded resources into the folder in
            // Application.Properties["TempPath"], reads it back as bytes and shows it decoded 120
            // pixels wide; only DV camcorders and WDM devices have an icon file.
            string imageAddr = System.Windows.Application.Current.Properties["TempPath"] as string;

            _eSimpleAVCapture_DeviceType vidDevType = _AxBCapture.get_EnumVidDeviceType(SelectedDevice);
            if ((_eSimpleAVCapture_DeviceType.E_DeviceType_DVCam == vidDevType))
            {
                imageAddr = Path.Combine( imageAddr, "dvcam.png");
                UtilityFunctions.RestorePngFileFromRes(imageAddr, "assets/images/dv.png");
            }
            else if ((_eSimpleAVCapture_DeviceType.E_DeviceType_WDM == vidDevType))
            {
                imageAddr = Path.Combine( imageAddr, "wdm.png");
                UtilityFunctions.RestorePngFileFromRes(imageAddr, "assets/images/webcam.png" );
            }

            byte[] imageData            = LoadImageData (imageAddr);
            DeviceImage.Source          = CreateImage(imageData, 120, 0);
        }

        private byte[] LoadImageData (string filePath)
        {
            // Reads the whole file into memory and closes it, so the bitmap is built from a
            // MemoryStream; the file length is cast to int.
            FileStream file             = File.OpenRead(filePath);
            BinaryReader br             = new BinaryReader(file);
            byte[] fileData             = br.ReadBytes((int)file.Length);
            br.Close();
            file.Close();
            return fileData;
        }

        private ImageSource CreateImage (byte[] imageData, int decodePixelWidth, int decodePixelHeight)
        {
            // Null bytes give a null image; a non-positive width or height is left unset, so with
            // (120, 0) the decoded height follows the image's aspect ratio.
            if (imageData == null)
                return (null);

            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            if (decodePixelWidth > 0)
                bitmapImage.DecodePixelWidth = decodePixelWidth;
            if (decodePixelHeight > 0)
                bitmapImage.DecodePixelHeight = decodePixelHeight;
            bitmapImage.StreamSource = new MemoryStream(imageData);
            bitmapImage.CreateOptions = BitmapCreateOptions.None;
            bitmapImage.CacheOption = BitmapCacheOption.Default;
            bitmapImage.EndInit();
            return (bitmapImage);
        }

        private void Register()
        {            
            // routed events can be registered only once per owner type
            if (BackedEvent != null)
            {
                return;
            }

            // All seven events are assigned in one pass, so a set BackedEvent means the rest are
            // set as well.
            BackedEvent                             = EventManager.RegisterRoutedEvent("Backed",
                                                                                        RoutingStrategy.Bubble,
                                                                                        typeof(System.Windows.RoutedEventHandler),
                                                                                        typeof(CapturingVideo));
            
            DeviceChangedEvent                      = EventManager.RegisterRoutedEvent("DeviceChanged",
                                                                                        RoutingStrategy.Bubble,
                                                                                        typeof(System.Windows.RoutedEventHandler),
                                                                                        typeof(CapturingVideo));
            
            CurrentDeviceRemovedEvent               = EventManager.RegisterRoutedEvent("CurrentDeviceRemoved",
                                                                                        RoutingStrategy.Bubble,
                                                                                        typeof(System.Windows.RoutedEventHandler),
                                                                                        typeof(CapturingVideo));
            
            MachineButtonStateChangedEvent          = EventManager.RegisterRoutedEvent("MachineButtonStateChanged",
                                                                                        RoutingStrategy.Bubble,
                                                                                        typeof(System.Windows.RoutedPropertyChangedEventHandler<bool>),
                                                                                        typeof(CapturingVideo));
            
            MachineButtonPushedChangedEvent         = EventManager.RegisterRoutedEvent("MachineButtonPushedChanged", 
                                                                                        RoutingStrategy.Bubble, 
                                                                                        typeof(System.Windows.RoutedPropertyChangedEventHandler<string>), 
                                                                                        typeof(CapturingVideo));          
                                      
            TapeTimeChangedEvent                    = EventManager.RegisterRoutedEvent("TapeTimeChanged",
                                                                                        RoutingStrategy.Bubble,
                                                                                        typeof(System.Windows.RoutedPropertyChangedEventHandler<string>),
                                                                                        typeof(CapturingVideo));
            
            StartEditEvent                          = EventManager.RegisterRoutedEvent ("StartEdit",
                                                                                        RoutingStrategy.Bubble,
                                                                                        typeof (System.Windows.RoutedEventHandler),
                                                                                        typeof (CapturingVideo));
        }

        private void CheckCurrentDevice()
        {
            // if currently, device isn't selected, just return
            if (string.IsNullOrEmpty (SelectedDevice) == true)
            {
                return;
            }

            // nExist starts true and is cleared by any matching entry, so it ends true only when
            // the selected device is missing.
            bool nExist = true;

            foreach (BCaptureDevice value in DeviceList)
            {
                if (value.dev_mode.Equals(SelectedDevice))
                {
                    nExist = false;
                }
            }

            if (nExist == true)
            {
                // notify main window
                RoutedEventArgs routedEventArgs = new RoutedEventArgs();
                routedEventArgs.RoutedEvent = CurrentDeviceRemovedEvent;
                RaiseEvent(routedEventArgs);
            }
        }

		/// <summary>
		/// This is how capture starts. This method also works if we duplicate a capture process
		/// straightly after a capture process.
		/// </summary>
		private void StartCapture()
		{
            // When an audio source is listed, the device is reselected with that source; if the
            // capture control throws, capture does not start and no message is shown.
            if (AudioSourceComboBox.SelectedIndex != -1)
            {
                try
                {
                    _AxBCapture.SelectDevice(SelectedDevice, AudioSourceComboBox.SelectedItem as string);
                }
                catch
                {
                    return;
                }
            }
			// encoding quality setting, "avi" -> "DV", "mpg" -> "good" (VCD quality)
			if (CapturedFileNameExt == ".avi")
			{
				// Quality follows the extension: DV for AVI, the good setting for everything else,
				// including a null extension.
				_AxBCapture.put_EncQuality(_eSimpleAVCapture_EncQuality.E_QUALITY_DV);
			}
			else
			{
				_AxBCapture.put_EncQuality(_eSimpleAVCapture_EncQuality.E_QUALITY_GOOD);
			}

			// The name check may turn BuzzCapture.Text into a free numbered name, so the full path
			// is built only after it returns.
			eIOErrorCode eErrorCode = getUniqueCapturedFileName();
			switch (eErrorCode)
			{
				case eIOErrorCode.FileNameInvalid:
					UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
													 System.Windows.Application.Current.Resources["ApplicationName"] as string,
													 System.Windows.Application.Current.Resources["ErrInvalidFileName"] as string);
					break;
				case eIOErrorCode.FolderAccessDenied:
					string prompt_1 = string.Format(
													System.Windows.Application.Current.Resources["ErrAccessCaptureFolder"] as string,
													_currentApp.settings.capturePath);

					UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
													 System.Windows.Application.Current.Resources["ApplicationName"] as string,
													 prompt_1);
					break;
				case eIOErrorCode.NetworkUnmapped:
					string prompt_net = string.Format(
													System.Windows.Application.Current.Resources["ErrNetworkUnmapped"] as string,
													_currentApp.settings.capturePath);

					UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
													 System.Windows.Application.Current.Resources["ApplicationName"] as string,
													 prompt_net);
					break;
				default:
					string fullPath = Path.Combine(_currentApp.settings.capturePath, BuzzCapture.Text + CapturedFileNameExt);
					// The 255-character limit is checked on the final path; over that limit the
					// capture does not start.
					if (fullPath.Length > 255)
					{
						string prompt_2 = string.Format(
														System.Windows.Application.Current.Resources["CapturedFileNameTooLong"] as string,
														fullPath);

						UtilityFunctions.ShowAlertDialog(System.Windows.Application.Current.MainWindow,
														 System.Windows.Application.Current.Resources["ApplicationName"] as string,
														 prompt_2);
					}
					else
					{
						// The path is set on the control before recording starts; the label and
						// enable state switch next, and _IsInCapture is set only after the engine
						// call returns.
						_AxBCapture.CaptureFileName = fullPath;
                        
						StartCaptureLabel.Content = System.Windows.Application.Current.Resources["StopCapture"] as string;
						_EnableController.IsEnabled = false;
						_AxBCapture.StartCapture();
						_IsInCapture = true;

					}
					break;
			}
		}

			/// <summary>
            /// This is how capture stops. There're two methods to invoke StopCapture. one is to stop the process instantly.
            /// The other is as it's used in real-world capture, that is lazy invocation.
			/// </summary>
			/// <param name="silent"> Specifying "true" entails a 'aggressive' stop, that is, under some scenario a instant stop of capture is needed
			///                             , such as back to home screen.</param>
		private void StopCapture (bool silent)
		{
            // The start label and enabled state are restored before the engine is stopped.
            StartCaptureLabel.Content = System.Windows.Application.Current.Resources["StartCapture"] as string; 
			_EnableController.IsEnabled = true;
			_AxBCapture.StopCapture();
			// The elapsed text is read right after the stop, so the duration shown later is the
			// last value SetElapsedTime wrote.
			string text = elapedTimeTextBox.Text;
			_IsInCapture = false;
			// "true" means no probe mode is asked.
			if (!silent)
			{
				// A non-silent stop builds a thumbnail from time 0 of the captured file at its
				// native frame size; if that throws, the method returns with the live preview area
				// still shown and no file info.
				System.Windows.Media.ImageSource imageSurce = null;
				RenvoLix.Model.VideoCoreAdapter.ThumbnailObj thumbnailObj = null;

				try
				{
                    
					// The shared Instance is pointed at the new file, queried for one frame and
					// closed, in that order.
					thumbnailObj = RenvoLix.Model.VideoCoreAdapter.ThumbnailObj.Instance;
					thumbnailObj.FileName = _AxBCapture.CaptureFileName;                    
					imageSurce = thumbnailObj.GetThumbnail (0d, (int)thumbnailObj.FrameSize.Width, (int)thumbnailObj.FrameSize.Height);                    
					thumbnailObj.Close();
				}
				catch (Exception)
				{
					return;
				}

				VideoHost.Visibility = Visibility.Hidden;
				CapturedVideoThumbnail.Visibility = Visibility.Visible;
				CapturedVideoThumbnail.Source = imageSurce;
                                
                // FileInfo supplies just the file name for display; the duration comes from the
                // elapsed text saved above.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(_AxBCapture.CaptureFileName);

                CapturedVideoName.Text = fileInfo.Name;
                CapturedVideoDuration.Text = text;

                VideoInfoBorder.Visibility = Visibility.Visible;
			}
		}

        private void InitBuzzCaptureObj()
        {
            // Dispatcher target queued by the one-shot timer.
            InitBCapture();
        }

        private void RenderTimerProc(object state)
        {
            // Runs on a thread-pool thread; it disables the timer and queues initialisation at
            // SystemIdle priority, so InitAVCapture runs on the UI thread once it is otherwise
            // idle.
            Timer timer = (Timer) state;
            timer.Change (-1, 0);
            Dispatcher.BeginInvoke (DispatcherPriority.SystemIdle, 
                                    new NoParamDel(InitBuzzCaptureObj) );
        }
        #endregion

    }
}
