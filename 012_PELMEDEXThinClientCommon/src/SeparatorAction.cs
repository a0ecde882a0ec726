using System;

namespace PELMEDEX.ThinClient.Common
{
    /// <summary>Action to add a separator to a <see cref="ActionsMenuStrip"></see> or a tool strip.</summary>
    /// <remarks> 
    /// to use, set separator as subaction
    /// 
    /// i.e. 
    /// MyAction action = new MyAction("id", "title");
    /// action.Subactions.Add(new SeparatorAction());
    /// 
    /// then add to a menu strip or tool strip.
    /// </remarks> 
    public class SeparatorAction : AutoHideAction
    {
        /// <summary>
        /// Every separator shares this ID, so lookups by ID cannot tell separators apart.
        /// </summary>
        public static readonly string DASH = "-";
        
        /// <summary>
        /// An empty title is used because a separator shows no text.
        /// </summary>
        public SeparatorAction()
            : base(DASH, string.Empty)
        {

        }

    }
}
