using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace PELMEDEX.ProcessAutomation.Help
{
    /// <summary>Opens a topic of a help file; the ids class names the file (its public const HelpFile).</summary>
    public static class HelpUtilities
    {
        /// <summary>Opens the topic; false when the help file is missing or cannot be shown.</summary>
        public static bool ShowTopic(Type helpIdsType, string topic)
        {
            FieldInfo field = helpIdsType.GetField("HelpFile", BindingFlags.Public | BindingFlags.Static);
            string fileName = field != null ? field.GetValue(null) as string : null;
            string helpFile = PELMEDEX.Windows.Forms.Help.HelpUtils.GetLocalizedHelpFile(fileName);
            if (string.IsNullOrEmpty(helpFile) || !File.Exists(helpFile))
            {
                return false;
            }
            try
            {
                System.Windows.Forms.Help.ShowHelp(Form.ActiveForm, helpFile, HelpNavigator.Topic, topic);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
