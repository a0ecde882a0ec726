using System;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.ThinClient.Services;
using PELMEDEX.ThinClient.Resources;



namespace PELMEDEX.ThinClient.Interactions 
{
	/// <summary>
	/// An abstract ACTION class to provide a common override mechanism.
	/// </summary>
	/// <remarks>Integrated into the ACTIONS framework of the UIHelper.</remarks>
	public abstract class InteractionAction : PELMEDEX.ThinClient.Common.Action 
	{

        private PELMEDEX.ThinClient.Services.IEventBroker m_EventBroker = null;
        protected IEventBroker EventBroker
        {
            get { return m_EventBroker; }
        }


		// Setup some common objects
		private Interaction _interaction = null;

        public InteractionAction()
        {
            if( ProcessInfo.RunningInOutlookClient() == ProcessInfo.RIPResult.NO )
                ShowShortcut = false;
            
            m_EventBroker = ServiceLocator.Current.GetInstance<PELMEDEX.ThinClient.Services.IEventBroker>();
            if (m_EventBroker == null)
            {
                // Every action needs the event broker, so construction fails without one.
                throw new NullReferenceException();
            }
        }

        protected internal void SetImage(eActnType type)
        {
            Image24 = ActionIcons.GetImage(type, eActnSize.e24);
        }

		public PELMEDEX.ThinClient.Interaction Interaction 
		{
			get 
			{ 
				return _interaction; 
			}
			
		}

        private string _scopedQueueName = "";
		public string ScopedQueueName 
		{
			get 
			{ 
				return _scopedQueueName; 
			}
		}

		public virtual void SetInteractionAndQueue(
			PELMEDEX.ThinClient.Interaction interaction,
			string scopedQueueName) 
		{

			_interaction = interaction;
			_scopedQueueName = scopedQueueName;
			// Update runs before sub-actions get the new interaction, so it must not rely on their
			// state.
			Update();
			// See if this action has any subactions.
			// If so, go ahead and setup their queue and interaction also.
			if (SubActions != null) 
			{
				foreach (PELMEDEX.ThinClient.Common.Action action in SubActions) 
				{

					InteractionAction ia = action as InteractionAction;
					if (ia != null) 
					{
						// Only sub-actions that are InteractionActions are passed on, recursively
						// down the tree.
						ia.SetInteractionAndQueue(interaction, scopedQueueName);
					}

				}

			}

		}

        /// <summary>
        /// Allows for derived actions to implement more specific update logic.
        /// </summary>
		public virtual void Update() 
		{
		}

	}

}
