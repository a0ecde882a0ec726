using System;
using PELMEDEX.ThinClient;

namespace PELMEDEX.ThinClient.Config.DataBuffer
{
	/// <summary>
	/// This class knows how to parse a string based on a delimitor and each individual string can be set
	/// or gotten at various time.  Careful, you must call SaveCurrentToOriginal if you want the original values updated as well.
	/// This can be used for strings that are lists.  Etc:"coffee, soda, milk, water"
	/// </summary>
	public class StringSettingData : SettingData
	{
		/// <summary>
		/// The whole separator is used both when splitting and when joining parts back, so a
		/// multi-character separator round-trips.
		/// </summary>
		private string m_strSeparator = "";
		private string[] m_strValueParts = new string[0];
		private string[] m_strOrigValueParts = new string[0];

		public StringSettingData()
		{
			SetType(System.Type.GetType("System.String"));
		}

		public string StringSeparator
		{
			get { return m_strSeparator; }
			// Null becomes the empty string, and the parts are re-split at once so they match the
			// new separator.
			set 
			{
				if (value == null)
					m_strSeparator = "";
				else
					m_strSeparator = value;

				//Update parts
				UpdateStringParts();
			}
		}

		//a way to save the current value as the original value
		public override bool SaveCurrentToOriginal()
		{
			// The original parts are rebuilt from the stored original value only after the base
			// copy succeeds, so they follow it.
			bool bSuccessful = base.SaveCurrentToOriginal();
			UpdateStringParts();
			return bSuccessful;
		}

		//a way to revert the current value to the original value; the parts follow it
		public override bool RevertToOriginal()
		{
			bool bReverted = base.RevertToOriginal();
			UpdateStringParts();
			return bReverted;
		}

		//Set Default String Value
		public bool SetDefaultStringValue(string DefaultValue)
		{
			return SetDefaultValue(DefaultValue);
		}

		//Get Default String Value
		public bool GetDefaultStringValue(ref string DefaultValue)
		{
			object objDefaultValue = new object();
			if (GetDefaultValue(ref objDefaultValue))
			{
				DefaultValue = (string)objDefaultValue;
				return true;
			}
			return (false);
		}
	
		//Clear the current value
		public bool ClearCurrentValue()
		{
			// The parts are emptied here explicitly, though SetCurrentStringValue has already
			// re-split the empty value into one empty part.
			bool bReturn = SetCurrentStringValue("");
			if (bReturn)
				m_strValueParts = new string[0];
			return bReturn;
		}

		//Get Original String Value
		public bool GetOriginalStringValue(ref string OriginalValue)
		{
			object objOriginalValue = new object();
			if (GetOriginalValue(ref objOriginalValue))
			{
				OriginalValue = (string)objOriginalValue;
				return true;
			}
			return (false);
		}
		
		//Set Current String Value
		public bool SetCurrentStringValue(string NewValue)
		{
			bool bReturn = SetCurrentValue(NewValue);
			if (bReturn)
			{
				UpdateStringParts();
			}
			return bReturn;
		}

		/// <summary>
		/// If no current value is set the count is -1 and nothing is appended.
		/// </summary>
		public bool AppendStringPart(string NewString)
		{
			if (CurrentValuePartsCount < 0)
				return false;
			// With the value "a,b" and separator "," the parts are {a, b}; appending "c" gives {a,
			// b, c} and the value "a,b,c".
			string[] strArray = new string[CurrentValuePartsCount + 1];
			
			m_strValueParts.CopyTo(strArray, 0);  //copy the current string array over.

			strArray[CurrentValuePartsCount] = NewString; //add the new string at the end

			m_strValueParts = strArray;
			UpdateStringValueFromParts();  //this should put the string value together, and save it
			
			return true;
		}

		/// <summary>
		/// The index must lie in 0 to count-1; the parts after it shift down one place and the
		/// value is rejoined.
		/// </summary>
		public bool DeletePartAtIndex(int IndexToDelete)
		{
			int iCount = CurrentValuePartsCount;
			if ((IndexToDelete < iCount) && (IndexToDelete >= 0))
			{
				string[] strNew = new string[iCount - 1];

				for (int icount = 0; icount < iCount; icount++)
				{
					if (icount < IndexToDelete)
					{
						strNew[icount] = m_strValueParts[icount];
					}
					else if (icount > IndexToDelete)
					{
						strNew[icount - 1] = m_strValueParts[icount];
					}
				}

				m_strValueParts = strNew; //set the new string parts

				UpdateStringValueFromParts(); //this will set the correct updated string
					
				return true;
			}

			return false;
		}

		/// <summary>
		/// The two indexes may be equal, which leaves the parts unchanged but still rewrites the
		/// value.
		/// </summary>
		public bool SwapCurrentStringValueParts(int Index1, int Index2)
		{
			int iCount = CurrentValuePartsCount;
			if ((Index1 < iCount) && (Index1 >= 0) && (Index2 < iCount) && (Index2 >= 0))
			{
				//valid indexes
				string str1 = m_strValueParts[Index2];

				m_strValueParts[Index2] = m_strValueParts[Index1];
				m_strValueParts[Index1] = str1;

				UpdateStringValueFromParts(); //this will set the correct updated string

				return true;
			}
			return false;
		}

