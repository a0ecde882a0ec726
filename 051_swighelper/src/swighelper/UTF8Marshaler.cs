/*
 * Custom interop marshaler that turns managed strings into zero-terminated UTF-8 buffers on the
 * unmanaged heap and reads such buffers back into strings. The runtime gets one shared instance
 * through GetInstance and frees each buffer with CleanUpNativeData.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace swighelper {

	public class UTF8Marshaler : ICustomMarshaler {

		static UTF8Marshaler instance = new UTF8Marshaler();
		UTF8Encoding encoding;

		public UTF8Marshaler() {
			encoding = new UTF8Encoding(false, false);
		}

		public static ICustomMarshaler GetInstance(string cookie) {
			return instance;
		}
		
		public void CleanUpManagedData(object ManagedObj) {
			// Nothing to do since all data can be garbage collected.
		}

		public void CleanUpNativeData(IntPtr pNativeData) {
			Marshal.FreeHGlobal(pNativeData);
		}

		public int GetNativeDataSize() {
			// not a value type -> not needed
			throw new System.NotImplementedException("GetNativeDataSize() is not implemented");
		}
		
		public IntPtr MarshalManagedToNative(object ManagedObj) {
			IntPtr pNativeData;

			// Null and empty strings both become a one-byte buffer holding only the terminator.
			// Otherwise "é", for example, encodes to two bytes and gets a three-byte buffer.
			if (ManagedObj != null && ManagedObj as string != string.Empty) {
				byte[] arr = encoding.GetBytes(ManagedObj as string);
				pNativeData = Marshal.AllocHGlobal(arr.Length + 1);
				Marshal.Copy(arr, 0, pNativeData, arr.Length);
				Marshal.WriteByte(pNativeData, arr.Length, 0x00);
			}
			else {
				pNativeData = Marshal.AllocHGlobal(1);
				Marshal.WriteByte(pNativeData, 0, 0x00);
			}
			return pNativeData;
		}

		public object MarshalNativeToManaged(IntPtr pNativeData) {
			int len = -1;
			byte curByte = 0x00;
			// Counts bytes up to the first zero, so len is the byte length without the terminator.
			do {
				len++;
				curByte = Marshal.ReadByte(pNativeData, len);
			} while (curByte != 0x00);

			if (len == 0)
				return string.Empty;

			byte[] arr = new byte[len];
			Marshal.Copy(pNativeData, arr, 0, len);
			return encoding.GetString(arr);
		}
	}
}
