using System.Collections.ObjectModel;
using System.Drawing;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>A page of a ConfigurationForm, with its child pages.</summary>
    public interface IPropertyProvider
    {
        string Name { get; }
        Image Image { get; }
        PropertyPage Page { get; }
        Collection<IPropertyProvider> Children { get; }
        /// <summary>Keeps the values shown on the page; called when the user presses OK.</summary>
        void CommitChanges();
    }
}
