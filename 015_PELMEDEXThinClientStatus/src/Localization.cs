using System.Resources;

namespace PELMEDEX.ThinClient.Status
{
/// <summary>
/// Summary description for Localization.
/// </summary>
internal class Localization
{
  /// <summary>
  /// Instantiates the resource manager for the class instance (singleton).  
  /// </summary>
  private Localization()
  {
    // Looks up resources named "PELMEDEX.ThinClient.Status.Strings" in the assembly that holds
    // this class, so the strings must be embedded there.
    _resman = new ResourceManager("PELMEDEX.ThinClient.Status.Strings", this.GetType().Assembly);
  }

  static private Localization _instance = new Localization();

  ResourceManager _resman;

  /// <summary>
  /// Returns the string in the current culture for the passed in resource id
  /// </summary>
  /// <param name="p_strResourceID">The resource id of the string to retieve</param>
  /// <returns>The localized string</returns>
  public static string LoadString(string p_strResourceID)
  {
    // Returns null when the id has no entry for the current culture or its fallbacks.
    string s = _instance._resman.GetString(p_strResourceID);

    return s;
  }
}
}
