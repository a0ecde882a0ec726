using System;

namespace PELMEDEX.ThinClient
{
    /// <summary>
    /// Reports a batch: the oldest change time plus how many values were changed and how many
    /// deleted.
    /// </summary>
    public delegate void ProfileChangedEvent(DateTime p_OldestChange, int p_Changes, int p_Deletes);

    public interface IProfile
    {
        // Note that ProfileGetValue methods will immediately return empty string when called if the profile has not been setup properly (SetProfileInfo/GetProfileInfo called)
        bool GetProfileInfo(string p_Namespace, string p_Name);
        /// <summary>
        /// p_Recursive controls whether namespaces below p_Namespace are included.
        /// </summary>
        bool GetProfileInfo(string p_Namespace, bool p_Recursive);
        bool GetProfileInfo(string[] p_Namespaces);
        bool ProfileGetValue(string p_Namespace, string p_Name, out string p_Value);
        bool ProfileGetValues(string p_Namespace, string p_Name, out string[] p_Values);
        bool ProfileSetValue(string p_Namespace, string p_Name, string p_Value);
        /// <summary>
        /// Takes a non-generic IList so any list type can supply the values.
        /// </summary>
        bool ProfileSetValues(string p_Namespace, string p_Name, System.Collections.IList p_Values);
        bool DeleteProfile(string p_Namespace);
        bool DeleteProfile(string p_Namespace, string p_Name);

        event ProfileChangedEvent ProfileChanged;

        /// <summary>
        /// Initializes the profile object for the current user by looking for a profile directory on the server to attach to.
        /// Note: Must be called before profile changed events are raised or any data is read/written from it in general.
        /// </summary>
        /// <returns>true if the object can be initialized, false if the user isn't allowed to access profiles (RIGHTS problem), exception is thrown on generic error</returns>
        bool SetProfileInfo();
    }
}
