using System.Runtime.InteropServices;

namespace PELMEDEX.Integrations.GreatPlains
{
	/// <summary>
	/// Dual interface so COM clients can bind either early through the vtable or late through
	/// IDispatch.
	/// </summary>
	[ InterfaceType(ComInterfaceType.InterfaceIsDual) ]
	public interface ICallControl
	{
		// Execute a command. Currently only 'DialWindow'
		void PerformAction(string p_Command);
		
		// Set the callback
		void RegisterCallback(object p_Callback);
		
		//Get the value from the current call
		string QueryCurrentCallAttribute(string p_AttributeName);
	}

}
