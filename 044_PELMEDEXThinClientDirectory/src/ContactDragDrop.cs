/*
 * Lets the user drop a dragged interaction onto a directory grid row or a speed dial contact,
 * either to blind transfer it or to open a transfer menu. Each instance serves one host control:
 * its constructor hooks DragEnter, DragOver and DragDrop, and Dispose unhooks them. While the
 * pointer moves, VerifyDrag sets the drag effect and records in _bShowMenu whether a drop would be
 * a blind transfer (Move) or a menu (Copy). The DragDrop handler reads that flag. A blind transfer
 * goes to the contact's default number, possibly after a confirmation box and a wrap-up form.
 * Otherwise a TransferMenu opens under the target.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using PELMEDEX.IceLib.People;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.IceLib.Directories;

using PELMEDEX.Client.Common;
// using PELMEDEX.Client.Common.Interactions;  // binds nothing in the tree
// using PELMEDEX.Client.Common.Directory;  // binds nothing in the tree

using PELMEDEX.Windows.Forms;

using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Resources;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Interactions;

namespace PELMEDEX.ThinClient.Directory
{
	/// <summary>
	/// Handles interactions dropped on directory and speed dial contacts.
	/// </summary>
	internal class ContactDragDrop : IDisposable
	{
		/// <summary>
		/// Only the grid constructor sets this and only the speed dial constructor sets _speeddial,
		/// so every branch below tests which host this instance serves.
		/// </summary>
		private ContainedDirectoryControl _directory;
		private SpeedDialControl _speeddial;
		/// <summary>
		/// True when the last VerifyDrag that reached a contact chose the menu, false when it chose
		/// a blind transfer; it starts false and keeps its value when a later verification stops
		/// before reaching a contact.
		/// </summary>
		private bool _bShowMenu;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContactDragDrop" /> class.
		/// </summary>
		/// <param name="directory">The directory.</param>
		internal ContactDragDrop( ContainedDirectoryControl directory )
		{
			_directory = directory;
			// The grid must accept drops, or none of the three events below is raised.
			_directory.DirectoryDataGridView.AllowDrop = true;
			_directory.DirectoryDataGridView.DragDrop += ContactControl_DragDrop;
			_directory.DirectoryDataGridView.DragEnter += ContactControl_DragEnter;
			_directory.DirectoryDataGridView.DragOver += ContactControl_DragOver;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContactDragDrop" /> class.
		/// </summary>
		/// <param name="SpeedDial">The speed dial control</param>
		internal ContactDragDrop( SpeedDialControl SpeedDial )
		{
			_speeddial = SpeedDial;
			_speeddial.DragDrop += ContactControl_DragDrop;
			_speeddial.DragEnter += ContactControl_DragEnter;
			_speeddial.DragOver += ContactControl_DragOver;
		}

		/// <summary>
		/// Overload for the enter and over handlers, which only need the effect and flag side
		/// effects, not the dragged interaction.
		/// </summary>
		private bool VerifyDrag( DragEventArgs e )
		{
			Interaction dummy;
			return VerifyDrag( e, out dummy );
		}

		/// <summary>
		/// Returns true only when the connection is up, the data carries an Interaction in the
		/// named format and the pointer is over a contact; on success it also moves the grid's
		/// current cell or selects and focuses the speed dial contact.
		/// </summary>
		private bool VerifyDrag( DragEventArgs e, out Interaction intcDragged )
		{
			intcDragged = e.Data.GetData( "PELMEDEX.ThinClient.Interaction" ) as Interaction;

			if ( !ConnManager.Up )
				return false;

			if ( intcDragged != null )
			{
				bool bCell = false;
				ContactEntry entry = null;

				try
				{
					// Confirm we are hovering over a control we can accept a contact on.
					if ( _directory != null )
					{
						// DragEventArgs coordinates are screen coordinates, so they are converted
						// to grid client coordinates before hit testing.
						Point clientPoint =
							_directory.DirectoryDataGridView.PointToClient( new Point( e.X, e.Y ) );
						DataGridView.HitTestInfo hitTestInfo =
							_directory.DirectoryDataGridView.HitTest( clientPoint.X, clientPoint.Y );

						if ( hitTestInfo.Type == DataGridViewHitTestType.Cell )
						{
							entry = _directory.GetContactEntryAtPoint( clientPoint );

							if ( entry != null )
							{
								// Besides highlighting the row, this sets the CurrentCell whose
								// RowIndex DragDrop later uses to place the transfer menu.
								_directory.DirectoryDataGridView.CurrentCell =
									_directory.DirectoryDataGridView[ hitTestInfo.ColumnIndex, hitTestInfo.RowIndex ];
								bCell = true;
							}
						}
					}
					else if ( _speeddial != null )
					{
						SpeedDialContact spdc = _speeddial.GetSpeedDialContact( e );
						if ( spdc != null )
						{
							_speeddial.SelectedContact = spdc.ContactEntry;
							spdc.Focus();
							entry = spdc.ContactEntry;

							bCell = true;
						}
					}

					// KeyState 1 means the left button alone; left button plus Ctrl gives 9 and
					// Shift gives 5, so those drags skip the blind check and get the menu.
					if ( bCell )
					{
						// if only the left mouse button is held (no modifier keys),
						// it's a blind transfer
						if ( e.KeyState == 1 && VerifyIntcTransfer( intcDragged ) )
						{
							_bShowMenu = false;

							string transferTarget = entry.GetDefaultPhoneNumber().DialString;

							// A contact whose default number has an empty dial string falls
							// through to the menu case instead of a Move effect.
							if ( !String.IsNullOrEmpty( transferTarget ) )
							{
								e.Effect = DragDropEffects.Move;
								return true;
							}
						}

						// Otherwise, we are transferring or conferencing
						//	(not blind transferring only)
						_bShowMenu = true;
						e.Effect = DragDropEffects.Copy;
						return true;
					}
				}
				catch ( Exception ex )
				{
					// Any exception is only traced, and the method then returns false.
					TraceTopics.Directory.exception( ex, "ContactDragDrop.VerifyDrag" );
				}
			}

			return false;
		}

		/// <summary>
		/// Builds a fresh helper on each call and succeeds only when the connection is up, the
		/// interaction is not disconnected and its transfer capability is valid.
		/// </summary>
		private bool VerifyIntcTransfer( Interaction intc )
		{
			if ( !ConnManager.Up )
				return false;

			IntcHelpers IntCheck = new IntcHelpers( ConnManager.Interactions );

			if ( !IntCheck.IsDisconnected( intc ) &&
						IntCheck.IsValidCapability( intc, (int)InteractionCapabilities.Transfer ) )
			{
				return true;
			}

			return false;
		}



		/// <summary>
		/// Handles the DragDrop event of the ContactControl control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
		private void ContactControl_DragDrop( object sender, DragEventArgs e )
		{
			using ( ScopeTrace ctx = TraceTopics.Directory.scope( "ContactControl_DragDrop" ) )
			{
				try
				{
					// Obtain the intc that was dragged
					Interaction intcDragged = e.Data.GetData( "PELMEDEX.ThinClient.Interaction" ) as Interaction;
					// The queue name is optional drag data and may be null; it is passed unchanged
					// to the wrap-up check and the transfer menu.
					string queueName = e.Data.GetData( "ScopedQueueName" ) as string;

					if ( intcDragged != null )
					{
						TraceTopics.Directory.status( "Interaction {} drag dropped on contact control.", intcDragged.ID );

						ContactEntry entry = null;
						SpeedDialContact sdc = null;

						// Get the target host where the user dropped the cell
						if ( _directory != null )
						{
							TraceTopics.Directory.status( "Obtaining ContactEntry from DirectoryControl" );

							Point clientPoint =
								_directory.DirectoryDataGridView.PointToClient( new Point( e.X, e.Y ) );

							// The drop point is hit tested again here rather than read from
							// CurrentCell.
							entry = _directory.GetContactEntryAtPoint( clientPoint );

						}
						else if ( _speeddial != null )
						{
							TraceTopics.Directory.status( "Obtaining ContactEntry from SpeedDialControl" );

							sdc = _speeddial.GetSpeedDialContact( e );
							if ( sdc != null )
							{
								TraceTopics.Directory.status( "SpeedDialContact returned was not null.  Getting ContactEntry from SpeedDialContact control." );
								entry = sdc.ContactEntry;
							}
						}

						if ( entry != null )
						{
							TraceTopics.Directory.status( "Retrieved ContactEntry '{}' (UserID='{}')", entry.DisplayName, entry.UserId );
						}
						else
						{
							TraceTopics.Directory.warning( "No ContactEntry retrieved." );
						}

						// The flag comes from the last drag-over verification, and transfer
						// capability is checked again because the interaction's state may have
						// changed since then.
						if ( !_bShowMenu && VerifyIntcTransfer( intcDragged ) )
						{
							DirectoryPhoneNumber defaultPhoneNumber =
								entry.GetDefaultPhoneNumber();
							string dialstring = defaultPhoneNumber.DialString;
							string displayString = defaultPhoneNumber.DisplayString;

							// When the dial string is empty, nothing is transferred and no menu is
							// shown.
							if ( dialstring.Length > 0 )
							{
								// The transfer goes ahead unless the confirm setting exists, reads
								// as true and the user answers No; a missing setting means no
								// prompt.
								bool bGo = true;
								string confirmFlag;
								// Confirm the blind transfer only if confirmation setting is on
								if ( ConnManager.UserSettings.UserSettingsGetValue( UserSettings.CONFIRM_DRAG_DROP, out confirmFlag ) )
									if ( UserSettings.IsValueTrue( confirmFlag, false ) )
									{
										string title = Localization.LoadString( "TRANSFER_CONFIRM_TITLE" );

										IntcHelpers IntCheck = new IntcHelpers( ConnManager.Interactions );
										string fromName = IntCheck.GetIdentifier( intcDragged );
										string toName = entry.GetDisplayableIdentifier();
										string message = String.Format( Localization.LoadString( "TRANSFER_MESSAGE" ),
											fromName,
											toName,
											displayString );

										if ( DialogResult.No == LocalizedMessageBox.Show(
																PrimeForm.Form,
																message,
																title,
																MessageBoxButtons.YesNo,
																MessageBoxIcon.Question ) )
										{
											bGo = false;
										}
										TraceTopics.Directory.note( "ContactDragDrop.ContactControl_DragDrop confirming action user intc:{} value:{}", intcDragged, bGo );
									}

								if ( bGo )
								{
									WorkgroupDetails wrapupData = default( WorkgroupDetails );
									IntcHelpers wrapupHelpers = new IntcHelpers( ConnManager.Interactions );
									// When the interaction needs wrap-up, the common wrap-up form
									// is shown before the transfer starts; intcDragged is passed
									// by ref, so the check may replace it.
									if ( WrapupCodeHelper.IsValidForWrapup( out wrapupData,
																			ref intcDragged,
																			wrapupHelpers,
																			queueName,
																			false,
																			true ) )
									{
										WrapupCodeForm.ShowCommonForm( intcDragged, wrapupData, queueName, true );
									}


									// Now do the blind transfer
									TraceTopics.Directory.note( "ContactDragDrop.ContactControl_DragDrop blind transfer intc:{} to {}",
										intcDragged,
										dialstring );
									// The transfer is started whatever happened in the wrap-up
									// form, and the effect is then set to Move.
									ConnManager.Interactions.BeginBlindTransfer( intcDragged, dialstring, null, null );

									e.Effect = DragDropEffects.Move;
								}
							}
						}
						else if ( entry != null )
						{
							Point mousePosition = new Point( e.X, e.Y );
							Rectangle rect;
							int topOfScreen = e.Y;

							// Calculate the menu position
							if ( _directory != null )
							{
								// The anchor is the display rectangle of the current row's first
								// column, which VerifyDrag set while hovering.
								rect = _directory.DirectoryDataGridView.GetCellDisplayRectangle( 0, _directory.DirectoryDataGridView.CurrentCell.RowIndex, true );
								mousePosition = _directory.DirectoryDataGridView.PointToClient( mousePosition );
								topOfScreen = _directory.DirectoryDataGridView.Top + 2;
							}
							else if ( sdc != null )
							{
								rect = sdc.DisplayRectangle;
								mousePosition = sdc.PointToClient( mousePosition );
								topOfScreen = sdc.Top + 2;
							}
							else
							{
								// Fallback anchor of 150 by 25 at the raw drop point, used when no
								// anchor rectangle can be taken from either host.
								rect = new Rectangle( e.X, e.Y, 150, 25 );
							}

							// Show the menu
							e.Effect = DragDropEffects.Copy;
							// Example: pointer client X 85, row rectangle Top 40 and Height 22,
							// grid Top 60 gives topOfScreen 62 and a menu at (95, 124), just below
							// the row and offset by the grid's position in its parent.
							mousePosition = new Point( mousePosition.X + 10, rect.Top + rect.Height + topOfScreen );

							if ( _directory != null )
							{
								// The menu is shown with the host control as the reference for the
								// computed position.
								TransferMenu transferMenu = new TransferMenu( _directory, entry, intcDragged, queueName );
								transferMenu.Show( _directory, mousePosition );
							}
							else
							{
								TransferMenu transferMenu = new TransferMenu( _speeddial, entry, intcDragged, queueName );
								transferMenu.Show( _speeddial, mousePosition );
							}

                        }
					}
				}
				catch ( Exception ex )
				{
					TraceTopics.Directory.exception( ex, "Exception caught processing ContactDragDrop's DragDrop handler." );
				}
			}
		}

		/// <summary>
		/// Both enter and over verify again so the effect and the blind-or-menu flag follow the
		/// pointer from contact to contact.
		/// </summary>
		private void ContactControl_DragEnter( object sender, DragEventArgs e )
		{
			VerifyDrag( e );
		}

		private void ContactControl_DragOver( object sender, DragEventArgs e )
		{
			VerifyDrag( e );
		}

		/// <summary>
		/// Perform cleanup actions.  Prefer to call this method in instances where the garbage 
		/// collector may not clean up in a timely manner.
		/// </summary>
		public void Dispose()
		{
			// Unhooks the same three handlers from whichever host is set and clears both fields; a
			// later call finds both null and only traces.
			using ( ScopeTrace ctx = TraceTopics.Directory.scope( "ContactDragDrop.Dispose" ) )
			{
				try
				{
					if ( _directory != null && _directory.DirectoryDataGridView != null )
					{
						TraceTopics.Directory.note( "Unhooking drag event handlers from directoy control." );
						_directory.DirectoryDataGridView.DragDrop -= ContactControl_DragDrop;
						_directory.DirectoryDataGridView.DragEnter -= ContactControl_DragEnter;
						_directory.DirectoryDataGridView.DragOver -= ContactControl_DragOver;
					}
					_directory = null;

					if ( _speeddial != null )
					{
						TraceTopics.Directory.note( "Unhooking drag event handlers from speed dial control." );
						_speeddial.DragDrop -= ContactControl_DragDrop;
						_speeddial.DragEnter -= ContactControl_DragEnter;
						_speeddial.DragOver -= ContactControl_DragOver;
					}
					_speeddial = null;
				}
				catch ( Exception ex )
				{
					TraceTopics.Directory.exception( ex, "Exception caught cleaning up ContactDragDrop" );
				}
			}
		}
	}
}
