using System;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    ///   The class that holds the last known state of the Related Interactions control.
    /// </summary>
    [Serializable]
    public class RelatedInteractionsControlState
    {
        private bool _IsDetailsViewVisible;
        private int _SplitterPosition;
        
        /// <summary>
        ///   Constructs a <see cref="RelatedInteractionsControlState"/>.
        /// </summary>
        public RelatedInteractionsControlState()
        {
        }

        /// <summary>
        ///   Constructs a <see cref="RelatedInteractionsControlState"/>.
        /// </summary>
        /// <param name="isDetailsViewVisible">
        ///   Whether the details view is visible.
        /// </param>
        /// <param name="splitterPos">
        ///   The position of the splitter dividing the datagridview from the details view control.
        /// </param>
        public RelatedInteractionsControlState(bool isDetailsViewVisible, int splitterPos)
        {
            // SplitterPosition is stored as given, with no range check against the control's
            // current size.
            _IsDetailsViewVisible = isDetailsViewVisible;
            _SplitterPosition = splitterPos;
        }

        /// <summary>
        ///   Whether the details view is visible.
        /// </summary>
        public bool IsDetailsViewVisible
        {
            set
            {
                _IsDetailsViewVisible = value;
            }
            get
            {
                return _IsDetailsViewVisible;
            }
        }

        /// <summary>
        ///   The position of the splitter dividing the datagridview from the details view control.
        /// </summary>
        public int SplitterPosition
        {
            set
            {
                _SplitterPosition = value;
            }
            get
            {
                return _SplitterPosition;
            }
        }
    }
}
