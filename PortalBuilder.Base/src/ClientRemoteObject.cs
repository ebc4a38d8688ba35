using System;
using System.Runtime.Remoting;


namespace PortalBuilder.Base
{
    public class ClientRemoteObject<T>:RemoteObject<T>
    {

        /// <summary>
        /// Per-instance lock that guards the one-time registration in RemoteObj.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Proffered default Contructor
        /// </summary>
        public ClientRemoteObject()
            : base()
        {
        }


        /// <summary>
        /// proffered contstructor 
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="objectUri"></param>
        public ClientRemoteObject(string protocol, string server, int port, string objectUri)
            : this()
        {
            m_Protocol = protocol;
            m_Server = server;
            m_Port = port;
            m_ObjectUri = objectUri;
        }

        /// <summary>
        /// proffered contstructor 
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="objectUri"></param>
        /// <param name="activationType"></param>
        public ClientRemoteObject(string protocol, string server, int port, string objectUri,ObjectActivationType activationType)
            : this(protocol,server,port,objectUri)
        {
            m_ActivationType = activationType;
        }

        /// <summary>
        /// Register client object depenging on remote object Activation type
        /// </summary>
        public override void RegisterRemoteObject()
        {
            string obectUri = string.Format("{0}://{1}:{2}/{3}", Protocol, Server, Port, ObjectUri);
            if (ActivationType == ObjectActivationType.ServerActivate)
            {
                m_RemoteObject = (T)Activator.GetObject(typeof(T), obectUri);
                
            }
            else if(ActivationType == ObjectActivationType.ClientActivate)
            {
                RemotingConfiguration.RegisterActivatedClientType(typeof(T), obectUri);

                // This works only because the registration above makes remoting redirect the
                // creation of T to the server.
                m_RemoteObject = Activator.CreateInstance<T>();
            }

            // The flag is set even when the activation type matches neither branch, leaving
            // m_RemoteObject at its default.
            m_IsRgistred = true;
           
        }
        /// <summary>
        /// Gets Remote Object 
        /// </summary>
        public override T RemoteObj
        {
            get
            {
                // Double-checked: the unlocked test skips locking once registered, and the second
                // test inside the lock stops two threads that both passed the first from
                // registering twice.
                if (!m_IsRgistred)
                {
                    lock (lockObj)
                    {
                        if (!m_IsRgistred)
                        {
                            RegisterRemoteObject();
                        }
                    }
                }
                return base.RemoteObj;
            }
        }
    }
}
