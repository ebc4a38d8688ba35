/*
 * Holds IInfoPage items in insertion order inside a private generic List and delegates every
 * member to it.
 */
namespace CalriVio.Model
{
  public class CInfoPageCollection : CInfoBaseModel, IInfoPageCollection
  {
    private System.Collections.Generic.List<IInfoPage> m_List = new System.Collections.Generic.List<IInfoPage>();

    /// <summary>
    /// An index below zero, or at Count or above, throws ArgumentOutOfRangeException from the list.
    /// </summary>
    public IInfoPage this[int index]
    {
      get { return m_List[index]; }
      set { m_List[index] = value; }
    }

    public void Add(IInfoPage item)
    {
      m_List.Add(item);
    }

    /// <summary>
    /// Only the first equal page is removed; nothing happens if none matches.
    /// </summary>
    public void Remove(IInfoPage item)
    {
      m_List.Remove(item);
    }

    public int Count
    {
      get { return m_List.Count; }
    }

    public bool Contains(IInfoPage item)
    {
      return m_List.Contains(item);
    }


    public void Clear()
    {
      m_List.Clear();
    }

    #region IEnumerable<IInfoPage> Members
    public System.Collections.Generic.IEnumerator<IInfoPage> GetEnumerator()
    {
      return m_List.GetEnumerator();
    }

    #endregion
    #region IEnumerable Members

    /// <summary>
    /// The non-generic enumerator reuses the generic one, so both walk the same list.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion
  }

}
