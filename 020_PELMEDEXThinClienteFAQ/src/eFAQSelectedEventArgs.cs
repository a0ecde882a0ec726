namespace PELMEDEX.ThinClient.eFAQ
{
    /// <summary>
    /// Class represents the contract between the eFAQ control and any consumer that has registered a callback for its EFAQLinkItemSelected event
    /// </summary>
    public class eFAQSelectedEventArgs
    {
        private eFAQObject _eFAQResult;
        private EFaqInsertType _type;

        /// <summary>
        /// Constructor for eFAQSelectedEventArgs class.
        /// </summary>
        /// <param name="item"></param>
        public eFAQSelectedEventArgs(eFAQObject item, EFaqInsertType type)
        {
            _eFAQResult = item;
            // Type is kept apart from the result so the same entry can be inserted as question,
            // answer, ID or any mix.
            _type = type;
        }

        /// <summary>
        /// Gets/Sets Type
        /// </summary>
        public EFaqInsertType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Gets/Sets Property for the EFAQ link item
        /// </summary>
        public eFAQObject EFAQResult
        {
            get { return _eFAQResult; }
            set { _eFAQResult = value; }
        }

    }
}
