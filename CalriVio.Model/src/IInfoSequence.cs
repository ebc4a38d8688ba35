/*
 * A sequence is a model holding element durations and a flag for looping.
 */
using System;

namespace CalriVio.Model
{
  public interface IInfoSequence : IInfoBaseModel
  {
    CInfoElementDurationCollection Elements { get; set; }
    Boolean Loop { get; set; }
  }
}
