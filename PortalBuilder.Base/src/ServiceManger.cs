using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PortalBuilder.Base
{
    /// <summary>
    /// This class represents service container (manger)
    /// it serves for searching and initializing
    /// registered services
    /// </summary>
    public class ServiceManger : IServiceManger, IServiceHost
    {
        /// <summary>
        /// m_Config keeps the configuration from the last InitializeServices call, so AddService
        /// can initialize late arrivals with it.
        /// </summary>
        protected Boolean m_IsInitialized;
        protected ConfigCollection m_Config;
        protected List<IService> m_Services = new List<IService>();
        protected Hashtable m_ServiceTypeDictonary = new Hashtable();
        protected Hashtable m_ServiceNameDictonary = new Hashtable();


        public ServiceManger()
        {
        }


        /// <summary>
        /// Initialize all services that are registred
        /// </summary>
        /// <param name="config">Config collection</param>
        public virtual void InitializeServices(ConfigCollection config)
        {
            // Config is stored before the loop. IsInitialized becomes true only after every
            // service initialized, so an exception leaves it false.
            m_Config = config;
            foreach (IService service in m_Services)
            {
                service.InitilizeService(config);
            }
            this.m_IsInitialized = true;
        }

        /// <summary>
        /// If service manger is initialized all service are called because
        /// there might be dependncy between the services
        /// To force this scenario InitializeServices ge called
        /// </summary>
        public Boolean IsInitialized
        {
            get { return m_IsInitialized; }
            set { m_IsInitialized = value; }
        }

        /// <summary>
        /// Unloads all services that are registered
        /// </summary>
        public void UnloadServices()
        {
            // Every service is unloaded before the list is cleared. Both lookup caches are cleared
            // too, so no later lookup returns an unloaded service.
            foreach (IService service in m_Services)
            {
                service.UnloadService();
            }
            this.m_Services.Clear();
            this.m_ServiceTypeDictonary.Clear();
            this.m_ServiceNameDictonary.Clear();

        }

        /// <summary>
        /// Add service that is not reference to an other assembly
        /// thusunaware of ixraNor.Base lib
        /// </summary>
        /// <param name="iService">User defined service</param>
        public void AddService(IService iService)
        {
            // The host is assigned before initialization, so a service can already look up other
            // services while it initializes.
            if (iService is IServiceHostProvider)
            {
                (iService as IServiceHostProvider).Services = this;
            }
            // Services added after InitializeServices are initialized at once with the stored
            // config. Services that report themselves initialized are not initialized again.
            if (this.IsInitialized && !iService.IsInitalized)
            {
                iService.InitilizeService(m_Config);
            }
            m_Services.Add(iService);
        }

        /// <summary>
        /// Gets the registered service by type
        /// </summary>
        /// <param name="serviceType">IService derived classes</param>
        /// <returns>Service</returns>
        public IService GetService(Type serviceType)
        {
            // The first match in insertion order is cached by type and keeps winning, even if more
            // matching services are added later. A miss is not cached, so repeated misses rescan
            // the list.
            IService service = m_ServiceTypeDictonary[serviceType] as IService;
            if (service == null)
            {
                foreach (IService item in m_Services)
                {
                    if (serviceType.IsInstanceOfType(item))
                    {
                        service = item;
                        m_ServiceTypeDictonary.Add(serviceType, item);
                        break;
                    }
                }
            }
            return service;
        }

        /// <summary>
        /// Gets service by its name
        /// </summary>
        /// <param name="serviceName">Services name</param>
        /// <returns>Service</returns>
        public IService GetService(string serviceName)
        {
            // Same caching by name. The comparison is exact and case-sensitive.
            IService service = m_ServiceNameDictonary[serviceName] as IService;
            if (service == null)
            {
                foreach (IService item in m_Services)
                {
                    if (item.Name == serviceName)
                    {
                        service = item;
                        m_ServiceNameDictonary.Add(serviceName, item);
                        break;
                    }
                }
            }
            return service;
        }

        /// <summary>
        /// On dispose unload all services
        /// </summary>
        public void Dispose()
        {
            this.UnloadServices();
        }

        #region IServiceHost Members

        IService IServiceHost.GetService(Type serviceType)
        {
            return this.GetService(serviceType);
        }

        #endregion
    }
}
