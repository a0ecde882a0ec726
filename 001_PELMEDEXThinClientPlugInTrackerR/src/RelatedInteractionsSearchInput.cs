/*
 * Builds the text form of a related-interactions search. The constructor checks the date range,
 * stores each argument, and converts both dates to invariant-culture text straight away. ToString
 * then emits semicolon-terminated key=value clauses in a fixed order. The three external id
 * clauses appear only when their id is non-empty, and the internal-individual clause appears only
 * when its flag is set. Every other clause is always written, with booleans as 1 or 0 and the
 * entity type as its integer value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    class RelatedInteractionsSearchInput
    {
        #region Constants
        /// <summary>
        /// In each template, {0} is the value. Id templates wrap it in double quotes; the numeric
        /// templates below do not.
        /// </summary>
        static readonly string EXTERNAL_INDIV_ID_CLAUSE = "ExtIndivID=\"{0}\";";
        static readonly string EXTERNAL_ORG_ID_CLAUSE = "ExtOrgID=\"{0}\";";
        static readonly string EXTERNAL_LOC_ID_CLAUSE = "ExtLocID=\"{0}\";";
        static readonly string IC_USER_INDIV_ID_CLAUSE = "ICUserIndivID=\"{0}\";";
        static readonly string ENTITY_TYPE_CLAUSE = "EntityType={0};";
        static readonly string MAX_ROWS_CLAUSE = "MaxRows={0};";
        static readonly string IS_TRACKER_ADMIN_CLAUSE = "IsTrackerAdmin={0};";
        static readonly string ALLOW_PRIVATE_INTX_CLAUSE = "AllowPrivateIntx={0};";
        /// <summary>
        /// {0} and {1} receive the start and end dates already formatted by FormatDate.
        /// </summary>
        static readonly string DATE_RANGE_CLAUSE = "DATETIMERANGE=[{0},{1}];";
        static readonly string INDIV_IS_INTERNAL_CLAUSE = "SEARCHBYINTERNALINDIV={0};";
        #endregion

        #region Private Fields
        private string _ExternalIndividualId;
        private string _ExternalOrganizationId;
        private string _ExternalLocationId;
        private string _ICUserIndividualId;
        private RelatedInteractionsEntityType _EntityType;
        /// <summary>
        /// Both dates are kept as formatted text because only that text form is used later, in
        /// ToString.
        /// </summary>
        private string _StartDateTime;
        private string _EndDateTime;
        private int _MaxNumberInteractionsToReturn;
        private bool _IsTrackerAdmin;
        private bool _IncludePrivateInteractions;
        private bool _isIndivToSearchInternal;
        #endregion

        #region Constructor
        public RelatedInteractionsSearchInput(string externalIndividualId, string externalOrganizationId, string externalLocationId,
            string icUserIndividualId, RelatedInteractionsEntityType entityType, DateTime startDateTime, DateTime endDateTime, int maxNumberInteractionsToReturn,
            bool isTrackerAdmin, bool includePrivateInteractions, bool isIndivToSearchInternal)
        {
            // Equal start and end dates are accepted; only a start later than the end throws.
            if (startDateTime > endDateTime)
            {
                throw new ArgumentException("startDateTime must be less then endDateTime");
            }
            _ExternalIndividualId = externalIndividualId;
            _ExternalOrganizationId = externalOrganizationId;
            _ExternalLocationId = externalLocationId;
            _ICUserIndividualId = icUserIndividualId;
            _EntityType = entityType;
            _StartDateTime = FormatDate(startDateTime);
            _EndDateTime = FormatDate(endDateTime);
            _MaxNumberInteractionsToReturn = maxNumberInteractionsToReturn;
            _IsTrackerAdmin = isTrackerAdmin;
            _IncludePrivateInteractions = includePrivateInteractions;
            _isIndivToSearchInternal = isIndivToSearchInternal;
        }
        #endregion

        #region Private Methods
        private string FormatDate(DateTime startDateTime)
        {
            // Used for both the start and the end date. The escaped separators and the invariant
            // culture keep the output independent of the machine's culture. The result is a
            // four-digit year, two-digit month and day, a 24-hour clock and three-digit
            // milliseconds, in the shape yyyy-MM-dd HH:mm:ss.fff.
            return startDateTime.ToString("yyyy\\-MM\\-dd HH\\:mm\\:ss\\.fff", CultureInfo.InvariantCulture);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Example: external individual id "42", user id "7", entity type Contact, 50 rows, not
        /// admin, private interactions allowed and no internal flag give
        /// ExtIndivID="42";ICUserIndivID="7";EntityType=1;MaxRows=50;IsTrackerAdmin=0;AllowPrivateIntx=1;DATETIMERANGE=[start,end];
        /// </summary>
        public override string ToString()
        {
            var searchString = new StringBuilder();

            if (!string.IsNullOrEmpty(_ExternalIndividualId))
            {
                searchString.Append(string.Format(EXTERNAL_INDIV_ID_CLAUSE, _ExternalIndividualId));
            }

            if (!string.IsNullOrEmpty(_ExternalOrganizationId))
            {
                searchString.Append(string.Format(EXTERNAL_ORG_ID_CLAUSE, _ExternalOrganizationId));
            }

            if (!string.IsNullOrEmpty(_ExternalLocationId))
            {
                searchString.Append(string.Format(EXTERNAL_LOC_ID_CLAUSE, _ExternalLocationId));
            }

            // This clause is written even when the user id is null, because string.Format renders
            // a null argument as empty; the result is ICUserIndivID="";.
            searchString.Append(string.Format(IC_USER_INDIV_ID_CLAUSE, _ICUserIndividualId));
            // The cast writes the enum's number, so Organization becomes EntityType=2;.
            searchString.Append(string.Format(ENTITY_TYPE_CLAUSE, (int)_EntityType));
            searchString.Append(string.Format(MAX_ROWS_CLAUSE, _MaxNumberInteractionsToReturn));

            int isTrackerAdminInt = (_IsTrackerAdmin == true) ? 1 : 0;
            searchString.Append(string.Format(IS_TRACKER_ADMIN_CLAUSE, isTrackerAdminInt));

            int includePrivateIntxInt = (_IncludePrivateInteractions == true) ? 1 : 0;
            searchString.Append(string.Format(ALLOW_PRIVATE_INTX_CLAUSE, includePrivateIntxInt));

            searchString.Append(string.Format(DATE_RANGE_CLAUSE, _StartDateTime, _EndDateTime));

            // When the flag is false, the clause is left out entirely rather than written with 0.
            if (_isIndivToSearchInternal)
            {
                searchString.Append(string.Format(INDIV_IS_INTERNAL_CLAUSE, 1));
            }

            return searchString.ToString();
        }
        #endregion
    }
}
