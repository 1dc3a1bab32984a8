using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// A translucent layer over the main window, shown while IsBusy is set, so the window takes
    /// no clicks while a dialog or a long operation runs. IsBusy may be set from any thread; the
    /// layer follows it on the window's thread.
    /// </summary>
    public class BusyIndicator : Border
    {
        private volatile bool _IsBusy;

        public BusyIndicator()
        {
            Background = new SolidColorBrush(Color.FromArgb(0x40, 0, 0, 0));
            Visibility = Visibility.Collapsed;
        }

        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                Action show = () => Visibility = _IsBusy ? Visibility.Visible : Visibility.Collapsed;
                if (CheckAccess())
                    show();
                else
                    Dispatcher.BeginInvoke(show);
            }
        }
    }
}
