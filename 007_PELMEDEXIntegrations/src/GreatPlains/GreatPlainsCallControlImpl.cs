/*
 * Drives Great Plains from the telephony client by building Sanscript text and running it through
 * one lazily obtained callback object. The toolbar methods (login info, button visibility and
 * state, caller ID) send fixed procedure calls under one product id. PopInteraction reads the
 * interaction's attributes and then does one of two things: it opens a form and window, sets
 * fields, moves focus and runs scripts, or it opens a card or transaction list with an optional
 * find. Every Sanscript call goes through ExecuteSanscript, SetDataValue or MoveToField. All three
 * share the single m_Callback, which RegisterCallback sets or which is otherwise taken from the
 * running Dynamics application.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Threading;

using PELMEDEX.ThinClient;
using PELMEDEX.ThinClient.ClientLib;


namespace PELMEDEX.Integrations.GreatPlains
{
	/// <summary>
	/// Implements ICallControlImpl for the app name returned by GetAppName. Instances hold only the
	/// callback and three regexes; all other state is static.
	/// </summary>
	[ComVisible(false)]
	internal class GreatPlainsCallControlImpl : ICallControlImpl
	{
		/// <summary>
		/// Product id for every toolbar and login script. Pop scripts use the id from the
		/// interaction attribute instead, and list pops run under 0.
		/// </summary>
		const short s_MinevelProductId = 4363;

		/// <summary>
		/// Form that owns the toolbar commands enabled, disabled and relabelled in SetLoginInfo.
		/// </summary>
		const string s_CommandForm = @"Command_PELMEDEX";
		const string s_AppName = @"GreatPlains";
		const string s_CommandLoginInfo = @"PELMEDEX_Login_Info";
		const string s_CommandInteractionInfo = @"PELMEDEX_Interaction_Info";
		const string s_CommandDialpad = @"PELMEDEX_Dialpad";
		const string s_CommandUpdateToolbar = @"UpdateToolbar";

		/// <summary>
		/// Loaded once when the type initializes, so later lookups reuse these strings.
		/// </summary>
		static string s_NoCallerInfo = Localization.LoadString("NO_CALLER_INFO");
		static string s_NotConnected = Localization.LoadString("NOT_CONNECTED");

		/// <summary>
		/// Interaction attribute names read by PopInteraction. The FieldName, FieldValue and Action
		/// entries without a digit are prefixes to which 1..n is appended.
		/// </summary>
		static string s_AttributeGreatPlainsProductId = @"Eic_GreatPlainsProductId";
		static string s_AttributeGreatPlainsForm = @"Eic_GreatPlainsForm";
		static string s_AttributeGreatPlainsCardList = @"Eic_GreatPlainsCardList";
		static string s_AttributeGreatPlainsTrxList = @"Eic_GreatPlainsTransactionList";
		static string s_AttributeGreatPlainsListFindText = @"Eic_GreatPlainsListFindText";
		static string s_AttributeGreatPlainsWindow = @"Eic_GreatPlainsWindow";
		static string s_AttributeGreatPlainsFieldName = @"Eic_GreatPlainsFieldName";
		static string s_AttributeGreatPlainsFieldValue = @"Eic_GreatPlainsFieldValue";
		static string s_AttributeGreatPlainsFieldName1 = @"Eic_GreatPlainsFieldName1";
		static string s_AttributeGreatPlainsFieldValue1 = @"Eic_GreatPlainsFieldValue1";
		static string s_AttributeGreatPlainsFieldCount = @"Eic_GreatPlainsFieldCount";
		static string s_AttributeGreatPlainsAction = @"Eic_GreatPlainsAction";
		static string s_AttributeGreatPlainsAction1 = @"Eic_GreatPlainsAction1";
		static string s_AttributeGreatPlainsActionCount = @"Eic_GreatPlainsActionCount";

		/// <summary>
		/// Returned as is by GetWatchedAttributes. Only the first numbered field and action are
		/// listed, so entries 2..n are read with QueryAttribute rather than QueryWatchedAttribute.
		/// </summary>
		static string[] s_GreatPlainsWatchedAttributes = new string[] {
			s_AttributeGreatPlainsProductId,
			s_AttributeGreatPlainsForm,
			s_AttributeGreatPlainsCardList,
			s_AttributeGreatPlainsTrxList,
			s_AttributeGreatPlainsListFindText,
			s_AttributeGreatPlainsWindow,
			s_AttributeGreatPlainsFieldName1,
			s_AttributeGreatPlainsFieldValue1,
			s_AttributeGreatPlainsFieldCount,
			s_AttributeGreatPlainsAction1,
			s_AttributeGreatPlainsActionCount
			};

		/// <summary>
		/// Static constructor to force remote assembly loading
		/// </summary>
		static GreatPlainsCallControlImpl()
		{
			Trace.WriteLine("GreatPlainsCallControlImpl..cctor");
			// Runs once per AppDomain before the type is first used, so the resolver is attached
			// before any member touches types from assemblies it has to find.
			Thread.GetDomain().AssemblyResolve +=
				new ResolveEventHandler(RemoteAssemblyResolver.ResolveAssemblyHandler);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public GreatPlainsCallControlImpl()
		{
			Trace.WriteLine("GreatPlainsCallControlImpl..ctor");
		}

		#region Interface Methods

		/// <summary>
		/// Perform custom actions from Session Manager, we deal with all that in Sanscript
		/// </summary>
		/// <param name="p_Command">Session Manager command to perform a custom action</param>
		public void PerformCustomAction(string p_Command, Session p_Session)
		{
			// Only traces the command; the body does nothing else.
			using (TraceTopics.GreatPlains.scope( "PerformCustomAction({})", p_Command ))
			{
			}
		}

		/// <summary>
		/// Update the Login Info Toolbar Button
		/// </summary>
		/// <param name="p_Connected">Connected</param>
		/// <param name="p_Session">Session</param>
		public void UpdateLoginInfo(bool p_Connected, Session p_Session)
		{
			using (TraceTopics.GreatPlains.scope( "UpdateLoginInfo(p_Connected={}, p_Sesison={})", p_Connected, TraceSession( p_Session ) ))
			{
				string l_DisplayName;
				bool l_Enabled;

				// Starts from the disconnected label and disabled state. A null session counts as
				// disconnected even when p_Connected is true.
				l_DisplayName = s_NotConnected;
				l_Enabled = false;
				if ( p_Connected && p_Session != null )
				{
					l_DisplayName = p_Session.UserId;
					l_Enabled = true;
				}
				SetLoginInfo( l_DisplayName, l_Enabled );
			}
		}

		/// <summary>
		/// Sends two scripts. The first enables or disables the three toolbar commands. The second
		/// gets the login command's tag and sets its display name. Both branches assign the same
		/// s_MinevelProductId, so both scripts run under it.
		/// </summary>
		public void SetLoginInfo(string p_DisplayName, bool p_Enabled )
		{
			int l_ProductId;

			StringBuilder l_SBCommandText = new StringBuilder();

			l_SBCommandText.AppendFormat( "local integer tag;\n" );
			
			if (p_Enabled)
			{
				l_ProductId = s_MinevelProductId;
				ExecuteSanscript( (short)l_ProductId, string.Format( @"enable command {1} of form {0}, command {2} of form {0}, command {3} of form {0};",
					s_CommandForm, s_CommandLoginInfo, s_CommandInteractionInfo, s_CommandDialpad ));
			}else
			{
				l_ProductId = s_MinevelProductId;
				ExecuteSanscript( (short)l_ProductId, string.Format( @"disable command {1} of form {0}, command {2} of form {0}, command {3} of form {0};",
					s_CommandForm, s_CommandLoginInfo, s_CommandInteractionInfo, s_CommandDialpad ));
			}
			l_SBCommandText.AppendFormat( "tag = Command_GetTag(command {0} of form {1});\n",
				s_CommandLoginInfo, s_CommandForm );

			// Double quotes in the name become single quotes, so the display name cannot end the
			// Sanscript string literal early.
			l_SBCommandText.AppendFormat( "Command_SetStringProperty(tag, COMMAND_PROP_DISPLAY_NAME, \"{0}\");\n",
				EscapeSanscriptString( p_DisplayName ) );
			ExecuteSanscript( (short)l_ProductId, l_SBCommandText.ToString() );
		}

		/// <summary>
		/// Pop into a Great Plains form and/or window
		/// </summary>
		/// <param name="p_Session">Session</param>
		/// <param name="p_Interaction">Interaction</param>
		public bool PopInteraction(Session p_Session, Interaction p_Interaction)
		{
			bool l_Result;

			using (TraceTopics.GreatPlains.scope( "PopInteraction(p_Sesison={},p_Interaction={})", TraceSession( p_Session ), TraceInteraction( p_Interaction ) ))
			{
				// Stays false unless a pop branch runs to its end. Any exception from attribute
				// queries, number parsing or script calls is traced by the catch and leaves it
				// false.
				l_Result = false;
				try
				{
					//
					//  Get the interaction attributes from the server
					//
					string l_ProductIdText = null;
					p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsProductId, out l_ProductIdText );
					// An empty attribute gives product 0. Non-numeric text throws and ends the pop
					// through the catch.
					short l_ProductId = (l_ProductIdText == string.Empty) ? (short)0 : Convert.ToInt16(l_ProductIdText);

					string l_Form = null;
					p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsForm, out l_Form );
					// Quoted once up front because every qualified field name built later embeds
					// it, e.g. Customer Maintenance becomes 'Customer Maintenance'.
					string l_QuotedForm = QuoteName(l_Form);

					string l_CardList = null;
					p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsCardList, out l_CardList );
					
					string l_TransactionList = null;
					p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsTrxList, out l_TransactionList );
					
					//
					//  Pop the requested form if one was provided
					//

					if ( l_Form != null && l_Form.Length > 0 )
					{
						//
						//  Pop Form, Window, and Fields
						//
						
						string l_Window = null;
						// The form takes precedence over the card list, and the card list over the
						// transaction list; only the first non-empty one is popped. An empty
						// window falls back to the form name, so a form whose main window shares
						// its name needs no window attribute.
						p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsWindow, out l_Window );
						if ( l_Window == string.Empty )
						{
							TraceTopics.GreatPlains.note("Window was empty, assign with Form");
							l_Window = l_Form;
						}
						string l_QuotedWindow = QuoteName(l_Window);
						
						string l_FieldCountText = null;
						p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsFieldCount, out l_FieldCountText );
						// A count of zero or an empty count means only Name1/Value1 are checked.
						// Otherwise fields 1..count are read and blank names are skipped.
						int l_FieldCount = (l_FieldCountText == string.Empty) ? 0 : Convert.ToInt32(l_FieldCountText);
						// Keys are fully qualified quoted names such as 'Name' of window 'Main' of
						// form 'Main'. A later SET action must resolve to the same key. A repeated
						// name keeps the last value.
						HybridDictionary l_FieldAndValues = new HybridDictionary(/*bool caseInsensitive*/false);
						if (l_FieldCount == 0)
						{
							TraceTopics.GreatPlains.note("Field count is zero. Check for Name1, Value1");
							string l_Name1 = string.Empty;
							string l_Value1 = string.Empty;
							p_Session.QueryWatchedAttribute(p_Interaction, s_AttributeGreatPlainsFieldName1, out l_Name1);
							p_Session.QueryWatchedAttribute(p_Interaction, s_AttributeGreatPlainsFieldValue1, out l_Value1);
							if ( l_Name1.Length > 0 )
							{
								TraceTopics.GreatPlains.note("Fould Name1={}, Value1={}", l_Name1, l_Value1);
								l_FieldCount = 1;
								// Qualified before storing so the key matches what QuoteFieldName
								// produces for SET targets.
								l_Name1 = QuoteFieldName(l_Name1, l_QuotedWindow, l_QuotedForm);
								l_FieldAndValues[l_Name1] = l_Value1;
							}
						} else
						{
							for (int i = 1; i <= l_FieldCount; i++)
							{
								// For example, i = 2 reads Eic_GreatPlainsFieldName2 and
								// Eic_GreatPlainsFieldValue2.
								string l_Name = s_AttributeGreatPlainsFieldName + i.ToString();
								string l_Value = s_AttributeGreatPlainsFieldValue + i.ToString();
							
								string l_FieldName = null;
								p_Session.QueryAttribute( p_Interaction, l_Name, out l_FieldName );

								string l_FieldValue = null;
								p_Session.QueryAttribute( p_Interaction, l_Value, out l_FieldValue );

								if (l_FieldName.Length > 0)
								{
									l_FieldName = QuoteFieldName(l_FieldName,l_QuotedWindow,l_QuotedForm);
									l_FieldAndValues[l_FieldName] = l_FieldValue;
								}
							}
						}

						string l_ActionCountText = null;
						p_Session.QueryWatchedAttribute(p_Interaction, s_AttributeGreatPlainsActionCount, out l_ActionCountText);
						int l_ActionCount = (l_ActionCountText == string.Empty) ? 0 : Convert.ToInt32(l_ActionCountText); 
						// Sized from the count so the numbered loop below can fill slots
						// 0..count-1 directly.
						string[] l_Actions = new string[l_ActionCount];
						if (l_ActionCount == 0)
						{
							TraceTopics.GreatPlains.note("Action count is zero. Check for Action1");
							string l_Action1 = string.Empty;
							p_Session.QueryWatchedAttribute(p_Interaction, s_AttributeGreatPlainsAction1, out l_Action1);
							if ( l_Action1.Length > 0 )
							{
								TraceTopics.GreatPlains.note("Found Action1");
								l_Actions = new string[] {l_Action1};
							}else if (l_FieldAndValues.Count > 0)
							{
								TraceTopics.GreatPlains.note("Didn't find any actions, but have {} Field(s)",l_FieldAndValues.Count);
								// When no actions are given, every collected field gets a SET
								// action. The key is already fully qualified and quoted.
								// QuoteFieldName later splits it back into three quoted parts,
								// leaves them unchanged and rebuilds the identical key, so the
								// dictionary lookup succeeds.
								l_Actions = new string[l_FieldAndValues.Count];
								int i = 0;
								foreach( string l_FieldName in l_FieldAndValues.Keys )
								{
									l_Actions[i] = string.Format("SET:{0}",l_FieldName);
									TraceTopics.GreatPlains.verbose("Auto adding Action:{}",l_Actions[i]);
									i++;
								}								
							}
						} else
						{
							for (int i = 1; i <= l_ActionCount; i++)
							{
								string l_Name = s_AttributeGreatPlainsAction + i.ToString();
								// Action number i goes into slot i-1.
								p_Session.QueryAttribute(p_Interaction, l_Name, out l_Actions[i-1]);
							}
						}

						TraceTopics.GreatPlains.status( @"Popping Form: Form={}, Window={}", 
							l_Form, l_Window );
						// The field and action summary is only built when note-level tracing is
						// on.
						if ( TraceTopics.GreatPlains.should_trace(I3Trace.TraceLevel_Note) )
						{
							StringBuilder l_Notes = new StringBuilder();
							l_Notes.Append("Popping Form: Fields=[");
							foreach( DictionaryEntry de in l_FieldAndValues )
							{
								l_Notes.AppendFormat("{0}={1},",(string)de.Key,(string)de.Value);
							}
							l_Notes.Append("], Actions=[");
							foreach (string l_Action in l_Actions)
							{
								l_Notes.AppendFormat("{0},",l_Action);
							}
							l_Notes.Append("]");
							TraceTopics.GreatPlains.note( @"{}", l_Notes.ToString() );
						}

						//
						//  Bring Great Plains to the front
						//
						PopHelper.PopProcessMainWindow();
						
						//
						//  Pop the form and/or window
						//
						StringBuilder l_SBCommandText = new StringBuilder();
						// The form is always opened. The window line is added whenever the window
						// name is non-empty.
						l_SBCommandText.AppendFormat(@"open form {0};{1}", l_QuotedForm, Environment.NewLine);
						if ( l_Window.Length > 0)
						{
							//
							//  NOTE: We don't need to open windows with list forms
							//
							l_SBCommandText.AppendFormat(@"open window {0} of form {1};{2}", l_QuotedWindow, l_QuotedForm, Environment.NewLine);
						}

						//
						// Great Plains windows the move into place. Need to wait for this before we
						// move fields and whatever around in the window.
						//
						ExecuteSanscript( l_ProductId, l_SBCommandText.ToString() );
						
						//
						//  Execute other actions
						//
						char[] colonSeparator = new char[] {':'};
						// Runs after the open script so the form and window exist before fields
						// are set or focused. Each action is VERB:target, split at the first colon
						// only, so targets may contain colons. Verbs are compared
						// case-insensitively. Text without a colon is skipped silently, and
						// unknown verbs only log a warning.
						for (int i = 0; i < l_Actions.Length; i++)
						{
							string l_Action = l_Actions[i];
							string[] l_ActionAndTarget = l_Action.Split( colonSeparator, 2 );
							if (l_ActionAndTarget!=null && l_ActionAndTarget.Length == 2)
							{
								if (string.Compare("MOVE",l_ActionAndTarget[0],true,CultureInfo.InvariantCulture) == 0)
								{
									// MOVE is qualified against the popped window and form unless
									// the target names its own, e.g. MOVE:Name of window Other
									// gives 'Name' of window 'Other' of form <form>. An empty
									// result is logged as a bad format.
									string l_Target = QuoteFieldName(l_ActionAndTarget[1],l_QuotedWindow,l_QuotedForm);
									if (l_Target != null && l_Target.Length > 0)
									{
										MoveToField(l_ProductId,l_Target);
									}
									else
									{
										TraceTopics.GreatPlains.warning("Bad Move format: {}", l_Action);
									}
								}
								else if (string.Compare("SET",l_ActionAndTarget[0],true,CultureInfo.InvariantCulture) == 0)
								{
									string l_FieldName = QuoteFieldName(l_ActionAndTarget[1],l_QuotedWindow,l_QuotedForm);
									// The value comes only from the collected fields. A SET whose
									// field was not listed, or whose value is empty, is logged and
									// not applied.
									string l_FieldValue = (string)l_FieldAndValues[l_FieldName];
									if (l_FieldValue != null && l_FieldValue.Length > 0)
									{
										SetDataValue(l_ProductId,l_FieldName,l_FieldValue);
									}
									else
									{
										TraceTopics.GreatPlains.warning("Bad Set format: {}", l_Action);
									}
								}
								else if (string.Compare("RUN",l_ActionAndTarget[0],true,CultureInfo.InvariantCulture) == 0)
								{
									// The RUN target is qualified like a field, so a script name
									// is resolved against the popped window unless it names one.
									string l_ScriptName = QuoteFieldName(l_ActionAndTarget[1],l_QuotedWindow,l_QuotedForm);
									string l_FinalScript = string.Format(@"run script {0};",l_ScriptName);
									ExecuteSanscript(l_ProductId,l_FinalScript);
								}
								else
								{
									TraceTopics.GreatPlains.warning("Unknown Action: {}", l_Action);
								}
							}
						}
						// The form and window script is run a second time after the actions, and
						// its outcome is what PopInteraction returns. The results of the
						// individual actions do not affect it.
						l_Result = ExecuteSanscript( l_ProductId, l_SBCommandText.ToString() );
					} else if ( l_CardList != null && l_CardList.Length > 0 )
					{
						//
						//  Pop the card list form
						//

						//
						//  Bring Great Plains to the front
						//
						PopHelper.PopProcessMainWindow();

						//
						//  View the card list
						//
						string l_FindText = null;
						// Find text comes from the same attribute for both list kinds.
						p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsListFindText, out l_FindText );
						TraceTopics.GreatPlains.status( @"Popping CardList: List={}, FindText={}", 
							l_CardList, l_FindText );
						l_Result = PopCardList( l_ProductId, l_CardList, l_FindText );
					} else if ( l_TransactionList != null && l_TransactionList.Length > 0 )
					{
						//
						//  Pop the transaction list form
						//

						//
						//  Bring Great Plains to the front
						//
						PopHelper.PopProcessMainWindow();

						//
						//  View the transaction list
						//
						string l_FindText = null;
						p_Session.QueryWatchedAttribute( p_Interaction, s_AttributeGreatPlainsListFindText, out l_FindText );
						TraceTopics.GreatPlains.status( @"Popping TrxList: List={}, FindText={}", 
							l_TransactionList, l_FindText );
						l_Result = PopTrxList( l_ProductId, l_TransactionList, l_FindText );
					} else
					{
						TraceTopics.GreatPlains.warning( @"Missing {}, {}, or {}",
							s_AttributeGreatPlainsForm, s_AttributeGreatPlainsCardList, s_AttributeGreatPlainsTrxList );
					}
				} catch ( Exception l_Exception )
				{
					TraceTopics.GreatPlains.exception(l_Exception,"PopInteraction");
				}
			}
			return l_Result;
		}

		/// <summary>
		/// Opens syCardList and asks it to list the given form's cards for p_ProductId. Only if
		/// that succeeds and find text was given does it fill 'Find Text' and run the find script.
		/// Both scripts run under product 0, with the target product passed as an argument instead.
		/// </summary>
		private bool PopCardList( short p_ProductId, string p_List, string p_FindText )
		{
			bool l_Result = false;
			//
			//  Show the specified card list.
			//
			string l_List = QuoteName( p_List );
			// Quoted before the emptiness check below. QuoteValue reads Length, so p_FindText must
			// be non-null here.
			string l_FindText = QuoteValue( p_FindText );
			
			StringBuilder l_SBCommandText = new StringBuilder();
			l_SBCommandText.AppendFormat( @"open form 'syCardList';{0}",  Environment.NewLine );
			l_SBCommandText.AppendFormat( @"call OpenList of form 'syCardList', resourceid(form {0}), {1};{2}",
				l_List, p_ProductId, Environment.NewLine );

			l_Result = ExecuteSanscript( 0, l_SBCommandText.ToString() );
			
			if ( p_FindText != null && p_FindText.Length > 0 )
			{
				if ( l_Result )
				{
					//
					//  Find the card in the list.
					//
					l_SBCommandText = new StringBuilder();
					l_SBCommandText.AppendFormat( @"'Find Text' of window 'CardList' of form 'syCardList' = {0};{1}",
						l_FindText, Environment.NewLine );
					l_SBCommandText.AppendFormat( @"run script '(L) Find Now' of window 'CardList' of form 'syCardList';{0}", Environment.NewLine );
					l_Result = ExecuteSanscript( 0, l_SBCommandText.ToString() );
				}
			}
			return l_Result;
		}

		/// <summary>
		/// Same two-step flow as PopCardList, against syTrxList. Its OpenList takes two further
		/// arguments, 0 and an empty string, and its find button script has a different name.
		/// </summary>
		private bool PopTrxList( short p_ProductId, string p_List, string p_FindText )
		{
			bool l_Result = false;
			//
			//  Show the specified transaction list.
			//
			string l_List = QuoteName( p_List );
			string l_FindText = QuoteValue( p_FindText );
			
			StringBuilder l_SBCommandText = new StringBuilder();
			l_SBCommandText.AppendFormat( @"open form 'syTrxList';{0}",  Environment.NewLine );
			l_SBCommandText.AppendFormat( @"call OpenList of form 'syTrxList', resourceid(form {0}), {1}, 0, """";{2}",
				l_List, p_ProductId, Environment.NewLine );

			l_Result = ExecuteSanscript( 0, l_SBCommandText.ToString() );
			
			if ( p_FindText != null && p_FindText.Length > 0 )
			{
				if ( l_Result )
				{
					//
					//  Find the card in the list.
					//
					l_SBCommandText = new StringBuilder();
					l_SBCommandText.AppendFormat( @"'Find Text' of window 'TrxList' of form 'syTrxList' = {0};{1}",
						l_FindText, Environment.NewLine );
					l_SBCommandText.AppendFormat( @"run script '(L) FindNowBtn' of window 'TrxList' of form 'syTrxList';{0}", Environment.NewLine );
					l_Result = ExecuteSanscript( 0, l_SBCommandText.ToString() );
				}
			}

			return l_Result;
		}
		
		/// <summary>
		/// Wraps a value in double quotes unless it is already wholly wrapped with no inner double
		/// quote. Inner double quotes become single quotes first. For example, VIA VAL becomes "VIA
		/// VAL", and an empty string stays empty.
		/// </summary>
		private string QuoteValue(string p_Value)
		{
			//
			//  NOTE: Double quotes are used to quote values, ie "VIA VAL"
			//
			if ( p_Value.Length > 0 && ! m_reQuotedValue.IsMatch(p_Value) )
			{
				p_Value = string.Format( @"""{0}""", EscapeSanscriptString( p_Value ) );
			}
			return p_Value;
		}
		
		/// <summary>
		/// Wraps a name in single quotes and drops any single quotes inside, unless it is already
		/// one single-quoted run. For example, Trial Balance gives 'Trial Balance', O'Neil gives
		/// 'ONeil', 'X' stays 'X', and an empty string stays empty.
		/// </summary>
		private string QuoteName(string p_Name)
		{
			//
			//  NOTE: Single quotes are used to quote names, ie 'Trial Balance'
			//
			if ( p_Name.Length > 0 && ! m_reQuotedName.IsMatch(p_Name) )
			{
				p_Name = string.Format( @"'{0}'", p_Name.Replace( "'", string.Empty ) );
			}
			return p_Name;
		}
		
		/// <summary>
		/// Splits on " of window " or " of form " in any case, quotes each part and fills the
		/// missing window and form from the defaults. For example, Name gives 'Name' of window
		/// &lt;window&gt; of form &lt;form&gt;, and Name of window Main gives 'Name' of window
		/// 'Main' of form &lt;form&gt;. An empty first part, or more than three parts, yields an
		/// empty string.
		/// </summary>
		private string QuoteFieldName(string p_Name, string p_QuotedWindow, string p_QuotedForm)
		{
			string[] l_Parts = m_reOfSep.Split(p_Name);
			for ( int i=0; i < l_Parts.Length; i++ )
			{
				l_Parts[i] = QuoteName(l_Parts[i]);
			}
			string l_Result = string.Empty;
			if ( l_Parts[0].Length == 0 ) 
			{
				// Skip Empty Field
				return l_Result;
			}
			switch (l_Parts.Length)
			{
				case 1:
					l_Result = string.Format( @"{0} of window {1} of form {2}",
						l_Parts[0], p_QuotedWindow, p_QuotedForm );
					break;
				case 2:
					l_Result = string.Format( @"{0} of window {1} of form {2}",
						l_Parts[0], l_Parts[1], p_QuotedForm );
					break;
				case 3:
					l_Result = string.Format( @"{0} of window {1} of form {2}",
						l_Parts[0], l_Parts[1], l_Parts[2] );
					break;
			}
			return l_Result;
		}

		/// <summary>
		/// Needs a space on both sides, so a word that merely contains window or form is never a
		/// split point.
		/// </summary>
		readonly Regex m_reOfSep = new Regex( @" of (?:window|form) ", RegexOptions.IgnoreCase|RegexOptions.CultureInvariant);
		/// <summary>
		/// These two match text already wrapped in one pair of quotes with no quote of that kind
		/// inside; QuoteName and QuoteValue leave such text unchanged.
		/// </summary>
		readonly Regex m_reQuotedName = new Regex( @"^'[^']+'$" );
		readonly Regex m_reQuotedValue = new Regex( @"^""[^""]+""$" );

		/// <summary>
		/// Update the button visibility
		/// </summary>
		/// <param name="p_Capabilities">Raw Interaction Capabilities</param>
		public void UpdateButtonVisibility(int p_Capabilities)
		{
			// Capabilities are traced in hex but passed to the script in decimal, e.g. 0x1F is
			// traced as 1f and sent as 31.
			using (TraceTopics.GreatPlains.scope( "UpdateButtonVisibility(p_Capabilities={})", Convert.ToString(p_Capabilities,16) ))
			{
				ExecuteSanscript( s_MinevelProductId, string.Format( @"call PELMEDEX_ShowToolbarButtons, {0};", p_Capabilities ));
			}
		}

		/// <summary>
		/// Update the button state
		/// </summary>
		/// <param name="p_Params">Button State Parameters</param>
		public void UpdateButtonState( ButtonStateParams p_Params )
		{
			using (TraceTopics.GreatPlains.scope( "UpdateButtonState(Capabilities={}, Held={}, Muted={}, Paused={}, Private={}, Recorded={}, Listening={})",
				Convert.ToString((int)p_Params.Capabilities,16),
				p_Params.Held, p_Params.Muted, p_Params.Paused, p_Params.Private, p_Params.Recorded, p_Params.Listening ))
			{
				// After Capabilities, the flags follow in the fixed order Held, Muted, Paused,
				// Private, Recorded, Listening, each as a Sanscript boolean.
				ExecuteSanscript( s_MinevelProductId, string.Format( @"call PELMEDEX_EnableToolbarButtons, {0}, {1}, {2}, {3}, {4}, {5}, {6};",
					p_Params.Capabilities,
					ToSanscriptBool(p_Params.Held),
					ToSanscriptBool(p_Params.Muted),
					ToSanscriptBool(p_Params.Paused),
					ToSanscriptBool(p_Params.Private),
					ToSanscriptBool(p_Params.Recorded),
					ToSanscriptBool(p_Params.Listening) ));
			}
		}

		static string ToSanscriptBool( bool b )
		{
			// bool.ToString gives True or False; lowering it yields true or false for Sanscript.
			return b.ToString().ToLower();
		}

		static string EscapeSanscriptString( string p_Text )
		{
			// Swaps double quotes for single quotes so the text fits inside a double-quoted
			// Sanscript literal; null passes through.
			return p_Text != null ? p_Text.Replace( "\"", "'" ) : p_Text;
		}

		/// <summary>
		/// Update Caller ID
		/// </summary>
		/// <param name="p_RemoteID">The Caller ID</param>
		/// <param name="p_RemoteName">The Caller Name</param>
		public void UpdateCallerID(string p_RemoteID, string p_RemoteName)
		{
			using (TraceTopics.GreatPlains.scope("UpdateCallerID(p_RemoteID={},p_RemoteName={})",p_RemoteID, p_RemoteName))
			{
				string l_Text;
				// If both are empty, the localized no-caller text is used. If one is empty, the
				// other is used alone. If both are set, the result is e.g. 5551234 - Front Desk.
				// Both arguments must be non-null because their lengths are read.
				if ((p_RemoteID.Length == 0) && (p_RemoteName.Length == 0))
				{
					l_Text = s_NoCallerInfo;
				}
				else
				{
					if ((p_RemoteID.Length == 0) || (p_RemoteName.Length == 0))
					{
						l_Text = string.Format("{0}{1}", p_RemoteID, p_RemoteName);
					}
					else
					{
						l_Text = string.Format("{0} - {1}", p_RemoteID, p_RemoteName);
					}
				}

				ExecuteSanscript( s_MinevelProductId, string.Format( @"call PELMEDEX_SetCallerID, ""{0}"";", EscapeSanscriptString( l_Text ) ));
			}
		}

		/// <summary>
		/// Called at initialization to get the list of attributes that we care about from the interaction
		/// </summary>
		/// <returns>Watched attributes</returns>
		public string[] GetWatchedAttributes()
		{
			// Returns the shared static array, not a copy, so a change made by a caller affects
			// every instance.
			return s_GreatPlainsWatchedAttributes;
		}

		/// <summary>
		/// Called at initialization to get the instance name we are managing
		/// </summary>
		/// <returns>Name of instance we are managing this supports monitoring multiple applications at once</returns>
		public string GetAppName()
		{
			return s_AppName;
		}

		/// <summary>
		/// Called at initialization to get a handle to a callback to use the core functionality
		/// </summary>
		/// <param name="p_Callback">Callback object</param>
		public void RegisterCallback(object p_Callback)
		{
			using (TraceTopics.GreatPlains.scope("RegisterCallback"))
			{
				TraceTopics.GreatPlains.status( "RegisterCallback: {}", p_Callback.ToString() );
				// Replaces any earlier callback, including one that GetCallback obtained on its
				// own.
				m_Callback = new ContinuumCallback(p_Callback);
			}
		}

		#endregion

		#region Interop & Callback Helper Code

		private IGreatPlainsCallback m_Callback;

		/// <summary>
		/// The first time no callback has been registered, fills m_Callback by attaching to the
		/// running COM object registered as Dynamics.Application. Later calls reuse it.
		/// </summary>
		private IGreatPlainsCallback GetCallback()
		{
			// Get core callback from local variable
			if (m_Callback == null)
			{
				// But if it isn't set initialize it based on the instance we are monitoring
				// First time we are called the apps callback would have been loaded

				// Attach to the running Dynamics App Doesn't work find if we are debugging GP
				object l_App = Marshal.GetActiveObject("Dynamics.Application");
				if (l_App == null)
					Debugger.Break();

				m_Callback = new ContinuumCallback(l_App);
			}
			return m_Callback;
		}

		/// <summary>
		/// Returns false when there is no callback; otherwise returns whatever the callback
		/// reports.
		/// </summary>
		private bool ExecuteSanscript( short p_ProductID, string p_Script )
		{
			using( TraceTopics.GreatPlains.scope("CallControl.ExecuteSanscript") )
			{
				// Ask for callback
				IGreatPlainsCallback l_Callback = GetCallback();

				// Check for callback
				if (l_Callback != null)
				{
					return l_Callback.ExecuteSanscript( p_ProductID, p_Script );
				}
				return false;
			}
		}

		/// <summary>
		/// Same pattern as ExecuteSanscript, passing a fully qualified field name and its value.
		/// </summary>
		private bool SetDataValue( short p_ProductID, string p_Field, string p_Value )
		{
			using( TraceTopics.GreatPlains.scope("CallControl.SetDataValue") )
			{
				// Ask for callback
				IGreatPlainsCallback l_Callback = GetCallback();

				// Check for callback
				if (l_Callback != null)
				{
					return l_Callback.SetDataValue( p_ProductID, p_Field, p_Value );
				}
				return false;
			}
		}

		/// <summary>
		/// Same pattern, moving focus to the fully qualified field.
		/// </summary>
		private bool MoveToField( short p_ProductID, string p_Field )
		{
			using( TraceTopics.GreatPlains.scope("CallControl.SetDataValue") )
			{
				// Ask for callback
				IGreatPlainsCallback l_Callback = GetCallback();

				// Check for callback
				if (l_Callback != null)
				{
					return l_Callback.MoveToField( p_ProductID, p_Field );
				}
				return false;
			}
		}

		#endregion

		#region Static Helper Methods

		static string TraceSession( Session p_Session )
		{
			// Used only in trace text, so a null session prints as null instead of throwing.
			return p_Session != null ? p_Session.GetSessionID().ToString() : "null";
		}

		static string TraceInteraction(Interaction p_Interaction)
		{
			return p_Interaction != null ? p_Interaction.ToString() : "null";
		}

		/// <summary>
		/// Exposes the toolbar product id to code outside this class.
		/// </summary>
		public static short MinevelProductId
		{
			get { return s_MinevelProductId; }
		}

		#endregion
	}
}
