// P/Invoke declarations of the native trace library ixvazo_interop, as SWIG lays them out.
using System;
using System.Runtime.InteropServices;
using U8 = swighelper.UTF8Marshaler;

/// <summary>
/// Holds the raw native entry points; wrapper code calls one of these and then checks
/// SWIGPendingException.Pending, as norsavio_interop.internal_get_filter_from_xml does against its
/// own interop class.
/// </summary>
internal class ixvazo_interopPINVOKE {
  /// <summary>
  /// The runtime resolves this name with its usual native loading rules, and the first call throws
  /// DllNotFoundException when the library cannot be found.
  /// </summary>
  const string Lib = "ixvazo_interop";

  /// <summary>
  /// The native library reports errors through these callbacks; they become a pending exception that
  /// the wrapper rethrows after the call returns.
  /// </summary>
  protected class SWIGExceptionHelper {
    /// <summary>
    /// These signatures have to match the callbacks the native library invokes; their strings use
    /// the default marshalling, not the U8 marshaler that the entry points below use.
    /// </summary>
    public delegate void ExceptionDelegate(string message);
    public delegate void ExceptionArgumentDelegate(string message, string paramName);
    /// <summary>
    /// The static fields keep both delegates reachable for the life of the process; a delegate
    /// collected after its function pointer reached native code would break any later callback.
    /// </summary>
    static ExceptionDelegate applicationDelegate = SetPendingApplicationException;
    static ExceptionArgumentDelegate argumentNullDelegate = SetPendingArgumentNullException;

    [DllImport(Lib, EntryPoint = "SWIGRegisterExceptionCallbacks_ixvazo_interop")]
    public static extern void SWIGRegisterExceptionCallbacks_ixvazo_interop(ExceptionDelegate applicationDelegate, ExceptionArgumentDelegate argumentNullDelegate);

    /// <summary>
    /// Retrieve clears an exception already pending on this thread before Set runs, so two reports
    /// during one native call chain together instead of hitting the fatal path: a first report A
    /// becomes the inner exception of ApplicationException(second message, A).
    /// </summary>
    static void SetPendingApplicationException(string message) {
      SWIGPendingException.Set(new ApplicationException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// This path does not chain, so if an exception is already pending on this thread, Set throws
    /// rather than replacing it; the constructor takes paramName first and message second.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      SWIGPendingException.Set(new ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// The static constructor runs once, before the helper is first used, and registers both
    /// delegates with the native library.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_ixvazo_interop(applicationDelegate, argumentNullDelegate);
    }
  }

  /// <summary>
  /// Creating an instance here forces the helper's static constructor, so the callbacks are
  /// registered as part of this class's type initialization, which runs before any of its entry
  /// points is first called.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// Holds at most one exception per thread between a native call and the wrapper's check after
  /// that call returns.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// Because the field is thread-static, an exception reported during a call on one thread is
    /// visible and retrievable only on that same thread.
    /// </summary>
    [ThreadStatic] private static Exception pendingException;
    /// <summary>
    /// The counter is shared by all threads, so a positive count does not mean this thread has an
    /// exception; Pending and Retrieve also require this thread's own field to be set.
    /// </summary>
    private static int numExceptionsPending;

    /// <summary>
    /// The count is read without the lock; the thread-local check is what decides the result for
    /// the calling thread.
    /// </summary>
    public static bool Pending {
      get { return numExceptionsPending > 0 && pendingException != null; }
    }

    public static void Set(Exception e) {
      // The new exception is rejected, not stored: the earlier one stays pending, the count is
      // unchanged, and the thrown exception carries the earlier one in its message and the new one
      // as its inner exception.
      if (pendingException != null)
        throw new ApplicationException("FATAL: An earlier pending exception from unmanaged code was missed and thus not thrown (" + pendingException.ToString() + ")", e);
      pendingException = e;
      // Locking on the type object serializes the increments and decrements made by different
      // threads so the shared count stays consistent.
      lock(typeof(ixvazo_interopPINVOKE)) { numExceptionsPending++; }
    }

