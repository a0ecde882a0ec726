/*
 * Wraps a native tracing library for managed callers. Each static method forwards a topic handle,
 * sometimes a trace level, the source location, a format message, a byte payload and an optional
 * crypto context through ixvazo_interopPINVOKE, then rethrows any exception the native call left
 * pending. The internal wrap_ methods are the convenience path: they take loose params values,
 * have assemble_data build one NUL-separated UTF-8 payload and pick out at most one
 * CryptoContextPtr_t, then call the matching typed method with the payload's length. Topic handles
 * come from initialize_topic, and the TraceLevel_ fields hold native level constants read once
 * when the type initializes.
 */
using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

public class I3Trace : IDisposable {
  /// <summary>
  /// Pairs this wrapper with the native pointer; HandleRef keeps this object reachable for the
  /// length of a native call that receives it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper is responsible for deleting the native object; Dispose clears it
  /// before deleting, so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides whether Dispose will delete the native object; pass false for pointers
  /// whose lifetime is managed elsewhere.
  /// </summary>
  internal I3Trace(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(I3Trace obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer and no
    // NullReferenceException is thrown here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~I3Trace() {
    // Runs only if Dispose was never called, because Dispose suppresses finalization.
    Dispose();
  }

  public virtual void Dispose() {
    // Locking on the instance serializes concurrent Dispose calls, so two callers cannot both see
    // an owned, non-zero handle and delete twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        // Cleared before the delete call, so a later Dispose skips deletion even if delete_I3Trace
        // throws.
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_I3Trace(swigCPtr);
      }
      // The reset happens whether or not the object was owned, so getCPtr on a disposed wrapper
      // hands native code a zero pointer.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public static bool should_trace(int hdl, int traceLevel) {
    // Asks native code whether topic hdl traces at traceLevel; the answer is discarded if the next
    // line throws.
    bool ret = ixvazo_interopPINVOKE.I3Trace_should_trace(hdl, traceLevel);
    // Exceptions raised during the native call are held in SWIGPendingException rather than
    // propagating, so every wrapper checks Pending right after the call and rethrows the stored
    // exception.
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// dataLength travels separately from data and nothing here checks it against data.Length; the
  /// wrap_ methods always pass data_bytes.Length. A null cryptoContext reaches native code as a
  /// zero pointer through getCPtr.
  /// </summary>
  public static void always(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_always(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument list as always, sent to the native crit_error entry point.
  /// </summary>
  public static void crit_error(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_crit_error(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument list as always, sent to the native error entry point.
  /// </summary>
  public static void error(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_error(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like error, but the caller supplies traceLevel explicitly after the topic handle.
  /// </summary>
  public static void error_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_error_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument list as always, sent to the native assert entry point.
  /// </summary>
  public static void assert(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_assert(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like assert, with an explicit traceLevel after the topic handle.
  /// </summary>
  public static void assert_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_assert_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument list as always, sent to the native warning entry point.
  /// </summary>
  public static void warning(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_warning(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like warning, with an explicit traceLevel after the topic handle.
  /// </summary>
  public static void warning_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_warning_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument list as always, sent to the native status entry point.
  /// </summary>
  public static void status(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_status(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument list as always, sent to the native note entry point.
  /// </summary>
  public static void note(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_note(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Like note, with an explicit traceLevel after the topic handle.
  /// </summary>
  public static void note_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_note_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same argument list as always, sent to the native verbose entry point.
  /// </summary>
  public static void verbose(int hdl, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_verbose(hdl, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes traceLevel explicitly, like the _at_level methods; nothing in this class pairs an
  /// enter_scope with its exit_scope, so callers have to balance the two themselves.
  /// </summary>
  public static void enter_scope(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_enter_scope(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Mirror of enter_scope with the same arguments, sent to the native exit_scope entry point.
  /// </summary>
  public static void exit_scope(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, byte[] data, int dataLength, CryptoContextPtr_t cryptoContext) {
    ixvazo_interopPINVOKE.I3Trace_exit_scope(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data, dataLength, CryptoContextPtr_t.getCPtr(cryptoContext));
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes no topic handle, level or payload, only a name and value forwarded as strings.
  /// </summary>
  public static void header_entry(string name, string value) {
    ixvazo_interopPINVOKE.I3Trace_header_entry(name, value);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public static CryptoContextPtr_t obfuscated() {
    // The true flag marks the returned native pointer as owned by the new CryptoContextPtr_t.
    CryptoContextPtr_t ret = new CryptoContextPtr_t(ixvazo_interopPINVOKE.I3Trace_obfuscated(), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a native object and takes ownership of it, so Dispose deletes it; the chained
  /// constructor runs first, so a pending native exception is thrown after the wrapper already
  /// exists.
  /// </summary>
  public I3Trace() : this(ixvazo_interopPINVOKE.new_I3Trace(), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Splits the params values into a payload and a crypto context: every non-context value becomes
  /// its ToString text followed by a NUL. For example, {42, null, "ab"} gives "42\0[null]\0ab\0",
  /// which is 3 + 7 + 3 = 13 bytes, with the null-context sentinel returned. An empty array gives
  /// zero bytes, and a null array makes the foreach throw NullReferenceException.
  /// </summary>
  private static byte[] assemble_data(object[] dataVals, out CryptoContextPtr_t cryptoContext)
  {
    StringBuilder msg = new StringBuilder();
    // Starts as the shared sentinel so the loop can tell whether a context has already been taken.
    cryptoContext = m_nullCryptoContext;

    //Iterate and pass each value to the argument list
    foreach (object cur_data in dataVals)
    {
      if (cur_data is CryptoContextPtr_t) {
        // Identity comparison with the sentinel: only the first CryptoContextPtr_t is kept, and
        // any second one throws, even when it is the same instance passed twice.
        if (object.ReferenceEquals(cryptoContext, m_nullCryptoContext)) {
          cryptoContext = (CryptoContextPtr_t)cur_data;
        }
        else {
          throw new System.ArgumentException("Only one CryptoContext instance may be passed to a trace statement.");
        }
      } else {
        // Nulls are rendered as the text [null], and each value ends with a NUL so the buffer
        // holds consecutive terminated strings.
        msg.Append((cur_data != null) ? cur_data.ToString() : "[null]");
        msg.Append('\0');
      }
    }

    // NUL encodes to a single zero byte in UTF-8, so the byte count is the UTF-8 length of all
    // value texts plus one per value.
    return m_utf8Encoding.GetBytes(msg.ToString());
  }

  /// <summary>
  /// Each level constant is fetched from native code once, during type initialization; if any of
  /// these calls throws, the first use of I3Trace fails with TypeInitializationException.
  /// </summary>
  public static readonly int TraceLevel_Default = ixvazo_interopPINVOKE.I3Trace_TraceLevel_Default_get();
  public static readonly int TraceLevel_DefaultForDebug = ixvazo_interopPINVOKE.I3Trace_TraceLevel_DefaultForDebug_get();
  public static readonly int TraceLevel_DefaultForRelease = ixvazo_interopPINVOKE.I3Trace_TraceLevel_DefaultForRelease_get();
  public static readonly int TraceLevel_NoTracing = ixvazo_interopPINVOKE.I3Trace_TraceLevel_NoTracing_get();
  public static readonly int TraceLevel_MinLevel = ixvazo_interopPINVOKE.I3Trace_TraceLevel_MinLevel_get();
  public static readonly int TraceLevel_CritError = ixvazo_interopPINVOKE.I3Trace_TraceLevel_CritError_get();
  public static readonly int TraceLevel_Error = ixvazo_interopPINVOKE.I3Trace_TraceLevel_Error_get();
  public static readonly int TraceLevel_Warning = ixvazo_interopPINVOKE.I3Trace_TraceLevel_Warning_get();
  public static readonly int TraceLevel_Status = ixvazo_interopPINVOKE.I3Trace_TraceLevel_Status_get();
  public static readonly int TraceLevel_Note = ixvazo_interopPINVOKE.I3Trace_TraceLevel_Note_get();
  public static readonly int TraceLevel_VerboseNote = ixvazo_interopPINVOKE.I3Trace_TraceLevel_VerboseNote_get();
  public static readonly int TraceLevel_All = ixvazo_interopPINVOKE.I3Trace_TraceLevel_All_get();
  /// <summary>
  /// Shared by every assemble_data call; built with the default constructor, it replaces invalid
  /// surrogates instead of throwing.
  /// </summary>
  private static UTF8Encoding m_utf8Encoding = new UTF8Encoding();
  /// <summary>
  /// Sentinel meaning no context was passed; assemble_data hands back this same instance, so the
  /// native call receives whatever pointer it wraps.
  /// </summary>
  private static CryptoContextPtr_t m_nullCryptoContext = new CryptoContextPtr_t();

  /// <summary>
  /// Ensures that the default sinks have been initialized so that tracing can work.
  /// </summary>
  public static void initialize_default_sinks()
  {
    // Calls the parameterless overload, not the one that takes an application name.
    ixvazo_interop.initialize_default_sinks();
  }

  /// <summary>
  /// Initialize trace topic.
  /// </summary>
  /// <param name="topicName">Name of topic</param>
  /// <return>Handle for topic, to be used in trace macros</return>
  public static int initialize_topic(string topicName)
  {
    // The returned int is the hdl argument that every trace method here expects.
    return ixvazo_interop.initialize_topic(topicName);
  }

  /// <summary>
  /// Initialize trace topic, with given trace level.
  /// </summary>
  /// <param name="topicName">Name of topic</param>
  /// <param name="defaultTraceLevel">(Remaining) trace messages of this severity or less should be written to the trace.</param>
  /// <return>Handle for topic, to be used in trace macros</return>
  public static int initialize_topic(string topicName, int defaultTraceLevel)
  {
    // Forwards both arguments to the two-argument overload; the returned handle is used the same
    // way as with the one-argument form.
    return ixvazo_interop.initialize_topic(topicName, defaultTraceLevel);
  }

  /// <summary>
  /// Payload assembly happens before the native call, so passing a second crypto context throws
  /// ArgumentException and nothing is traced.
  /// </summary>
  internal static void wrap_always(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // data_bytes.Length keeps the length argument in step with the payload just built.
    always(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_crit_error(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // Same path as wrap_always, ending in crit_error.
    crit_error(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_error(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // Same path as wrap_always, ending in error.
    error(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_error_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // traceLevel passes straight through; only dataVals is transformed.
    error_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_assert(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // Same path as wrap_always, ending in assert.
    assert(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_assert_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // traceLevel passes straight through to assert_at_level.
    assert_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_warning(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // Same path as wrap_always, ending in warning.
    warning(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_warning_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // traceLevel passes straight through to warning_at_level.
    warning_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_status(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // Same path as wrap_always, ending in status.
    status(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_note(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // Same path as wrap_always, ending in note.
    note(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_note_at_level(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // traceLevel passes straight through to note_at_level.
    note_at_level(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_verbose(int hdl, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // Same path as wrap_always, ending in verbose.
    verbose(hdl, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_enter_scope(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // traceLevel passes straight through to enter_scope.
    enter_scope(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

  internal static void wrap_exit_scope(int hdl, int traceLevel, string functionName, string filename, int lineNum, string formatMsg, params object[] dataVals)
  {
    CryptoContextPtr_t cryptoContext;
    byte[] data_bytes = assemble_data(dataVals, out cryptoContext);
    // traceLevel passes straight through to exit_scope.
    exit_scope(hdl, traceLevel, functionName, filename, lineNum, formatMsg, data_bytes, data_bytes.Length, cryptoContext);
  }

}
