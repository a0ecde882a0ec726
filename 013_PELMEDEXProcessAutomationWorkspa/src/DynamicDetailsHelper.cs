/*
 * Keeps an IDataDetails object's dynamic details in step with the data items its manifest names.
 * Manifest or mode changes trigger a rebuild: it re-subscribes to the referenced data types and
 * drops manifest entries whose item can no longer be found. It then regenerates a readable preview
 * and an If-based expression, writes the expression back into the details expression, validates it
 * and raises DetailsChanged. Data items are looked up by climbing the designable-object tree and
 * searching each level's data providers. The constructor only subscribes, so cached results stay
 * null until Initialize runs or a watched change arrives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Interop.DataBlobs;
using PELMEDEX.ProcessAutomation.Workspace.Properties;


namespace PELMEDEX.ProcessAutomation.Workspace
{
    public class DynamicDetailsHelper
    {
        /// <summary>
        /// The observed details object; set once in the constructor and never null afterwards, so
        /// later methods dereference it without checks.
        /// </summary>
        private IDataDetails _dataDetails;

        /// <summary>
        /// Cached results of the last UpdateData; all three are null until Initialize or the first
        /// manifest/mode change.
        /// </summary>
        private string _previewString;
        private string _expressionString;
        private ValidationException _validationException;

        /// <summary>
        /// Data types currently subscribed to for Name and Parent changes; rebuilt wholesale so no
        /// type keeps a stale subscription.
        /// </summary>
        private List<IDataType> _watchedDataTypes;

        #region Events

        /// <summary>
        /// Raised after every rebuild, carrying the fresh preview and validation error (null when
        /// valid).
        /// </summary>
        public event EventHandler<DetailsChangedEventArgs> DetailsChanged;

        #endregion

        /// <summary>
        /// Subscribes to the details object but builds nothing; call Initialize to compute the
        /// first preview and expression.
        /// </summary>
        public DynamicDetailsHelper(IDataDetails dataDetails)
        {
            if (dataDetails == null)
            {
                var ex = new ArgumentNullException("dataDetails");
                throw ex;
            }

            _watchedDataTypes = null;

            _previewString = null;
            _expressionString = null;
            _validationException = null;
            _watchedDataTypes = null;

            _dataDetails = dataDetails;
            _dataDetails.PropertyChanged += DataDetails_PropertyChanged;
        }

        #region Public Properties

        public IDataDetails DataDetails
        {
            get { return _dataDetails; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the details prompt modally; on OK it rewrites the details expression from the
        /// cached expression string, then rebuilds and notifies. The cast requires
        /// DetailsExpression to be a BaseBlobValueSource&lt;InteropString&gt;, otherwise
        /// InvalidCastException is thrown.
        /// </summary>
        public DialogResult ShowDetailsForm()
        {
            var promptWindow = new DetailsPrompt(_dataDetails);
            DialogResult result = promptWindow.ShowDialog();

            if (result == DialogResult.OK)
            {
                // The expression or details may have been updated, set the expression and fire the 
                // event.
                ((BaseBlobValueSource<InteropString>)_dataDetails.DetailsExpression).SetExpressionText(_expressionString, true);
                OnDetailsChanged();
            }

            return result;
        }


        /// <summary>
        /// Returns the first data item whose id matches, searching every provider at each level
        /// before moving up; null if the tree is exhausted. Both a null and an empty Id raise
        /// ArgumentNullException.
        /// </summary>
        public static IDataType FindDataItemById(string Id, IDesignableObject designableObject)
        {
            if (string.IsNullOrEmpty(Id))
            {
                var ex = new ArgumentNullException("Id");
                throw ex;
            }
            // crawl up the object model until the IProvideDataProviders is found, then look through them until we find
            // the one that we are interested in and return it. 
            while (designableObject != null)
            {
                var provideDataProviders = designableObject as IProvideDataProviders;
                if ((provideDataProviders != null) && (provideDataProviders.DataProviders != null))
                {
                    foreach (IDataProvider provider in provideDataProviders.DataProviders)
                    {
                        // IndexOf on the provider's DataList is keyed by the id string, so a match
                        // in an earlier provider hides any later one with the same id.
                        int index = provider.DataList.IndexOf(Id);
                        if (index >= 0)
                        {
                            return provider.DataList[index] as IDataType;
                        }
                    }
                }
                // Moves two levels up (the parent's parent), not one; the loop ends when either
                // the parent or the grandparent is null.
                designableObject = designableObject.Parent == null ? null : designableObject.Parent.Parent;
            }

            return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Only manifest or mode changes matter here; other property changes on the details object
        /// are ignored.
        /// </summary>
        private void DataDetails_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // If the details or the mode of the detail object changes, re-evaluate the details,
            // and assure we are handling events for all of the items in the manifest.
            if (e.PropertyName == "DetailsManifest" || e.PropertyName == "Mode")
            {
                ModifyManifestEventHandlers();
                OnDetailsChanged();
            }
        }

        /// <summary>
        /// Detaches every earlier subscription before building the new list, so repeated calls
        /// never double-subscribe. Manifest entries whose item cannot be resolved are simply not
        /// watched; each entry must be a DetailsItem or the cast throws.
        /// </summary>
        private void ModifyManifestEventHandlers()
        {
            if (_watchedDataTypes != null)
            {
                foreach (IDataType t in _watchedDataTypes)
                {
                    t.PropertyChanged -= DataType_PropertyChanged;
                }
                _watchedDataTypes = null;
            }

            if (_dataDetails.DetailsManifest != null)
            {
                _watchedDataTypes = new List<IDataType>();

                foreach (IDesignableObject o in _dataDetails.DetailsManifest)
                {
                    var item = (DetailsItem)o;
                    IDataType dt = FindDataItemById(item.Id, _dataDetails);
                    if (dt != null)
                    {
                        dt.PropertyChanged += DataType_PropertyChanged;
                        _watchedDataTypes.Add(dt);
                    }
                }
            }
        }

        /// <summary>
        /// A rename is copied onto the matching manifest entry so the stored name follows the data
        /// item; a Parent change only triggers a rebuild, where RemoveDeadDataTypes drops the entry
        /// if the item is no longer reachable.
        /// </summary>
        private void DataType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                var dataType = sender as IDataType;
                // Looks the entry up by id because the manifest stores ids, not the data type
                // objects; a missing entry (index -1) skips the copy but still refreshes.
                int index = _dataDetails.DetailsManifest.IndexOf(dataType.Id);
                if (index >= 0)
                {
                    _dataDetails.DetailsManifest[index].Name = dataType.Name;
                }
                OnDetailsChanged();
            }
            else if (e.PropertyName == "Parent")
            {
                OnDetailsChanged();
            }

        }

        /// <summary>
        /// Rebuilds before notifying so subscribers always read up-to-date PreviewString,
        /// ExpressionString and ValidationException.
        /// </summary>
        private void OnDetailsChanged()
        {
            // Update the data
            UpdateData();

            // Copying the delegate to a local keeps the null check and the invocation on the same
            // handler list.
            EventHandler<DetailsChangedEventArgs> handler = DetailsChanged;
            if (handler == null)
            {
                return;
            }

            // The args constructor throws if the preview is null or empty; an empty manifest still
            // yields the non-empty "empty details" resource text.
            var args = new DetailsChangedEventArgs(this.PreviewString, this.ValidationException);
            // Exceptions thrown by subscribers are rethrown unchanged to the code that triggered
            // the change.
            try
            {
                handler(this, args);
            }
            catch (Exception)
            {
                // call from event handlers
                // will throw, don't catch.
                throw;
            }
        }

        /// <summary>
        /// Order matters: dead entries are pruned first because BuildDetailsExpression dereferences
        /// each resolved data type without a null check. The expression is stored before validation
        /// because GetValidationException validates DetailsExpression rather than the string. A
        /// null DetailsManifest makes the builders throw ArgumentNullException.
        /// </summary>
        private void UpdateData()
        {
            RemoveDeadDataTypes();

            // Build preview and expression strings
            PreviewString = GetPreviewString(_dataDetails);
            ExpressionString = GetExpressionString(_dataDetails);

            // Set the expression on the details expression value source
            IValueSource details = _dataDetails.DetailsExpression;
            if (details != null)
            {
                details.SetExpressionText(ExpressionString, true);
            }

            // Check for validation errors
            ValidationException = GetValidationException(_dataDetails);
        }

        /// <summary>
        /// Public entry point for the first build; it raises no DetailsChanged event.
        /// </summary>
        public void Initialize()
        {
            UpdateData();
        }

        /// <summary>
        /// Removes manifest entries whose id no longer resolves through FindDataItemById; returns
        /// early on a null or empty manifest.
        /// </summary>
        private void RemoveDeadDataTypes()
        {
            if (_dataDetails == null || _dataDetails.DetailsManifest == null ||
                _dataDetails.DetailsManifest.Count < 1)
            {
                return;
            }

            // start from count and work back out to 0 to insure that we can remove an item while looping through.
            for (int i = _dataDetails.DetailsManifest.Count - 1; i >= 0; i--)
            {
                // try to find the data type for the item
                IDataType dataType = FindDataItemById(_dataDetails.DetailsManifest[i].Id, _dataDetails);
                if (dataType == null)
                {
                    // couldn't find the data type, so remove it from the list because it is dead.
                    _dataDetails.DetailsManifest.RemoveAt(i);
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The private setters skip equal values but raise no notification; DetailsChanged is the
        /// only change signal.
        /// </summary>
        public string PreviewString
        {
            get
            {
                return _previewString;
            }
            private set
            {
                if (value == _previewString)
                    return;
                _previewString = value;
            }
        }

        public string ExpressionString
        {
            get
            {
                return _expressionString;
            }
            private set
            {
                if (value == _expressionString)
                    return;
                _expressionString = value;
            }
        }

        public ValidationException ValidationException
        {
            get
            {
                return _validationException;
            }
            private set
            {
                if (value == _validationException)
                    return;
                _validationException = value;
            }
        }
        #endregion

        private static string GetPreviewString(IDataDetails dataDetails)
        {
            return BuildDetailsPreview(dataDetails, dataDetails.DetailsManifest);
        }

        private static string GetExpressionString(IDataDetails dataDetails)
        {
            return BuildDetailsExpression(dataDetails, dataDetails.DetailsManifest);
        }

        /// <summary>
        /// An empty manifest is reported directly with its own message; otherwise the error comes
        /// from validating the stored details expression.
        /// </summary>
        private static ValidationException GetValidationException(IDataDetails dataDetails)
        {
            ValidationException vex;

            // Check whether at least one item has been added to the details manifest.
            if (dataDetails.DetailsManifest.Count < 1)
            {
                vex = new ValidationException(Resources.Error_No_Dynamic_Details);
                return vex;
            }

            // Check for errors in the Details expression built from the manifest.
            var validationResults = new ValidationResults();
            ValidateDynamicDetailsStringValueSource(dataDetails.DetailsExpression, validationResults);

            if (validationResults.HasError)
            {
                return validationResults.ValidationErrorException;
            }
            return null;
        }

        /// <summary>
        /// Builds the display text, skipping items that cannot be resolved. The first item is used
        /// as-is and each later one is merged with the accumulated text through the entry-format
        /// resource. With ShowName set, the item's name is split from camel case before formatting.
        /// </summary>
        public static string BuildDetailsPreview(IDesignableObject designableObject, DetailsManifest detailsManifest)
        {
            if (designableObject == null)
            {
                var ex = new ArgumentNullException("designableObject");
                throw ex;
            }

            if (detailsManifest == null)
            {
                var ex = new ArgumentNullException("detailsManifest");
                throw ex;
            }

            if (detailsManifest.Count == 0)
            {
                // not specified, so don't display anything.
                return Resources.Workspace_Dynamic_Details_Empty;
            }

            string details = string.Empty;
            for (int i = 0; i < detailsManifest.Count; i++)
            {
                IDataType dataType = FindDataItemById(detailsManifest[i].Id, designableObject);
                if (dataType != null)
                {
                    string item = ((DetailsItem)detailsManifest[i]).ShowName
                                      ? string.Format(Resources.Workspace_Dynamic_Details_Entry_Name,
                                                      StringUtilities.ParseLocalizedCamelCaseWithAcronyms(dataType.Name))
                                      : string.Format(Resources.Workspace_Dynamic_Details_Entry_NoName, dataType.Name);

                    // The test is on the manifest index, not on how many items were appended, so
                    // if entry 0 is unresolved, entry 1 is still merged through the format with an
                    // empty accumulator.
                    if (i != 0)
                    {
                        details = string.Format(Resources.Workspace_Dynamic_Details_Entry_Format, details, item);
                    }
                    else
                    {
                        details += item;
                    }
                }
            }
            return details;
        }

        /// <summary>
        /// Produces If(anyItemSet, joinedItems, "emptyText"). For paths p1 and p2: the check
        /// becomes "!IsNotSetOrEmpty(p1) or !IsNotSetOrEmpty(p2)", and joinedItems comes from the
        /// first-item format, then the entry format with the check so far ("!IsNotSetOrEmpty(p1)"),
        /// p2 and its item text. Every id must resolve, otherwise dataType is null and a
        /// NullReferenceException follows.
        /// </summary>
        public static string BuildDetailsExpression(IDesignableObject designableObject, DetailsManifest detailsManifest)
        {
            if (designableObject == null)
            {
                var ex = new ArgumentNullException("designableObject");
                throw ex;
            }

            if (detailsManifest == null)
            {
                var ex = new ArgumentNullException("detailsManifest");
                throw ex;
            }

            if (detailsManifest.Count == 0)
            {
                return string.Format("\"{0}\"", Resources.Workspace_Dynamic_Details_Empty);
            }

            // The do the following build of the expression string:
            // 1: Build the string that includes all the detail strings, this is surrounded by an "if" to see if any 
            //  of the details have a empty value and consider the whole detail to be empty
            // 2: Build the "if" to check if any of the details are empty
            // 3: Build the final if that thows it all together.
            string detailsString = string.Empty;
            StringBuilder dataToCheckIfEmpty = null;

            for (int i = 0; i < detailsManifest.Count; i++)
            {
                IDataType dataType = FindDataItemById(detailsManifest[i].Id, designableObject);

                if (i == 0)
                {
                    detailsString = string.Format(Resources.CAREFUL_TRANSLATION_ASK_HELP_Workflow_Dynamic_Details_Expression_Entry_Format_First_Item, BuildItemDetails(detailsManifest[i] as DetailsItem, dataType));
                }
                else
                {
                    // dataToCheckIfEmpty here still covers only the items before i, because it is
                    // extended after this line.
                    detailsString = string.Format(Resources.CAREFUL_TRANSLATION_ASK_HELP_Workflow_Dynamic_Details_Expression_Entry_Format, detailsString, dataToCheckIfEmpty.ToString(), dataType.PathName, BuildItemDetails(detailsManifest[i] as DetailsItem, dataType));
                }

                BuildIsExpressionDataEmptyCheck(ref dataToCheckIfEmpty, dataType);
            }

            // Close out the last if
            detailsString = detailsString + ")";

            // Build the final if:
            return string.Format("If({0},{1},\"{2}\")", dataToCheckIfEmpty.ToString(), detailsString, Resources.Workspace_Dynamic_Details_Empty);
        }

        /// <summary>
        /// Taken by ref so the first call can create the builder; later calls append an "or" clause
        /// for each further path.
        /// </summary>
        private static void BuildIsExpressionDataEmptyCheck(ref StringBuilder emptyParamsToCheckBuilder, IDataType dataType)
        {
            // builds up the "!IsNotSetOrEmpty(x) or !IsNotSetOrEmpty(y)" string.

            if (emptyParamsToCheckBuilder == null)
            {
                emptyParamsToCheckBuilder = new StringBuilder();
                emptyParamsToCheckBuilder.AppendFormat(string.Format("!IsNotSetOrEmpty({0})", dataType.PathName));
            }
            else
            {
                emptyParamsToCheckBuilder.AppendFormat(" or !IsNotSetOrEmpty({0})", dataType.PathName);
            }
        }

        /// <summary>
        /// Wraps one item so an unset value contributes an empty string. With ShowName false and
        /// path p, the result is If(!IsNotSetOrEmpty(p),p,"").
        /// </summary>
        private static string BuildItemDetails(DetailsItem item, IDataType dataType)
        {
            string expressionString = string.Empty;
            if (item.ShowName)
            {
                expressionString = string.Format(Resources.CAREFUL_TRANSLATION_ASK_HELP_Workflow_Dynamic_Details_Expression_Entry_Name, StringUtilities.ParseLocalizedCamelCaseWithAcronyms(dataType.Name), dataType.PathName);
            }
            else
            {
                expressionString = dataType.PathName;
            }

            return string.Format("If(!IsNotSetOrEmpty({0}),{1},\"\")", dataType.PathName, expressionString);
        }
        /// <summary>
        /// Carries a non-empty preview and an optional validation error to DetailsChanged
        /// subscribers.
        /// </summary>
        public class DetailsChangedEventArgs : EventArgs
        {
            private readonly string _previewString;
            private ValidationException _validationException;

            internal DetailsChangedEventArgs(string previewString, ValidationException validationException)
            {
                if (string.IsNullOrEmpty(previewString))
                {
                    var ex = new ArgumentNullException("previewString");
                    throw ex;
                }

                _previewString = previewString;
                _validationException = validationException;
            }

            public string PreviewString
            {
                get { return _previewString; }
            }

            public ValidationException ValidationException
            {
                get { return _validationException; }
            }
        }

        /// <summary>
        /// Returns true only when a non-constant value source exists and its own Validate(null)
        /// succeeds. A null or constant source counts as "no expression yet". Errors are recorded
        /// only when validationResults is supplied.
        /// </summary>
        public static bool ValidateDynamicDetailsStringValueSource(IValueSource stringValueSource,
                                                                   IValidationResults validationResults)
        {
            bool expressionValidated = false;

            if ((stringValueSource == null) ||
                (stringValueSource.SourceType == DataType.BlobSourceType.Constant))
            {
                // no valid expression has been defined yet. do not allow the prompt to proceed.
                if (validationResults != null)
                {
                    validationResults.AddValidationError(Resources.DynamicDetails_NoValueSource);
                }
            }
            else
            {
                // run the validation routine on the expression
                expressionValidated = stringValueSource.Validate(null);

                // if the expression isn't valid, do not allow the prompt to proceed
                if ((!expressionValidated) && (validationResults != null))
                {
                    validationResults.AddValidationError(Resources.DynamicDetails_ExpressionInError);
                }
            }

            return expressionValidated;
        }
    }
}
