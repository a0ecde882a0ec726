/*
 * Integer type codes for the thin manager and thin session objects.
 */
namespace PELMEDEX.ThinClient
{
    public class ObjectTypes
    {
        public const int eTHIN_MANAGER_OBJECT = 168;
        public const int eTHIN_SESSION_OBJECT = 169;
    }
}
