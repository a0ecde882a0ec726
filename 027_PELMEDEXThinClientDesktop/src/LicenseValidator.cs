using System;
using System.Collections.Generic;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ThinClient.Attributes;
using System.Reflection;
using PELMEDEX.Reflection;

namespace PELMEDEX.ThinClient.Desktop
{
    /// <summary>
    /// Caches pass and fail results per license name until the session next comes up. Only answers
    /// from a successful provider call are cached.
    /// </summary>
    public class LicenseValidator : ILicenseValidator
    {
        private readonly Session _Session;
        private readonly Dictionary<string, bool> _LicenseCache;
        private ILicense _LicenseProvider;

        public LicenseValidator(Session session)
        {
            Guard.ArgumentNotNull(session, "session");

            _Session = session;
            // Case-insensitive, so "Foo" and "foo" share one cache entry.
            _LicenseCache = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

            // If the session is not up yet, _LicenseProvider stays null; any uncached check then
            // throws inside Validate and is reported as false.
            if (_Session.ConnectionState == IceLib.Connection.ConnectionState.Up)
                InitializeLicenseProvider();

            _Session.ConnectionStateChanged += OnConnectionStateChanged;
        }

        /// <summary>
        /// Reinitializes the license provider when the session comes back up.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Only the transition to Up acts; going down keeps both the cache and the old
            // provider.
            switch (_Session.ConnectionState)
            {
                case IceLib.Connection.ConnectionState.Up:
                    InitializeLicenseProvider();
                    break;
            }
        }

        /// <summary>
        /// Clears the license cache and gets a new reference to the license provider.
        /// </summary>
        private void InitializeLicenseProvider()
        {
            TraceTopics.Desktop.status("Initializing the license provider - clearing the local cache and getting a new reference to ILicense");

            // Get rid of any cached objects
            _LicenseCache.Clear();

            // Get a new copy of the license provider
            _LicenseProvider = ServiceLocator.Current.GetInstance<ILicense>();
        }

        /// <summary>
        /// Validates the license for the specified type T against STS.
        /// The required license names are taken from the <see cref="RequiredLicenseAttribute" /> attributes of the type.
        /// </summary>
        /// <typeparam name="T">Type to validate.</typeparam>
        /// <returns>True if the license check passes, or no license is required.</returns>
        public bool Validate<T>() where T : class
        {
            return Validate(typeof(T));
        }

        /// <summary>
        /// Validates the specified object against STS.
        /// The required license names are taken from the <see cref="RequiredLicenseAttribute" /> attributes of its type.
        /// </summary>
        /// <param name="obj">An object to validate.</param>
        /// <returns>True if the license check passes, or no license is required.</returns>
        public bool Validate(object obj)
        {
            // A null object is invalid, whereas a type with no attributes is valid.
            return obj != null && Validate(obj.GetType());
        }

        /// <summary>
        /// Validates the specified type, using the names of its <see cref="RequiredLicenseAttribute" /> attributes as the license request.
        /// </summary>
        /// <param name="type">Type to validate.</param>
        /// <returns>True if the license check passes, or no license is required.</returns>
        private bool Validate(Type type)
        {
            // Inherited attributes count, so a subclass also needs every license of its base
            // types.
            var requiredLicenses = ReflectionUtilities.GetCustomAttributes<RequiredLicenseAttribute>(type, true);

            if (requiredLicenses == null || requiredLicenses.Length == 0)
            {
                TraceTopics.Desktop.status("No required licenses are listed for the type {}, it is valid", type);
                return true;
            }

            // Piece together the names of the licenses to test
            var licenses = new List<string>();
            foreach (var requiredLicense in requiredLicenses)
                licenses.Add(requiredLicense.LicenseName);

            return Validate(licenses.ToArray());
        }

