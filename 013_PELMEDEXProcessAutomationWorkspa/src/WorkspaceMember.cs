using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;

using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.Cafe.Interface.Connection;
using PELMEDEX.Client.Resources.ProcessAutomation.Workspace;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Base;
using PELMEDEX.ProcessAutomation.Workspace.Properties;
using PELMEDEX.Cafe.Interface.Services;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    /// <summary>
    /// This represents a <see cref="IDesignableObject"/> on disk in a particular version.
    /// Members are constructed to allow the caller to fill in as little information, typically
    /// category, Id and version; and they will run lazy versions of much of the data until
    /// asked for it.  This is designed to allow the caller to deal with thousands of flows
    /// efficiently, without getting bogged down.
    /// </summary>
    [DoXmlName("Member")]
    [DoXmlAttribute("Id","Id")]
    [DoXmlAttribute("IsExpanded","expanded")]
    [DoXmlAttribute("Category","category")]
    [DoXmlAttribute("Version","version")]
    [DoXmlAttribute("IdType","idType")]
    public class WorkspaceMember : IWorkspaceMember, INotifyPropertyChanged, IInitializable, IDisposable
    {
        #region Constants

        /// <summary>
        /// Property string representing the IsInError property.
        /// </summary>
        public const string PROPERTY_IS_IN_ERROR       = "IsInError";
        /// <summary>
        /// Property string representing the HasWarning property.
        /// </summary>
        public const string PROPERTY_HAS_WARNING       = "HasWarning";
        /// <summary>
        /// Property string representing the IsCheckedOut property.
        /// </summary>
        public const string PROPERTY_IS_CHECKED_OUT    = "IsCheckedOut";
        /// <summary>
        /// Property string representing the IsPublishable property.
        /// </summary>
        public const string PROPERTY_IS_PUBLISHABLE    = "IsPublishable";
        /// <summary>
        /// Property string representing the IsPublished property.
        /// </summary>
        public const string PROPERTY_IS_PUBLISHED      = "IsPublished";
        /// <summary>
        /// Property string representing the IsActive property.
        /// </summary>
        public const string PROPERTY_IS_ACTIVE         = "IsActive";
        /// <summary>
        /// Property string representing the Icon property.
        /// </summary>
        public const string PROPERTY_ICON              = "Icon";
        /// <summary>
        /// Property string representing the Tooltip property.
        /// </summary>
        public const string PROPERTY_TOOLTIP           = "Tooltip";
        /// <summary>
        /// Property string representing the Name property.
        /// </summary>
        public const string PROPERTY_NAME              = "Name";
        /// <summary>
        /// Property string representing the Description property.
        /// </summary>
        public const string PROPERTY_DESCRIPTION       = "Description";
        /// <summary>
        /// Property string representing the Active property.
        /// </summary>
        public const string PROPERTY_ACTIVE            = "Active";
        /// <summary>
        /// Property string representing the RevisionedDesignableObject property.
        /// </summary>
        public const string PROPERTY_REVISIONED_DESIGNABLE_OBJECT = "RevisionedDesignableObject";
        /// <summary>
        /// Property string representing the IsDeleted property.
        /// </summary>
        public const string PROPERTY_IS_DELETED        = "IsDeleted";
        /// <summary>
        /// Property string representing the SavedVersion property.
        /// </summary>
        public const string PROPERTY_SAVED_VERSION     = "SavedVersion";
        /// <summary>
        /// Property string representing the CheckedInVersion property.
        /// </summary>
        public const string PROPERTY_CHECKED_IN_VERSION = "CheckedInVersion";
        /// <summary>
        /// Property string representing the PublishedVersion property.
        /// </summary>
        public const string PROPERTY_PUBLISHED_VERSION = "PublishedVersion";
        /// <summary>
        /// Property string representing the LatestVersion property.
        /// </summary>
        public const string PROPERTY_LATEST_VERSION    = "LatestVersion";
        /// <summary>
        /// Property string representing the IsLatestVersion property.
        /// </summary>
        public const string PROPERTY_IS_LATEST_VERSION = "IsLatestVersion";
        /// <summary>
        /// Property string representing the IsExpanded property.
        /// </summary>
        public const string PROPERTY_IS_EXPANDED       = "IsExpanded";
        /// <summary>
        /// Property string representing the LockedUserId property.
        /// </summary>
        public const string PROPERTY_LOCKED_USER_ID    = "LockedUserId";
        /// <summary>
        /// Property string representing the LockedComputerName property.
        /// </summary>
        public const string PROPERTY_LOCKED_COMPUTER_NAME = "LockedComputerName";
        /// <summary>
        /// Property string representing the Category property.
        /// </summary>
        public const string PROPERTY_CATEGORY           = "Category";
        /// <summary>
        /// Property string representing the Id property.
        /// </summary>
        public const string PROPERTY_ID                 = "Id";
        /// <summary>
        /// Property string representing the Version property.
        /// </summary>
        public const string PROPERTY_VERSION            = "Version";

        #endregion Constants

        #region Fields

        static PELMEDEX.Cafe.Interface.Connection.IICSessionService _SessionService =
            ServicesManager.Get(typeof(PELMEDEX.Cafe.Interface.Connection.IICSessionService), true) as PELMEDEX.Cafe.Interface.Connection.IICSessionService;

        static FlowCache _FlowCache = ServicesManager.Get(typeof(FlowCache)) as FlowCache;

        static IconCache _iconCache = new IconCache();

        string _Id = string.Empty;
        FlowItemCategory _Category;

        string _Name = string.Empty;
        string _Description = string.Empty;

        string _Version = string.Empty;
        string _lockedUser = string.Empty;
        string _lockedComputer = string.Empty;
        IRevisionedDesignableObject _versionedObject = null;

        bool _isLatestVersion = true;
        bool _isExpanded = true;
        bool _hasWarning = false;
        bool _isInError = false;
        bool _isPublished = false;
        bool _isPublishable = false;
        bool _isActive = false;
        bool _isCheckedOut = false;
        bool _isDeleted = false;
        bool _isDisposed = false;

        FlowItem _Item = null;
        object _memberLock = new object();

        /// <summary>
        /// This event is fired when a <see cref="WorkspaceMember"/>'s properties have changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This event is fired when checkout detects that another user may have unlocked the member.
        /// </summary>
        /// <remarks><para>This is called on detection on a checkout event, only if <see cref="IsCheckedOut"/>
        /// was true and <see cref="IsLockedByOther"/> now returns false.  This means we can't really 
        /// check lock status, but this is the best we've got.</para></remarks>
        public event EventHandler OnOtherUserUnlocked;

        /// <summary>
        /// Handler for changes to the member information in the flow catalog.
        /// </summary>
        public EventHandler Changed;
        #endregion Members

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceMember"/> class.
        /// </summary>
        public WorkspaceMember()
        {
            CommonConstructor();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceMember"/> class.
        /// </summary>
        /// <param name="versionKey">The key describing the <see cref="IDesignableObject"/> to create a member for.</param>
        public WorkspaceMember(VersionKey versionKey)
        {
            _Category = versionKey.Category;
            _Id = versionKey.Id.ToString();
            _Version = versionKey.Version;
            CommonConstructor();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceMember"/> class.
        /// </summary>
        /// <param name="versionedObject">An <see cref="IRevisionedDesignableObject"/> instance to create a member for.</param>
        public WorkspaceMember(IRevisionedDesignableObject versionedObject)
        {
            // The object's runtime type is converted to its definition to read the category. A
            // null result leaves the category as None.
            RevisionedDesignableObjectDefinition versionedDefinition = (RevisionedDesignableObjectDefinition)versionedObject.GetType();
            if ( versionedDefinition != null )
                _Category = versionedDefinition.Category;

            _Id = versionedObject.Id;
            _Name = versionedObject.Name;
            _Description = versionedObject.Description;
            _Version = versionedObject.Revision;

            // The property setter is used instead of the field so that the change handler and the
            // error and warning flags are set. It must run before CommonConstructor, which checks
            // RevisionedDesignableObject.
            RevisionedDesignableObject = versionedObject;

            CommonConstructor();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceMember"/> class.
        /// </summary>
        /// <param name="item">A <see cref="FlowItem"/> instance representing a flow item in the process catalog.</param>
        /// <param name="itemVersion"><see cref="FlowItemVersion"/> flag representing the <see cref="IDesignableObject"/>'s version on the server.</param>
        public WorkspaceMember(FlowItem item, FlowItemVersion itemVersion)
        {
            // Latest prefers the checked-in version and falls back to the published one. Example:
            // checked in "5", published "3" gives "5"; checked in "", published "3" gives "3".
            if ( itemVersion == FlowItemVersion.Latest )
            {
                if ( item.CheckedInVersion == string.Empty )
                    _Version = item.PublishedVersion;
                else
                    _Version = item.CheckedInVersion;
            }
            else if ( itemVersion == FlowItemVersion.Published )
                _Version = item.PublishedVersion;
            else if ( itemVersion == FlowItemVersion.Saved )
                _Version = item.SavedVersion;

            // The item is applied before CommonConstructor, so HeadRevisionFlowItem is already set
            // and no cache fetch happens.
            SetHeadRevisionFlowItem(item, null);
            CommonConstructor();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceMember"/> class.
        /// </summary>
        /// <param name="category">The <see cref="IDesignableObject"/> category.</param>
        /// <param name="id">The <see cref="IDesignableObject"/>'s Id on the server.</param>
        /// <param name="version">The <see cref="IDesignableObject"/>'s version.</param>
        public WorkspaceMember(FlowItemCategory category, string id, string version)
        {
            _Category = category;
            _Id = id;
            _Version = version;
            CommonConstructor();
        }

        /// <summary>
        /// Shared by every constructor and run after their own fields are set. The IsNew and Id
        /// checks below depend on those fields.
        /// </summary>
        void CommonConstructor()
        {
            // The subscription comes before the fetch so that no catalog change that arrives after
            // the initial read is missed.
            _FlowCache.FlowItemChanged += FlowCacheFlowItemChanged;

            // If we don't already have a flowitem, go get the information
            // about this member right now.
            if ( HeadRevisionFlowItem == null )
            {
                FetchFlowItemForMember();
            }

            // If we are new, own the revisioned object, and the ID isn't blank
            // check the flow right out.
            if ( IsNew && Id != string.Empty && RevisionedDesignableObject != null )
            {
                // Set our checked out state.
                _isCheckedOut = true;
                _isLatestVersion = true;
                _isPublished = false;
                _isPublishable = false;
                _isActive = false;
                this._lockedUser = _SessionService.Session.UserId;
                this._lockedComputer = Environment.MachineName;

                // Save the member.
                if ( !Save() )
                    throw new Exception(string.Format("There was an error saving the following member to the server.  Member={0}", this.ToString()));
            }
        }

        // This method is called when the flow item cache is changed.
        void FlowCacheFlowItemChanged(object sender, WatchedObjectEventArgs<FlowItem, FlowItemProperty> e)
        {
            // If we aren't initialized don't do anything.
            if ( !string.IsNullOrEmpty(Id) && Category != FlowItemCategory.None )
            {
                // Check for items that have been removed.
                foreach ( FlowItem removed in e.Removed )
                {
                    if ( removed.Id == Id )
                        SetHeadRevisionFlowItem(removed, e.GetChangedProperties(removed));
                }

                // Check for items that have been added.
                foreach ( FlowItem added in e.Added )
                {
                    if ( added.Id == Id )
                        SetHeadRevisionFlowItem(added, e.GetChangedProperties(added));
                }

                // Check for items that have been changed.
                foreach ( FlowItem changed in e.Changed )
                {
                    if ( changed.Id == Id )
                        SetHeadRevisionFlowItem(changed, e.GetChangedProperties(changed));
                }
            }
        }
        #endregion Constructor

        #region IWorkspaceMember Members
        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded in the UI.
        /// The expand flag is retained in the metadata during session saves, so the entire
        /// solution can be restored to 'expanded' in the UI.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance is expanded; otherwise, <b>false</b>.
        /// </value>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set 
            {
                if ( _isExpanded != value )
                {
                    _isExpanded = value;
                    OnPropertyChanged(PROPERTY_IS_EXPANDED);
                }
            }
        }

        bool FetchFlowItemForMember()
        {
            // Don't do anything if we already have it.
            if ( HeadRevisionFlowItem == null )
            {
                if ( Category != FlowItemCategory.None && Id != string.Empty )
                {
                    FlowItem item = _FlowCache.GetFlowItemById(Category, Id);
                    if ( item != null )
                    {
                        SetHeadRevisionFlowItem(item, null);
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the name of the user on another machine who has this member currently locked.
        /// </summary>
        /// <value>The name of the user with a lock on this member.</value>
        public string LockedUserId
        {
            get { return this._lockedUser; }
            private set 
            {
                if ( value != this._lockedUser )
                {
                    _lockedUser = value;
                    OnPropertyChanged(PROPERTY_LOCKED_USER_ID); 
                }
            }
        }

        /// <summary>
        /// Gets the name of the machine that currently has this member locked.
        /// </summary>
        /// <value>The name of the computer where another user has this member locked.</value>
        public string LockedComputerName
        {
            get { return this._lockedComputer; }
            private set
            {
                if ( this._lockedComputer != value )
                {
                    _lockedComputer = value;
                    OnPropertyChanged(PROPERTY_LOCKED_COMPUTER_NAME);
                }
            }
        }

        /// <summary>
        /// Gets the flow icon for display in the UI.
        /// </summary>
        /// <value>A <see cref="Icon"/> instance.</value>
        public Icon Icon
        {
            // Error outranks warning, and warning outranks the unpublished mark; only one of these
            // three is applied. The locked and outdated marks are added independently.
            get
            {
                IDesignableObjectDefinition definition = null;
                if ( RevisionedDesignableObject != null )
                    definition = RevisionedDesignableObject.Definition;
                else if ( HeadRevisionFlowItem != null )
                    definition = (RevisionedDesignableObjectDefinition)HeadRevisionFlowItem.Category;

                // If we don't have a definition, this member is broked big time.
                if ( definition == null )
                    return DocumentError.Icon;

                // Initialize our decorations, so we know what to apply.
                IconCache.IconDecoration decorations = IconCache.IconDecoration.None;

                // Add decorations based on our current state.
                if ( IsCheckedOut == false )
                    decorations |= IconCache.IconDecoration.Locked;
                if ( IsLatestVersion == false )
                    decorations |= IconCache.IconDecoration.Outdated;
                
                if ( IsInError )
                    decorations |= IconCache.IconDecoration.Error;
                else if ( HasWarning )
                    decorations |= IconCache.IconDecoration.Warning;
                else if ( IsPublished == false )
                    decorations |= IconCache.IconDecoration.New;

                // Get the icon from the icon cache.
                return _iconCache.GetIcon(definition, decorations);               
            }
        }

        /// <summary>
        /// Gets the object tooltip.
        /// </summary>
        /// <value>A <see cref="System.String"/> instance; or <see cref="string.Empty"/> if the member has no tooltip.</value>
        public string Tooltip
        {
            get
            {
                // The argument order must match the resource format: name, version, unpublished,
                // published version, lock text, description.
                if ( HeadRevisionFlowItem != null )
                {
                    // Get the format strings.
                    string lockedByYou = Properties.Resources.Flow_Item_Tooltip_Available;
                    string lockedByOther = Properties.Resources.Flow_Item_Tooltip_CheckedOut;
                    string unpublished = Properties.Resources.Flow_Item_Tooltip_Unpublished;
                    string tooltipFormat = Properties.Resources.Flow_Item_Tooltip;
                    string descriptionFormat = Properties.Resources.Flow_Item_Tooltip_Description;
                    string publishedVersionFormat = Properties.Resources.Flow_Item_Tooltip_Published_Version;
                    string publishedVersionInactiveFormat = Properties.Resources.Flow_Item_Tooltip_Published_Version_Inactive;

                    // Set our locked state.
                    string lockedString = 
                        !string.IsNullOrEmpty(LockedUserId) 
                            ? string.Format(lockedByOther, LockedUserId, HeadRevisionFlowItem.LockedDateUTC.ToShortDateString())
                            : lockedByYou;

                    // If we've never been published, it's unpublished.
                    string unpublishedString = IsPublished ? string.Empty : unpublished;

                    // Set the description string.
                    string descriptionString = Description == string.Empty ? string.Empty : string.Format(descriptionFormat, Description);

                    // Set the published version format.
                    string publishedVersionString = 
                        string.IsNullOrEmpty(PublishedVersion) 
                            ? string.Empty 
                            : string.Format(IsActive ? publishedVersionFormat : publishedVersionInactiveFormat, PublishedVersion);

                    // Set the tooltip.
                    return string.Format(tooltipFormat, 
                        Name, 
                        Version, 
                        unpublishedString, 
                        publishedVersionString, 
                        lockedString, 
                        descriptionString);
                }

                // Without a catalog item there is no lock or version data, so only the name is
                // shown.
                return this.Name;
            }
        }

        /// <summary>
        /// Gets the category of the <see cref="IDesignableObject"/> this instance represents.
        /// </summary>
        /// <value>A <see cref="FlowItemCategory"/> value.</value>
        public FlowItemCategory Category
        {
            get { return _Category; }
            private set 
            {
                if ( RevisionedDesignableObject != null )
                {
                    var d = RevisionedDesignableObject.Definition as IRevisionedDesignableObjectDefinition;
                    FlowItemCategory c = d.Category;
                }

                this._Category = value; 
                OnPropertyChanged(PROPERTY_CATEGORY);
            }
        }

        /// <summary>
        /// Gets the Id of the <see cref="IDesignableObject"/> this instance represents.
        /// </summary>
        /// <value>A string instance.</value>
        public string Id
        {
            get { return _Id; }
            private set 
            {
                this._Id = value; 
               OnPropertyChanged(PROPERTY_ID);
            }
        }

        /// <summary>
        /// Gets the type of the id.
        /// </summary>
        /// <value>The type of the id.</value>
        public DesignableObjectIdType IdType
        {
            // The Id type is always Reference. The setter exists only to accept that same value,
            // for example during deserialization, and throws for anything else.
            get { return DesignableObjectIdType.Reference; }
            set
            {
                // Throw an exception if we aren't set to a reference.
                if ( value != DesignableObjectIdType.Reference )
                {
                    var exception = new InvalidOperationException("Cannot change the IdType to anything except Reference.");
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Gets the version of the <see cref="IDesignableObject"/> this instance represents.
        /// </summary>
        /// <value>The string.</value>
        public string Version
        {
            get 
            {
                // The stored text is parsed as invariant decimal and formatted with no decimals,
                // so "3.0" reads as "3". Text that is not a number throws FormatException.
                if ( !string.IsNullOrEmpty(_Version ) )
                    return string.Format("{0:0}", decimal.Parse(_Version, System.Globalization.NumberFormatInfo.InvariantInfo));
                else
                    return string.Empty;
            }
            internal set 
            {
                if ( this._Version != value )
                {
                    _Version = value;

                    // The loaded object is given the formatted number, not the raw text that was
                    // set.
                    if ( RevisionedDesignableObject != null )
                        RevisionedDesignableObject.Revision = this.Version;

                    // In case the version has been changed, check the latest version flag
                    // of this member.
                    CheckLatestVersion();
                        
                    OnPropertyChanged(PROPERTY_VERSION);
                }
            }
        }

        /// <summary>
        /// Gets the latest version for the underlying flow item.  If there is no latest version,
        /// this returns <see cref="string.Empty"/>.
        /// </summary>
        /// <value>The latest version.</value>
        public string LatestVersion
        {
            // Returns the checked-in version, otherwise the published one, both normalized. If
            // there is no head item or neither version is known, it returns this member's own
            // version.
            get
            {
                if ( HeadRevisionFlowItem != null )
                    if ( !string.IsNullOrEmpty(CheckedInVersion) || !string.IsNullOrEmpty(PublishedVersion) )
                    {
                        string latest = CheckedInVersion != string.Empty ? CheckedInVersion : PublishedVersion;
                        return string.Format("{0:0}", decimal.Parse(latest, System.Globalization.NumberFormatInfo.InvariantInfo));
                    }

                // If we are still waiting for the item to arrive, return our version.
                return Version;
            }
        }

        /// <summary>
        /// Gets the published version for the underlying flow item.  If there is no published version,
        /// this returns <see cref="string.Empty"/>.
        /// </summary>
        /// <value>The published version.</value>
        public string PublishedVersion
        {
            get 
            {
                if ( HeadRevisionFlowItem != null && !string.IsNullOrEmpty(HeadRevisionFlowItem.PublishedVersion) )
                {
                    string latest = HeadRevisionFlowItem.PublishedVersion;
                    return string.Format("{0:0}", decimal.Parse(latest, System.Globalization.NumberFormatInfo.InvariantInfo));
                }
                else
                    return string.Empty; 
            }
        }

        /// <summary>
        /// Gets the saved version for the underlying flow item.  If there is no published version,
        /// this returns <see cref="string.Empty"/>.
        /// </summary>
        /// <value>The saved version.</value>
        public string SavedVersion
        {
            get 
            {
                if ( HeadRevisionFlowItem != null && !string.IsNullOrEmpty(HeadRevisionFlowItem.SavedVersion) )
                {
                    string latest = HeadRevisionFlowItem.SavedVersion;
                    return string.Format("{0:0}", decimal.Parse(latest, System.Globalization.NumberFormatInfo.InvariantInfo));
                }
                else
                    return string.Empty; 
            }
        }

        /// <summary>
        /// Gets the checked in version for the underlying flow item.  If there is no checked in version,
        /// this returns <see cref="string.Empty"/>.
        /// </summary>
        /// <value>The checked in version.</value>
        public string CheckedInVersion
        {
            get 
            {
                if ( HeadRevisionFlowItem != null && !string.IsNullOrEmpty(HeadRevisionFlowItem.CheckedInVersion) )
                {
                    string latest = HeadRevisionFlowItem.CheckedInVersion;
                    return string.Format("{0:0}", decimal.Parse(latest, System.Globalization.NumberFormatInfo.InvariantInfo));
                }
                else
                    return string.Empty; 
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the <see cref="IDesignableObject"/> this instance represents.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _Name; }
            set
            {
                // The new name goes to the loaded object first, then to the catalog when a head
                // item is known. A failed catalog update is only logged, and the local name keeps
                // the new value.
                if ( _Name != value )
                {
                    // Update the value in the RevisionedDesignableObject.  This will result in the object
                    // changed event being fired and an OnPropertyChange as well.
                    if ( RevisionedDesignableObject != null )
                        RevisionedDesignableObject.Name = value;

                    TraceTopics.Workspace.status("Changing member name from '{}' to '{}'", _Name, value);
                    _Name = value;

                    // If we are online update the data in the catalog.
                    if ( _Item != null )
                    {
                        UpdatableFlowItemData updateData = new UpdatableFlowItemData(this._Item);
                        updateData.DisplayName = _Name;

                        UpdateFlowItemData(updateData);
                    }

                    OnPropertyChanged(PROPERTY_NAME);
                }
            }
        }

        /// <summary>
        /// Only the fields changed on updatableData are sent. On success the server's reply becomes
        /// the new head item; on failure the member is left as it was and only the log shows the
        /// error.
        /// </summary>
        private void UpdateFlowItemData(UpdatableFlowItemData updatableData)
        {
            var request = new SaveFlowItemsRequest();
            request.AddFlowItem(this.Category, this.Id, updatableData);
            var retVal = _FlowCache.FlowCatalog.SaveFlowItems(request);
            // If we have an error, log it as such.
            if ( retVal.GetResultStatus(Id).Status != ConfigStatus.NoError )
            {
                TraceTopics.Workspace.error("Failed to save UpdatableFlowItemData with Status: {} for Category: {} Id: {}",
                    retVal.GetResultStatus(Id).Status, this.Category, this.Id);
                return;
            }

            // Set the new head revision data.
            SetHeadRevisionFlowItem(retVal.GetResultStatus(Id).Item, null);
            TraceTopics.Workspace.status("Sucessfully saved UpdatableFlowItemData for Category: {} Id: {}",
                this.Category, this.Id);
        }

        /// <summary>
        /// Gets or sets the decription of the <see cref="IDesignableObject"/> this instance represents.
        /// </summary>
        /// <value>The name.</value>
        public string Description
        {
            get { return _Description; }
            set
            {
                // The same order as Name: loaded object, then the catalog when a head item is
                // known.
                if ( _Description != value )
                {
                    // Update the value in the RevisionedDesignableObject.  This will result in the object
                    // changed event being fired and an OnPropertyChange as well.
                    if ( RevisionedDesignableObject != null )
                        RevisionedDesignableObject.Description = value;

                    TraceTopics.Workspace.status("Changing member description from '{}' to '{}'", _Description, value);
                    _Description = value;

                    // If we are online update the data in the catalog.
                    if ( _Item != null )
                    {
                        UpdatableFlowItemData updateData = new UpdatableFlowItemData(this._Item);
                        updateData.Description = _Description;

                        UpdateFlowItemData(updateData);
                    }

                    OnPropertyChanged(PROPERTY_DESCRIPTION);
                }
            }

        }

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance is active; otherwise, <b>false</b>.
        /// </value>
        public bool IsActive
        {
            get { return _isActive; }
            private set 
            {
                if ( _isActive != value )
                {
                    _isActive = value;
                    this.OnPropertyChanged(PROPERTY_IS_ACTIVE);
                }
            }
        }

        /// <summary>
        /// Deactivate this member.
        /// </summary>
        public void Deactivate()
        {
            // Only the active flag is changed on the server. IsActive is updated through the reply
            // applied by UpdateFlowItemData, and nothing happens without a head item.
            using ( TraceTopics.Workspace.scope("WorkspaceMember.Unpublish") )
            {
                if ( _Item != null )
                {
                    UpdatableFlowItemData updateData = new UpdatableFlowItemData(this._Item);
                    updateData.PublishedActive = false;

                    UpdateFlowItemData(updateData);
                }
            }
        }

        /// <summary>
        /// Gets or sets the revisioned designable object this instance represents.
        /// </summary>
        /// <value>The revisioned designable object.</value>
        public IRevisionedDesignableObject RevisionedDesignableObject
        {
            get { return _versionedObject; }
            internal set
            {
                // Handler ownership moves with the object. The old one is unhooked before the new
                // one is hooked, and the error and warning flags are re-read from the new object,
                // or cleared when it is null.
                if ( this._versionedObject != value )
                {
                    if ( _versionedObject != null )
                        _versionedObject.PropertyChanged -= _versionedObject_PropertyChanged;

                    _versionedObject = value;

                    if ( _versionedObject != null )
                    {
                        _versionedObject.PropertyChanged += _versionedObject_PropertyChanged;
                        
                        // Check for valid.
                        this.IsInError = !_versionedObject.IsValid;

                        // Check for warning.
                        this.HasWarning = _versionedObject.HasWarning;
                    }
                    else
                    {
                        IsInError = false;
                        HasWarning = false;
                    }


                    OnPropertyChanged(PROPERTY_REVISIONED_DESIGNABLE_OBJECT);
                }
            }
        }

        void _versionedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The error and warning flags are refreshed only when the object reports that validity
            // or warning changed.
            if ( e.PropertyName == "IsValid" || e.PropertyName == PROPERTY_HAS_WARNING )
            {
                if ( RevisionedDesignableObject == null )
                {
                    // Check for valid.
                    this.IsInError = false;
                    HasWarning = false;
                }
                else
                {
                    // Check for valid.
                    this.IsInError = !RevisionedDesignableObject.IsValid;

                    // Check for warning.
                    this.HasWarning = RevisionedDesignableObject.HasWarning;
                }
            }
        }

        #endregion

        #region IDesignableObjectCache Version Members
        /// <summary>
        /// Applies a catalog item to this member under the member lock. The current versions are
        /// captured before _Item is replaced so that only versions that really changed raise a
        /// notice afterwards. When changedProperties is null or empty, the whole item is taken.
        /// </summary>
        void SetHeadRevisionFlowItem(FlowItem item, System.Collections.ObjectModel.ReadOnlyCollection<FlowItemProperty> changedProperties)
        {
            // Lock this member.
            lock ( _memberLock )
            {
                if ( item != null )
                {
                    // Save off our current saved, checked in and published statuses.
                    string savedVersion = SavedVersion;
                    string checkedInVersion = CheckedInVersion;
                    string publishedVersion = PublishedVersion;
                    string latestVersion= LatestVersion;

                    this.Category = item.Category;
                    this.Id = item.Id;

                    if ( _Name != item.DisplayName )
                    {
                        _Name = item.DisplayName;
                        OnPropertyChanged(PROPERTY_NAME);
                    }

                    if ( _Description != item.Description )
                    {
                        _Description = item.Description;
                        OnPropertyChanged(PROPERTY_DESCRIPTION);
                    }

                    // If we have no list of changed properties, take the whole item.
                    if ( changedProperties == null || changedProperties.Count == 0 )
                    {
                        // The item is cloned so that later changes to the cache's own instance do
                        // not change this member's state without passing through here.
                        _Item = item.Clone() as FlowItem;

                        // Set our published state.
                        this.IsPublished = _Item.IsPublished;
                        this.IsActive = _Item.PublishedActive;

                        // Check our checked out status.
                        CheckCheckedOut(_Item.LockedUser, _Item.LockedComputer);

                        // Check to see if this version is the latest version.
                        CheckLatestVersion();

                        SetPublishableState();

                        IsDeleted = _Item.IsDeleted;
                    }
                    else
                    {
                        // Only change things if our changes didn't come from us.
                        if ( string.Compare(item.LastChangedUser, _SessionService.Session.UserId,
                            StringComparison.OrdinalIgnoreCase) != 0 || 
                            string.Compare(item.LastChangedComputer, Environment.MachineName,
                            StringComparison.OrdinalIgnoreCase) != 0 )
                        {
                            _Item = item.Clone() as FlowItem;
                            
                            // Set our published state.
                            this.IsPublished = _Item.IsPublished;
                            this.IsActive = _Item.PublishedActive;

                            // Check our checked out status.
                            if ( changedProperties.Contains(FlowItemProperty.LockedAsOf) ||
                                changedProperties.Contains(FlowItemProperty.LockedUser) )
                            {
                                if ( LockedUserId != _Item.LockedUser || LockedComputerName != _Item.LockedComputer )
                                    CheckCheckedOut(_Item.LockedUser, _Item.LockedComputer);
                            }

                            // See if any changes in versions may have made our flow not the latest any longer.
                            if ( changedProperties.Contains(FlowItemProperty.CheckedInVersion) ||
                                changedProperties.Contains(FlowItemProperty.SavedVersion) )
                                CheckLatestVersion();

                            SetPublishableState();

                            if ( changedProperties.Contains(FlowItemProperty.DirtyType ) )
                            {
                                IsDeleted = _Item.IsDeleted;
                            }
                        }
                    }

                    // IsSameVersion compares numerically, so "5" and "5.0" count as unchanged and
                    // raise no notice. An empty value only matches another empty value.
                    if ( !IsSameVersion(savedVersion, SavedVersion) )
                        OnPropertyChanged(PROPERTY_SAVED_VERSION);
                    if ( !IsSameVersion(checkedInVersion, CheckedInVersion) )
                        OnPropertyChanged(PROPERTY_CHECKED_IN_VERSION);
                    if ( !IsSameVersion(publishedVersion, PublishedVersion) )
                        OnPropertyChanged(PROPERTY_PUBLISHED_VERSION);
                    if ( !IsSameVersion(latestVersion, LatestVersion) )
                        OnPropertyChanged(PROPERTY_LATEST_VERSION);
                }
            }
        }

        internal FlowItem HeadRevisionFlowItem
        {
            get { return _Item; }
        }

        /// <summary>
        /// A member is publishable only when it has a head item, is not locked by another user, is
        /// the latest version, and its version equals the saved or checked-in one.
        /// </summary>
        void SetPublishableState()
        {
            if ( _Item == null )
            {
                IsPublishable = false;
                return;
            }

            // If we are locked we can't be published.
            if ( IsLockedByOther || IsLatestVersion == false )
            {
                IsPublishable = false;
                return;
            }

            // Get our publishable state based on our versions, versus the current version of the flow.
            if ( IsSameVersion(Version, SavedVersion) || IsSameVersion(Version, CheckedInVersion) )
            {
                IsPublishable = true;
                return;
            }

            IsPublishable = false;
            return;
        }

        internal static bool IsSameVersion(string version1, string version2)
        {
            // Two empty strings are equal, and empty never equals a number. Otherwise the values
            // compare as decimals, so "4" equals "4.00". A null argument is not treated as empty
            // and makes the parse throw.
            if ( version1 == string.Empty && version2 == string.Empty )
                return true;

            if ( version1 == string.Empty || version2 == string.Empty )
                return false;

            return decimal.Parse(version1, System.Globalization.NumberFormatInfo.InvariantInfo) ==
                decimal.Parse(version2, System.Globalization.NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Matching the saved version counts as latest, because a checked-out copy works on the
        /// saved number, which is above the checked-in one. Example: checked in 4, saved 5, Version
        /// 5 is latest; Version 4 with latest 5 is not. No head item leaves the flag unchanged.
        /// </summary>
        void CheckLatestVersion()
        {
            if ( HeadRevisionFlowItem != null )
            {
                // Get our decision based on our versions, versus the current version of the flow.
                if ( IsSameVersion(SavedVersion, this.Version) )
                    IsLatestVersion = true;
                else if ( LatestVersion == string.Empty )
                    IsLatestVersion = true;
                else if ( this.Version != LatestVersion )
                    IsLatestVersion = false;
                else
                    IsLatestVersion = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is locked by another user.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance is locked by another user; otherwise, <b>false</b>.
        /// </value>
        public bool IsLockedByOther
        {
            // A lock by the current user counts as not locked by another, even when it was taken
            // from another designer instance on this machine.
            get 
            {
                // If we don't have a FlowItem, we can't be locked.
                if ( HeadRevisionFlowItem == null )
                    return false;

                // If our locked machine doesn't have a value, we can't be locked.
                if ( this._lockedUser == string.Empty )
                    return false;

                // If our locked machine is us, we aren't locked by other.
                // This is possible if we are stale and might have a lock for another user logged
                // on to another instance of the designer on this machine.
                if ( string.Compare(this._lockedUser, _SessionService.Session.UserId, true) == 0 )
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Gets the machine where the flow is currently checked out.
        /// </summary>
        /// <value>The checked out machine.</value>
        public string CheckedOutMachine
        {
            get {  return this._lockedComputer; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is checked out.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is checked out; otherwise, <c>false</c>.
        /// </value>
        public bool IsCheckedOut
        {
            get { return _isCheckedOut; }
            private set
            {
                if ( this._isCheckedOut != value )
                {
                    _isCheckedOut = value;
                    OnPropertyChanged(PROPERTY_IS_CHECKED_OUT);
                }
            }
        }

        /// <summary>
        /// Sets the checkout flag, marks the member as latest in both cases, and then recomputes
        /// IsPublishable. Publishability depends on IsLatestVersion, so the flags must be set
        /// before that call.
        /// </summary>
        void SetInternalCheckedOutState(bool checkedOut)
        {
            if ( checkedOut )
            {
                IsLatestVersion = true;
                IsCheckedOut = true;
            }
            else
            {
                IsCheckedOut = false;
                IsLatestVersion = true;
            }

            SetPublishableState();
        }

        /// <summary>
        /// The lock owner from the catalog is copied before deciding the checkout state. A lock
        /// held by the current session user means this member is checked out.
        /// </summary>
        void CheckCheckedOut(string userId, string computerName)
        {
            // Set the properties.
            this.LockedUserId = userId;
            this.LockedComputerName = computerName;

            // If our locked machine is us, we aren't locked right now, so make sure that reflects in our status.
            // This is possible if we are stale and might have a lock for another user logged
            // on to another instance of the designer on this machine.
            if ( string.Compare(this.LockedUserId, _SessionService.Session.UserId,
                StringComparison.OrdinalIgnoreCase) == 0 )
            {
                IsCheckedOut = true;
                return;
            }
            
            // If we are checked out, and had a version that wasn't the same as the latest and now we aren't checked out,
            // fire the OnOtherUserUnlocked event so that anyone can update to the newer version.
            if ( IsCheckedOut && HeadRevisionFlowItem != null && LatestVersion != string.Empty && !IsSameVersion(LatestVersion, this.Version) && OnOtherUserUnlocked != null )
                OnOtherUserUnlocked(this, new EventArgs());
            

            IsCheckedOut = false;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is the latest version of the <see cref="IDesignableObject"/> it represents.
        /// This is false when another user checks in a new version of the <see cref="IDesignableObject"/>.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is latest version; otherwise, <c>false</c>.
        /// </value>
        public bool IsLatestVersion
        {
            get { return _isLatestVersion; }
            private set
            {
                if ( this._isLatestVersion != value )
                {
                    _isLatestVersion = value;
                    OnPropertyChanged(PROPERTY_IS_LATEST_VERSION);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in error.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance is in error; otherwise, <b>false</b>.
        /// </value>
        public bool IsInError
        {
            get { return _isInError; }
            private set
            {
                bool originalValue = IsInError;
                if ( value != originalValue )
                {
                    _isInError = value;
                    this.OnPropertyChanged(PROPERTY_IS_IN_ERROR);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a warning.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance has a warning; otherwise, <b>false</b>.
        /// </value>
        public bool HasWarning
        {
            get { return _hasWarning; }
            private set
            {
                bool originalValue = HasWarning;
                if ( value != originalValue )
                {
                    _hasWarning = value;
                    this.OnPropertyChanged(PROPERTY_HAS_WARNING);
                }
            }
        }

        /// <summary>
        /// Gets the errors currently on this member.  If the member has no errors, this
        /// returns <see cref="string.Empty"/>.
        /// </summary>
        /// <value>The errors.</value>
        public string Errors
        {
            get
            {
                // Messages are joined one at a time through the resource formats. Nothing is read
                // unless the object has a validation exception with a message.
                string errors = string.Empty;

                // If we aren't valid get the errors.
                if ( RevisionedDesignableObject != null && RevisionedDesignableObject.ValidationException != null 
                    && RevisionedDesignableObject.ValidationException.Message != null )
                {
                    // If we are not valid, get all the errors.
                    foreach ( string error in RevisionedDesignableObject.ValidationException.Messages )
                        if ( string.IsNullOrEmpty(errors) )
                            errors = string.Format(PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.Error_Member_In_Error_Body, error);
                        else
                            errors = string.Format(PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.Error_Member_In_Error_Body_Multiple, errors, error);
                }

                // Return the erros.
                return errors;
            }

        }

        /// <summary>
        /// Gets a value indicating whether this instance is published.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance is published; otherwise, <b>false</b>.
        /// </value>
        public bool IsPublished
        {
            get { return _isPublished; }
            private set
            {
                if ( this._isPublished != value )
                {
                    _isPublished = value;
                    OnPropertyChanged(PROPERTY_IS_PUBLISHED);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is publishable.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance is publishable; otherwise, <b>false</b>.
        /// </value>
        public bool IsPublishable
        {
            get { return _isPublishable; }
            private set
            {
                if ( this._isPublishable != value )
                {
                    _isPublishable = value;
                    OnPropertyChanged(PROPERTY_IS_PUBLISHABLE);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is loaded.
        /// </summary>
        /// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
        public bool IsLoaded
        {
            get 
            {
                return RevisionedDesignableObject != null;  
            }
        }
        
        /// <summary>
        /// Returns <b>true</b> if this member has never been published.
        /// </summary>
        public bool IsNew
        {
            // No head item, or neither a published nor a checked-in version, means the member has
            // never been checked in or published.
            get 
            {
                // If we don't have a head revision flow item, we don't exist, so we definately don't have an published version.
                if ( HeadRevisionFlowItem == null )
                    return true;

                // If our published version is empty, we are new.
                if ( PublishedVersion == string.Empty && CheckedInVersion == string.Empty )
                    return true;

                // If we have a published version, we aren't new.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// <b>True</b> if this instance is deleted; otherwise, <b>false</b>.
        /// </value>
        public bool IsDeleted
        {
            get { return _isDeleted; }
            private set
            {
                if ( _isDeleted != value )
                {
                    _isDeleted = value;
                    OnPropertyChanged(PROPERTY_IS_DELETED);
                }
            }
        }
        #endregion

        #region BasicOperations
        /// <summary>
        /// Saves this workspace member.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            using ( TraceTopics.Workspace.scope("WorkspaceMember.Save") )
            {
                try
                {
                    // Monitor locks are reentrant on one thread, so CheckIn and CommonConstructor
                    // can call Save while already holding _memberLock.
                    lock( _memberLock )
                    {
                        if ( this.RevisionedDesignableObject == null )
                        {
                            TraceTopics.Workspace.error("Error saving flow because DesignableObject is null for flow: {}",
                                this.RevisionedDesignableObject != null ? this.RevisionedDesignableObject.ToString() : "<Unknown> DesignableObject is null!");
                            return false;
                        }

                        TraceTopics.Workspace.status("Saving member: {}", this.ToString());

                        // Save only works on a checked-out member. That is why CommonConstructor
                        // sets _isCheckedOut before calling it for a new member.
                        if ( IsCheckedOut == false)
                        {
                            TraceTopics.Workspace.error("Flow isn't checked out, so it can't be saved.  Member={}", this.ToString());
                            return false;
                        }

                        byte[] memberXml = DoXmlHelper.Serialize(this.RevisionedDesignableObject, "urn:pelmedex:processautomation");

                        if ( memberXml == null )
                        {
                            TraceTopics.Workspace.error("null returned from Serialize for object: {}", RevisionedDesignableObject.ToString());
                            return false;
                        }

                        IRevisionedDesignableObjectDefinition definition = this.RevisionedDesignableObject.Definition as IRevisionedDesignableObjectDefinition;

                        // Make sure they didn't send us a unrevisioned object.
                        if ( definition == null )
                        {
                            TraceTopics.Workspace.error(
                                "The designable object '{}' is not a revisioned object.  It cannot be saved.", this.RevisionedDesignableObject.ToString());
                            return false;
                        }

                        // Call the server to save only if we are connected.  Otherwise save locally.
                        if ( _SessionService.Session.ConnectionState == ConnectionState.Up )
                        {
                            try
                            {
                                // Save the flow to the server.
                                var request = new SaveFlowItemsRequest();
                                request.AddFlowItem(definition.Category, RevisionedDesignableObject.Id, memberXml);
                                SaveFlowItemsResults results = _FlowCache.FlowCatalog.SaveFlowItems(request);
                                SaveOperationResult result = results.GetResultStatus(RevisionedDesignableObject.Id);
                                ConfigStatus status = result.Status;

                                // On success any local copy is removed, since the server now holds
                                // this content.
                                if ( status == ConfigStatus.NoError )
                                {
                                    // Remove any local versions of this member on disk.
                                    LocalPersistence.DeleteMemberLocally(this);

                                    // Save the member information.
                                    SetHeadRevisionFlowItem(result.Item, null);

                                    TraceTopics.Workspace.status("Successfully saved flow.");
                                    return true;
                                }
                                else if ( status == ConfigStatus.RevisionExists )
                                {
                                    TraceTopics.Workspace.error("Error saving flow, Status={}", status);
                                    return false;
                                }
                                else
                                {
                                    TraceTopics.Workspace.error("Error saving flow, Status={}", status);
                                    return (LocalPersistence.SaveMemberLocally(this, memberXml));
                                }
                            }
                            catch(Exception ex)
                            {
                                // Most likely the connection IC went down while we are saving...
                                // Save the flow locally as a precautionary measure.
                                TraceTopics.Workspace.exception(ex);

                                TraceTopics.Workspace.warning(
                                    "The connection IC went down while saving, attempting to save this member on the local file system.  " +
                                    "These members will be loaded the next time the designer connects to IC on this machine.  Do not checkout this process on another " +
                                    "machine or the changes will be lost.");

                                return (LocalPersistence.SaveMemberLocally(this, memberXml));
                            }
                        }
                        else
                        {
                            // Save the data down locally.
                            TraceTopics.Workspace.warning(
                                "The connection IC is down, attempting to save this member on the local file system.  " +
                                "These members will be loaded the next time the designer connects to IC on this machine.  Do not checkout this process on another " +
                                "machine or the changes will be lost.");

                                return (LocalPersistence.SaveMemberLocally(this, memberXml));
                        }
                    }
                }
                catch(Exception ex)
                { 
                    TraceTopics.Workspace.exception(ex); 
                    throw;
                }
            }
        }

        /// <summary>
        /// Restores this deleted workspace member.
        /// </summary>
        /// <returns></returns>
        public bool UnDelete()
        {
            using ( TraceTopics.Workspace.scope("WorkspaceMember.UnDelete")) 
            {
                try
                {
                    TraceTopics.Workspace.status("UnDeleting member: {}", this.ToString());
                    lock(_memberLock)
                    {
                        if ( this.IsDeleted == false )
                        {
                            TraceTopics.Workspace.error("This member isn't deleted, why are we trying to restore it? Member={}", this.ToString());
                            return false;
                        }

                        if ( Category == FlowItemCategory.None || string.IsNullOrEmpty(Id) )
                        {
                            TraceTopics.Workspace.error("Category was none or Id was empty when attempting to undelete.  Member={}", this.ToString());
                            return false;
                        }


                        var request = new DeleteFlowItemsRequest();
                        request.AddFlowItem(Category, Id, DeleteOperation.Undelete);
                        DeleteFlowItemsResults results = _FlowCache.FlowCatalog.DeleteFlowItems(request);
                        DeleteOperationResult result = results.GetResultStatus(Id);
                        ConfigStatus status = result.Status;

                        // On success the deleted flag is cleared even if the returned item still
                        // reads as deleted.
                        if ( status == ConfigStatus.NoError )
                        {
                            // If the flow didn't come back marked as not deleted, force it to that state.
                            SetHeadRevisionFlowItem(result.Item, null);
                            IsDeleted = false;

                            TraceTopics.Workspace.status("Successfully undeleted flow.");
                            return true;
                        }
                        else if ( status == ConfigStatus.FlowItemHasNotBeenDeleted )
                        {
                            TraceTopics.Workspace.status("The flow has already been undeleted.");
                        }
                        else
                        {
                            TraceTopics.Workspace.status("Error undeleting flow, Status={}", status);
                            return false;
                        }
                    }

                    return true;
                }
                catch(Exception ex)
                {
                    TraceTopics.Workspace.exception(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes this workspace member.
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            using ( TraceTopics.Workspace.scope("WorkspaceMember.Delete") )
            {
                try
                {
                    lock(_memberLock)
                    {
                        TraceTopics.Workspace.status("Deleting member: {}", this.ToString());

                        if ( Category == FlowItemCategory.None || string.IsNullOrEmpty(Id) )
                        {
                            TraceTopics.Workspace.error("Category was none or Id was empty when attempting to delete.  Member={}", this.ToString());
                            return false;
                        }

                        var request = new DeleteFlowItemsRequest();
                        request.AddFlowItem(Category, Id, DeleteOperation.Delete);
                        DeleteFlowItemsResults results = _FlowCache.FlowCatalog.DeleteFlowItems(request);
                        DeleteOperationResult result = results.GetResultStatus(Id);
                        ConfigStatus status = result.Status;

                        // On success the member is forced to not checked out and deleted, whatever
                        // the returned item says.
                        if ( status == ConfigStatus.NoError )
                        {
                            // If the flow didn't come back marked as deleted, force it to that state.
                            SetHeadRevisionFlowItem(result.Item, null);
                            SetInternalCheckedOutState(false);
                            IsDeleted = true;

                            TraceTopics.Workspace.status("Successfully deleted flow.");
                            return true;
                        }
                        else if ( status == ConfigStatus.FlowItemAlreadyDeleted )
                        {
                            TraceTopics.Workspace.status("The flow has already been deleted, so I'm removing it from the workspace.");
                            // Return true since the flow is already deleted.
                            return true;
                        }
                        else
                        {
                            TraceTopics.Workspace.status("Error deleting flow, Status={}", status);
                            return false;
                        }
                    }
                }
                catch(Exception ex)
                {
                    TraceTopics.Workspace.exception(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks in this workspace member.
        /// </summary>
        /// <returns></returns>
        public bool CheckIn() 
        {
            using (TraceTopics.Workspace.scope("WorkspaceMember.CheckIn") )
            {
                try
                {
                    lock( _memberLock )
                    {
                        if ( this.RevisionedDesignableObject == null )
                        {
                            TraceTopics.Workspace.error("Error checking in flow because DesignableObject is null for flow: {}",
                                this.RevisionedDesignableObject != null ? this.RevisionedDesignableObject.ToString() : "<Unknown> DesignableObject is null!");
                            return false;
                        }

                        TraceTopics.Workspace.status("Checking in member: {}", this.ToString());

                        if ( IsCheckedOut == false)
                        {
                            TraceTopics.Workspace.error("Flow isn't checked out, so it can't be checked in.  Member={}", this.ToString());
                            return false;
                        }

                        // Saving first puts the current content on the server as the saved
                        // version, which is what the check-in then promotes.
                        if ( !Save() )
                        {
                            TraceTopics.Workspace.error("Unable to save the flow!");
                            return false;
                        }

                        IRevisionedDesignableObjectDefinition definition = this.RevisionedDesignableObject.Definition as IRevisionedDesignableObjectDefinition;

                        // Make sure they didn't send us a unrevisioned object.
                        if ( definition == null )
                        {
                            TraceTopics.Workspace.error(
                                "The designable object '{}' is not a revisioned object.  It cannot be saved.", this.RevisionedDesignableObject.ToString());
                            return false;
                        }

                        var request = new CheckInFlowItemsRequest();
                        request.AddFlowItem(definition.Category, RevisionedDesignableObject.Id, CheckInOperation.CheckIn);
                        CheckInFlowItemsResults results = _FlowCache.FlowCatalog.CheckInFlowItems(request);
                        CheckInOperationResult result = results.GetResultStatus(RevisionedDesignableObject.Id);
                        ConfigStatus status = result.Status;

                        if ( status == ConfigStatus.NoError )
                        {
                            // Save the flow locally.
                            SetHeadRevisionFlowItem(result.Item, null);

                            SetInternalCheckedOutState(false);

                            TraceTopics.Workspace.status("Successfully checked in flow.");
                            return true;
                        }
                        else
                        {
                            // When check-in fails, the member stays checked out so the user can
                            // keep editing and try again.
                            SetInternalCheckedOutState(true);

                            TraceTopics.Workspace.status("Error checking in flow, Status={}", status);
                            return false;
                        }

                    }
                }
                catch ( SerializationException ex )
                {
                    // Get a reference to the service.
                    IProcessAutomationService service = ServicesManager.Get<IProcessAutomationService>(true);
                    service.ShowMessage(null, PELMEDEX.ProcessAutomation.Workspace.Properties.Resources.Error_Serialization_Failed, MessageBoxButtons.OK,
                        MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                    TraceTopics.Workspace.exception(ex);
                    return false;
                }
                catch(Exception ex)
                { 
                    TraceTopics.Workspace.exception(ex); 
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks out this workspace member.
        /// </summary>
        /// <param name="breakLock">if set to <c>true</c> any existing lock will be broken, if possible.</param>
        /// <returns></returns>
        public bool CheckOut(bool breakLock) 
        {
            using ( TraceTopics.Workspace.scope("WorkspaceMember.CheckOut") )
            {
                try
                {
                    lock( _memberLock )
                    {
                        bool passed = false;

                        if ( HeadRevisionFlowItem == null )
                        {
                            TraceTopics.Workspace.error("Error checking out flow because HeadRevisionFlowItem is null for flow: {}", this.ToString());
                            return false;
                        }

                        TraceTopics.Workspace.status("Checking out member: {}", this.ToString());

                        // A member that is already checked out counts as a successful checkout
                        // without calling the server.
                        if ( IsCheckedOut == true)
                        {
                            TraceTopics.Workspace.warning("Flow is already checked out, why did the designer allow check out to be pressed?");
                            return true;
                        }

                        // If the member is marked as deleted, we first have to 
                        // attempt to undelete it before we can check it out.
                        if ( IsDeleted )
                        {
                            // If we are deleted, the head revision flow item is actually our head revision.
                            TraceTopics.Workspace.status("Flow is deleted, so before attempting a checkout I'm going to undelete it.");
                            if ( !UnDelete() )
                            {
                                TraceTopics.Workspace.error("Failed to undelete the flow, so I'm bailing the checkout operation.");
                                return false;
                            }
                        }

                        // If everything is okay checkout the flow.
                        string savedVersionAfterLock = string.Empty;

                        // See if we can lock the file.
                        var request = new LockFlowItemsRequest();
                        request.AddFlowItem(Category, Id, LockOperation.Lock);
                        LockFlowItemsResults results = _FlowCache.FlowCatalog.LockFlowItems(request);
                        LockOperationResult result = results.GetResultStatus(Id);
                        ConfigStatus status = result.Status;

                        // The lock held by another user is broken only when breakLock is set; then
                        // the same request is sent once more.
                        if ( status == ConfigStatus.FlowItemLockedByAnotherUser )
                        {
                            // If they didn't ask for a break lock, we don't care.
                            if ( breakLock )
                            {
                                // They have a lock on this flow so we have to break it to get our check out.
                                if ( ForceUnlock() )
                                {
                                    // Attempt another lock.
                                    results = _FlowCache.FlowCatalog.LockFlowItems(request);
                                    result = results.GetResultStatus(Id);
                                    status = result.Status;

                                    if ( status == ConfigStatus.NoError )
                                    {
                                        SetHeadRevisionFlowItem(result.Item, null);
                                        savedVersionAfterLock = result.SavedVersion;
                                        TraceTopics.Workspace.status("Successfully locked flow.");
                                        passed = true;
                                    }
                                    else
                                        TraceTopics.Workspace.error("Error locking flow, Status={}", status);
                                }
                                else
                                    TraceTopics.Workspace.error("Failed to forceably unlock the flow");
                            }
                            else
                                TraceTopics.Workspace.warning("Flow already locked, and CheckOut wasn't told to break the lock.");
                        }
                        else if ( status == ConfigStatus.NoSavedVersionToLock )
                        {
                            // We can't check this out because the version wasn't saved..
                            TraceTopics.Workspace.error("Got NoSavedVersionToLock but I wasn't able to save the current member.");
                        }
                        else if ( status != ConfigStatus.NoError )
                        {
                            TraceTopics.Workspace.error("Error locking flow, Status={}", status);
                        }
                        else
                        {
                            SetHeadRevisionFlowItem(result.Item, null);
                            savedVersionAfterLock = result.SavedVersion;
                            TraceTopics.Workspace.status("Successfully locked flow.");
                            passed = true;
                        }

                        if ( !passed )
                        {
                            TraceTopics.Workspace.status(
                                "Failed to gain lock, so I'm reverting the version back to it's original value.  Version={}", this.Version);
                         }
                        else
                        {
                            // If we got a blank version for an apparantly checked out and then checked out flow, it's a big error to vent that gets out
                            // and confuses the designer by breaking the otherwise "correct" version list.
                            if ( savedVersionAfterLock == string.Empty )
                            {
                                TraceTopics.Workspace.error("Locked a flow but the new saved version was blank for member: {}", this.ToString());
                                TraceTopics.Workspace.status("Attempting to force unlock since check out failed but the lock succeeded.");
                                this.ForceUnlock();
                                return false;
                            }

                            // We successfully checked the flow out, so take the saved version and turn it back into
                            // a non-saved version for our workspace.
                            string versionAfterLock = string.Format("{0:0}", double.Parse(savedVersionAfterLock, System.Globalization.NumberFormatInfo.InvariantInfo));
                            TraceTopics.Workspace.status("This will produce a new version, so update the version of our local flow.  New Version={}", versionAfterLock);

                            if ( !string.IsNullOrEmpty(Version) && 
                                double.Parse(Version, System.Globalization.NumberFormatInfo.InvariantInfo) + 1 == 
                                double.Parse(versionAfterLock, System.Globalization.NumberFormatInfo.InvariantInfo) )
                                Version = versionAfterLock;
                            else
                            {
                                Version = versionAfterLock;
                                RevisionedDesignableObject = null;
                            }
                            
                            SetInternalCheckedOutState(true);
                        }

                        return passed;
                    }
                }
                catch(Exception ex)
                {
                    TraceTopics.Workspace.exception(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Forceably break the lock on this workspace member, even if the owner is another user.
        /// This method throws a <see cref="System.Net.WebException"/>
        /// if the CM FieldHandler Service is unavailable.
        /// </summary>
        /// <returns></returns>
        public bool ForceUnlock()
        {
            using (TraceTopics.Workspace.scope("Workspace.ForceUnlock") )
            {
                try
                {
                    lock( _memberLock )
                    {
                        TraceTopics.Workspace.status("Forceably unlocking member: {}", this.ToString());

                        // Do a sanity check on our head flow item.
                        if ( HeadRevisionFlowItem == null )
                        {
                            TraceTopics.Workspace.error("HeadRevisionFlowItem was null!");
                            return false;
                        }

                        // This must be read before the break-lock call, because
                        // SetHeadRevisionFlowItem below replaces the item that SavedVersion reads.
                        var latestOrSavedMatch = IsSameVersion(this.Version, SavedVersion);

                        // If we are new, when we unlock we are killing the flow.
                        if ( IsNew )
                        {
                            TraceTopics.Workspace.status("Got force unlock on a flow without a published or checked in version.  Changing it into a delete");
                            return Delete();
                        }

                        // Call the catalog to force an unlock right now, without saving or anything else.
						var request = new LockFlowItemsRequest();
						request.AddFlowItem(Category, Id, LockOperation.BreakLock);
						LockFlowItemsResults results = _FlowCache.FlowCatalog.LockFlowItems(request);
						LockOperationResult result = results.GetResultStatus(Id);
						ConfigStatus status = result.Status;

                        if ( status == ConfigStatus.NoError )
                        {
                            // If we rolled back to the last saved version on this member, set us to the last
                            // latest version.
                            if ( latestOrSavedMatch  )
                            {
                                // If we are back to the original version, it isn't possible to return
                                // it to the server, so we just need to update and hope the designer will
                                // refresh itself and remove the member.
                                if ( LatestVersion == string.Empty )
                                    return Delete();
                                else
                                {
                                    Version = LatestVersion;
                                    RevisionedDesignableObject = null;
                                }
                            }

                            SetHeadRevisionFlowItem(result.Item, null);
                            SetInternalCheckedOutState(false);

                            TraceTopics.Workspace.status("Successfully force unlocked flow.");
                            return true;
                        }
                        else if ( status != ConfigStatus.NoItemMatchesVersionKeys )			// If we don't have a version, it means the flow is a delete, which is okay.
                        {
                            TraceTopics.Workspace.error("Error breaking flow lock, Status={}", status);
                        }
                    }

                    return false;
                }
                catch(Exception ex)
                {
                    TraceTopics.Workspace.exception(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the latest version of this member.  This call is ignored
        /// if the member is checked out and loaded.
        /// </summary>
        /// <returns></returns>
        public bool GetLatestVersion()
        {
            using (TraceTopics.Workspace.scope("WorkspaceMember.GetLatestVersion") )
            {
                try
                {
                    lock( _memberLock )
                    {
                        TraceTopics.Workspace.status("Getting the latest version of member: {}", ToString());
                            
                        // If this isn't the latest version, set it to it.
                        // If someone did a latest version call on a checked out member, it's
                        // best just to ignore the request since it's what the person wants anyway.
                        if ( !IsLatestVersion )
                        {
                            if ( HeadRevisionFlowItem != null )
                            {
                                TraceTopics.Workspace.status("Lastest version is {}", LatestVersion);
                                this.Version = LatestVersion;
                                RevisionedDesignableObject = null;
                                TraceTopics.Workspace.status("Successfully switched this member to the latest version");
                                return true;
                            }
                            else
                            {
                                TraceTopics.Workspace.error("WorkspaceMember.GetLatestVersion couldn't fetch the lastest version because HeadRevisionFlowItem was null!");
                                return false;
                            }
                        }
                        
                        TraceTopics.Workspace.status("We already had the latest version");
                    }
                }
                catch(Exception ex)
                {
                    TraceTopics.Workspace.exception(ex);
                    throw;
                }
            }

            return true;
        }

        /// <summary>
        /// Publish this member's version.
        /// </summary>
        /// <returns></returns>
        public bool Publish()
        {
            using (TraceTopics.Workspace.scope("WorkspaceMember.Publish") )
            {
                try
                {
                    lock( _memberLock )
                    {
                        if ( Category == FlowItemCategory.None || string.IsNullOrEmpty(Id) )
                        {
                            TraceTopics.Workspace.error("Category was none or Id was empty when attempting to publish.  Member={}", this.ToString());
                            return false;
                        }

                        if ( RevisionedDesignableObject == null )
                        {
                            TraceTopics.Workspace.error("No revisioned designable object exists, so I can't publish. Member={}", this.ToString());
                            return false;
                        }

                        if ( !RevisionedDesignableObject.IsValid )
                        {
                            TraceTopics.Workspace.error("The member contains errors, IsValid is false, so I can't publish.  Member={}", this.ToString());
                            return false;
                        }

                        // Check in the member, since you can't publish a member that isn't checked in.  It's the easiest way to fix
                        // up the published version to the checked in
                        if ( IsCheckedOut )
                        {
                            if ( !CheckIn() )
                            {
                                TraceTopics.Workspace.error("Failed to check in, so I can't publish.  Member={}", this.ToString());
                                return false;
                            }
                        }

                        var request = new PublishFlowItemsRequest();
                        request.AddFlowItem(Category, Id, PublishOperation.Publish);
                        PublishFlowItemsResults results = _FlowCache.FlowCatalog.PublishFlowItems(request);
                        PublishOperationResult result = results.GetResultStatus(Id);
                        ConfigStatus status = result.Status;

                        // If we are off, return fail.
                        if ( status != ConfigStatus.NoError )
                        {
                            TraceTopics.Workspace.status("Error publishing flow, Status={}", status);
                            return false;
                        }

                        // Save the new head revision member information.
                        SetHeadRevisionFlowItem(result.Item, null);
                        TraceTopics.Workspace.status("Successfully published flow.");
                        return true;
                    }
                }
                catch(Exception ex)
                {
                    TraceTopics.Workspace.exception(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Every change except Icon and Tooltip also raises Icon and Tooltip, because both are
        /// derived from the other state. The recursion stops there because those two do not
        /// cascade. Nothing is raised when there are no listeners.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            // Fire our event.
            if ( PropertyChanged != null )
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                
                // For everything except the icon or tooltip, change the icon while we are at it as well.
                if ( propertyName != PROPERTY_ICON && propertyName != PROPERTY_TOOLTIP )
                {
                    // Notify them of an icon change as well.
                    OnPropertyChanged(WorkspaceMember.PROPERTY_ICON);
                    OnPropertyChanged(WorkspaceMember.PROPERTY_TOOLTIP);
                }
            }
        }

        #endregion

        #region Helpers
        /// <summary>
        /// Performs an implicit conversion from <see cref="PELMEDEX.ProcessAutomation.ConfigLayer.VersionKey"/> to <see cref="PELMEDEX.ProcessAutomation.Workspace.WorkspaceMember"/>.
        /// </summary>
        /// <param name="versionKey">The version key.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator WorkspaceMember (VersionKey versionKey)
        {
            // Each conversion builds a new member, which subscribes to the shared cache and may
            // query the catalog. The caller must dispose it.
            return new WorkspaceMember(versionKey);
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="PELMEDEX.ProcessAutomation.Workspace.WorkspaceMember"/> to <see cref="PELMEDEX.ProcessAutomation.ConfigLayer.VersionKey"/>.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator VersionKey(WorkspaceMember member)
        {
            return new VersionKey(member.Category, member.Id, member.Version);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                "WorkspaceMember Name={0}, Version={1}, Category={2}, Id={3}, HeadRevisionFlowItem={4}, DesignableObject={5}",
                Name != null ? Name : "null",
                Version,
                Category,
                Id,
                HeadRevisionFlowItem != null ? HeadRevisionFlowItem.ToString() : "null",
                RevisionedDesignableObject != null ? RevisionedDesignableObject.ToString() : "null"
                );
        }

        /// <summary>
        /// Gets the raw Xml for this member.  This is used to store the xml in the
        /// metadata, so that a session load can offer undo info.
        /// </summary>
        /// <param name="memberXml">The member XML.</param>
        /// <returns></returns>
        internal ConfigStatus GetRawMemberXml(out byte[] memberXml)
        {
            memberXml = null;

            // Get the XML for the member.
			var getRequest = new GetVersionedFlowItemsRequest();
			getRequest.Add((VersionKey)this);
			GetVersionedFlowItemsResults getResults = _FlowCache.FlowCatalog.GetVersionedFlowItems(getRequest);
			VersionedFlowItemResult result = getResults.GetResult(this);

            // Create our status.
            ConfigStatus status = ConfigStatus.NoItemMatchesVersionKeys;

            // Only take the server's status if an item came back.
            if ( result.Item != null )
            {
                status = result.Status; 
                memberXml = result.Item.XmlBlob;
            }

            return status;
        }
	#endregion

        #region IInitializable Members
        bool _initialized = false;
		public void Initialize()
		{
			// Initialization counts as done only once a catalog item is found. It can be called
			// again to retry.
			_initialized = FetchFlowItemForMember();
		}
        public bool IsInitialized
        {
            get { return _initialized; }
        }
        #endregion IInitializable Members

        #region IDisposable Members

        public void Dispose()
        {
            // The flag is set in finally, so a failed dispose is not retried and later calls do
            // nothing.
            if ( !_isDisposed )
            {
                try
                {
                    if ( _FlowCache != null )
                        _FlowCache.FlowItemChanged -= FlowCacheFlowItemChanged;

                    // Dispose the versioned object if we have one.
                    if ( this.RevisionedDesignableObject != null )
                    {
                        RevisionedDesignableObject.Dispose();
                        RevisionedDesignableObject = null;
                    }

                    if ( HeadRevisionFlowItem != null )
                        _Item = null;
                }
                catch ( Exception ex )
                {
                    TraceTopics.Workspace.exception(ex);
                }
                finally
                {
                    _isDisposed = true;
                }
            }
        }

        #endregion
    }
}
