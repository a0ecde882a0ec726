using System.IO;

namespace PELMEDEX.ThinClient
{
    public interface IUserSettingsCallback
    {
        /// <summary>
        /// p_Values lines up with p_Names by index; each name can carry several values.
        /// </summary>
        void UserSettingsValuesChanged(string[] p_Names, string[][] p_Values);
        void UserSettingsFileChanged(string p_FileName);
    }

    public interface IUserSettings
    {
        bool UserSettingsGetValue(string p_Name, out string p_Value);
        bool UserSettingsGetValue(string p_Name, out string[] p_Value);
        bool UserSettingsGetValues(string[] p_Names, out string[][] p_Values);
        bool UserSettingsSetValue(string p_Name, string p_Value);
        bool UserSettingsSetValue(string p_Name, string[] p_Value);
        /// <summary>
        /// p_Names and p_Values pair up by index, so both arrays need the same length.
        /// </summary>
        bool UserSettingsSetValues(string[] p_Names, string[][] p_Values);
        /// <summary>
        /// The file contents are written into the BinaryWriter the caller supplies; the caller owns
        /// the stream.
        /// </summary>
        bool UserSettingsGetFile(string p_FileName, BinaryWriter p_FileData);
        /// <summary>
        /// The upload reads from the BinaryReader the caller supplies.
        /// </summary>
        bool UserSettingsPutFile(string p_FileName, BinaryReader p_FileData);
        bool UserSettingsPutAudioFile(string p_FileName, BinaryReader p_FileData);

        /// Turns on or off caching of user settings on the client.
        bool CacheUserSettingsValues(bool p_On, bool p_GetExistingSettings);

        /// Registers for changes on the given user settings name and adds/removes the callback to/from the
        /// callback lists for further changes.
        bool WatchUserSettingsChanges(IUserSettingsCallback p_Callback, bool p_On, bool p_CacheExistingSettingsValues);
    }
}
