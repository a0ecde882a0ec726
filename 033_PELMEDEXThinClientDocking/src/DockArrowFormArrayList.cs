/*
 * An ArrayList whose Add rejects null and any item that is not a DockArrowForm, with Item
 * returning entries already typed as DockArrowForm.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockArrowFormArrayList : ArrayList
	{
		public override int Add(object value)
		{
			if(value == null)
			{
				throw new ArgumentNullException("value", "Items in a DockArrowFormArrayList cannot be null");
			}

			if(!(value is DockArrowForm))
			{
				throw new ArgumentException("Items in a DockArrowFormArrayList must be of type DockArrowForm");
			}

			return base.Add (value);
		}

		public DockArrowForm Item(int index)
		{
			// The as cast yields null for an entry that is not a DockArrowForm, while an
			// out-of-range index still throws from the indexer.
			return this[index] as DockArrowForm;
		}
	}
}
