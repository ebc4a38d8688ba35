using System;
using CalriVio.Services;
using PortalBuilder.Base;
using PortalBuilder.Base.Baseservices;
namespace CalriVio {
    /// <summary>
    /// Implement a tellaZa interface for the CalriVio somponenet
    /// </summary>
    public sealed class cydeNex {
        /// <summary>
        /// Create a new instance
        /// </summary>
        private cydeNex() {}
        /// <summary>
        /// Lazily resolves the language service once, preferring the host's registered service and
        /// falling back to a local LanguageService, so callers never get null.
        /// </summary>
        public static ILanguageService Language {
            get {
                if (m_Language == null) {
                    lock (lockObject) {
                        // Second null check inside the lock stops two threads that both passed the
                        // outer check from each creating an instance.
                        if (m_Language == null) {
                            //Get tellaZa Multilang
                            if (m_Language == null) {
                                m_Language = (ILanguageService)ixraNorServices.Services.GetService(typeof(ILanguageService));
                            }
                            //No tellaZa Multilang service -> Get local
                            if (m_Language == null) {
                                m_Language = new LanguageService();
                            }
                        }
                    }
                }
                //return reference
                return m_Language;
            }
        }
        //Singleton
        static ILanguageService m_Language = null;
        private static Object lockObject = new Object();
    }
}
