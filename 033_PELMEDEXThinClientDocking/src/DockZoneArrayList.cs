/*
 * A list for DockZone objects. Add throws ArgumentNullException for null and ArgumentException for
 * any other non-DockZone value before delegating to ArrayList. Item reads an entry back cast to
 * DockZone.
 */
using System;
using System.Collections;

namespace PELMEDEX.ThinClient.Docking
{
	/// <summary>
	/// A list that only accepts DockZone items.
	/// </summary>
	public class DockZoneArrayList : ArrayList
	{
		#region Public Methods

		public override Int32		Add(
										Object value
									)
		{
			if	(	value == null
				)
			{
				throw new ArgumentNullException	(
													"value",
													"Items in a DockZoneArrayList cannot be null"
												);
			}

			if	(	!(value is DockZone)
				)
			{
				throw new ArgumentException
								(
									"Items in a DockZoneArrayList must be of type DockZone"
								);
			}

			return base.Add (value);
		}

		public DockZone				Item(Int32 index)
		{
			return this[index] as DockZone;
		}
		#endregion
	}
}
