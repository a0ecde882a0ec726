namespace PELMEDEX.Windows.Forms.Infragistics
{
    /// <summary>The Infragistics components whose UI strings the product customizes.</summary>
    public enum InfragisticsComponent
    {
        UltraWinGrid
    }
}
