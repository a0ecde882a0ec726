using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>What a designable-object tree shows: its sections, the kinds of object it offers to add, and its look.</summary>
    public class DesignableObjectTreeViewInfo
    {
        private readonly List<DesignableObjectTreeViewSection> _sections = new List<DesignableObjectTreeViewSection>();
        private readonly List<string> _columnNames = new List<string>();

        public DesignableObjectTreeViewInfo()
        {
            ShowSectionNames = true;
            Style = TreeViewStyle.Detail;
        }

        public List<DesignableObjectTreeViewSection> Sections { get { return _sections; } }
        public DesignableObjectCategories DataType { get; set; }
        public TreeViewStyle Style { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowSectionNames { get; set; }

        /// <summary>The titles of the name and type columns (shown in each item's tooltip).</summary>
        public List<string> ColumnNames { get { return _columnNames; } }
    }
}
