/*
 * Creates the call history dock page on request, returning a new InteractionHistoryDirectory when
 * the given page description matches that page's description and null otherwise.
 */
using System;
using PELMEDEX.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.PlugIn.History
{
	//-------------------------------------------------------------------------
	// PELMEDEX.ThinClient.PlugIn.History::HistoryPageFactory::HistoryPageFactory
	//-------------------------------------------------------------------------
	public class HistoryPageFactory : ADockPageFactory
	{
		//--------------------------------------------------------
		// PELMEDEX.ThinClient.PlugIn.History::HistoryPageFactory::Create
		// 
		//--------------------------------------------------------
		public override DockPage Create( PageDescription pd )
		{
			using ( ScopeTrace trcScope = TraceTopics.InteractionHistory.scope( "HistoryPageFactory::Create" ) )
			{
				try
				{
					DockPage newPage = null;

					// Any other description leaves newPage null, so unknown pages yield null
					// without an error.
					if ( pd.Equals( InteractionHistoryDirectory.Description ) ) 
					{
						TraceTopics.InteractionHistory.note( "Creating call history page.  Found a PageDescription match for Page Description ( Category='{}', PageID='{}' )", pd.Category, pd.PageID );

						newPage = new InteractionHistoryDirectory();
					} // END if the description matches

					return newPage;
				} // END try
				catch ( System.Exception e )
				{
					TraceTopics.InteractionHistory.exception( e, "Excetpion caught in HistoryPageFactory::Create" );
				} // END catch

				// Reached only when the comparison or the page construction throws; the exception
				// is traced and null is returned instead of propagating.
				return null;
			} // End scope
		}
	}
}
