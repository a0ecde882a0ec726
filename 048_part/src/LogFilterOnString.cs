/*
 * Wraps a native log filter that matches on one or more search strings, keeping a pointer to the
 * native object and forwarding every call through norsavio_interopPINVOKE. Public constructors
 * create the native object and make this wrapper its owner, and Dispose, or the finalizer if
 * Dispose is never called, deletes it at most once. After each native call, any exception the
 * native side left in SWIGPendingException is thrown as a managed exception. Match mode and format
 * options are passed as plain ints built from the two nested enums.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnString : ILogFilter {
  /// <summary>
  /// Pointer to the native object in this class's own type, while the base class holds the upcast
  /// pointer. HandleRef keeps this wrapper from being collected while a native call that uses it is
  /// still running.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object. Public constructors pass true,
  /// so only wrappers built through this constructor with false leave deletion to some other owner.
  /// </summary>
  internal LogFilterOnString(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnStringUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnString obj) {
    // A null wrapper maps to a zero handle, so a null argument reaches native code as a null
    // pointer instead of throwing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnString() {
    Dispose();
  }

  public override void Dispose() {
    // Ownership is cleared before the delete call and the handle is zeroed afterwards, so a second
    // Dispose, such as the one from the finalizer, skips the delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnString(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Bits 0 to 2 that combine with |, so UseRegexp | CaseInsensitive gives 3. They never overlap
  /// EMatchFormatFlag, whose values sit at bits 10 and 11 (1024 and 2048).
  /// </summary>
  public enum EMatchModeFlag {
    eMatchModeFlag_Default = 0,
    eMatchModeFlag_UseRegexp = (1 << 0),
    eMatchModeFlag_CaseInsensitive = (1 << 1),
    eMatchModeFlag_SameThread = (1 << 2)
  }

  public enum EMatchFormatFlag {
    eMatchFormatFlag_Default = 0,
    eMatchFormatFlag_IncludeFuncName = (1 << 10),
    eMatchFormatFlag_IgnoreInvalidSeq = (1 << 11)
  }

  public LogFilterOnString() : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_0(), true) {
    // Throws any exception the native constructor recorded. The object already exists and owns the
    // native pointer at this point, so the finalizer still deletes the native object.
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnString(string searchString, LogFilterOnString.EMatchModeFlag modeFlags, LogFilterOnString.EMatchFormatFlag formatFlags) : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_1(searchString, (int)modeFlags, (int)formatFlags), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnString(string searchString, LogFilterOnString.EMatchModeFlag modeFlags) : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_2(searchString, (int)modeFlags), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnString(string searchString) : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_3(searchString), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only the vector's pointer is handed over. Its wrapper is left unchanged and still owns it, so
  /// the caller disposes it as usual.
  /// </summary>
  public LogFilterOnString(StringVector_t searchStrings, LogFilterOnString.EMatchFormatFlag formatFlags) : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_4(StringVector_t.getCPtr(searchStrings), (int)formatFlags), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnString(StringVector_t searchStrings) : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_5(StringVector_t.getCPtr(searchStrings)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnString(StringFilterSpecVector_t searchStrings, LogFilterOnString.EMatchFormatFlag formatFlags) : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_6(StringFilterSpecVector_t.getCPtr(searchStrings), (int)formatFlags), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnString(StringFilterSpecVector_t searchStrings) : this(norsavio_interopPINVOKE.new_LogFilterOnString__SWIG_7(StringFilterSpecVector_t.getCPtr(searchStrings)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnString.EMatchFormatFlag get_format_flags() {
    // The native int is cast without a range check, so combined bits come back as an enum value
    // with no name. For example, 3072 (IncludeFuncName | IgnoreInvalidSeq) comes back this way.
    LogFilterOnString.EMatchFormatFlag ret = (LogFilterOnString.EMatchFormatFlag)norsavio_interopPINVOKE.LogFilterOnString_get_format_flags(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_format_flags(LogFilterOnString.EMatchFormatFlag flags) {
    norsavio_interopPINVOKE.LogFilterOnString_set_format_flags(swigCPtr, (int)flags);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns void, so the strings can only come back through the vector that the caller creates and
  /// passes in.
  /// </summary>
  public void get_strings(StringFilterSpecVector_t strings) {
    norsavio_interopPINVOKE.LogFilterOnString_get_strings(swigCPtr, StringFilterSpecVector_t.getCPtr(strings));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_strings(StringFilterSpecVector_t strings) {
    norsavio_interopPINVOKE.LogFilterOnString_set_strings(swigCPtr, StringFilterSpecVector_t.getCPtr(strings));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    norsavio_interopPINVOKE.LogFilterOnString_clear(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnString_size(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
