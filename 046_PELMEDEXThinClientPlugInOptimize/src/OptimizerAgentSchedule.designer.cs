using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.PlugIn.Optimizer.Properties;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Optimizer
{
  public class OptimizerAgentSchedule : DockPage
  {
    #region Component Designer generated code
    
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptimizerAgentSchedule));
            Infragistics.UltraGauge.Resources.RadialGauge radialGauge1 = new Infragistics.UltraGauge.Resources.RadialGauge();
            Infragistics.UltraGauge.Resources.BrushElementGroup brushElementGroup1 = new Infragistics.UltraGauge.Resources.BrushElementGroup();
            Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement multiStopRadialGradientBrushElement3 = new Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement();
            Infragistics.UltraGauge.Resources.ColorStop colorStop1 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop2 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop3 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement3 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement multiStopRadialGradientBrushElement4 = new Infragistics.UltraGauge.Resources.MultiStopRadialGradientBrushElement();
            Infragistics.UltraGauge.Resources.ColorStop colorStop4 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop5 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop6 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop7 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop8 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.ColorStop colorStop9 = new Infragistics.UltraGauge.Resources.ColorStop();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement5 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGradientBrushElement radialGradientBrushElement3 = new Infragistics.UltraGauge.Resources.RadialGradientBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeScale radialGaugeScale2 = new Infragistics.UltraGauge.Resources.RadialGaugeScale();
            Infragistics.UltraGauge.Resources.NumericAxis na1 = new Infragistics.UltraGauge.Resources.NumericAxis();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement6 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement7 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeNeedle radialGaugeNeedle4 = new Infragistics.UltraGauge.Resources.RadialGaugeNeedle();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement1 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.RadialGradientBrushElement radialGradientBrushElement4 = new Infragistics.UltraGauge.Resources.RadialGradientBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement8 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement9 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement10 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.RadialGaugeRange radialGaugeRange1 = new Infragistics.UltraGauge.Resources.RadialGaugeRange();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement11 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement12 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            this.activityContextMenu = new System.Windows.Forms.ContextMenu();
            this.activityDetailsMenuItem = new System.Windows.Forms.MenuItem();
            this.statusCheckTimer = new System.Windows.Forms.Timer(this.components);
            this.m_calendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.m_calendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.DayToolBarButton = new System.Windows.Forms.ToolStripButton();
            this.MonthToolBarButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.OptionsToolBarButton = new System.Windows.Forms.ToolStripButton();
            this.PrintToolBarButton = new System.Windows.Forms.ToolStripButton();
            this.agentScheduleToolBar = new PELMEDEX.ThinClient.Common.ActionsToolStrip();
            this.WeekToolBarButton = new System.Windows.Forms.ToolStripButton();
            this.requestTimeOff = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.setPreferencebutton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ActivityDetailsToolBarButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.dashboardPanel = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.timeLeftTextBox = new System.Windows.Forms.TextBox();
            this.timeLeftGauge = new Infragistics.Win.UltraWinGauge.UltraGauge();
            this.nextActivityTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.scheduledActivityTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.currentActivityTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dashboardSplitter = new System.Windows.Forms.Splitter();
            this.monthViewMulti = new Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.activitiesToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.updateSelectedDatesTimer = new System.Windows.Forms.Timer(this.components);
            this.messageTextBox = new System.Windows.Forms.TextBox();
            this.checkForRepublishedTimer = new System.Windows.Forms.Timer(this.components);
            this.m_shiftCalendarInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.wrongActivityErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.calendarViewPanel = new System.Windows.Forms.Panel();
            this.monthViewSingle = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            this.dayView = new Infragistics.Win.UltraWinSchedule.UltraDayView();
            this.agentScheduleToolBar.SuspendLayout();
            this.dashboardPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monthViewMulti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wrongActivityErrorProvider)).BeginInit();
            this.calendarViewPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monthViewSingle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dayView)).BeginInit();
            this.SuspendLayout();
            // 
            // activityContextMenu
            // 
            this.activityContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.activityDetailsMenuItem});
            resources.ApplyResources(this.activityDetailsMenuItem, "activityDetailsMenuItem");
            this.activityDetailsMenuItem.Index = 0;
            // 
            // statusCheckTimer
            // 
            this.statusCheckTimer.Interval = 1000;
            // 
            // m_calendarInfo
            // 
            this.m_calendarInfo.AllowAllDayEvents = false;
            this.m_calendarInfo.DataBindingsForAppointments.BindingContextControl = this;
            this.m_calendarInfo.DataBindingsForOwners.BindingContextControl = this;
            // 
            // DayToolBarButton
            // 
            resources.ApplyResources(this.DayToolBarButton, "DayToolBarButton");
            this.DayToolBarButton.Name = "DayToolBarButton";
            this.DayToolBarButton.Click += new System.EventHandler(this.DayToolBarButton_Click);
            // 
            // MonthToolBarButton
            // 
            resources.ApplyResources(this.MonthToolBarButton, "MonthToolBarButton");
            this.MonthToolBarButton.Name = "MonthToolBarButton";
            this.MonthToolBarButton.Click += new System.EventHandler(this.MonthToolBarButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // OptionsToolBarButton
            // 
            resources.ApplyResources(this.OptionsToolBarButton, "OptionsToolBarButton");
            this.OptionsToolBarButton.Name = "OptionsToolBarButton";
            this.OptionsToolBarButton.Click += new System.EventHandler(this.OptionsToolBarButton_Click);
            // 
            // PrintToolBarButton
            // 
            resources.ApplyResources(this.PrintToolBarButton, "PrintToolBarButton");
            this.PrintToolBarButton.Name = "PrintToolBarButton";
            this.PrintToolBarButton.Click += new System.EventHandler(this.printToolBarButton_Click);
            // 
            // agentScheduleToolBar
            // 
            this.agentScheduleToolBar.AllowDrop = true;
            this.agentScheduleToolBar.BackColor = System.Drawing.SystemColors.ControlLight;
            this.agentScheduleToolBar.ClickThrough = true;
            this.agentScheduleToolBar.DefaultButtons = null;
            resources.ApplyResources(this.agentScheduleToolBar, "agentScheduleToolBar");
            this.agentScheduleToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.agentScheduleToolBar.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.agentScheduleToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DayToolBarButton,
            this.WeekToolBarButton,
            this.MonthToolBarButton,
            this.toolStripSeparator1,
            this.requestTimeOff,
            this.toolStripSeparator3,
            this.setPreferencebutton,
            this.toolStripSeparator4,
            this.OptionsToolBarButton,
            this.PrintToolBarButton,
            this.ActivityDetailsToolBarButton,
            this.toolStripSeparator2});
            this.agentScheduleToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.agentScheduleToolBar.Name = "agentScheduleToolBar";
            this.agentScheduleToolBar.ShowText = true;
            // 
            // WeekToolBarButton
            // 
            resources.ApplyResources(this.WeekToolBarButton, "WeekToolBarButton");
            this.WeekToolBarButton.Name = "WeekToolBarButton";
            this.WeekToolBarButton.Click += new System.EventHandler(this.weekToolBarButton_Click);
            // 
            // requestTimeOff
            // 
            resources.ApplyResources(this.requestTimeOff, "requestTimeOff");
            this.requestTimeOff.Name = "requestTimeOff";
            this.requestTimeOff.Click += new System.EventHandler(this.requestTimeOff_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // setPreferencebutton
            // 
            resources.ApplyResources(this.setPreferencebutton, "setPreferencebutton");
            this.setPreferencebutton.Name = "setPreferencebutton";
            this.setPreferencebutton.Click += new System.EventHandler(this.setPreferencebutton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // ActivityDetailsToolBarButton
            // 
            resources.ApplyResources(this.ActivityDetailsToolBarButton, "ActivityDetailsToolBarButton");
            this.ActivityDetailsToolBarButton.Name = "ActivityDetailsToolBarButton";
            this.ActivityDetailsToolBarButton.Click += new System.EventHandler(this.ActivityDetailsToolBarButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // dashboardPanel
            // 
            resources.ApplyResources(this.dashboardPanel, "dashboardPanel");
            this.dashboardPanel.Controls.Add(this.groupBox1);
            this.dashboardPanel.Controls.Add(this.nextActivityTextBox);
            this.dashboardPanel.Controls.Add(this.label3);
            this.dashboardPanel.Controls.Add(this.scheduledActivityTextBox);
            this.dashboardPanel.Controls.Add(this.label2);
            this.dashboardPanel.Controls.Add(this.currentActivityTextBox);
            this.dashboardPanel.Controls.Add(this.label1);
            this.dashboardPanel.Name = "dashboardPanel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.timeLeftTextBox);
            this.groupBox1.Controls.Add(this.timeLeftGauge);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // timeLeftTextBox
            // 
            resources.ApplyResources(this.timeLeftTextBox, "timeLeftTextBox");
            this.timeLeftTextBox.Name = "timeLeftTextBox";
            this.timeLeftTextBox.ReadOnly = true;
            // 
            // timeLeftGauge
            // 
            this.timeLeftGauge.BackColor = System.Drawing.Color.Transparent;
            this.timeLeftGauge.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            multiStopRadialGradientBrushElement3.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement3.CenterPoint")));
            colorStop1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            colorStop2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            colorStop2.Stop = 0.4758621F;
            colorStop3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            colorStop3.Stop = 1F;
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop1);
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop2);
            multiStopRadialGradientBrushElement3.ColorStops.Add(colorStop3);
            multiStopRadialGradientBrushElement3.FocusScales = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement3.FocusScales")));
            solidFillBrushElement3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180)))));
            solidFillBrushElement3.RelativeBounds = new System.Drawing.Rectangle(4, 4, 93, 93);
            solidFillBrushElement3.RelativeBoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            multiStopRadialGradientBrushElement4.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement4.CenterPoint")));
            colorStop4.Color = System.Drawing.Color.Transparent;
            colorStop5.Color = System.Drawing.Color.White;
            colorStop5.Stop = 0.06206897F;
            colorStop6.Color = System.Drawing.Color.White;
            colorStop6.Stop = 0.07586207F;
            colorStop7.Color = System.Drawing.Color.White;
            colorStop7.Stop = 0.1448276F;
            colorStop8.Color = System.Drawing.Color.White;
            colorStop8.Stop = 0.2448276F;
            colorStop9.Color = System.Drawing.Color.White;
            colorStop9.Stop = 1F;
            multiStopRadialGradientBrushElement4.ColorStops.Add(colorStop4);
            multiStopRadialGradientBrushElement4.ColorStops.Add(colorStop5);
            multiStopRadialGradientBrushElement4.ColorStops.Add(colorStop6);
            multiStopRadialGradientBrushElement4.ColorStops.Add(colorStop7);
            multiStopRadialGradientBrushElement4.ColorStops.Add(colorStop8);
            multiStopRadialGradientBrushElement4.ColorStops.Add(colorStop9);
            multiStopRadialGradientBrushElement4.FocusScales = ((System.Drawing.PointF)(resources.GetObject("multiStopRadialGradientBrushElement4.FocusScales")));
            multiStopRadialGradientBrushElement4.RelativeBounds = new System.Drawing.Rectangle(4, 4, 93, 93);
            multiStopRadialGradientBrushElement4.RelativeBoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            brushElementGroup1.BrushElements.Add(multiStopRadialGradientBrushElement3);
            brushElementGroup1.BrushElements.Add(solidFillBrushElement3);
            brushElementGroup1.BrushElements.Add(multiStopRadialGradientBrushElement4);
            radialGauge1.Dial.BrushElements.Add(brushElementGroup1);
            radialGauge1.Dial.CornerExtent = 100D;
            radialGauge1.Dial.Expansion = 50D;
            radialGauge1.Dial.InnerExtent = -12D;
            radialGauge1.Dial.StartAngle = 180D;
            solidFillBrushElement5.Color = System.Drawing.Color.Silver;
            radialGauge1.Dial.StrokeElement.BrushElements.Add(solidFillBrushElement5);
            radialGradientBrushElement3.CenterColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            radialGradientBrushElement3.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("radialGradientBrushElement3.CenterPoint")));
            radialGradientBrushElement3.FocusScales = ((System.Drawing.PointF)(resources.GetObject("radialGradientBrushElement3.FocusScales")));
            radialGradientBrushElement3.RelativeBounds = new System.Drawing.Rectangle(16, 9, 70, 50);
            radialGradientBrushElement3.RelativeBoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGradientBrushElement3.SurroundColor = System.Drawing.Color.Transparent;
            radialGauge1.OverDial.BrushElements.Add(radialGradientBrushElement3);
            na1.EndValue = 60D;
            radialGaugeScale2.Axes.Add(na1);
            radialGaugeScale2.EndAngle = 360D;
            solidFillBrushElement6.Color = System.Drawing.SystemColors.ControlText;
            radialGaugeScale2.Labels.BrushElements.Add(solidFillBrushElement6);
            radialGaugeScale2.Labels.Extent = 70D;
            radialGaugeScale2.Labels.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            radialGaugeScale2.Labels.Frequency = 10D;
            radialGaugeScale2.Labels.Orientation = Infragistics.UltraGauge.Resources.RadialLabelOrientation.Horizontal;
            radialGaugeScale2.Labels.SpanMaximum = 18D;
            solidFillBrushElement7.Color = System.Drawing.SystemColors.ControlDarkDark;
            radialGaugeScale2.MajorTickmarks.BrushElements.Add(solidFillBrushElement7);
            radialGaugeScale2.MajorTickmarks.EndExtent = 60D;
            radialGaugeScale2.MajorTickmarks.EndWidth = 3;
            radialGaugeScale2.MajorTickmarks.Frequency = 10D;
            radialGaugeScale2.MajorTickmarks.StartExtent = 50D;
            radialGaugeScale2.MajorTickmarks.StartWidth = 3;
            radialGaugeNeedle4.AllowDrag = true;
            simpleGradientBrushElement1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            simpleGradientBrushElement1.GradientStyle = Infragistics.UltraGauge.Resources.Gradient.BackwardDiagonal;
            simpleGradientBrushElement1.StartColor = System.Drawing.Color.Gainsboro;
            radialGaugeNeedle4.Anchor.BrushElements.Add(simpleGradientBrushElement1);
            radialGaugeNeedle4.Anchor.Radius = 6D;
            radialGaugeNeedle4.Anchor.RadiusMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGradientBrushElement4.CenterColor = System.Drawing.Color.WhiteSmoke;
            radialGradientBrushElement4.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("radialGradientBrushElement4.CenterPoint")));
            radialGradientBrushElement4.FocusScales = ((System.Drawing.PointF)(resources.GetObject("radialGradientBrushElement4.FocusScales")));
            radialGradientBrushElement4.SurroundColor = System.Drawing.Color.Gray;
            radialGaugeNeedle4.Anchor.StrokeElement.BrushElements.Add(radialGradientBrushElement4);
            radialGaugeNeedle4.Anchor.StrokeElement.Thickness = 2D;
            solidFillBrushElement8.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(61)))), ((int)(((byte)(22)))));
            radialGaugeNeedle4.BrushElements.Add(solidFillBrushElement8);
            radialGaugeNeedle4.EndExtent = 48D;
            radialGaugeNeedle4.MidExtent = 0D;
            radialGaugeNeedle4.MidWidth = 4D;
            radialGaugeNeedle4.Precision = ((object)(1));
            radialGaugeNeedle4.StartWidth = 4D;
            radialGaugeNeedle4.StrokeElement.Thickness = 0D;
            radialGaugeNeedle4.Value = ((object)(65));
            radialGaugeNeedle4.WidthMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            radialGaugeScale2.Markers.Add(radialGaugeNeedle4);
            solidFillBrushElement9.Color = System.Drawing.SystemColors.ControlDark;
            radialGaugeScale2.MinorTickmarks.BrushElements.Add(solidFillBrushElement9);
            radialGaugeScale2.MinorTickmarks.EndExtent = 52D;
            radialGaugeScale2.MinorTickmarks.EndWidth = 1;
            radialGaugeScale2.MinorTickmarks.Frequency = 5D;
            radialGaugeScale2.MinorTickmarks.StartExtent = 58D;
            solidFillBrushElement10.Color = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(135)))), ((int)(((byte)(135)))));
            radialGaugeScale2.MinorTickmarks.StrokeElement.BrushElements.Add(solidFillBrushElement10);
            solidFillBrushElement11.Color = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            radialGaugeRange1.BrushElements.Add(solidFillBrushElement11);
            radialGaugeRange1.EndValue = ((object)(100));
            radialGaugeRange1.InnerExtentEnd = 50D;
            radialGaugeRange1.InnerExtentStart = 50D;
            radialGaugeRange1.OuterExtent = 60D;
            radialGaugeRange1.Shadow.BrushElements.Add(solidFillBrushElement12);
            radialGaugeRange1.StartValue = ((object)(0));
            radialGaugeScale2.Ranges.Add(radialGaugeRange1);
            radialGaugeScale2.StartAngle = 180D;
            radialGauge1.Scales.Add(radialGaugeScale2);
            this.timeLeftGauge.Gauges.Add(radialGauge1);
            resources.ApplyResources(this.timeLeftGauge, "timeLeftGauge");
            this.timeLeftGauge.Name = "timeLeftGauge";
            // 
            // nextActivityTextBox
            // 
            resources.ApplyResources(this.nextActivityTextBox, "nextActivityTextBox");
            this.nextActivityTextBox.Name = "nextActivityTextBox";
            this.nextActivityTextBox.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // scheduledActivityTextBox
            // 
            resources.ApplyResources(this.scheduledActivityTextBox, "scheduledActivityTextBox");
            this.scheduledActivityTextBox.Name = "scheduledActivityTextBox";
            this.scheduledActivityTextBox.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // currentActivityTextBox
            // 
            resources.ApplyResources(this.currentActivityTextBox, "currentActivityTextBox");
            this.currentActivityTextBox.Name = "currentActivityTextBox";
            this.currentActivityTextBox.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dashboardSplitter
            // 
            this.dashboardSplitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.dashboardSplitter, "dashboardSplitter");
            this.dashboardSplitter.Name = "dashboardSplitter";
            this.dashboardSplitter.TabStop = false;
            // 
            // monthViewMulti
            // 
            this.monthViewMulti.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.monthViewMulti, "monthViewMulti");
            this.monthViewMulti.MonthDimensions = new System.Drawing.Size(1, 2);
            this.monthViewMulti.Name = "monthViewMulti";
            // 
            // splitter3
            // 
            this.splitter3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitter3, "splitter3");
            this.splitter3.Name = "splitter3";
            this.splitter3.TabStop = false;
            // 
            // activitiesToolTip
            // 
            this.activitiesToolTip.AutoPopDelay = 5000;
            this.activitiesToolTip.InitialDelay = 200;
            this.activitiesToolTip.ReshowDelay = 100;
            this.activitiesToolTip.ShowAlways = true;
            // 
            // updateSelectedDatesTimer
            // 
            this.updateSelectedDatesTimer.Interval = 30;
            // 
            // messageTextBox
            // 
            resources.ApplyResources(this.messageTextBox, "messageTextBox");
            this.messageTextBox.Name = "messageTextBox";
            this.messageTextBox.ReadOnly = true;
            // 
            // checkForRepublishedTimer
            // 
            this.checkForRepublishedTimer.Interval = 600000;
            // 
            // m_shiftCalendarInfo
            // 
            this.m_shiftCalendarInfo.AllowAllDayEvents = false;
            this.m_shiftCalendarInfo.DataBindingsForAppointments.BindingContextControl = this;
            this.m_shiftCalendarInfo.DataBindingsForOwners.BindingContextControl = this;
            // 
            // wrongActivityErrorProvider
            // 
            this.wrongActivityErrorProvider.ContainerControl = this;
            // 
            // calendarViewPanel
            // 
            this.calendarViewPanel.Controls.Add(this.monthViewSingle);
            this.calendarViewPanel.Controls.Add(this.dayView);
            resources.ApplyResources(this.calendarViewPanel, "calendarViewPanel");
            this.calendarViewPanel.Name = "calendarViewPanel";
            // 
            // monthViewSingle
            // 
            resources.ApplyResources(this.monthViewSingle, "monthViewSingle");
            this.monthViewSingle.Name = "monthViewSingle";
            // 
            // dayView
            // 
            resources.ApplyResources(this.dayView, "dayView");
            this.dayView.Name = "dayView";
            // 
            // OptimizerAgentSchedule
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.calendarViewPanel);
            this.Controls.Add(this.messageTextBox);
            this.Controls.Add(this.splitter3);
            this.Controls.Add(this.monthViewMulti);
            this.Controls.Add(this.dashboardSplitter);
            this.Controls.Add(this.dashboardPanel);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.agentScheduleToolBar);
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "OptimizerAgentSchedule";
            this.Load += new System.EventHandler(this.OptimizerAgentSchedule_Load);
            this.agentScheduleToolBar.ResumeLayout(false);
            this.agentScheduleToolBar.PerformLayout();
        this.dashboardPanel.ResumeLayout(false);
        this.dashboardPanel.PerformLayout();
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monthViewMulti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wrongActivityErrorProvider)).EndInit();
            this.calendarViewPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.monthViewSingle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dayView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    private System.Windows.Forms.ErrorProvider wrongActivityErrorProvider;
    private System.Windows.Forms.ContextMenu activityContextMenu;
    private System.Windows.Forms.Timer statusCheckTimer;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarInfo m_calendarInfo;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarLook m_calendarLook;
    private PELMEDEX.ThinClient.Common.ActionsToolStrip agentScheduleToolBar;
    private System.Windows.Forms.ToolStripButton DayToolBarButton;
    private System.Windows.Forms.ToolStripButton MonthToolBarButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton OptionsToolBarButton;
    private System.Windows.Forms.ToolStripButton PrintToolBarButton;
    private System.Windows.Forms.ToolStripButton WeekToolBarButton;
    private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.Splitter dashboardSplitter;
    public System.Windows.Forms.Panel dashboardPanel;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox timeLeftTextBox;
    private Infragistics.Win.UltraWinGauge.UltraGauge timeLeftGauge;
    private System.Windows.Forms.TextBox nextActivityTextBox;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox scheduledActivityTextBox;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox currentActivityTextBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Splitter splitter3;
    private Infragistics.Win.UltraWinSchedule.UltraMonthViewMulti monthViewMulti;
    private System.Windows.Forms.ToolTip activitiesToolTip;
    private System.Windows.Forms.Timer updateSelectedDatesTimer;
    private System.Windows.Forms.ToolStripButton ActivityDetailsToolBarButton;
    private System.Windows.Forms.TextBox messageTextBox;
    private System.Windows.Forms.MenuItem activityDetailsMenuItem;
    private System.Windows.Forms.Timer checkForRepublishedTimer;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private Infragistics.Win.UltraWinSchedule.UltraCalendarInfo m_shiftCalendarInfo;
    private System.Windows.Forms.ToolStripButton requestTimeOff;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripButton setPreferencebutton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    private System.Windows.Forms.Panel calendarViewPanel;
    private Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle monthViewSingle;
    private Infragistics.Win.UltraWinSchedule.UltraDayView dayView;

    private ViewStyleEnum m_viewStyle;
    private bool m_showStatusToast;
    private System.DateTime m_showToastTime;
    private Appointment m_scheduledActivity;
    private Appointment m_nextActivity;
    private eActivityNameFormat m_activityNameFormat;
    private System.Drawing.Color m_defaultCalendarDayViewColor;
    private System.Drawing.Color m_defaultCalendarMonthMultiViewColor;
    private bool m_showBackgroundColor;
    private System.DateTime m_minDisplayDateTime;
    private System.DateTime m_maxDisplayDateTime;
    private PrintOptions m_printOptions;
    private UltraSchedulePrintDocument m_ultraSchedulePrintDocument;
    private Infragistics.Win.Printing.UltraPrintPreviewDialog m_ultraPrintPreviewDialog;
    private SetStatusLabelDelegate m_SetStatusLabelDelegate;
    private static ScheduledActivityReminderController _scheduledActivityReminderController;
    private Infragistics.Win.ToolTip m_ultrascheduleToolTip;

    private int m_statusGracePeriod = 15; // grace period between schedule and actual activities
    private int m_maxPages = 5; // maximum number of pages to print
    private string m_firstDayOfWeek = "Monday";
    private System.Drawing.Color m_warningColor = System.Drawing.Color.Salmon;
    private System.Drawing.Color m_republishColor = System.Drawing.Color.LightSlateGray;
    private System.DateTime m_startTime = new System.DateTime(2000, 1, 1, 8, 0, 0);
    private System.DateTime m_endTime = new System.DateTime(2000, 1, 1, 17, 0, 0);
    private int m_pastMonthsToLoad = 1;
    private int m_futureMonthsToLoad = 3;
    private System.DateTime m_lastActiveDate = new System.DateTime(2000, 1, 1);
    private Dictionary<DateTime, int> m_schStartDate2IntervalsCount = new Dictionary<System.DateTime, int>();
    private DateTime m_lastPollTime = new DateTime();
    private List<DateTime> m_daysIntervalChanged = new List<DateTime>();
    private ContextMenuStrip m_calendarContextMenuStrip = new ContextMenuStrip();
    private static bool m_reloadScheduleData = false;
    private static bool _remindersEnabled = true; 

    private delegate void SetStatusLabelDelegate(string message, bool emphasize);

    public enum ViewStyleEnum
    {
      Day = 0,
      Week,
      Month
    }

        #endregion

        public OptimizerAgentSchedule()
        {
            try
            {
                InitializeComponent();
                InitLocalizedInfragisticsStrings();

        // event handler for mouse down + single/double click
        this.monthViewSingle.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.monthViewSingle_MouseDoubleClick);
        this.monthViewSingle.MouseClick += new System.Windows.Forms.MouseEventHandler(this.monthViewSingle_MouseClick);
        this.monthViewSingle.AutoAppointmentDialog = false;
        this.monthViewSingle.TipStyleActivity = Infragistics.Win.UltraWinSchedule.TipStyleActivity.All;
        this.monthViewSingle.WeekendDisplayStyle = Infragistics.Win.UltraWinSchedule.WeekendDisplayStyleEnum.Full;

        // event handlers for mouse and keyboard on the month view multi
        this.monthViewMulti.MouseClick += new System.Windows.Forms.MouseEventHandler(this.monthViewMulti_MouseClick);
                this.monthViewMulti.KeyUp += new System.Windows.Forms.KeyEventHandler(this.monthViewMulti_KeyUp);
                this.monthViewMulti.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.monthViewMulti_MouseDoubleClick);
                this.monthViewMulti.AllowMonthSelection = false;

        // desired day view settings
                this.dayView.CurrentTimeIndicatorVisible = Infragistics.Win.DefaultableBoolean.True;
                this.dayView.AutoAppointmentDialog = false;

        this.dayView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dayView_MouseDoubleClick);
                this.dayView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dayView_MouseDown);

        // context menu that pops up for an activity
                this.activityContextMenu.RightToLeft = RightToLeft;
                this.activityDetailsMenuItem.Click += new System.EventHandler(this.activityDetailsMenuItem_Click);

        // Record the default calendar background colors
                this.m_defaultCalendarDayViewColor = this.dayView.CalendarLook.DayAppearance.BackColor;
                this.m_defaultCalendarMonthMultiViewColor = this.monthViewMulti.CalendarLook.DayHeaderAppearance.BackColor;

                // Event handlers for updating currently selected dates
                this.updateSelectedDatesTimer.Tick += new System.EventHandler(this.updateSelectedDatesTimer_Tick);

        // Current activity does not match scheduled activity error marker
                this.wrongActivityErrorProvider.SetIconAlignment(this.currentActivityTextBox, ErrorIconAlignment.BottomRight);

                // Event handler for displayed value changes
                PELMEDEX.ThinClient.Config.SettingsMain.SettingValuesApplied += new EventHandler(SettingsMain_SettingValuesApplied);

                // To properly invoke controls on the DockPage
                this.m_SetStatusLabelDelegate = new OptimizerAgentSchedule.SetStatusLabelDelegate(this.SetStatusLabel);

                this.m_ultraSchedulePrintDocument = new UltraSchedulePrintDocument();
                this.m_ultraSchedulePrintDocument.CalendarInfo = this.m_calendarInfo;
                this.m_ultraSchedulePrintDocument.CalendarLook = this.m_calendarLook;
                this.m_ultraSchedulePrintDocument.PrintRange = SchedulePrintRange.PrintCurrentDate;
                this.m_ultraSchedulePrintDocument.PagePrinted += this.ultraSchedulePrintDocument_PagePrinted;

        // setting accordingly when available
                this.m_ultraSchedulePrintDocument.WeeklyLayoutStyle = Infragistics.Win.UltraWinSchedule.WeeklyLayoutStyle.Portrait;
                this.m_ultraSchedulePrintDocument.MaximumPagesPerWeek = 2;

                this.m_ultraSchedulePrintDocument.TemplateMonthViewSingle = this.monthViewSingle;
                this.m_ultraSchedulePrintDocument.TemplateDayView = this.dayView;

                // Tooltip used for displaying repblished days information
                this.m_ultrascheduleToolTip = new Infragistics.Win.ToolTip(this.dayView);
                this.m_ultrascheduleToolTip.InitialDelay = 0;

                // print dialog
                this.m_printOptions = new PrintOptions();
                PrintOptions.Print += new PrintOptions.PrintHandler(this.PrintOptions_Print);
                PrintOptions.PrintPreview += new PrintOptions.PrintPreviewHandler(this.PrintOptions_PrintPreview);

                this.m_calendarContextMenuStrip.Items.Add(TimeOffRequestStrings.RequestTimeOff, Properties.Resources.Add_Appointment_16_n_i8.ToBitmap());
        this.m_calendarContextMenuStrip.Items.Add(SchedulePageStrings.ClearRepublishedDays, Properties.Resources.selection_delete.ToBitmap());
                this.m_calendarContextMenuStrip.Items[1].Click += new System.EventHandler(this.ClearRepublishedDates_Click);
        this.m_calendarContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.CalendarContextMenuStrip_Opening);
                this.monthViewMulti.ContextMenuStrip = this.m_calendarContextMenuStrip;

                this.dayView.MouseEnterElement +=  new Infragistics.Win.UIElementEventHandler(this.dayView_MouseEnterElement);
                this.dayView.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this.dayView_MouseLeaveElement);

        // Optimizer initialization
        OptimizerPlugIn.SetSchedulingUnitID();
        OptimizerPlugIn.SetRotationData();
       
        _scheduledActivityReminderController = new ScheduledActivityReminderController(ServiceLocator.Current.GetInstance<PELMEDEX.ThinClient.Services.IReminderRepository>());

        InitializeAgentSchedule();
            }
            catch (Exception exception)
            {
                TraceTopics.InteractionOptimizer.exception(exception, "OptimizerAgentSchedule ctor failed");
            }
        }

        private void dayView_MouseEnterElement(Object sender, Infragistics.Win.UIElementEventArgs e)
        {
            try
            {
                if (e.Element is Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement)
                {
                    Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement hv = (Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement)e.Element;
                    if (this.dayView.CalendarLook.GetDayLook(hv.Date, false) != null)
                    {
                        if (this.dayView.CalendarLook.GetDayLook(hv.Date, false).HeaderAppearance.BackColor == m_republishColor)
                        {
                            m_ultrascheduleToolTip.ToolTipText = SchedulePageStrings.RepublishedDays;
                            m_ultrascheduleToolTip.Show();
                        }
                        else
                        {
                            m_ultrascheduleToolTip.ToolTipText = "";
                            m_ultrascheduleToolTip.Hide();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.dayView_MouseEnterElement failed");
            }
        }

        private void dayView_MouseLeaveElement(Object sender, Infragistics.Win.UIElementEventArgs e)
        {
            try
            {
                if (!(e.Element is Infragistics.Win.UltraWinSchedule.DayView.DayHeaderUIElement))
                {
                    m_ultrascheduleToolTip.ToolTipText = "";
                    m_ultrascheduleToolTip.Hide();
                }
            }
            catch (Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.dayView_MouseLeaveElement failed");
            }
        }


        private void InitializeAgentSchedule()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.InitializeAgentSchedule"))
            {
                try
                {
                    SuspendLayout();

                    // bind the info/look objects
                    this.monthViewMulti.CalendarInfo = this.m_calendarInfo;
                    this.monthViewMulti.CalendarLook = this.m_calendarLook;
                    this.monthViewSingle.CalendarLook = this.m_calendarLook;
                    this.monthViewSingle.AppointmentEndTimeVisible = true;
                    this.monthViewSingle.Dock = System.Windows.Forms.DockStyle.Fill;

                    this.dayView.CalendarInfo = this.m_calendarInfo;
                    this.dayView.CalendarLook = this.m_calendarLook;
                    this.dayView.ContextMenu = this.activityContextMenu;
                    this.dayView.Dock = System.Windows.Forms.DockStyle.Fill;

                    // get profile datya from the user profile and apply it
                    ApplySavedValues();

                    // initial load of schedule data from the database
                    this.m_minDisplayDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    this.m_minDisplayDateTime = this.m_minDisplayDateTime.AddMonths(-this.m_pastMonthsToLoad);
                    this.m_maxDisplayDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    this.m_maxDisplayDateTime = this.m_maxDisplayDateTime.AddMonths(1 + this.m_futureMonthsToLoad).AddMinutes(-1);

                    if (!LoadScheduleData(this.m_minDisplayDateTime, this.m_maxDisplayDateTime, true))
                    {
                        TraceTopics.InteractionOptimizer.error("OptimizerAgentSchedule.InitializeAgentSchedule: There was a problem loading all the schedule data from the database.");
                        ResumeLayout(true);
                        return;
                    }

                    m_reloadScheduleData = false;
                    UpdateDashBoard();

                    // update days view
                    ChangeView(this.m_viewStyle);

                    // get schedule data from the database
                    this.checkForRepublishedTimer.Tick += new EventHandler(this.checkForRepublishedTimer_Tick);
                    this.checkForRepublishedTimer.Start();

                    // Event handler for updated status
                    this.statusCheckTimer.Tick += new System.EventHandler(this.statusCheckTimer_Tick);
                    this.statusCheckTimer.Start();

                    // Event handler for plugin state change
                    OptimizerPlugIn.StatusChanged += new PELMEDEX.ThinClient.PlugIn.Optimizer.OptimizerPlugIn.PlugInStatusChanged(StatusChanged);
                    this.timeLeftTextBox.Select();

                    // if agent preference is licensed, display the preference button, otherwise not
                    if (OptimizerPlugIn.IsAgentPreferenceLicensed)
                    {
                        this.toolStripSeparator3.Visible = true;
                        this.setPreferencebutton.Visible = true;
                    }
                    else
                    {
                        this.toolStripSeparator3.Visible = false;
                        this.setPreferencebutton.Visible = false;
                    }
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "OptimizerAgentSchedule.InitializeAgentSchedule failed");
                }
                finally
                {
                    ResumeLayout(true);
                }
            }
        }

        private void OptimizerAgentSchedule_Load(object sender, System.EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.OptimizerAgentSchedule_Load"))
            {
                try
                {
                    SuspendLayout();
                }
                catch (Exception exception)
                {
                    TraceTopics.InteractionOptimizer.exception(exception, "OptimizerAgentSchedule.OptimizerAgentSchedule_Load failed");
                }
                finally
                {
                    ResumeLayout(true);
                }
            }
        }

        // sets the default values to Full Day TOR first or partial day TOR
        private void CalendarContextMenuStrip_Opening(object o, System.ComponentModel.CancelEventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AgentTimeOffRequest.CalendarContextMenuStrip_Opening"))
            {
                try
                {
                    m_calendarContextMenuStrip.Items[0].Click -= new EventHandler(FullDayRequest_Click);
                    m_calendarContextMenuStrip.Items[0].Click -= new System.EventHandler(PartialDayRequest_Click);

                    // check if republish days exist, if date is in the past, clear republish does not work
                    if (m_daysIntervalChanged.Count > 0)
                    {
                        m_calendarContextMenuStrip.Items[1].Enabled = true;
                    }
                    else
                    {
                        m_calendarContextMenuStrip.Items[1].Enabled = false;
                    }

                    // get days selected.
                    if (m_calendarInfo.SelectedDateRanges.SelectedDaysCount > 1)
                    {
                        m_calendarContextMenuStrip.Items[0].Click += new EventHandler(FullDayRequest_Click);
                        m_calendarContextMenuStrip.Items[2].Enabled = true;
                    }
                    else
                    {
                        m_calendarContextMenuStrip.Items[0].Click += new EventHandler(PartialDayRequest_Click);
                        m_calendarContextMenuStrip.Items[2].Enabled = false;
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "CalendarContextMenuStrip_Opening failed");
                }
            }
        }

        private void AddPreferences_Click(object o, System.EventArgs e)
        {
            PELMEDEX.ThinClient.PlugIn.Optimizer.AddPreferenceEntry m_AddPreferenceEntry;
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentsSchedule.AddPreferences_Click"))
            {
                try
                {
                    m_AddPreferenceEntry = new AddPreferenceEntry();
                    m_AddPreferenceEntry.ShowDialog();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentsSchedule.AddPreferences_Click failed");
                }
            }
        }


        // this clears the republished days
        private void ClearRepublishedDates_Click(object o, System.EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentsSchedule.ClearRepublishedDates_Click"))
            {
                try
                {
                    foreach (DateTime date in m_daysIntervalChanged)
                    {
                                this.monthViewMulti.CalendarLook.GetDayLook(date, true).Appearance.BackColor = m_defaultCalendarMonthMultiViewColor;
                        this.dayView.CalendarLook.GetDayLook(date, true).HeaderAppearance.BackColor = m_defaultCalendarDayViewColor;
                    }
                    m_daysIntervalChanged.Clear();
                    SetStatusLabel("", false);
                    this.dayView.Invalidate();
                    this.monthViewSingle.Invalidate();
                    this.monthViewMulti.Invalidate();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentsSchedule.ClearRepublishedDates_Click failed");
                }
            }
        }

        // this method fills in the TOR with full day TOR
        private void FullDayRequest_Click(Object o, System.EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AgentTimeOffRequest.FullDayRequest_Click"))
            {
                try
                {
                    string schedulingUnitID = OptimizerPlugIn.SchedulingUnitID;

                    // the agent is not part of the scheduling unit
                    if (schedulingUnitID == string.Empty)
                    {
                        LocalizedMessageBox.Show(TimeOffRequestStrings.TORAgent_NotInSchedulingunit, TimeOffRequestStrings.TORLabel);
                        return;
                    }

                    // start date of table
                    DateTime currentDate = this.m_calendarInfo.SelectedDateRanges[0].StartDate.AddDays(1).Date;

                    // code added to initialize min and max shift times
                    OptimizerPlugIn.FetchShiftStartStopTimes(currentDate, currentDate.DayOfWeek.ToString());

                    // start of TOR
                    CTimeOffRequest request = new CTimeOffRequest();
                    request.nRequestType = 3;
                    request.nLength = OptimizerPlugIn.AgentMinimumPaidTimeMinutes;

                    request.dtStartDateTimeUTC = this.m_calendarInfo.SelectedDateRanges[0].StartDate.ToUniversalTime();
                    DateTime endTime = new DateTime(this.m_calendarInfo.SelectedDateRanges[0].EndDate.Year,
                      this.m_calendarInfo.SelectedDateRanges[0].EndDate.Month, this.m_calendarInfo.SelectedDateRanges[0].EndDate.Day, 23, 59, 59);

                    if (this.m_viewStyle == ViewStyleEnum.Week)
                    {
                        DateTime dateInWeek = this.m_calendarInfo.GetDateForFirstDayOfWeek
                          (this.m_calendarInfo.SelectedDateRanges[0].StartDate);
                        request.dtStartDateTimeUTC = new DateTime(dateInWeek.Year, dateInWeek.Month, dateInWeek.Day, 0, 0, 0).ToUniversalTime();
                        DateTime lastDateInWeek = dateInWeek.AddDays(6);
                        endTime = new DateTime(lastDateInWeek.Year, lastDateInWeek.Month, lastDateInWeek.Day, 23, 59, 59);
                    }
                    else if (this.m_viewStyle == ViewStyleEnum.Month)
                    {
                        request.dtStartDateTimeUTC = new DateTime(this.m_calendarInfo.SelectedDateRanges[0].StartDate.Year,
                          this.m_calendarInfo.SelectedDateRanges[0].StartDate.Month, 1, 0, 0, 0).ToUniversalTime();
                        endTime = new DateTime(this.m_calendarInfo.SelectedDateRanges[0].StartDate.Year, this.m_calendarInfo.SelectedDateRanges[0].StartDate.Month,
                          this.m_calendarInfo.ActiveDay.Month.DaysInMonth, 23, 59, 59);
                    }

                    request.dtEndDateTimeUTC = endTime.ToUniversalTime();
                    request.nRequestState = 11;
                    request.strDescription = string.Empty;
                    request.strTimeOffRequestID = string.Empty;
                    request.strAgentID = OptimizerPlugIn.OptimizerAgentID;
                    request.strSchedulingUnitID = schedulingUnitID;

                    // TOR dialog
                    TORDialog tD = new TORDialog();
                    tD.PopulateTOR(request);
                    tD.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                    if (tD.ShowDialog() != DialogResult.Retry)
                    {
                        if (OptimizerMenu.CreateNewTORForm == false && OptimizerMenu.TORForm != null)
                        {
                            OptimizerMenu.TORForm.Visible = true;
                            OptimizerMenu.TORForm.WindowState = FormWindowState.Normal;
                            OptimizerMenu.TORForm.Activate();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentsSchedule.FullDayRequest_Click failed");
                }
            }
        }

        // TOR for just the selected day.
        private void PartialDayRequest_Click(Object o, System.EventArgs e)
        {
            using (TraceTopics.InteractionOptimizer.scope("AgentTimeOffRequest.PartialDayRequest_Click"))
            {
                try
                {
                    string schedulingUnitID = OptimizerPlugIn.SchedulingUnitID;

                    // the agent is not part of the scheduling unit
                    if (schedulingUnitID == string.Empty)
                    {
                        LocalizedMessageBox.Show(TimeOffRequestStrings.TORAgent_NotInSchedulingunit, TimeOffRequestStrings.TORLabel);
                        return;
                    }

                    // start of TOR
                    CTimeOffRequest request = new CTimeOffRequest();
                    request.nRequestType = 5;         // Work Partial Day

                    // current start time for being set to 0
                    request.nLength = 0;
                    request.dtStartDateTimeUTC = this.m_calendarInfo.SelectedDateRanges[0].StartDate.ToUniversalTime();
                    DateTime endTime = new DateTime(this.m_calendarInfo.SelectedDateRanges[0].StartDate.Year,
                      this.m_calendarInfo.SelectedDateRanges[0].StartDate.Month, this.m_calendarInfo.SelectedDateRanges[0].StartDate.Day, 23, 59, 59);
                    request.dtEndDateTimeUTC = endTime.ToUniversalTime();
                    request.nRequestState = 11;
                    request.strDescription = string.Empty;
                    request.strTimeOffRequestID = string.Empty;
                    request.strAgentID = OptimizerPlugIn.OptimizerAgentID;
                    request.strSchedulingUnitID = schedulingUnitID;

                    // TOR form
                    TORDialog tD = new TORDialog();
                    tD.PopulateTOR(request);
                    tD.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

                    if (tD.ShowDialog() != DialogResult.Retry)
                    {
                        if (OptimizerMenu.CreateNewTORForm == false && OptimizerMenu.TORForm != null)
                        {
                            OptimizerMenu.TORForm.Visible = true;
                            OptimizerMenu.TORForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            OptimizerMenu.TORForm.Activate();
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentsSchedule.PartialDayRequest_Click failed");
                }
            }
        }

        /// <summary>
        /// Handles when the updated selected dates change
        /// </summary>
        private void updateSelectedDatesTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                this.updateSelectedDatesTimer.Stop();
                this.ChangeView(m_viewStyle);
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentsSchedule.updateSelectedDatesTimer_Tick failed");
            }
        }

        /// <summary>
        /// Handles when the republished schedule check timer ticks
        /// </summary>
        private void checkForRepublishedTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (!m_reloadScheduleData && m_minDisplayDateTime.Year > 1000 && m_maxDisplayDateTime.Year > 1000)
                {
                    LoadScheduleData(this.m_minDisplayDateTime, this.m_maxDisplayDateTime, false);
                    UpdateDashBoard();
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.checkForRepublishedTimer_Tick failed");
            }
        }

        /// <summary>
        /// Handles when the status check timer ticks
        /// </summary>
        private void statusCheckTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // Control the state of the details toolbar button
                if (this.m_calendarInfo.SelectedAppointments.Count == 1)
                {
                    this.ActivityDetailsToolBarButton.Enabled = true;
                }
                else
                {
                    this.ActivityDetailsToolBarButton.Enabled = false;
                }

                // Update dashboard information
                this.currentActivityTextBox.Text = GetCurrentActivity();
                SetToolTip(this.currentActivityTextBox, this.currentActivityTextBox.Text);
                Infragistics.Win.UltraWinSchedule.AppointmentsSubsetCollection currentActivity = this.m_calendarInfo.GetAppointmentsInRange(DateTime.Now, DateTime.Now.AddSeconds(1));
                if (currentActivity.Count > 0)
                {
                    if (currentActivity.Contains(this.m_scheduledActivity))
                    {
                        // Current activity is the scheduled activity
                        this.scheduledActivityTextBox.Text = GetActivityDisplayName(this.m_scheduledActivity.Subject, this.m_scheduledActivity.Description);
                        SetToolTip(this.scheduledActivityTextBox, this.scheduledActivityTextBox.Text);
                        if (!this.currentActivityTextBox.Text.Equals(this.m_scheduledActivity.Subject, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Current activity does not match scheduled activity
                            this.currentActivityTextBox.BackColor = m_warningColor;
                            this.currentActivityTextBox.Font = new Font(this.currentActivityTextBox.Font, FontStyle.Bold);
                            this.wrongActivityErrorProvider.SetError(this.currentActivityTextBox, SchedulePageStrings.WrongStatusSelectedWarning);

                        }
                        else
                        {
                            this.currentActivityTextBox.BackColor = System.Drawing.SystemColors.Control;
                            this.currentActivityTextBox.Font = new Font(this.currentActivityTextBox.Font, FontStyle.Regular);
                            this.wrongActivityErrorProvider.SetError(this.currentActivityTextBox, "");
                        }
                    }
                    else if (currentActivity.Contains(this.m_nextActivity))
                    {
                        // Current activity is the next activity. Update the scheduled and next activities.
                        this.m_scheduledActivity = this.m_nextActivity;
                        if (!this.currentActivityTextBox.Text.Equals(this.m_scheduledActivity.Subject, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Current activity does not match scheduled activity
                            if (PrimeForm.Form == null ||
                                !PrimeForm.Form.ContainsFocus ||
                                this.currentActivityTextBox.Visible == false)
                            {
                                PELMEDEX.ThinClient.Alerting.Toaster.PopMemoToast(String.Format(SchedulePageStrings.WrongStatusWarning, this.m_scheduledActivity.Subject), -1);
                            }
                            else
                            {
                                m_showStatusToast = true;
                                m_showToastTime = DateTime.Now.AddSeconds(m_statusGracePeriod);
                            }
                        }
                        this.m_nextActivity = GetNextActivity(new TimeSpan(4, 0, 0));
                        if (this.m_nextActivity == null)
                        {
                            this.m_nextActivity = GetNextActivity(new TimeSpan(7, 0, 0, 0, 0));
                        }
                        if (this.m_nextActivity != null)
                        {
                            this.nextActivityTextBox.Text = GetActivityDisplayName(this.m_nextActivity.Subject, this.m_nextActivity.Description);
                            SetToolTip(this.nextActivityTextBox, this.nextActivityTextBox.Text);
                        }
                        else
                        {
                            this.nextActivityTextBox.Text = string.Empty;
                            SetToolTip(this.nextActivityTextBox, "");
                        }
                    }
                    else
                    {
                        // No scheduled activity
                        this.scheduledActivityTextBox.Text = string.Empty;
                        SetToolTip(this.scheduledActivityTextBox, "");
                    }
                }
                else
                {
                    // No scheduled activity
                    this.scheduledActivityTextBox.Text = string.Empty;
                    SetToolTip(this.scheduledActivityTextBox, "");
                }
                if (this.m_nextActivity != null)
                {
                    // Next activity exists
                    TimeSpan timeSpan = this.m_nextActivity.StartDateTime - DateTime.Now;
                    if (timeSpan.TotalHours < 24)
                    {
                        // Next activity is within a day
                        DateTime d = new DateTime(2000, 1, 1, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                        this.timeLeftTextBox.Text = d.ToString(SchedulePageStrings.TimeLeftFormatString);

                    }
                    else
                    {
                        // Next activity is beyond a day away
                        this.timeLeftTextBox.Text = SchedulePageStrings.MoreThanOneDayLeftString;
                    }
                    if (timeSpan.TotalMinutes > 60)
                    {
                        ((Infragistics.UltraGauge.Resources.GaugeMarker)((Infragistics.UltraGauge.Resources.RadialGauge)(this.timeLeftGauge.Gauges[0])).Scales[0].Markers[0]).Value = 65;
                    }
                    else
                    {
                        ((Infragistics.UltraGauge.Resources.GaugeMarker)((Infragistics.UltraGauge.Resources.RadialGauge)(this.timeLeftGauge.Gauges[0])).Scales[0].Markers[0]).Value = timeSpan.Minutes;
                    }
                }
                else
                {
                    this.m_nextActivity = GetNextActivity(new System.TimeSpan(7, 0, 0, 0));
                }

                // Check whether to pop a delayed status warning
                if (this.m_showStatusToast && DateTime.Now >= this.m_showToastTime && !this.currentActivityTextBox.Text.Equals(this.m_scheduledActivity.Subject, StringComparison.CurrentCultureIgnoreCase))
                {
                    this.m_showStatusToast = false;
                    string message = String.Format(SchedulePageStrings.WrongStatusWarning, this.m_scheduledActivity.Subject);
                    PELMEDEX.ThinClient.Alerting.Toaster.PopMemoToast(message, 5);
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.statusCheckTimer_Tick failed");
            }
        }

        /// <summary>
        /// Handles when the "Details" menu option is clicked
        /// </summary>
        private void activityDetailsMenuItem_Click(object sender, System.EventArgs e)
        {
            // Display the activity details dialog for the selected activity
            try
            {
                if (this.m_calendarInfo.SelectedAppointments.Count > 0)
                {
                    this.ShowDetails(this.m_calendarInfo.SelectedAppointments[0]);
                }
                else
                {
                    TraceTopics.InteractionOptimizer.status("OptimizerAgentSchedule.activityDetailsMenuItem_Click was executed when there were no selected activities");
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.activityDetailsMenuItem_Click failed");
            }
        }

        /// <summary>
        /// Handles when the mouse is down on the day view
        /// </summary>
        private void dayView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    Appointment appointment = this.dayView.GetAppointmentFromPoint(e.Location);
                    if (appointment != null)
                    {
                        this.m_calendarInfo.SelectedAppointments.Clear();
                        this.m_calendarInfo.SelectedAppointments.Add(appointment);
                        this.activityDetailsMenuItem.Enabled = true;
                    }
                    else
                    {
                        this.activityDetailsMenuItem.Enabled = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.dayView_MouseDown failed");
            }
        }

        /// <summary>
        /// Handles when the day view is double clicked
        /// </summary>
        private void dayView_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                Appointment appointment = this.dayView.GetAppointmentFromPoint(e.X, e.Y);
                if (appointment != null)
                {
                    this.ShowDetails(appointment);
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.dayView_MouseDoubleClick failed");
            }
        }

        /// <summary>
        /// Handles when the month view multi is double clicked
        /// </summary>
        private void monthViewMulti_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (this.m_viewStyle == ViewStyleEnum.Week || this.m_viewStyle == ViewStyleEnum.Month)
                {
                    Infragistics.Win.UltraWinSchedule.Day day = this.monthViewMulti.GetDayFromPoint(e.Location);
                    if (day != null || this.m_calendarInfo.ActiveDay == null || this.m_lastActiveDate != this.m_calendarInfo.ActiveDay.Date)
                    {
                        this.updateSelectedDatesTimer.Start();
                    }
                }
                else
                {
                    this.m_calendarInfo.SelectedAppointments.Clear();
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.monthViewMulti_MouseDoubleClick failed");
            }
        }

        /// <summary>
        /// Handles key up event for month view multi
        /// </summary>
        private void monthViewMulti_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (this.m_calendarInfo.ActiveDay == null || this.m_lastActiveDate != this.m_calendarInfo.ActiveDay.Date)
                {
                    if (this.m_viewStyle == ViewStyleEnum.Week || this.m_viewStyle == ViewStyleEnum.Month)
                    {
                        this.updateSelectedDatesTimer.Start();
                    }
                    else
                    {
                        this.m_calendarInfo.SelectedAppointments.Clear();
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.monthViewMulti_KeyUp failed");
            }
        }

        /// <summary>
        /// Handles when the month view multi is clicked
        /// </summary>
        private void monthViewMulti_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                if (this.m_viewStyle == ViewStyleEnum.Week || this.m_viewStyle == ViewStyleEnum.Month)
                {
                    Infragistics.Win.UltraWinSchedule.Day day = this.monthViewMulti.GetDayFromPoint(e.Location);
                    if (day != null || this.m_calendarInfo.ActiveDay == null || this.m_lastActiveDate != this.m_calendarInfo.ActiveDay.Date)
                    {
                        this.updateSelectedDatesTimer.Start();
                    }
                }
                else
                {
                    this.m_calendarInfo.SelectedAppointments.Clear();
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.monthViewMulti_MouseClick failed");
            }
        }

        /// <summary>
        /// Handles when the month view single is clicked
        /// </summary>
        private void monthViewSingle_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Refresh the panel so the activity end time is shown in full.
                this.monthViewSingle.Invalidate();
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.monthViewSingle_MouseClick failed");
            }
        }

        /// <summary>
        /// Handles when the month view single is double clicked
        /// </summary>
        private void monthViewSingle_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                Infragistics.Win.UltraWinSchedule.Day day = this.monthViewSingle.GetDayFromPoint(e.X, e.Y);
                if (day != null)
                {
                    this.m_calendarInfo.ActiveDay = day;
                    this.ChangeView(ViewStyleEnum.Day);
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.monthViewSingle_MouseDoubleClick failed");
            }
        }

        /// <summary>
        /// Handles when the month tool buton is clicked
        /// </summary>
        private void MonthToolBarButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ChangeView(ViewStyleEnum.Month);
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.MonthToolBarButton_Click failed");
            }
        }

        /// <summary>
        /// Handles when the day tool buton is clicked
        /// </summary>
        private void DayToolBarButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ChangeView(ViewStyleEnum.Day);
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.DayToolBarButton_Click failed");
            }
        }

        /// <summary>
        /// Handles when the week tool buton is clicked
        /// </summary>
        private void weekToolBarButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ChangeView(ViewStyleEnum.Week);
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.weekToolBarButton_Click failed");
            }
        }

        /// <summary>
        /// Handles when the print button is clicked
        /// </summary>
        private void printToolBarButton_Click(object sender, System.EventArgs e)
        {
            // Display print dialog
            try
            {
                this.ShowPrintOptions();
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.printToolBarButton_Click failed");
            }
        }

        private void OptionsToolBarButton_Click(object sender, System.EventArgs e)
        {
            // Display options dialog
            try
            {
                ConfigManager.ShowSettingsResult result = PELMEDEX.ThinClient.Config.SettingsMain.ShowSettingsDialog(
                  this.ParentForm,
                  OptimizerConfigurationConstants.OptimizerSettingPageModule,
                  OptimizerConfigurationConstants.OptimizerSettingPageName,
                  null,
                  false);

                if (result != ConfigManager.ShowSettingsResult.SUCCESS)
                {
                    SetStatusLabel(SchedulePageStrings.OptionsDialogUnavailable, true);
                    TraceTopics.InteractionOptimizer.error("OptimizerAgentSchedule.OptionsToolBarButton_Click: Failed to load the options dialog; ShowSettingsResult return value = {}", result.ToString());
                }
                else
                {
                    // Re-enable the main window
                    PELMEDEX.ThinClient.Config.SettingsMain.MainWindow.BringToFront();
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.OptionsToolBarButton_Click failed");
            }
        }

        private void ActivityDetailsToolBarButton_Click(object sender, System.EventArgs e)
        {
            // Display the activity details dialog for the selected activity
            try
            {
                if (this.m_calendarInfo.SelectedAppointments.Count > 0)
                {
                    this.ShowDetails(this.m_calendarInfo.SelectedAppointments[0]);
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.ActivityDetailsToolBarButton_Click failed");
            }
        }

        /// <summary>
        /// Shows the activity dialog for the supplied activity
        /// </summary>
        private void ShowDetails(Appointment activity)
        {
            try
            {
                ActivityDetails details = new ActivityDetails();
                details.ActivityType = activity.Subject;
                details.StartTime = activity.StartDateTime.ToString("g");
                details.EndTime = activity.EndDateTime.ToString("g");
                details.BarColor = activity.BarColor;
                details.Description = activity.Description;
                details.Show();
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.ShowDetails failed");
            }
        }

        // loads the schedule data from the database
        private bool LoadScheduleData(DateTime minDisplayDateTime, DateTime maxDisplayDateTime, bool alwaysLoad)
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.LoadScheduleData"))
            {
                if (OptimizerPlugIn.OptimizerAgentID == null)
                {
                    TraceTopics.InteractionOptimizer.error("OptimizerAgentSchedule.LoadScheduleData: Agent ID unavailable for agent name '{}'.  Check agent information in Interaction Administrator and database.", OptimizerPlugIn.OptimizerAgentName);
                    this.StatusCheckAndAdjust();
                    return false;
                }

                DateTime minDateTime = minDisplayDateTime.ToUniversalTime();
                DateTime maxDateTime = maxDisplayDateTime.ToUniversalTime();
                CAgentScheduleInfo3Array agentScheduleInfoArray = new CAgentScheduleInfo3Array();
                long queryHandle = 0;
                TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.LoadScheduleData: Calling QueryAgentScheduleInfo4 for agent name/id '{}/{}', UTC start date/time '{}', UTC end time '{}', no unpublished schedules.", OptimizerPlugIn.OptimizerAgentName, OptimizerPlugIn.OptimizerAgentID, minDateTime.ToString(), maxDateTime.ToString());
                TraceTopics.InteractionOptimizer.note("QueryAgentScheduleInfo4 starting.");
                int RowLimit = 10000;
                try
                {
                    OptimizerPlugIn.OptimizerTrans.TransactionClient.TransactionSettingsTransactionScope.RowLimit = RowLimit;
                    OptimizerPlugIn.OptimizerTrans.QueryAgentScheduleInfo4(OptimizerPlugIn.OptimizerAgentID, false, false,
                      minDateTime.AddDays(-1), maxDateTime.AddDays(1),
                      ref agentScheduleInfoArray, ref queryHandle);
                }
                catch (PELMEDEX.IceLib.IceLibException iceLibEx)
                {
                    TraceTopics.InteractionOptimizer.exception(iceLibEx, "OptimizerAgentSchedule.LoadScheduleData: QueryAgentScheduleInfo4 threw an IceLibException.  Check the server processes.  No schedule info available.");
                    SetStatusLabel(SchedulePageStrings.ScheduleFetchError, true);
                    return false;
                }

                TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.LoadScheduleData: QueryAgentScheduleInfo4 completed with rc={}", queryHandle);
                if (agentScheduleInfoArray.Count == RowLimit)
                {
                    TraceTopics.InteractionOptimizer.warning("OptimizerAgentSchedule.LoadScheduleData: Some of the scheduled activities could not be retrieved because the date range is too large. Pick smaller values for the number of months of past and future schedules. The past count = {} and future count = {}", m_pastMonthsToLoad, m_futureMonthsToLoad);
                    SetStatusLabel(SchedulePageStrings.ScheduleTooManyRowsError, true);
                    return false;
                }

                if (agentScheduleInfoArray.Count == 0)
                {
                    TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.LoadScheduleData: No schedule for agent '{}', UTC start date '{}', UTC end date '{}'.", OptimizerPlugIn.OptimizerAgentName, minDateTime, maxDateTime);
                    string statusMessage = string.Format(SchedulePageStrings.NoDataInRange, OptimizerPlugIn.OptimizerAgentName, minDateTime.ToLocalTime(), maxDateTime.ToLocalTime());
                    SetStatusLabel(statusMessage, false);
                }

                // create schedule for agent overview, iterates through the list returned stored in agentScheduleInfoArray object
                UltraCalendarInfo tempCalendarInfo = new UltraCalendarInfo();
                bool changedInterval  = false;
                DateTime currentPollTime = System.DateTime.Now;
                List<ScheduledActivity> scheduledActivities = new List<ScheduledActivity>();
                DateTime publishTime = DateTime.Now.AddYears(-5);
                Dictionary<DateTime, int> schStartDate2IntervalsCount = new Dictionary<DateTime, int>();
                for (int index = 0; index < agentScheduleInfoArray.Count; index++)
                {
                    CAgentScheduleInfo3 agentScheduleInfo = (CAgentScheduleInfo3)agentScheduleInfoArray[index];
                    DateTime startDateTime = agentScheduleInfo.dtScheduleIntervalStartTimeUTC.ToLocalTime();
                    DateTime endDateTime = agentScheduleInfo.dtScheduleIntervalStopTimeUTC.ToLocalTime();

                    // Make sure the activity type exists locally
                    string activityTypeName = OptimizerStrings.GetLocalActivityNameForID(agentScheduleInfo.strActivityTypeID);
                    if (activityTypeName == null)
                    {
                        TraceTopics.InteractionOptimizer.error("OptimizerAgentSchedule.LoadScheduleData: No activity type name for ActivityID '{}', ActivityTypeID '{}' for ScheduleIntervalID '{}', ScheduleID '{}', schedule start time '{}' UTC, interval start time '{}' UTC. Check the database data.",
                          agentScheduleInfo.strActivityID, agentScheduleInfo.strActivityTypeID, agentScheduleInfo.strScheduleIntervalID, agentScheduleInfo.strScheduleID, agentScheduleInfo.dtScheduleStartTimeUTC, agentScheduleInfo.dtScheduleIntervalStartTimeUTC);
                        SetStatusLabel(SchedulePageStrings.UnknownActivityError, true);
                        return false;
                    }
                    else if (startDateTime >= endDateTime)
                    {
                        TraceTopics.InteractionOptimizer.error("OptimizerAgentSchedule.LoadScheduleData: Interval start time is greater than stop time for ActivityID '{}', ActivityTypeID '{}' for ScheduleIntervalID '{}', ScheduleID '{}', schedule start time '{}' UTC, interval start time '{}' UTC, interval stop time '{}' UTC. Check the database data.",
                          agentScheduleInfo.strActivityID, agentScheduleInfo.strActivityTypeID, agentScheduleInfo.strScheduleIntervalID, agentScheduleInfo.strScheduleID, agentScheduleInfo.dtScheduleStartTimeUTC, agentScheduleInfo.dtScheduleIntervalStartTimeUTC, agentScheduleInfo.dtScheduleIntervalStopTimeUTC);
                    }
                    else 
                    {
                        // Create a new appointment
                        if (alwaysLoad)
                        {
                            TraceTopics.InteractionOptimizer.note("OptimizerAgentSchedule.LoadScheduleData: ScheduleID '{}'\nScheduleIntervalID '{}\nSchedule Name '{}'\nSchedule start date/time '{}'\nSchedule stop date/time '{}\nInterval start date/time '{}'\nInterval stop date/time '{}\nActivityID '{}'\nActivity type name '{}'\nActivity desc '{}'",
                              agentScheduleInfo.strScheduleID, agentScheduleInfo.strScheduleIntervalID, agentScheduleInfo.strScheduleName,
                              TimeZone.CurrentTimeZone.ToLocalTime(agentScheduleInfo.dtScheduleStartTimeUTC), TimeZone.CurrentTimeZone.ToLocalTime(agentScheduleInfo.dtScheduleStopTimeUTC), startDateTime.ToString(), endDateTime.ToString(),
                              agentScheduleInfo.strActivityID, activityTypeName, agentScheduleInfo.strActivityDescription);
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.LoadScheduleData: ScheduleID '{}'\nScheduleIntervalID '{}\nSchedule Name '{}'\nSchedule start date/time '{}'\nSchedule stop date/time '{}\nInterval start date/time '{}'\nInterval stop date/time '{}\nActivityID '{}'\nActivity type name '{}'\nActivity desc '{}'",
                              agentScheduleInfo.strScheduleID, agentScheduleInfo.strScheduleIntervalID, agentScheduleInfo.strScheduleName,
                              TimeZone.CurrentTimeZone.ToLocalTime(agentScheduleInfo.dtScheduleStartTimeUTC), TimeZone.CurrentTimeZone.ToLocalTime(agentScheduleInfo.dtScheduleStopTimeUTC), startDateTime.ToString(), endDateTime.ToString(),
                              agentScheduleInfo.strActivityID, activityTypeName, agentScheduleInfo.strActivityDescription);
                        }
                        Appointment scheduleActivity = new Appointment(startDateTime, endDateTime);

                        scheduleActivity.Subject = OptimizerStrings.GetLocalActivityNameForID(agentScheduleInfo.strActivityTypeID);
                        scheduleActivity.Description = agentScheduleInfo.strActivityDescription;
                        scheduleActivity.BarColor = GetActivityColor(agentScheduleInfo.strActivityTypeID);
                        scheduleActivity.DataKey = agentScheduleInfo.strActivityTypeID;
                        scheduleActivity.Locked = true;
                        if (this.m_showBackgroundColor)
                        {
                            scheduleActivity.Appearance.BackColor = GetActivityColor(agentScheduleInfo.strActivityTypeID);
                        }

                if (_remindersEnabled) {
                        // Save the activity if it starts within a range of the current time
                        if ((agentScheduleInfo.dtScheduleIntervalStartTimeUTC.ToLocalTime() > currentPollTime
                            && agentScheduleInfo.dtScheduleIntervalStartTimeUTC.ToLocalTime() < currentPollTime.AddHours(8)) ||
                            (agentScheduleInfo.dtScheduleIntervalStartTimeUTC.ToLocalTime() < currentPollTime &&
                                agentScheduleInfo.dtScheduleIntervalStopTimeUTC.ToLocalTime() > currentPollTime))
                        {
                                {
                                    ScheduledActivity scheduledActivity = new ScheduledActivity();
                                    scheduledActivity.description = GetActivityDisplayName(OptimizerStrings.GetLocalActivityNameForID(agentScheduleInfo.strActivityTypeID), agentScheduleInfo.strActivityDescription);
                                    scheduledActivity.id = agentScheduleInfo.strScheduleIntervalID;
                                    scheduledActivity.dueOn = agentScheduleInfo.dtScheduleIntervalStartTimeUTC.ToLocalTime();
                                    scheduledActivity.remindOn = scheduledActivity.dueOn.AddMinutes(-GetReminderTimeForActivityType(agentScheduleInfo.strActivityTypeID));
                                    scheduledActivity.appointment = scheduleActivity;
                                    scheduledActivities.Add(scheduledActivity);
                                }
                            }
                        }
                        tempCalendarInfo.Appointments.Add(scheduleActivity);

                        // Keep the latest publish time
                        if (agentScheduleInfo.dtPublishDateTimeUTC.ToLocalTime() > publishTime)
                        {
                            publishTime = agentScheduleInfo.dtPublishDateTimeUTC.ToLocalTime();
                        }
                        if (agentScheduleInfo.dtModifyDateTimeUTC.ToLocalTime() > this.m_lastPollTime && this.m_schStartDate2IntervalsCount.Count > 0)
                        {
                            // modified intervals
                            if (!this.m_daysIntervalChanged.Contains(agentScheduleInfo.dtScheduleStartTimeUTC.ToLocalTime()))
                            {
                                this.m_daysIntervalChanged.Add(agentScheduleInfo.dtScheduleStartTimeUTC.ToLocalTime());
                            }
                            changedInterval = true;
                        }

                        // storing the schedule data
                        DateTime scheduledDate = agentScheduleInfo.dtScheduleStartTimeUTC.ToLocalTime();
                        scheduledDate = new DateTime(scheduledDate.Year, scheduledDate.Month, scheduledDate.Day);
                        int intervalCount;
                        schStartDate2IntervalsCount.TryGetValue(scheduledDate, out intervalCount);
                        intervalCount = intervalCount + 1;
                        schStartDate2IntervalsCount[scheduledDate] = intervalCount;
                    }
                }

                // Adding "shift time range" in the day hearder in the month view single, one note for each day
                UltraCalendarInfo Tempinfo = new UltraCalendarInfo();
                for (DateTime dateTimeIter = new DateTime(minDisplayDateTime.Year, minDisplayDateTime.Month, minDisplayDateTime.Day)
                  ; dateTimeIter < maxDisplayDateTime.AddDays(1)
                  ; dateTimeIter = dateTimeIter.AddDays(1))
                {
                    AppointmentsSubsetCollection appts = tempCalendarInfo.GetAppointmentsInRange(dateTimeIter, dateTimeIter.AddDays(1).AddSeconds(-1));
                    if (appts.Count > 0)
                    {
                        DateTime minTime = dateTimeIter.AddDays(1);
                        DateTime maxTime = dateTimeIter;
                        foreach (Appointment appt in appts)
                        {
                            if (appt.StartDateTime < minTime) minTime = appt.StartDateTime;
                            if (appt.EndDateTime > maxTime) { maxTime = appt.EndDateTime; }
                        }
                        if (minTime == dateTimeIter.AddDays(1) || minTime < dateTimeIter) minTime = dateTimeIter;
                        if (maxTime == dateTimeIter || maxTime >= dateTimeIter.AddDays(1)) { maxTime = dateTimeIter.AddDays(1).AddSeconds(-1); }
                        string shiftTimeRangeString = string.Format(SchedulePageStrings.ShiftTimeRangeFormatString, minTime.ToShortTimeString(), maxTime.ToShortTimeString());
                        Tempinfo.Notes.Add(minTime, shiftTimeRangeString);
                    }
                }
                foreach (Note note in Tempinfo.Notes)
                {
                    note.Locked = true;
                }

                // Passing the first day of the week and day view work hours to the new calendar
                Tempinfo.FirstDayOfWeek = (Infragistics.Win.UltraWinSchedule.FirstDayOfWeek)Enum.Parse(typeof(Infragistics.Win.UltraWinSchedule.FirstDayOfWeek), this.m_firstDayOfWeek);
                tempCalendarInfo.AllowAllDayEvents = false;
                tempCalendarInfo.FirstDayOfWeek = (Infragistics.Win.UltraWinSchedule.FirstDayOfWeek)Enum.Parse(typeof(Infragistics.Win.UltraWinSchedule.FirstDayOfWeek), this.m_firstDayOfWeek);
                tempCalendarInfo.ActiveDay = this.m_calendarInfo.ActiveDay;
                foreach (Infragistics.Win.UltraWinSchedule.DayOfWeek temp in tempCalendarInfo.DaysOfWeek)
                {
                    temp.WorkDayStartTime = this.m_startTime;
                    temp.WorkDayEndTime = this.m_endTime;
                }

                // Replace the current calendar info with the new info
                this.m_calendarInfo = tempCalendarInfo;
                this.m_ultraSchedulePrintDocument.CalendarInfo = this.m_calendarInfo;

                this.monthViewMulti.CalendarInfo = this.m_calendarInfo;
                this.dayView.CalendarInfo = this.m_calendarInfo;
                this.m_shiftCalendarInfo = Tempinfo;
                this.monthViewSingle.CalendarInfo = this.m_shiftCalendarInfo;

                // check whether the interval counts changed since the last load
                if (this.m_schStartDate2IntervalsCount.Count > 0)
                {
                    foreach (KeyValuePair<DateTime, int> pair in schStartDate2IntervalsCount)
                    {
                        if (!this.m_schStartDate2IntervalsCount.ContainsKey(pair.Key))
                        {
                            // the agent was added to days then
                            if (!this.m_daysIntervalChanged.Contains(pair.Key))
                            {
                                this.m_daysIntervalChanged.Add(pair.Key);
                            }
                            changedInterval = true;
                            break;
                        }
                        else if (this.m_schStartDate2IntervalsCount[pair.Key] != pair.Value)
                        {
                            // the interval count for the date has changed then
                            if (!this.m_daysIntervalChanged.Contains(pair.Key))
                            {
                                this.m_daysIntervalChanged.Add(pair.Key);
                            }
                            changedInterval = true;
                            break;
                        }
                    }
                    if (changedInterval)
                    {
                        this.m_daysIntervalChanged.Sort();
                        string republishStatusMessage = string.Empty;
                        if (this.m_daysIntervalChanged.Count == 1)
                        {
                            republishStatusMessage = string.Format(SchedulePageStrings.ScheduleRepublishedAtStringForOneDay, publishTime,
                                this.m_daysIntervalChanged[0].ToShortDateString());
                        }
                        else if (this.m_daysIntervalChanged.Count > 1)
                        {
                            republishStatusMessage = string.Format(SchedulePageStrings.ScheduleRepublishedAtString, publishTime, this.m_daysIntervalChanged[0].ToShortDateString(),
                                this.m_daysIntervalChanged[this.m_daysIntervalChanged.Count - 1].ToShortDateString());
                        }
                        SetStatusLabel(republishStatusMessage, false);
                        PELMEDEX.ThinClient.Alerting.Toaster.PopMemoToast(SchedulePageStrings.ScheduleRepublishedForWeek, -1);
                        TraceTopics.InteractionOptimizer.note("OptimizerAgentSchedule.LoadDataSchedule: {}", republishStatusMessage);
                        foreach (DateTime day in this.m_daysIntervalChanged)
                        {
                            this.monthViewMulti.CalendarLook.GetDayLook(day, true).Appearance.BackColor = m_republishColor;
                            this.dayView.CalendarLook.GetDayLook(day, true).HeaderAppearance.BackColor = m_republishColor;
                        }

                        // drop the reminders when the republished days touch the coming hours
                        if ((_remindersEnabled && this.m_daysIntervalChanged[0] > DateTime.Now && this.m_daysIntervalChanged[0] < DateTime.Now.AddHours(8)) ||
                            (this.m_daysIntervalChanged[0] < currentPollTime && this.m_daysIntervalChanged[this.m_daysIntervalChanged.Count - 1] > DateTime.Now))
                        {
                            _scheduledActivityReminderController.RemoveAllReminders();
                        }
                    }
                }

                // storage for each days schedule data
                this.m_schStartDate2IntervalsCount = schStartDate2IntervalsCount;
                // Record the time of this update
                this.m_lastPollTime = currentPollTime;

                // set the publish message
                if (this.messageTextBox.Text == string.Empty)
                {
                    string scheduleTimeMessage = string.Empty;
                    scheduleTimeMessage = string.Format(SchedulePageStrings.SchedulePublishedAtString, publishTime);
                    SetStatusLabel(scheduleTimeMessage, false);
                }

                // store the interval count for each schedule day
                StringBuilder republishInfo = new StringBuilder();
                foreach (KeyValuePair<DateTime, int> data in this.m_schStartDate2IntervalsCount)
                {
                    republishInfo.Append(data.Key.ToString()).Append(@"|").Append(data.Value.ToString()).Append(@"&");
                }
                // Store the republish info and the last poll time in the profile data
                ProfileManager.SetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_ScheduleIntervalCount, republishInfo.ToString());
                TraceTopics.InteractionOptimizer.verbose("Interval count schedule stored for each schedule is", republishInfo.ToString());
                ProfileManager.SetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_ScheduleLastPollTime, this.m_lastPollTime.ToString(CultureInfo.InvariantCulture));
                TraceTopics.InteractionOptimizer.verbose("Last poll time stored is", this.m_lastPollTime.ToString(CultureInfo.InvariantCulture));

                // Refresh the displayed values
                this.dayView.Invalidate();
                this.monthViewSingle.Invalidate();
                this.monthViewMulti.Invalidate();
                ChangeView(this.m_viewStyle);

                // if the reminder option is enabled
                if (_remindersEnabled)
                {
                    _scheduledActivityReminderController.AddOrUpdateReminders(scheduledActivities);               
                }
                return true;
            }
        }

        private void ChangeView(ViewStyleEnum newView)
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.ChangeView"))
            {
                this.m_viewStyle = newView;
                if (this.m_calendarInfo.ActiveDay != null)
                {
                    m_lastActiveDate = this.m_calendarInfo.ActiveDay.Date;
                }
                else
                {
                    this.m_calendarInfo.ActiveDay = this.m_calendarInfo.GetDay(DateTime.Now, true);
                }
                this.m_calendarInfo.SelectedAppointments.Clear();

                switch (newView)
                {
                    case ViewStyleEnum.Day:
                        {
                            // Show day view and hide month view single
                            this.dayView.Visible = true;
                            this.monthViewSingle.Visible = false;

                            // Unpress the day and month view buttons
                            this.DayToolBarButton.Checked = true;
                            this.WeekToolBarButton.Checked = false;
                            this.MonthToolBarButton.Checked = false;

                            // Enable/disable toolbars as appropriate
                            this.DayToolBarButton.Enabled = false;
                            this.WeekToolBarButton.Enabled = true;
                            this.MonthToolBarButton.Enabled = true;

                            this.m_calendarInfo.SelectedDateRanges.Clear();
                            this.m_calendarInfo.ActiveDay.Selected = true;
                            DateTime date = this.m_calendarInfo.ActiveDay.Date;
                            TimeSlot slot;
                            if (date.Year == DateTime.Now.Year && date.DayOfYear == DateTime.Now.DayOfYear)
                            {
                                slot = GetCurrentTimeSlot(DateTime.Now);
                            }
                            else
                            {
                                slot = GetCurrentTimeSlot(this.m_startTime);
                            }
                            if (slot != null)
                            {
                                this.dayView.FirstVisibleTimeSlot = slot;
                            }
                            break;
                        }
                    case ViewStyleEnum.Week:
                        {
                            // Show day view and hide month view single
                            this.dayView.Visible = true;
                            this.monthViewSingle.Visible = false;

                            // Unpress the day and month view buttons
                            this.DayToolBarButton.Checked = false;
                            this.WeekToolBarButton.Checked = true;
                            this.MonthToolBarButton.Checked = false;

                            // Enable/disable toolbars as appropriate
                            this.DayToolBarButton.Enabled = true;
                            this.WeekToolBarButton.Enabled = false;
                            this.MonthToolBarButton.Enabled = true;

                            TimeSlot slot = GetCurrentTimeSlot(this.m_startTime);
                            if (slot != null)
                            {
                                this.dayView.FirstVisibleTimeSlot = slot;
                            }
                            this.m_calendarInfo.SelectedDateRanges.Clear();
                            DateTime dateInWeek = this.m_calendarInfo.GetDateForFirstDayOfWeek(this.m_calendarInfo.ActiveDay.Date);
                            for (int dayIndex = 0; dayIndex <= 6; ++dayIndex)
                            {
                                DateTime selectedDate = dateInWeek.AddDays(dayIndex);
                                Infragistics.Win.UltraWinSchedule.Day day = this.m_calendarInfo.GetDay(selectedDate, true);
                                day.Selected = true;
                            }
                            break;
                        }
                    case ViewStyleEnum.Month:
                        {
                            // Show month view single and hide day view
                            this.dayView.Visible = false;
                            this.monthViewSingle.Visible = true;

                            // Unpress the day and month view buttons
                            this.DayToolBarButton.Checked = false;
                            this.WeekToolBarButton.Checked = false;
                            this.MonthToolBarButton.Checked = true;

                            // Enable/disable toolbars as appropriate
                            this.DayToolBarButton.Enabled = true;
                            this.WeekToolBarButton.Enabled = true;
                            this.MonthToolBarButton.Enabled = false;

                            this.m_calendarInfo.SelectedDateRanges.Clear();
                            if (!this.monthViewMulti.VisibleMonths.Contains(this.m_calendarInfo.ActiveDay.Month))
                            {
                                // scroll the month view multi to the active month if it is adjacent to the visible months
                                if (this.monthViewMulti.FirstMonth.MonthNumber - this.m_calendarInfo.ActiveDay.Month.MonthNumber == 1 ||
                                  this.m_calendarInfo.ActiveDay.Month.MonthNumber == 12 && this.monthViewMulti.FirstMonth.MonthNumber == 1)
                                {
                                    this.monthViewMulti.PerformAction(Infragistics.Win.UltraWinSchedule.MonthViewMulti.MonthViewMultiAction.PreviousMonth);
                                }
                                else
                                {
                                    int lastMonthNumber = 0, lastYearNumber = 2000;
                                    for (int monthIndex = 0; monthIndex < this.monthViewMulti.VisibleMonths.Count; ++monthIndex)
                                    {
                                        if (this.monthViewMulti.VisibleMonths[monthIndex].Month.Year.YearNumber > lastYearNumber)
                                        {
                                            lastYearNumber = this.monthViewMulti.VisibleMonths[monthIndex].Month.Year.YearNumber;
                                            lastMonthNumber = this.monthViewMulti.VisibleMonths[monthIndex].Month.MonthNumber;

                                        }
                                        else if (this.monthViewMulti.VisibleMonths[monthIndex].Month.Year.YearNumber == lastYearNumber && this.monthViewMulti.VisibleMonths[monthIndex].Month.MonthNumber > lastMonthNumber)
                                        {
                                            lastMonthNumber = this.monthViewMulti.VisibleMonths[monthIndex].Month.MonthNumber;
                                        }
                                    }
                                    if (this.m_calendarInfo.ActiveDay.Month.MonthNumber - lastMonthNumber == 1 ||
                                      this.m_calendarInfo.ActiveDay.Month.MonthNumber == 1 && lastMonthNumber == 12)
                                    {
                                        this.monthViewMulti.PerformAction(Infragistics.Win.UltraWinSchedule.MonthViewMulti.MonthViewMultiAction.NextMonth);
                                    }
                                }
                            }
                            int daysInMonth = this.m_calendarInfo.ActiveDay.Month.DaysInMonth;
                            DateTime firstDayOfMonth = new DateTime(this.m_calendarInfo.ActiveDay.Month.Year.YearNumber, this.m_calendarInfo.ActiveDay.Month.MonthNumber, 1);
                            for (int dayIndex = 0; dayIndex < daysInMonth; ++dayIndex)
                            {
                                DateTime selectedDate = firstDayOfMonth.AddDays(dayIndex);
                                Infragistics.Win.UltraWinSchedule.Day day = this.m_calendarInfo.GetDay(selectedDate, true);
                                day.Selected = true;
                            }
                            this.monthViewSingle.ScrollDayIntoView(firstDayOfMonth, true);
                            break;
                        }
                }
            }
        }

        private void ShowPrintOptions()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.ShowPrintOptions"))
            {
                switch (this.m_viewStyle)
                {
                    case ViewStyleEnum.Day:
                        {
                            this.m_printOptions.PrintStyle = SchedulePrintStyle.DailyCalendar;
                            if (this.m_calendarInfo.ActiveDay != null)
                            {
                                this.m_printOptions.StartDate = this.m_calendarInfo.ActiveDay.Date;
                                this.m_printOptions.EndDate = this.m_calendarInfo.ActiveDay.Date;
                            }
                            break;
                        }
                    case ViewStyleEnum.Week:
                        {
                            this.m_printOptions.PrintStyle = SchedulePrintStyle.WeeklyCalendar;
                            if (this.m_calendarInfo.ActiveDay != null)
                            {
                                DateTime dateInActiveWeek = this.m_calendarInfo.GetDateForFirstDayOfWeek(this.m_calendarInfo.ActiveDay.Date);
                                this.m_printOptions.StartDate = dateInActiveWeek;
                                this.m_printOptions.EndDate = dateInActiveWeek.AddDays(6);
                            }
                            break;
                        }
                    case ViewStyleEnum.Month:
                        {
                            this.m_printOptions.PrintStyle = SchedulePrintStyle.MonthlyCalendar;
                            if (this.m_calendarInfo.ActiveDay != null)
                            {
                                DateTime firstDayOfMonth = new DateTime(this.m_calendarInfo.ActiveDay.Month.Year.YearNumber, this.m_calendarInfo.ActiveDay.Month.MonthNumber, 1);
                                this.m_printOptions.StartDate = firstDayOfMonth;
                                this.m_printOptions.EndDate = firstDayOfMonth.AddDays(this.m_calendarInfo.ActiveDay.Month.DaysInMonth - 1);
                            }
                            break;
                        }
                    default:
                        break;
                }
                this.m_printOptions.MaxNumberPages = this.m_maxPages;
                this.m_printOptions.Show();
            }
        }

        private void PrintOptions_PrintPreview()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.PrintOptions_PrintPreview"))
            {
                try
                {
                    SetPrintProperties();
                    if (m_ultraPrintPreviewDialog != null && !m_ultraPrintPreviewDialog.IsDisposed)
                    {
                        m_ultraPrintPreviewDialog.HandleDestroyed -= m_ultraPrintPreviewDialog_HandleDestroyed;

                        // Explicitly close ultraPrintPreviewDialog  so that ultraPrintPreviewDialog
                        // gets removed for DockPageContainer.FormPagesCollection
                        m_ultraPrintPreviewDialog.Close();
                    }
                    m_ultraPrintPreviewDialog = new Infragistics.Win.Printing.UltraPrintPreviewDialog();
                    m_ultraPrintPreviewDialog.HandleDestroyed += m_ultraPrintPreviewDialog_HandleDestroyed;

                    m_ultraPrintPreviewDialog.ThumbnailViewBoxDisplayStyle = Infragistics.Win.Printing.ViewBoxDisplayStyle.AlwaysEnabled;
                    m_ultraPrintPreviewDialog.Document = this.m_ultraSchedulePrintDocument;
                    m_ultraPrintPreviewDialog.PreviewSettings.ZoomMode = Infragistics.Win.Printing.ZoomMode.WholePage;
                    Rectangle ScreenWidthHeight = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                    if (ScreenWidthHeight.Width > 1024 && ScreenWidthHeight.Height > 768)
                    {
                        m_ultraPrintPreviewDialog.SetBounds(0, 0, 1000, 800);
                    }
                    else
                    {
                        m_ultraPrintPreviewDialog.SetBounds(0, 0, 800, 600);
                    }
                    m_ultraPrintPreviewDialog.ToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
                    m_ultraPrintPreviewDialog.Invalidate(true);

                    m_ultraPrintPreviewDialog.Show();
                    m_ultraPrintPreviewDialog.BringToFront();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.PrintOptions_PrintPreview failed");
                }
            }
        }

        // display the print option dialog once the print preview dialog is closed
        private void m_ultraPrintPreviewDialog_HandleDestroyed(object sender, EventArgs e)
        {
            try
            {
                this.m_printOptions.Show();
                this.m_printOptions.BringToFront();
                m_ultraPrintPreviewDialog.HandleDestroyed -= m_ultraPrintPreviewDialog_HandleDestroyed;
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.m_ultraPrintPreviewDialog_HandleDestroyed failed");
            }
        }

        private void PrintOptions_Print()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.PrintOptions_Print"))
            {
                try
                {
                    SetPrintProperties();
                    this.m_ultraSchedulePrintDocument.Print();
                    this.m_printOptions.Hide();
                }
                catch (System.Exception ex)
                {
                    SetStatusLabel(SchedulePageStrings.PrintFailed, true);
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.PrintOptions_Print failed");
                }
            }
        }

        private void SetPrintProperties()
        {
            this.m_ultraSchedulePrintDocument.PrintStyle = this.m_printOptions.PrintStyle;
            this.m_ultraSchedulePrintDocument.PrintColorStyle = this.m_printOptions.PrintColorStyle;
            this.m_ultraSchedulePrintDocument.StartDate = this.m_printOptions.StartDate;
            this.m_ultraSchedulePrintDocument.EndDate = this.m_printOptions.EndDate;
            this.m_ultraSchedulePrintDocument.IncludeDateHeaderArea = this.m_printOptions.IncludeDateHeader;
            this.m_maxPages = this.m_printOptions.MaxNumberPages;

            this.m_ultraSchedulePrintDocument.ResetFooter();
            this.m_ultraSchedulePrintDocument.Footer.TextLeft = string.Format(SchedulePageStrings.PrintedAgentUsernameFormat, OptimizerPlugIn.OptimizerAgentName);
            this.m_ultraSchedulePrintDocument.Footer.TextRight = string.Format(SchedulePageStrings.PrintedAtTimeFormat, System.DateTime.Now.ToString("g"));
            
            // setting the printdocuemnt accordingly
            if (this.m_ultraSchedulePrintDocument.PrintStyle == SchedulePrintStyle.MonthlyCalendar)
            {
                this.m_ultraSchedulePrintDocument.CalendarInfo = this.m_shiftCalendarInfo;
            }
            else
            {
                this.m_ultraSchedulePrintDocument.CalendarInfo = this.m_calendarInfo;
            }
        }

        private void ultraSchedulePrintDocument_PagePrinted(object sender, Infragistics.Win.Printing.PagePrintedEventArgs e)
        {
            try
            {
                if (e.Document.PageNumber >= this.m_maxPages)
                {
                    e.Cancel = true;
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.ultraSchedulePrintDocument_PagePrinted failed");
            }
        }

        private void SettingsMain_SettingValuesApplied(object sender, EventArgs e)
        {
            // Event handler for ininctl settings page values applying
            try
            {
                ApplySavedValues();
                UpdateDisplayedValues();
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.SettingsMain_SettingValuesApplied failed");
            }
        }

        private void ApplySavedValues()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.ApplySavedValues"))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(this.ApplySavedValues));
                    }
                    else
                    {
                        string val = string.Empty;

                        // Activity Name Format
                    ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "ActivityNameFormat", out val);
                        if (val.Length > 0)
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set activity name format to {}", val);
                            this.m_activityNameFormat = (eActivityNameFormat)Enum.Parse(typeof(eActivityNameFormat), val);
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set activity name format to default value");
                            this.m_activityNameFormat = eActivityNameFormat.ActivityTypeName;
                        }
                        // First day of week
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "FirstDayOfWeek", out this.m_firstDayOfWeek);
                        if (this.m_firstDayOfWeek.Length > 0)
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set first day of week to {}", this.m_firstDayOfWeek);
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set first day of week to default value");
                            this.m_firstDayOfWeek = "Monday";
                        }

                        // Work day start time
                    ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "WorkDayStartTime", out val);
                        if (val.Length > 0)
                        {
                            this.m_startTime = System.Convert.ToDateTime(val);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set start of work day to {}", this.m_startTime);
                        }
                        else
                        {
                            this.m_startTime = new DateTime(2000, 1, 1, 8, 0, 0);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set start of work day to default value");
                        }

                        // Work day end time
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "WorkDayEndTime", out val);
                        if (val.Length > 0)
                        {
                            this.m_endTime = System.Convert.ToDateTime(val);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set end of work day to {}", this.m_endTime);
                        }
                        else
                        {
                            this.m_endTime = new DateTime(2000, 1, 1, 17, 0, 0);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set end of work day to default value");
                        }
                        // Warning highlight
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "WarningColor", out val);
                        if (val.Length > 0)
                        {
                            this.m_warningColor = System.Drawing.ColorTranslator.FromHtml(val);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set warning background color to {}", System.Drawing.ColorTranslator.FromHtml(val));
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Left the warning background color value={}", this.m_warningColor);
                        }
                        // Republish highlight
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "RepublishDateColor", out val);
                        if (val.Length > 0)
                        {
                            this.m_republishColor = System.Drawing.ColorTranslator.FromHtml(val);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set republish background color to {}", System.Drawing.ColorTranslator.FromHtml(val));
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Left the republish background color value={}", this.m_republishColor);
                        }
                        // Activity background color
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "UseActivityBackgroundColor", out val);
                        if (val.Length > 0)
                        {
                            this.m_showBackgroundColor = System.Convert.ToBoolean(val);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set show activity background color to {}", this.m_showBackgroundColor);
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Left the show activity background color value={}", this.m_showBackgroundColor);
                        }

            ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "EnableRemindersForActivities", out val);
                        if (val.Length > 0)
                        {
                            _remindersEnabled = System.Convert.ToBoolean(val);
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Show reminders for activity types {}", _remindersEnabled.ToString());
                        }
                        else
                        {                            
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Defaulted the Show reminders for activity types to{}", _remindersEnabled.ToString());
                        }

                        // Past months to load
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "PastMonthsToLoad", out val);
                        if (val.Length > 0)
                        {
                            Int32 pastMonthsToLoad = System.Convert.ToInt32(val);
                            if (pastMonthsToLoad != this.m_pastMonthsToLoad)
                            {
                                this.m_pastMonthsToLoad = pastMonthsToLoad;
                                m_reloadScheduleData = true;
                            }
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set number of months of past schedules to load to {}", this.m_pastMonthsToLoad);
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Left the number of months of past schedules to load value={}", this.m_pastMonthsToLoad);
                        }
                        // Future months to load
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, "FutureMonthsToLoad", out val);
                        if (val.Length > 0)
                        {
                            Int32 futureMonthsToLoad = System.Convert.ToInt32(val);
                            if (futureMonthsToLoad != this.m_futureMonthsToLoad)
                            {
                                this.m_futureMonthsToLoad = futureMonthsToLoad;
                                m_reloadScheduleData = true;
                            }
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Set number of months of future schedules to load to {}", this.m_futureMonthsToLoad);
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues: Left the number of months of future schedules to load value={}", this.m_futureMonthsToLoad);
                        }
                        // get the persisted color and reminder duration for each activity type
                        val = string.Empty;
                        bool useDefaultActivityNames = false;

                        OptimizerPlugIn.ActivityID2ReminderDuration.Clear();
                        OptimizerPlugIn.ActivityID2BackColor.Clear();
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_ActivityDetails, out val);
                        if (val.Length > 0)
                        {
                            try
                            {
                                List<ActivityPersistence> activityPersistenceList = new List<ActivityPersistence>();
                                activityPersistenceList = OptimizerPlugIn.DeserializeObjectFromString(activityPersistenceList, Convert.ToString(val)) as List<ActivityPersistence>;
                                if (activityPersistenceList == null || activityPersistenceList.Count == 0)
                                {
                                    TraceTopics.InteractionOptimizer.warning("Null/Empty value got back for activity colors/duration persistence. Falling back on default");
                                    useDefaultActivityNames = true;
                                }
                                else
                                {
                                    foreach (ActivityPersistence temp in activityPersistenceList)
                                    {
                                        OptimizerPlugIn.ActivityID2ReminderDuration.Add(temp.ActivityID, temp.ActivityReminderDuration);
                                        TraceTopics.InteractionOptimizer.verbose("Set reminder for activityTypeID '{}' to value '{}'", temp.ActivityID, temp.ActivityReminderDuration);
                                        OptimizerPlugIn.ActivityID2BackColor.Add(temp.ActivityID, System.Drawing.Color.FromArgb(temp.ActivityBackColor));
                                        TraceTopics.InteractionOptimizer.verbose("Set color for activityTypeID '{}' to ARGB value '{}'", temp.ActivityID, temp.ActivityBackColor);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                TraceTopics.InteractionOptimizer.exception(ex);
                                useDefaultActivityNames = true;
                            }
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.warning("Invalid values persisted for activity settings. Falling back on default");
                            useDefaultActivityNames = true;
                        }
                        if (useDefaultActivityNames)
                        {
                            foreach (string temp in OptimizerPlugIn.GetActivityTypeIDs())
                            {
                                OptimizerPlugIn.ActivityID2BackColor.Add(temp, OptimizerStrings.GetDefaultActivityTypeColor(temp));
                                OptimizerPlugIn.ActivityID2ReminderDuration.Add(temp, 15);
                                TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.ApplySavedValues:Set default color for activityTypeID '{}' to default value '{}'", temp, OptimizerStrings.GetDefaultActivityTypeColor(temp));
                            }
                        }

                        // Get schedule interval counts and times
                    ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_ScheduleIntervalCount, out val);
                        if (val != null && val != string.Empty && val.Length > 0)
                        {
                            string[] data = val.Split('&');
                            if (data != null && data.Length > 0)
                            {
                                this.m_schStartDate2IntervalsCount.Clear();
                                foreach (string datum in data)
                                {
                                    string[] element = datum.Split('|');
                                    if (element != null && element.Length == 2)
                                    {
                                        try
                                        {
                                            this.m_schStartDate2IntervalsCount.Add(System.Convert.ToDateTime(element[0]), System.Convert.ToInt32(element[1]));
                                        }
                                        catch (System.Exception)
                                        {
                                            TraceTopics.InteractionOptimizer.error("Error retrieving the intreval count stored for schedule start time. Look for stored string for verification...");
                                        }
                                    }
                                }
                            }
                        }
                        ProfileManager.GetValue(OptimizerConfigurationConstants.OptimizerSettingNameSpace, OptimizerConfigurationConstants.Persist_ScheduleLastPollTime, out val);
                        if (val != null && val != string.Empty && val.Length > 0 && val != "")
                        {
                            this.m_lastPollTime = System.Convert.ToDateTime(val, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            TraceTopics.InteractionOptimizer.warning("No profile data retrieved for last poll time");
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.ApplySavedValues failed");
                }
            }
        }

        private void UpdateDisplayedValues()
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.UpdateDisplayedValues"))
            {
                try
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(this.UpdateDisplayedValues));
                    }
                    else
                    {
                        // Reload schedule display
                        if (m_reloadScheduleData)
                        {
                            this.m_minDisplayDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                            this.m_minDisplayDateTime = this.m_minDisplayDateTime.AddMonths(-this.m_pastMonthsToLoad);
                            this.m_maxDisplayDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                            this.m_maxDisplayDateTime = this.m_maxDisplayDateTime.AddMonths(1 + this.m_futureMonthsToLoad).AddMinutes(-1);
                            LoadScheduleData(this.m_minDisplayDateTime, this.m_maxDisplayDateTime, true);  // loading the schedule data
                            UpdateDashBoard();
                        }

                        // Update influenced components
                        if (m_scheduledActivity != null)
                        {
                            this.scheduledActivityTextBox.Text = GetActivityDisplayName(this.m_scheduledActivity.Subject, this.m_scheduledActivity.Description);
                            SetToolTip(this.scheduledActivityTextBox, this.scheduledActivityTextBox.Text);
                            if (!this.currentActivityTextBox.Text.Equals(this.m_scheduledActivity.Subject, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Current activity does not match scheduled activity
                                this.currentActivityTextBox.BackColor = m_warningColor;
                                this.wrongActivityErrorProvider.SetError(this.currentActivityTextBox, SchedulePageStrings.WrongStatusSelectedWarning);
                            }
                        }
                        if (m_nextActivity != null)
                        {
                            this.nextActivityTextBox.Text = GetActivityDisplayName(this.m_nextActivity.Subject, this.m_nextActivity.Description);
                            SetToolTip(this.nextActivityTextBox, this.nextActivityTextBox.Text);
                        }
                        
                        // Update fields in calendar
                        foreach (Appointment appointment in this.m_calendarInfo.Appointments)
                        {
                            appointment.BarColor = GetActivityColor(appointment.DataKey.ToString());
                            if (this.m_showBackgroundColor)
                            {
                                appointment.Appearance.BackColor = GetActivityColor(appointment.DataKey.ToString());
                            }
                            else
                            {
                                appointment.Appearance.BackColor = System.Drawing.Color.White;
                            }
                        }
                        this.m_calendarInfo.FirstDayOfWeek = (Infragistics.Win.UltraWinSchedule.FirstDayOfWeek)Enum.Parse(typeof(Infragistics.Win.UltraWinSchedule.FirstDayOfWeek), this.m_firstDayOfWeek);
                        this.m_shiftCalendarInfo.FirstDayOfWeek = (Infragistics.Win.UltraWinSchedule.FirstDayOfWeek)Enum.Parse(typeof(Infragistics.Win.UltraWinSchedule.FirstDayOfWeek), this.m_firstDayOfWeek);
                        foreach (Infragistics.Win.UltraWinSchedule.DayOfWeek dayOfWeek in this.m_calendarInfo.DaysOfWeek)
                        {
                            dayOfWeek.WorkDayStartTime = this.m_startTime;
                            dayOfWeek.WorkDayEndTime = this.m_endTime;
                        }
                        foreach (DateTime day in this.m_daysIntervalChanged)
                        {
                            this.monthViewMulti.CalendarLook.GetDayLook(day, true).Appearance.BackColor = m_republishColor;
                            this.dayView.CalendarLook.GetDayLook(day, true).HeaderAppearance.BackColor = m_republishColor;
                        }
                        // Refresh all display values
                        ChangeView(this.m_viewStyle);
                    } // else
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.UpdateDisplayedValues failed");
                }
                finally
                {
                    m_reloadScheduleData = false;
                }
            } // scope
        }

        private void UpdateDashBoard()
        {
            try
            {
                this.currentActivityTextBox.Text = GetCurrentActivity();
                SetToolTip(this.currentActivityTextBox, this.currentActivityTextBox.Text);
                Infragistics.Win.UltraWinSchedule.AppointmentsSubsetCollection currentActivity = this.m_calendarInfo.GetAppointmentsInRange(DateTime.Now, DateTime.Now.AddSeconds(1));
                if (currentActivity.Count > 0)
                {
                    this.m_scheduledActivity = currentActivity[0];
                    this.scheduledActivityTextBox.Text = GetActivityDisplayName(this.m_scheduledActivity.Subject, this.m_scheduledActivity.Description);
                    SetToolTip(this.scheduledActivityTextBox, this.scheduledActivityTextBox.Text);
                }
                this.m_nextActivity = GetNextActivity(new TimeSpan(7, 0, 0, 0));
                if (this.m_nextActivity != null)
                {
                    this.nextActivityTextBox.Text = GetActivityDisplayName(this.m_nextActivity.Subject, this.m_nextActivity.Description);
                    SetToolTip(this.nextActivityTextBox, this.nextActivityTextBox.Text);
                    TimeSpan span = this.m_nextActivity.StartDateTime - DateTime.Now;
                    if (span.TotalHours < 24)
                    {
                        DateTime d = new DateTime(2000, 1, 1, span.Hours, span.Minutes, span.Seconds);
                        this.timeLeftTextBox.Text = d.ToString(SchedulePageStrings.TimeLeftFormatString);
                    }
                    else
                    {
                        this.timeLeftTextBox.Text = SchedulePageStrings.MoreThanOneDayLeftString;
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.UpdateDashBoard failed");
            }
        }

        private TimeSlot GetCurrentTimeSlot(DateTime time)
        {
            TimeSlot result = null;
            if (this.dayView.TimeSlots.Count > 0)
            {
                foreach (TimeSlot slot in this.dayView.TimeSlots)
                {
                    if (slot.StartTime.Minute == 0)
                    {
                        if (slot.StartTime.Hour == time.Hour)
                        {
                            result = slot;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        private string GetCurrentActivity()
        {
            string result = OptimizerPlugIn.CurrentActivityForAgent;
            if (result.Length == 0)
            {
                result = SchedulePageStrings.UnknownValue;
            }
            return result;
        }

        private string GetActivityDisplayName(string activityName, string description)
        {
            string result = activityName;
            if (this.m_activityNameFormat == eActivityNameFormat.Both)
            {
                if (description.Length > 0)
                {
                    result = string.Format(SchedulePageStrings.ActivityNameFormatString, activityName, description);
                }
            }
            else if (this.m_activityNameFormat == eActivityNameFormat.Description && description.Length > 0)
            {
                result = description;
            }
            return result;
        }

        private int GetReminderTimeForActivityType(string activityTypeID)
        {
            int result = 15;
            if (OptimizerPlugIn.ActivityID2ReminderDuration.ContainsKey(activityTypeID))
            {
                result = OptimizerPlugIn.ActivityID2ReminderDuration[activityTypeID];
            }

            return result;
        }

        private void SetToolTip(System.Windows.Forms.TextBox textBox, string text)
        {
            if (text.Length > (textBox.Width - 10) / 6) // rough but works
            {
                this.activitiesToolTip.SetToolTip(textBox, text);
            }
            else
            {
                this.activitiesToolTip.SetToolTip(textBox, "");
            }
        }

        private void SetStatusLabel(string message, bool emphasize)
        {
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.SetStatusLabel"))
            {
                TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.SetStatusLabel: Setting status message to '{}' with emphasis = {}.", message, emphasize);
                if (messageTextBox.InvokeRequired)
                {
                    TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.SetStatusLabel: Invoking SetStatusLabel.");
                    this.Invoke(this.m_SetStatusLabelDelegate, new object[] { message, emphasize });
                    TraceTopics.InteractionOptimizer.verbose("OptimizerAgentSchedule.SetStatusLabel: Invoke done.");
                }
                else
                {
                    if (emphasize)
                    {
                        messageTextBox.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Info);
                        messageTextBox.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.InfoText);
                    }
                    else
                    {
                        messageTextBox.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
                        messageTextBox.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlText);
                    }
                    messageTextBox.Text = message;
                }
            }
        }

        private void StatusChanged()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new System.Windows.Forms.MethodInvoker(this.StatusCheckAndAdjust));
                }
                else
                {
                    this.StatusCheckAndAdjust();
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.StatusChanged failed");
            }
        }

        private void StatusCheckAndAdjust()
        {
            bool status = true;
            string errText = "";
            using (TraceTopics.InteractionOptimizer.scope("OptimizerAgentSchedule.StatusCheckAndAdjust"))
            {
                if (!OptimizerPlugIn.PlugInEnabled)
                {
                    TraceTopics.InteractionOptimizer.status("OptimizerAgentSchedule.StatusCheckAndAdjust: PlugIn disabled.");
                    errText = SchedulePageStrings.PluginDisabled;
                    status = false;
                }
                if (!PELMEDEX.ThinClient.Desktop.ConnManager.Up && errText == "")
                {
                    TraceTopics.InteractionOptimizer.status("OptimizerAgentSchedule.StatusCheckAndAdjust: Connection down.");
                    errText = SchedulePageStrings.ConnectionDown;
                    status = false;
                }
                if (!OptimizerPlugIn.IsLicensed && errText == "")
                {
                    TraceTopics.InteractionOptimizer.status("OptimizerAgentSchedule.StatusCheckAndAdjust: Not licensed.");
                    errText = SchedulePageStrings.NotLicensed;
                    status = false;
                }
                if (!OptimizerPlugIn.TransAvailable && errText == "")
                {
                    TraceTopics.InteractionOptimizer.status("OptimizerAgentSchedule.StatusCheckAndAdjust: Trans unavailable.");
                    errText = SchedulePageStrings.TransUnavailable;
                    status = false;
                }

                // no agent ID means there is no schedule for the agent
                if (OptimizerPlugIn.OptimizerAgentID == null)
                {
                    if (status)
                    {
                        string noScheduleMessage = string.Format(SchedulePageStrings.NoScheduleForAgent, OptimizerPlugIn.OptimizerAgentName);
                        errText = noScheduleMessage;
                    }
                }
                else
                {
                    // Clear any highlighted republish intervals
                    if (status)
                    {
                        foreach (DateTime day in this.m_daysIntervalChanged)
                        {
                            this.monthViewMulti.CalendarLook.GetDayLook(day, true).Appearance.BackColor = m_defaultCalendarMonthMultiViewColor;
                            this.dayView.CalendarLook.GetDayLook(day, true).HeaderAppearance.BackColor = m_defaultCalendarDayViewColor;
                        }
                        this.m_daysIntervalChanged.Clear();
                        if (!LoadScheduleData(this.m_minDisplayDateTime, this.m_maxDisplayDateTime, true))
                        {
                            TraceTopics.InteractionOptimizer.error("OptimizerAgentSchedule.StatusCheckAndAdjust: There was a problem loading all the schedule data from the database.");
                            ResumeLayout(true);
                        }
                        m_reloadScheduleData = false;
                    }
                }
                SetStatusLabel(errText, !status);
            }
        }

        private Appointment GetNextActivity(TimeSpan timeSpan)
        {
            Appointment result = null;
            DateTime date = DateTime.Now;
            if (this.m_scheduledActivity != null)
            {
                date = this.m_scheduledActivity.EndDateTime.AddMilliseconds(1);
            }
            AppointmentsSubsetCollection nextActivity = this.m_calendarInfo.GetAppointmentsInRange(date, date.Add(timeSpan));
            DateTime mindate = date.Add(timeSpan);
            foreach (Appointment item in nextActivity)
            {
                if (item.StartDateTime < mindate && !item.Equals(this.m_scheduledActivity))
                {
                    mindate = item.StartDateTime;
                    result = item;
                }
            }
            return result;
        }

        private Color GetActivityColor(string activityTypeID)
        {
            if (OptimizerPlugIn.ActivityID2BackColor.ContainsKey(activityTypeID))
            {
                return OptimizerPlugIn.ActivityID2BackColor[activityTypeID];
            }
            else
            {
                return Color.SlateBlue;
            }
        }

        public static PELMEDEX.ThinClient.Desktop.PageDescription Description
        {
            get
            {
                try
                {
                    PELMEDEX.ThinClient.Desktop.PageDescription pageDescription = new PELMEDEX.ThinClient.Desktop.PageDescription();
                    if (pageDescription != null)
                    {
                        pageDescription.Category = OptimizerConfigurationConstants.OptimizerCategoryID;
                        pageDescription.PageID = OptimizerConfigurationConstants.OptimizerPageID;
                    }
                    else
                    {
                        TraceTopics.InteractionOptimizer.error("Error creating page description for UserSchedulePage.");
                    }

                    return pageDescription;
                }
                catch (System.Exception ex)
                {
                    TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.Description failed");
                    return null;
                }
            }
        }

        private void requestTimeOff_Click(object sender, System.EventArgs e)
        {
            PELMEDEX.ThinClient.PlugIn.Optimizer.OptimizerMenu.ShowAgentTimeOffRequests();
        }

        private void InitLocalizedInfragisticsStrings()
        {
            try
            {
                Infragistics.Shared.ResourceCustomizer resCus = Infragistics.Win.Printing.Resources.Customizer;
                string[] infraStrings =
        {
          "PreviewRowColSelection_Cancel",
          "PreviewRowColSelection_SelectedPages",
          "PrintPreview_DialogCaption",
          "PrintPreview_Tool_ClosePreview",
          "PrintPreview_Tool_ContextMenuPreviewHand",
          "PrintPreview_Tool_ContextMenuPreviewZoom",
          "PrintPreview_Tool_ContextMenuThumbnail",
          "PrintPreview_Tool_Continuous",
          "PrintPreview_Tool_Current_Page",
          "PrintPreview_Tool_Dynamic_Zoom_Tool",
          "PrintPreview_Tool_Enlarge_Page_Thumbnails",
          "PrintPreview_Tool_Exit",
          "PrintPreview_Tool_File",
          "PrintPreview_Tool_First_Page",
          "PrintPreview_Tool_Go_To",
          "PrintPreview_Tool_Hand_Tool",
          "PrintPreview_Tool_Last_Page",
          "PrintPreview_Tool_Margin_Width",
          "PrintPreview_Tool_Next_Page",
          "PrintPreview_Tool_Next_View",
          "PrintPreview_Tool_Page_Layout",
          "PrintPreview_Tool_Page_Setup",
          "PrintPreview_Tool_Page_Width",
          "PrintPreview_Tool_Previous_Page",
          "PrintPreview_Tool_Previous_View",
          "PrintPreview_Tool_Print",
          "PrintPreview_Tool_Reduce_Page_Thumbnails",
          "PrintPreview_Tool_Show_Page_Numbers",
          "PrintPreview_Tool_Snapshot_Tool",
          "PrintPreview_Tool_Thumbnails",
          "PrintPreview_Tool_Tools",
          "PrintPreview_Tool_View",
          "PrintPreview_Tool_Whole_Page",
          "PrintPreview_Tool_Zoom",
          "PrintPreview_Tool_Zoom_In",
          "PrintPreview_Tool_Zoom_In_Tool",
          "PrintPreview_Tool_Zoom_Increments",
          "PrintPreview_Tool_Zoom_Out",
          "PrintPreview_Tool_Zoom_Out_Tool",
          "PrintPreview_ToolCategory_Context_Menus",
          "PrintPreview_ToolCategory_File",
          "PrintPreview_ToolCategory_Menus",
          "PrintPreview_ToolCategory_Tools",
          "PrintPreview_ToolCategory_View",
          "PrintPreview_ToolCategory_Zoom_Mode",
          "PrintPreview_ToolTip_ClosePreview",
          "PrintPreview_ToolTip_Zoom",
          "PrintPreview_ZoomListItem_MarginWidth",
          "PrintPreview_ZoomListItem_PageWidth",
          "PrintPreview_ZoomListItem_WholePage",
          "StatusBar_DynamicZoom_Instructions",
          "StatusBar_Hand_Instructions",
          "StatusBar_Page_X_OF_X",
          "StatusBar_SnapShot_Instructions",
          "StatusBar_ZoomIn_Instructions",
          "StatusBar_ZoomOut_Instructions",
          "UltraPrintPreviewDialogActionList_P_Document_DisplayName",
          "UltraPrintPreviewDialogActionList_P_Style_DisplayName"
        };
                foreach (string stringKey in infraStrings)
                {
                    try
                    {
                        resCus.SetCustomizedString(stringKey, Localization.LoadString(@"INFRAGISTICS_" + stringKey));
                    }
                    catch (System.Exception ex1)
                    {
                        TraceTopics.InteractionOptimizer.exception(ex1, "OptimizerAgentSchedule.InitLocalizedInfragisticsStrings failed for key={}", stringKey);
                    }
                }
            }
            catch (System.Exception ex)
            {
                TraceTopics.InteractionOptimizer.exception(ex, "OptimizerAgentSchedule.InitLocalizedInfragisticsStrings failed");
            }
        }

        private void setPreferencebutton_Click(object sender, System.EventArgs e)
        {
            PELMEDEX.ThinClient.PlugIn.Optimizer.OptimizerMenu.ShowAgentPreferences();
        }
    }
} // end namespace
