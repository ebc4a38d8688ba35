/*
 * Serializable pair of an application and its licence key string.
 */
using System;

namespace PortalBuilder.Base.License
{
    [Serializable]
    public class LicenceResponse
    {
        private CApplication m_CApplication;
        private string m_Key;

        public LicenceResponse(CApplication app, string key)
        {
            m_CApplication = app;
            m_Key = key;
        }

        public CApplication App
        {
            get { return m_CApplication; }
        }

        public string Key
        {
            get { return m_Key; }
        }

        public override string ToString()
        {
            // Produces "AppName: ", the application's text, "Key: ", a newline, then the key.
            return "AppName: " + m_CApplication + "Key: \n" + m_Key;
        }
    }
}
