/// <summary>
/// Static entry points for the native tracing module. Each method forwards its arguments through
/// ixvazo_interopPINVOKE, then checks SWIGPendingException and rethrows any exception the native
/// call left pending, so failures surface as managed exceptions. initialize_topic returns the
/// integer topic handle that I3Trace's trace methods take, and I3Trace.initialize_default_sinks
/// calls the parameterless overload here. The class keeps no state beyond one string read from
/// native code at type initialization.
/// </summary>
public class ixvazo_interop {
  public static int initialize_topic(string topicName) {
    // The two initialize_topic overloads map to separate native entry points, __SWIG_0 and
    // __SWIG_1; this one passes no level.
    int ret = ixvazo_interopPINVOKE.initialize_topic__SWIG_0(topicName);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static int initialize_topic(string topicName, int defaultTraceLevel) {
    int ret = ixvazo_interopPINVOKE.initialize_topic__SWIG_1(topicName, defaultTraceLevel);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void initialize_default_sinks(string appName) {
    ixvazo_interopPINVOKE.initialize_default_sinks__SWIG_0(appName);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void initialize_default_sinks() {
    ixvazo_interopPINVOKE.initialize_default_sinks__SWIG_1();
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public static string get_subsystem_name() {
    string ret = ixvazo_interopPINVOKE.get_subsystem_name();
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string get_trace_path_for_today() {
    string ret = ixvazo_interopPINVOKE.get_trace_path_for_today();
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static void persist_topics() {
    ixvazo_interopPINVOKE.persist_topics();
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public static string get_current_sink_filename() {
    string ret = ixvazo_interopPINVOKE.get_current_sink_filename();
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static NestedErrorInfoList cleanup_log_dirs() {
    // The true flag gives the new NestedErrorInfoList ownership of the native list returned by
    // cleanup_log_dirs.
    NestedErrorInfoList ret = new NestedErrorInfoList(ixvazo_interopPINVOKE.cleanup_log_dirs(), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ushort get_log_retention_days() {
    // The ushort return type limits the result to 0 through 65535.
    ushort ret = ixvazo_interopPINVOKE.get_log_retention_days();
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read once when the class is first used; if this native call throws, that first use fails with
  /// TypeInitializationException.
  /// </summary>
  public static readonly string I3BUILD_THIS_FILE_ID = ixvazo_interopPINVOKE.I3BUILD_THIS_FILE_ID_get();
}
