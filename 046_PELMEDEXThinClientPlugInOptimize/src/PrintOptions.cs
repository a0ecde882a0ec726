using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
	/// <summary>
	/// Options for printing agent Schedule,
	/// </summary>
	public partial class PrintOptions : Form
	{
		/// <summary>
		/// Print has been clicked.
		/// </summary>
		public delegate void PrintHandler();

        /// <summary>
        /// Print Preview has been clicked.
        /// </summary>
        public delegate void PrintPreviewHandler();

        /// <summary>
        /// PrintHandler events. Typically, the consumer would print the item.
        /// </summary>
        public static event PrintHandler Print;

        /// <summary>
        /// PrintPreviewHandler events. Typically, the consumer would show a print preview the item.
        /// </summary>
        public static event PrintPreviewHandler PrintPreview;

        /// <summary>
        /// These texts are read once, when the type is first used. A later change of UI culture
        /// will not update them.
        /// </summary>
        private static string sm_printStyleDailyString = SchedulePageStrings.PrintStyleDailyString;
        private static string sm_printStyleWeeklyString = SchedulePageStrings.PrintStyleWeeklyString;
        private static string sm_printStyleMonthlyString = SchedulePageStrings.PrintStyleMonthlyString;
        private static string sm_printStyleYearlyString = SchedulePageStrings.PrintStyleYearlyString;
        private static string sm_printStyleActivityDetailsString = SchedulePageStrings.PrintStyleActivityDetailsString;

        private static string sm_printColorStyleColorString = SchedulePageStrings.PrintColorStyleColorString;
        private static string sm_printColorStyleGrayScaleString = SchedulePageStrings.PrintColorStyleGrayScaleString;
        private static string sm_printColorStyleMonochromeString = SchedulePageStrings.PrintColorStyleMonochromeString;

        private static string sm_datePickerTodayString = OptimizerStrings.UltraCalendar_TodayButton_Text;



        public PrintOptions()
        {
            // Any failure is only traced, so the dialog can still open with some controls not set
            // up, for example with untranslated combo texts.
            try
            {
                //
                // Required to designer support
                //
                InitializeComponent();

                //
                // Initialize Print Color Style combo box (eg: Color, GrayScale or MonoChrome)
                //
                InitializeCombo(printColorStyleCombo, ColorRenderMode.GrayScale);
                foreach (ValueListItem item in printColorStyleCombo.Items)
                {
                    // Items are matched on DisplayText against the enum member name, ignoring
                    // case. This must run before any text is replaced. An item whose name matches
                    // no branch keeps its raw enum name.
                    if (item.DisplayText.Equals(ColorRenderMode.GrayScale.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printColorStyleGrayScaleString;
                        continue;
                    }

                    if (item.DisplayText.Equals(ColorRenderMode.Normal.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printColorStyleColorString;
                        continue;
                    }

                    if (item.DisplayText.Equals(ColorRenderMode.Monochrome.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printColorStyleMonochromeString;
                        continue;
                    }
                }


                //
                // Initialize Print Style combo box (eg: Daily, Weekly, Monthly, etc.)
                //
                InitializeCombo(printStyleCombo, SchedulePrintStyle.Day);
                // Items are collected first and removed after the loop, because removing from
                // Items while enumerating it would break the foreach.
                List<ValueListItem> itemsToRemove = new List<ValueListItem>();
                foreach (ValueListItem item in printStyleCombo.Items)
                {
                    // Workdays and CurrentWeekAndNextWeek are taken out of the list; every other
                    // SchedulePrintStyle member stays selectable.
                    if (item.DisplayText.Equals(SchedulePrintStyle.Workdays.ToString(), StringComparison.OrdinalIgnoreCase) ||
                        item.DisplayText.Equals(SchedulePrintStyle.CurrentWeekAndNextWeek.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // remove these ones
                        itemsToRemove.Add(item);
                        continue;
                    }

                    if (item.DisplayText.Equals(SchedulePrintStyle.Day.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printStyleDailyString;
                        continue;
                    }

                    if (item.DisplayText.Equals(SchedulePrintStyle.Week.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printStyleWeeklyString;
                        continue;
                    }

                    if (item.DisplayText.Equals(SchedulePrintStyle.Month.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printStyleMonthlyString;
                        continue;
                    }

                    if (item.DisplayText.Equals(SchedulePrintStyle.Details.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printStyleActivityDetailsString;
                        continue;
                    }

                    if (item.DisplayText.Equals(SchedulePrintStyle.Year.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        item.DisplayText = sm_printStyleYearlyString;
                        continue;
                    }
                }
                // remove not needed print styles
                foreach (ValueListItem item in itemsToRemove)
                {
                    printStyleCombo.Items.Remove(item);
                }


                //
                // Initialize Start Date and End Date widgets
                //
                startDateCalendarCombo.Value = DateTime.Now;
                // The designer adds exactly one DateButton to each calendar combo, so index 0 is
                // always present here.
                startDateCalendarCombo.DateButtons[0].Caption = sm_datePickerTodayString;
                endDateCalendarCombo.Value = DateTime.Now;
                endDateCalendarCombo.DateButtons[0].Caption = sm_datePickerTodayString;


                //
                // Set tab order by default
                //
                printStyleCombo.Select(); 
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "PrintOptions.ctor failed");
            }
        }


        // this window can be initialized only once.
        // It lets the user select his options and print style
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // Cancelling the close keeps the form alive, so the same instance can be shown again
            // with the last choices still set. Disposing only happens through Dispose, never
            // through the close box.
            e.Cancel = true;
            this.Hide();
        }

        // Closes not started by the user (application exit, owner closing, shutdown) go ahead:
        // the close reason is known here, not in OnClosing.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing && e.CloseReason != CloseReason.None)
            {
                e.Cancel = false;
            }
            base.OnFormClosing(e);
        }

        // initialize combo box, delete default entries and set default to defaultValue
        private static void InitializeCombo(UltraComboEditor combo, Enum defaultValue)
        {
            combo.Items.Clear();
            // One item is added per enum member, in enum order, and each item's display text
            // starts as the member name. The loops in the constructor rely on that name to find
            // each item.
            foreach (Enum e in Enum.GetValues(defaultValue.GetType()))
            {
                combo.Items.Add(e);
            }
            combo.Value = defaultValue;
        }

        private void PrintOptions_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gets or sets the Print Style (eg: Daily, Weekly, Monthly, etc.)
        /// </summary>
        public SchedulePrintStyle PrintStyle
        {
            get
            {
                // The cast assumes Value holds a SchedulePrintStyle. InitializeCombo fills the
                // items from that enum and the list is DropDownList, so the user cannot type
                // another value.
                return (SchedulePrintStyle)printStyleCombo.Value;
            }
            set
            {
                printStyleCombo.Value = value;
            }
        }


        /// <summary>
        /// Gets or sets the print Color Style (eg: Color, GrayScale or MonoChrome)
        /// </summary>
        public ColorRenderMode PrintColorStyle
        {
            get
            {
                // This has the same rule as PrintStyle: the items come from ColorRenderMode and
                // the list is DropDownList.
                return (ColorRenderMode)printColorStyleCombo.Value;
            }
            set
            {
                printColorStyleCombo.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the print Start Date
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                // AllowNull is false in the designer, so Value should not be null and the cast
                // holds.
                return (DateTime)startDateCalendarCombo.Value;
            }
            set
            {
                startDateCalendarCombo.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the print End Date
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                return (DateTime)endDateCalendarCombo.Value;
            }
            set
            {
                endDateCalendarCombo.Value = value;
            }
        }


        /// <summary>
        /// Gets or sets the max number of Printed Pages to create
        /// </summary>
        public int MaxNumberPages
        {
            get
            {
                // The designer limits the control to whole numbers from 1 to 10000, so the
                // conversion cannot overflow.
                return Convert.ToInt32(maxPagesUpDown.Value);
            }
            set
            {
                // Setting a value outside 1..10000 throws, because NumericUpDown rejects values
                // outside Minimum..Maximum.
                maxPagesUpDown.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets wheter or not to print the Date Header of our Schedule Panel
        /// </summary>
        public bool IncludeDateHeader
        {
            get
            {
                return includeDateHeaderCheckBox.Checked;
            }
            set
            {
                includeDateHeaderCheckBox.Checked = value;
            }
        }


        #region Event Handlers

        private void printButton_Click(object sender, EventArgs e)
        {
            try
            {
                // These events are static, so every listener subscribed anywhere is called,
                // whichever dialog instance raised them. Listeners are expected to read the
                // options back through the public properties.
                if (Print != null)
                {
                    TraceTopics.InteractionOptimizer.verbose("PrintOptions.printButton_Click: calling Print() for all listeners");
                    // An exception from any listener is caught and traced, and later listeners in
                    // the invocation list are not called.
                    Print();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "PrintOptions.printButton_Click failed");
            }
        }

        private void printPreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (PrintPreview != null)
                {
                    TraceTopics.InteractionOptimizer.verbose("PrintOptions.printPreviewButton_Click: calling PrintPreview() for all listeners");
                    // This follows the same rules as Print: static event, all listeners, failures
                    // only traced.
                    PrintPreview();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "PrintOptions.printPreviewButton_Click failed");
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The dialog is only hidden, matching OnClosing. Cancel is also the form's
            // CancelButton, so Escape ends up here.
            Hide();
        }

        #endregion



    }
}
