using System;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>Looks up completions for typed text; answers through LookupEntryCompleted.</summary>
    public interface IAutoCompleteProvider
    {
        event EventHandler<CompletedListEventArgs> LookupEntryCompleted;
        void LookupEntry(string LookupText, int maxLookupEntries);
        object GetObjectForEntry(string LookupText);
        string Id { get; set; }
    }
}
