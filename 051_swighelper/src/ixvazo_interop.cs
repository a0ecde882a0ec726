/// <summary>
/// Wraps native objects in managed classes. Each class holds a raw pointer in a HandleRef plus an
/// ownership flag, and forwards every call through ixvazo_interopPINVOKE. After each call it
/// rethrows any exception the native side left pending. The typed ContextAttribute classes are
/// built from a name, description and display format; their create methods pass a value to native
/// code and return a ContextAttributeTracer that owns the native result. CryptoKeyId and ErrorInfo
/// expose native data as methods and properties, and CryptoContextPtr_t only allocates and frees.
/// Native memory is freed by Dispose or the finalizer, only when the wrapper owns it, and at most
/// once per wrapper.
/// </summary>
public class ContextAttributeTracer : System.IDisposable {
  /// <summary>
  /// HandleRef pairs the native pointer with this wrapper, so the garbage collector keeps the
  /// wrapper alive until a P/Invoke call that receives it returns. A zero handle means the wrapper
  /// is disposed or was built around a null pointer.
  /// </summary>
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object. It is protected, so derived classes can read
  /// or change it.
  /// </summary>
  protected bool swigCMemOwn;
  /// <summary>
  /// Adopts an existing native pointer, and cMemoryOwn decides whether Dispose deletes it. Every
  /// create method in this file passes true, so each tracer they return owns its native object.
  /// </summary>
  internal ContextAttributeTracer(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives native calls the pointer of obj, or a zero handle when obj is null. A null wrapper
  /// therefore reaches native code as a null pointer instead of throwing NullReferenceException
  /// here.
  /// </summary>
  internal static System.Runtime.InteropServices.HandleRef getCPtr(ContextAttributeTracer obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization. It frees owned
  /// native memory that user code never released.
  /// </summary>
  ~ContextAttributeTracer() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock makes concurrent Dispose calls on one wrapper run one after another, so only the
    // first can reach the delete.
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        // Ownership is cleared before the delete, so a second Dispose skips the delete, even one
        // that follows a delete call that threw.
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ContextAttributeTracer(swigCPtr);
      }
      // The handle is reset whether or not this wrapper owned the object. Later method calls then
      // pass a null pointer rather than a freed or borrowed one.
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      // Once the pointer is cleared, nothing is left for the finalizer to do. The call is also
      // harmless when Dispose runs from inside the finalizer.
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Forwards to the native release on the current pointer. It leaves swigCPtr and swigCMemOwn
  /// unchanged, so a later Dispose still deletes the native object if this wrapper owns it.
  /// </summary>
  public void release() {
    ixvazo_interopPINVOKE.ContextAttributeTracer_release(swigCPtr);
    // Native code reports errors by setting a pending exception instead of through a return value.
    // Checking right after the call turns that into a managed throw before the caller goes on.
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
/// <summary>
/// Typed attribute whose create takes a 32-bit signed value. The Int64, Pointer, String, UInt32 and
/// UInt64 classes below follow the same pattern with their own native functions and value types.
/// </summary>
public class ContextAttribute_Int32 : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal ContextAttribute_Int32(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ContextAttribute_Int32 obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~ContextAttribute_Int32() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ContextAttribute_Int32(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Allocates the native attribute first, then adopts it with ownership. If the pending check
  /// throws, the wrapper already exists, and its finalizer frees the native object when the pointer
  /// is nonzero.
  /// </summary>
  public ContextAttribute_Int32(string name, string description, string displayFormat) : this(ixvazo_interopPINVOKE.new_ContextAttribute_Int32(name, description, displayFormat), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call returns a new owning tracer, which must be disposed on its own. Disposing this
  /// attribute does nothing to managed tracers it has already returned.
  /// </summary>
  public ContextAttributeTracer create(int value) {
    // The tracer is constructed before the pending check. If the check throws, the tracer is left
    // unreferenced, and its finalizer deletes whatever nonzero pointer it received.
    ContextAttributeTracer ret = new ContextAttributeTracer(ixvazo_interopPINVOKE.ContextAttribute_Int32_create(swigCPtr, value), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
/// <summary>
/// Same lifetime handling as ContextAttribute_Int32, but values are 64-bit signed and go to
/// ContextAttribute_Int64_create.
/// </summary>
public class ContextAttribute_Int64 : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal ContextAttribute_Int64(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ContextAttribute_Int64 obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~ContextAttribute_Int64() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ContextAttribute_Int64(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  public ContextAttribute_Int64(string name, string description, string displayFormat) : this(ixvazo_interopPINVOKE.new_ContextAttribute_Int64(name, description, displayFormat), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A long passes to native code unchanged. For example, -1 stays -1 rather than being
  /// reinterpreted as unsigned.
  /// </summary>
  public ContextAttributeTracer create(long value) {
    ContextAttributeTracer ret = new ContextAttributeTracer(ixvazo_interopPINVOKE.ContextAttribute_Int64_create(swigCPtr, value), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
/// <summary>
/// Takes its value as a ulong, so an address reaches native code as a 64-bit unsigned number. An
/// IntPtr has no implicit conversion to ulong and needs an explicit cast by the caller.
/// </summary>
public class ContextAttribute_Pointer : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal ContextAttribute_Pointer(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ContextAttribute_Pointer obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~ContextAttribute_Pointer() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ContextAttribute_Pointer(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  public ContextAttribute_Pointer(string name, string description, string displayFormat) : this(ixvazo_interopPINVOKE.new_ContextAttribute_Pointer(name, description, displayFormat), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Has the same ulong signature as ContextAttribute_UInt64.create, but calls a different native
  /// function, ContextAttribute_Pointer_create.
  /// </summary>
  public ContextAttributeTracer create(ulong value) {
    ContextAttributeTracer ret = new ContextAttributeTracer(ixvazo_interopPINVOKE.ContextAttribute_Pointer_create(swigCPtr, value), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
/// <summary>
/// The only attribute class with two create overloads: one for strings and one that turns any
/// object into text first.
/// </summary>
public class ContextAttribute_String : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal ContextAttribute_String(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ContextAttribute_String obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~ContextAttribute_String() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ContextAttribute_String(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  public ContextAttribute_String(string name, string description, string displayFormat) : this(ixvazo_interopPINVOKE.new_ContextAttribute_String(name, description, displayFormat), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// An argument whose static type is string binds to this overload rather than create(object).
  /// </summary>
  public ContextAttributeTracer create(string value) {
    ContextAttributeTracer ret = new ContextAttributeTracer(ixvazo_interopPINVOKE.ContextAttribute_String_create(swigCPtr, value), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Lets any value be recorded as text. Null becomes the literal "[null]" and anything else
  /// becomes its ToString result. For example, create(42) finds no int overload here, boxes the
  /// int, takes this path and records "42".
  /// </summary>
  public ContextAttributeTracer create(object value) {
                if(value == null) {
                    // The string literal binds to create(string), not back to this overload, so
                    // the call does not recurse.
                    return this.create("[null]");
                }
                return this.create(value.ToString());
            }
}
/// <summary>
/// Unsigned 32-bit variant: the full 0 to 4294967295 range reaches native code without sign
/// conversion.
/// </summary>
public class ContextAttribute_UInt32 : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal ContextAttribute_UInt32(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ContextAttribute_UInt32 obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~ContextAttribute_UInt32() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ContextAttribute_UInt32(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  public ContextAttribute_UInt32(string name, string description, string displayFormat) : this(ixvazo_interopPINVOKE.new_ContextAttribute_UInt32(name, description, displayFormat), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A uint cannot be negative, so a negative int argument has to be cast explicitly before it
  /// compiles.
  /// </summary>
  public ContextAttributeTracer create(uint value) {
    ContextAttributeTracer ret = new ContextAttributeTracer(ixvazo_interopPINVOKE.ContextAttribute_UInt32_create(swigCPtr, value), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
/// <summary>
/// Unsigned 64-bit variant. It shares the ulong parameter type with ContextAttribute_Pointer but
/// calls ContextAttribute_UInt64_create.
/// </summary>
public class ContextAttribute_UInt64 : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal ContextAttribute_UInt64(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ContextAttribute_UInt64 obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~ContextAttribute_UInt64() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ContextAttribute_UInt64(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  public ContextAttribute_UInt64(string name, string description, string displayFormat) : this(ixvazo_interopPINVOKE.new_ContextAttribute_UInt64(name, description, displayFormat), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public ContextAttributeTracer create(ulong value) {
    ContextAttributeTracer ret = new ContextAttributeTracer(ixvazo_interopPINVOKE.ContextAttribute_UInt64_create(swigCPtr, value), true);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
/// <summary>
/// Has no members beyond lifetime handling. The public constructor allocates a native object and
/// Dispose frees it, and code in this assembly passes it on through getCPtr.
/// </summary>
public class CryptoContextPtr_t : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal CryptoContextPtr_t(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(CryptoContextPtr_t obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~CryptoContextPtr_t() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_CryptoContextPtr_t(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Ownership is true, so this wrapper deletes the native object it allocates, even when the
  /// pending check throws.
  /// </summary>
  public CryptoContextPtr_t() : this(ixvazo_interopPINVOKE.new_CryptoContextPtr_t(), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
/// <summary>
/// Holds a category and an instance string in a native object. The accessors read them back from
/// native memory on every call instead of caching them in managed fields.
/// </summary>
public class CryptoKeyId : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal CryptoKeyId(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(CryptoKeyId obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~CryptoKeyId() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_CryptoKeyId(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Both strings are handed to native code at construction, and this class offers no way to change
  /// them afterwards.
  /// </summary>
  public CryptoKeyId(string category, string instance) : this(ixvazo_interopPINVOKE.new_CryptoKeyId(category, instance), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call makes a native round trip and returns a new managed string. After Dispose, the call
  /// receives a null pointer.
  /// </summary>
  public string category() {
    string ret = ixvazo_interopPINVOKE.CryptoKeyId_category(swigCPtr);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Works like category: one native call per read, followed by the pending-exception check.
  /// </summary>
  public string instance() {
    string ret = ixvazo_interopPINVOKE.CryptoKeyId_instance(swigCPtr);
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
/// <summary>
/// Each property get or set is a native round trip on the pointer. No value is kept in managed
/// memory, so reads also reflect writes made by native code.
/// </summary>
public class ErrorInfo : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal ErrorInfo(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static System.Runtime.InteropServices.HandleRef getCPtr(ErrorInfo obj) {
    if(obj != null) return obj.swigCPtr;
    return new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
  }

  ~ErrorInfo() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != System.IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ixvazo_interopPINVOKE.delete_ErrorInfo(swigCPtr);
      }
      swigCPtr = new System.Runtime.InteropServices.HandleRef(null, System.IntPtr.Zero);
      System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The setter passes the string straight to ErrorInfo_message_set, and the getter returns a fresh
  /// string from native memory each time.
  /// </summary>
  public string message {
    set {
      ixvazo_interopPINVOKE.ErrorInfo_message_set(swigCPtr, value);
      if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = ixvazo_interopPINVOKE.ErrorInfo_message_get(swigCPtr);
      if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// An integer code stored in the native object. The getter returns it unchanged, and the check
  /// after each access rethrows native failures.
  /// </summary>
  public int nativeCode {
    set {
      ixvazo_interopPINVOKE.ErrorInfo_nativeCode_set(swigCPtr, value);
      if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      int ret = ixvazo_interopPINVOKE.ErrorInfo_nativeCode_get(swigCPtr);
      if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Set and read like message, each access being its own native call on the current pointer.
  /// </summary>
  public string location {
    set {
      ixvazo_interopPINVOKE.ErrorInfo_location_set(swigCPtr, value);
      if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = ixvazo_interopPINVOKE.ErrorInfo_location_get(swigCPtr);
      if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Allocates an empty native ErrorInfo owned by this wrapper. Its fields hold whatever the native
  /// constructor sets until they are assigned here or by native code.
  /// </summary>
  public ErrorInfo() : this(ixvazo_interopPINVOKE.new_ErrorInfo(), true) {
    if (ixvazo_interopPINVOKE.SWIGPendingException.Pending) throw ixvazo_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
