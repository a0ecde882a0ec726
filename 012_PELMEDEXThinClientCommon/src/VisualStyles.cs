namespace PELMEDEX.ThinClient.Common
{
    /// <summary>How a CollapsibleSplitter draws its grip.</summary>
    public enum VisualStyles { Mozilla, XP, Win9x, DoubleDots, Lines, Office2003 }
}
