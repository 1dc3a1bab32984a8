/*
 * Event arguments for a finished signup wizard, carrying the UploadInfo given at construction,
 * which is read-only afterwards.
 */
using System;
using System.Windows.Controls;

using RenvoLix.Model.MediaShareAdapter;
using RenvoLix.Utilities;

namespace RenvoLix.View_Controller.SignupWizard
{
    public class WizardFinishedEventArg : EventArgs                        
    {
        private UploadInfo _uploadInfo;
        public WizardFinishedEventArg (UploadInfo info)
        {
            _uploadInfo = info;
        }
        public UploadInfo UploadInfo
        {             
            get { return _uploadInfo; }
        }
    }
}
