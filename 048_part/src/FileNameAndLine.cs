/*
 * A native record with one file name and one line number. The constructor passes the line as
 * make's first integer and the name as its first string, and both properties address slot 0 of
 * those fields.
 */
using System;

/// <summary>
/// A source location: file name and line number.
/// </summary>
public class FileNameAndLine : NativeRecord {
  internal FileNameAndLine(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public FileNameAndLine() : this("", 0) {}
  public FileNameAndLine(string fileName, uint lineNumber) : base(make(lineNumber, 0, 0, fileName, null), true) {}

  public string fileName { get { return string_field(0); } set { string_field(0, value); } }
  public uint lineNumber { get { return (uint)uint64_field(0); } set { uint64_field(0, value); } }
}
