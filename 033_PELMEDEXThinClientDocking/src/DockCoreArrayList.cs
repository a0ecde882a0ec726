/*
 * Limits an ArrayList to DockCore objects. Add throws for null or for any value that is not a
 * DockCore. The typed readers cast an entry to DockCore, DockLayout or DockZone and return null
 * when the entry is not that type.
 */
using System;
using System.Collections;

namespace PELMEDEX.ThinClient.Docking
{
	public class DockCoreArrayList : ArrayList
	{
		public override Int32		Add(
										Object value
									)
		{
			if	(	value == null
				)
			{
				throw new ArgumentNullException	(
													"value",
													"items in an array list cannot be null"
												);
			}

			if	(	!(value is DockCore)
				)
			{
				throw new ArgumentException
								(
									"Elements in a DockCore array must inherit from DockCore"
								);
			}

			return base.Add (value);
		}

		public DockCore Item(Int32 index)
		{
			return this[index] as DockCore;
		}

		/// <summary>
		/// Because this uses an as-cast, an entry that is a DockCore but not a DockLayout comes
		/// back as null rather than throwing.
		/// </summary>
		public DockLayout ItemAsDockLayout(Int32 index)
		{
			return this[index] as DockLayout;
		}

		public DockZone ItemAsDockZone(Int32 index)
		{
			return this[index] as DockZone;
		}
	}
}
