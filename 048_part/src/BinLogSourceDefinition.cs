using System;

/// <summary>
/// A kind of log the reader can open: its description and its file extensions.
/// </summary>
public class BinLogSourceDefinition : NativeRecord {
  internal BinLogSourceDefinition(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  public string description() { return string_field(0); }

  public StringVector_t file_extensions() {
    StringVector_t ret = new StringVector_t();
    foreach (string ext in string_field(1).Split(';')) ret.Add(ext);
    return ret;
  }
}
