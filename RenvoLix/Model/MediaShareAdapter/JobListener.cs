using System;
using System.Windows;

using MediaShareComLib;

namespace RenvoLix.Model.MediaShareAdapter
{
  /// <summary>
  /// Job listener for MediaShareComLib. It holds the main window, and OnAddJob takes no action.
  /// The other calls go to the window's job handlers through its dispatcher, since the share
  /// engine may call from another thread.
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

      public void OnDeleteJob(int index)
      {
          _mainWindow.Dispatcher.BeginInvoke(new Action<int>(_mainWindow.OnJobDeleteHandler), index);
      }

      public void OnProgress(int progress)
      {
          _mainWindow.Dispatcher.BeginInvoke(new Action<int>(_mainWindow.OnProgressHandler), progress);
      }

      public void OnJobStart()
      {
          _mainWindow.Dispatcher.BeginInvoke(new Action(_mainWindow.OnJobStartHandler));
      }

      public void OnJobCancel()
      {
          _mainWindow.Dispatcher.BeginInvoke(new Action(_mainWindow.OnJobCancelHandler));
      }

      public void OnJobComplete(int inSucceed, string inMediaCookie, string inDetails, string inErrorStr, int inErrorCode)
      {
          _mainWindow.Dispatcher.BeginInvoke(new Action<int, string, string, string, int>(_mainWindow.OnJobCompleteHandler),
              inSucceed, inMediaCookie, inDetails, inErrorStr, inErrorCode);
      }

      #endregion
  }

}
