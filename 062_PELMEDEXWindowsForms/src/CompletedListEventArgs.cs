/*
 * Carries a provider's completions with the text they were looked up for, so receivers can drop
 * stale results; a null list is stored as empty.
 */
using System;
using System.Collections.Generic;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>The completions found for LookupText.</summary>
    public class CompletedListEventArgs : EventArgs
    {
        public CompletedListEventArgs(List<ReturnedValue> list, string lookupText) { List = list ?? new List<ReturnedValue>(); LookupText = lookupText; }
        public List<ReturnedValue> List { get; private set; }
        public string LookupText { get; private set; }
    }
}
