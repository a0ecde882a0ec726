using System;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes.Controls
{
    /// <summary>Filters for the variable browser.</summary>
    public static class DataTypeFilterHelper
    {
        /// <summary>The variables that can appear in an object's details line: those of its own flow item, custom types excepted.</summary>
        public static Predicate<IDataType> CreateFilterForDynamicDetails(IDataDetails dataDetails)
        {
            IRevisionedDesignableObject top = dataDetails != null ? dataDetails.TopParent : null;
            return delegate(IDataType dataType)
            {
                return !(dataType is CustomDataType) && (top == null || dataType.TopParent == top);
            };
        }
    }
}
