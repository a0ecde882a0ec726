using System;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// Raises the event that occurs when a user clicks on one of our
	/// tracker menu items.
	/// </summary>
	public static class TrackerMenuItemActionManager
	{
		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether the user has the Interaction Tracker license.
		/// </summary>
		public static bool HasTrackerLicense;

		#endregion Properties

		#region Events

		/// <summary>
		/// Occurs when one of our menu items on the Interaction Client is clicked.
		/// </summary>
		public static event EventHandler<TrackerMenuItemClickEventArgs> TrackerMenuItemClicked;

		#endregion Events

		#region Event raising methods

		/// <summary>
		/// Raises the <see cref="TrackerMenuItemClicked"/> event.
		/// </summary>
		/// <param name="sender">The object that is causing the event to be raised.</param>
		/// <param name="e">The event arguments containing the data that should be passed to subscribing methods.</param>
		public static void OnTrackerMenuItemClicked(object sender, TrackerMenuItemClickEventArgs e)
		{
			using( TraceTopics.Interactions.scope() )
			{
				// Passes the event on through EventsHelper to whoever subscribed to
				// TrackerMenuItemClicked.
				PELMEDEX.EventsHelper.Raise<TrackerMenuItemClickEventArgs>
					( TrackerMenuItemClicked, sender, e);
			}
		}

		#endregion Event raising methods
	}

	/// <summary>
	/// Event arguments for the event that is raised when a user clicks on one of our
	/// tracker menu items.
	/// </summary>
	public class TrackerMenuItemClickEventArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// Remote address, ID and name are empty strings, not null, when the interaction-ID-only
		/// constructor is used.
		/// </summary>
		private string _RemoteAddress;
		private string _RemoteId;
		private string _RemoteName;
		private long _InteractionId;
		private TrackerMenuItemActionType _ActionType;
		/// <summary>
		/// Keeps its first value, ApplicationId, unless the constructor that takes resolve criteria
		/// is used.
		/// </summary>
		private TrackerResolveByCriteria _ResolveByCriteria;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TrackerMenuItemClickEventArgs"/> class.
		/// </summary>
		/// <param name="remoteAddress">The remote address of the associated interaction.</param>
		/// <param name="remoteId">The remote ID of the associated interaction.</param>
		/// <param name="remoteName">The remote name of the associated interaction.</param>
		/// <param name="interactionId">The interaction ID of the associated interaction.</param>
		/// <param name="actionType">Whether the user wants to create a new contact or resolve the contact.</param>
		public TrackerMenuItemClickEventArgs(
			string remoteAddress,
			string remoteId,
			string remoteName,
			long interactionId,
			TrackerMenuItemActionType actionType)
		{
			_RemoteAddress = remoteAddress;
			_RemoteId = remoteId;
			_RemoteName = remoteName;
			_InteractionId = interactionId;
			_ActionType = actionType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrackerMenuItemClickEventArgs"/> class.
		/// </summary>
		/// <param name="remoteAddress">The remote address of the associated interaction.</param>
		/// <param name="remoteId">The remote ID of the associated interaction.</param>
		/// <param name="remoteName">The remote name of the associated interaction.</param>
		/// <param name="interactionId">The interaction ID of the associated interaction.</param>
		/// <param name="actionType">Whether the user wants to create a new contact or resolve the contact.</param>
		/// <param name="resolveByCriteria">The criteria used to resolve the interaction to a contact</param>
		public TrackerMenuItemClickEventArgs(
			string remoteAddress,
			string remoteId,
			string remoteName,
			long interactionId,
			TrackerMenuItemActionType actionType,
			TrackerResolveByCriteria resolveByCriteria)
			: this( remoteAddress, remoteId, remoteName, interactionId, actionType )
		{
			_ResolveByCriteria = resolveByCriteria;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrackerMenuItemClickEventArgs"/> class.
		/// </summary>
		/// <param name="interactionId">The interaction ID of the associated interaction.</param>
		/// <param name="actionType">Whether the user wants to create a new contact or resolve the contact.</param>
		public TrackerMenuItemClickEventArgs(
			long interactionId,
			TrackerMenuItemActionType actionType)
			: this(
				string.Empty,
				string.Empty,
				string.Empty,
				interactionId,
				actionType)
		{}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the remote address of the interaction associated with the menu click.
		/// </summary>
		public string RemoteAddress
		{
			get
			{
				return this._RemoteAddress;
			}
		}

		/// <summary>
		/// Gets the remote ID of the interaction associated with the menu click.
		/// </summary>
		public string RemoteId
		{
			get
			{
				return this._RemoteId;
			}
		}

		/// <summary>
		/// Gets the remote name of the interaction associated with the menu click.
		/// </summary>
		public string RemoteName
		{
			get
			{
				return this._RemoteName;
			}
		}

		/// <summary>
		/// Gets the interaction ID of the interaction associated with the menu click.
		/// </summary>
		public long InteractionId
		{
			get
			{
				return _InteractionId;
			}
		}

		/// <summary>
		/// Gets the type of the action.
		/// </summary>
		/// <remarks>Indicates whether the user wants to create a new contact or
		/// resolve the contact.</remarks>
		public TrackerMenuItemActionType ActionType
		{
			get
			{
				return this._ActionType;
			}
		}

		/// <summary>
		/// Gets the criteria to use when resolving the interaction, if the action is for resolving an interaction.
		/// </summary>
		public TrackerResolveByCriteria ResolveByCriteria
		{
			get
			{
				return this._ResolveByCriteria;
			}
		}

		#endregion Properties
	}

	/// <summary>
	/// Contact, organization and location quick-adds, resolving the interaction, or showing its
	/// properties.
	/// </summary>
	public enum TrackerMenuItemActionType
	{
		QuickAddContact,
		QuickAddOrganization,
		QuickAddLocation,
		ResolveInteraction,
		ShowInteractionProperties
	}

	/// <summary>
	/// ResolveByCriteria has meaning only for the ResolveInteraction action.
	/// </summary>
	public enum TrackerResolveByCriteria
	{
		ApplicationId,
		ExternalId,
		TrackerAttribute,
		AdvancedFind
	}
	
	/// <summary>
	/// Common interface for objects that provide tracker menu content.
	/// </summary>
	public interface IContactResolutionToolStripMenuContent
	{
		/// <summary>
		/// Adds its items through the menu manager; needSeparator says whether a separator has to
		/// go before them. Returns an int count.
		/// </summary>
		int LoadMenuItems(IContactResolutionToolStripMenuManager menuManager, bool needSeparator);
	}

	/// <summary>
	/// Common interface for objects that provide menu services to the tracker menu content objects.
	/// </summary>
	public interface IContactResolutionToolStripMenuManager
	{
		/// <summary>
		/// Address of the interaction the menu is shown for.
		/// </summary>
		string CurrentInteractionAddress { get; }

		void AddMenuItem(ToolStripMenuItem item);
		void AddSeparator(ToolStripSeparator separator);
		/// <summary>
		/// Resolves the current interaction to the given tracker individual.
		/// </summary>
		void Resolve(PELMEDEX.IceLib.Tracker.Individual individual);
	}
}
