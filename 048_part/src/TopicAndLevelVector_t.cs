/*
 * Typed list of TopicAndLevel records, read and added through the record helpers with ownership
 * set on read.
 */
using System;

public class TopicAndLevelVector_t : NativeVector<TopicAndLevel> {
  internal TopicAndLevelVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public TopicAndLevelVector_t() : base('r') {}
  protected override TopicAndLevel get(int i) { return new TopicAndLevel(get_r(i), true); }
  protected override void add(TopicAndLevel x) { add_r(x); }
}
