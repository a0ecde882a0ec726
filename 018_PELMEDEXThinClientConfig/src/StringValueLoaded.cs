namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Can be called by subscribers to a user setting control.  Whenever a string value is loaded for the first time (such as in
	/// an Initialize() call of the user control), it will be set by calling the delegate.
	/// </summary>
	public delegate void StringValueLoaded( [ System.Runtime.InteropServices.InAttribute() ]
	                                        [ System.Runtime.InteropServices.OutAttribute() ]
	                                        ref string Value );
}
