using System;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>
    /// Saved layout of one directory grid column.
    /// </summary>
    [Serializable]
    public class ColumnState
    {
        public ColumnState() { }

        public ColumnState(string columnName, bool visible, int width, int displayIndex)
        {
            ColumnName = columnName;
            Visible = visible;
            Width = width;
            DisplayIndex = displayIndex;
        }

        public string ColumnName { get; set; }
        public int DisplayIndex { get; set; }
        public int Width { get; set; }
        public bool Visible { get { return _visible; } set { _visible = value; VisibleSet = true; } }
        /// <summary>Whether Visible was given; if not the column keeps its own visibility.</summary>
        public bool VisibleSet { get; set; }

        private bool _visible = true;
    }
}
