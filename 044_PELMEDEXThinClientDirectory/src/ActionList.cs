/*
 * Keeps a list of actions, reports whether any of them is enabled, and runs the first one that can
 * be performed, scanning in list order.
 */
using System;
using System.Collections.Generic;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.Directory
{
    public class ActionList : List<Common.Action>
    {
        public bool ActionEnabled
        {
            get
            {
                foreach (PELMEDEX.ThinClient.Common.Action act in this)
                {
                    if (act.Enabled)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Tests CanPerform rather than the Enabled flag that ActionEnabled checks, runs at most
        /// one action per call, and returns false for an empty list.
        /// </summary>
        public bool PerformFirstEnabledAction()
        {
            foreach (PELMEDEX.ThinClient.Common.Action act in this)
            {
                if (act.CanPerform)
                {
                    act.PerformAction();
                    return true;
                }
            }
            return false;
        }
    }
}
