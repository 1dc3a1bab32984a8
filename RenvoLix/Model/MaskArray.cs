using System;
using System.Collections;

namespace RenvoLix.Model
{
	// overlapped masks array
	public class MaskArray : IMaskArray
	{
        /// <summary>
        /// SetDocument must be called before AddMask, RemoveAt, Clear, the indexer or Clone, since
        /// they all use m_document.
        /// </summary>
        protected System.Collections.ArrayList m_arrayMask;
        
        private class ReverserComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                IMask maskX = (IMask)x;
                IMask maskY = (IMask)y;
                // Compares the second mask's start time with the first mask's start time, giving
                // reverse order.
                return Utilities.Time.CompareFrameTime(maskY.StartTime, maskX.StartTime);
            }
        }

		protected Document m_document = null;

		public void SetDocument(Document doc)
		{
			m_document = doc;
		}

		public MaskArray()
		{
			m_arrayMask = new ArrayList();
		}

        private MaskArray(ArrayList list)
        {
            m_arrayMask = list;
        }

		// access to the element
		public IMask GetMask(int index)
		{
			return (IMask) m_arrayMask[index];	
		}
		
		// insert the mask
		public void AddMask(IMask mask)
		{
			// A mask already present by Equals is ignored, and the document is not marked dirty.
			if (false == m_arrayMask.Contains(mask))
			{
                m_arrayMask.Add(mask);
                m_document.SetDirty(true);
			}
		}


		// remove the mask
		public void RemoveAt(int index)
		{
			m_arrayMask.RemoveAt(index);
			m_document.SetDirty(true);
		}

		// clear all mask
		public void Clear()
		{
			m_arrayMask.Clear();
			m_document.SetDirty(true);
		}

		// count of masks
		public int Count
		{
			get { return m_arrayMask.Count; }
		}

		// check if overlapped by a sepcified point in timeline
		public int IndexOfMaskArray(Utilities.Time time)
		{
			foreach (IMask mask in m_arrayMask)
			{
				if (mask.IsInMask(time))
				{
					// IndexOf uses Equals, so a duplicate resolves to the first equal entry.
					return m_arrayMask.IndexOf(mask);
				}
			}
			return -1;
		}

        public void ReserverSort()
        {
            ReverserComparer comparer = new ReverserComparer();
            // ArrayList.Sort is not stable, so masks that compare equal may change order.
            m_arrayMask.Sort(comparer);
        }

		// Returns copy of the mask, to enforce the mask array is controled by it self
		public IMask this[int index]
		{
			// The getter returns a new mask with only start and end ticks copied, so changing it
			// leaves the array alone. The setter stores the given reference itself.
			get
            {
                IMask mask = m_document.CreateMask();
                mask.StartTime.Ticks = ((IMask)(m_arrayMask[index])).StartTime.Ticks;
                mask.EndTime.Ticks = ((IMask)(m_arrayMask[index])).EndTime.Ticks;

				return mask;
            }
           
			set
            {
                m_arrayMask[index] = value;
                m_document.SetDirty(true);
            }
			
		}

        // clone the object
        public MaskArray Clone()
        {
            // A new list holding the same mask objects and sharing the same document.
            MaskArray newArray = new MaskArray((ArrayList)m_arrayMask.Clone());
            newArray.SetDocument(m_document);
            return newArray;
        }
	
	}// MaskArray

}
