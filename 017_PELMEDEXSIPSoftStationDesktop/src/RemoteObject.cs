/*
 * Remoting object shared between instances; a PopOtherInstance call raises the static Pop event in
 * the hosting process, with null event data.
 */
using System;
using System.Runtime.Remoting.Lifetime;

namespace PELMEDEX.SIPSoftStation.Desktop
{
	public class RemoteObject : System.MarshalByRefObject
    {
        public static event EventHandler Pop;

        public bool IExist()
        {
            return true;
        }

        public void PopOtherInstance()
        {
            if (Pop != null)
            {
                Pop(this, null);
            }
        }

    }
}
