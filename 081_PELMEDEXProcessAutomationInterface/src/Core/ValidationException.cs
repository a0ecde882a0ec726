using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.Core
{
    /// <summary>What is wrong with a designable object: one message, or the messages of a validation.</summary>
    [Serializable]
    public class ValidationException : Exception
    {
        private readonly List<string> _messages = new List<string>();

        public ValidationException(string message)
            : base(message)
        {
            _messages.Add(message);
        }

        public ValidationException(IList<string> messages)
            : base(string.Join(Environment.NewLine, messages))
        {
            _messages.AddRange(messages);
        }

        public ReadOnlyCollection<string> Messages { get { return _messages.AsReadOnly(); } }

        /// <summary>The messages, one per line, for a tooltip.</summary>
        public string ErrorMessageForToolTip { get { return string.Join(Environment.NewLine, _messages); } }
    }
}
