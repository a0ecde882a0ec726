/*
 * Four internal choices for saving an e-mail, alone or together with send and close.
 */
namespace PELMEDEX.ThinClient.Interactions
{
	internal enum EmailSaveOptions
	{
		SaveOnly = 0,
		Save_Close = 1,
		Save_Send = 2,
		Save_Send_Close = 3
	}
}
