namespace PELMEDEX.ThinClient.ClientHelpers
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Places calls to numbers shown in the client (a contact's number and extension) through the
	/// session's IInteractions service.
	/// </summary>
	public static class DiallingHelper
	{
		/// <summary>
		/// Dials an external number with its extension. The extension is dialled after the call
		/// connects when autoDialExtension is set, otherwise the caller dials it by hand; see
		/// Directory.BuildWholeNumber.
		/// </summary>
		/// <param name="outsideLineId">The outside line the call is placed on (traced; the call goes out
		/// through the user's station).</param>
		/// <param name="parentForm">Shows the wait cursor while the call is placed; may be null.</param>
		/// <returns>True when the server placed the call.</returns>
		public static bool Dial( string external, string extension, int outsideLineId, bool autoDialExtension, Form parentForm )
		{
			string number = Directory.BuildWholeNumber( external, extension != null ? extension : string.Empty, autoDialExtension );
			if( number.Length == 0 )
			{
				TraceTopics.ClientHelpers.warning( "DiallingHelper.Dial no number to dial" );
				return false;
			}

			IInteractions interactions = ServiceLocator.Current != null ? ServiceLocator.Current.GetInstance<IInteractions>() : null;
			if( interactions == null )
			{
				throw new InvalidOperationException( "DiallingHelper.Dial: no IInteractions service to place the call." );
			}

			TraceTopics.ClientHelpers.note( "DiallingHelper.Dial {} on outside line {}", number, outsideLineId );
			Cursor before = parentForm != null ? parentForm.Cursor : null;
			if( parentForm != null ) parentForm.Cursor = Cursors.WaitCursor;
			try
			{
				Interaction call;
				return interactions.MakeCall( number, null, MakeCallParams.EnableRinging | MakeCallParams.AutoAnswer | MakeCallParams.StartMuted, out call );
			}
			finally
			{
				if( parentForm != null ) parentForm.Cursor = before;
			}
		}
	}
}
