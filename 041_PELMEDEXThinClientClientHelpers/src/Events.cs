namespace PELMEDEX.ThinClient.ClientHelpers
{
	/// <summary>
	/// Contains constants for common events.
	/// </summary>
	public static class Events
	{
		/// <summary>
		/// Contains constants for toast popup related events.
		/// </summary>
		public static class Toast
		{
			/// <summary>
			/// The event that is fired when the client is popping a new toast notification.
			/// </summary>
			public static string PoppingToast
			{
				// Subscribers match on this exact string, so changing it breaks every listener.
				get
				{
					return "event:Toaster.PoppingToast";
				}
			}
		}
	
		/// <summary>
		/// Contains constants for interactions related events.
		/// </summary>
		public static class Interactions
		{
			/// <summary>
			/// The event that is fired when a client drags an item.
			/// </summary>
			public static string ItemDrag
			{
				// These names are compared as strings by publishers and subscribers of
				// drag-and-drop events, so they must stay identical on both sides.
				get
				{
					return "event:Interactions.ItemDrag";
				}
			}

			/// <summary>
			/// The event that is fired when the object dragged by the client is dragged into a control.
			/// </summary>
			public static string DragEnter
			{
				get
				{
					return "event:Interactions.DragEnter";
				}
			}
			
			/// <summary>
			/// The event that is fired when the mouse moves over the control.
			/// </summary>
			public static string DragOver
			{
				get
				{
					return "event:Interactions.DragOver";
				}
			}
			
			/// <summary>
			/// The event that is fired when the object is dropped on a control.
			/// </summary>
			public static string DragDrop
			{
				get
				{
					return "event:Interactions.DragDrop";
				}
			}

			/// <summary>
			/// The event that is fired when an allowed effect for a drag and drop is queried.
			/// </summary>
			public static string GetAllowedEffects
			{
				get
				{
					return "event:Interactions.GetAllowedEffects";
				}
			}
		}


		/// <summary>
		/// Contains constants for process automation related events.
		/// </summary>
		public static class ProcessAutomation
		{
			/// <summary>
			/// The event that is fired when a client wants to view a business process.
			/// </summary>
			public static string ViewProcessDetails
			{
				// Process-automation event names follow the same "event:Area.Name" pattern and
				// must stay stable for their subscribers.
				get
				{
					return "event:ProcessAutomation.ViewProcessDetails";
				}
			}

			/// <summary>
			/// The event that is fired when a client wants to associate a business process with an interaction.
			/// </summary>
			public static string AssociateProcess
			{
				get
				{
					return "event:ProcessAutomation.AssociateProcess";
				}
			}

			/// <summary>
			/// The event that is fired when a client wants to disassociate a business process with an interaction.
			/// </summary>
			public static string DisassociateProcess
			{
				get
				{
					return "event:ProcessAutomation.DisassociateProcess";
				}
			}

			/// <summary>
			/// The event that is fired when a client wants to launch a business process.
			/// </summary>
			public static string LaunchProcess
			{
				get
				{
					return "event:ProcessAutomation.LaunchProcess";
				}
			}
		}
	}
}
