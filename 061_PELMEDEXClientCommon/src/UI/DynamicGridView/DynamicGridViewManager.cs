using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win.UltraWinGrid;
using PELMEDEX.IceLib.Connection;

namespace PELMEDEX.Client.Common.UI.DynamicGridView
{
    /// <summary>
    /// Drives a grid from a server-defined view: columns (with summaries), rows, subviews with filters, and values the
    /// user sets. Definition:
    /// &lt;ViewDefinition&gt;&lt;Column Name= Type= Format= Summary=/&gt;&lt;UserValue Name= Default=/&gt;
    /// &lt;Subview Name=&gt;&lt;Filter Name= Expression=/&gt;&lt;/Subview&gt;&lt;Row col="value" .../&gt;&lt;/ViewDefinition&gt;.
    /// The chosen subview/filter and the user's values are kept per user and view in the storage folder.
    /// </summary>
    public class DynamicGridViewManager
    {
        private readonly Session _session;
        private readonly UltraGrid _grid;
        private readonly Control _owner;
        private readonly XElement _definition;
        private readonly string _viewName;
        private readonly ToolStripDropDownButton _viewButton;
        private readonly string _storagePath;
        private readonly List<Subview> _subviews = new List<Subview>();
        private DataTable _table;

        public DynamicGridViewManager(Session session, UltraGrid grid, Control owner, string viewDefinitionXml, string viewName, ToolStrip toolStrip, ToolStripDropDownButton viewButton, string storagePath)
        {
            _session = session;
            _grid = grid;
            _owner = owner;
            _definition = XElement.Parse(viewDefinitionXml);
            _viewName = viewName;
            _viewButton = viewButton;
            _storagePath = storagePath;
        }

        public event EventHandler<SubviewFilterActivatedEventArgs> SubviewFilterActivated;
        public event EventHandler WaitStateApplied;
        public event EventHandler NormalStateApplied;

        public UserSpecifiedValueManager UserSpecifiedValueManager { get; } = new UserSpecifiedValueManager();
        public Subview ActiveSubview { get; private set; }
        public SubviewFilter ActiveFilter { get; private set; }
        public IList<Subview> Subviews { get { return _subviews; } }

        private string StorageFile
        {
            get { return Path.Combine(_storagePath, (_session != null ? _session.UserId + "." : "") + _viewName + ".view.xml"); }
        }

        public void Initialize()
        {
            foreach (var v in _definition.Elements("UserValue"))
                UserSpecifiedValueManager.Values[(string)v.Attribute("Name")] = (string)v.Attribute("Default") ?? "";
            foreach (var s in _definition.Elements("Subview"))
            {
                var subview = new Subview((string)s.Attribute("Name"));
                subview.Filters.AddRange(s.Elements("Filter").Select(f => new SubviewFilter((string)f.Attribute("Name"), (string)f.Attribute("Expression"))));
                if (subview.Filters.Count == 0) subview.Filters.Add(new SubviewFilter(subview.Name, ""));
                _subviews.Add(subview);
            }
            if (_subviews.Count == 0) _subviews.Add(new Subview(_viewName) { Filters = { new SubviewFilter(_viewName, "") } });
            string subviewName = null, filterName = null;
            if (File.Exists(StorageFile))
            {
                var saved = XElement.Load(StorageFile);
                subviewName = (string)saved.Attribute("Subview");
                filterName = (string)saved.Attribute("Filter");
                foreach (var v in saved.Elements("Value"))
                    if (UserSpecifiedValueManager.Values.ContainsKey((string)v.Attribute("Name")))
                        UserSpecifiedValueManager.Values[(string)v.Attribute("Name")] = v.Value;
            }
            _viewButton.DropDownItems.Clear();
            foreach (var subview in _subviews)
            {
                var item = new ToolStripMenuItem(subview.Name);
                foreach (var filter in subview.Filters)
                {
                    Subview sv = subview; SubviewFilter f = filter;
                    item.DropDownItems.Add(filter.Name, null, (o, e) => Activate(sv, f));
                }
                _viewButton.DropDownItems.Add(item);
            }
            ActiveSubview = _subviews.FirstOrDefault(s => s.Name == subviewName) ?? _subviews[0];
            ActiveFilter = ActiveSubview.Filters.FirstOrDefault(f => f.Name == filterName) ?? ActiveSubview.Filters[0];
            RefreshData(true);
        }

        /// <summary>Rebuilds the rows from the definition and shows them through the active filter.</summary>
        public void RefreshData(bool resetLayout)
        {
            WaitStateApplied?.Invoke(this, EventArgs.Empty);
            try
            {
                var table = new DataTable(_viewName);
                foreach (var c in _definition.Elements("Column"))
                    table.Columns.Add((string)c.Attribute("Name"), Type.GetType((string)c.Attribute("Type") ?? "System.String") ?? typeof(string)).ReadOnly = true;
                foreach (var r in _definition.Elements("Row"))
                {
                    var row = table.NewRow();
                    foreach (DataColumn c in table.Columns)
                    {
                        var a = r.Attribute(c.ColumnName);
                        if (a != null) row[c] = Convert.ChangeType(a.Value, c.DataType, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    table.Rows.Add(row);
                }
                _table = table;
                var view = new DataView(table) { RowFilter = UserSpecifiedValueManager.Apply(ActiveFilter.Expression) };
                _grid.DataSource = view;
                var band = _grid.DisplayLayout.Bands[0];
                foreach (var c in _definition.Elements("Column"))
                {
                    var column = band.Columns.First(x => x.Key == (string)c.Attribute("Name"));
                    column.Format = (string)c.Attribute("Format");
                    if (c.Attribute("Summary") != null)
                        band.Summaries.Add((SummaryType)Enum.Parse(typeof(SummaryType), (string)c.Attribute("Summary")), column);
                }
            }
            finally
            {
                NormalStateApplied?.Invoke(this, EventArgs.Empty);
            }
        }

        public void UpdateUserDefinedValues(IDictionary<string, string> values)
        {
            foreach (var pair in values) UserSpecifiedValueManager.Values[pair.Key] = pair.Value;
            Save();
        }

        public void Activate(Subview subview, SubviewFilter filter)
        {
            ActiveSubview = subview;
            ActiveFilter = filter;
            Save();
            RefreshData(false);
            SubviewFilterActivated?.Invoke(this, new SubviewFilterActivatedEventArgs(subview, filter));
        }

        private void Save()
        {
            Directory.CreateDirectory(_storagePath);
            new XElement("View", new XAttribute("Subview", ActiveSubview.Name), new XAttribute("Filter", ActiveFilter.Name),
                UserSpecifiedValueManager.Values.Select(p => new XElement("Value", new XAttribute("Name", p.Key), p.Value))).Save(StorageFile);
        }
    }
}
