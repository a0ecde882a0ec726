/*
 * Builds the window for viewing and editing agent work preferences. InitializeComponent creates
 * the form's controls, loads their text and layout from the form's resources, nests them in panels
 * and group boxes, and connects their events to handlers in the partial class. Layout is suspended
 * on each container before setup and resumed afterwards, and BeginInit/EndInit bracket the
 * calendar combos, the error provider and the picture box. The file also holds three helpers: a
 * comparer that orders schedule bars by time, a creation filter that rewrites month header text,
 * and a tool strip renderer that draws no border.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Zalvevik;
using Zalvevik.WinControl;
using Zalvevik.WinControl.Schedule;
using Infragistics.Win;


namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
    /// <summary>
    /// This is the mainform for displaying and editing agent work preferences user interface
    /// </summary>
    public partial class AgentPreferences : System.Windows.Forms.Form
    {
        #region Enums...

        /// <summary>
        /// Members take the values 0 to 6 in declaration order, from ApplyAllDays (0) to
        /// ViewShiftDetails (6).
        /// </summary>
        public enum Actions
        {
            ApplyAllDays,    // Apply to entire week, zero index is based on the start date specified for a preference.
            ApplyForEntireDay,// The preference will be applied for a selected day
            Copy,           // Copy current preference to clipboard.
            Paste,          // Paste preference from clipboard.
            Delete,         // Delete the preference.
            Swap,           // Swap between the two preferences.
            ViewShiftDetails// View Agent Shift Aggregations
        }

        #endregion

        #region Designer Methods...

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentPreferences));
            Zalvevik.WinControl.zalvevikColumnItem zalvevikColumnItem1 = new Zalvevik.WinControl.zalvevikColumnItem();
            this.label3 = new System.Windows.Forms.Label();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DefLikeToWork = new System.Windows.Forms.ToolStripMenuItem();
            this.PrefToWork = new System.Windows.Forms.ToolStripMenuItem();
            this.PrefNotToWork = new System.Windows.Forms.ToolStripMenuItem();
            this.DefNotLikeToWork = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.PrefMeal = new System.Windows.Forms.ToolStripMenuItem();
            this.PrefBreak = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.preferenceStopTime = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.preferenceStartTime = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.labelPreferenceStartDate = new System.Windows.Forms.Label();
            this.labelPreferenceEndDate = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dateTimePickerEndTime = new System.Windows.Forms.DateTimePicker();
            this.comboBoxTimeGranularity = new System.Windows.Forms.ComboBox();
            this.dateTimePickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.labelGranularity = new System.Windows.Forms.Label();
            this.labelEndTime = new System.Windows.Forms.Label();
            this.labelStartTime = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.addPreference = new System.Windows.Forms.PictureBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.labelPreferenceName = new System.Windows.Forms.Label();
            this.preferenceName = new System.Windows.Forms.TextBox();
            this.isDefault = new System.Windows.Forms.CheckBox();
            this.zalvevikSchedule1 = new Zalvevik.WinControl.Schedule.zalvevikSchedule();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.buttonCopyPreference = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.saveAgentPreference = new System.ComponentModel.BackgroundWorker();
            this.resizedTimer = new System.Windows.Forms.Timer(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dragPreferenceToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preferenceStopTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.preferenceStartTime)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addPreference)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DefLikeToWork,
            this.PrefToWork,
            this.PrefNotToWork,
            this.DefNotLikeToWork,
            this.toolStripSeparator1,
            this.PrefMeal,
            this.PrefBreak});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.OwnerItem = this.toolStripDropDownButton1;
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // DefLikeToWork
            // 
            this.DefLikeToWork.AutoToolTip = true;
            resources.ApplyResources(this.DefLikeToWork, "DefLikeToWork");
            this.DefLikeToWork.Name = "DefLikeToWork";
            // 
            // PrefToWork
            // 
            this.PrefToWork.AutoToolTip = true;
            this.PrefToWork.Name = "PrefToWork";
            resources.ApplyResources(this.PrefToWork, "PrefToWork");
            // 
            // PrefNotToWork
            // 
            this.PrefNotToWork.AutoToolTip = true;
            this.PrefNotToWork.Name = "PrefNotToWork";
            resources.ApplyResources(this.PrefNotToWork, "PrefNotToWork");
            // 
            // DefNotLikeToWork
            // 
            this.DefNotLikeToWork.AutoToolTip = true;
            this.DefNotLikeToWork.Name = "DefNotLikeToWork";
            resources.ApplyResources(this.DefNotLikeToWork, "DefNotLikeToWork");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // PrefMeal
            // 
            this.PrefMeal.AutoToolTip = true;
            this.PrefMeal.Name = "PrefMeal";
            resources.ApplyResources(this.PrefMeal, "PrefMeal");
            // 
            // PrefBreak
            // 
            this.PrefBreak.AutoToolTip = true;
            this.PrefBreak.Name = "PrefBreak";
            resources.ApplyResources(this.PrefBreak, "PrefBreak");
            // 
            // toolStripDropDownButton1
            // 
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripDropDownButton1.DropDown = this.contextMenuStrip;
            this.toolStripDropDownButton1.Margin = new System.Windows.Forms.Padding(0, 8, 0, 6);
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.preferenceStopTime);
            this.panel3.Controls.Add(this.preferenceStartTime);
            this.panel3.Controls.Add(this.labelPreferenceStartDate);
            this.panel3.Controls.Add(this.labelPreferenceEndDate);
            this.panel3.Controls.Add(this.groupBox1);
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.labelPreferenceName);
            this.panel3.Controls.Add(this.preferenceName);
            this.panel3.Controls.Add(this.isDefault);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // preferenceStopTime
            // 
            this.preferenceStopTime.BackColor = System.Drawing.SystemColors.Window;
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            this.preferenceStopTime.DateButtons.Add(dateButton1);
            resources.ApplyResources(this.preferenceStopTime, "preferenceStopTime");
            this.preferenceStopTime.Name = "preferenceStopTime";
            this.preferenceStopTime.NonAutoSizeHeight = 21;
            this.preferenceStopTime.Value = new System.DateTime(2009, 7, 17, 0, 0, 0, 0);
            this.preferenceStopTime.YearScrollButtonsVisible = Infragistics.Win.DefaultableBoolean.False;
            this.preferenceStopTime.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.preferenceStopTime_BeforeDropDown);
            // 
            // preferenceStartTime
            // 
            this.preferenceStartTime.BackColor = System.Drawing.SystemColors.Window;
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton2 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            this.preferenceStartTime.DateButtons.Add(dateButton2);
            resources.ApplyResources(this.preferenceStartTime, "preferenceStartTime");
            this.preferenceStartTime.Name = "preferenceStartTime";
            this.preferenceStartTime.NonAutoSizeHeight = 21;
            this.preferenceStartTime.Value = new System.DateTime(2009, 7, 17, 0, 0, 0, 0);
            this.preferenceStartTime.YearScrollButtonsVisible = Infragistics.Win.DefaultableBoolean.False;
            this.preferenceStartTime.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.preferenceStartTime_BeforeDropDown);
            // 
            // labelPreferenceStartDate
            // 
            resources.ApplyResources(this.labelPreferenceStartDate, "labelPreferenceStartDate");
            this.labelPreferenceStartDate.Name = "labelPreferenceStartDate";
            // 
            // labelPreferenceEndDate
            // 
            resources.ApplyResources(this.labelPreferenceEndDate, "labelPreferenceEndDate");
            this.labelPreferenceEndDate.Name = "labelPreferenceEndDate";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dateTimePickerEndTime);
            this.groupBox1.Controls.Add(this.comboBoxTimeGranularity);
            this.groupBox1.Controls.Add(this.dateTimePickerStartTime);
            this.groupBox1.Controls.Add(this.labelGranularity);
            this.groupBox1.Controls.Add(this.labelEndTime);
            this.groupBox1.Controls.Add(this.labelStartTime);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // dateTimePickerEndTime
            // 
            resources.ApplyResources(this.dateTimePickerEndTime, "dateTimePickerEndTime");
            this.dateTimePickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerEndTime.Name = "dateTimePickerEndTime";
            this.dateTimePickerEndTime.ShowUpDown = true;
            this.dateTimePickerEndTime.Value = new System.DateTime(2008, 6, 20, 0, 30, 0, 0);
            this.dateTimePickerEndTime.ValueChanged += new System.EventHandler(this.dateTimePickerEndTime_ValueChanged);
            // 
            // comboBoxTimeGranularity
            // 
            this.comboBoxTimeGranularity.AutoCompleteCustomSource.AddRange(new string[] {
            resources.GetString("comboBoxTimeGranularity.AutoCompleteCustomSource"),
            resources.GetString("comboBoxTimeGranularity.AutoCompleteCustomSource1"),
            resources.GetString("comboBoxTimeGranularity.AutoCompleteCustomSource2"),
            resources.GetString("comboBoxTimeGranularity.AutoCompleteCustomSource3")});
            this.comboBoxTimeGranularity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimeGranularity.FormattingEnabled = true;
            this.comboBoxTimeGranularity.Items.AddRange(new object[] {
            resources.GetString("comboBoxTimeGranularity.Items"),
            resources.GetString("comboBoxTimeGranularity.Items1"),
            resources.GetString("comboBoxTimeGranularity.Items2")});
            resources.ApplyResources(this.comboBoxTimeGranularity, "comboBoxTimeGranularity");
            this.comboBoxTimeGranularity.Name = "comboBoxTimeGranularity";
            this.comboBoxTimeGranularity.SelectedIndexChanged += new System.EventHandler(this.comboBoxTimeGranularity_SelectedIndexChanged);
            // 
            // dateTimePickerStartTime
            // 
            resources.ApplyResources(this.dateTimePickerStartTime, "dateTimePickerStartTime");
            this.dateTimePickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerStartTime.Name = "dateTimePickerStartTime";
            this.dateTimePickerStartTime.ShowUpDown = true;
            this.dateTimePickerStartTime.Value = new System.DateTime(2008, 10, 28, 8, 0, 0, 0);
            this.dateTimePickerStartTime.ValueChanged += new System.EventHandler(this.dateTimePickerStartTime_ValueChanged);
            // 
            // labelGranularity
            // 
            resources.ApplyResources(this.labelGranularity, "labelGranularity");
            this.labelGranularity.Name = "labelGranularity";
            // 
            // labelEndTime
            // 
            resources.ApplyResources(this.labelEndTime, "labelEndTime");
            this.labelEndTime.Name = "labelEndTime";
            // 
            // labelStartTime
            // 
            resources.ApplyResources(this.labelStartTime, "labelStartTime");
            this.labelStartTime.Name = "labelStartTime";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.addPreference);
            this.groupBox2.Controls.Add(this.toolStrip1);
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // addPreference
            // 
            resources.ApplyResources(this.addPreference, "addPreference");
            this.addPreference.Name = "addPreference";
            this.addPreference.TabStop = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // labelPreferenceName
            // 
            resources.ApplyResources(this.labelPreferenceName, "labelPreferenceName");
            this.labelPreferenceName.Name = "labelPreferenceName";
            // 
            // preferenceName
            // 
            resources.ApplyResources(this.preferenceName, "preferenceName");
            this.preferenceName.Name = "preferenceName";
            this.preferenceName.TextChanged += new System.EventHandler(this.preferenceName_TextChanged);
            // 
            // isDefault
            // 
            resources.ApplyResources(this.isDefault, "isDefault");
            this.isDefault.Name = "isDefault";
            this.isDefault.CheckedChanged += new System.EventHandler(this.isDefault_CheckedChanged);
            // 
            // zalvevikSchedule1
            // 
            this.zalvevikSchedule1.AltColorEven = System.Drawing.Color.WhiteSmoke;
            this.zalvevikSchedule1.AltColorOdd = System.Drawing.SystemColors.Info;
            this.zalvevikSchedule1.AlternateColor = true;
            resources.ApplyResources(this.zalvevikSchedule1, "zalvevikSchedule1");
            this.zalvevikSchedule1.AutoDuplicate = false;
            this.zalvevikSchedule1.BarSelectBackColor = System.Drawing.Color.Empty;
            this.zalvevikSchedule1.BarSelectBackColorTo = System.Drawing.SystemColors.Highlight;
            this.zalvevikSchedule1.BarSelectBorderColor = System.Drawing.Color.Black;
            this.zalvevikSchedule1.BarSelectFillType = Zalvevik.enumFillType.gradientHorz;
            this.zalvevikSchedule1.BarSelectForeColor = System.Drawing.Color.Empty;
            zalvevikColumnItem1.BackColor = System.Drawing.Color.Empty;
            zalvevikColumnItem1.BackColorTo = System.Drawing.Color.Empty;
            zalvevikColumnItem1.ForeColor = System.Drawing.Color.Empty;
            zalvevikColumnItem1.Format.BackColor = System.Drawing.Color.Empty;
            zalvevikColumnItem1.Format.BackColorTo = System.Drawing.Color.Empty;
            zalvevikColumnItem1.Format.ForeColor = System.Drawing.Color.Empty;
            zalvevikColumnItem1.Text = "Day";
            zalvevikColumnItem1.Width = 100;
            this.zalvevikSchedule1.Columns.Add(zalvevikColumnItem1);
            this.zalvevikSchedule1.GuideSelectColor = System.Drawing.Color.Empty;
            this.zalvevikSchedule1.HorzGridColor = System.Drawing.Color.Black;
            this.zalvevikSchedule1.HorzGridLines = true;
            this.zalvevikSchedule1.ItemHeightOffset = 10;
            this.zalvevikSchedule1.LinkLineColor = System.Drawing.Color.Empty;
            this.zalvevikSchedule1.ListFont = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zalvevikSchedule1.ListType = Zalvevik.WinControl.enumListType.Agenda;
            this.zalvevikSchedule1.ListWidth = 200;
            this.zalvevikSchedule1.MaskColor = System.Drawing.Color.Empty;
            this.zalvevikSchedule1.MultiSelect = true;
            this.zalvevikSchedule1.Name = "zalvevikSchedule1";
            this.zalvevikSchedule1.PreColumnWidth = 10;
            this.zalvevikSchedule1.PreSelectBorder = Zalvevik.enumBorderType.Rect;
            this.zalvevikSchedule1.PrintTimeDistance = 120;
            this.zalvevikSchedule1.SelectedForeColor = System.Drawing.Color.White;
            this.zalvevikSchedule1.TextIntoView = true;
            this.zalvevikSchedule1.TimeBarBackColor = System.Drawing.SystemColors.Control;
            this.zalvevikSchedule1.TimeBarBorderColor = System.Drawing.Color.Black;
            this.zalvevikSchedule1.TimeBarBorderType = Zalvevik.enumBorderType.Single;
            this.zalvevikSchedule1.TimeDistance = 120;
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // buttonCopyPreference
            // 
            resources.ApplyResources(this.buttonCopyPreference, "buttonCopyPreference");
            this.buttonCopyPreference.Name = "buttonCopyPreference";
            this.buttonCopyPreference.UseVisualStyleBackColor = true;
            this.buttonCopyPreference.Click += new System.EventHandler(this.buttonCopyPreference_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.buttonCopyPreference);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Name = "panel1";
            // 
            // saveAgentPreference
            // 
            this.saveAgentPreference.WorkerReportsProgress = true;
            // 
            // resizedTimer
            // 
            this.resizedTimer.Interval = 250;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // dragPreferenceToolTip
            // 
            this.dragPreferenceToolTip.AutoPopDelay = 8000;
            this.dragPreferenceToolTip.InitialDelay = 500;
            this.dragPreferenceToolTip.ReshowDelay = 100;
            // 
            // AgentPreferences
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.zalvevikSchedule1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel3);
            this.Name = "AgentPreferences";
            this.Load += new System.EventHandler(this.AgentPreferences_Load);
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.preferenceStopTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.preferenceStartTime)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addPreference)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Compares pairs by their DateTime key only and ignores the time bar value, so two pairs with
    /// the same time compare as equal.
    /// </summary>
    internal class PairsKeyComparer : System.Collections.Generic.IComparer<System.Collections.Generic.KeyValuePair<System.DateTime, Zalvevik.WinControl.Schedule.zalvevikTimeBarItem>>
    {
        public int Compare(System.Collections.Generic.KeyValuePair<System.DateTime, Zalvevik.WinControl.Schedule.zalvevikTimeBarItem> obj1,
            System.Collections.Generic.KeyValuePair<System.DateTime, Zalvevik.WinControl.Schedule.zalvevikTimeBarItem> obj2)
        {
            // DateTime.Compare orders by tick count without looking at Kind, and returns a
            // negative, zero or positive result.
            return DateTime.Compare(obj1.Key, obj2.Key);
        }
    }
    /// <summary>
    /// Replaces each month header's text with the current culture's full month name, but only while
    /// OptimizerPlugIn.IsDefaultCheckedForPreferences is true; otherwise the header keeps its
    /// default text.
    /// </summary>
    public class MonthHeaderCreationFilter : Infragistics.Win.IUIElementCreationFilter
    {

        // Executed after the element is created.
        void Infragistics.Win.IUIElementCreationFilter.AfterCreateChildElements(Infragistics.Win.UIElement parent)
        {
            // Get the UIElement
            Infragistics.Win.UltraWinSchedule.MonthViewMulti.MonthHeaderAreaUIElement area = parent as Infragistics.Win.UltraWinSchedule.MonthViewMulti.MonthHeaderAreaUIElement;
            // The as cast yields null for every other element type, so this filter changes only
            // month header areas.
            if (area != null)
            {
                // Get the UIElement for the text
                Infragistics.Win.TextUIElement textElement = area.GetDescendant(typeof(Infragistics.Win.TextUIElement)) as Infragistics.Win.TextUIElement;
                if (textElement != null)
                {
                    // Get the month
                    Infragistics.Win.UltraWinSchedule.Month month = (area.GetContext(typeof(Infragistics.Win.UltraWinSchedule.Month)) as Infragistics.Win.UltraWinSchedule.Month);
                    // GetMonthName takes a month number from 1 to 12; for example, MonthNumber 3
                    // under an English culture gives "March".
                    if (month != null && OptimizerPlugIn.IsDefaultCheckedForPreferences)
                    {
                        // Set the text
                        textElement.Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month.MonthNumber);

                    }
                }
            }

        }


        // Executed before the element is created.
        bool Infragistics.Win.IUIElementCreationFilter.BeforeCreateChildElements(Infragistics.Win.UIElement parent)
        {
            // Returning false lets the control build the child elements normally, so
            // AfterCreateChildElements only adjusts what was already built.
            return false;
        }
    }
    /// <summary>
    /// This class is responsible for removing the border around the toolstrip.
    /// </summary>
    public class MySR : ToolStripSystemRenderer
    {
        public MySR()
        {
        }
        /// <summary>
        /// Leaving this override empty skips the base class's border drawing, while all other
        /// system-style rendering is inherited.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {

        }

    }
}
