using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// This class used when return type from service is an object
    /// and nullable value that flags a sucessfull return
    /// and clinet should cast the return to same return type as requested
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable()]
    public class ServiceReturn<T>:MarshalByRefObject
    {
        /// <summary>
        /// flag shows whether the Serive return sucessfully return the Object
        /// or rasie an exception
        /// </summary>
        private bool m_Sucess;

        /// <summary>
        /// return from the service could be null references in cse of 
        /// sucess is false
        /// </summary>
        private T m_Object;
        /// <summary>
        /// Any exception that could be raised through the service
        /// will be returned with Object shoul not be Null if Sucess is True
        /// </summary>
        private Exception m_Exception;
        /// <summary>
        /// Default constructor 
        /// </summary>
        public ServiceReturn()
        {
            
        }

        /// <summary>
        /// Object whether service run successfully or not
        /// </summary>
        public bool Sucess
        {
            // Defaults to false, so a newly built instance reads as a failure until Sucess is set.
            get
            {
                return m_Sucess;
            }
            set
            {
                m_Sucess = value;
            }
        }

        /// <summary>
        /// Gets or set object pased from server to client 
        /// </summary>
        public T Object
        {
            // Holds default(T) unless set, and nothing ties it to Sucess, so callers should check
            // Sucess first. Because the class derives from MarshalByRefObject, remote callers
            // receive a proxy, and each read is a remote call.
            get
            {
                return m_Object;
            }
            set
            {
                m_Object = value;
            }
        }

        /// <summary>
        /// Gets or sets exception from server to client
        /// </summary>
        public Exception Exception
        {
            get
            {
                return m_Exception;
            }
            // Setting an exception does not change Sucess, so both values must be set by the
            // service.
            set
            {
                m_Exception = value;
            }
        }
        
    }
}
