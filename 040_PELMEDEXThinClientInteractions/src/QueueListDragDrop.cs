using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Services;

namespace PELMEDEX.ThinClient.Interactions
{

internal class QueueListDragDrop : IDisposable
{
	protected QueueListView				_listview;
	protected ContextMenu				_menu;
	protected ConsultTransferMenuItem	_menuitemConsultTransfer;
	protected ConferenceMenuItem		_menuitemConference;
	protected AddToConferenceMenuItem	_menuitemAddToConference;
	protected IEventBroker 				_EventBroker;
	private static int					_traceCount;

	public QueueListDragDrop(QueueListView listview)
	{
		_listview = listview;
		_listview.AllowDrop = true;
		_listview.DragEnter += new DragEventHandler(DragEnter);
		_listview.DragOver += new DragEventHandler(DragOver);
		_listview.DragLeave += new EventHandler(DragLeave);
		_listview.DragDrop += new DragEventHandler(DragDrop);
		_listview.ItemDrag += new ItemDragEventHandler(ItemDrag);

		// build context menu
		_menu = new ContextMenu();
		_menuitemConsultTransfer = new ConsultTransferMenuItem();
		_menuitemConference = new ConferenceMenuItem();
		_menuitemAddToConference = new AddToConferenceMenuItem();
		_menu.MenuItems.Add(_menuitemConsultTransfer);
		_menu.MenuItems.Add(_menuitemConference);
		_menu.MenuItems.Add(_menuitemAddToConference);

		_EventBroker = ServiceLocator.Current.GetInstance<IEventBroker>();

		if (_EventBroker == null)
			throw new NullReferenceException();
	}
	
	public void Dispose()
	{
		_listview.DragEnter -= new DragEventHandler(DragEnter);
		_listview.DragOver -= new DragEventHandler(DragOver);
		_listview.DragLeave -= new EventHandler(DragLeave);
		_listview.DragDrop -= new DragEventHandler(DragDrop);
		_listview.ItemDrag -= new ItemDragEventHandler(ItemDrag);

		_listview = null;
	}
	
	private void DragEnter(object sender, DragEventArgs e)
	{
		/* Start the Effect spy */
		if (IsMyInteractions(_listview.ScopedQueueName))
		{
			_EventBroker.Raise(Events.Interactions.DragEnter, this, e);
		}
		/* End the Effect spy */

		VerifyDrag(e);
#if TRACE
		Trace.WriteLine( _traceCount + " DragEnter: " + e.Effect.ToString());
		_traceCount++;
#endif
	}
	
	private void DragOver(object sender, DragEventArgs e)
	{
		/* Start the Effect spy */
		if (IsMyInteractions(_listview.ScopedQueueName))
		{
			Point listViewPoint = _listview.PointToClient(new Point(e.X, e.Y));
			QueueListItem item = _listview.GetItemAt(listViewPoint.X, listViewPoint.Y) as QueueListItem;
			
			if (null != item)
			{
				_EventBroker.Raise(Events.Interactions.DragOver, this, new DragEventArgsWithTarget(e, item.ID));
			}
		}
		/* End the Effect spy */

		VerifyDrag(e);
#if TRACE
		Trace.WriteLine( _traceCount + " DragOver: " + e.Effect.ToString());
		_traceCount++;
#endif
	}

	private QueueListItem	_lastDraggedOver = null;
	private void DragLeave(object sender, EventArgs e)
	{
		if (_lastDraggedOver != null)
		{
			_lastDraggedOver.HighlightRect = false;
			_lastDraggedOver = null;
		}
		_iLastKeyState = 0;
	}

	private bool IsMyInteractions(string queueName)
	{
		return queueName.Equals("System Queue:" + ConnManager.Connection.UserId, StringComparison.Ordinal);
	}

