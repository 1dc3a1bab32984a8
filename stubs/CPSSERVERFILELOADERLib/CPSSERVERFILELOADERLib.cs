// Stand-in for the engine's file server (CPSSERVERFILELOADERLib). The file server is not rebuilt:
// it serves no files, and Terminate only marks it stopped.
namespace CPSSERVERFILELOADERLib
{
    public class RCMFileLoaderClass : CPSCOMMONINTERFACESLib.ICPSFileServer
    {
        public void Terminate()
        {
        }
    }
}
