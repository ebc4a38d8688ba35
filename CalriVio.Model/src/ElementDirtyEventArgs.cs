/*
 * Event data carrying a single dirty flag, fixed at construction because the property has no
 * setter.
 */
using System;

namespace CalriVio.Model
{
    public class ElementDirtyEventArgs : EventArgs
    {
        private bool m_IsDirty;

        public ElementDirtyEventArgs(bool IsDirty)
        {
            m_IsDirty = IsDirty;
        }

        /// <summary>
        /// IsDirty
        /// </summary>
        public bool IsDirty
        {
            get { return m_IsDirty; }
        }
    }
}
