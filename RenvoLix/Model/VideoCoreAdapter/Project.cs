/*
 * Holds one production-data COM object and the Movie built on it, and handles new, save, load and
 * clone for the project. NewProject resets the production, sets a colour background and an aspect
 * ratio, and picks the frame rate and video size. Save writes the video size as XML metadata under
 * "BuzzExtraInfo" before saving the production. Load and clone read that metadata back after the
 * production data is in place, and metadata without a version makes the movie take its properties
 * from its first clip.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using PRODUCTIONDATALib;
using System.Xml;
using MSXML2;

using RenvoLix.Utilities;

namespace RenvoLix.Model.VideoCoreAdapter
{
    public class Project : IProject
    {
        protected Movie m_Movie = null;
        protected VCEProductionClass m_ProdData = null;

        public Project()
        {
            m_ProdData = new VCEProductionClass();
            // The Movie is built on this same production object, so changes made through either
            // field affect the same data.
            m_Movie = new Movie(m_ProdData);
        }

        public Movie Movie
        {
            get { return m_Movie; }
        }

        /*
         *  Uses for SD and HD
         *  SD : Pass DV_NTSC, DV_NTSC_Wide, DV_PAL, DV_PAL_Wide and frameRate
         *  HD : Pass 1920 * 1080 and frameRate
         */ 
        public bool NewProject(int aspectWidth, int aspectHeight)
        {
            // NewProduction clears the production first, so the settings below apply to a fresh
            // project.
            m_ProdData.NewProduction();

            InitProductionData(aspectWidth, aspectHeight);

            // IsTUDBuild selects the PAL frame rate; any other build gets NTSC.
            if (UtilityFunctions.IsTUDBuild())
                (Movie as IMovie).MovieProperty.FrameRate = ConstDefine.c_PAL;
            else
                (Movie as IMovie).MovieProperty.FrameRate = ConstDefine.c_NTSC;

            (Movie as IMovie).MovieProperty.VideoSize = new System.Drawing.Size(aspectWidth, aspectHeight);

            return true;
        }

        public bool NewProject(int aspectWidth, int aspectHeight, double stillDuration)
        {
            NewProject(aspectWidth, aspectHeight);
            m_Movie.MovieProperty.DefaultStillDuration = stillDuration;
            
            return true;
        }

        /// <summary>
        /// Nothing is released here; it always reports success, and ShutDownProject below does the
        /// same.
        /// </summary>
        public bool CloseProject()
        {
            return true;
        }

        protected void InitProductionData(int aspectWidth, int aspectHeight)
        {
            m_ProdData.UseSourceAspectRatio = true;

            VideoWaveHelper.ProInfoFromProData(m_ProdData).BackgroundType =
                    ENM_BACKGROUND_TYPE.ENM_BACKGROUND_COLOR;

            VideoWaveHelper.ProInfoFromProData(m_ProdData).SetBackgroundColor(0x00000000);

            // A zero width leaves the aspect ratio unchanged. The double cast avoids integer
            // division: 1920 and 1080 give 1.777… rather than 1, and a zero height with a nonzero
            // width gives infinity.
            if (0 != aspectWidth)
            {
                VideoWaveHelper.ProInfoFromProData(m_ProdData).AspectRatio =
                    (double)(aspectWidth) / aspectHeight;
            }
        }

        /// <summary>
        /// Stored as production metadata under "RenvoLix", apart from the "BuzzExtraInfo" entry
        /// that SavePrivateProperty and LoadPrivateProperty use.
        /// </summary>
        public string ExtraData
        {
            get
            {
                PRODUCTIONDATALib.IXMLDOMNode proData;
                VideoWaveHelper.ProInfoFromProData(m_ProdData).GetMetaData("RenvoLix", out proData);
                // Missing metadata reads as an empty string, not null.
                if (null == proData)
                    return string.Empty;
                return proData.xml;
            }
            set
            {
                // The setter parses the value with CXMLDocument and stores its root node,
                // replacing any previous "RenvoLix" entry.
                CXMLDocument doc = new CXMLDocument();
                doc.LoadXML(value);
                VideoWaveHelper.ProInfoFromProData(m_ProdData).SetMetaData("RenvoLix",
                    (PRODUCTIONDATALib.IXMLDOMNode)doc.GetRoot().m_node);
            }
        }

        public bool IsDirty()
        {
            uint status = 0;
            // Only the production-data-changed bit of the status counts; any other bits set by
            // IsDirty are ignored.
            m_ProdData.IsDirty(ref status);
            if ((status & (uint)PRODUCTIONDATALib.VCEPRODUCTIONSTATUSEnum.VCE_PRODSTAT_PRODDATA_CHANGED) != 0)
                return true;
            return false;
        }


        protected void SavePrivateProperty()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Builds <MovieProperty version="1"><VideoSize width="…" height="…"/></MovieProperty>.
            // Version 1 stops LoadPrivateProperty from inferring properties from the first clip.
            XmlElement root = xmlDoc.CreateElement("MovieProperty");
            root.SetAttribute("version", "1");
            xmlDoc.AppendChild(root);

            root = xmlDoc.DocumentElement;
            XmlElement element = xmlDoc.CreateElement("VideoSize");
            element.SetAttribute("width", m_Movie.MovieProperty.VideoSize.Width.ToString());
            element.SetAttribute("height", m_Movie.MovieProperty.VideoSize.Height.ToString());
            root.AppendChild(element);

            CXMLDocument cxmlDoc = new CXMLDocument();
            cxmlDoc.LoadXML(xmlDoc.InnerXml);
            VideoWaveHelper.ProInfoFromProData(m_ProdData).SetMetaData("BuzzExtraInfo",
                (PRODUCTIONDATALib.IXMLDOMNode)cxmlDoc.GetRoot().m_node);
        }

        // for saving
        public bool SaveProject(string path)
        {
            try
            {
                // The metadata is set before SaveAsProduction so that it is part of the saved
                // file. Only COMException turns into false, and any other exception reaches the
                // caller.
                SavePrivateProperty();
                m_ProdData.SaveAsProduction(path);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return false;
            }
            return true;
        }

        protected void LoadPrivateProperty()
        {
            PRODUCTIONDATALib.IXMLDOMNode proData;
            VideoWaveHelper.ProInfoFromProData(m_ProdData).GetMetaData("BuzzExtraInfo", out proData);
            if (null == proData)
                return;
            XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With XmlResolver set to null, no external resources are fetched while the stored XML
            // is parsed.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(proData.xml);

            // check root
            int version = 0;
            XmlElement root = (XmlElement)xmlDoc.DocumentElement.SelectSingleNode("/MovieProperty");
            if (null != root)
            {
                if (root.HasAttribute("version"))
                {
                    // int.Parse throws on a non-numeric version or size attribute. A missing root
                    // or version attribute leaves version at 0.
                    version = int.Parse(root.GetAttribute("version"));
                }
            }

            // get VideoSize
            XmlElement element = (XmlElement)xmlDoc.DocumentElement.SelectSingleNode("/MovieProperty/VideoSize");
            if (null != element)
            {
                System.Drawing.Size size = new System.Drawing.Size();
                if (element.HasAttribute("width"))
                {
                    size.Width = int.Parse(element.GetAttribute("width"));
                }
                if (element.HasAttribute("height"))
                {
                    size.Height = int.Parse(element.GetAttribute("height"));
                }
                m_Movie.MovieProperty.VideoSize = size;
            }

            // This step runs after the stored VideoSize has been applied, and it is skipped when
            // the movie has no clips.
            if (0 == version)
            {
                // the 1st version of buzz, we need guess properties from the 1st clip
                if (m_Movie.GetClipCount() > 0)
                    m_Movie.SetPropertiesFromClip(m_Movie.GetClip(0));
            }
        }

        // for loading
        public bool LoadProject(string path)
        {
            // The production is loaded in data-only mode, and the method always returns true;
            // failures from LoadProduction reach the caller.
            m_ProdData.LoadProduction(path, (uint)VCEPRODUCTIONLOADModeEnum.VCE_PRODLOAD_DATAONLY);
            LoadPrivateProperty();
            return true;
        }

        public bool ShutDownProject()
        {
            return true;
        }

        public void CloneProject(Project prj)
        {
            // The other project's production is written into a new XML element and loaded from
            // there into this movie's production data. The private metadata is then read from the
            // loaded copy.
            FreeThreadedDOMDocument40Class doc = new FreeThreadedDOMDocument40Class();
            MSXML2.IXMLDOMElement root = doc.createElement("ProductionData");
            
            prj.Movie.VCEProdData.SaveProductionToXML(root);
            m_Movie.VCEProdData.LoadProductionFromXML(root);
            LoadPrivateProperty();
        }
    }
}