    /// <summary>
    /// Returns null and changes nothing when this thread has no pending exception.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      if (numExceptionsPending > 0 && pendingException != null) {
        e = pendingException;
        pendingException = null;
        // The count goes down only when an exception is actually taken, so every decrement pairs
        // with one increment in Set.
        lock(typeof(ixvazo_interopPINVOKE)) { numExceptionsPending--; }
      }
      return e;
    }
  }

  /// <summary>
  /// An explicit static constructor, even an empty one, makes the field initializers above run
  /// exactly when the class is first used, not at a time the runtime chooses, so the callback
  /// registration always happens before the first native call.
  /// </summary>
  static ixvazo_interopPINVOKE() {
  }

  /// <summary>
  /// Each _get export reads a trace-level constant from the native library, so managed code passes
  /// these ints to I3Trace_should_trace or the _at_level calls rather than fixed numbers.
  /// </summary>
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_Default_get")] public static extern int I3Trace_TraceLevel_Default_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_DefaultForDebug_get")] public static extern int I3Trace_TraceLevel_DefaultForDebug_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_DefaultForRelease_get")] public static extern int I3Trace_TraceLevel_DefaultForRelease_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_NoTracing_get")] public static extern int I3Trace_TraceLevel_NoTracing_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_MinLevel_get")] public static extern int I3Trace_TraceLevel_MinLevel_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_CritError_get")] public static extern int I3Trace_TraceLevel_CritError_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_Error_get")] public static extern int I3Trace_TraceLevel_Error_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_Warning_get")] public static extern int I3Trace_TraceLevel_Warning_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_Status_get")] public static extern int I3Trace_TraceLevel_Status_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_Note_get")] public static extern int I3Trace_TraceLevel_Note_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_VerboseNote_get")] public static extern int I3Trace_TraceLevel_VerboseNote_get();
  [DllImport(Lib, EntryPoint = "I3Trace_TraceLevel_All_get")] public static extern int I3Trace_TraceLevel_All_get();
  /// <summary>
  /// Strings cross the boundary through the U8 custom marshaler aliased at the top; the int result
  /// has the same type as the hdl argument that the trace calls below take.
  /// </summary>
  [DllImport(Lib, EntryPoint = "initialize_topic__SWIG_0")] public static extern int initialize_topic__SWIG_0([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string topicName);
  /// <summary>
  /// The __SWIG_0 and __SWIG_1 entry points are the two overloads of one native function; this one
  /// also takes a default trace level.
  /// </summary>
  [DllImport(Lib, EntryPoint = "initialize_topic__SWIG_1")] public static extern int initialize_topic__SWIG_1([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string topicName, int defaultTraceLevel);
  /// <summary>
  /// One overload takes an application name and the other takes no arguments.
  /// </summary>
  [DllImport(Lib, EntryPoint = "initialize_default_sinks__SWIG_0")] public static extern void initialize_default_sinks__SWIG_0([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string appName);
  [DllImport(Lib, EntryPoint = "initialize_default_sinks__SWIG_1")] public static extern void initialize_default_sinks__SWIG_1();
  /// <summary>
  /// Returned strings are converted back through the same U8 marshaler, which also decides how the
  /// native buffer is handled.
  /// </summary>
  [DllImport(Lib, EntryPoint = "get_subsystem_name")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string get_subsystem_name();
  [DllImport(Lib, EntryPoint = "get_trace_path_for_today")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string get_trace_path_for_today();
  [DllImport(Lib, EntryPoint = "get_current_sink_filename")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string get_current_sink_filename();
  [DllImport(Lib, EntryPoint = "I3BUILD_THIS_FILE_ID_get")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string I3BUILD_THIS_FILE_ID_get();
  [DllImport(Lib, EntryPoint = "persist_topics")] public static extern void persist_topics();
  /// <summary>
  /// Returns a raw pointer that a caller still has to wrap or interpret.
  /// </summary>
  [DllImport(Lib, EntryPoint = "cleanup_log_dirs")] public static extern IntPtr cleanup_log_dirs();
  /// <summary>
  /// The unsigned 16-bit result limits the day count to the range 0 to 65535.
  /// </summary>
  [DllImport(Lib, EntryPoint = "get_log_retention_days")] public static extern ushort get_log_retention_days();
  /// <summary>
  /// Without a MarshalAs attribute the bool result is read as a four-byte Win32 BOOL, with any
  /// nonzero value meaning true.
  /// </summary>
  [DllImport(Lib, EntryPoint = "I3Trace_should_trace")] public static extern bool I3Trace_should_trace(int hdl, int traceLevel);
  /// <summary>
  /// Every per-level trace call takes the same arguments. The byte array goes across as a pointer,
  /// so the native side learns its size only from dataLength, which has to agree with data. The
  /// HandleRef keeps the crypto-context wrapper alive until the call returns.
  /// </summary>
  [DllImport(Lib, EntryPoint = "I3Trace_always")] public static extern void I3Trace_always(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_crit_error")] public static extern void I3Trace_crit_error(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_error")] public static extern void I3Trace_error(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_assert")] public static extern void I3Trace_assert(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_warning")] public static extern void I3Trace_warning(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_status")] public static extern void I3Trace_status(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_note")] public static extern void I3Trace_note(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_verbose")] public static extern void I3Trace_verbose(int hdl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  /// <summary>
  /// The _at_level variants add an explicit traceLevel right after the handle and otherwise match
  /// the fixed-level calls.
  /// </summary>
  [DllImport(Lib, EntryPoint = "I3Trace_error_at_level")] public static extern void I3Trace_error_at_level(int hdl, int traceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_assert_at_level")] public static extern void I3Trace_assert_at_level(int hdl, int traceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_warning_at_level")] public static extern void I3Trace_warning_at_level(int hdl, int traceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_note_at_level")] public static extern void I3Trace_note_at_level(int hdl, int traceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  /// <summary>
  /// Scope entry and exit take the same arguments, including a level, so a matching pair can use
  /// the same values.
  /// </summary>
  [DllImport(Lib, EntryPoint = "I3Trace_enter_scope")] public static extern void I3Trace_enter_scope(int hdl, int traceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  [DllImport(Lib, EntryPoint = "I3Trace_exit_scope")] public static extern void I3Trace_exit_scope(int hdl, int traceLevel, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string functionName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string filename, int lineNum, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string formatMsg, byte[] data, int dataLength, HandleRef cryptoContext);
  /// <summary>
  /// A header entry takes only a name and a value, with no topic handle, unlike the trace calls.
  /// </summary>
  [DllImport(Lib, EntryPoint = "I3Trace_header_entry")] public static extern void I3Trace_header_entry([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string name, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string value);
  [DllImport(Lib, EntryPoint = "I3Trace_obfuscated")] public static extern IntPtr I3Trace_obfuscated();
  /// <summary>
  /// Each new_ export returns a raw pointer to a fresh native object that has a matching delete_
  /// export below.
  /// </summary>
  [DllImport(Lib, EntryPoint = "new_I3Trace")] public static extern IntPtr new_I3Trace();
  [DllImport(Lib, EntryPoint = "new_CryptoContextPtr_t")] public static extern IntPtr new_CryptoContextPtr_t();
  [DllImport(Lib, EntryPoint = "new_ErrorInfo")] public static extern IntPtr new_ErrorInfo();
  [DllImport(Lib, EntryPoint = "new_NestedErrorInfo")] public static extern IntPtr new_NestedErrorInfo();
  [DllImport(Lib, EntryPoint = "new_NestedErrorInfoList")] public static extern IntPtr new_NestedErrorInfoList();
  /// <summary>
  /// The delete_ exports take a HandleRef so the managed wrapper stays reachable until the native
  /// delete returns.
  /// </summary>
  [DllImport(Lib, EntryPoint = "delete_I3Trace")] public static extern void delete_I3Trace(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "delete_CryptoContextPtr_t")] public static extern void delete_CryptoContextPtr_t(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "delete_CryptoKeyId")] public static extern void delete_CryptoKeyId(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "delete_ErrorInfo")] public static extern void delete_ErrorInfo(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "delete_NestedErrorInfo")] public static extern void delete_NestedErrorInfo(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "delete_NestedErrorInfoList")] public static extern void delete_NestedErrorInfoList(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "delete_ContextAttributeTracer")] public static extern void delete_ContextAttributeTracer(HandleRef jarg1);
  /// <summary>
  /// Category and instance are passed as strings at construction and read back through
  /// CryptoKeyId_category and CryptoKeyId_instance.
  /// </summary>
  [DllImport(Lib, EntryPoint = "new_CryptoKeyId")] public static extern IntPtr new_CryptoKeyId([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string category, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string instance);
  [DllImport(Lib, EntryPoint = "CryptoKeyId_category")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string CryptoKeyId_category(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "CryptoKeyId_instance")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string CryptoKeyId_instance(HandleRef jarg1);
  /// <summary>
  /// Each context-attribute type has the same three calls: new_ builds a descriptor from its name,
  /// description and display format, _create binds one value to it and returns another native
  /// pointer, and delete_ frees the descriptor.
  /// </summary>
  [DllImport(Lib, EntryPoint = "new_ContextAttribute_Int32")] public static extern IntPtr new_ContextAttribute_Int32([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string name, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string description, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string displayFormat);
  [DllImport(Lib, EntryPoint = "delete_ContextAttribute_Int32")] public static extern void delete_ContextAttribute_Int32(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "ContextAttribute_Int32_create")] public static extern IntPtr ContextAttribute_Int32_create(HandleRef jarg1, int value);
  [DllImport(Lib, EntryPoint = "new_ContextAttribute_Int64")] public static extern IntPtr new_ContextAttribute_Int64([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string name, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string description, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string displayFormat);
  [DllImport(Lib, EntryPoint = "delete_ContextAttribute_Int64")] public static extern void delete_ContextAttribute_Int64(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "ContextAttribute_Int64_create")] public static extern IntPtr ContextAttribute_Int64_create(HandleRef jarg1, long value);
  [DllImport(Lib, EntryPoint = "new_ContextAttribute_UInt32")] public static extern IntPtr new_ContextAttribute_UInt32([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string name, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string description, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string displayFormat);
  [DllImport(Lib, EntryPoint = "delete_ContextAttribute_UInt32")] public static extern void delete_ContextAttribute_UInt32(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "ContextAttribute_UInt32_create")] public static extern IntPtr ContextAttribute_UInt32_create(HandleRef jarg1, uint value);
  [DllImport(Lib, EntryPoint = "new_ContextAttribute_UInt64")] public static extern IntPtr new_ContextAttribute_UInt64([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string name, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string description, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string displayFormat);
  [DllImport(Lib, EntryPoint = "delete_ContextAttribute_UInt64")] public static extern void delete_ContextAttribute_UInt64(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "ContextAttribute_UInt64_create")] public static extern IntPtr ContextAttribute_UInt64_create(HandleRef jarg1, ulong value);
  [DllImport(Lib, EntryPoint = "new_ContextAttribute_Pointer")] public static extern IntPtr new_ContextAttribute_Pointer([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string name, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string description, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string displayFormat);
  [DllImport(Lib, EntryPoint = "delete_ContextAttribute_Pointer")] public static extern void delete_ContextAttribute_Pointer(HandleRef jarg1);
  /// <summary>
  /// The pointer variant takes its value as a ulong, so an address always crosses as a 64-bit
  /// integer, whatever the bitness of the process.
  /// </summary>
  [DllImport(Lib, EntryPoint = "ContextAttribute_Pointer_create")] public static extern IntPtr ContextAttribute_Pointer_create(HandleRef jarg1, ulong value);
  [DllImport(Lib, EntryPoint = "new_ContextAttribute_String")] public static extern IntPtr new_ContextAttribute_String([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string name, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string description, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string displayFormat);
  [DllImport(Lib, EntryPoint = "delete_ContextAttribute_String")] public static extern void delete_ContextAttribute_String(HandleRef jarg1);
  /// <summary>
  /// The string variant is the only one whose value goes through the U8 marshaler.
  /// </summary>
  [DllImport(Lib, EntryPoint = "ContextAttribute_String_create")] public static extern IntPtr ContextAttribute_String_create(HandleRef jarg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string value);
  [DllImport(Lib, EntryPoint = "ContextAttributeTracer_release")] public static extern void ContextAttributeTracer_release(HandleRef jarg1);
  /// <summary>
  /// ErrorInfo exposes its fields as set and get pairs: message and location are strings, and
  /// nativeCode is an int.
  /// </summary>
  [DllImport(Lib, EntryPoint = "ErrorInfo_message_set")] public static extern void ErrorInfo_message_set(HandleRef jarg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string value);
  [DllImport(Lib, EntryPoint = "ErrorInfo_message_get")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string ErrorInfo_message_get(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "ErrorInfo_location_set")] public static extern void ErrorInfo_location_set(HandleRef jarg1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))]string value);
  [DllImport(Lib, EntryPoint = "ErrorInfo_location_get")] [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(U8))] public static extern string ErrorInfo_location_get(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "ErrorInfo_nativeCode_set")] public static extern void ErrorInfo_nativeCode_set(HandleRef jarg1, int value);
  [DllImport(Lib, EntryPoint = "ErrorInfo_nativeCode_get")] public static extern int ErrorInfo_nativeCode_get(HandleRef jarg1);
  /// <summary>
  /// Size and index are unsigned, and nothing on the managed side checks index against size before
  /// get_at passes it to the native code.
  /// </summary>
  [DllImport(Lib, EntryPoint = "NestedErrorInfo_size")] public static extern uint NestedErrorInfo_size(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "NestedErrorInfo_get_at")] public static extern IntPtr NestedErrorInfo_get_at(HandleRef jarg1, uint index);
  /// <summary>
  /// The list is read the same way as a NestedErrorInfo, with a uint size and a uint index; get_at
  /// returns a raw pointer that the caller still has to wrap.
  /// </summary>
  [DllImport(Lib, EntryPoint = "NestedErrorInfoList_size")] public static extern uint NestedErrorInfoList_size(HandleRef jarg1);
  [DllImport(Lib, EntryPoint = "NestedErrorInfoList_get_at")] public static extern IntPtr NestedErrorInfoList_get_at(HandleRef jarg1, uint index);
}
