/*
 * Native filter on source locations, built empty, from one file name and line, or from a
 * FileNameAndLineVector_t. Every public member makes one norsavio_interopPINVOKE call and then
 * throws the exception that call left pending, if there is one. The location list can be read into
 * a caller's vector, replaced, emptied or counted.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Filter that selects messages by the source file and line that logged them.
/// </summary>
public class LogFilterOnFileAndLine : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class is handed the pointer from LogFilterOnFileAndLineUpcast, while swigCPtr keeps
  /// the original pointer for the calls made by this class.
  /// </summary>
  internal LogFilterOnFileAndLine(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnFileAndLineUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnFileAndLine obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnFileAndLine() {
    Dispose();
  }

  public override void Dispose() {
    // Locked so that two threads, or a thread and the finalizer, cannot both reach the delete.
    // Clearing ownership before deleting makes any repeat a no-op.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnFileAndLine(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnFileAndLine() : this(norsavio_interopPINVOKE.new_LogFilterOnFileAndLine__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native constructor runs in the this(...) initializer, before this body. If it raised an
  /// error, the body throws after the wrapper exists, and the wrapper's finalizer can still run
  /// Dispose later.
  /// </summary>
  public LogFilterOnFileAndLine(string fileName, uint lineNumber) : this(norsavio_interopPINVOKE.new_LogFilterOnFileAndLine__SWIG_1(fileName, lineNumber), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null vector is sent as the zero handle that getCPtr returns for null.
  /// </summary>
  public LogFilterOnFileAndLine(FileNameAndLineVector_t file_and_lines) : this(norsavio_interopPINVOKE.new_LogFilterOnFileAndLine__SWIG_2(FileNameAndLineVector_t.getCPtr(file_and_lines)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The caller supplies the vector that receives the items.
  /// </summary>
  public void get_file_and_lines(FileNameAndLineVector_t file_and_lines) {
    norsavio_interopPINVOKE.LogFilterOnFileAndLine_get_file_and_lines(swigCPtr, FileNameAndLineVector_t.getCPtr(file_and_lines));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_file_and_lines(FileNameAndLineVector_t file_and_lines) {
    norsavio_interopPINVOKE.LogFilterOnFileAndLine_set_file_and_lines(swigCPtr, FileNameAndLineVector_t.getCPtr(file_and_lines));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    norsavio_interopPINVOKE.LogFilterOnFileAndLine_clear(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnFileAndLine_size(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
