namespace PELMEDEX.Interop.Windows
{
    /// <summary>Hook codes of a WH_CBT hook.</summary>
    public enum CBT { HCBT_MOVESIZE = 0, HCBT_MINMAX = 1, HCBT_QS = 2, HCBT_CREATEWND = 3, HCBT_DESTROYWND = 4, HCBT_ACTIVATE = 5 }
}
