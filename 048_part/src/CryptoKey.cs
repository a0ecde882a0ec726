using System;

/// <summary>
/// A decryption key, made from the passphrase that the tracing program was given.
/// </summary>
public class CryptoKey : NativeRecord {
  internal CryptoKey(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}
  public CryptoKey(string passphrase) : base(i3trace_dotnet_reader_interopPINVOKE.new_CryptoKey(passphrase), true) {}
}
