using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using VWGraphProLib;
namespace VWGraphProLib
{

	internal sealed partial class _IGraphProcessEvents_EventProvider : _IGraphProcessEvents_Event, IDisposable
	{


		// Private fields

		// The connection point container that holds the connections.  
		IConnectionPointContainer m_ConnectionPointContainer;

		// Holds the sink helpers. 
		ArrayList m_aEventSinkHelpers;

		// Connection point for _IGraphProcessEvents. 
		IConnectionPoint m_ConnectionPoint;

		// Private methods

		void Init()
		{
			// Find the connection point.
			IConnectionPoint aPoint = null;
			Guid aGuid = new Guid("{E286F8E2-DCF0-4A84-A4CB-0F813AF7C7FD}");
			// A failed lookup becomes a COMException, so no sink list is created.
			m_ConnectionPointContainer.FindConnectionPoint(ref aGuid, out aPoint);
			m_ConnectionPoint = (IConnectionPoint)aPoint;


			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		// Constructor

		public _IGraphProcessEvents_EventProvider(System.Object RCWconnContainer)
		{
			// Throws InvalidCastException unless the object implements IConnectionPointContainer.
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWconnContainer;
		}

		// Implementation of IDisposable

		public void Dispose()
		{
			// No sink is ever advised here (the source interface has no events), so there is
			// nothing to release.
			System.GC.SuppressFinalize(this);
		}
	}
}
