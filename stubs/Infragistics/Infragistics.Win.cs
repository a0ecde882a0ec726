// Stand-in for the Infragistics controls (Infragistics.Win): appearances and UI elements.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public enum GradientStyle { None, Vertical, Horizontal }
    public enum Alpha { Default, Opaque, Transparent }
    public enum HAlign { Default, Left, Center, Right }

    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Alpha ThemedElementAlpha { get; set; }
        public HAlign TextHAlign { get; set; }
        public object Image { get; set; }
        public TextTrimming TextTrimming { get; set; }
        private readonly FontData _fontData = new FontData();
        public FontData FontData { get { return _fontData; } }
    }

    /// <summary>An element of a control's surface; the grid answers hit tests with these.</summary>
    public class UIElement
    {
        private readonly Func<Point, UIElement> _hitTest;
        public UIElement(UIElement parent) { Parent = parent; }
        internal UIElement(Func<Point, UIElement> hitTest) { _hitTest = hitTest; }
        public UIElement Parent { get; private set; }
        public Rectangle Rect { get; set; }

        public UIElement ElementFromPoint(Point point)
        {
            // With no hit-test function this returns the element itself when its Rect holds the
            // point and never looks at ChildElements, whereas Infragistics returns the deepest
            // child element under the point.
            return _hitTest != null ? _hitTest(point) : (Rect.Contains(point) ? this : null);
        }

        public System.Collections.Generic.List<UIElement> ChildElements = new System.Collections.Generic.List<UIElement>();

        /// <summary>The first element below this one of the type, depth first.</summary>
        public UIElement GetDescendant(Type type)
        {
            foreach (UIElement c in ChildElements)
            {
                if (type.IsInstanceOfType(c)) return c;
                UIElement d = c.GetDescendant(type);
                if (d != null) return d;
            }
            return null;
        }

        public UIElement GetAncestor(Type type)
        {
            for (UIElement e = this; e != null; e = e.Parent)
                if (type.IsInstanceOfType(e)) return e;
            return null;
        }
    }
}
