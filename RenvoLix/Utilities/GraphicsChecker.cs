/*
 * Decides whether the machine's graphics hardware suits video work, and keeps the Direct3D test
 * verdict in an XML config file under the user's roaming application-data folder. The constructor
 * loads the stored verdict and deletes the file if it cannot be read, so HasChecked tells whether
 * an earlier run left a usable result. When it did not, a caller runs CheckGraphic to compute a
 * fresh verdict and then Save to write it back. The hardware checks all go through one diagnostic
 * COM object, created on first use and then reused.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows;

using System.IO;
using System.Xml;

using Int32 = System.Int32;

namespace RenvoLix.Utilities
{
    class GraphicsChecker
    {
        #region Member fields
        /// <summary>
        /// Card information file next to the application, passed to the known-card and driver-date
        /// checks.
        /// </summary>
        private string m_cardInfoFile;

        private string m_cfgFile;

        /// <summary>
        /// Direct3D verdict: set by Load from the file or by CheckGraphic, and written out by Save.
        /// </summary>
        private bool m_bD3DTestPass = false;

        /// <summary>
        /// True only when the constructor's Load parsed the file and found both config nodes.
        /// </summary>
        private bool m_bLoadOK = false;

        VWGraphProLib.IGraphicsDiagnostic m_graphicDiagnositc = null;
        #endregion


        #region Construction
        public GraphicsChecker()
        {
            m_cardInfoFile = Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "cardInfo.xml");

            // Load settings from config file
            string cfgPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valletra");
            // The folder name is the ApplicationName resource of the running WPF application, so
            // the config path depends on that resource value.
            cfgPath = Path.Combine(cfgPath, System.Windows.Application.Current.Resources["ApplicationName"] as string);
            m_cfgFile = Path.Combine(cfgPath, "cfg.xml");

            m_bLoadOK = Load();
            if (!m_bLoadOK)
            {
                // remove the file can load, and avoid next loading will failed again.
                if (File.Exists(m_cfgFile))
                {
                    // Deleting an unreadable or incomplete file lets the next Save start from an
                    // empty document instead of failing to load it again.
                    File.Delete(m_cfgFile);
                }
            }
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Load whether pass D3D test on this computer from local xml file
        /// </summary>
        /// <returns></returns>
        private bool Load()
        {
            try
            {
                string file = m_cfgFile;
                if (!File.Exists(file))
                {
                    return false;
                }

                // Load document
                XmlDocument document = new XmlDocument();
                // With a null resolver, external resources referenced by the file are not fetched
                // while it loads.
                document.XmlResolver = null;
                document.Load(file);

                XmlNode optionsNode = document.DocumentElement.SelectSingleNode("VideoOptions");
                if (null == optionsNode)
                {
                    return false;
                }

                XmlNode d3dNode = optionsNode.SelectSingleNode("D3DTestPass");
                if (null == d3dNode)
                {
                    return false;
                }

                // Only the exact text TRUE sets the flag. Any other value, e.g. FALSE or true,
                // still counts as a successful load and leaves the flag false.
                if (0 == d3dNode.InnerText.CompareTo("TRUE"))
                {
                    m_bD3DTestPass = true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Save whether pass the D3D test on the computer on to local xml file
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Create xml file
            string file = m_cfgFile;
            // Everything before the last backslash is taken as the directory, so the path must use
            // backslashes, as Path.Combine produces on Windows.
            string directory = file.Substring(0, file.LastIndexOf('\\'));

            // Create directory if it does not exist
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Load the config file if it exists
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            if (File.Exists(file))
            {
                // Save catches nothing: a malformed existing file or an I/O error propagates to
                // the caller.
                document.Load(file);
            }

            // Empty document
            if (null == document.DocumentElement)
            {
                // An empty document gets its root element first, so the lookups below always have
                // a DocumentElement. Any other existing content in the file is kept.
                document.AppendChild(document.CreateElement("BuzzConfig"));
            }

            XmlNode optionsNode = document.DocumentElement.SelectSingleNode("VideoOptions");
            if (null == optionsNode) 
            {
                optionsNode = document.DocumentElement.AppendChild(document.CreateElement("VideoOptions"));
            }

            XmlNode d3dNode = optionsNode.SelectSingleNode("D3DTestPass");
            if (null == d3dNode)
            {
                d3dNode = document.CreateNode(XmlNodeType.Element, "D3DTestPass", null);
                optionsNode.AppendChild(d3dNode);
            }
            d3dNode.InnerText = m_bD3DTestPass ? "TRUE" : "FALSE";

            document.Save(file);

            return true;
        }

        /// <summary>
        /// Check screen resolution
        /// </summary>
        /// <returns></returns>
        public static bool CheckScreenResolution()
        {
            // Fails on width under 1024, height under 768 or colour depth under 16 bits; e.g.
            // 1280x720 fails on height alone.
            if (Screen.PrimaryScreen.Bounds.Width < 1024
                        || Screen.PrimaryScreen.Bounds.Height < 768
                        || Screen.PrimaryScreen.BitsPerPixel < 16)
            {
                return false;
            }

            return true;
        }
        #endregion


        #region Properties
        private VWGraphProLib.IGraphicsDiagnostic Diagnostic
        {
            get
            {
                // The COM diagnostic object is created on first access and reused by all later
                // checks.
                if (null == m_graphicDiagnositc)
                {
                    m_graphicDiagnositc = new VWGraphProLib.GraphicsDiagnosticClass();
                }

                return m_graphicDiagnositc;
            }
        }

        /// <summary>
        /// Indicate graphics check history is initialization(whether user has tested D3D)
        /// </summary>
        public bool HasChecked
        {
            get
            {
                return m_bLoadOK;
            }
        }

        /// <summary>
        /// Chech system files exist or not.
        /// </summary>
        public bool IsProductionDataObjExist
        {
            get
            {
                try
                {
                    // The diagnostic methods report failure by throwing, and any exception here
                    // becomes false.
                    Diagnostic.CheckVideoCoreComponents();
                }
                catch
                {
                    return false;
                }

                return true;
            }
        }
        
        /// <summary>
        /// Check minimum requirements
        /// </summary>
        public bool CheckMinimumRequirements
        {
            get
            {
                try
                {
                    Diagnostic.CheckVideoMixingRenderer9();
                    Diagnostic.CheckVCGVideoMixer();
                }
                catch
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Check driver data
        /// </summary>
        public bool CheckDriverDate
        {
            get
            {
                bool bRes = false;

                try
                {
                    bRes = true;
                    Diagnostic.CheckVideoDriverDate(m_cardInfoFile);
                }
                catch
                {
                    bRes = false;
                }

                return bRes;
            }
        }
        
        /// <summary>
        /// Check the graphics card
        /// </summary>
        public void CheckGraphic()
        {
            bool bRes = false;

            try
            {
                bRes = true;
                // A card recognised from the card information file counts as a pass. If that check
                // throws, the full diagnostic runs and its result becomes the verdict.
                Diagnostic.CheckKnownVideoCard(m_cardInfoFile);
            }
            catch
            {
                bRes = false;
            }

            if (!bRes)
            {
                bRes = Diagnostic.RunDiagnostic();
            }
            // Only the in-memory flag changes here; Save must be called to persist it.
            m_bD3DTestPass = bRes;
        }

        /// <summary>
        /// Whether pass D3D test or not.
        /// </summary>
        public bool IsD3DTestPass
        {
            get
            {
                return m_bD3DTestPass;
            }
        }

        /// <summary>
        /// Whether Intel G33/G31 Express Chipset Family exist.
        /// </summary>
        public bool IsForceSWMode
        {
            get
            {
                // Check adapter
                if (System.String.Equals(Diagnostic.AdapterName, "Intel(R) G33/G31 Express Chipset Family"))
                {
                    return true;
                }

                return false;
            }
        }
        #endregion
    }
}
