namespace PELMEDEX.LogViewer
{
    /// <summary>Options of the text search that do not map to a filter setting of their own.</summary>
    public static class SearchDialog
    {
        [System.Flags]
        public enum SearchFlags
        {
            /// <summary>Match special strings in the raw field too; the same bit as LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq.</summary>
            SpecialStrInRawField = 1 << 11
        }
    }
}
