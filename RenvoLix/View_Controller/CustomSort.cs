/*
 * Holds a host identity, a text and a loaded flag as one struct, so each assignment copies all
 * three fields.
 */
namespace RenvoLix.View_Controller
{
    public struct CustomSort
    {
        public Model.MediaShareAdapter.eHostIdentity identity;
        public string text;
        public bool isLoaded;

        public CustomSort(Model.MediaShareAdapter.eHostIdentity identity, string text, bool isLoaded)
        {
            this.identity = identity;
            this.text = text;
            this.isLoaded = isLoaded;
        }
    }
}
