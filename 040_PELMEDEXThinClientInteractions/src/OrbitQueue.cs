/*
 * Supplies the column types for the thin client's interaction queue list, plus an orbit queue
 * control built on them. Each column overrides the base QueueColumn hooks for the value it keeps
 * (UpdateSubitemValue), the text it shows (GetSubitemString), how it paints (DrawSubitem) and how
 * it sorts (CompareItems). Numeric, ID, date and duration columns change how values are parsed,
 * shown and ordered. The remote-name, icon and link columns paint their cells themselves.
 * OrbitQueue adds an orbit-name column in front of the columns the server allows.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.IceLib.People;
// using PELMEDEX.Common.Contacts;  // binds nothing in the tree
// using TraceTopicFramework;  // binds nothing in the tree
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Desktop;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.ClientHelpers;
using System.Drawing.Drawing2D;
using PELMEDEX.ThinClient.Status;
using System.Windows.Forms;
using System.Reflection;

namespace PELMEDEX.ThinClient.Interactions
{
	#region QueueColumnRemoteName
	/// <summary>
	/// Shows the remote party's name with a from/to wording and an optional contact toolstrip, and
	/// draws a red wavy underline under the text when that toolstrip exists.
	/// </summary>
	internal class QueueColumnRemoteName : QueueColumn
	{
		/// <summary>
		/// Localized patterns shared by all instances; each is loaded only by the first constructor
		/// that finds it null.
		/// </summary>
		static private string _strFrom;
		static private string _strTo;
		static private string _strConference;

		public QueueColumnRemoteName(string strLabel) : base(strLabel, "Eic_RemoteName")
		{
			TextAlign = HorizontalAlignment.Left;
			Width = 150;

			if( _strFrom == null ) _strFrom = Localization.LoadString("COLUMN_REMOTE_NAME_FROM");
			if( _strTo == null ) _strTo = Localization.LoadString("COLUMN_REMOTE_NAME_TO");
			if( _strConference == null ) _strConference = Localization.LoadString("COLUMN_REMOTE_NAME_CONFERENCE");
		}

		/// <summary>
		/// Starts from the base value; conference parents get the conference label instead, and
		/// other non-child, non-work items are passed through the from or to pattern by call
		/// direction.
		/// </summary>
		public override string UpdateSubitemValue(QueueListItem item)
		{
			IntcHelpers intchelpers = new IntcHelpers(ConnManager.Interactions);

			string strValue = base.UpdateSubitemValue(item);

			if (item is ConferenceParent)
			{
				strValue = _strConference;
			}
			else if (!(item is ConferenceChild) && !intchelpers.IsWorkItem(item.ID))
			{
				if (intchelpers.Direction(item.ID) == IntcHelpers.InteractionDirection.eIncoming)
				{
					strValue = string.Format(_strFrom, strValue);
				}
				else if (intchelpers.Direction(item.ID) == IntcHelpers.InteractionDirection.eOutgoing)
				{
					strValue = string.Format(_strTo, strValue);
				}
			}

			return strValue;
		}

		public override void DrawSubitem(SubitemDrawArgs de)
		{
			// Inflate(-3,0) then Offset(3,0) moves the left edge 6 px right and keeps the right
			// edge: X=0,W=100 becomes X=6,W=94.
			Rectangle rectangle = de.SubItemRect;
			rectangle.Inflate(-3, 0);
			rectangle.Offset(3, 0);

			try
			{
				if (de.QueueListItem.ContactToolstrip != null)
				{
					// The toolstrip is hidden when the column is not wider than it, but its width
					// is still reserved for the text below.
					if (Width <= de.QueueListItem.ContactToolstrip.Width)
					{
						de.QueueListItem.ContactToolstrip.Visible = false;
					}
					else
					{
						de.QueueListItem.ContactToolstrip.Size = de.QueueListItem.ContactToolstrip.NormalSize;
						de.QueueListItem.ContactToolstrip.Visible = true;
					}

					de.QueueListItem.ContactToolstrip.Location = new Point(rectangle.Location.X, rectangle.Location.Y + 1);

					// These two steps move the text's left edge right by twice (w+2)/2 and keep
					// its right edge; for a 20 px toolstrip the text starts 22 px further right.
					rectangle.Inflate((-1 * (de.QueueListItem.ContactToolstrip.Size.Width + 2)) / 2, 0);
					rectangle.Offset((de.QueueListItem.ContactToolstrip.Size.Width + 2) / 2, 0);
				}

				string s = GetSubitemString(de.QueueListItem);

				TextRenderer.DrawText(de.Graphics, s, de.Font, rectangle, new Pen(de.Brush).Color, this.TextFormat);

				if (de.QueueListItem.ContactToolstrip != null)
				{
					// The underline stops at the measured text end, clipped to the cell so it
					// never runs past the rectangle.
					SizeF sizef = de.Graphics.MeasureString(s, de.Font);
					int RightOfText = rectangle.Left + (int)sizef.Width;

					if (rectangle.Right < RightOfText)
					{
						RightOfText = rectangle.Right;
					}

					GraphicsPath graphicspath = new GraphicsPath();

					// The wave starts 4 px in, on the bottom edge of the text rectangle.
					Point p = new Point(rectangle.Left + 4, rectangle.Bottom);

					// Each pass adds one 4 px V (down 2, then up 2); with Left=30 and text ending
					// at 50, p.X runs 34, 38, 42 and stops, giving two Vs.
					while (p.X < RightOfText - 8)
					{
						// The first argument is read before p is reassigned, so each segment joins
						// the old point to the new one.
						graphicspath.AddLine(p, p = new Point(p.X + 2, p.Y + 2));
						graphicspath.AddLine(p, p = new Point(p.X + 2, p.Y - 2));
					}

					de.Graphics.DrawPath(new Pen(Color.Red), graphicspath);
				}
			}
			catch
			{ }
		}
	}

	#endregion

	#region QueueColumnNumeric
	/// <summary>
	/// Right-aligned column that sorts its values as 64-bit integers rather than as text.
	/// </summary>
	internal class QueueColumnNumeric : QueueColumn
	{
		public QueueColumnNumeric(string strLabel, string strAttribute) : base( strLabel, strAttribute)
		{
			this.TextAlign = HorizontalAlignment.Right;
			this.Width = 50;
		}

		/// <summary>
		/// While the connection is down every pair compares equal; null or empty values count as 0,
		/// and text that is not a number is logged and also counts as 0.
		/// </summary>
		public override int  CompareItems(QueueListItem itemX, QueueListItem itemY)
		{
			if (ConnManager.Up)
			{
				long lX = 0;
				string strX = itemX.GetSubitemValue(this);
				
				try 
				{
					if (strX != null && strX.Length > 0)
					{
						lX = Convert.ToInt64(strX);
					}
				}
				catch( System.FormatException fe)
                {
					TraceTopics.Interactions.exception(fe, "QueueColumnNumeric Format X value:{}, id:{}", strX, itemX.ID);
					lX = 0;
				}

				long lY = 0;
				string strY = itemY.GetSubitemValue(this);

                try
                {
					if (strY != null && strY.Length > 0)
					{
						lY = Convert.ToInt64(strY);
					}
				}
				catch (System.FormatException fe)
				{
					lY = 0;
					TraceTopics.Interactions.exception(fe, "QueueColumnNumeric Format Y value:{}, id:{}", strY, itemY.ID);
				}

				// Numeric order means "9" sorts before "10", unlike a string comparison.
				return lX.CompareTo(lY);
			}

			return 0;
		}

	}
	#endregion

	#region QueueColumnInteractionID
	/// <summary>
	/// Shows and sorts by the interaction's own ID and never takes its value from the server
	/// attribute.
	/// </summary>
	internal class QueueColumnInteractionID : QueueColumnNumeric
	{
		public QueueColumnInteractionID(string strLabel) : base(strLabel, "Eic_CallId")
		{
			this.TextAlign = HorizontalAlignment.Right;
			this.Width = 75;
		}

		public override string UpdateSubitemValue(QueueListItem item)
		{
			return String.Empty;	// Don't allow the column to be updated from the server
		}
		
		protected override string GetSubitemString(QueueListItem item)
		{
			return item.ID.ToString();
		}

		public override int  CompareItems(QueueListItem itemX, QueueListItem itemY)
		{
			try
			{
				// Compares the inner ID values without checking the connection; any exception is
				// logged and the pair is treated as equal.
				return itemX.ID.ID.CompareTo(itemY.ID.ID);
                
			}
			catch ( Exception e)
			{
				TraceTopics.Interactions.exception(e, "QueueColumnInteractionID.CompareItems itemX:{} itemY:{}", itemX, itemY) ;
			}

			return 0;
		}

	}
	#endregion

	#region QueueColumnDateTime
	internal class QueueColumnDateTime : QueueColumn
    {
        public QueueColumnDateTime(string strLabel, string strAttribute) : base(strLabel, strAttribute)
        {
            this.TextAlign = HorizontalAlignment.Center;
            this.Width = 130;
        }

		/// <summary>
		/// A null or empty raw value gives null; otherwise the UTC string is converted to local
		/// time.
		/// </summary>
		protected override string GetSubitemString(QueueListItem item)
		{
			string v = base.GetSubitemString(item);
			if (string.IsNullOrEmpty(v))
				return null;

			DateTime d;
			ConnManager.Session.UTCStringToLocalTime(v, out d);

			string returnValue;
			// A date of 1 January year 1, the DateTime default, is shown blank rather than
			// printed.
			if (d.Year == 1 && d.Month == 1 && d.Day == 1)
			{
				returnValue = String.Empty;
			}
			else
			{
				// Formatted with the current culture's default date and time pattern.
				returnValue = d.ToString();
			}
			return returnValue;
		}
	}
	#endregion

	#region QueueColumnDuration
	/// <summary>
	/// Shows each item's running duration, sorted by state and by initiation time.
	/// </summary>
	internal class QueueColumnDuration : QueueColumn
	{
		/// <summary>
		/// A Windows Forms timer, so Tick runs on the UI thread.
		/// </summary>
		Timer _timerDuration;

		public QueueColumnDuration(string strLabel) : base(strLabel, "Eic_InitiationTime")
		{
			this.TextAlign = HorizontalAlignment.Right;
			this.Width = 75;

			// Repaints the list once a second so the shown durations keep counting.
			_timerDuration = new Timer();
			_timerDuration.Enabled = true;
			_timerDuration.Interval = 1000;
			_timerDuration.Tick += new EventHandler(timerDuration_Tick);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timerDuration.Dispose();
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Skips the repaint when the column is not attached to a list or the list has no items.
		/// </summary>
		private void timerDuration_Tick(object sender, EventArgs e)
		{
			// Check for valid ListView reference
			if (ListView == null)
				return;

			// Make sure there's something to do
			if (ListView.Items.Count == 0)
				return;

			ListView.Invalidate();
		}

		public override string UpdateSubitemValue(QueueListItem item)
		{
			return String.Empty;
		}

		protected override string GetSubitemString(QueueListItem item)
		{
			return item.GetDurationValue();
		}

		/// <summary>
		/// Disconnected items sort before connected ones; two disconnected items compare their
		/// duration text as strings; two connected items compare initiation times in reverse, so
		/// the most recently started comes first.
		/// </summary>
		public override int CompareItems(QueueListItem itemX, QueueListItem itemY)
		{
			if (ConnManager.Up)
			{
				IntcHelpers intchelpers = new IntcHelpers(ConnManager.Interactions);
				bool X_disconnected = intchelpers.IsDisconnected(itemX.ID);
				bool Y_disconnected = intchelpers.IsDisconnected(itemY.ID);

				if (X_disconnected)
				{
					if (Y_disconnected)
						return itemX.GetDurationValue().CompareTo(itemY.GetDurationValue());
				}

				// Reached when at most one of the pair is disconnected.
				if (X_disconnected)
					return -1;

				if (Y_disconnected)
					return 1;

				DateTime dateX, dateY;
				// Attribute here is the Eic_InitiationTime value passed to the base constructor.
				ConnManager.Interactions.QueryWatchedAttribute(itemX.ID, Attribute, out dateX);
				ConnManager.Interactions.QueryWatchedAttribute(itemY.ID, Attribute, out dateY);

				return dateY.CompareTo(dateX);
			}

			return 0;
		}
	}
	#endregion

	#region DebugColumn
	/// <summary>
	/// Shows the interaction ID wrapped in underscores, with no value of its own.
	/// </summary>
	internal class DebugColumn : QueueColumn
    {
        public DebugColumn() : base("Debug", "Debug")
        {
            TextAlign = HorizontalAlignment.Left;
            Width = 100;
        }

        protected override string GetSubitemString(QueueListItem item)
        {
            return "_" + item.ID.ToString() + "_";
        }
    }
    #endregion

    #region IconNumericColumn
    /// <summary>
    /// Numeric column that draws a 16x16 icon loaded from the embedded resource named by iconPath,
    /// with the count beside it.
    /// </summary>
    internal class IconNumericColumn : QueueColumnNumeric
    {
        private Icon _icon;

        public IconNumericColumn(string strLabel, string strAttribute, string iconPath) : base(strLabel, strAttribute)
        {
            TextAlign = HorizontalAlignment.Left;
            Width = 50;

            Assembly myAssembly = this.GetType().Assembly;
            System.IO.Stream iconStream = myAssembly.GetManifestResourceStream(iconPath);
            _icon = new Icon(iconStream, 16, 16);
        }

        protected override void Dispose(bool disposing)
        {
            // The icon is disposed whatever the disposing flag is.
            _icon.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empty or "0" values draw nothing, and "1" draws only the icon; the text rectangle starts
        /// 20 px further right and keeps its right edge.
        /// </summary>
        public override void DrawSubitem(SubitemDrawArgs de)
        {
            try
            {
                string s1 = GetSubitemString(de.QueueListItem);				
				if (s1.Length > 0 && s1 != "0")	// Draw nothing for 0 values since theoretically it won't happen. Just in case...
                {
					de.Graphics.DrawIcon(_icon, de.SubItemRect.Left + 3, de.SubItemRect.Top);

					Rectangle rect = de.SubItemRect;
					rect.Inflate(-10, 0);	// Leave a little space for our icon.
					rect.Offset(10, 0);

					if (s1 != "1")
						TextRenderer.DrawText(de.Graphics, s1, de.Font, rect, new Pen(de.Brush).Color, this.TextFormat);
                }
            }
            catch
            { }
        }
    }
    #endregion

    #region MonitorColumn
    /// <summary>
    /// Binds the combined monitor count to the embedded monitor icon.
    /// </summary>
    internal class MonitorColumn : IconNumericColumn
    {
        public MonitorColumn(string label) : base(label, "Eic_MonitorsCombinedCount", "PELMEDEX.ThinClient.Interactions.res.QueueListIcons.Monitor.ico")
        { }
    }
    #endregion

    #region RecordColumn
    /// <summary>
    /// Binds the combined recorder count to the embedded recording icon.
    /// </summary>
    internal class RecordColumn : IconNumericColumn
    {
        public RecordColumn(string label) : base(label, "Eic_RecordersCombinedCount", "PELMEDEX.ThinClient.Interactions.res.QueueListIcons.Recording.ico")
        { }
    }
    #endregion

    #region LinkLabelColumn
    /// <summary>
    /// Draws its value as blue underlined text and treats only the text's extent as clickable.
    /// </summary>
    internal class LinkLabelColumn : QueueColumn
    {
        /// <summary>
        /// Font from the last draw, reused by GetTextRectangle to measure the hit area, so hit
        /// tests depend on an earlier paint.
        /// </summary>
        private Font m_Font;
        public LinkLabelColumn(string label, string attribute) : base(label, attribute)
        { }

        public override void DrawSubitem(SubitemDrawArgs de)
        {
            m_Font = de.Font;

            string sValue = GetSubitemString(de.QueueListItem);			
			if (!string.IsNullOrEmpty(sValue))
            {
                Rectangle rectangle = de.SubItemRect;
                rectangle.Inflate(-3, 0);
                rectangle.Offset(3, 0);

                TextRenderer.DrawText(de.Graphics, sValue, new Font(de.Font, FontStyle.Underline), rectangle, Color.Blue, this.TextFormat);
            }
        }

        public override void MouseLeave(EventArgs e)
        {
            if (ListView != null)
                ListView.Cursor = Cursors.Default;
            base.MouseLeave(e);
        }

        /// <summary>
        /// The hand cursor shows only while the pointer is over the text of the cell under it.
        /// </summary>
        public override void MouseMove(MouseEventArgs e)
        {
            if (ListView != null)
            {
                if (GetTextRectangle(e.X, e.Y).Contains(e.Location))
                    ListView.Cursor = Cursors.Hand;
                else
                    ListView.Cursor = Cursors.Default;
            }
            base.MouseMove(e);
        }

        /// <summary>
        /// Clicks outside the text's extent are not passed on to the base handler.
        /// </summary>
        public override void MouseClick(QueueListItem sender, MouseEventArgs e)
        {
            if (GetTextRectangle(e.X, e.Y).Contains(e.Location))
            {
                base.MouseClick(sender, e);
            }
        }

        /// <summary>
        /// Finds the item and column under the point, measures that cell's value with the stored
        /// font, and places the result at the cell's corner with the same 6 px inset used when
        /// drawing.
        /// </summary>
        private Rectangle GetTextRectangle(int x, int y)
        {
            Rectangle rectangle = new Rectangle();
            try
            {
                ListViewItem LVI = ListView.GetItemAt(x, y);
                QueueListItem MyLVI = LVI as QueueListItem;

                string sValue = string.Empty;
                Rectangle tmpRectangle = new Rectangle();
                if (MyLVI != null)
                {
                    QueueColumn queueColumn = MyLVI.GetColumnAtPoint(x, y);
                    sValue = MyLVI.GetSubitemValue(queueColumn);
                    tmpRectangle = MyLVI.GetColumnRectangle(x, y);
                }

                SizeF sizef;
                using (Graphics graphics = ListView.CreateGraphics())
                {
                    sizef = graphics.MeasureString(sValue, m_Font);
                }

                rectangle = new Rectangle(tmpRectangle.Left, tmpRectangle.Top, sizef.ToSize().Width, sizef.ToSize().Height);
                rectangle.Inflate(-3, 0);
                rectangle.Offset(3, 0);
            }
            catch (Exception ex)
            {
                // On failure the empty rectangle is returned, which contains no point, so nothing
                // is hit.
                TraceTopics.Interactions.exception(ex);
            }

            return rectangle;
        }
    }
    #endregion

    #region OrbitQueue
    /// <summary>
    /// Queue control named after the current user, with its text taken from the orbit page
    /// description when one exists.
    /// </summary>
    public class OrbitQueue : QueueControl
    {
        public OrbitQueue() : base("Orbit Queue:" + ConnManager.User, String.Empty)
        {
			PageDescription pageDescription = PageDescription.CreateOrbitQueuePageDescription();
			if( pageDescription != null )
				Text = pageDescription.Label;
        }

        protected override void Initialize()
        {
            // The column handler is attached before base.Initialize runs.
            QueueListView.AllowedQueueColumns += new QueueListView.AllowedQueueColumnsDelegate(QueueListView_AllowedQueueColumns);
            base.Initialize();
        }

		/// <summary>
		/// Takes the server's allowed columns and puts an orbit-name entry first, written as the
		/// attribute name and the localized label joined by "|".
		/// </summary>
		private ArrayList QueueListView_AllowedQueueColumns()
		{
			ArrayList arrayList = QueueListView.QueryServerAllowedColumns();

			StringBuilder sb = new StringBuilder();
			sb.Append("Eic_OrbitName");
			sb.Append("|");
			sb.Append(Localization.LoadString("ORBIT_COLUMN"));

			arrayList.Insert(0, sb.ToString());

			return arrayList;
		}
    }
    #endregion

}
