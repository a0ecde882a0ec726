namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Can be called by subscribers to a user setting control.  Whenever an integer value is validated by the user setting control, an
	/// instance of PELMEDEX.ThinClient.Config.Int32ValueIsValid will be fired off allowing subscribers to determine the validation of the value.
	/// </summary>
	public delegate bool Int32ValueIsValid( int Value, [ System.Runtime.InteropServices.InAttribute() ] [ System.Runtime.InteropServices.OutAttribute() ] ref string ErrorReason );
}
