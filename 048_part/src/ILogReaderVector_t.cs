/*
 * List of shared ILogReader objects: a zero pointer read back becomes null, and add stores the
 * reader's own handle.
 */
using System;

public class ILogReaderVector_t : NativeVector<ILogReader> {
  internal ILogReaderVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'p') {}
  public ILogReaderVector_t() : base('p') {}
  protected override ILogReader get(int i) { IntPtr p = get_p(i); return p == IntPtr.Zero ? null : new ILogReader(p, true); }
  protected override void add(ILogReader x) { add_p(ILogReader.getCPtr(x)); }
}
