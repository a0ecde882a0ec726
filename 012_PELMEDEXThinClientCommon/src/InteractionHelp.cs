/*
 * Static helpers that look up a localized help file name through HelpUtils.GetLocalizedHelpFile
 * and open it with the WinForms Help class. The overloads differ only in what they pass through: a
 * keyword, a navigator, a navigator with a parameter, or a numeric topic id taken from HelpIds.
 * Every method does nothing when no file name comes back. The ShowHelp overloads log a null parent
 * form and still go on. They log any exception thrown by Help instead of letting it reach the
 * caller.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms.Help;

namespace PELMEDEX.ThinClient.Common
{

	public class InteractionHelp
	{
		
		// Constructor - prevent creating an instance of this class
		private InteractionHelp() { }

		#region Help Display Helper Methods

		/// <summary>
		/// Unlike the ShowHelp overloads, a null form here is not logged; the method simply does
		/// nothing.
		/// </summary>
		public static void ShowHelpIndex( Control form, string name )
		{			
			string fileName = HelpUtils.GetLocalizedHelpFile(name);

			if( form != null && !String.IsNullOrEmpty(fileName) )
			{
				Help.ShowHelpIndex(form, fileName);
			}
		}
		
		public static void ShowHelp( Control form, string name )
		{
			// A null form is only logged. Execution continues and Help.ShowHelp is still called
			// with it.
			if( form == null )
				TraceTopics.Common.error ("InteractionHelp.ShowHelp null parent form");

			string fileName = HelpUtils.GetLocalizedHelpFile(name);

			if( !String.IsNullOrEmpty(fileName) )
			{
				try
				{
					Help.ShowHelp(form, fileName);
				}
				catch (Exception e)
				{
					TraceTopics.Common.exception (e, "InteractionHelp.ShowHelp(Control, string)");
				}
			}
		}

		public static void ShowHelp( Control form, string name, string keyword )
		{
			if( form == null )
				TraceTopics.Common.error ("InteractionHelp.ShowHelp null parent form");

			string fileName = HelpUtils.GetLocalizedHelpFile(name);

			if( !String.IsNullOrEmpty(fileName) )
			{
				try
				{
					Help.ShowHelp(form, fileName, keyword);
				}
				catch (Exception e)
				{
					TraceTopics.Common.exception (e, "InteractionHelp.ShowHelp(Control, string, string)");
				}
			}
		}

		public static void ShowHelp( Control form, string name, HelpNavigator navigator )
		{
			if( form == null )
				TraceTopics.Common.error ("InteractionHelp.ShowHelp null parent form");

			string fileName = HelpUtils.GetLocalizedHelpFile(name);

			if( !String.IsNullOrEmpty(fileName) )
			{
				try
				{
					Help.ShowHelp(form, fileName, navigator);
				}
				catch (Exception e)
				{
					TraceTopics.Common.exception (e, "InteractionHelp.ShowHelp(Control, string, HelpNavigator)");
				}
			}
		}

		public static void ShowHelp( Control form, string name, HelpNavigator command, object parameter )
		{
			if( form == null )
				TraceTopics.Common.error ("InteractionHelp.ShowHelp null parent form");

			string fileName = HelpUtils.GetLocalizedHelpFile(name);

			if( !String.IsNullOrEmpty(fileName) )
			{
				try
				{
					Help.ShowHelp(form, fileName, command, parameter);
				}
				catch (Exception e)
				{
					TraceTopics.Common.exception (e, "InteractionHelp.ShowHelp(Control, string, HelpNaviagtor, object)");
				}
			}
		}

		public static void ShowHelp( Control form, string name, HelpIds helpId )
		{
			if( form == null )
				TraceTopics.Common.error ("InteractionHelp.ShowHelp null parent form");

			string fileName = HelpUtils.GetLocalizedHelpFile(name);

			if( !String.IsNullOrEmpty(fileName) )
			{
				try
				{
					// The enum value is sent as a TopicId in decimal text, so ChatForm (4) opens
					// topic "4" and None would send "-1".
					Help.ShowHelp(form, fileName, HelpNavigator.TopicId, ((int)helpId).ToString());
				}
				catch (Exception e)
				{
					TraceTopics.Common.exception (e, "InteractionHelp.ShowHelp(Control, string, HelpIds)");
				}
			}
		}

		#endregion
		
		public enum HelpIds
		{
			None = -1,
			UseCallToolbar = 1,
			TipsAndTricks,
			OperatorTips,
			ChatForm,
			EmailForm,
			CallbackForm,
			ChangePassword,
			StartConfigEdConnection,
			StartConfigEdOptions,
			/// <summary>
			/// The explicit 11 leaves 10 unused and restarts the implicit count, so the next three
			/// members are 12, 13 and 14.
			/// </summary>
			SendTextMessage = 11,
			SendTextMessageToMultipleNumbers,
			SendTextMessageToWorkgroupDirectories,
			InteractionQueue,
		}
	}
}
