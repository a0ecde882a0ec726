/*
 * ScriptPage reads a process instance's variables once, when it is constructed. Build turns the
 * page's field list into a two-column table of labels and text boxes and records each box by field
 * name. Values and HasInvalidNonEmptyFields then read those boxes back. ScriptPageViewer builds
 * and docks that table whenever its Page is set.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELMEDEX.IceLib.ProcessAutomation;
using PELMEDEX.ProcessAutomation.Forms.Interface;
using PELMEDEX.ProcessAutomation.Forms.Types;

namespace PELMEDEX.ProcessAutomation.Forms.Runtime
{
    /// <summary>A page of a process instance: one labelled box per field, filled from the instance's variables.</summary>
    internal class ScriptPage : IScriptPageControl, IScriptPageData
    {
        private readonly ReadOnlyCollection<ProcessPageField> _fields;
        /// <summary>
        /// Filled by Build, so Values is empty until then; a second Build replaces the entries with
        /// the new boxes.
        /// </summary>
        internal readonly Dictionary<string, TextBox> Boxes = new Dictionary<string, TextBox>();
        private readonly Dictionary<string, string> _values;

        internal ScriptPage(WorkItemInteraction interaction, ProcessPage page)
        {
            Interaction = interaction;
            // For example, instance 42 and page Intake give "42/Intake".
            PageInstanceId = page.ProcessInstanceId + "/" + page.Name;
            Description = interaction.WorkItemDescription;
            Width = page.Width; Height = page.Height;
            _fields = page.Fields;
            var monitor = new IceLib.ProcessAutomation.ProcessMonitor(ProcessManager.GetInstance(interaction.InteractionsManager.Session));
            // Variable names are matched ignoring case, so field "Amount" finds variable "AMOUNT";
            // two variables that differ only in case make ToDictionary throw.
            _values = monitor.GetVariables(page.ProcessInstanceId).ToDictionary(v => v.Name, v => v.Value, System.StringComparer.OrdinalIgnoreCase);
        }

        public double Width { get; private set; }
        public double Height { get; private set; }
        public WorkItemInteraction Interaction { get; private set; }
        public string PageInstanceId { get; private set; }
        public string Description { get; private set; }
        public PageControlListType ChildrenListType { get { return PageControlListType.Xaml; } }
        /// <summary>
        /// A single-element list holding the page itself.
        /// </summary>
        public ReadOnlyCollection<object> Children { get { return new ReadOnlyCollection<object>(new object[] { this }); } }

        internal Control Build()
        {
            var table = new TableLayoutPanel { ColumnCount = 2, AutoScroll = true, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            foreach (ProcessPageField f in _fields)
            {
                string v;
                // Fields with no variable start empty; Tag keeps the field for the pattern check.
                var box = new TextBox { Name = f.Name, Dock = DockStyle.Fill, Text = _values.TryGetValue(f.Name, out v) ? v : "", Tag = f };
                // Required fields are marked with a trailing asterisk.
                table.Controls.Add(new Label { Text = f.Label + (f.Required ? " *" : ""), AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(box);
                Boxes[f.Name] = box;
            }
            return table;
        }

        /// <summary>
        /// A fresh snapshot of the current box texts, keyed by field name.
        /// </summary>
        internal Dictionary<string, string> Values { get { return Boxes.ToDictionary(b => b.Key, b => b.Value.Text); } }

        /// <summary>A filled box whose text does not match its field's pattern.</summary>
        internal bool HasInvalidNonEmptyFields
        {
            // Empty boxes never count, even for required fields. The pattern is wrapped in ^( and
            // )$, so the whole text must match: pattern \d{3} accepts "123" but rejects "1234".
            get { return Boxes.Values.Any(b => b.Text.Length > 0 && !string.IsNullOrEmpty(((ProcessPageField)b.Tag).Pattern) && !Regex.IsMatch(b.Text, "^(" + ((ProcessPageField)b.Tag).Pattern + ")$")); }
        }
    }

    /// <summary>Shows a script page.</summary>
    public class ScriptPageViewer : Panel
    {
        private IScriptPageControl _page;

        public ScriptPageViewer() { BackColor = SystemColors.Window; }

        public IScriptPageControl Page
        {
            get { return _page; }
            set
            {
                _page = value;
                Controls.Clear();
                // Pages of any other type clear the viewer and show nothing.
                ScriptPage page = value as ScriptPage;
                if (page == null) return;
                Control c = page.Build();
                c.Dock = DockStyle.Fill;
                Controls.Add(c);
            }
        }
    }
}
