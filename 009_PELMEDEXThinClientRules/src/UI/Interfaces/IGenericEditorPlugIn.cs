/*
 * Defines what a plug-in hosted by a GenericEditor must supply: display titles and panel height
 * through ref parameters, loading and producing ParameterValue items, validation of the current
 * item, and a button.
 */
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Rules.UI.Interfaces
{
    internal interface IGenericEditorPlugIn
    {
        bool Initialize(GenericEditor Editor, ref string ErrorString);
        void SetInitialFocus();
        void GetDisplayInfo(ref string GenericEditorTitle, ref string GenericEditorMultipleValueLabel, ref int DesiredHeightPanelHeight);
        void ConfigureForParameterValue(ParameterValue ParmVal);
        ParameterValue GetNewParameterValueForCurrentItem();
        bool IsCurrentItemValid();
        Button AddButton();
    }
}
