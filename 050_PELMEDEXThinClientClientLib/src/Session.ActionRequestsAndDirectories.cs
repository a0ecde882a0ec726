/*
 * Sends interaction action requests, chat creation and directory queries over the session's
 * message connection. Once the session check has passed, failures are recorded through
 * SetLastError rather than thrown. Standard actions share one path: CreateActionMessage calls j
 * and writes the header, then a Begin method appends extra fields and sends with an
 * InitiateActionWaitState. BeginSendActionMessageComplete then reads the reply, passes
 * AfterActionEventArgs to k and completes the state, and EndAction waits on it. Custom actions and
 * chats send directly and return the connection's own async result. Directory listings are cached
 * only while watchers are registered, and both collections are guarded by locking
 * m_AvailableDirectoriesCallbacks.
 */
using System;
using System.Collections.Specialized;
using System.Text;

using PELMEDEX.IceLib.Connection;
// using PELMEDEX.Logging; (nothing of it is used)
using PELMEDEX.ThinBridge;

namespace PELMEDEX.ThinClient.ClientLib
{
	public partial class Session 	: MarshalByRefObject ,
								ISessionSite,	
								IDisposable,
								IErrorState,
								IConnection,
								IProfile,
								IUserSettings, 
								IVoicePrompts,		
								IQueue,
								IInteractions,
								IDirectories,
								IGeneralEvents,
								ILicense,
                                IVoiceMessage,
                                IServerParameters
	{
		/// <summary>
		/// Returns null when the pre-action event sets Cancel. Callers then send nothing, and
		/// complete the wait state they return at once.
		/// </summary>
		private PELMEDEX.ThinBridge.Message CreateActionMessage(Interaction p_Int, int p_Action)
		{
			using( TraceTopics.ClientLibSession.scope( "CreateActionMessage" ) )
			{
				Guard.ArgumentNotNull( p_Int, "p_Int" );

				// The hook runs before any message is built, so a cancel costs no round trip. Any
				// exception it throws is ignored, and the action goes ahead because the Cancel
				// check is skipped.
				if ( j != null ) 
				{
					try
					{
						BeforeActionEventArgs args = new BeforeActionEventArgs( p_Action, p_Int );
						j( this, args );
						if( args.Cancel )
						{
							TraceTopics.ClientLibSession.note( "Session.CreateActionMessage action canceled action:{} intc:{}", p_Action, p_Int );
							return null;
						}
					}
					catch( Exception )
					{
					}
				}

				// The header is written first so each Begin method can append its own fields after
				// it; for example a toggle adds one uint and a target action adds one string.
				PELMEDEX.ThinBridge.Message msg =
					m_IceLibSession.CreateMessage( Convert.ToInt64(AppCmdId.INTERACTION) );

				//write msg header:
				//bool - action is pseudo action
				//uint - interaction id, or zero
				//action
				msg.Payload.Writer.Write( false ).Write( p_Int.WireID ).Write( p_Action );

				return msg;
			}
		}

		/// <summary>
		/// Builds and sends a header-only action. The returned state is never null: on cancel, or
		/// on an exception while building or sending, it is completed at once with Success still
		/// false, so EndAction returns false without waiting on the network.
		/// </summary>
		private IAsyncResult BeginSimpleAction( Interaction p_Interaction, int p_Action,
			AsyncCallback p_Callback, object p_State )
		{
			using( TraceTopics.ClientLibSession.scope() )
			{
			    // CheckSession runs outside the try, so any exception it throws reaches the caller
			    // instead of being recorded by SetLastError.
			    _server.CheckSession();

				InitiateActionWaitState state =
					new InitiateActionWaitState( p_Callback, 
					p_State, p_Interaction, p_Action );
				
				try
				{
					PELMEDEX.ThinBridge.Message msg = CreateActionMessage( p_Interaction, p_Action );
					if( null != msg )
					{
						// The callback gets this state back through AsyncState and ends the send
						// through the stored IntermediateResult, not through the result it is
						// handed.
						state.IntermediateResult = m_IceLibSession.BeginSendMessage( msg,
							new AsyncCallback( BeginSendActionMessageComplete ), state );
					}
					else
					{
						state.SetCompletedSynchronously();
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				    state.SetCompletedSynchronously();
				}

				return state;
			}
		}

		/// <summary>
		/// Completion callback shared by the simple, toggle, supervisor toggle, target and consult
		/// paths; a result whose AsyncState is not an InitiateActionWaitState throws before
		/// anything is raised.
		/// </summary>
		private void BeginSendActionMessageComplete( IAsyncResult result )
		{
			using( TraceTopics.ClientLibSession.scope() )
			{
				Guard.ArgumentNotNull( result, "result" );

				InitiateActionWaitState state = result.AsyncState as 
							InitiateActionWaitState;

				if( null == state )
				{
					throw new ArgumentException( "Mismatched result object", "result" );
				}

				try
				{
					PELMEDEX.ThinBridge.Message msg = 
						m_IceLibSession.EndSendMessage( state.IntermediateResult );

					// Success becomes true only when CheckLastError accepts the reply; a thrown
					// exception is recorded and leaves it false.
					if( CheckLastError( msg.Payload.Reader ) )
					{
						state.Success = true;
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				}

                // The after-action notification goes out for every action that was sent, failed or
                // not, carrying Success. Canceled actions and actions that failed before sending
                // never reach this callback.
                TraceTopics.ClientLibSession.note( "Raising AfterAction event for action {} and interaction {}", state.Action, state.Interaction );
				AfterActionEventArgs args = new AfterActionEventArgs( state.Action,
					state.Interaction, state.Success );
				EventsHelper.Raise<AfterActionEventArgs>( k, this, args );

				// Completing the state last releases EndAction, so a blocked Request* caller reads
				// Success only after it has been set here.
				IntermediateWaitState.WaitComplete( result );
			}
		}

		private bool EndAction( IAsyncResult result )
		{
			using( TraceTopics.ClientLibSession.scope() )
			{
				Guard.ArgumentNotNull( result, "result" );

				// The cast is on the result itself, not its AsyncState, because the Begin methods
				// return the InitiateActionWaitState directly.
				InitiateActionWaitState state = result as 
							InitiateActionWaitState;

				if( null == state )
				{
					throw new ArgumentException( "Mismatched result object", "result" );
				}

				// This blocks until BeginSendActionMessageComplete completes the wait state, or the
				// Begin method completed it at once because nothing was sent. The Request* wrappers
				// therefore make the async call synchronous.
				state.Event.WaitOne();

				// False when the hook canceled, when building or sending failed, or when the reply
				// carried an error.
				return state.Success;
			}
		}

		private bool RequestSimpleAction( Interaction p_Interaction, int p_Action )
		{
			using( TraceTopics.ClientLibSession.scope( "RequestSimpleAction" ) )
			{
				bool res = false;

				IAsyncResult result =
					BeginSimpleAction( p_Interaction, p_Action, null, null );
				if( null != result )
				{
					res = EndAction( result );
				}

				return res;
			}
		}

		/// <summary>
		/// Custom button actions bypass CreateActionMessage, so neither the pre-action hook nor the
		/// after-action notification runs. The result comes only from the reply's error check in
		/// EndCustomAction.
		/// </summary>
		public bool RequestCustomAction( Interaction p_Interaction, string p_CustomButtonId )
		{
			using( TraceTopics.ClientLibSession.scope( "RequestCustomAction" ) )
			{
				bool res = false;

				IAsyncResult result =
					BeginCustomAction( p_Interaction, p_CustomButtonId, null, null );
				if( null != result )
				{
					res = EndCustomAction( result );
				}

				return res;
			}
		}

		private IAsyncResult BeginCustomAction( Interaction p_Interaction, string p_CustomButtonId,
			AsyncCallback p_Callback, object p_State )
		{
			using( TraceTopics.ClientLibSession.scope( "BeginCustomAction" ) )
			{
			    _server.CheckSession();

				IAsyncResult result = null;

				try
				{
					// A null interaction is sent as id zero instead of failing.
					uint intc_id = ( null == p_Interaction ) ? 0 : p_Interaction.WireID;

					PELMEDEX.ThinBridge.Message msg = m_IceLibSession.CreateMessage( Convert.ToInt64(AppCmdId.INTERACTION) );
					int actionCode = -1;
					// The pseudo-action flag is true and the action code is -1, followed by the
					// button id; for example a button on interaction 7 writes true, 7, -1 and then
					// the id string.
					msg.Payload.Writer.Write( true ).Write( intc_id ).Write( actionCode ).Write( p_CustomButtonId );

					// On any exception result stays null, and RequestCustomAction then returns
					// false without calling EndCustomAction.
					result = m_IceLibSession.BeginSendMessage( msg, p_Callback, p_State );
				}
				catch( Exception e )
				{
				    SetLastError( e );
				}
				return result;
			}
		}

		private bool EndCustomAction( IAsyncResult p_AsyncResult )
		{
			using( TraceTopics.ClientLibSession.scope( "EndAction" ) )
			{
			    _server.CheckSession();

				// A null result throws rather than being recorded, because it is checked before
				// the try.
				if( p_AsyncResult == null )
				{
					throw new ArgumentNullException();
				}

				bool result = false;
				try
				{
					PELMEDEX.ThinBridge.Message msg = m_IceLibSession.EndSendMessage( p_AsyncResult );
					if( CheckLastError( msg.Payload.Reader ) )
					{
						result = true;
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				}
				return result;
			}
		}

		/// <summary>
		/// Same flow as BeginSimpleAction with one uint after the header: TOGGLE_ON when p_On is
		/// true, TOGGLE_OFF otherwise.
		/// </summary>
		private IAsyncResult BeginToggleAction( Interaction p_Interaction,
			int p_Action, bool p_On, AsyncCallback p_Callback, object p_State )
		{
			using( TraceTopics.ClientLibSession.scope() )
			{
			    _server.CheckSession();

				InitiateActionWaitState state =
					new InitiateActionWaitState( p_Callback, p_State, p_Interaction, p_Action );
				
				try
				{
					PELMEDEX.ThinBridge.Message msg = CreateActionMessage( p_Interaction, p_Action );
					if( null != msg )
					{
                        msg.Payload.Writer.Write( ( uint )( p_On ? ( uint )AppActionCode.TOGGLE_ON : ( uint )AppActionCode.TOGGLE_OFF ) );
						state.IntermediateResult = m_IceLibSession.BeginSendMessage( msg,
							new AsyncCallback( BeginSendActionMessageComplete ), state );
					}
					else
					{
						state.SetCompletedSynchronously();
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				    state.SetCompletedSynchronously();
				}

				return state;
			}
		}

		private bool RequestToggleAction( Interaction p_Interaction,
			int p_Action, bool p_On )
		{
			using( TraceTopics.ClientLibSession.scope( "RequestToggleAction" ) )
			{
				bool res = false;

				IAsyncResult result = BeginToggleAction( p_Interaction, p_Action, p_On,
					null, null );
				if( null != result )
				{
					res = EndAction( result );
				}

				return res;
			}
		}

		private IAsyncResult BeginToggleSupervisorAction( Interaction p_Interaction,
			int p_Action, bool p_On, bool p_Supervisor,	AsyncCallback p_Callback, object p_State )
		{
			using( TraceTopics.ClientLibSession.scope( "BeginToggleSupervisorAction intc:{} action:{} on:{} super:{}", p_Interaction, p_Action, p_On, p_Supervisor ) )
			{
			    _server.CheckSession();

				InitiateActionWaitState state =
					new InitiateActionWaitState( p_Callback, p_State, p_Interaction, p_Action );
				
				try
				{
					PELMEDEX.ThinBridge.Message msg = CreateActionMessage( p_Interaction, p_Action );
					if( null != msg )
					{
                        msg.Payload.Writer.Write( ( uint )( p_On ? ( uint )AppActionCode.TOGGLE_ON : ( uint )AppActionCode.TOGGLE_OFF ) );
                        // The supervisor flag follows the toggle code, so the fields after the
                        // header are the toggle uint, then this bool.
                        msg.Payload.Writer.Write( p_Supervisor );

						state.IntermediateResult = m_IceLibSession.BeginSendMessage( msg,
							new AsyncCallback( BeginSendActionMessageComplete ), state );
					}
					else
					{
						state.SetCompletedSynchronously();
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				    state.SetCompletedSynchronously();
				}

				return state;
			}
		}

		private bool RequestToggleSupervisorAction( Interaction p_Interaction,
			int p_Action, bool p_On, bool p_Supervisor )
		{
			using( TraceTopics.ClientLibSession.scope( "RequestToggleSupervisorAction intc:{} action:{} on:{} super:{}", p_Interaction, p_Action, p_On, p_Supervisor ) )
			{
				bool res = false;

				IAsyncResult result = BeginToggleSupervisorAction( p_Interaction, p_Action, p_On, 
					p_Supervisor, null, null );
				if( null != result )
				{
					res = EndAction( result );
				}

				return res;
			}
		}

		private IAsyncResult BeginTargetAction( Interaction p_Interaction,
			int p_Action, string p_Target, AsyncCallback p_Callback, object p_State )
		{
			using( TraceTopics.ClientLibSession.scope( "BeginTargetAction intc:{} action:{} target:{}", p_Interaction, p_Action, p_Target ) )
			{
			    _server.CheckSession();

				InitiateActionWaitState state =
					new InitiateActionWaitState( p_Callback, p_State, p_Interaction, p_Action );
				
				try
				{
					PELMEDEX.ThinBridge.Message msg = CreateActionMessage( p_Interaction, p_Action );
					if( null != msg )
					{
						// The target string is the only field after the header and is written as
						// given, with no check in this method.
						msg.Payload.Writer.Write( p_Target );
						state.IntermediateResult = m_IceLibSession.BeginSendMessage( msg,
							new AsyncCallback( BeginSendActionMessageComplete ), state );
					}
					else
					{
						state.SetCompletedSynchronously();
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				    state.SetCompletedSynchronously();
				}

				return state;
			}
		}

		private IAsyncResult BeginConsultAction( Interaction p_Interaction,
			int p_Action, Interaction p_InteractionConsult, AsyncCallback p_Callback, object p_State )
		{
			using( TraceTopics.ClientLibSession.scope( "BeginConsultAction" ) )
			{
			    _server.CheckSession();

				InitiateActionWaitState state =
					new InitiateActionWaitState( p_Callback, p_State, p_Interaction, p_Action );
				
				try
				{
					PELMEDEX.ThinBridge.Message msg = CreateActionMessage( p_Interaction, p_Action );
					if( null != msg )
					{
						// The consult interaction is checked only after CreateActionMessage, so
						// the pre-action hook has already run. A null consult throws into the
						// catch below, is recorded, and the state completes with Success false and
						// no message sent.
						Interaction interactionConsult = p_InteractionConsult;
                        if ( interactionConsult == null )
	                        throw new ArgumentNullException("p_InteractionConsult");
                        // Only the consult interaction's WireID follows the header.
                        msg.Payload.Writer.Write( interactionConsult.WireID );
						state.IntermediateResult = m_IceLibSession.BeginSendMessage( msg,
							new AsyncCallback( BeginSendActionMessageComplete ), state );
					}
					else
					{
						state.SetCompletedSynchronously();
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				    state.SetCompletedSynchronously();
				}

				return state;
			}
		}

		private bool RequestTargetAction( Interaction p_Interaction,
			int p_Action, string p_Target )
		{
			using( TraceTopics.ClientLibSession.scope( "RequestTargetAction" ) )
			{
				bool res = false;

				IAsyncResult result = BeginTargetAction( p_Interaction, p_Action, p_Target,
					null, null );
				if( null != result )
				{
					res = EndAction( result );
				}

				return res;
			}
		}

		private bool RequestConsultAction( Interaction p_Interaction,
			int p_Action, Interaction p_InteractionConsult )
		{
			using( TraceTopics.ClientLibSession.scope( "RequestConsultAction" ) )
			{
				bool res = false;

				IAsyncResult result = BeginConsultAction( p_Interaction, p_Action,
					p_InteractionConsult, null, null );
				if( null != result )
				{
					res = EndAction( result );
				}

				return res;
			}
		}

		/// <summary>
		/// Synchronous CONFIG_INTERACTION request. p_Value starts empty so callers get a defined
		/// value on any failure, including a null p_Int, whose exception is caught and recorded.
		/// </summary>
		private bool RequestGetInteractionAttribute( Interaction p_Int, string p_Name, 
			out string p_Value )
		{
			using( TraceTopics.ClientLibSession.scope( "RequestGetInteractionAttribute" ) )
			{
				p_Value = string.Empty;
                
				_server.CheckSession();

				bool res = false;
				try
				{
					PELMEDEX.ThinBridge.Message msg = m_IceLibSession.CreateMessage( Convert.ToInt64(AppCmdId.CONFIG_INTERACTION) );
					msg.Payload.Writer.Write( p_Int.WireID ).Write( (int)ConfigManagementCommand.GET_CALLINFO ).Write( p_Name );
					IAsyncResult result = m_IceLibSession.BeginSendMessage( msg, null, null );

					// This blocks!
					PELMEDEX.ThinBridge.Message responseMsg = m_IceLibSession.EndSendMessage( result );
					if( CheckLastError( responseMsg.Payload.Reader ) )
					{
						NotifierReader reader = responseMsg.Payload.Reader;

						// After the error check the reply holds a ushort response code, the echoed
						// name, then the value. The first two must be read to reach the value,
						// even though neither is used.
						ushort responseCode = reader.ReadUInt16();
						string returnedName = reader.ReadString(); //name is ignored
						p_Value = reader.ReadString(); //value is returned

						res = true;
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				}

				return res;
			}
		}

		public IAsyncResult BeginCreateChat( string target, 
											 AsyncCallback callback, 
											 object state )
		{
			using( TraceTopics.ClientLibSession.scope( "BeginCreateChat {}", target ) )
			{
			    _server.CheckSession();

				// Validation throws before the try, so a null or empty target reaches the caller
				// as an exception. A failure while building or sending returns null instead.
				if( null == target )
				{
					throw new ArgumentNullException( "target" );
				}
				if( target.Length == 0 )
				{
					throw new ArgumentException( "Empty String", "target" );
				}

				IAsyncResult result = null;
				try
				{
					PELMEDEX.ThinBridge.Message msg = m_IceLibSession.CreateMessage( Convert.ToInt64(AppCmdId.MAKE_CHAT) );
					msg.Payload.Writer.Write( target );

					result = m_IceLibSession.BeginSendMessage( msg, callback, state );
				}
				catch( Exception e )
				{
				    SetLastError( e );
				}
				return result;
			}
		}

		public bool EndCreateChat( out Interaction interaction, 
			IAsyncResult asyncResult )
		{
			using( TraceTopics.ClientLibSession.scope( "EndMakeCall" ) )
			{
				interaction = null;
                
				_server.CheckSession();

				bool result = false;
				try
				{
					PELMEDEX.ThinBridge.Message msg = m_IceLibSession.EndSendMessage( asyncResult );
					if( CheckLastError( msg.Payload.Reader ) )
					{
						// After a successful error check the reply carries the new interaction's
						// uint id, which GetInteraction turns into an Interaction. interaction
						// stays null on any failure.
						uint int_id = msg.Payload.Reader.ReadUInt32();
						interaction = GetInteraction( int_id, true );
						result = true;
					}
				}
				catch( Exception e )
				{
				    SetLastError( e );
				}
				return result;
			}
		}

		private DirectorySchema[] ReadDirectorySchemas( NotifierReader p_Reader )
		{
			using( TraceTopics.ClientLibSession.scope( "ReadDirectorySchemas" ) )
			{
				// Count-prefixed list; a count of zero gives an empty array and reads nothing
				// more.
				uint numSchema = p_Reader.ReadUInt32();
				DirectorySchema[] schemas = new DirectorySchema[numSchema];
				for( uint i = 0; i < numSchema; ++i )
				{
					schemas[i] = ReadDirectorySchema( p_Reader );
				}
				return schemas;
			}
		}

		private DirectorySchema ReadDirectorySchema( NotifierReader p_Reader )
		{
			using( TraceTopics.ClientLibSession.scope( "ReadDirectorySchema" ) )
			{
				DirectorySchema schema       = new DirectorySchema();
				schema.Name     = p_Reader.ReadString();
				uint numColumns = p_Reader.ReadUInt32();
				schema.Columns  = new ColumnInfo[numColumns];

				// colLog gathers one line per column and is written once as a status trace after
				// the loop.
				StringBuilder colLog = new StringBuilder();
				colLog.Append( "Columns for '" + schema.Name + "'\r\n" );
				for( uint i = 0; i < numColumns; ++i )
				{
					// Each column is an Int64 id, a display name and four booleans in this fixed
					// order. Changing the order shifts every later read in the same reply.
					long id           = p_Reader.ReadInt64();
					ColumnInfo column = new ColumnInfo( id );
					column.DisplayName = p_Reader.ReadString();
					colLog.Append( "Column '" + column.DisplayName + "' is named '" + column.Name + "'\r\n" );
					column.CanFilterOnThisColumn    = p_Reader.ReadBoolean();
					column.RegExpSupported          = p_Reader.ReadBoolean();
					column.CaseSensitiveSupported   = p_Reader.ReadBoolean();
					column.CaseInsensitiveSupported = p_Reader.ReadBoolean();
					schema.Columns[i]               = column;
				}
				TraceTopics.ClientLibSession.status( "{}", colLog.ToString() );
				return schema;
			}
		}

		private DirectoryInfo ReadDirectoryInfo( NotifierReader p_Reader, 
			DirectorySchema[] p_Schemas )
		{
			using( TraceTopics.ClientLibSession.scope( "ReadDirectoryInfo" ) )
			{
				var                 rowInfo = new DirectoryInfo();
				rowInfo.IdentityName     = p_Reader.ReadString();
				rowInfo.DisplayName      = p_Reader.ReadString();
				rowInfo.DisplayType      = ( DirectoryDisplayType )p_Reader.ReadUInt32();
				rowInfo.ApproximateSize  = p_Reader.ReadInt32();
				rowInfo.DynamicFields    = p_Reader.ReadBoolean();
				rowInfo.CanRefresh       = p_Reader.ReadBoolean();
				rowInfo.Private          = p_Reader.ReadBoolean();
				rowInfo.Category         = ( DirectoryCategoryType )p_Reader.ReadUInt32();
				rowInfo.Owner            = p_Reader.ReadString();
				rowInfo.Access           = p_Reader.ReadInt32();
				string rowSchemaName     = p_Reader.ReadString();
				// Schemas are matched by exact, case-sensitive name. If several share the name the
				// last one wins; with no match Schema is left unset.
				foreach( DirectorySchema schema in p_Schemas )
				{
					if( rowSchemaName == schema.Name )
					{
						rowInfo.Schema = schema;
					}
				}
				return rowInfo;
			}
		}

		public bool GetAvailableDirectories( out DirectoryInfo[] p_DirectoryInfos )
		{
			using( TraceTopics.ClientLibSession.scope( "GetAvailableDirectories" ) )
			{
				p_DirectoryInfos = null;

				using( TraceTopics.ClientLibSession.scope( "GetAvailableDirectories" ) )
				{
					bool functionReturn = false;

					_server.CheckSession();

					// The cache is served only while at least one watcher is registered and a
					// listing has been stored; otherwise the server is asked again. The caller
					// gets a new array, so adding or removing entries in it does not touch the
					// cache.
					lock( m_AvailableDirectoriesCallbacks )
					{
						if( m_AvailableDirectoriesCallbacks.Count            > 0 && 
							m_CachedAvailableDirectories                     != null )
						{
							TraceTopics.ClientLibSession.status( "GetAvailableDirectories: Already watched.  Returning cache directories [Count={}]", m_CachedAvailableDirectories.Count );
							p_DirectoryInfos = new DirectoryInfo[m_CachedAvailableDirectories.Count];
							m_CachedAvailableDirectories.Values.CopyTo( p_DirectoryInfos, 0 );
							return true;
						}
					}

					try
					{
						// The request has no payload. The reply holds the schemas, then a uint
						// count of directory infos, then the monitored field names, and must be
						// read in that order.
						PELMEDEX.ThinBridge.Message msg = m_IceLibSession.CreateMessage(
							Convert.ToInt64( AppCmdId.CONFIG_EXTSM ) );
						TraceTopics.ClientLibSession.note( "GetAvailableDirectories: Sending Request: GetDirectoryConfig" );
						IAsyncResult result = m_IceLibSession.BeginSendMessage( msg, null, null );
						PELMEDEX.ThinBridge.Message responseMsg = m_IceLibSession.EndSendMessage( result );
						if( CheckLastError( responseMsg.Payload.Reader ) )
						{
							DirectorySchema[] schemas    = ReadDirectorySchemas( responseMsg.Payload.Reader );
							TraceTopics.ClientLibSession.note( "GetAvailableDirectories: Read Schemas, Count={}", schemas.Length);
							if( TraceTopics.ClientLibSession.should_trace( I3Trace.TraceLevel_VerboseNote ) )
							{
								foreach( DirectorySchema schema in schemas )
								{
									TraceTopics.ClientLibSession.verbose( "{}", schema.TraceString() );
								}
							}

							uint numDirInfos      = responseMsg.Payload.Reader.ReadUInt32();
							p_DirectoryInfos = new DirectoryInfo[numDirInfos];
							TraceTopics.ClientLibSession.note( "GetAvailableDirectories: Reading DirectoryInfo, Count={}", numDirInfos);
							for( uint i = 0; i < numDirInfos; ++i )
							{
								p_DirectoryInfos[i] = ReadDirectoryInfo( responseMsg.Payload.Reader, schemas );
								if( TraceTopics.ClientLibSession.should_trace( I3Trace.TraceLevel_VerboseNote ) )
								{
									TraceTopics.ClientLibSession.verbose( "{}", p_DirectoryInfos[i].TraceString() );
								}
							}

							string[] monitoredFields =
								responseMsg.Payload.Reader.ReadStrings();
							// The monitored fields go to DirectoryCache on every successful fetch,
							// whether or not the listing is cached.
							DirectoryCache.SetExternalPresenceMonitorFieldInfos(
								monitoredFields );

							// The lock is taken again rather than held across the round trip, so
							// the watcher count is checked afresh. With no watchers the listing is
							// returned but not stored.
							lock( m_AvailableDirectoriesCallbacks )
							{
								if( m_AvailableDirectoriesCallbacks.Count > 0 )
								{
									TraceTopics.ClientLibSession.status( "GetAvailableDirectories: Caching Available Directories: WatcherCount={}", m_AvailableDirectoriesCallbacks.Count );
									// Keys compare case-insensitively, so of two infos whose
									// IdentityName differs only in case, or repeats, only the
									// later one stays in the cache.
									m_CachedAvailableDirectories = new HybridDictionary( true );
									foreach( DirectoryInfo info in p_DirectoryInfos )
									{						
										m_CachedAvailableDirectories[info.IdentityName] = info;					
									}
								}
							}

							functionReturn = true;
						}
					}
					catch( Exception e )
					{
					    SetLastError( e );
					}
					return functionReturn;
				}
			}	
		}

		public bool WatchAvailableDirectoriesChanges( IDirectoriesCallback p_Callback, bool p_On )
		{
			using( TraceTopics.ClientLibSession.scope( "WatchAvailableDirectoriesChanges" ) )
			{
				_server.CheckSession();

				// Callbacks are keyed by GetHashCode, so a null p_Callback throws here. A callback
				// whose hash equals a registered one counts as already registered.
				int hashCode = p_Callback.GetHashCode();

				bool success = false;
				bool requestMore = false;
				lock( m_AvailableDirectoriesCallbacks )
				{
					// Only adding the first watcher and removing the last one need the server;
					// every other change is made locally under the lock. For example, with two
					// watchers, removing one only drops it from the table, while removing the
					// second sends CONFIG_EXTSMW with false.
					if( p_On )
					{
						if( m_AvailableDirectoriesCallbacks.Count == 0 )
						{
							requestMore = true;
						}
						else if( !m_AvailableDirectoriesCallbacks.Contains( hashCode ) )
						{
							m_AvailableDirectoriesCallbacks[hashCode] = p_Callback;
							success = true;
						}
						else
						{
							success = true;
						}
					}
					else
					{
						if( !m_AvailableDirectoriesCallbacks.Contains( hashCode ) )
						{
							// Removing a callback that is not registered returns false without
							// contacting the server.
							success = false;
						}
						else if( m_AvailableDirectoriesCallbacks.Count == 1 )
						{
							requestMore = true;
						}
						else
						{
							m_AvailableDirectoriesCallbacks.Remove( hashCode );
							success = true;
						}
					}
				}
				// The round trip happens outside the lock, and the table changes only after the
				// reply passes the error check, so a failed request leaves the registrations as
				// they were.
				if( requestMore )
				{
					try
					{
						PELMEDEX.ThinBridge.Message msg = m_IceLibSession.CreateMessage(
						  Convert.ToInt64( AppCmdId.CONFIG_EXTSMW ) );
						msg.Payload.Writer.Write( p_On );

						IAsyncResult result = m_IceLibSession.BeginSendMessage( msg, null, null );
						PELMEDEX.ThinBridge.Message responseMsg = m_IceLibSession.EndSendMessage( result );
						if( CheckLastError( responseMsg.Payload.Reader ) )
						{
							lock( m_AvailableDirectoriesCallbacks )
							{
								if( p_On )
								{
									m_AvailableDirectoriesCallbacks[hashCode] = p_Callback;
								}
								else
								{
									m_AvailableDirectoriesCallbacks.Remove( hashCode );
									// Dropping the last watcher also discards the cache, so the
									// next GetAvailableDirectories call fetches from the server.
									m_CachedAvailableDirectories = null;
								}
							}

							success = true;
						}
					}
					catch( Exception e )
					{
					    SetLastError( e );
					}
				}
				return success;
			}
		}

		public bool GetDirectoryRows( GetRowsParameters p_Params, 
			out DirectoryResult p_DirectoryResult,
			out DirectoryContact[] p_Contacts,
			out bool p_MoreRows )
		{
			using( TraceTopics.ClientLibSession.scope( "GetDirectoryRows" ) )
			{
				// The out values are preset to GENERAL_FAILURE, null and false, so callers get
				// defined results when BeginGetDirectoryRows returns null and EndGetDirectoryRows
				// is skipped.
				p_DirectoryResult = DirectoryResult.GENERAL_FAILURE;
				p_Contacts        = null;
				p_MoreRows        = false;

				bool res = false;

				IAsyncResult result =
					BeginGetDirectoryRows( p_Params, null, null );
				if( null != result )
				{
					res = EndGetDirectoryRows( out p_DirectoryResult,
						out p_Contacts, out p_MoreRows, result );
				}

				return res;
			}
		}
	}
}
