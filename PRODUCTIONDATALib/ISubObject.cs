/*
 * Declares an imported COM dual interface through which managed code reads a native sub-object's
 * duration, start time, speed and ID, and sets its flags.
 */
namespace PRODUCTIONDATALib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Member order must match the native vtable.
    /// </summary>
    [Guid("2282E120-1E87-4CF1-B2F4-486936118D6B")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISubObject
    {
        double ComputeDuration();
        double GetStartTime();
        double GetSpeed();
        /// <summary>
        /// Flags are passed as a single unsigned 32-bit value.
        /// </summary>
        void SetFlags([In] uint Val);
        double Duration { get; }
        int ID { get; }
    }
}
