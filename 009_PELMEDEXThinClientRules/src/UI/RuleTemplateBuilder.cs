/*
 * Edits one rule in a RuleListBoxContainer. For a new rule, the catalog's templates are listed and
 * the selected one creates the rule. SetRule shows the rule and rebuilds the part choices: each
 * allowed condition is offered once as a condition and once as an exception, and each allowed
 * action once. "Add" appends the chosen part with empty parameters to the rule. OK validates the
 * whole rule and closes only if the check passes. ClientRule hands the result back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules.UI
{
    /// <summary>
    /// Builds or edits one personal rule: a new rule starts from a catalog template; conditions, exceptions and actions
    /// of the catalog (those allowed for the rule's event) are added and their parameters edited in the rule list box.
    /// </summary>
    public class RuleTemplateBuilder : Form
    {
        public enum BuildMode { Rule, BuildRules }
        public enum InitialPage { Name, Conditions, PickAction }

        private readonly Catalog m_catalog;
        private readonly ListBox templates = new ListBox { Dock = DockStyle.Left, Width = 180, IntegralHeight = false };
        private readonly RuleListBoxContainer details = new RuleListBoxContainer { Dock = DockStyle.Fill };
        private readonly ComboBox parts = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };

        public RuleTemplateBuilder(Catalog p_Catalog, BuildMode p_Mode, Rule p_Rule, InitialPage p_Page)
        {
            m_catalog = p_Catalog;
            Text = Localization.LoadString("CLIENT_RULES_TITLE");
            Size = new Size(640, 440);
            ShowInTaskbar = false;
            details.ShowDelete = true;
            Button add = new Button { Text = Localization.LoadString("ADD_RULE_PART"), AutoSize = true };
            // DialogResult None keeps the form open when OK is pressed; Finish sets OK only after
            // validation passes.
            Button ok = new Button { Text = Localization.LoadString("OK"), DialogResult = DialogResult.None };
            Button cancel = new Button { Text = Localization.LoadString("CANCEL"), DialogResult = DialogResult.Cancel };
            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            bottom.Controls.AddRange(new Control[] { cancel, ok, add, parts });
            Controls.Add(details);
            Controls.Add(templates);
            Controls.Add(bottom);
            AcceptButton = ok;
            CancelButton = cancel;
            // Templates are listed only when no rule is passed in. For an existing rule the list
            // is hidden.
            if (p_Rule == null && p_Catalog.RuleTemplates != null)
                templates.Items.AddRange(p_Catalog.RuleTemplates);
            templates.Visible = templates.Items.Count > 0;
            // Picking another template replaces the rule with a new one, discarding parts added to
            // the previous rule.
            templates.SelectedIndexChanged += delegate { if (templates.SelectedItem != null) SetRule(((RuleTemplate)templates.SelectedItem).CreateRule()); };
            add.Click += delegate { AddPart(parts.SelectedItem as PartItem); };
            ok.Click += delegate { Finish(); };
            if (p_Rule != null) SetRule(p_Rule);
            else if (templates.Visible) templates.SelectedIndex = 0;
            // Preselects the first action choice. If the rule's event allows no action, FindIndex
            // gives -1 and nothing is selected.
            if (p_Page == InitialPage.PickAction) parts.SelectedIndex = Array.FindIndex(Items(), i => i.Action);
            ActiveControl = p_Page == InitialPage.Name ? (Control)(templates.Visible ? templates : details) : p_Page == InitialPage.PickAction ? parts : details;
        }

        /// <summary>The rule as built (null until a template was chosen).</summary>
        public Rule ClientRule { get { return details.Rule; } }

        private class PartItem
        {
            /// <summary>
            /// Def is a ConditionDef or ActionDef. Negative marks the exception form of a
            /// condition, and Action selects the action list.
            /// </summary>
            public object Def; public bool Negative; public bool Action; public string Text;
            public override string ToString() { return Text; }
        }

        /// <summary>
        /// Replaced by SetRule and kept in the same order as the parts combo box items.
        /// </summary>
        private PartItem[] m_items = new PartItem[0];
        private PartItem[] Items() { return m_items; }

        /// <summary>
        /// A null event list means the definition applies to every event.
        /// </summary>
        private static bool Allowed(string[] events, Rule r) { return events == null || Array.IndexOf(events, r.EventName) >= 0; }

        /// <summary>
        /// Fills the label's placeholders with the parameter definitions themselves, so {0} shows
        /// the first definition's text.
        /// </summary>
        private static string Plain(string label, ParameterDef[] defs) { return defs == null ? label : string.Format(label, (object[])defs); }

        /// <summary>Shows the rule and offers the catalog's parts allowed for its event.</summary>
        private void SetRule(Rule r)
        {
            details.Rule = r;
            parts.Items.Clear();
            System.Collections.Generic.List<PartItem> l = new System.Collections.Generic.List<PartItem>();
            if (m_catalog.ConditionDefs != null)
                foreach (ConditionDef d in m_catalog.ConditionDefs)
                    if (Allowed(d.LimitToEvents, r))
                    {
                        // Each allowed condition is offered twice, first as a condition and then
                        // as an exception.
                        l.Add(new PartItem { Def = d, Text = string.Format(Localization.LoadString("CONDITION_START_LABEL"), Plain(d.Label, d.ParameterDefs)) });
                        l.Add(new PartItem { Def = d, Negative = true, Text = Localization.LoadString("EXCEPTION_START_LABEL") + " " + Plain(d.Label, d.ParameterDefs) });
                    }
            if (m_catalog.ActionDefs != null)
                foreach (ActionDef d in m_catalog.ActionDefs)
                    if (Allowed(d.LimitToEvents, r)) l.Add(new PartItem { Def = d, Action = true, Text = Localization.LoadString("ACTION_START_LABEL") + " " + Plain(d.Label, d.ParameterDefs) });
            m_items = l.ToArray();
            parts.Items.AddRange(m_items);
        }

        /// <summary>Adds a new condition, exception or action (with empty parameters) to the rule.</summary>
        internal void AddPart(object item)
        {
            PartItem p = item as PartItem;
            Rule r = details.Rule;
            // Does nothing until both a part is chosen and a rule exists.
            if (p == null || r == null) return;
            if (p.Action) r.ActionList.Add(new Action((ActionDef)p.Def));
            else r.ConditionList.Add(new Condition((ConditionDef)p.Def) { Negative = p.Negative });
            // Set again after the lists change, so details receives the rule with the new part.
            details.Rule = r;
        }

        /// <summary>Closes with OK when the rule is valid; else tells why.</summary>
        private void Finish()
        {
            string err = "";
            // Without a rule (no template chosen) OK does nothing.
            if (details.Rule == null) return;
            // On failure IsRuleValid fills err with the message shown to the user.
            if (!RuleHelpers.IsRuleValid(details.Rule, RuleHelpers.RuleCheck.CheckAll, ref err))
            {
                LocalizedMessageBox.Show(this, err, Text);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
