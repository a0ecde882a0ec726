using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules.Controls
{
	/// <summary>
	/// UserControl similar to the ListView but it extends it by resizing the single 
	/// column width that is supported to be the width
	/// of the parent control (width is reduced by making it fractionally smaller)
	/// </summary>
	internal class ResizingSingleColumnListView : ListView
	{
		/// <summary>
		/// Holds the timer used to update the width of the listview node.
        /// This is to fix a problem where when the control is created with only 1 column
        /// that the column width is nonsense (I think it has to do with the DisplayableRectangle()
        /// being what it is when the control is initialized).
		/// </summary>
		private Timer m_timer;

		/// <summary>
		/// The constructor for the control which gets hooked up to its resize event
		/// </summary>
		public ResizingSingleColumnListView()
		{
			// hookup the control so we know when it resizes.
			this.Resize += new EventHandler( ResizingListView_Resize );
		}

		/// <summary>
		/// When the control resizes, we schedule a timer that when it fires, makes us resize.
        /// We schedule the timer because usually the control isn't laid out the way we want.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ResizingListView_Resize( object sender, System.EventArgs e )
		{
			// this should be a control with just one column, otherwise, what's
			// the point of this control (the whole point is to make as single
			// column listview control that automatically resizes itself)
			if( Columns.Count == 1 )
			{
				// see if we already have a timer created, if so, restart it.. if not
				// make a new one.
				if( m_timer != null )
				{
					// Stop then Start restarts the countdown, so a burst of Resize events leads to
					// a single width fix after the last one.
					m_timer.Stop();
					m_timer.Start();
				}
				else
				{
					m_timer = new Timer();
					// A 5 ms delay lets the resize layout finish before the column width is read,
					// since during the Resize event DisplayRectangle may not be final.
					m_timer.Interval = 5;
					m_timer.Tick += new EventHandler( FixColumnWidth );
					m_timer.Start();
				}
			}
		}

        /// <summary>
        /// Event fired when the timer fires.  This function just stops the timer, and then
        /// makes the width of the single column (the 0th column) a little less than the width
        /// of the listview control itself.
        /// </summary>
        /// <param name="state"></param>
        /// <param name="e"></param>
		private void FixColumnWidth( object state, System.EventArgs e )
		{
            // The timer can still tick after the control is disposed, so the check avoids touching
            // Columns on a dead handle.
            if( !this.Disposing && !this.IsDisposed )
            {
                try
                {
			        // stop the timer (which stops us from getting called back now).
			        m_timer.Stop();

			        // sets the width to a little less than is possible (maximum is r - 4).
			        Columns[ 0 ].Width = this.DisplayRectangle.Width - 1;

                    // tell the control to refresh
                    this.Refresh();

                    // why do we need to do this?  Because for some reason one resize is not enough,
                    // the control screws up it's size when it is to have just 1 column.
                    if( Columns[ 0 ].Width != this.DisplayRectangle.Width - 1 )
                    {
			            // The first assignment can be changed when Refresh runs, so the width is
			            // checked and set once more.
			            Columns[ 0 ].Width = this.DisplayRectangle.Width - 1;
                    }

                }
                catch( Exception )
                {
                    // eat it, we are resizing.
                }
            }
		}

        /// <summary>
        /// Fixes up the column width and repaints.
        /// </summary>
        public void FixColumnWidth()
        {
            // just invoke the timer firing here....
            FixColumnWidth( null, null );
          }
	}
}
