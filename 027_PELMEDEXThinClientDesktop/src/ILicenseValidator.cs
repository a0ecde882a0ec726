/*
 * Declares license checks by type, by object or by license names.
 */
namespace PELMEDEX.ThinClient.Desktop
{
	public interface ILicenseValidator
	{
		bool Validate<T>() where T : class;
		bool Validate(object obj);
		bool Validate(params string[] licenses);
	}
}
