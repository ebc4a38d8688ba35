/*
 * Keeps an ordered, serializable list of IInfoElement items, passing every call straight to the
 * private generic List it owns, so indexing, removal, search and enumeration follow List<T> rules.
 */
namespace CalriVio.Model
{

  [System.Serializable()]
  public class CInfoElementCollection :
    CInfoBaseModel, IInfoElementCollection
  {

    private System.Collections.Generic.List<IInfoElement> m_List = new System.Collections.Generic.List<IInfoElement>();

    public IInfoElement this[int index]
    {
      get { return m_List[index]; }
      set { m_List[index] = value; }
    }

    public void Add(IInfoElement item)
    {
      m_List.Add(item);
    }

    /// <summary>
    /// Drops only the first matching item, found through Equals; an item that is not in the list is
    /// ignored.
    /// </summary>
    public void Remove(IInfoElement item)
    {
      m_List.Remove(item);
    }

    public int Count
    {
      get { return m_List.Count; }
    }

    public bool Contains(IInfoElement item)
    {
      return m_List.Contains(item);
    }


    public void Clear()
    {
      m_List.Clear();
    }

    /// <summary>
    /// Takes the item before the index, the reverse of List&lt;T&gt;.Insert; an index equal to
    /// Count appends to the end.
    /// </summary>
    public void Insert(IInfoElement item, int Index)
    {
      m_List.Insert(Index, item);
    }

    #region IEnumerable<IInfoElement> Members

    public System.Collections.Generic.IEnumerator<IInfoElement> GetEnumerator()
    {
      return m_List.GetEnumerator();
    }

    #endregion
    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }

}
