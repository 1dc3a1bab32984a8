// Stand-in for the video engine's resource manager (MGIRESOURCEMANAGERLib). The engine is not
// rebuilt: the program only hands it the registry path and render-capability flag, which no
// stand-in reads, so it keeps nothing.
namespace MGIRESOURCEMANAGERLib
{
    public class VCUResourceManagerClass
    {
        public string AppRegistryPathEx
        {
            set { }
        }

        public void InitRenderCapabilities(int bAbilityChange)
        {
        }
    }
}
