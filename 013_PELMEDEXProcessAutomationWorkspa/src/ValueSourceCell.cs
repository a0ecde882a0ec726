/*
 * Grid button cell whose Tag holds its value, as PropertyValueInTag reports. A click opens a modal
 * ValueSourceEditor when the Tag is an IValueSource and does nothing otherwise.
 */
using System.Windows.Forms;

using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
	public class ValueSourceCell : DataGridViewButtonCell, IDataGridViewCellEditerTagData
	{
		public ValueSourceCell()
		{
		}

		public bool PropertyValueInTag
		{
			get	{ return true; }
		}

		protected override void OnClick(DataGridViewCellEventArgs e)
		{
			IValueSource valueSource = this.Tag as IValueSource;
			if (valueSource != null)
			{
				ValueSourceEditor valueEditor = new ValueSourceEditor(valueSource);
				valueEditor.ShowDialog();
			}
		}
	}
}
