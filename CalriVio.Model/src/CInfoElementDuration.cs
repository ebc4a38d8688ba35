/*
 * Serializable pair of an element reference and an integer duration that starts at 10. Neither
 * setter checks its value, so null or negative values are stored as given.
 */
using System;

namespace CalriVio.Model
{
    [Serializable]
    public class CInfoElementDuration
    {
        private IInfoElement m_Element;
        public IInfoElement Element
        {
            get { return m_Element; }
            set { m_Element = value; }
        }

        private int m_Duration = 10;

        public int Duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }
    }
}
