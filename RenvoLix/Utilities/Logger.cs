/*
 * Keeps one process-wide logger that writes time-stamped lines to a file whose path must be set
 * before the first write.
 */
using System;
using System.IO;

namespace RenvoLix.Utilities
{
    public class Logger
    {
        #region singleton
        public static readonly Logger Instance = new Logger();
        protected Logger()
        { }
        #endregion

        public string Path
        {
            set
            {
                filePath = value;
            }
        }

        public bool IsLogging
        {
            get { return m_bIsLogging; }  
            set { m_bIsLogging = value; }
        }

        public bool AddLog(string logInfo)
        {
            if (null == logInfo)
                return false;
            if (null == writer && IsLogging)
            {
                if (string.IsNullOrEmpty(filePath))
                    return false;
                // The writer opens lazily on the first logged line and replaces any existing file.
                // A path set after that has no effect, and AutoFlush writes each line out at once.
                // AddLog returns true even when logging is off.
                writer = new StreamWriter(filePath, false);
				writer.AutoFlush = true;
            }
            if (IsLogging)
                writer.WriteLine(DateTime.Now.ToString() + "    " + logInfo);
            return true;
        }
        private string filePath;
        private StreamWriter writer = null;
        private bool m_bIsLogging = true;
    }
}
