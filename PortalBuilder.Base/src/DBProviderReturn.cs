/*
 * Generic result envelope for provider calls, carrying a success flag, the typed payload in Object
 * and any exception in Exception.
 */
using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// returns provider data in the form of strongly typed list
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class DBProviderReturn<T> : MarshalByRefObject
    {
        /// <summary>
        /// Defaults to false, so a return that is never marked successful reads as failed.
        /// </summary>
        private Boolean m_Sucess;
        private T m_Object;
        private Exception m_Exception;

        public DBProviderReturn()
        {
        }

        public Boolean Sucess
        {
            get { return m_Sucess; }
            set { m_Sucess = value; }
        }

        public T Object
        {
            get { return m_Object; }
            set { m_Object = value; }
        }

        public Exception Exception
        {
            get { return m_Exception; }
            set { m_Exception = value; }
        }
    }
}
