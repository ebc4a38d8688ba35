/*
 * Indexable, enumerable list of pages that is also a model; it offers Add and Remove but no
 * Insert.
 */
using System;
using System.Collections.Generic;

namespace CalriVio.Model
{
  public interface IInfoPageCollection : IEnumerable<IInfoPage>, IInfoBaseModel
  {
    IInfoPage this[Int32 index] { get; set; }

    void Add(IInfoPage item);

    void Remove(IInfoPage item);

    int Count { get; }

    Boolean Contains(IInfoPage item);

    void Clear();
  }
}
