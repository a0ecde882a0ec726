/*
 * Holds one process-wide IHibernationService in a static field; any code can set or replace it,
 * and reads return null until something sets it.
 */
namespace PELMEDEX.ThinClient.Desktop
{
    public sealed class HibernationServiceProvider
    {
        private static IHibernationService s_hibernationService;

        private HibernationServiceProvider () {}

        public static IHibernationService HibernationService
        {
            get { return s_hibernationService; }

            set
            {
                s_hibernationService = value;
            }
        }
    }
}
