using System;

namespace PortalBuilder.Base.License
{
    #region Custom using
    #endregion
    /// <summary>
    /// Applied once per assembly. Every value is fixed at construction and exposed read-only, so
    /// the attribute carries the licensing request exactly as it was declared on the assembly.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class LicenseRequstAtribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// This is the only constructor, and it assigns all six fields. The field initialisers
        /// (request true, version "0.0.0", empty strings) are therefore always overwritten, and a
        /// null argument stays null.
        /// </summary>
        public LicenseRequstAtribute(Boolean requstLicence, String name, String version, String demoID, String lst, Int32 haspID)
        {
            m_RegustLicense = requstLicence;
            m_Name = name;
            m_Version = version;
            m_DEMO_ID = demoID;
            m_LST_ID = lst;
            m_HASP_ID = haspID;
        }
        #endregion

        #region Methods:Public
        #endregion

        #region Methods:Private
        #endregion

        #region Delegates and Events
        #endregion

        #region Properties

        /// <summary>
        /// Gets the request license.
        /// </summary>
        /// <value>The request license.</value>
        public Boolean RequestLicense
        {
            get { return m_RegustLicense; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public String Version
        {
            get { return m_Version; }
        }

        /// <summary>
        /// Gets the demo ID.
        /// </summary>
        /// <value>The demo ID.</value>
        public String DemoID
        {
            get { return m_DEMO_ID; }
        }

        /// <summary>
        /// Gets the LST id
        /// </summary>
        /// <value>The LST ID.</value>
        public String LstID
        {
            get { return m_LST_ID; }
        }

        /// <summary>
        /// Gets the HASP ID.
        /// </summary>
        /// <value>The HASP ID.</value>
        public Int32 HASP_ID
        {
            get { return m_HASP_ID; }
        }
        #endregion

        #region Fields:Private
        private Int32 m_HASP_ID;
        private Boolean m_RegustLicense = true;
        private String m_Name = String.Empty;
        private String m_Version = "0.0.0";
        private String m_DEMO_ID = String.Empty;
        private String m_LST_ID = String.Empty;
        #endregion

    }
}
