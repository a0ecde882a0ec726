using System;

/// <summary>
/// A source location: file name and line number.
/// </summary>
public class FileNameAndLine : NativeRecord {
  internal FileNameAndLine(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public FileNameAndLine() : this("", 0) {}
  public FileNameAndLine(string fileName, uint lineNumber) : base(make(lineNumber, 0, 0, fileName, null), true) {}

  public string fileName { get { return s(0); } set { s(0, value); } }
  public uint lineNumber { get { return (uint)u(0); } set { u(0, value); } }
}
