// Stand-in for the graphics-card diagnostic (VWGraphProLib.GraphicsDiagnosticClass): the stand-ins
// draw nothing, so it reports no adapter and no Direct3D, no card list names its card, and it has
// no launch permits to grant.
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
        /// Fails: with no adapter, the card list names no card of this machine.
        /// </summary>
        public void CheckKnownVideoCard(string cardInfoFile)
        {
            throw new COMException("The video card is not in " + cardInfoFile, E_FAIL);
        }

        public bool RunDiagnostic() => false;

        public int PermissionToLaunch(string componentName)
        {
            throw new COMException("No launch permits are kept for " + componentName, E_FAIL);
        }
    }
}
