/*
 * Typed list of FileNameAndLine records; each read wraps a fresh pointer with ownership set, and
 * add passes the record.
 */
using System;

public class FileNameAndLineVector_t : NativeVector<FileNameAndLine> {
  internal FileNameAndLineVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public FileNameAndLineVector_t() : base('r') {}
  protected override FileNameAndLine get(int i) { return new FileNameAndLine(get_r(i), true); }
  protected override void add(FileNameAndLine x) { add_r(x); }
}
