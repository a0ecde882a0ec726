using System;
using System.Collections;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// CWorkgroup array
	/// </summary>
	public class CWorkgroupArray : CollectionBase
	{
		/// <summary>
		/// CWorkgroup array indexer
		/// </summary>
		public CWorkgroup this[int index]
		{
			// The cast throws InvalidCastException if a foreign object was stored through the
			// IList interface.
			get { return (CWorkgroup)List[index];  }
			set { List[index] = value; }
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="item">CWorkgroup</param>
		/// <returns>index</returns>
		public int Add(CWorkgroup item)
		{
			// Returns the new zero-based index. Adding null throws ArgumentNullException.
			return List.Add(item);
		}


		/// <summary>
		/// IndexOf
		/// </summary>
		/// <param name="item">CWorkgroup</param>
		/// <returns>index</returns>
		public int IndexOf(CWorkgroup item)
		{
			// Matching is by reference, because CWorkgroup does not override Equals. Returns -1
			// when the instance is absent.
			return List.IndexOf(item);
		}


		/// <summary>
		/// Insert
		/// </summary>
		/// <param name="index">index</param>
		/// <param name="item">CWorkgroup</param>
		public void Insert(int index, CWorkgroup item)
		{
			List.Insert(index,item);
		}


		/// <summary>
		/// Remove
		/// </summary>
		/// <param name="item">CWorkgroup</param>
		public void Remove(CWorkgroup item)
		{
			// Throws ArgumentException when the instance is absent. Only the first occurrence is
			// removed.
			List.Remove(item);
		}

		/// <summary>
		/// Contains
		/// </summary>
		/// <param name="item">CWorkgroup</param>
		/// <returns>whether or not item exists in the collection</returns>
		public bool Contains(CWorkgroup item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Copies collection to array
		/// </summary>
		/// <param name="array">CWorkgroup[]</param>
		/// <param name="index">index</param>
		public void CopyTo(CWorkgroup[] array, int index)
		{
			// The target array needs Count free slots starting at index. The items are copied as
			// references.
			List.CopyTo(array,index);
		}
	}
}
