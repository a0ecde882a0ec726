/*
 * Typed list of CryptoKeyId items that goes through the dedicated key-id entry points instead of
 * the generic record helpers; Count still uses the record kind.
 */
using System;

public class CryptoKeyIdVect_t : NativeVector<CryptoKeyId> {
  internal CryptoKeyIdVect_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public CryptoKeyIdVect_t() : base('r') {}
  protected override CryptoKeyId get(int i) { return new CryptoKeyId(i3trace_dotnet_reader_interopPINVOKE.Vec_get_keyid(swigCPtr, i), true); }
  protected override void add(CryptoKeyId x) { i3trace_dotnet_reader_interopPINVOKE.Vec_add_keyid(swigCPtr, CryptoKeyId.getCPtr(x)); }
}
