/*
 * Wraps a native filter keyed on file names and line numbers. Constructors create the owned native
 * object from one file and line or from a vector of pairs. The get and set methods exchange the
 * pairs through a caller-supplied vector, and clear and size act on the native collection. After
 * each native call, any exception the native side left pending is rethrown. Disposal frees the
 * native object only while this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnWithinScope : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base keeps the upcast pointer, and swigCPtr keeps the pointer used by the scope functions.
  /// </summary>
  internal LogFilterOnWithinScope(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnWithinScopeUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnWithinScope obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnWithinScope() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Clearing ownership before the delete makes the native object freed at most once.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnWithinScope(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnWithinScope() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnWithinScope__SWIG_0(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// lineNumber is unsigned, so negative lines cannot be passed.
  /// </summary>
  public LogFilterOnWithinScope(string fileName, uint lineNumber) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnWithinScope__SWIG_1(fileName, lineNumber), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnWithinScope(FileNameAndLineVector_t fileNameAndLineNumbers) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnWithinScope__SWIG_2(FileNameAndLineVector_t.getCPtr(fileNameAndLineNumbers)), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Nothing is returned, so the file and line pairs reach the caller only through the vector
  /// argument.
  /// </summary>
  public void get_file_and_lines(FileNameAndLineVector_t fileAndLines) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnWithinScope_get_file_and_lines(swigCPtr, FileNameAndLineVector_t.getCPtr(fileAndLines));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_file_and_lines(FileNameAndLineVector_t fileAndLines) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnWithinScope_set_file_and_lines(swigCPtr, FileNameAndLineVector_t.getCPtr(fileAndLines));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnWithinScope_clear(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The count is read from the native object on each call.
  /// </summary>
  public uint size() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnWithinScope_size(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
