/*
 * Contract for a monitor that is driven by two parameterless calls, Start and Stop.
 */
using System.Windows.Forms;

using PELMEDEX.IceLib;

using PELMEDEX.Interop.Windows;
using Microsoft.Win32;

namespace PELMEDEX.ThinClient.Interactions
{
	public interface IScreenPopMonitor
	{
		void Start();
		void Stop();
	}
}
