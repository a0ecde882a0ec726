using System;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>The token under the caret after a click or selection change (null when none).</summary>
    public class TokenItemClickEventArgs : EventArgs
    {
        public TokenItemClickEventArgs(TokenItem token) { Token = token; }
        public TokenItem Token { get; private set; }
    }
}
