namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A grid cell whose value lives in its Tag (its editor reads the Tag).</summary>
    public interface IDataGridViewCellEditerTagData
    {
        bool PropertyValueInTag { get; }
    }
}
