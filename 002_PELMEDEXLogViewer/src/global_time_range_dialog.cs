using System;
using System.Windows.Forms;

namespace PELMEDEX.LogViewer
{
    public partial class global_time_range_dialog : Form
    {
        private int m_iCreatorZoneOffset = 0;
        private int m_iLocalZoneOffset = 0;

        #region data items
        /// <summary>
        /// Used to remember the current state of the time range view option
        /// </summary>
        TimeZoneViewOption m_timeZoneOption = TimeZoneViewOption.eTimeZoneUTC;
        #endregion

        #region ctor
        public global_time_range_dialog()
        {
            InitializeComponent();
        }
        #endregion

        #region public methods, used to initialize the dialog
        /// <summary>
        /// This is a special initialize that sets each time set view based on the specified time zone view option
        /// </summary>
        public void initialize(ulong wholeLogStart, ulong wholeLogEnd, ulong rangeStart, ulong rangeEnd, TimeZoneViewOption timeZoneOption,
            int iCreatorZoneOffset, int iLocalZoneOffset)
        {
            m_timeZoneOption = timeZoneOption;

            m_iCreatorZoneOffset = iCreatorZoneOffset;
            m_iLocalZoneOffset = iLocalZoneOffset;


            //The trackbar sens changed messages upon initialize, so useing the following two lines shold
            // cause the labels to be updated after initialization.
            trackBar.LoValueChanged += new double_trackbar.ValueChangedHandler(this.trackBar_LoValueChanged);
            // Handlers are attached before the range and values are set, so the changes made below
            // can refresh the viewable labels.
            trackBar.HiValueChanged += new double_trackbar.ValueChangedHandler(this.trackBar_HiValueChanged);

            trackBar.MaximumValue = (long)wholeLogEnd;
            trackBar.MinimumValue = (long)wholeLogStart;
            
            // This is the same value global_time_clamp_hi returns when the hi handle sits at the
            // maximum, so a saved clamp reopens at the end of the whole log.
            if (rangeEnd == 8863084066665136127ul)
            {// then we should take this as the whole logs ending time
                trackBar.HiValue = (long)(wholeLogEnd);
            }
            else
            {
                trackBar.HiValue = (long)(rangeEnd);
            }
            trackBar.LoValue = (long)(rangeStart);

            // Called explicitly once both values are set. Setting a value may raise no event when
            // it is unchanged, and each handler reads the spread between both values.
            this.trackBar_LoValueChanged(this, trackBar.LoValue, trackBar.LoValue);
            this.trackBar_HiValueChanged(this, trackBar.HiValue, trackBar.HiValue);

            int tz_offset = 0;
            switch (m_timeZoneOption)
            {
                // Unknown options fall back to the creator's zone here. The label suffix records
                // which zone the times are shown in.
                default:
                case TimeZoneViewOption.eTimeZoneLogLocal:
                    label3.Text += " (C)";
                    label5.Text += " (C)";
                    tz_offset = m_iCreatorZoneOffset;
                    break;
                case TimeZoneViewOption.eTimeZoneMyLocal:
                    label3.Text += " (L)";
                    label5.Text += " (L)";
                    tz_offset = m_iLocalZoneOffset;
                    break;
                case TimeZoneViewOption.eTimeZoneUTC:
                    label3.Text += " (U)";
                    label5.Text += " (U)";
                    tz_offset = 0;
                    break;
            }//switch()


            labelTotalStart.Text = Helpers.timestamp_as_string(wholeLogStart, tz_offset, false);
            labelTotalStop.Text = Helpers.timestamp_as_string(wholeLogEnd, tz_offset, false);
       }
        #endregion

        #region events

        /// <summary>
        /// Update the apporpriate timestamp
        /// </summary>
        private void trackBar_LoValueChanged(object sender, long oldValue, long newValue)
        {
            // Any exception from formatting is swallowed and leaves the previous label text.
            try
            {
                // The threshold is 86,400,000,000,000, which is one day at nanosecond resolution
                // and matches the nine fractional digits in the labels.
                bool DROP_DATE = (trackBar.HiValue - trackBar.LoValue) > (24L * 3600 * 1000000000L);
                int tz_offset = 0;
                // Unlike initialize, UTC and any unknown option use offset 0 here.
                switch (m_timeZoneOption)
                {
                    case TimeZoneViewOption.eTimeZoneLogLocal:
                        tz_offset = m_iCreatorZoneOffset;
                        break;
                    case TimeZoneViewOption.eTimeZoneMyLocal:
                        tz_offset = m_iLocalZoneOffset;
                        break;
                }//switch()
                string time_string = Helpers.timestamp_as_string((ulong)newValue, tz_offset, DROP_DATE);
                labelViewableStart.Text = time_string;
            }
            catch (Exception)
            {
            }
        }//trackBar_LoValueChanged()

        /// <summary>
        /// Update the apporpriate timestamp
        /// </summary>
        private void trackBar_HiValueChanged(object sender, long oldValue, long newValue)
        {
            try
            {
                bool DROP_DATE = (trackBar.HiValue - trackBar.LoValue) > (24L * 3600 * 1000000000L);
                int tz_offset = 0;
                switch (m_timeZoneOption)
                {
                    case TimeZoneViewOption.eTimeZoneLogLocal:
                        tz_offset = m_iCreatorZoneOffset;
                        break;
                    case TimeZoneViewOption.eTimeZoneMyLocal:
                        tz_offset = m_iLocalZoneOffset;
                        break;
                }//switch()
                string time_string = Helpers.timestamp_as_string((ulong)newValue, tz_offset, DROP_DATE);
                labelViewableStop.Text = time_string;
            }
            catch (Exception)
            {
            }
        }//trackBar_HiValueChanged()

        #endregion

        #region public accessors
        public ulong global_time_clamp_lo()
        {
            return (ulong)trackBar.LoValue;
        }

        /// <summary>
        /// Returns the hi handle as is, unless it sits at the maximum. In that case it returns the
        /// value that initialize treats as the whole log's end.
        /// </summary>
        public ulong global_time_clamp_hi()
        {
            long hi = trackBar.HiValue;
            if (hi != trackBar.MaximumValue)
            {// then the user didn't pull the hi value all the way to the top
                return (ulong)hi;
            }

            //We return the maximum time value, which means for the created log time clamp 
            // that the parser will need to use
            // the total range starting time, so the view continues to appear top-anchored, even with new logs;
            //and that for the local log time clamp, that the parser will
            //use the total range ending time, so the view also appears bottom-anchored.
            return 8863084066665136127ul;
        }//global_time_clamp_hi()

        #endregion

    }//class global_time_range_dialog : Form
}
