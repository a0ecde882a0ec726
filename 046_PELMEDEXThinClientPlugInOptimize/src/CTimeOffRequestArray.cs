using System;
using System.Collections;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// CTimeOffRequest array
	/// </summary>
	public class CTimeOffRequestArray : CollectionBase
	{
		/// <summary>
		/// CTimeOffRequest array indexer
		/// </summary>
		public CTimeOffRequest this[int index]
		{
			// The cast throws InvalidCastException if the list, reached through the IList
			// interface, holds an object of another type.
			get { return (CTimeOffRequest)List[index];  }
			set { List[index] = value; }
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="item">CTimeOffRequest</param>
		/// <returns>index</returns>
		public int Add(CTimeOffRequest item)
		{
			// Returns the new item's zero-based index. CollectionBase rejects null with
			// ArgumentNullException.
			return List.Add(item);
		}


		/// <summary>
		/// IndexOf
		/// </summary>
		/// <param name="item">CTimeOffRequest</param>
		/// <returns>index</returns>
		public int IndexOf(CTimeOffRequest item)
		{
			// Matching uses Equals, which this record type does not override. Only the same
			// instance is found, and -1 is returned when there is none.
			return List.IndexOf(item);
		}


		/// <summary>
		/// Insert
		/// </summary>
		/// <param name="index">index</param>
		/// <param name="item">CTimeOffRequest</param>
		public void Insert(int index, CTimeOffRequest item)
		{
			// Throws ArgumentOutOfRangeException unless 0 <= index <= Count.
			List.Insert(index,item);
		}


		/// <summary>
		/// Remove
		/// </summary>
		/// <param name="item">CTimeOffRequest</param>
		public void Remove(CTimeOffRequest item)
		{
			// CollectionBase throws ArgumentException when the instance is not in the list. Only
			// the first occurrence is removed.
			List.Remove(item);
		}

		/// <summary>
		/// Contains
		/// </summary>
		/// <param name="item">CTimeOffRequest</param>
		/// <returns>whether or not item exists in the collection</returns>
		public bool Contains(CTimeOffRequest item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Copies collection to array
		/// </summary>
		/// <param name="array">CTimeOffRequest[]</param>
		/// <param name="index">index</param>
		public void CopyTo(CTimeOffRequest[] array, int index)
		{
			// Throws if the array, starting at index, has fewer than Count free slots. Items are
			// copied as references.
			List.CopyTo(array,index);
		}
	}
}
