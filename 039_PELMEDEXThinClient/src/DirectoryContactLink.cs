/*
 * Plain data holder for a link record: four public string fields, all null until assigned.
 */
namespace PELMEDEX.ThinClient
{
    public class DirectoryContactLink
    {
        public string Key;
        public string LinkKey;
        public string LinkIdentity;
        public string LinkNumber;

        public DirectoryContactLink()
        {
        }
    }
}
