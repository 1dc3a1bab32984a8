/*
 * Wraps a COM object's connection-point container so event sinks can attach to one of its outgoing
 * interfaces. The constructor stores the container, and Init then looks up the connection point
 * and creates the sink-helper list.
 */
namespace SimplePlayerCtrlLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    
    
    internal sealed class _ISimplePlayerModEvents_EventProvider : _ISimplePlayerModEvents_Event, global::System.IDisposable
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Needs the constructor to have set the container first, or the lookup dereferences null.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint CP;
            System.Guid g_IID = new System.Guid(new byte[] { 4, 101, 65, 237, 250, 124, 146, 69, 166, 124, 199, 206, 224, 91, 7, 74});
            // The interface ID is passed by ref, as the COM signature requires; a failing HRESULT
            // surfaces as an exception.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g_IID, out CP);
            this.m_ConnectionPoint = CP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        public _ISimplePlayerModEvents_EventProvider(object RCW)
        {
            // Throws InvalidCastException if the wrapped object does not implement
            // IConnectionPointContainer.
            this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)RCW;
        }
        public void Dispose()
        {
            // Only suppresses finalization; the connection point and the sink list are left as
            // they are.
            GC.SuppressFinalize(this);
        }
    }
}
