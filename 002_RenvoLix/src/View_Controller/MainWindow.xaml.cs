using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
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
		private const int MINVOLUME = -10000;

		#endregion Const

		#region Fields

		protected int _CurrentJobIndex;
		protected JobListener _jobListener;

		private MainApplication currentApp;

		private bool _isFitToScreen;
		private System.Windows.Point _LeftTopPoint;

		private TranscodingDialog _TranscodingDlg;

		#region AddinRelated

		private string rssURL;
		private string valletraLogoURL;
		private string valletraLogoTips;
		private ImageSource valletraLogoImageSource;

		#endregion AddinRelated

		#endregion Fields
	}
}
