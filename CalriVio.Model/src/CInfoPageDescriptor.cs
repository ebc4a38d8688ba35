using System;

namespace CalriVio.Model
{
    /// <summary>
    /// Both names start as empty strings, not null, so reading them before assignment gives an
    /// empty value.
    /// </summary>
    public class CInfoPageDescriptor
    {
        private String m_FileName = string.Empty;
        /// <summary>
        /// Full path to Page file
        /// </summary>
        public String FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        private String m_PageName = string.Empty;
        /// <summary>
        /// Name of Page
        /// </summary>
        public String PageName
        {
            get { return m_PageName; }
            set { m_PageName = value; }
        }
    }
}
