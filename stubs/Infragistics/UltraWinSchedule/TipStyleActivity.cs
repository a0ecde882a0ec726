// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): which activities show tool tips.

namespace Infragistics.Win.UltraWinSchedule
{
    public enum TipStyleActivity { Default, None, All }
}
