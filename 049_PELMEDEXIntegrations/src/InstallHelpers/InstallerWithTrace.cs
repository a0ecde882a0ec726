using System;
using System.Text;
using System.Configuration.Install;

namespace PELMEDEX.Integrations.InstallHelpers
{
	/// <summary>
	/// Installer class that implements  a parameter-less constructor useful when you will not use installutil.exe.
	/// </summary>
	public class InstallerWithTrace : Installer
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public InstallerWithTrace() { }

		/// <summary>
		/// Traces an exception
		/// </summary>
		/// <param name="p_Message">User message to give some context</param>
		/// <param name="p_Args">Args to replace placeholders in p_Message</param>
		/// <param name="ex">Exception to trace</param>
		protected void TraceException( Exception ex, string p_Message, params object[] p_Args )
		{
			// If p_Args is empty and p_Message contains braces, string.Format throws here, unlike
			// the Trace overload which swallows format errors.
			string sMsg = string.Format( p_Message, p_Args );
			this.TraceException( ex, sMsg );
		}


		/// <summary>
		/// Traces an exception
		/// </summary>
		/// <param name="p_Message">Message to give some context</param>
		/// <param name="ex">Exception to trace</param>
		protected void TraceException( Exception ex, string p_Message )
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat( "Exception: {0}{1}",  p_Message, System.Environment.NewLine );
			AppendExceptionDescription( sb, ex, "Top Exception" );
			
			// Caps the trace at the top exception plus three inner ones, so a deep chain cannot
			// flood the install log.
			const int MaxExceptions = 4;
			Exception innerEx = ex.InnerException;
			// Index 1 is the first inner exception; the loop stops at index 3 or when the chain
			// ends, whichever comes first.
			for (
				int subExIdx = 1; 
				subExIdx < MaxExceptions && innerEx != null; 
				innerEx = innerEx.InnerException, subExIdx++
				)
			{
				AppendExceptionDescription( sb, innerEx, "Inner Exception " + subExIdx.ToString() );
			}

			string TraceStr = sb.ToString();
			this.Trace( TraceStr );
		}

		protected void AppendExceptionDescription( 
			StringBuilder p_sb, 
			Exception p_Exception,
			string p_ExceptionID
			)
		{
			// Placeholder {3} is the newline and {4} the label, so each block starts with a blank
			// line and then its label.
			p_sb.AppendFormat( 
				@"{3}{4}{3}" +
				@"Type={0}{3}" +
				@"Source={1}{3}" +
				@"Message={2}{3}",
				p_Exception.GetType().ToString(),
				p_Exception.Source,
				p_Exception.Message,
				System.Environment.NewLine,
				p_ExceptionID
				);

			// Exceptions that were never thrown have a null StackTrace, so that section is left
			// out.
			if( p_Exception.StackTrace != null && p_Exception.StackTrace.Length > 0 )
			{
				p_sb.AppendFormat( 
					"StackTrace:{0}{1}{0}", 
					System.Environment.NewLine, 
					p_Exception.StackTrace 
					);
			}
		}

		protected void Trace(
			string p_Message,
			params object[] p_Args
			)
		{
			// A bad format string or argument list must never break an install step, so any
			// exception is dropped.
			try
			{
				string sTraceMsg = string.Format( p_Message, p_Args );
				this.Trace( sTraceMsg );
			}
			catch { }
		}


		/// <summary>
		/// Method to trace installation messages.
		/// </summary>
		protected void Trace(string TraceStr) 
		{
			// Context can be null when the installer runs outside an install context; logging
			// failures are ignored for the same reason.
			try
			{
				Context.LogMessage( TraceStr );
			}
			catch
			{
			}
		}
	}
}
