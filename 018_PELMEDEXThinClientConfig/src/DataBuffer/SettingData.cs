using System;
using System.Collections.Generic;

namespace PELMEDEX.ThinClient.Config.DataBuffer
{
    // Contains the ISettingInfo and some stuff common for the derived classes and
    // some accessors for the common set stuff implemented in derived classes making
    // type determinate false.
    public class SettingData : ISettingInfo
    {
        /// <summary>
        /// Tracing of setting values is on unless a caller turns it off with SetTraceSettingValues.
        /// </summary>
        bool m_bTraceSettingValues = true;  // Whether or not setting changes are traced
        string m_settingName = "";

        /// <summary>
        /// This placeholder is never handed out. GetCurrentValue checks m_bCurrentValueSet first
        /// and returns false until a value of the right type has been stored.
        /// </summary>
        private object m_currentValue = new Object();
        private bool m_bCurrentValueSet = false;

        private object m_defaultValue = new Object();
        private bool m_bDefaultValueSet = false;

        /// <summary>
        /// Filled only by the first successful SetCurrentValue after construction or after a name
        /// change. It may share a reference with m_currentValue.
        /// </summary>
        private object m_originalValue = new Object();

        System.Type m_type = null;

        public bool UseCaseInsensitiveDirtyCompares = false;

        #region ISettingInfo Members

        public bool TraceSettingValues
        {
            get
            {
                return m_bTraceSettingValues;
            }
        }

        public void SetTraceSettingValues(bool TraceValues)
        {
            m_bTraceSettingValues = TraceValues;
        }

        public void SetType(System.Type type)
        {
            m_type = type;
        }

        /// <summary>
        /// Both null compare equal, and exactly one null compares unequal. With no comparison type
        /// the values count as equal, so a buffer whose type was never set never reports itself
        /// modified.
        /// </summary>
        private bool AreValuesEqual(Object Value1, Object Value2, System.Type CompareAsType, bool IgnoreCase)
        {
            if(Value1 == null && Value2 == null)
                return true;
            else if (Value1 == null)
                return false;
            else if(Value2 == null)
                return false;

            if(CompareAsType != null)
            {
                // Arrays must match in length and then element by element. For example {"a","b"}
                // against {"A","b"} is equal only when IgnoreCase is true.
                if (CompareAsType.IsArray == true)
                {
                    System.Array array1 = (Array)Value1;
                    System.Array array2 = (Array)Value2;

                    if (array1.Length == array2.Length)
                    {
                        System.Object my, tz;
                        for (int i = 0; i < array1.Length; i++)
                        {
                            my = array1.GetValue(i);
                            tz = array2.GetValue(i);

                            // Check the variables to see if they are null
                            if (my != null && tz != null)
                            {
                                // Since this is a string array, use our own
                                // string comparison utility.
                                if(CompareAsType.ToString() == "System.String" || CompareAsType.ToString() == "System.String[]")
                                {
                                    int compareResult = String.Compare(System.Convert.ToString(my),
                                        System.Convert.ToString(tz), IgnoreCase);
                                    
                                    if(compareResult != 0)
                                        return false;
                                } 
                                else if (my.Equals(tz) == false) 
                                {
                                    return false;
                                }
                            } 
                            else if (my == null && tz != null || 
                                my != null && tz == null) 
                            {
                                return false;
                            }
                        }
                    } 
                    else 
                    {
                        return false;
                    }
                } 
                else 
                {
                    // Scalars are dispatched on the type's full name. Only Boolean, Int32, String
                    // and DateTime are supported, and any other type counts as unequal.
                    switch (CompareAsType.ToString())
                    {
                        case "System.Boolean":
                            return System.Convert.ToBoolean(Value1) == System.Convert.ToBoolean(Value2);
                        case "System.Int32":
                            return System.Convert.ToInt32(Value1) == System.Convert.ToInt32(Value2);
                        case "System.String":
                            {
                                // Check the utility compare function to see if
                                // the string compare is okay for the passed in
                                // case sensitivity.
                                int compareResult = 
                                    String.Compare(System.Convert.ToString(Value1), 
                                    System.Convert.ToString(Value2), IgnoreCase);
                                
                                return compareResult == 0;
                            }
                        case "System.DateTime":
                            return System.Convert.ToDateTime(Value1) == System.Convert.ToDateTime(Value2);
                        default:
                            TraceTopics.UserSettings.error("SettingData::AreValuesEqual being called for unsupported data type of '{}'.  Returning false.", CompareAsType.ToString());
                            return false;
                    }
                }
            }

            return true;
        }

