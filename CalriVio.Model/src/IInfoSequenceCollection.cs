/*
 * Indexable, enumerable list of sequences that is also a model. Its members use the concrete
 * CInfoSequence type instead of IInfoSequence.
 */
using System;
using System.Collections.Generic;

namespace CalriVio.Model
{
  public interface IInfoSequenceCollection : IEnumerable<CInfoSequence>, IInfoBaseModel
  {
    CInfoSequence this[Int32 index] { get; set; }

    void Add(CInfoSequence item);

    void Remove(CInfoSequence item);

    int Count { get; }

    Boolean Contains(CInfoSequence item);

    void Clear();
  }
}
