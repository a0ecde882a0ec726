/*
 * Signature of handlers for the Startup event of FrameworkContext.
 */
namespace PELMEDEX.ThinFax.Framework
{
	public delegate void StartupEventHandler(object sender, StartupEventArgs e);
}
