/*
 * Wraps a native log filter on a time range, given either as absolute start and stop times or as a
 * mode plus start and stop offsets in milliseconds. The mode property and the getters and setters
 * for absolute and relative bounds each forward straight to native code with the stored pointer.
 * The absolute getters return newly owned MessageTimestamp wrappers. The native object is deleted
 * once, by Dispose or the finalizer, and pending native exceptions are rethrown after every call.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnTimeRange : ILogFilter {
  /// <summary>
  /// Derived-type pointer used for these calls, while the base class holds the upcast one.
  /// </summary>
  private HandleRef swigCPtr;

  internal LogFilterOnTimeRange(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.LogFilterOnTimeRangeUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnTimeRange obj) {
    // Null gives a zero handle, so native code receives a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnTimeRange() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Deletes only an owned, live native object, clearing ownership first so a second Dispose
      // does not delete it again.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_LogFilterOnTimeRange(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Sent to native code as an int and cast back unchecked, so a native value outside 0 to 3 still
  /// comes back typed as EMode.
  /// </summary>
  public enum EMode {
    eMode_Absolute = 0,
    eMode_DatelessUniveralTime = 1,
    eMode_DatelessCreatorTime = 2,
    eMode_DatelessLocalTime = 3
  }

  public LogFilterOnTimeRange() : this(norsavio_interopPINVOKE.new_LogFilterOnTimeRange__SWIG_0(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both the AbsoluteTime and MessageTimestamp overloads hand over only pointers, so the caller
  /// keeps and disposes the time objects.
  /// </summary>
  public LogFilterOnTimeRange(AbsoluteTime timeStart, AbsoluteTime timeStop) : this(norsavio_interopPINVOKE.new_LogFilterOnTimeRange__SWIG_1(AbsoluteTime.getCPtr(timeStart), AbsoluteTime.getCPtr(timeStop)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnTimeRange(MessageTimestamp timeStart, MessageTimestamp timeStop) : this(norsavio_interopPINVOKE.new_LogFilterOnTimeRange__SWIG_2(MessageTimestamp.getCPtr(timeStart), MessageTimestamp.getCPtr(timeStop)), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each bound is a uint of milliseconds, so its largest value is 4,294,967,295 ms, about 49.7
  /// days. Nothing here checks that start comes before stop.
  /// </summary>
  public LogFilterOnTimeRange(LogFilterOnTimeRange.EMode mode, uint timeStartMs, uint timeStopMs) : this(norsavio_interopPINVOKE.new_LogFilterOnTimeRange__SWIG_3((int)mode, timeStartMs, timeStopMs), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Every get and set goes straight to native code, and nothing is cached on the managed side.
  /// </summary>
  public LogFilterOnTimeRange.EMode mode { get {
    LogFilterOnTimeRange.EMode ret = (LogFilterOnTimeRange.EMode)norsavio_interopPINVOKE.LogFilterOnTimeRange_get_mode(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  set {
    norsavio_interopPINVOKE.LogFilterOnTimeRange_set_mode(swigCPtr, (int)value);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  } }

  public MessageTimestamp get_abs_time_start() {
    // The wrapper is created with ownership set to true, so each call yields a separate
    // MessageTimestamp that deletes its native object on Dispose or finalization.
    MessageTimestamp ret = new MessageTimestamp(norsavio_interopPINVOKE.LogFilterOnTimeRange_get_abs_time_start(swigCPtr), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public MessageTimestamp get_abs_time_stop() {
    MessageTimestamp ret = new MessageTimestamp(norsavio_interopPINVOKE.LogFilterOnTimeRange_get_abs_time_stop(swigCPtr), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes only the pointer of time, and the caller's wrapper keeps its ownership.
  /// </summary>
  public void set_abs_time_start(MessageTimestamp time) {
    norsavio_interopPINVOKE.LogFilterOnTimeRange_set_abs_time_start(swigCPtr, MessageTimestamp.getCPtr(time));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_abs_time_stop(MessageTimestamp time) {
    norsavio_interopPINVOKE.LogFilterOnTimeRange_set_abs_time_stop(swigCPtr, MessageTimestamp.getCPtr(time));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The relative bounds are read directly, and nothing in this code checks mode before returning
  /// them.
  /// </summary>
  public uint get_rel_time_start_ms() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnTimeRange_get_rel_time_start_ms(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint get_rel_time_stop_ms() {
    uint ret = norsavio_interopPINVOKE.LogFilterOnTimeRange_get_rel_time_stop_ms(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_rel_time_start_ms(uint timeMs) {
    norsavio_interopPINVOKE.LogFilterOnTimeRange_set_rel_time_start_ms(swigCPtr, timeMs);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_rel_time_stop_ms(uint timeMs) {
    norsavio_interopPINVOKE.LogFilterOnTimeRange_set_rel_time_stop_ms(swigCPtr, timeMs);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
