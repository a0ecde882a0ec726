/*
 * Enumerations shared by the eFAQ UI. EFaqInsertType is a bit-flag set in which QuestionAndAnswer
 * (0x03) and All (0x07) combine the single bits.
 */
using System;

namespace PELMEDEX.ThinClient.eFAQ
{
    #region Enums
    public enum QueryEFaqErrors
    {
        None,
        NoSelectedFAQs,
        NoQuestion,
        Exception
    }

    public enum eFAQInteractionFormType
    {
        Generic,
        Properties,
        Chat,
        Email,
        Callback
    }
    #endregion

    #region Flags
    [Flags]
    public enum EFaqInsertType
    {
        None = 0x00,
        Question = 0x01,
        Answer = 0x02,
        QueryID = 0x04,
        QuestionAndAnswer = 0x03,
        All = 0x07
    }
    #endregion
}
