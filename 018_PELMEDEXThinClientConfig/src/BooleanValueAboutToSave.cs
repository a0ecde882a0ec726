namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Can be called by subscribers to a user setting control.  Whenever a boolean value is about to be saved by the control, an instance
	/// of PELMEDEX.ThinClient.Config.BooleanValueAboutToSave will be fired off allowing the source of the boolean value to be updated before a save is performed.
	/// </summary>
	public delegate void BooleanValueAboutToSave( [ System.Runtime.InteropServices.InAttribute() ]
	                                              [ System.Runtime.InteropServices.OutAttribute() ]
	                                              ref bool Value );
}
