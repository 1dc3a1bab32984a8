// Stand-in for the graphics-card diagnostic (VWGraphProLib.GraphicsDiagnosticClass): the stand-ins
// draw nothing, so it reports no adapter and no Direct3D, finds a card only in the card list it is
// given, and has no launch permits to grant.
using System.IO;
using System.Runtime.InteropServices;

namespace VWGraphProLib
{
    public class GraphicsDiagnosticClass : IGraphicsDiagnostic, ISonicPermits
    {
        const int E_FAIL = unchecked((int)0x80004005);

        public string AdapterName => string.Empty;

        /// <summary>
        /// The engine's components are the stand-ins, which are always there.
        /// </summary>
        public void CheckVideoCoreComponents()
        {
        }

        public void CheckVideoMixingRenderer9()
        {
        }

        public void CheckVCGVideoMixer()
        {
        }

        public void CheckVideoDriverDate(string cardInfoFile)
        {
            CheckKnownVideoCard(cardInfoFile);
        }

        /// <summary>
        /// Fails unless the card list names the adapter.
        /// </summary>
        public void CheckKnownVideoCard(string cardInfoFile)
        {
            if (AdapterName.Length == 0 || !File.Exists(cardInfoFile) || !File.ReadAllText(cardInfoFile).Contains(AdapterName))
                throw new COMException("The video card is not in " + cardInfoFile, E_FAIL);
        }

        public bool RunDiagnostic() => false;

        public int PermissionToLaunch(string componentName)
        {
            throw new COMException("No launch permits are kept for " + componentName, E_FAIL);
        }
    }
}
