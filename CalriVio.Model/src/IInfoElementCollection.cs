/*
 * Indexable, enumerable list of elements that is also a model, so it can be named and saved.
 */
using System;
using System.Collections.Generic;

namespace CalriVio.Model
{
  public interface IInfoElementCollection : IEnumerable<IInfoElement>, IInfoBaseModel
  {
    IInfoElement this[Int32 index] { get; set; }

    void Add(IInfoElement item);

    void Remove(IInfoElement item);

    int Count { get; }

    Boolean Contains(IInfoElement item);

    void Clear();

    /// <summary>
    /// The item comes before the index here, which is the reverse of List&lt;T&gt;.Insert.
    /// </summary>
    void Insert(IInfoElement item, int Index);

  }
}