        /// <summary>
        /// Validates one or more license requests against STS.
        /// </summary>
        /// <param name="licenses">One or more license names to test.</param>
        /// <returns>True when all specified licenses succeeded validation, false otherwise.</returns>
        public bool Validate(params string[] licenses)
        {
            // An empty list is invalid here, unlike a type without attributes. Validate(Type)
            // never passes an empty array.
            if (licenses == null || licenses.Length == 0)
            {
                TraceTopics.Desktop.status("No licenses to check, not valid");
                return false;
            }

            try
            {
                TraceTopics.Desktop.status("Validating license strings: {}", StringUtilities.Join(", ", licenses));

                // Get licenses that need to be checked with STS
                string[] licenseRequests;

                // Check the any cached license values
                if (ValidateCachedLicenses(licenses, out licenseRequests) != true)
                {
                    TraceTopics.Desktop.status("At least some licenses were cached, and were not valid");
                    return false;
                }

                TraceTopics.Desktop.status("If any licenses were cached, they are valid. Continuing to check for any non-cached licenses.");

                // If there are no licenses left to validate, the license is valid
                if (licenseRequests.Length == 0)
                {
                    TraceTopics.Desktop.status("There aren't any remaining non-cached licenses, the license check is valid");
                    return true;
                }

                // Create a unique request for any remaining licenses that haven't been cached
                LicenseRequest[] requests = BuildLicenseRequests(licenseRequests);

                bool[] results;

                // Request all the uncached license checks at once
                if (_LicenseProvider.RequestLicenses(requests, out results))
                {
                    var valid = true;

                    // Cache the results, valid becomes false if any license failed
                    for (var i = 0; i < results.Length; i++)
                    {
                        // Failures are cached too and keep failing until the session reconnects.
                        _LicenseCache[requests[i].Name] = results[i];

                        if (results[i] != true)
                        {
                            TraceTopics.Desktop.status("License {} failed license check", requests[i].Name);
                            // Keeps looping so every answer is cached, not just those before the
                            // first failure.
                            valid = false;
                        }
                    }

                    TraceTopics.Desktop.status("All {} non-cached licenses validated", licenseRequests.Length);
                    return valid;
                }
            }
            catch (Exception e)
            {
                // Entries written before the exception stay cached.
                TraceTopics.Desktop.exception(e, "Error validating licenses, returning FALSE");
            }

            // The check failed, either an exception occurred or
            // the provider.RequestLicenses method returned false
            return false;
        }

        /// <summary>
        /// Validates the cached licenses.
        /// </summary>
        /// <param name="licenses">The licenses requested for validation.</param>
        /// <param name="nonCachedLicenses">An out paramater containing all licenses that aren't cached.</param>
        /// <returns>False if any cached licenses are invalid.</returns>
        private bool ValidateCachedLicenses(string[] licenses, out string[] nonCachedLicenses)
        {
            // Assigned first so the out value is never null, even on an early return.
            nonCachedLicenses = new string[0];

            if (licenses == null || licenses.Length == 0)
            {
                TraceTopics.Desktop.status("No licenses specified, nothing to validate.");
                return false;
            }

            // Start with all the requested licenses, and throw the ones we already know exist out
            var checkLicenses = new List<string>(licenses);

            // Example: cache A=true, C=false, request {A, B, C}: A is dropped, B is skipped, and C
            // returns false. Without C, B alone is left to request.
            foreach (var licenseName in licenses)
            {
                bool isValid;

                if (_LicenseCache.TryGetValue(licenseName, out isValid) != true)
                    continue;

                // Invalid, we can return right now
                if (isValid != true)
                {
                    TraceTopics.Desktop.status("The license for {} is not valid (found in cache)", licenseName);
                    return false;
                }

                // The license is valid, so it doesn't need to be checked again
                checkLicenses.Remove(licenseName);
            }

            TraceTopics.Desktop.status("Cached licenses were valid. Returning {} non-cached licenses to validate.", checkLicenses.Count);
            nonCachedLicenses = checkLicenses.ToArray();
            return true;
        }

        /// <summary>
        /// Builds the <see cref="LicenseRequest"/> objects out of the specified license strings.
        /// </summary>
        /// <param name="licenses">Licenses to request.</param>
        /// <returns>All license requests, but no values.</returns>
        private static LicenseRequest[] BuildLicenseRequests(string[] licenses)
        {
            var requests = new List<LicenseRequest>();

            // Keeps order and duplicates, so each request index matches the input index.
            foreach (var license in licenses)
                requests.Add(new LicenseRequest(license));

            return requests.ToArray();
        }
    }
}