	private void DragDrop(object sender, DragEventArgs e)
	{
		DrawDragRect( null);

		if( ConnManager.Up)
		{
			/* Start the Effect spy */
			if (IsMyInteractions(_listview.ScopedQueueName))
			{
				Point listViewPoint = _listview.PointToClient(new Point(e.X, e.Y));
				QueueListItem item = _listview.GetItemAt(listViewPoint.X, listViewPoint.Y) as QueueListItem;
				
				if (null != item)
				{
					_EventBroker.Raise(Events.Interactions.DragDrop, this, new DragEventArgsWithTarget(e, item.ID));
				}
			}
			/* End the Effect spy */

			IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
			
			Interaction intcDropped = e.Data.GetData( "PELMEDEX.ThinClient.Interaction") as Interaction;
			QueueListItem targetItem = GetQueueListItemAt( e.X, e.Y);

			if( intcDropped != null && targetItem != null)
			{
				Interaction intcTarget = targetItem.ID;
				if( intcTarget.Equals( intcDropped) == false)
				{
					switch( _iLastKeyState)
					{
						case 1:// Ctrl
						{
							// First check for conferencing
							if( intcHelpers.CanConference(intcTarget, intcDropped))
							{
								string interactionType;
								ConnManager.Interactions.QueryWatchedAttribute( intcDropped, "Eic_ObjectType", out interactionType);
								ConnManager.Interactions.BeginMakeNewConference( interactionType, new AsyncCallback( NewConfComplete), new Interaction[]{intcDropped, intcTarget}, new Interaction[]{intcDropped, intcTarget});
								e.Effect = DragDropEffects.Move;
							}
							else
							{
								// check if we can add this interaction to an existing conference
								if( intcHelpers.CanAddToConference(intcTarget, intcDropped))
								{
									// if target is already a conference
									string sInteractionType;
									ConnManager.Interactions.QueryWatchedAttribute( intcDropped, "Eic_ObjectType", out sInteractionType);
									string sConfId;
									ConnManager.Interactions.QueryWatchedAttribute( intcTarget, "Eic_ConferenceId", out sConfId);
									Int32 iConfId = (Int32)UInt32.Parse(sConfId);
									ConnManager.Interactions.BeginConferenceAddParties( sInteractionType, iConfId, new AsyncCallback(AddToConfComplete), new Interaction[]{intcDropped, intcTarget}, intcDropped);
									e.Effect = DragDropEffects.Copy;
								}
							}
							break;
						}
	
						case 2:// Shift
						{
							e.Effect = DragDropEffects.Move;

							Point ptMenu = new Point(e.X,e.Y);
							ptMenu = _listview.PointToClient(ptMenu);
							_menuitemConsultTransfer.Update(intcDropped, intcTarget);
							_menuitemConference.Update(intcDropped, intcTarget);
							_menuitemAddToConference.Update(intcDropped, intcTarget);
							_menu.Show(_listview, ptMenu);
							break;
						}
					}// end switch
				}
			} 
		}
	}

	// called after the conference has been created
	// finish conference setting up here
	private void NewConfComplete( IAsyncResult result)
	{
		try
		{
			Interaction[] intcArray = result.AsyncState as Interaction[];
			Int32 iConfId;
			if( ConnManager.Interactions.EndMakeNewConference( out iConfId, result))
			{
				TraceTopics.Interactions.verbose("QueueListDragDrop.NewConfComplete draggedIntc:{} targetIntc:{}, confId:{}", intcArray[0], intcArray[1], DataConverters.ToUInt(iConfId));
			}
			else
			{
				TraceTopics.Interactions.warning("QueueListDragDrop.NewConfComplete draggedIntc:{} targetIntc:{} error:{}", intcArray[0], intcArray[1], ConnManager.Session.GetLastErrorText());
			}
		}
		catch( Exception e)
		{
			TraceTopics.Interactions.exception(e, "QueueListDragDrop.NewConfComplete");
		}
	}

	private void AddToConfComplete( IAsyncResult result)
	{
		try
		{
			Interaction[] summaries = result.AsyncState as Interaction[];
			Int32 iConfId;
			if( ConnManager.Interactions.EndConferenceAddParties( out iConfId, result))
			{
				TraceTopics.Interactions.verbose("QueueListDragDrop.AddToConfComplete draggedIntc:{} targetIntc:{}, confId:{}", summaries[0], summaries[1], DataConverters.ToUInt(iConfId));
			}
			else
			{
				TraceTopics.Interactions.warning("QueueListDragDrop.AddToConfComplete draggedIntc:{} targetIntc:{} error:{}", summaries[0], summaries[1], ConnManager.Session.GetLastErrorText());
			}
		}
		catch( Exception e)
		{
			TraceTopics.Interactions.exception(e, "QueueListDragDrop.AddToConfComplete");
		}
	}

