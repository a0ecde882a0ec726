/*
 * Exposes a single read-only flag telling whether the implementer is hibernating.
 */
namespace PELMEDEX.ThinClient.Interactions
{
	public interface IHibernator
	{
		bool IsHibernating { get; }
	}
}
