/*
 * Event data pairing an element descriptor with the GUID a tree node now carries. Both values are
 * set in the constructor and stay writable, so handlers can replace them.
 */
using System;

namespace CalriVio.Model
{
    public class CustomTreeNodeGuidChangedEventArgs : EventArgs
    {
        private CInfoElementDescriptor m_Descriptor;

        private Guid m_Guid;

        public CustomTreeNodeGuidChangedEventArgs(CInfoElementDescriptor Descriptor,
                                                  Guid guid)
        {
            m_Descriptor = Descriptor;
            m_Guid = guid;
        }

        public CInfoElementDescriptor Descriptor
        {
            get { return m_Descriptor; }
            set { m_Descriptor = value; }
        }

        public Guid GUID
        {
            get { return m_Guid; }
            set { m_Guid = value; }
        }
    }
}
