/*
 * Base model that carries a name, description, display name, file path, directory and virtual
 * directory id. It saves or restores the whole object, including every serializable field of
 * derived classes, as one binary file. Save writes the live object. The static Load reads it back
 * through a CModelBinder, stamps the path it read from into ModelFileName and returns null instead
 * of throwing when deserialization fails.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CalriVio.Model
{
    [Serializable]
    public class CInfoBaseModel : IInfoBaseModel
    {
        protected string m_Name = string.Empty;
        protected string m_Description = string.Empty;
        protected string m_FileName = string.Empty;
        protected string m_ModelDir = string.Empty;
        protected Guid m_VirtualDirID = Guid.Empty;
        protected string m_DisplayName = String.Empty;
        
        public CInfoBaseModel()
        {
            // Stores the runtime type name, so a CInfoPage reports "CInfoPage". BinaryFormatter
            // does not run this constructor on load, so a loaded object keeps the display name it
            // was saved with.
            m_DisplayName = GetType().Name;
        }

        #region Auto Generated Methods

        /// <summary>
        /// Name
        /// </summary>
        public string ModelName
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Type
        /// </summary>
        public string Type
        {
            // Computed on each call rather than stored, so it reflects the runtime type of the
            // instance.
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// DisplayName
        /// </summary>
        public string DisplayName
        {
            get { return this.m_DisplayName; }
        }
        #endregion

        public virtual void Save(String FileName)
        {
            IFormatter formatter = new BinaryFormatter();
            // FileMode.Create overwrites any existing file, and FileShare.None blocks other opens
            // until the stream is closed in the finally block.
            Stream stream = new FileStream(FileName, FileMode.Create, FileAccess.Write,
                                           FileShare.None);
            try
            {
                // Serialize the object into the file.
                formatter.Serialize(stream, this);
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="FileName"></param>
        public static IInfoBaseModel Load(string FileName)
        {
            // A missing file throws FileNotFoundException carrying the path. Errors from opening
            // the stream below are also thrown, since only deserialization sits inside the try.
            if (!File.Exists(FileName))
                throw new FileNotFoundException("", FileName);

            IInfoBaseModel RetObj = null;

            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new CModelBinder();
            Stream stream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
            try
            {
                RetObj = (IInfoBaseModel)formatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                // Deserialization errors go to the event log under the interface name as source,
                // and RetObj stays null, so callers must check the returned value.
                System.Diagnostics.EventLog.WriteEntry(typeof(IInfoBaseModel).Name,
                    string.Format("Failed to deserialize presentation. Reported error is: {0}", e.ToString()));
            }
            finally
            {
                // Close file
                stream.Close();
                stream.Dispose();
                // The path is assigned after reading, replacing whatever file name was stored
                // inside the file.
                if (RetObj != null)                
                    RetObj.ModelFileName = FileName;
            }            

            return RetObj;
        }

        #region IInfoBaseModel Members


        public string ModelFileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public string ModelDirectory
        {
            get { return m_ModelDir; }
            set { m_ModelDir = value; }
        }

        public Guid VirtualDirID
        {
            get { return m_VirtualDirID; }
            set { m_VirtualDirID = value; }
        }

        public void Init()
        {
        }

        #endregion
    }
}
