/*
 * Exposes the Tracker plug-in's embedded texts and bitmaps as static properties, and each property
 * is a one-line lookup by a fixed key. Every property goes through the shared ResourceManager,
 * which is built from this assembly and the base name below the first time it is read. Every
 * lookup also passes the shared Culture, so one setting governs them all. String properties return
 * whatever GetString finds, and bitmap properties cast whatever GetObject finds. The class keeps
 * no per-property field, so only the manager is held between calls. Setting Culture before reading
 * a property changes which culture's resources answer that lookup and every later one.
 */
namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>The plug-in's strongly typed resources (Properties/Resources.resx, base name …Tracker.Properties.Resources): its texts and images.</summary>
    internal class Resources
    {
        /// <summary>
        /// Starts null and is filled on the first read of ResourceManager. From then on, every
        /// property lookup in the class reuses this one instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Stays null until Culture is assigned. A null culture passed to GetString or GetObject
        /// makes the manager use the calling thread's current UI culture, so lookups can differ per
        /// thread while this stays null.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The single manager that all lookups in this class go through. Callers can also use it
        /// directly for keys that have no property here; such lookups get the same culture fallback
        /// but not the shared Culture unless they pass it themselves.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            // Reading this getter is the only place the manager is created, so every property
            // access may be the one that builds it.
            get
            {
                // The manager is made only when none exists yet, so the first property read
                // anywhere in the plug-in pays the cost of creating it. The base name must equal
                // the manifest name of the embedded resources. It is a fixed literal with a
                // Properties segment that this class's namespace lacks, so moving or renaming the
                // class does not change the lookup, but renaming the resx or its namespace does.
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PELMEDEX.ThinClient.PlugIn.Tracker.Properties.Resources", typeof(Resources).Assembly);
                // Every later read skips creation and returns the instance stored above.
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the culture for every lookup in this class. Because it is static, a value set
        /// here applies to all forms and threads that read these properties afterwards, not just
        /// the caller that set it.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            // Returns null unless something has assigned a culture; null is the normal state and
            // means "use the thread's UI culture".
            get { return resourceCulture; }
            // The value is stored with no check. Assigning null again returns every lookup to the
            // current UI culture, and the new value takes effect on the next property read, since
            // nothing is cached per culture here.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Bitmap properties call GetObject and cast the result. A key missing from every culture
        /// gives null, and casting null succeeds, so the caller receives null. An entry stored as
        /// some other type throws InvalidCastException here, at the property read, rather than
        /// later where the image is used.
        /// </summary>
        internal static System.Drawing.Bitmap AddEntity_Loader
        {
            // The key is passed with resourceCulture, the same as for the strings, so a satellite
            // assembly for the chosen culture can supply its own image under this key.
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("AddEntity_Loader", resourceCulture); }
        }

        /// <summary>
        /// String properties return GetString's result unchanged. The result is null when the
        /// neutral resources exist but no culture in the fallback chain has the key. GetString
        /// throws MissingManifestResourceException when no resource set can be found at all for the
        /// base name. An entry that is not a string makes GetString throw
        /// InvalidOperationException.
        /// </summary>
        internal static string AddLocationComplete
        {
            // The key is this literal, not the property's name. Renaming the property leaves the
            // lookup working, but renaming the resx entry needs this literal changed to match, or
            // the property starts returning null.
            get { return ResourceManager.GetString("AddLocationComplete", resourceCulture); }
        }

        /// <summary>
        /// Same bitmap rules as above: null when absent, and a cast failure if the entry is not a
        /// Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap AddLocationImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("AddLocationImage", resourceCulture); }
        }

        internal static string AddOrganizationComplete
        {
            get { return ResourceManager.GetString("AddOrganizationComplete", resourceCulture); }
        }

        /// <summary>
        /// A lookup trace: with Culture null and a thread UI culture of fr-FR, the manager looks
        /// for this key in the fr-FR satellite, then in fr, then in the neutral resources in this
        /// assembly, and returns the first match it finds.
        /// </summary>
        internal static string AddingAddresses
        {
            get { return ResourceManager.GetString("AddingAddresses", resourceCulture); }
        }

        internal static string AddingAttributes
        {
            get { return ResourceManager.GetString("AddingAttributes", resourceCulture); }
        }

        /// <summary>
        /// The key is matched exactly, character for character, against the resx entry name, so the
        /// spelling here and in the resx must stay identical.
        /// </summary>
        internal static string AddingInteractionAddressses
        {
            get { return ResourceManager.GetString("AddingInteractionAddressses", resourceCulture); }
        }

        internal static string AddingLocation
        {
            get { return ResourceManager.GetString("AddingLocation", resourceCulture); }
        }

        internal static string AddingOrganization
        {
            get { return ResourceManager.GetString("AddingOrganization", resourceCulture); }
        }

        internal static string AdditionalAddresses
        {
            get { return ResourceManager.GetString("AdditionalAddresses", resourceCulture); }
        }

        internal static string AdditionalInteractionAddresses
        {
            get { return ResourceManager.GetString("AdditionalInteractionAddresses", resourceCulture); }
        }

        /// <summary>
        /// Short field-name strings like this one are returned just as stored; any trimming or case
        /// change happens in the callers, if it happens at all.
        /// </summary>
        internal static string Assistant
        {
            get { return ResourceManager.GetString("Assistant", resourceCulture); }
        }

        internal static string AttributeNameSummary
        {
            get { return ResourceManager.GetString("AttributeNameSummary", resourceCulture); }
        }

        /// <summary>
        /// Confirmation texts come back raw. Any placeholders in them are filled where they are
        /// shown, not in this class.
        /// </summary>
        internal static string ConfirmContactDelete
        {
            get { return ResourceManager.GetString("ConfirmContactDelete", resourceCulture); }
        }

        /// <summary>
        /// The caption is a separate key from the message above, so each can be translated or
        /// changed on its own.
        /// </summary>
        internal static string ConfirmDeleteCaption
        {
            get { return ResourceManager.GetString("ConfirmDeleteCaption", resourceCulture); }
        }

        internal static string ConfirmOrganizationDelete
        {
            get { return ResourceManager.GetString("ConfirmOrganizationDelete", resourceCulture); }
        }

        internal static string ContactName
        {
            get { return ResourceManager.GetString("ContactName", resourceCulture); }
        }

        internal static string ContactPropertiesReadOnly
        {
            get { return ResourceManager.GetString("ContactPropertiesReadOnly", resourceCulture); }
        }

        /// <summary>
        /// Validation texts such as this one are plain lookups like every other. The check they
        /// describe is done by the callers, not in this class.
        /// </summary>
        internal static string ContactWebPasswordDoesNotMatch
        {
            get { return ResourceManager.GetString("ContactWebPasswordDoesNotMatch", resourceCulture); }
        }

        /// <summary>
        /// The Default… strings are independent keys and share nothing with one another in this
        /// code, apart from the manager and the culture.
        /// </summary>
        internal static string DefaultAddress
        {
            get { return ResourceManager.GetString("DefaultAddress", resourceCulture); }
        }

        internal static string DefaultAddressType
        {
            get { return ResourceManager.GetString("DefaultAddressType", resourceCulture); }
        }

        internal static string DefaultInteractionAddress
        {
            get { return ResourceManager.GetString("DefaultInteractionAddress", resourceCulture); }
        }

        internal static string DefaultInteractionAddressSubtype
        {
            get { return ResourceManager.GetString("DefaultInteractionAddressSubtype", resourceCulture); }
        }

        internal static string DefaultInteractionAddressType
        {
            get { return ResourceManager.GetString("DefaultInteractionAddressType", resourceCulture); }
        }

        /// <summary>
        /// Another bitmap lookup. Each read calls GetObject again, because the class keeps no field
        /// for the image and returns whatever the manager gives on that call.
        /// </summary>
        internal static System.Drawing.Bitmap DeleteImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DeleteImage", resourceCulture); }
        }

        /// <summary>
        /// Same string lookup rules as above, with its own key.
        /// </summary>
        internal static string Department
        {
            get { return ResourceManager.GetString("Department", resourceCulture); }
        }

        /// <summary>
        /// Entries with the DoNotTranslate_ prefix go through the same culture-aware lookup as all
        /// the others. The prefix has no effect in this code, so a satellite assembly that holds
        /// one of these keys would still override the neutral value.
        /// </summary>
        internal static string DoNotTranslate_AddressSummaryFieldDisplayOrder
        {
            get { return ResourceManager.GetString("DoNotTranslate_AddressSummaryFieldDisplayOrder", resourceCulture); }
        }

        /// <summary>
        /// This property and the label, text box and other DoNotTranslate_ entries that follow each
        /// read a separate key, so changing one leaves the rest untouched.
        /// </summary>
        internal static string DoNotTranslate_FindContactStartPageLocationLabelCity
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationLabelCity", resourceCulture); }
        }

        internal static string DoNotTranslate_FindContactStartPageLocationLabelCountry
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationLabelCountry", resourceCulture); }
        }

        internal static string DoNotTranslate_FindContactStartPageLocationLabelStateProvince
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationLabelStateProvince", resourceCulture); }
        }

        internal static string DoNotTranslate_FindContactStartPageLocationLabelStreet
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationLabelStreet", resourceCulture); }
        }

        internal static string DoNotTranslate_FindContactStartPageLocationLabelZip
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationLabelZip", resourceCulture); }
        }

        /// <summary>
        /// The text-box entries are looked up apart from the matching label entries above; the code
        /// does not tie the two groups together.
        /// </summary>
        internal static string DoNotTranslate_FindContactStartPageLocationTextBoxCity
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationTextBoxCity", resourceCulture); }
        }

        internal static string DoNotTranslate_FindContactStartPageLocationTextBoxCountry
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationTextBoxCountry", resourceCulture); }
        }

        internal static string DoNotTranslate_FindContactStartPageLocationTextBoxStateProvince
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationTextBoxStateProvince", resourceCulture); }
        }

        internal static string DoNotTranslate_FindContactStartPageLocationTextBoxStreet
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationTextBoxStreet", resourceCulture); }
        }

        /// <summary>
        /// As with every key in this class, the literal is matched exactly as written, so it must
        /// stay in step with the resx entry name rather than with the property's spelling
        /// elsewhere.
        /// </summary>
        internal static string DoNotTranslate_FindContactStartPageLocationTextBoxlZip
        {
            get { return ResourceManager.GetString("DoNotTranslate_FindContactStartPageLocationTextBoxlZip", resourceCulture); }
        }

        /// <summary>
        /// Error texts, like all strings here, do not throw when only the key is absent; they come
        /// back as null, so a missing entry shows up as a null message wherever it is displayed.
        /// </summary>
        internal static string ErrorAddContactWizardGeneral
        {
            get { return ResourceManager.GetString("ErrorAddContactWizardGeneral", resourceCulture); }
        }

        internal static string ErrorAddContactWizardIndividualTypeChange
        {
            get { return ResourceManager.GetString("ErrorAddContactWizardIndividualTypeChange", resourceCulture); }
        }

        internal static string ErrorAddContactWizardSummaryPage
        {
            get { return ResourceManager.GetString("ErrorAddContactWizardSummaryPage", resourceCulture); }
        }

        internal static string ErrorAddLocationWizardGeneral
        {
            get { return ResourceManager.GetString("ErrorAddLocationWizardGeneral", resourceCulture); }
        }

        internal static string ErrorAddLocationWizardLoadingAddressInfo
        {
            get { return ResourceManager.GetString("ErrorAddLocationWizardLoadingAddressInfo", resourceCulture); }
        }

        internal static string ErrorAddLocationWizardOrgNotResolved
        {
            get { return ResourceManager.GetString("ErrorAddLocationWizardOrgNotResolved", resourceCulture); }
        }

        internal static string ErrorAddLocationWizardSummaryPage
        {
            get { return ResourceManager.GetString("ErrorAddLocationWizardSummaryPage", resourceCulture); }
        }

        /// <summary>
        /// Each wizard step has its own error key, so translators and callers can change one
        /// message without affecting the other steps.
        /// </summary>
        internal static string ErrorAddOrganizationWizardCheckingForExistingOrganization
        {
            get { return ResourceManager.GetString("ErrorAddOrganizationWizardCheckingForExistingOrganization", resourceCulture); }
        }

        internal static string ErrorAddOrganizationWizardGeneral
        {
            get { return ResourceManager.GetString("ErrorAddOrganizationWizardGeneral", resourceCulture); }
        }

        internal static string ErrorAddOrganizationWizardInitializing
        {
            get { return ResourceManager.GetString("ErrorAddOrganizationWizardInitializing", resourceCulture); }
        }

        internal static string ErrorAddOrganizationWizardLoadingAddressInfo
        {
            get { return ResourceManager.GetString("ErrorAddOrganizationWizardLoadingAddressInfo", resourceCulture); }
        }

        internal static string ErrorAddOrganizationWizardOrganizationTypeChange
        {
            get { return ResourceManager.GetString("ErrorAddOrganizationWizardOrganizationTypeChange", resourceCulture); }
        }

        internal static string ErrorAddOrganizationWizardSummaryPage
        {
            get { return ResourceManager.GetString("ErrorAddOrganizationWizardSummaryPage", resourceCulture); }
        }

        /// <summary>
        /// The Adding… error keys for business details are distinct entries; nothing here builds
        /// one message from another.
        /// </summary>
        internal static string ErrorAddingBusinessAddress
        {
            get { return ResourceManager.GetString("ErrorAddingBusinessAddress", resourceCulture); }
        }

        internal static string ErrorAddingBusinessEmail
        {
            get { return ResourceManager.GetString("ErrorAddingBusinessEmail", resourceCulture); }
        }

        internal static string ErrorAddingBusinessInteractionAddress
        {
            get { return ResourceManager.GetString("ErrorAddingBusinessInteractionAddress", resourceCulture); }
        }

        internal static string ErrorAddingBusinessPhone
        {
            get { return ResourceManager.GetString("ErrorAddingBusinessPhone", resourceCulture); }
        }

        internal static string ErrorAddingContact
        {
            get { return ResourceManager.GetString("ErrorAddingContact", resourceCulture); }
        }

        internal static string ErrorAddingContactAttribute
        {
            get { return ResourceManager.GetString("ErrorAddingContactAttribute", resourceCulture); }
        }

        internal static string ErrorAddingLocation
        {
            get { return ResourceManager.GetString("ErrorAddingLocation", resourceCulture); }
        }

        internal static string ErrorAddingLocationAdditionalInfo
        {
            get { return ResourceManager.GetString("ErrorAddingLocationAdditionalInfo", resourceCulture); }
        }

        internal static string ErrorAddingLocationAddress
        {
            get { return ResourceManager.GetString("ErrorAddingLocationAddress", resourceCulture); }
        }

        internal static string ErrorAddingLocationAttribute
        {
            get { return ResourceManager.GetString("ErrorAddingLocationAttribute", resourceCulture); }
        }

        internal static string ErrorAddingLocationInteractionAddress
        {
            get { return ResourceManager.GetString("ErrorAddingLocationInteractionAddress", resourceCulture); }
        }

        internal static string ErrorAddingOrganization
        {
            get { return ResourceManager.GetString("ErrorAddingOrganization", resourceCulture); }
        }

        internal static string ErrorAddingOrganizationAdditionalInfo
        {
            get { return ResourceManager.GetString("ErrorAddingOrganizationAdditionalInfo", resourceCulture); }
        }

        internal static string ErrorAddingOrganizationAddress
        {
            get { return ResourceManager.GetString("ErrorAddingOrganizationAddress", resourceCulture); }
        }

        internal static string ErrorAddingOrganizationAttribute
        {
            get { return ResourceManager.GetString("ErrorAddingOrganizationAttribute", resourceCulture); }
        }

        internal static string ErrorAddingOrganizationInteractionAddress
        {
            get { return ResourceManager.GetString("ErrorAddingOrganizationInteractionAddress", resourceCulture); }
        }

        internal static string ErrorAttributeListControlCouldNotInitAttributes
        {
            get { return ResourceManager.GetString("ErrorAttributeListControlCouldNotInitAttributes", resourceCulture); }
        }

        internal static string ErrorAttributeListControlCouldNotInitGrid
        {
            get { return ResourceManager.GetString("ErrorAttributeListControlCouldNotInitGrid", resourceCulture); }
        }

        /// <summary>
        /// Caption keys for error dialogs are separate from the message keys, so a caller picks a
        /// caption and a message on its own.
        /// </summary>
        internal static string ErrorCaptionTrackerAlert
        {
            get { return ResourceManager.GetString("ErrorCaptionTrackerAlert", resourceCulture); }
        }

        internal static string ErrorCaptionTrackerError
        {
            get { return ResourceManager.GetString("ErrorCaptionTrackerError", resourceCulture); }
        }

        internal static string ErrorContactSearchDeletingContact
        {
            get { return ResourceManager.GetString("ErrorContactSearchDeletingContact", resourceCulture); }
        }

        internal static string ErrorContactSearchShowingProperties
        {
            get { return ResourceManager.GetString("ErrorContactSearchShowingProperties", resourceCulture); }
        }

        internal static string ErrorCouldNotAddLocation
        {
            get { return ResourceManager.GetString("ErrorCouldNotAddLocation", resourceCulture); }
        }

        internal static string ErrorCouldNotAddOrganization
        {
            get { return ResourceManager.GetString("ErrorCouldNotAddOrganization", resourceCulture); }
        }

        /// <summary>
        /// The NonWizard variants are separate keys from their wizard counterparts and may hold
        /// different text; the choice between them is made by the caller.
        /// </summary>
        internal static string ErrorCouldNotLoadIndividualTypes
        {
            get { return ResourceManager.GetString("ErrorCouldNotLoadIndividualTypes", resourceCulture); }
        }

        internal static string ErrorCouldNotLoadIndividualTypesNonWizard
        {
            get { return ResourceManager.GetString("ErrorCouldNotLoadIndividualTypesNonWizard", resourceCulture); }
        }

        internal static string ErrorCouldNotLoadOrganizationTypes
        {
            get { return ResourceManager.GetString("ErrorCouldNotLoadOrganizationTypes", resourceCulture); }
        }

        internal static string ErrorCouldNotLoadOrganizationTypesNonWizard
        {
            get { return ResourceManager.GetString("ErrorCouldNotLoadOrganizationTypesNonWizard", resourceCulture); }
        }

        internal static string ErrorCouldNotLoadTitles
        {
            get { return ResourceManager.GetString("ErrorCouldNotLoadTitles", resourceCulture); }
        }

        internal static string ErrorCouldNotLoadTitlesNonWizard
        {
            get { return ResourceManager.GetString("ErrorCouldNotLoadTitlesNonWizard", resourceCulture); }
        }

        internal static string ErrorDisplayingAdvancedFindForm
        {
            get { return ResourceManager.GetString("ErrorDisplayingAdvancedFindForm", resourceCulture); }
        }

        internal static string ErrorDisplayingResolutionForm
        {
            get { return ResourceManager.GetString("ErrorDisplayingResolutionForm", resourceCulture); }
        }

        internal static string ErrorFindContactWizardGeneral
        {
            get { return ResourceManager.GetString("ErrorFindContactWizardGeneral", resourceCulture); }
        }

        internal static string ErrorFindOrganizationWizardGeneral
        {
            get { return ResourceManager.GetString("ErrorFindOrganizationWizardGeneral", resourceCulture); }
        }

        internal static string ErrorIndividualSearchShowingProperties
        {
            get { return ResourceManager.GetString("ErrorIndividualSearchShowingProperties", resourceCulture); }
        }

        internal static string ErrorInteractionAddressPropertiesGeneral
        {
            get { return ResourceManager.GetString("ErrorInteractionAddressPropertiesGeneral", resourceCulture); }
        }

        /// <summary>
        /// Loading errors use the same lookup path as saving errors, and only the key text differs.
        /// </summary>
        internal static string ErrorLoadingAddressData
        {
            get { return ResourceManager.GetString("ErrorLoadingAddressData", resourceCulture); }
        }

        internal static string ErrorLoadingIndividualFormData
        {
            get { return ResourceManager.GetString("ErrorLoadingIndividualFormData", resourceCulture); }
        }

        internal static string ErrorLoadingInteractionAddressData
        {
            get { return ResourceManager.GetString("ErrorLoadingInteractionAddressData", resourceCulture); }
        }

        internal static string ErrorLoadingLocationFormData
        {
            get { return ResourceManager.GetString("ErrorLoadingLocationFormData", resourceCulture); }
        }

        internal static string ErrorLoadingOrganizationFormData
        {
            get { return ResourceManager.GetString("ErrorLoadingOrganizationFormData", resourceCulture); }
        }

        internal static string ErrorLoadingResolutionCandidatesIntoForm
        {
            get { return ResourceManager.GetString("ErrorLoadingResolutionCandidatesIntoForm", resourceCulture); }
        }

        internal static string ErrorNoAddressTypeAvailable
        {
            get { return ResourceManager.GetString("ErrorNoAddressTypeAvailable", resourceCulture); }
        }

        internal static string ErrorOrganizationAlreadyExists
        {
            get { return ResourceManager.GetString("ErrorOrganizationAlreadyExists", resourceCulture); }
        }

        internal static string ErrorOrganizationPropertiesDeleteLocation
        {
            get { return ResourceManager.GetString("ErrorOrganizationPropertiesDeleteLocation", resourceCulture); }
        }

        internal static string ErrorOrganizationPropertiesEditLocation
        {
            get { return ResourceManager.GetString("ErrorOrganizationPropertiesEditLocation", resourceCulture); }
        }

        internal static string ErrorOrganizationSearchDeletingOrganization
        {
            get { return ResourceManager.GetString("ErrorOrganizationSearchDeletingOrganization", resourceCulture); }
        }

        internal static string ErrorOrganizationSearchShowingProperties
        {
            get { return ResourceManager.GetString("ErrorOrganizationSearchShowingProperties", resourceCulture); }
        }

        internal static string ErrorPopulatingAddressTypes
        {
            get { return ResourceManager.GetString("ErrorPopulatingAddressTypes", resourceCulture); }
        }

        /// <summary>
        /// The Removing… keys mirror the Adding… keys above but are independent entries; a missing
        /// one returns null without affecting its counterpart.
        /// </summary>
        internal static string ErrorRemovingBusinessAddress
        {
            get { return ResourceManager.GetString("ErrorRemovingBusinessAddress", resourceCulture); }
        }

        internal static string ErrorRemovingBusinessEmail
        {
            get { return ResourceManager.GetString("ErrorRemovingBusinessEmail", resourceCulture); }
        }

        internal static string ErrorRemovingBusinessFax
        {
            get { return ResourceManager.GetString("ErrorRemovingBusinessFax", resourceCulture); }
        }

        internal static string ErrorRemovingBusinessPhone
        {
            get { return ResourceManager.GetString("ErrorRemovingBusinessPhone", resourceCulture); }
        }

        internal static string ErrorResolvingInteraction
        {
            get { return ResourceManager.GetString("ErrorResolvingInteraction", resourceCulture); }
        }

        /// <summary>
        /// Saving-error strings follow the same null-on-missing rule, so a caller that joins them
        /// with exception text must handle a null string.
        /// </summary>
        internal static string ErrorSavingAddress
        {
            get { return ResourceManager.GetString("ErrorSavingAddress", resourceCulture); }
        }

        internal static string ErrorSavingIndividual
        {
            get { return ResourceManager.GetString("ErrorSavingIndividual", resourceCulture); }
        }

        internal static string ErrorSavingInteractionAddress
        {
            get { return ResourceManager.GetString("ErrorSavingInteractionAddress", resourceCulture); }
        }

        internal static string ErrorSavingLocation
        {
            get { return ResourceManager.GetString("ErrorSavingLocation", resourceCulture); }
        }

        internal static string ErrorSavingOrganization
        {
            get { return ResourceManager.GetString("ErrorSavingOrganization", resourceCulture); }
        }

        internal static string ErrorSavingTrackerAttributes
        {
            get { return ResourceManager.GetString("ErrorSavingTrackerAttributes", resourceCulture); }
        }

        internal static string ErrorSearchingContactBeforeResolve
        {
            get { return ResourceManager.GetString("ErrorSearchingContactBeforeResolve", resourceCulture); }
        }

        internal static string ErrorSelectingAddressType
        {
            get { return ResourceManager.GetString("ErrorSelectingAddressType", resourceCulture); }
        }

        internal static string ErrorSelectingInteractionAddressType
        {
            get { return ResourceManager.GetString("ErrorSelectingInteractionAddressType", resourceCulture); }
        }

        internal static string ErrorShowingLocationProperties
        {
            get { return ResourceManager.GetString("ErrorShowingLocationProperties", resourceCulture); }
        }

        internal static string ErrorStoringInteractionAttributeValues
        {
            get { return ResourceManager.GetString("ErrorStoringInteractionAttributeValues", resourceCulture); }
        }

        /// <summary>
        /// A label string like any other, looked up under the shared culture.
        /// </summary>
        internal static string ICUserID
        {
            get { return ResourceManager.GetString("ICUserID", resourceCulture); }
        }

        /// <summary>
        /// The Default and Modified menu-text pair are two keys; which one is shown is decided
        /// where the menu is built.
        /// </summary>
        internal static string IndivSelectorAddNewIndivDefaultMenuText
        {
            get { return ResourceManager.GetString("IndivSelectorAddNewIndivDefaultMenuText", resourceCulture); }
        }

        internal static string IndivSelectorAddNewIndivModifiedMenuText
        {
            get { return ResourceManager.GetString("IndivSelectorAddNewIndivModifiedMenuText", resourceCulture); }
        }

        /// <summary>
        /// Display-name format strings come back as stored text; composing a name from them happens
        /// in the callers. The WithOrganization and WithoutOrganization variants are chosen there
        /// too.
        /// </summary>
        internal static string IndividualDisplayNameFormatWithOrganization
        {
            get { return ResourceManager.GetString("IndividualDisplayNameFormatWithOrganization", resourceCulture); }
        }

        internal static string IndividualDisplayNameFormatWithoutOrganization
        {
            get { return ResourceManager.GetString("IndividualDisplayNameFormatWithoutOrganization", resourceCulture); }
        }

        internal static string IndividualPropertiesTitleText
        {
            get { return ResourceManager.GetString("IndividualPropertiesTitleText", resourceCulture); }
        }

        internal static string IndividualType
        {
            get { return ResourceManager.GetString("IndividualType", resourceCulture); }
        }

        internal static string JobTitle
        {
            get { return ResourceManager.GetString("JobTitle", resourceCulture); }
        }

        internal static string LocationAddInProgress
        {
            get { return ResourceManager.GetString("LocationAddInProgress", resourceCulture); }
        }

        internal static string LocationAdded
        {
            get { return ResourceManager.GetString("LocationAdded", resourceCulture); }
        }

        internal static string LocationName
        {
            get { return ResourceManager.GetString("LocationName", resourceCulture); }
        }

        /// <summary>
        /// The title texts for the properties forms each have their own key and are returned
        /// without change.
        /// </summary>
        internal static string LocationPropertiesTitleText
        {
            get { return ResourceManager.GetString("LocationPropertiesTitleText", resourceCulture); }
        }

        internal static string LocationSelectorAddNewLocationDefaultMenuText
        {
            get { return ResourceManager.GetString("LocationSelectorAddNewLocationDefaultMenuText", resourceCulture); }
        }

        internal static string LocationSelectorAddNewLocationModifiedMenuText
        {
            get { return ResourceManager.GetString("LocationSelectorAddNewLocationModifiedMenuText", resourceCulture); }
        }

        /// <summary>
        /// The four LocationView format keys are separate entries, and this class does not pick
        /// among them. The caller decides which one fits the parts of the address it has and fills
        /// it in.
        /// </summary>
        internal static string LocationViewFormatCityCountryOrStateStateCountry
        {
            get { return ResourceManager.GetString("LocationViewFormatCityCountryOrStateStateCountry", resourceCulture); }
        }

        internal static string LocationViewFormatCityOrStateOrCountry
        {
            get { return ResourceManager.GetString("LocationViewFormatCityOrStateOrCountry", resourceCulture); }
        }

        internal static string LocationViewFormatCityState
        {
            get { return ResourceManager.GetString("LocationViewFormatCityState", resourceCulture); }
        }

        internal static string LocationViewFormatCityStateCountry
        {
            get { return ResourceManager.GetString("LocationViewFormatCityStateCountry", resourceCulture); }
        }

        /// <summary>
        /// Returned raw, like every other message here; the class adds no context of its own.
        /// </summary>
        internal static string NoContactFoundToResolveTo
        {
            get { return ResourceManager.GetString("NoContactFoundToResolveTo", resourceCulture); }
        }

        /// <summary>
        /// None and Unknown are ordinary keys, and the property names are only C# identifiers. A
        /// culture's satellite can give them any text.
        /// </summary>
        internal static string None
        {
            get { return ResourceManager.GetString("None", resourceCulture); }
        }

        internal static string OrgSelectorAddNewOrgDefaultMenuText
        {
            get { return ResourceManager.GetString("OrgSelectorAddNewOrgDefaultMenuText", resourceCulture); }
        }

        internal static string OrgSelectorAddNewOrgModifiedMenuText
        {
            get { return ResourceManager.GetString("OrgSelectorAddNewOrgModifiedMenuText", resourceCulture); }
        }

        internal static string OrganizationAddInProgress
        {
            get { return ResourceManager.GetString("OrganizationAddInProgress", resourceCulture); }
        }

        internal static string OrganizationAdded
        {
            get { return ResourceManager.GetString("OrganizationAdded", resourceCulture); }
        }

        internal static string OrganizationName
        {
            get { return ResourceManager.GetString("OrganizationName", resourceCulture); }
        }

        internal static string OrganizationPropertiesReadOnly
        {
            get { return ResourceManager.GetString("OrganizationPropertiesReadOnly", resourceCulture); }
        }

        internal static string OrganizationPropertiesTitleText
        {
            get { return ResourceManager.GetString("OrganizationPropertiesTitleText", resourceCulture); }
        }

        internal static string OrganizationType
        {
            get { return ResourceManager.GetString("OrganizationType", resourceCulture); }
        }

        /// <summary>
        /// Bitmap lookup with the same rules as the others: null if the key is missing everywhere,
        /// and an InvalidCastException if the entry is not a Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap PropertiesImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("PropertiesImage", resourceCulture); }
        }

        /// <summary>
        /// Loader images are plain Bitmap reads. Whether they animate depends on the image and on
        /// the control that displays it, not on this getter.
        /// </summary>
        internal static System.Drawing.Bitmap QuickSmall_Loader
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("QuickSmall_Loader", resourceCulture); }
        }

        /// <summary>
        /// The three ResolveBy… header texts are independent keys; which one appears depends on how
        /// the caller resolves the contact.
        /// </summary>
        internal static string ResolveByApplicationIdHeaderLabelText
        {
            get { return ResourceManager.GetString("ResolveByApplicationIdHeaderLabelText", resourceCulture); }
        }

        internal static string ResolveByExternalIdHeaderLabelText
        {
            get { return ResourceManager.GetString("ResolveByExternalIdHeaderLabelText", resourceCulture); }
        }

        internal static string ResolveByTrackerAttributeHeaderLabelText
        {
            get { return ResourceManager.GetString("ResolveByTrackerAttributeHeaderLabelText", resourceCulture); }
        }

        /// <summary>
        /// Another bitmap read through GetObject, taking part in the same culture fallback as the
        /// strings.
        /// </summary>
        internal static System.Drawing.Bitmap SearchImage
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SearchImage", resourceCulture); }
        }

        internal static string TrackerAddressesLabel
        {
            get { return ResourceManager.GetString("TrackerAddressesLabel", resourceCulture); }
        }

        internal static string TrackerAttributes
        {
            get { return ResourceManager.GetString("TrackerAttributes", resourceCulture); }
        }

        internal static string TrackerAttributesLabel
        {
            get { return ResourceManager.GetString("TrackerAttributesLabel", resourceCulture); }
        }

        /// <summary>
        /// The key matches the property name exactly as written. It is a separate entry from
        /// TrackerAddressesLabel above, so the two can hold different text.
        /// </summary>
        internal static string TrackeriAddressesLabel
        {
            get { return ResourceManager.GetString("TrackeriAddressesLabel", resourceCulture); }
        }

        /// <summary>
        /// A plain string lookup; a null result is possible if the key is absent from every
        /// culture.
        /// </summary>
        internal static string Unknown
        {
            get { return ResourceManager.GetString("Unknown", resourceCulture); }
        }

        /// <summary>
        /// Warning strings are looked up only when read, so changing Culture between two reads can
        /// change the language of a warning shown later.
        /// </summary>
        internal static string WarningContactPropertiesMinimumDataNotSet
        {
            get { return ResourceManager.GetString("WarningContactPropertiesMinimumDataNotSet", resourceCulture); }
        }

        internal static string WarningLocationNameEmpty
        {
            get { return ResourceManager.GetString("WarningLocationNameEmpty", resourceCulture); }
        }

        /// <summary>
        /// The last property follows the same pattern as all the others: the shared manager, the
        /// shared culture and a literal key that must match the resx.
        /// </summary>
        internal static string WarningOrganizationPropertiesMinimumDataNotSet
        {
            get { return ResourceManager.GetString("WarningOrganizationPropertiesMinimumDataNotSet", resourceCulture); }
        }
    }
}
