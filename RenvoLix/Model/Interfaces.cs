/*
 * Contracts the model shares: documents with a file path and a Time factory, undo and redo that
 * each return a bool, and indexable lists of marked scenes.
 */
using System;

using RenvoLix.Utilities;

namespace RenvoLix.Model
{
    public delegate void NotifyFileError(string fileName);

    public interface IDocument
    {
        string FilePath { get; }
        Time CreateTime();
    }

    public interface IUndoRedo
    {
        bool Undo();
        bool Redo();
    }

    /// <summary>
    /// A marked scene, from StartTime to EndTime, both frames inclusive.
    /// </summary>
    public interface IMask
    {
        Time StartTime { get; set; }
        Time EndTime { get; set; }
        /// <summary>
        /// Mask answers with StartTime &lt;= time &lt;= EndTime.
        /// </summary>
        bool IsInMask(Time time);
    }

    public interface IMaskArray
    {
        int Count { get; }
        void AddMask(IMask mask);
        void Clear();
        IMask this[int index] { get; }
    }
}
