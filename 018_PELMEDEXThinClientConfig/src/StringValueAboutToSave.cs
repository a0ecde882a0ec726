namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Can be called by subscribers to a user setting control.  Whenever a string value is about to be saved by the control, an instance
	/// of PELMEDEX.ThinClient.Config.StringValueAboutToSave will be fired off allowing the source of the string value to be updated before a save is performed.
	/// </summary>
	public delegate void StringValueAboutToSave( [ System.Runtime.InteropServices.InAttribute() ]
	                                             [ System.Runtime.InteropServices.OutAttribute() ]
	                                             ref string Value );
}
