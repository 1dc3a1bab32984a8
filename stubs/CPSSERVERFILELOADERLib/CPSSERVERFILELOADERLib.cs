// Stand-in for the engine's file server (CPSSERVERFILELOADERLib). The file server is not rebuilt:
// it serves no files, so Terminate has nothing to stop.
namespace CPSSERVERFILELOADERLib
{
    public class RCMFileLoaderClass : CPSCOMMONINTERFACESLib.ICPSFileServer
    {
        public void Terminate()
        {
        }
    }
}
