using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PortalBuilder.Base
{
    /// <summary>
    /// IDBHostProvider inteface
    /// </summary>
    public interface IDBHostProvider
    {
        /// <summary>
        /// Settable so that a host can hand itself to a provider, much as ServiceManger.AddService
        /// sets Services on an IServiceHostProvider.
        /// </summary>
        IDBProviderHost DBProviders { get; set; }
    }

    /// <summary>
    /// Defines IDBProvider interface   
    /// </summary>
    public interface IDBProvider : IDisposable
    {
        string Name { get; }
        /// <summary>
        /// Takes the same ConfigCollection type that services receive.
        /// </summary>
        void Initialize(ConfigCollection config);
        Boolean IsInitalized { get; }
        string Descripton { get; }
    }

    /// <summary>
    /// Defines IDBProviderHost interface
    /// that maintain instance of IDBProvider classes.
    /// </summary>
    public interface IDBProviderHost
    {
        IDBProvider GetProvider(Type providerType);
    }

    /// <summary>
    /// Defines IDBProviderManager interface
    /// Represents IOC container for instance of IDBProvider classes
    /// It is also an instance of IDBProvider classes
    /// </summary>
    /// 
    public interface IDBProviderManager : IDisposable
    {
        string Name { get; }
        void InitializeProvider(ConfigCollection config);
        Boolean IsInitialized { get; }
        void AddProvider(IDBProvider provider);
        void UnloadProviders();
        /// <summary>
        /// Providers can be fetched by type or by name, like GetService in ServiceManger.
        /// </summary>
        IDBProvider GetProvider(Type providerType);
        IDBProvider GetProvider(String providerName);
        string Description { get; }
    }

    /// <summary>
    /// IDBPrrovderManagerConfig
    /// </summary>
    public interface IDBProviderManagerConfig : IDisposable
    {
        System.Windows.Forms.Control Control { get; }
        String GetConnectionString();

        Boolean IsValidConfig();

        /// <summary>
        /// Returns a success flag instead of throwing; IsInitialized reports the same state
        /// afterwards.
        /// </summary>
        Boolean Initialize(String dataModelName);

        Boolean IsInitialized { get; }
    }

    /// <summary>
    /// Defines IDBProviderManaferFactory interface
    /// Create instance of IDBProviderManager
    /// </summary>    
    public interface IDBProviderManagerFactory
    {
        void AddDBProviderManager(Assembly asm);
        IDBProviderManager Create(String dbProviderMangerName);
        /// <summary>
        /// Lists the attributes that describe the available managers; Create takes a manager name.
        /// </summary>
        List<DBProviderManagerAtrribute> ProviderManagers { get; }
    }






}
