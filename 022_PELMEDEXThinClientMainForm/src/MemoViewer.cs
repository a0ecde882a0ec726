using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.MainForm
{
	/// <summary>
	/// Window that lists the general client memos.
	/// </summary>
	public class MemoViewer : System.Windows.Forms.Form, PELMEDEX.ThinClient.Desktop.IConnManagerCallback
	{
		/// <summary>
		/// Items hold only InternalMemo objects; the delete, update and draw paths all cast every
		/// item to that type.
		/// </summary>
		private System.Windows.Forms.ListBox _memoList;
		private System.Windows.Forms.Label _lbMemoLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Our Ctor
		/// </summary>
		public MemoViewer()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			// Subscribe to the Conn manager so it will call us when the conn comes up
			// and we can tell the Session to fetch all the "General Messages" 
			//
			ConnManager.Subscribe( this );
		} //ctor

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Clearing the singleton here lets GetInstance build a fresh viewer; its own
				// IsDisposed check covers a form disposed from elsewhere.
				if (_instance == this)
					_instance = null;

				if( components != null )
					components.Dispose();

				// Removing a delegate built from the same target and method detaches the one added
				// in NewConn; if NewConn never ran this does nothing.
				ConnManager.GeneralEvents.NewClientMemo -= new ClientMemoEvent( this.GeneralEvents_NewClientMemo );
				ConnManager.GeneralEvents.ClientMemoDeleted -= new ClientMemoDeletedEvent( this.GeneralEvents_ClientMemoDeleted );
				ConnManager.Unsubscribe( this );
			} //if
			base.Dispose( disposing );
		} //Dispose

		#region [ Windows Form Designer generated code ]
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemoViewer));
			this._memoList = new System.Windows.Forms.ListBox();
			this._lbMemoLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _memoList
			// 
			resources.ApplyResources(this._memoList, "_memoList");
			this._memoList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._memoList.Name = "_memoList";
			this._memoList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.DrawItemHandler);
			this._memoList.Resize += new System.EventHandler(this._memoList_Resize);
			// 
			// _lbMemoLabel
			// 
			resources.ApplyResources(this._lbMemoLabel, "_lbMemoLabel");
			this._lbMemoLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lbMemoLabel.Name = "_lbMemoLabel";
			// 
			// MemoViewer
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._memoList);
			this.Controls.Add(this._lbMemoLabel);
			this.MaximizeBox = false;
			this.Name = "MemoViewer";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


		/// <summary>
		/// This method is called when a new connection is establish; it will subscribes us to
		/// any "General" (i.e. non session specific) mesages and cause all the current messages
		/// to be fetched.  The method is called by the ConnManager who we were subscribed to.
		/// </summary>
		public void NewConn()
		{
			// Subscribe to retrieved general messages and new ones AFTER we retrieve them 
			//
			ClientMemoEvent memoDeleg = new ClientMemoEvent( this.GeneralEvents_NewClientMemo );
			// The retrieve call is given the handler before it is attached to the live event, so
			// memos fetched now and memos pushed later both go through
			// GeneralEvents_NewClientMemo, which replaces by name rather than duplicating.
			ConnManager.Session.RetrieveGeneralMessages( memoDeleg );
			ConnManager.GeneralEvents.NewClientMemo += memoDeleg;

			// Subscribe to the general deleted event as well
			//
			ConnManager.GeneralEvents.ClientMemoDeleted += new ClientMemoDeletedEvent( this.GeneralEvents_ClientMemoDeleted );
		} //NewConn

		/// <summary>
		/// We don't need this, but are required to impliment
		/// </summary>
		public void ConnKilled()
		{
		}//ConnKilled

		/// <summary>
		/// We don't need this, but are required to impliment
		/// </summary>
		public void ConnDown()
		{
		}//ConnDown

		/// <summary>
		/// We don't need this, but are required to impliment
		/// </summary>
		public void ConnUp()
		{
		}//ConnUp


		/// <summary>
		/// This delegate handles deleting a client memo is called when a memo is marked as deleted on
		/// the server side.  We will receive the event with the memo name or type of the memo to delete.
		/// </summary>
		/// <param name="MsgName">Message name of the memo to remove</param>
		protected internal void GeneralEvents_ClientMemoDeleted( string MsgName )
		{
			// Validate
			//
			if ((MsgName == null) || (MsgName.Length == 0))
			{
				// An empty name cannot match anything, so nameless memos added by the new-memo
				// path can never be removed this way.
				TraceTopics.ThinClient.note("MemoViewer.GeneralEvents_ClientMemoDeleted can't delete memo with no name");
				return;
			} //if

			// Find the memo in the list by its name
			//
			InternalMemo foundMemo;
			System.Windows.Forms.ListBox.ObjectCollection lok = _memoList.Items;
			// Locking the Items collection serialises this handler with
			// GeneralEvents_NewClientMemo, which takes the same lock on the same collection.
			lock (lok)
			{
				// Try to find it in our lit
				// If we have a match, get out of the loop after finding it
				//
				foundMemo = null;
				foreach (InternalMemo memo in _memoList.Items)
				{
					if (memo.IsMatch( MsgName ))
					{
						TraceTopics.ThinClient.note("MemoViewer.GeneralEvents_ClientMemoDeleted found it");
						foundMemo = memo;
						// Only the first match is removed; the update path never adds a second
						// item with a name that is already listed.
						break;
					}
				}

				// Remove it from the list box if we found it
				//
				if (foundMemo != null)
				{
					// Removal happens after the loop because changing Items inside a foreach over
					// it would throw.
					_memoList.Items.Remove( foundMemo );

					// Make sure to repaint the list without this memo
					//
					_memoList.Refresh();
				}
			} //lock
		} //GeneralEvents_ClientMemoDeleted
		
		/// <summary>
		/// This delegate handles receiving a new general client memo.
		/// </summary>
		/// <param name="memo">The memo</param>
		protected internal void GeneralEvents_NewClientMemo( ClientMemoStruct memo )
		{
			// Popup memos are never listed here.
			if (memo.PopupType)
			{
				TraceTopics.ThinClient.note("MemoViewer.GeneralEvents_NewClientMemo popup type, ignoring memo:{}", memo.MessageName);
				return;
			} //if

			TraceTopics.ThinClient.note("MemoViewer.GeneralEvents_NewClientMemo memo:{}", memo.MessageName);

			// Try to find it in our list and replace it, otherwise create a new one
			//
			bool memoFoundInList;
			System.Windows.Forms.ListBox.ObjectCollection lok = _memoList.Items;

			lock (lok)
			{
				// Deal with general memos out of server and client memos created with no msg name
				// Just add them to the list, and realize we won't be able to clear them later as
				// we have no name to do the "delete" event with.
				//
				if ((memo.MessageName == null) || (memo.MessageName.Length ==0))
				{
					TraceTopics.ThinClient.note("GeneralEvents_NewClientMemo adding new no name memo msg:{}", memo.MessageText);
					_memoList.Items.Add( new InternalMemo( memo ) );
				}
				else
				{
					// Try to replace the memo if we already have it
					//
					memoFoundInList = false;
					// Every item with a matching name is updated, not just the first; there is no
					// break.
					foreach (InternalMemo internalMemo in _memoList.Items)
					{
						if (internalMemo.IsMatch( memo.MessageName ))
						{
							TraceTopics.ThinClient.note("GeneralEvents_NewClientMemo updating memo:{}", memo.MessageName);
							TraceTopics.ThinClient.verbose("GeneralEvents_NewClientMemo {}old message:{} {}new message:{}", System.Environment.NewLine, internalMemo.Memo.MessageText, System.Environment.NewLine, memo.MessageText);
							// The memo is swapped inside the existing item, so the ListBox sees no
							// collection change and needs the explicit Refresh below to repaint.
							internalMemo.Memo = memo;
							memoFoundInList = true;
						} //if
					} //foreach

					if (memoFoundInList)
					{
						_memoList.Refresh();
					}
					else
					{
						TraceTopics.ThinClient.note("GeneralEvents_NewClientMemo memo:{}", memo.MessageName);
						TraceTopics.ThinClient.verbose("GeneralEvents_NewClientMemo memotext:{}", memo.MessageText);
						_memoList.Items.Add( new InternalMemo( memo ) );
					} //if
				} //if
			} //lock
		} //GeneralEvents_NewClientMemo

		
		/// <summary>
		/// This handles drawing each item in the list box.  The control is set to have "own
		/// draw" items which allows each item to have variable heights and draw our own
		/// custom icons and word wrapped text into the list box.
		/// </summary>
		/// <param name="sender">Who called us</param>
		/// <param name="e">The draw call event parameters</param>
		private void DrawItemHandler( object sender, DrawItemEventArgs e )
		{
			// The background is drawn before the try so a bad index still gives a cleared row.
			e.DrawBackground();
			try
			{
				// Get the memo at this index to draw
				//
				InternalMemo memo = _memoList.Items[e.Index] as InternalMemo;

				// Create the things we need to draw
				//
				Rectangle rect = e.Bounds;
				
				// Draw the message icon
				//
				if (memo.Memo.Icon != null)
				{
					// A 16x16 icon is drawn centred vertically; for a 20 pixel row the top is
					// rect.Y + (20 - 16) / 2 = rect.Y + 2.
					Icon icon = new Icon( memo.Memo.Icon, 16, 16 );
					Rectangle iconRect = new Rectangle( rect.X+2, rect.Y+((rect.Height - 16) / 2), 16, 16 );
					e.Graphics.DrawIcon( icon, iconRect );
					icon.Dispose();
				} //if

				// Write the text in the client area but adjust the client area first
				//
				rect.Inflate( -10, 0 );
				// Inflate(-10, 0) narrows the rectangle by 10 on each side and Offset(10, 0) moves
				// it right, so text starts 20 pixels in, clear of the icon at X+2..X+18, with the
				// right edge back at its original place.
				rect.Offset( 10, 0 );
				SolidBrush bkgrdBrush = new SolidBrush( e.ForeColor );

				// Work out the text size so we can pass it to StringFormat.LineAlignment so it
				// gets vertically aligned properly.
				//
				SizeF sizeNoText = new SizeF();
				SizeF textSize = new SizeF();
				StringFormat format = (StringFormat) StringFormat.GenericDefault.Clone();
				// Clearing NoClip makes DrawString clip text to the row rectangle instead of
				// spilling into the next item.
				format.FormatFlags &= ~StringFormatFlags.NoClip;

				sizeNoText = e.Graphics.MeasureString( " ", e.Font, rect.Width, format );
				textSize = e.Graphics.MeasureString( memo.Memo.MessageText, e.Font, rect.Width, format );
				// A message no taller than one line is centred vertically; longer, wrapped text
				// starts at the top so its first lines stay visible.
				if (textSize.Height <= sizeNoText.Height)
				{
					format.LineAlignment = StringAlignment.Center;
				}
				else
				{
					format.LineAlignment = StringAlignment.Near;
				}
				e.Graphics.DrawString( memo.Memo.MessageText, e.Font, bkgrdBrush, rect, format );

				// Clean up
				//
				bkgrdBrush.Dispose();
				e.DrawFocusRectangle();
			}
			catch (ArgumentOutOfRangeException ex)
			{
				// Only a bad index is caught, as when the list shrinks between the draw request
				// and this call; any other error propagates.
				TraceTopics.ThinClient.exception(ex, "MemoViewer.DrawItemHandler ItemIndex:{}", e.Index);
			} //catch
		} //DrawItemHandler


		/// <summary>
		/// This handles when the list is resized; we must call Invalidate() to force it to
		/// repaint/redraw the items which causes them to adjust the text location.
		/// </summary>
		/// <param name="sender">Who called us</param>
		/// <param name="e">The event parameters</param>
		private void _memoList_Resize( object sender, System.EventArgs e )
		{
			// Invalidate is needed because wrapping depends on the width, and a resize alone does
			// not redraw the owner-drawn items.
			_memoList.Invalidate();
		}


		//NOTE: 
		//This is a syncronization object used while using the singleton.
		private static readonly Object syncRoot = new Object();
		private static MemoViewer _instance = null;

		/// <summary>
		/// Accessor to the singleton instance of the memo viewer.
		/// </summary>
		/// <returns>the MemoViewer instance.</returns>
		public static MemoViewer GetInstance()
		{
			lock (syncRoot)
			{
				// A disposed form cannot be shown again, so a new one is created in its place.
				if (_instance == null || _instance.IsDisposed)
				{
					_instance = new MemoViewer();
				}
				return _instance;
			}
		} //GetInstance

	} //class MemoViewer
} //namespace PELMEDEX.ThinClient.MainForm