		//Get Current String Value
		public bool GetCurrentStringValue(ref string CurrentValue)
		{
			object objCurrentValue = new object();
			if (GetCurrentValue(ref objCurrentValue))
			{
				CurrentValue = (string)objCurrentValue;
				return true;
			}
			return (false);
		}

		//get original value string parts
		public int OriginalValuePartsCount
		{
			get 
			{
				// The original count is gated on the current value being set, not the original
				// value; -1 means no current value.
				if (IsCurrentValueSet())
					return m_strOrigValueParts.GetLength(0);
				return -1;
			}
		}

		//get current value string parts
		public int CurrentValuePartsCount
		{
			get
			{
				// -1 rather than 0 distinguishes an unset value from an empty list.
				if (IsCurrentValueSet())
					return m_strValueParts.GetLength(0);
				return -1;
			}
		}
		//update current values
		private void UpdateStringParts()
		{
			// With an empty separator the whole value becomes a single part, so an empty value
			// gives one empty part, not zero.
			if (IsCurrentValueSet())
			{
                string tempString = "";
				//current string
				if (GetCurrentStringValue(ref tempString))
				{
					if (m_strSeparator != "")
						m_strValueParts = tempString.Split( new string[] { m_strSeparator }, StringSplitOptions.None );
					else
					{
						m_strValueParts = new string[1];
						m_strValueParts[0] = tempString;
					}
				}
				else
					m_strValueParts = new string[0];

				//original value
				if (GetOriginalStringValue(ref tempString))
				{
					// The same split rule is applied to the original value so both part arrays
					// stay comparable index by index.
					if (m_strSeparator != "")
						m_strOrigValueParts = tempString.Split( new string[] { m_strSeparator }, StringSplitOptions.None );
					else
					{
						m_strOrigValueParts = new string[1];
						m_strOrigValueParts[0] = tempString;
					}
				}
				else
					m_strOrigValueParts = new string[0];
			}
			else
			{
				m_strValueParts = new string[0];
				m_strOrigValueParts = new string[0];
			}
		}

		/// <summary>
		/// Joining puts the separator only between parts, so {a, b} with "," gives "a,b" and {}
		/// gives "".
		/// </summary>
		private void UpdateStringValueFromParts()
		{
			if (IsCurrentValueSet())
			{
				string tempString = "";

				//current string
				for (int icurrent = 0; icurrent < m_strValueParts.GetLength(0); icurrent++)
				{
					if (icurrent > 0)
						tempString += m_strSeparator; //put the seperator in between

					tempString += m_strValueParts[icurrent];
				}

				// This writes the current value directly and does not re-split, so the parts stay
				// as edited.
				SetCurrentValue(tempString);
			}
		}

		public bool UpdateStringAtIndex(int Index, string NewValue)
		{
			// A negative index replaces the whole value instead of one part, and the parts are
			// re-split afterwards.
			if ((Index >= 0) && (Index < m_strValueParts.GetLength(0)))
			{
				//this index exists
				m_strValueParts[Index] = NewValue;

				//this will set the entire current value with all of the changes
				UpdateStringValueFromParts();

				return true;
			}
			else if (Index < 0)
			{
				//save the entire string instead of by sections
				return SetCurrentStringValue(NewValue);
			}
			return false;
		}

		public bool CurrentValueStringAtIndex(int Index, ref string PartStr)
		{
			if (Index == -1)
				return GetCurrentStringValue(ref PartStr);
			return StringAtIndex(Index, m_strValueParts, ref PartStr);
		}

		public bool OrigValueStringAtIndex(int Index, ref string PartStr)
		{
			return StringAtIndex(Index, m_strOrigValueParts, ref PartStr);
		}

		private bool StringAtIndex(int Index, string[] Strings, ref string PartStr)
		{
			// Index -1 returns the whole original value; the current-value caller handles -1
			// itself.
			if ((Index >= 0) && (Index < Strings.GetLength(0)))
			{
				//this index exists
				PartStr = Strings[Index];
				return true;
			}
			else if (Index == -1)
			{
				//return the entire string instead of by sections
				return GetOriginalStringValue(ref PartStr);
			}
			return false;
		}

		public bool IsCurrentValueStringAtIndexEqual(int Index, string PartStr)
		{
			return IsStringAtIndexEqual(Index, m_strValueParts, PartStr);
		}

		public bool IsOrigValueStringAtIndexEqual(int Index, string PartStr)
		{
			string strOrig = "";
			if (Index == -1)
				return GetOriginalStringValue(ref strOrig) && (PartStr == strOrig);
			return IsStringAtIndexEqual(Index, m_strOrigValueParts, PartStr);
		}

		private bool IsStringAtIndexEqual(int Index, string[] Strings, string PartStr)
		{
			// Index -1 compares against the whole current value; the original-value caller handles
			// -1 itself.
			if ((Index >= 0) && (Index < Strings.GetLength(0)))
			{
				return (PartStr == Strings[Index]);
			}
			else if (Index == -1)
			{
				//return the entire string instead of by sections
				string strTemp = "";
				if (GetCurrentStringValue(ref strTemp))
					return (PartStr == strTemp);
			}
			return false;
		}

		/// <summary>
		/// The live array is returned, so writing into it changes the parts without updating the
		/// stored value.
		/// </summary>
		public string[] CurrentValueStringParts
		{
			get { return m_strValueParts; }
		}

		public string[] OrigValueStringParts
		{
			get { return m_strOrigValueParts; }
		}
	}
}
