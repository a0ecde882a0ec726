/*
 * Wraps a native filter over user message subtypes. Constructors create the owned native object
 * from a single EUserMsgSubtype or from a vector of them. The get and set methods exchange the set
 * of subtypes through a caller-supplied vector, and clear and size act on the native set. After
 * every native call, any exception the native side recorded is rethrown.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnUserMsgType : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The upcast pointer goes to the base, and swigCPtr keeps this type's own pointer.
  /// </summary>
  internal LogFilterOnUserMsgType(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnUserMsgTypeUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnUserMsgType obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnUserMsgType() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Ownership is cleared before the delete so that Dispose and the finalizer free the native
      // object once at most.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnUserMsgType(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnUserMsgType() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnUserMsgType__SWIG_0(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The enum is passed across as its int value.
  /// </summary>
  public LogFilterOnUserMsgType(EUserMsgSubtype type) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnUserMsgType__SWIG_1((int)type), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnUserMsgType(EUserMsgSubtypeVector_t types) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnUserMsgType__SWIG_2(EUserMsgSubtypeVector_t.getCPtr(types)), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Nothing is returned, so the subtypes can reach the caller only through the vector argument.
  /// </summary>
  public void get_user_msgtypes(EUserMsgSubtypeVector_t types) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnUserMsgType_get_user_msgtypes(swigCPtr, EUserMsgSubtypeVector_t.getCPtr(types));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_user_msgtypes(EUserMsgSubtypeVector_t types) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnUserMsgType_set_user_msgtypes(swigCPtr, EUserMsgSubtypeVector_t.getCPtr(types));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnUserMsgType_clear(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The count comes from the native object as a uint on each call.
  /// </summary>
  public uint size() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnUserMsgType_size(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
