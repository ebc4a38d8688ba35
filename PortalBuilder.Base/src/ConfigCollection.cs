using System;
using System.Collections.Specialized;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Named settings handed to services and providers when they are initialized
    /// (e.g. "LanguagePath", "DefaultLanguage"); a missing key reads as null.
    /// </summary>
    [Serializable]
    public class ConfigCollection : NameValueCollection
    {
    }
}
