/*
 * Holds one ITrackControlSwitcher and passes each switch request on to it. SwitchTo returns false
 * when no switcher has been assigned; otherwise it returns the switcher's own result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using RenvoLix.Model;
using RenvoLix.Utilities;
using RenvoLix.View_Controller;

namespace RenvoLix.CommonControls
{
    class TrackControlSwitchManager
    {
        private ITrackControlSwitcher _TrackControlSwitcher = null;
        public TrackControlSwitchManager()
        {
            
        }

        public ITrackControlSwitcher TrackControlSwitcher
        {
            get
            {
                return _TrackControlSwitcher;
            }
            set
            {
                _TrackControlSwitcher = value;
            }
        }

        /// <summary>
        /// Callers must assign TrackControlSwitcher before any switch can happen, because an unset
        /// switcher yields false rather than an exception.
        /// </summary>
        public bool SwitchTo(Type trackControlType)
        {
            if (_TrackControlSwitcher == null)
            {
                return false;
            }

            return _TrackControlSwitcher.HandleSwitch(trackControlType);
        }

    }
}
