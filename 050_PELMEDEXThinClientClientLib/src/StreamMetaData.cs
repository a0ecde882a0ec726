/*
 * Walks a metadata string of one-letter type codes that lists, in order, the values in a
 * NotifierReader stream. VerifyMetaData checks the leading code and consumes it. ReadRemainingData
 * reads and discards one value for each code left, which keeps the reader aligned past fields the
 * caller does not use.
 */
using System;
using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient.ClientLib
{

	internal class StreamMetaData
	{
		public const String STRING="S";
		public const String DATETIME="T";
		public const String BOOL="B";
		public const String UINT32="D";
		public const String STRING_ARRAY="Z";
		public const String UINT32_ARRAY="X";

		/// <summary>
		/// Empty metadata or a different first code throws MetaDataException and leaves metadata
		/// unchanged; for example, "SDT" checked against STRING becomes "DT".
		/// </summary>
		public static void VerifyMetaData(ref String metadata, String expected)
		{
			if (metadata.Length > 0 && metadata.StartsWith(expected))
			{
				metadata = metadata.Substring(1);
			}
			else
			{
				String message = String.Format("Invalid metadata:{0} expected:{1}", metadata, expected);
				throw new MetaDataException (message);
			}
		}

		public static void ReadRemainingData(NotifierReader reader, String metadata)
		{
			while(( metadata != null) && (metadata.Length > 0))
			{
				// Codes are taken front to back, and a one-character remainder sets metadata to
				// null, which ends the loop after this value; for example, "DT" reads a UInt32 and
				// then a DATETIME (two UInt32 values).
				String curFormat = metadata.Substring(0,1);
				if(metadata.Length > 1)
				{
					metadata = metadata.Substring(1);
				}
				else
				{
					metadata = null;
				}
				switch(curFormat)
				{
					case STRING:
					    reader.ReadString();
					    break;
					case DATETIME:
					    StreamDateTime.Read(reader);
					    break;
					case BOOL:
					    reader.ReadBoolean();
					    break;
					case UINT32:
					    reader.ReadUInt32();
					    break;
					case STRING_ARRAY:
					    reader.ReadStrings();
					    break;
					case UINT32_ARRAY:
					    reader.ReadUInt32s();
					    break;
					// An unknown code throws after the values for earlier codes have already been
					// read from the reader.
					default:
					    throw new MetaDataException("Unrecgonized metadata:"+curFormat);
					}
			}
		}
	}

	/// <summary>
	/// Invalid MetaData
	/// </summary>
	public class MetaDataException : Exception
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message">New exception message.</param>
		public MetaDataException(String message) : base(message)
		{
		}
	}
}
