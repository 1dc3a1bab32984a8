/*
 * Holds any object together with a margin in public fields; the parameterless constructor leaves
 * obj null and the margin all zero.
 */
namespace RenvoLix.CommonControls
{
    using System.Windows;

    public class TaskInfo
    {
        #region Field Members
        public object obj;

        public Thickness margin;
        
        #endregion Field Members

        #region Constructors/

        public TaskInfo(object obj)
        {
            this.obj = obj;
        }
        public TaskInfo()
        {

        }
        #endregion Constructors/
    }
}
