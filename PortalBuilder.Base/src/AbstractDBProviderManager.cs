/*
 * Holds a set of database providers and hands them out by type or by name. Providers live in a
 * list kept in insertion order, and two dictionaries cache earlier lookups so later requests skip
 * the list scan. InitializeProvider saves the configuration and initializes every provider that is
 * not yet initialized. AddProvider uses that saved configuration for providers added later, so the
 * two can be called in either order. Through IDBProviderHost the manager is also the host that
 * providers implementing IDBHostProvider receive in their DBProviders property.
 */
using System;
using System.Collections.Generic;

namespace PortalBuilder.Base
{
        /// <summary>
        /// Abstract class build provider manager
        /// </summary>
        public class AbstractDBProviderManager : IDBProviderManager, IDisposable, IDBProviderHost
        {
            protected bool m_IsInitialized;
            /// <summary>
            /// Configuration saved by InitializeProvider; it stays null until then, and AddProvider
            /// reads it only once m_IsInitialized is set.
            /// </summary>
            protected ConfigCollection m_Config;
            protected List<IDBProvider> providerList = new List<IDBProvider>();
            protected Dictionary<Type, IDBProvider> providerTypeHashtable = new Dictionary<Type, IDBProvider>();
            protected Dictionary<string, IDBProvider> providerNameHashtable = new Dictionary<string, IDBProvider>();
            protected string m_Name = "Default DB Provider";
            protected string m_Description = "Default implementation of DBProvider manger";
            #region IDBProvider Members

            public AbstractDBProviderManager()
            { }

            public string Name
            {
                get { return m_Name; }
            }

            public virtual void InitializeProvider(ConfigCollection config)
            {
                // save for late use when load new provider
                m_Config = config;

                // initrlaze all allredy loaded  providers
                foreach (IDBProvider provider in providerList)
                {
                    // Providers that already report themselves initialized are left alone, so a
                    // repeated call does not initialize them again.
                    if (!provider.IsInitalized)
                        provider.Initialize(config);
                }

                m_IsInitialized = true;
            }

            public bool IsInitialized
            {
                get { return m_IsInitialized; }
            }

            /// <summary>
            /// The host reference is set before Initialize runs, and the provider joins the list
            /// only after initialization, so an Initialize that throws leaves it out of the list.
            /// </summary>
            public void AddProvider(IDBProvider provider)
            {
                // set db provider host to this
                if (provider is IDBHostProvider)
                {
                    (provider as IDBHostProvider).DBProviders = this;
                }

                // if provider provider manager already initalized initialize alos provider
                if (m_IsInitialized && !provider.IsInitalized)
                    provider.Initialize(m_Config);

                this.providerList.Add(provider);
            }

            /// <summary>
            /// Clears the providers and both caches but keeps m_IsInitialized and the saved
            /// configuration, so providers added afterwards are still initialized at once with that
            /// configuration.
            /// </summary>
            public void UnloadProviders()
            {
                this.providerList.Clear();
                this.providerNameHashtable.Clear();
                this.providerTypeHashtable.Clear();
            }

            /// <summary>
            /// Return IDBProvider via provider type
            /// </summary>
            /// <param name="providerType"></param>
            /// <returns></returns>
            public IDBProvider GetProvider(Type providerType)
            {
                // check in fast access hastable
                if (providerTypeHashtable.ContainsKey(providerType))
                {
                    IDBProvider provider = providerTypeHashtable[providerType];
                    if (provider != null)
                        return provider;
                }

                // not exist in hashtable check in provider list
                foreach (IDBProvider provider in providerList)
                {
                    // IsInstanceOfType also matches base classes and interfaces, so asking for an
                    // interface returns the first provider in list order that implements it, and
                    // that match is then cached for the type; a null type throws
                    // ArgumentNullException from the dictionary.
                    if (providerType.IsInstanceOfType(provider))
                    {
                        // add new
                        providerTypeHashtable.Add(providerType, provider);
                        return provider;
                    }
                }

                return null;
            }

            /// <summary>
            /// Return Provider via provider name
            /// </summary>
            /// <param name="providerName"></param>
            /// <returns></returns>
            public IDBProvider GetProvider(string providerName)
            {
                // check in fast access hastable
                if (providerNameHashtable.ContainsKey(providerName))
                {
                    IDBProvider provider = providerNameHashtable[providerName];
                    if (provider != null)
                        return provider;
                }

                // not exist in hashtable check in provider list
                foreach (IDBProvider provider in providerList)
                {
                    // Names are compared with exact, case-sensitive string equality; with
                    // duplicate names the provider added first wins and stays cached.
                    if (providerName == provider.Name)
                    {
                        // add new
                        providerNameHashtable.Add(providerName, provider);
                        return provider;
                    }
                }
                return null;
            }

            public string Description
            {
                get { return m_Description; }
            }

            public virtual void Dispose()
            {

            }


            #endregion
            #region IDBProviderHost Members

            IDBProvider IDBProviderHost.GetProvider(Type providerType)
            {
                return this.GetProvider(providerType);
            }

            #endregion
        }    
}
