/*
 * A grid cell value that pairs display text with an optional image. DataGridIconColumn draws the
 * image and then the text. ToString and IConvertible.ToString both return the text. Equality and
 * the hash use only DisplayString, so two values with the same text and different images are
 * equal. The other IConvertible members return fixed defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop.FilterGrid
{
	public class IconGridData : IConvertible
	{
		public string DisplayString;
		public Image  DisplayImage;

		public IconGridData(string stringDisplay, Image image)
		{
			DisplayString = stringDisplay;
			DisplayImage = image;
		}

		public override string ToString()
		{
			return DisplayString;
		}

		public override int GetHashCode()
		{
			return DisplayString.GetHashCode();

		}

		/// <summary>
		/// Returns false when either DisplayString is null, even when an object is compared with
		/// itself. Any exception thrown during the comparison also gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				if(null != obj)
				{
					IconGridData compareObj = obj as IconGridData;

					if(null != compareObj)
					{
						if((null != DisplayString) && (null != compareObj.DisplayString))
						{
							return DisplayString.Equals( compareObj.DisplayString );
						}
						else
						{
							return false;
						}	
					}
				}
			}
			catch
			{
			}

			return false;
		}
	
		#region IConvertible Members

		/// <summary>
		/// Each numeric, char, bool and DateTime conversion returns a zero or default value. ToType
		/// returns null and GetTypeCode reports Empty.
		/// </summary>
		public UInt64 ToUInt64(IFormatProvider provider)
		{
			return 0;
		}

		public sbyte ToSByte(IFormatProvider provider)
		{
			return 0;
		}

		public double ToDouble(IFormatProvider provider)
		{
			return 0F;
		}

		public DateTime ToDateTime(IFormatProvider provider)
		{
			return new DateTime();
		}

		public float ToSingle(IFormatProvider provider)
		{
			return 0F;
		}

		public Boolean ToBoolean(IFormatProvider provider)
		{
			return false;
		}

		public Int32 ToInt32(IFormatProvider provider)
		{
			return 0;
		}

		public UInt16 ToUInt16(IFormatProvider provider)
		{
			return 0;
		}

		public Int16 ToInt16(IFormatProvider provider)
		{
			return 0;
		}

		String IConvertible.ToString(IFormatProvider provider)
		{
			return DisplayString;
		}

		public Byte ToByte(IFormatProvider provider)
		{
			return 0;
		}

		public Char ToChar(IFormatProvider provider)
		{
			return '\0';
		}

		public Int64 ToInt64(IFormatProvider provider)
		{
			return 0;
		}

		public TypeCode GetTypeCode()
		{
			return TypeCode.Empty;
		}

		public Decimal ToDecimal(IFormatProvider provider)
		{
			return new Decimal();
		}

		public object ToType(Type conversionType, IFormatProvider provider)
		{
			return null;
		}

		public UInt32 ToUInt32(IFormatProvider provider)
		{
			return 0;
		}

		#endregion
	}
}
