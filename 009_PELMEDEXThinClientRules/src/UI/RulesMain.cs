/*
 * Hosts the personal-rules window, a modeless form that downloads the user's rules from the server
 * through a Catalog and lists them in a checkable ListView. The user can add, edit, copy, delete,
 * reorder and activate rules, then upload them with OK or Apply. ShowRulesMain keeps one instance
 * in a static field and reactivates it while it is still open, instead of building another. Each
 * ListView item's Tag holds its Rule, and the item's index mirrors the rule's position in
 * m_personalRules.RuleList, so every edit path changes both lists at the same index.
 * CheckRulesAndUpdate gates OK and Apply and runs again after builder edits, detail edits and
 * connection events. Changes raised by other PersonalRules instances arrive through a static event
 * and are mirrored here on the UI thread.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

using PELMEDEX.IceLib.People;

using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Windows.Forms;


namespace PELMEDEX.ThinClient.Rules.UI
{
    /// <summary>
    /// Implements IConnManagerCallback so that ConnManager.Subscribe in the constructor can deliver
    /// the four connection notifications handled near the end of the class.
    /// </summary>
    public class RulesMain : System.Windows.Forms.Form, IConnManagerCallback
    {
        /// <summary>
        /// Cached window icon, loaded on first use by PersonalRulesIcon. It stays null if loading
        /// failed, so the next access tries again.
        /// </summary>
        private static System.Drawing.Icon s_Icon = null;
        /// <summary>
        /// Lock object for the lazy icon load, so concurrent first callers create the Icon only
        /// once.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Resolved once when the type is initialised, and reused as the caption for every message
        /// box this form shows.
        /// </summary>
        private static string s_MessageBoxTitle = Localization.LoadString("CLIENT_RULES_TITLE");
        /// <summary>
        /// The single open rules form tracked by ShowRulesMain. It is cleared by Rulesdialog_Closed
        /// and treated as absent once disposed.
        /// </summary>
        private static RulesMain s_instance = null;

        /// <summary>
        /// Returns the embedded 16-pixel rules icon, creating it under the lock on first access.
        /// Any exception while reading the resource is swallowed, so callers must accept a null
        /// result.
        /// </summary>
        public static System.Drawing.Icon PersonalRulesIcon
        {
            get
            {
                // Both the null test and the assignment happen inside the lock, which makes the
                // check-then-create step atomic.
                lock (syncRoot)
                {
                    if (s_Icon == null)
                    {
                        try
                        {
                            Assembly assem = Assembly.GetExecutingAssembly();

                            if (assem != null)
                            {
                                s_Icon = new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.Rules16.ico"));
                            }
                        }
                        catch { }
                    }

                    return s_Icon;
                }
            }
        }

        /// <summary>
        /// Formats the localized "not loadable" text with the error, using "?" when the error is
        /// null, and asks a Yes/No question. It returns true when the user answers No and false for
        /// Yes.
        /// </summary>
        private bool ShowErrorAndAskToContinue(
            string errorText
            )
        {
            string msg = Localization.LoadString("PERSONAL_RULES_NOT_LOADABLE");

            msg = string.Format(
                msg,
                (errorText != null ? errorText : "?")
                );

            // A No answer yields true, so a caller would read the result as "stop" rather than
            // "continue".
            if (LocalizedMessageBox.Show(msg, MessageBoxTitle, MessageBoxButtons.YesNo) == DialogResult.No) return true;

            return false;
        }


        public static string MessageBoxTitle
        {
            get
            {
                return s_MessageBoxTitle;
            }
        }

        /// <summary>
        /// Builds a form for the default catalog file, or returns null and logs a warning when
        /// Catalog.DefaultCatalogFileName is null. The constructor can still throw, for example
        /// when the server connection is down.
        /// </summary>
        public static RulesMain CreateRulesMain()
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("RulesMain.CreateRulesMain"))
            {
                // A null name means no catalog is available. Without one, nothing can be shown, so
                // null is passed back to ShowRulesMain, which logs and does nothing further.
                string sCatalogFile = Catalog.DefaultCatalogFileName;

                if (sCatalogFile == null)
                {
                    TraceTopics.PersonalRules.warning("No rulecatalog found");
                    return null;
                }

                return new RulesMain(sCatalogFile);
            }
        }

        /// <summary>
        /// Entry point that shows the form beside an owner window while an hourglass cursor is
        /// active. Any exception, including the constructor's no-connection and catalog-load
        /// throws, is caught and only traced, so the caller never sees a failure.
        /// </summary>
        public static void ShowRulesMain(System.Windows.Forms.Form owner)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope(""))
            {
                try
                {
                    using (new Hourglass(owner))
                    {
                        // A closed form is disposed but the static field may still reference it
                        // until the Closed handler runs. IsDisposed therefore also counts as "no
                        // instance", and a fresh form is built.
                        if (s_instance == null || s_instance.IsDisposed)
                        {
                            RulesMain theInstance = CreateRulesMain();

                            if (theInstance != null)
                            {
                                TraceTopics.PersonalRules.note("showing existing rules form");
                                s_instance = theInstance;
                                s_instance.Owner = owner;
                                // Hooking Closed lets the static reference be dropped when the
                                // user closes the form, so the next call builds a new one.
                                s_instance.Closed += new EventHandler(Rulesdialog_Closed);
                                s_instance.Show();
                            }
                            else
                            {
                                TraceTopics.PersonalRules.note("can't show form becuse of a lack of rule catalog");
                            }
                        }
                        else
                        {
                            TraceTopics.PersonalRules.note("showing existing rules form");
                            // An instance is already open, so it is brought to the front instead
                            // of downloading the rules a second time.
                            s_instance.Activate();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions end here after tracing. The user has already seen any message box
                    // the constructor raised before it threw.
                    TraceTopics.PersonalRules.exception(ex, "OnViewRules");
                }
            }
        }

        /// <summary>
        /// Clears the static reference only when the closing form is the tracked one. An older,
        /// replaced form closing later cannot wipe out the current instance.
        /// </summary>
        private static void Rulesdialog_Closed(object sender, EventArgs e)
        {
            if (sender == s_instance) s_instance = null;
        }

        const int COLUMN_TITLE_INDEX = 0;
        const int COLUMN_STOPS_PROCESSING_INDEX = 1;
        /// <summary>
        /// Pixel width of the checkbox area at the left of each row. MouseDown uses it to decide
        /// whether a check change is allowed, and DoubleClick uses it to skip editing. Resize adds
        /// 86 to it for the minimum title column width.
        /// </summary>
        const int CHECKBOX_WIDTH = 24;

        private System.Windows.Forms.ImageList rulePics;
        private System.ComponentModel.IContainer components;
        private Catalog m_catalog;
        private System.Windows.Forms.Panel okApplyPanel;
        private System.Windows.Forms.Panel ruleDetailPanel;
        private RuleListBoxContainer ruleDetails;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Splitter ruleListRuleDetailsSplitter;
        private System.Windows.Forms.Panel ruleListPanel;
        private System.Windows.Forms.Button editRule;
        private System.Windows.Forms.Button copyRule;
        private System.Windows.Forms.Button deleteRule;
        private System.Windows.Forms.Button newRule;
        private System.Windows.Forms.Button moveDown;
        private System.Windows.Forms.ListView userRules;
        private System.Windows.Forms.Button moveUp;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        /// <summary>
        /// Working copy of the user's rules downloaded at construction. All add, edit, move, copy
        /// and delete operations change it in memory, and only SavePersonalRules sends it back to
        /// the server.
        /// </summary>
        private PersonalRules m_personalRules;
        private System.Windows.Forms.ErrorProvider m_errProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ColumnHeader hdrTitle;
        private System.Windows.Forms.ColumnHeader hdrStopsProcessing;

        /// <summary>
        /// Image list index of the stop-processing icon, or -1 if image setup failed or never ran.
        /// </summary>
        int m_stopProcessingImageIndex = -1;
        /// <summary>
        /// Text shown in the second column for rules with a terminating action. It falls back to
        /// "*" when the localized string is missing or empty.
        /// </summary>
        string m_yes = "";
        /// <summary>
        /// Set only after the Catalog loads successfully, so it stays empty if loading threw.
        /// </summary>
        string m_catalogXmlPath = "";

        /// <summary>
        /// Builds the whole form in a fixed order. The connection is checked, controls are created,
        /// the catalog is loaded and refreshed, and the rules are downloaded. Then handlers and
        /// images are wired, the list is filled and first validation is run. A Progress window
        /// stays up throughout and is closed in the finally block, whether construction succeeds or
        /// throws.
        /// </summary>
        public RulesMain(string catalogXmlPath)
        {
            // Without a live connection the rules cannot be downloaded. The user is told, and the
            // exception aborts construction so that ShowRulesMain catches it and shows nothing.
            if (!ConnManager.Up)
            {
                LocalizedMessageBox.Show(
                    this,
                    Localization.LoadString("NO_LOAD_IF_NO_CONNECTION"),
                    MessageBoxTitle
                    );

                TraceTopics.PersonalRules.error("There is no connection to the server.  Not displaying personal rules page.");

                throw new System.Exception("There is no connection to the server.  Unable to display personal rules dialog.");
            }

            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("RulesMain Constructor"))
            {
                // Each SetStatusFromRsrcString call moves the bar to a fixed percentage: 5 for
                // components, 15 for the catalog, 35 for the download and 95 for control setup.
                Progress progress = new Progress();

                progress.Show();

                try
                {
                progress.SetStatusFromRsrcString("INIT_COMPONENTS", 5);
                // Must run before any control field is touched below, because the designer method
                // creates userRules, ruleDetails, the buttons and the image list.
                InitializeComponent();

                // A null path is turned into an empty string, so the Catalog constructor and the
                // trace and format calls below always receive a string.
                if (catalogXmlPath == null)
                {
                    catalogXmlPath = "";
                }

                TraceTopics.PersonalRules.note("Loading personal rules catalog from here -> '{}'", catalogXmlPath);

                progress.SetStatusFromRsrcString("INIT_CATALOG", 15);

                // A failed catalog load shows the path and the exception message, using "?" for a
                // null message. The exception is then rethrown, so no half-built form is returned.
                try
                {
                    m_catalog = new Catalog(catalogXmlPath);
                    m_catalogXmlPath = catalogXmlPath;
                }
                catch (Exception e)
                {
                    TraceTopics.PersonalRules.exception(e,"Unable to load personal rules catalog from '{}'", catalogXmlPath);

                    string errText = Localization.LoadString("NO_CATALOG_XML_FILE_AT_PATH");

                    LocalizedMessageBox.Show(this,
                        String.Format(errText, catalogXmlPath, e.Message != null ? e.Message : "?"),
                        MessageBoxTitle
                        );

                    progress.Close();
                    progress.Dispose();

                    throw;
                }

                TraceTopics.PersonalRules.status("Updating catalog definitions...");
                // Refreshes the catalog's definitions before the download, since
                // PersonalRules.DownloadFromServer is given this catalog.
                m_catalog.UpdateDefs();

                TraceTopics.PersonalRules.status("Beginning processing for personal rules...");

                progress.SetStatusFromRsrcString("INIT_RULES_DOWNLOAD", 35);
                // The download happens after the catalog is ready. Later code reads RuleList.Count
                // on the result without a null check.
                m_personalRules = PersonalRules.DownloadFromServer(m_catalog);

                progress.SetStatusFromRsrcString("INIT_CONFIGURING_CONTROLS", 95);

                TraceTopics.PersonalRules.note("Configuring controls.");

                // The ErrorProvider must exist before CheckRulesAndUpdate runs further down,
                // because that method writes the error text next to the OK button.
                m_errProvider = new ErrorProvider(this);
                m_errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

                // These handlers are attached in code rather than in InitializeComponent. They
                // cover editing on double-click, gating check-box changes, column sizing,
                // revalidation after detail edits and tracking where the mouse was pressed.
                userRules.DoubleClick += userRules_DoubleClick;
                userRules.ItemCheck += userRules_ItemCheck;
                userRules.Resize += userRules_Resize;

                ruleDetails.UserEditedRulePart += ruleDetails_UserEditedRulePart;

                userRules.MouseDown += userRules_MouseDown;

                // Icon failures are only traced, so the form still opens with blank button images.
                try
                {
                    System.Reflection.Assembly assem = Assembly.GetExecutingAssembly();


                    if (assem != null)
                    {
                        Icon = PersonalRulesIcon;

                        // Each icon is appended and its index is taken as Count minus 1 straight
                        // away. Each button therefore points at the image just added, however many
                        // images the designer resources already put in the list.
                        rulePics.Images.Add(new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.Up16.ico")));
                        moveUp.ImageIndex = rulePics.Images.Count - 1;

                        rulePics.Images.Add(new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.Down16.ico")));
                        moveDown.ImageIndex = rulePics.Images.Count - 1;

                        rulePics.Images.Add(new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.NewRule16.ico")));
                        newRule.ImageIndex = rulePics.Images.Count - 1;

                        rulePics.Images.Add(new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.EditRule16.ico")));
                        editRule.ImageIndex = rulePics.Images.Count - 1;

                        rulePics.Images.Add(new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.DeleteRule16.ico")));
                        deleteRule.ImageIndex = rulePics.Images.Count - 1;

                        rulePics.Images.Add(new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.CopyRule16.ico")));
                        copyRule.ImageIndex = rulePics.Images.Count - 1;

                        rulePics.Images.Add(new Icon(assem.GetManifestResourceStream("PELMEDEX.ThinClient.Rules.res.StopProcessingRules16.ico")));
                        m_stopProcessingImageIndex = rulePics.Images.Count - 1;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.PersonalRules.exception(ex, "Exception caught when setting up images for main form buttons.");
                }

                TraceTopics.PersonalRules.note("Loading localized string for 'Yes'");

                try
                {
                    m_yes = Localization.LoadString("STRYES");
                }
                catch (Exception ex)
                {
                    TraceTopics.PersonalRules.exception(ex, "Exception caught while loading localized string for 'Yes'.");
                }

                // Covers both a throw from LoadString, which leaves m_yes empty, and an empty
                // result.
                if (m_yes == null || m_yes.Length == 0)
                {
                    TraceTopics.PersonalRules.warning("Defaulting localized string for Yes to '*'");
                    m_yes = "*";
                }

                TraceTopics.PersonalRules.note(
                    "Loading {} personal rule(s).",
                    m_personalRules.RuleList.Count
                    );

                // Fills the ListView in model order, which sets up the rule that item index equals
                // RuleList index.
                LoadRulesFromPersonalRules(m_personalRules);

                // Selecting the first row raises SelectedIndexChanged. That shows the rule in the
                // details pane and sets the move, copy, delete and edit buttons.
                if (userRules.Items.Count > 0) userRules.Items[0].Selected = true;

                try
                {
                    toolTip1.SetToolTip(moveUp, Localization.LoadString("MOVE_RULE_UP"));
                    toolTip1.SetToolTip(moveDown, Localization.LoadString("MOVE_RULE_DOWN"));
                    toolTip1.SetToolTip(newRule, Localization.LoadString("CREATE_NEW_RULE"));
                    toolTip1.SetToolTip(editRule, Localization.LoadString("EDIT_RULE"));
                    toolTip1.SetToolTip(copyRule, Localization.LoadString("COPY_RULE"));
                    toolTip1.SetToolTip(deleteRule, Localization.LoadString("DELETE_RULE"));
                }
                catch
                {
                    TraceTopics.PersonalRules.error("Unable to load tool tip strings for general buttons on main form.");
                }

                TraceTopics.PersonalRules.note("Finalizing Initialization...");

                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                // After subscribing, ConnDown, ConnUp, ConnKilled and NewConn call back into this
                // form to revalidate.
                ConnManager.Subscribe(this);

                // First validation pass. It disables OK and Apply if any rule is invalid or the
                // connection has dropped.
                CheckRulesAndUpdate();

                // This static event keeps a reference to this form until Dispose unsubscribes it.
                PersonalRules.PersonalRulesChanged += PersonalRulesChanged;

                // Runs the resize logic once with null arguments so the title column fills the
                // list width before the first real Resize event.
                userRules_Resize(null, null);
                }
                finally
                {
                    // Runs on success and on any throw. In the catalog-failure path, the catch
                    // block has already closed the progress window once.
                    progress.Close();
                    progress.Dispose();
                }
            }
        }

        /// <summary>
        /// Mirrors rule additions and deletions made by another PersonalRules instance into this
        /// form's model and ListView. It may be called from any thread.
        /// </summary>
        private void PersonalRulesChanged(object sender, PersonalRulesChangedEventArgs e)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("PersonalRulesChanged"))
            {
                TraceTopics.PersonalRules.status("PersonalRulesChanged (invoke)");

                // Changes raised by this form's own rules object are already reflected in the
                // list, so applying them again would duplicate or remove entries.
                if (e.Instance == m_personalRules)
                {
                    // ignore events sent by this instance
                    return;
                }

                // Invoke blocks until the same handler has run again on the UI thread. The first
                // call then returns without touching any controls.
                if (userRules.InvokeRequired)
                {
                    TraceTopics.PersonalRules.status("Needing to invoke rules changed handler on the UI thread");
                    userRules.Invoke(new EventHandler<PersonalRulesChangedEventArgs>(PersonalRulesChanged), new object[] { sender, e });
                    return;
                }

                // Only RuleAdded and RuleDeleted are handled. Every other change type is logged as
                // a warning and ignored.
                switch (e.ChangeType)
                {
                    case PersonalRulesChangedType.RuleAdded:
        
                        TraceTopics.PersonalRules.status("Handling rule added from somewhere else");
                        // The incoming rule goes to the top of the model, so the list item must
                        // also end up at index 0 to keep the two aligned.
                        m_personalRules.Insert(0, e.Rule);
                        {
                            // AddClientRuleToUserRules appends at the end. The item is then
                            // removed and reinserted at 0 to match the model position.
                            ListViewItem lvi = AddClientRuleToUserRules(e.Rule);

                            userRules.Items.Remove(lvi);
                            userRules.Items.Insert(0, lvi);
                        }
                        TraceTopics.PersonalRules.status("Done handling rule added from somewhere else");
        
                        break;
                    case PersonalRulesChangedType.RuleDeleted:
                        TraceTopics.PersonalRules.status("Handling rule removed from somewhere else");
                        // The deleted rule comes from another instance and is a different object,
                        // so it is matched by its ToString text rather than by reference. The
                        // first match wins.
                        Rule r= m_personalRules.Find( delegate( Rule ptr) { return ptr.ToString().Equals( e.Rule.ToString()); });
                        if ( r != null)
                        {
                            m_personalRules.Remove(r);
                            // The list item is found by reference to the matched rule, so only the
                            // item that points at the removed model entry is deleted.
                            for (int i = 0; i < userRules.Items.Count; i++)
                            {
                                if (userRules.Items[i].Tag == r)
                                {
                                    userRules.Items.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                        TraceTopics.PersonalRules.status("Done handling rule removed from somewhere else");
                        break;
                    default:
                        TraceTopics.PersonalRules.warning("Rule action was unexpected!");
                        break;
                }
            }
        }

        /// <summary>
        /// Unsubscribing the static PersonalRulesChanged event releases this form from the event,
        /// so later changes no longer reach a disposed window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PersonalRules.PersonalRulesChanged -= PersonalRulesChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-built layout. It creates the ruleListPanel with the ListView and the rule
        /// buttons, plus a splitter, the details panel and the OK/Cancel/Apply panel. It also
        /// attaches the click handlers. The ListView is set to single-selection details view with
        /// check boxes. AcceptButton and CancelButton map Enter and Escape to the OK and Cancel
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RulesMain));
            this.rulePics = new System.Windows.Forms.ImageList(this.components);
            this.okApplyPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.ruleDetailPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.ruleListRuleDetailsSplitter = new System.Windows.Forms.Splitter();
            this.ruleListPanel = new System.Windows.Forms.Panel();
            this.editRule = new System.Windows.Forms.Button();
            this.copyRule = new System.Windows.Forms.Button();
            this.deleteRule = new System.Windows.Forms.Button();
            this.newRule = new System.Windows.Forms.Button();
            this.moveDown = new System.Windows.Forms.Button();
            this.userRules = new System.Windows.Forms.ListView();
            this.hdrTitle = new System.Windows.Forms.ColumnHeader();
            this.hdrStopsProcessing = new System.Windows.Forms.ColumnHeader();
            this.moveUp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ruleDetails = new PELMEDEX.ThinClient.Rules.UI.RuleListBoxContainer();
            this.okApplyPanel.SuspendLayout();
            this.ruleDetailPanel.SuspendLayout();
            this.ruleListPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // rulePics
            // 
            this.rulePics.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.rulePics, "rulePics");
            this.rulePics.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // okApplyPanel
            // 
            this.okApplyPanel.Controls.Add(this.okButton);
            this.okApplyPanel.Controls.Add(this.cancelButton);
            this.okApplyPanel.Controls.Add(this.applyButton);
            resources.ApplyResources(this.okApplyPanel, "okApplyPanel");
            this.okApplyPanel.Name = "okApplyPanel";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.ImageList = this.rulePics;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.ImageList = this.rulePics;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.ImageList = this.rulePics;
            this.applyButton.Name = "applyButton";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // ruleDetailPanel
            // 
            this.ruleDetailPanel.Controls.Add(this.ruleDetails);
            this.ruleDetailPanel.Controls.Add(this.label1);
            resources.ApplyResources(this.ruleDetailPanel, "ruleDetailPanel");
            this.ruleDetailPanel.Name = "ruleDetailPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ruleListRuleDetailsSplitter
            // 
            this.ruleListRuleDetailsSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.ruleListRuleDetailsSplitter, "ruleListRuleDetailsSplitter");
            this.ruleListRuleDetailsSplitter.Name = "ruleListRuleDetailsSplitter";
            this.ruleListRuleDetailsSplitter.TabStop = false;
            // 
            // ruleListPanel
            // 
            this.ruleListPanel.Controls.Add(this.editRule);
            this.ruleListPanel.Controls.Add(this.copyRule);
            this.ruleListPanel.Controls.Add(this.deleteRule);
            this.ruleListPanel.Controls.Add(this.newRule);
            this.ruleListPanel.Controls.Add(this.moveDown);
            this.ruleListPanel.Controls.Add(this.userRules);
            this.ruleListPanel.Controls.Add(this.moveUp);
            resources.ApplyResources(this.ruleListPanel, "ruleListPanel");
            this.ruleListPanel.Name = "ruleListPanel";
            // 
            // editRule
            // 
            resources.ApplyResources(this.editRule, "editRule");
            this.editRule.ImageList = this.rulePics;
            this.editRule.Name = "editRule";
            this.editRule.Click += new System.EventHandler(this.editRule_Click);
            // 
            // copyRule
            // 
            resources.ApplyResources(this.copyRule, "copyRule");
            this.copyRule.ImageList = this.rulePics;
            this.copyRule.Name = "copyRule";
            this.copyRule.Click += new System.EventHandler(this.copyRule_Click);
            // 
            // deleteRule
            // 
            resources.ApplyResources(this.deleteRule, "deleteRule");
            this.deleteRule.ImageList = this.rulePics;
            this.deleteRule.Name = "deleteRule";
            this.deleteRule.Click += new System.EventHandler(this.deleteRule_Click);
            // 
            // newRule
            // 
            resources.ApplyResources(this.newRule, "newRule");
            this.newRule.ImageList = this.rulePics;
            this.newRule.Name = "newRule";
            this.newRule.Click += new System.EventHandler(this.newRule_Click);
            // 
            // moveDown
            // 
            resources.ApplyResources(this.moveDown, "moveDown");
            this.moveDown.ImageList = this.rulePics;
            this.moveDown.Name = "moveDown";
            this.moveDown.Click += new System.EventHandler(this.moveDown_Click);
            // 
            // userRules
            // 
            resources.ApplyResources(this.userRules, "userRules");
            this.userRules.CheckBoxes = true;
            this.userRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrTitle,
            this.hdrStopsProcessing});
            this.userRules.FullRowSelect = true;
            this.userRules.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.userRules.HideSelection = false;
            this.userRules.MultiSelect = false;
            this.userRules.Name = "userRules";
            this.userRules.UseCompatibleStateImageBehavior = false;
            this.userRules.View = System.Windows.Forms.View.Details;
            this.userRules.SelectedIndexChanged += new System.EventHandler(this.userRules_SelectedIndexChanged);
            // 
            // hdrTitle
            // 
            resources.ApplyResources(this.hdrTitle, "hdrTitle");
            // 
            // hdrStopsProcessing
            // 
            resources.ApplyResources(this.hdrStopsProcessing, "hdrStopsProcessing");
            // 
            // moveUp
            // 
            resources.ApplyResources(this.moveUp, "moveUp");
            this.moveUp.ImageList = this.rulePics;
            this.moveUp.Name = "moveUp";
            this.moveUp.Click += new System.EventHandler(this.moveUp_Click);
            // 
            // ruleDetails
            // 
            resources.ApplyResources(this.ruleDetails, "ruleDetails");
            this.ruleDetails.Name = "ruleDetails";
            this.ruleDetails.Rule = null;
            this.ruleDetails.ShowDelete = true;
            this.ruleDetails.ShowGeneralRulePanel = false;
            this.ruleDetails.Load += new System.EventHandler(this.ruleDetails_Load);
            // 
            // RulesMain
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.ruleListPanel);
            this.Controls.Add(this.ruleListRuleDetailsSplitter);
            this.Controls.Add(this.ruleDetailPanel);
            this.Controls.Add(this.okApplyPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RulesMain";
            this.okApplyPanel.ResumeLayout(false);
            this.ruleDetailPanel.ResumeLayout(false);
            this.ruleListPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Opens the rule builder with no source item, which means a brand-new rule.
        /// </summary>
        private void newRule_Click(object sender, System.EventArgs e)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("newRule_Click"))
            {
                ShowRuleTemplateBuilder(null);
            }
        }

        /// <summary>
        /// Opens the modal rule builder. With a null item it builds a new rule starting on the Name
        /// page. With an item, it edits a clone of that item's Rule starting on the Conditions
        /// page, so cancelling leaves the original untouched. Any exception is traced and
        /// swallowed.
        /// </summary>
        private void ShowRuleTemplateBuilder(ListViewItem lvItem)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("ShowRuleTemplateBuilder"))
            {
                try
                {
                    Rule copiedRule = null;

                    // Cloning means the builder works on a copy, and the original Rule stays in
                    // the list until the dialog returns OK.
                    if (lvItem != null)
                    {
                        TraceTopics.PersonalRules.verbose("Copying rule for user to edit.");

                        copiedRule = (Rule)((Rule)lvItem.Tag).Clone();
                    }

                    TraceTopics.PersonalRules.note("Setting up rule builder...");
                    // The initial page depends only on whether a copy exists: Name for a new rule
                    // and Conditions for an existing one.
                    RuleTemplateBuilder rtb = new RuleTemplateBuilder(
                        m_catalog,
                        RuleTemplateBuilder.BuildMode.Rule,
                        copiedRule,
                        copiedRule == null ? RuleTemplateBuilder.InitialPage.Name : RuleTemplateBuilder.InitialPage.Conditions
                        );

                    if (rtb != null)
                    {
                        rtb.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                        // Nothing changes unless the dialog returns OK and produced a ClientRule.
                        if (rtb.ShowDialog(this) == DialogResult.OK && rtb.ClientRule != null)
                        {
                            // New rule path: the rule is added to the model and appended to the
                            // list, then selected, which raises SelectedIndexChanged and shows its
                            // details.
                            if (copiedRule == null)
                            {
                                m_personalRules.Add(rtb.ClientRule);

                                ListViewItem item = AddClientRuleToUserRules(rtb.ClientRule);

                                if (item != null)
                                {
                                    item.Selected = true;
                                    item.EnsureVisible();
                                }
                            }
                            else
                            {
                                // UpdateListViewItemForRule, called next, overwrites Tag with
                                // rtb.ClientRule. That is the value the item ends up holding.
                                lvItem.Tag = copiedRule;
                                UpdateListViewItemForRule(lvItem, rtb.ClientRule);

                                ruleDetails.Rule = copiedRule;

                                // Swap the edited copy into the rule list at the item's position.
                                m_personalRules.RuleList.Insert(lvItem.Index, copiedRule);
                                // The copy is inserted first, which pushes the old rule one place
                                // down, and that old rule is then removed. With RuleList [a, b, c,
                                // d] and item index 2, inserting x gives [a, b, x, c, d], and
                                // removing index 3 gives [a, b, x, d].
                                m_personalRules.RuleList.RemoveAt(lvItem.Index + 1);
                            }

                            // Refreshes the details pane's list so it reflects the rule produced
                            // by the builder.
                            ruleDetails.UserRuleListBox.UpdateUI();

                            CheckRulesAndUpdate();
                        }
                    }
                    else
                    {
                        TraceTopics.PersonalRules.error("Unable to create rule builder window.");

                        string sErr = Localization.LoadString("ERROR_CREATING_RULE_BUILDER");

                        if (sErr.Length > 0) LocalizedMessageBox.Show(this, sErr, MessageBoxTitle);
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.PersonalRules.exception(e, "Exception caught in ShowRuleTemplateBuilder");
                }
            }
        }

        /// <summary>
        /// Validates every rule with all checks. It stops at the first invalid rule and puts a
        /// localized message with that rule's label and reason in ErrStr. It returns true with an
        /// empty ErrStr when all pass, or when there is no rules object or no rule collection.
        /// </summary>
        private bool CheckRules(ref string ErrStr)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("Checking rule validity"))
            {
                ErrStr = "";

                if (m_personalRules != null)
                {
                    if (m_personalRules.Rules != null)
                    {
                        // Only the first failing rule is reported. If rules 2 and 5 are both
                        // invalid, only rule 2's label appears.
                        foreach (Rule r in m_personalRules.Rules)
                        {
                            string strError = "";

                            if (!RuleHelpers.IsRuleValid(r, RuleHelpers.RuleCheck.CheckAll, ref strError))
                            {
                                TraceTopics.PersonalRules.note("Rule '{}' is not valid.  User will not be able to save personal rules.", r.Label);

                                ErrStr = string.Format(Localization.LoadString("RULES_CANNOT_BE_SAVED"), r.Label, strError);

                                return false;
                            }
                        }

                        TraceTopics.PersonalRules.note("All rules are valid.");
                    }
                    else
                    {
                        TraceTopics.PersonalRules.note("No rules to check.");
                    }
                }
                else
                {
                    TraceTopics.PersonalRules.note("No rules to check.  Personal rules pointer is null.");
                }
            }

            // Reached when every rule passed or there was nothing to check.
            return true;

        }

        /// <summary>
        /// Recomputes whether the rules may be saved and reflects that on the OK and Apply buttons.
        /// A dropped connection always blocks saving, whatever the rules contain.
        /// </summary>
        private void CheckRulesAndUpdate()
        {
            bool rulesValid;

            string errServer = "";

            // Rule validation runs only while connected. Otherwise the connection message replaces
            // any rule error.
            if (ConnManager.Up)
            {
                rulesValid = CheckRules(ref errServer);
            }
            else
            {
                rulesValid = false;

                errServer = Localization.LoadString("NO_SAVE_CONNECTION_DOWN");
            }

            // An empty string clears the ErrorProvider icon. Otherwise the icon sits 8 pixels to
            // the left of the OK button with the message as its tooltip.
            m_errProvider.SetError(okButton, errServer);
            m_errProvider.SetIconAlignment(okButton, ErrorIconAlignment.MiddleLeft);
            m_errProvider.SetIconPadding(okButton, 8);

            // OK and Apply are both enabled or both disabled. The result of the validation above
            // decides which.
            okButton.Enabled = rulesValid;
            applyButton.Enabled = rulesValid;
        }

        /// <summary>
        /// Writes a Rule into an existing ListView item. It sets the Tag, the check box from
        /// Active, the label text, and the second column showing m_yes when the rule has a
        /// terminating action. A null rule leaves the item unchanged.
        /// </summary>
        private void UpdateListViewItemForRule(ListViewItem lvItem, Rule clientRule)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("UpdateListViewItemForRule"))
            {
                if (clientRule != null)
                {
                    TraceTopics.PersonalRules.note("Updating for rule '{}'", clientRule.Label);

                    lvItem.Tag = clientRule;

                    // Setting Checked raises ItemCheck, which rejects the change while
                    // m_bAllowCheck is false. The flag is forced true for this programmatic update
                    // and then restored.
                    bool bOldAllow = m_bAllowCheck;
                    m_bAllowCheck = true;
                    lvItem.Checked = clientRule.Active;
                    lvItem.Text = clientRule.Label;
                    m_bAllowCheck = bOldAllow;

                    // A new item has only its text subitem, so a second one is added before column
                    // 1 is written.
                    while (lvItem.SubItems.Count < 2)
                        lvItem.SubItems.Add("");

                    lvItem.SubItems[1].Text = "";

                    // The second column is cleared first and filled only when the rule has a
                    // terminating action, so a rule that lost its terminating action shows blank.
                    if (TerminatingActionPresent(clientRule))
                    {
                        lvItem.SubItems[1].Text = m_yes;
                    }
                }
                else
                {
                    TraceTopics.PersonalRules.note("Rule was NULL");
                }
            }
        }


        /// <summary>
        /// Appends a placeholder item at the end of the ListView, fills it from the rule and
        /// returns it. Callers that need a different position move the item afterwards.
        /// </summary>
        private ListViewItem AddClientRuleToUserRules(
            Rule clientRule
            )
        {
            ListViewItem lvItem = null;

            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("AddClientRuleToUserRules"))
            {
                // just add an empty item for now so we can call the update method.
                lvItem = userRules.Items.Add("");

                UpdateListViewItemForRule(lvItem, clientRule);
            }

            return lvItem;
        }

        /// <summary>
        /// Rebuilds the ListView from the rules object in its enumeration order. The list is
        /// emptied first, so an empty or null source leaves no rows.
        /// </summary>
        private void LoadRulesFromPersonalRules(
            PersonalRules clientRules
            )
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("Loading Rules to user rules listview..."))
            {
                // Cleared before the null check, so a null argument still results in an empty
                // list.
                userRules.Items.Clear();

                if (clientRules == null)
                {
                    TraceTopics.PersonalRules.note("No rules to load.");
                    return;
                }

                // The count comes from RuleList while the loop enumerates Rules. Each rule
                // appended here lands at the same index it holds in the model.
                if (clientRules.RuleList.Count > 0)
                {
                    foreach (Rule cr in clientRules.Rules)
                    {
                        AddClientRuleToUserRules(cr);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any of the rule's actions has Terminating set. It stops at the first
        /// one, and returns false for a null rule or an empty action list.
        /// </summary>
        private bool TerminatingActionPresent(
            Rule clientRule
            )
        {
            bool bRetVal = false;

            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("Checking if terminating action present on rule."))
            {
                if (clientRule != null)
                {
                    TraceTopics.PersonalRules.note("Checking rule '{}'", clientRule.Label);

                    if (clientRule.ActionList.Count > 0)
                    {
                        for (int i = 0; i < clientRule.ActionList.Count; i++)
                        {
                            // Each ActionList entry is cast to Action, so a non-Action entry would
                            // throw here.
                            Action act = (Action)clientRule.ActionList[i];

                            if (act.Terminating)
                            {
                                bRetVal = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    TraceTopics.PersonalRules.note("No rule to check.  The rule passed in was null.");
                }

                TraceTopics.PersonalRules.note("Returning {}", bRetVal);
            }

            return bRetVal;
        }

        /// <summary>
        /// Syncs the details pane and button states with the selection. With nothing selected, the
        /// details pane is cleared and the move, copy, delete and edit buttons are all disabled.
        /// </summary>
        private void userRules_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (userRules.SelectedItems.Count > 0)
            {
                ListViewItem lvItem = userRules.SelectedItems[0];

                ruleDetails.Rule = (Rule)lvItem.Tag;

                // Moves stay within bounds. With 3 rows and index 2 selected, Up is enabled
                // because 2 > 0 and Down is disabled because 2 is not less than 2.
                moveUp.Enabled = lvItem.Index > 0;
                moveDown.Enabled = lvItem.Index < userRules.Items.Count - 1;
            }
            else
            {
                ruleDetails.Rule = null;

                moveDown.Enabled = false;
                moveUp.Enabled = false;
            }

            // Delete and copy depend only on whether something is selected. The edit button is
            // handled in UpdateButtons.
            deleteRule.Enabled = userRules.SelectedItems.Count > 0;
            copyRule.Enabled = userRules.SelectedItems.Count > 0;

            UpdateButtons();
        }

        /// <summary>
        /// Gate for check-box changes. A change is reverted unless the index is valid and
        /// m_bAllowCheck is set. An accepted change is written straight into the rule's Active flag
        /// without revalidating.
        /// </summary>
        private void userRules_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Setting NewValue to CurrentValue cancels the toggle. This happens when the last
            // mouse press was outside the checkbox column, as recorded by MouseDown.
            if (e.Index < 0 || e.Index >= userRules.Items.Count || !m_bAllowCheck)
            {
                e.NewValue = e.CurrentValue;
                return;
            }
            else
            {
                Rule clientRule = (Rule)userRules.Items[e.Index].Tag;

                // Only Checked counts as active. Unchecked and Indeterminate both set Active to
                // false.
                clientRule.Active = e.NewValue == CheckState.Checked;
            }
        }

        /// <summary>
        /// Edit is enabled whenever a row is selected.
        /// </summary>
        private void UpdateButtons()
        {
            editRule.Enabled = userRules.SelectedItems.Count > 0;
        }

        private void editRule_Click(object sender, System.EventArgs e)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("editRule_Click"))
            {
                EditCurrentlySelectedRule();
            }
        }

        /// <summary>
        /// Opens the builder on the selected rule, but only when exactly one row is selected.
        /// Otherwise it just logs a warning.
        /// </summary>
        private void EditCurrentlySelectedRule()
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("EditCurrentlySelectedRule"))
            {

                if (userRules.SelectedItems.Count == 1)
                {
                    ShowRuleTemplateBuilder(userRules.SelectedItems[0]);
                }
                else
                {
                    TraceTopics.PersonalRules.warning("No rule to edit.  Why was the button enabled?");
                }

            }
        }

        /// <summary>
        /// Closes without uploading. In-memory changes to m_personalRules are not sent to the
        /// server.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Uploads the rules and returns the result. On failure, the server's error text is shown
        /// in a localized message before false is returned.
        /// </summary>
        private bool SavePersonalRules()
        {
            string errorString;

            if (!InternalSavePersonalRules(out errorString))
            {
                string errMsg = String.Format(Localization.LoadString("UNABLE_TO_SAVE_RULES"), errorString);

                LocalizedMessageBox.Show(this, errMsg, MessageBoxTitle);

                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Thin wrapper so that the upload itself is separate from the message-box handling in
        /// SavePersonalRules.
        /// </summary>
        private bool InternalSavePersonalRules(out string errorString)
        {
            return m_personalRules.UploadToServer(out errorString);
        }

        /// <summary>
        /// Saves and leaves the form open. A failure has already been reported to the user by
        /// SavePersonalRules.
        /// </summary>
        private void applyButton_Click(object sender, System.EventArgs e)
        {
            SavePersonalRules();
        }

        /// <summary>
        /// The form closes with an OK result only after a successful upload. On failure it stays
        /// open so the user can retry or cancel.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (SavePersonalRules())
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Moves the selected rule by offset positions in both the ListView and the model. A move
        /// that would leave the list bounds does nothing, for example moving row 0 up gives -1,
        /// which is rejected.
        /// </summary>
        private void MoveSelectedRule(int offset)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("MoveSelectedRule"))
            {
                if (userRules.SelectedItems.Count > 0)
                {
                    ListViewItem selected = userRules.SelectedItems[0];
                    // The same index is used below to read the rule from RuleList, which relies on
                    // list and model positions matching.
                    int nCurIndex = selected.Index;
                    int nNewIndex = nCurIndex + offset;

                    if (nNewIndex >= 0 && nNewIndex < userRules.Items.Count)
                    {
                        ListViewItem newItem;

                        // The old item is removed and an empty one is inserted at the target
                        // index. With 4 rows, moving index 1 down puts the new item at index 2.
                        userRules.Items.Remove(selected);

                        newItem = userRules.Items.Insert(nNewIndex, String.Empty);

                        // Maintain association between listitem and clientRule
                        Rule rule = m_personalRules.RuleList[nCurIndex] as Rule;
                        // Remove and Insert on the model mirror the ListView steps, so after the
                        // move the rule again sits at the same index as its item.
                        m_personalRules.Remove(rule);
                        m_personalRules.Insert(nNewIndex, rule);

                        UpdateListViewItemForRule(newItem, rule);
                        // Do this last because changing contents would un-select it
                        newItem.Selected = true;
                        newItem.EnsureVisible();
                    }
                }
                else
                {
                    TraceTopics.PersonalRules.warning("No rule to move! This should not be called.");
                }
            }
        }

        private void moveUp_Click(object sender, System.EventArgs e)
        {
            MoveSelectedRule(-1);
        }

        private void moveDown_Click(object sender, System.EventArgs e)
        {
            MoveSelectedRule(1);
        }

        /// <summary>
        /// Duplicates the selected rule as an inactive rule labelled from the RULE_COPY template.
        /// It is appended at the end of both the model and the ListView, then selected. Any clone
        /// or format failure is traced and shown with the exception message, or "?" when there is
        /// none.
        /// </summary>
        private void copyRule_Click(object sender, System.EventArgs e)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("copyRule_Click"))
            {
                if (userRules.SelectedItems.Count == 1)
                {
                    ListViewItem item = userRules.SelectedItems[0];

                    if (item.Tag is Rule)
                    {
                        Rule r = item.Tag as Rule;

                        object o = null;

                        try
                        {
                            // Clone returns an object. A null result skips the copy silently.
                            o = r.Clone();

                            if (o != null)
                            {
                                string copyText = Localization.LoadString("RULE_COPY");
                                copyText = string.Format(copyText, r.Label);

                                Rule rCopy = (Rule)o;

                                // The copy starts inactive, so duplicating a rule never runs the
                                // same rule twice until the user checks it.
                                rCopy.Active = false;
                                rCopy.Label = copyText;

                                // We can't currently use PersonalRules.Add because it will make a new one for us
                                m_personalRules.RuleList.Add(o);

                                // Appended after the model entry was appended, so both land at the
                                // last index.
                                ListViewItem copyItem = AddClientRuleToUserRules(rCopy);

                                copyItem.Selected = true;
                                copyItem.EnsureVisible();
                            }

                        }
                        catch (Exception e2)
                        {
                            TraceTopics.PersonalRules.exception(e2, "Exception caught while copying rule.");

                            string sCaughtMsg = Localization.LoadString("COPY_RULE_EXCEPTION_CAUGHT");

                            if (e2.Message != null)
                                sCaughtMsg = String.Format(sCaughtMsg, e2.Message);
                            else
                                sCaughtMsg = String.Format(sCaughtMsg, "?");

                            LocalizedMessageBox.Show(this, sCaughtMsg, MessageBoxTitle);
                        }
                    }
                    else
                    {
                        LocalizedMessageBox.Show(this, Localization.LoadString("CURRENT_ITEM_IS_NOT_A_RULE"), MessageBoxTitle);

                        TraceTopics.PersonalRules.warning("There is no rule to copy.  There is an item in the listbox that is not a rule.  Possible future enhancement?  For now, we'll tell the user to select a rule.  Why is the copy button enabled??");
                    }
                }
                else
                {
                    LocalizedMessageBox.Show(this, Localization.LoadString("PLEASE_SELECT_RULE"), MessageBoxTitle);

                    TraceTopics.PersonalRules.warning("There is no rule to copy.  We'll tell the user to select a rule but we should be getting here.  Why is the copy button enabled??");
                }

            }
        }

        /// <summary>
        /// Deletes the selected rule after a Yes/No confirmation, removing it from the model and
        /// the ListView at the same index, then selects a neighbour. Errors during removal are
        /// traced and shown using the DELETE_RULE_EXCEPTION_CAUGHT text.
        /// </summary>
        private void deleteRule_Click(object sender, System.EventArgs e)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("deleteRule_Click"))
            {
                if (userRules.SelectedItems.Count == 1)
                {
                    ListViewItem item = userRules.SelectedItems[0];

                    if (item.Tag is Rule)
                    {
                        Rule r = item.Tag as Rule;

                        if (LocalizedMessageBox.Show(this, string.Format(Localization.LoadString("CONFIRM_RULE_DELETE"), r.Label), MessageBoxTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            TraceTopics.PersonalRules.always("User has chosen to delete the rule labeled '{}'", r.Label);

                            // The index is saved before removal because it is used afterwards to
                            // choose the next row to select.
                            int nIndex = item.Index;

                            // We can't currently use PersonalRules.DeleteRule because it will find the next rule itself
                            try
                            {
                                // The model entry is removed first, at the item's current index,
                                // while the item is still in the list and that index is still
                                // valid.
                                m_personalRules.RuleList.RemoveAt(item.Index);
                                userRules.Items.RemoveAt(item.Index);

                                if (userRules.Items.Count > 0)
                                {
                                    // The row that moved into the deleted slot is selected, or the
                                    // previous row if the last row was deleted. With 3 rows and
                                    // index 2 deleted, 2 remaining rows give nIndex 2 ≥ 2, so row
                                    // 1 is selected.
                                    if (nIndex >= userRules.Items.Count) nIndex--;

                                    ListViewItem n = userRules.Items[nIndex];

                                    if (n != null)
                                    {
                                        n.Selected = true;
                                        n.EnsureVisible();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.PersonalRules.exception(ex, "Exception encountered while deleting rule.");

                                string sCaughtMsg = Localization.LoadString("DELETE_RULE_EXCEPTION_CAUGHT");

                                if (ex.Message != null)
                                    sCaughtMsg = String.Format(sCaughtMsg, ex.Message);
                                else
                                    sCaughtMsg = String.Format(sCaughtMsg, "?");

                                LocalizedMessageBox.Show(this, sCaughtMsg, MessageBoxTitle);
                            }
                        }
                    }
                    else
                    {
                        TraceTopics.PersonalRules.warning("An item was definitely selected in the listbox but it wasn't a rule.  Possible future enhancement?  Either way, we'll tell the user to select a rule to delete.  Why was the delete button enabled??");

                        LocalizedMessageBox.Show(this, Localization.LoadString("CURRENT_ITEM_IS_NOT_A_RULE"), MessageBoxTitle);
                    }
                }
                else
                {
                    TraceTopics.PersonalRules.warning("No rule to delete.  Why was the delete button enabled to let the user do this??");

                    LocalizedMessageBox.Show(this, Localization.LoadString("PLEASE_SELECT_RULE"), MessageBoxTitle);
                }
            }
        }

        /// <summary>
        /// Stretches the title column to fill the space left by the second column. It acts only
        /// when that space exceeds CHECKBOX_WIDTH + 86 = 110 pixels, and any exception is traced
        /// and ignored.
        /// </summary>
        private void userRules_Resize(object sender, System.EventArgs e)
        {
            try
            {
                if (!IsDisposed)
                {
                    int nWidth = userRules.DisplayRectangle.Width;

                    // Example: a display width of 400 with column 1 at 80 leaves 320, which is
                    // above 110, so column 0 is resized. A width of 180 would leave 100 and
                    // nothing changes.
                    if (nWidth - userRules.Columns[1].Width > CHECKBOX_WIDTH + 86)
                    {
                        userRules.Columns[0].Width = nWidth - userRules.Columns[1].Width;
                        userRules.Refresh();

                        // We double-check this in case whatever calculation/check failed - it probably got the size calculation wrong in the first line when it wasn't visible - this will force the scrollbar to go away
                        if (userRules.Columns[0].Width >= nWidth - userRules.Columns[1].Width - 1)
                        {
                            // Continuing the example, column 0 is first set to 320 and then
                            // trimmed to 319, so the columns total one pixel less than the display
                            // width.
                            userRules.Columns[0].Width = nWidth - userRules.Columns[1].Width - 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.PersonalRules.exception(ex, "Exception caught in userRules_Resize");
            }
        }

        /// <summary>
        /// Any edit in the details pane can change a rule's validity, so OK and Apply are
        /// reevaluated.
        /// </summary>
        private void ruleDetails_UserEditedRulePart(object sender, EventArgs e)
        {
            CheckRulesAndUpdate();
        }

        /// <summary>
        /// Attached to ruleDetails.Load by InitializeComponent and performs no work.
        /// </summary>
        private void ruleDetails_Load(object sender, EventArgs e)
        {

        }

        #region IConnManagerCallback Members

        /// <summary>
        /// Each connection callback reevaluates saving, because CheckRulesAndUpdate blocks OK and
        /// Apply whenever ConnManager is down. The disposal guard keeps controls of a closed form
        /// from being touched.
        /// </summary>
        public void ConnDown()
        {
            if (!IsDisposed && !Disposing) CheckRulesAndUpdate();
        }

        public void ConnKilled()
        {
            if (!IsDisposed && !Disposing) CheckRulesAndUpdate();
        }

        public void ConnUp()
        {
            if (!IsDisposed && !Disposing) CheckRulesAndUpdate();
        }

        public void NewConn()
        {
            if (!IsDisposed && !Disposing) CheckRulesAndUpdate();
        }

        #endregion

        /// <summary>
        /// Double-clicking a row opens the editor unless the cursor is within the checkbox column.
        /// That keeps quick check-box clicks from opening the builder.
        /// </summary>
        private void userRules_DoubleClick(object sender, EventArgs e)
        {
            using (ScopeTrace scopeTrace = TraceTopics.PersonalRules.scope("userRules_DoubleClick"))
            {
                if (userRules.SelectedItems.Count > 0)
                {
                    // The cursor position is converted to ListView coordinates so it can be
                    // compared with the 24-pixel checkbox width.
                    if (userRules.PointToClient(System.Windows.Forms.Cursor.Position).X > CHECKBOX_WIDTH)   // 24 = width of image for 1 checkbox state
                        EditCurrentlySelectedRule();
                }
            }
        }

        /// <summary>
        /// Permission flag read by userRules_ItemCheck. MouseDown sets it, and
        /// UpdateListViewItemForRule raises it temporarily for programmatic changes.
        /// </summary>
        bool m_bAllowCheck = true;

        /// <summary>
        /// Records whether the latest mouse press landed in the checkbox column. A press at X 10
        /// allows the check change that follows, while a press at X 50 blocks it.
        /// </summary>
        private void userRules_MouseDown(object sender, MouseEventArgs e)
        {
            m_bAllowCheck = (e.X < CHECKBOX_WIDTH);
        }
    }
}
