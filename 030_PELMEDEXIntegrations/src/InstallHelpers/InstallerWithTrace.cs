/*
 * Extends the framework Installer with logging that writes to the install context's log. Trace
 * formats text and forwards it. TraceException builds a multi-line report of an exception and up
 * to three of its inner exceptions, then sends it through Trace. Trace swallows its own failures,
 * so logging does not interrupt an install step.
 */
using System;
using System.Configuration.Install;
using System.Text;
using System.Windows.Forms;

namespace PELMEDEX.Integrations.InstallHelpers {
	public class InstallerWithTrace : Installer {

		public InstallerWithTrace() : base() {
		}

		protected void TraceException(Exception ex, string p_Message, params object[] p_Args) {

			string parameters = string.Format(p_Message, p_Args);

			TraceException(ex, parameters);

		}

		protected void TraceException(Exception ex, string p_Message) {

			StringBuilder b = new StringBuilder();
			b.AppendFormat("Exception: {0}{1}", p_Message, Environment.NewLine);

			AppendExceptionDescription(b, ex, "Top Exception");

			Exception e = ex.InnerException;
			int i;

			// Starts at 1 and stops before 4, so at most three inner exceptions are described
			// beyond the top one; deeper ones are dropped.
			for (i = 1; i < 4 && e != null; e = e.InnerException, i++) {
				AppendExceptionDescription(b, e, "Inner Exception " + i.ToString());
			}

			string message = b.ToString();

			Trace(message);
		}

		protected void AppendExceptionDescription(StringBuilder p_sb, Exception p_Exception, string p_ExceptionID) {

			// Argument 3 is the newline, so the ID, Type, Source and Message each land on their
			// own line.
			p_sb.AppendFormat("{3}{4}{3}Type={0}{3}Source={1}{3}Message={2}{3}", p_Exception.GetType().ToString(), p_Exception.Source, p_Exception.Message, Environment.NewLine, p_ExceptionID);
			if (p_Exception.StackTrace != null && p_Exception.StackTrace.Length > 0) {
				p_sb.AppendFormat("StackTrace:{0}{1}{0}", Environment.NewLine, p_Exception.StackTrace);
			}

		}

		protected void Trace(string p_Message, params object[] p_Args) {
			try {
				// A format error, such as braces in the message that do not match the arguments,
				// is caught and the message is dropped.
				string b = string.Format(p_Message, p_Args);
				Trace(b);
			} catch {
			} // I don't want suppressed stupid stuff to cause a goofy problem anatehr place in the code.
		}

		protected void Trace(string TraceStr) {
			try {
				// Context is set by the installation framework; if it is null here, the exception
				// is swallowed and nothing is logged.
				this.Context.LogMessage(TraceStr);
			} catch {
			} // I don't want suppressed stupid stuff to cause a goofy problem anatehr place in the code.
		}

	}
}
