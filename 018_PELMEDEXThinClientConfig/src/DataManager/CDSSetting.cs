/*
 * Reads and writes a user setting as an array of strings through ConnManager.UserSettings,
 * converting to and from the setting's DataType (Boolean, Int32, String, String[] or DateTime).
 * LoadValue and SaveCurrentValue both call CheckRetrieveSaveState first, which requires a
 * non-empty setting name and a connection that reports it is up. LoadValue keeps a copy of the raw
 * strings it read, exposed as InitialLoadedValue. Failures, including exceptions, are traced and
 * returned as false rather than thrown. Initialize supplies no default value, and ValidateValue
 * accepts every value.
 */
using System;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Config.DataBuffer;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Config.DataManager
{
    public class CDSSetting : PELMEDEX.ThinClient.Config.IDataManager
    {
        // This one is a handy IDataManager function that will tell us what the user settings
        // looked like prior to us changing them.  If we store this away, then we can flesh out
        // values that the caller may not have done, and avoid the initialized state.
        object m_valuesReadInFromDS = null;

        /// <summary>
        /// Always succeeds with a null default, so this manager never provides a default value.
        /// </summary>
        public bool Initialize(ISettingInfo SettingInfo, out Object DefaultValue)
        {
            DefaultValue = null;
            return true;
        }

        /// <summary>
        /// On any failure CurrentValue is left null, except in the Boolean case, where the
        /// conversion fails after values was read. bSuccess starts as the gate result, so cases
        /// that do not assign it, such as String and DateTime, keep true.
        /// </summary>
        public bool LoadValue(ISettingInfo SettingInfo, out Object CurrentValue)
        {
            String[] values = null;
            CurrentValue = null;
            bool bSuccess = false;

            try
            {
                // If the name is missing or the connection is down, nothing is read and the method
                // returns false.
                bSuccess = CheckRetrieveSaveState(SettingInfo);

                if (bSuccess)
                {
                    if (ConnManager.UserSettings.UserSettingsGetValue(SettingInfo.SettingName, out values))
                    {
                        // A clone is kept so that the raw strings stay separate from the array
                        // handed out in the String[] case. This field is overwritten on each
                        // successful read, so it holds the strings of the last setting read.
                        m_valuesReadInFromDS = (String[])values.Clone();

                        string DataType = SettingInfo.DataType.ToString();

                        if (SettingInfo.TraceSettingValues)
                        {
                            // Each index is traced separately, with null entries marked so they
                            // can be told apart from empty strings.
                            if (values.GetLength(0) > 0)
                            {
                                for (int pos = 0; pos < values.GetLength(0); pos++)
                                {
                                    if (values[pos] == null)
                                    {
                                        TraceTopics.UserSettings.note("Retrieved DS Setting: {} Index: {} Value: <<<NULL>>>", SettingInfo.SettingName, pos);
                                    }
                                    else
                                    {
                                        TraceTopics.UserSettings.note("Retrieved DS Setting: {} Index: {} Value: {}", SettingInfo.SettingName, pos, values[pos]);
                                    }
                                }
                            }
                            else
                            {
                                TraceTopics.UserSettings.note("Retrieved DS Setting: {}  No value strings retrieved.", SettingInfo.SettingName);
                            }

                        }
                        // Selects the conversion by the full type name, for example
                        // "System.String[]".
                        switch (DataType)
                        {
                            case "System.Boolean":
                                // Only the first string is used, and an empty array counts as a
                                // failure. A null first entry throws in ConvertStringToBool and is
                                // caught below, so it also returns false.
                                if (values.GetLength(0) > 0)
                                {
                                    bool boolValue;
                                    bSuccess = ConvertStringToBool(values[0], out boolValue);
                                    if (bSuccess)
                                    {
                                        CurrentValue = boolValue;
                                    }
                                }
                                else
                                {
                                    bSuccess = false;
                                }
                                break;
                            case "System.Int32":
                                if (values.GetLength(0) > 0)
                                {
                                    if (values[0] != null)
                                    {
                                        // A non-numeric string such as "abc" throws
                                        // FormatException, which is caught below, so the result is
                                        // false.
                                        CurrentValue = Convert.ToInt32(values[0]);
                                        bSuccess = true;
                                    } 
                                    else 
                                    {
                                        bSuccess = false;
                                    }
                                } 
                                else 
                                {
                                    bSuccess = false;
                                }
                                break;
                            case "System.String":
                                // A missing value becomes an empty string and still counts as
                                // success.
                                if (values.GetLength(0) >= 1)
                                {
                                    CurrentValue = values[0];
                                }
                                else
                                {
                                    CurrentValue = "";
                                }
                                break;
                            case "System.String[]":
                                // The stored array is returned as it is, empty arrays and null
                                // entries included.
                                CurrentValue = values;
                                break;
                            case "System.DateTime":
                                if (values.GetLength(0) >= 1)
                                {
                                    // Only the hour before the first ':' is kept, and the minutes
                                    // are dropped: "14:30" loads as 1970-01-01 14:00. An hour
                                    // outside 0 to 23, or a non-numeric hour, throws into the
                                    // catch, so the result is false.
                                    string [] hourMin = values[0].Split(':');
                                    if (hourMin.GetLength(0) > 0)
                                    {
                                        CurrentValue = new DateTime(1970,1,1,
                                            Convert.ToInt32(hourMin[0]),0,0,0);
                                    } 
                                    else 
                                    {
                                        CurrentValue = new DateTime(1970,1,1,1,0,0,0);
                                    }
                                } 
                                else 
                                {
                                    // With no stored string, the value is midnight on 1970-01-01
                                    // and the load counts as success.
                                    CurrentValue = new DateTime(1970,1,1,0,0,0,0);    
                                }
                                break;
                            default:
                                TraceTopics.UserSettings.error("Unsupported data type of '{}' for setting '{}'", DataType, SettingInfo.SettingName);
                                bSuccess = false;
                                break;
                        } // The values and types converted okay
                    } 
                    else 
                    {
                        // The setting could not be read from the server, which is traced as an
                        // error and returned as false.
                        TraceTopics.UserSettings.error("Unable to get the value of the setting '{}'", SettingInfo.SettingName);
                        bSuccess = false;
                    }
                }
            }
            catch (Exception exc)
            {
                // Combines the message, any inner exception and the setting name into a single
                // trace entry.
                string exceptionString = "System.Exception caught!\nMessage:" + exc.Message;
                if (exc.InnerException != null)
                {
                    exceptionString += "\nInner exception '" + exc.InnerException.ToString() + "'";
                }
                exceptionString += "\nWhile obtaining the user setting of '" + SettingInfo.SettingName + "'";

                TraceTopics.UserSettings.error("{}", exceptionString);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Accepts every value and never sets ErrorString.
        /// </summary>
        public bool ValidateValue(ISettingInfo SettingInfo, Object CurrentValue, ref string ErrorString)
        {
            bool bSuccess = true;


            return bSuccess;
        }

        /// <summary>
        /// Writes strings in formats that LoadValue can read back. For types not listed, the single
        /// null-entry array created below is still sent.
        /// </summary>
        public bool SaveCurrentValue(ISettingInfo SettingInfo, Object CurrentValue)
        {
            bool bSuccess = true;
            String[] values;
            string DataType;
            DateTime testTime;

            try
            {
                bSuccess = CheckRetrieveSaveState(SettingInfo);

                if (bSuccess)
                {
                    // This one-element array is what the String[] null case and the default case
                    // write.
                    values = new String[1];
                    DataType = SettingInfo.DataType.ToString();
                    switch (DataType)
                    {
                        case "System.Boolean":
                            values = new String[1];
                            // Booleans are stored as "Yes" or "No", and ConvertStringToBool reads
                            // both back.
                            values[0] = ConvertBoolToString(Convert.ToBoolean(CurrentValue));
                            break;
                        case "System.Int32":
                            values = new String[1];
                            values[0] = Convert.ToString(CurrentValue);
                            break;
                        case "System.String":
                            values = new String[1];
                            values[0] = Convert.ToString(CurrentValue);
                            break;
                        case "System.String[]":
                            if (CurrentValue != null)
                            {
                                // The caller's array is sent unchanged. A null value is sent as a
                                // single empty string instead.
                                values = (String[])CurrentValue;
                            }
                            else
                            {
                                values[0] = "";
                            }
                            break;
                        case "System.DateTime":
                            values = new String[1];
                            testTime = Convert.ToDateTime(CurrentValue);
                            // The time is stored as 24-hour "HH:mm": 14:30 becomes "14:30", which
                            // loads back as 14:00, because LoadValue keeps only the hour.
                            values[0] = testTime.ToString("HH:mm");
                            break;
                        default:
                            break;
                    }

                    // A false result from the server write is traced and returned. Only a success
                    // is traced as saved.
                    if (
                        ConnManager.UserSettings.UserSettingsSetValue(SettingInfo.SettingName, values)
                        )
                    {
                        TraceTopics.UserSettings.note("Saved attribute '{}'", SettingInfo.SettingName);
                    }
                    else
                    {
                        TraceTopics.UserSettings.error("Unable to save the value of the setting '{}'", SettingInfo.SettingName);
                        bSuccess = false;
                    }
                }
            }

            catch (Exception exc)
            {
                string exceptionString = "System.Exception caught!\nMessage:" + exc.Message;
                if (exc.InnerException != null)
                {
                    exceptionString += "\nInner exception '" + exc.InnerException.ToString() + "'";
                }
                exceptionString += "\nWhile saving the user setting of '" + SettingInfo.SettingName + "'";

                TraceTopics.UserSettings.error("{}", exceptionString);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Returns true only when the name is neither null nor empty and ConnManager.Connection
        /// exists and reports that it is up. Name problems are traced as errors and connection
        /// problems as warnings. Exceptions are caught and return false.
        /// </summary>
        public bool CheckRetrieveSaveState(ISettingInfo SettingInfo)
        {
            bool bSuccess = false;
            IConnection connection;

            try
            {
                if (SettingInfo.SettingName != null)
                {
                    if (SettingInfo.SettingName != "")
                    {
                        connection = ConnManager.Connection;
                        if (connection != null)
                        {
                            if (ConnManager.Connection.IsConnectionUp() == false)
                            {
                                TraceTopics.UserSettings.warning("Connection is not open to obtain user setting of '{}'", SettingInfo.SettingName);
                                bSuccess = false;
                            }
                            else
                            {
                                bSuccess = true;
                            }
                        }
                        else
                        {
                            TraceTopics.UserSettings.warning("No connection established to obtain setting of '{}'", SettingInfo.SettingName);
                            bSuccess = false;
                        }
                    }
                    else
                    {
                        TraceTopics.UserSettings.error("No setting specified.  Setting name is blank.");
                        bSuccess = false;

                    }
                }
                else
                {
                    TraceTopics.UserSettings.error("No setting specified.  Setting name is null.");
                    bSuccess = false;
                }
            }
            catch (Exception exc)
            {
                string exceptionString = "System.Exception caught!\nMessage:" + exc.Message;
                if (exc.InnerException != null)
                {
                    exceptionString += "\nInner exception '" + exc.InnerException.ToString() + "'";
                }
                exceptionString += "\nWhile checking the connection state for setting retrieval/saving.  SettingName is '" + SettingInfo.SettingName + "'";

                TraceTopics.UserSettings.error("{}", exceptionString);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Produces the "Yes"/"No" strings that SaveCurrentValue stores for Boolean settings.
        /// </summary>
        static public string ConvertBoolToString(bool Value)
        {
            if (Convert.ToBoolean(Value))
            {
                return "Yes";
            }
            else
            {
                return "No";
            }
        }

        /// <summary>
        /// The comparison ignores case because the input is upper-cased first. "yes", "TRUE", "1"
        /// and "-1" give true. "no", "false", "0" and the empty string give false. Other strings
        /// fall through to Convert.ToBoolean.
        /// </summary>
        static public bool ConvertStringToBool(string Value, out bool OutputBool)
        {
            bool convertSuccessful = true;
            switch (Value.ToUpper())
            {
                case "YES":
                case "TRUE":
                case "1":
                case "-1":
                    OutputBool = true;
                    break;
                case "NO":
                case "FALSE":
                case "0":
                case "":
                    OutputBool = false;
                    break;
                default:
                    // Convert.ToBoolean trims surrounding whitespace, so " true " gives true. Text
                    // such as "maybe" throws, which sets the output to false and returns false.
                    try
                    {
                        OutputBool = Convert.ToBoolean(Value);
                    }
                    catch (Exception)
                    {
                        OutputBool = false;
                        convertSuccessful = false;

                        if (Value != null)
                        {
                            TraceTopics.UserSettings.error("Unable to convert the value of '{}' to a boolean.  Defaulting to false.", Value);
                        }
                        else
                        {
                            TraceTopics.UserSettings.error("Unable to convert the value to a boolean because the value was null.  Defaulting to false.");
                        }
                    }
                    break;
            }

            return convertSuccessful;
        }

        // Returns what the setting was set at before we changed it from datasets
        public object InitialLoadedValue
        {
            // Returns null until a value has been read. After that it returns the clone made by
            // the last successful read, as a String[] stored in an object.
            get
            {
                return m_valuesReadInFromDS;
            }
        }
    }
}
