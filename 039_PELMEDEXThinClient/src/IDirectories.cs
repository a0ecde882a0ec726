namespace PELMEDEX.ThinClient {
  
  using System;
  using System.Collections.Generic;
    
    /// <summary>
    /// Interface defining an object that can be queried categorized directories.
    /// </summary>
    public interface IDirectories
    {
    
        /// <summary>
        /// Get the available directories for the current connection.
        /// </summary>
        /// <param name="p_DirectoryInfos">An array of DirectoryInfo objects.
        /// If the call fails, then null will be returned.
        /// </param>
        /// <returns>True if successful, else false</returns>
        bool GetAvailableDirectories(out DirectoryInfo[] p_DirectoryInfos);

        /// <summary>
        /// Begins watching for changes in the list of available directories.
        /// </summary>
        /// <param name="p_Callback">The callback object to notify.</param>
        /// <param name="p_On">
        /// True to start watching for available directory changes,
        /// false to stop watching for changes.
        /// </param>
        /// <returns>True if successful, else false.</returns>
        bool WatchAvailableDirectoriesChanges(IDirectoriesCallback p_Callback, bool p_On);

        /// <summary>
        /// Get the directory contacts rows.  Can return either the specified number of requested
        /// contact rows with the DirectoryResult type of eDirectoryResultData or the DirectoryResult
        /// type eDirectoryResultHashData.  Note that GetContactsHash is only meant to be used when the DirectoryResult type
        /// is eDirectoryResultFailure.
        /// </summary>
        /// <param name="p_Params">Parameters containing information used for the query.</param>
        /// <param name="p_DirectoryResult">Enums for different scenarios of error or success for getting directory contacts.  See PELMEDEX.IceLib.ClientInterface.Directory.DirectoryResult for more details.</param>
        /// <param name="p_Contacts">
        /// Array of directory contacts or null if query failed.
        /// </param>
        /// <param name="p_MoreRows">True if there are more rows available, false if this is the end of enumeration.</param>
        /// <returns>True if successful, else false.</returns>
        bool GetDirectoryRows(GetRowsParameters p_Params, out DirectoryResult p_DirectoryResult, out DirectoryContact[] p_Contacts, out bool p_MoreRows);

        /// <summary>
        /// Start an asynchronous operation to get the directory contacts rows.
        /// </summary>
        /// <param name="p_Params">DirectoryGetRowsParameters containing information used for the query.</param>
        /// <param name="p_Callback">Callback to be invoked when the query is completed.</param>
        /// <param name="p_State">State object that will be accessible in the async result.  Pass null
        /// if you don't need access to it in your callback.</param>
        /// <returns>An IAsyncResult object.</returns>
        System.IAsyncResult BeginGetDirectoryRows(GetRowsParameters p_Params, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous GetContacts operation.
        /// </summary>
        /// <param name="p_DirectoryResult">Enums for different scenarios of error or success for getting directory contacts.  See PELMEDEX.IceLib.ClientInterface.Directory.DirectoryResult for more details.</param>
        /// <param name="p_Contacts">Contacts that are queried.</param>
        /// <param name="p_MoreRows">True if there are more contacts to be queried.</param>
        /// <param name="p_Result">An IAsyncResult object.</param>
        /// <returns>True if successful, else false.</returns>
        bool EndGetDirectoryRows(out DirectoryResult p_DirectoryResult, out DirectoryContact[] p_Contacts, out bool p_MoreRows, IAsyncResult p_Result);

        /// <summary>
        /// Watch for changes in a directory contents.  Calls IDirectoryCallback.GetContacts to pull the 
        /// contact rows if needed.
        /// </summary>
        /// <param name="p_DirectoryNames">Directories to watch.</param>
        /// <param name="p_Callback">Callback to notify if the contacts change.</param>
        /// <param name="p_On">True to start watching for changes, else false to stop watching.</param>
        /// <returns>True if the request was successfully queued, else an exception is thrown.</returns>
        bool WatchDirectoryChanges(string[] p_DirectoryNames, IDirectoryCallback p_Callback, bool p_On);

        #region Keys

        /// <summary>
        /// Compares the client's list of directory keys to the server's list.  The client sends a list of keys (typically in alphabetical order).
        /// The server will return an array of contacts that need to be added,
        /// an array of keys that have been removed or null if there are none,
        /// and an integer offset that indicates until which key list comparison the client 
        /// and server should be in sync.  This method will
        /// allow clients to display directories alphabetically at the beginning of keys and also ending of keys 
        /// (in the case of name directories where entries may be in the form of last, first).
        /// </summary>
        /// <param name="p_DirectoryName">Directory to pull keys from the server.</param>
        /// <param name="p_Start">The begin index.</param>
        /// <param name="p_Keys">Client's list of directory keys.</param>
        /// <param name="p_KeysRemoved">Array of keys that have been removed on the server.</param>
        /// <param name="p_ContactsAdded">Array of contacts that should be added on the client.</param>
        /// <param name="p_Matches">The integer offset of where the client and server keys are in sync.  If the client and server keys
        /// have two matches at the beginning and at the end of the enumeration, then the smaller offset it parsed first.
        /// </param>
        /// <returns>True if successful, else false.</returns>
        bool DirectoryCompareKeys(string p_DirectoryName, int p_Start, string[] p_Keys, out string[] p_KeysRemoved, out DirectoryContact[] p_ContactsAdded, out int p_Matches);
        
        /// <summary>
        /// Start an asynchronous operation to compare directory keys.
        /// </summary>
        /// <param name="p_DirectoryName">Directory name to pull keys from.</param>
        /// <param name="p_Start">The begin index.</param>
        /// <param name="p_Keys">Client's directory key list.</param>
        /// <param name="p_Callback">Callback to be invoked when the query is completed.</param>
        /// <param name="p_State">State object that will be accessible in the async result.  Pass null
        /// if you don't need access to it in your callback.</param>
        /// <returns>An IAsyncResult object</returns>
        System.IAsyncResult BeginDirectoryCompareKeys(string p_DirectoryName, int p_Start, string[] p_Keys, AsyncCallback p_Callback, object p_State);
        
        /// <summary>
        /// Completes an asynchronous DirectoryCompareKeys operation.
        /// </summary>
        /// <param name="p_KeysRemoved">Array of keys that have been removed on the server.</param>
        /// <param name="p_ContactsAdded">Array of contacts that should be added on the client.</param>
        /// <param name="p_Matches">The integer offset of where the client and server keys are in sync.  If the client and server keys
        /// have two matches at the beginning and at the end of the enumeration, then the smaller offset it parsed first.
        /// </param>
        /// <param name="p_Result">An IAsyncResult object</param>
        /// <returns>True if successful, else false.</returns>
        bool EndDirectoryCompareKeys(out string[] p_KeysRemoved, out DirectoryContact[] p_ContactsAdded, out int p_Matches, IAsyncResult p_Result);

        #endregion

        #region Contact Datafns

        /// <summary>
        /// Refreshes the contacts on the specified directory if the client is
        /// in a persistent server session.
        /// </summary>
        /// <param name="p_DirectoryName">The directory name to refresh the contacts from.</param>
        /// <returns>True if successful, else false.</returns>
        bool DirectoryRefreshContacts(string p_DirectoryName);

        /// <summary>
        /// Update the specified contact information on an editable directory.
        /// </summary>
        /// <param name="p_DirectoryName">Directory to update the contacts in.</param>
        /// <param name="p_Contacts">
        /// Array of directory contacts to modify.  All contacts should already exist.
        /// </param>
        /// <returns>True if successful, else false.</returns>
        bool DirectoryUpdateContacts(string p_DirectoryName, DirectoryContact[] p_Contacts);

        /// <summary>
        /// Start an asynchronous operation to update contact information.
        /// </summary>
        /// <param name="p_DirectoryName">Directory name to update contacts from.</param>
        /// <param name="p_Contacts">
        /// Array of directory contacts to update.  All contacts should already exist.
        /// </param>
        /// <param name="p_Callback">
        /// Callback to be invoked when the query is completed.
        /// </param>
        /// <param name="p_State">
        /// State object that will be accessible in the async result. Pass null
        /// if you don't need access to it in your callback.
        /// </param>
        /// <returns>An IAsyncResult object.</returns>
        System.IAsyncResult BeginDirectoryUpdateContacts(string p_DirectoryName, DirectoryContact[] p_Contacts, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous DirectoryUpdateContacts operation.
        /// </summary>
        /// <param name="p_Result">An IAsyncResult object</param>
        /// <returns>True if successful, else false.</returns>
        bool EndDirectoryUpdateContacts(IAsyncResult p_Result);

        /// <summary>
        /// Deletes contacts on a editable directory.
        /// </summary>
        /// <param name="p_DirectoryName">Directory to delete contacts from.</param>
        /// <param name="p_Keys">List of the keys to be deleted from the directory</param>
        /// <returns>True if successful, else false.</returns>
        bool DirectoryDeleteContacts(string p_DirectoryName, string[] p_Keys);

        /// <summary>
        /// Start an asynchronous operation to delete contacts.
        /// </summary>
        /// <param name="p_DirectoryName">Directory to delete contacts from.</param>
        /// <param name="p_Keys">List of the keys to be deleted from the directory</param>
        /// <param name="p_Callback">Callback to be invoked when the query is completed.</param>
        /// <param name="p_State">State object that will be accessible in the async result.  Pass null
        /// if you don't need access to it in your callback.</param>
        /// <returns>An IAsyncResult object</returns>
        System.IAsyncResult BeginDirectoryDeleteContacts(string p_DirectoryName, string[] p_Keys, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous DirectoryDeleteContacts operation.
        /// </summary>
        /// <param name="p_Result">An IAsyncResult object</param>
        /// <returns>True if successful, else false.</returns>
        bool EndDirectoryDeleteContacts(IAsyncResult p_Result);

        #endregion

        #region Speeds
        /// <summary>
        /// Create a new speedial directory.  If a speedial directory exists with the same name,
        /// a SpeedDialDirectoryAlreadyExistsException will be thrown.
        /// </summary>
        /// <param name="p_SpeedDialName">The new speed dial name.</param>
        /// <param name="p_AccessMask">An AccessMask on default CAA rights being given to the speedial directory.</param>
        /// <param name="p_NewSpeedDialIdentity">The new speed dial identity.</param>
        /// <returns>True if successful, else an exception will be thrown.</returns>
        bool DirectoryCreateSpeedDial(string p_SpeedDialName, int p_AccessMask, out string p_NewSpeedDialIdentity);

        /// <summary>
        /// Start an asynchronous operation to create a speedial directory.
        /// </summary>
        /// <param name="p_SpeedDialName">The new speed dial name.</param>
        /// <param name="p_AccessMask">Access mask to be used for assigning default CAA rights to the speedial.</param>
        /// <param name="p_Callback">Callback to be invoked when the query is completed.</param>
        /// <param name="p_State">State object that will be accessible in the async result.  Pass null
        /// if you don't need access to it in your callback.</param>
        /// <returns>An IAsyncResult object</returns>
        System.IAsyncResult BeginDirectoryCreateSpeedDial(string p_SpeedDialName, int p_AccessMask, AsyncCallback p_Callback, object p_State);
        
        /// <summary>
        /// Completes an asynchronous DirectoryCreateSpeedDial operation.
        /// </summary>
        /// <param name="p_NewSpeedDialIdentity">The new speed dial identity.</param>
        /// <param name="p_Result">An IAsyncResult object</param>
        /// <returns>True if successful, else false.</returns>
        bool EndDirectoryCreateSpeedDial(out string p_NewSpeedDialIdentity, IAsyncResult p_Result);
        
        /// <summary>
        /// Renames a speed dial.
        /// </summary>
        /// <param name="p_DirectoryName">The Speed Dial to rename.</param>
        /// <param name="p_NewName">The new name.</param>
        /// <returns>True if successful, else false.</returns>
        bool DirectoryRenameSpeedDial(string p_DirectoryName, string p_NewName);

        /// <summary>
        /// Start an asynchronous opration to rename a speed dial.
        /// </summary>
        /// <param name="p_DirectoryName">The Speed Dial to rename.</param>
        /// <param name="p_NewName">The new name.</param>
        /// <param name="p_Callback">Callback to be invoked when the query is completed.</param>
        /// <param name="p_State">State object that will be accessible in the async result.  Pass null
        /// if you don't need access to it in your callback.</param>
        /// <returns>An IAsyncResult object</returns>
        System.IAsyncResult BeginDirectoryRenameSpeedDial(string p_DirectoryName, string p_NewName, AsyncCallback p_Callback, object p_State);
        
        /// <summary>
        /// Completes an asynchronous DirectoryRenameSpeedDial operation.
        /// </summary>
        /// <param name="p_Result">An IAsyncResult object</param>
        /// <returns>True if successful, else false.</returns>
        bool EndDirectoryRenameSpeedDial(IAsyncResult p_Result);

        /// <summary>
        /// Deletes a speed dial.
        /// </summary>
        /// <param name="p_SpeedDialName">The Speed Dial to delete.</param>
        /// <returns>True if successful, else false.</returns>
        bool DirectoryDeleteSpeedDial(string p_SpeedDialName);

        /// <summary>
        /// Start an asynchronous operation to delete speedial
        /// </summary>
        /// <param name="p_SpeedDialName">The speed dial to delete.</param>
        /// <param name="p_Callback">Callback to be invoked when the query is completed.</param>
        /// <param name="p_State">State object that will be accessible in the async result.  Pass null
        /// if you don't need access to it in your callback.</param>
        /// <returns>An IAsyncResult object</returns>
        System.IAsyncResult BeginDirectoryDeleteSpeedDial(string p_SpeedDialName, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous DirectoryDeleteSpeedDial operation.
        /// </summary>
        /// <param name="p_Result">An IAsyncResult object</param>
        /// <returns>True if successful, else false.</returns>
        bool EndDirectoryDeleteSpeedDial(IAsyncResult p_Result);

        /// <summary>
        /// Links profile and group contacts to speeddials.  
        /// </summary>
        /// <param name="p_DirectoryName">Speed dial directory name to link with contacts.</param>
        /// <param name="p_Links">Array of links creating a relationship from contacts to speeddials.</param>
        /// <returns>True if successful, else false.</returns>
        bool DirectoryUpdateLinkedContacts(string p_DirectoryName, DirectoryContactLink[] p_Links);

        /// <summary>
        /// Start an asynchronous operation to update the links of profile and group contacts to speeddials.
        /// </summary>
        /// <param name="p_DirectoryName">Speed dial directory name to link with contacts.</param>
        /// <param name="p_Links">Array of links creating a relationship from contacts to speeddials.</param>
        /// <param name="p_Callback">Callback to be invoked when the query is completed.</param>
        /// <param name="p_State">State object that will be accessible in the async result.  Pass null
        /// if you don't need access to it in your callback.</param>
        /// <returns>An IAsyncResult object</returns>
        System.IAsyncResult BeginDirectoryUpdateLinkedContacts(string p_DirectoryName, DirectoryContactLink[] p_Links, AsyncCallback p_Callback, object p_State);

        /// <summary>
        /// Completes an asynchronous DirectoryUpdateLinkedContacts operation.
        /// </summary>
        /// <param name="p_Result">An IAsyncResult object</param>
        /// <returns>True if successful, else false.</returns>
        bool EndDirectoryUpdateLinkedContacts(IAsyncResult p_Result);
        #endregion

        #region Tracker support

        /// <summary>
        /// Create a tracker filtered directory.
        /// </summary>
        /// <param name="trackerDirectoryName">Name of the tracker directory.</param>
        /// <param name="settings">Settings for the tracker directory.</param>
        /// <param name="attributes">Attributes for the tracker directory.</param>
        /// <param name="newTrackerDirectoryId">The directory ID returned for the created tracker directory.</param>
        /// <returns>True if successful, else false.</returns>
        bool CreateTrackerFilteredDirectory(string trackerDirectoryName, Dictionary<string, string> settings, Dictionary<string, string> attributes, out string newTrackerDirectoryId);

        /// <summary>
        /// Delete a tracker filtered directory.
        /// </summary>
        /// <param name="trackerDirectoryId">ID of the tracker filtered directory to delete.</param>
        /// <returns>True if successful, else false.</returns>
        bool DeleteTrackerFilteredDirectory(string trackerDirectoryId);

        #endregion
    }
}
