/*
 * Builds an individual's display name from resource format strings: first and last name, plus the
 * organization name when requested and present.
 */
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    internal static class DisplayHelpers
    {
        public static string GenerateIndividualDisplayName(IndividualView individual, bool bIncludeOrgName)
        {
            Guard.ArgumentNotNull(individual, "individual");

            // A null or empty organization name falls back to the two-name format even when
            // bIncludeOrgName is true.
            if (bIncludeOrgName && !string.IsNullOrEmpty(individual.OrganizationName))
            {
                return string.Format(Resources.IndividualDisplayNameFormatWithOrganization, individual.FirstName, individual.LastName,
                    individual.OrganizationName);
            }

            return string.Format(Resources.IndividualDisplayNameFormatWithoutOrganization, individual.FirstName, individual.LastName);
        }
    }
}
