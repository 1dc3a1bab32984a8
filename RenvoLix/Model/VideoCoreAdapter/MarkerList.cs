/*
 * Thin wrapper that forwards add, remove, clear and count calls to an IMarkerList. Its constructor
 * and all its members are private. The constructor leaves the list null, so the forwarding methods
 * throw until m_markList is assigned within the class.
 */
using PRODUCTIONDATALib;
using RenvoLix.Utilities;

namespace RenvoLix.Model.VideoCoreAdapter
{
    class MarkerList
    {
        private IMarkerList m_markList;

        private MarkerList() 
        {
            m_markList = null;
        }

        private int AddMarker(Time t)
        {
            int id;
            // Each marker is added as time-based at t.Seconds, and the id the list assigns is
            // returned.
            m_markList.AddMarker(t.Seconds, eMarkerType.MKR_TIME_BASED, out id);
            return id;
        }

        private void RemoveMarker(int id)
        {
            m_markList.RemoveMarker(id);
        }

        private void Clear()
        {
            m_markList.Clear();
        }

        private int GetCount()
        {
            return m_markList.GetCount(0);
        }

        private void GetMarker(int id)
        { }

        private void FindMarker()  {}

        private void SetTime()     { }

        private void SetLink()     { }

        private void DeselectAllTLMarker() { }

        private void RemoveTLMarker() { }



    }
}
