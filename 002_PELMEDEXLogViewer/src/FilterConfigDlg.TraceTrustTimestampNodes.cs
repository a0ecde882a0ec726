/*
 * Supplies the tree nodes and edit forms in the filter-configuration dialog for trace-level,
 * trust-level and timestamp-range filters. The trust and timestamp nodes read their edit form's
 * controls into a new filter object in BuildFilterCriteria, wrapping it with
 * FilterConfigDlg.invert_filter when the invert box is checked. LoadFilterCriteria runs the other
 * way, copying a filter's values back into the controls and setting the node's font and icons. The
 * trust form keeps a text box and a 0–255 track bar in step through paired handlers. The timestamp
 * form offers absolute date/time bounds or date-less millisecond-of-day bounds, and uses fixed
 * default values to mean an unrestricted end.
 */
namespace PELMEDEX.LogViewer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
    using System.Text.RegularExpressions;

	public partial class FilterConfigDlg : System.Windows.Forms.Form
    {
		private partial class TreeNodeTraceLevel : IDisplayTreeNode
        {
			public partial class EditForm : IDisplayEditBase
            {
                /// <summary>
                /// Preset handlers set the text box first and the track bar second, so both
                /// controls show the same level; this preset puts both at 100.
                /// </summary>
                private void radioAll_Click(object sender, System.EventArgs e)
                {
                    textLevel.Text = "100";
                    trackBar.Value = 100;
                }

                /// <summary>
                /// Preset for 99, one step below the "all" preset of 100.
                /// </summary>
                private void radioVerboseNotes_Click(object sender, System.EventArgs e)
                {
                    textLevel.Text = "99";
                    trackBar.Value = 99;
                }

                /// <summary>
                /// Preset for 80; like the other presets it writes the text and the track bar value
                /// directly instead of relying on either control's events.
                /// </summary>
                private void radioNotes_Click(object sender, System.EventArgs e)
                {
                    textLevel.Text = "80";
                    trackBar.Value = 80;
                }

                private void radioStatus_Click(object sender, System.EventArgs e)
                {
                    textLevel.Text = "60";
                    trackBar.Value = 60;
                }

                private void radioWarning_Click(object sender, System.EventArgs e)
                {
                    textLevel.Text = "40";
                    trackBar.Value = 40;
                }

                private void radioError_Click(object sender, System.EventArgs e)
                {
                    textLevel.Text = "20";
                    trackBar.Value = 20;
                }

                /// <summary>
                /// Lowest preset, 10; there is no preset for values below it, though the track bar
                /// range is not set in this part of the class.
                /// </summary>
                private void radioCriticalError_Click(object sender, System.EventArgs e)
                {
                    textLevel.Text = "10";
                    trackBar.Value = 10;
                }

                /// <summary>
                /// Builds the caption "Trace Level" and appends ": " plus the text box value only
                /// when that text is non-empty, so a cleared box leaves the bare label, e.g. "Trace
                /// Level: 60" versus "Trace Level".
                /// </summary>
                void SetNodeText()
                {
                    System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                    strBuilder.Append("Trace Level");
                    if ((textLevel.Text != null) && (textLevel.Text != String.Empty))
                    {
                        strBuilder.Append(": ");
                        strBuilder.Append(textLevel.Text);
                    }
                    m_treeNode.Text = strBuilder.ToString();
                }
            }
        }


		/// <summary>
		/// Tree node for a filter that compares messages against one byte-sized trust level; its
		/// edit form holds the value in a text box mirrored by a track bar.
		/// </summary>
		private class TreeNodeTrustLevel : IDisplayTreeNode
        {
            /// <summary>
            /// The edit form is created here, so m_editForm is set before any Build/Load/validate
            /// call casts it back to EditForm.
            /// </summary>
            public TreeNodeTrustLevel()
            {
                this.Text = "Trust Level";
                m_editForm = new TreeNodeTrustLevel.EditForm(this);
            }

			/// <summary>
			/// Returns a LogFilterOnTrustLevel built from the form, possibly wrapped by
			/// invert_filter, or null if the form is missing or the text is not a byte.
			/// </summary>
			public override ILogFilter BuildFilterCriteria()
            {
				ILogFilter pReturn = null;

                EditForm editForm = m_editForm as EditForm;
                if (editForm != null)
                {
                    LogFilterOnTrustLevel filter = new LogFilterOnTrustLevel();

                    // The enabled flag is copied even when the level later fails to parse, but in
                    // that case the whole filter is dropped by the early return below.
                    filter.set_enabled(editForm.m_EnableThisFilter.Checked);
                    try
                    {
                        // Convert.ToByte rejects non-numeric text with FormatException and values
                        // outside 0–255 (e.g. "256" or "-1") with OverflowException; either one
                        // makes this node contribute no filter at all.
                        byte v = System.Convert.ToByte(editForm.textLevel.Text);
                        filter.set_trust_level(v);
                    }
                    catch (System.Exception)
                    {
                        return null;
                    }

                    pReturn = filter;
                    // Inversion wraps the finished filter instead of changing it, so the returned
                    // object may be the invert wrapper rather than the LogFilterOnTrustLevel
                    // itself.
                    if (pReturn != null && editForm.m_InvertThisFilter.Checked)
                    {
                        pReturn = FilterConfigDlg.invert_filter(pReturn);
                    }
                }
				
                return pReturn;
			}
		
			/// <summary>
			/// Copies a stored filter back into the form; it silently ignores null input, a filter
			/// of another type, or a missing edit form, leaving the controls unchanged.
			/// </summary>
			public override void LoadFilterCriteria(
				ILogFilter filterCriteria
				)
            {
				if (null == filterCriteria)
					return;

				LogFilterOnTrustLevel theFilter = filterCriteria as LogFilterOnTrustLevel;
				if (null == theFilter)
					return;

				EditForm editForm = m_editForm as EditForm;
				if (null == editForm)
					return;

				// A disabled filter gets the strike-out font; an enabled one leaves NodeFont as it
				// is, so the font is only ever switched to strike-out here.
				editForm.m_EnableThisFilter.Checked = theFilter.is_enabled();
				if (!editForm.m_EnableThisFilter.Checked)
					NodeFont = GetStrikeoutFont();
				StateImageIndex = editForm.m_EnableThisFilter.Checked ? STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;

                // The include/exclude icon follows the invert checkbox as it already stands, since
                // this method does not set that checkbox from the filter.
                ImageIndex = editForm.m_InvertThisFilter.Checked ? IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;
				SelectedImageIndex = ImageIndex;

                // Writing the text raises textLevel_TextChanged, which moves the track bar to the
                // same value and refreshes the node caption.
                editForm.textLevel.Text = theFilter.get_trust_level().ToString();
			}

			/// <summary>
			/// Checks only that the text converts to a byte; both the format and the overflow case
			/// yield the same 0–255 message, matching the test BuildFilterCriteria applies.
			/// </summary>
			public override bool validate(ref string strCustomMessage)
            {
				bool bReturn = true;

                try
                {
                    EditForm editForm = m_editForm as EditForm;
                    System.Convert.ToByte(editForm.textLevel.Text);
                }
                catch (System.FormatException)
                {
					bReturn = false;
					strCustomMessage = "The trust level must be an integer between 0 and 255";
                }
                catch (System.Exception)
                {
					bReturn = false;
					strCustomMessage = "The trust level must be an integer between 0 and 255";
                }

				return bReturn;
			}
			
			/// <summary>
			/// Edit panel for the trust level: a label, a text box and a vertical track bar laid
			/// out to the right of the base form's enable/invert checkboxes.
			/// </summary>
			public class EditForm : IDisplayEditBase
            {
				internal System.Windows.Forms.TextBox textLevel;
				internal System.Windows.Forms.Label labelLevel;
                internal System.Windows.Forms.TrackBar trackBar;

                public EditForm(IDisplayTreeNode treeNode)
                    : base(treeNode)
                {
						m_EditFormLabel.Text = "Trust Level Settings";

	
						// labelLevel
						//
						this.labelLevel = new System.Windows.Forms.Label();
						this.labelLevel.Name = "labelLevel";
						// Positions are derived from the base form's m_EnableThisFilter and
						// m_InvertThisFilter, so those controls must already exist when this
						// constructor runs.
						this.labelLevel.Left = m_EnableThisFilter.Left;
						this.labelLevel.Top = m_InvertThisFilter.Bottom + 10;
						this.labelLevel.Width = 100;
						this.labelLevel.Height = 17;
						this.labelLevel.Visible = true;
						this.labelLevel.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
						this.labelLevel.Text = "Trust &Level:";

						// textLevel
						//
						this.textLevel = new System.Windows.Forms.TextBox();
						this.textLevel.Name = "textLevel";
						this.textLevel.Left = this.labelLevel.Right + 3;
						this.textLevel.Top = this.labelLevel.Top;
						this.textLevel.Width = 50;
						this.textLevel.Height = 17;
						this.textLevel.Visible = true;
						// The default "255" is set before the TextChanged handler is attached, so
						// it does not fire here; the track bar is set to 255 separately below to
						// match.
						this.textLevel.Text = "255";
						this.textLevel.Multiline = false;
						this.textLevel.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
						this.textLevel.TabStop = true;
						this.textLevel.TabIndex = 10;
						this.textLevel.TextChanged += new System.EventHandler(this.textLevel_TextChanged);

                    // trackBar
                    //
                    this.trackBar = new System.Windows.Forms.TrackBar();
                    this.trackBar.Name = "trackBar";
                    this.trackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
                    // The track bar sits 10 pixels above the text box top and just right of it.
                    this.trackBar.Top = this.textLevel.Top - 10;
                    this.trackBar.Left = this.textLevel.Right + 1;
                    this.trackBar.Height = 100;
                    this.trackBar.Width = 34;
                    this.trackBar.TabIndex = 11;
                    this.trackBar.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
                    this.trackBar.TickFrequency = 50;
                    this.trackBar.SmallChange = 1;
                    this.trackBar.LargeChange = 10;
                    // Minimum and Maximum are set before Value, because TrackBar rejects a Value
                    // outside its current range.
                    this.trackBar.Minimum = 0;
                    this.trackBar.Maximum = 255;
                    // Starts at the maximum, 255, to agree with the text box default.
                    this.trackBar.Value = this.trackBar.Maximum;
                    this.trackBar.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
                    // Scroll is raised by user movement of the thumb, not by setting Value from
                    // code, which is why textLevel_TextChanged calls trackBar_Scroll itself.
                    this.trackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);

						// Controls
						//
                    this.Controls.Add(this.labelLevel);
                    this.Controls.Add(this.textLevel);
                    this.Controls.Add(this.trackBar);
                }
				
				/// <summary>
				/// Called to give keyboard focus to the level text box when this panel is shown.
				/// </summary>
				public override void setFocusToDefaultControl()
                {
					this.textLevel.Focus();
				}

                /// <summary>
                /// Keeps the track bar in step with typed text, clamping to 0–255 so TrackBar.Value
                /// is never set out of range.
                /// </summary>
                private void textLevel_TextChanged(object sender, System.EventArgs e)
                {
                    try
                    {
                        // ToInt16 accepts -32768..32767; e.g. "300" parses, then clamps to 255,
                        // and "-5" clamps to 0, while "abc" or "70000" throw and go to the beep.
                        int nNewValue = System.Convert.ToInt16(this.textLevel.Text);
                        nNewValue = System.Math.Min(nNewValue, 255);
                        nNewValue = System.Math.Max(nNewValue, 0);

                        // When clamping changed the number, e.g. "300" to 255, the track bar moves
                        // and trackBar_Scroll rewrites the text as "255". That write re-enters
                        // this handler, which now finds the values equal and stops, so the
                        // recursion ends after one level.
                        if (this.trackBar.Value != nNewValue)
                        {
                            this.trackBar.Value = nNewValue;
                            this.trackBar_Scroll(null, new System.EventArgs());
                        }

                        // The caption is rebuilt from whatever the text box holds at this point,
                        // which after a clamp is already the clamped value.
                        SetNodeText();
                    }
                    catch (System.Exception)
                    {
                        // On unparsable text, nothing else changes: the track bar and node caption
                        // keep their previous values.
                        System.Media.SystemSounds.Beep.Play();
                    }
                }

                /// <summary>
                /// Copies the thumb position into the text box; this raises textLevel_TextChanged,
                /// which finds the track bar already equal and only updates the caption.
                /// </summary>
                private void trackBar_Scroll(object sender, System.EventArgs e)
                {
                    this.textLevel.Text = this.trackBar.Value.ToString();
                }

                /// <summary>
                /// Same caption rule as the trace form: "Trust Level" alone for empty text,
                /// otherwise e.g. "Trust Level: 200".
                /// </summary>
                void SetNodeText()
                {
                    System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
                    strBuilder.Append("Trust Level");
                    if ((textLevel.Text != null) && (textLevel.Text != String.Empty))
                    {
                        strBuilder.Append(": ");
                        strBuilder.Append(textLevel.Text);
                    }
                    m_treeNode.Text = strBuilder.ToString();
                }
            }
        }


		private partial class TreeNodeTimestampRange : IDisplayTreeNode
        {
			/// <summary>
			/// Offset handed to the Helpers time conversions when times are shown in log-creator
			/// time (combo index 0).
			/// </summary>
			private int m_iCreatorOffset;
			/// <summary>
			/// Offset handed to the Helpers time conversions when times are shown in local time
			/// (combo index 1).
			/// </summary>
			private int m_iLocalOffset;
			/// <summary>
			/// Chooses the combo index in the constructor and the offset used to display absolute
			/// times in LoadFilterCriteria.
			/// </summary>
			private TimeZoneViewOption m_timeZoneOption = TimeZoneViewOption.eTimeZoneUTC;

			/// <summary>
			/// The default minimum and maximum are UTC times; they are converted with the offset
			/// for the chosen zone and split into the day and time boxes.
			/// </summary>
			public TreeNodeTimestampRange(
				TimeZoneViewOption timeZoneOption,
				int iCreatorZoneOffset,
				int iLocalZoneOffset,
				AbsoluteTime defaultTimeMinimumUTC,
				AbsoluteTime defaultTimeMaximumUTC
                )
            {
				m_timeZoneOption = timeZoneOption;
				m_iCreatorOffset = iCreatorZoneOffset;
				m_iLocalOffset = iLocalZoneOffset;

                this.Text = "Timestamp Range";
                m_editForm = new TreeNodeTimestampRange.EditForm(this, m_timeZoneOption);

				EditForm editForm = m_editForm as EditForm;

					int iOffset = 0;
					// Maps the view option to a combo index and an offset: MyLocal gives index 1
					// with the local offset, UTC gives index 2 with offset 0, and anything else
					// falls back to index 0 with the creator offset. This index order matches the
					// combo's item list.
					switch(m_timeZoneOption)
					{
						case TimeZoneViewOption.eTimeZoneMyLocal:
							editForm.comboTimeZone.SelectedIndex = 1;
							iOffset = m_iLocalOffset;
							break;
						case TimeZoneViewOption.eTimeZoneUTC:
							editForm.comboTimeZone.SelectedIndex = 2;
							iOffset = 0;
							break;
						case TimeZoneViewOption.eTimeZoneLogLocal:
						default:
							editForm.comboTimeZone.SelectedIndex = 0;
							iOffset = m_iCreatorOffset;
							break;
					}
					// The third argument is passed as true for both bounds, the same as in
					// LoadFilterCriteria, so the day/time split below works on one format.
					string szStartTime = Helpers.timestamp_as_string(defaultTimeMinimumUTC, iOffset, true);
					string szStopTime = Helpers.timestamp_as_string(defaultTimeMaximumUTC, iOffset, true);
					// Everything before the first space becomes the day and everything after it
					// the time. The formatted string must contain a space, because IndexOf
					// returning -1 would make Substring(0, -1) throw.
					int iDayBreak = szStartTime.IndexOf(' ');
					editForm.textStartTime.Text = szStartTime.Substring(iDayBreak+1);
					editForm.textStartDay.Text = szStartTime.Substring(0, iDayBreak);
					iDayBreak = szStopTime.IndexOf(' ');
					editForm.textStopTime.Text = szStopTime.Substring(iDayBreak+1);
					editForm.textStopDay.Text = szStopTime.Substring(0, iDayBreak);

            }

			/// <summary>
			/// Builds a LogFilterOnTimeRange in absolute mode (full timestamps) or in one of three
			/// date-less modes (milliseconds since midnight), then applies inversion if checked.
			/// </summary>
			public override ILogFilter BuildFilterCriteria()
            {
				ILogFilter pReturn = null;

                EditForm editForm = m_editForm as EditForm;
                if (editForm != null)
                {
                    LogFilterOnTimeRange filter = new LogFilterOnTimeRange();

					filter.set_enabled(editForm.m_EnableThisFilter.Checked);
					// The absolute radio decides the mode; when it is not checked, the relative
					// branch below is taken regardless of the other radio's state.
					if (editForm.radioAbsolute.Checked)
						{
							// Local Offset
							int iOffset = 0;
							// The combo index picks the offset used to turn typed text into
							// timestamps: 1 local, 2 UTC (0), and 0 or any other index the creator
							// offset.
							switch(editForm.comboTimeZone.SelectedIndex)
							{
								case 1: // Local
									iOffset = m_iLocalOffset;
									break;
								case 2: // UTC
									iOffset = 0;
									break;
								case 0: // Log Creator
								default: // default to Log Creator
									iOffset = m_iCreatorOffset;
									break;
							}

							// build up the two timestamps
						MessageTimestamp asTimeStart = new MessageTimestamp(0, 0);
						MessageTimestamp asTimeStop = new MessageTimestamp((ulong)2539555200000000000, 0);

                            // Only when the start is restricted are the day and time boxes read;
                            // otherwise the zero default stays.
                            if (!editForm.dontRestrictStartTime.Checked)
                            {
                                string strDay = Helpers.massage_day_string(editForm.textStartDay.Text);
                                string strTimeStart = Helpers.massage_time_string(editForm.textStartTime.Text);
                                string strStart = System.String.Format("{0} {1}", strDay, strTimeStart);
                                // Day and time are joined as "day time" and converted with the
                                // zone offset; the sequence id is read separately from the same
                                // time text by another helper.
                                asTimeStart.m_time.m_TimeValue = Helpers.string_as_timestamp(strStart, iOffset);
                                asTimeStart.m_sequenceId = Helpers.massage_time_sequence_number(editForm.textStartTime.Text);
                            }
                            
                            if (!editForm.dontRestrictStopTime.Checked)
                            {
                                string strDayStop = Helpers.massage_day_string(editForm.textStopDay.Text);
                                string strTimeStop = Helpers.massage_time_string(editForm.textStopTime.Text);
                                string strStop = System.String.Format("{0} {1}", strDayStop, strTimeStop);
                                asTimeStop.m_time.m_TimeValue = Helpers.string_as_timestamp(strStop, iOffset);
                                asTimeStop.m_sequenceId = Helpers.massage_time_sequence_number(editForm.textStopTime.Text);
                            }

							// Both bounds are always set, restricted or not, so an unrestricted
							// end is carried by the default values.
							filter.set_abs_time_start(asTimeStart);
							filter.set_abs_time_stop(asTimeStop);
							filter.mode = LogFilterOnTimeRange.EMode.eMode_Absolute;
						}
					else
						{
							//---these are the options for how to dispatch the two relative timestamps and what to do with them
							//---as a sanity check, do them in the same order they appear on the panel

							filter.mode = LogFilterOnTimeRange.EMode.eMode_DatelessCreatorTime;
							// Each combo index maps to its own date-less mode: 1 local, 2 UTC, and
							// 0 or any other index creator time; the assignment before the switch
							// is replaced in every case.
							switch(editForm.comboTimeZone.SelectedIndex)
							{
								case 1: // Local
									filter.mode = LogFilterOnTimeRange.EMode.eMode_DatelessLocalTime;
									break;
								case 2: // UTC
									filter.mode = LogFilterOnTimeRange.EMode.eMode_DatelessUniveralTime;
									break;
								case 0: // Log Creator
								default: // default to Log Creator
									filter.mode = LogFilterOnTimeRange.EMode.eMode_DatelessCreatorTime;
									break;
							}

							uint uRelTimeStart_ms = 0;
							// 0x05265c00 is 86,400,000 ms, one full day, used as the default end
							// when the stop time is unrestricted.
							uint uRelTimeEnd_ms = 0x05265c00; // 24 hours in ms

							string szStartTime = string.Empty;
							string szStopTime = string.Empty;
							// An unrestricted bound leaves its string empty, which the regex below
							// does not match, so the default stays in place.
							if (!editForm.dontRestrictStartTime.Checked)
							{
									szStartTime = Helpers.massage_time_string(editForm.textStartTime.Text);
							}
							if (!editForm.dontRestrictStopTime.Checked)
							{
								szStopTime = Helpers.massage_time_string(editForm.textStopTime.Text);

							}

							// now parse out the parts, XX:XX:XX.XXX
							try 
							{ 
								// Expects H:M:S.mmm at the start of the string. For example,
								// "01:30:15.250" gives 1×3,600,000 + 30×60,000 + 15×1,000 + 250 =
								// 5,415,250 ms.
								Regex r = new Regex(@"^(\d+):(\d+):(\d+)\.(\d+)", RegexOptions.Singleline); 
			
								Match m = r.Match(szStartTime); 
                                if (m.Success)
								{
									// If a conversion throws, the assignment is skipped and the
									// empty catch keeps the default of 0.
									uRelTimeStart_ms = System.Convert.ToUInt32(m.Result("$1")) * 60*60*1000 // hours
										+ System.Convert.ToUInt32(m.Result("$2")) * 60*1000 // minutes
										+ System.Convert.ToUInt32(m.Result("$3")) * 1000    // seconds
										+ System.Convert.ToUInt32(m.Result("$4"));          // mseconds
								}
							}
							catch (System.Exception) 
							{ 
							} 


							try 
							{ 
								// Same parse for the end time; a non-matching string or an
								// exception leaves the one-day default of 86,400,000.
								Regex r = new Regex(@"^(\d+):(\d+):(\d+)\.(\d+)", RegexOptions.Singleline); 
			
								Match m = r.Match(szStopTime); 
                                if (m.Success)
								{
									uRelTimeEnd_ms = System.Convert.ToUInt32(m.Result("$1")) * 60*60*1000 // hours
										+ System.Convert.ToUInt32(m.Result("$2")) * 60*1000    // minutes
										+ System.Convert.ToUInt32(m.Result("$3")) * 1000       // seconds
										+ System.Convert.ToUInt32(m.Result("$4"));             // mseconds
								}
							}
							catch (System.Exception) 
							{ 
							} 

							// These two values are stored even when both bounds are unrestricted,
							// giving a range of 0 to 86,400,000 ms.
							filter.set_rel_time_start_ms(uRelTimeStart_ms);
							filter.set_rel_time_stop_ms(uRelTimeEnd_ms);
					
						}
								
                    pReturn = filter;
                    // Inversion is applied the same way in both modes, by wrapping the finished
                    // filter.
                    if (editForm.m_InvertThisFilter.Checked)
                    {
                        pReturn = FilterConfigDlg.invert_filter(pReturn);
                    }
                }
				
                return pReturn;
			}
		
			/// <summary>
			/// Restores the form from a stored time filter and re-derives the "don't restrict"
			/// checkboxes from the sentinel and default values that BuildFilterCriteria writes.
			/// </summary>
			public override void LoadFilterCriteria(
				ILogFilter filterCriteria
				)
            {
				if (null == filterCriteria)
					return;

				LogFilterOnTimeRange theFilter = filterCriteria as LogFilterOnTimeRange;
				if (null == theFilter)
					return;

				EditForm editForm = m_editForm as EditForm;
				if (null == editForm)
					return;

				editForm.m_EnableThisFilter.Checked = theFilter.is_enabled();
				if (!editForm.m_EnableThisFilter.Checked)
					NodeFont = GetStrikeoutFont();
				StateImageIndex = editForm.m_EnableThisFilter.Checked ? STATE_IMAGE_CHECKED : STATE_IMAGE_UNCHECKED;

                ImageIndex = editForm.m_InvertThisFilter.Checked ? IMAGE_EXCLUDE_FILTER : IMAGE_INCLUDE_FILTER;
				SelectedImageIndex = ImageIndex;

				// Only eMode_Absolute takes this branch; every date-less mode goes to the relative
				// branch.
				if (LogFilterOnTimeRange.EMode.eMode_Absolute == theFilter.mode)
				{
					editForm.radioAbsolute.Checked = true;

					MessageTimestamp pStartTime = theFilter.get_abs_time_start();
					MessageTimestamp pStopTime = theFilter.get_abs_time_stop();

					// The display offset here comes from the node's view option, not from the
					// combo. In this branch the combo is not reassigned, so it keeps the index the
					// constructor chose.
					int iOffset = 0;
					switch(m_timeZoneOption)
					{
						case TimeZoneViewOption.eTimeZoneMyLocal:
							iOffset = m_iLocalOffset;
							break;
						case TimeZoneViewOption.eTimeZoneUTC:
							iOffset = 0;
							break;
						case TimeZoneViewOption.eTimeZoneLogLocal:
						default:
							iOffset = m_iCreatorOffset;
							break;
					}

                    // A start of 0 and a stop equal to the build default mark unrestricted bounds;
                    // any other value counts as a real restriction.
                    editForm.dontRestrictStartTime.Checked = (0 == pStartTime.m_time.m_TimeValue);
                    editForm.dontRestrictStopTime.Checked = (2539555200000000000 == pStopTime.m_time.m_TimeValue);

                    // Day and time boxes are enabled only for restricted bounds, matching the
                    // checkbox state just set.
                    editForm.textStartTime.Enabled = !editForm.dontRestrictStartTime.Checked;
                    editForm.textStartDay.Enabled = !editForm.dontRestrictStartTime.Checked;
                    editForm.textStopTime.Enabled = !editForm.dontRestrictStopTime.Checked;
                    editForm.textStopDay.Enabled = !editForm.dontRestrictStopTime.Checked;

                    // Unrestricted bounds keep whatever text the boxes already hold; only
                    // restricted ones are reformatted and split at the first space.
                    if (!editForm.dontRestrictStartTime.Checked)
                    {
					string szStartTime = Helpers.timestamp_as_string(pStartTime, iOffset, true);
					int iDayBreak = szStartTime.IndexOf(' ');
					editForm.textStartTime.Text = szStartTime.Substring(iDayBreak+1);
					editForm.textStartDay.Text = szStartTime.Substring(0, iDayBreak);
                    }
                    if (!editForm.dontRestrictStopTime.Checked)
                    {
					string szStopTime = Helpers.timestamp_as_string(pStopTime, iOffset, true);
					int iDayBreak = szStopTime.IndexOf(' ');
					editForm.textStopTime.Text = szStopTime.Substring(iDayBreak+1);
					editForm.textStopDay.Text = szStopTime.Substring(0, iDayBreak);
                    }
				}
				else
				{
					editForm.radioRelative.Checked = true;

					// Date-less filters have no day, so both day boxes are disabled whatever the
					// bounds are.
					editForm.textStartDay.Enabled = false;	// no day-of-month
					editForm.textStopDay.Enabled = false;	// no day-of-month
					uint uStartTime = theFilter.get_rel_time_start_ms();
					uint uStopTime = theFilter.get_rel_time_stop_ms();

					// A start of 0 and a stop at or above 86,400,000 ms are read as unrestricted,
					// and each checkbox is the inverse of its box's enabled state.
					editForm.textStartTime.Enabled = (0 != uStartTime);
					editForm.textStopTime.Enabled = (0x05265c00 > uStopTime); // turn off whole day is full-enabled
					editForm.dontRestrictStartTime.Checked = !(editForm.textStartTime.Enabled);
					editForm.dontRestrictStopTime.Checked = !(editForm.textStopTime.Enabled);

								uint uHours;
								uint uMinutes;
								uint uSeconds;
								uint uMilliseconds;
								// Splits milliseconds into fields by repeated division and
								// remainder. For example, 5,415,250 gives 1 h (remainder
								// 1,815,250), 30 min (remainder 15,250), 15 s and 250 ms, shown as
								// "01:30:15.250".
								uint uRemainder = uStartTime;
								uHours = uRemainder / (60*60*1000);
								uRemainder %= 60*60*1000;
								uMinutes = uRemainder / (60*1000);
								uRemainder %= (60*1000);
								uSeconds = uRemainder / (1000);
								uRemainder %= (1000);
								uMilliseconds = uRemainder; 
								uRemainder = 0;
							// The start text is written even when unrestricted, so a start of 0
							// shows "00:00:00.000".
							editForm.textStartTime.Text = string.Format("{0:00}:{1:00}:{2:00}.{3:000}", uHours, uMinutes, uSeconds, uMilliseconds);
						// An enabled stop box means the stop is below one day, so it is formatted
						// the same way; otherwise the box shows the end-of-day text.
						if (editForm.textStopTime.Enabled)
						{
								uRemainder = uStopTime;
								uHours = uRemainder / (60*60*1000);
								uRemainder %= 60*60*1000;
								uMinutes = uRemainder / (60*1000);
								uRemainder %= (60*1000);
								uSeconds = uRemainder / (1000);
								uRemainder %= (1000);
								uMilliseconds = uRemainder; 
								uRemainder = 0;
							editForm.textStopTime.Text = string.Format("{0:00}:{1:00}:{2:00}.{3:000}", uHours, uMinutes, uSeconds, uMilliseconds);
						}
						else
							editForm.textStopTime.Text = "23:59:59.999";

					// Restores the combo from the date-less mode: UTC to 2, local to 1, and
					// creator time or anything else to 0, the inverse of the mapping in
					// BuildFilterCriteria.
					switch(theFilter.mode)
					{
						case LogFilterOnTimeRange.EMode.eMode_DatelessUniveralTime:
							editForm.comboTimeZone.SelectedIndex = 2;
							break;
						case LogFilterOnTimeRange.EMode.eMode_DatelessLocalTime:
							editForm.comboTimeZone.SelectedIndex = 1;
							break;
						case LogFilterOnTimeRange.EMode.eMode_DatelessCreatorTime:
						default:
							editForm.comboTimeZone.SelectedIndex = 0;
							break;
					}
				}

				// Runs after both branches have filled the edit form's fields.
				editForm.SetNodeText();
			}

			/// <summary>
			/// Accepts every state of the form and leaves strCustomMessage untouched.
			/// </summary>
			public override bool validate(ref string strCustomMessage)
            {
				bool bReturn = true;

				return bReturn;
			}
			
			public partial class EditForm : IDisplayEditBase
            {
				internal System.Windows.Forms.CheckBox dontRestrictStartTime;
				internal System.Windows.Forms.CheckBox dontRestrictStopTime;
				internal System.Windows.Forms.Label labelStartTime;
				internal System.Windows.Forms.Label labelStopTime;
				internal System.Windows.Forms.TextBox textStartTime;
				internal System.Windows.Forms.TextBox textStopTime;
				internal System.Windows.Forms.TextBox textStartDay;
				internal System.Windows.Forms.TextBox textStopDay;
				internal System.Windows.Forms.GroupBox groupOptions;
				internal System.Windows.Forms.Label labelTimeZone;
				internal System.Windows.Forms.ComboBox comboTimeZone;
				internal System.Windows.Forms.RadioButton radioAbsolute;
				internal System.Windows.Forms.RadioButton radioRelative;
				internal System.Windows.Forms.GroupBox groupTime;

                /// <summary>
                /// Builds the options group (mode radios and time-zone combo) and, below it, the
                /// time group (a checkbox, label, day box and time box for each bound).
                /// </summary>
                public EditForm(IDisplayTreeNode treeNode, TimeZoneViewOption timeZoneOption)
                    : base(treeNode)
                {
                    this.groupOptions = new System.Windows.Forms.GroupBox();
                    this.radioAbsolute = new System.Windows.Forms.RadioButton();
                    this.radioRelative = new System.Windows.Forms.RadioButton();
                    this.labelTimeZone = new System.Windows.Forms.Label();
                    this.comboTimeZone = new System.Windows.Forms.ComboBox();
                    this.groupTime = new System.Windows.Forms.GroupBox();
                    this.dontRestrictStartTime = new System.Windows.Forms.CheckBox();
                    this.labelStartTime = new System.Windows.Forms.Label();
                    this.textStartDay = new System.Windows.Forms.TextBox();
                    this.textStartTime = new System.Windows.Forms.TextBox();
                    this.dontRestrictStopTime = new System.Windows.Forms.CheckBox();
                    this.labelStopTime = new System.Windows.Forms.Label();
                    this.textStopDay = new System.Windows.Forms.TextBox();
                    this.textStopTime = new System.Windows.Forms.TextBox();
                    // Layout is suspended while children are added and positioned, then resumed
                    // after both groups are on the form.
                    this.groupOptions.SuspendLayout();
                    this.groupTime.SuspendLayout();
                    this.SuspendLayout();

                    m_EditFormLabel.Text = "Timestamp Range Settings";
						// 
						// groupOptions
						// 
						this.groupOptions.Controls.Add(this.radioRelative);
						this.groupOptions.Controls.Add(this.radioAbsolute);
						this.groupOptions.Controls.Add(this.comboTimeZone);
						this.groupOptions.Controls.Add(this.labelTimeZone);
						// The options group sits 20 pixels below the base form's invert checkbox,
						// so those base controls must exist first.
						this.groupOptions.Location = new System.Drawing.Point(m_EnableThisFilter.Left, m_InvertThisFilter.Bottom + 20);
						this.groupOptions.Name = "groupOptions";
						this.groupOptions.Size = new System.Drawing.Size(350, 110);
						this.groupOptions.TabIndex = 10;
						this.groupOptions.TabStop = false;
						this.groupOptions.Text = "Options";
						// 
						// radioAbsolute
						// 
						this.radioAbsolute.AutoSize = true;
						this.radioAbsolute.Location = new System.Drawing.Point(15, 19);
						this.radioAbsolute.Name = "radioAbsolute";
						this.radioAbsolute.Size = new System.Drawing.Size(166, 17);
						this.radioAbsolute.TabIndex = 0;
						this.radioAbsolute.TabStop = true;
						this.radioAbsolute.Text = "Specify an &absolute date/time";
						this.radioAbsolute.UseVisualStyleBackColor = true;
						// Absolute mode is the initial choice, checked before the Click handlers
						// are attached at the end of the constructor.
						this.radioAbsolute.Checked = true;
						// 
						// radioRelative
						// 
						this.radioRelative.AutoSize = true;
						this.radioRelative.Location = new System.Drawing.Point(15, 42);
						this.radioRelative.Name = "radioRelative";
						this.radioRelative.Size = new System.Drawing.Size(136, 17);
						this.radioRelative.TabIndex = 1;
						this.radioRelative.TabStop = true;
						this.radioRelative.Text = "Specify a &date-less time";
						this.radioRelative.UseVisualStyleBackColor = true;
						// 
						// labelTimeZone
						// 
						this.labelTimeZone.AutoSize = true;
						this.labelTimeZone.Location = new System.Drawing.Point(12, 72);
						this.labelTimeZone.Name = "labelTimeZone";
						this.labelTimeZone.Size = new System.Drawing.Size(80, 13);
						this.labelTimeZone.TabIndex = 2;
						this.labelTimeZone.Text = "Specify times in";
						// 
						// comboTimeZone
						// 
						this.comboTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
						this.comboTimeZone.FormattingEnabled = true;
						// Item order defines the index meaning used throughout this node: 0 log
						// creator, 1 local, 2 UTC.
						this.comboTimeZone.Items.AddRange(new object[] {
							"Log creator time",
							"Local time",
							"Universal time (UTC)"});
						this.comboTimeZone.Location = new System.Drawing.Point(94, 69);
						this.comboTimeZone.Name = "comboTimeZone";
						this.comboTimeZone.Size = new System.Drawing.Size(166, 21);
						this.comboTimeZone.TabIndex = 3;
						// Index 0 is the starting choice; the node constructor then overwrites it
						// from the view option.
						this.comboTimeZone.SelectedIndex = 0;
						// 
						// groupTime
						// 
						this.groupTime.Controls.Add(this.dontRestrictStartTime);
						this.groupTime.Controls.Add(this.labelStartTime);
						this.groupTime.Controls.Add(this.textStartDay);
						this.groupTime.Controls.Add(this.textStartTime);
						this.groupTime.Controls.Add(this.dontRestrictStopTime);
						this.groupTime.Controls.Add(this.labelStopTime);
						this.groupTime.Controls.Add(this.textStopDay);
						this.groupTime.Controls.Add(this.textStopTime);
						// The time group is placed from groupOptions.Bottom and takes its width,
						// so groupOptions must be positioned and sized before this line.
						this.groupTime.Location = new System.Drawing.Point(groupOptions.Left, groupOptions.Bottom + 10);
						this.groupTime.Name = "groupTime";
						this.groupTime.Size = new System.Drawing.Size(groupOptions.Width, 120);
						this.groupTime.TabIndex = 11;
						this.groupTime.TabStop = false;
						this.groupTime.Text = "Time";
						// 
						// dontRestrictStartTime
						// 
						this.dontRestrictStartTime.Name = "dontRestrictStartTime";
						this.dontRestrictStartTime.Left = 12;
						this.dontRestrictStartTime.Top = 20;
						this.dontRestrictStartTime.Width = 150;
						this.dontRestrictStartTime.Height = 17;
						this.dontRestrictStartTime.Visible = true;
						this.dontRestrictStartTime.Text = "Don't Restrict &Start Time";
						this.dontRestrictStartTime.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
						this.dontRestrictStartTime.TabIndex = 0;
                        // Both bounds start unrestricted, matching the disabled day and time boxes
                        // set below.
                        this.dontRestrictStartTime.Checked = true;
						this.dontRestrictStartTime.Click += new System.EventHandler(this.dontRestrictStartTime_Click);
						// 
						// labelStartTime
						// 
						this.labelStartTime.Name = "labelStartTime";
						this.labelStartTime.Left = dontRestrictStartTime.Left - 4;
						this.labelStartTime.Top = this.dontRestrictStartTime.Bottom + 3;
						this.labelStartTime.Width = 80;
						this.labelStartTime.Height = 17;
						this.labelStartTime.Visible = true;
						this.labelStartTime.Text = "Start Time:";
						this.labelStartTime.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
						// 
						// textStartDay
						// 
						this.textStartDay.Name = "textStartDay";
						this.textStartDay.Left = dontRestrictStartTime.Left;
						this.textStartDay.Top = this.labelStartTime.Bottom + 3;
						this.textStartDay.Width = 79;
						this.textStartDay.Height = 20;
						this.textStartDay.TabIndex = 1;
						// Disabled at start because the matching checkbox starts checked; the
						// click handlers enable it later.
						this.textStartDay.Enabled = false;
						this.textStartDay.Text = "0000-00-00"; // placeholder
						this.textStartDay.TextChanged += new System.EventHandler(this.textStartDay_TextChanged);
						// 
						// textStartTime
						// 
						this.textStartTime.Name = "textStartTime";
						this.textStartTime.Left = dontRestrictStartTime.Left;
						this.textStartTime.Top = this.textStartDay.Bottom + 3;
						this.textStartTime.Width = 79;
						this.textStartTime.Height = 20;
						this.textStartTime.TabIndex = 2;
						this.textStartTime.Enabled = false;
						// Placeholder text is assigned after the TextChanged handler is attached,
						// so that handler runs during construction.
						this.textStartTime.Text = "00:00:00.000"; // placeholder
						this.textStartTime.TextChanged += new System.EventHandler(this.textStartTime_TextChanged);
						// 
						// dontRestrictStopTime
						// 
						this.dontRestrictStopTime.Name = "dontRestrictStopTime";
						this.dontRestrictStopTime.Left = dontRestrictStartTime.Right + 10;
						this.dontRestrictStopTime.Top = dontRestrictStartTime.Top;
						this.dontRestrictStopTime.Width = 150;
						this.dontRestrictStopTime.Height = 17;
						this.dontRestrictStopTime.Visible = true;
						this.dontRestrictStopTime.Text = "Don't Restrict E&nd Time";
						this.dontRestrictStopTime.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
						this.dontRestrictStopTime.TabIndex = 3;
                        this.dontRestrictStopTime.Checked = true;
						this.dontRestrictStopTime.Click += new System.EventHandler(this.dontRestrictStopTime_Click);
						// 
						// labelStopTime
						// 
						this.labelStopTime.Name = "labelStopTime";
						this.labelStopTime.Left = dontRestrictStopTime.Left - 4;
						this.labelStopTime.Top = this.dontRestrictStopTime.Bottom + 3;
						this.labelStopTime.Width = 80;
						this.labelStopTime.Height = 17;
						this.labelStopTime.Visible = true;
						this.labelStopTime.Text = "End Time:";
						this.labelStopTime.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
						// 
						// textStopDay
						// 
						this.textStopDay.Name = "textStopDay";
						this.textStopDay.Left = dontRestrictStopTime.Left;
						this.textStopDay.Top = this.labelStopTime.Bottom + 3;
						this.textStopDay.Width = 79;
						this.textStopDay.Height = 20;
						this.textStopDay.TabIndex = 4;
						this.textStopDay.Enabled = false;
						this.textStopDay.Text = "0000-00-00"; // placeholder
						this.textStopDay.TextChanged += new System.EventHandler(this.textStopDay_TextChanged);
						// 
						// textStopTime
						// 
						this.textStopTime.Name = "textStopTime";
						this.textStopTime.Left = dontRestrictStopTime.Left;
						this.textStopTime.Top = this.textStopDay.Bottom + 3;
						this.textStopTime.Width = 79;
						this.textStopTime.Height = 20;
						this.textStopTime.TabIndex = 5;
						this.textStopTime.Enabled = false;
						// End-of-day placeholder, the same text LoadFilterCriteria shows for an
						// unrestricted date-less stop.
						this.textStopTime.Text = "23:59:59.999"; // placeholder
						this.textStopTime.TextChanged += new System.EventHandler(this.textStopTime_TextChanged);
					// 
					// Controls
					//
                    this.Controls.Add(this.groupOptions);
                    this.Controls.Add(this.groupTime);
                    // Each group resumes its own layout before the form resumes, the order
                    // matching the suspend calls above.
                    this.groupOptions.ResumeLayout(false);
                    this.groupOptions.PerformLayout();
                    this.groupTime.ResumeLayout(false);
                    this.groupTime.PerformLayout();
                    this.ResumeLayout(false);

                    // Radio Click handlers are attached last, after all controls and layout are in
                    // place.
                    this.radioAbsolute.Click += new System.EventHandler(this.radioAbsolute_Click);
                    this.radioRelative.Click += new System.EventHandler(this.radioRelative_Click);
                }
				
				/// <summary>
				/// Default focus goes to the start-time checkbox, the first control in the time
				/// group.
				/// </summary>
				public override void setFocusToDefaultControl()
                {
					this.dontRestrictStartTime.Focus();
				}

				/// <summary>
				/// Runs after the checkbox has toggled its Checked state, so the handler reads the
				/// new value.
				/// </summary>
				private void dontRestrictStartTime_Click(
					object sender, 
					System.EventArgs e
					)
				{
                    // The time box follows the checkbox alone, while the day box also needs
                    // absolute mode, because date-less filters have no day.
                    this.textStartTime.Enabled = !this.dontRestrictStartTime.Checked;
                    this.textStartDay.Enabled = !this.dontRestrictStartTime.Checked && this.radioAbsolute.Checked;
					SetNodeText();
				}
			}
        }

    }
}
