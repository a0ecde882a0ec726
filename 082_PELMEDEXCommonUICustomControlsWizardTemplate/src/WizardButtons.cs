using System;

namespace PELMEDEX.Common.UI.CustomControls.WizardTemplate
{
    /// <summary>The navigation buttons of a wizard that are enabled.</summary>
    [Flags]
    public enum WizardButtons
    {
        None = 0,
        Back = 1,
        Next = 2,
        Finish = 4,
        Cancel = 8,
        NextCancel = Next | Cancel
    }
}
