/*
 * Declares the data a script page exposes to its viewer and the error values a page load can
 * report; PageLoadError's static helpers build and collect those errors.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.ProcessAutomation;

namespace PELMEDEX.ProcessAutomation.Forms.Types
{
    /// <summary>A script page to show for a work item: its controls and whose page it is.</summary>
    public interface IScriptPageData
    {
        WorkItemInteraction Interaction { get; }
        string PageInstanceId { get; }
        string Description { get; }
        PageControlListType ChildrenListType { get; }
        ReadOnlyCollection<object> Children { get; }
    }

    /// <summary>How a page's controls are described.</summary>
    public enum PageControlListType { Xaml }

    public enum PageLoadErrorCodes { SetDataException, PageNotFound, PageTimedOut, SecurityViolation }

    public class PageLoadError
    {
        public PageLoadError(PageLoadErrorCodes code, string messageId) { PageLoadErrorCode = code; MessageId = messageId; }
        public PageLoadErrorCodes PageLoadErrorCode { get; private set; }
        public string MessageId { get; private set; }

        /// <summary>
        /// The message id is the code's name; for example, PageNotFound gives "PageNotFound".
        /// </summary>
        public static PageLoadError CreateGeneralPageLoadError(PageLoadErrorCodes code) { return new PageLoadError(code, code.ToString()); }
        /// <summary>
        /// A null errors sequence adds nothing, but target must exist.
        /// </summary>
        public static void AppendErrorLists(List<PageLoadError> target, IEnumerable<PageLoadError> errors) { if (errors != null) target.AddRange(errors); }
        /// <summary>
        /// Wraps the list rather than copying it, so later additions to the list show through.
        /// </summary>
        public static ReadOnlyCollection<PageLoadError> ToReadOnlyCollection(List<PageLoadError> errors) { return errors.AsReadOnly(); }
    }
}
