/*
 * Event data carrying one IInfoElement, set in the constructor and exposed read-only through the
 * Element property.
 */
using System;
using CalriVio.Model;

namespace CalriVio.Page
{
    public class ElementActionEventArgs : EventArgs
    {
        private IInfoElement m_Element;

        public ElementActionEventArgs(IInfoElement Element)
        {
            m_Element = Element;
        }

        public IInfoElement Element
        {
            get 
            {
                return m_Element;
            }
        }
    }
}
