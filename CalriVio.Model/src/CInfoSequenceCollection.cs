/*
 * Ordered, serializable list of sequences that is itself a CInfoBaseModel. A whole set of
 * sequences, with the list and the base name fields, can therefore be saved to and loaded from one
 * binary file.
 */
using System;
using System.Collections.Generic;

namespace CalriVio.Model
{
    [Serializable]
    public class CInfoSequenceCollection : CInfoBaseModel,
        IInfoSequenceCollection, IEnumerable<CInfoSequence>
    {
        private List<CInfoSequence> m_SequenceList = new List<CInfoSequence>();
        
        public CInfoSequence this[int index]
        {
            // An index outside 0 to Count minus 1 throws ArgumentOutOfRangeException from the
            // underlying list.
            get { return m_SequenceList[index]; }
            set { m_SequenceList[index] = value; }
        }

        public void Add(CInfoSequence item)
        {
            m_SequenceList.Add(item);
        }

        public void Remove(CInfoSequence item)
        {
            // Removes the first occurrence only, matched by Equals; an absent item is ignored.
            m_SequenceList.Remove(item);
        }

        public int Count
        {
            get { return m_SequenceList.Count; }
        }

        public bool Contains(CInfoSequence item)
        {
            return m_SequenceList.Contains(item);
        }

        public void Clear()
        {
            m_SequenceList.Clear();
        }

        public IEnumerator<CInfoSequence> GetEnumerator()
        {
            return m_SequenceList.GetEnumerator();
        }

        // The GetEnumerator method returns an IEnumerator
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
