/*
 * Stores an object's state as name/value pairs in a Hashtable tagged with an identifier, and
 * serializes both through ISerializable. AddValue and GetValue never let an exception out:
 * failures are swallowed, and a missing key or a failed lookup reads as null. The streaming
 * constructor runs the default one first and then overwrites the identifier and the table with the
 * serialized values.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Class used for storing the objects state
    /// This particular class is Serializable so objects using this class
    /// can be made seriaizable with droping all states with TransientAttribute
    /// </summary>
    [Serializable]
    public class MementoState : IMementoState, ISerializable
    {
        /// <summary>
        /// Keys are the identifiers passed to AddValue, and values are stored as given, so
        /// serializing the state needs every stored value to be serializable.
        /// </summary>
        protected Hashtable m_State;
        protected string m_Identifier = string.Empty;
        public MementoState()
        {
            // The default identifier is a new unique one, unless a caller supplies one.
            this.m_Identifier = System.Guid.NewGuid().ToString();
            this.m_State = new Hashtable();
        }

        /// <summary>
        /// Chains the default constructor, so the generated identifier is replaced by the caller's
        /// one.
        /// </summary>
        public MementoState(string identifier)
            : this()
        {
            this.m_Identifier = identifier;
        }

        public MementoState(SerializationInfo info, StreamingContext context)
            : this()
        {
            this.OnDeserialization(info, context);
        }

        #region IMementoState Members

        public string Identifier
        {
            get { return this.m_Identifier; }
            set { this.m_Identifier = value; }
        }

        public void AddValue(string identifier, object value)
        {
            try
            {
                // Adding an existing key overwrites its value, so the last write wins. Errors such
                // as a null key are discarded without any sign.
                if (this.m_State.ContainsKey(identifier))
                {
                    this.m_State[identifier] = value;
                }
                else
                {
                    this.m_State.Add(identifier, value);
                }
            }
            catch
            {
            }
        }

        public object GetValue(string identifier)
        {
            // A stored null and an absent key both return null, so callers can't tell them apart.
            object obj = null;
            try
            {
                if (this.m_State.ContainsKey(identifier))
                {
                    obj = this.m_State[identifier];
                }
            }
            catch
            {
                obj = null;
            }
            return obj;
        }

        #endregion

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            this.OnSerialization(info, context);
        }

        protected void OnSerialization(SerializationInfo info, StreamingContext context)
        {
            // These two keys must match the names OnDeserialization reads.
            info.AddValue("Identifier", this.m_Identifier, typeof(string));
            info.AddValue("State", this.m_State, typeof(Hashtable));
        }

        protected void OnDeserialization(SerializationInfo info, StreamingContext context)
        {
            this.m_Identifier = (string)info.GetValue("Identifier", typeof(string));
            this.m_State = (Hashtable)info.GetValue("State", typeof(Hashtable));
        }

        #endregion
    }
}
