// Stand-in for the graph-processing engine (VWGraphProLib.GraphProcessClass): it edits the panels of
// the production-data stand-in it is handed (copy, delete, transition style), answers whether a file
// can be edited, and sets the volume kept by the graph-manager stand-in.
using System.Runtime.InteropServices;
using GraphBuilderLib;
using PRODUCTIONDATALib;

namespace VWGraphProLib
{
    public class GraphProcessClass : IEffectImp
    {
        VCEGraphManagerClass m_GraphManager;
        VCEProductionClass m_Production;

        /// <summary>
        /// 0 when the file can be added to a production, else the HRESULT of why not.
        /// </summary>
        public int IsFileEditable(string file)
        {
            try
            {
                MediaSource.Check(file);
                return 0;
            }
            catch (COMException e)
            {
                return e.ErrorCode;
            }
        }

        /// <summary>
        /// Copies the panels for the production's PastePanels; copied receives them as XML.
        /// </summary>
        public void CopyPanels(object production, int[] panels, ref string copied)
        {
            copied = ((VCEProductionClass)production).CopyPanels(panels);
        }

        public void DeletePanels(object production, int[] panels)
        {
            ((VCEProductionClass)production).DeletePanels(panels);
        }

        public void SetGraphManager(object graphManager)
        {
            m_GraphManager = (VCEGraphManagerClass)graphManager;
        }

        /// <summary>
        /// The volume of the graph manager given to SetGraphManager.
        /// </summary>
        public int Volume
        {
            get { return m_GraphManager.Volume; }
            set { m_GraphManager.Volume = value; }
        }

        public object ProductionData
        {
            set { m_Production = (VCEProductionClass)value; }
        }

        /// <summary>
        /// Gives every transition of the production the style.
        /// </summary>
        public void AutoTransitionStyle(int hwnd, string style)
        {
            m_Production.SetTransitionStyle(style);
        }
    }
}
