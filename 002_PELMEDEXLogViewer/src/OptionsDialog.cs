/*
 * Edits viewer preferences on tabs. The general page lays out numeric, text and check box fields
 * in a grid. Any other tab that implements IOptionsPage loads and saves its own part of the
 * configuration. The caller calls LoadConfig before showing the dialog and SaveConfig after it is
 * confirmed. Both methods first handle the general fields, which belong to mainConfig and
 * logWindowConfig, and then pass the same Configuration to every IOptionsPage tab in tab order.
 */
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    /// <summary>
    /// The preferences dialog: a general page (recent files, fonts, refresh and colouring
    /// intervals, menu colours) and the Perforce page; each page loads and saves its part of the
    /// configuration.
    /// </summary>
    public class OptionsDialog : Form
    {
        private TabControl m_tabs = new TabControl();
        private NumericUpDown m_mru = new NumericUpDown { Maximum = 35 };
        private NumericUpDown m_refresh = new NumericUpDown { Minimum = 1, Maximum = 3600 };
        private NumericUpDown m_colorInterval = new NumericUpDown { Minimum = 1, Maximum = 3600000 };
        private TextBox m_font = new TextBox();
        private NumericUpDown m_fontSize = new NumericUpDown { Minimum = 4, Maximum = 72, DecimalPlaces = 1 };
        private CheckBox m_menuFix = new CheckBox { Text = "Fix menu colours" };
        private CheckBox m_sourceView = new CheckBox { Text = "Show source view" };

        public OptionsDialog()
        {
            TabPage general = new TabPage("General");
            general.Controls.Add(DialogLayout.Grid("Recent files:", m_mru, "Auto refresh (s):", m_refresh, "Time colour interval (ms):", m_colorInterval,
                "Font:", m_font, "Font size:", m_fontSize, "", m_menuFix, "", m_sourceView));
            // The grid is the page's only control, so it is Controls[0]; filling the page lets it
            // stretch with the dialog.
            general.Controls[0].Dock = DockStyle.Fill;
            m_tabs.TabPages.Add(general);
            m_tabs.TabPages.Add(new optionsPerforce());
            DialogLayout.Setup(this, "Options", m_tabs, new System.Drawing.Size(520, 420));
        }

        public void LoadConfig(Configuration cfg)
        {
            m_mru.Value = cfg.mainConfig.MRUSize;
            m_refresh.Value = cfg.logWindowConfig.AutoRefreshInterval;
            // NumericUpDown throws when Value falls outside its Minimum..Maximum range, so a
            // stored interval of 0 loads as 1.
            m_colorInterval.Value = System.Math.Max(1, cfg.logWindowConfig.TimeColorInterval);
            m_font.Text = cfg.logWindowConfig.FontFamilyName;
            // A stored size below 4, for example 0, loads as 4 for the same reason; the float
            // becomes a decimal with one decimal place shown.
            m_fontSize.Value = (decimal)System.Math.Max(4f, cfg.logWindowConfig.FontSize);
            m_menuFix.Checked = cfg.mainConfig.HackMenuColorBug;
            m_sourceView.Checked = cfg.mainConfig.ShowSourceView;
            // Tabs that do not implement IOptionsPage, such as the general page, are skipped here
            // because their fields were loaded above.
            foreach (TabPage p in m_tabs.TabPages)
                if (p is IOptionsPage)
                    (p as IOptionsPage).LoadConfig(cfg);
        }

        public void SaveConfig(Configuration cfg)
        {
            cfg.mainConfig.MRUSize = (int)m_mru.Value;
            cfg.logWindowConfig.AutoRefreshInterval = (int)m_refresh.Value;
            // The control's minimum of 1 means a saved interval is never 0.
            cfg.logWindowConfig.TimeColorInterval = (ulong)m_colorInterval.Value;
            cfg.logWindowConfig.FontFamilyName = m_font.Text;
            cfg.logWindowConfig.FontSize = (float)m_fontSize.Value;
            cfg.mainConfig.HackMenuColorBug = m_menuFix.Checked;
            cfg.mainConfig.ShowSourceView = m_sourceView.Checked;
            // Saving runs in the same tab order as loading, after the general fields are written.
            foreach (TabPage p in m_tabs.TabPages)
                if (p is IOptionsPage)
                    (p as IOptionsPage).SaveConfig(cfg);
        }
    }
}
