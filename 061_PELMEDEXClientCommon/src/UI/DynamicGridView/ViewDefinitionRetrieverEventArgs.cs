using System;

namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    public class ViewDefinitionRetrieverEventArgs : EventArgs
    {
        public ViewDefinitionRetrieverEventArgs(string viewDefinitionXml) { ViewDefinitionXml = viewDefinitionXml; }
        public string ViewDefinitionXml { get; private set; }
    }
}
