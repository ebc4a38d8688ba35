/*
 * Keeps configuration pads keyed by backslash-separated paths and answers the path queries used to
 * build the settings tree. Every path is normalised to end with a backslash, both when stored and
 * in each query, so "Config\General" and "Config\General\" address the same entry.
 * FindConfigPadsByParentPath narrows the entries to the descendants of a path, and FindAllSubPaths
 * reduces those to their first segment below it; ConfigPadsTree calls them in that order. Entries
 * keep insertion order. The Index comparer is available, but nothing here sorts with it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace PortalBuilder.IDE
{
    public class ConfigPadCollection : IComparer<ConfigPadCollection.ConfigItem>, IEnumerable<IConfigPad>
    {
        /// <summary>
        /// One entry: a pad plus its normalised path, which ends in a backslash.
        /// </summary>
        public class ConfigItem
        {
            public IConfigPad iConfigPad;
            public string Path = "";
        }

         public ConfigPadCollection()
         { 
            m_ConfigPads = new List<ConfigItem>();
        }

     #region Public Methods

        /// <summary>
        /// Appends without checking for an existing path. A duplicate path yields two entries, and
        /// FindConfigPadByPath returns the first one added. A null configPath throws at EndsWith.
        /// </summary>
        public void Add(string configPath, IConfigPad iConfigPad)
        {
            if (!configPath.EndsWith("\\"))
                configPath += "\\";

            ConfigItem ci = new ConfigItem();
            ci.Path = configPath;
            ci.iConfigPad = iConfigPad;

            m_ConfigPads.Add(ci);
        }
        /// <summary>
        /// liefert alle configPads eines Parent Pfades
        /// z.B: parentPath = "Config/cp1/" liefert alld IConfigPads für "Config/cp1/cp1.1","Config/cp1/cp1.2" usw
        /// </summary>
        /// <param name="parentPath"></param>
        public ConfigPadCollection FindConfigPadsByParentPath(string parentPath)
        {
            // The result is a new collection holding the same pad instances; it is empty, never
            // null, when nothing matches.
            if (!parentPath.EndsWith("\\")) 
                parentPath +="\\";

            ConfigPadCollection cp = new ConfigPadCollection();

            foreach (ConfigItem ci in m_ConfigPads)
            {
                // Keeps strict descendants only. For parent "Config\cp1\", the entry "Config\cp1\"
                // itself is excluded, while "Config\cp1\a\" and "Config\cp1\a\b\" are kept.
                // Because the parent ends in a backslash, "Config\cp10\" does not match.
                if (ci.Path.StartsWith(parentPath)&& ci.Path != parentPath )
                {
                    cp.Add(ci.Path, ci.iConfigPad);
                }
            }
 
            return cp;
        }


        /// <summary>
        /// Exact match on the normalised path. Returns the first matching pad, or null when none
        /// matches.
        /// </summary>
        public IConfigPad FindConfigPadByPath(string path)
        {
            if (!path.EndsWith("\\"))
                path +="\\";

            IConfigPad iCOnfigPad = null;

            foreach (ConfigItem item in m_ConfigPads)
            {
                if (item.Path == path)
                {
                    iCOnfigPad = item.iConfigPad ;
                    break;
                }
            }
            return iCOnfigPad;

        }
        /// <summary>
        /// Returns the distinct first segments below path, in first-seen order. Example: path
        /// "Config\" with entries "Config\A\", "Config\A\B\" and "Config\C\" gives "A" and "C".
        /// Each entry is cut by path.Length characters without checking the prefix, so every entry
        /// must start with path. That is why callers pass a collection already filtered by
        /// FindConfigPadsByParentPath. A shorter entry makes Substring throw.
        /// </summary>
        public List<string> FindAllSubPaths(string path)
        {
            List<string> result = new List<string>();

            if (!path.EndsWith("\\"))
                path += "\\";

            string strResult = string.Empty;
            foreach (ConfigItem ci in m_ConfigPads)
            {
                strResult = ci.Path;
                strResult =  strResult.Substring(path.Length);

                // Normalised entries leave a remainder that ends in a backslash, so pos is
                // positive. A remainder that is empty or starts with a backslash becomes the empty
                // segment.
                int pos = strResult.IndexOf("\\");
                if(pos >0)
                    strResult = strResult.Substring(0, pos); 
                else
                    strResult = string.Empty;
   
                // Keeps each segment once, even when many deeper entries share it.
                if (!result.Contains(strResult))
                    result.Add(strResult);
            }
            return result;
        }

        /// <summary>
        /// Orders entries by their pad's Index, ascending; an entry with a null pad throws here.
        /// </summary>
        public int Compare(ConfigItem x, ConfigItem y)
        {
            return x.iConfigPad.Index.CompareTo(y.iConfigPad.Index);
        }

        public bool IsEmpty()
        {
            if (m_ConfigPads.Count == 0)
                return true;
 
            return false;
        }
        #endregion
        #region Private Fields

        /// <summary>
        /// Backing list in insertion order. Enumerators read it by index, so items added during
        /// enumeration are visited too.
        /// </summary>
        List<ConfigItem> m_ConfigPads;

        #endregion

        #region ConfigPadEnumerator

        /// <summary>
        /// Walks the shared list by position and yields each entry's pad instead of the entry
        /// itself.
        /// </summary>
        internal class ConfigPadEnumerator : IEnumerator, IEnumerator<IConfigPad>
        {
            List<ConfigItem> m_Owner;
            /// <summary>
            /// -1 means before the first item; Current is valid only after MoveNext has returned
            /// true.
            /// </summary>
            int m_Current =-1;

            public ConfigPadEnumerator(List<ConfigItem> owner)
            {
                m_Owner = owner;
            }

            #region IEnumerator Members

            public IConfigPad Current
            {
                get { return m_Owner[m_Current].iConfigPad ; }
            }

            /// <summary>
            /// Drops the list reference, so any later MoveNext or Current throws.
            /// </summary>
            public void Dispose()
            {
                m_Owner = null;
            }

            object IEnumerator.Current
            {
                get { return m_Owner[m_Current].iConfigPad; }
            }

            /// <summary>
            /// After the last item it goes back to -1 and returns false. A further MoveNext
            /// therefore starts over from the first item instead of staying at the end.
            /// </summary>
            public bool MoveNext()
            {
                m_Current++;
                if (m_Current < m_Owner.Count)
                    return true;
                else
                {
                    m_Current = -1;
                    return false;
                }
            }

            public void Reset()
            {
                m_Current = -1;
            }
    
            #endregion
        }


        #endregion


       #region IEnumerable<IConfigPad> Members

        /// <summary>
        /// Each call returns a fresh enumerator over the live list.
        /// </summary>
        public IEnumerator<IConfigPad> GetEnumerator()
        {
             return new ConfigPadEnumerator(m_ConfigPads);
        }

         #endregion

         #region IEnumerable Members

         IEnumerator IEnumerable.GetEnumerator()
         {
           return new ConfigPadEnumerator(m_ConfigPads);
         }

         #endregion
   }

}