	// prevent accidental dragdrop effect
	private bool VerifyDrag(DragEventArgs e)
	{
		bool bValidEffect = false;

		_iLastKeyState = e.KeyState;

		// If no Client, Interaction or Engine or QueueListItems
		if( ConnManager.Up)
		{
			IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
			
			Interaction intcDropped = e.Data.GetData( "PELMEDEX.ThinClient.Interaction") as Interaction;
			QueueListItem targetItem = GetQueueListItemAt( e.X, e.Y);
			DrawDragRect( targetItem);

			if( intcDropped != null && targetItem != null)
			{
				Interaction intcTarget = targetItem.ID;
				if( intcTarget.Equals( intcDropped))
				{
					e.Effect = DragDropEffects.None;
				}
				else
				{
					switch( e.KeyState)
					{
						case 1:// Ctrl
						{
							// First check for conferencing
							if( intcHelpers.CanConference( intcTarget, intcDropped))
							{
								e.Effect = DragDropEffects.Move;
								bValidEffect = true;
								break;
							}

							// check if we can add this interaction to an existing conference
							if( intcHelpers.CanAddToConference(intcTarget, intcDropped))
							{
								e.Effect = DragDropEffects.Copy;
								bValidEffect = true;
								break;
							}

							e.Effect = DragDropEffects.None;
							break;
						}

						case 2:// Shift
						{
							// show menu
							e.Effect = DragDropEffects.Move;
							bValidEffect = true;
							break;
						}
					}// end switch
				}
			}
		}

		return( bValidEffect);
	}

	private int _iLastKeyState;

	private QueueListItem GetQueueListItemAt(int iX, int iY)
	{
		Point pt = new Point(iX, iY);
		pt = _listview.PointToClient(pt);
		QueueListItem targetItem = _listview.GetItemAt(pt.X, pt.Y) as QueueListItem;
		return( targetItem);
	}

	private void DrawDragRect(   QueueListItem p_item)
	{
		if( _lastDraggedOver == p_item)
			return;

		if( _lastDraggedOver != null)
		{
			if( _lastDraggedOver.ListView == null)
				_lastDraggedOver = null;
			else
				_lastDraggedOver.HighlightRect = false;
		}

		if( p_item != null)
		{
			_lastDraggedOver = p_item;
			_lastDraggedOver.HighlightRect = true;
		}
	}

	private void ItemDrag(object sender, ItemDragEventArgs e)
	{
		// Ask the interested parties for additional allowed drag effects
		ItemDragEventArgsWithDragDropEffects args = new ItemDragEventArgsWithDragDropEffects(e.Button, e.Item);
			
		_EventBroker.Raise(Events.Interactions.GetAllowedEffects, this, args);

		QueueListItem item = _listview.FocusedItem as QueueListItem;
		if (null != item)
		{
			DataObject dataObj = new DataObject("PELMEDEX.ThinClient.Interaction", item.ID);
			dataObj.SetData("ScopedQueueName", _listview.ScopedQueueName);

			DragDropEffects allowedEffects = DragDropEffects.Copy | DragDropEffects.Move;
			if (args.DragDropEffects != DragDropEffects.None)
				allowedEffects |= args.DragDropEffects;

			DragDropEffects	resultEffect = _listview.DoDragDrop(dataObj, allowedEffects);

			TraceTopics.Interactions.note( "QueueListDragDrop.ItemDrag effect:{}", resultEffect);
		}
	}

	#region drag menu
	protected abstract class DragMenuItem : MenuItem
	{
		protected string		_strLabel;
		protected string		_strLabelEx;
		protected Interaction	_intcDragged;
		protected Interaction	_intcOver;

		protected DragMenuItem() : base(){}

		abstract protected bool IsValidAction( Interaction p_intcDragged, Interaction p_intcOver);
		public virtual void Update( Interaction p_intcDragged, Interaction p_intcOver)
		{
			_intcDragged = null;
			_intcOver = null;
			Text = _strLabel;
			Enabled = false;
			if( IsValidAction( p_intcDragged, p_intcOver))
			{
				Enabled = true;
				_intcDragged = p_intcDragged;
				_intcOver = p_intcOver;

				IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
				string strX = intcHelpers.GetIdentifier(_intcDragged);
				string strY = intcHelpers.GetIdentifier(_intcOver);
				if (strX.Length > 0 || strY.Length > 0)
				{
					Text = string.Format( _strLabelEx, strX, strY);
				}
			}
		}
	}

