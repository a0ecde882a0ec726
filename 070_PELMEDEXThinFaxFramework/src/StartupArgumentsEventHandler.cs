/*
 * Signature of handlers for the StartupArguments event of FrameworkContext.
 */
namespace PELMEDEX.ThinFax.Framework
{
	public delegate void StartupArgumentsEventHandler(object sender, StartupArgumentsEventArgs e);
}
