using System;

namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    /// <summary>Fetches a view definition (XML) from the server in the background.</summary>
    public interface IAsyncViewDefinitionRetriever
    {
        event EventHandler<ViewDefinitionRetrieverEventArgs> RetrievalComplete;
        void RetrieveAsync();
    }
}
