using System;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Can be called by subscribers to a user setting control.  Whenever a date / time value is about to be saved by the control, an instance
	/// of PELMEDEX.ThinClient.Config.DateTimeValueAboutToSave will be fired off allowing the source of the date / time value to be updated before a save is performed.
	/// </summary>
	public delegate void DateTimeValueAboutToSave( [ System.Runtime.InteropServices.InAttribute() ]
	                                               [ System.Runtime.InteropServices.OutAttribute() ]
	                                               ref DateTime Value );
}
