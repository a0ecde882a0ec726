/*
 * Sets up the InteractionHistory trace topic that the plug-in's code logs through. The TraceTopics
 * static constructor installs the default trace sinks before any caller gets the topic through
 * InteractionHistory, and the single shared topic object reports the handle registered for that
 * topic name.
 */
namespace PELMEDEX.ThinClient.PlugIn.History
{
	//-------------------------------------------------------------------------
	// PELMEDEX.ThinClient.PlugIn.History::TraceInteractionHistoryTopic : TopicTracer
	//-------------------------------------------------------------------------
  
	public class TraceInteractionHistoryTopic : TopicTracer
	{
	  /// <summary>
	  /// Registered once, when the class is first used; every instance returns this same handle.
	  /// </summary>
	  public static int hdl = I3Trace.initialize_topic( "InteractionHistory" );
	  public override int get_handle() { return hdl; }
	} // End TraceInteractionHistoryTopic class

    //---------------------------------------------------------------------------
    // PELMEDEX.ThinClient.PlugIn.History::TraceTopics
    //---------------------------------------------------------------------------
    
    public static class TraceTopics
    {
        static TraceTopics()
        {
        Init();
        }

		//-----------------------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::TraceTopics::Init
		//-----------------------------------------------------------------------

        public static void Init()
        {
            // The _Init flag keeps repeated Init calls, whether explicit or from the static
            // constructor, from installing the default sinks more than once.
            if(!_Init)
            {
                I3Trace.initialize_default_sinks();
                _Init = true;
            }
        }
    
		//-----------------------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::TraceTopics::InteractionHistory
		//-----------------------------------------------------------------------

		public static TraceInteractionHistoryTopic InteractionHistory 
		{ 
			get 
			{
				return TraceTopics._InteractionHistory; 
			} 
		}

		//-----------------------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::TraceTopics Variables
		//-----------------------------------------------------------------------
    
        private static bool _Init = false; 
		/// <summary>
		/// Creates the one topic instance that InteractionHistory returns to all callers.
		/// </summary>
		private static TraceInteractionHistoryTopic _InteractionHistory = new TraceInteractionHistoryTopic();
    }
}
