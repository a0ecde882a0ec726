using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary> Quick key manager singleton object to track key mappings. </summary>
	public class QuickKeyManager
	{
		#region Private Members
		/// <summary>
		/// Keyed by Keys values; each value is the PageDescription bound to that key.
		/// </summary>
		private static HybridDictionary		m_map;		// key -> page description
		#endregion // Private Members

		#region Construction
		/// <summary> Initializes static members of the <see cref="QuickKeyManager"/> class. </summary>
		static QuickKeyManager()
		{
			m_map = new HybridDictionary();
		}

		/// <summary> Prevents a default instance of the <see cref="QuickKeyManager"/> class from being created. </summary>
		private QuickKeyManager()
		{
		}
		#endregion // Construction

		#region Singleton Accessors

		/// <summary> Accessor for all mappings. </summary>
		public static IDictionary	Map
		{
			// Returns the live dictionary without the lock, so callers reading it race with the
			// locked methods.
			get
			{
				return m_map;
			}
		}

		/// <summary> Gets the list count of mapped quick keys and page descriptions. </summary>
		public static int			Count
		{
			get
			{
				int retVal;

				// Locks on the type object, which other code can also lock; every accessor except
				// Map uses this lock.
				lock (typeof(QuickKeyManager))
				{
					retVal = m_map.Count;
				}
				
				return retVal;
			}
		} // end Count

		#region Add member functions
		/// <summary> Adds the given key and page description. If the key parameter has already been mapped to something else this updates the mappings to reflect the new pageDesc. </summary>
		/// <param name="key">     The key. </param>
		/// <param name="pageDesc">  The page description. </param>
		/// <returns> The old PageDescription that was mapped to this key, null if key was not previously mapped. If the same key, pageDesc pair is passed, both the key and page desc are returned (since the desc was mapped to the key before). </returns>
		public static PageDescription			Add(Keys key, PageDescription pageDesc)
		{
			PageDescription		pdRetVal;

			// lock singleton
			lock (typeof(QuickKeyManager))
			{
				pdRetVal = null;
				// if explicit key is already mapped to another pageDesc
				//	keep track for return value, update mappings to new pageDesc
				if (m_map.Contains(key))
				{
					pdRetVal = m_map[key] as PageDescription;
					// Overwriting a key leaves any other key that maps to the same page, so one
					// page can end up with two keys.
					m_map[key] = pageDesc;
				}
				else
				{
					// all other cases
					// add explicit key to pageDesc mapping
					// remove any other keys mapped to this pageDesc (if not updating)
					// 	This insures a page description isn't mapped to multiple keys (user only wants 1 hotkey per tab, right?)
					Remove(pageDesc);
					m_map.Add(key, pageDesc);
				}
			}

			return pdRetVal;
		} // end Add()

		/// <summary> Removes any keys mapped to the given page description, then maps the given key to it. </summary>
		/// <returns> A key that was previously mapped to this pageDesc, Keys.None if there was none. </returns>
		public static Keys	Add(PageDescription pageDesc, Keys key)
		{
			Keys		keyRetVal;

			lock (typeof(QuickKeyManager))
			{
				keyRetVal = Keys.None;
				ArrayList alKeys = new ArrayList(m_map.Count);
				// remove all keys associated with this pageDesc (desktop was designed that only one tab can have one hotkey mapping).
				foreach (Keys keyTmp in m_map.Keys)
				{
					PageDescription pageDescTmp = m_map[keyTmp] as PageDescription;
					if (pageDescTmp != null && pageDescTmp.Equals(pageDesc))
					{
						// When several keys match, the last one enumerated is returned;
						// HybridDictionary order is not defined.
						keyRetVal = keyTmp;
						alKeys.Add(keyTmp);
					}
				}
				for (int i = 0; i < alKeys.Count; i++)
				{
					m_map.Remove(alKeys[i]);
				}
				// Rebinds key if it is still bound to another page.
				m_map[key] = pageDesc;
			}

			return keyRetVal;
		} // end Add()
		#endregion // Add member functions

		#region Remove member functions
		/// <summary> Removes the mapping for the specified explicit key. NOTE: The tab for this mapping does NOT get removed from the tab control! They must be removed manually first for it to happen while running. </summary>
		/// <param name="key"> The key. </param>
		public static void Remove(Keys key)
		{
			lock (typeof(QuickKeyManager))
			{
				if (m_map.Contains(key))
				{
					m_map.Remove(key);
				}
			}
		} // end Remove()

		/// <summary> Removes the quick key mapping for the given page description. </summary>
		/// <param name="pageDesc"> The page desc. </param>
		public static void Remove(PageDescription pageDesc)
		{
			ArrayList		alKeys;
			lock (typeof(QuickKeyManager))
			{
				// make copy so we can avoid doing this while enumerating and modifying at the same time
				alKeys = new ArrayList(m_map.Count);
				foreach (Keys keyTmp in m_map.Keys)
				{
					PageDescription pageDescTmp = m_map[keyTmp] as PageDescription;
					if (pageDescTmp != null && pageDescTmp.Equals(pageDesc))
					{
						alKeys.Add(keyTmp);
                    }
				}

				for (int i = 0; i < alKeys.Count; i++)
				{
					m_map.Remove(alKeys[i]);		// hot key 
				}
			}
		} // end Remove()
		#endregion // Remove member functions
		
		#region Get member functions
		/// <summary> Attempts to find a page description based on the quick key. </summary>
		/// <param name="key"> The key. </param>
		/// <returns> The associated page description, null if not found. </returns>
		public static PageDescription Get(Keys key)
		{
			PageDescription pdRetVal = null;

			lock (typeof(QuickKeyManager))
			{
				// The indexer returns null for an unmapped key, so this never throws for a missing
				// key.
				pdRetVal = m_map[key] as PageDescription;
			}

			return pdRetVal;
		} // end Get()

		/// <summary> Retrieves the quick key associated with the given page description. </summary>
		/// <param name="PageDesc"> The page desc. </param>
		/// <returns> The associated quick key, Keys.None if not found. </returns>
		public static Keys Get(PageDescription PageDesc)
		{
			PageDescription	pd;

			lock (typeof(QuickKeyManager))
			{
				// Returns the first match in enumeration order, using Equals, so Category and
				// PageID decide.
				foreach (Keys kTmp in m_map.Keys)
				{
					pd = m_map[kTmp] as PageDescription;
					if (pd != null && pd.Equals(PageDesc))
					{
						return kTmp;
					}
				}

			}

			return Keys.None;
		} // end Get()
		#endregion // Get member functions
		#endregion // Singleton Accessors
		#region Helper member functions

		/// <summary> Initializes the mapping dictionary and loads mappings form the given dictionary (if valid). Removes the old dictionary contents. </summary>
		/// <param name="dict"> The dictionary. </param>
		public static void InitializeMappings(IDictionary dict)
		{
			lock (typeof(QuickKeyManager))
			{
				try
				{
					// clear dictionary
					m_map.Clear();
					// Keys are the same in both dictionaries.
					foreach (Keys k in dict.Keys)
					{
						// if we find a page description, add it
						if (dict[k] is PageDescription)
						{
							// Entries whose value is not a PageDescription are skipped; on an
							// exception the map keeps what was added before it.
							m_map.Add(k, dict[k]);
						}
					}
				}
				catch (Exception e)
				{
					TraceTopics.Desktop.exception(e, "QuickKeyManager.InitializeMappings: Error loading mappings from specified dictionary");
				}
			}
		}

		/// <summary> Copies all the mappings in the dictionary to an array of DictionaryEntry structs (for easier iteration). </summary>
		public static DictionaryEntry[]	GetMappings()
		{
			DictionaryEntry[]		des;
			lock (typeof(QuickKeyManager))
			{
				des = new DictionaryEntry[m_map.Count];
				m_map.CopyTo(des, 0);
			}

			return des;
		}

		/// <summary>
		/// Returns the Keys enumeration value (F2, PageDown, D1, etc) for the specified keyData value as a string.
		/// </summary>
		/// <param name="keyData">Key data flags</param>
		/// <returns>String representation of the keyData, such as "F1", "Control", etc.</returns>
		public static string KeysToString(Keys keyData)
		{
			System.Windows.Forms.KeysConverter kc = new System.Windows.Forms.KeysConverter();

			string ret = string.Empty;

			// ignore null values (no key)
			try
			{
				if (keyData != System.Windows.Forms.Keys.None)
				{
					ret = kc.ConvertToString(keyData);

					// the Keys converter changes digit names to D5, D3, etc which looks ugly,
					// remove the D if it precedes the number (digits are the only thing prefixed with D)
					ret = Regex.Replace(ret, "D([0-9])", "$1");
				}
			}
			catch (NotSupportedException ex)
			{
				TraceTopics.Desktop.exception(ex, "QuickKeyManager: Unable to convert keyData [{}] to string using KeysConverter, returning default ToString()", keyData.ToString());

				ret = keyData.ToString();
			}

			return ret;
		}

		/// <summary>
		/// Translates keypad keys into their respective helper character values.  Allows the desktop to treat '1' and keypad 1 the same.
		/// </summary>
		/// <param name="keyData">Key data flags</param>
		/// <returns>Translated version of keyData flags</returns>
		public static Keys TranslateKeys(Keys keyData)
		{
			// numpad translations
			if ((keyData & Keys.KeyCode) < Keys.NumPad0 || (keyData & Keys.KeyCode) > Keys.NumPad9)
				return keyData;

            if ((keyData & Keys.NumPad0) == Keys.NumPad0)
                keyData = ((keyData & ~Keys.NumPad0) | Keys.D0);

            if ((keyData & Keys.NumPad1) == Keys.NumPad1)
                keyData = ((keyData & ~Keys.NumPad1) | Keys.D1);

            if ((keyData & Keys.NumPad2) == Keys.NumPad2)
                keyData = ((keyData & ~Keys.NumPad2) | Keys.D2);
			
            if ((keyData & Keys.NumPad3) == Keys.NumPad3)
                keyData = ((keyData & ~Keys.NumPad3) | Keys.D3);

            if ((keyData & Keys.NumPad4) == Keys.NumPad4)
                keyData = ((keyData & ~Keys.NumPad4) | Keys.D4);

            if ((keyData & Keys.NumPad5) == Keys.NumPad5)
                keyData = ((keyData & ~Keys.NumPad5) | Keys.D5);

            if ((keyData & Keys.NumPad6) == Keys.NumPad6)
                keyData = ((keyData & ~Keys.NumPad6) | Keys.D6);

            if ((keyData & Keys.NumPad7) == Keys.NumPad7)
                keyData = ((keyData & ~Keys.NumPad7) | Keys.D7);

            if ((keyData & Keys.NumPad8) == Keys.NumPad8)
                keyData = ((keyData & ~Keys.NumPad8) | Keys.D8);

            if ((keyData & Keys.NumPad9) == Keys.NumPad9)
                keyData = ((keyData & ~Keys.NumPad9) | Keys.D9);

			return keyData;
		}

		#endregion // Helper member functions
	} // end class QuickKeyManager
} // end namespace PELMEDEX.ThinClient.Desktop
