namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Can be called by subscribers to a user setting control.  Whenever a string value is validated by the user setting control, an
	/// instance of PELMEDEX.ThinClient.Config.StringValueIsValid will be fired off allowing subscribers to determine the validation of the value.
	/// </summary>
	public delegate bool StringValueIsValid( string Value, [ System.Runtime.InteropServices.InAttribute() ] [ System.Runtime.InteropServices.OutAttribute() ] ref string ErrorReason );
}
