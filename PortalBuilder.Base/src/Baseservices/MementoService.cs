/*
 * Saves and restores selected fields of arbitrary objects by name. SaveMemento(object, id) uses
 * reflection to collect every instance field marked with MementoFieldAttribute into a
 * MementoState, binary-serializes it and stores the bytes in the first table of a DSMemento
 * DataSet, keyed by the identifier. SetMemntoState reverses the path: GetMemento finds the row,
 * deserializes the state and SetMementoSate writes each marked field back. The DataSet is loaded
 * from Memento.xml in the application base directory during InitilizeService and written back on
 * unload, so mementos survive restarts only through that unload step.
 */
using System;
using System.IO;
using System.Data;
using System.Reflection;

using System.Runtime.Serialization.Formatters.Binary;

namespace PortalBuilder.Base.Baseservices
{
    /// <summary>
    /// Summary description for MementoService.
    /// </summary>
    public class MementoService : AbstractService, IMementoService
    {
        private PortalBuilder.Base.Baseservices.Memento.DSMemento m_DSMemento;
        private string m_MementoFile = string.Empty;
        public MementoService()
        {
            m_DSMemento = new PortalBuilder.Base.Baseservices.Memento.DSMemento();
            // The file sits beside the executable and is shared by every MementoService instance
            // in that directory.
            m_MementoFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Memento.xml");
        }

        public override void InitilizeService(ConfigCollection config)
        {
            base.InitilizeService(config);
            if (File.Exists(m_MementoFile))
            {
                // IgnoreSchema reads only data that fits the schema DSMemento already defines; a
                // missing file just leaves the table empty.
                m_DSMemento.ReadXml(m_MementoFile, XmlReadMode.IgnoreSchema);
            }
            m_IsInitalized = true;
        }

        protected override void OnUnload()
        {
            if (m_DSMemento != null)
            {
                // The whole DataSet is written over the file, including rows added since load.
                m_DSMemento.WriteXml(m_MementoFile, XmlWriteMode.IgnoreSchema);
            }
            base.OnUnload();
        }

        public void SaveMemento(IMementoState iMementoState)
        {
            try
            {
                MemoryStream memStream = new MemoryStream();
                BinaryFormatter serializer =
                         new BinaryFormatter();
                serializer.Serialize(memStream, iMementoState);
                memStream.Position = 0;
                byte[] mArray = memStream.ToArray();

                memStream.Close();
                memStream = null;
                // Rows.Find needs a primary key on the table; column 0, the identifier, serves as
                // the key. An existing row is overwritten and a new one is added, so each
                // identifier holds one memento.
                DataRow mementoRow = this.Mementos.Rows.Find(iMementoState.Identifier);
                if (mementoRow != null)
                {
                    // Column 1 holds the serialized bytes; AcceptChanges then marks the updated
                    // row as unchanged.
                    mementoRow[1] = mArray;
                    mementoRow.AcceptChanges();
                    Mementos.AcceptChanges();
                }
                else
                {
                    mementoRow = Mementos.NewRow();
                    mementoRow[0] = iMementoState.Identifier;
                    mementoRow[1] = mArray;
                    Mementos.Rows.Add(mementoRow);
                }
            }
            catch { }
        }

        public void RemoveMemento(string memetoIdentifier)
        {
            try
            {
                DataRow mementoRow = this.Mementos.Rows.Find(memetoIdentifier);
                if (mementoRow != null)
                {
                    Mementos.Rows.Remove(mementoRow);
                    Mementos.AcceptChanges();
                }
            }
            catch { }
        }

        public void SetMemntoState(object obj, string mementoIdentifier)
        {
            try
            {
                IMementoState iMementoState = this.GetMemento(mementoIdentifier);
                if (iMementoState != null)
                {
                    this.SetMementoSate(obj, iMementoState);
                }
            }
            catch { }
        }

        public void SaveMemento(object obj, string memetoIdentifier)
        {
            try
            {
                // Any failure in capture, serialization or storage is swallowed by the empty
                // catch, so the caller gets no signal that nothing was saved.
                IMementoState iMementoState = CreateMementoSate(obj);
                if (iMementoState != null)
                {
                    // The identifier must be set before the inner SaveMemento, which uses it as
                    // the row key.
                    iMementoState.Identifier = memetoIdentifier;
                    SaveMemento(iMementoState);
                }
            }
            catch
            {
            }
        }

        private DataTable Mementos
        {
            get
            {
                return m_DSMemento.Tables[0];
            }
        }


        /// <summary>
        /// Returns null both when no row has the identifier and when deserialization throws, so
        /// callers cannot tell the two cases apart.
        /// </summary>
        public IMementoState GetMemento(string memetoIdentifier)
        {
            IMementoState st = null;
            try
            {
                DataRow mementoRow = this.Mementos.Rows.Find(memetoIdentifier);
                if (mementoRow == null)
                {
                    return st;
                }
                string key = (string)mementoRow[0];
                byte[] mArray = (byte[])mementoRow[1];
                MemoryStream memStream = new MemoryStream(mArray);
                memStream.Position = 0;
                BinaryFormatter serializer =
                         new BinaryFormatter();

                st = (IMementoState)serializer.Deserialize(memStream);
            }
            catch (Exception)
            {
                st = null;
            }
            return st;
        }


        private bool IsMementoFiledAttribute(FieldInfo filed)
        {
            return Attribute.IsDefined(filed,typeof(MementoFieldAttribute));
        }
        public IMementoState CreateMementoSate(object obj)
        {
            Type type = obj.GetType();
            // Instance fields of every visibility are scanned, though private fields declared in
            // base classes are not returned by GetFields.
            FieldInfo[] infos = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            MementoState mState = new MementoState();
            foreach (FieldInfo info in infos)
            {
                if (IsMementoFiledAttribute(info))
                {
                    object val = info.GetValue(obj);
                    string fieldName = info.Name;
                    // The field name is the only key, so restoring matches fields by name, not by
                    // declaring type.
                    mState.AddValue(fieldName, val);
                }
            }

            return mState;
        }


        public void SetMementoSate(object obj, IMementoState mState)
        {
            Type type = obj.GetType();
            FieldInfo[] infos = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (FieldInfo info in infos)
            {
                if (IsMementoFiledAttribute(info))
                {
                    // Each marked field is assigned whatever MementoState returns for its name,
                    // including for names the saved state never captured.
                    object val = mState.GetValue(info.Name);

                    info.SetValue(obj, val);
                }
            }
        }
    }
}
