// Stand-in for the common interfaces of the engine's file server (CPSCOMMONINTERFACESLib).
namespace CPSCOMMONINTERFACESLib
{
    public interface ICPSFileServer
    {
        void Terminate();
    }
}
