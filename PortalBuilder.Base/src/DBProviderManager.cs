/*
 * Static holder for the single application-wide IDBProviderManager. It can be attached once; a
 * second attach throws even with the same instance, and until the first attach DBProviders returns
 * null.
 */
using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Proider manager 
    /// </summary>
    public class DBProviderManager
    {
        private static IDBProviderManager m_DBProviderManager;
        static private object lockObj = new object();

        protected DBProviderManager()
        { }

        public static IDBProviderManager DBProviders
        {
            get
            {
                lock (lockObj)
                {
                    return m_DBProviderManager;
                }
            }
        }

        public static void AttachDBProviderManager(IDBProviderManager dbpManager)
        {
            if (m_DBProviderManager != null)
                throw new Exception("There already atached DBProviderManager");
            m_DBProviderManager = dbpManager;
        }
    }
}
