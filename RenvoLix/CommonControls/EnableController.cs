using System.ComponentModel;


namespace RenvoLix.CommonControls
{
    public class EnableController : INotifyPropertyChanged
    {
        #region Private Members
        private bool _IsEnabled; 
        private int _ImportSelected; 
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public EnableController()
        {
            _IsEnabled = true;
            _ImportSelected = 0;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private void NotifyPropertyChanged(string prop)
        {
            // The event is null when nothing is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));

            }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                _IsEnabled = value;

                NotifyPropertyChanged("IsEnabled");
                // IsImportEnabled is derived from this flag, so views must be told it changed too,
                // or the import button keeps its old state.
                NotifyPropertyChanged("IsImportEnabled");
            }
        }
        /// <summary>
        ///  Indicates which library folders are selected, 0 = none selected, > 0 library folders selected.
        /// </summary>
        public int ImportSelected
        {
            get { return _ImportSelected; }
            set
            {
                _ImportSelected = value;
               // Only the derived IsImportEnabled is announced, even when the count is unchanged.
               NotifyPropertyChanged("IsImportEnabled");
            }
        }
        /// <summary>
        ///  This is the control used by XAML code to determine the enable state of the
        //  import button
        /// </summary>
        public bool IsImportEnabled
        {
            get
            {
                // For example, enabled with 2 folders gives true; with 0 or a negative count it
                // gives false.
                return _IsEnabled && _ImportSelected > 0;
            }
        }
    }
}
