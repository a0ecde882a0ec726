namespace PELMEDEX.LogViewer
{
    public partial class LogWindow : System.Windows.Forms.Form {
        private void InitializeComponent() {
                    this.components = new System.ComponentModel.Container();
                    this.resources = new System.ComponentModel.ComponentResourceManager(typeof(LogWindow));
                    this.listView1 = new LogListView(this);
                    this.menuStrip1 = new System.Windows.Forms.MenuStrip();
                    this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fileNewWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fileOpenLatestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fileReplaceLatestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fileDeleteLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.fileExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.copyAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.copyAsSimpleTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.copyAsRichTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.copyAsHtmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.copyAsCsvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.editPasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.timeJitterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.logHeaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.showFunctionNamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.showContextInDetailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.manageColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.refreshLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.autoRefreshLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.showBookmarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.colorColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.timeSynchroNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.decryptMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterUndoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterRedoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSeparator90 = new System.Windows.Forms.ToolStripSeparator();
                    this.filterGlobalTimeRangeSet = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterGlobalTimeRangeSetBegin = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterGlobalTimeRangeSetEnd = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterGlobalTimeRangeUnset = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSeparator91 = new System.Windows.Forms.ToolStripSeparator();
                    this.filterQuickStringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterAddToCurrentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelVerboseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelNotesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelWarningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelErrorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSetTraceLevelCriticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterClearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.filterSavedFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchForwardOnNamedFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchBackwardOnNamedFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchForwardOnMsgTypeFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchBackwardOnMsgTypeFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchForwardOnColorFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchBackwardOnColorFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripSeparator80 = new System.Windows.Forms.ToolStripSeparator();
                    this.searchMatchingScopeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchTimestampJumpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchNextSameThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchPrevSameThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchLastSameThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchStepOutForwardCallLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchStepOutBackwardCallLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchStepOverForwardCallLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchStepOverBackwardCallLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchStepIntoForwardCallLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchStepIntoBackwardCallLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolStripSeparator82 = new System.Windows.Forms.ToolStripSeparator();
                    this.searchToggleBookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchNextBookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchPrevBookmarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
                    this.searchMatchingScopeToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.searchTimestampJumpToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.refreshLogToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.autoRefreshLogToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.bookmarkToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
                    this.bookmarkToggleToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.bookmarkJumpNextToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.bookmarkJumpPrevToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.filteringToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
                    this.filterConfigDropDownToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
                    this.filterConfigDropDown = new System.Windows.Forms.ToolStripDropDown();
                    this.filterUndoToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.filterRedoToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.filterClearAllToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.afterFilteringToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
                    this.searchFirstMsgTypeToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.searchPrevMsgTypeToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.searchMsgTypeToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
                    this.searchMsgTypeToolStripDropDown = new System.Windows.Forms.ToolStripDropDown();
                    this.searchNextMsgTypeToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.searchLastMsgTypeToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.afterSearchMsgTypeStripSeparator = new System.Windows.Forms.ToolStripSeparator();
                    this.buttonGlobalRimeRangeSet = new System.Windows.Forms.ToolStripButton();
                    this.buttonGlobalRimeRangeSetBegin = new System.Windows.Forms.ToolStripButton();
                    this.buttonGlobalRimeRangeSetEnd = new System.Windows.Forms.ToolStripButton();
                    this.buttonGlobalRimeRangeUnset = new System.Windows.Forms.ToolStripButton();
                    this.buttonGlobalRimeRangeSep = new System.Windows.Forms.ToolStripSeparator();
                    this.timeSynchroNowToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.showFunctionNameToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.showContextInDetailToolStripButton = new System.Windows.Forms.ToolStripButton();
                    this.filterSetTraceLevelToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
                    this.filterSetTraceLevelToolStripDropDown = new System.Windows.Forms.ToolStripDropDown();
                    this.buttonBankAdHocPreSep = new System.Windows.Forms.ToolStripSeparator();
                    this.buttonBankAdHoc1ToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
                    this.buttonBankAdHoc1ToolStripDropDown = new System.Windows.Forms.ToolStripDropDown();
                    this.buttonBankAdHoc2ToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
                    this.buttonBankAdHoc2ToolStripDropDown = new System.Windows.Forms.ToolStripDropDown();
                    this.buttonBankAdHoc3ToolStripButton = new System.Windows.Forms.ToolStripDropDownButton();
                    this.buttonBankAdHoc3ToolStripDropDown = new System.Windows.Forms.ToolStripDropDown();
                    this.buttonBankAdHocPostSep = new System.Windows.Forms.ToolStripSeparator();
                    this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolsAnaylzeContextAttribs = new System.Windows.Forms.ToolStripMenuItem();
                    this.toolsTakeSnapshot = new System.Windows.Forms.ToolStripMenuItem();
                    this.menuStrip1.SuspendLayout();
                    this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 24);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(706, 446);
            this.listView1.TabIndex = 1;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsMenu,
            this.filterToolStripMenuItem,
            this.searchToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(706, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileNewWindowToolStripMenuItem,
            this.fileOpenLatestToolStripMenuItem,
            this.fileReplaceLatestToolStripMenuItem,
            this.fileDeleteLogToolStripMenuItem,
            this.fileExportToolStripMenuItem});
            this.fileToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.fileToolStripMenuItem.MergeIndex = -1;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // fileNewWindowToolStripMenuItem
            // 
            this.fileNewWindowToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.fileNewWindowToolStripMenuItem.MergeIndex = 0;
            this.fileNewWindowToolStripMenuItem.Name = "fileNewWindowToolStripMenuItem";
            this.fileNewWindowToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.fileNewWindowToolStripMenuItem.Text = "Clone Log &Window";
            this.fileNewWindowToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+N";
            this.fileNewWindowToolStripMenuItem.ShowShortcutKeys = true;
            this.fileNewWindowToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            // 
            // fileOpenLatestToolStripMenuItem
            // 
            this.fileOpenLatestToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.fileOpenLatestToolStripMenuItem.MergeIndex = 1;
            this.fileOpenLatestToolStripMenuItem.Name = "fileOpenLatestToolStripMenuItem";
            this.fileOpenLatestToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.fileOpenLatestToolStripMenuItem.Text = "Open &Latest in Series";
            this.fileOpenLatestToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+N";
            this.fileOpenLatestToolStripMenuItem.ShowShortcutKeys = true;
            this.fileOpenLatestToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.N;
            // 
            // fileReplaceLatestToolStripMenuItem
            // 
            this.fileReplaceLatestToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.fileReplaceLatestToolStripMenuItem.MergeIndex = 2;
            this.fileReplaceLatestToolStripMenuItem.Name = "fileReplaceLatestToolStripMenuItem";
            this.fileReplaceLatestToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.fileReplaceLatestToolStripMenuItem.Text = "R&eplace with Latest in Series";
            this.fileReplaceLatestToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Alt+N";
            this.fileReplaceLatestToolStripMenuItem.ShowShortcutKeys = true;
            this.fileReplaceLatestToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            // 
            // fileDeleteLogToolStripMenuItem
            // 
            this.fileDeleteLogToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.fileDeleteLogToolStripMenuItem.MergeIndex = 5;
            this.fileDeleteLogToolStripMenuItem.Name = "fileDeleteLogToolStripMenuItem";
            this.fileDeleteLogToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.fileDeleteLogToolStripMenuItem.Text = "&Delete Log";
            this.fileDeleteLogToolStripMenuItem.ShowShortcutKeys = false;
            // 
            // fileExportToolStripMenuItem
            // 
            this.fileExportToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.fileExportToolStripMenuItem.MergeIndex = 8;
            this.fileExportToolStripMenuItem.Name = "fileExportToolStripMenuItem";
            this.fileExportToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.fileExportToolStripMenuItem.Text = "Ex&port to File...";
            this.fileExportToolStripMenuItem.ShowShortcutKeys = false;
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyAsToolStripMenuItem,
            this.editPasteToolStripMenuItem});
            this.editToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.editToolStripMenuItem.MergeIndex = -1;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // copyAsToolStripMenuItem
            // 
            this.copyAsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyAsSimpleTextToolStripMenuItem,
            this.copyAsRichTextToolStripMenuItem,
            this.copyAsHtmlToolStripMenuItem,
            this.copyAsCsvToolStripMenuItem});
            this.copyAsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.copyAsToolStripMenuItem.MergeIndex = 1;
            this.copyAsToolStripMenuItem.Name = "copyAsToolStripMenuItem";
            this.copyAsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.copyAsToolStripMenuItem.Text = "C&opy As";
            this.copyAsToolStripMenuItem.ShowShortcutKeys = false;
            // 
            // copyAsSimpleTextToolStripMenuItem
            // 
            this.copyAsSimpleTextToolStripMenuItem.Name = "copyAsSimpleTextToolStripMenuItem";
            this.copyAsSimpleTextToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.copyAsSimpleTextToolStripMenuItem.Text = "&Simple Text";
            // 
            // copyAsRichTextToolStripMenuItem
            // 
            this.copyAsRichTextToolStripMenuItem.Name = "copyAsRichTextToolStripMenuItem";
            this.copyAsRichTextToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.copyAsRichTextToolStripMenuItem.Text = "&Rich Text";
            // 
            // copyAsHtmlToolStripMenuItem
            // 
            this.copyAsHtmlToolStripMenuItem.Name = "copyAsHtmlToolStripMenuItem";
            this.copyAsHtmlToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.copyAsHtmlToolStripMenuItem.Text = "&HTML Table";
            // 
            // copyAsCsvToolStripMenuItem
            // 
            this.copyAsCsvToolStripMenuItem.Name = "copyAsCsvToolStripMenuItem";
            this.copyAsCsvToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.copyAsCsvToolStripMenuItem.Text = "&CSV Text";
            // 
            // editPasteToolStripMenuItem
            // 
            this.editPasteToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.editPasteToolStripMenuItem.MergeIndex = 1;
            this.editPasteToolStripMenuItem.Name = "editPasteToolStripMenuItem";
            this.editPasteToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.editPasteToolStripMenuItem.Visible = false;
            this.editPasteToolStripMenuItem.Text = "&Paste";
            this.editPasteToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
            this.editPasteToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+V";
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.timeJitterToolStripMenuItem,
            this.logHeaderToolStripMenuItem,
            this.showFunctionNamesToolStripMenuItem,
            this.showContextInDetailToolStripMenuItem,
            this.manageColumnsToolStripMenuItem,
            this.showBookmarksToolStripMenuItem,
            this.autoRefreshLogToolStripMenuItem,
            this.refreshLogToolStripMenuItem,
            this.colorColumnToolStripMenuItem,
            this.timeSynchroNowToolStripMenuItem,
            this.decryptMessageToolStripMenuItem});
            this.viewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.viewToolStripMenuItem.MergeIndex = -1;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // timeJitterToolStripMenuItem
            // 
            this.timeJitterToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.timeJitterToolStripMenuItem.MergeIndex = 3;
            this.timeJitterToolStripMenuItem.Name = "timeJitterToolStripMenuItem";
            this.timeJitterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.timeJitterToolStripMenuItem.Text = "Set &Manual Time Offset...";
            this.timeJitterToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("searchTimestampJumpToolStripButton.Image"));
            this.timeJitterToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            // 
            // logHeaderToolStripMenuItem
            // 
            this.logHeaderToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.logHeaderToolStripMenuItem.MergeIndex = 3;
            this.logHeaderToolStripMenuItem.Name = "logHeaderToolStripMenuItem";
            this.logHeaderToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.logHeaderToolStripMenuItem.Text = "Log &Header...";
            // 
            // showFunctionNamesToolStripMenuItem
            // 
            this.showFunctionNamesToolStripMenuItem.Checked = true;
            this.showFunctionNamesToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showFunctionNamesToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.showFunctionNamesToolStripMenuItem.MergeIndex = 4;
            this.showFunctionNamesToolStripMenuItem.Name = "showFunctionNamesToolStripMenuItem";
            this.showFunctionNamesToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.showFunctionNamesToolStripMenuItem.Text = "Show &Function Names";
            this.showFunctionNamesToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("function.Image"));
            this.showFunctionNamesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            // 
            // showContextInDetailToolStripMenuItem
            // 
            this.showContextInDetailToolStripMenuItem.CheckOnClick = true;
            this.showContextInDetailToolStripMenuItem.Checked = true;
            this.showContextInDetailToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.showContextInDetailToolStripMenuItem.MergeIndex = 5;
            this.showContextInDetailToolStripMenuItem.Name = "showContextInDetailToolStripMenuItem";
            this.showContextInDetailToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.showContextInDetailToolStripMenuItem.Text = "Show Context Attributes in Message &Detail";
            this.showContextInDetailToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("context_attribute.Image"));
            this.showContextInDetailToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            // 
            // manageColumnsToolStripMenuItem
            // 
            this.manageColumnsToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.manageColumnsToolStripMenuItem.MergeIndex = 6;
            this.manageColumnsToolStripMenuItem.Name = "manageColumnsToolStripMenuItem";
            this.manageColumnsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.manageColumnsToolStripMenuItem.Text = "Manage &Columns...";
            // 
            // refreshLogToolStripMenuItem
            // 
            this.refreshLogToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.refreshLogToolStripMenuItem.MergeIndex = 9;
            this.refreshLogToolStripMenuItem.Name = "refreshLogToolStripMenuItem";
            this.refreshLogToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.refreshLogToolStripMenuItem.Text = "&Refresh Log!";
            this.refreshLogToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.refreshLogToolStripMenuItem.ShowShortcutKeys = true;
            this.refreshLogToolStripMenuItem.ShortcutKeyDisplayString = "F5";
            this.refreshLogToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("refreshLogToolStripButton.Image"));
            this.refreshLogToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            // 
            // autoRefreshLogToolStripMenuItem
            // 
            this.autoRefreshLogToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.autoRefreshLogToolStripMenuItem.MergeIndex = 8;
            this.autoRefreshLogToolStripMenuItem.Name = "autoRefreshLogToolStripMenuItem";
            this.autoRefreshLogToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.autoRefreshLogToolStripMenuItem.Text = "&Auto Refresh Log";
            this.autoRefreshLogToolStripMenuItem.CheckOnClick = true;
            this.autoRefreshLogToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("autoRefreshLogToolStripButton.Image"));
            this.autoRefreshLogToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            // 
            // showBookmarksToolStripMenuItem
            // 
            this.showBookmarksToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.showBookmarksToolStripMenuItem.MergeIndex = 7;
            this.showBookmarksToolStripMenuItem.Name = "showBookmarksToolStripMenuItem";
            this.showBookmarksToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.showBookmarksToolStripMenuItem.Text = "Show &Bookmarks...";
            this.showBookmarksToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("showBookmarksToolStripMenuItem.Image"));
            this.showBookmarksToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.showBookmarksToolStripMenuItem.ShowShortcutKeys = true;
            this.showBookmarksToolStripMenuItem.ShortcutKeyDisplayString = "Alt+F2";
            this.showBookmarksToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F2;
            // 
            // colorColumnToolStripMenuItem
            // 
            this.colorColumnToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.colorColumnToolStripMenuItem.MergeIndex = 19;
            this.colorColumnToolStripMenuItem.Name = "colorColumnToolStripMenuItem";
            this.colorColumnToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.colorColumnToolStripMenuItem.Text = "C&olor Column";
            this.colorColumnToolStripMenuItem.ShowShortcutKeys = false;
            // 
            // timeSynchroNowToolStripMenuItem
            // 
            this.timeSynchroNowToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.timeSynchroNowToolStripMenuItem.MergeIndex = 20;
            this.timeSynchroNowToolStripMenuItem.Name = "timeSynchroNowToolStripMenuItem";
            this.timeSynchroNowToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.timeSynchroNowToolStripMenuItem.Text = "Synchron&ize Now With Other Logs";
            this.timeSynchroNowToolStripMenuItem.ShowShortcutKeys = false;
            this.timeSynchroNowToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("synchronize_now.Image"));
            this.timeSynchroNowToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            // 
            // decryptMessageToolStripMenuItem
            // 
            this.decryptMessageToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            this.decryptMessageToolStripMenuItem.MergeIndex = 21;
            this.decryptMessageToolStripMenuItem.Name = "decryptMessageToolStripMenuItem";
            this.decryptMessageToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.decryptMessageToolStripMenuItem.Text = "Decr&ypt Message";
            this.decryptMessageToolStripMenuItem.ShowShortcutKeys = false;
            this.decryptMessageToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("unlocked.Image"));
            this.decryptMessageToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            // 
            // filterToolStripMenuItem
            // 
            this.filterToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterUndoToolStripMenuItem,
            this.filterRedoToolStripMenuItem,
            this.filterSeparator90,
            this.filterGlobalTimeRangeSet,
            this.filterGlobalTimeRangeSetBegin,
            this.filterGlobalTimeRangeSetEnd,
            this.filterGlobalTimeRangeUnset,
            this.filterSeparator91,
            this.filterQuickStringToolStripMenuItem,
            this.filterAddToCurrentToolStripMenuItem,
            this.filterSetTraceLevelToolStripMenuItem,
            this.filterConfigToolStripMenuItem,
            this.filterClearAllToolStripMenuItem,
            this.filterSavedFiltersToolStripMenuItem});
            this.filterToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterToolStripMenuItem.MergeIndex = 3;
            this.filterToolStripMenuItem.Name = "filterToolStripMenuItem";
            this.filterToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.filterToolStripMenuItem.Text = "F&ilter";
            // 
            // filterUndoToolStripMenuItem
            // 
            this.filterUndoToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterUndoToolStripMenuItem.Name = "filterUndoToolStripMenuItem";
            this.filterUndoToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("filterUndo.Image"));
            this.filterUndoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterUndoToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.filterUndoToolStripMenuItem.Text = "&Undo Filter Change";
            this.filterUndoToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z;
            this.filterUndoToolStripMenuItem.ShowShortcutKeys = true;
            this.filterUndoToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Z";
            // 
            // filterRedoToolStripMenuItem
            // 
            this.filterRedoToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterRedoToolStripMenuItem.Name = "filterRedoToolStripMenuItem";
            this.filterRedoToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("filterRedo.Image"));
            this.filterRedoToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterRedoToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.filterRedoToolStripMenuItem.Text = "&Redo Filter Change";
            this.filterRedoToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y;
            this.filterRedoToolStripMenuItem.ShowShortcutKeys = true;
            this.filterRedoToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Y";
            // 
            // filterSeparator90
            // 
            this.filterSeparator90.Name = "filterSeparator90";
            this.filterSeparator90.Size = new System.Drawing.Size(148, 6);
            this.filterSeparator90.MergeAction = System.Windows.Forms.MergeAction.Insert;
            // 
            // filterGlobalTimeRangeSet
            // 
            this.filterGlobalTimeRangeSet.Name = "filterGlobalTimeRangeSet";
            this.filterGlobalTimeRangeSet.Image = (System.Drawing.Image)(resources.GetObject("time_range.Image"));
            this.filterGlobalTimeRangeSet.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterGlobalTimeRangeSet.Size = new System.Drawing.Size(190, 22);
            this.filterGlobalTimeRangeSet.Text = "Set &Global Time Range Filter";
            // 
            // filterGlobalTimeRangeSetBegin
            // 
            this.filterGlobalTimeRangeSetBegin.Name = "filterGlobalTimeRangeSetBegin";
            this.filterGlobalTimeRangeSetBegin.Image = (System.Drawing.Image)(resources.GetObject("time_range_open.Image"));
            this.filterGlobalTimeRangeSetBegin.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterGlobalTimeRangeSetBegin.Size = new System.Drawing.Size(190, 22);
            this.filterGlobalTimeRangeSetBegin.Text = "Set Global Time Range Filter &Begin";
            // 
            // filterGlobalTimeRangeSetEnd
            // 
            this.filterGlobalTimeRangeSetEnd.Name = "filterGlobalTimeRangeSetEnd";
            this.filterGlobalTimeRangeSetEnd.Image = (System.Drawing.Image)(resources.GetObject("time_range_close.Image"));
            this.filterGlobalTimeRangeSetEnd.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterGlobalTimeRangeSetEnd.Size = new System.Drawing.Size(190, 22);
            this.filterGlobalTimeRangeSetEnd.Text = "Set Global Time Range Filter &End";
            // 
            // filterGlobalTimeRangeUnset
            // 
            this.filterGlobalTimeRangeUnset.Name = "filterGlobalTimeRangeUnset";
            this.filterGlobalTimeRangeUnset.Image = (System.Drawing.Image)(resources.GetObject("time_range_clear.Image"));
            this.filterGlobalTimeRangeUnset.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterGlobalTimeRangeUnset.Size = new System.Drawing.Size(190, 22);
            this.filterGlobalTimeRangeUnset.Text = "&Clear Global Time Range Filter";
            // 
            // filterSeparator91
            // 
            this.filterSeparator91.Name = "filterSeparator91";
            this.filterSeparator91.Size = new System.Drawing.Size(148, 6);
            // 
            // filterQuickStringToolStripMenuItem
            // 
            this.filterQuickStringToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterQuickStringToolStripMenuItem.Name = "filterQuickStringToolStripMenuItem";
            this.filterQuickStringToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("filter.Image"));
            this.filterQuickStringToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterQuickStringToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.filterQuickStringToolStripMenuItem.Text = "&Quick String Filter...";
            this.filterQuickStringToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Alt+F";
            this.filterQuickStringToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F;
            this.filterQuickStringToolStripMenuItem.ShowShortcutKeys = true;
            // 
            // filterAddToCurrentToolStripMenuItem
            // 
            this.filterAddToCurrentToolStripMenuItem.Name = "filterAddToCurrentToolStripMenuItem";
            this.filterAddToCurrentToolStripMenuItem.Text = "Add to Filter";
            // 
            // filterSetTraceLevelToolStripMenuItem
            // 
            this.filterSetTraceLevelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterSetTraceLevelAllToolStripMenuItem,
            this.filterSetTraceLevelVerboseToolStripMenuItem,
            this.filterSetTraceLevelNotesToolStripMenuItem,
            this.filterSetTraceLevelStatusToolStripMenuItem,
            this.filterSetTraceLevelWarningToolStripMenuItem,
            this.filterSetTraceLevelErrorToolStripMenuItem,
            this.filterSetTraceLevelCriticalToolStripMenuItem});
            this.filterSetTraceLevelToolStripMenuItem.Name = "filterSetTraceLevelToolStripMenuItem";
            this.filterSetTraceLevelToolStripMenuItem.Text = "Set Trace &Level Filter";
            // 
            // filterSetTraceLevelAllToolStripMenuItem
            // 
            this.filterSetTraceLevelAllToolStripMenuItem.Name = "filterSetTraceLevelAllToolStripMenuItem";
            this.filterSetTraceLevelAllToolStripMenuItem.Text = "&All";
            // 
            // filterSetTraceLevelVerboseToolStripMenuItem
            // 
            this.filterSetTraceLevelVerboseToolStripMenuItem.Name = "filterSetTraceLevelVerboseToolStripMenuItem";
            this.filterSetTraceLevelVerboseToolStripMenuItem.Text = "&Verbose Notes";
            // 
            // filterSetTraceLevelNotesToolStripMenuItem
            // 
            this.filterSetTraceLevelNotesToolStripMenuItem.Name = "filterSetTraceLevelNotesToolStripMenuItem";
            this.filterSetTraceLevelNotesToolStripMenuItem.Text = "&Notes";
            // 
            // filterSetTraceLevelStatusToolStripMenuItem
            // 
            this.filterSetTraceLevelStatusToolStripMenuItem.Name = "filterSetTraceLevelStatusToolStripMenuItem";
            this.filterSetTraceLevelStatusToolStripMenuItem.Text = "&Status";
            // 
            // filterSetTraceLevelWarningToolStripMenuItem
            // 
            this.filterSetTraceLevelWarningToolStripMenuItem.Name = "filterSetTraceLevelWarningToolStripMenuItem";
            this.filterSetTraceLevelWarningToolStripMenuItem.Text = "&Warning";
            // 
            // filterSetTraceLevelErrorToolStripMenuItem
            // 
            this.filterSetTraceLevelErrorToolStripMenuItem.Name = "filterSetTraceLevelErrorToolStripMenuItem";
            this.filterSetTraceLevelErrorToolStripMenuItem.Text = "&Error";
            // 
            // filterSetTraceLevelCriticalToolStripMenuItem
            // 
            this.filterSetTraceLevelCriticalToolStripMenuItem.Name = "filterSetTraceLevelCriticalToolStripMenuItem";
            this.filterSetTraceLevelCriticalToolStripMenuItem.Text = "&Critical Error";
            // 
            // filterConfigToolStripMenuItem
            // 
            this.filterConfigToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterConfigToolStripMenuItem.Name = "filterConfigToolStripMenuItem";
            this.filterConfigToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("filter.Image"));
            this.filterConfigToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterConfigToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.filterConfigToolStripMenuItem.Text = "&Filter Configuration...";
            // 
            // filterClearAllToolStripMenuItem
            // 
            this.filterClearAllToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("filterClearAllToolStripMenuItem.Image"));
            this.filterClearAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterClearAllToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterClearAllToolStripMenuItem.Name = "filterClearAllToolStripMenuItem";
            this.filterClearAllToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.filterClearAllToolStripMenuItem.Text = "Clear &All Filters";
            // 
            // filterSavedFiltersToolStripMenuItem
            // 
            this.filterSavedFiltersToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.filterSavedFiltersToolStripMenuItem.Name = "filterSavedFiltersToolStripMenuItem";
            this.filterSavedFiltersToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.filterSavedFiltersToolStripMenuItem.Text = "&Saved Filters";
                    this.filterSavedFiltersToolStripMenuItem.DropDownItems.Add("(none)");
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchForwardOnNamedFilterToolStripMenuItem,
            this.searchBackwardOnNamedFilterToolStripMenuItem,
            this.searchForwardOnMsgTypeFilterToolStripMenuItem,
            this.searchBackwardOnMsgTypeFilterToolStripMenuItem,
            this.searchForwardOnColorFilterToolStripMenuItem,
            this.searchBackwardOnColorFilterToolStripMenuItem,
            this.toolStripSeparator80,
            this.searchMatchingScopeToolStripMenuItem,
            this.searchTimestampJumpToolStripMenuItem,
            this.searchNextSameThreadToolStripMenuItem,
            this.searchPrevSameThreadToolStripMenuItem,
            this.searchLastSameThreadToolStripMenuItem,
            this.searchStepOutForwardCallLevelToolStripMenuItem,
            this.searchStepOutBackwardCallLevelToolStripMenuItem,
            this.searchStepOverForwardCallLevelToolStripMenuItem,
            this.searchStepOverBackwardCallLevelToolStripMenuItem,
            this.searchStepIntoForwardCallLevelToolStripMenuItem,
            this.searchStepIntoBackwardCallLevelToolStripMenuItem,
            this.toolStripSeparator82,
            this.searchToggleBookmarkToolStripMenuItem,
            this.searchPrevBookmarkToolStripMenuItem,
            this.searchNextBookmarkToolStripMenuItem});
            this.searchToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchToolStripMenuItem.MergeIndex = 4;
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.searchToolStripMenuItem.Text = "&Search";
            // 
            // searchForwardOnNamedFilterToolStripMenuItem
            // 
                    this.searchForwardOnNamedFilterToolStripMenuItem.DropDownItems.Add("(none)");
            this.searchForwardOnNamedFilterToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchForwardOnNamedFilterToolStripMenuItem.Name = "searchForwardOnNamedFilterToolStripMenuItem";
            this.searchForwardOnNamedFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchForwardOnNamedFilterToolStripMenuItem.Text = "Search Forward on Named Expression";
            // 
            // searchBackwardOnNamedFilterToolStripMenuItem
            // 
                    this.searchBackwardOnNamedFilterToolStripMenuItem.DropDownItems.Add("(none)");
            this.searchBackwardOnNamedFilterToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchBackwardOnNamedFilterToolStripMenuItem.Name = "searchBackwardOnNamedFilterToolStripMenuItem";
            this.searchBackwardOnNamedFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchBackwardOnNamedFilterToolStripMenuItem.Text = "Search Backward on Named Expression";
            // 
            // searchForwardOnMsgTypeFilterToolStripMenuItem
            // 
            this.searchForwardOnMsgTypeFilterToolStripMenuItem.Name = "searchForwardOnMsgTypeFilterToolStripMenuItem";
            this.searchForwardOnMsgTypeFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchForwardOnMsgTypeFilterToolStripMenuItem.Text = "Search Forward on Message Type";
            // 
            // searchBackwardOnMsgTypeFilterToolStripMenuItem
            // 
            this.searchBackwardOnMsgTypeFilterToolStripMenuItem.Name = "searchBackwardOnMsgTypeFilterToolStripMenuItem";
            this.searchBackwardOnMsgTypeFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchBackwardOnMsgTypeFilterToolStripMenuItem.Text = "Search Backward on Message Type";
            // 
            // searchForwardOnColorFilterToolStripMenuItem
            // 
            this.searchForwardOnColorFilterToolStripMenuItem.Name = "searchForwardOnColorFilterToolStripMenuItem";
            this.searchForwardOnColorFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchForwardOnColorFilterToolStripMenuItem.Text = "Search Forward on Message Color";
            this.searchForwardOnColorFilterToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+Down";
            this.searchForwardOnColorFilterToolStripMenuItem.ShowShortcutKeys = true;
            this.searchForwardOnColorFilterToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            // 
            // searchBackwardOnColorFilterToolStripMenuItem
            // 
            this.searchBackwardOnColorFilterToolStripMenuItem.Name = "searchBackwardOnColorFilterToolStripMenuItem";
            this.searchBackwardOnColorFilterToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchBackwardOnColorFilterToolStripMenuItem.Text = "Search Backward on Message Color";
            this.searchBackwardOnColorFilterToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+Up";
            this.searchBackwardOnColorFilterToolStripMenuItem.ShowShortcutKeys = true;
            this.searchBackwardOnColorFilterToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control;
            // 
            // toolStripSeparator80
            // 
            this.toolStripSeparator80.Name = "toolStripSeparator80";
            this.toolStripSeparator80.Size = new System.Drawing.Size(148, 6);
            this.toolStripSeparator80.MergeAction = System.Windows.Forms.MergeAction.Insert;
            // 
            // searchMatchingScopeToolStripMenuItem
            // 
            this.searchMatchingScopeToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchMatchingScopeToolStripMenuItem.Name = "searchMatchingScopeToolStripMenuItem";
            this.searchMatchingScopeToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchMatchingScopeToolStripMenuItem.Text = "Jump to Matching Scope/Create";
            this.searchMatchingScopeToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("searchMatchingScopeToolStripButton.Image"));
            this.searchMatchingScopeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchMatchingScopeToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+E";
            this.searchMatchingScopeToolStripMenuItem.ShowShortcutKeys = true;
            this.searchMatchingScopeToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E;
            // 
            // searchTimestampJumpToolStripMenuItem
            // 
            this.searchTimestampJumpToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchTimestampJumpToolStripMenuItem.Name = "searchTimestampJumpToolStripMenuItem";
            this.searchTimestampJumpToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchTimestampJumpToolStripMenuItem.Text = "Jump to Specific Timestamp";
            this.searchTimestampJumpToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("searchTimestampJumpToolStripButton.Image"));
            this.searchTimestampJumpToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchTimestampJumpToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+T";
            this.searchTimestampJumpToolStripMenuItem.ShowShortcutKeys = true;
            this.searchTimestampJumpToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T;
            // 
            // searchNextSameThreadToolStripMenuItem
            // 
            this.searchNextSameThreadToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchNextSameThreadToolStripMenuItem.Name = "searchNextSameThreadToolStripMenuItem";
            this.searchNextSameThreadToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchNextSameThreadToolStripMenuItem.Text = "Jump to Next Thread Message";
            this.searchNextSameThreadToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("threads.Image"));
            this.searchNextSameThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchNextSameThreadToolStripMenuItem.ShortcutKeyDisplayString = "F4";
            this.searchNextSameThreadToolStripMenuItem.ShowShortcutKeys = true;
            this.searchNextSameThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            // 
            // searchPrevSameThreadToolStripMenuItem
            // 
            this.searchPrevSameThreadToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchPrevSameThreadToolStripMenuItem.Name = "searchPrevSameThreadToolStripMenuItem";
            this.searchPrevSameThreadToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchPrevSameThreadToolStripMenuItem.Text = "Jump to Previous Thread Message";
            this.searchPrevSameThreadToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("threads.Image"));
            this.searchPrevSameThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchPrevSameThreadToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F4";
            this.searchPrevSameThreadToolStripMenuItem.ShowShortcutKeys = true;
            this.searchPrevSameThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F4;
            // 
            // searchLastSameThreadToolStripMenuItem
            // 
            this.searchLastSameThreadToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchLastSameThreadToolStripMenuItem.Name = "searchLastSameThreadToolStripMenuItem";
            this.searchLastSameThreadToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchLastSameThreadToolStripMenuItem.Text = "Jump to Last Thread Message";
            this.searchLastSameThreadToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("threads.Image"));
            this.searchLastSameThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchLastSameThreadToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+F4";
            this.searchLastSameThreadToolStripMenuItem.ShowShortcutKeys = true;
            this.searchLastSameThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4;
            // 
            // searchStepOutForwardCallLevelToolStripMenuItem
            // 
            this.searchStepOutForwardCallLevelToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchStepOutForwardCallLevelToolStripMenuItem.Name = "searchStepOutForwardCallLevelToolStripMenuItem";
            this.searchStepOutForwardCallLevelToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchStepOutForwardCallLevelToolStripMenuItem.Text = "Jump Out of Current Call Level";
            this.searchStepOutForwardCallLevelToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("callstack.Image"));
            this.searchStepOutForwardCallLevelToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchStepOutForwardCallLevelToolStripMenuItem.ShortcutKeyDisplayString = "F12";
            this.searchStepOutForwardCallLevelToolStripMenuItem.ShowShortcutKeys = true;
            this.searchStepOutForwardCallLevelToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F12;
            // 
            // searchStepOutBackwardCallLevelToolStripMenuItem
            // 
            this.searchStepOutBackwardCallLevelToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchStepOutBackwardCallLevelToolStripMenuItem.Name = "searchStepOutBackwardCallLevelToolStripMenuItem";
            this.searchStepOutBackwardCallLevelToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchStepOutBackwardCallLevelToolStripMenuItem.Text = "Back Out of Current Call Level";
            this.searchStepOutBackwardCallLevelToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("callstack2.Image"));
            this.searchStepOutBackwardCallLevelToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchStepOutBackwardCallLevelToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F12";
            this.searchStepOutBackwardCallLevelToolStripMenuItem.ShowShortcutKeys = true;
            this.searchStepOutBackwardCallLevelToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F12;
            // 
            // searchStepOverForwardCallLevelToolStripMenuItem
            // 
            this.searchStepOverForwardCallLevelToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchStepOverForwardCallLevelToolStripMenuItem.Name = "searchStepOverForwardCallLevelToolStripMenuItem";
            this.searchStepOverForwardCallLevelToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchStepOverForwardCallLevelToolStripMenuItem.Text = "Step Over Next Call Level";
            this.searchStepOverForwardCallLevelToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("callstack3.Image"));
            this.searchStepOverForwardCallLevelToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchStepOverForwardCallLevelToolStripMenuItem.ShortcutKeyDisplayString = "F10";
            this.searchStepOverForwardCallLevelToolStripMenuItem.ShowShortcutKeys = true;
            this.searchStepOverForwardCallLevelToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            // 
            // searchStepOverBackwardCallLevelToolStripMenuItem
            // 
            this.searchStepOverBackwardCallLevelToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchStepOverBackwardCallLevelToolStripMenuItem.Name = "searchStepOverBackwardCallLevelToolStripMenuItem";
            this.searchStepOverBackwardCallLevelToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchStepOverBackwardCallLevelToolStripMenuItem.Text = "Back Over Next Call Level";
            this.searchStepOverBackwardCallLevelToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("callstack4.Image"));
            this.searchStepOverBackwardCallLevelToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchStepOverBackwardCallLevelToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F10";
            this.searchStepOverBackwardCallLevelToolStripMenuItem.ShowShortcutKeys = true;
            this.searchStepOverBackwardCallLevelToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F10;
            // 
            // searchStepIntoForwardCallLevelToolStripMenuItem
            // 
            this.searchStepIntoForwardCallLevelToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchStepIntoForwardCallLevelToolStripMenuItem.Name = "searchStepIntoForwardCallLevelToolStripMenuItem";
            this.searchStepIntoForwardCallLevelToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchStepIntoForwardCallLevelToolStripMenuItem.Text = "Step Into Next Call Level";
            this.searchStepIntoForwardCallLevelToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("callstack5.Image"));
            this.searchStepIntoForwardCallLevelToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchStepIntoForwardCallLevelToolStripMenuItem.ShortcutKeyDisplayString = "F11";
            this.searchStepIntoForwardCallLevelToolStripMenuItem.ShowShortcutKeys = true;
            this.searchStepIntoForwardCallLevelToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11;
            // 
            // searchStepIntoBackwardCallLevelToolStripMenuItem
            // 
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.Name = "searchStepIntoBackwardCallLevelToolStripMenuItem";
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.Text = "Back Into Next Call Level";
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("callstack6.Image"));
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F11";
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.ShowShortcutKeys = true;
            this.searchStepIntoBackwardCallLevelToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11 | System.Windows.Forms.Keys.Shift;
            // 
            // toolStripSeparator82
            // 
            this.toolStripSeparator82.Name = "toolStripSeparator82";
            this.toolStripSeparator82.Size = new System.Drawing.Size(148, 6);
            this.toolStripSeparator82.MergeAction = System.Windows.Forms.MergeAction.Insert;
            // 
            // searchToggleBookmarkToolStripMenuItem
            // 
            this.searchToggleBookmarkToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchToggleBookmarkToolStripMenuItem.Name = "searchToggleBookmarkToolStripMenuItem";
            this.searchToggleBookmarkToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("bookmarkToggleToolStripButton.Image"));
            this.searchToggleBookmarkToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255, 0);
            this.searchToggleBookmarkToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchToggleBookmarkToolStripMenuItem.Text = "Toggle Bookmark";
            this.searchToggleBookmarkToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F2";
            this.searchToggleBookmarkToolStripMenuItem.ShowShortcutKeys = true;
            this.searchToggleBookmarkToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F2;
            // 
            // searchNextBookmarkToolStripMenuItem
            // 
            this.searchNextBookmarkToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchNextBookmarkToolStripMenuItem.Name = "searchNextBookmarkToolStripMenuItem";
            this.searchNextBookmarkToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("bookmarkJumpNextToolStripButton.Image"));
            this.searchNextBookmarkToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255, 0);
            this.searchNextBookmarkToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchNextBookmarkToolStripMenuItem.Text = "Jump to Next Bookmark";
            this.searchNextBookmarkToolStripMenuItem.ShortcutKeyDisplayString = "F2";
            this.searchNextBookmarkToolStripMenuItem.ShowShortcutKeys = true;
            this.searchNextBookmarkToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            // 
            // searchPrevBookmarkToolStripMenuItem
            // 
            this.searchPrevBookmarkToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.searchPrevBookmarkToolStripMenuItem.Name = "searchPrevBookmarkToolStripMenuItem";
            this.searchPrevBookmarkToolStripMenuItem.Image = (System.Drawing.Image)(resources.GetObject("bookmarkJumpPrevToolStripButton.Image"));
            this.searchPrevBookmarkToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255, 0);
            this.searchPrevBookmarkToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.searchPrevBookmarkToolStripMenuItem.Text = "Jump to Previous Bookmark";
            this.searchPrevBookmarkToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F2";
            this.searchPrevBookmarkToolStripMenuItem.ShowShortcutKeys = true;
            this.searchPrevBookmarkToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.F2;
            // 
            // searchMatchingScopeToolStripButton
            // 
            this.searchMatchingScopeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchMatchingScopeToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("searchMatchingScopeToolStripButton.Image"));
            this.searchMatchingScopeToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchMatchingScopeToolStripButton.Name = "searchMatchingScopeToolStripButton";
            this.searchMatchingScopeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchMatchingScopeToolStripButton.Text = "Jump to Matching Scope Message";
            // 
            // refreshLogToolStripButton
            // 
            this.refreshLogToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshLogToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("refreshLogToolStripButton.Image"));
            this.refreshLogToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.refreshLogToolStripButton.Name = "refreshLogToolStripButton";
            this.refreshLogToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshLogToolStripButton.Text = "Refresh Log (F5)";
            // 
            // autoRefreshLogToolStripButton
            // 
            this.autoRefreshLogToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.autoRefreshLogToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("autoRefreshLogToolStripButton.Image"));
            this.autoRefreshLogToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.autoRefreshLogToolStripButton.Name = "autoRefreshLogToolStripButton";
            this.autoRefreshLogToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.autoRefreshLogToolStripButton.Text = "Auto Refresh Log";
            this.autoRefreshLogToolStripButton.CheckOnClick = true;
            // 
            // searchTimestampJumpToolStripButton
            // 
            this.searchTimestampJumpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchTimestampJumpToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("searchTimestampJumpToolStripButton.Image"));
            this.searchTimestampJumpToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchTimestampJumpToolStripButton.Name = "searchTimestampJumpToolStripButton";
            this.searchTimestampJumpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchTimestampJumpToolStripButton.Text = "Jump to (or near) a Specific Timestamp (Ctrl+T)";
            // 
            // bookmarkToolStripSeparator
            // 
            this.bookmarkToolStripSeparator.Name = "bookmarkToolStripSeparator";
            this.bookmarkToolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // bookmarkToggleToolStripButton
            // 
            this.bookmarkToggleToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bookmarkToggleToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("bookmarkToggleToolStripButton.Image"));
            this.bookmarkToggleToolStripButton.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 255, 0);
            this.bookmarkToggleToolStripButton.Name = "bookmarkToggleToolStripButton";
            this.bookmarkToggleToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.bookmarkToggleToolStripButton.Text = "Toggle Bookmark (Ctrl+F2)";
            // 
            // bookmarkJumpNextToolStripButton
            // 
            this.bookmarkJumpNextToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bookmarkJumpNextToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("bookmarkJumpNextToolStripButton.Image"));
            this.bookmarkJumpNextToolStripButton.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 255, 0);
            this.bookmarkJumpNextToolStripButton.Name = "bookmarkJumpNextToolStripButton";
            this.bookmarkJumpNextToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.bookmarkJumpNextToolStripButton.Text = "Jump to Next Bookmark (F2)";
            // 
            // bookmarkJumpPrevToolStripButton
            // 
            this.bookmarkJumpPrevToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bookmarkJumpPrevToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("bookmarkJumpPrevToolStripButton.Image"));
            this.bookmarkJumpPrevToolStripButton.ImageTransparentColor = System.Drawing.Color.FromArgb(0, 255, 0);
            this.bookmarkJumpPrevToolStripButton.Name = "bookmarkJumpPrevToolStripButton";
            this.bookmarkJumpPrevToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.bookmarkJumpPrevToolStripButton.Text = "Jump to Previous Bookmark (Shift+F2)";
            // 
            // filteringToolStripSeparator
            // 
            this.filteringToolStripSeparator.Name = "filteringToolStripSeparator";
            this.filteringToolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // filterConfigDropDownToolStripButton
            // 
            this.filterConfigDropDownToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterConfigDropDownToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("filter.Image"));
            this.filterConfigDropDownToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterConfigDropDownToolStripButton.Name = "filterConfigDropDownToolStripButton";
            this.filterConfigDropDownToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.filterConfigDropDownToolStripButton.DropDown = this.filterConfigDropDown;
            this.filterConfigDropDownToolStripButton.ToolTipText = "Filter Configuration";
            // 
            // filterConfigDropDown
            // 
            this.filterConfigDropDown.Name = "filterConfigDropDown";
            // 
            // filterUndoToolStripButton
            // 
            this.filterUndoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterUndoToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("filterUndo.Image"));
            this.filterUndoToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterUndoToolStripButton.Name = "filterUndoToolStripButton";
            this.filterUndoToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.filterUndoToolStripButton.Text = "Undo Filter Change (Ctrl+Z)";
            // 
            // filterRedoToolStripButton
            // 
            this.filterRedoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterRedoToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("filterRedo.Image"));
            this.filterRedoToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterRedoToolStripButton.Name = "filterRedoToolStripButton";
            this.filterRedoToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.filterRedoToolStripButton.Text = "Redo Filter Change (Ctrl+Y)";
            // 
            // filterClearAllToolStripButton
            // 
            this.filterClearAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterClearAllToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("filterClearAllToolStripMenuItem.Image"));
            this.filterClearAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterClearAllToolStripButton.Name = "filterClearAllToolStripButton";
            this.filterClearAllToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.filterClearAllToolStripButton.Text = "Clear All Filters";
            // 
            // afterFilteringToolStripSeparator
            // 
            this.afterFilteringToolStripSeparator.Name = "afterFilteringToolStripSeparator";
            this.afterFilteringToolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // searchFirstMsgTypeToolStripButton
            // 
            this.searchFirstMsgTypeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchFirstMsgTypeToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("media_beginning.Image"));
            this.searchFirstMsgTypeToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchFirstMsgTypeToolStripButton.Name = "searchFirstMsgTypeToolStripButton";
            this.searchFirstMsgTypeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchFirstMsgTypeToolStripButton.Text = "First of Message Type";
            // 
            // searchPrevMsgTypeToolStripButton
            // 
            this.searchPrevMsgTypeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchPrevMsgTypeToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("media_step_back.Image"));
            this.searchPrevMsgTypeToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchPrevMsgTypeToolStripButton.Name = "searchPrevMsgTypeToolStripButton";
            this.searchPrevMsgTypeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchPrevMsgTypeToolStripButton.Text = "Previous Message Type";
            // 
            // searchMsgTypeToolStripButton
            // 
            this.searchMsgTypeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchMsgTypeToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("filterClearAllToolStripMenuItem.Image"));
            this.searchMsgTypeToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchMsgTypeToolStripButton.Name = "searchMsgTypeToolStripButton";
            this.searchMsgTypeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchMsgTypeToolStripButton.DropDown = this.searchMsgTypeToolStripDropDown;
            // 
            // searchMsgTypeToolStripDropDown
            // 
            this.searchMsgTypeToolStripDropDown.Name = "searchMsgTypeToolStripDropDown";
            // 
            // searchNextMsgTypeToolStripButton
            // 
            this.searchNextMsgTypeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchNextMsgTypeToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("media_step_forward.Image"));
            this.searchNextMsgTypeToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchNextMsgTypeToolStripButton.Name = "searchNextMsgTypeToolStripButton";
            this.searchNextMsgTypeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchNextMsgTypeToolStripButton.Text = "Next Message Type";
            // 
            // searchLastMsgTypeToolStripButton
            // 
            this.searchLastMsgTypeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.searchLastMsgTypeToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("media_end.Image"));
            this.searchLastMsgTypeToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.searchLastMsgTypeToolStripButton.Name = "searchLastMsgTypeToolStripButton";
            this.searchLastMsgTypeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.searchLastMsgTypeToolStripButton.Text = "Last of Message Type";
            // 
            // afterSearchMsgTypeStripSeparator
            // 
            this.afterSearchMsgTypeStripSeparator.Name = "afterSearchMsgTypeStripSeparator";
            this.afterSearchMsgTypeStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonGlobalRimeRangeSet
            // 
            this.buttonGlobalRimeRangeSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGlobalRimeRangeSet.Image = (System.Drawing.Image)(resources.GetObject("time_range.Image"));
            this.buttonGlobalRimeRangeSet.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.buttonGlobalRimeRangeSet.Name = "buttonGlobalRimeRangeSet";
            this.buttonGlobalRimeRangeSet.Size = new System.Drawing.Size(23, 22);
            this.buttonGlobalRimeRangeSet.Text = "Set Global Time Range Filter";
            // 
            // buttonGlobalRimeRangeSetBegin
            // 
            this.buttonGlobalRimeRangeSetBegin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGlobalRimeRangeSetBegin.Image = (System.Drawing.Image)(resources.GetObject("time_range_open.Image"));
            this.buttonGlobalRimeRangeSetBegin.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.buttonGlobalRimeRangeSetBegin.Name = "buttonGlobalRimeRangeSetBegin";
            this.buttonGlobalRimeRangeSetBegin.Size = new System.Drawing.Size(23, 22);
            this.buttonGlobalRimeRangeSetBegin.Text = "Set Global Time Range Filter Begin";
            this.buttonGlobalRimeRangeSetBegin.Enabled = false;
            // 
            // buttonGlobalRimeRangeSetEnd
            // 
            this.buttonGlobalRimeRangeSetEnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGlobalRimeRangeSetEnd.Image = (System.Drawing.Image)(resources.GetObject("time_range_close.Image"));
            this.buttonGlobalRimeRangeSetEnd.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.buttonGlobalRimeRangeSetEnd.Name = "buttonGlobalRimeRangeSetEnd";
            this.buttonGlobalRimeRangeSetEnd.Size = new System.Drawing.Size(23, 22);
            this.buttonGlobalRimeRangeSetEnd.Text = "Set Global Time Range Filter End";
            this.buttonGlobalRimeRangeSetEnd.Enabled = false;
            // 
            // buttonGlobalRimeRangeUnset
            // 
            this.buttonGlobalRimeRangeUnset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGlobalRimeRangeUnset.Image = (System.Drawing.Image)(resources.GetObject("time_range_clear.Image"));
            this.buttonGlobalRimeRangeUnset.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.buttonGlobalRimeRangeUnset.Name = "buttonGlobalRimeRangeUnset";
            this.buttonGlobalRimeRangeUnset.Size = new System.Drawing.Size(23, 22);
            this.buttonGlobalRimeRangeUnset.Text = "Clear Global Time Range Filter";
            this.buttonGlobalRimeRangeUnset.Enabled = false;
            // 
            // buttonGlobalRimeRangeSep
            // 
            this.buttonGlobalRimeRangeSep.Name = "buttonGlobalRimeRangeSep";
            this.buttonGlobalRimeRangeSep.Size = new System.Drawing.Size(6, 25);
            // 
            // timeSynchroNowToolStripButton
            // 
            this.timeSynchroNowToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.timeSynchroNowToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("synchronize_now.Image"));
            this.timeSynchroNowToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.timeSynchroNowToolStripButton.Name = "timeSynchroNowToolStripButton";
            this.timeSynchroNowToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.timeSynchroNowToolStripButton.Text = "Synchronize Now With Other Logs";
            // 
            // showFunctionNameToolStripButton
            // 
            this.showFunctionNameToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showFunctionNameToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("function.Image"));
            this.showFunctionNameToolStripButton.ImageTransparentColor = System.Drawing.Color.White;
            this.showFunctionNameToolStripButton.Name = "showFunctionNameToolStripButton";
            this.showFunctionNameToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.showFunctionNameToolStripButton.Text = "Toggle Show Function Name";
            this.showFunctionNameToolStripButton.CheckOnClick = true;
            // 
            // showContextInDetailToolStripButton
            // 
            this.showContextInDetailToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showContextInDetailToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("context_attribute.Image"));
            this.showContextInDetailToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.showContextInDetailToolStripButton.Name = "showContextInDetailToolStripButton";
            this.showContextInDetailToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.showContextInDetailToolStripButton.Text = "Show Context Attributes in Message Detail";
            this.showContextInDetailToolStripButton.CheckOnClick = true;
            // 
            // filterSetTraceLevelToolStripButton
            // 
            this.filterSetTraceLevelToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterSetTraceLevelToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("filter_level.Image"));
            this.filterSetTraceLevelToolStripButton.ImageTransparentColor = System.Drawing.Color.Cyan;
            this.filterSetTraceLevelToolStripButton.Name = "filterSetTraceLevelToolStripButton";
            this.filterSetTraceLevelToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.filterSetTraceLevelToolStripButton.DropDown = this.filterSetTraceLevelToolStripDropDown;
            this.filterSetTraceLevelToolStripButton.Text = "Set Global Trace Level Filter";
            // 
            // filterSetTraceLevelToolStripDropDown
            // 
            this.filterSetTraceLevelToolStripDropDown.Name = "filterSetTraceLevelToolStripDropDown";
            // 
            // buttonBankAdHocPreSep
            // 
            this.buttonBankAdHocPreSep.Name = "buttonBankAdHocPreSep";
            this.buttonBankAdHocPreSep.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonBankAdHoc1ToolStripButton
            // 
            this.buttonBankAdHoc1ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonBankAdHoc1ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_empty.Image"));
            this.buttonBankAdHoc1ToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.buttonBankAdHoc1ToolStripButton.Name = "buttonBankAdHoc1ToolStripButton";
            this.buttonBankAdHoc1ToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.buttonBankAdHoc1ToolStripButton.DropDown = this.buttonBankAdHoc1ToolStripDropDown;
            this.buttonBankAdHoc1ToolStripButton.Text = "Stored Filter 1 (Empty)";
            this.buttonBankAdHoc1ToolStripButton.Tag = string.Empty;
            // 
            // buttonBankAdHoc1ToolStripDropDown
            // 
            this.buttonBankAdHoc1ToolStripDropDown.Name = "buttonBankAdHoc1ToolStripDropDown";
            // 
            // buttonBankAdHoc2ToolStripButton
            // 
            this.buttonBankAdHoc2ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonBankAdHoc2ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_empty.Image"));
            this.buttonBankAdHoc2ToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.buttonBankAdHoc2ToolStripButton.Name = "buttonBankAdHoc2ToolStripButton";
            this.buttonBankAdHoc2ToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.buttonBankAdHoc2ToolStripButton.DropDown = this.buttonBankAdHoc2ToolStripDropDown;
            this.buttonBankAdHoc2ToolStripButton.Text = "Stored Filter 2 (Empty)";
            this.buttonBankAdHoc2ToolStripButton.Tag = string.Empty;
            // 
            // buttonBankAdHoc2ToolStripDropDown
            // 
            this.buttonBankAdHoc2ToolStripDropDown.Name = "buttonBankAdHoc2ToolStripDropDown";
            // 
            // buttonBankAdHoc3ToolStripButton
            // 
            this.buttonBankAdHoc3ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonBankAdHoc3ToolStripButton.Image = (System.Drawing.Image)(resources.GetObject("briefcase_empty.Image"));
            this.buttonBankAdHoc3ToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.buttonBankAdHoc3ToolStripButton.Name = "buttonBankAdHoc3ToolStripButton";
            this.buttonBankAdHoc3ToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.buttonBankAdHoc3ToolStripButton.DropDown = this.buttonBankAdHoc3ToolStripDropDown;
            this.buttonBankAdHoc3ToolStripButton.Text = "Stored Filter 3 (Empty)";
            this.buttonBankAdHoc3ToolStripButton.Tag = string.Empty;
            // 
            // buttonBankAdHoc3ToolStripDropDown
            // 
            this.buttonBankAdHoc3ToolStripDropDown.Name = "buttonBankAdHoc3ToolStripDropDown";
            // 
            // buttonBankAdHocPostSep
            // 
            this.buttonBankAdHocPostSep.Name = "buttonBankAdHocPostSep";
            this.buttonBankAdHocPostSep.Size = new System.Drawing.Size(6, 25);
            // 
            // toolsMenu
            // 
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsAnaylzeContextAttribs,
            this.toolsTakeSnapshot});
            this.toolsMenu.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.toolsMenu.MergeIndex = -1;
            this.toolsMenu.Name = "toolsMenu";
            this.toolsMenu.Size = new System.Drawing.Size(41, 20);
            this.toolsMenu.Text = "&Tools";
            // 
            // toolsAnaylzeContextAttribs
            // 
            this.toolsAnaylzeContextAttribs.Name = "toolsAnaylzeContextAttribs";
            this.toolsAnaylzeContextAttribs.Size = new System.Drawing.Size(23, 22);
            this.toolsAnaylzeContextAttribs.Text = "Analyze &Distinct Context Attribute Values";
            // 
            // toolsTakeSnapshot
            // 
            this.toolsTakeSnapshot.Name = "toolsTakeSnapshot";
            this.toolsTakeSnapshot.Size = new System.Drawing.Size(23, 22);
            this.toolsTakeSnapshot.Text = "Take Log &Snapshot";
            // 
            // LogWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(706, 470);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "LogWindow";
            this.Text = "PELMEDEX Log";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
