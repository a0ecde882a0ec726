/*
 * Wraps native log-filter objects for .NET through P/Invoke. The types are AND and OR operators
 * over many sub-filters, a NOT operator and a surrounding-context filter over one sub-filter, a
 * named filter, and a collection of named filters that can be loaded from XML. Each class keeps a
 * HandleRef to its native object and calls through i3trace_dotnet_reader_interopPINVOKE, checking
 * SWIGPendingException after each call so a native error is rethrown as a managed exception.
 * Containers also keep managed references to the sub-filters they were given, and their getters
 * read those references, not the native side, so every setter updates both. get_filters_from_xml
 * parses XML into a temporary collection, rebuilds each named filter's managed sub-filter with its
 * proper type, then copies filters and properties into the caller's collection.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Combines several sub-filters in a native AND operator, keeping a managed mirror of the
/// sub-filter list beside the native one.
/// </summary>
public class LogFilterOperatorAnd : ILogFilter, ILogFilterContainer {
  /// <summary>
  /// Managed mirror of the native sub-filter list, in the same order; get_sub_operations reads from
  /// here, and holding these references keeps the sub-filter wrappers from being collected while
  /// this operator uses them.
  /// </summary>
  internal System.Collections.Generic.IList<ILogFilter> m_filters = new System.Collections.Generic.List<ILogFilter>();
  /// <summary>
  /// Pointer typed as this class, kept separately from the upcast pointer handed to the base class,
  /// so the operator-specific native calls get the right type.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// Chains to the parameterless constructor first so the native object exists before sub-filters
  /// are handed to it; each filter goes into both the managed mirror and the native argument list.
  /// </summary>
  public LogFilterOperatorAnd(System.Collections.Generic.IList<ILogFilter> subOperations) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    foreach( ILogFilter filter in subOperations)
    {
      m_filters.Add(filter);
      listArg.Add(filter);
    }
    // Replaces the native sub-filter list in one call once the whole argument list is built.
    internal_set_sub_operations(listArg);
  }

  /// <summary>
  /// Same as the list overload, for filters passed directly as arguments; with no arguments, both
  /// the mirror and the native list stay empty.
  /// </summary>
  public LogFilterOperatorAnd( params ILogFilter[] subfilters) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    foreach( ILogFilter filter in subfilters)
    {
      m_filters.Add(filter);
      listArg.Add(filter);
    }
    internal_set_sub_operations(listArg);
  }

  /// <summary>
  /// Single-filter form; the filter is added to the native list and the mirror, which then hold one
  /// entry each.
  /// </summary>
  public LogFilterOperatorAnd( ILogFilter subfilter) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    listArg.Add(subfilter);
    m_filters.Add(subfilter);
    internal_set_sub_operations(listArg);
  }

  /// <summary>
  /// Two-filter form; the order subfilter1 then subfilter2 is kept in both lists.
  /// </summary>
  public LogFilterOperatorAnd( ILogFilter subfilter1, ILogFilter subfilter2) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    listArg.Add(subfilter1);
    listArg.Add(subfilter2);
    m_filters.Add(subfilter1);
    m_filters.Add(subfilter2);
    internal_set_sub_operations(listArg);
  }

  /// <summary>
  /// Fills the caller's list from the managed mirror, not from native state, after clearing it, so
  /// earlier contents of subOperations are lost.
  /// </summary>
  public void get_sub_operations(System.Collections.Generic.IList<ILogFilter> subOperations) {
    subOperations.Clear();
    foreach(ILogFilter op in m_filters)
    {
     subOperations.Add(op); 
    }
  }
  /// <summary>
  /// Replaces all sub-filters: the mirror is emptied first, then rebuilt in step with a fresh
  /// native list that is pushed in one call.
  /// </summary>
  public void set_sub_operations(System.Collections.Generic.IList<ILogFilter> subOperations) {
    m_filters.Clear();
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    foreach( ILogFilter filter in subOperations)
    {
      m_filters.Add(filter);
      listArg.Add(filter);
    }
    internal_set_sub_operations(listArg);
  }
  /// <summary>
  /// Empties both sides; clearing only m_filters would leave the native operator still applying its
  /// old sub-filters.
  /// </summary>
  public void clear() {
    m_filters.Clear();
    internal_clear();
  }

  /// <summary>
  /// Wraps an existing native pointer; the base receives the pointer cast to the base type, and
  /// cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  internal LogFilterOperatorAnd(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorAndUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Yields a zero handle for a null wrapper, so native calls receive a null pointer instead of a
  /// NullReferenceException being thrown here.
  /// </summary>
  internal static HandleRef getCPtr(LogFilterOperatorAnd obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer goes through Dispose, so a wrapper that was never disposed still frees a native
  /// object it owns.
  /// </summary>
  ~LogFilterOperatorAnd() {
    Dispose();
  }

  /// <summary>
  /// Runs under a lock on the instance; the ownership flag is cleared before deleting, so a second
  /// call (explicit, then from the finalizer) never deletes twice.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOperatorAnd(swigCPtr);
      }
      // The handle is zeroed even when this wrapper does not own the native object, so it is never
      // used after Dispose.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a new native object and takes ownership of it, so Dispose deletes it.
  /// </summary>
  public LogFilterOperatorAnd() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOperatorAnd(), true) {
  // A failure recorded during native construction is thrown here, after the wrapper already holds
  // the returned pointer.
  if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Hands the native operator a list of sub-filter pointers; any pending native exception is
  /// rethrown.
  /// </summary>
  internal   void internal_set_sub_operations(ILogFilterListPtr_t subOperations) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorAnd_internal_set_sub_operations(swigCPtr, ILogFilterListPtr_t.getCPtr(subOperations));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Fills a native list with the operator's current native sub-filters; the public getter does not
  /// use this.
  /// </summary>
  internal   void internal_get_sub_operations(ILogFilterListPtr_t subOperations) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorAnd_internal_get_sub_operations(swigCPtr, ILogFilterListPtr_t.getCPtr(subOperations));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The label lives only on the native object, so both get and set make a native call.
  /// </summary>
  public string label { get {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorAnd_get_label(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  set {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorAnd_set_label(swigCPtr, value);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// Clears only the native sub-filters; callers use clear so the mirror is emptied too.
  /// </summary>
  internal   void internal_clear() {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorAnd_internal_clear(swigCPtr);if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Counts sub-filters on the native side, which can differ from m_filters.Count if only one side
  /// was changed.
  /// </summary>
  public uint size() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorAnd_size(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// OR counterpart of LogFilterOperatorAnd, with the same split between the managed mirror and the
/// native sub-filter list.
/// </summary>
public class LogFilterOperatorOr : ILogFilter, ILogFilterContainer {
  internal System.Collections.Generic.IList<ILogFilter> m_filters = new System.Collections.Generic.List<ILogFilter>();
  private HandleRef swigCPtr;

  public LogFilterOperatorOr(System.Collections.Generic.IList<ILogFilter> subOperations) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    foreach( ILogFilter filter in subOperations)
    {
      m_filters.Add(filter);
      listArg.Add(filter);
    }
    internal_set_sub_operations(listArg);
  }
  /// <summary>
  /// Unlike the AND operator's array overload, this one has no params, so callers must pass an
  /// actual array.
  /// </summary>
  public LogFilterOperatorOr( ILogFilter[] subfilters) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    foreach( ILogFilter filter in subfilters)
    {
      m_filters.Add(filter);
      listArg.Add(filter);
    }
    internal_set_sub_operations(listArg);
  }

  public LogFilterOperatorOr( ILogFilter subfilter) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    listArg.Add(subfilter);
    m_filters.Add(subfilter);
    internal_set_sub_operations(listArg);
  }
  public LogFilterOperatorOr( ILogFilter subfilter1, ILogFilter subfilter2) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    listArg.Add(subfilter1);
    listArg.Add(subfilter2);
    m_filters.Add(subfilter1);
    m_filters.Add(subfilter2);
    internal_set_sub_operations(listArg);
  }
  public void get_sub_operations(System.Collections.Generic.IList<ILogFilter> subOperations) {
    subOperations.Clear();
    foreach(ILogFilter op in m_filters)
    {
     subOperations.Add(op); 
    }
  }
  public void set_sub_operations(System.Collections.Generic.IList<ILogFilter> subOperations) {
    m_filters.Clear();
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    foreach( ILogFilter filter in subOperations)
    {
      m_filters.Add(filter);
      listArg.Add(filter);
    }
    internal_set_sub_operations(listArg);
  }

  public void clear() {
    m_filters.Clear();
    internal_clear();
  }

  /// <summary>
  /// Wraps a native pointer; the base gets the pointer cast to the base type, this class keeps its
  /// own.
  /// </summary>
  internal LogFilterOperatorOr(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorOrUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOperatorOr obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOperatorOr() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object only if owned and the handle is non-zero, then releases the base
  /// wrapper while still holding the lock.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOperatorOr(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates and owns a new native OR operator; a native failure is rethrown right away.
  /// </summary>
  public LogFilterOperatorOr() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOperatorOr(), true) {
  if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  internal   void internal_set_sub_operations(ILogFilterListPtr_t subOperations) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorOr_internal_set_sub_operations(swigCPtr, ILogFilterListPtr_t.getCPtr(subOperations));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  internal   void internal_get_sub_operations(ILogFilterListPtr_t subOperations) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorOr_internal_get_sub_operations(swigCPtr, ILogFilterListPtr_t.getCPtr(subOperations));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public string label { get {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorOr_get_label(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  set {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorOr_set_label(swigCPtr, value);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  } }

  internal   void internal_clear() {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorOr_internal_clear(swigCPtr);if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorOr_size(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Wraps a native NOT operator over one sub-filter, keeping that sub-filter also as a managed
/// reference.
/// </summary>
public class LogFilterOperatorNot : ILogFilter {
  /// <summary>
  /// Managed copy of the single sub-filter; sub_operation returns this, not a wrapper rebuilt from
  /// native state.
  /// </summary>
  internal ILogFilter m_filter;
  private HandleRef swigCPtr;

  /// <summary>
  /// The native object is created first through this(), then the sub-filter is set on both sides.
  /// </summary>
  public LogFilterOperatorNot(ILogFilter subfilter) : this() {
    m_filter = subfilter;
    internal_set_sub_operation(subfilter);
  }

  /// <summary>
  /// The setter writes the managed field before the native call, so if the native call throws, the
  /// two can disagree.
  /// </summary>
  public ILogFilter sub_operation { get {
    return m_filter;
  }
  set {
    m_filter = value;
    internal_set_sub_operation(value);
  } }

  /// <summary>
  /// Wraps an existing native pointer; the base wrapper gets the upcast pointer and the ownership
  /// flag.
  /// </summary>
  internal LogFilterOperatorNot(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorNotUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOperatorNot obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOperatorNot() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOperatorNot(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOperatorNot() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOperatorNot(), true) {
  if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the sub-filter's native pointer; a null sub-filter arrives as a zero pointer through
  /// getCPtr.
  /// </summary>
  internal   void internal_set_sub_operation(ILogFilter subOperation) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorNot_internal_set_sub_operation(swigCPtr, ILogFilter.getCPtr(subOperation));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps the returned native pointer in a new base-typed ILogFilter marked as owning, so its
  /// concrete type is lost.
  /// </summary>
  internal   ILogFilter internal_get_sub_operation() {
    ILogFilter ret = new ILogFilter(i3trace_dotnet_reader_interopPINVOKE.LogFilterOperatorNot_internal_get_sub_operation(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Native filter with a name and string properties, holding at most one sub-filter, which is passed
/// to native code as a list of zero or one entry.
/// </summary>
public class NamedLogFilter : IDisposable {
  /// <summary>
  /// Managed reference to the sub-filter; get_filter returns this, and get_filters_from_xml writes
  /// it directly after translating the native filter.
  /// </summary>
  internal ILogFilter m_filter;
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object on Dispose.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// The filter is set before the name; a null filter sends an empty list and leaves m_filter null.
  /// </summary>
  public NamedLogFilter(string name, ILogFilter filter) : this() {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    // Null is left out of the list, so native code sees zero filters rather than a null entry.
    if(filter != null)
    {
      listArg.Add(filter);
      m_filter = filter;
    }
    internal_set_filter(listArg);
    set_name(name);
  }

  public ILogFilter get_filter() {
    return m_filter;
  }
  /// <summary>
  /// Pushes the native list first and updates m_filter only after that call succeeds.
  /// </summary>
  public void set_filter(ILogFilter filter) {
    ILogFilterListPtr_t listArg = new ILogFilterListPtr_t();
    if(filter != null)
    {
      listArg.Add(filter);
    }
    internal_set_filter(listArg);
    m_filter = filter;
  }
  /// <summary>
  /// Resets both the managed reference and the native filter.
  /// </summary>
  public void clear() {
    m_filter = null;
    internal_clear();
  }

  /// <summary>
  /// Wraps a native pointer directly; there is no base class here, so ownership is stored in this
  /// class's own flag.
  /// </summary>
  internal NamedLogFilter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NamedLogFilter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NamedLogFilter() {
    Dispose();
  }

  /// <summary>
  /// Virtual so derived classes can extend cleanup; it deletes only an owned, non-zero handle, then
  /// zeroes it.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_NamedLogFilter(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates and owns a new native named filter.
  /// </summary>
  public NamedLogFilter() : this(i3trace_dotnet_reader_interopPINVOKE.new_NamedLogFilter(), true) {
  if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Name and properties are held only on the native side, so each read is a native call.
  /// </summary>
  public string name() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.NamedLogFilter_name(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_name(string name) {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilter_set_name(swigCPtr, name);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }
  /// <summary>
  /// Fills a native list with this filter's native sub-filter, if any; get_filters_from_xml uses
  /// this to recover the filter after parsing.
  /// </summary>
  internal   void internal_get_filter(ILogFilterListPtr_t filter) {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilter_internal_get_filter(swigCPtr, ILogFilterListPtr_t.getCPtr(filter));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  internal   void internal_set_filter(ILogFilterListPtr_t filter) {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilter_internal_set_filter(swigCPtr, ILogFilterListPtr_t.getCPtr(filter));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Looks up a string property by name on the native object.
  /// </summary>
  public string get_property(string name) {
    string ret = i3trace_dotnet_reader_interopPINVOKE.NamedLogFilter_get_property(swigCPtr, name);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_property(string name, string value) {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilter_set_property(swigCPtr, name, value);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  internal   void internal_clear() {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilter_internal_clear(swigCPtr);if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}

/// <summary>
/// Collection of named filters with its own string properties; it can be loaded from or written to
/// XML through static helpers.
/// </summary>
public class NamedLogFilters : IDisposable {
  /// <summary>
  /// Managed list of named filters; set_filters replaces it with the caller's list instead of
  /// copying it.
  /// </summary>
  internal System.Collections.Generic.IList<NamedLogFilter> m_filters = new System.Collections.Generic.List<NamedLogFilter>();
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Returns the internal list itself; adding to it does not reach the native side unless
  /// set_filters is called again.
  /// </summary>
  public System.Collections.Generic.IList<NamedLogFilter> get_filters() {
    return m_filters;
  }
  /// <summary>
  /// Builds a native list from the given filters and pushes it before storing the list, so a native
  /// failure leaves m_filters unchanged.
  /// </summary>
  public void set_filters(System.Collections.Generic.IList<NamedLogFilter> filters) {
    NamedLogFilterList_t listArg = new NamedLogFilterList_t();
    foreach( NamedLogFilter filter in filters)
    {
      listArg.Add(filter);
    }
    internal_set_filters(listArg);
    // Stores the caller's list object, so later changes the caller makes to that list show up in
    // get_filters.
    m_filters = filters;
  }
  /// <summary>
  /// Empties the current managed list in place, which also empties a list that was given to
  /// set_filters, and then clears native state.
  /// </summary>
  public void clear() {
    m_filters.Clear();
    internal_clear();
  }

  /// <summary>
  /// Serialization is done in native code from the native state, so it reflects only what has been
  /// pushed through the setters.
  /// </summary>
  public static string get_xml_from_filters(NamedLogFilters filters) {
    return i3trace_dotnet_reader_interop.internal_get_xml_from_filters(filters);
  }
  /// <summary>
  /// Replaces the contents of filters with what the XML describes; the target is cleared first,
  /// even if parsing later fails.
  /// </summary>
  public static void get_filters_from_xml(string xml, NamedLogFilters filters) {
    filters.clear();
    // Null or empty XML leaves the target empty and makes no native parse call.
    if (xml == null || xml == string.Empty)
    {
      return;
    }
    // Parses into a fresh collection so the target receives only fully post-processed filters.
    NamedLogFilters internal_filters = new NamedLogFilters();
    i3trace_dotnet_reader_interop.internal_get_filters_from_xml(xml,internal_filters);
    // Need to post-process the filter tree
    // We'll do it here with references since swig has a problem returning vectors of pointers it gripes about translating to the appropriate type
    NamedLogFilterList_t tmpList = new NamedLogFilterList_t();
    // Pulls the parsed named filters into a native-backed list so they can be visited from managed
    // code.
    internal_filters.internal_get_filters(tmpList);
    System.Collections.Generic.IList<NamedLogFilter> list = new System.Collections.Generic.List<NamedLogFilter>();
    // For example, if parsing yields three entries and one is null, two filters reach the target,
    // in their original order.
    foreach(NamedLogFilter filter in tmpList)
    {
      // Null entries are skipped and not added to the result list.
      if(filter != null)
      {
        ILogFilterListPtr_t filterlist = new ILogFilterListPtr_t();
        filter.internal_get_filter(filterlist);
        // A named filter without a sub-filter is still kept, with m_filter left null.
        if(filterlist.Count > 0 )
        {
          // Only the first entry is used, matching the zero-or-one filter list a NamedLogFilter
          // holds.
          ILogFilter f = filterlist[0];
          if(f != null)
          {
            // Replaces the base-typed wrapper with one of its concrete type, so callers can cast
            // to the operator classes.
            filter.m_filter = ILogFilter.translate_log_filter_objects_to_proper_object_types(f);
          }
        }
        list.Add(filter);
      }
    }
    // Pushes the rebuilt list to the target's native object and keeps it as the target's managed
    // list.
    filters.set_filters(list);
    // Copies properties by index; with a count of 2, indices 0 and 1 are read and set by name on
    // the target.
    int count = internal_filters.get_property_count();
    for(int i=0;i<count;i++)
    {
      string p_name = internal_filters.get_property_name_at(i);
      string p_value = internal_filters.get_property_value_at(i);
      filters.set_property(p_name,p_value);
    }
  }

  /// <summary>
  /// Wraps an existing native pointer; cMemoryOwn decides whether Dispose deletes it.
  /// </summary>
  internal NamedLogFilters(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NamedLogFilters obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NamedLogFilters() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native collection only if owned, then zeroes the handle and suppresses
  /// finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_NamedLogFilters(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates and owns a new native collection; get_filters_from_xml uses this for its temporary
  /// parse target.
  /// </summary>
  public NamedLogFilters() : this(i3trace_dotnet_reader_interopPINVOKE.new_NamedLogFilters(), true) {
  if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Fills a native list with the collection's native named filters; this is the only path from
  /// parsed XML back to managed objects.
  /// </summary>
  internal   void internal_get_filters(NamedLogFilterList_t filters) {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_internal_get_filters(swigCPtr, NamedLogFilterList_t.getCPtr(filters));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  internal   void internal_set_filters(NamedLogFilterList_t filters) {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_internal_set_filters(swigCPtr, NamedLogFilterList_t.getCPtr(filters));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  internal   void internal_clear() {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_internal_clear(swigCPtr);if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public string get_property(string name) {
    string ret = i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_get_property(swigCPtr, name);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_property(string name, string value) {
    i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_set_property(swigCPtr, name, value);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Count of native properties; valid indices for the two accessors below run from 0 to count
  /// minus one.
  /// </summary>
  public int get_property_count() {
    int ret = i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_get_property_count(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the property name at a zero-based index; it pairs with get_property_value_at at the
  /// same index.
  /// </summary>
  public string get_property_name_at(int index) {
    string ret = i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_get_property_name_at(swigCPtr, index);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string get_property_value_at(int index) {
    string ret = i3trace_dotnet_reader_interopPINVOKE.NamedLogFilters_get_property_value_at(swigCPtr, index);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

/// <summary>
/// Native filter that wraps one sub-filter with a leading and a trailing context count.
/// </summary>
public class LogFilterOnSurroundingContext : ILogFilter {
  /// <summary>
  /// Managed reference to the sub-filter, returned by sub_operation without a native call.
  /// </summary>
  internal ILogFilter m_subOp;
  private HandleRef swigCPtr;

  /// <summary>
  /// Sets the sub-filter first, then the two counts; for example, leading 2 and trailing 3 are
  /// stored as given on the native object.
  /// </summary>
  public LogFilterOnSurroundingContext(ILogFilter subOperation, uint leadingContext, uint trailingContext) : this() {
    m_subOp = subOperation;
    internal_set_sub_operation(subOperation);
    set_leading_context(leadingContext);
    set_trailing_context(trailingContext);
  }

  /// <summary>
  /// The setter updates the managed field and then the native object, so a native failure leaves
  /// the two out of step.
  /// </summary>
  public ILogFilter sub_operation { get {
    return m_subOp;
  }
  set {
    m_subOp = value;
    internal_set_sub_operation(value);
  } }


  /// <summary>
  /// Wraps a native pointer, giving the base wrapper the upcast pointer and the ownership flag.
  /// </summary>
  internal LogFilterOnSurroundingContext(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnSurroundingContextUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnSurroundingContext obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnSurroundingContext() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnSurroundingContext(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnSurroundingContext() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnSurroundingContext(), true) {
  if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Wraps the native sub-filter as a new base-typed ILogFilter marked as owning, without the
  /// concrete type that sub_operation keeps.
  /// </summary>
  internal   ILogFilter internal_get_sub_operation() {
    ILogFilter ret = new ILogFilter(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnSurroundingContext_internal_get_sub_operation(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  internal   void internal_set_sub_operation(ILogFilter op) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnSurroundingContext_internal_set_sub_operation(swigCPtr, ILogFilter.getCPtr(op));if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Leading and trailing counts are kept only on the native side and read back as unsigned values.
  /// </summary>
  public uint get_leading_context() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnSurroundingContext_get_leading_context(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stores the leading count passed as linesOfContext on the native object; being unsigned, it
  /// cannot be negative.
  /// </summary>
  public void set_leading_context(uint linesOfContext) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnSurroundingContext_set_leading_context(swigCPtr, linesOfContext);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint get_trailing_context() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnSurroundingContext_get_trailing_context(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stores the trailing count on the native object; any pending native exception is rethrown after
  /// the call.
  /// </summary>
  public void set_trailing_context(uint linesOfContext) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnSurroundingContext_set_trailing_context(swigCPtr, linesOfContext);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }
}
