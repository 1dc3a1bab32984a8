using System;

namespace RenvoLix.Model
{
    /// <summary>
    /// Thrown by DocumentManager when a project operation has no fitting project; where names the
    /// operation, which nothing reads.
    /// </summary>
    public class ProjectInvalidException : Exception
    {
        public ProjectInvalidException(string message, string where)
            : base(message)
        {
        }
    }
}
