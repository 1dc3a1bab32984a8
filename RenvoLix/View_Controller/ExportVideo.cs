/*
 * Adapts an IExporter and its output path to the ILongOperation shape, so a caller can start,
 * pause, resume or cancel an export. Start and Resume both call the exporter's Resume, Suspend
 * calls Pause, and Terminate stops the export and then deletes the output file. Each call does
 * nothing to the exporter when it is null.
 */
using System;

using RenvoLix.Utilities;
using RenvoLix.Model;
using RenvoLix.Model.VideoCoreAdapter;

using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.IO;
using System.Windows;


namespace RenvoLix.View_Controller
{
    public class ExportVideo : ILongOperation
    {
        public ExportVideo(String exportPath, IExporter exporter)
        {
            _Exporter = exporter;
            _ExportVideoPath = exportPath;
        }

        public String ExportVideoPath
        {
            get
            {
                return _ExportVideoPath;
            }
        }

        public String Description
        {
            get
            {
                // Reads a localized text from the application resources; the result is null if the
                // key is missing or the value is not a string.
                return (Application.Current.Resources["ExportingVideo"]) as String; ;
            }
        }

        public Boolean ShouldTerminate
        {
            get
            {
                // Returns true regardless of export state.
                return true;
            }
        }

        public Boolean CanResume
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Stop is called before the delete so the exporter is no longer writing to the file being
        /// removed.
        /// </summary>
        public void Terminate()
        {
            if (_Exporter != null)
            {
                _Exporter.Stop();
            }
            // Any exception from the delete, such as a locked file or a bad path, is swallowed so
            // Terminate always returns normally.
            try
            {
                File.Delete(_ExportVideoPath);
            }
            catch (Exception e)
            {
            }
        }

        public void Suspend()
        {
            if (_Exporter != null)
            {
                _Exporter.Pause();

            }
        }

        public void Resume()
        {
            if (_Exporter != null)
            {
                _Exporter.Resume();
            }
        }

        /// <summary>
        /// Start reuses the exporter's Resume call; the exporter offers no separate start here.
        /// </summary>
        public void Start()
        {
            if (_Exporter != null)
            {
                _Exporter.Resume();
            }
        }


        private String _ExportVideoPath;
        private IExporter _Exporter = null;

    }
}
