// Stand-in for the Infragistics controls (Infragistics.Win): whether a combo's text can be typed.
namespace Infragistics.Win
{
    public enum DropDownStyle { Default, DropDown, DropDownList }
}