	protected class ConsultTransferMenuItem : DragMenuItem
	{
		private const int ConsultTransferCapability = 1;

		public ConsultTransferMenuItem() : base()
		{
			_strLabel = Localization.LoadString("DRAG_MENU_ITEM_TRANSFER");
			_strLabelEx = Localization.LoadString("DRAG_MENU_ITEM_TRANSFER_EX");
			Text = _strLabel;
		}

		protected override void OnClick(EventArgs e)
		{
			if( IsValidAction( _intcDragged, _intcOver))
			{
				ConnManager.Interactions.BeginConsultTransfer( _intcDragged, _intcOver, null, null);
			}

			base.OnClick (e);
		}

		protected override bool IsValidAction(Interaction intcX, Interaction intcY)
		{
			bool bValid = false;

			if( intcX != null && intcY != null)
			{
				if( ConnManager.Up)
				{
					IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
					if( intcHelpers.IsValidCapability( intcX, ConsultTransferCapability) &&
						intcHelpers.IsValidCapability( intcY, ConsultTransferCapability))
					{
						bValid = true;
					}
				}
			}

			return( bValid);
		}
	}

	protected class ConferenceMenuItem : DragMenuItem
	{
		public ConferenceMenuItem() : base()
		{
			_strLabel = Localization.LoadString("DRAG_MENU_ITEM_CONFERENCE");
			_strLabelEx = Localization.LoadString("DRAG_MENU_ITEM_CONFERENCE_EX");
			Text = _strLabel;
		}

		protected override bool IsValidAction(Interaction intcX, Interaction intcY)
		{
			bool bValid = false;

			if( intcX != null && intcY != null)
			{
				if( ConnManager.Up)
				{
					IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
					bValid = intcHelpers.CanConference( intcX, intcY);
				}
			}

			return( bValid);
		}

		protected override void OnClick(EventArgs e)
		{
			string sInteractionType;
			if( IsValidAction( _intcDragged, _intcOver) &&
				ConnManager.Interactions.QueryWatchedAttribute( _intcDragged, "Eic_ObjectType", out sInteractionType))
			{
				ConnManager.Interactions.BeginMakeNewConference( sInteractionType, null, null, new Interaction[]{_intcDragged, _intcOver});
			}

			base.OnClick (e);
		}
	}

	protected class AddToConferenceMenuItem : DragMenuItem
	{
		public AddToConferenceMenuItem() : base()
		{
			_strLabel = Localization.LoadString("DRAG_MENU_ITEM_ADD_TO_CONFERENCE");
			_strLabelEx = Localization.LoadString("DRAG_MENU_ITEM_ADD_TO_CONFERENCE_EX");
			Text = _strLabel;
		}
		protected override bool IsValidAction(Interaction intcX, Interaction intcY)
		{
			bool bValid = false;

			if( intcX != null && intcY != null)
			{
				if( ConnManager.Up)
				{
					IntcHelpers intcHelpers = new IntcHelpers(ConnManager.Interactions);
					bValid = intcHelpers.CanAddToConference( intcY, intcX);
				}
			}

			return( bValid);
		}

		protected override void OnClick(EventArgs e)
		{
			string sInteractionType;
			string sConfId;

			// if target is already a conference
			if( IsValidAction( _intcDragged, _intcOver) &&
				ConnManager.Interactions.QueryWatchedAttribute( _intcDragged, "Eic_ObjectType", out sInteractionType) &&
				ConnManager.Interactions.QueryWatchedAttribute( _intcOver, "Eic_ConferenceId", out sConfId))
			{
				try
				{
					Int32 iConfId = (Int32) UInt32.Parse( sConfId);
					ConnManager.Interactions.BeginConferenceAddParties( sInteractionType, iConfId, null, null, _intcDragged);
				}
				catch
				{
				}
			}

			base.OnClick (e);
		}
	}
	#endregion// drag menu
}// end of class QueueListDragDrop

}
