using System;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters;

using System.Net.Security;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Runtime.Remoting.Channels.Tcp;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Object uses TCP protocol to Register a remoting object for remoting calls
    /// A Generic type object could be server or client object
    /// this classe is not thread safe 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class RemoteObject<T>
    {
        /// <summary>
        /// Type of Protocol used for remoting used
        /// default is TCP
        /// </summary>
        protected string m_Protocol = "tcp";
       
        /// <summary>
        /// Remoting server name used in remoting registering
        /// default is local hest
        /// </summary>
        protected string m_Server = "localhost";
        /// <summary>
        /// Remoting port number to use 
        /// default to 9090
        /// </summary>
        protected int m_Port = 9090;

        /// <summary>
        /// Remoting Mapped name to connect yo specific object
        /// </summary>
        protected string m_ObjectUri = "";

        /// <summary>
        /// Default Remote Object 
        /// </summary>
        protected T m_RemoteObject = default(T);


        /// <summary>
        /// The base class has no setter for this flag, so only deriving classes can change it.
        /// IsRegistred reports its value.
        /// </summary>
        protected bool m_IsRgistred = false;

        /// <summary>
        /// Holds the enum's default value until a deriving class assigns it. ActivationType exposes
        /// it read-only.
        /// </summary>
        protected ObjectActivationType m_ActivationType;

        /// <summary>
        /// Abstract method to register remote object for Server/client
        /// </summary>
        public abstract void RegisterRemoteObject();

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteObject()
        {
        }




        /// <summary>
        ///  Generic remoting object to be used by server/client
        ///  if a remoting object is use for server then single call always recommended
        /// </summary>
        public virtual T RemoteObj
        {
            // Returns default(T), which is null for reference types, until a deriving class
            // assigns m_RemoteObject.
            get
            {
                return m_RemoteObject;
            }
        }

        /// <summary>
        /// Gets and sets remoting protocol name that should used while 
        /// registering an object
        /// </summary>
        public string Protocol
        {
            get
            {
                return m_Protocol;
            }
            // No validation is done, so any string, including null or empty, is stored as given.
            set
            {
                m_Protocol = value;
            }
        }
       
        /// <summary>
        /// Gets or sets remoting server name that should used while 
        /// registering an object
        /// </summary>
        public string Server
        {
            get
            {
                return m_Server;
            }
            // Stored without checks; the default is localhost.
            set
            {
                m_Server = value;
            }
        }

       /// <summary>
        /// Gets or sets remoting server port number that should used while 
        /// registering an object
       /// </summary>
        public int Port
        {
            get
            {
                return m_Port;
            }
            // No range check is made, so values outside 0 to 65535 are stored as given. The
            // default is 9090.
            set
            {
                m_Port = value;
            }
        }

        /// <summary>
        /// Gets or sets remoting object uri that should used while 
        /// registering an object
        /// </summary>
        public string ObjectUri
        {
            get
            {
                return m_ObjectUri;
            }
            // Empty by default, and no check is made on assignment.
            set 
            {
                m_ObjectUri = value;
            }
        }

        /// <summary>
        /// Flag indicates whether remoting object is registed or not
        /// </summary>
        public bool IsRegistred
        {
            get
            {
                return m_IsRgistred;
            }
        }

        /// <summary>
        /// Gets remoting activation Type Single-call or Client-activation
        /// </summary>
        public ObjectActivationType ActivationType
        {
            get
            {
                return m_ActivationType;

            }
        }
    }
}
