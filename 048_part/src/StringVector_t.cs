/*
 * Typed list of strings, stored through the text helpers and copied into managed strings on read.
 */
using System;

public class StringVector_t : NativeVector<string> {
  internal StringVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 's') {}
  public StringVector_t() : base('s') {}
  protected override string get(int i) { return get_s(i); }
  protected override void add(string x) { add_s(x); }
}
