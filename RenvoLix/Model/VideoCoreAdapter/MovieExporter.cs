/*
 * Drives a graph manager from the video-core COM library to export a Movie's production to a file.
 * Either constructor, or AddMovie, binds the movie's production data to the graph and starts a
 * preview. Export copies the encoder profiles into the user's application-data folder and passes
 * that copy to TranscodingProfile. It then loads the copy into a template manager, filters it and
 * searches for a template by name before calling Produce. Three private handlers turn graph
 * completion, position and error callbacks into the public NotifyExportComplete,
 * NotifyExportProgress and NotifyExportError events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using RenvoLix.Utilities;

using GraphBuilderLib;
using VCGTEMPLATEMNGRLib;
using System.Runtime.InteropServices;

namespace RenvoLix.Model.VideoCoreAdapter
{
	// exporter
	public partial class MovieExporter : IExporter, System.IDisposable
	{
		protected Movie m_Movie = null;
        /// <summary>
        /// Owned by this exporter for its whole life, and every Stop, Pause, Resume and Produce
        /// call goes through it.
        /// </summary>
        protected GraphBuilderLib.VCEGraphManagerClass m_GraphManager = null;

        /// <summary>
        /// New MovieExporter without shared production
        /// </summary>
        /// <param name="movie"></param>
		public MovieExporter(Movie movie)
		{
			m_Movie = movie;
            m_GraphManager = new VCEGraphManagerClass();
			m_GraphManager.SetProduction(m_Movie.VCEProdData, 0, 1);

            // We need to add it for save as proj since we prerender at first.
            m_GraphManager.Preview(0);

			AdviseExportCompleteEvent();
			AdviseExportProgressEvent();
			AdvisePlaybackError();
		}

		/// <summary>
		/// AddMovie must be called before Export or Duration. Like the other constructor, this
		/// one calls AdvisePlaybackError.
		/// </summary>
		public MovieExporter()
		{
			m_GraphManager = new VCEGraphManagerClass();

			AdviseExportCompleteEvent();
			AdviseExportProgressEvent();
			AdvisePlaybackError();
		}

		public void AddMovie(IMovie movie)
		{
			// "as Movie" yields null for any other IMovie implementation, and the next line then
			// throws NullReferenceException.
			m_Movie = movie as Movie;
            // This is the same bind-then-preview order that the movie constructor uses.
            m_GraphManager.SetProduction(m_Movie.VCEProdData, 0, 1);
            m_GraphManager.Preview(0);
		}

		public bool Export(string filePath)
		{
            // A null LimitedCondition is passed on to TranscodingProfile together with the movie.
            return Export(filePath, null);
		}

        /// <summary>
        /// Copies the encoder profile and both prx files from the application folder into
        /// ApplicationData\Valletra\&lt;ApplicationName&gt;, overwriting each one. The read-only
        /// flag is cleared first because File.Copy with overwrite fails on a read-only target.
        /// File.Copy does not create the folder, and a missing source file throws. Returns the path
        /// of the copied xml.
        /// </summary>
        private string CopyProfile2UserAppData()
        {
            string strPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "BuzzEncoder.xml");
            string strPath2s = System.IO.Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "wmv9_local.prx");
            string strPath3s = System.IO.Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "wmv9_upload.prx");

            string pathToAppData = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.ApplicationData);
            pathToAppData = System.IO.Path.Combine(pathToAppData, "Valletra");
            // The target subfolder is named by the ApplicationName resource, so a WPF Application
            // with that resource must be running.
            pathToAppData = System.IO.Path.Combine(pathToAppData, System.Windows.Application.Current.Resources["ApplicationName"] as string);
            string strPath32 = System.IO.Path.Combine(pathToAppData, "BuzzEncoder.xml");
            string strPath2s2 = System.IO.Path.Combine(pathToAppData, "wmv9_local.prx");
            string strPath3s2 = System.IO.Path.Combine(pathToAppData, "wmv9_upload.prx");

            if (System.IO.File.Exists(strPath32))
            {
                System.IO.File.SetAttributes(strPath32,
                    System.IO.File.GetAttributes(strPath32) & ~System.IO.FileAttributes.ReadOnly);
            }
            
            if (System.IO.File.Exists(strPath2s2))
            {
                System.IO.File.SetAttributes(strPath2s2,
                    System.IO.File.GetAttributes(strPath2s2) & ~System.IO.FileAttributes.ReadOnly);
            }

            if (System.IO.File.Exists(strPath3s2))
            {
                System.IO.File.SetAttributes(strPath3s2,
                    System.IO.File.GetAttributes(strPath3s2) & ~System.IO.FileAttributes.ReadOnly);
            }
            
            // CreateDirectory makes the whole folder chain on first run and does nothing if it
            // already exists, so the copies below have a target. On first run the read-only checks
            // above find nothing to clear.
            System.IO.Directory.CreateDirectory(pathToAppData);
            System.IO.File.Copy(strPath, strPath32, true);
            System.IO.File.Copy(strPath2s, strPath2s2, true);
            System.IO.File.Copy(strPath3s, strPath3s2, true);

            // Only the xml path is returned; the two prx files end up beside it.
            return strPath32;
        }

        public bool Export(string filePath, LimitedCondition lm)
        {
            // Copy it 
            string pathOfProfile = CopyProfile2UserAppData();
            (new TranscodingProfile(m_Movie, lm)).OptimizeProfile(pathOfProfile);

            // The same copied path that TranscodingProfile received is loaded here, so the search
            // sees whatever that step left in the file.
            object template = LoadAndEnumerateProfile(pathOfProfile);
            bool bResult = false;

            // Without a matching template, Export returns false and no production is started. A
            // true result means only that a template was found and Produce was called.
            if (null != template)
            {
                int contextType = 0x8001F;
                m_GraphManager.SetGraphContext(contextType, template);
                m_GraphManager.Produce(filePath);
                bResult = true;
            }

            return bResult;
        }

		// stop producing
		public void Stop()
		{
			// Stop, Pause and Resume map directly to the graph's stop, pause and play calls.
			m_GraphManager.StopGraph();
		}

		public void Pause()
		{
			m_GraphManager.PauseGraph();
		}

		public void Resume()
		{
			m_GraphManager.PlayGraph();
		}

		public RenvoLix.Utilities.Time Duration
		{
			get { return m_Movie.Duration; }
		}

		/// <summary>
		/// These private backing events hold the subscribers, and the public events below add and
		/// remove through them.
		/// </summary>
		private event NotifyExportCompleteHandler NotifyComplete;
        private event NotifyExportProgressHandler NotifyProgress;
        private event NotifyExportErrorHandler NotifyError;


        #region NotifyExportComplete

        public event NotifyExportCompleteHandler NotifyExportComplete
        {
            // With MethodImplOptions.Synchronized, each accessor locks the exporter instance, so
            // concurrent subscribe and unsubscribe calls do not race on the delegate.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.NotifyComplete += value;
            }

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.NotifyComplete -= value;
            }
        }
        #endregion


        #region NotifyExportProgress

        public event NotifyExportProgressHandler NotifyExportProgress
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.NotifyProgress += value;
            }

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.NotifyProgress -= value;
            }
        }
        #endregion


        #region NotifyExportError

        public event NotifyExportErrorHandler NotifyExportError
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.NotifyError += value;
            }

            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.NotifyError -= value;
            }
        }
        #endregion



        private void VCEGraphMngrClass_NotifyPlaybackComplete()
		{
            int graphType = m_GraphManager.GetGraphType();
            // For graph type 2 the graph is stopped before subscribers are told the run has
            // completed.
            if (2 == graphType)
			{
				m_GraphManager.StopGraph();
			}
			if (null != NotifyComplete)
			{
				NotifyComplete();
			}
		}

		private void VCEGraphMngrClass_NotifyGraphPosition(uint dwGraphType, double dblPos)
		{
            // The graph's position in seconds becomes a Time at the movie's frame rate. For
            // example, dblPos 30.0 gives progress.Seconds 30, and it is sent with the movie's
            // Duration so that subscribers can compute a fraction.
            Time progress = new Time(m_Movie.MovieProperty.FrameRate);
            progress.Seconds = dblPos;
			if (null != NotifyProgress)
			{
				NotifyProgress(progress, m_Movie.Duration);
			}
		}

		private void VCEGraphMngrClass_NotifyPlaybackError(int lErrorCode)
		{
			// The error code is always logged, but Logger writes only when logging is on and a
			// path is set, and then subscribers are notified.
			Logger.Instance.AddLog(string.Format("NotifyPlaybackError = {0}", lErrorCode));

            if (null != NotifyError)
            {
                NotifyError(lErrorCode);
            }
		}

        private object LoadAndEnumerateProfile(string profile)
        {
            VCGTemplateManagerClass templateManager = new VCGTemplateManagerClass();

            IVCGTemplateManager2 manager2 = (IVCGTemplateManager2)templateManager;
            // The profile is opened read-only, so the filter changes below apply only to this
            // session's enumeration and are not saved.
            manager2.Mode = (int)_enVCGAccessMode.ACCESSMODE_READONLY;

            // load takes the path list as a string array boxed in an object and passed by ref.
            object filePath = new string[1] { profile };
            templateManager.load(ref filePath, false, 0, 0);

            templateManager.ResetIterator();
            VCGTemplateFilterSet theFilterSet = new VCGTemplateFilterSet();
            unsafe
            {
                // GetFilterInfo writes a pointer to a native filter set into pFilterSet. The
                // struct must be copied into the managed theFilterSet before FreeCoTaskMem
                // releases that block.
                VCGTemplateFilterSet* pFilterSet = null;
                IntPtr filterSetPtr = new IntPtr(&pFilterSet);
                templateManager.GetFilterInfo(filterSetPtr);
                theFilterSet = (VCGTemplateFilterSet)(*pFilterSet);
                Marshal.FreeCoTaskMem(new IntPtr(pFilterSet));
            }
            // The filter is narrowed to video and given a fixed aspect-ratio value. A web-purpose
            // filter also gets an unknown video standard, and SetFilterInfo then applies it for
            // the search below.
            theFilterSet.m_eBaseType = _enVCGBasicFileTypes.eFT_Video;
            if (theFilterSet.m_ePurposeType == _enVCGPurposeTypes.ePT_Web)
            {
                theFilterSet.m_eVideoStandardType = _enVCGVideoStandardTypes.VST_UnKnown;
            }
            theFilterSet.m_dwAspectRatio = 0x90010;
            templateManager.SetFilterInfo(ref theFilterSet);

            object template = null;
            // The iterator is reset again because the filter changed after the first reset.
            templateManager.ResetIterator();
            VCGTemplate vcgTemplate = null;

            string templateName = "Windows Media Video 9, Buzz";
            
            // The loop ends either on a name match or when GetNextTemplate throws COMException,
            // which is also how the end of the list is reached. Null entries are skipped, and with
            // no match the method returns null.
            while (true)
            {
                vcgTemplate = null;
                try
                {
                    templateManager.GetNextTemplate(ref vcgTemplate);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    break;
                }
                if (null != vcgTemplate)
                {
                    if (vcgTemplate.Name == templateName)
                    {
                        template = vcgTemplate;
                        break;
                    }
                }
            }

            return template;
        }

	}// MovieExporter

}
