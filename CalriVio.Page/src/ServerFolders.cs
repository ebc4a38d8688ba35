/*
 * Keeps a list of folder paths as an XML-serialized List<string>, stored in one string value under
 * the current user's registry key. Save writes this instance's Folders list and creates the key if
 * needed. The static Load reads the value back into a new list rather than filling an instance.
 * Exceptions thrown while reading or writing the value are discarded, and the key is closed in
 * finally. A missing key, a missing value or XML that fails to deserialize therefore makes Load
 * return an empty list.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;

namespace CalriVio.Page
{
    public class ServerFolders
    {
        private const string REG_ENTRY_NAME = "Folders";
        private const string REGISTRY_PATH = @"Software\ZalmeDor\CalriVio\";

        public List<string> Folders = new List<string>();

        public static List<string> Load()
        {
            List<string> ret = new List<string>();
            string s = string.Empty;
            RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_PATH);
            try
            {
                if (key != null)
                {
                    // The as-cast yields null when the value is absent or is not a string, which
                    // leaves ret empty.
                    s = key.GetValue(REG_ENTRY_NAME) as string;
                    if (s != null)
                    {
                        var reader = new StringReader(s);
                        System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));
                        ret = (List<string>)xs.Deserialize(reader);
                        reader.Close();
                    }
                }
            }
            catch { }
            finally
            {
                if (key != null) key.Close();
            }
            return ret;
        }

        public void Save()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRY_PATH);
            try
            {
                if (key != null)
                {
                    StringWriter writer = new StringWriter();
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));
                    xs.Serialize(writer, Folders);
                    key.SetValue(REG_ENTRY_NAME, writer.ToString());
                    writer.Close();
                }
            }
            catch { }
            finally 
            {
                if (key != null) key.Close();
            }
        }
    }
}
