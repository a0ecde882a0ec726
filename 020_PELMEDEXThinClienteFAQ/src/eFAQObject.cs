using System;
using System.Text;

using PELMEDEX.IceLib.EFaq;

namespace PELMEDEX.ThinClient.eFAQ
{
    /// <summary>
    /// Simple class to encapsulate a EFaqObject.
    /// </summary>
    public class eFAQObject
    {
        /// <summary>
        /// Both fields may stay null; GetInsertText returns empty text when there is no entry.
        /// </summary>
        private EFaqEntry _eFAQEntry;
        private EFaqServer _eFAQServer;

        /// <summary>
        /// Gets/Sets Entry
        /// </summary>
        public EFaqEntry Entry
        {
            get { return _eFAQEntry; }
            set { _eFAQEntry = value; }
        }

        /// <summary>
        /// Gets/Sets Server
        /// </summary>
        public EFaqServer Server
        {
            get { return _eFAQServer; }
            set { _eFAQServer = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public eFAQObject()
        {
        }

        /// <summary>
        /// Constructor used by Ask eFAQ control to display search results
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="type"></param>
        public eFAQObject(EFaqEntry entry, EFaqInsertType type)
        {
            try
            {
                _eFAQEntry = entry;
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQObject ctor() threw an exception");
            }
        }

        /// <summary>
        /// Called to get text for inserting into recip/e-mail edit window based on insert type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>        
        public string GetInsertText(EFaqInsertType type)
        {
            StringBuilder insertText = new StringBuilder();

            try
            {
                if (_eFAQEntry == null)
                    return string.Empty;

                // If Query is valid and flag is set
                if ((type & EFaqInsertType.Question) != 0)
                {
                    insertText.Append(eFAQStrings.QUESTION_PREFIX);
                    insertText.Append(_eFAQEntry.QuestionAsPlainText);
                }

                // If Answer is valid and flag is set
                if ((type & EFaqInsertType.Answer) != 0)
                {
                    // The separator goes in only when text already exists, so a single selected
                    // part has no leading blank lines.
                    if (insertText.Length > 0)
                    {
                        insertText.Append(Environment.NewLine);
                        insertText.Append(Environment.NewLine);
                    }
                    insertText.Append(_eFAQEntry.AnswerAsPlainText);
                }

                // If QueryID is valid and flag is set
                if ((type & EFaqInsertType.QueryID) != 0)
                {
                    if (insertText.Length > 0)
                    {
                        insertText.Append(Environment.NewLine);
                        insertText.Append(Environment.NewLine);
                    }
                    insertText.Append(_eFAQEntry.Id);
                }
            }
            catch (Exception ex)
            {
                TraceTopics.eFAQ.exception(ex, "eFAQObject.UpdateInsertText threw exception");
                // Any failure returns empty text rather than a partial insert.
                return string.Empty;
            }

            return insertText.ToString();
        }

    }
}
