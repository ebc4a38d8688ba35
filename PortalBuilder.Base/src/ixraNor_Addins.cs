/*
 * Describes an add-in by name, author, version, description and file path, and sorts add-ins by
 * name. Each instance creates its own runtime and required-assembly lists and exposes them only
 * through read-only properties, so callers fill those ArrayList objects in place rather than
 * replacing them.
 */
using System;
using System.Collections;

namespace PortalBuilder.Base
{
    public class PixelAddin : IComparable<PixelAddin>, IComparable
    {
        private string m_Name = "";
        private string m_Author = "";
        private string m_Version = "";
        private string m_Description = "";
        private AddinRunTime m_Runtime = new AddinRunTime();
        private string m_FilePath = "";
        private AddinRequires m_Requires = new AddinRequires();
        public PixelAddin()
        { 
        }

        public string Name
        {
            get { return m_Name;}
            set {m_Name = value;}
        }

        public string Author
        {
            get { return m_Author; }
            set { m_Author = value; }
        }

        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public AddinRunTime Runtime
        {
            get { return m_Runtime; }
        }

        public string FilePath
        {
            get { return m_FilePath; }
            set{ m_FilePath =  value;}
        }

        public AddinRequires Requires
        {
            get { return m_Requires; }
        }

        #region IComparable<PixelAddin> Members

        public int CompareTo(PixelAddin other)
        {
            // Names are ordered with string.CompareTo, which is culture-sensitive; a null other
            // throws NullReferenceException.
            return m_Name.CompareTo(other.Name);
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Any argument that is not a PixelAddin becomes null here, so comparing with another
            // type throws NullReferenceException rather than ArgumentException.
            return this.CompareTo(obj as PixelAddin);
        }

        #endregion
    }

    public class AddinRunTime
    {
        private ArrayList m_RuntimeAssemblies = new ArrayList();

        public AddinRunTime()
        {
            
        }

        public ArrayList RuntimeAssemblies
        {
            get { return m_RuntimeAssemblies; }
        }

    }

    public class AddinRequires
    {
        private ArrayList m_RequiresAssemblies = new ArrayList();

        public AddinRequires()
        {

        }

        public ArrayList RequiresAssemblies
        {
            get { return m_RequiresAssemblies; }
        }
    }
}
