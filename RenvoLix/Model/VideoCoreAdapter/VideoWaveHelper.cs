/*
 * Static wrappers around COM components. Some walk from a graph manager to its production data,
 * production info or a panel object by calling an out-parameter getter and casting the returned
 * object to the wanted interface. The others start up and shut down engine services. Initialize
 * and SetRenderAbility each create a new resource-manager instance and set one value on it, and
 * Terminate only stops the file server, so the order of startup calls rests with the callers.
 */
using System;
using System.Timers;
using GraphBuilderLib;
using MGIRESOURCEMANAGERLib;
using VWGraphProLib;

namespace RenvoLix.Model.VideoCoreAdapter
{
    class VideoWaveHelper
    {
        #region Help Function for Backup ProductData

        public static PRODUCTIONDATALib.IVCEProductionData ProDataFromMangr(GraphBuilderLib.IVCEGraphManager manager)
        {
            // Each getter receives an untyped object, and the cast throws InvalidCastException if
            // that object does not expose the requested interface.
            object o;
            manager.GetProductionData(out o);
            return (PRODUCTIONDATALib.IVCEProductionData)o;
        }
        public static PRODUCTIONDATALib.IProductionInfo ProInfoFromProData(PRODUCTIONDATALib.IVCEProductionData data)
        {
            object o;
            data.GetProductionObj(out o);
            return (PRODUCTIONDATALib.IProductionInfo)o;
        }
        public static PRODUCTIONDATALib.IProductionInfo ProInfoFromMangr(GraphBuilderLib.IVCEGraphManager manager)
        {
            return ProInfoFromProData(ProDataFromMangr(manager));
        }
        /// <summary>
        /// Fetches the production data anew on each call, then asks it for the panel at the given
        /// index.
        /// </summary>
        public static PRODUCTIONDATALib.IBaseObject PanelFromMangr(GraphBuilderLib.IVCEGraphManager manager, int index) 
        {
            object o;
            ProDataFromMangr(manager).GetPanelBaseObject(index, out o);
            return (PRODUCTIONDATALib.IBaseObject)o;
        }
        public static PRODUCTIONDATALib.IBaseObject PanelFromProdData(PRODUCTIONDATALib.IVCEProductionData data, int index)
        {
            object o;
            data.GetPanelBaseObject(index, out o);
            return (PRODUCTIONDATALib.IBaseObject)o;
        }
        #endregion

        #region Member Function
        /// <summary>  
        /// Call at the end of app.
        /// Or need restart the file server after it is terminated.
        /// </summary>
        static public void TerminateFileServer()
        {
            CPSCOMMONINTERFACESLib.ICPSFileServer fileServer = new CPSSERVERFILELOADERLib.RCMFileLoaderClass();
            fileServer.Terminate();
        }

        static public void Initialize(String regPath)
        {
            MGIRESOURCEMANAGERLib.VCUResourceManagerClass resourceManager = new MGIRESOURCEMANAGERLib.VCUResourceManagerClass();
            resourceManager.AppRegistryPathEx = regPath;
        }

        /// <summary>
        /// Initialize render capabilities.
        /// </summary>
        static public void SetRenderAbility(bool bAbilityChange)
        {
            MGIRESOURCEMANAGERLib.VCUResourceManagerClass resourceManager = new MGIRESOURCEMANAGERLib.VCUResourceManagerClass();
            // The component takes an integer flag, so true becomes 1 and false becomes 0.
            resourceManager.InitRenderCapabilities(bAbilityChange?1:0);            
        }

        /// <summary>
        /// Release resource when close videowave.
        /// </summary>
        static public void Terminate()
        {
            TerminateFileServer();
        }

        static public eHomePermitsReturnCode PermissionToLaunch(string componentName)
        {
            int retVal;
            VWGraphProLib.ISonicPermits SonicPermits = new VWGraphProLib.GraphicsDiagnosticClass();
            retVal = SonicPermits.PermissionToLaunch(componentName);
            SonicPermits = null;

            // Any integer converts to the enum without a check, so a code the enum does not name
            // passes through unchanged.
            return (eHomePermitsReturnCode)retVal;
        }


        #endregion


    }
}
