/*
 * Holds a COM object as an IConnectionPointContainer, given to the constructor. Init looks up the
 * connection point for one fixed event interface and starts an empty list for sink helpers.
 * Dispose invokes Object's finalizer through reflection and then suppresses finalization.
 */
namespace MediaShareComLib
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    
    internal sealed partial class _IMediaEvents_EventProvider : _IMediaEvents_Event, System.IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Each call replaces both the connection point and the helper list.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tempConnectionPoint = null;
            // These 16 bytes form the interface ID whose connection point is requested.
            Guid tmp = new Guid(new byte[] {
                    (byte)193, 
                    (byte)194, 
                    (byte)166, 
                    (byte)149, 
                    (byte)123, 
                    (byte)110, 
                    (byte)76, 
                    (byte)68, 
                    (byte)164, 
                    (byte)103, 
                    (byte)181, 
                    (byte)156, 
                    (byte)125, 
                    (byte)211, 
                    (byte)120, 
                    (byte)141});
            // This call throws if the container has no such connection point, leaving both fields
            // unchanged.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out tempConnectionPoint);
            this.m_ConnectionPoint = ((IConnectionPoint)(tempConnectionPoint));
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The cast throws InvalidCastException for an object that is not a connection point
        /// container.
        /// </summary>
        public _IMediaEvents_EventProvider(object a)
        {
            this.m_ConnectionPointContainer = ((IConnectionPointContainer)(a));
        }

        public void Dispose()
        {
            // Invokes Object's protected Finalize on this instance through reflection.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
