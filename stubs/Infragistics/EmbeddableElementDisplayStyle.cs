// Stand-in for the Infragistics controls (Infragistics.Win): the look of an editor embedded in a grid cell.
namespace Infragistics.Win
{
    public enum EmbeddableElementDisplayStyle { Default, Standard, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007, WindowsVista, ScenicRibbon }
}
