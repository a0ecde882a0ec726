namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Can be called by subscribers to a user setting control.  Whenever an integer value is about to be saved by the control, an instance
	/// of PELMEDEX.ThinClient.Config.Int32ValueAboutToSave will be fired off allowing the source of the integer value to be updated before a save is performed.
	/// </summary>
	public delegate void Int32ValueAboutToSave( [ System.Runtime.InteropServices.InAttribute() ]
	                                            [ System.Runtime.InteropServices.OutAttribute() ]
	                                            ref int Value );
}
