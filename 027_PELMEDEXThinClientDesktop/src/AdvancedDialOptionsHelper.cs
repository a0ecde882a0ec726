using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Desktop
{
	/// <summary>
	/// Processes making a call using the Advanced Dial Options dialog if it is enabled.
	/// </summary>
	public class AdvancedDialOptionsHelper : IDisposable, IConnManagerCallback
	{

		/// <summary>
		/// Char that separates the account code from a dialing numbers
		/// </summary>
		public const char NUMBER_ACCOUNT_PARSE_CHAR = '*';

		/// <summary>
		/// Is the Advanced Dial Options dialog enabled? This setting is configured by the IceLib setting, "AdvancedDial"
		/// </summary>
		private const string ADV_DIAL_OPT_ENABLED = "AdvancedDial";

		/// <summary>
		/// Account code used
		/// </summary>
		private const string ADV_DIAL_OPT_ACCOUNT_CODE = "AdvDialOptAccountCode";

		/// <summary>
		/// Workgroup used
		/// </summary>
		private const string ADV_DIAL_OPT_WORKGROUP = "AdvDialOptWorkgroup";

		/// <summary>
		///  The AdvancedDialOptionsHelper Instance
		/// </summary>
		private static readonly AdvancedDialOptionsHelper s_HelperInstance;


		/// <summary>
		/// Singleton instance of the dialog for processing the Advanced Dial Options.
		/// </summary>
		private AdvancedDialOptionsForm _FormInstance;

        /// <summary>
        /// True when the Account Code list needs to be refreshed
        /// </summary>
		private bool _AccountCodesListIsDirty = false;
		
		/// <summary>
		/// Event to handle when a call has been made
		/// </summary>
		public event EventHandler MakeCallBegun;

		/// <summary>
		/// Make sure that the static members are properly constructed before anything gets called.
		/// </summary>
		static AdvancedDialOptionsHelper()
		{
			// Make sure the singleton instance is properly constructed.
			s_HelperInstance = new AdvancedDialOptionsHelper();
		}

		/// <summary>
		/// Hidden constructor, use the singleton instance.
		/// </summary>
		private AdvancedDialOptionsHelper()
		{
			// Make sure this is initialized to null
			_FormInstance = null;

			// Initialize the Dial-By Workgroup System
			ActivatedWorkgroupsManager.Initialize();

			// Flag the Account Code list as dirty
			_AccountCodesListIsDirty = true;

            // Register with the connection manager for callback purposes.
            ConnManager.Subscribe( this );
		} //END "Constructor"

		/// <summary>
		/// Get the single instance of this class for processing Advanced Dial Options.
		/// </summary>
		public static AdvancedDialOptionsHelper Instance { get { return s_HelperInstance; } }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		public void Dispose()
		{
            // Unregister the class from the connection manager's callback once we close our connection.
            ConnManager.Unsubscribe(this );
		}

        #region Connection callbacks
        /// <summary>
        /// Called whenever the server address is set on the new connection
        /// </summary>
		public void NewConn()
        {
            // The dirty flag makes the next dialog showing reload the account code list from the
            // server for the new connection.
            try
            {
                // Flag the Account Code list as dirty
				_AccountCodesListIsDirty = true;
			}
	        catch ( Exception ex )
            {
                TraceTopics.Desktop.exception( ex, "AdvancedDialOptionsHelper.NewConn, An exception occurred while calling AdvancedDialOptionsHelper.NewConn()." );
            } // END "try-catch"
		}

        /// <summary>
        /// Called whenever a new connection gets killed
        /// </summary>
        public void ConnKilled()
        {
        }

        /// <summary>
        /// Called whenever a connection is down
        /// </summary>
        public void ConnDown()
        {
        }

        /// <summary>
        /// Callback for when a connection comes up
        /// </summary>
        public void ConnUp()
        {
            // A reconnect may bring a different account code list, so the next dialog showing
            // reloads it.
            try
            {
                // Flag the Account Code list as dirty
				_AccountCodesListIsDirty = true;
			}
	        catch ( Exception ex )
            {
                TraceTopics.Desktop.exception( ex, "AdvancedDialOptionsHelper.ConnUp, An exception occurred while calling AdvancedDialOptionsHelper.ConnUp()." );
            } // END "try-catch"
        }
        #endregion Connection callbacks

		/// <summary>
		/// Processes dialing using the Advanced Dial Options if it is enabled. 
		/// </summary>
		/// <param name="number">In - The number to dial</param>
		/// <param name="confirmString">Out - The string to use for a confirmation messagebox if the Advanced Dial Options dialog is not used.</param>
		/// <param name="owner">The parent window that owns the modal dialog.</param>
		/// <returns>True if a call will be made. False if the user didn't confirm the action.</returns>
		public bool BeginDial(string number, string confirmString, System.Windows.Forms.Form owner)
		{
			// Passing no workgroup lets the Advanced Dial Options dialog appear whenever
			// workgroups exist, even with no account codes.
			return BeginDial( number, null, confirmString, owner, MakeCallParams.EnableRinging | MakeCallParams.AutoAnswer | MakeCallParams.StartMuted, null);
		}

		/// <summary>
		/// Processes dialing using the Advanced Dial Options if it is enabled. 
		/// </summary>
		/// <param name="number">In - The number to dial</param>
		/// <param name="workgroup">In - The workgroup to route the call to</param>
		/// <param name="confirmString">Out - The string to use for a confirmation messagebox if the Advanced Dial Options dialog is not used.</param>
		/// <param name="owner">The parent window that owns the modal dialog.</param>
		/// <returns>True if a call will be made. False if the user didn't confirm the action.</returns>
		public bool BeginDial(string number, string workgroup, string confirmString, System.Windows.Forms.Form owner)
		{
			// A non-null workgroup means the dialog shows only if account codes exist; otherwise
			// the call goes straight to that workgroup.
			return BeginDial( number, workgroup, confirmString, owner, MakeCallParams.EnableRinging | MakeCallParams.AutoAnswer | MakeCallParams.StartMuted, null );
		} //END BeginDial

		/// <summary>
		/// Processes dialing using the Advanced Dial Options if it is enabled. 
		/// </summary>
		/// <param name="number">In - The number to dial</param>
		/// <param name="workgroup">In - The workgroup to route the call to</param>
		/// <param name="confirmString">Out - The string to use for a confirmation messagebox if the Advanced Dial Options dialog is not used.</param>
		/// <param name="owner">The parent window that owns the modal dialog.</param>
		/// <param name="makeCallParams">Parameters for the call.</param>
		/// <param name="callback">Asynchronous call back used by MakeCall</param>
		/// <returns>True if a call will be made. False if the user didn't confirm the action.</returns>
		public bool BeginDial(string number, string workgroup, string confirmString, 
			System.Windows.Forms.Form owner, MakeCallParams makeCallParams, System.AsyncCallback callback )
		{
			// Process dialing with the Advanced Dial Options dialog if it is enabled.
			if ( this.AdvancedDialingEnabled )
			{
                // Get the list of AccountCodes and Workgroups
                AccountCodeItem[] accountCodes = this.AccountCodes;
				// Reading AccountCodes always sets the dirty flag again, so the check below is
				// always true and the dialog receives the fresh list on every showing.
				System.Collections.Generic.IList<string> workgroups = ActivatedWorkgroupsManager.Instance.ActivatedWorkgroups;

				// If there are no account codes, don't show the Advanced Dial Options dialog. Just go to
				// the standard dial process to make a call.
				if ( ( accountCodes != null ) || ( ( workgroups != null ) && ( workgroup == null ) ) )
				{
					// Create a new form if needed
					if ( ( _FormInstance == null ) || _FormInstance.IsDisposed )
					{
						// The form is kept between calls and rebuilt only after it has been
						// disposed, so a closed dialog is never reused.
						_FormInstance = new AdvancedDialOptionsForm();
					}

					// Set the owner for the modal dialog
					if ( owner == null )
						_FormInstance.Owner = PrimeForm.Form;
					else
						_FormInstance.Owner = owner;

					// Only update the list of AccountCodes if needed
					if ( _AccountCodesListIsDirty )
					{
						// Mark the Account Code list as clean
						_AccountCodesListIsDirty = false;

						// Set all of the AccountCodes
						_FormInstance.AccountCodes = accountCodes;
					} // END "if dirty"

					// Set the previous Account code
					_FormInstance.AccountCode = this.AccountCode;

					// Set the number to dial in case the user edits it or needs to change it when 
					// selecting a street address.
					_FormInstance.Number = (number == null) ? String.Empty : number;

					// Set all of the available Workgroups
					_FormInstance.Workgroups = workgroups;

					// Set the current workgroup or the default if there is no current workgroup.
					_FormInstance.Workgroup = ( workgroup == null ) ? this.Workgroup : workgroup;

					// Show the Advanced Dial Options dialog
					System.Windows.Forms.DialogResult result = _FormInstance.ShowDialog();

					// Check if the user canceled
					if ( result != System.Windows.Forms.DialogResult.OK )
					{
						// Cancelling leaves the stored account code and workgroup unchanged, since
						// they are written only after OK.
						TraceTopics.Desktop.note( "User cancelled Advanced Dial Options dialog" );

						// If we don't return (make a call), the user must have declined!
						return false;
					} // END "if user cancelled"

					// Store the selected Account Code in case we cancel the command.
					this.AccountCode = _FormInstance.AccountCode;

					// Remember the workgroup that was selected..
					this.Workgroup = _FormInstance.Workgroup;

					// The dialog's own Number is dialed, not the argument, because the user may
					// have edited it.
					TraceTopics.Desktop.note( "Dialing with values from Advanced Dial Options dialog" );

					// Make the call with the options collected from the dialog
					BeginMakeCall( _FormInstance.Number, _FormInstance.AccountCode,
						_FormInstance.Workgroup, makeCallParams, callback );

					// We made a call, return true
					return true;

				} // END "if there are account codes"

			} // END "if Advanced Dialing Enabled"

			//=================================================================================
			// This means that the Account Codes don't exist or this is not enabled by the server IceLib config.
			// Process dialing with dialog confirmation if specified.
			//=================================================================================

			// Check if we need to show the confirm dialog.
			if ( confirmString != null )
			{
				// Ask the user to confirm the dial operation.
				DialogResult response = LocalizedMessageBox.Show( confirmString, Localization.LoadString( "APP_TITLE" ), MessageBoxButtons.YesNo );

				// Check the response
				if ( response != DialogResult.Yes )
				{
					// Any answer other than Yes counts as declining, which includes closing the
					// box.
					TraceTopics.Desktop.note( "User cancelled confirmation message" );

					// User did not confirm the action, do not dial.
					return false;
				} // END "if user did not accept"

				// The confirm path never adds an account code, even when one was remembered from
				// an earlier dialog.
				TraceTopics.Desktop.note( "Dialing with default values, User confirmed operation" );

				// Make the call with the default options
				// Note, we do not pass in an AccountCode since this dial process is ConfirmOnly
				BeginMakeCall( number, null, workgroup, makeCallParams, callback );

				// We did make a call, return true
				return true;
			} // END "if confirm needed"

			// With no confirm string the call is placed at once; the return is true even if
			// BeginMakeCall rejects an empty number.
			TraceTopics.Desktop.note( "Dialing with defaults, Confirmation not required" );

			// Make the call with defaults
			BeginMakeCall( number, null, workgroup, makeCallParams, callback );

			// We did make a call, return true
			return true;
		} // END BeginDial

		//
		// This is for SetAccount Codes
		//
		private bool AdvancedDialingEnabled
		{
			get
			{
				// Look for a value in the user settings.
				string advDialEnabled;
				// The setting comes from the server user settings; a missing or unreadable value
				// counts as disabled through the false default.
				ConnManager.UserSettings.UserSettingsGetValue( ADV_DIAL_OPT_ENABLED, out advDialEnabled );

				// Get the value of the setting as a bool.
				bool advDialingEnabled = Permissions.IsValueTrue( advDialEnabled, false );

				// Return the bool value
				return advDialingEnabled;
			} // End "Get"
		}  // END "Advanced Dial Opt Enabled"

		//
		// This is to pass the Account Code for SetAccount Codes
		//
		private string AccountCode
		{
			// An empty stored value is returned as null, so CreateDialString and the dialog treat
			// it as no account code.
			get
			{
				// Load the value from LocalSettings.
				string selectedAcctCode = LocalSettings.GetValue( ADV_DIAL_OPT_ACCOUNT_CODE, "" );

				// Parse empty strings to null for the call routines
				if ( ( selectedAcctCode != null ) && ( selectedAcctCode.Length > 0 ) )
				{
					return selectedAcctCode;
				}

				return null;
			}
			set
			{
				// Store the value in LocalSettings.
				if ( ( value != null ) && ( value.Length > 0 ) )
				{
					// Null and empty are both stored as an empty string, which the getter then
					// returns as null.
					LocalSettings.SetValue( ADV_DIAL_OPT_ACCOUNT_CODE, value );
				} // END "if value != null and len > 0"
				else
				{
					LocalSettings.SetValue( ADV_DIAL_OPT_ACCOUNT_CODE, "" );
				} // END "if value == null or len == 0"
			} // END "set"
		} // END "Account Code"

		//
		// This is used for SetAccount Codes
		//
		private string Workgroup
		{
			get
			{
				// Load the value from LocalSettings.
				string selectedWorkgroup = LocalSettings.GetValue( ADV_DIAL_OPT_WORKGROUP, "" );

				// Parse empty strings to null for the call routines
				if ( ( selectedWorkgroup != null ) && ( selectedWorkgroup.Length > 0 ) )
				{
					// An empty stored value is returned as null, so BeginDial falls back to the
					// dialog's default workgroup.
					return selectedWorkgroup;
				} // END "if selectedWorkgroup != null and length > 0"

				return null;
			} // END get
			set
			{
				// Store the value in LocalSettings.
				if ( ( value != null ) && ( value.Length > 0 ) )
				{
					LocalSettings.SetValue( ADV_DIAL_OPT_WORKGROUP, value );
				} // END "if value != null and value.Length > 0"
				else
				{
					LocalSettings.SetValue( ADV_DIAL_OPT_WORKGROUP, "" );
				} // END "else value == null or length == 0"
			} // END set
		} // END "Workgroup"

		//
		// This method will create a dial string by appending an Account Code with * between them. 
		//
		private string CreateDialString( string number, string accountCode )
		{
			// Check if there is no account code
			if ( ( accountCode == null ) || ( accountCode.Length < 1 ) )
			{
				// With no account code the number is returned unchanged, with no trailing
				// separator.
				return number;
			} // END "if no account code specified"

			// For example, number 5551234 and account code 42 give "5551234*42".
			string dialString = number + NUMBER_ACCOUNT_PARSE_CHAR + accountCode;

            // All done!
            return dialString;

		} // End "CreateDialString"

		/// <summary>
		/// Processes making a call using the IceLib ICheckedMakeCall method.
		/// </summary>
		/// <param name="number">In - The number to dial</param>
		/// <param name="accountCode">In - The account code used to place the call.</param>
		/// <param name="workgroup">In - The workgroup to route the call to</param>
		/// <param name="makeCallParams">Parameters for the call.</param>
		/// <param name="callback">Asynchronous call back used by MakeCall</param>
		/// <returns>True if a call will be made. False if the call could not be made.</returns>
		private bool BeginMakeCall( string number, string accountCode, string workgroup,
										MakeCallParams makeCallParams, System.AsyncCallback callback )
		{
			// Sanity Check
			if ( (number == null) || (number.Length < 1) )
			{
				// Raise a TIF error so we know why the call could not be made.
				TraceTopics.Desktop.error("AdvancedDialOptionsHelper.BeginMakeCall(), The number to dial was empty");
				// An empty number places no call and raises no MakeCallBegun event.
				return false;
			} // END "if number == null or length == 0"

			// Create the dial string from the parameters
			string dialString = CreateDialString( number, accountCode );

            // The overload without a callback is used when none is given, rather than passing a
            // null callback.
            if (callback == null)
            {
                ConnManager.Interactions.BeginMakeCall(dialString, workgroup, makeCallParams);
            }
            else
            {
                ConnManager.Interactions.BeginMakeCall(dialString, workgroup, makeCallParams, callback, null);
            }
			

			// Fire the MakeCallBegun event handler.
			if ( MakeCallBegun != null )
			{
				// A failing subscriber is logged and ignored, so the call already started is not
				// reported as a failure.
				try
				{
					// Fire the event handler with empty event args
					MakeCallBegun( null, EventArgs.Empty );
				} // END "try"
				catch ( Exception ex )
				{
					// Ignore the exception
					TraceTopics.Desktop.exception( ex, "Exception caught while processing MakeCallBegun in AdvancedDialOptionsHelper.BeginMakeCall()." );
				} // END "catch"
			} // END "if MakeCallBegun != null"

			// All done!
			return true;
		} // END "BeginMakeCall"

		/// <summary>
		/// List of workgroups. Setting the workgroup based on a call direction is handled by the IceLibCM
		/// </summary>
		public System.Collections.Generic.IList<string> Workgroups
		{
			get
			{
				return ActivatedWorkgroupsManager.Instance.ActivatedWorkgroups;
			} // End "get"
		} // END "Workgroup"

		/// <summary>
		/// Get a list of all account codes
		/// </summary>
		public AccountCodeItem[] AccountCodes
		{
			get
			{
				// Always flag the Account Code list as dirty.
				_AccountCodesListIsDirty = true;

				// Get all of the account codes from the AccountCodeControlManager
				object[] accountCodes = AccountCodeControlManager.GetAccountCodes();

				// Check for null results
				if ( accountCodes == null )
				{
					// Null means there are no account codes, which lets BeginDial skip the dialog
					// when no workgroups apply.
					return null;
				} // END "if accountCodes == null"

				// Convert all of the results form an array of objects into an array of AccountCodeItems
				int arrayLength = accountCodes.Length;
				AccountCodeItem[] accountCodeItems = new AccountCodeItem[ arrayLength ];
				// Elements that are not AccountCodeItem become null entries, so the array length
				// always matches the source.
				for ( int i = 0; i < arrayLength; i++ )
				{
					// Convert the item to an AccountCodeItem
					accountCodeItems[ i ] = accountCodes[ i ] as AccountCodeItem;
				} // END "for all account codes"

				// All done!
				return accountCodeItems;
			} // End "get"
		} // END "AccountCodes"
		
	} //End Class AdvancedDialOptionsHelper
}
