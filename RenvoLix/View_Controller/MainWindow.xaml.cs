/*
 * Holds the main window's state and sets it up at construction. The constructor takes the running
 * application, builds the XAML-defined controls, creates the document manager and then sets up
 * command handling. The fields track playback as a PlayState flag set, the edit mode and track
 * control, slide-show input (photo paths, audio and mode), animation objects and brushes, and
 * thread fields for the slide show and video opening. They also hold add-in strings and a logo
 * image. Dialogs reach the busy layer through BusyIndicator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using BuzzCaptureModuleLib;
using MediaShareComLib;
using MSXML2;
using RenvoLix.Model;
using RenvoLix.CommonControls;
using RenvoLix.Model.MediaShareAdapter;
using TorneRo.CommonControls;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;

namespace RenvoLix.View_Controller
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Const

		private const int MAX_CAPTIONLEN = 18;
		private const int MAX_PHOTOSINSLIDESHOW = 99;
		/// <summary>
		/// Integer math left to right: 768/4 = 192, times 3 = 576. With the 432 height this gives a
		/// 576x432 default slide show frame, a 4:3 shape.
		/// </summary>
		private const int c_DefaultSlideShowCX = 768/4*3;  // 768/4*3;
		private const int c_DefaultSlideShowCY = 432;
		/// <summary>
		/// Volume runs downward from here: 0 is the loudest setting and -10000 the quietest, so no
		/// level is positive.
		/// </summary>
		private const int MAXVOLUME = 0;
		/// <summary>
		/// Matches the -10000 to 0 range, in hundredths of a decibel, that IBasicAudio.Volume and
		/// the graph manager's Volume use.
		/// </summary>
		private const int MINVOLUME = -10000;

		#endregion Const

		#region Fields

		protected int _CurrentJobIndex;
		protected JobListener _jobListener;

		private MainApplication currentApp;

		private bool _isFitToScreen;
		private System.Windows.Point _LeftTopPoint;

		private TranscodingDialog _TranscodingDlg;

		internal DocumentManager _DocumentManager;
		private UIMode _Mode;
		/// <summary>
		/// Holds PlayState flags, so a FastForward or Rewind bit may sit on a Play or Pause bit;
		/// test single bits rather than comparing the whole value.
		/// </summary>
		private PlayState _PlayState;
		private ApplicationSettings.EditMode _editMode;
		private Type _CurEditTrackControlType;
		private TrackControlSwitchManager _TrackControlSwitchManager;
		private MediaFilesAnalyser _MediaFilesAnalyser;
		private CustomPlacement _CustomPlacement;
		private ScissorsWindow _ScissorsWindow;
		private Window _CurDialog;

		private System.Threading.Thread _SlideShowThread;
		private System.Threading.Thread _OpenVideoThread;
		private List<DispatcherOperation> _EditNotifyOpers = new List<DispatcherOperation>();
		private DispatcherTimer _HideLoopVideoTimer = new DispatcherTimer();
		/// <summary>
		/// Field initializers run before the constructor body, so this player exists before
		/// InitializeComponent and before the document manager.
		/// </summary>
		private SimplePlayerCtrlLib.SimplePlayerModClass m_SimplePlayer = new SimplePlayerCtrlLib.SimplePlayerModClass();

		private string[] _Photos;
		private string _Audio;
		private Model.VideoCoreAdapter.SLIDESHOW_MODE _SlideMode = Model.VideoCoreAdapter.SLIDESHOW_MODE.SLIDE_DATE;

		private Storyboard _Storyboard;
		private ClockGroup _ClockGroup;
		private DoubleAnimation _Animation;
		private AnimationClock _AnimationClock;
		private BitmapSource _BitmapSource;
		private System.Windows.Media.Brush _NewBrush;
		private System.Windows.Media.Brush _OldBrush;
		private System.Windows.Media.Brush _RectNewBrush;
		private System.Windows.Media.Brush _RectOldBrush;
		private System.Windows.Input.Cursor _OldCursor;

		// Commands need both animations finished; until one starts there is none to wait for.
		private bool _FadingInCompleted = true;
		private bool _TrackAnimationCompleted = true;
		private bool _EditNodifyPositon;
		private bool _PreviewNodifyPositon;
		private bool _InitPreviewWnd;
		private bool _IsDVControlEnabled;
		private bool _IsUserLoggedOff;
		private bool _LoadingAVIRunning;
		private bool _ShowToolTip;
		private bool _TempPause;
		private bool autoPlayVideo;
		private bool m_bSessionRegistered;

		#region AddinRelated

		private string rssURL;
		private string valletraLogoURL;
		private string valletraLogoTips;
		private ImageSource valletraLogoImageSource;

		#endregion AddinRelated

		#endregion Fields

		public MainWindow()
		{
			// The 'as' cast leaves currentApp null, with no exception, when Application.Current is
			// not a MainApplication.
			currentApp = Application.Current as MainApplication;
			// Builds the XAML-named elements, such as the _busyIndicator that BusyIndicator
			// returns, so it must run before anything reads them.
			InitializeComponent();
			_DocumentManager = new DocumentManager();
			CommandHandling();
		}

		/// <summary>
		/// The busy layer, under the name the dialogs use.
		/// </summary>
		internal BusyIndicator BusyIndicator
		{
			get { return _busyIndicator; }
		}
	}
}
