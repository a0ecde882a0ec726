// Stand-in for the third-party Zalvevik scheduling controls: the time range a schedule shows (its ruler) and how the ruler looks.
using System;
using System.Drawing;

namespace Zalvevik.WinControl.Schedule
{
    public class zalvevikScheduleObject
    {
        public enum enumTimeLineWidth { Thin, Thick }
        public enum enumRulerAlign { Top, Group }

        public zalvevikScheduleObject()
        {
            Start = DateTime.Today;
            End = DateTime.Today.AddDays(1);
            RulerDivisions = 1;
            DateFormat = TimeFormat = "t";
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        /// <summary>Sub-divisions of each ruler hour (grid lines and snapping).</summary>
        public int RulerDivisions { get; set; }
        public enumBorderType RulerBorder { get; set; }
        public Color RulerBackColor { get; set; }
        public Color RulerBackColorTo { get; set; }
        public enumFillType RulerFillType { get; set; }
        public Font RulerFont { get; set; }
        public enumRulerAlign RulerAlign { get; set; }
        public string DateFormat { get; set; }
        public string TimeFormat { get; set; }
        public bool SplitRuler { get; set; }
        /// <summary>Whether overlapping bars of one row are marked.</summary>
        public bool DisplayOverlap { get; set; }
        public int OverlapWidth { get; set; }
        public Color OverlapColor { get; set; }
        public Color AltColorEven { get; set; }
        public Color AltColorOdd { get; set; }
        public bool AlternateColor { get; set; }
        public enumTimeType TimeType { get; set; }
        public bool DisplayTimeLines { get; set; }
        public Color TimeLineColor { get; set; }
        public enumTimeLineWidth TimeLineWidth { get; set; }
    }
}
