using System;
using PELMEDEX.ThinClient.ClientLib;


namespace PELMEDEX.ThinClient.ClientLib
{
    /// <summary>
    /// This is a helper class used to perform runtime checking for .NET Framework Version 2.
    /// </summary>
    public static class VersionCheck
    {
        /// <summary>
        /// Returns true only if Environment.Version is at least 2.0.50727.42. A null version, a
        /// lower version or any exception returns false.
        /// </summary>
        public static bool CheckDotNetVersion()
        {
            bool rt = false;
            //Store the minimum supported .NET version required.
            Version minimumSupportedVersion = new Version(2, 0, 50727, 42);
            
            // The try block is the body of the using, so the trace scope stays open while the
            // exception is logged.
            using (ScopeTrace ts = TraceTopics.ThinClient.scope("CheckDotNetVersion"))
            try
            {
                    //Obtain the current .NET runtime environment version.
                    TraceTopics.ThinClient.verbose("Obtaining .NET runtime environment version.");
                    Version currentDotNetVersion = Environment.Version;

                    //Verify the current .NET runtime environment version is valid.
                    if (currentDotNetVersion != null)
                    {
                        TraceTopics.ThinClient.always("Retrieved .NET Version {}", currentDotNetVersion.ToString());

                        //Verify the required minimum supported .NET version is running.
                        rt = (currentDotNetVersion >= minimumSupportedVersion);

                        //Record the found .NET
                        if (!rt)
                        {
                            TraceTopics.ThinClient.error("The minimum supported .NET runtime is not running.  Needs to be Microsoft .NET Ver. {} or later", minimumSupportedVersion.ToString());
                        }
                    }
                    else
                    {
                        //Log some information about the version issue.
                        TraceTopics.ThinClient.error("No .NET runtime version information returned.  Unable to verify we are running under Ver. {} or later.", minimumSupportedVersion.ToString());
                    }

                }
                catch(Exception ex)
                {
                    // Exceptions are logged rather than rethrown, so the caller sees only false.
                    TraceTopics.ThinClient.exception(ex, "Exception caught in CheckDotNetVersion");
                }

            return rt;
        }

    }

}
