using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Forms.Main
{
    /// <summary>The kind "script" (a flow's page script); ScriptMode switches scripts between page and code editing.</summary>
    public class ScriptDefinition : NavPaneDesignableObjectDefinition
    {
        public ScriptDefinition()
            : base(typeof(ScriptData), DesignableObjectCategories.NONE, string.Empty, "Script", "Scripts", string.Empty, PELMEDEX.Client.Resources.ProcessAutomation.General.Script, null)
        {
        }

        public bool ScriptMode { get; set; }
    }
}
