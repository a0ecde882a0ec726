// Stand-in for the Infragistics controls (Infragistics.Win): shared enums, draw filters and button elements over Windows Forms drawing.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum TextTrimming { None, Character, EllipsisCharacter, EllipsisWord, Word }
    public enum UIElementBorderStyle { Default, None, Solid, Inset, Raised }
    public enum ToolTipImage { Default, None, Info, Warning, Error }
    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip }
    [Flags] public enum DrawPhase { None = 0, BeforeDrawElement = 1, BeforeDrawBackColor = 2, AfterDrawBackColor = 4, BeforeDrawForeground = 8, AfterDrawElement = 16 }
    [Flags] public enum UIElementButtonState { StateButtonUp = 0, StateButtonDown = 1, MouseOver = 2, HotTrackEmulation = 4, Disabled = 8 }

    /// <summary>Lets a control's owner draw some of its elements itself.</summary>
    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    public struct UIElementDrawParams
    {
        public UIElement Element;
        public ControlUIElementBase ControlElement;
        public Graphics Graphics;
        public Rectangle InvalidRect;
    }

    public class ControlUIElementBase : UIElement
    {
        public ControlUIElementBase(Control control) : base((UIElement)null) { Control = control; Rect = control.ClientRectangle; }
        public Control Control { get; private set; }
    }

    public class ButtonUIElementBase : UIElement
    {
        public ButtonUIElementBase(UIElement parent) : base(parent) { }
        public UIElementButtonState ButtonState { get; set; }
        public bool IsMouseOver { get; set; }
        public bool IsMouseDown { get; set; }
    }

    public class SplitButtonUIElement : ButtonUIElementBase { public SplitButtonUIElement(UIElement parent) : base(parent) { } }
    public class SplitButtonDropDownUIElement : ButtonUIElementBase { public SplitButtonDropDownUIElement(UIElement parent) : base(parent) { } }

    /// <summary>Draws in the style of toolbars (flat at rest, raised when hot, sunken when pressed).</summary>
    public static class XPThemes
    {
        public static class ToolBar
        {
            public static void DrawToolbarButton(bool combined, bool drawBorder, UIElementButtonState state, ref UIElementDrawParams drawParams, Rectangle rect, Rectangle invalidRect)
            {
                Graphics g = drawParams.Graphics;
                if (g == null) return;
                bool hot = (state & (UIElementButtonState.HotTrackEmulation | UIElementButtonState.MouseOver)) != 0;
                g.FillRectangle(hot ? SystemBrushes.ControlLightLight : SystemBrushes.Control, rect);
                if (drawBorder) ControlPaint.DrawBorder3D(g, rect, (state & UIElementButtonState.StateButtonDown) != 0 ? Border3DStyle.SunkenOuter : hot ? Border3DStyle.RaisedInner : Border3DStyle.Flat);
            }
        }
    }
}
