/*
 * Consecutive integer levels 0 to 2 for login expiration; they are plain values, not bit flags.
 */
namespace PELMEDEX.ThinClient
{
    public class LoginExpirationLevel
    {
        public const int LoginExpirationLevel_SessionDeletion = 0;
        public const int LoginExpirationLevel_Never = 1;
        public const int LoginExpirationLevel_SessionDeletion_ClearAllOrphans = 2;

    }
}
