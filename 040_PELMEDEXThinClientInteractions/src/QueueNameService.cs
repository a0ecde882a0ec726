using System;
using System.Collections.Generic;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Interactions
{
    public class QueueNameService
    {
        /// <summary>
        /// A constant to control the format of the string returned by the MyInteractionsName property. We will use
        /// this property when it's time to pass the name of a queue to PELMEDEX Queue Services. This allows the 
        /// QueueNameService to comprehend actions involving the My Interactions queue and treat them the same way as
        /// it handles other queues.
        /// </summary>
        private const string MY_INTERACTIONS_FORMAT = "System Queue:{0}";

        /// <summary>
        /// Gets a string representing the name of the My Interactions Personal Queue in the format that the 
        /// Queue.QueueMessageReceived method expects.
        /// </summary>
        private string MyInteractionsName
        {
            get
            {
                // A null UserId becomes an empty name, giving "System Queue:" with nothing after
                // it.
                var userId = ConnManager.Session.UserId ?? "";
                return String.Format(MY_INTERACTIONS_FORMAT, userId);
            }
        }

        /// <summary>
        /// Uses ordinal string comparison as the default behavior. If you have another test case, you should use
        /// the overriden method that takes comparison as a parameter.
        /// </summary>
        public bool IsMyInteractions(string queueName)
        {
            return IsMyInteractions(queueName, StringComparison.Ordinal);
        }

        public bool IsMyInteractions(string queueName, StringComparison comparison)
        {
            // An empty queue name always counts as My Interactions, whatever the comparison. Null
            // does not match the first test.
            return String.Equals("", queueName) || String.Equals(queueName, MyInteractionsName, comparison);
        }
    }
}
