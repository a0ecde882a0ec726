// Stand-in for the Infragistics controls (Infragistics.Win): an element that shows a text.
namespace Infragistics.Win
{
    public class TextUIElement : UIElement
    {
        public TextUIElement(UIElement parent, string text) : base(parent) { Text = text ?? string.Empty; }

        public string Text { get; set; }
    }
}
