/*
 * Holds a value source that is either a constant of type T or an expression text, with a kind flag
 * saying which one is in force. Constant and SetExpressionText switch the kind; Expression and
 * Initialize change fields without raising events. Validate checks expression sources only,
 * running CheckSyntax's two passes: balanced parentheses, brackets and quotes, then a lookup of
 * every name written directly before an opening parenthesis through
 * ExpressionData.IsKnownFunction. Change notifications reach PropertyChanged subscribers through
 * OnPropertyChanged.
 */
using System.ComponentModel;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Interop.DataBlobs
{
    /// <summary>
    /// The source of a value of type T: a constant value, or an expression the runtime evaluates. The expression is
    /// checked for its syntax: balanced brackets and parentheses outside of quoted text, and closed quotes.
    /// </summary>
    [DoXmlAttribute("SourceType", "sourceType")]
    [DoXmlAttribute("Expression", "expression")]
    public class BaseBlobValueSource<T> : IValueSource, INotifyPropertyChanged
    {
        /// <summary>
        /// The kind in force; Constant, SetExpressionText and Initialize change it.
        /// </summary>
        private DataType.BlobSourceType _sourceType;
        /// <summary>
        /// The kind Initialize falls back to, fixed at construction.
        /// </summary>
        private readonly DataType.BlobSourceType _defaultSourceType;
        /// <summary>
        /// Never null, because every setter turns null into empty.
        /// </summary>
        private string _expressionText = string.Empty;
        private T _constant;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Takes the fallback kind and the starting kind separately, so the two may differ.
        /// </summary>
        public BaseBlobValueSource(DataType.BlobSourceType defaultSourceType, DataType.BlobSourceType sourceType)
        {
            _defaultSourceType = defaultSourceType;
            _sourceType = sourceType;
        }

        public DataType.BlobSourceType SourceType
        {
            get { return _sourceType; }
            set
            {
                if (_sourceType != value)
                {
                    _sourceType = value;
                    OnPropertyChanged("SourceType");
                }
            }
        }

        public T Constant
        {
            get { return _constant; }
            set
            {
                // Always raises Constant, even for an equal value, and switches the kind to
                // Constant first; SourceType is raised only when the kind really changed, and
                // before Constant.
                _constant = value;
                SourceType = DataType.BlobSourceType.Constant;
                OnPropertyChanged("Constant");
            }
        }

        /// <summary>
        /// Read-only view of the same field that Expression writes.
        /// </summary>
        public string ExpressionText { get { return _expressionText; } }

        /// <summary>The expression as stored (XML form); setting it does not change the source kind.</summary>
        public string Expression
        {
            get { return _expressionText; }
            set { _expressionText = value ?? string.Empty; }
        }

        /// <summary>Back to the default source, keeping no expression.</summary>
        public void Initialize()
        {
            // Resets the kind only when no expression text is stored; when text is present the
            // kind stays as it is. No event is raised either way.
            if (string.IsNullOrEmpty(_expressionText))
            {
                _sourceType = _defaultSourceType;
            }
        }

        public void SetExpressionText(string expressionText)
        {
            SetExpressionText(expressionText, true);
        }

        public void SetExpressionText(string expressionText, bool notify)
        {
            _expressionText = expressionText ?? string.Empty;
            // Writes the field rather than SourceType, so no SourceType event fires even when the
            // kind changes; with notify false nothing is raised at all.
            _sourceType = DataType.BlobSourceType.Expression;
            if (notify)
            {
                OnPropertyChanged("ExpressionText");
            }
        }

        public bool Validate(IValidationResults validationResults)
        {
            // Constant and any other non-expression kind always pass.
            if (_sourceType != DataType.BlobSourceType.Expression)
            {
                return true;
            }
            string error = CheckSyntax(_expressionText);
            // validationResults may be null; the pass or fail result is still returned.
            if (error != null && validationResults != null)
            {
                validationResults.AddValidationError(error);
            }
            return error == null;
        }

        private static string CheckSyntax(string text)
        {
            // Null, empty and whitespace-only text all fail.
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                return "The expression is empty.";
            }
            int parentheses = 0;
            int brackets = 0;
            bool inQuote = false;
            // First pass: a quote toggles quoted text and everything inside it is skipped, so
            // f(")") counts one open and one close parenthesis and passes.
            foreach (char c in text)
            {
                if (c == '"')
                {
                    inQuote = !inQuote;
                }
                else if (!inQuote)
                {
                    if (c == '(') parentheses++;
                    else if (c == ')') parentheses--;
                    else if (c == '[') brackets++;
                    else if (c == ']') brackets--;
                    // Checked after every character, so order matters: a)( fails at the ) even
                    // though the totals balance.
                    if (parentheses < 0 || brackets < 0)
                    {
                        return "The expression closes a parenthesis or bracket that is not open.";
                    }
                }
            }
            if (inQuote)
            {
                return "The expression has an unclosed quote.";
            }
            if (parentheses != 0 || brackets != 0)
            {
                return "The expression leaves a parenthesis or bracket open.";
            }
            // A name right before "(" outside quotes and brackets is a function call: it must be a known function.
            inQuote = false;
            brackets = 0;
            // start is the index where the current name began, or -1 outside a name. Brackets
            // cannot go negative here because the first pass already rejected that.
            int start = -1;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '"') { inQuote = !inQuote; start = -1; continue; }
                if (inQuote) continue;
                if (c == '[') { brackets++; start = -1; continue; }
                if (c == ']') { brackets--; start = -1; continue; }
                if (brackets > 0) continue;
                // A name starts with a letter and continues with letters or digits; underscores
                // and other characters end it, so in my_sum(1) only sum is looked up.
                if (char.IsLetter(c) || (start >= 0 && char.IsLetterOrDigit(c)))
                {
                    if (start < 0) start = i;
                }
                else
                {
                    // The parenthesis must follow the name directly: Sum(x) checks Sum, while Sum
                    // (x) checks nothing because the space resets start.
                    if (c == '(' && start >= 0)
                    {
                        string name = text.Substring(start, i - start);
                        if (!PELMEDEX.ProcessAutomation.DataTypes.Definitions.ExpressionData.IsKnownFunction(name))
                        {
                            return string.Format("The expression calls an unknown function '{0}'.", name);
                        }
                    }
                    start = -1;
                }
            }
            // null means the text passed both passes.
            return null;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread cannot leave it
            // null between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
