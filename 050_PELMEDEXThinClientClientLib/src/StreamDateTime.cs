using System;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient.ClientLib
{
	internal class StreamDateTime
	{
		/// <summary>
		/// The 64-bit file time arrives as two 32-bit words, high word first.
		/// </summary>
		internal static DateTime Read(NotifierReader p_Reader)
		{
			uint high = p_Reader.ReadUInt32();
			uint low = p_Reader.ReadUInt32();
			// Adding the unsigned low word does not sign-extend it. Example: high 1, low 2 gives
			// 0x100000002.
			long time = low + (((long)high) << 32);
			DateTime valueReturned = new DateTime();
			// All bits set (-1) marks an empty time and yields default(DateTime).
			if (-1 != time)
			{
				valueReturned = DateTime.FromFileTime(time);
			}
			return valueReturned;	
		}

		internal static void Write(NotifierWriter p_Writer, DateTime p_DateTime)
		{
			// If p_DateTime contains the default value of DateTime, then 
			// we send the empty file time across the wire instead. 
			if (p_DateTime.Ticks == 0)
			{
				p_DateTime = StreamDateTime.EmptyDateTime();
			}
			long time = p_DateTime.ToFileTime();
			// Splits as in Read: 0x100000002 gives high 1 and low 2, written high first.
			uint low = (uint) (0xFFFFFFFF & time);
			uint high = (uint) ((0xFFFFFFFF00000000 & (ulong)time)>> 32);
			p_Writer.Write(high);
			p_Writer.Write(low);	
		}


		internal static DateTime EmptyDateTime()
		{
			return DateTime.FromFileTime(0);
		}
	}
}
