using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Base.UI
{
    /// <summary>
    /// A grid of the value sources of one designable object: one row per public property whose value is an IValueSource,
    /// with its name, its source kind and its expression; the row's Tag holds the value source.
    /// </summary>
    public class DesignableObjectValueSourceDataGridView : DataGridView
    {
        private IDesignableObject _designableObject;

        public DesignableObjectValueSourceDataGridView()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            ReadOnly = true;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Columns.Add("Property", "Property");
            Columns.Add("Source", "Source");
            Columns.Add("Value", "Value");
        }

        public IDesignableObject DesignableObject
        {
            get { return _designableObject; }
            set
            {
                _designableObject = value;
                Rows.Clear();
                if (value == null)
                {
                    return;
                }
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value))
                {
                    if (!typeof(IValueSource).IsAssignableFrom(property.PropertyType))
                    {
                        continue;
                    }
                    IValueSource source = property.GetValue(value) as IValueSource;
                    if (source == null)
                    {
                        continue;
                    }
                    int index = Rows.Add(property.DisplayName, source.SourceType.ToString(), source.ExpressionText);
                    Rows[index].Tag = source;
                }
            }
        }
    }
}
