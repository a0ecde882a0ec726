/*
 * Builds managed filter wrappers from XML through the native filter library, and tells what kind a
 * filter is by comparing the kind name the native side reports with a fixed string. Construction
 * makes one native call, rethrows any error the native side reported during that call, and wraps a
 * non-zero pointer. Every kind test goes through kind_is, so each test is one native call followed
 * by one string comparison. The kind tests never check for a pending native exception, unlike
 * construction.
 */
using System;

/// <summary>
/// Module functions of the filter library: filters from XML and tests of a filter's kind.
/// </summary>
public class norsavio_interop {
  /// <summary>
  /// Null when the XML holds no filter.
  /// </summary>
  internal static ILogFilter internal_get_filter_from_xml(string xml) {
    // The native side returns a raw pointer, with IntPtr.Zero standing for "no filter" in the XML.
    IntPtr cPtr = norsavio_interopPINVOKE.internal_get_filter_from_xml(xml);
    // Native errors arrive through callbacks that store an exception for this thread instead of
    // throwing across the native boundary, so it has to be collected here, before cPtr is used, or
    // the error would stay pending and show up on a later call.
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return (cPtr == IntPtr.Zero) ? null : new ILogFilter(cPtr, true);
  }

  /// <summary>
  /// C# string == compares values ordinally and is case-sensitive, so a reported kind
  /// "operator_and" would not match "operator_AND"; a null kind from the native side gives false
  /// rather than an exception.
  /// </summary>
  private static bool kind_is(ILogFilter filter, string kind) {
    return norsavio_interopPINVOKE.filter_kind(ILogFilter.getCPtr(filter)) == kind;
  }

  /// <summary>
  /// Each predicate differs only in its literal, which must match the native kind name exactly;
  /// since filter_kind yields one string, a filter satisfies at most one of these tests, e.g. a
  /// kind of "noop" makes only internal_filter_is_match_noop true.
  /// </summary>
  internal static bool internal_filter_is_match_string(ILogFilter filter) { return kind_is(filter, "string"); }
  internal static bool internal_filter_is_match_noop(ILogFilter filter) { return kind_is(filter, "noop"); }
  internal static bool internal_filter_is_match_function_name(ILogFilter filter) { return kind_is(filter, "function_name"); }
  internal static bool internal_filter_is_match_call_level(ILogFilter filter) { return kind_is(filter, "call_level"); }
  internal static bool internal_filter_is_match_thread_id(ILogFilter filter) { return kind_is(filter, "thread_id"); }
  internal static bool internal_filter_is_match_trace_level(ILogFilter filter) { return kind_is(filter, "trace_level"); }
  internal static bool internal_filter_is_match_trust_level(ILogFilter filter) { return kind_is(filter, "trust_level"); }
  internal static bool internal_filter_is_match_topic_name(ILogFilter filter) { return kind_is(filter, "topic_name"); }
  internal static bool internal_filter_is_match_topic_level(ILogFilter filter) { return kind_is(filter, "topic_level"); }
  internal static bool internal_filter_is_match_file_and_line(ILogFilter filter) { return kind_is(filter, "file_and_line"); }
  internal static bool internal_filter_is_match_this_pointer(ILogFilter filter) { return kind_is(filter, "this_pointer"); }
  internal static bool internal_filter_is_match_user_msgtype(ILogFilter filter) { return kind_is(filter, "user_msgtype"); }
  internal static bool internal_filter_is_match_in_exception(ILogFilter filter) { return kind_is(filter, "in_exception"); }
  internal static bool internal_filter_is_match_bookmarks(ILogFilter filter) { return kind_is(filter, "bookmarks"); }
  internal static bool internal_filter_is_match_timestamp_range(ILogFilter filter) { return kind_is(filter, "timestamp_range"); }
  internal static bool internal_filter_is_match_within_scope(ILogFilter filter) { return kind_is(filter, "within_scope"); }
  internal static bool internal_filter_is_match_string_context_attribute(ILogFilter filter) { return kind_is(filter, "string_context_attribute"); }
  internal static bool internal_filter_is_match_value_context_attribute(ILogFilter filter) { return kind_is(filter, "value_context_attribute"); }
  internal static bool internal_filter_is_match_surrounding_context(ILogFilter filter) { return kind_is(filter, "surrounding_context"); }
  /// <summary>
  /// The three operator kinds are tested the same way as the leaf kinds, and nothing here looks at
  /// their operands.
  /// </summary>
  internal static bool internal_filter_is_match_operator_AND(ILogFilter filter) { return kind_is(filter, "operator_AND"); }
  internal static bool internal_filter_is_match_operator_OR(ILogFilter filter) { return kind_is(filter, "operator_OR"); }
  internal static bool internal_filter_is_match_operator_NOT(ILogFilter filter) { return kind_is(filter, "operator_NOT"); }
}
