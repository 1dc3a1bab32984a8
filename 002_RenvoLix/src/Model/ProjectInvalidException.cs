using System;

namespace RenvoLix.Model
{
    /// <summary>
    /// Thrown by DocumentManager when a project operation has no fitting project; Where names the
    /// operation.
    /// </summary>
    public class ProjectInvalidException : Exception
    {
        public ProjectInvalidException(string message, string where)
            : base(message)
        {
            Where = where;
        }

        public string Where { get; private set; }
    }
}
