using System;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// Implemented by any user setting control so that the configuration can initialize, load, validate, save and revert
	/// the value the control represents.
	/// </summary>
	public interface IUserSettingControlCallback
	{
		/// <summary>
		/// Initializes the control.
		/// </summary>
		bool Initialize();

		/// <summary>
		/// Loads the initial value into the control.
		/// </summary>
		bool LoadInitialValue();

		/// <summary>
		/// Updates the control to reflect its current state.
		/// </summary>
		void UpdateForState();

		/// <summary>
		/// Describes how the setting fills in its value.
		/// </summary>
		ControlSettingType SettingType { get; set; }

		/// <summary>
		/// Saves the current value of the control.
		/// </summary>
		bool SaveCurrentValue();

		/// <summary>
		/// Validates the current value of the control.
		/// </summary>
		/// <param name="ErrorReason">Reason the value is invalid.</param>
		bool ValueIsValid( ref string ErrorReason );

		/// <summary>
		/// Determines whether the value of the control has been modified.
		/// </summary>
		/// <param name="ModifiedString">Description of the modification.</param>
		bool IsModified( ref string ModifiedString );

		/// <summary>
		/// Restores the value that was initially loaded.
		/// </summary>
		bool RevertToOriginal();

		/// <summary>
		/// Sets the data manager used to load and save the value.
		/// </summary>
		bool SetDataManager( object DataManager );

		/// <summary>
		/// Raised when the value of the control changes.
		/// </summary>
		event EventHandler ControlValueChanged;

		/// <summary>
		/// The value that was initially loaded by the control.
		/// </summary>
		object InitialValueLoadedByControl { get; }
	}
}
