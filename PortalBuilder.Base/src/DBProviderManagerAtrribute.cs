/*
 * Class attribute that names a database provider manager and records its type and its
 * configuration type. Both type setters accept null to clear the value. Any other type must
 * implement the required interface or the setter throws InvalidCastException, so a bad type given
 * to the constructor shows up when the attribute is read through reflection.
 */
using System;

namespace PortalBuilder.Base
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DBProviderManagerAtrribute : Attribute
    {
        private string m_Name = string.Empty;
        private string m_Description = string.Empty;
        private Type m_ProviderType;
        private Type m_ConfigType;

        public DBProviderManagerAtrribute()
        { 
        }

        public DBProviderManagerAtrribute(string name, string description, Type configType)
        {
            m_Name = name;
            m_Description = description;
            // The config type goes through the property so it is checked like any later
            // assignment; the manager type has no constructor parameter and is set only through
            // its property.
            this.ConfigType = configType;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Description
        {
            get { return m_Description; }
        }

        public Type DBProviderManagerType
        {
            get { return m_ProviderType; }
            set 
            {
                if (value != null)
                {
                    // check is base service
                    string baseService = typeof(IDBProviderManager).ToString();
                    // The interface is looked up by the namespace-qualified name from
                    // Type.ToString, and GetInterface also finds interfaces inherited through base
                    // types.
                    Type intef = value.GetInterface(baseService);
                    if (intef == null)
                    {
                        throw new InvalidCastException(string.Format("Type: {0} must implement PortalBuilder.DatabaseProvider.IDBProviderManager interface", value));
                    }
                    m_ProviderType = value;
                }
                else
                {
                    m_ProviderType = null;
                }
            }
        }
        
        public Type ConfigType
        {
            get { return m_ConfigType; }
            set 
            {
                if (value != null)
                {
                    // check is base service
                    string baseService = typeof(IDBProviderManagerConfig).ToString();
                    Type intef = value.GetInterface(baseService);
                    if (intef == null)
                    {
                        throw new InvalidCastException(string.Format("Type: {0} must implement PortalBuilder.DatabaseProvider.IDBProviderManagerConfig interface", value));
                    }
                    m_ConfigType = value;
                }
                else
                {
                    m_ConfigType = null;
                }
            }
        }
    }
}
