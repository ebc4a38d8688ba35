using System;

namespace CalriVio.Model
{
    /// <summary>
    /// The descriptor is fixed at construction and has no setter, so every handler sees the same
    /// one.
    /// </summary>
    public class DeleteNonVirtualNodeEventArgs : EventArgs
    {
        // Holds the service descriptor of service being deleted
        private CInfoElementDescriptor m_Descriptor;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Descriptor"></param>
        public DeleteNonVirtualNodeEventArgs(CInfoElementDescriptor Descriptor)
        {
            m_Descriptor = Descriptor;
        }

        /// <summary>
        /// Descriptor
        /// </summary>
        public CInfoElementDescriptor Descriptor
        {
            get { return m_Descriptor; }
        }
    }
}
