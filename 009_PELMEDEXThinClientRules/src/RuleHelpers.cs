using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel.Design;
using System.Resources;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Rules.UI;
using PELMEDEX.ThinClient.ClientLib;

namespace PELMEDEX.ThinClient.Rules
{
	/// <summary>
	/// Miscellaneous utilities
	/// </summary>
	internal class RuleHelpers
	{
        /// <summary>
        /// Use this enumeration for when you are checking to see if a rule is valid.  
        /// The CheckAll states that you are wanting to check the rule integrety
        /// but that for each component that you want to check you are OR-ing the
        /// bit-mask with the correct flag to work properly.
        /// </summary>
        public enum RuleCheck
        {
            /// <summary>
            /// Each value is a separate bit, so callers can OR any mix of them together;
            /// IsRuleValid tests every flag on its own.
            /// </summary>
            CheckRuleItself = 1,
            CheckEvent = 2,
            CheckConditions = 4,
            CheckActions = 8,
            CheckExceptions = 16,
            /// <summary>
            /// This is 1|2|4|8|16, every check at once. A new check flag must also be added here or
            /// CheckAll will skip it.
            /// </summary>
            CheckAll = 31,
        }

        /// <summary>
        /// Wrapper around the WinApi PlaySound function.
        /// </summary>
        /// <param name="strSound">Sound to play</param>
        /// <param name="hMod">Module instance handle (0 for windows)</param>
        /// <param name="sf">Flags</param>
        /// <returns></returns>
        [DllImport("winmm.dll", SetLastError = true)]
        public static extern bool PlaySound(string strSound, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// PlaySound flags
        /// </summary>
        [FlagsAttribute]
        public enum SoundFlags:int
        {
            SND_SYNC = 0x00000000, // play synchronously (default)
            SND_ASYNC = 0x00000001, // play asynchronously
            SND_NODEFAULT = 0x00000002, // silence (!default) if sound not found
            SND_MEMORY = 0x00000004, // pszSound points to a memory file
            SND_LOOP = 0x00000008, // loop the sound until next sndPlaySound
            SND_NOSTOP = 0x00000010, // don't stop any currently playing sound
            SND_NOWAIT = 0x00002000, // don't wait if the driver is busy
            SND_ALIAS = 0x00010000, // name is a registry alias
            /// <summary>
            /// This value includes the SND_ALIAS bit (0x00010000) plus one more bit, so testing for
            /// SND_ALIAS with &amp; also matches SND_ALIAS_ID.
            /// </summary>
            SND_ALIAS_ID = 0x00110000, // alias is a predefined ID
            SND_FILENAME = 0x00020000, // name is file name
            /// <summary>
            /// This value includes the SND_MEMORY bit (0x4), so a test for SND_MEMORY also matches
            /// SND_RESOURCE.
            /// </summary>
            SND_RESOURCE = 0x00040004  // name is resource name or atom
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public RuleHelpers()
		{
		}

        /// <summary>
        /// Checks to see if a rule, or parts of a rule are valid
        /// </summary>
        /// <param name="RuleToCheck">The rule to check for validity</param>
        /// <param name="RulePartToCheck">Which part of the rule to check</param>
        /// <param name="ErrorString">If the rule isn't valid, then this holds the reason why</param>
        /// <returns></returns>
        internal static bool IsRuleValid( Rule RuleToCheck, RuleCheck RulePartToCheck, ref string ErrorString )
        {
            // A null rule means nothing was chosen yet, so the message asks the user to pick an
            // event or template instead of naming a missing part.
            if( RuleToCheck == null )
            {
                ErrorString = Localization.LoadString( "RULE_ERROR_PICK_EVENT_OR_TEMPLATE" );
                return false;
            }

            // first see if the rule was valid
            if( ( RulePartToCheck & RuleCheck.CheckRuleItself ) != 0 )
            {
                // The checks run in a fixed order: label, event, conditions and exceptions, then
                // actions. Only the first problem found is reported.
                if( RuleToCheck.Label == null || RuleToCheck.Label.Length == 0 )
                {
                    ErrorString = Localization.LoadString( "RULE_ERROR_NO_RULE_LABEL" );
                    return false;
                }
            }

            // then see if the event is valid.
            if ((RulePartToCheck & RuleCheck.CheckEvent) != 0)
            {
                if (RuleToCheck.Event == null)
                {
                    ErrorString = Localization.LoadString("RULE_ERROR_NO_EVENT");
                    return false;
                }
            }

            // then see if the conditions list is good.
            if( ( RulePartToCheck & RuleCheck.CheckConditions ) != 0 || ( RulePartToCheck & RuleCheck.CheckExceptions ) != 0 )
            {
                // Conditions and exceptions live in the same ConditionList and differ only by
                // Negative. One loop serves both flags, and each entry is tested only against the
                // flag that matches its kind.
                foreach( Condition CheckCondition in RuleToCheck.ConditionList )
                {
                    // if checking exceptions, then just check that the exceptions are okay.  If checking conditions,
                    // just check the conditions are okay.
                    if( ( ( CheckCondition.Negative ) && ( ( RulePartToCheck & RuleCheck.CheckExceptions ) != 0 ) ) ||
                        ( ( !CheckCondition.Negative ) && ( ( RulePartToCheck & RuleCheck.CheckConditions ) != 0 ) ) )
                    {
                        foreach( Parameter CheckParameter in CheckCondition.ParameterList )
                        {
                            // see if the parameter has at least 1 parameter value
                            if( CheckParameter.ParameterValueList.Count < 1 )
                            {
                                // form the condition name with parm labels and all
                                string ConditionName = ( CheckCondition.Def.ParameterDefs != null ) ?
                                    String.Format( CheckCondition.Def.Label, CheckCondition.Def.ParameterDefs ) : CheckCondition.Def.Label;

                                // form the error string
                                if( CheckCondition.Negative == false )
                                {
                                    // The localized text takes {0} as the parameter label and {1}
                                    // as the formatted condition name. Both strings must keep
                                    // these two placeholders.
                                    ErrorString = String.Format( Localization.LoadString( "RULE_ERROR_CONDITION_PARAMETER_BLANK" ), CheckParameter.Def.Label, ConditionName );
                                }
                                else
                                {
                                    ErrorString = String.Format( Localization.LoadString( "RULE_ERROR_EXCEPTION_PARAMETER_BLANK" ), CheckParameter.Def.Label, ConditionName );
                                }

                                // The method stops at the first empty parameter, so a rule with
                                // several blank values reports only one of them.
                                return false;
                            }
                        }
                    }
                }
            }

            // then see if the actions list is good (send/receive faxes is considered the same as an action)
            if( ( RulePartToCheck & RuleCheck.CheckActions ) != 0 )
            {
                // see that the action list has at least something...
                if( RuleToCheck.ActionList.Count == 0 )
                {
                    // A rule with no actions fails whenever CheckActions is set, even if every
                    // condition is filled in.
                    ErrorString = Localization.LoadString( "RULE_HAS_NO_ACTIONS" );
                    return false;
                }

                foreach( Action CheckAction in RuleToCheck.ActionList )
                {
                    foreach( Parameter CheckParameter in CheckAction.ParameterList )
                    {
                        // see if the parameter has at least 1 parameter value
                        if( CheckParameter.ParameterValueList.Count < 1 )
                        {
                            // form the condition name with parm labels and all
                            string ActionName = ( CheckAction.Def.ParameterDefs != null ) ?
                                String.Format( CheckAction.Def.Label, CheckAction.Def.ParameterDefs ) : CheckAction.Def.Label;

                            ErrorString = String.Format( Localization.LoadString( "RULE_ERROR_ACTION_PARAMETER_BLANK" ), CheckParameter.Def.Label, ActionName );
                            return false;
                        }
                    }
                }
            }

            // ErrorString is only written on failure, so after a true result it still holds
            // whatever the caller passed in.
            return true;
        }

        /// <summary>
        /// Downloads the contents of a path, typically used to show a file browser or selector
        /// </summary>
        /// <param name="DirectoryPath">Directory, or file to download.  Note that this is usually a directory
        /// because we don't ever want to read specific file names off the server.  We always want to look at whatever
        /// it is.   Files can be uploaded to the server because we'll just dump them in their respecitve directories.
        /// But to list their contents, just call this with the directory path and a filter.
        /// 
        /// Directory path must be something like "PersonalStorage\Sounds\"
        /// </param>
        /// <param name="FilterRegExp">Leave empty to just show everything, pattern to match the file name to.</param>
        /// <param name="FileNames">Returned array of file names (and only file names, no paths)</param>
        /// <param name="ErrorString">The reason why the download failed and the operation aborted</param>
        /// <returns></returns>
        internal static bool DownloadDirectoryContentsFromServer( string DirectoryPath, string FilterRegExp, ref ArrayList FileNames, ref string ErrorString )
        {
            // This stays false if an exception occurs, so any exception in the download path makes
            // the method return false.
            Boolean SuccessOrFailure = false;
            
            using ( ScopeTrace s = TraceTopics.PersonalRules.scope( "DownloadDirectoryContentsFromServer" ) )
            {
                // make a temporary file for holding the data
                String TempFilePath = Path.GetTempFileName();
                // GetTempFileName has already created an empty file on disk, so this path must be
                // deleted on every exit. The cleanup block below handles that.
                TraceTopics.PersonalRules.note( "Destination path for directory contents download is '{}'", TempFilePath );

                try
                {
                    bool DownloadWasZeroBytes = false;

                    // Zero-byte results are deleted but not treated as failures here, so an empty
                    // directory listing still counts as success.
                    SuccessOrFailure = DownloadFromServer( DirectoryPath, TempFilePath, ref DownloadWasZeroBytes, true, false, ref ErrorString );

                    // FileNames is replaced only when real data came back. On a plain failure the
                    // caller's list is left as it was.
                    if( SuccessOrFailure && !DownloadWasZeroBytes )
                    {
                        FileNames = new ArrayList();

                        // weena hooray - we got something back.  now plop all the file names into the
                        // string array and return it to the caller here.
                        StreamReader r = File.OpenText( TempFilePath );
                        String s_file_name;
                        while( ( s_file_name = r.ReadLine() ) != null )
                        {
                            // When the filter is null or empty, every line is kept. Otherwise each
                            // line is matched against the filter as a regular expression, ignoring
                            // case.
                            if( FilterRegExp != null && FilterRegExp.Length > 0 )
                            {
                                // see if this file matches what we want...
                                if( Regex.IsMatch( s_file_name, FilterRegExp, RegexOptions.IgnoreCase ) )
                                {
                                    // A match anywhere in the name is enough unless the pattern
                                    // itself is anchored with ^ or $.
                                    FileNames.Add( s_file_name );
                                }
                            }
                            else
                            {
                                FileNames.Add( s_file_name );
                            }
                        }
                        // If an exception is thrown while reading, this Close is skipped and the
                        // reader stays open, so the delete below may fail and only be traced.
                        r.Close();
                    }
                    else if( DownloadWasZeroBytes )
                    {
                        TraceTopics.PersonalRules.note( "DownloadWasZeroBytes was true." );
                        // An empty listing is reported as null with a true return, so callers must
                        // check for null before using the list.
                        FileNames = null;                        
                    }
                }
                catch( Exception exc )
                {
                    TraceTopics.PersonalRules.exception( exc, "Exception caught in DownloadDirectoryContentsFromServer" );
                }
                
                // This cleanup runs after the try/catch, so the temp file is removed whether the
                // download succeeded, failed or threw.
                if( TempFilePath != null && TempFilePath.Length > 0 )
                {
                    // clean up the temp file
                    try
                    {
                        if( File.Exists( TempFilePath ) )
                        {
                            File.Delete(TempFilePath);
                        }
                    }
                    catch( Exception exc )
                    {
                        TraceTopics.PersonalRules.exception( exc, "Exception caught deleting temporary file." );
                    }
                }

                TraceTopics.PersonalRules.note( "Returning {}", SuccessOrFailure );
            }

            return SuccessOrFailure;
        }

        /// <summary>
        /// Helper function for downloading a single file from the server and copies it to a local destination path.
        /// </summary>
        /// <param name="FilePath">Path on server including file name</param>
        /// <param name="DestinationPath">Destination directory path to put file in, WITH file name.</param>
        /// <param name="ErrorString">if it fails, says why</param>
        /// <returns></returns>
        internal static bool DownloadFileFromServer( string FilePath, string DestinationPath, ref string ErrorString )
        {
            bool SuccessOrFailure = false;

            using( ScopeTrace s = TraceTopics.PersonalRules.scope( "DownloadFileFromServer" ) )
            {
                bool DownloadWasZeroBytes = false;
                // Passing true for ReturnFailureForZeroByteDownload makes an empty file count as a
                // failure, unlike a directory listing.
                SuccessOrFailure = DownloadFromServer( FilePath, DestinationPath, ref DownloadWasZeroBytes, true, true, ref ErrorString );
            }

            return SuccessOrFailure;
        }

	    /// <summary>
		/// Helper function to upload a file from disk to the server
        /// This function calls the one of the same name with AudioFile set to
        /// false, so it uploads it as a regular file to the settings server.
        /// </summary>
		/// <param name="FullFilePathToUpload">Full path to file that wants to be 
		/// uploaded to the server</param>
		/// <param name="ErrorString">Returned error string as to why the upload 
		/// failed, is null if the operation succeeded</param>
		/// <returns></returns>
		internal static bool UploadFileToServer( string FullFilePathToUpload, ref string ErrorString )
		{
            // This overload always uploads as an ordinary file. Use UploadAudioFileToServer for
            // audio files.
            return UploadFileToServer( FullFilePathToUpload, ref ErrorString, false );
		}

        /// <summary>
        /// Helper function to upload an audio file from disk to the server
        /// This function calls UploadFileToServer with AudioFile set to
        /// true, so it uploads it as an audio file to the settings server.
        /// </summary>
        /// <param name="FullFilePathToUpload">Full path to file that wants to be 
        /// uploaded to the server</param>
        /// <param name="ErrorString">Returned error string as to why the upload 
        /// failed, is null if the operation succeeded</param>
        /// <returns></returns>
        internal static bool UploadAudioFileToServer( string FullFilePathToUpload, ref string ErrorString )
        {
            return UploadFileToServer( FullFilePathToUpload, ref ErrorString, true );
        }

        /// <summary>
		/// Helper function to upload a file from disk to the server
		/// </summary>
		/// <param name="FullFilePathToUpload">Full path to file that wants to be 
		/// uploaded to the server</param>
		/// <param name="ErrorString">Returned error string as to why the upload 
		/// failed, is null if the operation succeeded</param>
        /// <param name="AudioFile">If true, upload the file using UserSettingsPutAudioFile.  Else
        /// upload it using UserSettingsPutFile.  This mainly affects how the media files are
        /// determined to be uploaded.</param>
		/// <returns></returns>
        internal static bool UploadFileToServer( string FullFilePathToUpload, ref string ErrorString, bool AudioFile )
		{
			Boolean SuccessOrFailure = false;

			using( ScopeTrace s = TraceTopics.PersonalRules.scope( "UploadFileToServer" ) )
			{
				if( FullFilePathToUpload != null )
				{
					// Only the file name is kept below. Every upload goes under the server's
					// PersonalStorage folder, so an upload with the same name replaces the earlier
					// one.
					TraceTopics.PersonalRules.note( "File to upload is '{}'.  Checking for file existence.", FullFilePathToUpload );

					if( File.Exists( FullFilePathToUpload ) )
					{
						TraceTopics.PersonalRules.note( "File '{}' exists.  Getting ready to upload.", FullFilePathToUpload );

						FileInfo UploadFileInfo = new FileInfo( FullFilePathToUpload );
						// The progress window is created only after the path checks pass, and it
						// is closed on every path that reaches this block.
						Progress p = new Progress();
						p.Show();

						try
						{
							// make a file stream to access the file
							TraceTopics.PersonalRules.status( "'{}' exists.  Creating FileStream and BinaryReader...", FullFilePathToUpload );
							// The numbers are percentages for the progress bar: 10 at init, 30
							// before the transfer, and 100 when done.
							p.SetStatus( String.Format( Localization.LoadString( "UPLOAD_INITIALIZING" ), FullFilePathToUpload ), 10 );
							FileStream FileToUploadStream = new FileStream( FullFilePathToUpload, FileMode.Open, FileAccess.Read );
							BinaryReader FileToUploadReader = new BinaryReader( FileToUploadStream );

							p.SetStatus( String.Format( Localization.LoadString( "UPLOAD_BEGINNING" ), FullFilePathToUpload ), 30 );

							TraceTopics.PersonalRules.status( "Invoking UserSettingsPutFile for '{}'...", FullFilePathToUpload );

                            // This is bad.  Why are we storing ANY media files?!  This is a media file store and there's no point in even storing
                            // them in the PersonalRuleStore folder.
                            if( AudioFile )
                            {
							    // The server path is built with a backslash to match the
							    // "PersonalStorage\\" form the download helpers expect.
							    SuccessOrFailure = ConnManager.UserSettings.UserSettingsPutAudioFile( "PersonalStorage\\" + UploadFileInfo.Name, FileToUploadReader );
                                TraceTopics.PersonalRules.status("UserSettingsPutAudioFile returned {}", SuccessOrFailure);
                            }
                            else
                            {
							    SuccessOrFailure = ConnManager.UserSettings.UserSettingsPutFile( "PersonalStorage\\" + UploadFileInfo.Name, FileToUploadReader );
                                TraceTopics.PersonalRules.status("UserSettingsPutFile returned {}", SuccessOrFailure);
                            }
                        
							// If the put call throws, this Close is skipped and the stream stays
							// open until it is finalized.
							FileToUploadStream.Close();

							TraceTopics.PersonalRules.note( "UserSettingsPutFile returned {}", SuccessOrFailure );

							if( SuccessOrFailure )
							{
								p.SetStatusFromRsrcString( "UPLOAD_COMPLETE", 100 );
							}
							else
							{
								p.SetStatusFromRsrcString( "UPLOAD_NOT_COMPLETE", 100 );
								string GenericErrorString = Localization.LoadString( "GENERIC_ERROR_STRING" );
								// The server's last error text and code are read right after the
								// failed put, before any other session call can replace them.
								string ResponseText = ConnManager.Session.GetLastErrorText();
								if( ResponseText == null || ResponseText.Length == 0 )
								{
									ResponseText = Localization.LoadString( "NO_REASON_GIVEN" );
								}

								// If the resource is missing, this fallback format puts the reason
								// first and the error code second in parentheses, e.g. "Not found
								// (404)".
								if( GenericErrorString == null || GenericErrorString == "" ) GenericErrorString = "{0} ({1})";
                            
								ErrorString = String.Format( GenericErrorString, ResponseText, ConnManager.Session.GetLastError().ToString() );																
							}
						}
						catch( Exception exc )
						{
							// An exception leaves SuccessOrFailure false and ErrorString unset, so
							// the "no reason given" fallback at the end fills it in.
							TraceTopics.PersonalRules.exception( exc, "Exception occurred while uploading file." );
						}

						if( p != null )
						{
							try
							{
								p.Close();
								p.Dispose();
							}
							catch( Exception exc )
							{
								TraceTopics.PersonalRules.exception( exc, "Unable to close Upload progress window properly." );
							}
						}
					}
					else
					{
						TraceTopics.PersonalRules.error( "Unable to upload file '{}' to server because it doesn't exist.", FullFilePathToUpload );
						SuccessOrFailure = false;
						ErrorString = String.Format( Localization.LoadString( "UPLOAD_FILE_PATH_DOES_NOT_EXIST" ), FullFilePathToUpload ); 
					}
				}
				else
				{
					TraceTopics.PersonalRules.error( "null file name passed in to UploadFileToServer." );
					SuccessOrFailure = false;
					ErrorString = Localization.LoadString( "UPLOAD_FILE_PATH_NULL" );
				}
			}

			// Every failure path ends with a non-empty ErrorString. On success, ErrorString is
			// left untouched rather than set to null.
			if( !SuccessOrFailure )
			{
				if( ErrorString == null || ErrorString.Length == 0 )
				{
					ErrorString = Localization.LoadString( "NO_REASON_GIVEN" );
				}
			}

			return SuccessOrFailure;
		}

        /// <summary>
        /// Helper to download a path IEB directory or single file from the server
        /// </summary>
        /// <param name="DownloadPath">
        /// Path to download from server.  If the 
        /// path ends with a "\" it is treated as a directory.
        /// </param>
        /// <param name="DestinationPath">
        /// Where to put download.  Doesn't matter if it is a
        /// directory, or not.  Just where we want the temporary
        /// file to be made.
        /// 
        /// On return, this file will be the contents of the
        /// file/directory requested.
        /// </param>
        /// <param name="DownloadWasZeroByteFile">Returns whether or not the download was a zero byte file when this function returns true.</param>
        /// <param name="DeleteZeroByteDownload">If this is true (and it will be by default in all cases
        /// for now), if the downloaded file is a 0 byte file, delete the file after this function
        /// completes.  The user can still find out if the file had 0 bytes, but at least it is always
        /// deleted.</param>
        /// <param name="ReturnFailureForZeroByteDownload">If this is true, if the file was a zero byte file, return a failure rather
        /// than a success.  This is because we never want to return 0 byte files, they aren't valid.</param>
        /// <param name="ErrorString">Returns why the operation failed</param>
        /// <returns></returns>
        internal static bool DownloadFromServer( String DownloadPath, String DestinationPath, ref bool DownloadWasZeroByteFile, bool DeleteZeroByteDownload, bool ReturnFailureForZeroByteDownload, ref string ErrorString )
        {			
            Boolean SuccessOrFailure = false;

            using ( ScopeTrace s = TraceTopics.PersonalRules.scope( "DownloadFromServer" ) )
            {
                TraceTopics.PersonalRules.note( "DownloadPath='{}', DestinationPath='{}'", DownloadPath, DestinationPath );

                // The progress window is shown before DownloadPath is used. A null path throws
                // here, outside the try, and leaves the window open.
                Progress p = new Progress();
                p.Show();

                string LoadString = null;
                // A trailing backslash is the only thing that marks a directory request, and it
                // only changes the status text. The server call is the same either way.
                if( DownloadPath.EndsWith( "\\" ) )
                {
                    TraceTopics.PersonalRules.status( "Downloading directory contents for '{}'", DownloadPath );
                    LoadString = String.Format( Localization.LoadString( "DOWNLOAD_DIRECTORY_CONTENTS" ), DownloadPath ); 
                }
                else
                {
                    TraceTopics.PersonalRules.status( "Downloading file '{}'", DownloadPath );
                    LoadString = String.Format( Localization.LoadString( "DOWNLOAD_FILE" ), DownloadPath ); 
                }

                try
                {
                    p.SetStatus( String.Format( Localization.LoadString( "DOWNLOAD_INITIALIZING" ), DownloadPath ), 20 );

					// first create the destination file name
					TraceTopics.PersonalRules.status( "Creating temporary file to hold download here -> '{}'", DestinationPath);

					// create the output file for receiving the contents of the directory
					FileStream DestinationFileStream = new FileStream( DestinationPath, FileMode.Create );
					// FileMode.Create truncates an existing file, so a DestinationPath that points
					// to an existing file loses its old contents even if the download then fails.
					BinaryWriter DestinationFileWriter = new BinaryWriter( DestinationFileStream );

                    TraceTopics.PersonalRules.status( "Temporary file successfully opened for write." );

					// call the UserSettingsGetFile function to read the contents of the directory...
					p.SetStatus( LoadString, 40 );
					// DestinationFileWriter is never flushed before the stream is closed. The file
					// length check below relies on UserSettingsGetFile having written straight
					// through to the stream.
					SuccessOrFailure = ConnManager.UserSettings.UserSettingsGetFile( DownloadPath, DestinationFileWriter );

					// close the file
					DestinationFileStream.Close();

                    // DownloadWasZeroByteFile is only assigned on success. On failure it keeps the
                    // value the caller passed in.
                    if( SuccessOrFailure )
                    {
                        FileInfo DestinationFileInfo = new FileInfo( DestinationPath );
                        // This must run before the delete below, because the FileInfo length is
                        // only read while the file still exists.
                        DownloadWasZeroByteFile = ( DestinationFileInfo.Length == 0 );

                        if( DownloadWasZeroByteFile )
                        {
                            if( ReturnFailureForZeroByteDownload )
                            {
                                SuccessOrFailure = false;
                                // With both zero-byte flags set, the caller gets false, an error
                                // message, and no file left at DestinationPath.
                                ErrorString = String.Format( Localization.LoadString( "DOWNLOADED_FILE_WAS_ZERO_BYTES" ), DownloadPath );
                            }

                            if( DeleteZeroByteDownload )
                            {
                                // This delete runs even when success is still reported, so callers
                                // that get true plus the zero-byte flag must not expect the file
                                // to exist.
                                File.Delete( DestinationPath );
                            }
                        }
                    }

					// hoo ray - it worked.
					if( SuccessOrFailure == true )
					{
						p.SetStatusFromRsrcString( "DOWNLOAD_COMPLETE", 100 );
					}
					else
					{
						p.SetStatusFromRsrcString( "DOWNLOAD_NOT_COMPLETE", 100 );
					}
				}
				catch( Exception exc )
				{
					TraceTopics.PersonalRules.exception( exc, "Exception caught downloading file/directory info ( path is '{}' )from server.", DownloadPath );

					ErrorString = String.Format( Localization.LoadString( "DOWNLOAD_EXCEPTION_ENCOUNTERED" ),
						DownloadPath, ( exc.Message != null ) ? exc.Message : "?" );
					// The exception message goes into the error text. "?" takes its place when the
					// message is null.
					SuccessOrFailure = false;
				}

				if( p != null )
                {
                    try
                    {
                        p.Close();
                        p.Dispose();
                    }
                    catch( Exception exc )
                    {
                        TraceTopics.PersonalRules.exception( exc, "Unable to close download progress window." );
                    }
                }
			}

			// The progress window is closed before returning, whatever the outcome.
			return SuccessOrFailure;
		}
    }
}
