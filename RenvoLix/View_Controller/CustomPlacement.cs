/*
 * Holds tooltip settings that views bind to: a popup placement callback and a tooltip visibility,
 * each raising PropertyChanged when set so bound tooltips update. The constructor points the
 * callback at PlayButtonPlaceToolTip, which places the popup to the right of its target, centred
 * vertically. ShowToolTip changes visibility through the property so that the notification fires.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RenvoLix.View_Controller
{
    // Provides custom tooltip placement and tooltip visibility for bound views
    public class CustomPlacement : INotifyPropertyChanged
    {
        #region Private fields

        private PropertyChangedEventHandler _PropertyChanged;
        private CustomPopupPlacementCallback _ToolTipCustomCallBack = null;
        private Visibility _ShowToolTip = Visibility.Visible;

        #endregion

        public CustomPlacement()
        {
            // Sets a default so a bound tooltip gets this placement without any setup.
            _ToolTipCustomCallBack = new CustomPopupPlacementCallback(PlayButtonPlaceToolTip);
        }
        #region Public properties

        public CustomPopupPlacementCallback ToolTipCustomCallBack
        {
            get { return _ToolTipCustomCallBack; }
            set
            {
                // No equality check, so assigning the same value still raises PropertyChanged.
                _ToolTipCustomCallBack = value;
                NotifyPropertyChanged("ToolTipCustomCallBack");
            }
        }

        public Visibility ToolTipVisibility
        {
            get { return _ShowToolTip; }
            set
            {
                _ShowToolTip = value;
                NotifyPropertyChanged("ToolTipVisibility");
            }
        }
        #endregion
        #region INotifyPropertyChanged implementation

        // Raise event on any property change
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _PropertyChanged += value; }
            remove { _PropertyChanged -= value; }
        }

        // Helper function to raise event with changed property name
        private void NotifyPropertyChanged(String info)
        {
            if (_PropertyChanged != null)
            {
                _PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        public void ShowToolTip(bool show)
        {
            if (show == true)
            {
                ToolTipVisibility = Visibility.Visible;
            }
            else
            {
                // Hidden, unlike Collapsed, keeps the tooltip's layout space.
                ToolTipVisibility = Visibility.Hidden;
            }
        }
        public CustomPopupPlacement[] PlayButtonPlaceToolTip(Size popupSize, Size targetSize, Point offset)
        {
            var ToolTipCust = new CustomPopupPlacement[] { new CustomPopupPlacement() };
            // With a 100x40 target and a 60x20 popup the point is (100, 10): the popup's left edge
            // meets the target's right edge, and its centre lines up with the target's centre; a
            // popup taller than the target gets a negative Y.
            ToolTipCust[0].Point = new Point(targetSize.Width, (targetSize.Height - popupSize.Height) / 2);
            // Tells WPF to move the popup horizontally if it overlaps a screen edge.
            ToolTipCust[0].PrimaryAxis = PopupPrimaryAxis.Horizontal;

            return ToolTipCust;
        }
        ContentControl GetParentButton(DependencyObject obj)
        {
            // Each recursive call climbs one visual-tree level until a ButtonBase ancestor is
            // found.
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            if (parent is ButtonBase)
            {
                return parent as ContentControl;
            }

            return GetParentButton(parent);
        }
    }
}
