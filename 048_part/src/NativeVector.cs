using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Base of the native std::vector wrappers (*Vector_t, *Vect_t, *List*_t). The native vector holds
/// text, integer, record or object items; kind says which ones this wrapper uses. Record items are
/// copied in and out; object items (filters, readers) are shared.
/// </summary>
public abstract class NativeVector<T> : IDisposable, IEnumerable<T> {
  /// <summary>
  /// Internal rather than private, so subclasses such as CryptoKeyIdVect_t can pass it to their own
  /// entry points.
  /// </summary>
  internal HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Passed only to Vec_count; the get and add helpers a subclass calls must match it.
  /// </summary>
  private readonly char kind;

  internal NativeVector(IntPtr cPtr, bool cMemoryOwn, char kind) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    this.kind = kind;
  }

  /// <summary>
  /// Creates a fresh native vector that this wrapper owns.
  /// </summary>
  protected NativeVector(char kind) : this(i3trace_dotnet_reader_interopPINVOKE.new_Vec(), true, kind) {}

  internal static HandleRef getCPtr(NativeVector<T> obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NativeVector() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native vector only when it is owned. After the first call the handle is zero, so
  /// repeated calls and the finalizer do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_Vec(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public int Count {
    get { return i3trace_dotnet_reader_interopPINVOKE.Vec_count(swigCPtr, kind); }
  }

  public T this[int index] {
    get {
      // Count is a native call made on each access. With 3 items, index 3 or -1 throws before get
      // is reached.
      if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException("index");
      return get(index);
    }
  }

  public void Add(T x) { add(x); }

  public void Clear() { i3trace_dotnet_reader_interopPINVOKE.Vec_clear(swigCPtr); }

  public bool Contains(T x) {
    // Compares items with object.Equals as they are freshly built, so for wrapper item types the
    // result depends on how that type defines Equals.
    foreach (T y in this) if (Equals(x, y)) return true;
    return false;
  }

  public IEnumerator<T> GetEnumerator() {
    // Count is read again on every step, so items added or cleared during enumeration change how
    // far it goes.
    for (int i = 0; i < Count; i++) yield return get(i);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

  protected abstract T get(int i);
  protected abstract void add(T x);

  protected string get_s(int i) { return i3trace_dotnet_reader_interopPINVOKE.Vec_get_s(swigCPtr, i); }
  protected ulong get_u(int i) { return i3trace_dotnet_reader_interopPINVOKE.Vec_get_u(swigCPtr, i); }
  protected IntPtr get_r(int i) { return i3trace_dotnet_reader_interopPINVOKE.Vec_get_r(swigCPtr, i); }
  protected IntPtr get_p(int i) { return i3trace_dotnet_reader_interopPINVOKE.Vec_get_p(swigCPtr, i); }
  protected void add_s(string x) { i3trace_dotnet_reader_interopPINVOKE.Vec_add_s(swigCPtr, x); }
  protected void add_u(ulong x) { i3trace_dotnet_reader_interopPINVOKE.Vec_add_u(swigCPtr, x); }
  protected void add_r(NativeRecord x) { i3trace_dotnet_reader_interopPINVOKE.Vec_add_r(swigCPtr, NativeRecord.getCPtr(x)); }
  protected void add_p(HandleRef x) { i3trace_dotnet_reader_interopPINVOKE.Vec_add_p(swigCPtr, x); }
}
