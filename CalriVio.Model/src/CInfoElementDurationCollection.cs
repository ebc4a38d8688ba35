/*
 * Serializable list wrapper of element-duration entries. It keeps insertion order, allows
 * duplicates and nulls, and can be walked with foreach through both the generic and the
 * non-generic enumerator.
 */
using System;
using System.Collections.Generic;

namespace CalriVio.Model
{
    [Serializable]
    public class CInfoElementDurationCollection : IEnumerable<CInfoElementDuration>
    {
        private List<CInfoElementDuration> m_List =
            new List<CInfoElementDuration>();

        public CInfoElementDuration this[int index]
        {
            get { return m_List[index]; }
            set { m_List[index] = value; }
        }

        public void Add(CInfoElementDuration item)
        {
            m_List.Add(item);
        }

        public void Add(object o)
        {
            // Casts the argument, so anything other than a CInfoElementDuration or null throws
            // InvalidCastException before the list changes.
            m_List.Add((CInfoElementDuration) o);
        }

        public void Remove(CInfoElementDuration item)
        {
            // Removes only the first matching entry. Matching uses Equals, which for
            // CInfoElementDuration is reference equality because it does not override Equals.
            m_List.Remove(item);
        }

        public void Insert(int Index, CInfoElementDuration Item)
        {
            m_List.Insert(Index, Item);
        }

        public int Count
        {
            get { return m_List.Count; }
        }

        public bool Contains(CInfoElementDuration item)
        {
            return m_List.Contains(item);
        }

        public void Clear()
        {
            m_List.Clear();
        }
        public IEnumerator<CInfoElementDuration> GetEnumerator()
        {
            return m_List.GetEnumerator();
        }
        // The GetEnumerator method returns an IEnumerator
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