        public bool ShouldDisplayAsModified(Object checkVal)
        {
            return ShouldDisplayAsModifiedEx(checkVal, false);
        }

        /// <summary>
        /// Compares a candidate value, such as one from an editor, against the original rather than
        /// the current value. It is false until a type is known and a current value exists.
        /// </summary>
        public bool ShouldDisplayAsModifiedEx(Object checkVal, bool IgnoreCase)
        {
            if (m_type != null && m_bCurrentValueSet && !AreValuesEqual(checkVal, m_originalValue, m_type, IgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dirty means the current value differs from the value captured at the first set or at the
        /// last SaveCurrentToOriginal. Case is ignored when UseCaseInsensitiveDirtyCompares is set.
        /// </summary>
        public bool IsModified
        {
            get
            {
                return 
                    m_bCurrentValueSet && 
                    !AreValuesEqual(m_currentValue, m_originalValue, m_type, this.UseCaseInsensitiveDirtyCompares); 
            }
        }

        /// <summary>
        /// The value's runtime type must equal m_type exactly. For example a boxed long given to an
        /// Int32 buffer returns false and leaves the default unchanged.
        /// </summary>
        protected bool SetDefaultValue(Object DefaultValue)
        {
            if (DefaultValue.GetType() == m_type)
            {
                m_defaultValue = DefaultValue;
                m_bDefaultValueSet = true;
                return true;
            }
            return false;
        }

        protected bool GetDefaultValue(ref Object DefaultValue)
        {
            if (m_bDefaultValueSet)
            {
                DefaultValue = m_defaultValue;
                return true;
            }
            return false;
        }

        public bool IsDefaultValueSet()
        {
            return m_bDefaultValueSet;
        }

        /// <summary>
        /// Same exact-type rule as SetDefaultValue. The first accepted value also becomes the
        /// original, and later calls change only the current value.
        /// </summary>
        protected bool SetCurrentValue(Object CurrentValue)
        {
            if (CurrentValue.GetType() == m_type)
            {
                m_currentValue = CurrentValue;
                // After a SettingName change clears the flag, the next set re-captures the
                // original. A value loaded for the new name is therefore not shown as modified.
                if (m_bCurrentValueSet == false)
                {
                    // A control whose load failed shows its default, so the default is the original the user's first change is compared to.
                    m_originalValue = m_bDefaultValueSet ? m_defaultValue : CurrentValue;
                    m_bCurrentValueSet = true;
                }
                return true;
            }
            return false;
        }

        // Gets whatever the current value is.  If the value has not been set,
        // then it will return false, and CurrentValue is left unchanged.
        protected bool GetCurrentValue(ref Object CurrentValue)
        {
            if (m_bCurrentValueSet)
            {
                CurrentValue = m_currentValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the original value.
        /// </summary>
        protected bool GetOriginalValue(ref Object OriginalValue)
        {
            // The original exists only once a current value has been set, so it shares the same
            // flag.
            if (m_bCurrentValueSet)
            {
                OriginalValue = m_originalValue;
                return true;
            }
            return false;
        }

        public bool IsCurrentValueSet()
        {
            return m_bCurrentValueSet;
        }

        public bool IsOriginalValueSet()
        {
            return m_bCurrentValueSet;
        }

        /// <summary>
        /// Call after a successful save so that IsModified becomes false for the value just stored.
        /// It returns false when no current value exists.
        /// </summary>
        public virtual bool SaveCurrentToOriginal()
        {
            if (m_bCurrentValueSet)
            {
                m_originalValue = m_currentValue;
                return true;
            }
            return false;
        }

        public string SettingName
        {
            get
            {
                return m_settingName;
            }
            set
            {
                bool needToClearCurrent = false;
                // Assigning the same name again does nothing and keeps the current value. Any
                // different name, including null, counts as a change.
                if (m_settingName != null)
                {
                    if (m_settingName.CompareTo(value) != 0)
                    {                       
                        needToClearCurrent = true;
                    }
                }
                else
                {
                    if ((object)value != null)
                    {                       
                        needToClearCurrent = true;
                    }
                }

                // Indicate the current value has not been set since the two values do not match
                // This is important here because the treeview control manages this item as a
                // common derived class, and when it attaches the current setting control, we may
                // not know important things about it, like it's data type that it will manage.  If
                // we don't know it's type at the point of the control being attached by the attach
                // call, then we don't know what the TreeNode should be displaying for it's text since
                // it can't be done until we know it's data type and associated current value.
                if (needToClearCurrent)
                {
                    m_settingName = value;
                    if (m_bCurrentValueSet == true)
                    {
                        // Only the flag is cleared, not the stored objects. The getters report
                        // "not set" until a new value arrives.
                        m_bCurrentValueSet = false;
                    }
                }        
            }
        }

        public System.Type DataType
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Points current back at the original object. It returns false, and changes nothing, when
        /// the values already compare equal or no current value was set.
        /// </summary>
        public virtual bool RevertToOriginal()
        {
            if (IsModified)
            {
                m_currentValue = m_originalValue;
                return true;
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Get/Save class for storing/retrieving boolean data type
    /// </summary>
    public class BoolSettingData : SettingData
    {
        public BoolSettingData()
        {
            // Resolves to typeof(bool), which a boxed bool matches exactly in SetDefaultValue and
            // SetCurrentValue.
            SetType(Type.GetType("System.Boolean"));
        }

        public bool SetDefaultBoolValue(Boolean DefaultValue)
        {
            return SetDefaultValue(DefaultValue);
        }

        public bool GetDefaultBoolValue(ref Boolean DefaultValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the DefaultValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyDefaultValue = new Object();
            // When no default was set, the caller's variable is left as it was and false is
            // returned.
            if (GetDefaultValue(ref MyDefaultValue))
            {
                DefaultValue = (bool)MyDefaultValue;
                return true;
            }
            return false;
        }

        public bool SetCurrentBoolValue(Boolean NewValue)
        {
            return SetCurrentValue(NewValue);
        }

        public bool GetCurrentBoolValue(ref Boolean CurrentValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the CurrentValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyCurrentValue = new Object();
            if (GetCurrentValue(ref MyCurrentValue))
            {
                CurrentValue = (bool)MyCurrentValue;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Data type class for handling a typical int data type
    /// </summary>
    public class Int32SettingData : SettingData
    {
        public Int32SettingData()
        {
            SetType(Type.GetType("System.Int32"));
        }

        public bool SetDefaultInt32Value(Int32 DefaultValue)
        {
            return SetDefaultValue(DefaultValue);
        }

        public bool GetDefaultInt32Value(ref Int32 DefaultValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the DefaultValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyDefaultValue = new Object();
            if (GetDefaultValue(ref MyDefaultValue))
            {
                DefaultValue = (Int32)MyDefaultValue;
                return true;
            }
            return false;
        }

        public bool SetCurrentInt32Value(Int32 NewValue)
        {
            return SetCurrentValue(NewValue);
        }

        public bool GetCurrentInt32Value(ref Int32 CurrentValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the CurrentValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyCurrentValue = new Object();
            if (GetCurrentValue(ref MyCurrentValue))
            {
                CurrentValue = (Int32)MyCurrentValue;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Handles the storage requirements for the DateTime data type
    /// </summary>
    public class DateTimeSettingData : SettingData
    {
        public DateTimeSettingData()
        {
            SetType(Type.GetType("System.DateTime"));
        }
        public bool SetDefaultDateTimeValue(DateTime DefaultValue)
        {
            return SetDefaultValue(DefaultValue);
        }
        public bool GetDefaultDateTimeValue(ref DateTime DefaultValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the DefaultValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyDefaultValue = new Object();
            if (GetDefaultValue(ref MyDefaultValue))
            {
                DefaultValue = (DateTime)MyDefaultValue;
                return true;
            }
            return false;
        }

        public bool SetCurrentDateTimeValue(DateTime NewValue)
        {
            return SetCurrentValue(NewValue);
        }
        public bool GetCurrentDateTimeValue(ref DateTime CurrentValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the CurrentValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyCurrentValue = new Object();
            if (GetCurrentValue(ref MyCurrentValue))
            {
                CurrentValue = (DateTime)MyCurrentValue;
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// This handles string array type storage requirements
    /// </summary>
    public class StringArraySettingData : SettingData
    {
        public StringArraySettingData()
        {
            // The full name "System.String[]" is also the key that AreValuesEqual and the data
            // manager switch on.
            SetType(Type.GetType("System.String[]"));
        }
        public bool SetDefaultStringArrayValue(string[] DefaultValue)
        {
            return SetDefaultValue(DefaultValue);
        }
        public bool GetDefaultStringArrayValue(ref string[] DefaultValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the DefaultValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyDefaultValue = new Object();
            if (GetDefaultValue(ref MyDefaultValue))
            {
                DefaultValue = (string[])MyDefaultValue;
                return true;
            }
            return false;
        }

        public bool ClearCurrentValue()
        {
            // Clearing stores an empty array, so the value still counts as set. If nothing was set
            // before, the empty array also becomes the original.
            return SetCurrentStringArrayValue(new string[0]);

        }

        public bool GetOriginalStringArrayValue(ref string[] OriginalValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the UpstreamValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyOriginalValue = new Object();
            // The stored array is returned by reference, so writing into it alters the recorded
            // original.
            if (GetOriginalValue(ref MyOriginalValue))
            {
                OriginalValue = (string[])MyOriginalValue;
                return true;
            }
            return false;
        }

        public bool SetCurrentStringArrayValue(string[] NewValue)
        {
            return SetCurrentValue(NewValue);
        }

        /// <summary>
        /// Builds a new array one element longer instead of editing in place. The current array may
        /// be the same object as the original, and an in-place edit would hide the change from
        /// IsModified. For example {"a"} plus null gives {"a",""}. It returns false when no current
        /// value exists yet.
        /// </summary>
        public bool AppendString(string NewString)
        {
            Object MyCurrentValue = new Object();
            if(GetCurrentValue(ref MyCurrentValue))
            {
                string[] currentStrings = (string[]) MyCurrentValue;

                string[] newCurrentStrings = new string[currentStrings.Length+1];
                currentStrings.CopyTo(newCurrentStrings, 0);

                if(NewString != null)
                    newCurrentStrings[currentStrings.Length] = NewString;
                else
                    newCurrentStrings[currentStrings.Length] = "";

                return SetCurrentStringArrayValue(newCurrentStrings);
            } 
            return false;
        }

        public bool GetCurrentStringArrayValue(ref string[] CurrentValue)
        {
            // Check for the bad assumption that someone is attempting to access
            // the CurrentValue property.  We need to be sure we have the correct value stored
            // in there in the case that the caller specified another variable as their managing
            // value prior to this.  Otherwise, since this is by reference, the caller's value will
            // always be null unless they explicitly set the value.
            Object MyCurrentValue = new Object();
            if (GetCurrentValue(ref MyCurrentValue))
            {
                // This is the stored array itself. Edits should go through
                // SetCurrentStringArrayValue with a new array so the original stays intact.
                CurrentValue = (string[])MyCurrentValue;
                return true;
            }
            return false;
        }
    }
}
