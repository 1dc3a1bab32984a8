// Stand-in for the video engine's resource manager (MGIRESOURCEMANAGERLib). The engine is not
// rebuilt: the manager is one per process, as the program creates a new object for each call,
// and keeps the registry path and render-capability flag it is given.
namespace MGIRESOURCEMANAGERLib
{
    public class VCUResourceManagerClass
    {
        private static string s_AppRegistryPath;
        private static int s_RenderCapabilities;

        public string AppRegistryPathEx
        {
            get { return s_AppRegistryPath; }
            set { s_AppRegistryPath = value; }
        }

        public void InitRenderCapabilities(int bAbilityChange)
        {
            s_RenderCapabilities = bAbilityChange;
        }
    }
}
