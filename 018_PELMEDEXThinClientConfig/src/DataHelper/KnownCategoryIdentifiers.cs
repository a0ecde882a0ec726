/*
 * Holds the string identifiers for category groups, categories and category items as public
 * constants, with no behaviour of its own.
 */
namespace PELMEDEX.ThinClient.Config.DataHelper
{
    public class KnownCategoryIdentifiers
    {
        /// <summary>
        /// Group identifiers nest by prefix: the directory subgroups extend
        /// "Category_Group_Directory", which extends the root "Category_Group".
        /// </summary>
        public const string CATEGORY_GROUP_ROOT_IDENTIFIER = "Category_Group";
        public const string CATEGORY_GROUP_DIRECTORY_IDENTIFIER = "Category_Group_Directory";
        public const string CATEGORY_GROUP_DIRECTORY_GENERAL_IDENTIFIER = "Category_Group_Directory_General";
        public const string CATEGORY_GROUP_DIRECTORY_SPEED_DIAL_IDENTIFIER = "Category_Group_Directory_Speed_Dial";
        public const string CATEGORY_GROUP_QUEUE_IDENTIFIER = "Category_Group_Queue";

        /// <summary>
        /// These are const, so their values are compiled into any calling assembly, and changing
        /// one means rebuilding those callers too.
        /// </summary>
        public const string CATEGORY_DIRECTORY_IDENTIFIER = "Directory";
        public const string CATEGORY_STATION_QUEUE_IDENTIFIER = "Station Queue";
        public const string CATEGORY_WORKGROUP_QUEUE_IDENTIFIER = "Workgroup Queue";
        public const string CATEGORY_USER_QUEUE_IDENTIFIER = "User Queue";
        public const string CATEGORY_WORK_ITEMS_QUEUE_IDENTIFIER = "Work Items Queue";
        public const string CATEGORY_GENERAL_PAGE_IDENTIFIER = "General Page";

        /// <summary>
        /// Each item identifier has the same string as the matching category constant above, so a
        /// bare string cannot tell an item from a category.
        /// </summary>
        public const string CATEGORY_ITEM_DIRECTORY_IDENTIFIER = "Directory";
        public const string CATEGORY_ITEM_STATION_QUEUE_IDENTIFIER = "Station Queue";
        public const string CATEGORY_ITEM_WORKGROUP_QUEUE_IDENTIFIER = "Workgroup Queue";
        public const string CATEGORY_ITEM_USER_QUEUE_IDENTIFIER = "User Queue";
        public const string CATEGORY_ITEM_WORK_ITEMS_QUEUE_IDENTIFIER = "Work Items Queue";
        public const string CATEGORY_ITEM_GENERAL_PAGE_IDENTIFIER = "General Page";

        /// <summary>
        /// Neither of these has a matching item constant.
        /// </summary>
        public const string CATEGORY_DIAL_PAD_IDENTIFIER = "DialPad";
        public const string CATEGORY_PROCESSAUTOMATION_IDENTIFIER = "Process Automation";
  }
}
