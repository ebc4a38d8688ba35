/*
 * Holds an ordered list of DBCriteriaItem conditions and exposes it both as a typed List and
 * through the non-generic IList, ICollection and IEnumerable members, which mostly forward to the
 * same backing list. Serialization writes the items as an array under the key "Items", and the
 * streaming constructor reads that key back. HasNext reports whether a given item has another item
 * after it in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Creates criteria for database 
    /// </summary>
    [Serializable]
    public class DBCriteria : MarshalByRefObject, ISerializable, IList
    {
        /// <summary>
        /// The single list that the IList, ICollection and IEnumerable members shown and
        /// serialization read and write; the DBCriteriaItemsCollection setter can swap it for
        /// another instance.
        /// </summary>
        private List<DBCriteriaItem> m_DBCriteriaCollection;

        public DBCriteria()
        {
            m_DBCriteriaCollection = new List<DBCriteriaItem>();
        }        

        /// <summary>
        /// Runs the default constructor first, so the list exists before AddRange; a null "Items"
        /// entry leaves the criteria empty.
        /// </summary>
        public DBCriteria(SerializationInfo info, StreamingContext context)
            : this()
        {
            DBCriteriaItem[] items = (DBCriteriaItem[])info.GetValue("Items", typeof(DBCriteriaItem[]));
            if (items != null)
            {
                this.m_DBCriteriaCollection.AddRange(items);
            }
        }

        public List<DBCriteriaItem> DBCriteriaItemsCollection
        {
            get { return m_DBCriteriaCollection; }
            // Replacing the list takes effect at once for the IList members and serialization,
            // since they all read this field.
            set { m_DBCriteriaCollection = value; }
        }

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Copies into a new array, so the serialized value is a snapshot stored under the same
            // "Items" key the streaming constructor reads.
            DBCriteriaItem[] items = new DBCriteriaItem[this.DBCriteriaItemsCollection.Count];
            this.DBCriteriaItemsCollection.CopyTo(items);
            info.AddValue("Items", items, typeof(DBCriteriaItem[]));
        }
        #endregion

        public Boolean HasNext(DBCriteriaItem item)
        {
            // Compares the item's index with the last index. With three items, index 1 gives 1 >=
            // 2, which is false, so true is returned; index 2 gives 2 >= 2, so false is returned.
            if (this.m_DBCriteriaCollection.IndexOf(item) >= this.m_DBCriteriaCollection.Count - 1)
            {
                return false;
            }
            return true;
        }

        #region IList Members

        int System.Collections.IList.Add(Object value)
        {
            // The as cast turns any value that is not a DBCriteriaItem into null, and that null is
            // stored. The return value is the new element's index, Count - 1.
            this.m_DBCriteriaCollection.Add(value as DBCriteriaItem);
            return this.m_DBCriteriaCollection.Count - 1;
        }

        void System.Collections.IList.Clear()
        {
            this.m_DBCriteriaCollection.Clear();
        }

        Boolean System.Collections.IList.Contains(Object value)
        {
            return this.m_DBCriteriaCollection.Contains(value as DBCriteriaItem);
        }

        Int32 System.Collections.IList.IndexOf(Object value)
        {
            return this.m_DBCriteriaCollection.IndexOf(value as DBCriteriaItem);
        }

        void System.Collections.IList.Insert(Int32 index, Object value)
        {
            this.m_DBCriteriaCollection.Insert(index, value as DBCriteriaItem);
        }

        Boolean System.Collections.IList.IsFixedSize
        {
            get { return false; }
        }

        Boolean System.Collections.IList.IsReadOnly
        {
            get { return false; }
        }

        void System.Collections.IList.Remove(Object value)
        {
            this.m_DBCriteriaCollection.Remove(value as DBCriteriaItem);
        }

        void System.Collections.IList.RemoveAt(Int32 index)
        {
            this.m_DBCriteriaCollection.RemoveAt(index);
        }

        Object System.Collections.IList.this[Int32 index]
        {
            get { return this.m_DBCriteriaCollection[index]; }
            set { this.m_DBCriteriaCollection[index] = value as DBCriteriaItem; }
        }

        #endregion

        #region ICollection Members

        void System.Collections.ICollection.CopyTo(Array array, Int32 index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        Int32 System.Collections.ICollection.Count
        {
            get { return this.m_DBCriteriaCollection.Count; }
        }

        Boolean System.Collections.ICollection.IsSynchronized
        {
            get { return false; }
        }

        Object System.Collections.ICollection.SyncRoot
        {
            get { return this; }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumerates the backing list directly, so adding or removing criteria during a
            // foreach throws InvalidOperationException.
            return this.m_DBCriteriaCollection.GetEnumerator();
        }

        #endregion
    }
}
