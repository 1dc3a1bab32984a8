using System.Windows;

using MediaShareComLib;

namespace RenvoLix.Model.MediaShareAdapter
{
  /// <summary>
  /// Job listener for MediaShareComLib. It holds the main window, and OnAddJob takes no action.
  /// </summary>
  public class JobListener :  IJobsListener
  {

      RenvoLix.View_Controller.MainWindow _mainWindow;
      public JobListener(RenvoLix.View_Controller.MainWindow mainWindow)
      {
          _mainWindow = mainWindow;
      }

      #region IJobsListener Members

      public void OnAddJob(int index)
      {
      }

      #endregion
  }

}
