// Stand-in for the Infragistics controls (Infragistics.Win): lets an owner change the UI elements a control builds.
namespace Infragistics.Win
{
    public interface IUIElementCreationFilter
    {
        /// <summary>Called after the element's children were built: the filter may change them.</summary>
        void AfterCreateChildElements(UIElement parent);
        /// <summary>Called before the children are built: true means the filter built them itself.</summary>
        bool BeforeCreateChildElements(UIElement parent);
    }
}
