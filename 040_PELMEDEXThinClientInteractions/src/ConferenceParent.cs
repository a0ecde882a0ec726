using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.Client.Common;

namespace PELMEDEX.ThinClient.Interactions
{
	/// <summary>
	/// A conference row whose participants are shown as ConferenceChild rows inserted below it
	/// while expanded.
	/// </summary>
	internal class ConferenceParent : QueueListItem
	{
		enum Expansion
		{
			eExpanded,
			eCollapsed,
			eIllegal
		}

		/// <summary>
		/// Starts illegal so the constructor's collapse always runs and sets a real state.
		/// </summary>
		Expansion _expansion = Expansion.eIllegal;

		// Holds all the child interaction ID's	
		ArrayList _aInteractions = new ArrayList();

		// Holds the child list items
		ArrayList _aQueueChildren = new ArrayList();

		public ConferenceParent( Interaction id, CallSecurityMode callSecurityMode )
			: base( id, callSecurityMode )
		{
			Expand( false );
		}

		/// <summary>
		/// Draw an expansion icon if the conference parent has children before
		/// we forward to QueueListItem.Draw
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		public override void Draw( Graphics g, Rectangle rect )
		{
			// The expansion glyph goes in the space left by ColumnZeroOffset before the base draw.
			if ( _expansion == Expansion.eExpanded )
			{
				ListView.SmallImageList.Draw( g, rect.X, rect.Y, ListView.RowImage( QueueListView.RowImages.eExpanded ) );
			}
			else if ( _aInteractions.Count > 0 )
			{
				ListView.SmallImageList.Draw( g, rect.X, rect.Y, ListView.RowImage( QueueListView.RowImages.eCollapsed ) );
			}

			// Forward
			base.Draw( g, rect );
		}

		///
		/// <summary>
		/// Expand/collapse
		/// </summary>
		///
		public void Expand( bool bExpand )
		{
			// Repeated expands would insert duplicate child rows, so they are ignored.
			if ( bExpand && _expansion == Expansion.eExpanded )
			{// already expanded
				return;
			}

			// Expanding with no children falls through to the collapse branch.
			if ( bExpand && _aInteractions.Count > 0 )
			{ // expand the children
				TraceTopics.Interactions.note( "ConferenceParent.Expand expanding intc:{}", ID );

				_expansion = Expansion.eExpanded;

				lock ( _aInteractions.SyncRoot )
				{
					foreach ( Interaction id in _aInteractions )
					{
						// Each insert goes to Index + 1, so children end up below the parent in
						// reverse order.
						InsertChild( id );
					}
				}
			}
			else
			{ // collapse the children
				TraceTopics.Interactions.note( "ConferenceParent.Expand collapsing intc:{}", ID );

				_expansion = Expansion.eCollapsed;

				lock ( _aQueueChildren.SyncRoot )
				{
					foreach ( ConferenceChild child in _aQueueChildren )
					{
						// Each child's toolstrip is removed before its row leaves the list.
						child.RemovingListItem();
						ListView.Items.Remove( child );
					}
				}

				_aQueueChildren.Clear();
			} // end else: collapsing
		}

		//-------------------------------------------------------------------------
		/// <summary> Remove child. </summary>
		public void RemoveChild( object p_ChildID )
		{
			// Removing the id first means the collapse below runs when this was the last child.
			_aInteractions.Remove( p_ChildID );

			lock ( _aQueueChildren.SyncRoot )
			{
				foreach ( QueueListItem child in _aQueueChildren )
				{
					if ( ( child.ID ).Equals( p_ChildID ) )
					{
						ListView.RemoveItem( child );
						_aQueueChildren.Remove( child );
						TraceTopics.Interactions.note( "ConferenceParent.RemoveChild parent:{} child:{}", ID, p_ChildID );
						break;
					}
				}
			}

			if ( _aInteractions.Count == 0 )
			{ // no more children, collapse
				Expand( false );
			}
		}

		//-------------------------------------------------------------------------
		/// <summary> Contains child - from addupdate call.. </summary>
		public bool ContainsChild( Interaction childID )
		{
			bool bContains;

			lock ( _aInteractions.SyncRoot )
			{
				bContains = _aInteractions.Contains( childID );
			}

			return bContains;
		}


		/// <summary>
		/// Set/Get cached values of the available attributes. If the item is active then
		/// also update the display with any changes.
		/// </summary>
		/// <param name="childID">an intc to associate with this parent if not already done so</param>
		public void AddUpdateChild( Interaction childID )
		{
			// The parent's own id also arrives here and is never a child.
			if ( childID.Equals( this.ID ) )
			{ // This is called regardless, need not do anything if id and item are the same
				return;
			}

			// Determine if this childID already exists and add it if it doesnt
			bool bAlreadyExists = false;

			lock ( _aInteractions.SyncRoot )
			{
				foreach ( object o in _aInteractions )
				{
					if ( o.Equals( childID ) )
					{
						bAlreadyExists = true;
						break;
					}
				}
			}

			if ( !bAlreadyExists )
			{ // add if not already there
				// Avoid potential deadlock (and eyesore).  If a conference child becomes disconnected,
				// there's no reason to add it.  Its going to be destroyed soon, and we don't want
				// to lock the interactions thread.
				if ( !Disconnected )
				{
					_aInteractions.Add( childID );
					if ( _expansion == Expansion.eExpanded )
					{
						InsertChild( childID );
					}
					TraceTopics.Interactions.note( "ConferenceParent.AddUpdateChild parent:{} child:{}", this.ID, childID );
				}
				else
				{
					TraceTopics.Interactions.note( "ConferenceParent.AddUpdateChild - not adding child because parent is disconnected parent:{} child:{}", this.ID, childID );
				}
			}
			else
			{ // its there, update values if we are expanded
				if ( _expansion == Expansion.eExpanded )
				{
					// find where the child belongs
					lock ( _aQueueChildren.SyncRoot )
					{
						foreach ( ConferenceChild child in _aQueueChildren )
						{
							if ( child.ID.Equals( childID ) )
							{
								// Null attribute names are passed on to the contact manager as
								// they stand.
								child.UpdateValues( null );

								// Update the selection if the child is selected
								if ( child.Selected )
								{
									// A selected child that changes updates the selection display.
									ListView.InvokeSelectionUpdate();
								}
								break;
							}
						} // end foreach intc in child list
					}
				} // end else: we are expanded
			} // end else: already contains it
		}

		//-------------------------------------------------------------------------
		/// <summary> Insert child after parent on queue. </summary>
		private void InsertChild( Interaction id )
		{
			ConferenceChild child = new ConferenceChild( id, this );
			_aQueueChildren.Add( child );
			// Placed right after the parent; the parent's Index must be current.
			ListView.AddItem( child, this.Index + 1, null );
		}


		public void ToggleExpansion()
		{
			if ( this._expansion == Expansion.eCollapsed )
			{
				Expand( true );
			}
			else
			{
				Expand( false );
			}
		}


		public override void UpdateValues( string[] attributeNames )
		{
			base.UpdateValues( attributeNames );
			// After disconnect all children are dropped and their rows removed.
			if ( Disconnected && _aInteractions.Count > 0 )
			{
				// Clear the children list
				Clear();
				TraceTopics.Interactions.note( "ConferenceParent.UpdateValues clearing children because its disconnected intc:{}", ID );
			}
		}

		/// <summary>
		/// Collapse all the children.  Remove them from the lists. This is called
			/// when disconnect happens
		/// </summary>
		public void Clear()
		{
			_aInteractions.Clear();
			Expand( false );
		}
	}
}
