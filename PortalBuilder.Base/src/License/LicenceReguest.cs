/*
 * Serializable pair of a computer ID and an application that forms a licence request; ToString
 * gives the computer ID text, a newline, then the AppID.
 */
using System;

namespace PortalBuilder.Base.License
{
    [Serializable]
    public class LicenceReguest
    {
        private ComputerID m_ComputerID;
        private CApplication m_CApplication;

        public LicenceReguest()
        {
            
        }

        public LicenceReguest(ComputerID computerID, CApplication app)
        { 
        m_ComputerID = computerID;
        m_CApplication = app;
        }

        public override string ToString()
        {
            // Needs the two-argument constructor; after the parameterless one both fields are null
            // and this throws.
            return m_ComputerID.ToString() + '\n' + m_CApplication.AppID;
        }

        public ComputerID Computer
        {
            get { return m_ComputerID; }
        }

        public CApplication App
        {
            get { return m_CApplication; }
        }
    }
}
