using System;
using System.Data;

namespace PortalBuilder.Base.Baseservices.Memento
{
    /// <summary>
    /// Data set of the memento service: one table of states keyed by their identifier,
    /// each state kept as its serialized bytes. Read and written as Memento.xml.
    /// </summary>
    [Serializable]
    public class DSMemento : DataSet
    {
        public DSMemento()
        {
            DataSetName = "DSMemento";
            DataTable mementos = Tables.Add("Mementos");
            DataColumn identifier = mementos.Columns.Add("Identifier", typeof(string));
            mementos.Columns.Add("State", typeof(byte[]));
            mementos.PrimaryKey = new DataColumn[] { identifier };
        }
    }
}
