/*
 * Wraps a native filter that matches on subsystem and topic names. The public constructors create
 * the native object, passing true so this wrapper owns it. Each call forwards swigCPtr to the
 * matching native function and then rethrows any exception the native side left pending, so native
 * errors surface as managed exceptions. Dispose, whether called directly or from the finalizer,
 * deletes the native object once and then leaves a zero handle behind.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnTopicName : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base is given the pointer upcast to the base type, and swigCPtr keeps the original pointer
  /// for the name functions.
  /// </summary>
  internal LogFilterOnTopicName(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicNameUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnTopicName obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnTopicName() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Ownership is dropped before the delete, so repeated Dispose calls free the native object
      // at most once.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnTopicName(swigCPtr);
      }
      // The handle is reset even when this wrapper did not own the object, so later calls pass a
      // zero pointer.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnTopicName() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTopicName__SWIG_0(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnTopicName(string subsystemName, string topicName) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTopicName__SWIG_1(subsystemName, topicName), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnTopicName(StringVector_t subsystemTopicNames) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTopicName__SWIG_2(StringVector_t.getCPtr(subsystemTopicNames)), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The method returns void, so the names come back only through the caller's vector.
  /// </summary>
  public void get_topic_names(StringVector_t subsystemTopicNames) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicName_get_topic_names(swigCPtr, StringVector_t.getCPtr(subsystemTopicNames));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_topic_names(StringVector_t subsystemTopicNames) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicName_set_topic_names(swigCPtr, StringVector_t.getCPtr(subsystemTopicNames));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicName_clear(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicName_size(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
