/*
 * Event data carrying two integers, a call index and a call count; the constructor sets both
 * through the public setters, and any handler can change them afterwards.
 */
using System;

namespace PELMEDEX.ThinClient.Interactions
{
    public class EmergencyCountEventArgs:System.EventArgs
    {
        int _callCount;
        int _callIndex;

        /// <summary>
        /// No range check is made, so a negative index or an index above count is stored as given.
        /// </summary>
        public EmergencyCountEventArgs(int index, int count)
        {
            CallIndex = index;
            CallCount = count;
        }

        public int CallCount
        {
            get
            {
                return _callCount;
            }
            set
            {
                _callCount = value;
            }
        }

        public int CallIndex
        {
            get
            {
                return _callIndex;
            }
            set
            {
                _callIndex = value;
            }
        }
    }
}
