using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.ProcessAutomation.DataTypes.Definitions
{
    /// <summary>
    /// The functions the designer's expressions may call. Build fills the catalog (the designer does it when it loads);
    /// until then expressions are checked for their syntax only.
    /// </summary>
    public static class ExpressionData
    {
        private static readonly List<string> _functions = new List<string>();

        public static bool IsBuilt { get; private set; }

        public static ReadOnlyCollection<string> Functions
        {
            get
            {
                lock (_functions)
                {
                    return new List<string>(_functions).AsReadOnly();
                }
            }
        }

        public static void Build()
        {
            lock (_functions)
            {
                _functions.Clear();
                _functions.AddRange(new[]
                {
                    "If", "IsNotSetOrEmpty", "IsSet", "Not", "And", "Or",
                    "Concat", "Len", "Left", "Right", "Mid", "Upper", "Lower", "Trim", "Replace",
                    "ToString", "ToNumber", "ToDate", "Now", "Today", "Format"
                });
                IsBuilt = true;
            }
        }

        /// <summary>Whether the name is a known function (always true before Build).</summary>
        public static bool IsKnownFunction(string name)
        {
            lock (_functions)
            {
                return !IsBuilt || _functions.Exists(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase));
            }
        }
    }
}
