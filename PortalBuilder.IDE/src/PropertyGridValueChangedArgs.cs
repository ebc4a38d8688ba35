/*
 * Event data for a value edited in a property grid: the edited instance, the old and new values,
 * and the descriptor of the property. All of them are fixed at construction and exposed read-only.
 */
using System;
using System.ComponentModel;


namespace PortalBuilder.IDE
{
    #region Public PropertyGridValueChangedArgs
    public class PropertyGridValueChangedArgs : EventArgs
    {
        #region Private Fields

        private object m_Instance;
        private object m_OldValue;
        private object m_NewValue;
        private PropertyDescriptor m_PropertyDescriptor;

        #endregion

        #region Constructors
        /// <summary>
        /// Values are stored as given, and any of them may be null, including both old and new
        /// values.
        /// </summary>
        public PropertyGridValueChangedArgs(object instance, object oldValue, object newValue, PropertyDescriptor pds)
        {
            m_Instance = instance;
            m_OldValue = oldValue;
            m_NewValue = newValue;
            m_PropertyDescriptor = pds;
        }

        /// <summary>
        /// The finalizer only clears the four references.
        /// </summary>
        ~PropertyGridValueChangedArgs()
        {
            m_Instance = null;
            m_OldValue = null;
            m_NewValue = null;
            m_PropertyDescriptor = null;
        }

        #endregion

        #region Public Properties

        public object Instance
        {
            get { return m_Instance; }

        }

        public object OldValue
        {
            get { return m_OldValue; }
        }

        public object NewValue
        {
            get { return m_NewValue; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return m_PropertyDescriptor; }
        }

        /// <summary>
        /// Read from the descriptor on every call. It throws NullReferenceException when the args
        /// were built with a null descriptor, even though the other getters still work.
        /// </summary>
        public string PropertyName
        {
            get { return m_PropertyDescriptor.Name; }
        }
        #endregion
    }

    #endregion
}
