using System;
using System.Collections;

namespace PELMEDEX.ThinClient.ClientLib
{
	/// <summary>
	/// Confers the authentication type to use when
	/// authenticating a Notifier client.
	/// </summary>
	[Serializable]
	public class NotifierAuthParameters : IAuthParameters
	{
		/// <summary>
		/// Initializes instance of class.
		/// </summary>
		public NotifierAuthParameters() {}

		/// <summary>
		/// Initializes instance of class with the specified
		/// credentials.
		/// </summary>
		/// <param name="p_Username">The username</param>
		/// <param name="p_Password">The password</param>
		public NotifierAuthParameters(string p_Username, string p_Password)
		{
			if (p_Username == null)
			{
				throw new ArgumentNullException("p_Username");
			}
			if (p_Password == null)
			{
				throw new ArgumentNullException("p_Password");
			}

			Username = p_Username;
			Password = p_Password;
		}

		/// <summary>
		/// Sets the protocol paramters to be used during authentication.
		/// </summary>
		/// <param name="p_Params">The dictionary to set parameters in</param>
		/// <returns>True if parameters are acceptable.</returns>
		public bool SetParameters(IDictionary p_Params)
		{
			// These dictionary keys are the parameter names the authentication protocol expects.
			p_Params["userid"] = Username;
			p_Params["passwd"] = Password;

			return true;
		}

		/// <summary>
		/// Sets the protocol paramters to be used during authentication, with a challenge.
		/// </summary>
		/// <param name="p_Params">The dictionary to set parameters in</param>
		/// <param name="p_Challenge">The challenge response</param>
		/// <returns>True if parameters are acceptable.</returns>
		public bool SetParameters(IDictionary p_Params, string p_Challenge)
		{
			// Challenge-based authentication is not supported by this type, so it always refuses.
			return false;
		}

		/// <summary>
		/// Clone the current NotifierAuthParameters.
		/// Does deep copy.
		/// </summary>
		public IAuthParameters Clone()
		{
			// Strings are immutable, so sharing them gives the same result as a deep copy.
			return new NotifierAuthParameters(this.Username, this.Password);
		}

		public override string ToString()
		{
			// The password is masked so this text can be written to logs.
			return string.Format("[{0}:UserName={1}, Password=****", GetType().FullName, Username);
		}

		/// <summary>
		/// The username to submit for authentication.
		/// </summary>
		public string Username;

		/// <summary>
		/// The password to submit for authentication.
		/// </summary>
		public string Password;
	}
}
