using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;


namespace PortalBuilder.Base
{
    /// <summary>
    /// Class uses to Server 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ServerRemoteObject<T>:RemoteObject<T> where T:MarshalByRefObject
    {
       
        /// <summary>
        /// Remoting Server object mode single call \ singleton
        /// </summary>
        protected WellKnownObjectMode m_ObjectMode = WellKnownObjectMode.SingleCall;

        /// <summary>
        /// Defult constructor
        /// </summary>
        public ServerRemoteObject()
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
        public ServerRemoteObject(string protocol, string server, int port, string objectUri,
            WellKnownObjectMode objectMode)
            : this()
        {
            m_Protocol = protocol;
            m_Server = server;
            m_Port = port;
            m_ObjectUri = objectUri;
            m_ObjectMode = objectMode;
        }

        /// <summary>
        /// proffered contstructor
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="objectUri"></param>
        public ServerRemoteObject(string protocol, string server, int port, string objectUri,
            WellKnownObjectMode objectMode,ObjectActivationType activationType)
            : this(protocol,server,port,objectUri,objectMode)
        {
            m_ActivationType = activationType;
        }

        /// <summary>
        /// Remoting object activation Mode that could be singlecall or Singleton
        /// </summary>
        /// <returns>object Mode</returns>
        public  WellKnownObjectMode ObjectMode
        {
            get
            {
                return m_ObjectMode;
            }
            set
            {
                m_ObjectMode = value;
            }
        }
       
        /// <summary>
        /// Register a remoting Channal and service type for a remoting calls
        /// </summary>
        public override void RegisterRemoteObject()
        {
            RegisterChannal();
            if (ActivationType == ObjectActivationType.ServerActivate)
            {
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(T), ObjectUri, ObjectMode);
            }
            else if (ActivationType == ObjectActivationType.ClientActivate)
            {
                RemotingConfiguration.RegisterActivatedServiceType(typeof(T));
            }
            
        }

        /// <summary>
        /// Register Channal With remoting system
        /// </summary>
        protected virtual void RegisterChannal()
        {
            string ChannelName = Protocol.ToLower() + ":" + Port.ToString();
            IChannel channel = ChannelServices.GetChannel(ChannelName);
            if (channel == null)
            {
                BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
                provider.TypeFilterLevel = TypeFilterLevel.Low;
                IDictionary props = new Hashtable();
                props["port"] = m_Port;
                props["ChannelName"] = Protocol.ToLower() + ":" + Port.ToString();
                IChannel NewChannal = null;
                if (Protocol.ToUpper() == "TCP")
                {
                    NewChannal = new TcpServerChannel(ChannelName, m_Port, provider);
                }
                else if (Protocol.ToUpper() == "HTTP")
                {
                    // The default sinks also read the SOAP that an HTTP client sends.
                    NewChannal = new HttpServerChannel(ChannelName, m_Port);
                }
               
                ChannelServices.RegisterChannel(NewChannal);
            }
        }
    }
}
