using System;
using PELMEDEX.ThinClient.Desktop;
using System.Collections;
using System.Collections.Generic;
using PELMEDEX.ThinClient.Common;
using System.Timers;
using System.Threading;

namespace PELMEDEX.ThinClient.Desktop
{
    public class ProfileManager : IConnManagerCallback
	{
        #region Singleton related

        private static readonly Object padlock = new Object();
        private static ProfileManager _myInstance;

        public static void Initialize(string p_strRootNamespace)
        {
            TraceTopics.Desktop.note("new ProfileManager root namespace:{}", p_strRootNamespace);
            RootNamespace = p_strRootNamespace;
            // RootNamespace must be set before the instance is created, because NewConn reads it
            // when a connection comes up.
            ProfileManager temp = ProfileManager.Instance;
        }

        public static ProfileManager Instance
        {
            get
            {
                lock (padlock)
                {
                    if (_myInstance == null)
                    {
                        _myInstance = new ProfileManager();
                    }
                    return _myInstance;
                }
            }
        }

        /// <summary>
        /// The save timer starts disabled; ProfileChanged restarts it on each change, so one save
        /// follows five seconds of quiet.
        /// </summary>
        private ProfileManager()
        {
            // subscribes us to conn manager
            ConnManager.Subscribe(this);

            _timerSave = new System.Timers.Timer();
            // initialize the save timer, but don't let it enable it until we get some operations
            _timerSave.Enabled = false;
            // Milliseconds; System.Timers.Timer is auto-reset by default, so Save's Stop ends the
            // repeats.
            _timerSave.Interval = 5000;
            _timerSave.Elapsed += new ElapsedEventHandler(_timerSave_Elapsed);
        }
        #endregion // singleton

        #region Public properties

        /// <summary> Sets the namespace to be applied for all operations. </summary>
        public static string RootNamespace
        {
            get { return _strRootNamespace; }
            set { _strRootNamespace = value; }
        }

        public static bool GetValue(string p_Namespace, string p_Name, out string p_Value)
        {
            // make sure connection manager is alive since everything below relies
            if (!ConnManagerCheck())
            {
                p_Value = string.Empty;
                return false;
            }

            // Names are scoped as RootNamespace + "/" + p_Namespace, e.g. "Root/Pages" for
            // namespace "Pages".
            return ConnManager.Profile.ProfileGetValue(RootNamespace + "/" + p_Namespace, p_Name, out p_Value);
        }

        public static bool GetValues(string p_Namespace, string p_Name, out string[] p_Values)
        {
            // make sure connection manager is alive since everything below relies
            if (!ConnManagerCheck())
            {
                p_Values = null;
                return false;
            }

            return ConnManager.Profile.ProfileGetValues(RootNamespace + "/" + p_Namespace, p_Name, out p_Values);
        }

        public static bool	SetValue(string p_Namespace, string p_Name, string p_Value)
        {
            if (!ConnManagerCheck())
            {
                return false;
            }

            return ConnManager.Profile.ProfileSetValue(RootNamespace + "/" + p_Namespace, p_Name, p_Value);
        }

       public static bool SetValues(string p_Namespace, string p_Name, IList p_Values)
        {
            // Checks ConnManager.Valid rather than ConnManagerCheck, unlike the other accessors.
            if (!ConnManager.Valid)
            {
                return false;
            }

            return ConnManager.Profile.ProfileSetValues(RootNamespace + "/" + p_Namespace, p_Name, p_Values);
        }

        public static bool DeleteProfile(string p_Namespace)
        {
            // make sure connection manager is alive since everything below relies
            if (!ConnManagerCheck())
            {
                return false;
            }

            return ConnManager.Profile.DeleteProfile(RootNamespace + "/" + p_Namespace);
        }

        public static bool DeleteProfile(string p_Namespace, string p_Name)
        {
            // make sure connection manager is alive since everything below relies
            if (!ConnManagerCheck())
            {
                return false;
            }

           return ConnManager.Profile.DeleteProfile(RootNamespace + "/" + p_Namespace, p_Name);
        }

        #endregion // Public Properties


        #region Private Properties
        /// <summary> Checks with ConnManager to see if it is up (and thinks it should be). </summary>
        static private bool ConnManagerCheck()
        {
            if (ConnManager.Up == false)
            {
                return false;
            }

            return true;
        }
        #endregion // private properties

        #region IConnManagerCallback interface implementation

        /// <summary>
        /// Restarting on every change debounces saves; a steady run of changes keeps delaying the
        /// save.
        /// </summary>
        private void ProfileChanged(DateTime p_OldestChange, int p_Changes, int p_Deletes)
        {
            // reset our timer (if this is still changing, don't save yet)
            _timerSave.Stop();
            _timerSave.Start();
        }

        public void Save()
        {
            if (ConnManager.Up)
            {
                ConnManager.Profile.SetProfileInfo();
            } // end if
            _timerSave.Stop();
        }

        //
        // IConnManagerCallback implementation
        //

        /// <summary> Support for IConnManagerCallback interface.  Re-subscribes from profiles. </summary>
        public void NewConn()
        {
            if (ConnManager.Up)
            {
                ConnManager.Profile.GetProfileInfo(_strRootNamespace, true);
                // gets called if the profile changes.
                ConnManager.Profile.ProfileChanged += new ProfileChangedEvent(ProfileChanged);
            }
        }


        /// <summary> Support for IConnManagerCallback interface. </summary>
        public void ConnUp()
        {
            Save();
        }


        /// <summary> Support for IConnManagerCallback interface. </summary>
        public void ConnDown()
        {
        }


        /// <summary> Support for IConnManagerCallback interface. </summary>
        public void ConnKilled()
        {
            Save();
        }
        #endregion // IConnManagerCallback

        /// <summary>
        /// Runs on a thread-pool thread, because System.Timers.Timer has no SynchronizingObject
        /// here.
        /// </summary>
        private void _timerSave_Elapsed(object sender, ElapsedEventArgs e)
        {
            using (TraceTopics.Desktop.scope("ProfileManager saving"))
            {
                Save();
            }
        }

        #region Static help
        /// <summary>
        /// Empty or unparsable text gives defaultValue; a null value throws inside the try and also
        /// gives defaultValue.
        /// </summary>
        public static bool ToBool(string value, bool defaultValue)
        {
            try
            {
                if (value.Length == 0)
                {
                    return defaultValue;
                }
                else if (string.Compare(value, "true", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return true;
                }
                else if (string.Compare(value, "false", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return false;
                }
                else
                {
                    return bool.Parse(value);
                }
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Parses with the current culture; empty, null, invalid or overflowing text all give
        /// defaultValue.
        /// </summary>
        public static int ToInt(string value, int defaultValue)
        {
            try
            {
                if (value.Length > 0)
                {
                    return int.Parse(value);
                }
            }
            catch
            {
                // eat this
            }

            return defaultValue;
        }
        #endregion Static help

        private System.Timers.Timer _timerSave;
        static string _strRootNamespace;
    }
}
