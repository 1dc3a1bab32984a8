/*
 * Turns a frame position into an hh:mm:ss tooltip string, using the document's time conversion.
 */
namespace RenvoLix.View_Controller
{
    using System.Windows;
    using RenvoLix.Model;
    using RenvoLix.Utilities;
    using RenvoLix.CommonControls;

    class TimeTipConvert : ITipConvert
    {
        #region Fields
        #region Extended Properties
        private Document _Document;
        #endregion Extended Properties
        #endregion Fields

        #region Constructors
        public TimeTipConvert(Document document)
        {
            _Document = document;
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Non-positive values return 00:00:00 at once. Otherwise the value is truncated to a whole
        /// frame, converted to seconds by a Time from the document, and split into parts. Example:
        /// 3725 seconds gives 1 hour with 125 seconds left, then 2 minutes and 5 seconds, so
        /// "01:02:05".
        /// </summary>
        public string TipFromValue(double Value)
        {
            if (Value <= 0)
            {
                return string.Format("{0:00}:{1:00}:{2:00}", 0, 0, 0);
            }
            Time t = _Document.CreateTime();
            t.FrameNumber = (uint)Value;
            uint seconds = (uint)t.Seconds;

            uint h = seconds / (3600);
            seconds = seconds % 3600;
            uint m = seconds / 60;
            seconds = seconds % 60;

            return string.Format("{0:00}:{1:00}:{2:00}", h, m, seconds);
        }
        #endregion Methods
    } //End of TimeTipConvert
} // End of namespace RenvoLix.View_Controller
